using System;
using System.Numerics;
using System.Windows.Forms;
using DaltaVex.TORMERENMath;

namespace DaltaVex.UI.Input
{
    /// <summary>
    /// The input receiver acts like NWN2's model viewer camera.
    /// </summary>
    public class ModelViewerInputCameraReceiver : IElectronPanelCameraInputReceiver
    {
        #region Member Variables
        /// <summary>
        /// Angles, distance and focus point; the camera is always rebuilt from this state.
        /// </summary>
        ModelViewerInputCameraReceiverState m_cState = new ModelViewerInputCameraReceiverState();
        #endregion

        #region Properties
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
            set { m_cState = value as ModelViewerInputCameraReceiverState ?? m_cState; UpdateCamera(); }
        }

        /// <summary>
        /// The Focus Position
        /// </summary>
        public Vector3 FocusPoint { get { return m_cState.FocusPoint; } set { m_cState.FocusPoint = value; UpdateCamera();  } }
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

			// Middle or right drag with Control orbits. The same buttons without Control pan the
			// focus point below.
			bool bCameraMoved = false;
			if (cPanel.MiddleButton || cPanel.RightButton)
			{
				if (cPanel.ControlKey)
				{
					// 0.01 radian per pixel: a 100-pixel drag changes theta or phi by 1 radian.
					float fDeltaYaw = (float)cPanel.XDelta * 0.01f;
					float fDeltaPitch = (float)-cPanel.YDelta * 0.01f;

					m_cState.FocusTheta += fDeltaYaw;
					m_cState.FocusPhi += fDeltaPitch;
					// Theta is kept in [-pi, pi] by adding or removing whole turns: 3.5 becomes
					// about -2.78. The loops handle steps of any size.
					while (m_cState.FocusTheta < -Math.PI)
						m_cState.FocusTheta += (float)(Math.PI + Math.PI);
					while (m_cState.FocusTheta > Math.PI)
						m_cState.FocusTheta -= (float)(Math.PI + Math.PI);

					// Phi is clamped to [PitchMin, PitchMax]. Min is applied first, so if PitchMin
					// exceeds PitchMax the result is PitchMin.
					m_cState.FocusPhi = Math.Min(m_cState.PitchMax, m_cState.FocusPhi);
					m_cState.FocusPhi = Math.Max(m_cState.PitchMin, m_cState.FocusPhi);

					bCameraMoved = true;
				}
			}

            //Modify the focus point
            bool bCameraPanned = false;
            Vector3 cTranslation = new Vector3(0, 0, 0);
			if (cPanel.MiddleButton || cPanel.RightButton)
			{
                if (!cPanel.ControlKey)
                {
                    // 0.01 unit per pixel along camera-space X and Z, both negated.
                    cTranslation.X = (float)-cPanel.XDelta * 0.01f;
                    cTranslation.Z = (float)-cPanel.YDelta * 0.01f;
                    bCameraPanned = true;
                }
			}
			if (bCameraPanned == true)
			{
                // Turns the camera-space offset into world space with the panel's current
                // orientation, so the pan follows the view.
                cTranslation = m_cPanel.CameraOrientation.TransformCoordinate(cTranslation);
                // The FocusPoint setter runs UpdateCamera as well.
                FocusPoint = Vector3.Add(FocusPoint, cTranslation);

                UpdateCamera();
				bCancel = true;
			}

			//Rotate the camera by turning the vector.
			if (bCameraMoved == true)
			{
				UpdateCamera();
				bCancel = true;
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

			// Only wheel events from a MousePanel inside an ElectronPanel zoom. Zoom is linear: a
			// delta of 120 at speed 1 moves 360/333, about 1.08 units. The Distance setter clamps
			// at DistanceMin and updates the camera.
			if (!(cPanel.Parent is ElectronPanel))
				return;

			//Check to see if the mouse wheel has been moved.
			if (cPanel.WheelDelta != 0)
			{
				//Modify the distance.
				Distance -= cPanel.WheelDelta * 3.0f / 333.0f * m_cState.MouseWheelSpeed;

				//Update the camera.
				UpdateCamera();

				//Mark the event as handled.
				eArgs.Handled = true;
			}
        }

        /// <summary>
        /// Lost input focus.
        /// </summary>
        public void OnLostFocus(object oSender, EventArgs eArgs)
        {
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
        /// Focus on a position.
        /// </summary>
        public bool FocusOn(Vector3 cPosition)
        {
            // Only the focus moves; angles and distance are kept, so the camera keeps its offset
            // from the new point.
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
            // Spherical placement: the unit X axis is turned by theta about Z, then by phi about
            // the turned Y axis, then scaled by Distance and added to the focus. With theta 0 and
            // phi 0 the camera sits at focus + (Distance, 0, 0).
            Vector3 cUp = new Vector3(0, 1, 0);
            cUp = RHMatrix.RotationZ(m_cState.FocusTheta).TransformCoordinate(cUp);
            // The Z axis carried through the same two rotations is passed to LookAtRH as the up
            // vector.
            Vector3 cForward = new Vector3(0, 0, 1);
			cForward = RHMatrix.RotationZ(m_cState.FocusTheta).TransformCoordinate(cForward);
            cForward = RHMatrix.RotationAxis(cUp, m_cState.FocusPhi).TransformCoordinate(cForward);

            cPosition = new Vector3(1, 0, 0);
            cPosition = RHMatrix.RotationZ(m_cState.FocusTheta).TransformCoordinate(cPosition);
            cPosition = RHMatrix.RotationAxis(cUp, m_cState.FocusPhi).TransformCoordinate(cPosition);

			cPosition = cPosition * Distance;
			cPosition = cPosition + FocusPoint;

			// Direction from camera to focus. With the eye at the origin the look matrix is a pure
			// rotation, so only the orientation is taken from it.
			Vector3 cDirection = FocusPoint;
			cDirection = cDirection - cPosition;
            cDirection = MathUtils.NormalizeVector3(cDirection);

			RHMatrix cLook = RHMatrix.LookAtRH(Vector3.Zero, cDirection, cForward);
			cOrientation = RHQuaternion.RotationMatrix(cLook);
        }

        /// <summary>
        /// Update the camera.
        /// </summary>
        public void UpdateCamera()
        {
            //Calculate position and orientation.
            Vector3 cPosition = Vector3.Zero; ;
            // Called by Attach and by every setter that changes placement. It pushes both position
            // and orientation to the panel.
            RHQuaternion cOrientation = RHQuaternion.Identity; ;
            GetPositionAndOrientation(ref cPosition, ref cOrientation);

            //Set the camera.
            if (m_cPanel == null)
                return;
            m_cPanel.CameraPosition = cPosition;
            m_cPanel.CameraOrientation = cOrientation;
        }
        #endregion
    }
}
