/*
 * A game object built on the base game thing, whose four serialize and unserialize methods have
 * empty bodies and do nothing.
 */
using IxvaBex.Data;

namespace IxvaBex.NWN2.Data
{
	public class NWN2GameObject : NWN2GameThing, IGameObject
	{
		#region IOEISerializable Members

		public void OEISerialize(string sFilename)
		{
		}

		public void OEISerialize(System.IO.Stream cStream)
		{
		}

		public void OEIUnserialize(string sFilename)
		{
		}

		public void OEIUnserialize(System.IO.Stream cStream)
		{
		}

		#endregion
	}
}
