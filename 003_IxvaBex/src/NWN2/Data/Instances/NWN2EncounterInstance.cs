/*
 * Represents a placed encounter in an area by adding instance data (template reference, comment,
 * area, object ID) and situated data (position, orientation, locks) to the encounter template. It
 * also adds a polygon of geometry points and a collection of spawn points. Setters for position,
 * orientation and lock flags write to the situated data first and then raise the per-instance
 * handler and the static event shared by all encounter instances. GFF save and load write and read
 * the base template fields, the instance and situated data, then the Geometry and SpawnPointList
 * lists under the same field names. Static helpers build an instance from a blueprint and write a
 * blueprint resource back out from an instance.
 */
using System;
using System.Numerics;
using System.Collections;
using System.ComponentModel;
using System.IO;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;
using DaltaVex.TORMERENMath;
using OEILocalization;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.NetDisplay;

namespace IxvaBex.NWN2.Data.Instances
{
	[Serializable]	
	public class NWN2EncounterInstance : NWN2EncounterTemplate, INWN2Instance, INWN2SituatedInstance, DaltaVex.Utils.IRunOnSerializationClone
	{
		#region static fields
		/// <summary>
		/// Static events are shared by every encounter instance and fire after the matching
		/// per-instance handler.
		/// </summary>
		public static event PositionChangedHandler StaticPositionChanged;
		public static event OrientationChangedHandler StaticOrientationChanged;
		public static event LockPropertiesChangedHandler StaticLockPropertiesChanged;
		#endregion

		#region fields
		/// <summary>
		/// Hides the base template's Template and stores it in the instance data instead, so the
		/// instance keeps its own blueprint reference.
		/// </summary>
		[ResourceEntry("UTE")]
		[OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Template" )]
		public new IResourceEntry Template
		{
			get { return m_cInstanceData.Template; }
			set { m_cInstanceData.Template = value; }
		}

		[OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Comment" )]
		public new string Comment
		{
			get { return m_cInstanceData.Comment; }
			set { m_cInstanceData.Comment = value; }
		}

		[Browsable(false)]
		public GFFStruct DebugStruct
		{
			get	{ return m_cInstanceData.DebugStruct; }
			set	{ m_cInstanceData.DebugStruct = value; }
		}
		
		[Browsable(false)]
		public NWN2GameArea Area
		{
			get { return m_cInstanceData.Area; }
			set { m_cInstanceData.Area = value; }	
		}
		
		[Browsable(false)]
		public Guid ObjectID
		{
			get { return m_cInstanceData.ObjectID; }
			set { m_cInstanceData.ObjectID = value; }	
		}

		/// <summary>
		/// Each of the three lock setters stores its flag and then reports all three current flags
		/// together, not just the one that changed.
		/// </summary>
		[OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_HeightLock" )]
		public bool HeightLock
		{
			get	{ return m_cSituatedData.HeightLock; }
			set	
			{ 
				m_cSituatedData.HeightLock = value;
				if( InstanceLockPropertiesChanged != null )
					InstanceLockPropertiesChanged( this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable );
				if( NWN2EncounterInstance.StaticLockPropertiesChanged != null )
					NWN2EncounterInstance.StaticLockPropertiesChanged( this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable );
			}
		}	

		[OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_PositionLock" )]
		public bool PositionLock
		{
			get	{ return m_cSituatedData.PositionLock; }
			set
			{ 
				m_cSituatedData.PositionLock = value;
				if( InstanceLockPropertiesChanged != null )
					InstanceLockPropertiesChanged( this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable );
				if( NWN2EncounterInstance.StaticLockPropertiesChanged != null )
					NWN2EncounterInstance.StaticLockPropertiesChanged( this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable );
			}
		}

		[Browsable(false)]
		public bool Stackable
		{
			get	{ return m_cSituatedData.Stackable; }
			set	
			{ 
				m_cSituatedData.Stackable = value;
				if( InstanceLockPropertiesChanged != null )
					InstanceLockPropertiesChanged( this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable );
				if( NWN2EncounterInstance.StaticLockPropertiesChanged != null )
					NWN2EncounterInstance.StaticLockPropertiesChanged( this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable );
			}
		}

		/// <summary>
		/// A locked position makes the setter return silently, with no change and no event.
		/// </summary>
		[Browsable(false)]
		[TypeConverter( typeof( Vector3TypeConverter ) )]
		public Vector3Ser Position
		{
			get	{ return m_cSituatedData.Position; }
			set	
			{
				if( PositionLock )
				{
					return;
				}
				
				// The previous position is captured before the write so the height lock can
				// restore Z and the event can report old and new values.
				Vector3	prevPosition = (Vector3)(m_cSituatedData.Position);
				m_cSituatedData.Position = value;
				
				// With HeightLock on, only X and Y take effect. For example, setting (5,6,9) on an
				// instance at (1,2,3) leaves it at (5,6,3).
				if( HeightLock )
				{
					m_cSituatedData.Position.Z = prevPosition.Z;
				}
				
				if( InstancePositionChanged != null )
					InstancePositionChanged( this, new PositionChangedEventArgs(prevPosition, (Vector3)m_cSituatedData.Position, !HeightLock) );

				if( NWN2EncounterInstance.StaticPositionChanged != null )
					NWN2EncounterInstance.StaticPositionChanged( this, new PositionChangedEventArgs(prevPosition, (Vector3)m_cSituatedData.Position, !HeightLock) );
			}
		}
		
		/// <summary>
		/// Follows the same lock rules as Position, but passes false as the event's third argument
		/// where Position passes !HeightLock.
		/// </summary>
		[TypeConverter( typeof( Vector3TypeConverter ) )]
		[OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_PositionNoSnap" )]
		public Vector3Ser PositionNoSnap
		{
			get	{ return m_cSituatedData.Position; }
			set	
			{
				if( PositionLock )
				{
					return;
				}
				
				Vector3	prevPosition = (Vector3)(m_cSituatedData.Position);
				m_cSituatedData.Position = value;
				
				if( HeightLock )
				{
					m_cSituatedData.Position.Z = prevPosition.Z;
				}
				
				if( InstancePositionChanged != null )
					InstancePositionChanged( this, new PositionChangedEventArgs(prevPosition, (Vector3)m_cSituatedData.Position, false) );

				if( NWN2EncounterInstance.StaticPositionChanged != null )
					NWN2EncounterInstance.StaticPositionChanged( this, new PositionChangedEventArgs(prevPosition, (Vector3)m_cSituatedData.Position, false) );
			}
		}
		
		/// <summary>
		/// Marked read-only for the property grid. Heading is the editable form, and its setter
		/// writes through this setter, so both events still fire.
		/// </summary>
		[ReadOnly(true)]
		[TypeConverter( typeof( QuaternionTypeConverter ) )]
		public RHQuaternion Orientation
		{
			get	{ return m_cSituatedData.Orientation; }
			set
			{
				RHQuaternion	cPrevOrientation = m_cSituatedData.Orientation;
				m_cSituatedData.Orientation = value;
				if( InstanceOrientationChanged != null )
					InstanceOrientationChanged( this, new OrientationChangedEventArgs(cPrevOrientation, m_cSituatedData.Orientation) );
				if( NWN2EncounterInstance.StaticOrientationChanged != null )
					NWN2EncounterInstance.StaticOrientationChanged( this, new OrientationChangedEventArgs(cPrevOrientation, m_cSituatedData.Orientation) );
			}
		}

		[OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Heading" )]
		public float Heading
		{
			// The angle is signed by the Z component of the rotation axis and converted from
			// radians to degrees. For example, a rotation of pi/2 about (0,0,-1) reads as -90, and
			// the identity reads as 0.
			get	
			{
				Vector3	cAxis = Vector3.Zero;
				float	fAngle = 0.0f;
				RHQuaternion.ToAxisAngle( m_cSituatedData.Orientation, ref cAxis, ref fAngle );
				if( cAxis.Z < 0.0f )
				{
					fAngle *= -1.0f;
				}
				return fAngle * (180.0f / (float)Math.PI);
			}
			set	
			{
				// Builds a rotation about +Z only. Setting 90 gives pi/2 radians, so any tilt in
				// the previous orientation is discarded.
				Orientation = RHQuaternion.RotationAxis( new Vector3(0.0f, 0.0f, 1.0f), value * ((float)Math.PI/180.0f) );
			}
		} 

		[Browsable(false)]
		public PositionChangedHandler InstancePositionChanged
		{
			get	{ return m_cPositionChanged; }
			set	{ m_cPositionChanged = value; }		
		}

		[Browsable(false)]
		public OrientationChangedHandler InstanceOrientationChanged
		{
			get	{ return m_cOrientationChanged; }
			set	{ m_cOrientationChanged = value; }		
		}

		[Browsable(false)]
		public LockPropertiesChangedHandler InstanceLockPropertiesChanged
		{
			get	{ return m_cLockPropertiesChanged; }
			set	{ m_cLockPropertiesChanged = value; }		
		}
		
		/// <summary>
		/// These three properties expose the static events through the instance. Assigning one
		/// replaces the static delegate for all encounter instances, not only this one.
		/// </summary>
		[Browsable(false)]
		public PositionChangedHandler StaticPositionChangedHandler
		{
			get { return NWN2EncounterInstance.StaticPositionChanged; }
			set {NWN2EncounterInstance.StaticPositionChanged = value; }
		}

		[Browsable(false)]
		public OrientationChangedHandler StaticOrientationChangedHandler
		{
			get { return NWN2EncounterInstance.StaticOrientationChanged; }
			set {NWN2EncounterInstance.StaticOrientationChanged = value; }
		}

		[Browsable(false)]
		public LockPropertiesChangedHandler StaticLockPropertiesChangedHandler
		{
			get { return NWN2EncounterInstance.StaticLockPropertiesChanged; }
			set {NWN2EncounterInstance.StaticLockPropertiesChanged = value; }
		}

		[Browsable(false)]
		public IxvaBex.NWN2.Groups.NWN2Group Group
		{
			get	{ return m_cGroup; }
			set { m_cGroup = value; }
		}
		
		[Browsable(false)]
		public string VersionControlName
		{
			get	{ return Name; }
		}


		/// <summary>
		/// The geometry points are saved in order as the Geometry list and restored in the same
		/// order on load.
		/// </summary>
		[Browsable(false)]
		public Vector3Collection Geometry
		{
			get { return m_cGeometry; }
			set { m_cGeometry = value; }
		}

		[Browsable(false)]
		public NWN2EncounterSpawnPointCollection SpawnPoints
		{
			get { return m_cSpawnPoints; }
			set { m_cSpawnPoints = value; }
		}
		
		/// <summary>
		/// After a load, this refers to the same collection object as SpawnPoints, so changes
		/// through either property show in both.
		/// </summary>
		[ReadOnly(true)]
		[Editor(typeof( System.Drawing.Design.UITypeEditor ), typeof( System.Drawing.Design.UITypeEditor ) )]
		public NWN2EncounterSpawnPointCollection SpawnPointsVisible
		{
			get { return m_cSpawnPointsVisible; }
			set { m_cSpawnPointsVisible = value; }
		}

		#endregion

		[NonSerialized]
		private PositionChangedHandler									m_cPositionChanged = null;

		[NonSerialized]
		private OrientationChangedHandler								m_cOrientationChanged = null;

		[NonSerialized]
		private LockPropertiesChangedHandler							m_cLockPropertiesChanged = null;

		/// <summary>
		/// Only BeginAppearanceUpdate and EndAppearanceUpdate change this flag, and within this
		/// class only CanUpdateAppearance reads it. Unlike the handlers, it is not marked
		/// NonSerialized.
		/// </summary>
		private bool													m_bUpdateAppearance = true;
		
		[NonSerialized]
		[Browsable(false)]
		private	IxvaBex.NWN2.Groups.NWN2Group						m_cGroup = null;
		
		/// <summary>
		/// Holds the template reference, comment, area, object ID and debug struct that the
		/// instance properties forward to.
		/// </summary>
		private NWN2InstanceData										m_cInstanceData = new NWN2InstanceData();

		/// <summary>
		/// Holds the position, orientation and the height, position and stack lock flags.
		/// </summary>
		private NWN2SituatedInstanceData								m_cSituatedData = new NWN2SituatedInstanceData();
		
		private Vector3Collection										m_cGeometry = new Vector3Collection();
		private NWN2EncounterSpawnPointCollection						m_cSpawnPoints = new NWN2EncounterSpawnPointCollection();
		private NWN2EncounterSpawnPointCollection						m_cSpawnPointsVisible = new NWN2EncounterSpawnPointCollection();

		public NWN2EncounterInstance()
		{
			InitCtorData();
		}

		/// <summary>
		/// Subscribes to the collection that SpawnPoints holds at the time of the call. A
		/// collection assigned later through the setter gets no handlers until this runs again, and
		/// calling it twice subscribes the handlers twice.
		/// </summary>
		public	void	InitCtorData()
		{
			SpawnPoints.Inserted +=	new	
				OEICollectionWithEvents.ChangeHandler(HandleEncounterSpawnPointInserted );
			SpawnPoints.Removed +=	new	
				OEICollectionWithEvents.ChangeHandler(HandleEncounterSpawnPointRemoved );
			SpawnPoints.Cleared	+=	new	
				OEICollectionWithEvents.ClearHandler(HandleEncounterSpawnPointCleared );
				
		}
				
		/// <summary>
		/// Each insert, removal or clear of a spawn point asks the net display manager to refresh
		/// this instance's appearance.
		/// </summary>
		public	void	HandleEncounterSpawnPointInserted( OEICollectionWithEvents cList, int iIndex, object oValue )
		{
			NWN2NetDisplayManager.Instance.UpdateAppearanceForInstance(this);
		}
			
		public	void	HandleEncounterSpawnPointRemoved( OEICollectionWithEvents cList, int iIndex, object oValue )
		{
			NWN2NetDisplayManager.Instance.UpdateAppearanceForInstance(this);
		}

		public	void	HandleEncounterSpawnPointCleared( OEICollectionWithEvents cList )
		{
			NWN2NetDisplayManager.Instance.UpdateAppearanceForInstance(this);
		}
		
		/// <summary>
		/// Returns an empty list when the argument is not an encounter blueprint. Otherwise
		/// reflection appends the differing properties of the encounter data and object data to the
		/// list. Instance and situated data are not compared.
		/// </summary>
		public ArrayList GetDifferencesFromBlueprint( INWN2Blueprint cBlueprint)
		{
			ArrayList	cDifferences = new ArrayList();
			
			NWN2EncounterBlueprint cCreatureBlueprint = cBlueprint as NWN2EncounterBlueprint;
			if( cCreatureBlueprint == null )
			{
				return cDifferences;
			}
		
			CommonUtils.ReflectionPropertyEquals( this.m_cEncounterData, cCreatureBlueprint.m_cEncounterData, ref cDifferences );
			CommonUtils.ReflectionPropertyEquals( this.m_cObjectData, cCreatureBlueprint.m_cObjectData, ref cDifferences );

			return cDifferences;
		}

		public	void	BeginAppearanceUpdate()
		{
			m_bUpdateAppearance = false;
		}
		
		/// <summary>
		/// Restores the flag and raises AppearanceChanged once with All, so a batch of edits
		/// between Begin and End ends in a single full refresh.
		/// </summary>
		public	void	EndAppearanceUpdate()
		{
			m_bUpdateAppearance = true;
			if( NWN2EncounterInstance.AppearanceChanged != null )
			{
				NWN2EncounterInstance.AppearanceChanged( this, AppearanceChangeType.All );
			}
		}
		
		public	bool	CanUpdateAppearance()
		{
			return	m_bUpdateAppearance;
		}

		/// <summary>
		/// Writes the position directly, bypassing both locks, the height restore and every change
		/// event.
		/// </summary>
		public	void	SyncPosition(Vector3 cPosition)
		{
			m_cSituatedData.Position = (Vector3Ser)cPosition;
		}
			   
		/// <summary>
		/// Returns a new collection holding the base template's export resources. Version control
		/// uses this same set.
		/// </summary>
		public	ResourceEntryCollection	GetResourcesToExport()
		{
			ResourceEntryCollection	cResources = new ResourceEntryCollection();
			
			cResources.Merge( base.GetResourcesToExport() );

			return cResources;
		}

		public	ResourceEntryCollection	GetResourcesToVersionControl()
		{			  		  		
			return GetResourcesToExport();
		}

		public	ResourceEntryCollection	GetResourceDependencies()
		{
			ResourceEntryCollection	cResources = new ResourceEntryCollection();
			
			cResources.Merge( base.GetResourceDependencies() );

			return cResources;
		}

  		public override void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			base.SaveEverythingIntoGFFStruct(cStruct, bIsBlueprint);
			m_cInstanceData.SaveEverythingIntoGFFStruct(cStruct, bIsBlueprint);

			// Positions are written under XPosition, YPosition and ZPosition. The load reads these
			// same names, so the two calls must be kept in step.
			m_cSituatedData.SaveIntoGFFStruct(cStruct, bIsBlueprint, "XPosition", "YPosition", "ZPosition", true );
			
			GFFList	cGeometry = new GFFList();
			foreach( Vector3 cVector in m_cGeometry )
			{
				GFFStruct	cStruct2 = GFFStruct.SaveVector3(cVector, "X", "Y", "Z");
				// Geometry point structs are tagged with type 1 and spawn point structs with type
				// 2.
				cStruct2.StructType = 1;
				cGeometry.StructList.Add(cStruct2);
			}
			cStruct.Fields.Add(GFFField.CreateGFFField("Geometry", cGeometry));
			
			GFFList cSpawnPointList = new GFFList();
			foreach( NWN2EncounterSpawnPoint spawnPoint in m_cSpawnPoints )
			{
				GFFStruct cSpawnPointStruct = spawnPoint.SaveToStruct();
				cSpawnPointStruct.StructType = 2;
				cSpawnPointList.StructList.Add( cSpawnPointStruct );
			}
			cStruct.Fields.Add(GFFField.CreateGFFField("SpawnPointList", cSpawnPointList));
			
		}
		
		public override void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// The order matches the save: base template fields, then instance data, then situated
			// data, then the two lists.
			base.LoadEverythingFromGFFStruct(cStruct, bIsBlueprint);
			m_cInstanceData.LoadEverythingFromGFFStruct(cStruct, bIsBlueprint, ResourceType);

			m_cSituatedData.LoadFromGFFStruct(cStruct, bIsBlueprint, "XPosition", "YPosition", "ZPosition", true );
			// Every load resets orientation to identity through the setter, so orientation events
			// fire and Heading then reads 0.
			Orientation = RHQuaternion.Identity;

			this.m_cGeometry.Clear();
			// The geometry is cleared first so that loading into an existing instance replaces the
			// points instead of appending to them.
			foreach( GFFStruct cGeometryStruct in cStruct.GetListSafe("Geometry").StructList )
			{
				Vector3 cPoint = GFFStruct.GetVector3(cGeometryStruct, "X", "Y", "Z");
				this.m_cGeometry.Add(cPoint);
			}

			// Clearing and adding go through the subscribed collection, so the display manager is
			// asked for an appearance update on the clear and again for each added spawn point.
			this.m_cSpawnPoints.Clear();
			foreach( GFFStruct geomStr in cStruct.GetListSafe("SpawnPointList").StructList )
			{
				this.m_cSpawnPoints.Add( NWN2EncounterSpawnPoint.CreateFromStruct( geomStr ) );
			}
						
			this.m_cSpawnPointsVisible = this.m_cSpawnPoints;
			
			// The loaded struct is kept for debugging only when the shared UseDebugStruct switch
			// is on.
			if( NWN2InstanceData.UseDebugStruct )
			{
				m_cInstanceData.DebugStruct = cStruct;
			}
		}

		/// <summary>
		/// Creates one net display object per spawn point in the instance's current area, passing 0
		/// as the last argument.
		/// </summary>
		private void LoadSpawnPoints()
		{
			foreach( IxvaBex.NWN2.Data.Templates.NWN2EncounterSpawnPoint spawn in SpawnPoints )
			{
				NWN2NetDisplayManager.Instance.CreateNDOForEncounterSpawnPoint( spawn, Area, 0 );
			}
		}

		/// <summary>
		/// Copies the template fields, then points Template at the blueprint's resource and carries
		/// over its comment.
		/// </summary>
		public static	NWN2EncounterInstance	CreateFromBlueprint( NWN2EncounterBlueprint cBlueprint )
		{
			NWN2EncounterInstance	cInstance = new NWN2EncounterInstance();
			cInstance.CopyFromTemplate( cBlueprint );
			cInstance.m_cInstanceData.Template = cBlueprint.Resource;
			cInstance.m_cInstanceData.Comment = cBlueprint.Comment;
			
			return cInstance;
		}
		
		/// <summary>
		/// cInstance.Template must be set, since its ResRef is read both for the blueprint's
		/// TemplateResRef and for naming the resource.
		/// </summary>
		public static NWN2EncounterBlueprint CreateBlueprintFromInstance( NWN2EncounterInstance cInstance, IResourceRepository cRepository, bool bNewName )
		{
			NWN2EncounterBlueprint	cBlueprint = new NWN2EncounterBlueprint();
			cBlueprint.CopyFromTemplate( cInstance );
			cBlueprint.TemplateResRef = cInstance.Template.ResRef;
			cBlueprint.Comment = cInstance.Comment;
			

			// With bNewName the repository supplies a temporary resref derived from the template's
			// resref. Otherwise the blueprint reuses the template's resref.
			OEIResRef				cResRef = bNewName ? cRepository.GetTempResRef(cInstance.Template.ResRef, cBlueprint.ResourceType) : cInstance.Template.ResRef;
			cBlueprint.Resource = cRepository.CreateResource( cResRef, cBlueprint.ResourceType );

			GFFFile					cFile = new GFFFile();
			cFile.FileHeader.FileType = ObleLorTypes.GetFileExtension( cBlueprint.ResourceType );

			// The blueprint is saved with bIsBlueprint true into the top-level struct of a GFF
			// file whose type comes from the blueprint's resource extension.
			cBlueprint.SaveEverythingIntoGFFStruct( cFile.TopLevelStruct, true );
							
			// The stream is opened with true, and the file is saved and the resource released
			// before the using block disposes the stream.
			using( Stream	cStream = cBlueprint.Resource.GetStream(true) )
			{
				cFile.Save(cStream);
				cBlueprint.Resource.Release();
				return cBlueprint;
			}
		}
	}
}
