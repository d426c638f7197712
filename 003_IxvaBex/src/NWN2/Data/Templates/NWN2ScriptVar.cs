/*
 * Holds the template enums: export property flags, spell flags, object types, sound play times,
 * metamagic types and trigger result types.
 */
#region Using Directives

using System;
using System.ComponentModel;

using OEILocalization;

#endregion //Using Directives

namespace IxvaBex.NWN2.Data.Templates
{
	/// <summary>
	/// Single-bit values, so a selection combines by OR; for example, Script | Variables = 0x05.
	/// </summary>
	[Flags]
	public enum NWN2ExportablePropertyType
	{
		Script    = 0x01,
		Spell     = 0x02,
		Variables = 0x04,
		Tint      = 0x08
	}


	
	/// <summary>
	/// None is 0, so a value with no bits set reads as None, and Readied | Spontaneous gives 0x03.
	/// </summary>
	[Flags, TypeConverter(typeof(LocalizedEnumTypeConverter)), Editor(typeof(LocalizedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public enum NWN2SpellFlags
	{
		None          = 0x00,
		Readied       = 0x01,
		Spontaneous   = 0x02,
		Unlimited     = 0x04
	}

	/// <summary>
	/// Numbered 0 to 14 with no gaps.
	/// </summary>
	public enum NWN2ObjectType
	{
		Creature = 0,
		Door = 1,
		Encounter = 2,
		Item = 3,
		Placeable = 4,
		Sound = 5,
		StaticCamera 	    = 6,
		Store 		        = 7,
		Trigger 			= 8,
		Waypoint 		    = 9,
		Environment         = 10,
		Tree                = 11,
		Light               = 12,
		PlacedEffect        = 13,
        Prefab              = 14
	}

	[TypeConverter(typeof(LocalizedEnumTypeConverter)), Editor(typeof(LocalizedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public enum SoundPlayTimes
	{
		UseHoursField = 0,
		Day = 1,
		Night = 2,
		Always = 3
	}

	/// <summary>
	/// Each non-zero value is a power of two, so types combine by OR; for example, Extend | Quicken
	/// = 0x0A.
	/// </summary>
	[TypeConverter(typeof(LocalizedEnumTypeConverter)), Editor(typeof(LocalizedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public enum NWN2MetamagicType
	{
		None		= 0x00,
		Empower		= 0x01,
		Extend		= 0x02,
		Maximize	= 0x04,
		Quicken		= 0x08,
		Silent		= 0x10,
		Still		= 0x20
	}

	[TypeConverter(typeof(LocalizedEnumTypeConverter)), Editor(typeof(LocalizedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public enum TriggerResultType
	{
		Generic = 0,
		AreaTransition = 1,
		Trap = 2,
		WalkmeshCutter = 3
	}
}
