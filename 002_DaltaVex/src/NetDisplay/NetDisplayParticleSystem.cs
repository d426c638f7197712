/*
 * Holds the editable settings of a particle effect, passes each change to the display manager, and
 * reads and writes those settings as XML. Every property setter stores its backing field and then
 * passes the new value to NetDisplayManager.Instance.ParticleSystemParameters, tagged with the
 * parameter type that matches the property, so each edit reaches the manager as its own call.
 * RefreshStateToRenderer resends the whole set inside one transaction and one update bracket, for
 * when the manager needs every value at once. The XmlSerialize overloads narrow from file to
 * document to element and write flat named values. The XmlUnserialize overloads narrow the same
 * way and assign through the properties, so loading also notifies the manager. Base class state is
 * copied first in the copy constructor, and is handled last when refreshing, writing and reading.
 */
using ManagedElectron;
using OEILocalization;
using DaltaVex.IO;
using DaltaVex.Utils;
using System;

using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Numerics;
using System.Xml;
using System.Xml.Serialization;

namespace DaltaVex.NetDisplay
{
	/// <summary>
	/// Class used to contain all of the netdisplay structures and functions for working with visual effects
	/// </summary>
	public class NetDisplayParticleSystem : NetDisplayVisualEffect, IOEIXmlSerializable, INetDisplayVisualEffect
	{
		#region Fields

		/// <summary>
		/// Begin and end sizes have two components. XmlUnserialize can also fill both components
		/// from a single float, which gives a square size.
		/// </summary>
		Vector2 m_cParticleBeginSize = new Vector2( 0.5f, 0.5f );
		Vector2 m_cParticleEndSize = new Vector2(0.0f, 1.0f);
		/// <summary>
		/// Lifetime, spawn rate and the variance fields below are sent to the manager and written
		/// to XML as plain numbers. No range checks are made anywhere in this class, so negative or
		/// zero values pass through unchanged.
		/// </summary>
		float m_fParticleLifetime = 1.0f;
		int m_iSpawnRate = 50;
		/// <summary>
		/// The three-argument Color.FromArgb overload takes red, green and blue, so both default
		/// colors are fully opaque (alpha 255).
		/// </summary>
		Color m_cStartColor = Color.FromArgb( 255, 206, 99 );
		Color m_cEndColor = Color.FromArgb( 0, 57, 214);

		Vector3 m_cAcceleration = new Vector3(2.0f, 0.0f, 1.0f);

		float m_fSizeVariance = 0.0f;
		float m_fVelocityVariance = 0.0f;
		/// <summary>
		/// The cone half angle and the two start angles are stored as given, and nothing in this
		/// class converts between degrees and radians.
		/// </summary>
		float m_fConeHalfAngle = 20.0f;
		float m_fEmissionRadius = 0.5f;
		float m_fEmissionRadiusVariance = 0.0f;

		float m_fAngularVelocity = 0.0f;
		float m_fStartAngleVariance = 0.0f;

		float m_fLifetimeVariance = 0.1f;

		Vector3 m_cVelocity = new Vector3( 0.0f, 0.0f, 2.0f );

		/// <summary>
		/// This field has no initializer, so a new instance starts with the enum's zero value. The
		/// same holds for m_eEmissionSlot, and m_bSystemRelative starts false.
		/// </summary>
		NWN2_FLOW_TYPE m_eFlowType;
		NWN2_CONTROL_TYPE m_eControlType = NWN2_CONTROL_TYPE.CONTROL_TYPE_DIRECTIONAL;

		float m_fStartTheta = -1;
		float m_fStartPhi = 0.0f;

		/// <summary>
		/// Disk, GravitateTowardsCenter and OrientationType are optional on load. When their
		/// elements are absent, these defaults, or whatever the instance held before, stay in
		/// place.
		/// </summary>
		bool m_bDisk = true;
		bool m_bGravitateTowardsCenter = false;

		NWN2_ORIENTATION_TYPE m_eOrientationType = NWN2_ORIENTATION_TYPE.ORIENTATION_TYPE_CAMERA;

		/// <summary>
		/// The three emit-from-mesh settings are sent to the manager but are never written to or
		/// read from XML, so a save and load keeps only what the instance already held.
		/// </summary>
		bool m_bEmitFromMesh = false;
		NWN2_GameModelEnums.NWN2_BodyPieceSlot m_eEmissionSlot;

		bool m_bSystemRelative;

		// This isn't saved, it's just set at toolset runtime.  Callers should re-set ModelForEmission whenever
		// there's a reference to it
		[NonSerialized]
		NetDisplayModel m_cModelForEmission = null;

		#endregion

		#region Constructors

		/// <summary>
		/// Leaves every field at its initializer and makes no manager calls. Use
		/// RefreshStateToRenderer when the manager needs these values.
		/// </summary>
		public NetDisplayParticleSystem()
		{
		}

		/// <summary>
		/// Copies every field of the template straight into the backing fields rather than through
		/// the properties, so no manager calls are made during the copy. Vectors, colors and enums
		/// are value types and are copied. m_cModelForEmission is a reference, so both instances
		/// then point at the same model object.
		/// </summary>
		public NetDisplayParticleSystem( NetDisplayParticleSystem cTemplate ) : base( cTemplate )
		{
			m_cParticleBeginSize = cTemplate.m_cParticleBeginSize;
			m_cParticleEndSize = cTemplate.m_cParticleEndSize;
			m_fParticleLifetime = cTemplate.m_fParticleLifetime;
			m_iSpawnRate = cTemplate.m_iSpawnRate;
			m_cStartColor = cTemplate.m_cStartColor;
			m_cEndColor = cTemplate.m_cEndColor;
			m_cAcceleration = cTemplate.m_cAcceleration;
			m_fSizeVariance = cTemplate.m_fSizeVariance;
			m_fVelocityVariance = cTemplate.m_fVelocityVariance;
			m_fConeHalfAngle = cTemplate.m_fConeHalfAngle;
			m_fEmissionRadius = cTemplate.m_fEmissionRadius;
			m_fEmissionRadiusVariance = cTemplate.m_fEmissionRadiusVariance;
			m_fAngularVelocity = cTemplate.m_fAngularVelocity;
			m_fStartAngleVariance = cTemplate.m_fStartAngleVariance;
			m_fLifetimeVariance = cTemplate.m_fLifetimeVariance;
			m_cVelocity = cTemplate.m_cVelocity;
			m_eFlowType = cTemplate.m_eFlowType;
			m_eControlType = cTemplate.m_eControlType;
			m_fStartTheta = cTemplate.m_fStartTheta;
			m_fStartPhi = cTemplate.m_fStartPhi;
			m_bDisk = cTemplate.m_bDisk;
			m_bGravitateTowardsCenter = cTemplate.m_bGravitateTowardsCenter;
			m_eOrientationType = cTemplate.m_eOrientationType;

			m_bEmitFromMesh = cTemplate.m_bEmitFromMesh;
			m_eEmissionSlot = cTemplate.m_eEmissionSlot;
			m_cModelForEmission = cTemplate.m_cModelForEmission;

			m_bSystemRelative = cTemplate.m_bSystemRelative;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Every property below follows this pattern: assign the field, then forward the value,
		/// read back through the getter, to the manager with the parameter type named after the
		/// property. The setter runs even when the value is unchanged, so assigning the same value
		/// still produces a manager call.
		/// </summary>
		[OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( DaltaVexResourceDummy ), "NetDisplayParticleSystemBeginSize" )]
		[TypeConverter(typeof(Vector2TypeConverter))]
		public Vector2 BeginSize
		{
			get { return m_cParticleBeginSize; }
			set
			{
				m_cParticleBeginSize = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.BEGIN_SIZE, BeginSize );
			}
		}

		[OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( DaltaVexResourceDummy ), "NetDisplayParticleSystemEndSize" )]
		[TypeConverter(typeof(Vector2TypeConverter))]
		public Vector2 EndSize
		{
			get { return m_cParticleEndSize; }
			set
			{
				m_cParticleEndSize = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.END_SIZE, EndSize );
			}
		}

		[OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( DaltaVexResourceDummy ), "NetDisplayParticleSystemParticleLifetime" )]
		public float ParticleLifetime
		{
			get { return m_fParticleLifetime; }
			set
			{
				m_fParticleLifetime = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.PARTICLE_LIFETIME, ParticleLifetime );
			}
		}

		[OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( DaltaVexResourceDummy ), "NetDisplayParticleSystemSpawnRate" )]
		public int SpawnRate
		{
			get { return m_iSpawnRate; }
			set
			{
				m_iSpawnRate = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.SPAWN_RATE, SpawnRate );
			}
		}

		/// <summary>
		/// The Editor attribute swaps the property grid's default color editing for the color panel
		/// editor from the referenced color picker library.
		/// </summary>
		[Editor( typeof( Sano.PersonalProjects.ColorPicker.Controls.ColorPanelUITypeEditor ), typeof( System.Drawing.Design.UITypeEditor ) )]
		[OEICategory( typeof( DaltaVexResourceDummy ), "Color" )]
		[OEIDescription( typeof( DaltaVexResourceDummy ), "StartColor" )]
		public Color StartColor
		{
			get { return m_cStartColor; }
			set
			{
				m_cStartColor = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.START_COLOR, StartColor );
			}
		}

		[Editor( typeof( Sano.PersonalProjects.ColorPicker.Controls.ColorPanelUITypeEditor ), typeof( System.Drawing.Design.UITypeEditor ) )]
		[OEICategory( typeof( DaltaVexResourceDummy ), "Color" )]
		[OEIDescription( typeof( DaltaVexResourceDummy ), "EndColor" )]
		public Color EndColor
		{
			get { return m_cEndColor; }
			set
			{
				m_cEndColor = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.END_COLOR, EndColor );
			}
		}

		[TypeConverter(typeof(Vector3TypeConverter))]
		[OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( DaltaVexResourceDummy ), "Acceleration" )]
		public Vector3 Acceleration
		{
			get { return m_cAcceleration; }
			set
			{
				m_cAcceleration = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.ACCELERATION, Acceleration );
			}
		}

		[OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( DaltaVexResourceDummy ), "NetDisplayParticleSystemSizeVariance" )]
		public float SizeVariance
		{
			get { return m_fSizeVariance; }
			set
			{
				m_fSizeVariance = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.SIZE_VARIANCE, SizeVariance );
			}
		}

		[OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( DaltaVexResourceDummy ), "NetDisplayParticleSystemVelocityVariance" )]
		public float VelocityVariance
		{
			get { return m_fVelocityVariance; }
			set
			{
				m_fVelocityVariance = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.VELOCITY_VARIANCE, VelocityVariance );
			}
		}

		[OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( DaltaVexResourceDummy ), "NetDisplayParticleSystemConeHalfAngle" )]
		public float ConeHalfAngle
		{
			get { return m_fConeHalfAngle; }
			set
			{
				m_fConeHalfAngle = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.CONE_HALF_ANGLE, ConeHalfAngle );
			}
		}

		[OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( DaltaVexResourceDummy ), "NetDisplayParticleSystemEmissionRadius" )]
		public float EmissionRadius
		{
			get { return m_fEmissionRadius; }
			set
			{
				m_fEmissionRadius = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.EMISSION_RADIUS, EmissionRadius );
			}
		}

		[OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( DaltaVexResourceDummy ), "NetDisplayParticleSystemEmissionRadiusVariance" )]
		public float EmissionRadiusVariance
		{
			get { return m_fEmissionRadiusVariance; }
			set
			{
				m_fEmissionRadiusVariance = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.EMISSION_RADIUS_VARIANCE, EmissionRadiusVariance );
			}
		}

		/// <summary>
		/// This property and the next two carry an empty Description instead of an OEIDescription,
		/// so the grid shows no help text for them.
		/// </summary>
		[OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" )]
		[Description("")]
		public float AngularVelocity
		{
			get { return m_fAngularVelocity; }
			set
			{
				m_fAngularVelocity = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.ANGULAR_VELOCITY, AngularVelocity );
			}
		}

		[OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" )]
		[Description("")]
		public float StartAngleVariance
		{
			get { return m_fStartAngleVariance; }
			set
			{
				m_fStartAngleVariance = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.START_ANGLE_VARIANCE, StartAngleVariance );
			}
		}

		[OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" )]
		[Description("")]
		public float LifetimeVariance
		{
			get { return m_fLifetimeVariance; }
			set
			{
				m_fLifetimeVariance = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.LIFETIME_VARIANCE, LifetimeVariance );
			}
		}

		[TypeConverter(typeof(Vector3TypeConverter))]
		[OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( DaltaVexResourceDummy ), "Velocity" )]
		public Vector3 Velocity
		{
			get { return m_cVelocity; }
			set
			{
				m_cVelocity = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.VELOCITY, Velocity );
			}
		}

		/// <summary>
		/// Enum properties are held and sent as enums, but XmlSerialize writes them as int and
		/// XmlUnserialize casts the int straight back. Any integer read becomes the enum value as
		/// it stands.
		/// </summary>
		[OEICategory( typeof( DaltaVexResourceDummy ), "Appearance" )]
		[OEIDescription( typeof( DaltaVexResourceDummy ), "NetDisplayParticleSystemFlowType" )]
		public NWN2_FLOW_TYPE FlowType
		{
			get { return m_eFlowType; }
			set
			{
				m_eFlowType = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.FLOW_TYPE, FlowType );
			}
		}

		[OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( DaltaVexResourceDummy ), "NetDisplayParticleSystemControlType" )]
		public NWN2_CONTROL_TYPE ControlType
		{
			get { return m_eControlType; }
			set
			{
				m_eControlType = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.CONTROL_TYPE, ControlType );
			}
		}

		[OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( DaltaVexResourceDummy ), "NetDisplayParticleSystemStartTheta" )]
		public float StartTheta
		{
			get { return m_fStartTheta; }
			set
			{
				m_fStartTheta = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.START_THETA, StartTheta );
			}
		}

		[OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( DaltaVexResourceDummy ), "NetDisplayParticleSystemStartPhi" )]
		public float StartPhi
		{
			get { return m_fStartPhi; }
			set
			{
				m_fStartPhi = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.START_PHI, StartPhi );
			}
		}

		[OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( DaltaVexResourceDummy ), "NetDisplayParticleSystemDisk" )]
		public bool Disk
		{
			get { return m_bDisk; }
			set
			{
				m_bDisk = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.DISK, Disk );
			}
		}

		[OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( DaltaVexResourceDummy ), "NetDisplayParticleSystemGravitateTowardsCenter" )]
		public bool GravitateTowardsCenter
		{
			get { return m_bGravitateTowardsCenter; }
			set
			{
				m_bGravitateTowardsCenter = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.GRAVITATE_TOWARDS_CENTER, GravitateTowardsCenter );
			}
		}

		[OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( DaltaVexResourceDummy ), "NetDisplayParticleSystemOrientationType" )]
		public NWN2_ORIENTATION_TYPE OrientationType
		{
			get { return m_eOrientationType; }
			set
			{
				m_eOrientationType = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.ORIENTATION_TYPE, OrientationType );
			}
		}

		/// <summary>
		/// Browsable(false) hides this property and the next two from the property grid, so they
		/// can only be changed from code.
		/// </summary>
		[Browsable( false )]
		[OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( DaltaVexResourceDummy ), "NetDisplayParticleSystemEmitFromMesh" )]
		public bool EmitFromMesh
		{
			get { return m_bEmitFromMesh; }
			set
			{
				m_bEmitFromMesh = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.EMIT_FROM_MESH, EmitFromMesh );
			}
		}

		[Browsable( false )]
		[OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( DaltaVexResourceDummy ), "NetDisplayParticleSystemEmissionSlot" )]
		public NWN2_GameModelEnums.NWN2_BodyPieceSlot EmissionSlot
		{
			get { return m_eEmissionSlot; }
			set
			{
				m_eEmissionSlot = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.EMISSION_SLOT, EmissionSlot );
			}
		}

		[Browsable( false )]
		[OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( DaltaVexResourceDummy ), "NetDisplayParticleSystemModelForEmission" )]
		public NetDisplayModel ModelForEmission
		{
			get { return m_cModelForEmission; }
			set
			{
				// A null model is forwarded to the manager like any other value.
				m_cModelForEmission = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.MODEL_FOR_EMISSION, ModelForEmission );
			}
		}

		[OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" )]
		[OEIDescription( typeof( DaltaVexResourceDummy ), "NetDisplayParticleSystemSystemRelative" )]
		public bool SystemRelative
		{
			get { return m_bSystemRelative; }
			set
			{
				m_bSystemRelative = value;
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.SYSTEM_RELATIVE, SystemRelative );
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns the same particle-system tag for every instance, whatever its settings.
		/// </summary>
		public override NetDisplayType GetDisplayType()
		{
			return NetDisplayType.NETDISPLAY_TYPE_PARTICLE_SYSTEM;
		}

		/// <summary>
		/// Sends each of this class's properties to the manager, then lets the base class send its
		/// own state. BeginTransaction comes before BeginUpdate, and the finally block undoes them
		/// in reverse order. This keeps the nesting balanced even if a parameter call or the base
		/// refresh throws.
		/// </summary>
		public void RefreshStateToRenderer()
		{
			try
			{
				NetDisplayManager.Instance.BeginTransaction();

				BeginUpdate();

				// Values are read through the getters, so what is sent is exactly what the backing
				// fields hold at this moment.
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.BEGIN_SIZE, BeginSize );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.END_SIZE, EndSize );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.PARTICLE_LIFETIME, ParticleLifetime );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.SPAWN_RATE, SpawnRate );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.START_COLOR, StartColor );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.END_COLOR, EndColor );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.ACCELERATION, Acceleration );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.SIZE_VARIANCE, SizeVariance );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.VELOCITY_VARIANCE, VelocityVariance );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.CONE_HALF_ANGLE, ConeHalfAngle );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.EMISSION_RADIUS, EmissionRadius );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.EMISSION_RADIUS_VARIANCE, EmissionRadiusVariance );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.ANGULAR_VELOCITY, AngularVelocity );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.START_ANGLE_VARIANCE, StartAngleVariance );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.LIFETIME_VARIANCE, LifetimeVariance );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.VELOCITY, Velocity );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.FLOW_TYPE, FlowType );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.CONTROL_TYPE, ControlType );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.START_THETA, StartTheta );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.START_PHI, StartPhi );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.SYSTEM_RELATIVE, SystemRelative );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.DISK, Disk );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.GRAVITATE_TOWARDS_CENTER, GravitateTowardsCenter );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.ORIENTATION_TYPE, OrientationType );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.EMIT_FROM_MESH, EmitFromMesh );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.EMISSION_SLOT, EmissionSlot );
				NetDisplayManager.Instance.ParticleSystemParameters( this, NWN2_ParticleSystemParameterType.MODEL_FOR_EMISSION, ModelForEmission );

				// Base state is sent last, still inside the same transaction and update bracket.
				base.RefreshStateToRenderer();
			}
			finally
			{
				EndUpdate();
				NetDisplayManager.Instance.EndTransaction();
			}
		}

		/// <summary>
		/// Builds a new document with a ParticleSystem root and saves it indented to the path. With
		/// a null encoding, XmlTextWriter writes UTF-8, and an existing file at the path is
		/// overwritten.
		/// </summary>
		public void XmlSerialize( string sFilename )
		{
			XmlDocument cDocument = new XmlDocument();
			XmlSerialize( cDocument );

			XmlTextWriter cWriter = new XmlTextWriter( sFilename, null );
			cWriter.Formatting = Formatting.Indented;
			cDocument.Save( cWriter );

			cWriter.Close();
		}

		/// <summary>
		/// The document must not already have a root element, because XmlDocument allows only one
		/// and AppendChild would throw.
		/// </summary>
		public void XmlSerialize( XmlDocument cDocument )
		{
			XmlElement cParent = cDocument.CreateElement( "ParticleSystem" );
			cDocument.AppendChild( cParent );

			XmlSerialize( cDocument, cParent );
		}

		/// <summary>
		/// Writes flat child values under cParent. Some element names differ from the property
		/// names (BeginDims, EndDims, ParticleLifeTime, BeginColor, SystemRelativeParticles,
		/// GravitateTowardCenter), and XmlUnserialize must use the same names. Enums are written as
		/// int and booleans as 1 or 0, so Disk = true is stored as 1.
		/// </summary>
		public void XmlSerialize(XmlDocument cDocument, XmlElement cParent)
		{
			// EffectType is always written as 1, and this class never reads it back.
			XmlUtils.WriteValue(cDocument, cParent, "EffectType", 1);

			XmlUtils.WriteVector2(cDocument, cParent, "BeginDims", BeginSize);
			XmlUtils.WriteVector2(cDocument, cParent, "EndDims", EndSize);
			XmlUtils.WriteValue(cDocument, cParent, "ParticleLifeTime", ParticleLifetime);
			XmlUtils.WriteValue(cDocument, cParent, "SpawnRate", SpawnRate);
			XmlUtils.WriteColor(cDocument, cParent, "BeginColor", StartColor);
			XmlUtils.WriteColor(cDocument, cParent, "EndColor", EndColor);
			XmlUtils.WriteVector(cDocument, cParent, "Acceleration", Acceleration);
			XmlUtils.WriteValue(cDocument, cParent, "SizeVariance", SizeVariance);
			XmlUtils.WriteValue(cDocument, cParent, "VelocityVariance", VelocityVariance);
			XmlUtils.WriteValue(cDocument, cParent, "ConeHalfAngle", ConeHalfAngle);
			XmlUtils.WriteValue(cDocument, cParent, "EmissionRadius", EmissionRadius);
			XmlUtils.WriteValue(cDocument, cParent, "EmissionRadiusVariance", EmissionRadiusVariance);
			XmlUtils.WriteValue(cDocument, cParent, "AngularVelocity", AngularVelocity);
			XmlUtils.WriteValue(cDocument, cParent, "StartAngleVariance", StartAngleVariance);
			XmlUtils.WriteValue(cDocument, cParent, "LifetimeVariance", LifetimeVariance);
			XmlUtils.WriteVector(cDocument, cParent, "Velocity", Velocity);
			XmlUtils.WriteValue(cDocument, cParent, "FlowType", (int)FlowType);
			XmlUtils.WriteValue(cDocument, cParent, "ControlType", (int)ControlType);
			XmlUtils.WriteValue(cDocument, cParent, "StartTheta", StartTheta);
			XmlUtils.WriteValue(cDocument, cParent, "StartPhi", StartPhi);
			XmlUtils.WriteValue(cDocument, cParent, "SystemRelativeParticles", (SystemRelative ? 1 : 0));
			XmlUtils.WriteValue(cDocument, cParent, "Disk", (Disk ? 1 : 0));
			XmlUtils.WriteValue(cDocument, cParent, "GravitateTowardCenter", (GravitateTowardsCenter ? 1 : 0));
			XmlUtils.WriteValue(cDocument, cParent, "OrientationType", (int)OrientationType);

			// Base values are appended under the same parent element, after this class's values.
			base.XmlSerialize(cDocument, cParent);
		}

		/// <summary>
		/// The whole file is parsed before any property is set, so malformed XML throws before this
		/// object changes. Setting XmlResolver to null stops the reader from fetching external
		/// resources, such as a DTD the file refers to.
		/// </summary>
		public void XmlUnserialize( string sFilename )
		{
			XmlTextReader cReader = new XmlTextReader( sFilename );
			cReader.XmlResolver = null;
			XmlDocument cDocument = new XmlDocument();
			cDocument.Load( cReader );

			XmlUnserialize( cDocument );

			cReader.Close();
		}

		/// <summary>
		/// Works like the file overload but parses from a stream. Again, parsing completes before
		/// any value is assigned.
		/// </summary>
		public void XmlUnserialize( Stream cStream )
		{
			XmlTextReader cReader = new XmlTextReader( cStream );
			cReader.XmlResolver = null;
			XmlDocument cDocument = new XmlDocument();
			cDocument.Load( cReader );

			XmlUnserialize( cDocument );

			cReader.Close();
		}

		/// <summary>
		/// Uses the document's root element as the parent, which matches the ParticleSystem root
		/// written by XmlSerialize(XmlDocument).
		/// </summary>
		public void XmlUnserialize( XmlDocument cDocument )
		{
			XmlUnserialize( cDocument, cDocument.DocumentElement );
		}

		/// <summary>
		/// Reads through a TORMERENXmlReader scoped to cParent. Most values are assigned through
		/// the properties, so each loaded value produces its own manager call.
		/// </summary>
		public void XmlUnserialize(XmlDocument cDocument, XmlElement cParent)
		{
			TORMERENXmlReader cReader = new TORMERENXmlReader(cDocument, cParent);

			// A single-float ParticleBeginSize takes precedence over BeginDims. Its value fills X,
			// then Y copies X through the getter, so 0.3 becomes (0.3, 0.3). This branch writes
			// the field directly, so unlike the BeginDims branch it sends nothing to the manager.
			if (cReader.Exists("ParticleBeginSize"))
			{
				m_cParticleBeginSize.X = cReader.ReadFloat("ParticleBeginSize");
				// This depends on X having been assigned on the line above. Swapping the two lines
				// would copy the previous X instead.
				m_cParticleBeginSize.Y = BeginSize.X;
			}
			else
			{
				BeginSize = cReader.ReadVector2("BeginDims");
			}

			// Same rule for the end size: a ParticleEndSize of 0.8 gives (0.8, 0.8), set without a
			// manager call.
			if (cReader.Exists("ParticleEndSize"))
			{
				m_cParticleEndSize.X = cReader.ReadFloat("ParticleEndSize");
				m_cParticleEndSize.Y = EndSize.X;
			}
			else
			{
				EndSize = cReader.ReadVector2("EndDims");
			}

			// No Exists check guards these reads, unlike the optional values further down.
			ParticleLifetime = cReader.ReadFloat("ParticleLifeTime");
			SpawnRate = cReader.ReadInt("SpawnRate");
			StartColor = cReader.ReadColor("BeginColor");
			EndColor = cReader.ReadColor("EndColor");
			Acceleration = cReader.ReadVector("Acceleration");
			SizeVariance = cReader.ReadFloat("SizeVariance");
			VelocityVariance = cReader.ReadFloat("VelocityVariance");
			ConeHalfAngle = cReader.ReadFloat("ConeHalfAngle");
			EmissionRadius = cReader.ReadFloat("EmissionRadius");
			EmissionRadiusVariance = cReader.ReadFloat("EmissionRadiusVariance");
			AngularVelocity = cReader.ReadFloat("AngularVelocity");
			StartAngleVariance = cReader.ReadFloat("StartAngleVariance");
			LifetimeVariance = cReader.ReadFloat("LifetimeVariance");
			Velocity = cReader.ReadVector("Velocity");
			FlowType = (NWN2_FLOW_TYPE)cReader.ReadInt("FlowType");
			ControlType = (NWN2_CONTROL_TYPE)cReader.ReadInt("ControlType");
			StartTheta = cReader.ReadFloat("StartTheta");
			StartPhi = cReader.ReadFloat("StartPhi");
			// Any nonzero integer counts as true, and only 0 gives false.
			SystemRelative = cReader.ReadInt("SystemRelativeParticles") != 0;

			// For an optional value, an absent element means the property is not assigned, so it
			// keeps its current value and no manager call is made for it.
			if (cReader.Exists("Disk"))
			{
				Disk = cReader.ReadInt("Disk") != 0;
			}

			if (cReader.Exists("GravitateTowardCenter"))
			{
				GravitateTowardsCenter = cReader.ReadInt("GravitateTowardCenter") != 0;
			}

			if (cReader.Exists("OrientationType"))
			{
				OrientationType = (NWN2_ORIENTATION_TYPE)cReader.ReadInt("OrientationType");
			}

			// Base values are read last, from the same parent element.
			base.XmlUnserialize(cDocument, cParent);
		}

		#endregion
	}
}
