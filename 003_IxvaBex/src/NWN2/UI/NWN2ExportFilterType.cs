/*
 * Export filter choices numbered 0 to 17 in declared order: areas, conversations and scripts, then
 * one value per blueprint kind, then campaign conversations.
 */
#region Using Directives



#endregion //Using Directives

namespace IxvaBex.NWN2.UI
{
	public enum NWN2ExportFilterType
	{
		Areas,
		Conversations,
		Scripts,
		CreatureBlueprints,
	 	DoorBlueprints,
		EncounterBlueprints,
		ItemBlueprints,
		PlaceableBlueprints,
		SoundBlueprints,
		StaticCameraBlueprints,
		StoreBlueprints,
		TriggerBlueprints,
		WaypointBlueprints,
		TreeBlueprints,
		LightBlueprints,
		EnvironmentObjectBlueprints,
		PlacedEffectBlueprints,
		CampaignConversations
	}
}
