/*
 * A drop-down property editor for resource entries. It reads the resource type from the property's
 * ResourceEntryAttribute, looking through a PropertyGridSurrogate when there is one. It fills a
 * ResourceEntryEditControl with the entries of that type and adds a previewer and an open action
 * from two static maps keyed by type. While the editor service shows the control, the call waits,
 * then it writes the picked entry back to the property.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using DaltaVex.IO;
using DaltaVex.UI;

namespace DaltaVex.Utils
{
	/// <summary>
	/// Summary description for ResourceEntryUITypeEditor.
	/// </summary>
	public class ResourceEntryUITypeEditor : System.Drawing.Design.UITypeEditor
	{
		public delegate void OpenResourceDelegate(DaltaVex.IO.IResourceEntry cEntry);

		/// <summary>
		/// Set on each EditValue call and read by the event handlers while the drop-down is open.
		/// </summary>
		IWindowsFormsEditorService m_cService;
		OpenResourceDelegate m_cOpenDelegate;
		ResourceEntryEditControl m_cControl;
		/// <summary>
		/// Keyed by the boxed ushort resource type. A Hashtable matches keys with Equals, so a key
		/// added as int is not found by the ushort lookups.
		/// </summary>
		public static Hashtable ResourceTypeToEditorMapping = new Hashtable();
		public static Hashtable ResourceTypeToOpenDelegateMapping = new Hashtable();

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object oValue)
		{
			if ((context == null) || (provider == null) || (context.Instance == null))
			{
				// Without a context, a provider or an instance, the value comes back unchanged.
				return oValue;
			}

			m_cService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

			if (m_cService == null)
				return oValue;
			
			// Figure out what type of resource we're editing
			ushort wResourceType = 0;
			AttributeCollection cAttributes = context.PropertyDescriptor.Attributes;

			// See if we're dealing with a surrogate property (in which case we need to look inside each of the surrogate's
			// surrogates to get the real descriptor).
			PropertyGridSurrogate cSurrogate = context.Instance as PropertyGridSurrogate;

			if (cSurrogate == null)
			{
				// When several objects are edited at once, the instance is an array and its first
				// element decides the surrogate.
				Array cArgs = context.Instance as Array;
				if (cArgs != null)
				{
					if (cArgs.Length > 0)
						cSurrogate = cArgs.GetValue(0) as PropertyGridSurrogate;
				}
			}

			if (cSurrogate != null)
			{
				PropertyDescriptor cPropertyDescriptor = cSurrogate.GetOriginalPropertyDescriptor(context.PropertyDescriptor);
				if (cPropertyDescriptor != null)
					cAttributes = cPropertyDescriptor.Attributes;
			}

			// Find the resource type from the ResourceEntryAttribute
			foreach (Attribute cAttribute in cAttributes)
			{
				ResourceEntryAttribute cResAttribute = cAttribute as ResourceEntryAttribute;
				if (cResAttribute != null)
				{
					wResourceType = (ushort)ObleLorTypes.GetResourceType(cResAttribute.Extension);
					break;
				}
			}

			m_cControl = new ResourceEntryEditControl();

			// Enter in the filter box or a double-click closes the drop-down.
			m_cControl.ResourceSelected += new EventHandler(PopupList_Click);

			m_cControl.Items = ResourceManager.Instance.FindEntriesByType(wResourceType);
			// Set after Items, since the setter searches the rows that Items built.
			m_cControl.SelectedResource = (oValue as IResourceEntry);

			// If there is an associated control for this resource type, use it
			if (ResourceTypeToEditorMapping.Contains(wResourceType))
			{
				Type cType = ResourceTypeToEditorMapping[wResourceType] as Type;
				if (cType != null)
				{
					System.Reflection.ConstructorInfo cConstructor = cType.GetConstructor(Type.EmptyTypes);
					if (cConstructor != null)
					{
						object oObject = cConstructor.Invoke(new object[] {});
						m_cControl.Previewer = oObject as IResourcePreviewer;
						try
						{
							(oObject as IResourcePreviewer).PreviewTarget = oValue as IResourceEntry;
						}
						catch (Exception)
						{
							(oObject as IResourcePreviewer).PreviewTarget = null;
						}
					}
				}
			}

			m_cControl.buttonOpen.Visible = false;

			// See if we have an 'open' method
			if (ResourceTypeToOpenDelegateMapping.Contains(wResourceType))
			{
				OpenResourceDelegate cDelegate = ResourceTypeToOpenDelegateMapping[wResourceType] as OpenResourceDelegate;
				if (cDelegate != null)
				{
					m_cControl.buttonOpen.Visible = true;
					m_cControl.buttonOpen.Click += new EventHandler(buttonOpen_Click);
					m_cOpenDelegate = cDelegate;
				}
			}

			Rectangle cScreenRectangle = Screen.PrimaryScreen.Bounds;

			// Integer division comes first: a 1080 px screen gives 1080 / 22 = 49, times 10 = 490
			// px high.
			m_cControl.Size = new Size(600, cScreenRectangle.Height / 22 * 10);

			// Blocks until the drop-down closes.
			m_cService.DropDownControl(m_cControl);

			IResourceEntry cResult = m_cControl.SelectedResource;

			// Whatever is picked when the drop-down closes is stored, including null for "(None)"
			// or for no pick.
			context.PropertyDescriptor.SetValue(context.Instance, cResult);

			m_cControl.Dispose();

			return cResult;
		}

		private void PopupList_Click(object sender, EventArgs e)
		{
			m_cService.CloseDropDown();
		}

		private void PopupList_Enter(object sender, EventArgs e)
		{
			ListView cSelectedView = sender as ListView;
			
			// Scroll the list view so the item is seen at the top of the list (if possible)
			if (cSelectedView.SelectedItems.Count > 0)
			{
				cSelectedView.EnsureVisible(cSelectedView.SelectedIndices[0]);
			}
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		private void buttonOpen_Click(object sender, System.EventArgs e)
		{
			if (m_cOpenDelegate != null)
			{
				// Hands the open delegate the current pick, which may be null.
				m_cOpenDelegate(m_cControl.SelectedResource);
			}
		}
	}
}
