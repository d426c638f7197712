/*
 * Exposes a store template (resource type "UTM") to the property grid, forwarding each property
 * either to the object data shared with other template kinds or to the store-specific data object.
 * Setting Tag, LocalizedName or Classification raises the static ClassificationChanged event, and
 * Tag also raises NameChanged with the old and new values. Saving and loading handle the shared
 * fields first and the store fields second in the same GFF struct, and CopyFromTemplate swaps both
 * data objects for clones taken from another store template. Several price properties carry grid
 * names that differ from the backing field and GFF label names.
 */
using System;
using System.ComponentModel;
using DaltaVex.IO.TwoDA;
using DaltaVex.Utils;
using DaltaVex.IO.GFF;
using System.Drawing.Design;
using DaltaVex.IO;
using IxvaBex.NWN2.UI;
using IxvaBex.Data;
using OEILocalization;

namespace IxvaBex.NWN2.Data.Templates
{
	[Serializable]
	public abstract class NWN2StoreTemplate : INWN2Template, INWN2Object
	{
		#region Events

		/// <summary>
		/// Static events: one handler hears every store template, and the sender identifies which
		/// store changed.
		/// </summary>
		public static EventHandler ClassificationChanged;
		public static AppearanceChangedHandler AppearanceChanged;

		#endregion Events

		#region Data

		// Shared store data
		internal NWN2ObjectTemplateData m_cObjectData = new NWN2ObjectTemplateData();

		// Unique store data
		internal NWN2StoreTemplateData m_cStoreData = new NWN2StoreTemplateData();

		#endregion Data

		#region INWN2Object

		[Browsable(false)]
		public NWN2ObjectType ObjectType
		{
			get
			{
				return NWN2ObjectType.Store;
			}
		}

		[Browsable(false)]
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		public string Name
		{
			get
			{
				// Name is the tag itself, so it follows every Tag assignment and is also the
				// version-control name.
				return m_cObjectData.Tag;
			}
		}

		NameChangedEventHandler m_cNameChanged;
		/// <summary>
		/// event handler for NameChanged event
		/// </summary>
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
		#endregion

		#region INWN2Template

		/// <summary>
		/// The localized name of this store.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LocalizedName")]
		public OEIExoLocString LocalizedName
		{
			get
			{
				return m_cObjectData.LocalizedName;
			}
			set
			{
				m_cObjectData.LocalizedName = value;

				if (ClassificationChanged != null)
					ClassificationChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The tag of this store. Used because other objects reference this item by name.
		/// </summary>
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
				// The previous tag is read first so NameChanged handlers get both the old and new
				// value.
				string strTag = m_cObjectData.Tag;
				m_cObjectData.Tag = value;

				if (NameChanged != null)
					NameChanged(this,
						new IxvaBex.Data.NameChangedEventArgs(this, strTag, value));

				if (ClassificationChanged != null)
					ClassificationChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The description of this store.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LocalizedDescription")]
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

		/// <summary>
		/// Tag Classification.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Variables)]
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
					ClassificationChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The filetype identifier of this template file.
		/// </summary>
		[Browsable(false)]
		public ushort ResourceType
		{
			get
			{
				// The "UTM" type is looked up on each read and passed into the shared-data load.
				return ObleLorTypes.GetResourceType("UTM");
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Variables)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Variables")]
		/// <summary>
		/// ScriptVarTable
		/// </summary>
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

		#endregion

		#region INWN2Exportable
		[Browsable(false)]
		public string VersionControlName
		{
			get
			{
				return this.Name;
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// Whether the store is a black market.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2StoreTemplate_BlackMarket")]
		public bool BlackMarket
		{
			get
			{
				return m_cStoreData.BlackMarket;
			}
			set
			{
				m_cStoreData.BlackMarket = value;
			}
		}
		/// <summary>
		/// Markdown for the black market.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2StoreTemplate_BlackMarketBuyFromPlayerPricePercent")]
		public int BlackMarketBuyFromPlayerPricePercent
		{
			// Backed by BlackMarketBuyMarkdown and saved under "BM_MarkDown"; a new store starts
			// at 85, but a struct without that field loads as 0.
			get
			{
				return m_cStoreData.BlackMarketBuyMarkdown;
			}
			set
			{
				m_cStoreData.BlackMarketBuyMarkdown = value;
			}
		}
		/// <summary>
		/// Price to identify an item.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2StoreTemplate_IdentifyPrice")]
		public int IdentifyPrice
		{
			get
			{
				// Backed by IdentifyPrice, saved as "IdentifyPrice"; both a new store and a
				// missing field give -1.
				return m_cStoreData.IdentifyPrice;
			}
			set
			{
				m_cStoreData.IdentifyPrice = value;
			}
		}
		/// <summary>
		/// Price percentage of an item's value when the store sells to the player.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2StoreTemplate_BuyMarkup")]
		public int SellToPlayerPricePercent
		{
			get
			{
				// Despite the property name, this reads BuyMarkup, which is saved under "MarkUp";
				// a new store and a missing field both give 100.
				return m_cStoreData.BuyMarkup;
			}
			set
			{
				m_cStoreData.BuyMarkup = value;
			}
		}
		/// <summary>
		/// Price percentage of an item's value when the store buys from the player.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2StoreTemplate_SellMarkdown")]
		public int BuyFromPlayerPricePercent
		{
			get
			{
				// This reads SellMarkdown, saved under "MarkDown", again defaulting to 100 on a
				// new store or a missing field.
				return m_cStoreData.SellMarkdown;
			}
			set
			{
				m_cStoreData.SellMarkdown = value;
			}
		}
		/// <summary>
		/// The most that the store will pay for any items.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2StoreTemplate_MaximumBuyPrice")]
		public int MaximumBuyPrice
		{
			get
			{
				// Stored as "MaxBuyPrice"; a new store and a missing field both give -1.
				return m_cStoreData.MaximumBuyPrice;
			}
			set
			{
				m_cStoreData.MaximumBuyPrice = value;
			}
		}

		/// <summary>
		/// The NSS resource entry to call when the store is opened.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[ResourceEntry("NSS")]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2StoreTemplate_OnOpenStore")]
		public IResourceEntry OnOpenStore
		{
			get
			{
				// Kept as a resource entry; it is written out as its resref and, on load, looked
				// up again by resref as an NSS resource.
				return m_cStoreData.OnOpenStore;
			}
			set
			{
				m_cStoreData.OnOpenStore = value;
			}
		}

		/// <summary>
		/// The NSS resource entry to call when the store is closed.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[ResourceEntry("NSS")]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2StoreTemplate_OnCloseStore")]
		public IResourceEntry OnCloseStore
		{
			get
			{
				// The GFF label for this script is "OnStoreClosed", not the property name.
				return m_cStoreData.OnCloseStore;
			}
			set
			{
				m_cStoreData.OnCloseStore = value;
			}
		}

		/// <summary>
		/// Gold available in the store before it opens.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2StoreTemplate_StoreGold")]
		public int StoreGold
		{
			get
			{
				// Stored as "StoreGold"; a new store and a missing field both give -1.
				return m_cStoreData.StoreGold;
			}
			set
			{
				m_cStoreData.StoreGold = value;
			}
		}

		/// <summary>
		/// Types of items that the store will not buy.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2StoreTemplate_WillNotBuy")]
		public TwoDAReferenceCollection WillNotBuy
		{
			get
			{
				// Each reference points into the "baseitems" table and is saved only as its row
				// index; assigning the property replaces the whole collection object.
				return m_cStoreData.WillNotBuyList;
			}
			set
			{
				m_cStoreData.WillNotBuyList = value;
			}
		}

		/// <summary>
		/// The types of items that the store will only buy.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2StoreTemplate_WillOnlyBuy")]
		public TwoDAReferenceCollection WillOnlyBuy
		{
			get
			{
				// Saved and loaded like WillNotBuy, as a list of row indexes into "baseitems",
				// under the "WillOnlyBuy" label.
				return m_cStoreData.WillOnlyBuyList;
			}
			set
			{
				m_cStoreData.WillOnlyBuyList = value;
			}
		}

		#endregion Properties

		#region Constructors

		public NWN2StoreTemplate()
		{
		}

		#endregion Constructors

		#region Functions

		public virtual void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// Shared fields go in first with the "LocName" label, then the store fields are added
			// to the same struct.
			m_cObjectData.SaveIntoGFFStruct(cStruct, bIsBlueprint, "LocName");
			m_cStoreData.SaveIntoGFFStruct(cStruct, bIsBlueprint);
		}
		public virtual void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// Load uses the same order and the same "LocName" label as save so every field
			// round-trips.
			m_cObjectData.LoadFromGFFStruct(cStruct, bIsBlueprint, ResourceType, "LocName");
			m_cStoreData.LoadFromGFFStruct(cStruct, bIsBlueprint);
		}

		public void CopyFromTemplate(INWN2Template cTemplate)
		{
			// Only another NWN2StoreTemplate or subclass is accepted; anything else, including
			// null, throws before any data is replaced.
			NWN2StoreTemplate xFrom = cTemplate as NWN2StoreTemplate;
			if (null == xFrom)
				throw new Exception("Tried to copy from an invalid template");

			// Both data objects are replaced by CommonUtils.SerializationClone results rather than
			// by the source template's own objects.
			m_cObjectData =
				(NWN2ObjectTemplateData)CommonUtils.SerializationClone(xFrom.m_cObjectData);
			m_cStoreData =
				(NWN2StoreTemplateData)CommonUtils.SerializationClone(xFrom.m_cStoreData);
		}

		public void BeginAppearanceUpdate()
		{
			// These calls do not nest: a single EndAppearanceUpdate re-enables updates however
			// many Begin calls came before.
			m_bUpdateAppearance = false;
		}
		public void EndAppearanceUpdate()
		{
			// The flag is set back before AppearanceChanged fires, so handlers calling
			// CanUpdateAppearance see true.
			m_bUpdateAppearance = true;
			if (AppearanceChanged != null)
				AppearanceChanged(this, AppearanceChangeType.All);
		}

		public bool CanUpdateAppearance()
		{
			return m_bUpdateAppearance;
		}

		private bool m_bUpdateAppearance = true;
		#endregion Functions

		#region INWN2Exportable Members

		public DaltaVex.IO.ResourceEntryCollection GetResourcesToExport()
		{
			// Returns a fresh empty collection on each call, which GetResourcesToVersionControl
			// hands back as well.
			return new DaltaVex.IO.ResourceEntryCollection();
		}

		public DaltaVex.IO.ResourceEntryCollection GetResourcesToVersionControl()
		{
			return GetResourcesToExport();
		}

		public DaltaVex.IO.ResourceEntryCollection GetResourceDependencies()
		{
			DaltaVex.IO.ResourceEntryCollection cRet = new DaltaVex.IO.ResourceEntryCollection();

			// Only the basic template dependencies are listed, merged into a new collection owned
			// by the caller.
			cRet.Merge(NWN2TemplateUtils.GetBasicDependencies(this));

			return cRet;
		}

		#endregion
	}
}
