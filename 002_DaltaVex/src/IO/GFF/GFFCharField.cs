/*
 * Holds one signed 8-bit GFF field in m_Value and routes every typed accessor of GFFField through
 * checked System.Convert calls. Reads into unsigned types therefore fail for negative values, and
 * writes outside -128 to 127 throw OverflowException. Value accepts either an sbyte or a char.
 * Text access formats and parses the number, and the non-numeric accessors return null and drop
 * whatever they receive.
 */
using System;
using System.ComponentModel;
using DaltaVex.Utils;
namespace DaltaVex.IO.GFF
{
    public class GFFCharField : GFFField 
    {
        #region Private Members
        private sbyte                m_Value                     = 0;
        #endregion

        #region Public Properties
        public override GFFFieldType Type
        {
            get
            {
                return GFFFieldType.Char;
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
                // A boxed sbyte is stored as is; any type other than sbyte or char is ignored
                // without error.
                if (value is sbyte)
                {
                    m_Value = (sbyte)value;
                }
                else if (value is char)
                {
                    // A char converts by its code, so 'A' stores 65, while a char whose code is
                    // above 127 throws OverflowException.
                    m_Value = Convert.ToSByte(value);
                }
            }
        }
        
        public override byte ValueByte
        {
            get
            {
                // Negative values cannot become a byte, so a stored -1 throws OverflowException
                // here; the Word, Dword and Dword64 getters below behave the same way.
                return Convert.ToByte(m_Value);
            }
            set
            {
                m_Value = Convert.ToSByte(value);
            }
        }

        public override sbyte ValueChar 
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

        public override UInt16 ValueWord
        {
            get
            {
                return Convert.ToUInt16(m_Value);
            }
            set
            {
                // A UInt16 above 127, e.g. 200, throws OverflowException because the target is
                // signed 8-bit.
                m_Value = Convert.ToSByte(value);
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
                m_Value = Convert.ToSByte(value);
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
                m_Value = Convert.ToSByte(value);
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
                m_Value = Convert.ToSByte(value);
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
                m_Value = Convert.ToSByte(value);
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
                m_Value = Convert.ToSByte(value);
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
                // Floats round to the nearest even integer before the range check, so -2.5 stores
                // -2 and 127.6 throws OverflowException.
                m_Value = Convert.ToSByte(value);
            }
        }

        public override Double ValueDouble
        {
            get
            {
                return Convert.ToDouble(m_Value);
            }
            set
            {
                m_Value = Convert.ToSByte(value);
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
                // A failed parse, e.g. "128" or "x", sets m_Value to 0 because TryParse always
                // assigns its out argument.
                SByte.TryParse(value.Value, out m_Value);
            }
        }

        /// <summary>
        /// A char field has no resource reference, so this getter yields null and the setter
        /// discards input; the localized string, void data, struct and list accessors below do the
        /// same.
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
                // Reports false, matching the Byte field and unlike the Double and Dword64 fields.
                return false;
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
        public GFFCharField() : base()
        {            
        }
        #endregion
    }
}
