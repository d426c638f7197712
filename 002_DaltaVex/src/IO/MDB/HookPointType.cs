/*
 * Numbers hook point kinds 0 to 8, from Door and Accessory through Strict, Free and Attached.
 */
namespace DaltaVex.IO.MDB
{
    public enum HookPointType
    {
        Door = 0,
        Accessory = 1,
        None = 2,
        HookPointSurface = 3,
        Any = 4,
        Default = 5,
        Strict = 6,
        Free = 7,
        Attached = 8,
    }
}
