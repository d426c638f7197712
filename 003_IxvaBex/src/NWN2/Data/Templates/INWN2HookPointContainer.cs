/*
 * Describes an object that owns hook points: its hook point collection, the instances hooked to
 * it, a position-changed handler, and calls that load hook points and create default hooked items.
 */
#region Using Directives

using DaltaVex.TORMERENMath;
using DaltaVex.Utils;

using IxvaBex.NWN2.Data.TypedCollections;

#endregion //Using Directives

namespace IxvaBex.NWN2.Data.Templates
{
	public interface INWN2HookPointContainer
	{
		HookPointCollection HookPoints
		{
			get;
			set;
		}

		PositionChangedHandler HookContainerMoved
		{
			get;
			set;
		}

		NWN2InstanceCollection HookedObjects
		{
			get;
			set;
		}

		void LoadHookPoints();
		void CreateDefaultHookedItems();
	}
}
