// Stand-in for the game's NWN2Game assembly: the engine globals that the toolset and DaltaVex read.
using NWN2_GameModelEnums;

namespace NWN2Game
{
	/// <summary>
	/// Engine-wide tables. The accessory tables have one entry for each of the 22 accessory
	/// positions (NWN2_CreatureAccessory 0 to 21); the stand-in names each position after the
	/// toolset's own accessory properties and gives each its own model slot.
	/// </summary>
	public static class NWN2GameGlobals
	{
		/// <summary>
		/// The highest level of model detail a packet name may carry (the digit after "_L0").
		/// </summary>
		public const int MAX_LEVELS_OF_MODEL_DETAIL = 3;

		private const int FirstAccessoryModelSlot = 15;

		public static readonly string[] g_pcAccessoryNames =
		{
			"LeftShoulder", "RightShoulder", "LeftBracer", "RightBracer", "LeftElbow", "RightElbow",
			"LeftArm", "RightArm", "LeftHip", "RightHip", "FrontHip", "BackHip", "LeftLeg", "RightLeg",
			"LeftShin", "RightShin", "LeftKnee", "RightKnee", "LeftFoot", "RightFoot", "LeftAnkle", "RightAnkle"
		};

		/// <summary>
		/// The bone each accessory hangs from: the stand-in uses the accessory's own name.
		/// </summary>
		public static readonly string[] g_pcAccessoryAttachmentBones = (string[])g_pcAccessoryNames.Clone();

		public static readonly NWN2_BodyPieceSlot[] g_cAccessoryIndexToModelSlotMapping = CreateAccessorySlots();

		private static NWN2_BodyPieceSlot[] CreateAccessorySlots()
		{
			NWN2_BodyPieceSlot[] aSlots = new NWN2_BodyPieceSlot[g_pcAccessoryNames.Length];
			for (int i = 0; i < aSlots.Length; i++)
			{
				aSlots[i] = (NWN2_BodyPieceSlot)(FirstAccessoryModelSlot + i);
			}
			return aSlots;
		}
	}
}
