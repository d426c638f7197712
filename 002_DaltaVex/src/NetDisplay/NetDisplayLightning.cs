/*
 * Holds the parameters of a lightning visual effect and forwards each change through
 * NetDisplayManager.Instance.LightningParameters, tagged with an NWN2_LightningParameterType value
 * and wrapped in a one-element object array. Unlike the light classes, these setters call the
 * manager whether or not the effect is in a scene, and they raise no change event.
 * RefreshStateToRenderer resends every parameter inside a manager transaction and an update
 * bracket, then lets the base class refresh its own state. XML serialization writes one named
 * element per parameter and reads them back by those names through the property setters, with the
 * base class handling its own fields after this class's.
 */
using System.Drawing;
using System.Xml;
using System.ComponentModel;
using System.Numerics;
using Sano.PersonalProjects.ColorPicker.Controls;

using ManagedElectron;
using DaltaVex.IO;
using DaltaVex.Utils;
using OEILocalization;

namespace DaltaVex.NetDisplay
{
    /// <summary>
    /// Classs that describes a lightning visual effect.
    /// </summary>
    public class NetDisplayLightning : NetDisplayVisualEffect, IOEIXmlSerializable
    {
        #region Member Variables
        /// <summary>
        /// Defaults hold until a setter, the copy constructor or XmlUnserialize replaces them; the
        /// default bolt runs 5 units along Z from the origin, and none of these fields has a range
        /// enforced.
        /// </summary>
        private Vector3 m_cBeginPosition = Vector3.Zero;
        private Vector3 m_cEndPosition = new Vector3(0.0f, 0.0f, 5.0f);
        private float m_fBeginWidth = 0.1f;
        private float m_fEndWidth = 0.1f;
        private Color m_cBeginColor = Color.White;
        private Color m_cEndColor = Color.White;
        private float m_fJaggedness = 100.0f;
        private float m_fJumpiness = 0.0f;
        private float m_fSpread = 0.1f;
        private float m_fBranchProbability = 0.4f;
        private float m_fUpdateFrequency = 15.0f;
        private float m_fBeginBranch = 0.4f;
        private float m_fEndBranch = 1.0f;
        #endregion

        #region Properties
        /// <summary>
        /// Vector3TypeConverter lets a property grid show and edit this Vector3 value.
        /// </summary>
        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Position")]
        [TypeConverter(typeof(Vector3TypeConverter))]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "LightningBeginPosition")]
        public Vector3 BeginPosition
        {
            get { return m_cBeginPosition; }
            set
            {
                m_cBeginPosition = value;
                // The value sent is read back through the getter, so it is the field just stored;
                // every assignment is forwarded, even when the value did not change.
                NetDisplayManager.Instance.LightningParameters(this,
                    NWN2_LightningParameterType.LIGHTNING_BEGIN_POSITION,
                    new object[] { BeginPosition });
            }
        }

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Position")]
        [TypeConverter(typeof(Vector3TypeConverter))]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "LightningEndPosition")]
        public Vector3 EndPosition
        {
            get { return m_cEndPosition; }
            set
            {
                // Same forwarding as BeginPosition, tagged as the end position.
                m_cEndPosition = value;
                NetDisplayManager.Instance.LightningParameters(this,
                    NWN2_LightningParameterType.LIGHTNING_END_POSITION,
                    new object[] { EndPosition });
            }
        }

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "LightningBeginWidth")]
        public float BeginWidth
        {
            get { return m_fBeginWidth; }
            set
            {
                m_fBeginWidth = value;
                NetDisplayManager.Instance.LightningParameters(this,
                    NWN2_LightningParameterType.LIGHTNING_BEGIN_WIDTH,
                    new object[] { BeginWidth });
            }
        }

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "LightningEndWidth")]
        public float EndWidth
        {
            get { return m_fEndWidth; }
            set
            {
                m_fEndWidth = value;
                NetDisplayManager.Instance.LightningParameters(this,
                    NWN2_LightningParameterType.LIGHTNING_END_WIDTH,
                    new object[] { EndWidth });
            }
        }

        /// <summary>
        /// The Editor attribute makes property grids open ColorPanelUITypeEditor for this colour.
        /// </summary>
        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Color")]
        [EditorAttribute(typeof(ColorPanelUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "LightningBeginColor")]
        public Color BeginColor
        {
            get { return m_cBeginColor; }
            set
            {
                m_cBeginColor = value;
                NetDisplayManager.Instance.LightningParameters(this,
                    NWN2_LightningParameterType.LIGHTNING_BEGIN_COLOR,
                    new object[] { BeginColor });
            }
        }

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Color")]
        [EditorAttribute(typeof(ColorPanelUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "LightningEndColor")]
        public Color EndColor
        {
            get { return m_cEndColor; }
            set
            {
                m_cEndColor = value;
                NetDisplayManager.Instance.LightningParameters(this,
                    NWN2_LightningParameterType.LIGHTNING_END_COLOR,
                    new object[] { EndColor });
            }
        }

        /// <summary>
        /// The Description is empty, so property grids show no help text here, unlike the entries
        /// that use OEIDescriptionAttribute.
        /// </summary>
        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Behavior")]
        [Description("")]
        public float Jaggedness
        {
            get { return m_fJaggedness; }
            set
            {
                m_fJaggedness = value;
                NetDisplayManager.Instance.LightningParameters(this,
                    NWN2_LightningParameterType.LIGHTNING_JAGGEDNESS,
                    new object[] { Jaggedness });
            }
        }

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Behavior")]
        [Description("")]
        public float Jumpiness
        {
            get { return m_fJumpiness; }
            set
            {
                m_fJumpiness = value;
                NetDisplayManager.Instance.LightningParameters(this,
                    NWN2_LightningParameterType.LIGHTNING_JUMPINESS,
                    new object[] { Jumpiness });
            }
        }

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Behavior")]
        [Description("")]
        public float Spread
        {
            get { return m_fSpread; }
            set
            {
                m_fSpread = value;
                NetDisplayManager.Instance.LightningParameters(this,
                    NWN2_LightningParameterType.LIGHTNING_SPREAD,
                    new object[] { Spread });
            }
        }

        /// <summary>
        /// Stored and sent exactly as given; nothing here keeps it between 0 and 1.
        /// </summary>
        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Behavior")]
        [Description("")]
        public float BranchProbability
        {
            get { return m_fBranchProbability; }
            set
            {
                m_fBranchProbability = value;
                NetDisplayManager.Instance.LightningParameters(this,
                    NWN2_LightningParameterType.LIGHTNING_BRANCH_PROB,
                    new object[] { BranchProbability });
            }
        }

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Behavior")]
        [Description("")]
        public float UpdateFrequency
        {
            get { return m_fUpdateFrequency; }
            set
            {
                m_fUpdateFrequency = value;
                NetDisplayManager.Instance.LightningParameters(this,
                    NWN2_LightningParameterType.LIGHTNING_UPDATE_FREQ,
                    new object[] { UpdateFrequency });
            }
        }

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "LightningBeginBranch")]
        public float BeginBranch
        {
            get { return m_fBeginBranch; }
            set
            {
                m_fBeginBranch = value;
                NetDisplayManager.Instance.LightningParameters(this,
                    NWN2_LightningParameterType.LIGHTNING_BEGIN_BRANCH,
                    new object[] { BeginBranch });
            }
        }

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "LightningEndBranch")]
        public float EndBranch
        {
            get { return m_fEndBranch; }
            set
            {
                m_fEndBranch = value;
                NetDisplayManager.Instance.LightningParameters(this,
                    NWN2_LightningParameterType.LIGHTNING_END_BRANCH,
                    new object[] { EndBranch });
            }
        }
        #endregion

        #region Operations
        /// <summary>
        /// Leaves every field at its declared default and sends nothing to the manager.
        /// </summary>
        public NetDisplayLightning()
        {
        }

        /// <summary>
        /// Copies the fields directly instead of going through the setters, so building the copy
        /// sends nothing to NetDisplayManager; RefreshStateToRenderer is the method here that
        /// pushes every value at once. Vector3 and Color are structs, so the copy shares no
        /// position or colour storage with the template.
        /// </summary>
        public NetDisplayLightning(NetDisplayLightning cTemplate)
            : base(cTemplate)
        {
            m_cBeginPosition = cTemplate.m_cBeginPosition;
            m_cEndPosition = cTemplate.m_cEndPosition;
            m_fBeginWidth = cTemplate.m_fBeginWidth;
            m_fEndWidth = cTemplate.m_fEndWidth;
            m_cBeginColor = cTemplate.m_cBeginColor;
            m_cEndColor = cTemplate.m_cEndColor;
            m_fJaggedness = cTemplate.m_fJaggedness;
            m_fJumpiness = cTemplate.m_fJumpiness;
            m_fSpread = cTemplate.m_fSpread;
            m_fBranchProbability = cTemplate.m_fBranchProbability;
            m_fUpdateFrequency = cTemplate.m_fUpdateFrequency;
            m_fBeginBranch = cTemplate.m_fBeginBranch;
            m_fEndBranch = cTemplate.m_fEndBranch;
        }

        /// <summary>
        /// Reports this object as a lightning effect, distinct from the light kinds.
        /// </summary>
        public override NetDisplayType GetDisplayType()
        {
            return NetDisplayType.NETDISPLAY_TYPE_LIGHTNING;
        }

        /// <summary>
        /// Resends all thirteen parameters in field declaration order and then the base class
        /// state, so the renderer side can be brought in line with the stored values in one batch.
        /// </summary>
        public void RefreshStateToRenderer()
        {
            try
            {
                // The transaction opens before BeginUpdate and closes after EndUpdate, so the two
                // brackets nest; the finally block closes both even if a parameter call throws.
                NetDisplayManager.Instance.BeginTransaction();
                BeginUpdate();

                NetDisplayManager.Instance.LightningParameters(this,
                   NWN2_LightningParameterType.LIGHTNING_BEGIN_POSITION,
                   new object[] { BeginPosition });
                NetDisplayManager.Instance.LightningParameters(this,
                    NWN2_LightningParameterType.LIGHTNING_END_POSITION,
                    new object[] { EndPosition });
                NetDisplayManager.Instance.LightningParameters(this,
                    NWN2_LightningParameterType.LIGHTNING_BEGIN_WIDTH,
                    new object[] { BeginWidth });
                NetDisplayManager.Instance.LightningParameters(this,
                    NWN2_LightningParameterType.LIGHTNING_END_WIDTH,
                    new object[] { EndWidth });
                NetDisplayManager.Instance.LightningParameters(this,
                    NWN2_LightningParameterType.LIGHTNING_BEGIN_COLOR,
                    new object[] { BeginColor });
                NetDisplayManager.Instance.LightningParameters(this,
                    NWN2_LightningParameterType.LIGHTNING_END_COLOR,
                    new object[] { EndColor });
                NetDisplayManager.Instance.LightningParameters(this,
                    NWN2_LightningParameterType.LIGHTNING_JAGGEDNESS,
                    new object[] { Jaggedness });
                NetDisplayManager.Instance.LightningParameters(this,
                    NWN2_LightningParameterType.LIGHTNING_JUMPINESS,
                    new object[] { Jumpiness });
                NetDisplayManager.Instance.LightningParameters(this,
                    NWN2_LightningParameterType.LIGHTNING_SPREAD,
                    new object[] { Spread });
                NetDisplayManager.Instance.LightningParameters(this,
                    NWN2_LightningParameterType.LIGHTNING_BRANCH_PROB,
                    new object[] { BranchProbability });
                NetDisplayManager.Instance.LightningParameters(this,
                    NWN2_LightningParameterType.LIGHTNING_UPDATE_FREQ,
                    new object[] { UpdateFrequency });
                NetDisplayManager.Instance.LightningParameters(this,
                    NWN2_LightningParameterType.LIGHTNING_BEGIN_BRANCH,
                    new object[] { BeginBranch });
                NetDisplayManager.Instance.LightningParameters(this,
                    NWN2_LightningParameterType.LIGHTNING_END_BRANCH,
                    new object[] { EndBranch });

                // Base state is sent last, still inside the same transaction and update bracket.
                base.RefreshStateToRenderer();
            }
            finally
            {
                EndUpdate();
                NetDisplayManager.Instance.EndTransaction();
            }
        }
        #endregion

        #region IOEIXmlSerializable Members

        /// <summary>
        /// Builds a fresh document with a Lightning root, then writes it to the named file with
        /// indented formatting; XmlTextWriter creates the file or overwrites an existing one.
        /// </summary>
        public void XmlSerialize(string sFilename)
        {
            XmlDocument cDoc = new XmlDocument();
            XmlSerialize(cDoc);
            XmlTextWriter cWriter = new XmlTextWriter(sFilename, null);
            cWriter.Formatting = Formatting.Indented;
            cDoc.Save(cWriter);
            cWriter.Close();
        }

        public void XmlSerialize(System.Xml.XmlDocument cDocument)
        {
            // An XmlDocument can hold only one root element, so the document passed in must not
            // already have one, or AppendChild throws.
            XmlElement cRoot = cDocument.CreateElement("Lightning");
            cDocument.AppendChild(cRoot);
            XmlSerialize(cDocument, cRoot);
        }

        public void XmlSerialize(System.Xml.XmlDocument cDocument, System.Xml.XmlElement cParent)
        {
            // The fixed EffectType value is written first and is not read back by XmlUnserialize.
            XmlUtils.WriteValue(cDocument, cParent, "EffectType", 2);
            // These element names must match the names XmlUnserialize reads; vectors and colours
            // go through their own writers, and the floats through WriteValue.
            XmlUtils.WriteVector(cDocument, cParent, "BeginPos", BeginPosition);
            XmlUtils.WriteVector(cDocument, cParent, "EndPos", EndPosition);
            XmlUtils.WriteValue(cDocument, cParent, "BeginWidth", BeginWidth);
            XmlUtils.WriteValue(cDocument, cParent, "EndWidth", EndWidth);
            XmlUtils.WriteColor(cDocument, cParent, "BeginColor", BeginColor);
            XmlUtils.WriteColor(cDocument, cParent, "EndColor", EndColor);
            XmlUtils.WriteValue(cDocument, cParent, "Jaggedness", Jaggedness);
            XmlUtils.WriteValue(cDocument, cParent, "Jumpiness", Jumpiness);
            XmlUtils.WriteValue(cDocument, cParent, "Spread", Spread);
            XmlUtils.WriteValue(cDocument, cParent, "BranchProbability", BranchProbability);
            XmlUtils.WriteValue(cDocument, cParent, "UpdateFrequency", UpdateFrequency);
            XmlUtils.WriteValue(cDocument, cParent, "BeginBranch", BeginBranch);
            XmlUtils.WriteValue(cDocument, cParent, "EndBranch", EndBranch);

            // Base fields are written into the same parent element, after this class's elements.
            base.XmlSerialize(cDocument, cParent);
        }

        public void XmlUnserialize(string sFilename)
        {
            // Setting XmlResolver to null stops the reader from fetching external DTDs or entities
            // that the file refers to.
            XmlTextReader cReader = new XmlTextReader(sFilename);
            cReader.XmlResolver = null;
            XmlDocument cDoc = new XmlDocument();
            cDoc.Load(cReader);
            // The reader is closed only after the document has been parsed and its values applied.
            XmlUnserialize(cDoc);
            cReader.Close();
        }

        public void XmlUnserialize(System.IO.Stream cStream)
        {
            // Same loading path as the file overload, but reading from a stream the caller
            // supplies.
            XmlTextReader cReader = new XmlTextReader(cStream);
            cReader.XmlResolver = null;
            XmlDocument cDoc = new XmlDocument();
            cDoc.Load(cReader);
            XmlUnserialize(cDoc);
            cReader.Close();
        }

        public void XmlUnserialize(System.Xml.XmlDocument cDocument)
        {
            // Reads from the document's root element, which XmlSerialize(XmlDocument) creates as
            // Lightning; the root's name is not checked.
            XmlUnserialize(cDocument, cDocument.DocumentElement);
        }

        public void XmlUnserialize(System.Xml.XmlDocument cDocument, XmlElement cParent)
        {
            // Each value is assigned through its property, so every read also calls
            // LightningParameters, thirteen calls in all and outside any transaction, before the
            // base class reads its own fields.
            TORMERENXmlReader cReader = new TORMERENXmlReader(cDocument, cParent);
            BeginPosition = cReader.ReadVector("BeginPos");
            EndPosition = cReader.ReadVector("EndPos");
            BeginWidth = cReader.ReadFloat("BeginWidth");
            EndWidth = cReader.ReadFloat("EndWidth");
            BeginColor = cReader.ReadColor("BeginColor");
            EndColor = cReader.ReadColor("EndColor");
            Jaggedness = cReader.ReadFloat("Jaggedness");
            Jumpiness = cReader.ReadFloat("Jumpiness");
            Spread = cReader.ReadFloat("Spread");
            BranchProbability = cReader.ReadFloat("BranchProbability");
            UpdateFrequency = cReader.ReadFloat("UpdateFrequency");
            BeginBranch = cReader.ReadFloat("BeginBranch");
            EndBranch = cReader.ReadFloat("EndBranch");

            // The base class reads from the same parent element, in the same order used when
            // writing.
            base.XmlUnserialize(cDocument, cParent);
        }
        #endregion
    }
}
