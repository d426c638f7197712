/*
 * Moves a single NetDisplayObject (UnitObject) around the origin while the left button drags. Its
 * position vector is rotated about X with Ctrl, about Y with Shift, or about Z with no modifier,
 * by the horizontal mouse delta times 0.01. Rotation keeps the vector's length, so a unit vector
 * stays unit length. The new position is sent to the display manager as an absolute move and
 * PositionChanged is raised; the orientation is never touched.
 */
using System;
using System.Windows.Forms;
using DaltaVex.NetDisplay;
using DaltaVex.TORMERENMath;

namespace DaltaVex.UI.Input
{
    public class UnitVectorControlMovementReceiver : IElectronPanelInputReceiver
    {
        private object m_oTag;
        private ElectronPanel m_cPanel;
        private NetDisplayObject m_cUnitObject;
        public object Tag
        {
            get { return m_oTag; }
            set { m_oTag = value; }
        }

        /// <summary>
        /// Must be set before drags have any effect.
        /// </summary>
        public NetDisplayObject UnitObject
        {
            get { return m_cUnitObject; }
            set { m_cUnitObject = value; }
        }

        public event EventHandler PositionChanged;

        public void Attach(ElectronPanel cPanel)
        {
            m_cPanel = cPanel;
        }

        public void Detach()
        {
            m_cPanel = null;
        }

        public void OnMouseUp(object oSender, EPMouseEventArgs eArgs)
        {
            if (eArgs.Button == MouseButtons.Left)
            {
                eArgs.Handled = true;
            }
        }

        public void OnMouseDown(object oSender, EPMouseEventArgs eArgs)
        {
            if (eArgs.Button == MouseButtons.Left)
            {
                eArgs.Handled = true;
            }
        }

        /// <summary>
        /// Same preconditions as the orientation receiver; with Ctrl and Shift both held the
        /// position is unchanged, yet PositionChanged is still raised and bCancel set.
        /// </summary>
        public void OnMouseDrag(MousePanel cPanel, ref bool bCancel)
        {
            // Nothing can happen without a synchronous ND manager.
            if ((NetDisplayManager.Instance is SynchronousNetDisplayManager) && (m_cPanel.NDWindow != null) && (m_cUnitObject != null))
            {
                if (cPanel.LeftButton)
                {
                    if (cPanel.ControlKey && !cPanel.ShiftKey)
                    {
                        // E.g. an XDelta of 157 gives an angle of 1.57, about a quarter turn,
                        // which moves (0,1,0) onto the Z axis.
                        RHMatrix cDeltaRotator = RHMatrix.RotationX(cPanel.XDelta * 0.01f);

                        System.Numerics.Vector3 cVector = m_cUnitObject.Position;
                        cVector = cDeltaRotator.TransformCoordinate(cVector);
                        
                        m_cUnitObject.Position = cVector;
                        // The local copy is written back to the object and sent as an absolute
                        // move, so the object and the display receive the same vector.
                        NetDisplayManager.Instance.MoveObjects(new NetDisplayObjectCollection(new object[] { m_cUnitObject }), ChangeType.Absolute, false, cVector);
                    }
                    else if (!cPanel.ControlKey && cPanel.ShiftKey)
                    {
                        RHMatrix cDeltaRotator = RHMatrix.RotationY(cPanel.XDelta * 0.01f);

                        System.Numerics.Vector3 cVector = m_cUnitObject.Position;
                        // A vector lying on the Y axis, such as (0,1,0), is left unchanged by this
                        // Y rotation.
                        cVector = cDeltaRotator.TransformCoordinate(cVector);

                        m_cUnitObject.Position = cVector;
                        NetDisplayManager.Instance.MoveObjects(new NetDisplayObjectCollection(new object[] { m_cUnitObject }), ChangeType.Absolute, false, cVector);
                    }
                    else if (!cPanel.ControlKey && !cPanel.ShiftKey)
                    {
                        RHMatrix cDeltaRotator = RHMatrix.RotationZ(cPanel.XDelta * 0.01f);

                        System.Numerics.Vector3 cVector = m_cUnitObject.Position;
                        cVector = cDeltaRotator.TransformCoordinate(cVector);

                        m_cUnitObject.Position = cVector;
                        NetDisplayManager.Instance.MoveObjects(new NetDisplayObjectCollection(new object[] { m_cUnitObject }), ChangeType.Absolute, false, cVector);
                    }

                    if (PositionChanged != null)
                    {
                        PositionChanged(this, EventArgs.Empty);
                    }
                    // Setting bCancel marks the drag as consumed by this receiver.
                    bCancel = true;
                }
            }
        }

        public void OnMouseWheel(object oSender, EPMouseEventArgs eArgs)
        {
        }

        public void OnMouseMove(object oSender, EPMouseEventArgs eArgs)
        {
        }

        public void OnKeyUp(object oSender, EPKeyEventArgs eArgs)
        {
        }

        public void OnKeyDown(object oSender, EPKeyEventArgs eArgs)
        {
        }

        public void OnKeyPress(object oSender, EPKeyPressEventArgs eArgs)
        {
        }

        public void OnMouseButtonHeld(object oSender, ref bool bCancel)
        {
        }

        public void OnLostFocus(object oSender, EventArgs eArgs)
        {
        }

        public bool FocusOn(System.Numerics.Vector3 cPosition)
        {
            return false;
        }

        public bool ProcessDialogKey(Keys keyData)
        {
            return true;
        }
    }
}
