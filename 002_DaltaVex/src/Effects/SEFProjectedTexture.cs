/*
 * Projects a texture into the display scene as a special-effect event. It keeps an editor-side
 * copy of every setting and, while active, a live NetDisplayProjectedTexture mirror. Activate
 * creates that mirror, registers it with the scene and the NetDisplayManager, copies all settings
 * into it while updates are suspended, and then orients it. After that, most property setters
 * forward each new value for as long as the mirror exists. Deactivate unregisters and drops the
 * mirror, position changes of this event or its parent move it, and XmlSerialize and
 * XmlUnserialize store and restore the settings as named values.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.ComponentModel;
using System.Numerics;
using System.Drawing.Design;
using System.Drawing;
using System.Collections.Generic;
using Sano.PersonalProjects.ColorPicker.Controls;
using DaltaVex.IO;
using DaltaVex.UI;
using DaltaVex.Utils;
using DaltaVex.NetDisplay;
using DaltaVex.TORMERENMath;
using ManagedElectron;
using NWN2_GameModelEnums;
using OEILocalization;

namespace DaltaVex.Effects
{
    /// <summary>
    /// Serializable through the base SEFEvent, but the live display object is marked NonSerialized,
    /// so a deserialized instance starts inactive until Activate runs.
    /// </summary>
    [Serializable]
    public class SEFProjectedTexture : SEFEvent
    {
        /// <summary>
        /// Points straight down the negative Z axis. SynchronizeOrientation falls back to it
        /// whenever Orientation is the zero vector.
        /// </summary>
        private static readonly Vector3 DefaultOrientation = new Vector3(0, 0, -1);

        /// <summary>
        /// Only a bare file name is ever stored here, because the Texture setter strips any
        /// directory part.
        /// </summary>
        private String m_sTextureName = "fx_move_ring.dds";

        /// <summary>
        /// Both FOV fields are kept in radians, and the FOV and FOVEnd properties convert them to
        /// degrees. The default PI/4 shows up as 45 in the editor.
        /// </summary>
        private float m_fFOV = (float)Math.PI / 4;
        private float m_fFOVEnd = (float)Math.PI / 4;

        /// <summary>
        /// Width, height and length each have a start value and an End value. This class stores and
        /// forwards both, but blends between them nowhere in its own code.
        /// </summary>
        private float m_fWidth = 1.0f;
        private float m_fWidthEnd = 1.0f;

        private float m_fHeight = 1.0f;
        private float m_fHeightEnd = 1.0f;

        private float m_fLength = 5.0f;
        private float m_fLengthEnd = 5.0f;

        /// <summary>
        /// Null whenever the event is inactive. Every forwarding setter, HandlePositionChanged and
        /// SynchronizeOrientation test it before touching the display.
        /// </summary>
        [NonSerialized]
        private NetDisplayProjectedTexture m_cProjectedTexture = null;

        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value until set or loaded.
        /// </summary>
        private NWN2_ProjectionType m_eProjectionType;

        /// <summary>
        /// Kept as Vector3Ser and converted to and from Vector3 implicitly by the Orientation
        /// property. It may hold the zero vector, which means the default downward direction.
        /// </summary>
        private Vector3Ser m_cOrientation = SEFProjectedTexture.DefaultOrientation;

        /// <summary>
        /// The default ONE/ONE pair is what the Blending property reports as Additive.
        /// </summary>
        private NWN2_BLEND_MODE m_eSourceBlendMode =    NWN2_BLEND_MODE.NWN2_BLEND_MODE_ONE;
        private NWN2_BLEND_MODE m_eDestBlendMode =      NWN2_BLEND_MODE.NWN2_BLEND_MODE_ONE;

        private Color m_cColor = Color.White;
        private Color m_cColorEnd = Color.White;

        /// <summary>
        /// Lerp and LerpPeriod are only stored and forwarded here; this class does no interpolation
        /// over time.
        /// </summary>
        private bool m_bLerp = false;
        private float m_fLerpPeriod = 1.0f;

        /// <summary>
        /// Starts true and is forwarded to the mirror like the other settings. It is only read from
        /// XML when the key exists, so older files keep this default.
        /// </summary>
        private bool m_bGroundOnly = true;

        /// <summary>
        /// Rotation settings are plain numbers passed to the mirror. No angle unit conversion is
        /// applied, unlike FOV.
        /// </summary>
        private float m_fRotationalVelocity = 0;
        private float m_fRotationalAcceleration = 0;

        private float m_fInitialRotation = 0;
        
        /// <summary>
        /// Unlike the other settings, it reaches the display object only during Activate, because
        /// its setter does not forward.
        /// </summary>
        private float m_fFadeInTime = 0;

        /// <summary>
        /// Only this constructor hooks the event's own PositionChanged, so moving the event itself
        /// repositions the mirror. The deserialization constructor does not add that subscription.
        /// </summary>
        public SEFProjectedTexture() : base()
        {
            this.PositionChanged += new PositionChangedHandler(HandlePositionChanged);
        }

        /// <summary>
        /// Used by runtime serialization. Field state comes from the base class handling of cInfo,
        /// and no handlers are attached here.
        /// </summary>
        public SEFProjectedTexture(SerializationInfo cInfo, StreamingContext cContext)
            : base(cInfo, cContext)
        {
        }

        /// <summary>
        /// Projected textures carry their settings inline, so this entry is hidden from the
        /// property grid, always reads as null and drops assignments.
        /// </summary>
        [ResourceEntry("PTX")]
        [Browsable(false)]
        public override IO.IResourceEntry DefinitionFile
        {
            get
            {
                // No filenames
                return null;
            }

            set
            {
                // No filenames
            }
        }

        [Browsable(false)]
        public override NWN2_GameModelEnums.NWN2_SpecialEffectType EffectType
        {
            get { return NWN2_SpecialEffectType.NWN2_SpecialEffectType_PROJECTED_TEXTURE; }
        }

        [Browsable(false)]
        public override ushort ResourceType
        {
            // The resource type is looked up from ObleLorTypes by the "PTX" key on every read.
            get { return Utils.ObleLorTypes.GetResourceType("PTX"); }
        }
        
        /// <summary>
        /// Edited through TextureFileNameEditor, but only the file name survives the setter. For
        /// example, a chosen path such as "fx\ring.dds" is stored as "ring.dds".
        /// </summary>
        [Editor(typeof(TextureFileNameEditor), typeof(UITypeEditor))]
        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Appearance")]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "Texture")]
        public string Texture
        {
            get { return m_sTextureName; }
            set
            {
                // Path.GetFileName drops every directory component, and it returns null for a null
                // value.
                m_sTextureName = System.IO.Path.GetFileName(value);

                if (m_cProjectedTexture != null)
                {
                    m_cProjectedTexture.Texture = this.Texture;
                }
            }
        }

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Appearance")]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "ProjectionType")]
        public NWN2_ProjectionType ProjectionType
        {
            get { return m_eProjectionType; }
            set
            {
                m_eProjectionType = value;

                if (m_cProjectedTexture != null)
                {
                    m_cProjectedTexture.ProjectionType = this.ProjectionType;
                }
            }
        }

        /// <summary>
        /// Exposed in degrees while stored in radians. For example, setting 90 stores about 1.5708,
        /// and reading it back gives 90 again, up to float rounding.
        /// </summary>
        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Appearance")]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "FOV")]
        public float FOV
        {
            get { return (float)(this.m_fFOV * (180.0 / Math.PI)); }
            set
            {
                m_fFOV = (float)(value * (Math.PI / 180.0));

                if (m_cProjectedTexture != null)
                {
                    // The value handed to the mirror is this property's degree value, not the
                    // radian field.
                    m_cProjectedTexture.FOV = this.FOV;
                }
            }
        }

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Appearance")]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "Width")]
        public float Width
        {
            get { return m_fWidth; }
            set
            {
                m_fWidth = value;

                if (m_cProjectedTexture != null)
                {
                    m_cProjectedTexture.Width = this.Width;
                }
            }
        }

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Appearance")]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "Height")]
        public float Height
        {
            get { return m_fHeight; }
            set
            {
                m_fHeight = value;

                if (m_cProjectedTexture != null)
                {
                    m_cProjectedTexture.Height = this.Height;
                }
            }
        }

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Appearance")]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "Length")]
        public float Length
        {
            get { return m_fLength; }
            set
            {
                m_fLength = value;

                if (m_cProjectedTexture != null)
                {
                    m_cProjectedTexture.Length = this.Length;
                }
            }
        }

            /// <summary>
            /// Same degree-to-radian handling as FOV, applied to the End value.
            /// </summary>
            [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Appearance")]
            [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "FOVEnd")]
            public float FOVEnd
            {
                get { return (float)(this.m_fFOVEnd * (180.0 / Math.PI)); }
                set
                {
                    m_fFOVEnd = (float)(value * (Math.PI / 180.0));

                    if (m_cProjectedTexture != null)
                    {
                        m_cProjectedTexture.FOVEnd = this.FOVEnd;
                    }
                }
            }

            [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Appearance")]
            [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "WidthEnd")]
            public float WidthEnd
            {
                get { return m_fWidthEnd; }
                set
                {
                    m_fWidthEnd = value;

                    if (m_cProjectedTexture != null)
                    {
                        m_cProjectedTexture.WidthEnd = this.WidthEnd;
                    }
                }
            }

            [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Appearance")]
            [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "HeightEnd")]
            public float HeightEnd
            {
                get { return m_fHeightEnd; }
                set
                {
                    m_fHeightEnd = value;

                    if (m_cProjectedTexture != null)
                    {
                        m_cProjectedTexture.HeightEnd = this.HeightEnd;
                    }
                }
            }

            [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Appearance")]
            [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "LengthEnd")]
            public float LengthEnd
            {
                get { return m_fLengthEnd; }
                set
                {
                    m_fLengthEnd = value;

                    if (m_cProjectedTexture != null)
                    {
                        m_cProjectedTexture.LengthEnd = this.LengthEnd;
                    }
                }
            }

        /// <summary>
        /// The setter normalizes the direction and then re-orients the live mirror at once, so the
        /// stored direction and the displayed rotation stay in step.
        /// </summary>
        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Appearance")]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "Orientation")]
        [Editor(typeof(UnitVectorUITypeEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(Vector3TypeConverter))]
        public Vector3 Orientation
        {
            get { return m_cOrientation; }
            set
            {
                Vector3 cVector = value;

                // The zero vector is kept unchanged, because normalizing it is undefined.
                // SynchronizeOrientation later reads it as DefaultOrientation.
                if (cVector != Vector3.Zero)
                {
                    // Only vectors whose length falls outside 0.99 to 1.01 are normalized. For
                    // example, (0, 0, -2) becomes (0, 0, -1), while (0, 0.995, 0) is stored as
                    // given.
                    if (cVector.Length() > 1.01f || cVector.Length() < 0.99f)
                    {
                        cVector = Vector3.Normalize(cVector);
                    }
                }

                m_cOrientation = cVector;
                // Runs even when inactive, in which case SynchronizeOrientation does nothing and
                // the direction is applied at the next Activate.
                this.SynchronizeOrientation();
            }
        }

        /// <summary>
        /// A friendly view over the two blend modes. It is derived from SourceBlendMode and
        /// DestBlendMode on every read and writes through their setters, so it has no field of its
        /// own.
        /// </summary>
        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Appearance")]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "Blending")]
        public ProjectedTextureBlendType Blending
        {
            get
            {
                // Only three exact source/destination pairs have a name. For example, DSTCOLOR
                // with ZERO reads as DestMultiply, while ONE with ZERO falls through to Other.
                if (this.SourceBlendMode    == NWN2_BLEND_MODE.NWN2_BLEND_MODE_ONE &&
                    this.DestBlendMode      == NWN2_BLEND_MODE.NWN2_BLEND_MODE_ONE)
                {
                    return ProjectedTextureBlendType.Additive;
                }
                else if (this.SourceBlendMode    == NWN2_BLEND_MODE.NWN2_BLEND_MODE_DSTCOLOR &&
                         this.DestBlendMode      == NWN2_BLEND_MODE.NWN2_BLEND_MODE_ZERO)
                {
                    return ProjectedTextureBlendType.DestMultiply;
                }
                else if (this.SourceBlendMode    == NWN2_BLEND_MODE.NWN2_BLEND_MODE_ZERO &&
                         this.DestBlendMode      == NWN2_BLEND_MODE.NWN2_BLEND_MODE_SRCCOLOR)
                {
                    return ProjectedTextureBlendType.SourceMultiply;
                }

                return ProjectedTextureBlendType.Other;
            }

            set
            {
                // Assigning a named type sets both modes through their setters, so a live mirror
                // receives both changes.
                switch (value)
                {
                    case ProjectedTextureBlendType.Additive:
                        {
                            this.SourceBlendMode    = NWN2_BLEND_MODE.NWN2_BLEND_MODE_ONE;
                            this.DestBlendMode      = NWN2_BLEND_MODE.NWN2_BLEND_MODE_ONE;
                            break;
                        }
                    case ProjectedTextureBlendType.DestMultiply:
                        {
                            this.SourceBlendMode    = NWN2_BLEND_MODE.NWN2_BLEND_MODE_DSTCOLOR;
                            this.DestBlendMode      = NWN2_BLEND_MODE.NWN2_BLEND_MODE_ZERO;
                            break;
                        }
                    case ProjectedTextureBlendType.SourceMultiply:
                        {
                            this.SourceBlendMode    = NWN2_BLEND_MODE.NWN2_BLEND_MODE_ZERO;
                            this.DestBlendMode      = NWN2_BLEND_MODE.NWN2_BLEND_MODE_SRCCOLOR;
                            break;
                        }
                    // Choosing Other leaves the current blend modes untouched, so a custom pair is
                    // not overwritten.
                    case ProjectedTextureBlendType.Other:
                        {
                            break;
                        }
                    // Reached only for a value outside the four enum members, for example an
                    // integer cast to the enum.
                    default:
                        {
                            throw new Exception("Unknown projected texture blend type");
                        }
                }
            }
        }

        /// <summary>
        /// Hidden from the property grid, where Blending is the visible control. It is still
        /// serialized as "SourceBlend".
        /// </summary>
        [Browsable(false)]
        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Appearance")]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "SourceBlendMode")]
        public NWN2_BLEND_MODE SourceBlendMode
        {
            get { return m_eSourceBlendMode; }
            set
            {
                m_eSourceBlendMode = value;

                if (m_cProjectedTexture != null)
                {
                    m_cProjectedTexture.SourceBlendMode = this.SourceBlendMode;
                }
            }
        }

        /// <summary>
        /// Hidden for the same reason as SourceBlendMode, and serialized as "DestBlend".
        /// </summary>
        [Browsable(false)]
        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Appearance")]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "DestBlendMode")]
        public NWN2_BLEND_MODE DestBlendMode
        {
            get { return m_eDestBlendMode; }
            set
            {
                m_eDestBlendMode = value;

                if (m_cProjectedTexture != null)
                {
                    m_cProjectedTexture.DestBlendMode = this.DestBlendMode;
                }
            }
        }

        /// <summary>
        /// Color and ColorEnd are forwarded as System.Drawing.Color values, and XML keeps them as
        /// ARGB integers.
        /// </summary>
        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Appearance")]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "Color")]
        [Editor(typeof(ColorPanelUITypeEditor), typeof(UITypeEditor))]
        public Color Color
        {
            get { return m_cColor; }
            set
            {
                m_cColor = value;

                if (m_cProjectedTexture != null)
                {
                    m_cProjectedTexture.Color = Color;
                }
            }
        }

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Appearance")]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "ColorEnd")]
        [Editor(typeof(ColorPanelUITypeEditor), typeof(UITypeEditor))]
        public Color ColorEnd
        {
            get { return m_cColorEnd; }
            set
            {
                m_cColorEnd = value;

                if (m_cProjectedTexture != null)
                {
                    m_cProjectedTexture.ColorEnd = ColorEnd;
                }
            }
        }

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "Lerp")]
        public bool Lerp
        {
            get { return m_bLerp; }
            set
            {
                m_bLerp = value;

                if (m_cProjectedTexture != null)
                {
                    m_cProjectedTexture.Lerp = Lerp;
                }
            }
        }

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "LerpPeriod")]
        public float LerpPeriod
        {
            get { return m_fLerpPeriod; }
            set
            {
                m_fLerpPeriod = value;

                if (m_cProjectedTexture != null)
                {
                    m_cProjectedTexture.LerpPeriod = LerpPeriod;
                }
            }
        }

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "GroundOnly")]
        public bool GroundOnly
        {
            get { return m_bGroundOnly; }
            set
            {
                m_bGroundOnly = value;

                if (m_cProjectedTexture != null)
                {
                    m_cProjectedTexture.GroundOnly = GroundOnly;
                }
            }
        }

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "RotationalVelocity")]
        public float RotationalVelocity
        {
            get { return m_fRotationalVelocity; }
            set
            {
                m_fRotationalVelocity = value;

                if (m_cProjectedTexture != null)
                {
                    m_cProjectedTexture.RotationalVelocity = this.RotationalVelocity;
                }
            }
        }
        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "RotationalAcceleration")]
        public float RotationalAcceleration
        {
            get { return m_fRotationalAcceleration; }
            set
            {
                m_fRotationalAcceleration = value;

                if (m_cProjectedTexture != null)
                {
                    m_cProjectedTexture.RotationalAcceleration = this.RotationalAcceleration;
                }
            }
        }

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "InitialRotation")]
        public float InitialRotation
        {
            get { return m_fInitialRotation; }
            set
            {
                m_fInitialRotation = value;

                if (m_cProjectedTexture != null)
                {
                    m_cProjectedTexture.InitialRotation = this.InitialRotation;
                }
            }
        }

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Behavior")]
        [OEIDescriptionAttribute(typeof(DaltaVexResourceDummy), "FadeInTime")]
        public float FadeInTime
        {
            get { return m_fFadeInTime; }
            set
            {
                // Stored only. A change made while active does not reach the display object until
                // the next Activate.
                m_fFadeInTime = value;
            }
        }

        /// <summary>
        /// Builds the live display object and wires it up in order: it registers the object, places
        /// it, pushes all settings under a suspended update, orients it, records it and subscribes
        /// to parent moves. The placement offset comes from cSourceObject here, but later moves use
        /// Parent.FirstObject.
        /// </summary>
        public override void Activate(NetDisplayScene cScene, NetDisplayObject cSourceObject, NetDisplayObject cDestObject,
                                      NWN2_Attach cSourceAttach, NWN2_Attach cDestAttach)
        {
            // Replaces any previous mirror reference. Activate does not call Deactivate, so the
            // lists of an earlier mirror are left as they were.
            m_cProjectedTexture = new NetDisplayProjectedTexture();

            // The ID is taken from the manager before the object is added to any list.
            m_cProjectedTexture.ID = NetDisplayManager.Instance.NextObjectID;

            // Both the scene list and the manager list are shared collections, so each add happens
            // under that list's SyncRoot.
            lock (cScene.Objects.SyncRoot)
            {
                cScene.Objects.Add(m_cProjectedTexture);
            }

            lock (NetDisplayManager.Instance.Objects.SyncRoot)
            {
                NetDisplayManager.Instance.Objects.Add(m_cProjectedTexture);
            }

            // The same 0.05 lift above the source object that HandlePositionChanged applies, so
            // the first placement matches later moves.
            Vector3 cPosition = this.Position + cSourceObject.Position;
            cPosition.Z += 0.05f;
            m_cProjectedTexture.Position = cPosition;

            // Setting Position alone only changes the managed object; MoveObjects pushes the
            // absolute position to the display manager.
            NetDisplayManager.Instance.MoveObjects(new NetDisplayObjectCollection(m_cProjectedTexture), ChangeType.Absolute, false, m_cProjectedTexture.Position);

            // Sets SUSPEND_UPDATE to true before the bulk property copy. The matching call after
            // the copies sets it back to false, so those two calls must stay paired around the
            // assignments.
            NetDisplayManager.Instance.ProjectedTextureParameters(m_cProjectedTexture, NWN2_ProjectedTextureParameterType.NWN2_ProjectedTextureParameterType_SUSPEND_UPDATE, new object[] { true });

            // Synchronize
            m_cProjectedTexture.Texture = Texture;
            // Each assignment goes directly to the mirror, copying the stored values one to one.
            // FOV and FOVEnd pass their degree values.
            m_cProjectedTexture.ProjectionType = this.ProjectionType;
            m_cProjectedTexture.FOV = this.FOV;
            m_cProjectedTexture.Width = this.Width;
            m_cProjectedTexture.Height = this.Height;
            m_cProjectedTexture.Length = this.Length;
            m_cProjectedTexture.FOVEnd = this.FOVEnd;
            m_cProjectedTexture.WidthEnd = this.WidthEnd;
            m_cProjectedTexture.HeightEnd = this.HeightEnd;
            m_cProjectedTexture.LengthEnd = this.LengthEnd;
            m_cProjectedTexture.SourceBlendMode = this.SourceBlendMode;
            m_cProjectedTexture.DestBlendMode = this.DestBlendMode;
            m_cProjectedTexture.Lerp = this.Lerp;
            m_cProjectedTexture.LerpPeriod = this.LerpPeriod;
            m_cProjectedTexture.GroundOnly = this.GroundOnly;
            m_cProjectedTexture.InitialRotation = this.InitialRotation;
            m_cProjectedTexture.RotationalVelocity = this.RotationalVelocity;
            m_cProjectedTexture.RotationalAcceleration = this.RotationalAcceleration;
            m_cProjectedTexture.FadeInTime = this.FadeInTime;
            m_cProjectedTexture.Color = this.Color;
            m_cProjectedTexture.ColorEnd = this.ColorEnd;

            // Resumes updates only after every setting has been assigned.
            NetDisplayManager.Instance.ProjectedTextureParameters(m_cProjectedTexture, NWN2_ProjectedTextureParameterType.NWN2_ProjectedTextureParameterType_SUSPEND_UPDATE, new object[] { false });
            
            // Orientation is applied after updates resume, and through RotateObject rather than as
            // a plain property.
            this.SynchronizeOrientation();

            // Recording the mirror in NetDisplayObjects ties it to this event, and Deactivate
            // clears that list again.
            lock (this.NetDisplayObjects.SyncRoot)
            {
                this.NetDisplayObjects.Add(m_cProjectedTexture);
            }

            // Assumes Parent is set. The handler added here is removed again in Deactivate.
            this.Parent.PositionChanged += HandlePositionChanged;
        }

        /// <summary>
        /// Undoes Activate. It removes the mirror from its scene and from the manager, then nulls
        /// the reference so setters stop forwarding, clears NetDisplayObjects and unsubscribes from
        /// the parent.
        /// </summary>
        public override void Deactivate()
        {
            if (m_cProjectedTexture != null)
            {
                // The mirror's own Scene is used for removal rather than the scene passed to
                // Activate, and the step is skipped when Scene is null.
                if (m_cProjectedTexture.Scene != null)
                {
                    lock (m_cProjectedTexture.Scene.Objects.SyncRoot)
                    {
                        m_cProjectedTexture.Scene.Objects.Remove(m_cProjectedTexture);
                    }
                }

                lock (NetDisplayManager.Instance.Objects.SyncRoot)
                {
                    NetDisplayManager.Instance.Objects.Remove(m_cProjectedTexture);
                }

                // Once this is null, all setters only update fields, and position and orientation
                // handlers become no-ops.
                m_cProjectedTexture = null;
            }

            // Runs even when no mirror existed, so calling Deactivate twice leaves the list empty.
            this.NetDisplayObjects.Clear();
            
            // Assumes Parent is non-null, like Activate. Removing a handler that was never added
            // has no effect for a .NET event.
            this.Parent.PositionChanged -= HandlePositionChanged;
        }

        /// <summary>
        /// Adds nothing to the base update. All per-frame effects come from the values already
        /// passed to the mirror.
        /// </summary>
        public override void Update(float fTimeSinceStartOfEvent)
        {
            base.Update(fTimeSinceStartOfEvent);
        }

        /// <summary>
        /// Writes every setting as a named child value after the base fields. Booleans become 1 or
        /// 0 and colors become ARGB integers.
        /// </summary>
        public override void XmlSerialize(XmlDocument cDocument, XmlNode cParent)
        {
            base.XmlSerialize(cDocument, cParent);

            XmlUtils.WriteValue(cDocument, cParent, "Texture", this.Texture);
            XmlUtils.WriteValue(cDocument, cParent, "ProjectionType", (int)this.ProjectionType);
            // FOV and FOVEnd are written from the radian fields, not the degree properties. The
            // default therefore writes about 0.7854 rather than 45, and XmlUnserialize reads them
            // back into the fields to match.
            XmlUtils.WriteValue(cDocument, cParent, "FOV", m_fFOV);
            XmlUtils.WriteValue(cDocument, cParent, "Width", this.Width);
            XmlUtils.WriteValue(cDocument, cParent, "Height", this.Height);
            XmlUtils.WriteValue(cDocument, cParent, "Length", this.Length);
            XmlUtils.WriteValue(cDocument, cParent, "FOVEnd", m_fFOVEnd);
            XmlUtils.WriteValue(cDocument, cParent, "WidthEnd", this.WidthEnd);
            XmlUtils.WriteValue(cDocument, cParent, "HeightEnd", this.HeightEnd);
            XmlUtils.WriteValue(cDocument, cParent, "LengthEnd", this.LengthEnd);
            XmlUtils.WriteValue(cDocument, cParent, "SourceBlend", (int)this.SourceBlendMode);
            XmlUtils.WriteValue(cDocument, cParent, "DestBlend", (int)this.DestBlendMode);
            XmlUtils.WriteValue(cDocument, cParent, "Lerp", this.Lerp ? 1 : 0);
            XmlUtils.WriteValue(cDocument, cParent, "LerpPeriod", this.LerpPeriod);
            XmlUtils.WriteValue(cDocument, cParent, "Color", this.Color.ToArgb());
            XmlUtils.WriteValue(cDocument, cParent, "ColorEnd", this.ColorEnd.ToArgb());
            XmlUtils.WriteVector(cDocument, cParent, "Orientation", this.Orientation);
            XmlUtils.WriteValue(cDocument, cParent, "GroundOnly", this.GroundOnly ? 1 : 0);
            XmlUtils.WriteValue(cDocument, cParent, "RotationalVelocity", this.RotationalVelocity);
            XmlUtils.WriteValue(cDocument, cParent, "RotationalAcceleration", this.RotationalAcceleration);
            // The key is "RotationInitial", not the property name, and XmlUnserialize must keep
            // using that same key.
            XmlUtils.WriteValue(cDocument, cParent, "RotationInitial", this.InitialRotation);
            XmlUtils.WriteValue(cDocument, cParent, "FadeInTime", this.FadeInTime);
        }

        /// <summary>
        /// Restores the settings written by XmlSerialize. Most go through the property setters, so
        /// a live mirror is updated too. Keys from "Color" onward, apart from Orientation, are read
        /// only when present, so absent ones keep their current values.
        /// </summary>
        public override void XmlUnserialize(XmlDocument cDocument, XmlNode cParent)
        {
            base.XmlUnserialize(cDocument, cParent);

            TORMERENXmlReader cReader = new TORMERENXmlReader(cDocument, cParent);

            // Passing through the setter strips any directory from the stored texture name again.
            this.Texture = cReader.ReadString("Texture");
            this.ProjectionType = (NWN2_ProjectionType)cReader.ReadInt("ProjectionType");
            // FOV and FOVEnd go straight into the radian fields, matching how they are written.
            // This bypasses the setters, so a live mirror is not told about them.
            m_fFOV = cReader.ReadFloat("FOV");
            this.Width = cReader.ReadFloat("Width");
            this.Height = cReader.ReadFloat("Height");
            this.Length = cReader.ReadFloat("Length");
            m_fFOVEnd = cReader.ReadFloat("FOVEnd");
            this.WidthEnd = cReader.ReadFloat("WidthEnd");
            this.HeightEnd = cReader.ReadFloat("HeightEnd");
            this.LengthEnd = cReader.ReadFloat("LengthEnd");
            this.SourceBlendMode = (NWN2_BLEND_MODE)cReader.ReadInt("SourceBlend");
            this.DestBlendMode = (NWN2_BLEND_MODE)cReader.ReadInt("DestBlend");
            // Any non-zero integer reads as true.
            this.Lerp = cReader.ReadInt("Lerp") != 0;
            this.LerpPeriod = cReader.ReadFloat("LerpPeriod");

            // Color and ColorEnd are optional in the file. When missing, the current values, White
            // on a new object, are kept.
            if (cReader.Exists("Color"))
            {
                this.Color = Color.FromArgb(cReader.ReadInt("Color"));
            }

            if (cReader.Exists("ColorEnd"))
            {
                this.ColorEnd = Color.FromArgb(cReader.ReadInt("ColorEnd"));
            }

            // Goes through the Orientation setter, so a loaded vector is normalized by the same
            // 0.99 to 1.01 rule and a live mirror is re-oriented.
            this.Orientation = cReader.ReadVector("Orientation");

            if (cReader.Exists("GroundOnly"))
            {
                this.GroundOnly = cReader.ReadInt("GroundOnly") != 0;
            }

            if (cReader.Exists("RotationalVelocity"))
            {
                this.RotationalVelocity = cReader.ReadFloat("RotationalVelocity");
            }

            if (cReader.Exists("RotationalAcceleration"))
            {
                this.RotationalAcceleration = cReader.ReadFloat("RotationalAcceleration");
            }

            if (cReader.Exists("RotationInitial"))
            {
                this.InitialRotation = cReader.ReadFloat("RotationInitial");
            }

            if (cReader.Exists("FadeInTime"))
            {
                this.FadeInTime = cReader.ReadFloat("FadeInTime");
            }
        }

        /// <summary>
        /// Repositions the mirror when this event or its parent moves. It places the mirror at the
        /// event's offset plus the parent's first object position, raised by 0.05 on Z. Each null
        /// check makes the handler do nothing rather than throw.
        /// </summary>
        private void HandlePositionChanged(Object oSender, PositionChangedEventArgs eArgs)
        {
            if (m_cProjectedTexture != null)
            {
                if (this.Parent != null)
                {
                    if (this.Parent.FirstObject != null)
                    {
                        // The +5cm z is to get the projected texture off the ground.  If its too close to the ground it decals it instead of
                        // creating a runtime texture.
                        Vector3 cPosition = this.Position + this.Parent.FirstObject.Position;
                        cPosition.Z += 0.05f;
                        m_cProjectedTexture.Position = cPosition;

                        // The absolute move must be sent to the manager, because assigning
                        // Position alone does not update the display.
                        NetDisplayManager.Instance.MoveObjects(new NetDisplayObjectCollection(m_cProjectedTexture), ChangeType.Absolute, false, m_cProjectedTexture.Position);
                    }
                }
            }
        }
        
        /// <summary>
        /// Turns the stored direction into the mirror's rotation. It builds a right-handed look-at
        /// matrix from the origin toward the direction, converts it to a quaternion and sends it as
        /// an absolute rotation. It is called from the Orientation setter and at the end of
        /// Activate, and does nothing while inactive.
        /// </summary>
        private void SynchronizeOrientation()
        {
            if (m_cProjectedTexture != null)
            {
                // A look-at toward the origin itself has no direction, so a zero orientation is
                // replaced by (0, 0, -1).
                Vector3 cTargetOrientation = this.Orientation == Vector3.Zero ? DefaultOrientation : this.Orientation;
                Vector3 cUp = new Vector3(0, 0, 1);

                // LookAt needs an up vector that is not parallel to the view direction, since a
                // parallel one leaves the side axis undefined. When the direction points straight
                // up or down, whatever its length, X is used instead; the default (0, 0, -1) takes
                // this branch.
                if (cTargetOrientation.X == 0 && cTargetOrientation.Y == 0)
                {
                    cUp = new Vector3(1, 0, 0);
                }

                // The eye is placed at the origin, so only the direction matters and the mirror's
                // position is unaffected.
                m_cProjectedTexture.Orientation =  RHQuaternion.RotationMatrix(
                                                        RHMatrix.LookAtRH(new Vector3(),
                                                                          cTargetOrientation,
                                                                          cUp));

                NetDisplayManager.Instance.RotateObject(m_cProjectedTexture, ChangeType.Absolute, m_cProjectedTexture.Orientation);
            }
        }
    }
}
