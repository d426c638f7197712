/*
 * Holds the toolset's graphics, sound and overlay display settings as a flat set of properties
 * that a property grid can edit and XmlSerializer can save and reload. Each property reads and
 * writes its own backing field, and field initializers supply the defaults, so a fresh instance
 * and a document missing an element both end up with those values. Browsable(false) hides a
 * setting from the grid but keeps it in the XML, and Description supplies the grid's help text.
 * Colors are saved through companion int properties because the Color properties are excluded from
 * XML. NearPlane and FarPlane are the only setters that constrain their value.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing;
using IxvaBex.NWN2.NetDisplay;
using System.Drawing.Design;
using Sano.PersonalProjects.ColorPicker.Controls;

namespace IxvaBex
{
    /// <summary>
    /// Serializable marks the type for runtime serialization; XML persistence goes through the
    /// public read/write properties below, with XmlIgnore and XmlElement deciding which ones appear
    /// and under which element names.
    /// </summary>
    [Serializable]
    public class IxvaBexGraphicsPreferences
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create the object before it
        /// assigns the stored properties; it does no work, so every default comes from a field
        /// initializer.
        /// </summary>
        public IxvaBexGraphicsPreferences()
        {
        }

        /// <summary>
        /// This is a public static delegate field, not an event member, and all instances share it,
        /// so any code can replace or invoke it. Nothing in this class invokes it, so code that
        /// changes settings has to raise it itself.
        /// </summary>
        [Browsable(false)]
        public static EventHandler GraphicsPreferencesChanged;


        /// <summary>
        /// With no initializer, hook points start hidden (false), while the light spheres below
        /// start shown.
        /// </summary>
        private bool m_bShowHookPoints;

        /// <summary>
        /// Starts as the All filter and is exposed through InstanceFilter, which the grid hides and
        /// the XML stores under the InstanceFilter element.
        /// </summary>
        private NWN2InstanceFilter m_InstanceFilter = NWN2InstanceFilter.All;
        private bool m_bShowLightSpheres = true;
        private bool m_bShadows = true;

        private bool m_bWater = true;

        public bool Shadows
        {
            get { return m_bShadows; }
            set { m_bShadows = value; }
        }

        public bool Water
        {
            get { return m_bWater; }
            set { m_bWater = value; }
        }

        private bool m_bDisplayOBBs;
        public bool DisplayOBBs
        {
            get { return m_bDisplayOBBs; }
            set { m_bDisplayOBBs = value; }
        }

        private bool m_bDisplayC2;
        public bool DisplayC2
        {
            get { return m_bDisplayC2; }
            set { m_bDisplayC2 = value; }
        }

        private bool m_bDisplayC3;
        public bool DisplayC3
        {
            get { return m_bDisplayC3; }
            set { m_bDisplayC3 = value; }
        }

        private bool m_bDisplayAABBs;
        public bool DisplayAABBs
        {
            get { return m_bDisplayAABBs; }
            set { m_bDisplayAABBs = value; }
        }

        private bool m_bDisplayFrusta;
        public bool DisplayFrusta
        {
            get { return m_bDisplayFrusta; }
            set { m_bDisplayFrusta = value; }
        }

        private bool m_bDisplaySkeletons;
        public bool DisplaySkeletons
        {
            get { return m_bDisplaySkeletons; }
            set { m_bDisplaySkeletons = value; }
        }

        private bool m_bDisplaySurfaceMesh;
        public bool DisplaySurfaceMesh
        {
            get { return m_bDisplaySurfaceMesh; }
            set { m_bDisplaySurfaceMesh = value; }
        }

        private bool m_bDisplaySurfaceMeshBaked;
        public bool DisplaySurfaceMeshBaked
        {
            get { return m_bDisplaySurfaceMeshBaked; }
            set { m_bDisplaySurfaceMeshBaked = value; }
        }

        /// <summary>
        /// Grid, occlusion grid and waypoint lines start on, while the bounding box, frustum,
        /// skeleton and surface mesh overlays above start off because their fields have no
        /// initializer.
        /// </summary>
        private bool m_bDisplayGrid = true;
        public bool DisplayGrid
        {
            get { return m_bDisplayGrid; }
            set { m_bDisplayGrid = value; }
        }

        private bool m_bDisplayOcclusionGrid = true;
        public bool DisplayOcclusionGrid
        {
            get { return m_bDisplayOcclusionGrid; }
            set { m_bDisplayOcclusionGrid = value; }
        }

        private bool m_bDisplayWaypointLines = true;
        public bool DisplayWaypointLines
        {
            get { return m_bDisplayWaypointLines; }
            set { m_bDisplayWaypointLines = value; }
        }

        private bool m_bWireframe = false;
        public bool Wireframe
        {
            get { return m_bWireframe; }
            set { m_bWireframe = value; }
        }

        /// <summary>
        /// These back UseDayNightCycle and FastDayNightCycle further down; both start false, the
        /// second through its missing initializer.
        /// </summary>
        private bool m_bUseDayNightCycle = false;
        private bool m_bFastDayNightCycle;

        private bool m_bBloom = true;
        public bool Bloom
        {
            get { return m_bBloom; }
            set { m_bBloom = value; }
        }

        private bool m_bFog = true;
        public bool Fog
        {
            get { return m_bFog; }
            set { m_bFog = value; }
        }

        private bool m_bSky = true;
        public bool Sky
        {
            get { return m_bSky; }
            set { m_bSky = value; }
        }

        private bool m_bAmbientSound = true;
        [Description("Whether or not ambient sound should play in the editor.")]
        public bool AmbientSound
        {
            get { return m_bAmbientSound; }
            set { m_bAmbientSound = value; }
        }

        private bool m_bPlacedSound = true;
        [Description("Whether or not placed sounds should play in the editor.")]
        public bool PlacedSound
        {
            get { return m_bPlacedSound; }
            set { m_bPlacedSound = value; }
        }

        private bool m_bMusic = true;
        [Description("Whether or not music should play in the editor.")]
        public bool Music
        {
            get { return m_bMusic; }
            set { m_bMusic = value; }
        }

        private bool m_bUseAreaFarPlane = true;
        private bool m_bTreeLeaves = true;
        public bool TreeLeaves
        {
            get { return m_bTreeLeaves; }
            set { m_bTreeLeaves = value; }
        }
        private bool m_bNetObjectsSphere = true;
        public bool NetObjectsSphere
        {
            get { return m_bNetObjectsSphere; }
            set { m_bNetObjectsSphere = value; }
        }
        private bool m_bNetObjectsConnector = true;

        public bool NetObjectsConnector
        {
            get { return m_bNetObjectsConnector; }
            set { m_bNetObjectsConnector = value; }
        }


        /// <summary>
        /// With no initializer, this defaults to the RendererPreference value numbered zero; the
        /// grid hides the property.
        /// </summary>
        private RendererPreference m_eRendererToUse;

        [Browsable(false)]
        [Description("The renderer to use for the toolset. Changing this will not take effect until you restart the toolset.")]
        public RendererPreference RendererToUse
        {
            get { return m_eRendererToUse; }
            set { m_eRendererToUse = value; }
        }


        /// <summary>
        /// The render resolution defaults to 800 by 600. Size is a struct, so the getter returns a
        /// copy, and changing Width on the returned value does not alter the stored size.
        /// </summary>
        private System.Drawing.Size m_cRenderSize = new System.Drawing.Size(800, 600);

        [Description("The resolution at which the 3D graphics are rendered.")]
        public System.Drawing.Size RenderSize
        {
            get { return m_cRenderSize; }
            set { m_cRenderSize = value; }
        }


        /// <summary>
        /// Defaults to 900 and is stored exactly as given, with no range check in the setter.
        /// </summary>
        private int m_iRenderTimeout = 900;

        [Description("Timeout for network messaging with the renderer.")]
        public int RenderTimeout
        {
            get { return m_iRenderTimeout;}
            set { m_iRenderTimeout = value;}
        }

        private float m_fNearPlane = 0.1f;
        private float m_fFarPlane = 150f;

        [Browsable(false)]
        [Description("Near plane of the camera's view frustum.")]
        public float NearPlane
        {
            get { return m_fNearPlane; }
            // Caps the value at the current far plane minus 0.1 so that near stays in front of
            // far: with far at 150, setting 200 stores 149.9 and setting 5 stores 5. The cap reads
            // whatever far holds at that moment, so the order in which FarPlane and NearPlane are
            // assigned changes which near values are kept. Lower values, including zero and
            // negatives, pass through unchanged.
            set { m_fNearPlane = Math.Min(m_fFarPlane - 0.1f, value); }
        }

        [Description("Far plane of the camera's view frustum.")]
        public float FarPlane
        {
            get { return m_fFarPlane; }
            // Caps the far plane at 1000: setting 2000 stores 1000 and setting 600 stores 600.
            // There is no lower bound.
            set { m_fFarPlane = Math.Min(value, 1000f); }
        }

        private bool m_bShowStats = false;
        [Description("Turns the frame rate counter on or off.")]
        public bool ShowStats
        {
            get { return m_bShowStats; }
            set { m_bShowStats = value; }
        }

        /// <summary>
        /// The three-argument FromArgb gives this default ground plane color full alpha.
        /// </summary>
        private Color m_cDefaultGroundPlaneColor = Color.FromArgb(25, 50, 100);

        [Description("The default color for the ground plane.")]
        [Editor(typeof(ColorPanelUITypeEditor), typeof(UITypeEditor))]
        [XmlIgnore]
        public Color DefaultGroundPlaneColor
        {
            get { return m_cDefaultGroundPlaneColor; }
            set { m_cDefaultGroundPlaneColor = value; }
        }

        /// <summary>
        /// Saves DefaultGroundPlaneColor, which is XmlIgnore'd, under the element name
        /// DefaultGroundPlaneColor. ToArgb packs alpha, red, green and blue into one int, so the
        /// default 25, 50, 100 at alpha 255 becomes 0xFF193264, which is a negative int.
        /// FromArgb(int) unpacks the same four channels on load, so alpha survives the round trip.
        /// </summary>
        [Browsable(false)]
        [XmlElement("DefaultGroundPlaneColor")]
        public int DefaultGroundPlaneColorSerialized
        {
            get { return m_cDefaultGroundPlaneColor.ToArgb(); }
            set { m_cDefaultGroundPlaneColor = Color.FromArgb(value); }
        }

        private Color m_cDefaultBackdropColor = Color.FromArgb(117, 117, 117);

        [Description("The default color for the backdrop used when the sky is not visible.")]
        [Editor(typeof(ColorPanelUITypeEditor), typeof(UITypeEditor))]
        [XmlIgnore]
        public Color DefaultBackdropColor
        {
            get { return m_cDefaultBackdropColor; }
            set { m_cDefaultBackdropColor = value; }
        }

        /// <summary>
        /// Uses the same int round trip for DefaultBackdropColor; the default gray 117, 117, 117 is
        /// stored with alpha 255.
        /// </summary>
        [Browsable(false)]
        [XmlElement("DefaultBackdropColor")]
        public int DefaultBackdropColorSerialized
        {
            get { return m_cDefaultBackdropColor.ToArgb(); }
            set { m_cDefaultBackdropColor = Color.FromArgb(value); }
        }

        private bool m_bNormalMappedTerrain;

        [Description("Whether or not normal mapping is enabled on the terrain.")]
        public bool NormalMappedTerrain
        {
            get { return m_bNormalMappedTerrain; }
            set { m_bNormalMappedTerrain = value; }
        }

        [Description("Whether or not the day/night cycle is active.")]
        public bool UseDayNightCycle
        {
            get { return m_bUseDayNightCycle; }
            set { m_bUseDayNightCycle = value; }
        }

        [Description("Whether or not the day/night cycle is running at a fast speed.")]
        public bool FastDayNightCycle
        {
            get { return m_bFastDayNightCycle; }
            set { m_bFastDayNightCycle = value; }
        }


        [Description("Whether or not to use the area's far plane/fog settings, or the overridden values.")]
        public bool UseAreaFarPlane
        {
            get { return m_bUseAreaFarPlane; }
            set { m_bUseAreaFarPlane = value; }
        }

        #region NetDisplay Settings
        /// <summary>
        /// These NetDisplay settings are hidden from the grid but still saved, because Browsable
        /// affects only the property grid.
        /// </summary>
        [Browsable(false)]
        [XmlElement("InstanceFilter")]
        public NWN2InstanceFilter InstanceFilter
        {
            get { return m_InstanceFilter; }
            set { m_InstanceFilter = value; }
        }

        [Browsable(false)]
        public bool ShowHookPoints 
        {
            get{ return m_bShowHookPoints;}
            set { m_bShowHookPoints = value; }
        }

        [Browsable(false)]
        public bool ShowLightSpheres
        {
            get { return m_bShowLightSpheres; }
            set { m_bShowLightSpheres = value; }
        }
        #endregion

        /// <summary>
        /// The backing field is declared after this property, but its true initializer still runs
        /// at construction, so the orientation model starts shown.
        /// </summary>
        public bool NetObjectsOrientationModel
        {
            get { return m_bNetObjectsOrientationModel; }
            set { m_bNetObjectsOrientationModel = value; }
        }
        private bool m_bNetObjectsOrientationModel = true;
    }
}
