/*
 * Property-grid editor that opens NWN2ScriptFunctorDialog modally to edit a NWN2ScriptFunctor
 * value.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using IxvaBex.NWN2.Data;


namespace IxvaBex.NWN2.UI
{
	public class NWN2ScriptFunctorUITypeEditor: UITypeEditor
	{
		private IWindowsFormsEditorService m_cService = null;

		public override object EditValue(	ITypeDescriptorContext context,
											System.IServiceProvider provider,
											object value )
		{
			// Only values of exactly this type are edited; subclasses and other values are
			// returned unchanged.
			if( value.GetType() != typeof(NWN2ScriptFunctor) )
				return value;

			m_cService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if( m_cService != null )
			{
				NWN2ScriptFunctorDialog editorDialog = new NWN2ScriptFunctorDialog();
				editorDialog.ScriptFunctor = value as NWN2ScriptFunctor;
				m_cService.ShowDialog(editorDialog);
				// The dialog result is not checked, so the dialog's functor is returned every
				// time.
				return editorDialog.ScriptFunctor;
			}
			return base.EditValue (context, provider, value);
		}

		/// <summary>
		/// Modal style gives the grid an ellipsis button that calls EditValue.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

	}
}
