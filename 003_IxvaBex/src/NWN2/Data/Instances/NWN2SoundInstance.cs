/*
 * Holds one sound object placed in an area: the template fields it inherits, instance data
 * (template link, comment, area, ID), situated data (position, orientation, locks) and a flag for
 * whether it was placed by hand. The lock, position and orientation setters call a per-object
 * handler and then a class-wide static handler with old and new values. Saving and loading write
 * and read a GFF struct in layers: base template fields, instance data, situated data as flat
 * X/Y/Z position fields, then the manual-placement flag. Static factories build an instance from a
 * blueprint, or build a blueprint from an instance and write it to a repository resource.
 */
using System;
using System.IO;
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
	///  A sound instance
	/// </summary>
	[Serializable]
	public class NWN2SoundInstance : IxvaBex.NWN2.Data.Templates.NWN2SoundTemplate, INWN2Instance, IxvaBex.NWN2.Data.Templates.INWN2Template, INWN2SituatedInstance, INWN2Exportable
	{
		#region Internal Members

		/// <summary>
		/// Template link, comment, debug struct, area and object ID; the INWN2Instance properties
		/// only forward to it.
		/// </summary>
		private NWN2InstanceData                	m_cInstanceData	= new NWN2InstanceData();
		/// <summary>
		/// Position, orientation and lock flags, saved and loaded through its own GFF methods
		/// below.
		/// </summary>
		private NWN2SituatedInstanceData m_cSituatedData	= new NWN2SituatedInstanceData();

		#endregion

		#region INWN2Instance Members

		[ResourceEntry( "UTS" )]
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
		/// Every set calls the per-object lock handler and then the static one with all three
		/// current flags, even when nothing changed.
		/// </summary>
		[OEIDescriptionAttribute( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Instances_Generic_HeightLock" )]
		public bool HeightLock
		{
			get { return m_cSituatedData.HeightLock; }
			set
			{
				m_cSituatedData.HeightLock	= value;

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
		/// Changes fire the lock handlers like the other flags.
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
		/// Ignored while PositionLock is true; with HeightLock on the old Z is kept, so (1,2,3)
		/// moved to (4,5,6) is stored as (4,5,3) and the event's flag is false.
		/// </summary>
		[Browsable(false)]
		[TypeConverter(typeof(Vector3TypeConverter))]
		public Vector3Ser Position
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
		/// Same as Position, except that the event flag passed is always false.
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
		/// No lock check: every set stores the value and calls both orientation handlers.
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
		/// Degrees about +Z. The getter negates the angle when the rotation axis points down, so
		/// π/2 about (0,0,-1) reads as -90; the setter turns 90 into π/2 about +Z.
		/// </summary>
		[OEIDescriptionAttribute( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Instances_Generic_Heading" )]
		public float Heading
		{
			get
			{
				Vector3	axis	= Vector3.Zero;
				float	angle	= 0;
				RHQuaternion.ToAxisAngle( m_cSituatedData.Orientation, ref axis, ref angle );
				if ( 0 > axis.Z )
				{
					angle = -angle;
				}
				return angle * 360 / (2 * (float)Math.PI);
			}
			set { this.Orientation = RHQuaternion.RotationAxis(new Vector3( 0, 0, 1 ), value * 2 * (float)Math.PI / 360); }
		}

		/// <summary>
		/// Static events are shared by every NWN2SoundInstance; the Instance* properties hold
		/// handlers for one object only.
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
		/// Not serialized, so deserialized copies start with no per-object listeners.
		/// </summary>
		[NonSerialized]
		private PositionChangedHandler			m_cPositionChanged		= null;
		[NonSerialized]
		private OrientationChangedHandler		m_cOrientationChanged	= null;
		[NonSerialized]
		private LockPropertiesChangedHandler		m_cLockPropertiesChanged	= null;

		/// <summary>
		/// Setting one of these through any instance replaces the shared static delegate for all
		/// sound instances.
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
		/// Not serialized and not saved to GFF.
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
		/// did the area builder place this
		/// </summary>
		private bool	m_bManuallyPlaced	= false;
		/// <summary>
		/// did the area builder place this
		/// </summary>
		public bool	ManuallyPlaced
		{
			get { return m_bManuallyPlaced; }
			set { m_bManuallyPlaced = value; }
		}

		/// <summary>
		/// Returns an empty list when the blueprint is not a sound blueprint; otherwise one list
		/// collects the sound-data and object-data comparisons.
		/// </summary>
		public System.Collections.ArrayList GetDifferencesFromBlueprint( INWN2Blueprint cBlueprint )
		{
			System.Collections.ArrayList	cDiffs	= new System.Collections.ArrayList();

			NWN2.Data.Blueprints.NWN2SoundBlueprint	cSoundBlueprint	= cBlueprint as IxvaBex.NWN2.Data.Blueprints.NWN2SoundBlueprint;
			if ( null == cSoundBlueprint )
			{
				return cDiffs;
			}

			CommonUtils.ReflectionPropertyEquals( m_cSoundData, cSoundBlueprint.m_cSoundData, ref cDiffs );
			CommonUtils.ReflectionPropertyEquals( m_cObjectData, cSoundBlueprint.m_cObjectData, ref cDiffs );

			return cDiffs;
		}

		/// <summary>
		/// Writes the position directly, skipping locks, the Z rule and all handlers.
		/// </summary>
		public void SyncPosition( Vector3 cPosition )
		{
			this.m_cSituatedData.Position = cPosition;
		}
		/// <summary>
		/// Returns a new collection merged from the base template's set.
		/// </summary>
		public ResourceEntryCollection GetResourcesToExport()
		{
			ResourceEntryCollection cResources	= new ResourceEntryCollection();

			cResources.Merge( base.GetResourcesToExport() );

			return cResources;
		}

		public ResourceEntryCollection GetResourcesToVersionControl()
		{
			return GetResourcesToExport();
		}
		/// <summary>
		/// Returns a new collection holding the base template's dependencies.
		/// </summary>
		public ResourceEntryCollection GetResourceDependencies()
		{
			ResourceEntryCollection cResources	= new ResourceEntryCollection();

			cResources.Merge( base.GetResourceDependencies() );

			return cResources;
		}

		/// <summary>
		/// The order of writes mirrors LoadEverythingFromGFFStruct; the situated data writes
		/// position as flat XPosition/YPosition/ZPosition fields rather than a nested struct.
		/// </summary>
		public override void SaveEverythingIntoGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
		{
			base.SaveEverythingIntoGFFStruct( cStruct, bIsBlueprint );
			m_cInstanceData.SaveEverythingIntoGFFStruct( cStruct, bIsBlueprint );

			m_cSituatedData.SaveIntoGFFStruct( cStruct, bIsBlueprint, "XPosition", "YPosition", "ZPosition", false );

			// ManuallyPlaced is stored as a 32-bit GeneratedType, 1 for true and 0 for false.
			cStruct.Fields.Add(GFFField.CreateGFFField( "GeneratedType",	(uint)(m_bManuallyPlaced ? 1 : 0) ));
		}

		/// <summary>
		/// Everything is set on the helper objects and fields directly, so no lock, position or
		/// orientation handlers fire during loading.
		/// </summary>
		public override void LoadEverythingFromGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
		{
			base.LoadEverythingFromGFFStruct( cStruct, bIsBlueprint );
			m_cInstanceData.LoadEverythingFromGFFStruct( cStruct, bIsBlueprint, this.ResourceType );

			m_cSituatedData.LoadFromGFFStruct( cStruct, bIsBlueprint, "XPosition", "YPosition", "ZPosition", false );

			// Any nonzero value means placed by hand; a missing field reads as 0, or false.
			m_bManuallyPlaced	= (0 != cStruct.GetDwordSafe( "GeneratedType", 0 ));

			// Keeps the whole loaded struct only when the global debug flag is on.
			if ( NWN2InstanceData.UseDebugStruct )
			{
				m_cInstanceData.DebugStruct	= cStruct;
			}
		}
		/// <summary>
		/// The blueprint's resource becomes the template link, and its fields and comment are
		/// copied in.
		/// </summary>
		public static NWN2SoundInstance CreateFromBlueprint( IxvaBex.NWN2.Data.Blueprints.NWN2SoundBlueprint cBlueprint )
		{
			NWN2SoundInstance	cNewInstance	= new NWN2SoundInstance();
			cNewInstance.CopyFromTemplate( cBlueprint );
			cNewInstance.m_cInstanceData.Template	= cBlueprint.Resource;
			cNewInstance.m_cInstanceData.Comment	= cBlueprint.Comment;

			return cNewInstance;
		}
		/// <summary>
		/// Needs cInstance.Template to be set; its ResRef is read for TemplateResRef and for the
		/// default name.
		/// </summary>
		public static Blueprints.NWN2SoundBlueprint CreateBlueprintFromInstance( NWN2SoundInstance cInstance, IResourceRepository cRepository, bool bNewName )
		{
			Blueprints.NWN2SoundBlueprint cBlueprint	= new IxvaBex.NWN2.Data.Blueprints.NWN2SoundBlueprint();

			cBlueprint.CopyFromTemplate( cInstance );
			cBlueprint.TemplateResRef	= cInstance.Template.ResRef;
			cBlueprint.Comment      = cInstance.Comment;

			// With bNewName the repository gives a temporary ResRef based on the template;
			// otherwise the template's own ResRef is used.
			OEIResRef cBPResRef = bNewName ? cRepository.GetTempResRef( cInstance.Template.ResRef, cBlueprint.ResourceType ) : cInstance.Template.ResRef;

			cBlueprint.Resource		= cRepository.CreateResource( cBPResRef, cBlueprint.ResourceType );

			// The GFF header file type comes from the resource type's file extension.
			GFFFile	cFile						= new GFFFile();
			cFile.FileHeader.FileType			= ObleLorTypes.GetFileExtension( cBlueprint.ResourceType );

			// Saved with bIsBlueprint true into the top-level struct.
			cBlueprint.SaveEverythingIntoGFFStruct( cFile.TopLevelStruct, true );

			// The return is inside the using block, so the stream is disposed after saving and
			// releasing the resource.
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
