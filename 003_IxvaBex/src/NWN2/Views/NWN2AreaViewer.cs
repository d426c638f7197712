/*
 * Shows one game area in a 3D display panel and lets the user select, move, rotate, group,
 * convert, copy and paste its instances, and save and bake its terrain. The constructor demands
 * the area, and the Load handler subscribes to area, module, preference and panel events. When the
 * panel loads it opens the scene and places the start-location and north markers. Panel events
 * then drive the rest: selection changes sync the app's selection and the menus, and transform
 * changes write positions back into instances and record undo steps. A static MouseMode shared by
 * every viewer decides which input receiver is attached to the panel. Close and Dispose unhook the
 * handlers, close the display and release the area.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Numerics; 
using System.Text;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Controls;

using DaltaVex.NetDisplay;
using DaltaVex.Actions;
using DaltaVex.TORMERENMath;
using DaltaVex.UI;
using DaltaVex.UI.Input;
using DaltaVex.Utils;

using IxvaBex.Data;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.TypedCollections;
using IxvaBex.NWN2.Groups;
using IxvaBex.NWN2.NetDisplay;
using IxvaBex.NWN2.UI;
using IxvaBex.NWN2.Views.Input;
using IxvaBex.NWN2.Wizards;

using IxvaBex.Plugins;

using IxvaBex.Actions;
using IxvaBex.EditableArea.Terrain;
using IxvaBex.NWN2.Data.Blueprints;

namespace IxvaBex.NWN2.Views
{
	/// <summary>
	/// One viewer per open area; it acts as the area's INWN2Viewer and supplies clipboard cut, copy
	/// and paste of selected instances.
	/// </summary>
	public class NWN2AreaViewer : UserControl, INWN2Viewer, IDisposable, IClipboardSupport
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Static, so one event serves all viewers: each viewer subscribes in AddEventHandlers, and
		/// the MouseMode setter raises it with the new mode as sender. Changing the mode in one
		/// viewer therefore swaps input receivers in every open viewer.
		/// </summary>
		public static EventHandler MouseModeChanged;
		private NWN2GameArea m_cArea;
		/// <summary>
		/// Backing store shared by the AreaMouseMode and MouseMode properties across all viewer
		/// instances.
		/// </summary>
		private static MouseMode ms_eMouseMode;
		public Crownwood.DotNetMagic.Controls.TabPage TabPage;
		private IxvaBexGeneralPreferences.ThreeDControlScheme m_eControlScheme;
		private TD.SandBar.ToolBar toolBar1;
		private TD.SandBar.ToolBar toolBar2;
		private TD.SandBar.ToolBar toolBarCamera;
		/// <summary>
		/// Marker model for the module's entry point; non-null only while this area is the module's
		/// entry area (see UpdateStartLocation).
		/// </summary>
		private NetDisplayObject m_cStartingLocation;
		/// <summary>
		/// Arrow model for the area's north direction; non-null only while m_bShowNorthDirection is
		/// on.
		/// </summary>
		private NetDisplayObject m_cNorthDirectionModel;
		private DaltaVex.UI.ElectronPanel electronPanel1;
		private TD.SandBar.SandBarManager sandBarManager1;
		private TD.SandBar.ToolBarContainer leftSandBarDock;
		private TD.SandBar.ToolBarContainer rightSandBarDock;
		private TD.SandBar.ToolBarContainer bottomSandBarDock;
		private TD.SandBar.ToolBarContainer topSandBarDock;
		private TD.SandBar.ToolBar toolBar3;
		private TD.SandBar.ButtonItem buttonItemGoToStart;
		private TD.SandBar.ButtonItem buttonItemReorientCamera;
		private TD.SandBar.ButtonItem buttonResetInstanceOrientation;
		/// <summary>
		/// Undo step that spans a whole mouse drag or a series of keyboard rotations; null when no
		/// step is open. BeginMoveStep opens it and FinishMoveStep closes it and records it.
		/// </summary>
		private NWN2MoveInstanceAction m_cMoveStep;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItemRepaintTrigger;
		private System.Windows.Forms.MenuItem menuItemGroup;
		private System.Windows.Forms.MenuItem menuItemUngroup;
		private System.Windows.Forms.MenuItem menuItemExportGroup;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItemDetach;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItemProcess;
		private System.Windows.Forms.MenuItem menuItemPropertiesNewWindow;
		private System.Windows.Forms.MenuItem menuItemCreateWaypoint;
		private System.Windows.Forms.MenuItem menuItemCreateWaypointSet;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItemRunModuleAtWaypoint;
		private TD.SandBar.ButtonItem buttonItemRotateLeft;
		private TD.SandBar.ButtonItem buttonItemRotateRight;
		private TD.SandBar.ButtonItem buttonItemShowNorth;
		private TD.SandBar.DropDownMenuItem dropDownMenuItemConvert;
		private TD.SandBar.MenuButtonItem menuButtonItemConvertPlaceableToEO;
		private TD.SandBar.MenuButtonItem menuButtonItemConvertEOToPlaceable;
		private System.Windows.Forms.MenuItem menuItemConvert;
		private System.Windows.Forms.MenuItem menuItemConvertPlaceableToEO;
		private System.Windows.Forms.MenuItem menuItemConvertEOToPlaceable;
		private System.Windows.Forms.MenuItem menuItemClearSpawnPoints;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItemProperties;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripDummy;
		private System.Windows.Forms.MenuItem menuItemAppearanceWizard;
		private System.Windows.Forms.MenuItem menuItemMakeBlueprint;
		/// <summary>
		/// Encounter whose spawn points this viewer draws itself; its collection events are hooked
		/// while it is held here.
		/// </summary>
		private NWN2EncounterInstance m_cCurrentEncounter;

		/// <summary>
		/// Demand is balanced by the Release in Dispose, so the area stays loaded for the viewer's
		/// lifetime.
		/// </summary>
		public NWN2AreaViewer(NWN2GameArea cArea)
		{
			m_cArea = cArea;
			m_cArea.Demand();

			InitializeComponent();
		}
		
		#region Properties
		[Browsable( false )]
		public NWN2GameArea Area
		{
			get
			{
				return m_cArea;
			}
		}
		
		/// <summary>
		/// Unlike MouseMode, this setter changes the shared mode without raising MouseModeChanged,
		/// so no viewer swaps its input receivers.
		/// </summary>
		[Browsable( false )]
		public static MouseMode AreaMouseMode
		{
			get
			{
				return ms_eMouseMode;
			}
			set
			{
				ms_eMouseMode = value;
			}
		}
		
		/// <summary>
		/// True when at least one distinct instance is selected; CanCopy uses the same test.
		/// </summary>
		[Browsable( false )]
		public bool CanCut
		{
			get
			{
				return SelectedInstances.Count > 0;
			}
		}
		
		[Browsable( false )]
		public bool CanCopy
		{
			get
			{
				return CanCut;
			}
		}
		
		/// <summary>
		/// Only the clipboard format written by Copy counts, so text or other data on the clipboard
		/// leaves Paste disabled.
		/// </summary>
		[Browsable( false )]
		public bool CanPaste
		{
			get
			{
				IDataObject oClipboardData = Clipboard.GetDataObject();
				return (oClipboardData != null && oClipboardData.GetDataPresent( NWN2InstanceCollection.ClipboardFormat.Name ));
			}
		}

		/// <summary>
		/// The area is the undo context key, matching the context AddMoveStep adds move steps to.
		/// </summary>
		[Browsable( false )]
		public object UndoAssociatedObject
		{
			get
			{
				return Area;
			}
		}
		
		[Browsable( false )]
		public object ViewedResource
		{
			get
			{
				return Area;
			}
		}
		
		/// <summary>
		/// Builds a fresh collection on each call from the tags of the selected display objects.
		/// Objects whose tag is not an instance (the start or north marker) are skipped.
		/// </summary>
		[Browsable( false )]
		public NWN2InstanceCollection SelectedInstances
		{
			get
			{
				// In design mode, or before the panel has opened its window, there is no scene, so
				// an empty collection is returned instead of null.
				if (CommonUtils.DesignMode || electronPanel1.NDWindow == null)
				{
					return new NWN2InstanceCollection();
				}

				NWN2InstanceCollection cResult = new NWN2InstanceCollection();
				for( int i = 0; i < electronPanel1.NDWindow.Scene.Selection.Count; ++ i )
				{
					// One instance can be carried by several display objects; the Contains check
					// keeps each instance once. Two selected objects tagged with the same light
					// give a count of 1.
					if( electronPanel1.NDWindow.Scene.Selection[i].Tag is INWN2Instance && !cResult.Contains(electronPanel1.NDWindow.Scene.Selection[i].Tag as INWN2Instance) )
					{
						cResult.Add(electronPanel1.NDWindow.Scene.Selection[i].Tag as INWN2Instance);
					}
				}

				return cResult;
			}
		}

		/// <summary>
		/// Gives the scene's selection of display objects, including markers; empty when no window
		/// is open.
		/// </summary>
		[Browsable( false )]
		public NetDisplayObjectCollection SelectedNDOs
		{
			get
			{
				if (electronPanel1.NDWindow == null)
				{
					return new NetDisplayObjectCollection();
				}

				return electronPanel1.NDWindow.Scene.Selection;
			}
		}

		[Browsable( false )]
		public NetDisplayWindow AreaNetDisplayWindow
		{
			get
			{
				return electronPanel1.NDWindow;
			}
		}

		/// <summary>
		/// Setting this raises MouseModeChanged, which makes every viewer run
		/// HandleMouseModeChanged and attach the receiver for the new mode.
		/// </summary>
		[Browsable( false )]
		public static MouseMode MouseMode
		{
			get
			{
				return ms_eMouseMode;
			}
			set
			{
				ms_eMouseMode = value;

				if (MouseModeChanged != null)
				{
					MouseModeChanged(ms_eMouseMode, EventArgs.Empty);
				}
			}
		}
		#endregion

		#region Local Properties
		private Vector3 m_cCameraFocus = new Vector3(0.0f);

		/// <summary>
		/// One receiver per mouse mode, created with the viewer and reused. HandleMouseModeChanged
		/// moves them in and out of the panel, and the Load handler gives them this viewer as their
		/// Tag.
		/// </summary>
		private IxvaBex.NWN2.Views.Input.PaintObjectInputReceiver m_cPaintObjectInputReceiver = new PaintObjectInputReceiver();
		private IxvaBex.NWN2.Views.Input.PaintPolygonInputReceiver m_cPaintPolygonInputReceiver = new PaintPolygonInputReceiver();
		private IxvaBex.NWN2.Views.Input.PaintEncounterSpawnPointInputReceiver m_cPaintEncounterSpawnPointInputReceiver = new PaintEncounterSpawnPointInputReceiver();
		private IxvaBex.NWN2.Views.Input.PaintTerrainInputReceiver m_cPaintTerrainInputReceiver = new PaintTerrainInputReceiver();
		private IxvaBex.NWN2.Views.Input.SelectTerrainInputReceiver m_cSelectTerrainInputReceiver = new SelectTerrainInputReceiver();
		private IxvaBex.NWN2.Views.Input.SetStartLocationInputReceiver m_cSetStartLocationInputReceiver = new SetStartLocationInputReceiver();
		private IxvaBex.NWN2.Views.Input.AreaViewerKeysInputReceiver m_cAreaViewerKeysInputReceiver = new AreaViewerKeysInputReceiver();
		private IxvaBex.NWN2.Views.Input.SelectCameraInputReceiver m_cSelectCameraInputReceiver = new SelectCameraInputReceiver();
		private IxvaBex.NWN2.Views.Input.TileInputReceiver m_cTileInputReceiver = new TileInputReceiver();
		private IxvaBex.NWN2.Views.Input.MoveHookableInstanceInputReceiver m_cMoveHookableInstanceInputReceiver = new MoveHookableInstanceInputReceiver();
		private IxvaBex.NWN2.Views.Input.CreateTransitionInputReceiver m_cCreateTransitionInputReceiver = new CreateTransitionInputReceiver();
		private IxvaBex.NWN2.Views.Input.EyedropTerrainInputReceiver m_cEyedropTerrainInputReceiver = new EyedropTerrainInputReceiver();

		[Browsable( false )]
		public Input.TileInputReceiver TileInput
		{
			get { return m_cTileInputReceiver; }
		}

		[Browsable( false )]
		public Input.PaintObjectInputReceiver PaintObjectInput
		{
			get { return m_cPaintObjectInputReceiver; }
		}

		/// <summary>
		/// Red spawn-point display objects drawn for m_cCurrentEncounter; filled by
		/// UpdateInterfaceFromSelectionChange and kept current by the spawn-point collection
		/// handlers.
		/// </summary>
		private NetDisplayObjectCollection m_cEncounterSpawnPointNDOs = new NetDisplayObjectCollection();

		[Browsable( false )]
		public NetDisplayObjectCollection EncounterSpawnPointNDOs
		{
			get { return m_cEncounterSpawnPointNDOs; }
		}

		[Browsable( false )]
		public NWN2EncounterInstance SelectedEncounter
		{
			get { return m_cCurrentEncounter; }
		}

		[Browsable( false )]
		public NetDisplayObject StartLocation
		{
			get { return m_cStartingLocation; }
		}

		[Browsable( false )]
		public NetDisplayObject NorthDirectionModel
		{
			get { return m_cNorthDirectionModel; }
		}

		[Browsable( false )]
		public ElectronPanel ElectronPanel
		{
			get { return electronPanel1; }
		}
		#endregion

		#region Constructor
		#endregion

		#region Event Handling
		/// <summary>
		/// Runs once when the control loads; all wiring is skipped in design mode, and any failure
		/// is reported in a message box instead of being thrown.
		/// </summary>
		private void NWN2AreaViewer_Load( object sender, EventArgs e )
		{
			try
			{
				if (!CommonUtils.DesignMode)
				{
					AddEventHandlers();

					// Each receiver reaches back to this viewer through its Tag.
					m_cPaintObjectInputReceiver.Tag = this;
					m_cPaintPolygonInputReceiver.Tag = this;
					m_cPaintEncounterSpawnPointInputReceiver.Tag = this;
					m_cPaintTerrainInputReceiver.Tag = this;
					m_cSelectTerrainInputReceiver.Tag = this;
					m_cSetStartLocationInputReceiver.Tag = this;
					m_cAreaViewerKeysInputReceiver.Tag = this;
					m_cTileInputReceiver.Tag = this;
					m_cMoveHookableInstanceInputReceiver.Tag = this;
					m_cCreateTransitionInputReceiver.Tag = this;
					m_cEyedropTerrainInputReceiver.Tag = this;

					// Panel events feed the three main flows: the context menu, writing transforms
					// back to instances, and selection sync.
					electronPanel1.DisplayContextMenu += new EventHandler( HandleDisplayContextMenu );
					electronPanel1.ObjectTransformChanged += new NDOChangedHandler(HandleObjectTransformChanged);
					electronPanel1.SelectionChanged += new EventHandler(HandleSelectionChanged);

					// Hook some key inputs onto the mouse panel for picking up object
					// changes.
					electronPanel1.MousePanel.MouseDown += HandleMoveStepMouseDown;
					electronPanel1.MousePanel.MouseUp += HandleMoveStepMouseUp;
					// Key-up and leaving the panel close the pending undo step only when no mouse
					// button is still held (see HandleMoveStepEnd).
					electronPanel1.MousePanel.KeyUp += HandleMoveStepEnd;
					electronPanel1.MousePanel.MouseLeave += HandleMoveStepEnd;
							
					// Add an input handler for some generic keys
					electronPanel1.AddInputReceiver(m_cAreaViewerKeysInputReceiver);
				}
			}
			catch( Exception e2 )
			{
				MessageBox.Show(OEILocalization.RMManager.GetString(GetType(), "ES_NWN2AreaViewer_Load_MessageBox") + "\n\n" + e2.ToString(), OEILocalization.RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		/// <summary>
		/// While set, HandleModuleEntryPointChanged returns at once, so ApplyObjectTransforms can
		/// write the marker's pose into the module without the handler moving the marker again.
		/// </summary>
		private bool m_bInsideAreaStartLocationChange = false;
		private bool m_bInsideNorthDirectionChange = false;

		/// <summary>
		/// Builds the 3D view. The order matters: the window must be open before
		/// UpdateStartLocation and UpdateNorthDirectionModel run, because they add their markers to
		/// the window's scene.
		/// </summary>
		private void electronPanel1_Load( object sender, EventArgs e )
		{
			if (CommonUtils.DesignMode)
			{
				return;
			}

			// If we're calling this more than once for a fresh loading of a NetDisplay window,
			// we're doing it wrong, so let's clean up after ourselves.
			//
			// This applies specifically to bad threading where the main toolset thread
			// does view window processing messages, which processes the paint window...
			electronPanel1.CloseWindow();

			// Load up the Area which we'll be viewing
			NetDisplayScene cScene = NWN2NetDisplayManager.Instance.LoadArea(Area);
			// The scene comes from the display manager for this area; the panel then opens its
			// window on it and rendering of the area starts.
			electronPanel1.Scene = cScene;
			electronPanel1.OpenWindow();

			NWN2NetDisplayManager.Instance.StartRenderingAreaToScene(Area, cScene);

			using (OEIWaitCursor oWaitCursor = new OEIWaitCursor())
			{
				// Move the starting-position marker into place...
				UpdateStartLocation();
				// The north arrow is only created when m_bShowNorthDirection is on, which is false
				// when the viewer opens.
				UpdateNorthDirectionModel();

				// Move the camera correctly depending on whether or not we've got a waypoint
				// set...
				if (m_cStartingLocation != null)
				{
					// The camera centres on the start marker's X and Y at height 0.
					ReorientCamera(new Vector3(m_cStartingLocation.Position.X,
											   m_cStartingLocation.Position.Y,
											   0));
					
				}
				else
				{
					// Without a start marker the camera centres on the area. For a 16 by 8 area
					// with terrain: 16*10/2 + 80 = 160 and 8*10/2 + 80 = 120, giving (160, 120,
					// 0). Without terrain the 80 is dropped, giving (80, 40, 0).
					float fBorderSize = (Area.HasTerrain ? 80 : 0);
					ReorientCamera(new Vector3((m_cArea.Size.Width * 10) / 2.0f + fBorderSize, (m_cArea.Size.Height * 10) / 2.0f + fBorderSize, 0));
				}
			}

			// Give the mouse wheel a speed...
			NWN1InputCameraReceiver cReceiver = electronPanel1.CameraMovementReceiver as NWN1InputCameraReceiver;
			cReceiver.MouseWheelSpeed = IxvaBexPreferences.Instance.General.MouseWheelSpeed;

			// Selection mode is set through the raising property, so every viewer drops any
			// painting receiver.
			MouseMode = IxvaBex.NWN2.Views.MouseMode.SelectObjects;
			// Assigning the property its own value runs its setter with the current value.
			Area.DirectionalLightCastsShadows = Area.DirectionalLightCastsShadows;
		}

		/// <summary>
		/// Called once from the Load handler; RemoveEventHandlers undoes each subscription made
		/// here.
		/// </summary>
		private void AddEventHandlers()
		{
			m_cArea.NameChanged += new NameChangedEventHandler(HandleAreaNameChanged);
			m_cArea.NorthDirectionChanged += new EventHandler(HandleNorthDirectionChanged);

			NWN2GameModule cModule = (m_cArea.Module as NWN2GameModule);
			if (cModule != null && cModule.ModuleInfo != null)
			{
				cModule.ModuleInfo.EntryAreaChanged += new EventHandler(HandleModuleEntryAreaChanged);
				cModule.ModuleInfo.EntryPointChanged += new EventHandler(HandleModuleEntryPointChanged);
			}

			// Subscribing to a static event ties this viewer to it until RemoveEventHandlers runs.
			MouseModeChanged += new EventHandler(HandleMouseModeChanged);
			m_cPaintPolygonInputReceiver.PolygonCompleted += new EventHandler(HandlePolygonDrawingCompleted);
			IxvaBexGeneralPreferences.GeneralPreferencesChanged += new EventHandler(HandlePreferencesChanged);
		}

		/// <summary>
		/// Unsubscribes everything AddEventHandlers and UpdateInterfaceFromSelectionChange hooked;
		/// it checks the area and encounter for null so it can run after a Close that has already
		/// cleared state.
		/// </summary>
		private void RemoveEventHandlers()
		{
			if (m_cArea != null)
			{
				m_cArea.NameChanged -= new NameChangedEventHandler(HandleAreaNameChanged);
				m_cArea.NorthDirectionChanged -= new EventHandler(HandleNorthDirectionChanged);

				NWN2GameModule cModule = (m_cArea.Module as NWN2GameModule);
				if (cModule != null && cModule.ModuleInfo != null)
				{
					cModule.ModuleInfo.EntryAreaChanged -= new EventHandler(HandleModuleEntryAreaChanged);
					cModule.ModuleInfo.EntryPointChanged -= new EventHandler(HandleModuleEntryPointChanged);
				}
			}

			// Detaching from the held encounter here keeps its spawn-point collection events from
			// calling into a closed viewer.
			if (m_cCurrentEncounter != null)
			{
				m_cCurrentEncounter.SpawnPoints.Inserted -= new OEICollectionWithEvents.ChangeHandler(HandleEncounterSpawnPointInserted);
				m_cCurrentEncounter.SpawnPoints.Removed -= new OEICollectionWithEvents.ChangeHandler(HandleEncounterSpawnPointRemoved);
				m_cCurrentEncounter.SpawnPoints.Cleared -= new OEICollectionWithEvents.ClearHandler(HandleEncounterSpawnPointsCleared);
				m_cCurrentEncounter = null;
			}

			if (MouseModeChanged != null)
			{
				MouseModeChanged -= new EventHandler(HandleMouseModeChanged);
			}

			if (m_cPaintPolygonInputReceiver != null)
			{
				m_cPaintPolygonInputReceiver.PolygonCompleted -= new EventHandler(HandlePolygonDrawingCompleted);
			}

			IxvaBexGeneralPreferences.GeneralPreferencesChanged -= new EventHandler(HandlePreferencesChanged);

			// The paint-object receiver is unhooked here as well, beyond being removed from the
			// panel.
			m_cPaintObjectInputReceiver.Unhook();
		}
		
		/// <summary>
		/// Closes the panel window first and then has the display manager drop everything it loaded
		/// for this area.
		/// </summary>
		public void DisconnectFromNetDisplay()
		{
			// Close the Electron view
			electronPanel1.CloseWindow();

			// Shutdown all the NetDisplay associated objects.
			NWN2NetDisplayManager.Instance.CloseArea(Area);
		}
		
		#region Implementation of IDispose
		/// <summary>
		/// Outside design mode, tears down in order: event handlers, then the display connection,
		/// then the area reference taken by the constructor.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (!CommonUtils.DesignMode)
				{
					RemoveEventHandlers();
					DisconnectFromNetDisplay();

					// I'm not sure this is really my job, but I'm going to do it anyway
					if (m_cArea != null)
					{
						// Pairs with the Demand in the constructor.
						m_cArea.Release();
					}
					m_cArea = null;
				}

				if (components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Callbacks
		/// <summary>
		/// Keeps the hosting tab's title in step with the area's name.
		/// </summary>
		private void HandleAreaNameChanged( object oSender, NameChangedEventArgs eArgs )
		{
			if (TabPage != null)
			{
				TabPage.Title = eArgs.NewName;
			}
		}

		private void HandleModuleEntryAreaChanged( object oSender, EventArgs eArgs )
		{
			UpdateStartLocation();
		}

		private void HandleNorthDirectionChanged(object sender, EventArgs e)
		{
			UpdateNorthDirectionModel();
		}

		/// <summary>
		/// Brings the start marker in line with the module's entry area. If this area is the entry
		/// area, the marker is created when missing and posed from the entry point. If the module
		/// has no entry area, this area becomes it. Otherwise any marker is removed. Version
		/// control is told after each run.
		/// </summary>
		private void UpdateStartLocation()
		{
			NWN2GameModule cModule = (m_cArea.Module as NWN2GameModule);
			if (cModule == null || cModule.ModuleInfo == null)
			{
				return;
			}

			// The entry area is compared with this area's resource, not by name.
			if (cModule.ModuleInfo.EntryArea != null &&
				cModule.ModuleInfo.EntryArea.Equals(m_cArea.AreaResource))
			{
				// If we don't have a starting location in this area, spawn in the starting location object
				if (m_cStartingLocation == null)
				{
					// The marker tags itself, so ApplyObjectTransforms can tell it apart from
					// instance-backed objects by reference.
					m_cStartingLocation = new NetDisplayModel();
					m_cStartingLocation.ID = NetDisplayManager.Instance.NextObjectID;
					m_cStartingLocation.Tag = m_cStartingLocation;

					lock (electronPanel1.NDWindow.Scene.Objects.SyncRoot)
					{
						electronPanel1.NDWindow.Scene.Objects.Add(m_cStartingLocation);
					}

					NWN2NetDisplayManager.Instance.Objects.Add(m_cStartingLocation);

					NWN2NetDisplayManager.Instance.UpdateAppearanceForStartLocation(m_cStartingLocation as NetDisplayModel);
				}

				// The entry pose is copied onto the marker, and then MoveObjects and RotateObjects
				// push it to the display.
				m_cStartingLocation.Position = cModule.ModuleInfo.EntryPosition;
				m_cStartingLocation.Orientation = cModule.ModuleInfo.EntryOrientation;

				NetDisplayObjectCollection coll = new NetDisplayObjectCollection();
				coll.Add(m_cStartingLocation);

				NetDisplayManager.Instance.MoveObjects(coll, ChangeType.Absolute, true, m_cStartingLocation.Position);
				NetDisplayManager.Instance.RotateObjects(coll, ChangeType.Absolute, m_cStartingLocation.Orientation);
			}
			else if (cModule.ModuleInfo.EntryArea == null)
			{
				// Set the current area to be the starting area for the module
				float fBorderSize = (Area.HasTerrain ? 80 : 0);
				// With no entry area, this area becomes the entry, facing the identity orientation
				// at the area centre computed as in electronPanel1_Load. The recursive call then
				// finds the entry area equal to this area's resource and takes the first branch,
				// creating the marker.
				cModule.ModuleInfo.EntryArea = Area.AreaResource;
				cModule.ModuleInfo.EntryPosition = new Vector3(Area.Size.Width * 10 / 2.0f + fBorderSize, Area.Size.Height * 10 / 2.0f + fBorderSize, 0);
				cModule.ModuleInfo.EntryOrientation = RHQuaternion.Identity;

				UpdateStartLocation();
			}
			else
			{
				// Remove the starting waypoint
				if (m_cStartingLocation != null)
				{
					// Removal takes the SyncRoot lock of both the scene's list and the manager's
					// list.
					lock (electronPanel1.NDWindow.Scene.Objects.SyncRoot)
					{
						electronPanel1.NDWindow.Scene.Objects.Remove(m_cStartingLocation);
					}

					lock (NWN2NetDisplayManager.Instance.Objects.SyncRoot)
					{
						NWN2NetDisplayManager.Instance.Objects.Remove(m_cStartingLocation);
					}

					m_cStartingLocation = null;
				}
			}

			// Reached on every path except the early return for a missing module or module info,
			// including once for each level of the recursive call.
			IxvaBexMainForm.VersionControlManager.OnModuleStartLocationChanged();
		}

		/// <summary>
		/// Shows or hides the north arrow to match m_bShowNorthDirection. On creation the arrow is
		/// placed at the area centre; each call sets its orientation from Area.NorthDirection.
		/// </summary>
		private void UpdateNorthDirectionModel()
		{
			if (m_bShowNorthDirection)
			{
				if (m_cNorthDirectionModel == null)
				{
					m_cNorthDirectionModel = new NetDisplayModel();
					m_cNorthDirectionModel.ID = NetDisplayManager.Instance.NextObjectID;
					m_cNorthDirectionModel.Tag = m_cNorthDirectionModel;

					lock (electronPanel1.NDWindow.Scene.Objects.SyncRoot)
					{
						electronPanel1.NDWindow.Scene.Objects.Add(m_cNorthDirectionModel);
					}

					lock (NWN2NetDisplayManager.Instance.Objects.SyncRoot)
					{
						NWN2NetDisplayManager.Instance.Objects.Add(m_cNorthDirectionModel);
					}

					NWN2NetDisplayManager.Instance.UpdateAppearanceForNorthDirection(m_cNorthDirectionModel as NetDisplayModel);

					float fBorderSize = Area.HasTerrain ? 80 : 0;
					// The position is set only when the arrow is created, so later calls keep any
					// place the user dragged it to.
					m_cNorthDirectionModel.Position = new Vector3(Area.Size.Width * 10 / 2.0f + fBorderSize, Area.Size.Height * 10 / 2.0f + fBorderSize, 0);
				}

				// A right-handed look-at from the origin toward (NorthDirection.X,
				// NorthDirection.Y, 0), with +Z as up, is turned into the arrow's orientation.
				// ApplyObjectTransforms does the reverse when the arrow is rotated.
				m_cNorthDirectionModel.Orientation = RHQuaternion.RotationMatrix(RHMatrix.LookAtRH(Vector3.Zero, new Vector3(Area.NorthDirection.X, Area.NorthDirection.Y, 0), new Vector3(0, 0, 1)));

				NetDisplayObjectCollection coll = new NetDisplayObjectCollection();
				coll.Add(m_cNorthDirectionModel);

				// The arrow's absolute pose is pushed to the display.
				NetDisplayManager.Instance.MoveObjects(coll, ChangeType.Absolute, true, m_cNorthDirectionModel.Position);
				NetDisplayManager.Instance.RotateObjects(coll, ChangeType.Absolute, m_cNorthDirectionModel.Orientation);
			}
			else
			{
				if (m_cNorthDirectionModel != null)
				{
					lock (electronPanel1.NDWindow.Scene.Objects.SyncRoot)
					{
						electronPanel1.NDWindow.Scene.Objects.Remove(m_cNorthDirectionModel);
					}

					lock (NWN2NetDisplayManager.Instance.Objects.SyncRoot)
					{
						NWN2NetDisplayManager.Instance.Objects.Remove(m_cNorthDirectionModel);
					}

					m_cNorthDirectionModel = null;
				}
			}
		}

		/// <summary>
		/// Follows entry-point changes made elsewhere, such as a property grid. It is skipped when
		/// there is no marker, or while ApplyObjectTransforms is itself writing the entry point.
		/// </summary>
		private void HandleModuleEntryPointChanged( object oSender, EventArgs eArgs )
		{
			if (m_cStartingLocation == null ||
				m_bInsideAreaStartLocationChange)
			{
				return;
			}

			try
			{
				m_bInsideAreaStartLocationChange = true;

				// Move the starting waypoint to the new start spot
				NWN2GameModule cModule = (m_cArea.Module as NWN2GameModule);
				if (cModule != null && cModule.ModuleInfo != null)
				{
					NetDisplayObjectCollection coll = new NetDisplayObjectCollection();
					coll.Add(m_cStartingLocation);

					m_cStartingLocation.Position = cModule.ModuleInfo.EntryPosition;
					m_cStartingLocation.Orientation = cModule.ModuleInfo.EntryOrientation;

					NetDisplayManager.Instance.MoveObjects(coll, ChangeType.Absolute, true, m_cStartingLocation.Position);
					NetDisplayManager.Instance.RotateObjects(coll, ChangeType.Absolute, m_cStartingLocation.Orientation);
				}
			}
			finally
			{
				m_bInsideAreaStartLocationChange = false;
			}
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Builds the toolbars, the context menu and the 3D panel, applies resources to each, and
		/// wires every button, menu item and Load event to the handlers in this class.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2AreaViewer));
			this.toolBarCamera = new TD.SandBar.ToolBar();
			this.toolBar1 = new TD.SandBar.ToolBar();
			this.toolBar2 = new TD.SandBar.ToolBar();
			this.contextMenuStripDummy = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.sandBarManager1 = new TD.SandBar.SandBarManager(this.components);
			this.leftSandBarDock = new TD.SandBar.ToolBarContainer();
			this.rightSandBarDock = new TD.SandBar.ToolBarContainer();
			this.bottomSandBarDock = new TD.SandBar.ToolBarContainer();
			this.topSandBarDock = new TD.SandBar.ToolBarContainer();
			this.toolBar3 = new TD.SandBar.ToolBar();
			this.buttonItemGoToStart = new TD.SandBar.ButtonItem();
			this.buttonItemReorientCamera = new TD.SandBar.ButtonItem();
			this.buttonItemShowNorth = new TD.SandBar.ButtonItem();
			this.buttonResetInstanceOrientation = new TD.SandBar.ButtonItem();
			this.buttonItemRotateLeft = new TD.SandBar.ButtonItem();
			this.buttonItemRotateRight = new TD.SandBar.ButtonItem();
			this.dropDownMenuItemConvert = new TD.SandBar.DropDownMenuItem();
			this.menuButtonItemConvertPlaceableToEO = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemConvertEOToPlaceable = new TD.SandBar.MenuButtonItem();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItemRepaintTrigger = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemGroup = new System.Windows.Forms.MenuItem();
			this.menuItemUngroup = new System.Windows.Forms.MenuItem();
			this.menuItemDetach = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItemExportGroup = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItemCreateWaypoint = new System.Windows.Forms.MenuItem();
			this.menuItemCreateWaypointSet = new System.Windows.Forms.MenuItem();
			this.menuItemRunModuleAtWaypoint = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItemClearSpawnPoints = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItemProcess = new System.Windows.Forms.MenuItem();
			this.menuItemConvert = new System.Windows.Forms.MenuItem();
			this.menuItemConvertPlaceableToEO = new System.Windows.Forms.MenuItem();
			this.menuItemConvertEOToPlaceable = new System.Windows.Forms.MenuItem();
			this.menuItemPropertiesNewWindow = new System.Windows.Forms.MenuItem();
			this.menuItemProperties = new System.Windows.Forms.MenuItem();
			this.menuItemAppearanceWizard = new System.Windows.Forms.MenuItem();
			this.electronPanel1 = new DaltaVex.UI.ElectronPanel();
			this.menuItemMakeBlueprint = new System.Windows.Forms.MenuItem();
			this.topSandBarDock.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolBarCamera
			// 
			this.toolBarCamera.Guid = new System.Guid("bb331604-68c1-44b0-8c7c-bf9646319d07");
			resources.ApplyResources(this.toolBarCamera, "toolBarCamera");
			this.toolBarCamera.Name = "toolBarCamera";
			// 
			// toolBar1
			// 
			this.toolBar1.Guid = new System.Guid("a189b1bf-469d-4ac3-9d12-14a1b4774547");
			resources.ApplyResources(this.toolBar1, "toolBar1");
			this.toolBar1.Name = "toolBar1";
			// 
			// toolBar2
			// 
			this.toolBar2.Guid = new System.Guid("a52c2746-bd57-43ad-99ce-115355794d94");
			resources.ApplyResources(this.toolBar2, "toolBar2");
			this.toolBar2.Name = "toolBar2";
			// 
			// contextMenuStripDummy
			// 
			this.contextMenuStripDummy.Name = "contextMenuStripDummy";
			resources.ApplyResources(this.contextMenuStripDummy, "contextMenuStripDummy");
			// 
			// sandBarManager1
			// 
			this.sandBarManager1.OwnerForm = null;
			// 
			// leftSandBarDock
			// 
			resources.ApplyResources(this.leftSandBarDock, "leftSandBarDock");
			this.leftSandBarDock.Guid = new System.Guid("2a9e41f2-4696-4c0d-9032-2eab5405661c");
			this.leftSandBarDock.Manager = this.sandBarManager1;
			this.leftSandBarDock.Name = "leftSandBarDock";
			// 
			// rightSandBarDock
			// 
			resources.ApplyResources(this.rightSandBarDock, "rightSandBarDock");
			this.rightSandBarDock.Guid = new System.Guid("ba3b3ec7-864c-4ea4-999d-f690fc5fb653");
			this.rightSandBarDock.Manager = this.sandBarManager1;
			this.rightSandBarDock.Name = "rightSandBarDock";
			// 
			// bottomSandBarDock
			// 
			resources.ApplyResources(this.bottomSandBarDock, "bottomSandBarDock");
			this.bottomSandBarDock.Guid = new System.Guid("71579f0c-d817-4d64-af4b-6d0261c405f3");
			this.bottomSandBarDock.Manager = this.sandBarManager1;
			this.bottomSandBarDock.Name = "bottomSandBarDock";
			// 
			// topSandBarDock
			// 
			this.topSandBarDock.Controls.Add(this.toolBar3);
			resources.ApplyResources(this.topSandBarDock, "topSandBarDock");
			this.topSandBarDock.Guid = new System.Guid("6399f36d-048c-48e0-bf08-716d4f8f1545");
			this.topSandBarDock.Manager = this.sandBarManager1;
			this.topSandBarDock.Name = "topSandBarDock";
			// 
			// toolBar3
			// 
			this.toolBar3.DockLine = 1;
			this.toolBar3.Guid = new System.Guid("f7a8186c-327d-4d06-ba21-07957a4a4da7");
			this.toolBar3.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonItemGoToStart,
            this.buttonItemReorientCamera,
            this.buttonItemShowNorth,
            this.buttonResetInstanceOrientation,
            this.buttonItemRotateLeft,
            this.buttonItemRotateRight,
            this.dropDownMenuItemConvert});
			resources.ApplyResources(this.toolBar3, "toolBar3");
			this.toolBar3.Name = "toolBar3";
			// 
			// buttonItemGoToStart
			// 
			resources.ApplyResources(this.buttonItemGoToStart, "buttonItemGoToStart");
			this.buttonItemGoToStart.Activate += new System.EventHandler(this.buttonItemGoToStart_Activate);
			// 
			// buttonItemReorientCamera
			// 
			resources.ApplyResources(this.buttonItemReorientCamera, "buttonItemReorientCamera");
			this.buttonItemReorientCamera.Visible = false;
			this.buttonItemReorientCamera.Activate += new System.EventHandler(this.buttonItemReorientCamera_Activate);
			// 
			// buttonItemShowNorth
			// 
			resources.ApplyResources(this.buttonItemShowNorth, "buttonItemShowNorth");
			this.buttonItemShowNorth.Activate += new System.EventHandler(this.buttonItemShowNorth_Activate);
			// 
			// buttonResetInstanceOrientation
			// 
			this.buttonResetInstanceOrientation.BeginGroup = true;
			this.buttonResetInstanceOrientation.Enabled = false;
			this.buttonResetInstanceOrientation.Padding.Right = 5;
			resources.ApplyResources(this.buttonResetInstanceOrientation, "buttonResetInstanceOrientation");
			this.buttonResetInstanceOrientation.Activate += new System.EventHandler(this.buttonResetInstanceOrientation_Activate);
			// 
			// buttonItemRotateLeft
			// 
			this.buttonItemRotateLeft.Enabled = false;
			this.buttonItemRotateLeft.Padding.Right = 5;
			resources.ApplyResources(this.buttonItemRotateLeft, "buttonItemRotateLeft");
			this.buttonItemRotateLeft.Activate += new System.EventHandler(this.buttonItemRotateLeft_Activate);
			// 
			// buttonItemRotateRight
			// 
			this.buttonItemRotateRight.Enabled = false;
			this.buttonItemRotateRight.Padding.Right = 5;
			resources.ApplyResources(this.buttonItemRotateRight, "buttonItemRotateRight");
			this.buttonItemRotateRight.Activate += new System.EventHandler(this.buttonItemRotateRight_Activate);
			// 
			// dropDownMenuItemConvert
			// 
			this.dropDownMenuItemConvert.BeginGroup = true;
			this.dropDownMenuItemConvert.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemConvertPlaceableToEO,
            this.menuButtonItemConvertEOToPlaceable});
			resources.ApplyResources(this.dropDownMenuItemConvert, "dropDownMenuItemConvert");
			this.dropDownMenuItemConvert.Activate += new System.EventHandler(this.dropDownMenuItemConvert_Activate);
			this.dropDownMenuItemConvert.BeforePopup += new TD.SandBar.MenuItemBase.BeforePopupEventHandler(this.dropDownMenuItemConvert_BeforePopup);
			// 
			// menuButtonItemConvertPlaceableToEO
			// 
			resources.ApplyResources(this.menuButtonItemConvertPlaceableToEO, "menuButtonItemConvertPlaceableToEO");
			this.menuButtonItemConvertPlaceableToEO.Activate += new System.EventHandler(this.HandleConvertPlaceablesToEOs);
			// 
			// menuButtonItemConvertEOToPlaceable
			// 
			resources.ApplyResources(this.menuButtonItemConvertEOToPlaceable, "menuButtonItemConvertEOToPlaceable");
			this.menuButtonItemConvertEOToPlaceable.Activate += new System.EventHandler(this.HandleConvertEOsToPlaceables);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemRepaintTrigger,
            this.menuItem1,
            this.menuItemGroup,
            this.menuItemUngroup,
            this.menuItemDetach,
            this.menuItem2,
            this.menuItemExportGroup,
            this.menuItem6,
            this.menuItemCreateWaypoint,
            this.menuItemCreateWaypointSet,
            this.menuItemRunModuleAtWaypoint,
            this.menuItem3,
            this.menuItemClearSpawnPoints,
            this.menuItem5,
            this.menuItemProcess,
            this.menuItemConvert,
            this.menuItemPropertiesNewWindow,
            this.menuItemProperties,
            this.menuItemAppearanceWizard,
            this.menuItemMakeBlueprint});
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			// 
			// menuItemRepaintTrigger
			// 
			this.menuItemRepaintTrigger.Index = 0;
			resources.ApplyResources(this.menuItemRepaintTrigger, "menuItemRepaintTrigger");
			this.menuItemRepaintTrigger.Click += new System.EventHandler(this.menuItemRepaintTrigger_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 1;
			resources.ApplyResources(this.menuItem1, "menuItem1");
			// 
			// menuItemGroup
			// 
			this.menuItemGroup.Index = 2;
			resources.ApplyResources(this.menuItemGroup, "menuItemGroup");
			this.menuItemGroup.Click += new System.EventHandler(this.menuItemGroup_Click);
			// 
			// menuItemUngroup
			// 
			this.menuItemUngroup.Index = 3;
			resources.ApplyResources(this.menuItemUngroup, "menuItemUngroup");
			this.menuItemUngroup.Click += new System.EventHandler(this.menuItemUngroup_Click);
			// 
			// menuItemDetach
			// 
			this.menuItemDetach.Index = 4;
			resources.ApplyResources(this.menuItemDetach, "menuItemDetach");
			this.menuItemDetach.Click += new System.EventHandler(this.menuItemDetach_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 5;
			resources.ApplyResources(this.menuItem2, "menuItem2");
			// 
			// menuItemExportGroup
			// 
			this.menuItemExportGroup.Index = 6;
			resources.ApplyResources(this.menuItemExportGroup, "menuItemExportGroup");
			this.menuItemExportGroup.Click += new System.EventHandler(this.menuItemExportGroup_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 7;
			resources.ApplyResources(this.menuItem6, "menuItem6");
			// 
			// menuItemCreateWaypoint
			// 
			this.menuItemCreateWaypoint.Index = 8;
			resources.ApplyResources(this.menuItemCreateWaypoint, "menuItemCreateWaypoint");
			this.menuItemCreateWaypoint.Click += new System.EventHandler(this.menuItemCreateWaypoint_Click);
			// 
			// menuItemCreateWaypointSet
			// 
			this.menuItemCreateWaypointSet.Index = 9;
			resources.ApplyResources(this.menuItemCreateWaypointSet, "menuItemCreateWaypointSet");
			this.menuItemCreateWaypointSet.Click += new System.EventHandler(this.menuItemCreateWaypointSet_Click);
			// 
			// menuItemRunModuleAtWaypoint
			// 
			this.menuItemRunModuleAtWaypoint.Index = 10;
			resources.ApplyResources(this.menuItemRunModuleAtWaypoint, "menuItemRunModuleAtWaypoint");
			this.menuItemRunModuleAtWaypoint.Click += new System.EventHandler(this.menuItemRunModuleAtWaypoint_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 11;
			resources.ApplyResources(this.menuItem3, "menuItem3");
			// 
			// menuItemClearSpawnPoints
			// 
			this.menuItemClearSpawnPoints.Index = 12;
			resources.ApplyResources(this.menuItemClearSpawnPoints, "menuItemClearSpawnPoints");
			this.menuItemClearSpawnPoints.Click += new System.EventHandler(this.menuItemClearSpawnPoints_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 13;
			resources.ApplyResources(this.menuItem5, "menuItem5");
			// 
			// menuItemProcess
			// 
			this.menuItemProcess.Index = 14;
			resources.ApplyResources(this.menuItemProcess, "menuItemProcess");
			// 
			// menuItemConvert
			// 
			this.menuItemConvert.Index = 15;
			this.menuItemConvert.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemConvertPlaceableToEO,
            this.menuItemConvertEOToPlaceable});
			resources.ApplyResources(this.menuItemConvert, "menuItemConvert");
			// 
			// menuItemConvertPlaceableToEO
			// 
			this.menuItemConvertPlaceableToEO.Index = 0;
			resources.ApplyResources(this.menuItemConvertPlaceableToEO, "menuItemConvertPlaceableToEO");
			this.menuItemConvertPlaceableToEO.Click += new System.EventHandler(this.HandleConvertPlaceablesToEOs);
			// 
			// menuItemConvertEOToPlaceable
			// 
			this.menuItemConvertEOToPlaceable.Index = 1;
			resources.ApplyResources(this.menuItemConvertEOToPlaceable, "menuItemConvertEOToPlaceable");
			this.menuItemConvertEOToPlaceable.Click += new System.EventHandler(this.HandleConvertEOsToPlaceables);
			// 
			// menuItemPropertiesNewWindow
			// 
			this.menuItemPropertiesNewWindow.Index = 16;
			resources.ApplyResources(this.menuItemPropertiesNewWindow, "menuItemPropertiesNewWindow");
			this.menuItemPropertiesNewWindow.Click += new System.EventHandler(this.menuItemPropertiesNewWindow_Click);
			// 
			// menuItemProperties
			// 
			this.menuItemProperties.Index = 17;
			resources.ApplyResources(this.menuItemProperties, "menuItemProperties");
			this.menuItemProperties.Click += new System.EventHandler(this.menuItemProperties_Click);
			// 
			// menuItemAppearanceWizard
			// 
			this.menuItemAppearanceWizard.Index = 18;
			resources.ApplyResources(this.menuItemAppearanceWizard, "menuItemAppearanceWizard");
			this.menuItemAppearanceWizard.Click += new System.EventHandler(this.menuItemAppearanceWizard_Click);
			// 
			// electronPanel1
			// 
			this.electronPanel1.ContextMenuStrip = this.contextMenuStripDummy;
			resources.ApplyResources(this.electronPanel1, "electronPanel1");
			this.electronPanel1.Name = "electronPanel1";
			this.electronPanel1.Load += new System.EventHandler(this.electronPanel1_Load);
			// 
			// menuItemMakeBlueprint
			// 
			this.menuItemMakeBlueprint.Index = 19;
			resources.ApplyResources(this.menuItemMakeBlueprint, "menuItemMakeBlueprint");
			this.menuItemMakeBlueprint.Click += new System.EventHandler(this.menuItemMakeBlueprint_Click);
			// 
			// NWN2AreaViewer
			// 
			this.Controls.Add(this.electronPanel1);
			this.Controls.Add(this.leftSandBarDock);
			this.Controls.Add(this.rightSandBarDock);
			this.Controls.Add(this.bottomSandBarDock);
			this.Controls.Add(this.topSandBarDock);
			this.Name = "NWN2AreaViewer";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.NWN2AreaViewer_Load);
			this.topSandBarDock.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// Focusing a viewer pushes its selection into the app's area-contents list.
		/// </summary>
		public void OnViewerFocused()
		{
			SynchronizeSelection();
		}

		/// <summary>
		/// A full save that also bakes terrain. The work runs only if version control allows the
		/// save, and the baked result is reported with an Unknown prompt result. Any exception is
		/// shown rather than thrown.
		/// </summary>
		public void BakeContents()
		{
			try
			{
				if (IxvaBexMainForm.VersionControlManager.OnResourceSaving(ViewedResource))
				{
					Area.OEISerialize();

					SaveTerrain(false);
					BakeTerrain();
					IxvaBexMainForm.VersionControlManager.OnResourceSaved(ViewedResource, OEIMessageBoxResult.Unknown);
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.ToString());
			}
		}

		/// <summary>
		/// On autosave the version-control checks and the saved notification are both skipped. The
		/// caller's globalResult passes through unchanged unless the saved notification returns a
		/// new one.
		/// </summary>
		public OEIMessageBoxResult SaveContents(bool bAutoSave, OEIMessageBoxResult globalResult)
		{
			try
			{
				if (bAutoSave || IxvaBexMainForm.VersionControlManager.OnResourceSaving(ViewedResource))
				{
					Area.OEISerialize();

					SaveTerrain(false);
					if (!bAutoSave)
					{
						globalResult = IxvaBexMainForm.VersionControlManager.OnResourceSaved(ViewedResource, globalResult);
					}
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.ToString());
			}

			return globalResult;
		}

		/// <summary>
		/// Saves terrain to the repository folder as the area name with ".trn". The read-only bit
		/// is cleared first. The display process is asked to write the file through a synchronous
		/// TerrainIO request (type 1), and the call waits for the matching reply by id.
		/// </summary>
		public void SaveTerrain(bool bForceSave)
		{
			
			string sTrn = System.IO.Path.Combine(Area.GameResourceContainer.Repository.DirectoryName, Area.Name + ".trn");

			// turn the read-only bit off in the file
			if (File.Exists(sTrn))
			{
				FileAttributes oAtts = File.GetAttributes(sTrn);
				if ((oAtts & FileAttributes.ReadOnly) != 0)
				{
					// Only the read-only flag is removed; other attributes are kept.
					File.SetAttributes(sTrn, oAtts & ~FileAttributes.ReadOnly);
				}
			}

			System.GC.Collect();
			NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
			// The last flag tells the display process whether the area has no terrain. SendBake
			// sends the same request with type 2 and forced saving.
			int iId = NetDisplayManager.Instance.TerrainIO(electronPanel1.NDWindow.Scene,
			                                               1, bForceSave, !Area.HasTerrain,
			                                               sTrn);
			byte[] aResult;
			NWN2NetDisplayManager.Instance.WaitForMessageSynchronous( NetDisplayMessageType.TerrainIO,
			                                                          out aResult, iId );
			NWN2NetDisplayManager.Instance.EndSynchronizedOperation();

			// After the file is written, the terrain file helpers are told and the area reloads
			// its terrain resource.
			TerrainFiles.AfterSave(sTrn);
			Area.RefreshTerrainResource();
		}

		/// <summary>
		/// Bakes to "&lt;area name&gt;.trx" in the repository folder. The file's previous bytes are
		/// kept, so if every bake attempt fails they are restored and the failure is recorded in
		/// the shared BrokenBakes list.
		/// </summary>
		public void BakeTerrain()
		{
			string sTrx = System.IO.Path.Combine(Area.GameResourceContainer.Repository.DirectoryName, Area.Name + ".trx");

			// turn the read-only bit off in the file
			if (File.Exists(sTrx))
			{
				FileAttributes oAtts = File.GetAttributes(sTrx);
				if ((oAtts & FileAttributes.ReadOnly) != 0)
				{
					File.SetAttributes(sTrx, oAtts & ~FileAttributes.ReadOnly);
				}
			}


			// Taken before any bake attempt, so PutBack restores the last good file and not a
			// partial one.
			byte[] abOriginal = TerrainFiles.Before(sTrx);

			string sProblem = CheckedBake(sTrx);
			if (sProblem != null)
			{
				TerrainFiles.PutBack(sTrx, abOriginal);
				lock (BrokenBakes)
				{
					// Example: area "cave" failing with problem P and no earlier bake gives "cave:
					// P (it had no bake before)". The lock is needed because BrokenBakes is static
					// and shared by all viewers.
					BrokenBakes.Add(Area.Name + ": " + sProblem + (abOriginal != null ? "" : " (it had no bake before)"));
				}
			}

			Area.RefreshTerrainResource();
		}

		/// <returns>A string containing information about the possible problem, or
		/// null of no problem is anticipated.</returns>
		private string CheckedBake(string sTrx)
		{
			string sProblem = null;
			// Makes up to BakeTries (3) attempts. The first attempt with no reported problem
			// returns null; after three failures the third problem is returned.
			for (int i = 0; i < BakeTries; i++)
			{
				SendBake(sTrx);
				TerrainFiles.AfterBake(sTrx);

				sProblem = TerrainFiles.BakeProblem(sTrx, Area.HasTerrain);
				if (sProblem == null)
				{
					return null;  // indicate success
				}
			}

			return sProblem;  // indicate failure
		}

		/// <summary>
		/// One bake request. The debug-message handler is attached only while the request is
		/// pending, so file names are shown in the progress dialog during the bake.
		/// </summary>
		private void SendBake(string sTrx)
		{
			byte[] aResult = null;
			NWN2NetDisplayManager.Instance.BeginSynchronizedOperation();
			NWN2NetDisplayManager.Instance.PrintDebugMessageReceived += HandleBakeDebugMessage;
			int iId = NetDisplayManager.Instance.TerrainIO(electronPanel1.NDWindow.Scene,
			                                               2, true, !Area.HasTerrain,
			                                               sTrx);
			NWN2NetDisplayManager.Instance.WaitForMessageSynchronous(NetDisplayMessageType.TerrainIO,
			                                                         out aResult, iId);

			NWN2NetDisplayManager.Instance.PrintDebugMessageReceived -= HandleBakeDebugMessage;
			NWN2NetDisplayManager.Instance.EndSynchronizedOperation();
		}

		/// <summary>
		/// Each debug message holds one file name, read with CommonUtils.ReadPascalIntString and
		/// shown as the running progress dialog's sub-message.
		/// </summary>
		private void HandleBakeDebugMessage(byte[] bMessage, ref bool bCancel)
		{
			// Parse the authoritative filenames out of the exes's debug messages.
			// (Actually, some of them might look more like ".mod\module.ifo" or
			// something, if appearances gets involved.)
			using (BinaryReader oReader = new BinaryReader(new MemoryStream(bMessage)))
			{
				string sFilename = CommonUtils.ReadPascalIntString(oReader);

				ThreadedProgressDialog.RunningInstance.SubMessage = sFilename;
			}
		}

		/// <summary>
		/// With bAttemptToSave the user is asked: Cancel keeps the viewer open and returns false,
		/// Yes saves, and No closes without saving. On close, the display is disconnected before
		/// the handlers are removed. An exception is shown and reported as false.
		/// </summary>
		public bool Close(bool bAttemptToSave)
		{
			try
			{
				if (bAttemptToSave)
				{
					DialogResult eResult = MessageBox.Show(OEILocalization.RMManager.GetString(GetType(), "ES_NWN2AreaViewer_Close_MessageBox"), OEILocalization.RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (eResult == DialogResult.Cancel)
					{
						return false;
					}
					else if (eResult == DialogResult.Yes)
					{
						SaveContents(false, OEIMessageBoxResult.Unknown);
					}
				}

				DisconnectFromNetDisplay();
				RemoveEventHandlers();
				return true;
			}
			catch (Exception e)
			{
				MessageBox.Show(e.ToString());
				return false;
			}
		}
		
		/// <summary>
		/// Copies the selection to the clipboard, then removes the same instances from the area in
		/// one RemoveInstances call.
		/// </summary>
		public void Cut()
		{
			using (OEIWaitCursor oWaitCursor = new OEIWaitCursor())
			{
				Copy();

				// The selection is gathered into its own collection before the area changes.
				NWN2InstanceCollection cComponents = new NWN2InstanceCollection();
				foreach (INWN2Instance cComp in SelectedInstances)
				{
					cComponents.Add(cComp);
				}

				Area.RemoveInstances(cComponents);
			}
		}

		/// <summary>
		/// Each instance is cloned by serialization, so later edits to the area do not change what
		/// is on the clipboard.
		/// </summary>
		public void Copy()
		{
			using (OEIWaitCursor oWaitCursor = new OEIWaitCursor())
			{
				NWN2InstanceCollection cInstances = new NWN2InstanceCollection();
				foreach (INWN2Instance cInstance in SelectedInstances)
				{
					cInstances.Add(CommonUtils.SerializationClone(cInstance) as INWN2Instance);
				}

				IDataObject oClipboardData = new DataObject(NWN2InstanceCollection.ClipboardFormat.Name, cInstances);
				// The second argument asks the clipboard to keep the data after the application
				// exits.
				Clipboard.SetDataObject(oClipboardData, true);
			}
		}

		/// <summary>
		/// Pasted instances are not added to the area here: they are selected and then handed to
		/// the app to follow the mouse until placed. An empty clipboard or one in another format
		/// does nothing.
		/// </summary>
		public void Paste()
		{
			IDataObject oClipboardData = Clipboard.GetDataObject();
			if (oClipboardData == null ||
				!oClipboardData.GetDataPresent( NWN2InstanceCollection.ClipboardFormat.Name ))
			{
				return;
			}

			NWN2InstanceCollection cInstances = oClipboardData.GetData(NWN2InstanceCollection.ClipboardFormat.Name) as NWN2InstanceCollection;
			if (cInstances == null)
			{
				return;
			}

			object[] aoToSelect = new object[cInstances.Count];
			for (int i = 0; i < cInstances.Count; ++i)
			{
				aoToSelect[i] = cInstances[i];
			}
			// Selects the clipboard instances themselves; they are not yet in the area's scene.
			SetSelection(aoToSelect);

			List<INWN2Object> aoInstances = new List<INWN2Object>();
			for (int i = 0; i < cInstances.Count; ++i)
			{
				if (cInstances[i] is INWN2Object)
				{
					aoInstances.Add(cInstances[i] as INWN2Object);
				}

				INWN2SituatedInstance cSituated = cInstances[i] as INWN2SituatedInstance;
				if (cSituated != null)
				{
					// Position locks are cleared on the pasted copies so they can follow the
					// mouse.
					cSituated.PositionLock = false;
				}
			}

			// Only instances that are INWN2Object reach the app.
			IxvaBexMainForm.App.AttachInstancesToMouse(aoInstances);
		}
		
		/// <summary>
		/// Copies the instance position into a Vector3 and centres the camera there.
		/// </summary>
		public void MoveCameraTo(INWN2SituatedInstance cInstance)
		{
			MoveCameraTo(new Vector3(cInstance.Position.X, cInstance.Position.Y, cInstance.Position.Z));
		}

		public void MoveCameraTo(Vector3 cNewPosition)
		{
			ReorientCamera(cNewPosition);
		}

		/// <summary>
		/// Sets the scene selection and then updates the encounter display, mouse mode, hookable
		/// receiver and rotate buttons to match.
		/// </summary>
		public void SetSelection(object[] oSelection)
		{
			electronPanel1.NDWindow.Scene.SetSelection(oSelection);
			UpdateInterfaceFromSelectionChange();
		}

		private void SynchronizeSelection()
		{
			// SelectedInstances holds each selected instance once, however many display objects
			// carry it (a light, a sound).
			NWN2InstanceCollection cSelected = SelectedInstances;
			// CopyTo through ICollection fills an array sized to the distinct instance count.
			INWN2Instance[] aoSelection = new INWN2Instance[cSelected.Count];
			((ICollection)cSelected).CopyTo(aoSelection, 0);

			IxvaBexMainForm.App.AreaContents.SelectInstances(aoSelection);
		}

		/// <summary>
		/// Centres on the area using the same border rule as electronPanel1_Load.
		/// </summary>
		private void buttonItemReorientCamera_Activate( object sender, EventArgs e )
		{
			if (m_cArea != null)
			{
				float fBorderSize = Area.HasTerrain ? 80 : 0;
				ReorientCamera(new Vector3((m_cArea.Size.Width * 10) / 2.0f + fBorderSize, (m_cArea.Size.Height * 10) / 2.0f + fBorderSize, 0));
			}
		}

		/// <summary>
		/// Only situated instances have an orientation; others in the selection are skipped.
		/// </summary>
		private void buttonResetInstanceOrientation_Activate( object sender, EventArgs e )
		{
			foreach (INWN2Instance cInstance in SelectedInstances)
			{
				INWN2SituatedInstance cTarget = cInstance as INWN2SituatedInstance;
				if (cTarget != null)
				{
					cTarget.Orientation = RHQuaternion.Identity;
				}
			}
		}

		/// <summary>
		/// The panel moves the camera to focus on this point; every camera move in this class goes
		/// through here.
		/// </summary>
		private void ReorientCamera( Vector3 cNewPosition )
		{
			electronPanel1.FocusOn(cNewPosition);
		}

		/// <summary>
		/// Treats the point as a row vector (x, y, z, 1) times the 4x4 matrix, then divides by w.
		/// With the identity matrix, (0, 1, 0) stays (0, 1, 0). With M41 = 5 and everything else
		/// identity, it becomes (5, 1, 0).
		/// </summary>
		public static Vector3 TransformCoordinate(Vector3 coordinate, Matrix4x4 transform)
		{
			Vector4 vector = new Vector4()
							 {
								 X = (coordinate.X * transform.M11) + (coordinate.Y * transform.M21) + (coordinate.Z * transform.M31) + transform.M41,
								 Y = (coordinate.X * transform.M12) + (coordinate.Y * transform.M22) + (coordinate.Z * transform.M32) + transform.M42,
								 Z = (coordinate.X * transform.M13) + (coordinate.Y * transform.M23) + (coordinate.Z * transform.M33) + transform.M43,
								 W = 1f / ((coordinate.X * transform.M14) + (coordinate.Y * transform.M24) + (coordinate.Z * transform.M34) + transform.M44)
							 };
			// W already holds 1/w, so multiplying completes the perspective divide.
			return new Vector3(vector.X * vector.W, vector.Y * vector.W, vector.Z * vector.W);
		}

		/// <summary>
		/// Called whenever objects in the panel are moved or rotated. During a drag, one step is
		/// opened at the start and finished by the mouse handlers. Outside a drag, a one-off step
		/// wraps just this change and is recorded at once if FinishAction reports a change.
		/// </summary>
		public void HandleObjectTransformChanged(NetDisplayObjectCollection cObjects)
		{
			if (m_cMoveStep == null && electronPanel1.MousePanel.ButtonHeld)
			{
				BeginMoveStep();
			}
			// The one-off step is built before ApplyObjectTransforms writes the new transforms
			// into the instances.
			NWN2MoveInstanceAction cStep = m_cMoveStep == null ? new NWN2MoveInstanceAction(cObjects) : null;

			ApplyObjectTransforms(cObjects);
		
			// A step is added to the undo list only when FinishAction returns true.
			if (cStep != null && cStep.FinishAction())
			{
				AddMoveStep(cStep);
			}
		}

		/// <summary>
		/// Captures the current selection in a new step unless one is already open, so repeated
		/// calls during a drag or keyboard rotation share one step.
		/// </summary>
		public void BeginMoveStep()
		{
			if (m_cMoveStep == null)
			{
				m_cMoveStep = new NWN2MoveInstanceAction(SelectedInstances);
			}
		}

		/// <summary>
		/// The field is cleared before the step is finished, so a nested call cannot record the
		/// same step twice.
		/// </summary>
		public void FinishMoveStep()
		{
			NWN2MoveInstanceAction cStep = m_cMoveStep;
			m_cMoveStep = null;

			if (cStep != null && cStep.FinishAction())
			{
				AddMoveStep(cStep);
			}
		}
		
		/// <summary>
		/// AddContext is called before GetContext so that the area has an undo context the first
		/// time a step is recorded.
		/// </summary>
		private void AddMoveStep(NWN2MoveInstanceAction cStep)
		{
			ActionManager.Manager.AddContext(Area);
			ActionManager.Manager.GetContext(Area).AddAction(cStep);
		}

		/// <summary>
		/// A press closes any step left open and starts a new one for the drag that may follow.
		/// </summary>
		private void HandleMoveStepMouseDown(object sender, MouseEventArgs e)
		{
			FinishMoveStep();
			BeginMoveStep();
		}

		private void HandleMoveStepMouseUp(object sender, MouseEventArgs e)
		{
			FinishMoveStep();
		}

		/// <summary>
		/// Shared by KeyUp and MouseLeave; a still-held button means a drag is running, so its step
		/// stays open.
		/// </summary>
		private void HandleMoveStepEnd(object sender, EventArgs e)
		{
			if (!electronPanel1.MousePanel.ButtonHeld)
			{
				FinishMoveStep();
			}
		}

		/// <summary>
		/// Toggled by the Show North button; read by UpdateNorthDirectionModel.
		/// </summary>
		bool m_bShowNorthDirection;

		/// <summary>
		/// Writes each changed display object back to its owner. The start marker updates the
		/// module entry pose, the north arrow updates the area's north direction, and an
		/// instance-backed object updates its instance. Objects with any other tag are ignored.
		/// </summary>
		private void ApplyObjectTransforms(NetDisplayObjectCollection cObjects)
		{
			foreach (NetDisplayObject cObject in cObjects)
			{
				if (cObject == m_cStartingLocation &&
					m_cStartingLocation != null)
				{
					// The flag is raised around the module writes so HandleModuleEntryPointChanged
					// ignores them.
					m_bInsideAreaStartLocationChange = true;

					NWN2GameModule cModule = (Area.Module as NWN2GameModule);
					if (cModule != null && cModule.ModuleInfo != null)
					{
						cModule.ModuleInfo.EntryPosition = cObject.Position;
						cModule.ModuleInfo.EntryOrientation = cObject.Orientation;
						// The marker's orientation is sent to the display again after the module
						// is updated.
						NWN2NetDisplayManager.Instance.RotateObject(cObject, ChangeType.Absolute, cObject.Orientation);
					}

					m_bInsideAreaStartLocationChange = false;
				}
				else if (cObject == m_cNorthDirectionModel &&
						m_cNorthDirectionModel != null)
				{
					m_bInsideNorthDirectionChange = true;

					// Local +Y is rotated by the arrow's orientation, flattened to the ground
					// plane and normalised. With no rotation, the result is (0, 1), so north is
					// +Y.
					Vector3 v0 = new Vector3(0, 1, 0);
					v0 = TransformCoordinate(v0, RHMatrix.ToDXMatrix(RHMatrix.RotationQuaternion(m_cNorthDirectionModel.Orientation)));
					v0.Z = 0;
					v0 = Vector3.Normalize(v0);

					Area.NorthDirection = new Vector2(v0.X, v0.Y);

					m_bInsideNorthDirectionChange = false;
				}
				else
				{
					INWN2SituatedInstance cTarget = (cObject.Tag as INWN2SituatedInstance);
					if (cTarget != null)
					{
						// PositionNoSnap keeps the exact dragged position.
						cTarget.PositionNoSnap = (Vector3Ser)cObject.Position;
						cTarget.Orientation = cObject.Orientation;
					}
				}
			}
		}

		/// <summary>
		/// Scene selection changes go to the app's selection first and then to this viewer's
		/// interface.
		/// </summary>
		public void HandleSelectionChanged( object oSender, EventArgs eArgs )
		{
			SynchronizeSelection();

			UpdateInterfaceFromSelectionChange();
		}

		/// <summary>
		/// Keeps four things consistent with the selection: the spawn points drawn for an
		/// encounter, the switch between object and camera selection modes, the hookable-move
		/// receiver, and the rotate and reset buttons. The first three apply only in SelectObjects
		/// or SelectCameras modes.
		/// </summary>
		private void UpdateInterfaceFromSelectionChange()
		{
			// Encounter spawn points are rendered specially for EncounterInstances,
			// so we need to actually check and make sure we have an Encounter or Spawn
			// Points selected before we save a reference to the Encounter, so the
			// spawn points will render correctly
			if (MouseMode == IxvaBex.NWN2.Views.MouseMode.SelectObjects)
			{
				NetDisplayObjectCollection col = electronPanel1.NDWindow.Scene.Selection;
				// The encounter display stays on when exactly one object is selected and it is an
				// encounter or a spawn point, or when several are selected and all are spawn
				// points.
				bool bEncountersVisible = col.Count == 1;

				if (bEncountersVisible)
				{
					if (!(col[0].Tag is NWN2EncounterInstance) && !(col[0].Tag is NWN2EncounterSpawnPoint))
					{
						bEncountersVisible = false;
					}
				}
				else
				{
					// An empty selection fails this test, so it turns the encounter display off.
					bool bHasSpawnPoints = col.Count > 0;
					if (bHasSpawnPoints)
					{
						foreach (NetDisplayObject cNDO in col)
						{
							if (!(cNDO.Tag is NWN2EncounterSpawnPoint))
							{
								bHasSpawnPoints = false;
								break;
							}
						}
					}

					if (bHasSpawnPoints)
					{
						bEncountersVisible = true;
					}
				}

				if (bEncountersVisible)
				{
					// Only a selected encounter rebuilds the display. When spawn points alone are
					// selected, col[0] is a spawn point, and the encounter held from before keeps
					// being drawn.
					NWN2EncounterInstance SpawnEncounter = col[0].Tag as NWN2EncounterInstance;
					if (SpawnEncounter != null)
					{
						// Clear out any existing spawn points that we're drawing
						if (EncounterSpawnPointNDOs.Count > 0)
						{
							NWN2NetDisplayManager.Instance.RemoveObjects(EncounterSpawnPointNDOs);
							EncounterSpawnPointNDOs.Clear();
						}

						// Create our encounter spawn point sphere objects
						foreach (NWN2EncounterSpawnPoint cPoint in SpawnEncounter.SpawnPoints)
						{
							NetDisplayObject cSpawnPointNDO = NWN2NetDisplayManager.Instance.CreateNDOForEncounterSpawnPoint(cPoint, Area, 0, Color.Red);
							EncounterSpawnPointNDOs.Add(cSpawnPointNDO);
						}

						// Unhook the event handlers from the previous encounter...if any
						if (m_cCurrentEncounter != null)
						{
							m_cCurrentEncounter.SpawnPoints.Inserted -= new OEICollectionWithEvents.ChangeHandler(HandleEncounterSpawnPointInserted);
							m_cCurrentEncounter.SpawnPoints.Removed -= new OEICollectionWithEvents.ChangeHandler(HandleEncounterSpawnPointRemoved);
							m_cCurrentEncounter.SpawnPoints.Cleared -= new OEICollectionWithEvents.ClearHandler(HandleEncounterSpawnPointsCleared);

							// The previous encounter gets its full spawn-point set back as
							// visible, so it draws them itself again. The new encounter is given
							// an empty visible set, because this viewer now draws its points as
							// separate red objects.
							m_cCurrentEncounter.SpawnPointsVisible = m_cCurrentEncounter.SpawnPoints;
							NWN2NetDisplayManager.Instance.UpdateAppearanceForInstance(m_cCurrentEncounter);
						}

						// Remember the current encounter
						m_cCurrentEncounter = SpawnEncounter;

						// Hook
						m_cCurrentEncounter.SpawnPoints.Inserted += new OEICollectionWithEvents.ChangeHandler(HandleEncounterSpawnPointInserted);
						m_cCurrentEncounter.SpawnPoints.Removed += new OEICollectionWithEvents.ChangeHandler(HandleEncounterSpawnPointRemoved);
						m_cCurrentEncounter.SpawnPoints.Cleared += new OEICollectionWithEvents.ClearHandler(HandleEncounterSpawnPointsCleared);

						// Turn off the rendering of spawn points
						m_cCurrentEncounter.SpawnPointsVisible = new NWN2EncounterSpawnPointCollection();
						NWN2NetDisplayManager.Instance.UpdateAppearanceForInstance(m_cCurrentEncounter);
					}
				}
				else
				{
					// Turn off the encounter spawn point rendering for the prevoiusly selected encounter
					// if it still exists
					if (m_cCurrentEncounter != null)
					{
						// Unhook
						m_cCurrentEncounter.SpawnPoints.Inserted -= new OEICollectionWithEvents.ChangeHandler(HandleEncounterSpawnPointInserted);
						m_cCurrentEncounter.SpawnPoints.Removed -= new OEICollectionWithEvents.ChangeHandler(HandleEncounterSpawnPointRemoved);
						m_cCurrentEncounter.SpawnPoints.Cleared -= new OEICollectionWithEvents.ClearHandler(HandleEncounterSpawnPointsCleared);

						// Turn off encounter drawing and update the visualization
						m_cCurrentEncounter.SpawnPointsVisible = m_cCurrentEncounter.SpawnPoints;
						NWN2NetDisplayManager.Instance.UpdateAppearanceForInstance(m_cCurrentEncounter);
					}

					// Clear the out-pointer
					m_cCurrentEncounter = null;

					// Clear the list of encounter NDOs
					if (EncounterSpawnPointNDOs.Count > 0)
					{
						NWN2NetDisplayManager.Instance.RemoveObjects(EncounterSpawnPointNDOs);
						EncounterSpawnPointNDOs.Clear();
					}
				}
			}

			// If everything selected is a static camera, switch to camera selection mode,
			// and switch back to object selection once anything else is selected.
			if (MouseMode == IxvaBex.NWN2.Views.MouseMode.SelectObjects)
			{
				// Despite its name, this flag stays true only when something is selected and every
				// selected tag is a static camera; such a selection switches to camera mode.
				bool bAllSpawnPoints = electronPanel1.NDWindow.Scene.Selection.Count > 0;
				foreach (NetDisplayObject cObject in electronPanel1.NDWindow.Scene.Selection)
				{
					if (!(cObject.Tag is NWN2StaticCameraInstance))
					{
						bAllSpawnPoints = false;
						break;
					}
				}

				if (bAllSpawnPoints)
				{
					MouseMode = IxvaBex.NWN2.Views.MouseMode.SelectCameras;
				}
			}
			else if (MouseMode == IxvaBex.NWN2.Views.MouseMode.SelectCameras)
			{
				bool bAllSpawnPoints = electronPanel1.NDWindow.Scene.Selection.Count > 0;
				foreach (NetDisplayObject cObject in electronPanel1.NDWindow.Scene.Selection)
				{
					if (!(cObject.Tag is NWN2StaticCameraInstance))
					{
						bAllSpawnPoints = false;
						break;
					}
				}

				if (!bAllSpawnPoints)
				{
					MouseMode = IxvaBex.NWN2.Views.MouseMode.SelectObjects;
				}
			}

			if (MouseMode == IxvaBex.NWN2.Views.MouseMode.SelectObjects)
			{
				// The hookable-move receiver is attached only when every selected object is a
				// hookable instance in object mode; in every other case it is removed.
				bool bAllHookables = electronPanel1.NDWindow.Scene.Selection.Count > 0;
				foreach (NetDisplayObject cObject in electronPanel1.NDWindow.Scene.Selection)
				{
					if (!(cObject.Tag is INWN2HookableInstance))
					{
						bAllHookables = false;
						break;
					}
				}

				if (bAllHookables)
				{
					electronPanel1.AddInputReceiver(m_cMoveHookableInstanceInputReceiver);
				}
				else
				{
					electronPanel1.RemoveInputReceiver(m_cMoveHookableInstanceInputReceiver);
				}
			}
			else
			{
				electronPanel1.RemoveInputReceiver(m_cMoveHookableInstanceInputReceiver);
			}

			// Rotate left, rotate right and reset orientation are enabled when anything is
			// selected.
			buttonItemRotateRight.Enabled = buttonItemRotateLeft.Enabled = buttonResetInstanceOrientation.Enabled = electronPanel1.NDWindow.Scene.Selection.Count > 0 ? true : false;
		}

		/// <summary>
		/// Runs in every open viewer when the shared mode changes. All mode receivers are detached
		/// first, so at most one is attached afterwards. The generic key receiver is not in this
		/// list and stays attached.
		/// </summary>
		public void HandleMouseModeChanged( object oSender, EventArgs eArgs )
		{
			electronPanel1.RemoveInputReceiver(m_cPaintObjectInputReceiver);
			electronPanel1.RemoveInputReceiver(m_cPaintPolygonInputReceiver);
			electronPanel1.RemoveInputReceiver(m_cPaintEncounterSpawnPointInputReceiver);
			electronPanel1.RemoveInputReceiver(m_cPaintTerrainInputReceiver);
			electronPanel1.RemoveInputReceiver(m_cSelectTerrainInputReceiver);
			electronPanel1.RemoveInputReceiver(m_cSetStartLocationInputReceiver);
			electronPanel1.RemoveInputReceiver(m_cSelectCameraInputReceiver);
			electronPanel1.RemoveInputReceiver(m_cTileInputReceiver);
			electronPanel1.RemoveInputReceiver(m_cMoveHookableInstanceInputReceiver);
			electronPanel1.RemoveInputReceiver(m_cCreateTransitionInputReceiver);
			electronPanel1.RemoveInputReceiver(m_cEyedropTerrainInputReceiver);

			// SelectObjects attaches no receiver, leaving selection to the panel's own handling.
			// The paint-terrain and create-transition cursors are loaded from embedded cursor
			// resources.
			switch (MouseMode)
			{
				case IxvaBex.NWN2.Views.MouseMode.SelectObjects:
					electronPanel1.Cursor = Cursors.Default;
					break;
				case IxvaBex.NWN2.Views.MouseMode.SelectTerrain:
					electronPanel1.AddInputReceiver(m_cSelectTerrainInputReceiver);
					electronPanel1.Cursor = Cursors.Default;
					break;
				case IxvaBex.NWN2.Views.MouseMode.SelectCameras:
					electronPanel1.AddInputReceiver(m_cSelectCameraInputReceiver);
					electronPanel1.Cursor = Cursors.Default;
					break;
				case IxvaBex.NWN2.Views.MouseMode.SetStartLocation:
					electronPanel1.AddInputReceiver(m_cSetStartLocationInputReceiver);
					electronPanel1.Cursor = Cursors.Cross;
					break;
				case IxvaBex.NWN2.Views.MouseMode.PaintTerrain:
					electronPanel1.AddInputReceiver(m_cPaintTerrainInputReceiver);
					electronPanel1.Cursor = new Cursor( Type.GetType("IxvaBex.NWN2.UI.Cursors.NWN2CursorDummy"), "pen_m.cur");
					break;
				case IxvaBex.NWN2.Views.MouseMode.PaintObjects:
					electronPanel1.AddInputReceiver(m_cPaintObjectInputReceiver);
					electronPanel1.Cursor = Cursors.Cross;
					break;
				case IxvaBex.NWN2.Views.MouseMode.PaintPolygon:
					electronPanel1.AddInputReceiver(m_cPaintPolygonInputReceiver);
					electronPanel1.Cursor = Cursors.Cross;
					break;
				case IxvaBex.NWN2.Views.MouseMode.PaintSpawnPoint:
					electronPanel1.AddInputReceiver(m_cPaintEncounterSpawnPointInputReceiver);
					electronPanel1.Cursor = Cursors.Cross;
					break;
				case IxvaBex.NWN2.Views.MouseMode.SelectTiles:
					electronPanel1.AddInputReceiver(m_cTileInputReceiver);
					electronPanel1.Cursor = Cursors.Default;
					break;
				case IxvaBex.NWN2.Views.MouseMode.CreateTransition:
					electronPanel1.AddInputReceiver(m_cCreateTransitionInputReceiver);
					electronPanel1.Cursor = new Cursor( Type.GetType("IxvaBex.NWN2.UI.Cursors.NWN2CursorDummy"), "NWN2Link.cur");
					break;
				case IxvaBex.NWN2.Views.MouseMode.EyeDropTerrain:
					electronPanel1.AddInputReceiver(m_cEyedropTerrainInputReceiver);
					electronPanel1.Cursor = Cursors.Cross;
					break;
				default:
					// A mode value outside this list throws instead of leaving the panel with no
					// receiver.
					throw new Exception("Unknown mouse mode");
			}
		}

		/// <summary>
		/// Centres the camera on the start marker if there is one. Otherwise it centres on the
		/// area, using the same border rule as electronPanel1_Load.
		/// </summary>
		private void buttonItemGoToStart_Activate(object sender, EventArgs e)
		{
			if (m_cStartingLocation != null)
			{
				ReorientCamera(m_cStartingLocation.Position);
			}
			else if (m_cArea != null)
			{
				// Well, this is just one heck of a fallback if the module doesn't have
				// a starting position...
				ReorientCamera(new Vector3((m_cArea.Size.Width * 10) / 2.0f,
										   (m_cArea.Size.Height * 10) / 2.0f,
										   0));
				float fBorderSize = Area.HasTerrain ? 80 : 0;
				ReorientCamera(new Vector3((m_cArea.Size.Width * 10) / 2.0f + fBorderSize,
										   (m_cArea.Size.Height * 10) / 2.0f + fBorderSize,
										   0));
			}
		}

		/// <summary>
		/// Raised by the polygon receiver when a polygon is finished; returning to selection mode
		/// detaches that receiver in every viewer.
		/// </summary>
		private void HandlePolygonDrawingCompleted(object sender, EventArgs e)
		{
			MouseMode = IxvaBex.NWN2.Views.MouseMode.SelectObjects;
		}

		/// <summary>
		/// Clears the scene selection directly; the interface follows through the selection-changed
		/// event if the panel raises it.
		/// </summary>
		public void ClearSelection()
		{
			electronPanel1.NDWindow.Scene.Selection.Clear();
		}

		private void dropDownMenuItemConvert_Activate( object sender, EventArgs e )
		{
			dropDownMenuItemConvert.Show();
		}

		private void dropDownMenuItemConvert_BeforePopup( object sender, TD.SandBar.MenuPopupEventArgs e )
		{
			SetupConvertMenus();
		}

		/// <summary>
		/// Enables each conversion only when at least one selected instance can be converted in
		/// that direction. The scan stops once both are known to be possible. Both the toolbar
		/// drop-down and the context submenu are updated.
		/// </summary>
		private void SetupConvertMenus()
		{
			bool bCanConvertPlaceables = false;
			bool bCanConvertEOs = false;
			foreach (INWN2Instance cInstance in SelectedInstances)
			{
				if (cInstance is NWN2PlaceableInstance)
				{
					bCanConvertPlaceables = true;
				}
				if (cInstance is NWN2EnvironmentInstance)
				{
					bCanConvertEOs = true;
				}

				if (bCanConvertPlaceables && bCanConvertEOs)
				{
					break;
				}
			}

			menuButtonItemConvertPlaceableToEO.Enabled = bCanConvertPlaceables;
			menuButtonItemConvertEOToPlaceable.Enabled = bCanConvertEOs;

			menuItemConvertPlaceableToEO.Enabled = bCanConvertPlaceables;
			menuItemConvertEOToPlaceable.Enabled = bCanConvertEOs;
		}

		/// <summary>
		/// Replaces each selected placeable with an environment object that copies its appearance,
		/// pose, text and display flags.
		/// </summary>
		private void HandleConvertPlaceablesToEOs(object sender, EventArgs args)
		{
			bool bInventoryWarningGiven = false;
			bool bScriptWarningGiven = false;
			bool bUsableWarningGiven = false;
			// The warning scan stops at the first placeable that has inventory, a script or is
			// usable, so at most one of the three warnings is shown.
			foreach (object oInstance in SelectedInstances)
			{
				NWN2PlaceableInstance cInstance = oInstance as NWN2PlaceableInstance;
				if (cInstance != null)
				{
					if (cInstance.Inventory.Count > 0)
					{
						bInventoryWarningGiven = true;
						break;
					}
					if ( NWN2TemplateUtils.HasScript(cInstance) )
					{
						bScriptWarningGiven = true;
						break;
					}
					if (cInstance.Usable)
					{
						bUsableWarningGiven = true;
						break;
					}
				}
			}

			if (bInventoryWarningGiven)
			{
				// Each warning defaults to No; answering No cancels the whole conversion.
				if (MessageBox.Show(OEILocalization.RMManager.GetString(GetType(), "ES_NWN2AreaViewer_HandleConvertPlaceablesToEOs_MessageBox"), OEILocalization.RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
				{
					return;
				}
			}
			if (bScriptWarningGiven)
			{
				if (MessageBox.Show(OEILocalization.RMManager.GetString(GetType(), "ES_NWN2AreaViewer_HandleConvertPlaceablesToEOs_MessageBox1"), OEILocalization.RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
				{
					return;
				}
			}
			if (bUsableWarningGiven)
			{
				if (MessageBox.Show(OEILocalization.RMManager.GetString(GetType(), "ES_NWN2AreaViewer_HandleConvertPlaceablesToEOs_MessageBox4"), OEILocalization.RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
				{
					return;
				}
			}

			int iConversionCount = 0;
			using (OEIWaitCursor oWaitCursor = new OEIWaitCursor())
			{
				// The foreach reads SelectedInstances once into a new collection, so removing
				// instances from the area inside the loop does not disturb it.
				foreach (object oInstance in SelectedInstances)
				{
					NWN2PlaceableInstance cInstance = oInstance as NWN2PlaceableInstance;
					if (cInstance != null)
					{
						// Properties not copied below, such as the inventory and scripts the
						// warnings mention, are not carried over.
						NWN2EnvironmentInstance cNew = new NWN2EnvironmentInstance();
						cNew.Appearance.Row = cInstance.Appearance.Row;
						cNew.PositionNoSnap = cInstance.Position;
						cNew.Orientation = cInstance.Orientation;
						cNew.Tag = cInstance.Tag;
						cNew.LocalizedName = cInstance.LocalizedName.Clone() as OEIExoLocString;
						cNew.LocalizedDescription = cInstance.LocalizedDescription.Clone() as OEIExoLocString;
						cNew.Classification = cInstance.Classification;
						cNew.Scale = cInstance.Scale;
						cNew.Tint = cInstance.Tint;
						cNew.Stackable = cInstance.Stackable;
						cNew.HeightLock = cInstance.HeightLock;
						cNew.PositionLock = cInstance.PositionLock;
						cNew.UVScroll = cInstance.UVScroll;
						cNew.CastsShadow = cInstance.CastsShadow;
						cNew.ReceivesShadows = cInstance.ReceivesShadows;

						// Removal comes before adding the replacement.
						Area.RemoveInstance(cInstance);
						Area.AddInstance(cNew);

						iConversionCount++;
					}
				}
			}

			MessageBox.Show(string.Format(OEILocalization.RMManager.GetString(GetType(), "ES_NWN2AreaViewer_HandleConvertPlaceablesToEOs_MessageBox2"), iConversionCount), OEILocalization.RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// The reverse conversion: environment objects become placeables built from the same
		/// template. No warnings are shown because nothing on an environment object is dropped by
		/// the copy.
		/// </summary>
		private void HandleConvertEOsToPlaceables(object sender, EventArgs args)
		{
			int iConversionCount = 0;
			using (OEIWaitCursor oWaitCursor = new OEIWaitCursor())
			{
				foreach (object oInstance in SelectedInstances)
				{
					NWN2EnvironmentInstance cInstance = oInstance as NWN2EnvironmentInstance;
					if (cInstance != null)
					{
						NWN2PlaceableInstance cNew = new NWN2PlaceableInstance();
						cNew.Template = cInstance.Template;
						cNew.Appearance.Row = cInstance.Appearance.Row;
						cNew.PositionNoSnap = cInstance.Position;
						cNew.Orientation = cInstance.Orientation;
						cNew.Tag = cInstance.Tag;
						cNew.LocalizedName = cInstance.LocalizedName.Clone() as OEIExoLocString;
						cNew.LocalizedDescription = cInstance.LocalizedDescription.Clone() as OEIExoLocString;
						cNew.Classification = cInstance.Classification;
						cNew.Scale = cInstance.Scale;
						cNew.Tint = cInstance.Tint;
						// Converted placeables are marked static.
						cNew.Static = true;
						cNew.Stackable = cInstance.Stackable;
						cNew.HeightLock = cInstance.HeightLock;
						cNew.PositionLock = cInstance.PositionLock;
						cNew.UVScroll = cInstance.UVScroll;
						cNew.CastsShadow = cInstance.CastsShadow;
						cNew.ReceivesShadows = cInstance.ReceivesShadows;

						Area.RemoveInstance(cInstance);
						Area.AddInstance(cNew);

						iConversionCount++;
					}
				}
			}

			MessageBox.Show(string.Format(OEILocalization.RMManager.GetString(GetType(), "ES_NWN2AreaViewer_HandleConvertPlaceablesToEOs_MessageBox3"), iConversionCount), OEILocalization.RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Rebuilds the Process submenu each time the menu opens, with one item per processor
		/// plugin in plugin-host order. HandleRunProcessorPlugin relies on that order.
		/// </summary>
		private void contextMenu1_Popup( object sender, EventArgs e )
		{
			// Find all of the Processors in our plugin list
			menuItemProcess.MenuItems.Clear();

			if (SelectedInstances.Count == 0)
			{
				// A "filler" item keeps the submenu non-empty when nothing is selected or no
				// processor plugin exists.
				menuItemProcess.MenuItems.Add("filler");
				return;
			}

			bool bFoundAPlugin = false;
			foreach (INWN2Plugin iPlugin in IxvaBexMainForm.PluginHost.Plugins)
			{
				INWN2ProcessorPlugin ProcessorPlugin = iPlugin as INWN2ProcessorPlugin;

				if (ProcessorPlugin != null)
				{
					MenuItem item = new MenuItem(ProcessorPlugin.DisplayName, new EventHandler(HandleRunProcessorPlugin));
					menuItemProcess.MenuItems.Add(item);
					bFoundAPlugin = true;
				}
			}

			if (!bFoundAPlugin)
			{
				menuItemProcess.MenuItems.Add("filler");
			}

			// A new property window is offered only while fewer than 3 property grids are open.
			menuItemPropertiesNewWindow.Enabled = (IxvaBexMainForm.App.GetNumberOfOpenPropertyGrids() < 3);

			// Check/uncheck/disable properties if needed from the app
			menuItemProperties.Enabled = true;

			menuItemAppearanceWizard.Enabled = false;
			menuItemMakeBlueprint.Enabled = true;
			// The appearance wizard is enabled only for exactly one selected creature.
			if (SelectedInstances.Count == 1 &&
				SelectedInstances[0] is NWN2CreatureInstance)
			{
				menuItemAppearanceWizard.Enabled = true;
			}
		}

		/// <summary>
		/// Finds the plugin behind the clicked item, confirms with the processor dialog, then runs
		/// the plugin on each selected instance.
		/// </summary>
		private void HandleRunProcessorPlugin(object sender, EventArgs e)
		{
			// Spelunk for a pointer to the NWN2ProcessorPlugin which owns this menu item
			MenuItem SourceMenuItem = sender as MenuItem;

			// Match the index and the text
			int IndexCount = 0;
			INWN2ProcessorPlugin ProcessorPlugin = null;
			for (int i = 0; i < IxvaBexMainForm.PluginHost.Plugins.Count; ++i)
			{
				INWN2ProcessorPlugin CurrentPlugin = IxvaBexMainForm.PluginHost.Plugins[i] as INWN2ProcessorPlugin;
				if (CurrentPlugin != null)
				{
					// Processor plugins are counted in host order, and the item's menu index must
					// equal that count. With plugins A (processor), B (not), C (processor), C's
					// item has index 1; the loop gives A count 0, skips B, and matches C at count
					// 1. Matching the display name as well guards against a list that changed
					// since the menu was built.
					if (SourceMenuItem.Index == IndexCount &&
						SourceMenuItem.Text == CurrentPlugin.DisplayName)
					{
						ProcessorPlugin = CurrentPlugin;
						break;
					}
					++IndexCount;
				}
			}

			// Bale out if we can't find our plugin or the user rejects the run operation
			if (ProcessorPlugin == null)
			{
				return;
			}
			// Nothing runs unless the dialog returns OK.
			NWN2SimpleProcessorDialog cProc = new NWN2SimpleProcessorDialog();
			cProc.Plugin = ProcessorPlugin;
			if (cProc.ShowDialog() != DialogResult.OK)
			{
				return;
			}

			// Run the processor plugin
			using (OEIWaitCursor oWaitCursor = new OEIWaitCursor())
			{
				foreach (INWN2Instance cInst in SelectedInstances)
				{
					ProcessorPlugin.Process(cInst);
				}
			}
		}

		/// <summary>
		/// The tab title is each selected instance's name followed by a space, then the localized
		/// "Properties" text.
		/// </summary>
		private void menuItemPropertiesNewWindow_Click(object sender, EventArgs e)
		{
			StringBuilder sbTabName = new StringBuilder();
			foreach (INWN2Instance iInst in SelectedInstances)
			{
				sbTabName.Append(iInst.Name + " ");
			}
			sbTabName.Append(OEILocalization.RMManager.GetString(GetType(), "ES_NWN2StoreInventoryEditor_CreateDefaultTabs_Properties"));
			IxvaBexMainForm.App.CreateNewPropertyPanel(SelectedInstances.ToArray(), Area, true, sbTabName.ToString());
		}

		/// <summary>
		/// Adds a waypoint in front of each selected creature, named from its tag, and then selects
		/// the new waypoints. Non-creatures are skipped.
		/// </summary>
		private void menuItemCreateWaypoint_Click(object sender, EventArgs e)
		{
			ArrayList aryRenames = new ArrayList();

			// Go through the entire selection and create a waypoint for each one
			foreach (INWN2Instance iInst in SelectedInstances)
			{
				// Make sure it's a creature
				NWN2CreatureInstance cCreature = iInst as NWN2CreatureInstance;
				if (cCreature != null)
				{
					// Iterate through the actual module waypoints and figure out what our waypoint number should be
					int iWaypointNumber = 1;
					bool bNameFound = false;
					string sWaypointName = string.Empty;
					// Picks the first unused number, comparing case-insensitively against this
					// area's waypoints only. For tag "Guard" with WP_Guard_01 taken, the result is
					// WP_Guard_02. The "00" format pads 1 to "01"; 100 stays "100".
					while (!bNameFound)
					{
						string sTestName = "WP_" + cCreature.Tag + "_" + iWaypointNumber.ToString("00");
						bool bAlreadyUsed = false;

						foreach (NWN2WaypointInstance cWaypointInst in Area.Waypoints)
						{
							if (String.Compare(cWaypointInst.Tag, sTestName, true) == 0)
							{
								bAlreadyUsed = true;
								break;
							}
						}

						if (!bAlreadyUsed)
						{
							bNameFound = true;
							sWaypointName = sTestName;
						}
						else
						{
							++iWaypointNumber;
						}
					}

					// Create a new waypoint instance that's 1m in front of the creature, copying the orientation
					NWN2WaypointInstance inst = new NWN2WaypointInstance();
					inst.Tag = sWaypointName;
					// One unit along the creature's rotated +Y axis is added to its position, and
					// the waypoint takes the creature's orientation.
					inst.Position = (Vector3Ser)((Vector3)cCreature.Position + TransformCoordinate(new Vector3(0, 1, 0), RHMatrix.RotationQuaternion(cCreature.Orientation).ToDXMatrix()));
					inst.Orientation = cCreature.Orientation;
					Area.Waypoints.Add(inst);

					// The display object for the new waypoint is found by tag so it can be
					// selected afterwards; a waypoint without one is left unselected.
					NetDisplayObject cObject = NWN2NetDisplayManager.Instance.Objects.GetObjectByTag(inst);
					if (cObject != null)
					{
						aryRenames.Add(cObject);
					}
				}
			}

			// Clear our selection and select all the new waypoints if there are any to select
			electronPanel1.NDWindow.Scene.Selection.Clear();
			foreach (NetDisplayObject cObj in aryRenames)
			{
				electronPanel1.NDWindow.Scene.Selection.Add(cObj);
			}
		}

		/// <summary>
		/// Renames every selected waypoint to the set name with a two-digit counter, in selection
		/// order. With set name "Patrol", three waypoints become Patrol_01, Patrol_02 and
		/// Patrol_03. The menu does nothing unless every selected tag is a waypoint.
		/// </summary>
		private void menuItemCreateWaypointSet_Click(object sender, EventArgs e)
		{
			ArrayList aryNetDisplayObjects = electronPanel1.NDWindow.Scene.Selection.GetTags();
			if (!CommonUtils.IsCollectionOfType(aryNetDisplayObjects, typeof(NWN2WaypointInstance)))
			{
				return;
			}

			NWN2WaypointSetDialog cDialog = new NWN2WaypointSetDialog();
			if (cDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}

			int Count = 1;
			foreach (NWN2WaypointInstance cWp in aryNetDisplayObjects)
			{
				// The counter starts at 1.
				cWp.Tag = cDialog.SetName + "_" + Count.ToString("00");
				++Count;
			}
		}

		/// <summary>
		/// Launches the module starting at one selected waypoint, after checking that its tag can
		/// be used as a start point.
		/// </summary>
		private void menuItemRunModuleAtWaypoint_Click( object sender, EventArgs e )
		{
			// Make sure we only have 1 item selected and it's a waypoint
			if (SelectedInstances.Count != 1)
			{
				return;
			}

			NWN2WaypointInstance cInst = SelectedInstances[0] as NWN2WaypointInstance;
			if (cInst == null)
			{
				return;
			}

			// Make sure it doesn't have any invalid whitespace
			if (cInst.Tag.IndexOfAny(new char[] { ' ', '.', '\t', '\r', '\n' }) >= 0)
			{
				// Reached when the tag contains a space, period, tab, carriage return or line
				// feed.
				MessageBox.Show(String.Format(OEILocalization.RMManager.GetString(GetType(), "ES_NWN2AreaViewer_menuItemRunModuleAtWaypoint_Click_MessageBox"), cInst.Tag), OEILocalization.RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			
			// Check all tags in all areas and make sure it isn't going to conflict
			foreach (NWN2GameArea cArea in IxvaBexMainForm.App.Module.Areas.Values)
			{
				try
				{
					// Each area is demanded for the check and released in finally, so the early
					// return on a conflict still balances the load count.
					cArea.Demand();
					foreach (NWN2WaypointInstance cWaypoint in cArea.Waypoints)
					{
						// If it's pointing to us, don't bother doing an error check against ourselves
						if (cWaypoint == cInst)
						{
							continue;
						}

						// Check for a name match with another waypoint in any area
						if (String.Compare(cWaypoint.Tag, cInst.Tag, true) == 0)
						{
							MessageBox.Show(String.Format(OEILocalization.RMManager.GetString(GetType(), "ES_NWN2AreaViewer_menuItemRunModuleAtWaypoint_Click_MessageBox2"), cInst.Tag), OEILocalization.RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
							return;
						}
					}
				}
				finally
				{
					cArea.Release();
				}
			}

			// Check to see if they want to spawn in at the waypoint
			DialogResult eResult = MessageBox.Show(OEILocalization.RMManager.GetString(GetType(), "ES_NWN2AreaViewer_menuItemRunModuleAtWaypoint_Click_MessageBox3"), OEILocalization.RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
			if (eResult == DialogResult.No)
			{
				return;
			}
			QuickLaunchModuleDialog cDialog = new QuickLaunchModuleDialog();
			if (cDialog.ShowDialog() == DialogResult.Cancel)
			{
				return;
			}

			// The launch uses the waypoint tag with the options chosen in the quick-launch dialog.
			IxvaBexMainForm.App.RunModule(cInst.Tag, cDialog.DisableOnClientEnter, cDialog.AlwaysPaused, cDialog.StartInFreeCamera);
		}

		/// <summary>
		/// Clearing the collection raises its Cleared event, which removes the red spawn-point
		/// objects if this encounter is the one being drawn.
		/// </summary>
		private void menuItemClearSpawnPoints_Click(object sender, EventArgs e)
		{
			foreach (INWN2Instance iInst in SelectedInstances)
			{
				NWN2EncounterInstance cEncounter = iInst as NWN2EncounterInstance;
				if (cEncounter != null)
				{
					cEncounter.SpawnPoints.Clear();
				}
			}
		}

		/// <summary>
		/// Every top-level item is disabled first and then enabled item by item for the current
		/// selection. The menu opens at the panel's MouseX, with MouseY subtracted from the panel
		/// height; for a panel 600 high and MouseY 100, the Y is 500.
		/// </summary>
		private void HandleDisplayContextMenu( object sender, EventArgs e )
		{
			// Disable all menu options
			DisableAllContextMenus();

			// Re-enable pull-aside menus that are OK...
			menuItemProcess.Enabled = true;
			// Unlike the popup handler, this only requires a non-empty selection for a new
			// property window.
			menuItemPropertiesNewWindow.Enabled = (electronPanel1.NDWindow.Scene.Selection.Count >= 1) ? true : false;
			menuItemConvert.Enabled = true;
			SetupConvertMenus();

			// Enable context menus depending on the things we've got frobbed in the world
			if (electronPanel1.NDWindow.Scene.Selection.Count == 1)
			{
				// Check for a trigger
				if (electronPanel1.NDWindow.Scene.Selection[0] is NetDisplayPolygon)
				{
					menuItemRepaintTrigger.Enabled = true;
				}

				// Check for a groupable instance
				INWN2SituatedInstance cInst = electronPanel1.NDWindow.Scene.Selection[0].Tag as INWN2SituatedInstance;
				if (cInst != null &&
					cInst.Group != null)
				{
					menuItemDetach.Enabled = true;
				}
			}
			else if (electronPanel1.NDWindow.Scene.Selection.Count > 1)
			{
				// Check for all items to be groupable
				NWN2InstanceCollection cInsts = new NWN2InstanceCollection();
				foreach (NetDisplayObject n in electronPanel1.NDWindow.Scene.Selection)
				{
					if (n.Tag is INWN2Instance)
					{
						cInsts.Add(n.Tag as INWN2Instance);
					}
				}

				// With several objects selected, objects already in one group can be ungrouped or
				// exported; any other mix can be grouped.
				if (NWN2GroupManager.Instance.CheckIfAllInstancesAreInSameGroup(cInsts))
				{
					// Groups are already together...you can ungroup them
					menuItemUngroup.Enabled = true;
					menuItemExportGroup.Enabled = true;
				}
				else
				{
					// These guys don't belong to any group or belong to a set
					// of groups, so you can group them together
					menuItemGroup.Enabled = true;
				}
			}

			// Is it a waypoint?
			if (SelectedInstances.Count > 0 && SelectedInstances[0] is NWN2WaypointInstance)
			{
				menuItemRunModuleAtWaypoint.Enabled = true;
			}

			// Enable context menus that require NDOs
			ArrayList aryNDOs = electronPanel1.NDWindow.Scene.Selection.GetTags();
			// Each item needs every selected tag to be of its type: encounters for clearing spawn
			// points, creatures for making waypoints, waypoints for making a waypoint set.
			menuItemClearSpawnPoints.Enabled = CommonUtils.IsCollectionOfType(aryNDOs, typeof(NWN2EncounterInstance));
			menuItemCreateWaypoint.Enabled = CommonUtils.IsCollectionOfType(aryNDOs, typeof(NWN2CreatureInstance));
			menuItemCreateWaypointSet.Enabled = CommonUtils.IsCollectionOfType(aryNDOs, typeof(NWN2WaypointInstance));

			// Show the menu
			contextMenu1.Show((Control)this, new Point(electronPanel1.MousePanel.MouseX, electronPanel1.MousePanel.DisplayRectangle.Height - electronPanel1.MousePanel.MouseY));
		}

		/// <summary>
		/// Only top-level items are disabled; submenu items keep their own state.
		/// </summary>
		private void DisableAllContextMenus()
		{
			foreach (MenuItem cItem in contextMenu1.MenuItems)
			{
				cItem.Enabled = false;
			}
		}

		/// <summary>
		/// A spawn point added to the drawn encounter gets its own red display object.
		/// </summary>
		private void HandleEncounterSpawnPointInserted( OEICollectionWithEvents cList, int iIndex, object oValue )
		{
			NetDisplayObject cSpawnPointNDO = NWN2NetDisplayManager.Instance.CreateNDOForEncounterSpawnPoint(oValue as NWN2EncounterSpawnPoint, Area, 0, Color.Red);
			EncounterSpawnPointNDOs.Add(cSpawnPointNDO);
		}

		/// <summary>
		/// The display object is found by the spawn point it is tagged with, then removed from both
		/// the display and the viewer's list.
		/// </summary>
		private void HandleEncounterSpawnPointRemoved( OEICollectionWithEvents cList, int iIndex, object oValue )
		{
			NetDisplayObject cNDO = NWN2NetDisplayManager.Instance.Objects.GetObjectByTag(oValue);
			NWN2NetDisplayManager.Instance.RemoveObject(cNDO);
			EncounterSpawnPointNDOs.Remove(cNDO);
		}

		/// <summary>
		/// Drops every drawn spawn point at once.
		/// </summary>
		private void HandleEncounterSpawnPointsCleared( OEICollectionWithEvents cList )
		{
			NWN2NetDisplayManager.Instance.RemoveObjects(EncounterSpawnPointNDOs);
			EncounterSpawnPointNDOs.Clear();
		}

		/// <summary>
		/// Takes the new control scheme and mouse-wheel speed from the changed preferences object.
		/// </summary>
		private void HandlePreferencesChanged( object oSender, EventArgs eArgs )
		{
			IxvaBexGeneralPreferences cPrefs = (oSender as IxvaBexGeneralPreferences);
			m_eControlScheme = cPrefs.ControlScheme;

			NWN1InputCameraReceiver cReceiver = electronPanel1.CameraMovementReceiver as NWN1InputCameraReceiver;
			if (cReceiver != null)
			{
				cReceiver.MouseWheelSpeed = cPrefs.MouseWheelSpeed;
			}
		}

		private void menuItemRepaintTrigger_Click( object sender, EventArgs e )
		{
			if (electronPanel1.NDWindow.Scene.Selection.Count != 1 || !(electronPanel1.NDWindow.Scene.Selection[0] is NetDisplayPolygon))
			{
				return;
			}

			RepaintTrigger(electronPanel1.NDWindow.Scene.Selection[0] as NetDisplayPolygon);
		}

		/// <summary>
		/// Switching the mode first attaches the polygon receiver in each viewer; only then is it
		/// told which polygon to redraw.
		/// </summary>
		public void RepaintTrigger(NetDisplayPolygon cPolygon)
		{
			MouseMode = IxvaBex.NWN2.Views.MouseMode.PaintPolygon;
			m_cPaintPolygonInputReceiver.StartRedrawPolygon(cPolygon);
		}

		/// <summary>
		/// The group name dialog starts with a temporary name; grouping happens only when it raises
		/// GroupNameSet.
		/// </summary>
		private void menuItemGroup_Click( object sender, EventArgs e )
		{
			NWN2GroupName cGroupNamer = new NWN2GroupName(Area.Groups.GetTemporaryGroupName());
			cGroupNamer.GroupNameSet += MenuGroupHandler;
			cGroupNamer.ShowDialog();
		}

		/// <summary>
		/// Groups the instances behind the selection as it stands when the name is set.
		/// </summary>
		private void MenuGroupHandler(string sName)
		{
			NWN2InstanceCollection cInsts = new NWN2InstanceCollection();
			foreach (NetDisplayObject n in electronPanel1.NDWindow.Scene.Selection)
			{
				if (n.Tag is INWN2Instance)
				{
					cInsts.Add(n.Tag as INWN2Instance);
				}
			}
			NWN2GroupManager.Instance.GroupInstances(cInsts, sName);
		}

		/// <summary>
		/// Ungroups every instance behind the current selection.
		/// </summary>
		private void menuItemUngroup_Click( object sender, EventArgs e )
		{
			NWN2InstanceCollection cInsts = new NWN2InstanceCollection();
			foreach (NetDisplayObject n in electronPanel1.NDWindow.Scene.Selection)
			{
				if (n.Tag is INWN2Instance)
				{
					cInsts.Add(n.Tag as INWN2Instance);
				}
			}

			NWN2GroupManager.Instance.UngroupInstances(cInsts);
		}

		/// <summary>
		/// Removes the one selected instance from its group, if it has one.
		/// </summary>
		private void menuItemDetach_Click( object sender, EventArgs e )
		{
			if (electronPanel1.NDWindow.Scene.Selection.Count == 1)
			{
				INWN2Instance cInst = electronPanel1.NDWindow.Scene.Selection[0].Tag as INWN2Instance;
				if (cInst != null)
				{
					INWN2Group cGroup = NWN2GroupManager.Instance.GetGroupThatContainsInstance(cInst);
					if (cGroup != null)
					{
						cGroup.RemoveObjectFromGroup(cInst);
					}
				}
			}
		}

		/// <summary>
		/// Exports the group of the first selected object, which the menu logic requires to be
		/// shared by the whole selection.
		/// </summary>
		private void menuItemExportGroup_Click( object sender, EventArgs e )
		{
			if (electronPanel1.NDWindow.Scene.Selection.Count > 1)
			{
				NWN2GroupManager.Instance.ExportGroup((electronPanel1.NDWindow.Scene.Selection[0].Tag as INWN2SituatedInstance).Group);
			}
		}

		/// <summary>
		/// Toggles the arrow, keeps the button's check mark in step, and creates or removes the
		/// model.
		/// </summary>
		private void buttonItemShowNorth_Activate( object sender, EventArgs e )
		{
			m_bShowNorthDirection = !m_bShowNorthDirection;
			buttonItemShowNorth.Checked = m_bShowNorthDirection;

			UpdateNorthDirectionModel();
		}

		private void buttonItemRotateLeft_Activate( object sender, EventArgs e )
		{
			// Rotates by minus 45 degrees (pi/4) about world Z; the right button uses plus 45
			// degrees.
			rotateSelectedObjectsYaw((float)Math.PI / -4, false);
		}

		private void buttonItemRotateRight_Activate( object sender, EventArgs e )
		{
			rotateSelectedObjectsYaw((float)Math.PI / 4, false);
		}

		/// <summary>
		/// Yaw turns about Z, pitch about X and roll about Y; each goes through
		/// rotateSelectedObjects.
		/// </summary>
		public void rotateSelectedObjectsYaw(float fYaw, bool bInObjectSpace)
		{
			Vector3 vAxis = new Vector3(0, 0, 1);
			rotateSelectedObjects(vAxis, fYaw, bInObjectSpace);
		}

		public void rotateSelectedObjectsPitch(float fPitch, bool bInObjectSpace)
		{
			Vector3 vAxis = new Vector3(1, 0, 0);
			rotateSelectedObjects(vAxis, fPitch, bInObjectSpace);
		}

		public void rotateSelectedObjectsRoll(float fRoll, bool bInObjectSpace)
		{
			Vector3 vAxis = new Vector3(0, 1, 0);
			rotateSelectedObjects(vAxis, fRoll, bInObjectSpace);
		}

		/// <summary>
		/// Rotates the selection about an axis and reports the change through the panel's transform
		/// event, so instances and undo follow. BeginMoveStep leaves a step open, and the next
		/// mouse press, release, key-up or leaving the panel closes it, so keyboard rotations in
		/// between form one undo step.
		/// </summary>
		public void rotateSelectedObjects(Vector3 vAxis, float fAngle, bool bInObjectSpace)
		{
			BeginMoveStep();

			if (bInObjectSpace && electronPanel1.NDWindow.Scene.Selection.Count > 0)
			{
				// In object space, the axis is taken from the first selected object's orientation.
				vAxis = electronPanel1.NDWindow.Scene.Selection[0].Orientation.TransformCoordinate(vAxis);
			}
			// Only an exact world-Z axis counts as yaw. Any other axis turns static cameras only,
			// and other objects are skipped.
			bool bIsZ = vAxis.Equals(new Vector3(0, 0, 1));

			RHQuaternion quat = RHQuaternion.RotationAxis(vAxis, fAngle);

			foreach (NetDisplayObject obj in electronPanel1.NDWindow.Scene.Selection)
			{
				if (!bIsZ && !(obj.Tag is NWN2StaticCameraInstance)) //only rotate cameras around anything but Z
				{
					continue;
				}

				// Several objects turn about the group rotation point; a single object turns about
				// its own position, so its position is unchanged and only its orientation turns.
				Vector3 rotationPoint = NetDisplayManager.Instance.GetGroupRotationPoint(obj);
				if (electronPanel1.NDWindow.Scene.Selection.Count == 1)
				{
					rotationPoint = obj.Position;
				}

				// The offset from the rotation point is rotated and added back, so objects orbit
				// the point.
				Vector3 relativePos = (obj.Position - rotationPoint);
				relativePos = quat.TransformCoordinate(relativePos);
				obj.Position = rotationPoint + relativePos;
				// The rotation is applied after the object's current orientation.
				obj.Orientation = RHQuaternion.Multiply(obj.Orientation, quat);
			}

			// Raising the event runs HandleObjectTransformChanged, which writes the new poses into
			// the instances.
			if (electronPanel1.ObjectTransformChanged != null)
			{
				electronPanel1.ObjectTransformChanged(electronPanel1.NDWindow.Scene.Selection);
			}
		}

		/// <summary>
		/// Sets every selected object to the identity orientation and reports the change; unlike
		/// the rotate methods, it opens no move step itself.
		/// </summary>
		public void resetRotationSelectedObjects()
		{
			RHQuaternion quat = RHQuaternion.Identity;

			foreach (NetDisplayObject obj in electronPanel1.NDWindow.Scene.Selection)
			{
				obj.Orientation = quat;
			}

			if (electronPanel1.ObjectTransformChanged != null)
			{
				electronPanel1.ObjectTransformChanged(electronPanel1.NDWindow.Scene.Selection);
			}
		}

		/// <summary>
		/// Yaw is kept and pitch and roll are set to zero on each selected object.
		/// </summary>
		public void resetPitchAndYawSelectedObjects()
		{
			RHQuaternion quat = RHQuaternion.Identity;

			foreach (NetDisplayObject obj in electronPanel1.NDWindow.Scene.Selection)
			{
				float Yaw = 0.0f;
				float Pitch = 0.0f;
				float Roll = 0.0f;

				// The angles are read from the current orientation; only the yaw is rebuilt into
				// the identity quaternion.
				obj.Orientation.GetYawPitchRoll(out Yaw, out Pitch, out Roll);
				RHQuaternion qReset = quat;
				qReset.RotateYawPitchRoll(Yaw, 0.0f, 0.0f);
				obj.Orientation = qReset;
			}

			if (electronPanel1.ObjectTransformChanged != null)
			{
				electronPanel1.ObjectTransformChanged(electronPanel1.NDWindow.Scene.Selection);
			}
		}

		/// <summary>
		/// Static cameras take the viewport camera's pose; other selected objects are left as they
		/// are.
		/// </summary>
		public void setObjectsToViewMatrix()
		{
			foreach (NetDisplayObject obj in electronPanel1.NDWindow.Scene.Selection)
			{
				if (obj.Tag is NWN2StaticCameraInstance) //Only set cameras to the view matrix
				{
					obj.Orientation = electronPanel1.CameraOrientation;
					obj.Position = electronPanel1.CameraPosition;
				}
			}

			if (electronPanel1.ObjectTransformChanged != null)
			{
				electronPanel1.ObjectTransformChanged(electronPanel1.NDWindow.Scene.Selection);
			}
		}

		/// <summary>
		/// Moves the selection by cTranslation. The start marker moves on the ground plane. Objects
		/// sharing an instance's tag move together. Height-locked instances ignore Z.
		/// </summary>
		public void translateSelectedObjects(Vector3 cTranslation, bool bMakeObjectRelative)
		{
			BeginMoveStep();
			NWN2InstanceCollection cSelection = SelectedInstances;

			NetDisplayObjectCollection cNormalSelection = new NetDisplayObjectCollection();
			NetDisplayObjectCollection cHeightLockedSelection = new NetDisplayObjectCollection();
			foreach (NetDisplayObject cObject in SelectedNDOs)
			{
				INWN2SituatedInstance cInst = cObject.Tag as INWN2SituatedInstance;

				// Start locations can be moved...we're not going to support any other
				// special internal NDOs yet
				if (cObject == StartLocation)
				{
					// The marker's Z component is dropped.
					Vector3 vNew = cTranslation;
					vNew.Z = 0;
					NWN2NetDisplayManager.Instance.MoveObjects(new NetDisplayObjectCollection(new object[] { cObject }), ChangeType.Relative, false, vNew);
				}
				else
				{
					// Every scene object with the same tag is gathered, so an instance drawn by
					// several objects moves as one.
					NetDisplayObjectCollection cResult = electronPanel1.NDWindow.Scene.Objects.GetObjectsByTag(cObject.Tag);
					if (cInst != null && cInst.HeightLock)
					{
						cHeightLockedSelection.MergeCollection(cResult);
					}
					else
					{
						cNormalSelection.MergeCollection(cResult);
					}
				}
			}

			// For an object-relative move, the offset is turned by the first normal object's
			// orientation.
			if (bMakeObjectRelative && cNormalSelection.Count > 0)
			{
				cTranslation = cNormalSelection[0].Orientation.TransformCoordinate(cTranslation);
			}
			NetDisplayManager.Instance.MoveObjects(cNormalSelection, ChangeType.Relative, false, cTranslation);
			// Zeroed only after the normal move. A translation of (1, 2, 3) moves normal objects
			// by (1, 2, 3) and height-locked ones by (1, 2, 0).
			cTranslation.Z = 0;
			NetDisplayManager.Instance.MoveObjects(cHeightLockedSelection, ChangeType.Relative, false, cTranslation);

			if (electronPanel1.ObjectTransformChanged != null)
			{
				electronPanel1.ObjectTransformChanged(electronPanel1.NDWindow.Scene.Selection);
			}
		}

		private float roundDiff(float amount)
		{
			float amtMod = amount % (float)(Math.PI / 4);
			if (amtMod > .001f)
			{
				if (amtMod > (float)(Math.PI / 8))
				{
					return amtMod;
				}
				else
				{
					return -1 * amtMod;
				}
			}
			return 0;
		}

		/// <summary>
		/// Brings up the app's default property grid.
		/// </summary>
		private void menuItemProperties_Click(object sender, EventArgs e)
		{
			IxvaBexMainForm.App.DefaultPropertyGrid.ShowPropertyGrid();
		}

		private void menuItemAppearanceWizard_Click(object sender, EventArgs e)
		{
			if (SelectedInstances.Count != 1)
			{
				return;
			}

			NWN2CreatureInstance cCreature = SelectedInstances[0] as NWN2CreatureInstance;
			if (cCreature == null)
			{
				return;
			}

			// The appearance update is bracketed around the modal wizard, so the creature takes
			// its changes together after the dialog closes.
			cCreature.BeginAppearanceUpdate();

			NWN2AppearanceWizard cWizard = new NWN2AppearanceWizard(cCreature);
			cWizard.ShowDialog(IxvaBexMainForm.App);

			cCreature.EndAppearanceUpdate();
		}

		/// <summary>
		/// Static and shared by all viewers; BakeTerrain adds to it under a lock.
		/// </summary>
		internal static readonly List<string> BrokenBakes = new List<string>();

		// Number of attempts at baking the terrain before giving up.
		private const int BakeTries = 3;

		/// <summary>
		/// Makes a global blueprint of each selected instance in the module's repository.
		/// </summary>
		private void menuItemMakeBlueprint_Click(object sender, EventArgs e)
		{
			NWN2GameModule cModule = Area.Module as NWN2GameModule;

			foreach (INWN2Instance instance in SelectedInstances)
			{
				NWN2GlobalBlueprintManager.CreateBlueprintOfInstance(instance, cModule, cModule.Repository, true);
			}
		}
	}
}
