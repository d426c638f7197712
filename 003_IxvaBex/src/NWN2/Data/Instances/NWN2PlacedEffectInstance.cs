/*
 * Holds one placed-effect object in an area: the template fields it inherits, plus instance data
 * (template link, comment, area, ID) and situated data (position, orientation, locks), each kept
 * in its own helper object. Changing a lock, the position or the orientation calls a per-object
 * handler and then a class-wide static handler, passing old and new values. Saving and loading
 * write and read a GFF struct in layers: base template fields first, then instance data, then
 * position, orientation and lock bytes. Static factories copy fields from a blueprint into a new
 * instance, or build a blueprint from an instance and write it to a repository resource as a GFF
 * file.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Numerics;

using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;
using DaltaVex.TORMERENMath;
using OEILocalization;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Templates;


namespace IxvaBex.NWN2.Data.Instances
{
	/// <summary>
	///  A Placed Effect instance
	/// </summary>
	[Serializable]
	public class NWN2PlacedEffectInstance : IxvaBex.NWN2.Data.Templates.NWN2PlacedEffectTemplate, INWN2Instance, IxvaBex.NWN2.Data.Templates.INWN2Template, INWN2SituatedInstance, INWN2Exportable
	{
		/// <summary>
		/// Both helper objects are created by their field initializers, so a bare construction
		/// already has empty instance and situated data that the load or factory methods fill in.
		/// </summary>
		public NWN2PlacedEffectInstance() {}

		/// <summary>
		/// Holds template link, comment, debug struct, area and object ID; the INWN2Instance
		/// properties below only forward to it.
		/// </summary>
		private NWN2InstanceData                	m_cInstanceData	= new NWN2InstanceData();
		/// <summary>
		/// Holds position, orientation and the three lock flags that the situated properties below
		/// read and write.
		/// </summary>
		private NWN2SituatedInstanceData m_cSituatedData	= new NWN2SituatedInstanceData();

		#region INWN2Instance Members

		/// <summary>
		/// Reading and writing go straight to the instance data; no handler fires when the template
		/// changes.
		/// </summary>
		[ResourceEntry( "UPE" )]
		[OEIDescriptionAttribute( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Instances_Generic_Template" )]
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
		[OEIDescriptionAttribute( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Instances_Generic_Comment" )]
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
		/// Only filled by loading when NWN2InstanceData.UseDebugStruct is set, and then it refers
		/// to the whole struct that was loaded.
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
		#endregion

		#region INWN2SituatedInstance Members

		/// <summary>
		/// Every set calls both lock handlers, even if the value did not change, and passes all
		/// three current flags rather than just the one that changed.
		/// </summary>
		[OEIDescriptionAttribute( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Instances_Generic_HeightLock" )]
		public bool HeightLock
		{
			get { return m_cSituatedData.HeightLock; }
			set
			{
				m_cSituatedData.HeightLock	= value;

				// The per-object handler runs first and the static handler second, so per-object
				// listeners see the change before class-wide ones.
				if ( null != InstanceLockPropertiesChanged )
				{
					InstanceLockPropertiesChanged( this,
						m_cSituatedData.HeightLock,
						m_cSituatedData.PositionLock,
						m_cSituatedData.Stackable );
				}

				if ( null != StaticLockPropertiesChanged )
				{
					StaticLockPropertiesChanged( this,
						m_cSituatedData.HeightLock,
						m_cSituatedData.PositionLock,
						m_cSituatedData.Stackable );
				}
			}
		}
		/// <summary>
		/// While this is true the Position and PositionNoSnap setters ignore new values silently,
		/// but SyncPosition and loading still change the position.
		/// </summary>
		[OEIDescriptionAttribute( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Instances_Generic_PositionLock" )]
		public bool PositionLock
		{
			get { return m_cSituatedData.PositionLock; }
			set
			{
				m_cSituatedData.PositionLock = value;

				if ( null != InstanceLockPropertiesChanged )
				{
					InstanceLockPropertiesChanged( this,
						m_cSituatedData.HeightLock,
						m_cSituatedData.PositionLock,
						m_cSituatedData.Stackable );
				}

				if ( null != StaticLockPropertiesChanged )
				{
					StaticLockPropertiesChanged( this,
						m_cSituatedData.HeightLock,
						m_cSituatedData.PositionLock,
						m_cSituatedData.Stackable );
				}
			}
		}
		/// <summary>
		/// Not written by SaveEverythingIntoGFFStruct, so it keeps its default after a save and
		/// load cycle.
		/// </summary>
		[Browsable(false)]
		public bool Stackable
		{
			get { return m_cSituatedData.Stackable; }
			set
			{
				m_cSituatedData.Stackable	= value;

				if ( null != InstanceLockPropertiesChanged )
				{
					InstanceLockPropertiesChanged( this,
						m_cSituatedData.HeightLock,
						m_cSituatedData.PositionLock,
						m_cSituatedData.Stackable );
				}

				if ( null != StaticLockPropertiesChanged )
				{
					StaticLockPropertiesChanged( this,
						m_cSituatedData.HeightLock,
						m_cSituatedData.PositionLock,
						m_cSituatedData.Stackable );
				}
			}
		}
		/// <summary>
		/// Worked case: old (1,2,3), new value (4,5,6) with HeightLock on gives stored (4,5,3), and
		/// the event gets (1,2,3) and (4,5,3) with its flag false.
		/// </summary>
		[Browsable(false)]
		[TypeConverter(typeof(Vector3TypeConverter))]
		public Vector3Ser Position
		{
			get { return m_cSituatedData.Position; }
			set
			{
				// A locked object returns without any change and without calling a handler.
				if ( false == this.PositionLock )
				{
					Vector3 cOldPosition		= m_cSituatedData.Position;
					m_cSituatedData.Position	= value;
					// Only Z is put back, so X and Y still move while the height stays the same.
					if ( this.HeightLock )
					{
						m_cSituatedData.Position.Z	= cOldPosition.Z;
					}

					if ( null != InstancePositionChanged )
					{
						InstancePositionChanged( this, new PositionChangedEventArgs( cOldPosition, m_cSituatedData.Position, !this.HeightLock ) );
					}

					if ( null != StaticPositionChanged )
					{
						StaticPositionChanged( this, new PositionChangedEventArgs( cOldPosition, m_cSituatedData.Position, !this.HeightLock ) );
					}
				}
			}
		}
		/// <summary>
		/// Same steps as Position, except that the flag passed to PositionChangedEventArgs is
		/// always false instead of !HeightLock.
		/// </summary>
		[OEIDescriptionAttribute( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Instances_Generic_PositionNoSnap" )]
		[TypeConverter(typeof(Vector3TypeConverter))]
		public Vector3Ser PositionNoSnap
		{
			get { return m_cSituatedData.Position; }
			set
			{
				if ( false == this.PositionLock )
				{
					Vector3 cOldPosition		= m_cSituatedData.Position;
					m_cSituatedData.Position	= value;
					if ( this.HeightLock )
					{
						m_cSituatedData.Position.Z	= cOldPosition.Z;
					}

					if ( null != InstancePositionChanged )
					{
						InstancePositionChanged( this, new PositionChangedEventArgs( cOldPosition, m_cSituatedData.Position, false ) );
					}

					if ( null != StaticPositionChanged )
					{
						StaticPositionChanged( this, new PositionChangedEventArgs( cOldPosition, m_cSituatedData.Position, false ) );
					}
				}
			}
		}

		/// <summary>
		/// Unlike the position, orientation has no lock check; every set stores the value and calls
		/// both orientation handlers with old and new.
		/// </summary>
		[ReadOnly(true)]
		public RHQuaternion Orientation
		{
			get { return m_cSituatedData.Orientation; }
			set
			{
				RHQuaternion cOld					= m_cSituatedData.Orientation;
				m_cSituatedData.Orientation	= value;

				if ( null != InstanceOrientationChanged )
				{
					InstanceOrientationChanged( this, new OrientationChangedEventArgs( cOld, m_cSituatedData.Orientation ) );
				}

				if ( null != StaticOrientationChanged )
				{
					StaticOrientationChanged( this, new OrientationChangedEventArgs( cOld, m_cSituatedData.Orientation ) );
				}
			}
		}
		/// <summary>
		/// The getter converts the orientation to an axis and an angle in radians and turns that
		/// into degrees; the setter builds a rotation about +Z only.
		/// </summary>
		[OEIDescriptionAttribute( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Instances_Generic_Heading" )]
		public float Heading
		{
			get
			{
				Vector3		axis	= Vector3.Zero;
				float	angle		= 0;
				RHQuaternion.ToAxisAngle( m_cSituatedData.Orientation, ref axis, ref angle );
				// A rotation about a downward axis is the same as the negative rotation about +Z,
				// so the sign is flipped to give a signed heading; an orientation at (0,0,-1) by
				// π/2 reads back as -90.
				if ( 0 > axis.Z )
				{
					angle = -angle;
				}
				// Radians to degrees: an angle of π/2 gives (π/2)·360/(2π) = 90.
				return angle * 360 / (2 * (float)Math.PI);
			}
			// Degrees to radians: 90 becomes 90·2π/360 = π/2, a rotation about the vertical axis
			// that reads back as 90.
			set { this.Orientation = RHQuaternion.RotationAxis(new Vector3( 0, 0, 1 ), value * 2 * (float)Math.PI / 360); }
		}

		/// <summary>
		/// Static events are shared by every NWN2PlacedEffectInstance, while the Instance* handlers
		/// belong to one object.
		/// </summary>
		public static event PositionChangedHandler		StaticPositionChanged;
		[Browsable(false)]
		public PositionChangedHandler		InstancePositionChanged
		{
			get { return m_cPositionChanged; }
			set { m_cPositionChanged = value; }
		}

		public static event OrientationChangedHandler	StaticOrientationChanged;
		[Browsable(false)]
		public OrientationChangedHandler	InstanceOrientationChanged
		{
			get { return m_cOrientationChanged; }
			set { m_cOrientationChanged = value; }
		}

		public static event LockPropertiesChangedHandler	StaticLockPropertiesChanged;
		[Browsable(false)]
		public LockPropertiesChangedHandler	InstanceLockPropertiesChanged
		{
			get { return m_cLockPropertiesChanged; }
			set { m_cLockPropertiesChanged = value; }
		}
		
		/// <summary>
		/// The per-object handlers are marked NonSerialized, so a deserialized copy starts with no
		/// listeners and they must be attached again.
		/// </summary>
		[NonSerialized]
		private PositionChangedHandler			m_cPositionChanged		= null;
		[NonSerialized]
		private OrientationChangedHandler		m_cOrientationChanged	= null;
		[NonSerialized]
		private LockPropertiesChangedHandler		m_cLockPropertiesChanged	= null;

		/// <summary>
		/// These let callers reach the shared static events through any instance; setting one
		/// replaces the delegate for all instances of this class.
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

		/// <summary>
		/// Group membership is not serialized and is not saved to GFF, so it must be restored by
		/// whatever groups the objects.
		/// </summary>
		[NonSerialized]
		[Browsable( false )]
		private IxvaBex.NWN2.Groups.NWN2Group	m_cGroup = null;
		[Browsable( false )]
		public IxvaBex.NWN2.Groups.NWN2Group	Group
		{
			get { return m_cGroup; }
			set { m_cGroup = value; }
		}

		#endregion

		#region INWN2Exportable Members

		/// <summary>
		/// Empty: this type has no extra data to set up after construction.
		/// </summary>
		public void InitCtorData()
		{
		}

		/// <summary>
		/// Uses the inherited Name as the version-control identifier.
		/// </summary>
		[Browsable( false )]
		public string VersionControlName
		{
			get { return Name; }
		}

		#endregion


		#region Members

		/// <summary>
		/// Returns an empty list, not null, when the blueprint is not a placed-effect blueprint.
		/// </summary>
		public ArrayList GetDifferencesFromBlueprint( INWN2Blueprint cBlueprint )
		{
			ArrayList cDiffs	= new ArrayList();

			NWN2PlacedEffectBlueprint	cPlacedEffectBlueprint	= cBlueprint as NWN2PlacedEffectBlueprint;
			if ( null == cPlacedEffectBlueprint )
			{
				return cDiffs;
			}

			// The same list is passed to both comparisons, so the result covers the placed-effect
			// data and the object data together.
			CommonUtils.ReflectionPropertyEquals( m_cPlacedEffectData, cPlacedEffectBlueprint.m_cPlacedEffectData, ref cDiffs );
			CommonUtils.ReflectionPropertyEquals( m_cObjectData, cPlacedEffectBlueprint.m_cObjectData, ref cDiffs );

			return cDiffs;
		}

		/// <summary>
		/// Writes the position directly, skipping the lock check, the HeightLock Z rule and all
		/// position handlers.
		/// </summary>
		public void SyncPosition( Vector3 cPosition )
		{
			this.m_cSituatedData.Position = cPosition;
		}

		/// <summary>
		/// Returns a new collection merged from the base template's set, so callers can change it
		/// without touching the base result.
		/// </summary>
		public ResourceEntryCollection GetResourcesToExport()
		{
			ResourceEntryCollection cResources	= new ResourceEntryCollection();

			cResources.Merge( base.GetResourcesToExport() );

			return cResources;
		}

		/// <summary>
		/// Versions the same resources that are exported.
		/// </summary>
		public ResourceEntryCollection GetResourcesToVersionControl()
		{
			return GetResourcesToExport();
		}

		public ResourceEntryCollection GetResourceDependencies()
		{
			ResourceEntryCollection cResources	= new ResourceEntryCollection();

			cResources.Merge( base.GetResourceDependencies() );

			return cResources;
		}

		/// <summary>
		/// The order of writes mirrors LoadEverythingFromGFFStruct: base template fields, then
		/// instance data, then position, orientation and locks.
		/// </summary>
		public override void SaveEverythingIntoGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
		{
			base.SaveEverythingIntoGFFStruct( cStruct, bIsBlueprint );
			m_cInstanceData.SaveEverythingIntoGFFStruct( cStruct, bIsBlueprint );

			// Position is stored as a nested struct with lowercase x, y and z fields, not as flat
			// fields.
			GFFStruct cPositionStruct = GFFStruct.SaveVector3( this.m_cSituatedData.Position, "x", "y", "z" );
			cStruct.Fields.Add(GFFField.CreateGFFField( "Position", cPositionStruct ));

			GFFStruct cOrientationStruct	= GFFStruct.SaveQuaternion( this.m_cSituatedData.Orientation );
			cStruct.Fields.Add(GFFField.CreateGFFField( "Orientation", cOrientationStruct ));

			// Booleans are stored as bytes 1 or 0; Stackable is not stored.
			cStruct.Fields.Add(GFFField.CreateGFFField( "HeightLock",	(byte)(HeightLock   ? 1 : 0) ));
			cStruct.Fields.Add(GFFField.CreateGFFField( "PositionLock",	(byte)(PositionLock ? 1 : 0) ));
		}

		/// <summary>
		/// Position and orientation are set on the situated data directly, so no handlers fire for
		/// them, but the two lock flags go through their setters and do fire lock handlers.
		/// </summary>
		public override void LoadEverythingFromGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
		{
			base.LoadEverythingFromGFFStruct( cStruct, bIsBlueprint );
			m_cInstanceData.LoadEverythingFromGFFStruct( cStruct, bIsBlueprint, this.ResourceType );

			// When the global debug flag is on, the instance keeps a reference to the whole loaded
			// struct.
			if ( NWN2InstanceData.UseDebugStruct )
			{
				m_cInstanceData.DebugStruct	= cStruct;
			}

			// Position is read before the lock flags are set, so a locked object saved earlier
			// still gets its stored position.
			GFFStruct cPositionStruct	= cStruct.GetStructSafe( "Position" );

			m_cSituatedData.Position	= GFFStruct.GetVector3( cPositionStruct, "x", "y", "z" );

			GFFStruct cOrientationStruct	= cStruct.GetStructSafe( "Orientation" );

			this.m_cSituatedData.Orientation	= GFFStruct.GetQuaternion( cOrientationStruct );
			// Only a byte of exactly 1 means true; a missing field reads as 0, so both locks
			// default to off.
			this.HeightLock						= 1 == cStruct.GetByteSafe( "HeightLock", 0 );
			this.PositionLock					= 1 == cStruct.GetByteSafe( "PositionLock", 0 );
		}

		/// <summary>
		/// The blueprint's resource becomes this instance's template link, and its template fields
		/// and comment are copied in.
		/// </summary>
		public static NWN2PlacedEffectInstance CreateFromBlueprint( IxvaBex.NWN2.Data.Blueprints.NWN2PlacedEffectBlueprint cBlueprint )
		{
			NWN2PlacedEffectInstance	cNewInstance	= new NWN2PlacedEffectInstance();
			cNewInstance.CopyFromTemplate( cBlueprint );
			cNewInstance.m_cInstanceData.Template	= cBlueprint.Resource;
			cNewInstance.m_cInstanceData.Comment	= cBlueprint.Comment;

			return cNewInstance;
		}

		/// <summary>
		/// Needs cInstance.Template to be set, since its ResRef names the new blueprint unless a
		/// new name is asked for.
		/// </summary>
		public static Blueprints.NWN2PlacedEffectBlueprint CreateBlueprintFromInstance( NWN2PlacedEffectInstance cInstance, IResourceRepository cRepository, bool bNewName )
		{
			Blueprints.NWN2PlacedEffectBlueprint cBlueprint	= new IxvaBex.NWN2.Data.Blueprints.NWN2PlacedEffectBlueprint();

			cBlueprint.CopyFromTemplate( cInstance );
			cBlueprint.Resource     = cInstance.Template;
			cBlueprint.Comment      = cInstance.Comment;
			// The blueprint records which template it came from, even if it is saved under a
			// temporary name.
			cBlueprint.TemplateResRef	= cInstance.Template.ResRef;

			// With bNewName the repository gives a temporary ResRef based on the template;
			// otherwise the blueprint reuses the template's ResRef.
			OEIResRef cBPResRef = bNewName ? cRepository.GetTempResRef( cInstance.Template.ResRef, cBlueprint.ResourceType ) : cInstance.Template.ResRef;

			// This replaces the Resource set from cInstance.Template above with the repository
			// resource that is written below.
			cBlueprint.Resource		= cRepository.CreateResource( cBPResRef, cBlueprint.ResourceType );

			// The GFF header file type comes from the resource type's file extension.
			GFFFile	cFile						= new GFFFile();
			cFile.FileHeader.FileType			= ObleLorTypes.GetFileExtension( cBlueprint.ResourceType );
			// Saved with bIsBlueprint true, so the layered save writes blueprint fields.
			cBlueprint.SaveEverythingIntoGFFStruct( cFile.TopLevelStruct, true );

			// The return is inside the using block, so the stream is disposed after the file is
			// written and the resource released.
			using ( Stream cWriter = cBlueprint.Resource.GetStream(true) )
			{
				cFile.Save(cWriter);
				cBlueprint.Resource.Release();

				return(cBlueprint);
			}
		}


		#endregion

	}
}
