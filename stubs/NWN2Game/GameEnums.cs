// Stand-in for the game's NWN2Game assembly: the engine enums that the toolset and DaltaVex name, with only the members they name.
namespace NWN2Game
{
	/// <summary>
	/// An equipment slot, one bit each: the toolset keeps 18 slots, slot i being 1 &lt;&lt; i, and
	/// stores the value as the StructType of each equipped item (the bits the GFF item lists use).
	/// </summary>
	[System.Flags]
	public enum InventorySlot
	{
		Head = 0x1,
		Chest = 0x2,
		CHEST = Chest,
		Boots = 0x4,
		Arms = 0x8,
		RightHand = 0x10,
		RIGHTHAND = RightHand,
		LeftHand = 0x20,
		LEFTHAND = LeftHand,
		Cloak = 0x40,
		Belt = 0x400
	}

	/// <summary>
	/// An armour accessory position: the toolset creates one accessory for each of the values 0
	/// to 21, in the order of NWN2ArmorPieceWithAccessoriesData's properties (left shoulder, right
	/// shoulder, left bracer, ... right ankle).
	/// </summary>
	public enum NWN2_CreatureAccessory
	{
		a_Bracer = 2,
		a_Bracer2 = 3,
		a_Cuff_L2 = 18,
		a_Cuff_R2 = 19,
		a_Cuff_L = 20,
		a_Cuff_R = 21
	}

	/// <summary>
	/// A door's animation state, stored as the door's AnimationState byte.
	/// </summary>
	public enum NWN2_DoorState
	{
		Closed = 0,
		NWN2_DOOR_STATE_CLOSED = Closed,
		Opening1 = 1,
		Opening2 = 2,
		Open = 3
	}

	/// <summary>
	/// A placeable's animation state, stored as the placeable's AnimationState byte.
	/// </summary>
	public enum NWN2_PlaceableState
	{
		Closed = 0,
		Open,
		Idle,
		Destroyed,
		Locked,
		Opening
	}

	/// <summary>
	/// How an encounter spawns, stored as its SpawnStyle int (0 when the field is missing).
	/// </summary>
	public enum NWN2_EncounterSpawnStyle
	{
		Continuous = 0
	}

	/// <summary>
	/// How an item's model is built, as the ModelType column of baseitems.2da gives it.
	/// </summary>
	public enum NWN2_ItemModelType
	{
		ITEM_MODEL_NONE,
		ITEM_MODEL_SIMPLE,
		ITEM_MODEL_LAYERED,
		ITEM_MODEL_COMPOSITE
	}
}
