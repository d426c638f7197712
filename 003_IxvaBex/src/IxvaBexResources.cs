/*
 * Exposes localized text entries as static read-only string properties, one per resource key. Each
 * getter passes its own key literal, together with the class's shared resourceCulture, to
 * ResourceManager.GetString and returns whatever that call gives back. Nothing is held in a field
 * here, so the lookup runs again on every read. Every key is Description_IxvaBex_NWN2_Data_
 * followed by a type-like segment and, in all but one entry, a member segment. The properties
 * appear in case-insensitive order of their keys, so a new entry can be placed by its key.
 */
namespace IxvaBex
{
    internal partial class IxvaBexResources {

        /// <summary>
        /// The key literal repeats the property name exactly. Nothing here ties the two together,
        /// so a rename must change the property, the literal and the resource entry's key at the
        /// same time.
        /// </summary>
        internal static string Description_IxvaBex_NWN2_Data_Instances_Generic_Stackable {
            get {
                // resourceCulture is read on each call rather than captured once. The returned
                // text therefore follows whatever culture that shared member holds at the moment
                // of the read.
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_Instances_Generic_Stackable", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_Instances_Generic_Template {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_Instances_Generic_Template", resourceCulture);
            }
        }
        
        /// <summary>
        /// Tile entries use two key prefixes. This pair sits under Instances_NWN2GameAreaTile,
        /// while TintFloor and TintWall further down use NWN2GameAreaTile with no Instances
        /// segment, so a search on one prefix misses the other pair.
        /// </summary>
        internal static string Description_IxvaBex_NWN2_Data_Instances_NWN2GameAreaTile_UVScrollFloor {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_Instances_NWN2GameAreaTile_UVScrollFloor", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_Instances_NWN2GameAreaTile_UVScrollWall {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_Instances_NWN2GameAreaTile_UVScrollWall", resourceCulture);
            }
        }
        
        /// <summary>
        /// Unlike every other key here, this one ends at the NNW2 segment, with no member segment
        /// after it.
        /// </summary>
        internal static string Description_IxvaBex_NWN2_Data_NNW2 {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NNW2", resourceCulture);
            }
        }
        
        /// <summary>
        /// Campaign keys carry the NNW2Campaign segment, not the NWN2 form used by the other types.
        /// Each literal must keep that exact text to match its resource entry.
        /// </summary>
        internal static string Description_IxvaBex_NWN2_Data_NNW2Campaign_AutoXPAwarding {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NNW2Campaign_AutoXPAwarding", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NNW2Campaign_CompanionXPWeight {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NNW2Campaign_CompanionXPWeight", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NNW2Campaign_Description {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NNW2Campaign_Description", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NNW2Campaign_DisplayName {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NNW2Campaign_DisplayName", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NNW2Campaign_GameStateVariableName {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NNW2Campaign_GameStateVariableName", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NNW2Campaign_HenchmanXPWeight {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NNW2Campaign_HenchmanXPWeight", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NNW2Campaign_KeepJournalSynchedToLeader {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NNW2Campaign_KeepJournalSynchedToLeader", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NNW2Campaign_LevelCap {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NNW2Campaign_LevelCap", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NNW2Campaign_LoaderTipMax {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NNW2Campaign_LoaderTipMax", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NNW2Campaign_Name {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NNW2Campaign_Name", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NNW2Campaign_NoCharacterChanging {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NNW2Campaign_NoCharacterChanging", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NNW2Campaign_PlayerCanAttackNeutrals {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NNW2Campaign_PlayerCanAttackNeutrals", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NNW2Campaign_StartingModule {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NNW2Campaign_StartingModule", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NNW2Campaign_SuppressRestMessages {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NNW2Campaign_SuppressRestMessages", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NNW2Campaign_UsesPersonalReputations {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NNW2Campaign_UsesPersonalReputations", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NNW2Campaign_XPCap {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NNW2Campaign_XPCap", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2CreatureBlueprint_ResourceName {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2CreatureBlueprint_ResourceName", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2CreatureBlueprint_TemplateResRef {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2CreatureBlueprint_TemplateResRef", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2Faction_Global {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2Faction_Global", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2Faction_Name {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2Faction_Name", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_AmbientSoundDaytime {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_AmbientSoundDaytime", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_AmbientSoundDaytimeVolume {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_AmbientSoundDaytimeVolume", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_AmbientSoundNighttime {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_AmbientSoundNighttime", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_AmbientSoundNighttimeVolume {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_AmbientSoundNighttimeVolume", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_ChanceLightning {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_ChanceLightning", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_ChanceRain {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_ChanceRain", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_ChanceSnow {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_ChanceSnow", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_Comments {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_Comments", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_DayNightCycle {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_DayNightCycle", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_DayNightStages {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_DayNightStages", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_DirectionalLightCastsShadows {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_DirectionalLightCastsShadows", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_DisplayName {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_DisplayName", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_EnvironmentalAudioEffects {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_EnvironmentalAudioEffects", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_HasDirectionalLight {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_HasDirectionalLight", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_HasTerrain {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_HasTerrain", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_Interior {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_Interior", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_IsAlwaysNight {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_IsAlwaysNight", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_LoadScreen {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_LoadScreen", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_ModListenCheck {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_ModListenCheck", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_ModSpotCheck {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_ModSpotCheck", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_MusicBattle {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_MusicBattle", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_MusicDay {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_MusicDay", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_MusicDelay {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_MusicDelay", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_MusicNight {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_MusicNight", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_Natural {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_Natural", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_NoRest {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_NoRest", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_NorthDirection {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_NorthDirection", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_OnClientEnterScript {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_OnClientEnterScript", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_OnEnterScript {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_OnEnterScript", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_OnExitScript {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_OnExitScript", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_OnHeartbeat {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_OnHeartbeat", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_OnUserDefined {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_OnUserDefined", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_PowerLightning {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_PowerLightning", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_PowerRain {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_PowerRain", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_PowerSnow {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_PowerSnow", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_PVPSetting {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_PVPSetting", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_Size {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_Size", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_Skybox {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_Skybox", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_SkyDomeModel {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_SkyDomeModel", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_SkyRingEast {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_SkyRingEast", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_SkyRingNorth {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_SkyRingNorth", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_SkyRingSouth {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_SkyRingSouth", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_SkyRingWest {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_SkyRingWest", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_Tag {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_Tag", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_Underground {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_Underground", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_UseDayNightFogColor {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_UseDayNightFogColor", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_Variables {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_Variables", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_VariationLightning {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_VariationLightning", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_VariationRain {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_VariationRain", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_VariationSnow {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_VariationSnow", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_Version {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_Version", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameArea_WindPower {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameArea_WindPower", resourceCulture);
            }
        }
        
        /// <summary>
        /// These tint entries belong with UVScrollFloor and UVScrollWall near the top, which use
        /// the Instances_NWN2GameAreaTile prefix instead. Sorting by key is what places the two
        /// pairs far apart.
        /// </summary>
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameAreaTile_TintFloor {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameAreaTile_TintFloor", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameAreaTile_TintWall {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameAreaTile_TintWall", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameConversation_AbortConversationScript {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameConversation_AbortConversationScript", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameConversation_Comments {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameConversation_Comments", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameConversation_DefaultSpeakerAppearance {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameConversation_DefaultSpeakerAppearance", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameConversation_DefaultSpeakerGender {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameConversation_DefaultSpeakerGender", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameConversation_DefaultSpeakerHeadVariation {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameConversation_DefaultSpeakerHeadVariation", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameConversation_DelayEntry {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameConversation_DelayEntry", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameConversation_DelayReply {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameConversation_DelayReply", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameConversation_EndConversationScript {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameConversation_EndConversationScript", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameConversation_MultiplayerCutscene {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameConversation_MultiplayerCutscene", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameConversation_NWN1StyleDialogue {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameConversation_NWN1StyleDialogue", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameConversation_PreventZoom {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameConversation_PreventZoom", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameConversation_UseDefaultSpeakerAppearance {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameConversation_UseDefaultSpeakerAppearance", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2GameConversation_VOCharacterName {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2GameConversation_VOCharacterName", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2JournalCategory_Comment {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2JournalCategory_Comment", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2JournalCategory_Endpoint {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2JournalCategory_Endpoint", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2JournalCategory_ID {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2JournalCategory_ID", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2JournalCategory_Name {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2JournalCategory_Name", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2JournalCategory_Priority {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2JournalCategory_Priority", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2JournalCategory_Tag {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2JournalCategory_Tag", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2JournalCategory_XP {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2JournalCategory_XP", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_CachedScripts {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_CachedScripts", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_CustomTalkFile {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_CustomTalkFile", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_DawnHour {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_DawnHour", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_Description {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_Description", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_DuskHour {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_DuskHour", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_EntryArea {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_EntryArea", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_EntryOrientation {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_EntryOrientation", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_EntryPosition {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_EntryPosition", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_HakPaks {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_HakPaks", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_MinutesPerGameHour {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_MinutesPerGameHour", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_Name {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_Name", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_NX1Required {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_NX1Required", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_NX2Required {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_NX2Required", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnActivateItem {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnActivateItem", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is matched by its exact text as written in the literal, so the resource entry
        /// must carry the same spelling for this lookup to find it.
        /// </summary>
        internal static string Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnAquireItem {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnAquireItem", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnChat {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnChat", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnClientEnter {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnClientEnter", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnClientLeave {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnClientLeave", resourceCulture);
            }
        }
    }
}
