/*
 * Holds the editable parameters of a beam effect, sends each change to the renderer through
 * NetDisplayManager, and saves or loads them as XML. Each of the eleven property setters stores
 * its value and then makes one BeamParameters call tagged with the matching
 * NWN2_BeamParameterType, so an edit in a property grid reaches the display at once.
 * RefreshStateToRenderer resends all eleven values inside a manager transaction and an update
 * bracket, then lets the base class send its own state. Saving writes the base-class data first,
 * then an effect-type tag and the beam fields; loading goes back through the setters, so it also
 * pushes every value to the renderer.
 */
using System.ComponentModel;
using System.Drawing.Design;

using System.Xml;
using DaltaVex.Utils;
using DaltaVex.IO;
using ManagedElectron;

using OEILocalization;

namespace DaltaVex.NetDisplay
{
    /// <summary>
    /// Summary description for NetDisplayBeam
    /// </summary>
    public class NetDisplayBeam : NetDisplayVisualEffect, IOEIXmlSerializable, INetDisplayVisualEffect
    {
		#region members
        /// <summary>
        /// By default the beam runs from the origin to 2 units along +Z.
        /// </summary>
        private System.Numerics.Vector3 m_cBeginPosition = System.Numerics.Vector3.Zero;
        private System.Numerics.Vector3 m_cEndPosition = new System.Numerics.Vector3(0, 0, 2.0f);

        /// <summary>
        /// Widths at the two ends; the defaults give a beam that widens from 0.4 to 0.6 along its
        /// length.
        /// </summary>
        private float m_fBeginWidth = 0.4f;
        private float m_fEndWidth = 0.6f;

        private System.Drawing.Color m_cBeginColor = System.Drawing.Color.White;
        private System.Drawing.Color m_cEndColor = System.Drawing.Color.White;

        private float m_fAmplitude = 0.2f;
        private float m_fFrequency = 7.0f;
        /// <summary>
        /// Repeat is off by default, so RepeatDistance matters only after Repeat is set to true.
        /// </summary>
        private bool m_bRepeat = false;
        private float m_fRepeatDistance = 1.0f;
        private float m_fRateOfFlow = 0.2f;
		#endregion

		#region properties
        /// <summary>
        /// Category and description are looked up by key on DaltaVexResourceDummy, and
        /// Vector3TypeConverter lets a property grid show and edit the vector.
        /// </summary>
        [OEICategory(typeof(DaltaVexResourceDummy), @"Position")]
        [OEIDescription(typeof(DaltaVexResourceDummy), @"BeginPosition")]
        [TypeConverter(typeof(DaltaVex.Utils.Vector3TypeConverter))]
        public System.Numerics.Vector3 BeginPosition
        {
            get { return m_cBeginPosition; }
            set 
            { 
                // The field is stored before the manager call because that call reads the value
                // back through the getter, which must already return the new value.
                m_cBeginPosition = value;
                NetDisplayManager.Instance.BeamParameters(this, NWN2_BeamParameterType.BEAM_BEGIN_POSITION, BeginPosition);
            }
        }

        [OEICategory(typeof(DaltaVexResourceDummy), @"Position")]
        [OEIDescription(typeof(DaltaVexResourceDummy), @"EndPosition")]
        [TypeConverter(typeof(DaltaVex.Utils.Vector3TypeConverter))]
        public System.Numerics.Vector3 EndPosition
        {
            get { return m_cEndPosition; }
            set 
            { 
                m_cEndPosition = value;
                NetDisplayManager.Instance.BeamParameters(this, NWN2_BeamParameterType.BEAM_END_POSITION, EndPosition);
            }
        }

        [OEICategory(typeof(DaltaVexResourceDummy), @"Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), @"BeginWidth")]
        public float BeginWidth
        {
            get { return m_fBeginWidth; }
            set 
            { 
                m_fBeginWidth = value;
                NetDisplayManager.Instance.BeamParameters(this, NWN2_BeamParameterType.BEAM_BEGIN_WIDTH, BeginWidth);
            }
        }

        [OEICategory(typeof(DaltaVexResourceDummy), @"Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), @"EndWidth")]
        public float EndWidth
        {
            get { return m_fEndWidth; }
            set 
            { 
                m_fEndWidth = value;
                NetDisplayManager.Instance.BeamParameters(this, NWN2_BeamParameterType.BEAM_END_WIDTH, EndWidth);
            }
        }

        /// <summary>
        /// The Editor attribute makes a property grid open the color-panel picker for this property
        /// instead of the default color editor.
        /// </summary>
        [OEICategory(typeof(DaltaVexResourceDummy), @"Color")]
        [OEIDescription(typeof(DaltaVexResourceDummy), @"BeginColor")]
        [System.ComponentModel.Editor(typeof(Sano.PersonalProjects.ColorPicker.Controls.ColorPanelUITypeEditor),typeof(System.Drawing.Design.UITypeEditor))]
        public System.Drawing.Color BeginColor
        {
            get { return m_cBeginColor; }
            set 
            { 
                m_cBeginColor = value;
                NetDisplayManager.Instance.BeamParameters(this, NWN2_BeamParameterType.BEAM_BEGIN_COLOR, BeginColor);
            }
        }

        /// <summary>
        /// The description key is BeamEndColor, not EndColor, so a resource lookup for this
        /// property must use that key.
        /// </summary>
        [OEICategory(typeof(DaltaVexResourceDummy), @"Color")]
        [OEIDescription(typeof(DaltaVexResourceDummy), @"BeamEndColor")]
        [System.ComponentModel.Editor(typeof(Sano.PersonalProjects.ColorPicker.Controls.ColorPanelUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public System.Drawing.Color EndColor
        {
            get { return m_cEndColor; }
            set 
            { 
                m_cEndColor = value;
                NetDisplayManager.Instance.BeamParameters(this, NWN2_BeamParameterType.BEAM_END_COLOR, EndColor);
            }
        }

        [OEICategory(typeof(DaltaVexResourceDummy), @"Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), @"Amplitude")]
        public float Amplitude
        {
            get { return m_fAmplitude; }
            set 
            { 
                m_fAmplitude = value;
                NetDisplayManager.Instance.BeamParameters(this, NWN2_BeamParameterType.BEAM_AMPLITUDE, Amplitude);
            }
        }

        [OEICategory(typeof(DaltaVexResourceDummy), @"Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), @"Frequency")]
        public float Frequency
        {
            get { return m_fFrequency; }
            set
            {
                m_fFrequency = value;
                NetDisplayManager.Instance.BeamParameters(this, NWN2_BeamParameterType.BEAM_FREQUENCY, Frequency);
            }
        }

        /// <summary>
        /// Stored here as a bool but saved to XML as the integer 1 or 0 under the key
        /// RepeatTexture.
        /// </summary>
        [OEICategory(typeof(DaltaVexResourceDummy), @"Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), @"Repeat")]
        public bool Repeat
        {
            get { return m_bRepeat; }
            set
            {
                m_bRepeat = value;
                NetDisplayManager.Instance.BeamParameters(this, NWN2_BeamParameterType.BEAM_REPEAT, Repeat);
            }
        }

        [OEICategory(typeof(DaltaVexResourceDummy), @"Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), @"RepeatDistance")]
        public float RepeatDistance
        {
            get { return m_fRepeatDistance; }
            set
            {
                m_fRepeatDistance = value;
                NetDisplayManager.Instance.BeamParameters(this, NWN2_BeamParameterType.BEAM_REPEAT_DISTANCE, RepeatDistance);
            }
        }

        [OEICategory(typeof(DaltaVexResourceDummy), @"Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), @"RateOfFlow")]
        public float RateOfFlow
        {
            get { return m_fRateOfFlow; }
            set
            {
                m_fRateOfFlow = value;
                NetDisplayManager.Instance.BeamParameters(this, NWN2_BeamParameterType.BEAM_RATE_OF_FLOW, RateOfFlow);
            }
        }
		#endregion

        #region construction/destruction
        /// <summary>
        /// Leaves all beam fields at their initializer defaults and sends nothing to the renderer.
        /// </summary>
        public NetDisplayBeam()
        {

        }

        /// <summary>
        /// Copies each beam field directly instead of going through the setters, so making a copy
        /// sends no BeamParameters calls; inherited state is handled by base(cTemplate). To show
        /// the copy, call RefreshStateToRenderer afterwards.
        /// </summary>
        public NetDisplayBeam(NetDisplayBeam cTemplate)
            : base(cTemplate)
        {
            m_cBeginPosition = cTemplate.m_cBeginPosition;
            m_cEndPosition = cTemplate.m_cEndPosition;

            m_fBeginWidth = cTemplate.m_fBeginWidth;
            m_fEndWidth = cTemplate.m_fEndWidth;

            m_cBeginColor = cTemplate.m_cBeginColor;
            m_cEndColor = cTemplate.m_cEndColor;

            m_fAmplitude = cTemplate.m_fAmplitude;
            m_fFrequency = cTemplate.m_fFrequency;
            m_bRepeat = cTemplate.m_bRepeat;
            m_fRepeatDistance = cTemplate.m_fRepeatDistance;
            m_fRateOfFlow = cTemplate.m_fRateOfFlow;
        }
        #endregion

        #region NetDisplayObject Interface

        /// <summary>
        /// Marks this object as a beam; XmlSerialize writes the same enum value, cast to int, under
        /// EffectType.
        /// </summary>
        public override NetDisplayType GetDisplayType()
        {
            return NetDisplayType.NETDISPLAY_TYPE_BEAM;
        }

        /// <summary>
        /// Resends the whole beam state, for example after the renderer has been recreated or
        /// reset. All eleven parameters and the base-class refresh go out inside one transaction
        /// and one update bracket.
        /// </summary>
        public void RefreshStateToRenderer()
        {
            // The finally block runs EndUpdate and EndTransaction even if a send throws, so every
            // BeginUpdate and BeginTransaction made here gets its matching end call.
            try
            {
                NetDisplayManager.Instance.BeginTransaction();
                BeginUpdate();

                // Beam stuff
                NetDisplayManager.Instance.BeamParameters(this, NWN2_BeamParameterType.BEAM_BEGIN_POSITION, BeginPosition);
                NetDisplayManager.Instance.BeamParameters(this, NWN2_BeamParameterType.BEAM_END_POSITION, EndPosition);

                NetDisplayManager.Instance.BeamParameters(this, NWN2_BeamParameterType.BEAM_BEGIN_WIDTH, BeginWidth);
                NetDisplayManager.Instance.BeamParameters(this, NWN2_BeamParameterType.BEAM_END_WIDTH, EndWidth);

                NetDisplayManager.Instance.BeamParameters(this, NWN2_BeamParameterType.BEAM_BEGIN_COLOR, BeginColor);
                NetDisplayManager.Instance.BeamParameters(this, NWN2_BeamParameterType.BEAM_END_COLOR, EndColor);

                NetDisplayManager.Instance.BeamParameters(this, NWN2_BeamParameterType.BEAM_AMPLITUDE, Amplitude);
                NetDisplayManager.Instance.BeamParameters(this, NWN2_BeamParameterType.BEAM_FREQUENCY, Frequency);
                NetDisplayManager.Instance.BeamParameters(this, NWN2_BeamParameterType.BEAM_REPEAT, Repeat);
                NetDisplayManager.Instance.BeamParameters(this, NWN2_BeamParameterType.BEAM_REPEAT_DISTANCE, RepeatDistance);
                NetDisplayManager.Instance.BeamParameters(this, NWN2_BeamParameterType.BEAM_RATE_OF_FLOW, RateOfFlow);

                // Now refresh our thing
                base.RefreshStateToRenderer();
            }
            finally
            {
                // The brackets close in the reverse order they were opened, so the update bracket
                // sits fully inside the transaction.
                EndUpdate();
                NetDisplayManager.Instance.EndTransaction();
            }
        }

        #endregion

        #region IOEIXmlSerializable interface
        /// <summary>
        /// Builds a fresh document whose root element is Beam, then writes it to sFilename with
        /// indentation. A null encoding makes XmlTextWriter write UTF-8 without an encoding
        /// attribute.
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

        /// <summary>
        /// The document must not already have a root element, because XmlDocument allows only one
        /// and AppendChild would throw.
        /// </summary>
        public void XmlSerialize(XmlDocument cDocument)
        {
            XmlElement cBase = cDocument.CreateElement(@"Beam");
            cDocument.AppendChild(cBase);

            XmlSerialize(cDocument, cBase);
        }

        /// <summary>
        /// Writes into cParent without creating a wrapper element, so a caller can embed a beam
        /// inside a larger document. Base-class values are written first, then the beam fields.
        /// </summary>
        public void XmlSerialize(XmlDocument cDocument, XmlElement cParent)
        {
            base.XmlSerialize(cDocument, cParent);

            // Stores the effect type as an int so a reader can tell which effect class the element
            // belongs to.
            XmlUtils.WriteValue(cDocument, cParent, @"EffectType", (int)NetDisplayType.NETDISPLAY_TYPE_BEAM);

            XmlUtils.WriteVector(cDocument, cParent, @"BeginPos", BeginPosition);
            XmlUtils.WriteVector(cDocument, cParent, @"EndPos", EndPosition);
            XmlUtils.WriteValue(cDocument, cParent, @"BeginWidth", BeginWidth);
            XmlUtils.WriteValue(cDocument, cParent, @"EndWidth", EndWidth);

            XmlUtils.WriteColor(cDocument, cParent, @"BeginColor", BeginColor);
            XmlUtils.WriteColor(cDocument, cParent, @"EndColor", EndColor);

            XmlUtils.WriteValue(cDocument, cParent, @"Amplitude", Amplitude);
            XmlUtils.WriteValue(cDocument, cParent, @"Frequency", Frequency);
            // The bool is written as 1 or 0; the loader treats any nonzero value as true.
            XmlUtils.WriteValue(cDocument, cParent, @"RepeatTexture", (Repeat == true ? 1 : 0));
            XmlUtils.WriteValue(cDocument, cParent, @"RepeatDist", RepeatDistance);
            XmlUtils.WriteValue(cDocument, cParent, @"RateOfFlow", RateOfFlow);
        }

        /// <summary>
        /// Loads from a file whose root element is the beam element written by the single-argument
        /// XmlSerialize overloads.
        /// </summary>
        public void XmlUnserialize(string sFilename)
        {
            XmlTextReader cDocIn = new XmlTextReader(sFilename);
            // With no resolver, the reader does not fetch external DTDs or entities while parsing.
            cDocIn.XmlResolver = null;
            XmlDocument cDoc = new XmlDocument();
            cDoc.Load(cDocIn);
            XmlUnserialize(cDoc);

            cDocIn.Close();
        }

        public void XmlUnserialize(System.IO.Stream cStream)
        {
            XmlTextReader cDocIn = new XmlTextReader(cStream);
            cDocIn.XmlResolver = null;
            XmlDocument cDoc = new XmlDocument();
            cDoc.Load(cDocIn);
            XmlUnserialize(cDoc);

            cDocIn.Close();
        }

        /// <summary>
        /// Treats the document's root element as the beam element, which matches what
        /// XmlSerialize(XmlDocument) creates.
        /// </summary>
        public void XmlUnserialize(XmlDocument cDocument)
        {
            XmlUnserialize(cDocument, cDocument.DocumentElement);
        }

        /// <summary>
        /// Reads values by element name from cParent. Base-class values are read first, then the
        /// beam fields.
        /// </summary>
        public void XmlUnserialize(XmlDocument cDocument, XmlElement cParent)
        {
            TORMERENXmlReader cReader = new TORMERENXmlReader(cDocument, cParent);

            base.XmlUnserialize(cDocument, cParent);

            // Each assignment goes through its property setter, so loading a beam sends one
            // BeamParameters call per field as well as storing it.
            BeginPosition = cReader.ReadVector(@"BeginPos");
            EndPosition = cReader.ReadVector(@"EndPos");
            BeginWidth = cReader.ReadFloat(@"BeginWidth");
            EndWidth = cReader.ReadFloat(@"EndWidth");
            BeginColor = cReader.ReadColor(@"BeginColor");
            EndColor = cReader.ReadColor(@"EndColor");
            Amplitude = cReader.ReadFloat(@"Amplitude");
            Frequency = cReader.ReadFloat(@"Frequency");
            // Any nonzero integer counts as true, so 1 and, for example, 2 both turn Repeat on.
            Repeat = (cReader.ReadInt(@"RepeatTexture") != 0);
            RepeatDistance = cReader.ReadFloat(@"RepeatDist");
            RateOfFlow = cReader.ReadFloat(@"RateOfFlow");
        }
        #endregion
    }
}
