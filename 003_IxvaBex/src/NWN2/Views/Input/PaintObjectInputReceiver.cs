/*
 * Lets the user place copies of "ghost" objects into an area by clicking on the 3D view. The ghost
 * list, optionally paired index by index with blueprints, is turned into hidden display objects in
 * the attached panel's scene. Each mouse move shows them and either hooks them to a hook point
 * under the pointer or moves them to a terrain pick point. A left click without Ctrl picks the
 * terrain again and adds copies of every ghost to the active area viewer's area as one composite
 * action. Attach must come before ghosts are assigned, and Unhook must be called to drop the
 * static template subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.NetDisplay;
using DaltaVex.NetDisplay;
using DaltaVex.UI.Input;
using DaltaVex.UI;
using DaltaVex.Actions;
using DaltaVex.Utils;
using System.IO;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.TypedCollections;
using IxvaBex.NWN2.Groups;
using System.Numerics;

namespace IxvaBex.NWN2.Views.Input
{
    /// <summary>
    /// Panel input receiver for paint mode: mouse down, move and drag, and a few keys do the work,
    /// while the remaining handlers are empty stubs.
    /// </summary>
    public class PaintObjectInputReceiver : DaltaVex.UI.Input.IElectronPanelInputReceiver
    {
        private object m_oTag;
        public object Tag { get { return m_oTag; } set { m_oTag = value; } }

        // This is used when just selecting objects to get their position so they can be pasted correctly
        // in the other areas
        private List<INWN2Object> m_cMouseCursorObjects = new List<INWN2Object>();

        /// <summary>
        /// Single-object view of the ghost list: the getter returns element 0, and the setter
        /// replaces the whole list with just that object.
        /// </summary>
        public INWN2Object MouseGhostObject
        {
            get
            {
                if (m_cMouseCursorObjects.Count > 0)
                {
                    return m_cMouseCursorObjects[0];
                }

                return null;
            }

            set
            {
                RemoveGhostObjects();
                // RemoveGhostObjects clears the blueprint list only when ghosts exist, so it is
                // cleared here too; a blueprint must be set after this setter, as
                // HandleAppearanceChange does.
                MouseGhostBlueprints.Clear();
                if (value != null)
                {
                    List<INWN2Object> l = new List<INWN2Object>();
                    l.Add(value);
                    MouseGhostObjects = l;
                }
            }
        }

        /// <summary>
        /// The assigned list becomes the live list and is appended to in place, so the caller's
        /// list object ends up holding the group clones as well.
        /// </summary>
        public List<INWN2Object> MouseGhostObjects
        {
            get
            {
                return m_cMouseCursorObjects;
            }

            set
            {
                RemoveGhostObjects();
                m_cMouseCursorObjects = value;
                if (m_cMouseCursorObjects.Count > 0)
                {
                    // A group only at index 0 is expanded: clones of its members are appended
                    // after it, so the group stays first and HandlePaintObject can break on it.
                    if (m_cMouseCursorObjects[0] is NWN2Group)
                    {
                        foreach (INWN2Instance cInstance in (m_cMouseCursorObjects[0] as NWN2Group).GroupCollection)
                        {
                            INWN2Instance cObject = (INWN2Instance)CommonUtils.SerializationClone(cInstance);
                            m_cMouseCursorObjects.Add((INWN2Object)cObject);
                            Vector3 vPosition = (Vector3)(cObject as INWN2SituatedInstance).Position;
                            // X and Y come from the member's own stored position, but Z is
                            // replaced with the member's height offset within the group.
                            vPosition.Z = (m_cMouseCursorObjects[0] as NWN2Group).GetObjectGroupOffset(cInstance).Z;

                            (cObject as INWN2SituatedInstance).Position = (Vector3Ser)vPosition;
                        }
                    }

                    foreach (INWN2Object cObject in m_cMouseCursorObjects)
                    {
                        // Items are switched to the loot bag model before their display objects
                        // are built below.
                        if (cObject is NWN2ItemInstance)
                        {
                            (cObject as NWN2ItemInstance).UseLootBagModel = true;
                        }
                    }
                }

                // Builds the hidden display objects for the new list; nothing is shown until the
                // next mouse move makes them visible.
                AddGhostObjects();
            }
        }

        // These are used for placing objects on empty spaces
        private List<INWN2Blueprint> m_cMouseCursorBlueprints = new List<INWN2Blueprint>();
        /// <summary>
        /// The setter replaces the list with exactly one entry, even when the value is null, so
        /// Count becomes 1.
        /// </summary>
        public INWN2Blueprint MouseGhostBlueprint
        {
            get
            {
                if (MouseGhostBlueprints.Count > 0)
                {
                    return MouseGhostBlueprints[0];
                }

                return null;
            }

            set
            {
                MouseGhostBlueprints.Clear();
                MouseGhostBlueprints.Add(value);
            }
        }
        /// <summary>
        /// When its count equals the ghost count, HandlePaintObject pairs entry i with the i-th
        /// non-group ghost and builds fresh instances from the blueprints instead of cloning the
        /// ghosts.
        /// </summary>
        public List<INWN2Blueprint> MouseGhostBlueprints
        {
            get
            {
                return m_cMouseCursorBlueprints;
            }
            set
            {
                m_cMouseCursorBlueprints = value;
            }
        }

        private DaltaVex.UI.ElectronPanel m_cPanel = null;

        /// <summary>
        /// Point the ghosts are treated as centred on; each move shifts it by the same horizontal
        /// step as the ghosts.
        /// </summary>
        private Vector3 m_vCenter = new Vector3(0, 0, 0);
        /// <summary>
        /// Set back to true whenever ghosts are removed, so the centre is recomputed from the
        /// ghosts' positions on the next move.
        /// </summary>
        private bool m_bNeedSetCenter = true;

        /// <summary>
        /// True only while HandlePaintObject is copying ghosts; HandleAppearanceChange checks it so
        /// the ghost list isn't rebuilt while that loop is iterating it.
        /// </summary>
        bool m_bCloningObject = false;

        /// <summary>
        /// Subscribes to the static AppearanceChanged event of fourteen template types; these
        /// static events keep this receiver reachable until Unhook runs.
        /// </summary>
        public PaintObjectInputReceiver()
        {
            NWN2CreatureTemplate.AppearanceChanged += HandleAppearanceChange;
            NWN2DoorTemplate.AppearanceChanged += HandleAppearanceChange;
            NWN2EncounterTemplate.AppearanceChanged += HandleAppearanceChange;
            NWN2EnvironmentTemplate.AppearanceChanged += HandleAppearanceChange;
            NWN2ItemTemplate.AppearanceChanged += HandleAppearanceChange;
            NWN2PlaceableTemplate.AppearanceChanged += HandleAppearanceChange;
            NWN2SoundTemplate.AppearanceChanged += HandleAppearanceChange;
            NWN2StaticCameraTemplate.AppearanceChanged += HandleAppearanceChange;
            NWN2StoreTemplate.AppearanceChanged += HandleAppearanceChange;
            NWN2TreeTemplate.AppearanceChanged += HandleAppearanceChange;
            NWN2TriggerTemplate.AppearanceChanged += HandleAppearanceChange;
            NWN2WaypointTemplate.AppearanceChanged += HandleAppearanceChange;
            NWN2LightTemplate.AppearanceChanged += HandleAppearanceChange;
            NWN2PlacedEffectTemplate.AppearanceChanged += HandleAppearanceChange;
        }

        /// <summary>
        /// Removes exactly the fourteen subscriptions made by the constructor.
        /// </summary>
        public void Unhook()
        {
            NWN2CreatureTemplate.AppearanceChanged -= HandleAppearanceChange;
            NWN2DoorTemplate.AppearanceChanged -= HandleAppearanceChange;
            NWN2EncounterTemplate.AppearanceChanged -= HandleAppearanceChange;
            NWN2EnvironmentTemplate.AppearanceChanged -= HandleAppearanceChange;
            NWN2ItemTemplate.AppearanceChanged -= HandleAppearanceChange;
            NWN2PlaceableTemplate.AppearanceChanged -= HandleAppearanceChange;
            NWN2SoundTemplate.AppearanceChanged -= HandleAppearanceChange;
            NWN2StaticCameraTemplate.AppearanceChanged -= HandleAppearanceChange;
            NWN2StoreTemplate.AppearanceChanged -= HandleAppearanceChange;
            NWN2TreeTemplate.AppearanceChanged -= HandleAppearanceChange;
            NWN2TriggerTemplate.AppearanceChanged -= HandleAppearanceChange;
            NWN2WaypointTemplate.AppearanceChanged -= HandleAppearanceChange;
            NWN2LightTemplate.AppearanceChanged -= HandleAppearanceChange;
            NWN2PlacedEffectTemplate.AppearanceChanged -= HandleAppearanceChange;

        }

        // Rebuilds the ghost object from the current blueprint when a template's appearance changes
        public void HandleAppearanceChange(INWN2Template cTemplate, AppearanceChangeType eType)
        {
            // Acts only when both a ghost and a blueprint are set, so ghosts that were cloned from
            // existing objects are left as they are.
            if (MouseGhostObject != null && MouseGhostBlueprint != null && !m_bCloningObject)
            {
                INWN2Blueprint cBlueprint = MouseGhostBlueprint;
                RemoveGhostObjects();
                // The blueprint is saved before this call because setting MouseGhostObject clears
                // the blueprint list; it is then restored on the next line, and in that order.
                MouseGhostObject = (INWN2Object)NWN2GlobalBlueprintManager.CreateInstanceFromBlueprint(cBlueprint);
                MouseGhostBlueprint = cBlueprint;
            }
        }

        /// <summary>
        /// Left click without Ctrl paints: a terrain pick is sent and its reply is awaited inside
        /// one synchronized operation, then parsed by HandlePaintObject.
        /// </summary>
        public void OnMouseDown(object oSender, EPMouseEventArgs eArgs)
        {
            if (eArgs.Button == MouseButtons.Left && (Control.ModifierKeys & Keys.Control) == 0)
            {
                byte[] cMessage = null;
                bool bCancel = false;

                NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();

                int nDestinationSceneId = NWN2NetDisplayManager.Instance.TerrainPick(m_cPanel.NDWindow, eArgs.X, eArgs.Y);
                NWN2NetDisplayManager.Instance.WaitForMessageSynchronous(NetDisplayMessageType.NMT__OBJECT_PICK_TERRAIN_POINT, out cMessage, nDestinationSceneId);

                NWN2NetDisplayManager.Instance.EndSynchronizedOperation();

                if (cMessage != null)
                {
                    // No reply leaves nothing placed, but the click is still marked handled.
                    HandlePaintObject(cMessage, ref bCancel);
                }

                eArgs.Handled = true;
            }
        }

        /// <summary>
        /// Needed before ghosts are assigned, since AddGhostObjects and the terrain picks read this
        /// panel's window.
        /// </summary>
        public void Attach(DaltaVex.UI.ElectronPanel cPanel)
        {
            m_cPanel = cPanel;
        }

        /// <summary>
        /// Ghost display objects are removed while the panel reference is still set.
        /// </summary>
        public void Detach()
        {
            RemoveGhostObjects();
            m_cPanel = null;
        }

        /// <summary>
        /// Swallows the matching left button release so nothing else acts on the paint click.
        /// </summary>
        public void OnMouseUp(object oSender, EPMouseEventArgs eArgs)
        {
            if (eArgs.Button == MouseButtons.Left && (Control.ModifierKeys & Keys.Control) == 0)
            {
                eArgs.Handled = true;
            }
        }

        public void OnMouseWheel(object oSender, EPMouseEventArgs eArgs)
        {
        }

        public void OnMouseDrag(MousePanel cPanel, ref bool bCancel)
        {
            if (cPanel.LeftButton && (Control.ModifierKeys & Keys.Control) == 0)
            {
                // Default to not dragging so the drag check doesn't select objects under us
                bCancel = true;
            }
        }

        /// <summary>
        /// With Ctrl held the event is left unhandled and the ghosts stay where they are.
        /// </summary>
        public void OnMouseMove(object oSender, EPMouseEventArgs eArgs)
        {
            if ((Control.ModifierKeys & Keys.Control) != 0)
            {
                return;
            }

            if (MouseGhostObjects.Count > 0)
            {
                // Ghosts are moved to the terrain point only when the hook attempt returns true;
                // otherwise they stay attached to the hook point found.
                if (ShowAndHookGhostObjects(eArgs))
                {
                    MoveGhostObjectsToPointer(eArgs);
                }

                eArgs.Handled = true;
            }
        }

        /// <summary>
        /// Makes every ghost display object visible and tries to hook each hookable ghost; the
        /// result is the value computed for the last instance in the list, true when it is not
        /// hookable or found no hook point.
        /// </summary>
        private bool ShowAndHookGhostObjects(EPMouseEventArgs eArgs)
        {
            bool bMoveToPointer = false;
            NDFindHookPointContainerHelper.Picks cPicks = null;
            foreach (INWN2Object cObject in MouseGhostObjects)
            {
                INWN2Instance cInstance = cObject as INWN2Instance;
                if (cInstance != null)
                {
                    NetDisplayObject cObjects = NWN2NetDisplayManager.Instance.Objects.GetObjectByTag(cInstance);
                    // Ghost display objects are created hidden in AddGhostObjects, and the first
                    // mouse move over the panel reveals them here.
                    if (cObjects != null && !cObjects.Visible)
                    {
                        cObjects.Visible = true;
                    }

                    INWN2HookableInstance cHookable = cInstance as INWN2HookableInstance;
                    bMoveToPointer = cHookable == null || !HookToPointer(cHookable, eArgs, ref cPicks);
                }
            }            

            return bMoveToPointer;
        }

        /// <summary>
        /// Returns true only when a hook point container was found under the pointer and the
        /// instance was attached to it; the whole pick runs inside a synchronized operation that
        /// the finally block always ends.
        /// </summary>
        private bool HookToPointer(INWN2HookableInstance cHookable, EPMouseEventArgs eArgs, ref NDFindHookPointContainerHelper.Picks cPicks)
        {
            NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();

            try
            {
                // The pick at the pointer is made once per mouse move and handed back through the
                // ref, so the other ghosts in the same loop reuse it.
                if (cPicks == null)
                {
                    cPicks = new NDFindHookPointContainerHelper.Picks(m_cPanel.NDWindow, eArgs.X, eArgs.Y);
                }

                // The first collection is empty and the second holds only the instance being
                // hooked.
                NDFindHookPointContainerHelper cHelper = new NDFindHookPointContainerHelper(m_cPanel.NDWindow, new NWN2InstanceCollection(), new NWN2InstanceCollection(cHookable as INWN2Instance), cPicks);
                if (!cHelper.Success || cHelper.FoundHookPointContainer == null)
                {
                    return false;
                }

                NWN2TemplateUtils.AttachHookableInstanceToHookPointContainer(cHookable, cHelper.FoundHookPointContainer, cHelper.FoundHookPoint);

                return true;
            }
            finally
            {
                NWN2NetDisplayManager.Instance.EndSynchronizedOperation();
            }
        }

        /// <summary>
        /// Same pick-and-wait pattern as OnMouseDown, but the reply drives HandleMoveGhostObject
        /// instead of painting.
        /// </summary>
        private void MoveGhostObjectsToPointer(EPMouseEventArgs eArgs)
        {
            byte[] cMessage = null;
            bool bCancel = false;

            NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();

            int nDestinationSceneId = NWN2NetDisplayManager.Instance.TerrainPick(m_cPanel.NDWindow, eArgs.X, eArgs.Y);

            NWN2NetDisplayManager.Instance.WaitForMessageSynchronous(NetDisplayMessageType.NMT__OBJECT_PICK_TERRAIN_POINT, out cMessage, nDestinationSceneId);

            NWN2NetDisplayManager.Instance.EndSynchronizedOperation();

            if (cMessage != null)
            {
                HandleMoveGhostObject(cMessage, ref bCancel);
            }
        }

        public void OnKeyUp(object oSender, EPKeyEventArgs eArgs)
        {
        }

        /// <summary>
        /// Escape leaves paint mode by switching the viewer to object selection and dropping the
        /// ghosts; S and Z flip a flag on every situated ghost.
        /// </summary>
        public void OnKeyDown(object oSender, EPKeyEventArgs eArgs)
        {
            if(eArgs.KeyCode == Keys.Escape)
            {
                NWN2AreaViewer.MouseMode = MouseMode.SelectObjects;
                RemoveGhostObjects();
            }
            else if (eArgs.KeyCode == Keys.S)
            {
                foreach (INWN2Object cObject in MouseGhostObjects)
                {
                    if (cObject != null && cObject is INWN2SituatedInstance)
                    {
                        (cObject as INWN2SituatedInstance).Stackable = !(cObject as INWN2SituatedInstance).Stackable;
                    }
                }
            }
            else if (eArgs.KeyCode == Keys.Z)
            {
                // Toggle height lock, to place objects without having an area underneath them
                foreach (INWN2Object cObject in MouseGhostObjects)
                {
                    if (cObject != null && cObject is INWN2SituatedInstance)
                    {
                        (cObject as INWN2SituatedInstance).HeightLock = !(cObject as INWN2SituatedInstance).HeightLock;
                    }
                }
            }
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
        /// Parses a terrain pick reply and adds one copy per ghost to the active area, collecting
        /// the additions into a composite action that is registered in the finally block only when
        /// it holds actions.
        /// </summary>
        private void HandlePaintObject(byte[] cMessage, ref bool bCancel)
        {
            if (bCancel)
            {
                return;
            }

            // Reply layout: Int32 scene id, Int32 flag that is zero when no terrain point was hit,
            // then X, Y and Z as single-precision floats.
            BinaryReader cMessageReader = new BinaryReader(new MemoryStream(cMessage));
            int nSceneId = cMessageReader.ReadInt32();
            if (nSceneId != m_cPanel.NDWindow.Scene.ID)
            {
                throw new Exception("Got paint object location with wrong scene");
            }
            int nDone = cMessageReader.ReadInt32();
            float fX = cMessageReader.ReadSingle();
            float fY = cMessageReader.ReadSingle();
            float fZ = cMessageReader.ReadSingle();

            // A zero flag means the click missed the terrain, so nothing is placed.
            if (nDone == 0 || MouseGhostObjects.Count == 0)
                return;

            // Counts non-null, non-group ghosts so the i-th such ghost is paired with blueprint i.
            int nBlueprintIndex = 0;

            CompositeEditAction cCompositeAction = new CompositeEditAction();

            try
            {
                // Raised for the whole loop and lowered in finally, even if a copy throws.
                m_bCloningObject = true;
                
                foreach (INWN2Object cObject in MouseGhostObjects)
                {
                    INWN2Instance cCopy = null;
                    if (cObject != null)
                    {
                        if (!(cObject is NWN2Group))
                        {
                            // Blueprint mode: a fresh instance is built from the blueprint and
                            // given a cloned copy of the ghost's current position, with any
                            // position lock on the new instance bypassed.
                            if (MouseGhostBlueprints.Count == MouseGhostObjects.Count)
                            {
                                cCopy = NWN2GlobalBlueprintManager.CreateInstanceFromBlueprint(MouseGhostBlueprints[nBlueprintIndex]);
                                Vector3Ser vCarried = (Vector3Ser)CommonUtils.SerializationClone((cObject as INWN2SituatedInstance).Position);
                                PlaceEvenIfLocked(cCopy as INWN2SituatedInstance, c => c.Position = vCarried);
                            }
                            else
                            {
                                if (cObject is INWN2Instance)
                                {
                                    // Clone mode: the ghost is serialization-cloned, so it carries
                                    // the ghost's position and hook state.
                                    cCopy = (INWN2Instance)CommonUtils.SerializationClone(cObject);
                                }
                            }
                            nBlueprintIndex++;
                            // Placeable and environment copies record the ObjectID of the ghost
                            // they were made from.
                            if (cCopy != null && cObject is NWN2PlaceableInstance)
                            {
                                NWN2PlaceableInstance cPlacableInstance = cObject as NWN2PlaceableInstance;
                                (cCopy as NWN2PlaceableInstance).CopiedObject = cPlacableInstance.ObjectID;
                            }
                            if (cCopy != null && cObject is NWN2EnvironmentInstance)
                            {
                                NWN2EnvironmentInstance cEnvironmentInstance = cObject as NWN2EnvironmentInstance;
                                (cCopy as NWN2EnvironmentInstance).CopiedObject = cEnvironmentInstance.ObjectID;
                            }
                            if (cCopy != null)
                            {
                                // The copy joins the active viewer's area, and the addition is
                                // recorded in the composite action.
                                cCopy.Area = (IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer).Area;
                                cCopy.Area.AddInstance(cCopy, cCompositeAction);
                            }
                            if (cCopy is INWN2SituatedInstance)
                            {
                                // Every display object for the copy is set to the copy's stored
                                // position.
                                foreach (NetDisplayObject cDOs in NWN2NetDisplayManager.Instance.Objects.GetObjectsByTag(cCopy))
                                {
                                    cDOs.Position = (Vector3)(cCopy as INWN2SituatedInstance).Position;
                                }
                            }
                            if (cObject is INWN2HookableInstance && cCopy is INWN2HookableInstance)
                            {
                                INWN2HookableInstance cOriginal = cObject as INWN2HookableInstance;
                                INWN2HookableInstance cNewCopy = cCopy as INWN2HookableInstance;

                                // A ghost attached to a hook point gives its copy the same
                                // container and point.
                                if (cOriginal.HookedTo != null)
                                {
                                    NWN2TemplateUtils.AttachHookableInstanceToHookPointContainer(cNewCopy, cOriginal.HookedTo, cOriginal.HookedToPoint);
                                }
                            }
                            INWN2HookPointContainer cHookPointContainerForSetDefaultItems = cCopy as INWN2HookPointContainer;
                            if (cHookPointContainerForSetDefaultItems != null)
                            {
                                // Hook point containers receive their default hooked items after
                                // being added to the area.
                                cHookPointContainerForSetDefaultItems.CreateDefaultHookedItems();
                            }
                            if (cCopy != null)
                            {
                                NetDisplayObjectCollection toUpdate = NWN2NetDisplayManager.Instance.Objects.GetObjectsByTag(cCopy);
                                // Floaty height is applied to the copy's display objects, then
                                // they are moved to the copy's position.
                                NWN2NetDisplayManager.Instance.SetFloatyHeight(toUpdate, true);
                                if (cCopy is INWN2SituatedInstance)
                                {
                                    NetDisplayManager.Instance.MoveObjects(toUpdate, ChangeType.Absolute, false, (Vector3)(cCopy as INWN2SituatedInstance).Position);
                                }
                            }
                        }
                        else
                        {
                            // The group is paired with the pick point itself, and the loop stops
                            // because the entries after it are its own member clones, which would
                            // otherwise be placed a second time.
                            CreateInstancesFromBlueprintGroup(cObject as NWN2Group, new Vector3(fX, fY, fZ));
                            break;
                        }
                    }
                }
            }
            finally
            {
                m_bCloningObject = false;
                if (cCompositeAction.Actions.Count > 0)
                {
                    ActionManager.Manager.AddAction(cCompositeAction);
                }
            }
        }

        /// <summary>
        /// Clones every member of the group with a new ObjectID, places each at the pick point plus
        /// its group offset, and then groups the clones under the group's name; it returns quietly
        /// if the active viewer is not an area viewer.
        /// </summary>
        private void CreateInstancesFromBlueprintGroup(NWN2Group cGroup, Vector3 vNewPosition)
        {

            NWN2AreaViewer cViewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;
            if (cViewer == null)
            {
                return;
            }

            NWN2InstanceCollection instsToGroup = new NWN2InstanceCollection();

            foreach (INWN2Instance cInstance in cGroup.GroupCollection)
            {
                // The clone is added straight to the area's list for its instance type rather than
                // through AddInstance, so it adds nothing to the caller's composite action.
                NWN2InstanceCollection area_list = cViewer.Area.GetInstancesForInstanceType(cInstance);
                // create new non-part-of-blueprint instances
                INWN2Instance copy = CommonUtils.SerializationClone(cInstance) as INWN2Instance;
                // Don't want copy of the objectID; all instance going into the same group
                // should have different ids, just like when creating them in CreateInstanceFromBlueprint().
                copy.ObjectID = Guid.NewGuid();
                ((IList)area_list).Add(copy);
                instsToGroup.Add(copy);

                // Example: pick point (10, 20, 0) and member offset (2, -1, 3) give (12, 19, 3),
                // set without snapping, even if the member is position locked.
                PlaceEvenIfLocked(copy as INWN2SituatedInstance, c => c.PositionNoSnap = (Vector3Ser)(vNewPosition + cGroup.GetObjectGroupOffset(cInstance)));

                INWN2HookPointContainer cHookPointContainerForSetDefaultItems = copy as INWN2HookPointContainer;
                if (cHookPointContainerForSetDefaultItems != null)
                {
                    cHookPointContainerForSetDefaultItems.CreateDefaultHookedItems();
                }
            }

            NWN2GroupManager.Instance.GroupInstances(instsToGroup, cGroup.Name);
        }

        /// <summary>
        /// Parses a terrain pick reply and shifts all ghosts horizontally so their centre follows
        /// the pointer, with height set per object in MoveGhostObject.
        /// </summary>
        private void HandleMoveGhostObject(byte[] cMessage, ref bool bCancel)
        {
            if (MouseGhostObjects.Count == 0 || bCancel)
            {
                return;
            }

            // Gives the area viewer keyboard focus so the Escape, S and Z keys reach OnKeyDown
            // while the user is aiming.
            if (IxvaBexMainForm.App.GetActiveViewer() is NWN2AreaViewer)
            {
                (IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer).Focus();
            }

            BinaryReader cMessageReader = new BinaryReader(new MemoryStream(cMessage));
            int nSceneId = cMessageReader.ReadInt32();
            if (nSceneId != m_cPanel.NDWindow.Scene.ID)
            {
                throw new Exception("Got paint object location with wrong scene");
            }
            Int32 nDone = cMessageReader.ReadInt32();
            Single fX = cMessageReader.ReadSingle();
            Single fY = cMessageReader.ReadSingle();
            Single fZ = cMessageReader.ReadSingle();

            if (nDone == 0)
                return;
            // recenter "center"
            if (m_bNeedSetCenter)
            {
                // Centre is the X/Y average of the situated ghosts.
                m_vCenter = CalculateCenterOfInstances(MouseGhostObjects);
            }
            // Example: centre (10, 20) and pick (13, 18, 5) give a step of (3, -2, 0), and the
            // centre moves to (13, 18); the pick's Z of 5 is passed on as the ground height.
            Vector3 vectorToCenter = new Vector3(fX, fY, fZ) - m_vCenter;
            // only move horizontally here; the height is handled per object
            vectorToCenter.Z = 0;
            // recenter center
            m_vCenter = m_vCenter + vectorToCenter;

            // combine all moves into a single batch
            NWN2NetDisplayManager.Instance.BeginMoveBatch();
            try
            {
                // Runs inside a move batch whose end is in finally, so the batch is closed even if
                // a move throws.
                MoveGhostObjectsBy(vectorToCenter, fZ); // apply changes
            }
            finally
            {
                NWN2NetDisplayManager.Instance.EndMoveBatch();
            }
        }

        /// <summary>
        /// Applies the same horizontal step to every situated ghost, with a group lift worked out
        /// once from the ground height before any ghost moves.
        /// </summary>
        private void MoveGhostObjectsBy(Vector3 vector, float fGroundZ)
        {
            // Computed before the loop so every ghost gets the same lift from the positions as
            // they were before this move.
            Nullable<float> fLift = GroupLift(fGroundZ);

            for (int i = 0; i < MouseGhostObjects.Count; i++)
            {
                INWN2Instance cInstance = MouseGhostObjects[i] as INWN2Instance;
                if (cInstance != null)
                {
                    INWN2SituatedInstance cCopy = cInstance as INWN2SituatedInstance;
                    if(cCopy != null)
                    {
                        PlaceEvenIfLocked(cCopy, c => MoveGhostObject(c, vector, fLift));
                    }
                }
            }
        }

        /// <summary>
        /// Runs the placement with PositionLock cleared and restores it in finally; an unlocked
        /// instance is placed directly and stays unlocked.
        /// </summary>
        private static void PlaceEvenIfLocked(INWN2SituatedInstance cCopy, Action<INWN2SituatedInstance> place)
        {
            if (!cCopy.PositionLock)
            {
                place(cCopy);
                return;
            }

            cCopy.PositionLock = false;
            try
            {
                place(cCopy);
            }
            finally
            {
                cCopy.PositionLock = true;
            }
        }

        /// <summary>
        /// Picks one of three ways to move a ghost: group lift without snapping, plain offset
        /// through Position, or height-locked move of X and Y only.
        /// </summary>
        private static void MoveGhostObject(INWN2SituatedInstance cCopy, System.Numerics.Vector3 vector, float? fLift)
        {
            // A single ghost (null lift), a height-locked ghost, or a hooked ghost skips the group
            // lift.
            bool keepHooked = fLift == null || cCopy.HeightLock || IsHooked(cCopy);

            // If fLift isn't null, then we're placing a group and care about the ground height
            // so there's no reason to specify snapping to walkmesh, as part of keeping the right part of the group off the ground
            if (!keepHooked)
            {
                // Example: position (5, 5, 4), step (1, 0, 0) and lift 1 give (6, 5, 5).
                cCopy.PositionNoSnap = (Vector3Ser)((Vector3)cCopy.Position + new Vector3(vector.X, vector.Y, fLift.Value));
                return;
            }
            
            if (!cCopy.HeightLock)
            {
                // The step's Z is zero, so only X and Y change before the Position setter applies
                // the new value.
                cCopy.Position = (Vector3Ser)((Vector3)cCopy.Position + vector);
                return;
            }

            // Height lock is on: move over the terrain but keep our own original height, without snapping
            Vector3 pos = (Vector3)cCopy.Position;
            pos.X += vector.X;
            pos.Y += vector.Y;
            cCopy.PositionNoSnap = (Vector3Ser)pos;
        }

        /// <summary> How far we want to raise the ghostobject group by when moving </summary>
        private float? GroupLift(float fGroundZ)
        {
            // Counts every situated ghost, but only ones that are neither height-locked nor hooked
            // count towards the lowest Z.
            int count = 0;
            float minZ = float.MaxValue;

            foreach (INWN2Object cObject in MouseGhostObjects)
            {
                if (cObject is INWN2Instance)
                {
                    INWN2SituatedInstance cInstance = cObject as INWN2SituatedInstance;
                    if (cInstance == null)
                    {
                        continue;
                    }
                    count++;
                    if(!cInstance.HeightLock && !IsHooked(cInstance))
                    { 
                        minZ = System.Math.Min(minZ, cInstance.Position.Z);
                    }
                }
            }

            // With fewer than two situated ghosts each ghost is moved as a single object.
            if (count < 2)
            {
                return null; // Don't need group things up, Handles this as a single object
            }

            // Example: free ghosts at Z 4 and 6 over ground 5 give a lift of 1, so the lowest
            // lands on the ground; if every ghost is locked or hooked the lift is 0.
            return (minZ == float.MaxValue) ? 0 : fGroundZ - minZ;
        }

        /// <summary>
        /// Is the object hooked to something besides the ground?
        /// </summary>
        private static bool IsHooked(INWN2SituatedInstance cInstance)
        {
            // Only a hookable instance with a non-null HookedTo counts; any other instance is
            // never hooked.
            return (cInstance as INWN2HookableInstance)?.HookedTo != null;
        }

        /// <summary>
        /// Averages only X and Y over the situated instances; an empty list returns the zero
        /// vector.
        /// </summary>
        public Vector3 CalculateCenterOfInstances( List<INWN2Object> cObjects )
        {
            Vector3 vTotal = new Vector3( 0, 0, 0 );

            if ( cObjects.Count == 0 )
            {
                return vTotal;
            }
            int nTotal = 0;
            foreach ( INWN2Object cObject in cObjects )
            {
                INWN2Instance cInstance = (cObject as INWN2Instance);

                if (cInstance != null && cInstance is INWN2SituatedInstance)
                {
                    vTotal += ((Vector3)(cInstance as INWN2SituatedInstance).Position);
                    nTotal++;
                }
            }

            vTotal.X = vTotal.X / nTotal;
            vTotal.Y = vTotal.Y / nTotal;

            return vTotal;
        }

        /// <summary>
        /// Deletes every display object tagged with a ghost, including each model's attachment
        /// objects, then empties both the ghost and blueprint lists and requests a new centre; with
        /// no ghosts it does nothing at all.
        /// </summary>
        private void RemoveGhostObjects()
        {
            if (MouseGhostObjects.Count > 0)
            {
                foreach (INWN2Object cObject in MouseGhostObjects)
                {
                    // Need to remove all objects consisting of this instance.
                    // This solves a memory leak for blueprint pasting.
                    foreach (NetDisplayObject cInstance in NWN2NetDisplayManager.Instance.Objects.GetObjectsByTag(cObject))
                    {
                        // Attachment objects are removed on their own first, because removing the
                        // model alone would leave them in the display.
                        if (cInstance is NetDisplayModel)
                        {
                            foreach (TORMERENGenericCollectionWithEvents<AttachmentObjectMatrixTuple> cAttachments in (cInstance as NetDisplayModel).Attachments)
                            {
                                foreach (AttachmentObjectMatrixTuple cAttachment in cAttachments)
                                {
                                    NWN2NetDisplayManager.Instance.RemoveObject(cAttachment.AttachmentObject);
                                }
                            }
                        }
                        NWN2NetDisplayManager.Instance.RemoveObject(cInstance);
                    }
                }                
                m_cMouseCursorObjects.Clear();
                m_cMouseCursorBlueprints.Clear();
                m_bNeedSetCenter = true;
            }
        }

        /// <summary>
        /// Creates one hidden display object per ghost instance in the panel's scene at the ghost's
        /// position, then applies floaty height and ghost status to all of them at once; it does
        /// nothing without a panel, window, scene or ghosts.
        /// </summary>
        private void AddGhostObjects()
        {
            if (m_cPanel == null || m_cPanel.NDWindow == null || m_cPanel.NDWindow.Scene == null || MouseGhostObjects.Count == 0)
            {
                return;
            }
            NetDisplayObjectCollection cGhostObjects = new NetDisplayObjectCollection();

            foreach (INWN2Object cObject in MouseGhostObjects)
            {
                INWN2Instance cInstance = cObject as INWN2Instance;
                if (cInstance != null)
                {
                    INWN2SituatedInstance cSituatedInstance = cObject as INWN2SituatedInstance;

                    NetDisplayObject cNDO = NWN2NetDisplayManager.Instance.CreateNDOForInstance( cInstance, m_cPanel.NDWindow.Scene, 0 );
                    // Kept hidden until ShowAndHookGhostObjects reveals it on a mouse move over
                    // the panel.
                    cNDO.Visible = false;

                    cGhostObjects.Add( cNDO );

                    if ( cSituatedInstance != null )
                    {
                        cNDO.Position = (Vector3)cSituatedInstance.Position;
                        NetDisplayManager.Instance.MoveObjects( new NetDisplayObjectCollection( cNDO ), ChangeType.Absolute, false, (Vector3)cSituatedInstance.Position );
                    }
                }
            }

            if ( cGhostObjects.Count > 0 )
            {
                // Applied only when at least one display object was created.
                NetDisplayManager.Instance.SetFloatyHeight( cGhostObjects, true );
                NetDisplayManager.Instance.SetGhostObjects( cGhostObjects, true );
            }
        }
    }
}
