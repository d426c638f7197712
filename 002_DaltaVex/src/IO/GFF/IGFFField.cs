/*
 * Describes one labelled field of a GFF structure, whose Type is a GFFFieldType value. The value
 * can be read untyped through Value or through sixteen typed accessors. These accessors match the
 * sixteen GFFFieldType members one to one and in the same order, from ValueByte for Byte to
 * ValueList for GFFList. IsComplex and IsComposite are read-only classifications, and Owner ties
 * the field to a GFFStruct.
 */
using DaltaVex.Utils;

namespace DaltaVex.IO.GFF
{
    public interface IGFFField
    {
        /***************************************************************
         * The type of value this field holds
         **************************************************************/
        GFFFieldType Type { get; }

        /***************************************************************
         * Name of the field
         **************************************************************/
        char[] Label { get; set; }

        /// <summary>
        /// String counterpart of the char-array Label above.
        /// </summary>
        string StringLabel { get; set; }

        /***************************************************************
         * Values
         **************************************************************/
        object Value { get; set; }
        byte ValueByte { get; set; }
        /// <summary>
        /// Char maps to sbyte, a signed byte, not a .NET char, while Word, Dword and Dword64 map to
        /// the unsigned ushort, uint and ulong.
        /// </summary>
        sbyte ValueChar { get; set; }
        ushort ValueWord { get; set; }
        short ValueShort { get; set; }
        uint ValueDword { get; set; }
        int ValueInt { get; set; }
        ulong ValueDword64 { get; set; }
        long ValueInt64 { get; set; }
        float ValueFloat { get; set; }
        double ValueDouble { get; set; }
        TORMERENExoString ValueCExoString { get; set; }
        OEIResRef ValueCResRef { get; set; }
        OEIExoLocString ValueCExoLocString { get; set; }
        byte[] ValueVoidData { get; set; }
        GFFStruct ValueStruct { get; set; }
        GFFList ValueList { get; set; }

        /***************************************************************
         * Complex
         * This is for fields that actually hold variable size data
         **************************************************************/
        bool IsComplex { get; }

        /***************************************************************
         * Composite
         * This is for fields that aggregate other fields
         **************************************************************/
        bool IsComposite { get; }

        /// <summary>
        /// Settable back-reference to the GFFStruct holding this field.
        /// </summary>
        GFFStruct Owner { get; set; }
    }
}
