/*
 * Gives enum properties a drop-down editor in a property grid. EditValue takes the enum type from
 * the current value or, when the value is null, from the property descriptor. It fills a
 * borderless ListBox with one EnumItem per enum value, each shown by its localized string from
 * LocalizedEnumTypeConverter, and selects the current value. A click closes the drop-down, and the
 * selected item's value is returned.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace OEILocalization
{
	/// <summary>
	/// Picks an enum value from a drop-down list of its localized names.
	/// </summary>
	public class LocalizedEnumUITypeEditor : UITypeEditor
	{
		/// <summary>
		/// Lets the list display the localized text while EditValue still gets back the raw enum
		/// value.
		/// </summary>
		private class EnumItem
		{
			public readonly object Value;
			private readonly string m_sText;

			public EnumItem( Type cType, object oValue )
			{
				Value = oValue;
				m_sText = LocalizedEnumTypeConverter.GetLocalizedEnumString( (Enum)oValue );
			}

			public override string ToString()
			{
				return m_sText;
			}
		}

		public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object value )
		{
			IWindowsFormsEditorService cService = provider == null ? null : provider.GetService( typeof(IWindowsFormsEditorService) ) as IWindowsFormsEditorService;
			// A null value gives no type of its own, so the descriptor's property type is used
			// instead; a type that is not an enum returns the value untouched.
			Type cType = value != null ? value.GetType() : ( context != null && context.PropertyDescriptor != null ? context.PropertyDescriptor.PropertyType : null );
			if( cService == null || cType == null || !cType.IsEnum )
				return value;

			ListBox cList = new ListBox();
			cList.BorderStyle = BorderStyle.None;
			foreach( object oValue in Enum.GetValues( cType ) )
			{
				int iIndex = cList.Items.Add( new EnumItem( cType, oValue ) );
				if( oValue.Equals( value ) )
					cList.SelectedIndex = iIndex;
			}
			// The list shows at most 12 rows: with 20 values and an item height of 13 this gives
			// 12 * 13 + 4 = 160 pixels, and with 3 values it gives 43.
			cList.Height = Math.Min( cList.Items.Count, 12 ) * cList.ItemHeight + 4;
			// DropDownControl blocks until CloseDropDown is called, so a click on an item ends the
			// edit.
			cList.Click += delegate { cService.CloseDropDown(); };
			cService.DropDownControl( cList );

			EnumItem cItem = cList.SelectedItem as EnumItem;
			// When no item is selected, the old value is kept.
			return cItem != null ? cItem.Value : value;
		}
	}
}
