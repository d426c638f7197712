/*
 * Edits the five item categories of a store, which may be either a store blueprint or a store
 * instance. Setting EditedObject pulls the five collections off the store and hands each one to
 * its own collection panel. At load, those panels become tabs on one leaf, and a palette of all
 * item blueprints goes on a second leaf. Adding wraps the selected palette items and appends them
 * to the collection of the category panel last entered, while removal asks for confirmation first.
 * Window bounds are written to preferences on close and read back on load.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Controls;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.Templates;

using DaltaVex.Utils;
using DaltaVex.UI;
using OEILocalization;

namespace IxvaBex.NWN2.UI
{
	/// <summary>
	/// This dialog is used to edit store inventories
	/// </summary>
	public class NWN2StoreInventoryEditor : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonAddItem;
		private IxvaBex.NWN2.Views.NWN2PaletteTreeView itemTree;
		private System.Windows.Forms.PropertyGrid propertyGrid;
		private Crownwood.DotNetMagic.Controls.TabbedGroups tabbedGroups1;
		private System.Windows.Forms.Panel panelItems;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.Panel panelArmorItems;
		private NWN2StoreItemCollectionPanel armorItemsPanel;
		private System.Windows.Forms.Panel panelMiscellaneousItems;
		private System.Windows.Forms.Panel panelPotionItems;
		private System.Windows.Forms.Panel panelRingItems;
		private System.Windows.Forms.Panel panelWeaponItems;
		private NWN2StoreItemCollectionPanel miscellaneousItemsPanel;
		private NWN2StoreItemCollectionPanel potionItemsPanel;
		private NWN2StoreItemCollectionPanel ringItemsPanel;
		private NWN2StoreItemCollectionPanel weaponItemsPanel;
		private System.Windows.Forms.Button buttonRemoveArmorItem;
		private System.Windows.Forms.Button buttonRemoveMiscellaneousItem;
		private System.Windows.Forms.Button buttonRemovePotionItem;
		private System.Windows.Forms.Button buttonRemoveRingItem;
		private System.Windows.Forms.Button buttonRemoveWeaponItem;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Backing field for EditedObject; every category collection below is taken from it.
		/// </summary>
		private INWN2Template m_cObject;
		public INWN2Template EditedObject
		{
			get { return m_cObject; }
			// All five collections are cleared first, so a null store leaves every panel empty
			// instead of showing the previous store's lists. An unsupported type throws only after
			// m_cObject is stored and the collections are cleared.
			set
			{
				m_cObject = value;
				ArmorItems = null;
				MiscellaneousItems = null;
				PotionItems = null;
				RingItems = null;
				WeaponItems = null;
				if (m_cObject == null)
				{
					return;
				}
				if (m_cObject is NWN2StoreBlueprint)
				{
					ArmorItems = (m_cObject as NWN2StoreBlueprint).ArmorItems;
					MiscellaneousItems = (m_cObject as NWN2StoreBlueprint).MiscellaneousItems;
					PotionItems = (m_cObject as NWN2StoreBlueprint).PotionItems;
					RingItems = (m_cObject as NWN2StoreBlueprint).RingItems;
					WeaponItems = (m_cObject as NWN2StoreBlueprint).WeaponItems;
					return;
				}
				if (m_cObject is NWN2StoreInstance)
				{
					ArmorItems = (m_cObject as NWN2StoreInstance).ArmorItems;
					MiscellaneousItems = (m_cObject as NWN2StoreInstance).MiscellaneousItems;
					PotionItems = (m_cObject as NWN2StoreInstance).PotionItems;
					RingItems = (m_cObject as NWN2StoreInstance).RingItems;
					WeaponItems = (m_cObject as NWN2StoreInstance).WeaponItems;
					return;
				}
				throw new Exception("Unknown edited object type in store editor");
			}
		}
		private OEICollectionWithEvents m_cArmorItems;
		/// <summary>
		/// Each category setter stores the collection and also pushes it into its panel, so the
		/// panel always shows the collection most recently assigned, including null.
		/// </summary>
		public OEICollectionWithEvents ArmorItems
		{
			get { return m_cArmorItems; }
			set 
			{
				m_cArmorItems = value;
				armorItemsPanel.Items = ArmorItems;
			}
		}
		private OEICollectionWithEvents m_cMiscellaneousItems;
		public OEICollectionWithEvents MiscellaneousItems
		{
			get { return m_cMiscellaneousItems; }
			set 
			{
					m_cMiscellaneousItems = value;
    			miscellaneousItemsPanel.Items = MiscellaneousItems;
			}
		}
		private OEICollectionWithEvents m_cPotionItems;
		public OEICollectionWithEvents PotionItems
		{
			get { return m_cPotionItems; }
			set 
			{
					m_cPotionItems = value;
    			potionItemsPanel.Items = PotionItems;
			}
		}
		private OEICollectionWithEvents m_cRingItems;
		public OEICollectionWithEvents RingItems
		{
			get { return m_cRingItems; }
			set 
			{
					m_cRingItems = value;
					ringItemsPanel.Items = RingItems;
			}
		}
		private OEICollectionWithEvents m_cWeaponItems;
		public OEICollectionWithEvents WeaponItems
		{
			get { return m_cWeaponItems; }
			set 
			{
					m_cWeaponItems = value;
					weaponItemsPanel.Items = WeaponItems;
			}
		}

		/// <summary>
		/// InitializeComponent creates the collection panels, so EditedObject and the category
		/// setters can be used any time after construction.
		/// </summary>
		public NWN2StoreInventoryEditor()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
			// register events
			itemTree.DoubleClick +=new EventHandler(itemTree_DoubleClick);
			// Paired with the Load handler, which restores the bounds saved here.
			this.FormClosing +=new FormClosingEventHandler(NWN2StoreInventoryEditor_FormClosing);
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2StoreInventoryEditor));
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonAddItem = new System.Windows.Forms.Button();
			this.buttonRemoveArmorItem = new System.Windows.Forms.Button();
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.tabbedGroups1 = new Crownwood.DotNetMagic.Controls.TabbedGroups();
			this.panelArmorItems = new System.Windows.Forms.Panel();
			this.panelItems = new System.Windows.Forms.Panel();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.panelMiscellaneousItems = new System.Windows.Forms.Panel();
			this.buttonRemoveMiscellaneousItem = new System.Windows.Forms.Button();
			this.panelPotionItems = new System.Windows.Forms.Panel();
			this.buttonRemovePotionItem = new System.Windows.Forms.Button();
			this.panelRingItems = new System.Windows.Forms.Panel();
			this.buttonRemoveRingItem = new System.Windows.Forms.Button();
			this.panelWeaponItems = new System.Windows.Forms.Panel();
			this.buttonRemoveWeaponItem = new System.Windows.Forms.Button();
			this.ringItemsPanel = new NWN2StoreItemCollectionPanel();
			this.weaponItemsPanel = new NWN2StoreItemCollectionPanel();
			this.potionItemsPanel = new NWN2StoreItemCollectionPanel();
			this.miscellaneousItemsPanel = new NWN2StoreItemCollectionPanel();
			this.armorItemsPanel = new NWN2StoreItemCollectionPanel();
			this.itemTree = new IxvaBex.NWN2.Views.NWN2PaletteTreeView();
			((System.ComponentModel.ISupportInitialize)(this.tabbedGroups1)).BeginInit();
			this.panelArmorItems.SuspendLayout();
			this.panelItems.SuspendLayout();
			this.panelButtons.SuspendLayout();
			this.panelMiscellaneousItems.SuspendLayout();
			this.panelPotionItems.SuspendLayout();
			this.panelRingItems.SuspendLayout();
			this.panelWeaponItems.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Name = "buttonOK";
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			// 
			// buttonAddItem
			// 
			resources.ApplyResources(this.buttonAddItem, "buttonAddItem");
			this.buttonAddItem.Name = "buttonAddItem";
			this.buttonAddItem.Click += new System.EventHandler(this.buttonAddItem_Click);
			// 
			// buttonRemoveArmorItem
			// 
			resources.ApplyResources(this.buttonRemoveArmorItem, "buttonRemoveArmorItem");
			this.buttonRemoveArmorItem.Name = "buttonRemoveArmorItem";
			this.buttonRemoveArmorItem.Click += new System.EventHandler(this.buttonRemoveItem_Click);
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
			this.tabbedGroups1.IDE2005StyleNormal = Crownwood.DotNetMagic.Controls.IDE2005Style.IDE2005Normal;
			this.tabbedGroups1.Name = "tabbedGroups1";
			this.tabbedGroups1.ProminentLeaf = null;
			this.tabbedGroups1.ProminentOnly = true;
			this.tabbedGroups1.ResizeBarColor = System.Drawing.SystemColors.Control;
			this.tabbedGroups1.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
			this.tabbedGroups1.PageCloseRequest += new Crownwood.DotNetMagic.Controls.TabbedGroups.PageCloseRequestHandler(this.tabbedGroups1_PageCloseRequest);
			// 
			// panelArmorItems
			// 
			this.panelArmorItems.Controls.Add(this.armorItemsPanel);
			this.panelArmorItems.Controls.Add(this.buttonRemoveArmorItem);
			resources.ApplyResources(this.panelArmorItems, "panelArmorItems");
			this.panelArmorItems.Name = "panelArmorItems";
			this.panelArmorItems.Enter += new System.EventHandler(this.panelItems_Enter);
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
			this.panelButtons.Controls.Add(this.buttonOK);
			this.panelButtons.Controls.Add(this.buttonCancel);
			resources.ApplyResources(this.panelButtons, "panelButtons");
			this.panelButtons.Name = "panelButtons";
			// 
			// panelMiscellaneousItems
			// 
			this.panelMiscellaneousItems.Controls.Add(this.miscellaneousItemsPanel);
			this.panelMiscellaneousItems.Controls.Add(this.buttonRemoveMiscellaneousItem);
			resources.ApplyResources(this.panelMiscellaneousItems, "panelMiscellaneousItems");
			this.panelMiscellaneousItems.Name = "panelMiscellaneousItems";
			this.panelMiscellaneousItems.Enter += new System.EventHandler(this.panelItems_Enter);
			// 
			// buttonRemoveMiscellaneousItem
			// 
			resources.ApplyResources(this.buttonRemoveMiscellaneousItem, "buttonRemoveMiscellaneousItem");
			this.buttonRemoveMiscellaneousItem.Name = "buttonRemoveMiscellaneousItem";
			this.buttonRemoveMiscellaneousItem.Click += new System.EventHandler(this.buttonRemoveItem_Click);
			// 
			// panelPotionItems
			// 
			this.panelPotionItems.Controls.Add(this.potionItemsPanel);
			this.panelPotionItems.Controls.Add(this.buttonRemovePotionItem);
			resources.ApplyResources(this.panelPotionItems, "panelPotionItems");
			this.panelPotionItems.Name = "panelPotionItems";
			this.panelPotionItems.Enter += new System.EventHandler(this.panelItems_Enter);
			// 
			// buttonRemovePotionItem
			// 
			resources.ApplyResources(this.buttonRemovePotionItem, "buttonRemovePotionItem");
			this.buttonRemovePotionItem.Name = "buttonRemovePotionItem";
			this.buttonRemovePotionItem.Click += new System.EventHandler(this.buttonRemoveItem_Click);
			// 
			// panelRingItems
			// 
			this.panelRingItems.Controls.Add(this.ringItemsPanel);
			this.panelRingItems.Controls.Add(this.buttonRemoveRingItem);
			resources.ApplyResources(this.panelRingItems, "panelRingItems");
			this.panelRingItems.Name = "panelRingItems";
			this.panelRingItems.Enter += new System.EventHandler(this.panelItems_Enter);
			// 
			// buttonRemoveRingItem
			// 
			resources.ApplyResources(this.buttonRemoveRingItem, "buttonRemoveRingItem");
			this.buttonRemoveRingItem.Name = "buttonRemoveRingItem";
			this.buttonRemoveRingItem.Click += new System.EventHandler(this.buttonRemoveItem_Click);
			// 
			// panelWeaponItems
			// 
			this.panelWeaponItems.Controls.Add(this.weaponItemsPanel);
			this.panelWeaponItems.Controls.Add(this.buttonRemoveWeaponItem);
			resources.ApplyResources(this.panelWeaponItems, "panelWeaponItems");
			this.panelWeaponItems.Name = "panelWeaponItems";
			this.panelWeaponItems.Enter += new System.EventHandler(this.panelItems_Enter);
			// 
			// buttonRemoveWeaponItem
			// 
			resources.ApplyResources(this.buttonRemoveWeaponItem, "buttonRemoveWeaponItem");
			this.buttonRemoveWeaponItem.Name = "buttonRemoveWeaponItem";
			this.buttonRemoveWeaponItem.Click += new System.EventHandler(this.buttonRemoveItem_Click);
			// 
			// ringItemsPanel
			// 
			resources.ApplyResources(this.ringItemsPanel, "ringItemsPanel");
			this.ringItemsPanel.Items = null;
			this.ringItemsPanel.Name = "ringItemsPanel";
			this.ringItemsPanel.SelectionChanged += new System.EventHandler(this.inventoryPanel_SelectionChanged);
			this.ringItemsPanel.TreeKeyDown += new System.Windows.Forms.KeyEventHandler(this.inventoryPanel_TreeKeyDown);
			this.ringItemsPanel.NodeActivated += new System.EventHandler(this.inventoryPanel_NodeActivated);
			// 
			// weaponItemsPanel
			// 
			resources.ApplyResources(this.weaponItemsPanel, "weaponItemsPanel");
			this.weaponItemsPanel.Items = null;
			this.weaponItemsPanel.Name = "weaponItemsPanel";
			this.weaponItemsPanel.SelectionChanged += new System.EventHandler(this.inventoryPanel_SelectionChanged);
			this.weaponItemsPanel.TreeKeyDown += new System.Windows.Forms.KeyEventHandler(this.inventoryPanel_TreeKeyDown);
			this.weaponItemsPanel.NodeActivated += new System.EventHandler(this.inventoryPanel_NodeActivated);
			// 
			// potionItemsPanel
			// 
			resources.ApplyResources(this.potionItemsPanel, "potionItemsPanel");
			this.potionItemsPanel.Items = null;
			this.potionItemsPanel.Name = "potionItemsPanel";
			this.potionItemsPanel.SelectionChanged += new System.EventHandler(this.inventoryPanel_SelectionChanged);
			this.potionItemsPanel.TreeKeyDown += new System.Windows.Forms.KeyEventHandler(this.inventoryPanel_TreeKeyDown);
			this.potionItemsPanel.NodeActivated += new System.EventHandler(this.inventoryPanel_NodeActivated);
			// 
			// miscellaneousItemsPanel
			// 
			resources.ApplyResources(this.miscellaneousItemsPanel, "miscellaneousItemsPanel");
			this.miscellaneousItemsPanel.Items = null;
			this.miscellaneousItemsPanel.Name = "miscellaneousItemsPanel";
			this.miscellaneousItemsPanel.SelectionChanged += new System.EventHandler(this.inventoryPanel_SelectionChanged);
			this.miscellaneousItemsPanel.TreeKeyDown += new System.Windows.Forms.KeyEventHandler(this.inventoryPanel_TreeKeyDown);
			this.miscellaneousItemsPanel.NodeActivated += new System.EventHandler(this.inventoryPanel_NodeActivated);
			// 
			// armorItemsPanel
			// 
			resources.ApplyResources(this.armorItemsPanel, "armorItemsPanel");
			this.armorItemsPanel.Items = null;
			this.armorItemsPanel.Name = "armorItemsPanel";
			this.armorItemsPanel.SelectionChanged += new System.EventHandler(this.inventoryPanel_SelectionChanged);
			this.armorItemsPanel.TreeKeyDown += new System.Windows.Forms.KeyEventHandler(this.inventoryPanel_TreeKeyDown);
			this.armorItemsPanel.NodeActivated += new System.EventHandler(this.inventoryPanel_NodeActivated);
			// 
			// itemTree
			// 
			resources.ApplyResources(this.itemTree, "itemTree");
			this.itemTree.MultiSelect = true;
			this.itemTree.Name = "itemTree";
			this.itemTree.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.itemTree_AfterSelect);
			this.itemTree.TreeDoubleClick += new System.EventHandler(this.itemTree_TreeDoubleClick);
			// 
			// NWN2StoreInventoryEditor
			// 
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.panelRingItems);
			this.Controls.Add(this.panelWeaponItems);
			this.Controls.Add(this.panelPotionItems);
			this.Controls.Add(this.panelMiscellaneousItems);
			this.Controls.Add(this.panelArmorItems);
			this.Controls.Add(this.tabbedGroups1);
			this.Controls.Add(this.panelButtons);
			this.Controls.Add(this.panelItems);
			this.Controls.Add(this.propertyGrid);
			this.Name = "NWN2StoreInventoryEditor";
			this.Load += new System.EventHandler(this.NWN2StoreInventoryEditor_Load);
			((System.ComponentModel.ISupportInitialize)(this.tabbedGroups1)).EndInit();
			this.panelArmorItems.ResumeLayout(false);
			this.panelItems.ResumeLayout(false);
			this.panelButtons.ResumeLayout(false);
			this.panelMiscellaneousItems.ResumeLayout(false);
			this.panelPotionItems.ResumeLayout(false);
			this.panelRingItems.ResumeLayout(false);
			this.panelWeaponItems.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private Crownwood.DotNetMagic.Controls.TabPage m_cArmorItemsPage;
		private Crownwood.DotNetMagic.Controls.TabPage m_cMiscellaneousItemsPage;
		private Crownwood.DotNetMagic.Controls.TabPage m_cPotionItemsPage;
		private Crownwood.DotNetMagic.Controls.TabPage m_cRingItemsPage;
		private Crownwood.DotNetMagic.Controls.TabPage m_cWeaponItemsPage;
		private Crownwood.DotNetMagic.Controls.TabPage m_cItemPage;
		private Crownwood.DotNetMagic.Controls.TabPage m_cPropertyPage;
		/// <summary>
		/// The left leaf holds the five category tabs; the right leaf holds the item palette.
		/// </summary>
		private Crownwood.DotNetMagic.Controls.TabGroupLeaf m_cLeftLeaf;
		private Crownwood.DotNetMagic.Controls.TabGroupLeaf m_cRightLeaf;
		private bool m_bLoaded;
		/// <summary>
		/// Panel that Add and the remove buttons act on; set to the armor panel at load and
		/// replaced whenever a category container is entered.
		/// </summary>
		private NWN2StoreItemCollectionPanel m_cCurrent;
		/// <summary>
		/// Remove button of the last entered category container; it stays null until one is
		/// entered, and until then selection changes enable no button.
		/// </summary>
		private Button m_pCurrentRemoveItemButton;

		private void CreateDefaultTabs()
		{		
			
			// Relies on the root sequence already holding a leaf at index 0, which AtLeastOneLeaf
			// guarantees.
			m_cLeftLeaf = this.tabbedGroups1.RootSequence[0] as TabGroupLeaf;
			m_cArmorItemsPage = new TabPage(RMManager.GetString(this.GetType(),"ES_NWN2StoreInventoryEditor_CreateDefaultTabs_Armor"),panelArmorItems);
			m_cLeftLeaf.TabPages.Add(m_cArmorItemsPage);
			m_cMiscellaneousItemsPage = new TabPage(RMManager.GetString(this.GetType(),"ES_NWN2StoreInventoryEditor_CreateDefaultTabs_Miscellaneous"),panelMiscellaneousItems);
			m_cLeftLeaf.TabPages.Add(m_cMiscellaneousItemsPage);
			m_cPotionItemsPage = new TabPage(RMManager.GetString(this.GetType(),"ES_NWN2StoreInventoryEditor_CreateDefaultTabs_Potions"),panelPotionItems);
			m_cLeftLeaf.TabPages.Add(m_cPotionItemsPage);
			m_cRingItemsPage = new TabPage(RMManager.GetString(this.GetType(),"ES_NWN2StoreInventoryEditor_CreateDefaultTabs_Rings"),panelRingItems);
			m_cLeftLeaf.TabPages.Add(m_cRingItemsPage);
			m_cWeaponItemsPage = new TabPage(RMManager.GetString(this.GetType(),"ES_NWN2StoreInventoryEditor_CreateDefaultTabs_Weapons"),panelWeaponItems);
			m_cLeftLeaf.TabPages.Add(m_cWeaponItemsPage);
			
			// Appends a second leaf to the root sequence, so the palette sits beside the category
			// tabs instead of among them.
			m_cRightLeaf	= this.tabbedGroups1.RootSequence.AddNewLeaf();
			m_cItemPage = new TabPage(RMManager.GetString(this.GetType(),"ES_NWN2StoreInventoryEditor_CreateDefaultTabs_Items"),panelItems);
			m_cRightLeaf.TabPages.Add( m_cItemPage );
		}

		private void NWN2StoreInventoryEditor_Load(object sender, System.EventArgs e)
		{
			m_bLoaded = true;
			// In design mode the palette fill, tab creation and bounds restore are all skipped.
			if ( CommonUtils.DesignMode ) return;
			using (new OEIWaitCursor())
			{
				// Every item blueprint known to the global manager goes into the palette;
				// collapsing afterwards leaves the tree folded.
				foreach ( INWN2Blueprint iBlueprint in NWN2GlobalBlueprintManager.GetBlueprintsOfType( NWN2ObjectType.Item ) )
				{
					itemTree.AddToPalette( iBlueprint as INWN2Object );
				}
				itemTree.Tree.CollapseAll();
			}
			CreateDefaultTabs();
			// Armor is the first tab added, so it starts as the Add target even before any
			// category container has been entered.
			m_cCurrent = armorItemsPanel;
			this.tabbedGroups1.Dirty = true;

			// load window size from IxvaBexPreferences
			if (IxvaBexPreferences.Instance.Windows.ContainsGenericWindowPref(this.ToString()))
			{
				// Keyed by this.ToString(), the same key the closing handler writes.
				this.Bounds = (Rectangle)IxvaBexPreferences.Instance.Windows.GetGenericWindowPref(this.ToString());
			}

			IxvaBexMainForm.EnsureControlIsOnScreen(this);
		}
		private void NWN2StoreInventoryEditor_FormClosing(object sender, FormClosingEventArgs e)
		{
			// save window size in the IxvaBexPreferences
			IxvaBexPreferences.Instance.Windows.SetGenericWindowPref(this.ToString(), this.Bounds);
		}

		/// <summary>
		/// Both the tree's double-click event and the control's DoubleClick event route to Add.
		/// </summary>
		private void itemTree_TreeDoubleClick(object sender, EventArgs e)
		{
			this.buttonAddItem_Click(	sender,	e);
		}

		private void itemTree_AfterSelect(object source, GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventArgs args)
		{
			// Add is enabled only while at least one palette node is selected.
			buttonAddItem.Enabled = (itemTree.Tree.SelectedNodes.Count > 0);
		}
		
		private void inventoryPanel_SelectionChanged(object sender, EventArgs e)
		{
			ArrayList ObjectList = (sender as NWN2StoreItemCollectionPanel).SelectedObjects;
			if(m_pCurrentRemoveItemButton!=null)
			{
				m_pCurrentRemoveItemButton.Enabled = (ObjectList.Count > 0);
			}
			// The array is sized to the whole selection, and entries that are not instance item
			// infos stay null. For example, with 3 selected and 2 instance infos, the grid gets 3
			// slots, one of them null. If none qualify, the grid keeps its previous selection.
			object[] SelectedObjects = new Object[ObjectList.Count];
			bool bItems = false;
			for(int i=0;i<ObjectList.Count;++i)
			{
				NWN2InstanceStoreItemInfo info = ObjectList[i] as NWN2InstanceStoreItemInfo;
				if(info!=null)
				{
					SelectedObjects[i] = info.Item;
					bItems = true;
				}
			}
			if(bItems)
				this.propertyGrid.SelectedObjects = SelectedObjects;	
		}

		/// <summary>
		/// Activation and the Delete key act on the panel that raised the event, not on m_cCurrent.
		/// </summary>
		private void inventoryPanel_NodeActivated(object sender, EventArgs e)
		{
			HandleRemoveItem((sender as NWN2StoreItemCollectionPanel));
		}

		private void inventoryPanel_TreeKeyDown(object sender, KeyEventArgs e)
		{
			if ( e.KeyCode == Keys.Delete )
			{
				HandleRemoveItem((sender as NWN2StoreItemCollectionPanel));
			} 
		}

		private void buttonAddItem_Click(object sender, EventArgs e)
		{
			if (m_cCurrent == null)
			{				
				return;
			}			
			// Items go into whichever collection the current panel displays.
			OEICollectionWithEvents cCollection = m_cCurrent.Items;

			foreach(GlacialComponents.Controls.GlacialTreeList.GTLTreeNode item in itemTree.Tree.SelectedNodes)
			{
				// Nodes whose tag is not an item blueprint are skipped.
				NWN2ItemBlueprint cItem = item.Tag as NWN2ItemBlueprint;

				if (cItem != null)
				{
					// A blueprint store gets a reference to the item's resource, while an instance
					// store gets a new item instance built from the blueprint. The cast that
					// follows assumes the collection's concrete type matches the store's kind.
					if (this.EditedObject is INWN2Blueprint)
					{
                        NWN2BlueprintStoreItemInfo added = new NWN2BlueprintStoreItemInfo();
						added.Item = cItem.Resource;
						added.Droppable = false;
						added.Pickpocketable = false;
						(cCollection as NWN2BlueprintStoreItemCollection).Add(added);
					}
					else if (this.EditedObject is INWN2Instance)
					{
						NWN2InstanceStoreItemInfo added = new NWN2InstanceStoreItemInfo();
						added.Item = NWN2ItemInstance.CreateFromBlueprint(cItem);
						added.Droppable = false;
						added.Pickpocketable = false;
						(cCollection as NWN2InstanceStoreItemCollection).Add(added);
					}
					else
					{
						// Thrown at the first item node when the store is neither a blueprint nor
						// an instance.
						throw new Exception("Unknown object type");
					}
				}
			}
			
		}
	
		private void itemTree_DoubleClick(object sender, EventArgs e)
		{
			this.buttonAddItem_Click(sender, e);
		}

		private void buttonRemoveItem_Click(object sender, EventArgs e)
		{
			// The category remove buttons all act on the current panel.
			HandleRemoveItem(this.m_cCurrent);
		}

		private void HandleRemoveItem(NWN2StoreItemCollectionPanel cPanel)
		{
			// With nothing selected, no prompt is shown.
			if (cPanel.SelectedObjects.Count == 0)
			{
				return;
			}
			// Removal goes ahead for any answer except No; Button2 (No) is the default, so
			// pressing Enter declines.
			if (MessageBox.Show(RMManager.GetString(this.GetType(),"ES_NWN2CreatureInventoryEditor_buttonRemoveItem_MessageBox"),
				RMManager.GetString(this.GetType(),"Es_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, 
				MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) != DialogResult.No)
			{
				cPanel.RemoveSelectedItems();
			}
		}

		private void tabbedGroups1_PageCloseRequest(TabbedGroups tg, TGCloseRequestEventArgs e)
		{
			// Every close request is cancelled, so none of the tabs can be closed.
			e.Cancel = true;	
		}

		private void panelItems_Enter(object sender, System.EventArgs e)
		{			
			// Reset first, so entering a container without a collection panel leaves Add with
			// nothing to do.
			this.m_cCurrent = null;
			// For example, entering panelPotionItems makes potionItemsPanel current and
			// buttonRemovePotionItem the active remove button.
			foreach(Control c in (sender as Control).Controls)
			{
				if(c is NWN2StoreItemCollectionPanel)
				{
					this.m_cCurrent = c as NWN2StoreItemCollectionPanel;
				}
				else if(c is Button)
				{
					m_pCurrentRemoveItemButton = c as Button;
				}
			}
		}			
	}
}
