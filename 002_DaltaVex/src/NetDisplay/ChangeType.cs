/*
 * Says whether a move or rotate amount is absolute or relative.
 */
namespace DaltaVex.NetDisplay
{
    public enum ChangeType
    {
        Absolute,
        Relative
    }
}
