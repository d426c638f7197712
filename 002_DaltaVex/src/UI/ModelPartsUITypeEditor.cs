/*
 * Drop-down property editor for ArrayList values: it shows a ModelPartsControl filled with the
 * result of SerializationClone on the list, not the passed list itself, and returns whatever the
 * control's Parts holds when the drop-down closes.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace DaltaVex.UI
{
	public class ModelPartsUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context ) {
			return UITypeEditorEditStyle.DropDown;
		}

		private IWindowsFormsEditorService m_cService;

		public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object value ) {	
			ArrayList cArray = value as ArrayList;

			// Non-ArrayList values go to the base editor, and a host without an editor service
			// gets the value back as is.
			if( cArray == null ) {
				return base.EditValue( context, provider, value );
			}

			m_cService = (IWindowsFormsEditorService)provider.GetService( typeof( IWindowsFormsEditorService ) );

			if( m_cService == null ) {
				return value;
			}

			ModelPartsControl cControl = new ModelPartsControl();
			cControl.Parts = DaltaVex.Utils.CommonUtils.SerializationClone( cArray ) as ArrayList;

			m_cService.DropDownControl( cControl );

			return cControl.Parts;
		}
	}
}
