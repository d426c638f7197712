/*
 * Stores one unsigned 32-bit GFF value in m_Value. Each typed accessor from GFFField converts to
 * or from it with checked System.Convert, so signed inputs below 0, and 64-bit or floating inputs
 * above 4294967295, throw OverflowException. Getters for narrower or signed types throw once the
 * value exceeds their range. Text is produced by ToString and read by UInt32.TryParse, and the
 * reference, localized string, binary, struct and list accessors return null and discard writes.
 */
using System;
using System.ComponentModel;
using DaltaVex.Utils;
namespace DaltaVex.IO.GFF
{
    public class GFFDwordField : GFFField 
    {
        #region Private Members
        private UInt32              m_Value                     = 0;
        #endregion

        #region Public Properties
        public override GFFFieldType Type
        {
            get
            {
                return GFFFieldType.Dword;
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
                // Only a boxed UInt32 passes; a boxed int such as 7 is ignored even though it
                // fits.
                if (value is UInt32)
                {
                    m_Value = (UInt32)value;
                }
            }
        }

        public override byte ValueByte
        {
            get
            {
                // A stored 256 throws OverflowException here, although ValueWord or ValueInt read
                // it fine.
                return Convert.ToByte(m_Value);
            }
            set
            {
                m_Value = Convert.ToUInt32(value);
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
                m_Value = Convert.ToUInt32(value);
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
                m_Value = Convert.ToUInt32(value);
            }
        }

        public override Int16 ValueShort
        {
            get
            {
                // Int16 tops out at 32767, so a stored 40000 throws OverflowException.
                return Convert.ToInt16(m_Value);
            }
            set
            {
                m_Value = Convert.ToUInt32(value);
            }
        }

        public override UInt32 ValueDword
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

        public override Int32 ValueInt
        {
            get
            {
                // Values above 2147483647 throw OverflowException rather than wrapping to a
                // negative int.
                return Convert.ToInt32(m_Value);
            }
            set
            {
                m_Value = Convert.ToUInt32(value);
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
                // Accepts 64-bit values only up to 4294967295; anything above throws
                // OverflowException.
                m_Value = Convert.ToUInt32(value);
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
                m_Value = Convert.ToUInt32(value);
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
                // Floats round to the nearest even integer, so 4.5 stores 4; negative results
                // throw.
                m_Value = Convert.ToUInt32(value);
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
                m_Value = Convert.ToUInt32(value);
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
                // A failed parse, e.g. "-5" or "4294967296", sets m_Value to 0 rather than keeping
                // the old value.
                UInt32.TryParse(value.Value, out m_Value);
            }
        }

        /// <summary>
        /// A dword has no reference form, so this accessor and the next four return null and ignore
        /// writes.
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
                // Reports false, like the Byte and Char fields and unlike the Dword64 and Double
                // fields.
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
        public GFFDwordField() : base()
        {            
        }
        #endregion
    }
}
