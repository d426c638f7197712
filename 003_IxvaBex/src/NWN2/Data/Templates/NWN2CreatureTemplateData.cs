using System.Collections.Generic;

using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.IO.TwoDA;
using DaltaVex.Utils;
using IxvaBex.NWN2.Rules;

using ResourceTypes = DaltaVex.Utils.ObleLorTypes;
using ResourceManager = DaltaVex.IO.ResourceManager;

namespace IxvaBex.NWN2.Data.Templates
{
	[System.Serializable]
	public class NWN2CreatureTemplateData
	{
		/// <summary>
		/// The creature's gender
		/// This will be translated into the Gender row that the gender 2da needs
		/// </summary>
		public CreatureGender Gender;

		/// <summary>
		/// A new reference is built from Gender on every get. Changing the returned object does not
		/// change Gender.
		/// </summary>
		public TwoDAReference Gender2DA
		{
			get
			{
				// The gender value is used as the row number in the gender table.
				return new TwoDAReference( "gender", "NAME", true, (int)Gender );
			}
		}

		/// <summary>
		/// The creature's appearance type
		/// </summary>
		public TwoDAReference AppearanceType = new TwoDAReference( "appearance", "STRING_REF", true );

		/// <summary>
		/// The row number in the appearance.2da the head will use
		/// </summary>
		public byte AppearanceHead = 1;

		/// <summary>
		/// The row number in the appearance.2da the hair will use
		/// </summary>
		public byte AppearanceHair = 1;

		/// <summary>
		/// The row number in the appearance.2da the facial hair will use
		/// </summary>
		public byte AppearanceFacialHair;

		/// <summary>
		/// The body bag used for this creature
		/// </summary>
		public TwoDAReference BodyBag = new TwoDAReference( "bodybag", "Name", true );

		/// <summary>
		/// Is this creature hidden by script?
		/// </summary>
		public bool ScriptHidden;

		/// <summary>
		/// Can we talk to anyone who is not player owned?
		/// </summary>
		public bool CanTalkToNonPlayerOwnedCreatures;

		/// <summary>
		/// The classes the creature has
		/// </summary>
		public NWN2ClassInfoCollection Classes = new NWN2ClassInfoCollection( );

		/// <summary>
		/// The creature's challenge rating
		/// </summary>
		public float ChallengeRating;

		/// <summary>
		/// The dialog file the creature uses
		/// </summary>
		public IResourceEntry Conversation;

		/// <summary>
		/// The current hitpoints
		/// </summary>
		public short CurrentHitPoints;

		/// <summary>
		/// The hitpoints shown in the character sheet
		/// </summary>
		public short CharsheetHitPoints;

		/// <summary>
		/// The amount of time it takes for the creatures corpse to decay
		/// </summary>
		public uint DecayTime;

		/// <summary>
		/// Who do the creatures worship?
		/// </summary>
		public string Deity = string.Empty;

		/// <summary>
		/// The items equipped on the creature
		/// </summary>
		public NWN2EquipmentSlotCollection EquippedItems = new NWN2EquipmentSlotCollection( );

		/// <summary>
		/// Can the creature be disarmed?
		/// </summary>
		public bool Disarmable;

		/// <summary>
		/// The creature's faction ID
		/// </summary>
		public ushort FactionID = 2;

		/// <summary>
		/// The creature's feats
		/// </summary>
		public TwoDAReferenceCollection Feats = new TwoDAReferenceCollection( "feat", "Feat", true );

		/// <summary>
		/// The creature's first name
		/// </summary>
		public OEIExoLocString FirstName = new OEIExoLocString( );

		/// <summary>
		/// The ability modifier on forttude saving throws the creature receives
		/// </summary>
		public short FortitudeSaveBonus;

		/// <summary>
		/// Is the creature good or evil?
		/// </summary>
		public byte GoodEvil;

		/// <summary>
		/// The creature's intelligence
		/// </summary>
		public byte Intelligence = 8;

		/// <summary>
		/// Can the player interrupt the creature when they are talking?
		/// </summary>
		public bool ConversationInterruptible;

		/// <summary>
		/// Is the creature immortal?
		/// </summary>
		public bool Immortal;

		/// <summary>
		/// Is this creature a spirit?
		/// </summary>
		public bool IsSpirit;

		/// <summary>
		/// Can you destroy the creatures body?
		/// </summary>
		public bool Destroyable;

		/// <summary>
		/// Can the creature be raised?
		/// </summary>
		public bool Raisable;

		/// <summary>
		/// At all (when dead) can the creatures body be selected
		/// </summary>
		public bool DeadSelectable;

		/// <summary>
		/// Is the creature LawfulChaotic?
		/// </summary>
		public byte LawfulChaotic;

		/// <summary>
		/// The creatures last name
		/// </summary>
		public OEIExoLocString LastName = new OEIExoLocString( );

		/// <summary>
		/// Can we loot the creature?
		/// </summary>
		public bool LootableCorpse;

		/// <summary>
		/// Is the helmet never drawn?
		/// </summary>
		public bool NeverDrawHelmet;

		/// <summary>
		/// The creature's natural armor bonus to the creature
		/// </summary>
		public byte NaturalAC;

		/// <summary>
		/// The creature has no permanent death
		/// </summary>
		public bool NoPermanentDeath;

		/// <summary>
		/// The creature's perception range
		/// </summary>
		public TwoDAReference PerceptionRange = new TwoDAReference( "ranges", "Name", true );

		/// <summary>
		/// Is it a plot critter?
		/// </summary>
		public bool Plot;

		/// <summary>
		/// Race of the creature
		/// </summary>
		public TwoDAReference Race = new TwoDAReference( "racialtypes", "ConverName", true );

		/// <summary>
		/// The collection of creature skills
		/// </summary>
		public NWN2SkillCollection Skills = new NWN2SkillCollection( );

		/// <summary>
		/// Ranks from SkillList entries past the last row of skills.2da. They are kept here so a
		/// save writes them back unchanged even though no NWN2SkillInfo exists for them.
		/// </summary>
		private List<byte> m_cSkillRanksPastTable = new List<byte>( );

		/// <summary>
		/// The resource script that gets fired when the creature is attacked
		/// </summary>
		public IResourceEntry OnPhysicalAttacked;

		/// <summary>
		/// The resource script that gets fired when the creature is damaged
		/// </summary>
		public IResourceEntry OnDamaged;

		/// <summary>
		/// The resource script that gets fired when the creature dies
		/// </summary>
		public IResourceEntry OnDeath;

		/// <summary>
		/// The resource script that gets fired when the creature is conversed with
		/// </summary>
		public IResourceEntry OnConversation;

		/// <summary>
		/// The resource script that gets fired when the creatures inventory gets disturbed
		/// </summary>
		public IResourceEntry OnInventoryDisturbed;

		/// <summary>
		/// The resource script that gets fired when the creature's combat round ends
		/// </summary>
		public IResourceEntry OnEndCombatRound;

		/// <summary>
		/// The resource script that gets fired on each of the creature's heartbeats
		/// </summary>
		public IResourceEntry OnHeartbeat;

		/// <summary>
		/// The resource script that gets fired when the creature is blocked
		/// </summary>
		public IResourceEntry OnBlocked;

		/// <summary>
		/// The resource script that gets fired when the creature perceives something
		/// </summary>
		public IResourceEntry OnPerception;

		/// <summary>
		/// The resource script that gets fired when the creature rests
		/// </summary>
		public IResourceEntry OnRested;

		/// <summary>
		/// The resource script that gets fired when the creature spawns
		/// </summary>
		public IResourceEntry OnSpawnIn;

		/// <summary>
		/// The resource script that gets fired when the creature has a spell cast at it
		/// </summary>
		public IResourceEntry OnSpellCastAt;

		/// <summary>
		/// The resource script that gets fired when the creature gets a user defined event
		/// </summary>
		public IResourceEntry OnUserDefined;

		/// <summary>
		/// The resource of the creatures portrait
		/// </summary>
		public IResourceEntry CustomPortrait;

		/// <summary>
		/// The special effect applied to the creature's appearance
		/// </summary>
		public IResourceEntry AppearanceSEF;

		/// <summary>
		/// What sound set will the creature use?
		/// </summary>
		public TwoDAReference SoundSetFile = new TwoDAReference( "soundset", "STRREF", true );

		/// <summary>
		/// The creature's special abilities
		/// </summary>
		public NWN2SpecialAbilityCollection SpecialAbilities = new NWN2SpecialAbilityCollection( );

		/// <summary>
		/// What rate the creature walks
		/// </summary>
		public TwoDAReference WalkRate = new TwoDAReference( "creaturespeed", "Name", true );

		/// <summary>
		/// The ability modifier on reflex saving throws the creature receives
		/// </summary>
		public short ReflexSaveBonus;

		/// <summary>
		/// The multiplier of how much exeperience this creature is worth
		/// </summary>
		public float DesignerXPMod;

		/// <summary>
		/// The package the creature starts with
		/// </summary>
		public TwoDAReference StartingPackage = new TwoDAReference( "packages", "Name", true );

		/// <summary>
		/// The strength of the creature
		/// </summary>
		public byte Strength = 8;

		/// <summary>
		/// The subrace of the creature
		/// </summary>
		public TwoDAReference Subrace = new TwoDAReference( "racialsubtypes", "Name", true );

		/// <summary>
		/// The type of tail the creature has
		/// </summary>
		public TwoDAReference Tail = new TwoDAReference( "tailmodel", "StringRef", true );

		/// <summary>
		/// The creature's templates
		/// </summary>
		public TwoDAReferenceCollection Templates = new TwoDAReferenceCollection( "crtemplates", "STRREF", true );

		/// <summary>
		/// The ability modifier on willpower saving throws the creature receives
		/// </summary>
		public short WillSaveBonus;

		/// <summary>
		/// The type of wings the creature has
		/// </summary>
		public TwoDAReference Wings = new TwoDAReference( "wingmodel", "StringRef", true );

		/// <summary>
		/// The wisdom the creature has
		/// </summary>
		public byte Wisdom = 8;

		/// <summary>
		/// The base number of hitpoints the creature has
		/// </summary>
		public short BaseHitPoints;

		/// <summary>
		/// The tint set used on the creature's head
		/// </summary>
		public OEITintSet HeadTint = new OEITintSet( );

		/// <summary>
		/// The tint set used on the creature's hair
		/// </summary>
		public OEITintSet HairTint = new OEITintSet( );

		/// <summary>
		/// The charisma of the creature
		/// </summary>
		public byte Charisma = 8;

		/// <summary>
		/// The constitution of the creature
		/// </summary>
		public byte Constitution = 8;

		/// <summary>
		/// The dexterity of the creature
		/// </summary>
		public byte Dexterity = 8;

		/// <summary>
		/// Tells whether or not the creature's AI is disabled while it is hidden
		/// </summary>
		public bool DisableAIWhileHidden = true;

		/// <summary>
		/// Tells whether or not to show the armor on the creature
		/// </summary>
		public bool NeverShowArmor;

		/// <summary>
		/// If true, ignore hide (even when not in DM mode)
		/// </summary>
		public bool AlwaysPerceivable;

		/// <summary>
		/// Whether the creature casts a shadow
		/// </summary>
		public NWN2_SHADOW_CAST m_bCastsShadow = NWN2_SHADOW_CAST.CAST_ANY;

		/// <summary>
		/// Whether the creature receives a shadow
		/// </summary>
		public NWN2_SHADOW_RECEIVE m_bReceivesShadow = NWN2_SHADOW_RECEIVE.RECEIVE_ANY;

		/// <summary>
		/// The state of the creature's current bump (pace)
		/// </summary>
		public CreatureBumpState m_eBumpState;

		/// <summary>
		/// The creature's damage reductions
		/// </summary>
		public NWN2DmgReductionCollection DmgReductions = new NWN2DmgReductionCollection( );

		/// <summary>
		/// The type of animal this creature will conjure as a familiar
		/// </summary>
		public TwoDAReference FamiliarType = new TwoDAReference( "hen_familiar", "STRREF", true );

		/// <summary>
		/// The type of animal this creature will conjure as an animal companion
		/// </summary>
		public TwoDAReference AnimalCompanionType = new TwoDAReference( "hen_companion", "STRREF", true );

		/// <summary>
		/// The name of a conjured familiar
		/// </summary>
		public string FamiliarName = string.Empty;

		/// <summary>
		/// The name of a conjured animal companion
		/// </summary>
		public string AnimalCompanionName = string.Empty;

		/// <summary>
		/// The sound that plays when an animal companion or familiar is conjured
		/// </summary>
		public string ConjureSoundTag = string.Empty;

		/// <summary>
		/// Constructor - just populate the skills collection so the collection is never empty
		/// </summary>
		public NWN2CreatureTemplateData( )
		{
			// One skill entry per row of skills.2da is created here, so Skills.Count always equals
			// that table's row count. This needs TwoDAManager to be able to load "skills" while
			// the constructor runs.
			PopulateSkillsCollection( );
		}

		/// <summary>
		/// Writes every setting as a named field. List order inside ClassList, FeatList, SkillList
		/// and the other lists is kept, and SkillList relies on it because a rank's index is its
		/// skill row.
		/// </summary>
		public void SaveIntoGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
		{
			// LoadFromGFFStruct never reads this field.
			cStruct.Fields.Add( GFFField.CreateGFFField( "CreatureVersion", (int)1 ) );

			// Appearance
			cStruct.Fields.Add( GFFField.CreateGFFField( "Appearance_Type", AppearanceType.RowWORD ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Appearance_Head", AppearanceHead ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Appearance_Hair", AppearanceHair ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Appearance_FHair", AppearanceFacialHair ) );

			// Flags
			cStruct.Fields.Add( GFFField.CreateGFFField( "ScriptHidden", ( ScriptHidden ? 1 : 0 ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "TalkPlayerOwn", ( CanTalkToNonPlayerOwnedCreatures ? 1 : 0 ) ) );

			// Body bag used on this creature
			cStruct.Fields.Add( GFFField.CreateGFFField( "BodyBag", BodyBag.RowByte ) );

			// Attributes
			cStruct.Fields.Add( GFFField.CreateGFFField( "Cha", Charisma ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "ChallengeRating", ChallengeRating ) );

			// Classes are written in collection order. GetStatsCore uses only the first
			// CNUMMULTICLASS entries of that order.
			GFFList cClassList = new GFFList( );
			foreach ( NWN2ClassInfo cClass in Classes )
			{
				cClassList.StructList.Add( cClass.SaveToStruct( ) );
			}

			cStruct.Fields.Add( GFFField.CreateGFFField( "ClassList", cClassList ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "Con", Constitution ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Conversation", ResourceEntry.SafeResRef( Conversation ) ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "DecayTime", DecayTime ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Deity", Deity ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Dex", Dexterity ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "Disarmable", (byte)( Disarmable ? 1 : 0 ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "FactionID", FactionID ) );

			GFFList cFeatList = new GFFList( );
			foreach ( TwoDAReference cFeat in Feats )
			{
				GFFStruct cFeatStruct = new GFFStruct( );
				cFeatStruct.Fields.Add( GFFField.CreateGFFField( "Feat", cFeat.RowWORD ) );
				// LoadFromGFFStruct doesn't check StructType, so this value matters only to other
				// readers of the file.
				cFeatStruct.StructType = 1;
				cFeatList.StructList.Add( cFeatStruct );
			}

			cStruct.Fields.Add( GFFField.CreateGFFField( "FeatList", cFeatList ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "FirstName", FirstName ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "fortbonus", FortitudeSaveBonus ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Gender", (byte)Gender ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "GoodEvil", GoodEvil ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "Int", Intelligence ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Interruptable", (byte)( ConversationInterruptible ? 1 : 0 ) ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "IsDestroyable", (byte)( Destroyable ? 1 : 0 ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "IsImmortal", (byte)( Immortal ? 1 : 0 ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "IsRaiseable", (byte)( Raisable ? 1 : 0 ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "DeadSelectable", (byte)( DeadSelectable ? 1 : 0 ) ) );

			// Always written as 0
			cStruct.Fields.Add( GFFField.CreateGFFField( "IsPC", (byte)0 ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "LastName", LastName ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "LawfulChaotic", LawfulChaotic ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Lootable", (byte)( LootableCorpse ? 1 : 0 ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "NaturalAC", NaturalAC ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "NoPermDeath", (byte)( NoPermanentDeath ? 1 : 0 ) ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "PerceptionRange", PerceptionRange.RowByte ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Plot", (byte)( Plot ? 1 : 0 ) ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "Race", Race.RowByte ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "SpiritOverride", ( IsSpirit ? 1 : 0 ) ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "refbonus", ReflexSaveBonus ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "ScriptAttacked", ResourceEntry.SafeResRef( OnPhysicalAttacked ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "ScriptDamaged", ResourceEntry.SafeResRef( OnDamaged ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "ScriptDeath", ResourceEntry.SafeResRef( OnDeath ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "ScriptDialogue", ResourceEntry.SafeResRef( OnConversation ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "ScriptDisturbed", ResourceEntry.SafeResRef( OnInventoryDisturbed ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "ScriptEndRound", ResourceEntry.SafeResRef( OnEndCombatRound ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "ScriptHeartbeat", ResourceEntry.SafeResRef( OnHeartbeat ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "ScriptOnBlocked", ResourceEntry.SafeResRef( OnBlocked ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "ScriptOnNotice", ResourceEntry.SafeResRef( OnPerception ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "ScriptRested", ResourceEntry.SafeResRef( OnRested ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "ScriptSpawn", ResourceEntry.SafeResRef( OnSpawnIn ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "ScriptSpellAt", ResourceEntry.SafeResRef( OnSpellCastAt ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "ScriptUserDefine", ResourceEntry.SafeResRef( OnUserDefined ) ) );

			// Field names and properties don't line up by name. MaxHitPoints stores
			// CharsheetHitPoints and HitPoints stores BaseHitPoints, and LoadFromGFFStruct reads
			// them back the same way.
			cStruct.Fields.Add( GFFField.CreateGFFField( "MaxHitPoints", CharsheetHitPoints ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "CurrentHitPoints", CurrentHitPoints ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "HitPoints", BaseHitPoints ) );

			GFFList cSkillList = new GFFList( );
			foreach ( NWN2SkillInfo cSkill in Skills )
			{
				GFFStruct cSkillStruct = new GFFStruct( );
				cSkillStruct.Fields.Add( GFFField.CreateGFFField( "Rank", cSkill.Rank ) );
				cSkillList.StructList.Add( cSkillStruct );
			}

			// These go after the table-backed ranks so every entry keeps its position. A skill's
			// rank is identified only by its index, so moving these would shift them onto other
			// skills on reload.
			foreach ( byte by in m_cSkillRanksPastTable )
			{
				GFFStruct cSkillStruct = new GFFStruct( );
				cSkillStruct.Fields.Add( GFFField.CreateGFFField( "Rank", by ) );
				cSkillList.StructList.Add( cSkillStruct );
			}

			cStruct.Fields.Add( GFFField.CreateGFFField( "SkillList", cSkillList ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "SoundSetFile", SoundSetFile.RowWORD ) );

			GFFList cSpecAbilityList = new GFFList( );
			foreach ( NWN2SpecialAbilityInfo cSpecAbility in SpecialAbilities )
			{
				cSpecAbilityList.StructList.Add( cSpecAbility.SaveToStruct( ) );
			}

			cStruct.Fields.Add( GFFField.CreateGFFField( "SpecAbilityList", cSpecAbilityList ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "XpMod", DesignerXPMod ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "StartingPackage", StartingPackage.RowByte ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "Str", Strength ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "Subrace", Subrace.RowByte ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "Tail", Tail.RowByte ) );

			GFFList cTemplateList = new GFFList( );
			foreach ( TwoDAReference cTemplateRef in Templates )
			{
				GFFStruct cTemplateStruct = new GFFStruct( );
				cTemplateStruct.Fields.Add( GFFField.CreateGFFField( "TemplateID", cTemplateRef.RowWORD ) );
				// As with feats, the struct type isn't checked on load.
				cTemplateStruct.StructType = 5;
				cTemplateList.StructList.Add( cTemplateStruct );
			}

			cStruct.Fields.Add( GFFField.CreateGFFField( "TemplateList", cTemplateList ) );

			// This is written as an int from Row, while most other references here use RowByte or
			// RowWORD. The loader has to use the matching getter.
			cStruct.Fields.Add( GFFField.CreateGFFField( "WalkRate", WalkRate.Row ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "willbonus", WillSaveBonus ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Wings", Wings.RowByte ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Wis", Wisdom ) );

			// The tint struct is wrapped in another struct under "Tintable". LoadFromGFFStruct
			// unwraps both levels.
			GFFStruct cHeadTintStruct = new GFFStruct( );
			cHeadTintStruct.Fields.Add( GFFField.CreateGFFField( "Tintable", HeadTint.SaveToStruct( ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Tint_Head", cHeadTintStruct ) );

			GFFStruct cHairTintStruct = new GFFStruct( );
			cHairTintStruct.Fields.Add( GFFField.CreateGFFField( "Tintable", HairTint.SaveToStruct( ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Tint_Hair", cHairTintStruct ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "AppearanceSEF", ResourceEntry.SafeResRef( AppearanceSEF ) ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "DisableAIHidden", (DisableAIWhileHidden ? 1 : 0) ) );

			GFFList cDmgReductionList = new GFFList( );
			foreach ( NWN2DmgReduction cDmgReduction in DmgReductions )
			{
				cDmgReductionList.StructList.Add( cDmgReduction.SaveToStruct( ) );
			}

			cStruct.Fields.Add( GFFField.CreateGFFField( "DmgReduction", cDmgReductionList ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "NeverDrawHelmet", ( NeverDrawHelmet ? 1 : 0 ) ) );

			// Shadow data
			cStruct.Fields.Add( GFFField.CreateGFFField( "CrtrCastsShadow", (byte)m_bCastsShadow ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "CrtrRcvShadow", (byte)m_bReceivesShadow ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "BumpState", (byte)m_eBumpState ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "FamiliarType", FamiliarType.Row ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "FamiliarName", FamiliarName ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "CompanionType", AnimalCompanionType.Row ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "CompanionName", AnimalCompanionName ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "ConjureSoundTag", ConjureSoundTag ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "NeverShowArmor", (NeverShowArmor ? (byte)1 : (byte)0) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "AlwysPrcvbl", (AlwaysPerceivable ? (byte)1 : (byte)0) ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "CustomPortrait", ResourceEntry.SafeResRef( CustomPortrait ) ) );
		}
		/// <summary>
		/// Fields are looked up by name, so their order in the struct doesn't matter here. Missing
		/// fields get the fallbacks passed below. Most of these are 0, so loading a struct without
		/// "Str" gives Strength 0, not the initializer's 8. Each getter must match the width the
		/// save wrote, e.g. int for ScriptHidden and byte for Disarmable.
		/// </summary>
		public void LoadFromGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
		{
			// Appearance
			AppearanceType.RowWORD = cStruct.GetWordSafe( "Appearance_Type", 0 );
			// A missing head, hair or facial hair field gives 0, not the initializer's 1.
			AppearanceHead = cStruct.GetByteSafe( "Appearance_Head", 0 );
			AppearanceHair = cStruct.GetByteSafe( "Appearance_Hair", 0 );
			AppearanceFacialHair = cStruct.GetByteSafe( "Appearance_FHair", 0 );

			// Flags
			ScriptHidden = cStruct.GetIntSafe( "ScriptHidden", 0 ) != 0;
			CanTalkToNonPlayerOwnedCreatures = cStruct.GetIntSafe( "TalkPlayerOwn", 0 ) != 0;

			// Body bag for this creature
			BodyBag.RowByte = cStruct.GetByteSafe( "BodyBag", 0 );

			// Attributes fall back to 0 when missing, unlike the 8 set by the initializers.
			Charisma = cStruct.GetByteSafe( "Cha", 0 );

			ChallengeRating = cStruct.GetFloatSafe( "ChallengeRating", 0.0f );

			// Clearing first makes a load into a reused instance replace the list instead of
			// appending to it. The same applies to feats, special abilities, templates and damage
			// reductions below.
			Classes.Clear( );

			foreach ( GFFStruct cClassStruct in cStruct.GetListSafe( "ClassList" ).StructList )
			{
				Classes.Add( NWN2ClassInfo.CreateFromStruct( cClassStruct ) );
			}

			Constitution = cStruct.GetByteSafe( "Con", 0 );
			// The stored resref is looked up as a DLG resource. The event scripts below are looked
			// up as NSS, the portrait as TGA and the appearance effect as SEF.
			Conversation = ResourceManager.Instance.GetEntry( cStruct.GetResRefSafe( "Conversation" ), ResourceTypes.GetResourceType( "DLG" ) );

			CurrentHitPoints = cStruct.GetShortSafe( "CurrentHitPoints", 0 );

			DecayTime = cStruct.GetDwordSafe( "DecayTime", 0 );
			Deity = cStruct.GetStringSafe( "Deity" );
			Dexterity = cStruct.GetByteSafe( "Dex", 0 );

			Disarmable = cStruct.GetByteSafe( "Disarmable", 0 ) != 0;
			FactionID = cStruct.GetWordSafe( "FactionID", 0 );

			Feats.Clear( );

			foreach ( GFFStruct cFeatStruct in cStruct.GetListSafe( "FeatList" ).StructList )
			{
				// Each feat gets its own reference, so no two list entries share a row.
				TwoDAReference cFeat = new TwoDAReference( "feat", "Feat", true );
				cFeat.RowWORD = cFeatStruct.GetWordSafe( "Feat", 0 );
				Feats.Add( cFeat );
			}

			FirstName = cStruct.GetExoLocStringSafe( "FirstName" );
			FortitudeSaveBonus = cStruct.GetShortSafe( "fortbonus", 0 );
			Gender = (CreatureGender)cStruct.GetByteSafe( "Gender", 0 );
			GoodEvil = cStruct.GetByteSafe( "GoodEvil", 0 );

			BaseHitPoints = cStruct.GetShortSafe( "HitPoints", 0 );

			Intelligence = cStruct.GetByteSafe( "Int", 0 );

			ConversationInterruptible = cStruct.GetByteSafe( "Interruptable", 0 ) != 0;
			Immortal = cStruct.GetByteSafe( "IsImmortal", 0 ) != 0;
			// IsDestroyable is the one flag here that defaults to true when the field is missing.
			// The others default to false.
			Destroyable = cStruct.GetByteSafe( "IsDestroyable", 1 ) != 0;
			Raisable = cStruct.GetByteSafe( "IsRaiseable", 0 ) != 0;
			DeadSelectable = cStruct.GetByteSafe( "DeadSelectable", 0 ) != 0;

			LastName = cStruct.GetExoLocStringSafe( "LastName" );
			LawfulChaotic = cStruct.GetByteSafe( "LawfulChaotic", 0 );
			LootableCorpse = cStruct.GetByteSafe( "Lootable", 0 ) != 0;
			// "MaxHitPoints" holds the character sheet value and "HitPoints" holds the base value.
			// This pairing must stay the same as in SaveIntoGFFStruct.
			CharsheetHitPoints = cStruct.GetShortSafe( "MaxHitPoints", 0 );
			NaturalAC = cStruct.GetByteSafe( "NaturalAC", 0 );
			NoPermanentDeath = cStruct.GetByteSafe( "NoPermDeath", 0 ) != 0;

			PerceptionRange.RowByte = cStruct.GetByteSafe( "PerceptionRange", 0 );
			Plot = cStruct.GetByteSafe( "Plot", 0 ) != 0;

			Race.RowByte = cStruct.GetByteSafe( "Race", 0 );

			IsSpirit = cStruct.GetByteSafe( "SpiritOverride", 0 ) != 0;

			ReflexSaveBonus = cStruct.GetShortSafe( "refbonus", 0 );

			// The named default is used only when the field is absent. A field that is present but
			// empty stays empty and does not fall back.
			OEIResRef cAttackedResRef = new OEIResRef( "NW_C2_DEFAULT5" );
			if ( cStruct.Contains( "ScriptAttacked" ) )
			{
				cAttackedResRef = cStruct.GetResRefSafe( "ScriptAttacked" );
			}
			OnPhysicalAttacked = ResourceManager.Instance.GetEntry( cAttackedResRef, ResourceTypes.GetResourceType( "NSS" ) );

			OnDamaged = ResourceManager.Instance.GetEntry( cStruct.GetResRefSafe( "ScriptDamaged" ), ResourceTypes.GetResourceType( "NSS" ) );
			OnDeath = ResourceManager.Instance.GetEntry( cStruct.GetResRefSafe( "ScriptDeath" ), ResourceTypes.GetResourceType( "NSS" ) );
			OnConversation = ResourceManager.Instance.GetEntry( cStruct.GetResRefSafe( "ScriptDialogue" ), ResourceTypes.GetResourceType( "NSS" ) );
			OnInventoryDisturbed = ResourceManager.Instance.GetEntry( cStruct.GetResRefSafe( "ScriptDisturbed" ), ResourceTypes.GetResourceType( "NSS" ) );
			OnEndCombatRound = ResourceManager.Instance.GetEntry( cStruct.GetResRefSafe( "ScriptEndRound" ), ResourceTypes.GetResourceType( "NSS" ) );
			OnHeartbeat = ResourceManager.Instance.GetEntry( cStruct.GetResRefSafe( "ScriptHeartbeat" ), ResourceTypes.GetResourceType( "NSS" ) );
			OnBlocked = ResourceManager.Instance.GetEntry( cStruct.GetResRefSafe( "ScriptOnBlocked" ), ResourceTypes.GetResourceType( "NSS" ) );
			OnPerception = ResourceManager.Instance.GetEntry( cStruct.GetResRefSafe( "ScriptOnNotice" ), ResourceTypes.GetResourceType( "NSS" ) );
			OnRested = ResourceManager.Instance.GetEntry( cStruct.GetResRefSafe( "ScriptRested" ), ResourceTypes.GetResourceType( "NSS" ) );
			OnSpawnIn = ResourceManager.Instance.GetEntry( cStruct.GetResRefSafe( "ScriptSpawn" ), ResourceTypes.GetResourceType( "NSS" ) );
			OnSpellCastAt = ResourceManager.Instance.GetEntry( cStruct.GetResRefSafe( "ScriptSpellAt" ), ResourceTypes.GetResourceType( "NSS" ) );
			OnUserDefined = ResourceManager.Instance.GetEntry( cStruct.GetResRefSafe( "ScriptUserDefine" ), ResourceTypes.GetResourceType( "NSS" ) );

			CustomPortrait = ResourceManager.Instance.GetEntry( cStruct.GetResRefSafe( "CustomPortrait" ), ResourceTypes.GetResourceType( "TGA" ) );
			
			// This must run before the ranks are read. It rebuilds Skills with one fresh entry per
			// skills.2da row, so ranks from an earlier load don't survive, and Skills.Count is the
			// split point for the loop below.
			PopulateSkillsCollection( );

			GFFList cSkillList = cStruct.GetListSafe( "SkillList" );
			m_cSkillRanksPastTable.Clear( );
			// A skill's position in SkillList is its row number; the entries carry no skill ID.
			// Entry i goes to Skills[i], and anything past the table is kept in order in
			// m_cSkillRanksPastTable.
			for ( int i = 0; i < cSkillList.StructList.Count; ++i )
			{
				byte by = cSkillList[i].GetByteSafe( "Rank", 0 );
				if ( i < Skills.Count )
				{
					Skills[i].Rank = by;
				}
				else
				{
					m_cSkillRanksPastTable.Add( by );
				}
			}
			
			SoundSetFile.RowWORD = cStruct.GetWordSafe( "SoundSetFile", 0 );

			SpecialAbilities.Clear( );

			foreach ( GFFStruct cSpecAbilityStruct in cStruct.GetListSafe( "SpecAbilityList" ).StructList )
			{
				SpecialAbilities.Add( NWN2SpecialAbilityInfo.CreateFromStruct( cSpecAbilityStruct ) );
			}

			// A missing XpMod reads as 1.0, not 0 like the field initializer, so an old struct
			// keeps a normal experience multiplier.
			DesignerXPMod = cStruct.GetFloatSafe( "XpMod", 1.0f );

			StartingPackage.RowByte = cStruct.GetByteSafe( "StartingPackage", 0 );
			Strength = cStruct.GetByteSafe( "Str", 0 );

			//because this has to be set to something, we do this check
			GFFField cField = cStruct["Subrace"];
			// Subrace is read as a row only when it is stored as a number. A string-typed field or
			// a missing one both give row 0, so the reference always has a value.
			if ( cField != null )
			{
				if ( cField.Type == GFFFieldType.CExoString )
				{
					Subrace.RowByte = 0;
				}
				else
				{
					Subrace.RowByte = cStruct.GetByteSafe( "Subrace", 0 );
				}
			}
			else
			{// Default to 0
				Subrace.RowByte = 0;
			}

			Tail.RowByte = cStruct.GetByteSafe( "Tail", 0 );

			// WalkRate, FamiliarType and CompanionType are saved from Row as ints, so they must be
			// read with GetIntSafe, not a byte or word getter.
			WalkRate.Row = cStruct.GetIntSafe( "WalkRate", 0 );
			WillSaveBonus = cStruct.GetShortSafe( "willbonus", 0 );
			Wings.RowByte = cStruct.GetByteSafe( "Wings", 0 );
			Wisdom = cStruct.GetByteSafe( "Wis", 0 );

			Templates.Clear( );

			foreach ( GFFStruct cTemplateStruct in cStruct.GetListSafe( "TemplateList" ).StructList )
			{
				TwoDAReference cTemplateRef = new TwoDAReference( "crtemplates", "STRREF", true );
				cTemplateRef.RowWORD = cTemplateStruct.GetWordSafe( "TemplateID", 0 );
				Templates.Add( cTemplateRef );
			}

			// Each tint is nested one level down, under a "Tintable" field inside "Tint_Head" or
			// "Tint_Hair". That mirrors the wrapper structs built in SaveIntoGFFStruct.
			GFFStruct cHeadTintStruct = cStruct.GetStructSafe( "Tint_Head" ).GetStructSafe( "Tintable" );
			HeadTint.LoadFromStruct( cHeadTintStruct );

			GFFStruct cHairTintStruct = cStruct.GetStructSafe( "Tint_Hair" ).GetStructSafe( "Tintable" );
			HairTint.LoadFromStruct( cHairTintStruct );

			AppearanceSEF = ResourceManager.Instance.GetEntry( cStruct.GetResRefSafe( "AppearanceSEF" ), ResourceTypes.GetResourceType( "SEF" ) );

			// The fallback of 1 matches the field initializer of true.
			DisableAIWhileHidden = cStruct.GetIntSafe( "DisableAIHidden", 1 ) != 0;

			DmgReductions.Clear( );

			foreach ( GFFStruct cDmgReductionStruct in cStruct.GetListSafe( "DmgReduction" ).StructList )
			{
				DmgReductions.Add( NWN2DmgReduction.CreateFromStruct( cDmgReductionStruct ) );
			}

			NeverDrawHelmet = cStruct.GetIntSafe( "NeverDrawHelmet", 0 ) != 0;
			// A missing shadow field reads as 1 and is cast straight to the enum. Any byte value
			// passes the cast unchecked.
			byte bTemp = cStruct.GetByteSafe( "CrtrCastsShadow", 1 );
			m_bCastsShadow = (NWN2_SHADOW_CAST)bTemp;
			bTemp = cStruct.GetByteSafe( "CrtrRcvShadow", 1 );
			m_bReceivesShadow = (NWN2_SHADOW_RECEIVE)bTemp;

			// Like the shadow values, the stored byte is cast without a range check.
			m_eBumpState = (CreatureBumpState)cStruct.GetByteSafe( "BumpState", 0 );

			FamiliarType.Row = cStruct.GetIntSafe( "FamiliarType", 0 );
			FamiliarName = cStruct.GetStringSafe( "FamiliarName" );
			AnimalCompanionType.Row = cStruct.GetIntSafe( "CompanionType", 0 );
			AnimalCompanionName = cStruct.GetStringSafe( "CompanionName" );
			ConjureSoundTag = cStruct.GetStringSafe( "ConjureSoundTag" );

			NeverShowArmor = cStruct.GetByteSafe( "NeverShowArmor", 0 ) != 0;
			AlwaysPerceivable = cStruct.GetByteSafe( "AlwysPrcvbl", 0 ) != 0;
		}
		/// <summary>
		/// Ranks are lost here because every entry is recreated. Callers that need the old ranks
		/// must read them before calling this.
		/// </summary>
		private void PopulateSkillsCollection( )
		{
			Skills.Clear( );

			// The row count of this table sets how many ranks are table-backed and how many go to
			// m_cSkillRanksPastTable.
			TwoDAFile cFile = TwoDAManager.Instance.Get( new OEIResRef( "skills" ) );
			for ( int i = 0; i < cFile.RowCount; ++i )
			{
				Skills.Add( new NWN2SkillInfo( i ) );
			}
		}

		/// <summary>
		/// Builds a new stats object on every call. Changes made to it don't flow back into this
		/// template.
		/// </summary>
		public NWN2_CreatureStatsCore GetStatsCore( )
		{
			NWN2_CreatureStatsCore cCore = new NWN2_CreatureStatsCore( );

			cCore.SetBaseAttribute( ATTRIBUTE.STRENGTH, Strength );
			cCore.SetBaseAttribute( ATTRIBUTE.DEXTERITY, Dexterity );
			cCore.SetBaseAttribute( ATTRIBUTE.CONSTITUTION, Constitution );
			cCore.SetBaseAttribute( ATTRIBUTE.INTELLIGENCE, Intelligence );
			cCore.SetBaseAttribute( ATTRIBUTE.WISDOM, Wisdom );
			cCore.SetBaseAttribute( ATTRIBUTE.CHARISMA, Charisma );

			// Race and subrace are passed as words here, although they are saved as bytes.
			cCore.SetRace( Race.RowWORD );
			cCore.SetSubRace( Subrace.RowWORD );

			// Classes past CNUMMULTICLASS are left out. For example, with five classes and a limit
			// of three, only Classes[0] to Classes[2] reach the core.
			byte nCount = (byte)System.Math.Min( NWN2RulesLib.CNUMMULTICLASS, Classes.Count );
			cCore.SetNumClasses( nCount );
			cCore.SetStartingPackage( StartingPackage.RowByte );

			for ( byte i = 0; i < nCount; ++i )
			{
				cCore.SetClass( i, Classes[i].Class.RowByte );
				// Level is cast to byte, so only its low 8 bits are kept.
				cCore.SetClassLevel( i, (byte)Classes[i].Level );
			}

			// Clear out the old feats
            cCore.ClearFeats();

			// Add back in the new ones
			for ( int i = 0; i < Feats.Count; ++i )
			{
				// Feats are added in list order with no de-duplication here.
				cCore.AddFeat( Feats[i].RowWORD );
			}

			// Set skills
			foreach ( NWN2SkillInfo cSkillInfo in Skills )
			{
				// Rank is cast to sbyte, so ranks above 127 wrap negative. For example, 200
				// becomes -56. Ranks in m_cSkillRanksPastTable are not passed to the core.
				cCore.SetSkillRank( cSkillInfo.Skill.RowWORD, (sbyte)cSkillInfo.Rank );
			}

			// Add all known spells
			for ( byte i = 0; i < cCore.GetNumClasses( ) && i < NWN2RulesLib.CNUMMULTICLASS; ++i )
			{
				// KnownSpells is indexed by spell level, from 0 to CNWSPELL_NUM_LEVELS minus 1.
				// Every class needs that many level lists.
				for ( byte j = 0; j < NWN2RulesLib.CNWSPELL_NUM_LEVELS; ++j )
				{
					foreach ( NWN2SpellInfo cKnownSpellInfo in Classes[i].KnownSpells[j] )
						cCore.AddKnownSpell( i, cKnownSpellInfo.Spell.RowWORD );
				}
			}

			return cCore;
		}
	}
}
