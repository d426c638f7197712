/*
 * Modal property editor for IList values: it gives TORMERENCollectionEditorForm a
 * SerializationClone of the list and returns the form's list when the dialog ends with OK,
 * otherwise the untouched original, so Cancel discards every edit.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;


namespace DaltaVex.UI
{
	public class TORMERENCollectionUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			// Opens TORMERENCollectionEditorForm as a modal dialog.
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{	
			IWindowsFormsEditorService service;

			service = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			TORMERENCollectionEditorForm form = new TORMERENCollectionEditorForm();
			IList list = value as IList;

			// Values that are not ILists are returned unchanged without showing the form.
			if( list == null ) {
				return value;
			}

			form.List = DaltaVex.Utils.CommonUtils.SerializationClone( list ) as IList;
			// show this form as a modal dialog.
			if (service.ShowDialog(form) == DialogResult.OK)
				// retrieve the list from the containing control.
				return form.List; 
			else
				return value;


		}
	}
}
