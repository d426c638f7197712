namespace IxvaBex.NWN2.UI
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using IxvaBex.NWN2.Data.Templates;
    using DaltaVex.UI;

    /// <summary>
    /// PropertyGrid Editor for a PartSelector
    /// </summary>
    public class PartSelectorTypeEditor : UITypeEditor
    {
        IWindowsFormsEditorService m_cService;
        PartSelectorControl m_cControl;
        
        /// <summary>
        /// The value is picked from a list that drops down under the grid row, not from a modal
        /// dialog.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
        
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object oValue)
        {
            // Without a context, provider, owning instance or current value there is nothing to
            // edit, so the value goes back unchanged.
            if (context == null || provider == null || context.Instance == null || oValue == null)
            {
                return oValue;
            }

            m_cService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (m_cService == null)
            {
                return oValue;
            }

            // These attributes may be replaced below by those of the wrapped property, which is
            // where PartSelectorAttribute is searched for.
            AttributeCollection contextAttributes = context.PropertyDescriptor.Attributes;

            // It's possible that the context instance is a UCP PropertyGridSurrogate wrapper.
            // In this case we need to find the equivalent PropertyDescriptor from the actual
            // property grid item inside there.
            PropertyGridSurrogate surrogate = context.Instance as PropertyGridSurrogate;
            if (surrogate == null)
            {
                // If DaltaVex's CommonGridPropertyTypeDescriptor has been used on the surrogate,
                // then the surrogate will be wrapped inside an array along with other surrogates.
                Array aryInstance = context.Instance as Array;
                // Only the first surrogate of a multi-selection supplies the descriptor and the
                // prefixer.
                if (aryInstance != null && aryInstance.Length > 0)
                {
                    surrogate = aryInstance.GetValue(0) as PropertyGridSurrogate;
                }
            }

            INWN2ModelPartPrefixer modelPartPrefixer = context.Instance as INWN2ModelPartPrefixer;
            if (surrogate != null)
            {
                PropertyGridSurrogate ft = surrogate;
                PropertyDescriptor d = ft.GetOriginalPropertyDescriptor(context.PropertyDescriptor);
                // When a surrogate is found, the prefixer comes from the wrapped object, not the
                // wrapper. If that object is not a prefixer, the prefix ends up empty.
                modelPartPrefixer = ft.OriginalObject as INWN2ModelPartPrefixer;
                if (d != null)
                {
                    contextAttributes = d.Attributes;
                }
            }

            // Does the property prescribe the usage of this editor?
            PartSelectorAttribute myAttr = null;
            // The first PartSelectorAttribute wins. A property without one is left untouched.
            foreach (Attribute attr in contextAttributes)
            {
                if (attr is PartSelectorAttribute)
                {
                    myAttr = (PartSelectorAttribute)attr;
                    break;
                }
            }

            if (myAttr == null)
            {
                return oValue;
            }

            // A new control is built on every edit and disposed in the finally block, so the field
            // never outlives one call.
            m_cControl = new PartSelectorControl();

            try
            {
                m_cControl.SelectedPart = Convert.ToInt32(oValue);
                m_cControl.ModelPartPrefix = modelPartPrefixer == null ? 
                    string.Empty : modelPartPrefixer.GetModelPartPrefix(myAttr.StringToPassToPartPrefixer);
                m_cControl.ModelPartPrefixSecondPart = myAttr.PrefixSecondPart;
                m_cControl.ModelPart = myAttr.PartType;
                m_cControl.UseSeparateFiles = myAttr.SeparateFiles;
                m_cControl.FileFormatString = myAttr.FileFormatString;
                m_cControl.PacketFormatString = myAttr.PacketFormatString;

                m_cControl.PartSelected += HandlePartSelected;

                // The control lists its parts only once loaded. With no parts available,
                // ModelPart is cleared.
                m_cControl.CreateControl();
                if (m_cControl.PartCount == 0)
                {
                    m_cControl.ModelPart = string.Empty;
                }

                // Integer division comes first: a 1080-pixel screen gives 1080 / 22 = 49, times 10
                // = 490 pixels high.
                m_cControl.Size = new System.Drawing.Size(600, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / 22 * 10);
                // This blocks until the drop-down closes, either from HandlePartSelected or from
                // the user clicking away.
                m_cService.DropDownControl(m_cControl);
                // The result is converted back to the incoming value's type so that the property
                // receives the same boxed type it gave.
                return System.Convert.ChangeType(m_cControl.SelectedPart, oValue.GetType());
            }
            finally
            {
                if (m_cControl != null)
                    m_cControl.Dispose();
            }
        }

        /// <summary>
        /// Relies on m_cService having been set by the EditValue call that opened this drop-down.
        /// </summary>
        private void HandlePartSelected(object sender, System.EventArgs e)
        {
            // close the drop-down as soon as something is clicked
            m_cService.CloseDropDown();
        }

        private void PopupList_Enter(object sender, System.EventArgs e)
        {
            ListView lv = sender as ListView;
            if (lv.SelectedItems.Count > 0)
            {
                lv.EnsureVisible(lv.SelectedIndices[0]);
            }
        }
    }
}
