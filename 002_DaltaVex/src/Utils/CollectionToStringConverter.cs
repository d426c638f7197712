/*
 * Lets a property grid show any collection as a single string by joining the items' ToString
 * results with ", ".
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace DaltaVex.Utils
{
public class CollectionToStringConverter : CollectionConverter
{
	public override bool CanConvertTo( ITypeDescriptorContext context, Type destinationType )
	{
		if( destinationType == typeof( String ) )
		{
			return true;
		}

		return base.CanConvertTo( context, destinationType );
	}

	public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType )
	{
		if( destinationType == typeof( String ) )
		{
			// Values that are not an ICollection fall through to the base conversion, and an empty
			// collection gives an empty string.
			ICollection cCollection = value as ICollection;
			if( cCollection != null)
			{
				string sResult = string.Empty;
				bool bFirstItem = true;

				foreach( object oItem in cCollection )
				{
					if( bFirstItem == false )
						sResult += ", ";
					bFirstItem = false;
					sResult += oItem.ToString();
				}
				return sResult;
			}
		}

		return base.ConvertTo( context, culture, value, destinationType );
	}
}
}
