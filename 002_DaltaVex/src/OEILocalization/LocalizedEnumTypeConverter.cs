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
		public static string GetLocalizedEnumString( Enum eValue )
		{
			Type cEnumType = eValue.GetType();
			string sName = Enum.GetName( cEnumType, eValue );
			if( sName == null )
				return eValue.ToString();
			return RMManager.FindString( cEnumType, RMManager.GetTypeKey( cEnumType ) + "_" + sName ) ?? sName;
		}

		public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType )
		{
			if( destinationType == typeof(string) && value != null && value.GetType() == EnumType )
				return GetLocalizedEnumString( (Enum)value );
			return base.ConvertTo( context, culture, value, destinationType );
		}

		public override object ConvertFrom( ITypeDescriptorContext context, CultureInfo culture, object value )
		{
			string sText = value as string;
			if( sText != null )
			{
				foreach( object oValue in Enum.GetValues( EnumType ) )
				{
					if( GetLocalizedEnumString( (Enum)oValue ) == sText )
						return oValue;
				}
			}
			return base.ConvertFrom( context, culture, value );
		}
	}
}
