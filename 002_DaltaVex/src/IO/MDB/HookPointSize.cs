/*
 * Numbers hook point sizes 0 to 5: three door sizes, then None, Any and Default.
 */
namespace DaltaVex.IO.MDB
{
    public enum HookPointSize
    {
        StandardDoor = 0,
        LargeDoor = 1,
        GateDoor = 2,
        None = 3,
        Any = 4,
        Default = 5,
    }
}
