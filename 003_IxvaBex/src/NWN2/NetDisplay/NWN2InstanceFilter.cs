/*
 * Bit flags that select which kinds of instance to include, one bit per kind. The bits do not line
 * up with NWN2ObjectType numbers: Door is 0x0002 here but 1 there.
 */
#region Using Directives

using System;


#endregion //Using Directives

namespace IxvaBex.NWN2.NetDisplay
{
	[Flags]
	public enum NWN2InstanceFilter
	{
		None				= 0x0000,
		Creature			= 0x0001,
		Door				= 0x0002,
		Encounter			= 0x0004,
		Item				= 0x0008,
		Placeable			= 0x0010,
		Sound				= 0x0020,
		StaticCamera		= 0x0040,
		Store				= 0x0080,
		Treasure			= 0x0100,
		Trigger				= 0x0200,
		Waypoint			= 0x0400,
		Environment			= 0x0800,
		Tree				= 0x1000,
		Light				= 0x2000,
		PlacedEffect		= 0x4000,
		PlacedEffectHelper	= 0x8000,

		/// <summary>
		/// All ORs the sixteen kind bits, 0x0001 through 0x8000, which gives 0xFFFF. None stays 0,
		/// and a mix such as Door | Light is 0x2002.
		/// </summary>
		All = Creature
			| Door
			| Encounter
			| Item
			| Placeable
			| Sound
			| StaticCamera
			| Store
			| Treasure
			| Trigger
			| Waypoint
			| Environment
			| Tree
			| Light
			| PlacedEffect
			| PlacedEffectHelper
	}
}
