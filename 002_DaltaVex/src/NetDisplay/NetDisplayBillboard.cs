/*
 * Holds the editable parameters of a billboard effect, sends each change to the renderer through
 * NetDisplayManager, and saves or loads them as XML. Each property setter stores its value and
 * makes one BillboardParameters call with the matching NWN2_BillboardParameterType; the
 * orientation vector is normalized before it is stored and sent. RefreshStateToRenderer resends
 * all eleven values inside a manager transaction and an update bracket, then runs the base-class
 * refresh. Saving writes the billboard fields before the base-class data, and loading reads them
 * in the same order. The loader accepts either a single scalar size or a two-component size, and
 * keeps the current value when an optional orientation key is absent.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

using System.Xml;
using DaltaVex.Utils;
using DaltaVex.IO;
using ManagedElectron;
using DaltaVex.UI;

using OEILocalization;

namespace DaltaVex.NetDisplay
{
    /// <summary>
    /// Summary description for NetDisplayBillboard
    /// </summary>
    public class NetDisplayBillboard : NetDisplayVisualEffect, IOEIXmlSerializable, INetDisplayVisualEffect
    {
        #region members
        /// <summary>
        /// Sizes are two-component vectors; by default the begin size is 0.5 by 0.5 and the end
        /// size is 0 by 1.
        /// </summary>
        private System.Numerics.Vector2 m_cBillboardBeginSize = new System.Numerics.Vector2(.5f, .5f);
        private System.Numerics.Vector2 m_cBillboardEndSize = new System.Numerics.Vector2(0, 1.0f);
        /// <summary>
        /// The three-argument FromArgb gives a fully opaque color built from red, green and blue
        /// components.
        /// </summary>
        private System.Drawing.Color m_cStartColor = System.Drawing.Color.FromArgb(0xff, 0xce, 0x63);
        private System.Drawing.Color m_cEndColor = System.Drawing.Color.FromArgb(0x0, 0x39, 0xd6);
        private float m_fAngularVelocity = 0;
        private bool m_bLerp = false;
        private float m_fLerpPeriod = 1.0f;
        private NWN2_ORIENTATION_TYPE m_eOrientationType = NWN2_ORIENTATION_TYPE.ORIENT_SCREENAXIS;
        /// <summary>
        /// Has no initializer, so it starts as the enum value whose underlying number is 0.
        /// </summary>
        private NWN2_EXPLICIT_ORIENTATION_MODE m_eExplicitMode;
        private bool m_bOrientPerpendicular = false;
        /// <summary>
        /// The default orientation vector is the unit vector along +Y, which already satisfies the
        /// unit length the setter enforces.
        /// </summary>
        private System.Numerics.Vector3 m_cBillboardOrientationVector = new System.Numerics.Vector3(0, 1.0f, 0);
        #endregion

		#region properties
        /// <summary>
        /// Vector2TypeConverter lets a property grid show and edit the two size components.
        /// </summary>
        [OEICategory(typeof(DaltaVexResourceDummy), @"Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), @"BeginSize")]
        [TypeConverter(typeof(DaltaVex.Utils.Vector2TypeConverter))]
        public System.Numerics.Vector2 BeginSize
        {
            get { return m_cBillboardBeginSize; }
            set 
            { 
                m_cBillboardBeginSize = value;
                NetDisplayManager.Instance.BillboardParameters(this, NWN2_BillboardParameterType.BILLBOARD_BEGIN_SIZE, BeginSize);
            }
        }

        [OEICategory(typeof(DaltaVexResourceDummy), @"Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), @"EndSize")]
        [TypeConverter(typeof(DaltaVex.Utils.Vector2TypeConverter))]
        public System.Numerics.Vector2 EndSize
        {
            get { return m_cBillboardEndSize; }
            set 
            { 
                m_cBillboardEndSize = value;
                NetDisplayManager.Instance.BillboardParameters(this, NWN2_BillboardParameterType.BILLBOARD_END_SIZE, EndSize);
            }
        }

        [OEICategory(typeof(DaltaVexResourceDummy), @"Color")]
        [OEIDescription(typeof(DaltaVexResourceDummy), @"StartColor")]
        [System.ComponentModel.Editor(typeof(Sano.PersonalProjects.ColorPicker.Controls.ColorPanelUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public System.Drawing.Color StartColor
        {
            get { return m_cStartColor; }
            set 
            { 
                m_cStartColor = value;
                NetDisplayManager.Instance.BillboardParameters(this, NWN2_BillboardParameterType.BILLBOARD_BEGIN_COLOR, StartColor);
            }
        }
        
        [OEICategory(typeof(DaltaVexResourceDummy), @"Color")]
        [OEIDescription(typeof(DaltaVexResourceDummy), @"EndColor")]
        [System.ComponentModel.Editor(typeof(Sano.PersonalProjects.ColorPicker.Controls.ColorPanelUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public System.Drawing.Color EndColor
        {
            get { return m_cEndColor; }
            set 
            {
                m_cEndColor = value;
                NetDisplayManager.Instance.BillboardParameters(this, NWN2_BillboardParameterType.BILLBOARD_END_COLOR, EndColor);
            }
        }

        [OEICategory(typeof(DaltaVexResourceDummy), @"Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), @"AngularVelocity")]
        public float AngularVelocity
        {
            get { return m_fAngularVelocity; }
            set 
            {
                m_fAngularVelocity = value;
                NetDisplayManager.Instance.BillboardParameters(this, NWN2_BillboardParameterType.BILLBOARD_ANGULAR_VELOCITY, AngularVelocity);
            }
        }

        [OEICategory(typeof(DaltaVexResourceDummy), @"Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), @"BillboardLerp")]
        public bool Lerp
        {
            get { return m_bLerp; }
            set 
            {
                m_bLerp = value;
                // Passes the field instead of the getter; both hold the value just assigned, so
                // the result is the same.
                NetDisplayManager.Instance.BillboardParameters(this, NWN2_BillboardParameterType.BILLBOARD_LERP, m_bLerp);
            }
        }

        [OEICategory(typeof(DaltaVexResourceDummy), @"Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), @"LerpPeriod")]
        public float LerpPeriod
        {
            get { return m_fLerpPeriod; }
            set 
            {
                m_fLerpPeriod = value;
                NetDisplayManager.Instance.BillboardParameters(this, NWN2_BillboardParameterType.BILLBOARD_LERP_PERIOD, m_fLerpPeriod);
            }
        }

        [OEICategory(typeof(DaltaVexResourceDummy), @"Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), @"OrientationType")]
        public NWN2_ORIENTATION_TYPE OrientationType
        {
            get { return m_eOrientationType; }
            set 
            {
                m_eOrientationType = value;
                NetDisplayManager.Instance.BillboardParameters(this, NWN2_BillboardParameterType.BILLBOARD_ORIENTATION_TYPE, m_eOrientationType);
            }
        }

        [OEICategory(typeof(DaltaVexResourceDummy), @"Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), @"OrientationExplicitMode")]
        public NWN2_EXPLICIT_ORIENTATION_MODE OrientationExplicitMode
        {
            get { return m_eExplicitMode; }
            set 
            {
                m_eExplicitMode = value;
                NetDisplayManager.Instance.BillboardParameters(this, NWN2_BillboardParameterType.BILLBOARD_ORIENTATION_MODE, m_eExplicitMode);
            }
        }

        [OEICategory(typeof(DaltaVexResourceDummy), @"Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), @"OrientPerpendicular")]
        public bool OrientPerpendicular
        {
            get { return m_bOrientPerpendicular; }
            set 
            {
                m_bOrientPerpendicular = value;
                NetDisplayManager.Instance.BillboardParameters(this, NWN2_BillboardParameterType.BILLBOARD_ORIENTATION_PERPENDICULAR, m_bOrientPerpendicular);
            }
        }

        /// <summary>
        /// UnitVectorUITypeEditor is the editor a property grid opens for this vector.
        /// </summary>
        [OEICategory(typeof(DaltaVexResourceDummy), @"Behavior")]
        [OEIDescription(typeof(DaltaVexResourceDummy), @"BillboardOrientationVector")]
        [Editor(typeof(UnitVectorUITypeEditor), typeof(UITypeEditor))]
        public System.Numerics.Vector3 BillboardOrientationVector
        {
            get { return m_cBillboardOrientationVector; }
            set 
            {
                m_cBillboardOrientationVector = value;
                // Normalize scales the vector to length 1, so (0, 3, 4) becomes (0, 0.6, 0.8)
                // before it is stored and sent. A zero vector has no direction: Normalize divides
                // by its zero length and gives NaN components.
                m_cBillboardOrientationVector = System.Numerics.Vector3.Normalize(m_cBillboardOrientationVector);
                NetDisplayManager.Instance.BillboardParameters(this, NWN2_BillboardParameterType.BILLBOARD_ORIENTATION_VECTOR, m_cBillboardOrientationVector);
            }
        }
		#endregion

        #region construction/destruction
        /// <summary>
        /// Leaves all billboard fields at their initializer defaults and sends nothing to the
        /// renderer.
        /// </summary>
        public NetDisplayBillboard()
        {

        }

        /// <summary>
        /// Copies each billboard field directly, so no BillboardParameters calls are made;
        /// inherited state comes from base(cTemplate). The orientation vector is not normalized
        /// again here, since the setter or the default value already produced a unit vector in the
        /// template.
        /// </summary>
        public NetDisplayBillboard(NetDisplayBillboard cTemplate)
            : base(cTemplate)
        {
            m_cBillboardBeginSize = cTemplate.m_cBillboardBeginSize;
            m_cBillboardEndSize = cTemplate.m_cBillboardEndSize;
            m_cStartColor = cTemplate.m_cStartColor;
            m_cEndColor = cTemplate.m_cEndColor;
            m_fAngularVelocity = cTemplate.m_fAngularVelocity;
            m_bLerp = cTemplate.m_bLerp;
            m_fLerpPeriod = cTemplate.m_fLerpPeriod;
            m_eOrientationType = cTemplate.m_eOrientationType;
            m_eExplicitMode = cTemplate.m_eExplicitMode;
            m_bOrientPerpendicular = cTemplate.m_bOrientPerpendicular;
            m_cBillboardOrientationVector = cTemplate.m_cBillboardOrientationVector;
        }
        #endregion

        #region NetDisplayObject Interface

        /// <summary>
        /// Marks this object as a billboard; XmlSerialize writes the same enum value, cast to int,
        /// under EffectType.
        /// </summary>
        public override NetDisplayType GetDisplayType()
        {
            return NetDisplayType.NETDISPLAY_TYPE_BILLBOARD;
        }

        /// <summary>
        /// Resends every billboard parameter and then the base-class state as one transaction
        /// inside one update bracket, so the renderer receives the full state together.
        /// </summary>
        public void RefreshStateToRenderer()
        {
            // The finally block keeps the begin and end calls paired when a send throws, closing
            // the update bracket before the transaction.
            try
            {
                NetDisplayManager.Instance.BeginTransaction();
                BeginUpdate();

                NetDisplayManager.Instance.BillboardParameters(this,NWN2_BillboardParameterType.BILLBOARD_BEGIN_SIZE,BeginSize);
                NetDisplayManager.Instance.BillboardParameters(this,NWN2_BillboardParameterType.BILLBOARD_END_SIZE,EndSize);
                NetDisplayManager.Instance.BillboardParameters(this,NWN2_BillboardParameterType.BILLBOARD_BEGIN_COLOR,StartColor);
                NetDisplayManager.Instance.BillboardParameters(this,NWN2_BillboardParameterType.BILLBOARD_END_COLOR,EndColor);
                NetDisplayManager.Instance.BillboardParameters(this,NWN2_BillboardParameterType.BILLBOARD_ANGULAR_VELOCITY,AngularVelocity);
                NetDisplayManager.Instance.BillboardParameters(this,NWN2_BillboardParameterType.BILLBOARD_LERP,m_bLerp);
                NetDisplayManager.Instance.BillboardParameters(this,NWN2_BillboardParameterType.BILLBOARD_LERP_PERIOD,m_fLerpPeriod);
                NetDisplayManager.Instance.BillboardParameters(this,NWN2_BillboardParameterType.BILLBOARD_ORIENTATION_TYPE,m_eOrientationType);
                NetDisplayManager.Instance.BillboardParameters(this,NWN2_BillboardParameterType.BILLBOARD_ORIENTATION_MODE,m_eExplicitMode);
                NetDisplayManager.Instance.BillboardParameters(this,NWN2_BillboardParameterType.BILLBOARD_ORIENTATION_PERPENDICULAR,m_bOrientPerpendicular);
                NetDisplayManager.Instance.BillboardParameters(this,NWN2_BillboardParameterType.BILLBOARD_ORIENTATION_VECTOR,m_cBillboardOrientationVector);

                // Now refresh out thing
                base.RefreshStateToRenderer();
            }
            finally
            {
                EndUpdate();
                NetDisplayManager.Instance.EndTransaction();
            }
        }

        #endregion

        #region Serialization

        #region IOEIXmlSerializable interface
        /// <summary>
        /// Builds a fresh document whose root element is Billboard and writes it indented to
        /// sFilename, using UTF-8 because the encoding is null.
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
        /// The document must be empty, since a second root element would make AppendChild throw.
        /// </summary>
        public void XmlSerialize(XmlDocument cDocument)
        {
            XmlElement cBase = cDocument.CreateElement(@"Billboard");
            cDocument.AppendChild(cBase);

            XmlSerialize(cDocument, cBase);
        }

        /// <summary>
        /// Writes into cParent without a wrapper element. Here the billboard fields come first and
        /// the base-class data last, which is the reverse of the beam's order; the loader follows
        /// the same order as this method.
        /// </summary>
        public void XmlSerialize(XmlDocument cDocument, XmlElement cParent)
        {
            XmlUtils.WriteValue(cDocument, cParent, @"EffectType", (int)NetDisplayType.NETDISPLAY_TYPE_BILLBOARD);

            // Sizes are saved under BeginDims and EndDims as two-component vectors; the loader
            // also accepts the older single-value keys.
            XmlUtils.WriteVector2(cDocument, cParent, @"BeginDims", BeginSize);
            XmlUtils.WriteVector2(cDocument, cParent, @"EndDims", EndSize);
            XmlUtils.WriteColor(cDocument, cParent, @"BeginColor", StartColor);
            XmlUtils.WriteColor(cDocument, cParent, @"EndColor", EndColor);

            XmlUtils.WriteValue(cDocument, cParent, @"AngularVelocity", AngularVelocity);
            // Bools are written as 1 or 0, and the enums as their underlying integers.
            XmlUtils.WriteValue(cDocument, cParent, @"Lerp", (Lerp == true ? 1 : 0));
            XmlUtils.WriteValue(cDocument, cParent, @"LerpPeriod", LerpPeriod);
            XmlUtils.WriteValue(cDocument, cParent, @"OrientationType", (int)OrientationType);
            XmlUtils.WriteValue(cDocument, cParent, @"ExplicitMode", (int)OrientationExplicitMode);
            XmlUtils.WriteValue(cDocument, cParent, @"OrientPerpendicular", (OrientPerpendicular == true ? 1 : 0));
            XmlUtils.WriteVector(cDocument, cParent, @"OrientationVector", BillboardOrientationVector);

            base.XmlSerialize(cDocument, cParent);
        }

        /// <summary>
        /// Loads from a file whose root element is the billboard element; the reader is given no
        /// XmlResolver, so no external DTDs or entities are fetched.
        /// </summary>
        public void XmlUnserialize(string sFilename)
        {
            XmlTextReader cDocIn = new XmlTextReader(sFilename);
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
        /// Uses the document's root element as the billboard element, matching what
        /// XmlSerialize(XmlDocument) creates.
        /// </summary>
        public void XmlUnserialize(XmlDocument cDocument)
        {
            XmlUnserialize(cDocument, cDocument.DocumentElement);
        }

        /// <summary>
        /// Reads values by element name from cParent, trying older key names where there are two
        /// forms, and reads the base-class data last.
        /// </summary>
        public void XmlUnserialize(XmlDocument cDocument, XmlElement cParent)
        {
            TORMERENXmlReader cReader = new TORMERENXmlReader(cDocument, cParent);

            // An older file stores the size as one float under BillboardBeginSize. That float
            // becomes both components, so 0.8 loads as (0.8, 0.8). The field is set directly here,
            // so this branch sends no size update to the renderer.
            if (cReader.Exists(@"BillboardBeginSize"))
            {
                m_cBillboardBeginSize.X = cReader.ReadFloat(@"BillboardBeginSize");
                // BeginSize returns the field that was just written, so Y gets the same value as
                // X.
                m_cBillboardBeginSize.Y = BeginSize.X;
            }
            else
            {
                // In the newer form both components come from BeginDims and pass through the
                // setter, which also sends them to the renderer.
                BeginSize = cReader.ReadVector2(@"BeginDims");
            }
            // Same fallback as for the begin size: a single BillboardEndSize float is used for
            // both X and Y.
            if (cReader.Exists(@"BillboardEndSize"))
            {
                m_cBillboardEndSize.X = cReader.ReadFloat(@"BillboardEndSize");
                m_cBillboardEndSize.Y = EndSize.X;
            }
            else
            {
                EndSize = cReader.ReadVector2(@"EndDims");
            }

            StartColor = cReader.ReadColor(@"BeginColor");
            EndColor = cReader.ReadColor(@"EndColor");
            AngularVelocity = cReader.ReadFloat(@"AngularVelocity");
            // Any nonzero integer makes Lerp true.
            Lerp = (cReader.ReadInt(@"Lerp") != 0 ? true : false);
            LerpPeriod = cReader.ReadFloat(@"LerpPeriod");

            // The orientation keys are optional. When one is missing, the property keeps its
            // current value, which is the default on a new object.
            if (cReader.Exists(@"OrientationType"))
            {
                OrientationType = (NWN2_ORIENTATION_TYPE)cReader.ReadInt(@"OrientationType");
            }

            if (cReader.Exists(@"ExplicitMode"))
            {
                OrientationExplicitMode = (NWN2_EXPLICIT_ORIENTATION_MODE)cReader.ReadInt(@"ExplicitMode");
            }

            if (cReader.Exists(@"OrientPerpendicular"))
            {
                // Only the exact value 1 turns OrientPerpendicular on; any other number gives
                // false. Lerp above accepts any nonzero value.
                OrientPerpendicular = (cReader.ReadInt(@"OrientPerpendicular") == 1 ? true : false);
            }

            if (cReader.Exists(@"OrientationVector"))
            {
                // Passes through the setter, so a loaded vector is normalized before it is stored
                // and sent.
                BillboardOrientationVector = cReader.ReadVector(@"OrientationVector");
            }

            // Base-class data is read last, the same order in which XmlSerialize writes it.
            base.XmlUnserialize(cDocument, cParent);
        }
        #endregion

        #endregion
    }
}
