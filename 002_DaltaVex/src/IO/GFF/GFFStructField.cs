/*
 * A field whose value is a nested GFFStruct; it reports itself as both complex and composite. The
 * struct is reachable only through Value and ValueStruct. Every scalar accessor reads as zero, the
 * string-like accessors read as new empty objects, and the void-data and list accessors read as
 * null. All of their setters discard the input.
 */
using DaltaVex.Utils;
using System;

namespace DaltaVex.IO.GFF
{
    /*
	 * This is a field containing a sub-structure.
	 */
    public class GFFStructField : GFFField
    {
        public override GFFFieldType Type => GFFFieldType.GFFStruct;

        [System.ComponentModel.Browsable(false)]
        public override Object Value
        {
            get { return m_Value; }
            // Only a GFFStruct is stored; any other value, including null, is ignored and the
            // current struct stays.
            set { if (value is GFFStruct) m_Value = (GFFStruct)value; }
        }

        public override byte ValueByte
        {
            get { return 0; }
            set { }
        }

        public override sbyte ValueChar
        {
            get { return 0; }
            set { }
        }

        public override ushort ValueWord
        {
            get { return 0; }
            set { }
        }

        public override short ValueShort
        {
            get { return 0; }
            set { }
        }

        public override uint ValueDword
        {
            get { return 0; }
            set { }
        }

        public override int ValueInt
        {
            get { return 0; }
            set { }
        }

        public override ulong ValueDword64
        {
            get { return 0; }
            set { }
        }

        public override long ValueInt64
        {
            get { return 0; }
            set { }
        }

        public override float ValueFloat
        {
            get { return 0; }
            set { }
        }

        public override double ValueDouble
        {
            get { return 0; }
            set { }
        }

        public override TORMERENExoString ValueCExoString
        {
            // A new empty object is returned on each read, so changes made to it never reach this
            // field.
            get { return new TORMERENExoString(); }
            set { }
        }

        public override OEIResRef ValueCResRef
        {
            get { return new OEIResRef(); }
            set { }
        }

        public override OEIExoLocString ValueCExoLocString
        {
            get { return new OEIExoLocString(); }
            set { }
        }

        public override byte[] ValueVoidData
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Unlike Value, this setter stores whatever it is given, so it is the way to set the
        /// struct to null.
        /// </summary>
        public override GFFStruct ValueStruct { get { return m_Value; } set { m_Value = value; } }

        public override GFFList ValueList { get { return null; } set { } }

        public override bool IsComplex { get { return true; } }
        public override bool IsComposite { get { return true; } }

        private GFFStruct m_Value;
    }
}
