namespace IxvaBex {
    internal partial class IxvaBexResources {

        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_StartDay {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_StartDay", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_StartHour {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_StartHour", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_StartMonth {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_StartMonth", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_StartMovie {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_StartMovie", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_StartYear {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_StartYear", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_Tag {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_Tag", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_Variables {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_Variables", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ModuleInformation_XPScale {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ModuleInformation_XPScale", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ScriptFunctor_Parameters {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ScriptFunctor_Parameters", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ScriptFunctor_Script {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ScriptFunctor_Script", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ScriptVariable_Name {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ScriptVariable_Name", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ScriptVariable_Value {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ScriptVariable_Value", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ScriptVariable_ValueFloat {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ScriptVariable_ValueFloat", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ScriptVariable_ValueInt {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ScriptVariable_ValueInt", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ScriptVariable_ValueLocation {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ScriptVariable_ValueLocation", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ScriptVariable_ValueString {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ScriptVariable_ValueString", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ScriptVariable_ValueUnsigned {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ScriptVariable_ValueUnsigned", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ScriptVariable_VariableType {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ScriptVariable_VariableType", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ScriptVariableType_Float {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ScriptVariableType_Float", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ScriptVariableType_Int {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ScriptVariableType_Int", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ScriptVariableType_Location {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ScriptVariableType_Location", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ScriptVariableType_None {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ScriptVariableType_None", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ScriptVariableType_String {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ScriptVariableType_String", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ScriptVariableType_Unsigned {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ScriptVariableType_Unsigned", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ScriptVarLocation_AreaID {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ScriptVarLocation_AreaID", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ScriptVarLocation_Orientation {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ScriptVarLocation_Orientation", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_NWN2ScriptVarLocation_Position {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_NWN2ScriptVarLocation_Position", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_CreatureBumpState_Bumpable {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_CreatureBumpState_Bumpable", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_CreatureBumpState_Default {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_CreatureBumpState_Default", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_CreatureBumpState_Unbumpable {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_CreatureBumpState_Unbumpable", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_CreatureGender_Both {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_CreatureGender_Both", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_CreatureGender_Female {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_CreatureGender_Female", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_CreatureGender_Male {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_CreatureGender_Male", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_CreatureGender_None {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_CreatureGender_None", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_CreatureGender_Other {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_CreatureGender_Other", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_CreaturePhenotype_Fat {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_CreaturePhenotype_Fat", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_CreaturePhenotype_Normal {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_CreaturePhenotype_Normal", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_CreaturePhenotype_Skinny {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_CreaturePhenotype_Skinny", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_DoorTransitionType_LinkToDoor {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_DoorTransitionType_LinkToDoor", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_DoorTransitionType_LinkToWaypoint {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_DoorTransitionType_LinkToWaypoint", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_DoorTransitionType_NoLink {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_DoorTransitionType_NoLink", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2Object_Classification {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2Object_Classification", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2Object_LocalizedDescription {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2Object_LocalizedDescription", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2Object_LocalizedName {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2Object_LocalizedName", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2Object_ResourceType {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2Object_ResourceType", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2Object_Tag {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2Object_Tag", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2Object_Variables {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2Object_Variables", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2ScalableObject_Scale {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2ScalableObject_Scale", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedInstance_Group {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedInstance_Group", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedInstance_HeightLock {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedInstance_HeightLock", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedInstance_Orientation {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedInstance_Orientation", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedInstance_Position {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedInstance_Position", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedInstance_PositionLock {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedInstance_PositionLock", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedInstance_PositionNoSnap {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedInstance_PositionNoSnap", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedInstance_Stackable {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedInstance_Stackable", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_AnimationState {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_AnimationState", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_Appearance {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_Appearance", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_AutoRemoveKey {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_AutoRemoveKey", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_CloseLockDC {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_CloseLockDC", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_Conversation {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_Conversation", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_CurrentHP {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_CurrentHP", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_DisarmDC {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_DisarmDC", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_Faction {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_Faction", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_FortitudeSave {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_FortitudeSave", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_Hardness {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_Hardness", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_HitPoints {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_HitPoints", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_Interruptable {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_Interruptable", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_Lockable {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_Lockable", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_Locked {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_Locked", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnClosed {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnClosed", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnConversation {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnConversation", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnDamaged {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnDamaged", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnDeath {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnDeath", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnDisarm {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnDisarm", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnHeartbeat {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnHeartbeat", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnLock {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnLock", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnMeleeAttacked {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnMeleeAttacked", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnOpen {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnOpen", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnSpellCastAt {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnSpellCastAt", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnTrapTriggered {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnTrapTriggered", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnUnlock {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnUnlock", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnUsed {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnUsed", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnUserDefined {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OnUserDefined", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OpenLockDC {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_OpenLockDC", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_Plot {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_Plot", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_PortraitID {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_PortraitID", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_ReflexSave {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_ReflexSave", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_TrapDetectable {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_TrapDetectable", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_TrapDetectDC {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_TrapDetectDC", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_TrapDisarmable {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_TrapDisarmable", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_TrapFlag {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_TrapFlag", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_TrapOneShot {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_TrapOneShot", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_WillSave {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2SituatedObject_WillSave", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2Template_Name {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2Template_Name", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2Template_ObjectType {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2Template_ObjectType", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2Tintable_Tint {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2Tintable_Tint", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_INWN2UVScrollable_UVScroll {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_INWN2UVScrollable_UVScroll", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2BlueprintStoreItemInfo_Infinite {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2BlueprintStoreItemInfo_Infinite", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ClassInfo_Class {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ClassInfo_Class", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2ClassInfo_Level {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2ClassInfo_Level", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_AlwaysPerceivable {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_AlwaysPerceivable", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_AnimalCompanionName {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_AnimalCompanionName", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_AnimalCompanionType {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_AnimalCompanionType", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_AppearanceFacialHair {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_AppearanceFacialHair", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_AppearanceHair {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_AppearanceHair", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_AppearanceHead {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_AppearanceHead", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_AppearanceSEF {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_AppearanceSEF", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_AppearanceType {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_AppearanceType", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_BaseHitPoints {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_BaseHitPoints", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Belt {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Belt", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_BodyBag {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_BodyBag", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Boots {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Boots", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_BumpState {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_BumpState", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_CanTalkToNonPlayerOwnedCreatures {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_CanTalkToNonPlayerOwnedCreatur" +
                        "es", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_CastsShadow {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_CastsShadow", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_ChallengeRating {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_ChallengeRating", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Charisma {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Charisma", resourceCulture);
            }
        }
    }
}
