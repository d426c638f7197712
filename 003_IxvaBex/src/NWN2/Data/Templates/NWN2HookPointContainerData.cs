/*
 * Serializable holder for a hook point collection, which starts out empty.
 */
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.Templates
{
	[global::System.Serializable]
	public class NWN2HookPointContainerData
	{
		public HookPointCollection HookPoints = new HookPointCollection();
	}
}
