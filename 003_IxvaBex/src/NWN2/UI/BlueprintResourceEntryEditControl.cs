/*
 * Lists blueprints of one object type in a two-column tree list (Name, Resref), drawn from any mix
 * of global, module and campaign sources, so the user can pick a resource. PopulateControl
 * rebuilds the list at Load, and again whenever ObjectType or a Show flag changes after Load.
 * Resource holds the first selected node's resource and ResourceCollection holds those of all
 * selected nodes. Three handlers fill them: a selection change raises SelectionChanged, a
 * double-click raises ResourceSelected, and Enter updates both without raising anything. A
 * placeholder row with no blueprint lets the user choose null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GlacialComponents.Controls.GlacialTreeList;
using GlacialComponents.Controls.GTLCommon;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Templates;
using DaltaVex.IO;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.UI
{
    public class BlueprintResourceEntryEditControl : UserControl
    {
        /// <summary>
        /// A public delegate field rather than an event. Only the double-click handler raises it.
        /// </summary>
        public EventHandler ResourceSelected;
        public event EventHandler SelectionChanged;
        private IContainer components;

        /// <summary>
        /// Defaults to creature blueprints, with all three sources shown.
        /// </summary>
        private NWN2ObjectType m_cType = NWN2ObjectType.Creature;
        private bool m_bLoaded;
        private IResourceEntry m_cSelectedEntry;
        private ResourceEntryCollection m_cSelectedEntries = new ResourceEntryCollection();
        private GlacialTreeList glacialTreeList1;
        private bool m_bGlobalBlueprints = true;
        private bool m_bCampaignBlueprints = true;
        private bool m_bModuleBlueprints = true;

        public NWN2ObjectType ObjectType
        {
            get
            {
                return this.m_cType;
            }
            set
            {
                this.m_cType = value;
                // The non-short-circuit & evaluates both operands. The list is rebuilt only when
                // loaded and not in design mode.
                if (!(this.m_bLoaded & !CommonUtils.DesignMode))
                    return;
                this.PopulateControl();
            }
        }

        [Browsable(false)]
        public IResourceEntry Resource
        {
            get
            {
                return this.m_cSelectedEntry;
            }
            set
            {
                // Only stores the value. It affects which row is highlighted only if set before
                // the next PopulateControl, for example before Load.
                this.m_cSelectedEntry = value;
            }
        }

        [Browsable(false)]
        public ResourceEntryCollection ResourceCollection
        {
            get
            {
                return this.m_cSelectedEntries;
            }
            set
            {
                // Replaces the collection object. Later selections clear and fill whichever
                // collection is held at that time.
                this.m_cSelectedEntries = value;
            }
        }

        [Browsable(false)]
        public bool ShowGlobalBlueprints
        {
            get
            {
                return this.m_bGlobalBlueprints;
            }
            set
            {
                this.m_bGlobalBlueprints = value;
                if (!(this.m_bLoaded & !CommonUtils.DesignMode))
                    return;
                this.PopulateControl();
            }
        }

        [Browsable(false)]
        public bool ShowModuleBlueprints
        {
            get
            {
                return this.m_bModuleBlueprints;
            }
            set
            {
                this.m_bModuleBlueprints = value;
                if (!(this.m_bLoaded & !CommonUtils.DesignMode))
                    return;
                this.PopulateControl();
            }
        }

        [Browsable(false)]
        public bool ShowCampaignBlueprints
        {
            get
            {
                return this.m_bCampaignBlueprints;
            }
            set
            {
                this.m_bCampaignBlueprints = value;
                if (!(this.m_bLoaded & !CommonUtils.DesignMode))
                    return;
                this.PopulateControl();
            }
        }

        [Browsable(true)]
        public bool MultiSelect
        {
            get
            {
                return this.glacialTreeList1.MultiSelect;
            }
            set
            {
                // Passed straight to the tree list. It must be true for ResourceCollection to
                // gather more than one entry.
                this.glacialTreeList1.MultiSelect = value;
            }
        }

        public BlueprintResourceEntryEditControl()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The column names "Name" and "Resref" set here are the keys that PopulateControl uses to
        /// index subitems and to sort.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = (IContainer)new Container();
            GTLColumn gtlColumn1 = new GTLColumn();
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(BlueprintResourceEntryEditControl));
            GTLColumn gtlColumn2 = new GTLColumn();
            this.glacialTreeList1 = new GlacialTreeList();
            this.SuspendLayout();
            gtlColumn1.ImageIndex = -1;
            gtlColumn1.Name = "Name";
            gtlColumn1.SortDirection = GSortDirectionTypes.NoSort;
            componentResourceManager.ApplyResources((object)gtlColumn1, "gtlColumn1");
            gtlColumn1.Width = 200;
            gtlColumn2.ImageIndex = -1;
            gtlColumn2.Name = "Resref";
            componentResourceManager.ApplyResources((object)gtlColumn2, "gtlColumn2");
            this.glacialTreeList1.Columns.AddRange(new GTLColumn[2]
      {
        gtlColumn1,
        gtlColumn2
      });
            componentResourceManager.ApplyResources((object)this.glacialTreeList1, "glacialTreeList1");
            this.glacialTreeList1.HotTrackingColor = SystemColors.HotTrack;
            this.glacialTreeList1.Name = "glacialTreeList1";
            this.glacialTreeList1.SelectedTextColor = SystemColors.HighlightText;
            this.glacialTreeList1.SelectionColor = SystemColors.Highlight;
            this.glacialTreeList1.UnfocusedSelectionColor = SystemColors.Highlight;
            this.glacialTreeList1.KeyDown += new KeyEventHandler(this.glacialTreeList1_KeyDown);
            this.glacialTreeList1.SelectedIndexChanged += new GTSelectionChangedEventHandler(this.glacialTreeList1_AfterSelect);
            this.glacialTreeList1.DoubleClick += new EventHandler(this.glacialTreeList1_DoubleClick);
            this.Controls.Add((Control)this.glacialTreeList1);
            this.Name = "BlueprintResourceEntryEditControl";
            componentResourceManager.ApplyResources((object)this, "$this");
            this.Load += new EventHandler(this.BlueprintResourceEntryEditControl_Load);
            this.ResumeLayout(false);
        }

        private void PopulateControl()
        {
            this.glacialTreeList1.BeginUpdate();
            this.glacialTreeList1.Nodes.Clear();
            // Placeholder row with localized text and no Tag. Choosing it sets Resource to null.
            GTLTreeNode gtlTreeNode1 = new GTLTreeNode();
            this.glacialTreeList1.Nodes.Add(gtlTreeNode1);
            // Each node gets one empty subitem per column before the subitems are addressed by
            // column name.
            gtlTreeNode1.SubItems.Add(string.Empty);
            gtlTreeNode1.SubItems.Add(string.Empty);
            gtlTreeNode1.SubItems["Name"].Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_BlueprintResourceEditControl_PopulateControl_Text");
            foreach (INWN2Blueprint blueprint in NWN2GlobalBlueprintManager.GetBlueprintsOfType(this.m_cType, this.m_bGlobalBlueprints, this.m_bModuleBlueprints, this.m_bCampaignBlueprints))
            {
                GTLTreeNode gtlTreeNode2 = new GTLTreeNode();
                this.glacialTreeList1.Nodes.Add(gtlTreeNode2);
                gtlTreeNode2.SubItems.Add(string.Empty);
                gtlTreeNode2.SubItems.Add(string.Empty);
                // Every blueprint is expected to also be an INWN2Object, because its localized
                // name is read without a null check.
                INWN2Object inwN2Object = blueprint as INWN2Object;
                gtlTreeNode2.SubItems["Name"].Text = inwN2Object.LocalizedName[BWLanguages.CurrentLanguage];
                gtlTreeNode2.SubItems["Resref"].Text = blueprint.Resource.ResRef.Value;
                gtlTreeNode2.Tag = (object)blueprint;
                // Resources are compared by reference. The row holding the current Resource is
                // selected and focused, and a null Resource never matches.
                if (blueprint.Resource == this.m_cSelectedEntry && blueprint.Resource != null)
                {
                    gtlTreeNode2.Selected = true;
                    this.glacialTreeList1.FocusedNode = gtlTreeNode2;
                }
            }
            // Sorts all rows by Name, including the placeholder, so the placeholder is not kept in
            // first place.
            this.glacialTreeList1.Columns["Name"].Sort(this.glacialTreeList1.Nodes);
            this.glacialTreeList1.CollapseAll();
            this.glacialTreeList1.EndUpdate();
        }

        private void BlueprintResourceEntryEditControl_Load(object sender, EventArgs e)
        {
            // Set before the design-mode check, so later property changes can also trigger a
            // rebuild.
            this.m_bLoaded = true;
            if (CommonUtils.DesignMode)
                return;
            this.PopulateControl();
        }

        private void glacialTreeList1_DoubleClick(object sender, EventArgs e)
        {
            if (CommonUtils.DesignMode || this.glacialTreeList1.SelectedNodes.Count == 0)
                return;
            // The collection is cleared and refilled from the current selection: the first node
            // sets Resource, and the remaining nodes are appended.
            this.m_cSelectedEntries.Clear();
            INWN2Blueprint tag = (this.glacialTreeList1.SelectedNodes[0] as GTLTreeNode).Tag as INWN2Blueprint;
            if (tag != null)
            {
                this.m_cSelectedEntry = tag.Resource;
                this.m_cSelectedEntries.Add(this.m_cSelectedEntry);
            }
            else
                this.m_cSelectedEntry = (IResourceEntry)null;
            // Later nodes without a blueprint Tag, such as the placeholder, are skipped, and a
            // null first Resource is never added. ResourceSelected is raised even when Resource
            // ends up null.
            if (this.glacialTreeList1.SelectedNodes.Count > 1)
            {
                for (int index = 1; index < this.glacialTreeList1.SelectedNodes.Count; ++index)
                {
                    INWN2Blueprint nwN2Blueprint = (this.glacialTreeList1.SelectedNodes[index] as GTLTreeNode).Tag as INWN2Blueprint;
                    if (nwN2Blueprint != null)
                        this.m_cSelectedEntries.Add(nwN2Blueprint.Resource);
                }
            }
            if (this.ResourceSelected == null)
                return;
            this.ResourceSelected((object)this, EventArgs.Empty);
        }

        private void glacialTreeList1_KeyDown(object sender, KeyEventArgs e)
        {
            if (CommonUtils.DesignMode || e.KeyCode != Keys.Return)
                return;
            // Enter is marked handled even when nothing is selected. Unlike double-click, this
            // path raises no event.
            e.Handled = true;
            if (this.glacialTreeList1.SelectedNodes.Count == 0)
                return;
            this.m_cSelectedEntries.Clear();
            INWN2Blueprint tag = (this.glacialTreeList1.SelectedNodes[0] as GTLTreeNode).Tag as INWN2Blueprint;
            if (tag != null)
            {
                this.m_cSelectedEntry = tag.Resource;
                this.m_cSelectedEntries.Add(this.m_cSelectedEntry);
            }
            else
                this.m_cSelectedEntry = (IResourceEntry)null;
            if (this.glacialTreeList1.SelectedNodes.Count <= 1)
                return;
            for (int index = 1; index < this.glacialTreeList1.SelectedNodes.Count; ++index)
            {
                INWN2Blueprint nwN2Blueprint = (this.glacialTreeList1.SelectedNodes[index] as GTLTreeNode).Tag as INWN2Blueprint;
                if (nwN2Blueprint != null)
                    this.m_cSelectedEntries.Add(nwN2Blueprint.Resource);
            }
        }

        private void glacialTreeList1_AfterSelect(object source, GTSelectionChangedEventArgs args)
        {
            // An empty selection leaves the previous Resource and ResourceCollection unchanged.
            if (this.glacialTreeList1.SelectedNodes.Count == 0)
                return;
            // Follows the same steps as the double-click handler but raises SelectionChanged, so
            // Resource tracks every click, not only confirmed picks.
            this.m_cSelectedEntries.Clear();
            INWN2Blueprint tag = (this.glacialTreeList1.SelectedNodes[0] as GTLTreeNode).Tag as INWN2Blueprint;
            if (tag != null)
            {
                this.m_cSelectedEntry = tag.Resource;
                this.m_cSelectedEntries.Add(this.m_cSelectedEntry);
            }
            else
                this.m_cSelectedEntry = (IResourceEntry)null;
            if (this.glacialTreeList1.SelectedNodes.Count > 1)
            {
                for (int index = 1; index < this.glacialTreeList1.SelectedNodes.Count; ++index)
                {
                    INWN2Blueprint nwN2Blueprint = (this.glacialTreeList1.SelectedNodes[index] as GTLTreeNode).Tag as INWN2Blueprint;
                    if (nwN2Blueprint != null)
                        this.m_cSelectedEntries.Add(nwN2Blueprint.Resource);
                }
            }
            if (this.SelectionChanged == null)
                return;
            this.SelectionChanged((object)this, EventArgs.Empty);
        }
    }
}
