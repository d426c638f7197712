namespace IxvaBex {
    internal partial class IxvaBexResources {

        internal static string IxvaBex_NWN2_Data_Blueprints_INWN2BlueprintSet_Lights {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Blueprints_INWN2BlueprintSet_Lights", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Blueprints_INWN2BlueprintSet_Placeables {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Blueprints_INWN2BlueprintSet_Placeables", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Blueprints_INWN2BlueprintSet_PlacedEffects {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Blueprints_INWN2BlueprintSet_PlacedEffects", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Blueprints_INWN2BlueprintSet_Sounds {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Blueprints_INWN2BlueprintSet_Sounds", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Blueprints_INWN2BlueprintSet_StaticCameras {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Blueprints_INWN2BlueprintSet_StaticCameras", resourceCulture);
            }
        }

        internal static string IxvaBex_NWN2_Data_Blueprints_INWN2BlueprintSet_Stores {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Blueprints_INWN2BlueprintSet_Stores", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Blueprints_INWN2BlueprintSet_Trees {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Blueprints_INWN2BlueprintSet_Trees", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Blueprints_INWN2BlueprintSet_Triggers {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Blueprints_INWN2BlueprintSet_Triggers", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Blueprints_INWN2BlueprintSet_Waypoints {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Blueprints_INWN2BlueprintSet_Waypoints", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Blueprints_NWN2CreatureBlueprint_Inventory {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Blueprints_NWN2CreatureBlueprint_Inventory", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Blueprints_NWN2PlaceableBlueprint_Inventory {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Blueprints_NWN2PlaceableBlueprint_Inventory", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Blueprints_NWN2StoreBlueprint_ArmorItems {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Blueprints_NWN2StoreBlueprint_ArmorItems", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Blueprints_NWN2StoreBlueprint_MiscellaneousItems {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Blueprints_NWN2StoreBlueprint_MiscellaneousItems", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Blueprints_NWN2StoreBlueprint_PotionItems {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Blueprints_NWN2StoreBlueprint_PotionItems", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Blueprints_NWN2StoreBlueprint_RingItems {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Blueprints_NWN2StoreBlueprint_RingItems", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Blueprints_NWN2StoreBlueprint_WeaponItems {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Blueprints_NWN2StoreBlueprint_WeaponItems", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Campaign_NWN2Campaign_AutoXPAwarding {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Campaign_NWN2Campaign_AutoXPAwarding", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Campaign_NWN2Campaign_CompanionXPWeight {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Campaign_NWN2Campaign_CompanionXPWeight", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Campaign_NWN2Campaign_Description {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Campaign_NWN2Campaign_Description", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Campaign_NWN2Campaign_DisplayName {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Campaign_NWN2Campaign_DisplayName", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Campaign_NWN2Campaign_GameStateVariableName {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Campaign_NWN2Campaign_GameStateVariableName", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Campaign_NWN2Campaign_HenchmanXPWeight {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Campaign_NWN2Campaign_HenchmanXPWeight", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Campaign_NWN2Campaign_KeepJournalSynchedToLeader {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Campaign_NWN2Campaign_KeepJournalSynchedToLeader", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Campaign_NWN2Campaign_LevelCap {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Campaign_NWN2Campaign_LevelCap", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Campaign_NWN2Campaign_LoaderTipMax {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Campaign_NWN2Campaign_LoaderTipMax", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Campaign_NWN2Campaign_Name {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Campaign_NWN2Campaign_Name", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Campaign_NWN2Campaign_PlayersCanAttackNeutrals {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Campaign_NWN2Campaign_PlayersCanAttackNeutrals", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Campaign_NWN2Campaign_StartingModule {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Campaign_NWN2Campaign_StartingModule", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Campaign_NWN2Campaign_SuppressRestMessages {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Campaign_NWN2Campaign_SuppressRestMessages", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Campaign_NWN2Campaign_UsesPersonalReputations {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Campaign_NWN2Campaign_UsesPersonalReputations", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Campaign_NWN2Campaign_XPCap {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Campaign_NWN2Campaign_XPCap", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraInfo_MovementType {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraInfo_MovementType", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraInfo_ShotType {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraInfo_ShotType", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraInfo_StaticCamera {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraInfo_StaticCamera", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraMovementType_None {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraMovementType_None", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraMovementType_Pan {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraMovementType_Pan", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraMovementType_Track {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraMovementType_Track", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraOverrideMode_None {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraOverrideMode_None", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraOverrideMode_StaticCamera {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraOverrideMode_StaticCamera", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraOverrideMode_UserDefined {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraOverrideMode_UserDefined", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_BehindTheHead {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_BehindTheHead", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_CloseUp {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_CloseUp", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_Establishing {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_Establishing", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_Long {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_Long", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_Medium {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_Medium", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_OverTheShoulder {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_OverTheShoulder", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_Side {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_Side", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_ThreeFourthShot {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_ThreeFourthShot", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_TopDown {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_TopDown", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_Torso {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_Torso", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_TwoShot {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_TwoShot", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_WalkBy {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_WalkBy", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_WormsEye {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationCameraShotType_WormsEye", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Actions {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Actions", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Animation {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Animation", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_CameraInfo {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_CameraInfo", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Comment {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Comment", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Delay {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Delay", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_LinkComment {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_LinkComment", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Listener {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Listener", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_NeedsVO {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_NeedsVO", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Quest {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Quest", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_ShowOnce {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_ShowOnce", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Sound {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Sound", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Speaker {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Speaker", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_SpeakerAppearance {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_SpeakerAppearance", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_SpeakerGender {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_SpeakerGender", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_SpeakerHeadVariation {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_SpeakerHeadVariation", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Text {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Text", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_TGAToDisplay {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_TGAToDisplay", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_VONeedsToBeRecorded {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_VONeedsToBeRecorded", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_VOPadding {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_VOPadding", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationShowOnceType_Always {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationShowOnceType_Always", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationShowOnceType_OncePerConversation {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationShowOnceType_OncePerConversation", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationShowOnceType_OncePerModule {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationShowOnceType_OncePerModule", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_ConversationData_NWN2ConversationShowOnceType_OncePerSpeaker {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_ConversationData_NWN2ConversationShowOnceType_OncePerSpeaker", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Factions_NWN2Faction_Global {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Factions_NWN2Faction_Global", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Factions_NWN2Faction_ID {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Factions_NWN2Faction_ID", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Factions_NWN2Faction_Name {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Factions_NWN2Faction_Name", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Instance_INWN2Instance_Area {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Instance_INWN2Instance_Area", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Instance_INWN2Instance_Comment {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Instance_INWN2Instance_Comment", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Instance_INWN2Instance_GetDifferencesFromBlueprint {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Instance_INWN2Instance_GetDifferencesFromBlueprint", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Instance_INWN2Instance_ObjectID {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Instance_INWN2Instance_ObjectID", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Instance_INWN2Instance_Template {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Instance_INWN2Instance_Template", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Instances_INWN2Instance_Area {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Instances_INWN2Instance_Area", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Instances_INWN2Instance_Comment {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Instances_INWN2Instance_Comment", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Instances_INWN2Instance_ObjectID {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Instances_INWN2Instance_ObjectID", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Instances_INWN2Instance_Template {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Instances_INWN2Instance_Template", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Instances_INWN2SituatedInstance_Group {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Instances_INWN2SituatedInstance_Group", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Instances_INWN2SituatedInstance_HeightLock {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Instances_INWN2SituatedInstance_HeightLock", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Instances_INWN2SituatedInstance_Orientation {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Instances_INWN2SituatedInstance_Orientation", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Instances_INWN2SituatedInstance_Position {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Instances_INWN2SituatedInstance_Position", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Instances_INWN2SituatedInstance_PositionLock {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Instances_INWN2SituatedInstance_PositionLock", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Instances_INWN2SituatedInstance_PositionNoSnap {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Instances_INWN2SituatedInstance_PositionNoSnap", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Instances_INWN2SituatedInstance_Stackable {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Instances_INWN2SituatedInstance_Stackable", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Instances_NWN2CreatureInstance_Inventory {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Instances_NWN2CreatureInstance_Inventory", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Instances_NWN2EncounterInstance_SpawnPointsVisible {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Instances_NWN2EncounterInstance_SpawnPointsVisible", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Instances_NWN2PlaceableInstance_Inventory {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Instances_NWN2PlaceableInstance_Inventory", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Instances_NWN2SoundInstance_ManuallyPlaced {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Instances_NWN2SoundInstance_ManuallyPlaced", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Instances_NWN2StoreInstance_ArmorItems {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Instances_NWN2StoreInstance_ArmorItems", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Journal_NWN2JournalCategory_Comment {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Journal_NWN2JournalCategory_Comment", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Journal_NWN2JournalCategory_Name {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Journal_NWN2JournalCategory_Name", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Journal_NWN2JournalCategory_Priority {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Journal_NWN2JournalCategory_Priority", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Journal_NWN2JournalCategory_Tag {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Journal_NWN2JournalCategory_Tag", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Journal_NWN2JournalCategory_XP {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Journal_NWN2JournalCategory_XP", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Journal_NWN2JournalEntry_Endpoint {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Journal_NWN2JournalEntry_Endpoint", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Journal_NWN2JournalEntry_ID {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Journal_NWN2JournalEntry_ID", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Journal_NWN2JournalEntry_Text {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Journal_NWN2JournalEntry_Text", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Journal_NWN2JournalPriority_High {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Journal_NWN2JournalPriority_High", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Journal_NWN2JournalPriority_Highest {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Journal_NWN2JournalPriority_Highest", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Journal_NWN2JournalPriority_Low {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Journal_NWN2JournalPriority_Low", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Journal_NWN2JournalPriority_Lowest {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Journal_NWN2JournalPriority_Lowest", resourceCulture);
            }
        }
    }
}
