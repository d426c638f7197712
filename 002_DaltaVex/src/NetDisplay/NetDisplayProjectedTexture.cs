using System;
using System.Numerics;
using System.Drawing;
using System.Xml;

using ManagedElectron;
using DaltaVex.Utils;
// ColorPanelUITypeEditor is external open source code supplied here: 
//    http://code.google.com/p/pdncolorpicker/
using Sano.PersonalProjects.ColorPicker.Controls;

namespace DaltaVex.NetDisplay
{
    /// <summary>
    /// This class contains all the information needed for a projected texture
    /// that can be sent to NWN2.
    /// </summary>
    public class NetDisplayProjectedTexture : NetDisplayObject, INetDisplayVisualEffect
    {
        /// <summary>
        /// Every public setter below stores its field and then sends that one value to the renderer
        /// through NetDisplayManager, so a property change reaches the preview immediately. Only
        /// the copy constructor writes these fields without sending anything.
        /// </summary>
        private string                  m_sTextureName       = String.Empty;   // "texture", texture name
        /// <summary>
        /// No initializer, so the projection type starts at the enum's zero value.
        /// </summary>
        private NWN2_ProjectionType     m_eProjectionType;                     // "type", the projection type
        private float                   m_fFOV               = 45;             // "fov", The field of view of the camera.
        private float                   m_fWidth             = 1.0f;           // "width", the camera's width
        private float                   m_fHeight            = 1.0f;           // "height", the camera's height
        private float                   m_fLength            = 1.0f;           // "length", the camera's length.
        /// <summary>
        /// The end values default to the same numbers as the start values, so turning Lerp on for a
        /// fresh object changes nothing until an end value is set.
        /// </summary>
        private float                   m_fFOVEnd            = 45;             // the ending field of view of the camera
        private float                   m_fWidthEnd          = 1.0f;           // the ending width
        private float                   m_fHeightEnd         = 1.0f;           // the ending height
        private float                   m_fLengthEnd         = 1.0f;           // the ending length
        private NWN2_BLEND_MODE         m_eSourceBlendMode   = NWN2_BLEND_MODE.NWN2_BLEND_SRCALPHA;    // Source blend mode for alpha blending.
        private NWN2_BLEND_MODE         m_eDestBlendMode     = NWN2_BLEND_MODE.NWN2_BLEND_INVSRCALPHA;     // Destination blend mode for alpha blending.
        private bool                    m_bLerp              = false;          // whether to lerp the start/end values over time
        private float                   m_fLerpPeriod        = 1.0f;           // the length of time over which the start/end values are lerped
        /// <summary>
        /// White packs to the ARGB int -1 (0xFFFFFFFF) when serialized.
        /// </summary>
        private System.Drawing.Color           m_cColor             = System.Drawing.Color.White;//a starting color to use to tint the texture
        private System.Drawing.Color           m_cColorEnd          = System.Drawing.Color.White; //an ending color to use to tint the texture
        private bool                    m_bGroundOnly        = true;           // Whether or not this projected texture only applies to the ground mesh.
        /// <summary>
        /// The rotation fields and the fade-in time have no initializer and start at 0.
        /// </summary>
        private float                   m_fRotationalVelocity;             // Initial rotational velocity
        private float                   m_fRotationalAcceleration;         // rotational velocity over time
        private float                   m_fInitialRotation;                // "rotation", an initial rotation to start the projected texture at, in radians

        // fade in value
        private float m_fFadeInTime;

        /// <summary>
        /// Get/Set m_sTextureName
        /// Sets the texture of the projected texture.
        /// </summary>
        public string Texture
        {
            get { return m_sTextureName; }
            set 
            { 
                m_sTextureName = value;
                // The field is assigned before the send because the value passed is read back
                // through the getter. Swapping these two lines would send the previous value.
                // Every setter in this class keeps the same order.
                NetDisplayManager.Instance.ProjectedTextureParameters(this, NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_TEXTURE, Texture);
            }
        }

        /// <summary>
        /// Get/Set m_eProjectionType
        /// Sets the ProjectionType and sends the new value to NWN2
        /// </summary>
        public NWN2_ProjectionType ProjectionType
        {
            get { return m_eProjectionType; }
            set 
            { 
                m_eProjectionType = value;
                NetDisplayManager.Instance.ProjectedTextureParameters(this, NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_PROJECTIONTYPE, ProjectionType);
            }
        }

        /// <summary>
        /// Get/Set m_fFOV
        /// Sets the field of view, and sends the new value to NWN2.
        /// </summary>
        public float FOV
        {
            get { return m_fFOV; }
            set 
            { 
                m_fFOV = value;
                NetDisplayManager.Instance.ProjectedTextureParameters(this, NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_FOV, FOV);
            }
        }

        /// <summary>
        /// Get/Set the ending FOV
        /// </summary>
        public float FOVEnd
        {
            get { return m_fFOVEnd; }
            set
            {
                m_fFOVEnd = value;
                NetDisplayManager.Instance.ProjectedTextureParameters(this, NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_FOV_END, FOVEnd);
            }
        }

        /// <summary>
        /// Sets the width, and sends the new value to NWN2.
        /// </summary>
        public float Width
        {
            get { return m_fWidth; }
            set 
            { 
                m_fWidth = value;
                NetDisplayManager.Instance.ProjectedTextureParameters(this, NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_WIDTH, Width);
            }
        }

        /// <summary>
        /// Gets/Sets the ending width, and sends the new value to NWN2.
        /// </summary>
        public float WidthEnd
        {
            get { return m_fWidthEnd; }
            set 
            { 
                m_fWidthEnd = value;
                NetDisplayManager.Instance.ProjectedTextureParameters(this, NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_WIDTH_END, WidthEnd);
            }
        }

        /// <summary>
        /// Gets/Sets the height, and sends the new value to NWN2.
        /// </summary>
        public float Height
        {
            get { return m_fHeight; }
            set
            {
                m_fHeight = value;
                NetDisplayManager.Instance.ProjectedTextureParameters(this, NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_HEIGHT, Height);
            }
        }

        /// <summary>
        /// Gets/Sets the ending height, and sends the new value to NWN2.
        /// </summary>
        public float HeightEnd
        {
            get { return m_fHeightEnd; }
            set 
            { 
                m_fHeightEnd = value;
                NetDisplayManager.Instance.ProjectedTextureParameters(this, NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_HEIGHT_END, HeightEnd);
            }
        }

        /// <summary>
        /// Gets/Sets the length, and sends the new value to NWN2.
        /// </summary>
        public float Length
        {
            get { return m_fLength; }
            set 
            { 
                m_fLength = value;
                NetDisplayManager.Instance.ProjectedTextureParameters(this, NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_LENGTH, Length);
            }
        }

        /// <summary>
        /// Gets/Sets the ending depth, and sends the new value to NWN2.
        /// </summary>
        public float LengthEnd
        {
            get { return m_fLengthEnd; }
            set 
            { 
                m_fLengthEnd = value;
                NetDisplayManager.Instance.ProjectedTextureParameters(this, NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_LENGTH_END, LengthEnd);
            }
        }

        /// <summary>
        /// Get/Set m_eSourceBlendMode
        /// Controls the source blend mode used in combination with DestBlendMode in the blend mode system.
        /// </summary>
        public NWN2_BLEND_MODE SourceBlendMode
        {
            get { return m_eSourceBlendMode; }
            set 
            { 
                m_eSourceBlendMode = value;
                NetDisplayManager.Instance.ProjectedTextureParameters(this, NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_SRC_BLEND_MODE, SourceBlendMode);
            }
        }

        /// <summary>
        /// Get/Set m_eDestBlendMode
        /// The destination blend mode to use with the blend mode system used to combine the projected texture with existing color.
        /// </summary>
        public NWN2_BLEND_MODE DestBlendMode
        {
            get { return m_eDestBlendMode; }
            set 
            { 
                m_eDestBlendMode = value;
                NetDisplayManager.Instance.ProjectedTextureParameters(this, NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_DEST_BLEND_MODE, DestBlendMode);
            }
        }

        /// <summary>
        /// Get/Set m_cColor
        /// Get and set the color to use to tint the texture
        /// </summary>
        [System.ComponentModel.Editor(typeof(Sano.PersonalProjects.ColorPicker.Controls.ColorPanelUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public System.Drawing.Color Color
        {
            get { return m_cColor; }
            set 
            { 
                m_cColor = value;
                NetDisplayManager.Instance.ProjectedTextureParameters(this, NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_COLOR, Color);
            }
        }

        /// <summary>
        /// Get/Set m_cColorEnd
        /// Get and Set the end color to use to tint the texture
        /// </summary>
        [System.ComponentModel.Editor(typeof(Sano.PersonalProjects.ColorPicker.Controls.ColorPanelUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public System.Drawing.Color ColorEnd
        {
            get { return m_cColorEnd; }
            set 
            { 
                m_cColorEnd = value;
                NetDisplayManager.Instance.ProjectedTextureParameters(this, NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_COLOR_END, ColorEnd);
            }
        }

        /// <summary>
        /// Get/Set m_RotationalVelocity
        /// Amount, in radians that the projected texture should rotate around per second.
        /// </summary>
        public float RotationalVelocity
        {
            get { return m_fRotationalVelocity; }
            set 
            { 
                // Units follow the summary: a velocity of 3.14159 turns the texture half a
                // revolution per second.
                m_fRotationalVelocity = value;
                NetDisplayManager.Instance.ProjectedTextureParameters(this, NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_ROTATION_VELOCITY, RotationalVelocity);
            }
        }

        /// <summary>
        /// Get/Set m_fRotationalAcceleration
        /// Amount, in radians that the RotationVelocity should acclerate or decelerate over time.
        /// </summary>
        public float RotationalAcceleration
        {
            get { return m_fRotationalAcceleration; }
            set 
            { 
                m_fRotationalAcceleration = value;
                NetDisplayManager.Instance.ProjectedTextureParameters(this, NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_ROTATION_ACCELERATION, RotationalAcceleration);
            }
        }

        /// <summary>
        /// Get/Set m_fInitialRotation
        /// The initial rotation, in radians, that the projected texture should start at.
        /// </summary>
        public float InitialRotation
        {
            get { return m_fInitialRotation; }
            set 
            { 
                m_fInitialRotation = value;
                NetDisplayManager.Instance.ProjectedTextureParameters(this, NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_INITIAL_ROTATION, InitialRotation);
            }
        }

        /// <summary>
        /// Get/Set m_bLerp
        /// Whether or not start/end parameters should be lerped over a given amount of time.
        /// </summary>
        public bool Lerp
        {
            get { return m_bLerp; }
            set 
            { 
                m_bLerp = value;
                NetDisplayManager.Instance.ProjectedTextureParameters(this, NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_LERP, Lerp);
            }
        }

        /// <summary>
        /// Get/Set m_fLerpPeriod
        /// The amount of time to lerp start/end parameters over
        /// </summary>
        public float LerpPeriod
        {
            get { return m_fLerpPeriod; }
            set 
            { 
                m_fLerpPeriod = value;
                NetDisplayManager.Instance.ProjectedTextureParameters(this, NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_LERP_PERIOD, LerpPeriod);
            }
        }

        /// <summary>
        /// Get/Set m_bGroundOnly
        /// Whether or not this projected texture is only effecting ground tiles that are
        /// in its frustum.
        /// </summary>
        public bool GroundOnly
        {
            get { return m_bGroundOnly; }
            set 
            { 
                m_bGroundOnly = value;
                NetDisplayManager.Instance.ProjectedTextureParameters(this, NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_GROUND_ONLY, GroundOnly);
            }
        }

        /// <summary>
        /// How long, in seconds over which the projected texture will fade to
        /// its full color.
        /// </summary>
        public float FadeInTime
        {
            get { return m_fFadeInTime; }
            set { m_fFadeInTime = value;
            NetDisplayManager.Instance.ProjectedTextureParameters(this, NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_FADEIN_TIME, FadeInTime);
            }
        }

        
        /// <summary>
        /// Constructor
        /// </summary>
        public NetDisplayProjectedTexture()
        {
        }

        /// <summary>
        /// A copy constructor.  Copies all data from the passed in NetDisplayProjectedTexture object.
        /// </summary>
        /// <param name="cTemplate"></param>
        public NetDisplayProjectedTexture(NetDisplayProjectedTexture cTemplate)
        {
            // Fields are copied directly rather than through the setters, so building a copy sends
            // nothing to the renderer; call RefreshStateToRenderer to push the copy's state. Only
            // fields declared in this class are copied, and base NetDisplayObject state comes from
            // its parameterless constructor.
            m_sTextureName = cTemplate.m_sTextureName;

            m_eProjectionType = cTemplate.m_eProjectionType;

            m_fFOV = cTemplate.m_fFOV;
            m_fWidth = cTemplate.m_fWidth;
            m_fHeight = cTemplate.m_fHeight;
            m_fLength = cTemplate.m_fLength;
            m_fFOVEnd = cTemplate.m_fFOVEnd;
            m_fWidthEnd = cTemplate.m_fWidthEnd;
            m_fHeightEnd = cTemplate.m_fHeightEnd;
            m_fLengthEnd = cTemplate.m_fLengthEnd;

            m_eSourceBlendMode = cTemplate.m_eSourceBlendMode;
            m_eDestBlendMode = cTemplate.m_eDestBlendMode;
            
            m_bLerp        = cTemplate.m_bLerp;
            m_fLerpPeriod  = cTemplate.m_fLerpPeriod;

            m_cColor    = cTemplate.m_cColor;
            m_cColorEnd = cTemplate.m_cColorEnd;

            m_bGroundOnly = cTemplate.m_bGroundOnly;

            m_fInitialRotation        = cTemplate.m_fInitialRotation;
            m_fRotationalVelocity     = cTemplate.m_fRotationalVelocity;
            m_fRotationalAcceleration = cTemplate.m_fRotationalAcceleration;

            m_fFadeInTime = cTemplate.m_fFadeInTime;
        }

        /// <summary>
        /// Get the type of NetDisplayObject this class represents.
        /// </summary>
        /// <returns>The enumerated type</returns>
        public override NetDisplayType GetDisplayType()
        {
            return NetDisplayType.NETDISPLAY_TYPE_PROJECTED_TEXTURE;
        }

        /// <summary>
        /// Sends all the current state of the object to the renderer.
        /// </summary>
        public void RefreshStateToRenderer()
        {
            // EndTransaction sits in finally, so a send that throws part way still ends the
            // transaction begun here.
            try
            {
                // Send all the parameters within a single transaction.
                NetDisplayManager.Instance.BeginTransaction();

                // The true/false pair on DELAY_TEXTURE_CREATE brackets every other parameter. Keep
                // any new send between the two so the whole state arrives inside the bracket.
                NetDisplayManager.Instance.ProjectedTextureParameters(this,
                    NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_DELAY_TEXTURE_CREATE, true);

                // This list must name every sent property. A new property has to be added here, in
                // the copy constructor, and in both XmlSerialize and XmlUnserialize.
                NetDisplayManager.Instance.ProjectedTextureParameters(this,
                    NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_TEXTURE, Texture);

                NetDisplayManager.Instance.ProjectedTextureParameters(this,
                    NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_PROJECTIONTYPE, ProjectionType);

                NetDisplayManager.Instance.ProjectedTextureParameters(this,
                    NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_FOV, FOV);

                NetDisplayManager.Instance.ProjectedTextureParameters(this,
                    NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_WIDTH, Width);

                NetDisplayManager.Instance.ProjectedTextureParameters(this,
                    NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_HEIGHT, Height);

                NetDisplayManager.Instance.ProjectedTextureParameters(this,
                    NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_LENGTH, Length);

                NetDisplayManager.Instance.ProjectedTextureParameters(this,
                    NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_FOV_END, FOVEnd);

                NetDisplayManager.Instance.ProjectedTextureParameters(this,
                    NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_WIDTH_END, WidthEnd);

                NetDisplayManager.Instance.ProjectedTextureParameters(this,
                    NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_HEIGHT_END, HeightEnd);

                NetDisplayManager.Instance.ProjectedTextureParameters(this,
                    NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_LENGTH_END, LengthEnd);

                NetDisplayManager.Instance.ProjectedTextureParameters(this,
                    NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_SRC_BLEND_MODE, SourceBlendMode);

                NetDisplayManager.Instance.ProjectedTextureParameters(this,
                    NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_DEST_BLEND_MODE, DestBlendMode);

                NetDisplayManager.Instance.ProjectedTextureParameters(this, 
                    NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_LERP, Lerp);

                NetDisplayManager.Instance.ProjectedTextureParameters(this,
                    NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_LERP_PERIOD, LerpPeriod);

                NetDisplayManager.Instance.ProjectedTextureParameters(this,
                    NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_COLOR, Color);

                NetDisplayManager.Instance.ProjectedTextureParameters(this,
                    NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_COLOR_END, ColorEnd);

                NetDisplayManager.Instance.ProjectedTextureParameters(this,
                    NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_GROUND_ONLY, GroundOnly);

                NetDisplayManager.Instance.ProjectedTextureParameters(this,
                    NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_INITIAL_ROTATION, InitialRotation);

                NetDisplayManager.Instance.ProjectedTextureParameters(this,
                    NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_ROTATION_VELOCITY, RotationalVelocity);

                NetDisplayManager.Instance.ProjectedTextureParameters(this,
                    NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_ROTATION_ACCELERATION, RotationalAcceleration);

                NetDisplayManager.Instance.ProjectedTextureParameters(this,
                    NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_FADEIN_TIME, FadeInTime);

                NetDisplayManager.Instance.ProjectedTextureParameters(this,
                   NWN2_ProjectedTextureParameterType.NWN2_PROJECTION_DELAY_TEXTURE_CREATE, false);
            }
            finally
            {
                NetDisplayManager.Instance.EndTransaction();
            }
        }

        /// <summary>
        /// Xml serializes the parameters of the projected texture.
        /// </summary>
        /// <param name="sFilename"></param>
        public void XmlSerialize(string sFilename)
        {
            // Writes a new document holding only this effect. XmlTextWriter creates or overwrites
            // the file, and a null encoding makes it write UTF-8.
            XmlDocument pcDoc = new XmlDocument();

            XmlSerialize(pcDoc);

            XmlTextWriter pcWriter = new XmlTextWriter(sFilename, null);
            pcWriter.Formatting = Formatting.Indented;
            pcDoc.Save(pcWriter);
            pcWriter.Close();
        }

        /// <summary>
        /// Xml serializes the parameters of the projected texture.
        /// </summary>
        /// <param name="cDocument"></param>
        public void XmlSerialize(XmlDocument cDocument)
        {
            XmlElement pcEffect = cDocument.CreateElement("ProjectedTexture");
            // An XmlDocument accepts only one root element, so this throws
            // InvalidOperationException when cDocument already has one. Pass an empty document.
            cDocument.AppendChild(pcEffect);

            XmlSerialize(cDocument, pcEffect);
        }

        /// <summary>
        /// Xml serializes the parameters of the projected texture.
        /// </summary>
        /// <param name="cDocument"></param>
        /// <param name="cParent"></param>
        public void XmlSerialize(XmlDocument cDocument, XmlElement cParent)
        {
            // XmlUnserialize never reads EffectType back, so this value is not checked when
            // loading through this class.
            XmlUtils.WriteValue(cDocument, cParent, "EffectType", 6);
            XmlUtils.WriteValue(cDocument, cParent, "Texture", Texture);
            // Enums are stored as their integer values, so renumbering NWN2_ProjectionType or
            // NWN2_BLEND_MODE changes the meaning of files already saved.
            XmlUtils.WriteValue(cDocument, cParent, "ProjectionType", (int)ProjectionType);
            XmlUtils.WriteValue(cDocument, cParent, "FOV", FOV);
            XmlUtils.WriteValue(cDocument, cParent, "Width", Width);
            XmlUtils.WriteValue(cDocument, cParent, "Height", Height);
            XmlUtils.WriteValue(cDocument, cParent, "Length", Length);
            XmlUtils.WriteValue(cDocument, cParent, "FOVEnd", FOVEnd);
            XmlUtils.WriteValue(cDocument, cParent, "WidthEnd", WidthEnd);
            XmlUtils.WriteValue(cDocument, cParent, "HeightEnd", HeightEnd);
            XmlUtils.WriteValue(cDocument, cParent, "LengthEnd", LengthEnd);
            XmlUtils.WriteValue(cDocument, cParent, "SourceBlend", (int)SourceBlendMode);
            XmlUtils.WriteValue(cDocument, cParent, "DestBlend", (int)DestBlendMode);
            // Booleans are written as 1 or 0, and loading treats any nonzero value as true.
            XmlUtils.WriteValue(cDocument, cParent, "Lerp", ((Lerp == true) ? 1 : 0));
            XmlUtils.WriteValue(cDocument, cParent, "LerpPeriod", LerpPeriod);
            // ToArgb packs alpha, red, green and blue into one int; White, for example, becomes
            // -1. FromArgb on load restores the same channels but not the color's name, so a
            // loaded White no longer equals Color.White under Color.Equals.
            XmlUtils.WriteValue(cDocument, cParent, "Color", Color.ToArgb());
            XmlUtils.WriteValue(cDocument, cParent, "ColorEnd", ColorEnd.ToArgb());
            XmlUtils.WriteValue(cDocument, cParent, "GroundOnly", ((GroundOnly == true) ? 1 : 0));

            // Element names are the file format and must match XmlUnserialize exactly.
            // "RotationInitial" is not the property name.
            XmlUtils.WriteValue(cDocument, cParent, "RotationInitial", InitialRotation);
            XmlUtils.WriteValue(cDocument, cParent, "RotationalVelocity", RotationalVelocity);
            XmlUtils.WriteValue(cDocument, cParent, "RotationalAcceleration", RotationalAcceleration);
            XmlUtils.WriteValue(cDocument, cParent, "FadeInTime", FadeInTime);
        }

        /// <summary>
        /// XmlUnserializes the parameters of a projected texture.
        /// </summary>
        /// <param name="sFilename">filename of the source file</param>
        public void XmlUnserialize(string sFilename)
        {
            XmlTextReader pcReader = new XmlTextReader(sFilename);
            // With no resolver, external DTDs and entities referenced by the file are not fetched
            // while loading.
            pcReader.XmlResolver = null;
            XmlDocument pcDocument = new XmlDocument();
            pcDocument.Load(pcReader);

            XmlUnserialize(pcDocument);

            // The document is fully loaded by this point, so closing the reader does not affect
            // the values already applied.
            pcReader.Close();
        }

        /// <summary>
        /// XmlUnserializes the parameters of a projected texture.
        /// </summary>
        /// <param name="cStream">stream holding the source data</param>
        public void XmlUnserialize(System.IO.Stream cStream)
        {
            XmlTextReader pcReader = new XmlTextReader(cStream);
            pcReader.XmlResolver = null;
            XmlDocument pcDocument = new XmlDocument();
            pcDocument.Load(pcReader);

            XmlUnserialize(pcDocument);

            // Closing an XmlTextReader built on a stream also closes that stream, so the caller
            // cannot read cStream again.
            pcReader.Close();
        }

        /// <summary>
        /// XmlUnserializes the parameters of a projected texture.
        /// </summary>
        /// <param name="cDocument"></param>
        public void XmlUnserialize(XmlDocument cDocument)
        {
            // DocumentElement is the root element. For a file from XmlSerialize(string), that is
            // the ProjectedTexture element the values were written under.
            XmlUnserialize(cDocument, cDocument.DocumentElement);
        }

        /// <summary>
        /// XmlUnserializes the parameters of a projected texture.
        /// </summary>
        /// <param name="cDocument"></param>
        /// <param name="cParent"></param>
        public void XmlUnserialize(XmlDocument cDocument, XmlElement cParent)
        {
            TORMERENXmlReader pcReader = new TORMERENXmlReader(cDocument, cParent);

            // Each assignment goes through its setter, so loading sends between 15 and 21 separate
            // updates to the renderer, not grouped into a transaction here.
            Texture               = pcReader.ReadString("Texture");
            // Casting an int to an enum never fails in C#, so an unknown number in the file
            // becomes an unnamed enum value and is still sent.
            ProjectionType        = (NWN2_ProjectionType)pcReader.ReadInt("ProjectionType");
            FOV                   = pcReader.ReadFloat("FOV");
            Width                 = pcReader.ReadFloat("Width");
            Height                = pcReader.ReadFloat("Height");
            Length                = pcReader.ReadFloat("Length");
            FOVEnd                = pcReader.ReadFloat("FOVEnd");
            WidthEnd              = pcReader.ReadFloat("WidthEnd");
            HeightEnd             = pcReader.ReadFloat("HeightEnd");
            LengthEnd             = pcReader.ReadFloat("LengthEnd");
            SourceBlendMode       = (NWN2_BLEND_MODE)pcReader.ReadInt("SourceBlend");
            DestBlendMode         = (NWN2_BLEND_MODE)pcReader.ReadInt("DestBlend");
            Lerp                  = (pcReader.ReadInt("Lerp") != 0);
            LerpPeriod            = (float)pcReader.ReadFloat("LerpPeriod");
            GroundOnly            = (pcReader.ReadInt("GroundOnly") != 0);

            // These five elements are optional. When one is missing, its property keeps the value
            // it already had and nothing is sent for it, so loading into a reused object can carry
            // over earlier color or rotation settings.
            if (pcReader.Exists("Color"))
            {
                Color    = System.Drawing.Color.FromArgb(pcReader.ReadInt("Color"));
            }
            if (pcReader.Exists("ColorEnd"))
            {
                ColorEnd = System.Drawing.Color.FromArgb(pcReader.ReadInt("ColorEnd"));
            }

            if (pcReader.Exists("RotationInitial"))
            {
                InitialRotation        = pcReader.ReadFloat("RotationInitial");
            }
            if (pcReader.Exists("RotationalVelocity"))
            {
                RotationalVelocity     = pcReader.ReadFloat("RotationalVelocity");
            }
            if (pcReader.Exists("RotationalAcceleration"))
            {
                RotationalAcceleration = pcReader.ReadFloat("RotationalAcceleration");
            }
            FadeInTime = pcReader.ReadFloat("FadeInTime");
        }
    }
}
