/*
 * Represents a waypoint placed in an area, built from the template data of the base class plus two
 * owned parts: instance data (template reference, comment, area, object ID) and situated data
 * (position, orientation, lock flags). Changing position, orientation or a lock flag notifies both
 * this instance's handlers and static events shared by every waypoint instance. GFF saving and
 * loading run the base class first, then the instance part, then the position fields. Static
 * helpers turn a blueprint into an instance, and an instance back into a blueprint written to a
 * repository.
 */
using System;
using System.Collections;
using System.ComponentModel;

using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;
using DaltaVex.TORMERENMath;

using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Groups;

using Vector3 = System.Numerics.Vector3;

namespace IxvaBex.NWN2.Data.Instances
{
	[Serializable]
	public class NWN2WaypointInstance : NWN2WaypointTemplate, INWN2Instance, INWN2SituatedInstance, INWN2Exportable
	{
		/// <summary>
		/// These are static, so every waypoint instance raises the same subscriber list as well as
		/// its own handlers.
		/// </summary>
		public static event PositionChangedHandler StaticPositionChanged;
		public static event OrientationChangedHandler StaticOrientationChanged;
		public static event LockPropertiesChangedHandler StaticLockPropertiesChanged;

		#region Member Variables
		/// <summary>
		/// Owned parts that the instance properties delegate to; each instance creates its own.
		/// </summary>
		private NWN2InstanceData m_cInstanceData = new NWN2InstanceData();
		private NWN2SituatedInstanceData m_cSituatedData = new NWN2SituatedInstanceData();

		/// <summary>
		/// Per-instance handlers, exposed through the Instance... properties. Binary serialization
		/// excludes them, along with the group and the chain.
		/// </summary>
		[NonSerialized] private PositionChangedHandler m_cPositionChanged;
		[NonSerialized] private OrientationChangedHandler m_cOrientationChanged;
		[NonSerialized] private LockPropertiesChangedHandler m_cLockPropertiesChanged;

		[Browsable(false)]
		[NonSerialized] private NWN2Group m_cGroup;

		/// <summary>
		/// Matches text that ends in an underscore and one or more digits; group 1 captures
		/// everything before that underscore and group 3 the digits.
		/// </summary>
		public static System.Text.RegularExpressions.Regex ms_cWaypointSequenceRegex = new System.Text.RegularExpressions.Regex("(.*)(_)([0-9]+)$");
		[NonSerialized] private NWN2WaypointChain m_cChain;
		#endregion
		#region NWN2InstanceData Stuff
		[ResourceEntry( "UTW" )]
		[OEILocalization.OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Template")]
		public IResourceEntry Template
		{
			get { return m_cInstanceData.Template; }
			set { m_cInstanceData.Template = value; }
		}
		[OEILocalization.OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Comment")]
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
		public Guid ObjectID
		{
			get { return m_cInstanceData.ObjectID; }
			set { m_cInstanceData.ObjectID = value; }
		}
		#endregion

		#region INWN2SituationData Stuff
		[OEILocalization.OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_HeightLock")]
		public bool HeightLock
		{
			get { return m_cSituatedData.HeightLock; }
			// Each of the three lock setters passes the full current set of flags to both the
			// instance handler and the static handler, not just the flag that changed.
			set
			{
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
		[OEILocalization.OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_PositionLock")]
		public bool PositionLock
		{
			get { return m_cSituatedData.PositionLock; }
			set { 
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
		[Browsable(false)]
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
		[Browsable(false)]
		[TypeConverter(typeof(Vector3TypeConverter))]
		public Vector3Ser Position
		{
			get { return m_cSituatedData.Position; }
			set
			{
				// When PositionLock is set, the assignment is dropped and no event fires. With
				// HeightLock set only X and Y change: old (1, 2, 3) assigned (5, 6, 7) becomes (5,
				// 6, 3).
				if (!PositionLock)
				{
					Vector3 cOldPosition = (Vector3)m_cSituatedData.Position;

					m_cSituatedData.Position = value;
					if (HeightLock) m_cSituatedData.Position.Z = cOldPosition.Z;

					if (InstancePositionChanged != null)
					{
						// The event carries the old and new positions. The third argument is the
						// inverse of HeightLock here, whereas PositionNoSnap always passes false.
						InstancePositionChanged(this, new PositionChangedEventArgs(cOldPosition, (Vector3)m_cSituatedData.Position, !HeightLock));
					}
					if (StaticPositionChanged != null)
					{
						StaticPositionChanged(this, new PositionChangedEventArgs(cOldPosition, (Vector3)m_cSituatedData.Position, !HeightLock));
					}
				}
			}
		}
		[TypeConverter(typeof(Vector3TypeConverter))]
		[OEILocalization.OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_PositionNoSnap")]
		public Vector3Ser PositionNoSnap
		{
			// Uses the same storage and lock rules as Position and differs only in the last event
			// argument.
			get { return m_cSituatedData.Position; }
			set
			{
				if (!PositionLock)
				{
					Vector3 cOldPosition = (Vector3)m_cSituatedData.Position;

					m_cSituatedData.Position = value;
					if (HeightLock) m_cSituatedData.Position.Z = cOldPosition.Z;

					if (InstancePositionChanged != null)
					{
						InstancePositionChanged(this, new PositionChangedEventArgs(cOldPosition, (Vector3)m_cSituatedData.Position, false));
					}
					if (StaticPositionChanged != null)
					{
						StaticPositionChanged(this, new PositionChangedEventArgs(cOldPosition, (Vector3)m_cSituatedData.Position, false));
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
				// The old value is kept so the events can report both values; no lock applies to
				// orientation.
				RHQuaternion cOldOrientation = m_cSituatedData.Orientation;

				m_cSituatedData.Orientation = value;

				if (InstanceOrientationChanged != null)
				{
					InstanceOrientationChanged( this, new OrientationChangedEventArgs(cOldOrientation, m_cSituatedData.Orientation) );
				}
				if (StaticOrientationChanged != null)
				{
					StaticOrientationChanged(this, new OrientationChangedEventArgs(cOldOrientation, m_cSituatedData.Orientation));
				}
			}
		}
		[OEILocalization.OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Instances_Generic_Heading")]
		public float Heading
		{
			get
			{
				// Converts the rotation to an axis and an angle, then negates the angle when the
				// axis points down, so the result is signed around +Z: 90 degrees about -Z reads
				// as -90.
				Vector3 cAxis = Vector3.Zero;
				float fAngle = 0.0f;

				RHQuaternion.ToAxisAngle(m_cSituatedData.Orientation, ref cAxis, ref fAngle);

				if (cAxis.Z < 0)
				{
					fAngle = -fAngle;
				}

				return fAngle * CommonUtils.RadToDegMulitplier;
			}
			set
			{
				// Builds a rotation about +Z from degrees and assigns it through Orientation so
				// the orientation events fire.
				Orientation = RHQuaternion.RotationAxis(new Vector3(0, 0, 1), value * CommonUtils.DegToRadMultiplier);
			}
		}

		public void SyncPosition(System.Numerics.Vector3 cPosition)
		{
			// Writes the position directly, skipping the lock checks and raising no event.
			m_cSituatedData.Position = cPosition;
		}
		#endregion

		#region INWN2Instance Stuff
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
		[Browsable(false)]
		public PositionChangedHandler StaticPositionChangedHandler
		{
			// These setters replace the static events outright, which changes the subscribers for
			// every waypoint instance, not just this one.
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
			// The waypoint's name serves as its version-control identifier.
			get { return Name; }
		}
		#endregion
		#region Waypoint Instance Stuff
		public ArrayList GetDifferencesFromBlueprint(INWN2Blueprint cBlueprint)
		{
			// A blueprint of any other kind yields an empty list rather than null.
			ArrayList cDifferences = new ArrayList();

			NWN2WaypointBlueprint cWaypoint = cBlueprint as NWN2WaypointBlueprint;
			if (cWaypoint == null)
			{
				return cDifferences;
			}
			// Compares the waypoint data and then the object data property by property, appending
			// each mismatch to the same list.
			CommonUtils.ReflectionPropertyEquals(m_cWaypointData, cWaypoint.m_cWaypointData, ref cDifferences);
			CommonUtils.ReflectionPropertyEquals(m_cObjectData, cWaypoint.m_cObjectData, ref cDifferences);
			return cDifferences;
		}


		[Browsable(false)]
		public NWN2WaypointChain WaypointChain
		{
			get { return m_cChain; }
			set { m_cChain = value; }
		}
		#endregion


		#region INWN2Exportable Stuff
		public ResourceEntryCollection GetResourcesToExport()
		{
			// Starts from a fresh collection and merges the base class's resources into it.
			ResourceEntryCollection cResult = new ResourceEntryCollection();
			cResult.Merge(base.GetResourcesToExport());
			return cResult;
		}
		public ResourceEntryCollection GetResourcesToVersionControl()
		{
			return GetResourcesToExport();
		}

		public ResourceEntryCollection GetResourceDependencies()
		{
			ResourceEntryCollection cResult = new ResourceEntryCollection();
			cResult.Merge(base.GetResourceDependencies());
			return cResult;
		}
		#endregion

		#region Static Methods
		public static string GetWaypointSequenceName(string sTag)
		{
			// Only the text after the last underscore is tested, and it must parse as an int.
			// "WP_Guard_03" gives "WP_Guard", while "WP_", "Guard", "WP_A" and a digit run too
			// large for int all give null. A null tag throws.
			int iUnderscore = sTag.LastIndexOf('_');
			if (iUnderscore < 0 || iUnderscore == sTag.Length - 1) { return null; }

			string sPossibleNumber = sTag.Substring(iUnderscore + 1);
			int iValue = 0;
			if (!int.TryParse(sPossibleNumber, out iValue)) { return null; }

			return sTag.Substring(0, iUnderscore);
		}
		#endregion


		public override void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// Writes in this order: base template fields, instance fields, then the situated data
			// under the three position field names given here.
			base.SaveEverythingIntoGFFStruct(cStruct, bIsBlueprint);
			m_cInstanceData.SaveEverythingIntoGFFStruct(cStruct, bIsBlueprint);
			m_cSituatedData.SaveIntoGFFStruct(cStruct, bIsBlueprint, "XPosition", "YPosition", "ZPosition", false);
		}
		public override void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			base.LoadEverythingFromGFFStruct(cStruct, bIsBlueprint);
			m_cInstanceData.LoadEverythingFromGFFStruct( cStruct, bIsBlueprint, this.ResourceType );
			m_cSituatedData.LoadFromGFFStruct(cStruct, bIsBlueprint, "XPosition", "YPosition", "ZPosition", false);
			// With the flag on, the whole source struct is kept and exposed through DebugStruct.
			if (NWN2InstanceData.UseDebugStruct)
			{
				m_cInstanceData.DebugStruct = cStruct;
			}
		}


		#region Static Construction
		public static NWN2WaypointInstance CreateFromBlueprint(NWN2WaypointBlueprint cBlueprint)
		{
			NWN2WaypointInstance cResult = new NWN2WaypointInstance();

			cResult.CopyFromTemplate(cBlueprint);
			// The blueprint's own resource becomes the instance's Template, and the comment is
			// carried across.
			cResult.m_cInstanceData.Template = cBlueprint.Resource;
			cResult.m_cInstanceData.Comment = cBlueprint.Comment;

			return cResult;
		}
		public static NWN2WaypointBlueprint CreateBlueprintFromInstance(NWN2WaypointInstance cInstance, IResourceRepository cRepository, bool bNewName)
		{
			NWN2WaypointBlueprint cResult = new NWN2WaypointBlueprint();
			// Template must be set, since its ResRef is read below.
			cResult.CopyFromTemplate(cInstance);
			
			cResult.Resource = cInstance.Template;
			cResult.Comment = cInstance.Comment;
			cResult.TemplateResRef = cInstance.Template.ResRef;
			// With bNewName the repository supplies a temporary resref derived from the
			// template's; otherwise the blueprint reuses the template's resref. The Resource
			// copied from the template earlier is replaced by the newly created resource.
			OEIResRef cBlueprintResRef = ( bNewName ) ? cRepository.GetTempResRef(cInstance.Template.ResRef, cResult.ResourceType) : cInstance.Template.ResRef;
			cResult.Resource = cRepository.CreateResource( cBlueprintResRef, cResult.ResourceType );

			GFFFile cGFF = new GFFFile();
			// The header type comes from the resource type's file extension, and the fields are
			// saved in blueprint mode.
			cGFF.FileHeader.FileType = ObleLorTypes.GetFileExtension(cResult.ResourceType);
			cResult.SaveEverythingIntoGFFStruct(cGFF.TopLevelStruct, true);
			using (System.IO.Stream cStream = cResult.Resource.GetStream(true))
			{
				cGFF.Save(cStream);
				// The resource is released after the save, and the stream is disposed as the
				// return leaves the using block.
				cResult.Resource.Release();
				return cResult;
			}
		}
		#endregion
	}
}
