/*
 * Shows an item property collection as a one-column tree list and keeps the list in step with the
 * collection through its Inserted, Removed and Cleared events. Setting Properties moves these
 * handlers from the old collection to the new one, and the list is rebuilt only once Load has set
 * the loaded flag. Copy, cut and drag all put the selected nodes' tagged property infos into a new
 * collection under the collection's clipboard format name. Paste and copy-drops add serialization
 * clones, while a move-drop adds the dragged objects and the source panel then removes them. A
 * UITypeEditor edits a clone of an item template's collection in a modal dialog and returns the
 * clone only on OK.
 */
using System;
using System.Windows.Forms;
using DaltaVex.Utils;
using IxvaBex.NWN2.Data.Templates;
using System.Collections;
using System.Drawing.Design;

namespace IxvaBex.NWN2.UI
{
    public class NWN2ItemPropertyCollectionPanel : System.Windows.Forms.UserControl, DaltaVex.UI.IClipboardSupport
    {
        #region Fields (4) 

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Collection currently shown; while it is set, its change events are wired to the Handle*
        /// methods so the node list mirrors it index for index.
        /// </summary>
        private IxvaBex.NWN2.Data.Templates.NWN2ItemPropertyCollection m_cProperties;
        private GlacialComponents.Controls.GlacialTreeList.GlacialTreeList listView1;
        /// <summary>
        /// Set by the Load handler; before that the Properties setter only swaps event handlers and
        /// leaves building the list to Load.
        /// </summary>
        private bool m_bLoaded;

        #endregion Fields 

        #region Properties (5) 

        /// <summary>
        /// Determine if the copy operation can be performed
        /// </summary>
        public bool CanCopy
        {
            get
            {
                // Cut and drag use the same test, so any non-empty selection enables all three.
                if (listView1.SelectedNodes.Count > 0)
                {
                    return (true);
                }

                return (false);
            }
        }

        /// <summary>
        /// Determine if the operation can be performed
        /// </summary>
        public bool CanCut
        {
            get
            {
                return (CanCopy);
            }
        }

        /// <summary>
        /// Determine if the paste operation can be performed
        /// </summary>
        public bool CanPaste
        {
            get
            {
                IDataObject cObject = System.Windows.Forms.Clipboard.GetDataObject();

                if (cObject == null)
                {
                    return (false);
                }

                // Paste needs the clipboard data in the collection's format, readable as a
                // collection, and a target collection to add to; a null Properties disables paste
                // even when the data is valid.
                if (cObject.GetDataPresent(IxvaBex.NWN2.Data.Templates.NWN2ItemPropertyCollection.ClipboardFormat.Name) == false)
                {
                    return (false);
                }

                IxvaBex.NWN2.Data.Templates.NWN2ItemPropertyCollection cProperties = cObject.GetData(IxvaBex.NWN2.Data.Templates.NWN2ItemPropertyCollection.ClipboardFormat.Name) as IxvaBex.NWN2.Data.Templates.NWN2ItemPropertyCollection;

                if (cProperties == null || Properties == null)
                {
                    return (false);
                }

                return (true);
            }
        }

        public IxvaBex.NWN2.Data.Templates.NWN2ItemPropertyCollection Properties
        {
            get
            {
                return (m_cProperties);
            }
            set
            {
                // Must run before the assignment: RemovePropertyEventHandlers reads Properties, so
                // afterwards it would detach from the new collection and leave the old one
                // updating this list.
                RemovePropertyEventHandlers();
                m_cProperties = value;
                AddPropertyEventHandlers();
                if (m_bLoaded == true)
                {
                    CreatePropertiesList();
                }
            }
        }

        /// <summary>
        /// Get the properties that are currently selected in the control
        /// </summary>
        public IxvaBex.NWN2.Data.Templates.NWN2ItemPropertyCollection SelectedProperties
        {
            get
            {
                IxvaBex.NWN2.Data.Templates.NWN2ItemPropertyCollection cProperties = new IxvaBex.NWN2.Data.Templates.NWN2ItemPropertyCollection();

                foreach (GlacialComponents.Controls.GlacialTreeList.GTLTreeNode cNode in listView1.SelectedNodes)
                {
                    // Tags are set to property infos by CreatePropertiesList and
                    // HandlePropertyInserted; the `as` cast gives null for any other tag.
                    cProperties.Add(cNode.Tag as IxvaBex.NWN2.Data.Templates.NWN2ItemPropertyInfo);
                }

                return (cProperties);
            }
        }

        #endregion Properties 

        #region Events (3) 

        // Define a SelectionChanged Event
        public event EventHandler SelectionChanged;
        public event EventHandler TreeDoubleClick;
        public event KeyEventHandler TreeKeyDown;

        #endregion Events 

        #region Constructors (1) 

        public NWN2ItemPropertyCollectionPanel()
        {
            InitializeComponent();
        }

        #endregion Constructors 

        #region Methods (29) 

        // Protected Methods (1) 

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaching stops the collection from calling back into this panel after it is
                // disposed.
                RemovePropertyEventHandlers();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code (1) 

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn1 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2ItemPropertyCollectionPanel));
            this.listView1 = new GlacialComponents.Controls.GlacialTreeList.GlacialTreeList();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.AllowDrop = true;
            gtlColumn1.ImageIndex = -1;
            gtlColumn1.Name = "Property";
            resources.ApplyResources(gtlColumn1, "gtlColumn1");
            gtlColumn1.Width = 323;
            this.listView1.Columns.AddRange(new GlacialComponents.Controls.GlacialTreeList.GTLColumn[] {
            gtlColumn1});
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.HotTrackingColor = System.Drawing.SystemColors.HotTrack;
            this.listView1.Name = "listView1";
            this.listView1.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.listView1.SelectionColor = System.Drawing.SystemColors.Highlight;
            this.listView1.SnapLastColumn = true;
            this.listView1.UnfocusedSelectionColor = System.Drawing.SystemColors.Highlight;
            this.listView1.NodeDrag += new GlacialComponents.Controls.GlacialTreeList.GTLEventHandler(this.listView1_NodeDrag);
            this.listView1.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.listView1_GiveFeedback);
            this.listView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.listView1_DragDrop);
            this.listView1.KeyDown += new KeyEventHandler(listView1_KeyDown);
            this.listView1.DragEnter += new System.Windows.Forms.DragEventHandler(this.listView1_DragEnter);
            this.listView1.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.listView1_SelectedIndexChanged);
            this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
            this.listView1.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.listView1_QueryContinueDrag);
            this.listView1.DragLeave += new System.EventHandler(this.listView1_DragLeave);
            this.listView1.DragOver += new System.Windows.Forms.DragEventHandler(this.listView1_DragOver);
            // 
            // NWN2ItemPropertyCollectionPanel
            // 
            this.Controls.Add(this.listView1);
            this.Name = "NWN2ItemPropertyCollectionPanel";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.NWN2ItemPropertyCollectionPanel_Load);
            this.ResumeLayout(false);
        }

        #endregion  Component Designer generated code 

        // Private Methods (22) 

        private bool CreateSelectionCollection(out OEICollectionWithEvents cCollection, out string sFormatName)
        {
            // Always succeeds. The collection holds the same info objects as the list, not copies,
            // so callers that must not share them clone first.
            NWN2ItemPropertyCollection cProperties = new IxvaBex.NWN2.Data.Templates.NWN2ItemPropertyCollection();
            sFormatName = NWN2ItemPropertyCollection.ClipboardFormat.Name;

            foreach (GlacialComponents.Controls.GlacialTreeList.GTLTreeNode cNode in listView1.SelectedNodes)
            {
                cProperties.Add(cNode.Tag as IxvaBex.NWN2.Data.Templates.NWN2ItemPropertyInfo);
            }

            cCollection = cProperties;
            return (true);
        }

        /// <summary>
        /// Copy the selected items to the clipboard
        /// </summary>
        public void Copy()
        {
            DataObject cObject = new DataObject();
            OEICollectionWithEvents cCollection = null;
            string sFormatName = string.Empty;
            if (CreateSelectionCollection(out cCollection,out sFormatName) == true)
            {
                // The format name is the key that CanPaste, Paste, DragOver and DragDrop look up;
                // the true flag of SetDataObject keeps the data on the clipboard after the
                // application exits.
                cObject.SetData(sFormatName, true, cCollection);
                Clipboard.SetDataObject(cObject, true);
            }
        }

        /// <summary>
        /// Cut the selected items to the clipboard
        /// </summary>
        public void Cut()
        {
            // copy the contents to the clipboard
            Copy();

            // but them remove the items
            ArrayList cProperties = new ArrayList();

            // Tags are gathered into a separate list first because each Remove raises Removed, and
            // HandlePropertyRemoved deletes nodes from the list whose selection is being read.
            foreach (GlacialComponents.Controls.GlacialTreeList.GTLTreeNode cNode in listView1.SelectedNodes)
            {
                cProperties.Add(cNode.Tag);
            }

            foreach (NWN2ItemPropertyInfo cInfo in cProperties)
            {
                // Each removal fires HandlePropertyRemoved, so the view shrinks with the
                // collection.
                Properties.Remove(cInfo);
            }
        }

        /// <summary>
        /// Paste the collection at the end of the current collection (if it exists)
        /// </summary>
        public void Paste()
        {
            // No null check on Properties here; callers are expected to test CanPaste first.
            NWN2ItemPropertyCollection cItemProperties = Clipboard.GetDataObject().GetData(NWN2ItemPropertyCollection.ClipboardFormat.Name) as NWN2ItemPropertyCollection;
            if (cItemProperties != null)
            {
                // Cloning gives each paste its own objects, so pasting twice yields two
                // independent sets and none is shared with the clipboard source. Each Add fires
                // HandlePropertyInserted.
                NWN2ItemPropertyCollection cNewProperties = CommonUtils.SerializationClone(cItemProperties) as NWN2ItemPropertyCollection;
                foreach (NWN2ItemPropertyInfo cInfo in cNewProperties)
                {
                    Properties.Add(cInfo);
                }
            }
        }

        private void NWN2ItemPropertyCollectionPanel_Load(object sender, System.EventArgs e)
        {
            m_bLoaded = true;
            // In design mode no list is built, so the designer shows an empty control.
            if (CommonUtils.DesignMode == false)
            {
                CreatePropertiesList();
            }
        }

        private void AddPropertyEventHandlers()
        {
            if (Properties != null)
            {
                Properties.Inserted += new OEICollectionWithEvents.ChangeHandler(HandlePropertyInserted);
                Properties.Removed += new OEICollectionWithEvents.ChangeHandler(HandlePropertyRemoved);
                Properties.Cleared += new OEICollectionWithEvents.ClearHandler(HandlePropertiesCleared);
            }
        }

        /// <summary>
        /// Detach the handlers from the current collection
        /// </summary>
        private void RemovePropertyEventHandlers()
        {
            if (Properties != null)
            {
                // Removal with a fresh delegate works because delegates compare equal when their
                // target and method match.
                Properties.Inserted -= new OEICollectionWithEvents.ChangeHandler(HandlePropertyInserted);
                Properties.Removed -= new OEICollectionWithEvents.ChangeHandler(HandlePropertyRemoved);
                Properties.Cleared -= new OEICollectionWithEvents.ClearHandler(HandlePropertiesCleared);
            }
        }

        /// <summary>
        /// Create the list of properties from the current collection
        /// </summary>
        private void CreatePropertiesList()
        {
            try
            {
                this.listView1.BeginUpdate();
                // Clearing comes before the null check, so a null collection leaves an empty list;
                // the finally still calls EndUpdate on that early return.
                this.listView1.Nodes.Clear();

                if (Properties == null)
                {
                    return;
                }

                foreach (NWN2ItemPropertyInfo cInfo in Properties)
                {
                    GlacialComponents.Controls.GlacialTreeList.GTLTreeNode cNode = new GlacialComponents.Controls.GlacialTreeList.GTLTreeNode();
                    this.listView1.Nodes.Add(cNode);
                    cNode.Tag = cInfo;
                    // Must come before RefreshPropertyNode, which indexes SubItems by "Property",
                    // the column name set in InitializeComponent.
                    CommonUtils.CreateSubItemsForTreeItem(cNode, listView1);
                    RefreshPropertyNode(cNode, cInfo);
                }
            }
            finally
            {
                this.listView1.EndUpdate();
            }
        }

        /// <summary>
        /// Refresh the view of a given property
        /// </summary>
        public void RefreshProperty(NWN2ItemPropertyInfo cInfo)
        {
            // Matches by reference among top-level nodes and stops at the first hit; an info that
            // is not shown is ignored.
            foreach (GlacialComponents.Controls.GlacialTreeList.GTLTreeNode cNode in this.listView1.Nodes)
            {
                if (cNode.Tag == cInfo)
                {
                    RefreshPropertyNode(cNode, cInfo);
                    return;
                }
            }
        }

        private void RefreshPropertyNode(GlacialComponents.Controls.GlacialTreeList.GTLTreeNode cNode, NWN2ItemPropertyInfo cInfo)
        {
            // The row text is the info's ToString, so a changed property shows only after
            // RefreshProperty or a rebuild.
            cNode.SubItems["Property"].Text = cInfo.ToString();
        }

        private void HandlePropertyInserted(OEICollectionWithEvents cList, int iIndex, object oValue)
        {
            try
            {
                this.listView1.BeginUpdate();

                GlacialComponents.Controls.GlacialTreeList.GTLTreeNode cNode = new GlacialComponents.Controls.GlacialTreeList.GTLTreeNode();
                // Reuses the collection index as the node index. This holds only while the nodes
                // mirror the collection one to one; for example, inserting at 2 in a five-item
                // collection puts the node third.
                this.listView1.Nodes.Insert(iIndex, cNode);

                cNode.Tag = oValue;
                CommonUtils.CreateSubItemsForTreeItem(cNode, listView1);
                RefreshPropertyNode(cNode, oValue as NWN2ItemPropertyInfo);
            }
            finally
            {
                this.listView1.EndUpdate();
            }
        }

        private void HandlePropertyRemoved(OEICollectionWithEvents cList, int iIndex, object oValue)
        {
            try
            {
                this.listView1.BeginUpdate();

                // Relies on the same index mapping: the node at iIndex is the one for the removed
                // item.
                this.listView1.Nodes.Remove(this.listView1.Nodes[iIndex]);
            }
            finally
            {
                this.listView1.EndUpdate();
            }
        }

        private void listView1_NodeDrag(object o, GlacialComponents.Controls.GlacialTreeList.GTLEventArgs e)
        {
            if (CanCopy == false)
            {
                return;
            }

            OEICollectionWithEvents cCollection = null;
            string sFormat = null;
            CreateSelectionCollection(out cCollection, out sFormat);
            // DoDragDrop blocks until the drop ends. Only a Move result removes the dragged infos
            // from this collection; Copy or None keeps them.
            if (listView1.DoDragDrop(cCollection, DragDropEffects.Copy | DragDropEffects.Move) != DragDropEffects.Move)
            {
                return;
            }

            foreach (NWN2ItemPropertyInfo cInfo in cCollection)
            {
                Properties.Remove(cInfo);
            }
        }

        private void listView1_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Drops in any other format are ignored.
            if (e.Data.GetDataPresent(NWN2ItemPropertyCollection.ClipboardFormat.Name) == false)
            {
                return;
            }

            NWN2ItemPropertyCollection cProperties = e.Data.GetData(NWN2ItemPropertyCollection.ClipboardFormat.Name) as NWN2ItemPropertyCollection;

            // A copy adds clones so source and target share no objects. A move adds the dragged
            // objects themselves, which the source panel removes once DoDragDrop returns Move.
            if (e.Effect == DragDropEffects.Copy)
            {
                cProperties = CommonUtils.SerializationClone(cProperties) as NWN2ItemPropertyCollection;
            }

            foreach (NWN2ItemPropertyInfo cInfo in cProperties)
            {
                Properties.Add(cInfo);
            }
        }

        private void listView1_DragEnter(object sender, DragEventArgs e)
        {
        }

        private void listView1_DragLeave(object sender, EventArgs e)
        {
        }

        private void listView1_DragOver(object sender, DragEventArgs e)
        {
            // Starts from None so foreign data is refused. Move wins over Copy unless KeyState bit
            // 8 (Ctrl) is set: with both effects allowed, a plain drag gives Move and a Ctrl-drag
            // gives Copy.
            e.Effect = DragDropEffects.None;
            if (e.Data.GetDataPresent(NWN2ItemPropertyCollection.ClipboardFormat.Name))
            {
                if ((e.AllowedEffect & DragDropEffects.Copy) != 0)
                {
                    e.Effect = DragDropEffects.Copy;
                }
                if ((e.KeyState & 8) == 0 && (e.AllowedEffect & DragDropEffects.Move) != 0)
                {
                    e.Effect = DragDropEffects.Move;
                }
            }
        }

        private void listView1_GiveFeedback(object sender, System.Windows.Forms.GiveFeedbackEventArgs e)
        {
            e.UseDefaultCursors = true;
        }

        private void listView1_QueryContinueDrag(object sender, System.Windows.Forms.QueryContinueDragEventArgs e)
        {
            // KeyState bit 1 is the left mouse button, so releasing it drops, Escape cancels and
            // holding it continues.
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

        private void listView1_SelectedIndexChanged(object o, GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventArgs e)
        {
            if (SelectionChanged != null)
            {
                // Raised with the panel as sender, so listeners see the panel rather than the
                // inner tree list.
                SelectionChanged(this, e);
            }
        }

        private void listView1_DoubleClick(object sender, EventArgs e)
        {
            if (TreeDoubleClick != null)
            {
                TreeDoubleClick(this, e);
            }
        }

        private void listView1_KeyDown(object sender, KeyEventArgs e)
        {
            if (TreeKeyDown != null)
            {
                // Unlike the other forwarded events, this passes the inner tree list as sender.
                TreeKeyDown(sender, e);
            }
        }

        private void HandlePropertiesCleared(OEICollectionWithEvents cList)
        {
            try
            {
                this.listView1.BeginUpdate();
                // Fired when the collection is cleared; the whole node list is emptied to match.
                this.listView1.Nodes.Clear();
            }
            finally
            {
                this.listView1.EndUpdate();
            }
        }

        #endregion Methods 
    }


    /// <summary>
    /// Lets a property grid edit an item property collection in a modal dialog, as long as the
    /// edited object is, or wraps, an item template.
    /// </summary>
    public class NWN2ItemPropertyCollectionUITypeEditor : System.Drawing.Design.UITypeEditor
    {
        #region Fields (1) 

        /// <summary>
        /// Editor service fetched from the provider on each EditValue call.
        /// </summary>
        System.Windows.Forms.Design.IWindowsFormsEditorService m_cService;

        #endregion Fields 

        #region Methods (2) 

        // Public Methods (2) 

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Modal style makes the property grid show an ellipsis button that calls EditValue.
            return (UITypeEditorEditStyle.Modal);
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context == null || provider == null || context.Instance == null)
            {
                // Returning the incoming value unchanged means no edit took place.
                return (value);
            }

            m_cService = (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));

            if (m_cService == null)
            {
                return (value);
            }

            if (value is IxvaBex.NWN2.Data.Templates.NWN2ItemPropertyCollection == false)
            {
                return (value);
            }

            IxvaBex.NWN2.Data.Templates.NWN2ItemTemplate cItem = context.Instance as IxvaBex.NWN2.Data.Templates.NWN2ItemTemplate;
            if (cItem == null)
            {
                // Property grid surrogates are unwrapped to reach the template behind them.
                if (context.Instance is DaltaVex.UI.PropertyGridSurrogate)
                {
                    cItem = (context.Instance as DaltaVex.UI.PropertyGridSurrogate).OriginalObject as IxvaBex.NWN2.Data.Templates.NWN2ItemTemplate;
                }
                if (cItem == null)
                {
                    return (value);
                }
            }

            NWN2ItemPropertyEditor cEditor = new NWN2ItemPropertyEditor();
            // The dialog edits a serialization clone, so Cancel leaves the original collection
            // untouched. On OK the clone is returned as a new value.
            cEditor.Properties = CommonUtils.SerializationClone(value) as IxvaBex.NWN2.Data.Templates.NWN2ItemPropertyCollection;
            // The template's base item type is passed to the dialog together with the collection.
            cEditor.BaseItemType = cItem.BaseItem;

            if (m_cService.ShowDialog(cEditor) == DialogResult.OK)
            {
                return (cEditor.Properties);
            }
            else
            {
                return (value);
            }
        }

        #endregion Methods 
    }
}
