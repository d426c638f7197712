using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using GlacialComponents.Controls.GlacialTreeList;
using GlacialComponents.Controls.GTLCommon;
using DaltaVex.Utils.Filter;
using DaltaVex.Utils;

namespace DaltaVex.UI
{
    /// <summary>
    /// UI widget for editing a collection of property filters.
    /// </summary>
    public class PropertyFilterCollectionEdit : UserControl
    {
        private GlacialTreeList glacialTreeListFilters;
        private TD.SandBar.ToolBar toolBar1;
        private TD.SandBar.ButtonItem buttonAddGroup;
        private TD.SandBar.ButtonItem buttonAddExpression;
        private TD.SandBar.ButtonItem buttonRemove;
        private TD.SandBar.ButtonItem buttonClear;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        public PropertyFilterCollection Filters
        {
            get
            {
                return m_cFilters;
            }
            set
            {
                // Unsubscribe from the whole old tree before replacing it, so the old filters no
                // longer drive this view. UpdateFilters then rebuilds the tree and subscribes to
                // the new one.
                if (m_cFilters != null)
                {
                    RemoveEventHandlersRecursive(m_cFilters);
                }

                m_cFilters = value;
                UpdateFilters();
            }
        }

        /// <summary>
        /// Gets or sets the type of the object being filtered.
        /// </summary>
        public Type ObjectType
        {
            get
            {
                return m_cObjectType;
            }

            set
            {
                m_cObjectType = value;
                // UpdateFilters subscribes to every filter again, so the existing handlers are
                // removed first to keep each handler attached only once.
                RemoveEventHandlersRecursive(m_cFilters);
                UpdateFilters();
            }
        }

        /// <summary>
        /// The backing assigment of the Filters property.
        /// </summary>
        private PropertyFilterCollection m_cFilters = new PropertyFilterCollection();

        /// <summary>
        /// The backing assignment of the ObjectType property.
        /// </summary>
        private Type m_cObjectType = null;

        /// <summary>
        /// Flag used to ignore check changes while the item text and check states are being updated.
        /// </summary>
        bool m_bInUpdateTreeItemText = false;

        /// <summary>
        /// Constructs a new PropertyFilterCollectionEdit.
        /// </summary>
        public PropertyFilterCollectionEdit()
        {
            InitializeComponent();


            // The expression column's in-place editor is a PropertyFilterEdit; the
            // EmbeddedControlShow handler casts to this type.
            glacialTreeListFilters.Columns["ExpressionColumn"].EmbeddedControlTemplateType
                = typeof(PropertyFilterEdit);
        }

        protected override void Dispose(bool disposing)
        {
            // Detaches this control from each top-level filter and its descendants, so their later
            // events do not reach a disposed control.
            RemoveEventHandlersForFilter(m_cFilters);
            foreach (IPropertyFilter cFilter in m_cFilters)
            {
                RemoveEventHandlersRecursive(cFilter);
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            GTLColumn gtlColumn1 = new GTLColumn();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PropertyFilterCollectionEdit));
            GTLColumn gtlColumn2 = new GTLColumn();
            GTLColumn gtlColumn3 = new GTLColumn();
            GTLColumn gtlColumn4 = new GTLColumn();
            glacialTreeListFilters = new GlacialTreeList();
            toolBar1 = new TD.SandBar.ToolBar();
            buttonAddGroup = new TD.SandBar.ButtonItem();
            buttonAddExpression = new TD.SandBar.ButtonItem();
            buttonRemove = new TD.SandBar.ButtonItem();
            buttonClear = new TD.SandBar.ButtonItem();
            SuspendLayout();
            // 
            // gtlColumn1
            // 
            gtlColumn1.ImageIndex = -1;
            gtlColumn1.Name = "MainColumn";
            resources.ApplyResources(gtlColumn1, "gtlColumn1");
            gtlColumn1.Width = 200;
            // 
            // gtlColumn2
            // 
            gtlColumn2.CheckBoxAlign = HorizontalAlignment.Center;
            gtlColumn2.CheckBoxes = true;
            gtlColumn2.ImageIndex = -1;
            gtlColumn2.Name = "ConnectorColumn";
            resources.ApplyResources(gtlColumn2, "gtlColumn2");
            gtlColumn2.Width = 40;
            // 
            // gtlColumn3
            // 
            gtlColumn3.CheckBoxAlign = HorizontalAlignment.Center;
            gtlColumn3.CheckBoxes = true;
            gtlColumn3.ImageIndex = -1;
            gtlColumn3.Name = "NotColumn";
            resources.ApplyResources(gtlColumn3, "gtlColumn3");
            gtlColumn3.Width = 40;
            // 
            // gtlColumn4
            // 
            gtlColumn4.EmbeddedControlType = GEmbeddedControlTypes.Template;
            gtlColumn4.EmbeddedDisplayConditions = GEmbeddedDisplayConditions.DoubleClick;
            gtlColumn4.ImageIndex = -1;
            gtlColumn4.Name = "ExpressionColumn";
            resources.ApplyResources(gtlColumn4, "gtlColumn4");
            gtlColumn4.Width = 80;
            // 
            // glacialTreeListFilters
            // 
            glacialTreeListFilters.Columns.AddRange(new GTLColumn[] { gtlColumn1, gtlColumn2, gtlColumn3, gtlColumn4 });
            resources.ApplyResources(glacialTreeListFilters, "glacialTreeListFilters");
            glacialTreeListFilters.HotTrackingColor = SystemColors.HotTrack;
            glacialTreeListFilters.Indent = 1;
            ((Control)glacialTreeListFilters).Name = "glacialTreeListFilters";
            glacialTreeListFilters.SelectedTextColor = SystemColors.HighlightText;
            glacialTreeListFilters.SelectionColor = SystemColors.Highlight;
            glacialTreeListFilters.SnapLastColumn = true;
            glacialTreeListFilters.UnfocusedSelectionColor = SystemColors.Highlight;
            glacialTreeListFilters.AfterCheck += glacialTreeListFilters_AfterCheck;
            glacialTreeListFilters.EmbeddedControlHide += glacialTreeListFilters_EmbeddedControlHide;
            glacialTreeListFilters.EmbeddedControlShow += glacialTreeListFilters_EmbeddedControlShow;
            // 
            // toolBar1
            // 
            toolBar1.Guid = new Guid("2556a0e8-c75b-46f0-865d-798ceaed54a5");
            toolBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] { buttonAddGroup, buttonAddExpression, buttonRemove, buttonClear });
            resources.ApplyResources(toolBar1, "toolBar1");
            ((Control)toolBar1).Name = "toolBar1";
            // 
            // buttonAddGroup
            // 
            resources.ApplyResources(buttonAddGroup, "buttonAddGroup");
            buttonAddGroup.Activate += HandleAddGroup;
            // 
            // buttonAddExpression
            // 
            buttonAddExpression.BeginGroup = true;
            resources.ApplyResources(buttonAddExpression, "buttonAddExpression");
            buttonAddExpression.Activate += HandleAddExpression;
            // 
            // buttonRemove
            // 
            buttonRemove.BeginGroup = true;
            resources.ApplyResources(buttonRemove, "buttonRemove");
            buttonRemove.Activate += HandleRemove;
            // 
            // buttonClear
            // 
            buttonClear.BeginGroup = true;
            resources.ApplyResources(buttonClear, "buttonClear");
            buttonClear.Activate += HandleClear;
            // 
            // PropertyFilterCollectionEdit
            // 
            Controls.Add(glacialTreeListFilters);
            Controls.Add(toolBar1);
            Name = "PropertyFilterCollectionEdit";
            resources.ApplyResources(this, "$this");
            ResumeLayout(false);
        }

        /// <summary>
        /// Updates the filter list items.
        /// </summary>
        private void UpdateFilters()
        {
            glacialTreeListFilters.Nodes.Clear();

            // The root node stands for the top-level collection itself. Its Tag lets
            // FindTreeNodeForFilter resolve inserts into m_cFilters, and HandleRemove uses it to
            // refuse removing the root.
            GTLTreeNode cRootNode = new GTLTreeNode();
            cRootNode.Tag = m_cFilters;
            cRootNode.BackColor = Color.LightGray;
            glacialTreeListFilters.Nodes.Add(cRootNode);
            CommonUtils.CreateSubItemsForTreeItem(cRootNode, glacialTreeListFilters);
            
            // Handlers are attached only after every node exists, because the handlers look up
            // nodes by filter.
            CreateNodesRecursive(m_cFilters, cRootNode);

            SetupEventHandlersRecursive(m_cFilters);
        }

        /// <summary>
        /// Creates tree nodes for the child filters of the specified collection.
        /// </summary>
        /// <param name="cCollection">The parent.</param>
        /// <param name="cParent">The parent filter.</param>
        private void CreateNodesRecursive(PropertyFilterCollection cCollection, GTLTreeNode cParent)
        {
            foreach (IPropertyFilter cFilter in cCollection)
            {
                GTLTreeNode cNode = new GTLTreeNode();
                cParent.Nodes.Add(cNode);
                cNode.Tag = (object)cFilter;
                CommonUtils.CreateSubItemsForTreeItem(cNode, glacialTreeListFilters);

                if (cFilter is PropertyFilterCollection)
                {
                    // Gray background marks group nodes, matching the root node.
                    cNode.BackColor = Color.LightGray;
                    CreateNodesRecursive(cFilter as PropertyFilterCollection, cNode);
                    // Group text and check boxes are written after the group's children have been
                    // built.
                    UpdateTreeItemText(cNode);
                }
                else
                {
                    UpdateTreeItemText(cNode);
                }
            }
        }

        /// <summary>
        /// Updates the text on the specified filter list item.
        /// </summary>
        /// <param name="cItem">The item.</param>
        private void UpdateTreeItemText(GTLTreeNode cItem)
        {
            try
            {
                // The AfterCheck handler ignores changes while this flag is set. Without it,
                // writing the check states below could be read as a user toggle and flip Not or
                // And again. The finally block clears the flag even if ToString fails.
                m_bInUpdateTreeItemText = true;
                IPropertyFilter cFilter = cItem.Tag as IPropertyFilter;
                cItem.Text = cFilter.ToString();
                
                // Columns are looked up by name, so their position can change without breaking the
                // check-box mapping.
                int iColumn = glacialTreeListFilters.Columns.IndexOf(glacialTreeListFilters.Columns["NotColumn"]);
                cItem.SubItems[iColumn].CheckState = cFilter.Not ? CheckState.Checked : CheckState.Unchecked;

                iColumn = glacialTreeListFilters.Columns.IndexOf(glacialTreeListFilters.Columns["ConnectorColumn"]);
                cItem.SubItems[iColumn].CheckState = cFilter.And ? CheckState.Checked : CheckState.Unchecked;
            }
            finally
            {
                m_bInUpdateTreeItemText = false;
            }
        }

        /// <summary>
        /// Updates the text for the item and all parent items up the chain.
        /// </summary>
        /// <param name="cItem">The item.</param>
        private void UpdateTreeItemTextAndParents(GTLTreeNode cItem)
        {
            UpdateTreeItemText(cItem);

            // Walks up to and including the root node, refreshing every group that contains the
            // item.
            for (GTLTreeNode cParent = cItem.Parent; cParent != null; cParent = cParent.Parent)
            {
                UpdateTreeItemText(cParent);
            }
        }

        /// <summary>
        /// Updates the specified item's filter expression with the specified expression control's properties.
        /// </summary>
        /// <param name="cItem">The item to update.</param>
        /// <param name="cEdit">The UI editor which contains the filter info.</param>
        private void UpdateTreeItemExpression(GTLTreeNode cItem, PropertyFilterEdit cEdit)
        {
            if (cItem.Tag is PropertyFilterExpression)
            {
                cEdit.ObjectType = ObjectType;
                cEdit.Expression = cItem.Tag as PropertyFilterExpression;
            }
        }

        /// <summary>
        /// Searches all the filter list items for the one matching the specified filter.
        /// </summary>
        /// <param name="cFilter">The filter to search for.</param>
        private GTLTreeNode FindTreeNodeForFilter(IPropertyFilter cFilter)
        {
            // Matches by reference and returns the first hit in depth-first order. It returns null
            // when the filter has no node. The cost is linear in the number of nodes.
            foreach (GTLTreeNode cItem in glacialTreeListFilters.Nodes)
            {
                GTLTreeNode cFoundItem = FindTreeNodeForFilterRecursive(cItem, cFilter);
                if (cFoundItem != null)
                {
                    return cFoundItem;
                }
            }

            return null;
        }

        /// <summary>
        /// Recursive portion of the FindTreeNodeForFilter() function.
        /// </summary>
        /// <param name="cParent">The parent node.</param>
        /// <param name="cFilter">The filter to search for.</param>
        /// <returns>The found node, or null.</returns>
        private GTLTreeNode FindTreeNodeForFilterRecursive(GTLTreeNode cParent, IPropertyFilter cFilter)
        {
            if (cParent.Tag == cFilter)
            {
                return cParent;
            }
            else
            {
                foreach (GTLTreeNode cNode in cParent.Nodes)
                {
                    GTLTreeNode cFoundNode = FindTreeNodeForFilterRecursive(cNode, cFilter);
                    if (cFoundNode != null)
                    {
                        return cFoundNode;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Sets up event handlers for the specified filter element.
        /// </summary>
        /// <param name="cFilter">The filter element.</param>
        private void SetupEventHandlersForFilter(IPropertyFilter cFilter)
        {
            PropertyFilterExpression cExpression = cFilter as PropertyFilterExpression;
            PropertyFilterCollection cCollection = cFilter as PropertyFilterCollection;

            // Anything that is not a PropertyFilterExpression is treated as a
            // PropertyFilterCollection. Any other filter type, or null, fails here with a
            // NullReferenceException.
            if (cExpression != null)
            {
                cExpression.Changed += HandleFilterChanged;
            }
            else
            {
                cCollection.Cleared += HandleFilterCollectionCleared;
                cCollection.Inserted += HandleFilterCollectionInserted;
                cCollection.Removed += HandleFilterCollectionRemoved;
            }
        }

        /// <summary>
        /// Sets up event handlers for the specified filter element and all sub-elements.
        /// </summary>
        /// <param name="cFilter">The filter element.</param>
        private void SetupEventHandlersRecursive(IPropertyFilter cFilter)
        {
            SetupEventHandlersForFilter(cFilter);

            if (cFilter is PropertyFilterCollection)
            {
                PropertyFilterCollection cCollection = cFilter as PropertyFilterCollection;

                foreach (IPropertyFilter cChildFilter in cCollection)
                {
                    SetupEventHandlersRecursive(cChildFilter);
                }
            }
        }

        /// <summary>
        /// Removes event handlers for the specified filter element.
        /// </summary>
        /// <param name="cFilter">The filter element.</param>
        private void RemoveEventHandlersForFilter(IPropertyFilter cFilter)
        {
            PropertyFilterExpression cExpression = cFilter as PropertyFilterExpression;
            PropertyFilterCollection cCollection = cFilter as PropertyFilterCollection;

            // Must mirror SetupEventHandlersForFilter exactly, or a handler stays attached after
            // its node is gone.
            if (cExpression != null)
            {
                cExpression.Changed -= HandleFilterChanged;
            }
            else
            {
                cCollection.Cleared -= HandleFilterCollectionCleared;
                cCollection.Inserted -= HandleFilterCollectionInserted;
                cCollection.Removed -= HandleFilterCollectionRemoved;
            }
        }

        /// <summary>
        /// Removes event handlers for the specified filter element and all sub-elements.
        /// </summary>
        /// <param name="cFilter">The filter element.</param>
        private void RemoveEventHandlersRecursive(IPropertyFilter cFilter)
        {
            RemoveEventHandlersForFilter(cFilter);

            if (cFilter is PropertyFilterCollection)
            {
                PropertyFilterCollection cCollection = cFilter as PropertyFilterCollection;

                foreach (IPropertyFilter cChildFilter in cCollection)
                {
                    RemoveEventHandlersRecursive(cChildFilter);
                }
            }
        }

        /// <summary>
        /// Handles filter changed by updating the specified filter.
        /// </summary>
        /// <param name="oSource">The filter object that changed.</param>
        /// <param name="eArgs">The event args.</param>
        private void HandleFilterChanged(object oSource, EventArgs eArgs)
        {
            GTLTreeNode cTreeItem = FindTreeNodeForFilter(oSource as IPropertyFilter);

            // Changes from a filter that has no node in this tree are ignored.
            if (cTreeItem != null)
            {
                UpdateTreeItemTextAndParents(cTreeItem);
            }
        }

        /// <summary>
        /// Handles a filter collection being cleared by removing all the corresponding tree items.
        /// </summary>
        /// <param name="cList">The filter collection that was cleared.</param>
        private void HandleFilterCollectionCleared(OEICollectionWithEvents cList)
        {
            // Clearing the top-level collection empties the whole tree, root node included.
            // HandleClear relies on UpdateFilters to build it again.
            if (cList == m_cFilters)
            {
                glacialTreeListFilters.Nodes.Clear();
            }
            else
            {
                FindTreeNodeForFilter(cList as IPropertyFilter).Nodes.Clear();
            }
        }

        /// <summary>
        /// Handles a filter inserted into the collection by adding the corresponding tree item.
        /// </summary>
        /// <param name="cList">The filter collection that was inserted into.</param>
        /// <param name="iIndex">The index of the inserted element.</param>
        /// <param name="value">The new filter.</param>
        private void HandleFilterCollectionInserted(OEICollectionWithEvents cList, int iIndex, object value)
        {
            GTLTreeNode cNewNode = new GTLTreeNode();

            // Only the inserted filter itself is subscribed here, not any children it already
            // holds.
            SetupEventHandlersForFilter(value as IPropertyFilter);

            cNewNode.Tag = value;
            // The parent node is found by the identity of the collection raising the event, so
            // that collection must already have a node in the tree.
            GTLTreeNode cParentNode = FindTreeNodeForFilter(cList as IPropertyFilter);

            glacialTreeListFilters.BeginUpdate();

            CommonUtils.CreateSubItemsForTreeItem(cNewNode, glacialTreeListFilters);
            cParentNode.Nodes.Add(cNewNode);
            UpdateTreeItemText(cNewNode);

            glacialTreeListFilters.EndUpdate();
        }

        /// <summary>
        /// Handles a filter being removed from the collection by removing the corresponding tree item.
        /// </summary>
        /// <param name="cList">The filter collection that was removed from.</param>
        /// <param name="iIndex">The index of the removed element.</param>
        /// <param name="value">The removed filter.</param>
        private void HandleFilterCollectionRemoved(OEICollectionWithEvents cList, int iIndex, object value)
        {
            // The parent is captured before Remove detaches the node, because its text has to be
            // refreshed afterwards. For a top-level filter the parent is the root node.
            GTLTreeNode cNode = FindTreeNodeForFilter(value as IPropertyFilter);
            GTLTreeNode cParentNode = cNode.Parent;

            RemoveEventHandlersForFilter(value as IPropertyFilter);

            glacialTreeListFilters.BeginUpdate();
            cNode.Remove();
            glacialTreeListFilters.EndUpdate();

            UpdateTreeItemTextAndParents(cParentNode);
        }

        /// <summary>
        /// Event handler for an embedded control visible event.
        /// </summary>
        /// <param name="source">Sender.</param>
        /// <param name="args">Event args.</param>
        private void glacialTreeListFilters_EmbeddedControlShow(object source, GTLEmbeddedControlEventArgs args)
        {
            (args.Control as PropertyFilterEdit).ObjectType = ObjectType;

            // ObjectType is always passed to the editor, but an expression is bound only for
            // expression nodes. Group nodes get an editor with no expression assigned.
            if (args.TreeNode.Tag is PropertyFilterExpression)
            {
                UpdateTreeItemExpression(args.TreeNode, args.Control as PropertyFilterEdit);
            }
        }

        /// <summary>
        /// Handles an embedded control hidden event.
        /// </summary>
        /// <param name="source">Sender.</param>
        /// <param name="args">Event args.</param>
        private void glacialTreeListFilters_EmbeddedControlHide(object source, GTLEmbeddedControlEventArgs args)
        {
        }

        /// <summary>
        /// Handles the AfterCheck event by updating the item text.
        /// </summary>
        /// <param name="source">Sender.</param>
        /// <param name="args">Event args.</param>
        private void glacialTreeListFilters_AfterCheck(object source, GTLEventArgs args)
        {
            if (!m_bInUpdateTreeItemText)
            {
                // See if the column that was checked is the Not or And column
                int iNotColumn = glacialTreeListFilters.Columns.IndexOf(glacialTreeListFilters.Columns["NotColumn"]);
                int iConnectorColumn = glacialTreeListFilters.Columns.IndexOf(glacialTreeListFilters.Columns["ConnectorColumn"]);
                IPropertyFilter cFilter = args.TreeNode.Tag as IPropertyFilter;

                // The model value is toggled rather than read from the check box.
                // UpdateTreeItemTextAndParents then rewrites the check states from the model.
                // Checks in other columns only refresh the text.
                if (args.Column == iNotColumn)
                {
                    cFilter.Not = !cFilter.Not;
                }
                else if (args.Column == iConnectorColumn)
                {
                    cFilter.And = !cFilter.And;
                }

                UpdateTreeItemTextAndParents(args.TreeNode);
            }
        }

        /// <summary>
        /// Handler for the Add Group item click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event args.</param>
        private void HandleAddGroup(object sender, EventArgs e)
        {
            // With nothing selected the group goes to the top level and the selection is left
            // unchanged.
            if (glacialTreeListFilters.SelectedNodes.Count == 0)
            {
                m_cFilters.Add(new PropertyFilterCollection());
            }
            else
            {
                GTLTreeNode cSelectedNode = glacialTreeListFilters.SelectedNodes[0] as GTLTreeNode;

                PropertyFilterCollection cNewCollection = new PropertyFilterCollection();

                // A selected group, including the root node, receives the new group. A selected
                // expression passes it to the expression's parent group.
                if (cSelectedNode.Tag is PropertyFilterCollection)
                {
                    (cSelectedNode.Tag as PropertyFilterCollection).Add(cNewCollection);
                }
                else
                {
                    (cSelectedNode.Parent.Tag as PropertyFilterCollection).Add(cNewCollection);
                }

                // Add raised Inserted, which already created the node, so the lookup here finds
                // it.
                glacialTreeListFilters.ClearSelection();
                GTLTreeNode cCreatedNode = FindTreeNodeForFilter(cNewCollection);
                cCreatedNode.Selected = true;
                cCreatedNode.EnsureVisible();
            }
        }

        /// <summary>
        /// Handler for the Add Expression click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event args.</param>
        private void HandleAddExpression(object sender, EventArgs e)
        {
            PropertyFilterExpression cNewExpression = new PropertyFilterExpression();
            
            // Same placement rules as HandleAddGroup: top level with no selection, otherwise into
            // the selected group or the selected expression's parent.
            if (glacialTreeListFilters.SelectedNodes.Count == 0)
	        {
        		m_cFilters.Add(cNewExpression);
	        }
            else
            {
                GTLTreeNode cSelectedNode = glacialTreeListFilters.SelectedNodes[0] as GTLTreeNode;

                if (cSelectedNode.Tag is PropertyFilterCollection)
                {
                    (cSelectedNode.Tag as PropertyFilterCollection).Add(cNewExpression);
                }
                else
                {
                    (cSelectedNode.Parent.Tag as PropertyFilterCollection).Add(cNewExpression);
                }

                glacialTreeListFilters.ClearSelection();
                GTLTreeNode cCreatedNode = FindTreeNodeForFilter(cNewExpression);
                cCreatedNode.Selected = true;
                cCreatedNode.EnsureVisible();
            }
        }

        /// <summary>
        /// Handler for the Remove button event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event args.</param>
        private void HandleRemove(object sender, EventArgs e)
        {
            if (glacialTreeListFilters.SelectedNodes.Count > 0)
            {
                GTLTreeNode cSelectedNode = glacialTreeListFilters.SelectedNodes[0] as GTLTreeNode;

                // The root node stands for m_cFilters, which has no parent to remove it from. For
                // any other node, the Removed event drops its node from the tree.
                if (cSelectedNode.Tag != m_cFilters)
                {
                    (cSelectedNode.Parent.Tag as PropertyFilterCollection).Remove(
                        cSelectedNode.Tag as IPropertyFilter);
                }
            }
        }

        /// <summary>
        /// Handler for the Clear button event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event args.</param>
        private void HandleClear(object sender, EventArgs e)
        {
            // The old collection is detached from this view and then cleared. A new collection
            // then replaces it, so a caller holding the earlier Filters reference keeps the
            // cleared one. UpdateFilters empties the tree, rebuilds the root node and subscribes
            // to the new collection.
            RemoveEventHandlersRecursive(m_cFilters);
            m_cFilters.Clear();
            m_cFilters = new PropertyFilterCollection();
            UpdateFilters();
        }
    }
}
