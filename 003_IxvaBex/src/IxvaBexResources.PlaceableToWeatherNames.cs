/*
 * Exposes each resource key as a read-only static string. Each getter passes its own literal key
 * and the shared resourceCulture to the class's ResourceManager and returns whatever GetString
 * finds. No getter keeps its result, so every read does a fresh lookup that follows the culture in
 * force at that moment. The keys join segments with underscores and cover placeable,
 * placed-effect, skill, sound, spell, camera, store, tree, trigger and waypoint members, plus
 * several value sets such as SoundPlayTimes, TileOrientation and WeatherChance. Nothing here
 * changes state. ResourceManager and resourceCulture are members of this partial class, and the
 * getters can be read in any order.
 */
namespace IxvaBex {
    internal partial class IxvaBexResources {

        /// <summary>
        /// The properties are internal and static, so any code in the assembly can read them
        /// without an instance. They have no setter, so the returned text changes only through the
        /// resources behind the manager or through the culture used for the lookup.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_TrapType {
            // The getter runs on every access, so a change to resourceCulture between two reads
            // can make the same property return different text.
            get {
                // The key literal, not the property name, decides the lookup. Renaming the
                // property keeps the same text, while changing only the literal makes the getter
                // return null. Unless the manager's IgnoreCase is set, case must match too. Most
                // keys here are a shared prefix, a type segment and a member segment. For example,
                // "IxvaBex_NWN2_Data_Templates_" + "NWN2PlaceableTemplate" + "_TrapType" gives
                // this key.
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_TrapType", resourceCulture);
            }
        }

        /// <summary>
        /// Like every other property below, this one has no fallback text of its own. If the key
        /// resolves nowhere, the caller gets null.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_UIScreen {
            get {
                // When resourceCulture is null, GetString uses the calling thread's
                // CurrentUICulture. Otherwise it searches that culture, then its parent cultures,
                // then the neutral resources, and returns the first match it finds.
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_UIScreen", resourceCulture);
            }
        }

        /// <summary>
        /// A missing key gives null rather than an exception, so callers that format or concatenate
        /// this text need to allow for null. If the manager finds no usable resource set at all,
        /// even for the neutral culture, it throws MissingManifestResourceException instead.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_Usable {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplate_Usable", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DefaultAction keys have four segments instead of three:
        /// "IxvaBex_NWN2_Data_Templates_" + "NWN2PlaceableTemplateData" + "_DefaultAction" +
        /// "_Automatic". Note that the type segment here is NWN2PlaceableTemplateData, not
        /// NWN2PlaceableTemplate.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplateData_DefaultAction_Automatic {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplateData_DefaultAction_Automatic", resourceCulture);
            }
        }
        
        /// <summary>
        /// The type segment of the key differs from the one used in the TrapType, UIScreen and
        /// Usable keys above by the Data suffix, so these are separate resource entries even though
        /// both stems start the same way.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplateData_DefaultAction_Bash {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplateData_DefaultAction_Bash", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplateData_DefaultAction_DisableTrap {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplateData_DefaultAction_DisableTrap", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplateData_DefaultAction_Examine {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplateData_DefaultAction_Examine", resourceCulture);
            }
        }
        
        /// <summary>
        /// Use is the last of the five DefaultAction entries: Automatic, Bash, DisableTrap, Examine
        /// and Use. All five share the key stem up to their final segment, so renaming that stem
        /// means changing five literals and the five matching resource names together.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplateData_DefaultAction_Use {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlaceableTemplateData_DefaultAction_Use", resourceCulture);
            }
        }
        
        /// <summary>
        /// Active appears under both NWN2PlacedEffectTemplate and NWN2SoundTemplate. The two keys
        /// differ only in the type segment, so each has its own resource entry and translation, and
        /// editing one leaves the other unchanged.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlacedEffectTemplate_Active {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlacedEffectTemplate_Active", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key ends in Effect, while the sound template keys below end in Sounds. Each final
        /// segment is matched literally against the resource names.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2PlacedEffectTemplate_Effect {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2PlacedEffectTemplate_Effect", resourceCulture);
            }
        }
        
        /// <summary>
        /// The NWN2SkillInfo keys have two entries, Rank and Skill. Their type segment has no
        /// Template suffix, unlike most of the groups around them.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SkillInfo_Rank {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SkillInfo_Rank", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SkillInfo_Skill {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SkillInfo_Skill", resourceCulture);
            }
        }

        /// <summary>
        /// Compare this key, which ends in Sound under NWN2SoundEntry, with
        /// NWN2SoundTemplate_Sounds further down. A one-letter slip between the singular and plural
        /// forms would make the lookup return null instead of failing to compile.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SoundEntry_Sound {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SoundEntry_Sound", resourceCulture);
            }
        }
        
        /// <summary>
        /// The NWN2SoundTemplate group is the longest run in this part, stretching from Active to
        /// VolumeVariation. Every key in it starts with
        /// "IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_".
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Active {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Active", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Continuous {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Continuous", resourceCulture);
            }
        }
        
        /// <summary>
        /// Elevation, Hours and Interval each get their own key; no code here ties one resource
        /// entry to another.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Elevation {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Elevation", resourceCulture);
            }
        }
        
        /// <summary>
        /// Hours, Times and SoundPlayTimes_UseHoursField are three independent keys. Nothing in
        /// these getters links their text, so changing one translation does not change the others.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Hours {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Hours", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys are matched on the whole string, not by prefix. IntervalVariation therefore never
        /// resolves through the Interval entry, even though one key starts with the other.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Interval {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Interval", resourceCulture);
            }
        }
        
        /// <summary>
        /// The same whole-key rule keeps IntervalVariation, PitchVariation and VolumeVariation
        /// apart from Interval and Volume. Each needs its own resource entry.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_IntervalVariation {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_IntervalVariation", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looping and Continuous sit near each other in the list but are separate keys with
        /// separate text.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Looping {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Looping", resourceCulture);
            }
        }
        
        /// <summary>
        /// MaxDistance and MinDistance differ only in their second and third letters. A slip in
        /// either literal still compiles but makes the getter return null.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_MaxDistance {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_MaxDistance", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_MinDistance {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_MinDistance", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_PitchVariation {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_PitchVariation", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Positional {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Positional", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Priority {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Priority", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Random key and the RandomPosition, RandomRangeX and RandomRangeY keys share the text
        /// "Random", but exact matching keeps all four lookups apart.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Random {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Random", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_RandomPosition {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_RandomPosition", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_RandomRangeX {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_RandomRangeX", resourceCulture);
            }
        }
        
        /// <summary>
        /// RandomRangeX and RandomRangeY differ only in the final character, and GetString compares
        /// that character like any other.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_RandomRangeY {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_RandomRangeY", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Sounds {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Sounds", resourceCulture);
            }
        }

        /// <summary>
        /// Times and the SoundPlayTimes keys near the end of the list are different resource
        /// entries. Their type segments differ: NWN2SoundTemplate here, SoundPlayTimes there.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Times {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Times", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Volume {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Volume", resourceCulture);
            }
        }
        
        /// <summary>
        /// VolumeVariation ends the sound template group. The next key moves to the
        /// NWN2SpecialAbilityInfo type segment.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_VolumeVariation {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_VolumeVariation", resourceCulture);
            }
        }
        
        /// <summary>
        /// CasterLevel is the only NWN2SpecialAbilityInfo key here. It follows the usual three-part
        /// pattern of prefix, type segment and member segment.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SpecialAbilityInfo_CasterLevel {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SpecialAbilityInfo_CasterLevel", resourceCulture);
            }
        }
        
        /// <summary>
        /// The four NWN2SpellFlags keys are None, Readied, Spontaneous and Unlimited. Three of
        /// those member names appear again under NWN2SpellLikeAbilityInfo, but the type segment
        /// makes each key distinct.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SpellFlags_None {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SpellFlags_None", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key ends in Readied, as does NWN2SpellLikeAbilityInfo_Readied below. Both are
        /// looked up independently, and one can exist in the resources while the other is missing.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SpellFlags_Readied {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SpellFlags_Readied", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SpellFlags_Spontaneous {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SpellFlags_Spontaneous", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SpellFlags_Unlimited {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SpellFlags_Unlimited", resourceCulture);
            }
        }
        
        /// <summary>
        /// Metamagic is the only NWN2SpellInfo key here. NWN2SpellInfo and NWN2SpellLikeAbilityInfo
        /// begin the same way but are unrelated keys.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SpellInfo_Metamagic {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SpellInfo_Metamagic", resourceCulture);
            }
        }

        internal static string IxvaBex_NWN2_Data_Templates_NWN2SpellLikeAbilityInfo_Readied {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SpellLikeAbilityInfo_Readied", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SpellLikeAbilityInfo_Spell {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SpellLikeAbilityInfo_Spell", resourceCulture);
            }
        }
        
        /// <summary>
        /// The member segment here is SpellFlags, while the type segment further up is
        /// NWN2SpellFlags. So "..._NWN2SpellLikeAbilityInfo_SpellFlags" never collides with any
        /// "..._NWN2SpellFlags_..." key.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SpellLikeAbilityInfo_SpellFlags {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SpellLikeAbilityInfo_SpellFlags", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SpellLikeAbilityInfo_Spontaneous {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SpellLikeAbilityInfo_Spontaneous", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2SpellLikeAbilityInfo_Unlimited {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2SpellLikeAbilityInfo_Unlimited", resourceCulture);
            }
        }
        
        /// <summary>
        /// Because case is significant unless IgnoreCase is set, the literal must keep FOV in upper
        /// case to match the resource name.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2StaticCameraTemplate_FOV {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2StaticCameraTemplate_FOV", resourceCulture);
            }
        }
        
        /// <summary>
        /// NWN2StoreBlueprint has five item keys: ArmorItems, MiscellaneousItems, PotionItems,
        /// RingItems and WeaponItems. The NWN2StoreInstance keys below carry their own copies of
        /// the names they share with it.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2StoreBlueprint_ArmorItems {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2StoreBlueprint_ArmorItems", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2StoreBlueprint_MiscellaneousItems {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2StoreBlueprint_MiscellaneousItems", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2StoreBlueprint_PotionItems {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2StoreBlueprint_PotionItems", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2StoreBlueprint_RingItems {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2StoreBlueprint_RingItems", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2StoreBlueprint_WeaponItems {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2StoreBlueprint_WeaponItems", resourceCulture);
            }
        }

        /// <summary>
        /// The NWN2StoreInstance keys differ from the NWN2StoreBlueprint ones only in the type
        /// segment. For example, "..._NWN2StoreInstance_PotionItems" and
        /// "..._NWN2StoreBlueprint_PotionItems" each need their own resource entry.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2StoreInstance_MiscellaneousItems {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2StoreInstance_MiscellaneousItems", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2StoreInstance_PotionItems {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2StoreInstance_PotionItems", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2StoreInstance_RingItems {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2StoreInstance_RingItems", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2StoreInstance_WeaponItems {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2StoreInstance_WeaponItems", resourceCulture);
            }
        }

        internal static string IxvaBex_NWN2_Data_Templates_NWN2StoreTemplate_BlackMarket {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2StoreTemplate_BlackMarket", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is one of the longest keys in the list. BlackMarketBuyFromPlayerPricePercent and
        /// BuyFromPlayerPricePercent share a suffix but are matched whole, so neither falls back to
        /// the other.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2StoreTemplate_BlackMarketBuyFromPlayerPricePercent {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2StoreTemplate_BlackMarketBuyFromPlayerPricePercent", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2StoreTemplate_BuyFromPlayerPricePercent {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2StoreTemplate_BuyFromPlayerPricePercent", resourceCulture);
            }
        }

        /// <summary>
        /// IdentifyPrice and MaximumBuyPrice both end in Price, but they are separate keys with no
        /// shared text.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2StoreTemplate_IdentifyPrice {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2StoreTemplate_IdentifyPrice", resourceCulture);
            }
        }

        internal static string IxvaBex_NWN2_Data_Templates_NWN2StoreTemplate_MaximumBuyPrice {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2StoreTemplate_MaximumBuyPrice", resourceCulture);
            }
        }

        /// <summary>
        /// OnCloseStore and OnOpenStore follow the same On-prefixed member naming as the trigger
        /// template keys further down, but their type segment is NWN2StoreTemplate.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2StoreTemplate_OnCloseStore {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2StoreTemplate_OnCloseStore", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2StoreTemplate_OnOpenStore {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2StoreTemplate_OnOpenStore", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2StoreTemplate_SellToPlayerPricePercent {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2StoreTemplate_SellToPlayerPricePercent", resourceCulture);
            }
        }

        /// <summary>
        /// StoreGold is read the same way as every other property here: a fresh GetString call with
        /// the current resourceCulture.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2StoreTemplate_StoreGold {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2StoreTemplate_StoreGold", resourceCulture);
            }
        }

        /// <summary>
        /// WillNotBuy and WillOnlyBuy differ only in their middle word, and each needs its own
        /// entry in the resources.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2StoreTemplate_WillNotBuy {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2StoreTemplate_WillNotBuy", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2StoreTemplate_WillOnlyBuy {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2StoreTemplate_WillOnlyBuy", resourceCulture);
            }
        }
        
        /// <summary>
        /// The NWN2TreeTemplate keys are Appearance, CastsShadow, ReceivesShadows and Seed.
        /// Appearance also appears under NWN2WaypointTemplate, but the type segment keeps the two
        /// lookups apart.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TreeTemplate_Appearance {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TreeTemplate_Appearance", resourceCulture);
            }
        }
        
        /// <summary>
        /// CastsShadow ends in the singular and ReceivesShadows in the plural, and each literal
        /// must match its resource name exactly.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TreeTemplate_CastsShadow {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TreeTemplate_CastsShadow", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TreeTemplate_ReceivesShadows {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TreeTemplate_ReceivesShadows", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TreeTemplate_Seed {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TreeTemplate_Seed", resourceCulture);
            }
        }
        
        /// <summary>
        /// NWN2TriggerTemplate is the second-largest group. Its keys run from AutoRemoveKey through
        /// TriggerType.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_AutoRemoveKey {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_AutoRemoveKey", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_Cursor {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_Cursor", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_DisarmDC {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_DisarmDC", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_FactionID {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_FactionID", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_HighlightHeight {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_HighlightHeight", resourceCulture);
            }
        }
        
        /// <summary>
        /// LinkedTo and LinkedToType are separate keys. Exact matching means the longer key never
        /// resolves through the shorter one.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_LinkedTo {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_LinkedTo", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_LinkedToType {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_LinkedToType", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_LoadScreen {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_LoadScreen", resourceCulture);
            }
        }
        
        /// <summary>
        /// The On-prefixed trigger keys are OnClick, OnDisarm, OnEnter, OnExit, OnHeartbeat,
        /// OnTrapTriggered and OnUserDefined. Each is its own entry.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_OnClick {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_OnClick", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_OnDisarm {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_OnDisarm", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_OnEnter {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_OnEnter", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_OnExit {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_OnExit", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_OnHeartbeat {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_OnHeartbeat", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_OnTrapTriggered {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_OnTrapTriggered", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_OnUserDefined {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_OnUserDefined", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_PartyTransition {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_PartyTransition", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_Portrait {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_Portrait", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_TrapDetectable {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_TrapDetectable", resourceCulture);
            }
        }
        
        /// <summary>
        /// TrapDetectable sits before TrapDetectDC because the list is sorted by key text
        /// regardless of case, and "a" comes before "D". Position has no effect on any lookup.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_TrapDetectDC {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_TrapDetectDC", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_TrapDisarmable {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_TrapDisarmable", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_TrapFlag {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_TrapFlag", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_TrapOneShot {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_TrapOneShot", resourceCulture);
            }
        }
        
        /// <summary>
        /// Both NWN2PlaceableTemplate and NWN2TriggerTemplate have a TrapType key, one at the top
        /// of this list and one here. They are distinct keys, and either can be translated
        /// separately.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_TrapType {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_TrapType", resourceCulture);
            }
        }
        
        /// <summary>
        /// TriggerType is a member segment under NWN2TriggerTemplate, while TriggerResultType
        /// further down is a type segment with its own four members. The two never share a key.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_TriggerType {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2TriggerTemplate_TriggerType", resourceCulture);
            }
        }
        
        /// <summary>
        /// The NWN2WaypointTemplate keys are Appearance, HasMapNote, MapNoteEnabled and
        /// MapNoteText. Their member segments all contain MapNote apart from Appearance.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_NWN2WaypointTemplate_Appearance {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2WaypointTemplate_Appearance", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2WaypointTemplate_HasMapNote {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2WaypointTemplate_HasMapNote", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2WaypointTemplate_MapNoteEnabled {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2WaypointTemplate_MapNoteEnabled", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_NWN2WaypointTemplate_MapNoteText {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_NWN2WaypointTemplate_MapNoteText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The SoundPlayTimes keys have no NWN2 prefix in the type segment. This one is built from
        /// "IxvaBex_NWN2_Data_Templates_" + "SoundPlayTimes" + "_Always".
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_SoundPlayTimes_Always {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_SoundPlayTimes_Always", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_SoundPlayTimes_Day {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_SoundPlayTimes_Day", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_SoundPlayTimes_Night {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_SoundPlayTimes_Night", resourceCulture);
            }
        }
        
        /// <summary>
        /// UseHoursField is the fourth SoundPlayTimes value, after Always, Day and Night.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_SoundPlayTimes_UseHoursField {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_SoundPlayTimes_UseHoursField", resourceCulture);
            }
        }
        
        /// <summary>
        /// The TriggerResultType keys are AreaTransition, Generic, Trap and WalkmeshCutter. They
        /// also have no NWN2 prefix in the type segment, just like the SoundPlayTimes keys.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_Templates_TriggerResultType_AreaTransition {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_TriggerResultType_AreaTransition", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_TriggerResultType_Generic {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_TriggerResultType_Generic", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_TriggerResultType_Trap {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_TriggerResultType_Trap", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_Templates_TriggerResultType_WalkmeshCutter {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_Templates_TriggerResultType_WalkmeshCutter", resourceCulture);
            }
        }
        
        /// <summary>
        /// TileOrientation keys drop the Templates segment. This one is "IxvaBex_NWN2_Data_" +
        /// "TileOrientation" + "_Normal", so a key built with the longer prefix would not find it.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_TileOrientation_Normal {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_TileOrientation_Normal", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_TileOrientation_Rotated180 {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_TileOrientation_Rotated180", resourceCulture);
            }
        }
        
        /// <summary>
        /// Entries are placed by key text, not by number. Rotated180 and Rotated270 come before
        /// Rotated90 because the character "1" and the character "2" both sort before "9".
        /// </summary>
        internal static string IxvaBex_NWN2_Data_TileOrientation_Rotated270 {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_TileOrientation_Rotated270", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_TileOrientation_Rotated90 {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_TileOrientation_Rotated90", resourceCulture);
            }
        }
        
        /// <summary>
        /// The WeatherChance keys also use the shorter "IxvaBex_NWN2_Data_" prefix. Always appears
        /// under both SoundPlayTimes and WeatherChance, but the two keys are separate entries.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_WeatherChance_Always {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_WeatherChance_Always", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_WeatherChance_Frequently {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_WeatherChance_Frequently", resourceCulture);
            }
        }
        
        internal static string IxvaBex_NWN2_Data_WeatherChance_Never {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_WeatherChance_Never", resourceCulture);
            }
        }
        
        /// <summary>
        /// Periodically is the last key in the list. Adding a key means adding a property with the
        /// exact literal and a resource entry of the same name that some culture on the fallback
        /// chain contains; otherwise the new getter returns null.
        /// </summary>
        internal static string IxvaBex_NWN2_Data_WeatherChance_Periodically {
            get {
                return ResourceManager.GetString("IxvaBex_NWN2_Data_WeatherChance_Periodically", resourceCulture);
            }
        }
    }

}
