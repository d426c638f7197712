/*
 * Area region game thing whose four serialization methods return without reading or writing
 * anything.
 */
using System.IO;
using IxvaBex.Data;
using DaltaVex.IO;

namespace IxvaBex.NWN2.Data
{
	public class NWN2GameAreaRegion : NWN2GameThing, IGameAreaRegion, IGameThing, IOEISerializable
	{
		public void OEISerialize(string sFilename)
		{
		}

		public void OEISerialize(Stream cStream)
		{
		}

		public void OEIUnserialize(string sFilename)
		{
		}

		public void OEIUnserialize(Stream cStream)
		{
		}
	}
}
