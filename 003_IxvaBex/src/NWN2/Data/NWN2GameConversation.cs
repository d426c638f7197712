/*
 * Holds one conversation resource for the editor: a tree of connectors whose lines sit in separate
 * entry and reply lists, plus conversation-wide settings shown as property-grid properties, all
 * kept in one NWN2GameConversationData object. Data is loaded lazily by reference counting: Demand
 * reads the resource's GFF stream on the first request, and Release clears the data when the last
 * reference goes. Editing methods such as InsertChild, InsertLink, RemoveNode and ReparentNode
 * keep the starting list, the flat connector list and the entry and reply lists in step, and set
 * HasChanged. Insert and remove also raise added and removed events. The conversation subscribes
 * to its own events, so each main question node (MQN) target gets linked copies of its MQN's
 * children, and every connector and line reports its changes back to the dirty flag.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;

using DaltaVex.IO;
using DaltaVex.IO.TwoDA;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;
using OEILocalization;

using IxvaBex.Data;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.ConversationData;
using IxvaBex.NWN2.UI;
using IxvaBex.NWN2.IO;

namespace IxvaBex.NWN2.Data
{
	/// <summary>
	/// Acts as resource, serializer, exportable item and stub-editable object at once. Most members
	/// read or write m_cData directly, so they assume it is non-null.
	/// </summary>
	public class NWN2GameConversation
		: IGameConversation, IOEISerializable, IStubEditable, INWN2Exportable, INWN2FileResource
	{
		/// <summary>
		/// Raised by the insert and remove methods. Both constructors subscribe this class's own
		/// handlers to all four events, so those handlers run even when nothing outside listens.
		/// </summary>
		[Browsable(false)]
		public event ConversationConnectorEventHandler ConnectorAdded;
		[Browsable(false)]
		public event ConversationConnectorEventHandler ConnectorRemoved;
		[Browsable(false)]
		public event ConversationLineEventHandler LineAdded;
		[Browsable(false)]
		public event ConversationLineEventHandler LineRemoved;

		/// <summary>
		/// Set either through Module or whenever GameResourceContainer receives a NWN2GameModule.
		/// Other container types leave it unchanged.
		/// </summary>
		private NWN2GameModule m_cModule = null;

		private string m_sName = string.Empty;
		private NameChangedEventHandler m_cNameChanged = null;

		[Browsable(false)]
		[RefreshProperties( RefreshProperties.All )]
		public string Name
		{
			get
			{
				return m_sName;
			}
			set
			{
				// Illegal path characters are stripped first. If nothing is left, the stored name
				// and ResRef stay as they were, yet NameChanged still fires, with the old and new
				// names equal.
				string strOldName = m_sName;
				string strValue = CommonUtils.StripIllegalPathChars( value );
	
				if ( strValue != string.Empty )
				{
					// Is there already a script by this name? Warn if yes.
					if ( GameResourceContainer != null && GameResourceContainer.IsNameOccupied( ModuleResourceType.Script, strValue ) )
					{
						// Only warns. The rename still goes ahead below.
						MessageBox.Show( RMManager.GetString( GetType(), "ES_NWN2GameScript_NameProperty_Messagebox" ),
										RMManager.GetString( GetType(), "ES_Generic_MessageBox_Caption" ),
										MessageBoxButtons.OK,
										MessageBoxIcon.Exclamation );
					}

					m_sName = strValue;
					// The compare ignores case, so a change of letter case alone does not rewrite
					// the resource entry's ResRef. m_cResourceEntry must already be set when a
					// non-empty name is assigned; both constructors set it before Name.
					if ( string.Compare(value, m_cResourceEntry.ResRef.Value, true ) != 0 )
					{
						m_cResourceEntry.ResRef.Value = m_sName;
					}	
				}
		
				if ( NameChanged != null )
				{
					NameChanged ( this, new NameChangedEventArgs ( this, strOldName, m_sName ) );
				}
			}
		}

		[Browsable(false)]
		public IGameModule Module
		{
			get
			{
				return m_cModule;
			}
			set
			{
				// A module that is not a NWN2GameModule gives null here, and that null is also
				// passed on to GameResourceContainer.
				m_cModule = value as NWN2GameModule;
				GameResourceContainer = m_cModule;
			}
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

		// Resource stuff
		private IResourceEntry m_cResourceEntry = null;		
		/// <summary>
		/// Counts Demand calls not yet matched by Release. Loaded is true while the count is above
		/// zero.
		/// </summary>
		private int m_iReferenceCount = 0;

		[NonSerialized]
		private INWN2GameResourceContainer m_cGRC;
		[NonSerialized]
		private bool m_bChanged = false;

		/// <summary>
		/// Re-entry guard. While MQN dependents are being updated, the connector added and removed
		/// handlers return early, so the links that the update itself inserts or removes do not
		/// start another update.
		/// </summary>
		private bool m_bInsideUpdateMainQuestionNodeDependents = false;
		/// <summary>
		/// True only during the outermost RemoveNode call. Recursive calls on children then raise
		/// no events of their own, and the outer call reports the whole removed set once.
		/// </summary>
		private bool m_bInsideRemoveNode = false;

		[Browsable(false)]
		public INWN2GameResourceContainer GameResourceContainer
		{
			get
			{
				return m_cGRC;
			}
			set
			{
				m_cGRC = value;

				if ( m_cGRC is NWN2GameModule )
				{
					m_cModule = m_cGRC as NWN2GameModule;
				}
			}
		}

		[Browsable(false)]
		public bool Loaded
		{
			get
			{
				return m_iReferenceCount > 0;
			}
		}

		[Browsable(false)]
		public object PropertyGridObject
		{
			get
			{
				// When no Demand is outstanding, a new edit stub wrapping this conversation is
				// returned instead of the object itself.
				if ( true == Loaded )
				{
					return this;
				}
				else
				{
					return new IxvaBex.NWN2.Data.EditStubs.NWN2GameConversationEditStub( this );
				}
			}
		}

		[Browsable(false)]
		public string VersionControlName
		{
			get
			{
				if ( null != Resource )
				{
					return Resource.FullName;
				}
				else
				{
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Each setter in this group writes straight into m_cData and then sets HasChanged, which
		/// is the rule the HasChanged summary asks every property to keep.
		/// </summary>
		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_NWN2GameConversation_DelayEntry" )]
		public float DelayEntry
		{
			get
			{
				return m_cData.m_fDelayEntry;
			}
			set
			{
				m_cData.m_fDelayEntry = value;
				HasChanged = true;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_NWN2GameConversation_DelayReply" )]
		public float DelayReply
		{
			get
			{
				return m_cData.m_fDelayReply;
			}
			set
			{
				m_cData.m_fDelayReply = value;
				HasChanged = true;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Scripts" )]
		[ResourceEntry( "NSS" )]
		[Editor( typeof( ScriptResourceEntryUITypeEditor ), typeof( UITypeEditor ) )]
		[TypeConverter( typeof( ScriptResourceEntryTypeConverter ) )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_NWN2GameConversation_AbortConversationScript" )]
		public IResourceEntry AbortConversationScript
		{
			get
			{
				return m_cData.m_cAbortConversationScript;
			}
			set
			{
				m_cData.m_cAbortConversationScript = value;
				HasChanged = true;
			}
		}
		
		[OEICategory( typeof( IxvaBexResourceDummy ), "Scripts" )]
		[ResourceEntry( "NSS" )]
		[Editor( typeof( ScriptResourceEntryUITypeEditor ), typeof( UITypeEditor ) )]
		[TypeConverter( typeof( ScriptResourceEntryTypeConverter ) )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_NWN2GameConversation_EndConversationScript" )]
		public IResourceEntry EndConversationScript
		{
			get
			{
				return m_cData.m_cEndConversationScript;
			}
			set
			{
				m_cData.m_cEndConversationScript = value;
				HasChanged = true;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_NWN2GameConversation_PreventZoom" )]
		public bool PreventZoom
		{
			get
			{
				return m_cData.m_bPreventZoom;
			}
			set
			{
				m_cData.m_bPreventZoom = value;
				HasChanged = true;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Comments" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_NWN2GameConversation_Comments" )]
		public string Comments
		{
			get
			{
				return m_cData.m_sComments;
			}
			set
			{
				m_cData.m_sComments = value;
				HasChanged = true;
			}
		}

		[Browsable(false)]
		public NWN2ConversationConnectorCollection StartingList
		{
			get
			{
				return m_cData.m_cStartingList;
			}
			set
			{
				m_cData.m_cStartingList = value;
			}
		}

		[Browsable(false)]
		public NWN2ConversationLineCollection Entries
		{
			get
			{
				return m_cData.m_cEntries;
			}
		}

		[Browsable(false)]
		public NWN2ConversationLineCollection Replies
		{
			get
			{
				return m_cData.m_cReplies;
			}
		}
		
		[Browsable(false)]
		public NWN2ConversationConnectorCollection AllConnectors
		{
			get
			{
				return m_cData.m_cAllConnectors;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[RefreshProperties( RefreshProperties.All )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_NWN2GameConversation_NWN1StyleDialogue" )]
		public bool NWN1StyleDialogue
		{
			get
			{
				return m_cData.m_bNWN1StyleDialogue;
			}
			set
			{
				m_cData.m_bNWN1StyleDialogue = value;
				HasChanged = true;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[RefreshProperties( RefreshProperties.All )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_NWN2GameConversation_PartyChat" )]
		public bool PartyChat
		{
			get
			{
				return m_cData.m_bPartyChat;
			}
			set
			{
				m_cData.m_bPartyChat = value;
				HasChanged = true;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[RefreshProperties( RefreshProperties.All )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_NWN2GameConversation_MultiplayerCutscene" )]
		public bool MultiplayerCutscene
		{
			get
			{
				return m_cData.m_bMultiplayerCutscene;
			}
			set
			{
				m_cData.m_bMultiplayerCutscene = value;
				HasChanged = true;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[RefreshProperties( RefreshProperties.All )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_NWN2GameConversation_OverrideXML" )]
		public string OverrideXML
		{
			get
			{
				return m_cData.m_sOverrideXML;
			}
			set
			{
				m_cData.m_sOverrideXML = value;
				HasChanged = true;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[ResourceEntry( "TGA" )]
		[RefreshProperties( RefreshProperties.All )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_NWN2GameConversation_DefaultTGA" )]
		public IResourceEntry DefaultTGA
		{
			get
			{
				// Unlike the other properties, this one tolerates a null m_cData: it reads as
				// null, and writes are ignored without marking a change.
				if ( null != m_cData )
				{
					return m_cData.DefaultTGA;
				}
				else
				{
					return null;
				}
			}
			set
			{
				if ( null != m_cData )
				{
					m_cData.DefaultTGA = value;
					HasChanged = true;
				}
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Voiceover" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_NWN2GameConversation_UseDefaultSpeakerAppearance" )]
		public bool UseDefaultSpeakerAppearance
		{
			get
			{
				return m_cData.m_bUseDefaultSpeakerAppearance;
			}
			set
			{
				m_cData.m_bUseDefaultSpeakerAppearance = value;
				HasChanged = true;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Voiceover" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_NWN2GameConversation_DefaultSpeakerAppearance" )]
		public TwoDAReference DefaultSpeakerAppearance
		{
			get
			{
				return m_cData.m_cDefaultSpeakerAppearance;
			}
			set
			{
				m_cData.m_cDefaultSpeakerAppearance = value;
				HasChanged = true;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Voiceover" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_NWN2GameConversation_DefaultSpeakerHeadVariation" )]
		public int DefaultSpeakerHeadVariation
		{
			get
			{
				return m_cData.m_iDefaultSpeakerHeadVariation;
			}
			set
			{
				m_cData.m_iDefaultSpeakerHeadVariation = value;
				HasChanged = true;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Voiceover" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_NWN2GameConversation_DefaultSpeakerGender" )]
		public CreatureGender DefaultSpeakerGender
		{
			get
			{
				return m_cData.m_eDefaultSpeakerGender;
			}
			set
			{
				m_cData.m_eDefaultSpeakerGender = value;
				HasChanged = true;
			}
		}		

		[OEICategory( typeof( IxvaBexResourceDummy ), "Voiceover" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_NWN2GameConversation_VOCharacterName" )]
		public string VOCharacterName
		{
			get
			{
				return m_cData.m_sVOCharacterName;
			}
			set
			{
				m_cData.m_sVOCharacterName = value;
				HasChanged = true;
			}
		}

		[Browsable(false)]
		public IResourceEntry Resource
		{
			get
			{
				return m_cResourceEntry;
			}
		}

		/// <summary>
		/// MAKE SURE THAT WHENEVER A PROPERTY IS SET, HasChanged IS SET TO TRUE.
		/// </summary>
		[Browsable(false)]
		public bool HasChanged
		{
			get
			{
				return m_bChanged;
			}
			set
			{
				m_bChanged = value;
			}
		}

		[Browsable(false)]
		public NWN2GameConversationData ConversationData
		{
			get
			{
				return m_cData;
			}
			set
			{
				m_cData = value;
			}
		}

		[Browsable(false)]
		public StringCollection AnimTagList
		{
			get
			{
				return m_cData.m_cAnimTagList;
			}
		}

		/// <summary>
		/// Shared by every property and editing method. It starts empty, is filled by
		/// OEIUnserialize, and is cleared in place by ClearState. ConversationData can replace it
		/// wholesale.
		/// </summary>
		private NWN2GameConversationData m_cData = new NWN2GameConversationData();
		public NWN2GameConversation( string sName, string sPath, IResourceRepository cRepo )
		{
			// For example, sName "intro" and sPath "mod" combine to mod\intro.dlg on Windows. If
			// that file is absent, a new DLG resource is created, and the current empty data is
			// written to its file unless that file already exists.
			string strFullPath = System.IO.Path.Combine( sPath, sName + ".dlg" );

			// Check if the file already exists
			if ( false == File.Exists( strFullPath ) )
			{
				// Create a file entry
				m_cResourceEntry = cRepo.CreateResource( sName, ObleLorTypes.GetResourceType( "DLG" ) );

				// A directory-backed entry reports its own file name, which can differ from
				// strFullPath. Other entry kinds fall back to the combined path.
				string strTrueName = m_cResourceEntry is DirectoryResourceEntry ? (m_cResourceEntry as DirectoryResourceEntry).Filename : strFullPath;

				// Create a new file
				if ( !File.Exists( strTrueName ) )
				{
					OEISerialize( strTrueName );
				}
			}
			else
			{
				// The file is on disk, so the repository is searched first. A repository entry is
				// created only when the search finds none.
				m_cResourceEntry = cRepo.FindResource( new OEIResRef( sName ), ObleLorTypes.GetResourceType( "DLG" ) );

				// See if the file actually exists. If not, create it.
				if ( null == m_cResourceEntry )
				{
					m_cResourceEntry = cRepo.CreateResource( sName, ObleLorTypes.GetResourceType( "DLG" ) );
				}
			}
			
			Name = sName;	// do this last, so that the SetProperty be called
			// Without this step, lines and connectors added later would get no change listener,
			// and MQN targets would not follow edits to their MQN.
			AddEventHandlers();
		}

		public NWN2GameConversation( IResourceEntry cEntry )
		{
			m_cResourceEntry = cEntry;				
			// The name is taken from the entry's ResRef. No data is read here; that waits for
			// Demand.
			Name = cEntry.ResRef.Value;
			AddEventHandlers();
		}

		public int GetDataHashCode()
		{
			// Each connector's ID is stamped with this value when the connector is added, and
			// GetConnectorByHash compares against it to reject IDs from other conversation data.
			return m_cData.GetHashCode();
		}

		#region ISavedResource Members		

		public void DeleteSavedFiles()
		{	
			try
			{
				if ( null != Resource )
				{
					// The file path is built from the directory of the resource's repository and
					// the resource's full name. Any exception along the way is caught and shown in
					// a message box rather than thrown.
					string strFilenameMain = System.IO.Path.Combine( ( Resource.Repository as DaltaVex.IO.DirectoryResourceRepository ).DirectoryName, Resource.FullName );
					if ( File.Exists( strFilenameMain ) )
					{
						File.Delete( strFilenameMain );
					}

					// The entry is removed from the repository even when no file was found on
					// disk.
					Resource.Repository.Resources.Remove( Resource );
				}
			}
			catch ( Exception e )
			{
				MessageBox.Show( e.ToString() );
			}
		}


		#endregion
		
		#region IOEISerialize Members

		public void OEISerialize( string sFilename )
		{
			// FileMode.Create truncates any existing file, and FileShare.None keeps other readers
			// out while the data is written.
			using ( FileStream cStream = CommonUtils.CreateWriteStreamOverwriteReadOnly( sFilename, FileMode.Create, FileAccess.Write, FileShare.None ) )
			{
				OEISerialize( cStream );

				cStream.Close();
			}
		}

		public void OEISerialize( Stream cStream )
		{
			// Every connector is passed the current entry and reply lists before the data is
			// written. This step has to come before WriteToGFFStruct.
			foreach ( NWN2ConversationConnector cConnector in m_cData.m_cAllConnectors )
			{
				cConnector.UnfixupIndex( m_cData.m_cEntries, m_cData.m_cReplies );
			}
		
			GFFFile cGFF = new GFFFile();
			// The GFF header's file type, four characters padded with a trailing space.
			cGFF.FileHeader.FileType = "DLG ";
			m_cData.WriteToGFFStruct( cGFF.TopLevelStruct );

			cGFF.Save( cStream );				
		}

		public void OEIUnserialize( string sFilename )
		{
			using ( FileStream cStream = new FileStream( sFilename, FileMode.Open, FileAccess.Read, FileShare.Read ) )
			{
				OEIUnserialize( cStream );

				cStream.Close();
			}
		}

		public void OEIUnserialize( Stream cStream )
		{
			// The data is cleared first, so reading into the same m_cData does not pile new lines
			// and connectors on top of old ones.
			ClearState();
			
			GFFFile cGFF = new GFFFile( cStream );
			m_cData.ReadFromGFFStruct( cGFF.TopLevelStruct );

			// Resolve the MQN links that we just set up
			foreach ( NWN2ConversationLine cLine in m_cData.m_cEntries )
			{
				// A line's stored MQN link is a line GUID, looked up among the entries first and
				// then the replies. A GUID that matches neither leaves the stored link untouched.
				// A match goes through SetMainQuestionNodeForLine, which can still drop the MQN if
				// the line's connector is incompatible with it.
				if ( cLine.MainQuestionNodeLink != Guid.Empty )
				{
					NWN2ConversationLine cMQN = m_cData.m_cEntries[cLine.MainQuestionNodeLink];
					if ( null == cMQN )
					{
						cMQN = m_cData.m_cReplies[cLine.MainQuestionNodeLink];
					}
					if ( null != cMQN )
					{
						SetMainQuestionNodeForLine( cLine, cMQN );
					}
				}
			}
			// Same resolution for reply lines.
			foreach ( NWN2ConversationLine cLine in m_cData.m_cReplies )
			{
				if ( cLine.MainQuestionNodeLink != Guid.Empty )
				{
					NWN2ConversationLine cMQN = m_cData.m_cEntries[cLine.MainQuestionNodeLink];
					if ( null == cMQN )
					{
						cMQN = m_cData.m_cReplies[cLine.MainQuestionNodeLink];
					}
					if ( null != cMQN )
					{
						SetMainQuestionNodeForLine( cLine, cMQN );
					}
				}
			}
			
			// Set up change listener for all our nodes (we have to treat them all as if they belong to the MQN, so that any change will update the real MQN, and will notify us if a smarter MQN changes it's inner content).
			foreach ( NWN2ConversationConnector cConnector in m_cData.m_cAllConnectors )
			{
				cConnector.OnChanged += new NWN2ConversationConnector.OnChangeEventHandler( ConnectorOrLineChanged );
			}
			foreach ( NWN2ConversationLine cEntry in m_cData.m_cEntries )
			{
				cEntry.OnChanged += new NWN2ConversationLine.OnChangeEventHandler( ConnectorOrLineChanged );
			}
			foreach ( NWN2ConversationLine cReply in m_cData.m_cReplies )
			{
				cReply.OnChanged += new NWN2ConversationLine.OnChangeEventHandler( ConnectorOrLineChanged );
			}

			// A fresh load counts as unchanged, even though the SetMainQuestionNodeForLine calls
			// above set HasChanged.
			HasChanged = false;
		}

		public void OEISerialize( bool bAutoSave )
		{
			// The data is serialized to memory first, so its bytes can be compared with the file
			// already on disk. When GffContent.Same reports them equal, the write is skipped.
			MemoryStream cMemStream = new MemoryStream();
			OEISerialize ( cMemStream );
			byte[] aData = cMemStream.ToArray();

			if(!FileHolds(aData))
			{
				// GetStream is called with true here to write, where Demand passes false to read.
				// The entry is released after the stream is closed.
				Stream cWriteStream = m_cResourceEntry.GetStream( true );
				cWriteStream.Write( aData, 0, aData.Length );
				cWriteStream.Close();
				m_cResourceEntry.Release();
			}

			// An autosave writes the data but leaves HasChanged as it was. Only an ordinary save
			// resets it.
			if ( bAutoSave == false )
			{
				HasChanged = false;
			}
		}

		private bool FileHolds( byte[] aBytes )
		{
			// Returns false for any entry that is not directory-backed or whose file is missing,
			// and that result forces a write.
			DirectoryResourceEntry dre = m_cResourceEntry as DirectoryResourceEntry;
			return dre != null
				&& File.Exists( dre.Filename )
				&& GffContent.Same( File.ReadAllBytes( dre.Filename ), aBytes );
		}

		#endregion

		#region IOEIResource Members

		public void Demand()
		{			
			// Only the Demand that takes the count to 1 reads the stream, and only when a resource
			// entry exists. Later calls just count. For example, two Demands followed by one
			// Release keep the data loaded.
			m_iReferenceCount += 1;

			// Were we just loaded?
			if ( ( null != m_cResourceEntry ) && 
				( 1 >= m_iReferenceCount ) )
			{
				Stream cStream = m_cResourceEntry.GetStream( false );
				OEIUnserialize( cStream );
				m_cResourceEntry.Release();
			}
		}

		public void Release()
		{
			// When the count reaches zero, ClearState discards the data and resets HasChanged
			// without saving, so the next Demand reloads from the resource.
			m_iReferenceCount -= 1;

			// Are we gone?
			if ( 0 == m_iReferenceCount )
			{
				ClearState();
			}
		}

		#endregion

		#region INWN2Exportable Members

		public ResourceEntryCollection GetResourcesToExport()
		{
			// The conversation's own resource is its only export item and also its only
			// version-control item.
			ResourceEntryCollection cCollection = new ResourceEntryCollection();

			cCollection.Add( Resource );
			
			return cCollection;
		}

		public ResourceEntryCollection GetResourcesToVersionControl()
		{
			return GetResourcesToExport();
		}

		public ResourceEntryCollection GetResourceDependencies()
		{
			// Starts from the basic dependencies. It then adds each condition script on any
			// connector and each action script on any entry or reply line, skipping null scripts,
			// MissingResourceEntry instances and duplicates.
			ResourceEntryCollection cCollection = new ResourceEntryCollection();
			cCollection.Merge( NWN2TemplateUtils.GetBasicDependencies( this ) );
			
			foreach ( NWN2ConversationConnector cConnector in m_cData.m_cAllConnectors )
			{
				foreach ( NWN2ConditionalFunctor cFunctor in cConnector.Conditions )
				{
					if ( ( cFunctor.Script != null ) && !( cFunctor.Script is MissingResourceEntry ) && !cCollection.Contains( cFunctor.Script ) )
					{
						cCollection.Add( cFunctor.Script );
					}
				}
			}
			
			foreach ( NWN2ConversationLine cLine in m_cData.m_cEntries )
			{
				foreach ( NWN2ScriptFunctor cFunctor in cLine.Actions )
				{
					if ( ( cFunctor.Script != null ) && !( cFunctor.Script is MissingResourceEntry ) && !cCollection.Contains( cFunctor.Script ) )
					{
						cCollection.Add( cFunctor.Script );
					}
				}
			}
			
			foreach ( NWN2ConversationLine cLine in m_cData.m_cReplies )
			{
				foreach ( NWN2ScriptFunctor cFunctor in cLine.Actions )
				{
					if ( ( cFunctor.Script != null ) && !( cFunctor.Script is MissingResourceEntry ) && !cCollection.Contains( cFunctor.Script ) )
					{
						cCollection.Add( cFunctor.Script );
					}
				}
			}

			return cCollection;
		}

		#endregion

		#region IGameConversation Members

		private void AddEventHandlers()
		{
			// Each handler is wrapped in a new delegate. Delegates built on the same target and
			// method compare equal, so RemoveEventHandlers can remove them with new instances.
			ConnectorAdded += new ConversationConnectorEventHandler( HandleConnectorAdded );
			ConnectorRemoved += new ConversationConnectorEventHandler( HandleConnectorRemoved );
			LineAdded += new ConversationLineEventHandler( HandleLineAdded );
			LineRemoved += new ConversationLineEventHandler( HandleLineRemoved );
		}
		private void RemoveEventHandlers()
		{
			ConnectorAdded -= new ConversationConnectorEventHandler( HandleConnectorAdded );
			ConnectorRemoved -= new ConversationConnectorEventHandler( HandleConnectorRemoved );
			LineAdded -= new ConversationLineEventHandler( HandleLineAdded );
			LineRemoved -= new ConversationLineEventHandler( HandleLineRemoved );
		}

		public NWN2ConversationConnector InsertChild( NWN2ConversationConnector cParent )
		{
			// Builds a blank connector with a new line that it owns, then appends it to the
			// parent's children, or to the starting list when cParent is null.
			NWN2ConversationConnector cChild = new NWN2ConversationConnector();
			cChild.Line = new NWN2ConversationLine();
			cChild.Line.OwningConnector = cChild;
			return InsertChild( cParent, cChild );
		}

		public NWN2ConversationConnector InsertChild( NWN2ConversationConnector cParent, NWN2ConversationConnector cChild )
		{
			return InsertChild( cParent, cChild, -1 );
		}

		public NWN2ConversationConnector InsertChild( NWN2ConversationConnector cParent, NWN2ConversationConnector cChild, int iIndex )
		{
			// The child and its non-link descendants go into the flat connector list first, each
			// stamped with the data hash.
			AddConnectorAndChildrenToAllList( cChild );

			cChild.FixupParents( true );
			cChild.Parent = cParent;

			// A null parent makes the child a starting entry, and iIndex is ignored on this path,
			// so the child is always appended. Unless the child is a link, its line becomes an
			// entry line, and its descendants alternate reply, entry, reply beneath it.
			if ( null == cParent )
			{
				m_cData.m_cStartingList.Add( cChild );
				cChild.Type = NWN2ConversationConnectorType.StartingEntry;
				if ( false == cChild.Link )
				{
					m_cData.m_cEntries.Add( cChild.Line );
					cChild.Line.Entry = true;
				}
				foreach ( NWN2ConversationConnector cTempChild in cChild.Line.Children )
				{
					AddConnectorAndChildrenToTypeList( cChild, cTempChild );
				}

				if ( null != ConnectorAdded )
				{
					ConnectorAdded( this, new NWN2ConversationConnectorEventArgs( NWN2ConversationConnectorCollection.FromSubtree( cChild ) ) );
				}

				HasChanged = true;
				return cChild;
			}

			//
			// Insert at index, or add it
			//
			if ( -1 == iIndex )
			{
				cParent.Line.Children.Add( cChild );
			}
			else
			{
				cParent.Line.Children.Insert( iIndex, cChild );
			}

			// Switch to proper type
			AddConnectorAndChildrenToTypeList( cParent, cChild );

			// The event carries the whole subtree. This class's own handler then refreshes MQN
			// targets and attaches change listeners.
			if ( null != ConnectorAdded )
			{
				ConnectorAdded( this, new NWN2ConversationConnectorEventArgs( NWN2ConversationConnectorCollection.FromSubtree( cChild ) ) );
			}

			HasChanged = true;

			return cChild;
		}

		private void AddConnectorAndChildrenToAllList( NWN2ConversationConnector cConnector )
		{
			// Recursion stops at a link, so the destination line's subtree is not added to the
			// list a second time.
			cConnector.ConnectorID.ConversationHash = GetDataHashCode();
			m_cData.m_cAllConnectors.Add( cConnector );

			if ( cConnector.Link )
			{
				return;
			}

			foreach ( NWN2ConversationConnector cChild in cConnector.Line.Children )
			{
				AddConnectorAndChildrenToAllList( cChild );
			}
		}

		/// <summary>
		/// Types alternate by depth: under a Reply connector the child becomes an Entry, and under
		/// any other type it becomes a Reply, giving for example starting entry, reply, entry. For
		/// each non-link connector the line goes into the matching list and LineAdded fires for
		/// that line.
		/// </summary>
		private void AddConnectorAndChildrenToTypeList( NWN2ConversationConnector cParent, NWN2ConversationConnector cConnector )
		{
			if ( cParent.Type == NWN2ConversationConnectorType.Reply )
			{
				cConnector.Type = NWN2ConversationConnectorType.Entry;
				if ( false == cConnector.Link )
				{
					m_cData.m_cEntries.Add( cConnector.Line );
					if ( null != LineAdded )
					{
						LineAdded.Invoke( this, new NWN2ConversationLineEventArgs( NWN2ConversationLineCollection.FromSubtree( cConnector.Line ) ) );
					}
				}
			}
			else
			{
				cConnector.Type = NWN2ConversationConnectorType.Reply;
				if ( false == cConnector.Link )
				{
					m_cData.m_cReplies.Add( cConnector.Line );
					if ( null != LineAdded )
					{
						LineAdded.Invoke( this, new NWN2ConversationLineEventArgs( NWN2ConversationLineCollection.FromSubtree( cConnector.Line ) ) );
					}
				}
			}
			if ( false == cConnector.Link )
			{
				// The flag is taken from the parent line's Entry flag, not from the parent's type.
				// A starting entry's own line was set to Entry true, so its children become
				// replies.
				cConnector.Line.Entry = !cParent.Line.Entry;
			}

			if ( cConnector.Link )
			{
				return;
			}

			foreach ( NWN2ConversationConnector cChild in cConnector.Line.Children )
			{
				AddConnectorAndChildrenToTypeList( cConnector, cChild );
			}
		}

		/// <summary>
		/// A link connector reuses the destination line and takes the Conditions of that line's
		/// owning connector, so OwningConnector must not be null. The line is not added to the
		/// entry or reply lists again, and no LineAdded event is raised.
		/// </summary>
		public NWN2ConversationConnector InsertLink( NWN2ConversationConnector cParent, NWN2ConversationLine cLinkDestination )
		{
			NWN2ConversationConnector cChild = new NWN2ConversationConnector();

			cChild.Line = cLinkDestination;
			cChild.Link = true;
			cChild.Parent = cParent;
			cChild.Conditions = cLinkDestination.OwningConnector.Conditions;
			AddConnectorAndChildrenToAllList( cChild );

			if ( null == cParent )
			{
				m_cData.m_cStartingList.Add( cChild );
				cChild.Type = NWN2ConversationConnectorType.StartingEntry;

				if ( null != ConnectorAdded )
				{
					ConnectorAdded( this, new NWN2ConversationConnectorEventArgs( NWN2ConversationConnectorCollection.FromSubtree( cChild ) ) );
				}

				HasChanged = true;
				return cChild;
			}
			else
			{				
				cParent.Line.Children.Add( cChild );

				// Switch to proper type
				if ( cParent.Type == NWN2ConversationConnectorType.Reply )
				{
					cChild.Type = NWN2ConversationConnectorType.Entry;
				}
				else
				{
					cChild.Type = NWN2ConversationConnectorType.Reply;
				}

				if ( null != ConnectorAdded )
				{
					ConnectorAdded( this, new NWN2ConversationConnectorEventArgs( NWN2ConversationConnectorCollection.FromSubtree( cChild ) ) );
				}

				HasChanged = true;
				return cChild;
			}		
		}

		public void SetMainQuestionNodeForLine( NWN2ConversationLine cLine, NWN2ConversationLine cMQN )
		{
			if ( null != cMQN )
			{
				// The MQN is treated as null when the line has no owning connector or that
				// connector reports it as incompatible.
				if ( ( null == cLine.OwningConnector ) || ( !cLine.OwningConnector.IsCompatibleWithMQN( cMQN ) ) )
				{
					cMQN = null;
				}
			}
			
			// At most one existing tuple for this line is removed. Breaking straight after Remove
			// also stops the loop from continuing over the changed list.
			foreach ( NWN2MQNInfoTuple cTuple in m_cData.m_cMainQuestionNodeTuples )
			{
				if ( cTuple.Target == cLine )
				{
					m_cData.m_cMainQuestionNodeTuples.Remove( cTuple );
					break;
				}
			}
			
			if ( null == cMQN )
			{
				// Clearing the MQN turns the line's auto-created children into ordinary ones, so
				// later updates will not remove them.
				cLine.MainQuestionNodeLink = Guid.Empty;
				foreach ( NWN2ConversationConnector cChild in cLine.Children )
				{
					cChild.AutomaticallyCreated = false;
				}
			}
			else
			{
				cLine.MainQuestionNodeLink = cMQN.LineGuid;
				NWN2MQNInfoTuple cTuple = new NWN2MQNInfoTuple();
				cTuple.MainQuestionNode = cMQN;
				cTuple.Target = cLine;
				m_cData.m_cMainQuestionNodeTuples.Add( cTuple );
				// The MQN's children are copied onto the target as links straight away.
				UpdateMainQuestionNodeDependents( cMQN, new NWN2ConversationConnectorCollection() );
			}

			HasChanged = true;
		}

		public NWN2ConversationConnectorCollection RemoveNode( NWN2ConversationConnector cNode )
		{
			// Example: a node whose line has two children calls RemoveNode once for each child.
			// Those inner calls see m_bInsideRemoveNode already set, so only the outer call raises
			// ConnectorRemoved and LineRemoved and resets the flag in finally.
			bool firstLevel = !m_bInsideRemoveNode;

			try
			{
				m_bInsideRemoveNode = true;

				if ( m_cData.m_cStartingList.Contains( cNode ) )
				{
					m_cData.m_cStartingList.Remove( cNode );
				}
				m_cData.m_cAllConnectors.Remove( cNode );

				// The node is detached from whatever line holds it by scanning every entry and
				// reply line, not by following cNode.Parent.
				foreach ( NWN2ConversationLine cLine in m_cData.m_cEntries )
				{
					if ( cLine.Children.Contains( cNode ) )
					{
						cLine.Children.Remove( cNode );
					}
				}
				foreach ( NWN2ConversationLine cLine in m_cData.m_cReplies )
				{
					if ( cLine.Children.Contains( cNode ) )
					{
						cLine.Children.Remove( cNode );
					}
				}
				
				NWN2ConversationConnectorCollection cRemovedList = new NWN2ConversationConnectorCollection();				
				cRemovedList.Add( cNode );
				
				// Removing a link drops only that connector. The destination line and its subtree
				// stay.
				if ( cNode.Link )
				{
					if ( null != ConnectorRemoved & firstLevel )
					{
						ConnectorRemoved( this, new NWN2ConversationConnectorEventArgs( NWN2ConversationConnectorCollection.FromSubtree( cNode ) ) );
					}
					HasChanged = true;
					return cRemovedList;
				}

				if ( cNode.Line.Entry )
				{
					m_cData.m_cEntries.Remove( cNode.Line );
				}
				else
				{
					m_cData.m_cReplies.Remove( cNode.Line );
				}

				// Remove links associated with this line as well
				foreach ( NWN2ConversationConnector cConnector in m_cData.m_cAllConnectors )
				{
					if ( cConnector.Link && ( cConnector.Line == cNode.Line ) )
					{
						// remove this link
						if ( cConnector.Parent != null )
						{
							cConnector.Parent.Line.Children.Remove( cConnector );
						}
						cRemovedList.Add( cConnector );
					}
				}
				// This is a separate loop because m_cAllConnectors is the list being enumerated
				// just above, and changing it during that loop would break the enumeration.
				foreach ( NWN2ConversationConnector cConnector in cRemovedList )
				{
					if ( m_cData.m_cStartingList.Contains( cConnector ) )
					{
						m_cData.m_cStartingList.Remove( cConnector );
					}
					m_cData.m_cAllConnectors.Remove( cConnector );
				}

				// Check each node in the line for removal
				NWN2ConversationConnectorCollection cTempList = new NWN2ConversationConnectorCollection();
				// The children are copied first, because each recursive RemoveNode takes its child
				// out of this line's Children and would otherwise change the collection inside the
				// foreach.
				foreach ( NWN2ConversationConnector cTempNode in cNode.Line.Children )
				{
					cTempList.Add( cTempNode );
				}
				foreach ( NWN2ConversationConnector cTempNode in cTempList )
				{
					cRemovedList.AddRange( RemoveNode( cTempNode ) );
				}

				// The single event lists the node itself, the links to its line, and every
				// descendant removed recursively.
				if ( null != ConnectorRemoved & firstLevel )
				{
					ConnectorRemoved( this, new NWN2ConversationConnectorEventArgs( cRemovedList ) );
				}
				if ( null != LineRemoved & firstLevel )
				{
					LineRemoved( this, new NWN2ConversationLineEventArgs( NWN2ConversationLineCollection.FromSubtree( cNode.Line ) ) );
				}
				HasChanged = true;
				return cRemovedList;
			}
			finally
			{
				if ( firstLevel )
				{
					m_bInsideRemoveNode = false;
				}
			}
		}

		/// <summary>
		/// Changes only the tree position and Parent. It does not touch the entry and reply lists,
		/// Type, the line's Entry flag or the flat connector list, and it raises no events. A null
		/// cParent makes the node a starting entry.
		/// </summary>
		public void ReparentNode( NWN2ConversationConnector cNodeToMove, NWN2ConversationLine cParent )
		{
			// Remove the node
			if ( ( null != cNodeToMove.Parent ) && ( null != cNodeToMove.Parent.Line ) )
			{
				cNodeToMove.Parent.Line.Children.Remove( cNodeToMove );
			}
			if ( m_cData.m_cStartingList.Contains( cNodeToMove ) )
			{
				m_cData.m_cStartingList.Remove( cNodeToMove );
			}

			// Reinsert it into the hierarchy properly
			if ( cParent != null )
			{
				cParent.Children.Add( cNodeToMove );
			}
			else
			{
				m_cData.m_cStartingList.Add( cNodeToMove );
			}

			if ( null != cParent )
			{
				cNodeToMove.Parent = cParent.OwningConnector;
			}
			else
			{
				cNodeToMove.Parent = null;
			}

			HasChanged = true;
		}

		public bool IsNodeLinkedFromAnywhere( NWN2ConversationConnector cNode )
		{
			return IsNodeLinkedFromAnywhere( cNode, new NWN2ConversationConnectorCollection() );
		}

		/// <summary>
		/// Linear scan of all connectors. cExceptions lets a caller ignore particular links, for
		/// example ones it is about to remove.
		/// </summary>
		public bool IsNodeLinkedFromAnywhere( NWN2ConversationConnector cNode, NWN2ConversationConnectorCollection cExceptions )
		{
			foreach ( NWN2ConversationConnector cConnector in m_cData.m_cAllConnectors )
			{
				if ( cConnector.Link && ( cConnector.Line == cNode.Line ) && !cExceptions.Contains( cConnector ) )
				{
					return true;
				}
			}
			return false;
		}

		public NWN2ConversationConnectorCollection GetLinksToNode( NWN2ConversationLine cLine )
		{
			NWN2ConversationConnectorCollection cLinks = new NWN2ConversationConnectorCollection();
			foreach ( NWN2ConversationConnector cConnector in m_cData.m_cAllConnectors )
			{
				if ( cConnector.Link && ( cConnector.Line == cLine ) )
				{
					cLinks.Add( cConnector );
				}
			}
			return cLinks;
		}

		public void MoveUp( NWN2ConversationConnector cNode )
		{
			// A node with no parent moves within the starting list instead. Example: index 2 is
			// removed and reinserted at 1. Index 0 stays put. HasChanged is set either way.
			if ( null != cNode.Parent )
			{
				int iIndex = cNode.Parent.Line.Children.IndexOf( cNode );
				if ( 0 < iIndex )
				{
					cNode.Parent.Line.Children.RemoveAt( iIndex );
					iIndex -= 1;
					cNode.Parent.Line.Children.Insert( iIndex, cNode );
				}
				HasChanged = true;
				return;
			}
			else
			{
				int iIndex = m_cData.m_cStartingList.IndexOf( cNode );
				if ( 0 < iIndex )
				{
					m_cData.m_cStartingList.RemoveAt( iIndex );
					iIndex -= 1;
					m_cData.m_cStartingList.Insert( iIndex, cNode );
				}
				HasChanged = true;
				return;
			}
		}

		public void MoveDown( NWN2ConversationConnector cNode )
		{
			if ( null != cNode.Parent )
			{
				int iIndex = cNode.Parent.Line.Children.IndexOf( cNode );
				// Example: with three children, index 2 is already last and stays, while index 0
				// moves to 1.
				if ( iIndex < ( cNode.Parent.Line.Children.Count - 1 ) )
				{
					cNode.Parent.Line.Children.RemoveAt( iIndex );
					iIndex += 1;
					cNode.Parent.Line.Children.Insert( iIndex, cNode );
				}
				HasChanged = true;
				return;
			}
			else
			{
				int iIndex = m_cData.m_cStartingList.IndexOf( cNode );
				if ( iIndex < ( m_cData.m_cStartingList.Count - 1 ) )
				{
					m_cData.m_cStartingList.RemoveAt( iIndex );
					iIndex += 1;
					m_cData.m_cStartingList.Insert( iIndex, cNode );
				}
				HasChanged = true;
				return;
			}
		}

		private void HandleLineAdded( NWN2GameConversation cConv, NWN2ConversationLineEventArgs eArgs )
		{
			// Each line in the event payload gets the listener that marks the conversation dirty.
			foreach ( NWN2ConversationLine cLine in eArgs.Lines )
			{
				cLine.OnChanged += new NWN2ConversationLine.OnChangeEventHandler( ConnectorOrLineChanged );
			}
		}
		private void HandleLineRemoved( NWN2GameConversation cConv, NWN2ConversationLineEventArgs eArgs )
		{
			foreach ( NWN2ConversationLine cLine in eArgs.Lines )
			{
				cLine.OnChanged -= new NWN2ConversationLine.OnChangeEventHandler( ConnectorOrLineChanged );
			}
		}

		private void HandleConnectorAdded( NWN2GameConversation cConv, NWN2ConversationConnectorEventArgs eArgs )
		{
			// Connectors added by the MQN update itself are ignored, so the InsertLink calls
			// inside that update do not recurse back into it.
			if ( m_bInsideUpdateMainQuestionNodeDependents )
			{
				return;
			}
			
			foreach ( NWN2ConversationConnector cConnector in eArgs.Connectors )
			{
				// When a new non-link connector's parent line is an MQN, each tuple naming that
				// MQN refreshes its target. A child added to an MQN therefore appears as a link
				// under every target of that MQN.
				if ( !cConnector.Link && ( cConnector.Parent != null ) )
				{
					foreach ( NWN2MQNInfoTuple cTuple in m_cData.m_cMainQuestionNodeTuples )
					{
						NWN2ConversationLine cMQN = cTuple.MainQuestionNode;
						if ( cConnector.Parent.Line == cMQN )
						{
							UpdateMainQuestionNodeDependents( cMQN, new NWN2ConversationConnectorCollection() );
						}
					}

					// set up change listeners
					cConnector.OnChanged += new NWN2ConversationConnector.OnChangeEventHandler( ConnectorOrLineChanged );
				}
			}
			HasChanged = true;
		}
		private void HandleConnectorRemoved( NWN2GameConversation cConv, NWN2ConversationConnectorEventArgs eArgs )
		{
			if ( m_bInsideUpdateMainQuestionNodeDependents )
			{
				return;
			}
			
			// Every tuple is updated with the removed connectors, so targets drop their children
			// whose lines match a removed non-link line.
			foreach ( NWN2MQNInfoTuple cTuple in m_cData.m_cMainQuestionNodeTuples )
			{
				UpdateMainQuestionNodeDependents( cTuple.MainQuestionNode, eArgs.Connectors );
			}
			
			foreach ( NWN2ConversationConnector cConnector in eArgs.Connectors )
			{
				// remove change listeners
				cConnector.OnChanged -= new NWN2ConversationConnector.OnChangeEventHandler( ConnectorOrLineChanged );
			}
			HasChanged = true;
		}

		/// <summary>
		/// Refreshes every target from its MQN. Does nothing while an update is already running.
		/// </summary>
		public void UpdateMainQuestionNodeDependents()
		{
			if ( m_bInsideUpdateMainQuestionNodeDependents )
			{
				return;
			}
			
			foreach ( NWN2MQNInfoTuple cTuple in m_cData.m_cMainQuestionNodeTuples )
			{
				UpdateMainQuestionNodeDependents( cTuple.MainQuestionNode, new NWN2ConversationConnectorCollection() );
			}
		}

		private void UpdateMainQuestionNodeDependents( NWN2ConversationLine cMQN, NWN2ConversationConnectorCollection cRemoved )
		{
			try
			{
				// The guard is cleared in finally, even after an exception. Nested RemoveNode and
				// InsertLink calls made during the update see it set.
				m_bInsideUpdateMainQuestionNodeDependents = true;

				// Find the tuple for this MQN, there should only be one
				foreach ( NWN2MQNInfoTuple cTuple in m_cData.m_cMainQuestionNodeTuples )
				{
					if ( cTuple.MainQuestionNode == cMQN )
					{
						NWN2ConversationLine cTarget = cTuple.Target;

						foreach ( NWN2ConversationConnector cSource in cMQN.Children )
						{
							bool bFound = false;
							NWN2ConversationConnector cChild = null;
							// An MQN child is skipped when the target's own connector IsChildOf
							// it, which keeps a target from receiving a link to a line above it.
							if ( !cTarget.OwningConnector.IsChildOf( cSource ) )
							{
								foreach ( NWN2ConversationConnector cConnector in cTarget.Children )
								{
									// Children are matched by line GUID. An existing child with
									// the same line is reused and marked auto-created; otherwise a
									// new link is inserted under the target.
									Guid cGUID = cSource.Line.LineGuid;
									if ( cGUID.Equals( cConnector.Line.LineGuid ) )
									{
										bFound = true;
										cChild = cConnector;
										break;
									}
								}
								if ( !bFound )
								{
									// Add in any children that are missing from the real conversation
									cChild = InsertLink( cTarget.OwningConnector, cSource.Line );									
								}
								cChild.AutomaticallyCreated = true;
							}
						}

						NWN2ConversationConnectorCollection cToRemove = new NWN2ConversationConnectorCollection();
						// For each removed non-link connector, any target child with the same line
						// GUID is queued for removal. Removed links are ignored.
						foreach ( NWN2ConversationConnector cRemovee in cRemoved )
						{
							if ( !cRemovee.Link )
							{
								foreach ( NWN2ConversationConnector cConnector in cTarget.Children )
								{
									Guid cGUID = cRemovee.Line.LineGuid;
									if ( cGUID.Equals( cConnector.Line.LineGuid ) )
									{
										cToRemove.Add( cConnector );
									}
								}
							}
						}
						// Also queues auto-created children whose line is no longer among the
						// children of the MQN named by their parent line's MainQuestionNodeLink.
						foreach ( NWN2ConversationConnector cChild in cTarget.Children )
						{
							if ( cChild.AutomaticallyCreated )
							{
								if ( ( cChild.Parent != null ) && ( cChild.Parent.Line != null ) )
								{
									NWN2ConversationLine cMQNLine = GetLineFromGUID( cChild.Parent.Line.MainQuestionNodeLink );
									if ( cMQNLine != null )
									{
										if ( !cMQNLine.Children.ContainsLine( cChild.Line.LineGuid ) )
										{
											cToRemove.Add( cChild );
										}
									}
								}
							}
						}
						// Removal waits until every scan is done, because RemoveNode changes
						// cTarget.Children. While the guard is set, the connector handlers ignore
						// RemoveNode's events.
						foreach ( NWN2ConversationConnector cRemove in cToRemove )
						{
							RemoveNode( cRemove );
						}
					}
				}
			}
			finally
			{
				m_bInsideUpdateMainQuestionNodeDependents = false;
			}
		}
		
		public NWN2ConversationConnector GetConnectorByHash( int iID, int iConversationHashValue )
		{
			// An ID from another conversation's data, which has a different hash, returns null
			// even if its ID number matches here.
			if ( GetDataHashCode() != iConversationHashValue )
			{
				return null;
			}
			
			foreach ( NWN2ConversationConnector cConnector in m_cData.m_cAllConnectors )
			{
				if ( cConnector.ConnectorID.ID == iID )
				{
					return cConnector;
				}
			}

			return null;
		}

		private void ClearState()
		{
			// Resets the data in place and clears the dirty flag. The reference count and the
			// resource entry are left untouched.
			m_cData.ClearState();

			HasChanged = false;
		}

		public int GetWordCount()
		{
			int iCount = 0;
			// Counts the words of the current-language text of each non-link connector after it
			// goes through the dialogue-comment helper. Links are skipped, so a shared line is
			// counted once.
			foreach ( NWN2ConversationConnector cConn in m_cData.m_cAllConnectors )
			{
				if ( !cConn.Link )
				{
					iCount += CommonUtils.GetWordCount( CommonUtils.ProcessDialogueComments( cConn.Text[BWLanguages.CurrentLanguage], null, null, true, false ), false );
				}
			}
			return iCount;
		}		

		public NWN2ConversationConnectorCollection GetAllConnectors()
		{
			// Returns a new collection, so the caller can change it without altering
			// m_cAllConnectors.
			NWN2ConversationConnectorCollection cConnectorCollection = new NWN2ConversationConnectorCollection();
			foreach ( NWN2ConversationConnector cConnector in m_cData.m_cAllConnectors )
			{
				cConnectorCollection.Add( cConnector );
			}
			return cConnectorCollection;
		}

		public NWN2ConversationLine GetLineFromGUID( Guid cLineGuid )
		{
			// Entries are searched first. The result is null when neither list holds the GUID.
			NWN2ConversationLine cLine = m_cData.m_cEntries[ cLineGuid ];
			if ( null != cLine )
			{
				return cLine;
			}
			return m_cData.m_cReplies[cLineGuid];
		}

		/// <summary>
		/// Walks the line and its non-link descendants, resolving each stored MQN GUID again. A
		/// GUID that no longer matches any line passes null to SetMainQuestionNodeForLine, which
		/// clears the link.
		/// </summary>
		public void SetupMainQuestionNodeRecursive( NWN2ConversationLine cLine )
		{
			if ( cLine.MainQuestionNodeLink != Guid.Empty )
			{
				SetMainQuestionNodeForLine( cLine, GetLineFromGUID( cLine.MainQuestionNodeLink ) );
			}

			foreach ( NWN2ConversationConnector cChild in cLine.Children )
			{
				if ( !cChild.Link )
				{
					SetupMainQuestionNodeRecursive( cChild.Line );
				}
			}
		}

		public void AddAnimTag( string sNewTag )
		{
			// Duplicate tags are ignored and do not mark a change. RemoveAnimTag likewise does
			// nothing for a tag that is absent.
			if ( false == m_cData.m_cAnimTagList.Contains( sNewTag ) )
			{
				m_cData.m_cAnimTagList.Add( sNewTag );
				HasChanged = true;
			}
		}

		public void RemoveAnimTag( string sDeadTag )
		{
			if ( true == m_cData.m_cAnimTagList.Contains( sDeadTag ) )
			{
				m_cData.m_cAnimTagList.Remove( sDeadTag );
				HasChanged = true;
			}
		}

		#endregion
		
		/// <summary>
		/// One handler serves both connector and line change events. Any change to a node only
		/// marks the whole conversation dirty.
		/// </summary>
		private void ConnectorOrLineChanged()
		{
			HasChanged = true;
		}
	}
}
