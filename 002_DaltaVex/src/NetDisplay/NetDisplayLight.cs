/*
 * Holds the light settings shared by every light kind and keeps the renderer side and listeners
 * told of edits. Most setters store the value, then hand the light to
 * NetDisplayManager.Instance.LightParameters when it belongs to a Scene, then invoke
 * LightParametersChanged. The two colour values are LightIntensityPair objects whose own
 * ValueChanged events are hooked, so editing a pair in place also reaches the manager.
 * RemoveEventHandlers and AddEventHandlers bracket every replacement of either pair, so only the
 * current pairs stay subscribed. Subclasses add their own fields and report their kind through
 * GetDisplayType.
 */
using ManagedElectron;
using System;
using System.ComponentModel;

using DaltaVex.Utils;
using DaltaVex.TORMERENMath;
using OEILocalization;

namespace DaltaVex.NetDisplay
{
    /// <summary>
    /// Abstract class representing the rendering data for a light.
    /// </summary>
    public abstract class NetDisplayLight : NetDisplayObject
    {
        /// <summary>
        /// Fixed ID values at the top of the UInt32 range, exposed as constants for callers; the
        /// two differ only in their lowest bit.
        /// </summary>
        public const UInt32 GroundLightID = 0xFFFFFFFF;
        public const UInt32 SkyLightID = 0xFFFFFFFE;

        /// <summary>
        /// Declared as a public delegate field rather than an event, so code outside the class can
        /// assign or invoke it directly; Browsable(false) keeps it out of property grids. No
        /// handler is attached by default, which is why every setter checks it for null before
        /// invoking it.
        /// </summary>
        [Browsable(false)]
        public System.EventHandler LightParametersChanged = null;

        #region Properties

        /// <summary>
        /// Current light colour; this instance is subscribed to HandleColorChanged from the
        /// constructor onward, and the Color setter is what moves that subscription to a new
        /// instance.
        /// </summary>
        private LightIntensityPair m_cColor = new LightIntensityPair();

        private bool m_bOn = true;

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Light")]
        public bool SwitchOn
        {
            get { return m_bOn; }
            // Unlike the other setters here, this one only stores the flag and raises
            // LightParametersChanged; it does not call NetDisplayManager.
            set 
            {
                m_bOn = value;

                if (LightParametersChanged != null)
                    LightParametersChanged(this, EventArgs.Empty);
            }
        }

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Light")]
        public LightIntensityPair Color
        {
            get { return m_cColor; }
            set
            {
                // Both pairs are unhooked before the swap so the outgoing instance stops calling
                // HandleColorChanged, then whatever pairs are current are hooked; a null value is
                // accepted and simply stays unhooked.
                RemoveEventHandlers();
                m_cColor = value;
                AddEventHandlers();

                // The manager is told only while the light sits in a scene; outside one the change
                // is stored and reported to LightParametersChanged alone.
                if ( Scene != null )
                    NetDisplayManager.Instance.LightParameters( Scene, this);
                if (LightParametersChanged != null)
                    LightParametersChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Second colour, kept beside Lerp and LerpPeriod; it is subscribed to HandleColorChanged
        /// exactly like m_cColor.
        /// </summary>
        private LightIntensityPair m_cLerpTargetColor = new LightIntensityPair();

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Light")]
        public LightIntensityPair LerpTargetColor
        {
            get { return m_cLerpTargetColor; }
            set
            {
                // Same unhook, assign, rehook order as Color, because the helper methods always
                // handle both pairs together.
                RemoveEventHandlers();
                m_cLerpTargetColor = value;
                AddEventHandlers();

                if (Scene != null)
                    NetDisplayManager.Instance.LightParameters(Scene, this);
                if (LightParametersChanged != null)
                    LightParametersChanged(this, EventArgs.Empty);                        
            }
        }

        private bool m_bFlicker = false;

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Behavior")]
        public bool Flicker
        {
            get { return m_bFlicker; }
            set
            {
                m_bFlicker = value;
                if (Scene != null)
                    NetDisplayManager.Instance.LightParameters(Scene, this);
                if (LightParametersChanged != null)
                    LightParametersChanged(this, EventArgs.Empty);
            }
        }

        private bool m_bLerp = false;
        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Behavior")]
        public bool Lerp
        {
            get { return m_bLerp; }
            set 
            { 
                m_bLerp = value;
                if ( Scene != null )
                    NetDisplayManager.Instance.LightParameters( Scene, this);
                if (LightParametersChanged != null)
                    LightParametersChanged(this, EventArgs.Empty);            
            }
        }


        private float m_fFlickerVariance = 1.0f;
        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Behavior")]
        public float FlickerVariance
        {
            get { return m_fFlickerVariance; }
            set 
            { 
                m_fFlickerVariance = value;
                if ( Scene != null )
                    NetDisplayManager.Instance.LightParameters( Scene, this);
                if (LightParametersChanged != null)
                    LightParametersChanged(this, EventArgs.Empty);            
            }
        }

        private float m_fFlickerRate = 1.0f;
        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Behavior")]
        public float FlickerRate
        {
            get { return m_fFlickerRate; }
            set 
            { 
                m_fFlickerRate = value;
                if ( Scene != null )
                    NetDisplayManager.Instance.LightParameters( Scene, this);
                if (LightParametersChanged != null)
                    LightParametersChanged(this, EventArgs.Empty);            
            }
        }

        /// <summary>
        /// Starts at the enum member whose value is 0.
        /// </summary>
        private NWN2_LightFlickerType m_eFlickerType = 0;
        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Behavior")]
        public NWN2_LightFlickerType FlickerType
        {
            get { return m_eFlickerType; }
            set 
            { 
                m_eFlickerType = value; 
                if ( Scene != null )
                    NetDisplayManager.Instance.LightParameters( Scene, this);
                if (LightParametersChanged != null)
                    LightParametersChanged(this, EventArgs.Empty);            
            }
        }

        private float m_fLerpPeriod = 1.0f;
        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Behavior")]
        public float LerpPeriod
        {
            get { return m_fLerpPeriod; }
            set 
            { 
                m_fLerpPeriod = value;
                if ( Scene != null )
                    NetDisplayManager.Instance.LightParameters( Scene, this);
                if (LightParametersChanged != null)
                    LightParametersChanged(this, EventArgs.Empty);            
            }
        }
    
        private bool m_bCastsShadow = true;
        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Shadows")]
        public bool CastsShadow
        {
            get { return m_bCastsShadow; }
            set 
            { 
                m_bCastsShadow = value;
                if ( Scene != null ) 
                    NetDisplayManager.Instance.LightParameters(Scene, this);
                if (LightParametersChanged != null)
                    LightParametersChanged(this, EventArgs.Empty);            
            }
        }

        private float m_fShadowIntensity = 1.0f;
        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Shadows")]
        public float ShadowIntensity
        {
            get { return m_fShadowIntensity; }
            set 
            { 
                // Clamped into the range 0 to 1 before anything is sent: 1.5 becomes 1.0 through
                // Math.Min, while -0.2 passes Math.Min unchanged and is then raised to 0.0 by the
                // check below.
                m_fShadowIntensity = Math.Min(value, 1.0f);
                if ( m_fShadowIntensity < 0.0f )
                    m_fShadowIntensity = 0.0f;
                if ( Scene != null ) 
                    NetDisplayManager.Instance.LightParameters(Scene, this);    
                if (LightParametersChanged != null)
                    LightParametersChanged(this, EventArgs.Empty);            
            }
        }
        #endregion

        #region Operations

        /// <summary>
        /// Hooks the two default LightIntensityPair instances so that later in-place edits to them
        /// reach HandleColorChanged.
        /// </summary>
        public NetDisplayLight()
        {
            AddEventHandlers();
        }

        public override NetDisplayType GetDisplayType()
        {
            return NetDisplayType.NETDISPLAY_TYPE_LIGHT;
        }

        /// <summary>
        /// Subscribes HandleColorChanged to each non-null pair; since every caller runs
        /// RemoveEventHandlers first, each current pair ends up with one subscription.
        /// </summary>
        private void AddEventHandlers()
        {
            if (m_cColor != null)
                m_cColor.ValueChanged += HandleColorChanged;
            if (m_cLerpTargetColor != null)
                m_cLerpTargetColor.ValueChanged += HandleColorChanged;
        }

        /// <summary>
        /// Skips null pairs; removing a handler that is not subscribed leaves the event unchanged,
        /// so calling this on pairs that are not hooked does no harm.
        /// </summary>
        private void RemoveEventHandlers()
        {
            if( m_cColor != null )
                m_cColor.ValueChanged -= HandleColorChanged;
            if (m_cLerpTargetColor != null)
                m_cLerpTargetColor.ValueChanged -= HandleColorChanged;
        }

        /// <summary>
        /// Runs when a value inside either pair changes; it forwards the light to the manager only
        /// while in a scene and, unlike the property setters, does not raise
        /// LightParametersChanged.
        /// </summary>
        private void HandleColorChanged( object sender, EventArgs args )
        {
            if ( Scene != null )
                NetDisplayManager.Instance.LightParameters(Scene, this);
        }
        #endregion
    }
}
