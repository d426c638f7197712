/*
 * Converts between text and resource entries for property editing. A string becomes the entry
 * ResourceManager finds for that ResRef and for the resource type named by the property's
 * ResourceEntryAttribute. Without a context there is no property to read, so the string becomes a
 * MissingResourceEntry instead. Entries turn back into text through ToString and null into an
 * empty string, and every other type goes to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using DaltaVex.IO;
using DaltaVex.Utils;
using DaltaVex.UI;

namespace IxvaBex.NWN2.UI
{
    public class ScriptResourceEntryTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value == null)
            {
                return base.ConvertFrom(context,culture,value);
            }

            if (value is string)
            {
                string str = value as string;        
                
                if (context != null)
                {
                    // The type comes from the property's attribute; 0 is passed when none is
                    // found.
                    ushort resType = GetResourceType(context);

                    return ResourceManager.Instance.GetEntry(new OEIResRef(str), resType);
                }
                else
                {
                    return new MissingResourceEntry(new OEIResRef(str));
                }
            }

            return base.ConvertFrom(context,culture,value);
        }

        public override object  ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string ))
            {
                if (value == null)
                {
                    return string.Empty;
                }

                return value.ToString();
            }

            return base.ConvertTo(context,culture,value,destinationType);
        }
        /// <summary>
        /// Resolves the resource type from a ResourceEntryAttribute extension. When the instance is
        /// a PropertyGridSurrogate, or an array whose first element is one as when several objects
        /// are selected, the wrapped property's original descriptor supplies the attributes instead
        /// of the surrogate's. The first matching attribute wins; without one the result stays 0.
        /// </summary>
        private ushort GetResourceType(ITypeDescriptorContext context)
        {
            ushort resType = 0;
            AttributeCollection attrs = context.PropertyDescriptor.Attributes;

            PropertyGridSurrogate surrogate = context.Instance as PropertyGridSurrogate;

            if (surrogate == null)
            {
                Array collection = context.Instance as Array;

                if (collection != null && collection.Length > 0)
                {
                    surrogate = collection.GetValue(0) as PropertyGridSurrogate;
                }
            }

            if (surrogate != null)
            {
                PropertyDescriptor propDesc = surrogate.GetOriginalPropertyDescriptor(context.PropertyDescriptor);

                if (propDesc != null)
                {
                     attrs = propDesc.Attributes;
                }
            }

            foreach (Attribute attr in attrs)
            {
                ResourceEntryAttribute resEntryAttr = attr as ResourceEntryAttribute;

                if (resEntryAttr != null)
                {
                    resType = ObleLorTypes.GetResourceType(resEntryAttr.Extension);
                    break;
                }
            }

            return resType;
        }
    }
}
