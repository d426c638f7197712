namespace DaltaVex.IO.MDB
{
    /// <summary>
    /// None is 2, not 0, so a default-initialized value means Door.
    /// </summary>
    public enum HookPointType
    {
        Door = 0,
        Accessory = 1,
        None = 2,
    }
}
