/*
 * Holds the settings of a line particle effect and keeps a renderer-side copy in step through the
 * NetDisplayManager singleton. Each property setter stores its value in a backing field and at
 * once forwards it to LineParticleSystemParameters with a parameter tag. Field initializers and
 * the copy constructor write fields directly and forward nothing. RefreshStateToRenderer resends
 * every value in one transaction, so it is the way to push state that was set without the setters.
 * XmlSerialize writes the values as child elements of a parent node, and XmlUnserialize reads the
 * same element names back through the setters, so loading also forwards each value; both then hand
 * the parent to the base class.
 */
using System.Numerics;
using System.Xml;
using System.IO;
using System.ComponentModel;
using System.Drawing;

using Sano.PersonalProjects.ColorPicker.Controls;

using DaltaVex.IO;
using DaltaVex.Utils;

using ManagedElectron;

using OEILocalization;

namespace DaltaVex.NetDisplay
{
    /// <summary>
    /// Implements both the XML-serializable and the visual-effect interfaces. The base class
    /// supplies the shared effect state that RefreshStateToRenderer and both XML methods delegate
    /// to after they handle the particle fields.
    /// </summary>
    public class NetDisplayLineParticleSystem : NetDisplayVisualEffect, IOEIXmlSerializable, INetDisplayVisualEffect
    {
        /// <summary>
        /// Begin line width, default 1.0. Like every backing field here, its initial value is not
        /// sent to the manager when the object is built; only a setter or RefreshStateToRenderer
        /// forwards it.
        /// </summary>
        private float m_fParticleBeginSize = 1.0f;
        [OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLineParticleSystemBeginSize")]
        public float BeginSize
        {
            get
            {
                return m_fParticleBeginSize;
            }

            // Stores the value, then forwards it tagged LINE_START_WIDTH by re-reading the
            // property. No range check is done, so a negative or NaN width is stored and sent as
            // given. Setting the same value twice sends it twice.
            set
            {
                m_fParticleBeginSize = value;
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_LINE_START_WIDTH, BeginSize);
            }
        }

        /// <summary>
        /// End line width, default 5.0 against BeginSize's 1.0; forwarded with the LINE_END_WIDTH
        /// tag.
        /// </summary>
        private float m_fParticleEndSize = 5.0f;
        [OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLineParticleSystemEndSize")]
        public float EndSize
        {
            get
            {
                return m_fParticleEndSize;
            }

            set
            {
                m_fParticleEndSize = value;
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_LINE_END_WIDTH, EndSize);
            }
        }

        /// <summary>
        /// Particle lifetime, default 5.0. LifetimeVariance (default 0.1) is a separate setting
        /// sent under its own tag.
        /// </summary>
        private float m_fParticleLifetime = 5.0f;
        [OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLineParticleSystemParticleLifetime")]
        public float ParticleLifetime
        {
            get
            {
                return m_fParticleLifetime;
            }

            set
            {
                m_fParticleLifetime = value;
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_PARTICLE_LIFETIME, ParticleLifetime);
            }
        }

        /// <summary>
        /// SpawnRate is the only integer among the numeric settings, default 4. Unlike the float
        /// fields, it is written as an int and read back through ReadInt.
        /// </summary>
        private int m_iSpawnRate = 4;
        [OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLineParticleSystemSpawnRate")]
        public int SpawnRate
        {
            get
            {
                return m_iSpawnRate;
            }

            set
            {
                m_iSpawnRate = value;
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_PARTICLE_SPAWN_RATE, SpawnRate);
            }
        }

        /// <summary>
        /// The four colours all default to white and form a grid of begin/end point by begin/end
        /// colour, each with its own tag. The Editor attribute attaches the colour panel editor for
        /// property-grid editing.
        /// </summary>
        private Color m_cBeginPointBeginColor = Color.White;
        [Editor(typeof(ColorPanelUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [OEICategory(typeof(DaltaVexResourceDummy), "Color")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLineParticleSystemBeginPointBeginColor")]
        public Color BeginPointBeginColor
        {
            get
            {
                return m_cBeginPointBeginColor;
            }

            set
            {
                m_cBeginPointBeginColor = value;
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_BEGIN_POINT_BEGIN_COLOR, BeginPointBeginColor);
            }
        }

        private Color m_cBeginPointEndColor = Color.White;
        [Editor(typeof(ColorPanelUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [OEICategory(typeof(DaltaVexResourceDummy), "Color")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLineParticleSystemBeginPointEndColor")]
        public Color BeginPointEndColor
        {
            get
            {
                return m_cBeginPointEndColor;
            }

            set
            {
                m_cBeginPointEndColor = value;
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_BEGIN_POINT_END_COLOR, BeginPointEndColor);
            }
        }

        private Color m_cEndPointBeginColor = Color.White;
        [Editor(typeof(ColorPanelUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [OEICategory(typeof(DaltaVexResourceDummy), "Color")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLineParticleSystemEndPointBeginColor")]
        public Color EndPointBeginColor
        {
            get
            {
                return m_cEndPointBeginColor;
            }

            set
            {
                m_cEndPointBeginColor = value;
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_END_POINT_BEGIN_COLOR, EndPointBeginColor);
            }
        }

        private Color m_cEndPointEndColor = Color.White;
        [Editor(typeof(ColorPanelUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [OEICategory(typeof(DaltaVexResourceDummy), "Color")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLineParticleSystemEndPointEndColor")]
        public Color EndPointEndColor
        {
            get
            {
                return m_cEndPointEndColor;
            }

            set
            {
                m_cEndPointEndColor = value;
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_END_POINT_END_COLOR, EndPointEndColor);
            }
        }

        /// <summary>
        /// Acceleration defaults to the zero vector from Vector3's parameterless constructor; the
        /// type converter lets a property grid edit it.
        /// </summary>
        private Vector3 m_cAcceleration = new Vector3();
        [TypeConverter(typeof(Vector3TypeConverter))]
        [OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLineParticleSystemAcceleration")]
        public Vector3 Acceleration
        {
            get
            {
                return m_cAcceleration;
            }

            // Vector3 is a value type, so the getter returns a copy. Changing a component of that
            // copy reaches neither the field nor the manager unless the whole vector is assigned
            // back through this setter.
            set
            {
                m_cAcceleration = value;
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_ACCELERATION, Acceleration);
            }
        }

        /// <summary>
        /// Size and velocity variances both default to 0.0 and are forwarded under their own tags.
        /// </summary>
        private float m_fSizeVariance = 0.0f;
        [OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLineParticleSystemSizeVariance")]
        public float SizeVariance
        {
            get
            {
                return m_fSizeVariance;
            }

            set
            {
                m_fSizeVariance = value;
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_SIZE_VARIANCE, SizeVariance);
            }
        }

        private float m_fVelocityVariance = 0.0f;
        [OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLineParticleSystemVelocityVariance")]
        public float VelocityVariance
        {
            get
            {
                return m_fVelocityVariance;
            }

            set
            {
                m_fVelocityVariance = value;
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_VELOCITY_VARIANCE, VelocityVariance);
            }
        }

        /// <summary>
        /// Defaults to 20.0. It is forwarded with the CONE_ANGLE tag and saved under the element
        /// name ConeHalfAngle.
        /// </summary>
        private float m_fConeHalfAngle = 20.0f;
        [OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLineParticleSystemConeHalfAngle")]
        public float ConeHalfAngle
        {
            get
            {
                return m_fConeHalfAngle;
            }

            set
            {
                m_fConeHalfAngle = value;
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_CONE_ANGLE, ConeHalfAngle);
            }
        }

        /// <summary>
        /// Emission radius and its variance both default to 0.0. Each is sent under its own tag.
        /// </summary>
        private float m_fEmissionRadius = 0.0f;
        [OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLineParticleSystemEmissionRadius")]
        public float EmissionRadius
        {
            get
            {
                return m_fEmissionRadius;
            }

            set
            {
                m_fEmissionRadius = value;
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_EMITTER_RADIUS, EmissionRadius);
            }
        }

        private float m_fEmissionRadiusVariance = 0.0f;
        [OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLineParticleSystemEmissionRadiusVariance")]
        public float EmissionRadiusVariance
        {
            get
            {
                return m_fEmissionRadiusVariance;
            }

            set
            {
                m_fEmissionRadiusVariance = value;
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_EMITTER_RADIUS_VARIANCE, EmissionRadiusVariance);
            }
        }

        /// <summary>
        /// AngularVelocity and LifetimeVariance carry an empty Description attribute and no
        /// OEIDescription, unlike the other properties.
        /// </summary>
        private float m_fAngularVelocity = 0.0f;
        [Description("")]
        [OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
        public float AngularVelocity
        {
            get
            {
                return m_fAngularVelocity;
            }

            set
            {
                m_fAngularVelocity = value;
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_ANGULAR_VELOCITY, AngularVelocity);
            }
        }

        /// <summary>
        /// Default 0.1. Saved and loaded under the element name LifetimeVariance.
        /// </summary>
        private float m_fLifetimeVariance = 0.1f;
        [Description("")]
        [OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
        public float LifetimeVariance
        {
            get
            {
                return m_fLifetimeVariance;
            }

            set
            {
                m_fLifetimeVariance = value;
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_LIFETIME_VARIANCE, LifetimeVariance);
            }
        }

        /// <summary>
        /// Defaults to (0, 0, 3), the only non-zero vector default; Acceleration starts at (0, 0,
        /// 0).
        /// </summary>
        private Vector3 m_cVelocity = new Vector3(0.0f, 0.0f, 3.0f);
        [TypeConverter(typeof(Vector3TypeConverter))]
        [OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLineParticleSystemVelocity")]
        public Vector3 Velocity
        {
            get
            {
                return m_cVelocity;
            }

            set
            {
                m_cVelocity = value;
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_VELOCITY, Velocity);
            }
        }

        /// <summary>
        /// Enum settings are forwarded to the manager as enum values but stored in XML as their
        /// integer values, as shown in XmlSerialize.
        /// </summary>
        private NWN2_FLOW_TYPE m_eFlowType = NWN2_FLOW_TYPE.FLOW_TYPE_NONE;
        [OEICategory(typeof(DaltaVexResourceDummy), "Appearance")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLineParticleSystemFlowType")]
        public NWN2_FLOW_TYPE FlowType
        {
            get
            {
                return m_eFlowType;
            }

            set
            {
                m_eFlowType = value;
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_FLOW_TYPE, FlowType);
            }
        }

        /// <summary>
        /// Defaults to FIXED_POINT, while FlowType defaults to FLOW_TYPE_NONE.
        /// </summary>
        private NWN2_CONTROL_TYPE m_eControlType = NWN2_CONTROL_TYPE.FIXED_POINT;
        [OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLineParticleSystemControlType")]
        public NWN2_CONTROL_TYPE ControlType
        {
            get
            {
                return m_eControlType;
            }

            set
            {
                m_eControlType = value;
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_CONTROL_TYPE, ControlType);
            }
        }

        /// <summary>
        /// StartTheta and StartPhi both default to 0.0 and are forwarded under their own tags.
        /// </summary>
        private float m_fStartTheta = 0.0f;
        [OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLineParticleSystemStartTheta")]
        public float StartTheta
        {
            get
            {
                return m_fStartTheta;
            }

            set
            {
                m_fStartTheta = value;
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_START_THETA, StartTheta);
            }
        }

        private float m_fStartPhi = 0.0f;
        [OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLineParticleSystemStartPhi")]
        public float StartPhi
        {
            get
            {
                return m_fStartPhi;
            }

            set
            {
                m_fStartPhi = value;
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_START_PHI, StartPhi);
            }
        }

        /// <summary>
        /// Stored in XML as 1 or 0 under the element name SystemRelativeParticles, which differs
        /// from the property name.
        /// </summary>
        private bool m_bSystemRelative = false;
        [OEICategory(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLineParticleSystemSystemRelative")]
        public bool SystemRelative
        {
            get
            {
                return m_bSystemRelative;
            }

            set
            {
                m_bSystemRelative = value;
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_SYSTEM_RELATIVE, SystemRelative);
            }
        }

        /// <summary>
        /// Leaves every field at its initializer value and sends nothing to the manager. Call
        /// RefreshStateToRenderer to push the defaults.
        /// </summary>
        public NetDisplayLineParticleSystem()
            : base()
        {

        }

        /// <summary>
        /// Copies fields rather than properties, so no setter runs and nothing is forwarded for the
        /// new object; a caller must call RefreshStateToRenderer to send the copied values. Colour
        /// and Vector3 values are structs, so the copy shares no mutable state with the template. A
        /// null template throws once its fields are read.
        /// </summary>
        public NetDisplayLineParticleSystem(NetDisplayLineParticleSystem cTemplate)
            : base(cTemplate)
        {
            m_fParticleBeginSize = cTemplate.m_fParticleBeginSize;
            m_fParticleEndSize = cTemplate.m_fParticleEndSize;
            m_fParticleLifetime = cTemplate.m_fParticleLifetime;
            m_iSpawnRate = cTemplate.m_iSpawnRate;

            m_cBeginPointBeginColor = cTemplate.m_cBeginPointBeginColor;
            m_cBeginPointEndColor = cTemplate.m_cBeginPointEndColor;
            m_cEndPointBeginColor = cTemplate.m_cEndPointBeginColor;
            m_cEndPointEndColor = cTemplate.m_cEndPointEndColor;
            m_cAcceleration = cTemplate.m_cAcceleration;

            m_fSizeVariance = cTemplate.m_fSizeVariance;
            m_fVelocityVariance = cTemplate.m_fVelocityVariance;
            m_fConeHalfAngle = cTemplate.m_fConeHalfAngle;
            m_fEmissionRadius = cTemplate.m_fEmissionRadius;
            m_fEmissionRadiusVariance = cTemplate.m_fEmissionRadiusVariance;
            m_fAngularVelocity = cTemplate.m_fAngularVelocity;
            m_fLifetimeVariance = cTemplate.m_fLifetimeVariance;
            m_cVelocity = cTemplate.m_cVelocity;
            m_eFlowType = cTemplate.m_eFlowType;
            m_eControlType = cTemplate.m_eControlType;
            m_fStartTheta = cTemplate.m_fStartTheta;
            m_fStartPhi = cTemplate.m_fStartPhi;
            m_bSystemRelative = cTemplate.m_bSystemRelative;
        }

        /// <summary>
        /// Override that identifies this subclass as the line particle system display type.
        /// </summary>
        public override NetDisplayType GetDisplayType()
        {
            return NetDisplayType.NETDISPLAY_TYPE_LINE_PARTICLE_SYSTEM;
        }

        /// <summary>
        /// Resends every setting in one pass. The manager transaction and BeginUpdate are opened
        /// first and closed in reverse order in the finally block, so EndUpdate and EndTransaction
        /// run even if a forwarding call or the base refresh throws.
        /// </summary>
        public void RefreshStateToRenderer()
        {
            try
            {
                // now go manually inform the manager of updated values
                NetDisplayManager.Instance.BeginTransaction();
                BeginUpdate();
                // These calls use the same tags and values that the setters send. After this
                // method, the manager has received the current field values, even for fields set
                // by initializers or the copy constructor.
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_LINE_START_WIDTH, BeginSize);
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_LINE_END_WIDTH, EndSize);
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_PARTICLE_LIFETIME, ParticleLifetime);
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_PARTICLE_SPAWN_RATE, SpawnRate);
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_BEGIN_POINT_BEGIN_COLOR, BeginPointBeginColor);
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_BEGIN_POINT_END_COLOR, BeginPointEndColor);
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_END_POINT_BEGIN_COLOR, EndPointBeginColor);
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_END_POINT_END_COLOR, EndPointEndColor);
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_ACCELERATION, Acceleration);
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_SIZE_VARIANCE, SizeVariance);
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_VELOCITY_VARIANCE, VelocityVariance);
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_CONE_ANGLE, ConeHalfAngle);
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_EMITTER_RADIUS, EmissionRadius);
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_ANGULAR_VELOCITY, AngularVelocity);
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_LIFETIME_VARIANCE, LifetimeVariance);
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_VELOCITY, Velocity);
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_FLOW_TYPE, FlowType);
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_CONTROL_TYPE, ControlType);
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_EMITTER_RADIUS_VARIANCE, EmissionRadiusVariance);
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_START_THETA, StartTheta);
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_START_PHI, StartPhi);
                NetDisplayManager.Instance.LineParticleSystemParameters(this, NWN2_LineParticleSystemParameterType.LINE_PARTICLE_SYSTEM_SYSTEM_RELATIVE, SystemRelative);
                // The base refresh runs inside the same transaction and update bracket, after all
                // particle parameters have been sent.
                base.RefreshStateToRenderer();
            }
            finally
            {
                EndUpdate();
                NetDisplayManager.Instance.EndTransaction();
            }
        }

        /// <summary>
        /// Builds a fresh document with a ParticleSystem root, then writes it to sFilename with
        /// indented formatting. XmlTextWriter creates the file or overwrites an existing one, and
        /// the null encoding makes it write UTF-8.
        /// </summary>
        public void XmlSerialize(string sFilename)
        {
            XmlDocument cDocument = new XmlDocument();
            XmlSerialize(cDocument);
            XmlTextWriter cWriter = new XmlTextWriter(sFilename, null);
            cWriter.Formatting = Formatting.Indented;
            cDocument.Save(cWriter);
            cWriter.Close();
        }

        /// <summary>
        /// Appends a ParticleSystem element as the document element, so cDocument must not already
        /// have a root element. XmlDocument allows only one root element and throws otherwise.
        /// </summary>
        public void XmlSerialize(XmlDocument cDocument)
        {
            XmlElement cParticle = cDocument.CreateElement("ParticleSystem");
            cDocument.AppendChild(cParticle);
            XmlSerialize(cDocument, cParticle);
        }

        /// <summary>
        /// Writes one child element per setting under cParent, then lets the base class add its own
        /// elements to the same parent. Element names must stay identical to those read in
        /// XmlUnserialize, including ParticleLifeTime and SystemRelativeParticles, which differ
        /// from the property names.
        /// </summary>
        public void XmlSerialize(XmlDocument cDocument, XmlElement cParent)
        {
            // EffectType is written as the constant 1; XmlUnserialize in this class does not read
            // it back.
            XmlUtils.WriteValue(cDocument, cParent, "EffectType", 1);

            XmlUtils.WriteValue(cDocument, cParent, "ParticleBeginSize", BeginSize);
            XmlUtils.WriteValue(cDocument, cParent, "ParticleEndSize", EndSize);
            XmlUtils.WriteValue(cDocument, cParent, "ParticleLifeTime", ParticleLifetime);
            XmlUtils.WriteValue(cDocument, cParent, "SpawnRate", SpawnRate);

            XmlUtils.WriteColor(cDocument, cParent, "BeginPointBeginColor", BeginPointBeginColor);
            XmlUtils.WriteColor(cDocument, cParent, "BeginPointEndColor", BeginPointEndColor);
            XmlUtils.WriteColor(cDocument, cParent, "EndPointBeginColor", EndPointBeginColor);
            XmlUtils.WriteColor(cDocument, cParent, "EndPointEndColor", EndPointEndColor);

            XmlUtils.WriteVector(cDocument, cParent, "Acceleration", Acceleration);
            XmlUtils.WriteValue(cDocument, cParent, "SizeVariance", SizeVariance);
            XmlUtils.WriteValue(cDocument, cParent, "VelocityVariance", VelocityVariance);
            XmlUtils.WriteValue(cDocument, cParent, "ConeHalfAngle", ConeHalfAngle);
            XmlUtils.WriteValue(cDocument, cParent, "EmissionRadius", EmissionRadius);
            XmlUtils.WriteValue(cDocument, cParent, "EmissionRadiusVariance", EmissionRadiusVariance);
            XmlUtils.WriteValue(cDocument, cParent, "AngularVelocity", AngularVelocity);
            XmlUtils.WriteValue(cDocument, cParent, "LifetimeVariance", LifetimeVariance);
            XmlUtils.WriteVector(cDocument, cParent, "Velocity", Velocity);
            // Enums are saved as their underlying integers, so renumbering enum members would
            // change what existing files load as.
            XmlUtils.WriteValue(cDocument, cParent, "FlowType", (int)FlowType);
            XmlUtils.WriteValue(cDocument, cParent, "ControlType", (int)ControlType);
            XmlUtils.WriteValue(cDocument, cParent, "StartTheta", StartTheta);
            XmlUtils.WriteValue(cDocument, cParent, "StartPhi", StartPhi);
            // The boolean is saved as 1 or 0; loading maps any non-zero integer to true.
            XmlUtils.WriteValue(cDocument, cParent, "SystemRelativeParticles", SystemRelative ? 1 : 0);

            base.XmlSerialize(cDocument, cParent);
        }

        /// <summary>
        /// Loads a file into an XmlDocument and parses from its document element. Setting
        /// XmlResolver to null stops the reader from resolving external resources such as a
        /// referenced DTD.
        /// </summary>
        public void XmlUnserialize(string sFilename)
        {
            XmlTextReader cReader = new XmlTextReader(sFilename);
            cReader.XmlResolver = null;
            XmlDocument cDocument = new XmlDocument();
            cDocument.Load(cReader);
            XmlUnserialize(cDocument);
            cReader.Close();
        }

        /// <summary>
        /// Follows the same steps as the file overload, but reads from cStream at its current
        /// position instead of opening a file.
        /// </summary>
        public void XmlUnserialize(Stream cStream)
        {
            XmlTextReader cReader = new XmlTextReader(cStream);
            cReader.XmlResolver = null;
            XmlDocument cDocument = new XmlDocument();
            cDocument.Load(cReader);
            XmlUnserialize(cDocument);
            cReader.Close();
        }

        /// <summary>
        /// Treats the document element as the parent, so it pairs with XmlSerialize(XmlDocument),
        /// whose ParticleSystem root becomes cParent here.
        /// </summary>
        public void XmlUnserialize(XmlDocument cDocument)
        {
            XmlUnserialize(cDocument, cDocument.DocumentElement);
        }

        /// <summary>
        /// Reads each value by element name and assigns it through its property, so each setter
        /// forwards to NetDisplayManager one by one. This method opens no transaction of its own.
        /// Base fields are read last, from the same parent.
        /// </summary>
        public void XmlUnserialize(XmlDocument cDocument, XmlElement cParent)
        {
            TORMERENXmlReader cReader = new TORMERENXmlReader(cDocument, cParent);

            BeginSize = cReader.ReadFloat("ParticleBeginSize");
            EndSize = cReader.ReadFloat("ParticleEndSize");
            ParticleLifetime = cReader.ReadFloat("ParticleLifeTime");
            SpawnRate = cReader.ReadInt("SpawnRate");

            BeginPointBeginColor = cReader.ReadColor("BeginPointBeginColor");
            BeginPointEndColor = cReader.ReadColor("BeginPointEndColor");
            EndPointBeginColor = cReader.ReadColor("EndPointBeginColor");
            EndPointEndColor = cReader.ReadColor("EndPointEndColor");

            Acceleration = cReader.ReadVector("Acceleration");
            SizeVariance = cReader.ReadFloat("SizeVariance");
            VelocityVariance = cReader.ReadFloat("VelocityVariance");
            ConeHalfAngle = cReader.ReadFloat("ConeHalfAngle");
            EmissionRadius = cReader.ReadFloat("EmissionRadius");
            EmissionRadiusVariance = cReader.ReadFloat("EmissionRadiusVariance");
            AngularVelocity = cReader.ReadFloat("AngularVelocity");
            LifetimeVariance = cReader.ReadFloat("LifetimeVariance");
            Velocity = cReader.ReadVector("Velocity");
            // The integers are cast straight to the enum types. C# allows a value that matches no
            // named member, for example 7 when no member has that value, and such a value is
            // stored and forwarded as read.
            FlowType = (NWN2_FLOW_TYPE)(cReader.ReadInt("FlowType"));
            ControlType = (NWN2_CONTROL_TYPE)(cReader.ReadInt("ControlType"));
            StartTheta = cReader.ReadFloat("StartTheta");
            StartPhi = cReader.ReadFloat("StartPhi");
            // Any non-zero value, for example 2 or -1, loads as true; only 0 loads as false.
            SystemRelative = cReader.ReadInt("SystemRelativeParticles") != 0 ? true : false;

            base.XmlUnserialize(cDocument, cParent);
        }
    }
}
