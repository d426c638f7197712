/*
 * Edits a version control plugin value as a drop-down. The drop-down holds a
 * VersionControlProviderEditControl seeded with the current value. The editor returns whichever
 * provider is selected when the drop-down closes.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;


namespace IxvaBex.Plugins
{
	public class VersionControlProviderUITypeEditor : UITypeEditor
	{
		private IWindowsFormsEditorService m_cService = null;

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object oValue)
		{
			// Without a property grid context or a drop-down service, the value is returned
			// unchanged.
			if (context == null || provider == null || context.Instance == null)
			{
				return (oValue);
			}

			m_cService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (m_cService == null)
			{
				return (oValue);
			}
			
			VersionControlProviderEditControl cEditControl = new VersionControlProviderEditControl();
			cEditControl.ProviderSelected += new EventHandler(HandleProviderSelected);
			cEditControl.SelectedProvider = (oValue as INWN2VersionControlPlugin);
			
			// This blocks until the drop-down closes. It closes when an item is activated, through
			// HandleProviderSelected, or when the user dismisses it.
			m_cService.DropDownControl(cEditControl);

			// The result is the selection at close, whether the drop-down was closed by activation
			// or by dismissal.
			return (cEditControl.SelectedProvider);
		}

		#region Event Handling
		private void PopupList_Click(object oSender, System.EventArgs eArgs)
		{
			m_cService.CloseDropDown();
		}

		private void HandleProviderSelected(object sender, EventArgs e)
		{
			m_cService.CloseDropDown();
		}

		#endregion
	}
}
