/*
 * Edits one SEFGroup effect: a tree lists the group's events, a property grid edits whatever the
 * tree selects, and a render panel plays the effect between two creature instances placed in its
 * scene. The Load handler builds the scene and docks the tree and grid on the left. It subscribes
 * to the effect's event collection so each event gets Triggered and Ended handlers when added and
 * loses them when removed or cleared. Toolbar items add or remove events, restart or stop
 * playback, reload textures and import day/night lighting stages from XML files.
 */
namespace VFXEditorPlugin
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.Numerics;
	using System.Windows.Forms;
	using System.Xml;

	using Crownwood.DotNetMagic.Docking;
	using OEILocalization;
	using DaltaVex.Effects;
	using DaltaVex.IO;
	using DaltaVex.NetDisplay;
	using DaltaVex.TORMERENMath;
	using DaltaVex.Utils;

	using IxvaBex.NWN2.NetDisplay;
	using IxvaBex.NWN2.Views;
	using IxvaBex.NWN2.Data.Instances;

	/// <summary>
	/// Acts as an NWN2 viewer whose viewed and undo object is the edited group; it reports no cut,
	/// copy or paste support, and its clipboard methods have empty bodies.
	/// </summary>
	public class SEFEditorForm : System.Windows.Forms.Form, 
		IxvaBex.NWN2.Views.INWN2Viewer,
		IDisposable,
		DaltaVex.UI.IClipboardSupport
	{
        /// <summary>
        /// The manager owns the four edge containers; only the top one receives toolbars, with
        /// toolBar1 on its own dock line below the two preference toolbars.
        /// </summary>
        private TD.SandBar.SandBarManager sandBarManager1;
        private TD.SandBar.ToolBarContainer leftSandBarDock;
        private TD.SandBar.ToolBarContainer rightSandBarDock;
        private TD.SandBar.ToolBarContainer bottomSandBarDock;
        private TD.SandBar.ToolBarContainer topSandBarDock;

        /// <summary>
        /// Its Selection is handed to the property grid whenever it changes, and it is refreshed
        /// after grid edits so displayed names follow property values.
        /// </summary>
        private DaltaVex.UI.SEFGroupTreeControl sefGroupTreeControl;
        private IxvaBex.NWN2.Views.NWN2PropertyGrid propertyGrid;
        /// <summary>
        /// Hosts the render window; its NDWindow.Scene supplies the scene for the dummies,
        /// playback, texture reloads and day/night stages.
        /// </summary>
        private DaltaVex.UI.ElectronPanel electronPanel1;

        private TD.SandBar.ButtonItem buttonRemoveSEFEvent;
        private TD.SandBar.DropDownMenuItem menuItemAddSEFEvent;
        private TD.SandBar.MenuButtonItem menuItemAddParticleSystem;
        private TD.SandBar.MenuButtonItem menuItemAddParticleMesh;
        private TD.SandBar.ButtonItem buttonPlay;
        private TD.SandBar.MenuButtonItem menuItemAddLightning;
        private TD.SandBar.MenuButtonItem menuItemAddBeam;
        private TD.SandBar.ButtonItem buttonReloadTextures;
        private TD.SandBar.ButtonItem buttonStop;
        private TD.SandBar.DropDownMenuItem dropDownMenuImport;
        private TD.SandBar.MenuButtonItem menuButtonDNISunrise;
        private TD.SandBar.MenuButtonItem menuButtonDNIDaytime;
        private TD.SandBar.MenuButtonItem menuButtonDNISunset;
        private TD.SandBar.MenuButtonItem menuButtonDNIMoonrise;
        private TD.SandBar.MenuButtonItem menuButtonDNINighttime;
        private TD.SandBar.MenuButtonItem menuButtonDNIMoonset;
        private TD.SandBar.MenuButtonItem menuButtonDNITransition;
        private TD.SandBar.MenuButtonItem menuButtonDNIDefault;
        private TD.SandBar.MenuButtonItem menuButtonDNIAll;
        /// <summary>
        /// Holds the docked tree; its ParentZone is widened and then receives the property grid as
        /// a second entry.
        /// </summary>
        private Crownwood.DotNetMagic.Docking.WindowContent m_cLeftDock;
        private TD.SandBar.ToolBar toolBar1;
        private IxvaBex.NWN2.UI.ScenePreferencesToolBar toolBar2;
        private IxvaBex.NWN2.UI.GraphicsPreferencesToolBar graphicsPreferencesToolBar1;
        private TD.SandBar.MenuButtonItem menuItemAddLineParticleSystem;
        private TD.SandBar.MenuButtonItem menuItemAddBillboard;
        private TD.SandBar.MenuButtonItem menuItemAddModel;
        private TD.SandBar.MenuButtonItem menuItemAddSound;
        private DaltaVex.UI.AnimationToolbar toolBarAnimation;
        private TD.SandBar.MenuButtonItem menuItemAddTrail;
        private TD.SandBar.ComboBoxItem comboBoxItem1;
        private TD.SandBar.ComboBoxItem comboBoxItem2;
        private TD.SandBar.MenuButtonItem menuItemAddProjectedTexture;
        private TD.SandBar.ComboBoxItem comboBoxItem3;
        private TD.SandBar.ComboBoxItem comboBoxItem4;
        private TD.SandBar.MenuButtonItem menuItemAddLight;
        private TD.SandBar.ComboBoxItem comboBoxItem5;
        private TD.SandBar.ComboBoxItem comboBoxItem6;
        private TD.SandBar.MenuButtonItem menuItemAddGameModelEffect;
        private System.ComponentModel.Container components = null;
        private Crownwood.DotNetMagic.Docking.DockingManager m_cDockingManager;
        private string m_sFilename = string.Empty;
        /// <summary>
        /// The group under edit, set once by the constructor; Load dereferences it, so it must not
        /// be null.
        /// </summary>
        private SEFGroup m_cEffect;
        /// <summary>
        /// Set to true by every add and remove action; nothing in this form resets it.
        /// </summary>
        private bool m_bDirty = false;

        //////////////////////////////////////////////////////////////////////////

        private NetDisplayObject m_cDummyNDO1;
        /// <summary>
        /// Display objects for the two dummy creatures, created in Load and assigned as the
        /// effect's first and second object.
        /// </summary>
        private NetDisplayObject m_cDummyNDO2;
        
        /// <summary>
        /// The creature instances behind the dummy display objects.
        /// </summary>
        private INWN2Instance m_cDummy1;
        private INWN2Instance m_cDummy2;
        
        /////////////////////////////////////////////////////////////////////////

        public DayNightStage[] DayNightStages = new DayNightStage[Enum.GetValues(typeof(DayNightStageType)).Length];

        /// <summary>
        /// The represented object in the effect creation
        /// </summary>
        public object ViewedResource
        {
            get { return m_cEffect; }
        }

		/// <summary>
		/// The objec that should be notified in undo/redo operations.
		/// </summary>
		public object UndoAssociatedObject { get { return m_cEffect; } }

		/// <summary>
		/// This window will not support cut/copy/paste.
		/// </summary>
		public bool CanCopy { get { return false; } }

		/// <summary>
		/// This window will not support cut/copy/paste.
		/// </summary>
		public bool CanPaste { get { return false; } }

		/// <summary>
		/// This window will not support cut/copy/paste.
		/// </summary>
		public bool CanCut { get { return false; } }

		/// <summary>
		/// Whether the document requires saving.
		/// </summary>
		public bool Dirty
		{
			get { return m_bDirty; }
			set { m_bDirty = value; }
		}
		
        /// <summary>
        /// Only stores the effect before building controls; everything that needs the scene waits
        /// for Load, when the panel's window exists.
        /// </summary>
        public SEFEditorForm(SEFGroup cEffect)
		{
			m_cEffect = cEffect;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		//
		// Clean up any resources being used.
		//
		protected override void Dispose(bool disposing)
		{
			// Only the explicit call path passes true, so the container is disposed only then; the
			// base Form disposal runs in both cases.
			if (disposing)
			{
                if(components != null)
				{
                    components.Dispose();
                }
            }
			base.Dispose(disposing);
		}

		#region IScriptEditor Members

		/// <summary>
		/// Ignores bAttemptToSave and always reports success after closing the panel's render
		/// window, so no save prompt is raised here.
		/// </summary>
		bool IxvaBex.NWN2.Views.INWN2Viewer.Close(bool bAttemptToSave)
		{
			electronPanel1.CloseWindow();

			return true;
		}

		public void OnViewerFocused()
		{
		}

		/// <summary>
		/// Passes the caller's rolling result through unchanged and saves nothing.
		/// </summary>
		public DaltaVex.UI.OEIMessageBoxResult SaveContents(bool bAutoSave, DaltaVex.UI.OEIMessageBoxResult rollingResult)
		{
			return rollingResult;
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Routes the explicit interface call to the protected overload with disposing set to true.
		/// </summary>
		void IDisposable.Dispose()
		{
			Dispose(true);
		}

		#endregion

		#region IClipboardSupport Members

		public void Copy()
		{
		}

		public void Cut()
		{
		}

		public void Paste()
		{
		}

		#endregion


		#region Component Designer generated code
		//
		// Required method for Designer support - do not modify
		// the contents of this method with the code editor.
		//
		private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SEFEditorForm));
            this.comboBoxItem5 = new TD.SandBar.ComboBoxItem();
            this.comboBoxItem6 = new TD.SandBar.ComboBoxItem();
            this.comboBoxItem3 = new TD.SandBar.ComboBoxItem();
            this.comboBoxItem4 = new TD.SandBar.ComboBoxItem();
            this.comboBoxItem1 = new TD.SandBar.ComboBoxItem();
            this.comboBoxItem2 = new TD.SandBar.ComboBoxItem();
            this.dropDownMenuImport = new TD.SandBar.DropDownMenuItem();
            this.menuButtonDNISunrise = new TD.SandBar.MenuButtonItem();
            this.menuButtonDNIDaytime = new TD.SandBar.MenuButtonItem();
            this.menuButtonDNISunset = new TD.SandBar.MenuButtonItem();
            this.menuButtonDNIMoonrise = new TD.SandBar.MenuButtonItem();
            this.menuButtonDNINighttime = new TD.SandBar.MenuButtonItem();
            this.menuButtonDNIMoonset = new TD.SandBar.MenuButtonItem();
            this.menuButtonDNITransition = new TD.SandBar.MenuButtonItem();
            this.menuButtonDNIDefault = new TD.SandBar.MenuButtonItem();
            this.menuButtonDNIAll = new TD.SandBar.MenuButtonItem();
            this.sandBarManager1 = new TD.SandBar.SandBarManager();
            this.leftSandBarDock = new TD.SandBar.ToolBarContainer();
            this.rightSandBarDock = new TD.SandBar.ToolBarContainer();
            this.bottomSandBarDock = new TD.SandBar.ToolBarContainer();
            this.topSandBarDock = new TD.SandBar.ToolBarContainer();
            this.toolBar2 = new IxvaBex.NWN2.UI.ScenePreferencesToolBar();
            this.graphicsPreferencesToolBar1 = new IxvaBex.NWN2.UI.GraphicsPreferencesToolBar();
            this.toolBar1 = new TD.SandBar.ToolBar();
            this.menuItemAddSEFEvent = new TD.SandBar.DropDownMenuItem();
            this.menuItemAddParticleSystem = new TD.SandBar.MenuButtonItem();
            this.menuItemAddLineParticleSystem = new TD.SandBar.MenuButtonItem();
            this.menuItemAddParticleMesh = new TD.SandBar.MenuButtonItem();
            this.menuItemAddLightning = new TD.SandBar.MenuButtonItem();
            this.menuItemAddBeam = new TD.SandBar.MenuButtonItem();
            this.menuItemAddBillboard = new TD.SandBar.MenuButtonItem();
            this.menuItemAddModel = new TD.SandBar.MenuButtonItem();
            this.menuItemAddSound = new TD.SandBar.MenuButtonItem();
            this.menuItemAddTrail = new TD.SandBar.MenuButtonItem();
            this.menuItemAddProjectedTexture = new TD.SandBar.MenuButtonItem();
            this.menuItemAddLight = new TD.SandBar.MenuButtonItem();
            this.menuItemAddGameModelEffect = new TD.SandBar.MenuButtonItem();
            this.buttonRemoveSEFEvent = new TD.SandBar.ButtonItem();
            this.buttonPlay = new TD.SandBar.ButtonItem();
            this.buttonStop = new TD.SandBar.ButtonItem();
            this.buttonReloadTextures = new TD.SandBar.ButtonItem();
            this.toolBarAnimation = new DaltaVex.UI.AnimationToolbar();
            this.sefGroupTreeControl = new DaltaVex.UI.SEFGroupTreeControl();
            this.propertyGrid = new IxvaBex.NWN2.Views.NWN2PropertyGrid();
            this.electronPanel1 = new DaltaVex.UI.ElectronPanel();
            this.topSandBarDock.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxItem5
            // 
            this.comboBoxItem5.ControlHeight = 21;
            this.comboBoxItem5.MinimumControlWidth = 200;
            resources.ApplyResources(this.comboBoxItem5, "comboBoxItem5");
            // 
            // comboBoxItem6
            // 
            this.comboBoxItem6.BeginGroup = true;
            this.comboBoxItem6.ControlHeight = 21;
            this.comboBoxItem6.MinimumControlWidth = 200;
            resources.ApplyResources(this.comboBoxItem6, "comboBoxItem6");
            // 
            // comboBoxItem3
            // 
            this.comboBoxItem3.ControlHeight = 21;
            this.comboBoxItem3.MinimumControlWidth = 200;
            resources.ApplyResources(this.comboBoxItem3, "comboBoxItem3");
            // 
            // comboBoxItem4
            // 
            this.comboBoxItem4.BeginGroup = true;
            this.comboBoxItem4.ControlHeight = 21;
            this.comboBoxItem4.MinimumControlWidth = 200;
            resources.ApplyResources(this.comboBoxItem4, "comboBoxItem4");
            // 
            // comboBoxItem1
            // 
            this.comboBoxItem1.ControlHeight = 21;
            this.comboBoxItem1.MinimumControlWidth = 200;
            resources.ApplyResources(this.comboBoxItem1, "comboBoxItem1");
            // 
            // comboBoxItem2
            // 
            this.comboBoxItem2.BeginGroup = true;
            this.comboBoxItem2.ControlHeight = 21;
            this.comboBoxItem2.MinimumControlWidth = 200;
            resources.ApplyResources(this.comboBoxItem2, "comboBoxItem2");
            // 
            // dropDownMenuImport
            // 
            this.dropDownMenuImport.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonDNISunrise,
            this.menuButtonDNIDaytime,
            this.menuButtonDNISunset,
            this.menuButtonDNIMoonrise,
            this.menuButtonDNINighttime,
            this.menuButtonDNIMoonset,
            this.menuButtonDNITransition,
            this.menuButtonDNIDefault,
            this.menuButtonDNIAll});
            resources.ApplyResources(this.dropDownMenuImport, "dropDownMenuImport");
            // 
            // menuButtonDNISunrise
            // 
            resources.ApplyResources(this.menuButtonDNISunrise, "menuButtonDNISunrise");
            this.menuButtonDNISunrise.Activate += new System.EventHandler(this.menuButtonDNISunrise_Activate);
            // 
            // menuButtonDNIDaytime
            // 
            resources.ApplyResources(this.menuButtonDNIDaytime, "menuButtonDNIDaytime");
            this.menuButtonDNIDaytime.Activate += new System.EventHandler(this.menuButtonDNIDaytime_Activate);
            // 
            // menuButtonDNISunset
            // 
            resources.ApplyResources(this.menuButtonDNISunset, "menuButtonDNISunset");
            this.menuButtonDNISunset.Activate += new System.EventHandler(this.menuButtonDNISunset_Activate);
            // 
            // menuButtonDNIMoonrise
            // 
            resources.ApplyResources(this.menuButtonDNIMoonrise, "menuButtonDNIMoonrise");
            this.menuButtonDNIMoonrise.Activate += new System.EventHandler(this.menuButtonDNIMoonrise_Activate);
            // 
            // menuButtonDNINighttime
            // 
            resources.ApplyResources(this.menuButtonDNINighttime, "menuButtonDNINighttime");
            this.menuButtonDNINighttime.Activate += new System.EventHandler(this.menuButtonDNINighttime_Activate);
            // 
            // menuButtonDNIMoonset
            // 
            resources.ApplyResources(this.menuButtonDNIMoonset, "menuButtonDNIMoonset");
            this.menuButtonDNIMoonset.Activate += new System.EventHandler(this.menuButtonDNIMoonset_Activate);
            // 
            // menuButtonDNITransition
            // 
            resources.ApplyResources(this.menuButtonDNITransition, "menuButtonDNITransition");
            this.menuButtonDNITransition.Activate += new System.EventHandler(this.menuButtonDNITransition_Activate);
            // 
            // menuButtonDNIDefault
            // 
            resources.ApplyResources(this.menuButtonDNIDefault, "menuButtonDNIDefault");
            this.menuButtonDNIDefault.Activate += new System.EventHandler(this.menuButtonDNIDefault_Activate);
            // 
            // menuButtonDNIAll
            // 
            this.menuButtonDNIAll.BeginGroup = true;
            resources.ApplyResources(this.menuButtonDNIAll, "menuButtonDNIAll");
            this.menuButtonDNIAll.Activate += new System.EventHandler(this.menuButtonDNIAll_Activate);
            // 
            // sandBarManager1
            // 
            this.sandBarManager1.OwnerForm = this;
            // 
            // leftSandBarDock
            // 
            resources.ApplyResources(this.leftSandBarDock, "leftSandBarDock");
            this.leftSandBarDock.Guid = new System.Guid("622f0e5a-5b1d-44b2-b75b-5499b6f7fbd9");
            this.leftSandBarDock.Manager = this.sandBarManager1;
            this.leftSandBarDock.Name = "leftSandBarDock";
            // 
            // rightSandBarDock
            // 
            resources.ApplyResources(this.rightSandBarDock, "rightSandBarDock");
            this.rightSandBarDock.Guid = new System.Guid("4200b7a9-3768-4cec-96a1-97984482c7a5");
            this.rightSandBarDock.Manager = this.sandBarManager1;
            this.rightSandBarDock.Name = "rightSandBarDock";
            // 
            // bottomSandBarDock
            // 
            resources.ApplyResources(this.bottomSandBarDock, "bottomSandBarDock");
            this.bottomSandBarDock.Guid = new System.Guid("b3ea7494-7f57-4afc-9b58-e6e431f15da6");
            this.bottomSandBarDock.Manager = this.sandBarManager1;
            this.bottomSandBarDock.Name = "bottomSandBarDock";
            // 
            // topSandBarDock
            // 
            this.topSandBarDock.Controls.Add(this.graphicsPreferencesToolBar1);
            this.topSandBarDock.Controls.Add(this.toolBar2);
            this.topSandBarDock.Controls.Add(this.toolBar1);
            this.topSandBarDock.Controls.Add(this.toolBarAnimation);
            resources.ApplyResources(this.topSandBarDock, "topSandBarDock");
            this.topSandBarDock.Guid = new System.Guid("c843c7f8-ee96-403d-92ca-aafe6ce5c82d");
            this.topSandBarDock.Manager = this.sandBarManager1;
            this.topSandBarDock.Name = "topSandBarDock";
            // 
            // toolBar2
            // 
            this.toolBar2.DockLine = 1;
            this.toolBar2.Guid = new System.Guid("fa371c49-c63d-4f9a-a891-8557adf0c6ad");
            resources.ApplyResources(this.toolBar2, "toolBar2");
            this.toolBar2.Name = "toolBar2";
            // 
            // graphicsPreferencesToolBar1
            // 
            this.graphicsPreferencesToolBar1.DockLine = 1;
            this.graphicsPreferencesToolBar1.Guid = new System.Guid("523c4e79-e289-433f-ac45-490dbe64f8b5");
            resources.ApplyResources(this.graphicsPreferencesToolBar1, "graphicsPreferencesToolBar1");
            this.graphicsPreferencesToolBar1.Name = "graphicsPreferencesToolBar1";
            // 
            // toolBar1
            // 
            this.toolBar1.DockLine = 2;
            this.toolBar1.Guid = new System.Guid("18b66115-7e0f-4d02-ae81-2c4e27c13a89");
            this.toolBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuItemAddSEFEvent,
            this.buttonRemoveSEFEvent,
            this.buttonPlay,
            this.buttonStop,
            this.buttonReloadTextures,
            this.dropDownMenuImport});
            resources.ApplyResources(this.toolBar1, "toolBar1");
            this.toolBar1.Name = "toolBar1";
            // 
            // menuItemAddSEFEvent
            // 
            this.menuItemAddSEFEvent.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuItemAddParticleSystem,
            this.menuItemAddLineParticleSystem,
            this.menuItemAddParticleMesh,
            this.menuItemAddLightning,
            this.menuItemAddBeam,
            this.menuItemAddBillboard,
            this.menuItemAddModel,
            this.menuItemAddSound,
            this.menuItemAddTrail,
            this.menuItemAddProjectedTexture,
            this.menuItemAddLight,
            this.menuItemAddGameModelEffect});
            resources.ApplyResources(this.menuItemAddSEFEvent, "menuItemAddSEFEvent");
            this.menuItemAddSEFEvent.Activate += new System.EventHandler(this.menuItemAddSEFEvent_Activate);
            // 
            // menuItemAddParticleSystem
            // 
            resources.ApplyResources(this.menuItemAddParticleSystem, "menuItemAddParticleSystem");
            this.menuItemAddParticleSystem.Activate += new System.EventHandler(this.menuItemAddParticleSystem_Activate);
            // 
            // menuItemAddLineParticleSystem
            // 
            resources.ApplyResources(this.menuItemAddLineParticleSystem, "menuItemAddLineParticleSystem");
            this.menuItemAddLineParticleSystem.Activate += new System.EventHandler(this.menuItemAddLineParticleSystem_Activate);
            // 
            // menuItemAddParticleMesh
            // 
            resources.ApplyResources(this.menuItemAddParticleMesh, "menuItemAddParticleMesh");
            this.menuItemAddParticleMesh.Activate += new System.EventHandler(this.menuItemAddParticleMesh_Activate);
            // 
            // menuItemAddLightning
            // 
            resources.ApplyResources(this.menuItemAddLightning, "menuItemAddLightning");
            this.menuItemAddLightning.Activate += new System.EventHandler(this.menuItemAddLightning_Activate);
            // 
            // menuItemAddBeam
            // 
            resources.ApplyResources(this.menuItemAddBeam, "menuItemAddBeam");
            this.menuItemAddBeam.Activate += new System.EventHandler(this.menuItemAddBeam_Activate);
            // 
            // menuItemAddBillboard
            // 
            resources.ApplyResources(this.menuItemAddBillboard, "menuItemAddBillboard");
            this.menuItemAddBillboard.Activate += new System.EventHandler(this.menuItemAddBillboard_Activate);
            // 
            // menuItemAddModel
            // 
            resources.ApplyResources(this.menuItemAddModel, "menuItemAddModel");
            this.menuItemAddModel.Activate += new System.EventHandler(this.menuItemAddModel_Activate);
            // 
            // menuItemAddSound
            // 
            resources.ApplyResources(this.menuItemAddSound, "menuItemAddSound");
            this.menuItemAddSound.Activate += new System.EventHandler(this.menuItemAddSound_Activate);
            // 
            // menuItemAddTrail
            // 
            resources.ApplyResources(this.menuItemAddTrail, "menuItemAddTrail");
            this.menuItemAddTrail.Activate += new System.EventHandler(this.menuItemAddTrail_Activate);
            // 
            // menuItemAddProjectedTexture
            // 
            resources.ApplyResources(this.menuItemAddProjectedTexture, "menuItemAddProjectedTexture");
            this.menuItemAddProjectedTexture.Activate += new System.EventHandler(this.menuItemAddProjectedTexture_Activate);
            // 
            // menuItemAddLight
            // 
            resources.ApplyResources(this.menuItemAddLight, "menuItemAddLight");
            this.menuItemAddLight.Activate += new System.EventHandler(this.menuItemAddLight_Activate);
            // 
            // menuItemAddGameModelEffect
            // 
            resources.ApplyResources(this.menuItemAddGameModelEffect, "menuItemAddGameModelEffect");
            this.menuItemAddGameModelEffect.Activate += new System.EventHandler(this.menuItemAddGameModelEffect_Activate);
            // 
            // buttonRemoveSEFEvent
            // 
            resources.ApplyResources(this.buttonRemoveSEFEvent, "buttonRemoveSEFEvent");
            this.buttonRemoveSEFEvent.Activate += new System.EventHandler(this.buttonRemoveSEFEvent_Activate);
            // 
            // buttonPlay
            // 
            this.buttonPlay.BeginGroup = true;
            resources.ApplyResources(this.buttonPlay, "buttonPlay");
            this.buttonPlay.Activate += new System.EventHandler(this.buttonPlay_Activate);
            // 
            // buttonStop
            // 
            resources.ApplyResources(this.buttonStop, "buttonStop");
            this.buttonStop.Activate += new System.EventHandler(this.buttonStop_Activate);
            // 
            // buttonReloadTextures
            // 
            this.buttonReloadTextures.BeginGroup = true;
            resources.ApplyResources(this.buttonReloadTextures, "buttonReloadTextures");
            this.buttonReloadTextures.Activate += new System.EventHandler(this.buttonReloadTextures_Activate);
            // 
            // toolBarAnimation
            // 
            this.toolBarAnimation.Guid = new System.Guid("8adc5c47-9db6-4b3e-b2de-61228206d742");
            resources.ApplyResources(this.toolBarAnimation, "toolBarAnimation");
            this.toolBarAnimation.Name = "toolBarAnimation";
            // 
            // sefGroupTreeControl
            // 
            resources.ApplyResources(this.sefGroupTreeControl, "sefGroupTreeControl");
            this.sefGroupTreeControl.Name = "sefGroupTreeControl";
            this.sefGroupTreeControl.SelectionChanged += new System.EventHandler(this.sefGroupTreeControl_SelectionChanged);
            // 
            // propertyGrid
            // 
            resources.ApplyResources(this.propertyGrid, "propertyGrid");
            this.propertyGrid.Minimal = true;
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.ShowBlueprintChangeToolbarButtons = true;
            this.propertyGrid.ShowPreview = true;
            this.propertyGrid.UndoObject = null;
            this.propertyGrid.ValueChanged += new IxvaBex.NWN2.Views.NWN2PropertyGrid.NWN2PropertyValueChangedHandler(this.propertyGrid_ValueChanged);
            // 
            // electronPanel1
            // 
            resources.ApplyResources(this.electronPanel1, "electronPanel1");
            this.electronPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.electronPanel1.Location = new System.Drawing.Point(0, 0);
            this.electronPanel1.Name = "electronPanel1";
            this.electronPanel1.Size = new System.Drawing.Size(872, 614);
            this.electronPanel1.TabIndex = 7;
            // 
            // SEFEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.propertyGrid);
            this.Controls.Add(this.sefGroupTreeControl);
            this.Controls.Add(this.leftSandBarDock);
            this.Controls.Add(this.rightSandBarDock);
            this.Controls.Add(this.bottomSandBarDock);
            this.Controls.Add(this.topSandBarDock);
            this.Controls.Add(this.electronPanel1);
            this.Name = "SEFEditorForm";
            this.Load += new System.EventHandler(this.SEFEditorForm_Load);
            this.topSandBarDock.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Redraws the tree after any grid edit so event labels reflect the changed values.
        /// </summary>
        private void propertyGrid_ValueChanged(object sender, NWN2PropertyValueChangedEventArgs args)
        {
            sefGroupTreeControl.RefreshTreeList();
        }

		private void SEFEditorForm_Load(object sender, EventArgs e)
		{
			// Skips all scene and docking setup when the form is hosted in a designer, where the
			// render window is not usable.
			if (DaltaVex.Utils.CommonUtils.DesignMode) return;

            toolBar2.Scene = electronPanel1.NDWindow.Scene;

            electronPanel1.NDWindow.Scene.ShowGroundPlane = false;
            electronPanel1.NDWindow.Scene.ShowSky = false;

            electronPanel1.NDWindow.Scene.BackdropColor = IxvaBex.IxvaBexPreferences.Instance.Graphics.DefaultBackdropColor;
            electronPanel1.NDWindow.Scene.GroundPlaneColor = IxvaBex.IxvaBexPreferences.Instance.Graphics.DefaultGroundPlaneColor;

            // Gives the scene a small terrain before the dummies are placed around (100, 100).
            NWN2NetDisplayManager.Instance.UpdateTerrainSize(electronPanel1.NDWindow.Scene, new Size(4, 4));
            // Wraps the single edited group in a collection because the tree takes a set of
            // groups.
            sefGroupTreeControl.Groups = new SEFGroupCollection(m_cEffect);
            
            // Use a different docking manager.
			m_cDockingManager = new DockingManager(this, Crownwood.DotNetMagic.Common.VisualStyle.Office2003);
			m_cDockingManager.StubsShowAll = true;

            // Subscribing to the collection first and then attaching handlers to the events
            // already present covers both existing events and any added later through
            // HandleEventInserted.
            AddEffectEventHandlers();
            foreach (ISEFEvent cEvent in m_cEffect.Events)
            {
                AddEventActivationHandlers(cEvent);
            }

            // Registers the tree and the grid with the docking manager under localized titles.
            Crownwood.DotNetMagic.Docking.Content cListContent =
				m_cDockingManager.Contents.Add(sefGroupTreeControl,
				RMManager.GetString(GetType(), "ES_SEFEditorForm_SEFEditorForm_Load_cSEFTreeContent"));

			Crownwood.DotNetMagic.Docking.Content cPropertiesContent =
				m_cDockingManager.Contents.Add(propertyGrid,
				RMManager.GetString(GetType(), "ES_SEFEditorForm_SEFEditorForm_Load_cPropertyContent"));

			// Docks the tree on the left, sets that zone to 250 pixels wide, then inserts the grid
			// into the same zone at index 1, after the tree.
			m_cLeftDock = m_cDockingManager.AddContentWithState(cListContent, Crownwood.DotNetMagic.Docking.State.DockLeft);

			m_cLeftDock.ParentZone.Width = 250;
			m_cDockingManager.AddContentToZone(cPropertiesContent, m_cLeftDock.ParentZone, 1);

            //Dummy1 is the first thing 
            //Dummy2 is the second thing 

            NWN2CreatureInstance cDummy1 = new NWN2CreatureInstance();
            NWN2CreatureInstance cDummy2 = new NWN2CreatureInstance();

            cDummy1.AppearanceType.Row = 6;
            cDummy2.AppearanceType.Row = 6;
                    
            m_cDummy1 = cDummy1;
            m_cDummy2 = cDummy2;

            // Creates the scene objects that render the two dummy creature instances.
            m_cDummyNDO1 = NWN2NetDisplayManager.Instance.CreateNDOForInstance(cDummy1, electronPanel1.NDWindow.Scene, 0);
            m_cDummyNDO2 = NWN2NetDisplayManager.Instance.CreateNDOForInstance(cDummy2, electronPanel1.NDWindow.Scene, 0);

            // Both dummies sit at x = 100, one at y = 105 and one at y = 95, so they are 10 units
            // apart and their midpoint is the focus point (100, 100, 0); the first is then turned
            // by pi, half a turn, about Z.
            m_cDummyNDO1.Position = new Vector3(100.0f, 105.0f, 0.0f);
            m_cDummyNDO2.Position = new Vector3(100.0f, 95.0f, 0.0f);

            m_cDummyNDO1.Orientation = RHQuaternion.RotationZ((float)Math.PI);

            // Setting Position and Orientation on the object alone is followed by these absolute
            // move and rotate calls through the display manager; only the first dummy is rotated,
            // so the second keeps its default orientation.
            NWN2NetDisplayManager.Instance.MoveObjects(new NetDisplayObjectCollection(m_cDummyNDO1), DaltaVex.NetDisplay.ChangeType.Absolute, false, m_cDummyNDO1.Position);
            NWN2NetDisplayManager.Instance.RotateObjects(new NetDisplayObjectCollection(m_cDummyNDO1), DaltaVex.NetDisplay.ChangeType.Absolute, m_cDummyNDO1.Orientation); 
            NWN2NetDisplayManager.Instance.MoveObjects(new NetDisplayObjectCollection(m_cDummyNDO2), DaltaVex.NetDisplay.ChangeType.Absolute, false, m_cDummyNDO2.Position);

            electronPanel1.FocusOn(new Vector3(100.0f, 100.0f, 0.0f));

            // Gives the effect two scene objects it can reference when it plays.
            m_cEffect.FirstObject = m_cDummyNDO1;
            m_cEffect.SecondObject = m_cDummyNDO2;

            // Lets the animation toolbar act on whatever is selected in the scene.
            toolBarAnimation.Selection = electronPanel1.NDWindow.Scene.Selection;
        }

		/// <summary>
		/// Hooks the three collection notifications; RemoveEffectEventHandlers detaches exactly the
		/// same three handlers.
		/// </summary>
		private void AddEffectEventHandlers()
		{
            m_cEffect.Events.Inserted += HandleEventInserted;
            m_cEffect.Events.Removed += HandleEventRemoved;
			m_cEffect.Events.Clearing += HandleEventsClearing;
		}


		private void RemoveEffectEventHandlers()
		{
            m_cEffect.Events.Inserted -= HandleEventInserted;
            m_cEffect.Events.Removed -= HandleEventRemoved;
			m_cEffect.Events.Clearing -= HandleEventsClearing;
		}
		

		/// <summary>
		/// Both attached handlers have empty bodies, so this only records the subscriptions that
		/// removal and clearing later undo.
		/// </summary>
		private void AddEventActivationHandlers(ISEFEvent cEvent)
		{
			cEvent.Triggered += HandleEventTriggered;
			cEvent.Ended += HandleEventEnded;
		}


		/// <summary>
		/// The inserted value is cast with as, so it must be an ISEFEvent or the subscription call
		/// dereferences null.
		/// </summary>
		private void HandleEventInserted(OEICollectionWithEvents cList, int index, object value)
		{
            AddEventActivationHandlers(value as ISEFEvent);
		}


		/// <summary>
		/// Detaches from the removed event so the form holds no handlers on events that are no
		/// longer in the group.
		/// </summary>
		private void HandleEventRemoved(OEICollectionWithEvents cList, int index, object value)
		{
			(value as ISEFEvent).Triggered -= HandleEventTriggered;
			(value as ISEFEvent).Ended -= HandleEventEnded;
		}

        /// <summary>
        /// Enumerates cList to detach from each event, so it relies on the items still being in the
        /// collection when Clearing fires.
        /// </summary>
        private void HandleEventsClearing(OEICollectionWithEvents cList)
        {
            foreach (ISEFEvent soundEvent in cList)
            {
                soundEvent.Triggered -= HandleEventTriggered;
                soundEvent.Ended -= HandleEventEnded;
            }
        }

		private void HandleEventTriggered(object sender, EventArgs e)
		{
		}


		private void HandleEventEnded(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Opens the drop-down listing the event types that can be added.
		/// </summary>
		private void menuItemAddSEFEvent_Activate(object sender, System.EventArgs e)
		{
            menuItemAddSEFEvent.Show();
        }

        /// <summary>
        /// Each add item follows the same pattern: a default-constructed event of one type goes
        /// through AddEvent, then the document is marked dirty.
        /// </summary>
        private void menuItemAddParticleSystem_Activate(object sender, System.EventArgs e)
        {
            AddEvent(new SEFParticleSystem());
            Dirty = true;
        }

        private void menuItemAddLineParticleSystem_Activate(object sender, EventArgs e)
        {
            AddEvent(new SEFLineParticleSystem());
            Dirty = true;
        }

        private void menuItemAddParticleMesh_Activate(object sender, System.EventArgs e)
        {
            AddEvent(new SEFParticleMesh());
            Dirty = true;
        }

        private void menuItemAddLightning_Activate(object sender, System.EventArgs e)
        {
            AddEvent(new SEFLightning());
            Dirty = true;
        }

        private void menuItemAddBeam_Activate(object sender, EventArgs e)
        {
            AddEvent(new SEFBeam());
            Dirty = true;
        }

        private void menuItemAddBillboard_Activate(object sender, EventArgs e)
        {
            AddEvent(new SEFBillboard());
            Dirty = true;
        }

        private void menuItemAddModel_Activate(object sender, EventArgs e)
        {
            AddEvent(new SEFModel());
            Dirty = true;
        }

        private void menuItemAddSound_Activate(object sender, EventArgs e)
        {
            AddEvent(new SEFSound());
            Dirty = true;
        }

        private void menuItemAddTrail_Activate(object sender, EventArgs e)
        {
            AddEvent(new SEFTrail());
            Dirty = true;
        }

        private void menuItemAddProjectedTexture_Activate(object sender, EventArgs e)
        {
            AddEvent(new SEFProjectedTexture());
            Dirty = true;
        }

        private void menuItemAddLight_Activate(object sender, EventArgs e)
        {
            AddEvent(new SEFLight());
            Dirty = true;
        }

        private void menuItemAddGameModelEffect_Activate(object sender, EventArgs e)
        {
            AddEvent(new SEFGameModelEffect());
            Dirty = true;
        }

        /// <summary>
        /// Selection is cast to an object array; only SEFEvent entries are removed and other
        /// selected items are skipped, yet Dirty is set even when nothing was removed.
        /// </summary>
        private void buttonRemoveSEFEvent_Activate(object sender, System.EventArgs e)
        {
            foreach (object cObject in (object[])sefGroupTreeControl.Selection)
            {
                if (cObject is SEFEvent)
                {
                    SEFEvent cEvent = cObject as SEFEvent;
                    RemoveEvent(cEvent);
                }                
            }

            Dirty = true;
        }

        /// <summary>
        /// NetDisplayManager.Instance must be a SynchronousNetDisplayManager, or the as cast yields
        /// null and the Begin call throws. The try/finally ends the synchronized operation even if
        /// Add throws, and the lock on SyncRoot guards the list. Adding raises Inserted, which
        /// attaches the new event's handlers.
        /// </summary>
        private void AddEvent(ISEFEvent cEvent)
        {
            SynchronousNetDisplayManager dispMngr = NetDisplayManager.Instance as SynchronousNetDisplayManager;
            dispMngr.BeginSynchronizedOperation();
            try
            {
                lock (m_cEffect.Events.SyncRoot)
                {
                    m_cEffect.Events.Add(cEvent);
                }
            }
            finally
            {
                dispMngr.EndSynchronizedOperation();
            }
        }

        /// <summary>
        /// Uses the same synchronized block and lock as AddEvent; the event is deactivated before
        /// it leaves the list, and removal raises Removed, which detaches its handlers.
        /// </summary>
        private void RemoveEvent(ISEFEvent cEvent)
        {
            SynchronousNetDisplayManager dispMngr = NetDisplayManager.Instance as SynchronousNetDisplayManager;
            dispMngr.BeginSynchronizedOperation();
            try
            {
                lock (m_cEffect.Events.SyncRoot)
                {
                    cEvent.Active = false;
                    m_cEffect.Events.Remove(cEvent);
                }
            }
            finally
            {
                dispMngr.EndSynchronizedOperation();
            }
        }


        /// <summary>
        /// Each press stops updating, empties the manager's groups and re-adds only this effect
        /// before updating resumes, so playback restarts from scratch and no other group plays.
        /// </summary>
        private void buttonPlay_Activate(object sender, System.EventArgs e)
        {
            electronPanel1.NDWindow.Scene.SpecialEffectsManager.EndUpdating();
            electronPanel1.NDWindow.Scene.SpecialEffectsManager.Groups.Clear();
            electronPanel1.NDWindow.Scene.SpecialEffectsManager.Groups.Add(m_cEffect);
            electronPanel1.NDWindow.Scene.SpecialEffectsManager.BeginUpdating();
        }

        /// <summary>
        /// Only stops updating; the group stays registered until the next Play clears it.
        /// </summary>
        private void buttonStop_Activate(object sender, System.EventArgs e)
        {
            electronPanel1.NDWindow.Scene.SpecialEffectsManager.EndUpdating();
        }
        
        /// <summary>
        /// Reloads textures for every object in the scene, the two dummies included.
        /// </summary>
        private void buttonReloadTextures_Activate(object sender, System.EventArgs e)
        {
            foreach (NetDisplayObject cObject in electronPanel1.NDWindow.Scene.Objects)
            {
                NetDisplayManager.Instance.ReloadTextures(cObject);
            }
        }

        /// <summary>
        /// Feeds the grid the tree's current selection, so several selected items can be edited
        /// together.
        /// </summary>
        private void sefGroupTreeControl_SelectionChanged(object sender, EventArgs e)
        {
            propertyGrid.SelectedObjects = sefGroupTreeControl.Selection;
        }

        private void propertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            sefGroupTreeControl.RefreshTreeList();
        }

        #region Import Day/Night Stages

        /// <summary>
        /// Each stage item opens a file dialog for one stage type through
        /// ImportSingleDayNightStage.
        /// </summary>
        private void menuButtonDNISunrise_Activate(object sender, EventArgs e)
        {
            ImportSingleDayNightStage(DayNightStageType.Sunrise);
        }
        private void menuButtonDNIDaytime_Activate(object sender, EventArgs e)
        {
            ImportSingleDayNightStage(DayNightStageType.Daytime);
        }
        private void menuButtonDNISunset_Activate(object sender, EventArgs e)
        {
            ImportSingleDayNightStage(DayNightStageType.Sunset);
        }
        private void menuButtonDNIMoonrise_Activate(object sender, EventArgs e)
        {
            ImportSingleDayNightStage(DayNightStageType.Moonrise);
        }
        private void menuButtonDNINighttime_Activate(object sender, EventArgs e)
        {
            ImportSingleDayNightStage(DayNightStageType.Nighttime);
        }
        private void menuButtonDNIMoonset_Activate(object sender, EventArgs e)
        {
            ImportSingleDayNightStage(DayNightStageType.Moonset);
        }
        private void menuButtonDNITransition_Activate(object sender, EventArgs e)
        {
            ImportSingleDayNightStage(DayNightStageType.Transition);
        }
        private void menuButtonDNIDefault_Activate(object sender, EventArgs e)
        {
            ImportSingleDayNightStage(DayNightStageType.Default);
        }
        /// <summary>
        /// Opens a dialog in the LightingPresets folder under the resource base directory and loads
        /// the chosen set as XML. Each scene stage reads the root's child element named after its
        /// stage value, so a Sunset stage reads DocumentElement["Sunset"]. A stage with no matching
        /// element keeps its current settings. A cancelled dialog changes nothing, and an
        /// XmlDocument.Load failure is not caught here.
        /// </summary>
        private void menuButtonDNIAll_Activate(object sender, EventArgs e)
        {
            OpenFileDialog cFileDialog = new OpenFileDialog();

            //First, try to default to the lighting preset folder.
            string sLightingPresetsFolder = System.IO.Path.Combine(ResourceManager.Instance.BaseDirectory, @"IxvaBex\LightingPresets");
            // Creates the folder when missing so the dialog's initial directory exists.
            if (!Directory.Exists(sLightingPresetsFolder))
                Directory.CreateDirectory(sLightingPresetsFolder);
            cFileDialog.InitialDirectory = sLightingPresetsFolder;
            cFileDialog.Filter = "Day/Night Set Files (*.DayNightSet)|*.DayNightSet";

            if (cFileDialog.ShowDialog() == DialogResult.OK)
            {
                XmlDocument cDoc = new XmlDocument();
                cDoc.Load(cFileDialog.FileName);

                foreach (DayNightStage cDayNightStage in electronPanel1.NDWindow.Scene.DayNightCycleStages)
                {
                    string sStage = cDayNightStage.Stage.ToString();
                    XmlElement cXML = cDoc.DocumentElement[sStage];
                    if (cXML != null)
                        cDayNightStage.LoadFromXML(cDoc, cXML);
                }
            }
        }

        /// <summary>
        /// Indexes the scene's stage array by the enum's integer value, so that array must be
        /// ordered by DayNightStageType. A cancelled dialog leaves the stage unchanged, and the
        /// chosen file is loaded directly by the stage.
        /// </summary>
        private void ImportSingleDayNightStage(DayNightStageType eStageType)
        {
            DayNightStage cDayNightStage = electronPanel1.NDWindow.Scene.DayNightCycleStages[(int)eStageType];

            OpenFileDialog cFileDialog = new OpenFileDialog();

            cFileDialog.Filter = "Day/Night Stage Files (*.DayNightStage)|*.DayNightStage";
            
            if (cFileDialog.ShowDialog() == DialogResult.OK)
            {
                cDayNightStage.LoadFromXML(cFileDialog.FileName);
            }
        }
        #endregion
    }
}
