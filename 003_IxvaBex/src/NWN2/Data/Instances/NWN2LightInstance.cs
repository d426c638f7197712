/*
 * Turns a light template into a light placed in an area. The base class holds the light data. One
 * helper object holds the template link, comment, area and object ID, and another holds position,
 * orientation and the three lock flags. The placement and lock setters write to that helper, then
 * notify the per-object handler, then the class-wide static event. GFF load and save handle the
 * base data first and the two helpers after it, in matching order. Static factories turn a light
 * blueprint into an instance, or turn an instance into a blueprint that is written out to a
 * repository.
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
	/// Supports loading and saving of instance light data.  All data is
	/// accessible via properties, but for efficiency issues, common data
	/// should be loaded using load methods which take in the common data.
	/// </summary>
	[Serializable]
	public class NWN2LightInstance : IxvaBex.NWN2.Data.Templates.NWN2LightTemplate, INWN2Instance, INWN2SituatedInstance, INWN2Exportable
	{
		/// <summary>
		/// A pointer to all instance data which must be saved in addition to the common data shared
		/// by the light instance and light blueprint so that it's not repeated twice and
		/// is easier to keep in-sync.
		/// </summary>
		private NWN2InstanceData m_cInstanceData = new NWN2InstanceData();
		/// <summary>
		/// Holds the placement state behind Position, Orientation and the lock flags. It is saved
		/// with the XPosition, YPosition and ZPosition field names.
		/// </summary>
		private NWN2SituatedInstanceData m_cSituatedData = new NWN2SituatedInstanceData();


		/// <summary>
		/// The per-object handlers are not binary-serialized, so a deserialized copy has no
		/// handlers until new ones are assigned.
		/// </summary>
		[NonSerialized]
		private PositionChangedHandler m_cPositionChanged;

		[NonSerialized]
		private OrientationChangedHandler m_cOrientationChanged;

		[NonSerialized]
		private LockPropertiesChangedHandler m_cLockPropertiesChanged;

		[NonSerialized]
		[Browsable( false )]
		private NWN2Group m_cGroup;

		/// <summary>
		/// These events are shared by every light instance and are raised after the per-object
		/// handler.
		/// </summary>
		public static event PositionChangedHandler StaticPositionChanged;
		public static event OrientationChangedHandler StaticOrientationChanged;
		public static event LockPropertiesChangedHandler StaticLockPropertiesChanged;


		#region Properties

		/// <summary>
		/// Points at the ULT resource this light came from. CreateBlueprintFromInstance needs it
		/// non-null to get the resref.
		/// </summary>
		[ResourceEntry( "ULT" )]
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
			// Both the handler and the event receive all three flags, and they fire even if the
			// value is unchanged.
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


		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Instances_Generic_PositionLock" )]
		public bool PositionLock
		{
			get
			{
				return m_cSituatedData.PositionLock;
			}
			// Turning this on makes the Position and PositionNoSnap setters drop writes.
			// SyncPosition ignores it.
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


		[Browsable( false )]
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


		[Browsable( false )]
		[TypeConverter( typeof( Vector3TypeConverter ) )]
		public Vector3Ser Position
		{
			get
			{
				return m_cSituatedData.Position;
			}
			// Example: with HeightLock on, moving from (0,0,4) to (2,3,7) stores (2,3,4) and
			// reports snap false. With HeightLock off, it stores (2,3,7) and reports snap true.
			set
			{
				// Exits before anything is recorded or raised, so a locked light stays put
				// silently.
				if ( PositionLock == true )
				{
					return;
				}

				// Saved before the assignment, because the event arguments report both the old and
				// the new position.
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
			// Same lock handling as Position, but the snap flag sent to listeners is always false.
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
			// No lock flag applies to orientation. The events get the previous and the new
			// quaternion.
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
			// Reads the rotation angle in radians and negates it when the axis points down (Z
			// below zero). For example, 0.7854 radians about (0,0,-1) returns about -45 degrees.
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
			// Replaces the orientation with a rotation about +Z only, going through the
			// Orientation setter so its events fire.
			set
			{
				Orientation = RHQuaternion.RotationAxis( new Vector3( 0.0f, 0.0f, 1.0f ), value * ( (float)Math.PI / 180.0f ) );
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
			// Setting this on any light instance overwrites the static delegate for all of them,
			// removing prior subscribers.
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
			// Uses the Name inherited from the template.
			get
			{
				return Name;
			}
		}

		#endregion


		public NWN2LightInstance()
		{
		}


		/// <summary>
		/// Yields an empty list for any blueprint that is not a light blueprint. Only the light
		/// data and the object data are compared, not the placement or instance fields.
		/// </summary>
		public ArrayList GetDifferencesFromBlueprint( INWN2Blueprint cBlueprint )
		{
			ArrayList cDifferences = new ArrayList();
			NWN2LightBlueprint cTypedBlueprint = cBlueprint as NWN2LightBlueprint;			
			if ( cTypedBlueprint == null )
			{
				return cDifferences;
			}

			// Differences from the light data are appended first, then those from the object data.
			CommonUtils.ReflectionPropertyEquals( m_cLightData,		cTypedBlueprint.m_cLightData,	ref cDifferences );
			CommonUtils.ReflectionPropertyEquals( m_cObjectData,	cTypedBlueprint.m_cObjectData,	ref cDifferences );
			
			return cDifferences;
		}


		/// <summary>
		/// Sets the position with no lock check and no events.
		/// </summary>
		public void SyncPosition( Vector3 cPosition )
		{
			m_cSituatedData.Position = cPosition;
		}
		#region Serialization Methods

		#region Import/Export methods
		/// <summary>
		/// Returns a new collection filled from the base class's list.
		/// </summary>
		public ResourceEntryCollection GetResourcesToExport()
		{
			ResourceEntryCollection cResources = new ResourceEntryCollection();
			cResources.Merge( base.GetResourcesToExport() );

			return cResources;
		}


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
		/// Saves the base light data, then the instance fields, then the placement fields, all into
		/// the same struct. Load reads them in this same order.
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

			// Passing the light's ResourceType lets the instance data load according to that type.
			m_cInstanceData.LoadEverythingFromGFFStruct( cStruct, bIsBlueprint, ResourceType );
			m_cSituatedData.LoadFromGFFStruct( cStruct, bIsBlueprint, "XPosition", "YPosition", "ZPosition", false );

			// With the static debug switch on, a reference to the loaded struct is kept on the
			// instance data.
			if ( NWN2InstanceData.UseDebugStruct == true )
			{
				m_cInstanceData.DebugStruct = cStruct;
			}
		}
		#endregion

		#region Blueprint/Instance conversion methods

		/// <summary>
		/// Copies the blueprint's template data, resource and comment. Placement fields stay at
		/// their defaults.
		/// </summary>
		public static NWN2LightInstance CreateFromBlueprint( NWN2LightBlueprint cBlueprint )
		{
			NWN2LightInstance cInstance = new NWN2LightInstance();

			cInstance.CopyFromTemplate( cBlueprint );
			cInstance.m_cInstanceData.Template = cBlueprint.Resource;
			cInstance.m_cInstanceData.Comment = cBlueprint.Comment;

			return cInstance;
		}

		public static NWN2LightBlueprint CreateBlueprintFromInstance( NWN2LightInstance cInstance, IResourceRepository cRepository, bool bNewName )
		{
			NWN2LightBlueprint cBlueprint = new NWN2LightBlueprint();

			cBlueprint.CopyFromTemplate( cInstance );
			cBlueprint.TemplateResRef = cInstance.Template.ResRef;
			cBlueprint.Comment = cInstance.Comment;

			// Uses a temporary resref based on the template's name when bNewName is true.
			// Otherwise the template's resref is used, and the new resource is created under that
			// name.
			OEIResRef cResRef = ( bNewName == true ? cRepository.GetTempResRef( cInstance.Template.ResRef, cBlueprint.ResourceType ) : cInstance.Template.ResRef );
			cBlueprint.Resource = cRepository.CreateResource( cResRef, cBlueprint.ResourceType );

			GFFFile	file = new GFFFile();
			// The GFF file type comes from the blueprint's resource type. The blueprint data is
			// saved with bIsBlueprint true.
			file.FileHeader.FileType = ObleLorTypes.GetFileExtension( cBlueprint.ResourceType );
			cBlueprint.SaveEverythingIntoGFFStruct( file.TopLevelStruct, true );

			// The resource is released inside the using block, before the stream is disposed.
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
