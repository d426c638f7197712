/*
 * Adds a Range value to the shared light settings and reports the point-light kind. Range follows
 * the base pattern: store the value, tell NetDisplayManager while in a scene, raise
 * LightParametersChanged.
 */
using System;
using System.Numerics;
using System.Drawing.Design;

using DaltaVex.TORMERENMath;
using DaltaVex.Utils;
using OEILocalization;

namespace DaltaVex.NetDisplay
{
    /// <summary>
    /// Point light source in the world.  Point lights are localized sources and they cast
    /// light out in a spherical pattern.
    /// </summary>
    public class NetDisplayLightPoint : NetDisplayLight
    {
        #region Properties

        private float m_fRange = 10.0f;

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Light")]
        public float Range
        {
            get { return m_fRange; }
            set 
            { 
                // Any float is stored as given, with no clamping, unlike ShadowIntensity in the
                // base class.
                m_fRange = value;
                if (Scene != null)
                    NetDisplayManager.Instance.LightParameters(Scene, this);
                if (LightParametersChanged != null)
                    LightParametersChanged(this, EventArgs.Empty);            
            }
        }
        #endregion

        #region Operations
        /// <summary>
        /// Empty body; the base constructor has already hooked the colour pairs.
        /// </summary>
        public NetDisplayLightPoint()
        {
        }

        public override NetDisplayType GetDisplayType()
        {
            return NetDisplayType.NETDISPLAY_TYPE_LIGHT_POINT;
        }
        #endregion
    }
}
