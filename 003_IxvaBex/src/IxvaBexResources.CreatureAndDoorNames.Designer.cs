namespace IxvaBex {
    internal partial class IxvaBexResources {
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_CharsheetHitPoints {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_CharsheetHitPoints", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Chest {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Chest", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Classes {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Classes", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Cloak {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Cloak", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_ConjureSoundTag {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_ConjureSoundTag", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Constitution {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Constitution", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Conversation {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Conversation", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_ConversationInterruptible {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_ConversationInterruptible", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_CurrentHitPoints {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_CurrentHitPoints", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_CustomPortrait {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_CustomPortrait", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_DecayTime {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_DecayTime", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Deity {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Deity", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_DesignerXPMod {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_DesignerXPMod", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Dexterity {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Dexterity", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_DisableAIWhileHidden {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_DisableAIWhileHidden", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Disarmable {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Disarmable", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_DmgReductions {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_DmgReductions", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_EquippedItems {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_EquippedItems", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_FactionID {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_FactionID", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_FamiliarName {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_FamiliarName", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_FamiliarType {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_FamiliarType", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Feats {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Feats", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_FirstName {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_FirstName", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_FortitudeSaveBonus {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_FortitudeSaveBonus", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Gender {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Gender", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Gloves {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Gloves", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_GoodEvil {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_GoodEvil", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_HasBelt {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_HasBelt", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_HasBoots {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_HasBoots", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_HasChest {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_HasChest", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_HasCloak {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_HasCloak", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_HasGloves {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_HasGloves", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Helm {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Helm", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Immortal {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Immortal", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Intelligence {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Intelligence", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_LastName {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_LastName", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_LawfulChaotic {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_LawfulChaotic", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_LootableCorpse {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_LootableCorpse", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_NaturalAC {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_NaturalAC", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_NeverDrawHelmet {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_NeverDrawHelmet", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_NoPermanentDeath {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_NoPermanentDeath", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnBlocked {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnBlocked", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnConversation {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnConversation", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnDamaged {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnDamaged", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnDeath {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnDeath", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnEndCombatRound {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnEndCombatRound", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnHeartbeat {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnHeartbeat", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnInventoryDisturbed {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnInventoryDisturbed", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnPerception {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnPerception", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnPhysicalAttacked {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnPhysicalAttacked", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnRested {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnRested", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnShout {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnShout", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnSpawnIn {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnSpawnIn", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnSpellCastAt {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnSpellCastAt", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnUserDefined {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_OnUserDefined", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_PerceptionRange {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_PerceptionRange", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Phenotype {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Phenotype", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Plot {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Plot", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_PortraitID {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_PortraitID", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Race {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Race", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_ReceivesShadows {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_ReceivesShadows", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_ReflexSaveBonus {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_ReflexSaveBonus", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_ScriptHidden {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_ScriptHidden", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Skills {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Skills", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_SoundSetFile {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_SoundSetFile", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_SpecialAbilities {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_SpecialAbilities", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_StartingPackage {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_StartingPackage", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Strength {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Strength", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Subrace {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Subrace", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Tail {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Tail", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Templates {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Templates", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_TintArmor1 {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_TintArmor1", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_TintArmor2 {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_TintArmor2", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_TintEyes {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_TintEyes", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_TintFacialHair {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_TintFacialHair", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_TintHair {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_TintHair", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_TintHair1 {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_TintHair1", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_TintHair2 {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_TintHair2", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_TintHairAccessory {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_TintHairAccessory", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_TintHead {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_TintHead", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_TintSkin {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_TintSkin", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_WalkRate {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_WalkRate", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_WillSaveBonus {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_WillSaveBonus", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Wings {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Wings", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Wisdom {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_Wisdom", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DmgReduction_DamageAmount {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DmgReduction_DamageAmount", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DmgReduction_Piercings {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DmgReduction_Piercings", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DmgReduction_Stacks {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DmgReduction_Stacks", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DmgReduction_Uses_OR_Logic {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DmgReduction_Uses_OR_Logic", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DmgReductionSubType_Alignment_Align {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DmgReductionSubType_Alignment_Align", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DmgReductionSubType_DmgType_DamageType {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DmgReductionSubType_DmgType_DamageType", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DmgReductionSubType_GMaterial_Material {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DmgReductionSubType_GMaterial_Material", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DmgReductionSubType_MagicBonus_MagicBonus {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DmgReductionSubType_MagicBonus_MagicBonus", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DmgReductionType_PiercingType {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DmgReductionType_PiercingType", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DmgReductionType_SubType {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DmgReductionType_SubType", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_CanTalkToNonPlayerOwnedCreatures {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_CanTalkToNonPlayerOwnedCreatures", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_CastsShadow {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_CastsShadow", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_DoorState {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_DoorState", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_GenericType {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_GenericType", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_InvisibleTransitions {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_InvisibleTransitions", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_KeyName {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_KeyName", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_KeyRequired {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_KeyRequired", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_LinkedTo {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_LinkedTo", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_LinkedToType {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_LinkedToType", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_LoadScreen {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_LoadScreen", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_Locked {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_Locked", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_OnClick {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_OnClick", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_OnFailToOpen {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_OnFailToOpen", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_PartyTransition {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_PartyTransition", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_ReceivesShadow {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_ReceivesShadow", resourceCulture);
            }
        }
    }
}
