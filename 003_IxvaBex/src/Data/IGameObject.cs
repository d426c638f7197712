namespace IxvaBex.Data
{
    /// <summary>
    /// A game object placed in an area.
    /// </summary>
    public interface IGameObject : IGameThing
    {
    }
}
