/*
 * Keeps one palette tree per kind of area instance in step with a game area, and links palette
 * selection to the property panel and the area viewer. Setting Area moves the collection event
 * handlers to the new area, rebuilds the collection-to-view table and refills every palette. From
 * then on, collection events update single rows. Toolbar buttons pick which single panel is
 * visible. Many members depend on parallel arrays of buttons, panels, views and collections that
 * share one fixed fourteen-entry order, so adding a category means extending every one of them at
 * the same index.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DaltaVex.NetDisplay;
using DaltaVex.Utils;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.TypedCollections;
using IxvaBex.NWN2.NetDisplay;

namespace IxvaBex.NWN2.Views
{
    public partial class NWN2AreaContentsView : System.Windows.Forms.Form, DaltaVex.UI.IClipboardSupport
    {
        #region Properties ---------------------------------------------------

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NWN2GameArea Area
        {
            get { return m_cArea; }

            // The order of these steps matters. RemoveHandlers must run while m_cArea still points
            // at the old area so it unsubscribes from the old collections. AddHandlers rebuilds
            // the collection-to-view table that ResetContents reads, so it must run before the
            // refill.
            set
            {
                this.RemoveHandlers();
                m_cArea = value;
                this.AddHandlers();
                this.ResetContents();
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NWN2AreaViewer AreaViewer
        {
            // Resolved fresh on every read, so it is null when no NWN2AreaViewer is open for this
            // area. The clipboard members treat that case as "cannot" or "do nothing".
            get { return IxvaBexMainForm.App.GetViewerForResource(this.Area) as NWN2AreaViewer; }
        }

        public bool CanCut
        {
            get { return this.@AreaViewer?.CanCut ?? false; }
        }

        public bool CanCopy
        {
            // Copy is allowed exactly when cut is, so there is no separate copy check.
            get { return this.CanCut; }
        }

        public bool CanPaste
        {
            get { return this.@AreaViewer?.CanPaste ?? false; }
        }

        // Property so it can be used by the area viewer.
        [Browsable(false)]
        public NWN2PaletteTreeView ActivePalette
        {
            // The view is found by position: index i of the button array pairs with index i of the
            // view array. For example, if buttonDoors (index 2) is checked, treeListDoors (index
            // 2) is returned. It returns null in design mode or when no category button is
            // checked, which is the state right after construction.
            get
            {
                if (DaltaVex.Utils.CommonUtils.DesignMode)
                {
                    return null;
                }

                TD.SandBar.ButtonItem[] aButtons = new TD.SandBar.ButtonItem[]
                {
                    buttonItems,
                    buttonCreatures,
                    buttonDoors,
                    buttonStores,
                    buttonPlaceables,
                    buttonTriggers,
                    buttonEncounters,
                    buttonSounds,
                    buttonWaypoints,
                    buttonStaticCameras,
                    buttonTrees,
                    buttonLights,
                    buttonPlacedEffects,
                    buttonEnvironmentObjects
                };

                NWN2PaletteTreeView[] aViews = new NWN2PaletteTreeView[]
                {
                    treeListItems,
                    treeListCreatures,
                    treeListDoors,
                    treeListStores,
                    treeListPlaceables,
                    treeListTriggers,
                    treeListEncounters,
                    treeListSounds,
                    treeListWaypoints,
                    treeListStaticCameras,
                    treeListTrees,
                    treeListLights,
                    treeListPlacedEffects,
                    treeListEnvironmentObjects
                };

                // The first checked button wins. buttonPalette_Activate keeps at most one checked,
                // so the first is also the only one.
                for (int i = 0; i < aButtons.Length; i++)
                {
                    if (aButtons[i].Checked)
                    {
                        return aViews[i];
                    }
                }

                return null;
            }
        }

        #endregion

        #region Methods ------------------------------------------------------

        public NWN2AreaContentsView()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The list order matches the category order used by every other array.
            // GetSelectedInstances and the delete and repaint loops walk palettes in this order,
            // so it decides the order of the objects they return or act on.
            m_cListViewList.Add(this.treeListItems);
            m_cListViewList.Add(this.treeListCreatures);
            m_cListViewList.Add(this.treeListDoors);
            m_cListViewList.Add(this.treeListStores);
            m_cListViewList.Add(this.treeListPlaceables);
            m_cListViewList.Add(this.treeListTriggers);
            m_cListViewList.Add(this.treeListEncounters);
            m_cListViewList.Add(this.treeListSounds);
            m_cListViewList.Add(this.treeListWaypoints);
            m_cListViewList.Add(this.treeListStaticCameras);
            m_cListViewList.Add(this.treeListTrees);
            m_cListViewList.Add(this.treeListLights);
            m_cListViewList.Add(this.treeListPlacedEffects);
            m_cListViewList.Add(this.treeListEnvironmentObjects);

            // Set the appropriate columns to show
            foreach (NWN2PaletteTreeView aView in m_cListViewList)
            {
                if(aView != null)
                {
                    // Every palette gets the same column setup: ResRef is hidden, and the Lootable
                    // column is shown under the localized "Droppable" caption.
                    aView.Tree.Columns["ResRef"].Visible = false;
                    aView.Tree.Columns["Lootable"].Visible = true;
                    aView.Tree.Columns["Lootable"].Text =
                        OEILocalization.RMManager.GetString(
                        this.GetType(),
                        "IxvaBex_NWN2_Data_Templates_NWN2ItemTemplate_Droppable");
                }
            }

            TD.SandBar.ButtonItem[] aButtons = new TD.SandBar.ButtonItem[]
            {
                buttonItems,
                buttonCreatures,
                buttonDoors,
                buttonStores,
                buttonPlaceables,
                buttonTriggers,
                buttonEncounters,
                buttonSounds,
                buttonWaypoints,
                buttonStaticCameras,
                buttonTrees,
                buttonLights,
                buttonPlacedEffects,
                buttonEnvironmentObjects
            };

            Panel[] aPanels = new Panel[]
            {
                panelItems,
                panelCreatures,
                panelDoors,
                panelStores,
                panelPlaceables,
                panelTriggers,
                panelEncounters,
                panelSounds,
                panelWaypoints,
                panelStaticCameras,
                panelTrees,
                panelLights,
                panelPlacedEffects,
                panelEnvironmentObjects
            };

            // Each button's Tag holds its panel, which is how buttonPalette_Activate finds what to
            // show or hide. Every panel starts hidden, so no palette is visible until a category
            // button is activated.
            for (int i = 0; i < aButtons.Length; i++)
            {
                aButtons[i].Tag = aPanels[i];
                aPanels[i].Hide();
            }
        }

        public void Copy()
        {
            this.@AreaViewer?.Copy();
        }

        public void Cut()
        {
            this.@AreaViewer?.Cut();
        }

        public void Paste()
        {
            this.@AreaViewer?.Paste();
        }

        private void ResetContents()
        {
            // The whole refill runs through Invoke, so it executes on the thread that owns the
            // form's handle. This holds even when the call comes from a collection Cleared event
            // raised on another thread.
            this.Invoke((MethodInvoker)(() =>
            {
                if (m_cArea != null)
                {
                    // Must stay in the same order as the views that AddHandlers paired with these
                    // collections. Each lookup below uses the collection object as the key into
                    // m_cCollectionToListViewMapping.
                    NWN2InstanceCollection[] aCollections = new NWN2InstanceCollection[]
                    {
                        m_cArea.Items,
                        m_cArea.Creatures,
                        m_cArea.Doors,
                        m_cArea.Stores,
                        m_cArea.Placeables,
                        m_cArea.Triggers,
                        m_cArea.Encounters,
                        m_cArea.Sounds,
                        m_cArea.Waypoints,
                        m_cArea.StaticCameras,
                        m_cArea.Trees,
                        m_cArea.Lights,
                        m_cArea.PlacedEffects,
                        m_cArea.EnvironmentObjects
                    };

                    foreach (NWN2InstanceCollection cCollection in aCollections)
                    {
                        NWN2PaletteTreeView view = this.m_cCollectionToListViewMapping[cCollection] as NWN2PaletteTreeView;
                        // BeginUpdate and EndUpdate bracket the refill so the tree redraws once
                        // per collection rather than once per row. The finally block ends the
                        // update even if the refill throws.
                        try
                        {
                            view.BeginUpdate();
                            this.ResetContents(cCollection, this.m_cCollectionToListViewMapping[cCollection] as NWN2PaletteTreeView);
                        }
                        finally
                        {
                            view.EndUpdate();
                        }
                    }
                }
                else
                {
                    // With no area, every palette is emptied. This branch does not touch
                    // m_cCollectionToListViewMapping, so the old area's entries stay in it until a
                    // non-null area is set.
                    treeListItems.ClearPalette();
                    treeListCreatures.ClearPalette();
                    treeListDoors.ClearPalette();
                    treeListStores.ClearPalette();
                    treeListPlaceables.ClearPalette();
                    treeListTriggers.ClearPalette();
                    treeListEncounters.ClearPalette();
                    treeListSounds.ClearPalette();
                    treeListWaypoints.ClearPalette();
                    treeListStaticCameras.ClearPalette();
                    treeListTrees.ClearPalette();
                    treeListLights.ClearPalette();
                    treeListPlacedEffects.ClearPalette();
                    treeListEnvironmentObjects.ClearPalette();
                }
            }));
        }

        /// <summary>
        /// Rebuilds one palette from scratch: it clears the palette, then adds every instance of
        /// the collection in collection order.
        /// </summary>
        private void ResetContents(NWN2InstanceCollection cCollection, NWN2PaletteTreeView cView)
        {
            cView.ClearPalette();

            foreach (INWN2Instance cInst in cCollection)
            {
                cView.AddToPalette(cInst as INWN2Object);
            }
        }

        /// <summary>
        /// Each removal builds a new delegate over the same method and target. Delegate equality
        /// matches on both, so this detaches the handlers that AddHandlers attached.
        /// </summary>
        private void RemoveHandlers()
        {
            if (m_cArea != null)
            {
                NWN2InstanceCollection[] aCollections = new NWN2InstanceCollection[]
                {
                    m_cArea.Items,
                    m_cArea.Creatures,
                    m_cArea.Doors,
                    m_cArea.Stores,
                    m_cArea.Placeables,
                    m_cArea.Triggers,
                    m_cArea.Encounters,
                    m_cArea.Sounds,
                    m_cArea.Waypoints,
                    m_cArea.StaticCameras,
                    m_cArea.Trees,
                    m_cArea.Lights,
                    m_cArea.PlacedEffects,
                    m_cArea.EnvironmentObjects
                };

                foreach (NWN2InstanceCollection cCollection in aCollections)
                {
                    cCollection.Cleared -= new OEICollectionWithEvents.ClearHandler(HandleInstancesCleared);
                    cCollection.Inserted -= new OEICollectionWithEvents.ChangeHandler(HandleInstanceInserted);
                    cCollection.Removed -= new OEICollectionWithEvents.ChangeHandler(HandleInstanceRemoved);
                }
            }
        }

        private void AddHandlers()
        {
            if (m_cArea != null)
            {
                // The table is emptied only here. Every collection of the new area is then added
                // together with its view at the same index.
                this.m_cCollectionToListViewMapping.Clear();
                NWN2InstanceCollection[] aCollections = new NWN2InstanceCollection[]
                {
                    m_cArea.Items,
                    m_cArea.Creatures,
                    m_cArea.Doors,
                    m_cArea.Stores,
                    m_cArea.Placeables,
                    m_cArea.Triggers,
                    m_cArea.Encounters,
                    m_cArea.Sounds,
                    m_cArea.Waypoints,
                    m_cArea.StaticCameras,
                    m_cArea.Trees,
                    m_cArea.Lights,
                    m_cArea.PlacedEffects,
                    m_cArea.EnvironmentObjects
                };

                NWN2PaletteTreeView[] aViews = new NWN2PaletteTreeView[]
                {
                    treeListItems,
                    treeListCreatures,
                    treeListDoors,
                    treeListStores,
                    treeListPlaceables,
                    treeListTriggers,
                    treeListEncounters,
                    treeListSounds,
                    treeListWaypoints,
                    treeListStaticCameras,
                    treeListTrees,
                    treeListLights,
                    treeListPlacedEffects,
                    treeListEnvironmentObjects
                };

                // Subscribes to clear, insert and remove events on each collection. It also
                // records which palette mirrors that collection, so the per-item handlers can find
                // their view from the event's collection argument alone.
                for(int i = 0; i < aCollections.Length; ++i)
                {
                    NWN2InstanceCollection cCollection = aCollections[i];
                    cCollection.Cleared += new OEICollectionWithEvents.ClearHandler(HandleInstancesCleared);
                    cCollection.Inserted += new OEICollectionWithEvents.ChangeHandler(HandleInstanceInserted);
                    cCollection.Removed += new OEICollectionWithEvents.ChangeHandler(HandleInstanceRemoved);
                    this.m_cCollectionToListViewMapping.Add(cCollection, aViews[i]);
                }
            }
        }

        private void HandleInstancesCleared(OEICollectionWithEvents cList)
        {
            // Any clear, even of a single collection, rebuilds all fourteen palettes.
            this.ResetContents();
        }

        private void HandleInstanceInserted(OEICollectionWithEvents cList, int index, object value)
        {
            // The collection that raised the event is the key. Only the one inserted object is
            // added, so the palette is not rebuilt.
            NWN2PaletteTreeView cView = this.m_cCollectionToListViewMapping[cList] as NWN2PaletteTreeView;
            INWN2Instance cInstance = value as INWN2Instance;
            cView.AddToPalette(cInstance as INWN2Object);
        }

        private void HandleInstanceRemoved(OEICollectionWithEvents cList, int index, object value)
        {
            // Mirrors HandleInstanceInserted: only the removed object leaves the palette found
            // through the raising collection.
            NWN2PaletteTreeView cView = this.m_cCollectionToListViewMapping[cList] as NWN2PaletteTreeView;
            INWN2Instance cInstance = value as INWN2Instance;
            cView.RemoveFromPalette(cInstance as INWN2Object);
        }

        private void treeList_AfterSelect(object source, GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventArgs args)
        {
            // Set while this class changes selections itself, so the SelectedIndexChanged events
            // that those changes raise do not start another round of clearing and viewer updates.
            if (m_bInSelectionOperation)
            {
                return;
            }

            // A plain click makes the selection exclusive to the clicked palette by clearing every
            // other palette. With Shift or Control held, the other palettes keep their selections,
            // so a selection can span categories.
            if((ModifierKeys & Keys.Shift) == 0 && (ModifierKeys & Keys.Control) == 0)
            {
                m_bInSelectionOperation = true;
                foreach (NWN2PaletteTreeView cView in m_cListViewList)
                {
                    if (cView != source)
                    {
                        cView.Tree.ClearSelection();
                    }
                }
                m_bInSelectionOperation = false;
            }

            // The selection is gathered from all palettes, not just the source, so it includes
            // anything kept by a modifier click.
            object[] aSelected = this.GetSelectedInstances();

            ShowProperties(aSelected, false);

            // Select them in the viewport
            NWN2AreaViewer viewer = IxvaBexMainForm.App.GetViewerForResource(Area) as NWN2AreaViewer;
            if (viewer != null)
            {
                viewer.SetSelection(aSelected);
            }
        }

        private object[] GetSelectedInstances()
        {
            // Two passes over the same selections: the first counts the nodes whose Tag is an
            // INWN2Object so the array can be sized exactly, and the second fills it. Nodes with
            // other tags are skipped in both passes. Results follow palette order, then the order
            // of each palette's SelectedNodes. With no selection, an empty array is returned.
            int iNumSelected = 0;
            // Count the number selected so we can dimension the array
            foreach (object cObj in m_cListViewList)
            {
                NWN2PaletteTreeView cView = cObj as NWN2PaletteTreeView;

                foreach (object cItem in cView.Tree.SelectedNodes)
                {
                    GlacialComponents.Controls.GlacialTreeList.GTLTreeNode cTreeNode = cItem as GlacialComponents.Controls.GlacialTreeList.GTLTreeNode;

                    if (cTreeNode.Tag is INWN2Object)
                    {
                        iNumSelected++;
                    }
                }
            }

            object[] aSelected = new object[iNumSelected];
            iNumSelected = 0;
            foreach (object cObj in m_cListViewList)
            {
                NWN2PaletteTreeView cView = cObj as NWN2PaletteTreeView;

                foreach (GlacialComponents.Controls.GlacialTreeList.GTLTreeNode cTreeNode in cView.Tree.SelectedNodes)
                {
                    if (cTreeNode.Tag is INWN2Object)
                    {
                        aSelected[iNumSelected++] = cTreeNode.Tag;
                    }
                }
            }

            return aSelected;
        }

        public void SelectInstances(INWN2Instance[] cInstances)
        {
            // The flag suppresses treeList_AfterSelect while selections are set from outside. This
            // keeps a selection coming from the area viewer from being cleared or sent back to the
            // viewer again.
            m_bInSelectionOperation = true;

            foreach (NWN2PaletteTreeView cView in m_cListViewList)
            {
                // All trees stay in update mode until every instance has been offered, so each
                // redraws once at the end.
                cView.Tree.BeginUpdate();
                cView.Tree.ClearSelection();
            }

            // Offer each item to every list for selection
            for (int x = 0; x < cInstances.Length; x++)
            {
                // Each instance is offered to all fourteen palettes, because the caller's array
                // can mix categories.
                foreach (NWN2PaletteTreeView cView in m_cListViewList)
                {
                    cView.AddObjectToSelection(cInstances[x] as INWN2Object);
                }
            }

            foreach (NWN2PaletteTreeView cView in m_cListViewList)
            {
                cView.Tree.EndUpdate();
            }
            // The property panel receives the caller's array as given, not the nodes that ended up
            // selected.
            ShowProperties(cInstances, false);

            m_bInSelectionOperation = false;
        }

        private void ShowProperties(object[] cSelection, bool bNewWindow)
        {
            // Every element is cast directly to INWN2Instance, so each must implement it. The text
            // is the instance names, each followed by a space, then a localized suffix. For
            // example, names "Guard" and "Chest" give "Guard Chest " plus the suffix.
            StringBuilder message = new StringBuilder();
            for (int i = 0; i < cSelection.Length; i++)
            {
                INWN2Instance instance = (INWN2Instance)cSelection[i];
                message.Append(instance.Name + " ");
            }

            message.Append( OEILocalization.RMManager.GetString(
                                    GetType(),
                                    "ES_NWN2AreaContentsView_ShowProperties_MessageBox"));
            // The bNewWindow flag is passed through: selection changes pass false and the
            // context-menu command passes true.
            IxvaBexMainForm.App.CreateNewPropertyPanel(cSelection, Area, bNewWindow, message.ToString());
        }

        private void HandleListDoubleClick(object sender, EventArgs e)
        {
            NWN2PaletteTreeView cListView = sender as NWN2PaletteTreeView;

            if (cListView != null && cListView.Tree.SelectedNodes.Count != 0)
            {
                // Only the first selected node is used, even when several are selected. Tags that
                // are not situated instances end up as null after the two as-casts, and nothing
                // happens.
                GlacialComponents.Controls.GlacialTreeList.GTLTreeNode cTreeNode = cListView.Tree.SelectedNodes[0] as GlacialComponents.Controls.GlacialTreeList.GTLTreeNode;
                INWN2SituatedInstance cInstance = cTreeNode.Tag as INWN2Instance as INWN2SituatedInstance;

                if (cInstance != null)
                {
                    // Tried to make this as decoupled as possible
                    NWN2AreaViewer viewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;
                    if (viewer != null)
                    {
                        // The camera moves in whichever area viewer is active, not in the one
                        // looked up for this form's area as other members do.
                        viewer.MoveCameraTo(cInstance);
                    }
                }
            }
        }

        private void contextMenuContents_Popup(object sender, EventArgs e)
        {
            // The menu is shared by all fourteen palettes, so the palette that opened it comes
            // from SourceControl.
            NWN2PaletteTreeView cView = (sender as ContextMenu).SourceControl as NWN2PaletteTreeView;
            // "Properties in new window" is enabled only with a selection and while fewer than
            // three property grids are open. For example, with three grids already open it stays
            // disabled.
            if (cView.Tree.SelectedNodes.Count > 0 &&  IxvaBexMainForm.App.GetNumberOfOpenPropertyGrids() < 3)
            {
                this.menuItemPropertiesNewWindow.Enabled = true;
            }
            else
            {
                this.menuItemPropertiesNewWindow.Enabled = false;
            }

            // The repaint entry is hidden by default. It is shown only for exactly one selected
            // node whose Tag is a trigger or an encounter instance. The graph entry is not changed
            // here.
            this.menuItemRepaintTrigger.Visible = false;
            if(cView.Tree.SelectedNodes.Count == 1 )
            {
                GlacialComponents.Controls.GlacialTreeList.GTLTreeNode cTreeNode = cView.Tree.SelectedNodes[0] as GlacialComponents.Controls.GlacialTreeList.GTLTreeNode;
                if(cTreeNode.Tag is NWN2TriggerInstance || cTreeNode.Tag is NWN2EncounterInstance)
                {
                    this.menuItemRepaintTrigger.Visible = true;
                }
            }
        }

        private void menuItemPropertiesNewWindow_Click(object sender, System.EventArgs e)
        {
            // The selection comes from all palettes, not just the one that opened the menu.
            object[] aSelected = GetSelectedInstances();

            ShowProperties(aSelected, true);
        }

        private void menuItemGraph_Click(object sender, System.EventArgs e)
        {
            object[] aSelected = GetSelectedInstances();

            IxvaBexMainForm.App.CreateNewGraphPanel(aSelected);
        }

        /// <summary>
        /// Works like a radio group: the clicked button is checked, and every other category button
        /// is unchecked and has its Tag panel hidden. The clicked button's panel is then shown.
        /// Each button's Tag must hold a Panel, as the constructor sets up.
        /// </summary>
        private void buttonPalette_Activate(object sender, System.EventArgs e)
        {
            TD.SandBar.ButtonItem cClicked = sender as TD.SandBar.ButtonItem;

            // buttonItemSearch is not in this array, so activating it never changes which category
            // is selected.
            TD.SandBar.ButtonItem[] aButtons = new TD.SandBar.ButtonItem[]
            {
                buttonItems,
                buttonCreatures,
                buttonDoors,
                buttonStores,
                buttonPlaceables,
                buttonTriggers,
                buttonEncounters,
                buttonSounds,
                buttonWaypoints,
                buttonStaticCameras,
                buttonTrees,
                buttonLights,
                buttonPlacedEffects,
                buttonEnvironmentObjects
            };

            cClicked.Checked = true;
            foreach (TD.SandBar.ButtonItem cButton in aButtons)
            {
                if (cButton != cClicked)
                {
                    cButton.Checked = false;
                    Panel panel = (cButton.Tag as Panel);
                    panel.Hide();
                }
            }

            Panel cPanel = cClicked.Tag as Panel;
            cPanel.Show();

            // ActivePalette is read after the check state changes, so it resolves to the palette
            // of the clicked button.
            this.ActivePalette.PaletteChange();
        }

        private void buttonItemSearch_Activate(object sender, EventArgs e)
        {
            // Does nothing when no category has been chosen yet, because ActivePalette is null
            // then.
            this.@ActivePalette?.ShowSearch();
        }

        private void listViewInstances_KeyUp(object sender, KeyEventArgs e)
        {
            // Delete the selected items if they pressed the 'Delete' key.
            if (e.KeyCode == Keys.Delete)
            {
                DeleteSelectedInstances(false);
            }
        }

        public void DeleteSelectedInstances(bool bFromAreaViewer)
        {
            // The flag picks the scope: true collects selected instances from every palette, and
            // false collects only from the visible palette. Nodes whose Tag is not an
            // INWN2Instance are ignored in both cases.
            NWN2InstanceCollection cToDelete = new NWN2InstanceCollection();

            if (bFromAreaViewer)
            {
                // Delete the instances selected in any of the palettes
                foreach (NWN2PaletteTreeView cView in m_cListViewList)
                {
                    foreach (GlacialComponents.Controls.GlacialTreeList.GTLTreeNode cItem in cView.Tree.SelectedNodes)
                    {
                        if (cItem.Tag is INWN2Instance)
                        {
                            cToDelete.Add(cItem.Tag as INWN2Instance);
                        }
                    }
                }
            }
            else
            {
                // Delete the instances selected in the open palette
                if (this.ActivePalette != null)
                {
                    foreach (GlacialComponents.Controls.GlacialTreeList.GTLTreeNode cItem in this.ActivePalette.Tree.SelectedNodes)
                    {
                        if (cItem.Tag is INWN2Instance)
                        {
                             cToDelete.Add(cItem.Tag as INWN2Instance);
                        }
                    }
                }
            }

            // Delete the instances from the internal InstanceCollections
            Area.RemoveInstances(cToDelete);

            // Clear the selection because the item doesn't exist anymore.
            NWN2AreaViewer viewer = IxvaBexMainForm.App.GetViewerForResource(Area) as NWN2AreaViewer;
            // The viewer's selection is reset to an empty array after the removal.
            if (viewer != null)
            {
                viewer.SetSelection(new object[] { });
            }
        }

        private void menuItemRepaintTrigger_Click(object sender, System.EventArgs e)
        {
            // Uses the active area viewer. If none is active, nothing is repainted.
            NWN2AreaViewer cViewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;

            if (cViewer == null)
            {
                return;
            }

            foreach (NWN2PaletteTreeView cView in m_cListViewList)
            {
                foreach (GlacialComponents.Controls.GlacialTreeList.GTLTreeNode cItem in cView.Tree.SelectedNodes)
                {
                    // Palettes are searched in list order, and the method returns after the first
                    // trigger or encounter. For example, with two triggers selected, only the
                    // first one is repainted.
                    if (cItem.Tag is NWN2TriggerInstance || cItem.Tag is NWN2EncounterInstance)
                    {
                        // The display object is looked up by the instance itself and passed on as
                        // a polygon.
                        NetDisplayObject displayObject = NWN2NetDisplayManager.Instance.Objects.GetObjectByTag(cItem.Tag);

                        cViewer.RepaintTrigger(displayObject as NetDisplayPolygon);
                        return;
                    }
                }
            }
        }

        private void treeCreatures_DragDrop(object sender, DragEventArgs e)
        {
            // DragEventArgs gives screen coordinates, so the point is converted to the creature
            // tree's client space before the node hit test.
            Point cPoint = new Point(e.X, e.Y);
            cPoint = this.treeListCreatures.PointToClient(cPoint);
            GlacialComponents.Controls.GlacialTreeList.GTLTreeNode node = this.treeListCreatures.GetNodeAt(cPoint.X, cPoint.Y);
            object cHitInstance = node.Tag;
            if (e.Data.GetDataPresent(NWN2InstanceInventoryItemCollection.ClipboardFormat.Name))
            {
                NWN2InstanceInventoryItemCollection cCollection = e.Data.GetData(NWN2InstanceInventoryItemCollection.ClipboardFormat.Name) as NWN2InstanceInventoryItemCollection;

                foreach(object oItem in cCollection)
                {
                    NWN2InstanceInventoryItem cItem = (NWN2InstanceInventoryItem)oItem;
                }
            }
        }

        private void treeCreatures_DragEnter(object sender, DragEventArgs e)
        {

        }

        private void treeCreatures_DragLeave(object sender, EventArgs e)
        {
        }

        private void treeCreatures_DragOver(object sender, DragEventArgs e)
        {
        }

        private void treeCreatures_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Escape cancels the drag first. Otherwise, bit 0x01 of KeyState is the left mouse
            // button, so when it has been released the drop happens. While it is still held, the
            // drag continues.
            if(e.EscapePressed)
            {
                e.Action = DragAction.Cancel;
            }
            else if((e.KeyState & 0x01) == 0)
            {
                e.Action = DragAction.Drop;
            }
            else
            {
                e.Action = DragAction.Continue;
            }
        }

        private void treeCreatures_GiveFeedBack(object sender, GiveFeedbackEventArgs e)
        {
            // Leaves the cursor feedback to the standard drag-and-drop cursors.
            e.UseDefaultCursors = true;
        }

        #endregion
    }
}
