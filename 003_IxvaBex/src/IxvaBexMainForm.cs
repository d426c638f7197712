/*
 * Main application window. It owns the docking tool windows, the menus and toolbars, the property
 * grid, the search and verify result panels, and the currently loaded module. Other code reaches
 * it through the static App property and the static accessors for the tick timer, frame timing,
 * script compiler, plugin host and version control manager. The constructor builds the designer
 * layout and then adds the Find menu item. StartupWindow must run afterwards: it records the UI
 * thread, runs Initialize while hidden and with layout suspended, shows and raises the window,
 * closes the splash screen, and only then hooks application exit and idle processing.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using Crownwood.DotNetMagic.Docking;
using IxvaBex.Plugins;
using IxvaBex.NWN2.Views;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.UI;
using IxvaBex.NWN2.Dialogs;
using DaltaVex.IO;

namespace IxvaBex
{
    /// <summary>
    /// The main application window for the IxvaBex.
    ///
    /// Provides the DotNetMagic.DockingManager for the application and handles
    /// all interaction with the various tools windows in the toolset.
    /// </summary>
    public partial class IxvaBexMainForm
        :   System.Windows.Forms.Form
    {
        /// <summary>
        /// Designer container for components that need disposing with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Backing store for AutosaveTemporarilyDisabled. The property reads and writes it with no
        /// side effects.
        /// </summary>
        private bool m_bAutosaveTemporarilyDisabled;
        private bool m_bBakingAll;
        /// <summary>
        /// Backing store for Dirty. Setting it only stores the flag; it raises no event and does
        /// not touch the title.
        /// </summary>
        private bool m_bDirty;
        private IxvaBex.NWN2.Views.NWN2AreaViewer m_cBakingAllView;

        // string constants
        private const string BrokenBakesText = "These areas did not bake right, so players may not be able to enter them. Each was baked 3 times and checked; where an area had a bake before, that one was kept.\n\nOpen the area, check that its ground shows, and bake it again.";

        #region Fields
        /// <summary>
        /// DotNetMagic docking manager instance
        /// </summary>
        private Crownwood.DotNetMagic.Docking.DockingManager m_cDockingManager;

        /// <summary>
        /// Content window groups for left and right dock containers
        /// </summary>
        private Crownwood.DotNetMagic.Docking.WindowContent m_cLeftDock;
        private Crownwood.DotNetMagic.Docking.WindowContent m_cRightDock;

        /// <summary>
        /// Content window for the properties grid view
        /// </summary>
        private Crownwood.DotNetMagic.Docking.Content m_cPropertiesView;

        /// <summary>
        /// Content window for the conversation search results
        /// </summary>
        private Crownwood.DotNetMagic.Docking.Content m_cConversationSearchContent;

        /// <summary>
        /// Content window for the script search results
        /// </summary>
        private Crownwood.DotNetMagic.Docking.Content m_cScriptSearchContent;
        /// <summary>
        /// verify output window contents
        /// </summary>
        private IxvaBex.NWN2.UI.NWN2VerifyOutputControl m_cVerifyOutput;

        /// <summary>
        /// Exposed through ConversationSearchResults; the docked Content that hosts it is kept
        /// separately in m_cConversationSearchContent.
        /// </summary>
        private NWN2ConversationSearchResultsControl m_cConversationSearchResults;

        /// <summary>
        /// Exposed through ScriptSearchResults; the docked Content that hosts it is kept separately
        /// in m_cScriptSearchContent.
        /// </summary>
        private NWN2ScriptSearchResultsControl m_cScriptSearchResults;

        /// <summary>
        /// Content window for the verify output window
        /// </summary>
        private Crownwood.DotNetMagic.Docking.Content m_cVerifyContent;

        /// <summary>
        /// Property grid control instance
        /// </summary>
        private IxvaBex.NWN2.Views.NWN2PropertyGrid m_cPropertyGrid;

        /// <summary>
        /// The currently loaded module
        /// </summary>
        private NWN2GameModule m_cModule;

        /// <summary>
        /// The campaign that we are currently choosing for
        /// </summary>
        private IxvaBex.NWN2.Data.NWN2GameModule m_cCampaignChosenFor;

     

        /// <summary>
        /// prevent us reentering ourselves when we modify the title
        /// </summary>
        private bool m_bWritingTitle;


        #endregion Fields

        #region Views and Controls
        private NWN2AreaContentsView m_cAreaContents;

        private NWN2BlueprintView m_cBlueprintView;

        private IxvaBex.NWN2.Views.NWN2TerrainEditorForm m_cTerrainEditor;

        private IxvaBex.NWN2.Views.NWN2TileView m_cTileView;

        private IxvaBex.NWN2.Views.NWN2ModuleAreaList m_cModuleAreaList;

        private IxvaBex.NWN2.Views.NWN2ResourceTree m_cConversationTree;

        private IxvaBex.NWN2.Views.NWN2ResourceTree m_cScriptTree;

        private Crownwood.DotNetMagic.Controls.TabbedGroups tabbedViewers;

        private Crownwood.DotNetMagic.Controls.StatusBarControl statusBarControl1;

        private Crownwood.DotNetMagic.Controls.StatusPanel statusPanel1;

        private Crownwood.DotNetMagic.Controls.StatusPanel statusPanel2;

        private Crownwood.DotNetMagic.Controls.StatusPanel statusPanel3;
        #endregion Views and Controls

        #region Tool and Menu bars

        private TD.SandBar.SandBarManager sandBarManager1;
        private TD.SandBar.ToolBarContainer leftSandBarDock;
        private TD.SandBar.ToolBarContainer rightSandBarDock;
        private TD.SandBar.ToolBarContainer bottomSandBarDock;
        private TD.SandBar.ToolBarContainer topSandBarDock;

        private TD.SandBar.MenuBar menuBar1;
        private TD.SandBar.MenuBarItem menuBarItem1;
        private TD.SandBar.MenuBarItem menuBarItem2;
        private TD.SandBar.MenuBarItem menuBarItem3;
        private TD.SandBar.MenuBarItem menuBarItem4;
        private TD.SandBar.MenuBarItem menuBarItem5;

        private TD.SandBar.MenuBarItem menuFile;
        private TD.SandBar.MenuButtonItem menuFileNew;
        private TD.SandBar.MenuButtonItem menuFileNewModule;
        private TD.SandBar.MenuButtonItem menuFileNewArea;
        private TD.SandBar.MenuButtonItem menuFileNewConversation;
        private TD.SandBar.MenuButtonItem menuFileNewScript;
        private TD.SandBar.MenuButtonItem menuFileOpen;
        private TD.SandBar.MenuButtonItem menuFileOpenDirectory;
        private TD.SandBar.MenuButtonItem menuFileModuleCampaign;
        private TD.SandBar.MenuButtonItem menuFileSave;
        private TD.SandBar.MenuButtonItem menuFileSaveAs;
        private TD.SandBar.MenuButtonItem menuFileSaveDirectory;
        private TD.SandBar.MenuButtonItem menuFileCloseTab;
        private TD.SandBar.MenuButtonItem menuFileImport;
        private TD.SandBar.MenuButtonItem menuFileExport;
        private TD.SandBar.MenuButtonItem menuFileRunModule;
        private TD.SandBar.MenuButtonItem menuFileVerifyModule;
        private TD.SandBar.MenuButtonItem menuFileExit;

        private TD.SandBar.MenuBarItem menuEdit;
        private TD.SandBar.MenuButtonItem menuEditUndo;
        private TD.SandBar.MenuButtonItem menuEditRedo;
        private TD.SandBar.MenuButtonItem menuEditCut;
        private TD.SandBar.MenuButtonItem menuEditCopy;
        private TD.SandBar.MenuButtonItem menuEditPaste;
        private TD.SandBar.MenuButtonItem menuEditFind;
        /// <summary>
        /// Starts null and is created on demand by ShowFind. It is created again once the previous
        /// instance has been disposed.
        /// </summary>
        private NWN2FindDialog m_cFindDialog = null as NWN2FindDialog;


        private TD.SandBar.MenuBarItem menuView;
        private TD.SandBar.MenuButtonItem menuViewModuleProperties;
        private TD.SandBar.MenuButtonItem menuViewJournal;
        private TD.SandBar.MenuButtonItem menuViewFactions;
        private TD.SandBar.MenuButtonItem menuViewTwoDA;
        private TD.SandBar.MenuButtonItem menuViewOptions;

        private TD.SandBar.MenuBarItem menuPlugins;

        private TD.SandBar.MenuBarItem menuHelp;
        private TD.SandBar.MenuButtonItem menuHelpHelp;
        private TD.SandBar.MenuButtonItem menuHelpAbout;

        private IxvaBex.NWN2.UI.GraphicsPreferencesToolBar toolBarGraphicsOptions;

        private TD.SandBar.ToolBar toolBarObjectManipulation;

        private TD.SandBar.DropDownMenuItem dropDownMenuFilters;
        private TD.SandBar.MenuButtonItem menuFilterCreatures;
        private TD.SandBar.MenuButtonItem menuFilterDoors;
        private TD.SandBar.MenuButtonItem menuFilterEncounters;
        private TD.SandBar.MenuButtonItem menuFilterItems;
        private TD.SandBar.MenuButtonItem menuFilterPlaceables;
        private TD.SandBar.MenuButtonItem menuFilterSounds;
        private TD.SandBar.MenuButtonItem menuFilterStaticCameras;
        private TD.SandBar.MenuButtonItem menuFilterStores;
        private TD.SandBar.MenuButtonItem menuFilterTriggers;
        private TD.SandBar.MenuButtonItem menuFilterWaypoints;

        private TD.SandBar.ButtonItem buttonMouseModeSelectObjects;
        private TD.SandBar.ButtonItem buttonMouseModePaintObjects;
        private TD.SandBar.ButtonItem buttonMouseModeSelectTerrain;
        private TD.SandBar.ButtonItem buttonMouseModePaintTerrain;
        private TD.SandBar.ButtonItem buttonMouseModeTiles;
        private TD.SandBar.ButtonItem buttonMouseModeSetStartLocation;
        private TD.SandBar.ButtonItem buttonMouseModePaintSpawnPoint;
        private TD.SandBar.ButtonItem buttonMouseModeCreateTransition;

        private TD.SandBar.MenuButtonItem menuFilterTrees;
        private TD.SandBar.MenuButtonItem menuFilterEnvironmentObjects;
        private TD.SandBar.MenuButtonItem menuFilterLights;

        private TD.SandBar.MenuButtonItem menuViewModeSelectObjects;
        private TD.SandBar.MenuButtonItem menuViewModePaintObjects;
        private TD.SandBar.MenuButtonItem menuViewModeSelectTerrain;
        private TD.SandBar.MenuButtonItem menuViewModePaintTerrain;
        private TD.SandBar.MenuButtonItem menuViewModeTiles;
        private TD.SandBar.MenuButtonItem menuViewModeSetStartLocation;
        private TD.SandBar.MenuButtonItem menuViewModePaintSpawnPoint;
        private TD.SandBar.MenuButtonItem menuViewModeCreateTransition;
        private TD.SandBar.MenuButtonItem menuViewMode;
        private System.Windows.Forms.ImageList imageList;
        private TD.SandBar.MenuButtonItem menuViewJournalModule;
        private TD.SandBar.MenuButtonItem menuViewJournalCampaign;
        private TD.SandBar.MenuButtonItem menuFilterPlacedEffects;
        private TD.SandBar.ButtonItem buttonItemSnap;
        private TD.SandBar.DropDownMenuItem dropDownSelection;
        private TD.SandBar.LabelItem labelItem1;
        private TD.SandBar.MenuButtonItem menuButtonSelectionCreatures;
        private TD.SandBar.MenuButtonItem menuButtonSelectionDoors;
        private TD.SandBar.MenuButtonItem menuButtonSelectionEncounters;
        private TD.SandBar.MenuButtonItem menuButtonSelectionItems;
        private TD.SandBar.MenuButtonItem menuButtonSelectionPlaceables;
        private TD.SandBar.MenuButtonItem menuButtonSelectionSounds;
        private TD.SandBar.MenuButtonItem menuButtonSelectionStaticCameras;
        private TD.SandBar.MenuButtonItem menuButtonSelectionStores;
        private TD.SandBar.MenuButtonItem menuButtonSelectionTriggers;
        private TD.SandBar.MenuButtonItem menuButtonSelectionWaypoints;
        private TD.SandBar.MenuButtonItem menuButtonSelectionTrees;
        private TD.SandBar.MenuButtonItem menuButtonSelectionEnvironmentObjects;
        private TD.SandBar.MenuButtonItem menuButtonSelectionLights;
        private TD.SandBar.MenuButtonItem menuButtonSelectionPlacedEffects;
        private TD.SandBar.MenuButtonItem menuButtonSelectionAll;
        private TD.SandBar.MenuButtonItem menuPluginsProcess;
        private TD.SandBar.MenuButtonItem menuFilterPlacedEffectHelpers;
        private TD.SandBar.MenuButtonItem menuFileCompile;
        private TD.SandBar.MenuButtonItem menuFilterShowAll;
        private TD.SandBar.MenuButtonItem menuFilterHideAll;
        private TD.SandBar.MenuButtonItem menuButtonSelectionNone;

        #endregion Controls

        private TD.SandBar.MenuButtonItem menuFileBake;
        private TD.SandBar.ButtonItem buttonDragSelection;
        private TD.SandBar.MenuButtonItem menuFilterHookPoints;
        private TD.SandBar.MenuButtonItem menuFilterLightSpheres;

        private TD.SandBar.MenuButtonItem menuButtonOpenConvoScript;

        /// <summary>
        /// Managed id of the thread that called StartupWindow. It stays 0 until that call.
        /// </summary>
        private static int ms_iMainThreadId;

        [Browsable(false)]
        public NWN2PropertyGrid DefaultPropertyGrid
        {
            get
            {
                return m_cPropertyGrid;
            }
        }

        [Browsable(false)]
        public bool Dirty
        {
            // Plain assignment. Setting true twice or false on a clean form has no further effect.
            set { this.m_bDirty = value; }
            get { return this.m_bDirty; }
        }

        public bool SurfaceMeshVisible
        {
            // Holds no state of its own. The value lives in the graphics options toolbar, so
            // reading it always reflects that toolbar's current setting.
            set { this.toolBarGraphicsOptions.SurfaceMeshVisible = value; }
            get { return this.toolBarGraphicsOptions.SurfaceMeshVisible; }
        }

        public bool SnapOn
        {
            get
            {
                // Read-only. Snapping changes only when the snap toolbar button is toggled.
                return this.buttonItemSnap.Checked;
            }
        }

        public string ToolbarLayout
        {
            get
            {
                // The true argument is passed straight to the toolbar manager. A string read from
                // this getter can be handed back to the setter to restore the toolbar arrangement.
                return sandBarManager1.GetLayout(true);
            }
            set
            {
                sandBarManager1.SetLayout(value);
            }
        }

        /// <summary>
        /// The currently loaded module
        /// </summary>
        public NWN2GameModule Module
        {
            get
            {
                return m_cModule;
            }
            set
            {
                // The previous module is captured before the field is overwritten, so the event
                // arguments carry it. Assigning the same module again still raises the event, with
                // old and new being equal.
                NWN2GameModule cOldModule = m_cModule;
                m_cModule = value;

                // With no subscribers nothing is raised. Handlers run after m_cModule is updated,
                // so reading Module inside a handler returns the new value.
                if (ModuleChanged != null)
                    ModuleChanged(this, new ModuleChangedEventArgs(cOldModule));
            }
        }

        /// <summary>
        /// The document content view for the properties view grid
        /// </summary>
        public Content PropertiesView
        {
            get
            {
                return m_cPropertiesView;
            }
        }

        public NWN2AreaContentsView AreaContents
        {
            get
            {
                return m_cAreaContents;
            }
        }

        public NWN2BlueprintView BlueprintView
        {
            get
            {
                return m_cBlueprintView;
            }
        }

        public NWN2VerifyOutputControl VerifyOutput
        {
            get
            {
                return m_cVerifyOutput;
            }
        }

        public NWN2ConversationSearchResultsControl ConversationSearchResults
        {
            get
            {
                return m_cConversationSearchResults;
            }
        }

        public NWN2ScriptSearchResultsControl ScriptSearchResults
        {
            get
            {
                return m_cScriptSearchResults;
            }
        }

        public Content VerifyContent
        {
            get
            {
                return m_cVerifyContent;
            }
        }

        public NWN2TerrainEditorForm TerrainEditor
        {
            get { return m_cTerrainEditor; }
        }

        public NWN2TileView TileView
        {
            get { return m_cTileView; }
        }

        /// <summary>
        /// Access to the main form instance
        /// </summary>
        public static IxvaBexMainForm App
        {
            // Static and shared by all callers. Nothing in this code assigns it, so it stays null
            // until some caller sets it.
            get { return IxvaBexMainForm.m_cAppInstance; }
            set { IxvaBexMainForm.m_cAppInstance = value; }
        }

        private string m_sTitle = "";

        /// <summary>
        /// Read-only access to the shared static timer; callers can subscribe to its ticks but
        /// cannot replace it.
        /// </summary>
        public static System.Windows.Forms.Timer TickTimer
        {
            get { return IxvaBexMainForm.ms_cTickTimer; }
        }

        /// <summary>
        /// Timestamps behind TimeDelta. When the current time is 0.05 seconds after the last time,
        /// TimeDelta is 50 ms. Before either is assigned both hold DateTime.MinValue, so TimeDelta
        /// is zero.
        /// </summary>
        private static DateTime ms_cLastDateTime;
        private static DateTime ms_cLastAutoSaveTime;
        private static DateTime ms_cCurrentDateTime;
        public static TimeSpan TimeDelta
        {
            get
            {
                return IxvaBexMainForm.ms_cCurrentDateTime.Subtract(IxvaBexMainForm.ms_cLastDateTime);
            }
        }

        /// <summary>
        /// Static backing field for Compiler; the property is read-only.
        /// </summary>
        private static IScriptCompiler ms_pCompiler;
        public static IScriptCompiler Compiler
        {
            get { return IxvaBexMainForm.ms_pCompiler; }
        }

        public static NWN2PluginHost PluginHost
        {
            get { return IxvaBexMainForm.ms_pPluginHost; }
        }



        public static INWN2VersionControlManager VersionControlManager
        {
            get { return IxvaBexMainForm.ms_pVersionControlManager; }
        }

        
        public static String TemplatesDirectory
        {
            // The result is always the base directory plus "IxvaBex\Templates". For example, a
            // base of "D:\Game" gives "D:\Game\IxvaBex\Templates".
            get { return Path.Combine( ResourceManager.Instance.BaseDirectory, "IxvaBex/Templates" ); }
        }

        public static String ModulesDirectory
        {
            get {
                // The user's preferred module folder may be empty, missing on disk, or null.
                String sPath = IxvaBexPreferences.Instance.General.DefaultModulePath;
                // Falls back to a fixed subfolder of the user's personal documents folder.
                // Directory.Exists returns false for null, so a null preference also takes this
                // branch. For example, an empty preference yields the documents folder plus the
                // relative path; an existing "C:\Mods" is returned unchanged.
                if (sPath == string.Empty || !Directory.Exists(sPath))
                    sPath = Path.Combine( Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Neverwinter Nights 2/modules");
                // Whitespace is trimmed from whichever path was chosen, after the existence check
                // has run on the untrimmed value.
                return sPath.Trim();
            }
        }

        [Browsable(false)]
        public System.Version ToolsetVersion
        {
            get
            {
                // Uses the assembly that contains this form, so the version comes from the toolset
                // executable itself and not from any plugin that reads the property.
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            }
        }


        /// <summary>
        /// Exposes the flag with no side effects.
        /// </summary>
        public bool AutosaveTemporarilyDisabled
        {
            get { return this.m_bAutosaveTemporarilyDisabled; }
            set { this.m_bAutosaveTemporarilyDisabled = value; }
        }
        /// <summary>
        /// Exposed read-only through ContentManager; nothing in this code assigns it.
        /// </summary>
        private DaltaVex.Downloader.ContentManager m_contentManager;
        private TD.SandBar.MenuButtonItem menuFileSharedContent;
        private TD.SandBar.MenuButtonItem menuFileStageSharedContent;
        private TD.SandBar.MenuButtonItem menuFileStageServerContent;
        private TD.SandBar.MenuButtonItem menuFileManageDownloadServers;
        private TD.SandBar.MenuButtonItem menuButtonItemMakeClientMod;
        private TD.SandBar.MenuButtonItem menuButtonItemBakeAll;
        /// <summary>
        /// Kept as a field so the same open-resource dialog instance can be reused across calls.
        /// </summary>
        private IxvaBex.NWN2.UI.NWN2OpenResourceDialog pOpenResxDlg;
        public DaltaVex.Downloader.ContentManager ContentManager { get { return m_contentManager; } }
        
        private TD.SandBar.MenuButtonItem menuFileCompileAll;
        private TD.SandBar.MenuButtonItem menuFileCompileOpen;




        /// <summary>
        /// Order matters. The three Use calls run before InitializeComponent, and AddFindMenu runs
        /// after it because it adds to menuEdit, which InitializeComponent creates.
        /// </summary>
        public IxvaBexMainForm()
        {
            LambUnblock.Use();
            LambGameFolder.Use();
            LambLanguage.Use();
            InitializeComponent();

            AddFindMenu();
            
        }

        private void AddFindMenu()
        {
            // The Find item is built in code rather than by the designer, and its caption is
            // looked up from localized resources by key.
            menuEditFind = new TD.SandBar.MenuButtonItem();
            menuEditFind.Text = OEILocalization.RMManager.GetString(GetType(), "ES_IxvaBex_menuEditFind");
            menuEditFind.Shortcut = Shortcut.CtrlShiftF;
            // BeginGroup starts a new visual group in the Edit menu, separating Find from the
            // clipboard commands above it.
            menuEditFind.BeginGroup = true;
            // Both the menu click and the Ctrl+Shift+F shortcut route through ShowFind, so they
            // behave the same way.
            menuEditFind.Activate += (object oSender, EventArgs eArgs)=>
                    {
                        ShowFind();
                    };
            // Appended last, so Find appears at the bottom of the Edit menu. This would throw if
            // menuEdit had not been created yet.
            this.menuEdit.Items.Add(this.menuEditFind);
        }

        public void ShowFind()
        {
            // Closing a modeless form disposes it, so a dialog the user closed is replaced by a
            // fresh one instead of being reused.
            if (m_cFindDialog == null || m_cFindDialog.IsDisposed)
            {
                m_cFindDialog = new NWN2FindDialog();
            }
            // Show(this) makes the main form the owner, so the dialog stays above it and minimizes
            // with it. This runs only when the dialog is hidden.
            if (!m_cFindDialog.Visible)
            {
                m_cFindDialog.Show(this);
            }
            // Runs on every call, so invoking Find again focuses the existing dialog rather than
            // opening a second one.
            m_cFindDialog.Activate();
        }

        
        
        /// <summary>
        /// Used to show the main form, after the splash screen has closed.
        /// It was hidden to give the splash screen something to focus on.
        /// </summary>
        public void StartupWindow()
        {
            // cache this.
            ms_iMainThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;

            // The window is hidden during Initialize, and layout is suspended so the controls
            // added there are laid out once at ResumeLayout instead of after each addition.
            this.Hide();
            this.SuspendLayout();
            this.Initialize();
            this.ResumeLayout();
            this.Show();

            // Brings the newly shown window to the foreground ahead of the splash screen.
            NWN2.UI.WindowFront.Raise(this);

            // The splash closes only after the main window is visible and raised, so focus has
            // somewhere to go.
            NWN2.UI.NWN2SplashScreenForm.Instance.SafeClose();

            // Exit and idle handlers are attached last, so idle work cannot start before
            // Initialize has finished. Calling StartupWindow a second time would attach each
            // handler again.
            Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
            Application.Idle += new EventHandler(Application_Idle);
        }
    }
}
