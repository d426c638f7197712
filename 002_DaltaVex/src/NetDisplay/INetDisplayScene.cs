namespace DaltaVex.NetDisplay
{
	/// <summary>
	/// A scene the renderer draws (NetDisplayScene).
	/// </summary>
	public interface INetDisplayScene
	{
		int ID { get; }

		NetDisplayObjectCollection Objects { get; }
	}
}
