/*
 * Converts between strings and vectors for property editing, writing the three components
 * separated by the current culture's list separator plus a space, and reading them back by
 * splitting on that separator.
 */
using System;

using System.ComponentModel;
using System.Globalization;
using System.Numerics;

namespace DaltaVex.Utils
{
    public class Vector3TypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return (true);
            return base.CanConvertFrom(context, sourceType);
        }



        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
                return (true);
            return base.CanConvertTo(context, destinationType);
        }


        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // Splits into at most three pieces on the current thread culture's list separator,
                // drops empty pieces, and parses each with float.Parse. For example, with
                // separator "," and "." as decimal point, "1, 2.5, 3" gives X=1, Y=2.5, Z=3,
                // because the parse accepts the leading spaces. Any failure, such as fewer than
                // three pieces or a piece that is not a number, is swallowed: components parsed
                // before it keep their values, the rest stay as new Vector3Ser() left them, and
                // the vector is still returned.
                string sSource = value as string;
                Vector3Ser vector = new Vector3Ser();
                try
                {
                    string sluff = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
                    var sDims = sSource.Split(new string[] { sluff }, 3, StringSplitOptions.RemoveEmptyEntries);
                    if (sDims[0] != null)
                        vector.X = float.Parse(sDims[0]);
                    if (sDims[1] != null)
                        vector.Y = float.Parse(sDims[1]);
                    if (sDims[2] != null)
                        vector.Z = float.Parse(sDims[2]);
                }
                catch (Exception)
                {
                }
                return (vector);
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Handles both Vector3 and Vector3Ser; any other value reaching the else branch makes
            // the cast throw. The output uses the separator ConvertFrom splits on, so a string
            // written here can be read back by it.
            if (destinationType == typeof(string))
            {
                if (value is Vector3)
                {
                    var cVector = (Vector3)value;
                    string sluff = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
                    return cVector.X.ToString() + sluff + " " + cVector.Y.ToString() + sluff + " " + cVector.Z.ToString();
                }
                else
                {
                    var vector = (Vector3Ser)value;
                    string sluff = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
                    return (vector.X.ToString() + sluff + " " + vector.Y.ToString() + sluff + " " + vector.Z.ToString());
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
