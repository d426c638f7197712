/*
 * Lets the user sample terrain height by clicking in an electron panel. A left mouse-up without
 * Ctrl sends a synchronous terrain pick at the cursor, and HandleSelectTerrain reads the reply,
 * hands the altitude to the terrain editor and switches the area viewer back to terrain painting.
 * A right mouse-up switches back without sampling. Attach must run before any click, because the
 * pick and the scene check both go through the stored panel's window.
 */
using DaltaVex.NetDisplay;
using System;
using System.IO;
using System.Numerics;
using System.Windows.Forms;
using DaltaVex.UI;
using DaltaVex.UI.Input;
using IxvaBex.NWN2.NetDisplay;

namespace IxvaBex.NWN2.Views.Input
{
    public class EyedropTerrainInputReceiver : IElectronPanelInputReceiver
    {

        private object m_oTag;
        public object Tag
        {
            get
            {
                return m_oTag;
            }
            set
            {
                m_oTag = value;
            }
        }

        public void OnMouseDown(object oSender, EPMouseEventArgs eArgs)
        {
            if (eArgs.Button == MouseButtons.Right && eArgs.Button == MouseButtons.Left &&
                (Control.ModifierKeys & Keys.Control) == 0)
            {
                eArgs.Handled = true;
            }
        }

        /// <summary>
        /// Set by Attach and cleared by Detach; every pick and scene check dereferences it, so
        /// input arriving after Detach would throw a NullReferenceException.
        /// </summary>
        ElectronPanel m_cPanel;
        public void Attach(DaltaVex.UI.ElectronPanel cPanel)
        {
            m_cPanel = cPanel;
        }
        public void Detach()
        {
            m_cPanel = null;
        }

        public void OnMouseUp(object oSender, EPMouseEventArgs eArgs)
        {
            if (eArgs.Button == MouseButtons.Left &&
                (Control.ModifierKeys & Keys.Control) == 0)
            {
                byte[] acResponse = null;
                bool bCancel = false;

                // The request, the wait and the end must stay in this order inside one
                // synchronized bracket; the wait matches the TerrainPickResults reply against the
                // request ID that TerrainPick returns.
                NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
                int iRequestID = NWN2NetDisplayManager.Instance.TerrainPick(m_cPanel.NDWindow, eArgs.X, eArgs.Y);
                NWN2NetDisplayManager.Instance.WaitForMessageSynchronous(NetDisplayMessageType.TerrainPickResults, out acResponse, iRequestID);
                NWN2NetDisplayManager.Instance.EndSynchronizedOperation();

                // A null response skips sampling, but the click is still marked handled either
                // way.
                if (acResponse != null)
                {
                    HandleSelectTerrain(acResponse, ref bCancel);
                }
                eArgs.Handled = true;
            }
            else if (eArgs.Button == MouseButtons.Right)
            {
                // The mode is switched only when the active viewer is an area viewer; the release
                // is marked handled regardless.
                if (IxvaBexMainForm.App.GetActiveViewer() is NWN2AreaViewer)
                    NWN2AreaViewer.MouseMode = MouseMode.PaintTerrain;

                eArgs.Handled = true;
            }
        }

        public void OnMouseWheel(object oSender, EPMouseEventArgs eArgs)
        {
        }
        public void OnMouseDrag(MousePanel cPanel, ref bool bCancel)
        {
            // Uses the same left-without-Ctrl test as OnMouseUp and sets bCancel for it; drags
            // with Ctrl held or with other buttons are left alone.
            if (cPanel.LeftButton && (Control.ModifierKeys & Keys.Control) == 0)
                bCancel = true;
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
        public bool FocusOn(Vector3 cPosition)
        {
            return false;
        }
        public bool ProcessDialogKey(Keys keyData)
        {
            return true;
        }

        /// <summary>
        /// Reply layout: Int32 scene ID, Int32 hit flag, then three Singles, of which only the
        /// third is used as the altitude. bCancel is only read here, and the caller always passes
        /// false.
        /// </summary>
        void HandleSelectTerrain(byte[] cMessage, ref bool bCancel)
        {
            if (bCancel)
                return;

            BinaryReader cReader = new BinaryReader(new MemoryStream(cMessage));
            int iSceneID = cReader.ReadInt32();
            // A reply for another scene throws instead of being ignored, so a sample is never
            // applied from the wrong scene.
            if (iSceneID != m_cPanel.NDWindow.Scene.ID)
            {
                throw new Exception("Got pick back for the wrong scene");
            }

            int iWasHit = cReader.ReadInt32();
            // Both reads only advance the reader past the two Singles that come before the
            // altitude.
            float fdiscard = cReader.ReadSingle();
            fdiscard = cReader.ReadSingle();
            float iTerrainAltitude = cReader.ReadSingle();

            // A zero hit flag leaves the editor's height and the mouse mode unchanged.
            if (iWasHit != 0)
            {
                IxvaBexMainForm.App.TerrainEditor.SetEyedropedHeightValue(iTerrainAltitude);
                if (IxvaBexMainForm.App.GetActiveViewer() is NWN2AreaViewer)
                    NWN2AreaViewer.MouseMode = MouseMode.PaintTerrain;
            }
        }
    }
}
