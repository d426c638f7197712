using System;
using System.Collections;
using System.ComponentModel;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.TORMERENMath;
using DaltaVex.Utils;
using OEILocalization;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Groups;
using Vector3 = System.Numerics.Vector3;

namespace IxvaBex.NWN2.Data.Instances
{
	/// <summary>
	/// Represents a tree instance.
	/// </summary>
	[Serializable]
	public class NWN2TreeInstance: NWN2TreeTemplate, INWN2Instance, INWN2SituatedInstance
	{
		/// <summary>
		/// These static events are shared by every tree instance. A change to any tree notifies all
		/// their subscribers.
		/// </summary>
		static public event PositionChangedHandler StaticPositionChanged;
		static public event OrientationChangedHandler StaticOrientationChanged;
		static public event LockPropertiesChangedHandler StaticLockPropertiesChanged;

		private NWN2InstanceData m_cInstanceData = new NWN2InstanceData();
		private NWN2SituatedInstanceData m_cSituatedData = new NWN2SituatedInstanceData();

		/// <summary>
		/// Handlers and the group are not serialized. After deserialization they are null until
		/// reassigned, and the null checks before each call allow for that.
		/// </summary>
		[NonSerialized()]
		private PositionChangedHandler m_cPositionChanged;

		[NonSerialized()]
		private OrientationChangedHandler m_cOrientationChanged;
		[NonSerialized()]
		private LockPropertiesChangedHandler m_cLockPropertiesChanged;

		[NonSerialized()]
		[Browsable(false)]
		private NWN2Group m_cGroup;

		#region INWN2Instance Members

		/// <summary>
		/// Gets and sets the template for this tree.
		/// </summary>
		[ResourceEntryAttribute("UTR")]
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

		/// <summary>
		/// Gets and sets user comments for this tree.
		/// </summary>
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Comment")]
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

		/// <summary>
		/// All of the dirty little data that I don't have a structure for.
		/// </summary>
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

		/// <summary>
		/// The area the tree is currently in.
		/// </summary>
		[Browsable(false)]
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

		/// <summary>
		/// The object id of this tree.
		/// </summary>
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

		/// <summary>
		/// Gets and sets whether or not this instance can move up and down.
		/// </summary>
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_HeightLock")]
		public bool HeightLock
		{
			get
			{
				return m_cSituatedData.HeightLock;
			}
			set
			{
				m_cSituatedData.HeightLock = value;

				// All three lock flags are reported on every change, so listeners need not know
				// which one changed.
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
		/// Gets and sets whether or not this instance can move at all.
		/// </summary>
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
		/// Gets and sets whether or not the object is stackable or actually a mass instance of objects
		/// </summary>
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
		/// Gets and sets the position of this tree.
		/// </summary>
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
				// Do not set anything if the position is locked.
				if (!PositionLock)
				{
					// The old position is captured before the assignment so that a height lock can
					// restore the old Z and listeners get both ends of the move. A position-locked
					// tree ignores the new value and raises no events.
					Vector3 vOldPos = (Vector3)m_cSituatedData.Position;
					m_cSituatedData.Position = value;

					// With a height lock, only X and Y take the new value. For example, moving
					// from (1,2,5) to (3,4,9) leaves the tree at (3,4,5).
					if (HeightLock)
					{
						m_cSituatedData.Position.Z = vOldPos.Z;
					}

					if (InstancePositionChanged != null)
					{
						// The third argument is the inverse of the height lock here.
						// PositionNoSnap passes false instead.
						InstancePositionChanged(this, new PositionChangedEventArgs(vOldPos, (Vector3)m_cSituatedData.Position, !HeightLock));
					}

					if (StaticPositionChanged != null)
					{
						StaticPositionChanged(this, new PositionChangedEventArgs(vOldPos, (Vector3)m_cSituatedData.Position, !HeightLock));
					}

					// The group position is recalculated only after the new position is stored and
					// all listeners have run.
					if (Group != null)
					{
						Group.RecalculateGroupPosition();
					}
				}
			}
		}

		/// <summary>
		/// Gets and sets the position of tree without snapping to the area.
		/// </summary>
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_PositionNoSnap")]
		[TypeConverter(typeof(Vector3TypeConverter))]
		public Vector3Ser PositionNoSnap
		{
			get
			{
				return m_cSituatedData.Position;
			}
			set
			{
				// Do not set anything if the position is locked.
				if (!PositionLock)
				{
					Vector3 vOldPos = (Vector3)m_cSituatedData.Position;
					m_cSituatedData.Position = value;

					if (HeightLock)
					{
						m_cSituatedData.Position.Z = vOldPos.Z;
					}

					if (InstancePositionChanged != null)
					{
						// Unlike Position, this always passes false as the last event argument.
						InstancePositionChanged(this, new PositionChangedEventArgs(vOldPos, (Vector3)m_cSituatedData.Position, false));
					}

					if (StaticPositionChanged != null)
					{
						StaticPositionChanged(this, new PositionChangedEventArgs(vOldPos, (Vector3)m_cSituatedData.Position, false));
					}

					if (Group != null)
					{
						Group.RecalculateGroupPosition();
					}
				}
			}
		}

		/// <summary>
		/// Gets the orientation of this tree.
		/// </summary>
		[ReadOnly(true)]
		public RHQuaternion Orientation
		{
			get
			{
				return m_cSituatedData.Orientation;
			}
			// The value is discarded, so the orientation stays whatever was loaded or copied from
			// the template.
			set
			{
				// Orientation cannot be set by users.
			}
		}

		/// <summary>
		/// The method to invoke when this instances position changes.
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

		/// <summary>
		/// The method to invoke when this instances orientation changes.
		/// </summary>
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

		/// <summary>
		/// The method to invoke when lock properties change.
		/// </summary>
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
		/// The method to invoke when this instances position changes.
		/// </summary>
		[Browsable(false)]
		public PositionChangedHandler StaticPositionChangedHandler
		{
			get
			{
				return StaticPositionChanged;
			}
			set
			{
				// Assigning here replaces the whole static delegate for all tree instances, not
				// only this one.
				StaticPositionChanged = value;
			}
		}

		/// <summary>
		/// The method to invoke when this instances orientation changes.
		/// </summary>
		[Browsable(false)]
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

		/// <summary>
		/// The method to invoke when lock properties change.
		/// </summary>
		[Browsable(false)]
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

		/// <summary>
		/// Get and set the group object for this instance.
		/// </summary>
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

		[Browsable(false)]
		public string VersionControlName
		{
			get
			{
				return Name;
			}
		}

		/// <summary>
		/// A blueprint that is not a tree blueprint yields an empty list, the same as one with no
		/// differences. Only tree and object data are compared. Template, comment, position and
		/// locks are not.
		/// </summary>
		public ArrayList GetDifferencesFromBlueprint(INWN2Blueprint cBlueprint)
		{
			ArrayList aDifferences = new ArrayList();

			NWN2TreeBlueprint cTreeBlueprint = cBlueprint as NWN2TreeBlueprint;

			if (cTreeBlueprint == null)
			{
				return aDifferences;
			}

			CommonUtils.ReflectionPropertyEquals(m_cTreeData, cTreeBlueprint.m_cTreeData, ref aDifferences);
			CommonUtils.ReflectionPropertyEquals(m_cObjectData, cTreeBlueprint.m_cObjectData, ref aDifferences);

			return aDifferences;
		}

		public void SyncPosition(Vector3 cPosition)
		{
			// This writes the field directly. It ignores both locks, raises no position events and
			// leaves the group position unchanged.
			m_cSituatedData.Position = (Vector3Ser)cPosition;
		}

		#endregion



		#region INWN2Exportable Members

		/// <summary>
		/// Gets the resources that belong within the module.
		/// </summary>
		/// <returns>A resource entry collection.</returns>
		public ResourceEntryCollection GetResourcesToExport()
		{
			// A new collection is returned each call, so callers may change it without touching
			// the base data.
			ResourceEntryCollection cResourceCollection = new ResourceEntryCollection();
			cResourceCollection.Merge(base.GetResourcesToExport());
			return cResourceCollection;
		}

		public ResourceEntryCollection GetResourcesToVersionControl()
		{
			return GetResourcesToExport();
		}

		/// <summary>
		/// Gets the resource this tree depends on
		/// </summary>
		/// <returns>A resource entry collection.</returns>
		public ResourceEntryCollection GetResourceDependencies()
		{
			ResourceEntryCollection cResourceCollection = new ResourceEntryCollection();
			cResourceCollection.Merge(base.GetResourceDependencies());
			return cResourceCollection;
		}

		#endregion



		#region INWN2Template Members

		/// <summary>
		/// Saves this instance into the passed in gff structure.
		/// </summary>
		/// <param name="cStruct">The structure to write to.</param>
		public override void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			base.SaveEverythingIntoGFFStruct(cStruct, bIsBlueprint);

			m_cInstanceData.SaveEverythingIntoGFFStruct(cStruct, bIsBlueprint);

			// Save out the situated instance data.
			GFFStruct cPosition = GFFStruct.SaveVector3((Vector3)m_cSituatedData.Position, "x", "y", "z");
			cStruct.Fields.Add(GFFField.CreateGFFField("Position", cPosition));

			// Booleans are stored as bytes, 1 for true and 0 for false.
			cStruct.Fields.Add(GFFField.CreateGFFField("HeightLock", (byte)(HeightLock ? 1 : 0)));
			cStruct.Fields.Add(GFFField.CreateGFFField("PositionLock", (byte)(PositionLock ? 1 : 0)));
			cStruct.Fields.Add(GFFField.CreateGFFField("Stackable", (byte)(Stackable ? 1 : 0)));
		}

		/// <summary>
		/// Loads all of the data in this instance from the passed in gff structure.
		/// </summary>
		/// <param name="cStruct">The structure to read from.</param>
		public override void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			base.LoadEverythingFromGFFStruct(cStruct, bIsBlueprint);

			// Load all of the Instance data.
			m_cInstanceData.LoadEverythingFromGFFStruct(cStruct, bIsBlueprint, ResourceType);

			// When enabled, the whole loaded struct is kept, not just the fields this class reads.
			if (NWN2InstanceData.UseDebugStruct)
			{
				m_cInstanceData.DebugStruct = cStruct;
			}

			// Position is written to the field rather than through the property. It loads even
			// when the saved data is position-locked, and no position events fire.
			GFFStruct cPosition = cStruct.GetStructSafe("Position");
			m_cSituatedData.Position = (Vector3Ser)GFFStruct.GetVector3(cPosition, "x", "y", "z");

			// Only a stored byte of exactly 1 counts as true, and a missing field reads as 0, or
			// false. These go through the property setters, so both lock events fire three times
			// during a load.
			HeightLock = (cStruct.GetByteSafe("HeightLock", 0) == 1);
			PositionLock = (cStruct.GetByteSafe("PositionLock", 0) == 1);
			Stackable = (cStruct.GetByteSafe("Stackable", 0) == 1);
		}

		#endregion

		#region Type Methods

		/// <summary>
		/// Creates a tree instance from a blueprint instance.
		/// </summary>
		/// <param name="cBlueprint">The blueprint to create an instance from.</param>
		/// <returns>The NWN2TreeInstance created.</returns>
		static public NWN2TreeInstance CreateFromBlueprint(NWN2TreeBlueprint cBlueprint)
		{
			NWN2TreeInstance cInstance = new NWN2TreeInstance();

			cInstance.CopyFromTemplate(cBlueprint);

			// The new instance refers back to the blueprint's resource as its template.
			cInstance.m_cInstanceData.Template = cBlueprint.Resource;
			cInstance.m_cInstanceData.Comment = cBlueprint.Comment;

			return cInstance;
		}

		/// <summary>
		///  Creates a blueprint from an instance.
		/// </summary>
		/// <param name="cInstance">The instance to copy to the blueprint.</param>
		/// <param name="cRepository">The respository for the new blueprint.</param>
		/// <param name="bNewName">Whether or not the blueprint needs a new name.</param>
		/// <returns>The NWN2TreeBlueprint created.</returns>
		static public NWN2TreeBlueprint CreateBlueprintFromInstance(NWN2TreeInstance cInstance, IResourceRepository cRepository, bool bNewName)
		{
			NWN2TreeBlueprint cBlueprint = new NWN2TreeBlueprint();
			
			cBlueprint.CopyFromTemplate(cInstance);

			// Set information that is valid for blueprints only.
			cBlueprint.Resource = cInstance.Template;
			cBlueprint.Comment = cInstance.Comment;

			// Set resfiles to new res resource resfile(s).
			cBlueprint.TemplateResRef = cInstance.Template.ResRef;
			OEIResRef cNewResRef;

			if (bNewName)
			{
				// A new resource needs to be added to the module that permanently stores the blueprint.
				cNewResRef = cRepository.GetTempResRef(cInstance.Template.ResRef, cBlueprint.ResourceType);
			}
			else
			{
				// Resource already exists inside the module.  Saving the resource is all thats required.
				cNewResRef = cInstance.Template.ResRef;
			}

			// The resource is created before the GFF is saved, because the stream below comes from
			// it.
			cBlueprint.Resource = cRepository.CreateResource(cNewResRef, cBlueprint.ResourceType);
			GFFFile cGFF = new GFFFile();
			cGFF.FileHeader.FileType = ObleLorTypes.GetFileExtension(cBlueprint.ResourceType);
			// The blueprint is saved with the blueprint flag set, so the base data and instance
			// data are written in blueprint form.
			cBlueprint.SaveEverythingIntoGFFStruct(cGFF.TopLevelStruct, true);

			// Using resource helper methods to save the GFF file to cutom repository.
			using (System.IO.Stream cStream = cBlueprint.Resource.GetStream(true))
			{
				cGFF.Save(cStream);

				// Release resource entry (since the IBrowserControl does no know when a GFF file is being
				// loaded, it prevents caching and forces a reload if the another call to .GetStream is ever
				// made on this resource entry).

				cBlueprint.Resource.Release();

				// Returning inside the using block still disposes the stream after the save and
				// release.
				return cBlueprint;
			}
		}

		#endregion
	}
}
