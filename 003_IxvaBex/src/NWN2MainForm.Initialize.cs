/*
 * Startup sequence for the main editor form, plus the helpers it uses to build and check the
 * docked tool windows and to watch property edits. Initialize runs every subsystem in a fixed
 * order under a wait cursor and updates the splash-screen status text as it goes. Later steps
 * depend on earlier ones: CreateDefaultWindows creates the docking manager and panels that
 * preferences, the campaign handlers and the terrain and tile views use afterwards. Property-grid
 * edits to placeables and positional sounds pass through DefaultPropertyGrid_ValueChanged, which
 * can put a value back after a confirmation or error box. EnsureAllWindowsOnScreen and
 * EnsureControlIsOnScreen share one rule: a window counts as visible if it fits inside a screen's
 * working area or more than half of its area overlaps one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

using ManagedResourceInterface;

using DaltaVex.UI;
using DaltaVex.UI.Input;
using DaltaVex.Utils;
using DaltaVex.IO;
using DaltaVex.IO.TwoDA;
using DaltaVex.IO.TalkTable;
using DaltaVex.NetDisplay;

using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Campaign;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.IO;
using IxvaBex.NWN2.NetDisplay;
using IxvaBex.NWN2.Rules;
using IxvaBex.NWN2.UI;
using IxvaBex.NWN2.Views;

namespace IxvaBex
{
	public partial class IxvaBexMainForm : Form
	{
		/// <summary>
		/// Brings the whole editor up in dependency order. Anything that reads a field assigned
		/// here (docking manager, panels, Module, compiler) must run after the step that assigns
		/// it.
		/// </summary>
		public void Initialize()
		{
			DateTime startDate = DateTime.Now;
			// Below 32 bits per pixel the editor refuses to start. It closes the splash screen
			// first so the error box is not hidden behind it, then ends the process.
			if (Screen.PrimaryScreen.BitsPerPixel < 32)
			{
				NWN2SplashScreenForm.Instance.SafeClose();
				MessageBox.Show(OEILocalization.RMManager.GetString(this.GetType(), "ES_MustRunInAtLeast32BitColor"), OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				Process.GetCurrentProcess().Kill();
				Application.Exit();
				return;
			}

			CommonUtils.InvokeControl = this;

			// The wait cursor lasts only for this block. The menu check states and the toolbar
			// layout at the end are applied after it has been restored.
			using (new OEIWaitCursor())
			{
				// Set up the megablock allocator and add memory pressure
				ManagedResourceInterfaceManager.SetUseMegaBlockAllocator();
				// The allocator size is 256 × 1024 × 1024.
				ManagedResourceInterfaceManager.SetMegaBlockAllocatorSize(268435456);
				// Reports 536,870,912 bytes of extra unmanaged memory to the garbage collector,
				// which makes it collect more readily while that memory is in use.
				GC.AddMemoryPressure(1024L * 1024L * 512L);

				// Each LoadStatusText assignment in this method replaces the splash message with a
				// localized string, so the splash shows which stage startup has reached.
				NWN2SplashScreenForm.Instance.LoadStatusText = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_Initialize_NWN2SplashScreenForm_Instance_LoadStatusText");

				// Create the main resource manager first
				new NWN2ResourceManager(); 

				// This loads all the base resources and all of the shadow manager resources
				DaltaVex.IO.ResourceManager.Instance.LoadStandardResources();

				// Don't change this to a "using" because we need it to live for the entire session
				pOpenResxDlg = new NWN2OpenResourceDialog();

	

				NWN2SplashScreenForm.Instance.LoadStatusText = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_Initialize_NWN2SplashScreenForm_Instance_LoadStatusText11");

				// Initialize rules Singleton
				NWN2RulesMgr.Initialize();

                NWN2SplashScreenForm.Instance.LoadStatusText = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_Initialize_NWN2SplashScreenForm_Instance_LoadStatusText21");
				
				// Set this before calling TalkTable constructor
				TalkTable.Instance.TalkTableDirectory = DaltaVex.IO.ResourceManager.Instance.BaseDirectory;
                TalkTable.Instance.Open( BWLanguages.CurrentLanguage );

                NWN2SplashScreenForm.Instance.LoadStatusText = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_Initialize_NWN2SplashScreenForm_Instance_LoadStatusText31");

				// The DirectInputWrapper loads its own dlls and needs to know where they are
				DirectInputWrapper.Instance.Initialize( this );
				Direct3DWrapper.Instance.Initialize( this );

				// Associate resource preview types with a resource entry
				ResourceEntryUITypeEditor.ResourceTypeToEditorMapping.Add(ObleLorTypes.GetResourceType("NSS"), typeof(NWN2ScriptPreviewer));
				ResourceEntryUITypeEditor.ResourceTypeToEditorMapping.Add(ObleLorTypes.GetResourceType("WAV"), typeof(NWN2SoundPreviewer));
				ResourceEntryUITypeEditor.ResourceTypeToEditorMapping.Add(ObleLorTypes.GetResourceType("SSF"), typeof(NWN2SoundSetPreviewer));

                // These two mappings are keyed by 2DA column type names that end in "~strref", not
                // by resource types.
                TwoDAUITypeEditor.TwoDATypeToEditorMapping.Add("soundset~strref", typeof(SoundSetPreviewer));
                TwoDAUITypeEditor.TwoDATypeToEditorMapping.Add("loadscreens~strref", typeof(LoadScreenPreviewer)); 

				// Need to drag the image previewer into our namespace here because actually dragging the image previewer in the ResourceEntryEditor
				// doesn't function as expected (it uses a measly 40 x 40 for the thumbnail size)
				ResourceEntryUITypeEditor.ResourceTypeToEditorMapping.Add(ObleLorTypes.GetResourceType("TGA"), typeof(ImagePreviewer));
				ResourceEntryUITypeEditor.ResourceTypeToEditorMapping.Add(ObleLorTypes.GetResourceType("DDS"), typeof(ImagePreviewer));
				ResourceEntryUITypeEditor.ResourceTypeToEditorMapping.Add(ObleLorTypes.GetResourceType("BMP"), typeof(ImagePreviewer));

				// Set up mapping for open delegates
				ResourceEntryUITypeEditor.ResourceTypeToOpenDelegateMapping.Add(ObleLorTypes.GetResourceType("DLG"), new ResourceEntryUITypeEditor.OpenResourceDelegate(HandleOpenResourceFromResourceEntryTypeEditor));
				// DLG, ARE and NSS entries all open through the same handler. NSS also has a
				// previewer mapped above, so script entries get both a preview and an open action.
				ResourceEntryUITypeEditor.ResourceTypeToOpenDelegateMapping.Add(ObleLorTypes.GetResourceType("ARE"), new ResourceEntryUITypeEditor.OpenResourceDelegate(HandleOpenResourceFromResourceEntryTypeEditor));
				ResourceEntryUITypeEditor.ResourceTypeToOpenDelegateMapping.Add(ObleLorTypes.GetResourceType("NSS"), new ResourceEntryUITypeEditor.OpenResourceDelegate(HandleOpenResourceFromResourceEntryTypeEditor));

                NWN2SplashScreenForm.Instance.LoadStatusText = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_Initialize_NWN2SplashScreenForm_Instance_LoadStatusText41");

				// A couple of initialization things we need to do that aren't Dockables
				CreateDefaultWindows();
				// The new manager is not stored here. Every later use goes through
				// NWN2NetDisplayManager.Instance.
				new NWN2NetDisplayManager();

				NWN1InputSelectionReceiver.DragSelectionSettingChanged += new System.EventHandler(this.HandleDragSelectionSettingChanged);
				// The toolbar button starts out matching the saved drag-select preference. The
				// handler subscribed just above keeps it in step when the setting changes later.
				buttonDragSelection.Checked = IxvaBexPreferences.Instance.General.DragSelectEnabled;

				NWN1InputSelectionReceiver.SelectionScaleChanged += new System.EventHandler(this.HandleSelectionScaleChanged);

				NWN2SplashScreenForm.Instance.LoadStatusText = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_Initialize_NWN2SplashScreenForm_Instance_LoadStatusText1");
				// Preferences are given m_cDockingManager, which exists only because
				// CreateDefaultWindows has already run. Moving this call above that one would pass
				// an unassigned field.
				IxvaBexPreferences.Instance.Startup( m_cDockingManager );

				m_cDockingManager.Style = Crownwood.DotNetMagic.Common.VisualStyle.Office2003;

				// Runs after preferences have received the docking manager, so it checks the
				// windows as they stand after that step.
				EnsureAllWindowsOnScreen();

				NWN2SplashScreenForm.Instance.LoadStatusText = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_Initialize_NWN2SplashScreenForm_Instance_LoadStatusText2");
				// Initialize our plugin host
				ms_pPluginHost.RootMenu = menuPlugins;
				// The plugin menu root is assigned before StartupPlugins so that plugins starting
				// up have a menu to attach to. Full plugin loading happens later, at the end of
				// this block.
				ms_pPluginHost.StartupPlugins();

				NWN2SplashScreenForm.Instance.LoadStatusText = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_Initialize_NWN2SplashScreenForm_Instance_LoadStatusText3");
				//load campaign data early so files in the campaign get precedence
				new NWN2CampaignManager(); //initialize the instance with campaignmanager instead of simple campaign manager

				//associate campaign manager events with the treeview classes that require updating when it changes.
				m_cBlueprintView.AddCampaignHandlers();

				//Our blueprint view is the one that we'll use to know what blueprintmanager to display.
				m_cBlueprintView.SelectionChanged += new EventHandler<BlueprintSelectionChangedEventArgs>( HandleBlueprintSelectionChanged );

				// The active-campaign handler is attached only after the campaign manager and the
				// blueprint view's campaign handlers are in place.
				NWN2CampaignManager.Instance.ActiveCampaignChanged += new ActiveCampaignChangedHandler( HandleActiveCampaignChanged );

				// Reset the log file
				TORMERENExceptionLogger.Instance.ResetLogFile();

				NWN2SplashScreenForm.Instance.LoadStatusText = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_Initialize_NWN2SplashScreenForm_Instance_LoadStatusText4");

				// Code editor settings
				DaltaVex.CodeEditor.CodeEditor.SettingsDirectory = "IxvaBex";
				DaltaVex.CodeEditor.CodeEditor.GlobalSettingsFile = "SyntaxGlobalSettings.xml";
				DaltaVex.CodeEditor.CodeEditor.SyntaxSettingsFile = "SyntaxNWScript.xml";

				// Initialize code editor assemblies (whether it be the internal or external NWScript editor)
				#pragma warning disable 168

				DaltaVex.CodeEditor.CodeEditor pCodeEditor = new DaltaVex.CodeEditor.CodeEditor();

				#pragma warning restore 168

				NWN2SplashScreenForm.Instance.LoadStatusText = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_Initialize_NWN2SplashScreenForm_Instance_LoadStatusText5");

				// Intialize the singleton for our master set of blueprints - this ensures file change events for GIT and ARE blueprints are captured, even if the
				// corresponding instance is closed
				NWN2GlobalBlueprintManager.Instance.Initialize();

				//Add custom content managers for the form--changes system directories
				loadContentManager();

				// Our singleton handles the active game module change event--so we need to setup a hander here to handle it
				ModuleChanged += new ModuleChangedEventHandler( HandleModuleChanged );

				#pragma warning disable 168

				// Clean up temp directories that might not have been cleaned up from our last session
				IxvaBex.NWN2.IO.TempFolders.RemoveLeftovers(ModulesDirectory);

				// A fresh, empty game module becomes the current Module. Its area, conversation
				// and script removal events and its campaign-ID handling are wired straight away,
				// before any view can use it.
				Module = new IxvaBex.NWN2.Data.NWN2GameModule();
				SetupHandlersForGameResourceContainer(Module);
				SetupModuleCampaignIDHandler(Module);

				// The tabbed document area reports page switches, close requests and context-menu
				// requests to this form.
				tabbedViewers.PageChanged += new Crownwood.DotNetMagic.Controls.TabbedGroups.PageChangeHandler( tabbedViewers_PageChanged );
				tabbedViewers.PageCloseRequest += new Crownwood.DotNetMagic.Controls.TabbedGroups.PageCloseRequestHandler( tabbedViewers_PageCloseRequest );
				tabbedViewers.PageContextMenu += new Crownwood.DotNetMagic.Controls.TabbedGroups.PageContextMenuHandler( tabbedViewers_OnContextMenuShowing );

				NWN2AreaViewer.MouseModeChanged += new EventHandler( HandleMouseModeChanged );
				DefaultPropertyGrid.ValueChanged += new NWN2PropertyGrid.NWN2PropertyValueChangedHandler( DefaultPropertyGrid_ValueChanged );
				ms_pCompiler = new ManagedNWScript.ManagedScriptCompiler();
				// Tag properties edited through OEITagUITypeEditor use NWN2TagEditControl as their
				// editing control.
				OEITagUITypeEditor.ControlType = typeof( NWN2TagEditControl );

				IxvaBexScriptPreferences.ScriptViewerPreferencesChanged += new EventHandler( HandleScriptViewerPreferencesChanged );
				// Runs after ms_pCompiler has been created on the lines above.
				SetupScriptCompilerPreferences();

				NWN2SplashScreenForm.Instance.LoadStatusText = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_Initialize_NWN2SplashScreenForm_Instance_LoadStatusText51");

				// The hello-ack handler is attached before the display manager is initialized and
				// the rendering application is started. This means the handler is already
				// registered by the time that application can reply.
				NWN2NetDisplayManager.Instance.HelloAckMessageReceived += new NetDisplayMessageHandler( HandleNetDisplayHelloAck );
				NWN2NetDisplayManager.Instance.Initialize();
				NWN2NetDisplayManager.Instance.StartRenderingApplication();

				// The terrain editor and tile view were created in CreateDefaultWindows. They are
				// initialized only now, after the net display has been started.
				m_cTerrainEditor.Initialize();
				m_cTileView.Initialize();

				#pragma warning restore 168
				// For auto saving - preferences
				ms_cLastDateTime = DateTime.Now;
				// All three auto-save timestamps start at the same moment, so the first auto-save
				// interval is measured from the end of startup.
				ms_cCurrentDateTime = ms_cLastDateTime;
				ms_cLastAutoSaveTime = ms_cCurrentDateTime;

				// Setup a tie for our tick timer - to the idle handler
				ms_cTickTimer.Interval = 1;
				ms_cTickTimer.Tick += new EventHandler( HandleIdleTick );
				ms_cTickTimer.Enabled = true;
				// Collect now since we may have come from selecting "Open area" from Load Module or our splash screeny - which could have a lot of garbage
				GC.Collect( GC.MaxGeneration, GCCollectionMode.Forced );

				// Update default preview window setting after load from preferences.
				m_cPropertyGrid.ShowPreview = IxvaBexPreferences.Instance.PropertyGrid.DefaultPreviewWindow;

				#pragma warning disable 168

				// Plugin preferences are loaded before LoadPlugins, so they are already available
				// when the plugins load.
				IxvaBexPreferences.Instance.LoadPluginPreferences();

				NWN2SplashScreenForm.Instance.LoadStatusText = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_Initialize_NWN2SplashScreenForm_Instance_LoadStatusText2");
				ms_pPluginHost.LoadPlugins();

				IxvaBexPreferences.Instance.LoadVersionControlPreferences();

				IxvaBexGeneralPreferences.GeneralPreferencesChanged += new EventHandler( HandleGeneralPreferencesChanged );

				// The generator is seeded from the hash of the startup time, so the closing splash
				// message changes from run to run.
				Random cRandom = new Random( ms_cCurrentDateTime.GetHashCode() );
				string strLastMessage = string.Empty;
				// Next(0, 7) returns 0 through 6. All seven values have a case, so strLastMessage
				// is always replaced by one of the seven localized strings.
				switch ( cRandom.Next( 0, 7 ) )
				{
					case 0: strLastMessage = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_Initialize_strLastMessage"); break;
					case 1: strLastMessage = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_Initialize_strLastMessage2"); break;
					case 2: strLastMessage = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_Initialize_strLastMessage3"); break;
					case 3: strLastMessage = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_Initialize_strLastMessage4"); break;
					case 4: strLastMessage = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_Initialize_strLastMessage5"); break;
					case 5: strLastMessage = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_Initialize_strLastMessage6"); break;
					case 6: strLastMessage = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_Initialize_strLastMessage7"); break;
				}
				NWN2SplashScreenForm.Instance.LoadStatusText = strLastMessage;
				#pragma warning restore 168
			}
			TimeSpan loadTime = (DateTime.Now - startDate);

			// The two filter menu items take their checked state from the net display manager's
			// current flags.
			menuFilterHookPoints.Checked = NWN2NetDisplayManager.Instance.ShowHookPoints;
			menuFilterLightSpheres.Checked = NWN2NetDisplayManager.Instance.ShowLightSpheres;

			// A saved toolbar layout is applied only when one is stored; otherwise the toolbars
			// are left as they are.
			if (IxvaBexPreferences.Instance.General.ToolbarLayout != "")
			{
				sandBarManager1.SetLayout(IxvaBexPreferences.Instance.General.ToolbarLayout);
			}

		}

		/// <summary>
		/// For every object changed by the default property grid, asks for confirmation when a
		/// placeable gets a combination of Static, Usable and HasInventory that may conflict. If
		/// the answer is No, the property is put back. Positional sounds whose entries are stereo
		/// are also reverted. Only false-to-true changes trigger a prompt.
		/// </summary>
		private void DefaultPropertyGrid_ValueChanged( object sender, NWN2PropertyValueChangedEventArgs args )
		{
			foreach ( object cChanged in args.ChangedObjects )
			{
				NWN2PlaceableInstance	pPlaceable = cChanged as NWN2PlaceableInstance;
				NWN2SoundBlueprint		pSound = cChanged as NWN2SoundBlueprint;
				// strText is declared inside the loop, so each changed object starts with no
				// message.
				string					strText = string.Empty;

				if ( pPlaceable != null )
				{
					if ( args.PropertyName == OEILocalization.RMManager.GetLocalizedPropertyName(typeof(NWN2PlaceableTemplate), "Static") )
					{
						// Turning Static on asks about inventory first. The Usable warning appears
						// only if the placeable has no inventory, so at most one question is shown
						// per change.
						if ( pPlaceable.HasInventory && (bool)args.OldValue == false && (bool)args.NewValue == true )
						{
							strText = string.Format( OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_Initialize_MessageBox"), pPlaceable.Name );
						}
						else if (pPlaceable.Usable && (bool)args.OldValue == false && (bool)args.NewValue == true )
						{
							strText = string.Format( OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_Initialize_MessageBox2"), pPlaceable.Name );
						}

						// No prompt is shown when neither condition held. Answering No writes the
						// old value back to Static, while Yes keeps the new one.
						if ( strText != string.Empty && MessageBox.Show(strText, OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.No )
						{
							pPlaceable.Static = (bool)args.OldValue;
						}
					}

					else if ( args.PropertyName == OEILocalization.RMManager.GetLocalizedPropertyName(typeof(NWN2PlaceableTemplate), "Usable") )
					{
						// The reverse case: turning Usable on while the placeable is already
						// Static.
						if ( pPlaceable.Static && (bool)args.OldValue == false && (bool)args.NewValue == true )
						{
							strText = string.Format( OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_Initialize_MessageBox3"), pPlaceable.Name );
							if ( MessageBox.Show(strText, OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.No )
							{
								pPlaceable.Usable = (bool)args.OldValue;
							}
						}
					}

					else if ( args.PropertyName == OEILocalization.RMManager.GetLocalizedPropertyName(typeof(NWN2PlaceableTemplate), "HasInventory") )
					{
						// Turning HasInventory on while the placeable is Static gets its own
						// confirmation and revert.
						if ( pPlaceable.Static && (bool)args.OldValue == false && (bool)args.NewValue == true )
						{
							strText = string.Format( OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_Initialize_MessageBox4"), pPlaceable.Name );
							if ( MessageBox.Show(strText, OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.No )
							{
								pPlaceable.HasInventory = (bool)args.OldValue;
							}
						}
					}
				}
				else if ( pSound != null )
				{
					// The property name is looked up on NWN2PlaceableTemplate even though the
					// object is a sound blueprint. The check runs only for positional sounds that
					// have a sound list.
					if ( args.PropertyName == OEILocalization.RMManager.GetLocalizedPropertyName(typeof(NWN2PlaceableTemplate), "Sounds") && pSound.Sounds != null && pSound.Positional == true)
					{
						foreach (NWN2SoundEntry currentSound in pSound.Sounds)
						{
							WAVHeader wavFileInfo = new WAVHeader();
							MP3Header mp3FileInfo = new MP3Header();

							bool isStereo = false;
	
							// An entry counts as stereo if either header reader succeeds and
							// reports a non-mono file. For example, a two-channel WAV makes
							// RetrieveWavHeaderInfo return true with isMono false, so isStereo
							// becomes true. A file that neither reader can parse is treated as
							// mono.
							if (wavFileInfo.RetrieveWavHeaderInfo(currentSound.Sound) && !wavFileInfo.isMono)
							{
								isStereo = true;
							}
							if (mp3FileInfo.ReadMP3Information(currentSound.Sound) && !mp3FileInfo.isMono)
							{
								isStereo = true;
							}
							if (isStereo)
							{
								strText = string.Format(OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_Sound_NotMono"), currentSound.Sound.FullName);
								MessageBox.Show(strText, OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
								// Stereo entries produce an error box, and the whole Sounds
								// collection is set back to the value it had before the edit.
								pSound.Sounds = (NWN2SoundEntryCollection )args.OldValue;
							}
						}
					}
				}
			}
			
		}

		/// <summary>
		/// Creates the docking manager and every default panel, then arranges them. The resulting
		/// layout has a left zone with the area list, area contents, conversations and scripts, and
		/// a right zone with properties, blueprints, tile view and terrain. The three output and
		/// search panels are docked at the bottom and start hidden.
		/// </summary>
		private void CreateDefaultWindows()
		{
			m_cDockingManager = new Crownwood.DotNetMagic.Docking.DockingManager( this, Crownwood.DotNetMagic.Common.VisualStyle.Office2003 );
			m_cDockingManager.StubsShowAll = true;
			// The tabbed document area fills the center, and the status bar stays outside the
			// docked windows.
			m_cDockingManager.InnerControl = tabbedViewers;
			m_cDockingManager.OuterControl = statusBarControl1;
			m_cDockingManager.ContextMenu += new Crownwood.DotNetMagic.Docking.DockingManager.ContextMenuHandler( this.HandleDockingManagerContextMenu );

			m_cAreaContents = new NWN2AreaContentsView();
			m_cBlueprintView = new NWN2BlueprintView();
			m_cVerifyOutput = new NWN2VerifyOutputControl();
			m_cTerrainEditor = new NWN2TerrainEditorForm();
			m_cTileView = new NWN2TileView();
            m_cConversationSearchResults = new NWN2ConversationSearchResultsControl();
            m_cScriptSearchResults = new NWN2ScriptSearchResultsControl();
			m_cModuleAreaList = new NWN2ModuleAreaList();

			// Add our area list (top of the content)
			Crownwood.DotNetMagic.Docking.Content	pListContent = m_cDockingManager.Contents.Add( m_cModuleAreaList, OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_CreateDefaultWindows_cAreaList") );
			// The area list, conversation list and script list use image indices 0, 1 and 2 of the
			// shared imageList.
			pListContent.FloatingSize = new System.Drawing.Size( 150, 200 );
			pListContent.ImageList = imageList;
			pListContent.ImageIndex = 0;

			m_cConversationTree = new NWN2ResourceTree( NWN2.Views.NWN2ResourceKind.Conversations );

			// Add our conversation view
			Crownwood.DotNetMagic.Docking.Content	pConversationContent = m_cDockingManager.Contents.Add( m_cConversationTree, OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_CreateDefaultWindows_cConversationList") );
			pConversationContent.FloatingSize = new System.Drawing.Size( 150, 200 );
			pConversationContent.ImageList = imageList;
			pConversationContent.ImageIndex = 1;

			m_cScriptTree = new NWN2ResourceTree( NWN2ResourceKind.Scripts );

			//script viewer content
			Crownwood.DotNetMagic.Docking.Content	pScriptContent = m_cDockingManager.Contents.Add(	m_cScriptTree, OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_CreateDefaultWindows_cScriptList") );
			pScriptContent.FloatingSize = new System.Drawing.Size( 150, 200	);
			pScriptContent.ImageList = imageList;
			pScriptContent.ImageIndex = 2;
			
			Crownwood.DotNetMagic.Docking.Content	pAreaContents =	m_cDockingManager.Contents.Add(		m_cAreaContents, OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_CreateDefaultWindows_cAreaContentsView") );
			Crownwood.DotNetMagic.Docking.Content	pBlueprintViewContent =	m_cDockingManager.Contents.Add(	m_cBlueprintView, OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_CreateDefaultWindows_cBlueprintsView") );

			Crownwood.DotNetMagic.Docking.Content	pTileViewContent = m_cDockingManager.Contents.Add( m_cTileView, OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_CreateDefaultWindows_cTileView") );

			m_cVerifyContent = m_cDockingManager.Contents.Add( m_cVerifyOutput,	OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_CreateDefaultWindows_m_cVerifyContent") );
			// The conversation and script search panels use the same localized title key.
			m_cConversationSearchContent = m_cDockingManager.Contents.Add( m_cConversationSearchResults, OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_CreateDefaultWindows_m_cSearchContent") );
			m_cScriptSearchContent = m_cDockingManager.Contents.Add( m_cScriptSearchResults, OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_CreateDefaultWindows_m_cSearchContent") );
			
			m_cPropertyGrid = new NWN2PropertyGrid();
			m_cPropertyGrid.PreviewStateChanged += new EventHandler( HandleMainPropertyGridPreviewStateChanged );
			m_cPropertyGrid.ValueChanged += new NWN2PropertyGrid.NWN2PropertyValueChangedHandler( HandlePropertyGridValueChanged );

			//add to dockingmanager
			m_cPropertiesView =  m_cDockingManager.Contents.Add(	m_cPropertyGrid, OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_CreateDefaultWindows_m_cPropertiesView") );
			m_cPropertiesView.FloatingSize = new System.Drawing.Size( 200, 300 );

			Crownwood.DotNetMagic.Docking.Content	pTerrainView =	m_cDockingManager.Contents.Add(		m_cTerrainEditor, OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_CreateDefaultWindows_cTerrainForm") );
			pTerrainView.FloatingSize = new System.Drawing.Size( 150, 250 );
			

			//no close buttons
			pListContent.CloseButton = false;
			pConversationContent.CloseButton = false;
			pScriptContent.CloseButton = false;
			pAreaContents.CloseButton = false;			
			pBlueprintViewContent.CloseButton = false;
			pTileViewContent.CloseButton = false;
			m_cPropertiesView.CloseButton = false;
			pTerrainView.CloseButton = false;

			//specific lefttop area
            m_cLeftDock = m_cDockingManager.AddContentWithState( pListContent, Crownwood.DotNetMagic.Docking.State.DockLeft );
			// The left and right zones are each set to 250 pixels wide.
			m_cLeftDock.ParentZone.Width = 250;

			//righttop blueprints view
            m_cRightDock = m_cDockingManager.AddContentWithState( pBlueprintViewContent, Crownwood.DotNetMagic.Docking.State.DockRight );
			m_cRightDock.ParentZone.Width = 250;
			m_cVerifyContent.FloatingSize = new System.Drawing.Size( 600, 150 );
			// Area contents goes into the left zone at position 1, below the area list.
			// Conversations and scripts join the area list's window as extra tabs.
			m_cDockingManager.AddContentToZone( pAreaContents, m_cLeftDock.ParentZone, 1 );
			m_cDockingManager.AddContentToWindowContent( pConversationContent, m_cLeftDock );						
			m_cDockingManager.AddContentToWindowContent( pScriptContent, m_cLeftDock );	
		
			//add to right-zone
			m_cDockingManager.AddContentToZone( m_cPropertiesView, m_cRightDock.ParentZone, 0 );
			m_cDockingManager.AddContentToWindowContent( pTileViewContent, m_cRightDock );
			m_cDockingManager.AddContentToWindowContent( pTerrainView, m_cRightDock );

			//specific leftbottom area 
             m_cDockingManager.AddContentWithState( m_cVerifyContent, Crownwood.DotNetMagic.Docking.State.DockBottom );
             m_cDockingManager.AddContentWithState( m_cConversationSearchContent, Crownwood.DotNetMagic.Docking.State.DockBottom );
             m_cDockingManager.AddContentWithState( m_cScriptSearchContent, Crownwood.DotNetMagic.Docking.State.DockBottom );

			//visibility
			m_cDockingManager.HideAllContents();
			m_cDockingManager.ShowAllContents();
			
			m_cDockingManager.HideContent( m_cVerifyContent );
			m_cDockingManager.HideContent( m_cConversationSearchContent );
			m_cDockingManager.HideContent( m_cScriptSearchContent );
		}

		/// <summary>
		/// Cancelling the event stops the docking manager's own context menu from ever opening.
		/// </summary>
		private void HandleDockingManagerContextMenu( System.Windows.Forms.ContextMenuStrip cms, System.ComponentModel.CancelEventArgs cea)
		{
			cea.Cancel = true;
		}

		/// <summary>
		/// Finds docked contents that are mostly off every screen and moves their floating host
		/// form to the top-left corner of the first screen's bounds. Contents without a parent
		/// window or form are left where they are.
		/// </summary>
		private void EnsureAllWindowsOnScreen()
		{
			// Check all of our windows to make sure they're on the screen
			List<Crownwood.DotNetMagic.Docking.Content> listContents = new List<Crownwood.DotNetMagic.Docking.Content>();
			// Contents are copied into a separate list first, and the checks below iterate that
			// list rather than the docking manager's collection.
			foreach (Crownwood.DotNetMagic.Docking.Content pContent in m_cDockingManager.Contents)
			{
				listContents.Add(pContent);
			}

			foreach (Crownwood.DotNetMagic.Docking.Content pContent in listContents)
			{
				bool bOnAScreen = false;

				foreach (Screen pScreen in Screen.AllScreens)
				{
					Rectangle rectTest = new Rectangle(pContent.DisplayLocation, pContent.DisplaySize);
					if (pScreen.WorkingArea.Contains(rectTest))
					{
						bOnAScreen = true;
						break;
					}
					else
					{
						Rectangle rectIntersection = pScreen.WorkingArea;
						rectIntersection.Intersect(new Rectangle(pContent.DisplayLocation, pContent.DisplaySize));
						// When the rectangles do not overlap, Intersect leaves an empty rectangle
						// with area 0. For example, a 200×300 window (area 60000) with a 100×300
						// overlap (30000) does not pass, because the overlap must be strictly more
						// than half.
						if (rectIntersection.Width * rectIntersection.Height > rectTest.Width * rectTest.Height * 0.5f)
						{
							bOnAScreen = true;
							break;
						}
					}
				}
				if (!bOnAScreen && pContent.ParentWindowContent != null && pContent.ParentWindowContent.ParentForm != null)
				{
					pContent.ParentWindowContent.ParentForm.Location = Screen.AllScreens[0].Bounds.Location;
				}
			}
		}
        /// <summary>
        /// Static version of the same visibility test for any control, using its Bounds. A null
        /// control returns at once. A control that fails on every screen is moved to the top-left
        /// of the first screen's bounds.
        /// </summary>
        public static void EnsureControlIsOnScreen(Control pControlToTest)
        {
            bool bOnAScreen = false;
			if ( pControlToTest == null )
			{
				return;
			}
				
			foreach ( Screen pScreen in Screen.AllScreens )
			{
				if ( pScreen.WorkingArea.Contains( pControlToTest.Bounds ) )
				{
					bOnAScreen = true;
					break;
				}
				else
				{
					Rectangle rectIntersection = pScreen.WorkingArea;
					rectIntersection.Intersect( pControlToTest.Bounds );
					if ( rectIntersection.Width * rectIntersection.Height > pControlToTest.Bounds.Width * pControlToTest.Bounds.Height * 0.5f )
					{
						bOnAScreen = true;
						break;
					}
				}
			}
			if ( !bOnAScreen )
			{
				pControlToTest.Location = Screen.AllScreens[0].Bounds.Location;
			}
        }

 
        /// <summary>
        /// Routes removal of areas, conversations and scripts from any resource container to the
        /// single HandleResourceRemoved handler. Calling this twice on the same container
        /// subscribes the handler twice, so it would then run twice per removal.
        /// </summary>
        public void SetupHandlersForGameResourceContainer( INWN2GameResourceContainer cContainer )
        {
            cContainer.Areas.Removed += HandleResourceRemoved;
            cContainer.Conversations.Removed += HandleResourceRemoved;
            cContainer.Scripts.Removed += HandleResourceRemoved;
        }
    }
}
