using System;
using System.Collections.Generic;
using System.IO;

using System.Text;
using System.Windows.Forms;

using DaltaVex.Actions;
using DaltaVex.IO;
using DaltaVex.UI;
using DaltaVex.Utils;
using IxvaBex.Data;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Campaign;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Groups;
using IxvaBex.NWN2.IO;
using IxvaBex.NWN2.NetDisplay;
using IxvaBex.NWN2.Views;
using IxvaBex.Plugins;
using TD.SandBar;

#if RELEASE_TO_PUBLIC
using System.Deployment.Application;
#endif

namespace IxvaBex
{
	/// <summary>
	/// The main form for the Neverwinter Nights 2 Toolset.
	/// </summary>
	public partial class IxvaBexMainForm : System.Windows.Forms.Form
	{
		// Helper method
		private bool CloseTabPage(Crownwood.DotNetMagic.Controls.TabPage cPage, bool bAttemptToSave)
		{
			IxvaBex.NWN2.Views.INWN2Viewer cViewer = cPage.Control as IxvaBex.NWN2.Views.INWN2Viewer;
			if (cViewer != null)
			{
				if (!VersionControlManager.OnResourceClosing(cViewer.ViewedResource))
				{
					return false; // The use aborted the operation by not willing to close it.
				}
			}

			IxvaBex.NWN2.Views.NWN2AreaViewer cAreaViewer = cPage.Control as IxvaBex.NWN2.Views.NWN2AreaViewer;

			using(new OEIWaitCursor())
			{
				if ( cAreaViewer != null )
				{
					cAreaViewer.SelectedNDOs.Clear();
					cAreaViewer.SelectedInstances.Clear();
				}

				m_cPropertyGrid.SelectedObjects = null;

				if (cViewer != null && cViewer.Close(bAttemptToSave))
				{
					if ( cViewer is NWN2AreaViewer)
					{
						m_cAreaContents.Area = null;
					}
					VersionControlManager.OnResourceClosed(cViewer.ViewedResource);

					ActionManager.Manager.RemoveContext(cViewer.UndoAssociatedObject);
					cPage.Control = null;

					cViewer.Dispose();
					GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
					return true;
				}
			}
			return false;
		}

		private void IxvaBexMainForm_Closed(object sender, EventArgs e)
		{
		}

		private static void Application_ApplicationExit(object sender, EventArgs e)
		{
			if (System.Threading.Thread.CurrentThread.ManagedThreadId == ms_iMainThreadId)
			{
				App.Module.CloseModule();

				if (ms_pCompiler != null)
				{
					ms_pCompiler.Dispose();
					ms_pCompiler = null;
				}

				NWN2NetDisplayManager.Instance.Shutdown();
				ms_pPluginHost.UnloadPlugins();

				DaltaVex.IO.TalkTable.TalkTable.Instance.Dispose();
				App.Module.Dispose(true);
				ms_pPluginHost.ShutdownPlugins();
				IxvaBex.ToolsetExit.EndProcess();
			}
		}

		/// <summary>
		/// Runs whenever its down Idling
		/// </summary>
		private static void Application_Idle(object sender, EventArgs e)
		{
			NWN2NetDisplayManager.Instance.Update();
			DirectInputWrapper.Instance.Update();

		}

		/// <summary>
		/// Callback method for autosaving the toolset
		/// </summary>
		private void HandleIdleTick(object sender, EventArgs e)
		{
			ms_cLastDateTime = ms_cCurrentDateTime;
			ms_cCurrentDateTime = DateTime.Now;

			if (IxvaBexPreferences.Instance.General.Autosave)
			{
				if (IsTimeToAutoSave() && ThreadedProgressDialog.RunningInstance == null)
				{
					try
					{
						Invoke(new AutosaveDelegate(AutoSave));
					}
					catch (Exception ex)
					{
						MessageBox.Show(OEILocalization.RMManager.GetString(GetType(), "ES_IxvaBex_HandleIdleTick_MessageBox") +
							ex.ToString(), OEILocalization.RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"));
					}
				}
			}
		}

		/// <summary>
		/// This is called when the module changes, so we can update all references to the module
		/// </summary>
		private void HandleModuleChanged(object oSender, ModuleChangedEventArgs e)
		{
			NWN2GlobalBlueprintManager.Instance.Module = Module; // every other module gets updated from this
			m_cBlueprintView.Module = Module;
            

			m_cModuleAreaList.GameResourceContainer = Module;
			m_cConversationTree.Module = Module;
			m_cScriptTree.Module = Module;
			m_cAreaContents.Area = null;
			ActionManager.Manager.RemoveContext(e.OldModule);

			Invoke(new ChangeNameDelegate(ReallyChangeTitle),
				new object[] { LambVersion.TitleStart(OEILocalization.RMManager.GetString(GetType(), "ES_IxvaBex_HandleModuleChanged_MessageBox")) + Module.Name });

		   
			Module.NameChanged += new NameChangedEventHandler(HandleModuleNameChanged);
		}

		/// <summary>
		/// Handles the module name being changed.
		/// </summary>
		private void HandleModuleNameChanged(object oSender, NameChangedEventArgs eArgs)
		{
			Invoke(new ChangeNameDelegate(ReallyChangeTitle),
				new object[] { LambVersion.TitleStart(OEILocalization.RMManager.GetString(GetType(), "ES_IxvaBex_HandleModuleNameChanged_MessageBox")) + eArgs.NewName });
		}

		/// <summary>
		/// This method changes the title on the IxvaBex
		/// </summary>
		private void ReallyChangeTitle(string sTitle)
		{
			Text = sTitle;
		}

		/// <summary>
		/// Running title of the toolset may or may not include the campaign name.
		/// </summary>
		public override string Text
		{
			get
			{
				return m_bWritingTitle ? base.Text : m_sTitle;
			}
			set
			{
				m_sTitle = value ?? "";
				m_bWritingTitle = true;
				try
				{
					base.Text = m_sTitle + ModuleCampaign.Title(m_cModule);
				}
				finally
				{
					m_bWritingTitle = false;
				}
			}
		}

		/// <summary>
		/// Add the campaign ID or test campaign ID to the title.
		/// </summary>
		private void ShowCampaignInTitle()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(ShowCampaignInTitle));
				return;
			}
			Text = m_sTitle;
		}

		/// <summary>
		/// Handle a change in campaign awareness in the toolset.
		/// </summary>
		private void HandleActiveCampaignChanged(NWN2Campaign cOldCampaign, NWN2Campaign cNewCampaign)
		{
			m_cConversationTree.Campaign = cNewCampaign;
			m_cScriptTree.Campaign = cNewCampaign;
			ShowCampaignInTitle();
		}

		/// <summary>
		/// This method checks to see whether it is time to autosave
		/// </summary>
		private static bool IsTimeToAutoSave()
		{
			if (App.m_bAutosaveTemporarilyDisabled)
			{
				return false;
			}
			if (ms_cLastAutoSaveTime.AddMinutes(IxvaBexPreferences.Instance.General.AutosaveInterval).CompareTo(ms_cCurrentDateTime) < 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// This method performs the autosavePhsyically
		/// </summary>
		private void AutoSave()
		{
			try
			{
				m_bAutosaveTemporarilyDisabled = true;

				ThreadedProgressDialog cProgressDialog = new ThreadedProgressDialog();
				cProgressDialog.Text = OEILocalization.RMManager.GetString(GetType(), "ES_IxvaBex_AutoSave_cProgressDialog_Text");
				cProgressDialog.Message = OEILocalization.RMManager.GetString(GetType(), "ES_IxvaBex_AutoSave_cProgressDialog_Message");
				cProgressDialog.WorkerThread = new ThreadedProgressDialog.WorkerThreadDelegate(AutoSaveThreadFunc);
				cProgressDialog.ShowDialog();
			}
			finally
			{
				m_bAutosaveTemporarilyDisabled = false;
			}
		}

		/// <summary>
		/// This is the thread func that does all of the hard stuff that autosave
		/// needs to do
		/// </summary>
		private void AutoSaveThreadFunc()
		{
			string sRealFilename = m_cModule.FileName;
			try
			{
				string sAutosavePath = null;
				if (m_cModule.Name == string.Empty)
				{
					string sConfigDir = m_cModule.Repository.DirectoryName;
					sAutosavePath = Path.Combine(sConfigDir, "Autosave");
					sAutosavePath = Path.Combine(sAutosavePath, "temp.AutoSave");
				}
				else
				{
					string sConfigDir = m_cModule.Repository.DirectoryName;
					sAutosavePath = Path.Combine(sConfigDir, "Autosave");
					sAutosavePath = Path.Combine(sAutosavePath, m_cModule.Name) + ".AutoSave";
				}

				int iIdentifier = -1;
				for (int i = 0; i < IxvaBexPreferences.Instance.General.AutosaveCopies; i++)
				{
					if (!File.Exists(sAutosavePath + (i + 1).ToString() + ".mod"))
					{
						iIdentifier = i + 1;
						break;
					}
				}

				if (iIdentifier == -1)
				{
					// Shift the identifiers down one and delete the first copy
					File.Delete(sAutosavePath + "1.mod");
					for (int i = 1; i < IxvaBexPreferences.Instance.General.AutosaveCopies; i++)
					{
						File.Move(sAutosavePath + (i + 1).ToString() + ".mod", sAutosavePath + i.ToString() + ".mod");
					}
					iIdentifier = IxvaBexPreferences.Instance.General.AutosaveCopies;
				}

				// Save the module to the autosave directory
				ModuleLocationType eLocationType = Module.LocationType;

				GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);

				switch (Module.LocationType)
				{
					case ModuleLocationType.File:
					{
						SaveModule(sAutosavePath + iIdentifier.ToString() + ".mod", ModuleLocationType.File, true);
						break;
					}
					case ModuleLocationType.Directory:
					{
						SaveModule(sRealFilename, ModuleLocationType.Directory, true);
						m_cModule.SaveArchiveCopy(sAutosavePath + iIdentifier.ToString() + ".mod");
						break;
					}
					case ModuleLocationType.Temporary:
					{
						SaveModule(sAutosavePath + iIdentifier.ToString() + ".mod", ModuleLocationType.Temporary, true);
						break;
					}
				}
				Module.LocationType = eLocationType;
			}
			catch (Exception ex)
			{
				MessageBox.Show(OEILocalization.RMManager.GetString(GetType(), "ES_IxvaBex_AutoSaveThreadFunc_MessageBox") +
					ex.ToString(), OEILocalization.RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				try
				{
					if (Module.LocationType != ModuleLocationType.Directory)
					{
						Module.RenameModule(sRealFilename);
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(OEILocalization.RMManager.GetString(GetType(), "ES_IxvaBex_AutoSaveThreadFunc_MessageBox2") +
						ex.ToString(), OEILocalization.RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				ms_cLastAutoSaveTime = ms_cCurrentDateTime;
			}
		}

		/// <summary>
		/// Called by IxvaBexMainForm when it is closing.
		/// Performs clean up tasks.
		/// </summary>
		private void IxvaBexMainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = false;
			if(Module.Dirty)
			{
				DialogResult eResult = MessageBox.Show(OEILocalization.RMManager.GetString(GetType(), "ES_IxvaBex_IxvaBexMainForm_Closing_cResult"), OEILocalization.RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
				if(eResult == DialogResult.Cancel)
				{
					e.Cancel = true;
					return;
				}
				else if(eResult == DialogResult.Yes)
				{
					menuFileSave_Click(sender, e);
				}
			}

			// Perform last minute housekeeping
			List<NWN2AreaViewer> cAreaViewers = GetAllAreaViewers();
			for(int i=0;i<cAreaViewers.Count;++i)
			{
				cAreaViewers[i].SelectedNDOs.Clear();
				cAreaViewers[i].SelectedInstances.Clear();
			}

            m_cPropertyGrid.SelectedObjects = null;

			IxvaBexPreferences.Instance.General.ToolbarLayout = sandBarManager1.GetLayout(true);

			// Save before shutdown because of a dependency to the docking manager
			IxvaBexPreferences.Instance.Shutdown(App.m_cDockingManager);
        }

		public object CreateResourceFromTemplate(string sFilename, INWN2GameResourceContainer cContainer)
		{
			return CreateResourceFromTemplate(sFilename, cContainer, cContainer.Repository);
		}

		public object CreateResourceFromTemplate(string sFilename, INWN2GameResourceContainer cContainer, DirectoryResourceRepository cFolder)
		{
			string sExtension = Path.GetExtension(sFilename).TrimStart('.').ToUpper();
			string sNewFilename = null;
			if (String.Compare(sExtension, "ARE", true) == 0)
			{
				sNewFilename = cContainer.GetTemporaryName(ModuleResourceType.Area);
			}
			else if (String.Compare(sExtension, "DLG", true) == 0)
			{
				sNewFilename = cContainer.GetTemporaryName(ModuleResourceType.Conversation);
			}
			else if (String.Compare(sExtension, "NSS", true) == 0)
			{
				sNewFilename = cContainer.GetTemporaryName(ModuleResourceType.Script);
			}
			else
			{
				throw new Exception("Unknown template resource type");
			}

			string sFullPath = Path.Combine(cFolder.DirectoryName, sNewFilename + "." + sExtension.ToLowerInvariant());
			if (!File.Exists(sFullPath))
			{
				File.Copy(sFilename, sFullPath);
				File.SetAttributes(sFullPath, File.GetAttributes(sFullPath) & ~FileAttributes.ReadOnly);

				cFolder.Resources.Add(new DirectoryResourceEntry(sNewFilename + "." + sExtension, cFolder));

				switch (sExtension)
				{
					case "ARE":
					{
						NWN2GameArea cNewArea = new NWN2GameArea(sNewFilename, cFolder.DirectoryName, cFolder);
						return cContainer.AddResource(cNewArea) as NWN2GameArea;
					}
					case "DLG":
					{
						NWN2GameConversation cNewConversation = new NWN2GameConversation(sNewFilename, cFolder.DirectoryName, cFolder);
						return cContainer.AddResource(cNewConversation) as NWN2GameConversation;
					}
					case "NSS":
					{
						NWN2GameScript cNewScript = new NWN2GameScript(sNewFilename, cFolder.DirectoryName, cFolder);
						return cContainer.AddResource(cNewScript) as NWN2GameScript;
					}
					default:
					{
						throw new Exception("Unknown resource template file type");
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Run the verification on the current module
		/// </summary>
		public void RunVerification(NWN2ModuleVerificationType cType)
		{
			Invoke(new RunVerificationDelegate(ReallyRunVerification), new object[] { cType });
		}

  
		/// <summary>
		/// Run the verification on the current module
		/// </summary>
		private void ReallyRunVerification(NWN2ModuleVerificationType cType)
		{
			m_cDockingManager.ShowContent(m_cVerifyContent);
			m_cVerifyOutput.ClearVerifyOutput();  // Erase previous output
			using (new OEIWaitCursor())
			{
				foreach (INWN2Plugin cPlugin in ms_pPluginHost.Plugins)
				{
					INWN2VerifyPlugin p = cPlugin as INWN2VerifyPlugin;
					if (p != null)
					{
						p.Verify(App, Module, cType, m_cVerifyOutput);
					}
				}
			}
		}

		/// <summary>
		/// Brings up the docked conversation search results, which the search has just filled.
		/// </summary>
		public void ShowConversationSearchResults()
		{
			m_cDockingManager.ShowContent(m_cConversationSearchContent);
		}

		/// <summary>
		/// Brings up the docked script search results, which the search has just filled.
		/// </summary>
		public void ShowScriptSearchResults()
		{
			m_cDockingManager.ShowContent(m_cScriptSearchContent);
		}

		/// <summary>
		/// Handles changing the filter of what is visible in the toolset.
		/// </summary>
		private void menuChangeInstanceFilter(object sender, EventArgs e)
		{
			(sender as MenuButtonItem).Checked = !(sender as MenuButtonItem).Checked;

			NWN2InstanceFilter uiFilter = NWN2InstanceFilter.None;
			if(menuFilterCreatures.Checked)
				uiFilter |= NWN2InstanceFilter.Creature;
			if(menuFilterDoors.Checked)
				uiFilter |= NWN2InstanceFilter.Door;
			if(menuFilterEncounters.Checked)
				uiFilter |= NWN2InstanceFilter.Encounter;
			if(menuFilterItems.Checked)
				uiFilter |= NWN2InstanceFilter.Item;
			if(menuFilterPlaceables.Checked)
				uiFilter |= NWN2InstanceFilter.Placeable;
			if(menuFilterSounds.Checked)
				uiFilter |= NWN2InstanceFilter.Sound;
			if(menuFilterStaticCameras.Checked)
				uiFilter |= NWN2InstanceFilter.StaticCamera;
			if(menuFilterStores.Checked)
				uiFilter |= NWN2InstanceFilter.Store;
			if(menuFilterTriggers.Checked)
				uiFilter |= NWN2InstanceFilter.Trigger;
			if(menuFilterWaypoints.Checked)
				uiFilter |= NWN2InstanceFilter.Waypoint;
			if(menuFilterTrees.Checked)
				uiFilter |= NWN2InstanceFilter.Tree;
			if(menuFilterEnvironmentObjects.Checked)
				uiFilter |= NWN2InstanceFilter.Environment;
			if(menuFilterLights.Checked)
				uiFilter |= NWN2InstanceFilter.Light;
			if(menuFilterPlacedEffects.Checked)
				uiFilter |= NWN2InstanceFilter.PlacedEffect;
			if (menuFilterPlacedEffectHelpers.Checked)
				uiFilter |= NWN2InstanceFilter.PlacedEffectHelper;

			if(!menuFilterLights.Checked)
			{
				// Because light spheres work in tandem with lights, we need to disable the spheres
				// so that there are no lingering artifacts
				NWN2NetDisplayManager.Instance.ShowLightSpheres = false;
			}

			NWN2NetDisplayManager.Instance.SetSpawnPointVisibility(menuFilterEncounters.Checked);

			NWN2NetDisplayManager.Instance.InstanceFilter = uiFilter;
		}

		/// <summary>
		/// Handle the filter menu being dropped down by checking off what is already in the filter.
		/// </summary>
		private void dropDownMenuFilters_BeforePopup(object sender, MenuPopupEventArgs e)
		{
			NWN2InstanceFilter filter = IxvaBexPreferences.Instance.Graphics.InstanceFilter;
			menuFilterCreatures.Checked = (filter & NWN2InstanceFilter.Creature) != 0;
			menuFilterDoors.Checked = (filter & NWN2InstanceFilter.Door) != 0;
			menuFilterEncounters.Checked = (filter & NWN2InstanceFilter.Encounter) != 0;
			menuFilterItems.Checked = (filter & NWN2InstanceFilter.Item) != 0;
			menuFilterPlaceables.Checked = (filter & NWN2InstanceFilter.Placeable) != 0;
			menuFilterSounds.Checked = (filter & NWN2InstanceFilter.Sound) != 0;
			menuFilterStaticCameras.Checked = (filter & NWN2InstanceFilter.StaticCamera) != 0;
			menuFilterStores.Checked = (filter & NWN2InstanceFilter.Store) != 0;
			menuFilterTriggers.Checked = (filter & NWN2InstanceFilter.Trigger) != 0;
			menuFilterWaypoints.Checked = (filter & NWN2InstanceFilter.Waypoint) != 0;
			menuFilterTrees.Checked = (filter & NWN2InstanceFilter.Tree) != 0;
			menuFilterEnvironmentObjects.Checked = (filter & NWN2InstanceFilter.Environment) != 0;
			menuFilterLights.Checked = (filter & NWN2InstanceFilter.Light) != 0;
			menuFilterPlacedEffects.Checked = (filter & NWN2InstanceFilter.PlacedEffect) != 0;
			menuFilterPlacedEffectHelpers.Checked = (filter & NWN2InstanceFilter.PlacedEffectHelper) != 0;
		}

		/// <summary>
		/// Make sure that we keep all of the mouse-mode buttons in sync
		/// </summary>
		private void HandleMouseModeButtonPress(object sender, EventArgs e)
		{
			if(sender == buttonMouseModeSelectObjects)
				NWN2AreaViewer.MouseMode = MouseMode.SelectObjects;
			else if(sender == buttonMouseModePaintObjects)
				UpdateGhostObjectAndMouseMode();
			else if(sender == buttonMouseModePaintSpawnPoint)
				NWN2AreaViewer.MouseMode = MouseMode.PaintSpawnPoint;
			else if(sender == buttonMouseModeSelectTerrain)
				NWN2AreaViewer.MouseMode = MouseMode.SelectTerrain;
			else if(sender == buttonMouseModePaintTerrain)
				NWN2AreaViewer.MouseMode = MouseMode.PaintTerrain;
			else if(sender == buttonMouseModeSetStartLocation)
				NWN2AreaViewer.MouseMode = MouseMode.SetStartLocation;
			else if (sender == buttonMouseModeTiles)
				NWN2AreaViewer.MouseMode = MouseMode.SelectTiles;
			else if (sender == buttonMouseModeCreateTransition)
				NWN2AreaViewer.MouseMode = MouseMode.CreateTransition;
		}

		/// <summary>
		/// Handle a change in the mouse mode - repress the buttons in the toolbar accordingly.
		/// </summary>
		private void HandleMouseModeChanged(object sender, EventArgs e)
		{
			buttonMouseModeSelectObjects.Checked = 
				(NWN2AreaViewer.MouseMode == MouseMode.SelectObjects ||
				NWN2AreaViewer.MouseMode == MouseMode.MoveObjects ||
				NWN2AreaViewer.MouseMode == MouseMode.SelectCameras);
			buttonMouseModePaintObjects.Checked = 
				(NWN2AreaViewer.MouseMode == MouseMode.PaintObjects ||
				NWN2AreaViewer.MouseMode == MouseMode.PaintPolygon);
			buttonMouseModePaintSpawnPoint.Checked = 
				(NWN2AreaViewer.MouseMode == MouseMode.PaintSpawnPoint);
			buttonMouseModeSelectTerrain.Checked =
				(NWN2AreaViewer.MouseMode == MouseMode.SelectTerrain);
			buttonMouseModePaintTerrain.Checked =
				(NWN2AreaViewer.MouseMode == MouseMode.PaintTerrain);
			buttonMouseModeSetStartLocation.Checked =
				(NWN2AreaViewer.MouseMode == MouseMode.SetStartLocation);
			buttonMouseModeTiles.Checked =
				(NWN2AreaViewer.MouseMode == MouseMode.SelectTiles);
			buttonMouseModeCreateTransition.Checked =
				(NWN2AreaViewer.MouseMode == MouseMode.CreateTransition);
		}

		/// <summary>
		/// Handle depressing or undepressing of the snap to grid button.
		/// </summary>
		private void buttonItemSnap_Activate(object sender, EventArgs e)
		{
			buttonItemSnap.Checked = !buttonItemSnap.Checked;
		}

		/// <summary>
		/// Shows every kind of instance; the filter menu is checked to match when it next opens.
		/// </summary>
		private void menuFilterShowAll_Activate(object sender, EventArgs e)
		{
			NWN2NetDisplayManager.Instance.SetSpawnPointVisibility(true);
			NWN2NetDisplayManager.Instance.InstanceFilter = NWN2InstanceFilter.All;
		}

		/// <summary>
		/// Hides every kind of instance, with the light spheres that go with the lights.
		/// </summary>
		private void menuFilterHideAll_Activate(object sender, EventArgs e)
		{
			NWN2NetDisplayManager.Instance.ShowLightSpheres = false;
			NWN2NetDisplayManager.Instance.SetSpawnPointVisibility(false);
			NWN2NetDisplayManager.Instance.InstanceFilter = NWN2InstanceFilter.None;
		}

		private void menuFilterHookPoints_Activate(object sender, EventArgs e)
		{
			menuFilterHookPoints.Checked = !menuFilterHookPoints.Checked;
			NWN2NetDisplayManager.Instance.ShowHookPoints = menuFilterHookPoints.Checked;
		}

		private void menuFilterLightSpheres_Activate(object sender, EventArgs e)
		{
			menuFilterLightSpheres.Checked = !menuFilterLightSpheres.Checked;
			NWN2NetDisplayManager.Instance.ShowLightSpheres = menuFilterLightSpheres.Checked;
		}

		private void dropDownSelection_Activate(object sender, EventArgs e)
		{
			dropDownSelection.Show();
		}

		/// <summary>
		/// Checks off the kinds of instance that the selection filter lets through.
		/// </summary>
		private void dropDownSelection_BeforePopup(object sender, MenuPopupEventArgs e)
		{
			NWN2InstanceFilter filter = NWN2NetDisplayManager.Instance.SelectionFilter;
			foreach (KeyValuePair<MenuButtonItem, NWN2InstanceFilter> cPair in SelectionFilterItems())
			{
				cPair.Key.Checked = (filter & cPair.Value) != 0;
			}
		}

		/// <summary>
		/// All and None set every kind at once; any other item toggles its own kind.
		/// </summary>
		private void menuChangedSelectionFilter(object sender, EventArgs e)
		{
			bool bAll = (sender == menuButtonSelectionAll);
			bool bNone = (sender == menuButtonSelectionNone);
			NWN2InstanceFilter uiFilter = NWN2InstanceFilter.None;
			foreach (KeyValuePair<MenuButtonItem, NWN2InstanceFilter> cPair in SelectionFilterItems())
			{
				if (bAll || bNone)
				{
					cPair.Key.Checked = bAll;
				}
				else if (cPair.Key == sender)
				{
					cPair.Key.Checked = !cPair.Key.Checked;
				}
				if (cPair.Key.Checked)
				{
					uiFilter |= cPair.Value;
				}
			}
			NWN2NetDisplayManager.Instance.SelectionFilter = uiFilter;
		}

		private List<KeyValuePair<MenuButtonItem, NWN2InstanceFilter>> SelectionFilterItems()
		{
			List<KeyValuePair<MenuButtonItem, NWN2InstanceFilter>> cItems = new List<KeyValuePair<MenuButtonItem, NWN2InstanceFilter>>();
			cItems.Add(new KeyValuePair<MenuButtonItem, NWN2InstanceFilter>(menuButtonSelectionCreatures, NWN2InstanceFilter.Creature));
			cItems.Add(new KeyValuePair<MenuButtonItem, NWN2InstanceFilter>(menuButtonSelectionDoors, NWN2InstanceFilter.Door));
			cItems.Add(new KeyValuePair<MenuButtonItem, NWN2InstanceFilter>(menuButtonSelectionEncounters, NWN2InstanceFilter.Encounter));
			cItems.Add(new KeyValuePair<MenuButtonItem, NWN2InstanceFilter>(menuButtonSelectionItems, NWN2InstanceFilter.Item));
			cItems.Add(new KeyValuePair<MenuButtonItem, NWN2InstanceFilter>(menuButtonSelectionPlaceables, NWN2InstanceFilter.Placeable));
			cItems.Add(new KeyValuePair<MenuButtonItem, NWN2InstanceFilter>(menuButtonSelectionSounds, NWN2InstanceFilter.Sound));
			cItems.Add(new KeyValuePair<MenuButtonItem, NWN2InstanceFilter>(menuButtonSelectionStaticCameras, NWN2InstanceFilter.StaticCamera));
			cItems.Add(new KeyValuePair<MenuButtonItem, NWN2InstanceFilter>(menuButtonSelectionStores, NWN2InstanceFilter.Store));
			cItems.Add(new KeyValuePair<MenuButtonItem, NWN2InstanceFilter>(menuButtonSelectionTriggers, NWN2InstanceFilter.Trigger));
			cItems.Add(new KeyValuePair<MenuButtonItem, NWN2InstanceFilter>(menuButtonSelectionWaypoints, NWN2InstanceFilter.Waypoint));
			cItems.Add(new KeyValuePair<MenuButtonItem, NWN2InstanceFilter>(menuButtonSelectionTrees, NWN2InstanceFilter.Tree));
			cItems.Add(new KeyValuePair<MenuButtonItem, NWN2InstanceFilter>(menuButtonSelectionEnvironmentObjects, NWN2InstanceFilter.Environment));
			cItems.Add(new KeyValuePair<MenuButtonItem, NWN2InstanceFilter>(menuButtonSelectionLights, NWN2InstanceFilter.Light));
			cItems.Add(new KeyValuePair<MenuButtonItem, NWN2InstanceFilter>(menuButtonSelectionPlacedEffects, NWN2InstanceFilter.PlacedEffect));
			return cItems;
		}

		/// <summary>
		/// Turns drag selection on or off; the button follows through HandleDragSelectionSettingChanged.
		/// </summary>
		private void buttonDragSelection_Activate(object sender, EventArgs e)
		{
			IxvaBexPreferences.Instance.General.DragSelectEnabled = !buttonDragSelection.Checked;
		}

		private void HandleDragSelectionSettingChanged(object sender, EventArgs e)
		{
			buttonDragSelection.Checked = DaltaVex.UI.Input.NWN1InputSelectionReceiver.DragSelectionEnabled;
		}

		/// <summary>
		/// Ctrl+wheel over a selected object scales the selection of the active area, one scale
		/// step a wheel notch.
		/// </summary>
		private void HandleSelectionScaleChanged(object sender, EventArgs e)
		{
			DaltaVex.UI.Input.EPMouseEventArgs cArgs = e as DaltaVex.UI.Input.EPMouseEventArgs;
			NWN2AreaViewer cViewer = GetActiveViewer() as NWN2AreaViewer;
			if (cArgs == null || cViewer == null)
			{
				return;
			}
			int iNotches = IxvaBex.NWN2.Views.Input.LambWheel.TakeNotches(ref m_iScaleWheelCarried, cArgs.Delta);
			if (iNotches != 0)
			{
				IxvaBex.NWN2.Views.Input.AreaViewerKeysInputReceiver.ScaleSelection(cViewer, IxvaBex.NWN2.Views.Input.AreaViewerKeysInputReceiver.ScalableSelection(cViewer), iNotches);
			}
		}
		private int m_iScaleWheelCarried;

		/// <summary>
		/// The drag selection button and the autosave interval follow the general preferences.
		/// </summary>
		private void HandleGeneralPreferencesChanged(object sender, EventArgs e)
		{
			buttonDragSelection.Checked = IxvaBexPreferences.Instance.General.DragSelectEnabled;
			ms_cLastAutoSaveTime = ms_cCurrentDateTime;
		}

		/// <summary>
		/// The blueprints chosen in the blueprint view become the ghost objects that every area
		/// viewer paints with. A choice turns on Paint Objects (a polygon for a trigger or encounter); an
		/// empty one turns it off again.
		/// The mode is set first: a mode change detaches the paint receivers, which drops their
		/// ghosts.
		/// </summary>
		private void UpdateGhostObjectAndMouseMode()
		{
			object[] aSelection = m_cBlueprintView.Selection;
			if (aSelection.Length > 0)
			{
				// A trigger or encounter is drawn as a polygon, corner by corner.
				NWN2AreaViewer.MouseMode = aSelection[0] is NWN2TriggerBlueprint || aSelection[0] is NWN2EncounterBlueprint ? MouseMode.PaintPolygon : MouseMode.PaintObjects;
			}
			else if (NWN2AreaViewer.MouseMode == MouseMode.PaintObjects || NWN2AreaViewer.MouseMode == MouseMode.PaintPolygon)
			{
				NWN2AreaViewer.MouseMode = MouseMode.SelectObjects;
			}
			else
			{
				HandleMouseModeChanged(this, EventArgs.Empty);
			}

			foreach (NWN2AreaViewer cViewer in GetAllAreaViewers())
			{
				List<INWN2Object> cGhosts = new List<INWN2Object>();
				List<INWN2Blueprint> cBlueprints = new List<INWN2Blueprint>();
				foreach (object oSelected in aSelection)
				{
					INWN2Blueprint cBlueprint = oSelected as INWN2Blueprint;
					if (oSelected is NWN2Group)
					{
						cGhosts.Add(oSelected as NWN2Group);
					}
					else if (cBlueprint != null)
					{
						cBlueprints.Add(cBlueprint);
						cGhosts.Add((INWN2Object)NWN2GlobalBlueprintManager.CreateInstanceFromBlueprint(cBlueprint));
					}
				}
				cViewer.PaintObjectInput.MouseGhostObjects = cGhosts;
				cViewer.PaintObjectInput.MouseGhostBlueprints = cBlueprints;
			}
		}

		/// <summary>
		/// Pasted instances follow the mouse in the active area, in Paint Objects mode, until a
		/// click places copies of them.
		/// </summary>
		public void AttachInstancesToMouse(List<INWN2Object> cInstances)
		{
			NWN2AreaViewer cViewer = GetActiveViewer() as NWN2AreaViewer;
			if (cViewer == null || cInstances.Count == 0)
			{
				return;
			}
			NWN2AreaViewer.MouseMode = MouseMode.PaintObjects;
			cViewer.PaintObjectInput.MouseGhostObjects = new List<INWN2Object>(cInstances);
		}

		/// <summary>
		/// Make sure all of the script compiler preferences are loaded
		/// </summary>
		private void SetupScriptCompilerPreferences()
		{
			Compiler.GenerateDebugInfo = (IxvaBexPreferences.Instance.Script.GenerateDebugInformation);
		}

		private void HandleScriptViewerPreferencesChanged(object oSender, EventArgs eArgs)
		{
			SetupScriptCompilerPreferences();
		}

		/// <summary>
		/// This function handles the return to the net hello
		/// </summary>
		private void HandleNetDisplayHelloAck(byte[] cMessage, ref bool bCancel)
		{
			BinaryReader cReader = new BinaryReader(new MemoryStream(cMessage));
			int iReturnValue = cReader.ReadInt32();
			cReader.Close();
			if (iReturnValue == 0)
			{
				// Success
			}
			else if (iReturnValue == 1)
			{
				MessageBox.Show(OEILocalization.RMManager.GetString(GetType(), "ES_IxvaBex_HandleNetDisplayHelloAck_MessageBox"), OEILocalization.RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			else
			{
				throw new Exception("Unknown hello acknowledgment return value");
			}
		}

		/// <summary>
		/// Compiles the script
		/// </summary>
		public string Compile(string sFilename, string sDirectoryName)
		{
			return Compiler.CompileFile(sFilename, sDirectoryName);
		}

		private static string ScriptFolder(NWN2GameScript cScript, string sOtherwise)
		{
			DirectoryResourceRepository cDir = (cScript.Resource?.Repository) as DirectoryResourceRepository;
			return (cDir == null) ? sOtherwise : cDir.DirectoryName;
		}

		/// <summary>
		/// Stop the ticktimer, to prevent from modifying a resource after dispose has taken place.
		/// </summary>
		public static void StopTickTimer()
		{
			ms_cTickTimer.Stop();
		}

		/// <summary>
		/// Make sure the title is updated as appropriate.
		/// </summary>
		private void HandleCampaignIDChanged(object sender, EventArgs args)
		{
			NWN2GameModule cMod = sender as NWN2GameModule;
			bool bAsk = !ReferenceEquals(cMod, m_cCampaignChosenFor);
			m_cCampaignChosenFor = cMod;
			ModuleCampaign.Choose(cMod, bAsk);
			ShowCampaignInTitle();
		}

		/// <summary>
		/// Handle an open resource event from the type editor.
		/// </summary>
		private void HandleOpenResourceFromResourceEntryTypeEditor(IResourceEntry cEntry)
		{
			ShowResource(cEntry.FullName);
		}

		/// <summary>
		/// Handle the main toolset property grid changing the state of the preview pane.
		/// </summary>
		private void HandleMainPropertyGridPreviewStateChanged(object sender, EventArgs e)
		{
			// Update our value of what state we want to default to.
			IxvaBexPreferences.Instance.PropertyGrid.DefaultPreviewWindow = m_cPropertyGrid.ShowPreview;
		}


		private void HandleBlueprintSelectionChanged(object sender, BlueprintSelectionChangedEventArgs args)
		{
			if(!(sender is NWN2BlueprintView))
				return;

			if(args.Selection.Length == 0)
			{
				CreateNewPropertyPanel(
					null,
					null,
					false,
					OEILocalization.RMManager.GetString(GetType(), "ES_IxvaBex_HandleMainPropertyGridPreviewStateChanged_MessageBox"));
				return;
			}

			StringBuilder sb = new StringBuilder();
			foreach(object obj in args.Selection)
			{
				if(obj is INWN2Object)
				{
					INWN2Object blueprint = obj as INWN2Object;
					sb.Append(blueprint.LocalizedName[BWLanguages.CurrentLanguage]);
				}
			}

			CreateNewPropertyPanel(
				args.Selection,
				Module,
				false,
				sb.ToString());

			UpdateGhostObjectAndMouseMode();
		}
	}
}
