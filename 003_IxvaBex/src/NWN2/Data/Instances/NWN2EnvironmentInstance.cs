using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.IO.MDB;
using DaltaVex.IO.TwoDA;
using DaltaVex.Utils;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.TypedCollections;
using DaltaVex.TORMERENMath;
using OEILocalization;
using IxvaBex.NWN2.Groups;

namespace IxvaBex.NWN2.Data.Instances
{
	/// <summary>
	/// A placed environment object in an area. Besides the template data it owns four data blocks:
	/// instance data, situated data (position, orientation, locks), hook points that other objects
	/// attach to, and the container this object is attached to. Event handlers, the group and
	/// CopiedObject are NonSerialized, so a serialized copy carries no subscribers.
	/// </summary>
	[System.Serializable]
	public class NWN2EnvironmentInstance : NWN2EnvironmentTemplate, INWN2Instance, INWN2Template, INWN2SituatedInstance, INWN2Exportable, IxvaBex.NWN2.Data.Templates.INWN2HookPointContainer, IxvaBex.NWN2.Data.Templates.INWN2HookableInstance
	{
		// Fields
		[NonSerialized]
		[Browsable(false)]
		public System.Guid CopiedObject = System.Guid.Empty;

		/// <summary>Handler delegates and events</summary>
		[Browsable(false)]
		[field: NonSerialized]
		public static event PositionChangedHandler StaticPositionChanged;
		[Browsable(false)]
		[field: NonSerialized]
		public static event OrientationChangedHandler StaticOrientationChanged;
		[Browsable(false)]
		[field: NonSerialized]
		public static event LockPropertiesChangedHandler StaticLockPropertiesChanged;

		/// <summary>Instance variables.</summary>
		[System.NonSerialized]
		private PositionChangedHandler m_cPositionChanged;
		[System.NonSerialized]
		private OrientationChangedHandler m_cOrientationChanged;
		[System.NonSerialized]
		private LockPropertiesChangedHandler m_cLockPropertiesChanged;
		[System.NonSerialized]
		[Browsable(false)]
		private NWN2Group m_cGroup;

		private NWN2InstanceData m_cInstanceData = new NWN2InstanceData();
		private NWN2SituatedInstanceData m_cSituatedData = new NWN2SituatedInstanceData();
		private NWN2HookPointContainerData m_cHookPointData = new NWN2HookPointContainerData();
		private NWN2HookableInstanceData m_cHookableInstanceData = new NWN2HookableInstanceData();
		private NWN2InstanceCollection m_cHookedObjects = new NWN2InstanceCollection();
		private PositionChangedHandler m_cHookContainerMoved;

		// Properties
		[ResourceEntry("UEN")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Template")]
		public IResourceEntry Template
		{
			get { return m_cInstanceData.Template; }
			set { m_cInstanceData.Template = value; }
		}
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Comment")]
		public string Comment
		{
			get { return m_cInstanceData.Comment; }
			set { m_cInstanceData.Comment = value; }
		}
		[Browsable(false)]
		public GFFStruct DebugStruct
		{
			get { return m_cInstanceData.DebugStruct; }
			set { m_cInstanceData.DebugStruct = value; }
		}
		[Browsable(false)]
		public NWN2GameArea Area
		{
			get { return m_cInstanceData.Area; }
			set { m_cInstanceData.Area = value; }
		}
		[Browsable(false)]
		public System.Guid ObjectID
		{
			get { return m_cInstanceData.ObjectID; }
			set { m_cInstanceData.ObjectID = value; }
		}
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_HeightLock")]
		public bool HeightLock
		{
			get { return m_cSituatedData.HeightLock; }
			set
			{
				// The value is stored before any event fires, so handlers read the new state. Both
				// events always carry all three flags, not just the changed one, and they fire
				// even when the value is unchanged.
				m_cSituatedData.HeightLock = value;

				// Leave some chance to fire an event if the handler list is empty.
				// This is for the rare case of static properties changed in the middle
				// of an actual event.

				// Fire the instance event
				if ( InstanceLockPropertiesChanged != null )
				{
					InstanceLockPropertiesChanged( this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable );
				}

				// Fire the static event
				if ( StaticLockPropertiesChanged != null )
				{
					StaticLockPropertiesChanged( this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable );
				}
			}
		}
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_PositionLock")]
		public bool PositionLock
		{
			get { return m_cSituatedData.PositionLock; }
			set
			{
				m_cSituatedData.PositionLock = value;

				// Leave some chance to fire an event if the handler list is empty.
				// This is for the rare case of static properties changed in the middle
				// of an actual event.

				// Fire the instance event
				if ( InstanceLockPropertiesChanged != null )
				{
					InstanceLockPropertiesChanged( this,m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable );
				}

				// Fire the static event
				if ( StaticLockPropertiesChanged != null )
				{
					StaticLockPropertiesChanged( this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable );
				}
			}
		}
		[Browsable(false)]
		public bool Stackable
		{
			get { return m_cSituatedData.Stackable; }
			set
			{
				m_cSituatedData.Stackable = value;

				// Leave some chance to fire an event if the handler list is empty.
				// This is for the rare case of static properties changed in the middle
				// of an actual event.

				// Fire the instance event
				if ( InstanceLockPropertiesChanged != null )
				{
					InstanceLockPropertiesChanged( this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable );
				}

				// Fire the static event
				if ( StaticLockPropertiesChanged != null )
				{
					StaticLockPropertiesChanged( this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable );
				}
			}
		}
		[Browsable(false)]
		[TypeConverter( typeof( Vector3TypeConverter ) )]
		public Vector3Ser Position
		{
			get { return m_cSituatedData.Position; }
			set
			{
				// With PositionLock set, the assignment is dropped and no event fires. This also
				// stops the object following a moving hook container, since
				// HandleHookContainerPositionChanged goes through this setter.
				if ( !PositionLock )
				{
					// The old position is needed both for the event and for restoring Z under
					// HeightLock.
					System.Numerics.Vector3 vOldPos = m_cSituatedData.Position;
					m_cSituatedData.Position = value;

					// HeightLock keeps the previous height. For example, old (1,2,3) and new
					// (4,5,6) stores (4,5,3), and the event reports (4,5,3).
					if ( HeightLock )
					{
						m_cSituatedData.Position.Z = vOldPos.Z;
					}

					// Leave some chance to fire an event if the handler list is empty.
					// This is for the rare case of static properties changed in the middle
					// of an actual event.

					// Fire the instance event
					if ( InstancePositionChanged != null )
					{
						// The final flag is true only when height is unlocked and the object is
						// not hooked to anything.
						InstancePositionChanged( this, new PositionChangedEventArgs( vOldPos, m_cSituatedData.Position, ( !HeightLock && ( m_cHookableInstanceData.HookedTo == null ) ) ) );
					}

					// Fire the static event
					if ( StaticPositionChanged != null )
					{
						StaticPositionChanged( this, new PositionChangedEventArgs( vOldPos, m_cSituatedData.Position, ( !HeightLock && ( m_cHookableInstanceData.HookedTo == null ) ) ) );
					}
				}
			}
		}
		[TypeConverter( typeof( Vector3TypeConverter ) )]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_PositionNoSnap")]
		public Vector3Ser PositionNoSnap
		{
			get { return m_cSituatedData.Position; }
			set
			{
				if ( !PositionLock )
				{
					System.Numerics.Vector3 vOldPos = m_cSituatedData.Position;
					m_cSituatedData.Position = value;

					if ( HeightLock )
					{
						m_cSituatedData.Position.Z = vOldPos.Z;
					}

					// Leave some chance to fire an event if the handler list is empty.
					// This is for the rare case of static properties changed in the middle
					// of an actual event.

					// Fire the instance event
					if ( InstancePositionChanged != null )
					{
						InstancePositionChanged( this, new PositionChangedEventArgs( vOldPos, m_cSituatedData.Position, false ) );
					}

					// Fire the static event
					if ( StaticPositionChanged != null )
					{
						StaticPositionChanged( this, new PositionChangedEventArgs( vOldPos, m_cSituatedData.Position, false ) );
					}
				}
			}
		}

		[ReadOnly( true )]
		public RHQuaternion Orientation
		{
			get { return m_cSituatedData.Orientation; }
			set
			{
				// No lock applies here. Orientation changes even when PositionLock is set.
				RHQuaternion vOldOri = m_cSituatedData.Orientation;
				m_cSituatedData.Orientation = value;

				// Leave some chance to fire an event if the handler list is empty.
				// This is for the rare case of static properties changed in the middle
				// of an actual event.

				// Fire the instance event
				if ( InstanceOrientationChanged != null )
				{
					InstanceOrientationChanged( this, new OrientationChangedEventArgs( vOldOri, m_cSituatedData.Orientation ) );
				}

				// Fire the static event
				if ( StaticOrientationChanged != null )
				{
					StaticOrientationChanged( this, new OrientationChangedEventArgs( vOldOri, m_cSituatedData.Orientation ) );
				}
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Heading")]
		public float Heading
		{
			get
			{
				// Reads the rotation as degrees about the vertical axis. An axis pointing down
				// flips the sign, so 90 degrees about (0,0,-1) reads as -90. Any tilt in the axis
				// is dropped.
				System.Numerics.Vector3 vAxis = System.Numerics.Vector3.Zero;
				float fAngle = 0.0f;

				RHQuaternion.ToAxisAngle( m_cSituatedData.Orientation, ref vAxis, ref fAngle );

				if ( vAxis.Z < 0.0f )
				{
					fAngle = -fAngle;
				}

				return fAngle * 180.0f / (float)System.Math.PI;
			}
			set
			{
				// Always builds a pure Z rotation, replacing any tilt. For example, 90 becomes
				// PI/2 radians.
				Orientation = RHQuaternion.RotationAxis( new System.Numerics.Vector3( 0.0f, 0.0f, 1.0f ), value * (float)System.Math.PI / 180.0f );
			}
		}
		[Browsable(false)]
		public PositionChangedHandler InstancePositionChanged
		{
			get { return m_cPositionChanged; }
			set { m_cPositionChanged = value; }
		}
		[Browsable(false)]
		public OrientationChangedHandler InstanceOrientationChanged
		{
			get { return m_cOrientationChanged; }
			set { m_cOrientationChanged = value; }
		}
		[Browsable(false)]
		public LockPropertiesChangedHandler InstanceLockPropertiesChanged
		{
			get { return m_cLockPropertiesChanged; }
			set { m_cLockPropertiesChanged = value; }
		}
		/// <summary>
		/// These expose the class-wide static events through the instance, so interface callers
		/// such as HookedTo can combine and remove handlers. Assigning one replaces the handler
		/// list for every instance of this class.
		/// </summary>
		[Browsable(false)]
		public PositionChangedHandler StaticPositionChangedHandler
		{
			get { return StaticPositionChanged; }
			set { StaticPositionChanged = value; }
		}
		[Browsable(false)]
		public OrientationChangedHandler StaticOrientationChangedHandler
		{
			get { return StaticOrientationChanged; }
			set { StaticOrientationChanged = value; }
		}
		[Browsable(false)]
		public LockPropertiesChangedHandler StaticLockPropertiesChangedHandler
		{
			get { return StaticLockPropertiesChanged; }
			set { StaticLockPropertiesChanged = value; }
		}
		[Browsable(false)]
		public NWN2Group Group
		{
			get { return m_cGroup; }
			set { m_cGroup = value; }
		}
		[Browsable(false)]
		public string VersionControlName
		{
			get { return Name; }
		}

		// Get/set the hook points data.
		public HookPointCollection HookPoints
		{
			get { return m_cHookPointData.HookPoints; }
			set { m_cHookPointData.HookPoints = value; }
		}

		// Delegate for HookContainer movement notifications.
		public PositionChangedHandler HookContainerMoved
		{
			get { return m_cHookContainerMoved; }
			set { m_cHookContainerMoved = value; }
		}

		// Get/set the list of objects attached to this object.
		public NWN2InstanceCollection HookedObjects
		{
			get { return m_cHookedObjects; }
			set { m_cHookedObjects = value; }
		}

		// Get/set the object to which this object is hooked.
		[Browsable(false)]
		public INWN2HookPointContainer HookedTo
		{
			get { return m_cHookableInstanceData.HookedTo; }
			// The old container is detached before the new value is stored, then the new one is
			// attached. Assigning the same container again removes and re-adds, so handlers are
			// not doubled. Delegate.Remove matches on target and method, so a fresh delegate
			// removes the one added earlier. A container that is not also a situated instance is
			// stored but never wired up.
			set
			{
				// Remove from old hook container
				if ( m_cHookableInstanceData.HookedTo != null )
				{
					INWN2SituatedInstance cSituatedInstance = m_cHookableInstanceData.HookedTo as INWN2SituatedInstance;
					INWN2HookPointContainer cHookedTo = m_cHookableInstanceData.HookedTo;

					if ( cSituatedInstance != null )
					{
						cHookedTo.HookedObjects.Remove( this );
						cHookedTo.HookContainerMoved = (PositionChangedHandler)System.Delegate.Remove( cHookedTo.HookContainerMoved, new PositionChangedHandler( HandleHookContainerPositionChanged ) );
						cSituatedInstance.StaticOrientationChangedHandler = (OrientationChangedHandler)System.Delegate.Remove( cSituatedInstance.StaticOrientationChangedHandler, new OrientationChangedHandler( HandleHookContainerOrientationChanged ) );
					}
				}

				m_cHookableInstanceData.HookedTo = value;

				// Add to new hook container
				if ( m_cHookableInstanceData.HookedTo != null )
				{
					INWN2SituatedInstance cSituatedInstance = (INWN2SituatedInstance)( m_cHookableInstanceData.HookedTo as INWN2SituatedInstance );
					INWN2HookPointContainer cHookedTo = m_cHookableInstanceData.HookedTo;

					if ( cSituatedInstance != null )
					{
						cHookedTo.HookedObjects.Add( this );
						cHookedTo.HookContainerMoved = (PositionChangedHandler)System.Delegate.Combine( cHookedTo.HookContainerMoved, new PositionChangedHandler( HandleHookContainerPositionChanged ) );
						// This subscribes to the container class's static event, so it fires when
						// any instance of that class is reoriented.
						cSituatedInstance.StaticOrientationChangedHandler = (OrientationChangedHandler)System.Delegate.Combine( cSituatedInstance.StaticOrientationChangedHandler, new OrientationChangedHandler( HandleHookContainerOrientationChanged ) );
					}
				}
			}
		}

		// Get/set the point on the hook point container to which this object is hooked.
		[Browsable(false)]
		public OEIHookPoint HookedToPoint
		{
			get { return m_cHookableInstanceData.HookedToPoint; }
			set { m_cHookableInstanceData.HookedToPoint = value; }
		}

		// Get the type of a HookableInstance.
		[Browsable(false)]
		public HookPointType HookableInstanceType
		{
			get
			{
				// Without the placeables table this returns Default. Otherwise the result depends
				// only on whether snapping is on.
				TwoDAFile cPlaceables = TwoDAManager.Instance.Get( "placeables" );
				if ( cPlaceables == null )
				{
					return HookPointType.Default;
				}

				int isAccessory = 0;
				try
				{
					// A parse failure shows the exception text in a message box, and the getter
					// still returns normally.
					isAccessory = int.Parse( cPlaceables["IsAccessory"][Appearance.Row], NumberFormatInfo.InvariantInfo );
				}
				catch ( System.Exception e )
				{
					System.Windows.Forms.MessageBox.Show( e.ToString() ); ;
				}


				if ( IxvaBexMainForm.App.SnapOn )
				{
					return HookPointType.Strict;
				}
				else
				{
					return HookPointType.Default;
				}
			}
		}

		// Get the size of a HookableInstance.
		[Browsable(false)]
		public HookPointSize HookableInstanceSize
		{
			get { return HookPointSize.Default; }
		}

		// Check if this object needs to be saved.
		public ArrayList GetDifferencesFromBlueprint( IxvaBex.NWN2.Data.Blueprints.INWN2Blueprint cBlueprint )
		{
			// Returns an empty list when the blueprint is null or not an environment blueprint.
			// Only environment data and object data are compared, so position, orientation, locks
			// and hook data never appear as differences.
			ArrayList aDifferences = new ArrayList();

			NWN2EnvironmentBlueprint cEnvironmentBlueprint = cBlueprint as NWN2EnvironmentBlueprint;

			if ( cEnvironmentBlueprint == null )
			{
				return aDifferences;
			}

			// Environment data differences
			CommonUtils.ReflectionPropertyEquals( m_cEnvironmentData, cEnvironmentBlueprint.m_cEnvironmentData, ref aDifferences );

			// Object data differences
			CommonUtils.ReflectionPropertyEquals( m_cObjectData, cEnvironmentBlueprint.m_cObjectData, ref aDifferences );

			return aDifferences;
		}

		// Update the instance's position.
		public void SyncPosition( System.Numerics.Vector3 cPosition )
		{
			// Writes the position directly, bypassing PositionLock, HeightLock and the position
			// events. Only HookContainerMoved subscribers are told, so hooked objects follow. For
			// example, a move from (0,0,0) to (2,0,0) shifts each hooked object by +2 in X.
			System.Numerics.Vector3 vOldPos = m_cSituatedData.Position;
			m_cSituatedData.Position = cPosition;

			if ( HookContainerMoved != null )
			{
				HookContainerMoved( this, new PositionChangedEventArgs( vOldPos, m_cSituatedData.Position, false ) );
			}
		}

		// Get a list of the resources we need to export.
		public ResourceEntryCollection GetResourcesToExport()
		{
			ResourceEntryCollection aExportList = new ResourceEntryCollection();

			// Include the template.
			aExportList.Merge( base.GetResourcesToExport() );

			return aExportList;
		}

		// To version control, get the exportables for this item.
		public ResourceEntryCollection GetResourcesToVersionControl()
		{
			return GetResourcesToExport();
		}

		// Get a list of the resources we depend on in order to exist.
		public ResourceEntryCollection GetResourceDependencies()
		{
			ResourceEntryCollection aResourceDependencies = new ResourceEntryCollection();

			aResourceDependencies.Merge( base.GetResourceDependencies() );

			return aResourceDependencies;
		}

		// Load the "placeables" 2da and create HookPoints based on an object's appearance.
		public void LoadHookPoints()
		{
			// False rebuilds the hook points only. CreateDefaultHookedItems passes true, which
			// also creates the default hooked items.
			UpdateHookPoints( false );
		}

		// Load the "placeables" 2da and create HookPoints based on an object's appearance.
		public void CreateDefaultHookedItems()
		{
			UpdateHookPoints( true );
		}

		// Fix up pointers to prepare for instantiated copies.
		public void FixupHookedTo( NWN2InstanceCollection cInstances, NWN2GameAreaTileDataCollection cTiles )
		{
			// Remove from old hook container
			if ( m_cHookableInstanceData.HookedTo != null )
			{
				INWN2SituatedInstance cSituatedInstance = m_cHookableInstanceData.HookedTo as INWN2SituatedInstance;
				INWN2HookPointContainer cHookedTo = m_cHookableInstanceData.HookedTo;

				if ( cSituatedInstance != null )
				{
					cHookedTo.HookContainerMoved = (PositionChangedHandler)System.Delegate.Remove( cHookedTo.HookContainerMoved, new PositionChangedHandler( HandleHookContainerPositionChanged ) );
					cSituatedInstance.StaticOrientationChangedHandler = (OrientationChangedHandler)System.Delegate.Remove( cSituatedInstance.StaticOrientationChangedHandler, new OrientationChangedHandler( HandleHookContainerOrientationChanged ) );
				}
			}

			// Fix up from the code in HookableInstanceData.
			m_cHookableInstanceData.FixupHookedTo( cInstances, cTiles );

			// Add to new hook container
			if ( m_cHookableInstanceData.HookedTo != null )
			{
				INWN2SituatedInstance cSituatedInstance = m_cHookableInstanceData.HookedTo as INWN2SituatedInstance;
				INWN2HookPointContainer cHookedTo = m_cHookableInstanceData.HookedTo;

				if ( cSituatedInstance != null )
				{
					cHookedTo.HookContainerMoved = (PositionChangedHandler)System.Delegate.Combine( cHookedTo.HookContainerMoved, new PositionChangedHandler( HandleHookContainerPositionChanged ) );
					cSituatedInstance.StaticOrientationChangedHandler = (OrientationChangedHandler)System.Delegate.Combine( cSituatedInstance.StaticOrientationChangedHandler, new OrientationChangedHandler( HandleHookContainerOrientationChanged ) );
				}
			}
		}

		#region INWN2HookPointContainer Members
		
		// Scale our attached items if a scale is applied to this instance.
		public override void HandleScaleChanged( System.Numerics.Vector3 cOldScale )
		{
			// The ratio of new to old scale is applied to every scalable hooked object. For
			// example, old 2 and new 3 give 1.5, so a hooked object at 4 becomes 6. An old
			// component of zero gives an infinite or NaN factor. Non-scalable hooked objects are
			// left unchanged.
			System.Numerics.Vector3 vScaleAdjust = new System.Numerics.Vector3( Scale.X / cOldScale.X, Scale.Y / cOldScale.Y, Scale.Z / cOldScale.Z );

			foreach ( object cObject in HookedObjects )
			{
				IxvaBex.NWN2.Data.Templates.INWN2ScalableObject cScalableObject = cObject as IxvaBex.NWN2.Data.Templates.INWN2ScalableObject;
				if (cScalableObject != null)
				{
					System.Numerics.Vector3 vOldScale = cScalableObject.Scale;
					cScalableObject.Scale = new System.Numerics.Vector3( vOldScale.X * vScaleAdjust.X, vOldScale.Y * vScaleAdjust.Y, vOldScale.Z * vScaleAdjust.Z );
				}
			}
		}

		// Update the list of HookPoints.
		public override void UpdateHookPoints( bool bCreateDoors )
		{
			TwoDAFile cPlaceables = TwoDAManager.Instance.Get( "placeables" );
			string sResRef = cPlaceables.Columns["NWN2_ModelName"][ Appearance.Row ];

			// Points are cleared before the model check, so an appearance with no model ends up
			// with no hook points.
			HookPoints.Clear();

			// If there is no object, don't make hookpoints.
			if ( sResRef == string.Empty )
			{
				return;
			}

			// Get the manifest resource data.
			using ( MDBFile mManifest = new MDBFile( new OEIResRef( sResRef ), MDBFileLoadFlags.HookPointsOnly, new FourCC[] { FourCC.HookPointType } ) )
			{
				// Iterate through all the MDB structs in the file.
				foreach ( MDBPacket mdbPacket in mManifest.Packets )
				{
					MDBHookPoint hookPoint = mdbPacket as MDBHookPoint;
					if ( hookPoint != null )
					{
						OEIHookPoint hookData = new OEIHookPoint( hookPoint );
						HookPoints.Add( hookData );
					}
				}
			}

			// Check if this instance needs to add hooked items.
			if ( bCreateDoors )
			{
				NWN2TemplateUtils.CreateDefaultHookedItems( this, cPlaceables, Appearance.Row );
			}
		}

		// Handle repositioning of the object.
		public void HandleHookContainerPositionChanged( object oSender, PositionChangedEventArgs eArgs )
		{
			// Adjust to reflect the new position, relative to the old position.
			INWN2SituatedInstance cInstance = oSender as INWN2SituatedInstance;
			// Only the current container's moves are applied. Events from other senders are
			// ignored.
			if ( cInstance != null && HookedTo == cInstance )
			{
				// The object moves by the container's delta, keeping its offset. For example, an
				// object at (5,5,1) with the container going from (0,0,0) to (1,2,0) ends at
				// (6,7,1). PositionLock and HeightLock still apply here.
				Position = (Vector3Ser)( (System.Numerics.Vector3)Position + (System.Numerics.Vector3)eArgs.NewPosition - (System.Numerics.Vector3)eArgs.OldPosition );
			}
		}

		// Handle reorienting of the object.
		public void HandleHookContainerOrientationChanged( object oSender, OrientationChangedEventArgs eArgs )
		{
			// The sender is not checked. Any call while hooked re-places the object on its hook
			// point.
			if ( HookedTo != null )
			{
				NWN2TemplateUtils.ResetHookableInstanceOnHookPointContainer( this, HookedTo, HookedToPoint );
			}
		}

		#endregion

		// GFF part of SaveLoad pipeline.
		public override void SaveEverythingIntoGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
		{
			// The base data is written first, then instance and hookable data. Position and
			// orientation are nested structs, and each lock is a byte holding 1 or 0.
			base.SaveEverythingIntoGFFStruct( cStruct, bIsBlueprint );

			m_cInstanceData.SaveEverythingIntoGFFStruct( cStruct, bIsBlueprint );
			m_cHookableInstanceData.SaveEverythingIntoGFFStruct( cStruct, bIsBlueprint );

			GFFStruct cPosition = GFFStruct.SaveVector3( m_cSituatedData.Position, "x", "y", "z" );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Position", cPosition ) );

			GFFStruct cOrientation = GFFStruct.SaveQuaternion( m_cSituatedData.Orientation );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Orientation", cOrientation ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "HeightLock", (byte)( HeightLock ? 1 : 0 ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "PositionLock", (byte)( PositionLock ? 1 : 0 ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Stackable", (byte)( Stackable ? 1 : 0 ) ) );
		}

		// GFF part of SaveLoad pipeline.
		public override void LoadEverythingFromGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
		{
			base.LoadEverythingFromGFFStruct( cStruct, bIsBlueprint );

			m_cInstanceData.LoadEverythingFromGFFStruct( cStruct, bIsBlueprint, ResourceType );
			m_cHookableInstanceData.LoadEverythingFromGFFStruct( cStruct, bIsBlueprint, ResourceType );

			// Keep a reference around if we want to compare on re-save.
			if ( NWN2InstanceData.UseDebugStruct )
			{
				// The loaded struct is kept only when UseDebugStruct is on, so it can be compared
				// on re-save.
				m_cInstanceData.DebugStruct = cStruct;
			}

			// Position and orientation go straight into the data, bypassing the locks and firing
			// no events.
			GFFStruct cPositionStruct = cStruct.GetStructSafe( "Position" );
			m_cSituatedData.Position = GFFStruct.GetVector3( cPositionStruct, "x", "y", "z" );

			GFFStruct cOrientationStruct = cStruct.GetStructSafe( "Orientation" );
			m_cSituatedData.Orientation = GFFStruct.GetQuaternion( cOrientationStruct );

			// A missing byte reads as 0, and any value other than 1 loads as false. Going through
			// the properties fires the lock events once per flag.
			HeightLock = cStruct.GetByteSafe( "HeightLock", 0 ) == 1 ? true : false;
			PositionLock = cStruct.GetByteSafe( "PositionLock", 0 ) == 1 ? true : false;
			Stackable = cStruct.GetByteSafe( "Stackable", 0 ) == 1 ? true : false;
		}

		// Create a new instance from a blueprint.
		public static NWN2EnvironmentInstance CreateFromBlueprint( NWN2EnvironmentBlueprint cBlueprint )
		{
			NWN2EnvironmentInstance cInstance = new NWN2EnvironmentInstance();
			cInstance.CopyFromTemplate( cBlueprint );

			// In this case, the blueprint's resource will BE the template resource reference.
			cInstance.m_cInstanceData.Template = cBlueprint.Resource;
			cInstance.m_cInstanceData.Comment = cBlueprint.Comment;

			return cInstance;
		}

		// Create a new blueprint from an instance.
		// It's important to note that instances don't do types.
		// Aka the UTI type they were created from is irrelevant.
		// All that matters is the actual data.  They can always be
		// saved into any type as an instance, just as Required.
		public static NWN2EnvironmentBlueprint CreateBlueprintFromInstance( NWN2EnvironmentInstance cInstance, IResourceRepository cRepository, bool bNewName )
		{
			// Can't create a blueprint if we have no template.  I'm making this optional
			// since this way I can handle making an instance a blueprint, but not needed for
			// converting instance gff's into blueprints.
			if ( cInstance.Template == null )
			{
				return null;
			}

			NWN2EnvironmentBlueprint cBlueprint = new NWN2EnvironmentBlueprint();
			cBlueprint.CopyFromTemplate( cInstance );

			cBlueprint.TemplateResRef = cInstance.Template.ResRef;
			cBlueprint.Comment = cInstance.Comment;

			// With bNewName, a temporary resref is derived from the template's resref. Otherwise
			// the blueprint reuses the template's resref and its resource.
			OEIResRef m_cResRef = ( bNewName == true ) ? cRepository.GetTempResRef(cInstance.Template.ResRef, cBlueprint.ResourceType) : cInstance.Template.ResRef;

			cBlueprint.Resource = cRepository.CreateResource( m_cResRef, cBlueprint.ResourceType );

			GFFFile cGFF = new GFFFile();
			// The file type in the GFF header is the extension for the blueprint's resource type.
			cGFF.FileHeader.FileType = ObleLorTypes.GetFileExtension( cBlueprint.ResourceType );

			cBlueprint.SaveEverythingIntoGFFStruct( cGFF.TopLevelStruct, true );

			using ( System.IO.Stream cOutputStream = cBlueprint.Resource.GetStream( true ) )
			{
				cGFF.Save( cOutputStream );
				// Release runs before the stream is disposed at the end of the using block.
				cBlueprint.Resource.Release();

				return cBlueprint;
			}
		}
	}
}
