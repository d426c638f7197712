/*
 * A tile display object that only reports NETDISPLAY_TYPE_TILE as its type.
 */
using ManagedElectron;

namespace DaltaVex.NetDisplay
{
	#region Class: NetDisplayTile
	public class NetDisplayTile : NetDisplayObject
	{
		#region Methods
		public NetDisplayTile()
		{
		}

		public override NetDisplayType GetDisplayType()
		{
			return NetDisplayType.NETDISPLAY_TYPE_TILE;
		}
		#endregion
	}
	#endregion
}
