namespace IxvaBex {
    internal partial class IxvaBexResources {
            
        internal static string IxvaBex_NWN2_Data_Journal_NWN2JournalPriority_Medium {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Journal_NWN2JournalPriority_Medium", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2_SHADOW_CAST_CAST_ALL {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2_SHADOW_CAST_CAST_ALL", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2_SHADOW_CAST_CAST_ANY {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2_SHADOW_CAST_CAST_ANY", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2_SHADOW_CAST_CAST_DIR {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2_SHADOW_CAST_CAST_DIR", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2_SHADOW_CAST_CAST_DIRECTIONAL_ON_SELF {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2_SHADOW_CAST_CAST_DIRECTIONAL_ON_SELF", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2_SHADOW_CAST_CAST_NONE {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2_SHADOW_CAST_CAST_NONE", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2_SHADOW_CAST_CAST_POINT {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2_SHADOW_CAST_CAST_POINT", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2_SHADOW_RECEIVE_RECEIVE_ALL {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2_SHADOW_RECEIVE_RECEIVE_ALL", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2_SHADOW_RECEIVE_RECEIVE_ANY {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2_SHADOW_RECEIVE_RECEIVE_ANY", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2_SHADOW_RECEIVE_RECEIVE_DIR {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2_SHADOW_RECEIVE_RECEIVE_DIR", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2_SHADOW_RECEIVE_RECEIVE_NONE {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2_SHADOW_RECEIVE_RECEIVE_NONE", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2_SHADOW_RECEIVE_RECEIVE_POINT {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2_SHADOW_RECEIVE_RECEIVE_POINT", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ConditionalFunctor_Condition {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ConditionalFunctor_Condition", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ConditionalFunctor_Not {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ConditionalFunctor_Not", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ConditionalType_And {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ConditionalType_And", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ConditionalType_Or {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ConditionalType_Or", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_AmbientSoundDaytime {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_AmbientSoundDaytime", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_AmbientSoundDaytimeVolume {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_AmbientSoundDaytimeVolume", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_AmbientSoundNighttime {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_AmbientSoundNighttime", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_AmbientSoundNighttimeVolume {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_AmbientSoundNighttimeVolume", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_AreaResource {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_AreaResource", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_ChanceLightning {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_ChanceLightning", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_ChanceRain {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_ChanceRain", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_ChanceSnow {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_ChanceSnow", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_CommentResource {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_CommentResource", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_Comments {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_Comments", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_CreatureCache {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_CreatureCache", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_DayNightCycle {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_DayNightCycle", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_DayNightStages {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_DayNightStages", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_DirectionalLightCastsShadows {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_DirectionalLightCastsShadows", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_DisplayName {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_DisplayName", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_EnvironmentalAudioEffects {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_EnvironmentalAudioEffects", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_HasDirectionalLight {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_HasDirectionalLight", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_HasTerrain {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_HasTerrain", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_InstanceDataResource {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_InstanceDataResource", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_Interior {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_Interior", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_IsAlwaysNight {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_IsAlwaysNight", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_LoadScreen {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_LoadScreen", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_ModListenCheck {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_ModListenCheck", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_ModSpotCheck {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_ModSpotCheck", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_MusicBattle {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_MusicBattle", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_MusicDay {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_MusicDay", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_MusicDelay {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_MusicDelay", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_MusicNight {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_MusicNight", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_Natural {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_Natural", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_NoRest {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_NoRest", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_NorthDirection {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_NorthDirection", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_OnClientEnterScript {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_OnClientEnterScript", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_OnEnterScript {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_OnEnterScript", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_OnExitScript {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_OnExitScript", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_OnHeartbeat {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_OnHeartbeat", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_OnUserDefined {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_OnUserDefined", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_PowerLightning {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_PowerLightning", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_PowerRain {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_PowerRain", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_PowerSnow {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_PowerSnow", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_PVPSetting {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_PVPSetting", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_Size {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_Size", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_Skybox {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_Skybox", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_SkyDomeModel {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_SkyDomeModel", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_SkyRingEast {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_SkyRingEast", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_SkyRingNorth {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_SkyRingNorth", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_SkyRingSouth {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_SkyRingSouth", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_SkyRingWest {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_SkyRingWest", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_Tag {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_Tag", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_TerrainResource {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_TerrainResource", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_Underground {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_Underground", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_UseDayNightFogColor {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_UseDayNightFogColor", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_Variables {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_Variables", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_VariationLightning {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_VariationLightning", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_VariationRain {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_VariationRain", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_VariationSnow {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_VariationSnow", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_Version {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_Version", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_WalkmeshResource {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_WalkmeshResource", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameArea_WindPower {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameArea_WindPower", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameConversation_AbortConversationScript {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameConversation_AbortConversationScript", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameConversation_Comments {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameConversation_Comments", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameConversation_DefaultSpeakerAppearance {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameConversation_DefaultSpeakerAppearance", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameConversation_DefaultSpeakerGender {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameConversation_DefaultSpeakerGender", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameConversation_DefaultSpeakerHeadVariation {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameConversation_DefaultSpeakerHeadVariation", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameConversation_DelayEntry {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameConversation_DelayEntry", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameConversation_DelayReply {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameConversation_DelayReply", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameConversation_EndConversationScript {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameConversation_EndConversationScript", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameConversation_MultiplayerCutscene {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameConversation_MultiplayerCutscene", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameConversation_NWN1StyleDialogue {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameConversation_NWN1StyleDialogue", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameConversation_PreventZoom {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameConversation_PreventZoom", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameConversation_UseDefaultSpeakerAppearance {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameConversation_UseDefaultSpeakerAppearance", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameConversation_VOCharacterName {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameConversation_VOCharacterName", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2GameScript_Resource {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2GameScript_Resource", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_CachedScripts {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_CachedScripts", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_CustomTalkFile {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_CustomTalkFile", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_DawnHour {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_DawnHour", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_Description {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_Description", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_DuskHour {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_DuskHour", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_EntryArea {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_EntryArea", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_EntryOrientation {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_EntryOrientation", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_EntryPosition {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_EntryPosition", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_HakPaks {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_HakPaks", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_MinimumGameVersion {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_MinimumGameVersion", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_MinutesPerGameHour {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_MinutesPerGameHour", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_Name {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_Name", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_NX1Required {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_NX1Required", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_NX2Required {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_NX2Required", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_OnAcquireItem {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_OnAcquireItem", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_OnActivateItem {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_OnActivateItem", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_OnClientEnter {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_OnClientEnter", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_OnClientLeave {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_OnClientLeave", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_OnCutsceneAbort {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_OnCutsceneAbort", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_OnHeartbeat {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_OnHeartbeat", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_OnModuleLoad {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_OnModuleLoad", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_OnModuleStart {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_OnModuleStart", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_OnPCLoaded {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_OnPCLoaded", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_OnPlayerDeath {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_OnPlayerDeath", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_OnPlayerDying {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_OnPlayerDying", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_OnPlayerEquipItem {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_OnPlayerEquipItem", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_OnPlayerLevelUp {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_OnPlayerLevelUp", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_OnPlayerRespawn {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_OnPlayerRespawn", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_OnPlayerRest {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_OnPlayerRest", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_OnPlayerUnequipItem {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_OnPlayerUnequipItem", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_OnUnacquireItem {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_OnUnacquireItem", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_OnUserDefined {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_OnUserDefined", resourceCulture);
            }
        }
    }
}
