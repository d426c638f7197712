/*
 * Declares one empty class, with no fields, methods or behavior.
 */
namespace DaltaVex
{
    /// <summary>
    /// Without a modifier the class is internal, with only a default constructor.
    /// </summary>
    class DaltaVexResourceDummy
    {
    }
}
