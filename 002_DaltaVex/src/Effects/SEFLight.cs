/*
 * Describes a point-light effect event. It stores start and end lighting plus lerp, flicker,
 * range, fade-in and shadow settings, and turns them into a live NetDisplayLightPoint when the
 * event is activated. Activate creates the light, registers it in the scene and the display
 * manager, places it relative to the source object, copies the runtime settings and attaches it to
 * the source; Deactivate unregisters and drops it. While a light exists and the event is active,
 * the flicker, range and shadow setters push changes straight to it. The settings round-trip
 * through XML after the base event's own values.
 */
using System;
using ManagedElectron;
using DaltaVex.Effects;
using DaltaVex.TORMERENMath;
using System.Xml;
using DaltaVex.Utils;
using DaltaVex.IO;
using DaltaVex.NetDisplay;
using OEILocalization;
using System.ComponentModel;
using System.Runtime.Serialization;

using Vector3 = System.Numerics.Vector3;

using Color = System.Drawing.Color;

namespace DaltaVex.Effects
{
	[Serializable]
	public class SEFLight : SEFEvent
	{
		#region Constructors
		public SEFLight()
		{
		}
		public SEFLight( SerializationInfo cInfo, StreamingContext cContext )
			: base( cInfo, cContext )
		{
		}
		#endregion		

		#region Public properties
		/// <summary>
		/// Lights use no definition file: the getter always returns null and assigned values are
		/// discarded.
		/// </summary>
		[Browsable( false )]
		[ResourceEntry( "LTX" )]
		public override IResourceEntry DefinitionFile
		{
			get { return null; }
			set { }
		}

		[Browsable( false )]
		public override NWN2_GameModelEnums.NWN2_SpecialEffectType EffectType
		{
			get { return NWN2_GameModelEnums.NWN2_SpecialEffectType.Light; }
		}

		[Browsable( false )]
		public override ushort ResourceType
		{
			get { return ObleLorTypes.GetResourceType( "LTX" ); }
		}

		/// <summary>
		/// StartLighting, EndLighting, Lerp and LerpPeriod reach the light only in Activate;
		/// changing them while active does not affect a light already created.
		/// </summary>
		[OEICategory(typeof(DaltaVexResourceDummy), "Light")]
		[OEIDescription(typeof(DaltaVexResourceDummy), "StartLighting")]
		public LightIntensityPair StartLighting
		{
			get { return m_cStartColor; }
			set { m_cStartColor = value; }
		}

		[OEICategory(typeof(DaltaVexResourceDummy), "Light")]
		[OEIDescription(typeof(DaltaVexResourceDummy), "EndLighting")]
		public LightIntensityPair EndLighting
		{
			get { return m_cEndColor; }
			set { m_cEndColor = value; }
		}
		
		[OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
		[OEIDescription(typeof(DaltaVexResourceDummy), "Lerp")]
		public bool Lerp
		{
			get
			{
				return this.m_bLerp;
			}
			set
			{
				this.m_bLerp = value;
			}
		}

		[OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
		[OEIDescription(typeof(DaltaVexResourceDummy), "LerpPeriod")]
		public float LerpPeriod
		{
			get
			{
				return this.m_fLerpPeriod;
			}
			set
			{
				this.m_fLerpPeriod = value;
			}
		}
		
		/// <summary>
		/// This setter and the following flicker, range and shadow setters store the value and, if
		/// the event is active and has a light, push it to that light at once.
		/// </summary>
		[OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
		[OEIDescription(typeof(DaltaVexResourceDummy), "Flicker")]
		public bool Flicker
		{
			get
			{
				return this.m_bFlicker;
			}
			set
			{
				this.m_bFlicker = value;

				if (this.Active && this.m_cLight != null)
					this.m_cLight.Flicker = this.Flicker;
			}
		}

		[OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
		[OEIDescription(typeof(DaltaVexResourceDummy), "FlickerVariance")]
		public float FlickerVariance
		{
			get
			{
				return this.m_fFlickerVariance;
			}
			set
			{
				this.m_fFlickerVariance = value;

				if (this.Active && this.m_cLight != null)
					this.m_cLight.FlickerVariance = this.FlickerVariance;
			}
		}

		[OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
		[OEIDescription(typeof(DaltaVexResourceDummy), "FlickerRate")]
		public float FlickerRate
		{
			get
			{
				return this.m_fFlickerRate;
			}
			set
			{
				this.m_fFlickerRate = value;

				if (this.Active && this.m_cLight != null)
					this.m_cLight.FlickerRate = this.FlickerRate;
			}
		}

		[OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
		[OEIDescription(typeof(DaltaVexResourceDummy), "FlickerType")]
		public NWN2_LightFlickerType FlickerType
		{
			get
			{
				return this.m_eFlickerType;
			}
			set
			{
				this.m_eFlickerType = value;

				if (this.Active && this.m_cLight != null)
					this.m_cLight.FlickerType = this.FlickerType;
			}
		}

		[OEICategory(typeof(DaltaVexResourceDummy), "Light")]
		[OEIDescription(typeof(DaltaVexResourceDummy), "FlickerRange")]
		public float LightRange
		{
			get
			{
				return this.m_fLightRange;
			}
			set
			{
				this.m_fLightRange = value;

				if (this.Active && this.m_cLight != null)
					this.m_cLight.Range = this.LightRange;
			}
		}

		[OEICategory(typeof(DaltaVexResourceDummy), "Light")]
		[OEIDescription(typeof(DaltaVexResourceDummy), "FadeInTime")]
		public float FadeInTime
		{
			get
			{
				return this.m_fFadeInTime;
			}
			set
			{
				this.m_fFadeInTime = value;
			}
		}

		[OEICategory(typeof(DaltaVexResourceDummy), "Shadows")]
		[OEIDescription(typeof(DaltaVexResourceDummy), "Description_Effects_SEFLIght_CastsShadow")]
		public bool CastsShadow
		{
			get
			{
				return this.m_bCastsShadow;
			}
			set
			{
				this.m_bCastsShadow = value;

				if (this.Active && this.m_cLight != null)
					this.m_cLight.CastsShadow = this.m_bCastsShadow;
			}
		}

		[OEICategory(typeof(DaltaVexResourceDummy), "Shadows")]
		[OEIDescription(typeof(DaltaVexResourceDummy), "Description_Effects_SEFLIght_ShadowIntensity")]
		public float ShadowIntensity
		{
			get
			{
				return this.m_fShadowIntensity;
			}
			set
			{
				// Clamps to 0..1 in two steps: 1.5 becomes 1.0 through Math.Min, while -0.2 stays
				// -0.2 there and is then raised to 0.0 below.
				this.m_fShadowIntensity = Math.Min( value, 1.0f );
				
				if (this.m_fShadowIntensity < 0.0f)
					this.m_fShadowIntensity = 0.0f;

				if (this.Active && this.m_cLight != null)
					this.m_cLight.ShadowIntensity = this.m_fShadowIntensity;
			}
		}

		[OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
		[OEIDescription(typeof(DaltaVexResourceDummy), "Description_Effects_SEFLIght_VisionEffect")]
		public bool VisionEffect
		{
			get
			{
				return this.m_bVisionEffect;
			}
			set
			{
				this.m_bVisionEffect = value;
			}
		}
		#endregion

		#region Private attributes
		private LightIntensityPair m_cStartColor = new LightIntensityPair( Color.White, Color.White, Color.White, 1.0f ); 
		private LightIntensityPair m_cEndColor = new LightIntensityPair( Color.White, Color.White, Color.White, 1.0f );
		private bool m_bLerp;
		private float m_fLerpPeriod = 1.0f;
		private bool m_bFlicker;
		private float m_fFlickerVariance = 1.0f;
		private float m_fFlickerRate = 1.0f;
		private NWN2_LightFlickerType m_eFlickerType;
		private float m_fLightRange = 10.0f;
		public float m_fFadeInTime = 0.5f;
		private bool m_bCastsShadow;
		private float m_fShadowIntensity = 1.0f;
		private bool m_bVisionEffect;

		/// <summary>
		/// The live light exists only between Activate and Deactivate and is not serialized, so it
		/// is null after deserialization.
		/// </summary>
		[NonSerialized]
		private NetDisplayLightPoint m_cLight;
		#endregion

		/// <summary>
		/// cSourceObject supplies the position and the attach parent, so it is dereferenced and
		/// must be non-null; cDestObject and cDestAttach are not used here. The light is registered
		/// in the scene and in the manager's global list, each under its own lock, before any
		/// settings are copied.
		/// </summary>
		public override void Activate( NetDisplayScene cScene, NetDisplayObject cSourceObject, NetDisplayObject cDestObject,
			NWN2_Attach cSourceAttach, NWN2_Attach cDestAttach )
		{
			this.m_cLight = new NetDisplayLightPoint();
			this.m_cLight.ID = NetDisplayManager.Instance.NextObjectID;
			lock (cScene.Objects.SyncRoot)
				cScene.Objects.Add( this.m_cLight );
			lock (NetDisplayManager.Instance.Objects.SyncRoot)
				NetDisplayManager.Instance.Objects.Add( this.m_cLight );

			// The initial position is the event offset plus the source position: an offset of
			// (0,2,0) on a source at (10,0,5) gives (10,2,5), which MoveObjects then applies as an
			// absolute move.
			this.m_cLight.Position = this.Position + cSourceObject.Position;
			NetDisplayManager.Instance.MoveObjects( new NetDisplayObjectCollection( this.m_cLight ), ChangeType.Absolute, false,
				this.m_cLight.Position );
			// StartLighting is the initial color, and EndLighting is the lerp target reached over
			// LerpPeriod.
			this.m_cLight.Color = this.StartLighting;
			this.m_cLight.Flicker = this.Flicker;
			this.m_cLight.FlickerRate = this.FlickerRate;
			this.m_cLight.FlickerType = this.FlickerType;
			this.m_cLight.FlickerVariance = this.FlickerVariance;
			this.m_cLight.Lerp = this.Lerp;
			this.m_cLight.LerpTargetColor = this.EndLighting;
			this.m_cLight.LerpPeriod = this.LerpPeriod;
			this.m_cLight.Range = this.LightRange;
			this.m_cLight.CastsShadow = this.CastsShadow;
			this.m_cLight.ShadowIntensity = this.ShadowIntensity;

			// Recording the light in NetDisplayObjects lets group-level queries such as
			// GetAllNetDisplayObjects find it.
			lock (this.NetDisplayObjects.SyncRoot)
				this.NetDisplayObjects.Add( this.m_cLight );

			// Attaching with an identity matrix adds no extra transform to the source attachment
			// point.
			NetDisplayManager.Instance.AttachObject( this.m_cLight, cSourceObject, cSourceAttach, RHMatrix.Identity );
		}

		/// <summary>
		/// Touches the display only when a light exists, but always clears NetDisplayObjects. Scene
		/// removal is skipped when the light was never given a scene.
		/// </summary>
		public override void Deactivate()
		{
			if (this.m_cLight != null)
			{
				if (this.m_cLight.Scene != null)
				{
					lock (this.m_cLight.Scene.Objects.SyncRoot)
						this.m_cLight.Scene.Objects.Remove( this.m_cLight );
				}
				lock (NetDisplayManager.Instance.Objects.SyncRoot)
					NetDisplayManager.Instance.Objects.Remove( this.m_cLight );

				this.m_cLight = null;
			}

			this.NetDisplayObjects.Clear();
		}

		/// <summary>
		/// Writes after the base event's values. Booleans are stored as 1 or 0, and the shadow flag
		/// goes under the key CastsShadows.
		/// </summary>
		public override void XmlSerialize( XmlDocument cDocument, XmlNode cParent )
		{
			base.XmlSerialize( cDocument, cParent );

			TORMERENXmlWriter cWriter = new TORMERENXmlWriter( cDocument );
			cWriter.CurrentNode = cParent;

			XmlUtils.WriteLightIntensityPair( cDocument, cParent, "StartLighting", this.StartLighting );
			XmlUtils.WriteLightIntensityPair( cDocument, cParent, "EndLighting", this.EndLighting );
			XmlUtils.WriteValue( cDocument, cParent, "Lerp", this.Lerp ? 1 : 0 );
			XmlUtils.WriteValue( cDocument, cParent, "LerpPeriod", this.LerpPeriod );
			XmlUtils.WriteValue( cDocument, cParent, "Flicker", this.Flicker ? 1 : 0 );
			XmlUtils.WriteValue( cDocument, cParent, "FlickerVariance", this.FlickerVariance );
			XmlUtils.WriteValue( cDocument, cParent, "FlickerRate", this.FlickerRate );
			XmlUtils.WriteValue( cDocument, cParent, "FlickerType", (int)this.FlickerType );
			XmlUtils.WriteValue( cDocument, cParent, "LightRange", this.LightRange );
			XmlUtils.WriteValue( cDocument, cParent, "FadeInTime", this.FadeInTime );
			XmlUtils.WriteValue( cDocument, cParent, "CastsShadows", this.m_bCastsShadow ? 1 : 0 );
			XmlUtils.WriteValue( cDocument, cParent, "ShadowIntensity", this.m_fShadowIntensity );
			XmlUtils.WriteValue( cDocument, cParent, "VisionEffect", this.VisionEffect ? 1 : 0 );
		}

		/// <summary>
		/// CastsShadows defaults to 0 when missing, FadeInTime and VisionEffect keep their current
		/// values when absent, and the other keys are read without an existence check. The shadow
		/// fields are assigned directly, so a loaded ShadowIntensity skips the 0..1 clamp and
		/// nothing is pushed to a live light.
		/// </summary>
		public override void XmlUnserialize( XmlDocument cDocument, XmlNode cParent )
		{
			base.XmlUnserialize( cDocument, cParent );

			TORMERENXmlReader cReader = new TORMERENXmlReader( cDocument, cParent );

			this.StartLighting = cReader.ReadLightIntensityPair( "StartLighting" );
			this.EndLighting = cReader.ReadLightIntensityPair( "EndLighting" );
			this.Lerp = (cReader.ReadInt("Lerp") != 0);
			this.LerpPeriod = cReader.ReadFloat( "LerpPeriod" );
			this.Flicker = (cReader.ReadInt("Flicker") != 0);
			this.FlickerVariance = cReader.ReadFloat( "FlickerVariance" );
			this.FlickerRate = cReader.ReadFloat( "FlickerRate" );
			this.FlickerType = (NWN2_LightFlickerType)cReader.ReadInt( "FlickerType" );
			this.LightRange = cReader.ReadFloat( "LightRange" );
			this.m_bCastsShadow = (cReader.ReadInt( "CastsShadows", 0 ) != 0);
			this.m_fShadowIntensity = cReader.ReadFloat( "ShadowIntensity" );
			if (cReader.Exists( "FadeInTime" ))
				this.FadeInTime = cReader.ReadFloat( "FadeInTime" );
			if (cReader.Exists( "VisionEffect" ))
				this.VisionEffect = (cReader.ReadInt( "VisionEffect" ) != 0);
		}
	}
}
