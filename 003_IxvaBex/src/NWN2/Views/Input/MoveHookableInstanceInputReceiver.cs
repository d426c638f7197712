/*
 * Drags selected hookable objects onto hook points in an electron panel. A mouse-down with no
 * modifier keys picks the objects under the cursor and remembers a selected hookable one as the
 * drag object. Each left-button drag step then searches for a hook point container under the
 * cursor and either attaches the object to it or unhooks it when none fits. The mouse-up picks
 * again, marks the event handled when the same object is still under the cursor after a hooking
 * drag, and then clears the drag state. Picking works only when NetDisplayManager.Instance is a
 * SynchronousNetDisplayManager, and Attach must have supplied the panel.
 */
using DaltaVex.NetDisplay;
using System;
using System.Windows.Forms;
using DaltaVex.UI;
using DaltaVex.UI.Input;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.TypedCollections;
using System.Numerics;
using IxvaBex.NWN2.NetDisplay;

namespace IxvaBex.NWN2.Views.Input
{
    public class MoveHookableInstanceInputReceiver : IElectronPanelInputReceiver
    {
        /// <summary>
        /// Rebuilt on every drag step to hold everything hooked to the dragged object, directly or
        /// through nested containers, so the search cannot hook the object onto its own children.
        /// </summary>
        NWN2InstanceCollection m_cIgnoreList = new NWN2InstanceCollection();

        ElectronPanel m_cPanel;
        object m_oTag;
        bool m_bWasMovingSelection = false;
        /// <summary>
        /// Becomes true after a drag step attaches the object. It is cleared when a step unhooks
        /// the object and at the end of every mouse-up that gets past the early return.
        /// </summary>
        bool m_bWasHookingSelection = false;
        /// <summary>
        /// Set only by HandleObjectPickResults, and only to an object that is both selected and
        /// tagged with an INWN2HookableInstance; the casts of its Tag in OnMouseDrag rely on this.
        /// </summary>
        NetDisplayObject m_cDragObject = null;
        bool m_bFoundTile = false;
        bool m_bFoundTileHookPoint = false;
        NWN2GameAreaTileData m_cFoundTile;
        float m_fFoundTileX = 0;
        float m_fFoundTileY = 0;
        DaltaVex.Utils.OEIHookPoint m_cFoundTileHookPoint = null;
        bool m_bUnHook = false;

        #region IElectronPanelInputReceiver Members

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
            m_bWasMovingSelection = false;
            m_bUnHook = false;
            SynchronousNetDisplayManager cNetDisplayManager = NetDisplayManager.Instance as SynchronousNetDisplayManager;

            if (cNetDisplayManager != null && eArgs.Button != MouseButtons.Middle)
            {
                if (eArgs.Button != MouseButtons.Right || (Control.ModifierKeys & Keys.Shift) > 0)
                {
                    // The pick runs only when no modifier keys are held at all.
                    if (Control.ModifierKeys == Keys.None)
                    {
                        byte[] acResponse = null;
                        bool bCancel = false;

                        // The request, the wait for the PickResults reply carrying this request
                        // ID, and the end stay together in one synchronized bracket.
                        cNetDisplayManager.BeginSynchronizedOperation();
                        int iRequestID = cNetDisplayManager.Pick(m_cPanel.NDWindow, eArgs.X, eArgs.Y, false);
                        cNetDisplayManager.WaitForMessageSynchronous(NetDisplayMessageType.PickResults, out acResponse, iRequestID);
                        cNetDisplayManager.EndSynchronizedOperation();

                        if (acResponse != null)
                        {
                            HandleObjectPickResults(acResponse, ref bCancel);
                        }
                    }
                }
            }
        }
        public void Attach(DaltaVex.UI.ElectronPanel cPanel)
        {
            m_cPanel = cPanel;
        }
        public void OnMouseUp(object oSender, EPMouseEventArgs eArgs)
        {
            SynchronousNetDisplayManager cNetDisplayManager = NetDisplayManager.Instance as SynchronousNetDisplayManager;

            // This is the exact inverse of the mouse-down gate; any release it rejects drops the
            // drag object without picking.
            if (cNetDisplayManager == null ||
                eArgs.Button == MouseButtons.Middle ||
                (eArgs.Button == MouseButtons.Right && (Control.ModifierKeys & Keys.Shift) == 0) ||
                Control.ModifierKeys != Keys.None)
            {
                m_cDragObject = null;
                return;
            }

            // Keeps the object picked at mouse-down, because the pick below overwrites
            // m_cDragObject.
            NetDisplayObject cDragObject = m_cDragObject;

            byte[] acResponse = null;
            bool bCancel = false;

            cNetDisplayManager.BeginSynchronizedOperation();
            int iRequestID = cNetDisplayManager.Pick(m_cPanel.NDWindow, eArgs.X, eArgs.Y, false);
            cNetDisplayManager.WaitForMessageSynchronous(NetDisplayMessageType.PickResults, out acResponse, iRequestID);
            cNetDisplayManager.EndSynchronizedOperation();

            if (acResponse != null)
            {
                HandleObjectPickResults(acResponse, ref bCancel);
            }

            if (m_bWasMovingSelection || m_bWasHookingSelection)
            {
                //Cancel the mouse up if we were dragging
                if (cDragObject == m_cDragObject &&
                    cDragObject != null)
                {
                    eArgs.Handled = true;
                }
            }

            // Resets state after every release that reaches this point; m_bWasMovingSelection is
            // reset by the next mouse-down instead.
            m_cDragObject = null;
            m_bWasHookingSelection = false;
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
            NWN2NetDisplayManager cManager = NWN2NetDisplayManager.Instance;

            // Nothing happens unless the left button is down, no modifiers are held and the
            // mouse-down found a draggable object.
            if (!m_cPanel.MousePanel.LeftButton || Control.ModifierKeys != Keys.None || m_cDragObject == null)
            {
                return;
            }

            m_cIgnoreList.Clear();
            bool bDidDragSomething = false;
            // Only containers have hooked children to exclude; for other objects the ignore list
            // stays empty.
            if (m_cDragObject.Tag is INWN2HookPointContainer)
                AddObjectsToHookIgnoreList(m_cDragObject.Tag as INWN2HookPointContainer);

            if (!bDidDragSomething)
            {
                // Searches at the current mouse position and skips both the ignore list and the
                // first selected hookable instance. That instance may differ from the dragged
                // object when several objects are selected.
                NDFindHookPointContainerHelper cHelper = new NDFindHookPointContainerHelper(m_cPanel.NDWindow, cPanel.MouseX, cPanel.MouseY, m_cIgnoreList, new NWN2InstanceCollection(new INWN2Instance[] { GetSelectedHookableInstance() as INWN2Instance }));
                // A found hook point is used when snapping is on; otherwise it is used only when
                // it is not a surface hook point. With snapping off, surfaces fall through to the
                // unhook branch.
                if (cHelper.Success && (IxvaBexMainForm.App.SnapOn || cHelper.FoundHookPoint.HookType != DaltaVex.IO.MDB.HookPointType.HookPointSurface))
                {
                    INWN2HookableInstance cHookableInstance = (m_cDragObject.Tag as INWN2HookableInstance);

                    //just because we found a container, doesn't mean we found a hookpoin that fits
                    INWN2HookPointContainer cHookPointContainer = cHelper.FoundHookPointContainer;

                    //Test finding a point of a compatiable HookType for this object
                    NWN2TemplateUtils.AttachHookableInstanceToHookPointContainerAtPoint(
                        cHookableInstance, cHelper.FoundHookPointContainer, cHelper.FoundHookPoint, cHelper.HookableSnapPoint);
                    m_bWasHookingSelection = true;
                }
                else
                {
                    bDidDragSomething = true;
                }
            }

            // When no container fits, the object is detached by clearing HookedTo, and the hooking
            // flag is dropped so a later mouse-up is not marked handled for this drag.
            if (bDidDragSomething)
            {
                INWN2HookableInstance cHookableInstance = (m_cDragObject.Tag as INWN2HookableInstance);
                cHookableInstance.HookedTo = null;
                m_bWasHookingSelection = false;
            }

            // bCancel is true only when this step attached the object.
            bCancel = m_bWasHookingSelection;
        }
        #endregion

        /// <summary>
        /// Decodes a PickResults reply with NDPickResultsMessage; a reply for another scene leaves
        /// m_cDragObject null. Among the picked IDs, the last one that is both selected and tagged
        /// hookable wins. bCancel is always set to true, but the callers do not read it afterwards.
        /// </summary>
        void HandleObjectPickResults(byte[] cMessage, ref bool bCancel)
        {
            NDPickResultsMessage cMessageData = new NDPickResultsMessage(cMessage);

            m_cDragObject = null;

            if (cMessageData.SceneID != m_cPanel.NDWindow.Scene.ID)
            {
                return;
            }

            for (int i = 0; i < cMessageData.Count; i++)
            {
                NetDisplayObject cObject = m_cPanel.NDWindow.Scene.Objects.GetObjectByID(cMessageData.ObjectIDs[i]);
                if (m_cPanel.NDWindow.Scene.Selection.Contains(cObject) &&
                    cObject.Tag is IxvaBex.NWN2.Data.Templates.INWN2HookableInstance)
                {
                    m_cDragObject = cObject;
                }
            }

            bCancel = true;
        }

        /// <summary>
        /// Returns the first object in selection order whose Tag is an INWN2HookableInstance, or
        /// null when the selection holds none.
        /// </summary>
        INWN2HookableInstance GetSelectedHookableInstance()
        {
            INWN2HookableInstance cFoundObject = null;
            foreach (NetDisplayObject cObject in m_cPanel.NDWindow.Scene.Selection)
            {
                cFoundObject = cObject.Tag as INWN2HookableInstance;
                if (cFoundObject != null)
                {
                    break;
                }
            }

            return cFoundObject;
        }

        /// <summary>
        /// Recurses depth-first through HookedObjects, adding each hooked instance and, for
        /// instances that are containers themselves, their hooked instances in turn.
        /// </summary>
        void AddObjectsToHookIgnoreList(INWN2HookPointContainer cContainer)
        {
            foreach (INWN2HookableInstance cInstance in cContainer.HookedObjects)
            {
                m_cIgnoreList.Add(cInstance as INWN2Instance);
                if (cInstance is INWN2HookPointContainer)
                    AddObjectsToHookIgnoreList(cInstance as INWN2HookPointContainer);
            }
        }
    }
}
