/*
 * Holds the settings of a campaign and moves them to and from a GFF file of type "CAM ". Blueprint
 * access is passed to an internal NWN2BlueprintSet, and area, conversation and script access is
 * passed to an internal NWN2GameResourceContainerData. OEIUnserialize reads each option from the
 * top-level struct with a fallback default, and OEISerialize writes the options back under the
 * same field names. The Repository property must be set before the parameterless load and save and
 * before Activate. Activate registers the campaign folder tree with the ResourceManager, rescans
 * contents, reloads blueprints and opens or creates the journal; Deactivate undoes the
 * registration.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;


using IxvaBex.Data;
using IxvaBex.NWN2.Data.TypedCollections;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.Journal;

namespace IxvaBex.NWN2.Data.Campaign
{
	///////////////////////////////////////////////////////////////////////////

	public class NWN2Campaign : IOEISerializable, INWN2BlueprintSet, INWN2GameResourceContainer
	{
		/// <summary>
		/// Defaults shared by the field initialisers and the fallbacks in OEIUnserialize, so a new
		/// campaign and a file missing these fields end up with the same XP settings.
		/// </summary>
		public const float DEFAULT_COMPANION_XP_WEIGHT = 0;
		public const float DEFAULT_HENCHMAN_XP_WEIGHT = 0;
		public const bool DEFAULT_AUTO_XP_AWARDING = true;
		public const byte DEFAULT_LEVEL_CAP = 20;
		public const int DEFAULT_XP_CAP = 253000;

		//////////////////////////////////////////////////////////////////////////
		//
		//	INWN2BlueprintSet members
		//

		[Browsable(false)]
		public NWN2BlueprintCollection Creatures
		{
			get
			{
				// Each blueprint collection property only forwards to m_cBlueprints, so the lists
				// seen here are the same objects that LoadBlueprints fills and Activate clears.
				return m_cBlueprints.Creatures;
			}
		}

		[Browsable(false)]
		public NWN2BlueprintCollection Doors
		{
			get
			{
				return m_cBlueprints.Doors;
			}
		}

		[Browsable(false)]
		public NWN2BlueprintCollection Encounters
		{
			get
			{
				return m_cBlueprints.Encounters;
			}
		}

		[Browsable(false)]
		public NWN2BlueprintCollection Items
		{
			get
			{
				return m_cBlueprints.Items;
			}
		}

		[Browsable(false)]
		public NWN2BlueprintCollection Placeables
		{
			get
			{
				return m_cBlueprints.Placeables;
			}
		}

		[Browsable(false)]
		public NWN2BlueprintCollection Sounds
		{
			get
			{
				return m_cBlueprints.Sounds;
			}
		}

		[Browsable(false)]
		public NWN2BlueprintCollection StaticCameras
		{
			get
			{
				return m_cBlueprints.StaticCameras;
			}
		}

		[Browsable(false)]
		public NWN2BlueprintCollection Stores
		{
			get
			{
				return m_cBlueprints.Stores;
			}
		}

		[Browsable(false)]
		public NWN2BlueprintCollection Triggers
		{
			get
			{
				return m_cBlueprints.Triggers;
			}
		}

		[Browsable(false)]
		public NWN2BlueprintCollection Waypoints
		{
			get
			{
				return m_cBlueprints.Waypoints;
			}
		}

		[Browsable(false)]
		public NWN2BlueprintCollection Trees
		{
			get
			{
				return m_cBlueprints.Trees;
			}
		}

		[Browsable(false)]
		public NWN2BlueprintCollection EnvironmentObjects
		{
			get
			{
				return m_cBlueprints.EnvironmentObjects;
			}
		}

		[Browsable(false)]
		public NWN2BlueprintCollection Lights
		{
			get
			{
				return m_cBlueprints.Lights;
			}
		}

		[Browsable(false)]
		public NWN2BlueprintCollection PlacedEffects
		{
			get
			{
				return m_cBlueprints.PlacedEffects;
			}
		}

		/// <summary>
		/// The full list of blueprint collections, which Activate walks to empty every collection
		/// before reloading.
		/// </summary>
		[Browsable(false)]
		public IList BlueprintCollections
		{
			get
			{
				return m_cBlueprints.BlueprintCollections;
			}
		}

		[Browsable(false)]
		public object BlueprintOwner
		{
			get
			{
				return m_cBlueprints.BlueprintOwner;
			}
			set
			{
				m_cBlueprints.BlueprintOwner = value;
			}
		}

		/// <summary>
		/// The blueprint set behind this property is built with NWN2BlueprintLocationType.Campaign,
		/// so this reports that location unless the set changes it.
		/// </summary>
		[Browsable(false)]
		public NWN2BlueprintLocationType BlueprintLocation
		{
			get
			{
				return m_cBlueprints.BlueprintLocation;
			}
		}

		/// <summary>
		/// Areas, conversations and scripts come from m_cGRCData, which RescanContents and Activate
		/// refill from the campaign repositories.
		/// </summary>
		[Browsable(false)]
		public NWN2GameAreaDictionary Areas
		{
			get
			{
				return m_cGRCData.Areas;
			}
		}

		[Browsable(false)]
		public NWN2GameConversationDictionary Conversations
		{
			get
			{
				return m_cGRCData.Conversations;
			}
		}

		[Browsable(false)]
		public NWN2GameScriptDictionary Scripts
		{
			get
			{
				return m_cGRCData.Scripts;
			}
		}

		/// <summary>
		/// The explicit interface member reads the container data's repository, which the public
		/// Repository setter keeps equal to m_cRepository.
		/// </summary>
		[Browsable(false)]
		DirectoryResourceRepository INWN2GameResourceContainer.Repository
		{
			get
			{
				return m_cGRCData.Repository;
			}
		}

		[Browsable(false)]
		public Guid CampaignID
		{
			get
			{
				return m_cGuid;
			}
			set
			{
				m_cGuid = value;
			}
		}

		/// <summary>
		/// A new campaign gets a fresh GUID; OEIUnserialize overwrites it with the stored value.
		/// </summary>
		private Guid m_cGuid = Guid.NewGuid();

		[OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Behavior"),
		OEILocalization.OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NNW2Campaign_StartingModule")]
		public string StartingModule
		{
			get { return m_sStartingModule; }
			set { m_sStartingModule = value; }
		}
		
		private string m_sStartingModule = string.Empty;

		[OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Behavior"),
		OEILocalization.OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NNW2Campaign_UsesPersonalReputations")]
		public bool UsesPersonalReputations
		{
			get { return m_bUsesPersonalReputations; }
			set { m_bUsesPersonalReputations = value; }
		}
		private bool m_bUsesPersonalReputations;

		[OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Behavior"),
        OEILocalization.OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NNW2Campaign_SuppressRestMessages")]
        public bool SuppressRestMessages
        {
            get { return m_bSuppressRestMessages; }
            set { m_bSuppressRestMessages = value; }
        }
        private bool m_bSuppressRestMessages;

        [OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Behavior"),
         OEILocalization.OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NNW2Campaign_PartyCreation")]
        public bool PartyCreation
        {
            get { return m_bPartyCreation; }
            set { m_bPartyCreation = value; }
        }
        private bool m_bPartyCreation;

        [OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Behavior"),
       OEILocalization.OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NNW2Campaign_PartyCreationSize")]
        public byte PartyCreationSize
        {
            get { return m_nPartyCreationSize; }
            set { m_nPartyCreationSize = value; }
        }
        /// <summary>
        /// Four is also the fallback OEIUnserialize uses when Cam_PartySize is absent, so new and
        /// loaded campaigns agree.
        /// </summary>
        private byte m_nPartyCreationSize = 4;

        [OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Behavior"),
       OEILocalization.OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NNW2Campaign_DLGPartySwap")]
        public bool DLGPartySwap
        {
            get { return m_bDLGPartySwap; }
            set { m_bDLGPartySwap = value; }
        }
        /// <summary>
        /// True by default, matching the fallback of 1 used when DLGPartySwap is read.
        /// </summary>
        private bool m_bDLGPartySwap = true;

        [OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Behavior"),
        OEILocalization.OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NNW2Campaign_AllowUnrestrictedLevelUp")]
        public bool AllowUnrestrictedLevelUp
        {
            get { return m_bAllowUnrestrictedLevelUp; }
            set { m_bAllowUnrestrictedLevelUp = value; }
        }
        private bool m_bAllowUnrestrictedLevelUp;

		[OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Behavior"),
        OEILocalization.OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NNW2Campaign_ConversationDistance")]
		public int ConversationDistance
		{
			get { return m_nConversationDistance; }
			set { m_nConversationDistance = value; }
		}
		/// <summary>
		/// Stored under the GFF field name NX2ConvoDist, not under the property name.
		/// </summary>
		private int m_nConversationDistance;

		[OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Behavior"),
		OEILocalization.OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NNW2Campaign_PartyMemberDying")]
		public bool PartyMemberDying
		{
			get { return m_bPartyMemberDying; }
			set { m_bPartyMemberDying = value; }
		}
		private bool m_bPartyMemberDying;

		[OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Behavior"),
        OEILocalization.OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NNW2Campaign_OverlandMPLock")]
		public bool OverlandMPLock
		{
			get { return m_bOverlandMPLock; }
			set { m_bOverlandMPLock = value; }
		}
		private bool m_bOverlandMPLock;

		[OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Behavior"),
		OEILocalization.OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NNW2Campaign_GameStateVariableName")]
		public TORMERENExoString GameStateVariableName
		{
			get { return m_GameStateVariableName; }
			set { m_GameStateVariableName = value; }
		}
		/// <summary>
		/// Written and read as an exo string field named GameStateVarName.
		/// </summary>
		public TORMERENExoString m_GameStateVariableName;

		[OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Behavior"),
		OEILocalization.OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NNW2Campaign_LoaderTipMax")]
		public int LoaderTipMax
		{
			get { return m_LoaderTipMax; }
			set { m_LoaderTipMax = value; }
		}
		public int m_LoaderTipMax;


		[OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Modifiers"),
		OEILocalization.OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NNW2Campaign_CompanionXPWeight")]
		public float CompanionXPWeight
		{
			get { return m_fCompanionXPWeight; }
			set { m_fCompanionXPWeight = value; }
		}
		private float m_fCompanionXPWeight = DEFAULT_COMPANION_XP_WEIGHT;

		[OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Modifiers"),
		OEILocalization.OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NNW2Campaign_HenchmanXPWeight")]
		public float HenchmanXPWeight
		{
			get { return m_fHenchmanXPWeight; }
			set { m_fHenchmanXPWeight = value; }
		}
		private float m_fHenchmanXPWeight = DEFAULT_HENCHMAN_XP_WEIGHT;

		[OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Modifiers"),
		OEILocalization.OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NNW2Campaign_AutoXPAwarding")]
		public bool AutoXPAwarding
		{
			get { return m_bAutoXPAwarding; }
			set { m_bAutoXPAwarding = value; }
		}
		private bool m_bAutoXPAwarding = DEFAULT_AUTO_XP_AWARDING;

		[OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Modifiers"),
		OEILocalization.OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NNW2Campaign_LevelCap")]
		public byte LevelCap
		{
			get { return m_nLevelCap; }
			set { m_nLevelCap = value; }
		}
		/// <summary>
		/// Stored as a byte field LvlCap, so any value from 0 to 255 round-trips.
		/// </summary>
		private byte m_nLevelCap = DEFAULT_LEVEL_CAP;

		[OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Modifiers"),
		OEILocalization.OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NNW2Campaign_XPCap")]
		public int XPCap
		{
			get { return m_nXPCap; }
			set { m_nXPCap = value; }
		}
		/// <summary>
		/// Written as an int field XPCap; OEIUnserialize falls back to DEFAULT_XP_CAP when the
		/// field is missing.
		/// </summary>
		private int m_nXPCap = DEFAULT_XP_CAP;


		[OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Behavior"),
		OEILocalization.OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NNW2Campaign_KeepJournalSynchedToLeader")]
		public bool KeepJournalSynchedToLeader
		{
			get { return m_bKeepJournalSynchedToLeader; }
			set { m_bKeepJournalSynchedToLeader = value; }
		}
		/// <summary>
		/// True by default, matching the JournalSynch fallback of 1 on load.
		/// </summary>
		private bool m_bKeepJournalSynchedToLeader = true;

		[OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Behavior"),
		OEILocalization.OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NNW2Campaign_PlayerCanAttackNeutrals")]
		public bool PlayersCanAttackNeutrals
		{
			get { return m_bCanAttackNeutrals; }
			set { m_bCanAttackNeutrals = value; }
		}
		/// <summary>
		/// Starts false for a new campaign, but a loaded file without an AttackNeut field yields
		/// true because the load fallback is 1.
		/// </summary>
		private bool m_bCanAttackNeutrals;

		[OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Behavior"),
		OEILocalization.OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NNW2Campaign_NoCharacterChanging")]
		public bool NoCharacterChanging
		{
			get { return m_bNoCharacterChanging; }
			set { m_bNoCharacterChanging = value; }
		}
		private bool m_bNoCharacterChanging;

		[OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Appearance"),
		OEILocalization.OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NNW2Campaign_Name")]
		public string Name
		{
			get
			{
				return m_sName;
			}
			set
			{
				// The old name is captured before the assignment so subscribers receive both
				// names; the event fires on every set, even when the value is unchanged.
				string sOldName = m_sName;
				m_sName = value;

				if( NameChanged != null )
				{
					NameChanged( this, new IxvaBex.Data.NameChangedEventArgs( this, sOldName, m_sName ) );
				}
			}
		}

		/// <summary>
		/// Restores the name without raising NameChanged, so a caller can revert a rename without
		/// triggering its own handlers again.
		/// </summary>
		internal void PutNameBack(string sName)
		{
			m_sName = sName;
		}

		private string m_sName = string.Empty;

		[OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Appearance"),
		OEILocalization.OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NNW2Campaign_DisplayName")]
		public OEIExoLocString DisplayName
		{
			get { return m_cDisplayName; }
			set { m_cDisplayName = value; }
		}
		private OEIExoLocString m_cDisplayName = new OEIExoLocString();

		[OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Appearance"),
		OEILocalization.OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NNW2Campaign_Description")]
		public OEIExoLocString Description
		{
			get { return m_cDescription; }
			set { m_cDescription = value; }
		}
		private OEIExoLocString m_cDescription = new OEIExoLocString();

		[Browsable(false)]
		public DirectoryResourceRepository Repository
		{
			get
			{
				return m_cRepository;
			}
			set
			{
				// First removes from the global ResourceManager every repository of the current
				// list that it still holds, so the old campaign folders stop answering lookups;
				// the list itself is not emptied here.
				foreach( IResourceRepository cRepository in m_cRepositories )
				{
					if( ResourceManager.Instance.Repositories.Contains( cRepository ) )
					{
						ResourceManager.Instance.RemoveRepository( cRepository );
					}
				}

				m_cRepository = value;

				// Keeps the container data pointing at the same folder, so the interface
				// Repository and the public one agree.
				m_cGRCData.Repository = value;
			}
		}
		private DirectoryResourceRepository m_cRepository;

		[Browsable(false)]
		public ResourceRepositoryCollection Repositories
		{
			get
			{
				return m_cRepositories;
			}
		}
		/// <summary>
		/// Filled by Activate with the folder tree of Repository and added to by MountFolder;
		/// Deactivate removes each entry from the ResourceManager.
		/// </summary>
		private ResourceRepositoryCollection m_cRepositories = new ResourceRepositoryCollection();

		[Browsable(false)]
		public List<string> Modules
		{
			get { return m_cModules; }
			set { m_cModules = value; }
		}
		/// <summary>
		/// Module names, written as the ModNames list of structs and rebuilt from it on load.
		/// </summary>
		private List<string> m_cModules = new List<string>();

		[Browsable(false)]
		public static string CampaignFileName
		{
			get
			{
				// Name of the campaign file inside the repository folder, used by the
				// parameterless OEISerialize and OEIUnserialize.
				return "Campaign.cam";
			}
		}
	
		private bool m_bActive = false;

        [Browsable(false)]
		public NWN2Journal Journal
		{
			get { return m_cJournal; }
		}
		/// <summary>
		/// Null until Activate creates it.
		/// </summary>
		private NWN2Journal m_cJournal;

        [Browsable(false)]
		public event IxvaBex.Data.NameChangedEventHandler NameChanged = null;

		/////////////////////////////////////////////////////////////////////////////

		private NWN2BlueprintSet m_cBlueprints = new NWN2BlueprintSet(NWN2BlueprintLocationType.Campaign);
		/// <summary>
		/// Holds the areas, conversations, scripts and repository behind the
		/// INWN2GameResourceContainer members that this class forwards.
		/// </summary>
		private NWN2GameResourceContainerData m_cGRCData = new NWN2GameResourceContainerData();

		public void OEIUnserialize(string sFilename)
		{
			// The file is opened read-only with read sharing, so other readers may hold it open
			// while the campaign loads.
			using (FileStream fsIn = new FileStream(sFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				OEIUnserialize(fsIn);
				fsIn.Close();
			}
		}

		public void OEIUnserialize(Stream cStream)
		{
			// Parses the whole stream as GFF, then reads every option from the top-level struct;
			// each Safe getter returns the given fallback when a field is absent.
			GFFFile cCAM = new GFFFile(cStream);

			StartingModule = cCAM.TopLevelStruct.GetStringSafe("StartModule");
			// A missing GUID field falls back to a new 16-byte buffer, which the Guid constructor
			// needs; a stored value of another length would make the constructor throw.
			CampaignID = new Guid(cCAM.TopLevelStruct.GetVoidDataSafe("GUID", new byte[16]));
			DisplayName = cCAM.TopLevelStruct.GetExoLocStringSafe("DisplayName");
			Description = cCAM.TopLevelStruct.GetExoLocStringSafe("Description");
			// This flag counts as set only when the stored int is exactly 1, while most other
			// flags count any non-zero value: a stored 2 gives false here, but 2 in NoCharChanging
			// gives true.
			UsesPersonalReputations = (cCAM.TopLevelStruct.GetIntSafe("UsePersonalRep", 0) == 1);
			CompanionXPWeight = cCAM.TopLevelStruct.GetFloatSafe("CompXPWt", DEFAULT_COMPANION_XP_WEIGHT);
			HenchmanXPWeight = cCAM.TopLevelStruct.GetFloatSafe("HenchXPWt", DEFAULT_HENCHMAN_XP_WEIGHT);
			AutoXPAwarding = (cCAM.TopLevelStruct.GetIntSafe("AutoXPAwd", 1) != 0);
			LevelCap = cCAM.TopLevelStruct.GetByteSafe("LvlCap", DEFAULT_LEVEL_CAP);
            XPCap = cCAM.TopLevelStruct.GetIntSafe("XPCap", DEFAULT_XP_CAP);
			// AttackNeut is read as a byte, matching the byte that OEISerialize writes; the other
			// flags are ints.
			PlayersCanAttackNeutrals = (cCAM.TopLevelStruct.GetByteSafe("AttackNeut", 1) != 0);
			KeepJournalSynchedToLeader = (cCAM.TopLevelStruct.GetIntSafe("JournalSynch", 1) != 0);
			NoCharacterChanging = (cCAM.TopLevelStruct.GetIntSafe("NoCharChanging", 0) != 0);
			GameStateVariableName = cCAM.TopLevelStruct.GetExoStringSafe("GameStateVarName");
			LoaderTipMax = cCAM.TopLevelStruct.GetIntSafe("LoaderTipMax", 0);
			SuppressRestMessages = (cCAM.TopLevelStruct.GetIntSafe("SuppressRestMsgs", 0) != 0);
			PartyCreation = (cCAM.TopLevelStruct.GetIntSafe("Cam_PartyCreate", 0) != 0);
			PartyCreationSize = cCAM.TopLevelStruct.GetByteSafe("Cam_PartySize", 4);
			DLGPartySwap = (cCAM.TopLevelStruct.GetIntSafe("DLGPartySwap", 1) != 0);
			ConversationDistance = cCAM.TopLevelStruct.GetIntSafe("NX2ConvoDist", 0);
			PartyMemberDying = (cCAM.TopLevelStruct.GetIntSafe("PartyMemberDying", 0) != 0);
			OverlandMPLock = (cCAM.TopLevelStruct.GetIntSafe("OL_MP_Lock", 0) != 0);
			AllowUnrestrictedLevelUp = (cCAM.TopLevelStruct.GetIntSafe("AllowUnrstrctLU", 0) != 0);

			// The list is cleared first, so loading into an existing campaign replaces its modules
			// rather than appending duplicates.
			m_cModules.Clear();
			foreach (GFFStruct cModule in cCAM.TopLevelStruct.GetListSafe("ModNames").StructList)
			{
				m_cModules.Add(cModule.GetStringSafe("ModuleName"));
			}
		}

		public void OEISerialize(string sFilename)
		{
            // FileMode.Create makes a new file or truncates an existing one, so a shorter result
            // leaves no stale bytes behind.
            using ( FileStream fsOut = CommonUtils.CreateWriteStreamOverwriteReadOnly( sFilename, FileMode.Create, FileAccess.Write, FileShare.None ) )
			{
				OEISerialize(fsOut);
				fsOut.Close();
			}
		}

		public void OEISerialize(Stream cStream)
		{
			GFFFile cCAM = new GFFFile();
			// The GFF type tag is four characters, so "CAM" is padded with a trailing space.
			cCAM.FileHeader.FileType = "CAM ";

			cCAM.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("StartModule", StartingModule));
			cCAM.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("GUID", CampaignID.ToByteArray()));
			cCAM.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("DisplayName", DisplayName));
			cCAM.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Description", Description));
			// Flags are written as 1 or 0 so the load side, whether it tests == 1 or != 0, reads
			// back the same value.
			cCAM.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("UsePersonalRep", (UsesPersonalReputations ? 1 : 0)));
			cCAM.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("CompXPWt", CompanionXPWeight));
			cCAM.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("HenchXPWt", HenchmanXPWeight));
			cCAM.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("AutoXPAwd", (AutoXPAwarding ? 1 : 0)));
			cCAM.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("LvlCap", LevelCap));
			cCAM.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("XPCap", XPCap));
			cCAM.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("JournalSynch", (KeepJournalSynchedToLeader ? 1 : 0)));
			// Cast to byte so the field type matches the GetByteSafe read; an int field here would
			// not match on load.
			cCAM.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("AttackNeut", (byte)(m_bCanAttackNeutrals ? 1 : 0)));
			cCAM.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("NoCharChanging", (m_bNoCharacterChanging ? 1 : 0)));
			cCAM.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("GameStateVarName", m_GameStateVariableName));
			cCAM.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("LoaderTipMax", m_LoaderTipMax));
			cCAM.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("SuppressRestMsgs", (m_bSuppressRestMessages ? 1 : 0)));
			cCAM.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Cam_PartyCreate", (m_bPartyCreation ? 1 : 0)));
			cCAM.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Cam_PartySize", m_nPartyCreationSize));
			cCAM.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("DLGPartySwap", (m_bDLGPartySwap ? 1 : 0)));
			cCAM.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("NX2ConvoDist", m_nConversationDistance));
			cCAM.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("PartyMemberDying", (m_bPartyMemberDying ? 1 : 0)));
			cCAM.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("OL_MP_Lock", (m_bOverlandMPLock ? 1 : 0)));
			cCAM.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("AllowUnrstrctLU", (m_bAllowUnrestrictedLevelUp ? 1 : 0)));
			// Each module name becomes its own struct with a ModuleName field, in list order,
			// which OEIUnserialize reads back in the same order.
			GFFList cModNames = new GFFList();
			for (int i = 0; i < m_cModules.Count; ++i)
			{
				GFFStruct cMod = new GFFStruct();
				cMod.Fields.Add(GFFField.CreateGFFField("ModuleName", m_cModules[i]));
				cModNames.StructList.Add(cMod);
			}
			cCAM.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("ModNames", cModNames));

			// The GFF data is written to the stream only once every field and the module list have
			// been added.
			cCAM.Save(cStream);
		}

		public bool Contains(INWN2Blueprint cBlueprint)
		{
			return m_cBlueprints.Contains(cBlueprint);
		}

		public NWN2BlueprintCollection GetBlueprintCollectionForType(NWN2ObjectType cType)
		{
			return m_cBlueprints.GetBlueprintCollectionForType(cType);
		}

		public NWN2BlueprintCollection GetBlueprintCollectionForResourceType( UInt16 usResourceType )
		{
			return m_cBlueprints.GetBlueprintCollectionForResourceType( usResourceType );
		}

		public NWN2BlueprintCollection GetBlueprintCollectionForResourceType( string sResourceType )
		{
			return m_cBlueprints.GetBlueprintCollectionForResourceType( sResourceType );
		}

		public void SaveBlueprints()
		{
			m_cBlueprints.SaveBlueprints();
		}

		public void LoadBlueprints(ResourceRepositoryCollection cRepositories)
		{
			m_cBlueprints.LoadBlueprints(cRepositories);
		}

		public void LoadBlueprint( IResourceEntry cEntry )
		{
			m_cBlueprints.LoadBlueprint( cEntry );
		}

		public object AddResource(object oObject)
		{
			return m_cGRCData.AddResource(oObject);
		}

		public void RemoveResource(object oObject)
		{
			m_cGRCData.RemoveResource(oObject);
		}

		public string GetTemporaryName( ModuleResourceType eType )
		{
			return m_cGRCData.GetTemporaryName( eType );
		}

		public string GetTemporaryName( ModuleResourceType eType, string sBaseName )
		{
			return m_cGRCData.GetTemporaryName( eType, sBaseName );
		}

		public bool IsNameOccupied( ModuleResourceType eType, string sName )
		{
			return m_cGRCData.IsNameOccupied( eType, sName );
		}

        public void RescanContents( ResourceRepositoryCollection cRepositories )
		{
			// Passes the campaign's own repository collection to the container data for the
			// rescan.
			m_cGRCData.RescanContents(m_cRepositories);
		}

		/////////////////////////////////////////////////////////////////////////////

		internal DirectoryResourceRepository MountFolder(string sPath)
		{
			// If the create directory fails, have it throw an exception.
			Directory.CreateDirectory(sPath);

			// The new folder is both recorded in m_cRepositories, so Deactivate will remove it,
			// and registered with the ResourceManager at once.
			DirectoryResourceRepository cDRR = new DirectoryResourceRepository(sPath);
			m_cRepositories.Add(cDRR);
			ResourceManager.Instance.AddRepository(cDRR);

			return cDRR;
		}

		public void Activate()
		{
			// The sequence below needs Repository to be set: the folder tree, the journal lookup
			// and the journal's file path all read it.
			m_bActive = true;

			LoadStage.Show("ES_LoadStage_CampaignFolders", Name);

			// Replaces the repository list with the campaign folder and its subfolders; every
			// entry is then registered so resource lookups can see campaign files.
			m_cRepositories = m_cRepository.GetRecursiveRepositories();
			foreach (IResourceRepository cRepository in m_cRepositories)
			{
				ResourceManager.Instance.AddRepository(cRepository);
			}

			LoadStage.Show("ES_LoadStage_CampaignFiles", Name);
			
			// Contents are rescanned after registration, so the container data sees the
			// repositories just added.
			m_cGRCData.RescanContents(m_cRepositories);

			foreach( NWN2BlueprintCollection cBC in BlueprintCollections )
			{
				cBC.Clear(); //Clear out all the blueprints from the GUI before we continue
			}

			// Blueprints load only after the collections are emptied, so running Activate again
			// does not leave earlier copies in the lists.
			LoadBlueprints(m_cRepositories);

			m_cJournal = new NWN2Journal();

			// The journal is looked up as the resource "module" with type JRL in the campaign
			// folder; a null result or a MissingResourceEntry both count as absent.
			IResourceEntry cEntry = ((ResourceRepository)Repository).FindResource(new OEIResRef("module"), ObleLorTypes.GetResourceType("JRL"));
			if (cEntry != null && !( cEntry is MissingResourceEntry ) )
			{
				m_cJournal.Resource = cEntry;
				m_cJournal.OEIUnserialize();
			}
			else
			{
				// Write the journal to disk so that it is bound to an actual directory entry.
				m_cJournal.OEISerialize(Path.Combine(Repository.DirectoryName, "module.jrl"));
				((ResourceRepository)Repository).Resources.Add(new DirectoryResourceEntry("module.jrl", Repository));
				// After the new file is written and its entry added to the folder's resources, the
				// lookup is repeated so the journal is bound to the entry the repository now
				// returns.
				cEntry = ((ResourceRepository)Repository).FindResource(new OEIResRef("module"), ObleLorTypes.GetResourceType("JRL"));
				m_cJournal.Resource = cEntry;
			}

			// Hooks the application's handlers to this container last, once its areas, blueprints
			// and journal are in place.
			IxvaBexMainForm.App.SetupHandlersForGameResourceContainer(this);
		}

		public void Deactivate()
		{
			m_bActive = false;

			// Remove the GRRM handlers for this container
			IxvaBexMainForm.App.ClearHandlersForGameResourceContainer(this);

			// Removes every repository held in the list, both those from Activate and any added by
			// MountFolder, from the global ResourceManager.
			foreach (IResourceRepository cRepository in m_cRepositories)
			{
				ResourceManager.Instance.RemoveRepository( cRepository );
			}
		}


		public void OEIUnserialize()
		{
			// The parameterless load needs the campaign folder to locate Campaign.cam, so it
			// throws when no repository is set.
			if (m_cRepository == null)
			{
                throw new Exception("Trying to unserialize a campaign without a repository set up");
			}
			OEIUnserialize(Path.Combine(m_cRepository.DirectoryName, CampaignFileName));
		}

		public void OEISerialize()
		{
			if (m_cRepository == null)
			{
                throw new Exception("Trying to serialize a campaign without a repository set up");
			}
			// Saves Campaign.cam into the repository folder, overwriting any existing file there.
			OEISerialize(Path.Combine(m_cRepository.DirectoryName, CampaignFileName));
		}
	}
}
