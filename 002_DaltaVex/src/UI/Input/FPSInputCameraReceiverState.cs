using System;
using System.Numerics;

namespace DaltaVex.UI.Input
{
    /// <summary>
    /// State of the input receiver camera.
    /// </summary>
    [Serializable]
    public class FPSInputCameraReceiverState
    {
        #region Member Variables
        Vector3 m_cPosition = Vector3.Zero;
        /// <summary>
        /// Defaults: at the origin, yaw 0, pitched -pi/4 (-45 degrees). The class is Serializable,
        /// so these fields are the saved camera state.
        /// </summary>
        float m_fCameraPitch = (float)(-Math.PI / 4);
        float m_fCameraYaw = 0;
        #endregion

        #region Properties
        /// <summary>
        /// The position of the camera.
        /// </summary>
        public Vector3 CameraPosition { get { return m_cPosition; } set { m_cPosition = value; } }

        /// <summary>
        /// The pitch of the camera.
        /// </summary>
        public float CameraPitch { get { return m_fCameraPitch; } set { m_fCameraPitch = value; } }

        /// <summary>
        /// The yaw of the camera.
        /// </summary>
        public float CameraYaw { get { return m_fCameraYaw; } set { m_fCameraYaw = value; } }
        #endregion
    }
}
