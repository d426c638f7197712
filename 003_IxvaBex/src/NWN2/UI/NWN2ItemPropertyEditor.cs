/*
 * A dialog for editing the property list of one NWN2 item, plus two controls it uses or sits
 * beside: a palette of available properties and a list of modules. The editor builds its three
 * panes on Load. The left pane shows the current properties, the upper right holds the palette
 * built from the "itempropdef" 2DA table, and the lower right holds a PropertyGrid for the chosen
 * property. Adding clones palette entries into the Properties collection, and removing deletes
 * them from it after a confirmation. The collection's Removed event then clears the grid if it was
 * showing the removed entry. Properties and BaseItemType are copied to the child controls only at
 * Load, so they must be set before the form is shown.
 */
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Controls;
using System.Collections;
using System.Windows.Forms;
using GlacialComponents.Controls.GlacialTreeList;
using DaltaVex.IO.TwoDA;
using DaltaVex.Utils;
using IxvaBex.NWN2.Data.Templates;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace IxvaBex.NWN2.UI
{
    /// <summary>
    /// Additions and removals are applied straight to the Properties collection as they happen. OK
    /// and Cancel only set DialogResult, and acting on it is left to the caller.
    /// </summary>
    public class NWN2ItemPropertyEditor : System.Windows.Forms.Form
    {
        private TabbedGroups tabbedGroups1;
        private Button buttonOK;
        private Button buttonCancel;
        private Panel panelBottom;
        private NWN2ItemPropertyPalette itemAvailablePropertiesPalette;
        private NWN2ItemPropertyCollectionPanel itemPropertiesPanel;
        private PropertyGrid propertyGrid;
        private System.Windows.Forms.Panel panelAvailableProperties;
        private System.Windows.Forms.Panel panelItemProperties;
        private System.Windows.Forms.Button buttonRemoveProperty;
        private System.Windows.Forms.Button buttonAddProperty;
        private System.ComponentModel.Container components = null;
        private bool m_bLoaded = false;

        public IxvaBex.NWN2.Data.Templates.NWN2ItemPropertyCollection Properties
        {
            get
            {
                return m_cProperties;
            }
            // The old collection's Removed handler is unhooked before the swap, so a replaced
            // collection stops calling into this form and the handler is never attached twice. An
            // assignment made after Load does not reach itemPropertiesPanel.
            set
            {
                RemovePropertyEventHandlers();
                m_cProperties = value;
                AddPropertyEventHandlers();
            }
        }
        private IxvaBex.NWN2.Data.Templates.NWN2ItemPropertyCollection m_cProperties = null;

        /// <summary>
        /// Read only by CreateDefaultTabs, which hands it to the palette at Load; setting it later
        /// has no effect on the palette.
        /// </summary>
        public TwoDAReference BaseItemType
        {
            get
            {
                return m_cBaseItemType;
            }
            set
            {
                m_cBaseItemType = value;
            }
        }
        private TwoDAReference m_cBaseItemType = null;

        public NWN2ItemPropertyEditor()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches from the collection's Removed event so the collection no longer holds a
                // delegate pointing at the disposed form.
                RemovePropertyEventHandlers();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2ItemPropertyEditor));
            this.tabbedGroups1 = new Crownwood.DotNetMagic.Controls.TabbedGroups();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.itemAvailablePropertiesPalette = new IxvaBex.NWN2.UI.NWN2ItemPropertyPalette();
            this.itemPropertiesPanel = new IxvaBex.NWN2.UI.NWN2ItemPropertyCollectionPanel();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.panelAvailableProperties = new System.Windows.Forms.Panel();
            this.buttonAddProperty = new System.Windows.Forms.Button();
            this.panelItemProperties = new System.Windows.Forms.Panel();
            this.buttonRemoveProperty = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.tabbedGroups1)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.panelAvailableProperties.SuspendLayout();
            this.panelItemProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabbedGroups1
            // 
            this.tabbedGroups1.AllowDrop = true;
            this.tabbedGroups1.AtLeastOneLeaf = true;
            resources.ApplyResources(this.tabbedGroups1, "tabbedGroups1");
            this.tabbedGroups1.Name = "tabbedGroups1";
            this.tabbedGroups1.ProminentLeaf = null;
            this.tabbedGroups1.ResizeBarColor = System.Drawing.SystemColors.Control;
            this.tabbedGroups1.PageCloseRequest += new Crownwood.DotNetMagic.Controls.TabbedGroups.PageCloseRequestHandler(this.tabbedGroups1_PageCloseRequest);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Controls.Add(this.buttonOK);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            // 
            // itemAvailablePropertiesPalette
            // 
            this.itemAvailablePropertiesPalette.BaseItemType = ((DaltaVex.IO.TwoDA.TwoDAReference)(resources.GetObject("itemAvailablePropertiesPalette.BaseItemType")));
            resources.ApplyResources(this.itemAvailablePropertiesPalette, "itemAvailablePropertiesPalette");
            this.itemAvailablePropertiesPalette.Name = "itemAvailablePropertiesPalette";
            this.itemAvailablePropertiesPalette.RestrictPropertiesByBaseItemType = false;
            this.itemAvailablePropertiesPalette.SelectionChanged += new System.EventHandler(this.itemAvailablePropertiesPalette_SelectionChanged);
            this.itemAvailablePropertiesPalette.TreeDoubleClick += new System.EventHandler(this.itemAvailablePropertiesPalette_TreeDoubleClick);
            // 
            // itemPropertiesPanel
            // 
            resources.ApplyResources(this.itemPropertiesPanel, "itemPropertiesPanel");
            this.itemPropertiesPanel.Name = "itemPropertiesPanel";
            this.itemPropertiesPanel.Properties = null;
            this.itemPropertiesPanel.SelectionChanged += new System.EventHandler(this.itemPropertiesPanel_SelectionChanged);
            this.itemPropertiesPanel.TreeKeyDown += new System.Windows.Forms.KeyEventHandler(this.itemPropertiesPanel_TreeKeyDown);
            this.itemPropertiesPanel.TreeDoubleClick += new System.EventHandler(this.itemPropertiesPanel_TreeDoubleClick);
            // 
            // propertyGrid
            // 
            this.propertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
            resources.ApplyResources(this.propertyGrid, "propertyGrid");
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            // 
            // panelAvailableProperties
            // 
            this.panelAvailableProperties.Controls.Add(this.itemAvailablePropertiesPalette);
            this.panelAvailableProperties.Controls.Add(this.buttonAddProperty);
            resources.ApplyResources(this.panelAvailableProperties, "panelAvailableProperties");
            this.panelAvailableProperties.Name = "panelAvailableProperties";
            // 
            // buttonAddProperty
            // 
            resources.ApplyResources(this.buttonAddProperty, "buttonAddProperty");
            this.buttonAddProperty.Name = "buttonAddProperty";
            this.buttonAddProperty.Click += new System.EventHandler(this.buttonAddProperty_Click);
            // 
            // panelItemProperties
            // 
            this.panelItemProperties.Controls.Add(this.itemPropertiesPanel);
            this.panelItemProperties.Controls.Add(this.buttonRemoveProperty);
            resources.ApplyResources(this.panelItemProperties, "panelItemProperties");
            this.panelItemProperties.Name = "panelItemProperties";
            // 
            // buttonRemoveProperty
            // 
            resources.ApplyResources(this.buttonRemoveProperty, "buttonRemoveProperty");
            this.buttonRemoveProperty.Name = "buttonRemoveProperty";
            this.buttonRemoveProperty.Click += new System.EventHandler(this.buttonRemoveProperty_Click);
            // 
            // NWN2ItemPropertyEditor
            // 
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.panelItemProperties);
            this.Controls.Add(this.panelAvailableProperties);
            this.Controls.Add(this.propertyGrid);
            this.Controls.Add(this.tabbedGroups1);
            this.Controls.Add(this.panelBottom);
            this.Name = "NWN2ItemPropertyEditor";
            this.Load += new System.EventHandler(this.NWN2ItemPropertyEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tabbedGroups1)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.panelAvailableProperties.ResumeLayout(false);
            this.panelItemProperties.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Uses the leaf already at RootSequence[0] as the left pane, which AtLeastOneLeaf keeps in
        /// place. It then adds a vertical sequence beside it with two leaves, giving upper-right
        /// and lower-right panes. Each pane receives one of the three existing panels as its only
        /// tab page. Called once, from Load.
        /// </summary>
        private void CreateDefaultTabs()
        {
            m_cLeftLeaf = tabbedGroups1.RootSequence[0] as TabGroupLeaf;

            TabGroupSequence cSequence = (TabGroupSequence)tabbedGroups1.RootSequence.AddNewSequence(LayoutDirection.Vertical);

            m_cUpperRightLeaf = cSequence.AddNewLeaf();
            m_cLowerRightLeaf = cSequence.AddNewLeaf();

            // Passes the collection as it stands at Load time.
            itemPropertiesPanel.Properties = Properties;

            m_cCurrentPropertiesPage = new TabPage(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2ItemPropertyEditor_CreateDefaultTabs_CurrentProperties"), panelItemProperties);
            m_cLeftLeaf.TabPages.Add(m_cCurrentPropertiesPage);

            // BaseItemType is set while the palette still has restriction off, so that setter does
            // not refresh. Only the flag's setter can trigger a refresh, and that refresh is
            // already filtered by the new type.
            itemAvailablePropertiesPalette.BaseItemType = this.BaseItemType;
            itemAvailablePropertiesPalette.RestrictPropertiesByBaseItemType = true;

            m_cAvailablePropertiesPage = new TabPage(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2ItemPropertyEditor_CreateDefaultTabs_AvailableProperties"), panelAvailableProperties);
            m_cUpperRightLeaf.TabPages.Add(m_cAvailablePropertiesPage);

            m_cPropertiesPage = new TabPage(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2ItemPropertyEditor_CreateDefaultTabs_SelectedProperty"), propertyGrid);
            m_cLowerRightLeaf.TabPages.Add(m_cPropertiesPage);

            tabbedGroups1.ActiveLeaf = m_cLeftLeaf;
        }
        /// <summary>
        /// Pages and leaves created by CreateDefaultTabs; all are null until Load runs.
        /// </summary>
        private TabPage m_cCurrentPropertiesPage = null;
        private TabPage m_cAvailablePropertiesPage = null;
        private TabPage m_cPropertiesPage = null;
        private TabGroupLeaf m_cLeftLeaf = null;
        private TabGroupLeaf m_cUpperRightLeaf = null;
        private TabGroupLeaf m_cLowerRightLeaf = null;

        /// <summary>
        /// Only the Removed event is watched. The Add button changes the collection without any
        /// handler being needed here.
        /// </summary>
        private void AddPropertyEventHandlers()
        {
            if (Properties!=null)
            {
                Properties.Removed +=new OEICollectionWithEvents.ChangeHandler(this.HandlePropertyRemoved);
            }
        }

        private void RemovePropertyEventHandlers()
        {
            if (Properties!=null)
            {
                // Removal works with a new delegate instance because delegates compare equal by
                // target and method.
                Properties.Removed -=new OEICollectionWithEvents.ChangeHandler(this.HandlePropertyRemoved);
            }
        }

        private void NWN2ItemPropertyEditor_Load(object sender, System.EventArgs e)
        {
            m_bLoaded = true;
            // Skipped in design mode so the designer does not build the tab layout or look up
            // localized strings.
            if (!CommonUtils.DesignMode)
            {
                CreateDefaultTabs();
            }
        }

        /// <summary>
        /// Cancels every close request, so none of the three panes can be closed by the user.
        /// </summary>
        private void tabbedGroups1_PageCloseRequest(TabbedGroups tg, TGCloseRequestEventArgs e)
        {
            e.Cancel = true;
        }

        private void itemPropertiesPanel_SelectionChanged(object sender, System.EventArgs e)
        {
            // With several rows selected, the grid shows only the first. With none selected, the
            // grid keeps its last object and only the remove button changes.
            NWN2ItemPropertyCollection cSelectedProperties = itemPropertiesPanel.SelectedProperties;

            if (cSelectedProperties.Count > 0)
            {
                propertyGrid.SelectedObject = cSelectedProperties[0];
            }

            buttonRemoveProperty.Enabled = (cSelectedProperties.Count>0);
        }

        private void itemAvailablePropertiesPalette_SelectionChanged(object sender, System.EventArgs e)
        {
            buttonAddProperty.Enabled = (itemAvailablePropertiesPalette.SelectedProperties.Count>0);
        }

        private void propertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            // After a grid edit, the panel is asked to redraw the edited property. The `as` cast
            // yields null if the grid holds anything other than an NWN2ItemPropertyInfo.
            itemPropertiesPanel.RefreshProperty(propertyGrid.SelectedObject as NWN2ItemPropertyInfo);
        }

        private void buttonAddProperty_Click(object sender, System.EventArgs e)
        {
            // Each selected palette entry is serialization-cloned, so added properties never share
            // an object with the palette's templates. Adding the same entry twice gives two
            // separate properties. Selecting a parent node and one of its subtype nodes adds two
            // entries.
            foreach (NWN2ItemPropertyInfo cProperty in itemAvailablePropertiesPalette.SelectedProperties)
            {
                Properties.Add(CommonUtils.SerializationClone(cProperty) as NWN2ItemPropertyInfo);
            }
        }

        private void buttonRemoveProperty_Click(object sender, System.EventArgs e)
        {
            // Button2, which is No, is the default, so pressing Enter cancels the removal.
            if(System.Windows.Forms.MessageBox.Show(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2ItemPropertyEditor_buttonRemoveProperty_Click_MessageBox"), OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.No)
            {
                return;
            }

            // The selection is copied into a list this method owns before anything is removed. The
            // loop below therefore iterates a fixed snapshot while Properties changes.
            ArrayList selectedProperties = new ArrayList();

            foreach (NWN2ItemPropertyInfo cProperty in itemPropertiesPanel.SelectedProperties)
            {
                selectedProperties.Add(cProperty);
            }

            foreach (NWN2ItemPropertyInfo cProperty in selectedProperties)
            {
                Properties.Remove(cProperty);
            }

            // The button stays disabled until itemPropertiesPanel_SelectionChanged next reports a
            // non-empty selection.
            buttonRemoveProperty.Enabled = false;
            
        }

        private void itemPropertiesPanel_TreeDoubleClick(object sender, System.EventArgs e)
        {
            // Double-click takes the same path as the button, so the confirmation is still shown.
            buttonRemoveProperty_Click(sender, e);
        }

        private void itemPropertiesPanel_TreeKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Only the Delete key removes; every other key is ignored here.
            if (e.KeyCode == Keys.Delete)
            {
                buttonRemoveProperty_Click(sender, e);
            }
        }

        private void itemAvailablePropertiesPalette_TreeDoubleClick(object sender, System.EventArgs e)
        {
            // Double-clicking in the palette adds every selected entry, exactly as the Add button
            // does.
            buttonAddProperty_Click(sender, e);
        }

        private void HandlePropertyRemoved(DaltaVex.Utils.OEICollectionWithEvents cList, int iIndex, object oValue)
        {
            // Compared by reference, so only the exact object shown in the grid is cleared.
            // Equal-looking copies elsewhere in the list are left alone.
            if (propertyGrid.SelectedObject == oValue)
            {
                propertyGrid.SelectedObject = null;
            }
        }

    }

    /// <summary>
    /// The tree holds one top-level node for each "itempropdef" row with a non-empty Name, plus
    /// child nodes for that row's subtype table. Each node's Tag is a fresh NWN2ItemPropertyInfo.
    /// Of the clipboard operations, only copying is supported, through Copy and by dragging.
    /// </summary>
    public class NWN2ItemPropertyPalette : System.Windows.Forms.UserControl, DaltaVex.UI.IClipboardSupport
    {
        private GlacialComponents.Controls.GlacialTreeList.GlacialTreeList listView1;        
        private System.Windows.Forms.TextBox textFilter;
        private Label label1;
        private System.ComponentModel.IContainer components = null;
        private bool m_bLoaded = false;
        /// <summary>
        /// Default reference into the "baseitems" table using the "PropColumn" column. The editor
        /// replaces it before switching filtering on.
        /// </summary>
        private TwoDAReference m_cBaseItemType = new TwoDAReference("baseitems","PropColumn",false);

        public event System.EventHandler SelectionChanged;
        public event System.EventHandler TreeDoubleClick;

        public bool CanCopy
        {
            get
            {
                return (listView1.SelectedNodes.Count>0);
            }
        }
        public bool CanCut
        {
            get
            {
                return false;
            }
        }
        public bool CanPaste
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Before Load, only the flag is stored; the Load handler then builds the list with
        /// whatever value is set by that time.
        /// </summary>
        public bool RestrictPropertiesByBaseItemType
        {
            get
            {
                return m_bRestrictPropertiesByBaseItemType;
            }
            set
            {
                m_bRestrictPropertiesByBaseItemType = value;
                if (m_bLoaded)
                {
                    RefreshProperties();
                }
            }
        }
        private bool m_bRestrictPropertiesByBaseItemType = false;


        public TwoDAReference BaseItemType
        {
            get
            {
                return m_cBaseItemType;
            }
            set
            {
                // A refresh is needed only while restricting, since the type is ignored otherwise.
                m_cBaseItemType = value;
                if (m_bLoaded && RestrictPropertiesByBaseItemType)
                {
                    RefreshProperties();
                }
            }
        }

        public NWN2ItemPropertyCollection SelectedProperties
        {
            get
            {
                // Builds a new collection from the node Tags on every call, reflecting the
                // selection at that moment.
                NWN2ItemPropertyCollection cProperties = new NWN2ItemPropertyCollection();
                foreach (GTLTreeNode node in listView1.SelectedNodes)
                {
                    cProperties.Add(node.Tag as NWN2ItemPropertyInfo);
                }
                return cProperties;
            }
        }

        public NWN2ItemPropertyPalette()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2ItemPropertyPalette));
            GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn1 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
            this.listView1 = new GlacialComponents.Controls.GlacialTreeList.GlacialTreeList();
            this.textFilter = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // listView1
            // 
            resources.ApplyResources(this.listView1, "listView1");
            gtlColumn1.ImageIndex = -1;
            gtlColumn1.Name = "Name";
            gtlColumn1.SortDirection = GlacialComponents.Controls.GTLCommon.GSortDirectionTypes.NoSort;
            gtlColumn1.SortType = GlacialComponents.Controls.GTLCommon.SortTypes.AlphaNumeric;
            resources.ApplyResources(gtlColumn1, "gtlColumn2");
            gtlColumn1.Width = 243;
            this.listView1.Columns.AddRange(new GlacialComponents.Controls.GlacialTreeList.GTLColumn[] {
            gtlColumn1});
            this.listView1.HotTrackingColor = System.Drawing.SystemColors.HotTrack;
            this.listView1.Name = "listView1";
            this.listView1.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.listView1.SelectionColor = System.Drawing.SystemColors.Highlight;
            this.listView1.SnapLastColumn = true;
            this.listView1.UnfocusedSelectionColor = System.Drawing.SystemColors.Highlight;
            this.listView1.NodeDrag += new GlacialComponents.Controls.GlacialTreeList.GTLEventHandler(this.listView1_NodeDrag);
            this.listView1.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.listView1_SelectedIndexChanged);
            this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
            // 
            // textFilter
            // 
            resources.ApplyResources(this.textFilter, "textFilter");
            this.textFilter.Name = "textFilter";
            this.textFilter.Leave += new System.EventHandler(this.OnLeaveFilter);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // NWN2ItemPropertyPalette
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textFilter);
            this.Controls.Add(this.listView1);
            this.Name = "NWN2ItemPropertyPalette";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.NWN2ItemPropertyPalette_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Always returns true, even with nothing selected, in which case the collection is empty.
        /// The format name comes from the collection type's registered clipboard format.
        /// </summary>
        private bool CreateSelectionCollection(out OEICollectionWithEvents cCollection, out string sFormatName)
        {
            NWN2ItemPropertyCollection cPropertyCollection = new NWN2ItemPropertyCollection();
            sFormatName = NWN2ItemPropertyCollection.ClipboardFormat.Name;

            foreach (GTLTreeNode node in listView1.SelectedNodes)
            {
                cPropertyCollection.Add(node.Tag as NWN2ItemPropertyInfo);
            }

            cCollection = cPropertyCollection;
            return true;
        }

        public void Copy()
        {
            DataObject cData = new DataObject();

            OEICollectionWithEvents cCollection = null;
            string sFormat = string.Empty;

            if (CreateSelectionCollection(out cCollection, out sFormat))
            {
                // autoConvert is true on SetData. Passing true to SetDataObject keeps the data on
                // the clipboard after the application exits.
                cData.SetData(sFormat, true, cCollection);
                Clipboard.SetDataObject(cData, true);
            }
        }

        /// <summary>
        /// Empty, matching CanCut, which always returns false.
        /// </summary>
        public void Cut()
        {
        }

        /// <summary>
        /// Empty, matching CanPaste, which always returns false.
        /// </summary>
        public void Paste()
        {

        }

        private void NWN2ItemPropertyPalette_Load(object sender, System.EventArgs e)
        {
            m_bLoaded = true;
            if (!CommonUtils.DesignMode)
            {
                // The first build happens here; the property setters rebuild only after this has
                // set m_bLoaded.
                RefreshProperties();
            }
        }

        /// <summary>
        /// Clears and rebuilds the whole tree. Row i is kept when restriction is off, or
        /// BaseItemType is null, or IsItemPropertyAllowed(i, BaseItemType.Row) returns true. For
        /// example, with restriction on and BaseItemType null, every row is listed. The tree is
        /// then collapsed and sorted. EndUpdate sits in finally so painting resumes even if a 2DA
        /// lookup throws.
        /// </summary>
        private void RefreshProperties()
        {
            try
            {
                listView1.BeginUpdate();
                listView1.Nodes.Clear();

                TwoDAFile cItemPropTdaFile = TwoDAManager.Instance.Get("itempropdef");

                for (int i = 0; i < cItemPropTdaFile.RowCount; i++)
                {
                    if (!RestrictPropertiesByBaseItemType || BaseItemType == null || NWN2TemplateUtils.IsItemPropertyAllowed(i, BaseItemType.Row))
                    {
                        CreateNodeForItemProperty(i);    
                    }                    
                }

                listView1.CollapseAll();
                // Sort the main node collection.
                listView1.Columns[0].Sort(listView1.Nodes);
            }
            finally
            {
                listView1.EndUpdate();
            }
        }

        /// <summary>
        /// Returns null and adds nothing when the row's Name is empty. Otherwise it adds a
        /// top-level node and, if SubTypeResRef names a table, one child for each subtype row. A
        /// subtype row gets a child only if its Name is non-empty and its REMOVED value, where that
        /// column exists, parses to 0. Text that does not parse as an integer leaves nRemoved at 0,
        /// so the row is kept. For example, a REMOVED value of "1" skips the row.
        /// </summary>
        private GTLTreeNode CreateNodeForItemProperty(int iProperty)
        {
            GTLTreeNode cNode = null;

            TwoDAFile cItemPropTdaFile = TwoDAManager.Instance.Get("itempropdef");
            TwoDAColumn cNameColumn = cItemPropTdaFile["Name"];
            string sSubTypeResRef = cItemPropTdaFile["SubTypeResRef"][iProperty];            

            if (cNameColumn[iProperty] != string.Empty)
            {
                cNode = new GTLTreeNode();
                listView1.Nodes.Add(cNode);
                // The sub-items must exist before "Name" can be set. If that lookup fails, the
                // catch leaves the node with no text instead of aborting the build.
                CommonUtils.CreateSubItemsForTreeItem(cNode, listView1);

                try
                {
                    cNode.SubItems["Name"].Text = cNameColumn[iProperty];
                }
                catch (System.Exception)
                {
                }

                // The parent's Tag uses subtype row 0. For a property with a subtype table, adding
                // the parent node therefore gives the same property as adding its first subtype
                // child.
                cNode.Tag = CreateItemPropertyInfo(iProperty, 0);

                if (sSubTypeResRef != string.Empty)
                {
                    // The subtype table is loaded by the resource name stored in the property row.
                    TwoDAFile cSubtypeTdaFile = TwoDAManager.Instance.Get(sSubTypeResRef);

                    TwoDAColumn cSubNameColumn = cSubtypeTdaFile["Name"];
                    TwoDAColumn cRemovedColumn = cSubtypeTdaFile["REMOVED"];

                    for (int j = 0; j < cSubtypeTdaFile.RowCount; j++)
                    {
                        if (cSubNameColumn[j] != string.Empty)
                        {
                            // skip the removed items
                            if (cRemovedColumn != null)
                            {
                                int nRemoved = 0;
                                int.TryParse(cRemovedColumn[j], System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo, out nRemoved);
                                if (nRemoved != 0)
                                {
                                    continue;
                                }
                            }


                            GTLTreeNode cSubNode = new GTLTreeNode();
                            cNode.Nodes.Add(cSubNode);
                            // The Tag is set before the sub-items are created, so the child
                            // carries its property even if setting the text fails.
                            cSubNode.Tag = CreateItemPropertyInfo(iProperty, j);
                                
                            CommonUtils.CreateSubItemsForTreeItem(cSubNode, listView1);

                            if (cSubNameColumn[j] != string.Empty)
                            {
                                try
                                {
                                    cSubNode.SubItems["Name"].Text = cSubNameColumn[j];
                                }
                                catch (System.Exception)
                                {
                                }
                            }
                        }
                    }
                }
            }

            return cNode;
        }

        /// <summary>
        /// PropertyName.Row always receives the property row. Subtype.Row is set only when the row
        /// names a subtype table; otherwise it keeps whatever value a new NWN2ItemPropertyInfo
        /// starts with.
        /// </summary>
        private NWN2ItemPropertyInfo CreateItemPropertyInfo(int iPropertyRow, int iSubTypeRow)
        {
            TwoDAFile cItemPropTdaFile = TwoDAManager.Instance.Get("itempropdef");
            TwoDAColumn cSubtypeTDAColumn = cItemPropTdaFile["SubTypeResRef"];

            NWN2ItemPropertyInfo cProperty = new NWN2ItemPropertyInfo();
            cProperty.PropertyName.Row = iPropertyRow;

            if (cSubtypeTDAColumn[iPropertyRow]!=string.Empty)
            {
                cProperty.Subtype.Row = iSubTypeRow;
            }
            return cProperty;
        }

        private void listView1_NodeDrag(object o, GlacialComponents.Controls.GlacialTreeList.GTLEventArgs args)
        {
            // Builds the same collection Copy uses and starts a copy-only drag. The collection
            // itself is the drag data, and the format name is left unused.
            if (CanCopy)
            {
                DaltaVex.Utils.OEICollectionWithEvents cCollection = null;
                string sFormatName = null;
                CreateSelectionCollection(out cCollection, out sFormatName);
                listView1.DoDragDrop(cCollection, DragDropEffects.Copy);
            }
        }

        private void listView1_SelectedIndexChanged(object o, GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventArgs e)
        {   
            if(SelectionChanged != null)
            {
                // Re-raised with this control as sender, so subscribers see the palette rather
                // than the inner tree.
                SelectionChanged(this, e);
            }
        }

        private void listView1_DoubleClick(object sender, System.EventArgs e)
        {
            if(TreeDoubleClick != null)
            {
                // Re-raised with the palette as sender; the editor uses it to add the selected
                // entries.
                TreeDoubleClick(this, e);
            }
        }

        private void OnLeaveFilter(object sender, System.EventArgs e)
        {
            // The filter is applied only when the text box loses focus, not on each keystroke, and
            // it acts on column 0.
            listView1.ApplyFilter(textFilter.Text, 0);
        }
    }

    /// <summary>
    /// Lists *.mod files under the resource base directory's Modules folder in the "Files" group.
    /// Its subfolders that contain module.ifo are listed in the "Directories" group.
    /// </summary>
    public class NWN2ModuleListControl : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.ColumnHeader NameColumn;
        private bool m_bLoaded = false;
        /// <summary>
        /// Set by RefreshModuleList, so Load does not rebuild a list the caller already filled.
        /// </summary>
        private bool m_bModuleListCreated = false;

        public NWN2ModuleListControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        private void NWN2ModuleListControl_Load(object sender, System.EventArgs e)
        {
            m_bLoaded = true;
            if (!CommonUtils.DesignMode && !m_bModuleListCreated)
            {
                RefreshModuleList();
            }
        }

        /// <summary>
        /// Files are listed by file name only, while directories are listed by the full path
        /// GetDirectories returns. Neither scan recurses below Modules. A missing Modules folder
        /// makes GetFiles throw. In that case m_bModuleListCreated stays false, and a later Load
        /// tries again. EndUpdate runs either way.
        /// </summary>
        public void RefreshModuleList()
        {
            try
            {
                listView.BeginUpdate();
                listView.Items.Clear();
            
                foreach (string sFileName in System.IO.Directory.GetFiles(System.IO.Path.Combine(DaltaVex.IO.ResourceManager.Instance.BaseDirectory, "Modules"), "*.mod"))
                {
                    ListViewItem item = new ListViewItem(System.IO.Path.GetFileName(sFileName), listView.Groups["Files"]);
                    listView.Items.Add(item);
                }

                string[] cDirectories = System.IO.Directory.GetDirectories(System.IO.Path.Combine(DaltaVex.IO.ResourceManager.Instance.BaseDirectory, "Modules"));

                foreach (string sDirName in cDirectories)
                {
                    if (System.IO.File.Exists(System.IO.Path.Combine(sDirName, "module.ifo")))
                    {
                        // A subfolder is listed only if it contains a module.ifo file.
                        ListViewItem item = new ListViewItem(sDirName, listView.Groups["Directories"]);
                        listView.Items.Add(item);
                    }
                }
                m_bModuleListCreated = true;
            }
            finally
            {
                listView.EndUpdate();
            }
        }

        /// <summary>
        /// Fills two parallel lists in which index i of each describes the same selected item. Any
        /// item outside the "Files" group is reported as Directory. For example, selecting one .mod
        /// file and one folder gives the names ["x.mod", full folder path] and the locations [File,
        /// Directory].
        /// </summary>
        public void GetSelectedModules(out System.Collections.Generic.List<string> cNames, out System.Collections.Generic.List<IxvaBex.NWN2.IO.ModuleLocationType> cLocations)
        {
            cNames = new System.Collections.Generic.List<string>();
            cLocations = new System.Collections.Generic.List<IxvaBex.NWN2.IO.ModuleLocationType>();

            foreach (ListViewItem cItem in listView.SelectedItems)
            {
                // This is the text shown for the item: a bare file name for files and a full path
                // for directories.
                cNames.Add(cItem.SubItems[0].Text);
                if (cItem.Group == listView.Groups["Files"])
                {
                    cLocations.Add(IxvaBex.NWN2.IO.ModuleLocationType.File);
                }
                else
                {
                    cLocations.Add(IxvaBex.NWN2.IO.ModuleLocationType.Directory);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2ModuleListControl));
            this.listView = new System.Windows.Forms.ListView();
            this.NameColumn = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.NameColumn});
            resources.ApplyResources(this.listView, "listView");
            this.listView.FullRowSelect = true;
            this.listView.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            ((System.Windows.Forms.ListViewGroup)(resources.GetObject("listView.Groups"))),
            ((System.Windows.Forms.ListViewGroup)(resources.GetObject("listView.Groups1")))});
            this.listView.HideSelection = false;
            this.listView.Name = "listView";
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            // 
            // NameColumn
            // 
            resources.ApplyResources(this.NameColumn, "NameColumn");
            // 
            // NWN2ModuleListControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listView);
            this.Name = "NWN2ModuleListControl";
            this.Load += new System.EventHandler(this.NWN2ModuleListControl_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
