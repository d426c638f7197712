using DaltaVex.Utils;
using ManagedElectron;

namespace DaltaVex.NetDisplay
{
	/// <summary>
	/// Model-type for viewing orientations for the game.
	/// </summary>
	public class NetDisplayOrientationModel : NetDisplayObject
	{

		/// <summary>
		/// The type
		/// </summary>
		public override NetDisplayType GetDisplayType()
		{
			// Only the display type sets this apart; it adds no state of its own.
			return NetDisplayType.NETDISPLAY_TYPE_ORIENTATION_MODEL;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public NetDisplayOrientationModel()
		{

		}
	}
}
