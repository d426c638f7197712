namespace DaltaVex.IO.GFF
{
    // Identifies the type of a field in a gff file
    public enum GFFFieldType
    {
        /// <summary>
        /// Values are implicit, 0 through 15 in this order; inserting or reordering members
        /// renumbers the rest.
        /// </summary>
        Byte,
        Char,
        Word,
        Short,
        Dword,
        Int,
        Dword64,
        Int64,
        Float,
        Double,
        CExoString,
        CResRef,
        CExoLocString,
        VoidData,
        GFFStruct,
        GFFList,
    }
}
