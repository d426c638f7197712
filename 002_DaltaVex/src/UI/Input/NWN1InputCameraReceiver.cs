using System;
using System.Numerics;
using System.Windows.Forms;
using DaltaVex.TORMERENMath;
using DaltaVex.Utils;

namespace DaltaVex.UI.Input
{
    /// <summary>
    /// The input receiver acts like NWN1's camera system (not similar to NWN2 Model Viewer).
    /// </summary>
    public class NWN1InputCameraReceiver : IElectronPanelCameraInputReceiver
    {
        #region Member Variables
        NWN1InputCameraReceiverState m_cState = new NWN1InputCameraReceiverState();
        /// <summary>
        /// Gates UpdateCamera only. While it is false, drags and the wheel still change the state,
        /// but the panel is not updated.
        /// </summary>
        bool m_bAllowInput = true;
        #endregion

        #region Member Variables
        object m_oTag = null;
        ElectronPanel m_cPanel = null;
        /// <summary>
        /// True after a drag event that moved the camera. The next mouse-up reads it and then
        /// clears it.
        /// </summary>
        bool m_bDraggingCamera = false;
        #endregion

        #region Properties
        /// <summary>
        /// User-defined data
        /// </summary>
        public object Tag { get { return m_oTag; } set { m_oTag = value; } }

        /// <summary>
        /// The receiver state.
        /// </summary>
        public object CameraState
        {
            get { return m_cState; }
            // A value of any other type leaves the current state in place.
            set { m_cState = value as NWN1InputCameraReceiverState ?? m_cState; UpdateCamera(); }
        }

        /// <summary>
        /// The Focus Position
        /// </summary>
        public Vector3 FocusPoint { get { return (Vector3)m_cState.FocusPoint; } set { m_cState.FocusPoint = (Vector3Ser)value; UpdateCamera(); } }
        /// <summary>
        /// The XY Angle
        /// </summary>
        public float CameraAngleXY { get { return m_cState.FocusTheta; } set { m_cState.FocusTheta = value; UpdateCamera(); } }
        /// <summary>
        /// The YZ Angle
        /// </summary>
        public float CameraAngleYZ { get { return m_cState.FocusPhi; } set { m_cState.FocusPhi = value; UpdateCamera(); } }
        /// <summary>
        /// The Distance from the focus point
        /// </summary>
        public float Distance { get { return m_cState.Distance; } set { m_cState.Distance = value; UpdateCamera(); } }
        /// <summary>
        /// The minimum pitch
        /// </summary>
        public float PitchMin { get { return m_cState.PitchMin; } set { m_cState.PitchMin = value; } }
        /// <summary>
        /// The maximum pitch
        /// </summary>
        public float PitchMax { get { return m_cState.PitchMax; } set { m_cState.PitchMax = value; } }
        /// <summary>
        /// The minimum distance from the focus point
        /// </summary>
        public float DistanceMin { get { return m_cState.DistanceMin; } set { m_cState.DistanceMin = value; } }
        /// <summary>
        /// How fast the mouse wheel moves the camera relative to the focus point.
        /// </summary>
        public float MouseWheelSpeed { get { return m_cState.MouseWheelSpeed; } set { m_cState.MouseWheelSpeed = value; } }
        /// <summary>
        /// Whether or not the camera can process a mouse drag action
        /// </summary>
        public bool AllowInput
        {
            get { return m_bAllowInput; }
            set { m_bAllowInput = value; }
        }
        #endregion

        #region Methods (Interface)
        /// <summary>
        /// Attach the input receiver to a panel.
        /// </summary>
        public void Attach(ElectronPanel cPanel)
        {
            //Save the panel.
            m_cPanel = cPanel;

            //Update the camera.
            UpdateCamera();
        }

        /// <summary>
        /// Detach the input receiver.
        /// </summary>
        public void Detach()
        {
            //Remove the reference to the panel.
            m_cPanel = null;
        }

        /// <summary>
        /// A mouse button event.
        /// </summary>
        public void OnMouseUp(object oSender, EPMouseEventArgs eArgs)
        {
            // The release is marked handled only if the last drag moved the camera. The flag is
            // cleared on every release.
            if (m_bDraggingCamera)
                eArgs.Handled = true;

            m_bDraggingCamera = false;
        }

        /// <summary>
        /// A mouse button event
        /// </summary>
        public void OnMouseDown(object oSender, EPMouseEventArgs eArgs)
        {
        }

        /// <summary>
        /// Pan the camera.
        /// </summary>
        public void OnMouseDrag(MousePanel cPanel, ref bool bCancel)
        {
            //Check to see if the mouse is dragging on the panel.
            if (!(cPanel.Parent is ElectronPanel) || m_cPanel.NDWindow == null)
                return;

            // Reset on each drag event and set again below only if this event moved the camera. A
            // drag that ends without moving leaves the mouse-up unhandled.
            m_bDraggingCamera = false;

            //Rotate the camera by turning the vector.
            bool bCameraMoved = false;
            // Orbit with a middle drag, or a right drag with Control. A right drag without Control
            // does nothing in this receiver.
            if (cPanel.MiddleButton || (cPanel.RightButton && cPanel.ControlKey))
            {
                // 0.01 radian per pixel: a 100-pixel drag changes theta or phi by 1 radian.
                float fDeltaYaw = (float)cPanel.XDelta * 0.01f;
                float fDeltaPitch = (float)-cPanel.YDelta * 0.01f;

                m_cState.FocusTheta += fDeltaYaw;
                m_cState.FocusPhi += fDeltaPitch;
                // Theta is kept in [-pi, pi] by whole turns: 3.5 becomes about -2.78.
                while (m_cState.FocusTheta < -Math.PI)
                    m_cState.FocusTheta += (float)(Math.PI + Math.PI);
                while (m_cState.FocusTheta > Math.PI)
                    m_cState.FocusTheta -= (float)(Math.PI + Math.PI);

                // Clamped to [PitchMin, PitchMax]; with the defaults that is [0.1, pi/2].
                m_cState.FocusPhi = Math.Min(m_cState.PitchMax, m_cState.FocusPhi);
                m_cState.FocusPhi = Math.Max(m_cState.PitchMin, m_cState.FocusPhi);

                bCameraMoved = true;
            }

            //Modify the focus point
            bool bCameraPanned = false;
            Vector3 cTranslation = new Vector3(0, 0, 0);
            // A left drag with Control pans the focus at 0.05 unit per pixel: X and Y from the
            // drag, or with Shift only Z from vertical drag. A drag with left and middle buttons
            // together both pans and orbits.
            if (cPanel.LeftButton && cPanel.ControlKey)
            {
                if (!cPanel.ShiftKey)
                {
                    cTranslation.X = (float)cPanel.XDelta * 0.05f;
                    cTranslation.Y = (float)cPanel.YDelta * 0.05f;
                }
                else
                {
                    cTranslation.Z = (float)cPanel.YDelta * 0.05f;
                }
                bCameraPanned = true;
            }
            if (bCameraPanned == true)
            {
                // Turned about Z by theta + pi/2, so the pan follows the camera's heading but
                // ignores phi. A Z rotation leaves Z unchanged, so a Shift drag is a straight
                // vertical move.
                cTranslation = RHMatrix.RotationZ(m_cState.FocusTheta + (float)(Math.PI / 2)).TransformCoordinate(cTranslation);
                // Written to the state directly rather than through FocusPoint, so UpdateCamera
                // runs once below.
                m_cState.FocusPoint = (Vector3Ser)Vector3.Add((Vector3)m_cState.FocusPoint, cTranslation);

                UpdateCamera();
                bCancel = true;
                m_bDraggingCamera = true;
            }

            //Rotate the camera by turning the vector.
            if (bCameraMoved == true)
            {
                UpdateCamera();
                bCancel = true;
                m_bDraggingCamera = true;
            }
        }

        /// <summary>
        /// The mouse wheel was turned.
        /// </summary>
        public void OnMouseWheel(object oSender, EPMouseEventArgs eArgs)
        {
            //Process the event.
            MousePanel cPanel = oSender as MousePanel;
            if (cPanel == null)
                return;

            if (!(cPanel.Parent is ElectronPanel))
                return;

            //Check to see if the mouse wheel has been moved.
            if (cPanel.WheelDelta != 0)
            {
                //Modify the distance.
                float fDistanceDelta = cPanel.WheelDelta * 3.0f / 333.0f;
                // Zoom scales with distance by ln(D/25) + e + 0.1. At D = 25 the factor is about
                // 2.82, so a delta of 120 (1.081) moves about 3.05. At D = 2.5 the factor is about
                // 0.52, and the move is about 0.56.
                fDistanceDelta *= (float)(Math.Log(Distance / 25.0f) + Math.E + 0.10f);
                // Forces a step of at least 0.05 in the wheel's direction. This also restores the
                // sign when the log factor turns negative, which happens below D of about 1.49.
                fDistanceDelta = cPanel.WheelDelta <= 0 ? Math.Min(fDistanceDelta, -0.05f) : Math.Max(fDistanceDelta, 0.05f);
                // The Distance setter clamps at DistanceMin and already updates the camera.
                Distance -= fDistanceDelta * m_cState.MouseWheelSpeed;

                //Update the camera.
                UpdateCamera();

                //Mark the event as handled.
                eArgs.Handled = true;
            }
        }

        /// <summary>
        /// The mouse moved.
        /// </summary>
        public void OnMouseMove(object oSender, EPMouseEventArgs eArgs)
        {
        }

        /// <summary>
        /// The key was released.
        /// </summary>
        public void OnKeyUp(object oSender, EPKeyEventArgs eArgs)
        {
        }

        /// <summary>
        /// A key was pressed.
        /// </summary>
        public void OnKeyDown(object oSender, EPKeyEventArgs eArgs)
        {
        }

        /// <summary>
        /// A key press occurred.
        /// </summary>
        public void OnKeyPress(object oSender, EPKeyPressEventArgs eArgs)
        {
        }

        /// <summary>
        /// The mouse button is being held down.
        /// </summary>
        public void OnMouseButtonHeld(object oSender, ref bool bCancel)
        {
        }

        /// <summary>
        /// Lost focus.
        /// </summary>
        public void OnLostFocus(object oSender, EventArgs eArgs)
        {
        }

        /// <summary>
        /// Focus on a position.
        /// </summary>
        public bool FocusOn(Vector3 cPosition)
        {
            // Only the focus moves; angles and distance are kept.
            FocusPoint = cPosition;
            return true;
        }

        /// <summary>
        /// Process a dialog key.
        /// Defaults to true.  Always returns true.
        /// </summary>
        public bool ProcessDialogKey(Keys keyData)
        {
            return true;
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Retrieve the camera position.
        /// </summary>
        void GetPositionAndOrientation(ref Vector3 cPosition, ref RHQuaternion cOrientation)
        {
            // Same spherical placement as the model viewer receiver: unit X turned by theta about
            // Z, then by phi about the turned Y, scaled by Distance and added to the focus.
            Vector3 cUp = new Vector3(0, 1, 0);
            cUp = RHMatrix.RotationZ(m_cState.FocusTheta).TransformCoordinate(cUp);
            Vector3 cForward = new Vector3(0, 0, 1);
            cForward = RHMatrix.RotationZ(m_cState.FocusTheta).TransformCoordinate(cForward);
            cForward = RHMatrix.RotationAxis(cUp, m_cState.FocusPhi).TransformCoordinate(cForward);

            cPosition = new Vector3(1, 0, 0);
            cPosition = RHMatrix.RotationZ(m_cState.FocusTheta).TransformCoordinate(cPosition);
            cPosition = RHMatrix.RotationAxis(cUp, m_cState.FocusPhi).TransformCoordinate(cPosition);

            cPosition = cPosition * Distance;
            // Vector3Ser is converted by explicit cast wherever it is read or written.
            cPosition += (Vector3)m_cState.FocusPoint;

            Vector3 cDirection = (Vector3)m_cState.FocusPoint;
            cDirection -= cPosition;
            cDirection = MathUtils.NormalizeVector3(cDirection);

            // With the eye at the origin the look matrix is a pure rotation, so only the
            // orientation is taken from it.
            RHMatrix cLook = RHMatrix.LookAtRH(Vector3.Zero, cDirection, cForward);
            cOrientation = RHQuaternion.RotationMatrix(cLook);
        }

        /// <summary>
        /// Update the camera.
        /// </summary>
        public void UpdateCamera()
        {
            // Skipped while AllowInput is false or no panel is attached. State changes made
            // meanwhile show on the next UpdateCamera call after it is turned back on, or on Attach.
            if (m_bAllowInput && m_cPanel != null)
            {
                //Calculate position and orientation.
                Vector3 cPosition = Vector3.Zero; ;
                RHQuaternion cOrientation = RHQuaternion.Identity; ;
                GetPositionAndOrientation(ref cPosition, ref cOrientation);

                //Set the camera.
                m_cPanel.CameraPosition = cPosition;
                m_cPanel.CameraOrientation = cOrientation;
            }
        }
        #endregion
    }
}
