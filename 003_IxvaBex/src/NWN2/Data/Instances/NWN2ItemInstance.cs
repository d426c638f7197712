/*
 * Turns an item template into an item placed in an area. The base class holds the template-level
 * data. Two helper objects hold the per-instance fields (template link, comment, area, object ID)
 * and the placement fields (position, orientation, lock flags). Each placement or lock setter
 * first updates the helper, then calls the per-object handler, then the class-wide static event,
 * so listeners read the new values. Loading and saving run the base class first and then the two
 * helpers against the same GFF struct. Static factories convert between this instance and an item
 * blueprint, and the blueprint direction also writes a new resource to a repository.
 */
using System;

using System.Collections;
using System.Numerics;
using System.ComponentModel;
using System.IO;

using DaltaVex.Utils;
using OEILocalization;
using DaltaVex.TORMERENMath;
using DaltaVex.IO;
using DaltaVex.IO.GFF;

using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.Blueprints;

using IxvaBex.NWN2.Groups;

namespace IxvaBex.NWN2.Data.Instances
{
	/// <summary>
	/// Supports loading and saving of instance item data.  All data is
	/// accessible via properties, but for efficiency issues, common data
	/// should be loaded using load methods which take in the common data.
	/// </summary>
	[Serializable]
	public class NWN2ItemInstance : IxvaBex.NWN2.Data.Templates.NWN2ItemTemplate, INWN2Instance, INWN2SituatedInstance, INWN2Exportable
	{
		/// <summary>
		/// Whether or not to use the lootbag model in the toolset.
		/// </summary>
		private bool m_bUseLootBagModel = false;

		/// <summary>
		/// A pointer to all instance data which must be saved in addition to the common data shared
		/// by the item instance and item blueprint so that it's not repeated twice and
		/// is easier to keep in-sync.
		/// </summary>
		private NWN2InstanceData m_cInstanceData = new NWN2InstanceData();
		/// <summary>
		/// Holds position, orientation and the height, position and stackable flags. The placement
		/// properties below read and write it, and the GFF methods store the position under the
		/// XPosition, YPosition and ZPosition field names.
		/// </summary>
		private NWN2SituatedInstanceData m_cSituatedData = new NWN2SituatedInstanceData();


		/// <summary>
		/// The per-object handlers are skipped by binary serialization, so a deserialized copy
		/// starts with them null, and the null checks in the setters then raise nothing for it.
		/// </summary>
		[NonSerialized]
		private PositionChangedHandler m_cPositionChanged;

		[NonSerialized]
		private OrientationChangedHandler m_cOrientationChanged;

		[NonSerialized]
		private LockPropertiesChangedHandler m_cLockPropertiesChanged;

		/// <summary>
		/// Group membership is not carried through binary serialization and is not written by the
		/// GFF save below.
		/// </summary>
		[NonSerialized]
		[Browsable( false )]
		private NWN2Group m_cGroup;

		/// <summary>
		/// These events are shared by every item instance. They fire after the per-object handler,
		/// so a subscriber here hears about changes on all items.
		/// </summary>
		public static event PositionChangedHandler StaticPositionChanged;
		public static event OrientationChangedHandler StaticOrientationChanged;
		public static event LockPropertiesChangedHandler StaticLockPropertiesChanged;

		#region Properties

		/// <summary>
		/// Points at the UTI resource this item came from. CreateFromBlueprint sets it, and
		/// CreateBlueprintFromInstance reads its ResRef, so it must be non-null there.
		/// </summary>
		[ResourceEntry( "UTI" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Instances_Generic_Template" )]
		public IResourceEntry Template
		{
			get
			{
				return m_cInstanceData.Template;
			}
			set
			{
				m_cInstanceData.Template = value;
			}
		}

		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Instances_Generic_Comment" )]
		public string Comment
		{
			get
			{
				return m_cInstanceData.Comment;
			}
			set
			{
				m_cInstanceData.Comment = value;
			}
		}


		[Browsable( false )]
		public GFFStruct DebugStruct
		{
			get
			{
				return m_cInstanceData.DebugStruct;
			}
			set
			{
				m_cInstanceData.DebugStruct = value;
			}
		}


		[Browsable( false )]
		public NWN2GameArea Area
		{
			get
			{
				return m_cInstanceData.Area;
			}
			set
			{
				m_cInstanceData.Area = value;
			}
		}


		[Browsable( false )]
		public Guid ObjectID
		{
			get
			{
				return m_cInstanceData.ObjectID;
			}
			set
			{
				m_cInstanceData.ObjectID = value;
			}
		}


		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Instances_Generic_HeightLock" )]
		public bool HeightLock
		{
			get
			{
				return m_cSituatedData.HeightLock;
			}
			// The handlers receive all three current flags rather than just the changed one, and
			// they fire even when the value did not change.
			set
			{
				m_cSituatedData.HeightLock = value;
				
				if ( InstanceLockPropertiesChanged != null )
				{
					InstanceLockPropertiesChanged( this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable );
				}

				if ( StaticLockPropertiesChanged != null )
				{
					StaticLockPropertiesChanged( this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable );
				}
			}
		}


		/// <summary>
		/// While true, the Position and PositionNoSnap setters ignore writes. SyncPosition does not
		/// check this flag.
		/// </summary>
		public bool PositionLock
		{
			get
			{
				return m_cSituatedData.PositionLock;
			}
			set
			{
				m_cSituatedData.PositionLock = value;

				if ( InstanceLockPropertiesChanged != null )
				{
					InstanceLockPropertiesChanged( this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable );
				}

				if ( StaticLockPropertiesChanged != null )
				{
					StaticLockPropertiesChanged( this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable );
				}
			}
		}


		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Instances_Generic_Stackable" )]
		public bool Stackable
		{
			get
			{
				return m_cSituatedData.Stackable;
			}
			set
			{
				m_cSituatedData.Stackable = value;

				if ( InstanceLockPropertiesChanged != null )
				{
					InstanceLockPropertiesChanged( this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable );
				}

				if ( StaticLockPropertiesChanged != null )
				{
					StaticLockPropertiesChanged( this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable );
				}
			}
		}


		[TypeConverter( typeof( Vector3TypeConverter ) )]
		[Browsable( false )]
		public Vector3Ser Position
		{
			get
			{
				return m_cSituatedData.Position;
			}
			// Example: with HeightLock on, an old position of (1,2,3) and a new value of (5,6,9)
			// stores (5,6,3). The events then carry old (1,2,3), new (5,6,3) and snap false. With
			// HeightLock off, (5,6,9) is stored and snap is true.
			set
			{
				// Returns before the old position is captured, so a locked item raises no events
				// at all.
				if ( PositionLock == true )
				{
					return;
				}

				// The old value has to be read before the overwrite because both events report it.
				Vector3 vOldPos = m_cSituatedData.Position;
				m_cSituatedData.Position = value;

				if ( HeightLock == true )
				{
					m_cSituatedData.Position.Z = vOldPos.Z;
				}

				if ( InstancePositionChanged != null )
				{
					InstancePositionChanged( this, new PositionChangedEventArgs( vOldPos, m_cSituatedData.Position, !HeightLock /*bSnap*/ ) );
				}

				if ( StaticPositionChanged != null )
				{
					StaticPositionChanged( this, new PositionChangedEventArgs( vOldPos, m_cSituatedData.Position, !HeightLock /*bSnap*/ ) );
				}
			}
		}


		[TypeConverter( typeof( Vector3TypeConverter ) )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Instances_Generic_PositionNoSnap" )]
		public Vector3Ser PositionNoSnap
		{
			get
			{
				return m_cSituatedData.Position;
			}
			// Keeps the same lock rules as Position, but always reports snap as false to the
			// handlers.
			set
			{
				if ( PositionLock == true )
				{
					return;
				}

				Vector3 vOldPos = m_cSituatedData.Position;
				m_cSituatedData.Position = value;

				if ( HeightLock == true )
				{
					m_cSituatedData.Position.Z = vOldPos.Z;
				}

				if ( InstancePositionChanged != null )
				{
					InstancePositionChanged( this, new PositionChangedEventArgs( vOldPos, m_cSituatedData.Position, false /*bSnap*/ ) );
				}

				if ( StaticPositionChanged != null )
				{
					StaticPositionChanged( this, new PositionChangedEventArgs( vOldPos, m_cSituatedData.Position, false /*bSnap*/ ) );
				}
			}
		}


		[ReadOnly( true )]
		public RHQuaternion Orientation
		{
			get
			{
				return m_cSituatedData.Orientation;
			}
			// No lock flag blocks rotation. The old orientation is kept only so the events can
			// report it.
			set
			{
				RHQuaternion qOldOrientation = m_cSituatedData.Orientation;
				m_cSituatedData.Orientation = value;

				if ( InstanceOrientationChanged != null )
				{
					InstanceOrientationChanged( this, new OrientationChangedEventArgs( qOldOrientation, m_cSituatedData.Orientation ) );
				}

				if ( StaticOrientationChanged != null )
				{
					StaticOrientationChanged( this, new OrientationChangedEventArgs( qOldOrientation, m_cSituatedData.Orientation ) );
				}
			}
		}


		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Instances_Generic_Heading" )]
		public float Heading
		{
			// Converts the orientation to degrees about the vertical axis. If ToAxisAngle reports
			// the axis (0,0,-1) and 1.5708 radians, the sign flip gives -1.5708, which returns
			// about -90.
			get
			{
				Vector3 vAxis = Vector3.Zero;
				float fRads = 0.0f;

				RHQuaternion.ToAxisAngle( m_cSituatedData.Orientation, ref vAxis, ref fRads );
				if ( vAxis.Z < 0.0f )
				{
					fRads = -fRads;
				}

				return fRads * ( 180.0f / (float)Math.PI );
			}
			// Builds a pure rotation about +Z, so any tilt in the old orientation is lost.
			// Assigning through Orientation makes the orientation events fire.
			set
			{
				Orientation = RHQuaternion.RotationAxis( new Vector3( 0.0f, 0.0f, 1.0f ), value * ( (float)Math.PI / 180.0f ) );
			}
		}

		[Browsable( false )]
		public bool UseLootBagModel
		{
			get
			{
				return m_bUseLootBagModel;
			}
			// This flag lives only on this object. The GFF save and load methods in this class
			// neither write nor read it.
			set
			{
				m_bUseLootBagModel = value;
			}
		}

		[Browsable( false )]
		public PositionChangedHandler InstancePositionChanged
		{
			get
			{
				return m_cPositionChanged;
			}
			set
			{
				m_cPositionChanged = value;
			}
		}

		[Browsable( false )]
		public OrientationChangedHandler InstanceOrientationChanged
		{
			get
			{
				return m_cOrientationChanged;
			}
			set
			{
				m_cOrientationChanged = value;
			}
		}

		[Browsable( false )]
		public LockPropertiesChangedHandler InstanceLockPropertiesChanged
		{
			get
			{
				return m_cLockPropertiesChanged;
			}
			set
			{
				m_cLockPropertiesChanged = value;
			}
		}

		[Browsable( false )]
		public PositionChangedHandler StaticPositionChangedHandler
		{
			get
			{
				return StaticPositionChanged;
			}
			// Assigning through any instance replaces the static delegate for all item instances,
			// which drops every existing subscriber.
			set
			{
				StaticPositionChanged = value;
			}
		}

		[Browsable( false )]
		public OrientationChangedHandler StaticOrientationChangedHandler
		{
			get
			{
				return StaticOrientationChanged;
			}
			set
			{
				StaticOrientationChanged = value;
			}
		}

		[Browsable( false )]
		public LockPropertiesChangedHandler StaticLockPropertiesChangedHandler
		{
			get
			{
				return StaticLockPropertiesChanged;
			}
			set
			{
				StaticLockPropertiesChanged = value;
			}
		}

		[Browsable( false )]
		public NWN2Group Group
		{
			get
			{
				return m_cGroup;
			}
			set
			{
				m_cGroup = value;
			}
		}

		[Browsable( false )]
		public string VersionControlName
		{
			get
			{
				return Name;
			}
		}

		#endregion


		public NWN2ItemInstance()
		{
		}


		/// <summary>
		/// Looks up the UTI resource by resref through the shared ResourceManager and loads it as
		/// an instance (not a blueprint). The entry is released only after loading is done.
		/// </summary>
		public NWN2ItemInstance( OEIResRef cResRef )
		{
			IResourceEntry entry = DaltaVex.IO.ResourceManager.Instance.GetEntry( cResRef, ObleLorTypes.GetResourceType( "UTI" ) );
			GFFFile file = new GFFFile( entry.GetStream( false ) );
			LoadEverythingFromGFFStruct( file.TopLevelStruct, false );

			entry.Release();
		}


		/// <summary>
		/// The constructor releases the caller's resource entry itself after loading, so the caller
		/// should not release it again.
		/// </summary>
		public NWN2ItemInstance( IResourceEntry cResource )
		{
			GFFFile file = new GFFFile( cResource.GetStream( false ) );
			LoadEverythingFromGFFStruct( file.TopLevelStruct, false );

			cResource.Release();
		}


		/// <summary>
		/// Returns an empty list when the blueprint is not an item blueprint. Otherwise only the
		/// item data and the object data are compared. Template, comment, position and the lock
		/// flags are never part of the result.
		/// </summary>
		public ArrayList GetDifferencesFromBlueprint( INWN2Blueprint cBlueprint )
		{
			ArrayList cDifferences = new ArrayList();
			NWN2ItemBlueprint cTypedBlueprint = cBlueprint as NWN2ItemBlueprint;			
			if ( cTypedBlueprint == null )
			{
				return cDifferences;
			}

			// Both calls append to the same list, so the item differences come first and the
			// object differences follow.
			CommonUtils.ReflectionPropertyEquals( m_cItemData,		cTypedBlueprint.m_cItemData,	ref cDifferences );
			CommonUtils.ReflectionPropertyEquals( m_cObjectData,	cTypedBlueprint.m_cObjectData,	ref cDifferences );
			
			return cDifferences;
		}


		/// <summary>
		/// Writes the position directly, skipping both lock flags and both events.
		/// </summary>
		public void SyncPosition( Vector3 cPosition )
		{
			m_cSituatedData.Position = cPosition;
		}
		#region Serialization Methods

		#region Import/Export methods
		/// <summary>
		/// Copies the base class's resources into a fresh collection, so a caller can change the
		/// result without changing the base list.
		/// </summary>
		public ResourceEntryCollection GetResourcesToExport()
		{
			ResourceEntryCollection cResources = new ResourceEntryCollection();
			cResources.Merge( base.GetResourcesToExport() );

			return cResources;
		}


		/// <summary>
		/// Uses the same resource set as export.
		/// </summary>
		public ResourceEntryCollection GetResourcesToVersionControl()
		{
			return GetResourcesToExport();
		}
		#endregion


		#region Dependency methods
		public ResourceEntryCollection GetResourceDependencies()
		{
			ResourceEntryCollection cResources = new ResourceEntryCollection();
			cResources.Merge( base.GetResourceDependencies() );

			return cResources;
		}
		#endregion

		#region Load/Save methods
		/// <summary>
		/// The base template data goes first, then the instance fields, then the placement fields,
		/// all into one struct. LoadEverythingFromGFFStruct reads them back in the same order.
		/// </summary>
		public override void SaveEverythingIntoGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
		{
			base.SaveEverythingIntoGFFStruct( cStruct, bIsBlueprint );

			m_cInstanceData.SaveEverythingIntoGFFStruct( cStruct, bIsBlueprint );
			m_cSituatedData.SaveIntoGFFStruct( cStruct, bIsBlueprint, "XPosition", "YPosition", "ZPosition", false );
		}


		public override void LoadEverythingFromGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
		{
			base.LoadEverythingFromGFFStruct( cStruct, bIsBlueprint );

			// ResourceType is passed so the instance data can load according to this object's
			// resource type.
			m_cInstanceData.LoadEverythingFromGFFStruct( cStruct, bIsBlueprint, ResourceType );
			m_cSituatedData.LoadFromGFFStruct( cStruct, bIsBlueprint, "XPosition", "YPosition", "ZPosition", false );

			// When the static debug switch is on, the whole source struct is kept by reference on
			// the instance data.
			if ( NWN2InstanceData.UseDebugStruct == true )
			{
				m_cInstanceData.DebugStruct = cStruct;
			}
		}
		#endregion

		#region Blueprint/Instance conversion methods

		/// <summary>
		/// The template link and comment are copied from the blueprint. Position, orientation and
		/// lock flags keep the defaults of a new instance.
		/// </summary>
		public static NWN2ItemInstance CreateFromBlueprint( NWN2ItemBlueprint cBlueprint )
		{
			NWN2ItemInstance cInstance = new NWN2ItemInstance();

			cInstance.CopyFromTemplate( cBlueprint );
			cInstance.m_cInstanceData.Template = cBlueprint.Resource;
			cInstance.m_cInstanceData.Comment = cBlueprint.Comment;

			return cInstance;
		}

		/// <summary>
		/// Copies the template data into a new blueprint and points it back at this instance's
		/// template. It then creates a repository resource, saves the blueprint as a GFF and writes
		/// that GFF into the resource.
		/// </summary>
		public static NWN2ItemBlueprint CreateBlueprintFromInstance( NWN2ItemInstance cInstance, IResourceRepository cRepository, bool bNewName )
		{
			NWN2ItemBlueprint cBlueprint = new NWN2ItemBlueprint();

			cBlueprint.CopyFromTemplate( cInstance );
			cBlueprint.TemplateResRef = cInstance.Template.ResRef;
			cBlueprint.Comment = cInstance.Comment;

			// With bNewName the repository picks a temporary resref based on the template's name.
			// Otherwise the template's own resref is used.
			OEIResRef cResRef = ( bNewName == true ? cRepository.GetTempResRef( cInstance.Template.ResRef, cBlueprint.ResourceType ) : cInstance.Template.ResRef );
			cBlueprint.Resource = cRepository.CreateResource( cResRef, cBlueprint.ResourceType );

			GFFFile	file = new GFFFile();
			// The GFF header's file type is taken from the blueprint's resource type, and the
			// struct is then saved with bIsBlueprint set to true.
			file.FileHeader.FileType = ObleLorTypes.GetFileExtension( cBlueprint.ResourceType );
			cBlueprint.SaveEverythingIntoGFFStruct( file.TopLevelStruct, true );

			// The resource is released before returning, and the using block still disposes the
			// stream afterward.
			using ( Stream fOut = cBlueprint.Resource.GetStream( true ) )
			{
				file.Save( fOut );
				cBlueprint.Resource.Release();

				return cBlueprint;
			}
		}
		#endregion
		#endregion
	}
}
