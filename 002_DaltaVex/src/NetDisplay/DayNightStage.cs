/*
 * Holds the lighting, sky, fog, cloud, bloom and HDR settings of one day/night stage, shows them
 * in a property grid, and moves them to and from GFF structs and XML. Each scalar, color and
 * direction setter except Stage stores its value, clamping or normalizing some first, and then
 * invokes the ValueChanged delegate. The three light pairs and the fog pair have their own
 * ValueChanged, which HandleColorChanged forwards, so a listener gets all change notices through
 * one delegate. Init and SetToDefaultInteriorValues fill the stage from preset numbers through the
 * setters. CopyFrom and LoadFromGFFStruct write fields directly, and they unhook the sub-object
 * handlers before the change and hook them again after it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.Drawing.Design;
using System.Numerics;
using DaltaVex.Utils;
using DaltaVex.UI;
using DaltaVex.IO.GFF;
using Sano.PersonalProjects.ColorPicker.Controls;
using OEILocalization;

namespace DaltaVex.NetDisplay
{
	/// <summary>
	/// ExpandableObjectConverter lets a property grid show a stage as an expandable node, with
	/// ToString supplying the collapsed summary text.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class DayNightStage
	{
		#region Fields
		//Private members
		private LightIntensityPair				m_cSkyLight					= new LightIntensityPair();
		/// <summary>
		/// These pairs and the fog pair are the objects whose ValueChanged is forwarded. The
		/// property setters and LoadFromGFFStruct replace them with other instances. CopyFrom
		/// copies into them and keeps the same instances.
		/// </summary>
		private LightIntensityPair				m_cSunMoon					= new LightIntensityPair();
		private LightIntensityPair              m_cGroundLight				= new LightIntensityPair();
		private Color							m_cSkyZenith				= Color.White;
		private Color							m_cSkyHorizon				= Color.White;
		/// <summary>
		/// The default (1, 0, 0) already has Z at or below zero, which is the rule the
		/// SunMoonDirection setter enforces.
		/// </summary>
		private Vector3							m_cSunMoonDirection			= new Vector3(1.0f, 0.0f, 0.0f);
		private FogPair							m_cFog						= new FogPair();
		/// <summary>
		/// Backs both CloudMovementRateX and CloudMovementRateY. Because it is a struct field,
		/// those setters change one component in place.
		/// </summary>
		private Vector2							m_cCloudMovementRate		= new Vector2(0.01f, 0.01f);

		/// <summary>
		/// These scalar initial values equal the fallbacks that LoadFromGFFStruct passes to
		/// GetFloatSafe. A GFF struct that lacks a field therefore loads the same value a new
		/// instance starts with.
		/// </summary>
		private float							m_fShadowIntensity			= 0.66f;
		private float                           m_fSunCoronaIntensity       = 0.33f;

		private float							m_fBloomSceneIntensity		= 0.8f;
		private float							m_fBloomGlowIntensity		= 0.3f;
		private float							m_fBloomBlurRadius			= 5.0f;
		private float							m_fBloomHighlightThreshold	= 0.72f;
		private float							m_fBloomHighlightIntensity	= 0.43f;
		
		private float							m_fHDRHighlightThreshold	= 0.95f;
		private float							m_fHDRMaxLuminance			= 4.1f;
		private float							m_fHDRAvgLuminance			= 0.8f;
		private float							m_fHDRExposure				= 2.0f;

        /// <summary>
        /// The CloudCover setter keeps this within 0 to 1.5. The direct writes in CopyFrom and
        /// LoadFromGFFStruct do not clamp it.
        /// </summary>
        private float                           m_fCloudCover               = 1.0f;

        private float                           m_fSkyRingColorInterpolation = 1.0f;

        /// <summary>
        /// Holds the enum's zero value until Init or the Stage setter assigns it. Neither the GFF
        /// nor the XML methods save or load it, and CopyFrom does not copy it.
        /// </summary>
        private DayNightStageType               m_eStageType;

		/// <summary>
		/// Public field that is also reached through SkyDomeModel. Writing the field directly
		/// raises no ValueChanged.
		/// </summary>
		public TORMERENExoString						m_sSkyDomeModel				= new TORMERENExoString( "" );
		
		/// <summary>
		/// Exposed through SunMoonLightEnabled, but CopyFrom, the GFF methods and the XML methods
		/// never copy, save or load it.
		/// </summary>
		private bool							m_bSunMoonLightEnabled		= true;

        /// <summary>
        /// The desaturation pair is saved and loaded only in the GFF form. The factor stays within
        /// 0 to 1 only when it is set through DesaturateFactor.
        /// </summary>
        private bool                            m_bDesaturateColor          = false;
        private float                           m_fDesaturateFactor         = 0.0f;

		#endregion

		#region Public properties
		public LightIntensityPair SkyLight
		{
			get
			{
				return m_cSkyLight;
			}

			// Unhooks HandleColorChanged from all four sub-objects, swaps in the new pair, then
			// hooks all four again. The old pair stops forwarding, and each current object keeps
			// exactly one subscription. The swap itself raises no ValueChanged.
			set
			{
				RemoveEventHandlers();
				m_cSkyLight = value;
				AddEventHandlers();
			}
		}

		public LightIntensityPair SunMoon
		{
			get
			{
				return m_cSunMoon;
			}

			// Same unhook, swap and rehook order as SkyLight. A null value is tolerated because
			// both handler helpers skip null objects.
			set
			{
				RemoveEventHandlers();
				m_cSunMoon = value;
				AddEventHandlers();
			}
		}

		public LightIntensityPair GroundLight
		{
			get
			{
				return m_cGroundLight;
			}

			// Same unhook, swap and rehook order as SkyLight, so the replaced ground light no
			// longer reaches this stage's listeners.
			set
			{
				RemoveEventHandlers();
				m_cGroundLight = value;
				AddEventHandlers();
			}
		}

		public FogPair Fog
		{
			get
			{
				return m_cFog;
			}

			// Same pattern for the fog pair. Its own ValueChanged is forwarded like the light
			// pairs'.
			set
			{
				RemoveEventHandlers();
				m_cFog = value;
				AddEventHandlers();
			}
		}

		public float CloudMovementRateX
		{
			get
			{
				return m_cCloudMovementRate.X;
			}

			// Changes only the X component of the struct field, then notifies listeners. Y is
			// untouched.
			set
			{
				m_cCloudMovementRate.X = value;

				// ValueChanged is a public delegate field, not an event, so it stays null until
				// something subscribes. Every raise in this class is guarded by this null check.
				if( ValueChanged != null )
				{
					ValueChanged( this, EventArgs.Empty );
				}
			}
		}
		
		public float CloudMovementRateY
		{
			get
			{
				return m_cCloudMovementRate.Y;
			}

			set
			{
				m_cCloudMovementRate.Y = value;

				if( ValueChanged != null )
				{
					ValueChanged( this, EventArgs.Empty );
				}
			}
		}
		
		public float CloudCover
		{
			get
			{
				return m_fCloudCover;
			}

			// Clamps the value into 0 to 1.5. For example, 2.0 stores 1.5, -0.3 stores 0, and 0.9
			// passes through. The Transition preset in Init uses the 1.5 ceiling exactly.
			set
			{
                m_fCloudCover = Math.Max( Math.Min( value, 1.5f ), 0.0f );

				if( ValueChanged != null )
				{
					ValueChanged( this, EventArgs.Empty );
				}
			}
        }

		public float ShadowIntensity
        {
			get
			{
				return m_fShadowIntensity;
			}

			// Stored as given with no range check, then listeners are notified. The bloom and HDR
			// setters below behave the same way.
			set
			{
				m_fShadowIntensity = value;

				if( ValueChanged != null )
				{
					ValueChanged( this, EventArgs.Empty );
				}
			}
		}

        public float SunCoronaIntensity
        {
            get
            {
                return m_fSunCoronaIntensity;
            }

            set
            {
                m_fSunCoronaIntensity = value;

                if (ValueChanged != null)
                {
                    ValueChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The GFF save and load both include this value. The XML methods neither write nor read
        /// it.
        /// </summary>
        public float SkyRingColorInterpolation
        {
            get
            {
                return m_fSkyRingColorInterpolation;
            }

            set
            {
                m_fSkyRingColorInterpolation = value;

                if (ValueChanged != null)
                {
                    ValueChanged(this, EventArgs.Empty);
                }
            }
        }

		public bool DesaturateColor
		{
			get
			{
				return m_bDesaturateColor;
			}

			set
			{
				m_bDesaturateColor = value;

				if( ValueChanged != null )
				{
					ValueChanged( this, EventArgs.Empty );
				}
			}
		}
		
		public float DesaturateFactor
		{
			get
			{
				return m_fDesaturateFactor;
			}

			// Clamps the value to 0 to 1. For example, 1.4 stores 1.0 and -0.2 stores 0.0.
			// Listeners are notified whether or not the value was clamped or changed.
			set
			{
				if( value > 1.0f )
				{
					m_fDesaturateFactor = 1.0f;
				}
				else if( value < 0.0f )
				{
					m_fDesaturateFactor = 0.0f;
				}
				else
				{
					m_fDesaturateFactor = value;
				}

				if( ValueChanged != null )
				{
					ValueChanged( this, EventArgs.Empty );
				}
			}
		}
		
		public TORMERENExoString SkyDomeModel
		{
			get
			{
				return m_sSkyDomeModel;
			}

			// Stores the reference as given. LoadFromGFFStruct goes through this setter, which is
			// where a GFF load raises its one notification.
			set
			{
				m_sSkyDomeModel = value;

				if( ValueChanged != null )
				{
					ValueChanged( this, EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// Hidden from the property grid. The setter raises no ValueChanged, so relabelling a stage
		/// does not notify listeners.
		/// </summary>
		[Browsable(false)]
		public DayNightStageType Stage
		{
			get
			{
				return m_eStageType;
			}

			set
			{
				m_eStageType = value;
			}
		}

		/// <summary>
		/// The Editor attribute makes the property grid use ColorPanelUITypeEditor for this color.
		/// </summary>
		[Editor(typeof(ColorPanelUITypeEditor), typeof(UITypeEditor))]
		public Color SkyZenith
		{
			get
			{
				return m_cSkyZenith;
			}

			set
			{
				m_cSkyZenith = value;

				if( ValueChanged != null )
				{
					ValueChanged( this, EventArgs.Empty );
				}
			}
		}

		[Editor(typeof(ColorPanelUITypeEditor), typeof(UITypeEditor))]
		public Color SkyHorizon
		{
			get
			{
				return m_cSkyHorizon;
			}

			set
			{
				m_cSkyHorizon = value;

				if( ValueChanged != null )
				{
					ValueChanged( this, EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// Hidden from the grid, yet a change made in code still notifies listeners.
		/// </summary>
		[Browsable(false)]
		public bool SunMoonLightEnabled
		{
			get
			{
				return m_bSunMoonLightEnabled;
			}
			set
			{
				m_bSunMoonLightEnabled = value;

				if( ValueChanged != null )
				{
					ValueChanged( this, EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// The grid edits this value with UnitVectorUITypeEditor and converts it with
		/// Vector3TypeConverter.
		/// </summary>
		[Editor(typeof(UnitVectorUITypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(Vector3TypeConverter))]
		public Vector3 SunMoonDirection
		{
			get
			{
				return m_cSunMoonDirection;
			}

			// Forces Z to zero or below, then normalizes. For example, (3, 0, 4) becomes (3, 0, 0)
			// before normalization, while (0.6, 0, -0.8) keeps its Z. An input whose only nonzero
			// part is a positive Z becomes the zero vector before NormalizeVector3 sees it.
			set
			{
				m_cSunMoonDirection = value;

				//Prevent light from going into the ground.
				if( m_cSunMoonDirection.Z > 0.0f )
				{
					m_cSunMoonDirection.Z = 0.0f;
				}

				m_cSunMoonDirection = DaltaVex.TORMERENMath.MathUtils.NormalizeVector3( m_cSunMoonDirection );

				if( ValueChanged != null )
				{
					ValueChanged( this, EventArgs.Empty );
				}
			}
		}
		
		/// <summary>
		/// The bloom values are stored without clamping. SaveToGFFStruct and SaveToXML read them
		/// through these properties, which return the fields unchanged.
		/// </summary>
		public float BloomSceneIntensity
        {
			get
			{
				return m_fBloomSceneIntensity;
			}

			set
			{
				m_fBloomSceneIntensity = value;

				if( ValueChanged != null )
				{
					ValueChanged( this, EventArgs.Empty );
				}
			}
		}

		public float BloomGlowIntensity
        {
			get
			{
				return m_fBloomGlowIntensity;
			}

			set
			{
				m_fBloomGlowIntensity = value;

				if( ValueChanged != null )
				{
					ValueChanged( this, EventArgs.Empty );
				}
			}
		}

		public float BloomBlurRadius
        {
			get
			{
				return m_fBloomBlurRadius;
			}

			set
			{
				m_fBloomBlurRadius = value;

				if( ValueChanged != null )
				{
					ValueChanged( this, EventArgs.Empty );
				}
			}
		}

		public float BloomHighlightThreshold
        {
			get
			{
				return m_fBloomHighlightThreshold;
			}

			set
			{
				m_fBloomHighlightThreshold = value;

				if( ValueChanged != null )
				{
					ValueChanged( this, EventArgs.Empty );
				}
			}
		}

		public float BloomHighlightIntensity
        {
			get
			{
				return m_fBloomHighlightIntensity;
			}

			set
			{
				m_fBloomHighlightIntensity = value;

				if( ValueChanged != null )
				{
					ValueChanged( this, EventArgs.Empty );
				}
			}
		}
		
		/// <summary>
		/// The four HDR properties are hidden from the grid and tagged with an HDR category. Code
		/// can still set them, and each set notifies listeners like any other setter.
		/// </summary>
		[Browsable(false)]
        [OEICategory(typeof(DaltaVexResourceDummy), "HDR")]
		public float HighlightThreshold
        {
			get
			{
				return m_fHDRHighlightThreshold;
			}

			set
			{
				m_fHDRHighlightThreshold = value;

				if( ValueChanged != null )
				{
					ValueChanged( this, EventArgs.Empty );
				}
			}
		}

		[Browsable(false)]
        [OEICategory(typeof(DaltaVexResourceDummy), "HDR")]
		public float MaxLuminance
        {
			get
			{
				return m_fHDRMaxLuminance;
			}

			set
			{
				m_fHDRMaxLuminance = value;

				if( ValueChanged != null )
				{
					ValueChanged( this, EventArgs.Empty );
				}
			}
		}

		[Browsable(false)]
        [OEICategory(typeof(DaltaVexResourceDummy), "HDR")]
		public float AvgLuminance
        {
			get
			{
				return m_fHDRAvgLuminance;
			}

			set
			{
				m_fHDRAvgLuminance = value;

				if( ValueChanged != null )
				{
					ValueChanged( this, EventArgs.Empty );
				}
			}
		}

		[Browsable(false)]
        [OEICategory(typeof(DaltaVexResourceDummy), "HDR")]
		public float Exposure
        {
			get
			{
				return m_fHDRExposure;
			}

			set
			{
				m_fHDRExposure = value;

				if( ValueChanged != null )
				{
					ValueChanged( this, EventArgs.Empty );
				}
			}
		}
		#endregion

		//Public events
		public EventHandler ValueChanged;

		#region Methods
		/// <summary>
		/// Hooks the forwarding handler onto the four sub-objects made by the field initializers.
		/// Nothing is subscribed yet, so no removal is needed first.
		/// </summary>
		public DayNightStage()
		{
			AddEventHandlers();
		}

		/// <summary>
		/// Assigns Stage first, then writes the preset through the public setters, so clamping and
		/// normalization apply. ValueChanged fires for each assignment, plus whatever the
		/// sub-objects forward. The sky dome model, sky ring interpolation, desaturation and the
		/// sun/moon light flag keep their previous values.
		/// </summary>
		public void Init( DayNightStageType eStage )
		{
			Stage = eStage;

			switch (Stage)
			{
				case DayNightStageType.Sunrise:
				{
					// Preset directions need not be unit length, because the setter clamps Z and
					// normalizes.
					SunMoonDirection = new System.Numerics.Vector3( -0.99996f, 0.00934f, 0.0f );

					SunMoon.DiffuseColor = Color.FromArgb( 240, 167, 119 );
					SunMoon.SpecularColor = Color.FromArgb( 230, 177, 138 );
					SunMoon.AmbientColor = Color.FromArgb( 255, 255, 255 );
					SunMoon.Intensity = 1.0f;

					SkyLight.DiffuseColor = Color.FromArgb( 240, 233, 233);
					SkyLight.SpecularColor = Color.FromArgb(240, 233, 233);
					SkyLight.AmbientColor = Color.FromArgb(255, 255, 255);
					SkyLight.Intensity = 0.6f;

					GroundLight.DiffuseColor = Color.FromArgb(224, 174, 33);
					GroundLight.SpecularColor = Color.FromArgb(224, 174, 33);
					GroundLight.AmbientColor = Color.FromArgb(255, 255, 255);
					GroundLight.Intensity = 0.3f;

					SkyHorizon = Color.FromArgb(153, 132, 147);
					SkyZenith = Color.FromArgb(0, 87, 250);

					Fog.FogColor = Color.FromArgb(150, 99, 86);
					Fog.FarClip = 105.0f;
					Fog.FogStart = 40.0f;
					Fog.FogEnd = 100.0f;

					// These four assignments set the HDR fields through their hidden properties.
					AvgLuminance = 0.35f;
					BloomBlurRadius = 6.4f;
					BloomGlowIntensity = 1.0f;
					BloomHighlightIntensity = 0.54f;
					BloomHighlightThreshold = 0.66f;
					BloomSceneIntensity = 1.0f;
					// Every preset's cloud cover lies within the setter's 0 to 1.5 range, so the
					// clamp leaves these values unchanged.
					CloudCover = 0.5f;
					CloudMovementRateX = 0.04f;
					CloudMovementRateY = 0.0f;
					Exposure = 5f;
					HighlightThreshold = 5f;
					MaxLuminance = 2.4f;
					ShadowIntensity = 0.28f;
                    SunCoronaIntensity = 0.33f;

				} break;
				
				case DayNightStageType.Daytime:
				{
					// (0, 0, -1) already has unit length and Z below zero, so the setter keeps
					// this direction.
					SunMoonDirection = new Vector3(0.0f, 0.0f, -1.0f);

					SunMoon.DiffuseColor = Color.FromArgb( 218, 211, 214 );
					SunMoon.SpecularColor = Color.FromArgb( 255, 164, 78 );
					SunMoon.AmbientColor = Color.FromArgb(255, 255, 255);
					SunMoon.Intensity = 1.0f;

					SkyLight.DiffuseColor = Color.FromArgb( 194, 218, 230 );
					SkyLight.SpecularColor = Color.FromArgb( 163, 125, 105 );
					SkyLight.AmbientColor = Color.FromArgb(255, 255, 255);
					SkyLight.Intensity = 0.15f;

					GroundLight.DiffuseColor = Color.FromArgb( 196, 218, 230 );
					GroundLight.SpecularColor = Color.FromArgb( 78, 106, 153 );
					GroundLight.AmbientColor = Color.FromArgb(255, 255, 255);
					GroundLight.Intensity = 0.6f;
					
					SkyHorizon = Color.FromArgb( 163,189,255 );
					SkyZenith = Color.FromArgb( 36,68,217 );

					Fog.FogColor = Color.FromArgb( 190,202,237 );
					Fog.FarClip = 115.0f;
					Fog.FogStart = 20.0f;
					Fog.FogEnd = 110.0f;

					AvgLuminance = 0.65f;
					BloomBlurRadius = 10f;
					BloomGlowIntensity = 0.43f;
					BloomHighlightIntensity = 0.43f;
					BloomHighlightThreshold = 1.1f;
					BloomSceneIntensity = 1.0f;
					CloudCover = 0.9f;
					CloudMovementRateX = 0.04f;
					CloudMovementRateY = 0.0f;
					Exposure = 5f;
					HighlightThreshold = 5f;
					MaxLuminance = 3.65f;
					ShadowIntensity = 0.35f;
                    SunCoronaIntensity  = 0.33f;
				} break;

				case DayNightStageType.Sunset:
				{
					// Z is zero here, so only normalization affects this direction.
					SunMoonDirection = new Vector3(0.99998f, 0.02f, 0.0f);

					SunMoon.DiffuseColor = Color.FromArgb(255, 164, 78);
					SunMoon.SpecularColor = Color.FromArgb(255, 164, 78);
					SunMoon.AmbientColor = Color.FromArgb(255, 255, 255);
					SunMoon.Intensity = 1.1f;

					SkyLight.DiffuseColor = Color.FromArgb(176, 129, 93);
					SkyLight.SpecularColor = Color.FromArgb(230, 129, 52);
					SkyLight.AmbientColor = Color.FromArgb(255, 255, 255);
					SkyLight.Intensity = 0.9f;

					GroundLight.DiffuseColor = Color.FromArgb(212, 163, 183);
					GroundLight.SpecularColor = Color.FromArgb(212, 163, 183);
					GroundLight.AmbientColor = Color.FromArgb(255, 255, 255);
					GroundLight.Intensity = 0.35f;

					SkyHorizon = Color.FromArgb(245, 189, 139);
					SkyZenith = Color.FromArgb(0, 43, 148);

					Fog.FogColor = Color.FromArgb(105, 81, 74);
					Fog.FarClip = 105.0f;
					Fog.FogStart = 30.0f;
					Fog.FogEnd = 100.0f;

					AvgLuminance = 0.25f;
					BloomBlurRadius = 10f;
					BloomGlowIntensity = 1.0f;
					BloomHighlightIntensity = 0.55f;
					BloomHighlightThreshold = 0.76f;
					BloomSceneIntensity = 1.3f;
					CloudCover = 0.81f;
					CloudMovementRateX = 0.04f;
					CloudMovementRateY = 0.0f;
					Exposure = 5f;
					HighlightThreshold = 5f;
					MaxLuminance = 2.45f;
					ShadowIntensity = 0.25f;
                    SunCoronaIntensity = 0.39f;

				} break;

				case DayNightStageType.Moonrise:
				{
					SunMoonDirection = new Vector3(-0.99996f, 0.00934f, 0.0f);

					SunMoon.DiffuseColor = Color.FromArgb(65, 75, 84);
					SunMoon.SpecularColor = Color.FromArgb(65, 75, 84);
					SunMoon.AmbientColor = Color.FromArgb(255, 255, 255);
					SunMoon.Intensity = 1.5f;

					SkyLight.DiffuseColor = Color.FromArgb(105, 173, 240);
					SkyLight.SpecularColor = Color.FromArgb(105, 173, 240);
					SkyLight.AmbientColor = Color.FromArgb(255, 255, 255);
					SkyLight.Intensity = 0.75f;

					GroundLight.DiffuseColor = Color.FromArgb(81, 113, 176);
					GroundLight.SpecularColor = Color.FromArgb(81, 113, 176);
					GroundLight.AmbientColor = Color.FromArgb(255, 255, 255);
					GroundLight.Intensity = 0.3f;

					SkyHorizon = Color.FromArgb(36, 43, 52);
					SkyZenith = Color.FromArgb(4, 191, 242);

					Fog.FogColor = Color.FromArgb(0, 102, 130);
					Fog.FarClip = 105.0f;
					Fog.FogStart = 20.0f;
					Fog.FogEnd = 100.0f;

					AvgLuminance = 0.3f;
					BloomBlurRadius = 8.2f;
					BloomGlowIntensity = 0.73f;
					BloomHighlightIntensity = 0.76f;
					BloomHighlightThreshold = 1.52f;
					BloomSceneIntensity = 1.5f;
					CloudCover = 0.2f;
					CloudMovementRateX = 0.04f;
					CloudMovementRateY = 0.0f;
					Exposure = 5f;
					HighlightThreshold = 5f;
					MaxLuminance = 1.94f;
					ShadowIntensity = 0.25f;
                    SunCoronaIntensity = 0.33f;

				} break;

				case DayNightStageType.Nighttime:
				{
					SunMoonDirection = new Vector3(0.0f, 0.0f, -1.0f );

					SunMoon.DiffuseColor = Color.FromArgb( 52,84,102 );
					SunMoon.SpecularColor = Color.FromArgb( 90,139,163 );
					SunMoon.AmbientColor = Color.FromArgb( 255, 255, 255 );
					SunMoon.Intensity = 1.0f;

					SkyLight.DiffuseColor = Color.FromArgb(48, 75, 139);
					SkyLight.SpecularColor = Color.FromArgb(48, 75, 139);
					SkyLight.AmbientColor = Color.FromArgb(255, 255, 255);
					SkyLight.Intensity = 0.2f;

					GroundLight.DiffuseColor = Color.FromArgb(87, 150, 237);
					GroundLight.SpecularColor = Color.FromArgb(48, 122, 227);
					GroundLight.AmbientColor = Color.FromArgb(255, 255, 255);
					GroundLight.Intensity = 0.6f;

					SkyHorizon = Color.FromArgb( 0, 20, 27 );
					SkyZenith = Color.FromArgb( 36, 91, 99 );

					Fog.FogColor = Color.FromArgb( 12,48,78 );
					Fog.FarClip = 105.0f;
					Fog.FogStart = 20.0f;
					Fog.FogEnd = 100.0f;

					AvgLuminance = 0.2f;
					BloomBlurRadius = 10.0f;
					BloomGlowIntensity = 0.78f;
					BloomHighlightIntensity = 1.0f;
					BloomHighlightThreshold = 1.0f;
					BloomSceneIntensity = 1.5f;
					CloudCover = 0.4f;
					CloudMovementRateX = 0.04f;
					CloudMovementRateY = 0.0f;
					Exposure = 5f;
					HighlightThreshold = 5f;
					MaxLuminance = 2.15f;
					ShadowIntensity = 0.25f;
                    SunCoronaIntensity = 0.33f;

				} break;

				case DayNightStageType.Moonset:
				{
					SunMoonDirection = new Vector3(0.97803f, -0.20846f, 0.0f);

					SunMoon.DiffuseColor = Color.FromArgb(103, 90, 173);
					SunMoon.SpecularColor = Color.FromArgb(103, 90, 173);
					SunMoon.AmbientColor = Color.FromArgb(255, 255, 255);
					SunMoon.Intensity = 1.0f;

					SkyLight.DiffuseColor = Color.FromArgb(100, 78, 128);
					SkyLight.SpecularColor = Color.FromArgb(100, 78, 128);
					SkyLight.AmbientColor = Color.FromArgb(255, 255, 255);
					SkyLight.Intensity = 1.0f;

					GroundLight.DiffuseColor = Color.FromArgb(164, 113, 234);
					GroundLight.SpecularColor = Color.FromArgb(164, 113, 234);
					GroundLight.AmbientColor = Color.FromArgb(255, 255, 255);
					GroundLight.Intensity = 0.3f;

					SkyHorizon = Color.FromArgb(33, 26, 11);
					SkyZenith = Color.FromArgb(110,78,112);

					Fog.FogColor = Color.FromArgb(52, 46, 94);
					Fog.FarClip = 105.0f;
					Fog.FogStart = 10.0f;
					Fog.FogEnd = 100.0f;

					AvgLuminance = 0.2f;
					BloomBlurRadius = 10f;
					BloomGlowIntensity = 0.78f;
					BloomHighlightIntensity = 0.8f;
					BloomHighlightThreshold = 1.32f;
					BloomSceneIntensity = 1.3f;
					CloudCover = 1.0f;
					CloudMovementRateX = 0.04f;
					CloudMovementRateY = 0.0f;
					Exposure = 5f;
					HighlightThreshold = 5f;
					MaxLuminance = 2.15f;
					ShadowIntensity = 0.28f;
                    SunCoronaIntensity = 0.33f;

				} break;
				
				case DayNightStageType.Default:
				{
					SunMoonDirection = new Vector3(-0.05f, 0.08f, -0.1f);

					SunMoon.DiffuseColor = Color.FromArgb( 194, 139, 87 );
					SunMoon.SpecularColor = Color.FromArgb( 173, 188, 163 );
					SunMoon.AmbientColor = Color.FromArgb(255, 255, 255);
					SunMoon.Intensity = 1.0f;

					SkyLight.DiffuseColor = Color.FromArgb( 215, 229, 250 );
					SkyLight.SpecularColor = Color.FromArgb( 194, 139, 87 );
					SkyLight.AmbientColor = Color.FromArgb(255, 255, 255);
					SkyLight.Intensity = 0.2f;

					GroundLight.DiffuseColor = Color.FromArgb( 221,194,161 );
					GroundLight.SpecularColor = Color.FromArgb( 221,194,161 );
					GroundLight.AmbientColor = Color.FromArgb(255, 255, 255);
					GroundLight.Intensity = 0.45f;
					
					SkyHorizon = Color.FromArgb( 163,189,255 );
					SkyZenith = Color.FromArgb( 173,194,255 );

					Fog.FogColor = Color.FromArgb( 134,153,211 );
					Fog.FarClip = 200.0f;
					Fog.FogStart = 60.0f;
					Fog.FogEnd = 170.0f;

					AvgLuminance = 0.65f;
					BloomBlurRadius = 6.4f;
					BloomGlowIntensity = 0.0f;
					BloomHighlightIntensity = 0.54f;
					BloomHighlightThreshold = 0.86f;
					BloomSceneIntensity = 1.0f;
					CloudCover = 0.8f;
					CloudMovementRateX = 0.04f;
					CloudMovementRateY = 0.0f;
					Exposure = 5f;
					HighlightThreshold = 5f;
					MaxLuminance = 3.65f;
					ShadowIntensity = 0.42f;
                    SunCoronaIntensity = 0.33f;

				} break;

				case DayNightStageType.Transition:
				{
					// Z is negative, so the setter keeps it and only normalizes the vector.
					SunMoonDirection = new Vector3( -0.3289f, 0.66777f, -0.66777f );

					SunMoon.DiffuseColor = Color.FromArgb( 103, 90, 173 );
					SunMoon.SpecularColor = Color.FromArgb( 103, 90, 173 ); 
					SunMoon.AmbientColor = Color.FromArgb(255, 255, 255);
					SunMoon.Intensity = 0.0f;

					SkyLight.DiffuseColor = Color.FromArgb(100, 102, 161);
					SkyLight.SpecularColor = Color.FromArgb(100, 102, 161);
					SkyLight.AmbientColor = Color.FromArgb(255, 255, 255);
					SkyLight.Intensity = 1.0f;

					GroundLight.DiffuseColor = Color.FromArgb(139, 116, 167);
					GroundLight.SpecularColor = Color.FromArgb(139, 116, 167);
					GroundLight.AmbientColor = Color.FromArgb(255, 255, 255);
					GroundLight.Intensity = 0.8f;

					SkyHorizon = Color.FromArgb(134, 153, 211);
					SkyZenith = Color.FromArgb(110, 78, 112);

					Fog.FogColor = Color.FromArgb(46, 49, 94);
					Fog.FarClip = 135.0f;
					Fog.FogStart = 60.0f;
					Fog.FogEnd = 130.0f;

					AvgLuminance = 0.25f;
					BloomBlurRadius = 10f;
					BloomGlowIntensity = 0.78f;
					BloomHighlightIntensity = 0.8f;
					BloomHighlightThreshold = 1.32f;
					BloomSceneIntensity = 1.3f;
					// 1.5 sits exactly on the CloudCover setter's upper limit, so it is stored
					// unchanged.
					CloudCover = 1.5f;
					CloudMovementRateX = 0.04f;
					CloudMovementRateY = 0.0f;
					Exposure = 5f;
					HighlightThreshold = 2.45f;
					MaxLuminance = 1.5f;
					ShadowIntensity = 0.0f;
                    SunCoronaIntensity = 0.33f;

				} break;
				
				// An enum value with no case throws here, after Stage has already been changed but
				// before any preset value is written.
				default:
				{
					throw new Exception( "Unknown day/night cycle stage" );
				}
			}
		}

		/// <summary>
		/// Returns the stage name, which the expandable grid entry shows as its summary.
		/// </summary>
		public override string ToString()
		{
			return Stage.ToString();
		}

		/// <summary>
		/// Copies every setting from cStage except Stage and SunMoonLightEnabled. The sub-object
		/// contents go into this stage's own pairs through their CopyFrom, so the instances stay
		/// the same. The scalars go straight into fields, which skips the setters' clamping,
		/// normalization and per-field notices.
		/// </summary>
		public void CopyFrom( DayNightStage cStage )
		{
			// Handlers stay off while the sub-objects copy, so their changes are not forwarded one
			// by one. The finally block rehooks them even if cStage is null or a copy throws. In
			// that case the final notice is skipped and the exception propagates.
			RemoveEventHandlers();

			try
			{
				SkyLight.CopyFrom( cStage.SkyLight );
				SunMoon.CopyFrom( cStage.SunMoon );
				GroundLight.CopyFrom( cStage.GroundLight );
				Fog.CopyFrom( cStage.Fog );

				m_cSkyZenith = cStage.SkyZenith;
				m_cSkyHorizon = cStage.SkyHorizon;
				// Copied as stored, without the Z clamp and normalization that the setter would
				// apply.
				m_cSunMoonDirection = cStage.SunMoonDirection;
				
				m_cCloudMovementRate.X = cStage.CloudMovementRateX;
				m_cCloudMovementRate.Y= cStage.CloudMovementRateY;
				
				m_fShadowIntensity = cStage.ShadowIntensity;
                m_fSunCoronaIntensity = cStage.SunCoronaIntensity;

				m_fBloomBlurRadius = cStage.BloomBlurRadius;
				m_fBloomGlowIntensity = cStage.BloomGlowIntensity;
				m_fBloomSceneIntensity = cStage.BloomSceneIntensity;
				m_fBloomHighlightThreshold = cStage.BloomHighlightThreshold;
				m_fBloomHighlightIntensity = cStage.BloomHighlightIntensity;

				m_fCloudCover = cStage.CloudCover;

				// The HDR values and everything after them come from the source's private fields.
				// This is allowed because both objects are the same class.
				m_fHDRHighlightThreshold = cStage.m_fHDRHighlightThreshold;
				m_fHDRAvgLuminance= cStage.m_fHDRAvgLuminance;
				m_fHDRMaxLuminance = cStage.m_fHDRMaxLuminance;
				m_fHDRExposure = cStage.m_fHDRExposure;

				m_fSkyRingColorInterpolation = cStage.m_fSkyRingColorInterpolation;

				m_sSkyDomeModel = cStage.m_sSkyDomeModel;
				
				m_bDesaturateColor = cStage.m_bDesaturateColor;
				m_fDesaturateFactor = cStage.m_fDesaturateFactor;
			}
			finally
			{
				AddEventHandlers();
			}
			
			// A single notice after the handlers are back covers the whole copy.
			if( ValueChanged != null )
			{
				ValueChanged( this, EventArgs.Empty );
			}
		}

		/// <summary>
		/// Applies the interior preset through the setters, as Init does. It leaves Stage, the sky
		/// dome model, the sky ring interpolation and the sun/moon light flag unchanged.
		/// </summary>
		public void SetToDefaultInteriorValues()
		{
			// The setter normalizes this vector. Its Z is already below zero, so the clamp has no
			// effect.
			SunMoonDirection = new Vector3( -0.05f, 0.08f, -1.0f );

			SunMoon.DiffuseColor = Color.FromArgb( 194, 186, 177 );
			SunMoon.SpecularColor = Color.FromArgb( 173, 188, 163 );
			SunMoon.AmbientColor = Color.FromArgb( 255, 255, 255 );
			SunMoon.Intensity = 1.0f;

			SkyLight.DiffuseColor = Color.FromArgb( 215, 229, 250 );
			SkyLight.SpecularColor = Color.FromArgb( 194, 139, 87 );
			SkyLight.AmbientColor = Color.FromArgb( 255, 255, 255 );
			SkyLight.Intensity = 0.2f;

			GroundLight.DiffuseColor = Color.FromArgb( 221,194,161 );
			GroundLight.SpecularColor = Color.FromArgb( 221,194,161 );
			GroundLight.AmbientColor = Color.FromArgb( 255, 255, 255 );
			GroundLight.Intensity = 0.45f;
			
			SkyHorizon = Color.FromArgb( 163,189,255 );
			SkyZenith = Color.FromArgb( 173,194,255 );

			Fog.FogColor = Color.FromArgb( 0,0,0 );
			Fog.FarClip = 200.0f;
			Fog.FogStart = 60.0f;
			Fog.FogEnd = 170.0f;

			AvgLuminance = 0.25f;
			BloomBlurRadius = 6.4f;
			BloomGlowIntensity = 0.0f;
			BloomHighlightIntensity = 0.54f;
			BloomHighlightThreshold = 0.86f;
			BloomSceneIntensity = 1.0f;
			CloudCover = 0.8f;
			CloudMovementRateX = 0.04f;
			CloudMovementRateY = 0.0f;
			Exposure = 5f;
			HighlightThreshold = 2.45f;
			MaxLuminance = 2.7f;
			ShadowIntensity = 0.42f;
            SunCoronaIntensity = 0.33f;

			// Desaturation is reset through the fields, not the setters. The explicit notice that
			// follows covers it.
			m_bDesaturateColor = false;
			m_fDesaturateFactor = 0.0f;

			if( ValueChanged != null )
			{
				ValueChanged( this, EventArgs.Empty );
			}
		}

		/// <summary>
		/// Each call adds one subscription to every non-null sub-object. Every caller except the
		/// constructor runs RemoveEventHandlers first, which keeps each object at a single
		/// subscription.
		/// </summary>
		private void AddEventHandlers()
		{
			if( SkyLight != null )
			{
				SkyLight.ValueChanged += HandleColorChanged;
			}
			
			if( SunMoon != null )
			{
				SunMoon.ValueChanged += HandleColorChanged;
			}
			
			if( GroundLight != null )
			{
				GroundLight.ValueChanged += HandleColorChanged;
			}
			
			if( Fog != null )
			{
				Fog.ValueChanged += HandleColorChanged;
			}
		}

		/// <summary>
		/// Removing a handler that is not subscribed does nothing, so calling this twice in a row
		/// is harmless.
		/// </summary>
		private void RemoveEventHandlers()
		{
			if( SkyLight != null )
			{
				SkyLight.ValueChanged -= HandleColorChanged;
			}
			
			if( SunMoon != null )
			{
				SunMoon.ValueChanged -= HandleColorChanged;
			}
			
			if( GroundLight != null )
			{
				GroundLight.ValueChanged -= HandleColorChanged;
			}
			
			if( Fog != null )
			{
				Fog.ValueChanged -= HandleColorChanged;
			}
		}
		
		/// <summary>
		/// Re-raises a sub-object's change as this stage's change, with this stage as sender and
		/// the original args passed on.
		/// </summary>
		private void HandleColorChanged( Object sender, EventArgs args )
		{
			if( ValueChanged != null )
			{
				ValueChanged( this, args );
			}
		}

		/// <summary>
		/// Builds a GFF struct with one labelled field per setting. The composite values are stored
		/// as nested structs through GFFStruct helpers. The labels must match those that
		/// LoadFromGFFStruct reads. Stage and SunMoonLightEnabled are not written.
		/// </summary>
		public GFFStruct SaveToGFFStruct()
		{
			GFFStruct cStruct = new GFFStruct();

			cStruct.Fields.Add( GFFField.CreateGFFField( "SkyLight", GFFStruct.SaveLightIntensityPair( m_cSkyLight ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "SunMoon", GFFStruct.SaveLightIntensityPair( m_cSunMoon ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "GroundLight", GFFStruct.SaveLightIntensityPair( m_cGroundLight ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "SkyZenith", GFFStruct.SaveColor( m_cSkyZenith ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "SkyHorizon", GFFStruct.SaveColor( m_cSkyHorizon ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "SunMoonDir", GFFStruct.SaveVector3( m_cSunMoonDirection, "x", "y", "z" ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "Fog", GFFStruct.SaveFogPair( m_cFog ) ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "CloudMoveX", m_cCloudMovementRate.X ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "CloudMoveY", m_cCloudMovementRate.Y ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "CloudCover", m_fCloudCover ) );
			
			cStruct.Fields.Add( GFFField.CreateGFFField( "ShadowIntensity", m_fShadowIntensity ) );
            cStruct.Fields.Add(GFFField.CreateGFFField("CoronaIntensity", m_fSunCoronaIntensity));

			cStruct.Fields.Add( GFFField.CreateGFFField( "BloomSCIntensity", BloomSceneIntensity ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "BloomGLIntensity", BloomGlowIntensity ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "BloomBLRadius", BloomBlurRadius ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "BloomHLThreshold", BloomHighlightThreshold ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "BloomHLIntensity", BloomHighlightIntensity ) );
			
			cStruct.Fields.Add( GFFField.CreateGFFField( "HDRHighlight", m_fHDRHighlightThreshold ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "HDRMax", m_fHDRMaxLuminance ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "HDRAvg", m_fHDRAvgLuminance ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "HDRExposure", m_fHDRExposure ) );
			
			cStruct.Fields.Add( GFFField.CreateGFFField( "SkyRingLERP", m_fSkyRingColorInterpolation ) );
			
			// The boolean is stored as byte 1 or 0. The loader treats only 1 as true.
			cStruct.Fields.Add( GFFField.CreateGFFField( "DesaturateColor", (byte)( m_bDesaturateColor ? 1 : 0 ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "DesaturateFactor", m_fDesaturateFactor ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "SkyDomeModel", m_sSkyDomeModel ) );

			return cStruct;
		}

		/// <summary>
		/// Replaces the three light pairs and the fog pair with new objects built from nested
		/// structs, instead of copying into the existing ones. References held elsewhere to the old
		/// objects no longer belong to this stage. The scalars go straight into fields, so there is
		/// no clamping, direction normalization or per-field notice.
		/// </summary>
		public void LoadFromGFFStruct( GFFStruct cStruct )
		{
			// The old sub-objects must be unhooked before their fields are replaced; otherwise
			// they would keep forwarding their changes into this stage.
			RemoveEventHandlers();
			
			m_cSkyLight = GFFStruct.GetLightIntensityPair( cStruct.GetStructSafe( "SkyLight" ) );
			m_cSunMoon = GFFStruct.GetLightIntensityPair( cStruct.GetStructSafe( "SunMoon" ) );
			m_cGroundLight = GFFStruct.GetLightIntensityPair( cStruct.GetStructSafe( "GroundLight" ) );
			m_cSkyZenith = GFFStruct.GetColor( cStruct.GetStructSafe( "SkyZenith" ) );
			m_cSkyHorizon = GFFStruct.GetColor( cStruct.GetStructSafe( "SkyHorizon" ) );
			m_cSunMoonDirection = GFFStruct.GetVector3( cStruct.GetStructSafe( "SunMoonDir" ), "x", "y", "z" );
			m_cFog = GFFStruct.GetFogPair( cStruct.GetStructSafe( "Fog" ) );

			m_cCloudMovementRate.X = cStruct.GetFloatSafe( "CloudMoveX", 0.01f );
			m_cCloudMovementRate.Y = cStruct.GetFloatSafe( "CloudMoveY", 0.01f );
			m_fCloudCover = cStruct.GetFloatSafe( "CloudCover", 1.0f );
			
			m_fShadowIntensity = cStruct.GetFloatSafe( "ShadowIntensity", 0.66f );
            m_fSunCoronaIntensity = cStruct.GetFloatSafe("CoronaIntensity", 0.33f);
			
			m_fBloomSceneIntensity = cStruct.GetFloatSafe( "BloomSCIntensity", 0.8f );
			m_fBloomGlowIntensity = cStruct.GetFloatSafe( "BloomGLIntensity", 0.3f );
			m_fBloomBlurRadius = cStruct.GetFloatSafe( "BloomBLRadius", 5.0f );
			m_fBloomHighlightThreshold = cStruct.GetFloatSafe( "BloomHLThreshold", 0.72f );
			m_fBloomHighlightIntensity = cStruct.GetFloatSafe( "BloomHLIntensity", 0.43f );
			
			m_fHDRHighlightThreshold = cStruct.GetFloatSafe( "HDRHighlight", 0.95f );
			m_fHDRMaxLuminance = cStruct.GetFloatSafe( "HDRMax", 4.1f );
			m_fHDRAvgLuminance = cStruct.GetFloatSafe( "HDRAvg", 0.8f );
			m_fHDRExposure = cStruct.GetFloatSafe( "HDRExposure", 2.0f );

			m_fSkyRingColorInterpolation = cStruct.GetFloatSafe( "SkyRingLERP", 1.0f );

			// Any byte other than 1 reads as false, including the fallback 0 used when the field
			// is missing.
			m_bDesaturateColor = cStruct.GetByteSafe("DesaturateColor", 0) == 1;
			m_fDesaturateFactor = cStruct.GetFloatSafe("DesaturateFactor", 0.0f);
			
			// The only value here that goes through a setter. A load therefore raises ValueChanged
			// once, at this point, while the sub-object handlers are still unhooked.
			SkyDomeModel = cStruct.GetExoStringSafe("SkyDomeModel");
			
			// Hooks the newly loaded sub-objects so that their later changes are forwarded.
			AddEventHandlers();
		}
		
		/// <summary>
		/// Creates a fresh document with a DayNightStage root, fills it, and saves it to the given
		/// path.
		/// </summary>
		public void SaveToXML( string sFilename )
		{
			XmlDocument cDocument = new XmlDocument();
			cDocument.AppendChild( cDocument.CreateElement( "DayNightStage" ) );
			SaveToXML( cDocument );
			cDocument.Save( sFilename );
		}

		/// <summary>
		/// Uses the document's existing root whatever its name is, and creates a DayNightStage root
		/// only when the document has none.
		/// </summary>
		public void SaveToXML( XmlDocument cDocument )
		{
			XmlElement cRoot = cDocument.DocumentElement;
			if( cRoot == null )
			{
				cDocument.AppendChild( cDocument.CreateElement( "DayNightStage" ) );
				cRoot = cDocument.DocumentElement;
			}

			SaveToXML( cDocument, cRoot );
		}

		/// <summary>
		/// Appends six groups under cRoot without clearing it, so the caller should pass an element
		/// with no earlier groups. The XML form holds fewer settings than the GFF form. It omits
		/// the ambient colors, sky dome model, sky ring interpolation, desaturation and the
		/// sun/moon light flag.
		/// </summary>
		public void SaveToXML( XmlDocument cDocument, XmlElement cRoot )
		{
			XmlElement cSunElm = cDocument.CreateElement( "Sun" );
			// The Sun group stores the direction together with the sun/moon pair's diffuse and
			// specular colors as vectors.
			XmlUtils.WriteVector( cDocument, cSunElm, "Dir", m_cSunMoonDirection ); 
			XmlUtils.WriteVector( cDocument, cSunElm, "Color", m_cSunMoon.DiffuseColorVector3 ); 
			XmlUtils.WriteVector( cDocument, cSunElm, "SpecColor", m_cSunMoon.SpecularColorVector3 ); 
			XmlUtils.WriteValue( cDocument, cSunElm, "Intensity", m_cSunMoon.Intensity ); 

			XmlElement cAmbientElm = cDocument.CreateElement( "Ambient" );
			XmlUtils.WriteVector( cDocument, cAmbientElm, "SkyLightColor", m_cSkyLight.DiffuseColorVector3 ); 
			XmlUtils.WriteVector( cDocument, cAmbientElm, "SLSpecColor", m_cSkyLight.SpecularColorVector3 ); 
			XmlUtils.WriteValue( cDocument, cAmbientElm, "SkyLightIntensity", m_cSkyLight.Intensity ); 
			XmlUtils.WriteVector( cDocument, cAmbientElm, "GroundLightColor", m_cGroundLight.DiffuseColorVector3 ); 
			XmlUtils.WriteVector( cDocument, cAmbientElm, "GLSpecColor", m_cGroundLight.SpecularColorVector3 ); 
			XmlUtils.WriteValue( cDocument, cAmbientElm, "GroundLightIntensity", m_cGroundLight.Intensity ); 

			XmlElement cSkyElm = cDocument.CreateElement( "Sky" );
			// CommonUtils converts these colors to Vector3, and LoadFromXML turns them back with
			// Vector3ToColor.
			XmlUtils.WriteVector( cDocument, cSkyElm, "ZenithColor", Utils.CommonUtils.ColorToVector3( m_cSkyZenith ) );
			XmlUtils.WriteVector( cDocument, cSkyElm, "HorizonColor", Utils.CommonUtils.ColorToVector3( m_cSkyHorizon ) );
			XmlUtils.WriteVector2( cDocument, cSkyElm, "CloudRate", m_cCloudMovementRate );
			XmlUtils.WriteValue( cDocument, cSkyElm, "CloudCover", m_fCloudCover );
			XmlUtils.WriteValue( cDocument, cSkyElm, "ShadowIntensity", m_fShadowIntensity );
            XmlUtils.WriteValue(cDocument, cSkyElm, "SunCoronaIntensity", m_fSunCoronaIntensity);

			XmlElement cFogElm = cDocument.CreateElement( "Fog" );
			XmlUtils.WriteVector( cDocument, cFogElm, "Color", m_cFog.ColorVector3 ); 
			XmlUtils.WriteValue( cDocument, cFogElm, "FarClip", m_cFog.FarClip ); 
			XmlUtils.WriteValue( cDocument, cFogElm, "Begin", m_cFog.FogStart ); 
			XmlUtils.WriteValue( cDocument, cFogElm, "End", m_cFog.FogEnd ); 

			XmlElement cBloomElm = cDocument.CreateElement( "Bloom" );
			XmlUtils.WriteValue( cDocument, cBloomElm, "SceneIntensity", BloomSceneIntensity ); 
			XmlUtils.WriteValue( cDocument, cBloomElm, "GlowIntensity", BloomGlowIntensity ); 
			XmlUtils.WriteValue( cDocument, cBloomElm, "BlurRadius", BloomBlurRadius ); 
			XmlUtils.WriteValue( cDocument, cBloomElm, "HighlightThreshold", BloomHighlightThreshold ); 
			XmlUtils.WriteValue( cDocument, cBloomElm, "HighlightIntensity", BloomHighlightIntensity );

			XmlElement cHDRElm = cDocument.CreateElement( "HDR" );
			XmlUtils.WriteValue( cDocument, cHDRElm, "HighlightThresh", m_fHDRHighlightThreshold ); 
			XmlUtils.WriteValue( cDocument, cHDRElm, "MaxLuminance", m_fHDRMaxLuminance ); 
			XmlUtils.WriteValue( cDocument, cHDRElm, "AvgLuminance", m_fHDRAvgLuminance ); 
			XmlUtils.WriteValue( cDocument, cHDRElm, "Exposure", m_fHDRExposure );

			// The groups are built first and attached in this order at the end. LoadFromXML finds
			// them by name, not by position.
			cRoot.AppendChild( cSunElm );
			cRoot.AppendChild( cAmbientElm );
			cRoot.AppendChild( cSkyElm );
			cRoot.AppendChild( cFogElm );
			cRoot.AppendChild( cBloomElm );
			cRoot.AppendChild( cHDRElm );
		}

		/// <summary>
		/// Loads the file and reads the settings from the document's root element.
		/// </summary>
		public void LoadFromXML( string sFilename )
		{
			XmlDocument cDocument = new XmlDocument();
			cDocument.Load( sFilename );
			LoadFromXML( cDocument );
		}
		
		public void LoadFromXML( XmlDocument cDocument )
		{
			LoadFromXML( cDocument, cDocument.DocumentElement );
		}

		/// <summary>
		/// Each group is optional. When EnterGroup returns false, that group is skipped and its
		/// settings keep their current values. Outside the HDR group, values go through the
		/// properties, so clamping, direction normalization and a ValueChanged for each value
		/// apply.
		/// </summary>
		public void LoadFromXML( XmlDocument cDocument, XmlElement cRoot )
		{
			TORMERENXmlReader cReader = new TORMERENXmlReader( cDocument, cRoot );

			// These element names must match the ones SaveToXML writes.
			if( cReader.EnterGroup( "Sun" ) )
			{
				// The direction passes through the setter, so a stored positive Z is flattened to
				// zero and the vector is normalized on load.
				SunMoonDirection = cReader.ReadVector( "Dir" );
				SunMoon.DiffuseColorVector3 = cReader.ReadVector( "Color" );
				SunMoon.SpecularColorVector3 = cReader.ReadVector( "SpecColor" );
				SunMoon.Intensity = cReader.ReadFloat( "Intensity" );
				cReader.ExitGroup();
			}

			if( cReader.EnterGroup( "Ambient" ) )
			{
				SkyLight.DiffuseColorVector3 = cReader.ReadVector( "SkyLightColor" );
				SkyLight.Intensity = cReader.ReadFloat( "SkyLightIntensity" );
				SkyLight.SpecularColorVector3 = cReader.ReadVector( "SLSpecColor" );
				GroundLight.DiffuseColorVector3 = cReader.ReadVector( "GroundLightColor" );
				GroundLight.SpecularColorVector3 = cReader.ReadVector( "GLSpecColor" );
				GroundLight.Intensity = cReader.ReadFloat( "GroundLightIntensity" );
				cReader.ExitGroup();
			}

			if( cReader.EnterGroup( "Sky" ) )
			{
				SkyZenith = Utils.CommonUtils.Vector3ToColor( cReader.ReadVector( "ZenithColor" ) );
				SkyHorizon = Utils.CommonUtils.Vector3ToColor( cReader.ReadVector( "HorizonColor" ) );
				Vector2 vRate = cReader.ReadVector2( "CloudRate" );
				CloudMovementRateX = vRate.X;
				CloudMovementRateY = vRate.Y;
				CloudCover = cReader.ReadFloat( "CloudCover" );
				ShadowIntensity = cReader.ReadFloat( "ShadowIntensity" );

				// SunCoronaIntensity is the only value checked with Exists, and the current value
				// is kept when it is absent. The other reads run without such a check.
				if (cReader.Exists("SunCoronaIntensity"))
                {
                    SunCoronaIntensity = cReader.ReadFloat("SunCoronaIntensity");
                }

				cReader.ExitGroup();
			}

			if( cReader.EnterGroup( "Fog" ) )
			{
				Fog.ColorVector3 = cReader.ReadVector( "Color" );
				Fog.FarClip = cReader.ReadFloat( "FarClip" );
				Fog.FogStart = cReader.ReadFloat( "Begin" );
				Fog.FogEnd = cReader.ReadFloat( "End" );
				cReader.ExitGroup();
			}

			if( cReader.EnterGroup( "Bloom" ) )
			{
				BloomSceneIntensity = cReader.ReadFloat( "SceneIntensity" );
				BloomGlowIntensity = cReader.ReadFloat( "GlowIntensity" );
				BloomBlurRadius = cReader.ReadFloat( "BlurRadius" );
				BloomHighlightThreshold = cReader.ReadFloat( "HighlightThreshold" );
				BloomHighlightIntensity = cReader.ReadFloat( "HighlightIntensity" );
				cReader.ExitGroup();
			}

			// The HDR values go straight into fields, so loading them raises no ValueChanged.
			if( cReader.EnterGroup( "HDR" ) )
			{
				m_fHDRHighlightThreshold = cReader.ReadFloat( "HighlightThresh" );
				m_fHDRMaxLuminance = cReader.ReadFloat( "MaxLuminance" );
				m_fHDRAvgLuminance = cReader.ReadFloat( "AvgLuminance" );
				m_fHDRExposure = cReader.ReadFloat( "Exposure" );
			}
		}
		#endregion
	}
}
