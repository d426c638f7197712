/*
 * Describes an instance that hooks onto an INWN2HookPointContainer at one OEIHookPoint and exposes
 * its hook type and size. FixupHookedTo receives the instance and tile collections.
 * Browsable(false) hides each property from a property grid.
 */
#region Using Directives

using System.ComponentModel;

using DaltaVex.IO.MDB;
using DaltaVex.Utils;

using IxvaBex.NWN2.Data.TypedCollections;

#endregion //Using Directives

namespace IxvaBex.NWN2.Data.Templates
{
	public interface INWN2HookableInstance
	{
		[Browsable(false)]
		INWN2HookPointContainer HookedTo
		{
			get;
			set;
		}

		[Browsable(false)]
		OEIHookPoint HookedToPoint
		{
			get;
			set;
		}

		[Browsable(false)]
		HookPointType HookableInstanceType
		{
			get;
		}

		[Browsable(false)]
		HookPointSize HookableInstanceSize
		{
			get;
		}

		void FixupHookedTo(NWN2InstanceCollection cInstances, NWN2GameAreaTileDataCollection cTiles);
	}
}
