/*
 * Shows a collection of inventory items, either blueprint items or instance items, in a
 * three-column tree list with an item name and two checkboxes for the droppable and pickpocketable
 * flags. The list is rebuilt in full when the collection is assigned or the panel loads, and after
 * that it follows the collection's Inserted, Removed and Cleared events. Each tree node sits at
 * the same index as its item in the collection, and its Tag holds the item. Copy, cut, paste and
 * dragging wrap the selected items in a typed collection stored under that type's clipboard format
 * name. Tree selection, double-click and key presses are passed on to the host through the panel's
 * own events.
 */
#region

using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using GlacialComponents.Controls.GlacialTreeList;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.TypedCollections;
using DaltaVex.UI;
using DaltaVex.Utils;

#endregion

namespace IxvaBex.NWN2.UI
{
    public class NWN2ItemCollectionPanel : UserControl, IClipboardSupport
    {
        #region Members

        private IContainer components;
        /// <summary>
        /// Collection shown in the list. The panel stays subscribed to its change events from the
        /// Items setter until it is replaced or the panel is disposed.
        /// </summary>
        private OEICollectionWithEvents m_cItems;
        private GlacialTreeList listView;
        /// <summary>
        /// Set by the Load handler. Until then the Items setter only hooks events and leaves the
        /// first rebuild to Load.
        /// </summary>
        private bool m_bLoaded;
        private Label label1;
        private TextBox textBox1;
        /// <summary>
        /// True while RefreshTreeNodeForItem writes checkbox states, so listView_NodeCheck can tell
        /// those writes from user clicks.
        /// </summary>
        private bool m_bInRefreshTreeNodeForItem;

        #endregion

        #region Public Properties

        public bool CanCopy
        {
            get { return (listView.SelectedNodes.Count > 0); }
        }

        public bool CanCut
        {
            get { return CanCopy; }
        }

        /// <summary>
        /// Pasting is possible only when the clipboard holds a blueprint or instance inventory item
        /// collection whose runtime type is exactly the type of Items. A blueprint item collection
        /// on the clipboard gives false for a panel showing instance items.
        /// </summary>
        public bool CanPaste
        {
            get
            {
                IDataObject iData = Clipboard.GetDataObject();

                if (iData != null &&
                (iData.GetDataPresent(NWN2BlueprintInventoryItemCollection.ClipboardFormat.Name) ||
                    iData.GetDataPresent(NWN2InstanceInventoryItemCollection.ClipboardFormat.Name)))
                {
                    NWN2BlueprintInventoryItemCollection cBPCollection =
                        iData.GetData(NWN2BlueprintInventoryItemCollection.ClipboardFormat.Name)
                            as NWN2BlueprintInventoryItemCollection;

                    NWN2InstanceInventoryItemCollection cInstCollection =
                        iData.GetData(NWN2InstanceInventoryItemCollection.ClipboardFormat.Name)
                            as NWN2InstanceInventoryItemCollection;

                    if (cBPCollection != null && Items.GetType().Equals(cBPCollection.GetType()))
                    {
                        return true;
                    }

                    if (cInstCollection != null && Items.GetType().Equals(cInstCollection.GetType()))
                    {
                        return true;
                    }

                    return false;
                }

                return false;
            }
        }

        [Browsable(false)]
        public OEICollectionWithEvents Items
        {
            get { return m_cItems; }
            set
            {
                // The old collection is unhooked before the swap, so it no longer drives this
                // panel's tree.
                RemoveEventHandlers();
                m_cItems = value;
                AddEventHandlers();

                // Before Load the rebuild waits for the Load handler. Assigning null unhooks
                // events but leaves the existing nodes in place.
                if (m_bLoaded == true && value != null)
                {
                    RefreshFromItems();
                }
            }
        }

        [Browsable(false)]
        public ArrayList SelectedObjects
        {
            // Builds a new list on each call from the Tags of the selected nodes, in SelectedNodes
            // order, so it holds the items themselves and not tree nodes.
            get
            {
                ArrayList cList = new ArrayList();
                foreach (GTLTreeNode node in listView.SelectedNodes)
                {
                    cList.Add(node.Tag);
                }

                return cList;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised for every selection change in the tree, with empty arguments.
        /// </summary>
        public event EventHandler SelectionChanged;
        /// <summary>
        /// Raised on a double-click anywhere in the tree, with the original EventArgs.
        /// </summary>
        public event EventHandler NodeActivated;
        /// <summary>
        /// Subscribers get the tree's own KeyEventArgs object, so anything they set on it is seen
        /// by the tree.
        /// </summary>
        public event KeyEventHandler TreeKeyDown;

        #endregion

        #region Constructor

        public NWN2ItemCollectionPanel()
        {
            InitializeComponent();
        }

        #endregion

        #region Standard Overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                // Unhooking from the collection removes its references to this panel's handlers.
                // Without it, a collection that outlives the panel would keep the panel reachable.
                RemoveEventHandlers();
                m_cItems = null;

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Designer-built layout. The column names "Item", "Droppable" and "Pickpocketable" are
        /// used as keys by RefreshTreeNodeForItem and listView_NodeCheck, so renaming a column
        /// breaks those lookups.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2ItemCollectionPanel));
            GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn4 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
            GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn5 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
            GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn6 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
            this.listView = new GlacialComponents.Controls.GlacialTreeList.GlacialTreeList();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.AllowDrop = true;
            resources.ApplyResources(this.listView, "listView");
            gtlColumn4.ImageIndex = -1;
            gtlColumn4.Name = "Item";
            resources.ApplyResources(gtlColumn4, "gtlColumn4");
            gtlColumn4.Width = 250;
            gtlColumn5.CheckBoxes = true;
            gtlColumn5.ImageIndex = -1;
            gtlColumn5.Name = "Droppable";
            resources.ApplyResources(gtlColumn5, "gtlColumn5");
            gtlColumn5.Width = 70;
            gtlColumn6.CheckBoxes = true;
            gtlColumn6.ImageIndex = -1;
            gtlColumn6.Name = "Pickpocketable";
            resources.ApplyResources(gtlColumn6, "gtlColumn6");
            gtlColumn6.Width = 85;
            this.listView.Columns.AddRange(new GlacialComponents.Controls.GlacialTreeList.GTLColumn[] {
            gtlColumn4,
            gtlColumn5,
            gtlColumn6});
            this.listView.HotTrackingColor = System.Drawing.SystemColors.HotTrack;
            this.listView.MultiSelect = true;
            this.listView.Name = "listView";
            this.listView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.listView.SelectionColor = System.Drawing.SystemColors.Highlight;
            this.listView.UnfocusedSelectionColor = System.Drawing.SystemColors.Highlight;
            this.listView.NodeDrag += new GlacialComponents.Controls.GlacialTreeList.GTLEventHandler(this.listView_NodeDrag);
            this.listView.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.listView_GiveFeedback);
            this.listView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView_KeyDown);
            this.listView.DragEnter += new System.Windows.Forms.DragEventHandler(this.listView_DragEnter);
            this.listView.AfterCheck += new GlacialComponents.Controls.GlacialTreeList.GTLEventHandler(this.listView_NodeCheck);
            this.listView.DragDrop += new System.Windows.Forms.DragEventHandler(this.listView_DragDrop);
            this.listView.DragLeave += new System.EventHandler(this.listView_DragLeave);
            this.listView.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.listView_AfterSelect);
            this.listView.DoubleClick += new System.EventHandler(this.listView_DoubleClick);
            this.listView.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.listView_QueryContinueDrag);
            this.listView.DragOver += new System.Windows.Forms.DragEventHandler(this.listView_DragOver);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.Leave += new System.EventHandler(this.OnLeaveFilter);
            // 
            // NWN2ItemCollectionPanel
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.listView);
            this.Name = "NWN2ItemCollectionPanel";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.NWN2ItemCollectionPanel_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #region General

        /// <summary>
        /// Wraps the selected items in a new typed collection and gives back that type's clipboard
        /// format name. The first loop overwrites cCollection for each node, so the kind of the
        /// last selected node decides which collection is created. With nothing selected, the
        /// collection stays null and the name stays empty. The method returns true in every case.
        /// </summary>
        private bool CreateSelectionCollection(out OEICollectionWithEvents cCollection, out string sFormatName)
        {
            NWN2BlueprintInventoryItemCollection cBPCollection = null;
            NWN2InstanceInventoryItemCollection cInstCollection = null;
            cCollection = null;
            sFormatName = string.Empty;

            //figure out how to create the collection
            foreach (object o in listView.SelectedNodes)
            {
                if (((GTLTreeNode) o).Tag is NWN2BlueprintInventoryItem)
                {
                    cCollection = cBPCollection = new NWN2BlueprintInventoryItemCollection();
                    sFormatName = NWN2BlueprintInventoryItemCollection.ClipboardFormat.Name;
                }
                else
                {
                    cCollection = cInstCollection = new NWN2InstanceInventoryItemCollection();
                    sFormatName = NWN2InstanceInventoryItemCollection.ClipboardFormat.Name;
                }
            }

            //add the IToolData objects to the collection based on what type the node is that was selected
            foreach (GTLTreeNode gtn in listView.SelectedNodes)
            {
                if (gtn.Tag is NWN2BlueprintInventoryItem)
                {
                    cBPCollection.Add(gtn.Tag as NWN2BlueprintInventoryItem);
                }
                else
                {
                    cInstCollection.Add(gtn.Tag as NWN2InstanceInventoryItem);
                }
            }
            return true;
        }

        /// <summary>
        /// Puts the selected items on the clipboard under their collection's format name. The
        /// second SetDataObject argument keeps the data available after the application exits.
        /// </summary>
        public void Copy()
        {
            DataObject iData = new DataObject();

            OEICollectionWithEvents cCollection = null;
            string sFormatName = string.Empty;
            if (CreateSelectionCollection(out cCollection, out sFormatName))
            {
                iData.SetData(sFormatName, true, cCollection);
                Clipboard.SetDataObject(iData, true);
            }
        }

        /// <summary>
        /// Copies first, then removes the items from the collection. Each removal raises Removed,
        /// which deletes the matching tree node.
        /// </summary>
        public void Cut()
        {
            Copy();

            // The Tags are gathered into a separate list before any removal, so the removal
            // handlers never delete tree nodes while SelectedNodes is being walked.
            ArrayList cList = new ArrayList();

            foreach (GTLTreeNode gtn in listView.SelectedNodes)
            {
                cList.Add(gtn.Tag);
            }

            foreach (object o in cList)
            {
                Items.RemoveAt(Items.IndexOf(o));
            }
        }

        /// <summary>
        /// Adds clipboard items to Items only when their collection type matches Items exactly. The
        /// shown checks keep both branches from running for the same Items.
        /// </summary>
        public void Paste()
        {
            IDataObject iData = Clipboard.GetDataObject();

            NWN2BlueprintInventoryItemCollection cBPCollection =
                iData.GetData(NWN2BlueprintInventoryItemCollection.ClipboardFormat.Name)
                    as NWN2BlueprintInventoryItemCollection;

            NWN2InstanceInventoryItemCollection cInstCollection =
                iData.GetData(NWN2InstanceInventoryItemCollection.ClipboardFormat.Name)
                    as NWN2InstanceInventoryItemCollection;

            if (cBPCollection != null && Items.GetType().Equals(cBPCollection.GetType()))
            {
                // Pasting a serialized clone, not the clipboard objects, means each paste adds new
                // item objects. Pasting twice gives two independent sets.
                cBPCollection = CommonUtils.SerializationClone(cBPCollection) as NWN2BlueprintInventoryItemCollection;

                foreach (NWN2BlueprintInventoryItem cItem in cBPCollection)
                {
                    (Items as NWN2BlueprintInventoryItemCollection).Add(cItem);
                }
            }

            if (cInstCollection != null && Items.GetType().Equals(cInstCollection.GetType()))
            {
                cInstCollection = CommonUtils.SerializationClone(cInstCollection) as NWN2InstanceInventoryItemCollection;

                foreach (NWN2InstanceInventoryItem cItem in cInstCollection)
                {
                    (Items as NWN2InstanceInventoryItemCollection).Add(cItem);
                }
            }
        }

        #endregion
        #region Events

        #region Panel

        /// <summary>
        /// First point at which the tree is filled from a collection assigned earlier. The Items
        /// setter rebuilds only after this has run.
        /// </summary>
        private void NWN2ItemCollectionPanel_Load(object sender, EventArgs e)
        {
            m_bLoaded = true;

            // In the designer no rebuild happens, even when Items is set.
            if (CommonUtils.DesignMode == false && Items != null)
            {
                RefreshFromItems();
            }
        }

        #endregion

        #region Tree

        private void listView_AfterSelect(object source, GTSelectionChangedEventArgs args)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A user click on a checkbox flips the matching flag on the item in the node's Tag. The
        /// new value comes from inverting the item's current flag, not from reading the checkbox.
        /// </summary>
        private void listView_NodeCheck(object sender, GTLEventArgs args)
        {
            // During RefreshTreeNodeForItem the flag is set, so checkbox writes made there do not
            // flip the item's values back.
            if (m_bInRefreshTreeNodeForItem == false)
            {
                // The column index is looked up by the name given in InitializeComponent. A click
                // in the Item column changes nothing.
                if (args.Column == listView.Columns.GetColumnIndex("Droppable"))
                {
                    NWN2InventoryItem cItem = args.TreeNode.Tag as NWN2InventoryItem;
                    cItem.Droppable = !cItem.Droppable;
                }
                else if (args.Column == listView.Columns.GetColumnIndex("Pickpocketable"))
                {
                    NWN2InventoryItem cItem = args.TreeNode.Tag as NWN2InventoryItem;
                    cItem.Pickpocketable = !cItem.Pickpocketable;
                }
            }
        }

        private void listView_DoubleClick(object sender, EventArgs e)
        {
            if (NodeActivated != null)
            {
                NodeActivated(this, e);
            }
        }

        private void listView_KeyDown(object sender, KeyEventArgs e)
        {
            if (TreeKeyDown != null)
            {
                TreeKeyDown(this, e);
            }
        }

        #endregion

        #region Collection

        private void AddEventHandlers()
        {
            if (m_cItems != null)
            {
                m_cItems.Inserted += new OEICollectionWithEvents.ChangeHandler(HandleItemInserted);
                m_cItems.Removed += new OEICollectionWithEvents.ChangeHandler(HandleItemRemoved);
                m_cItems.Cleared += new OEICollectionWithEvents.ClearHandler(HandleItemsCleared);
            }
        }

        private void RemoveEventHandlers()
        {
            if (m_cItems != null)
            {
                m_cItems.Inserted -= new OEICollectionWithEvents.ChangeHandler(HandleItemInserted);
                m_cItems.Removed -= new OEICollectionWithEvents.ChangeHandler(HandleItemRemoved);
                m_cItems.Cleared -= new OEICollectionWithEvents.ClearHandler(HandleItemsCleared);
            }
        }

        #endregion
        #region TreeNode

        /// <summary>
        /// Copies one item's text and two flags into its node. The sub-items must already exist,
        /// because they are looked up by column name.
        /// </summary>
        private void RefreshTreeNodeForItem(GTLTreeNode cNode, NWN2InventoryItem cItem)
        {
            try
            {
                // Set inside the try block, so the finally clause clears it even if an exception
                // is thrown partway through.
                m_bInRefreshTreeNodeForItem = true;

                cNode.SubItems["Item"].Text = cItem.ToString();
                cNode.SubItems["Droppable"].CheckState = cItem.Droppable == true ? CheckState.Checked : CheckState.Unchecked;
                cNode.SubItems["Pickpocketable"].CheckState = cItem.Pickpocketable == true
                                                                    ? CheckState.Checked
                                                                    : CheckState.Unchecked;
            }
            finally
            {
                m_bInRefreshTreeNodeForItem = false;
            }
        }

        /// <summary>
        /// Discards all nodes and makes one node per item, in collection order. That order is what
        /// makes a collection index usable as a node index in the insert and remove handlers.
        /// </summary>
        public void RefreshFromItems()
        {
            try
            {
                // BeginUpdate with EndUpdate in finally stops redrawing during the rebuild and
                // restores it even if a step throws.
                listView.BeginUpdate();

                listView.Nodes.Clear();

                foreach (NWN2InventoryItem cItem in Items)
                {
                    GTLTreeNode gtn = new GTLTreeNode();
                    gtn.Tag = cItem;
                    listView.Nodes.Add(gtn);
                    // The node is added to the list before its sub-items are created from the
                    // list's columns. RefreshTreeNodeForItem then fills them.
                    CommonUtils.CreateSubItemsForTreeItem(gtn, listView);

                    RefreshTreeNodeForItem(gtn, cItem);
                }
            }
            finally
            {
                listView.EndUpdate();
            }
        }

        #endregion
        #region Collection Event Handlers

        /// <summary>
        /// Adds one node at the collection's index. For example, an item inserted at index 2
        /// becomes tree node 2, so node order keeps matching the collection.
        /// </summary>
        private void HandleItemInserted(OEICollectionWithEvents cList, int index, object oValue)
        {
            try
            {
                listView.BeginUpdate();

                GTLTreeNode gtn = new GTLTreeNode();
                gtn.Tag = oValue;

                listView.Nodes.Insert(index, gtn);
                CommonUtils.CreateSubItemsForTreeItem(gtn, listView);

                RefreshTreeNodeForItem(gtn, oValue as NWN2InventoryItem);
            }
            finally
            {
                listView.EndUpdate();
            }
        }

        /// <summary>
        /// Drops the node at the removed item's index. This relies on nodes and items sharing
        /// indices. Refresh repaints after EndUpdate.
        /// </summary>
        private void HandleItemRemoved(OEICollectionWithEvents cList, int index, object oValue)
        {
            try
            {
                listView.BeginUpdate();

                listView.Nodes.Remove(listView.Nodes[index]);
            }
            finally
            {
                listView.EndUpdate();
                listView.Refresh();
            }
        }

        private void HandleItemsCleared(OEICollectionWithEvents cList)
        {
            try
            {
                listView.BeginUpdate();
                listView.Nodes.Clear();
            }
            finally
            {
                listView.EndUpdate();
                listView.Refresh();
            }
        }

        #endregion
        #region Drag/Drop

        /// <summary>
        /// Drags the selected items as a typed collection. DoDragDrop blocks until the drop ends
        /// and returns the effect the target chose.
        /// </summary>
        private void listView_NodeDrag(object o, GTLEventArgs args)
        {
            if (!CanCopy)
                return;

            OEICollectionWithEvents cCollection = null;
            string sFormatName = null;
            // CanCopy above ensures at least one node is selected, so a collection is built.
            CreateSelectionCollection(out cCollection, out sFormatName);

            // remove items if MOVE occured
            if (listView.DoDragDrop(cCollection, DragDropEffects.Copy | DragDropEffects.Move) == DragDropEffects.Move)
            {
                foreach (object o2 in cCollection)
                {
                    // The equipment list takes a dropped item out of this list itself, so only
                    // items still listed are removed.
                    int iIndex = Items.IndexOf(o2);
                    if (iIndex >= 0)
                        Items.RemoveAt(iIndex);
                }
            }
            // Rebuilds the tree whatever the drop result was, including a drop back onto this same
            // list.
            RefreshFromItems();
        }

        /// <summary>
        /// Accepts four formats, tested in order, and handles only the first one present.
        /// Blueprints become new inventory items: for a blueprint list the item references the
        /// blueprint's Resource, and otherwise an item instance is built from the blueprint.
        /// </summary>
        private void listView_DragDrop(object sender, DragEventArgs e)
        {
            System.Drawing.Point clientPos = new System.Drawing.Point(e.X, e.Y);
            clientPos = listView.PointToClient(clientPos);
            GTLTreeNode targetNode = listView.GetNodeAt(clientPos.X, clientPos.Y);

            if (e.Data.GetDataPresent(NWN2BlueprintCollection.ClipboardFormat.Name))
            {
                NWN2BlueprintCollection cBPCollection = e.Data.GetData(NWN2BlueprintCollection.ClipboardFormat.Name) as NWN2BlueprintCollection;
                foreach (INWN2Blueprint iBP in cBPCollection)
                {
                    if (this.Items is NWN2BlueprintInventoryItemCollection)
                    {
                        NWN2BlueprintInventoryItem itemToAdd = new NWN2BlueprintInventoryItem();
                        itemToAdd.Item = iBP.Resource;
                        (this.Items as NWN2BlueprintInventoryItemCollection).Add(itemToAdd);
                    }
                    else
                    {
                        NWN2InstanceInventoryItem itemToAdd = new NWN2InstanceInventoryItem();
                        itemToAdd.Item =
                            NWN2ItemInstance.CreateFromBlueprint(
                                iBP as NWN2ItemBlueprint);
                        (this.Items as NWN2InstanceInventoryItemCollection).Add(itemToAdd);
                    }
                }
                return;
            }

            if (e.Data.GetDataPresent(NWN2InstanceCollection.ClipboardFormat.Name))
            {
                NWN2InstanceCollection cInstCollection =
                    e.Data.GetData(NWN2InstanceCollection.ClipboardFormat.Name) as NWN2InstanceCollection;

                // On a Copy drop the dragged instances are cloned, so the source keeps its own
                // objects. On a Move drop the same objects are added here.
                if (e.Effect == DragDropEffects.Copy)
                {
                    cInstCollection = CommonUtils.SerializationClone(cInstCollection) as NWN2InstanceCollection;
                }

                foreach (INWN2Instance iInst in cInstCollection)
                {
                    if (this.Items is NWN2BlueprintInventoryItemCollection)
                    {
                        // listView_DragOver sets the effect to None for instances over a blueprint
                        // list, so normally this branch is not reached.
                        throw new Exception(@"Trying to add instances back to a blueprint collection");
                    }
                    NWN2InstanceInventoryItem itemToAdd = new NWN2InstanceInventoryItem();
                    itemToAdd.Item = iInst as NWN2ItemInstance;
                    (this.Items as NWN2InstanceInventoryItemCollection).Add(itemToAdd);

                }
                return;
            }

            if (e.Data.GetDataPresent(NWN2BlueprintInventoryItemCollection.ClipboardFormat.Name))
            {
                NWN2BlueprintInventoryItemCollection cBPCollection =
                    e.Data.GetData(NWN2BlueprintInventoryItemCollection.ClipboardFormat.Name)
                        as NWN2BlueprintInventoryItemCollection;

                // On a Move drop the same item objects are added here, and the source's
                // listView_NodeDrag removes them from its own list after DoDragDrop returns Move.
                if (e.Effect == DragDropEffects.Copy)
                {
                    cBPCollection =
                        CommonUtils.SerializationClone(cBPCollection)
                            as NWN2BlueprintInventoryItemCollection;
                }

                foreach (NWN2BlueprintInventoryItem cItem in cBPCollection)
                {
                    (this.Items as NWN2BlueprintInventoryItemCollection).Add(cItem);
                }
                return;
            }

            if (e.Data.GetDataPresent(NWN2InstanceInventoryItemCollection.ClipboardFormat.Name))
            {
                NWN2InstanceInventoryItemCollection cInstCollection =
                    e.Data.GetData(NWN2InstanceInventoryItemCollection.ClipboardFormat.Name)
                        as NWN2InstanceInventoryItemCollection;

                if (e.Effect == DragDropEffects.Copy)
                {
                    cInstCollection =
                        CommonUtils.SerializationClone(cInstCollection)
                            as NWN2InstanceInventoryItemCollection;
                }

                foreach (NWN2InstanceInventoryItem cItem in cInstCollection)
                {
                    (this.Items as NWN2InstanceInventoryItemCollection).Add(cItem);
                }
                return;
            }
        }

        private void listView_DragEnter(object sender, DragEventArgs e)
        {
            //Do nothing
        }

        private void listView_DragLeave(object sender, EventArgs e)
        {
            //Do nothing
        }

        /// <summary>
        /// Chooses the effect the cursor shows and the drop receives. It starts at None, so unknown
        /// data, or item collections over the other kind of list, cannot be dropped.
        /// </summary>
        private void listView_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;

            // Blueprints and placed instances from outside this list are only ever copied, placed
            // instances only into an instance list.
            if (e.Data.GetDataPresent(NWN2BlueprintCollection.ClipboardFormat.Name) ||
                (e.Data.GetDataPresent(NWN2InstanceCollection.ClipboardFormat.Name) &&
                    Items is NWN2InstanceInventoryItemCollection))
            {
                if ((e.AllowedEffect & DragDropEffects.Copy) != 0)
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }
            else if ((e.Data.GetDataPresent(NWN2BlueprintInventoryItemCollection.ClipboardFormat.Name) &&
                    Items is NWN2BlueprintInventoryItemCollection) ||
                (e.Data.GetDataPresent(NWN2InstanceInventoryItemCollection.ClipboardFormat.Name) &&
                    Items is NWN2InstanceInventoryItemCollection))
            {
                // Bit 8 of KeyState is the Ctrl key. For example, instance items dragged from this
                // panel (Copy and Move allowed) over an instance list give Copy with Ctrl held and
                // Move without it.
                if ((e.KeyState & 8) != 0 && (e.AllowedEffect & DragDropEffects.Copy) != 0)
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else if ((e.AllowedEffect & DragDropEffects.Move) != 0)
                {
                    e.Effect = DragDropEffects.Move;
                }
            }
        }

        private void listView_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            e.UseDefaultCursors = true;
        }

        /// <summary>
        /// Escape cancels the drag. Releasing the left mouse button (KeyState bit 1) drops, and
        /// holding it continues the drag.
        /// </summary>
        private void listView_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            if (e.EscapePressed == true)
            {
                e.Action = DragAction.Cancel;
            }
            else if ((e.KeyState & 1) == 0)
            {
                e.Action = DragAction.Drop;
            }
            else
            {
                e.Action = DragAction.Continue;
            }
        }

        /// <summary>
        /// The filter is applied only when the text box loses focus, not on each keystroke, and is
        /// matched against column 0, the Item column.
        /// </summary>
        private void OnLeaveFilter(object sender, EventArgs e)
        {
            this.listView.ApplyFilter(this.textBox1.Text, 0);
        }

        #endregion

        #endregion
    }
}
