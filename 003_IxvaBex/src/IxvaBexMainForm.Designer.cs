namespace IxvaBex
{
  public partial class IxvaBexMainForm
    : System.Windows.Forms.Form
  {
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IxvaBexMainForm));
      this.sandBarManager1 = new TD.SandBar.SandBarManager( this.components );
      this.leftSandBarDock = new TD.SandBar.ToolBarContainer();
      this.rightSandBarDock = new TD.SandBar.ToolBarContainer();
      this.bottomSandBarDock = new TD.SandBar.ToolBarContainer();
      this.topSandBarDock = new TD.SandBar.ToolBarContainer();
      this.toolBarGraphicsOptions = new IxvaBex.NWN2.UI.GraphicsPreferencesToolBar();
      this.toolBarObjectManipulation = new TD.SandBar.ToolBar();
      this.labelItem1 = new TD.SandBar.LabelItem();
      this.dropDownMenuFilters = new TD.SandBar.DropDownMenuItem();
      this.menuFilterShowAll = new TD.SandBar.MenuButtonItem();
      this.menuFilterHideAll = new TD.SandBar.MenuButtonItem();
      this.menuFilterCreatures = new TD.SandBar.MenuButtonItem();
      this.menuFilterDoors = new TD.SandBar.MenuButtonItem();
      this.menuFilterEncounters = new TD.SandBar.MenuButtonItem();
      this.menuFilterItems = new TD.SandBar.MenuButtonItem();
      this.menuFilterPlaceables = new TD.SandBar.MenuButtonItem();
      this.menuFilterSounds = new TD.SandBar.MenuButtonItem();
      this.menuFilterStaticCameras = new TD.SandBar.MenuButtonItem();
      this.menuFilterStores = new TD.SandBar.MenuButtonItem();
      this.menuFilterTriggers = new TD.SandBar.MenuButtonItem();
      this.menuFilterWaypoints = new TD.SandBar.MenuButtonItem();
      this.menuFilterTrees = new TD.SandBar.MenuButtonItem();
      this.menuFilterEnvironmentObjects = new TD.SandBar.MenuButtonItem();
      this.menuFilterLights = new TD.SandBar.MenuButtonItem();
      this.menuFilterPlacedEffects = new TD.SandBar.MenuButtonItem();
      this.menuFilterPlacedEffectHelpers = new TD.SandBar.MenuButtonItem();
      this.menuFilterHookPoints = new TD.SandBar.MenuButtonItem();
      this.menuFilterLightSpheres = new TD.SandBar.MenuButtonItem();
      this.dropDownSelection = new TD.SandBar.DropDownMenuItem();
      this.menuButtonSelectionAll = new TD.SandBar.MenuButtonItem();
      this.menuButtonSelectionNone = new TD.SandBar.MenuButtonItem();
      this.menuButtonSelectionCreatures = new TD.SandBar.MenuButtonItem();
      this.menuButtonSelectionDoors = new TD.SandBar.MenuButtonItem();
      this.menuButtonSelectionEncounters = new TD.SandBar.MenuButtonItem();
      this.menuButtonSelectionItems = new TD.SandBar.MenuButtonItem();
      this.menuButtonSelectionPlaceables = new TD.SandBar.MenuButtonItem();
      this.menuButtonSelectionSounds = new TD.SandBar.MenuButtonItem();
      this.menuButtonSelectionStaticCameras = new TD.SandBar.MenuButtonItem();
      this.menuButtonSelectionStores = new TD.SandBar.MenuButtonItem();
      this.menuButtonSelectionTriggers = new TD.SandBar.MenuButtonItem();
      this.menuButtonSelectionWaypoints = new TD.SandBar.MenuButtonItem();
      this.menuButtonSelectionTrees = new TD.SandBar.MenuButtonItem();
      this.menuButtonSelectionPlacedEffects = new TD.SandBar.MenuButtonItem();
      this.menuButtonSelectionEnvironmentObjects = new TD.SandBar.MenuButtonItem();
      this.menuButtonSelectionLights = new TD.SandBar.MenuButtonItem();
      this.buttonItemSnap = new TD.SandBar.ButtonItem();
      this.buttonMouseModeSelectObjects = new TD.SandBar.ButtonItem();
      this.buttonMouseModePaintObjects = new TD.SandBar.ButtonItem();
      this.buttonMouseModeSelectTerrain = new TD.SandBar.ButtonItem();
      this.buttonMouseModePaintTerrain = new TD.SandBar.ButtonItem();
      this.buttonMouseModeTiles = new TD.SandBar.ButtonItem();
      this.buttonMouseModeSetStartLocation = new TD.SandBar.ButtonItem();
      this.buttonMouseModePaintSpawnPoint = new TD.SandBar.ButtonItem();
      this.buttonMouseModeCreateTransition = new TD.SandBar.ButtonItem();
      this.buttonDragSelection = new TD.SandBar.ButtonItem();
      this.menuBar1 = new TD.SandBar.MenuBar();
      this.menuFile = new TD.SandBar.MenuBarItem();
      this.menuFileNew = new TD.SandBar.MenuButtonItem();
      this.menuFileNewModule = new TD.SandBar.MenuButtonItem();
      this.menuFileNewArea = new TD.SandBar.MenuButtonItem();
      this.menuFileNewConversation = new TD.SandBar.MenuButtonItem();
      this.menuFileNewScript = new TD.SandBar.MenuButtonItem();
      this.menuFileOpen = new TD.SandBar.MenuButtonItem();
      this.menuFileOpenDirectory = new TD.SandBar.MenuButtonItem();
      this.menuFileModuleCampaign = new TD.SandBar.MenuButtonItem();
      this.menuFileSave = new TD.SandBar.MenuButtonItem();
      this.menuFileSaveAs = new TD.SandBar.MenuButtonItem();
      this.menuFileSaveDirectory = new TD.SandBar.MenuButtonItem();
      this.menuFileBake = new TD.SandBar.MenuButtonItem();
      this.menuButtonItemBakeAll = new TD.SandBar.MenuButtonItem();
      this.menuFileSharedContent = new TD.SandBar.MenuButtonItem();
      this.menuFileStageSharedContent = new TD.SandBar.MenuButtonItem();
      this.menuFileManageDownloadServers = new TD.SandBar.MenuButtonItem();
      this.menuFileStageServerContent = new TD.SandBar.MenuButtonItem();
      this.menuButtonItemMakeClientMod = new TD.SandBar.MenuButtonItem();
      this.menuButtonOpenConvoScript = new TD.SandBar.MenuButtonItem();
      this.menuFileImport = new TD.SandBar.MenuButtonItem();
      this.menuFileExport = new TD.SandBar.MenuButtonItem();
      this.menuFileRunModule = new TD.SandBar.MenuButtonItem();
      this.menuFileVerifyModule = new TD.SandBar.MenuButtonItem();
      this.menuFileCompile = new TD.SandBar.MenuButtonItem();
      this.menuFileCloseTab = new TD.SandBar.MenuButtonItem();
      this.menuFileExit = new TD.SandBar.MenuButtonItem();
      this.menuEdit = new TD.SandBar.MenuBarItem();
      this.menuEditUndo = new TD.SandBar.MenuButtonItem();
      this.menuEditRedo = new TD.SandBar.MenuButtonItem();
      this.menuEditCut = new TD.SandBar.MenuButtonItem();
      this.menuEditCopy = new TD.SandBar.MenuButtonItem();
      this.menuEditPaste = new TD.SandBar.MenuButtonItem();
      this.menuView = new TD.SandBar.MenuBarItem();
      this.menuViewModuleProperties = new TD.SandBar.MenuButtonItem();
      this.menuViewJournal = new TD.SandBar.MenuButtonItem();
      this.menuViewJournalModule = new TD.SandBar.MenuButtonItem();
      this.menuViewJournalCampaign = new TD.SandBar.MenuButtonItem();
      this.menuViewFactions = new TD.SandBar.MenuButtonItem();
      this.menuViewTwoDA = new TD.SandBar.MenuButtonItem();
      this.menuViewMode = new TD.SandBar.MenuButtonItem();
      this.menuViewModeSelectObjects = new TD.SandBar.MenuButtonItem();
      this.menuViewModePaintObjects = new TD.SandBar.MenuButtonItem();
      this.menuViewModeSelectTerrain = new TD.SandBar.MenuButtonItem();
      this.menuViewModePaintTerrain = new TD.SandBar.MenuButtonItem();
      this.menuViewModeTiles = new TD.SandBar.MenuButtonItem();
      this.menuViewModeSetStartLocation = new TD.SandBar.MenuButtonItem();
      this.menuViewModePaintSpawnPoint = new TD.SandBar.MenuButtonItem();
      this.menuViewModeCreateTransition = new TD.SandBar.MenuButtonItem();
      this.menuViewOptions = new TD.SandBar.MenuButtonItem();
      this.menuPlugins = new TD.SandBar.MenuBarItem();
      this.menuPluginsProcess = new TD.SandBar.MenuButtonItem();
      this.menuHelp = new TD.SandBar.MenuBarItem();
      this.menuHelpHelp = new TD.SandBar.MenuButtonItem();
      this.menuHelpAbout = new TD.SandBar.MenuButtonItem();
      this.menuBarItem1 = new TD.SandBar.MenuBarItem();
      this.menuBarItem2 = new TD.SandBar.MenuBarItem();
      this.menuBarItem3 = new TD.SandBar.MenuBarItem();
      this.menuBarItem4 = new TD.SandBar.MenuBarItem();
      this.menuBarItem5 = new TD.SandBar.MenuBarItem();
      this.imageList = new System.Windows.Forms.ImageList( this.components );
      this.tabbedViewers = new Crownwood.DotNetMagic.Controls.TabbedGroups();
      this.statusBarControl1 = new Crownwood.DotNetMagic.Controls.StatusBarControl();
      this.statusPanel1 = new Crownwood.DotNetMagic.Controls.StatusPanel();
      this.statusPanel2 = new Crownwood.DotNetMagic.Controls.StatusPanel();
      this.statusPanel3 = new Crownwood.DotNetMagic.Controls.StatusPanel();
      this.menuFileCompileAll = new TD.SandBar.MenuButtonItem();
      this.menuFileCompileOpen = new TD.SandBar.MenuButtonItem();
      this.topSandBarDock.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.tabbedViewers)).BeginInit();
      this.SuspendLayout();
      // 
      // sandBarManager1
      // 
      this.sandBarManager1.EnableContextMenu = false;
      this.sandBarManager1.OwnerForm = this;
      // 
      // leftSandBarDock
      // 
      resources.ApplyResources(this.leftSandBarDock, "leftSandBarDock");
      this.leftSandBarDock.Guid = new System.Guid("b574b7eb-db25-4581-aaa7-7fd0c3307271");
      this.leftSandBarDock.Manager = this.sandBarManager1;
      this.leftSandBarDock.Name = "leftSandBarDock";
      // 
      // rightSandBarDock
      // 
      resources.ApplyResources(this.rightSandBarDock, "rightSandBarDock");
      this.rightSandBarDock.Guid = new System.Guid("1ab5000a-753c-4003-879b-4b3b8d01cd85");
      this.rightSandBarDock.Manager = this.sandBarManager1;
      this.rightSandBarDock.Name = "rightSandBarDock";
      // 
      // bottomSandBarDock
      // 
      resources.ApplyResources(this.bottomSandBarDock, "bottomSandBarDock");
      this.bottomSandBarDock.Guid = new System.Guid("ba4d40c5-0970-452a-b840-bdfd0e30a25c");
      this.bottomSandBarDock.Manager = this.sandBarManager1;
      this.bottomSandBarDock.Name = "bottomSandBarDock";
      // 
      // topSandBarDock
      // 
      this.topSandBarDock.Controls.Add(this.toolBarGraphicsOptions);
      this.topSandBarDock.Controls.Add(this.toolBarObjectManipulation);
      this.topSandBarDock.Controls.Add(this.menuBar1);
      resources.ApplyResources(this.topSandBarDock, "topSandBarDock");
      this.topSandBarDock.Guid = new System.Guid("a9545676-11f7-4083-876e-a21a37b5a0e1");
      this.topSandBarDock.Manager = this.sandBarManager1;
      this.topSandBarDock.Name = "topSandBarDock";
      // 
      // toolBarGraphicsOptions
      // 
      this.toolBarGraphicsOptions.DockLine = 1;
      this.toolBarGraphicsOptions.Guid = new System.Guid("4f754e80-a1ae-4f59-85ee-ba3eea05ca0b");
      resources.ApplyResources(this.toolBarGraphicsOptions, "toolBarGraphicsOptions");
      this.toolBarGraphicsOptions.Name = "toolBarGraphicsOptions";
      this.toolBarGraphicsOptions.SurfaceMeshVisible = false;
      // 
      // toolBarObjectManipulation
      // 
      this.toolBarObjectManipulation.AddRemoveButtonsVisible = false;
      this.toolBarObjectManipulation.Closable = false;
      this.toolBarObjectManipulation.DockLine = 2;
      this.toolBarObjectManipulation.Guid = new System.Guid("28a8d592-510d-437c-9871-6d728d176b8e");
      this.toolBarObjectManipulation.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.labelItem1,
            this.dropDownMenuFilters,
            this.dropDownSelection,
            this.buttonItemSnap,
            this.buttonMouseModeSelectObjects,
            this.buttonMouseModePaintObjects,
            this.buttonMouseModeSelectTerrain,
            this.buttonMouseModePaintTerrain,
            this.buttonMouseModeTiles,
            this.buttonMouseModeSetStartLocation,
            this.buttonMouseModePaintSpawnPoint,
            this.buttonMouseModeCreateTransition,
            this.buttonDragSelection});
      resources.ApplyResources(this.toolBarObjectManipulation, "toolBarObjectManipulation");
      this.toolBarObjectManipulation.Name = "toolBarObjectManipulation";
      // 
      // labelItem1
      // 
      resources.ApplyResources(this.labelItem1, "labelItem1");
      // 
      // dropDownMenuFilters
      // 
      this.dropDownMenuFilters.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuFilterShowAll,
            this.menuFilterHideAll,
            this.menuFilterCreatures,
            this.menuFilterDoors,
            this.menuFilterEncounters,
            this.menuFilterItems,
            this.menuFilterPlaceables,
            this.menuFilterSounds,
            this.menuFilterStaticCameras,
            this.menuFilterStores,
            this.menuFilterTriggers,
            this.menuFilterWaypoints,
            this.menuFilterTrees,
            this.menuFilterEnvironmentObjects,
            this.menuFilterLights,
            this.menuFilterPlacedEffects,
            this.menuFilterPlacedEffectHelpers,
            this.menuFilterHookPoints,
            this.menuFilterLightSpheres});
      resources.ApplyResources(this.dropDownMenuFilters, "dropDownMenuFilters");
      this.dropDownMenuFilters.Activate += new System.EventHandler(this.dropDownMenuFilters_Activate);
      this.dropDownMenuFilters.BeforePopup += new TD.SandBar.MenuItemBase.BeforePopupEventHandler(this.dropDownMenuFilters_BeforePopup);
      // 
      // menuFilterShowAll
      // 
      resources.ApplyResources(this.menuFilterShowAll, "menuFilterShowAll");
      this.menuFilterShowAll.Activate += new System.EventHandler(this.menuFilterShowAll_Activate);
      // 
      // menuFilterHideAll
      // 
      resources.ApplyResources(this.menuFilterHideAll, "menuFilterHideAll");
      this.menuFilterHideAll.Activate += new System.EventHandler(this.menuFilterHideAll_Activate);
      // 
      // menuFilterCreatures
      // 
      resources.ApplyResources(this.menuFilterCreatures, "menuFilterCreatures");
      this.menuFilterCreatures.Activate += new System.EventHandler(this.menuChangeInstanceFilter);
      // 
      // menuFilterDoors
      // 
      resources.ApplyResources(this.menuFilterDoors, "menuFilterDoors");
      this.menuFilterDoors.Activate += new System.EventHandler(this.menuChangeInstanceFilter);
      // 
      // menuFilterEncounters
      // 
      resources.ApplyResources(this.menuFilterEncounters, "menuFilterEncounters");
      this.menuFilterEncounters.Activate += new System.EventHandler(this.menuChangeInstanceFilter);
      // 
      // menuFilterItems
      // 
      resources.ApplyResources(this.menuFilterItems, "menuFilterItems");
      this.menuFilterItems.Activate += new System.EventHandler(this.menuChangeInstanceFilter);
      // 
      // menuFilterPlaceables
      // 
      resources.ApplyResources(this.menuFilterPlaceables, "menuFilterPlaceables");
      this.menuFilterPlaceables.Activate += new System.EventHandler(this.menuChangeInstanceFilter);
      // 
      // menuFilterSounds
      // 
      resources.ApplyResources(this.menuFilterSounds, "menuFilterSounds");
      this.menuFilterSounds.Activate += new System.EventHandler(this.menuChangeInstanceFilter);
      // 
      // menuFilterStaticCameras
      // 
      resources.ApplyResources(this.menuFilterStaticCameras, "menuFilterStaticCameras");
      this.menuFilterStaticCameras.Activate += new System.EventHandler(this.menuChangeInstanceFilter);
      // 
      // menuFilterStores
      // 
      resources.ApplyResources(this.menuFilterStores, "menuFilterStores");
      this.menuFilterStores.Activate += new System.EventHandler(this.menuChangeInstanceFilter);
      // 
      // menuFilterTriggers
      // 
      resources.ApplyResources(this.menuFilterTriggers, "menuFilterTriggers");
      this.menuFilterTriggers.Activate += new System.EventHandler(this.menuChangeInstanceFilter);
      // 
      // menuFilterWaypoints
      // 
      resources.ApplyResources(this.menuFilterWaypoints, "menuFilterWaypoints");
      this.menuFilterWaypoints.Activate += new System.EventHandler(this.menuChangeInstanceFilter);
      // 
      // menuFilterTrees
      // 
      resources.ApplyResources(this.menuFilterTrees, "menuFilterTrees");
      this.menuFilterTrees.Activate += new System.EventHandler(this.menuChangeInstanceFilter);
      // 
      // menuFilterEnvironmentObjects
      // 
      resources.ApplyResources(this.menuFilterEnvironmentObjects, "menuFilterEnvironmentObjects");
      this.menuFilterEnvironmentObjects.Activate += new System.EventHandler(this.menuChangeInstanceFilter);
      // 
      // menuFilterLights
      // 
      resources.ApplyResources(this.menuFilterLights, "menuFilterLights");
      this.menuFilterLights.Activate += new System.EventHandler(this.menuChangeInstanceFilter);
      // 
      // menuFilterPlacedEffects
      // 
      resources.ApplyResources(this.menuFilterPlacedEffects, "menuFilterPlacedEffects");
      this.menuFilterPlacedEffects.Activate += new System.EventHandler(this.menuChangeInstanceFilter);
      // 
      // menuFilterPlacedEffectHelpers
      // 
      resources.ApplyResources(this.menuFilterPlacedEffectHelpers, "menuFilterPlacedEffectHelpers");
      this.menuFilterPlacedEffectHelpers.Activate += new System.EventHandler(this.menuChangeInstanceFilter);
      // 
      // menuFilterHookPoints
      // 
      resources.ApplyResources(this.menuFilterHookPoints, "menuFilterHookPoints");
      this.menuFilterHookPoints.Activate += new System.EventHandler(this.menuFilterHookPoints_Activate);
      // 
      // menuFilterLightSpheres
      // 
      this.menuFilterLightSpheres.Checked = true;
      resources.ApplyResources(this.menuFilterLightSpheres, "menuFilterLightSpheres");
      this.menuFilterLightSpheres.Activate += new System.EventHandler(this.menuFilterLightSpheres_Activate);
      // 
      // dropDownSelection
      // 
      this.dropDownSelection.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonSelectionAll,
            this.menuButtonSelectionNone,
            this.menuButtonSelectionCreatures,
            this.menuButtonSelectionDoors,
            this.menuButtonSelectionEncounters,
            this.menuButtonSelectionItems,
            this.menuButtonSelectionPlaceables,
            this.menuButtonSelectionSounds,
            this.menuButtonSelectionStaticCameras,
            this.menuButtonSelectionStores,
            this.menuButtonSelectionTriggers,
            this.menuButtonSelectionWaypoints,
            this.menuButtonSelectionTrees,
            this.menuButtonSelectionPlacedEffects,
            this.menuButtonSelectionEnvironmentObjects,
            this.menuButtonSelectionLights});
      resources.ApplyResources(this.dropDownSelection, "dropDownSelection");
      this.dropDownSelection.Activate += new System.EventHandler(this.dropDownSelection_Activate);
      this.dropDownSelection.BeforePopup += new TD.SandBar.MenuItemBase.BeforePopupEventHandler(this.dropDownSelection_BeforePopup);
      // 
      // menuButtonSelectionAll
      // 
      resources.ApplyResources(this.menuButtonSelectionAll, "menuButtonSelectionAll");
      this.menuButtonSelectionAll.Activate += new System.EventHandler(this.menuChangedSelectionFilter);
      // 
      // menuButtonSelectionNone
      // 
      resources.ApplyResources(this.menuButtonSelectionNone, "menuButtonSelectionNone");
      this.menuButtonSelectionNone.Activate += new System.EventHandler(this.menuChangedSelectionFilter);
      // 
      // menuButtonSelectionCreatures
      // 
      this.menuButtonSelectionCreatures.BeginGroup = true;
      this.menuButtonSelectionCreatures.Checked = true;
      resources.ApplyResources(this.menuButtonSelectionCreatures, "menuButtonSelectionCreatures");
      this.menuButtonSelectionCreatures.Activate += new System.EventHandler(this.menuChangedSelectionFilter);
      // 
      // menuButtonSelectionDoors
      // 
      this.menuButtonSelectionDoors.Checked = true;
      resources.ApplyResources(this.menuButtonSelectionDoors, "menuButtonSelectionDoors");
      this.menuButtonSelectionDoors.Activate += new System.EventHandler(this.menuChangedSelectionFilter);
      // 
      // menuButtonSelectionEncounters
      // 
      this.menuButtonSelectionEncounters.Checked = true;
      resources.ApplyResources(this.menuButtonSelectionEncounters, "menuButtonSelectionEncounters");
      this.menuButtonSelectionEncounters.Activate += new System.EventHandler(this.menuChangedSelectionFilter);
      // 
      // menuButtonSelectionItems
      // 
      this.menuButtonSelectionItems.Checked = true;
      resources.ApplyResources(this.menuButtonSelectionItems, "menuButtonSelectionItems");
      this.menuButtonSelectionItems.Activate += new System.EventHandler(this.menuChangedSelectionFilter);
      // 
      // menuButtonSelectionPlaceables
      // 
      this.menuButtonSelectionPlaceables.Checked = true;
      resources.ApplyResources(this.menuButtonSelectionPlaceables, "menuButtonSelectionPlaceables");
      this.menuButtonSelectionPlaceables.Activate += new System.EventHandler(this.menuChangedSelectionFilter);
      // 
      // menuButtonSelectionSounds
      // 
      this.menuButtonSelectionSounds.Checked = true;
      resources.ApplyResources(this.menuButtonSelectionSounds, "menuButtonSelectionSounds");
      this.menuButtonSelectionSounds.Activate += new System.EventHandler(this.menuChangedSelectionFilter);
      // 
      // menuButtonSelectionStaticCameras
      // 
      this.menuButtonSelectionStaticCameras.Checked = true;
      resources.ApplyResources(this.menuButtonSelectionStaticCameras, "menuButtonSelectionStaticCameras");
      this.menuButtonSelectionStaticCameras.Activate += new System.EventHandler(this.menuChangedSelectionFilter);
      // 
      // menuButtonSelectionStores
      // 
      this.menuButtonSelectionStores.Checked = true;
      resources.ApplyResources(this.menuButtonSelectionStores, "menuButtonSelectionStores");
      this.menuButtonSelectionStores.Activate += new System.EventHandler(this.menuChangedSelectionFilter);
      // 
      // menuButtonSelectionTriggers
      // 
      this.menuButtonSelectionTriggers.Checked = true;
      resources.ApplyResources(this.menuButtonSelectionTriggers, "menuButtonSelectionTriggers");
      this.menuButtonSelectionTriggers.Activate += new System.EventHandler(this.menuChangedSelectionFilter);
      // 
      // menuButtonSelectionWaypoints
      // 
      this.menuButtonSelectionWaypoints.Checked = true;
      resources.ApplyResources(this.menuButtonSelectionWaypoints, "menuButtonSelectionWaypoints");
      this.menuButtonSelectionWaypoints.Activate += new System.EventHandler(this.menuChangedSelectionFilter);
      // 
      // menuButtonSelectionTrees
      // 
      this.menuButtonSelectionTrees.Checked = true;
      resources.ApplyResources(this.menuButtonSelectionTrees, "menuButtonSelectionTrees");
      this.menuButtonSelectionTrees.Activate += new System.EventHandler(this.menuChangedSelectionFilter);
      // 
      // menuButtonSelectionPlacedEffects
      // 
      this.menuButtonSelectionPlacedEffects.Checked = true;
      resources.ApplyResources(this.menuButtonSelectionPlacedEffects, "menuButtonSelectionPlacedEffects");
      this.menuButtonSelectionPlacedEffects.Activate += new System.EventHandler(this.menuChangedSelectionFilter);
      // 
      // menuButtonSelectionEnvironmentObjects
      // 
      this.menuButtonSelectionEnvironmentObjects.Checked = true;
      resources.ApplyResources(this.menuButtonSelectionEnvironmentObjects, "menuButtonSelectionEnvironmentObjects");
      this.menuButtonSelectionEnvironmentObjects.Activate += new System.EventHandler(this.menuChangedSelectionFilter);
      // 
      // menuButtonSelectionLights
      // 
      this.menuButtonSelectionLights.Checked = true;
      resources.ApplyResources(this.menuButtonSelectionLights, "menuButtonSelectionLights");
      this.menuButtonSelectionLights.Activate += new System.EventHandler(this.menuChangedSelectionFilter);
      // 
      // buttonItemSnap
      // 
      this.buttonItemSnap.BeginGroup = true;
      resources.ApplyResources(this.buttonItemSnap, "buttonItemSnap");
      this.buttonItemSnap.Activate += new System.EventHandler(this.buttonItemSnap_Activate);
      // 
      // buttonMouseModeSelectObjects
      // 
      this.buttonMouseModeSelectObjects.BeginGroup = true;
      this.buttonMouseModeSelectObjects.Checked = true;
      resources.ApplyResources(this.buttonMouseModeSelectObjects, "buttonMouseModeSelectObjects");
      this.buttonMouseModeSelectObjects.Activate += new System.EventHandler(this.HandleMouseModeButtonPress);
      // 
      // buttonMouseModePaintObjects
      // 
      resources.ApplyResources(this.buttonMouseModePaintObjects, "buttonMouseModePaintObjects");
      this.buttonMouseModePaintObjects.Activate += new System.EventHandler(this.HandleMouseModeButtonPress);
      // 
      // buttonMouseModeSelectTerrain
      // 
      resources.ApplyResources(this.buttonMouseModeSelectTerrain, "buttonMouseModeSelectTerrain");
      this.buttonMouseModeSelectTerrain.Activate += new System.EventHandler(this.HandleMouseModeButtonPress);
      // 
      // buttonMouseModePaintTerrain
      // 
      resources.ApplyResources(this.buttonMouseModePaintTerrain, "buttonMouseModePaintTerrain");
      this.buttonMouseModePaintTerrain.Activate += new System.EventHandler(this.HandleMouseModeButtonPress);
      // 
      // buttonMouseModeTiles
      // 
      resources.ApplyResources(this.buttonMouseModeTiles, "buttonMouseModeTiles");
      this.buttonMouseModeTiles.Activate += new System.EventHandler(this.HandleMouseModeButtonPress);
      // 
      // buttonMouseModeSetStartLocation
      // 
      this.buttonMouseModeSetStartLocation.BeginGroup = true;
      this.buttonMouseModeSetStartLocation.Image = ((System.Drawing.Image)(resources.GetObject("buttonMouseModeSetStartLocation.Image")));
      resources.ApplyResources(this.buttonMouseModeSetStartLocation, "buttonMouseModeSetStartLocation");
      this.buttonMouseModeSetStartLocation.Activate += new System.EventHandler(this.HandleMouseModeButtonPress);
      // 
      // buttonMouseModePaintSpawnPoint
      // 
      resources.ApplyResources(this.buttonMouseModePaintSpawnPoint, "buttonMouseModePaintSpawnPoint");
      this.buttonMouseModePaintSpawnPoint.Activate += new System.EventHandler(this.HandleMouseModeButtonPress);
      // 
      // buttonMouseModeCreateTransition
      // 
      resources.ApplyResources(this.buttonMouseModeCreateTransition, "buttonMouseModeCreateTransition");
      this.buttonMouseModeCreateTransition.Activate += new System.EventHandler(this.HandleMouseModeButtonPress);
      // 
      // buttonDragSelection
      // 
      this.buttonDragSelection.BeginGroup = true;
      resources.ApplyResources(this.buttonDragSelection, "buttonDragSelection");
      this.buttonDragSelection.Activate += new System.EventHandler(this.buttonDragSelection_Activate);
      // 
      // menuBar1
      // 
      this.menuBar1.Guid = new System.Guid("abe9d88d-497a-4e7c-8447-1a3ca5f72369");
      this.menuBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuFile,
            this.menuEdit,
            this.menuView,
            this.menuPlugins,
            this.menuHelp});
      resources.ApplyResources(this.menuBar1, "menuBar1");
      this.menuBar1.Name = "menuBar1";
      this.menuBar1.OwnerForm = this;
      // 
      // menuFile
      // 
      this.menuFile.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuFileNew,
            this.menuFileOpen,
            this.menuFileOpenDirectory,
            this.menuFileModuleCampaign,
            this.menuFileSave,
            this.menuFileSaveAs,
            this.menuFileSaveDirectory,
            this.menuFileBake,
            this.menuButtonItemBakeAll,
            this.menuFileSharedContent,
            this.menuButtonItemMakeClientMod,
            this.menuButtonOpenConvoScript,
            this.menuFileImport,
            this.menuFileExport,
            this.menuFileRunModule,
            this.menuFileVerifyModule,
            this.menuFileCompile,
            this.menuFileCloseTab,
            this.menuFileExit});
      resources.ApplyResources(this.menuFile, "menuFile");
      // 
      // menuFileNew
      // 
      this.menuFileNew.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuFileNewModule,
            this.menuFileNewArea,
            this.menuFileNewConversation,
            this.menuFileNewScript});
      resources.ApplyResources(this.menuFileNew, "menuFileNew");
      this.menuFileSharedContent.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuFileStageSharedContent,
            this.menuFileManageDownloadServers,
            this.menuFileStageServerContent});
      resources.ApplyResources(this.menuFileSharedContent, "menuFileSharedContent");
      // 
      // menuFileNewModule
      // 
      resources.ApplyResources(this.menuFileNewModule, "menuFileNewModule");
      this.menuFileNewModule.Activate += new System.EventHandler(this.menuFileNewModule_Click);
      // 
      // menuFileNewArea
      // 
      this.menuFileNewArea.BeginGroup = true;
      resources.ApplyResources(this.menuFileNewArea, "menuFileNewArea");
      this.menuFileNewArea.Activate += new System.EventHandler(this.menuFileNewArea_Click);
      // 
      // menuFileNewConversation
      // 
      resources.ApplyResources(this.menuFileNewConversation, "menuFileNewConversation");
      this.menuFileNewConversation.Activate += new System.EventHandler(this.menuFileNewConversation_Click);
      // 
      // menuFileNewScript
      // 
      resources.ApplyResources(this.menuFileNewScript, "menuFileNewScript");
      this.menuFileNewScript.Activate += new System.EventHandler(this.menuFileNewScript_Click);
      // 
      // menuFileOpen
      // 
      resources.ApplyResources(this.menuFileOpen, "menuFileOpen");
      this.menuFileOpen.Activate += new System.EventHandler(this.menuFileOpen_Click);
      // 
      // menuFileOpenDirectory
      // 
      resources.ApplyResources(this.menuFileOpenDirectory, "menuFileOpenDirectory");
      this.menuFileOpenDirectory.Activate += new System.EventHandler(this.menuFileOpenDirectory_Click);
      // 
      // menuFileModuleCampaign
      // 
      resources.ApplyResources(this.menuFileModuleCampaign, "menuFileModuleCampaign");
      this.menuFileModuleCampaign.Activate += new System.EventHandler(this.menuFileModuleCampaign_Click);
      // 
      // menuFileSave
      // 
      resources.ApplyResources(this.menuFileSave, "menuFileSave");
      this.menuFileSave.Activate += new System.EventHandler(this.menuFileSave_Click);
      // 
      // menuFileSaveAs
      // 
      resources.ApplyResources(this.menuFileSaveAs, "menuFileSaveAs");
      this.menuFileSaveAs.Activate += new System.EventHandler(this.menuFileSaveAs_Click);
      // 
      // menuFileSaveDirectory
      // 
      resources.ApplyResources(this.menuFileSaveDirectory, "menuFileSaveDirectory");
      this.menuFileSaveDirectory.Activate += new System.EventHandler(this.menuFileSaveDirectory_Click);
      // 
      // menuFileBake
      // 
      this.menuFileBake.BeginGroup = true;
      resources.ApplyResources(this.menuFileBake, "menuFileBake");
      this.menuFileBake.Activate += new System.EventHandler(this.menuFileBake_Click);
      // 
      // menuButtonItemBakeAll
      // 
      resources.ApplyResources(this.menuButtonItemBakeAll, "menuButtonItemBakeAll");
      this.menuButtonItemBakeAll.Activate += new System.EventHandler(this.menuButtonItemBakeAll_Activate);
      // 
      // menuFileStageSharedContent
      // 
      resources.ApplyResources(this.menuFileStageSharedContent, "menuFileStageSharedContent");
      this.menuFileStageSharedContent.Activate += new System.EventHandler(this.menuFileStageSharedContent_Click);
      // 
      // menuFileManageDownloadServers
      // 
      resources.ApplyResources(this.menuFileManageDownloadServers, "menuFileManageDownloadServers");
      this.menuFileManageDownloadServers.Activate += new System.EventHandler(this.menuFileManageDownloadServers_Activate);
      // 
      // menuFileStageServerContent
      // 
      resources.ApplyResources(this.menuFileStageServerContent, "menuFileStageServerContent");
      this.menuFileStageServerContent.Activate += new System.EventHandler(this.menuFileStageServerContent_Click);
      // 
      // menuButtonItemMakeClientMod
      // 
      resources.ApplyResources(this.menuButtonItemMakeClientMod, "menuButtonItemMakeClientMod");
      this.menuButtonItemMakeClientMod.Activate += new System.EventHandler(this.menuButtonItemMakeClientMod_Activate);
      // 
      // menuButtonOpenConvoScript
      // 
      this.menuButtonOpenConvoScript.BeginGroup = true;
      resources.ApplyResources(this.menuButtonOpenConvoScript, "menuButtonOpenConvoScript");
      this.menuButtonOpenConvoScript.Activate += new System.EventHandler(this.menuButtonOpenConvoScript_Activate);
      // 
      // menuFileImport
      // 
      this.menuFileImport.BeginGroup = true;
      resources.ApplyResources(this.menuFileImport, "menuFileImport");
      this.menuFileImport.Activate += new System.EventHandler(this.menuFileImport_Click);
      // 
      // menuFileExport
      // 
      resources.ApplyResources(this.menuFileExport, "menuFileExport");
      this.menuFileExport.Activate += new System.EventHandler(this.menuFileExport_Click);
      // 
      // menuFileRunModule
      // 
      this.menuFileRunModule.BeginGroup = true;
      resources.ApplyResources(this.menuFileRunModule, "menuFileRunModule");
      this.menuFileRunModule.Activate += new System.EventHandler(this.menuFileRunModule_Click);
      // 
      // menuFileVerifyModule
      // 
      resources.ApplyResources(this.menuFileVerifyModule, "menuFileVerifyModule");
      this.menuFileVerifyModule.Activate += new System.EventHandler(this.menuFileVerifyModule_Click);
      // 
      // menuFileCompile
      // 
      this.menuFileCompile.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuFileCompileAll,
            this.menuFileCompileOpen});
      resources.ApplyResources(this.menuFileCompile, "menuFileCompile");
      // 
      // menuFileCloseTab
      // 
      this.menuFileCloseTab.BeginGroup = true;
      resources.ApplyResources(this.menuFileCloseTab, "menuFileCloseTab");
      this.menuFileCloseTab.Activate += new System.EventHandler(this.menuFileCloseTab_Click);
      // 
      // menuFileExit
      // 
      resources.ApplyResources(this.menuFileExit, "menuFileExit");
      this.menuFileExit.Activate += new System.EventHandler(this.menuFileExit_Click);
      // 
      // menuEdit
      // 
      this.menuEdit.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuEditUndo,
            this.menuEditRedo,
            this.menuEditCut,
            this.menuEditCopy,
            this.menuEditPaste});
      resources.ApplyResources(this.menuEdit, "menuEdit");
      this.menuEdit.BeforePopup += new TD.SandBar.MenuItemBase.BeforePopupEventHandler(this.menuEdit_BeforePopup);
      // 
      // menuEditUndo
      // 
      resources.ApplyResources(this.menuEditUndo, "menuEditUndo");
      this.menuEditUndo.Activate += new System.EventHandler(this.menuEditUndo_Click);
      // 
      // menuEditRedo
      // 
      resources.ApplyResources(this.menuEditRedo, "menuEditRedo");
      this.menuEditRedo.Activate += new System.EventHandler(this.menuEditRedo_Click);
      // 
      // menuEditCut
      // 
      this.menuEditCut.BeginGroup = true;
      resources.ApplyResources(this.menuEditCut, "menuEditCut");
      this.menuEditCut.Activate += new System.EventHandler(this.menuEditCut_Click);
      // 
      // menuEditCopy
      // 
      resources.ApplyResources(this.menuEditCopy, "menuEditCopy");
      this.menuEditCopy.Activate += new System.EventHandler(this.menuEditCopy_Click);
      // 
      // menuEditPaste
      // 
      resources.ApplyResources(this.menuEditPaste, "menuEditPaste");
      this.menuEditPaste.Activate += new System.EventHandler(this.menuEditPaste_Click);
      // 
      // menuView
      // 
      this.menuView.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuViewModuleProperties,
            this.menuViewJournal,
            this.menuViewFactions,
            this.menuViewTwoDA,
            this.menuViewMode,
            this.menuViewOptions});
      resources.ApplyResources(this.menuView, "menuView");
      // 
      // menuViewModuleProperties
      // 
      resources.ApplyResources(this.menuViewModuleProperties, "menuViewModuleProperties");
      this.menuViewModuleProperties.Activate += new System.EventHandler(this.menuViewModuleProperties_Click);
      // 
      // menuViewJournal
      // 
      this.menuViewJournal.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuViewJournalModule,
            this.menuViewJournalCampaign});
      resources.ApplyResources(this.menuViewJournal, "menuViewJournal");
      this.menuViewJournal.BeforePopup += new TD.SandBar.MenuItemBase.BeforePopupEventHandler(this.menuViewJournal_BeforePopup);
      // 
      // menuViewJournalModule
      // 
      resources.ApplyResources(this.menuViewJournalModule, "menuViewJournalModule");
      this.menuViewJournalModule.Activate += new System.EventHandler(this.menuViewJournalModule_Activate);
      // 
      // menuViewJournalCampaign
      // 
      resources.ApplyResources(this.menuViewJournalCampaign, "menuViewJournalCampaign");
      this.menuViewJournalCampaign.Activate += new System.EventHandler(this.menuViewJournalCampaign_Activate);
      // 
      // menuViewFactions
      // 
      resources.ApplyResources(this.menuViewFactions, "menuViewFactions");
      this.menuViewFactions.Activate += new System.EventHandler(this.menuViewFactions_Click);
      // 
      // menuViewTwoDA
      // 
      resources.ApplyResources(this.menuViewTwoDA, "menuViewTwoDA");
      this.menuViewTwoDA.Activate += new System.EventHandler(this.menuViewTwoDA_Click);
      // 
      // menuViewMode
      // 
      this.menuViewMode.BeginGroup = true;
      this.menuViewMode.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuViewModeSelectObjects,
            this.menuViewModePaintObjects,
            this.menuViewModeSelectTerrain,
            this.menuViewModePaintTerrain,
            this.menuViewModeTiles,
            this.menuViewModeSetStartLocation,
            this.menuViewModePaintSpawnPoint,
            this.menuViewModeCreateTransition});
      resources.ApplyResources(this.menuViewMode, "menuViewMode");
      this.menuViewMode.BeforePopup += new TD.SandBar.MenuItemBase.BeforePopupEventHandler(this.menuViewMode_BeforePopup);
      // 
      // menuViewModeSelectObjects
      // 
      resources.ApplyResources(this.menuViewModeSelectObjects, "menuViewModeSelectObjects");
      this.menuViewModeSelectObjects.Activate += new System.EventHandler(this.menuViewModeButton_Activate);
      // 
      // menuViewModePaintObjects
      // 
      resources.ApplyResources(this.menuViewModePaintObjects, "menuViewModePaintObjects");
      this.menuViewModePaintObjects.Activate += new System.EventHandler(this.menuViewModeButton_Activate);
      // 
      // menuViewModeSelectTerrain
      // 
      resources.ApplyResources(this.menuViewModeSelectTerrain, "menuViewModeSelectTerrain");
      this.menuViewModeSelectTerrain.Activate += new System.EventHandler(this.menuViewModeButton_Activate);
      // 
      // menuViewModePaintTerrain
      // 
      resources.ApplyResources(this.menuViewModePaintTerrain, "menuViewModePaintTerrain");
      this.menuViewModePaintTerrain.Activate += new System.EventHandler(this.menuViewModeButton_Activate);
      // 
      // menuViewModeTiles
      // 
      resources.ApplyResources(this.menuViewModeTiles, "menuViewModeTiles");
      this.menuViewModeTiles.Activate += new System.EventHandler(this.menuViewModeButton_Activate);
      // 
      // menuViewModeSetStartLocation
      // 
      resources.ApplyResources(this.menuViewModeSetStartLocation, "menuViewModeSetStartLocation");
      this.menuViewModeSetStartLocation.Activate += new System.EventHandler(this.menuViewModeButton_Activate);
      // 
      // menuViewModePaintSpawnPoint
      // 
      resources.ApplyResources(this.menuViewModePaintSpawnPoint, "menuViewModePaintSpawnPoint");
      this.menuViewModePaintSpawnPoint.Activate += new System.EventHandler(this.menuViewModeButton_Activate);
      // 
      // menuViewModeCreateTransition
      // 
      resources.ApplyResources(this.menuViewModeCreateTransition, "menuViewModeCreateTransition");
      this.menuViewModeCreateTransition.Activate += new System.EventHandler(this.menuViewModeButton_Activate);
      // 
      // menuViewOptions
      // 
      this.menuViewOptions.BeginGroup = true;
      resources.ApplyResources(this.menuViewOptions, "menuViewOptions");
      this.menuViewOptions.Activate += new System.EventHandler(this.menuViewOptions_Click);
      // 
      // menuPlugins
      // 
      this.menuPlugins.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuPluginsProcess});
      resources.ApplyResources(this.menuPlugins, "menuPlugins");
      // 
      // menuPluginsProcess
      // 
      resources.ApplyResources(this.menuPluginsProcess, "menuPluginsProcess");
      this.menuPluginsProcess.Activate += new System.EventHandler(this.menuPluginsProcess_Activate);
      // 
      // menuHelp
      // 
      this.menuHelp.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuHelpHelp,
            this.menuHelpAbout});
      resources.ApplyResources(this.menuHelp, "menuHelp");
      // 
      // menuHelpHelp
      // 
      resources.ApplyResources(this.menuHelpHelp, "menuHelpHelp");
      this.menuHelpHelp.Activate += new System.EventHandler(this.menuHelpHelp_Click);
      // 
      // menuHelpAbout
      // 
      this.menuHelpAbout.BeginGroup = true;
      resources.ApplyResources(this.menuHelpAbout, "menuHelpAbout");
      this.menuHelpAbout.Activate += new System.EventHandler(this.menuHelpAbout_Click);
      // 
      // menuBarItem1
      // 
      resources.ApplyResources(this.menuBarItem1, "menuBarItem1");
      // 
      // menuBarItem2
      // 
      resources.ApplyResources(this.menuBarItem2, "menuBarItem2");
      // 
      // menuBarItem3
      // 
      resources.ApplyResources(this.menuBarItem3, "menuBarItem3");
      // 
      // menuBarItem4
      // 
      this.menuBarItem4.MdiWindowList = true;
      resources.ApplyResources(this.menuBarItem4, "menuBarItem4");
      // 
      // menuBarItem5
      // 
      resources.ApplyResources(this.menuBarItem5, "menuBarItem5");
      // 
      // imageList
      // 
      this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
      this.imageList.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList.Images.SetKeyName(0, "areas.png");
      this.imageList.Images.SetKeyName(1, "conversation.png");
      this.imageList.Images.SetKeyName(2, "scripts.png");
      // 
      // tabbedViewers
      // 
      this.tabbedViewers.AllowDrop = true;
      this.tabbedViewers.AtLeastOneLeaf = true;
      resources.ApplyResources(this.tabbedViewers, "tabbedViewers");
      this.tabbedViewers.Name = "tabbedViewers";
      this.tabbedViewers.ProminentLeaf = null;
      this.tabbedViewers.ResizeBarColor = System.Drawing.SystemColors.Control;
      this.tabbedViewers.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
      // 
      // statusBarControl1
      // 
      resources.ApplyResources(this.statusBarControl1, "statusBarControl1");
      this.statusBarControl1.Name = "statusBarControl1";
      this.statusBarControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
      // 
      // statusPanel1
      // 
      resources.ApplyResources(this.statusPanel1, "statusPanel1");
      this.statusPanel1.Name = "statusPanel1";
      // 
      // statusPanel2
      // 
      resources.ApplyResources(this.statusPanel2, "statusPanel2");
      this.statusPanel2.Name = "statusPanel2";
      // 
      // statusPanel3
      // 
      resources.ApplyResources(this.statusPanel3, "statusPanel3");
      this.statusPanel3.Name = "statusPanel3";
      // 
      // menuFileCompileAll
      // 
      resources.ApplyResources(this.menuFileCompileAll, "menuFileCompileAll");
      this.menuFileCompileAll.Activate += new System.EventHandler(this.menuFileCompileAll_Activate);
      // 
      // menuFileCompileOpen
      // 
      resources.ApplyResources(this.menuFileCompileOpen, "menuFileCompileOpen");
      this.menuFileCompileOpen.Activate += new System.EventHandler(this.menuFileCompileOpen_Activate);
      // 
      // $this
      // 
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.tabbedViewers);
      this.Controls.Add(this.statusBarControl1);
      this.Controls.Add(this.leftSandBarDock);
      this.Controls.Add(this.rightSandBarDock);
      this.Controls.Add(this.bottomSandBarDock);
      this.Controls.Add(this.topSandBarDock);
      this.Name = "IxvaBexMainForm";
      this.Closed += new System.EventHandler(this.IxvaBexMainForm_Closed);
      this.Closing += new System.ComponentModel.CancelEventHandler(this.IxvaBexMainForm_Closing);
      this.topSandBarDock.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.tabbedViewers)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
