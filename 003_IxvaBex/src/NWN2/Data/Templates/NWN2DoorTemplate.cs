/*
 * Holds the editable data of a door blueprint and shows it as property-grid properties, stored in
 * six groups: object, situated-object, door, tint, scale and UV scroll. Property getters and
 * setters forward to those groups, and some setters also raise the per-instance NameChanged
 * handler or the class-wide ClassificationChanged, AppearanceChanged or AnimationChanged delegates
 * so views can refresh. Saving and loading walk the same six groups in the same order against one
 * GFF struct. CopyFromTemplate deep-clones every group from another door template and then
 * re-hooks tint and UV-scroll notifications. Subclasses supply HandleScaleChanged, which runs
 * after each accepted scale change.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Numerics;
using NWN2Game;
using IxvaBex.NWN2.UI;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.IO.TwoDA;
using DaltaVex.Utils;
using OEILocalization;

namespace IxvaBex.NWN2.Data.Templates
{
	/// <summary>
	/// The class is abstract because HandleScaleChanged has no body here. The GroupEnabler
	/// attribute names TrapFlag together with five trap properties; TrapRecoverable, TrapActive and
	/// DisarmDC are not in that list.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(GroupEnablerTypeConverter))]
	[GroupEnabler("TrapFlag", true, true, @"TrapOneShot", @"TrapType", @"TrapDisarmable", @"TrapDetectDC", @"TrapDetectable")]
	public abstract class NWN2DoorTemplate
		: INWN2Template, INWN2Object, INWN2SituatedObject, INWN2Exportable, INWN2Tintable, INWN2ScalableObject, INWN2UVScrollable, IRunOnSerializationClone
	{
		/// <summary>
		/// Starts true, is set false by BeginAppearanceUpdate and true again by
		/// EndAppearanceUpdate, and is read only through CanUpdateAppearance. The setters in this
		/// class raise AppearanceChanged whatever its value.
		/// </summary>
		private bool m_bUpdateAppearance = true;
		/// <summary>
		/// Tag, names, description, classification and variables live here. The field is internal
		/// rather than private, and CopyFromTemplate reads this group and the next two from the
		/// source template when it clones them.
		/// </summary>
		internal  NWN2ObjectTemplateData m_cObjectData = new NWN2ObjectTemplateData();
		/// <summary>
		/// Backs the properties shared with other placed objects: conversation, faction, hit
		/// points, saves, lock, trap and most event scripts.
		/// </summary>
		internal  NWN2SituatedObjectTemplateData m_cSituatedObjectData = new NWN2SituatedObjectTemplateData(true);
		/// <summary>
		/// Backs the door-only properties: shadows, Static, generic type, load screen, transition
		/// link and the OnClick and OnFailToOpen scripts.
		/// </summary>
		internal  NWN2DoorTemplateData m_cDoorData = new NWN2DoorTemplateData();
		
		/// <summary>
		/// The three delegates below are static fields, so one subscriber receives changes from
		/// every door template instance, and the sender argument says which instance changed. Any
		/// code can assign or invoke them because they are public fields, not events.
		/// </summary>
		public static EventHandler ClassificationChanged;
		public static AppearanceChangedHandler AppearanceChanged;
		public static AnimationChangedHandler AnimationChanged;

		// Tintable data
		NWN2TintableObjectData m_cTintData = new NWN2TintableObjectData();

		// Scalable data
		NWN2ScalableObjectData m_cScalableData = new NWN2ScalableObjectData();

		// UVScroll data
		NWN2UVScrollableObjectData m_cScrollData = new NWN2UVScrollableObjectData();

		#region INWN2Object Members

		/// <summary>
		/// Unlike the static delegates, this handler belongs to one instance and is raised only by
		/// the Tag setter.
		/// </summary>
		private IxvaBex.Data.NameChangedEventHandler m_cNameChanged = null;

		[Browsable(false)]
		public NWN2ObjectType ObjectType
		{
			// Always Door, whatever the instance's data.
			get { return NWN2ObjectType.Door; }
		}

		[Browsable(false)]
		public IxvaBex.Data.NameChangedEventHandler NameChanged
		{
			get { return m_cNameChanged; }
			set { m_cNameChanged = value; }
		}

		/// <summary>
		/// Read-only and hidden from the property grid. It returns the Tag, so renaming goes
		/// through Tag and its NameChanged notification.
		/// </summary>
		[Browsable(false)]
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		public string Name { get { return m_cObjectData.Tag; } }

		/// <summary>
		/// Setting the localized name also raises ClassificationChanged. LocalizedDescription does
		/// not do this.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LocalizedName")]
		public OEIExoLocString LocalizedName
		{
			get { return m_cObjectData.LocalizedName; }
			set
			{
				m_cObjectData.LocalizedName = value;

				if ( ClassificationChanged != null )
				{
					ClassificationChanged( this, EventArgs.Empty );
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tag")]
		public string Tag
		{
			get { return m_cObjectData.Tag; }
			set
			{
				// The old tag is read before the overwrite so NameChanged can carry both values.
				// The event fires even when the new tag equals the old one.
				string sOldName = m_cObjectData.Tag;
				m_cObjectData.Tag = value;
				if ( NameChanged != null )
				{
					NameChanged( this, new IxvaBex.Data.NameChangedEventArgs( this, sOldName, value ) );
				}

				// ClassificationChanged follows NameChanged, so a handler of the later event
				// already sees NameChanged handlers' work done.
				if ( ClassificationChanged != null )
				{
					ClassificationChanged( this, EventArgs.Empty );
				}
			}
		}
		#endregion

		#region INWN2Template Members
		[Browsable(false)]
		public ushort ResourceType
		{
			// Looks up the resource type code for the "UTD" extension on each read.
			// LoadEverythingFromGFFStruct passes it to the object data group.
			get { return ObleLorTypes.GetResourceType(@"UTD"); }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LocalizedDescription")]
		public OEIExoLocString LocalizedDescription
		{
			get { return m_cObjectData.LocalizedDescription; }
			set { m_cObjectData.LocalizedDescription = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[ResourceEntry("DLG")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_CloseLockDC")]
		public IResourceEntry Conversation
		{
			// Stored in the situated-object group, not the door group, so CopyFromTemplate and
			// save/load handle it with the other shared fields.
			get { return m_cSituatedObjectData.Conversation; }
			set { m_cSituatedObjectData.Conversation = value; }
		}
	
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[TypeConverter(typeof(NWN2FactionTypeConverter))]
		[Editor(typeof(NWN2FactionUITypeEditor), typeof(UITypeEditor))]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Faction")]
		public uint Faction
		{
			get { return m_cSituatedObjectData.Faction; }
			set { m_cSituatedObjectData.Faction = value; }
		}
		
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Classification")]
		public string Classification
		{
			get { return m_cObjectData.Classification; }
			set
			{
				// Like LocalizedName and Tag, this raises ClassificationChanged after storing,
				// with no check for an unchanged value.
				m_cObjectData.Classification = value;

				if ( ClassificationChanged != null )
				{
					ClassificationChanged( this, EventArgs.Empty );
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[NWN2ExportableProperty( NWN2ExportablePropertyType.Variables )]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Variables")]
		public NWN2ScriptVarTable Variables
		{
			get { return m_cObjectData.Variables; }
			set { m_cObjectData.Variables = value; }
		}


		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Appearance")]
		public TwoDAReference Appearance
		{
			// Changing the appearance row raises AppearanceChanged with the Appearance kind so a
			// view can rebuild the model.
			get { return m_cSituatedObjectData.Appearance; }
			set
			{
				m_cSituatedObjectData.Appearance = value;

				if (NWN2DoorTemplate.AppearanceChanged != null)
				{
					NWN2DoorTemplate.AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		/// <summary>
		/// Hidden from the grid; DoorState is the visible view of the same stored byte.
		/// </summary>
		[Browsable(false)]
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_AnimationState")]
		public byte AnimationState
		{
			get { return m_cSituatedObjectData.AnimationState; }
			set
			{
				// The old state is kept so AnimationChanged fires only on a real change. For
				// example, writing 1 over a stored 1 raises nothing, while writing 2 over 1 raises
				// it once.
				byte oldState = m_cSituatedObjectData.AnimationState;
				m_cSituatedObjectData.AnimationState = value;

				if ( oldState != m_cSituatedObjectData.AnimationState
					&& AnimationChanged != null )
				{
					AnimationChanged( this );
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Data_Templates_NWN2DoorTemplate_DoorState")]
		public NWN2_DoorState DoorState
		{
			get
			{
				try
				{
					// The byte from AnimationState is shown as the door-state enum, so this
					// property and AnimationState read and write one shared value.
					return (NWN2_DoorState) AnimationState;
				}
				catch ( Exception ) { }

				return NWN2_DoorState.NWN2_DOOR_STATE_CLOSED;
			}
			// Goes through AnimationState rather than writing the data group, so the change check
			// and AnimationChanged apply here too.
			set { AnimationState = (byte) value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_CastsShadow")]
		public NWN2_SHADOW_CAST CastsShadow
		{
			// Stored in the door group. Both shadow setters raise the Appearance kind of
			// AppearanceChanged because shadows are drawn with the model.
			get { return m_cDoorData.m_bCastsShadow; }
			set
			{
				m_cDoorData.m_bCastsShadow = value;

				if ( NWN2DoorTemplate.AppearanceChanged != null )
				{
					NWN2DoorTemplate.AppearanceChanged( this, AppearanceChangeType.Appearance );
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		public NWN2_SHADOW_RECEIVE ReceivesShadows
		{
			get { return m_cDoorData.m_bReceivesShadow; }
			set
			{
				m_cDoorData.m_bReceivesShadow = value;

				if ( NWN2DoorTemplate.AppearanceChanged != null )
				{
					NWN2DoorTemplate.AppearanceChanged( this, AppearanceChangeType.Appearance );
				}
			}
		}


		[OEICategory(typeof(IxvaBexResourceDummy), "Statistics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_HitPoints")]
		public short HitPoints
		{
			// Shown as HitPoints but stored as the maximum; CurrentHP below is a separate stored
			// value and is not clamped against it here.
			get { return m_cSituatedObjectData.MaxHitPoints; }
			set { m_cSituatedObjectData.MaxHitPoints = value; }
		}
		
		[OEICategory(typeof(IxvaBexResourceDummy), "Statistics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_CurrentHP")]
		public short CurrentHP
		{
			get { return m_cSituatedObjectData.CurrentHP; }
			set { m_cSituatedObjectData.CurrentHP = value; }
		}
		
		[OEICategory(typeof(IxvaBexResourceDummy), "Statistics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Hardness")]
		public byte Hardness
		{
			get { return m_cSituatedObjectData.Hardness; }
			set { m_cSituatedObjectData.Hardness = value; }
		}
	
		[OEICategory(typeof(IxvaBexResourceDummy), "Statistics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_FortitudeSave")]
		public byte FortitudeSave
		{
			get { return m_cSituatedObjectData.FortitudeSave; }
			set { m_cSituatedObjectData.FortitudeSave = value; }
		}
		
		[OEICategory(typeof(IxvaBexResourceDummy), "Statistics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_ReflexSave")]
		public byte ReflexSave
		{
			get { return m_cSituatedObjectData.ReflexSave; }
			set { m_cSituatedObjectData.ReflexSave = value; }
		}
		
		[OEICategory(typeof(IxvaBexResourceDummy), "Statistics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_WillSave")]
		public byte WillSave
		{
			get { return m_cSituatedObjectData.WillSave; }
			set { m_cSituatedObjectData.WillSave = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2DoorTemplate_Static")]
		public bool Static
		{
			// Stored in the door group, unlike the other Behavior flags, which sit in the
			// situated-object group.
			get { return m_cDoorData.bStatic; }
			set { m_cDoorData.bStatic = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Interruptable")]
		public bool Interruptable
		{
			get { return m_cSituatedObjectData.Interruptable; }
			set { m_cSituatedObjectData.Interruptable = value; }
		}
		
		[OEICategory(typeof(IxvaBexResourceDummy), "Lock")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Locked")]
		public bool Locked
		{
			// The lock properties below are plain pass-throughs; none of them checks the others,
			// so for example Locked can be true while Lockable is false.
			get { return m_cSituatedObjectData.Locked; }
			set { m_cSituatedObjectData.Locked = value; }
		}
		
		[OEICategory(typeof(IxvaBexResourceDummy), "Lock")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_OpenLockDC")]
		public byte OpenLockDC
		{
			get { return m_cSituatedObjectData.OpenLockDC; }
			set { m_cSituatedObjectData.OpenLockDC = value; }
		}
		
		[OEICategory(typeof(IxvaBexResourceDummy), "Lock")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_KeyRequired")]
		public bool KeyRequired
		{
			get { return m_cSituatedObjectData.KeyRequired; }
			set { m_cSituatedObjectData.KeyRequired = value; }
		}
		
		[OEICategory(typeof(IxvaBexResourceDummy), "Lock")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_KeyName")]
		public string KeyName
		{
			get { return m_cSituatedObjectData.KeyName; }
			set { m_cSituatedObjectData.KeyName = value; }
		}
		
		[OEICategory(typeof(IxvaBexResourceDummy), "Lock")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_AnimationState")]
		public bool AutoRemoveKey
		{
			get { return m_cSituatedObjectData.AutoRemoveKey; }
			set { m_cSituatedObjectData.AutoRemoveKey = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Lock")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Lockable")]
		public bool Lockable
		{
			get { return m_cSituatedObjectData.Lockable; }
			set { m_cSituatedObjectData.Lockable = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Lock")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_AutoRemoveKey")]
		public byte CloseLockDC
		{
			get { return m_cSituatedObjectData.CloseLockDC; }
			set { m_cSituatedObjectData.CloseLockDC = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Lock")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_KeyRequiredFeedbackMessage")]
		public string KeyRequiredFeedbackMessage
		{
			get { return m_cSituatedObjectData.KeyRequiredFeedbackMessage; }
			set { m_cSituatedObjectData.KeyRequiredFeedbackMessage = value; }
		}
		#endregion
		
		/// <summary>
		/// Each script hook below is edited as an NSS resource entry and marked exportable as a
		/// script. Most are stored in the situated-object group; OnClick and OnFailToOpen sit in
		/// the door group.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[ResourceEntry("NSS")]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_OnClosed")]
		public IResourceEntry OnClosed
		{
			get { return m_cSituatedObjectData.OnClosed; }
			set { m_cSituatedObjectData.OnClosed = value; }
		}
		
		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[ResourceEntry("NSS")]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_OnConversation")]
		public IResourceEntry OnConversation
		{
			get { return m_cSituatedObjectData.OnConversation; }
			set { m_cSituatedObjectData.OnConversation = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[ResourceEntry("NSS")]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_OnDamaged")]
		public IResourceEntry OnDamaged
		{
			get { return m_cSituatedObjectData.OnDamaged; }
			set { m_cSituatedObjectData.OnDamaged = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[ResourceEntry("NSS")]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_OnDeath")]
		public IResourceEntry OnDeath
		{
			get { return m_cSituatedObjectData.OnDeath; }
			set { m_cSituatedObjectData.OnDeath = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[ResourceEntry("NSS")]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_OnDisarm")]
		public IResourceEntry OnDisarm
		{
			get { return m_cSituatedObjectData.OnDisarm; }
			set { m_cSituatedObjectData.OnDisarm = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[ResourceEntry("NSS")]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_OnHeartbeat")]
		public IResourceEntry OnHeartbeat
		{
			get { return m_cSituatedObjectData.OnHeartbeat; }
			set { m_cSituatedObjectData.OnHeartbeat = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[ResourceEntry("NSS")]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_OnLock")]
		public IResourceEntry OnLock
		{
			get { return m_cSituatedObjectData.OnLock; }
			set { m_cSituatedObjectData.OnLock = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[ResourceEntry("NSS")]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_OnMeleeAttacked")]
		public IResourceEntry OnMeleeAttacked
		{
			get { return m_cSituatedObjectData.OnMeleeAttacked; }
			set { m_cSituatedObjectData.OnMeleeAttacked = value; }
		}
		
		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[ResourceEntry("NSS")]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_OnOpen")]
		public IResourceEntry OnOpen
		{
			get { return m_cSituatedObjectData.OnOpen; }
			set { m_cSituatedObjectData.OnOpen = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[ResourceEntry("NSS")]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_OnSpellCastAt")]
		public IResourceEntry OnSpellCastAt
		{
			get { return m_cSituatedObjectData.OnSpellCastAt; }
			set { m_cSituatedObjectData.OnSpellCastAt = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[ResourceEntry("NSS")]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_OnTrapTriggered")]
		public IResourceEntry OnTrapTriggered
		{
			get { return m_cSituatedObjectData.OnTrapTriggered; }
			set { m_cSituatedObjectData.OnTrapTriggered = value; }
		}
		
		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[ResourceEntry("NSS")]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_OnUnlock")]
		public IResourceEntry OnUnlock
		{
			get { return m_cSituatedObjectData.OnUnlock; }
			set { m_cSituatedObjectData.OnUnlock = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[ResourceEntry("NSS")]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_OnUsed")]
		public IResourceEntry OnUsed
		{
			get { return m_cSituatedObjectData.OnUsed; }
			set { m_cSituatedObjectData.OnUsed = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[ResourceEntry("NSS")]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_OnUserDefined")]
		public IResourceEntry OnUserDefined
		{
			get { return m_cSituatedObjectData.OnUserDefined; }
			set { m_cSituatedObjectData.OnUserDefined = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Plot")]
		public bool Plot
		{
			get { return m_cSituatedObjectData.Plot; }
			set { m_cSituatedObjectData.Plot = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Trap")]
		[RefreshProperties(RefreshProperties.All)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_TrapFlag")]
		public bool TrapFlag
		{
			// RefreshProperties.All makes a property grid re-query every property after this
			// changes, so the display can follow the new trap state.
			get { return m_cSituatedObjectData.TrapFlag; }
			set { m_cSituatedObjectData.TrapFlag = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Trap")]
		[RefreshProperties(RefreshProperties.All)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_TrapRecoverable")]
		public bool TrapRecoverable
		{
			get { return m_cSituatedObjectData.TrapRecoverable; }
			set { m_cSituatedObjectData.TrapRecoverable = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Trap")]
		[RefreshProperties(RefreshProperties.All)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_TrapActive")]
		public bool TrapActive
		{
			get { return m_cSituatedObjectData.TrapActive; }
			set { m_cSituatedObjectData.TrapActive = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Trap")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_TrapType")]
		public TwoDAReference TrapType
		{
			// A row reference into a 2DA table; no check here ties it to TrapFlag.
			get { return m_cSituatedObjectData.TrapType; }
			set { m_cSituatedObjectData.TrapType = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Trap")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_TrapDetectable")]
		public bool TrapDetectable
		{
			get { return m_cSituatedObjectData.TrapDetectable; }
			set { m_cSituatedObjectData.TrapDetectable = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Trap")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_TrapDetectDC")]
		public byte TrapDetectDC
		{
			get { return m_cSituatedObjectData.TrapDetectDC; }
			set { m_cSituatedObjectData.TrapDetectDC = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Trap")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_TrapDisarmable")]
		public bool TrapDisarmable
		{
			get { return m_cSituatedObjectData.TrapDisarmable; }
			set { m_cSituatedObjectData.TrapDisarmable = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Trap")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_DisarmDC")]
		public byte DisarmDC
		{
			get { return m_cSituatedObjectData.DisarmDC; }
			set { m_cSituatedObjectData.DisarmDC = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Trap")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_TrapOneShot")]
		public bool TrapOneShot
		{
			get { return m_cSituatedObjectData.TrapOneShot; }
			set { m_cSituatedObjectData.TrapOneShot = value; }
		}


		#region ITintable Members
		[Browsable(false)]
		public string VersionControlName
		{
			// Version control identifies the template by its Tag, through Name.
			get { return Name; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Tint)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tint")]
		public OEITintSet Tint
		{
			get { return m_cTintData.Tint; }
			set
			{
				// Unhooks the old tint set before replacing it so a discarded set can no longer
				// raise AppearanceChanged for this template.
				if (m_cTintData.Tint != null)
				{
					m_cTintData.Tint.TintChanged -= HandleTintChanged;
				}

				m_cTintData.Tint = value;

				// A null tint is allowed: nothing is hooked, but AppearanceChanged still fires
				// below.
				if (m_cTintData.Tint != null)
				{
					m_cTintData.Tint.TintChanged += HandleTintChanged;
				}

				// Replacing the whole set raises the Tint kind, the same kind HandleTintChanged
				// raises for edits inside the current set.
				if (NWN2DoorTemplate.AppearanceChanged != null)
				{
					NWN2DoorTemplate.AppearanceChanged(this, AppearanceChangeType.Tint);
				}
			}
		}

		/// <summary>
		/// Forwards in-place edits of the hooked tint set as a Tint appearance change with this
		/// template, not the tint set, as the sender.
		/// </summary>
		private void HandleTintChanged(object sender, EventArgs e)
		{
			if (NWN2DoorTemplate.AppearanceChanged != null)
			{
				NWN2DoorTemplate.AppearanceChanged(this, AppearanceChangeType.Tint);
			}
		}

		#endregion

		//
		// INWN2Scalable
		//
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[TypeConverter(typeof(Vector3TypeConverter))]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Scale")]
		public Vector3Ser Scale
		{
			get { return m_cScalableData.Scale; }
			set
			{
				// The current scale is captured before any change so HandleScaleChanged receives
				// the previous value.
				Vector3 oldScale = (Vector3)this.Scale;

				// Any component zero or negative makes the set a silent no-op: setting (1, 0, 1)
				// leaves the scale as it was and raises nothing. All three must be strictly
				// positive.
				if ( value.X > 0 && value.Y > 0 && value.Z > 0)
				{
					m_cScalableData.Scale = value;
					if (NWN2DoorTemplate.AppearanceChanged != null)
					{
						NWN2DoorTemplate.AppearanceChanged(this, AppearanceChangeType.Appearance);
					}

					// Runs after AppearanceChanged, so a subclass sees the new scale already
					// stored and listeners already told.
					HandleScaleChanged(oldScale);
				}
			}
		}
		/// <summary>
		/// Called only from the Scale setter after a positive scale has been stored, with the scale
		/// from before the change.
		/// </summary>
		public abstract void HandleScaleChanged(Vector3 cOldScale);

		//
		// INWN2UVScrollable
		//
		public OEIUVScrollSet UVScroll
		{
			get { return m_cScrollData.UVScroll; }
			set
			{
				// Same swap as Tint: unhook the old scroll set, store the new one, hook it if not
				// null, then report a UVScroll change.
				if (m_cScrollData.UVScroll != null)
				{
					m_cScrollData.UVScroll.UVScrollChanged -= HandleUVScrollChanged;
				}

				m_cScrollData.UVScroll = value;

				if (m_cScrollData.UVScroll != null)
				{
					m_cScrollData.UVScroll.UVScrollChanged += HandleUVScrollChanged;
				}

				if (NWN2DoorTemplate.AppearanceChanged != null)
				{
					NWN2DoorTemplate.AppearanceChanged(this, AppearanceChangeType.UVScroll);
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[Browsable(false)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_GenericType")]
		public TwoDAReference GenericType
		{
			// Hidden from the grid; kept in the door group and saved and cloned with it.
			get { return m_cDoorData.GenericType; }
			set { m_cDoorData.GenericType = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LoadScreen")]
		public TwoDAReference LoadScreen
		{
			get { return m_cDoorData.LoadScreen; }
			set { m_cDoorData.LoadScreen = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Transition")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LinkedTo")]
		public string LinkedTo
		{
			// A plain string with no check that the target exists; LinkedToType sits beside it.
			get { return m_cDoorData.LinkedTo; }
			set { m_cDoorData.LinkedTo = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Transition")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LinkedToType")]
		public DoorTransitionType LinkedToType
		{
			get { return m_cDoorData.LinkedToType; }
			set { m_cDoorData.LinkedToType = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Transition")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_PartyTransition")]
		public bool PartyTransition
		{
			get { return m_cDoorData.PartyTransition; }
			set { m_cDoorData.PartyTransition = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Transition")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_InvisibleTransitions")]
		public bool InvisibleTransitions
		{
			// The public name is plural, but it is stored in the door group's singular
			// InvisibleTransition field.
			get { return m_cDoorData.InvisibleTransition; }
			set { m_cDoorData.InvisibleTransition = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[ResourceEntry("NSS")]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_OnClick")]
		public IResourceEntry OnClick
		{
			get { return m_cDoorData.OnClick; }
			set { m_cDoorData.OnClick = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[ResourceEntry("NSS")]
		[Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_OnFailToOpen")]
		public IResourceEntry OnFailToOpen
		{
			get { return m_cDoorData.OnFailToOpen; }
			set { m_cDoorData.OnFailToOpen = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_CanTalkToNonPlayerOwnedCreatures")]
		public bool CanTalkToNonPlayerOwnedCreatures
		{
			get { return m_cDoorData.CanTalkToNonPlayerOwnedCreatures; }
			set { m_cDoorData.CanTalkToNonPlayerOwnedCreatures = value; }
		}

		/// <summary>
		/// Field initializers have already built all six data groups when this body runs, so the
		/// hook step can safely read the tint and scroll sets.
		/// </summary>
		public NWN2DoorTemplate()
		{
			InitCtorData();
		}

		/// <summary>
		/// Only hooks handlers. Calling it again on the same instance adds each handler a second
		/// time, since += on a delegate does not skip duplicates, and each change would then be
		/// reported twice.
		/// </summary>
		public void InitCtorData()
		{
			AddTemplateEventHandlers();
		}

		#region Serialization

		/// <summary>
		/// Writes all six groups into one struct. The object group's localized name is stored under
		/// "LocName", and the same key is used on load.
		/// </summary>
		public virtual void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			m_cObjectData.SaveIntoGFFStruct(cStruct, bIsBlueprint, @"LocName");
			m_cSituatedObjectData.SaveIntoGFFStruct(cStruct, bIsBlueprint);
			m_cDoorData.SaveIntoGFFStruct(cStruct, bIsBlueprint);
			m_cTintData.SaveIntoGFFStruct(cStruct);
			m_cScalableData.SaveIntoStruct(cStruct);
			m_cScrollData.SaveIntoGFFStruct(cStruct);

		}

		/// <summary>
		/// Reads the groups in the same order SaveEverythingIntoGFFStruct writes them. It raises
		/// none of the change notifications, and ResourceType is passed to the object group.
		/// </summary>
		public virtual void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			m_cObjectData.LoadFromGFFStruct(cStruct, bIsBlueprint, ResourceType, @"LocName");
			m_cSituatedObjectData.LoadFromGFFStruct(cStruct, bIsBlueprint);
			m_cDoorData.LoadFromGFFStruct(cStruct, bIsBlueprint);
			m_cTintData.LoadFromGFFStruct(cStruct);
			m_cScalableData.LoadFromStruct(cStruct);
			m_cScrollData.LoadFromGFFStruct(cStruct);

		}
		#endregion

		#region CopyFromTemplate

		public void CopyFromTemplate(INWN2Template cTemplate)
		{
			// Any template that is not a door template, or null, is rejected with an exception
			// before any field is replaced.
			NWN2DoorTemplate cDoorTemplate = cTemplate as NWN2DoorTemplate;
			if (cDoorTemplate == null) throw new Exception("Tried to copy from an invalid template");

			// Here we do a total clone of every data group
			m_cObjectData           = (NWN2ObjectTemplateData)CommonUtils.SerializationClone(cDoorTemplate.m_cObjectData);
			// Each group is cloned through serialization rather than assigned, so the two
			// templates hold separate data and a later edit to one leaves the other unchanged.
			m_cSituatedObjectData   = (NWN2SituatedObjectTemplateData)CommonUtils.SerializationClone(cDoorTemplate.m_cSituatedObjectData);
			m_cDoorData             = (NWN2DoorTemplateData)CommonUtils.SerializationClone(cDoorTemplate.m_cDoorData);
			m_cTintData				= (NWN2TintableObjectData) CommonUtils.SerializationClone(cDoorTemplate.m_cTintData);
			m_cScalableData			= (NWN2ScalableObjectData) CommonUtils.SerializationClone(cDoorTemplate.m_cScalableData);
			m_cScrollData			= (NWN2UVScrollableObjectData) CommonUtils.SerializationClone(cDoorTemplate.m_cScrollData);
			// The cloned tint and scroll sets are new objects with no subscribers, so they are
			// hooked here. No NameChanged, ClassificationChanged or AppearanceChanged is raised by
			// the copy itself.
			AddTemplateEventHandlers();
		}

		#endregion

		#region INWN2Appearance

		/// <summary>
		/// Pairs with EndAppearanceUpdate; nothing counts nested calls, so one End call clears any
		/// number of Begin calls.
		/// </summary>
		public void BeginAppearanceUpdate()
		{
			m_bUpdateAppearance = false;
		}

		public void EndAppearanceUpdate()
		{
			// Re-enabling always raises one AppearanceChanged with the All kind, even if nothing
			// changed between Begin and End.
			m_bUpdateAppearance = true;

			if (NWN2DoorTemplate.AppearanceChanged != null)
			{
				NWN2DoorTemplate.AppearanceChanged(this, AppearanceChangeType.All);
			}
		}

		public bool CanUpdateAppearance()
		{
			return m_bUpdateAppearance;
		}

		#endregion
		#region INWN2Exportable Members

		public ResourceEntryCollection GetResourcesToExport()
		{
			// Returns a new empty collection on each call, so callers may change it without
			// affecting later calls.
			return (new ResourceEntryCollection());
		}

		public ResourceEntryCollection GetResourcesToVersionControl()
		{
			// Version control uses the same list as export, which is empty here.
			return this.GetResourcesToExport();
		}

		#endregion
		#region Dependency Members

		public ResourceEntryCollection GetResourceDependencies()
		{
			// Starts empty and merges in the basic model dependencies found for this template by
			// NWN2TemplateUtils.
			ResourceEntryCollection cResult = new ResourceEntryCollection();

			// Add in the basic requirements of the model (.wok, .mdb, .tga, etc)
			cResult.Merge(NWN2TemplateUtils.GetBasicDependencies(this));

			return cResult;
		}

		#endregion

		/////////////////////////////////////////////////////////////
		//	AddTemplateEventHandlers
		//		re-adds this object's appearance changed event handlers
		//		after a copy has occurred
		/////////////////////////////////////////////////////////////
		private void AddTemplateEventHandlers()
		{
			// Tintable
			if (m_cTintData.Tint != null)
			{
				// Hooks the current tint set, if any. The constructor and CopyFromTemplate are the
				// callers shown here.
				m_cTintData.Tint.TintChanged			+= HandleTintChanged;
			}

			// UVScroll
			if (m_cScrollData.UVScroll != null)
			{
				m_cScrollData.UVScroll.UVScrollChanged	+= HandleUVScrollChanged;
			}
		}

		/// <summary>
		/// Forwards in-place edits of the hooked scroll set as a UVScroll appearance change with
		/// this template as the sender.
		/// </summary>
		private void HandleUVScrollChanged(object sender, EventArgs e)
		{
			if (NWN2DoorTemplate.AppearanceChanged != null)
			{
				NWN2DoorTemplate.AppearanceChanged(this, AppearanceChangeType.UVScroll);
			}
		}
	}
}
