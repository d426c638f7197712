using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Numerics;

using OEILocalization;
using DaltaVex.TORMERENMath;
using DaltaVex.Utils;
using DaltaVex.IO;
using DaltaVex.IO.GFF;

using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.TypedCollections;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.Data;

namespace IxvaBex.NWN2.Groups
{
/// <summary>
/// A grouping for NWN2Instances.
/// </summary>
[Serializable()]
public class NWN2Group : INWN2SituatedInstance, INWN2Blueprint, INWN2Template, IOEISerializable, INWN2Exportable, INWN2Object, INWN2Group
{
	#region Properties
	[OEICategoryAttribute(typeof(IxvaBexResourceDummy),"Basics")]
	[OEIDescriptionAttribute(typeof(IxvaBexResourceDummy),"Description_NWN2Group_Comment")]
	public string Comment{ get{ return m_cBlueprintData.Comment; } set{ m_cBlueprintData.Comment = value; } }

	[OEICategoryAttribute(typeof(IxvaBexResourceDummy),"Basics")]
	[OEIDescriptionAttribute(typeof(IxvaBexResourceDummy),"IxvaBexResourceDummy_Blueprint_TemplateResRef")]
	public OEIResRef TemplateResRef{ get{ return m_cBlueprintData.TemplateResRef; } set{ m_cBlueprintData.TemplateResRef = value; } }

	/// <summary>
	/// This raises NWN2EnvironmentTemplate's classification event, not this class's own.
	/// </summary>
	[Browsable(false)]
	public IResourceEntry Resource{ get{ return m_cResource; } set { m_cResource = value; if (NWN2EnvironmentTemplate.ClassificationChanged != null) NWN2EnvironmentTemplate.ClassificationChanged(this, EventArgs.Empty); } }

	[OEICategoryAttribute(typeof(IxvaBexResourceDummy),"General")]
	[OEIDescriptionAttribute(typeof(IxvaBexResourceDummy),"IxvaBexResourceDummy_Blueprint_ResourceName")]
	public OEIResRef ResourceName{ get{ return m_cResource.ResRef; } set{ m_cResource.ResRef = value; if (NWN2EnvironmentTemplate.ClassificationChanged != null) NWN2EnvironmentTemplate.ClassificationChanged(this, EventArgs.Empty); } }

	[Browsable(false)]
	public NWN2BlueprintLocationType BlueprintLocation{ get{ return m_eBlueprintLocation; } set{ m_eBlueprintLocation = value; } }
	[Browsable(false)]
	public string VersionControlName{ get{ if (Resource != null) return Resource.FullName; return Name; } }

	[OEICategoryAttribute(typeof(IxvaBexResourceDummy),"Basics")]
	[OEIDescriptionAttribute(typeof(IxvaBexResourceDummy),"Description_NWN2Group_LocalizedName")]
	public OEIExoLocString LocalizedName{ get{ return m_cObjectData.LocalizedName; } set { m_cObjectData.LocalizedName = value; if (ClassificationChanged != null) ClassificationChanged(this, EventArgs.Empty); } }

	[OEICategoryAttribute(typeof(IxvaBexResourceDummy),"Basics")]
	[OEIDescriptionAttribute(typeof(IxvaBexResourceDummy),"Description_NWN2Group_LocalizedDescription")]
	public OEIExoLocString LocalizedDescription{ get{ return m_cObjectData.LocalizedDescription; } set{ m_cObjectData.LocalizedDescription = value; } }

	[Browsable(false)]
	public ushort ResourceType{ get{ return ObleLorTypes.GetResourceType("PFB"); } }

	[OEICategoryAttribute(typeof(IxvaBexResourceDummy),"Basics")]
	[OEIDescriptionAttribute(typeof(IxvaBexResourceDummy),"Description_NWN2Group_Tag")]
	public string Tag{ get{ return m_cObjectData.Tag; } set{ string cOldName = m_cObjectData.Tag; m_cObjectData.Tag = value; if (NameChanged != null) NameChanged(this, new NameChangedEventArgs(this, cOldName, value)); if (ClassificationChanged != null) ClassificationChanged(this, EventArgs.Empty); } }

	public static event DaltaVex.TORMERENMath.PositionChangedHandler  StaticPositionChanged;
	public static event DaltaVex.TORMERENMath.OrientationChangedHandler  StaticOrientationChanged;
	public static event LockPropertiesChangedHandler  StaticLockPropertiesChanged;

	/// <summary>
	/// Object data as a NWN2Objecttemplepayload (object data, not situated instance data.)
	/// </summary>
	[Browsable(false)]
	[OEICategoryAttribute(typeof(IxvaBexResourceDummy),"Scripts")]
	[NWN2ExportableProperty(NWN2ExportablePropertyType.Variables)]
	public NWN2ScriptVarTable Variables
	{
		get
		{
			return m_cObjectData.Variables;
		}

		set
		{
			m_cObjectData.Variables = value;
		}
	}

	[OEICategoryAttribute(typeof(IxvaBexResourceDummy),"Basics")]
	[OEIDescriptionAttribute(typeof(IxvaBexResourceDummy),"Description_NWN2Group_Classification")]
	public string Classification
	{
		get
		{
			return m_cObjectData.Classification;
		}

		set
		{
			m_cObjectData.Classification = value;
			if (ClassificationChanged != null)
				ClassificationChanged(this, EventArgs.Empty);
		}
	}

	public bool HeightLock
	{
		get
		{
			return m_cSituatedData.HeightLock;
		}

		set
		{
			m_cSituatedData.HeightLock = value;
			// Each lock setter reports all three flags, raising the instance handler first and
			// then the static one.
			if (InstanceLockPropertiesChanged != null)
				InstanceLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
			if (StaticLockPropertiesChanged != null)
				StaticLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
		}
	}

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
				InstanceLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
			if (StaticLockPropertiesChanged != null)
				StaticLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
		}
	}

	[Browsable(false)]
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
				InstanceLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
			if (StaticLockPropertiesChanged != null)
				StaticLockPropertiesChanged(this, m_cSituatedData.HeightLock, m_cSituatedData.PositionLock, m_cSituatedData.Stackable);
		}
	}

	/// <summary>
	/// Doesn't update the grid or renderer, which need to be updated separately for now.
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
			// Under PositionLock the new value is dropped and no event is raised.
			if (!PositionLock)
			{
				Vector3 cOldPosition = m_cSituatedData.Position;
				m_cSituatedData.Position = value;
				// HeightLock keeps the old Z while X and Y still move.
				if (HeightLock)
					m_cSituatedData.Position.Z = cOldPosition.Z;

				if (InstancePositionChanged != null)
					InstancePositionChanged(this, new PositionChangedEventArgs(cOldPosition, m_cSituatedData.Position, !HeightLock));
				if (StaticPositionChanged != null)
					StaticPositionChanged(this, new PositionChangedEventArgs(cOldPosition, m_cSituatedData.Position, !HeightLock));
			}
		}
	}

	/// <summary>
	/// Sets the new Position, but will not do snap to height operations.
	/// </summary>
	[TypeConverter(typeof(Vector3TypeConverter))]
	public Vector3Ser PositionNoSnap
	{
		get
		{
			return m_cSituatedData.Position;
		}

		set
		{
			if (!PositionLock)
			{
				Vector3 cOldPosition = m_cSituatedData.Position;
				m_cSituatedData.Position = value;
				if (HeightLock)
					m_cSituatedData.Position.Z = cOldPosition.Z;

				// This passes false as the last event argument, where Position passes !HeightLock.
				// That argument is the only difference between the two setters.
				if (InstancePositionChanged != null)
					InstancePositionChanged(this, new PositionChangedEventArgs(cOldPosition, m_cSituatedData.Position, false));
				if (StaticPositionChanged != null)
					StaticPositionChanged(this, new PositionChangedEventArgs(cOldPosition, m_cSituatedData.Position, false));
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

		// ReadOnly only affects the property grid. This setter checks no lock and always raises
		// both orientation events.
		set
		{
			RHQuaternion cOldOrientation = m_cSituatedData.Orientation;
			m_cSituatedData.Orientation = value;

			if (InstanceOrientationChanged != null)
				InstanceOrientationChanged(this, new OrientationChangedEventArgs(cOldOrientation, m_cSituatedData.Orientation));
			if (StaticOrientationChanged != null)
				StaticOrientationChanged(this, new OrientationChangedEventArgs(cOldOrientation, m_cSituatedData.Orientation));
		}
	}
	
	[Browsable(false)]
	public PositionChangedHandler  InstancePositionChanged{ get{ return m_cPositionChanged; } set{ m_cPositionChanged = value; } }
	[Browsable(false)]
	public OrientationChangedHandler  InstanceOrientationChanged{ get{ return m_cOrientationChanged; } set{ m_cOrientationChanged = value; } }
	[Browsable(false)]
	public LockPropertiesChangedHandler  InstanceLockPropertiesChanged{ get{ return m_cLockPropertiesChanged; } set{ m_cLockPropertiesChanged = value; } }

	/// <summary>
	/// These forward to the static events, so assigning one replaces the handlers for every group,
	/// not just this one.
	/// </summary>
	[Browsable(false)]
	public PositionChangedHandler  StaticPositionChangedHandler{ get{ return StaticPositionChanged; } set{ StaticPositionChanged = value; } }
	[Browsable(false)]
	public OrientationChangedHandler  StaticOrientationChangedHandler{ get{ return StaticOrientationChanged; } set{ StaticOrientationChanged = value; } }
	[Browsable(false)]
	public LockPropertiesChangedHandler  StaticLockPropertiesChangedHandler{ get{ return StaticLockPropertiesChanged; } set{ StaticLockPropertiesChanged = value; } }

	/// <summary>
	/// Gets/Sets the group if this situated instance is in one.
	/// </summary>
	public NWN2Group Group{ get{ return null; } set{ } }

	/// <summary>
	/// Gets if the object is of the group instance type.
	/// </summary>
	[Browsable(false)]
	public NWN2ObjectType ObjectType{ get { return NWN2ObjectType.Prefab; } }

	/// <summary>
	/// Gets/Sets the value that appears in the NWN2FileHeader for the Tag.  For some object types, particularly when the object hasn't be saved yet,
	/// it may be useful to look at something besides an actual GFF tag if it's not appropriate.
	/// </summary>
	[Browsable(false)]
	[OEICategoryAttribute(typeof(IxvaBexResourceDummy),"General")]
	public String Name{ get{ return m_cObjectData.Tag; } set{ m_cObjectData.Tag = value; } }

	[Browsable(false)]
	public NameChangedEventHandler NameChanged{ get{ return null; } set{ } }

	/// <summary>
	/// Is this object part of a group?
	/// </summary>
	[Browsable(false)]
	public Guid GroupID{ get{ return m_cGroupID; } set{ m_cGroupID = value; } }
	[Browsable(false)]
	public NWN2GameArea Area{ get{ return m_cArea; } set{ m_cArea = value; } }

	[Browsable(false)]
	public NWN2InstanceCollection GroupCollection{ get{ return m_cGroupedObjects; } }
	#endregion

	#region Member Variables
	public static EventHandler ClassificationChanged;

	internal NWN2ObjectTemplateData m_cObjectData = new NWN2ObjectTemplateData();
	NWN2SituatedInstanceData m_cSituatedData = new NWN2SituatedInstanceData();

	/// <summary>
	/// Handlers and the area are not serialized, so copies made by SerializationClone or by binary
	/// serialization come back without them.
	/// </summary>
	[NonSerialized()]
	private PositionChangedHandler m_cPositionChanged; //Event to notify the renderer, grid of a change.
	[NonSerialized()]
	private OrientationChangedHandler m_cOrientationChanged; //Event to notify the renderer, grid of a change.
	[NonSerialized()]
	private LockPropertiesChangedHandler m_cLockPropertiesChanged; //Event to notify the grid, renderer  of a change.

	private Guid m_cGroupID;
	[NonSerialized()]
	private NWN2GameArea m_cArea;
	private bool m_bUpdateAppearance = true;

	private NWN2InstanceCollection m_cGroupedObjects = new NWN2InstanceCollection();
	private List<Vector3> m_cGroupOffsets = new List<Vector3>();
	private IResourceEntry m_cResource = null;			// Where the group originally lived.
	NWN2BlueprintData		m_cBlueprintData = new NWN2BlueprintData();
	NWN2BlueprintLocationType	m_eBlueprintLocation;
	#endregion

	#region Constructors/Serialization
	/// <summary>
	/// Constructor.
	/// </summary>
	public NWN2Group()
	{
	}

	/// <summary>
	/// Constructor.
	/// </summary>
	public NWN2Group(GFFStruct cStruct)
	{
		this.LoadEverythingFromGFFStruct(cStruct, true);
	}

	/// <summary>
	/// Serialize the object to our resource entry.
	/// </summary>
	public void OEISerialize()
	{
		// A failure, including one from a null Resource, is shown in a message box, as the other
		// blueprints do.
		try
		{
			using( System.IO.Stream cStream = this.Resource.GetStream(/*bCanWrite*/true) )
			{
				this.OEISerialize(cStream);
				// Release is called while the stream is still open inside the using block.
				this.Resource.Release();
			}

		}
		catch( Exception e )
		{
			System.Windows.Forms.MessageBox.Show(e.ToString());
		}
	}

	/// <summary>
	/// Serialize the object to a stream.
	/// </summary>
	public void OEISerialize(Stream cStream)
	{
		string sExtension = ObleLorTypes.GetFileExtension(ResourceType);
		GFFFile cFile = new GFFFile();

		cFile.FileHeader.FileType = sExtension;
		this.SaveEverythingIntoGFFStruct(cFile.TopLevelStruct, true);

		cFile.Save(cStream);
	}

	/// <summary>
	/// Serialize the object to disk.
	/// </summary>
	public void OEISerialize(string sFilename)
	{
		using (FileStream cStream = CommonUtils.CreateWriteStreamOverwriteReadOnly(sFilename, FileMode.Create, System.IO.FileAccess.Write, FileShare.None))
			OEISerialize(cStream);
	}

	/// <summary>
	/// Unserialize the object from a stream.
	/// </summary>
	public void OEIUnserialize(Stream cStream)
	{
		GFFFile cFile = new GFFFile(cStream);
		LoadEverythingFromGFFStruct(cFile.TopLevelStruct, true);
	}

	/// <summary>
	/// Unserialize the object from disk.
	/// </summary>
	public void OEIUnserialize(string sFilename)
	{
		using (FileStream cStream = new FileStream(sFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
			OEIUnserialize(cStream);
	}

	/// <summary>
	/// Gets a list of resource entries we want to export.
	/// </summary>
	public ResourceEntryCollection GetResourcesToExport()
	{
		ResourceEntryCollection cCollection = new ResourceEntryCollection();

		cCollection.Add(Resource);

		return cCollection;
	}

	public ResourceEntryCollection GetResourcesToVersionControl()
	{
		return GetResourcesToExport();
	}

	/// <summary>
	/// Gets a list of resource entries we depend on.
	/// </summary>
	public ResourceEntryCollection GetResourceDependencies()
	{
		ResourceEntryCollection cCollection = new ResourceEntryCollection();

		return cCollection;
	}

	/// <summary>
	/// Save the object to GFF
	/// </summary>
	public void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
	{
		m_cBlueprintData.SaveEverythingIntoGFFStruct(cStruct, true);

		m_cObjectData.SaveIntoGFFStruct(cStruct, /*IncludeVariables*/true, "LocName");

		//Group List
		GFFList cGroupList = new GFFList();
		foreach (INWN2Instance cObject in GroupCollection)
		{
			GFFStruct cEntryStruct = new GFFStruct();
			// The type tag is written before the member's own fields so the loader can pick which
			// class to construct.
			cEntryStruct.Fields.Add(GFFField.CreateGFFField("ObjectType", (int)cObject.ObjectType));
			cObject.SaveEverythingIntoGFFStruct(cEntryStruct, false);
			cGroupList.StructList.Add(cEntryStruct);
		}
		cStruct.Fields.Add(GFFField.CreateGFFField("GroupList", cGroupList));
	}

	/// <summary>
	/// Load the object from GFF
	/// </summary>
	public void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
	{
		m_cBlueprintData.LoadEverythingFromGFFStruct(cStruct, true);

		m_cObjectData.LoadFromGFFStruct(cStruct, /*IncludeVariables*/true, ObleLorTypes.GetResourceType("PFB"), "LocName");

		System.Type[] aInstanceTypes = new System.Type[] {	typeof(NWN2CreatureInstance),
															typeof(NWN2DoorInstance),
															typeof(NWN2EncounterInstance),
															typeof(NWN2ItemInstance),
															typeof(NWN2PlaceableInstance),
															typeof(NWN2SoundInstance),
															typeof(NWN2StaticCameraInstance),
															typeof(NWN2StoreInstance),
															typeof(NWN2TriggerInstance),
															typeof(NWN2WaypointInstance),
															typeof(NWN2EnvironmentInstance),
															typeof(NWN2TreeInstance),
															typeof(NWN2LightInstance),
															typeof(NWN2PlacedEffectInstance)	};

		// Members already in the group are kept, and loaded ones are added to them. Without a
		// GroupList nothing is added.
		if( !cStruct.Contains("GroupList") )
			return;
		//Group List
		GFFList cGroupList = cStruct["GroupList"].Value as GFFList;

		foreach (GFFStruct cEntryStruct in cGroupList.StructList)
		{
			NWN2ObjectType eType = (NWN2ObjectType)cEntryStruct.GetIntSafe("ObjectType",0);
			INWN2Instance cObject=null;
			// The array position must equal the NWN2ObjectType value, because the saved
			// "ObjectType" field is that enum cast to int. A type listed out of step builds the
			// wrong kind of object, and a value outside the array throws IndexOutOfRangeException.
			// A missing field reads as 0, the first entry.
			cObject = aInstanceTypes[(int)eType].GetConstructor(System.Type.EmptyTypes).Invoke(null) as INWN2Instance;
			if (cObject != null)
			{
				cObject.LoadEverythingFromGFFStruct(cEntryStruct, false);
				// Each add re-sorts by height and recomputes the centre and every offset.
				AddObjectToGroup(cObject);
			}
		}
	}
	#endregion

	#region Methods
	/// <summary>
	/// Synchronize the position without actually moving the group.
	/// </summary>
	public void SyncPosition(Vector3  cPosition)
	{
		// This stores the position without lock checks and without raising events.
		Vector3 cOldPosition = m_cSituatedData.Position;
		m_cSituatedData.Position = cPosition;
	}

	/// <summary>
	/// Resets the group's position to the center of all the objects in the group that haven't been locked.
	/// </summary>
	public void RecalculateGroupPosition()
	{
		Vector3 cPosition = new Vector3(0.0f, 0.0f, 0.0f);
		float fMinZ = float.MaxValue;
		foreach (INWN2SituatedInstance cObject in GroupCollection)
		{
			fMinZ = Math.Min(fMinZ, cObject.Position.Z);
			cPosition = cPosition + cObject.Position;
		}
			
		// With an empty group the scale is 1/0, so X and Y come out NaN and Z stays float.MaxValue;
		// that centre is not stored (see below).
		cPosition *= (1.0f / (float)GroupCollection.Count);
		// X and Y are the average of the members, but Z is the lowest member's height, so the
		// group sits on its lowest object. For example, (0,0,2) and (4,2,6) give a centre of
		// (2,1,2) and offsets of (-2,-1,0) and (2,1,4).
		cPosition.Z = fMinZ;

		m_cGroupOffsets.Clear();
		foreach (INWN2SituatedInstance cObject in GroupCollection)
		{
			// m_cGroupOffsets runs parallel to m_cGroupedObjects by index. It is rebuilt in full
			// after every insert or remove so GetObjectGroupOffset can look up by the same index.
			m_cGroupOffsets.Add(cObject.Position - cPosition);
		}

		// Offsets are measured from the computed centre even when PositionLock drops this
		// assignment or HeightLock keeps the old Z. The setter raises the position events when it
		// does apply. A group left empty, by removing its last member or by loading ids that
		// resolve to nothing, keeps its position.
		if (GroupCollection.Count > 0)
			Position = cPosition;
	}

	/// <summary>
	/// Puts an object into the grouplist and sets the situated instance's Group property to this.
	/// </summary>
	public void AddObjectToGroup(INWN2Instance cInstance)
	{
		// Duplicates and non-situated instances are ignored, so the member list only ever holds
		// situated instances.
		if (m_cGroupedObjects.Contains(cInstance))
			return;
		if (!(cInstance is INWN2SituatedInstance))
			return;

		INWN2SituatedInstance cSitInstance = cInstance as INWN2SituatedInstance;

		int i = 0;
		//Insert objects according to lowest height first.
		foreach(INWN2SituatedInstance cGroupedInstance in m_cGroupedObjects)
		{
			// Strict less-than keeps the list in ascending Z, and an object at an equal height
			// goes after the ones already there.
			if (cSitInstance.Position.Z < cGroupedInstance.Position.Z)
				break;
			i++;
		}
		m_cGroupedObjects.Insert(i, cInstance);
		cSitInstance.Group = this;
		RecalculateGroupPosition();
	}

	/// <summary>
	/// Removes an object from the grouplist and sets the situated instance's Group property to null.
	/// </summary>
	public void RemoveObjectFromGroup(INWN2Instance cInstance)
	{
		m_cGroupedObjects.Remove(cInstance);

		if (cInstance is INWN2SituatedInstance)
			(cInstance as INWN2SituatedInstance).Group = null;

		RecalculateGroupPosition();
	}

	/// <summary>
	/// Returns the object's offset from the group's center.
	/// </summary>
	public Vector3  GetObjectGroupOffset(INWN2Instance cInstance)
	{
		int i = m_cGroupedObjects.IndexOf(cInstance);
		// IndexOf gives -1 for an object not in the group, and the list indexer then throws
		// ArgumentOutOfRangeException.
		return m_cGroupOffsets[i];
	}
	#endregion

	#region Static File I/O
	/// <summary>
	/// Save the group to GFF
	/// </summary>
	public void SaveIntoGFFStruct(GFFStruct cStruct)
	{
		m_cObjectData.SaveIntoGFFStruct(cStruct, /*IncludeVariables*/true, "LocName");

		//Group List
		GFFList cGroupList = new GFFList();
		foreach (INWN2Instance cObject in GroupCollection)
		{
			GFFStruct cEntryStruct = new GFFStruct();
			// This form stores only each member's 16-byte ObjectID. The members themselves must
			// already exist in the area that LoadFromGFFStruct is given.
			cEntryStruct.Fields.Add(GFFField.CreateGFFField("id", cObject.ObjectID.ToByteArray()));
			cGroupList.StructList.Add(cEntryStruct);
		}
		cStruct.Fields.Add(GFFField.CreateGFFField("GroupList", cGroupList));
	}

	/// <summary>
	/// Load the object from GFF
	/// </summary>
	public void LoadFromGFFStruct(GFFStruct cStruct, NWN2GameArea cArea)
	{
		m_cObjectData.LoadFromGFFStruct(cStruct, /*IncludeVariables*/true, ObleLorTypes.GetResourceType("PFB"), "LocName");

		//Group List
		GFFList cGroupList = cStruct.GetListSafe("GroupList");
		foreach (GFFStruct cEntryStruct in cGroupList.StructList)
		{
			byte[] cByteID = cEntryStruct.GetVoidDataSafe("id", null);
			// Guid(byte[]) needs exactly 16 bytes, so a missing or mis-sized id skips the entry
			// instead of throwing.
			if (cByteID == null || cByteID.Length != 16)
				continue;
			Guid cID = new Guid(cByteID);
			// Every instance collection in the area is searched. An id found in more than one is
			// still added once, because AddObjectToGroup ignores duplicates.
			foreach (NWN2InstanceCollection cInstanceCollection in cArea.AllInstances)
			{
				INWN2Instance cObject = cInstanceCollection[cID];
				if (cObject != null)
					AddObjectToGroup(cObject);
			}
		}
		// This runs even when no ids resolved; the empty group then keeps its position (see
		// RecalculateGroupPosition).
		RecalculateGroupPosition();
	}
	#endregion

	#region Blueprint GFF I/O
	/// <summary>
	/// Only the blueprint data is cloned, so the written file holds the source's blueprint fields
	/// with empty object data and no members.
	/// </summary>
	public static NWN2Group CreateFromBlueprint(NWN2Group cBlueprint, IResourceRepository cRepository, bool bNewName)
	{
		NWN2Group cNew = new NWN2Group();
		cNew.m_cBlueprintData = (NWN2BlueprintData)CommonUtils.SerializationClone(cBlueprint.m_cBlueprintData);

		// When bNewName is true the repository supplies a temporary name derived from the source's
		// name. Otherwise the source's ResRef is reused.
		OEIResRef cResRef = bNewName ? cRepository.GetTempResRef(cBlueprint.Resource.ResRef, cNew.ResourceType) : cBlueprint.Resource.ResRef;
   		// Setting Resource raises the classification event before the file is written.
   		cNew.Resource = cRepository.CreateResource(cResRef, cNew.ResourceType);

		GFFFile cFile = new GFFFile();
		cFile.FileHeader.FileType = ObleLorTypes.GetFileExtension(cNew.ResourceType);
		cNew.SaveEverythingIntoGFFStruct(cFile.TopLevelStruct, true);

		using (Stream cStream = cNew.Resource.GetStream(true))
		{
			cFile.Save(cStream);
			cNew.Resource.Release();
			return cNew;
		}
	}

	/// <summary>
	/// This follows the same steps as CreateFromBlueprint above, taking the source as an instance.
	/// </summary>
	public static NWN2Group CreateBlueprintFromInstance(NWN2Group cInstance, IResourceRepository cRepository, bool bNewName)
	{
		NWN2Group cNew = new NWN2Group();

		cNew.m_cBlueprintData = (NWN2BlueprintData)CommonUtils.SerializationClone(cInstance.m_cBlueprintData);

		OEIResRef cResRef = bNewName ? cRepository.GetTempResRef(cInstance.Resource.ResRef, cNew.ResourceType) : cInstance.Resource.ResRef;
   		cNew.Resource = cRepository.CreateResource(cResRef, cNew.ResourceType);

		GFFFile cFile = new GFFFile();
		cFile.FileHeader.FileType = ObleLorTypes.GetFileExtension(cNew.ResourceType);
		cNew.SaveEverythingIntoGFFStruct(cFile.TopLevelStruct, true);

		using (Stream cStream = cNew.Resource.GetStream(true))
		{
			cFile.Save(cStream);
			cNew.Resource.Release();
			return cNew;
		}
	}

	public static NWN2Group CreateFromBlueprint(NWN2Group  cBlueprint)
	{
		NWN2Group  cNew = new NWN2Group();
		cNew.CopyFromTemplate(cBlueprint);
		return cNew;
	}

	#endregion

	#region Template-like functions.
	public void CopyFromTemplate(INWN2Template  cTemplate)
	{
	}
	#endregion

	#region GroupAppearance
	/// <summary>
	/// The flag is a plain bool with no count, so an inner EndAppearanceUpdate turns updates back
	/// on for an outer caller too.
	/// </summary>
	public void BeginAppearanceUpdate()
	{
		m_bUpdateAppearance = false;
	}

	public void EndAppearanceUpdate()
	{
		m_bUpdateAppearance = true;
	}

	public bool CanUpdateAppearance()
	{
		return m_bUpdateAppearance;
	}
	#endregion
}

}
