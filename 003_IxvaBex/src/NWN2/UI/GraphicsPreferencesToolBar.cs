/*
 * Builds a toolbar of toggle buttons and drop-down menus that flip boolean graphics and sound
 * settings on the shared IxvaBexPreferences.Instance.Graphics object. Each click inverts or sets
 * one setting and then raises the static GraphicsPreferencesChanged event. This toolbar also
 * listens to that event, so its own clicks come back through HandlePreferencesChanged to
 * RefreshButtonState, which re-reads every top-level checkmark from the preferences. Drop-down
 * entries are not refreshed there; their checkmarks are set in BeforePopup handlers just before
 * each menu opens. Choosing a day/night stage also writes a real-time-hour option to every open
 * display scene while the day/night cycle is on.
 */
using System;

using TD.SandBar;

using DaltaVex.Utils;

namespace IxvaBex.NWN2.UI
{
	/// <summary>
	/// A toolbar allowing access to the grphics preferences.
	/// </summary>
	public class GraphicsPreferencesToolBar : TD.SandBar.ToolBar
	{
		/// <summary>
		/// Top-level toggle buttons; each one maps to one boolean on the graphics preferences, and
		/// its checkmark is copied back from that boolean in RefreshButtonState.
		/// </summary>
		private ButtonItem	m_cGrid;
		private ButtonItem	m_cOcclusionGrid;
		private ButtonItem	m_cSurfaceMesh;
		private ButtonItem	m_cSurfaceMeshBaked;
		private ButtonItem	m_cWireframe;
		private ButtonItem	m_cSkeletons;
		private ButtonItem	m_cShadows;
		private ButtonItem	m_cWater;
		private ButtonItem	m_cNormalMappedTerrain;
		private ButtonItem	m_cStats;
		private ButtonItem  m_cBloom;
		private ButtonItem  m_cFog;
		private ButtonItem  m_cSky;
		private ButtonItem  m_cUseAreaFarPlane;
		/// <summary>
		/// Drop-down holding one entry per day/night stage plus the cycle run and speed entries;
		/// its checkmarks are set in HandleDayNightMenuPopup, not in RefreshButtonState.
		/// </summary>
		private DropDownMenuItem  m_cDayNight;
		private MenuButtonItem m_cDayNightCycleRunning;
		private MenuButtonItem m_cDayNightCycleNormalSpeed;
		private MenuButtonItem m_cDayNightCycleFast;
		/// <summary>
		/// Drop-down for the collision display entries; their checkmarks are kept in step by
		/// RefreshButtonState.
		/// </summary>
		private DropDownMenuItem  m_cCollision;
		private MenuButtonItem  m_cBoundingBoxes;
		private MenuButtonItem   m_cC2;
		private MenuButtonItem   m_cC3;
		private MenuButtonItem   m_cAABBs;
		/// <summary>
		/// Drop-down for ambient and placed sound; its checkmarks are set only when the menu pops
		/// up.
		/// </summary>
		private DropDownMenuItem m_cSound;
		private MenuButtonItem m_cAmbientSound;
		private MenuButtonItem m_cPlacedSound;
		private ButtonItem m_cMusic;
		/// <summary>
		/// Drop-down for the three net-object display options, created later in the constructor
		/// than the other items and refreshed only on popup.
		/// </summary>
		private DropDownMenuItem  m_cNetObjects;
		private MenuButtonItem   m_cNetObjectsSphere;
		private MenuButtonItem   m_cNetObjectsConnector;
		private MenuButtonItem   m_cNetObjectsOrientationModel;

		/// <summary>
		/// For when it really doesn't make sense to just toggle.
		/// E.g. display Light still might be false, but we might need to turn it on.
		/// </summary>
		public bool SurfaceMeshVisible
		{
			// Reads straight from the preferences rather than from the button, so it is correct
			// even before the toolbar has refreshed.
			get { return IxvaBexPreferences.Instance.Graphics.DisplaySurfaceMesh; }
			// Unlike the toggling button handler, the setter assigns an explicit value, so a
			// caller can force the mesh on whatever the current state is.
			set
			{
				m_cSurfaceMesh.Checked = value;
				IxvaBexPreferences.Instance.Graphics.DisplaySurfaceMesh = value;
				// Turning the plain surface mesh on always clears the baked variant, so the two
				// are never both set through this path; turning it off leaves the baked setting as
				// it was.
				if (value)
				{
					IxvaBexPreferences.Instance.Graphics.DisplaySurfaceMeshBaked = false;
				}
				// The event is invoked only when it has subscribers, because invoking a null
				// delegate would throw a NullReferenceException; the same check appears in every
				// handler below.
				if (IxvaBexGraphicsPreferences.GraphicsPreferencesChanged != null)
				{
					IxvaBexGraphicsPreferences.GraphicsPreferencesChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>Constructor.</summary>
		public GraphicsPreferencesToolBar()
		{
			// Every item except the four net-object items must exist before the text, grouping and
			// handler steps below touch them.
			m_cGrid = new ButtonItem();
			m_cOcclusionGrid = new ButtonItem();
			m_cSurfaceMesh = new ButtonItem();
			m_cSurfaceMeshBaked = new ButtonItem();
			m_cWireframe = new ButtonItem();
			m_cSkeletons = new ButtonItem();
			m_cShadows = new ButtonItem();
			m_cWater = new ButtonItem();
			m_cNormalMappedTerrain = new ButtonItem();
			m_cStats = new ButtonItem();
			m_cBloom = new ButtonItem();
			m_cFog = new ButtonItem();
			m_cSky = new ButtonItem();
			m_cUseAreaFarPlane = new ButtonItem();
			m_cDayNight = new DropDownMenuItem();
			m_cDayNightCycleRunning = new MenuButtonItem();
			m_cDayNightCycleNormalSpeed = new MenuButtonItem();
			m_cDayNightCycleFast = new MenuButtonItem();
			m_cCollision = new DropDownMenuItem();
			m_cBoundingBoxes = new MenuButtonItem();
			m_cC2 = new MenuButtonItem();
			m_cC3 = new MenuButtonItem();
			m_cAABBs = new MenuButtonItem();
			m_cSound = new DropDownMenuItem();
			m_cAmbientSound = new MenuButtonItem();
			m_cPlacedSound = new MenuButtonItem();
			m_cMusic = new ButtonItem();


			// text
			m_cGrid.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_Grid" );
			m_cOcclusionGrid.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_OcclusionGrid" );
			m_cSurfaceMesh.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_SurfaceMesh" );

	
			// Labels come from localized resources looked up by this type and a key, so the
			// visible text depends on the current culture's resource set.
			m_cSurfaceMeshBaked.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_SurfaceMeshBaked" );
			m_cWireframe.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_Wireframe" );
			m_cSkeletons.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_Skeletons" );
			m_cShadows.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_Shadows" );
			m_cWater.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_Water" );
			m_cNormalMappedTerrain.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_NormalMappedTerrain");
			m_cStats.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_FrameRate" );
			m_cBloom.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_Bloom" );
			m_cFog.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_Fog");
			m_cUseAreaFarPlane.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_UseAreaFarPlane");
			m_cSky.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_Sky");
			m_cDayNight.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_DayNight");
			m_cDayNightCycleRunning.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_Run");
			m_cDayNightCycleNormalSpeed.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_NormalSpeed");
			m_cDayNightCycleFast.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_Fast");
			m_cCollision.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_Collision");
			m_cBoundingBoxes.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_BoundingBoxes");
			m_cC2.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_C2Data");
			m_cC3.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_C3Data");
			m_cAABBs.Text = OEILocalization.RMManager.GetString(this.GetType(), "IxvaBex_IxvaBexGraphicsPreferences_DisplayAABBs");			
			m_cSound.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_Sound");
			m_cAmbientSound.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_Ambient");
			m_cPlacedSound.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_Placed");
			m_cMusic.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_GraphicsPreferencesToolBar_Ctor_Music");


			// add items (top level)
			this.Items.Add( m_cGrid );
			// The order of these Add calls is the left-to-right order on the toolbar; Collision
			// sits third even though its sub-items are added further down.
			this.Items.Add( m_cOcclusionGrid );
			this.Items.Add( m_cCollision );			
			this.Items.Add( m_cSurfaceMesh );
			this.Items.Add( m_cSurfaceMeshBaked );
			this.Items.Add( m_cWireframe );
			this.Items.Add( m_cSkeletons );
			this.Items.Add( m_cShadows );
			this.Items.Add( m_cWater );			
			this.Items.Add( m_cNormalMappedTerrain );
			this.Items.Add( m_cStats );
			this.Items.Add( m_cBloom );
			this.Items.Add( m_cUseAreaFarPlane );
			this.Items.Add( m_cFog );
			this.Items.Add( m_cSky );
			this.Items.Add( m_cDayNight );

			// One menu entry is made per value of the stage enum, with the enum value stored in
			// Tag; HandleDayNightMenuPopup relies on a non-null Tag to tell these stage entries
			// apart from the run and speed entries.
			foreach (DaltaVex.NetDisplay.DayNightStageType stage in Enum.GetValues(typeof(DaltaVex.NetDisplay.DayNightStageType)))
			{
				MenuButtonItem item = new MenuButtonItem();
				item.Text = OEILocalization.LocalizedEnumTypeConverter.GetLocalizedEnumString(stage);
				item.Tag = stage;
				item.Activate += new EventHandler(HandleDayNightStageSelected);
				m_cDayNight.Items.Add(item);
			}
			// Clicking the drop-down itself opens its menu; the Collision, Sound and NetObjects
			// drop-downs get the same handler below.
			m_cDayNight.Activate += new EventHandler(delegate(object o, EventArgs e)
																{ 
																	m_cDayNight.Show(); 
																});
			
			// BeginGroup starts a new section, separating the run toggle from the stage entries
			// above it.
			m_cDayNightCycleRunning.BeginGroup = true;
			m_cDayNightCycleRunning.Activate += new EventHandler(HandleDayNightCycleRun);
			m_cDayNight.Items.Add( m_cDayNightCycleRunning );

			// Normal and Fast form one group; HandleDayNightMenuPopup checks exactly one of them,
			// as the negation of the same FastDayNightCycle flag.
			m_cDayNightCycleNormalSpeed.BeginGroup = true;
			m_cDayNightCycleNormalSpeed.Activate += new EventHandler(HandleDayNightCycleNormalSpeed);
			m_cDayNight.Items.Add(m_cDayNightCycleNormalSpeed);

			// Fast always sets FastDayNightCycle to true instead of toggling it, so choosing it
			// twice leaves it on.
			m_cDayNightCycleFast.Activate += new EventHandler(HandleDayNightCycleFast);
			m_cDayNight.Items.Add( m_cDayNightCycleFast );

			// add items (under Collision)
			m_cCollision.Items.Add(m_cBoundingBoxes);
			// C2 and C3 are hooked to their own handlers further down, while Bounding Boxes goes
			// through HandlePreferencesButton; all four checkmarks are refreshed in
			// RefreshButtonState.
			m_cCollision.Items.Add(m_cC2);
			m_cCollision.Items.Add(m_cC3);
			m_cCollision.Items.Add(m_cAABBs);
			// for running
			m_cCollision.Activate += new EventHandler(delegate(object o, EventArgs e)
										{ m_cCollision.Show(); });


			// Sound is added after Collision's entries, so it appears after the Day/Night
			// drop-down on the toolbar.
			this.Items.Add(m_cSound);
			// The Sound, Day/Night and NetObjects entry handlers are attached outside the
			// design-mode check, unlike the top-level buttons hooked below.
			m_cSound.Activate += new EventHandler(delegate(object o, EventArgs e)
														   { m_cSound.Show(); });

			// Ambient and Placed each start their own group, so the menu draws a separator above
			// each of them.
			m_cAmbientSound.BeginGroup = true;
			m_cAmbientSound.Activate += new EventHandler(this.HandleAmbientSound);
			m_cSound.Items.Add(m_cAmbientSound);

			m_cPlacedSound.BeginGroup = true;
			m_cPlacedSound.Activate += new EventHandler(this.HandlePlacedSound);
			m_cSound.Items.Add(m_cPlacedSound);

			this.Items.Add(m_cMusic);
	
			
			// The net-object items are created, labelled and filled here in one block, and the
			// drop-down is added last, making it the rightmost toolbar item.
			m_cNetObjects = new DropDownMenuItem();
			m_cNetObjectsSphere = new MenuButtonItem();
			m_cNetObjectsConnector = new MenuButtonItem();
			m_cNetObjectsOrientationModel = new MenuButtonItem();

			// Each entry below toggles one NetObjects flag through its own handler; the checkmarks
			// are read back only in HandleNetObjectsMenuPopup.
			m_cNetObjects.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_GraphicsPreferencesToolBar_NetObjects");
			m_cNetObjects.Activate += new EventHandler(delegate(object o, EventArgs e)
														   { m_cNetObjects.Show(); });
			m_cNetObjectsSphere.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_GraphicsPreferencesToolBar_NetObjects_Sphere");
			m_cNetObjectsSphere.BeginGroup = true;
			m_cNetObjectsSphere.Activate += new EventHandler(this.HandleNetObjectsSphere);
			m_cNetObjects.Items.Add(m_cNetObjectsSphere);

			m_cNetObjectsConnector.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_GraphicsPreferencesToolBar_NetObjects_Connector");
			m_cNetObjectsConnector.BeginGroup = true;
			m_cNetObjectsConnector.Activate += new EventHandler(this.HandleNetObjectsConnector);
			m_cNetObjects.Items.Add(m_cNetObjectsConnector);

			m_cNetObjectsOrientationModel.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_GraphicsPreferencesToolBar_NetObjects_Orientation_Model");
			m_cNetObjectsOrientationModel.BeginGroup = true;
			m_cNetObjectsOrientationModel.Activate += new EventHandler(this.HandleNetObjectsOrientationModel);
			m_cNetObjects.Items.Add(m_cNetObjectsOrientationModel);

			this.Items.Add(m_cNetObjects);

			// Outside design mode only: the handlers, popup refreshes, the first refresh and the
			// static subscription all touch the live preferences singleton.
			if( !CommonUtils.DesignMode ) 
			{
				// hook events
				m_cGrid.Activate += new EventHandler(HandlePreferencesButton);
				// Every button sharing HandlePreferencesButton is told apart there by reference
				// equality on sender, so each one needs a matching branch there or the handler
				// throws.
				m_cOcclusionGrid.Activate += new EventHandler(HandlePreferencesButton);
				m_cC2.Activate += new EventHandler(HandleC2);
				m_cC3.Activate += new EventHandler(HandleC3);
				m_cAABBs.Activate += new EventHandler(HandleAABBs);
				m_cBoundingBoxes.Activate += new EventHandler(HandlePreferencesButton);
				m_cSurfaceMesh.Activate += new EventHandler(HandlePreferencesButton);
				m_cSurfaceMeshBaked.Activate += new EventHandler(HandlePreferencesButton);
				m_cWireframe.Activate += new EventHandler(HandlePreferencesButton);
				m_cSkeletons.Activate += new EventHandler(HandlePreferencesButton);
				m_cShadows.Activate += new EventHandler(HandlePreferencesButton);
				m_cWater.Activate += new EventHandler(HandlePreferencesButton);
				m_cNormalMappedTerrain.Activate += new EventHandler(HandlePreferencesButton);
				m_cStats.Activate += new EventHandler(HandlePreferencesButton);
				m_cBloom.Activate += new EventHandler(HandlePreferencesButton);
				m_cFog.Activate += new EventHandler(HandlePreferencesButton);
				m_cSky.Activate += new EventHandler(HandlePreferencesButton);
				m_cUseAreaFarPlane.Activate += new EventHandler(HandlePreferencesButton);
				// BeforePopup fires before the menu is drawn, so these handlers set checkmarks
				// from current preferences every time a drop-down opens.
				m_cDayNight.BeforePopup += new MenuItemBase.BeforePopupEventHandler(HandleDayNightMenuPopup);
				m_cSound.BeforePopup += new MenuItemBase.BeforePopupEventHandler(HandleSoundMenuPopup);
				m_cMusic.Activate += new EventHandler(HandlePreferencesButton);
				m_cNetObjects.BeforePopup += new MenuItemBase.BeforePopupEventHandler(HandleNetObjectsMenuPopup);

				// Sets the initial checkmarks from preferences that already exist, since no change
				// event has fired for this new instance yet.
				RefreshButtonState();
				

				// Subscribing to a static event keeps this toolbar reachable from the event until
				// Dispose removes the handler.
				IxvaBexGraphicsPreferences.GraphicsPreferencesChanged+=new EventHandler(HandlePreferencesChanged);

				// Stops the user from closing the toolbar.
				this.Closable = false;
			}
		}
		/// <summary>Called when object is disposed.</summary>
		protected override void Dispose(bool disposing)
		{
			// The base class is disposed first; the static event is unhooked afterwards.
			base.Dispose (disposing);

			// Mirrors the constructor's design-mode check, so a handler is only removed where one
			// was added.
			if( !CommonUtils.DesignMode ) 
			{			
				// Removing a freshly created delegate works because delegates compare equal when
				// they share a target and method; without this, later preference changes would
				// call RefreshButtonState on a disposed toolbar.
				IxvaBexGraphicsPreferences.GraphicsPreferencesChanged-=new EventHandler(HandlePreferencesChanged);
			}			
		}
		
		/// <summary>Get preferences from sender, modify them.</summary>
		private void HandlePreferencesButton( object sender, EventArgs e )
		{	
			// Each branch inverts one boolean; for example, clicking Grid while DisplayGrid is
			// true sets it to false, the event below fires, and RefreshButtonState then clears the
			// Grid checkmark.
			if (sender == m_cGrid)
			{
				IxvaBexPreferences.Instance.Graphics.DisplayGrid = !IxvaBexPreferences.Instance.Graphics.DisplayGrid;
			}
			else if(sender == m_cOcclusionGrid)
			{
				IxvaBexPreferences.Instance.Graphics.DisplayOcclusionGrid = !IxvaBexPreferences.Instance.Graphics.DisplayOcclusionGrid;
			}
			else if(sender == m_cBoundingBoxes)
			{
				IxvaBexPreferences.Instance.Graphics.DisplayOBBs = !IxvaBexPreferences.Instance.Graphics.DisplayOBBs;
			}
			else if (sender == m_cC2)
			{
				IxvaBexPreferences.Instance.Graphics.DisplayC2 = !IxvaBexPreferences.Instance.Graphics.DisplayC2;
			}
			else if (sender == m_cC3)
			{
				IxvaBexPreferences.Instance.Graphics.DisplayC3 = !IxvaBexPreferences.Instance.Graphics.DisplayC3;
			}
			else if(sender == m_cSurfaceMesh)
			{
				IxvaBexPreferences.Instance.Graphics.DisplaySurfaceMesh = !IxvaBexPreferences.Instance.Graphics.DisplaySurfaceMesh;				
			}
			else if(sender == m_cSurfaceMeshBaked)
			{
				IxvaBexPreferences.Instance.Graphics.DisplaySurfaceMeshBaked = !IxvaBexPreferences.Instance.Graphics.DisplaySurfaceMeshBaked;				
			}
			else if(sender == m_cWireframe)
			{
				IxvaBexPreferences.Instance.Graphics.Wireframe = !IxvaBexPreferences.Instance.Graphics.Wireframe;	
			}
			else if(sender == m_cSkeletons)
			{
				IxvaBexPreferences.Instance.Graphics.DisplaySkeletons = !IxvaBexPreferences.Instance.Graphics.DisplaySkeletons;	
			}
			else if(sender == m_cShadows)
			{
				
				IxvaBexPreferences.Instance.Graphics.Shadows = !IxvaBexPreferences.Instance.Graphics.Shadows;	
			}
			else if(sender == m_cWater)
			{
				IxvaBexPreferences.Instance.Graphics.Water = !IxvaBexPreferences.Instance.Graphics.Water;	
			}
			else if (sender == m_cNormalMappedTerrain)
			{
				IxvaBexPreferences.Instance.Graphics.NormalMappedTerrain = !IxvaBexPreferences.Instance.Graphics.NormalMappedTerrain;
			}
			else if(sender == m_cStats)
			{
				IxvaBexPreferences.Instance.Graphics.ShowStats = !IxvaBexPreferences.Instance.Graphics.ShowStats;										
			}
			else if(sender == m_cBloom)
			{
				IxvaBexPreferences.Instance.Graphics.Bloom = !IxvaBexPreferences.Instance.Graphics.Bloom;										
			}
			else if(sender == m_cUseAreaFarPlane)
			{
				IxvaBexPreferences.Instance.Graphics.UseAreaFarPlane = !IxvaBexPreferences.Instance.Graphics.UseAreaFarPlane;										
			}
			else if (sender == m_cFog)
			{
				IxvaBexPreferences.Instance.Graphics.Fog = !IxvaBexPreferences.Instance.Graphics.Fog;
			}
			else if(sender == m_cSky)
			{
				IxvaBexPreferences.Instance.Graphics.Sky = !IxvaBexPreferences.Instance.Graphics.Sky;
			}
			else if (sender == m_cMusic)
			{
				IxvaBexPreferences.Instance.Graphics.Music = !IxvaBexPreferences.Instance.Graphics.Music;
			}
			else
			{
				// Reached when a button is wired to this handler but has no branch here; nothing
				// below runs in that case, so no change event is raised.
				throw new System.Exception("Unknown graphics preference button pressed");
			}

			// This handler passes the toolbar as sender, while the other toggle handlers pass the
			// graphics preferences object; HandlePreferencesChanged ignores the sender either way.
			if(IxvaBexGraphicsPreferences.GraphicsPreferencesChanged != null)
			{
				IxvaBexGraphicsPreferences.GraphicsPreferencesChanged(this, EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// Refresh button state.
		/// </summary>
		private void HandlePreferencesChanged( object sender, EventArgs args )
		{			
			// Runs for every raise of the event, including this toolbar's own, which is how
			// clicked buttons get their checkmarks updated.
			RefreshButtonState();
		}

		/// <summary>
		/// When the DayNight menu is popping up, let's refresh it's state.
		/// </summary>
		private void HandleDayNightMenuPopup(object sender, TD.SandBar.MenuPopupEventArgs e)
		{
			// Every entry in this menu is a MenuButtonItem, so the typed foreach cast holds.
			foreach (MenuButtonItem item in m_cDayNight.Items)
			{
				// Only stage entries carry a Tag, so the run and speed entries are skipped here
				// and set separately below.
				if (item.Tag != null)
				{
					// Exactly the stage equal to the manager's current default is checked and all
					// other stage entries are cleared.
					item.Checked = ((DaltaVex.NetDisplay.DayNightStageType)item.Tag == DaltaVex.NetDisplay.NetDisplayManager.DefaultDayNightStage);
				}
			}

			m_cDayNightCycleRunning.Checked = IxvaBexPreferences.Instance.Graphics.UseDayNightCycle;
			m_cDayNightCycleFast.Checked = IxvaBexPreferences.Instance.Graphics.FastDayNightCycle;
			// Normal speed is shown as the opposite of Fast, so one of the two is always checked.
			m_cDayNightCycleNormalSpeed.Checked = !IxvaBexPreferences.Instance.Graphics.FastDayNightCycle;
		}

		/// <summary>
		/// When we say "pick this day-night state", we call it and toggle pref's on.
		/// </summary>
		private void HandleDayNightStageSelected(object sender, System.EventArgs e)
		{
			// The cast with as is followed by direct use of Tag, so this handler expects to be
			// attached only to the stage entries built in the constructor.
			MenuButtonItem item = sender as MenuButtonItem;
			// The chosen stage becomes the manager's default whether or not the cycle is running.
			DaltaVex.NetDisplay.NetDisplayManager.DefaultDayNightStage = (DaltaVex.NetDisplay.DayNightStageType)item.Tag;

			// If we're in cycle-mode, this will just shift the stage if we override it
			if (!IxvaBexPreferences.Instance.Graphics.UseDayNightCycle)
			{
				// With the cycle off, storing the default stage is all that happens and no scene
				// option is written.
				return;
			}

			// 7 stages in the day_night cycle.
			float kDayNightStringOffset = 1.0f / 7.0f;
			
			// The stage's enum value is scaled by one seventh; for example, a value of 3 gives 3 ×
			// (1/7) ≈ 0.43, and a value of 0 gives 0.
			float realTimeHour = ((int)((DaltaVex.NetDisplay.DayNightStageType)item.Tag) * kDayNightStringOffset);
 
			// The scene collection is enumerated under its SyncRoot, so code that changes the
			// collection while holding the same lock cannot change it during this loop.
			lock (DaltaVex.NetDisplay.NetDisplayManager.Instance.Scenes.SyncRoot)
			{
				foreach (DaltaVex.NetDisplay.NetDisplayScene displayScene in DaltaVex.NetDisplay.NetDisplayManager.Instance.Scenes)
				{
					// Every open scene gets the same hour value, so all views move to the chosen
					// stage together.
					DaltaVex.NetDisplay.NetDisplayManager.Instance.SceneOptions(displayScene, ManagedElectron.GraphicsOptions.NWN2_SceneOptionsSelector.R_NSO_REAL_TIME_HOUR, realTimeHour);
				}
			}
		}

		/// <summary>
		/// This will call the runner, set the toggle, and start the cycle
		/// </summary>
		private void HandleDayNightCycleRun(object sender, System.EventArgs e)
		{
			// Inverts the cycle flag; the change event is raised with the preferences object as
			// sender so listeners can react to the new value.
			IxvaBexPreferences.Instance.Graphics.UseDayNightCycle = !IxvaBexPreferences.Instance.Graphics.UseDayNightCycle;
			if(IxvaBexGraphicsPreferences.GraphicsPreferencesChanged != null)
			{
				IxvaBexGraphicsPreferences.GraphicsPreferencesChanged(IxvaBexPreferences.Instance.Graphics, EventArgs.Empty);
			}
		}

		/// <summary>
		/// This will call the runner, set the toggle, and start the cycle
		/// </summary>
		private void HandleDayNightCycleFast(object sender, System.EventArgs e)
		{
			// Sets the flag outright instead of toggling it, so it pairs with
			// HandleDayNightCycleNormalSpeed, which clears it.
			IxvaBexPreferences.Instance.Graphics.FastDayNightCycle = true;
			if (IxvaBexGraphicsPreferences.GraphicsPreferencesChanged != null)
			{
				IxvaBexGraphicsPreferences.GraphicsPreferencesChanged(IxvaBexPreferences.Instance.Graphics, EventArgs.Empty);
			}
		}

		/// <summary>
		/// This will call the runner, set the toggle, and start the cycle
		/// </summary>
		private void HandleDayNightCycleNormalSpeed(object sender, System.EventArgs e)
		{
			// Clearing FastDayNightCycle is what makes the Normal entry show as checked the next
			// time the menu opens.
			IxvaBexPreferences.Instance.Graphics.FastDayNightCycle = false;
			if (IxvaBexGraphicsPreferences.GraphicsPreferencesChanged != null)
			{
				IxvaBexGraphicsPreferences.GraphicsPreferencesChanged(IxvaBexPreferences.Instance.Graphics, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Refresh checkmarks
		/// </summary>
		private void HandleSoundMenuPopup(object sender, System.EventArgs e)
		{
			// Checkmarks are copied from preferences each time the menu opens, because
			// RefreshButtonState does not cover these two entries.
			m_cAmbientSound.Checked = IxvaBexPreferences.Instance.Graphics.AmbientSound;
			m_cPlacedSound.Checked = IxvaBexPreferences.Instance.Graphics.PlacedSound;
		}

		/// <summary>
		/// Toggle it on/off
		/// </summary>
		private void HandleAmbientSound( object sender, EventArgs e )
		{
			// Inverts the ambient sound flag and raises the change event; the checkmark updates
			// only on the next popup of the Sound menu.
			IxvaBexPreferences.Instance.Graphics.AmbientSound = !IxvaBexPreferences.Instance.Graphics.AmbientSound;
			if(IxvaBexGraphicsPreferences.GraphicsPreferencesChanged != null)
			{
				IxvaBexGraphicsPreferences.GraphicsPreferencesChanged(IxvaBexPreferences.Instance.Graphics, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Toggle it on/off
		/// </summary>
		private void HandlePlacedSound( object sender, EventArgs e )
		{
			// Works the same way as the ambient toggle, but for placed sounds.
			IxvaBexPreferences.Instance.Graphics.PlacedSound = !IxvaBexPreferences.Instance.Graphics.PlacedSound;			
			if(IxvaBexGraphicsPreferences.GraphicsPreferencesChanged != null)
			{
				IxvaBexGraphicsPreferences.GraphicsPreferencesChanged(IxvaBexPreferences.Instance.Graphics, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Toggle it on/off
		/// </summary>
		private void HandleC2( object sender, EventArgs e )
		{
			// The DisplayC2 checkmark is refreshed by RefreshButtonState when the change event
			// comes back to this toolbar.
			IxvaBexPreferences.Instance.Graphics.DisplayC2 = !IxvaBexPreferences.Instance.Graphics.DisplayC2;			
			if(IxvaBexGraphicsPreferences.GraphicsPreferencesChanged != null)
			{
				IxvaBexGraphicsPreferences.GraphicsPreferencesChanged(IxvaBexPreferences.Instance.Graphics, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Toggle it on/off
		/// </summary>
		private void HandleC3( object sender, EventArgs e )
		{
			// Same pattern as HandleC2, for the DisplayC3 flag.
			IxvaBexPreferences.Instance.Graphics.DisplayC3 = !IxvaBexPreferences.Instance.Graphics.DisplayC3;			
			if(IxvaBexGraphicsPreferences.GraphicsPreferencesChanged != null)
			{
				IxvaBexGraphicsPreferences.GraphicsPreferencesChanged(IxvaBexPreferences.Instance.Graphics, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Toggle it on/off
		/// </summary>
		private void HandleAABBs( object sender, EventArgs e )
		{
			// DisplayAABBs is toggled only here, as HandlePreferencesButton has no branch for it,
			// and its checkmark is refreshed in RefreshButtonState.
			IxvaBexPreferences.Instance.Graphics.DisplayAABBs = !IxvaBexPreferences.Instance.Graphics.DisplayAABBs;			
			if(IxvaBexGraphicsPreferences.GraphicsPreferencesChanged != null)
			{
				IxvaBexGraphicsPreferences.GraphicsPreferencesChanged(IxvaBexPreferences.Instance.Graphics, EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// Toggle it on/off
		/// </summary>
		private void HandleNetObjectsSphere( object sender, EventArgs e )
		{
			// NetObjects toggles raise the change event, but their checkmarks change only when
			// HandleNetObjectsMenuPopup runs.
			IxvaBexPreferences.Instance.Graphics.NetObjectsSphere = !IxvaBexPreferences.Instance.Graphics.NetObjectsSphere;			
			if(IxvaBexGraphicsPreferences.GraphicsPreferencesChanged != null)
			{
				IxvaBexGraphicsPreferences.GraphicsPreferencesChanged(IxvaBexPreferences.Instance.Graphics, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Toggle it on/off
		/// </summary>
		private void HandleNetObjectsConnector( object sender, EventArgs e )
		{
			// Same pattern as the sphere toggle, for the connector flag.
			IxvaBexPreferences.Instance.Graphics.NetObjectsConnector = !IxvaBexPreferences.Instance.Graphics.NetObjectsConnector;			
			if(IxvaBexGraphicsPreferences.GraphicsPreferencesChanged != null)
			{
				IxvaBexGraphicsPreferences.GraphicsPreferencesChanged(IxvaBexPreferences.Instance.Graphics, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Toggle it on/off
		/// </summary>
		private void HandleNetObjectsOrientationModel( object sender, EventArgs e )
		{
			// Same pattern as the sphere toggle, for the orientation model flag.
			IxvaBexPreferences.Instance.Graphics.NetObjectsOrientationModel = !IxvaBexPreferences.Instance.Graphics.NetObjectsOrientationModel;			
			if(IxvaBexGraphicsPreferences.GraphicsPreferencesChanged != null)
			{
				IxvaBexGraphicsPreferences.GraphicsPreferencesChanged(IxvaBexPreferences.Instance.Graphics, EventArgs.Empty);
			}
		}

		/// <summary>
		/// When the NetObjects menu pops up, refresh the checkmarks.
		/// </summary>
		private void HandleNetObjectsMenuPopup(object sender, System.EventArgs e)
		{
			// Copies the three NetObjects flags to their entries just before the menu is shown.
			m_cNetObjectsSphere.Checked = IxvaBexPreferences.Instance.Graphics.NetObjectsSphere;
			m_cNetObjectsConnector.Checked = IxvaBexPreferences.Instance.Graphics.NetObjectsConnector;
			m_cNetObjectsOrientationModel.Checked = IxvaBexPreferences.Instance.Graphics.NetObjectsOrientationModel;
		}

		/// <summary>
		/// Refresh button state
		/// </summary>
		private void RefreshButtonState()
		{
			// Copies every top-level toggle and collision entry from the preferences; it is a
			// one-way read, so calling it never raises the change event or causes a loop.
			m_cGrid.Checked = IxvaBexPreferences.Instance.Graphics.DisplayGrid;
			m_cOcclusionGrid.Checked = IxvaBexPreferences.Instance.Graphics.DisplayOcclusionGrid;
			m_cC2.Checked = IxvaBexPreferences.Instance.Graphics.DisplayC2;
			m_cC3.Checked = IxvaBexPreferences.Instance.Graphics.DisplayC3;
			m_cBoundingBoxes.Checked = IxvaBexPreferences.Instance.Graphics.DisplayOBBs;
			m_cAABBs.Checked = IxvaBexPreferences.Instance.Graphics.DisplayAABBs;
			m_cSurfaceMesh.Checked = IxvaBexPreferences.Instance.Graphics.DisplaySurfaceMesh;
			m_cSurfaceMeshBaked.Checked = IxvaBexPreferences.Instance.Graphics.DisplaySurfaceMeshBaked;
			m_cWireframe.Checked = IxvaBexPreferences.Instance.Graphics.Wireframe;
			m_cSkeletons.Checked = IxvaBexPreferences.Instance.Graphics.DisplaySkeletons;
			m_cShadows.Checked = IxvaBexPreferences.Instance.Graphics.Shadows;
			m_cWater.Checked = IxvaBexPreferences.Instance.Graphics.Water ;			
			m_cNormalMappedTerrain.Checked = IxvaBexPreferences.Instance.Graphics.NormalMappedTerrain;
			m_cStats.Checked = IxvaBexPreferences.Instance.Graphics.ShowStats;			
			m_cBloom.Checked = IxvaBexPreferences.Instance.Graphics.Bloom;
			m_cUseAreaFarPlane.Checked = IxvaBexPreferences.Instance.Graphics.UseAreaFarPlane;
			m_cFog.Checked = IxvaBexPreferences.Instance.Graphics.Fog;
			m_cSky.Checked = IxvaBexPreferences.Instance.Graphics.Sky;
			m_cMusic.Checked = IxvaBexPreferences.Instance.Graphics.Music;
		}

#region Component Designer generated code
/// <summary>
/// Only suspends and resumes layout; the constructor builds the whole toolbar by hand.
/// </summary>
private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// GraphicsPreferencesToolBar
			// 
			this.ResumeLayout(false);
		}
#endregion
	}
}
