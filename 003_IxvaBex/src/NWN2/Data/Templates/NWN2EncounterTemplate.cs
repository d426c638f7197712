/*
 * Defines an editable encounter template whose public properties read from and write to two data
 * holders: shared object data (tag, names, classification, variables) and encounter data
 * (creatures, spawn rules, scripts). A few setters also raise the static ClassificationChanged
 * event or the per-instance NameChanged event. Saving and loading a GFF struct hand off to both
 * holders in the same order, object data first and then encounter data, and both write into one
 * struct. NWN2EncounterTemplateData maps its fields to GFF field names, stores Difficulty both as
 * a value looked up in the encdifficulty 2DA and as its row index, and reads back only the index.
 * Dependency gathering combines the basic template dependencies with the exports and dependencies
 * of every creature blueprint that can be found.
 */
namespace IxvaBex.NWN2.Data.Templates {
    using NWN2Game;
    using IxvaBex;
    using IxvaBex.Data;
    using IxvaBex.NWN2.Data;
    using IxvaBex.NWN2.Data.Blueprints;
    using IxvaBex.NWN2.UI;
    using DaltaVex.IO;
    using DaltaVex.IO.GFF;
    using DaltaVex.IO.TwoDA;
    using DaltaVex.Utils;
    using OEILocalization;
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Globalization;
    
    
    /// <summary>
    /// Abstract and marked Serializable, with all of its state held in the two internal holders.
    /// Saving and loading are virtual, so subclasses can add fields around the base GFF layout.
    /// </summary>
    [Serializable()]
    public abstract class NWN2EncounterTemplate : INWN2Template, INWN2Object, INWN2Exportable {
        
        /// <summary>
        /// This is a public static delegate field rather than an event, so all instances share it
        /// and any code can assign it or invoke it. The setters of LocalizedName, Tag and
        /// Classification raise it after storing the new value, passing the template as sender and
        /// EventArgs.Empty.
        /// </summary>
        public static EventHandler ClassificationChanged;
        
        /// <summary>
        /// Shared by every instance. Inside this class it is raised only by EndAppearanceUpdate,
        /// always with AppearanceChangeType.All.
        /// </summary>
        public static AppearanceChangedHandler AppearanceChanged;
        
        /// <summary>
        /// Backing store for the per-instance NameChanged handler, which only the Tag setter
        /// raises.
        /// </summary>
        private NameChangedEventHandler m_cNameChanged;
        
        /// <summary>
        /// Starts as true. BeginAppearanceUpdate clears it and EndAppearanceUpdate sets it again.
        /// CanUpdateAppearance reports the flag so callers can hold back appearance work during a
        /// batch of edits.
        /// </summary>
        private bool m_bUpdateAppearance = true;

        [Browsable(false)]
        public NWN2ObjectType ObjectType {
            get {
                return NWN2ObjectType.Encounter;
            }
        }

        [Browsable(false)]
        [OEICategory(typeof(IxvaBexResourceDummy), "General")]
        public  string Name {
            get {
                return this.m_cObjectData.Tag;
            }
        }

        [Browsable(false)]
        public NameChangedEventHandler NameChanged {
            get {
                return this.m_cNameChanged;
            }
            set {
                this.m_cNameChanged = value;
            }
        }

        [OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LocalizedName")]
        public OEIExoLocString LocalizedName {
            get {
                return this.m_cObjectData.LocalizedName;
            }
            set {
                // The new value is stored before ClassificationChanged fires, so handlers see the
                // updated name. The LocalizedDescription setter below raises nothing.
                this.m_cObjectData.LocalizedName = value;
                if ((NWN2EncounterTemplate.ClassificationChanged != null)) {
                    NWN2EncounterTemplate.ClassificationChanged(this, EventArgs.Empty);
                }
            }
        }

        [OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LocalizedDescription")]
        public OEIExoLocString LocalizedDescription {
            get {
                return this.m_cObjectData.LocalizedDescription;
            }
            set {
                this.m_cObjectData.LocalizedDescription = value;
            }
        }

        [Browsable(false)]
        public ushort ResourceType {
            get {
                // The type is looked up by its "UTE" extension on every call.
                // LoadEverythingFromGFFStruct passes this value to the object data loader.
                return ObleLorTypes.GetResourceType("UTE");
            }
        }

        [OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tag")]
        public string Tag {
            get {
                return this.m_cObjectData.Tag;
            }
            set {
                // The old tag is captured before it is overwritten so that the NameChanged
                // arguments carry both the old and the new name. NameChanged fires before
                // ClassificationChanged. Both fire even when the new tag equals the old one.
                string cOldName = this.m_cObjectData.Tag;
                this.m_cObjectData.Tag = value;
                if ((this.NameChanged != null)) {
                    this.NameChanged(this, new IxvaBex.Data.NameChangedEventArgs(this, cOldName, value));
                }
                if ((NWN2EncounterTemplate.ClassificationChanged != null)) {
                    NWN2EncounterTemplate.ClassificationChanged(this, EventArgs.Empty);
                }
            }
        }

        [OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
        [TypeConverter(typeof(NWN2FactionTypeConverter))]
        [Editor(typeof(NWN2FactionUITypeEditor), typeof(UITypeEditor))]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2Data_Templates_NWN2EncounterTemplate_FactionID")]
        public uint FactionID {
            get {
                return this.m_cEncounterData.FactionID;
            }
            set {
                this.m_cEncounterData.FactionID = value;
            }
        }

        [OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
        [NWN2ExportableProperty(NWN2ExportablePropertyType.Variables)]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Variables")]
        public NWN2ScriptVarTable Variables {
            get {
                return this.m_cObjectData.Variables;
            }
            set {
                this.m_cObjectData.Variables = value;
            }
        }

        [OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Classification")]
        public string Classification {
            get {
                return this.m_cObjectData.Classification;
            }
            set {
                this.m_cObjectData.Classification = value;
                if ((NWN2EncounterTemplate.ClassificationChanged != null)) {
                    NWN2EncounterTemplate.ClassificationChanged(this, EventArgs.Empty);
                }
            }
        }

        [Browsable(false)]
        public string VersionControlName {
            get {
                // Same as Name, and therefore the Tag.
                return this.Name;
            }
        }

        [OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2Data_Templates_NWN2EncounterTemplate_Active")]
        public bool Active {
            get {
                return this.m_cEncounterData.Active;
            }
            set {
                this.m_cEncounterData.Active = value;
            }
        }

        [OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
        [TypeConverter(typeof(CollectionToStringConverter))]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2Data_Templates_NWN2EncounterTemplate_Creatures")]
        public NWN2EncounterCreatureCollection Creatures {
            get {
                return this.m_cEncounterData.Creatures;
            }
            set {
                this.m_cEncounterData.Creatures = value;
            }
        }

        [OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2Data_Templates_NWN2EncounterTemplate_MaxCreatures")]
        public int MaxCreatures {
            get {
                return this.m_cEncounterData.MaxCreatures;
            }
            set {
                this.m_cEncounterData.MaxCreatures = value;
            }
        }

        [OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2Data_Templates_NWN2EncounterTemplate_MinimumNumberOfCreatures")]
        public int MinimumNumberOfCreatures {
            get {
                return this.m_cEncounterData.MinimumNumberOfCreatures;
            }
            set {
                this.m_cEncounterData.MinimumNumberOfCreatures = value;
            }
        }

        [OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2Data_Templates_NWN2EncounterTemplate_Difficulty")]
        public TwoDAReference Difficulty {
            get {
                return this.m_cEncounterData.Difficulty;
            }
            set {
                this.m_cEncounterData.Difficulty = value;
            }
        }

        [OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2Data_Templates_NWN2EncounterTemplate_SpawnOnce")]
        public bool SpawnOnce {
            get {
                return this.m_cEncounterData.SpawnOnce;
            }
            set {
                this.m_cEncounterData.SpawnOnce = value;
            }
        }

        [OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2Data_Templates_NWN2EncounterTemplate_SpawnStyle")]
        public NWN2_EncounterSpawnStyle SpawnStyle {
            get {
                return this.m_cEncounterData.SpawnStyle;
            }
            set {
                this.m_cEncounterData.SpawnStyle = value;
            }
        }

        [OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2Data_Templates_NWN2EncounterTemplate_PlayerOnly")]
        public bool PlayerOnly {
            get {
                return this.m_cEncounterData.PlayerOnly;
            }
            set {
                this.m_cEncounterData.PlayerOnly = value;
            }
        }

        [OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
        [ResourceEntry("NSS")]
        [Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
        [NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2Data_Templates_NWN2EncounterTemplate_OnEntered")]
        public IResourceEntry OnEntered {
            get {
                return this.m_cEncounterData.OnEntered;
            }
            set {
                this.m_cEncounterData.OnEntered = value;
            }
        }

        [OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
        [ResourceEntry("NSS")]
        [Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
        [NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2Data_Templates_NWN2EncounterTemplate_OnExhausted")]
        public IResourceEntry OnExhausted {
            get {
                return this.m_cEncounterData.OnExhausted;
            }
            set {
                this.m_cEncounterData.OnExhausted = value;
            }
        }

        [OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
        [ResourceEntry("NSS")]
        [Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
        [NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2Data_Templates_NWN2EncounterTemplate_OnExit")]
        public IResourceEntry OnExit {
            get {
                return this.m_cEncounterData.OnExit;
            }
            set {
                this.m_cEncounterData.OnExit = value;
            }
        }

        [OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
        [ResourceEntry("NSS")]
        [Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
        [NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_OnHeartbeat")]
        public IResourceEntry OnHeartbeat {
            get {
                return this.m_cEncounterData.OnHeartbeat;
            }
            set {
                this.m_cEncounterData.OnHeartbeat = value;
            }
        }

        [OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
        [ResourceEntry("NSS")]
        [Editor(typeof(ScriptResourceEntryUITypeEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(ScriptResourceEntryTypeConverter))]
        [NWN2ExportableProperty(NWN2ExportablePropertyType.Script)]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_OnUserDefined")]
        public IResourceEntry OnUserDefined {
            get {
                return this.m_cEncounterData.OnUserDefined;
            }
            set {
                this.m_cEncounterData.OnUserDefined = value;
            }
        }

        [OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2Data_Templates_NWN2EncounterTemplate_AutoReset")]
        public bool AutoReset {
            get {
                return this.m_cEncounterData.AutoReset;
            }
            set {
                this.m_cEncounterData.AutoReset = value;
            }
        }

        [OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2Data_Templates_NWN2EncounterTemplate_AutoResetDelay")]
        public int AutoResetDelay {
            get {
                return this.m_cEncounterData.AutoResetDelay;
            }
            set {
                this.m_cEncounterData.AutoResetDelay = value;
            }
        }

        [OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2Data_Templates_NWN2EncounterTemplate_AutoResetCount")]
        public int AutoResetCount {
            get {
                return this.m_cEncounterData.AutoResetCount;
            }
            set {
                this.m_cEncounterData.AutoResetCount = value;
            }
        }

        /// <summary>
        /// CopyFromTemplate replaces this holder, and m_cEncounterData below, as whole objects. Any
        /// reference taken earlier through a property, such as the Creatures collection, still
        /// points into the old holder.
        /// </summary>
        internal NWN2ObjectTemplateData m_cObjectData = new NWN2ObjectTemplateData();
        
        internal NWN2EncounterTemplateData m_cEncounterData = new NWN2EncounterTemplateData();

        /// <summary>
        /// The object data writes first, with "LocalizedName" as its name field, and then the
        /// encounter data adds its own fields to the same struct.
        /// </summary>
        public virtual void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint) {
            this.m_cObjectData.SaveIntoGFFStruct(cStruct, bIsBlueprint, "LocalizedName");
            this.m_cEncounterData.SaveIntoGFFStruct(cStruct, bIsBlueprint);
        }
        
        public virtual void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint) {
            // Loads in the same order as saving, using this template's UTE resource type and the
            // same "LocalizedName" field.
            this.m_cObjectData.LoadFromGFFStruct(cStruct, bIsBlueprint, this.ResourceType, "LocalizedName");
            this.m_cEncounterData.LoadFromGFFStruct(cStruct, bIsBlueprint);
        }

        public void CopyFromTemplate(INWN2Template cTemplate) {
            // The as-cast yields null both for a null argument and for any template that is not an
            // encounter template, and both cases throw the generic exception.
            NWN2EncounterTemplate cEncounterTemplate = (cTemplate as NWN2EncounterTemplate);
            if ((cEncounterTemplate == null)) {
                throw new Exception("Tried to copy from an invalid template");
            }
            // Both holders are replaced outright and nothing from this template's earlier data is
            // kept. The NameChanged and ClassificationChanged events are not raised here, even
            // though Tag and Classification may change.
            m_cObjectData = ((NWN2ObjectTemplateData)(CommonUtils.SerializationClone(cEncounterTemplate.m_cObjectData)));
            m_cEncounterData = ((NWN2EncounterTemplateData)(CommonUtils.SerializationClone(cEncounterTemplate.m_cEncounterData)));
        }

        /// <summary>
        /// Begin and End are not counted, so nesting does not work as a stack: an inner
        /// EndAppearanceUpdate turns updates back on while an outer batch is still open.
        /// </summary>
        public void BeginAppearanceUpdate() {
            m_bUpdateAppearance = false;
        }

        public void EndAppearanceUpdate() {
            // The flag is restored before the event fires, so a handler that checks
            // CanUpdateAppearance sees true. One AppearanceChanged call with All then covers every
            // edit made during the batch.
            m_bUpdateAppearance = true;
            if ((NWN2EncounterTemplate.AppearanceChanged != null)) {
                NWN2EncounterTemplate.AppearanceChanged(this, AppearanceChangeType.All);
            }
        }

        public bool CanUpdateAppearance() {
            return m_bUpdateAppearance;
        }

        public ResourceEntryCollection GetResourcesToExport() {
            // Returns a fresh empty collection on each call, so this template adds no resources of
            // its own to exports or to version control.
            return new ResourceEntryCollection();
        }
        
        public ResourceEntryCollection GetResourcesToVersionControl() {
            return this.GetResourcesToExport();
        }
        
        public ResourceEntryCollection GetResourceDependencies() {
            // Starts from the basic template dependencies. For each creature entry it looks up the
            // blueprint by the entry's Creature reference, and if that blueprint is exportable it
            // merges the blueprint's exports and its own dependencies, which can recurse further.
            // Entries whose blueprint is not found, or is not exportable, are skipped without any
            // error.
            ResourceEntryCollection cCollection = new ResourceEntryCollection();
            cCollection.Merge(NWN2TemplateUtils.GetBasicDependencies(this));
            foreach (NWN2EncounterCreatureInfo cEncounterInfo in this.Creatures) {
                INWN2Exportable cExportable = (NWN2GlobalBlueprintManager.FindBlueprint(cEncounterInfo.Creature) as INWN2Exportable);
                if ((cExportable != null)) {
                    cCollection.Merge(cExportable.GetResourcesToExport());
                    cCollection.Merge(cExportable.GetResourceDependencies());
                }
            }
            return cCollection;
        }
    }
    
    /// <summary>
    /// A serializable bag of public fields. Its initializers set the defaults for a new encounter:
    /// active, faction 1, continuous spawn style, and zero for the counts and reset values.
    /// </summary>
    [Serializable()]
    public class NWN2EncounterTemplateData {
        
        public bool Active = true;
        
        public NWN2EncounterCreatureCollection Creatures = new NWN2EncounterCreatureCollection();
        
        /// <summary>
        /// Points at the "encdifficulty" 2DA table with the "STRREF" column. Only Row is changed
        /// afterwards: saving resolves Row against the VALUE column, and loading restores only Row.
        /// </summary>
        public TwoDAReference Difficulty = new TwoDAReference("encdifficulty", "STRREF", true);
        
        public uint FactionID = 1;
        
        public int MaxCreatures;
        
        public IResourceEntry OnEntered;
        
        public IResourceEntry OnExhausted;
        
        public IResourceEntry OnExit;
        
        public IResourceEntry OnHeartbeat;
        
        public IResourceEntry OnUserDefined;

        public bool PlayerOnly;
        
        public int MinimumNumberOfCreatures;
        
        public bool AutoReset;

        public int AutoResetDelay;

        public int AutoResetCount;
        
        public bool SpawnOnce;
        
        public NWN2_EncounterSpawnStyle SpawnStyle = NWN2_EncounterSpawnStyle.Continuous;

        public void SaveIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint) {
            // Booleans are written as byte 1 or 0. Loading treats any nonzero byte as true.
            cStruct.Fields.Add(GFFField.CreateGFFField("Active", ((byte)((this.Active ? 1 : 0)))));
            // Each creature becomes one struct, in collection order. An empty collection still
            // writes an empty "CreatureList".
            GFFList cEncounterList = new GFFList();
            foreach (NWN2EncounterCreatureInfo cInfo in this.Creatures) {
                cEncounterList.StructList.Add(cInfo.SaveToStruct());
            }
            cStruct.Fields.Add(GFFField.CreateGFFField("CreatureList", cEncounterList));
            // The 2DA is fetched on every save. For example, if Row is 2 and that row's VALUE cell
            // holds "5", the struct gets Difficulty = 5 and DifficultyIndex = 2. int.Parse with
            // invariant culture throws on a cell that is not integer text, which ends the save
            // after the earlier fields have already been added.
            TwoDAFile cEncDifficulty = TwoDAManager.Instance.Get(new OEIResRef("encdifficulty"));
            cStruct.Fields.Add(GFFField.CreateGFFField("Difficulty", int.Parse(cEncDifficulty["VALUE"][this.Difficulty.Row], NumberFormatInfo.InvariantInfo)));
            cStruct.Fields.Add(GFFField.CreateGFFField("DifficultyIndex", this.Difficulty.Row));
            cStruct.Fields.Add(GFFField.CreateGFFField("Faction", this.FactionID));
            cStruct.Fields.Add(GFFField.CreateGFFField("MaxCreatures", this.MaxCreatures));
            // Each script reference is written by its resref under the same name as its property.
            // Loading resolves these resrefs back to NSS entries.
            cStruct.Fields.Add(GFFField.CreateGFFField("OnEntered", ResourceEntry.SafeResRef(this.OnEntered)));
            cStruct.Fields.Add(GFFField.CreateGFFField("OnExhausted", ResourceEntry.SafeResRef(this.OnExhausted)));
            cStruct.Fields.Add(GFFField.CreateGFFField("OnExit", ResourceEntry.SafeResRef(this.OnExit)));
            cStruct.Fields.Add(GFFField.CreateGFFField("OnHeartbeat", ResourceEntry.SafeResRef(this.OnHeartbeat)));
            cStruct.Fields.Add(GFFField.CreateGFFField("OnUserDefined", ResourceEntry.SafeResRef(this.OnUserDefined)));
            cStruct.Fields.Add(GFFField.CreateGFFField("PlayerOnly", ((byte)((this.PlayerOnly ? 1 : 0)))));
            // These GFF names differ from the property names: MinimumNumberOfCreatures is written
            // as "RecCreatures", AutoReset as "Reset", AutoResetDelay as "ResetTime" and
            // AutoResetCount as "Respawns".
            cStruct.Fields.Add(GFFField.CreateGFFField("RecCreatures", this.MinimumNumberOfCreatures));
            cStruct.Fields.Add(GFFField.CreateGFFField("Reset", ((byte)((this.AutoReset ? 1 : 0)))));
            cStruct.Fields.Add(GFFField.CreateGFFField("ResetTime", this.AutoResetDelay));
            cStruct.Fields.Add(GFFField.CreateGFFField("Respawns", this.AutoResetCount));
            // Unlike the other flags, SpawnOnce is written as an int rather than a byte, under
            // "SpawnOption". The loader reads it with GetIntSafe to match.
            cStruct.Fields.Add(GFFField.CreateGFFField("SpawnOption", ((int)((this.SpawnOnce ? 1 : 0)))));
            // Written as the enum's underlying int, and cast straight back to the enum on load.
            cStruct.Fields.Add(GFFField.CreateGFFField("SpawnStyle", ((int)(this.SpawnStyle))));
        }

        public void LoadFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint) {
            // Every field is read with an explicit fallback for when it is missing. Those
            // fallbacks differ from the field initializers: a missing Active gives false rather
            // than true, a missing Faction gives 0 rather than 1, and a missing SpawnStyle gives
            // enum value 0 rather than Continuous.
            this.Active = (cStruct.GetByteSafe("Active", ((byte)(0))) != 0);
            // The collection is cleared before it is refilled, so loading the same object twice
            // does not duplicate creatures.
            this.Creatures.Clear();
            foreach (GFFStruct cCreatureStruct in cStruct.GetListSafe("CreatureList").StructList) {
                this.Creatures.Add(NWN2EncounterCreatureInfo.CreateFromStruct(cCreatureStruct));
            }
            // Only the row index is restored, and the saved "Difficulty" value is ignored. The
            // value is looked up from the 2DA again on the next save.
            this.Difficulty.Row = cStruct.GetIntSafe("DifficultyIndex", ((int)(0)));
            this.FactionID = cStruct.GetDwordSafe("Faction", ((uint)(0)));
            this.MaxCreatures = cStruct.GetIntSafe("MaxCreatures", ((int)(0)));
            // Each stored resref is resolved through the resource manager as an NSS script entry,
            // which is the reverse of the resref written on save.
            this.OnEntered = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnEntered"), ObleLorTypes.GetResourceType("NSS"));
            this.OnExhausted = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnExhausted"), ObleLorTypes.GetResourceType("NSS"));
            this.OnExit = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnExit"), ObleLorTypes.GetResourceType("NSS"));
            this.OnHeartbeat = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnHeartbeat"), ObleLorTypes.GetResourceType("NSS"));
            this.OnUserDefined = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnUserDefined"), ObleLorTypes.GetResourceType("NSS"));
            this.PlayerOnly = (cStruct.GetByteSafe("PlayerOnly", ((byte)(0))) != 0);
            this.MinimumNumberOfCreatures = cStruct.GetIntSafe("RecCreatures", ((int)(0)));
            this.AutoReset = (cStruct.GetByteSafe("Reset", ((byte)(0))) != 0);
            this.AutoResetDelay = cStruct.GetIntSafe("ResetTime", ((int)(0)));
            this.AutoResetCount = cStruct.GetIntSafe("Respawns", ((int)(0)));
            // Any nonzero int counts as true, so values other than the 1 written on save also
            // enable SpawnOnce.
            this.SpawnOnce = (cStruct.GetIntSafe("SpawnOption", ((int)(0))) != 0);
            this.SpawnStyle = ((NWN2_EncounterSpawnStyle)(cStruct.GetIntSafe("SpawnStyle", ((int)(0)))));
        }
    }
}
