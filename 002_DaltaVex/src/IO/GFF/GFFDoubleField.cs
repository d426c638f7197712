/*
 * Keeps one GFF double-precision value in m_Value and maps each typed accessor of GFFField onto it
 * through System.Convert. Setters widen the incoming number to double, which is exact for every
 * type up to 32 bits but can drop low digits of 64-bit integers above 2^53. Integer getters round
 * to the nearest even whole number and throw OverflowException when the result does not fit, so
 * one stored value may read fine as Int32 and fail as Byte. Text is formatted and parsed with the
 * current culture, and the reference, localized string, binary, struct and list accessors return
 * null and ignore writes.
 */
using System;
using System.ComponentModel;
using DaltaVex.Utils;
namespace DaltaVex.IO.GFF
{
    public class GFFDoubleField : GFFField 
    {
        #region Private Members
        private double              m_Value                     = 0.0;
        #endregion

        #region Public Properties
        public override GFFFieldType Type
        {
            get
            {
                return GFFFieldType.Double;
            }
        }

        [Browsable(false)]
        public override object Value 
        {
            get
            {
                return m_Value;
            }
            set
            {
                // Only a boxed double is accepted, so assigning a boxed float or int here leaves
                // the value unchanged.
                if (value is double)
                {
                    m_Value = (double)value;
                }
            }
        }

        public override byte ValueByte
        {
            get
            {
                // Rounds to the nearest even integer, so 2.5 reads as 2 and 3.5 as 4; NaN and
                // values that round outside 0 to 255, e.g. 300.0 or -1.0, throw OverflowException.
                return Convert.ToByte(m_Value);
            }
            set
            {
                m_Value = Convert.ToDouble(value);
            }
        }

        public override sbyte ValueChar
        {
            get
            {
                return Convert.ToSByte(m_Value);
            }
            set
            {
                m_Value = Convert.ToDouble(value);
            }
        }

        public override UInt16 ValueWord
        {
            get
            {
                return Convert.ToUInt16(m_Value);
            }
            set
            {
                m_Value = Convert.ToDouble(value);
            }
        }

        public override Int16 ValueShort
        {
            get
            {
                return Convert.ToInt16(m_Value);
            }
            set
            {
                m_Value = Convert.ToDouble(value);
            }
        }

        public override UInt32 ValueDword
        {
            get
            {
                return Convert.ToUInt32(m_Value);
            }
            set
            {
                m_Value = Convert.ToDouble(value);
            }
        }

        public override Int32 ValueInt
        {
            get
            {
                return Convert.ToInt32(m_Value);
            }
            set
            {
                m_Value = Convert.ToDouble(value);
            }
        }

        public override UInt64 ValueDword64
        {
            get
            {
                return Convert.ToUInt64(m_Value);
            }
            set
            {
                // Exact up to 2^53; a UInt64 beyond that, e.g. 2^53 + 1, is stored as the nearest
                // representable double.
                m_Value = Convert.ToDouble(value);
            }
        }

        public override Int64 ValueInt64
        {
            get
            {
                return Convert.ToInt64(m_Value);
            }
            set
            {
                m_Value = Convert.ToDouble(value);
            }
        }

        public override Single ValueFloat
        {
            get
            {
                // Narrowing to float keeps about seven significant digits, and values beyond
                // Single.MaxValue become infinity instead of throwing.
                return Convert.ToSingle(m_Value);
            }
            set
            {
                m_Value = Convert.ToDouble(value);
            }
        }

        public override Double ValueDouble
        {
            get
            {
                return m_Value;
            }
            set
            {
                m_Value = value;
            }
        }

        public override TORMERENExoString ValueCExoString
        {
            get
            {
                return new TORMERENExoString(m_Value.ToString());
            }
            set
            {                
                // Parsing uses the current culture, so "1,5" reads as 1.5 only where the comma is
                // the decimal separator; any failed parse resets the value to 0.
                Double.TryParse(value.Value, out m_Value);
            }
        }

        public override OEIResRef ValueCResRef
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public override OEIExoLocString ValueCExoLocString
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public override Byte[] ValueVoidData
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public override GFFStruct ValueStruct
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public override GFFList ValueList
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public override bool IsComplex
        {
            get
            {
                // Reports true here, as the Dword64 field does, while the Byte, Char and Dword
                // fields report false.
                return true;
            }
        }

        public override bool IsComposite
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region Constructor
        public GFFDoubleField() : base()
        {            
        }
        #endregion
    }
}
