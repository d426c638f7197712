using System;
using System.ComponentModel;
using System.Globalization;

namespace OEILocalization
{
	/// <summary>
	/// Shows each enum value by the string stored under "Namespace_Enum_Value" in the enum's
	/// assembly, and reads those strings back; values with no string keep their own name.
	/// </summary>
	public class LocalizedEnumTypeConverter : EnumConverter
	{
		public LocalizedEnumTypeConverter( Type cType ) : base( cType )
		{
		}

		/// <summary>
		/// The shown name of one enum value.
		/// </summary>
		public static string GetLocalizedName( Type cEnumType, object oValue )
		{
			string sName = Enum.GetName( cEnumType, oValue );
			if( sName == null )
				return oValue.ToString();
			return RMManager.FindString( cEnumType, RMManager.GetTypeKey( cEnumType ) + "_" + sName ) ?? sName;
		}

		public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType )
		{
			if( destinationType == typeof(string) && value != null && value.GetType() == EnumType )
				return GetLocalizedName( EnumType, value );
			return base.ConvertTo( context, culture, value, destinationType );
		}

		public override object ConvertFrom( ITypeDescriptorContext context, CultureInfo culture, object value )
		{
			string sText = value as string;
			if( sText != null )
			{
				foreach( object oValue in Enum.GetValues( EnumType ) )
				{
					if( GetLocalizedName( EnumType, oValue ) == sText )
						return oValue;
				}
			}
			return base.ConvertFrom( context, culture, value );
		}
	}
}
