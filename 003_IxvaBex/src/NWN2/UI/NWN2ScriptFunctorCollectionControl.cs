/*
 * Hosts an editable, ordered list of script functors, or of conditional functors with And/Or and
 * Not settings, shown as rows in a tree list with a toolbar and a script preview pane. The control
 * never edits list rows directly for adds and removes: it changes the assigned collection, and
 * that collection's Inserted, Removed and Cleared events rebuild the matching rows, so the
 * collection stays the source of truth. Clipboard cut/copy/paste and drag and drop both carry a
 * collection of the same type under that type's clipboard format name. Almost every handler does
 * nothing until the Load event has set m_bLoaded, and nothing at design time.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DaltaVex.Utils;

using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.TypedCollections;

using GlacialComponents.Controls.GlacialTreeList;

using OEILocalization;


namespace IxvaBex.NWN2.UI
{
    public partial class NWN2ScriptFunctorCollectionControl : UserControl
    {
        public NWN2ScriptFunctorCollectionControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the designer-created component container when disposing from managed code, then
        /// lets the base class release the control itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region IContextualControl Members

        /// <summary>
        /// True only at run time, after Load, and while at least one row is selected; copy uses the
        /// same test, and NodeDrag uses it to require a selection before starting a drag.
        /// </summary>
        [Browsable(false)]
        public bool CanCut 
        { 
            get 
            { 
                return !CommonUtils.DesignMode && m_bLoaded && listFunctors != null && listFunctors.SelectedNodes.Count > 0; 
            } 
        }

        [Browsable(false)]
        public bool CanCopy { get { return CanCut; } }

        /// <summary>
        /// Pasting needs clipboard data in a functor clipboard format, and the format must match
        /// the exact runtime type of the assigned collection, so conditional data cannot be pasted
        /// into a plain script list or the other way round.
        /// </summary>
        [Browsable(false)]
        public bool CanPaste 
        { 
            get 
            { 
                if (CommonUtils.DesignMode == true) 
                    return false; 
                if (m_bLoaded == false) 
                    return false; 
                System.Windows.Forms.IDataObject oData = Clipboard.GetDataObject();
                if (oData == null || (oData.GetDataPresent(NWN2ScriptFunctorCollection.ClipboardFormat.Name) == false 
                    && oData.GetDataPresent(NWN2ConditionalFunctorCollection.ClipboardFormat.Name) == false))
                    return false;
                // The script format is checked first; if it is present, the conditional branch is
                // not tried even when both formats are on the clipboard.
                if (oData.GetDataPresent(NWN2ScriptFunctorCollection.ClipboardFormat.Name))
                {
                    if (m_cFunctors != null && m_cFunctors.GetType() == typeof(NWN2ScriptFunctorCollection))
                        return true;
                }
                else if (oData.GetDataPresent(NWN2ConditionalFunctorCollection.ClipboardFormat.Name))
                {
                    if (m_cFunctors != null && m_cFunctors.GetType() == typeof(NWN2ConditionalFunctorCollection))
                        return true;
                }
                return false;   
            }
        }

        /// <summary>
        /// Builds a new collection holding the functors of the selected rows and reports the
        /// clipboard format name matching it; with bCopy true each functor is a serialization
        /// clone, otherwise the same objects held by m_cFunctors are added.
        /// </summary>
        private void CreateSelectionCollection(out OEICollectionWithEvents cCollection, out string sFormatName, bool bCopy)
        {
            // This holds when the collection's type is NWN2ScriptFunctorCollection or a type it
            // derives from; any other collection, such as a conditional one, takes the else
            // branch.
            if (m_cFunctors != null && m_cFunctors.GetType().IsAssignableFrom(typeof(NWN2ScriptFunctorCollection)))
            {
                NWN2ScriptFunctorCollection cScriptCollection;
                cCollection = cScriptCollection = new NWN2ScriptFunctorCollection();
                sFormatName = NWN2ScriptFunctorCollection.ClipboardFormat.Name;
                foreach (GTLTreeNode oNode in listFunctors.SelectedNodes)
                {
                    NWN2ScriptFunctor cFunctor = oNode.Tag as NWN2ScriptFunctor;
                    // Clones keep the clipboard contents separate from the live objects, so later
                    // edits in the list do not change what will be pasted.
                    if (bCopy)
                        cScriptCollection.Add(CommonUtils.SerializationClone(cFunctor) as NWN2ScriptFunctor);
                    else
                        cScriptCollection.Add(cFunctor);
                }
            }
            else
            {
                NWN2ConditionalFunctorCollection cCondCollection;
                cCollection = cCondCollection = new NWN2ConditionalFunctorCollection();
                sFormatName = NWN2ConditionalFunctorCollection.ClipboardFormat.Name;
                foreach (GTLTreeNode oNode in listFunctors.SelectedNodes)
                {
                    NWN2ConditionalFunctor cFunctor = oNode.Tag as NWN2ConditionalFunctor;
                    if (bCopy == true)
                        cCondCollection.Add(CommonUtils.SerializationClone(cFunctor) as NWN2ConditionalFunctor);
                    else
                        cCondCollection.Add(cFunctor);
                }
            }
        }

        /// <summary>
        /// Places cloned copies of the selection on the clipboard, then removes the original
        /// functors from the collection; the Removed event deletes their rows.
        /// </summary>
        public void Cut()
        { 
            if (CanCut == false) 
                return;
            // Copy must run before the removal, because it reads listFunctors.SelectedNodes, which
            // empties once the rows are gone.
            Copy();
            System.Collections.ArrayList oNodeResults = new System.Collections.ArrayList();
            foreach (GTLTreeNode oNode in listFunctors.SelectedNodes)
            {
                oNodeResults.Add(oNode.Tag);
            }
            // Functors are gathered into a separate list first because removing them changes
            // SelectedNodes while it would still be enumerated; each one is found by reference and
            // skipped if it is no longer present.
            foreach (NWN2ScriptFunctor cFunctor in oNodeResults)
            {
                int iIndex = m_cFunctors.IndexOf(cFunctor);
                if (iIndex >= 0)
                    m_cFunctors.RemoveAt(iIndex);
            }
        }
        /// <summary>
        /// Puts cloned copies of the selected functors on the clipboard under the format of the
        /// current collection type.
        /// </summary>
        public void Copy()
        {
            if (CommonUtils.DesignMode == false && m_cFunctors != null && listFunctors != null && m_bLoaded == true && CanCopy == true)
            {
                System.Windows.Forms.DataObject oData = new System.Windows.Forms.DataObject();
                OEICollectionWithEvents cCollection = null;
                string sFormatName = null;
                // Passes true so the clipboard gets clones rather than the live functor objects.
                CreateSelectionCollection(out cCollection, out sFormatName, true);
                oData.SetData(sFormatName, true, cCollection);
                // The second argument asks the clipboard to keep the data after the application
                // exits.
                Clipboard.SetDataObject(oData, true);
            }
        }
        /// <summary>
        /// Inserts the clipboard functors into the collection as one block, starting at the first
        /// selected row, or at row 0 when nothing is selected, and then selects the last inserted
        /// row.
        /// </summary>
        public void Paste()
        {
            if (CommonUtils.DesignMode == true || m_cFunctors == null || listFunctors == null || m_bLoaded == false || CanPaste == false) 
                return;
            System.Windows.Forms.IDataObject oData = Clipboard.GetDataObject();
            if (oData.GetDataPresent(NWN2ScriptFunctorCollection.ClipboardFormat.Name) == true)
            {
                NWN2ScriptFunctorCollection cClipboard = oData.GetData(NWN2ScriptFunctorCollection.ClipboardFormat.Name) as NWN2ScriptFunctorCollection;
                int iOffset = 0;
                int iStart = 0;
                // For example, with the first selected row at index 2 and three functors on the
                // clipboard, they go to indexes 2, 3 and 4, and the row that was at 2 moves to 5.
                if (listFunctors.SelectedNodes.Count > 0)
                    iStart = (listFunctors.SelectedNodes[0] as GTLTreeNode).Index; 
                NWN2ScriptFunctorCollection cNodes = m_cFunctors as NWN2ScriptFunctorCollection;
                foreach (NWN2ScriptFunctor cFunctor in cClipboard)
                {
                    // Each insert raises the collection's Inserted event, which adds the matching
                    // row at the same index, so listFunctors.Nodes is already updated when the
                    // loop ends.
                    cNodes.Insert((iStart + iOffset), cFunctor);
                    ++iOffset;
                }
                // The index of the last pasted item; in the example above, 2 + 3 - 1 = 4. The
                // bounds check skips selection when the clipboard collection was empty, which
                // gives -1.
                int iFun = ((iStart + iOffset) - 1);
                if (listFunctors.Nodes.Count > (iFun) && ((iFun) >= 0))
                {
                    listFunctors.ClearSelection();
                    listFunctors.Nodes[iFun].Selected = true;
                    listFunctors.FocusedNode = listFunctors.Nodes[iFun];
                    listFunctors.Nodes[iFun].EnsureVisible();
                }
            }
            else if (oData.GetDataPresent(NWN2ConditionalFunctorCollection.ClipboardFormat.Name) == true)
            {
                NWN2ConditionalFunctorCollection cClipboard = oData.GetData(NWN2ConditionalFunctorCollection.ClipboardFormat.Name) as NWN2ConditionalFunctorCollection;
                int iOffset = 0;
                int iStart = 0;
                if (listFunctors.SelectedNodes.Count > 0)
                    iStart = (listFunctors.SelectedNodes[0] as GTLTreeNode).Index;
                NWN2ConditionalFunctorCollection cNodes = m_cFunctors as NWN2ConditionalFunctorCollection;
                foreach (NWN2ConditionalFunctor cFunctor in cClipboard)
                {
                    cNodes.Insert((iStart + iOffset), cFunctor);
                    ++iOffset;
                }
                int iFun = ((iStart + iOffset) - 1);
                if (listFunctors.Nodes.Count > (iFun) && ((iFun) >= 0))
                {
                    listFunctors.ClearSelection();
                    listFunctors.Nodes[iFun].Selected = true;
                    listFunctors.FocusedNode = listFunctors.Nodes[iFun];
                    listFunctors.Nodes[iFun].EnsureVisible();
                }
            } 
        }
        #endregion

        #region Drag/Drop Handling

        /// <summary>
        /// Inserts the dropped functors at the row under the pointer, or appends them when the drop
        /// lands below the last row; data in a format that does not match the current collection
        /// type is ignored.
        /// </summary>
        private void listFunctors_DragDrop(object sender, DragEventArgs e)
        {
            if (CommonUtils.DesignMode == true || m_bLoaded == false || m_cFunctors == null)
                return;
            Point p = new Point(e.X, e.Y);
            p = listFunctors.PointToClient(p);
            // Drop coordinates arrive in screen space and must be converted to client coordinates
            // before hit-testing a row.
            GTLTreeNode node = listFunctors.GetNodeAt(p.X, p.Y);
            if (e.Data.GetDataPresent(NWN2ScriptFunctorCollection.ClipboardFormat.Name) && m_cFunctors is NWN2ScriptFunctorCollection)
            {
                // The dropped collection is cloned, so the new rows hold new objects; on a move
                // within this list, NodeDrag can then remove the originals by reference without
                // hitting the copies just inserted.
                NWN2ScriptFunctorCollection cClipboard = CommonUtils.SerializationClone(e.Data.GetData(NWN2ScriptFunctorCollection.ClipboardFormat.Name)) as NWN2ScriptFunctorCollection;
                NWN2ScriptFunctorCollection cNodes = m_cFunctors as NWN2ScriptFunctorCollection;
                // Defaults to the row count, which appends; for example, dropping onto row 1 of
                // five inserts the first functor at 1, the next at 2, and so on.
                int iIndex = listFunctors.Nodes.Count;
                if (node != null)
                    iIndex = node.Index;
                int iOffset = 0;
                foreach (NWN2ScriptFunctor cFunctor in cClipboard)
                {
                    cNodes.Insert(iIndex + iOffset, cFunctor);
                    ++iOffset;
                }
            }
            else if (e.Data.GetDataPresent(NWN2ConditionalFunctorCollection.ClipboardFormat.Name) && m_cFunctors is NWN2ConditionalFunctorCollection)
            {
                NWN2ConditionalFunctorCollection cClipboard = CommonUtils.SerializationClone(e.Data.GetData(NWN2ConditionalFunctorCollection.ClipboardFormat.Name)) as NWN2ConditionalFunctorCollection;
                NWN2ConditionalFunctorCollection cNodes = m_cFunctors as NWN2ConditionalFunctorCollection;
                int iIndex = listFunctors.Nodes.Count;
                if (node != null)
                    iIndex = node.Index;
                int iOffset = 0;
                foreach (NWN2ConditionalFunctor cFunctor in cClipboard)
                {
                    cNodes.Insert(iIndex + iOffset, cFunctor);
                    ++iOffset;
                }
            }
        }

        /// <summary>
        /// Drives the drag loop: Escape cancels it, releasing the left mouse button (KeyState bit
        /// 1) drops, and otherwise the drag continues.
        /// </summary>
        private void listFunctors_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            if (CommonUtils.DesignMode == false && m_bLoaded == true)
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
        }

        private void listFunctors_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            if (CommonUtils.DesignMode == false && m_bLoaded == true)
                e.UseDefaultCursors = true;
        }

        /// <summary>
        /// Accepts the drag only when its data format matches the current collection type; for any
        /// other data the effect stays None and the cursor shows no drop.
        /// </summary>
        private void listFunctors_DragOver(object sender, DragEventArgs e)
        {
            if (CommonUtils.DesignMode == true || m_bLoaded == false)
                return;
            e.Effect = System.Windows.Forms.DragDropEffects.None;
            if (m_cFunctors != null)
            {
                if ((e.Data.GetDataPresent(NWN2ScriptFunctorCollection.ClipboardFormat.Name) == true && m_cFunctors is NWN2ScriptFunctorCollection) || (e.Data.GetDataPresent(NWN2ConditionalFunctorCollection.ClipboardFormat.Name) == true && m_cFunctors is NWN2ConditionalFunctorCollection))
                {
                    // KeyState bit 8 is the Ctrl key: holding it chooses Copy when the source
                    // allows it, otherwise Move is used when allowed.
                    if (((e.KeyState & 8) != 0) && ((e.AllowedEffect & System.Windows.Forms.DragDropEffects.Copy) != 0))
                        e.Effect = System.Windows.Forms.DragDropEffects.Copy;
                    else if ((e.AllowedEffect & System.Windows.Forms.DragDropEffects.Move) != 0)
                        e.Effect = System.Windows.Forms.DragDropEffects.Move;
                }
            }
        }

        /// <summary>
        /// Starts a drag of the selected functors; the drag carries the live objects (no clone) so
        /// that, after a Move, they can be found in m_cFunctors and removed.
        /// </summary>
        private void listFunctors_NodeDrag(object source, GTLEventArgs args)
        {
            if (CommonUtils.DesignMode == true || m_bLoaded == false || CanCut == false || m_cFunctors == null)
                return;
            OEICollectionWithEvents cCollection = null;
            string sFormatName = null;
            CreateSelectionCollection(out cCollection, out sFormatName, false);
            // DoDragDrop does not return until the drop or cancel has finished, so the drop target
            // has already inserted its clones by the time the result is checked.
            DragDropEffects oBehaviour = listFunctors.DoDragDrop(cCollection, System.Windows.Forms.DragDropEffects.Move | System.Windows.Forms.DragDropEffects.Copy);
            // Only a Move removes the originals; Copy or None leaves the source list unchanged.
            if (oBehaviour == System.Windows.Forms.DragDropEffects.Move)
            {
                foreach (NWN2ScriptFunctor cFunctor in cCollection)
                {
                    m_cFunctors.RemoveAt(m_cFunctors.IndexOf(cFunctor));
                }
            }
        }


        #endregion

        #region Functor Selection/Display handling
        /// <summary>
        /// The collection being edited, either a script functor collection or a conditional functor
        /// collection; its events drive every row insert, removal and clear.
        /// </summary>
        private OEICollectionWithEvents m_cFunctors;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public OEICollectionWithEvents Functors
        {
            get { return m_cFunctors; }
            // Event handlers are moved from the old collection to the new one so that only the
            // current collection updates the list.
            set
            {
                if (m_cFunctors != null)
                {
                    m_cFunctors.Inserted -= HandleFunctorInserted;
                    m_cFunctors.Removed -= HandleFunctorRemoved;
                    m_cFunctors.Cleared -= HandleFunctorsCleared;
                }
                m_cFunctors = value;
                if (m_cFunctors != null)
                {
                    m_cFunctors.Inserted += HandleFunctorInserted;
                    m_cFunctors.Removed += HandleFunctorRemoved;
                    m_cFunctors.Cleared += HandleFunctorsCleared;
                }
                // Before Load the list is left alone, because the Load handler performs the first
                // refresh itself.
                if (m_bLoaded == true)
                {
                    RefreshFunctors();
                    UpdatePreviewWindow();
                }
            }
        }

        public System.Drawing.Color ListBackColor
        {
            get { return this.listFunctors.BackColor; }
            set { this.listFunctors.BackColor = value; }
        }


        /// <summary>
        /// Builds a row tagged with the functor, with one empty sub-item per column so sub-items
        /// can be addressed by column index or name.
        /// </summary>
        private GTLTreeNode CreateNodeForFunctor(NWN2ScriptFunctor cFunctor)
        {
            try
            {
                // The flag makes listFunctors_AfterCheck ignore any check event raised while the
                // Not checkbox is set from the model, so building a row cannot flip the functor's
                // Not value.
                m_bInCreateNodeForFunctor = true;
                GTLTreeNode pNode = new GTLTreeNode();
                pNode.Tag = cFunctor;

                for (int iColumn = 0; iColumn < listFunctors.Columns.Count; ++iColumn)
                {
                    pNode.SubItems.Add(string.Empty);
                }
                // Only conditional functors have a Not value; plain script rows keep an unchecked,
                // hidden Not cell.
                if (cFunctor is NWN2ConditionalFunctor)
                {
                    NWN2ConditionalFunctor cCondFunctor = cFunctor as NWN2ConditionalFunctor;
                    pNode.SubItems[listFunctors.Columns.GetColumnIndex("Not")].CheckState = (cCondFunctor.Not) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked;
                }
                return pNode;
            }
            finally
            {
                m_bInCreateNodeForFunctor = false;
            }
        }

        /// <summary>
        /// This is REALLY slow. Avoid if possible.
        /// </summary>
        private GTLTreeNode GetNodeForFunctor(NWN2ScriptFunctor cFunctor)
        {
            // Matches by object reference, not by equality, so a clone of a functor never matches
            // the original's row.
            foreach (GTLTreeNode oNode in listFunctors.Nodes)
            {
                if (oNode.Tag == cFunctor)
                    return oNode;
            }
            return null;
        }

        /// <summary>
        /// Discards all rows and recreates them from m_cFunctors, showing the And/Or and Not
        /// columns only for a conditional collection.
        /// </summary>
        private void RefreshFunctors()
        {
            if (CommonUtils.DesignMode == true || m_bLoaded == false || listFunctors == null)
                return;
            try
            {
				// EndUpdate sits in the finally block, so it still runs when the method returns
				// early because no collection is assigned, leaving an empty list.
				listFunctors.BeginUpdate();
				listFunctors.Nodes.Clear();
				if (m_cFunctors == null)
					return;
				if (m_cFunctors is NWN2ConditionalFunctorCollection)
				{
					listFunctors.Columns["AndOr"].Visible = true;
					listFunctors.Columns["Not"].Visible = true;
				}
				else
				{
					listFunctors.Columns["AndOr"].Visible = false;
					listFunctors.Columns["Not"].Visible = false;
				}
				foreach (NWN2ScriptFunctor cFunctor in m_cFunctors)
				{
					listFunctors.Nodes.Add(CreateNodeForFunctor(cFunctor));
				}
            }
            finally
            {
                listFunctors.EndUpdate();
            }
        }

        /// <summary>
        /// Keeps rows aligned with the collection by inserting the new row at the same index the
        /// collection reported, then refreshes the first-row And/Or button state and raises
        /// FunctorChanged.
        /// </summary>
        private void HandleFunctorInserted(OEICollectionWithEvents cList, int iIndex, object oValue)
        {
            if (m_bLoaded == false)
                return;
            if (listFunctors != null)
                listFunctors.Nodes.Insert(iIndex, CreateNodeForFunctor(oValue as NWN2ScriptFunctor));
            UpdateDisabledButton();
            if (FunctorChanged != null)
                FunctorChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Finds the row by its tagged object rather than by iIndex, removes only the first match,
        /// then updates button state and raises FunctorChanged.
        /// </summary>
        private void HandleFunctorRemoved(OEICollectionWithEvents cList, int iIndex, object oValue)
        {
            if (m_bLoaded == false)
                return;
            if (listFunctors == null)
                return;
            foreach (GTLTreeNode oNode in listFunctors.Nodes)
            {
                if (oNode.Tag == oValue)
                {
                    listFunctors.Nodes.Remove(oNode);
                    break;
                }
            }
            UpdateDisabledButton();
            if (FunctorChanged != null)
                FunctorChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Clears every row to match the emptied collection and raises FunctorChanged.
        /// </summary>
        private void HandleFunctorsCleared(OEICollectionWithEvents cList)
        {
            if (m_bLoaded == false)
                return;
            if (listFunctors == null)
                return;
            listFunctors.Nodes.Clear();
            UpdateDisabledButton();
            if (FunctorChanged != null)
                FunctorChanged(this, EventArgs.Empty);
        }

        private void buttonAdd_Activate(object sender, EventArgs e)
        {
            if (CommonUtils.DesignMode == false && m_bLoaded == true)
                AddFunctor();
        }

        private void buttonRemove_Activate(object sender, EventArgs e)
        {
            if (CommonUtils.DesignMode == false && m_bLoaded == true)
                RemoveSelected();
        }

        /// <summary>
        /// Moves each selected functor one place toward the front, in both the collection and the
        /// list; for example, rows 2 and 3 selected become rows 1 and 2, keeping their order.
        /// </summary>
        private void buttonMoveUp_Activate(object sender, EventArgs e)
        {
            if (CommonUtils.DesignMode == true || m_bLoaded == false || m_cFunctors == null)
                return;
            System.Collections.ArrayList cFunctors = new System.Collections.ArrayList();
            for (int i = 0; i < listFunctors.SelectedNodes.Count; ++i)
                cFunctors.Add((listFunctors.SelectedNodes[i] as GTLTreeNode).Tag);
            // The selection is copied first because removing and reinserting rows changes
            // SelectedNodes.
            foreach (NWN2ScriptFunctor cFunctor in cFunctors)
            {
				// The row is moved here by hand rather than through collection events, since only
				// Inserted, Removed and Cleared are handled.
				m_cFunctors.MoveTowardsFront(cFunctor);
				GTLTreeNode pNode = GetNodeForFunctor(cFunctor);
				int iIndex = pNode.Index;
				// Once a selected row is already at the top, the loop stops and later selected
				// rows are not moved in the list.
				if (iIndex <= 0)
					break;
				listFunctors.Nodes.Remove(pNode);
				listFunctors.Nodes.Insert(iIndex - 1, pNode);
				UpdateDisabledButton();
			}
			if (FunctorChanged != null)
				FunctorChanged(this, EventArgs.Empty);
        }

        private void buttonMoveDown_Activate(object sender, EventArgs e)
        {
            if (CommonUtils.DesignMode == true || m_bLoaded == false || m_cFunctors == null)
                return;
			// Need to reverse order of execution to get the order to be preserved.
			System.Collections.ArrayList cFunctors = new System.Collections.ArrayList();
			for (int i = listFunctors.SelectedNodes.Count - 1; i >= 0; --i)
				cFunctors.Add((listFunctors.SelectedNodes[i] as GTLTreeNode).Tag);
            // For example, with rows 2 and 3 selected, row 3 moves to 4 first and then row 2 moves
            // to 3; moving 2 first would swap it with 3 instead. A row already at the bottom ends
            // the loop.
            foreach (NWN2ScriptFunctor cFunctor in cFunctors)
            {
				m_cFunctors.MoveTowardsBack(cFunctor);
				GTLTreeNode pNode = GetNodeForFunctor(cFunctor);
				int iIndex = pNode.Index;
				if (iIndex >= listFunctors.Nodes.Count - 1)
					break;
				listFunctors.Nodes.Remove(pNode);
				listFunctors.Nodes.Insert(iIndex + 1, pNode);
				UpdateDisabledButton();
			}
			if (FunctorChanged != null)
				FunctorChanged(this, EventArgs.Empty);
        }

        private void listFunctors_SelectedIndexChanged(object source, GTSelectionChangedEventArgs e)
        {
            if (CommonUtils.DesignMode == false && m_bLoaded == true)
                HandleSelectedIndexChanged();
        }

        /// <summary>
        /// Enables Remove, Move Up and Move Down only while a row is selected, and refreshes the
        /// preview for the new selection.
        /// </summary>
        private void HandleSelectedIndexChanged()
        {
            bool bEnabled = (listFunctors.SelectedNodes.Count > 0);
            buttonRemove.Enabled = bEnabled;
            buttonMoveUp.Enabled = bEnabled;
            buttonMoveDown.Enabled = bEnabled;
            UpdatePreviewWindow();
        }

        /// <summary>
        /// Sets up the control the list embeds in a cell when it is shown: the And/Or cell gets a
        /// button showing the localized operator, and the Script cell gets a functor editor bound
        /// to that row's functor.
        /// </summary>
        private void listFunctors_EmbeddedControlShow(object source, GTLEmbeddedControlEventArgs args)
        {
            if (CommonUtils.DesignMode)
                return;
            if (m_bLoaded == false)
                return;
            if (args.Column == listFunctors.Columns.GetColumnIndex("AndOr"))
            {
                NWN2ConditionalFunctor cFunctor = args.TreeNode.Tag as NWN2ConditionalFunctor;
                if (cFunctor != null)
                {
					GTLSubItem pSubItem = args.TreeNode.SubItems["AndOr"];
					Button pButton = args.Control as Button;
					string sResourceAnd = OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_LogicalOperator_And");
					string sResourceOr = OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_LogicalOperator_Or");
					args.Text = (cFunctor.Condition == NWN2ConditionalType.And) ? sResourceAnd : sResourceOr;
					pButton.Text = args.Text;
					// The button's Tag holds the functor, which is how HandleAndOrClick finds what
					// to toggle.
					pButton.Click += HandleAndOrClick;
					pButton.Tag = cFunctor;
					// The first row's button is disabled, and UpdateDisabledButton applies the
					// same rule whenever rows change.
					if (args.TreeNode.Index == 0)
					{
						pButton.Enabled = false;
					}
				}
            }
            else if (args.Column == listFunctors.Columns.GetColumnIndex("Script"))
            {
				// The editor reports edits through FunctorChanged and focus through Enter, which
				// feed preview updates and row selection.
				GTLSubItem pScript = args.TreeNode.SubItems["Script"];
				NWN2ScriptFunctorControl pControl = args.Control as NWN2ScriptFunctorControl;
				pControl.FunctorChanged += HandleFunctorChanged;
				pControl.Functor = args.TreeNode.Tag as NWN2ScriptFunctor;
				pControl.Tag = args.TreeNode.Tag as NWN2ScriptFunctor;
				pControl.Enter += HandleFocusEnteredFunctor;
				// Fits the editor to the Script column's width and the list's row height.
				pControl.Bounds = new Rectangle(pControl.Location, new Size(listFunctors.Columns[args.Column].Width, listFunctors.RowHeight));
			}
        }

        private void listFunctors_EmbeddedControlHide(object source, GTLEmbeddedControlEventArgs args)
        {
        }

        /// <summary>
        /// Toggles Not on the row's conditional functor when its Not checkbox changes, ignoring
        /// checks made while rows are being built.
        /// </summary>
        private void listFunctors_AfterCheck(object source, GTLEventArgs args)
        {
            if (CommonUtils.DesignMode == false && m_bLoaded == true && m_bInCreateNodeForFunctor == false)
            {
                if (args.Column == listFunctors.Columns.GetColumnIndex("Not"))
                {
                    NWN2ConditionalFunctor cFunctor = args.TreeNode.Tag as NWN2ConditionalFunctor;
                    if (cFunctor != null)
                    {
                        // Inverts the model value rather than reading the cell's check state.
                        cFunctor.Not = !cFunctor.Not;
                        if (FunctorChanged != null)
                            FunctorChanged(this, EventArgs.Empty);
                    }
				}
			}
		}

        /// <summary>
        /// Shows or hides the preview pane, keeps the toolbar button's checked state in step, and
        /// refreshes the preview, which only does work while the pane is visible.
        /// </summary>
        private void buttonPreview_Activate(object sender, EventArgs e)
        {
            if (CommonUtils.DesignMode == false && m_bLoaded == true)
            {
                previewScript.Visible = !previewScript.Visible;
                buttonPreview.Checked = previewScript.Visible;
                UpdatePreviewWindow();
            }
        }

        /// <summary>
        /// Delete removes the selection (after confirmation) and Insert adds a new functor, but
        /// only when no modifier key is held.
        /// </summary>
        private void listFunctors_KeyDown(object sender, KeyEventArgs e)
        {
            if (CommonUtils.DesignMode == false && m_bLoaded == true && e.Modifiers == Keys.None)
            {
                if (e.KeyCode == Keys.Delete)
                {
                    RemoveSelected();
                }
                else if (e.KeyCode == Keys.Insert)
                {
                    AddFunctor();
                }
            }
        }

        /// <summary>
        /// m_bLoaded is set first so that RefreshFunctors and UpdatePreviewWindow, which both
        /// return early before Load, do their work here.
        /// </summary>
        private void NWN2ScriptFunctorCollectionControl_Load(object sender, EventArgs e)
        {
            m_bLoaded = true;
            if (!CommonUtils.DesignMode)
            {
                // Embedded control types are set only at run time, so no editor controls are
                // created in the designer.
                listFunctors.Columns["AndOr"].EmbeddedControlTemplateType = typeof(Button);
                listFunctors.Columns["Script"].EmbeddedControlTemplateType = typeof(NWN2ScriptFunctorControl);
                RefreshFunctors();
                UpdatePreviewWindow();
            }
        }

        /// <summary>
        /// Switches the functor between And and Or and relabels the button with the matching
        /// localized text.
        /// </summary>
        private void HandleAndOrClick(object sender, EventArgs e)
        {
            if (CommonUtils.DesignMode == false && m_bLoaded == true)
            {
				Button pButton = sender as Button;
				NWN2ConditionalFunctor cFunctor = pButton.Tag as NWN2ConditionalFunctor;
				if (cFunctor != null)
				{
					string sResourceAnd = OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_LogicalOperator_And");
					string sResourceOr = OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_LogicalOperator_Or");
					cFunctor.Condition = (cFunctor.Condition == NWN2ConditionalType.And) ? NWN2ConditionalType.Or : NWN2ConditionalType.And;
					pButton.Text = (cFunctor.Condition == NWN2ConditionalType.And) ? sResourceAnd : sResourceOr;
					if (FunctorChanged != null)
						FunctorChanged(this, EventArgs.Empty);
				}
            }
        }

        /// <summary>
        /// When a functor editor gets focus, its row is selected; without Shift or Ctrl the old
        /// selection is cleared first, while with either key held the row is added to the
        /// selection.
        /// </summary>
        private void HandleFocusEnteredFunctor(object sender, EventArgs e)
        {
			if ((Control.ModifierKeys & Keys.Shift) == 0)
			{
				if ((Control.ModifierKeys & Keys.Control) == 0)
				{
					listFunctors.ClearSelection();
				}
			}
            NWN2ScriptFunctorControl pControl = sender as NWN2ScriptFunctorControl;
            if (pControl != null)
            {
                // Finds the row by the editor's functor; if none matches, the selection is left as
                // it is.
                GTLTreeNode pNode = GetNodeForFunctor(pControl.Functor);
                if (pNode != null)
                {
                    pNode.Selected = true;
                    HandleSelectedIndexChanged();
                }
            }
        }

        /// <summary>
        /// Passes an edit from an embedded editor up through this control's FunctorChanged event,
        /// then refreshes the preview, since the edited script may be the one shown.
        /// </summary>
        private void HandleFunctorChanged(object sender, EventArgs e)
        {
            if (FunctorChanged != null)
                FunctorChanged(this, EventArgs.Empty);
            UpdatePreviewWindow();
        }

        /// <summary>
        /// Adds a new empty functor of the kind the collection holds; the collection's Inserted
        /// event creates its row, which is then made the only selected row.
        /// </summary>
        private void AddFunctor()
        {
            if (m_cFunctors == null)
                return;
            NWN2ScriptFunctor cFunctor = null;
            if (m_cFunctors is NWN2ConditionalFunctorCollection)
            {
                NWN2ConditionalFunctorCollection cColl = m_cFunctors as NWN2ConditionalFunctorCollection;
                cFunctor = new NWN2ConditionalFunctor();
                cColl.Add(cFunctor as NWN2ConditionalFunctor);
            }
            else
            {
                NWN2ScriptFunctorCollection cColl = m_cFunctors as NWN2ScriptFunctorCollection;
                cFunctor = new NWN2ScriptFunctor();
                cColl.Add(cFunctor);
            }
            // The row is missing when the control has not loaded, because HandleFunctorInserted
            // adds nothing before Load; in that case nothing is selected.
            GTLTreeNode oNode = GetNodeForFunctor(cFunctor);
            if (oNode == null)
                return;
            foreach (GTLTreeNode oSelectNode in listFunctors.Nodes)
            {
                if (oSelectNode != oNode)
                    oSelectNode.Selected = false;
                else
                    oSelectNode.Selected = true;
            }
        }

        /// <summary>
        /// Asks for confirmation, with No as the default button, then removes each selected functor
        /// from the collection; the Removed event deletes the rows.
        /// </summary>
        private void RemoveSelected()
        {
            System.Collections.ArrayList oNodeResults = new System.Collections.ArrayList();
            foreach (GTLTreeNode oNode in listFunctors.SelectedNodes)
            {
                oNodeResults.Add(oNode.Tag);
            }
            if (oNodeResults.Count <= 0)
                return;
            if (MessageBox.Show(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2ScriptFunctionControl_RemoveSelected_MessageBox"), OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return;
            // Works from a copy of the selection, since each removal changes SelectedNodes.
            foreach (NWN2ScriptFunctor cFunctor in oNodeResults)
            {
                int iIndex = m_cFunctors.IndexOf(cFunctor);
                if (iIndex >= 0) 
                    m_cFunctors.RemoveAt(iIndex);
				
            }
        }

        /// <summary>
        /// Shows the script of the first selected functor in the preview pane, clears it when
        /// nothing is selected, and then checks the script fits the collection type.
        /// </summary>
        private void UpdatePreviewWindow()
        {
            if (previewScript == null)
                return;
            // A hidden preview is not updated; showing it again through buttonPreview_Activate
            // calls this method.
            if (!previewScript.Visible)
				return;
            if (listFunctors == null || listFunctors.SelectedNodes.Count == 0)
                previewScript.PreviewTarget = null;
            else 
            {
                // Only the first selected row is previewed when several are selected.
                DaltaVex.IO.IResourceEntry cTarget = ((listFunctors.SelectedNodes[0] as GTLTreeNode).Tag as NWN2ScriptFunctor).Script;
                try
                {
                    previewScript.PreviewTarget = cTarget;
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.ToString());
                }
                // Runs after every preview change, so a mismatch message can appear as soon as a
                // functor is selected.
                ValidateFunctor();
            }
        }

        /// <summary>
        /// Re-applies the rule that only the first row's And/Or button is disabled, since inserts,
        /// removals and moves can change which row is first.
        /// </summary>
        private void UpdateDisabledButton()
        {
			if (m_bLoaded == false || listFunctors == null)
				return;
			for (int i = 0; i < listFunctors.Nodes.Count; ++i)
			{
				GTLTreeNode pNode = listFunctors.Nodes[i] as GTLTreeNode;
				GTLSubItem pSubItem = pNode.SubItems["AndOr"];
				if (pSubItem.Control != null)
				{
					// Cells whose button has not been created yet are skipped; EmbeddedControlShow
					// applies the same rule when it creates them.
					if (i == 0)
					{
						pSubItem.Control.Enabled = false;
					}
					else
					{
						pSubItem.Control.Enabled = true;
					}
				}
			}
        }

        /// <summary>
        /// Checks that the previewed script text matches the collection type and shows a warning if
        /// not; returns true when it matches or when there is no collection, no preview target or
        /// no text to check.
        /// </summary>
        public bool ValidateFunctor()
        {
            if (previewScript == null || !previewScript.HasTarget() || previewScript.PreviewText == null || m_cFunctors == null || previewScript.PreviewText == String.Empty)
                return true;
            if (m_cFunctors.GetType() == typeof(NWN2ConditionalFunctorCollection))
            {
                // The match is a case-insensitive substring test, so "StartingConditional"
                // anywhere in the text passes.
                if (!previewScript.PreviewText.ToLower().Contains("startingconditional"))
                {
                    string msg = RMManager.GetString(this.GetType(), "ES_NWN2ConversationViewer_ConditionalScriptOnNodeMismatch");
                    MessageBox.Show((IWin32Window)null, msg, RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    return false;
                }
            }
            else if(m_cFunctors.GetType() == typeof(NWN2ScriptFunctorCollection))
            {
                // Likewise, any occurrence of "main" in the lowercased text passes the
                // action-script check.
                if (!previewScript.PreviewText.ToLower().Contains("main"))
                {
                    string msg = RMManager.GetString(this.GetType(), "ES_NWN2ConversationViewer_ActionScriptOnNodeMismatch");
                    MessageBox.Show((IWin32Window)null, msg, RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Raised after any change to the functors made through this control: row insert, removal
        /// or clear, moves, And/Or or Not toggles, and edits in an embedded editor.
        /// </summary>
        public event System.EventHandler FunctorChanged;

        /// <summary>
        /// Set once by the Load handler; until then most handlers and collection event handlers
        /// return without doing anything.
        /// </summary>
        private bool m_bLoaded = false;
        /// <summary>
        /// True only while CreateNodeForFunctor runs.
        /// </summary>
        private bool m_bInCreateNodeForFunctor = false;

        #endregion
    }
}
