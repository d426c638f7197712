/*
 * A field holding a raw byte buffer; it reports itself as complex but not composite. Only Value
 * and ValueVoidData reach the buffer. Every other typed accessor reads as zero, a new empty object
 * or null, and ignores writes.
 */
using DaltaVex.Utils;
using System;

namespace DaltaVex.IO.GFF
{
    /*
     * This is a field containing a buffer of data
	 */
    public class GFFVoidDataField : GFFField
    {
        // Public API
        #region API


        public override GFFFieldType Type => GFFFieldType.VoidData;
        [System.ComponentModel.Browsable(false)]
        public override Object Value { get { return m_Value; } set { if (value is byte[]) m_Value = (byte[])value; } }

        public override byte ValueByte { get { return 0; } set { } }

        public override sbyte ValueChar { get { return 0; } set { } }

        public override ushort ValueWord { get { return 0; } set { } }

        public override short ValueShort { get { return 0; } set { } }

        public override uint ValueDword { get { return 0; } set { } }

        public override int ValueInt { get { return 0; } set { } }

        public override ulong ValueDword64 { get { return 0; } set { } }

        public override long ValueInt64 { get { return 0; } set { } }

        public override float ValueFloat { get { return 0.0f; } set { } }

        public override double ValueDouble { get { return 0.0f; } set { } }

        public override TORMERENExoString ValueCExoString { get { return new TORMERENExoString(); } set { } }

        public override OEIResRef ValueCResRef { get { return new OEIResRef(); } set { } }

        public override OEIExoLocString ValueCExoLocString { get { return new OEIExoLocString(); } set { } }

        /// <summary>
        /// The stored array itself is returned and assigned, so edits made through the caller's
        /// reference change this field's data.
        /// </summary>
        public override byte[] ValueVoidData { get { return m_Value; } set { m_Value = value; } }

        public override GFFStruct ValueStruct { get { return null; } set { } }

        public override GFFList ValueList { get { return null; } set { } }

        public override bool IsComplex { get { return true; } }
        public override bool IsComposite { get { return false; } }

        #endregion

        // Private API
        #region Members

        private byte[] m_Value;

        #endregion
    }
}
