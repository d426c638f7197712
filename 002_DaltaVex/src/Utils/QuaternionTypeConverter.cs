/*
 * Lets TypeConverter users, such as property grids, turn an RHQuaternion into text and back. The
 * text form is X, Y, Z and W joined by the current thread culture's list separator plus a space.
 * Parsing splits on that same separator, so both directions depend on the thread's culture at the
 * time of the call. Parsing a string or null never throws: errors are swallowed, and any component
 * not yet read keeps its RHQuaternion.Identity value.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Globalization;

using DaltaVex.TORMERENMath;

namespace DaltaVex.Utils
{
    public class QuaternionTypeConverter : TypeConverter
    {
        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            if (value is RHQuaternion)
            {
                return true;
            }

            return base.IsValid(context, value);
        }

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
            if (destinationType == typeof(RHQuaternion) ||
                destinationType == typeof(string))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Strings are parsed, an RHQuaternion passes through unchanged, and any other source type
        /// is left to the base converter.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                return GetQuaternionFromString(value as string);
            }
            else if (value is RHQuaternion)
            {
                return value;
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                try
                {
                    // A value that is not an RHQuaternion makes this cast throw. The empty catch
                    // drops the exception and control falls through to the checks below.
                    RHQuaternion cQuat = (RHQuaternion)value;

                    string sListSeparator = Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;

                    // Each float is formatted with the current culture. For example, components 0,
                    // 0, 0, 1 with a "," separator give "0, 0, 0, 1".
                    return cQuat.X + sListSeparator + " " +
                            cQuat.Y + sListSeparator + " " +
                            cQuat.Z + sListSeparator + " " +
                            cQuat.W;
                }
                catch (Exception) { }
            }

            if (destinationType == typeof(RHQuaternion))
            {
                // For non-string input, value as string yields null, which GetQuaternionFromString
                // maps to Identity.
                return GetQuaternionFromString(value as string);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }


        private RHQuaternion GetQuaternionFromString(string sValue)
        {
            if (sValue == null)
            {
                return RHQuaternion.Identity;
            }

            RHQuaternion cQuat = RHQuaternion.Identity;

            try
            {
                string sListSeparator = Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;

                // With a "," separator, "1, 2, 3, 4" splits into "1", " 2", " 3", " 4".
                // float.Parse accepts the leading spaces under its default number styles.
                string[] sValues = sValue.Split(new string[] { sListSeparator }, 4, StringSplitOptions.RemoveEmptyEntries);

                if (sValues[0] != null)
                {
                    cQuat.X = float.Parse(sValues[0]);
                }

                // If the text has fewer than four parts, indexing past the array end throws here
                // or below. The catch then returns the components parsed so far, with the rest
                // left at Identity.
                if (sValues[1] != null)
                {
                    cQuat.Y = float.Parse(sValues[1]);
                }

                if (sValues[2] != null)
                {
                    cQuat.Z = float.Parse(sValues[2]);
                }

                if (sValues[3] != null)
                {
                    cQuat.W = float.Parse(sValues[3]);
                }
            }
            catch (Exception) { }

            return cQuat;
        }
    }
}
