/*
 * Holds one unsigned 8-bit GFF field value in m_Value and serves every typed accessor of GFFField
 * from it. Numeric accessors convert with System.Convert, which is checked: a setter given a value
 * outside 0 to 255 throws OverflowException instead of wrapping, and so does a getter whose signed
 * type cannot hold the value. Text access formats and parses the number. The resource reference,
 * localized string, binary, struct and list accessors have no byte form, so they return null and
 * discard what they are given.
 */
using System;
using System.ComponentModel;
using DaltaVex.Utils;
namespace DaltaVex.IO.GFF
{
    public class GFFByteField : GFFField 
    {
        #region Private Members
        /// <summary>
        /// Backing store for every accessor below; a new field reads as 0 until a setter or Value
        /// assigns it.
        /// </summary>
        private byte                m_Value                     = 0;
        #endregion

        #region Public Properties
        public override GFFFieldType Type
        {
            get
            {
                return GFFFieldType.Byte;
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
                // Only a boxed byte is accepted; a boxed int such as 5, or any other type, is
                // dropped without error and the old value stays.
                if (value is byte)
                {
                    m_Value = (byte)value;
                }
            }
        }

        public override byte ValueByte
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

        public override sbyte ValueChar
        {
            get
            {
                // Convert.ToSByte is checked, so a stored value above 127, e.g. 200, throws
                // OverflowException rather than returning -56.
                return Convert.ToSByte(m_Value);
            }
            set
            {
                m_Value = Convert.ToByte(value);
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
                // A UInt16 above 255, e.g. 300, throws OverflowException; every integer setter
                // below applies the same checked narrowing.
                m_Value = Convert.ToByte(value);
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
                m_Value = Convert.ToByte(value);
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
                m_Value = Convert.ToByte(value);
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
                m_Value = Convert.ToByte(value);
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
                m_Value = Convert.ToByte(value);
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
                m_Value = Convert.ToByte(value);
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
                // Convert.ToByte rounds a float to the nearest even integer, so 2.5 stores 2 and
                // 3.5 stores 4; values that round outside 0 to 255 throw.
                m_Value = Convert.ToByte(value);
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
                m_Value = Convert.ToByte(value);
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
                // TryParse writes straight into m_Value, so text that is not a whole number from 0
                // to 255, e.g. "300" or "abc", sets the field to 0 rather than keeping its old
                // value.
                Byte.TryParse(value.Value, out m_Value);
            }
        }

        /// <summary>
        /// A byte field has no resource reference form, so the getter returns null and the setter
        /// ignores its input; the four accessors after this one follow the same rule.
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
                // Reports false for this field type, unlike the Double and Dword64 fields in this
                // document, which report true.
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
        public GFFByteField() : base()
        {            
        }
        #endregion
    }
}
