#pragma warning disable 1591

namespace IxvaBex {
    
    
    internal partial class IxvaBexResources {
        
        internal static string Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_WillSaveBonus {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_WillSaveBonus", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_Wings {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_Wings", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2DoorTemplate_BuyMarkup {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2DoorTemplate_BuyMarkup", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2DoorTemplate_DoorState {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2DoorTemplate_DoorState", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2DoorTemplate_SellMarkdown {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2DoorTemplate_SellMarkdown", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_AppearanceSEF {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_AppearanceSEF", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_BlocksLineOfSight {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_BlocksLineOfSight", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_BodyBag {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_BodyBag", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_DefaultActionPreference {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_DefaultActionPreference", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_HasInventory {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_HasInventory", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_InventorySize {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_InventorySize", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_IsWalkable {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_IsWalkable", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_OnInvDisturbed {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_OnInvDisturbed", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_ReceivesInterfaceProjectedTextures {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_ReceivesInterfaceProjectedT" +
                        "extures", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_Static {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_Static", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_UIScreen {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_UIScreen", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_Usable {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_Usable", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2StoreTemplate_BlackMarket {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2StoreTemplate_BlackMarket", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2StoreTemplate_BlackMarketBuyFromPlayerPricePercent {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2StoreTemplate_BlackMarketBuyFromPlayerPricePe" +
                        "rcent", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2StoreTemplate_BuyFromPlayerPricePercent {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2StoreTemplate_BuyFromPlayerPricePercent", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2StoreTemplate_IdentifyPrice {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2StoreTemplate_IdentifyPrice", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2StoreTemplate_MaximumBuyPrice {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2StoreTemplate_MaximumBuyPrice", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2StoreTemplate_OnCloseStore {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2StoreTemplate_OnCloseStore", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2StoreTemplate_OnOpenStore {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2StoreTemplate_OnOpenStore", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2StoreTemplate_SellToPlayerPricePercent {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2StoreTemplate_SellToPlayerPricePercent", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2StoreTemplate_StoreGold {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2StoreTemplate_StoreGold", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2StoreTemplate_WillNotBuy {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2StoreTemplate_WillNotBuy", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2StoreTemplate_WillOnlyBuy {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2StoreTemplate_WillOnlyBuy", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2WaypointTemplate_HasMapNote {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2WaypointTemplate_HasMapNote", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2WaypointTemplate_MapNoteEnabled {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2WaypointTemplate_MapNoteEnabled", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Data_Templates_NWN2WaypointTemplate_MapNoteText {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Data_Templates_NWN2WaypointTemplate_MapNoteText", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_AnimationState {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_AnimationState", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_Appearance {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_Appearance", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_AutoRemoveKey {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_AutoRemoveKey", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_Belt {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_Belt", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_Boots {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_Boots", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_CanTalkToNonPlayerOwnedCreatures {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_CanTalkToNonPlayerOwnedCreatures", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_CastsShadow {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_CastsShadow", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_Chest {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_Chest", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_Classification {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_Classification", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_Cloak {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_Cloak", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_CloseLockDC {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_CloseLockDC", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_Conversation {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_Conversation", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_CurrentHP {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_CurrentHP", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_Cursor {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_Cursor", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_CustomPortrait {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_CustomPortrait", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_DisarmDC {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_DisarmDC", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_DynamicCollisions {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_DynamicCollisions", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_Faction {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_Faction", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_FortitudeSave {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_FortitudeSave", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_GenericType {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_GenericType", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_Gloves {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_Gloves", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_Hardness {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_Hardness", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_HasBelt {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_HasBelt", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_HasBoots {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_HasBoots", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_HasCloak {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_HasCloak", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_HasGloves {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_HasGloves", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_HasHelm {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_HasHelm", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_Helm {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_Helm", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_HighlightHeight {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_HighlightHeight", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_HitPoints {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_HitPoints", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_Interruptable {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_Interruptable", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_InvisibleTransitions {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_InvisibleTransitions", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_KeyName {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_KeyName", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_KeyRequired {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_KeyRequired", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_KeyRequiredFeedbackMessage {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_KeyRequiredFeedbackMessage", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_LinkedTo {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_LinkedTo", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_LinkedToType {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_LinkedToType", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_LoadScreen {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_LoadScreen", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_LocalizedDescription {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_LocalizedDescription", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_LocalizedName {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_LocalizedName", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_Lockable {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_Lockable", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_Locked {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_Locked", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_Name {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_Name", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_OnClick {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_OnClick", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_OnClosed {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_OnClosed", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_OnConversation {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_OnConversation", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_OnDamaged {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_OnDamaged", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_OnDeath {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_OnDeath", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_OnDisarm {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_OnDisarm", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_OnFailToOpen {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_OnFailToOpen", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_OnHeartbeat {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_OnHeartbeat", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_OnLock {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_OnLock", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_OnMeleeAttacked {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_OnMeleeAttacked", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_OnOpen {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_OnOpen", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_OnSpellCastAt {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_OnSpellCastAt", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_OnTrapTriggered {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_OnTrapTriggered", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_OnUnlock {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_OnUnlock", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_OnUsed {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_OnUsed", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_OnUserDefined {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_OnUserDefined", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_OpenLockDC {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_OpenLockDC", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_OpenState {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_OpenState", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_PartyTransition {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_PartyTransition", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_Plot {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_Plot", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_RecievesShadows {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_RecievesShadows", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_ReflexSave {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_ReflexSave", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_Tag {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_Tag", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_Tint {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_Tint", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_TrapActive {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_TrapActive", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_TrapDetectable {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_TrapDetectable", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_TrapDetectDC {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_TrapDetectDC", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_TrapDisarmable {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_TrapDisarmable", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_TrapFlag {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_TrapFlag", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_TrapOneShot {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_TrapOneShot", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_TrapRecoverable {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_TrapRecoverable", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_TrapType {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_TrapType", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_Variables {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_Variables", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_Generic_Template_WillSave {
            get {
                return ResourceManager.GetString("Description_IxvaBex_Generic_Template_WillSave", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Animation {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Animation", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_CameraInfo {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_CameraInfo", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Comment {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Comment", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Delay {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Delay", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_LinkComment {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_LinkComment", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Listener {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Listener", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_NeedsVO {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_NeedsVO", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Quest {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Quest", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_ShowOnce {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_ShowOnce", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Sound {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Sound", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Speaker {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Speaker", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_SpeakerAppearance {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_SpeakerAppea" +
                        "rance", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_SpeakerGender {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_SpeakerGender", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_SpeakerHeadVariation {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_SpeakerHeadVa" +
                        "riation", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Text {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_Text", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_TGAToDisplay {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_TGAToDisplay", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_VONeedsToBeRecorded {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_ConversationData_NWN2ConversationConnector_VONeedsToBeRe" +
                        "corded", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_Instances_Generic_Comment {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_Instances_Generic_Comment", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_Instances_Generic_Heading {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_Instances_Generic_Heading", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_Instances_Generic_HeightLock {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_Instances_Generic_HeightLock", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_Instances_Generic_PositionLock {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_Instances_Generic_PositionLock", resourceCulture);
            }
        }
        
        internal static string Description_IxvaBex_NWN2_Data_Instances_Generic_PositionNoSnap {
            get {
                return ResourceManager.GetString("Description_IxvaBex_NWN2_Data_Instances_Generic_PositionNoSnap", resourceCulture);
            }
        }
    }
}
