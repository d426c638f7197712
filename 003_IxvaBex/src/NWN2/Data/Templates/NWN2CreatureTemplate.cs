/*
 * Keeps an editable creature template as thin property accessors over six owned data blocks:
 * object, creature, tint, armor-accessory, scale and UV-scroll data. Attributes on each property
 * tell the editor's property grid how to group, describe, edit and validate it. Setters that alter
 * visuals raise the static AppearanceChanged event, and setters that alter naming or grouping
 * raise ClassificationChanged. AddTemplateEventHandlers must run after the data blocks are in
 * place; the constructor and CopyFromTemplate call it so that tint, armor and UV-scroll changes
 * flow back into those events. GFF saving and loading, and rules-driven helpers built on a
 * disposable stats core, handle hit points, feats, equipment and spells.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using Sano.PersonalProjects.ColorPicker.Controls;
using NWN2Game;
using IxvaBex.Data;
using IxvaBex.NWN2.Rules;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.UI;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.IO.TwoDA;
using DaltaVex.Utils;
using OEILocalization;
using VisualHint.SmartPropertyGrid;

namespace IxvaBex.NWN2.Data.Templates
{
	/// <summary>
	/// Abstract, so instances come only from derived types. Its members read and write the six
	/// data-block fields below; apart from the update flag, no state is kept outside them.
	/// </summary>
	[Serializable]
	public abstract class NWN2CreatureTemplate : INWN2Template, INWN2Object, INWN2Exportable, INWN2Tintable, INWN2ArmorAccessorySet, INWN2ScalableObject, INWN2ModelPartPrefixer, INWN2UVScrollable, IRunOnSerializationClone
	{
		/// <summary>
		/// Count sits after the last real component, so its value equals the number of components
		/// before it. ClassLevels through Race give eleven, so Count is 11. Invalid follows Count
		/// and is therefore 12.
		/// </summary>
		public enum CRComponentType
		{
			ClassLevels,
			ArmorClass,
			Equiptment,
			HitPoints,
			Speed,
			AbilityScores,
			SpecialAbilities,
			Spells,
			SavingThrows,
			Feats,
			Race,
			Count,
			Invalid
		}

		/// <summary>
		/// Static, so a single handler list is shared by every creature template in the process.
		/// The sender is the template that changed. It is raised by the FirstName, LastName,
		/// LocalizedName, Tag, Classification and EquippedItems setters.
		/// </summary>
		public static EventHandler ClassificationChanged;

		/// <summary>
		/// Static and shared by all instances. The AppearanceChangeType argument tells listeners
		/// which aspect changed: Tint, UVScroll, Appearance, Items or All. The setters raise it
		/// whatever the value of m_bUpdateAppearance, so listeners that batch work must check
		/// CanUpdateAppearance themselves.
		/// </summary>
		public static AppearanceChangedHandler AppearanceChanged;

		/// <summary>
		/// Per-instance handler exposed through NameChanged. Only the Tag setter invokes it,
		/// passing the old and the new tag.
		/// </summary>
		private NameChangedEventHandler m_cNameChanged;

		/// <summary>
		/// Holds the tag, script variables, description and classification. Save and load pass it
		/// the key "LocName" along with the blueprint flag.
		/// </summary>
		internal NWN2ObjectTemplateData m_cObjectData = new NWN2ObjectTemplateData();

		/// <summary>
		/// Holds most creature state: names, stats, classes, feats, spells, scripts, head and hair
		/// tints, and equipment. It also builds the stats core returned by GetStatsCore.
		/// </summary>
		internal NWN2CreatureTemplateData m_cCreatureData = new NWN2CreatureTemplateData();

		/// <summary>
		/// The body tint set. Color1 is the skin colour, and Color2 and Color3 are the two armor
		/// colours that are mirrored into the armor set's base tint.
		/// </summary>
		private NWN2TintableObjectData m_cTintData = new NWN2TintableObjectData();

		/// <summary>
		/// Armor pieces, their Has flags, a base tint and a Changed delegate. The template
		/// subscribes to both the delegate and the base tint, so edits made to the armor reach the
		/// body tint and the appearance event.
		/// </summary>
		private NWN2ArmorAccessorySetData m_cArmorAccessoryData = new NWN2ArmorAccessorySetData();

		private NWN2ScalableObjectData m_cScalableData = new NWN2ScalableObjectData();

		private NWN2UVScrollableObjectData m_cScrollData = new NWN2UVScrollableObjectData();

		/// <summary>
		/// Set false by BeginAppearanceUpdate and true again by EndAppearanceUpdate. It is read
		/// only through CanUpdateAppearance.
		/// </summary>
		private bool m_bUpdateAppearance = true;

		[Browsable(false)]
		public NWN2ObjectType ObjectType => NWN2ObjectType.Creature;

		[Browsable(false)]
		public NameChangedEventHandler NameChanged
		{
			get
			{
				return m_cNameChanged;
			}
			set
			{
				m_cNameChanged = value;
			}
		}

		/// <summary>
		/// This is an alias of FirstName: it reads and writes the same creature-data field and
		/// raises ClassificationChanged in the same way. It is hidden from the grid, where
		/// FirstName is shown instead.
		/// </summary>
		[Browsable(false)]
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LocalizedName")]
		[RefreshProperties(RefreshProperties.All)]
		public OEIExoLocString LocalizedName
		{
			get
			{
				return m_cCreatureData.FirstName;
			}
			set
			{
				m_cCreatureData.FirstName = value;
				if (ClassificationChanged != null)
				{
					ClassificationChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// The extension string is looked up on every read, so the value follows whatever
		/// ObleLorTypes maps "UTC" to. This value is also passed to the object data while loading.
		/// </summary>
		[Browsable(false)]
		public ushort ResourceType => ObleLorTypes.GetResourceType("UTC");

		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Variables)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Variables")]
		public NWN2ScriptVarTable Variables
		{
			get
			{
				return m_cObjectData.Variables;
			}
			set
			{
				m_cObjectData.Variables = value;
			}
		}

		/// <summary>
		/// It resolves through Name to the tag, so renaming the tag also renames the entry used for
		/// version control.
		/// </summary>
		[Browsable(false)]
		public string VersionControlName => Name;

		[Browsable(false)]
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tint")]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Tint)]
		public OEITintSet Tint
		{
			get
			{
				return m_cTintData.Tint;
			}
			set
			{
				// The handler is detached from the outgoing set before the swap, so later edits to
				// the old set no longer reach this template.
				if (m_cTintData.Tint != null)
				{
					m_cTintData.Tint.TintChanged -= HandleTintChanged;
				}
				m_cTintData.Tint = value;
				if (m_cTintData.Tint != null)
				{
					m_cTintData.Tint.TintChanged += HandleTintChanged;
				}
				// The event fires only after the new set is attached, so handlers that read Tint
				// already see the new set.
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Tint);
				}
				// Both armor handlers are detached while the body colours are pushed into the
				// armor base tint and the chest's base tint. Without this, each assignment could
				// fire HandleBaseTintChanged, which writes TintArmor1 and TintArmor2 back into the
				// body tint. The assigned value must be non-null, because its Color2 and Color3
				// are read here.
				m_cArmorAccessoryData.Changed = (EventHandler<AppearanceChangeEventArgs>)Delegate.Remove(m_cArmorAccessoryData.Changed, new EventHandler<AppearanceChangeEventArgs>(HandleArmorChanged));
				m_cArmorAccessoryData.BaseTint.TintChanged -= HandleBaseTintChanged;
				m_cArmorAccessoryData.BaseTint.Color2 = m_cTintData.Tint.Color2;
				m_cArmorAccessoryData.BaseTint.Color3 = m_cTintData.Tint.Color3;
				if (m_cArmorAccessoryData.Chest != null)
				{
					m_cArmorAccessoryData.Chest.BaseTint.Color2 = m_cTintData.Tint.Color2;
					m_cArmorAccessoryData.Chest.BaseTint.Color3 = m_cTintData.Tint.Color3;
				}
				m_cArmorAccessoryData.BaseTint.TintChanged += HandleBaseTintChanged;
				// Delegate.Combine restores the forwarding removed above. The handlers are
				// re-added after the copy, so later armor edits are forwarded again.
				m_cArmorAccessoryData.Changed = (EventHandler<AppearanceChangeEventArgs>)Delegate.Combine(m_cArmorAccessoryData.Changed, new EventHandler<AppearanceChangeEventArgs>(HandleArmorChanged));
			}
		}

		/// <summary>
		/// The chest piece lives in the armor data. Its base tint is kept in step with the body
		/// tint by the Tint setter and HandleTintChanged, and this setter only stores the
		/// reference.
		/// </summary>
		[Browsable(false)]
		[OEICategory(typeof(IxvaBexResourceDummy), "Armor")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Chest")]
		public INWN2ArmorPieceWithAccessories Chest
		{
			get
			{
				return m_cArmorAccessoryData.Chest;
			}
			set
			{
				m_cArmorAccessoryData.Chest = value;
			}
		}

		/// <summary>
		/// Each Has flag and its matching piece are stored separately in the armor data. Assigning
		/// a piece does not set the flag, and clearing the flag does not remove the piece.
		/// </summary>
		[Browsable(false)]
		[OEICategory(typeof(IxvaBexResourceDummy), "Armor")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_HasHelm")]
		public bool HasHelm
		{
			get
			{
				return m_cArmorAccessoryData.HasHelm;
			}
			set
			{
				m_cArmorAccessoryData.HasHelm = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Helm")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Armor")]
		[Browsable(false)]
		public INWN2ArmorPiece Helm
		{
			get
			{
				return m_cArmorAccessoryData.Helm;
			}
			set
			{
				m_cArmorAccessoryData.Helm = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_HasBoots")]
		[Browsable(false)]
		[OEICategory(typeof(IxvaBexResourceDummy), "Armor")]
		public bool HasBoots
		{
			get
			{
				return m_cArmorAccessoryData.HasBoots;
			}
			set
			{
				m_cArmorAccessoryData.HasBoots = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Boots")]
		[Browsable(false)]
		[OEICategory(typeof(IxvaBexResourceDummy), "Armor")]
		public INWN2ArmorPiece Boots
		{
			get
			{
				return m_cArmorAccessoryData.Boots;
			}
			set
			{
				m_cArmorAccessoryData.Boots = value;
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Armor")]
		[Browsable(false)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_HasGloves")]
		public bool HasGloves
		{
			get
			{
				return m_cArmorAccessoryData.HasGloves;
			}
			set
			{
				m_cArmorAccessoryData.HasGloves = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Gloves")]
		[Browsable(false)]
		[OEICategory(typeof(IxvaBexResourceDummy), "Armor")]
		public INWN2ArmorPiece Gloves
		{
			get
			{
				return m_cArmorAccessoryData.Gloves;
			}
			set
			{
				m_cArmorAccessoryData.Gloves = value;
			}
		}

		[Browsable(false)]
		[OEICategory(typeof(IxvaBexResourceDummy), "Armor")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_HasBelt")]
		public bool HasBelt
		{
			get
			{
				return m_cArmorAccessoryData.HasBelt;
			}
			set
			{
				m_cArmorAccessoryData.HasBelt = value;
			}
		}

		[Browsable(false)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Belt")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Armor")]
		public INWN2ArmorPiece Belt
		{
			get
			{
				return m_cArmorAccessoryData.Belt;
			}
			set
			{
				m_cArmorAccessoryData.Belt = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_HasCloak")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Armor")]
		[Browsable(false)]
		public bool HasCloak
		{
			get
			{
				return m_cArmorAccessoryData.HasCloak;
			}
			set
			{
				m_cArmorAccessoryData.HasCloak = value;
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Armor")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Cloak")]
		[Browsable(false)]
		public INWN2ArmorPiece Cloak
		{
			get
			{
				return m_cArmorAccessoryData.Cloak;
			}
			set
			{
				m_cArmorAccessoryData.Cloak = value;
			}
		}

		/// <summary>
		/// Read-only access to the armor set's base tint. Its Color2 and Color3 are kept equal to
		/// the body tint's Color2 and Color3 by the handlers below.
		/// </summary>
		[Browsable(false)]
		public OEITintSet BaseTint => m_cArmorAccessoryData.BaseTint;

		/// <summary>
		/// This exposes the armor data's delegate directly. Assigning a new delegate replaces the
		/// one that holds HandleArmorChanged, so combine with it instead to keep armor changes
		/// flowing into AppearanceChanged.
		/// </summary>
		[Browsable(false)]
		public EventHandler<AppearanceChangeEventArgs> Changed
		{
			get
			{
				return m_cArmorAccessoryData.Changed;
			}
			set
			{
				m_cArmorAccessoryData.Changed = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Generic_UVScroll")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		public OEIUVScrollSet UVScroll
		{
			get
			{
				return m_cScrollData.UVScroll;
			}
			set
			{
				// The same detach-then-attach pattern as Tint. Because only the event is raised
				// afterwards, a null value is tolerated here.
				if (m_cScrollData.UVScroll != null)
				{
					m_cScrollData.UVScroll.UVScrollChanged -= HandleUVScrollChanged;
				}
				m_cScrollData.UVScroll = value;
				if (m_cScrollData.UVScroll != null)
				{
					m_cScrollData.UVScroll.UVScrollChanged += HandleUVScrollChanged;
				}
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.UVScroll);
				}
			}
		}

		/// <summary>
		/// Each entry is one class of the creature. Its position in this collection is the
		/// multiclass index taken by GetHasSpell, AddSpell and ResetSpellsFromPackage. The
		/// constructor seeds one level-1 entry.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_Classes")]
		public NWN2ClassInfoCollection Classes
		{
			get
			{
				return m_cCreatureData.Classes;
			}
			set
			{
				m_cCreatureData.Classes = value;
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_Gender")]
		public CreatureGender Gender
		{
			get
			{
				return m_cCreatureData.Gender;
			}
			set
			{
				// All is raised rather than Appearance. AccessoryPrefix and GetModelPartPrefix
				// replace '?' with a gender letter, so every model part may change.
				m_cCreatureData.Gender = value;
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.All);
				}
			}
		}

		[Browsable(false)]
		public TwoDAReference Gender2DA => m_cCreatureData.Gender2DA;

		/// <summary>
		/// Marked read-only in the grid; the Subrace setter changes it instead.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_Race")]
		[ReadOnly(true)]
		public TwoDAReference Race
		{
			get
			{
				return m_cCreatureData.Race;
			}
			set
			{
				m_cCreatureData.Race = value;
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_SubRace")]
		public TwoDAReference Subrace
		{
			get
			{
				return m_cCreatureData.Subrace;
			}
			set
			{
				m_cCreatureData.Subrace = value;
				// After storing the subrace, its row is looked up in the rules. A known subrace
				// forces the race row to that subrace's base race. An unknown row returns null and
				// leaves Race as it was.
				CNWSubRace subRace = NWN2RulesMgr.GetRules().GetSubRace(m_cCreatureData.Subrace.RowWORD);
				if (subRace != null)
				{
					m_cCreatureData.Race.Row = subRace.GetBaseRace();
				}
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_ChallengeRating")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		public float ChallengeRating
		{
			get
			{
				return m_cCreatureData.ChallengeRating;
			}
			set
			{
				// Negative values are dropped without an error: setting -1 leaves the previous
				// rating in place, while 0 is stored.
				if (value >= 0f)
				{
					m_cCreatureData.ChallengeRating = value;
				}
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_DesignerXPMod")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		public float DesignerXPMod
		{
			get
			{
				return m_cCreatureData.DesignerXPMod;
			}
			set
			{
				m_cCreatureData.DesignerXPMod = value;
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_StartingPackage")]
		public TwoDAReference StartingPackage
		{
			get
			{
				return m_cCreatureData.StartingPackage;
			}
			set
			{
				m_cCreatureData.StartingPackage = value;
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_Templates")]
		public TwoDAReferenceCollection Templates
		{
			get
			{
				return m_cCreatureData.Templates;
			}
			set
			{
				m_cCreatureData.Templates = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_BaseHitPoints")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		public short BaseHitPoints
		{
			get
			{
				return m_cCreatureData.BaseHitPoints;
			}
			set
			{
				m_cCreatureData.BaseHitPoints = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_CurrentHitPoints")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		public short CurrentHitPoints
		{
			get
			{
				return m_cCreatureData.CurrentHitPoints;
			}
			set
			{
				m_cCreatureData.CurrentHitPoints = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_CharsheetHitPoints")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		public short CharsheetHitPoints
		{
			get
			{
				return m_cCreatureData.CharsheetHitPoints;
			}
			set
			{
				m_cCreatureData.CharsheetHitPoints = value;
			}
		}

		[ReadOnly(true)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_MaxHitPoints")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		public int MaxHitPoints
		{
			get
			{
				// Not stored: each read builds a fresh stats core from the creature data, asks it
				// for the maximum, and disposes it when the using block ends. The property is
				// read-only in the grid.
				using (NWN2_CreatureStatsCore statsCore = GetStatsCore())
				{
					return statsCore.GetMaxHitPoints(1);
				}
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_NaturalAC")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		public byte NaturalAC
		{
			get
			{
				return m_cCreatureData.NaturalAC;
			}
			set
			{
				m_cCreatureData.NaturalAC = value;
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_DmgReductions")]
		public NWN2DmgReductionCollection DmgReductions
		{
			get
			{
				return m_cCreatureData.DmgReductions;
			}
			set
			{
				m_cCreatureData.DmgReductions = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_Feats")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		public TwoDAReferenceCollection Feats
		{
			get
			{
				return m_cCreatureData.Feats;
			}
			set
			{
				m_cCreatureData.Feats = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_Skills")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		[Browsable(false)]
		public NWN2SkillCollection Skills
		{
			get
			{
				return m_cCreatureData.Skills;
			}
			set
			{
				m_cCreatureData.Skills = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_SpecialAbilities")]
		[Browsable(false)]
		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		public NWN2SpecialAbilityCollection SpecialAbilities
		{
			get
			{
				return m_cCreatureData.SpecialAbilities;
			}
			set
			{
				m_cCreatureData.SpecialAbilities = value;
			}
		}

		/// <summary>
		/// The grid limits this to 0 to 200 with a trackbar. Code setters bypass that limit and go
		/// through Convert.ToByte, which stores 220 but throws OverflowException for 300 or for
		/// negative values. The same holds for the other five ability scores.
		/// </summary>
		[PropertyValidator(typeof(PropertyValidatorMinMax), new object[] { 0, 200 })]
		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		[PropertyFeel("trackbaredit")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Generic_Strength")]
		public int Strength
		{
			get
			{
				return Convert.ToInt32(m_cCreatureData.Strength);
			}
			set
			{
				m_cCreatureData.Strength = Convert.ToByte(value);
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		[PropertyFeel("trackbaredit")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Generic_Dexterity")]
		[PropertyValidator(typeof(PropertyValidatorMinMax), new object[] { 0, 200 })]
		public int Dexterity
		{
			get
			{
				return Convert.ToInt32(m_cCreatureData.Dexterity);
			}
			set
			{
				m_cCreatureData.Dexterity = Convert.ToByte(value);
			}
		}

		[PropertyValidator(typeof(PropertyValidatorMinMax), new object[] { 0, 200 })]
		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Generic_Constitution")]
		[PropertyFeel("trackbaredit")]
		public int Constitution
		{
			get
			{
				return Convert.ToInt32(m_cCreatureData.Constitution);
			}
			set
			{
				m_cCreatureData.Constitution = Convert.ToByte(value);
			}
		}

		[PropertyValidator(typeof(PropertyValidatorMinMax), new object[] { 0, 200 })]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Generic_Intelligence")]
		[PropertyFeel("trackbaredit")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		public int Intelligence
		{
			get
			{
				return Convert.ToInt32(m_cCreatureData.Intelligence);
			}
			set
			{
				m_cCreatureData.Intelligence = Convert.ToByte(value);
			}
		}

		[PropertyFeel("trackbaredit")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Generic_Wisdom")]
		[PropertyValidator(typeof(PropertyValidatorMinMax), new object[] { 0, 200 })]
		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		public int Wisdom
		{
			get
			{
				return Convert.ToInt32(m_cCreatureData.Wisdom);
			}
			set
			{
				m_cCreatureData.Wisdom = Convert.ToByte(value);
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Generic_Charisma")]
		[PropertyFeel("trackbaredit")]
		[PropertyValidator(typeof(PropertyValidatorMinMax), new object[] { 0, 200 })]
		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		public int Charisma
		{
			get
			{
				return Convert.ToInt32(m_cCreatureData.Charisma);
			}
			set
			{
				m_cCreatureData.Charisma = Convert.ToByte(value);
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_FortitudeSaveBonus")]
		public short FortitudeSaveBonus
		{
			get
			{
				return m_cCreatureData.FortitudeSaveBonus;
			}
			set
			{
				m_cCreatureData.FortitudeSaveBonus = value;
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_ReflexSaveBonus")]
		public short ReflexSaveBonus
		{
			get
			{
				return m_cCreatureData.ReflexSaveBonus;
			}
			set
			{
				m_cCreatureData.ReflexSaveBonus = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_WillSaveBonus")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		public short WillSaveBonus
		{
			get
			{
				return m_cCreatureData.WillSaveBonus;
			}
			set
			{
				m_cCreatureData.WillSaveBonus = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_Deity")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		public string Deity
		{
			get
			{
				return m_cCreatureData.Deity;
			}
			set
			{
				m_cCreatureData.Deity = value;
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_FamiliarType")]
		public TwoDAReference FamiliarType
		{
			get
			{
				return m_cCreatureData.FamiliarType;
			}
			set
			{
				m_cCreatureData.FamiliarType = value;
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_FamiliarName")]
		public string FamiliarName
		{
			get
			{
				return m_cCreatureData.FamiliarName;
			}
			set
			{
				m_cCreatureData.FamiliarName = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_AnimalCompanionType")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		public TwoDAReference AnimalCompanionType
		{
			get
			{
				return m_cCreatureData.AnimalCompanionType;
			}
			set
			{
				m_cCreatureData.AnimalCompanionType = value;
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Character Sheet")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_AnimalCompanionName")]
		public string AnimalCompanionName
		{
			get
			{
				return m_cCreatureData.AnimalCompanionName;
			}
			set
			{
				m_cCreatureData.AnimalCompanionName = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_GoodEvil")]
		[Browsable(false)]
		[OEICategory(typeof(IxvaBexResourceDummy), "Alignment")]
		public byte GoodEvil
		{
			get
			{
				return m_cCreatureData.GoodEvil;
			}
			set
			{
				m_cCreatureData.GoodEvil = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_LawfulChaotic")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Alignment")]
		[Browsable(false)]
		public byte LawfulChaotic
		{
			get
			{
				return m_cCreatureData.LawfulChaotic;
			}
			set
			{
				m_cCreatureData.LawfulChaotic = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_AppearanceType")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		public TwoDAReference AppearanceType
		{
			get
			{
				return m_cCreatureData.AppearanceType;
			}
			set
			{
				// Many derived values index the appearance table with this row, including
				// AccessoryPrefix, GetModelPartPrefix and LookupCreatureSize. Changing it
				// therefore raises Appearance.
				m_cCreatureData.AppearanceType = value;
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_AppearanceHead")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[PartSelector("", "", "NWN2_Model_Head", true, "({0})({1})(?'VariantNumber'[0-9]+)", "{0}{1}{2:00}")]
		[Editor(typeof(PartSelectorTypeEditor), typeof(UITypeEditor))]
		public byte AppearanceHead
		{
			get
			{
				return m_cCreatureData.AppearanceHead;
			}
			set
			{
				m_cCreatureData.AppearanceHead = value;
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		[Editor(typeof(PartSelectorTypeEditor), typeof(UITypeEditor))]
		[PartSelector("", "", "NWN2_Model_Hair", true, "({0})({1})(?'VariantNumber'[0-9]+)", "{0}{1}{2:00}")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_AppearanceHair")]
		public byte AppearanceHair
		{
			get
			{
				return m_cCreatureData.AppearanceHair;
			}
			set
			{
				m_cCreatureData.AppearanceHair = value;
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_AppearanceFacialHair")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		public bool AppearanceFacialHair
		{
			get
			{
				// Stored as a byte. Any non-zero value reads as true, and writes store only 1 or
				// 0, so a loaded value of 2 reads true and is saved back as 1.
				return m_cCreatureData.AppearanceFacialHair != 0;
			}
			set
			{
				m_cCreatureData.AppearanceFacialHair = (byte)(value ? 1 : 0);
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_AppearanceSEF")]
		[ResourceEntry(new string[] { "SEF" })]
		public IResourceEntry AppearanceSEF
		{
			get
			{
				return m_cCreatureData.AppearanceSEF;
			}
			set
			{
				m_cCreatureData.AppearanceSEF = value;
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_Tail")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		public TwoDAReference Tail
		{
			get
			{
				return m_cCreatureData.Tail;
			}
			set
			{
				m_cCreatureData.Tail = value;
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_Wings")]
		public TwoDAReference Wings
		{
			get
			{
				return m_cCreatureData.Wings;
			}
			set
			{
				m_cCreatureData.Wings = value;
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		[Editor(typeof(ColorPanelUITypeEditor), typeof(UITypeEditor))]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_TintSkin")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		public Color TintSkin
		{
			get
			{
				return m_cTintData.Tint.Color1;
			}
			set
			{
				// The skin colour is written to both the body tint and the head tint's Color1, so
				// the head matches the body. Reads come only from the body tint.
				m_cTintData.Tint.Color1 = value;
				m_cCreatureData.HeadTint.Color1 = value;
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Tint);
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_TintArmor1")]
		[Editor(typeof(ColorPanelUITypeEditor), typeof(UITypeEditor))]
		public Color TintArmor1
		{
			get
			{
				return m_cTintData.Tint.Color2;
			}
			set
			{
				m_cTintData.Tint.Color2 = value;
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Tint);
				}
				// Color2 is mirrored into the armor base tint with HandleBaseTintChanged detached.
				// Otherwise the copy would call back into this setter through
				// HandleBaseTintChanged.
				m_cArmorAccessoryData.BaseTint.TintChanged -= HandleBaseTintChanged;
				m_cArmorAccessoryData.BaseTint.Color2 = m_cTintData.Tint.Color2;
				m_cArmorAccessoryData.BaseTint.TintChanged += HandleBaseTintChanged;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_TintArmor2")]
		[Editor(typeof(ColorPanelUITypeEditor), typeof(UITypeEditor))]
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		public Color TintArmor2
		{
			get
			{
				return m_cTintData.Tint.Color3;
			}
			set
			{
				m_cTintData.Tint.Color3 = value;
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Tint);
				}
				// This mirrors Color3 in the same way as TintArmor1 mirrors Color2, with the same
				// detach-and-reattach guard.
				m_cArmorAccessoryData.BaseTint.TintChanged -= HandleBaseTintChanged;
				m_cArmorAccessoryData.BaseTint.Color3 = m_cTintData.Tint.Color3;
				m_cArmorAccessoryData.BaseTint.TintChanged += HandleBaseTintChanged;
			}
		}

		/// <summary>
		/// In the hair tint set, Color1 is the accessory and Color2 and Color3 are the two hair
		/// colours. In the head tint set, Color1 is the skin (written by TintSkin), Color2 the eyes
		/// and Color3 the facial hair.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_TintHairAccessory")]
		[Editor(typeof(ColorPanelUITypeEditor), typeof(UITypeEditor))]
		public Color TintHairAccessory
		{
			get
			{
				return m_cCreatureData.HairTint.Color1;
			}
			set
			{
				m_cCreatureData.HairTint.Color1 = value;
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Tint);
				}
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_TintHair1")]
		[Editor(typeof(ColorPanelUITypeEditor), typeof(UITypeEditor))]
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		public Color TintHair1
		{
			get
			{
				return m_cCreatureData.HairTint.Color2;
			}
			set
			{
				m_cCreatureData.HairTint.Color2 = value;
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Tint);
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_TintHair2")]
		[Editor(typeof(ColorPanelUITypeEditor), typeof(UITypeEditor))]
		public Color TintHair2
		{
			get
			{
				return m_cCreatureData.HairTint.Color3;
			}
			set
			{
				m_cCreatureData.HairTint.Color3 = value;
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Tint);
				}
			}
		}

		[Editor(typeof(ColorPanelUITypeEditor), typeof(UITypeEditor))]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_TintEyes")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		public Color TintEyes
		{
			get
			{
				return m_cCreatureData.HeadTint.Color2;
			}
			set
			{
				m_cCreatureData.HeadTint.Color2 = value;
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Tint);
				}
			}
		}

		[Editor(typeof(ColorPanelUITypeEditor), typeof(UITypeEditor))]
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_TintFacialHair")]
		public Color TintFacialHair
		{
			get
			{
				return m_cCreatureData.HeadTint.Color3;
			}
			set
			{
				m_cCreatureData.HeadTint.Color3 = value;
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Tint);
				}
			}
		}

		[Browsable(false)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_TintHead")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Tint)]
		public OEITintSet TintHead
		{
			get
			{
				return m_cCreatureData.HeadTint;
			}
			set
			{
				// Replacing the whole head tint set raises Appearance rather than Tint. The
				// per-colour setters above raise Tint.
				m_cCreatureData.HeadTint = value;
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		[Browsable(false)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_AnimalCompanionName")]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Tint)]
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		public OEITintSet TintHair
		{
			get
			{
				return m_cCreatureData.HairTint;
			}
			set
			{
				m_cCreatureData.HairTint = value;
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		[TypeConverter(typeof(Vector3TypeConverter))]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Generic_Scale")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		public Vector3Ser Scale
		{
			get
			{
				return m_cScalableData.Scale;
			}
			set
			{
				// All three components must be positive. A scale such as (1, 1, 0) is ignored,
				// with no change stored and no event raised.
				if (value.X > 0f && value.Y > 0f && value.Z > 0f)
				{
					m_cScalableData.Scale = value;
					if (AppearanceChanged != null)
					{
						AppearanceChanged(this, AppearanceChangeType.Appearance);
					}
				}
			}
		}

		[Browsable(false)]
		public string AccessoryPrefix
		{
			get
			{
				// Returns an empty string when the appearance table or its NWN2_AccessoryType
				// column is missing.
				TwoDAFile twoDAFile = TwoDAManager.Instance.Get("appearance");
				if (twoDAFile == null)
				{
					return string.Empty;
				}
				TwoDAColumn twoDAColumn = twoDAFile["NWN2_AccessoryType"];
				if (twoDAColumn != null)
				{
					// Each '?' in the cell at this creature's appearance row becomes M for Male
					// and F for any other gender, so a cell "ab?" yields "abM" for a male.
					// GetModelPartPrefix tests the other way round: F only for Female, otherwise
					// M.
					return twoDAColumn[AppearanceType.Row].Replace('?', (Gender == CreatureGender.Male) ? 'M' : 'F');
				}
				return string.Empty;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_BodyBag")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		public TwoDAReference BodyBag
		{
			get
			{
				return m_cCreatureData.BodyBag;
			}
			set
			{
				m_cCreatureData.BodyBag = value;
			}
		}

		[TypeConverter(typeof(ResourceEntryTypeConverter))]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_CustomPortrait")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[Editor(typeof(ResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[ResourceEntry(new string[] { "TGA" })]
		public IResourceEntry CustomPortrait
		{
			get
			{
				return m_cCreatureData.CustomPortrait;
			}
			set
			{
				m_cCreatureData.CustomPortrait = value;
			}
		}

		/// <summary>
		/// Unlike NeverShowArmor below, this setter stores the flag without raising an appearance
		/// event.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_NeverDrawHelmet")]
		public bool NeverDrawHelmet
		{
			get
			{
				return m_cCreatureData.NeverDrawHelmet;
			}
			set
			{
				m_cCreatureData.NeverDrawHelmet = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_NeverShowArmor")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		public bool NeverShowArmor
		{
			get
			{
				return m_cCreatureData.NeverShowArmor;
			}
			set
			{
				m_cCreatureData.NeverShowArmor = value;
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_CastsShadow")]
		public NWN2_SHADOW_CAST CastsShadow
		{
			get
			{
				return m_cCreatureData.m_bCastsShadow;
			}
			set
			{
				m_cCreatureData.m_bCastsShadow = value;
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_ReceivesShadows")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		public NWN2_SHADOW_RECEIVE ReceivesShadows
		{
			get
			{
				return m_cCreatureData.m_bReceivesShadow;
			}
			set
			{
				m_cCreatureData.m_bReceivesShadow = value;
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		/// <summary>
		/// Each script slot holds an NSS resource entry and is tagged as an exportable script
		/// property. Like the other script slots, the setter only stores the value and raises no
		/// event.
		/// </summary>
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_OnPhysicalAttacked")]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[ResourceEntry(new string[] { "NSS" })]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		public IResourceEntry OnPhysicalAttacked
		{
			get
			{
				return m_cCreatureData.OnPhysicalAttacked;
			}
			set
			{
				m_cCreatureData.OnPhysicalAttacked = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_OnDamaged")]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[ResourceEntry(new string[] { "NSS" })]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		public IResourceEntry OnDamaged
		{
			get
			{
				return m_cCreatureData.OnDamaged;
			}
			set
			{
				m_cCreatureData.OnDamaged = value;
			}
		}

		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_OnDeath")]
		[ResourceEntry(new string[] { "NSS" })]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		public IResourceEntry OnDeath
		{
			get
			{
				return m_cCreatureData.OnDeath;
			}
			set
			{
				m_cCreatureData.OnDeath = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_OnConversation")]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[ResourceEntry(new string[] { "NSS" })]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		public IResourceEntry OnConversation
		{
			get
			{
				return m_cCreatureData.OnConversation;
			}
			set
			{
				m_cCreatureData.OnConversation = value;
			}
		}

		[ResourceEntry(new string[] { "NSS" })]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_OnInventoryDisturbed")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		public IResourceEntry OnInventoryDisturbed
		{
			get
			{
				return m_cCreatureData.OnInventoryDisturbed;
			}
			set
			{
				m_cCreatureData.OnInventoryDisturbed = value;
			}
		}

		[ResourceEntry(new string[] { "NSS" })]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_OnEndCombatRound")]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		public IResourceEntry OnEndCombatRound
		{
			get
			{
				return m_cCreatureData.OnEndCombatRound;
			}
			set
			{
				m_cCreatureData.OnEndCombatRound = value;
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_OnHeartbeat")]
		[ResourceEntry(new string[] { "NSS" })]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		public IResourceEntry OnHeartbeat
		{
			get
			{
				return m_cCreatureData.OnHeartbeat;
			}
			set
			{
				m_cCreatureData.OnHeartbeat = value;
			}
		}

		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_OnBlocked")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[ResourceEntry(new string[] { "NSS" })]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		public IResourceEntry OnBlocked
		{
			get
			{
				return m_cCreatureData.OnBlocked;
			}
			set
			{
				m_cCreatureData.OnBlocked = value;
			}
		}

		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[ResourceEntry(new string[] { "NSS" })]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_OnPerception")]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		public IResourceEntry OnPerception
		{
			get
			{
				return m_cCreatureData.OnPerception;
			}
			set
			{
				m_cCreatureData.OnPerception = value;
			}
		}

		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_OnRested")]
		[ResourceEntry(new string[] { "NSS" })]
		public IResourceEntry OnRested
		{
			get
			{
				return m_cCreatureData.OnRested;
			}
			set
			{
				m_cCreatureData.OnRested = value;
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_OnSpawnIn")]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[ResourceEntry(new string[] { "NSS" })]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		public IResourceEntry OnSpawnIn
		{
			get
			{
				return m_cCreatureData.OnSpawnIn;
			}
			set
			{
				m_cCreatureData.OnSpawnIn = value;
			}
		}

		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_OnSpellCastAt")]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[ResourceEntry(new string[] { "NSS" })]
		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		public IResourceEntry OnSpellCastAt
		{
			get
			{
				return m_cCreatureData.OnSpellCastAt;
			}
			set
			{
				m_cCreatureData.OnSpellCastAt = value;
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_OnUserDefined")]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[ResourceEntry(new string[] { "NSS" })]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		public IResourceEntry OnUserDefined
		{
			get
			{
				return m_cCreatureData.OnUserDefined;
			}
			set
			{
				m_cCreatureData.OnUserDefined = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Plot")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		public bool Plot
		{
			get
			{
				return m_cCreatureData.Plot;
			}
			set
			{
				m_cCreatureData.Plot = value;
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_Immortal")]
		public bool Immortal
		{
			get
			{
				return m_cCreatureData.Immortal;
			}
			set
			{
				m_cCreatureData.Immortal = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_SpiritOverride")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		public bool SpiritOverride
		{
			get
			{
				return m_cCreatureData.IsSpirit;
			}
			set
			{
				m_cCreatureData.IsSpirit = value;
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_SoundSetFile")]
		public TwoDAReference SoundSetFile
		{
			get
			{
				return m_cCreatureData.SoundSetFile;
			}
			set
			{
				m_cCreatureData.SoundSetFile = value;
			}
		}

		/// <summary>
		/// Hiding affects what is drawn, so unlike the other Behavior flags this setter raises
		/// Appearance.
		/// </summary>
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_ScriptHidden")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		public bool ScriptHidden
		{
			get
			{
				return m_cCreatureData.ScriptHidden;
			}
			set
			{
				m_cCreatureData.ScriptHidden = value;
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_EquippedItems")]
		[Browsable(false)]
		public NWN2EquipmentSlotCollection EquippedItems
		{
			get
			{
				return m_cCreatureData.EquippedItems;
			}
			set
			{
				// Replacing the whole collection raises Items and then ClassificationChanged. The
				// collection is indexed by InventorySlot, and several helpers below also walk it
				// by position, turning each index into a slot value.
				m_cCreatureData.EquippedItems = value;
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Items);
				}
				if (ClassificationChanged != null)
				{
					ClassificationChanged(this, EventArgs.Empty);
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_DisableAIWhileHidden")]
		public bool DisableAIWhileHidden
		{
			get
			{
				return m_cCreatureData.DisableAIWhileHidden;
			}
			set
			{
				m_cCreatureData.DisableAIWhileHidden = value;
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_LootableCorpse")]
		public bool LootableCorpse
		{
			get
			{
				return m_cCreatureData.LootableCorpse;
			}
			set
			{
				m_cCreatureData.LootableCorpse = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_NoPermanentDeath")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		public bool NoPermanentDeath
		{
			get
			{
				return m_cCreatureData.NoPermanentDeath;
			}
			set
			{
				m_cCreatureData.NoPermanentDeath = value;
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_DecayTime")]
		public uint DecayTime
		{
			get
			{
				return m_cCreatureData.DecayTime;
			}
			set
			{
				m_cCreatureData.DecayTime = value;
			}
		}

		/// <summary>
		/// The grid name differs from the stored field: Decays reads and writes Destroyable.
		/// Likewise SelectableWhenDead uses DeadSelectable, Resurrectable uses Raisable, and
		/// SpiritOverride uses IsSpirit.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_Destroyable")]
		public bool Decays
		{
			get
			{
				return m_cCreatureData.Destroyable;
			}
			set
			{
				m_cCreatureData.Destroyable = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_DeadSelectable")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		public bool SelectableWhenDead
		{
			get
			{
				return m_cCreatureData.DeadSelectable;
			}
			set
			{
				m_cCreatureData.DeadSelectable = value;
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_Raisable")]
		public bool Resurrectable
		{
			get
			{
				return m_cCreatureData.Raisable;
			}
			set
			{
				m_cCreatureData.Raisable = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_BumpState")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		public CreatureBumpState BumpState
		{
			get
			{
				return m_cCreatureData.m_eBumpState;
			}
			set
			{
				m_cCreatureData.m_eBumpState = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_PerceptionRange")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		public TwoDAReference PerceptionRange
		{
			get
			{
				return m_cCreatureData.PerceptionRange;
			}
			set
			{
				m_cCreatureData.PerceptionRange = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_AlwaysPerceivable")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		public bool AlwaysPerceivable
		{
			get
			{
				return m_cCreatureData.AlwaysPerceivable;
			}
			set
			{
				m_cCreatureData.AlwaysPerceivable = value;
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_Disarmable")]
		public bool Disarmable
		{
			get
			{
				return m_cCreatureData.Disarmable;
			}
			set
			{
				m_cCreatureData.Disarmable = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Conversation")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		public bool ConversationInterruptible
		{
			get
			{
				return m_cCreatureData.ConversationInterruptible;
			}
			set
			{
				m_cCreatureData.ConversationInterruptible = value;
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_CanTalkToNonPlayerOwnedCreatures")]
		public bool CanTalkToNonPlayerOwnedCreatures
		{
			get
			{
				return m_cCreatureData.CanTalkToNonPlayerOwnedCreatures;
			}
			set
			{
				m_cCreatureData.CanTalkToNonPlayerOwnedCreatures = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_WalkRate")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		public TwoDAReference WalkRate
		{
			get
			{
				return m_cCreatureData.WalkRate;
			}
			set
			{
				m_cCreatureData.WalkRate = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_FirstName")]
		[RefreshProperties(RefreshProperties.All)]
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		public OEIExoLocString FirstName
		{
			get
			{
				return m_cCreatureData.FirstName;
			}
			set
			{
				m_cCreatureData.FirstName = value;
				if (ClassificationChanged != null)
				{
					ClassificationChanged(this, EventArgs.Empty);
				}
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_LastName")]
		public OEIExoLocString LastName
		{
			get
			{
				return m_cCreatureData.LastName;
			}
			set
			{
				m_cCreatureData.LastName = value;
				if (ClassificationChanged != null)
				{
					ClassificationChanged(this, EventArgs.Empty);
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tag")]
		public string Tag
		{
			get
			{
				return m_cObjectData.Tag;
			}
			set
			{
				// The old tag is captured before it is overwritten so that NameChanged receives
				// both values. Name and VersionControlName return the tag, so this is the
				// template's rename path. NameChanged fires before ClassificationChanged.
				string tag = m_cObjectData.Tag;
				m_cObjectData.Tag = value;
				if (NameChanged != null)
				{
					NameChanged(this, new NameChangedEventArgs(this, tag, value));
				}
				if (ClassificationChanged != null)
				{
					ClassificationChanged(this, EventArgs.Empty);
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_ConjureSoundTag")]
		public string ConjureSoundTag
		{
			get
			{
				return m_cCreatureData.ConjureSoundTag;
			}
			set
			{
				m_cCreatureData.ConjureSoundTag = value;
			}
		}

		/// <summary>
		/// Name is the tag itself, not the localized first name, and it has no setter of its own.
		/// </summary>
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Name")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[Browsable(false)]
		public string Name => m_cObjectData.Tag;

		[TypeConverter(typeof(NWN2FactionTypeConverter))]
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_OnUserDefined")]
		[Editor(typeof(NWN2FactionUITypeEditor), typeof(UITypeEditor))]
		public ushort FactionID
		{
			get
			{
				return m_cCreatureData.FactionID;
			}
			set
			{
				m_cCreatureData.FactionID = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2CreatureTemplate_Conversation")]
		[ResourceEntry(new string[] { "DLG" })]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		public IResourceEntry Conversation
		{
			get
			{
				return m_cCreatureData.Conversation;
			}
			set
			{
				m_cCreatureData.Conversation = value;
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LocalizedDescription")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		public OEIExoLocString LocalizedDescription
		{
			get
			{
				return m_cObjectData.LocalizedDescription;
			}
			set
			{
				m_cObjectData.LocalizedDescription = value;
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Classification")]
		public string Classification
		{
			get
			{
				return m_cObjectData.Classification;
			}
			set
			{
				m_cObjectData.Classification = value;
				if (ClassificationChanged != null)
				{
					ClassificationChanged(this, EventArgs.Empty);
				}
			}
		}

		public NWN2CreatureTemplate()
		{
			// Handlers are attached first, to the data blocks created by the field initializers.
			// The defaults follow: perception-range row 11, one current hit point, and a single
			// class entry at level 1.
			InitCtorData();
			NWN2ClassInfo item = new NWN2ClassInfo
			{
				Level = 1
			};
			PerceptionRange.Row = 11;
			CurrentHitPoints = 1;
			Classes.Add(item);
		}

		/// <summary>
		/// This only wraps AddTemplateEventHandlers. Calling it again on the same data blocks
		/// subscribes every handler a second time, so each change would then raise its events
		/// twice.
		/// </summary>
		public void InitCtorData()
		{
			AddTemplateEventHandlers();
		}

		public virtual void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// Each block writes its own fields into the same struct, in a fixed order.
			// LoadEverythingFromGFFStruct reads them back in the same order. The blueprint flag is
			// passed only to the object and creature blocks.
			m_cObjectData.SaveIntoGFFStruct(cStruct, bIsBlueprint, "LocName");
			m_cCreatureData.SaveIntoGFFStruct(cStruct, bIsBlueprint);
			m_cTintData.SaveIntoGFFStruct(cStruct);
			m_cArmorAccessoryData.SaveIntoStruct(cStruct);
			m_cScalableData.SaveIntoStruct(cStruct);
			m_cScrollData.SaveIntoGFFStruct(cStruct);
		}

		public virtual void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// The loads mirror the save order. The object data also receives ResourceType.
			// ProcessAfterLoad runs last with the same blueprint flag.
			m_cObjectData.LoadFromGFFStruct(cStruct, bIsBlueprint, ResourceType, "LocName");
			m_cCreatureData.LoadFromGFFStruct(cStruct, bIsBlueprint);
			m_cTintData.LoadFromGFFStruct(cStruct);
			m_cArmorAccessoryData.LoadFromStruct(cStruct);
			m_cScalableData.LoadFromStruct(cStruct);
			m_cScrollData.LoadFromGFFStruct(cStruct);
			ProcessAfterLoad(bIsBlueprint);
		}

		public void CopyFromTemplate(INWN2Template cTemplate)
		{
			// The pattern test fails for null as well as for other template kinds, so both throw.
			if (!(cTemplate is NWN2CreatureTemplate source))
			{
				throw new Exception("Tried to copy from an invalid template");
			}
			// Each block is replaced by CommonUtils.SerializationClone of the source's block. The
			// static events are not part of any block, so listeners stay as they are.
			m_cObjectData = (NWN2ObjectTemplateData)CommonUtils.SerializationClone(source.m_cObjectData);
			m_cCreatureData = (NWN2CreatureTemplateData)CommonUtils.SerializationClone(source.m_cCreatureData);
			m_cTintData = (NWN2TintableObjectData)CommonUtils.SerializationClone(source.m_cTintData);
			m_cArmorAccessoryData = (NWN2ArmorAccessorySetData)CommonUtils.SerializationClone(source.m_cArmorAccessoryData);
			m_cScalableData = (NWN2ScalableObjectData)CommonUtils.SerializationClone(source.m_cScalableData);
			m_cScrollData = (NWN2UVScrollableObjectData)CommonUtils.SerializationClone(source.m_cScrollData);
			// The handlers must be attached again because the block objects are now new ones; the
			// constructor's subscriptions are still on the blocks that were replaced.
			AddTemplateEventHandlers();
		}

		public void BeginAppearanceUpdate()
		{
			// The flag is a single boolean and not a counter. After Begin, Begin, End, updates are
			// enabled again after the first End.
			m_bUpdateAppearance = false;
		}

		public void EndAppearanceUpdate()
		{
			// The flag is cleared first, then one All event is raised. Listeners that skipped work
			// while the flag was false can rebuild everything at once.
			m_bUpdateAppearance = true;
			if (AppearanceChanged != null)
			{
				AppearanceChanged(this, AppearanceChangeType.All);
			}
		}

		public bool CanUpdateAppearance()
		{
			return m_bUpdateAppearance;
		}

		public ResourceEntryCollection GetResourcesToExport()
		{
			// A new empty collection is returned on every call. GetResourcesToVersionControl
			// returns the same empty result.
			return new ResourceEntryCollection();
		}

		public ResourceEntryCollection GetResourcesToVersionControl()
		{
			return GetResourcesToExport();
		}

		public ResourceEntryCollection GetResourceDependencies()
		{
			ResourceEntryCollection resourceEntryCollection = new ResourceEntryCollection();
			// The result is a fresh collection with the basic template dependencies merged in, so
			// callers may change it freely.
			resourceEntryCollection.Merge(NWN2TemplateUtils.GetBasicDependencies(this));
			return resourceEntryCollection;
		}

		/// <summary>
		/// Subscribed to the body, head and hair tint sets, so it runs for any of them. It raises
		/// Tint and then always re-copies the body's Color2 and Color3 into the armor base tint and
		/// the chest's base tint, even when only the head or hair changed.
		/// </summary>
		private void HandleTintChanged(object sender, EventArgs e)
		{
			if (AppearanceChanged != null)
			{
				AppearanceChanged(this, AppearanceChangeType.Tint);
			}
			// The base-tint handler is detached for the copy. Otherwise HandleBaseTintChanged
			// would write the same colours back through TintArmor1 and TintArmor2.
			m_cArmorAccessoryData.BaseTint.TintChanged -= HandleBaseTintChanged;
			m_cArmorAccessoryData.BaseTint.Color2 = m_cTintData.Tint.Color2;
			m_cArmorAccessoryData.BaseTint.Color3 = m_cTintData.Tint.Color3;
			if (m_cArmorAccessoryData.Chest != null)
			{
				m_cArmorAccessoryData.Chest.BaseTint.Color2 = m_cTintData.Tint.Color2;
				m_cArmorAccessoryData.Chest.BaseTint.Color3 = m_cTintData.Tint.Color3;
			}
			m_cArmorAccessoryData.BaseTint.TintChanged += HandleBaseTintChanged;
		}

		public void CopyArmorFrom(INWN2ArmorAccessorySet cSet)
		{
			m_cArmorAccessoryData.CopyArmorFrom(cSet);
		}

		/// <summary>
		/// Tint changes reported by the armor set are pulled into the body tint by
		/// HandleBaseTintChanged. Every other change type is re-raised as AppearanceChanged with
		/// the same type.
		/// </summary>
		private void HandleArmorChanged(object sender, AppearanceChangeEventArgs args)
		{
			if (args.ChangeType == AppearanceChangeType.Tint)
			{
				HandleBaseTintChanged(sender, args);
			}
			else if (AppearanceChanged != null)
			{
				AppearanceChanged(this, args.ChangeType);
			}
		}

		/// <summary>
		/// This is the reverse direction of HandleTintChanged. With HandleTintChanged detached, the
		/// armor base colours go through the TintArmor1 and TintArmor2 setters. Each setter raises
		/// Tint and then rewrites the base tint with this handler detached, so the round trip stops
		/// after one step.
		/// </summary>
		private void HandleBaseTintChanged(object sender, EventArgs e)
		{
			if (m_cTintData.Tint != null)
			{
				m_cTintData.Tint.TintChanged -= HandleTintChanged;
			}
			// For example, if the armor base Color2 becomes red, TintArmor1 sets the body Color2
			// to red, raises Tint, and writes red back to the base tint without re-entering here.
			TintArmor1 = m_cArmorAccessoryData.BaseTint.Color2;
			TintArmor2 = m_cArmorAccessoryData.BaseTint.Color3;
			if (m_cTintData.Tint != null)
			{
				m_cTintData.Tint.TintChanged += HandleTintChanged;
			}
		}

		public string GetModelPartPrefix(string sUserString)
		{
			// The caller picks the appearance-table column by name, and the cell at this
			// creature's appearance row has each '?' replaced with F for Female and M otherwise.
			// Unlike AccessoryPrefix, it does not check for a missing table or column.
			return TwoDAManager.Instance.Get("appearance")[sUserString][AppearanceType.Row].Replace('?', (Gender == CreatureGender.Female) ? 'F' : 'M');
		}

		private void HandleUVScrollChanged(object sender, EventArgs e)
		{
			if (AppearanceChanged != null)
			{
				AppearanceChanged(this, AppearanceChangeType.UVScroll);
			}
		}

		/// <summary>
		/// The score is read back through the int properties and narrowed to a byte. Attributes
		/// outside the six listed return 0.
		/// </summary>
		public byte GetAttribute(ATTRIBUTE eAttribute)
		{
			switch (eAttribute)
			{
			case ATTRIBUTE.STRENGTH:
				return Convert.ToByte(Strength);
			case ATTRIBUTE.DEXTERITY:
				return Convert.ToByte(Dexterity);
			case ATTRIBUTE.CONSTITUTION:
				return Convert.ToByte(Constitution);
			case ATTRIBUTE.INTELLIGENCE:
				return Convert.ToByte(Intelligence);
			case ATTRIBUTE.WISDOM:
				return Convert.ToByte(Wisdom);
			case ATTRIBUTE.CHARISMA:
				return Convert.ToByte(Charisma);
			default:
				return 0;
			}
		}

		/// <summary>
		/// The value passes through the int property setters, so the grid's 0 to 200 limit is not
		/// applied. Attributes outside the six listed are ignored.
		/// </summary>
		public void SetAttribute(ATTRIBUTE eAttribute, byte uValue)
		{
			switch (eAttribute)
			{
			case ATTRIBUTE.STRENGTH:
				Strength = uValue;
				break;
			case ATTRIBUTE.DEXTERITY:
				Dexterity = uValue;
				break;
			case ATTRIBUTE.CONSTITUTION:
				Constitution = uValue;
				break;
			case ATTRIBUTE.INTELLIGENCE:
				Intelligence = uValue;
				break;
			case ATTRIBUTE.WISDOM:
				Wisdom = uValue;
				break;
			case ATTRIBUTE.CHARISMA:
				Charisma = uValue;
				break;
			}
		}

		/// <summary>
		/// Saving throws other than the three listed return 0, and the setter below ignores them.
		/// </summary>
		public short GetSavingThrowBonus(SAVING_THROW SavingThrow)
		{
			switch (SavingThrow)
			{
			case SAVING_THROW.SAVING_THROW_FORTITUDE:
				return FortitudeSaveBonus;
			case SAVING_THROW.SAVING_THROW_REFLEX:
				return ReflexSaveBonus;
			case SAVING_THROW.SAVING_THROW_WILL:
				return WillSaveBonus;
			default:
				return 0;
			}
		}

		public void SetSavingThrowBonus(SAVING_THROW SavingThrow, short nValue)
		{
			switch (SavingThrow)
			{
			case SAVING_THROW.SAVING_THROW_FORTITUDE:
				FortitudeSaveBonus = nValue;
				break;
			case SAVING_THROW.SAVING_THROW_REFLEX:
				ReflexSaveBonus = nValue;
				break;
			case SAVING_THROW.SAVING_THROW_WILL:
				WillSaveBonus = nValue;
				break;
			}
		}

		/// <summary>
		/// A null accessory is ignored. A non-null one has HandleAccessoryChanged combined into its
		/// Changed delegate.
		/// </summary>
		private void AddArmorAccessoryHandler(NWN2ArmorAccessory cAccessory)
		{
			if (cAccessory != null)
			{
				cAccessory.Changed = (EventHandler<AppearanceChangeEventArgs>)Delegate.Combine(cAccessory.Changed, new EventHandler<AppearanceChangeEventArgs>(HandleAccessoryChanged));
			}
		}

		private void RemoveArmorAccessoryHandler(NWN2ArmorAccessory cAccessory)
		{
			if (cAccessory != null)
			{
				// Delegate.Remove matches delegates by target and method, so the new delegate
				// instance created here still removes the one added earlier. If the handler was
				// added twice, only the last copy is removed.
				cAccessory.Changed = (EventHandler<AppearanceChangeEventArgs>)Delegate.Remove(cAccessory.Changed, new EventHandler<AppearanceChangeEventArgs>(HandleAccessoryChanged));
			}
		}

		/// <summary>
		/// The accessory's own change type is ignored, and every accessory change is reported as
		/// Appearance.
		/// </summary>
		private void HandleAccessoryChanged(object sender, AppearanceChangeEventArgs e)
		{
			if (AppearanceChanged != null)
			{
				AppearanceChanged(this, AppearanceChangeType.Appearance);
			}
		}

		public static int ConvertEquipmentSlotToIndex(InventorySlot eSlot)
		{
			// Returns the index of the lowest set bit, checking at most 18 positions. A slot value
			// of 8 (binary 1000) shifts three times and returns 3, and a value of 6 returns 1.
			int slotBits = (int)eSlot;
			int index = 0;
			while ((slotBits & 1) == 0 && index < 18)
			{
				slotBits >>= 1;
				index++;
			}
			// When no bit is set within the first 18, the loop stops at 18 and 0 is returned. This
			// result is the same as for bit 0, so callers cannot tell the two apart.
			if (index >= 18)
			{
				return 0;
			}
			return index;
		}

		public static InventorySlot ConvertIndexToEquipmentSlot(int iIndex)
		{
			// This is the inverse of ConvertEquipmentSlotToIndex, so index 3 gives slot value 8.
			// Indexes of 18 or more throw. Negative indexes are not checked: C# masks an int shift
			// count to its low five bits, so -1 shifts by 31.
			if (iIndex >= 18)
			{
				throw new Exception("Invalid equipment slot");
			}
			return (InventorySlot)(1 << iIndex);
		}

		private void AddTemplateEventHandlers()
		{
			// The body, head and hair tint sets and the UV-scroll set must all exist when this
			// runs; each of them is dereferenced.
			m_cTintData.Tint.TintChanged += HandleTintChanged;
			m_cCreatureData.HeadTint.TintChanged += HandleTintChanged;
			m_cCreatureData.HairTint.TintChanged += HandleTintChanged;
			m_cScrollData.UVScroll.UVScrollChanged += HandleUVScrollChanged;
			// Two links are made to the armor set: its Changed delegate forwards armor edits, and
			// its base tint feeds colours back into the body tint.
			m_cArmorAccessoryData.Changed = (EventHandler<AppearanceChangeEventArgs>)Delegate.Combine(m_cArmorAccessoryData.Changed, new EventHandler<AppearanceChangeEventArgs>(HandleArmorChanged));
			m_cArmorAccessoryData.BaseTint.TintChanged += HandleBaseTintChanged;
		}

		public NWN2_CreatureStatsCore GetStatsCore()
		{
			// Each call returns a disposable object. The callers in this class wrap it in using,
			// and other callers should dispose it too.
			return m_cCreatureData.GetStatsCore();
		}

		public int LookupCreatureSize()
		{
			// Medium is the fallback when the appearance table or its SIZECATEGORY column is
			// missing.
			int size = NWN2RulesLib.NWCREATURE_SIZE_MEDIUM;
			TwoDAFile twoDAFile = TwoDAManager.Instance.Get("appearance");
			if (twoDAFile != null)
			{
				TwoDAColumn twoDAColumn = twoDAFile["SIZECATEGORY"];
				if (twoDAColumn != null)
				{
					// The cell is parsed with invariant culture. A cell that is not an integer
					// makes int.Parse throw FormatException rather than fall back to medium.
					size = int.Parse(twoDAColumn[AppearanceType.Row], NumberFormatInfo.InvariantInfo);
				}
			}
			return size;
		}

		public uint CalcTotalInventoryValueGP()
		{
			uint total = 0u;
			// The loop walks positions 0 to Count-1 and turns each into a slot value. A collection
			// longer than 18 entries therefore throws when it reaches index 18. Costs are summed
			// as uint.
			for (int i = 0; i < EquippedItems.Count; i++)
			{
				InventorySlot inventorySlot = ConvertIndexToEquipmentSlot(i);
				NWN2ItemTemplate itemTemplate = GetItemTemplateAtSlot(inventorySlot);
				if (itemTemplate != null)
				{
					total += itemTemplate.Cost;
				}
			}
			return total;
		}

		public bool CanUseMonkAttacks()
		{
			// The stats core is disposed when the block exits, including on the early returns.
			using (NWN2_CreatureStatsCore statsCore = GetStatsCore())
			{
				// Creatures without the monk class fail at once. The equipment checks below run
				// only for monks.
				if (statsCore.GetHasClass(CNWClass.CCLASS_MONK) == NWN2RulesLib.FALSE)
				{
					return false;
				}
				NWN2ItemTemplate rightHandItem = GetItemTemplateAtSlot(InventorySlot.RIGHTHAND);
				NWN2ItemTemplate leftHandItem = GetItemTemplateAtSlot(InventorySlot.LEFTHAND);
				NWN2ItemTemplate chestItem = GetItemTemplateAtSlot(InventorySlot.CHEST);
				// A chest item whose base type is armor rules monk attacks out. An empty chest
				// slot, or a non-armor chest item, passes.
				if (chestItem != null && chestItem.IsBaseTypeArmor())
				{
					return false;
				}
				// Each hand passes if it is empty or holds a valid monk weapon. An invalid item in
				// either hand fails the check.
				if (leftHandItem != null && leftHandItem.GetCNWItem().IsBaseTypeValidMonkWeapon() == NWN2RulesLib.FALSE)
				{
					return false;
				}
				if (rightHandItem != null && rightHandItem.GetCNWItem().IsBaseTypeValidMonkWeapon() == NWN2RulesLib.FALSE)
				{
					return false;
				}
			}
			return true;
		}

		public NWN2ItemTemplate GetItemTemplateAtSlot(InventorySlot eSlot)
		{
			NWN2ItemTemplate result = null;
			NWN2EquipmentSlot equipmentSlot = EquippedItems[eSlot];
			// Empty slots, missing items and items flagged invalid all yield null.
			if (equipmentSlot != null && equipmentSlot.Item != null && equipmentSlot.Item.ValidItem)
			{
				if (equipmentSlot.Item is NWN2BlueprintInventoryItem blueprintItem)
				{
					INWN2Blueprint blueprint = null;
					// Blueprint items are resolved by ResRef through the global item blueprints. A
					// missing entry, or one that is not an item blueprint, yields null.
					blueprint = NWN2GlobalBlueprintManager.Instance.Items[blueprintItem.Item.ResRef];
					if (blueprint != null && blueprint is NWN2ItemBlueprint)
					{
						result = blueprint as NWN2ItemBlueprint;
					}
				}
				else if (equipmentSlot.Item is NWN2InstanceInventoryItem instanceItem)
				{
					// Instance items carry their own template, which is returned directly.
					result = instanceItem.Item;
				}
			}
			return result;
		}

		public int CalculateEquipmentACModifiers()
		{
			int count = EquippedItems.Count;
			int total = 0;
			for (int i = 0; i < count; i++)
			{
				InventorySlot inventorySlot = ConvertIndexToEquipmentSlot(i);
				NWN2ItemTemplate itemTemplate = GetItemTemplateAtSlot(inventorySlot);
				if (itemTemplate != null)
				{
					bool bIsEquippedInOffhand = false;
					bool bApplyRestrictions = true;
					// Shields count as off-hand wherever they are equipped, and so does anything
					// in the left hand. Restrictions are always applied.
					if (itemTemplate.IsBaseTypeShield() || inventorySlot == InventorySlot.LEFTHAND)
					{
						bIsEquippedInOffhand = true;
					}
					total += itemTemplate.CalculateACModifiers(bIsEquippedInOffhand, bApplyRestrictions);
				}
			}
			return total;
		}

		public void AddFeat(ushort nFeatID, bool bAddPrereqs)
		{
			TwoDAReference featReference = new TwoDAReference("feat", "FEAT", true, nFeatID);
			if (featReference == null)
			{
				return;
			}
			// HasFeat keeps the list free of duplicate rows. Prerequisites are still walked even
			// when the feat was already present.
			if (!HasFeat(nFeatID))
			{
				Feats.Add(featReference);
			}
			if (bAddPrereqs)
			{
				// Prerequisites are added recursively, each with its own prerequisites. If feat A
				// needs B and B needs C, then AddFeat(A, true) adds A, then B, then C.
				// Prerequisite IDs that the rules report as invalid are skipped.
				CNWRules rules = NWN2RulesMgr.GetRules();
				using (CNWFeat feat = rules.GetFeat(nFeatID))
				{
					if (feat != null)
					{
						if (rules.GetIsFeatValid(feat.GetFirstPrereqFeat()) == NWN2RulesLib.TRUE)
						{
							AddFeat(feat.GetFirstPrereqFeat(), bAddPrereqs: true);
						}
						if (rules.GetIsFeatValid(feat.GetSecondPrereqFeat()) == NWN2RulesLib.TRUE)
						{
							AddFeat(feat.GetSecondPrereqFeat(), bAddPrereqs: true);
						}
					}
				}
			}
		}

		public void RemoveFeat(ushort nFeatID)
		{
			// The loop runs backwards so that RemoveAt does not shift an unvisited entry into the
			// current index. Every entry with the row is removed, duplicates included.
			for (int i = Feats.Count - 1; i >= 0; i--)
			{
				if (Feats[i].Row == nFeatID)
				{
					Feats.RemoveAt(i);
				}
			}
		}

		public bool HasFeat(ushort nFeatID)
		{
			for (int i = 0; i < Feats.Count; i++)
			{
				if (Feats[i].Row == nFeatID)
				{
					return true;
				}
			}
			return false;
		}

		public void AddGrantedFeats(bool bGrantRace, bool bGrantClass)
		{
			// The subrace comes from the stats core and is disposed at the end of the method. It
			// is used only when bGrantRace is set.
			using (NWN2_CreatureStatsCore statsCore = GetStatsCore())
			{
				CNWRules rules = NWN2RulesMgr.GetRules();
				using CNWSubRace subRace = rules.GetSubRace(statsCore.GetSubRace());
				bool bAddPrereqs = true;
				ushort numFeats = rules.GetNumFeats();
				for (ushort featID = 0; featID < numFeats; featID++)
				{
					using CNWFeat feat = rules.GetFeat(featID);
					// Invalid feats and feats the creature already has are skipped. A feat added
					// earlier in this loop, including one added as a prerequisite, is therefore
					// not added again.
					if (feat == null || feat.GetIsValidFeat() == NWN2RulesLib.FALSE || HasFeat(featID))
					{
						continue;
					}
					// A race grant wins: once the subrace grants the feat at first level, the
					// class check is skipped for it.
					if (bGrantRace && subRace != null && subRace.IsFirstLevelGrantedFeat(featID) == NWN2RulesLib.TRUE)
					{
						AddFeat(featID, bAddPrereqs);
						continue;
					}
					if (!bGrantClass)
					{
						continue;
					}
					for (byte classIndex = 0; classIndex < statsCore.GetNumClasses(); classIndex = (byte)(classIndex + 1))
					{
						using CNWClass creatureClass = rules.GetClass(statsCore.GetClass(classIndex));
						if (creatureClass != null)
						{
							// A class grants the feat when the creature's level in that class has
							// reached the granted level. At class level 3, a feat granted at level
							// 2 is added, while one granted at level 5 is not. Several granting
							// classes lead to one entry, because AddFeat checks HasFeat.
							byte levelGranted = creatureClass.GetLevelGranted(featID);
							if (statsCore.GetClassLevel(classIndex) >= levelGranted)
							{
								AddFeat(featID, bAddPrereqs);
							}
						}
					}
				}
			}
		}

		public void GetHasSpell(int nMultiClass, int nSpellLevel, int nSpellID, out bool bKnown, out int nMemorizations)
		{
			bKnown = false;
			nMemorizations = 0;
			// With a class index or spell level out of range, the outputs stay false and 0.
			if (nMultiClass >= Classes.Count || nSpellLevel >= NWN2RulesLib.CNWSPELL_NUM_LEVELS)
			{
				return;
			}
			// Known status stops at the first match, while memorizations count every copy in the
			// memorized list. For example, two copies of a spell in the memorized list give 2.
			foreach (NWN2SpellInfo knownSpell in Classes[nMultiClass].KnownSpells[nSpellLevel])
			{
				if (knownSpell.Spell.Row == nSpellID)
				{
					bKnown = true;
					break;
				}
			}
			foreach (NWN2SpellInfo memorizedSpell in Classes[nMultiClass].MemorizedSpells[nSpellLevel])
			{
				if (memorizedSpell.Spell.Row == nSpellID)
				{
					nMemorizations++;
				}
			}
		}

		/// <summary>
		/// Every Tag is set to null so that a new series of GetHasSpecialAbility calls starts with
		/// no entries claimed. That method treats any non-null Tag as claimed.
		/// </summary>
		public void ClearSpecialAbilityTags()
		{
			for (int i = 0; i < SpecialAbilities.Count; i++)
			{
				SpecialAbilities[i].Tag = null;
			}
		}

		/// <summary>
		/// Groups special abilities with the given spell row. The first untagged match is returned
		/// as the representative. Later matches with the same spell flags and caster level, its own
		/// repeats too, raise the count and are tagged, so a later call skips them. Example: three
		/// entries for row 5, where the third has a different caster level. The first call returns
		/// the first entry with a count of 2; the next call returns the third with a count of 1. The
		/// count starts at 1 even when nothing matches and null is returned.
		/// </summary>
		public NWN2SpecialAbilityInfo GetHasSpecialAbility(int SpellRow, out int nMemorizations)
		{
			nMemorizations = 1;
			NWN2SpecialAbilityInfo firstOccurrence = null;
			foreach (NWN2SpecialAbilityInfo specialAbility in SpecialAbilities)
			{
				if (specialAbility.Spell.Row != SpellRow)
				{
					continue;
				}
				if (firstOccurrence == null && specialAbility.Tag == null)
				{
					firstOccurrence = specialAbility;
					firstOccurrence.Tag = true;
				}
				else if (firstOccurrence != null && specialAbility.SpellFlags == firstOccurrence.SpellFlags && specialAbility.CasterLevel == firstOccurrence.CasterLevel)
				{
					nMemorizations++;
					specialAbility.Tag = true;
				}
			}
			return firstOccurrence;
		}

		/// <summary>
		/// Returns the first known spell with the row, searching class by class and level by level.
		/// Memorized lists are not searched.
		/// </summary>
		public NWN2SpellInfo GetSpell(int nSpellRow)
		{
			for (int i = 0; i < Classes.Count; i++)
			{
				for (int j = 0; j < Classes[i].KnownSpells.Length; j++)
				{
					foreach (NWN2SpellInfo item in Classes[i].KnownSpells[j])
					{
						if (item.Spell.Row == nSpellRow)
						{
							return item;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Like GetSpell, but it collects every known entry with the row across all classes and
		/// levels, in the same order.
		/// </summary>
		public List<NWN2SpellInfo> GetSpells(int nSpellRow)
		{
			List<NWN2SpellInfo> list = new List<NWN2SpellInfo>();
			for (int i = 0; i < Classes.Count; i++)
			{
				for (int j = 0; j < Classes[i].KnownSpells.Length; j++)
				{
					foreach (NWN2SpellInfo item in Classes[i].KnownSpells[j])
					{
						if (item.Spell.Row == nSpellRow)
						{
							list.Add(item);
						}
					}
				}
			}
			return list;
		}

		public void AddSpell(int nMultiClass, int nSpellLevel, uint nSpellID, bool bAddToKnown, bool bAddToMemorized)
		{
			CNWRules rules = NWN2RulesMgr.GetRules();
			// Requests with an out-of-range class index or spell level, or a spell the rules call
			// invalid, are dropped without a message.
			if (nMultiClass >= Classes.Count || nSpellLevel >= NWN2RulesLib.CNWSPELL_NUM_LEVELS || rules.GetIsSpellValid(nSpellID) == NWN2RulesLib.FALSE)
			{
				return;
			}
			NWN2SpellInfo spellInfo = new NWN2SpellInfo();
			spellInfo.Spell = new TwoDAReference("spells", "name", true, (int)nSpellID);
			// The same new info object goes into both lists, so the known and memorized entries
			// share one instance. Each call with bAddToMemorized adds another memorization, with
			// no duplicate check.
			if (bAddToKnown && !Classes[nMultiClass].KnownSpells[nSpellLevel].Contains(spellInfo))
			{
				Classes[nMultiClass].KnownSpells[nSpellLevel].Add(spellInfo);
			}
			if (bAddToMemorized)
			{
				Classes[nMultiClass].MemorizedSpells[nSpellLevel].Add(spellInfo);
			}
		}

		public void AddSpell(int nMultiClass, int nSpellLevel, NWN2SpellInfo cSpellInfo, int nMemorizations)
		{
			// byte.MaxValue as the level means there is no level, and nothing is added. No other
			// index check is done here.
			if (nSpellLevel == byte.MaxValue)
			{
				return;
			}
			// The known check covers the whole creature through CreatureHasSpell. A spell already
			// known by another class is therefore not added to this class's known list, but its
			// memorizations are still added.
			if (!CreatureHasSpell(cSpellInfo))
			{
				Classes[nMultiClass].KnownSpells[nSpellLevel].Add(cSpellInfo);
			}
			// The same instance is added nMemorizations times, so a count of 3 puts three
			// references to cSpellInfo in the memorized list.
			for (int i = 0; i < nMemorizations; i++)
			{
				Classes[nMultiClass].MemorizedSpells[nSpellLevel].Add(cSpellInfo);
			}
		}

		/// <summary>
		/// A match needs the same spell row, metamagic and spell flags. The search looks only at
		/// known spells, in every class.
		/// </summary>
		public bool CreatureHasSpell(NWN2SpellInfo cSpell)
		{
			List<NWN2SpellInfo> spells = GetSpells(cSpell.Spell.Row);
			for (int i = 0; i < spells.Count; i++)
			{
				if (spells[i].Metamagic == cSpell.Metamagic && spells[i].SpellFlags == cSpell.SpellFlags)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Known and memorized lists are emptied for every class and level, but the class entries
		/// themselves remain.
		/// </summary>
		public void ClearSpells()
		{
			foreach (NWN2ClassInfo classInfo in Classes)
			{
				NWN2SpellCollection[] knownSpells = classInfo.KnownSpells;
				foreach (NWN2SpellCollection spellCollection in knownSpells)
				{
					spellCollection.Clear();
				}
				NWN2SpellCollection[] memorizedSpells = classInfo.MemorizedSpells;
				for (int j = 0; j < memorizedSpells.Length; j++)
				{
					memorizedSpells[j].Clear();
				}
			}
		}

		public void ResetFromPackage()
		{
			CNWRules rules = NWN2RulesMgr.GetRules();
			using (NWN2_CreatureStatsCore statsCore = GetStatsCore())
			{
				// The package object from GetClassPackage is held for this block and disposed
				// afterwards.
				using (rules.GetClassPackage(statsCore.GetStartingPackage()))
				{
					// The stats core is reset from its starting package first. The results are
					// then copied into this template: feats, then skill ranks, then spells.
					statsCore.ResetFromStartingPackage();
					Feats.Clear();
					for (ushort featIndex = 0; featIndex < statsCore.GetNumberFeats(); featIndex++)
					{
						ushort nFeatID = statsCore.GetFeat(featIndex);
						// Feats are rebuilt exactly from the stats core's list, with no
						// prerequisites added.
						AddFeat(nFeatID, bAddPrereqs: false);
					}
					for (byte skillIndex = 0; skillIndex < Skills.Count; skillIndex++)
					{
						byte skillRow = Skills[skillIndex].Skill.RowByte;
						sbyte skillRank = statsCore.GetSkillRank(skillRow);
						// Ranks are matched by each skill's row. A negative sbyte rank wraps when
						// cast to byte, so -1 is stored as 255.
						Skills[skillIndex].Rank = (byte)skillRank;
					}
					// byte.MaxValue selects every class for the spell reset.
					ResetSpellsFromPackage(byte.MaxValue);
				}
			}
		}

		public void ResetSpellsFromPackage(byte nForMulticlass)
		{
			CNWRules rules = NWN2RulesMgr.GetRules();
			using (NWN2_CreatureStatsCore statsCore = GetStatsCore())
			{
				// byte.MaxValue for nForMulticlass rebuilds every class; any other value rebuilds
				// only that class index. The first loop clears both spell lists at each level and
				// refills only the known list from the stats core.
				statsCore.ResetSpellsFromStartingPackage();
				for (byte classIndex = 0; classIndex < statsCore.GetNumClasses(); classIndex = (byte)(classIndex + 1))
				{
					if (nForMulticlass != byte.MaxValue && nForMulticlass != classIndex)
					{
						continue;
					}
					for (byte spellLevel = 0; spellLevel < NWN2RulesLib.CNWSPELL_NUM_LEVELS; spellLevel = (byte)(spellLevel + 1))
					{
						Classes[classIndex].KnownSpells[spellLevel].Clear();
						Classes[classIndex].MemorizedSpells[spellLevel].Clear();
						ushort numberKnownSpells = statsCore.GetNumberKnownSpells(classIndex, spellLevel);
						for (byte spellIndex = 0; spellIndex < numberKnownSpells; spellIndex = (byte)(spellIndex + 1))
						{
							uint nSpellID = statsCore.GetKnownSpell(classIndex, spellLevel, spellIndex);
							AddSpell(classIndex, spellLevel, nSpellID, bAddToKnown: true, bAddToMemorized: false);
						}
					}
				}
				// The second pass fills memorized spells, but only for classes below
				// CNUMMULTICLASS that cast spells and memorize them. Classes without a preferred
				// package, spell-preference table or SpellIndex column are skipped.
				for (byte multiClass = 0; multiClass < statsCore.GetNumClasses() && multiClass < NWN2RulesLib.CNUMMULTICLASS; multiClass = (byte)(multiClass + 1))
				{
					if (nForMulticlass != byte.MaxValue && nForMulticlass != multiClass)
					{
						continue;
					}
					using (CNWClass creatureClass = rules.GetClass(statsCore.GetClass(multiClass)))
					{
						if (creatureClass.IsSpellCasterClass() != 1 || creatureClass.GetHasMemorizedSpells() != 1)
						{
							continue;
						}
						using NWN2_ClassPackage classPackage = rules.GetClassPackage(statsCore.GetPreferredPackageForClass(statsCore.GetClass(multiClass)));
						if (classPackage == null)
						{
							continue;
						}
						TwoDAFile twoDAFile = TwoDAManager.Instance.Get(classPackage.GetSpellPref2DA());
						if (twoDAFile == null)
						{
							continue;
						}
						TwoDAColumn twoDAColumn = twoDAFile["SpellIndex"];
						if (twoDAColumn == null)
						{
							continue;
						}
						for (byte spellLevel = 0; spellLevel < NWN2RulesLib.SPELL_NUMBER_OF_LEVELS; spellLevel = (byte)(spellLevel + 1))
						{
							// The number of spells memorized at this level is capped by the
							// class's spells per day at its current class level.
							int maxSpells = statsCore.CalcMaxSpellsPerDayAtLevel(statsCore.GetClass(multiClass), statsCore.GetClassLevel(multiClass), spellLevel);
							int addedSpells = 0;
							bool addedAny;
							// Passes repeat until the cap is reached or a pass adds nothing. With
							// a cap of 4 and two known spells A and B, the first pass adds A and B
							// and the second adds them again, so each is memorized twice.
							do
							{
								addedAny = false;
								if (creatureClass.GetHasAllSpellsKnown() == 1)
								{
									// Classes that know all spells walk the preference table in
									// row order and take spells whose level for this class equals
									// the current level. With three such rows and a cap of 5, the
									// first pass adds 3 and the second adds the first two again.
									for (int row = 0; addedSpells < maxSpells && row < twoDAColumn.Count; row++)
									{
										uint spellID = uint.MaxValue;
										// A cell that fails to parse leaves spellID at
										// uint.MaxValue. That row is then used only if GetSpell
										// returns a spell for that ID.
										try
										{
											spellID = uint.Parse(twoDAColumn[row], NumberFormatInfo.InvariantInfo);
										}
										catch (Exception)
										{
											Console.WriteLine("replace this with TryParse()!");
										}
										CNWSpell spell = rules.GetSpell(spellID);
										if (spell != null && spell.GetSpellLevel((byte)creatureClass.GetClassID()) == spellLevel)
										{
											AddSpell(multiClass, spellLevel, spellID, bAddToKnown: true, bAddToMemorized: true);
											addedSpells++;
											addedAny = true;
										}
									}
									// Inside a do-while loop, continue jumps to the loop
									// condition, so the known-spell branch below is skipped for
									// all-known classes.
									continue;
								}
								// Other classes memorize their known spells from the stats core,
								// in order, until the cap is reached.
								int knownSpellCount = statsCore.GetNumberKnownSpells(multiClass, spellLevel);
								for (byte knownIndex = 0; addedSpells < maxSpells && knownIndex < knownSpellCount; knownIndex = (byte)(knownIndex + 1))
								{
									uint knownSpellID = statsCore.GetKnownSpell(multiClass, spellLevel, knownIndex);
									AddSpell(multiClass, spellLevel, knownSpellID, bAddToKnown: true, bAddToMemorized: true);
									addedSpells++;
									addedAny = true;
								}
							}
							while (addedAny && addedSpells < maxSpells);
						}
					}
				}
			}
		}

		/// <summary>
		/// Called last by LoadEverythingFromGFFStruct with the same blueprint flag. Its body is
		/// empty, so loading ends with the block loads.
		/// </summary>
		public void ProcessAfterLoad(bool bIsBlueprint)
		{
		}
	}
}
