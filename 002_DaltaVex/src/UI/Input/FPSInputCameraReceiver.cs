using System;
using System.Numerics;
using System.Windows.Forms;
using DaltaVex.TORMERENMath;
using DaltaVex.UI;
using DaltaVex.Utils;

namespace DaltaVex.UI.Input
{
    /// <summary>
    /// First-person shooter style input-receiver.
    /// </summary>
    public class FPSInputCameraReceiver : IElectronPanelCameraInputReceiver
    {
        #region Member Variables
        /// <summary>
        /// Holds yaw, pitch and position; the panel's camera is always rebuilt from this state,
        /// never read back into it.
        /// </summary>
        FPSInputCameraReceiverState m_cState = new FPSInputCameraReceiverState();
        #endregion

        #region Member Variables
        object m_oTag = null;
        ElectronPanel m_cPanel = null;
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
            set { m_cState = value as FPSInputCameraReceiverState ?? m_cState; UpdateCamera(); }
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
        }

        /// <summary>
        /// A mouse button event.
        /// </summary>
        public void OnMouseUp(object oSender, EPMouseEventArgs eArgs)
        {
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
            //Get panel parent.
            ElectronPanel cParent = cPanel.Parent as ElectronPanel;

            //Check to see if the mouse is dragging on the panel.
            if (cParent == null)
                return;

            //Rotate camera.
            bool bCameraMoved = false;

            RHMatrix mRotation = RHMatrix.RotationQuaternion(cParent.CameraOrientation);
            Vector3 oVector = cParent.CameraPosition;
           
            //Mouse rotation only occurs when dragged with right or
            //middle mouse button.
            if (cPanel.RightButton || cPanel.MiddleButton)
            {
                // 0.01 radian per pixel, negated: a 100-pixel drag to the right lowers yaw by 1
                // radian.
                float fDeltaYaw = -cPanel.XDelta * 0.01f;
                float fDeltaPitch = -cPanel.YDelta * 0.01f;
                m_cState.CameraYaw += fDeltaYaw;
                m_cState.CameraPitch += fDeltaPitch;

                // Pitch is clamped to [-pi/2, pi/2] so the view never tips past straight up or
                // down. Yaw is left unbounded and may grow without limit.
                m_cState.CameraPitch = Math.Max(-((float)Math.PI / 2.0f), m_cState.CameraPitch);
                m_cState.CameraPitch = Math.Min(((float)Math.PI / 2.0f), m_cState.CameraPitch);

                bCameraMoved = true;
            }

            //Move camera.
            bool bCameraPanned = false;
            // Left drag moves the stored position 0.1 unit per pixel in world axes, not camera
            // axes: X from horizontal and Z from vertical drag. With Shift held, only Y moves,
            // from vertical drag.
            Vector3 cTranslation = new Vector3(0, 0, 0);
            if (cPanel.LeftButton)
            {
                if (!cPanel.ShiftKey)
                {
                    cTranslation.X = cPanel.XDelta * 0.1f;
                    cTranslation.Z = -cPanel.YDelta * 0.1f;
                }
                else
                {
                    cTranslation.Y = -cPanel.YDelta * 0.1f;
                }
                m_cState.CameraPosition +=cTranslation;
                bCameraPanned = true;
            }

            //Update the camera.
            if (bCameraPanned | bCameraMoved)
            {
                // Only reached when the camera changed, so bCancel stays as passed in for drags
                // that did nothing here.
                UpdateCamera();
                bCancel = true;
            }
        }

        /// <summary>
        /// Lost input focus.
        /// </summary>
        public void OnLostFocus(object oSender, EventArgs eArgs)
        {
        }

        /// <summary>
        /// The wheel delta is used to zoom the camera.
        /// </summary>
        public void OnMouseWheel(object sender, EPMouseEventArgs eArgs)
        {
            //Process the event.
            MousePanel cPanel = sender as MousePanel;
            if (cPanel == null)
                return;

            ElectronPanel cParent = cPanel.Parent as ElectronPanel;
            if (cParent == null)
                return;

            //Check to see if the mouse wheel has been moved.
            if (cPanel.WheelDelta != 0)
            {
                Vector3 cOffset = Vector3.Zero;
                // Scaled by 3/50: a delta of 120 gives 7.2 units along the camera's local Y axis.
                cOffset.Y = cPanel.WheelDelta * 3.0f / 50;
               
                // The delta is cleared once read; cOffset already holds its value.
                cPanel.ClearWheelDelta();

                RHMatrix mTransform = RHMatrix.RotationQuaternion(cParent.CameraOrientation);
				// Turns the local offset into world space using the panel's current orientation.
				cOffset = mTransform.TransformCoordinate(cOffset);

                // Moves both the stored position and the panel's camera, so later UpdateCamera
                // calls keep the zoom.
                m_cState.CameraPosition += cOffset;
                cParent.CameraPosition += cOffset;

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
        /// Focus on position.
        /// </summary>
        public bool FocusOn(Vector3 cPosition)
        {
            // Always false; this receiver has no focus point to move to.
            return false;
        }
        #endregion
        #region Methods (Event Handlers)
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
        /// Update the camera.
        /// </summary>
        void UpdateCamera()
        {
            //Set the camera.
            if (m_cPanel != null)
            {
                // Runs only after Attach has stored a panel. Before that, state changes are kept
                // but not shown.
                Vector3 cPosition = Vector3.Zero;
                RHQuaternion cOrientation = RHQuaternion.Identity;
                GetPositionAndOrientation(ref cPosition, ref cOrientation);
                m_cPanel.CameraPosition = cPosition;
                m_cPanel.CameraOrientation = cOrientation;
            }
        }

        /// <summary>
        /// Retrieve the camera position.
        /// </summary>
        void GetPositionAndOrientation(ref Vector3 cPosition, ref RHQuaternion cOrientation)
        {
			// Order matters: the pitch quaternion is multiplied by the yaw quaternion, and
			// quaternion products do not commute.
			cOrientation = RHQuaternion.RotationYawPitchRoll(0, m_cState.CameraPitch, 0);
			cOrientation.Multiply(RHQuaternion.RotationYawPitchRoll(m_cState.CameraYaw, 0, 0));

            cPosition = m_cState.CameraPosition;
        }
        #endregion
    }
}
