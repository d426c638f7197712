namespace DaltaVex.NetDisplay
{
	/// <summary>
	/// A visual effect whose whole state can be sent to the renderer again.
	/// </summary>
	public interface INetDisplayVisualEffect
	{
		void RefreshStateToRenderer();
	}
}
