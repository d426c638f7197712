/*
 * Rotates a single NetDisplayObject (UnitObject) while the left button drags: Ctrl turns it about
 * X, Shift about Y and no modifier about Z, by the horizontal mouse delta times 0.01. After each
 * step the object is moved to where the new orientation carries the +Y unit vector, position and
 * orientation are sent to the display manager, and OrientationChanged is raised. Left mouse up and
 * down are marked handled so other receivers do not act on them. Nothing happens until UnitObject
 * is set and a synchronous display manager is active.
 */
using System;
using System.Windows.Forms;
using DaltaVex.NetDisplay;
using DaltaVex.TORMERENMath;

namespace DaltaVex.UI.Input
{
    public class OrientationControlMovementReceiver : IElectronPanelInputReceiver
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

        public event EventHandler OrientationChanged;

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
        /// Runs only with a synchronous manager, an attached panel that has an NDWindow, and a
        /// UnitObject. With Ctrl and Shift both held no branch rotates, yet OrientationChanged is
        /// still raised and bCancel set.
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
                        // The angle is XDelta * 0.01, e.g. a 50-pixel horizontal drag gives 0.5.
                        RHMatrix cDeltaRotator = RHMatrix.RotationX(cPanel.XDelta * 0.01f);
                        // The delta rotation is combined as the second operand of the multiply,
                        // and the product becomes the stored orientation.
                        m_cUnitObject.Orientation = RHQuaternion.Multiply(m_cUnitObject.Orientation, RHQuaternion.RotationMatrix(cDeltaRotator));
                        // Places the object one unit from the origin along its rotated Y axis; an
                        // identity orientation puts it at (0,1,0).
                        m_cUnitObject.Position = m_cUnitObject.Orientation.TransformCoordinate(new System.Numerics.Vector3(0.0f, 1.0f, 0.0f));
                        // The position is sent before the orientation, both as absolute values.
                        NetDisplayManager.Instance.MoveObjects(new NetDisplayObjectCollection(new object[] { m_cUnitObject }), ChangeType.Absolute, false, m_cUnitObject.Position);
                        NetDisplayManager.Instance.RotateObject(m_cUnitObject, ChangeType.Absolute, m_cUnitObject.Orientation);
                    }
                    else if (!cPanel.ControlKey && cPanel.ShiftKey)
                    {
                        RHMatrix cDeltaRotator = RHMatrix.RotationY(cPanel.XDelta * 0.01f);
                        m_cUnitObject.Orientation = RHQuaternion.Multiply(m_cUnitObject.Orientation, RHQuaternion.RotationMatrix(cDeltaRotator));
                        m_cUnitObject.Position = m_cUnitObject.Orientation.TransformCoordinate(new System.Numerics.Vector3(0.0f, 1.0f, 0.0f));
                        NetDisplayManager.Instance.MoveObjects(new NetDisplayObjectCollection(new object[] { m_cUnitObject }), ChangeType.Absolute, false, m_cUnitObject.Position);
                        NetDisplayManager.Instance.RotateObject(m_cUnitObject, ChangeType.Absolute, m_cUnitObject.Orientation);
                    }
                    else if (!cPanel.ControlKey && !cPanel.ShiftKey)
                    {
                        RHMatrix cDeltaRotator = RHMatrix.RotationZ(cPanel.XDelta * 0.01f);
                        m_cUnitObject.Orientation = RHQuaternion.Multiply(m_cUnitObject.Orientation, RHQuaternion.RotationMatrix(cDeltaRotator));
                        m_cUnitObject.Position = m_cUnitObject.Orientation.TransformCoordinate(new System.Numerics.Vector3(0.0f, 1.0f, 0.0f));
                        NetDisplayManager.Instance.MoveObjects(new NetDisplayObjectCollection(new object[] { m_cUnitObject }), ChangeType.Absolute, false, m_cUnitObject.Position);
                        NetDisplayManager.Instance.RotateObject(m_cUnitObject, ChangeType.Absolute, m_cUnitObject.Orientation);
                    }

                    if (OrientationChanged != null)
                    {
                        OrientationChanged(this, EventArgs.Empty);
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
