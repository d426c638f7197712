using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Numerics;
using DaltaVex.Utils;
using DaltaVex.TORMERENMath;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.IO.MDB;
using IxvaBex.NWN2.Data.Blueprints;
using DaltaVex.NetDisplay;
using IxvaBex.NWN2.NetDisplay;
using IxvaBex.NWN2.Data.TypedCollections;
using IxvaBex.NWN2.Groups;
using IxvaBex.NWN2.Data.Templates;
using DaltaVex.IO.TwoDA;
using OEILocalization;

namespace IxvaBex.NWN2.Data.Instances                                  
{
	/// <summary>
	/// An instance of a placeable.
	/// </summary>	
	[Serializable]
	public class NWN2PlaceableInstance : NWN2PlaceableTemplate, INWN2Instance, INWN2Template, INWN2SituatedInstance, INWN2Exportable, INWN2HookPointContainer, INWN2HookableInstance
	{
		#region Members
		/// <summary>
		/// An array of inventory items associated with this placeable. They are owned by the placeable when it is instantiated.
		/// </summary>
		private NWN2InstanceInventoryItemCollection m_cInventoryItems = new NWN2InstanceInventoryItemCollection();

		/// <summary>
		/// Keep track of instance data, since an instance is more than a template.
		/// </summary>
		private NWN2InstanceData m_cInstanceData = new NWN2InstanceData();

		/// <summary>
		/// Keep track of instance **situated** data, since an instance is more than a template.
		/// </summary>
		private NWN2SituatedInstanceData m_cSituatedData = new NWN2SituatedInstanceData();

		/// <summary>
		/// Keep track of hook point data
		/// </summary>
		private NWN2HookPointContainerData m_cHookPointData = new NWN2HookPointContainerData();

		/// <summary>
		/// Keep track of hookable instance points.
		/// </summary>
		private NWN2HookableInstanceData m_cHookableInstanceData = new NWN2HookableInstanceData();

		/// <summary>
		/// The objects hooked onto this placeable.
		/// </summary>
		private NWN2InstanceCollection m_cHookedObjects = new NWN2InstanceCollection();

		/// <summary>
		/// The object I was copied from (for undo/delete).
		/// </summary>
		[NonSerialized]
		[Browsable(false)]
		public Guid CopiedObject = Guid.Empty;
		#endregion

		#region Events
		/// <summary>
		/// A static event that is triggered when a position has set.
		/// </summary>
		[field: NonSerialized]
		public static event PositionChangedHandler StaticPositionChanged = null;

		/// <summary>
		/// A static event that is triggered when an orientation has been set.
		/// </summary>
		[field: NonSerialized]
		public static event OrientationChangedHandler StaticOrientationChanged = null;

		/// <summary>
		/// A static event that is triggered when our lock properties have changed.
		/// </summary>
		[field: NonSerialized]
		public static event LockPropertiesChangedHandler StaticLockPropertiesChanged = null;

		/// <summary>
		/// An event triggered when our position has actually changed.
		/// </summary>
		[field: NonSerialized]		
		private PositionChangedHandler m_cPositionChanged = null;

		/// <summary>
		/// An event triggered when our orientation changes.
		/// </summary>
		[field: NonSerialized]		
		private OrientationChangedHandler m_cOrientationChanged = null;

		/// <summary>
		/// An event triggered when one of our lock properties changes.
		/// </summary>
		[field: NonSerialized]
		private LockPropertiesChangedHandler m_cLockPropertiesChanged = null;

		/// <summary>
		/// The group associated with this instance, if there is one.
		/// </summary>
		[NonSerialized]
		[Browsable(false)]
		private NWN2Group m_cGroup = null;

		PositionChangedHandler m_cHookContainerMoved = null; 
		#endregion

		#region Properties
        /// <summary>
        /// Property for IHookPointContainer: hook points collection
        /// </summary>
        [Browsable(false)]
        public HookPointCollection HookPoints
        {
            // Reads and writes go straight to the shared hook point data; a set replaces the whole
            // collection.
            get { return m_cHookPointData.HookPoints; }
            set { m_cHookPointData.HookPoints = value; }
        }

		/// <summary>
		/// Event triggered when the container has moved.  This lets all hooked objects move to compensate.
		/// </summary>
		[Browsable(false)]
		public PositionChangedHandler HookContainerMoved
		{
			// Raised by SyncPosition; hooked objects subscribe through the HookedTo setter and
			// FixupHookedTo.
			get { return m_cHookContainerMoved; }
			set { m_cHookContainerMoved = value; }
		}

		/// <summary>
		/// The objects I'm hooked to
		/// </summary>
        [Browsable(false)]
		public NWN2InstanceCollection HookedObjects
		{
			get { return m_cHookedObjects; }
			set { m_cHookedObjects = value; }
		}

		/// <summary>
		/// The container that I am hooked to, if any.
		/// </summary>
        [Browsable(false)]
		public INWN2HookPointContainer HookedTo
		{
			get { return m_cHookableInstanceData.HookedTo; }
			set 
			{
				// Remove old hooked to
				if (m_cHookableInstanceData.HookedTo != null)
				{
					INWN2SituatedInstance cHookContainerInstance = m_cHookableInstanceData.HookedTo as INWN2SituatedInstance;
					INWN2HookPointContainer cContainer = m_cHookableInstanceData.HookedTo;


					// Containers that are not situated instances get no collection entry and no
					// listeners; the reference is still stored below.
					if (cHookContainerInstance != null)
					{
						// Remove me from the collection
						cContainer.HookedObjects.Remove(this);

						// Remove delegate from old parent
						cContainer.HookContainerMoved -= new PositionChangedHandler(this.HandleHookContainerPositionChanged);

						// Stop listening for orientation changed
						cHookContainerInstance.StaticOrientationChangedHandler -= new OrientationChangedHandler(this.HandleHookContainerOrientationChanged);

						if (this.Area != null)
						{
							this.Area.AreaSizeChanged -= new EventHandler(this.Area_AreaSizeChanged);
						}
					}
				}

				// Assign the new hooked to parent
				m_cHookableInstanceData.HookedTo = value;

				if (m_cHookableInstanceData.HookedTo != null)
				{
					INWN2SituatedInstance cHookContainerInstance = m_cHookableInstanceData.HookedTo as INWN2SituatedInstance;
					INWN2HookPointContainer cContainer = m_cHookableInstanceData.HookedTo;

					if (cHookContainerInstance != null)
					{
						// Add me to the collection
						cContainer.HookedObjects.Add(this);

						// Add delegate to new parent
						cContainer.HookContainerMoved += new PositionChangedHandler(this.HandleHookContainerPositionChanged);

						// Listen for orientation changed
						cHookContainerInstance.StaticOrientationChangedHandler += new OrientationChangedHandler(this.HandleHookContainerOrientationChanged);

						// Area size listening is tied to being hooked; the Area setter keeps this
						// in step when the area is assigned later.
						if (this.Area != null)
						{
							this.Area.AreaSizeChanged += new EventHandler(this.Area_AreaSizeChanged);
						}
					}
				}

				// Update NetDisplay
				NetDisplayObject obj = NWN2NetDisplayManager.Instance.Objects.GetObjectByTag(this);
				if(obj != null)
				{
					if (value == null)
					{
						// -1 marks the display object as unhooked.
						obj.HookedToID = -1;
					}
					else
					{
						obj.HookedToID = NWN2NetDisplayManager.Instance.Objects.GetObjectByTag(value).ID;
					}
				}
			}
		}
		
		/// <summary>
		/// Which hook point on the parent am I hooked to?
		/// </summary>
		[ReadOnly(true)]
		public OEIHookPoint HookedToPoint
		{
			get { return m_cHookableInstanceData.HookedToPoint; }
			set { m_cHookableInstanceData.HookedToPoint = value; }
		}

		/// <summary>
		/// What kind of hook am I?
		/// </summary>
        [Browsable(false)]
        public HookPointType HookableInstanceType
        {
            get
            {
                TwoDAFile placeable2da = TwoDAManager.Instance.Get("placeables");
                if (placeable2da == null)
                {
                    return HookPointType.Free;
                }
                // Check that the IsAccessory entry for our appearance is a valid number
                string isaccessory3d = placeable2da["IsAccessory"][this.Appearance.Row];

                try
                {
                    int isaccessory = int.Parse(isaccessory3d, NumberFormatInfo.InvariantInfo);
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString());
                }

                // With the table present, the result follows only the global snap setting, not
                // this appearance's row.
                if (IxvaBexMainForm.App.SnapOn)
                {
                    return HookPointType.Attached;
                }
                else
                {
                    return HookPointType.Free;
                }
            }
        }

		[Browsable(false)]
		public HookPointSize HookableInstanceSize
		{
			// Always None for placeables.
			get { return HookPointSize.None;}
		}

		/// <summary>
		/// The group associated with this instance, if there is one.
		/// </summary>
		[Browsable(false)]
		public NWN2Group Group
		{
			get { return m_cGroup; }
			set { m_cGroup = value; }
		}

		/// <summary>
		/// The name used for version control.
		/// </summary>
		[Browsable(false)]
		public string VersionControlName
		{
			get { return Name; }
		}

		/// <summary>
		/// The inventory items owned by this placeable.
		/// </summary>
		[Browsable(false)]
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		public NWN2InstanceInventoryItemCollection Inventory
		{
			get { return m_cInventoryItems; }
			set
			{
				// InventorySize grows to at least the item count and never shrinks here. Example:
				// size 4 with 6 items becomes 6; size 8 with 6 items stays 8.
				InventorySize = (short)Math.Max((int)InventorySize, value.Count);
				m_cInventoryItems = value;
			}
		}

		#endregion
	     
		#region INWN2 Template Properties Interface
		/// <summary>
		/// The template used by this Instance.
		/// </summary>
		[ResourceEntry("UTP")]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Template")]
		public IResourceEntry Template							
		{ 
			get {return m_cInstanceData.Template;}
			set {m_cInstanceData.Template = value;} 
		}

		/// <summary>
		/// A comment on this instance.
		/// </summary>
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Comment")]
		public string Comment									
		{ 
			get {return m_cInstanceData.Comment;}
			set {m_cInstanceData.Comment = value;} 
		}

		/// <summary>
		/// The actual GFF struct loaded for this instance. This property
		/// is used for bug fixing purposes and may not be around forever.
		/// </summary>        					
		[Browsable(false)]
		public GFFStruct DebugStruct
		{
			get {return m_cInstanceData.DebugStruct;}
			set{ m_cInstanceData.DebugStruct = value;}
		}

		/// <summary>
		/// The area that this instance exists in.
		/// </summary>
		[Browsable(false)]
		public NWN2GameArea Area
		{ 
			get {return m_cInstanceData.Area;}
			set 
			{
				// Stop listening for size changes on the old area.
				if ((m_cInstanceData.Area != null) && (HookedTo != null))
				{
					m_cInstanceData.Area.AreaSizeChanged -= new EventHandler(this.Area_AreaSizeChanged);
				}

				// New area.
				m_cInstanceData.Area = value;

				// Listen for size changes, so that we can update positions if need be.
				if ((m_cInstanceData.Area != null) && (HookedTo != null))
				{
					m_cInstanceData.Area.AreaSizeChanged += new EventHandler(this.Area_AreaSizeChanged);
				}		
			}
		}

		/// <summary>
		/// Get the area size changed.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Args.</param>
		protected void Area_AreaSizeChanged(object sender, EventArgs e)
		{
			if (HookedTo != null)
			{
				// Re-seats this object on its hook point after an area resize; unhooked objects
				// ignore the event.
				NWN2TemplateUtils.ResetHookableInstanceOnHookPointContainer(this, HookedTo, HookedToPoint);
			}
		}

		/// <summary>
		/// Our object ID within the game.
		/// </summary>
		[Browsable(false)]
		public Guid ObjectID
		{ 
			get {return m_cInstanceData.ObjectID;}
			set {m_cInstanceData.ObjectID = value;}
		}

		/// <summary>
		/// Height Lock value for this instance.
		/// </summary>
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_HeightLock")]
		public bool HeightLock	
		{
			get {return m_cSituatedData.HeightLock;}
			set 
			{
				m_cSituatedData.HeightLock = value;

				// Fire off events.
				if (InstanceLockPropertiesChanged != null)
				{
					InstanceLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
				}
				if (StaticLockPropertiesChanged != null)
				{
					StaticLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
				}
				
			}
		}

		/// <summary>
		/// Position Lock value for this instance.
		/// </summary>		
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_PositionLock")]
		public bool PositionLock
		{
			get {return m_cSituatedData.PositionLock;}
			set 
			{
				m_cSituatedData.PositionLock = value;

				// Fire off events.
				if (InstanceLockPropertiesChanged != null)
				{
					InstanceLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
				}
				if (StaticLockPropertiesChanged != null)
				{
					StaticLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
				}
			}
		}

		/// <summary>
		/// Stackable value for this instance.
		/// </summary>		
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Stackable")]
		public bool Stackable					
		{
			get {return m_cSituatedData.Stackable;}
			set 
			{
				m_cSituatedData.Stackable = value;

				// Fire off events.
				if (InstanceLockPropertiesChanged != null)
				{
					InstanceLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
				}
				if (StaticLockPropertiesChanged != null)
				{
					StaticLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
				}
			}
		}

		/// <summary>
		/// Lock Properties Changed
		/// </summary>
		[Browsable(false)]		
		public LockPropertiesChangedHandler InstanceLockPropertiesChanged
		{
			get { return m_cLockPropertiesChanged;}
			set { m_cLockPropertiesChanged = value;}
		}

		/// <summary>
		/// Lock Properties Changed for all placeables
		/// </summary>
        [Browsable(false)]
		public LockPropertiesChangedHandler StaticLockPropertiesChangedHandler
		{
			// Setting this replaces the static delegate shared by all placeables, not just this
			// one.
			get { return StaticLockPropertiesChanged; }
			set { StaticLockPropertiesChanged = value; }
		}

		/// <summary>
		/// The position of this instance.
		/// </summary>
        [Browsable(false)]
        [TypeConverter(typeof(Vector3TypeConverter))]
		public Vector3Ser Position
		{
            get { return this.m_cSituatedData.Position; }
            set
            {
                // A locked position makes the set a no-op: nothing is stored and no event fires.
                if (!PositionLock)
                {
                    Vector3 v3OldPosition = this.m_cSituatedData.Position;
                    this.m_cSituatedData.Position = value;

                    // HeightLock keeps the old Z while X and Y take the new value.
                    if (HeightLock)
                    {
                        this.m_cSituatedData.Position.Z = v3OldPosition.Z;
                    }

                    // Fire off events.
                    if (InstancePositionChanged != null)
                    {
                        // The last argument is true only when height is free and the object is not
                        // hooked; PositionNoSnap always passes false.
                        InstancePositionChanged(this, new PositionChangedEventArgs(v3OldPosition, this.m_cSituatedData.Position, (!HeightLock) && (m_cHookableInstanceData.HookedTo == null)));
                    }

                    if (StaticPositionChanged != null)
                    {
                        StaticPositionChanged(this, new PositionChangedEventArgs(v3OldPosition, this.m_cSituatedData.Position, (!HeightLock) && (m_cHookableInstanceData.HookedTo == null)));
                    }

                    // Notify groups
                    if (this.Group != null)
                    {
                        this.Group.RecalculateGroupPosition();
                    }
                }
            }
		}

        /// <summary>
        /// The position of this instance without snapping even when hook snap mode is on.
        /// </summary>        
        [TypeConverter(typeof(Vector3TypeConverter))]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_PositionNoSnap")]
        public Vector3Ser PositionNoSnap
        {
            get { return this.m_cSituatedData.Position; }
            set
            {
                if (!PositionLock)
                {
                    Vector3 v3OldPosition = this.m_cSituatedData.Position;
                    this.m_cSituatedData.Position = value;

                    if (HeightLock)
                    {
                        this.m_cSituatedData.Position.Z = v3OldPosition.Z;
                    }

                    // Fire off events.
                    if (InstancePositionChanged != null)
                    {
                        // False here regardless of locks or hooking, which is the only difference
                        // from Position.
                        InstancePositionChanged(this, new PositionChangedEventArgs(v3OldPosition, this.m_cSituatedData.Position, false));
                    }

                    if (StaticPositionChanged != null)
                    {
                        StaticPositionChanged(this, new PositionChangedEventArgs(v3OldPosition, this.m_cSituatedData.Position, false));
                    }

                    // Notify groups
                    if (this.Group != null)
                    {
                        this.Group.RecalculateGroupPosition();
                    }
                }
            }
        }


		/// <summary>
		/// The orientation of this instance.
		/// </summary>

		[ReadOnly(true)]		
		public RHQuaternion Orientation
		{
			get {return m_cSituatedData.Orientation;}
			set 
			{ 
				// The old orientation is captured before anything changes so both events carry old
				// and new values.
				RHQuaternion qOldOrient = m_cSituatedData.Orientation;

				// Orient in netdisplay
				NetDisplayObject obj = NetDisplayManager.Instance.Objects.GetObjectByTag(this);
				if (obj != null)
				{
					obj.Orientation = value;
				}

				m_cSituatedData.Orientation = value;

				// Fire off events.
				if (InstanceOrientationChanged != null)
				{
					InstanceOrientationChanged(this, new OrientationChangedEventArgs(qOldOrient, this.m_cSituatedData.Orientation));
				}

				if (StaticOrientationChanged != null)
				{
					StaticOrientationChanged(this, new OrientationChangedEventArgs(qOldOrient, this.m_cSituatedData.Orientation));
				}

				// Notify groups
				if (this.Group != null)
				{
					this.Group.RecalculateGroupPosition();
				}
			}
		}


		/// <summary>
		/// Update the placeable heading angle.
		/// The UI shows in degrees, but internally radians are used.
		/// </summary>
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Heading")]
		public float Heading
		{
            get 
            { 
                Vector3 v3OutAxis = Vector3.Zero;
                float fAngle = 0.0f;
                // ToAxisAngle can report the same turn as a positive angle about -Z; negating when
                // the axis points down gives a signed heading. Example: -30 degrees about +Z may
                // come back as 30 about -Z and is returned as -30.
                RHQuaternion.ToAxisAngle(m_cSituatedData.Orientation, ref v3OutAxis, ref fAngle);
                if (v3OutAxis.Z < 0.0f)
                {
                    fAngle = -fAngle;        
                }

                // Radians to degrees; 1.5708 rad gives about 90.
                return fAngle * 57.2957764f;                                
            }
			set
			{
                // Degrees to radians about +Z; 90 gives about 1.5708. Any tilt in the previous
                // orientation is replaced by a pure heading.
                Orientation = RHQuaternion.RotationAxis(new Vector3(0.0f, 0.0f, 1.0f), value * 0.0174532924f);
			}
		}
		#endregion

		#region INWN2 Instance Events
		/// <summary>
		/// Instance position changed event.
		/// </summary>
        [Browsable(false)]
		public PositionChangedHandler InstancePositionChanged
		{
			get { return m_cPositionChanged; }
			set { m_cPositionChanged = value; }
		}

		/// <summary>
		/// Static position changed event.
		/// </summary>
        [Browsable(false)]
        public PositionChangedHandler StaticPositionChangedHandler
        {
            get { return StaticPositionChanged; }
            set { StaticPositionChanged = value; }
        }

		/// <summary>
		/// Instance orientation changed event.
		/// </summary>
        [Browsable(false)]
        public OrientationChangedHandler InstanceOrientationChanged
		{
			get { return m_cOrientationChanged; }
			set { m_cOrientationChanged = value; }
		}

		/// <summary>
		/// Static orientation changed event.
		/// </summary>
        [Browsable(false)]
        public OrientationChangedHandler StaticOrientationChangedHandler
        {
            get { return StaticOrientationChanged; }
            set { StaticOrientationChanged = value; }
        }
		#endregion

		#region INetDisplay Positions
		/// <summary>
		/// Sync position for NetDisplay.
		/// </summary>
		/// <param name="cPosition">The new position for the instance.</param>
		public void SyncPosition(Vector3 cPosition)
		{
			Vector3 v3OldPosition = this.m_cSituatedData.Position;
			m_cSituatedData.Position = cPosition;

			// Fire off events.
			if (this.HookContainerMoved != null)
			{
				// Sets the position with no PositionLock or HeightLock check and raises only
				// HookContainerMoved, not the instance or static position events, so hooked
				// objects follow without other position listeners being told.
				HookContainerMoved(this, new PositionChangedEventArgs(v3OldPosition, this.m_cSituatedData.Position, false));
			}

			// Notify groups
			if (this.Group != null)
			{
				this.Group.RecalculateGroupPosition();
			}
		}

		#endregion
	
		#region INWN2Instance Methods
		/// <summary>
		/// Compare an instance against its blueprint.
		/// </summary>
		/// <param name="cBlueprint">The blueprint.</param>
		/// <returns>An <c>ArrayList</c> of changed attributes.</returns>
		public ArrayList GetDifferencesFromBlueprint(INWN2Blueprint cBlueprint)
		{
			ArrayList cDiffList = new ArrayList();
			NWN2PlaceableBlueprint cPlaceableBlueprint = cBlueprint as NWN2PlaceableBlueprint;

			// A blueprint of another type yields an empty list, never null.
			if (cPlaceableBlueprint == null)
			{
				return cDiffList;
			}

			// Only the placeable, object and situated-object data are compared; instance,
			// situated-instance and hook data are not.
			CommonUtils.ReflectionPropertyEquals(this.m_cPlaceableData, cPlaceableBlueprint.m_cPlaceableData, ref cDiffList);
			CommonUtils.ReflectionPropertyEquals(this.m_cObjectData, cPlaceableBlueprint.m_cObjectData, ref cDiffList);
			CommonUtils.ReflectionPropertyEquals(this.m_cSituatedObjectData, cPlaceableBlueprint.m_cSituatedObjectData, ref cDiffList);
			return cDiffList;
		}
		#endregion

		#region INWN2Exportable Methods
		/// <summary>
		/// Gets the resources to export.
		/// </summary>
		/// <returns>A list of resources I need to export.</returns>
		public ResourceEntryCollection GetResourcesToExport()
		{
			ResourceEntryCollection cGatherResources = new ResourceEntryCollection();
			// Merged into a new collection so the caller never receives the base class's
			// collection itself.
			cGatherResources.Merge(base.GetResourcesToExport());
			return cGatherResources;
		}

		/// <summary>
		/// Gets the resources to version control.
		/// </summary>
		/// <returns>A list of resources to version control.</returns>
		public ResourceEntryCollection GetResourcesToVersionControl()
		{
			// Version control uses exactly the export set.
			return GetResourcesToExport();
		}

		/// <summary>
		/// Get the resources dependencies.  These are resources for export that need export first.
		/// For example, files that need to load at the same type as the export but are not exported
		/// with that file.  Also, TDA's and other GFF - referenced files are available here.
		/// </summary>
		/// <returns>A list of resource dependencies.</returns>
		public ResourceEntryCollection GetResourceDependencies()
		{
			ResourceEntryCollection cGatherResources = new ResourceEntryCollection();
			cGatherResources.Merge(base.GetResourceDependencies());
			return cGatherResources;
		}
		#endregion

        /// <summary>
        /// Load and update hook points.
        /// </summary>
        public void LoadHookPoints()
        {
            UpdateHookPoints(false);
        }

		/// <summary>
		/// Generate a copy of our items.
		/// </summary>
		public void CreateDefaultHookedItems()
		{
			// If we were just copied, attempt to clone each item
			this.UpdateHookPoints(true);

			// Requires Area to be set; it is dereferenced without a check.
			NWN2InstanceCollection cOldInstances = this.Area.GetInstancesForObjectType(NWN2ObjectType.Placeable);
			if ((this.CopiedObject != Guid.Empty) && (this.HookedObjects != null) && (cOldInstances[this.CopiedObject] != null))
			{
				NWN2PlaceableInstance cSourceInstance = cOldInstances[this.CopiedObject] as NWN2PlaceableInstance;

				// Settings are copied pairwise by index only when both objects have the same
				// number of hooked objects; otherwise the defaults stay as created.
				if (this.HookedObjects.Count == cSourceInstance.HookedObjects.Count)
				{
					for (int i = 0; i < this.HookedObjects.Count; i++)
					{
						this.HookedObjects[i].CopyFromTemplate(cSourceInstance.HookedObjects[i]);
					}
				}
				// Cleared so copying from the source happens once.
				CopiedObject = Guid.Empty;
			}
		}

		/// <summary>
		/// Re-attach to the hook point container after loading, re-registering our listeners.
		/// </summary>
		/// <param name="cInstances">The instances to search.</param>
		/// <param name="cTiles">The tiles to search.</param>
		public void FixupHookedTo(NWN2InstanceCollection cInstances, NWN2GameAreaTileDataCollection cTiles)
		{
			// Detach from the old container
			if (HookedTo != null)
			{
				INWN2SituatedInstance cHookContainerInstance = m_cHookableInstanceData.HookedTo as INWN2SituatedInstance;
				INWN2HookPointContainer cContainer = m_cHookableInstanceData.HookedTo;

				if (cHookContainerInstance != null)
				{
					cContainer.HookContainerMoved -= new PositionChangedHandler(this.HandleHookContainerPositionChanged);
					cHookContainerInstance.StaticOrientationChangedHandler -= new OrientationChangedHandler(this.HandleHookContainerOrientationChanged);

					if (this.Area != null)
					{
						this.Area.AreaSizeChanged -= new EventHandler(this.Area_AreaSizeChanged);
					}
				}
			}

			// Writes the hookable data directly, bypassing the HookedTo setter, so HookedObjects
			// and the display object are not touched here; only the listeners are re-registered.
			m_cHookableInstanceData.FixupHookedTo(cInstances, cTiles);

			// An unresolved or absent container leaves the object detached with no listeners.
			if (HookedTo == null)
			{
				return;
			}

			// Attach to the fixed up container
			INWN2SituatedInstance cNewContainerInstance = m_cHookableInstanceData.HookedTo as INWN2SituatedInstance;
			INWN2HookPointContainer cNewContainer = m_cHookableInstanceData.HookedTo;

			if (cNewContainerInstance != null)
			{
				cNewContainer.HookContainerMoved += new PositionChangedHandler(this.HandleHookContainerPositionChanged);
				cNewContainerInstance.StaticOrientationChangedHandler += new OrientationChangedHandler(this.HandleHookContainerOrientationChanged);

				if (this.Area != null)
				{
					this.Area.AreaSizeChanged += new EventHandler(this.Area_AreaSizeChanged);
				}
			}
		}

		/// <summary>
		/// Our scale changed - scale every hooked object by the same ratio.
		/// </summary>
		/// <param name="cOldScale">The previous scale.</param>
		public override void HandleScaleChanged(Vector3 cOldScale)
		{
			// Per-axis ratio of new to old scale. Example: old (1,1,1), new (2,2,1) turns a hooked
			// scale of (0.5,0.5,0.5) into (1,1,0.5).
			Vector3 v3Ratio = new Vector3(Scale.X / cOldScale.X, Scale.Y / cOldScale.Y, Scale.Z / cOldScale.Z);

			foreach (INWN2Instance cHookedInstance in this.HookedObjects)
			{
				INWN2ScalableObject cScalable = cHookedInstance as INWN2ScalableObject;
				// Hooked objects that cannot scale are left unchanged.
				if (cScalable != null)
				{
					Vector3 v3Scale = cScalable.Scale;
					cScalable.Scale = new Vector3(v3Scale.X * v3Ratio.X, v3Scale.Y * v3Ratio.Y, v3Scale.Z * v3Ratio.Z);
				}
			}
		}

		/// <summary>
		/// Update hookpoints
		/// </summary>
		/// <param name="bCreateDoors">Should the default hooked items be created?</param>
		public override void UpdateHookPoints(bool bCreateDoors)
		{
			TwoDAFile cPlaceableTable = TwoDAManager.Instance.Get("placeables");
			string strModelResRef = cPlaceableTable.Columns["NWN2_ModelName"][this.Appearance.Row];
			// Hook points and hooked objects are cleared before the model check, so an empty model
			// name leaves both empty.
			this.HookPoints.Clear();
			this.HookedObjects.Clear();

			if (strModelResRef == String.Empty)
			{
				return;
			}
			
			using (MDBFile cPlaceableResource = new MDBFile(new OEIResRef(strModelResRef), MDBFileLoadFlags.HookPoints, new FourCC[] { FourCC.HookPointType }))
			{
				foreach (MDBPacket cPacket in cPlaceableResource.Packets)
				{
					// Only hook point packets are kept; other packets in the model are skipped.
					if (cPacket is MDBHookPoint)
					{
						OEIHookPoint cHookPoint = new OEIHookPoint((MDBHookPoint)cPacket);
						this.HookPoints.Add(cHookPoint);
					}
				}
			}

			// Default hooked items are created only on request; LoadHookPoints passes false so
			// loaded objects keep their saved attachments.
			if (bCreateDoors)
			{
				NWN2TemplateUtils.CreateDefaultHookedItems(this, cPlaceableTable, this.Appearance.Row);
			}
		}

		/// <summary>
		/// One of our hook point parents moved - handle that event all nicely for us.
		/// </summary>
		/// <param name="oSender">Who sent it.</param>
		/// <param name="eArgs">Its args.</param>
		public void HandleHookContainerPositionChanged(object oSender, PositionChangedEventArgs eArgs)
		{
			INWN2SituatedInstance cInstance = oSender as INWN2SituatedInstance;

			// Reference comparison; events from any other sender are ignored.
			if ((cInstance != null) && ((object)this.HookedTo == (object)cInstance))
			{
				// Moves by the container's delta rather than to an absolute point, through
				// PositionNoSnap so the event is raised with the snap flag false. PositionLock and
				// HeightLock still apply. Example: container (10,0,0) to (12,1,0) moves a child at
				// (11,0,2) to (13,1,2).
				this.PositionNoSnap = (Vector3Ser)( (System.Numerics.Vector3)this.Position + (System.Numerics.Vector3)eArgs.NewPosition - (System.Numerics.Vector3)eArgs.OldPosition );
			}
		}

		/// <summary>
		/// One of our hook point parents orientation has changed - handle that.
		/// </summary>
		/// <param name="oSender">Who sent it.</param>
		/// <param name="eArgs">Its args.</param>
		public void HandleHookContainerOrientationChanged(object oSender, OrientationChangedEventArgs eArgs)
		{
            // The container subscription is to a static orientation event, so this can run for
            // orientation changes of other instances too; no sender check is made, and every call
            // re-seats this object on its current hook point.
            if (this.HookedTo != null)
            {
                NWN2TemplateUtils.ResetHookableInstanceOnHookPointContainer(this, this.HookedTo, this.HookedToPoint);
            }
		}

		#region Save/Load
		/// <summary>
		/// Save this instance to a GFF structure.
		/// </summary>
		/// <param name="cStruct">The GFF structure.</param>
		/// <param name="bIsBlueprint">Is this a blueprint restore (no instance data)?</param>
		public override void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			base.SaveEverythingIntoGFFStruct(cStruct, bIsBlueprint);

			// Save out **Instance** data
			m_cInstanceData.SaveEverythingIntoGFFStruct(cStruct, bIsBlueprint);

			// Save out situated data			
			m_cSituatedData.SaveIntoGFFStruct(cStruct, bIsBlueprint, "X", "Y", "Z", true);

			// Save out **Hookable Instance** data
			m_cHookableInstanceData.SaveEverythingIntoGFFStruct(cStruct, bIsBlueprint);

			// Save out inventory
			GFFList cInventory = new GFFList();
			for (int i = 0; i < m_cInventoryItems.Count; i++)
			{
				NWN2InstanceInventoryItem cItem = m_cInventoryItems[i];
				GFFStruct cItemStruct = new GFFStruct();
				cItem.SaveToStruct(cItemStruct);
				// Each item struct's type is its index in the inventory, 0 to Count-1.
				cItemStruct.StructType = (uint)i;

				cInventory.StructList.Add(cItemStruct);
			}
			cStruct.Fields.Add(GFFField.CreateGFFField("ItemList", cInventory));
		}

		/// <summary>
		/// Load this instance from a GFF structure.
		/// </summary>
		/// <param name="cStruct">The GFF structure.</param>
		/// <param name="bIsBlueprint">Is this a blueprint restore (no instance data)?</param>
		public override void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			base.LoadEverythingFromGFFStruct(cStruct, bIsBlueprint);

			// Load **Instance** data
			m_cInstanceData.LoadEverythingFromGFFStruct(cStruct, bIsBlueprint, this.ResourceType);

			// Load situated data
			m_cSituatedData.LoadFromGFFStruct(cStruct, bIsBlueprint, "X", "Y", "Z", true);

			// Load **Hookable Instance** data
			m_cHookableInstanceData.LoadEverythingFromGFFStruct(cStruct, bIsBlueprint, this.ResourceType);

			// Load inventory
			this.m_cInventoryItems.Clear();
			foreach(GFFStruct cItemStruct in cStruct.GetListSafe("ItemList").StructList)
			{
				NWN2InstanceInventoryItem cItem = new NWN2InstanceInventoryItem();
				cItem.LoadFromGFFStruct(cItemStruct);
				this.m_cInventoryItems.Add(cItem);
			}

			// The raw struct is kept only when debug structs are switched on globally.
			if (NWN2InstanceData.UseDebugStruct)
			{
				m_cInstanceData.DebugStruct = cStruct;
			}
		}
		#endregion

		#region Factory Methods
		/// <summary>
		/// Create an instance from a blueprint (shallow copy).
		/// </summary>
		/// <param name="cBlueprint">The blueprint.</param>
		/// <returns>A placeable instance based on the blueprint.</returns>
		public static NWN2PlaceableInstance CreateFromBlueprint(NWN2PlaceableBlueprint cBlueprint)
		{		
			NWN2PlaceableInstance cInstance = new NWN2PlaceableInstance();
			// Template data is copied before the instance fields, so Template and Comment always
			// come from the blueprint.
			cInstance.CopyFromTemplate(cBlueprint);

			cInstance.m_cInstanceData.Template = cBlueprint.Resource;
			cInstance.m_cInstanceData.Comment = cBlueprint.Comment;
			// Inventory becomes new item instances, not references to the blueprint's entries.
			cInstance.CreateInventoryFromBlueprint(cBlueprint);

			return cInstance;
		}

		/// <summary>
		/// Create inventory items for an instance from a blueprint.
		/// Call only when creating a new instance in the toolset, not when loading.
		/// </summary>
		/// <param name="cBlueprint">The blueprint.</param>
		public void CreateInventoryFromBlueprint(NWN2PlaceableBlueprint cBlueprint)
		{
			// Existing items are discarded before the blueprint's items are added.
			this.Inventory.Clear();
			for (int i = 0; i < cBlueprint.Inventory.Count; i++)
			{
				NWN2BlueprintInventoryItem cBPInvItem = cBlueprint.Inventory[i];

				// Entries with no item, a missing resource, or no matching item blueprint are
				// skipped without notice, so the result can be shorter than the blueprint's
				// inventory.
				if ((cBPInvItem.Item != null) && !(cBPInvItem.Item is MissingResourceEntry))
				{
					NWN2ItemBlueprint cItemBlueprint = NWN2GlobalBlueprintManager.FindBlueprint(cBPInvItem.Item) as NWN2ItemBlueprint;
					if (cItemBlueprint != null)
					{
						NWN2InstanceInventoryItem cItem = new NWN2InstanceInventoryItem();
						cItem.Item = NWN2ItemInstance.CreateFromBlueprint(cItemBlueprint);
						this.Inventory.Add(cItem);
					}
				}
			}
		}

		/// <summary>
		/// Create a blueprint from an instance.
		/// </summary>
		/// <param name="cInstance">The instance.</param>
		/// <param name="cRepository">The repository to save the blueprint to.</param>
		/// <param name="bNewName">Should we choose a new resource name?</param>
		/// <returns>A placeable blueprint.</returns>
		public static NWN2PlaceableBlueprint CreateBlueprintFromInstance(NWN2PlaceableInstance cInstance, IResourceRepository cRepository, bool bNewName)
		{
			NWN2PlaceableBlueprint cBlueprint = new NWN2PlaceableBlueprint();
			cBlueprint.CopyFromTemplate(cInstance);
			// The new blueprint keeps a link to the instance's current template resource name.
			cBlueprint.TemplateResRef = cInstance.Template.ResRef;
			cBlueprint.Comment = cInstance.Comment;

			cBlueprint.Inventory = new NWN2BlueprintInventoryItemCollection();
			foreach (NWN2InstanceInventoryItem cIInvItem in cInstance.Inventory)
			{
				NWN2BlueprintInventoryItem cBPInvItem = new NWN2BlueprintInventoryItem(cIInvItem);
				cBlueprint.Inventory.Add(cBPInvItem);
			}

			// Now save out this file.
			OEIResRef cNewResRef;

			// Without a new name the blueprint is created under the instance's own template
			// resource name.
			if (bNewName)
			{
				cNewResRef = cRepository.GetTempResRef(cInstance.Template.ResRef, cBlueprint.ResourceType);
			}
			else
			{
				cNewResRef = cInstance.Template.ResRef;
			}

			cBlueprint.Resource = cRepository.CreateResource(cNewResRef, cBlueprint.ResourceType);

			// And make a gff file for it
			GFFFile cFile = new GFFFile();
			cFile.FileHeader.FileType = ObleLorTypes.GetFileExtension(cBlueprint.ResourceType);
			// Saved as a blueprint, so instance-only data is left out of the file.
			cBlueprint.SaveEverythingIntoGFFStruct(cFile.TopLevelStruct, true);

			using (Stream cStream = cBlueprint.Resource.GetStream(true))
			{
				cFile.Save(cStream);
				// Released after Save while the stream is still open inside the using block.
				cBlueprint.Resource.Release();
			}

			return cBlueprint;
		}
		#endregion
	}
}
