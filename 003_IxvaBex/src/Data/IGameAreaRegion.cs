namespace IxvaBex.Data
{
    /// <summary>
    /// A region marked out in an area.
    /// </summary>
    public interface IGameAreaRegion : IGameThing
    {
    }
}
