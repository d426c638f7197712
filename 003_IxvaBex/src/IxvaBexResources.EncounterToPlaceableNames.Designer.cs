namespace IxvaBex {
    internal partial class IxvaBexResources {

        internal static string IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_Static {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_Static", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_TrapType {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_TrapType", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2EncounterCreatureInfo_Creature {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2EncounterCreatureInfo_Creature", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2EncounterCreatureInfo_MaximumNumberToSpawn {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2EncounterCreatureInfo_MaximumNumberToSpawn", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2EncounterCreatureInfo_MinimumNumberToSpawn {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2EncounterCreatureInfo_MinimumNumberToSpawn", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2EncounterCreatureInfo_SingleSpawn {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2EncounterCreatureInfo_SingleSpawn", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_Active {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_Active", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_AutoReset {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_AutoReset", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_AutoResetCount {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_AutoResetCount", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_AutoResetDelay {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_AutoResetDelay", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_Creatures {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_Creatures", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_Difficulty {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_Difficulty", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_FactionID {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_FactionID", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_MaxCreatures {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_MaxCreatures", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_MinimumNumberOfCreatures {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_MinimumNumberOfCreatures", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_OnEntered {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_OnEntered", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_OnExhausted {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_OnExhausted", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_OnExit {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_OnExit", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_OnHeartbeat {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_OnHeartbeat", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_OnUserDefined {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_OnUserDefined", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_PlayerOnly {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_PlayerOnly", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_SpawnOnce {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_SpawnOnce", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_SpawnStyle {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2EncounterTemplate_SpawnStyle", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2EnvironmentTemplate_Appearance {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2EnvironmentTemplate_Appearance", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2EnvironmentTemplate_CastsShadow {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2EnvironmentTemplate_CastsShadow", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2EnvironmentTemplate_ReceivesShadows {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2EnvironmentTemplate_ReceivesShadows", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2InstanceStoreItemInfo_Infinite {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2InstanceStoreItemInfo_Infinite", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemPropertyInfo_CostValue {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemPropertyInfo_CostValue", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemPropertyInfo_Param1Value {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemPropertyInfo_Param1Value", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_AdditionalCost {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_AdditionalCost", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_AppearanceSEF {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_AppearanceSEF", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_ArmorRulesType {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_ArmorRulesType", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_BaseItem {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_BaseItem", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_CastsShadow {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_CastsShadow", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Charges {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Charges", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_ContainerPreference {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_ContainerPreference", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Cost {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Cost", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Cursed {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Cursed", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_DmgReductions {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_DmgReductions", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Droppable {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Droppable", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_ForceIntoPreferedContainer {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_ForceIntoPreferedContainer", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Icon {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Icon", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Identified {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Identified", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_ItemPropActivePreference {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_ItemPropActivePreference", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_LocalizedDescriptionIdentified {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_LocalizedDescriptionIdentified", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Material {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Material", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_ModelPart1 {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_ModelPart1", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_ModelPart2 {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_ModelPart2", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_ModelPart3 {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_ModelPart3", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Pickpocketable {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Pickpocketable", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Plot {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Plot", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Properties {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Properties", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_ReceivesShadows {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_ReceivesShadows", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_StackSize {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_StackSize", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Stolen {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Stolen", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_UIScreen {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_UIScreen", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplateData_ItemPropActivePref_ITEMPROP_ACTIVE_EQUIPPED_ONLY {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplateData_ItemPropActivePref_ITEMPROP_ACTIVE_EQUIPPED_ONLY", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplateData_ItemPropActivePref_ITEMPROP_ACTIVE_EQUIPPED_OR_REPOSITORY {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplateData_ItemPropActivePref_ITEMPROP_ACTIVE_EQUIPPED_OR_REPOSITORY", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ItemTemplateData_ItemPropActivePref_ITEMPROP_ACTIVE_REPOSITORY_ONLY {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ItemTemplateData_ItemPropActivePref_ITEMPROP_ACTIVE_R" +
                        "EPOSITORY_ONLY", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_CastsShadow {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_CastsShadow", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_Color {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_Color", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_Flicker {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_Flicker", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_FlickerRate {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_FlickerRate", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_FlickerType {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_FlickerType", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_FlickerVariance {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_FlickerVariance", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_IsOn {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_IsOn", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_Lerp {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_Lerp", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_LerpPeriod {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_LerpPeriod", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_LerpTargetColor {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_LerpTargetColor", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_Range {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_Range", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_ShadowIntensity {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_ShadowIntensity", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2MetamagicType_Empower {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2MetamagicType_Empower", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2MetamagicType_Extend {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2MetamagicType_Extend", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2MetamagicType_Maximize {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2MetamagicType_Maximize", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2MetamagicType_None {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2MetamagicType_None", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2MetamagicType_Quicken {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2MetamagicType_Quicken", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2MetamagicType_Silent {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2MetamagicType_Silent", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2MetamagicType_Still {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2MetamagicType_Still", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Creature {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Creature", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Door {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Door", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Encounter {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Encounter", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Environment {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Environment", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Item {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Item", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Light {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Light", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Placeable {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Placeable", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ObjectType_PlacedEffect {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ObjectType_PlacedEffect", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Prefab {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Prefab", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Sound {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Sound", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ObjectType_StaticCamera {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ObjectType_StaticCamera", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Store {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Store", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Tree {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Tree", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Trigger {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Trigger", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Waypoint {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ObjectType_Waypoint", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlaceableBlueprint_Inventory {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlaceableBlueprint_Inventory", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_AppearanceSEF {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_AppearanceSEF", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_BlocksLineOfSight {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_BlocksLineOfSight", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_BodyBag {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_BodyBag", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_CanTalkToNonPlayerOwnedCreatures {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_CanTalkToNonPlayerOwnedCreatures", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_CastsShadow {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_CastsShadow", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_DefaultActionPreference {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_DefaultActionPreference", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_DynamicCollisions {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_DynamicCollisions", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_HasInventory {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_HasInventory", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_InventorySize {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_InventorySize", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_IsWalkable {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_IsWalkable", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_OnInvDisturbed {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_OnInvDisturbed", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_OnLeftClick {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_OnLeftClick", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_OnUsed {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_OnUsed", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_ReceivesInterfaceProjectedTextures {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_ReceivesInterfaceProjectedTextures", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_ReceivesShadows {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_ReceivesShadows", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_Static {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_Static", resourceCulture);
            }
        }
    }
}
