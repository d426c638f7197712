/*
 * Represents a door placed in an area. It extends the door template with three helper objects:
 * per-instance data (template, comment, area, ID), situated data (position, orientation, lock
 * flags) and hook data (container and hook point). Position, orientation and lock setters notify
 * both per-instance handlers and class-wide static events. Hooking to a container subscribes this
 * door to the container's move and orientation changes and to the area's size change, so the door
 * can be re-placed on its hook point. Save and load chain the template data and then each helper
 * into one GFF struct, and two static factories convert between blueprint and instance.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Numerics;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.TypedCollections;
using IxvaBex.NWN2.Groups;
using IxvaBex.NWN2.NetDisplay;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.IO.MDB;
using DaltaVex.NetDisplay;
using DaltaVex.TORMERENMath;
using DaltaVex.Utils;
using OEILocalization;

namespace IxvaBex.NWN2.Data.Instances
{
	/// <summary>
	/// The handler and group fields are NonSerialized, so after binary deserialization they hold
	/// null and any subscriptions must be attached again.
	/// </summary>
	[Serializable]
	public class NWN2DoorInstance : NWN2DoorTemplate, INWN2Instance, INWN2Template, INWN2SituatedInstance, INWN2Exportable, INWN2HookableInstance
	{
		/// <summary>
		/// Holds the template reference, comment, debug struct, area and object ID that the
		/// properties below forward to.
		/// </summary>
		private NWN2InstanceData m_cInstanceData = new NWN2InstanceData();

		/// <summary>
		/// Holds position, orientation and the HeightLock, PositionLock and Stackable flags.
		/// </summary>
		private NWN2SituatedInstanceData m_cSituatedData = new NWN2SituatedInstanceData();
		/// <summary>
		/// Per-instance handlers raised by the Position, Orientation and lock setters, next to the
		/// static events that all doors share.
		/// </summary>
		[NonSerialized]
		private PositionChangedHandler m_cPositionChanged;
		[NonSerialized]
		private OrientationChangedHandler m_cOrientationChanged;
		[NonSerialized]
		private LockPropertiesChangedHandler m_cLockPropertiesChanged;

		/// <summary>
		/// Holds HookedTo and HookedToPoint; the hook wiring lives in the HookedTo setter and
		/// FixupHookedTo.
		/// </summary>
		private NWN2HookableInstanceData m_cHookableInstanceData = new NWN2HookableInstanceData();
		/// <summary>
		/// Runtime-only grouping that is neither serialized nor shown in the property grid.
		/// </summary>
		[NonSerialized]
		[Browsable(false)]
		private NWN2Group m_cGroup;

		[ResourceEntry("UTD")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Template")]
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

		[Browsable(false)]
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

		[Browsable(false)]
		public NWN2GameArea Area
		{
			get
			{
				return m_cInstanceData.Area;
			}
			// The area-size handler is kept only while there is both an area and a hook target. It
			// is removed from the old area before the new one is assigned, so a replaced area no
			// longer calls back into this door.
			set
			{
				if (this.m_cInstanceData.Area != null	//If we are in an area
					&& this.HookedTo != null			//And we are hooked to a container
				)
				{
					this.m_cInstanceData.Area.AreaSizeChanged -= new EventHandler(this.Area_AreaSizeChanged);
				}

				this.m_cInstanceData.Area = value;
				
				if (this.m_cInstanceData.Area != null 	//If we are in an area
					&& this.HookedTo != null			//And we are hooked to a container
				)
				{
					this.m_cInstanceData.Area.AreaSizeChanged += new EventHandler(this.Area_AreaSizeChanged);
				}
			}
		}

		[Browsable(false)]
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

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_HeightLock")]
		public bool HeightLock
		{
			get
			{
				return m_cSituatedData.HeightLock;
			}
			set
			{
				// Each lock setter raises both the instance handler and the static event with all
				// three current flags, not just the changed one. It does not compare with the old
				// value, so assigning the same value still raises them.
				m_cSituatedData.HeightLock = value;
				if (this.InstanceLockPropertiesChanged != null)
				{
					this.InstanceLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
				}
				if (StaticLockPropertiesChanged != null)
				{
					StaticLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
				}
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_PositionLock")]
		public bool PositionLock
		{
			get
			{
				return m_cSituatedData.PositionLock;
			}
			set
			{
				m_cSituatedData.PositionLock = value;
				if (this.InstanceLockPropertiesChanged != null)
				{
					this.InstanceLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
				}
				if (StaticLockPropertiesChanged != null)
				{
					StaticLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
				}
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Stackable")]
		public bool Stackable
		{
			get
			{
				return m_cSituatedData.Stackable;
			}
			set
			{
				m_cSituatedData.Stackable = value;
				if (this.InstanceLockPropertiesChanged != null)
				{
					this.InstanceLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
				}
				if (StaticLockPropertiesChanged != null)
				{
					StaticLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
				}
			}
		}

		[Browsable(false)]
		[TypeConverter(typeof(Vector3TypeConverter))]
		public Vector3Ser Position
		{
			get
			{
				return m_cSituatedData.Position;
			}
			set
			{
				// While PositionLock is set, the assignment is dropped and no event is raised.
				if (!this.PositionLock)
				{
					Vector3 cOldPosition = m_cSituatedData.Position;
					m_cSituatedData.Position = value;
					// With HeightLock set, only X and Y move: an old (1,2,3) assigned (5,6,9) is
					// stored as (5,6,3).
					if (this.HeightLock)
					{
						m_cSituatedData.Position.Z = cOldPosition.Z;
					}
					if (this.InstancePositionChanged != null)
					{
						// The third argument is !HeightLock here, while PositionNoSnap passes
						// false; that is the only difference between the two setters.
						this.InstancePositionChanged(this, new PositionChangedEventArgs(cOldPosition, m_cSituatedData.Position, !HeightLock));
					}
					if (StaticPositionChanged != null)
					{
						StaticPositionChanged(this, new PositionChangedEventArgs(cOldPosition, m_cSituatedData.Position, !HeightLock));
					}
				}
			}
		}

		[TypeConverter(typeof(Vector3TypeConverter))]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_PositionNoSnap")]
		public Vector3Ser PositionNoSnap
		{
			get
			{
				return m_cSituatedData.Position;
			}
			set
			{
				// Same lock and height rules as Position. Hook-container moves are applied through
				// this property.
				if (!this.PositionLock)
				{
					Vector3 cOldPosition = m_cSituatedData.Position;
					m_cSituatedData.Position = value;
					if (HeightLock)
					{
						m_cSituatedData.Position.Z = cOldPosition.Z;
					}
					if (this.InstancePositionChanged != null)
					{
						this.InstancePositionChanged(this, new PositionChangedEventArgs(cOldPosition, m_cSituatedData.Position, false));
					}
					if (StaticPositionChanged != null)
					{
						StaticPositionChanged(this, new PositionChangedEventArgs(cOldPosition, m_cSituatedData.Position, false));
					}
				}
			}
		}

		[ReadOnly(true)]
		public RHQuaternion Orientation
		{
			get
			{
				return m_cSituatedData.Orientation;
			}
			set
			{
				// Unlike Position, no lock flag blocks an orientation change, and both events fire
				// on every assignment.
				RHQuaternion cOldOrientation = m_cSituatedData.Orientation;
				m_cSituatedData.Orientation = value;
				if (this.InstanceOrientationChanged != null)
				{
					this.InstanceOrientationChanged(this, new OrientationChangedEventArgs(cOldOrientation, m_cSituatedData.Orientation));
				}
				if (StaticOrientationChanged != null)
				{
					StaticOrientationChanged(this, new OrientationChangedEventArgs(cOldOrientation, m_cSituatedData.Orientation));
				}
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Heading")]
		public float Heading
		{
			get
			{
				// Splits the quaternion into axis and angle. If the axis points down Z, the angle
				// is negated, so 90 degrees about -Z reads as -90. The radians are then turned
				// into degrees.
				Vector3 cAxis = System.Numerics.Vector3.Zero;
				float fAngle = 0.0f;
				RHQuaternion.ToAxisAngle(this.m_cSituatedData.Orientation, ref cAxis, ref fAngle);
				if (cAxis.Z < 0.0f)
				{
					fAngle = -fAngle;
				}
				return (fAngle * CommonUtils.RadToDegMulitplier);
			}
			set
			{
				// Builds a rotation about +Z only and goes through Orientation, so the change
				// events fire.
				this.Orientation = RHQuaternion.RotationAxis(new Vector3(0.0f, 0.0f, 1.0f), value * CommonUtils.DegToRadMultiplier);
			}
		}

		/// <summary>
		/// Exposed as a settable delegate so that containers can add and remove handlers with
		/// Delegate.Combine and Delegate.Remove, as HookedTo does on a container's
		/// InstanceOrientationChanged.
		/// </summary>
		[Browsable(false)]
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

		[Browsable(false)]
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

		[Browsable(false)]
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

		/// <summary>
		/// Inside the declaring class a field-like event can be read and assigned as a delegate.
		/// These wrappers therefore let callers replace the static handler list that all door
		/// instances share.
		/// </summary>
		[Browsable(false)]
		public PositionChangedHandler StaticPositionChangedHandler
		{
			get
			{
				return NWN2DoorInstance.StaticPositionChanged;
			}
			set
			{
				NWN2DoorInstance.StaticPositionChanged = value;
			}
		}

		[Browsable(false)]
		public OrientationChangedHandler StaticOrientationChangedHandler
		{
			get
			{
				return NWN2DoorInstance.StaticOrientationChanged;
			}
			set
			{
				NWN2DoorInstance.StaticOrientationChanged = value;
			}
		}

		public static event PositionChangedHandler StaticPositionChanged;

		public static event OrientationChangedHandler StaticOrientationChanged;

		[Browsable(false)]
		public LockPropertiesChangedHandler StaticLockPropertiesChangedHandler
		{
			get
			{
				return NWN2DoorInstance.StaticLockPropertiesChanged;
			}
			set
			{
				NWN2DoorInstance.StaticLockPropertiesChanged = value;
			}
		}

		public static event LockPropertiesChangedHandler StaticLockPropertiesChanged;

		[Browsable(false)]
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

		/// <summary>
		/// Uses the template's Name as the version-control name.
		/// </summary>
		[Browsable(false)]
		public string VersionControlName
		{
			get
			{
				return this.Name;
			}
		}

		[Browsable(false)]
		public INWN2HookPointContainer HookedTo
		{
			get
			{
				return this.m_cHookableInstanceData.HookedTo;
			}
			// The order is: detach from the old container, assign, then attach to the new one.
			// Wiring only happens when the container is also an INWN2SituatedInstance; any other
			// hook-point container is stored but not subscribed to. Delegate.Remove with a fresh
			// delegate works because delegates compare by target and method.
			set
			{
				if (this.m_cHookableInstanceData.HookedTo != null)
				{
					INWN2SituatedInstance cOldSituatedContainer = this.m_cHookableInstanceData.HookedTo as INWN2SituatedInstance;
					INWN2HookPointContainer cOldHookContainer = this.m_cHookableInstanceData.HookedTo;
					if (cOldSituatedContainer != null)
					{
						cOldHookContainer.HookedObjects.Remove(this);
						cOldHookContainer.HookContainerMoved = (PositionChangedHandler)Delegate.Remove(cOldHookContainer.HookContainerMoved, new PositionChangedHandler(this.HandleHookContainerPositionChanged));
						cOldSituatedContainer.InstanceOrientationChanged = (OrientationChangedHandler)Delegate.Remove(cOldSituatedContainer.InstanceOrientationChanged, new OrientationChangedHandler(this.HandleHookContainerOrientationChanged));
						if (this.Area != null)
						{
							this.Area.AreaSizeChanged -= new EventHandler(this.Area_AreaSizeChanged);
						}
					}
				}

				this.m_cHookableInstanceData.HookedTo = value;

				if (this.m_cHookableInstanceData.HookedTo != null)
				{
					INWN2SituatedInstance cNewSituatedContainer = this.m_cHookableInstanceData.HookedTo as INWN2SituatedInstance;
					INWN2HookPointContainer cNewHookContainer = this.m_cHookableInstanceData.HookedTo;
					if (cNewSituatedContainer != null)
					{
						cNewHookContainer.HookedObjects.Add(this);
						cNewHookContainer.HookContainerMoved = (PositionChangedHandler)Delegate.Combine(cNewHookContainer.HookContainerMoved, new PositionChangedHandler(this.HandleHookContainerPositionChanged));
						cNewSituatedContainer.InstanceOrientationChanged = (OrientationChangedHandler)Delegate.Combine(cNewSituatedContainer.InstanceOrientationChanged, new OrientationChangedHandler(this.HandleHookContainerOrientationChanged));
						if (this.Area != null)
						{
							this.Area.AreaSizeChanged += new EventHandler(this.Area_AreaSizeChanged);
						}
					}
				}

				// Mirrors the hook in the display layer: the display object's HookedToID becomes
				// -1 when unhooked, otherwise the display ID of the new container.
				NetDisplayObject cObject = ((NetDisplayManager)NWN2NetDisplayManager.Instance).Objects.GetObjectByTag(this);
				if (cObject != null)
				{
					if (value == null)
					{
						cObject.HookedToID = -1;
					}
					else
					{
						cObject.HookedToID = ((NetDisplayManager)NWN2NetDisplayManager.Instance).Objects.GetObjectByTag(value).ID;
					}
				}
			}
		}

		[Browsable(false)]
		public OEIHookPoint HookedToPoint
		{
			get
			{
				return m_cHookableInstanceData.HookedToPoint;
			}
			set
			{
				m_cHookableInstanceData.HookedToPoint = value;
			}
		}

		[Browsable(false)]
		public HookPointType HookableInstanceType
		{
			// Reports Any for hook-point type, and HookableInstanceSize below does the same for
			// size.
			get
			{
				return HookPointType.Any;
			}
		}

		[Browsable(false)]
		public HookPointSize HookableInstanceSize
		{
			get
			{
				return HookPointSize.Any;
			}
		}

		/// <summary>
		/// Returns an empty list when the blueprint is not a door blueprint, so an empty result can
		/// mean either no differences or the wrong type. Otherwise the three data objects are
		/// compared by reflection, all adding to the same list.
		/// </summary>
		public ArrayList GetDifferencesFromBlueprint(INWN2Blueprint cBlueprint)
		{
			ArrayList cDifferences = new ArrayList();

			NWN2DoorBlueprint cTypedBlueprint = cBlueprint as NWN2DoorBlueprint;
			if (cTypedBlueprint == null)
			{
				return cDifferences;
			}

			CommonUtils.ReflectionPropertyEquals(this.m_cDoorData, cTypedBlueprint.m_cDoorData, ref cDifferences);
			CommonUtils.ReflectionPropertyEquals(this.m_cObjectData, cTypedBlueprint.m_cObjectData, ref cDifferences);
			CommonUtils.ReflectionPropertyEquals(this.m_cSituatedObjectData, cTypedBlueprint.m_cSituatedObjectData, ref cDifferences);

			return cDifferences;
		}

		/// <summary>
		/// Writes the position directly, skipping both lock checks and all change events.
		/// </summary>
		public void SyncPosition(Vector3 cPosition)
		{
			m_cSituatedData.Position = cPosition;
		}

		public ResourceEntryCollection GetResourcesToExport()
		{
			// The export set is the base template's set merged into a fresh collection;
			// GetResourcesToVersionControl returns the same set.
			var cResourcesToExport = new ResourceEntryCollection();

			cResourcesToExport.Merge(base.GetResourcesToExport());

			return cResourcesToExport;
		}

		public ResourceEntryCollection GetResourcesToVersionControl()
		{
			return GetResourcesToExport();
		}

		public ResourceEntryCollection GetResourceDependencies()
		{
			var cDependencies = new ResourceEntryCollection();
			cDependencies.Merge(base.GetResourceDependencies());
			return cDependencies;
		}

		/// <summary>
		/// Re-places the door on its hook point after the area is resized.
		/// </summary>
		[Browsable(false)]
		protected void Area_AreaSizeChanged(object sender, EventArgs e)
		{
			if (this.HookedTo != null)
			{
				NWN2TemplateUtils.ResetHookableInstanceOnHookPointContainer(this, this.HookedTo, this.HookedToPoint);
			}
		}

		/// <summary>
		/// Does the same detach and reattach as the HookedTo setter around the hook data's own
		/// fixup, because HookedTo may refer to a different object afterwards. Unlike the setter,
		/// it does not touch HookedObjects or the display ID.
		/// </summary>
		public void FixupHookedTo(NWN2InstanceCollection cInstances, NWN2GameAreaTileDataCollection cTiles)
		{
			if (HookedTo != null)
			{
				INWN2SituatedInstance cOldSituatedContainer = this.m_cHookableInstanceData.HookedTo as INWN2SituatedInstance;
				INWN2HookPointContainer cOldHookContainer = this.m_cHookableInstanceData.HookedTo;
				if (cOldSituatedContainer != null)
				{
					cOldHookContainer.HookContainerMoved = (PositionChangedHandler)Delegate.Remove(cOldHookContainer.HookContainerMoved, new PositionChangedHandler(this.HandleHookContainerPositionChanged));
					cOldSituatedContainer.InstanceOrientationChanged = (OrientationChangedHandler)Delegate.Remove(cOldSituatedContainer.InstanceOrientationChanged, new OrientationChangedHandler(this.HandleHookContainerOrientationChanged));
					if (this.Area != null)
					{
						this.Area.AreaSizeChanged -= new EventHandler(this.Area_AreaSizeChanged);
					}
				}
			}
			this.m_cHookableInstanceData.FixupHookedTo(cInstances, cTiles);
			if (HookedTo != null)
			{
				INWN2SituatedInstance cNewSituatedContainer = this.m_cHookableInstanceData.HookedTo as INWN2SituatedInstance;
				INWN2HookPointContainer cNewHookContainer = this.m_cHookableInstanceData.HookedTo;
				if (cNewSituatedContainer != null)
				{
					cNewHookContainer.HookContainerMoved = (PositionChangedHandler)Delegate.Combine(cNewHookContainer.HookContainerMoved, new PositionChangedHandler(this.HandleHookContainerPositionChanged));
					cNewSituatedContainer.InstanceOrientationChanged = (OrientationChangedHandler)Delegate.Combine(cNewSituatedContainer.InstanceOrientationChanged, new OrientationChangedHandler(this.HandleHookContainerOrientationChanged));
					if (this.Area != null)
					{
						this.Area.AreaSizeChanged += new EventHandler(this.Area_AreaSizeChanged);
					}
				}
			}
		}

		/// <summary>
		/// A scale change moves the door's relation to its hook point, so it is re-placed through
		/// the same helper.
		/// </summary>
		public override void HandleScaleChanged(Vector3 cOldScale)
		{
			if (this.HookedTo != null)
			{
				NWN2TemplateUtils.ResetHookableInstanceOnHookPointContainer(this, this.HookedTo, this.HookedToPoint);
			}
		}

		/// <summary>
		/// Writes the template data first, then instance, situated (using X, Y, Z field names) and
		/// hook data into the same struct. LoadEverythingFromGFFStruct reads them back in this
		/// order.
		/// </summary>
		public override void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			base.SaveEverythingIntoGFFStruct(cStruct, bIsBlueprint);
			this.m_cInstanceData.SaveEverythingIntoGFFStruct(cStruct, bIsBlueprint);
			this.m_cSituatedData.SaveIntoGFFStruct(cStruct, bIsBlueprint, "X", "Y", "Z", true);
			this.m_cHookableInstanceData.SaveEverythingIntoGFFStruct(cStruct, bIsBlueprint);
		}

		public override void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			base.LoadEverythingFromGFFStruct(cStruct, bIsBlueprint);
			m_cInstanceData.LoadEverythingFromGFFStruct(cStruct, bIsBlueprint, this.ResourceType);
			this.m_cSituatedData.LoadFromGFFStruct(cStruct, bIsBlueprint, "X", "Y", "Z", true);
			this.m_cHookableInstanceData.LoadEverythingFromGFFStruct(cStruct, bIsBlueprint, this.ResourceType);
			// Keeps the loaded struct only when the debug flag is on.
			if (NWN2InstanceData.UseDebugStruct)
			{
				this.m_cInstanceData.DebugStruct = cStruct;
			}
		}

		/// <summary>
		/// Copies the blueprint's template data and records the blueprint's resource as this
		/// instance's Template, along with its comment.
		/// </summary>
		public static NWN2DoorInstance CreateFromBlueprint(NWN2DoorBlueprint cBlueprint)
		{
			NWN2DoorInstance cInstance = new NWN2DoorInstance();

			cInstance.CopyFromTemplate(cBlueprint);
			cInstance.m_cInstanceData.Template = cBlueprint.Resource;
			cInstance.m_cInstanceData.Comment = cBlueprint.Comment;

			return cInstance;
		}

		public void HandleHookContainerPositionChanged(object oSender, PositionChangedEventArgs eArgs)
		{
			// Ignores senders that are not situated or are not the current hook target.
			INWN2SituatedInstance cContainer = oSender as INWN2SituatedInstance;
			if (cContainer != null && this.HookedTo == cContainer)
			{
				//We acquire the parent position
				Vector3 cNewPosition = new Vector3();
				// The new position is the container's position plus the hook-point offset, added
				// without rotation: a container at (10,0,0) with offset (1,2,0) gives (11,2,0).
				// Rotation is handled by the orientation handler instead.
				cNewPosition = cContainer.Position;

				//We add the offset of this hookpoint, in case we move the parent of this instance
				cNewPosition += this.HookedToPoint.Position;

				//we reposition the instance
				PositionNoSnap = cNewPosition;
			}
		}

		public void HandleHookContainerOrientationChanged(object oSender, OrientationChangedEventArgs eArgs)
		{
			// Does not check the sender; any orientation change re-places the door while it is
			// hooked.
			if (this.HookedTo != null)
			{
				NWN2TemplateUtils.ResetHookableInstanceOnHookPointContainer(this, this.HookedTo, this.HookedToPoint);
			}
		}

		/// <summary>
		/// Requires the instance to have a Template. If bNewName is set, the repository supplies a
		/// temporary resref derived from the template's; otherwise the template's resref is reused.
		/// The blueprint is saved as a blueprint into a GFF file whose type comes from the resource
		/// type, and then written to the resource's stream.
		/// </summary>
		public static NWN2DoorBlueprint CreateBlueprintFromInstance(NWN2DoorInstance cInstance, IResourceRepository cRepository, bool bNewName)
		{
			NWN2DoorBlueprint cBlueprint = new NWN2DoorBlueprint();

			cBlueprint.CopyFromTemplate(cInstance);
			cBlueprint.TemplateResRef = cInstance.Template.ResRef;
			cBlueprint.Comment = cInstance.Comment;

			ushort eRes = cBlueprint.ResourceType;
			OEIResRef cResRef = bNewName ? cRepository.GetTempResRef(cInstance.Template.ResRef, eRes) : cInstance.Template.ResRef;
			cBlueprint.Resource = cRepository.CreateResource(cResRef, eRes);

			GFFFile cFile = new GFFFile();

			cFile.FileHeader.FileType = ObleLorTypes.GetFileExtension(eRes);

			cBlueprint.SaveEverythingIntoGFFStruct(cFile.TopLevelStruct, true);

			// Release is called before the method returns; the stream itself is disposed when the
			// using block exits.
			using (System.IO.Stream cStream = cBlueprint.Resource.GetStream(true))
			{
				cFile.Save(cStream);
				cBlueprint.Resource.Release();
				return cBlueprint;
			}
		}
	}
}
