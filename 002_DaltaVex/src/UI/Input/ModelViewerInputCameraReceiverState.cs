using System;
using System.Numerics;

namespace DaltaVex.UI.Input
{
    /// <summary>
    /// State of the model viewer input receiver camera.
    /// </summary>
    [Serializable]
    public class ModelViewerInputCameraReceiverState
    {
        #region Member Variables
        Vector3 m_cFocusPoint = Vector3.Zero;
        /// <summary>
        /// Defaults: at the origin, theta -pi/2, phi 0.6 radian, distance 10.
        /// </summary>
        float m_fFocusTheta = (float)-(Math.PI / 2);
        float m_fFocusPhi = 0.6f;
        float m_fDistance = 10.0f;

        /// <summary>
        /// Pitch limits are applied by the receiver during drags. The FocusPhi setter accepts any
        /// value.
        /// </summary>
        float m_fPitchMin = -(float)(Math.PI / 2);
        float m_fPitchMax = +(float)(Math.PI / 2);
        /// <summary>
        /// Read only by the Distance setter. Changing it does not re-clamp the stored distance
        /// until Distance is set again.
        /// </summary>
        float m_fDistanceMin = 1.0f;
        float m_fMouseWheelSpeed = 1.0f;
        #endregion

        #region Properties
        /// <summary>
        /// The focus point of the camera.
        /// </summary>
        public Vector3 FocusPoint { get { return m_cFocusPoint; } set { m_cFocusPoint = value; } }
        /// <summary>
        /// The XY focus angle of the camera.
        /// </summary>
        public float FocusTheta { get { return m_fFocusTheta; } set { m_fFocusTheta = value; } }
        /// <summary>
        /// The XZ focus angle of the camera.
        /// </summary>
        public float FocusPhi { get { return m_fFocusPhi; } set { m_fFocusPhi = value; } }
        /// <summary>
        /// The distance of the camera from the focus point.
        /// </summary>
        public float Distance { get { return m_fDistance; } set { m_fDistance = Math.Max(DistanceMin, value); } }
        /// <summary>
        /// The minimum amount the camera can tilt up or down.
        /// </summary>
        public float PitchMin { get { return m_fPitchMin; } set { m_fPitchMin = value; } }
        /// <summary>
        /// The maximum amount the camera can tilt up or down.
        /// </summary>
        public float PitchMax { get { return m_fPitchMax; } set { m_fPitchMax = value; } }
        /// <summary>
        /// The minimum distance from the focus point the camera can be.
        /// </summary>
        public float DistanceMin { get { return m_fDistanceMin; } set { m_fDistanceMin = value; } }
        /// <summary>
        /// How fast the mouse wheel moves the camera relative to the focus point.
        /// </summary>
        public float MouseWheelSpeed { get { return m_fMouseWheelSpeed; } set { m_fMouseWheelSpeed = value; } }
        #endregion
    }
}
