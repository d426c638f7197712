/*
 * Wraps a trigger template's editable values for a property grid and for GFF storage, keeping them
 * in two data objects: m_cObjectData holds the common fields (tag, localized name and description,
 * classification, variables), and m_cTriggerData holds the trigger-specific ones. Most properties
 * read or write those fields directly. Setting Tag, LocalizedName or Classification raises the
 * static ClassificationChanged, and Tag also raises the per-instance NameChanged. Setting
 * TriggerType raises AppearanceChanged. Saving and loading both go through the common data first
 * and then the trigger data, into the same GFFStruct. CopyFromTemplate swaps both data objects for
 * clones, and BeginAppearanceUpdate/EndAppearanceUpdate toggle a flag that CanUpdateAppearance
 * reports.
 */
using System.ComponentModel;
using System.Drawing.Design;
using IxvaBex.NWN2.UI;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.IO.TwoDA;
using OEILocalization;
using DaltaVex.Utils;
using System;

namespace IxvaBex.NWN2.Data.Templates
{
	/// <summary>
	/// Every editable value lives in the two data fields rather than on the template itself, so
	/// copying a template means replacing those two objects. The class is abstract, so only
	/// subclasses are ever instantiated.
	/// </summary>
	[Serializable]
	public abstract class NWN2TriggerTemplate : INWN2Template, INWN2Object, INWN2Exportable
     {
       /// <summary>
       /// Static delegate fields, so one handler list is shared by every trigger template instance,
       /// and handlers tell templates apart by the sender argument. Because these are fields and
       /// not events, any code can assign or invoke them directly.
       /// </summary>
       public static EventHandler ClassificationChanged;
       /// <summary>
       /// Raised with AffectsWalkmesh when TriggerType is set and with All from
       /// EndAppearanceUpdate. The template itself is passed as the INWN2Template argument.
       /// </summary>
       public static AppearanceChangedHandler AppearanceChanged;

       /// <summary>
       /// Per-instance handler for tag renames, exposed through the NameChanged property. Unlike
       /// the static delegates, it only reaches listeners attached to this one template.
       /// </summary>
       private IxvaBex.Data.NameChangedEventHandler m_cNameChanged;

       [Browsable(false)]
       public NWN2ObjectType ObjectType
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           // Constant: every subclass reports Trigger.
           return NWN2ObjectType.Trigger;
         }
       }

       [Browsable(false)]
       [OEICategory(typeof(IxvaBexResourceDummy), "General")]
       public string Name
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           // Name has no storage of its own; it is the tag. Setting Tag is therefore the only way
           // to change it, and doing so raises NameChanged.
           return this.m_cObjectData.Tag;
         }
       }

       [Browsable(false)]
       public IxvaBex.Data.NameChangedEventHandler NameChanged
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           return this.m_cNameChanged;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           // Assignment replaces the whole handler list. Using += on the property reads the
           // current list, combines it with the new handler and writes it back, so existing
           // listeners are kept.
           this.m_cNameChanged = value;
         }
       }

       [OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LocalizedName")]
       
       public OEIExoLocString LocalizedName
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           return this.m_cObjectData.LocalizedName;
         }
         set
         {
           // The value is stored first and the notification follows, so ClassificationChanged
           // handlers that read LocalizedName see the new value. There is no equality check, so
           // setting the same value still notifies.
           this.m_cObjectData.LocalizedName = value;
           if (NWN2TriggerTemplate.ClassificationChanged != null)
             NWN2TriggerTemplate.ClassificationChanged((object) this, new EventArgs());
         }
       }

       [OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LocalizedDescription")]
       public OEIExoLocString LocalizedDescription
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           return this.m_cObjectData.LocalizedDescription;
         }
         set
         {
           // Unlike LocalizedName, changing the description raises no notification.
           this.m_cObjectData.LocalizedDescription = value;
         }
       }

       [Browsable(false)]
       public ushort ResourceType
       {
         
         get
         {
           // Looked up by the UTT type name on every read rather than cached.
           // LoadEverythingFromGFFStruct passes this value to the common data loader.
           return ObleLorTypes.GetResourceType("UTT");
         }
       }

       [OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tag")]
       
       public string Tag
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           return this.m_cObjectData.Tag;
         }
         set
         {
           // The old tag is captured before overwriting so NameChangedEventArgs can carry both
           // values. Example: renaming "trig_a" to "trig_b" produces args (this, "trig_a",
           // "trig_b"). With no equality check, setting the same tag still raises both
           // notifications.
           string text = this.m_cObjectData.Tag;
           this.m_cObjectData.Tag = value;
           // NameChanged fires before ClassificationChanged, and both see the tag already updated.
           if (NameChanged != null)
           {

             IxvaBex.Data.NameChangedEventArgs e = new IxvaBex.Data.NameChangedEventArgs(this, text, value);

             NameChanged(this, e);
           }

           if (NWN2TriggerTemplate.ClassificationChanged == null)
             return;
           NWN2TriggerTemplate.ClassificationChanged((object) this, new EventArgs());
         }
       }

     

       [OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
       [NWN2ExportableProperty(NWN2ExportablePropertyType.Variables)]  
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Variables")]
       
       public NWN2ScriptVarTable Variables
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           // Returns the table object held by the common data. After CopyFromTemplate replaces
           // m_cObjectData, a table obtained earlier is no longer the one this template stores.
           return this.m_cObjectData.Variables;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           this.m_cObjectData.Variables = value;
         }
       }

       [OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_FactionID")]
       
       public uint FactionID
       {

         get
           {
             // Stored as a uint and written to the GFF field labeled Faction, not FactionID.
             return this.m_cTriggerData.FactionID;
           }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           this.m_cTriggerData.FactionID = value;
         }
       }

       [OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Classification")]
       
       public string Classification
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           return this.m_cObjectData.Classification;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           // Same store-then-notify order as LocalizedName. The early return only skips the
           // notification when no handler is attached; the value is already stored.
           this.m_cObjectData.Classification = value;
           if (NWN2TriggerTemplate.ClassificationChanged == null)
             return;
           NWN2TriggerTemplate.ClassificationChanged((object) this, new EventArgs());
         }
       }

       [Browsable(false)]
       public string VersionControlName
       {
         
         get
         {
           // Derived from Name and therefore from Tag, so renaming the tag also changes the
           // version-control name.
           return this.Name;
         }
       }

       [OEICategory(typeof(IxvaBexResourceDummy), "Lock")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_AutoRemoveKey")]
       
       public bool AutoRemoveKey
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           return this.m_cTriggerData.AutoRemoveKey;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           this.m_cTriggerData.AutoRemoveKey = value;
         }
       }

       /// <summary>
       /// Hidden from the property grid, but the value is still saved and loaded under the
       /// HighlightHeight label.
       /// </summary>
       [Browsable(false)]
       [OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_HighlightHeight")]
       
       public float HighlightHeight
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           return this.m_cTriggerData.HighlightHeight;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           this.m_cTriggerData.HighlightHeight = value;
         }
       }
       
       [OEICategory(typeof(IxvaBexResourceDummy), "Transition")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LinkedTo")]
       
       public string LinkedTo
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           // Stored as a string that starts out empty rather than null. It is saved under LinkedTo
           // and read back with GetStringSafe.
           return this.m_cTriggerData.LinkedTo;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           this.m_cTriggerData.LinkedTo = value;
         }
       }

       [OEICategory(typeof(IxvaBexResourceDummy), "Transition")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LinkedToType")]
       
       public DoorTransitionType LinkedToType
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           // Kept as an enum here, but the trigger data writes it as a byte under LinkedToFlags.
           return this.m_cTriggerData.LinkedToType;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           this.m_cTriggerData.LinkedToType = value;
         }
       }

       [OEICategory(typeof(IxvaBexResourceDummy), "Transition")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tint")]
       
       public bool PartyTransition
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           return this.m_cTriggerData.PartyTransition;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           this.m_cTriggerData.PartyTransition = value;
         }
       }

       [OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LoadScreen")]
       
       public TwoDAReference LoadScreen
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           // Row reference into the loadscreens table configured in NWN2TriggerTemplateData.
           // Unlike Cursor and TrapType, which are stored as byte rows, this one is saved as a
           // 16-bit row.
           return this.m_cTriggerData.LoadScreen;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           this.m_cTriggerData.LoadScreen = value;
         }
       }

       [OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Cursor")]
       
       public TwoDAReference Cursor
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           return this.m_cTriggerData.Cursor;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           this.m_cTriggerData.Cursor = value;
         }
       }

       /// <summary>
       /// The NSS resource-entry attribute, the editor and the type converter let the property grid
       /// pick a script resource. NWN2ExportableProperty tags the value with the Script
       /// exportable-property kind, as with the other six script properties below.
       /// </summary>
       [ResourceEntryAttribute("NSS")]
       [Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
       [TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
       [NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
       [OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tint")]       
       public IResourceEntry OnClick
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           // Holds a resource entry rather than a name. On save it is reduced to a resref, and on
           // load it is looked up again through ResourceManager by resref and the NSS type.
           return this.m_cTriggerData.OnClick;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           this.m_cTriggerData.OnClick = value;
         }
       }

       [ResourceEntryAttribute("NSS")]
       [Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
       [TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
       [NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
       [OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tint")]       
       public IResourceEntry OnDisarm
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           return this.m_cTriggerData.OnDisarm;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           this.m_cTriggerData.OnDisarm = value;
         }
       }

       [ResourceEntryAttribute("NSS")]
       [Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
       [TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
       [NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
       [OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tint")]       
       public IResourceEntry OnTrapTriggered
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           return this.m_cTriggerData.OnTrapTriggered;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           this.m_cTriggerData.OnTrapTriggered = value;
         }
       }

       [ResourceEntryAttribute("NSS")]
       [Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
       [TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
       [NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
       [OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tint")]       
       public IResourceEntry OnHeartbeat
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           return this.m_cTriggerData.OnHeartbeat;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           this.m_cTriggerData.OnHeartbeat = value;
         }
       }

       [ResourceEntryAttribute("NSS")]
       [Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
       [TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
       [NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
       [OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tint")]       
       public IResourceEntry OnEnter
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           return this.m_cTriggerData.OnEnter;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           this.m_cTriggerData.OnEnter = value;
         }
       }

       [ResourceEntryAttribute("NSS")]
       [Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
       [TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
       [NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
       [OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tint")]       
       public IResourceEntry OnExit
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           return this.m_cTriggerData.OnExit;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           this.m_cTriggerData.OnExit = value;
         }
       }

       [ResourceEntryAttribute("NSS")]
       [Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
       [TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
       [NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
       [OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tint")]       
       public IResourceEntry OnUserDefined
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           return this.m_cTriggerData.OnUserDefined;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           this.m_cTriggerData.OnUserDefined = value;
         }
       }

       /// <summary>
       /// The trap properties store straight into the trigger data without any notification;
       /// TriggerType is the only one among them that raises AppearanceChanged.
       /// </summary>
       [OEICategory(typeof(IxvaBexResourceDummy), "Trap")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tint")]       
       public bool TrapFlag
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           return this.m_cTriggerData.TrapFlag;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           this.m_cTriggerData.TrapFlag = value;
         }
       }
       
       [OEICategory(typeof(IxvaBexResourceDummy), "Trap")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tint")]       
       public TwoDAReference TrapType
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           return this.m_cTriggerData.TrapType;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           this.m_cTriggerData.TrapType = value;
         }
       }

       [OEICategory(typeof(IxvaBexResourceDummy), "Trap")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tint")]
       public TriggerResultType TriggerType
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           return this.m_cTriggerData.TriggerType;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           // The value is stored and then AffectsWalkmesh is signalled. This setter does not check
           // m_bUpdateAppearance, so it notifies even between BeginAppearanceUpdate and
           // EndAppearanceUpdate.
           this.m_cTriggerData.TriggerType = value;
           if (NWN2TriggerTemplate.AppearanceChanged == null)
             return;

             NWN2TriggerTemplate.AppearanceChanged((INWN2Template) this, AppearanceChangeType.AffectsWalkmesh);

          
         }
       }

       [OEICategory(typeof(IxvaBexResourceDummy), "Trap")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tint")]       
       public bool TrapDetectable
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           return this.m_cTriggerData.TrapDetectable;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           this.m_cTriggerData.TrapDetectable = value;
         }
       }

       [OEICategory(typeof(IxvaBexResourceDummy), "Trap")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tint")]       
       public byte TrapDetectDC
       {
       
         get
         {
           // The byte type limits the value to 0 to 255. A missing GFF field loads as 0, whereas a
           // missing DisarmDC loads as 1.
           return this.m_cTriggerData.TrapDetectDC;
         }
         
         set
         {
           this.m_cTriggerData.TrapDetectDC = value;
         }
       }
       
       [OEICategory(typeof(IxvaBexResourceDummy), "Trap")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tint")]      
       public bool TrapDisarmable
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           return this.m_cTriggerData.TrapDisarmable;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           this.m_cTriggerData.TrapDisarmable = value;
         }
       }

       [OEICategory(typeof(IxvaBexResourceDummy), "Trap")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_DisarmDC")]
       public byte DisarmDC
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           return this.m_cTriggerData.DisarmDC;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           this.m_cTriggerData.DisarmDC = value;
         }
       }

       [OEICategory(typeof(IxvaBexResourceDummy), "Trap")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tint")]       
       public bool TrapOneShot
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           return this.m_cTriggerData.TrapOneShot;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           this.m_cTriggerData.TrapOneShot = value;
         }
       }

       [OEICategory(typeof(IxvaBexResourceDummy), "Trap")]
       [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tint")]       
       public bool TrapRecoverable
       {
         [global::System.Diagnostics.DebuggerStepThrough]
         get
         {
           // A missing GFF field loads as true; every other flag here loads as false when its
           // field is absent.
           return this.m_cTriggerData.TrapRecoverable;
         }
         [global::System.Diagnostics.DebuggerStepThrough]
         set
         {
           this.m_cTriggerData.TrapRecoverable = value;
         }
       }

       /// <summary>
       /// Starts true. BeginAppearanceUpdate clears it and EndAppearanceUpdate sets it again. Calls
       /// do not nest: one End re-enables it after any number of Begins.
       /// </summary>
       private bool m_bUpdateAppearance = true;

       /// <summary>
       /// Created with defaults so that every property works before any load. CopyFromTemplate
       /// replaces this object with a clone rather than editing it in place.
       /// </summary>
       internal NWN2ObjectTemplateData m_cObjectData = new NWN2ObjectTemplateData();


       /// <summary>
       /// Holds every trigger-specific value the properties expose. It is internal, so other code
       /// in the assembly can reach its public fields without going through the properties.
       /// </summary>
       internal NWN2TriggerTemplateData m_cTriggerData = new NWN2TriggerTemplateData();



       /// <summary>
       /// Common fields are written first, then trigger fields, into the same struct;
       /// "LocalizedName" is the label handed to the common data for the localized name. A subclass
       /// override replaces this sequence unless it calls the base method.
       /// </summary>
       public virtual void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
       {
         this.m_cObjectData.SaveIntoGFFStruct(cStruct, bIsBlueprint, "LocalizedName");
         this.m_cTriggerData.SaveIntoGFFStruct(cStruct, bIsBlueprint);
       }

       /// <summary>
       /// Mirrors the save, with the same order and label, plus ResourceType (the UTT type) passed
       /// to the common loader. Both loaders write into the existing data objects instead of
       /// creating new ones.
       /// </summary>
       public virtual void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
       {
         this.m_cObjectData.LoadFromGFFStruct(cStruct, bIsBlueprint, ResourceType, "LocalizedName");
         this.m_cTriggerData.LoadFromGFFStruct(cStruct, bIsBlueprint);
       }

       public void CopyFromTemplate(INWN2Template cTemplate)
       {
         // The as operator yields null both for a null argument and for a non-trigger template, so
         // either case throws before any field is changed.
         NWN2TriggerTemplate nwN2TriggerTemplate = cTemplate as NWN2TriggerTemplate;
         if (nwN2TriggerTemplate == null)
           throw new Exception("Tried to copy from an invalid template");
         // Both data objects are replaced with clones of the source's data. No notification is
         // raised, and m_bUpdateAppearance keeps its current value.
         this.m_cObjectData = (NWN2ObjectTemplateData) CommonUtils.SerializationClone((object) nwN2TriggerTemplate.m_cObjectData);
         this.m_cTriggerData = (NWN2TriggerTemplateData) CommonUtils.SerializationClone((object) nwN2TriggerTemplate.m_cTriggerData);
       }

       public void BeginAppearanceUpdate()
       {
         // This only clears the flag. Nothing in this class suppresses its notifications because
         // of it; the state is only reported through CanUpdateAppearance.
         this.m_bUpdateAppearance = false;
       }

       public void EndAppearanceUpdate()
       {
         // The flag is re-enabled first and All is signalled afterwards, so a listener that calls
         // CanUpdateAppearance during the callback gets true. The signal fires even if
         // BeginAppearanceUpdate was never called.
         this.m_bUpdateAppearance = true;
         if (NWN2TriggerTemplate.AppearanceChanged == null)
           return;
         NWN2TriggerTemplate.AppearanceChanged((INWN2Template) this, AppearanceChangeType.All);
       }

       public bool CanUpdateAppearance()
       {
         return this.m_bUpdateAppearance;
       }

       public ResourceEntryCollection GetResourcesToExport()
       {
         // Returns a fresh empty collection on each call; the template lists no resources of its
         // own for export.
         return new ResourceEntryCollection();
       }

       public ResourceEntryCollection GetResourcesToVersionControl()
       {
         // Delegates to the export list, so the result is a fresh empty collection as well.
         return this.GetResourcesToExport();
       }

       public ResourceEntryCollection GetResourceDependencies()
       {
         ResourceEntryCollection dependencies = new ResourceEntryCollection();
         // Starts from an empty collection and merges only the basic dependencies computed by
         // NWN2TemplateUtils. The script entries held in the trigger data are not added here.
         dependencies.Merge(NWN2TemplateUtils.GetBasicDependencies((INWN2Template) this));
         return dependencies;
       }
     }
}
