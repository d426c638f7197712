/*
 * Lists every valid spell from the rules as an available special ability, shows the abilities the
 * single selected creature template already has along with a use count for each, and writes edits
 * back into the template's SpecialAbilities list. The Load handler builds m_lSpellList once,
 * sorted, and then calls UpdateForSelection. That method rebuilds the known-abilities tree from
 * the template and refreshes the available list from the same m_lSpellList. Add, remove, count and
 * property edits each call ApplyChangesToTemplate, which rebuilds the template's list from the
 * tree nodes. m_cTemplate, m_lSpellList, m_bDirty and m_bLoaded are shared by all these paths, and
 * no refresh runs until Load has set m_bLoaded.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using DaltaVex.IO;
using DaltaVex.IO.TwoDA;
using DaltaVex.UI;
using DaltaVex.Utils;

using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Rules;
using IxvaBex.NWN2.Views;

using TD.SandBar;
using GlacialComponents.Controls.GlacialTreeList;

using RM = OEILocalization.RMManager;
#endregion

namespace IxvaBex.NWN2.UI.PropertyTabs
{
    public class NWN2CreatureSpecialAbilitiesPage : UserControl, INWN2PropertyPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        #region INWN2PropertyPage Members

        /// <summary>
        /// Only stored and returned by the property; nothing else in this class reads it.
        /// </summary>
        private NWN2PropertyGrid pOwningGrid; 
        public NWN2PropertyGrid OwningPropertyGrid
        {
            get
            {
                return pOwningGrid;
            }

            set
            {
                pOwningGrid = value;
            }
        }

        private object[] m_oSelectedObjects;
        public object[] SelectedObjects
        {
            get
            {
                return m_oSelectedObjects;
            }

            // An empty (non-null) selection while a template is current writes the tree into that
            // template before it is dropped. The refresh waits for Load, because m_lSpellList is
            // empty until then.
            set
            {
                if (m_oSelectedObjects != null)
                {
                    m_oSelectedObjects.Equals(value);
                }

                if (value != null && value.Length == 0 && m_cTemplate != null)
                {
                    ApplyChangesToTemplate();
                }

                m_oSelectedObjects = value;
                if (m_bLoaded)
                    UpdateForSelection();
            }
        }

        /// <summary>
        /// Set by UpdateForSelection: true only when exactly one creature template is selected.
        /// </summary>
        private bool m_bIsTabVisible;
        public bool IsTabVisible
        {
            get
            {
                return m_bIsTabVisible;
            }

            set
            {
                m_bIsTabVisible = value;
            }
        }

        /// <summary>
        /// Backed by m_bDirty, so setting it false also stops PromptToSave from asking.
        /// </summary>
        public bool NeedsSaving
        {
            get
            {
                return m_bDirty;
            }

            set
            {
                m_bDirty = value;
            }
        }

        public void PageGotFocus()
        {
        }

        public void PageLostFocus()
        {
        }

        /// <summary>
        /// The list is cleared first because the Load handler appends to m_lSpellList; without
        /// this, every spell would appear twice. Rerunning Load also re-reads the rules and
        /// rebuilds both lists, so names are looked up again.
        /// </summary>
        public void StringRefsUpdated()
        {
            m_lSpellList.Clear();
            NWN2CreatureSpecialAbilitiesPage_Load(this, new EventArgs());
        }

        public void ShutdownGraphics()
        {
        }

        /// <summary>
        /// Set only by the Load handler; gates the refreshes from SelectedObjects and
        /// VisibleChanged.
        /// </summary>
        private bool m_bLoaded = false;

        #endregion

        private Panel panelSpecialAbilitiesTab;

        /// <summary>
        /// Buttons and the property grid are toggled first, then the embedded count editor of each
        /// known node. If the ColumnMemorized column is not found (index &lt; 0), only the buttons
        /// and grid change.
        /// </summary>
        private void SetEnabledState(bool bEnable)
        {
            this.buttonAdd.Enabled = bEnable;
            this.buttonRemove.Enabled = bEnable;
            buttonSetToPackage.Enabled = bEnable;

            this.propertyGridSpell.Enabled = bEnable;

            int colIndex = this.treeListKnownSpells.Columns.GetColumnIndex("ColumnMemorized");
            if (colIndex < 0)
            {
                return;
            }

            foreach (GTLTreeNode node in treeListKnownSpells.Nodes)
            {
                GTLSubItem item = node.SubItems[colIndex];
                if ((item != null) && (item.Control != null))
                {
                    item.Control.Enabled = bEnable;
                }
            }
        }

        /// <summary>
        /// Returns a template only when exactly one object is selected and it is a creature
        /// template. Multi-selection or any other type gives null, which hides and disables the
        /// page.
        /// </summary>
        private NWN2CreatureTemplate GetSelectedTemplate()
        {
            if (m_oSelectedObjects != null && m_oSelectedObjects.Length == 1)
            {
                return m_oSelectedObjects[0] as NWN2CreatureTemplate;
            }
            else
            {
                return null;
            }
        }

        private Label label2;
        private Label label1;
        private PropertyGrid propertyGridSpell;
        private Button buttonRemove;
        private Button buttonAdd;
        private ListView listViewAvailableSpells;
        private GlacialTreeList treeListKnownSpells;
        /// <summary>
        /// Reset to 0 on every refresh and passed to GetSpellLevel when building the available
        /// items.
        /// </summary>
        private byte m_nCurrentClass = 0;

        private CNWRules m_cRules;

        /// <summary>
        /// One entry per valid rules spell, sorted by CompareSA. Its order is the order of the
        /// available list and the order in which the template is queried.
        /// </summary>
        private List<SARules> m_lSpellList = new List<SARules>();

        private Button buttonSetToPackage;

        private NWN2CreatureTemplate m_cTemplate = null;
        /// <summary>
        /// Set by add and remove; cleared by ApplyChangesToTemplate and PromptToSave.
        /// </summary>
        private bool m_bDirty = false;
        private SandBarManager sandBarManager1;
        private ToolBarContainer leftSandBarDock;
        private ToolBarContainer rightSandBarDock;
        private ToolBarContainer bottomSandBarDock;
        private ToolBarContainer topSandBarDock;
        private TD.SandBar.ToolBar toolBarClasses;

        private bool m_bReadOnly = false;
        [Browsable(false)]
        public bool ReadOnly
        {
            get { return m_bReadOnly; }
            // Reapplies the enabled state at once; UpdateForSelection also reads m_bReadOnly when
            // a template is shown.
            set { m_bReadOnly = value; SetEnabledState(!m_bReadOnly); }
        }

        public NWN2CreatureSpecialAbilitiesPage()
        {
            //
            // Required for Win Form Designer support
            //
            this.InitializeComponent();
            treeListKnownSpells.MinimumItemHeight = 22;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hides the panel; UpdateForSelection shows it again only after a template has been found.
        /// </summary>
        private void ClearTabs()
        {
            this.toolBarClasses.Items.Clear();
            treeListKnownSpells.Nodes.Clear();
            panelSpecialAbilitiesTab.Visible = false;
        }

        /// <summary>
        /// Asks only when changes are pending and a template exists. Either answer clears the dirty
        /// flag, so the question is not repeated for the same changes.
        /// </summary>
        public void PromptToSave()
        {
            if ((m_bDirty == true) && (m_cTemplate != null))
            {
                if (MessageBox.Show(String.Format(RM.GetString(this.GetType(), "ES_NWN2CreatureSpecialAbilitiesPage_PromptToSave_MessageBox"), m_cTemplate.Name), RM.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    ApplyChangesToTemplate();
                }
                m_bDirty = false;
            }
        }

        /// <summary>
        /// Rebuilds the page from the template. For each m_lSpellList entry it asks the template,
        /// by row, whether it has that ability. Each hit becomes a tree node whose count comes from
        /// the out parameter. With no template, the page is hidden and disabled, and nothing else
        /// runs.
        /// </summary>
        private void UpdateForSelection()
        {
            m_cTemplate = GetSelectedTemplate();

            ClearTabs();

            if (m_cTemplate == null)
            {
                this.IsTabVisible = false;
                this.SetEnabledState(false);
                return;
            }
            this.IsTabVisible = true;
            this.SetEnabledState(!m_bReadOnly);

            m_nCurrentClass = 0;

            // The object returned by GetStatsCore is held for the whole rebuild and disposed at
            // the end of this block.
            using (m_cTemplate.GetStatsCore())
            {
                // The property grid is emptied only when the tree reports no selected nodes.
                if (treeListKnownSpells.SelectedNodes.Count == 0)
                {
                    this.propertyGridSpell.SelectedObjects = null;
                }

                NWN2SpecialAbilityInfo spellInfo = null;

                using (new DaltaVex.UI.OEIWaitCursor())
                {
                    panelSpecialAbilitiesTab.Visible = true;
                    m_cTemplate.ClearSpecialAbilityTags();

                    // Display names come from the Name column of the spells table, indexed by the
                    // same row as the rules spell, with tags stripped.
                    TwoDAFile spellsFile = TwoDAManager.Instance.Get("spells");
                    TwoDAColumn name = new TwoDAColumn("Name", spellsFile);

                    for (int i = 0; i < m_lSpellList.Count; ++i)
                    {
                        int nNumMemorized = 0;
                        spellInfo = m_cTemplate.GetHasSpecialAbility(m_lSpellList[i].Row, out nNumMemorized);

                        if (spellInfo != null)
                        {
                            AddKnownSpellToList(spellInfo, StripTags(name[m_lSpellList[i].Row]), nNumMemorized);
                        }
                    }
                }
                
                // Runs after the known list is built, still inside the GetStatsCore block.
                FillAvailableSpellsBox();
            }
        }

        /// <summary>
        /// Builds a fresh item for every m_lSpellList entry. If the current list already shows the
        /// same texts, those items are kept and only their tags are replaced. Otherwise the list is
        /// cleared and refilled. The early return for an empty spell list is inside the try, so
        /// EndUpdate still runs.
        /// </summary>
        void FillAvailableSpellsBox()
        {
            using (new OEIWaitCursor())
            {
                ListViewItem[] itemsForThisLevel;
                itemsForThisLevel = new ListViewItem[m_lSpellList.Count];

                for (int i = 0; i < itemsForThisLevel.Length; i++)
                {
                    itemsForThisLevel[i] = MakeAvailableSpellItem(m_lSpellList[i]);
                }

                if (KeepAvailableSpells(itemsForThisLevel))
                {
                    return;
                }

                try
                {
                    listViewAvailableSpells.BeginUpdate();
                    listViewAvailableSpells.Clear();

                    if (m_lSpellList.Count == 0)
                    {
                        return;
                    }

                    foreach (ListViewItem item in itemsForThisLevel)
                    {
                        listViewAvailableSpells.Items.Add(item);
                    }
                }
                finally
                {
                    listViewAvailableSpells.EndUpdate();
                }
            }
        }

        /// <summary>
        /// The KnownSA tag carries the rules row, a reference into the spells Name column and the
        /// spell level for m_nCurrentClass. The item text is the same name with tags stripped.
        /// </summary>
        private ListViewItem MakeAvailableSpellItem(SARules lSpell)
        {
            ListViewItem item = new ListViewItem();

            KnownSA spell = new KnownSA();
            spell.SpellID = lSpell.Row;
            spell.Spell = new TwoDAReference("spells", "Name", true, spell.SpellID);
            spell.SpellLevel = lSpell.Spell.GetSpellLevel(m_nCurrentClass);
            spell.SpellName = spell.Spell.ToString();

            item.Tag = spell;
            item.Text = StripTags(spell.Spell.ToString());

            return item;
        }

        /// <summary>
        /// Returns true only when both lists are non-empty, equal in length and equal in text at
        /// every index. For example, existing ["A","B"] against new ["A","C"] fails at index 1. On
        /// success the new tags are copied onto the kept items, and selection, focus and scroll
        /// position are reset as if the list had been refilled.
        /// </summary>
        private bool KeepAvailableSpells(ListViewItem[] items)
        {
            ListView.ListViewItemCollection spells = listViewAvailableSpells.Items;

            if (items.Length == 0 || spells.Count != items.Length)
            {
                return false;
            }

            ListViewItem[] itemCopy = new ListViewItem[spells.Count];
            spells.CopyTo(itemCopy, 0);

            for (int i = 0; i < items.Length; i++)
            {
                if (itemCopy[i].Text != items[i].Text)
                {
                    return false;
                }
            }

            for (int i = 0; i < items.Length; i++)
            {
                itemCopy[i].Tag = items[i].Tag;
            }

            listViewAvailableSpells.SelectedItems.Clear();

            if (listViewAvailableSpells.FocusedItem != null)
            {
                listViewAvailableSpells.FocusedItem.Focused = false;
            }

            listViewAvailableSpells.EnsureVisible(0);

            return true;
        }

        /// <summary>
        /// Each node has two subitems in column order. Subitem 0 holds the count in its Tag for the
        /// ColumnMemorized editor; subitem 1 holds the display text. Readied, Spontaneous and
        /// Unlimited are taken from the template's spell entry when there is one, and are also
        /// copied back into spellStruct. Otherwise they come from spellStruct.
        /// </summary>
        void AddKnownSpellToList(NWN2SpecialAbilityInfo spellStruct, string spellString, int memorizations)
        {
            GTLTreeNode newNode = new GTLTreeNode();
            newNode.SubItems.Add(new GTLSubItem());
            newNode.SubItems.Add(new GTLSubItem());

            NWN2SpellInfo template_spell = m_cTemplate.GetSpell(spellStruct.Spell.Row);

            KnownSA spell = new KnownSA();
            spell.Spell = spellStruct.Spell;
            spell.CasterLevel = spellStruct.CasterLevel;
            spell.SpellFlags = spellStruct.SpellFlags;
            spell.SpellID = spellStruct.Spell.Row;
            spell.SpellName = spellString;
            if (template_spell != null)
            {
                spell.Readied = spellStruct.Readied = template_spell.Readied;
                spell.Spontaneous = spellStruct.Spontaneous = template_spell.Spontaneous;
                spell.Unlimited = spellStruct.Unlimited = template_spell.Unlimited;
            }
            else
            {
                spell.Readied = spellStruct.Readied;
                spell.Spontaneous = spellStruct.Spontaneous;
                spell.Unlimited = spellStruct.Unlimited;
            }

            newNode.SubItems[1].Text = this.GetFullSpellName(spell);
            newNode.SubItems[0].Tag = memorizations;
            newNode.Tag = spell;

            treeListKnownSpells.Nodes.Add(newNode);
        }

        /// <summary>
        /// Compares against the display text in subitem 1. GetFullSpellName always puts "[caster
        /// level] " in front, so a plain spell name never matches.
        /// </summary>
        private bool IsKnownSpell(string sSpellName)
        {
            for (int i = 0; i < treeListKnownSpells.Nodes.Count; ++i)
            {
                if (treeListKnownSpells.Nodes[i].SubItems[1].Text == sSpellName)
                {
                    return true;
                }
            }

            return false;
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2CreatureSpecialAbilitiesPage));
            GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn1 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
            GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn2 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
            this.panelSpecialAbilitiesTab = new System.Windows.Forms.Panel();
            this.buttonSetToPackage = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.treeListKnownSpells = new GlacialComponents.Controls.GlacialTreeList.GlacialTreeList();
            this.label1 = new System.Windows.Forms.Label();
            this.propertyGridSpell = new System.Windows.Forms.PropertyGrid();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.listViewAvailableSpells = new System.Windows.Forms.ListView();
            this.sandBarManager1 = new TD.SandBar.SandBarManager();
            this.leftSandBarDock = new TD.SandBar.ToolBarContainer();
            this.rightSandBarDock = new TD.SandBar.ToolBarContainer();
            this.bottomSandBarDock = new TD.SandBar.ToolBarContainer();
            this.topSandBarDock = new TD.SandBar.ToolBarContainer();
            this.toolBarClasses = new TD.SandBar.ToolBar();
            this.panelSpecialAbilitiesTab.SuspendLayout();
            this.topSandBarDock.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelSpecialAbilitiesTab
            // 
            this.panelSpecialAbilitiesTab.Controls.Add(this.buttonSetToPackage);
            this.panelSpecialAbilitiesTab.Controls.Add(this.label2);
            this.panelSpecialAbilitiesTab.Controls.Add(this.treeListKnownSpells);
            this.panelSpecialAbilitiesTab.Controls.Add(this.label1);
            this.panelSpecialAbilitiesTab.Controls.Add(this.propertyGridSpell);
            this.panelSpecialAbilitiesTab.Controls.Add(this.buttonRemove);
            this.panelSpecialAbilitiesTab.Controls.Add(this.buttonAdd);
            this.panelSpecialAbilitiesTab.Controls.Add(this.listViewAvailableSpells);
            resources.ApplyResources(this.panelSpecialAbilitiesTab, "panelSpecialAbilitiesTab");
            this.panelSpecialAbilitiesTab.Name = "panelSpecialAbilitiesTab";
            this.panelSpecialAbilitiesTab.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // buttonSetToPackage
            // 
            resources.ApplyResources(this.buttonSetToPackage, "buttonSetToPackage");
            this.buttonSetToPackage.Name = "buttonSetToPackage";
            this.buttonSetToPackage.UseVisualStyleBackColor = true;
            this.buttonSetToPackage.Click += new System.EventHandler(this.buttonSetToPackage_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // treeListKnownSpells
            // 
            this.treeListKnownSpells.AllowColumnReorder = true;
            this.treeListKnownSpells.AllowDrop = true;
            resources.ApplyResources(this.treeListKnownSpells, "treeListKnownSpells");
            this.treeListKnownSpells.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            gtlColumn1.BackColor = System.Drawing.Color.White;
            gtlColumn1.EmbeddedControlType = GlacialComponents.Controls.GTLCommon.GEmbeddedControlTypes.NumericUpDown;
            gtlColumn1.EmbeddedDisplayConditions = GlacialComponents.Controls.GTLCommon.GEmbeddedDisplayConditions.All;
            gtlColumn1.ForeColor = System.Drawing.Color.Black;
            gtlColumn1.ImageIndex = -1;
            gtlColumn1.Name = "ColumnMemorized";
            resources.ApplyResources(gtlColumn1, "gtlColumn1");
            gtlColumn1.Width = 70;
            gtlColumn2.BackColor = System.Drawing.Color.White;
            gtlColumn2.ForeColor = System.Drawing.Color.Black;
            gtlColumn2.ImageIndex = -1;
            gtlColumn2.Name = "ColumnName";
            resources.ApplyResources(gtlColumn2, "gtlColumn2");
            gtlColumn2.Width = 190;
            this.treeListKnownSpells.Columns.AddRange(new GlacialComponents.Controls.GlacialTreeList.GTLColumn[] {
            gtlColumn1,
            gtlColumn2});
            this.treeListKnownSpells.HotTrackingColor = System.Drawing.SystemColors.HotTrack;
            this.treeListKnownSpells.Indent = 0;
            this.treeListKnownSpells.MultiSelect = true;
            this.treeListKnownSpells.Name = "treeListKnownSpells";
            this.treeListKnownSpells.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.treeListKnownSpells.SelectionColor = System.Drawing.SystemColors.Highlight;
            this.treeListKnownSpells.ShowPlusMinus = false;
            this.treeListKnownSpells.ShowRootLines = false;
            this.treeListKnownSpells.UnfocusedSelectionColor = System.Drawing.SystemColors.Highlight;
            this.treeListKnownSpells.Click += new System.EventHandler(this.treeListResults_Click);
            this.treeListKnownSpells.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeListKnownSpells_KeyDown);
            this.treeListKnownSpells.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.treeListKnownSpells_SelectedIndexChanged);
            this.treeListKnownSpells.EmbeddedControlHide += new GlacialComponents.Controls.GlacialTreeList.GTLEmbeddedControlEventHandler(this.treeListKnownSpells_EmbeddedControlHide);
            this.treeListKnownSpells.EmbeddedControlShow += new GlacialComponents.Controls.GlacialTreeList.GTLEmbeddedControlEventHandler(this.treeListKnownSpells_EmbeddedControlShow);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // propertyGridSpell
            // 
            resources.ApplyResources(this.propertyGridSpell, "propertyGridSpell");
            this.propertyGridSpell.Name = "propertyGridSpell";
            this.propertyGridSpell.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGridSpell_PropertyValueChanged);
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.button1_Click);
            // 
            // listViewAvailableSpells
            // 
            resources.ApplyResources(this.listViewAvailableSpells, "listViewAvailableSpells");
            this.listViewAvailableSpells.Name = "listViewAvailableSpells";
            this.listViewAvailableSpells.UseCompatibleStateImageBehavior = false;
            this.listViewAvailableSpells.View = System.Windows.Forms.View.List;
            this.listViewAvailableSpells.ItemActivate += new System.EventHandler(this.listViewAvailableSpells_ItemActivate);
            // 
            // sandBarManager1
            // 
            this.sandBarManager1.OwnerForm = null;
            // 
            // leftSandBarDock
            // 
            resources.ApplyResources(this.leftSandBarDock, "leftSandBarDock");
            this.leftSandBarDock.Guid = new System.Guid("195dd3fc-3519-489f-b8a8-1f49833c7184");
            this.leftSandBarDock.Manager = this.sandBarManager1;
            this.leftSandBarDock.Name = "leftSandBarDock";
            // 
            // rightSandBarDock
            // 
            resources.ApplyResources(this.rightSandBarDock, "rightSandBarDock");
            this.rightSandBarDock.Guid = new System.Guid("7b840c49-d68d-4ccd-a595-6998e40abe4c");
            this.rightSandBarDock.Manager = this.sandBarManager1;
            this.rightSandBarDock.Name = "rightSandBarDock";
            // 
            // bottomSandBarDock
            // 
            resources.ApplyResources(this.bottomSandBarDock, "bottomSandBarDock");
            this.bottomSandBarDock.Guid = new System.Guid("138ca383-3c73-4a04-890b-352f3101d497");
            this.bottomSandBarDock.Manager = this.sandBarManager1;
            this.bottomSandBarDock.Name = "bottomSandBarDock";
            // 
            // topSandBarDock
            // 
            this.topSandBarDock.Controls.Add(this.toolBarClasses);
            resources.ApplyResources(this.topSandBarDock, "topSandBarDock");
            this.topSandBarDock.Guid = new System.Guid("639b4c40-6960-407f-b8df-cf9aac47e6c3");
            this.topSandBarDock.Manager = this.sandBarManager1;
            this.topSandBarDock.Name = "topSandBarDock";
            // 
            // toolBarClasses
            // 
            this.toolBarClasses.Closable = false;
            this.toolBarClasses.DockLine = 1;
            this.toolBarClasses.Guid = new System.Guid("0bc1c349-8eb7-4530-b0a9-a85fbbf15cbb");
            resources.ApplyResources(this.toolBarClasses, "toolBarClasses");
            this.toolBarClasses.Movable = false;
            this.toolBarClasses.Name = "toolBarClasses";
            this.toolBarClasses.Resizable = false;
            this.toolBarClasses.Stretch = true;
            this.toolBarClasses.Tearable = false;
            // 
            // NWN2CreatureSpecialAbilitiesPage
            // 
            this.Controls.Add(this.panelSpecialAbilitiesTab);
            this.Controls.Add(this.leftSandBarDock);
            this.Controls.Add(this.rightSandBarDock);
            this.Controls.Add(this.bottomSandBarDock);
            this.Controls.Add(this.topSandBarDock);
            this.Name = "NWN2CreatureSpecialAbilitiesPage";
            resources.ApplyResources(this, "$this");
            this.VisibleChanged += new System.EventHandler(this.NWN2CreatureSpellsPage_VisibleChanged);
            this.Load += new System.EventHandler(this.NWN2CreatureSpecialAbilitiesPage_Load);
            this.panelSpecialAbilitiesTab.ResumeLayout(false);
            this.panelSpecialAbilitiesTab.PerformLayout();
            this.topSandBarDock.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Refreshes from the current selection each time the page becomes visible after Load; does
        /// nothing in the designer.
        /// </summary>
        private void NWN2CreatureSpellsPage_VisibleChanged(object sender, EventArgs e)
        {
            if (CommonUtils.DesignMode == true)
            {
                return;
            }

            if (m_bLoaded == false || this.Visible == false)
            {
                return;
            }

            UpdateForSelection();
        }

        /// <summary>
        /// Marks the page loaded and fetches the rules. It then makes the count column edit through
        /// a NumericUpDown and appends every spell whose IsValid() returns 1. An exception ends the
        /// loop quietly: entries already added stay, and they stay unsorted if the failure came
        /// before Sort.
        /// </summary>
        private void NWN2CreatureSpecialAbilitiesPage_Load(object sender, EventArgs e)
        {
            if (CommonUtils.DesignMode == true)
            {
                return;
            }

            m_bLoaded = true;
            m_cRules = NWN2RulesMgr.GetRules();

            // set our editor to cast our column
            // 
            this.treeListKnownSpells.Columns["ColumnMemorized"].EmbeddedControlTemplateType = typeof(System.Windows.Forms.NumericUpDown);

            // Build our known-spell list
            try
            {
                for (uint i = 0; i < m_cRules.GetNumSpells(); ++i)
                {
                    CNWSpell spell = m_cRules.GetSpell(i);

                    if (spell != null && spell.IsValid() == 1)
                    {
                        SARules nspell = new SARules();
                        // The rules index is kept as Row and later used as the row in the spells
                        // table and for GetHasSpecialAbility.
                        nspell.Row = (int)i;
                        nspell.Spell = spell;
                        m_lSpellList.Add(nspell);
                    }
                }
                m_lSpellList.Sort(new CompareSA());
            }
            catch (Exception)
            {
            }

            UpdateForSelection();
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Adds one node per selected available item with a count of 1. The node shares the item's
        /// KnownSA tag object. No check is made against the known list, so adding a spell twice
        /// gives two nodes. The template is updated at once, which clears the dirty flag set just
        /// before.
        /// </summary>
        private void AddSelectedSpellsToKnownList()
        {
            if (listViewAvailableSpells.SelectedItems.Count <= 0)
            {
                return;
            }

            foreach (ListViewItem listItem in listViewAvailableSpells.SelectedItems)
            {
                GTLTreeNode newNode = new GTLTreeNode();
                GTLSubItem subItem1 = new GTLSubItem();
                GTLSubItem subItem2 = new GTLSubItem();

                subItem2.Text = this.GetFullSpellName((KnownSA)listItem.Tag);

                newNode.Tag = listItem.Tag;
                subItem1.Tag = (int)1;
                newNode.SubItems.Add(subItem1);
                newNode.SubItems.Add(subItem2);

                treeListKnownSpells.Nodes.Add(newNode);
            }
            m_bDirty = true;
            ApplyChangesToTemplate();
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            AddSelectedSpellsToKnownList();
        }

        /// <summary>
        /// On any exception the error is logged and the input is returned unchanged. A null input
        /// makes the first Contains call throw, so null comes back.
        /// </summary>
        public static string StripTags(string sText)
        {
            try
            {
                string sTemp = sText;
                // Each pass removes everything from the first '<' through the first '>'. For
                // "a<b>c", start is 1 and '>' is at 3, so 3 characters go and "ac" remains. If a
                // '>' comes before the first '<', an exception is thrown and the unstripped text
                // is returned.
                while (sTemp.Contains("<") && sTemp.Contains(">"))
                {
                    int iTempIndexStart = sTemp.IndexOf("<");
                    if (sTemp.IndexOf(">") < iTempIndexStart)
                    {
                        throw new ArgumentOutOfRangeException("sText");
                    }
                    sTemp = sTemp.Remove(iTempIndexStart, sTemp.IndexOf(">") - (iTempIndexStart - 1));
                }

                return sTemp;
            }
            catch (Exception e)
            {
                TORMERENExceptionLogger.LogException(e);
                return sText;
            }
        }

        /// <summary>
        /// Builds "[caster level] name", then joins the localized Readied, Spontaneous and
        /// Unlimited labels with "/" in that order. With any flag set, a leading space is added and
        /// the flags follow in parentheses with no space before "(". For example, level 5 Fireball,
        /// readied and unlimited, gives " [5] Fireball(R/U)", where R and U stand for the localized
        /// labels.
        /// </summary>
        private string GetFullSpellName(KnownSA spellStruct)
        {
            string sFullSpellName = "[" + spellStruct.CasterLevel.ToString() + "] " + StripTags(spellStruct.Spell.ToString());

            string sFlags = "";
            if (spellStruct.Readied == true)
            {
                sFlags = RM.GetString(this.GetType(), "IxvaBex_NWN2_Data_Templates_NWN2SpellFlags_Readied");
            }
            if (spellStruct.Spontaneous == true)
            {
                if (sFlags != "")
                {
                    sFlags += "/" + RM.GetString(this.GetType(), "IxvaBex_NWN2_Data_Templates_NWN2SpellFlags_Spontaneous");
                }
                else
                {
                    sFlags = RM.GetString(this.GetType(), "IxvaBex_NWN2_Data_Templates_NWN2SpellFlags_Spontaneous");
                }
            }
            if (spellStruct.Unlimited == true)
            {
                if (sFlags != "")
                {
                    sFlags += "/" + RM.GetString(this.GetType(), "IxvaBex_NWN2_Data_Templates_NWN2SpellFlags_Unlimited");
                }
                else
                {
                    sFlags = RM.GetString(this.GetType(), "IxvaBex_NWN2_Data_Templates_NWN2SpellFlags_Unlimited");
                }
            }

            if (sFlags != "")
            {
                sFullSpellName = " " + sFullSpellName + "(" + sFlags + ")";
            }

            return sFullSpellName;
        }

        /// <summary>
        /// With nothing selected, the tree is still written to the template. Otherwise each
        /// selected node is removed before the write.
        /// </summary>
        private void buttonRemove_Click(object sender, System.EventArgs e)
        {
            if (treeListKnownSpells.SelectedNodes.Count == 0)
            {
                ApplyChangesToTemplate();
                return;
            }
            m_bDirty = true;
            foreach (GTLTreeNode selectedNode in treeListKnownSpells.SelectedNodes)
            {
                treeListKnownSpells.Nodes.Remove(selectedNode);
            }
            ApplyChangesToTemplate();
        }

        private void treeListResults_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Loads the node's count into the editor and disables it when read-only. ValueChanged is
        /// attached so each spin updates the template; the Hide handler detaches it. A new delegate
        /// for the same instance method compares equal, so the -= there removes this handler.
        /// </summary>
        private void treeListKnownSpells_EmbeddedControlShow(Object source, GTLEmbeddedControlEventArgs args)
        {
            NumericUpDown nud = args.Control as NumericUpDown;
            nud.Value = (int)args.TreeNode.SubItems[0].Tag;
            nud.Enabled = !m_bReadOnly;

            args.TransferHandled = true;
            nud.ValueChanged += new EventHandler(nud_ValueChanged);
        }

        /// <summary>
        /// Writes the editor's final value back into the node's Tag, which is where
        /// ApplyChangesToTemplate reads counts for nodes without a live editor.
        /// </summary>
        private void treeListKnownSpells_EmbeddedControlHide(Object source, GTLEmbeddedControlEventArgs args)
        {
            NumericUpDown nud = args.Control as NumericUpDown;
            nud.Increment = 1.0m;
            args.TreeNode.SubItems[0].Tag = (int)nud.Value;
            nud.ValueChanged -= new EventHandler(nud_ValueChanged);
        }

        /// <summary>
        /// ApplyChangesToTemplate reads the live editor value, so the new count is used before the
        /// editor hides.
        /// </summary>
        private void nud_ValueChanged(object sender, EventArgs e)
        {
            ApplyChangesToTemplate();
        }

        private void label3_Click(object sender, EventArgs e)
        {

        }

        private void numericUpDownLevel_ValueChanged(object sender, EventArgs e)
        {
            FillAvailableSpellsBox();
        }

        private void checkBoxFilterByLevel_CheckedChanged(object sender, EventArgs e)
        {
            FillAvailableSpellsBox();
        }

        /// <summary>
        /// Shows all selected nodes' KnownSA tags in the property grid at once for multi-editing.
        /// An empty selection leaves the grid unchanged.
        /// </summary>
        private void treeListKnownSpells_SelectedIndexChanged(Object source, GTSelectionChangedEventArgs e)
        {
            if (treeListKnownSpells.SelectedNodes.Count == 0)
            {
                return;
            }

            object[] aryTags = new object[treeListKnownSpells.SelectedNodes.Count];
            if (treeListKnownSpells.SelectedNodes.Count == 0)
            {
                return;
            }
            int i = 0;
            foreach (GlacialComponents.Controls.GlacialTreeList.GTLTreeNode tnNode in treeListKnownSpells.SelectedNodes)
            {
                aryTags[i] = tnNode.Tag;
                ++i;
            }

            propertyGridSpell.SelectedObjects = aryTags;
        }

        /// <summary>
        /// After confirmation, discards the tree and rebuilds it from the template's current
        /// abilities.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(RM.GetString(this.GetType(), "ES_NWN2CreatureSpecialAbilitiesPage_ButtonReset_Click_MessageBox"), RM.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                treeListKnownSpells.Nodes.Clear();
                UpdateForSelection();
            }
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            ApplyChangesToTemplate();
        }

        /// <summary>
        /// Requires m_cTemplate to be non-null. It clears the template's list and adds each node's
        /// tag once per unit of its count. For example, a node with count 3 gives three entries,
        /// and count 0 gives none. An empty tree leaves the template with no special abilities.
        /// </summary>
        private void ApplyChangesToTemplate()
        {
            m_bDirty = false;
            m_cTemplate.SpecialAbilities.Clear();

            if (treeListKnownSpells.Nodes.Count == 0)
            {
                return;
            }

            foreach (GTLTreeNode treeNode in treeListKnownSpells.Nodes)
            {
                if (treeNode.SubItems[0].Control != null)
                {
                    // The editor's value is read directly because the Tag is only updated when the
                    // editor hides.
                    treeNode.SubItems[0].Tag = (int)((treeNode.SubItems[0].Control as NumericUpDown).Value);
                }
                for (int i = 0; i < (int)treeNode.SubItems[0].Tag; ++i)
                {
                    m_cTemplate.SpecialAbilities.Add(treeNode.Tag as NWN2SpecialAbilityInfo);
                }

            }
        }

        /// <summary>
        /// Caster level or flags may have changed, so each selected node's label is rebuilt before
        /// the template is updated.
        /// </summary>
        private void propertyGridSpell_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            if (treeListKnownSpells.SelectedNodes.Count == 0)
            {
                return;
            }
            foreach (GTLTreeNode treeNode in treeListKnownSpells.SelectedNodes)
            {
                treeNode.SubItems[1].Text = GetFullSpellName((KnownSA)treeNode.Tag);
            }
            ApplyChangesToTemplate();
        }

        /// <summary>
        /// Double-click or Enter adds the selection unless read-only; the Add button is disabled
        /// separately through SetEnabledState.
        /// </summary>
        private void listViewAvailableSpells_ItemActivate(object sender, EventArgs e)
        {
            if (m_bReadOnly)
            {
                return;
            }
            AddSelectedSpellsToKnownList();
        }

        /// <summary>
        /// With pending changes the user is asked first, using the reset prompt text, and "No"
        /// changes nothing. Otherwise, or after "Yes", the tree is cleared, the template is reset
        /// from its package, and the page is rebuilt from it.
        /// </summary>
        private void buttonSetToPackage_Click(object sender, EventArgs e)
        {
            if (m_bDirty == true)
            {
                if (MessageBox.Show(RM.GetString(this.GetType(), "ES_NWN2CreatureSpecialAbilitiesPage_ButtonReset_Click_MessageBox"), RM.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    treeListKnownSpells.Nodes.Clear();
                    m_cTemplate.ResetFromPackage();
                    UpdateForSelection();
                }
            }
            else
            {
                treeListKnownSpells.Nodes.Clear();
                m_cTemplate.ResetFromPackage();
                UpdateForSelection();
            }
        }

        /// <summary>
        /// Delete goes through the Remove button handler, so the template is updated the same way.
        /// </summary>
        private void treeListKnownSpells_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && !m_bReadOnly)
                buttonRemove_Click(sender, e);
        }
    }
}
