namespace IxvaBex.NWN2.Views
{
    partial class NWN2AreaContentsView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IxvaBex.NWN2.Views.NWN2AreaContentsView));
            this.contextMenuContents = new System.Windows.Forms.ContextMenu();
            this.menuItemPropertiesNewWindow = new System.Windows.Forms.MenuItem();
            this.menuItemRepaintTrigger = new System.Windows.Forms.MenuItem();
            this.menuItemGraph = new System.Windows.Forms.MenuItem();
            this.toolBar1 = new TD.SandBar.ToolBar();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.buttonItems = new TD.SandBar.ButtonItem();
            this.buttonCreatures = new TD.SandBar.ButtonItem();
            this.buttonDoors = new TD.SandBar.ButtonItem();
            this.buttonStores = new TD.SandBar.ButtonItem();
            this.buttonPlaceables = new TD.SandBar.ButtonItem();
            this.buttonTriggers = new TD.SandBar.ButtonItem();
            this.buttonEncounters = new TD.SandBar.ButtonItem();
            this.buttonSounds = new TD.SandBar.ButtonItem();
            this.buttonWaypoints = new TD.SandBar.ButtonItem();
            this.buttonStaticCameras = new TD.SandBar.ButtonItem();
            this.buttonLights = new TD.SandBar.ButtonItem();
            this.buttonTrees = new TD.SandBar.ButtonItem();
            this.buttonPlacedEffects = new TD.SandBar.ButtonItem();
            this.buttonEnvironmentObjects = new TD.SandBar.ButtonItem();
            this.buttonItemSearch = new TD.SandBar.ButtonItem();
            this.panelStores = new System.Windows.Forms.Panel();
            this.panelPlaceables = new System.Windows.Forms.Panel();
            this.panelTriggers = new System.Windows.Forms.Panel();
            this.panelSounds = new System.Windows.Forms.Panel();
            this.panelWaypoints = new System.Windows.Forms.Panel();
            this.panelTrees = new System.Windows.Forms.Panel();
            this.panelStaticCameras = new System.Windows.Forms.Panel();
            this.panelItems = new System.Windows.Forms.Panel();
            this.panelEncounters = new System.Windows.Forms.Panel();
            this.panelDoors = new System.Windows.Forms.Panel();
            this.panelCreatures = new System.Windows.Forms.Panel();
            this.panelLights = new System.Windows.Forms.Panel();
            this.panelPlacedEffects = new System.Windows.Forms.Panel();
            this.panelEnvironmentObjects = new System.Windows.Forms.Panel();
            this.treeListWaypoints = new IxvaBex.NWN2.Views.NWN2PaletteTreeView();
            this.treeListTriggers = new IxvaBex.NWN2.Views.NWN2PaletteTreeView();
            this.treeListStores = new IxvaBex.NWN2.Views.NWN2PaletteTreeView();
            this.treeListStaticCameras = new IxvaBex.NWN2.Views.NWN2PaletteTreeView();
            this.treeListSounds = new IxvaBex.NWN2.Views.NWN2PaletteTreeView();
            this.treeListPlaceables = new IxvaBex.NWN2.Views.NWN2PaletteTreeView();
            this.treeListItems = new IxvaBex.NWN2.Views.NWN2PaletteTreeView();
            this.treeListEncounters = new IxvaBex.NWN2.Views.NWN2PaletteTreeView();
            this.treeListDoors = new IxvaBex.NWN2.Views.NWN2PaletteTreeView();
            this.treeListCreatures = new IxvaBex.NWN2.Views.NWN2PaletteTreeView();
            this.treeListTrees = new IxvaBex.NWN2.Views.NWN2PaletteTreeView();
            this.treeListLights = new IxvaBex.NWN2.Views.NWN2PaletteTreeView();
            this.treeListPlacedEffects = new IxvaBex.NWN2.Views.NWN2PaletteTreeView();
            this.treeListEnvironmentObjects = new IxvaBex.NWN2.Views.NWN2PaletteTreeView();
            this.panelStores.SuspendLayout();
            this.panelPlaceables.SuspendLayout();
            this.panelTriggers.SuspendLayout();
            this.panelSounds.SuspendLayout();
            this.panelWaypoints.SuspendLayout();
            this.panelTrees.SuspendLayout();
            this.panelStaticCameras.SuspendLayout();
            this.panelItems.SuspendLayout();
            this.panelEncounters.SuspendLayout();
            this.panelDoors.SuspendLayout();
            this.panelCreatures.SuspendLayout();
            this.panelLights.SuspendLayout();
            this.panelPlacedEffects.SuspendLayout();
            this.panelEnvironmentObjects.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuContents
            // 
            this.contextMenuContents.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemPropertiesNewWindow,
            this.menuItemRepaintTrigger,
            this.menuItemGraph});
            this.contextMenuContents.Popup += new System.EventHandler(this.contextMenuContents_Popup);
            // 
            // menuItemPropertiesNewWindow
            // 
            this.menuItemPropertiesNewWindow.Index = 0;
            resources.ApplyResources(this.menuItemPropertiesNewWindow, "menuItemPropertiesNewWindow");
            this.menuItemPropertiesNewWindow.Click += new System.EventHandler(this.menuItemPropertiesNewWindow_Click);
            // 
            // menuItemRepaintTrigger
            // 
            this.menuItemRepaintTrigger.Index = 1;
            resources.ApplyResources(this.menuItemRepaintTrigger, "menuItemRepaintTrigger");
            this.menuItemRepaintTrigger.Click += new System.EventHandler(this.menuItemRepaintTrigger_Click);
            // 
            // menuItemGraph
            // 
            this.menuItemGraph.Index = 2;
            resources.ApplyResources(this.menuItemGraph, "menuItemGraph");
            this.menuItemGraph.Click += new System.EventHandler(this.menuItemGraph_Click);
            // 
            // toolBar1
            // 
            this.toolBar1.Closable = false;
            this.toolBar1.Guid = new System.Guid("df4ccc3b-3ff1-4d87-b997-af5fca1b61b8");
            this.toolBar1.ImageList = this.imageList1;
            this.toolBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonItems,
            this.buttonCreatures,
            this.buttonDoors,
            this.buttonStores,
            this.buttonPlaceables,
            this.buttonTriggers,
            this.buttonEncounters,
            this.buttonSounds,
            this.buttonWaypoints,
            this.buttonStaticCameras,
            this.buttonLights,
            this.buttonTrees,
            this.buttonPlacedEffects,
            this.buttonEnvironmentObjects,
            this.buttonItemSearch});
            resources.ApplyResources(this.toolBar1, "toolBar1");
            this.toolBar1.Movable = false;
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.Overflow = TD.SandBar.ToolBarOverflow.Never;
            this.toolBar1.Tearable = false;
            this.toolBar1.Visible = true;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "creatures.png");
            this.imageList1.Images.SetKeyName(1, "doors.png");
            this.imageList1.Images.SetKeyName(2, "encounters.png");
            this.imageList1.Images.SetKeyName(3, "");
            this.imageList1.Images.SetKeyName(4, "stores.png");
            this.imageList1.Images.SetKeyName(5, "items.png");
            this.imageList1.Images.SetKeyName(6, "placeables.png");
            this.imageList1.Images.SetKeyName(7, "sounds.png");
            this.imageList1.Images.SetKeyName(8, "start_location.png");
            this.imageList1.Images.SetKeyName(9, "terrain_mode.png");
            this.imageList1.Images.SetKeyName(10, "waypoints.png");
            this.imageList1.Images.SetKeyName(11, "triggers.png");
            this.imageList1.Images.SetKeyName(12, "cameras.png");
            this.imageList1.Images.SetKeyName(13, "lights.png");
            this.imageList1.Images.SetKeyName(14, "trees.png");
            this.imageList1.Images.SetKeyName(15, "placed_effects.png");
            this.imageList1.Images.SetKeyName(16, "environmental_objects.png");
            // 
            // buttonItems
            // 
            this.buttonItems.ImageIndex = 5;
            resources.ApplyResources(this.buttonItems, "buttonItems");
            this.buttonItems.Activate += new System.EventHandler(this.buttonPalette_Activate);
            // 
            // buttonCreatures
            // 
            this.buttonCreatures.ImageIndex = 0;
            resources.ApplyResources(this.buttonCreatures, "buttonCreatures");
            this.buttonCreatures.Activate += new System.EventHandler(this.buttonPalette_Activate);
            // 
            // buttonDoors
            // 
            this.buttonDoors.ImageIndex = 1;
            resources.ApplyResources(this.buttonDoors, "buttonDoors");
            this.buttonDoors.Activate += new System.EventHandler(this.buttonPalette_Activate);
            // 
            // buttonStores
            // 
            this.buttonStores.ImageIndex = 4;
            resources.ApplyResources(this.buttonStores, "buttonStores");
            this.buttonStores.Activate += new System.EventHandler(this.buttonPalette_Activate);
            // 
            // buttonPlaceables
            // 
            this.buttonPlaceables.ImageIndex = 6;
            resources.ApplyResources(this.buttonPlaceables, "buttonPlaceables");
            this.buttonPlaceables.Activate += new System.EventHandler(this.buttonPalette_Activate);
            // 
            // buttonTriggers
            // 
            this.buttonTriggers.ImageIndex = 11;
            resources.ApplyResources(this.buttonTriggers, "buttonTriggers");
            this.buttonTriggers.Activate += new System.EventHandler(this.buttonPalette_Activate);
            // 
            // buttonEncounters
            // 
            this.buttonEncounters.ImageIndex = 2;
            resources.ApplyResources(this.buttonEncounters, "buttonEncounters");
            this.buttonEncounters.Activate += new System.EventHandler(this.buttonPalette_Activate);
            // 
            // buttonSounds
            // 
            this.buttonSounds.ImageIndex = 7;
            resources.ApplyResources(this.buttonSounds, "buttonSounds");
            this.buttonSounds.Activate += new System.EventHandler(this.buttonPalette_Activate);
            // 
            // buttonWaypoints
            // 
            this.buttonWaypoints.ImageIndex = 10;
            resources.ApplyResources(this.buttonWaypoints, "buttonWaypoints");
            this.buttonWaypoints.Activate += new System.EventHandler(this.buttonPalette_Activate);
            // 
            // buttonStaticCameras
            // 
            this.buttonStaticCameras.ImageIndex = 12;
            resources.ApplyResources(this.buttonStaticCameras, "buttonStaticCameras");
            this.buttonStaticCameras.Activate += new System.EventHandler(this.buttonPalette_Activate);
            // 
            // buttonLights
            // 
            this.buttonLights.ImageIndex = 13;
            resources.ApplyResources(this.buttonLights, "buttonLights");
            this.buttonLights.Activate += new System.EventHandler(this.buttonPalette_Activate);
            // 
            // buttonTrees
            // 
            this.buttonTrees.ImageIndex = 14;
            resources.ApplyResources(this.buttonTrees, "buttonTrees");
            this.buttonTrees.Activate += new System.EventHandler(this.buttonPalette_Activate);
            // 
            // buttonPlacedEffects
            // 
            this.buttonPlacedEffects.ImageIndex = 15;
            resources.ApplyResources(this.buttonPlacedEffects, "buttonPlacedEffects");
            this.buttonPlacedEffects.Activate += new System.EventHandler(this.buttonPalette_Activate);
            // 
            // buttonEnvironmentObjects
            // 
            this.buttonEnvironmentObjects.ImageIndex = 16;
            resources.ApplyResources(this.buttonEnvironmentObjects, "buttonEnvironmentObjects");
            this.buttonEnvironmentObjects.Activate += new System.EventHandler(this.buttonPalette_Activate);
            // 
            // buttonItemSearch
            // 
            this.buttonItemSearch.BeginGroup = true;
            resources.ApplyResources(this.buttonItemSearch, "buttonItemSearch");
            this.buttonItemSearch.Activate += new System.EventHandler(this.buttonItemSearch_Activate);
            // 
            // panelStores
            // 
            this.panelStores.Controls.Add(this.treeListStores);
            resources.ApplyResources(this.panelStores, "panelStores");
            this.panelStores.Name = "panelStores";
            // 
            // panelPlaceables
            // 
            this.panelPlaceables.Controls.Add(this.treeListPlaceables);
            resources.ApplyResources(this.panelPlaceables, "panelPlaceables");
            this.panelPlaceables.Name = "panelPlaceables";
            // 
            // panelTriggers
            // 
            this.panelTriggers.Controls.Add(this.treeListTriggers);
            resources.ApplyResources(this.panelTriggers, "panelTriggers");
            this.panelTriggers.Name = "panelTriggers";
            // 
            // panelSounds
            // 
            this.panelSounds.Controls.Add(this.treeListSounds);
            resources.ApplyResources(this.panelSounds, "panelSounds");
            this.panelSounds.Name = "panelSounds";
            // 
            // panelWaypoints
            // 
            this.panelWaypoints.Controls.Add(this.treeListWaypoints);
            resources.ApplyResources(this.panelWaypoints, "panelWaypoints");
            this.panelWaypoints.Name = "panelWaypoints";
            // 
            // panelTrees
            // 
            this.panelTrees.Controls.Add(this.treeListTrees);
            resources.ApplyResources(this.panelTrees, "panelTrees");
            this.panelTrees.Name = "panelTrees";
            // 
            // panelStaticCameras
            // 
            this.panelStaticCameras.Controls.Add(this.treeListStaticCameras);
            resources.ApplyResources(this.panelStaticCameras, "panelStaticCameras");
            this.panelStaticCameras.Name = "panelStaticCameras";
            // 
            // panelItems
            // 
            this.panelItems.Controls.Add(this.treeListItems);
            resources.ApplyResources(this.panelItems, "panelItems");
            this.panelItems.Name = "panelItems";
            // 
            // panelEncounters
            // 
            this.panelEncounters.Controls.Add(this.treeListEncounters);
            resources.ApplyResources(this.panelEncounters, "panelEncounters");
            this.panelEncounters.Name = "panelEncounters";
            // 
            // panelDoors
            // 
            this.panelDoors.Controls.Add(this.treeListDoors);
            resources.ApplyResources(this.panelDoors, "panelDoors");
            this.panelDoors.Name = "panelDoors";
            // 
            // panelCreatures
            // 
            this.panelCreatures.Controls.Add(this.treeListCreatures);
            resources.ApplyResources(this.panelCreatures, "panelCreatures");
            this.panelCreatures.Name = "panelCreatures";
            // 
            // panelLights
            // 
            this.panelLights.Controls.Add(this.treeListLights);
            resources.ApplyResources(this.panelLights, "panelLights");
            this.panelLights.Name = "panelLights";
            // 
            // panelPlacedEffects
            // 
            this.panelPlacedEffects.Controls.Add(this.treeListPlacedEffects);
            resources.ApplyResources(this.panelPlacedEffects, "panelPlacedEffects");
            this.panelPlacedEffects.Name = "panelPlacedEffects";
            // 
            // panelEnvironmentObjects
            // 
            this.panelEnvironmentObjects.Controls.Add(this.treeListEnvironmentObjects);
            resources.ApplyResources(this.panelEnvironmentObjects, "panelEnvironmentObjects");
            this.panelEnvironmentObjects.Name = "panelEnvironmentObjects";
            // 
            // treeListWaypoints
            // 
            this.treeListWaypoints.ContextMenu = this.contextMenuContents;
            resources.ApplyResources(this.treeListWaypoints, "treeListWaypoints");
            this.treeListWaypoints.MultiSelect = true;
            this.treeListWaypoints.Name = "treeListWaypoints";
            this.treeListWaypoints.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.treeList_AfterSelect);
            this.treeListWaypoints.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.listViewInstances_KeyUp);
            this.treeListWaypoints.TreeDoubleClick += new System.EventHandler(this.HandleListDoubleClick);
            // 
            // treeListTriggers
            // 
            this.treeListTriggers.ContextMenu = this.contextMenuContents;
            resources.ApplyResources(this.treeListTriggers, "treeListTriggers");
            this.treeListTriggers.MultiSelect = true;
            this.treeListTriggers.Name = "treeListTriggers";
            this.treeListTriggers.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.treeList_AfterSelect);
            this.treeListTriggers.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.listViewInstances_KeyUp);
            this.treeListTriggers.TreeDoubleClick += new System.EventHandler(this.HandleListDoubleClick);
            // 
            // treeListStores
            // 
            this.treeListStores.ContextMenu = this.contextMenuContents;
            resources.ApplyResources(this.treeListStores, "treeListStores");
            this.treeListStores.MultiSelect = true;
            this.treeListStores.Name = "treeListStores";
            this.treeListStores.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.treeList_AfterSelect);
            this.treeListStores.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.listViewInstances_KeyUp);
            this.treeListStores.TreeDoubleClick += new System.EventHandler(this.HandleListDoubleClick);
            // 
            // treeListStaticCameras
            // 
            this.treeListStaticCameras.ContextMenu = this.contextMenuContents;
            resources.ApplyResources(this.treeListStaticCameras, "treeListStaticCameras");
            this.treeListStaticCameras.MultiSelect = true;
            this.treeListStaticCameras.Name = "treeListStaticCameras";
            this.treeListStaticCameras.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.treeList_AfterSelect);
            this.treeListStaticCameras.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.listViewInstances_KeyUp);
            this.treeListStaticCameras.TreeDoubleClick += new System.EventHandler(this.HandleListDoubleClick);
            // 
            // treeListSounds
            // 
            this.treeListSounds.ContextMenu = this.contextMenuContents;
            resources.ApplyResources(this.treeListSounds, "treeListSounds");
            this.treeListSounds.MultiSelect = true;
            this.treeListSounds.Name = "treeListSounds";
            this.treeListSounds.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.treeList_AfterSelect);
            this.treeListSounds.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.listViewInstances_KeyUp);
            this.treeListSounds.TreeDoubleClick += new System.EventHandler(this.HandleListDoubleClick);
            // 
            // treeListPlaceables
            // 
            this.treeListPlaceables.ContextMenu = this.contextMenuContents;
            resources.ApplyResources(this.treeListPlaceables, "treeListPlaceables");
            this.treeListPlaceables.MultiSelect = true;
            this.treeListPlaceables.Name = "treeListPlaceables";
            this.treeListPlaceables.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.treeList_AfterSelect);
            this.treeListPlaceables.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.listViewInstances_KeyUp);
            this.treeListPlaceables.TreeDoubleClick += new System.EventHandler(this.HandleListDoubleClick);
            // 
            // treeListItems
            // 
            this.treeListItems.ContextMenu = this.contextMenuContents;
            resources.ApplyResources(this.treeListItems, "treeListItems");
            this.treeListItems.MultiSelect = true;
            this.treeListItems.Name = "treeListItems";
            this.treeListItems.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.treeList_AfterSelect);
            this.treeListItems.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.listViewInstances_KeyUp);
            this.treeListItems.TreeDoubleClick += new System.EventHandler(this.HandleListDoubleClick);
            // 
            // treeListEncounters
            // 
            this.treeListEncounters.ContextMenu = this.contextMenuContents;
            resources.ApplyResources(this.treeListEncounters, "treeListEncounters");
            this.treeListEncounters.MultiSelect = true;
            this.treeListEncounters.Name = "treeListEncounters";
            this.treeListEncounters.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.treeList_AfterSelect);
            this.treeListEncounters.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.listViewInstances_KeyUp);
            this.treeListEncounters.TreeDoubleClick += new System.EventHandler(this.HandleListDoubleClick);
            // 
            // treeListDoors
            // 
            this.treeListDoors.ContextMenu = this.contextMenuContents;
            resources.ApplyResources(this.treeListDoors, "treeListDoors");
            this.treeListDoors.MultiSelect = true;
            this.treeListDoors.Name = "treeListDoors";
            this.treeListDoors.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.treeList_AfterSelect);
            this.treeListDoors.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.listViewInstances_KeyUp);
            this.treeListDoors.TreeDoubleClick += new System.EventHandler(this.HandleListDoubleClick);
            // 
            // treeListCreatures
            // 
            this.treeListCreatures.ContextMenu = this.contextMenuContents;
            resources.ApplyResources(this.treeListCreatures, "treeListCreatures");
            this.treeListCreatures.MultiSelect = true;
            this.treeListCreatures.Name = "treeListCreatures";
            this.treeListCreatures.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.treeCreatures_QueryContinueDrag);
            this.treeListCreatures.DragOver += new System.Windows.Forms.DragEventHandler(this.treeCreatures_DragOver);
            this.treeListCreatures.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.treeList_AfterSelect);
            this.treeListCreatures.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.listViewInstances_KeyUp);
            this.treeListCreatures.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeCreatures_DragDrop);
            this.treeListCreatures.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeCreatures_DragEnter);
            this.treeListCreatures.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.treeCreatures_GiveFeedBack);
            this.treeListCreatures.DragLeave += new System.EventHandler(this.treeCreatures_DragLeave);
            this.treeListCreatures.TreeDoubleClick += new System.EventHandler(this.HandleListDoubleClick);
            // 
            // treeListTrees
            // 
            this.treeListTrees.ContextMenu = this.contextMenuContents;
            resources.ApplyResources(this.treeListTrees, "treeListTrees");
            this.treeListTrees.MultiSelect = true;
            this.treeListTrees.Name = "treeListTrees";
            this.treeListTrees.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.treeList_AfterSelect);
            this.treeListTrees.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.listViewInstances_KeyUp);
            this.treeListTrees.TreeDoubleClick += new System.EventHandler(this.HandleListDoubleClick);
            // 
            // treeListLights
            // 
            this.treeListLights.ContextMenu = this.contextMenuContents;
            resources.ApplyResources(this.treeListLights, "treeListLights");
            this.treeListLights.MultiSelect = true;
            this.treeListLights.Name = "treeListLights";
            this.treeListLights.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.treeList_AfterSelect);
            this.treeListLights.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.listViewInstances_KeyUp);
            this.treeListLights.TreeDoubleClick += new System.EventHandler(this.HandleListDoubleClick);
            // 
            // treeListPlacedEffects
            // 
            this.treeListPlacedEffects.ContextMenu = this.contextMenuContents;
            resources.ApplyResources(this.treeListPlacedEffects, "treeListPlacedEffects");
            this.treeListPlacedEffects.MultiSelect = true;
            this.treeListPlacedEffects.Name = "treeListPlacedEffects";
            this.treeListPlacedEffects.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.treeList_AfterSelect);
            this.treeListPlacedEffects.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.listViewInstances_KeyUp);
            this.treeListPlacedEffects.TreeDoubleClick += new System.EventHandler(this.HandleListDoubleClick);
            // 
            // treeListEnvironmentObjects
            // 
            this.treeListEnvironmentObjects.ContextMenu = this.contextMenuContents;
            resources.ApplyResources(this.treeListEnvironmentObjects, "treeListEnvironmentObjects");
            this.treeListEnvironmentObjects.MultiSelect = true;
            this.treeListEnvironmentObjects.Name = "treeListEnvironmentObjects";
            this.treeListEnvironmentObjects.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.treeList_AfterSelect);
            this.treeListEnvironmentObjects.TreeKeyUp += new System.Windows.Forms.KeyEventHandler(this.listViewInstances_KeyUp);
            this.treeListEnvironmentObjects.TreeDoubleClick += new System.EventHandler(this.HandleListDoubleClick);
            // 
            // NWN2AreaContentsView
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelWaypoints);
            this.Controls.Add(this.panelTriggers);
            this.Controls.Add(this.panelStores);
            this.Controls.Add(this.panelStaticCameras);
            this.Controls.Add(this.panelSounds);
            this.Controls.Add(this.panelPlaceables);
            this.Controls.Add(this.panelItems);
            this.Controls.Add(this.panelEncounters);
            this.Controls.Add(this.panelDoors);
            this.Controls.Add(this.panelCreatures);
            this.Controls.Add(this.panelTrees);
            this.Controls.Add(this.panelLights);
            this.Controls.Add(this.panelPlacedEffects);
            this.Controls.Add(this.panelEnvironmentObjects);
            this.Controls.Add(this.toolBar1);
            this.Name = "NWN2AreaContentsView";
            this.panelStores.ResumeLayout(false);
            this.panelPlaceables.ResumeLayout(false);
            this.panelTriggers.ResumeLayout(false);
            this.panelSounds.ResumeLayout(false);
            this.panelWaypoints.ResumeLayout(false);
            this.panelTrees.ResumeLayout(false);
            this.panelStaticCameras.ResumeLayout(false);
            this.panelItems.ResumeLayout(false);
            this.panelEncounters.ResumeLayout(false);
            this.panelDoors.ResumeLayout(false);
            this.panelCreatures.ResumeLayout(false);
            this.panelLights.ResumeLayout(false);
            this.panelPlacedEffects.ResumeLayout(false);
            this.panelEnvironmentObjects.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Collections.ArrayList m_cListViewList = new System.Collections.ArrayList();
        private System.Collections.Hashtable m_cCollectionToListViewMapping = new System.Collections.Hashtable();
        private IxvaBex.NWN2.Data.NWN2GameArea m_cArea;
        private System.Windows.Forms.ContextMenu contextMenuContents;
        private System.Windows.Forms.MenuItem menuItemPropertiesNewWindow;
        private TD.SandBar.ToolBar toolBar1;
        private TD.SandBar.ButtonItem buttonItems;
        private TD.SandBar.ButtonItem buttonCreatures;
        private TD.SandBar.ButtonItem buttonDoors;
        private TD.SandBar.ButtonItem buttonStores;
        private TD.SandBar.ButtonItem buttonPlaceables;
        private TD.SandBar.ButtonItem buttonTriggers;
        private TD.SandBar.ButtonItem buttonEncounters;
        private TD.SandBar.ButtonItem buttonSounds;
        private TD.SandBar.ButtonItem buttonWaypoints;
        private TD.SandBar.ButtonItem buttonStaticCameras;
        private TD.SandBar.ButtonItem buttonPlacedEffects;
        private TD.SandBar.ButtonItem buttonEnvironmentObjects;
        private System.Windows.Forms.Panel panelStores;
        private System.Windows.Forms.Panel panelPlaceables;
        private System.Windows.Forms.Panel panelTriggers;
        private System.Windows.Forms.Panel panelSounds;
        private System.Windows.Forms.Panel panelWaypoints;
        private System.Windows.Forms.Panel panelStaticCameras;
        private System.Windows.Forms.Panel panelItems;
        private System.Windows.Forms.Panel panelEncounters;
        private System.Windows.Forms.Panel panelDoors;
        private System.Windows.Forms.Panel panelCreatures;
        private System.Windows.Forms.Panel panelPlacedEffects;
        private System.Windows.Forms.Panel panelEnvironmentObjects;
        private NWN2PaletteTreeView treeListCreatures;
        private NWN2PaletteTreeView treeListDoors;
        private NWN2PaletteTreeView treeListEncounters;
        private NWN2PaletteTreeView treeListItems;
        private NWN2PaletteTreeView treeListPlaceables;
        private NWN2PaletteTreeView treeListSounds;
        private NWN2PaletteTreeView treeListStaticCameras;
        private NWN2PaletteTreeView treeListStores;
        private NWN2PaletteTreeView treeListTriggers;
        private NWN2PaletteTreeView treeListWaypoints;
        private TD.SandBar.ButtonItem buttonTrees;
        private System.Windows.Forms.Panel panelTrees;
        private NWN2PaletteTreeView treeListTrees;
        private TD.SandBar.ButtonItem buttonLights;
        private System.Windows.Forms.Panel panelLights;
        private NWN2PaletteTreeView treeListLights;
        private NWN2PaletteTreeView treeListPlacedEffects;
        private NWN2PaletteTreeView treeListEnvironmentObjects;
        private System.Windows.Forms.MenuItem menuItemRepaintTrigger;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.MenuItem menuItemGraph;
        private bool m_bInSelectionOperation;
        private TD.SandBar.ButtonItem buttonItemSearch;
    }
}
