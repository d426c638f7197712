/*
 * An abstract sound template for the property grid, backed by two serializable holders: general
 * object data in m_cObjectData and sound settings in m_cSoundData. Each property getter reads one
 * holder, and each setter writes it and may then raise a static event: NameChanged and
 * ClassificationChanged for identity fields, AppearanceChanged for most playback fields. Saving
 * and loading pass one GFF struct to both holders, object data first and sound data second.
 * BeginAppearanceUpdate and EndAppearanceUpdate toggle a flag that callers read through
 * CanUpdateAppearance, and EndAppearanceUpdate raises a single AppearanceChanged with All.
 */
using System;
using System.ComponentModel;
using DaltaVex.Utils;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.IO.TwoDA;
using IxvaBex.Data;
using OEILocalization;
using VisualHint.SmartPropertyGrid;

namespace IxvaBex.NWN2.Data.Templates
{
	/// <summary>
	/// The template keeps no state of its own beyond the two holders declared near the end of the
	/// class, so every property here forwards to one of them.
	/// </summary>
	[Serializable]
	public abstract class NWN2SoundTemplate : INWN2Template, INWN2Object
	{
		#region Interface INWN2Object

		[Browsable( false )]
		public NWN2ObjectType ObjectType
		{
			get
			{
				return NWN2ObjectType.Sound;
			}
		}
		
		/// <summary>
		/// Name returns the Tag, so it changes whenever Tag is set, and VersionControlName follows
		/// it too.
		/// </summary>
		[Browsable( false )]
		[OEICategory( typeof( IxvaBexResourceDummy ), "General" )]
		public string Name
		{
			get
			{
				return m_cObjectData.Tag;
			}
		}
		
		/// <summary>
		/// This handler is kept per instance, unlike the static events below, and only the Tag
		/// setter invokes it.
		/// </summary>
		private NameChangedEventHandler m_cNameChanged;
		[Browsable( false )]
		public NameChangedEventHandler NameChanged
		{
			get
			{
				return m_cNameChanged;
			}
			set
			{
				m_cNameChanged = value;
			}
		}

		#endregion

		#region Interface INWN2Template

		/// <summary>
		/// A static field, so one subscriber receives changes from every sound template, with the
		/// changed instance passed as sender; the LocalizedName, Tag and Classification setters
		/// raise it.
		/// </summary>
		public static EventHandler ClassificationChanged;

		[OEICategory( typeof( IxvaBexResourceDummy ), "Basics" )]
		[OEIDescription(typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_LocalizedName")]
		public OEIExoLocString LocalizedName
		{
			get
			{
				return m_cObjectData.LocalizedName;
			}
			// Only the name setter raises ClassificationChanged; the LocalizedDescription setter
			// below raises nothing.
			set
			{
				m_cObjectData.LocalizedName = value;
				
				if( ClassificationChanged != null )
				{
					ClassificationChanged( this, new EventArgs() );
				}
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Basics" )]
		[OEIDescription(typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_LocalizedDescription")]
		public OEIExoLocString LocalizedDescription
		{
			get
			{
				return m_cObjectData.LocalizedDescription;
			}
			set
			{
				m_cObjectData.LocalizedDescription = value;
			}
		}

		[Browsable( false )]
		public ushort ResourceType
		{
			get
			{
				// The type is looked up from the "UTS" extension on every read, and
				// LoadEverythingFromGFFStruct passes it on to the object data.
				return ObleLorTypes.GetResourceType( "UTS" );
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Basics" )]
		[OEIDescription(typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_Tag")]
		public string Tag
		{
			get
			{
				return m_cObjectData.Tag;
			}
			set
			{
				// The old tag is captured before it is overwritten so the NameChangedEventArgs
				// carry both the old and the new value; NameChanged fires before
				// ClassificationChanged.
				string sTag = m_cObjectData.Tag;
				m_cObjectData.Tag = value;
				
				if( NameChanged != null )
				{
					NameChanged( this, new NameChangedEventArgs( this, sTag, value ) );
				}

				if( ClassificationChanged != null )
				{
					ClassificationChanged( this, new EventArgs() );
				}
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Scripts" )]
		[NWN2ExportableProperty( NWN2ExportablePropertyType.Variables )]
		[OEIDescription(typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_Variables")]
		public NWN2ScriptVarTable Variables
		{
			get
			{
				return m_cObjectData.Variables;
			}
			// Replacing the variable table raises no event.
			set
			{
				m_cObjectData.Variables = value;
			}
		}
		
		[OEICategory( typeof( IxvaBexResourceDummy ), "Basics" )]
		[OEIDescription(typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_Classification")]
		public string Classification
		{
			get
			{
				return m_cObjectData.Classification;
			}
			set
			{
				m_cObjectData.Classification = value;
				
				if( ClassificationChanged != null )
				{
					ClassificationChanged( this, new EventArgs() );
				}
			}
		}
		
		[Browsable( false )]
		public string VersionControlName
		{
			get
			{
				return Name;
			}
		}

		#endregion

		#region Appearance Update Handling
		/// <summary>
		/// A static field shared by all sound templates; most setters below raise it with
		/// Appearance, and EndAppearanceUpdate raises it with All.
		/// </summary>
		public static AppearanceChangedHandler AppearanceChanged;

		/// <summary>
		/// Starts true and changes only through BeginAppearanceUpdate and EndAppearanceUpdate. The
		/// setters in this class raise AppearanceChanged without reading it, so it matters only to
		/// code that checks CanUpdateAppearance.
		/// </summary>
		bool m_bUpdateAppearance = true;
		
		/// <summary>
		/// Object data is written first, with its localized name under the "LocName" label, and the
		/// sound fields are then added to the same struct; the sound holder does not read
		/// bIsBlueprint.
		/// </summary>
		public virtual void SaveEverythingIntoGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
		{
			m_cObjectData.SaveIntoGFFStruct( cStruct, bIsBlueprint, "LocName" );
			m_cSoundData.SaveIntoGFFStruct( cStruct, bIsBlueprint );
		}
		
		public virtual void LoadEverythingFromGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
		{
			// Loading follows the same order as saving, so both holders read from one struct.
			m_cObjectData.LoadFromGFFStruct( cStruct, bIsBlueprint, ResourceType, "LocName" );
			m_cSoundData.LoadFromGFFStruct( cStruct, bIsBlueprint );
		}
		
		public void CopyFromTemplate( INWN2Template cTemplate )
		{
			// The as-cast gives null for a null argument or for any template that is not a sound
			// template, and both cases throw.
			NWN2SoundTemplate cOther = (cTemplate as NWN2SoundTemplate);
			if( cOther == null )
			{
				throw new Exception( "Tried to copy from an invalid template" );
			}
			
			// Both holders are replaced with the results of CommonUtils.SerializationClone, and no
			// event is raised. References taken earlier, such as the Hours array or the Sounds
			// collection, still point into the old holders.
			m_cObjectData = (NWN2ObjectTemplateData)CommonUtils.SerializationClone( cOther.m_cObjectData );
			m_cSoundData = (NWN2SoundTemplateData)CommonUtils.SerializationClone( cOther.m_cSoundData );
		}
		
		/// <summary>
		/// There is no nesting count: after two Begin calls, a single End call sets the flag back
		/// to true.
		/// </summary>
		public void BeginAppearanceUpdate()
		{
			m_bUpdateAppearance = false;
		}

		/// <summary>
		/// AppearanceChanged is raised with All even when no property changed between Begin and
		/// End.
		/// </summary>
		public void EndAppearanceUpdate()
		{
			m_bUpdateAppearance = true;

			if( AppearanceChanged != null )
			{
				AppearanceChanged( this, AppearanceChangeType.All );
			}
		}

		public bool CanUpdateAppearance()
		{
			return m_bUpdateAppearance;
		}
		#endregion

		#region Interface INWN2Exportable

		/// <summary>
		/// Each call builds a new collection and adds nothing to it, so the result is always empty;
		/// GetResourcesToVersionControl returns this same empty result.
		/// </summary>
		public ResourceEntryCollection GetResourcesToExport()
		{
			ResourceEntryCollection cReturnValue = new ResourceEntryCollection();

			return cReturnValue;
		}

		public ResourceEntryCollection GetResourcesToVersionControl() 
		{ 
			return GetResourcesToExport(); 
		}

		/// <summary>
		/// The only dependencies are the basic ones that NWN2TemplateUtils.GetBasicDependencies
		/// finds, merged into a fresh collection.
		/// </summary>
		public ResourceEntryCollection GetResourceDependencies()
		{
			ResourceEntryCollection cReturnValue = new ResourceEntryCollection();
			cReturnValue.Merge( NWN2TemplateUtils.GetBasicDependencies( this ) );

			return cReturnValue;
		}
		#endregion


		#region Member Variables
		/// <summary>
		/// Both holders are created with the template and replaced as a whole by CopyFromTemplate.
		/// </summary>
		internal NWN2ObjectTemplateData m_cObjectData = new NWN2ObjectTemplateData();
		internal NWN2SoundTemplateData m_cSoundData = new NWN2SoundTemplateData();
		#endregion

		#region Properties - SoundEntry
		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription(typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Sounds")]
		public NWN2SoundEntryCollection Sounds
		{
			get { return m_cSoundData.Sounds; }
			// The setter replaces the whole collection; adding or removing entries in the
			// collection returned by the getter raises no event from this class.
			set 
			{ 
				m_cSoundData.Sounds = value;
				
				if( AppearanceChanged != null )
				{
					AppearanceChanged( this, AppearanceChangeType.Appearance );
				}
			}
		}

		[OEICategory( typeof(IxvaBexResourceDummy), "Behavior" )]
		[OEIDescription(typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Active")]
		public bool Active
		{
			get { return m_cSoundData.Active; }
			set
			{
				m_cSoundData.Active = value;
				
				if( AppearanceChanged != null )
				{
					AppearanceChanged( this, AppearanceChangeType.Appearance );
				}
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription(typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Volume")]
		[PropertyFeel( "trackbaredit" )]
		[PropertyValidator( typeof( PropertyValidatorMinMax ), 0, 127 )]
		public int Volume
		{
			get { return Convert.ToInt32( m_cSoundData.Volume ); }
			set 
			{ 
				m_cSoundData.Volume = Convert.ToByte(value);
				
				if( AppearanceChanged != null )
				{
					AppearanceChanged( this, AppearanceChangeType.Appearance );
				}
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription(typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_VolumeVariation")]
		public byte VolumeVariation
		{
			get { return m_cSoundData.VolumeVariation; }
			set
			{
				m_cSoundData.VolumeVariation = value;
				
				if( AppearanceChanged != null )
				{
					AppearanceChanged( this, AppearanceChangeType.Appearance );
				}
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription(typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Priority")]
		public TwoDAReference Priority
		{
			get { return m_cSoundData.Priority; }
			set 
			{ 
				m_cSoundData.Priority = value;
				
				if( AppearanceChanged != null )
				{
					AppearanceChanged( this, AppearanceChangeType.Appearance );
				}
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription(typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Looping")]
		public bool Looping
		{
			get { return m_cSoundData.Looping; }
			set 
			{ 
				m_cSoundData.Looping = value;
				
				if( AppearanceChanged != null )
				{
					AppearanceChanged( this, AppearanceChangeType.Appearance );
				}
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription(typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Continuous")]
		public bool Continuous
		{
			get { return m_cSoundData.Continuous; }
			set 
			{ 
				m_cSoundData.Continuous = value;

				if( AppearanceChanged != null )
				{
					AppearanceChanged( this, AppearanceChangeType.Appearance );
				}
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription(typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Interval")]
		public uint Interval
		{
			get { return m_cSoundData.Interval; }
			set 
			{ 
				m_cSoundData.Interval = value;
				
				if( AppearanceChanged != null )
				{
					AppearanceChanged( this, AppearanceChangeType.Appearance );
				}
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription(typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_IntervalVariation")]
		public uint IntervalVariation
		{
			get { return m_cSoundData.IntervalVariation; }
			set 
			{ 
				m_cSoundData.IntervalVariation = value;
				
				if( AppearanceChanged != null )
				{
					AppearanceChanged( this, AppearanceChangeType.Appearance );
				}
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription(typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Random")]
		public bool Random
		{
			get { return m_cSoundData.Random; }
			set 
			{ 
				m_cSoundData.Random = value;

				if( AppearanceChanged != null )
				{
					AppearanceChanged( this, AppearanceChangeType.Appearance );
				}
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription(typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Times")]
		public SoundPlayTimes Times
		{
			get { return m_cSoundData.Times; }
			// Times, RandomPosition, RandomRangeX, RandomRangeY and Elevation are written without
			// raising AppearanceChanged.
			set 
			{ 
				m_cSoundData.Times = value; 
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription(typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Hours")]
		public bool[] Hours
		{
			get { return m_cSoundData.Hours; }
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription(typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_PitchVariation")]
		public float PitchVariation
		{
			get { return m_cSoundData.PitchVariation; }
			set 
			{ 
				m_cSoundData.PitchVariation = value; 

				if( AppearanceChanged != null )
				{
					AppearanceChanged( this, AppearanceChangeType.Appearance );
				}
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Position" )]
		[OEIDescription(typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Positional")]
		public bool Positional
		{
			get { return m_cSoundData.Positional; }
			set
			{ 
				m_cSoundData.Positional = value; 
				
				if( AppearanceChanged != null )
				{
					AppearanceChanged( this, AppearanceChangeType.Appearance );
				}
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Position" )]
		[OEIDescription(typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_MaxDistance")]
		public float MaxDistance
		{
			get { return m_cSoundData.MaxDistance; }
			set 
			{ 
				m_cSoundData.MaxDistance = value;
				
				if( AppearanceChanged != null )
				{
					AppearanceChanged( this, AppearanceChangeType.Appearance );
				}
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Position" )]
		[OEIDescription(typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_MinDistance")]
		public float MinDistance
		{
			get { return m_cSoundData.MinDistance; }
			set 
			{ 
				m_cSoundData.MinDistance = value;
				
				if( AppearanceChanged != null )
				{
					AppearanceChanged( this, AppearanceChangeType.Appearance );
				}
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Position" )]
		[OEIDescription(typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_RandomPosition")]
		public bool RandomPosition
		{
			get { return m_cSoundData.RandomPosition; }
			set 
			{ 
				m_cSoundData.RandomPosition = value; 
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Position" )]
		[OEIDescription(typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_RandomRangeX")]
		public float RandomRangeX
		{
			get { return m_cSoundData.RandomRangeX; }
			set 
			{ 
				m_cSoundData.RandomRangeX = value; 
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Position" )]
		[OEIDescription(typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_RandomRangeY")]
		public float RandomRangeY
		{
			get { return m_cSoundData.RandomRangeY; }
			set 
			{ 
				m_cSoundData.RandomRangeY = value; 
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Position" )]
		[OEIDescription(typeof( IxvaBexResourceDummy ), "Description_IxvaBex_NWN2_Data_Templates_NWN2SoundTemplate_Elevation")]
		public float Elevation
		{
			get { return m_cSoundData.Elevation; }
			set 
			{ 
				m_cSoundData.Elevation = value; 
			}
		}
		#endregion
	}

	/// <summary>
	/// A plain serializable holder for the sound settings; public fields are written to GFF under
	/// fixed labels and read back with zero defaults.
	/// </summary>
	[Serializable]
	public class NWN2SoundTemplateData
	{
		public void SaveIntoGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
		{
			// Booleans are stored as bytes through Convert.ToByte, so true becomes 1 and false
			// becomes 0.
			cStruct.Fields.Add( GFFField.CreateGFFField( "Active", Convert.ToByte(Active) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Continuous", Convert.ToByte(Continuous) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Elevation", Elevation ) );
			
			// The hour flags are packed into one dword with bit i set when Hours[i] is true. For
			// example, Hours[0] and Hours[13] true gives 1 + 8192 = 8193.
			uint uHours = 0;
			for( int i = 0; i < Hours.Length; ++i )
			{
				if( Hours[i] == true )
				{
					uHours |= ( uint )( 1 << i );
				}
			}
			cStruct.Fields.Add( GFFField.CreateGFFField( "Hours", uHours ) );
			
			cStruct.Fields.Add( GFFField.CreateGFFField( "Interval", Interval ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "IntervalVrtn", IntervalVariation ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Looping", Convert.ToByte(Looping) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "MaxDistance", MaxDistance ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "MinDistance", MinDistance ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "PitchVariation", PitchVariation ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Positional", Convert.ToByte(Positional) ) );
			// Only the row index of the 2DA reference is saved, as a byte.
			cStruct.Fields.Add( GFFField.CreateGFFField( "Priority", Priority.RowByte ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Random", Convert.ToByte(Random) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "RandomPosition", Convert.ToByte(RandomPosition) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "RandomRangeX", RandomRangeX ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "RandomRangeY", RandomRangeY ) );
			GFFList cSounds = new GFFList();
			// Each entry becomes a struct with a single "Sound" field holding the resref that
			// ResourceEntry.SafeResRef derives from the entry's Sound.
			foreach( NWN2SoundEntry cSoundEntry in Sounds )
			{
				GFFStruct cSoundEntryStruct = new GFFStruct();
				cSoundEntryStruct.Fields.Add( GFFField.CreateGFFField( "Sound", ResourceEntry.SafeResRef(cSoundEntry.Sound) ) );
				cSounds.StructList.Add( cSoundEntryStruct );
			}
			cStruct.Fields.Add( GFFField.CreateGFFField( "Sounds", cSounds ) );
			// The enum is narrowed to a byte, which LoadFromGFFStruct casts back.
			cStruct.Fields.Add( GFFField.CreateGFFField( "Times", (byte)Times ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Volume", Volume ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "VolumeVrtn", VolumeVariation ) );
		}
		
		public void LoadFromGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
		{
			// Missing fields fall back to the given default through the *Safe getters, and any
			// non-zero byte loads as true, so 2 reads back as true.
			Active						= (cStruct.GetByteSafe( "Active", 0 ) != 0);
			Continuous					= (cStruct.GetByteSafe( "Continuous", 0 ) != 0);
			Elevation					= cStruct.GetFloatSafe( "Elevation", 0.0f );
			uint uHours					= cStruct.GetDwordSafe( "Hours", 0 );
			// This is the reverse of the packing in SaveIntoGFFStruct, so 8193 sets only Hours[0]
			// and Hours[13]; bits 24 and above are not read.
			for( int i = 0; i < Hours.Length; ++i )
			{
				Hours[i] = ((uHours & ( 1 << i )) != 0);
			}
			Interval					= cStruct.GetDwordSafe( "Interval", 0 );
			IntervalVariation				= cStruct.GetDwordSafe( "IntervalVrtn", 0 );
			Looping						= (cStruct.GetByteSafe( "Looping", 0 ) != 0);
			MaxDistance					= cStruct.GetFloatSafe( "MaxDistance", 0.0f );
			MinDistance					= cStruct.GetFloatSafe( "MinDistance", 0.0f );
			PitchVariation					= cStruct.GetFloatSafe( "PitchVariation", 0.0f );
			Positional					= (cStruct.GetByteSafe( "Positional", 0 ) != 0);
			// The existing reference object is updated in place rather than replaced, so it keeps
			// its "prioritygroups" table binding.
			Priority.RowByte				= cStruct.GetByteSafe( "Priority", 0 );
			Random						= (cStruct.GetByteSafe( "Random", 0 ) != 0);
			RandomPosition					= (cStruct.GetByteSafe( "RandomPosition", 0 ) != 0);
			RandomRangeX					= cStruct.GetFloatSafe( "RandomRangeX", 0.0f );
			RandomRangeY					= cStruct.GetFloatSafe( "RandomRangeY", 0.0f );
			// The list is cleared before it is refilled, so loading replaces the entries instead
			// of appending. Unlike the scalar fields, "Sounds" is read through the indexer and
			// cast directly to GFFList.
			Sounds.Clear();
			foreach( GFFStruct cSoundStruct in ((GFFList)cStruct[ "Sounds" ].Value).StructList )
			{
				// Each stored resref is resolved through ResourceManager as a WAV resource, and
				// the resulting entry becomes the sound's value.
				IResourceEntry cSound = ResourceManager.Instance.GetEntry( cSoundStruct.GetResRefSafe( "Sound" ), ObleLorTypes.GetResourceType( "WAV" ) );
				NWN2SoundEntry cSoundEntry = new NWN2SoundEntry();
				cSoundEntry.Sound = cSound;
				Sounds.Add( cSoundEntry );
			}
			Times						= (SoundPlayTimes)cStruct.GetByteSafe( "Times", 0 );
			Volume						= cStruct.GetByteSafe( "Volume", 0 );
			VolumeVariation					= cStruct.GetByteSafe( "VolumeVrtn", 0 );
		}
		
		/// <summary>
		/// One flag per hour index 0–23, matching bits 0–23 of the saved "Hours" dword.
		/// </summary>
		public bool[]						Hours = new bool[24];
		/// <summary>
		/// The priority is a row in the "prioritygroups" 2DA with "Label" as its display column;
		/// only its row byte is persisted.
		/// </summary>
		public TwoDAReference				Priority = new TwoDAReference( "prioritygroups", "Label", false );
		public NWN2SoundEntryCollection	Sounds = new NWN2SoundEntryCollection();
		
		public bool						Active;
		public bool						Continuous;
		public float						Elevation;
		public uint						Interval;
		public uint						IntervalVariation;
		public bool						Looping;
		public float						MaxDistance;
		public float						MinDistance;
		public float						PitchVariation;
		public bool						Positional;
		public bool						Random;
		public bool						RandomPosition;
		public float						RandomRangeX;
		public float						RandomRangeY;
		public SoundPlayTimes				Times;
		public byte						Volume;
		public byte						VolumeVariation;
	}
}
