// Stand-in for the game's IRenderer64 renderer assembly: the renderer the display manager holds; it draws nothing.
namespace IRenderer
{
	/// <summary>
	/// The renderer behind the display manager's sockets. The toolset only holds a reference to
	/// one; the stand-in declares no members because the toolset calls none.
	/// </summary>
	public interface INetDisplayRenderer
	{
	}
}
