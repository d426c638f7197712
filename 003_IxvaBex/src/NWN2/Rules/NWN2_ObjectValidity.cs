/*
 * Result codes for checking an object, a creature and its stats and classes.
 */
namespace IxvaBex.NWN2.Rules
{
	public enum NWN2_ObjectValidity
	{
		/// <summary>
		/// Zero is Object_Invalid_Unknown, so a default-initialised value reads as invalid, not
		/// valid.
		/// </summary>
		Object_Invalid_Unknown                  = 0,
		Object_Valid                            = 1,
		Object_Invalid_Type                     = 2,
		Object_Creature_Invalid_CompanionScript = 3,
		Object_Creature_Stats_Invalid_Race      = 4,
		Object_Creature_Stats_Invalid_SubRace   = 5,
		Object_Creature_Stats_Invalid_Mismatched_Race_SubRace      = 6,
		Object_Creature_Stats_Invalid_BaseAttribute     = 7,
		Object_Creature_Stats_Invalid_NumClasses        = 8,
		Object_Creature_Stats_Class_Invalid_Class       = 9,
		Object_Creature_Stats_Class_Invalid_Level       = 10,
		Object_Creature_Stats_Class_Invalid_SpellSchool = 11,
		Object_Creature_Stats_Class_Invalid_Domain      = 12,
		/// <summary>
		/// Set to 13, one past the highest code (12), so it can size an array with one slot per
		/// code.
		/// </summary>
		ObjectValidity_Count                    = 13
	}
}
