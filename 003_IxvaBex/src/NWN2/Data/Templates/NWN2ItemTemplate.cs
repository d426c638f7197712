/*
 * Models an editable item template: every stored field lives in five data-holder objects, and the
 * public properties are thin pass-throughs, shown in a property grid, that also raise the static
 * ClassificationChanged and AppearanceChanged events when a naming or visual field changes. Save
 * and load walk the holders in a fixed order and include the armor accessory set only when the
 * base item is one of the armor-type entries. A group of private handlers keeps Color2 and Color3
 * of the item tint and of the armor set's base tint in step, detaching the opposite handler while
 * copying so the two never feed back into each other. Cost, stack size, AC modifiers and rules
 * objects are derived on demand from 2DA tables and the rules manager, keyed by the BaseItem and
 * ArmorRulesType rows.
 */
using System;
using DaltaVex.Utils;
using DaltaVex.IO.TwoDA;
using DaltaVex.IO.GFF;
using DaltaVex.IO;
using OEILocalization;
using System.ComponentModel;
using System.Drawing.Design;
using IxvaBex.Data;
using IxvaBex.NWN2.UI;
using IxvaBex.NWN2.Rules;

namespace IxvaBex.NWN2.Data.Templates
{
	/// <summary>
	/// The TwoDAIndirectEnabler attributes read the ModelType column of the row that BaseItem
	/// points at and tie each listed value to a set of properties. ModelType "2" appears in both of
	/// the first two attributes, so an item of that type gets ModelPart1, ModelPart2 and
	/// ModelPart3. "0" or "1" gets only ModelPart1, and "3" gets the armor and accessory
	/// properties.
	/// </summary>
	[TypeConverter(typeof(DaltaVex.Utils.GroupEnablerTypeConverter))]
	[TwoDAIndirectEnabler("BaseItem", "ModelType", true, new object[] { "0", "1", "2" }, new string[] { "ModelPart1" })]
	[TwoDAIndirectEnabler("BaseItem", "ModelType", true, new object[] { "2" }, new string[] { "ModelPart2", "ModelPart3" })]
	[TwoDAIndirectEnabler("BaseItem", "ModelType", true, new object[] { "3" }, new string[] { "ArmorRulesType", "Chest","HasHelm","Helm","HasBoots","Boots","HasGloves","Gloves","HasBelt","Belt","HasCloak","Cloak"})]
	[Serializable]
	public abstract class NWN2ItemTemplate : INWN2Template, INWN2Object, INWN2Exportable, INWN2ArmorAccessorySet, INWN2Tintable, INWN2ModelPartPrefixer, INWN2UVScrollable, IRunOnSerializationClone
	{
 	   // Both events are static, so one subscriber receives notifications from every item template
 	   // instance and must tell them apart by the sender argument.
 	   public static System.EventHandler ClassificationChanged;
 	   public static AppearanceChangedHandler AppearanceChanged;


		#region Protected Data

		// One calculator instance is shared by all templates, and the Cost getter calls it on
		// every read.
		static NWN2ItemCostCalculator ms_pCalculator = new NWN2ItemCostCalculator();

		// These are subtype rows, which LookupItemProperiesACMods compares with an item property's
		// Subtype.Row; that method checks only the natural, armour and shield values.
		private static readonly int NWSITEMPROPERTY_AC_DODGE = 0;
		private static readonly int NWSITEMPROPERTY_AC_NATURAL = 1;
		private static readonly int NWSITEMPROPERTY_AC_ARMOUR_BONUS = 2;
		private static readonly int NWSITEMPROPERTY_AC_SHIELD_BONUS = 3;
		private static readonly int NWSITEMPROPERTY_AC_DEFLECTION = 4;

		// Begin/EndAppearanceUpdate toggle this flag and CanUpdateAppearance reports it. None of
		// the property setters in this class check it before raising AppearanceChanged.
		bool m_bUpdateAppearance = true;

		//Data Storage Class Instances
		internal NWN2ObjectTemplateData m_cObjectData = new NWN2ObjectTemplateData();
		// All persistent state sits in these holders. CopyFromTemplate swaps in fresh clones of
		// each one, which is why the event handlers have to be attached again afterwards.
		internal NWN2ItemTemplateData m_cItemData = new NWN2ItemTemplateData();
		internal NWN2ArmorAccessorySetData m_cArmorAccessoryData = new NWN2ArmorAccessorySetData();
		internal NWN2TintableObjectData m_cTintData = new NWN2TintableObjectData();
		internal NWN2UVScrollableObjectData m_cScrollData = new NWN2UVScrollableObjectData();

		#endregion

		#region INWN2Object Members

		[Browsable(false)]
		public NWN2ObjectType ObjectType
		{
			get { return NWN2ObjectType.Item; }
		}

		// Name is simply the Tag, so any change made through Tag also changes Name and
		// VersionControlName.
		[Browsable(false)]
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		public string Name
		{
			get { return m_cObjectData.Tag; }
		}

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
		// Marked NonSerialized, so serialization clones and deserialized copies start with no
		// NameChanged subscribers.
		[NonSerialized]
		NameChangedEventHandler m_cNameChanged;
		#endregion

		#region External Properties

		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts"),
		OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Variables"),
		NWN2ExportableProperty(NWN2ExportablePropertyType.Variables)]
		public NWN2ScriptVarTable Variables
		{
			get { return m_cObjectData.Variables; }
			set { m_cObjectData.Variables = value; }
		}


		[OEICategory(typeof(IxvaBexResourceDummy), "Basics"),
		OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LocalizedName")]
		public OEIExoLocString LocalizedName
		{
			get { return m_cObjectData.LocalizedName; }
			set { m_cObjectData.LocalizedName = value;
				// A localized name edit raises ClassificationChanged, the same notification that
				// Tag and Classification edits raise.
				if (ClassificationChanged != null)
					ClassificationChanged(this, EventArgs.Empty);
				
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Basics"),		
		OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tag")]
		public string Tag
		{
			get { return m_cObjectData.Tag; }
			set
			{
				// The old tag is captured before it is overwritten so NameChangedEventArgs can
				// carry both the old and the new value. NameChanged fires before
				// ClassificationChanged.
				string sOldTag = m_cObjectData.Tag;
				m_cObjectData.Tag = value;
				if (NameChanged != null)
				{
					NameChanged(this, new NameChangedEventArgs(this, sOldTag, value));
				}
				if (ClassificationChanged != null)
					ClassificationChanged(this, EventArgs.Empty);
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[RefreshProperties(RefreshProperties.All)]		
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_BaseItem")]
		public DaltaVex.IO.TwoDA.TwoDAReference BaseItem
		{
			get { return m_cItemData.BaseItem; }
			set
			{
				// Changing the base item can change its ModelType and with it the set of enabled
				// property groups. That is why this raises the All change type and carries
				// RefreshProperties.All, which makes the grid re-query every property.
				m_cItemData.BaseItem = value;
				if (AppearanceChanged != null)
				   AppearanceChanged(this, AppearanceChangeType.All);
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[ReadOnly(true)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Cost")]
		public uint Cost
		{
			get 
			{ 
				// The cost is recomputed on every read and written back into m_cItemData.Cost, so
				// the stored field holds whatever the last read produced.
				m_cItemData.Cost = ms_pCalculator.GetItemCost(this);  
				return m_cItemData.Cost; 
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_AdditionalCost")]
		public int AdditionalCost
		{
			get { return m_cItemData.AdditionalCost; }
			set { m_cItemData.AdditionalCost = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Basics"),
		OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LocalizedDescription")]
		public OEIExoLocString LocalizedDescription
		{
			get { return m_cObjectData.LocalizedDescription; }
			set { m_cObjectData.LocalizedDescription = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Basics"),
	   OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Identified")]
		public bool Identified
		{
			get { return m_cItemData.Identified; }
			set { m_cItemData.Identified = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Basics"),
		 OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_LocalizedDescriptionIdentified")]
		public OEIExoLocString LocalizedDescriptionIdentified
		{
			get { return m_cItemData.LocalizedDescriptionIdentified; }
			set { m_cItemData.LocalizedDescriptionIdentified = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Basics"),
		OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Classification")]
		public string Classification
		{
			get { return m_cObjectData.Classification; }
			set { m_cObjectData.Classification = value;
				if (ClassificationChanged != null)
					ClassificationChanged(this, EventArgs.Empty);
			}
		}


		[Browsable(false)]
		public ushort ResourceType
		{
			get { return ObleLorTypes.GetResourceType("UTI"); }
		}

		//This name is needed for version control purposes. 
		[Browsable(false)]
		public string VersionControlName
		{
			get { return Name; }
		}
		#endregion

		#region External Behavior Properties

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]

		[RefreshProperties(RefreshProperties.All)]		
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Properties")]
		public NWN2ItemPropertyCollection Properties
		{
			get { return m_cItemData.Properties; }
			set { m_cItemData.Properties = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior"),
		OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_StackSize")]
		public ushort StackSize
		{
			get { return m_cItemData.StackSize; }
			set { m_cItemData.StackSize = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]	
		[ReadOnly(true)]
		[OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_StackSize")]
		public int MaximumStackSize
		{
			// Computed on each read from the Stacking column of baseitems for the current BaseItem
			// row; nothing is stored.
			get { return LookupMaximumStackSize(); }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[RefreshProperties(RefreshProperties.All)]
		[OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Charges")]
		public byte Charges
		{
			get { return m_cItemData.Charges; }
			set { m_cItemData.Charges = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_MaterialType")]
		public DaltaVex.IO.TwoDA.TwoDAReference Material
		{
			get { return m_cItemData.GMaterialType; }
			set { m_cItemData.GMaterialType = value; }
		}



		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior"),
		OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_DmgReductions")]
		public NWN2DmgReductionCollection DmgReductions
		{
			get { return m_cItemData.DmgReductions; }
			set { m_cItemData.DmgReductions = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior"),
		OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_ArmorRulesType")]
		public DaltaVex.IO.TwoDA.TwoDAReference ArmorRulesType
		{
			get { return m_cItemData.ArmorRulesType; }
			set { m_cItemData.ArmorRulesType = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior"),
		ReadOnly(true),
		OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_ArmorRulesInfo")]
		public string ArmorRulesInfo
		{
			get 
			{ 
				// Builds one line that describes the whole armor rules row, taken from whichever
				// 2DA ArmorRulesType names. For row 3 of a table with columns A and B it yields
				// "Row 3:  (A:x), (B:y), " with the trailing comma and space kept.
				string sInfo = "Row " + ArmorRulesType.Row.ToString() + ":  ";

				// Get the additional provided info
				TwoDAFile pInfo = TwoDAManager.Instance.Get(this.ArmorRulesType.TwoDAName);

				for (int i = 0; i < pInfo.Columns.Count; i++)
				{
					TwoDAColumn pColumnInfo = pInfo.Columns[i];
					sInfo += "(" + pColumnInfo.Title + ":" + pColumnInfo[ArmorRulesType.Row] + "), ";
				}

				return sInfo;
			}
			// The setter discards its value; the property is display-only and is also marked
			// ReadOnly.
			set { /* Cannot be set */ }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior"),
		OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template__Plot")]
		public bool Plot
		{
			get { return m_cItemData.Plot; }
			set { m_cItemData.Plot = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior"),
		OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Droppable")]
		public bool Droppable
		{
			get { return m_cItemData.Droppable; }
			set { m_cItemData.Droppable = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior"),
		OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Pickpocketable")]
		public bool Pickpocketable
		{
			get { return m_cItemData.Pickpocketable; }
			set { m_cItemData.Pickpocketable = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior"),
		OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Stolen")]
		public bool Stolen
		{
			get { return m_cItemData.Stolen; }
			set { m_cItemData.Stolen = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior"),
		OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Cursed")]
		public bool Cursed
		{
			get { return m_cItemData.Cursed; }
			set { m_cItemData.Cursed = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior"),
		OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_ItemPropActivePreference")]
		public NWN2ItemTemplateData.ItemPropActivePref ItemPropActivePreference
		{
			get { return m_cItemData.ItemPropActivePreference; }
			set { m_cItemData.ItemPropActivePreference = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior"),
		OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_ContainerPreference")]
		public DaltaVex.IO.TwoDA.TwoDAReference ContainerPreference
		{
			get { return m_cItemData.ContainerPreference; }
			set { m_cItemData.ContainerPreference = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior"),
		OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_ForceIntoPreferedContainer")]
		public bool ForceIntoPreferedContainer
		{
			get { return m_cItemData.ForceIntoPreferedContainer; }
			set { m_cItemData.ForceIntoPreferedContainer = value; }
		}
		#endregion

		#region External Appearance Proprties
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[Editor(typeof(DaltaVex.IO.TwoDA.TwoDAIconTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Icon")]
		public DaltaVex.IO.TwoDA.TwoDAReference Icon
		{
			get { return m_cItemData.Icon; }
			set { m_cItemData.Icon = value; }
		}

		// The part selector is configured with the "_A" suffix and a pattern that captures a
		// numeric VariantNumber group. Like the other model parts, the setter raises an Appearance
		// change.
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[PartSelector("_A", "", "", true, "({0})(?'VariantNumber'[0-9]+)({1})", "{0}")]
		[Editor(typeof(PartSelectorTypeEditor), typeof(UITypeEditor))]
		[OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_ModelPart1")]
		public byte ModelPart1
		{
			get { return m_cItemData.ModelPart1; }
			set { m_cItemData.ModelPart1 = value;
				if (AppearanceChanged != null)
				   AppearanceChanged(this, AppearanceChangeType.Appearance);
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[PartSelector("_B", "", "", true, "({0})(?'VariantNumber'[0-9]+)({1})", "{0}")]
		[Editor(typeof(PartSelectorTypeEditor), typeof(UITypeEditor))]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_ModelPart2")]
		public byte ModelPart2
		{
			get { return m_cItemData.ModelPart2; }
			set { m_cItemData.ModelPart2 = value;
				if (AppearanceChanged != null)
				   AppearanceChanged(this, AppearanceChangeType.Appearance);
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[PartSelector("_C", "", "", true, "({0})(?'VariantNumber'[0-9]+)({1})", "{0}")]
		[Editor(typeof(PartSelectorTypeEditor), typeof(UITypeEditor))]
		[OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_ModelPart3")]
		public byte ModelPart3
		{
			get { return m_cItemData.ModelPart3; }
			set { m_cItemData.ModelPart3 = value;
				if (AppearanceChanged != null)
				   AppearanceChanged(this, AppearanceChangeType.Appearance);
			}
		}

        [OEICategory(typeof(IxvaBexResourceDummy), "Appearance"),
		OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_UIScreen")]
		public DaltaVex.IO.TwoDA.TwoDAReference UIScreen
		{
			get { return m_cItemData.ContainerUI; }
			set { m_cItemData.ContainerUI = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance"),
		ResourceEntry("SEF"),
		OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_AppearanceSEF")]
		public IResourceEntry AppearanceSEF
		{
			get { return m_cItemData.AppearanceSEF; }
			set { m_cItemData.AppearanceSEF = value; }
		}

		#region From NWN2UIMesh

		// Hidden from the grid, but still raises an Appearance change so any rendered view can
		// refresh its shadows.
		[Browsable(false)]
		public NWN2_SHADOW_CAST CastsShadow
		{
			get { return m_cItemData.m_bCastsShadow; }
			set
			{
				m_cItemData.m_bCastsShadow = value;
				if (AppearanceChanged != null)
				   AppearanceChanged(this, AppearanceChangeType.Appearance);
			}
		}

		[Browsable(false)]
		public NWN2_SHADOW_RECEIVE ReceivesShadows
		{
			get { return m_cItemData.m_bReceivesShadow; }
			set
			{
				m_cItemData.m_bReceivesShadow = value;
				if (AppearanceChanged != null)
				   AppearanceChanged(this, AppearanceChangeType.Appearance);
			}
		}
		#endregion
		#endregion


		#region From INWN2ArmorSet

		// The armor piece properties raise no events themselves. Change notifications come from
		// m_cArmorAccessoryData.Changed, which AddTemplateEventHandlers routes into
		// HandleArmorChanged.
		[OEICategory(typeof(IxvaBexResourceDummy), "Armor"),
		OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Chest")]
		public INWN2ArmorPieceWithAccessories Chest
		{
			get { return m_cArmorAccessoryData.Chest; }
			set { m_cArmorAccessoryData.Chest = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Armor"),
		OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_HasHelm")]
		public bool HasHelm
		{
			get { return m_cArmorAccessoryData.HasHelm; }
			set { m_cArmorAccessoryData.HasHelm = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Armor"),
		OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Helm")]
		public INWN2ArmorPiece Helm
		{
			get { return m_cArmorAccessoryData.Helm; }
			set { m_cArmorAccessoryData.Helm = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Armor"),
		OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_HasBoots")]
		public bool HasBoots
		{
			get { return m_cArmorAccessoryData.HasBoots; }
			set { m_cArmorAccessoryData.HasBoots = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Armor"),
		OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Boots")]
		public INWN2ArmorPiece Boots
		{
			get { return m_cArmorAccessoryData.Boots; }
			set { m_cArmorAccessoryData.Boots = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Armor"),
		OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_HasGloves")]
		public bool HasGloves
		{
			get { return m_cArmorAccessoryData.HasGloves; }
			set { m_cArmorAccessoryData.HasGloves = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Armor"),
		OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Gloves")]
		public INWN2ArmorPiece Gloves
		{
			get { return m_cArmorAccessoryData.Gloves; }
			set { m_cArmorAccessoryData.Gloves = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Armor"),
		OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_HasBelt")]
		public bool HasBelt
		{
			get { return m_cArmorAccessoryData.HasBelt; }
			set { m_cArmorAccessoryData.HasBelt = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Armor"),
		OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Belt")]
		public INWN2ArmorPiece Belt
		{
			get { return m_cArmorAccessoryData.Belt; }
			set { m_cArmorAccessoryData.Belt = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Armor"),
		OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_HasCloak")]
		public bool HasCloak
		{
			get { return m_cArmorAccessoryData.HasCloak; }
			set { m_cArmorAccessoryData.HasCloak = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Armor"),
		OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Cloak")]
		public INWN2ArmorPiece Cloak
		{
			get { return m_cArmorAccessoryData.Cloak; }
			set { m_cArmorAccessoryData.Cloak = value; }
		}

		// Owned by the armor set and read-only here. Its Color2 and Color3 are mirrored from Tint
		// by the Tint setter and HandleTintChanged.
		[Browsable(false)]
		public OEITintSet BaseTint
		{
			get { return m_cArmorAccessoryData.BaseTint; }
		}

		// Reads and writes go directly to the armor data's delegate, which also carries the
		// HandleArmorChanged subscription added by AddTemplateEventHandlers.
		[Browsable(false)]
		public System.EventHandler<AppearanceChangeEventArgs> Changed
		{
			get { return m_cArmorAccessoryData.Changed; }
			set { m_cArmorAccessoryData.Changed = value; }
		}

		#endregion




		#region INWN2Tintable and INWN2UVScrollable Members

		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance"),
		OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tint")]
		public OEITintSet Tint
		{
			get
			{
				return m_cTintData.Tint;
			}
			set
			{
				// The TintChanged subscription moves from the old tint set to the new one, so only
				// the current set can notify this template.
				if (m_cTintData.Tint != null)
				{
					m_cTintData.Tint.TintChanged -= new EventHandler(HandleTintChanged);
				}
				m_cTintData.Tint = value;
				if (m_cTintData.Tint != null)
				{
					m_cTintData.Tint.TintChanged += new EventHandler(HandleTintChanged);
				}

				if (AppearanceChanged != null)
				   AppearanceChanged(this, AppearanceChangeType.Tint);

			    // HandleBaseTintChanged is detached while Color2 and Color3 are copied into
			    // BaseTint; otherwise the copy would trigger a write back into Tint. Color1 is not
			    // copied.
			    m_cArmorAccessoryData.BaseTint.TintChanged -= new EventHandler(HandleBaseTintChanged);
			    m_cArmorAccessoryData.BaseTint.Color2 = m_cTintData.Tint.Color2;
			    m_cArmorAccessoryData.BaseTint.Color3 = m_cTintData.Tint.Color3;
			    m_cArmorAccessoryData.BaseTint.TintChanged += new EventHandler(HandleBaseTintChanged);
			}
		}

		public OEIUVScrollSet UVScroll
		{
			get
			{
				return m_cScrollData.UVScroll;
			}
			set
			{
				// Same subscription hand-over as Tint: the old scroll set stops notifying and the
				// new one starts, before an UVScroll change is raised.
				if (m_cScrollData.UVScroll != null)
				{
					m_cScrollData.UVScroll.UVScrollChanged -= new EventHandler(HandleUVScrollChanged);
				}
				m_cScrollData.UVScroll = value;
				if (m_cScrollData.UVScroll != null)
				{
					m_cScrollData.UVScroll.UVScrollChanged += new EventHandler(HandleUVScrollChanged);
				}

				if (AppearanceChanged != null)
				   AppearanceChanged(this, AppearanceChangeType.UVScroll);
			}
		}

		#endregion
		#region Construction and Serialization

		public NWN2ItemTemplate()
		{
			InitCtorData();
		}

		// The model parts are set through their property setters, so AppearanceChanged fires three
		// times here if anyone is subscribed. AddTemplateEventHandlers then dereferences Tint,
		// BaseTint and UVScroll, so the freshly created holders must already contain them. Calling
		// this method again on the same instance adds every handler a second time.
		public void InitCtorData()
		{       ModelPart1 = 1;
		        ModelPart2 = 1;
	          	ModelPart3 = 1;
				
                    
				AddTemplateEventHandlers();
			}


		// Armor data is written only when IsBaseTypeArmor is true, so BaseItem must already be set
		// to the item's real base type before saving. The other four holders are always written,
		// in this order.
		public virtual void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			m_cObjectData.SaveIntoGFFStruct(cStruct, bIsBlueprint, "LocalizedName");
			m_cItemData.SaveIntoGFFStruct(cStruct, bIsBlueprint);
			if (IsBaseTypeArmor())
			{
				m_cArmorAccessoryData.SaveIntoStruct(cStruct);
			}
			m_cTintData.SaveIntoGFFStruct(cStruct);
			m_cScrollData.SaveIntoGFFStruct(cStruct);
		}

		public virtual void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// Item data has to be loaded before the IsBaseTypeArmor check below, because that
			// check reads BaseItem from m_cItemData and decides whether armor data is read at all.
			m_cObjectData.LoadFromGFFStruct(cStruct, bIsBlueprint, ResourceType, "LocalizedName");
			m_cItemData.LoadFromGFFStruct(cStruct, bIsBlueprint, ResourceType);
			if (IsBaseTypeArmor())
			{
				m_cArmorAccessoryData.LoadFromStruct(cStruct);
			}
			m_cTintData.LoadFromGFFStruct(cStruct);
			m_cScrollData.LoadFromGFFStruct(cStruct);

		}

		// Anything that is not an NWN2ItemTemplate is rejected with an exception. Each holder is
		// deep-copied through serialization, so source and copy share no mutable data, and
		// handlers are reattached to the new holders. NameChanged subscribers stay as they were,
		// and no AppearanceChanged is raised.
		public void CopyFromTemplate(INWN2Template cTemplate)
		{
			NWN2ItemTemplate pItemTemplate = cTemplate as NWN2ItemTemplate;

			if (pItemTemplate == null)
			{
				throw new Exception("Tried to copy from an invalid template");
			}

			m_cObjectData = (NWN2ObjectTemplateData)CommonUtils.SerializationClone(pItemTemplate.m_cObjectData);
			m_cItemData = (NWN2ItemTemplateData)CommonUtils.SerializationClone(pItemTemplate.m_cItemData);
			m_cArmorAccessoryData = (NWN2ArmorAccessorySetData)CommonUtils.SerializationClone(pItemTemplate.m_cArmorAccessoryData);
			m_cTintData = (NWN2TintableObjectData)CommonUtils.SerializationClone(pItemTemplate.m_cTintData);
			m_cScrollData = (NWN2UVScrollableObjectData)CommonUtils.SerializationClone(pItemTemplate.m_cScrollData);

			AddTemplateEventHandlers();
		}

		public void BeginAppearanceUpdate()
		{
			m_bUpdateAppearance = false;
		}

		// Re-enables the flag and always raises one All change, even if nothing was edited between
		// Begin and End.
		public void EndAppearanceUpdate()
		{
			m_bUpdateAppearance = true;
			if (AppearanceChanged != null)
			   AppearanceChanged(this, AppearanceChangeType.All);
		}

		public bool CanUpdateAppearance()
		{
			return m_bUpdateAppearance;
		}

		public DaltaVex.IO.ResourceEntryCollection GetResourcesToExport()
		{
			// Returns a new, empty collection, so GetResourcesToVersionControl also yields an
			// empty one.
			ResourceEntryCollection cCollection = new ResourceEntryCollection();

			return cCollection;
		}

		public DaltaVex.IO.ResourceEntryCollection GetResourcesToVersionControl()
		{
			ResourceEntryCollection cCollection = this.GetResourcesToExport();			
		 	return cCollection;
		}

		public ResourceEntryCollection GetResourceDependencies()
		{
			// Dependencies consist only of what NWN2TemplateUtils.GetBasicDependencies reports for
			// this template, merged into a new collection.
			ResourceEntryCollection cCollection = new ResourceEntryCollection();
			cCollection.Merge(
			NWN2TemplateUtils.GetBasicDependencies(this));
		
			return cCollection;
		}


		#endregion

		public void CopyArmorFrom(INWN2ArmorAccessorySet cSet)
		{
			// Copying is delegated entirely to the armor data holder.
			m_cArmorAccessoryData.CopyArmorFrom(cSet);
		}

		#region Event Handlers

		// The reverse of HandleTintChanged: BaseTint's Color2 and Color3 are copied into Tint with
		// HandleTintChanged detached, so the copy does not write back into BaseTint, and then one
		// Tint change is raised.
		private void HandleBaseTintChanged(object sender, EventArgs e)
		{
			if (m_cTintData.Tint != null)
			{
				m_cTintData.Tint.TintChanged -= new EventHandler(HandleTintChanged);
			}
			m_cTintData.Tint.Color2 = m_cArmorAccessoryData.BaseTint.Color2;
			m_cTintData.Tint.Color3 = m_cArmorAccessoryData.BaseTint.Color3;
			if (m_cTintData.Tint != null)
			{
				m_cTintData.Tint.TintChanged += new EventHandler(HandleTintChanged);
			}

			if (AppearanceChanged != null)
			   AppearanceChanged(this, AppearanceChangeType.Tint);
		}



		/// <summary>
		/// Gets the model part prefix from the base items file.
		/// </summary>
		/// <param name="sUserString"></param>
		/// <returns></returns>
		public string GetModelPartPrefix(string sUserString)
		{
			// sUserString is not used. The prefix is the ItemClass cell of baseitems at the
			// BaseItem row, looked up again on every call.
			return TwoDAManager.Instance.Get("baseitems")["ItemClass"][this.BaseItem.Row];
		}



		private void HandleUVScrollChanged(object sender, EventArgs e)
		{
			if (AppearanceChanged != null)
			   AppearanceChanged(this, AppearanceChangeType.UVScroll);
		}

		// Four subscriptions are made, and Tint, BaseTint, UVScroll and the armor data must all be
		// non-null at this point. Called from both InitCtorData and CopyFromTemplate.
		private void AddTemplateEventHandlers()
		{
			m_cTintData.Tint.TintChanged += new EventHandler(HandleTintChanged);
			this.BaseTint.TintChanged += new EventHandler(HandleBaseTintChanged);
			m_cScrollData.UVScroll.UVScrollChanged += new EventHandler(HandleUVScrollChanged);
			m_cArmorAccessoryData.Changed += new EventHandler<AppearanceChangeEventArgs>(HandleArmorChanged);			
		}

		// Tint changes coming from the armor set go through HandleTintChanged, which raises the
		// event and also syncs BaseTint, and then return so the event is not raised twice. Every
		// other change type is forwarded with this template as the sender.
		void HandleArmorChanged(object sender, AppearanceChangeEventArgs args)
		{
			if (args.ChangeType == AppearanceChangeType.Tint)
			{
				HandleTintChanged(sender, args);
				return;
			}
			if (AppearanceChanged != null)
			{
				AppearanceChanged(this, args.ChangeType);
			}
		}
		// The Tint change is announced first; BaseTint is synced afterwards with its handler
		// detached, so the sync does not call back into HandleBaseTintChanged.
		private void HandleTintChanged(object sender, EventArgs e)
		{
			if (AppearanceChanged != null)
			{
				AppearanceChanged(this, AppearanceChangeType.Tint);
			}

			m_cArmorAccessoryData.BaseTint.TintChanged -= new EventHandler(HandleBaseTintChanged);
			m_cArmorAccessoryData.BaseTint.Color2 = m_cTintData.Tint.Color2;
			m_cArmorAccessoryData.BaseTint.Color3 = m_cTintData.Tint.Color3;	
			m_cArmorAccessoryData.BaseTint.TintChanged += new EventHandler(HandleBaseTintChanged);
		}


		// Reads the Stacking cell of baseitems at the BaseItem row and parses it with the
		// invariant culture. int.Parse throws if the cell text is not an integer.
		public int LookupMaximumStackSize()
		{
			int iResult = 0;


			TwoDAReference refStacking = new TwoDAReference("baseitems", "Stacking", false, BaseItem.Row);

			if (refStacking != null)
			{
				iResult = int.Parse(refStacking.ToString(), System.Globalization.CultureInfo.InvariantCulture);
			}

			return iResult;
		}

		// Returns the ACBONUS cell of armorrulestats at the ArmorRulesType row, or 0 when the
		// table or column is missing. A cell reading "5" gives 5.
		public int LookupBaseACBonus()
		{
			int iResult = 0;


			TwoDAFile refStatsInfo = TwoDAManager.Instance.Get("armorrulestats");
			if (refStatsInfo != null)
			{
				TwoDAColumn refColumn = refStatsInfo["ACBONUS"];
				if (refColumn != null)
				{
					iResult = int.Parse(refColumn[ArmorRulesType.Row], System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			return iResult;
		}


		// Sums AC effects from the item's property list. An AC bonus property adds the Value cell
		// of iprp_bonuscost at its CostValue row. A decrease property adds the Value cell of
		// iprp_neg5cost, but only for the natural, armour or shield subtypes. All other properties
		// add nothing. Two bonus properties whose cells read 2 and 3 give 5.
		public int LookupItemProperiesACMods()
		{
			int iPropRow = NWN2RulesLib.CNWITEM_PROPERTY_AC_BONUS;
			int iDecreaseRow = NWN2RulesLib.CNWITEM_PROPERTY_DECREASE_AC;

			int iResult = 0;

			for (int i = 0; i < Properties.Count; i++)
			{
				NWN2ItemPropertyInfo cInfo = Properties[i];
				if (cInfo.PropertyName.Row == iPropRow)
				{

					// Get the additional provided info
					TwoDAFile pInfo = TwoDAManager.Instance.Get("iprp_bonuscost");

					if (pInfo != null)
					{
						iResult += int.Parse(pInfo["Value"][cInfo.CostValue.Row], System.Globalization.CultureInfo.InvariantCulture);
					}
					continue;
				}
				else if (cInfo.PropertyName.Row == iDecreaseRow)
				{
					// A decrease property without a subtype cannot be classified, so it is
					// skipped.
					if (cInfo.HasSubType == false)
					{
						continue;
					}

					if ((cInfo.Subtype.Row == NWSITEMPROPERTY_AC_NATURAL) || (cInfo.Subtype.Row == NWSITEMPROPERTY_AC_ARMOUR_BONUS) || (cInfo.Subtype.Row == NWSITEMPROPERTY_AC_SHIELD_BONUS))
					{

						// Get the additional provided info
						TwoDAFile pInfo = TwoDAManager.Instance.Get("iprp_neg5cost");

						if (pInfo != null)
						{
							iResult += int.Parse(pInfo["Value"][cInfo.CostValue.Row], System.Globalization.CultureInfo.InvariantCulture);
						}
						continue;

					}

				}
			}
			return iResult;

		}



		// True for the small, large and tower shield base types; GetBaseItemType is re-evaluated
		// for each comparison.
		public bool IsBaseTypeShield()
		{
			if (GetBaseItemType() == CNWItem.BaseItemType.BIT_SMALLSHIELD)
			{
				return true;
			}
			else if (GetBaseItemType() == CNWItem.BaseItemType.BIT_LARGESHIELD)
			{
				return true;
			}
			else if (GetBaseItemType() == CNWItem.BaseItemType.BIT_TOWERSHIELD)
			{
				return true;
			}
			return false;
		}

		// Armor here covers six base types: body armor, boots, helmet, gloves, cloak and belt.
		// This also decides whether the armor accessory data is saved and loaded.
		public bool IsBaseTypeArmor()
		{
			if (GetBaseItemType() == CNWItem.BaseItemType.BIT_ARMOR)
			{
				return true;
			}
			else if (GetBaseItemType() == CNWItem.BaseItemType.BIT_BOOTS)
			{
				return true;
			}

			else if (GetBaseItemType() == CNWItem.BaseItemType.BIT_HELMET)
			{
				return true;
			}
			else if (GetBaseItemType() == CNWItem.BaseItemType.BIT_GLOVES)
			{
				return true;
			}
			else if (GetBaseItemType() == CNWItem.BaseItemType.BIT_CLOAK)
			{
				return true;
			}
			else if (GetBaseItemType() == CNWItem.BaseItemType.BIT_BELT)
			{
				return true;
			}
			return false;
		}

		// A direct cast of the row number, which relies on the enum values matching the baseitems
		// row numbers.
		public IxvaBex.NWN2.Rules.CNWItem.BaseItemType GetBaseItemType()
		{
			return (CNWItem.BaseItemType)this.BaseItem.Row;
		}
		// Either part can be left out. With both flags on, an ACBONUS cell of 5 and property mods
		// of 2 total 7.
		public int CalculateACModifiers(bool bIncludeBase, bool bIncludeProperties)
		{
			int iTotal = 0;

			if (bIncludeBase)
			{
				iTotal += LookupBaseACBonus();
			}

			if (bIncludeProperties)
			{
				iTotal += LookupItemProperiesACMods();
			}
			return iTotal;
		}

		#endregion

		#region Sheild calcuation

		// Builds a rules object from the base item, the armor rules row byte and the chest's
		// visual type row byte, so Chest must be non-null.
		public CNWItem GetCNWItem()
		{
			CNWItem pResult = new CNWItem();
			pResult.SetBaseItemID((CNWItem.BaseItemType)BaseItem.Row);
			pResult.SetArmorRulesType(ArmorRulesType.RowByte);
			pResult.GetArmorSet().GetChest().SetArmorVisualType(Chest.ArmorVisualType.RowByte);

			return pResult;
		}

		// Non-armor items take the base item's rules cost. Body armor takes the cost of its armor
		// rules stats, but only when the rules report that ID as valid. Otherwise, or when the
		// base item rules are missing, the result is 0. The float is truncated by the uint cast,
		// so 15.7 becomes 15.
		public uint CalculateBaseCosts()
		{
			float cost = 0.0f;
			CNWItem pItem = this.GetCNWItem();

			CNWBaseItem pBaseItemRules = NWN2RulesMgr.GetRules().GetBaseItem(BaseItem.Row);


			if (pBaseItemRules != null)
			{
				if (GetBaseItemType() != CNWItem.BaseItemType.BIT_ARMOR)
				{
					cost = pBaseItemRules.GetBaseCost();
				}
				else
				{
					if (NWN2RulesMgr.GetRules().GetIsArmorRuleStatsIDValid(ArmorRulesType.Row) == NWN2RulesLib.TRUE)
					{
						cost = NWN2RulesMgr.GetRules().GetArmorRulesStats(ArmorRulesType.Row).GetCost();
					}
				}
			}

			return (uint)cost;
		}

		private float CalculatePassiveCost(NWN2ItemPropertyInfo pItemProperty)
		{

			float fCost = 0.0f;

			return fCost;
		}


		private bool IsActiveProperty(NWN2ItemPropertyInfo pItemInfo)
		{
			if (pItemInfo.PropertyName.ToString() != "")
			{
				return true;
			}
			return false;
		}
		#endregion
	}
}
