/*
 * Holds an editable quest journal as a list of categories, each holding numbered entries, and
 * reads and writes it as a GFF file whose top-level struct carries a "Categories" list.
 * NWN2Journal keeps its categories in an NWN2JournalData object and listens to that collection's
 * Inserted event so every inserted category gets a back-reference to the journal. Each category
 * listens the same way to its own entry collection and sets each entry's Parent. Those
 * back-references drive the uniqueness checks: a category's Tag setter asks the journal whether
 * the tag is taken, and an entry's ID setter asks its category whether the ID is taken.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using DaltaVex.Utils;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using OEILocalization;

namespace IxvaBex.NWN2.Data.Journal
{
	/// <summary>
	/// Top-level journal object tying the category data to an optional resource entry used for
	/// stream loading, saving, export and version control.
	/// </summary>
	public class NWN2Journal : IOEISerializable, INWN2Exportable, IRunOnSerializationClone
	{

		#region Member Variables

		/// <summary>
		/// Created here and subscribed by the constructor, so a new journal already tags inserted
		/// categories with itself.
		/// </summary>
		private NWN2JournalData m_cData = new NWN2JournalData();
		
		/// <summary>
		/// Null until assigned; the parameterless OEIUnserialize and OEISerialize overloads
		/// dereference it, so it must be set before calling them.
		/// </summary>
		private IResourceEntry m_cJournalResource = null;
		#endregion

		#region Properties

		#region public string VersionControlName

		[Browsable(false)]
		public string VersionControlName
		{
			get
			{
				// With no resource assigned the name is an empty string rather than null.
				if ( Resource != null )
				{
					return ( Resource.FullName );
				}
				else
				{
					return ( String.Empty );
				}
			}
		}
		#endregion

		#region public NWN2JournalCategoryCollection Categories
		[Browsable(false)]
		public NWN2JournalCategoryCollection Categories
		{
			get
			{
				// Returns the collection of whichever data object is current; a reference taken
				// before JournalData is replaced keeps pointing at the old collection.
				return ( m_cData.m_cCategories );
			}
		}
		#endregion
		#region public IResourceEntry Resource

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IResourceEntry Resource
		{
			get
			{
				return ( m_cJournalResource );
			}
			set
			{
				m_cJournalResource = value;
			}
		}

		#endregion
		#region public NWN2JournalData JournalData

		[Browsable(false)]
		public NWN2JournalData JournalData
		{
			get
			{
				return (m_cData);
			}
			set
			{
				// The handler is moved from the old collection to the new one, so categories
				// inserted into the old data no longer point at this journal and those inserted
				// into the new data do.
				RemoveEventHandlers();
				m_cData = value;
				AddEventHandlers();
			}
		}
		#endregion
		#endregion
		public NWN2Journal()
		{
			InitCtorData();
		}

		/// <summary>
		/// Only subscribes the insert handler; calling it again on the same data would subscribe
		/// the handler a second time.
		/// </summary>
		public void InitCtorData()
		{
			AddEventHandlers();
		}
		#region AddCategory() : NWN2JournalCategory

		/// <summary>
		/// Creates a category with default values and appends it, so it is linked to this journal
		/// by the Inserted handler rather than here.
		/// </summary>
		public NWN2JournalCategory AddCategory()
		{
			NWN2JournalCategory cCategory = new NWN2JournalCategory();
			m_cData.m_cCategories.Add( cCategory );
			return ( cCategory );
		}
		#endregion
		#region public void AddEventHandlers()

		public void AddEventHandlers()
		{
			// Guards against data, or data with no collection, being assigned through JournalData.
			if ( ( m_cData != null ) && ( m_cData.m_cCategories != null ) )
			{
				m_cData.m_cCategories.Inserted += HandleCategoryInserted;
			}
		}
		#endregion
		#region public void RemoveEventHandlers()

		public void RemoveEventHandlers()
		{
			if ( ( m_cData != null ) && ( m_cData.m_cCategories != null ) )
			{
				m_cData.m_cCategories.Inserted -= HandleCategoryInserted;
			}
		}
		#endregion
		#region private void HandleCategoryInserted( OEICollectionWithEvents cList, int index, object value )

		/// <summary>
		/// Sets the back-reference that the category's Tag setter needs to run its duplicate check.
		/// </summary>
		private void HandleCategoryInserted( OEICollectionWithEvents cList, int index, object value )
		{
			( value as NWN2JournalCategory ).Journal = this;
		}
		#endregion
		#region public bool IsTagOccupied( string sTag )

		/// <summary>
		/// Case-sensitive, culture-aware comparison over every category, including the one being
		/// edited, so setting a category's tag to its current value also counts as taken.
		/// </summary>
		public bool IsTagOccupied( string sTag )
		{
			foreach( NWN2JournalCategory cCategory in m_cData.m_cCategories )
			{
				if ( String.Compare( cCategory.Tag, sTag ) == 0 )
				{
					return ( true );
				}
			}

			return ( false );
		}
		#endregion

		#region private void HandleCategoryTagChanged(object sender, EventArgs e)
		
		private void HandleCategoryTagChanged(object sender, EventArgs e)
		{
		}
		#endregion

		#region public void OEIUnserialize( string sFilename )

		/// <summary>
		/// Opens the file read-only with shared read access and hands the stream to the stream
		/// overload.
		/// </summary>
		public void OEIUnserialize( string sFilename )
		{
			using ( FileStream cFileStream = new FileStream( sFilename, FileMode.Open, FileAccess.Read, FileShare.Read ) )
			{
				OEIUnserialize( cFileStream );
				cFileStream.Close();
			}
		}
		#endregion
		#region public void OEIUnserialize()

		public void OEIUnserialize()
		{
			// Requires Resource to be set; the stream is opened read-only and the resource
			// released once parsing has finished.
			Stream cJournalStream = Resource.GetStream(false);
			OEIUnserialize( cJournalStream );
			Resource.Release();
		}
		#endregion
		#region public void OEIUnserialize( Stream cStream )

		/// <summary>
		/// Appends to the existing categories without clearing them, so loading twice into one
		/// journal leaves the categories duplicated.
		/// </summary>
		public void OEIUnserialize( Stream cStream )
		{
			GFFFile cGFF = new GFFFile( cStream );
			GFFList cCategories = cGFF.TopLevelStruct.GetListSafe( "Categories" );
			foreach ( GFFStruct cCategoryStruct in cCategories.StructList )
			{
				// Adding through Categories raises Inserted, so each loaded category gets its
				// Journal link; its tag was set directly during parsing and skipped the duplicate
				// check.
				Categories.Add( NWN2JournalCategory.CreateFromStruct( cCategoryStruct ) );
			}
		}
		#endregion

		#region public void OEISerialize( string sFilename )
	
		public void OEISerialize( string sFilename )
		{
			using ( FileStream cFileStream = CommonUtils.CreateWriteStreamOverwriteReadOnly( sFilename, FileMode.Create, FileAccess.Write, FileShare.None ) )
			{
				OEISerialize( cFileStream );
				cFileStream.Close();
			}
		}
		#endregion

		#region public void OEISerialize( Stream cStream )
	
		/// <summary>
		/// Builds a fresh GFF document from scratch, so nothing from a previously loaded file is
		/// carried over.
		/// </summary>
		public void OEISerialize( Stream cStream )
		{
			GFFFile cGFF = new GFFFile();
			// The file-type code is four characters wide, which is why the trailing space is kept.
			cGFF.FileHeader.FileType = "JRL ";
			GFFList cCategories = new GFFList();
			for ( int i = 0; i < Categories.Count; ++i )
			{
				GFFStruct cCategoryStruct = Categories[i].SaveToStruct();
				// Each category struct's type is its list position: the third category is written
				// with StructType 2.
				cCategoryStruct.StructType = (uint)i;
				cCategories.StructList.Add( cCategoryStruct );
			}

			cGFF.TopLevelStruct.Fields.Add( GFFField.CreateGFFField( "Categories", cCategories ) );
			cGFF.Save( cStream );
		}
		#endregion

		#region public void OEISerialize()

		public void OEISerialize()
		{
			// The stream is opened for writing and closed before the resource is released, so the
			// data is flushed first.
			Stream cJournalStream = Resource.GetStream( true );
			OEISerialize( cJournalStream );
			cJournalStream.Close();
			Resource.Release();
		}
		#endregion
		#region GetResourcesToExport() : ResourceEntryCollection

		public ResourceEntryCollection GetResourcesToExport()
		{
			// Always a one-element collection holding the current resource entry, set or not.
			ResourceEntryCollection cResources = new ResourceEntryCollection( new IResourceEntry[] { m_cJournalResource } );

			return ( cResources );
		}
		#endregion
		#region GetResourcesToVersionControl() : ResourceEntryCollection

		public ResourceEntryCollection GetResourcesToVersionControl()
		{
			return ( GetResourcesToExport() );
		}
		#endregion
		#region GetResourceDependencies() : ResourceEntryCollection

		/// <summary>
		/// A journal reports no dependencies on other resources.
		/// </summary>
		public ResourceEntryCollection GetResourceDependencies()
		{
			ResourceEntryCollection cResources = new ResourceEntryCollection();

			return ( cResources );
		}
		#endregion
	}



	#region public class NWN2JournalCategory : IRunOnSerializationClone

	/// <summary>
	/// One journal category (quest) with its entries, localized name, priority, tag and XP reward.
	/// </summary>
	[Serializable]
	public class NWN2JournalCategory : IRunOnSerializationClone
	{
		/// <summary>
		/// Not serialized, so a serialized copy starts with no journal and its Tag setter accepts
		/// any value until the copy is inserted into a journal.
		/// </summary>
		[NonSerialized]
		[Browsable(false)]
		public NWN2Journal Journal = null;
		#region Private Member Variables
		
		/// <summary>
		/// User-interface node for this category, excluded from serialization.
		/// </summary>
		[NonSerialized]
		private GlacialComponents.Controls.GlacialTreeList.GTLTreeNode m_cTreeNode = null;

		#region Journal Category Variables
		private string m_sComment = String.Empty;
		private NWN2JournalEntryCollection m_cEntries = new NWN2JournalEntryCollection();
		OEIExoLocString m_cName = new OEIExoLocString();
		/// <summary>
		/// Defaults for a new category: Medium priority, empty tag, 0 XP.
		/// </summary>
		NWN2JournalPriority m_ePriority = NWN2JournalPriority.Medium;
		string m_sTag = String.Empty;
		uint m_uiXP = 0;
		#endregion

		#endregion

		#region Properties

		#region public string Comment
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2JournalCategory_Comment")]
        [OEICategory(typeof(IxvaBexResourceDummy), "JournalCategory")]
		public string Comment
		{
			get
			{
				return ( m_sComment );
			}
			set
			{
				m_sComment = value;
			}
		}
		#endregion

		#region public NWN2JournalEntryCollection Entries

		[Browsable(false)]
		public NWN2JournalEntryCollection Entries
		{
			get
			{
				return ( m_cEntries );
			}
		}
		#endregion
		#region public OEIExoLocString Name
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2JournalCategory_Name")]
        [OEICategory(typeof(IxvaBexResourceDummy), "JournalCategory")]
		public OEIExoLocString Name
		{
			get
			{
				return ( m_cName );
			}
			set
			{
				m_cName = value;
			}
		}
		#endregion
		#region public NWN2JournalPriority Priority
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2JournalCategory_Priority")]
        [OEICategory(typeof(IxvaBexResourceDummy), "JournalCategory")]
		public NWN2JournalPriority Priority
		{
			get
			{
				return ( m_ePriority );
			}
			set
			{
				m_ePriority = value;
			}
		}
		#endregion
		#region public string Tag
		
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2JournalCategory_Tag")]
        [OEICategory(typeof(IxvaBexResourceDummy), "JournalCategory")]
		public string Tag
		{
			get
			{
				return ( m_sTag );
			}
			set
			{
				// With no owning journal there is nothing to check against, so the tag is stored
				// unconditionally.
				if ( Journal == null )
				{
					// we are just initializing
					m_sTag = value;
					return;
				}
				else if( Journal.IsTagOccupied( value ) )
				{
					// The duplicate is reported with a warning box showing the rejected tag, and
					// the old tag is kept: with tags "a" and "b" present, setting "b" on the first
					// leaves it "a".
					System.Windows.Forms.MessageBox.Show( 
						String.Format( OEILocalization.RMManager.GetString( this.GetType(), "ES_NWN2JournalCategory_DuplicateCategory_MessageBox" ), value ),
						OEILocalization.RMManager.GetString( this.GetType(), "ES_Generic_MessageBox_Caption" ),
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Warning );
					return;
				}
				else
				{
					m_sTag = value;
				}
			}
		}
		#endregion
		#region public uint XP
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2JournalCategory_XP")]
        [OEICategory(typeof(IxvaBexResourceDummy), "JournalCategory")]
		public uint XP
		{
			get
			{
				return ( m_uiXP );
			}
			set
			{
				m_uiXP = value;
			}
		}
		#endregion

		[Browsable(false)]
		public GlacialComponents.Controls.GlacialTreeList.GTLTreeNode TreeNode
		{
			get
			{
				return ( m_cTreeNode );
			}
			set
			{
				m_cTreeNode = value;
			}
		}
		#endregion

		#region public NWN2JournalCategory() : constructor

		/// <summary>
		/// Subscribes the entry handler so entries added after construction get this category as
		/// Parent.
		/// </summary>
		public NWN2JournalCategory()
		{
			InitCtorData();
		}
		#endregion
		#region public InitCtorData()

		public void InitCtorData()
		{
			m_cEntries.Inserted += HandleEntryInserted;
		}
		#endregion
		#region AddEntry() : NWN2JournalEntry

		/// <summary>
		/// Creates an entry with default values (ID 1) and appends it; Parent is set by the
		/// Inserted handler.
		/// </summary>
		public NWN2JournalEntry AddEntry()
		{
			NWN2JournalEntry cEntry = new NWN2JournalEntry();
			m_cEntries.Add( cEntry );
			return ( cEntry );
		}
		#endregion
		#region private void HandleEntryInserted( OEICollectionWithEvents cList, int index, object value )

		/// <summary>
		/// Links an inserted entry back to this category so later ID changes are checked against
		/// its siblings.
		/// </summary>
		private void HandleEntryInserted( OEICollectionWithEvents cList, int index, object value )
		{
			( value as NWN2JournalEntry ).Parent = this;
		}
		#endregion
		#region public bool IsIDOccupied( uint uiID )

		/// <summary>
		/// Linear scan over all entries, including the one whose ID is being changed.
		/// </summary>
		public bool IsIDOccupied( uint uiID )
		{
			foreach( NWN2JournalEntry cEntry in m_cEntries )
			{
				if ( cEntry.ID == uiID )
				{
					return true;
				}
			}

			return ( false );
		}
		#endregion

		#region Serialization
		#region CreateFromStruct( GFFStruct cStruct ) : NWN2JournalCategory

		/// <summary>
		/// Builds a category from a GFF struct, writing fields directly so the Tag setter's
		/// duplicate check and warning box are bypassed.
		/// </summary>
		public static NWN2JournalCategory CreateFromStruct( GFFStruct cStruct )
		{
			NWN2JournalCategory cCategory = new NWN2JournalCategory();
			cCategory.m_sComment = cStruct.GetStringSafe( "Comment" );
			GFFList cEntries = cStruct.GetListSafe( "EntryList" );
			foreach ( GFFStruct cEntryStruct in cEntries.StructList )
			{
				NWN2JournalEntry cEntry = NWN2JournalEntry.CreateFromStruct( cEntryStruct );
				// Parent is assigned explicitly before adding; the Inserted handler then assigns
				// the same value again.
				cEntry.Parent = cCategory;
				cCategory.m_cEntries.Add( cEntry );
			}
			cCategory.m_cName = cStruct.GetExoLocStringSafe( "Name" );
			// The stored double word is cast straight to the enum, with 0 used when the field is
			// absent.
			cCategory.m_ePriority = ( NWN2JournalPriority )cStruct.GetDwordSafe( "Priority", 0 );
			cCategory.m_sTag = cStruct.GetStringSafe( "Tag" );
			cCategory.m_uiXP = cStruct.GetDwordSafe( "XP", 0 );
			return cCategory;
		}
		#endregion
		#region SaveToStruct() : GFFStruct

		/// <summary>
		/// Writes the category fields in alphabetical label order: Comment, EntryList, Name,
		/// Priority, Tag, XP.
		/// </summary>
		public GFFStruct SaveToStruct()
		{
			GFFStruct cStruct = new GFFStruct();
			cStruct.Fields.Add( GFFField.CreateGFFField( "Comment", m_sComment ) );
			GFFList cEntries = new GFFList();
			for ( int i = 0; i < m_cEntries.Count; ++i )
			{
				GFFStruct cEntryStruct = m_cEntries[i].SaveToStruct();
				// As with categories, each entry's struct type is its index in the list.
				cEntryStruct.StructType = (uint)i;
				cEntries.StructList.Add( cEntryStruct );
			}
			cStruct.Fields.Add( GFFField.CreateGFFField( "EntryList", cEntries ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Name", m_cName ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Priority", ( uint )m_ePriority ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Tag", m_sTag ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "XP", m_uiXP ) );
			return cStruct;
		}
		
		#endregion
		#endregion
		#region ClipboardFormat

		[Browsable(false)]
		public static DataFormats.Format ClipboardFormat
		{
			get
			{
				// Gets the clipboard format named after the type's full name, registering it if
				// needed, so copy and paste can identify category data.
				return ( DataFormats.GetFormat( typeof( NWN2JournalCategory ).FullName ) );
			}
		}
		#endregion
	}
	#endregion

	#region public class NWN2JournalCategoryCollection : OEICollectionWithEvents
	/// <summary>
	/// Typed wrapper over the event-raising collection that adds and returns categories and raises
	/// Inserted on insertion.
	/// </summary>
	[Serializable]
	public class NWN2JournalCategoryCollection : OEICollectionWithEvents
	{
		#region public NWN2JournalCategory this[ int iIndex ]

		public new NWN2JournalCategory this[ int iIndex ]
		{
			get
			{
				// Returns null through the cast if the slot holds something other than a category.
				return ( List[ iIndex ] as NWN2JournalCategory );
			}
		}
		#endregion
		#region ClipboardFormat

		public static DataFormats.Format ClipboardFormat
		{
			get
			{
				return ( DataFormats.GetFormat( typeof( NWN2JournalCategoryCollection ).FullName ) );
			}
		}
		#endregion
		#region public int Add( NWN2JournalCategory cCategory )

		public int Add( NWN2JournalCategory cCategory )
		{
			return ( List.Add( cCategory ) );
		}
		#endregion
		#region public void Insert( int iIndex, NWN2JournalCategory cCategory )

		public void Insert( int iIndex, NWN2JournalCategory cCategory )
		{
			List.Insert( iIndex, cCategory );
		}
		#endregion
		#region public NWN2JournalCategory Remove( NWN2JournalCategory cCategory )

		/// <summary>
		/// Removes only if present and returns the argument whether or not it was found.
		/// </summary>
		public NWN2JournalCategory Remove( NWN2JournalCategory cCategory )
		{
			if ( List.Contains( cCategory ) )
			{
				List.Remove( cCategory );
			}
			return ( cCategory );
		}
		#endregion
		#region public new NWN2JournalCategory Remove( int iIndex )

		public new NWN2JournalCategory Remove( int iIndex )
		{
			// The category is read before removal so it can be returned; an invalid index throws
			// here, before anything is removed.
			NWN2JournalCategory cCategory = this[ iIndex ];
			List.RemoveAt( iIndex );
			return ( cCategory );
		}
		#endregion
		#region public bool Contains( NWN2JournalCategory cCategory )

		public bool Contains( NWN2JournalCategory cCategory )
		{
			return ( List.Contains( cCategory ) );
		}
		#endregion
	}
	#endregion
	#region NWN2JournalData class

	/// <summary>
	/// Serializable holder for the category collection, swapped in and out whole through
	/// NWN2Journal.JournalData.
	/// </summary>
	[Serializable]
	public class NWN2JournalData
	{
		public NWN2JournalCategoryCollection m_cCategories = new NWN2JournalCategoryCollection();
	}
	#endregion
	#region public class NWN2JournalEntry : IRunOnSerializationClone

	/// <summary>
	/// One journal entry: a numbered step of a category with text, comment and an endpoint flag.
	/// </summary>
	[Serializable]
	public class NWN2JournalEntry : IRunOnSerializationClone
	{
		#region Private Member Variables

		[NonSerialized]
		GlacialComponents.Controls.GlacialTreeList.GTLTreeNode m_cTreeNode = null;
		/// <summary>
		/// Back-reference to the owning category, not serialized, so a serialized copy has no
		/// parent and accepts any ID.
		/// </summary>
		[NonSerialized]
		NWN2JournalCategory m_cParent = null;
		/// <summary>
		/// New entries start at ID 1, while entries loaded without an ID field get 0.
		/// </summary>
		uint m_uiID = 1;

		bool m_bEndpoint = false;
		OEIExoLocString m_cText = new OEIExoLocString();
		string m_sComment = String.Empty;

		#endregion

		#region Properties
		#region public GlacialComponents.Controls.GlacialTreeList.GTLTreeNode TreeNode

		[Browsable( false )]
		public GlacialComponents.Controls.GlacialTreeList.GTLTreeNode TreeNode
		{
			get
			{
				return ( m_cTreeNode );
			}
			set
			{
				m_cTreeNode = value;
			}
		}
		#endregion
		#region internal NWN2JournalCategory Parent

		[Browsable(false)]
		internal NWN2JournalCategory Parent
		{
			get
			{
				return (m_cParent);
			}
			set
			{
				m_cParent = value;
			}
		}
		#endregion

		#region public uint ID
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2JournalCategory_ID")]
        [OEICategory(typeof(IxvaBexResourceDummy), "JournalEntry")]
		public uint ID
		{
			get
			{
				return ( m_uiID );
			}
			set
			{
				// A taken ID is silently ignored: with siblings 1 and 2, setting an entry to 2
				// keeps its old ID, and no warning is shown, unlike the Tag setter.
				if ( ( m_cParent == null ) || !m_cParent.IsIDOccupied( value ) )
				{
					m_uiID = value;
				}
			}
		}
		#endregion

		#region public bool Endpoint
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2JournalCategory_Endpoint")]
        [OEICategory(typeof(IxvaBexResourceDummy), "JournalEntry")]
		public bool Endpoint
		{
			get
			{
				return ( m_bEndpoint );
			}
			set
			{
				m_bEndpoint = value;
			}
		}
		#endregion
		#region public string Comment
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2JournalCategory_Comment")]
        [OEICategory(typeof(IxvaBexResourceDummy), "JournalEntry")]
		public string Comment
		{
			get
			{
				return ( m_sComment );
			}
			set
			{
				m_sComment = value;
			}
		}
		#endregion
		#region public OEIExoLocString Text

		[Browsable(false)]
		public OEIExoLocString Text
		{
			get
			{
				return ( m_cText );
			}
			set
			{
				m_cText = value;
			}
		}
		#endregion

		#endregion

		#region public NWN2JournalEntry() : constructor

		public NWN2JournalEntry()
		{
		}
		#endregion
		#region public NWN2JournalEntry( NWN2JournalCategory cCategory ) : constructor

		/// <summary>
		/// Sets the parent without adding the entry to the category's Entries.
		/// </summary>
		public NWN2JournalEntry( NWN2JournalCategory cCategory )
		{
			m_cParent = cCategory;
		}
		#endregion
		#region public void InitCtorData( )

		public void InitCtorData( )
		{
		}
		#endregion

		#region Serialization
		#region CreateFromStruct( GFFStruct cStruct ) : NWN2JournalEntry

		/// <summary>
		/// Missing fields fall back to ID 0 and a non-endpoint entry; Text and Comment go through
		/// their plain setters.
		/// </summary>
		public static NWN2JournalEntry CreateFromStruct( GFFStruct cStruct )
		{
			NWN2JournalEntry cEntry = new NWN2JournalEntry();
			cEntry.m_uiID = cStruct.GetDwordSafe( "ID", 0 );
			// Any nonzero word counts as an endpoint.
			cEntry.m_bEndpoint = ( cStruct.GetWordSafe( "End", 0 ) != 0 );
			cEntry.Text = cStruct.GetExoLocStringSafe( "Text" );
			cEntry.Comment = cStruct.GetStringSafe( "Comment" );
			return cEntry;
		}
		#endregion
		#region SaveToStruct() : GFFStruct

		public GFFStruct SaveToStruct()
		{
			GFFStruct cStruct = new GFFStruct();
			cStruct.Fields.Add( GFFField.CreateGFFField( "Comment", m_sComment ) );
			// Endpoint is stored as a 16-bit word, 1 or 0, matching the word read in
			// CreateFromStruct.
			cStruct.Fields.Add( GFFField.CreateGFFField( "End", ( ushort )( m_bEndpoint ? 1 : 0 ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "ID", m_uiID ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Text", m_cText ) );
			return cStruct;
		}
		
		#endregion
		#endregion
		#region ClipboardFormat

		[Browsable(false)]
		public static DataFormats.Format ClipboardFormat
		{
			get
			{
				return ( DataFormats.GetFormat( typeof( NWN2JournalEntry ).FullName ) );
			}
		}
		#endregion
	}
	#endregion
}
