/*
 * Base for waypoint blueprints that splits its state between a generic object-data block (tag,
 * localized name and description, classification, script variables) and a waypoint-data block
 * (appearance row, map note and tint). Property setters forward to those blocks and then notify
 * listeners. The static events ClassificationChanged and AppearanceChanged are shared by every
 * instance, so the sender identifies the template, while NameChanged is per instance. Loading and
 * saving GFF structs run through the object data first and the waypoint data second.
 * CopyFromTemplate replaces both blocks with serialization clones from another waypoint template
 * and moves the tint subscription onto the new tint.
 */
using System;
using System.ComponentModel;
using DaltaVex.Utils;
using DaltaVex.IO;
using DaltaVex.IO.TwoDA;
using DaltaVex.IO.GFF;
using OEILocalization;

using IxvaBex.Data;

namespace IxvaBex.NWN2.Data.Templates
{
	[Serializable]
	public abstract class NWN2WaypointTemplate : INWN2Template, INWN2Object, INWN2Exportable, INWN2Tintable, IRunOnSerializationClone
	{
		/// <summary>
		/// Static and shared by all waypoint templates; raised when the tag, localized name or
		/// classification changes.
		/// </summary>
		public static System.EventHandler ClassificationChanged;

		public static AppearanceChangedHandler AppearanceChanged;

		/// <summary>
		/// Global switch that silences the AppearanceChanged raises in the Tag, Appearance and Tint
		/// setters and in the tint handler, but not the one in EndAppearanceUpdate.
		/// </summary>
		public static bool SuppressAppearanceUpdates = false;

		internal NWN2ObjectTemplateData m_cObjectData = new NWN2ObjectTemplateData();

		internal NWN2WaypointTemplateData m_cWaypointData = new NWN2WaypointTemplateData();

		/// <summary>
		/// Not serialized, so serialized copies start with no name-change subscribers.
		/// </summary>
		[NonSerialized]
		private NameChangedEventHandler m_cNameChanged;

		/// <summary>
		/// Toggled only by BeginAppearanceUpdate and EndAppearanceUpdate; the setters here do not
		/// check it, and callers read it through CanUpdateAppearance.
		/// </summary>
		private bool m_bUpdateAppearance = true;

		#region public NWN2WaypointTemplate() : constructor

		public NWN2WaypointTemplate()
		{
			InitCtorData();
		}
		#endregion

		/// <summary>
		/// Hooks the tint handler and expects the default tint data to already hold a non-null
		/// Tint.
		/// </summary>
		public void InitCtorData()
		{
			AddTemplateEventHandlers();
		}

		#region public NWN2ObjectType ObjectType

		[Browsable(false)]
		public NWN2ObjectType ObjectType
		{
			get { return NWN2ObjectType.Waypoint; }
		}
		#endregion

		#region public string Name

		[OEICategory(typeof(IxvaBexResourceDummy), "General")]
		[Browsable(false)]
		public string Name
		{
			// The display name is the tag itself, and VersionControlName reuses it.
			get { return m_cObjectData.Tag; }
		}
		#endregion
		#region public IxvaBex.Data.NameChangedEventHandler NameChanged

		[Browsable(false)]
		public NameChangedEventHandler NameChanged
		{
			get { return m_cNameChanged; }
			set { m_cNameChanged = value; }
		}
		#endregion

		#region public OEIExoLocString LocalizedName

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LocalizedName")]
        [OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		public OEIExoLocString LocalizedName
		{
			get { return ( m_cObjectData.LocalizedName ); }
			set
			{ 
				m_cObjectData.LocalizedName = value;
				// A localized-name change raises only ClassificationChanged, not NameChanged.
				if ( ClassificationChanged != null )
				{
					ClassificationChanged( this, System.EventArgs.Empty );
				}
			}
		}
		#endregion
        #region public OEIExoLocString LocalizedDescription

        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LocalizedDescription")]
        [OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
        public OEIExoLocString LocalizedDescription
        {
            get { return (m_cObjectData.LocalizedDescription); }
            set
            {
                m_cObjectData.LocalizedDescription = value;
            }
        }
        #endregion

        #region public ushort ResourceType

        [Browsable(false)]
		public ushort ResourceType
		{
			// Looked up by extension each time rather than cached.
			get { return ( ObleLorTypes.GetResourceType( "UTW" ) ); }
		}
		#endregion
		#region public string Tag
		
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tag")]
        [OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		public string Tag
		{
			get { return ( m_cObjectData.Tag ); }
			set 
			{
				// The old tag is captured before overwriting so the event args carry both values,
				// for example old "wp_a" and new "wp_b".
				string strOldName = m_cObjectData.Tag;
				m_cObjectData.Tag = value;
				// Listeners are raised in a fixed order: NameChanged, then ClassificationChanged,
				// then AppearanceChanged.
				if ( NameChanged != null )
				{
					NameChanged( this, new NameChangedEventArgs( this, strOldName, value ) );
				}
				if ( ClassificationChanged != null )
				{
					ClassificationChanged( this, System.EventArgs.Empty );
				}
				if(!SuppressAppearanceUpdates && AppearanceChanged!=null)
					AppearanceChanged(this, AppearanceChangeType.Appearance);
			}
		}
		#endregion
		#region public NWN2ScriptVarTable Variables

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Variables")]
        [OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[NWN2ExportableProperty( NWN2ExportablePropertyType.Variables )]
		public NWN2ScriptVarTable Variables
		{
			get { return ( m_cObjectData.Variables ); }
			set	{ m_cObjectData.Variables = value; }
		}
		#endregion


		#region public string Classification

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Classification")]
        [OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		public string Classification
		{
			get { return ( m_cObjectData.Classification ); }
			set
			{
				m_cObjectData.Classification = value;
				if ( ClassificationChanged != null )
				{
					ClassificationChanged( this, System.EventArgs.Empty );
				}
			}
		}
		#endregion

		#region public string VersionControlName

		[Browsable(false)]
		public string VersionControlName
		{
			get { return Name; }
		}
		#endregion

		#region public TwoDAReference Appearance
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Appearance")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[Browsable(false)]
		public TwoDAReference Appearance
		{
			get
			{
				return m_cWaypointData.Appearance;
			}
			set
			{
				m_cWaypointData.Appearance = value;
				if(!SuppressAppearanceUpdates && AppearanceChanged!=null)
					AppearanceChanged(this, AppearanceChangeType.Appearance);
			}
		}
		#endregion

		#region public bool HasMapNote
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2WaypointTemplate_HasMapNote")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		public bool HasMapNote
		{
			get
			{
				return m_cWaypointData.HasMapNote;
			}
			set
			{
				m_cWaypointData.HasMapNote = value;
			}
		}
		#endregion
		#region public OEIExoLocString MapNoteText
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2WaypointTemplate_MapNoteText")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		public OEIExoLocString MapNoteText
		{
			get
			{
				return m_cWaypointData.MapNoteText;
			}
			set
			{
				m_cWaypointData.MapNoteText = value;
			}
		}
		#endregion

		#region public bool MapNoteEnabled
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2WaypointTemplate_MapNoteEnabled")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		public bool MapNoteEnabled
		{
			get
			{
				return m_cWaypointData.MapNoteEnabled;
			}
			set
			{
				m_cWaypointData.MapNoteEnabled = value;
			}
		}
		#endregion
		#region public OEITintSet Tint

		[Browsable( false )]
		public OEITintSet Tint
		{
			get
			{
				return ( m_cWaypointData.m_cTintData.Tint );
			}
			set
			{
				// The handler is detached from the outgoing tint so edits to that discarded tint
				// set no longer raise AppearanceChanged for this template; null tints on either
				// side are allowed.
				if ( m_cWaypointData.m_cTintData.Tint != null )
				{
					m_cWaypointData.m_cTintData.Tint.TintChanged -= HandleTintChanged;
				}

				m_cWaypointData.m_cTintData.Tint = value;

				if ( m_cWaypointData.m_cTintData.Tint != null )
				{
					m_cWaypointData.m_cTintData.Tint.TintChanged += HandleTintChanged;
				}
				if(!SuppressAppearanceUpdates && AppearanceChanged!=null)
					AppearanceChanged(this, AppearanceChangeType.Tint);
			}
		}
		#endregion
		#region public Color Color

		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[System.ComponentModel.Editor(typeof(Sano.PersonalProjects.ColorPicker.Controls.ColorPanelUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public System.Drawing.Color Color
		{
			get
			{
				// Reads the first of the three tint colors and requires Tint to be non-null.
				return ( m_cWaypointData.m_cTintData.Tint.Color1 );
			}
			set
			{
				// Setting a color makes all three tint colors equal and goes through the Tint
				// setter, so the handler is moved to the new tint and an appearance change is
				// raised.
				Tint = new OEITintSet( value, value, value );
			}
		}
		#endregion
		#region public void SaveEverythingIntoGFFStruct( GFFStruct cStruct, bool bIsBlueprint )

		public virtual void SaveEverythingIntoGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
		{
			// Virtual so derived templates can add fields; "LocalizedName" is passed as the label
			// used for the localized name.
			m_cObjectData.SaveIntoGFFStruct( cStruct, bIsBlueprint, "LocalizedName" );
			m_cWaypointData.SaveIntoGFFStruct( cStruct, bIsBlueprint );
		}
		#endregion
		#region public void LoadEverythingFromGFFStruct( GFFStruct cStruct, bool bIsBlueprint )

		public virtual void LoadEverythingFromGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
		{
			// Loads in the same order as SaveEverythingIntoGFFStruct and passes this template's
			// resource type to the object data.
			m_cObjectData.LoadFromGFFStruct( cStruct, bIsBlueprint, this.ResourceType, "LocalizedName" );
			m_cWaypointData.LoadFromGFFStruct( cStruct, bIsBlueprint );
		}
		#endregion
		#region public void CopyFromTemplate( INWN2Template cTemplate )

		public void CopyFromTemplate( INWN2Template cTemplate )
		{
			NWN2WaypointTemplate cSource = cTemplate as NWN2WaypointTemplate;
			if ( cSource == null )
			{
				// Only another waypoint template is accepted; any other template type throws
				// before anything is changed.
				throw new Exception( "Tried to copy from an invalid template" );
			}
			// Unhooked first because the old data block, tint included, is about to be dropped.
			if ( m_cWaypointData.m_cTintData.Tint != null )
			{
				m_cWaypointData.m_cTintData.Tint.TintChanged -= HandleTintChanged;
			}
			// Serialization clones give this template its own copies, so later edits to either
			// template do not affect the other; no change events are raised.
			m_cObjectData = CommonUtils.SerializationClone( cSource.m_cObjectData ) as NWN2ObjectTemplateData;
			m_cWaypointData = CommonUtils.SerializationClone( cSource.m_cWaypointData ) as NWN2WaypointTemplateData;
			if ( m_cWaypointData.m_cTintData.Tint != null )
			{
				m_cWaypointData.m_cTintData.Tint.TintChanged += HandleTintChanged;
			}
		}
		#endregion
		#region public void BeginAppearanceUpdate()

		public void BeginAppearanceUpdate()
		{
			// Marks a batch of appearance edits; EndAppearanceUpdate closes it with a single All
			// notification.
			m_bUpdateAppearance = false;
		}
		#endregion
		#region public void EndAppearanceUpdate()

		public void EndAppearanceUpdate()
		{
			// Raises All even when SuppressAppearanceUpdates is set, since this raise does not
			// check that flag.
			m_bUpdateAppearance = true;
			if ( AppearanceChanged != null )
			{
				AppearanceChanged( this, AppearanceChangeType.All );
			}
		}
		#endregion
		#region public bool CanUpdateAppearance()

		public bool CanUpdateAppearance()
		{
			return ( m_bUpdateAppearance );
		}
		#endregion
		#region GetResourcesToExport() : ResourceEntryCollection

		public ResourceEntryCollection GetResourcesToExport()
		{
			// A waypoint template lists no resources of its own for export or version control.
			ResourceEntryCollection cResources = new ResourceEntryCollection();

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

		public ResourceEntryCollection GetResourceDependencies()
		{
			ResourceEntryCollection cResources = new ResourceEntryCollection();
			// Dependencies come only from the basic set computed for the template.
			cResources.Merge( NWN2TemplateUtils.GetBasicDependencies( this ) );

			return ( cResources );
		}
		#endregion

		#region private void HandleTintChanged(object sender, EventArgs e)
		
		private void HandleTintChanged(object sender, EventArgs e)
		{
			// Forwards tint edits as Tint-type appearance changes, subject to the global suppress
			// switch.
			if(!SuppressAppearanceUpdates && AppearanceChanged!=null)
				AppearanceChanged(this, AppearanceChangeType.Tint);
		}
		#endregion
		#region private void AddTemplateEventHandlers()
		
		private void AddTemplateEventHandlers()
		{
			m_cWaypointData.m_cTintData.Tint.TintChanged += HandleTintChanged;
		}
		#endregion
	}



	/// <summary>
	/// Waypoint-specific fields stored with a template and cloned wholesale by CopyFromTemplate.
	/// </summary>
	[Serializable]
	public class NWN2WaypointTemplateData
	{
		public TwoDAReference Appearance = new TwoDAReference( "waypoint", "STRREF", true );
		public bool HasMapNote = false;
		public OEIExoLocString MapNoteText = new OEIExoLocString();
		public bool MapNoteEnabled = false;

		public NWN2TintableObjectData m_cTintData = new NWN2TintableObjectData();

		#region public void SaveIntoGFFStruct( GFFStruct cStruct, bool bIsBlueprint )

		public void SaveIntoGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
		{
			// Appearance is stored as a single byte row index, so only rows 0 to 255 can be
			// represented.
			cStruct.Fields.Add( GFFField.CreateGFFField(  "Appearance", Appearance.RowByte ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "HasMapNote", ( byte )( HasMapNote ? 1 : 0 ) ) );
			// LinkedTo is always written as an empty string and is not read back on load.
			cStruct.Fields.Add( GFFField.CreateGFFField(  "LinkedTo", String.Empty ) );
			cStruct.Fields.Add( GFFField.CreateGFFField(  "MapNote", MapNoteText ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "MapNoteEnabled", ( byte )( MapNoteEnabled ? 1 : 0 ) ) );
			// Tint fields are written into the same struct after the map-note fields.
			m_cTintData.SaveIntoGFFStruct( cStruct );
		}
		#endregion
		#region public void LoadFromGFFStruct( GFFStruct cStruct, bool bIsBlueprint )

		public void LoadFromGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
		{
			// Missing byte fields fall back to 0, which leaves the row at 0 and both map-note
			// flags false.
			Appearance.RowByte = cStruct.GetByteSafe( "Appearance", ( byte )0 );
			HasMapNote = cStruct.GetByteSafe( "HasMapNote", ( byte )0 ) != 0;
			MapNoteText = cStruct.GetExoLocStringSafe( "MapNote" );
			MapNoteEnabled = cStruct.GetByteSafe( "MapNoteEnabled", ( byte )0 ) != 0;
			m_cTintData.LoadFromGFFStruct( cStruct );
		}
		#endregion	
	}
}
