/*
 * Models a static camera placed in an area. It layers per-instance data (template, comment, area,
 * object ID) and situated data (position, orientation, lock flags) on top of the camera template's
 * data. Setters for position, orientation and the lock flags write the situated data first, then
 * raise the per-instance handler and the matching class-wide static event, so every listener sees
 * the same old and new values. Position changes also raise CameraPositionUpdate. Saving and
 * loading run through the base template, then the instance data, then the situated data, then
 * separate Position and Orientation structs. The static factories copy a blueprint into a new
 * instance, or copy an instance into a blueprint that is written to a repository resource.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Numerics;

using DaltaVex.Utils;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.TORMERENMath;

using OEILocalization;

using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.Blueprints;

namespace IxvaBex.NWN2.Data.Instances
{
	/// <summary>
	/// A static camera instance
	/// </summary>
	[Serializable()]	
	public class NWN2StaticCameraInstance : NWN2StaticCameraTemplate, INWN2Instance, INWN2SituatedInstance
	{
		#region INWN2Instance values
		
		/// <summary>
		/// Backs Template, Comment, DebugStruct, Area and ObjectID, and is saved and loaded with
		/// the instance in SaveEverythingIntoGFFStruct and LoadEverythingFromGFFStruct.
		/// </summary>
		private NWN2InstanceData m_cInstanceData = new NWN2InstanceData();
		/// <summary>
		/// Holds position, orientation and the three lock flags; every setter in the Orientation
		/// and Position region reads and writes this object.
		/// </summary>
		private IxvaBex.NWN2.Data.Templates.NWN2SituatedInstanceData m_cSituatedData = 
			new IxvaBex.NWN2.Data.Templates.NWN2SituatedInstanceData();

		#endregion

		#region Eventing
		/// <summary>
		/// These handler fields are NonSerialized, so a deserialized instance has no subscribers
		/// until they are reassigned through the Instance* properties.
		/// </summary>
		[NonSerialized]
		PositionChangedHandler m_cPositionChanged;
		[NonSerialized]
		OrientationChangedHandler m_cOrientationChanged;
		[NonSerialized]
		LockPropertiesChangedHandler m_cLockPropertiesChanged;
		/// <summary>
		/// Static, so one subscription hears every camera instance; Position, PositionNoSnap and
		/// SyncPosition all raise it, always with the flag argument false.
		/// </summary>
		public static event PositionChangedHandler CameraPositionUpdate;
		
		#endregion

		#region Version control
		/// <summary>
		/// Required to be implemented by any INWN2Instance class that gets objects added to groups.
		/// Returns the differences between this object and the given blueprint.
		/// </summary>
		/// <param name="cBlueprint"></param>
		/// <returns></returns>
		public System.Collections.ArrayList GetDifferencesFromBlueprint(INWN2Blueprint cBlueprint)
		{
			// The caller always gets a list back; it stays empty when the blueprint is not a
			// static camera blueprint.
			System.Collections.ArrayList arrDifferences = new System.Collections.ArrayList();

            NWN2StaticCameraBlueprint cTemplate = cBlueprint as NWN2StaticCameraBlueprint;
			if (cTemplate == null)
			{
				return arrDifferences;
			}
			// go down the inheritance chain to process differences.
			DaltaVex.Utils.CommonUtils.ReflectionPropertyEquals(m_cStaticCameraData, cTemplate.m_cStaticCameraData, ref arrDifferences);
			// Both comparisons append to the same list, so camera-specific differences come before
			// the generic object-data differences.
			DaltaVex.Utils.CommonUtils.ReflectionPropertyEquals(m_cObjectData, cTemplate.m_cObjectData, ref arrDifferences);
			return arrDifferences;
		}
		#endregion

		#region standard properties
		[ResourceEntryAttribute("USC")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Template")]
		public DaltaVex.IO.IResourceEntry Template 
		{ 
			get { return m_cInstanceData.Template; } 
			set { m_cInstanceData.Template = value; }
		}

        #endregion

		#region CNWSCreature additional properties
		
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Comment")]
		public string Comment
		{
			get { return m_cInstanceData.Comment; }
			set { m_cInstanceData.Comment = value; }
		}

		/// <summary>
		/// Load only fills this when NWN2InstanceData.UseDebugStruct is set; otherwise it keeps
		/// whatever was assigned before.
		/// </summary>
		[Browsable(false)]
		public DaltaVex.IO.GFF.GFFStruct DebugStruct 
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
        public Guid ObjectID
        {
            get { return m_cInstanceData.ObjectID; }
            set { m_cInstanceData.ObjectID = value; }
        }
		#endregion

		#region CNWSPlaceable additional properties

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_HeightLock")]
		public bool HeightLock 
		{ 
			get { return m_cSituatedData.HeightLock; } 
			set 
			{ 
				// The new value is stored before notifying, and all three flags are passed, so
				// listeners always receive the full lock state rather than only the flag that
				// changed. The instance handler runs before the static event.
				this.m_cSituatedData.HeightLock = value;
				if (InstanceLockPropertiesChanged != null)
				{
					this.InstanceLockPropertiesChanged(this, this.m_cSituatedData.HeightLock, this.m_cSituatedData.PositionLock, this.m_cSituatedData.Stackable);
				}
                if (StaticLockPropertiesChanged != null)
                {
                    StaticLockPropertiesChanged(this, this.m_cSituatedData.HeightLock, this.m_cSituatedData.PositionLock, this.m_cSituatedData.Stackable);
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
				if (InstanceLockPropertiesChanged != null)
				{
					InstanceLockPropertiesChanged(this, this.m_cSituatedData.HeightLock, this.m_cSituatedData.PositionLock, this.m_cSituatedData.Stackable);
				}
                if (StaticLockPropertiesChanged != null)
                {
                    StaticLockPropertiesChanged(this, this.m_cSituatedData.HeightLock, this.m_cSituatedData.PositionLock, this.m_cSituatedData.Stackable);
                }
			}
		}
		/// <summary>
		/// Hidden from the property grid, but it notifies listeners exactly as HeightLock and
		/// PositionLock do.
		/// </summary>
		[Browsable(false)]
		public bool Stackable 
		{ 
			get { return m_cSituatedData.Stackable; } 
			set 
			{ 
				m_cSituatedData.Stackable = value;
				if (InstanceLockPropertiesChanged != null)
				{
					InstanceLockPropertiesChanged(this, this.m_cSituatedData.HeightLock, this.m_cSituatedData.PositionLock, this.m_cSituatedData.Stackable);
				}
                if (StaticLockPropertiesChanged != null)
                {
                    StaticLockPropertiesChanged(this, this.m_cSituatedData.HeightLock, this.m_cSituatedData.PositionLock, this.m_cSituatedData.Stackable);
                }
			}
		}

		#region Orientation and Position
		[Browsable(false)]
        [TypeConverter(typeof(Vector3TypeConverter))] // Need to use a special type converter whilst they does not support System.Numerics.
		public Vector3Ser Position
		{
			get { return this.m_cSituatedData.Position; }
			set 
			{
                // With PositionLock on, the assignment is dropped silently and no event fires.
                if( this.PositionLock != true )
                {
                    // The previous position is captured before the overwrite so the events can
                    // carry both old and new values.
                    Vector3 vecOldPosition = this.m_cSituatedData.Position;
                    this.m_cSituatedData.Position = value;

                    // HeightLock keeps the old height. For example, old (1,2,3) and assigned
                    // (5,6,9) are stored as (5,6,3), and the events report (5,6,3).
                    if (HeightLock)
                    {
                        // Set the current position back to whatever the old position was
                        // Gets around snapping issue (we could avoid snap when HeightLock, but then we can't snap for objects after initial placement)
                        this.m_cSituatedData.Position.Z = vecOldPosition.Z;
                    }

                    if (InstancePositionChanged != null)
                    {
                        // The third argument is !HeightLock here; PositionNoSnap passes false.
                        // That is the only behavioural difference between the two setters.
                        InstancePositionChanged(this, new PositionChangedEventArgs(vecOldPosition, this.m_cSituatedData.Position, !HeightLock));
                    }

                    if (StaticPositionChanged != null)
                        StaticPositionChanged(this, new PositionChangedEventArgs(vecOldPosition, this.m_cSituatedData.Position, !HeightLock));

                    // This is raised after the instance and static events, and it is independent
                    // of HeightLock.
                    if (CameraPositionUpdate != null)
                        CameraPositionUpdate(this, new PositionChangedEventArgs(vecOldPosition, this.m_cSituatedData.Position, false));
                }
			}
		}

		/// <summary>
		/// Shares storage with Position; it obeys the same locks but always reports false as the
		/// event flag.
		/// </summary>
		[TypeConverter(typeof(Vector3TypeConverter))] // Need to use a special type converter whilst they does not support System.Numerics.
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_PositionNoSnap")]
		public Vector3Ser PositionNoSnap
		{
			get { return this.m_cSituatedData.Position; }
			set 
			{
                if( this.PositionLock != true )
                {
                    Vector3 vecOldPosition = this.m_cSituatedData.Position;
                    this.m_cSituatedData.Position = value;

                    if (HeightLock)
                    {
                        // Set the current position back to whatever the old position was
                        // Gets around snapping issue (we could avoid snap when HeightLock, but then we can't snap for objects after initial placement)
                        this.m_cSituatedData.Position.Z = vecOldPosition.Z;
                    }

                    if (InstancePositionChanged != null)
                    {
                        InstancePositionChanged(this, new PositionChangedEventArgs(vecOldPosition, this.m_cSituatedData.Position, false));
                    }

                    if (StaticPositionChanged != null)
                        StaticPositionChanged(this, new PositionChangedEventArgs(vecOldPosition, this.m_cSituatedData.Position, false));

                    if (CameraPositionUpdate != null)
                        CameraPositionUpdate(this, new PositionChangedEventArgs(vecOldPosition, this.m_cSituatedData.Position, false));
                }
			}
		}


        [ReadOnly(false)] // this class is passed to the getdifferences routine as  a template, and the orientation write was causing it to break  during version control method comparisons.
		public RHQuaternion Orientation
		{
			get { return this.m_cSituatedData.Orientation; }
			set 
			{
				// Unlike Position, no lock flag blocks this setter. The old quaternion is kept so
				// both events get the before and after values.
				RHQuaternion qTemp = this.m_cSituatedData.Orientation;
				this.m_cSituatedData.Orientation = value;
				if (InstanceOrientationChanged != null)
				{
					this.InstanceOrientationChanged(this, new OrientationChangedEventArgs(qTemp, this.m_cSituatedData.Orientation));
				}

                if (StaticOrientationChanged != null)
                    StaticOrientationChanged(this, new OrientationChangedEventArgs(qTemp, this.m_cSituatedData.Orientation));
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Heading")]
		public float Heading
		{
			get
			{
				// The orientation is split into axis and angle. The angle is negated when the axis
				// points down, so the result is a signed turn about +Z; for example, π/2 about
				// (0,0,-1) gives -90 degrees.
				Vector3 vecTemp = Vector3.Zero;
				float fTemp = 0.0f;

				RHQuaternion.ToAxisAngle(this.m_cSituatedData.Orientation, ref vecTemp, ref fTemp);
				if (vecTemp.Z < 0)
				{
					fTemp = -fTemp;
				}
				// convert our value to degrees from radians
				return fTemp * 180.0f / AuroraMath.PI;				 
			}

			set
			{
				// This replaces the whole orientation with a pure rotation about +Z, so any pitch
				// or roll is discarded. For example, 90 becomes π/2 about (0,0,1). It goes through
				// Orientation so events fire.
				this.Orientation = 
					RHQuaternion.RotationAxis(
						new Vector3(0.0f, 0.0f, 1.0f),
						value * AuroraMath.PI / 180.0f);
			}
		}
		
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Heading")]
		public float Pitch
		{
			get
			{
				float fYaw = 0.0f;
				float fPitch = 0.0f;
				float fRoll = 0.0f;

				// Only the pitch component is returned, converted from radians to degrees; yaw and
				// roll are read and ignored.
				this.m_cSituatedData.Orientation.GetYawPitchRoll(out fYaw, out fPitch, out fRoll);				

				// convert our value to degrees from radians
				return fPitch * 180.0f / AuroraMath.PI;				 			
			}

			set
			{
				float fYaw = 0.0f;
				float fPitch = 0.0f;
				float fRoll = 0.0f;

				// The current yaw and roll are read first and reused, so only pitch changes. The
				// rebuilt quaternion goes through Orientation, which raises the orientation
				// events.
				this.m_cSituatedData.Orientation.GetYawPitchRoll(out fYaw, out fPitch, out fRoll);
				fPitch = value * AuroraMath.PI / 180.0f; 

				this.Orientation = RHQuaternion.RotationYawPitchRoll(fYaw, fPitch, fRoll);
			}
		}

		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Heading")]
		public float Roll
		{
			get
			{
				float fYaw = 0.0f;
				float fPitch = 0.0f;
				float fRoll = 0.0f;

				// Only the roll component is returned, in degrees.
				this.m_cSituatedData.Orientation.GetYawPitchRoll(out fYaw, out fPitch, out fRoll);				

				// convert our value to degrees from radians
				return fRoll * 180.0f / AuroraMath.PI;				 			
			}

			set
			{
				float fYaw = 0.0f;
				float fPitch = 0.0f;
				float fRoll = 0.0f;

				// This keeps the current yaw and pitch, replaces roll with the converted value,
				// and rebuilds through Orientation so listeners are notified.
				this.m_cSituatedData.Orientation.GetYawPitchRoll(out fYaw, out fPitch, out fRoll);
				fRoll = value * AuroraMath.PI / 180.0f; 

				this.Orientation = RHQuaternion.RotationYawPitchRoll(fYaw, fPitch, fRoll);
			}
		}

		/// <summary>
		/// This and the next two properties wrap single delegate fields; assigning one replaces any
		/// earlier handler rather than adding to it.
		/// </summary>
		[Browsable(false)]
		public PositionChangedHandler InstancePositionChanged 
		{
			get { return m_cPositionChanged; }
			set
			{
				m_cPositionChanged = value;
			}
		}
		[Browsable(false)]
        public OrientationChangedHandler InstanceOrientationChanged 
		{
			get { return m_cOrientationChanged; }
			set
			{
				m_cOrientationChanged = value;
			}
		}

		[Browsable(false)]
		public LockPropertiesChangedHandler InstanceLockPropertiesChanged 
		{
			get { return this.m_cLockPropertiesChanged; }
			set
			{
				this.m_cLockPropertiesChanged = value;
			}
		}
		// I know this looks redundant, but it allows us to have both the static camera instance and  a static camera in a group.
        [Browsable(false)]
        public static event DaltaVex.TORMERENMath.PositionChangedHandler StaticPositionChanged;
        /// <summary>
        /// Static, so every static camera instance raises the same invocation list.
        /// </summary>
        [Browsable(false)]
        public static event DaltaVex.TORMERENMath.OrientationChangedHandler StaticOrientationChanged;
        [Browsable(false)]
        public static event LockPropertiesChangedHandler StaticLockPropertiesChanged;

        /// <summary>
        /// These wrappers expose the static events as instance properties. Setting one through any
        /// instance replaces the class-wide handler list for all instances.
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


		#endregion
		#endregion

		#region INWN2Instance Membervars for other properties

        #region RED TEAM GROUP GUNK
        // NOTE: Red team has an issue with making something editable in a group a part of the actual module info. // Urp.
		[NonSerialized]
		[Browsable(false)]
		IxvaBex.NWN2.Groups.NWN2Group m_cGroup;
		/// <summary>
		/// NonSerialized, so group membership is not carried through serialization and must be set
		/// again afterwards.
		/// </summary>
		[Browsable(false)]
		public IxvaBex.NWN2.Groups.NWN2Group Group 
		{
			get { return m_cGroup; }
			set
			{
				m_cGroup = value;
			}
		}

        #endregion //RED TEAM GROUP GUNK

		#endregion

		/// <summary>
		/// Name used for version control.
		/// </summary>
		/// <returns></returns>
		[Browsable(false)]
        public string VersionControlName 
        {
            // Returns the template's Name, so two instances sharing a name share this value.
            get { return this.Name; }
        }

		#region Interface implementations
		public void SyncPosition(Vector3 cPosition)
		{
			// Ignores PositionLock and HeightLock and raises only CameraPositionUpdate, not the
			// instance or static position events. Both positions in the event args are the
			// incoming value.
			this.m_cSituatedData.Position = (Vector3Ser)cPosition;
			if (CameraPositionUpdate != null)
				CameraPositionUpdate(this, new PositionChangedEventArgs(cPosition, this.m_cSituatedData.Position, false));
		}

		public ResourceEntryCollection GetResourcesToExport()
		{
			// Builds a fresh collection holding only the base template's entries; the instance
			// adds none of its own.
			ResourceEntryCollection cEntries = new ResourceEntryCollection();
			cEntries.Merge(base.GetResourcesToExport());
			return cEntries;
		}

		public ResourceEntryCollection GetResourcesToVersionControl()
		{
			// Version control uses exactly the export set.
			return this.GetResourcesToExport();
		}

		public ResourceEntryCollection GetResourceDependencies()
		{
			ResourceEntryCollection cEntries = new ResourceEntryCollection();
			cEntries.Merge(base.GetResourceDependencies());
			return cEntries;
		}

		public override void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// The order is base template, instance data, then situated data under the
			// XPosition/YPosition/ZPosition names. Position is then written a second time as a
			// nested "Position" struct, and orientation as an "Orientation" struct.
			base.SaveEverythingIntoGFFStruct(cStruct, bIsBlueprint);
			m_cInstanceData.SaveEverythingIntoGFFStruct(cStruct, bIsBlueprint);

			this.m_cSituatedData.SaveIntoGFFStruct( 
				cStruct, bIsBlueprint, "XPosition", "YPosition", "ZPosition", false);

			DaltaVex.IO.GFF.GFFStruct cPositionStruct = DaltaVex.IO.GFF.GFFStruct.SaveVector3(this.m_cSituatedData.Position, "x", "y", "z");
			cStruct.Fields.Add(DaltaVex.IO.GFF.GFFField.CreateGFFField("Position", cPositionStruct));

			GFFStruct cOrientationStruct = DaltaVex.IO.GFF.GFFStruct.SaveQuaternion(this.m_cSituatedData.Orientation);
			cStruct.Fields.Add(GFFField.CreateGFFField("Orientation", cOrientationStruct));
		}	

		public override void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			base.LoadEverythingFromGFFStruct(cStruct, bIsBlueprint);
			// The resource type is passed so the instance data can load type-dependent values.
			m_cInstanceData.LoadEverythingFromGFFStruct(cStruct, bIsBlueprint, this.ResourceType);
			this.m_cSituatedData.LoadFromGFFStruct(
				cStruct, bIsBlueprint, "XPosition", "YPosition", "ZPosition", false);

			if (NWN2InstanceData.UseDebugStruct)
			{
				m_cInstanceData.DebugStruct = cStruct;
			}

			// These reads run after the situated data load, so the nested Position and Orientation
			// values overwrite whatever LoadFromGFFStruct set. Assigning directly to the situated
			// data bypasses locks and events.
			DaltaVex.IO.GFF.GFFStruct cPositionStruct = cStruct.GetStructSafe("Position");
			this.m_cSituatedData.Position = GFFStruct.GetVector3(cPositionStruct, "x", "y", "z");

			GFFStruct cOrientationStruct = cStruct.GetStructSafe("Orientation");
			this.m_cSituatedData.Orientation = GFFStruct.GetQuaternion(cOrientationStruct);		
		}

		/// <summary>
		/// Create a static cameraInstance from a blueprint.
		/// </summary>
		/// <returns></returns>
		public static NWN2StaticCameraInstance CreateFromBlueprint(NWN2StaticCameraBlueprint cBlueprint)
		{
			// The new instance gets the blueprint's template data, records the blueprint's own
			// resource as its Template, and inherits its comment.
			NWN2StaticCameraInstance cNewInstance = new NWN2StaticCameraInstance();
			cNewInstance.CopyFromTemplate(cBlueprint);
			cNewInstance.m_cInstanceData.Template = cBlueprint.Resource;
			cNewInstance.m_cInstanceData.Comment = cBlueprint.Comment;

			return cNewInstance;
		}

		/// <summary>
		/// Create a static camera Blueprint from an instance.
		/// </summary>
		/// <returns></returns>
		public static NWN2StaticCameraBlueprint CreateBlueprintFromInstance(NWN2StaticCameraInstance cInstance, IResourceRepository cRepository, bool bNewName)
		{
			NWN2StaticCameraBlueprint cBPInstance = new NWN2StaticCameraBlueprint();
			cBPInstance.CopyFromTemplate(cInstance);
			// Template must be set on the instance, because its ResRef is read here and again
			// below.
			cBPInstance.TemplateResRef = cInstance.Template.ResRef;
			cBPInstance.Comment = cInstance.Comment;
			
			// With bNewName the repository supplies a temporary resref derived from the
			// template's; otherwise the blueprint reuses the template's resref.
			OEIResRef cResRef = bNewName ? cRepository.GetTempResRef(cInstance.Template.ResRef, cBPInstance.ResourceType) : cInstance.Template.ResRef;


			
			cBPInstance.Resource = cRepository.CreateResource(cResRef, cBPInstance.ResourceType);
			GFFFile cFile = new GFFFile();
			// The file type in the GFF header comes from the blueprint's resource type.
			cFile.FileHeader.FileType = ObleLorTypes.GetFileExtension(cBPInstance.ResourceType);
			// Saving with bIsBlueprint true writes the blueprint form of every layer into the
			// file's top-level struct.
			cBPInstance.SaveEverythingIntoGFFStruct(cFile.TopLevelStruct, true);
			// The file is written to the resource's stream, and the resource is released inside
			// the using block. The stream is disposed after Release, as the method returns.
			using (Stream cStream = cBPInstance.Resource.GetStream(true))
			{
				cFile.Save(cStream);
				cBPInstance.Resource.Release();				
				return cBPInstance;
			}
		}
		#endregion
	}
}
