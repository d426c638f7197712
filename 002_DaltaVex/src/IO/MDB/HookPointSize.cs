namespace DaltaVex.IO.MDB
{
    /// <summary>
    /// A default-initialized value is 0, which is StandardDoor.
    /// </summary>
    public enum HookPointSize
    {
        StandardDoor = 0,
        LargeDoor = 1,
        GateDoor = 2,
    }
}
