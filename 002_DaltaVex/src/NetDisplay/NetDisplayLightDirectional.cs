/*
 * Describes a light with one world-wide direction, kept as a Vector3 whose three components are
 * exposed as separate float properties so each can be edited on its own. Each component setter
 * writes straight into the stored vector, hands the light to NetDisplayManager when it is in a
 * scene, and raises LightParametersChanged, following the base class pattern.
 */
using System;
using System.Numerics;
using System.Drawing.Design;

using DaltaVex.Utils;
using DaltaVex.TORMERENMath;
using OEILocalization;

namespace DaltaVex.NetDisplay
{
    /// <summary>
    /// A directional light in the world.  It is an infinitely distant light source, 
    /// which has a direction vector the same across the entire world.
    /// </summary>
    public class NetDisplayLightDirectional : NetDisplayLight
    {
        #region Properties
        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Light")]
        public float DirectionX
        {
            get { return m_cDirection.X; }
            set
            {
                // m_cDirection is a field, so assigning its X component updates the stored struct
                // in place; none of the setters renormalize, so edits can leave the vector at any
                // length.
                m_cDirection.X = value;
                if (Scene != null)
                    NetDisplayManager.Instance.LightParameters(Scene, this);
                if (LightParametersChanged != null)
                    LightParametersChanged(this, EventArgs.Empty);
            }
        }

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Light")]
        public float DirectionY
        {
            get { return m_cDirection.Y; }
            set
            {
                m_cDirection.Y = value;
                if (Scene != null)
                    NetDisplayManager.Instance.LightParameters(Scene, this);
                if (LightParametersChanged != null)
                    LightParametersChanged(this, EventArgs.Empty);
            }
        }

        [OEICategoryAttribute(typeof(DaltaVexResourceDummy), "Light")]
        public float DirectionZ
        {
            get { return m_cDirection.Z; }
            set
            {
                m_cDirection.Z = value;
                if (Scene != null)
                    NetDisplayManager.Instance.LightParameters(Scene, this);
                if (LightParametersChanged != null)
                    LightParametersChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        /// <summary>
        /// Direction vector backing DirectionX, DirectionY and DirectionZ; its starting value is
        /// set in the constructor.
        /// </summary>
        Vector3 m_cDirection;

        #region Operations
        public NetDisplayLightDirectional()
        {
            // The raw default (0.3, -1.0, -0.5) has length sqrt(0.09 + 1 + 0.25), about 1.158,
            // before it passes through MathUtils.NormalizeVector3.
            m_cDirection = MathUtils.NormalizeVector3(new Vector3(.3f, -1.0f, -.5f));
        }

        public override NetDisplayType GetDisplayType()
        {
            return NetDisplayType.NETDISPLAY_TYPE_LIGHT_DIRECTIONAL;
        }
        #endregion
    }
}
