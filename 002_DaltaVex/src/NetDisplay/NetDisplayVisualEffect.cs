/*
 * Holds the blend, texture and frame-buffer settings shared by visual effects, and mirrors each
 * change to the renderer. Every property setter stores its value in a field and then sends it to
 * NetDisplayManager.Instance.VisualEffectParameters, tagged with a parameter type.
 * RefreshStateToRenderer resends the whole set. A CUBE texture type is only passed on when the
 * texture's DDS header really describes a cube map; otherwise the renderer is told DDS.
 * XmlSerialize and XmlUnserialize save and restore the same values, and restoring goes through the
 * setters, so each loaded value also reaches the renderer.
 */
using System;
using System.Xml;
using System.IO;
using System.ComponentModel;
using System.Drawing.Design;
using ManagedElectron;
using DaltaVex.UI;
using DaltaVex.IO;
using DaltaVex.Utils;
using OEILocalization;

namespace DaltaVex.NetDisplay
{
    /// <summary>
    /// Implements the common interface for Lightning and ParticleSystem.
    /// </summary>

    public abstract class NetDisplayVisualEffect : NetDisplayObject, INetDisplayVisualEffect
    {
        #region Create Property Variables

        /// <summary>
        /// These defaults give ordinary alpha blending: the effect's colour weighted by its alpha,
        /// drawn over the background weighted by one minus that alpha.
        /// </summary>
        private NWN2_BLEND_MODE m_eSourceBlend = NWN2_BLEND_MODE.SRC_ALPHA;
        private NWN2_BLEND_MODE m_eDestBlend = NWN2_BLEND_MODE.INV_SRC_ALPHA;
        /// <summary>
        /// Starts at the enum's zero value until a setter, the copy constructor or XmlUnserialize
        /// assigns it.
        /// </summary>
        private NWN2_TEXTURE_TYPE m_eTextureType;
        /// <summary>
        /// Holds a bare file name with its extension, because the Texture setter strips any
        /// directory.
        /// </summary>
        private string m_sTexture = "fire1.dds";
        private float m_fTextureAnimationSpeed = 1f;
        private bool m_bFrameBufferEffect;
        /// <summary>
        /// The setter keeps this between 0 and 1. The field initializer and the copy constructor
        /// write it directly, without that clamp.
        /// </summary>
        private float m_fFrameBufferPixelDisplacement = 0.1f;

        #endregion
        #region Public Properties

        [OEICategory(typeof(DaltaVexResourceDummy), "Blend")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLightningSourceBlend")]
        public NWN2_BLEND_MODE SourceBlend
        {
            get { return m_eSourceBlend; }
            set
            {
                m_eSourceBlend = value;
                NetDisplayManager.Instance.VisualEffectParameters(this, NWN2_VisualEffectParameterType.SrcBlendMode, new object[] { SourceBlend });
            }
        }
        [OEICategory(typeof(DaltaVexResourceDummy), "Blend")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLightningDestinationBlend")]
        public NWN2_BLEND_MODE DestinationBlend
        {
            get { return m_eDestBlend; }
            set
            {
                m_eDestBlend = value;
                NetDisplayManager.Instance.VisualEffectParameters(this, NWN2_VisualEffectParameterType.DestBlendMode, new object[] { DestinationBlend });
            }
        }


        [Editor(typeof(TextureFileNameEditor), typeof(UITypeEditor))]
        [OEICategory(typeof(DaltaVexResourceDummy), "Appearance")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLightningTexture")]
        public string Texture
        {
            get { return m_sTexture; }
            set
            {
                // Only the file name part is kept, so "C:\fx\fire2.dds" is stored as "fire2.dds".
                m_sTexture = Path.GetFileName(value);

                // This is computed after the new name is stored, because the cube-map check reads
                // m_sTexture.
                NWN2_TEXTURE_TYPE eRendererTextureType = RendererTextureType();

                // When the chosen type is CUBE but the new file is not a real cube map, the type
                // is downgraded to DDS before the texture is sent. When the file is a cube map,
                // CUBE is sent after the texture. For any other chosen type, no type message is
                // sent here.
                if ((TextureType == NWN2_TEXTURE_TYPE.CUBE) &
                    (eRendererTextureType != NWN2_TEXTURE_TYPE.CUBE))
                {
                    NetDisplayManager.Instance.VisualEffectParameters(this, NWN2_VisualEffectParameterType.Type, new object[] { eRendererTextureType });
                }

                NetDisplayManager.Instance.VisualEffectParameters(this, NWN2_VisualEffectParameterType.Texture, new object[] { Texture });

                if (eRendererTextureType == NWN2_TEXTURE_TYPE.CUBE)
                {
                    NetDisplayManager.Instance.VisualEffectParameters(this, NWN2_VisualEffectParameterType.Type, new object[] { eRendererTextureType });
                }
            }
        }

        [OEICategory(typeof(DaltaVexResourceDummy), "Appearance")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLightningTextureType")]
        public NWN2_TEXTURE_TYPE TextureType
        {
            get { return m_eTextureType; }
            set
            {
                m_eTextureType = value;
                // Changing the type resends the effective type, then the texture, then the
                // animation speed.
                NetDisplayManager.Instance.VisualEffectParameters(this, NWN2_VisualEffectParameterType.Type, new object[] { RendererTextureType() });
                NetDisplayManager.Instance.VisualEffectParameters(this, NWN2_VisualEffectParameterType.Texture, new object[] { Texture });
                NetDisplayManager.Instance.VisualEffectParameters(this, NWN2_VisualEffectParameterType.TextureSpeed, new object[] { TextureAnimationSpeed });
            }
        }

        [OEICategory(typeof(DaltaVexResourceDummy), "Appearance")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLightningTextureAnimationSpeed")]
        public float TextureAnimationSpeed
        {
            get { return m_fTextureAnimationSpeed; }
            set
            {
                m_fTextureAnimationSpeed = value;
                NetDisplayManager.Instance.VisualEffectParameters(this, NWN2_VisualEffectParameterType.TextureSpeed, new object[] { TextureAnimationSpeed });
            }
        }
        [OEICategory(typeof(DaltaVexResourceDummy), "Appearance")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLightningFrameBufferEffect")]
        public bool FrameBufferEffect
        {
            get { return m_bFrameBufferEffect; }
            set
            {
                m_bFrameBufferEffect = value;
                NetDisplayManager.Instance.VisualEffectParameters(this, NWN2_VisualEffectParameterType.FrameBufferEffect, new object[] { FrameBufferEffect });
            }
        }

        [OEICategory(typeof(DaltaVexResourceDummy), "Appearance")]
        [OEIDescription(typeof(DaltaVexResourceDummy), "NetDisplayLightningFrameBufferPixelDisplacement")]
        public float FrameBufferPixelDisplacement
        {
            get { return m_fFrameBufferPixelDisplacement; }
            set 
            {
                // The value is clamped to the range 0 to 1, so 1.5 is stored as 1 and -0.2 is
                // stored as 0.
                m_fFrameBufferPixelDisplacement = Math.Max(Math.Min(value, 1f), 0f);
                NetDisplayManager.Instance.VisualEffectParameters(this, NWN2_VisualEffectParameterType.FrameBufferDisplacement, new object[] { FrameBufferPixelDisplacement });
            }
        }

        #endregion
        #region Constructors
        public NetDisplayVisualEffect()
        {
        }
        /// <summary>
        /// Fields are copied directly, bypassing the setters, so nothing is sent to the renderer
        /// here. RefreshStateToRenderer pushes the full set. A null template throws.
        /// </summary>
        public NetDisplayVisualEffect(NetDisplayVisualEffect cTemplate)
        {
            m_sTexture = cTemplate.m_sTexture;
            m_eSourceBlend = cTemplate.m_eSourceBlend;
            m_eDestBlend = cTemplate.m_eDestBlend;
            m_eTextureType = cTemplate.m_eTextureType;
            m_fTextureAnimationSpeed = cTemplate.m_fTextureAnimationSpeed;
            m_bFrameBufferEffect = cTemplate.m_bFrameBufferEffect;
            m_fFrameBufferPixelDisplacement = cTemplate.m_fFrameBufferPixelDisplacement;
        }
        #endregion

        #region INetDisplayVisualEffect Members



        /// <summary>
        /// EndUpdate sends the same BeginUpdate parameter type with false, so the two calls bracket
        /// a group of parameter changes.
        /// </summary>
        public void BeginUpdate()
        {
            NetDisplayManager.Instance.VisualEffectParameters(this, NWN2_VisualEffectParameterType.BeginUpdate, new object[] { true });
        }

        public void EndUpdate()
        {
            NetDisplayManager.Instance.VisualEffectParameters(this, NWN2_VisualEffectParameterType.BeginUpdate, new object[] { false });
        }

        /// <summary>
        /// Sends all seven settings. The type goes through RendererTextureType, so a CUBE setting
        /// on a texture that is not a cube map is sent as DDS.
        /// </summary>
        public void RefreshStateToRenderer()
        {
            NetDisplayManager.Instance.VisualEffectParameters(this, NWN2_VisualEffectParameterType.SrcBlendMode, new object[] { SourceBlend });
            NetDisplayManager.Instance.VisualEffectParameters(this, NWN2_VisualEffectParameterType.DestBlendMode, new object[] { DestinationBlend });
            NetDisplayManager.Instance.VisualEffectParameters(this, NWN2_VisualEffectParameterType.Texture, new object[] { Texture });
            NetDisplayManager.Instance.VisualEffectParameters(this, NWN2_VisualEffectParameterType.Type, new object[] { RendererTextureType() });
            NetDisplayManager.Instance.VisualEffectParameters(this, NWN2_VisualEffectParameterType.TextureSpeed, new object[] { TextureAnimationSpeed });
            NetDisplayManager.Instance.VisualEffectParameters(this, NWN2_VisualEffectParameterType.FrameBufferEffect, new object[] { FrameBufferEffect });
            NetDisplayManager.Instance.VisualEffectParameters(this, NWN2_VisualEffectParameterType.FrameBufferDisplacement, new object[] { FrameBufferPixelDisplacement });
        }

        /// <summary>
        /// For example, a TextureType of CUBE with the texture "fire1.dds", whose header is not a
        /// cube map, returns DDS. Every type other than CUBE is returned unchanged.
        /// </summary>
        private NWN2_TEXTURE_TYPE RendererTextureType()
        {
            //
            // A texture flagged as cube by name alone may not actually hold cube map contents,
            //   so the renderer is told it's a non-cube texture unless the file really is a cube map.
            //
            
            if ((TextureType == NWN2_TEXTURE_TYPE.CUBE) &&
                !IsCubeMapTexture(m_sTexture))
            {
                return NWN2_TEXTURE_TYPE.DDS;
            }

            return TextureType;
        }

        /// <summary>
        /// The lookup uses the name without its extension and always asks for a DDS resource, so
        /// "sky.tga" is checked as the DDS resource "sky".
        /// </summary>
        private static bool IsCubeMapTexture(string sTexture)
        {
            OEIResRef cResRef = new OEIResRef(Path.GetFileNameWithoutExtension(sTexture));
            IResourceEntry cEntry = ResourceManager.Instance.GetEntry(cResRef, ObleLorTypes.GetResourceType("DDS"));

            //quick bail for missing entries
            if (cEntry is MissingResourceEntry)
            {
                // A missing resource counts as not being a cube map, and no release is needed
                // because the try block is never entered.
                return false;
            }

            try
            {
                using (var stream = cEntry.GetStream(false))
                {
                    // At most the first 148 bytes are read. The count actually read is passed on,
                    // so a shorter file or a null stream (count 0) gives IsCubeMap fewer bytes to
                    // judge.
                    byte[] bufDds = new byte[148];
                    int nRead = stream?.Read(bufDds, 0, bufDds.Length) ?? 0;
                    return CubeMapHeader.IsCubeMap(bufDds, nRead);
                }
            }
            finally
            {
                // The entry is released in finally, so it is released even when reading the stream
                // throws.
                cEntry.Release();
            }
        }
        #endregion

        #region INetDisplayObject Members

        /// <summary>
        /// Enums are written as their integer values, the flag as 1 or 0, and the texture with its
        /// extension.
        /// </summary>
        public void XmlSerialize(XmlDocument cDocument, XmlElement cParent)
        {
            // Serialize our contents.
            XmlUtils.WriteValue(cDocument, cParent, "Texture", Texture);
            XmlUtils.WriteValue(cDocument, cParent, "SourceBlend", (int)SourceBlend);
            XmlUtils.WriteValue(cDocument, cParent, "DestBlend", (int)DestinationBlend);
            XmlUtils.WriteValue(cDocument, cParent, "TextureType", (int)TextureType);
            XmlUtils.WriteValue(cDocument, cParent, "AnimatedTextureSpeed", TextureAnimationSpeed);
            XmlUtils.WriteValue(cDocument, cParent, "RequiresFrameBuffer", FrameBufferEffect ? 1 : 0);
            XmlUtils.WriteValue(cDocument, cParent, "FrameBufferPixelDisplacement", FrameBufferPixelDisplacement);
        }

        public void XmlUnserialize(XmlDocument cDocument, XmlElement cParent)
        {
            TORMERENXmlReader cXml = new TORMERENXmlReader(cDocument, cParent);

            // The texture name is read first. ".dds" is appended when a DDS resource exists under
            // that name, otherwise ".tga" when a TGA resource exists. If neither exists, the name
            // is left unchanged.
            string texture = cXml.ReadString("Texture");

            // try to find the texture as a DDS, then as a TGA
            if (ResourceManager.Instance.Exists(texture, ObleLorTypes.GetResourceType("DDS")))
            {
                texture += ".dds";
            }
            else if (ResourceManager.Instance.Exists(texture, ObleLorTypes.GetResourceType(".tga")))
            {
                texture += ".tga";
            }
            // Assigning through the setter notifies the renderer. At this point the cube check
            // still uses the type held before loading, and TextureType is applied later.
            Texture = texture;

            // Each remaining key is optional, and an absent key leaves the current value in place.
            // Present values go through their setters, so each is sent to the renderer in turn.
            if (cXml.Exists("SourceBlend"))
                SourceBlend = (NWN2_BLEND_MODE)cXml.ReadInt("SourceBlend");

            if (cXml.Exists("DestBlend"))
                DestinationBlend = (NWN2_BLEND_MODE)cXml.ReadInt("DestBlend");

            if (cXml.Exists("TextureType"))
                TextureType = (NWN2_TEXTURE_TYPE)cXml.ReadInt("TextureType");

            if (cXml.Exists("AnimatedTextureSpeed"))
                TextureAnimationSpeed = cXml.ReadFloat("AnimatedTextureSpeed");

            if (cXml.Exists("RequiresFrameBuffer"))
                FrameBufferEffect = cXml.ReadInt("RequiresFrameBuffer") != 0;

            if (cXml.Exists("FrameBufferPixelDisplacement"))
                FrameBufferPixelDisplacement = cXml.ReadFloat("FrameBufferPixelDisplacement", 0.1f);

        }

        #endregion
    }
}
