/*
 * Holds the module-wide settings edited in the toolset's property grid and converts them to and
 * from a GFF file tagged "IFO ". OEIUnserialize reads the top-level struct field by field and
 * resolves every script, area and movie name to a resource entry through ResourceManager.
 * OEISerialize writes the same fields back, plus an area list rebuilt from the owning
 * NWN2GameModule, so Module must be set before saving. Hak paks, the custom talk table and the 2DA
 * cache are process-wide singletons. Setting CustomTalkFile or HakPaks, or loading a file,
 * registers talk tables or ERF repositories with them and clears TwoDAManager. A few setters also
 * invoke change handlers that other code can attach to.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.UI;
using OEILocalization;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.IO.TalkTable;
using DaltaVex.IO.TwoDA;
using DaltaVex.TORMERENMath;
using DaltaVex.UI;
using DaltaVex.Utils;


namespace IxvaBex.NWN2.Data
{
	/// <summary>
	/// Implements IOEISerializable through two OEIUnserialize and two OEISerialize overloads. Each
	/// filename overload only opens a stream and passes it to the stream overload, which builds or
	/// parses the GFF tree, so all format logic lives in the stream versions.
	/// </summary>
	public class NWN2ModuleInformation : IOEISerializable
{
	#region Attributes
	/// <summary>
	/// Scripts listed under Mod_CacheNSSList. Loading appends to this collection without clearing
	/// it first, and saving writes one struct per entry in collection order.
	/// </summary>
	private ResourceEntryCollection m_cCachedScripts = new ResourceEntryCollection();
	/// <summary>
	/// An empty name means no custom talk table; the CustomTalkFile setter opens a table only when
	/// the name is non-empty.
	/// </summary>
	private string m_cCustomTalkFile = String.Empty;
	/// <summary>
	/// These time defaults apply only to a newly constructed module: dawn 6, dusk 18, day 1 of
	/// month 6 at hour 13, two real minutes per game hour. OEIUnserialize replaces each with the
	/// file value, or with its own fallback when the field is absent, and those fallbacks are
	/// mostly 0.
	/// </summary>
	private byte m_bDawnHour = 6;
	private OEIExoLocString m_cDescription = new OEIExoLocString();
	private byte m_bDuskHour = 18;
	private IResourceEntry m_cEntryArea;
	/// <summary>
	/// OEIUnserialize and OEISerialize each combine this value with a half turn about Z when
	/// converting to or from the Mod_Entry_Dir_X and Mod_Entry_Dir_Y fields, so the stored
	/// quaternion and the file's direction differ by that rotation.
	/// </summary>
	private RHQuaternion m_cEntryOrientation = RHQuaternion.Identity;
	private System.Numerics.Vector3 m_cEntryPosition;
	/// <summary>
	/// OEICollectionType names HakPak as the element type of this collection. Each HakPak carries
	/// only a bare file name; LoadHakPaks and ClearHackPaks add the ".hak" extension and the folder
	/// paths themselves.
	/// </summary>
	[OEICollectionType(typeof(HakPak))]
	private HakPakCollection m_cHakPaks = new HakPakCollection();
	/// <summary>
	/// Every constructed instance gets a fresh Guid, so a new module starts with its own ID;
	/// OEIUnserialize overwrites it with the value from Mod_ID.
	/// </summary>
	private Guid m_bModuleID = Guid.NewGuid();
	/// <summary>
	/// Starts empty. OEIUnserialize assigns it through the CampaignID property rather than this
	/// field, so CampaignIDChanged fires during a load.
	/// </summary>
	private Guid m_bCampaignID = Guid.Empty;
	private string m_cMinimumGameVersion = String.Empty;
	private byte m_bMinutesPerGameHour = 2;
	private OEIExoLocString m_cName = new OEIExoLocString();
	/// <summary>
	/// The default event scripts are looked up through ResourceManager.Instance while the object is
	/// being constructed, so the resource manager must be usable before any instance is created.
	/// Script fields without an initializer start as null and are written through SafeResRef on
	/// save.
	/// </summary>
	private IResourceEntry m_cOnAcquireItem = ResourceManager.Instance.GetEntry(new OEIResRef("x2_mod_def_aqu"), ObleLorTypes.GetResourceType("NSS"));
	private IResourceEntry m_cOnActivateItem = ResourceManager.Instance.GetEntry(new OEIResRef("x2_mod_def_act"), ObleLorTypes.GetResourceType("NSS"));
	private IResourceEntry m_cOnClientEnter;
	private IResourceEntry m_cOnClientLeave;
	private IResourceEntry m_cOnCutsceneAbort;
	private IResourceEntry m_cOnHeartbeat;
	private IResourceEntry m_cOnModuleLoad = ResourceManager.Instance.GetEntry(new OEIResRef("x2_mod_def_load"), ObleLorTypes.GetResourceType("NSS"));
	private IResourceEntry m_cOnModuleStart;
	private IResourceEntry m_cOnPCLoaded;
	private IResourceEntry m_cOnPlayerDeath = ResourceManager.Instance.GetEntry(new OEIResRef("nw_o0_death"), ObleLorTypes.GetResourceType("NSS"));
	private IResourceEntry m_cOnPlayerDying = ResourceManager.Instance.GetEntry(new OEIResRef("nw_o0_dying"), ObleLorTypes.GetResourceType("NSS"));
	private IResourceEntry m_cOnPlayerEquipItem = ResourceManager.Instance.GetEntry(new OEIResRef("x2_mod_def_equ"), ObleLorTypes.GetResourceType("NSS"));
	private IResourceEntry m_cOnPlayerLevelUp;
	private IResourceEntry m_cOnPlayerRest;
	private IResourceEntry m_cOnPlayerUnequipItem = ResourceManager.Instance.GetEntry(new OEIResRef("x2_mod_def_unequ"), ObleLorTypes.GetResourceType("NSS"));
	private IResourceEntry m_cOnPlayerRespawn = ResourceManager.Instance.GetEntry(new OEIResRef("nw_o0_respawn"), ObleLorTypes.GetResourceType("NSS"));
	private IResourceEntry m_cOnUnacquireItem = ResourceManager.Instance.GetEntry(new OEIResRef("x2_mod_def_unaqu"), ObleLorTypes.GetResourceType("NSS"));
	private IResourceEntry m_cOnUserDefined;
	private IResourceEntry m_cOnChat = ResourceManager.Instance.GetEntry(new OEIResRef("n2_mod_chat"), ObleLorTypes.GetResourceType("NSS"));
	private byte m_bStartDay = 1;
	private byte m_bStartHour = 13;
	private byte m_bStartMonth = 6;
	/// <summary>
	/// The only 32-bit time setting: it is read with GetDwordSafe, falling back to 0, and written
	/// back as a uint.
	/// </summary>
	private uint m_uiStartYear = 1372;
	private IResourceEntry m_cStartMovie;
	private string m_cTag = String.Empty;
	/// <summary>
	/// Module variables. LoadFromGFFList fills this from the VarTable list on load, and
	/// SaveToGFFList produces that list again on save.
	/// </summary>
	private NWN2ScriptVarTable m_cVarTable = new NWN2ScriptVarTable();
	/// <summary>
	/// A new module starts at 10, while a file that lacks Mod_XPScale loads as 100, because the
	/// read passes its own fallback.
	/// </summary>
	private byte m_bXPScale = 10;
	#endregion

	#region Properties
	/// <summary>
	/// Tells the toolset that the module will require NX1.
	/// </summary>
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_NX1Required")]
	public bool NX1Required
	{
		get
		{
			return m_usNX1Required;
		}
		set
		{
			m_usNX1Required = value;
		}
	}
	/// <summary>
	/// Backing field for NX1Required; OEISerialize writes it to Expansion_Pack as the word 1 or 0.
	/// </summary>
	private bool m_usNX1Required;

	/// <summary>
	/// Tells the toolset that the module will require NX2.
	/// </summary>
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_NX2Required")]
	public bool NX2Required
	{
		get
		{
			return m_usNX2Required;
		}
		set
		{
			m_usNX2Required = value;
		}
	}
	/// <summary>
	/// Backing field for NX2Required; written to Expansion_Pack2 as 1 or 0 and read back as true
	/// for any nonzero value.
	/// </summary>
	private bool m_usNX2Required;

	/// <summary>
	/// List of scripts to be loaded at module start.
	/// </summary>
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_CachedScripts")]
	public ResourceEntryCollection CachedScripts
	{
		get
		{
			return m_cCachedScripts;
		}
		// Replaces the whole collection object. Unlike HakPaks, replacing it triggers no loading;
		// the scripts are only written out on the next save.
		set
		{
			m_cCachedScripts = value;
		}
	}

	/// <summary>
	/// Setting this property swaps the global custom talk table rather than just storing a name.
	/// OEIUnserialize assigns through this setter as well, so every module load unloads and reopens
	/// talk data and refreshes the property grid.
	/// </summary>
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_CustomTalkFile")]
	public string CustomTalkFile
	{
		get
		{
			return m_cCustomTalkFile;
		}
		set
		{
			// The previous custom table is unloaded before the new name is stored. Assigning an
			// empty string therefore leaves no custom table open at all.
			TalkTable.Instance.UnloadCustomTalkFile();
			m_cCustomTalkFile = value;
			if (m_cCustomTalkFile != string.Empty)
			{
				// Opened for whatever language TalkTable.Instance currently reports.
				TalkTable.Instance.OpenCustom(TalkTable.Instance.Language, m_cCustomTalkFile);
			}
			// Every cached 2DA table is discarded whenever the talk file name is assigned, even
			// when it is set to the same value.
			TwoDAManager.Instance.Clear();
			// Requires the main form to exist, because IxvaBexMainForm.App is dereferenced on
			// every assignment, including the one made while a module file is being loaded.
			IxvaBexMainForm.App.DefaultPropertyGrid.UpdateStringRefs();
		}
	}

	/// <summary>
	/// Hour (from 0 to 23) at which 'dawn' starts.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Time")]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_DawnHour")]
	public byte DawnHour
	{
		get
		{
			return m_bDawnHour;
		}
		set
		{
			// No range check is made: any byte is accepted despite the 0 to 23 range in the
			// summary. The same holds for DuskHour, StartHour, StartDay and StartMonth.
			m_bDawnHour = value;
		}
	}

	/// <summary>
	/// Localizable description of the module.
	/// </summary>
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_Description")]
	public OEIExoLocString Description
	{
		get
		{
			return m_cDescription;
		}
		set
		{
			m_cDescription = value;
		}
	}

	/// <summary>
	/// Hour (from 0 to 23) at which 'dusk' starts (day->night cycle).
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Time")]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_DuskHour")]
	public byte DuskHour
	{
		get
		{
			return m_bDuskHour;
		}
		set
		{
			m_bDuskHour = value;
		}
	}

	/// <summary>
	/// Name of starting area.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Starting Area")]
	[ResourceEntry("ARE")]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_EntryArea")]
	public IResourceEntry EntryArea
	{
		get
		{
			return m_cEntryArea;
		}
		set
		{
			m_cEntryArea = value;

			// Listeners hear only about changes made through this setter. OEIUnserialize writes
			// m_cEntryArea directly, so loading a file raises nothing here.
			if (EntryAreaChanged != null)
				EntryAreaChanged(this, EventArgs.Empty);
		}
	}
	/// <summary>
	/// Raised when <see cref="EntryArea"/> is changed.
	/// </summary>
	[Browsable( false )]
	public EventHandler EntryAreaChanged;

	/// <summary>
	/// Orientation at which players start.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "StartingArea")]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_EntryOrientation")]
	public RHQuaternion EntryOrientation
	{
		get
		{
			return m_cEntryOrientation;
		}
		set
		{
			m_cEntryOrientation = value;

			// Orientation and position share EntryPointChanged, so a handler cannot tell from the
			// event alone which of the two changed. Like EntryArea, loading a file sets both
			// backing fields directly without raising it.
			if ( EntryPointChanged != null )
				EntryPointChanged( this, EventArgs.Empty );
		}
	}

	/// <summary>
	/// Position at which players start.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "StartingArea")]
	[TypeConverter(typeof(DaltaVex.Utils.Vector3TypeConverter))]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_EntryPosition")]
	public System.Numerics.Vector3 EntryPosition
	{
		get
		{
			return m_cEntryPosition;
		}
		set
		{
			m_cEntryPosition = value;

			if ( EntryPointChanged != null )
				EntryPointChanged( this, EventArgs.Empty );
		}
	}
	/// <summary>
	/// Raised when either <see cref="EntryOrientation"/> or <see cref="EntryPosition"/> are changed.
	/// </summary>
	[Browsable( false )]
	public EventHandler EntryPointChanged;

	/// <summary>
	/// List of haks to be loaded at module start.
	/// </summary>
	[Editor(typeof(TORMERENCollectionUITypeEditor), typeof(UITypeEditor))]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_HakPaks")]
	public HakPakCollection HakPaks
	{
		get
		{
			return m_cHakPaks;
		}
		set
		{
			m_cHakPaks = value;

			// Assigning a collection registers repositories for all of its haks immediately.
			// Repositories added for the previous collection are not removed here; ClearHackPaks
			// is what unregisters them.
			LoadHakPaks();
		}
	}

	/// <summary>
	/// Unique identifier assigned to this module (assigned when a module is created).
	/// </summary>
	[Browsable( false )]
	public Guid ModuleID
	{
		get
		{
			return m_bModuleID;
		}
		// A plain assignment with no event; OEIUnserialize likewise writes the field directly from
		// Mod_ID.
		set
		{
			m_bModuleID = value;
		}
	}

	/// <summary>
	/// ID of the campaign this module belongs to (Empty GUID if it doesn't belong to one).
	/// </summary>
	[NonSerialized]
	public EventHandler CampaignIDChanged;
	[Browsable( false )]
	public Guid CampaignID
	{
		get
		{
			return m_bCampaignID;
		}

		set
		{
			// Because OEIUnserialize assigns through this property, CampaignIDChanged fires on
			// every load, even when the ID read from the file matches the current one.
			m_bCampaignID = value;

			if ( CampaignIDChanged != null )
				CampaignIDChanged( this, EventArgs.Empty );
		}
	}

	/// <summary>
	/// Minimum game version to successfully load the module.
	/// </summary>
	[ReadOnly(true)]
	public string MinimumGameVersion
	{
		get
		{
			return m_cMinimumGameVersion;
		}
		set
		{
			m_cMinimumGameVersion = value;
		}
	}

	/// <summary>
	/// How many minutes in real time are equivalent to a game hour.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Time")]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_MinutesPerGameHour")]
	public byte MinutesPerGameHour
	{
		get
		{
			return m_bMinutesPerGameHour;
		}
		set
		{
			m_bMinutesPerGameHour = value;

			// MinutesPerGameHour is the only time setting that raises an event. Loading a file
			// writes m_bMinutesPerGameHour directly, so TimeScaleChanged is not raised by a load.
			if (TimeScaleChanged != null)
				TimeScaleChanged(this, EventArgs.Empty);
		}
	}
	/// <summary>
	/// Raised when TimeScale is changed ( MinutePerGameHour ).
	/// </summary>
	[NonSerialized]
	public EventHandler TimeScaleChanged;

	/// <summary>
	/// Localizable name of the module.
	/// </summary>
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_Name")]
	public OEIExoLocString Name
	{
		get
		{
			return m_cName;
		}
		set
		{
			m_cName = value;
		}
	}

	/// <summary>
	/// Script to be called when an item is acquired.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
	[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
	[ResourceEntry("NSS")]
	[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnAquireItem")]
	public IResourceEntry OnAcquireItem
	{
		get
		{
			return m_cOnAcquireItem;
		}
		set
		{
			m_cOnAcquireItem = value;
		}
	}

	/// <summary>
	/// Script to be called when an item gets activated.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
	[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
	[ResourceEntry("NSS")]
	[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnActivateItem")]
	public IResourceEntry OnActivateItem
	{
		get
		{
			return m_cOnActivateItem;
		}
		set
		{
			m_cOnActivateItem = value;
		}
	}

	/// <summary>
	/// Script to be called when a client enters the module.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
	[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
	[ResourceEntry("NSS")]
	[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnClientEnter")]
	public IResourceEntry OnClientEnter
	{
		get
		{
			return m_cOnClientEnter;
		}
		set
		{
			m_cOnClientEnter = value;
		}
	}

	/// <summary>
	/// Script to be called when a client leaves the module.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
	[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
	[ResourceEntry("NSS")]
	[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnClientLeave")]
	public IResourceEntry OnClientLeave
	{
		get
		{
			return m_cOnClientLeave;
		}
		set
		{
			m_cOnClientLeave = value;
		}
	}

	/// <summary>
	/// Script to be called when a cutscene is aborted.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
	[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
	[ResourceEntry("NSS")]
	[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnCutsceneAbort")]
	public IResourceEntry OnCutsceneAbort
	{
		get
		{
			return m_cOnCutsceneAbort;
		}
		set
		{
			m_cOnCutsceneAbort = value;
		}
	}

	/// <summary>
	/// Script to be called on each heartbeat.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
	[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
	[ResourceEntry("NSS")]
	[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnHeartbeat")]
	public IResourceEntry OnHeartbeat
	{
		get
		{
			return m_cOnHeartbeat;
		}
		set
		{
			m_cOnHeartbeat = value;
		}
	}

	/// <summary>
	/// Script to be called when the module is loaded.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
	[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
	[ResourceEntry("NSS")]
	[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnModuleLoad")]
	public IResourceEntry OnModuleLoad
	{
		get
		{
			return m_cOnModuleLoad;
		}
		set
		{
			m_cOnModuleLoad = value;
		}
	}

	/// <summary>
	/// Script to be called when the module is started.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
	[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
	[ResourceEntry("NSS")]
	[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnModuleStart")]
	public IResourceEntry OnModuleStart
	{
		get
		{
			return m_cOnModuleStart;
		}
		set
		{
			m_cOnModuleStart = value;
		}
	}

	/// <summary>
	/// Script to be called when a PC loads in.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
	[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
	[ResourceEntry("NSS")]
	[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnPCLoaded")]
	public IResourceEntry OnPCLoaded
	{
		get
		{
			return m_cOnPCLoaded;
		}
		set
		{
			m_cOnPCLoaded = value;
		}
	}

	/// <summary>
	/// Script to be called when the PC dies.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
	[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
	[ResourceEntry("NSS")]
	[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnPlayerDeath")]
	public IResourceEntry OnPlayerDeath
	{
		get
		{
			return m_cOnPlayerDeath;
		}
		set
		{
			m_cOnPlayerDeath = value;
		}
	}
	/// <summary>
	/// Script to be called when the PC is dying.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
	[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
	[ResourceEntry("NSS")]
	[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnPlayerDying")]
	public IResourceEntry OnPlayerDying
	{
		get
		{
			return m_cOnPlayerDying;
		}
		set
		{
			m_cOnPlayerDying = value;
		}
	}

	/// <summary>
	/// Script to be called when an item is equipped.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
	[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
	[ResourceEntry("NSS")]
	[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnPlayerEquipItem")]
	public IResourceEntry OnPlayerEquipItem
	{
		get
		{
			return m_cOnPlayerEquipItem;
		}
		set
		{
			m_cOnPlayerEquipItem = value;
		}
	}

	/// <summary>
	/// Script to be called when a PC levels Up.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
	[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
	[ResourceEntry("NSS")]
	[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnPlayerLevelUp")]
	public IResourceEntry OnPlayerLevelUp
	{
		get
		{
			return m_cOnPlayerLevelUp;
		}
		set
		{
			m_cOnPlayerLevelUp = value;
		}
	}

	/// <summary>
	/// Script to be called when a PC rests.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
	[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
	[ResourceEntry("NSS")]
	[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnPlayerRest")]
	public IResourceEntry OnPlayerRest
	{
		get
		{
			return m_cOnPlayerRest;
		}
		set
		{
			m_cOnPlayerRest = value;
		}
	}

	/// <summary>
	/// Script to be called when an item is unequipped.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
	[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
	[ResourceEntry("NSS")]
	[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnPlayerUnequipItem")]
	public IResourceEntry OnPlayerUnequipItem
	{
		get
		{
			return m_cOnPlayerUnequipItem;
		}
		set
		{
			m_cOnPlayerUnequipItem = value;
		}
	}

	/// <summary>
	/// Script to be called when a PC respawns.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
	[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
	[ResourceEntry("NSS")]
	[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnPlayerRespawn")]
	public IResourceEntry OnPlayerRespawn
	{
		get
		{
			return m_cOnPlayerRespawn;
		}
		set
		{
			m_cOnPlayerRespawn = value;
		}
	}

	/// <summary>
	/// Script to be called when an item is unacquired.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
	[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
	[ResourceEntry("NSS")]
	[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnUnacquireItem")]
	public IResourceEntry OnUnacquireItem
	{
		get
		{
			return m_cOnUnacquireItem;
		}
		set
		{
			m_cOnUnacquireItem = value;
		}
	}

	/// <summary>
	/// Script to be called when a UserDefined event is triggered.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
	[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
	[ResourceEntry("NSS")]
	[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnUserDefined")]
	public IResourceEntry OnUserDefined
	{
		get
		{
			return m_cOnUserDefined;
		}
		set
		{
			m_cOnUserDefined = value;
		}
	}

	/// <summary>
	/// Script to be called on chat.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
	[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
	[ResourceEntry("NSS")]
	[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_OnChat")]
	public IResourceEntry OnChat
	{
		get
		{
			return m_cOnChat;
		}
		set
		{
			m_cOnChat = value;
		}
	}

	/// <summary>
	/// Day at which the module starts (from 1-28).
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Time")]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_StartDay")]
	public byte StartDay
	{
		get
		{
			return m_bStartDay;
		}
		set
		{
			m_bStartDay = value;
		}
	}

	/// <summary>
	/// Hour (from 0 to 23) at which the module starts.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Time")]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_StartHour")]
	public byte StartHour
	{
		get
		{
			return m_bStartHour;
		}
		set
		{
			m_bStartHour = value;
		}
	}

	/// <summary>
	/// Month (from 1-12) at which the module starts.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Time")]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_StartMonth")]
	public byte StartMonth
	{
		get
		{
			return m_bStartMonth;
		}
		set
		{
			m_bStartMonth = value;
		}
	}

	/// <summary>
	/// Movie to be played automatically when the module starts.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "StartingArea")]
	[ResourceEntry("BIK")]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_StartMovie")]
	public IResourceEntry StartMovie
	{
		get
		{
			return m_cStartMovie;
		}
		set
		{
			m_cStartMovie = value;
		}
	}

	/// <summary>
	/// Year at which the module starts.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Time")]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_StartYear")]
	public uint StartYear
	{
		get
		{
			return m_uiStartYear;
		}
		set
		{
			m_uiStartYear = value;
		}
	}

	/// <summary>
	/// Module tag.
	/// </summary>
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_Tag")]
	public string Tag
	{
		get
		{
			return m_cTag;
		}
		set
		{
			m_cTag = value;
		}
	}

	/// <summary>
	/// List of module variables and their values.
	/// </summary>
	[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_Variables")]
	[NWN2ExportableProperty(NWN2ExportablePropertyType.Variables)]
	public NWN2ScriptVarTable Variables
	{
		get
		{
			return m_cVarTable;
		}
		set
		{
			m_cVarTable = value;
		}
	}

	/// <summary>
	/// Scale factor of the XP awarded to the players.
	/// </summary>
	[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2ModuleInformation_XPScale")]
	public byte XPScale
	{
		get
		{
			return m_bXPScale;
		}
		set
		{
			m_bXPScale = value;
		}
	}

	/// <summary>
	/// the owner of this information
	/// </summary>
	[Browsable( false )]
	public NWN2GameModule Module
	{
		get
		{
			return m_cModule;
		}
		set
		{
			m_cModule = value;
		}
	}
	/// <summary>
	/// The owner is read by OEISerialize to build Mod_Area_list and must be non-null before saving.
	/// OEIUnserialize never reads it.
	/// </summary>
	private NWN2GameModule m_cModule;
	#endregion

	#region Interface
	#region IOEISerializable methods
	/// <summary>
	/// Loads this module's information from the specified disk file.
	/// </summary>
	/// <param name="sFilename">Name of the file from which to load this module's information.</param>
	public void OEIUnserialize(string sFilename)
	{
		// FileShare.Read lets other readers open the file while it is parsed, and the using block
		// disposes the stream even if parsing throws.
		using (FileStream cStream = new FileStream(sFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
		{
			OEIUnserialize(cStream);
			cStream.Close();
		}
	}

	/// <summary>
	/// Loads this module's information from the provided stream.
	/// </summary>
	/// <param name="cStream">Stream containing this module's information.</param>
	public void OEIUnserialize(Stream cStream)
	{
		// The whole GFF is parsed from the stream here. Every later read goes through a Safe
		// accessor that is given an explicit fallback value. For example, an absent Mod_DawnHour
		// gives 0, an absent Mod_MinPerHour gives 2 and an absent Mod_XPScale gives 100.
		GFFFile cModuleInfo = new GFFFile(cStream);

		//NX1 required
		int iNX1Pack = cModuleInfo.TopLevelStruct.GetWordSafe("Expansion_Pack", ((ushort)0));
		// Both expansion words fall back to 0 when the field is absent.
		int iNX2Pack = cModuleInfo.TopLevelStruct.GetWordSafe("Expansion_Pack2", ((ushort)0));
		// Expansion_Pack is mapped case by case: 0 and 3 both load as false, and any other value
		// loads as true. OEISerialize writes only 0 or 1, so a file read with 3 is saved back with
		// 0.
		if (iNX1Pack.Equals(3))
		{
		   m_usNX1Required = false; //  no expantion units
		}
		else 
		{
		  // For example, a word of 1 or 2 makes NX1 required. Expansion_Pack2, just below, has no
		  // special value: any nonzero word sets NX2Required.
		  m_usNX1Required = (0 != iNX1Pack);
		}
		
		
		//NX2 required
		m_usNX2Required = (0 != iNX2Pack);

		//Cached scripts
		foreach (GFFStruct cEntry in cModuleInfo.TopLevelStruct.GetListSafe("Mod_CacheNSSList").StructList)
		{
			// Each struct's ResRef is resolved as an NSS resource entry and appended in list
			// order. Because m_cCachedScripts is not cleared first, loading twice into the same
			// instance adds to the existing entries.
			m_cCachedScripts.Add(ResourceManager.Instance.GetEntry(cEntry.GetResRefSafe("ResRef"), ObleLorTypes.GetResourceType("NSS")));
		}

		//Custom talk file
		CustomTalkFile = cModuleInfo.TopLevelStruct.GetStringSafe("Mod_CustomTlk");

		//Dawn hour
		m_bDawnHour = cModuleInfo.TopLevelStruct.GetByteSafe("Mod_DawnHour", ((byte)0));

		//Description
		m_cDescription = cModuleInfo.TopLevelStruct.GetExoLocStringSafe("Mod_Description");

		//Dusk hour
		m_bDuskHour = cModuleInfo.TopLevelStruct.GetByteSafe("Mod_DuskHour", ((byte)0));

		//Entry area
		m_cEntryArea = ResourceManager.Instance.GetEntry(cModuleInfo.TopLevelStruct.GetResRefSafe("Mod_Entry_Area"), ObleLorTypes.GetResourceType("ARE"));

		//Entry orientation
		m_cEntryOrientation = GFFStruct.GetFlatOrientation(cModuleInfo.TopLevelStruct, "Mod_Entry_Dir_X", "Mod_Entry_Dir_Y");
		// A rotation of pi radians about Z, which is a half turn. OEISerialize builds the same
		// rotation before it writes the direction fields.
		RHQuaternion cRotationZ = RHQuaternion.RotationZ((float)Math.PI);
		// The flat orientation read from the two direction fields is combined with the half turn.
		// The save path's matching Multiply is what relates the stored value back to the file, so
		// change both sides together.
		m_cEntryOrientation.Multiply(cRotationZ);

		//Entry position
		m_cEntryPosition = GFFStruct.GetVector3(cModuleInfo.TopLevelStruct, "Mod_Entry_X", "Mod_Entry_Y", "Mod_Entry_Z");

		// Hak names from Mod_HakList are appended to m_cHakPaks in file order. Existing entries
		// are kept, as with the cached scripts.
		foreach (GFFStruct cEntry in cModuleInfo.TopLevelStruct.GetListSafe("Mod_HakList").StructList)
		{
			AddHakPak(cEntry.GetStringSafe("Mod_Hak"));
		}

		// A lone top-level Mod_Hak string is also accepted and appended after the list entries
		// when it is present and non-empty. OEISerialize never writes Mod_Hak, only Mod_HakList,
		// so after a save that hak is stored in the list.
		if (cModuleInfo.TopLevelStruct.Contains("Mod_Hak"))
		{
			string cHakPak = cModuleInfo.TopLevelStruct.GetStringSafe("Mod_Hak");
			if (cHakPak != string.Empty)
			{
				AddHakPak(cHakPak);
			}
		}

		// Repositories are registered for every hak now in the collection. This happens before the
		// script and movie lookups below, though after the entry area lookup above. From here on,
		// values are written straight to fields, so the CampaignID assignment is the only one that
		// raises an event. A missing Mod_ID or Campaign_ID falls back to a 16-byte zeroed buffer,
		// the length the Guid constructor requires.
		LoadHakPaks();

		//Unique module ID
		m_bModuleID = new Guid(cModuleInfo.TopLevelStruct.GetVoidDataSafe("Mod_ID", new byte[16]));

		//Campaign ID
		CampaignID = new Guid(cModuleInfo.TopLevelStruct.GetVoidDataSafe("Campaign_ID", new byte[16]));

		//Minutes per game hour
		m_bMinutesPerGameHour = cModuleInfo.TopLevelStruct.GetByteSafe("Mod_MinPerHour", ((byte)2));

		//Minimum game version
		m_cMinimumGameVersion = cModuleInfo.TopLevelStruct.GetStringSafe("Mod_MinGameVer");

		//Module name
		m_cName = cModuleInfo.TopLevelStruct.GetExoLocStringSafe("Mod_Name");

		//OnAquireItem
		m_cOnAcquireItem = ResourceManager.Instance.GetEntry(cModuleInfo.TopLevelStruct.GetResRefSafe("Mod_OnAcquirItem"), ObleLorTypes.GetResourceType("NSS"));

		//OnActivateItem
		m_cOnActivateItem = ResourceManager.Instance.GetEntry(cModuleInfo.TopLevelStruct.GetResRefSafe("Mod_OnActvtItem"), ObleLorTypes.GetResourceType("NSS"));

		//OnClientEnter
		m_cOnClientEnter = ResourceManager.Instance.GetEntry(cModuleInfo.TopLevelStruct.GetResRefSafe("Mod_OnClientEntr"), ObleLorTypes.GetResourceType("NSS"));

		//OnClientLeave
		m_cOnClientLeave = ResourceManager.Instance.GetEntry(cModuleInfo.TopLevelStruct.GetResRefSafe("Mod_OnClientLeav"), ObleLorTypes.GetResourceType("NSS"));

		//OnCutsceneAbort
		m_cOnCutsceneAbort = ResourceManager.Instance.GetEntry(cModuleInfo.TopLevelStruct.GetResRefSafe("Mod_OnCutsnAbort"), ObleLorTypes.GetResourceType("NSS"));

		//OnHeartbeat
		m_cOnHeartbeat = ResourceManager.Instance.GetEntry(cModuleInfo.TopLevelStruct.GetResRefSafe("Mod_OnHeartbeat"), ObleLorTypes.GetResourceType("NSS"));

		//OnModuleLoad
		m_cOnModuleLoad = ResourceManager.Instance.GetEntry(cModuleInfo.TopLevelStruct.GetResRefSafe("Mod_OnModLoad"), ObleLorTypes.GetResourceType("NSS"));

		//OnModuleStart
		m_cOnModuleStart = ResourceManager.Instance.GetEntry(cModuleInfo.TopLevelStruct.GetResRefSafe("Mod_OnModStart"), ObleLorTypes.GetResourceType("NSS"));

		//OnPCLoaded
		m_cOnPCLoaded = ResourceManager.Instance.GetEntry(cModuleInfo.TopLevelStruct.GetResRefSafe("Mod_OnPCLoaded"), ObleLorTypes.GetResourceType("NSS"));

		//OnPlayerDeath
		m_cOnPlayerDeath = ResourceManager.Instance.GetEntry(cModuleInfo.TopLevelStruct.GetResRefSafe("Mod_OnPlrDeath"), ObleLorTypes.GetResourceType("NSS"));

		//OnPlayerDying
		m_cOnPlayerDying = ResourceManager.Instance.GetEntry(cModuleInfo.TopLevelStruct.GetResRefSafe("Mod_OnPlrDying"), ObleLorTypes.GetResourceType("NSS"));

		//OnPlayerEquipItem
		m_cOnPlayerEquipItem = ResourceManager.Instance.GetEntry(cModuleInfo.TopLevelStruct.GetResRefSafe("Mod_OnPlrEqItm"), ObleLorTypes.GetResourceType("NSS"));

		//OnPlayerLevelUp
		m_cOnPlayerLevelUp = ResourceManager.Instance.GetEntry(cModuleInfo.TopLevelStruct.GetResRefSafe("Mod_OnPlrLvlUp"), ObleLorTypes.GetResourceType("NSS"));

		//OnPlayerRest
		m_cOnPlayerRest = ResourceManager.Instance.GetEntry(cModuleInfo.TopLevelStruct.GetResRefSafe("Mod_OnPlrRest"), ObleLorTypes.GetResourceType("NSS"));

		//OnPlayerUnequipItem
		m_cOnPlayerUnequipItem = ResourceManager.Instance.GetEntry(cModuleInfo.TopLevelStruct.GetResRefSafe("Mod_OnPlrUnEqItm"), ObleLorTypes.GetResourceType("NSS"));

		//OnPlayerRespawn
		m_cOnPlayerRespawn = ResourceManager.Instance.GetEntry(cModuleInfo.TopLevelStruct.GetResRefSafe("Mod_OnSpawnBtnDn"), ObleLorTypes.GetResourceType("NSS"));

		//OnUnacquireItem
		m_cOnUnacquireItem = ResourceManager.Instance.GetEntry(cModuleInfo.TopLevelStruct.GetResRefSafe("Mod_OnUnAqreItem"), ObleLorTypes.GetResourceType("NSS"));

		//OnUserDefined
		m_cOnUserDefined = ResourceManager.Instance.GetEntry(cModuleInfo.TopLevelStruct.GetResRefSafe("Mod_OnUsrDefined"), ObleLorTypes.GetResourceType("NSS"));

		//OnChat
		m_cOnChat = ResourceManager.Instance.GetEntry(cModuleInfo.TopLevelStruct.GetResRefSafe("Mod_OnChat"), ObleLorTypes.GetResourceType("NSS"));

		//Start day
		m_bStartDay = cModuleInfo.TopLevelStruct.GetByteSafe("Mod_StartDay", ((byte)0));

		//Start hour
		m_bStartHour = cModuleInfo.TopLevelStruct.GetByteSafe("Mod_StartHour", ((byte)0));

		//Start month
		m_bStartMonth = cModuleInfo.TopLevelStruct.GetByteSafe("Mod_StartMonth", ((byte)0));

		//Start movie
		m_cStartMovie = ResourceManager.Instance.GetEntry(cModuleInfo.TopLevelStruct.GetResRefSafe("Mod_StartMovie"), ObleLorTypes.GetResourceType("BIK"));

		//Start year
		m_uiStartYear = cModuleInfo.TopLevelStruct.GetDwordSafe("Mod_StartYear", 0);

		//Module tag
		m_cTag = cModuleInfo.TopLevelStruct.GetStringSafe("Mod_Tag");

		//Variables
		m_cVarTable.LoadFromGFFList(cModuleInfo.TopLevelStruct.GetListSafe("VarTable"));

		//XP scale
		m_bXPScale = cModuleInfo.TopLevelStruct.GetByteSafe("Mod_XPScale", ((byte)100));
	}

	/// <summary>
	/// Serializes this module into the specified disk file.
	/// </summary>
	/// <param name="sFilename">Name of the file to which to serialize this module.</param>
	public void OEISerialize(string sFilename)
	{
		// FileMode.Create creates the file or truncates it, and FileShare.None keeps other handles
		// out until the using block disposes the stream.
		using (FileStream cStream = CommonUtils.CreateWriteStreamOverwriteReadOnly(sFilename, FileMode.Create, FileAccess.Write, FileShare.None))
		{
			OEISerialize(cStream);
			cStream.Close();
		}
	}

	/// <summary>
	/// Serializes this module into the provided stream.
	/// </summary>
	/// <param name="cStream">Stream to receive the serialized module.</param>
	public void OEISerialize(Stream cStream)
	{
		// A fresh GFF tree is built on every save, so any field not added below is absent from the
		// output, even if the file that was loaded contained it.
		GFFFile cModuleInfo = new GFFFile();
		// The four-character type tag ends with a space.
		cModuleInfo.FileHeader.FileType = "IFO ";

		//NX1 required
		UInt16 usNX1Required = (UInt16)(m_usNX1Required ? 1 : 0);
		// Written as 1 or 0 only; the special handling of other values exists solely on the read
		// side.
		UInt16 usNX2Required = (UInt16)(m_usNX2Required ? 1 : 0);
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Expansion_Pack", usNX1Required));
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Expansion_Pack2", usNX2Required));

		//Area list, just gets built from the desired modules areas at write time
		GFFList cAreaList = new GFFList();

		// m_cModule is dereferenced here, so saving requires an owning module. The list mirrors
		// that module's Areas at save time, and OEIUnserialize does not read it back.
		foreach (NWN2GameArea cArea in m_cModule.Areas.Values)
		{
			GFFStruct cAreaEntry = new GFFStruct();
			// The struct type numbers in this method are fixed constants: 6 for area entries, 9
			// for cached scripts and 8 for hak entries.
			cAreaEntry.StructType = 6;
			// Only the area's name is stored, converted to a resource reference.
			cAreaEntry.Fields.Add(GFFField.CreateGFFField("Area_Name", new OEIResRef(cArea.Name)));

			cAreaList.StructList.Add(cAreaEntry);
		}

		// Area entries appear in whatever order Areas.Values enumerates them.
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_Area_list", cAreaList));

		//Cached scripts
		GFFList cCachedScriptsList = new GFFList();

		foreach (IResourceEntry cEntry in m_cCachedScripts)
		{
			GFFStruct cScriptStruct = new GFFStruct();
			cScriptStruct.StructType = 9;
			// SafeResRef is used for every resource field in this method, including entries that
			// start as null, such as unset event scripts or a missing start movie.
			cScriptStruct.Fields.Add(GFFField.CreateGFFField("ResRef", ResourceEntry.SafeResRef(cEntry)));
			cCachedScriptsList.StructList.Add(cScriptStruct);
		}

		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_CacheNSSList", cCachedScriptsList));

		//Creator ID -- meaningless
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_Creator_ID", 2));

		//Custom talk file
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_CustomTlk", m_cCustomTalkFile));

		//Cutscenes
		GFFList cCutscenes = new GFFList();

		// The cutscene list is always written empty, because this class holds no cutscene data.
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_CutSceneList", cCutscenes));

		//Dawn hour
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_DawnHour", m_bDawnHour));

		//Description
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_Description", m_cDescription));

		//Dusk hour
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_DuskHour", m_bDuskHour));

		//Entry area
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_Entry_Area", ResourceEntry.SafeResRef(m_cEntryArea)));

		//Entry orientation
		RHQuaternion cRotationZ = RHQuaternion.RotationZ((float)Math.PI);
		// Applies the same half turn used on load to the current orientation before flattening it
		// into the two direction fields.
		RHQuaternion cInverseOrientation = RHQuaternion.Multiply(m_cEntryOrientation, cRotationZ);
		// The helper receives the top-level struct and both field names and writes the direction
		// fields there itself, so no Fields.Add is needed for them.
		GFFStruct.SaveFlatOrientation(cInverseOrientation, cModuleInfo.TopLevelStruct, "Mod_Entry_Dir_X", "Mod_Entry_Dir_Y");

		//Entry position
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_Entry_X", m_cEntryPosition.X));
		// The position is written as three separate float fields, matching the three names
		// GetVector3 reads on load.
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_Entry_Y", m_cEntryPosition.Y));
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_Entry_Z", m_cEntryPosition.Z));

		//Expansion list - ignored

		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_Expan_List", new GFFList()));

		//GVar list - ignored
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_GVar_List", new GFFList()));

		// One struct per hak in collection order, so reloading appends the haks back in the same
		// order and LoadHakPaks processes them identically.
		GFFList cHakPaksList = new GFFList();
		foreach (HakPak cHakPak in m_cHakPaks)
		{
			GFFStruct cHakEntry = new GFFStruct();
			cHakEntry.StructType = 8;
			// Only the bare name is stored; the ".hak" extension and the folder are added at load
			// time.
			cHakEntry.Fields.Add(GFFField.CreateGFFField("Mod_Hak", cHakPak.FileName));

			cHakPaksList.StructList.Add(cHakEntry);
		}

		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_HakList", cHakPaksList));

		//Unique module ID
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_ID", m_bModuleID.ToByteArray()));

		//Campaign ID
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Campaign_ID", m_bCampaignID.ToByteArray()));

		//Is save
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_IsSaveGame", ((byte)0)));

		//Minimum game version
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_MinGameVer", m_cMinimumGameVersion));

		//Minutes per game hour
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_MinPerHour", m_bMinutesPerGameHour));

		//Module name
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_Name", m_cName));

		//OnAcquireItem
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_OnAcquirItem", ResourceEntry.SafeResRef(m_cOnAcquireItem)));

		//OnActivateItem
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_OnActvtItem", ResourceEntry.SafeResRef(m_cOnActivateItem)));

		//OnClientEnter
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_OnClientEntr", ResourceEntry.SafeResRef(m_cOnClientEnter)));

		//OnClientLeave
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_OnClientLeav", ResourceEntry.SafeResRef(m_cOnClientLeave)));

		//OnCutsceneAbort
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_OnCutsnAbort", ResourceEntry.SafeResRef(m_cOnCutsceneAbort)));

		//OnHeartbeat
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_OnHeartbeat", ResourceEntry.SafeResRef(m_cOnHeartbeat)));

		//OnModuleLoad
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_OnModLoad", ResourceEntry.SafeResRef(m_cOnModuleLoad)));

		//OnModuleStart
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_OnModStart", ResourceEntry.SafeResRef(m_cOnModuleStart)));

		//OnPCLoaded
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_OnPCLoaded", ResourceEntry.SafeResRef(m_cOnPCLoaded)));

		//OnPlayerDeath
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_OnPlrDeath", ResourceEntry.SafeResRef(m_cOnPlayerDeath)));

		//OnPlayerDying
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_OnPlrDying", ResourceEntry.SafeResRef(m_cOnPlayerDying)));

		//OnPlayerEquipItem
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_OnPlrEqItm", ResourceEntry.SafeResRef(m_cOnPlayerEquipItem)));

		//OnPlayerLevelUp
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_OnPlrLvlUp", ResourceEntry.SafeResRef(m_cOnPlayerLevelUp)));

		//OnPlayerRest
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_OnPlrRest", ResourceEntry.SafeResRef(m_cOnPlayerRest)));

		//OnPlayerUnequip
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_OnPlrUnEqItm", ResourceEntry.SafeResRef(m_cOnPlayerUnequipItem)));

		//OnPlayerRespawn
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_OnSpawnBtnDn", ResourceEntry.SafeResRef(m_cOnPlayerRespawn)));

		//OnUnacquireItem
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_OnUnAqreItem", ResourceEntry.SafeResRef(m_cOnUnacquireItem)));

		//OnUserDefined
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_OnUsrDefined", ResourceEntry.SafeResRef(m_cOnUserDefined)));

		//OnChat
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_OnChat", ResourceEntry.SafeResRef(m_cOnChat)));

		//Start day
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_StartDay", m_bStartDay));

		//Start hour
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_StartHour", m_bStartHour));

		//Start month
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_StartMonth", m_bStartMonth));

		//Start movie
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_StartMovie", ResourceEntry.SafeResRef(m_cStartMovie)));

		//Start year
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_StartYear", m_uiStartYear));

		//Module tag
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_Tag", m_cTag));

		//Variables
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("VarTable", m_cVarTable.SaveToGFFList()));

		//Module version
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_Version", 3u));
		
		//XP scale
		cModuleInfo.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Mod_XPScale", m_bXPScale));

		// The finished tree is written to the stream in one call. An exception earlier in this
		// method, such as one caused by a missing owner module, means nothing from this save
		// reaches the stream.
		cModuleInfo.Save(cStream);
	}
	#endregion

	#region Methods
	/// <summary>
	/// Appends a HakPak with the given name without loading it and without checking for duplicates.
	/// OEIUnserialize calls this and then LoadHakPaks; other callers need LoadHakPaks to register
	/// the hak's repository.
	/// </summary>
	public void AddHakPak(string sFilename)
	{
		HakPak cHakPak = new HakPak();
		cHakPak.FileName = sFilename;
		m_cHakPaks.Add(cHakPak);
	}

	/// <summary>
	/// Unregisters the repository for each hak in the collection, then empties the collection and
	/// the 2DA cache. The path checks mirror LoadHakPaks, so the name used for the lookup is the
	/// same path the repository was created from.
	/// </summary>
	public void ClearHackPaks()
	{
		foreach (HakPak cHakPak in m_cHakPaks)
		{
			IResourceRepository cRepository = null;
            // Example: a hak named foo is checked first at Documents\Neverwinter Nights
            // 2\hak\foo.hak, and then under the resource manager's base directory.
            string localUser = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                "Neverwinter Nights 2\\hak\\" + cHakPak.FileName + ".hak");
			string sHakPakFile = ResourceManager.Instance.BaseDirectory + "\\hak\\" + cHakPak.FileName + ".hak";
			// As in LoadHakPaks, the per-user copy takes precedence when the file exists in both
			// places.
			if (File.Exists(localUser))
			{
				cRepository = ResourceManager.Instance.GetRepositoryByName(localUser);
			}
			else if (File.Exists(sHakPakFile))
			{
				cRepository = ResourceManager.Instance.GetRepositoryByName(sHakPakFile);
			}
			ResourceManager.Instance.RemoveRepository(cRepository);
		}
		// The collection is emptied only after every repository lookup, because the loop needs
		// each file name to rebuild its paths.
		m_cHakPaks.Clear();
		// Cleared once, after all the removals rather than after each one.
		TwoDAManager.Instance.Clear();
	}

	/// <summary>
	/// Loads all HakPaks currently in this module's HakPaks collection.
	/// </summary>
	public void LoadHakPaks()
	{
		// Go in reverse order so that the hak paks are loaded in the order they are listed in the list
		for (int i = m_cHakPaks.Size() - 1; i >= 0; --i)
		{
			// Example: with HakPaks holding A then B, i runs 1 then 0, so B's repository is added
			// before A's.
			HakPak cHakPak = m_cHakPaks[i];

			// Built from the resource manager's base directory and used only when no per-user copy
			// exists.
			string sGameHakFile = ResourceManager.Instance.BaseDirectory + "\\hak\\" + cHakPak.FileName + ".hak";
            string localUser = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                    "Neverwinter Nights 2\\hak\\" + cHakPak.FileName + ".hak");
			// The per-user folder under My Documents wins when the same hak exists in both places,
			// and at most one repository is added per hak.
			if (File.Exists(localUser))
			{
				ERFResourceRepository cRepository = new ERFResourceRepository(localUser);
				ResourceManager.Instance.AddRepository(cRepository);
				// The 2DA cache is cleared after each added repository, so tables cached before
				// this hak was registered are dropped.
				TwoDAManager.Instance.Clear();
			}
			else if (File.Exists(sGameHakFile))
			{
				// Same registration as above, but for the copy under the game's base directory.
				ERFResourceRepository cRepository = new ERFResourceRepository(sGameHakFile);
				ResourceManager.Instance.AddRepository(cRepository);
				TwoDAManager.Instance.Clear();
			}
			else
			{
				// A hak found in neither folder is reported in a modal error box that names the
				// per-user path. Nothing is added for it and the loop continues, so a module load
				// with several missing haks shows one box for each.
				MessageBox.Show(string.Format(RMManager.GetString(this.GetType(),"ES_NWN2ModuleInformation_LoadHakPaks_MessageBox"),localUser), "NWN2 - Toolset", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
	#endregion
	#endregion
}
}
