/*
 * Pairs a module name with where that module is stored.
 */
#region Using Directives

using System;

#endregion //Using Directives

namespace IxvaBex.NWN2.UI
{
	public struct ModuleListControlItem
	{
		public String Name;
		public NWN2.IO.ModuleLocationType LocationType;
	}
}
