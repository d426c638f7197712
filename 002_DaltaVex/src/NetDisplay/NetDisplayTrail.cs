/*
 * A trail visual effect. Its colour, update frequency, fadeout time, width and follow target
 * (model, body piece slot, attachment point and point-trail flag) are each sent to the renderer
 * through NetDisplayManager.TrailParameters as soon as a setter runs. RefreshStateToRenderer
 * resends all of them, plus the base effect state, inside one manager transaction. The Xml methods
 * write and read only the effect type, colour, update frequency and fadeout time, then pass on to
 * the base class. Reading goes through the property setters, so loading also sends each value to
 * the renderer.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Xml;
using System;
using DaltaVex.IO;
using DaltaVex.UI;
using DaltaVex.Utils;
using OEILocalization;

using ManagedElectron;

namespace DaltaVex.NetDisplay
{
    public class NetDisplayTrail : NetDisplayVisualEffect, IOEIXmlSerializable, INetDisplayVisualEffect
    {
        /// <summary>
        /// Lower bound applied by the FadeoutTime setter: 0 or -1 become 0.01, while 0.5 is kept.
        /// </summary>
        const float MinFadeoutTime = 0.01f;

        #region Fields
        private Color m_cColor = Color.White;
        private float m_fUpdateFrequency = 30f;
        private float m_fFadeoutTime = 0.3f;
        /// <summary>
        /// The follow target is marked NonSerialized, and the Xml methods do not write it either,
        /// so a loaded trail keeps whatever target it already had.
        /// </summary>
        [ NonSerialized ] private NetDisplayModel m_cInstanceToFollow;
        [ NonSerialized ] private NWN2_GameModelEnums.NWN2_BodyPieceSlot m_eModelToFollow;
        [ NonSerialized ] private ManagedElectron.NWN2_Attach m_eAttachmentPointToFollow;
        [ NonSerialized ] private bool m_bPointTrail;
        /// <summary>
        /// The width is not written by XmlSerialize or read by XmlUnserialize.
        /// </summary>
        private float m_fTrailWidth = 0.3f;
        #endregion

        #region Properties
        [ OEICategory( typeof( DaltaVexResourceDummy ), "Color" ) ]
        [ OEIDescription( typeof( DaltaVexResourceDummy ), "NetDisplayTrailTrailColor" ) ]
        [ Editor( typeof( Sano.PersonalProjects.ColorPicker.Controls.ColorPanelUITypeEditor ), typeof( System.Drawing.Design.UITypeEditor ) ) ]
        public Color TrailColor
        {
            get { return m_cColor; }
            set
            {
                m_cColor = value;
                // The setters send to the manager whether or not the trail is in a scene.
                // NetDisplaySphere, by contrast, checks Scene first.
                NetDisplayManager.Instance.TrailParameters (this, NWN2_TrailParameterType.NWN2Trail_TrailColor, TrailColor);
            }
        }

        [ OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" ) ]
        [ OEIDescription( typeof( DaltaVexResourceDummy ), "NetDisplayTrailUpdateFrequency" ) ]
        public float UpdateFrequency
        {
            get { return m_fUpdateFrequency; }
            set
            {
                m_fUpdateFrequency = value;
                NetDisplayManager.Instance.TrailParameters (this, NWN2_TrailParameterType.NWN2Trail_UpdateFreq, UpdateFrequency);
            }
        }

        [ OEICategory( typeof( DaltaVexResourceDummy ), "Behavior" ) ]
        [ OEIDescription( typeof( DaltaVexResourceDummy ), "NetDisplayTrailFadeoutTime" ) ]
        public float FadeoutTime
        {
            get { return m_fFadeoutTime; }
            set
            {
                // The value is clamped first, and the property is read back, so the renderer
                // receives the clamped value.
                m_fFadeoutTime = Math.Max(value, MinFadeoutTime);
                NetDisplayManager.Instance.TrailParameters (this, NWN2_TrailParameterType.NWN2Trail_FadeoutTime, FadeoutTime);
            }
        }

        [ Browsable( false ) ]
        public NetDisplayModel InstanceToFollow
        {
            get { return m_cInstanceToFollow; }
            set
            {
                m_cInstanceToFollow = value;
                // All four follow settings go in one AttachmentPoint call, so changing any one of
                // them resends all four. Setting them one after another sends each in-between
                // combination.
                NetDisplayManager.Instance.TrailParameters (this, NWN2_TrailParameterType.NWN2Trail_AttachmentPoint, InstanceToFollow, ModelToFollow, AttachmentPointToFollow, PointTrail);
            }
        }

        [ Browsable( false ) ]
        public NWN2_GameModelEnums.NWN2_BodyPieceSlot ModelToFollow
        {
            get { return m_eModelToFollow; }
            set
            {
                m_eModelToFollow = value;
                NetDisplayManager.Instance.TrailParameters (this, NWN2_TrailParameterType.NWN2Trail_AttachmentPoint, InstanceToFollow, ModelToFollow, AttachmentPointToFollow, PointTrail);
            }
        }

        [ Browsable( false ) ]
        public NWN2_Attach AttachmentPointToFollow
        {
            get { return m_eAttachmentPointToFollow; }
            set
            {
                m_eAttachmentPointToFollow = value;
                NetDisplayManager.Instance.TrailParameters (this, NWN2_TrailParameterType.NWN2Trail_AttachmentPoint, InstanceToFollow, ModelToFollow, AttachmentPointToFollow, PointTrail);
            }
        }

        [ Browsable( false ) ]
        public bool PointTrail
        {
            get { return m_bPointTrail; }
            set
            {
                m_bPointTrail = value;
                NetDisplayManager.Instance.TrailParameters (this, NWN2_TrailParameterType.NWN2Trail_AttachmentPoint, InstanceToFollow, ModelToFollow, AttachmentPointToFollow, PointTrail);
            }
        }
        #endregion

        
        
        [ Browsable( false ) ]
        public float TrailWidth
        {
            get { return m_fTrailWidth; }
            set
            {
                m_fTrailWidth = value;
                NetDisplayManager.Instance.TrailParameters (this, NWN2_TrailParameterType.NWN2Trail_TrailWidth, TrailWidth);
            }
        }


        #region Methods
        public NetDisplayTrail()
        {
        }

        /// <summary>
        /// Fields are copied directly, so nothing is sent to the renderer. The followed model is
        /// copied by reference, so the copy follows the same NetDisplayModel instance.
        /// </summary>
        public NetDisplayTrail( NetDisplayTrail cTemplate ) : base( cTemplate )
        {
            m_cColor = cTemplate.m_cColor;
            m_fUpdateFrequency = cTemplate.m_fUpdateFrequency;
            m_fFadeoutTime = cTemplate.m_fFadeoutTime;
            m_cInstanceToFollow = cTemplate.m_cInstanceToFollow;
            m_eModelToFollow = cTemplate.m_eModelToFollow;
            m_eAttachmentPointToFollow = cTemplate.m_eAttachmentPointToFollow;
            m_bPointTrail = cTemplate.m_bPointTrail;
            m_fTrailWidth = cTemplate.m_fTrailWidth;
        }


        public override NetDisplayType GetDisplayType()
        {
            return NetDisplayType.NETDISPLAY_TYPE_TRAIL;
        }

        public void RefreshStateToRenderer ()
        {
            try
            {
                // The transaction and BeginUpdate wrap all the parameter calls. The finally block
                // runs EndUpdate and EndTransaction even when a call throws.
                NetDisplayManager.Instance.BeginTransaction ();
                BeginUpdate ();
                NetDisplayManager.Instance.TrailParameters (this, NWN2_TrailParameterType.NWN2Trail_AttachmentPoint, InstanceToFollow, ModelToFollow, AttachmentPointToFollow, PointTrail);
                NetDisplayManager.Instance.TrailParameters (this, NWN2_TrailParameterType.NWN2Trail_TrailColor, TrailColor);
                NetDisplayManager.Instance.TrailParameters (this, NWN2_TrailParameterType.NWN2Trail_UpdateFreq, UpdateFrequency);
                NetDisplayManager.Instance.TrailParameters (this, NWN2_TrailParameterType.NWN2Trail_FadeoutTime, FadeoutTime);
                NetDisplayManager.Instance.TrailParameters (this, NWN2_TrailParameterType.NWN2Trail_TrailWidth, TrailWidth);
                base.RefreshStateToRenderer ();
            }
            finally
            {
                EndUpdate ();
                NetDisplayManager.Instance.EndTransaction ();
            }
        }
        #endregion

        #region Xml Serialization Methods
        public void XmlSerialize(string sFilename)
        {
            XmlDocument cDocument = new XmlDocument();
            XmlSerialize(cDocument);
            // A null encoding makes XmlTextWriter use UTF-8.
            XmlTextWriter cWriter = new XmlTextWriter(sFilename, null);
            cWriter.Formatting = Formatting.Indented;
            cDocument.Save(cWriter);
            cWriter.Close();
        }

        public void XmlSerialize(XmlDocument cDocument)
        {
            // An XmlDocument holds only one root element, so calling this on a document that
            // already has one throws.
            XmlElement cParent = cDocument.CreateElement("Trail");
            cDocument.AppendChild(cParent);
            XmlSerialize(cDocument, cParent);
        }

        public void XmlSerialize(XmlDocument cDocument, XmlElement cParent)
        {
            // The effect type is stored as its integer value. The key "FadeOutTime" differs in
            // case from the property name, and XmlUnserialize reads the same key.
            XmlUtils.WriteValue(cDocument, cParent, "EffectType", (int)NetDisplayType.NETDISPLAY_TYPE_TRAIL);
            XmlUtils.WriteColor(cDocument, cParent, "Color", TrailColor);
            XmlUtils.WriteValue(cDocument, cParent, "UpdateFrequency", UpdateFrequency);
            XmlUtils.WriteValue(cDocument, cParent, "FadeOutTime", FadeoutTime);

            base.XmlSerialize(cDocument, cParent);
        }

        public void XmlUnserialize(string sFilename)
        {
            XmlTextReader cReader = new XmlTextReader(sFilename);
            // With no resolver, external DTDs and entities are not fetched while the document
            // loads.
            cReader.XmlResolver = null;
            XmlDocument cDocument = new XmlDocument();
            cDocument.Load(cReader);
            XmlUnserialize(cDocument);
            cReader.Close();
        }

        public void XmlUnserialize(Stream cStream)
        {
            XmlTextReader cReader = new XmlTextReader(cStream);
            cReader.XmlResolver = null;
            XmlDocument cDocument = new XmlDocument();
            cDocument.Load(cReader);
            XmlUnserialize(cDocument);
            cReader.Close();
        }

        public void XmlUnserialize(XmlDocument cDocument)
        {
            // The document's root is treated as the trail element, which matches the layout
            // written by XmlSerialize(XmlDocument).
            XmlUnserialize(cDocument, cDocument.DocumentElement);
        }

        public void XmlUnserialize(XmlDocument cDocument, XmlElement cParent)
        {
            TORMERENXmlReader cReader = new TORMERENXmlReader(cDocument, cParent);

            // Each value goes through its setter, so it is sent to the renderer and FadeoutTime is
            // clamped: a stored 0 loads as 0.01. The width and follow target keep their current
            // values.
            TrailColor = cReader.ReadColor("Color");
            UpdateFrequency = cReader.ReadFloat("UpdateFrequency");
            FadeoutTime = cReader.ReadFloat("FadeOutTime");

            base.XmlUnserialize(cDocument, cParent);
        }
        #endregion
    }
}
