/*
 * Holds an editable placeable template whose state is split across six data objects: general
 * object data, situated-object data, placeable data, tint, scale and UV scroll. Most properties
 * simply forward to one of these objects, and each carries attributes that drive a property grid.
 * Some setters also raise the static ClassificationChanged, AppearanceChanged and AnimationChanged
 * delegates, which every instance shares. SaveEverythingIntoGFFStruct and
 * LoadEverythingFromGFFStruct process the six parts in the same fixed order. CopyFromTemplate
 * replaces all six parts with clones from another placeable template and then re-attaches the tint
 * and UV-scroll handlers, as the constructor does.
 */
using System;
using IxvaBex.Data;
using DaltaVex.Utils;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.IO.TwoDA;
using System.ComponentModel;
using System.Drawing.Design;
using OEILocalization;
using NWN2Game;
using System.Globalization;

namespace IxvaBex.NWN2.Data.Templates
{
	/// <summary>
	/// The group-enabler attribute ties TrapFlag to the five trap properties named in the array.
	/// The class is Serializable and implements IRunOnSerializationClone, so every field it holds
	/// has to survive serialization cloning.
	/// </summary>
	[TypeConverter( typeof(GroupEnablerTypeConverter) )]
	[GroupEnablerAttribute("TrapFlag", true, true, new string[]{"TrapOneShot", "TrapType", "TrapDisarmable", "TrapDetectDC", "TrapDetectable"} )]
	[Serializable]
	public abstract class NWN2PlaceableTemplate : INWN2Template, INWN2Object, INWN2SituatedObject, INWN2Exportable, INWN2Tintable, INWN2ScalableObject, INWN2UVScrollable, IRunOnSerializationClone
	{
		// Starts true, BeginAppearanceUpdate clears it and EndAppearanceUpdate sets it again. The
		// setters in this class raise AppearanceChanged whether or not it is cleared; the flag is
		// only reported through CanUpdateAppearance.
		private bool m_bUpdateAppearance = true;

		// Holds the tag, localized name and description, classification and script variables. It
		// is written and read under the "LocName" key name, and CopyFromTemplate replaces the
		// whole object, so any reference taken earlier then points at the old one.
		internal NWN2ObjectTemplateData m_cObjectData = new NWN2ObjectTemplateData();
		// Holds faction, conversation, most event scripts, hit points, saves, lock, trap,
		// appearance and animation state. Most properties in this class forward here.
		internal NWN2SituatedObjectTemplateData m_cSituatedObjectData = new NWN2SituatedObjectTemplateData(false);
		// Holds the placeable-only settings: left-click and inventory-disturbed scripts, body bag,
		// container UI, shadow modes, walkability, inventory and default action.
		internal NWN2PlaceableTemplateData m_cPlaceableData = new NWN2PlaceableTemplateData();
		// AddTemplateEventHandlers subscribes to this object's Tint directly, so Tint must be
		// non-null whenever that method runs.
		private NWN2TintableObjectData m_cTintData = new NWN2TintableObjectData();
		private NWN2ScalableObjectData m_cScalableData = new NWN2ScalableObjectData();
		// Same rule as the tint data: its UVScroll is dereferenced without a check in
		// AddTemplateEventHandlers.
		private NWN2UVScrollableObjectData m_cScrollData = new NWN2UVScrollableObjectData();

		// These three are public static delegate fields, not events. One handler therefore
		// receives changes from every placeable template and has to tell them apart by the sender
		// argument, and any code can reassign or invoke them.
		public static EventHandler ClassificationChanged;
		public static AppearanceChangedHandler AppearanceChanged;
		public static AnimationChangedHandler AnimationChanged;

		// Hooks the tint and UV-scroll change handlers as soon as the field initializers have
		// created those objects.
		public NWN2PlaceableTemplate()
		{
			this.InitCtorData();
		}

		// Public, so it can be called again, but each call adds the two handlers once more.
		// Calling it twice makes every tint or scroll change raise AppearanceChanged twice.
		public void InitCtorData()
		{
			AddTemplateEventHandlers();
		}

		// The Scale setter calls this only after it has stored a valid new scale and notified
		// AppearanceChanged, passing the scale that was in place before.
		public abstract void HandleScaleChanged( System.Numerics.Vector3 cOldScale );

		#region Public Members

		// Pair every call with EndAppearanceUpdate, because only that call sets the flag back to
		// true.
		public void BeginAppearanceUpdate()
		{
			m_bUpdateAppearance = false;
		}

		// Restores the flag and then raises a single AppearanceChanged with All, so listeners can
		// refresh everything at once after a batch of edits.
		public void EndAppearanceUpdate()
		{
			m_bUpdateAppearance = true;
			if ( AppearanceChanged != null ) {
				AppearanceChanged( this, AppearanceChangeType.All );
			}
		}

		public bool CanUpdateAppearance()
		{
			return m_bUpdateAppearance;
		}

		[Browsable( false )]
		public NWN2ObjectType ObjectType
		{
			get
			{
				return NWN2ObjectType.Placeable;
			}
		}

		// Hidden from the grid and read-only. It returns the tag, so Name, Tag and
		// VersionControlName always agree.
		[Browsable( false )]
		[OEICategory( typeof( IxvaBexResourceDummy ), "General" ) ]
		public string Name
		{
			get
			{
				return m_cObjectData.Tag;
			}
		}

		// A per-instance handler, unlike the static delegates. Only the Tag setter invokes it.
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

		[OEICategory( typeof( IxvaBexResourceDummy ), "Basics" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_LocalizedName" ) ]
		public OEIExoLocString LocalizedName
		{
			get
			{
				return m_cObjectData.LocalizedName;
			}
			// Any change to the localized name raises ClassificationChanged, even when the new
			// value equals the old one.
			set
			{
				m_cObjectData.LocalizedName = value;
				if ( ClassificationChanged != null )
					ClassificationChanged( this, EventArgs.Empty );
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Basics" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_Tag" )]
		public string Tag
		{
			get
			{
				return m_cObjectData.Tag;
			}
			// The old tag is captured before it is overwritten so the event arguments carry both
			// values, for example "chest01" then "chest02". NameChanged fires before
			// ClassificationChanged, and both fire even when the value is unchanged.
			set
			{
				string baseName = m_cObjectData.Tag;
				m_cObjectData.Tag = value;
				if ( NameChanged != null )
					NameChanged( this, new IxvaBex.Data.NameChangedEventArgs( this, baseName, value ) );
				if ( ClassificationChanged != null )
					ClassificationChanged( this, EventArgs.Empty );
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Basics" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_LocalizedDescription" ) ]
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

		[OEICategory( typeof( IxvaBexResourceDummy ), "Basics" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_Faction" )]
		[Editor( typeof( IxvaBex.NWN2.UI.NWN2FactionUITypeEditor ), typeof( UITypeEditor ) )]
		[TypeConverter( typeof( IxvaBex.NWN2.UI.NWN2FactionTypeConverter ) )]
		public uint Faction
		{
			get
			{
				return this.m_cSituatedObjectData.Faction;
			}
			set
			{
				this.m_cSituatedObjectData.Faction = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Basics" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_Conversation" )]
		[ResourceEntry( "DLG" )]
		[Editor( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryUITypeEditor ), typeof( UITypeEditor ) )]
		[TypeConverter( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryTypeConverter ) )]
		public IResourceEntry Conversation
		{
			get
			{
				return this.m_cSituatedObjectData.Conversation;
			}
			set
			{
				this.m_cSituatedObjectData.Conversation = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Basics" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_Classification" )]
		public string Classification
		{
			get
			{
				return this.m_cObjectData.Classification;
			}
			set
			{
				this.m_cObjectData.Classification = value;
				if ( ClassificationChanged != null )
					ClassificationChanged( this, EventArgs.Empty );
			}
		}

		// Looks up the "UTP" resource type on every read. LoadEverythingFromGFFStruct passes this
		// value to the object data.
		[Browsable( false )]
		public ushort ResourceType
		{
			get
			{
				return ObleLorTypes.GetResourceType( "UTP" );
			}
		}

		#region Scripts

		// The script properties in this region store into the situated-object data, with one
		// exception: OnLeftClick below lives in the placeable data. Each one is marked exportable
		// as a script.
		[OEICategory( typeof( IxvaBexResourceDummy ), "Scripts" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_OnClosed" )]
		[Editor( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryUITypeEditor ), typeof( UITypeEditor ) )]
		[TypeConverter( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryTypeConverter ) )]
		[ResourceEntry( "NSS" )]
		[NWN2ExportableProperty( NWN2ExportablePropertyType.Script )]
		public IResourceEntry OnClosed
		{
			get
			{
				return this.m_cSituatedObjectData.OnClosed;
			}
			set
			{
				this.m_cSituatedObjectData.OnClosed = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Scripts" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_OnConversation" )]
		[Editor( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryUITypeEditor ), typeof( UITypeEditor ) )]
		[TypeConverter( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryTypeConverter ) )]
		[ResourceEntry( "NSS" )]
		[NWN2ExportableProperty( NWN2ExportablePropertyType.Script )]
		public IResourceEntry OnConversation
		{
			get
			{
				return this.m_cSituatedObjectData.OnConversation;
			}
			set
			{
				this.m_cSituatedObjectData.OnConversation = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Scripts" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_OnDamaged" )]
		[Editor( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryUITypeEditor ), typeof( UITypeEditor ) )]
		[TypeConverter( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryTypeConverter ) )]
		[ResourceEntry( "NSS" )]
		[NWN2ExportableProperty( NWN2ExportablePropertyType.Script )]
		public IResourceEntry OnDamaged
		{
			get
			{
				return this.m_cSituatedObjectData.OnDamaged;
			}
			set
			{
				this.m_cSituatedObjectData.OnDamaged = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Scripts" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_OnDeath" )]
		[Editor( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryUITypeEditor ), typeof( UITypeEditor ) )]
		[TypeConverter( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryTypeConverter ) )]
		[ResourceEntry( "NSS" )]
		[NWN2ExportableProperty( NWN2ExportablePropertyType.Script )]
		public IResourceEntry OnDeath
		{
			get
			{
				return this.m_cSituatedObjectData.OnDeath;
			}
			set
			{
				this.m_cSituatedObjectData.OnDeath = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Scripts" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_OnDisarm" )]
		[Editor( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryUITypeEditor ), typeof( UITypeEditor ) )]
		[TypeConverter( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryTypeConverter ) )]
		[ResourceEntry( "NSS" )]
		[NWN2ExportableProperty( NWN2ExportablePropertyType.Script )]
		public IResourceEntry OnDisarm
		{
			get
			{
				return this.m_cSituatedObjectData.OnDisarm;
			}
			set
			{
				this.m_cSituatedObjectData.OnDisarm = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Scripts" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_OnHeartbeat" )]
		[Editor( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryUITypeEditor ), typeof( UITypeEditor ) )]
		[TypeConverter( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryTypeConverter ) )]
		[ResourceEntry( "NSS" )]
		[NWN2ExportableProperty( NWN2ExportablePropertyType.Script )]
		public IResourceEntry OnHeartbeat
		{
			get
			{
				return this.m_cSituatedObjectData.OnHeartbeat;
			}
			set
			{
				this.m_cSituatedObjectData.OnHeartbeat = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Scripts" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_OnLock" )]
		[Editor( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryUITypeEditor ), typeof( UITypeEditor ) )]
		[TypeConverter( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryTypeConverter ) )]
		[ResourceEntry( "NSS" )]
		[NWN2ExportableProperty( NWN2ExportablePropertyType.Script )]
		public IResourceEntry OnLock
		{
			get
			{
				return this.m_cSituatedObjectData.OnLock;
			}
			set
			{
				this.m_cSituatedObjectData.OnLock = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Scripts" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_OnMeleeAttacked" )]
		[Editor( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryUITypeEditor ), typeof( UITypeEditor ) )]
		[TypeConverter( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryTypeConverter ) )]
		[ResourceEntry( "NSS" )]
		[NWN2ExportableProperty( NWN2ExportablePropertyType.Script )]
		public IResourceEntry OnMeleeAttacked
		{
			get
			{
				return this.m_cSituatedObjectData.OnMeleeAttacked;
			}
			set
			{
				this.m_cSituatedObjectData.OnMeleeAttacked = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Scripts" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_OnOpen" )]
		[Editor( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryUITypeEditor ), typeof( UITypeEditor ) )]
		[TypeConverter( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryTypeConverter ) )]
		[ResourceEntry( "NSS" )]
		[NWN2ExportableProperty( NWN2ExportablePropertyType.Script )]
		public IResourceEntry OnOpen
		{
			get
			{
				return this.m_cSituatedObjectData.OnOpen;
			}
			set
			{
				this.m_cSituatedObjectData.OnOpen = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Scripts" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_OnSpellCastAt" )]
		[Editor( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryUITypeEditor ), typeof( UITypeEditor ) )]
		[TypeConverter( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryTypeConverter ) )]
		[ResourceEntry( "NSS" )]
		[NWN2ExportableProperty( NWN2ExportablePropertyType.Script )]
		public IResourceEntry OnSpellCastAt
		{
			get
			{
				return this.m_cSituatedObjectData.OnSpellCastAt;
			}
			set
			{
				this.m_cSituatedObjectData.OnSpellCastAt = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Scripts" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_OnTrapTriggered" )]
		[Editor( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryUITypeEditor ), typeof( UITypeEditor ) )]
		[TypeConverter( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryTypeConverter ) )]
		[ResourceEntry( "NSS" )]
		[NWN2ExportableProperty( NWN2ExportablePropertyType.Script )]
		public IResourceEntry OnTrapTriggered
		{
			get
			{
				return this.m_cSituatedObjectData.OnTrapTriggered;
			}
			set
			{
				this.m_cSituatedObjectData.OnTrapTriggered = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Scripts" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_OnUnlock" )]
		[Editor( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryUITypeEditor ), typeof( UITypeEditor ) )]
		[TypeConverter( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryTypeConverter ) )]
		[ResourceEntry( "NSS" )]
		[NWN2ExportableProperty( NWN2ExportablePropertyType.Script )]
		public IResourceEntry OnUnlock
		{
			get
			{
				return this.m_cSituatedObjectData.OnUnlock;
			}
			set
			{
				this.m_cSituatedObjectData.OnUnlock = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Scripts" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_OnUsed" )]
		[Editor( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryUITypeEditor ), typeof( UITypeEditor ) )]
		[TypeConverter( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryTypeConverter ) )]
		[ResourceEntry( "NSS" )]
		[NWN2ExportableProperty( NWN2ExportablePropertyType.Script )]
		public IResourceEntry OnUsed
		{
			get
			{
				return this.m_cSituatedObjectData.OnUsed;
			}
			set
			{
				this.m_cSituatedObjectData.OnUsed = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Scripts" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_OnUserDefined" )]
		[Editor( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryUITypeEditor ), typeof( UITypeEditor ) )]
		[TypeConverter( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryTypeConverter ) )]
		[ResourceEntry( "NSS" )]
		[NWN2ExportableProperty( NWN2ExportablePropertyType.Script )]
		public IResourceEntry OnUserDefined
		{
			get
			{
				return this.m_cSituatedObjectData.OnUserDefined;
			}
			set
			{
				this.m_cSituatedObjectData.OnUserDefined = value;
			}
		}

		// Its description key says OnClick, but the value is stored in the placeable data. It is
		// therefore saved and loaded by m_cPlaceableData, not with the other scripts.
		[OEICategory( typeof( IxvaBexResourceDummy ), "Scripts" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_OnClick" )]
		[Editor( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryUITypeEditor ), typeof( UITypeEditor ) )]
		[TypeConverter( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryTypeConverter ) )]
		[ResourceEntry( "NSS" )]
		[NWN2ExportableProperty( NWN2ExportablePropertyType.Script )]
		public IResourceEntry OnLeftClick
		{
			get
			{
				return m_cPlaceableData.OnLeftClick;
			}
			set
			{
				m_cPlaceableData.OnLeftClick = value;
			}
		}

		#endregion

		[OEICategory( typeof( IxvaBexResourceDummy ), "Scripts" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_Variables" )]
		[NWN2ExportableProperty( NWN2ExportablePropertyType.Variables )]
		public NWN2ScriptVarTable Variables
		{
			get
			{
				return this.m_cObjectData.Variables;
			}
			set
			{
				this.m_cObjectData.Variables = value;
			}
		}

		// Hidden from the grid. OpenState is the visible way to edit this value.
		[Browsable( false )]
		[OEICategory( typeof( IxvaBexResourceDummy ), "Appearance" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_AnimationState" )]
		public byte AnimationState
		{
			get
			{
				return m_cSituatedObjectData.AnimationState;
			}
			set
			{
				// The comparison uses the value read back after the store, so AnimationChanged
				// fires only when the stored state actually differs from the one before.
				byte before = m_cSituatedObjectData.AnimationState;
				m_cSituatedObjectData.AnimationState = value;

				// Because we're maintaining the field manually in SituatedObjectData
				if ( before != m_cSituatedObjectData.AnimationState && AnimationChanged != null ) {
					// If a listener throws, the old state is restored and the listeners are called
					// again so they see the rollback. The first exception is then rethrown. For
					// example, going from 0 to 1 with a failing handler leaves the state at 0,
					// with the handler called twice.
					try {
						AnimationChanged( this );
					}
					catch ( Exception e ) {
						m_cSituatedObjectData.AnimationState = before;
						AnimationChanged( this );
						throw e;
					}
				}
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Appearance" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_Appearance" )]
		public TwoDAReference Appearance
		{
			get
			{
				return this.m_cSituatedObjectData.Appearance;
			}
			// Listeners hear about the new appearance first, and then the subclass rebuilds its
			// hook points with bCreateDoors false.
			set
			{
				this.m_cSituatedObjectData.Appearance = value;
				if ( AppearanceChanged != null )
					AppearanceChanged( this, AppearanceChangeType.Appearance );

				UpdateHookPoints( false );
			}
		}


		// Changing this effect resource raises no AppearanceChanged, unlike the model appearance.
		[OEICategory( typeof( IxvaBexResourceDummy ), "Appearance" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_AppearanceSEF" )]
		[ResourceEntry( "SEF" )]
		public IResourceEntry AppearanceSEF
		{
			get
			{
				return m_cPlaceableData.AppearanceSEF;
			}
			set
			{
				m_cPlaceableData.AppearanceSEF = value;
			}
		}

		// Setting this goes through AnimationState, so the AnimationChanged notification and
		// rollback apply here too.
		[OEICategory( typeof( IxvaBexResourceDummy ), "Appearance" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_OpenState" )]
		public NWN2_PlaceableState OpenState
		{
			get
			{
				// Casting a byte to an enum does not throw for undefined values. An unnamed state
				// comes back as its raw number, and Idle is returned only if the AnimationState
				// getter itself throws.
				try {
					return (NWN2_PlaceableState)this.AnimationState;
				}
				catch ( Exception ) { }

				return NWN2_PlaceableState.Idle;
			}
			set
			{
				this.AnimationState = (byte)value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Appearance" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_Scale" )]
		[TypeConverter( typeof( Vector3TypeConverter ) )]
		public Vector3Ser Scale
		{
			get
			{
				return m_cScalableData.Scale;
			}
			set
			{
				// The old scale is captured before any check so HandleScaleChanged can compare old
				// against new.
				System.Numerics.Vector3 vecOldScale = ( System.Numerics.Vector3 ) this.Scale;
				// All three components must be strictly positive. A value such as (1, 0, 1), a
				// negative component or a NaN, which fails the comparison, is ignored silently:
				// nothing is stored and no event or scale handler runs.
				if ( value.X > 0.0 && value.Y > 0.0 && value.Z > 0.0 ) {
					m_cScalableData.Scale = value;
					if ( AppearanceChanged != null )
						AppearanceChanged( this, AppearanceChangeType.Appearance );

					HandleScaleChanged( vecOldScale );
				}
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Appearance" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_BodyBag" )]
		public TwoDAReference BodyBag
		{
			get
			{
				return m_cPlaceableData.BodyBag;
			}
			set
			{
				m_cPlaceableData.BodyBag = value;
			}
		}

		// The grid calls this UIScreen, but it reads and writes the placeable data's ContainerUI.
		[OEICategory( typeof( IxvaBexResourceDummy ), "Appearance" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_UIScreen" )]
		public TwoDAReference UIScreen
		{
			get
			{
				return m_cPlaceableData.ContainerUI;
			}
			set
			{
				m_cPlaceableData.ContainerUI = value;
			}
		}

		// Stored directly in the placeable data's field. The change raises an Appearance
		// notification, as ReceivesShadows does.
		[OEICategory( typeof( IxvaBexResourceDummy ), "Appearance" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_CastsShadow" )]
		public NWN2_SHADOW_CAST CastsShadow
		{
			get
			{
				return m_cPlaceableData.m_bCastsShadow;
			}
			set
			{
				m_cPlaceableData.m_bCastsShadow = value;
				if ( AppearanceChanged != null )
					AppearanceChanged( this, AppearanceChangeType.Appearance );
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Appearance" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_ReceivesShadows" )]
		public NWN2_SHADOW_RECEIVE ReceivesShadows
		{
			get
			{
				return m_cPlaceableData.m_bReceivesShadow;
			}
			set
			{
				m_cPlaceableData.m_bReceivesShadow = value;
				if ( AppearanceChanged != null )
					AppearanceChanged( this, AppearanceChangeType.Appearance );
			}
		}

		// Maps to MaxHitPoints. CurrentHP is stored separately, and neither setter checks it
		// against the other.
		[OEICategory( typeof( IxvaBexResourceDummy ), "Statistics" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_HitPoints" )]
		public short HitPoints
		{
			get
			{
				return this.m_cSituatedObjectData.MaxHitPoints;
			}
			set
			{
				this.m_cSituatedObjectData.MaxHitPoints = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Statistics" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_CurrentHP" )]
		public short CurrentHP
		{
			get
			{
				return this.m_cSituatedObjectData.CurrentHP;
			}
			set
			{
				this.m_cSituatedObjectData.CurrentHP = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Statistics" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_Hardness" )]
		public byte Hardness
		{
			get
			{
				return this.m_cSituatedObjectData.Hardness;
			}
			set
			{
				this.m_cSituatedObjectData.Hardness = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Statistics" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_FortitudeSave" )]
		public byte FortitudeSave
		{
			get
			{
				return this.m_cSituatedObjectData.FortitudeSave;
			}
			set
			{
				this.m_cSituatedObjectData.FortitudeSave = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Saving Throws" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_WillSave" )]
		public byte WillSave
		{
			get
			{
				return this.m_cSituatedObjectData.WillSave;
			}
			set
			{
				this.m_cSituatedObjectData.WillSave = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "SavingThrows" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_ReflexSave" )]
		public byte ReflexSave
		{
			get
			{
				return this.m_cSituatedObjectData.ReflexSave;
			}
			set
			{
				this.m_cSituatedObjectData.ReflexSave = value;
			}
		}

		// The lock properties are stored independently in the situated-object data. No setter
		// checks, for example, that KeyName is set when KeyRequired is true.
		[OEICategory( typeof( IxvaBexResourceDummy ), "Lock" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_Locked" )]
		public bool Locked
		{
			get
			{
				return this.m_cSituatedObjectData.Locked;
			}
			set
			{
				this.m_cSituatedObjectData.Locked = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Lock" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_OpenLockDC" )]
		public byte OpenLockDC
		{
			get
			{
				return this.m_cSituatedObjectData.OpenLockDC;
			}
			set
			{
				this.m_cSituatedObjectData.OpenLockDC = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Lock" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_KeyRequired" )]
		public bool KeyRequired
		{
			get
			{
				return this.m_cSituatedObjectData.KeyRequired;
			}
			set
			{
				this.m_cSituatedObjectData.KeyRequired = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Lock" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_KeyName" )]
		public string KeyName
		{
			get
			{
				return this.m_cSituatedObjectData.KeyName;
			}
			set
			{
				this.m_cSituatedObjectData.KeyName = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Lock" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_AutoRemoveKey" )]
		public bool AutoRemoveKey
		{
			get
			{
				return this.m_cSituatedObjectData.AutoRemoveKey;
			}
			set
			{
				this.m_cSituatedObjectData.AutoRemoveKey = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Lock" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_Lockable" )]
		public bool Lockable
		{
			get
			{
				return this.m_cSituatedObjectData.Lockable;
			}
			set
			{
				this.m_cSituatedObjectData.Lockable = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Lock" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_CloseLockDC" )]
		public byte CloseLockDC
		{
			get
			{
				return this.m_cSituatedObjectData.CloseLockDC;
			}
			set
			{
				this.m_cSituatedObjectData.CloseLockDC = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Lock" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_KeyRequiredFeedbackMessage" )]
		public string KeyRequiredFeedbackMessage
		{
			get
			{
				return this.m_cSituatedObjectData.KeyRequiredFeedbackMessage;
			}
			set
			{
				this.m_cSituatedObjectData.KeyRequiredFeedbackMessage = value;
			}
		}


		// The class-level group-enabler attribute names this property as the one that governs the
		// listed trap properties.
		[OEICategory( typeof( IxvaBexResourceDummy ), "Trap" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_TrapFlag" )]
		public bool TrapFlag
		{
			get
			{
				return m_cSituatedObjectData.TrapFlag;
			}
			set
			{
				m_cSituatedObjectData.TrapFlag = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Trap" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_TrapType" )]
		public TwoDAReference TrapType
		{
			get
			{
				return m_cSituatedObjectData.TrapType;
			}
			set
			{
				m_cSituatedObjectData.TrapType = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Trap" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_TrapDetectable" )]
		public bool TrapDetectable
		{
			get
			{
				return m_cSituatedObjectData.TrapDetectable;
			}
			set
			{
				m_cSituatedObjectData.TrapDetectable = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Trap" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_TrapDetectDC" )]
		public byte TrapDetectDC
		{
			get
			{
				return m_cSituatedObjectData.TrapDetectDC;
			}
			set
			{
				m_cSituatedObjectData.TrapDetectDC = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Trap" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_TrapDisarmable" )]
		public bool TrapDisarmable
		{
			get
			{
				return m_cSituatedObjectData.TrapDisarmable;
			}
			set
			{
				m_cSituatedObjectData.TrapDisarmable = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Trap" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_DisarmDC" )]
		public byte DisarmDC
		{
			get
			{
				return m_cSituatedObjectData.DisarmDC;
			}
			set
			{
				m_cSituatedObjectData.DisarmDC = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Trap" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_TrapOneShot" )]
		public bool TrapOneShot
		{
			get
			{
				return m_cSituatedObjectData.TrapOneShot;
			}
			set
			{
				m_cSituatedObjectData.TrapOneShot = value;
			}
		}

		// RefreshProperties.All makes the property grid query every property again after this
		// value changes.
		[OEICategory( typeof( IxvaBexResourceDummy ), "Trap" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_TrapRecoverable" )]
		[RefreshProperties( RefreshProperties.All )]
		public bool TrapRecoverable
		{
			get
			{
				return m_cSituatedObjectData.TrapRecoverable;
			}
			set
			{
				m_cSituatedObjectData.TrapRecoverable = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Trap" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_TrapActive" )]
		[RefreshProperties( RefreshProperties.All )]
		public bool TrapActive
		{
			get
			{
				return m_cSituatedObjectData.TrapActive;
			}
			set
			{
				m_cSituatedObjectData.TrapActive = value;
			}
		}

		// Returns Name, which is the tag.
		[Browsable( false )]
		public string VersionControlName
		{
			get
			{
				return this.Name;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Appearance" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_Tint" )]
		[IxvaBex.NWN2.Views.StartExpanded]
		[NWN2ExportableProperty( NWN2ExportablePropertyType.Tint )]
		public OEITintSet Tint
		{
			get
			{
				return m_cTintData.Tint;
			}
			// The handler comes off the old tint set before the swap and goes onto the new one
			// after it. This works because delegates built from the same target and method compare
			// equal. Only the current set's changes are forwarded, null is accepted, and one Tint
			// notification fires.
			set
			{
				if ( m_cTintData.Tint != null )
					m_cTintData.Tint.TintChanged -= new EventHandler( this.HandleTintChanged );
				m_cTintData.Tint = value;
				if ( m_cTintData.Tint != null )
					m_cTintData.Tint.TintChanged += new EventHandler( this.HandleTintChanged );

				if ( AppearanceChanged != null )
					AppearanceChanged( this, AppearanceChangeType.Tint );
			}
		}

		public OEIUVScrollSet UVScroll
		{
			get
			{
				return m_cScrollData.UVScroll;
			}
			// Same swap as Tint: the old scroll set loses the handler, the new non-null one gains
			// it, and one UVScroll notification fires.
			set
			{
				if ( m_cScrollData.UVScroll != null )
					m_cScrollData.UVScroll.UVScrollChanged -= new EventHandler( this.HandleUVScrollChanged );
				m_cScrollData.UVScroll = value;
				if ( m_cScrollData.UVScroll != null )
					m_cScrollData.UVScroll.UVScrollChanged += new EventHandler( this.HandleUVScrollChanged );

				if ( AppearanceChanged != null )
					AppearanceChanged( this, AppearanceChangeType.UVScroll );
			}
		}

		#region Placeable Data

		// Stored in the placeable data, so it is saved with the placeable part rather than the
		// situated scripts.
		[OEICategory( typeof( IxvaBexResourceDummy ), "Scripts" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_OnInvDisturbed" )]
		[Editor( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryUITypeEditor ), typeof( UITypeEditor ) )]
		[TypeConverter( typeof( IxvaBex.NWN2.UI.ScriptResourceEntryTypeConverter ) )]
		[ResourceEntry( "NSS" )]
		[NWN2ExportableProperty( NWN2ExportablePropertyType.Script )]
		public IResourceEntry OnInvDisturbed
		{
			get
			{
				return m_cPlaceableData.OnInvDisturbed;
			}
			set
			{
				m_cPlaceableData.OnInvDisturbed = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_Static" )]
		public bool Static
		{
			get
			{
				return m_cPlaceableData.Static;
			}
			// Reports AffectsWalkmesh, not Appearance, because this flag changes how walkmesh
			// generation treats the placeable.
			set
			{
				m_cPlaceableData.Static = value;
				if ( AppearanceChanged != null )
					AppearanceChanged( this, AppearanceChangeType.AffectsWalkmesh );
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_Usable" )]
		public bool Usable
		{
			get
			{
				return m_cPlaceableData.Usable;
			}
			set
			{
				m_cPlaceableData.Usable = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_Plot" )]
		public bool Plot
		{
			get
			{
				return this.m_cSituatedObjectData.Plot;
			}
			set
			{
				this.m_cSituatedObjectData.Plot = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_HasInventory" )]
		public bool HasInventory
		{
			get
			{
				return m_cPlaceableData.HasInventory;
			}
			set
			{
				m_cPlaceableData.HasInventory = value;
			}
		}

		// Stored as given. Nothing here checks it against HasInventory or limits its range.
		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_InventorySize" )]
		public short InventorySize
		{
			get
			{
				return m_cPlaceableData.InventorySize;
			}
			set
			{
				m_cPlaceableData.InventorySize = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_DynamicCollisions" )]
		public bool DynamicCollisions
		{
			get
			{
				return m_cPlaceableData.DynamicCollisions;
			}
			set
			{
				m_cPlaceableData.DynamicCollisions = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_IsWalkable" )]
		public bool IsWalkable
		{
			get
			{
				return m_cPlaceableData.m_bIsWalkable;
			}
			set
			{
				m_cPlaceableData.m_bIsWalkable = value;
				if ( AppearanceChanged != null )
					AppearanceChanged( this, AppearanceChangeType.AffectsWalkmesh );	// Walkmesh generation will perform extra algorithms for placeables that are walkable
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_BlocksLineOfSight" )]
		[ReadOnly( true )]
		public bool BlocksLineOfSight
		{
			// Reads the appearance's 2DA through TwoDAManager and parses the "BlockLOS" cell at
			// the appearance row with the invariant culture. If the cell is empty or not an
			// integer, TryParse leaves 0 and the result is false; "1" gives true. The value is
			// computed on each read and never stored, so it is not saved.
			get
			{
				TwoDAFile cCurrentFile = TwoDAManager.Instance.Get( this.Appearance.TwoDAName );
				int nBlocksLOS = 0;
				int.TryParse( cCurrentFile[ "BlockLOS" ][ this.Appearance.Row ], System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture, out nBlocksLOS );
				return nBlocksLOS != 0;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_ReceivesInterfaceProjectedTextures" )]
		[ReadOnly( true )]
		public bool ReceivesInterfaceProjectedTextures
		{
			// Works like BlocksLineOfSight, but reads the "InterfacePT" column, and any non-zero
			// integer means true.
			get
			{
				TwoDAFile cCurrentFile = TwoDAManager.Instance.Get( this.Appearance.TwoDAName );
				int nInterfacePT = 0;
				int.TryParse( cCurrentFile[ "InterfacePT" ][ this.Appearance.Row ], System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture, out nInterfacePT );
				return nInterfacePT != 0;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Data_Templates_NWN2PlaceableTemplate_DefaultActionPreference" )]
		public NWN2PlaceableTemplateData.DefaultAction DefaultActionPreference
		{
			get
			{
				return m_cPlaceableData.DefaultActionPreference;
			}
			set
			{
				m_cPlaceableData.DefaultActionPreference = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_Interruptable" )]
		public bool Interruptable
		{
			get
			{
				return this.m_cSituatedObjectData.Interruptable;
			}
			set
			{
				this.m_cSituatedObjectData.Interruptable = value;
			}
		}

		[OEICategory( typeof( IxvaBexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( IxvaBexResourceDummy ), "Description_IxvaBex_Generic_Template_CanTalkToNonPlayerOwnedCreatures" )]
		public bool CanTalkToNonPlayerOwnedCreatures
		{
			get
			{
				return m_cPlaceableData.CanTalkToNonPlayerOwnedCreatures;
			}
			set
			{
				m_cPlaceableData.CanTalkToNonPlayerOwnedCreatures = value;
			}
		}

		#endregion

		// Writes all six parts into the same struct in a fixed order, with the object data using
		// "LocName" as its name key. It is virtual so subclasses can add fields, and they must
		// keep the load order matching.
		public virtual void SaveEverythingIntoGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
		{
			m_cObjectData.SaveIntoGFFStruct( cStruct, bIsBlueprint, "LocName" );

			m_cSituatedObjectData.SaveIntoGFFStruct( cStruct, bIsBlueprint );

			m_cPlaceableData.SaveIntoGFFStruct( cStruct, bIsBlueprint );

			m_cTintData.SaveIntoGFFStruct( cStruct );

			m_cScalableData.SaveIntoStruct( cStruct );

			m_cScrollData.SaveIntoGFFStruct( cStruct );
		}

		// Mirrors the save order. The object data also receives the UTP resource type. No change
		// events are raised while loading.
		public virtual void LoadEverythingFromGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
		{
			m_cObjectData.LoadFromGFFStruct( cStruct, bIsBlueprint, ResourceType, "LocName" );

			m_cSituatedObjectData.LoadFromGFFStruct( cStruct, bIsBlueprint );

			m_cPlaceableData.LoadFromGFFStruct( cStruct, bIsBlueprint );

			m_cTintData.LoadFromGFFStruct( cStruct );

			m_cScalableData.LoadFromStruct( cStruct );

			m_cScrollData.LoadFromGFFStruct( cStruct );
		}

		// Only another placeable template is accepted. Any other template type, or null, throws
		// before any field is touched, so a failed call leaves this object unchanged.
		public void CopyFromTemplate( INWN2Template cTemplate )
		{
			NWN2PlaceableTemplate cPlaceableTemplate = cTemplate as NWN2PlaceableTemplate;
			if ( cPlaceableTemplate == null ) {
				throw new Exception( "Tried to copy from an invalid template" );
			}

			// Each part is replaced with what CommonUtils.SerializationClone returns for the
			// source's matching part, and the object is rebuilt field by field.
			m_cObjectData = ( NWN2ObjectTemplateData ) CommonUtils.SerializationClone( cPlaceableTemplate.m_cObjectData );

			m_cSituatedObjectData = ( NWN2SituatedObjectTemplateData ) CommonUtils.SerializationClone( cPlaceableTemplate.m_cSituatedObjectData );

			m_cPlaceableData = ( NWN2PlaceableTemplateData ) CommonUtils.SerializationClone( cPlaceableTemplate.m_cPlaceableData );

			m_cTintData = ( NWN2TintableObjectData ) CommonUtils.SerializationClone( cPlaceableTemplate.m_cTintData );

			m_cScalableData = ( NWN2ScalableObjectData ) CommonUtils.SerializationClone( cPlaceableTemplate.m_cScalableData );

			m_cScrollData = ( NWN2UVScrollableObjectData ) CommonUtils.SerializationClone( cPlaceableTemplate.m_cScrollData );

			// The tint and UV-scroll objects are new after cloning, so the handlers must be
			// attached to them. No name, classification or appearance events are raised here, even
			// though the tag and appearance may now differ.
			AddTemplateEventHandlers();
		}

		// Returns a new, empty collection on every call. GetResourcesToVersionControl returns the
		// same result.
		public ResourceEntryCollection GetResourcesToExport()
		{
			ResourceEntryCollection cExports = new ResourceEntryCollection();
			return cExports;
		}

		public ResourceEntryCollection GetResourcesToVersionControl()
		{
			return GetResourcesToExport();
		}

		// The Appearance setter calls this after notifying listeners, passing false.
		public abstract void UpdateHookPoints(bool bCreateDoors);

		// Collects dependencies only through NWN2TemplateUtils.GetBasicDependencies applied to
		// this template, merged into a new collection.
		public ResourceEntryCollection GetResourceDependencies()
		{
			ResourceEntryCollection cExports = new ResourceEntryCollection();
			cExports.Merge( NWN2TemplateUtils.GetBasicDependencies( this ) );
			return cExports;
		}

		#endregion

		// Forwards a change inside the current tint set as a Tint notification, with this template
		// as the sender rather than the tint set.
		private void HandleTintChanged( object sender, EventArgs e )
		{
			if ( AppearanceChanged != null )
				AppearanceChanged( this, AppearanceChangeType.Tint );
		}

		// Forwards a change inside the current scroll set as a UVScroll notification, with this
		// template as the sender.
		private void HandleUVScrollChanged( object sender, EventArgs e )
		{
			if ( AppearanceChanged != null )
				AppearanceChanged( this, AppearanceChangeType.UVScroll );
		}

		// Called from the constructor, through InitCtorData, and from CopyFromTemplate. It adds
		// the handlers without removing earlier ones, so it must run once for each new pair of
		// tint and scroll objects.
		private void AddTemplateEventHandlers()
		{
			m_cTintData.Tint.TintChanged += new EventHandler( this.HandleTintChanged );
			m_cScrollData.UVScroll.UVScrollChanged += new EventHandler( this.HandleUVScrollChanged );
		}
	}
}
