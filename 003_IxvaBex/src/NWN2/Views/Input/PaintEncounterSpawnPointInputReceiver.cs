/*
 * Places encounter spawn points by clicking terrain. A left mouse-down without Ctrl sends a
 * synchronous terrain pick, and HandlePaintObject turns a hit into a new spawn point on the
 * encounter that comes first in the area viewer's selection. Mouse-up and drag events passing the
 * same left-without-Ctrl test are only marked handled or cancelled, and Escape returns the viewer
 * to object selection. Attach must run before any click, because picks go through the stored
 * panel.
 */
using DaltaVex.NetDisplay;
using System;
using System.IO;
using System.Windows.Forms;
using DaltaVex.UI;
using DaltaVex.UI.Input;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.TypedCollections;
using DaltaVex.Utils;
using IxvaBex.NWN2.Data.Templates;
using System.Numerics;
using IxvaBex.NWN2.NetDisplay;

namespace IxvaBex.NWN2.Views.Input
{
    public class PaintEncounterSpawnPointInputReceiver : IElectronPanelInputReceiver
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

        public bool ProcessDialogKey(Keys keyData)
        {
            return true;
        }

        public void OnMouseDown(object oSender, EPMouseEventArgs eArgs)
        {
            if (eArgs.Button == MouseButtons.Left && (Control.ModifierKeys & Keys.Control) == 0)
            {
                byte[] acResponse = null;
                bool bCancel = false;

                // The request, the wait for the TerrainPickResults reply carrying this request ID,
                // and the end stay together in one synchronized bracket.
                NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
                int iRequestID = NWN2NetDisplayManager.Instance.TerrainPick(m_cPanel.NDWindow, eArgs.X, eArgs.Y);
                NWN2NetDisplayManager.Instance.WaitForMessageSynchronous(NetDisplayMessageType.TerrainPickResults, out acResponse, iRequestID);
                NWN2NetDisplayManager.Instance.EndSynchronizedOperation();

                if (acResponse != null)
                {
                    HandlePaintObject(acResponse, ref bCancel);
                }
                // The press is marked handled even when no response came back.
                eArgs.Handled = true;
            }
        }

        ElectronPanel m_cPanel;
        public void Attach(DaltaVex.UI.ElectronPanel cPanel)
        {
            m_cPanel = cPanel;
        }
        public void OnMouseUp(object oSender, EPMouseEventArgs eArgs)
        {
            if (eArgs.Button == MouseButtons.Left &&
                (Control.ModifierKeys & Keys.Control) == 0)
            {
                // The release that follows a paint click is marked handled too, under the same
                // test as the press.
                eArgs.Handled = true;
            }
        }
        public void OnLostFocus(object oSender, EventArgs eArgs)
        {
        }
        public bool FocusOn(Vector3 cPosition)
        {
            return false;
        }
        public void OnKeyDown(object oSender, EPKeyEventArgs eArgs)
        {
            // Escape sets the shared area-viewer mouse mode to SelectObjects; all other keys are
            // ignored.
            if (eArgs.KeyCode == Keys.Escape)
            {
                NWN2AreaViewer.MouseMode = MouseMode.SelectObjects;
            }
        }
        public void Detach()
        {
            m_cPanel = null;
        }
        public void OnKeyUp(object oSender, EPKeyEventArgs eArgs)
        {
        }
        public void OnMouseMove(object oSender, EPMouseEventArgs eArgs)
        {
        }
        public void OnMouseButtonHeld(object oSender, ref bool bCancel)
        {
        }
        public void OnKeyPress(object oSender, EPKeyPressEventArgs eArgs)
        {
        }
        public void OnMouseWheel(object oSender, EPMouseEventArgs eArgs)
        {
        }
        public void OnMouseDrag(MousePanel cPanel, ref bool bCancel)
        {
            // Sets bCancel under the same left-without-Ctrl test that OnMouseDown uses to paint.
            if (cPanel.LeftButton && (Control.ModifierKeys & Keys.Control) == 0)
                bCancel = true;
        }

        /// <summary>
        /// Reply layout: Int32 scene ID, Int32 hit flag, then a Vector3 read by
        /// CommonUtils.ReadVector3. A reply for another scene throws, and a zero hit flag adds
        /// nothing.
        /// </summary>
        void HandlePaintObject(byte[] cMessage, ref bool bCancel)
        {
            if (bCancel)
                return;

            BinaryReader cReader = new BinaryReader(new MemoryStream(cMessage));
            int iSceneID = cReader.ReadInt32();
            if (iSceneID != m_cPanel.NDWindow.Scene.ID)
            {
                throw new Exception("Got paint spawn point location with wrong scene");
            }

            int iWasHit = cReader.ReadInt32();
            Vector3 cLocation = CommonUtils.ReadVector3(cReader);

            if (iWasHit != 0)
            {
                if (IxvaBexMainForm.App.GetActiveViewer() is NWN2AreaViewer cViewer)
                {
                    NWN2InstanceCollection cSelectedInstances = cViewer.SelectedInstances;
                    // Only the first selected instance is checked. If nothing is selected or that
                    // instance is not an NWN2EncounterInstance, the click adds no point, even when
                    // an encounter appears later in the selection.
                    if (cSelectedInstances.Count > 0 && cSelectedInstances[0] is NWN2EncounterInstance cEncounterInstance)
                    {
                        NWN2EncounterSpawnPoint cNewPoint = new NWN2EncounterSpawnPoint();
                        // The picked terrain location becomes the point's position through the
                        // explicit conversion to Vector3Ser.
                        cNewPoint.Position = (Vector3Ser)cLocation;

                        cEncounterInstance.SpawnPoints.Add(cNewPoint);

                        if (cNewPoint != null)
                        {
                            // Looks up the display objects tagged with the new point, applies
                            // SetFloatyHeight to them, then calls MoveObjects with a position
                            // change type and a zero vector.
                            NetDisplayObjectCollection cObjects = NWN2NetDisplayManager.Instance.Objects.GetObjectsByTag(cNewPoint);
                            NWN2NetDisplayManager.Instance.SetFloatyHeight(cObjects, true);
                            NetDisplayManager.Instance.MoveObjects(cObjects, (ChangeType)NWN2GameConst.NWN2ChangeType.VCT_POSITION, true, new Vector3(0, 0, 0));
                        }
                    }
                }
            }
        }
    }
}
