/*
 * A field holding one unsigned 16-bit value that every numeric accessor exposes by conversion.
 * Reads widen or narrow the value with Convert, and writes convert the input back to UInt16, so
 * narrowing in either direction can throw OverflowException. The non-numeric accessors other than
 * the string one read as null and ignore writes.
 */
using DaltaVex.Utils;
using System;

namespace DaltaVex.IO.GFF
{
    /*
	 * This is a field containing a signed value
	 */
    public class GFFWordField : GFFField
    {
        // Public API
        #region API

        public override GFFFieldType Type => GFFFieldType.Word;
        [System.ComponentModel.Browsable(false)]
        public override Object Value { get { return m_Value; } set { if (value is UInt16) m_Value = (UInt16)value; } }

        /// <summary>
        /// Convert is range-checked, so reading a stored 300 as a byte throws, while writing any
        /// byte fits.
        /// </summary>
        public override byte ValueByte { get { return Convert.ToByte(m_Value); } set { m_Value = Convert.ToUInt16(value); } }

        /// <summary>
        /// Reading throws once the value is above 127, and writing a negative sbyte throws.
        /// </summary>
        public override sbyte ValueChar { get { return Convert.ToSByte(m_Value); } set { m_Value = Convert.ToUInt16(value); } }

        public override UInt16 ValueWord { get { return m_Value; } set { m_Value = value; } }

        public override Int16 ValueShort { get { return Convert.ToInt16(m_Value); } set { m_Value = Convert.ToUInt16(value); } }

        public override UInt32 ValueDword { get { return Convert.ToUInt32(m_Value); } set { m_Value = Convert.ToUInt16(value); } }

        public override Int32 ValueInt { get { return Convert.ToInt32(m_Value); } set { m_Value = Convert.ToUInt16(value); } }

        public override UInt64 ValueDword64 { get { return Convert.ToUInt64(m_Value); } set { m_Value = Convert.ToUInt16(value); } }

        public override Int64 ValueInt64 { get { return Convert.ToInt64(m_Value); } set { m_Value = Convert.ToUInt16(value); } }

        /// <summary>
        /// Writing a float rounds to the nearest integer, with halves going to even, so 3.7 stores
        /// 4 and 2.5 stores 2. Negative values or values above 65535 throw.
        /// </summary>
        public override Single ValueFloat { get { return Convert.ToSingle(m_Value); } set { m_Value = Convert.ToUInt16(value); } }

        public override Double ValueDouble { get { return Convert.ToDouble(m_Value); } set { m_Value = Convert.ToUInt16(value); } }

        /// <summary>
        /// The string form is decimal text. If the text does not parse as a UInt16, TryParse sets
        /// the value to 0, so writing "70000" or "abc" stores 0.
        /// </summary>
        public override TORMERENExoString ValueCExoString { get { return new TORMERENExoString(m_Value.ToString()); } set { UInt16.TryParse(value.Value, out m_Value); } }

        public override OEIResRef ValueCResRef { get { return null; } set { } }

        public override OEIExoLocString ValueCExoLocString { get { return null; } set { } }

        public override byte[] ValueVoidData { get { return null; } set { } }

        public override GFFStruct ValueStruct { get { return null; } set { } }

        public override GFFList ValueList { get { return null; } set { } }

        public override bool IsComplex { get { return false; } }
        public override bool IsComposite { get { return false; } }

        #endregion

        // Private API
        #region Members

        private UInt16 m_Value = 0;

        #endregion
    }
}
