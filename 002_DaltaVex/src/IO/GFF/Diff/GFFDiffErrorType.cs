/*
 * Names four ways two GFF structures can differ: missing field, wrong type, wrong value or wrong
 * struct ID.
 */
namespace DaltaVex.IO.GFF.Diff
{
    public enum GFFDiffErrorType
    {
        MissingField,
        WrongType,
        WrongValue,
        WrongStructID,
    }
}
