/*
 * A user control that edits the current selection through a property grid shown as one tab among
 * creature, inventory, store and appearance pages and a 3D preview panel, with a toolbar above
 * them. Assigning SelectedObjects wraps each object in a PropertyGridSurrogate for the grid,
 * passes the raw selection and a read-only flag to every INWN2PropertyPage tab, then rebuilds the
 * preview and resizes the panel. When a grid value changes, the change goes to
 * PropertyChangeAction, is copied from edited blueprints to matching instances across the module's
 * areas unless the None change type is checked, and is raised again as ValueChanged with the
 * top-level property name. The Load handler builds the tabs and subscribes to static camera and
 * template events, and Dispose removes those subscriptions and shuts down graphics. The toolbar
 * menus import and export scripts, variables, tints and day/night stage settings as XML files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using VisualHint.SmartPropertyGrid;
using Crownwood.DotNetMagic.Controls;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.TypedCollections;
using IxvaBex.NWN2.UI.PropertyTabs;
using IxvaBex.NWN2.NetDisplay;
using DaltaVex.Actions;
using DaltaVex.UI;
using DaltaVex.Utils;
using DaltaVex.NetDisplay;
using DaltaVex.TORMERENMath;
using DaltaVex.IO;
using System.Numerics;
using ButtonItem = TD.SandBar.ButtonItem;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;
using PropertyChangedEventArgs = VisualHint.SmartPropertyGrid.PropertyChangedEventArgs;


namespace IxvaBex.NWN2.Views
{
	public partial class NWN2PropertyGrid : UserControl
	{
        /// <summary>
        /// True only when the grid's selection is non-empty and every object in it is a blueprint,
        /// or a surrogate whose OriginalObject is one. Because UpdateSurrogates fills the grid with
        /// surrogates, the surrogate branch is the one normally taken. The first object that is
        /// neither returns false at once, so a selection of one blueprint and one instance gives
        /// false. An empty selection never sets the flag and also gives false.
        /// </summary>
        [Browsable(false)]
        public bool IsEditingBlueprints
        {
            get
            {
                // In the designer there is no real selection to inspect, so this reports false.
                if (CommonUtils.DesignMode)
                    return false;
                object[] aaoSelectedObjects = this.propertyGrid.SelectedObjects;
                bool bIsTargeting = false;
                foreach (object oSelectedObject in aaoSelectedObjects)
                {
                    if (oSelectedObject is INWN2Blueprint)
                    {
                        bIsTargeting = true;
                    }
                    else
                    {
                        PropertyGridSurrogate cSurrogate = oSelectedObject as PropertyGridSurrogate;

                        if ((cSurrogate != null) && (cSurrogate.OriginalObject is INWN2Blueprint))
                        {
                            bIsTargeting = true;
                        }
                        else
                        {
                            return false; // its not all selected objects are blueprints, not really blueprint editing
                        }
                    }
                }
                return bIsTargeting;
            }

        }
        
        /// <summary>
        /// Signature of ValueChanged. The arguments carry the whole raw selection, the blueprint
        /// change type, the name of the top-level property that changed, and its previous and new
        /// values.
        /// </summary>
        public delegate void NWN2PropertyValueChangedHandler(object sender, NWN2PropertyValueChangedEventArgs args);

        /// <summary>
        /// Raised only by the preview toolbar button, after ShowPreview has been toggled.
        /// </summary>
        public event EventHandler PreviewStateChanged;

        /// <summary>
        /// Raised by propertyGrid_PropertyChanged after the change has been recorded and copied to
        /// blueprint instances. Exceptions thrown by handlers are caught there and shown in a
        /// message box.
        /// </summary>
        public event NWN2PropertyGrid.NWN2PropertyValueChangedHandler ValueChanged;

        /// <summary>
        /// Undo context that ActionManager switches to whenever this control gets focus or is
        /// entered.
        /// </summary>
        private object m_oUndoAssociatedObject = null;

		/// <summary>
		/// The selection exactly as callers gave it. The grid shows surrogates built from it, while
		/// the pages, the preview, export and the import/export menus read this array, mostly its
		/// first element.
		/// </summary>
		private object[] m_oSelectedObjects = null;

        /// <summary>
        /// Set in the Load handler. Until then ShowPreview only stores its value,
        /// ShowBlueprintChangeToolbarButtons reports true and ignores writes, and
        /// BlueprintChangeType reports None.
        /// </summary>
        private bool m_bLoaded = false;

        /// <summary>
        /// This is the property grid page
        /// </summary>
        private TabPage m_cPropertyPage;

        /// <summary>
        /// Tabs that were hidden by meneuvers
        /// </summary>
        List<TabPage> m_lHiddenPages = new List<TabPage>();

        private object m_oPreviousCameraState = null;

        /// <summary>
        /// Recomputed by UpdateSurrogates on every selection and copied to each property page's
        /// ReadOnly. It becomes true when a global blueprint is selected and the preference to edit
        /// global blueprints is off.
        /// </summary>
        bool m_bShouldBeReadOnly = false;

        /// <summary>
        /// Starts true, and the Load handler replaces it with the PropertyGrid preference for the
        /// default preview window.
        /// </summary>
        private bool m_bShowPreview = true;
        /// <summary>
        /// Set by tabbedGroups1_PageChanged to the handle of the preview panel or the armor set
        /// page when one of them becomes the selected tab. Any other tab resets it to zero.
        /// </summary>
        private IntPtr m_ipPreviewHandle = IntPtr.Zero;

        /// <summary>
        /// Read only by CreateDefaultTabs during Load. Changing it afterwards does not rebuild the
        /// tabs.
        /// </summary>
        private bool m_bMinimal;

        /// <summary>
        /// The setter's steps run in this order. UpdateSurrogates works out m_bShouldBeReadOnly, so
        /// it has to come before the pages receive that flag along with the selection. After that
        /// the preview is rebuilt for the first object and the panel is resized for cameras.
        /// Assigning null clears the grid and the pages.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object[] SelectedObjects
        {
            get
            {
                return m_oSelectedObjects;
            }
            set
            {
                m_oSelectedObjects = value;

                // Any non-null selection marks the module dirty whenever global blueprint editing
                // is allowed, whatever kind of object was selected.
                if (value != null && IxvaBexPreferences.Instance.General.AllowEditingGlobalBlueprints == true)
                    IxvaBexMainForm.App.Module.Dirty = true;

                // In the designer only the field is stored. None of the grid, page or preview work
                // runs.
                if (!CommonUtils.DesignMode)
                {
                    UpdateSurrogates();
                    UpdateNWN2PropertyPageSelectedObjects();
                    UpdatePreviewWindow();
                    ResizeElectronPanel();
                }
            }
        }

        /// <summary>
        /// Callers set this to the object whose undo history should be active while this control
        /// has focus.
        /// </summary>
        [Browsable(false)]
        public object UndoObject
        {
            get { return m_oUndoAssociatedObject; }
            set { m_oUndoAssociatedObject = value; }
        }

        /// <summary>
        /// Before Load the setter only stores the flag. After Load it syncs the toolbar button and
        /// calls UpdatePreviewWindow, which builds a preview when true and closes the preview
        /// window when false.
        /// </summary>
        [Browsable(false)]
        public bool ShowPreview
        {
            get
            {
                return m_bShowPreview;
            }
            set
            {
                m_bShowPreview = value;

                if (m_bLoaded && !CommonUtils.DesignMode)
                {
                    this.buttonPreview.Checked = ShowPreview;
                    UpdatePreviewWindow();
                }
            }
        }
        
        /// <summary>
        /// The five blueprint-change buttons are shown or hidden together, and the getter reads
        /// their state from buttonApplyToAllAreas. Writes made before Load, or in the designer, are
        /// dropped.
        /// </summary>
        [Browsable(false)]
        public bool ShowBlueprintChangeToolbarButtons
        {
            get
            {
                if (!m_bLoaded || CommonUtils.DesignMode)
                    return true;
                return this.buttonApplyToAllAreas.Visible;
            }
            set
            {
                if (m_bLoaded && !CommonUtils.DesignMode)
                {
                    ButtonItem[] abButtons = new ButtonItem[] { this.buttonApplyToAllAreas, this.buttonNone,
                        this.buttonOverwrite, this.buttonMerge, this.buttonPristine };

                    foreach (ButtonItem bButton in abButtons)
                        bButton.Visible = value;
                }
            }
        }

        /// <summary>
        /// Maps the checked toolbar button to a change type, testing Overwrite, then Merge, then
        /// Pristine. With buttonNone checked, or before Load, the result is None.
        /// buttonChangeType_Activate keeps at most one of these buttons checked.
        /// </summary>
        [Browsable(false)]
        public ChangeProcessorChangeType BlueprintChangeType
        {
            get
            {
                ChangeProcessorChangeType eType = ChangeProcessorChangeType.None;
                if(m_bLoaded)
                {
                    if(this.buttonOverwrite.Checked)
                        eType = ChangeProcessorChangeType.Overwrite;
                    else if (this.buttonMerge.Checked)
                        eType = ChangeProcessorChangeType.Merge;
                    else if (this.buttonPristine.Checked)
                        eType = ChangeProcessorChangeType.Pristine;
                }
                return eType;
            }
        }

		/// <summary>
		/// When true at Load time, only the property grid tab is created and the tab strip and
		/// toolbar are hidden.
		/// </summary>
		public bool Minimal
		{
			get
			{
				return m_bMinimal;
			}
			set
			{
				m_bMinimal = value;
			}
		}

		/// <summary>
		/// The designer code builds the controls first, and the focus hooks, grid display options
		/// and editor registrations are added after it.
		/// </summary>
		public NWN2PropertyGrid()
		{
			this.InitializeComponent();

            // Only the first leaf's tab control is hooked. Focus changes there are forwarded to
            // the selected page.
            Crownwood.DotNetMagic.Controls.TabGroupLeaf leaf1 = tabbedGroups1.FirstLeaf();
            leaf1.TabControl.PageGotFocus += new EventHandler(TabControl_PageGotFocus);
            leaf1.TabControl.PageLostFocus += new EventHandler(TabControl_PageLostFocus);

			this.propertyGrid.CommentsVisibility = true;
            this.propertyGrid.ToolbarVisibility = true;
            this.propertyGrid.InPlaceCtrlVisible +=new PropertyGrid.InPlaceCtrlVisibleEventHandler(smartPropertyGrid_InPlaceCtrlVisible);

            // Bool values are drawn as checkboxes and edited with the checkbox feel. Int values
            // are edited with an up-down control.
            this.propertyGrid.RegisterLookAttachment(typeof(bool), typeof(VisualHint.SmartPropertyGrid.PropertyCheckboxLook));
            this.propertyGrid.RegisterFeelAttachment(typeof(bool), "checkbox");
            this.propertyGrid.RegisterFeelAttachment(typeof(int), "editupdown");

            this.propertyGrid.ToolTipMode = PropertyGrid.ToolTipModes.ToolTipsOnLabels | PropertyGrid.ToolTipModes.ToolTipsOnValues;
		}

        /// <summary>
        /// The tab that loses focus is read from the sender's SelectedTab. Tabs whose control is
        /// not an INWN2PropertyPage, such as the grid and the preview, are ignored.
        /// </summary>
        void TabControl_PageLostFocus(object sender, EventArgs e)
        {
            Control activeControl = (sender as TabControl).SelectedTab.Control;
            if (activeControl is INWN2PropertyPage)
                (activeControl as INWN2PropertyPage).PageLostFocus();
        }

        /// <summary>
        /// This mirrors TabControl_PageLostFocus and tells the selected page it has gained focus.
        /// </summary>
        void TabControl_PageGotFocus(object sender, EventArgs e)
        {
            Control activeControl = (sender as TabControl).SelectedTab.Control;
            if (activeControl is INWN2PropertyPage)
                (activeControl as INWN2PropertyPage).PageGotFocus();
        }

        /// <summary>
        /// The static template and camera events would otherwise keep this control referenced and
        /// keep calling into it after disposal. ShutdownGraphics closes the preview and lets each
        /// page release its graphics before the components are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!CommonUtils.DesignMode)
            {
                RemoveEventHandlers();
                ShutdownGraphics();
            }

            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private VisualHint.SmartPropertyGrid.PropertyGrid propertyGrid;
        private TD.SandBar.ToolBar toolBar1;
        private TD.SandBar.ButtonItem buttonNone;
        private TD.SandBar.ButtonItem buttonOverwrite;
        private TD.SandBar.ButtonItem buttonMerge;
        private TD.SandBar.ButtonItem buttonPristine;
		private TD.SandBar.ButtonItem buttonApplyToAllAreas;
        private TD.SandBar.ButtonItem buttonPreview;
        private TD.SandBar.DropDownMenuItem menuExport;
        private TD.SandBar.MenuButtonItem buttonExportScripts;
        private TD.SandBar.MenuButtonItem buttonImportScripts;
        private TD.SandBar.DropDownMenuItem menuImport;
        private TD.SandBar.MenuButtonItem buttonExportVariables;
        private TD.SandBar.MenuButtonItem buttonImportVariables;
        private TD.SandBar.MenuButtonItem buttonImportTints;
        private TD.SandBar.MenuButtonItem buttonExportTints;
        /// <summary>
        /// The 3D preview. CreateDefaultTabs makes it the control of the Preview tab, and the
        /// preview methods fill its scene.
        /// </summary>
        private ElectronPanel electronPanel;
        /// <summary>
        /// Holds every tab. CreateDefaultTabs adds the grid and page tabs to its active leaf at
        /// Load, and the page loops walk all of its leaves.
        /// </summary>
        private TabbedGroups tabbedGroups1;
        /// <summary>
        /// The nine page fields are created in CreateDefaultTabs, not in InitializeComponent. In
        /// minimal mode they stay null.
        /// </summary>
        private NWN2InventoryPropertyPage inventoryPropertyPage;
        private NWN2StorePropertyPage storePropertyPage;
        private NWN2CreatureStatistics creatureStatisticsPropertyPage;
        private NWN2CreatureBasics creatureBasicsPropertyPage;
        private NWN2FeatPage featPropertyPage;
        private NWN2SkillPage skillPropertyPage;
        private NWN2CreatureSpellsPage spellPropertyPage;
        private NWN2CreatureSpecialAbilitiesPage specialAbilityPropertyPage;
        private NWN2ArmorSetAppearanceTab armorSetPage;
        private TD.SandBar.MenuButtonItem buttonImportEnvironmentSettings;
        private TD.SandBar.MenuButtonItem buttonExportEnvironmentSettings;
        private TD.SandBar.MenuButtonItem buttonImportESDayNightStage;
        private TD.SandBar.MenuButtonItem menuButtonImportESDayNightSunrise;
        private TD.SandBar.MenuButtonItem menuButtonImportESDayNightDaytime;
        private TD.SandBar.MenuButtonItem menuButtonImportESDayNightSunset;
        private TD.SandBar.MenuButtonItem menuButtonImportESDayNightMoonrise;
        private TD.SandBar.MenuButtonItem menuButtonImportESDayNightNighttime;
        private TD.SandBar.MenuButtonItem menuButtonImportESDayNightMoonset;
        private TD.SandBar.MenuButtonItem menuButtonImportESDayNightDefault;
        private TD.SandBar.MenuButtonItem menuButtonImportESDayNightTransition;
        private TD.SandBar.MenuButtonItem menuButtonImportESDayNightAll;
        private TD.SandBar.MenuButtonItem buttonExportESDayNightStage;
        private TD.SandBar.MenuButtonItem menuButtonExportESDayNightSunrise;
        private TD.SandBar.MenuButtonItem menuButtonExportESDayNightDaytime;
        private TD.SandBar.MenuButtonItem menuButtonExportESDayNightSunset;
        private TD.SandBar.MenuButtonItem menuButtonExportESDayNightMoonrise;
        private TD.SandBar.MenuButtonItem menuButtonExportESDayNightNighttime;
        private TD.SandBar.MenuButtonItem menuButtonExportESDayNightMoonset;
        private TD.SandBar.MenuButtonItem menuButtonExportESDayNightDefault;
        private TD.SandBar.MenuButtonItem menuButtonExportESDayNightTransition;
        private TD.SandBar.MenuButtonItem menuButtonExportESDayNightAll;
        private TD.SandBar.SandBarManager sandBarManager1;
        private TD.SandBar.ToolBarContainer leftSandBarDock;
        private TD.SandBar.ToolBarContainer rightSandBarDock;
        private TD.SandBar.ToolBarContainer bottomSandBarDock;
        private TD.SandBar.ToolBarContainer topSandBarDock;
        private System.ComponentModel.IContainer components;

        #endregion

		/// <summary>
		/// Designer-built layout. Every blueprint-change button and both import/export menus start
		/// disabled until propertyGrid_SelectedObjectsChanged enables them, and the preview button
		/// starts checked. All four change-type buttons share buttonChangeType_Activate.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2PropertyGrid));
            this.propertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this.toolBar1 = new TD.SandBar.ToolBar();
            this.buttonNone = new TD.SandBar.ButtonItem();
            this.buttonOverwrite = new TD.SandBar.ButtonItem();
            this.buttonMerge = new TD.SandBar.ButtonItem();
            this.buttonPristine = new TD.SandBar.ButtonItem();
            this.buttonApplyToAllAreas = new TD.SandBar.ButtonItem();
            this.buttonPreview = new TD.SandBar.ButtonItem();
            this.menuImport = new TD.SandBar.DropDownMenuItem();
            this.buttonImportScripts = new TD.SandBar.MenuButtonItem();
            this.buttonImportVariables = new TD.SandBar.MenuButtonItem();
            this.buttonImportTints = new TD.SandBar.MenuButtonItem();
            this.buttonImportEnvironmentSettings = new TD.SandBar.MenuButtonItem();
            this.buttonImportESDayNightStage = new TD.SandBar.MenuButtonItem();
            this.menuButtonImportESDayNightSunrise = new TD.SandBar.MenuButtonItem();
            this.menuButtonImportESDayNightDaytime = new TD.SandBar.MenuButtonItem();
            this.menuButtonImportESDayNightSunset = new TD.SandBar.MenuButtonItem();
            this.menuButtonImportESDayNightMoonrise = new TD.SandBar.MenuButtonItem();
            this.menuButtonImportESDayNightNighttime = new TD.SandBar.MenuButtonItem();
            this.menuButtonImportESDayNightMoonset = new TD.SandBar.MenuButtonItem();
            this.menuButtonImportESDayNightTransition = new TD.SandBar.MenuButtonItem();
            this.menuButtonImportESDayNightDefault = new TD.SandBar.MenuButtonItem();
            this.menuButtonImportESDayNightAll = new TD.SandBar.MenuButtonItem();
            this.menuExport = new TD.SandBar.DropDownMenuItem();
            this.buttonExportScripts = new TD.SandBar.MenuButtonItem();
            this.buttonExportVariables = new TD.SandBar.MenuButtonItem();
            this.buttonExportTints = new TD.SandBar.MenuButtonItem();
            this.buttonExportEnvironmentSettings = new TD.SandBar.MenuButtonItem();
            this.buttonExportESDayNightStage = new TD.SandBar.MenuButtonItem();
            this.menuButtonExportESDayNightSunrise = new TD.SandBar.MenuButtonItem();
            this.menuButtonExportESDayNightDaytime = new TD.SandBar.MenuButtonItem();
            this.menuButtonExportESDayNightSunset = new TD.SandBar.MenuButtonItem();
            this.menuButtonExportESDayNightMoonrise = new TD.SandBar.MenuButtonItem();
            this.menuButtonExportESDayNightNighttime = new TD.SandBar.MenuButtonItem();
            this.menuButtonExportESDayNightMoonset = new TD.SandBar.MenuButtonItem();
            this.menuButtonExportESDayNightTransition = new TD.SandBar.MenuButtonItem();
            this.menuButtonExportESDayNightDefault = new TD.SandBar.MenuButtonItem();
            this.menuButtonExportESDayNightAll = new TD.SandBar.MenuButtonItem();
            this.electronPanel = new DaltaVex.UI.ElectronPanel();
            this.tabbedGroups1 = new Crownwood.DotNetMagic.Controls.TabbedGroups();
            this.sandBarManager1 = new TD.SandBar.SandBarManager(this.components);
            this.leftSandBarDock = new TD.SandBar.ToolBarContainer();
            this.rightSandBarDock = new TD.SandBar.ToolBarContainer();
            this.bottomSandBarDock = new TD.SandBar.ToolBarContainer();
            this.topSandBarDock = new TD.SandBar.ToolBarContainer();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabbedGroups1)).BeginInit();
            this.topSandBarDock.SuspendLayout();
            this.SuspendLayout();
            // 
            // propertyGrid
            // 
            this.propertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.propertyGrid.Cursor = System.Windows.Forms.Cursors.HSplit;
            resources.ApplyResources(this.propertyGrid, "propertyGrid");
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.SelectedObjectChanged += new VisualHint.SmartPropertyGrid.PropertyGrid.SelectedObjectChangedEventHandler(this.propertyGrid_SelectedObjectsChanged);
            this.propertyGrid.PropertyChanged += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyChangedEventHandler(this.propertyGrid_PropertyChanged);
            this.propertyGrid.VisibleChanged += new System.EventHandler(this.propertyGrid_VisibleChanged);
            // 
            // toolBar1
            // 
            this.toolBar1.Closable = false;
            this.toolBar1.DockLine = 1;
            this.toolBar1.Guid = new System.Guid("e0d2df73-09ef-4fa1-923f-063094bbaa13");
            this.toolBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonNone,
            this.buttonOverwrite,
            this.buttonMerge,
            this.buttonPristine,
            this.buttonApplyToAllAreas,
            this.buttonPreview,
            this.menuImport,
            this.menuExport});
            resources.ApplyResources(this.toolBar1, "toolBar1");
            this.toolBar1.Movable = false;
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.Overflow = TD.SandBar.ToolBarOverflow.None;
            this.toolBar1.Tearable = false;
            // 
            // buttonNone
            // 
            this.buttonNone.Enabled = false;
            resources.ApplyResources(this.buttonNone, "buttonNone");
            this.buttonNone.Activate += new System.EventHandler(this.buttonChangeType_Activate);
            // 
            // buttonOverwrite
            // 
            this.buttonOverwrite.BeginGroup = true;
            this.buttonOverwrite.Enabled = false;
            resources.ApplyResources(this.buttonOverwrite, "buttonOverwrite");
            this.buttonOverwrite.Activate += new System.EventHandler(this.buttonChangeType_Activate);
            // 
            // buttonMerge
            // 
            this.buttonMerge.BeginGroup = true;
            this.buttonMerge.Enabled = false;
            resources.ApplyResources(this.buttonMerge, "buttonMerge");
            this.buttonMerge.Activate += new System.EventHandler(this.buttonChangeType_Activate);
            // 
            // buttonPristine
            // 
            this.buttonPristine.BeginGroup = true;
            this.buttonPristine.Enabled = false;
            resources.ApplyResources(this.buttonPristine, "buttonPristine");
            this.buttonPristine.Activate += new System.EventHandler(this.buttonChangeType_Activate);
            // 
            // buttonApplyToAllAreas
            // 
            this.buttonApplyToAllAreas.BeginGroup = true;
            this.buttonApplyToAllAreas.Enabled = false;
            resources.ApplyResources(this.buttonApplyToAllAreas, "buttonApplyToAllAreas");
            this.buttonApplyToAllAreas.Activate += new System.EventHandler(this.buttonApplyToAllAreas_Activate);
            // 
            // buttonPreview
            // 
            this.buttonPreview.BeginGroup = true;
            this.buttonPreview.Checked = true;
            resources.ApplyResources(this.buttonPreview, "buttonPreview");
            this.buttonPreview.Activate += new System.EventHandler(this.buttonPreview_Activate);
            // 
            // menuImport
            // 
            this.menuImport.Enabled = false;
            this.menuImport.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonImportScripts,
            this.buttonImportVariables,
            this.buttonImportTints,
            this.buttonImportEnvironmentSettings});
            resources.ApplyResources(this.menuImport, "menuImport");
            this.menuImport.BeforePopup += new TD.SandBar.MenuItemBase.BeforePopupEventHandler(this.menuImport_BeforePopup);
            this.menuImport.Activate += new System.EventHandler(this.menuDropDown_Activate);
            // 
            // buttonImportScripts
            // 
            resources.ApplyResources(this.buttonImportScripts, "buttonImportScripts");
            this.buttonImportScripts.Activate += new System.EventHandler(this.buttonImportScripts_Activate);
            // 
            // buttonImportVariables
            // 
            resources.ApplyResources(this.buttonImportVariables, "buttonImportVariables");
            this.buttonImportVariables.Activate += new System.EventHandler(this.buttonImportVariables_Activate);
            // 
            // buttonImportTints
            // 
            resources.ApplyResources(this.buttonImportTints, "buttonImportTints");
            this.buttonImportTints.Activate += new System.EventHandler(this.buttonImportTints_Activate);
            // 
            // buttonImportEnvironmentSettings
            // 
            this.buttonImportEnvironmentSettings.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonImportESDayNightStage});
            resources.ApplyResources(this.buttonImportEnvironmentSettings, "buttonImportEnvironmentSettings");
            // 
            // buttonImportESDayNightStage
            // 
            this.buttonImportESDayNightStage.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonImportESDayNightSunrise,
            this.menuButtonImportESDayNightDaytime,
            this.menuButtonImportESDayNightSunset,
            this.menuButtonImportESDayNightMoonrise,
            this.menuButtonImportESDayNightNighttime,
            this.menuButtonImportESDayNightMoonset,
            this.menuButtonImportESDayNightTransition,
            this.menuButtonImportESDayNightDefault,
            this.menuButtonImportESDayNightAll});
            resources.ApplyResources(this.buttonImportESDayNightStage, "buttonImportESDayNightStage");
            // 
            // menuButtonImportESDayNightSunrise
            // 
            resources.ApplyResources(this.menuButtonImportESDayNightSunrise, "menuButtonImportESDayNightSunrise");
            this.menuButtonImportESDayNightSunrise.Activate += new System.EventHandler(this.menuButtonImportESDayNightSunrise_Activate);
            // 
            // menuButtonImportESDayNightDaytime
            // 
            resources.ApplyResources(this.menuButtonImportESDayNightDaytime, "menuButtonImportESDayNightDaytime");
            this.menuButtonImportESDayNightDaytime.Activate += new System.EventHandler(this.menuButtonImportESDayNightDaytime_Activate);
            // 
            // menuButtonImportESDayNightSunset
            // 
            resources.ApplyResources(this.menuButtonImportESDayNightSunset, "menuButtonImportESDayNightSunset");
            this.menuButtonImportESDayNightSunset.Activate += new System.EventHandler(this.menuButtonImportESDayNightSunset_Activate);
            // 
            // menuButtonImportESDayNightMoonrise
            // 
            resources.ApplyResources(this.menuButtonImportESDayNightMoonrise, "menuButtonImportESDayNightMoonrise");
            this.menuButtonImportESDayNightMoonrise.Activate += new System.EventHandler(this.menuButtonImportESDayNightMoonrise_Activate);
            // 
            // menuButtonImportESDayNightNighttime
            // 
            resources.ApplyResources(this.menuButtonImportESDayNightNighttime, "menuButtonImportESDayNightNighttime");
            this.menuButtonImportESDayNightNighttime.Activate += new System.EventHandler(this.menuButtonImportESDayNightNighttime_Activate);
            // 
            // menuButtonImportESDayNightMoonset
            // 
            resources.ApplyResources(this.menuButtonImportESDayNightMoonset, "menuButtonImportESDayNightMoonset");
            this.menuButtonImportESDayNightMoonset.Activate += new System.EventHandler(this.menuButtonImportESDayNightMoonset_Activate);
            // 
            // menuButtonImportESDayNightTransition
            // 
            resources.ApplyResources(this.menuButtonImportESDayNightTransition, "menuButtonImportESDayNightTransition");
            this.menuButtonImportESDayNightTransition.Activate += new System.EventHandler(this.menuButtonImportESDayNightTransition_Activate);
            // 
            // menuButtonImportESDayNightDefault
            // 
            resources.ApplyResources(this.menuButtonImportESDayNightDefault, "menuButtonImportESDayNightDefault");
            this.menuButtonImportESDayNightDefault.Activate += new System.EventHandler(this.menuButtonImportESDayNightDefault_Activate);
            // 
            // menuButtonImportESDayNightAll
            // 
            this.menuButtonImportESDayNightAll.BeginGroup = true;
            resources.ApplyResources(this.menuButtonImportESDayNightAll, "menuButtonImportESDayNightAll");
            this.menuButtonImportESDayNightAll.Activate += new System.EventHandler(this.menuButtonImportESDayNightAll_Activate);
            // 
            // menuExport
            // 
            this.menuExport.Enabled = false;
            this.menuExport.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonExportScripts,
            this.buttonExportVariables,
            this.buttonExportTints,
            this.buttonExportEnvironmentSettings});
            resources.ApplyResources(this.menuExport, "menuExport");
            this.menuExport.BeforePopup += new TD.SandBar.MenuItemBase.BeforePopupEventHandler(this.menuExport_BeforePopup);
            this.menuExport.Activate += new System.EventHandler(this.menuDropDown_Activate);
            // 
            // buttonExportScripts
            // 
            resources.ApplyResources(this.buttonExportScripts, "buttonExportScripts");
            this.buttonExportScripts.Activate += new System.EventHandler(this.buttonExportScripts_Activate);
            // 
            // buttonExportVariables
            // 
            resources.ApplyResources(this.buttonExportVariables, "buttonExportVariables");
            this.buttonExportVariables.Activate += new System.EventHandler(this.buttonExportVariables_Activate);
            // 
            // buttonExportTints
            // 
            resources.ApplyResources(this.buttonExportTints, "buttonExportTints");
            this.buttonExportTints.Activate += new System.EventHandler(this.buttonExportTints_Activate);
            // 
            // buttonExportEnvironmentSettings
            // 
            this.buttonExportEnvironmentSettings.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonExportESDayNightStage});
            resources.ApplyResources(this.buttonExportEnvironmentSettings, "buttonExportEnvironmentSettings");
            // 
            // buttonExportESDayNightStage
            // 
            this.buttonExportESDayNightStage.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonExportESDayNightSunrise,
            this.menuButtonExportESDayNightDaytime,
            this.menuButtonExportESDayNightSunset,
            this.menuButtonExportESDayNightMoonrise,
            this.menuButtonExportESDayNightNighttime,
            this.menuButtonExportESDayNightMoonset,
            this.menuButtonExportESDayNightTransition,
            this.menuButtonExportESDayNightDefault,
            this.menuButtonExportESDayNightAll});
            resources.ApplyResources(this.buttonExportESDayNightStage, "buttonExportESDayNightStage");
            // 
            // menuButtonExportESDayNightSunrise
            // 
            resources.ApplyResources(this.menuButtonExportESDayNightSunrise, "menuButtonExportESDayNightSunrise");
            this.menuButtonExportESDayNightSunrise.Activate += new System.EventHandler(this.menuButtonExportESDayNightSunrise_Activate);
            // 
            // menuButtonExportESDayNightDaytime
            // 
            resources.ApplyResources(this.menuButtonExportESDayNightDaytime, "menuButtonExportESDayNightDaytime");
            this.menuButtonExportESDayNightDaytime.Activate += new System.EventHandler(this.menuButtonExportESDayNightDaytime_Activate);
            // 
            // menuButtonExportESDayNightSunset
            // 
            resources.ApplyResources(this.menuButtonExportESDayNightSunset, "menuButtonExportESDayNightSunset");
            this.menuButtonExportESDayNightSunset.Activate += new System.EventHandler(this.menuButtonExportESDayNightSunset_Activate);
            // 
            // menuButtonExportESDayNightMoonrise
            // 
            resources.ApplyResources(this.menuButtonExportESDayNightMoonrise, "menuButtonExportESDayNightMoonrise");
            this.menuButtonExportESDayNightMoonrise.Activate += new System.EventHandler(this.menuButtonExportESDayNightMoonrise_Activate);
            // 
            // menuButtonExportESDayNightNighttime
            // 
            resources.ApplyResources(this.menuButtonExportESDayNightNighttime, "menuButtonExportESDayNightNighttime");
            this.menuButtonExportESDayNightNighttime.Activate += new System.EventHandler(this.menuButtonExportESDayNightNighttime_Activate);
            // 
            // menuButtonExportESDayNightMoonset
            // 
            resources.ApplyResources(this.menuButtonExportESDayNightMoonset, "menuButtonExportESDayNightMoonset");
            this.menuButtonExportESDayNightMoonset.Activate += new System.EventHandler(this.menuButtonExportESDayNightMoonset_Activate);
            // 
            // menuButtonExportESDayNightTransition
            // 
            resources.ApplyResources(this.menuButtonExportESDayNightTransition, "menuButtonExportESDayNightTransition");
            this.menuButtonExportESDayNightTransition.Activate += new System.EventHandler(this.menuButtonExportESDayNightTransition_Activate);
            // 
            // menuButtonExportESDayNightDefault
            // 
            resources.ApplyResources(this.menuButtonExportESDayNightDefault, "menuButtonExportESDayNightDefault");
            this.menuButtonExportESDayNightDefault.Activate += new System.EventHandler(this.menuButtonExportESDayNightDefault_Activate);
            // 
            // menuButtonExportESDayNightAll
            // 
            this.menuButtonExportESDayNightAll.BeginGroup = true;
            resources.ApplyResources(this.menuButtonExportESDayNightAll, "menuButtonExportESDayNightAll");
            this.menuButtonExportESDayNightAll.Activate += new System.EventHandler(this.menuButtonExportESDayNightAll_Activate);
            // 
            // electronPanel
            // 
            resources.ApplyResources(this.electronPanel, "electronPanel");
            this.electronPanel.Name = "electronPanel";
            this.electronPanel.WindowIndex = 0;
            // 
            // tabbedGroups1
            // 
            this.tabbedGroups1.AllowDrop = true;
            this.tabbedGroups1.AtLeastOneLeaf = true;
            resources.ApplyResources(this.tabbedGroups1, "tabbedGroups1");
            this.tabbedGroups1.Name = "tabbedGroups1";
            this.tabbedGroups1.ProminentLeaf = null;
            this.tabbedGroups1.ResizeBarColor = System.Drawing.SystemColors.Control;
            this.tabbedGroups1.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE;
            this.tabbedGroups1.PageCloseRequest += new Crownwood.DotNetMagic.Controls.TabbedGroups.PageCloseRequestHandler(this.tabbedGroups1_PageCloseRequest);
            this.tabbedGroups1.PageChanged += new Crownwood.DotNetMagic.Controls.TabbedGroups.PageChangeHandler(this.tabbedGroups1_PageChanged);
            // 
            // sandBarManager1
            // 
            this.sandBarManager1.OwnerForm = null;
            // 
            // leftSandBarDock
            // 
            resources.ApplyResources(this.leftSandBarDock, "leftSandBarDock");
            this.leftSandBarDock.Guid = new System.Guid("c5d48913-d9bf-41c3-8044-dc6a5d7f36c9");
            this.leftSandBarDock.Manager = this.sandBarManager1;
            this.leftSandBarDock.Name = "leftSandBarDock";
            // 
            // rightSandBarDock
            // 
            resources.ApplyResources(this.rightSandBarDock, "rightSandBarDock");
            this.rightSandBarDock.Guid = new System.Guid("c368a8e0-97a6-44ab-873f-fe39dcdfaf13");
            this.rightSandBarDock.Manager = this.sandBarManager1;
            this.rightSandBarDock.Name = "rightSandBarDock";
            // 
            // bottomSandBarDock
            // 
            resources.ApplyResources(this.bottomSandBarDock, "bottomSandBarDock");
            this.bottomSandBarDock.Guid = new System.Guid("6e7be927-78c7-45fd-a2b2-26178506ce3a");
            this.bottomSandBarDock.Manager = this.sandBarManager1;
            this.bottomSandBarDock.Name = "bottomSandBarDock";
            // 
            // topSandBarDock
            // 
            this.topSandBarDock.Controls.Add(this.toolBar1);
            resources.ApplyResources(this.topSandBarDock, "topSandBarDock");
            this.topSandBarDock.Guid = new System.Guid("00f1ad76-e0e6-4acb-8b58-7b1b2ea4dc86");
            this.topSandBarDock.Manager = this.sandBarManager1;
            this.topSandBarDock.Name = "topSandBarDock";
            // 
            // NWN2PropertyGrid
            // 
            this.Controls.Add(this.tabbedGroups1);
            this.Controls.Add(this.propertyGrid);
            this.Controls.Add(this.leftSandBarDock);
            this.Controls.Add(this.rightSandBarDock);
            this.Controls.Add(this.bottomSandBarDock);
            this.Controls.Add(this.topSandBarDock);
            this.Controls.Add(this.electronPanel);
            this.Name = "NWN2PropertyGrid";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.NWN2PropertyGrid_Load);
            this.Resize += new EventHandler(OnPropertyGrid_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.propertyGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabbedGroups1)).EndInit();
            this.topSandBarDock.ResumeLayout(false);
            this.ResumeLayout(false);

		}

        /// <summary>
        /// This should be called when you don't need the property grid for a while.
        /// This will release resources that can be released.
        /// </summary>
        public void ShutdownGraphics()
        {
            // After Load this goes through the ShowPreview setter and closes the preview window.
            // Before Load it only clears the flag.
            this.ShowPreview = false;

            // Visits every leaf, and every tab page within it, so each INWN2PropertyPage can
            // release its graphics.
            Crownwood.DotNetMagic.Controls.TabGroupLeaf leaf = this.tabbedGroups1.FirstLeaf();
            while (leaf != null)
            {
                foreach (TabPage tabPage in leaf.TabPages)
                {
                    INWN2PropertyPage page = (tabPage.Control as INWN2PropertyPage);
                    if (page != null)
                        page.ShutdownGraphics();
                }
                leaf = this.tabbedGroups1.NextLeaf(leaf);
            }
        }



        /// <summary>
        /// Applies one grid change from a blueprint to one area. An instance qualifies only when
        /// its Template is a real resource entry, not a MissingResourceEntry, and equals the
        /// blueprint's Resource. Item blueprints also reach item copies in creature inventories,
        /// creature equipment slots and placeable inventories. Returns whether anything was
        /// changed, which ProcessBlueprintChange uses to decide whether to serialize an area it
        /// loaded.
        /// </summary>
        bool ProcessBlueprintChangeForArea(NWN2GameArea cArea, INWN2Blueprint cBlueprint, PropertyChangedEventArgs e)
        {
            NWN2InstanceCollection cInstances = cArea.GetInstancesForBlueprintType(cBlueprint);

            bool bChangesMade = false;
            // Read once per area. ChangeProcessor decides from it how the new value is merged
            // with, or replaces, each instance's current value.
            ChangeProcessorChangeType eType = this.BlueprintChangeType;

            foreach (INWN2Instance cInstance in cInstances)
            {
                if (cInstance.Template != null && 
                    cInstance.Template != null && 
                    cInstance.Template is MissingResourceEntry == false &&
                    cInstance.Template.Equals(cBlueprint.Resource))
                {
                    // Passes the changed property's descriptor name together with the grid's
                    // previous and current values.
                    ChangeProcessor.ApplyChange(cInstance, cBlueprint, e.PropertyEnum.Property.Value.PropertyDescriptor.Name,
                        eType, e.PropertyEnum.Property.Value.PreviousValue, e.PropertyEnum.Property.Value.GetValue());
                    bChangesMade = true;
                }
            }

            if (cBlueprint is NWN2ItemBlueprint)
            {
                // Each object of the Creature type is cast to NWN2CreatureInstance by the foreach.
                NWN2InstanceCollection cCreatures = cArea.GetInstancesForObjectType(NWN2ObjectType.Creature);
                foreach (NWN2CreatureInstance cCreature in cCreatures)
                {
                    foreach (NWN2InstanceInventoryItem cInventoryItem in cCreature.Inventory)
                    {
                        if (cInventoryItem != null && cInventoryItem.Item != null && cInventoryItem.Item.Template != null &&
                            cInventoryItem.Item.Template != null && cInventoryItem.Item.Template is MissingResourceEntry == false &&
                            cInventoryItem.Item.Template.Equals(cBlueprint.Resource))
                        {
                            ChangeProcessor.ApplyChange(cInventoryItem.Item, cBlueprint, e.PropertyEnum.Property.Value.PropertyDescriptor.Name,
                                eType, e.PropertyEnum.Property.Value.PreviousValue, e.PropertyEnum.Property.Value.GetValue());
                            bChangesMade = true;
                        }
                    }

                    // A slot counts only if its Item is an NWN2InstanceInventoryItem whose item
                    // passes the same template test as the inventory items.
                    foreach (NWN2EquipmentSlot cEquipmentSlot in cCreature.EquippedItems)
                    {
                        if (cEquipmentSlot != null)
                        {
                            NWN2InstanceInventoryItem cInventoryItem = cEquipmentSlot.Item as NWN2InstanceInventoryItem;

                            if (cInventoryItem != null && cInventoryItem.Item != null && cInventoryItem.Item.Template != null &&
                                cInventoryItem.Item.Template != null && cInventoryItem.Item.Template is MissingResourceEntry == false &&
                                cInventoryItem.Item.Template.Equals(cBlueprint.Resource))
                            {
                                ChangeProcessor.ApplyChange(cInventoryItem.Item, cBlueprint, e.PropertyEnum.Property.Value.PropertyDescriptor.Name,
                                    eType, e.PropertyEnum.Property.Value.PreviousValue, e.PropertyEnum.Property.Value.GetValue());
                                bChangesMade = true;
                            }

                        }
                    }
                }

                // Loop for placeables
                NWN2InstanceCollection cPlaceables = cArea.GetInstancesForObjectType(NWN2ObjectType.Placeable);
                // Placeables are scanned only through their inventories. Nothing here checks
                // placeable equipment.
                foreach (NWN2PlaceableInstance cPlaceable in cPlaceables)
                {
                    foreach (NWN2InstanceInventoryItem cInventoryItem in cPlaceable.Inventory)
                    {
                        if (cInventoryItem != null && cInventoryItem.Item != null && cInventoryItem.Item.Template != null &&
                            cInventoryItem.Item.Template != null && cInventoryItem.Item.Template is MissingResourceEntry == false &&
                            cInventoryItem.Item.Template.Equals(cBlueprint.Resource))
                        {
                            ChangeProcessor.ApplyChange(cInventoryItem.Item, cBlueprint, e.PropertyEnum.Property.Value.PropertyDescriptor.Name,
                                eType, e.PropertyEnum.Property.Value.PreviousValue, e.PropertyEnum.Property.Value.GetValue());
                            bChangesMade = true;
                        }
                    }
                }

            }

            // Stays false when no instance or item in this area matched the blueprint.
            return bChangesMade;
        }

        /// <summary>
        /// Repaints the grid's values, for callers whose data changed outside the grid.
        /// </summary>
        public void RefreshGrid()
        {
            propertyGrid.Refresh();
        }

        /// <summary>
        /// Runs ProcessBlueprintChangeForArea for every area of the module. With Apply to all areas
        /// unchecked, each area is passed as it is, without being demanded. With it checked, an
        /// unloaded area is demanded, serialized with OEISerialize only if something changed, and
        /// then released. For example, with one loaded and two unloaded areas, the loaded one
        /// changes only in memory. Each unloaded one is loaded, saved if an instance matched, and
        /// released again.
        /// </summary>
        private void ProcessBlueprintChange(INWN2Blueprint cBlueprint, PropertyChangedEventArgs e)
        {
            foreach (NWN2GameArea cArea in IxvaBexMainForm.App.Module.Areas.Values)
            {
                // Kept false unless the flag is on, so the release step below runs only for areas
                // this loop loaded itself.
                bool bWasLoaded = false;
                if (this.buttonApplyToAllAreas.Checked == true)
                {
                    bWasLoaded = cArea.Loaded;
                    if (!cArea.Loaded)
                        cArea.Demand();
                }

                bool bChangesMade = this.ProcessBlueprintChangeForArea(cArea, cBlueprint, e);

                // Areas that were already loaded are never serialized or released here.
                if (this.buttonApplyToAllAreas.Checked == true && !bWasLoaded)
                {
                    if (bChangesMade == true)
                        cArea.OEISerialize();

                    cArea.Release();
                }
            }
        }

        /// <summary>
        /// Builds the grid's view of the selection, one surrogate for each selected object. An
        /// instance is paired with the global blueprint found from its object type and the resref
        /// of its template. Any other object is wrapped alone, and a global blueprint is made
        /// read-only unless the preference allows editing global blueprints. The flag is reset
        /// first, so a selection without global blueprints is never read-only.
        /// </summary>
        private void UpdateSurrogates()
        {
            m_bShouldBeReadOnly = false;

            if (CommonUtils.DesignMode)
                return;

            // A null selection empties the grid and leaves m_bShouldBeReadOnly false.
            if (m_oSelectedObjects == null)
            {
                propertyGrid.SelectedObjects = null;
                return;
            }
            
            PropertyGridSurrogate[] oSurrogates = new PropertyGridSurrogate[m_oSelectedObjects.Length];
            for (int x = 0; x < oSurrogates.Length; ++x)
            {
                INWN2Instance cInstance = m_oSelectedObjects[x] as INWN2Instance;

                if (cInstance != null)
                {
                    INWN2Blueprint cBlueprint = NWN2.Data.Blueprints.NWN2GlobalBlueprintManager.FindBlueprint(cInstance.ObjectType,
                        DaltaVex.IO.ResourceEntry.SafeResRef(cInstance.Template));

                    oSurrogates[x] = new PropertyGridSurrogate(m_oSelectedObjects[x], cBlueprint);
                }
                else
                {
                    oSurrogates[x] = new PropertyGridSurrogate(m_oSelectedObjects[x]);

                    INWN2Blueprint cBlueprint = m_oSelectedObjects[x] as INWN2Blueprint;
                    if (cBlueprint != null && cBlueprint.BlueprintLocation == NWN2BlueprintLocationType.Global)
                    {
                        bool bReadOnly = !IxvaBexPreferences.Instance.General.AllowEditingGlobalBlueprints;
                        oSurrogates[x].ReadOnly = bReadOnly;
                        // Every global blueprint gets the same value here, since it comes from a
                        // single preference.
                        m_bShouldBeReadOnly = bReadOnly;
                    }
                }
            }

            // While the property grid is the active leaf's selected tab, the preview panel is
            // hidden as the grid takes the new surrogates, and shown again after.
            if (this.tabbedGroups1.ActiveLeaf.TabControl.SelectedTab == this.m_cPropertyPage)
                this.electronPanel.Visible = false;

            this.propertyGrid.SelectedObjects = oSurrogates;

            if (this.tabbedGroups1.ActiveLeaf.TabControl.SelectedTab == this.m_cPropertyPage)
                this.electronPanel.Visible = true;
        }

        /// <summary>
        /// Sets each page's ReadOnly before its SelectedObjects, and dims the tab of any page that
        /// reports IsTabVisible false. Before Load no pages exist yet, so the Load handler calls
        /// this again once the tabs are built.
        /// </summary>
        public void UpdateNWN2PropertyPageSelectedObjects()
        {
            Crownwood.DotNetMagic.Controls.TabGroupLeaf leaf = this.tabbedGroups1.FirstLeaf();
            while (leaf != null)
            {
                foreach (TabPage tabPage in leaf.TabPages)
                {
                    INWN2PropertyPage page = (tabPage.Control as INWN2PropertyPage);
                    if (page != null)
                    {
                        page.ReadOnly = m_bShouldBeReadOnly;
                        page.SelectedObjects = this.m_oSelectedObjects;
                        tabPage.PageDimmed = !page.IsTabVisible;
                    }
                }

                leaf = this.tabbedGroups1.NextLeaf(leaf);
            }
        }

        #region Update UI Functions

        /// <summary>
        /// Control.Invoke runs the loop on the control's UI thread and blocks the caller until it
        /// finishes. Each INWN2PropertyPage is told its string references changed.
        /// </summary>
        public void UpdateStringRefs()
        {
            this.Invoke(new MethodInvoker(delegate
            {

                Crownwood.DotNetMagic.Controls.TabGroupLeaf leaf = this.tabbedGroups1.FirstLeaf();
                while (leaf != null)
                {
                    foreach (TabPage tabPage in leaf.TabPages)
                    {
                        INWN2PropertyPage page = (tabPage.Control as INWN2PropertyPage);
                        if (page != null)
                            page.StringRefsUpdated();
                    }
                    leaf = this.tabbedGroups1.NextLeaf(leaf);
                }
            }));
        }

        #endregion

        #region Preview and Appearance Functions
        /// <summary>
        /// Rebuilds the whole preview, as used after a selection change or a preview toggle.
        /// </summary>
        private void UpdatePreviewWindow()
        {
            UpdatePreviewWindow(AppearanceChangeType.All);
        }
        /// <summary>
        /// A Tint change only retints objects already in the scene and returns if there is no
        /// window or scene. Any other change type goes through CreateNewPreview.
        /// </summary>
        private void UpdatePreviewWindow(AppearanceChangeType eType)
        {
            if (CommonUtils.DesignMode)
                return;

            if (eType == AppearanceChangeType.Tint)
            {
                if (this.electronPanel.NDWindow == null || this.electronPanel.NDWindow.Scene == null)
                    return;

                // Scene objects qualify when their Tag has the same runtime type as the first
                // selected object, or, when that object is a blueprint, when the Tag is any
                // instance.
                object oObject = m_oSelectedObjects[0];
                INWN2Blueprint cBlueprint = oObject as INWN2Blueprint;
                INWN2Tintable cTintable = oObject as INWN2Tintable;

                foreach(DaltaVex.NetDisplay.NetDisplayObject obj in electronPanel.NDWindow.Scene.Objects)
                {
                    if (obj.Tag != null)
                    {
                        if (obj.Tag.GetType() == oObject.GetType() || 
                            (cBlueprint != null && obj.Tag is INWN2Instance))
                        {
                            // The tint is applied to every body piece slot index from 0 through
                            // 38.
                            for (int x = 0; x < 39; ++x)
                            {
                                DaltaVex.NetDisplay.NetDisplayManager.Instance.AppearanceTint(obj, 
                                    (NWN2_GameModelEnums.NWN2_BodyPieceSlot)x, cTintable.Tint);
                            }
                        }
                    }
                }
            }
            else
            {
                CreateNewPreview();
            }
        }
        #endregion

        /// <summary>
        /// The change is first recorded against the raw selection through PropertyChangeAction, not
        /// against the surrogates. If blueprints are being edited and None is not checked, it is
        /// then copied to each selected blueprint's instances. Last, ValueChanged is raised.
        /// </summary>
        private void propertyGrid_PropertyChanged(object s, PropertyChangedEventArgs e)
        {
            PropertyChangeAction.HandlePropertyGridValueChangedDirect(m_oSelectedObjects, e.PropertyEnum.Property.Value.PropertyDescriptor, e.PropertyEnum.Property.Value.PreviousValue, 
				e.PropertyEnum.Property.Value.GetValue());

            if (IsEditingBlueprints && this.buttonNone.Checked == false)
            {
                foreach (object o in m_oSelectedObjects)
                {
                    if (o is INWN2Blueprint)
                        ProcessBlueprintChange(o as INWN2Blueprint, e);
                }
            }

            // Without subscribers the descriptor walk below is skipped.
            if (this.ValueChanged == null)
                return;

			try
			{

				ChangeProcessorChangeType eType = this.BlueprintChangeType;

				PropertyDescriptor pdCurrentDescriptor = e.PropertyEnum.Property.Value.PropertyDescriptor;
				PropertyDescriptor pdHighLevelDescriptor = null;
				PropertyEnumerator peEnum = e.PropertyEnum;
				// Climbs from the changed row to its topmost ancestor that still has a Value, and
				// stops at the root or at the first parent without one. For example, editing a
				// child row X under a row Position directly below the root reports "Position".
				while(pdCurrentDescriptor != null)
				{
					pdHighLevelDescriptor = pdCurrentDescriptor;
					if (!peEnum.HasParent || peEnum.Parent.Property.Value == null)
						break;
					pdCurrentDescriptor = peEnum.Parent.Property.Value.PropertyDescriptor;
					peEnum = peEnum.Parent;
				}

				if(pdHighLevelDescriptor != null)
				{
                    ValueChanged(this, new NWN2PropertyValueChangedEventArgs(m_oSelectedObjects, eType,
					                                                     pdHighLevelDescriptor.Name, e.PropertyEnum.Property.Value.PreviousValue, e.PropertyEnum.Property.Value.GetValue()));
				}
			}
			catch(Exception x)
			{
				// Any exception from the walk or from a ValueChanged handler is shown in a message
				// box and not rethrown, so the grid stays usable.
				MessageBox.Show(x.ToString());
			}

        }

        /// <summary>
        /// Runs after the grid takes new surrogates. The blueprint-change buttons are enabled only
        /// for a blueprint selection. Import is enabled when the first object is a template, area
        /// or module information, and export only when that object is also the only one selected.
        /// So two templates allow import but not export. Each selected object is then reported to
        /// the version control manager, and rows marked StartExpanded are expanded.
        /// </summary>
        private void propertyGrid_SelectedObjectsChanged(object sender, EventArgs e)
        {
            this.menuImport.Enabled = false;
            this.menuExport.Enabled = false;
            if (IsEditingBlueprints)
            {
                this.buttonOverwrite.Enabled = true;
                this.buttonMerge.Enabled = true;
                this.buttonPristine.Enabled = true;
                this.buttonNone.Enabled = true;
                this.buttonApplyToAllAreas.Enabled = true;
            }
            else
            {
                this.buttonOverwrite.Enabled = false;
                this.buttonMerge.Enabled = false;
                this.buttonPristine.Enabled = false;
                this.buttonNone.Enabled = false;
                this.buttonApplyToAllAreas.Enabled = false;
            }

            if (m_oSelectedObjects != null && m_oSelectedObjects.Length > 0)
            {
                if (m_oSelectedObjects[0] is INWN2Template)
                {
                    this.menuImport.Enabled = true;
                    if (this.m_oSelectedObjects.Length == 1)
                        this.menuExport.Enabled = true;
                }
                else if (m_oSelectedObjects[0] is NWN2GameArea || m_oSelectedObjects[0] is NWN2ModuleInformation)
                {
                    this.menuImport.Enabled = true;
                    if (this.m_oSelectedObjects.Length == 1)
                        this.menuExport.Enabled = true;
                }
            }


            //
            // Update file source
            //
            if (m_oSelectedObjects != null)
            {
                foreach (object o in m_oSelectedObjects)
                {
                    IxvaBexMainForm.VersionControlManager.OnResourcePropertiesOpened(o);
                }
            }

            // Expand any properties that are marked to start expanded
            PropertyEnumerator pe;
            // Walks the enumerator from FirstProperty until it reaches its RightBound.
            for (pe = this.propertyGrid.FirstProperty;
                pe != pe.RightBound;
                pe = pe.MoveNext())
            {
                if (pe.Property != null && pe.Property.Value != null && pe.Property.Value.GetAttribute(typeof(StartExpanded)) != null)
                    this.propertyGrid.ExpandProperty(pe, true);
            }
        }

        /// <summary>
        /// The camera events are static, so they fire for every camera. The preview updates only
        /// when the sender is the first selected object.
        /// </summary>
        void HandleStaticCameraInstanceMoved(object sender, PositionChangedEventArgs e)
        {
            if (m_oSelectedObjects != null && m_oSelectedObjects.Length > 0)
            {
                NWN2StaticCameraInstance cCamera = m_oSelectedObjects[0] as NWN2StaticCameraInstance;
                if (cCamera != null && cCamera == sender)
                {
                    UpdateStaticCameraPreview();
                }
            }
        }

        void HandleStaticCameraInstanceRotated(object sender, OrientationChangedEventArgs e)
        {
            if (m_oSelectedObjects != null && m_oSelectedObjects.Length > 0)
            {
                NWN2StaticCameraInstance cCamera = m_oSelectedObjects[0] as NWN2StaticCameraInstance;
                if (cCamera != null && cCamera == sender)
                {
                    UpdateStaticCameraPreview();
                }
            }
        }

        /// <summary>
        /// Copies the camera's position, cast to Vector3, and its orientation to the preview
        /// panel's camera.
        /// </summary>
        private void UpdateStaticCameraPreview()
        {
            if (m_oSelectedObjects != null && m_oSelectedObjects.Length > 0)
            {
                NWN2StaticCameraInstance cCamera = m_oSelectedObjects[0] as NWN2StaticCameraInstance;
                if(cCamera != null)
                {
                    this.electronPanel.CameraPosition = (Vector3)cCamera.Position;
                    this.electronPanel.CameraOrientation = cCamera.Orientation;
                }
            }
        }

        /// <summary>
        /// Shows the first selected object in the preview panel. A static camera shows the active
        /// area from where it stands; any other instance or blueprint is shown on its own in a
        /// scene of the panel's, as a copy or as a new instance of the blueprint. With the preview
        /// off, or nothing to show, the preview window is closed.
        /// </summary>
        private void CreateNewPreview()
        {
            object oObject = (m_oSelectedObjects != null && m_oSelectedObjects.Length > 0) ? m_oSelectedObjects[0] : null;
            if (!m_bShowPreview || oObject == null)
            {
                this.electronPanel.CloseWindow();
                return;
            }

            // A static camera has no model of its own. The panel shows the active area viewer's
            // scene instead, and closes when no area viewer is active.
            if (oObject is NWN2StaticCameraInstance)
            {
                NWN2AreaViewer cViewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2AreaViewer;
                if (cViewer == null || cViewer.AreaNetDisplayWindow == null)
                {
                    this.electronPanel.CloseWindow();
                    return;
                }
                this.electronPanel.Scene = cViewer.AreaNetDisplayWindow.Scene;
                this.electronPanel.OpenWindow();
                UpdateStaticCameraPreview();
                return;
            }

            // A blueprint is turned into a new instance, and an instance is cloned through
            // serialization, so the preview works on a copy rather than the selected object. Any
            // other object leaves nothing to show.
            INWN2Instance cInstance = (oObject is INWN2Blueprint) ? NWN2GlobalBlueprintManager.CreateInstanceFromBlueprint(oObject as INWN2Blueprint) : (oObject is INWN2Instance) ? CommonUtils.SerializationClone(oObject) as INWN2Instance : null;
            if (cInstance == null)
            {
                this.electronPanel.CloseWindow();
                return;
            }

            // A scene of the panel's own takes the place of the last preview's.
            this.electronPanel.Scene = null;
            this.electronPanel.OpenWindow();
            // If OpenWindow leaves no window, the panel stays open with nothing placed in it.
            if (this.electronPanel.NDWindow == null)
            {
                return;
            }

            // The object is placed at the origin and the camera is aimed at it there.
            NetDisplayObject cObject = NWN2NetDisplayManager.Instance.CreateNDOForInstance(cInstance, this.electronPanel.NDWindow.Scene, 0);
            if (cObject != null)
            {
                cObject.Position = Vector3.Zero;
                NWN2NetDisplayManager.Instance.MoveObjects(new NetDisplayObjectCollection(cObject), ChangeType.Absolute, false, Vector3.Zero);
            }
            this.electronPanel.FocusOn(Vector3.Zero);
        }


		/// <summary>
		/// Toggled by each click. ProcessBlueprintChange reads it to decide whether unloaded areas
		/// are loaded, changed and saved.
		/// </summary>
		private void buttonApplyToAllAreas_Activate(object sender, EventArgs e)
		{
			this.buttonApplyToAllAreas.Checked = !this.buttonApplyToAllAreas.Checked;
		}

        /// <summary>
        /// Makes the four change-type buttons behave like radio buttons: the clicked one is checked
        /// and the other three are cleared. Load checks None first, so exactly one of them is
        /// always checked after Load.
        /// </summary>
        private void buttonChangeType_Activate(object sender, EventArgs e)
        {
            ButtonItem[] aButtons = new ButtonItem[] { this.buttonNone, 
                this.buttonOverwrite, this.buttonMerge, this.buttonPristine };

            foreach (ButtonItem bButton in aButtons)
            {
                if (bButton == sender)
                {
                    bButton.Checked = true;
                }
                else
                {
                    bButton.Checked = false;
                }
            }
        }


        /// <summary>
        /// These six handlers pass the matching property category to ExportProperties or
        /// ImportProperties.
        /// </summary>
        private void buttonExportScripts_Activate(object sender, EventArgs e)
        {
            ExportProperties(NWN2ExportablePropertyType.Script);
        }

        private void buttonImportScripts_Activate(object sender, EventArgs e)
        {
            ImportProperties(NWN2ExportablePropertyType.Script);
        }

        private void buttonImportVariables_Activate(object sender, EventArgs e)
        {
            ImportProperties(NWN2ExportablePropertyType.Variables);
        }

        private void buttonExportVariables_Activate(object sender, EventArgs e)
        {
            ExportProperties(NWN2ExportablePropertyType.Variables);
        }

        private void buttonImportTints_Activate(object sender, EventArgs e)
        {
            ImportProperties(NWN2ExportablePropertyType.Tint);
        }

        private void buttonExportTints_Activate(object sender, EventArgs e)
        {
            ExportProperties(NWN2ExportablePropertyType.Tint);
        }



        /// <summary>
        /// Asks for an XML file, starting in the folder for the category under the resource base
        /// directory, and writes that category of the first selected object only. menuExport is
        /// enabled only for a single selection.
        /// </summary>
        private void ExportProperties(NWN2ExportablePropertyType eType)
        {
            SaveFileDialog ofd = new SaveFileDialog();
            ofd.Filter = "XML files (*.xml)|*.xml";
            ofd.OverwritePrompt = true;
            ofd.CheckPathExists = true;

            switch (eType)
            {
                case NWN2ExportablePropertyType.Tint:
                    ofd.InitialDirectory = Path.Combine(DaltaVex.IO.ResourceManager.Instance.BaseDirectory, "IxvaBex/Tints");
                    break;
                case NWN2ExportablePropertyType.Variables:
                    ofd.InitialDirectory = Path.Combine(DaltaVex.IO.ResourceManager.Instance.BaseDirectory, "IxvaBex/VariableSets");
                    break;
                case NWN2ExportablePropertyType.Script:
                    ofd.InitialDirectory = Path.Combine(DaltaVex.IO.ResourceManager.Instance.BaseDirectory, "IxvaBex/ScriptSets");
                    break;
                case NWN2ExportablePropertyType.Script | NWN2ExportablePropertyType.Spell:
                    break;
                case NWN2ExportablePropertyType.Spell:
                    ofd.InitialDirectory = Path.Combine(DaltaVex.IO.ResourceManager.Instance.BaseDirectory, "IxvaBex");
                    break;
                default:
                    break;
            }


            if (ofd.ShowDialog() == DialogResult.OK)
            {
                NWN2.Data.Templates.NWN2PropertyExporter.ExportProperties(ofd.FileName, m_oSelectedObjects[0], eType);
            }
        }

        /// <summary>
        /// Reads one XML file and imports the category into every selected object in turn, then
        /// refreshes the grid. With three templates selected, the same file is applied three times.
        /// </summary>
        private void ImportProperties(NWN2ExportablePropertyType eType)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "XML files (*.xml)|*.xml";
            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;

            switch (eType)
            {
                case NWN2ExportablePropertyType.Tint:
                    ofd.InitialDirectory = Path.Combine(DaltaVex.IO.ResourceManager.Instance.BaseDirectory, "IxvaBex/Tints");
                    break;
                case NWN2ExportablePropertyType.Variables:
                    ofd.InitialDirectory = Path.Combine(DaltaVex.IO.ResourceManager.Instance.BaseDirectory, "IxvaBex/VariableSets");
                    break;
                case NWN2ExportablePropertyType.Script:
                    ofd.InitialDirectory = Path.Combine(DaltaVex.IO.ResourceManager.Instance.BaseDirectory, "IxvaBex/ScriptSets");
                    break;
                case NWN2ExportablePropertyType.Script | NWN2ExportablePropertyType.Spell:
                    break;
                case NWN2ExportablePropertyType.Spell:
                    ofd.InitialDirectory = Path.Combine(DaltaVex.IO.ResourceManager.Instance.BaseDirectory, "IxvaBex");
                    break;
                default:
                    break;
            }

            // Nothing is imported and the grid is not refreshed when the dialog is cancelled.
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                foreach (object o in this.m_oSelectedObjects)
                    NWN2.Data.Templates.NWN2PropertyExporter.ImportProperties(ofd.FileName, o, eType);

                this.propertyGrid.Refresh();
            }
        }

        /// <summary>
        /// Called once from Load. The property grid tab is always added first. In minimal mode the
        /// tab strip and toolbar are hidden and no other page is built. Otherwise nine pages are
        /// created, set up and made children of this control, and the Preview, Inventory, Store,
        /// Basics, Statistics, Feats, Skills, Spells, Special Abilities and Armor Set tabs are
        /// added after it in that order.
        /// </summary>
        private void CreateDefaultTabs()
        {
            this.m_cPropertyPage = new TabPage(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2PropertyGrid_CreateDefaultTabs_cPropertyPage"),
                this.propertyGrid);
            this.tabbedGroups1.ActiveLeaf.TabPages.Add(m_cPropertyPage);

            if (m_bMinimal)
            {
                this.tabbedGroups1.DisplayTabMode = DisplayTabModes.HideAll;
                this.toolBar1.Visible = false;
                this.propertyGrid.BringToFront();
                
                return;
            }

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2PropertyGrid));

            this.inventoryPropertyPage = new NWN2InventoryPropertyPage();
            this.storePropertyPage = new NWN2StorePropertyPage();
            this.creatureStatisticsPropertyPage = new NWN2CreatureStatistics();
            this.creatureBasicsPropertyPage = new NWN2CreatureBasics();
            this.featPropertyPage = new NWN2FeatPage();
            this.skillPropertyPage = new NWN2SkillPage();
            this.spellPropertyPage = new NWN2CreatureSpellsPage();
            this.specialAbilityPropertyPage = new NWN2CreatureSpecialAbilitiesPage();
            this.armorSetPage = new NWN2ArmorSetAppearanceTab();

            // Runs right after the pages are created and before their resources and properties are
            // set.
            PreparePages();

            // 
            // inventoryPropertyPage
            // 
            this.inventoryPropertyPage.IsTabVisible = false;
            // Resources for each page are looked up by its name in this control's resource file.
            resources.ApplyResources(this.inventoryPropertyPage, "inventoryPropertyPage");
            this.inventoryPropertyPage.Name = "inventoryPropertyPage";
            this.inventoryPropertyPage.NeedsSaving = false;
            this.inventoryPropertyPage.SelectedObjects = null;
            // 
            // storePropertyPage
            // 
            this.storePropertyPage.IsTabVisible = false;
            resources.ApplyResources(this.storePropertyPage, "storePropertyPage");
            this.storePropertyPage.Name = "storePropertyPage";
            this.storePropertyPage.NeedsSaving = false;
            this.storePropertyPage.SelectedObjects = null;
            // 
            // creatureStatisticsPropertyPage
            // 
            this.creatureStatisticsPropertyPage.IsTabVisible = false;
            resources.ApplyResources(this.creatureStatisticsPropertyPage, "creatureStatisticsPropertyPage");
            this.creatureStatisticsPropertyPage.Name = "creatureStatisticsPropertyPage";
            this.creatureStatisticsPropertyPage.NeedsSaving = false;
            this.creatureStatisticsPropertyPage.SelectedObjects = null;
            // 
            // creatureBasicsPropertyPage
            // 
            this.creatureBasicsPropertyPage.IsTabVisible = false;
            resources.ApplyResources(this.creatureBasicsPropertyPage, "creatureBasicsPropertyPage");
            this.creatureBasicsPropertyPage.Name = "creatureBasicsPropertyPage";
            this.creatureBasicsPropertyPage.NeedsSaving = false;
            this.creatureBasicsPropertyPage.SelectedObjects = null;
            // 
            // featPropertyPage
            // 
            this.featPropertyPage.AutoAddPrereqs = true;
            this.featPropertyPage.FilterAssignment = NWN2FeatPage.AssignmentFilter.None;
            this.featPropertyPage.FilterCategory = NWN2.Rules.FEAT_CATEGORY.FEAT_CATEGORY_INVALID;
            this.featPropertyPage.FilterString = "";
            this.featPropertyPage.IsTabVisible = false;
            resources.ApplyResources(this.featPropertyPage, "featPropertyPage");
            this.featPropertyPage.Name = "featPropertyPage";
            this.featPropertyPage.NeedsSaving = false;
            this.featPropertyPage.SelectedObjects = null;
            // 
            // skillPropertyPage
            // 
            this.skillPropertyPage.IsTabVisible = false;
            resources.ApplyResources(this.skillPropertyPage, "skillPropertyPage");
            this.skillPropertyPage.Name = "skillPropertyPage";
            this.skillPropertyPage.NeedsSaving = false;
            this.skillPropertyPage.SelectedObjects = null;
            // 
            // spellPropertyPage
            // 
            this.spellPropertyPage.IsTabVisible = false;
            resources.ApplyResources(this.spellPropertyPage, "spellPropertyPage");
            this.spellPropertyPage.Name = "spellPropertyPage";
            this.spellPropertyPage.NeedsSaving = false;
            this.spellPropertyPage.SelectedObjects = null;
            // 
            // specialAbilityPropertyPage
            // 
            this.specialAbilityPropertyPage.IsTabVisible = false;
            resources.ApplyResources(this.specialAbilityPropertyPage, "specialAbilityPropertyPage");
            this.specialAbilityPropertyPage.Name = "specialAbilityPropertyPage";
            this.specialAbilityPropertyPage.NeedsSaving = false;
            this.specialAbilityPropertyPage.SelectedObjects = null;
            // 
            // armorSetPage
            // 
            this.armorSetPage.IsTabVisible = false;
            resources.ApplyResources(this.armorSetPage, "armorSetPage");
            this.armorSetPage.Name = "armorSetPage";
            this.armorSetPage.NeedsSaving = false;

            // Each page gets a reference back to this control.
            this.inventoryPropertyPage.OwningPropertyGrid = this;
            this.storePropertyPage.OwningPropertyGrid = this;
            this.creatureBasicsPropertyPage.OwningPropertyGrid = this;
            this.creatureStatisticsPropertyPage.OwningPropertyGrid = this;
            this.featPropertyPage.OwningPropertyGrid = this;
            this.skillPropertyPage.OwningPropertyGrid = this;
            this.spellPropertyPage.OwningPropertyGrid = this;
            this.specialAbilityPropertyPage.OwningPropertyGrid = this;
            this.armorSetPage.OwningPropertyGrid = this;

            // Each page becomes a child of this control, and the tab created below then shows it.
            this.Controls.Add(this.inventoryPropertyPage);
            this.Controls.Add(this.storePropertyPage);
            this.Controls.Add(this.creatureStatisticsPropertyPage);
            this.Controls.Add(this.creatureBasicsPropertyPage);
            this.Controls.Add(this.featPropertyPage);
            this.Controls.Add(this.skillPropertyPage);
            this.Controls.Add(this.spellPropertyPage);
            this.Controls.Add(this.specialAbilityPropertyPage);
            this.Controls.Add(this.armorSetPage);

            // Every tab title is a localized string keyed by this control's type.
            TabPage PreviewPage = new TabPage(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2PropertyGrid_CreateDefaultTabs_cPreviewPage"), this.electronPanel);

            this.tabbedGroups1.ActiveLeaf.TabPages.Add(PreviewPage);

            TabPage InventoryPage = new TabPage(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2PropertyGrid_CreateDefaultTabs_cInventoryPage"), this.inventoryPropertyPage);

            this.tabbedGroups1.ActiveLeaf.TabPages.Add(InventoryPage);

            TabPage StorePage = new TabPage(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2PropertyGrid_CreateDefaultTabs_cStorePage"), this.storePropertyPage);

            this.tabbedGroups1.ActiveLeaf.TabPages.Add(StorePage);

            TabPage BasicsPage = new TabPage(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2PropertyGrid_CreateDefaultTabs_cBasicsPage"), this.creatureBasicsPropertyPage);

            this.tabbedGroups1.ActiveLeaf.TabPages.Add(BasicsPage);

            TabPage StatisticsPage = new TabPage(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2PropertyGrid_CreateDefaultTabs_cStatisticsPage"), this.creatureStatisticsPropertyPage);

            this.tabbedGroups1.ActiveLeaf.TabPages.Add(StatisticsPage);

            TabPage FeatsPage = new TabPage(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2PropertyGrid_CreateDefaultTabs_cFeatsPage"), this.featPropertyPage);

            this.tabbedGroups1.ActiveLeaf.TabPages.Add(FeatsPage);

            TabPage SkillsPage = new TabPage(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2PropertyGrid_CreateDefaultTabs_cSkillsPage"), this.skillPropertyPage);

            this.tabbedGroups1.ActiveLeaf.TabPages.Add(SkillsPage);

            TabPage SpellsPage = new TabPage(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2PropertyGrid_CreateDefaultTabs_cSpellsPage"), this.spellPropertyPage);

            this.tabbedGroups1.ActiveLeaf.TabPages.Add(SpellsPage);

            TabPage SpecialAbilitiesPage = new TabPage(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2PropertyGrid_CreateDefaultTabs_cSpecialAbilitiesPage"), this.specialAbilityPropertyPage);

            this.tabbedGroups1.ActiveLeaf.TabPages.Add(SpecialAbilitiesPage);

            TabPage ArmorSetPage = new TabPage(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2PropertyGrid_CreateDefaultTabs_cArmorSetPage"), this.armorSetPage);

            this.tabbedGroups1.ActiveLeaf.TabPages.Add(ArmorSetPage);
        }

        /// <summary>
        /// Gives each page this control's font and passes it to LambComboLists.SizeWhenDropped.
        /// </summary>
        private void PreparePages()
        {
            Control[] aControls = new Control[] { inventoryPropertyPage, storePropertyPage, creatureStatisticsPropertyPage, 
                                                  creatureBasicsPropertyPage, featPropertyPage, skillPropertyPage,
                                                  spellPropertyPage, specialAbilityPropertyPage, armorSetPage };

            foreach (Control cControl in aControls)
            {
                cControl.Font = this.Font;
                LambComboLists.SizeWhenDropped(cControl);
            }
        }

        /// <summary>
        /// m_bLoaded is set first so that ShowPreview and the toolbar properties act on the buttons
        /// from here on. Checking None makes grid edits not spread to instances until another
        /// change type is chosen. Tabs must exist before ShowPreview builds the preview and before
        /// the current selection is pushed to the new pages.
        /// </summary>
        private void NWN2PropertyGrid_Load(object sender, EventArgs e)
        {
            m_bLoaded = true;
            if (!CommonUtils.DesignMode)
            {
                this.buttonNone.Checked = true;

                // Changes focus to undo context.
                this.GotFocus += new EventHandler(NWN2PropertyGrid_GotFocus);
                this.Enter += new EventHandler(NWN2PropertyGrid_GotFocus);

                AddEventHandlers();
                CreateDefaultTabs();
                
                this.ShowPreview = IxvaBexPreferences.Instance.PropertyGrid.DefaultPreviewWindow;
                UpdateNWN2PropertyPageSelectedObjects();
            }
        }

        /// <summary>
        /// Makes the undo history follow whichever object the owner assigned to UndoObject.
        /// </summary>
        void NWN2PropertyGrid_GotFocus(object sender, EventArgs e)
        {
            ActionManager.Manager.SwitchContext(m_oUndoAssociatedObject);
        }

        /// <summary>
        /// After Load the ShowPreview setter already updates the button. The explicit assignment
        /// keeps both in step, and then listeners are told.
        /// </summary>
        private void buttonPreview_Activate(object sender, EventArgs e)
        {
            this.ShowPreview = !this.ShowPreview;
            this.buttonPreview.Checked = this.ShowPreview;
            if (PreviewStateChanged != null)
                PreviewStateChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Opens a drop-down when its top item is clicked, not only from its arrow.
        /// </summary>
        private void menuDropDown_Activate(object sender, EventArgs e)
        {
            TD.SandBar.DropDownMenuItem d = sender as TD.SandBar.DropDownMenuItem;
            if (d != null)
                d.Show();
        }

        /// <summary>
        /// Tabs can never be closed, since every close request is cancelled.
        /// </summary>
        private void tabbedGroups1_PageCloseRequest(TabbedGroups tg, TGCloseRequestEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Records a handle only when the preview panel or the armor set page becomes the selected
        /// tab.
        /// </summary>
        private void tabbedGroups1_PageChanged(TabbedGroups tg, TabPage tp)
        {
            m_ipPreviewHandle = IntPtr.Zero;
            if (tp.Control == this.electronPanel)
            {
                m_ipPreviewHandle = this.electronPanel.Handle;
            }
            else if (tp.Control == this.armorSetPage)
            {
                m_ipPreviewHandle = armorSetPage.Handle;
            }
        }


        /// <summary>
        /// Only the spell page is asked about unsaved changes.
        /// </summary>
        public void PromptToSaveTabs()
        {
            if (this.spellPropertyPage.NeedsSaving)
            {
                this.spellPropertyPage.PromptToSave();
            }

        }


       
        /// <summary>
        /// Subscribed to the static AppearanceChanged events of every template type. It reacts only
        /// if the changed template is one of the selected objects, compared by reference, and
        /// passes the change type along so a tint change only retints the scene.
        /// </summary>
        void HandleAppearanceChanged(INWN2Template cTemplate, AppearanceChangeType eType)
        {
            if (m_oSelectedObjects == null)
                return;

            bool bFound = false;
            foreach (object cObject in m_oSelectedObjects)
            {
                if (cTemplate == cObject)
                {
                    bFound = true;
                    break;
                }
            }

            if (bFound == true)
                UpdatePreviewWindow(eType);
        }

        /// <summary>
        /// Must list the same events as AddEventHandlers. A new delegate for the same method and
        /// target compares equal, so -= removes the one added at Load.
        /// </summary>
        private void RemoveEventHandlers()
        {
            NWN2StaticCameraInstance.CameraPositionUpdate -= new PositionChangedHandler(HandleStaticCameraInstanceMoved);
            NWN2StaticCameraInstance.StaticOrientationChanged -= new OrientationChangedHandler(HandleStaticCameraInstanceRotated);

            NWN2CreatureTemplate.AppearanceChanged -= new AppearanceChangedHandler(HandleAppearanceChanged);
            NWN2DoorTemplate.AppearanceChanged -= new AppearanceChangedHandler(HandleAppearanceChanged);
            NWN2EncounterTemplate.AppearanceChanged -= new AppearanceChangedHandler(HandleAppearanceChanged);
            NWN2ItemTemplate.AppearanceChanged -= new AppearanceChangedHandler(HandleAppearanceChanged);
            NWN2PlaceableTemplate.AppearanceChanged -= new AppearanceChangedHandler(HandleAppearanceChanged);
            NWN2SoundTemplate.AppearanceChanged -= new AppearanceChangedHandler(HandleAppearanceChanged);
            NWN2StaticCameraTemplate.AppearanceChanged -= new AppearanceChangedHandler(HandleAppearanceChanged);
            NWN2StoreTemplate.AppearanceChanged -= new AppearanceChangedHandler(HandleAppearanceChanged);
            NWN2TriggerTemplate.AppearanceChanged -= new AppearanceChangedHandler(HandleAppearanceChanged);
            NWN2WaypointTemplate.AppearanceChanged -= new AppearanceChangedHandler(HandleAppearanceChanged);
            NWN2TreeTemplate.AppearanceChanged -= new AppearanceChangedHandler(HandleAppearanceChanged);
            NWN2EnvironmentTemplate.AppearanceChanged -= new AppearanceChangedHandler(HandleAppearanceChanged);
        }

        /// <summary>
        /// Called once per Load. It subscribes to the two static camera events and to
        /// AppearanceChanged on twelve template types, all pointing at this control until
        /// RemoveEventHandlers runs in Dispose.
        /// </summary>
        void AddEventHandlers()
        {
            NWN2StaticCameraInstance.CameraPositionUpdate += new PositionChangedHandler(HandleStaticCameraInstanceMoved);
            NWN2StaticCameraInstance.StaticOrientationChanged += new OrientationChangedHandler(HandleStaticCameraInstanceRotated);

            NWN2CreatureTemplate.AppearanceChanged += new AppearanceChangedHandler(HandleAppearanceChanged);
            NWN2DoorTemplate.AppearanceChanged += new AppearanceChangedHandler(HandleAppearanceChanged);
            NWN2EncounterTemplate.AppearanceChanged += new AppearanceChangedHandler(HandleAppearanceChanged);
            NWN2ItemTemplate.AppearanceChanged += new AppearanceChangedHandler(HandleAppearanceChanged);
            NWN2PlaceableTemplate.AppearanceChanged += new AppearanceChangedHandler(HandleAppearanceChanged);
            NWN2SoundTemplate.AppearanceChanged += new AppearanceChangedHandler(HandleAppearanceChanged);
            NWN2StaticCameraTemplate.AppearanceChanged += new AppearanceChangedHandler(HandleAppearanceChanged);
            NWN2StoreTemplate.AppearanceChanged += new AppearanceChangedHandler(HandleAppearanceChanged);
            NWN2TriggerTemplate.AppearanceChanged += new AppearanceChangedHandler(HandleAppearanceChanged);
            NWN2WaypointTemplate.AppearanceChanged += new AppearanceChangedHandler(HandleAppearanceChanged);
            NWN2TreeTemplate.AppearanceChanged += new AppearanceChangedHandler(HandleAppearanceChanged);
            NWN2EnvironmentTemplate.AppearanceChanged += new AppearanceChangedHandler(HandleAppearanceChanged);
        }


        /// <summary>
        /// Causes the NWN2PropertyGrid to switch to the tab with the property grid
        /// </summary>
        public void ShowPropertyGrid()
        {
            // The tab is selected first, and the grid gets focus last so typing goes to it.
            tabbedGroups1.ActiveLeaf.TabControl.SelectedTab = m_cPropertyPage;
            m_cPropertyPage.Focus();
            this.propertyGrid.Focus();
        }

		private void propertyGrid_VisibleChanged(object sender, EventArgs e)
		{
			// The grid is refreshed each time it becomes visible, so values changed while it was
			// hidden are shown.
			if(this.propertyGrid.Visible)
				this.propertyGrid.Refresh();
		}

		/// <summary>
		/// A text editor shown in place of a value starts with its whole text selected, so typing
		/// replaces the value.
		/// </summary>
		private void smartPropertyGrid_InPlaceCtrlVisible(object sender, VisualHint.SmartPropertyGrid.InPlaceCtrlVisibleEventArgs e)
		{
			TextBoxBase cTextBox = e.InPlaceCtrl as TextBoxBase;
			if (cTextBox != null)
			{
				cTextBox.SelectAll();
			}
		}

        /// <summary>
        /// Enables submenu items by the type of the first selected object. Scripts and variables
        /// are offered for templates, areas and module information, tints for templates only, and
        /// environment settings for areas only. The menu is enabled only when the selection is
        /// non-empty, so index 0 exists here.
        /// </summary>
        private void menuImport_BeforePopup(object sender, TD.SandBar.MenuPopupEventArgs e)
        {
            bool bIsTemplate = this.m_oSelectedObjects[0] is INWN2Template;
            bool bIsArea = this.m_oSelectedObjects[0] is NWN2GameArea;
            bool bIsModule = this.m_oSelectedObjects[0] is NWN2ModuleInformation;

            this.buttonImportScripts.Enabled = (bIsTemplate || bIsArea || bIsModule);
            this.buttonImportVariables.Enabled = (bIsTemplate || bIsArea || bIsModule);
            this.buttonImportTints.Enabled = bIsTemplate;
            this.buttonImportEnvironmentSettings.Enabled = bIsArea;
        }

        /// <summary>
        /// Same rules as menuImport_BeforePopup, applied to the export items.
        /// </summary>
        private void menuExport_BeforePopup(object sender, TD.SandBar.MenuPopupEventArgs e)
        {
            bool bIsTemplate = this.m_oSelectedObjects[0] is INWN2Template;
            bool bIsArea = this.m_oSelectedObjects[0] is NWN2GameArea;
            bool bIsModule = this.m_oSelectedObjects[0] is NWN2ModuleInformation;

            this.buttonExportScripts.Enabled = (bIsTemplate || bIsArea || bIsModule);
            this.buttonExportVariables.Enabled = (bIsTemplate || bIsArea || bIsModule);
            this.buttonExportTints.Enabled = bIsTemplate;
            this.buttonExportEnvironmentSettings.Enabled = bIsArea;
        }

        // DayNight Stages.
        private void ImportSingleDayNightStage(DayNightStageType eStageType)
        {
            // Only an area has day/night stages, and nothing happens for any other selection.
            if (this.SelectedObjects == null || this.SelectedObjects.Length == 0 ||
                !(this.SelectedObjects[0] is NWN2GameArea))
                return;

            // The stage is picked by casting the enum to an index, so each DayNightStageType value
            // must match its stage's position in DayNightStages.
            DayNightStage cStage = (this.SelectedObjects[0] as NWN2GameArea).DayNightStages[(int)eStageType];

            OpenFileDialog odDialog = new OpenFileDialog();
            odDialog.Filter = "Day/Night Stage Files (*.DayNightStage)|*.DayNightStage";

            if (odDialog.ShowDialog() == DialogResult.OK)
            {
                // The file is loaded into the existing stage object in place.
                cStage.LoadFromXML(odDialog.FileName);
            }
        }

        private void menuButtonImportESDayNightSunrise_Activate(object sender, EventArgs e)
        {
            ImportSingleDayNightStage(DayNightStageType.Sunrise);
        }

        private void menuButtonImportESDayNightDaytime_Activate(object sender, EventArgs e)
        {
            ImportSingleDayNightStage(DayNightStageType.Daytime);
        }

        private void menuButtonImportESDayNightSunset_Activate(object sender, EventArgs e)
        {
            ImportSingleDayNightStage(DayNightStageType.Sunset);
        }

        private void menuButtonImportESDayNightMoonrise_Activate(object sender, EventArgs e)
        {
            ImportSingleDayNightStage(DayNightStageType.Moonrise);
        }

        private void menuButtonImportESDayNightNighttime_Activate(object sender, EventArgs e)
        {
            ImportSingleDayNightStage(DayNightStageType.Nighttime);
        }

        private void menuButtonImportESDayNightMoonset_Activate(object sender, EventArgs e)
        {
            ImportSingleDayNightStage(DayNightStageType.Moonset);
        }

        private void menuButtonImportESDayNightTransition_Activate(object sender, EventArgs e)
        {
            ImportSingleDayNightStage(DayNightStageType.Transition);
        }

        private void menuButtonImportESDayNightDefault_Activate(object sender, EventArgs e)
        {
            ImportSingleDayNightStage(DayNightStageType.Default);
        }

        /// <summary>
        /// Reads a set file written by the Export All handler. Its root holds one child element per
        /// stage, named after the stage's Stage value. A stage whose element is missing keeps its
        /// current settings, so a file with only a Sunset element changes only Sunset.
        /// </summary>
        private void menuButtonImportESDayNightAll_Activate(object sender, EventArgs e)
        {
            if (this.SelectedObjects == null || this.SelectedObjects.Length == 0 ||
                !(this.SelectedObjects[0] is NWN2GameArea))
                return;

            NWN2GameArea cArea = this.SelectedObjects[0] as NWN2GameArea;

            OpenFileDialog odDialog = new OpenFileDialog();
            odDialog.Filter = "Day/Night Set Files (*.DayNightSet)|*.DayNightSet";

            string presetPath = Path.Combine(DaltaVex.IO.ResourceManager.Instance.BaseDirectory, "IxvaBex/LightingPresets");
            // The presets folder is created on first use so the dialog can start there.
            if (!Directory.Exists(presetPath))
                Directory.CreateDirectory(presetPath);

            odDialog.InitialDirectory = presetPath;

            if (odDialog.ShowDialog() != DialogResult.OK)
                return;

            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities in the file are not fetched.
            doc.XmlResolver = null;
            doc.Load(odDialog.FileName);

            foreach (DayNightStage cStage in cArea.DayNightStages)
            {
                String sStageName = cStage.Stage.ToString();
                // The indexer returns the first child of the root with that name, or null.
                XmlElement el = doc.DocumentElement[sStageName];
                if (el != null)
                {
                    cStage.LoadFromXML(doc, el);
                }
            }
        }

        // DayNight Stages.
        private void ExportSingleDayNightStage(DayNightStageType eStageType)
        {
            // Same area-only guard and stage indexing as ImportSingleDayNightStage.
            if (this.SelectedObjects == null || this.SelectedObjects.Length == 0 ||
                !(this.SelectedObjects[0] is NWN2GameArea))
                return;

            DayNightStage cStage = (this.SelectedObjects[0] as NWN2GameArea).DayNightStages[(int)eStageType];

            SaveFileDialog odDialog = new SaveFileDialog();
            odDialog.Filter = "Day/Night Stage Files (*.DayNightStage)|*.DayNightStage";
            odDialog.OverwritePrompt = true;
            odDialog.CheckPathExists = true;

            if (odDialog.ShowDialog() == DialogResult.OK)
            {
                cStage.SaveToXML(odDialog.FileName);
            }
        }

        private void menuButtonExportESDayNightSunrise_Activate(object sender, EventArgs e)
        {
            ExportSingleDayNightStage(DayNightStageType.Sunrise);
        }

        private void menuButtonExportESDayNightDaytime_Activate(object sender, EventArgs e)
        {
            ExportSingleDayNightStage(DayNightStageType.Daytime);
        }

        private void menuButtonExportESDayNightSunset_Activate(object sender, EventArgs e)
        {
            ExportSingleDayNightStage(DayNightStageType.Sunset);
        }

        private void menuButtonExportESDayNightMoonrise_Activate(object sender, EventArgs e)
        {
            ExportSingleDayNightStage(DayNightStageType.Moonrise);
        }

        private void menuButtonExportESDayNightNighttime_Activate(object sender, EventArgs e)
        {
            ExportSingleDayNightStage(DayNightStageType.Nighttime);
        }

        private void menuButtonExportESDayNightMoonset_Activate(object sender, EventArgs e)
        {
            ExportSingleDayNightStage(DayNightStageType.Moonset);
        }

        private void menuButtonExportESDayNightTransition_Activate(object sender, EventArgs e)
        {
            ExportSingleDayNightStage(DayNightStageType.Transition);
        }

        private void menuButtonExportESDayNightDefault_Activate(object sender, EventArgs e)
        {
            ExportSingleDayNightStage(DayNightStageType.Default);
        }

        /// <summary>
        /// Writes a DayNightSet root holding one child element per stage, named after its Stage
        /// value and filled by SaveToXML. This is the layout the Import All handler reads back.
        /// </summary>
        private void menuButtonExportESDayNightAll_Activate(object sender, EventArgs e)
        {
            if (this.SelectedObjects == null || this.SelectedObjects.Length == 0 ||
               !(this.SelectedObjects[0] is NWN2GameArea))
                return;

            NWN2GameArea cArea = this.SelectedObjects[0] as NWN2GameArea;

            SaveFileDialog odDialog = new SaveFileDialog();
            odDialog.Filter = "Day/Night Set Files (*.DayNightSet)|*.DayNightSet";

            string presetPath = Path.Combine(DaltaVex.IO.ResourceManager.Instance.BaseDirectory, "IxvaBex/LightingPresets");
            if (!Directory.Exists(presetPath))
                Directory.CreateDirectory(presetPath);

            odDialog.InitialDirectory = presetPath;
            odDialog.OverwritePrompt = true;
            odDialog.CheckPathExists = true;

            if (odDialog.ShowDialog() == DialogResult.OK)
            {
                XmlDocument doc = new XmlDocument();

                doc.AppendChild(doc.CreateElement("DayNightSet"));

                foreach (DayNightStage cStage in cArea.DayNightStages)
                {
                    String sStageName = cStage.Stage.ToString();
                    XmlElement cElem = doc.CreateElement(sStageName);

                    cStage.SaveToXML(doc, cElem);

                    doc.DocumentElement.AppendChild(cElem);
                }

                doc.Save(odDialog.FileName);
            }
        }
		
		
		/// <summary>
		/// Only a selection containing a static camera is resized, and its panel keeps a 4:3 shape.
		/// If the panel's height is less than this control's width, the width becomes (int)(height
		/// * 1.33f), so a height of 300 gives a width of 399. Otherwise the height becomes
		/// (int)(width * 0.75f), so a width of 400 gives a height of 300. A null selection leaves
		/// the panel unchanged.
		/// </summary>
		private void ResizeElectronPanel()
		{
			bool bIsCam = false;
            if (SelectedObjects == null)
			    return;

			foreach(object o in SelectedObjects)
			{
				if(o is NWN2StaticCameraInstance)
				{
					bIsCam = true;
					break;
				}
			}

			if(bIsCam)
			{
				//resize (don't let it overlap the toolbar)
				if(electronPanel.Height < this.Width)
				{
					electronPanel.Width = (int)(electronPanel.Height * 1.33f);
				}
				else
				{
					electronPanel.Height = (int)(electronPanel.Width * .75f);
				}
			}
	    }
		
		/// <summary>
		/// Each resize of the control reapplies the camera panel shape.
		/// </summary>
		private void OnPropertyGrid_Resize(object sender, EventArgs e)
		{
			ResizeElectronPanel();
		}
        

    }
}
