
namespace IxvaBex.NWN2.Data.Templates
{
	/// <summary>
	/// Constants of the game's object model that the toolset hands to the renderer.
	/// </summary>
	public static class NWN2GameConst
	{
		/// <summary>
		/// How a change to an object's value is applied; a position change moves the object by
		/// the amount given (DaltaVex.NetDisplay.ChangeType.Relative).
		/// </summary>
		public enum NWN2ChangeType
		{
			VCT_POSITION = 1
		}
	}
}
