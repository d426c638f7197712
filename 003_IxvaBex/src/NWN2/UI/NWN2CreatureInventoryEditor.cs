/*
 * Runs a modal dialog for editing the item inventory of a placeable or creature, and the equipped
 * slots of a creature. Assigning EditedObject picks the inventory, equipment and creature from the
 * object's concrete type and pushes them into the inventory panel, equipment panel and armor
 * appearance tab. Run fills the item palette, builds or restores the tabbed layout, puts the
 * panels into tabs and shows the dialog. Palette items are copied into the inventory as blueprint
 * references or as new item instances, depending on whether the edited object is a blueprint or an
 * instance. Deletions from the inventory or from equipment slots ask for confirmation first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DaltaVex.UI;
using DaltaVex.Utils;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.Templates;
using RM = OEILocalization.RMManager;

namespace IxvaBex.NWN2.UI
{
	public class NWN2CreatureInventoryEditor : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        
        private System.Windows.Forms.Button buttonAddItem;
        private System.Windows.Forms.Button buttonRemoveItem;

        private NWN2ItemCollectionPanel inventoryPanel;
        private IxvaBex.NWN2.Views.NWN2PaletteTreeView itemTree;
		private System.Windows.Forms.PropertyGrid propertyGrid;
        private Crownwood.DotNetMagic.Controls.TabbedGroups tabbedGroups1;
        
        private System.Windows.Forms.Panel panelInventory;
        private System.Windows.Forms.Panel panelItems;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Panel panelEquipment;
        private NWN2EquipmentCollectionPanel equipmentPanel;

	    private System.ComponentModel.Container components = null;

        /// <summary>
        /// One armor appearance tab is created with the form and reused for every selection; it is
        /// not owned by the designer container.
        /// </summary>
        private IxvaBex.NWN2.UI.PropertyTabs.NWN2ArmorSetAppearanceTab m_cArmorEditor = new IxvaBex.NWN2.UI.PropertyTabs.NWN2ArmorSetAppearanceTab();

        private INWN2Template m_cObject = null;
        public INWN2Template EditedObject
        {
            get { return m_cObject; }
            set
            {
                // Inventory and Creature are cleared first, so a null object leaves both panels
                // empty. Equipment is not cleared there; only the branches below assign it.
                m_cObject = value;
                Inventory = null;
                Creature = null;
                if (m_cObject == null)
                {
                    return;
                }
                if ( m_cObject is NWN2PlaceableBlueprint )
                {
                    // Placeables have no equipment slots, so Equipment is nulled. AddContentToTabs
                    // later uses that null to hide the equipment tab.
                    Inventory = (m_cObject as NWN2PlaceableBlueprint).Inventory;
                    Equipment = null;
                }
                else if (m_cObject is NWN2PlaceableInstance)
                {
                    Inventory = (m_cObject as NWN2PlaceableInstance).Inventory;
                    Equipment = null;
                }
                else if ( m_cObject is NWN2CreatureBlueprint )
                {
                    Inventory = (m_cObject as NWN2CreatureBlueprint).Inventory;
                    Equipment = (m_cObject as NWN2CreatureBlueprint).EquippedItems;
                    // Only the two creature branches set Creature, which also feeds the armor tab
                    // and the equipment panel.
                    Creature = m_cObject as NWN2CreatureTemplate;
                }
                else if (m_cObject is NWN2CreatureInstance)
                {
                    Inventory = (m_cObject as NWN2CreatureInstance).Inventory;
                    Equipment = (m_cObject as NWN2CreatureInstance).EquippedItems;
                    Creature = m_cObject as NWN2CreatureTemplate;
                }
                else
                {
                    // Any other template type is rejected, so callers must pass one of the four
                    // handled kinds.
                    throw new Exception("Unknown edited object type in inventory editor");
                }
            }
        }

        OEICollectionWithEvents m_cInventory = null;
        public OEICollectionWithEvents Inventory
        {
            get { return m_cInventory; }
            set 
            { 
               m_cInventory = value;
               inventoryPanel.Items = value;
               // The equipment panel gets the same inventory collection that the inventory panel
               // lists.
               equipmentPanel.Inventory = Inventory;
            }
        }

        NWN2EquipmentSlotCollection m_cEquipment = null;
        public NWN2EquipmentSlotCollection Equipment
        {
            get { return m_cEquipment; }
            set 
            { 
                m_cEquipment = value;
                equipmentPanel.Equipment = value;
            }
        }
        NWN2CreatureTemplate m_cCreature = null;
        public NWN2CreatureTemplate Creature
        {
            get { return m_cCreature; }
            set
            {
                m_cCreature = value;
                // The null checks cover calls made before the designer has built the controls.
                if (m_cArmorEditor != null)
                {
                    m_cArmorEditor.Creature = Creature;
                }
                if (equipmentPanel != null)
                {
                    equipmentPanel.Creature = value;
                }
            }
        }
        private Crownwood.DotNetMagic.Controls.TabPage m_cInventoryPage;
        private Crownwood.DotNetMagic.Controls.TabPage m_cItemPage;
        private Crownwood.DotNetMagic.Controls.TabPage m_cPropertyPage;
        private Crownwood.DotNetMagic.Controls.TabPage m_cEquipmentPage;
        private Crownwood.DotNetMagic.Controls.TabPage m_cArmorSetPage;
        private Crownwood.DotNetMagic.Controls.TabGroupLeaf m_cLeftLeaf;
        private Crownwood.DotNetMagic.Controls.TabGroupLeaf m_cRightLeaf;
        private Crownwood.DotNetMagic.Controls.TabGroupLeaf m_cBottomLeftLeaf;
        private Crownwood.DotNetMagic.Controls.TabGroupSequence m_cSequence1;
        private Crownwood.DotNetMagic.Controls.TabGroupSequence m_cSequence2;

        public Crownwood.DotNetMagic.Controls.TabbedGroups TabGroup
        {
            get { return tabbedGroups1; }
        }

        /// <summary>
        /// Becomes true only when CreateDefaultTabs builds the layout, not when a saved layout is
        /// loaded.
        /// </summary>
        private Boolean m_bLoaded = false;
        public Boolean Loaded
        {
            get { return m_bLoaded; }
        }


        public NWN2CreatureInventoryEditor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
                // The armor editor is created outside the components container, so it has to be
                // disposed here separately.
                if ( m_cArmorEditor != null )
                {
                    m_cArmorEditor.Dispose();
                }
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2CreatureInventoryEditor));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.inventoryPanel = new IxvaBex.NWN2.UI.NWN2ItemCollectionPanel();
            this.buttonAddItem = new System.Windows.Forms.Button();
            this.buttonRemoveItem = new System.Windows.Forms.Button();
            this.itemTree = new IxvaBex.NWN2.Views.NWN2PaletteTreeView();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.tabbedGroups1 = new Crownwood.DotNetMagic.Controls.TabbedGroups();
            this.panelInventory = new System.Windows.Forms.Panel();
            this.panelItems = new System.Windows.Forms.Panel();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.panelEquipment = new System.Windows.Forms.Panel();
            this.equipmentPanel = new IxvaBex.NWN2.UI.NWN2EquipmentCollectionPanel();
            ((System.ComponentModel.ISupportInitialize)(this.tabbedGroups1)).BeginInit();
            this.panelInventory.SuspendLayout();
            this.panelItems.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.panelEquipment.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // inventoryPanel
            // 
            resources.ApplyResources(this.inventoryPanel, "inventoryPanel");
            this.inventoryPanel.Items = null;
            this.inventoryPanel.Name = "inventoryPanel";
            this.inventoryPanel.SelectionChanged += new System.EventHandler(this.inventoryPanel_SelectionChanged);
            this.inventoryPanel.TreeKeyDown += new System.Windows.Forms.KeyEventHandler(this.inventoryPanel_TreeKeyDown);
            this.inventoryPanel.NodeActivated += new System.EventHandler(this.inventoryPanel_NodeActivated);
            // 
            // buttonAddItem
            // 
            resources.ApplyResources(this.buttonAddItem, "buttonAddItem");
            this.buttonAddItem.Name = "buttonAddItem";
            this.buttonAddItem.Click += new System.EventHandler(this.buttonAddItem_Click);
            // 
            // buttonRemoveItem
            // 
            resources.ApplyResources(this.buttonRemoveItem, "buttonRemoveItem");
            this.buttonRemoveItem.Name = "buttonRemoveItem";
            this.buttonRemoveItem.Click += new System.EventHandler(this.buttonRemoveItem_Click);
            // 
            // itemTree
            // 
            resources.ApplyResources(this.itemTree, "itemTree");
            this.itemTree.MultiSelect = true;
            this.itemTree.Name = "itemTree";
            this.itemTree.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.itemTree_AfterSelect);
            this.itemTree.TreeDoubleClick += new System.EventHandler(this.itemTree_TreeDoubleClick);
            // 
            // propertyGrid
            // 
            this.propertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
            resources.ApplyResources(this.propertyGrid, "propertyGrid");
            this.propertyGrid.Name = "propertyGrid";
            // 
            // tabbedGroups1
            // 
            this.tabbedGroups1.AllowDrop = true;
            this.tabbedGroups1.AtLeastOneLeaf = true;
            this.tabbedGroups1.CloseShortcut = System.Windows.Forms.Keys.None;
            resources.ApplyResources(this.tabbedGroups1, "tabbedGroups1");
            this.tabbedGroups1.Name = "tabbedGroups1";
            this.tabbedGroups1.ProminentLeaf = null;
            this.tabbedGroups1.ResizeBarColor = System.Drawing.SystemColors.Control;
            this.tabbedGroups1.Style = Crownwood.DotNetMagic.Common.VisualStyle.VS2005Document;
            this.tabbedGroups1.PageCloseRequest += new Crownwood.DotNetMagic.Controls.TabbedGroups.PageCloseRequestHandler(this.tabbedGroups1_PageCloseRequest);
            // 
            // panelInventory
            // 
            this.panelInventory.Controls.Add(this.inventoryPanel);
            this.panelInventory.Controls.Add(this.buttonRemoveItem);
            resources.ApplyResources(this.panelInventory, "panelInventory");
            this.panelInventory.Name = "panelInventory";
            // 
            // panelItems
            // 
            this.panelItems.Controls.Add(this.itemTree);
            this.panelItems.Controls.Add(this.buttonAddItem);
            resources.ApplyResources(this.panelItems, "panelItems");
            this.panelItems.Name = "panelItems";
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Controls.Add(this.buttonOK);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // panelEquipment
            // 
            this.panelEquipment.Controls.Add(this.equipmentPanel);
            resources.ApplyResources(this.panelEquipment, "panelEquipment");
            this.panelEquipment.Name = "panelEquipment";
            // 
            // equipmentPanel
            // 
            this.equipmentPanel.Creature = null;
            resources.ApplyResources(this.equipmentPanel, "equipmentPanel");
            this.equipmentPanel.Equipment = null;
            this.equipmentPanel.Inventory = null;
            this.equipmentPanel.Name = "equipmentPanel";
            this.equipmentPanel.TreeKeyDown += new System.Windows.Forms.KeyEventHandler(this.equipmentPanel_TreeKeyDown);
            // 
            // NWN2CreatureInventoryEditor
            // 
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.panelEquipment);
            this.Controls.Add(this.tabbedGroups1);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.panelItems);
            this.Controls.Add(this.panelInventory);
            this.Controls.Add(this.propertyGrid);
            this.Name = "NWN2CreatureInventoryEditor";
            this.Load += new System.EventHandler(this.NWN2CreatureInventoryEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tabbedGroups1)).EndInit();
            this.panelInventory.ResumeLayout(false);
            this.panelItems.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.panelEquipment.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// EditedObject should be set before this call, because AddContentToTabs reads Equipment
        /// and Creature to decide which pages appear. pLayout is a saved tab configuration; null
        /// gives the default layout. In designer mode the palette and tabs are skipped and only the
        /// dialog is shown.
        /// </summary>
        public DialogResult Run( byte[] pLayout )
		{
            if (!CommonUtils.DesignMode)
            {
                using (new OEIWaitCursor())
                {
                    // Every item blueprint known to the global manager goes into the palette tree,
                    // which is collapsed afterwards so only top-level nodes show.
                    foreach (INWN2Blueprint cItem in NWN2GlobalBlueprintManager.GetBlueprintsOfType(NWN2ObjectType.Item))
                    {
                        itemTree.AddToPalette(cItem as INWN2Object);
                    }
                    itemTree.Tree.CollapseAll();
                }

                if (pLayout != null)
                {
                    tabbedGroups1.LoadConfigFromArray(pLayout);
                }
                else
                {
                    this.CreateDefaultTabs();
                }

                // Pages are attached to the leaf fields that CreateDefaultTabs assigns.
                this.AddContentToTabs();
            }

            return this.ShowDialog();
		}

        /// <summary>
        /// With a horizontal root, the first sequence forms the left column and holds the inventory
        /// leaf above the item palette leaf. The second sequence forms the right column with a
        /// single leaf.
        /// </summary>
        private void CreateDefaultTabs()
        {
            m_bLoaded = true;

            this.tabbedGroups1.RootDirection = Crownwood.DotNetMagic.Common.LayoutDirection.Horizontal;
            this.tabbedGroups1.RootSequence.Clear();
            m_cSequence1 = this.tabbedGroups1.RootSequence.AddNewSequence();
            m_cSequence2 = this.tabbedGroups1.RootSequence.AddNewSequence();
            m_cLeftLeaf = m_cSequence1.AddNewLeaf();
            m_cRightLeaf = m_cSequence2.AddNewLeaf();
            m_cBottomLeftLeaf = m_cSequence1.AddNewLeaf();
            // The entry at index 0 of the root is removed only after both new sequences exist, and
            // then Reposition lays out what remains.
            this.tabbedGroups1.RootSequence.RemoveAt(0, true, true);
            this.tabbedGroups1.RootSequence.Reposition();
        }

        private void AddContentToTabs()
        {
            // Tab titles come from localized resource strings, and each page wraps one of the
            // designer panels or the armor editor.
            m_cEquipmentPage = new Crownwood.DotNetMagic.Controls.TabPage(RM.GetString(this.GetType(), "ES_NWN2CreatureInventoryEditor_CreateDefaultTabs_Equipment"), panelEquipment);
            m_cPropertyPage = new Crownwood.DotNetMagic.Controls.TabPage(RM.GetString(this.GetType(), "ES_NWN2CreatureInventoryEditor_CreateDefaultTabs_Properties"), propertyGrid);
            m_cInventoryPage = new Crownwood.DotNetMagic.Controls.TabPage(RM.GetString(this.GetType(), "ES_NWN2CreatureInventoryEditor_CreateDefaultTabs_Inventory"), panelInventory);
            m_cItemPage = new Crownwood.DotNetMagic.Controls.TabPage(RM.GetString(this.GetType(), "ES_NWN2CreatureInventoryEditor_CreateDefaultTabs_Items"), panelItems);
            m_cArmorSetPage = new Crownwood.DotNetMagic.Controls.TabPage(RM.GetString(this.GetType(), "ES_NWN2CreatureInventoryEditor_CreateDefaultTabs_Armor"), m_cArmorEditor);

            m_cLeftLeaf.TabPages.Add(m_cInventoryPage);
            m_cBottomLeftLeaf.TabPages.Add(m_cItemPage);
            // The equipment page is added only for creatures. For placeables its panel is hidden,
            // and the right leaf holds only the armor and property pages.
            if (Equipment != null)
            {
                m_cRightLeaf.TabPages.Add(m_cEquipmentPage);
            }
            else
            {
                panelEquipment.Visible = false;
            }
            m_cRightLeaf.TabPages.Add(m_cArmorSetPage);
            m_cArmorEditor.Creature = Creature;
            m_cRightLeaf.TabPages.Add(m_cPropertyPage);
        }

        private void NWN2CreatureInventoryEditor_Load(object sender, EventArgs e)
        {

        }

        void itemTree_TreeDoubleClick(object sender, EventArgs e)
        {
            // Double-clicking the palette adds every selected palette item, the same as the Add
            // button.
            buttonAddItem_Click(sender, e);
        }

        void itemTree_AfterSelect(object source, GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventArgs args)
        {
            // Add is enabled only while at least one palette node is selected.
            buttonAddItem.Enabled = itemTree.Tree.SelectedNodes.Count > 0;
        }

        void inventoryPanel_SelectionChanged(object sender, System.EventArgs e)
        {
            // Remove is enabled whenever anything is selected. Only instance inventory entries
            // with a non-null Item reach the property grid and armor tab. For example, if three
            // entries are selected and one is a blueprint entry, two items are shown.
            ArrayList selections = inventoryPanel.SelectedObjects;
            buttonRemoveItem.Enabled = selections.Count > 0;

            List<Object> aItems = new List<Object>();
            for (int i = 0; i < selections.Count; ++i)
            {
                NWN2InstanceInventoryItem cInitialItem = selections[i] as NWN2InstanceInventoryItem;
                if ((cInitialItem != null) && (cInitialItem.Item != null))
                {
                    aItems.Add(cInitialItem.Item);
                }
            }
            // If nothing qualifies, the grid and armor tab keep showing the previous selection.
            if (aItems.Count > 0)
            {
                propertyGrid.SelectedObjects = aItems.ToArray();
                m_cArmorEditor.SelectedObjects = aItems.ToArray();
                // The creature is passed again so the armor tab can pair the newly selected items
                // with the creature.
                m_cArmorEditor.Creature = Creature;
            }
        }

        private void inventoryPanel_NodeActivated(object sender, System.EventArgs e)
        {
            // Activating an inventory node goes through the confirmed removal path, as Delete
            // does.
            buttonRemoveItem_Click(sender, e);
        }

        void inventoryPanel_TreeKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                buttonRemoveItem_Click(sender, e);
            }
        }

        private void buttonAddItem_Click(object sender, System.EventArgs e) {

			// Each selected palette node whose Tag is an item blueprint gets one new inventory
			// entry; other nodes are skipped.
			foreach (GlacialComponents.Controls.GlacialTreeList.GTLTreeNode cNode in itemTree.Tree.SelectedNodes) {
				NWN2ItemBlueprint cNWN2Item = cNode.Tag as NWN2ItemBlueprint;
				if (cNWN2Item != null) {
					// Blueprints store only the item's resource reference, while instances get a
					// new item instance built from the blueprint. In both cases the new entry is
					// neither droppable nor pickpocketable.
					if ( m_cObject is INWN2Blueprint) {

						NWN2BlueprintInventoryItem cItem = new NWN2BlueprintInventoryItem();
                        cItem.Item = cNWN2Item.Resource;
						cItem.Droppable = false;
						cItem.Pickpocketable = false;
						(Inventory as NWN2BlueprintInventoryItemCollection).Add(cItem);
					}
					else if ( m_cObject is INWN2Instance ) {

						NWN2InstanceInventoryItem cItem = new NWN2InstanceInventoryItem();
						cItem.Item = NWN2ItemInstance.CreateFromBlueprint(cNWN2Item);
						cItem.Droppable = false;
						cItem.Pickpocketable = false;
						(Inventory as NWN2InstanceInventoryItemCollection).Add(cItem);
					}
					else {
						// Reached only when the edited object is neither a blueprint nor an
						// instance.
						throw new Exception("Unknown object type");
					}
				}
			}
		}

        private void buttonRemoveItem_Click(object sender, System.EventArgs e)
        {
            ArrayList lstSelected = inventoryPanel.SelectedObjects;
	        // An empty selection returns before the confirmation prompt is shown.
	        if (lstSelected.Count <= 0)
	        {
		        return;
	        }

	        // The prompt defaults to No (Button2), so pressing Enter cancels the deletion.
	        if (System.Windows.Forms.MessageBox.Show
		        (
		        RM.GetString(this.GetType(), "ES_NWN2CreatureInventoryEditor_buttonRemoveItem_MessageBox"), RM.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo,
		        MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2
		        ) == DialogResult.No)
	        {
		        return;
	        }

	        // Each selected entry is looked up by its current index and then removed from the
	        // panel's collection.
	        foreach (NWN2InventoryItem cItem in lstSelected)
	        {
		        inventoryPanel.Items.RemoveAt(inventoryPanel.Items.IndexOf(cItem));
	        }

        }

        private void equipmentPanel_TreeKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Only the Delete key clears slots; every other key is ignored.
            if (e.KeyCode != Keys.Delete)
            {
                return;
            }

            System.Collections.ArrayList lstSelected = equipmentPanel.SelectedSlots;
            if (lstSelected.Count <= 0)
            {
                return;
            }

            if (System.Windows.Forms.MessageBox.Show
                (
                RM.GetString(this.GetType(), "ES_NWN2CreatureInventoryEditor_buttonRemoveItem_MessageBox"), RM.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo,
                MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2
                ) != DialogResult.Yes)
            {
                return;
            }

            // Equipped items are unequipped by nulling the slot's Item; the slot objects
            // themselves stay in the collection.
            foreach (NWN2EquipmentSlot cSlot in lstSelected)
            {
                cSlot.Item = null;
            }

            // The list is refreshed explicitly because clearing a slot changes only the slot
            // object, not the collection.
            equipmentPanel.UpdateEquipmentList();
        }

        private void tabbedGroups1_PageCloseRequest(Crownwood.DotNetMagic.Controls.TabbedGroups tg, Crownwood.DotNetMagic.Controls.TGCloseRequestEventArgs e)
        {
            // Every close request is cancelled, so no page can be closed and the layout keeps all
            // its pages.
            e.Cancel = true;
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult ends ShowDialog in Run with OK. The form is only hidden, so its
            // layout and panels stay available to the caller.
            DialogResult = DialogResult.OK;
            Hide();
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
	        // Returns Cancel from Run. Edits already made to the inventory and equipment
	        // collections stay in place.
	        DialogResult = DialogResult.Cancel;
            Hide();
        }
	}
}
