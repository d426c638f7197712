/*
 * Shows an IResourceEntry as its blueprint's localized name in the current language. Only
 * conversion to string is handled specially. Any other value, an entry with no blueprint found, or
 * a blueprint that is not an INWN2Object falls back to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Templates;
using DaltaVex.IO;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.UI
{
	public class BlueprintResourceEntryTypeConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string))
				return true;
			else
				return base.CanConvertTo(context, destinationType);
		}


		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				if (value is IResourceEntry == false)
					return base.ConvertTo(context, culture, value, destinationType);

				IResourceEntry cEntry = (IResourceEntry)value;

				// Finds the blueprint that owns this resource entry through the global blueprint
				// manager.
				INWN2Blueprint cBlueprint = NWN2GlobalBlueprintManager.FindBlueprint(cEntry);
				if (cBlueprint == null)
					return base.ConvertTo(context, culture, value, destinationType);

				INWN2Object cObject = cBlueprint as INWN2Object;
				if (cObject == null)
					return base.ConvertTo(context, culture, value, destinationType);

				return cObject.LocalizedName[BWLanguages.CurrentLanguage];
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}

	}
}
