/*
 * Represents one game area in the editor and moves its data between memory and three GFF
 * resources: area properties (ARE), placed instances (GIT) and comments (GIC), plus terrain (TRN)
 * and walkmesh (TRX) entries found under the same name. Most public properties forward to one of
 * three data objects. Demand reads those objects from the resource entries on the first reference,
 * and Release swaps in fresh empty ones when the last reference goes, so property values only
 * reflect saved data while Loaded is true. Inserted and Removed handlers on the instance
 * collections set each instance's owning area, keep waypoint chains in step with tags and drop
 * hooked instances when their anchor is removed. Appearance-related setters raise the static
 * AreaAppearanceChanged event, so every listener receives it from every area.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Numerics;
using System.Text;
using System.Windows.Forms;
using IxvaBex.Data;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.EditStubs;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.TypedCollections;
using IxvaBex.NWN2.Groups;
using IxvaBex.NWN2.UI;
using OEILocalization;
using DaltaVex.Actions;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.IO.TwoDA;
using DaltaVex.NetDisplay;
using DaltaVex.TORMERENMath;
using DaltaVex.Utils;
using VisualHint.SmartPropertyGrid;
using System.Drawing;

namespace IxvaBex.NWN2.Data
{
    public class NWN2GameArea : IGameArea, DaltaVex.IO.IOEISerializable, DaltaVex.Utils.IStubEditable, INWN2Exportable, IDisposable
    {
        /// <summary>
        /// Holds the sanitised resource name. It lives outside the data objects, so it survives
        /// Release. Every sibling-resource lookup in TryAndGetOtherAreaDataResources and
        /// RefreshTerrainResource uses it as the ResRef, and OEISerialize writes it as the ARE
        /// ResRef field.
        /// </summary>
        private string m_sName = string.Empty;

        /// <summary>
        /// Holds the owning module. Both the Module setter and the GameResourceContainer setter can
        /// assign it, and the attribute keeps it out of serialisation.
        /// </summary>
        [NonSerialized]
        private NWN2GameModule m_cModule;
        /// <summary>
        /// Backing delegate for NameChanged. The Name setter invokes it on every assignment,
        /// including rejected ones.
        /// </summary>
        private IxvaBex.Data.NameChangedEventHandler m_cNameChanged;
        /// <summary>
        /// Maps each thing registered through AddThing to the Name it had when added. RenameThing
        /// must be called to move the entry when a thing's name changes, or RemoveThing will look
        /// under the wrong key.
        /// </summary>
        private System.Collections.Hashtable m_cThings = new System.Collections.Hashtable();
        /// <summary>
        /// Holds the waypoint chains, one per sequence name. BuildWaypointChains fills it after a
        /// load, the waypoint add, remove and rename handlers edit it, and the final Release clears
        /// it.
        /// </summary>
        private List<NWN2WaypointChain> m_cWaypointChains = new List<NWN2WaypointChain>();

        /// <summary>
        /// Created with no owner because a field initialiser cannot refer to this; every
        /// constructor assigns Area as its first statement.
        /// </summary>
        private NWN2GameAreaTileDataCollection m_cTiles = new NWN2GameAreaTileDataCollection(null);

        /// <summary>
        /// Holds the values saved in the ARE resource. The final Release replaces it with a new
        /// object, so anything read from it earlier stops tracking the area after that point.
        /// </summary>
        private NWN2GameAreaData m_cAreaData = new NWN2GameAreaData();
        /// <summary>
        /// Holds the GIT data: every instance collection and the script variables. Because Release
        /// replaces this object, the collections returned by Items, Creatures and the rest become
        /// new objects after the final Release.
        /// </summary>
        private NWN2GameAreaInstanceData m_cInstanceData = new NWN2GameAreaInstanceData();
        /// <summary>
        /// Holds the comment data for the GIC resource. Comments move from it into the instance
        /// data when Demand loads, and back into it before OEISerialize() saves.
        /// </summary>
        private NWN2GameAreaCommentData m_cCommentData = new NWN2GameAreaCommentData();
        
        /// <summary>
        /// Groups are stored inside the ARE top-level struct; OEIUnserialize clears them and
        /// reloads them on each read.
        /// </summary>
        private NWN2GroupCollection m_cGroups = new NWN2GroupCollection();
        /// <summary>
        /// Holds the creature blueprint entries that are written as the ARE CreatureCache list.
        /// </summary>
        private ResourceEntryCollection m_cCachedCreatureCollection = new ResourceEntryCollection();

        /// <summary>
        /// The ARE entry anchors the area; the other four are looked up in its repository by Name.
        /// Depending on which path set them, the terrain and walkmesh entries may be null or
        /// MissingResourceEntry objects.
        /// </summary>
        private IResourceEntry m_cAreaResourceEntry = null;
        private IResourceEntry m_cInstanceResourceEntry = null;
        private IResourceEntry m_cCommentResourceEntry = null;
        private IResourceEntry m_cTerrainResourceEntry = null;
        private IResourceEntry m_cTerrainWalkmeshResourceEntry = null;
        /// <summary>
        /// Counts Demand calls not yet matched by Release. The first Demand reads the resources,
        /// and the count returning to zero discards the data.
        /// </summary>
        private int m_iReferenceCount = 0;


        [Browsable(false)]
        [RefreshProperties(RefreshProperties.All)]
        public string Name
        {
            get
            {
                return m_sName;
            }
            // The value is first stripped of illegal path characters. An empty result, or a name
            // already used by another area in the container, leaves the name untouched but still
            // raises NameChanged with the old name as both old and new, so listeners can restore
            // their display. Otherwise the name is stored, each attached resource entry is renamed
            // to match, and NameChanged reports the old and new names.
            set
            {
                string sOldName = m_sName;

                string sSanitizedName = CommonUtils.StripIllegalPathChars(value);
                if (sSanitizedName == string.Empty)
                {
                    if (NameChanged != null)
                    {
                        NameChanged(this, new IxvaBex.Data.NameChangedEventArgs(this, sOldName, sOldName));
                    }
                    return;
                }
                // This check only runs once a container is attached; during construction
                // GameResourceContainer is still null, so any non-empty sanitised name is
                // accepted.
                if ((GameResourceContainer != null) && GameResourceContainer.IsNameOccupied(IxvaBex.Data.ModuleResourceType.Area, sSanitizedName))
                {
                    if (NameChanged != null)
                    {
                        NameChanged(this, new IxvaBex.Data.NameChangedEventArgs(this, sOldName, sOldName));
                    }
                    return;
                }
                m_sName = sSanitizedName;

                // The ResRef comparisons ignore case, so changing "Cave" to "cave" stores the new
                // spelling in m_sName but leaves the ResRef values as they were.
                if ((m_cAreaResourceEntry != null) && (string.Compare(value, m_cAreaResourceEntry.ResRef.Value, true) != 0))
                {
                    m_cAreaResourceEntry.ResRef.Value = m_sName;
                }

                if ((m_cInstanceResourceEntry != null) && (string.Compare(Name, m_cInstanceResourceEntry.ResRef.Value, true) != 0))
                {
                    m_cInstanceResourceEntry.ResRef.Value = m_sName;
                }

                if ((m_cCommentResourceEntry != null) && (string.Compare(Name, m_cCommentResourceEntry.ResRef.Value, true) != 0))
                {
                    m_cCommentResourceEntry.ResRef.Value = m_sName;
                }

                if ((m_cTerrainResourceEntry != null) && (string.Compare(Name, m_cTerrainResourceEntry.ResRef.Value, true) != 0))
                {
                    m_cTerrainResourceEntry.ResRef.Value = m_sName;
                }

                // A walkmesh placeholder of type MissingResourceEntry is left untouched; only a
                // real entry takes the new ResRef.
                if ((m_cTerrainWalkmeshResourceEntry != null) && !(m_cTerrainWalkmeshResourceEntry is MissingResourceEntry) &&
                    (string.Compare(Name, m_cTerrainWalkmeshResourceEntry.ResRef.Value, true) != 0))
                {
                    m_cTerrainWalkmeshResourceEntry.ResRef.Value = m_sName;
                }

                if (NameChanged != null)
                {
                    NameChanged(this, new IxvaBex.Data.NameChangedEventArgs(this, sOldName, m_sName));
                }
            }
        }
        /// <summary>
        /// Returns the live Hashtable, so callers changing it bypass AddThing and RemoveThing.
        /// </summary>
        [Browsable(false)]
        public IDictionary Things
        {
            get
            {
                return m_cThings;
            }
        }
        [Browsable(false)]
        public IGameModule Module
        {
            get
            {
                return m_cModule;
            }
            // A value that is not an NWN2GameModule becomes null here, and that null is also
            // stored as the resource container.
            set
            {
                m_cModule = value as NWN2GameModule;
                GameResourceContainer = m_cModule;
            }
        }
        [Browsable(false)]
        public IxvaBex.Data.NameChangedEventHandler NameChanged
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

        /// <summary>
        /// Holds the container whose IsNameOccupied guards renames and whose Repository
        /// RefreshTerrainResource searches.
        /// </summary>
        [NonSerialized]
        private INWN2GameResourceContainer m_cGRC;
        [Browsable(false)]
        public INWN2GameResourceContainer GameResourceContainer
        {
            get
            {
                return m_cGRC;
            }
            // Assigning a module also updates m_cModule; assigning any other container leaves the
            // previous module reference in place.
            set
            {
                m_cGRC = value;
                if (m_cGRC is NWN2GameModule)
                {
                    m_cModule = m_cGRC as NWN2GameModule;
                }
            }
        }
        [Browsable(false)]
        public bool Loaded
        {
            get
            {
                // True while at least one Demand is outstanding.
                return m_iReferenceCount > 0;
            }
        }
        [Browsable(false)]
        public object PropertyGridObject
        {
            get
            {
                // While unloaded, the forwarding properties would only show the empty data
                // objects, so a new NWN2GameAreaEditStub wrapping this area is returned instead, a
                // fresh one per call.
                if (Loaded)
                {
                    return this;
                }
                return new NWN2GameAreaEditStub(this);
            }
        }
        [Browsable(false)]
        public string VersionControlName
        {
            get
            {
                // The result is the area ResRef followed by a bracketed, comma-separated list of
                // FullName values for the area, terrain, walkmesh, instance and comment entries,
                // in that order. Null entries are skipped, while MissingResourceEntry objects are
                // listed. There is no area entry at all the result is empty.
                if (AreaResource == null)
                {
                    return string.Empty;
                }

                StringBuilder cBuilder = new StringBuilder(AreaResource.ResRef.Value + " (");
                cBuilder.Append(AreaResource.FullName);
                if (TerrainResource != null)
                {
                    cBuilder.Append(", " + TerrainResource.FullName);
                }
                if (TerrainWalkmeshResource != null)
                {
                    cBuilder.Append(", " + TerrainWalkmeshResource.FullName);
                }
                if (InstanceDataResource != null)
                {
                    cBuilder.Append(", " + InstanceDataResource.FullName);
                }
                if (CommentResource != null)
                {
                    cBuilder.Append(", " + CommentResource.FullName);
                }
                cBuilder.Append(")");
                return cBuilder.ToString();
            }
        }


        #region Weather Properties
        /// <summary>
        /// The weather values forward straight to m_cAreaData. Only the rain trio is Browsable; the
        /// lightning and snow values are hidden from the grid but are still written to and read
        /// from the ARE file as integers.
        /// </summary>
        [Browsable(false)]
        [OEICategory(typeof(IxvaBexResourceDummy), "Weather")]
        [OEIDescription(typeof(NWN2GameArea), "ChanceLightning")]
        public WeatherChance ChanceLightning
        {
            get
            {
                return m_cAreaData.ChanceLightning;
            }
            set
            {
                m_cAreaData.ChanceLightning = value;
            }
        }
        [Browsable(true)]
        [OEICategory(typeof(IxvaBexResourceDummy), "Weather")]
        [OEIDescription(typeof(NWN2GameArea), "ChanceRain")]
        public WeatherChance ChanceRain
        {
            get
            {
                return m_cAreaData.ChanceRain;
            }
            set
            {
                m_cAreaData.ChanceRain = value;
            }
        }
        [Browsable(false)]
        [OEICategory(typeof(IxvaBexResourceDummy), "Weather")]
        [OEIDescription(typeof(NWN2GameArea), "ChanceSnow")]
        public WeatherChance ChanceSnow
        {
            get
            {
                return m_cAreaData.ChanceSnow;
            }
            set
            {
                m_cAreaData.ChanceSnow = value;
            }
        }
        [Browsable(false)]
        [OEICategory(typeof(IxvaBexResourceDummy), "Weather")]
        [OEIDescription(typeof(NWN2GameArea), "PowerLightning")]
        public WeatherPower PowerLightning
        {
            get
            {
                return m_cAreaData.PowerLightning;
            }
            set
            {
                m_cAreaData.PowerLightning = value;
            }
        }
        [Browsable(true)]
        [OEICategory(typeof(IxvaBexResourceDummy), "Weather")]
        [OEIDescription(typeof(NWN2GameArea), "PowerRain")]
        public WeatherPower PowerRain
        {
            get
            {
                return m_cAreaData.PowerRain;
            }
            set
            {
                m_cAreaData.PowerRain = value;
            }
        }
        [Browsable(false)]
        [OEICategory(typeof(IxvaBexResourceDummy), "Weather")]
        [OEIDescription(typeof(NWN2GameArea), "PowerSnow")]
        public WeatherPower PowerSnow
        {
            get
            {
                return m_cAreaData.PowerSnow;
            }
            set
            {
                m_cAreaData.PowerSnow = value;
            }
        }
        [Browsable(false)]
        [OEICategory(typeof(IxvaBexResourceDummy), "Weather")]
        [OEIDescription(typeof(NWN2GameArea), "VariationLightning")]
        public WeatherVariation VariationLightning
        {
            get
            {
                return m_cAreaData.VariationLightning;
            }
            set
            {
                m_cAreaData.VariationLightning = value;
            }
        }
        [Browsable(true)]
        [OEICategory(typeof(IxvaBexResourceDummy), "Weather")]
        [OEIDescription(typeof(NWN2GameArea), "VariationRain")]
        public WeatherVariation VariationRain
        {
            get
            {
                return m_cAreaData.VariationRain;
            }
            set
            {
                m_cAreaData.VariationRain = value;
            }
        }
        [Browsable(false)]
        [OEICategory(typeof(IxvaBexResourceDummy), "Weather")]
        [OEIDescription(typeof(NWN2GameArea), "VariationSnow")]
        public WeatherVariation VariationSnow
        {
            get
            {
                return m_cAreaData.VariationSnow;
            }
            set
            {
                m_cAreaData.VariationSnow = value;
            }
        }
        #endregion

        #region Miscellaneous Properties

        /// <summary>
        /// This is the ARE Comments string; it is separate from the per-instance comments kept in
        /// the GIC data.
        /// </summary>
        [OEICategory(typeof(IxvaBexResourceDummy), "General")]
        [OEIDescription(typeof(NWN2GameArea), "Comments")]
        public string Comments
        {
            get
            {
                return m_cAreaData.Comments;
            }
            set
            {
                m_cAreaData.Comments = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Environment")]
        [OEIDescription(typeof(NWN2GameArea), "DayNightCycle")]
        public bool DayNightCycle
        {
            get
            {
                return m_cAreaData.DayNightCycle;
            }
            set
            {
                m_cAreaData.DayNightCycle = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Environment")]
        [OEIDescription(typeof(NWN2GameArea), "DirectionalLightCastsShadows")]
        public bool DirectionalLightCastsShadows
        {
            get
            {
                return m_cAreaData.DirectionalLightCastsShadows;
            }
            // AreaAppearanceChanged is raised after every assignment, even when the value is
            // unchanged, including the assignments made by OEIUnserialize and InitializeTiles.
            set
            {
                m_cAreaData.DirectionalLightCastsShadows = value;
                if (AreaAppearanceChanged!=null)
                {
                    AreaAppearanceChanged(this, EventArgs.Empty);
                }
            }
        }
        [OEICategory( typeof(IxvaBexResourceDummy), "OverlandMap")]
        [OEIDescription(typeof(NWN2GameArea), "OverlandMap")]
        public bool OverlandMap
        {
            get
            {
                return m_cAreaData.OverlandMap;
            }
            set
            {
                m_cAreaData.OverlandMap = value;
            }
        }
        /// <summary>
        /// The three overland camera floats are saved as OverlandCamDis, OverlandCamPitch and
        /// OverlandCamYaw and default to 0 when a file lacks them.
        /// </summary>
        [OEICategory(typeof(IxvaBexResourceDummy), "OverlandMap")]
        [OEIDescription(typeof(NWN2GameArea), "CameraDistance")]
        public float OverlandCameraDistance
        {
            get
            {
                return m_cAreaData.OverlandCameraDistance;
            }
            set
            {
                m_cAreaData.OverlandCameraDistance = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "OverlandMap")]
        [OEIDescription(typeof(NWN2GameArea), "CameraPitch")]
        public float OverlandCameraPitch
        {
            get
            {
                return m_cAreaData.OverlandCameraPitch;
            }
            set
            {
                m_cAreaData.OverlandCameraPitch = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "OverlandMap")]
        [OEIDescription(typeof(NWN2GameArea), "CameraYaw")]
        public float OverlandCameraYaw
        {
            get
            {
                return m_cAreaData.OverlandCameraYaw;
            }
            set
            {
                m_cAreaData.OverlandCameraYaw = value;
            }
        }
        /// <summary>
        /// Saved in the Flags field as a uint via an int cast, and read back through the same int
        /// cast, so all 32 bits round-trip.
        /// </summary>
        [Browsable(false)]
        [OEICategory(typeof(IxvaBexResourceDummy), "Environment")]
        public AreaTerrainTypes TerrainFlags
        {
            get
            {
                return m_cAreaData.TerrainFlags;
            }
            set
            {
                m_cAreaData.TerrainFlags = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "General")]
        [OEIDescription(typeof(NWN2GameArea), "Interior")]
        public bool Interior
        {
            get
            {
                return m_cAreaData.Interior;
            }
            set
            {
                m_cAreaData.Interior = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "General")]
        [OEIDescription(typeof(NWN2GameArea), "Underground")]
        public bool Underground
        {
            get
            {
                return m_cAreaData.Underground;
            }
            set
            {
                m_cAreaData.Underground = value;
            }
        }
        [OEICategory( typeof(IxvaBexResourceDummy), "General")]
        [OEIDescription(typeof(NWN2GameArea), "Natural")]
        public bool Natural
        {
            get
            {
                return m_cAreaData.Natural;
            }
            set
            {
                m_cAreaData.Natural = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "General")]
        [OEIDescription(typeof(NWN2GameArea), "Size")]
        [TypeConverter(typeof(ToStringTypeConverter))]
        [Editor(typeof(NWN2AreaSizeUITypeEditor), typeof(UITypeEditor))]
        public Size Size
        {
            get
            {
                return m_cAreaData.Size;
            }
            // The setter only updates the stored size; it neither resizes Tiles nor raises
            // AreaSizeChanged. TriggerSizeChangeEvent must be called separately for listeners.
            set
            {
                // With terrain, each side is rounded up to a multiple of 4 and then clamped to
                // 4..32. Examples: 5 gives (5+3)/4 = 2, times 4 = 8; 1 gives 4; 33 gives 36,
                // clamped to 32; -3 gives 0, raised to 4.
                if (HasTerrain)
                {
                    int nWidth = (int)((value.Width + 3) / 4.0f) * 4;
                    int nHeight = (int)((value.Height + 3) / 4.0f) * 4;

                    nWidth = Math.Max(Math.Min(32, nWidth), 4);
                    nHeight = Math.Max(Math.Min(32, nHeight), 4);
                    
                    m_cAreaData.Size.Width = nWidth;
                    m_cAreaData.Size.Height = nHeight;
                    return;
                }
                // Without terrain, each side is only clamped to 1..32, so 0 becomes 1 and 40
                // becomes 32.
                m_cAreaData.Size.Width = Math.Max(1, Math.Min( value.Width, 32));
                m_cAreaData.Size.Height = Math.Max(1, Math.Min(value.Height, 32));
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Environment")]
        [OEIDescription(typeof(NWN2GameArea), "IsAlwaysNight")]
        public bool IsAlwaysNight
        {
            get
            {
                return m_cAreaData.IsAlwaysNight;
            }
            set
            {
                m_cAreaData.IsAlwaysNight = value;
            }
        }
        /// <summary>
        /// Saved through RowWORD. OEIUnserialize sets RowWORD on the object this getter returns,
        /// changing the existing reference in place instead of assigning a new one.
        /// </summary>
        [OEICategory(typeof(IxvaBexResourceDummy), "General")]
        [OEIDescription(typeof(NWN2GameArea), "LoadScreen")]
        public TwoDAReference LoadScreen
        {
            get
            {
                return m_cAreaData.LoadScreen;
            }
            set
            {
                m_cAreaData.LoadScreen = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "General")]
        [OEIDescription(typeof(NWN2GameArea), "ModListenCheck")]
        public int ModListenCheck
        {
            get
            {
                return m_cAreaData.ModListenCheck;
            }
            set
            {
                m_cAreaData.ModListenCheck = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "General")]
        [OEIDescription(typeof(NWN2GameArea), "ModSpotCheck")]
        public int ModSpotCheck
        {
            get
            {
                return m_cAreaData.ModSpotCheck;
            }
            set
            {
                m_cAreaData.ModSpotCheck = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "General")]
        [OEIDescription(typeof(NWN2GameArea), "DisplayName")]
        public OEIExoLocString DisplayName
        {
            get
            {
                return m_cAreaData.Name;
            }
            set
            {
                m_cAreaData.Name = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "General")]
        [OEIDescription(typeof(NWN2GameArea), "NoRest")]
        public bool NoRest
        {
            get
            {
                return m_cAreaData.NoRest;
            }
            set
            {
                m_cAreaData.NoRest = value;
            }
        }
        /// <summary>
        /// Each script property holds an NSS resource entry. It is saved as a ResRef through
        /// ResourceEntry.SafeResRef and restored by looking up that ResRef with type NSS in
        /// ResourceManager.
        /// </summary>
        [OEICategory(typeof(IxvaBexResourceDummy), "Scripts"), NWN2ExportableProperty(NWN2ExportablePropertyType.Script), ResourceEntryAttribute("NSS"), TypeConverter(typeof(ScriptResourceEntryTypeConverter)), Editor(typeof(ScriptResourceEntryUITypeEditor),typeof(UITypeEditor)) ]
        [OEIDescription(typeof(NWN2GameArea), "OnEnterScript")]
        public IResourceEntry OnEnterScript
        {
            get
            {
                return m_cAreaData.OnEnterScript;
            }
            set
            {
                m_cAreaData.OnEnterScript = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Scripts"), NWN2ExportableProperty(NWN2ExportablePropertyType.Script), ResourceEntryAttribute("NSS"), TypeConverter(typeof(ScriptResourceEntryTypeConverter)), Editor(typeof(ScriptResourceEntryUITypeEditor),typeof(UITypeEditor)) ]
        [OEIDescription(typeof(NWN2GameArea), "OnClientEnterScript")]
        public IResourceEntry OnClientEnterScript
        {
            get
            {
                return m_cAreaData.OnClientEnterScript;
            }
            set
            {
                m_cAreaData.OnClientEnterScript = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Scripts"), NWN2ExportableProperty(NWN2ExportablePropertyType.Script), ResourceEntryAttribute("NSS"), TypeConverter(typeof(ScriptResourceEntryTypeConverter)), Editor(typeof(ScriptResourceEntryUITypeEditor),typeof(UITypeEditor)) ]
        [OEIDescription(typeof(NWN2GameArea), "OnExitScript")]
        public IResourceEntry OnExitScript
        {
            get
            {
                return m_cAreaData.OnExitScript;
            }
            set
            {
                m_cAreaData.OnExitScript = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Scripts"), NWN2ExportableProperty(NWN2ExportablePropertyType.Script), ResourceEntryAttribute("NSS"), TypeConverter(typeof(ScriptResourceEntryTypeConverter)), Editor(typeof(ScriptResourceEntryUITypeEditor),typeof(UITypeEditor)) ]
        [OEIDescription(typeof(NWN2GameArea), "OnHeartbeat")]
        public IResourceEntry OnHeartbeat
        {
            get
            {
                return m_cAreaData.HeartbeatScript;
            }
            set
            {
                m_cAreaData.HeartbeatScript = value;
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Scripts"), NWN2ExportableProperty(NWN2ExportablePropertyType.Script), ResourceEntryAttribute("NSS"), TypeConverter(typeof(ScriptResourceEntryTypeConverter)), Editor(typeof(ScriptResourceEntryUITypeEditor),typeof(UITypeEditor)) ]
        [OEIDescription(typeof(NWN2GameArea), "OnUserDefined")]
        public IResourceEntry OnUserDefined
        {
            get
            {
                return m_cAreaData.UserDefinedScript;
            }
            set
            {
                m_cAreaData.UserDefinedScript = value;
            }
        }
        /// <summary>
        /// PVPSetting and Skybox are written as single-byte rows (RowByte), whereas the load screen
        /// and sky rings use two-byte rows (RowWORD).
        /// </summary>
        [OEICategory(typeof(IxvaBexResourceDummy), "General")]
        [OEIDescription(typeof(NWN2GameArea), "PVPSetting")]
        public TwoDAReference PVPSetting
        {
            get
            {
                return m_cAreaData.PVPSetting;
            }
            set
            {
                m_cAreaData.PVPSetting = value;
            }
        }

        [Browsable(false)]
        [OEICategory(typeof(IxvaBexResourceDummy), "Environment")]
        [OEIDescription(typeof(NWN2GameArea), "Skybox")]
        public TwoDAReference Skybox
        {
            get
            {
                return m_cAreaData.Skybox;
            }
            set
            {
                m_cAreaData.Skybox = value;
            }
        }

        [OEICategory(typeof(IxvaBexResourceDummy), "General")]
        [OEIDescription(typeof(NWN2GameArea), "Tag")]
        public string Tag
        {
            get
            {
                return m_cAreaData.Tag;
            }
            set
            {
                m_cAreaData.Tag = value;
            }
        }
        /// <summary>
        /// Read-only in the grid. It is written back unchanged and defaults to 1 when the file has
        /// no Version field.
        /// </summary>
        [OEICategory(typeof(IxvaBexResourceDummy), "General")]
        [ReadOnly(true)]
        public uint Version
        {
            get
            {
                return m_cAreaData.Version;
            }
            set
            {
                m_cAreaData.Version = value;
            }
        }
        [Browsable(false)]
        [OEICategory(typeof(IxvaBexResourceDummy), "Environment")]
        [OEIDescription(typeof(NWN2GameArea), "WindPower")]
        public WindType WindPower
        {
            get
            {
                return m_cAreaData.WindPower;
            }
            set
            {
                m_cAreaData.WindPower = value;
            }
        }
        /// <summary>
        /// Hidden and read-only in the grid, yet it decides how Size rounds, how GetBoundsOfArea
        /// scales, and whether InitializeTiles fills the tile grid. A file without the field loads
        /// as true.
        /// </summary>
        [Browsable(false)]
        [OEICategory(typeof(IxvaBexResourceDummy), "Environment")]
        [ReadOnly(true)]
        [OEIDescription(typeof(NWN2GameArea), "HasTerrain")]
        public bool HasTerrain
        {
            get
            {
                return m_cAreaData.HasTerrain;
            }
            set
            {
                m_cAreaData.HasTerrain = value;
            }
        }
        [OEICategory( typeof(IxvaBexResourceDummy), "Environment")]
        [OEIDescription(typeof(NWN2GameArea), "HasDirectionalLight")]
        public bool HasDirectionalLight
        {
            get
            {
                return m_cAreaData.HasDirectionalLight;
            }
            set
            {
                // AreaAppearanceChanged fires on every assignment, just as for the shadow flag.
                m_cAreaData.HasDirectionalLight = value;
                if (AreaAppearanceChanged!=null)
                {
                    AreaAppearanceChanged(this, EventArgs.Empty);
                }
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Fog")]
        [OEIDescription(typeof(NWN2GameArea), "UseDayNightFogColor")]
        public bool UseDayNightFogColor
        {
            get
            {
                return m_cAreaData.UseDayNightFogColor;
            }
            set
            {
                m_cAreaData.UseDayNightFogColor = value;
            }
        }
        #endregion

        #region Areaseource Properties
        /// <summary>
        /// These sound properties forward to m_cInstanceData, so they are saved in the GIT resource
        /// rather than the ARE, and each assignment raises AreaAppearanceChanged.
        /// </summary>
        [OEICategory(typeof(IxvaBexResourceDummy), "Sound")]
        [OEIDescription(typeof(NWN2GameArea), "AmbientSoundDaytime")]
        public TwoDAReference AmbientSoundDaytime
        {
            get
            {
                return m_cInstanceData.AmbientSoundDaytime;
            }
            set
            {
                m_cInstanceData.AmbientSoundDaytime = value;
                if (AreaAppearanceChanged!=null)
                {
                    AreaAppearanceChanged(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// The 0..100 range comes from the grid's validator attribute; the setter stores whatever
        /// it receives without clamping.
        /// </summary>
        [OEICategory(typeof(IxvaBexResourceDummy), "Sound"), PropertyValidator(typeof(PropertyValidatorMinMax), 0, 100), PropertyFeel("trackbaredit")]
        [OEIDescription(typeof(NWN2GameArea), "AmbientSoundDaytimeVolume")]
        public int AmbientSoundDaytimeVolume
        {
            get
            {
                return m_cInstanceData.AmbientSoundDaytimeVolume;
            }
            set
            {
                m_cInstanceData.AmbientSoundDaytimeVolume = value;
                if (AreaAppearanceChanged != null)
                {
                    AreaAppearanceChanged(this, EventArgs.Empty);
                }
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Sound")]
        [OEIDescription(typeof(NWN2GameArea), "AmbientSoundNighttime")]
        public TwoDAReference AmbientSoundNighttime
        {
            get
            {
                return m_cInstanceData.AmbientSoundNighttime;
            }
            set
            {
                m_cInstanceData.AmbientSoundNighttime = value;
                if (AreaAppearanceChanged!=null)
                {
                    AreaAppearanceChanged(this, EventArgs.Empty);
                }
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Sound"), PropertyValidator(typeof(PropertyValidatorMinMax), 0, 100), PropertyFeel("trackbaredit")]
        [OEIDescription(typeof(NWN2GameArea), "AmbientSoundNighttimeVolume")]
        public int AmbientSoundNighttimeVolume
        {
            get
            {
                return m_cInstanceData.AmbientSoundNighttimeVolume;
            }
            set
            {
                m_cInstanceData.AmbientSoundNighttimeVolume = value;
                if (AreaAppearanceChanged != null)
                {
                    AreaAppearanceChanged(this, EventArgs.Empty);
                }
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Sound")]
        [OEIDescription(typeof(NWN2GameArea), "EnvironmentalAudioEffects")]
        public TwoDAReference EnvironmentalAudioEffects
        {
            get
            {
                return m_cInstanceData.EnvironmentalAudioEffects;
            }
            set
            {
                m_cInstanceData.EnvironmentalAudioEffects = value;
                if (AreaAppearanceChanged!=null)
                {
                    AreaAppearanceChanged(this, EventArgs.Empty);
                }
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Sound")]
        [OEIDescription(typeof(NWN2GameArea), "MusicBattle")]
        public TwoDAReference MusicBattle
        {
            get
            {
                return m_cInstanceData.MusicBattle;
            }
            set
            {
                m_cInstanceData.MusicBattle = value;
                if (AreaAppearanceChanged!=null)
                {
                    AreaAppearanceChanged(this, EventArgs.Empty);
                }
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Sound")]
        [OEIDescription(typeof(NWN2GameArea), "MusicDay")]
        public TwoDAReference MusicDay
        {
            get
            {
                return m_cInstanceData.MusicDay;
            }
            set
            {
                m_cInstanceData.MusicDay = value;
                if (AreaAppearanceChanged != null)
                {
                    AreaAppearanceChanged(this, EventArgs.Empty);
                }
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Sound")]
        [OEIDescription(typeof(NWN2GameArea), "MusicDelay")]
        public int MusicDelay
        {
            get
            {
                return m_cInstanceData.MusicDelay;
            }
            set
            {
                m_cInstanceData.MusicDelay = value;
                if (AreaAppearanceChanged != null)
                {
                    AreaAppearanceChanged(this, EventArgs.Empty);
                }
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Sound")]
        [OEIDescription(typeof(NWN2GameArea), "MusicNight")]
        public TwoDAReference MusicNight
        {
            get
            {
                return m_cInstanceData.MusicNight;
            }
            set
            {
                m_cInstanceData.MusicNight = value;
                if (AreaAppearanceChanged != null)
                {
                    AreaAppearanceChanged(this, EventArgs.Empty);
                }
            }
        }

        [OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
        [OEIDescription(typeof(NWN2GameArea), "DayNightStages")]
        [Editor(typeof(DayNightSetUITypeEditor), typeof(UITypeEditor))]
        public DayNightStage[] DayNightStages
        {
            get
            {
                return m_cAreaData.DayNightStages;
            }
            // The file stores eight day-night structs, so OEISerialize indexes the array up to 7.
            // A length mismatch trips an assertion in debug builds, but the array is assigned
            // either way.
            set
            {
                if (value.Length != m_cAreaData.DayNightStages.Length)
                {
                    System.Diagnostics.Debug.Assert(false);
                }
                m_cAreaData.DayNightStages = value;
            }
        }
        #endregion

        #region Scripting
        /// <summary>
        /// The script variables belong to the instance data, so they are saved with the GIT
        /// resource and reset on the final Release.
        /// </summary>
        [OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
        [NWN2ExportableProperty(NWN2ExportablePropertyType.Variables)]
        [OEIDescription(typeof(NWN2GameArea), "Variables")]
        public NWN2ScriptVarTable Variables
        {
            get
            {
                return m_cInstanceData.Variables;
            }
            set
            {
                m_cInstanceData.Variables = value;
            }
        }
        #endregion

        #region Skyring Properties
        /// <summary>
        /// The four sky-ring rows are saved as two-byte values in the SkyRingN, SkyRingE, SkyRingS
        /// and SkyRingW fields; each assignment raises AreaAppearanceChanged.
        /// </summary>
        [OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
        [OEIDescription(typeof(NWN2GameArea), "SkyRingNorth")]
        public TwoDAReference SkyRingNorth
        {
            get
            {
                return m_cAreaData.SkyRing.North;
            }
            set
            {
                m_cAreaData.SkyRing.North = value;
                if (AreaAppearanceChanged!=null)
                {
                    AreaAppearanceChanged(this, EventArgs.Empty);
                }
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
        [OEIDescription(typeof(NWN2GameArea), "SkyRingEast")]
        public TwoDAReference SkyRingEast
        {
            get
            {
                return m_cAreaData.SkyRing.East;
            }
            set
            {
                m_cAreaData.SkyRing.East = value;
                if (AreaAppearanceChanged!=null)
                {
                    AreaAppearanceChanged(this, EventArgs.Empty);
                }
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
        [OEIDescription(typeof(NWN2GameArea), "SkyRingSouth")]
        public TwoDAReference SkyRingSouth
        {
            get
            {
                return m_cAreaData.SkyRing.South;
            }
            set
            {
                m_cAreaData.SkyRing.South = value;
                if (AreaAppearanceChanged!=null)
                {
                    AreaAppearanceChanged(this, EventArgs.Empty);
                }
            }
        }
        [OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
        [OEIDescription(typeof(NWN2GameArea), "SkyRingWest")]
        public TwoDAReference SkyRingWest
        {
            get
            {
                return m_cAreaData.SkyRing.West;
            }
            set
            {
                m_cAreaData.SkyRing.West = value;
                if (AreaAppearanceChanged!=null)
                {
                    AreaAppearanceChanged(this, EventArgs.Empty);
                }
            }
        }

        [OEICategory(typeof(IxvaBexResourceDummy), "Appearance"), TypeConverter(typeof(Vector2TypeConverter))]
        [OEIDescription(typeof(NWN2GameArea), "NorthDirection")]
        public Vector2 NorthDirection
        {
            get
            {
                return m_cAreaData.NorthDirection;
            }
            set
            {
                // A zero vector is ignored without raising the event, because normalising a
                // zero-length vector divides by zero and gives NaN components.
                if (value == Vector2.Zero)
                {
                    return;
                }

                m_cAreaData.NorthDirection = value;
                // Stored at unit length, so (3, 4) becomes (0.6, 0.8); NorthDirectionChanged then
                // fires for every accepted value.
                m_cAreaData.NorthDirection = Vector2.Normalize(m_cAreaData.NorthDirection);
                if (NorthDirectionChanged != null)
                {
                    NorthDirectionChanged(this, EventArgs.Empty);
                }
            }
        }
        #endregion

        #region Instances
        /// <summary>
        /// Each instance getter returns a collection owned by the current m_cInstanceData. A
        /// reference kept across the final Release points at the discarded collection, and edits to
        /// it no longer reach this area.
        /// </summary>
        [Browsable(false)]
        public NWN2InstanceCollection Items
        {
            get
            {
                return m_cInstanceData.Items;
            }
        }
        [Browsable(false)]
        public NWN2InstanceCollection Creatures
        {
            get
            {
                return m_cInstanceData.Creatures;
            }
        }
        [Browsable(false)]
        public NWN2InstanceCollection Doors
        {
            get
            {
                return m_cInstanceData.Doors;
            }
        }
        [Browsable(false)]
        public NWN2InstanceCollection Stores
        {
            get
            {
                return m_cInstanceData.Stores;
            }
        }
        [Browsable(false)]
        public NWN2InstanceCollection Placeables
        {
            get
            {
                return m_cInstanceData.Placeables;
            }
        }
        [Browsable(false)]
        public NWN2InstanceCollection Treasures
        {
            get
            {
                return m_cInstanceData.Treasures;
            }
        }
        [Browsable(false)]
        public NWN2InstanceCollection Triggers
        {
            get
            {
                return m_cInstanceData.Triggers;
            }
        }
        [Browsable(false)]
        public NWN2InstanceCollection Encounters
        {
            get
            {
                return m_cInstanceData.Encounters;
            }
        }
        [Browsable(false)]
        public NWN2InstanceCollection Sounds
        {
            get
            {
                return m_cInstanceData.Sounds;
            }
        }
        [Browsable(false)]
        public NWN2InstanceCollection Waypoints
        {
            get
            {
                return m_cInstanceData.Waypoints;
            }
        }
        [Browsable(false)]
        public NWN2InstanceCollection StaticCameras
        {
            get
            {
                return m_cInstanceData.StaticCameras;
            }
        }
        [Browsable(false)]
        public NWN2InstanceCollection EnvironmentObjects
        {
            get
            {
                return m_cInstanceData.EnvironmentObjects;
            }
        }
        [Browsable(false)]
        public NWN2InstanceCollection Trees
        {
            get
            {
                return m_cInstanceData.Trees;
            }
        }
        [Browsable(false)]
        public NWN2InstanceCollection Lights
        {
            get
            {
                return m_cInstanceData.Lights;
            }
        }
        [Browsable(false)]
        public NWN2InstanceCollection PlacedEffects
        {
            get
            {
                return m_cInstanceData.PlacedEffects;
            }
        }
        [Browsable(false)]
        public NWN2InstanceCollection[] AllInstances
        {
            // Builds a new array of 14 collections on each call. Treasures is not among them, so
            // hook loading, dependency gathering and the hook cleanup in HandleInstanceRemoved
            // never visit it.
            get
            {
                return new NWN2InstanceCollection[]{
                Creatures,
                Doors,
                Encounters,
                Items,
                Placeables,
                Sounds,
                StaticCameras,
                Stores,
                Triggers,
                Waypoints,
                EnvironmentObjects,
                Trees,
                Lights,
                PlacedEffects
                };
            }
        }

        #endregion

        #region Resources
        /// <summary>
        /// These read-only views expose the resource entries as set by the initialisation, lookup
        /// and refresh paths; any of them may be null.
        /// </summary>
        [Browsable(false), ReadOnly(true)]
        public IResourceEntry AreaResource
        {
            get
            {
                return m_cAreaResourceEntry;
            }
        }
        [Browsable(false), ReadOnly(true)]
        public IResourceEntry InstanceDataResource
        {
            get
            {
                return m_cInstanceResourceEntry;
            }
        }
        [Browsable(false), ReadOnly(true)]
        public IResourceEntry CommentResource
        {
            get
            {
                return m_cCommentResourceEntry;
            }
        }
        [Browsable(false), ReadOnly(true)]
        public IResourceEntry TerrainResource
        {
            get
            {
                return m_cTerrainResourceEntry;
            }
        }
        [Browsable(false), ReadOnly(true)]
        public IResourceEntry TerrainWalkmeshResource
        {
            get
            {
                return m_cTerrainWalkmeshResourceEntry;
            }
        }
        #endregion

        #region General NWN2 Stuff
        [OEICategory(typeof(IxvaBexResourceDummy), "General")]
        [Editor(typeof(NWN2CreatureCacheUITypeEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(NWN2CreatureCacheTypeConverter))]
        public ResourceEntryCollection CreatureCache
        {
            // The setter replaces the collection object, while OEIUnserialize clears and refills
            // whichever collection is current.
            get
            {
                return m_cCachedCreatureCollection;
            }
            set
            {
                m_cCachedCreatureCollection = value;
            }
        }
        [Browsable(false)]
        public NWN2GameAreaTileDataCollection Tiles
        {
            get
            {
                return m_cTiles;
            }
        }
        [Browsable(false)]
        public NWN2GroupCollection Groups
        {
            get
            {
                return m_cGroups;
            }
        }
        /// <summary>
        /// Returns the live list; BuildWaypointChains and the waypoint handlers change it directly.
        /// </summary>
        [Browsable(false)]
        public List<NWN2WaypointChain> WaypointChains
        {
            get
            {
                return m_cWaypointChains;
            }
        }
        #endregion

        ////////////////////////////////////////////////////

        #region Events
        static public event System.EventHandler AreaAppearanceChanged;
        /// <summary>
        /// Raised only by TriggerSizeChangeEvent; the Size setter does not raise it.
        /// </summary>
        public event System.EventHandler AreaSizeChanged;
        /// <summary>
        /// Raised by the NorthDirection setter after the value has been normalised.
        /// </summary>
        public event System.EventHandler NorthDirectionChanged;
        #endregion

        /////////////////////////////////////////////////////////////

        #region Loading, Initialization and Cleanup
        public NWN2GameArea()
        {
            m_cTiles.Area = this;
            // A default assigned before any load; OEIUnserialize later overwrites it with the
            // file's PlayerVsPlayer byte, or 0 when that field is absent.
            PVPSetting.Row = 3;
            // The parameterless path calls AddEventHandlers directly and never sets the
            // collections' Tag, unlike the InitializeArea paths.
            AddEventHandlers();
        }

        public NWN2GameArea(string sName, string sPath, IResourceRepository cRepo)
        {
            m_cTiles.Area = this;
            // InitializeArea both tags the collections and wires the handlers, then sets the name
            // and finds or creates the resources.
            InitializeArea(sName, sPath, cRepo);
        }

        public NWN2GameArea(IResourceEntry cEntry)
        {
            m_cTiles.Area = this;
            // The name is set while the container and all entries are still null, so the setter
            // only sanitises the name, with no occupancy check and no renaming. InitializeArea
            // then relies on Name for the sibling lookups.
            Name = cEntry.ResRef.Value;
            InitializeArea(cEntry);
        }

        public void InitializeArea(string sName, string sPath, IResourceRepository cRepo)
        {
            // Builds the ARE, GIT and GIC file paths from the directory and the unsanitised name.
            // Set Name first, because the later lookups use it.
            SetupInstanceCollectionTagsAndEventHandlers();
            string sAreaFile = Path.Combine(sPath, sName + ".are");
            string sInstanceFile = Path.Combine(sPath, sName + ".git");
            string sCommentFile = Path.Combine(sPath, sName + ".gic");

            Name = sName;

            // For a new area, the default data is written to all three files first, so the
            // repository entries created next refer to files that already exist.
            if (!File.Exists(sAreaFile))
            {
                OEISerialize(sAreaFile);
                m_cInstanceData.OEISerialize(sInstanceFile);
                m_cCommentData.OEISerialize(sCommentFile);
                m_cAreaResourceEntry = cRepo.CreateResource(sName, ObleLorTypes.GetResourceType("ARE"));
                m_cInstanceResourceEntry = cRepo.CreateResource(sName, ObleLorTypes.GetResourceType("GIT"));
                m_cCommentResourceEntry = cRepo.CreateResource(sName, ObleLorTypes.GetResourceType("GIC"));
            }
            else
            {
                // For an existing area, the ARE entry is found by name and the siblings are looked
                // up; a missing GIT or GIC is written from defaults and registered.
                m_cAreaResourceEntry = cRepo.FindResource(new OEIResRef(Name), ObleLorTypes.GetResourceType("ARE"));
                TryAndGetOtherAreaDataResources();
                if (m_cInstanceResourceEntry == null)
                {
                    m_cInstanceData.OEISerialize(sInstanceFile);
                    m_cInstanceResourceEntry = cRepo.CreateResource(Name, ObleLorTypes.GetResourceType("GIT"));
                }
                if (m_cCommentResourceEntry == null)
                {
                    m_cCommentData.OEISerialize(sCommentFile);
                    m_cCommentResourceEntry = cRepo.CreateResource(Name, ObleLorTypes.GetResourceType("GIC"));
                }
                // On this path, MissingResourceEntry placeholders for terrain and walkmesh are
                // turned into null. The other lookup paths can leave them in place.
                if (m_cTerrainResourceEntry is MissingResourceEntry)
                {
                    m_cTerrainResourceEntry = null;
                }
                if (m_cTerrainWalkmeshResourceEntry is MissingResourceEntry)
                {
                    m_cTerrainWalkmeshResourceEntry = null;
                }
            }
        }

        private void InitializeArea(IResourceEntry cEntry)
        {
            SetupInstanceCollectionTagsAndEventHandlers();

            string sRepositoryName = cEntry.ResRef.Value;
            IResourceRepository cRepository = cEntry.Repository;

            // Adopts the given entry as the ARE anchor; the sibling lookup that follows reuses its
            // repository.
            m_cAreaResourceEntry = cEntry;

            TryAndGetOtherAreaDataResources();
        }

        private void TryAndGetOtherAreaDataResources()
        {
            // Needs an ARE entry with a repository and a Name already set. It then overwrites all
            // four sibling entries with whatever the repository returns, which the InitializeArea
            // path shows can be MissingResourceEntry objects.
            if (m_cAreaResourceEntry != null)
            {
                IResourceRepository cRepo = m_cAreaResourceEntry.Repository;
                if (cRepo != null)
                {
                    m_cInstanceResourceEntry = cRepo.FindResource(new OEIResRef(Name), ObleLorTypes.GetResourceType("GIT"));
                    m_cCommentResourceEntry = cRepo.FindResource(new OEIResRef(Name), ObleLorTypes.GetResourceType("GIC"));
                    m_cTerrainResourceEntry = cRepo.FindResource(new OEIResRef(Name), ObleLorTypes.GetResourceType("TRN"));
                    m_cTerrainWalkmeshResourceEntry = cRepo.FindResource(new OEIResRef(Name), ObleLorTypes.GetResourceType("TRX"));
                }
            }
        }

        public void Dispose()
        {
            // Only unsubscribes the handlers from the current collections and day-night stages; no
            // resource entries or streams are touched.
            RemoveEventHandlers();
        }

        public void AddThing(IxvaBex.Data.IGameThing oThing)
        {
            // Hashtable.Add throws ArgumentException when a thing with the same name is already
            // registered, and ArgumentNullException for a null name.
            m_cThings.Add(oThing.Name, oThing);
        }

        public void RemoveThing(IxvaBex.Data.IGameThing oThing)
        {
            // Removing a name that is not present does nothing.
            m_cThings.Remove(oThing.Name);
        }

        public void RenameThing(string sOldName, string sNewName)
        {
            // Trace: with "a" registered, RenameThing("a", "b") moves the object to key "b". If
            // "a" is absent, the lookup yields null and null is added under "b". If "b" already
            // exists, Add throws after "a" has been removed.
            object o = m_cThings[sOldName];
            m_cThings.Remove(sOldName);
            m_cThings.Add(sNewName, o);
        }

        #endregion

        #region I/O
        public void DeleteSavedFiles()
        {
            try
            {
                // Without an ARE entry there is nothing to delete.
                if (AreaResource == null) return;
                
                // The file paths are built from the repository's directory. Any exception in this
                // method, including one from a repository of another kind, is shown in a message
                // box and ends the method early.
                DirectoryResourceRepository cRepository = AreaResource.Repository as DirectoryResourceRepository;
                
                // Deletes the three tracked files by FullName and the terrain and walkmesh files
                // by Name plus extension, whether or not entries exist for those two.
                string[] oFiles = {Path.Combine(cRepository.DirectoryName, m_cAreaResourceEntry.FullName),
                                  Path.Combine(cRepository.DirectoryName, m_cInstanceResourceEntry.FullName),
                                  Path.Combine(cRepository.DirectoryName, m_cCommentResourceEntry.FullName),
                                  Path.Combine(cRepository.DirectoryName, Name + ".trn"),
                                  Path.Combine(cRepository.DirectoryName, Name + ".trx"),
                                  };

                foreach(string sFile in oFiles)
                {
                    if(File.Exists(sFile))
                    {
                        File.Delete(sFile);
                    }
                }

                // Removes the entries from the repository after the files are gone; the terrain
                // and walkmesh entries are looked up again by Name for this.
                cRepository.Resources.Remove(m_cAreaResourceEntry);
                cRepository.Resources.Remove(m_cInstanceResourceEntry);
                cRepository.Resources.Remove(m_cCommentResourceEntry);
                cRepository.Resources.Remove(cRepository.FindResource(new OEIResRef(Name), ObleLorTypes.GetResourceType("TRN")));
                cRepository.Resources.Remove(cRepository.FindResource(new OEIResRef(Name), ObleLorTypes.GetResourceType("TRX")));
            }
            catch (Exception cException)
            {
                MessageBox.Show(cException.ToString());
            }
        }

        public void OEISerialize(string sFilename)
        {
            // CreateWriteStreamOverwriteReadOnly with FileMode.Create truncates any existing file,
            // including one marked read-only, before the GFF is written.
            using (FileStream cStream = CommonUtils.CreateWriteStreamOverwriteReadOnly(sFilename, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                OEISerialize(cStream);
                cStream.Close();
            }
        }
        public void OEISerialize(Stream cStream)
        {
            // Builds the ARE GFF from m_cAreaData field by field, then appends the creature cache,
            // tile list, day-night list and groups before saving to the stream.
            GFFFile cFile = new GFFFile();
            // GFF type codes are four characters, hence the trailing space.
            cFile.FileHeader.FileType = "ARE ";
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("ChanceLightning", (int)m_cAreaData.ChanceLightning));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("ChanceRain", (int)m_cAreaData.ChanceRain));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("ChanceSnow", (int)m_cAreaData.ChanceSnow));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("PowerLightning", (int)m_cAreaData.PowerLightning));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("PowerRain", (int)m_cAreaData.PowerRain));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("PowerSnow", (int)m_cAreaData.PowerSnow));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("VarLightning", (int)m_cAreaData.VariationLightning));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("VarRain", (int)m_cAreaData.VariationRain));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("VarSnow", (int)m_cAreaData.VariationSnow));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Comments", m_cAreaData.Comments));
            // Creator_ID and ID are always written as -1, and Expansion_List as an empty list;
            // nothing in this class reads them back.
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Creator_ID", -1));
            // Booleans are stored as bytes, 1 for true and 0 for false; OEIUnserialize treats any
            // non-zero byte as true.
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("DayNightCycle", (byte) (m_cAreaData.DayNightCycle ? 1 : 0)));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("DayNightShadows", (byte) (m_cAreaData.DirectionalLightCastsShadows ? 1 : 0)));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Expansion_List", new GFFList()));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Flags", (uint)(int)m_cAreaData.TerrainFlags));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Height", m_cAreaData.Size.Height));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("ID", -1));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("IsNight", (byte) (m_cAreaData.IsAlwaysNight ? 1 : 0)));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("OverlandMap", (byte) (m_cAreaData.OverlandMap ? 1 : 0)));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("OverlandCamDis", m_cAreaData.OverlandCameraDistance));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("OverlandCamPitch", m_cAreaData.OverlandCameraPitch));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("OverlandCamYaw", m_cAreaData.OverlandCameraYaw));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("LoadScreenID", m_cAreaData.LoadScreen.RowWORD));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("ModListenCheck", m_cAreaData.ModListenCheck));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("ModSpotCheck", m_cAreaData.ModSpotCheck));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Name", m_cAreaData.Name));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("NoRest", (byte) (m_cAreaData.NoRest ? 1 : 0)));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("OnEnter", ResourceEntry.SafeResRef(m_cAreaData.OnEnterScript)));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("OnClientEnter", ResourceEntry.SafeResRef(m_cAreaData.OnClientEnterScript)));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("OnExit", ResourceEntry.SafeResRef(m_cAreaData.OnExitScript)));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("OnHeartbeat", ResourceEntry.SafeResRef(m_cAreaData.HeartbeatScript)));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("OnUserDefined", ResourceEntry.SafeResRef(m_cAreaData.UserDefinedScript)));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("PlayerVsPlayer", m_cAreaData.PVPSetting.RowByte));
            // The ResRef field always comes from Name, not from the ARE entry's own ResRef.
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("ResRef", new OEIResRef(Name)));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("SkyBox", m_cAreaData.Skybox.RowByte));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Tag", m_cAreaData.Tag));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Version", m_cAreaData.Version));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("Width", m_cAreaData.Size.Width));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("WindPower", (int)m_cAreaData.WindPower));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("HasTerrain", (byte)(m_cAreaData.HasTerrain ? 1 : 0)));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("UseDayNightFog", (byte)(m_cAreaData.UseDayNightFogColor ? 1 : 0)));

            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("HasDirLight", (byte)(m_cAreaData.HasDirectionalLight ? 1 : 0)));

            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("SkyRingE", m_cAreaData.SkyRing.East.RowWORD));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("SkyRingN", m_cAreaData.SkyRing.North.RowWORD));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("SkyRingW", m_cAreaData.SkyRing.West.RowWORD));
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("SkyRingS", m_cAreaData.SkyRing.South.RowWORD));

            // The 2D north direction is stored as a 3D struct with x, y, z fields and z fixed at
            // 0.
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("NorthDirection", GFFStruct.SaveVector3(new System.Numerics.Vector3(NorthDirection.X, NorthDirection.Y, 0.0f), "x", "y", "z")));

            //Write the creature cache
            GFFList cCreatureCacheList = new GFFList();
            // Writes only entries whose blueprint is found and is a creature blueprint; other
            // entries are dropped from the file but remain in CreatureCache. Each struct records
            // the appearance row and the ResRef.
            foreach (IResourceEntry cEntry in CreatureCache)
            {
                GFFStruct cEntryStruct = new GFFStruct();
                INWN2Blueprint oBlueprint = NWN2GlobalBlueprintManager.FindBlueprint(cEntry);
                if (oBlueprint == null || !(oBlueprint is NWN2CreatureBlueprint))
                {
                    continue;
                }
                NWN2CreatureBlueprint oCreature = oBlueprint as NWN2CreatureBlueprint;
                cEntryStruct.Fields.Add(GFFField.CreateGFFField("Appearance", oCreature.AppearanceType.Row));
                cEntryStruct.Fields.Add(GFFField.CreateGFFField("ResRef", ResourceEntry.SafeResRef(cEntry)));
                cCreatureCacheList.StructList.Add(cEntryStruct);
            }
            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("CreatureCache", cCreatureCacheList));
            
            //Write the tile List
            GFFList cTileList = new GFFList();
            // Each tile writes its own fields, after which the struct type is set to 17 for every
            // tile struct.
            foreach (NWN2GameAreaTileData cTileData in Tiles)
            {
                GFFStruct cTileDataStruct = new GFFStruct();
                cTileData.SaveToGFFStruct(cTileDataStruct);
                cTileDataStruct.StructType = 17;
                cTileList.StructList.Add(cTileDataStruct);
            }

            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("TileList", cTileList));
            //End The Tile List

            //Write the Day-Night Struct Array

            GFFList cDayNightArray = new GFFList();

            // Maps list position to stage index. Positions 0 to 5 map to themselves, position 6
            // holds stage 7 and position 7 holds stage 6. OEIUnserialize uses the same table, so a
            // save and load round-trip keeps each stage in its slot.
            int[] iDayNightUINDexes =
            {
                0,
                1,
                2,
                3,
                4,
                5,
                7,
                6,
            };

            foreach (int iIndex in iDayNightUINDexes)
            {
                cDayNightArray.StructList.Add(m_cAreaData.DayNightStages[iIndex].SaveToGFFStruct());
            }

            cFile.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("DayNight", cDayNightArray));

            // Groups add their own fields to the top-level struct, after all other fields.
            Groups.SaveIntoGFFStruct(cFile.TopLevelStruct);

            cFile.Save(cStream);
        }

        public void OEIUnserialize(string sFilename)
        {
            // Opens read-only with FileShare.Read, so other readers may hold the file but no
            // writer can.
            using (FileStream cStream = new FileStream(sFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                OEIUnserialize(cStream);
                cStream.Close();
            }
        }

        public void OEIUnserialize(Stream cStream)
        {
            // Values go through the public setters, so setter side effects happen during load:
            // clamping, normalising and AreaAppearanceChanged events. Absent fields take the
            // defaults passed to each Get*Safe call.
            GFFFile cFile = new GFFFile(cStream);
            ChanceLightning = (WeatherChance)cFile.TopLevelStruct.GetIntSafe("ChanceLightning", 0);
            ChanceRain = (WeatherChance)cFile.TopLevelStruct.GetIntSafe("ChanceRain", 0);
            ChanceSnow = (WeatherChance)cFile.TopLevelStruct.GetIntSafe("ChanceSnow", 0);
            PowerLightning = (WeatherPower)cFile.TopLevelStruct.GetIntSafe("PowerLightning", 0);
            PowerRain = (WeatherPower)cFile.TopLevelStruct.GetIntSafe("PowerRain", 0);
            PowerSnow = (WeatherPower)cFile.TopLevelStruct.GetIntSafe("PowerSnow", 0);
            VariationLightning = (WeatherVariation)cFile.TopLevelStruct.GetIntSafe("VarLightning", 0);
            VariationRain = (WeatherVariation)cFile.TopLevelStruct.GetIntSafe("VarRain", 0);
            VariationSnow = (WeatherVariation)cFile.TopLevelStruct.GetIntSafe("VarSnow", 0);
            Comments = cFile.TopLevelStruct.GetStringSafe("Comments");
            DayNightCycle = cFile.TopLevelStruct.GetByteSafe("DayNightCycle", 0) != 0;
            // The shadow flag, HasTerrain and HasDirLight default to 1 (true) when absent; most
            // other flags default to 0.
            DirectionalLightCastsShadows = cFile.TopLevelStruct.GetByteSafe("DayNightShadows", 1) != 0;
            TerrainFlags = (AreaTerrainTypes)(int)cFile.TopLevelStruct.GetDwordSafe("Flags", 0);
            IsAlwaysNight = cFile.TopLevelStruct.GetByteSafe("IsNight", 0) != 0;
            OverlandMap = cFile.TopLevelStruct.GetByteSafe("OverlandMap", 0) != 0;
            OverlandCameraDistance = cFile.TopLevelStruct.GetFloatSafe("OverlandCamDis", 0);
            OverlandCameraPitch = cFile.TopLevelStruct.GetFloatSafe("OverlandCamPitch", 0);
            OverlandCameraYaw = cFile.TopLevelStruct.GetFloatSafe("OverlandCamYaw", 0);
            // LoadScreen, PVPSetting, Skybox and the sky rings are updated in place through the
            // getters' returned objects.
            LoadScreen.RowWORD = cFile.TopLevelStruct.GetWordSafe("LoadScreenID", 0);
            ModListenCheck = cFile.TopLevelStruct.GetIntSafe("ModListenCheck", 0);
            ModSpotCheck = cFile.TopLevelStruct.GetIntSafe("ModSpotCheck", 0);
            DisplayName = cFile.TopLevelStruct.GetExoLocStringSafe("Name");
            NoRest = cFile.TopLevelStruct.GetByteSafe("NoRest", 0) != 0;
            // Each script is resolved by ResRef and type NSS through the global ResourceManager.
            OnEnterScript = ResourceManager.Instance.GetEntry(cFile.TopLevelStruct.GetResRefSafe("OnEnter"), ObleLorTypes.GetResourceType("NSS"));
            OnClientEnterScript = ResourceManager.Instance.GetEntry(cFile.TopLevelStruct.GetResRefSafe("OnClientEnter"), ObleLorTypes.GetResourceType("NSS"));
            OnExitScript = ResourceManager.Instance.GetEntry(cFile.TopLevelStruct.GetResRefSafe("OnExit"), ObleLorTypes.GetResourceType("NSS"));
            OnHeartbeat = ResourceManager.Instance.GetEntry(cFile.TopLevelStruct.GetResRefSafe("OnHeartbeat"), ObleLorTypes.GetResourceType("NSS"));
            OnUserDefined = ResourceManager.Instance.GetEntry(cFile.TopLevelStruct.GetResRefSafe("OnUserDefined"), ObleLorTypes.GetResourceType("NSS"));
            PVPSetting.RowByte = cFile.TopLevelStruct.GetByteSafe("PlayerVsPlayer", 0);
            Skybox.RowByte = cFile.TopLevelStruct.GetByteSafe("SkyBox", 0);
            Tag = cFile.TopLevelStruct.GetStringSafe("Tag");
            SkyRingEast.RowWORD = cFile.TopLevelStruct.GetWordSafe("SkyRingE",0);
            SkyRingWest.RowWORD = cFile.TopLevelStruct.GetWordSafe("SkyRingW", 0);
            SkyRingSouth.RowWORD = cFile.TopLevelStruct.GetWordSafe("SkyRingS", 0);
            SkyRingNorth.RowWORD = cFile.TopLevelStruct.GetWordSafe("SkyRingN", 0);
            int iWidth = cFile.TopLevelStruct.GetIntSafe("Width", 0);
            int iHeight = cFile.TopLevelStruct.GetIntSafe("Height", 0);
            // Size is assigned before HasTerrain is read from this file, so the rounding rule
            // applied is the one for the HasTerrain value the object held before this call.
            Size = new Size(iWidth, iHeight);

            if (cFile.TopLevelStruct.Contains("TileList"))
            {
                GFFList cTileList = cFile.TopLevelStruct["TileList"].Value as GFFList;

                // Tiles are replaced only when the file has a TileList; the tile grid is sized
                // from the raw Width and Height, not the clamped Size.
                Tiles.Clear();
                Tiles.Size = new Size(iWidth, iHeight);

                foreach (GFFStruct cStruct in cTileList.StructList)
                {
                    NWN2GameAreaTileData cTileData = new NWN2GameAreaTileData(this);
                    cTileData.LoadFromGFFStruct(cStruct);
                    Tiles.Add(cTileData);
                    // Each tile is announced through the static tile AppearanceChanged hook right
                    // after it is added.
                    NWN2GameAreaTileData.AppearanceChanged(cTileData,true,true);
                }
            }
            Version = cFile.TopLevelStruct.GetDwordSafe("Version", 1);
            WindPower = (WindType) cFile.TopLevelStruct.GetIntSafe("WindPower", 0);
            HasTerrain = cFile.TopLevelStruct.GetByteSafe("HasTerrain", 1) != 0;
            HasDirectionalLight = cFile.TopLevelStruct.GetByteSafe("HasDirLight", 1) != 0;
            UseDayNightFogColor = cFile.TopLevelStruct.GetByteSafe("UseDayNightFog", 0) != 0;
            
            Vector3 vNorthDir = Vector3.Zero;
            vNorthDir = GFFStruct.GetVector3(cFile.TopLevelStruct.GetStructSafe("NorthDirection"), "x", "y", "z");
            // A missing or zero north vector becomes (0, 1, 0) before passing through the setter,
            // which would otherwise ignore a zero value.
            if(vNorthDir == Vector3.Zero)
            {
                vNorthDir = new Vector3(0, 1, 0);
            }
            NorthDirection = new Vector2(vNorthDir.X, vNorthDir.Y);
            
            //Read the creature cache
            if (cFile.TopLevelStruct.Contains("CreatureCache"))
            {
                // The cache is rebuilt only when the field exists; each ResRef is resolved as a
                // UTC entry, and the entry is added whatever the lookup returns.
                CreatureCache.Clear();
                GFFList cCreatureCacheList = cFile.TopLevelStruct["CreatureCache"].Value as GFFList;
                foreach (GFFStruct cEntryStruct in cCreatureCacheList.StructList)
                {
                    OEIResRef sResRef = cEntryStruct.GetResRefSafe("ResRef");
                    IResourceEntry cResourceEntry = ResourceManager.Instance.GetEntry(sResRef, ObleLorTypes.GetResourceType("UTC"));
                    CreatureCache.Add(cResourceEntry);
                }
            }

            //Read the day-night Struct Array
            int[] iDayNightUINDexes =
            {
                0,
                1,
                2,
                3,
                4,
                5,
                7,
                6,
            };

            GFFList cTileList2 = cFile.TopLevelStruct.GetListSafe("DayNight");

            // Reads at most eight structs and no more than the list holds; any stage not covered
            // keeps its previous values.
            for (int iStruct = 0; iStruct < iDayNightUINDexes.Length && cTileList2.StructList.Count > iStruct; ++iStruct)
            {
                GFFStruct cStruct = cTileList2[iStruct];

                m_cAreaData.DayNightStages[iDayNightUINDexes[iStruct]].LoadFromGFFStruct(cStruct);
                
            }

            // Groups are cleared first so reloading does not duplicate them, then rebuilt with
            // this area as owner.
            Groups.Clear();
            Groups.LoadFromGFFStruct(cFile.TopLevelStruct, this);
        }

        public void OEISerialize()
        {
            // Copies instance comments into the comment data first, so the GIC written below
            // matches the current instances.
            m_cInstanceData.SaveCommentsToCommentData(m_cCommentData);

            // Writes ARE, GIT and GIC in turn; each stream is opened with GetStream(true),
            // written, closed, and its entry released. All three entries must be set, or the first
            // null one throws and the rest are not written.
            Stream cOut = m_cAreaResourceEntry.GetStream(true);
            OEISerialize(cOut);
            cOut.Close();
            m_cAreaResourceEntry.Release();

            Stream cInstanceOut = m_cInstanceResourceEntry.GetStream(true);
            m_cInstanceData.OEISerialize(cInstanceOut);
            cInstanceOut.Close();
            m_cInstanceResourceEntry.Release();

            Stream cCommentOut = m_cCommentResourceEntry.GetStream(true);
            m_cCommentData.OEISerialize(cCommentOut);
            cCommentOut.Close();
            m_cCommentResourceEntry.Release();
        }
        #endregion

        #region Demand/Release
        public void Demand()
        {
            ++m_iReferenceCount;

            // Only the first outstanding Demand loads, and only when an ARE entry exists; later
            // calls just raise the count.
            if ((m_cAreaResourceEntry != null) && (m_iReferenceCount <= 1))
            {
                // A missing GIT or GIC entry triggers a fresh lookup, which refreshes all four
                // sibling entries.
                if((m_cInstanceResourceEntry == null) || (m_cCommentResourceEntry == null))
                {
                    TryAndGetOtherAreaDataResources();
                }
                // Loads the instance data, then the area data, then the comment data, releasing
                // each entry after reading.
                Stream cInstanceIn = m_cInstanceResourceEntry.GetStream(false);
                m_cInstanceData.OEIUnserialize(cInstanceIn);
                m_cInstanceResourceEntry.Release();

                Stream cAreaIn = m_cAreaResourceEntry.GetStream(false);
                OEIUnserialize(cAreaIn);
                m_cAreaResourceEntry.Release();

                Stream cCommentIn = m_cCommentResourceEntry.GetStream(false);
                m_cCommentData.OEIUnserialize(cCommentIn);
                m_cCommentResourceEntry.Release();

                // Comments are merged into instances only after both GIT and GIC are read, and
                // waypoint chains are built last, from the loaded waypoint tags.
                m_cInstanceData.LoadCommentsFromCommentData(m_cCommentData);
                
                BuildWaypointChains();
            }
        }

        public void Release()
        {
            --m_iReferenceCount;
            // Only the exact transition to zero discards data: new empty data objects replace the
            // old ones, chains are cleared, and the new collections are tagged and wired. Name and
            // the resource entries are kept, so a later Demand reloads from them.
            if (m_iReferenceCount == 0)
            {
                m_cAreaData = new NWN2GameAreaData();
                m_cInstanceData = new NWN2GameAreaInstanceData();
                m_cCommentData = new NWN2GameAreaCommentData();

                m_cWaypointChains.Clear();

                SetupInstanceCollectionTagsAndEventHandlers();
            }
        }
        #endregion

        #region IExportable Members

        public ResourceEntryCollection GetResourcesToExport()
        {
            // Lists the non-null entries in the order area, comment, instance, terrain, walkmesh.
            ResourceEntryCollection cEntries = new ResourceEntryCollection();
            
            if (m_cAreaResourceEntry!=null)
            {
                cEntries.Add(m_cAreaResourceEntry);
            }
            if (m_cCommentResourceEntry!=null)
            {
                cEntries.Add(m_cCommentResourceEntry);
            }
            if (m_cInstanceResourceEntry!=null)
            {
                cEntries.Add(m_cInstanceResourceEntry);
            }
            if (m_cTerrainResourceEntry!=null)
            {
                cEntries.Add(m_cTerrainResourceEntry);
            }
            if (m_cTerrainWalkmeshResourceEntry!=null)
            {
                cEntries.Add(m_cTerrainWalkmeshResourceEntry);
            }
            return cEntries;
        }


        public ResourceEntryCollection GetResourcesToVersionControl()
        {
            return GetResourcesToExport();
        }

        public ResourceEntryCollection GetResourceDependencies()
        {
            ResourceEntryCollection cDependencies = new ResourceEntryCollection();
            // Starts from the basic dependencies of the area itself, then merges each instance's
            // dependencies and exportable resources from every collection in AllInstances.
            cDependencies.Merge(NWN2TemplateUtils.GetBasicDependencies(this));

            foreach (NWN2InstanceCollection cCollection in AllInstances)
            {
                foreach (INWN2Exportable cExportable in cCollection)
                {
                    cDependencies.Merge(cExportable.GetResourceDependencies());
                    cDependencies.Merge(cExportable.GetResourcesToExport());
                }
            }
            return cDependencies;
        }
        #endregion

        public void TriggerSizeChangeEvent()
        {
            if (AreaSizeChanged != null)
            {
                // A new EventArgs is passed rather than EventArgs.Empty; listeners should not rely
                // on either.
                AreaSizeChanged(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Fixes up all hook relationships between the provided objects.
        /// </summary>
        public void LoadAllHookPoints()
        {
            //First we gotta build the full set of accessible templates
            NWN2InstanceCollection[] oListOfLists = AllInstances;
            // First pass: collects every instance from AllInstances into one collection that later
            // serves as the lookup set for hook fixups.
            NWN2InstanceCollection cAllTemplates = new NWN2InstanceCollection();
            foreach (NWN2InstanceCollection cList in oListOfLists)
            { 
                foreach(IxvaBex.NWN2.Data.Instances.INWN2Instance cTemplate in cList)
                {
                    cAllTemplates.Add(cTemplate);
                }
            }

            //Then we need to fill in the hookpoints for all the things
            foreach (NWN2InstanceCollection cList in oListOfLists)
            {
                // Second pass: every hook point container, and every tile, loads its hook points.
                // This must finish before the third pass, which resolves hooks against those
                // points. Each element of Tiles is cast directly, so a non-tile element throws
                // InvalidCastException.
                foreach (object o in cList)
                {
                    INWN2HookPointContainer cHookable = o as INWN2HookPointContainer;
                    if (cHookable != null)
                    {
                        cHookable.LoadHookPoints();
                    }
                }
            }
            foreach (object o in Tiles)
            {
                ((NWN2GameAreaTileData)o).LoadHookPoints();
            }
            //And we need to size hooked things based on what they're hooked to.
            foreach (NWN2InstanceCollection cList in oListOfLists)
            {
                foreach (object o in cList)
                {
                    // Third pass: each hookable instance resolves what it hangs on, searching the
                    // full instance set and the tiles.
                    INWN2HookableInstance cHookable = o as INWN2HookableInstance;
                    if (cHookable != null)
                    {
                        cHookable.FixupHookedTo(cAllTemplates, Tiles);
                    }
                }
            }
        }
        private void SetupInstanceCollectionTagsAndEventHandlers()
        {
            // Tags 15 collections, one more than AllInstances because Treasures is included, plus
            // the tile collection, then subscribes the handlers. Each call adds another
            // subscription; Release calls it only after replacing the data objects, so the new
            // collections get a single set.
            foreach (NWN2InstanceCollection cCollection in new NWN2InstanceCollection[]
            { 
                Items, 
                Creatures, Doors, Stores, 
                Placeables, Treasures, 
                Triggers, Encounters,
                Sounds,
                Waypoints,  StaticCameras,
                EnvironmentObjects, Trees, Lights, PlacedEffects
            })
            {
                cCollection.Tag = this;
            }
            Tiles.Tag = this;
            AddEventHandlers();
        }

        public NWN2InstanceCollection GetInstancesForObjectType(NWN2ObjectType eType)
        {
            // Returns null for any object type without a case here, such as treasures.
            switch (eType)
            {
                case NWN2ObjectType.Item:
                    return Items;
                case NWN2ObjectType.Creature:
                    return Creatures;
                case NWN2ObjectType.Door:
                    return Doors;
                case NWN2ObjectType.Placeable:
                    return Placeables;
                case NWN2ObjectType.Trigger:
                    return Triggers;
                case NWN2ObjectType.Encounter:
                    return Encounters;
                case NWN2ObjectType.Sound:
                    return Sounds;
                case NWN2ObjectType.Store:
                    return Stores;
                case NWN2ObjectType.Waypoint:
                    return Waypoints;
                case NWN2ObjectType.StaticCamera:
                    return StaticCameras;
                case NWN2ObjectType.Environment:
                    return EnvironmentObjects;
                case NWN2ObjectType.Tree:
                    return Trees;
                case NWN2ObjectType.Light:
                    return Lights;
                case NWN2ObjectType.PlacedEffect:
                    return PlacedEffects;
            }
            return null;
        }

        public NWN2InstanceCollection GetInstancesForBlueprintType(IxvaBex.NWN2.Data.Blueprints.INWN2Blueprint cBlueprint)
        {
            // The type tests run in order and the first match wins; any other blueprint type gives
            // null.
            if (cBlueprint is IxvaBex.NWN2.Data.Blueprints.NWN2ItemBlueprint)
            {
                return Items;
            }
            if (cBlueprint is IxvaBex.NWN2.Data.Blueprints.NWN2CreatureBlueprint)
            {
                return Creatures;
            }
            if (cBlueprint is IxvaBex.NWN2.Data.Blueprints.NWN2DoorBlueprint)
            {
                return Doors;
            }
            if (cBlueprint is IxvaBex.NWN2.Data.Blueprints.NWN2PlaceableBlueprint)
            {
                return Placeables;
            }
            if (cBlueprint is IxvaBex.NWN2.Data.Blueprints.NWN2TriggerBlueprint)
            {
                return Triggers;
            }
            if (cBlueprint is IxvaBex.NWN2.Data.Blueprints.NWN2EncounterBlueprint)
            {
                return Encounters;
            }
            if (cBlueprint is IxvaBex.NWN2.Data.Blueprints.NWN2SoundBlueprint)
            {
                return Sounds;
            }
            if (cBlueprint is IxvaBex.NWN2.Data.Blueprints.NWN2StoreBlueprint)
            {
                return Stores;
            }
            if (cBlueprint is IxvaBex.NWN2.Data.Blueprints.NWN2WaypointBlueprint)
            {
                return Waypoints;
            }
            if (cBlueprint is IxvaBex.NWN2.Data.Blueprints.NWN2StaticCameraBlueprint)
            {
                return StaticCameras;
            }
            if (cBlueprint is IxvaBex.NWN2.Data.Blueprints.NWN2EnvironmentBlueprint)
            {
                return EnvironmentObjects;
            }
            if (cBlueprint is IxvaBex.NWN2.Data.Blueprints.NWN2TreeBlueprint)
            {
                return Trees;
            }
            if (cBlueprint is IxvaBex.NWN2.Data.Blueprints.NWN2LightBlueprint)
            {
                return Lights;
            }
            if (cBlueprint is IxvaBex.NWN2.Data.Blueprints.NWN2PlacedEffectBlueprint)
            {
                return PlacedEffects;
            }
            return null;
        }

        public NWN2InstanceCollection GetInstancesForInstanceType(Instances.INWN2Instance cInstance)
        {
            // The type tests run in order and the first match wins; any unmapped instance type
            // gives null, which AddInstance and RemoveInstance treat as having nothing to do.
            if (cInstance is IxvaBex.NWN2.Data.Instances.NWN2ItemInstance)
            {
                return Items;
            }
            if (cInstance is IxvaBex.NWN2.Data.Instances.NWN2CreatureInstance)
            {
                return Creatures;
            }
            if (cInstance is IxvaBex.NWN2.Data.Instances.NWN2DoorInstance)
            {
                return Doors;
            }
            if (cInstance is IxvaBex.NWN2.Data.Instances.NWN2PlaceableInstance)
            {
                return Placeables;
            }
            if (cInstance is IxvaBex.NWN2.Data.Instances.NWN2TriggerInstance)
            {
                return Triggers;
            }
            if (cInstance is IxvaBex.NWN2.Data.Instances.NWN2EncounterInstance)
            {
                return Encounters;
            }
            if (cInstance is IxvaBex.NWN2.Data.Instances.NWN2SoundInstance)
            {
                return Sounds;
            }
            if (cInstance is IxvaBex.NWN2.Data.Instances.NWN2StoreInstance)
            {
                return Stores;
            }
            if (cInstance is IxvaBex.NWN2.Data.Instances.NWN2WaypointInstance)
            {
                return Waypoints;
            }
            if (cInstance is IxvaBex.NWN2.Data.Instances.NWN2StaticCameraInstance)
            {
                return StaticCameras;
            }
            if (cInstance is IxvaBex.NWN2.Data.Instances.NWN2EnvironmentInstance)
            {
                return EnvironmentObjects;
            }
            if (cInstance is IxvaBex.NWN2.Data.Instances.NWN2TreeInstance)
            {
                return Trees;
            }
            if (cInstance is IxvaBex.NWN2.Data.Instances.NWN2LightInstance)
            {
                return Lights;
            }
            if (cInstance is IxvaBex.NWN2.Data.Instances.NWN2PlacedEffectInstance)
            {
                return PlacedEffects;
            }
            return null;
        }
        #region Editing
        /// <summary>
        /// Adds the provided object to the appropriate collection.
        /// </summary>
        /// <param name="cInstance"></param>
        public void AddInstance(Instances.INWN2Instance cInstance)
        {
            // Without a composite step, the insert is recorded straight with the global
            // ActionManager.
            AddInstance(cInstance, null);
        }
        /// <summary>
        /// Adds the provided object to the appropriate collection.
        /// </summary>
        /// <param name="cInstance"></param>
        public void AddInstance(Instances.INWN2Instance cInstance, CompositeEditAction cSteps)
        {
            NWN2InstanceCollection cList = GetInstancesForInstanceType(cInstance);
            // A null instance, an unmapped type, or an instance already in its collection returns
            // early with no undo record.
            if ((cList == null) || cList.Contains(cInstance))
            {
                return;
            }
            // Adding raises Inserted, so HandleInstanceAdded sets the instance's area before the
            // undo action is built.
            cList.Add(cInstance);
            
            int iIndex = (cInstance != null )? cList.IndexOf(cInstance) : -1;
            if (iIndex == -1)
            {
                return;
            }
            // The undo action records the index the instance actually landed at, so undoing
            // removes it from that slot.
            ListChangeAction cAction = new ListChangeAction(cList, cInstance, iIndex, ListChangeType.Insert);
            if (cSteps != null)
            {
                cSteps.Actions.Add(cAction);
            }
            else
            {
                ActionManager.Manager.AddAction(cAction);
            }
        }

        /// <summary>
        /// All removals are gathered into one composite action, so a single undo restores the whole
        /// set. Every instance must map to a collection, because the index is looked up there
        /// before removal.
        /// </summary>
        public void RemoveInstances(NWN2InstanceCollection cInstances)
        {
            CompositeEditAction cSteps = new CompositeEditAction();
            foreach (Instances.INWN2Instance cInstance in cInstances)
            {
                NWN2InstanceCollection cList = GetInstancesForInstanceType(cInstance);
                // The index is captured before removing, so the action records the original slot.
                cSteps.Actions.Add(new ListChangeAction(cList, cInstance, cList.IndexOf(cInstance), ListChangeType.Remove));
                RemoveInstance(cInstance);
            }

            // An empty input adds nothing to the undo history.
            if (cSteps.Actions.Count > 0)
            {
                ActionManager.Manager.AddAction(cSteps);
            }
        }

        public void RemoveInstance(Instances.INWN2Instance cInstance)
        {
            // Removes only when the instance is present, and records no undo action. The removal
            // raises Removed, which can remove hooked instances as well.
            NWN2InstanceCollection cList = GetInstancesForInstanceType(cInstance);
            if ((cList != null) && cList.Contains(cInstance))
            {
                cList.Remove(cInstance);
            }
        }

        public void ReGUIDInstances(NWN2InstanceCollection cInstances)
        {
            // Builds a table keyed by each instance's ObjectID as it stands before renumbering;
            // when two instances share an ID, the first one seen stays in the table.
            Hashtable cTable = new Hashtable();
            foreach(Instances.INWN2Instance cInstance in cInstances)
            {
                if (!cTable.Contains(cInstance.ObjectID))
                {
                    cTable.Add(cInstance.ObjectID, cInstance);
                }
            }
            foreach(Instances.INWN2Instance cInstance in cInstances)
            {
                // Gives every instance a fresh Guid.
                cInstance.ObjectID = System.Guid.NewGuid();
            }
            foreach(Instances.INWN2Instance cInstance in cInstances)
            {
                // For each hookable whose HookedTo is an instance, that target's current ObjectID
                // is looked up in the table. When found, the hook is set to the table's instance;
                // otherwise it is cleared. Non-instance hook targets are left alone.
                Templates.INWN2HookableInstance cHookable = cInstance as Templates.INWN2HookableInstance;
                if (cHookable != null && cHookable.HookedTo != null)
                {
                    Instances.INWN2Instance cHookedTo = cHookable.HookedTo as Instances.INWN2Instance;
                    if (cHookedTo == null)
                    {
                        continue;
                    }
                    if (!cTable.Contains(cHookedTo.ObjectID))
                    {
                        cHookable.HookedTo = null;
                    }
                    else
                    {
                        Instances.INWN2Instance cNewHookedTo = cTable[cHookedTo.ObjectID] as Instances.INWN2Instance;
                        cHookable.HookedTo = cNewHookedTo as Templates.INWN2HookPointContainer;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns the bounding box of the area.
        /// </summary>
        /// <returns></returns>
        public BoundingBox3 GetBoundsOfArea()
        {
            // With terrain, each size unit spans 10 on X and Y, otherwise 9: an 8 by 8 terrain
            // area spans 80 by 80. Z is left unbounded in both cases.
            if (HasTerrain)
            {
                return new BoundingBox3(new Vector3(0, 0, float.MinValue), new Vector3(Size.Width * 10f, Size.Height * 10f, float.MaxValue));
            }
            return new BoundingBox3(new Vector3(0, 0, float.MinValue), new Vector3(Size.Width * 9, Size.Height * 9, float.MaxValue));
        }
        
        private BoundingBox3 GetBoundingBoxOfInstances(NWN2InstanceCollection cInstances)
        {
            // Instances that are not situated are skipped. The first situated one sets both
            // corners, and each later one expands the box. With no situated instances, the default
            // BoundingBox3 is returned.
            BoundingBox3 cBox = new BoundingBox3();

           bool bFirst = true;

            foreach (object o in cInstances)
            {
                Instances.INWN2SituatedInstance cSituatedInstance = o as Instances.INWN2SituatedInstance;
                if (cSituatedInstance == null)
                {
                    continue;
                }
                if (bFirst)
                {
                    cBox.Min = (Vector3)cSituatedInstance.Position;
                    cBox.Max = (Vector3)cSituatedInstance.Position;
                    bFirst = false;
                    continue;
                }
                cBox.ExpandToInclude((Vector3)cSituatedInstance.Position);
            }
            return cBox;
        }

        public void InitializeTiles()
        {
            // Areas with terrain are left alone. Otherwise the tile grid is filled with the
            // default appearance at the current Size, and shadows are turned off, which raises
            // AreaAppearanceChanged.
            if (!HasTerrain)
            {
                Tiles.FillWithTile(NWN2GameAreaTileData.ms_cDefaultAppearance, Size.Width, Size.Height);
                DirectionalLightCastsShadows = false;
            }
        }

        public void RefreshTerrainResource()
        {
            // Needs a container with a repository and an ARE entry. The terrain entry is looked up
            // by Name; if it is missing in a directory repository, a new entry is created only
            // when the file is on disk. For a non-directory repository, a missing result becomes
            // null.
            IResourceRepository cRepo = GameResourceContainer.Repository;
            m_cTerrainResourceEntry = cRepo.FindResource(new OEIResRef(Name), ObleLorTypes.GetResourceType("TRN"));
            if (m_cTerrainResourceEntry is MissingResourceEntry || m_cTerrainResourceEntry == null)
            {
                DirectoryResourceRepository cDirRepo = cRepo as DirectoryResourceRepository;
                if (cDirRepo != null)
                {
                    if (File.Exists(Path.Combine(cDirRepo.DirectoryName, m_cAreaResourceEntry.ResRef.Value + ".trn")))
                    {
                        m_cTerrainResourceEntry = cDirRepo.CreateResource(new OEIResRef(m_cAreaResourceEntry.ResRef.Value), ObleLorTypes.GetResourceType("TRN"));
                    }
                }
                else
                {
                    m_cTerrainResourceEntry = null;
                }
            }
            // The walkmesh follows the same rule, returning early when a real entry is found. Note
            // that the on-disk file name comes from the ARE entry's ResRef, while the lookup uses
            // Name.
            m_cTerrainWalkmeshResourceEntry = cRepo.FindResource(new OEIResRef(Name), ObleLorTypes.GetResourceType("TRX"));
            if (!(m_cTerrainWalkmeshResourceEntry is MissingResourceEntry) && m_cTerrainWalkmeshResourceEntry != null)
            {
                return;
            }
            DirectoryResourceRepository cDirRepo1 = cRepo as DirectoryResourceRepository;
            if (cDirRepo1 != null)
            {
                if (File.Exists(Path.Combine(cDirRepo1.DirectoryName, m_cAreaResourceEntry.ResRef.Value + ".trx")))
                {
                    m_cTerrainWalkmeshResourceEntry = cDirRepo1.CreateResource(new OEIResRef(m_cAreaResourceEntry.ResRef.Value), ObleLorTypes.GetResourceType("TRX"));
                }
            }
            else
            {
                m_cTerrainWalkmeshResourceEntry = null;
            }     
        }

        private void AddEventHandlers()
        {
            // Wires the same 14 collections as AllInstances, plus every stage in the current
            // day-night array, so stage edits raise AreaAppearanceChanged.
            foreach (OEICollectionWithEvents cCollection in new OEICollectionWithEvents[]
            { 
                Creatures, Doors, Encounters, Items,
                Placeables, Sounds,
                StaticCameras,
                Stores, Triggers,
                Waypoints,
                EnvironmentObjects, Trees, Lights, PlacedEffects,
            })
            {
                cCollection.Inserted += new OEICollectionWithEvents.ChangeHandler(this.HandleInstanceAdded);
                cCollection.Removed += new OEICollectionWithEvents.ChangeHandler(this.HandleInstanceRemoved);
            }
            foreach (DayNightStage cDayNightStage in m_cAreaData.DayNightStages)
            {
                cDayNightStage.ValueChanged += HandleDayNightChanged;
            }
        }

        private void RemoveEventHandlers()
        {
            foreach (OEICollectionWithEvents cCollection in new OEICollectionWithEvents[]
            { 
                Creatures, Doors, Encounters, Items,
                Placeables, Sounds,
                StaticCameras,
                Stores, Triggers,
                Waypoints,
                EnvironmentObjects, Trees, Lights, PlacedEffects,
            })
            {
                // Delegate.Remove matches on target and method, so a newly built delegate for the
                // same handler removes one earlier subscription.
                cCollection.Inserted = (OEICollectionWithEvents.ChangeHandler)Delegate.Remove(cCollection.Inserted, new OEICollectionWithEvents.ChangeHandler(this.HandleInstanceAdded));
                cCollection.Removed = (OEICollectionWithEvents.ChangeHandler)Delegate.Remove(cCollection.Removed, new OEICollectionWithEvents.ChangeHandler(this.HandleInstanceRemoved));
            }
            foreach (DayNightStage cDayNightStage in m_cAreaData.DayNightStages)
            {
                cDayNightStage.ValueChanged -= HandleDayNightChanged;
            }
        }

        private void HandleInstanceAdded(OEICollectionWithEvents cList, int iIndex, object oValue)
        {
            // Every inserted value is cast and dereferenced, so each collection must hold only
            // instances. Waypoints also get a rename handler so chain membership follows tag
            // changes.
            Instances.INWN2Instance cInstance = oValue as Instances.INWN2Instance;
            cInstance.Area = this;
            IxvaBex.NWN2.Data.Instances.NWN2WaypointInstance cWaypoint = cInstance as IxvaBex.NWN2.Data.Instances.NWN2WaypointInstance;
            if (cWaypoint != null)
            {
                cWaypoint.NameChanged = (NameChangedEventHandler)Delegate.Combine(cWaypoint.NameChanged, new NameChangedEventHandler(this.HandleWaypointNameChanged));
            }
        }

        private void HandleInstanceRemoved(OEICollectionWithEvents cList, int iIndex, object oValue)
        {
            Instances.INWN2Instance cInstance = oValue as Instances.INWN2Instance;
            // The removed instance loses its area. If other instances could be hooked to it, those
            // are found and removed too.
            cInstance.Area = null;

            if (cInstance is Templates.INWN2HookPointContainer)
            {
                // Hooked instances are collected into a separate list first, so no collection is
                // changed while AllInstances is being enumerated.
                List<Templates.INWN2HookableInstance> cHookedObjects = new List<Templates.INWN2HookableInstance>();
                foreach (NWN2InstanceCollection List in AllInstances)
                {
                    foreach (Instances.INWN2Instance i in List)
                    {
                        if (!(i is Templates.INWN2HookableInstance))
                        {
                            break;
                        }
                        Templates.INWN2HookableInstance cFind = i as Templates.INWN2HookableInstance;
                        if (cFind.HookedTo == cInstance)
                        {
                            cHookedObjects.Add(cFind);
                        }
                    }
                }
                foreach (Templates.INWN2HookableInstance cTemp in cHookedObjects)
                {
                    // Each removal raises Removed again, so this handler runs for every hooked
                    // instance, which may in turn remove instances hooked to it.
                    GetInstancesForObjectType((cTemp as IxvaBex.NWN2.Data.Instances.INWN2Instance).ObjectType).Remove(cTemp as IxvaBex.NWN2.Data.Instances.INWN2Instance);
                }
            }
            
            IxvaBex.NWN2.Data.Instances.NWN2WaypointInstance cWaypoint = cInstance as IxvaBex.NWN2.Data.Instances.NWN2WaypointInstance;
            if (cWaypoint != null)
            {
                // A waypoint leaves its chain. An emptied chain is dropped from the area;
                // otherwise the chain's first waypoint is announced so its display can refresh.
                if (cWaypoint.WaypointChain != null)
                {
                    NWN2WaypointChain cChain = cWaypoint.WaypointChain;
                    cChain.RemoveWaypoint(cWaypoint);
                    if (cChain.Count == 0)
                    {
                        m_cWaypointChains.Remove(cChain);
                    }
                    else if (Templates.NWN2WaypointTemplate.AppearanceChanged != null)
                    {
                        Templates.NWN2WaypointTemplate.AppearanceChanged(cChain[0], Templates.AppearanceChangeType.All);
                    }
                }
                // Unsubscribes the rename handler that HandleInstanceAdded attached.
                cWaypoint.NameChanged = (NameChangedEventHandler)Delegate.Remove(cWaypoint.NameChanged, new NameChangedEventHandler(this.HandleWaypointNameChanged));
            }
        }

        private void HandleDayNightChanged(object sender, EventArgs args)
        {
            // Passes any change in a day-night stage on as an area appearance change, with the
            // area as sender.
            if (AreaAppearanceChanged != null)
            {
                AreaAppearanceChanged(this, EventArgs.Empty);
            }
        }

        public void SetAreaTypePropertiesToDefault()
        {
            // Resets the day-night stages, then derives other flags from Interior. Interior areas
            // become non-natural with no day-night cycle, exterior areas natural with a cycle, and
            // both get directional light. These writes go to the data object directly, so no
            // events fire.
            m_cAreaData.InitDayNightStageArray();

            if (m_cAreaData.Interior)
            {
                m_cAreaData.Natural = false;
                m_cAreaData.HasDirectionalLight = true;
                m_cAreaData.DayNightCycle = false;
            }
            else
            {
                m_cAreaData.Natural = true;
                m_cAreaData.HasDirectionalLight = true;
                m_cAreaData.DayNightCycle = true;
            }
        }

        public void BuildWaypointChains()
        {
            // Adds each waypoint to the chain for its sequence name, creating the chain on first
            // use. It does not clear existing chains, so calling it on an already built list would
            // add waypoints again.
            foreach (object o in Waypoints)
            {
                IxvaBex.NWN2.Data.Instances.NWN2WaypointInstance cWaypoint = o as IxvaBex.NWN2.Data.Instances.NWN2WaypointInstance;

                string tag = IxvaBex.NWN2.Data.Instances.NWN2WaypointInstance.GetWaypointSequenceName(cWaypoint.Tag);

                // Tags whose sequence name is empty, null, or the tag itself are skipped, and
                // those waypoints join no chain.
                if (tag == cWaypoint.Tag || tag == null || tag == string.Empty)
                {
                    continue;
                }

                NWN2WaypointChain cChain = GetWaypointChainForSequenceName(tag);
                if (cChain == null)
                {
                    cChain = new NWN2WaypointChain(tag);
                    cChain.AddWaypoint(cWaypoint);
                    m_cWaypointChains.Add(cChain);
                }
                else
                {
                    cChain.AddWaypoint(cWaypoint);
                }

            }
        }

        public NWN2WaypointChain GetWaypointChainForWaypoint(IxvaBex.NWN2.Data.Instances.NWN2WaypointInstance cInstance)
        {
            // Gives the chain for the waypoint's current tag, or null when that tag has no
            // sequence name.
            return GetWaypointChainForTag(cInstance.Tag);
        }

        public NWN2WaypointChain GetWaypointChainForTag(string sTag)
        {
            // A tag with no distinct sequence name gives null without searching.
            string sSequenceName = IxvaBex.NWN2.Data.Instances.NWN2WaypointInstance.GetWaypointSequenceName(sTag);
            if (sSequenceName == null || sSequenceName == string.Empty || sSequenceName == sTag)
            {
                return null;
            }
            return GetWaypointChainForSequenceName(sSequenceName);
        }

        public NWN2WaypointChain GetWaypointChainForSequenceName(string sSequenceName)
        {
            // Linear scan with a case-insensitive name compare; the first match is returned and
            // null if none matches.
            foreach (NWN2WaypointChain cChain in m_cWaypointChains)
            {
                if (string.Compare(cChain.Name, sSequenceName, true) == 0)
                {
                    return cChain;
                }
            }
            return null;
        }

        private void HandleWaypointNameChanged(object oObject, NameChangedEventArgs eArgs)
        {
            IxvaBex.NWN2.Data.Instances.NWN2WaypointInstance cWaypoint = oObject as IxvaBex.NWN2.Data.Instances.NWN2WaypointInstance;
           
            // Looks up the chain for the sequence name taken from the new name before any
            // membership changes.
            string sTag = IxvaBex.NWN2.Data.Instances.NWN2WaypointInstance.GetWaypointSequenceName(eArgs.NewName);
            NWN2WaypointChain cNew = GetWaypointChainForSequenceName(sTag);
            // A waypoint already in the target chain needs no changes.
            if (cWaypoint.WaypointChain != null && cWaypoint.WaypointChain == cNew)
            {
                return;
            }
            // Otherwise the waypoint leaves its current chain. An emptied chain is removed;
            // otherwise the first remaining waypoint is announced so the chain can redraw.
            if (cWaypoint.WaypointChain != null)
            {
                NWN2WaypointChain cChain = cWaypoint.WaypointChain;
                cChain.RemoveWaypoint(cWaypoint);
                if (cChain.Count == 0)
                {
                    m_cWaypointChains.Remove(cChain);
                }
                else if (Templates.NWN2WaypointTemplate.AppearanceChanged != null)
                {
                    Templates.NWN2WaypointTemplate.AppearanceChanged(cChain[0], Templates.AppearanceChangeType.All);
                }
            }

            // A new name without a distinct sequence name leaves the waypoint outside every chain.
            if (sTag == cWaypoint.Tag || sTag == null || sTag == string.Empty)
            {
                return;
            }

            // The chain is created and registered on first use, and the waypoint joins it.
            if (cNew == null)
            {
                cNew = new NWN2WaypointChain(sTag);
                m_cWaypointChains.Add(cNew);
            }

            cNew.AddWaypoint(cWaypoint);
        }

        public override string ToString()
        {
            // Returns the sanitised resource name, so list controls show the same string the
            // resources are named after.
            return Name;
        }
    }
}
