/*
 * Stores one unsigned 64-bit GFF value and serves every typed accessor of GFFField from it with
 * checked System.Convert calls. Narrower getters throw OverflowException once the value exceeds
 * their range, so 300 reads as Word but not as Byte, and the signed setters throw on any negative
 * input. Float and double accessors pass through floating point and lose exact digits for large
 * values. Text uses ToString and UInt64.TryParse, and the non-numeric accessors return null and
 * ignore writes.
 */
using System;
using System.ComponentModel;
using DaltaVex.Utils;
namespace DaltaVex.IO.GFF
{
    public class GFFDword64Field : GFFField 
    {
        #region Private Members
        private UInt64              m_Value                     = 0;
        #endregion

        #region Public Properties
        public override GFFFieldType Type
        {
            get
            {
                return GFFFieldType.Dword64;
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
                // A boxed Int64 or UInt32 is not a UInt64 here, so such a value is ignored without
                // error.
                if (value is UInt64)
                {
                    m_Value = (UInt64)value;
                }
            }
        }

        public override byte ValueByte
        {
            get
            {
                return Convert.ToByte(m_Value);
            }
            set
            {
                m_Value = Convert.ToUInt64(value);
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
                // Any negative sbyte, e.g. -1, throws OverflowException; the Short, Int and Int64
                // setters follow the same rule.
                m_Value = Convert.ToUInt64(value);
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
                m_Value = Convert.ToUInt64(value);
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
                m_Value = Convert.ToUInt64(value);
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
                m_Value = Convert.ToUInt64(value);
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
                m_Value = Convert.ToUInt64(value);
            }
        }

        public override UInt64 ValueDword64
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

        public override Int64 ValueInt64
        {
            get
            {
                // Values above Int64.MaxValue (9223372036854775807) throw OverflowException
                // instead of turning negative.
                return Convert.ToInt64(m_Value);
            }
            set
            {
                m_Value = Convert.ToUInt64(value);
            }
        }

        public override Single ValueFloat
        {
            get
            {
                return Convert.ToSingle(m_Value);
            }
            set
            {
                // Floats round to the nearest even integer, so 1.5 stores 2 and 0.5 stores 0;
                // negatives that round below 0 throw.
                m_Value = Convert.ToUInt64(value);
            }
        }

        public override Double ValueDouble
        {
            get
            {
                // A double holds integers exactly only up to 2^53, so larger stored values may
                // read back rounded.
                return Convert.ToDouble(m_Value);
            }
            set
            {
                m_Value = Convert.ToUInt64(value);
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
                // Negative text, text with a decimal point, or numbers above 18446744073709551615
                // fail to parse and set the value to 0.
                UInt64.TryParse(value.Value, out m_Value);
            }
        }

        /// <summary>
        /// A 64-bit integer has no reference form, so this accessor and the four after it return
        /// null and drop assigned values.
        /// </summary>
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
                // Reports true, as the Double field does; the 32-bit and smaller integer fields
                // report false.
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
        public GFFDword64Field() : base()
        {            
        }
        #endregion
    }
}
