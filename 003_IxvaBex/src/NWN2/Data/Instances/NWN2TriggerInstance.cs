/*
 * Stores a placed trigger in an area, adding instance identity, position, lock flags and a point
 * list to the trigger template data it inherits. Setting the position, orientation or lock flags
 * raises a per-instance handler and then a static handler shared by every trigger instance, so
 * editors can listen to one object or to all of them. GFF saving and loading write and read the
 * inherited template fields, the instance fields, the position, the lock bytes and the geometry
 * list in a fixed order. Static factories convert between this instance and a trigger blueprint,
 * and the blueprint path also writes a GFF file into a repository resource.
 */
using System;
using System.Collections;
using System.IO;

using DaltaVex.TORMERENMath;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;

using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Groups;

namespace IxvaBex.NWN2.Data.Instances
{
	#region NWN2TriggerInstance
	[Serializable]
	public class NWN2TriggerInstance : NWN2TriggerTemplate, INWN2Instance, INWN2SituatedInstance, INWN2Exportable
	{
		/// <summary>
		/// Holds template reference, comment, debug struct, area and object ID; the matching
		/// properties only forward to it.
		/// </summary>
		private NWN2InstanceData						m_cInstanceData		= new NWN2InstanceData();
		/// <summary>
		/// Holds position, orientation and the three lock flags; setters below read it back after
		/// writing so handlers see the stored values.
		/// </summary>
		private NWN2SituatedInstanceData				m_cSituatedData		= new NWN2SituatedInstanceData();

		/// <summary>
		/// Points of the trigger's shape, saved as the "Geometry" list and rebuilt from it on load.
		/// </summary>
		private Vector3Collection						m_cGeometry			= new Vector3Collection();

		/// <summary>
		/// Static handlers are shared by every trigger instance and are reached through the
		/// instance properties further down as well.
		/// </summary>
		public static event PositionChangedHandler StaticPositionChanged;
		public static event OrientationChangedHandler StaticOrientationChanged;
		public static event LockPropertiesChangedHandler StaticLockPropertiesChanged;

		/// <summary>
		/// Instance handlers and the group are NonSerialized, so a deserialized copy starts with no
		/// listeners and no group.
		/// </summary>
		[NonSerialized]
		private PositionChangedHandler					m_cPositionChanged;
		[NonSerialized]
		private OrientationChangedHandler				m_cOrientationChanged;
		[NonSerialized]
		private LockPropertiesChangedHandler			m_cLockPropertiesChanged;
		[NonSerialized]
		private NWN2Group								m_cGroup;

		[ResourceEntryAttribute("UTT")]
		[OEILocalization.OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Template")]
		public IResourceEntry Template
		{
			get { return m_cInstanceData.Template; }
			set { m_cInstanceData.Template = value; }
		}
		
		[OEILocalization.OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Comment")]
		public string Comment
		{
			get { return m_cInstanceData.Comment; }
			set { m_cInstanceData.Comment = value; }
		}

		[System.ComponentModel.Browsable(false)]
		public GFFStruct DebugStruct
		{
			get { return m_cInstanceData.DebugStruct; }
			set { m_cInstanceData.DebugStruct = value; }
		}
		
		[System.ComponentModel.Browsable(false)]
		public NWN2GameArea Area
		{
			get { return m_cInstanceData.Area; }
			set { m_cInstanceData.Area = value; }
		}

		[System.ComponentModel.Browsable(false)]
		public Guid ObjectID
		{
			get { return m_cInstanceData.ObjectID; }
			set { m_cInstanceData.ObjectID = value; }
		}
		#region ISituatedInstance implementation
		[OEILocalization.OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_HeightLock")]
		public bool HeightLock
		{
			get { return m_cSituatedData.HeightLock; }
			set
			{
				// Both handlers receive the full current triple of HeightLock, PositionLock and
				// Stackable, not just the flag that changed.
				m_cSituatedData.HeightLock = value;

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

		[OEILocalization.OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_PositionLock")]
		public bool PositionLock
		{
			get { return m_cSituatedData.PositionLock; }
			set
			{
				m_cSituatedData.PositionLock = value;
				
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

		[System.ComponentModel.Browsable(false)]
		public bool Stackable
		{
			get { return m_cSituatedData.Stackable; }
			set
			{
				m_cSituatedData.Stackable = value;
				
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
		#endregion

		#region INWN2StaticSituatedInstance

		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.TypeConverter(typeof(Vector3TypeConverter))]
		public Vector3Ser Position
		{
			get { return m_cSituatedData.Position; }
			set
			{
				// While PositionLock is set the assignment is dropped silently and no handler
				// fires.
				if (!PositionLock)
				{
					System.Numerics.Vector3 cOldPos = m_cSituatedData.Position;
					m_cSituatedData.Position = value;
					// With HeightLock set only X and Y change; for example old (1,2,5) and new
					// (3,4,9) store (3,4,5).
					if (HeightLock)
					{
						m_cSituatedData.Position.Z = cOldPos.Z;
					}

					if (InstancePositionChanged != null)
						InstancePositionChanged(this, new PositionChangedEventArgs(cOldPos, m_cSituatedData.Position, !HeightLock));
					if (StaticPositionChanged != null)
						StaticPositionChanged(this, new PositionChangedEventArgs(cOldPos, m_cSituatedData.Position, !HeightLock));
				}
			}
		}
		
		[OEILocalization.OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_PositionNoSnap")]
		[System.ComponentModel.TypeConverter(typeof(Vector3TypeConverter))]
		public Vector3Ser PositionNoSnap
		{
			get { return m_cSituatedData.Position; }
			set
			{
				// Same lock handling as Position, but the handlers always get false as the last
				// argument.
				if (!PositionLock)
				{
					System.Numerics.Vector3 cOldPos = m_cSituatedData.Position;
					m_cSituatedData.Position = value;
					if (HeightLock)
					{
						m_cSituatedData.Position.Z = cOldPos.Z;
					}

					if (InstancePositionChanged != null)
						InstancePositionChanged(this, new PositionChangedEventArgs(cOldPos, m_cSituatedData.Position, false));
					if (StaticPositionChanged != null)
						StaticPositionChanged(this, new PositionChangedEventArgs(cOldPos, m_cSituatedData.Position, false));
				}
			}
		}
		
		[System.ComponentModel.ReadOnly(true)]
		public RHQuaternion Orientation
		{
			get { return m_cSituatedData.Orientation; }
			set
			{
				// The old value is kept so both handlers receive it alongside the new one; no lock
				// is checked here.
				RHQuaternion cOldOri			= m_cSituatedData.Orientation;
				m_cSituatedData.Orientation		= value;

				if (InstanceOrientationChanged != null)
					InstanceOrientationChanged(this, new OrientationChangedEventArgs(cOldOri, m_cSituatedData.Orientation));
				if (StaticOrientationChanged != null)
					StaticOrientationChanged(this, new OrientationChangedEventArgs(cOldOri, m_cSituatedData.Orientation));
			}
		}
		
		[OEILocalization.OEIDescription( typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Heading")]
		public float Heading
		{
			// Reads the rotation as an axis and angle and returns degrees, negating the angle when
			// the axis points down so a turn is always reported as a signed rotation about +Z.
			get
			{
				System.Numerics.Vector3 cAxis	= System.Numerics.Vector3.Zero;
				float fAngle					= 0f;
				RHQuaternion.ToAxisAngle(m_cSituatedData.Orientation, ref cAxis, ref fAngle);
				// For example axis (0,0,-1) with angle 1.5708 gives -1.5708, which returns -90.
				if (cAxis.Z < 0f)
					fAngle						= -fAngle;
				return fAngle * (180f / (float)Math.PI);
			}
			set
			{
				// Builds a rotation about +Z from degrees, e.g. 90 becomes 1.5708 radians; going
				// through Orientation makes the orientation handlers fire.
				Orientation = RHQuaternion.RotationAxis(new System.Numerics.Vector3(0, 0, 1), value * (float)(Math.PI / 180f));					
			}
		}
		#endregion
		#region INWN2InstanceEvents
		/// <summary>
		/// Event that fires when the an instance position changes.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public PositionChangedHandler InstancePositionChanged
		{
			get { return m_cPositionChanged; }
			set { m_cPositionChanged = value; }
		}

		/// <summary>
		/// Event that fires when the an instance orientation changes.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public OrientationChangedHandler InstanceOrientationChanged
		{
			get { return m_cOrientationChanged; }
			set { m_cOrientationChanged = value; }
		}

		/// <summary>
		/// Event that fires when the an instance lock position changes.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public LockPropertiesChangedHandler InstanceLockPropertiesChanged
		{
			get { return m_cLockPropertiesChanged; }
			set { m_cLockPropertiesChanged = value; }
		}

		#endregion

        #region INWN2StaticInstanceEvents
        [System.ComponentModel.Browsable(false)]
        public PositionChangedHandler StaticPositionChangedHandler
        {
            // Gets or replaces the static handler, so assigning here changes it for every trigger
            // instance, not just this one.
            get { return StaticPositionChanged; }
            set { StaticPositionChanged = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public OrientationChangedHandler StaticOrientationChangedHandler
        {
            get { return StaticOrientationChanged; }
            set { StaticOrientationChanged = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public LockPropertiesChangedHandler StaticLockPropertiesChangedHandler
        {
            get { return StaticLockPropertiesChanged; }
            set { StaticLockPropertiesChanged = value; }
        }

        #endregion

        #region INWN2Instance

        [System.ComponentModel.Browsable(false)]
		public NWN2Group Group
		{
			get { return m_cGroup; }
			set { m_cGroup = value; }
		}

		[System.ComponentModel.Browsable(false)]
	    public string VersionControlName
	    {
	        // Returns the Name inherited from the template.
	        get { return Name; }
	    }

        #endregion

		#region INWN2Collider 
		[System.ComponentModel.Browsable(false)]
		public Vector3Collection Geometry
		{
			get { return m_cGeometry; }
			set { m_cGeometry = value; }
		}
		#endregion



		#region NWN2TemplateData Methods
		/// <summary>
		/// Gets the differences that this trigger has from its blueprint, in the form of an ArrayList of NWN2TemplateDifference
		/// </summary>
		public ArrayList GetDifferencesFromBlueprint(INWN2Blueprint cBlueprint)
		{
			// A new list is returned each call, and it stays empty when the blueprint is not a
			// trigger blueprint.
			ArrayList cResult = new ArrayList();
			
			NWN2TriggerBlueprint cBlueprintTrigger = cBlueprint as NWN2TriggerBlueprint;

			if (cBlueprintTrigger == null)
			{
				return cResult;
			}
	
			//Use reflection to deep check member differences of the triggerData
			CommonUtils.ReflectionPropertyEquals( m_cTriggerData, cBlueprintTrigger.m_cTriggerData, ref cResult );
			CommonUtils.ReflectionPropertyEquals( m_cObjectData, cBlueprintTrigger.m_cObjectData, ref cResult );
			return cResult;
		}
		/// <summary>
		/// All NWN2Instances have this function, to update their position 
		/// </summary>
		/// <param name="cPosition">this is the new position for the instance</param>
		public void SyncPosition(System.Numerics.Vector3 cPosition)
		{
			// Writes the position directly, so neither lock is checked and no handler fires.
			m_cSituatedData.Position = cPosition;
		}

		public ResourceEntryCollection GetResourcesToExport()
		{
			// Collects into a new collection the resources the base template reports; this class
			// adds none of its own.
			ResourceEntryCollection cResources = new ResourceEntryCollection();
			cResources.Merge(base.GetResourcesToExport());
			return cResources;
		}
	    public ResourceEntryCollection GetResourcesToVersionControl()
	    {
	        // Version control uses exactly the export set.
	        return GetResourcesToExport();
	    }

        public ResourceEntryCollection GetResourceDependencies()
        {
			ResourceEntryCollection cResources = new ResourceEntryCollection();
			// Returns a new collection with the base template's dependencies and nothing added
			// here.
			cResources.Merge(base.GetResourceDependencies());
            return cResources;
        }
		#endregion

		#region GFF Serialization

		public override void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// Base template fields are written first, then the instance fields, then the position
			// and lock fields added here.
			base.SaveEverythingIntoGFFStruct(cStruct, bIsBlueprint);
			m_cInstanceData.SaveEverythingIntoGFFStruct(cStruct, bIsBlueprint);

			cStruct.Fields.Add(GFFField.CreateGFFField("XPosition", m_cSituatedData.Position.X));
			cStruct.Fields.Add(GFFField.CreateGFFField("YPosition", m_cSituatedData.Position.Y));
			cStruct.Fields.Add(GFFField.CreateGFFField("ZPosition", m_cSituatedData.Position.Z));
			// Orientation is always written as three zeros, whatever Orientation holds in memory.
			cStruct.Fields.Add(GFFField.CreateGFFField("XOrientation", 0.0f));			//No orientation for trigger instances
			cStruct.Fields.Add(GFFField.CreateGFFField("YOrientation", 0.0f));
			cStruct.Fields.Add(GFFField.CreateGFFField("ZOrientation", 0.0f));

			// Each lock flag is stored as a byte, 1 for true and 0 for false.
			cStruct.Fields.Add(GFFField.CreateGFFField("HeightLock", (byte)(HeightLock ? 1 : 0)));
			cStruct.Fields.Add(GFFField.CreateGFFField("PositionLock", (byte)(PositionLock ? 1 : 0)));
			cStruct.Fields.Add(GFFField.CreateGFFField("Stackable", (byte)(Stackable ? 1 : 0)));

			GFFList cGeo = new GFFList();
			foreach (System.Numerics.Vector3 cPoint in m_cGeometry)
			{
				// Each point becomes its own struct with PointX, PointY and PointZ and is tagged
				// as a trigger point; with no points an empty list is still written.
				GFFStruct cPointStruct  = GFFStruct.SaveVector3(cPoint, "PointX", "PointY", "PointZ");
				cPointStruct.StructType = (uint)StructTypes.TriggerPoint;
				cGeo.StructList.Add(cPointStruct);
			}
			cStruct.Fields.Add(GFFField.CreateGFFField("Geometry", cGeo));
		}

		public override void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// Load follows the same order as save, with the instance data given this object's
			// ResourceType.
			base.LoadEverythingFromGFFStruct(cStruct, bIsBlueprint);
			m_cInstanceData.LoadEverythingFromGFFStruct(cStruct, bIsBlueprint, ResourceType);
			m_cSituatedData.LoadFromGFFStruct(cStruct, bIsBlueprint, "XPosition", "YPosition", "ZPosition", false);
			// Orientation is reset to identity through the property rather than read from the
			// struct, which fires the orientation handlers if any are attached.
			Orientation = RHQuaternion.Identity;

			// Clearing first keeps points from a previous load from mixing with the new list.
			m_cGeometry.Clear();
			foreach (GFFStruct cPointStruct in cStruct.GetListSafe("Geometry").StructList)
			{
				m_cGeometry.Add(GFFStruct.GetVector3(cPointStruct, "PointX", "PointY", "PointZ"));
			}
			
			// The whole source struct is kept only when the shared UseDebugStruct switch is on.
			if (NWN2InstanceData.UseDebugStruct)
			{
				m_cInstanceData.DebugStruct = cStruct;
			}
		}
		#endregion

		#region Object creation

		public static NWN2TriggerInstance CreateFromBlueprint(NWN2TriggerBlueprint cBlueprint)
		{
			// Template data is copied first, then the blueprint's resource and comment are
			// recorded as this instance's template and comment.
			NWN2TriggerInstance cInstance			= new NWN2TriggerInstance();
			cInstance.CopyFromTemplate(cBlueprint);
			cInstance.m_cInstanceData.Template		= cBlueprint.Resource;
			cInstance.m_cInstanceData.Comment		= cBlueprint.Comment;
			return cInstance;
		}

		public static NWN2TriggerBlueprint CreateBlueprintFromInstance(NWN2TriggerInstance cInstance, IResourceRepository cRepository, bool bNewName)
		{
			NWN2TriggerBlueprint cBlueprint		= new NWN2TriggerBlueprint();
			// The blueprint gets the instance's template data and comment, and TemplateResRef
			// keeps the instance's template ResRef.
			cBlueprint.CopyFromTemplate(cInstance);
			cBlueprint.Resource					= cInstance.Template;
			cBlueprint.Comment					= cInstance.Comment;
			cBlueprint.TemplateResRef			= cInstance.Template.ResRef;

			// With bNewName the repository supplies a temporary ResRef based on the template's;
			// otherwise the template's own ResRef is reused.
			OEIResRef cNewResRef				= bNewName ? cRepository.GetTempResRef(cInstance.Template.ResRef, cBlueprint.ResourceType) : cInstance.Template.ResRef;
			cBlueprint.Resource					= cRepository.CreateResource(cNewResRef, cBlueprint.ResourceType);

			GFFFile cBlueprintFile				= new GFFFile();
			// The GFF header file type comes from the blueprint's resource type, and the struct is
			// saved with bIsBlueprint true.
			cBlueprintFile.FileHeader.FileType	= ObleLorTypes.GetFileExtension(cBlueprint.ResourceType);
			cBlueprint.SaveEverythingIntoGFFStruct(cBlueprintFile.TopLevelStruct, true);
			// The stream is opened with true and the GFF written into it, after which the resource
			// is released and the blueprint returned.
			using (Stream cStream				= cBlueprint.Resource.GetStream(true))
			{
				cBlueprintFile.Save(cStream);
				cBlueprint.Resource.Release();
				return cBlueprint;
			}
		}
		#endregion
	}
	#endregion
}
