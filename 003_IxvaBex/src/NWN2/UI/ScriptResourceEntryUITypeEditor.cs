/*
 * Property-grid drop-down editor that lets the user pick a resource entry of the property's type
 * from a ScriptResourceEntryEditControl. EditValue resolves the type as the converter does, fills
 * the control with every entry of that type, and attaches a previewer and an Open action when the
 * shared mappings in ResourceEntryUITypeEditor supply them. It then blocks in DropDownControl
 * until the drop-down closes and writes the selection back. The instance fields carry the service,
 * control and open delegate from EditValue to the event handlers, so the handlers act on the most
 * recent drop-down.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;

using DaltaVex.IO;
using DaltaVex.Utils;
using DaltaVex.UI;

namespace IxvaBex.NWN2.UI
{
    public class ScriptResourceEntryUITypeEditor : UITypeEditor
    {
        private IWindowsFormsEditorService m_cService = null;
        private ResourceEntryUITypeEditor.OpenResourceDelegate m_cOpenDelegate = null;
        private ScriptResourceEntryEditControl m_cControl;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object oValue)
        {
            // Without a grid context, service provider or edited object there is nothing to show,
            // so the old value is returned unchanged.
            if (context == null || provider == null || context.Instance == null)
            {
                return oValue;
            }

            m_cService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (m_cService == null)
            {
                return oValue;
            }

            // Resource type lookup: a surrogate, or the first array element, supplies the original
            // property's attributes, and the first ResourceEntryAttribute gives the type; 0 if
            // none.
            ushort resType = 0;
            AttributeCollection attrs = context.PropertyDescriptor.Attributes;
            PropertyGridSurrogate surrogate = context.Instance as PropertyGridSurrogate;

            if (surrogate == null)
            {
                Array collection = context.Instance as Array;

                if (collection != null && collection.Length>0)
                {
                    surrogate = collection.GetValue(0) as PropertyGridSurrogate;
                }
            }

            if (surrogate != null)
            {
                PropertyDescriptor propDesc = surrogate.GetOriginalPropertyDescriptor(context.PropertyDescriptor);

                if (propDesc != null)
                {
                     attrs = propDesc.Attributes;
                }
            }


            foreach (Attribute attr in attrs)
            {
                ResourceEntryAttribute resEntryAttr = attr as ResourceEntryAttribute;

                if (resEntryAttr != null)
                {
                    resType = ObleLorTypes.GetResourceType(resEntryAttr.Extension);
                    break;
                }
            }

            m_cControl = new ScriptResourceEntryEditControl();
            // Double-click or Return in the control closes the drop-down, which ends the
            // DropDownControl call below.
            m_cControl.ResourceSelected += new EventHandler(PopupList_Click);
            m_cControl.Items = ResourceManager.Instance.FindEntriesByType(resType);
            m_cControl.SelectedResource = oValue as IResourceEntry;

            // A previewer is built only when the type maps to a class with a public parameterless
            // constructor.
            if (ResourceEntryUITypeEditor.ResourceTypeToEditorMapping.Contains(resType))
            {
                Type cType = ResourceEntryUITypeEditor.ResourceTypeToEditorMapping[resType] as Type;

                if (cType != null)
                {
                    ConstructorInfo cInfo = cType.GetConstructor(Type.EmptyTypes);

                    if (cInfo != null)
                    {
                        object t = cInfo.Invoke(new Object[] { });
                        m_cControl.Previewer = t as IResourcePreviewer;

                        // A previewer that throws on the current value is reset to no target
                        // rather than breaking the editor.
                        try
                        {
                            (t as IResourcePreviewer).PreviewTarget = oValue as IResourceEntry;
                        }
                        catch(Exception)
                        {
                            (t as IResourcePreviewer).PreviewTarget = null;
                        }

                    }
                }
            }

            // Open stays hidden unless an open delegate is registered for the type.
            m_cControl.buttonOpen.Visible = false;

            if (ResourceEntryUITypeEditor.ResourceTypeToOpenDelegateMapping.Contains(resType))
            {
                ResourceEntryUITypeEditor.OpenResourceDelegate del = ResourceEntryUITypeEditor.ResourceTypeToOpenDelegateMapping[resType] as ResourceEntryUITypeEditor.OpenResourceDelegate;
                if (del != null)
                {
                    m_cControl.buttonOpen.Visible = true;
                    m_cControl.buttonOpen.Click += new EventHandler(buttonOpen_Click);
                    m_cOpenDelegate = del;
                }
            }
            // Width 600; height is the primary screen height divided by 22, truncated, times 10,
            // e.g. 1080 gives 49 * 10 = 490.
            m_cControl.Size = new Size(600, Screen.PrimaryScreen.Bounds.Height / 22 * 10);

            m_cService.DropDownControl(m_cControl);

            // Read after the drop-down closes, however it was closed, so the current selection, or
            // null for "(None)", is written to the property and returned.
            IResourceEntry en = m_cControl.SelectedResource;

            context.PropertyDescriptor.SetValue(context.Instance, en);

            m_cControl.Dispose ();

            return en;
        }

        private void PopupList_Click(object sender, EventArgs e)
        {
            m_cService.CloseDropDown();
        }

        private void PopupList_Enter(object sender, EventArgs e)
        {
            ListView lvList = sender as ListView;
            if (lvList.SelectedItems.Count > 0)
            {
                lvList.EnsureVisible(lvList.SelectedIndices[0]);
            }
        }

        /// <summary>
        /// DropDown style makes the grid show an arrow button that calls EditValue.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
 	        return UITypeEditorEditStyle.DropDown;
        }

        private void buttonOpen_Click(object sender, EventArgs e)
        {
            // Opens the selected entry with the delegate registered for its type; this handler
            // does not close the drop-down.
            if (m_cOpenDelegate != null)
            {
                m_cOpenDelegate(m_cControl.SelectedResource);
            }
        }
    }
}
