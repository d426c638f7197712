/*
 * Handles the Edit, View, Plugins and Help menus of the main form, along with saving, baking and
 * closing a module and reacting to tab changes. Cut, copy and paste go to the control that has
 * focus in a fixed order: a SyntaxEdit in the focus chain first, then CommonUtils' default
 * handlers, then an IClipboardSupport in the chain. UpdateEditMenuEnabledStates follows that same
 * order to decide which edit items are enabled. Saving and baking walk every tab leaf so each
 * viewer can save or bake its contents, then save campaign blueprints, run a fast verification and
 * write the module according to its location type. A tab change switches the ActionManager context
 * and the property panel to the object the new tab shows.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Campaign;
using IxvaBex.NWN2.Dialogs;
using IxvaBex.NWN2.IO;
using IxvaBex.NWN2.Views;
using IxvaBex.Plugins;
using DaltaVex.Actions;
using DaltaVex.IO;
using DaltaVex.IO.TwoDA;
using DaltaVex.NetDisplay;
using DaltaVex.UI;
using DaltaVex.Utils;
using QWhale.Editor;
using TD.SandBar;
using IxvaBex.NWN2.UI;
using OEILocalization;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace IxvaBex
{
	public partial class IxvaBexMainForm : Form
	{
		/// <summary>
		/// Cut, copy and paste share the same routing. If the focus chain holds a SyntaxEdit, its
		/// selection acts. Otherwise CommonUtils gets the first try, and an IClipboardSupport in
		/// the chain is asked only when HandleDefaultCut returns false. The wait cursor lasts until
		/// the using block disposes it.
		/// </summary>
		private void menuEditCut_Click(object sender, EventArgs e)
		{
			using (new OEIWaitCursor())
			{
				// DoesFocusChainContainTypes fills this through ref with the matching control it
				// finds in the chain.
				Control control = null;
				Control focusedWindow = this.GetFocusedWindow();
				// With no focused window there is nothing to cut from, so the handler does
				// nothing.
				if (focusedWindow == null)
				{
					return;
				}
				if (CommonUtils.DoesFocusChainContainTypes(focusedWindow, ref control, new Type[]
				{
					typeof(SyntaxEdit)
				}))
				{
					SyntaxEdit syntaxEdit = control as SyntaxEdit;
					if (syntaxEdit != null)
					{
						syntaxEdit.Selection.Cut();
					}
				}
				else if (!CommonUtils.HandleDefaultCut(focusedWindow) && CommonUtils.DoesFocusChainContainTypes(focusedWindow, ref control, new Type[]
				{
					typeof(IClipboardSupport)
				}))
				{
					(control as IClipboardSupport).Cut();
				}
			}
		}

		/// <summary>
		/// Same three-step routing as cut, using the copy operations.
		/// </summary>
		private void menuEditCopy_Click(object sender, EventArgs e)
		{
			using (new OEIWaitCursor())
			{
				Control control = null;
				Control focusedWindow = this.GetFocusedWindow();
				if (focusedWindow == null)
				{
					return;
				}
				if (CommonUtils.DoesFocusChainContainTypes(focusedWindow, ref control, new Type[]
				{
					typeof(SyntaxEdit)
				}))
				{
					SyntaxEdit syntaxEdit = control as SyntaxEdit;
					if (syntaxEdit != null)
					{
						syntaxEdit.Selection.Copy();
					}
				}
				else if (!CommonUtils.HandleDefaultCopy(focusedWindow) && CommonUtils.DoesFocusChainContainTypes(focusedWindow, ref control, new Type[]
				{
					typeof(IClipboardSupport)
				}))
				{
					(control as IClipboardSupport).Copy();
				}
			}
		}

		/// <summary>
		/// Same three-step routing as cut, using the paste operations.
		/// </summary>
		private void menuEditPaste_Click(object sender, EventArgs e)
		{
			using (new OEIWaitCursor())
			{
				Control control = null;
				Control focusedWindow = this.GetFocusedWindow();
				if (focusedWindow == null)
				{
					return;
				}
				if (CommonUtils.DoesFocusChainContainTypes(focusedWindow, ref control, new Type[]
				{
					typeof(SyntaxEdit)
				}))
				{
					SyntaxEdit syntaxEdit = control as SyntaxEdit;
					if (syntaxEdit != null)
					{
						syntaxEdit.Selection.Paste();
					}
				}
				else if (!CommonUtils.HandleDefaultPaste(focusedWindow) && CommonUtils.DoesFocusChainContainTypes(focusedWindow, ref control, new Type[]
				{
					typeof(IClipboardSupport)
				}))
				{
					(control as IClipboardSupport).Paste();
				}
			}
		}

		/// <summary>
		/// Shows the module's ModuleInfo in the main property panel under a fixed title.
		/// </summary>
		private void menuViewModuleProperties_Click(object sender, EventArgs e)
		{
			this.CreateNewPropertyPanel(new object[]
			{
				this.m_cModule.ModuleInfo
			}, this.Module, false, "Module Properties");
		}

		/// <summary>
		/// Refreshes enabled states before the submenu opens, so the campaign journal item is
		/// enabled only while a campaign is active.
		/// </summary>
		private void menuViewJournal_BeforePopup(object sender, MenuPopupEventArgs e)
		{
			this.UpdateViewMenuEnabledStates();
		}

		private void menuViewJournalModule_Activate(object sender, EventArgs e)
		{
			this.ShowResource(this.m_cModule.Journal);
		}

		private void menuViewJournalCampaign_Activate(object sender, EventArgs e)
		{
			// Precondition: an active campaign. The BeforePopup handler disables this item when
			// there is none.
			this.ShowResource(NWN2CampaignManager.Instance.ActiveCampaign.Journal);
		}

		private void menuViewFactions_Click(object sender, EventArgs e)
		{
			this.ShowResource(this.m_cModule.FactionData);
		}

		private void menuViewTwoDA_Click(object sender, EventArgs e)
		{
			// Only an OK result looks up the chosen item's ResRef in TwoDAManager and opens it; a
			// cancel opens nothing.
			NWN2Pick2DADialog cPick2DADialog = new NWN2Pick2DADialog();
			if (cPick2DADialog.ShowDialog() == DialogResult.OK)
			{
				this.ShowResource(TwoDAManager.Instance.Get(cPick2DADialog.SelectedItem.ResRef));
			}
		}

        private void menuViewOptions_Click(object sender, EventArgs e)
		{
			NWN2OptionsDialog options = new NWN2OptionsDialog();
			// A serialized deep copy of the preferences is taken before the dialog opens. Any
			// result other than OK puts the copy back as Instance, discarding changes made to the
			// live preferences.
			IxvaBexPreferences rollbackPreferences = CommonUtils.SerializationClone(IxvaBexPreferences.Instance) as IxvaBexPreferences;
			if (options.ShowDialog() != DialogResult.OK)
			{
				IxvaBexPreferences.Instance = rollbackPreferences;
			}
		}

		private void dropDownMenuFilters_Activate(object sender, EventArgs e)
		{
			this.dropDownMenuFilters.Show();
		}

		/// <summary>
		/// Clears all eight check marks, then checks the one item matching the current mouse mode.
		/// Several modes share an item: MoveObjects and SelectCameras show as Select Objects,
		/// PaintPolygon as Paint Objects, and MoveTerrain as Select Terrain. Any other mode leaves
		/// no item checked.
		/// </summary>
		private void menuViewMode_BeforePopup(object sender, MenuPopupEventArgs e)
		{
			this.menuViewModeSelectObjects.Checked = false;
			this.menuViewModePaintObjects.Checked = false;
			this.menuViewModeSelectTerrain.Checked = false;
			this.menuViewModePaintTerrain.Checked = false;
			this.menuViewModeTiles.Checked = false;
			this.menuViewModeSetStartLocation.Checked = false;
			this.menuViewModePaintSpawnPoint.Checked = false;
			this.menuViewModeCreateTransition.Checked = false;
			switch (NWN2AreaViewer.MouseMode)
			{
			case MouseMode.SelectObjects:
			case MouseMode.MoveObjects:
			case MouseMode.SelectCameras:
				this.menuViewModeSelectObjects.Checked = true;
				return;
			case MouseMode.PaintObjects:
			case MouseMode.PaintPolygon:
				this.menuViewModePaintObjects.Checked = true;
				return;
			case MouseMode.SelectTerrain:
			case MouseMode.MoveTerrain:
				this.menuViewModeSelectTerrain.Checked = true;
				return;
			case MouseMode.PaintTerrain:
				this.menuViewModePaintTerrain.Checked = true;
				return;
			case MouseMode.SelectTiles:
				this.menuViewModeTiles.Checked = true;
				return;
			case MouseMode.SetStartLocation:
				this.menuViewModeSetStartLocation.Checked = true;
				return;
			case MouseMode.PaintSpawnPoint:
				this.menuViewModePaintSpawnPoint.Checked = true;
				return;
			case MouseMode.CreateTransition:
				this.menuViewModeCreateTransition.Checked = true;
				return;
			default:
				return;
			}
		}

		/// <summary>
		/// Maps the clicked item back to a mouse mode by comparing sender references. Paint Objects
		/// does not set a mode here; UpdateGhostObjectAndMouseMode handles it.
		/// </summary>
		private void menuViewModeButton_Activate(object sender, EventArgs e)
		{
			if (sender == this.menuViewModeSelectObjects)
			{
				NWN2AreaViewer.MouseMode = MouseMode.SelectObjects;
				return;
			}
			if (sender == this.menuViewModePaintObjects)
			{
				this.UpdateGhostObjectAndMouseMode();
				return;
			}
			if (sender == this.menuViewModeSelectTerrain)
			{
				NWN2AreaViewer.MouseMode = MouseMode.SelectTerrain;
				return;
			}
			if (sender == this.menuViewModePaintTerrain)
			{
				NWN2AreaViewer.MouseMode = MouseMode.PaintTerrain;
				return;
			}
			if (sender == this.menuViewModeTiles)
			{
				NWN2AreaViewer.MouseMode = MouseMode.SelectTiles;
				return;
			}
			if (sender == this.menuViewModeSetStartLocation)
			{
				NWN2AreaViewer.MouseMode = MouseMode.SetStartLocation;
				return;
			}
			if (sender == this.menuViewModePaintSpawnPoint)
			{
				NWN2AreaViewer.MouseMode = MouseMode.PaintSpawnPoint;
				return;
			}
			if (sender == this.menuViewModeCreateTransition)
			{
				NWN2AreaViewer.MouseMode = MouseMode.CreateTransition;
			}
		}

		/// <summary>
		/// Runs every processor chosen in the dialog over every chosen resource, then reports how
		/// many resources each processor handled successfully.
		/// </summary>
		private void menuPluginsProcess_Activate(object sender, EventArgs e)
		{
			NWN2ProcessorDialog cProcessDialog = new NWN2ProcessorDialog();
			if (cProcessDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			NWN2PluginCollection cPluginCollection = cProcessDialog.ProcessorsToRun;
			// aProcessResults[i] counts the resources for which plugin i returned true, indexed
			// like cPluginCollection. Example: with three resources and plugin 0 returning true
			// for two of them, aProcessResults[0] ends at 2.
			int[] aProcessResults = new int[cPluginCollection.Count];
			foreach (object obj in cProcessDialog.ResourcesToProcess)
			{
				// Every resource is cast to INWN2Exportable; an object of another type throws
				// InvalidCastException here.
				INWN2Exportable cExportData = (INWN2Exportable)obj;
				for (int i = 0; i < cPluginCollection.Count; i++)
				{
					// Plugins that do not implement INWN2ProcessorPlugin are skipped and keep a
					// count of 0.
					INWN2ProcessorPlugin cProcessor = cPluginCollection[i] as INWN2ProcessorPlugin;
					if (cProcessor != null && cProcessor.Process(cExportData))
					{
						aProcessResults[i]++;
					}
				}
			}
			string sResult = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_menuPluginsProcess_Activate_sResults") + Environment.NewLine;
			for (int i = 0; i < cPluginCollection.Count; i++)
			{
				// After the localized header line, one "name: count" pair is added per plugin, in
				// collection order.
				sResult = sResult + cPluginCollection[i].DisplayName + ": " + aProcessResults[i].ToString();
			}
			MessageBox.Show(sResult, RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

        private void menuHelpHelp_Click(object sender, EventArgs e)
		{
			// The help page path is relative to the resource manager's base directory. If the file
			// is missing, nothing happens.
			FileInfo helpFile = new FileInfo(Path.Combine(ResourceManager.Instance.BaseDirectory, "Documentation/IxvaBexHelp.html"));
			if (helpFile.Exists)
			{
				if (Environment.OSVersion.Platform == PlatformID.Unix)
				{
					// Mono opens no document through the shell: the desktop's opener does it there.
					Process.Start("xdg-open", "\"" + helpFile.FullName + "\"");
				}
				else
				{
					Process.Start(helpFile.FullName);
				}
			}
		}

		private void menuHelpContents_Click(object sender, EventArgs e)
		{
			Help.ShowHelp(this, Path.Combine(ResourceManager.Instance.BaseDirectory, "nwtoolset.chm"));
		}

		private void menuHelpAbout_Click(object sender, EventArgs e)
		{
			new NWN2AboutDialog().ShowDialog(this);
		}

		/// <summary>
		/// In an active script viewer, the selected text is looked up in the lexicon's keyword
		/// index. With an empty selection, the word at the caret is selected first and used
		/// instead. In any other viewer the lexicon opens at its default page.
		/// </summary>
		private void menuHelpScriptLexicon_Click(object sender, EventArgs e)
		{
			NWN2ScriptViewer scriptViewer = this.GetActiveViewer() as NWN2ScriptViewer;
			if (scriptViewer != null)
			{
				string text = scriptViewer.Editor.Selection.SelectedText;
				if (text == "")
				{
					scriptViewer.Editor.Selection.SelectWord();
					text = scriptViewer.Editor.Selection.SelectedText;
				}
				Help.ShowHelp(this, Path.Combine(ResourceManager.Instance.BaseDirectory, "lexicon.chm"), HelpNavigator.KeywordIndex, text);
				return;
			}
			Help.ShowHelp(this, Path.Combine(ResourceManager.Instance.BaseDirectory, "lexicon.chm"));
		}

		/// <summary>
		/// Refreshes all three menus. The view part only touches the campaign journal item.
		/// </summary>
		private void UpdateMenuEnabledStates()
		{
			this.UpdateFileMenuEnabledStates();
			this.UpdateEditMenuEnabledStates();
			this.UpdateViewMenuEnabledStates();
		}

		/// <summary>
		/// Close Tab is enabled exactly when a tab page is active. Nothing changes while
		/// tabbedViewers is null.
		/// </summary>
		private void UpdateFileMenuEnabledStates()
		{
			if (this.tabbedViewers != null)
			{
				if (this.tabbedViewers.ActiveTabPage != null)
				{
					this.menuFileCloseTab.Enabled = true;
					return;
				}
				this.menuFileCloseTab.Enabled = false;
			}
		}

		/// <summary>
		/// All five edit items are disabled first, so any early return leaves them off unless a
		/// later step turns them on.
		/// </summary>
		private void UpdateEditMenuEnabledStates()
		{
			Control focusedWindow = this.GetFocusedWindow();
			if (this.menuEditUndo != null)
			{
				this.menuEditUndo.Enabled = false;
			}
			if (this.menuEditRedo != null)
			{
				this.menuEditRedo.Enabled = false;
			}
			if (this.menuEditCut != null)
			{
				this.menuEditCut.Enabled = false;
			}
			if (this.menuEditCopy != null)
			{
				this.menuEditCopy.Enabled = false;
			}
			if (this.menuEditPaste != null)
			{
				this.menuEditPaste.Enabled = false;
			}
			if (focusedWindow == null)
			{
				return;
			}
			Control windowFromChain = null;
			if (CommonUtils.DoesFocusChainContainTypes(focusedWindow, ref windowFromChain, new Type[]
			{
				typeof(SyntaxEdit)
			}))
			{
				// In a syntax editor, the editor's own undo source and selection decide every
				// item, and ActionManager is not consulted.
				SyntaxEdit syntaxEdit = windowFromChain as SyntaxEdit;
				if (syntaxEdit != null)
				{
					this.menuEditUndo.Enabled = syntaxEdit.Source.CanUndo();
					this.menuEditRedo.Enabled = syntaxEdit.Source.CanRedo();
					this.menuEditCut.Enabled = syntaxEdit.Selection.CanCut();
					this.menuEditCopy.Enabled = syntaxEdit.Selection.CanCopy();
					this.menuEditPaste.Enabled = syntaxEdit.Selection.CanPaste();
				}
				return;
			}
			// bNextPaste and bNextCut stay true when a default handler declines or reports false;
			// in that case the IClipboardSupport below decides. Cut and copy both follow the
			// single value HandleDefaultCanCut writes into bCanCopy.
			bool bNextPaste = true;
			bool bNextCut = true;
			bool bCanPaste = false;
			bool bCanCopy = false;
			if (CommonUtils.HandleDefaultCanPaste(focusedWindow, ref bCanPaste) && bCanPaste)
			{
				bNextPaste = false;
			}
			if (CommonUtils.HandleDefaultCanCut(focusedWindow, ref bCanCopy) && bCanCopy)
			{
				bNextCut = false;
			}
			// Outside a syntax editor, undo and redo reflect the global ActionManager history.
			this.menuEditUndo.Enabled = ActionManager.Manager.HasUndoAction;
			this.menuEditRedo.Enabled = ActionManager.Manager.HasRedoAction;
			if (CommonUtils.DoesFocusChainContainTypes(focusedWindow, ref windowFromChain, new Type[]
			{
				typeof(IClipboardSupport)
			}))
			{
				IClipboardSupport clipboardSupport = windowFromChain as IClipboardSupport;
				if (bNextCut)
				{
					this.menuEditCut.Enabled = clipboardSupport.CanCut;
					this.menuEditCopy.Enabled = clipboardSupport.CanCopy;
				}
				else
				{
					this.menuEditCut.Enabled = bCanCopy;
					this.menuEditCopy.Enabled = bCanCopy;
				}
				if (bNextPaste)
				{
					this.menuEditPaste.Enabled = clipboardSupport.CanPaste;
					return;
				}
				this.menuEditPaste.Enabled = bCanPaste;
				return;
			}
			// Without an IClipboardSupport, the default handlers' results are used directly. Both
			// start false.
			this.menuEditCut.Enabled = bCanCopy;
			this.menuEditCopy.Enabled = bCanCopy;
			this.menuEditPaste.Enabled = bCanPaste;
		}

		/// <summary>
		/// Manages only the campaign journal item, which needs an active campaign.
		/// </summary>
		private void UpdateViewMenuEnabledStates()
		{
			if (this.menuViewJournalCampaign != null)
			{
				this.menuViewJournalCampaign.Enabled = (NWN2CampaignManager.Instance.ActiveCampaign != null);
			}
		}

		/// <summary>
		/// A path counts as writable when no file exists there yet, or when the file lacks the
		/// ReadOnly attribute. For example, a new save path returns true.
		/// </summary>
		private bool IsModuleWritable(string sFileName)
		{
			return !File.Exists(sFileName) || (File.GetAttributes(sFileName) & FileAttributes.ReadOnly) == 0;
		}

        /// <summary>
        /// Returns false and changes nothing when version control refuses the close. Otherwise it
        /// clears the active campaign, all tabs, undo history, extra grids and content, and resets
        /// the property panel to a titled empty state. Only after that does it close, notify,
        /// unhook and dispose the module, and then return true.
        /// </summary>
        public bool CloseModule(bool bUseVersionControlManager)
		{
			if (bUseVersionControlManager && !IxvaBexMainForm.VersionControlManager.OnModuleClosing())
			{
				return false;
			}
			NWN2CampaignManager.Instance.ActiveCampaign = null;
			this.tabbedViewers.RootSequence.Clear();
			ActionManager.Manager.Clear();
			this.CloseAllExtraPropertyGrids();
			this.m_contentManager.Clear();
			this.CreateNewPropertyPanel(null, null, false, RMManager.GetString(this.GetType(), "ES_IxvaBex_CloseModule_MessageBox2"));
			this.Module.CloseModule();
			if (bUseVersionControlManager)
			{
				IxvaBexMainForm.VersionControlManager.OnModuleClosed();
			}
			this.ClearHandlersForGameResourceContainer(this.Module);
			if (this.Module != null)
			{
				this.Module.Dispose();
			}
			return true;
		}

		/// <summary>
		/// Walks every tab leaf and asks each viewer to save. The OEIMessageBoxResult returned by
		/// one viewer's SaveContents is passed to the next, starting from Yes.
		/// </summary>
		private void SaveAllViewers(bool bAutoSave)
		{
			// With no leaves, the exception text is shown in a message box and the loop below runs
			// zero times.
			TabGroupLeaf tabGroupLeaf = this.tabbedViewers.FirstLeaf();
			if (tabGroupLeaf == null)
			{
				try
				{
					throw new Exception("Trying to save all viewers, but there are no leaves in the tab manager! This will result in things not being saved. I suggest you try saving by manually closing tabs.");
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.ToString());
				}
			}
			OEIMessageBoxResult result = OEIMessageBoxResult.Yes;
			while (tabGroupLeaf != null)
			{
				foreach (object obj in tabGroupLeaf.TabPages)
				{
					TabPage tabPage = (TabPage)obj;
					INWN2Viewer inwn2Viewer = tabPage.Control as INWN2Viewer;
					if (inwn2Viewer != null)
					{
						result = inwn2Viewer.SaveContents(bAutoSave, result);
					}
				}
				tabGroupLeaf = this.tabbedViewers.NextLeaf(tabGroupLeaf);
			}
		}

		/// <summary>
		/// Bakes only area viewers. When m_cBakingAllView is set, only that viewer is baked; when
		/// it is null, every open area viewer is baked.
		/// </summary>
		private void BakeAllViewers()
		{
			TabGroupLeaf tabGroupLeaf = this.tabbedViewers.FirstLeaf();
			if (tabGroupLeaf == null)
			{
				try
				{
					throw new Exception("Trying to save all viewers, but there are no leaves in the tab manager! This will result in things not being saved. I suggest you try saving by manually closing tabs.");
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.ToString());
				}
			}
			while (tabGroupLeaf != null)
			{
				foreach (object obj in tabGroupLeaf.TabPages)
				{
					TabPage tabPage = (TabPage)obj;
					NWN2AreaViewer nwn2AreaViewer = tabPage.Control as NWN2AreaViewer;
					if (nwn2AreaViewer != null && (this.m_cBakingAllView == null || nwn2AreaViewer == this.m_cBakingAllView))
					{
						nwn2AreaViewer.BakeContents();
					}
				}
				tabGroupLeaf = this.tabbedViewers.NextLeaf(tabGroupLeaf);
			}
		}

		public void SaveModule(string sFilename, ModuleLocationType eType, bool bAutoSave)
		{
			// The confirmation appears only for an interactive save that turns a directory module
			// into a single file; auto-saves skip it. The default button is No, and No aborts the
			// save.
			if (eType == ModuleLocationType.File && this.m_cModule.LocationType == ModuleLocationType.Directory && !bAutoSave && MessageBox.Show(RMManager.GetString(this.GetType(), "ES_IxvaBex_SaveModule_MessageBox"), RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
			{
				return;
			}
			// flag marks a missing entry area: null, an empty ResRef, a MissingResourceEntry, or
			// anything that is not a DirectoryResourceEntry whose file exists. Example: a
			// directory entry whose file was deleted sets flag to true and triggers the warning.
			bool flag = this.m_cModule.ModuleInfo.EntryArea == null || this.m_cModule.ModuleInfo.EntryArea.ResRef.IsEmpty() || this.m_cModule.ModuleInfo.EntryArea is MissingResourceEntry;
			if (!flag)
			{
				DirectoryResourceEntry directoryResourceEntry = this.m_cModule.ModuleInfo.EntryArea as DirectoryResourceEntry;
				if (directoryResourceEntry == null || !File.Exists(directoryResourceEntry.Filename))
				{
					flag = true;
				}
			}
			// The user can still go ahead with Yes; the module is then saved without a usable
			// entry area.
			if (flag && MessageBox.Show(RMManager.GetString(this.GetType(), "ES_IxvaBex_NoStartLocationSave_MessageBox"), RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
			{
				return;
			}
			using (new OEIWaitCursor())
			{
				// Open viewers save their contents, and campaign blueprints are saved, before
				// verification and the module write.
				this.SaveAllViewers(bAutoSave);
				if (NWN2CampaignManager.Instance.ActiveCampaign != null)
				{
					NWN2CampaignManager.Instance.ActiveCampaign.SaveBlueprints();
					this.ContentManager.SaveCampaignList(NWN2CampaignManager.Instance.ActiveCampaign.Repository, true);
				}
				this.RunVerification(NWN2ModuleVerificationType.Fast);
				switch (eType)
				{
				case ModuleLocationType.File:
					this.m_cModule.ChangeToFileAndSave(sFilename);
					break;
				case ModuleLocationType.Directory:
					this.m_cModule.ChangeToDirectoryAndSave(sFilename);
					break;
				case ModuleLocationType.Temporary:
					// A temporary location is written with OEISerialize, not through either
					// ChangeTo method.
					this.m_cModule.OEISerialize(sFilename);
					break;
				default:
					throw new Exception("Unknown module location type");
				}
				// The auto-save clock restarts after both manual and automatic saves.
				IxvaBexMainForm.ms_cLastAutoSaveTime = IxvaBexMainForm.ms_cCurrentDateTime;
				// A save by the user leaves nothing unsaved; an auto-save writes only a copy.
				if (!bAutoSave)
					this.m_cModule.Dirty = false;
				// The module's name becomes the file name without extension, e.g. "Keep.mod" gives
				// "Keep". The content manager is then reinitialized from the module repository.
				this.m_cModule.Name = Path.GetFileNameWithoutExtension(sFilename);
				this.m_contentManager.InitializeModule(this.m_cModule.Repository);
			}
		}

		/// <summary>
		/// Shows the same directory-to-file prompt as saving, but with no auto-save exemption. Area
		/// viewers are baked first. Only when bSaveModule is true are blueprints saved,
		/// verification run and the module written. A Temporary type writes nothing but still
		/// updates the name and the auto-save time, and the Dirty flag is never touched.
		/// </summary>
		public void BakeModule(string sFilename, ModuleLocationType eType, bool bSaveModule)
		{
			if (eType == ModuleLocationType.File && this.m_cModule.LocationType == ModuleLocationType.Directory && MessageBox.Show(RMManager.GetString(this.GetType(), "ES_IxvaBex_BakeModule_MessageBox"), RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
			{
				return;
			}
			using (new OEIWaitCursor())
			{
				this.BakeAllViewers();
				if (bSaveModule)
				{
					if (NWN2CampaignManager.Instance.ActiveCampaign != null)
					{
						NWN2CampaignManager.Instance.ActiveCampaign.SaveBlueprints();
						IxvaBexMainForm.App.ContentManager.SaveCampaignList(NWN2CampaignManager.Instance.ActiveCampaign.Repository, true);
					}
					this.RunVerification(NWN2ModuleVerificationType.Fast);
					switch (eType)
					{
					case ModuleLocationType.File:
						this.m_cModule.ChangeToFileAndSave(sFilename);
						break;
					case ModuleLocationType.Directory:
						this.m_cModule.ChangeToDirectoryAndSave(sFilename);
						break;
					default:
						throw new Exception("Unknown module location type");
					case ModuleLocationType.Temporary:
						break;
					}
					IxvaBexMainForm.ms_cLastAutoSaveTime = IxvaBexMainForm.ms_cCurrentDateTime;
					this.m_cModule.Name = Path.GetFileNameWithoutExtension(sFilename);
				}
			}
		}

		/// <summary>
		/// When a tab becomes active, points the display, undo context and property panel at the
		/// object its viewer shows.
		/// </summary>
		private void tabbedViewers_PageChanged(Crownwood.DotNetMagic.Controls.TabbedGroups tg, TabPage tp)
		{
			if (tp == null)
			{
				return;
			}
			INWN2Viewer viewer = tp.Control as INWN2Viewer;
			NWN2AreaViewer nwn2AreaViewer = tp.Control as NWN2AreaViewer;
			NWN2ConversationViewer nwn2ConversationViewer = tp.Control as NWN2ConversationViewer;
			NWN2ScriptViewer nwn2ScriptViewer = tp.Control as NWN2ScriptViewer;
			NWN2JournalViewer nwn2JournalViewer = tp.Control as NWN2JournalViewer;
			NWN2FactionViewer nwn2FactionViewer = tp.Control as NWN2FactionViewer;
			NWN2TwoDAViewer nwn2TwoDAViewer = tp.Control as NWN2TwoDAViewer;
			// A one-element array, because CreateNewPropertyPanel takes an array of objects.
			object[] objectsToViewModified = new object[1];
			object propertiesFor = null;
			string label = RMManager.GetString(this.GetType(), "ES_IxvaBex_tabbedViewers_PageChanged_sName2");
			NetDisplayWindow ndWindowToActivate = null;
			// Activates the new area tab's NetDisplay window and deactivates the windows of the
			// other area tabs in the active leaf. A window shared with the activated one is left
			// active.
			if (nwn2AreaViewer != null)
			{
				ndWindowToActivate = nwn2AreaViewer.ElectronPanel.NDWindow;
				if (ndWindowToActivate != null)
				{
					ndWindowToActivate.ActiveWindow = true;
				}
			}
			for (int i = 0; i < tg.ActiveLeaf.TabPages.Count; i++)
			{
				TabPage tabPage = tg.ActiveLeaf.TabPages[i];
				if (tabPage != tp)
				{
					NWN2AreaViewer nwn2AreaViewer2 = tabPage.Control as NWN2AreaViewer;
					if (nwn2AreaViewer2 != null && nwn2AreaViewer2.ElectronPanel.NDWindow != null)
					{
						NetDisplayWindow ndWindow = nwn2AreaViewer2.ElectronPanel.NDWindow;
						if (ndWindow != ndWindowToActivate)
						{
							ndWindow.ActiveWindow = false;
						}
					}
				}
			}
			// flag stays true except for an area viewer with selected objects. In that case the
			// panel is not replaced, so it keeps showing the current selection.
			bool flag = true;
			if (nwn2AreaViewer != null)
			{
				objectsToViewModified[0] = nwn2AreaViewer.Area;
				this.m_cAreaContents.Area = nwn2AreaViewer.Area;
				label = nwn2AreaViewer.Area.Name + " Properties";
				propertiesFor = this.m_cAreaContents.Area;
				flag = (nwn2AreaViewer.SelectedNDOs.Count == 0);
			}
			if (nwn2ConversationViewer != null)
			{
				objectsToViewModified[0] = nwn2ConversationViewer.Conversation;
				label = nwn2ConversationViewer.Conversation.Name + " Properties";
				propertiesFor = nwn2ConversationViewer.Conversation;
			}
			if (nwn2ScriptViewer != null)
			{
				objectsToViewModified[0] = nwn2ScriptViewer.Script;
				label = nwn2ScriptViewer.Script.Name + " Properties";
				propertiesFor = nwn2ScriptViewer.Script;
			}
			if (nwn2JournalViewer != null)
			{
				objectsToViewModified[0] = nwn2JournalViewer.Journal;
				label = "Journal Properties";
				propertiesFor = nwn2JournalViewer.Journal;
			}
			if (nwn2FactionViewer != null)
			{
				objectsToViewModified[0] = nwn2FactionViewer.Faction;
				label = "Faction Properties";
				propertiesFor = nwn2FactionViewer.Faction;
			}
			if (nwn2TwoDAViewer != null)
			{
				objectsToViewModified[0] = nwn2TwoDAViewer.File;
				label = nwn2TwoDAViewer.File.Name + " Properties";
				propertiesFor = nwn2TwoDAViewer.File;
			}
			// Undo and redo switch to the shown object's context; for an unrecognised viewer the
			// context is null.
			ActionManager.Manager.SwitchContext(propertiesFor);
			if (viewer != null)
			{
				viewer.OnViewerFocused();
			}
			// The property panel is replaced only for one of the six recognised viewer types.
			if (objectsToViewModified[0] != null && flag)
			{
				this.CreateNewPropertyPanel(objectsToViewModified, propertiesFor, false, label);
			}
		}

		private void tabbedViewers_PageCloseRequest(TabbedGroups tg, TGCloseRequestEventArgs e)
		{
			// Closing is cancelled whenever CloseTabPage, called with saving allowed, returns
			// false.
			e.Cancel = !this.CloseTabPage(e.TabPage, true);
		}

		public void tabbedViewers_OnContextMenuShowing(Crownwood.DotNetMagic.Controls.TabbedGroups tg, Crownwood.DotNetMagic.Controls.TGCloseRequestEventArgs e)
		{
			e.Cancel = false;
		}

		/// <summary>
		/// Finds the tab that hosts the viewer and closes it, allowing a save unless bForceNoSave
		/// is set. The page is removed only when the close succeeds. The search stops at the first
		/// match either way.
		/// </summary>
		public void CloseViewer(INWN2Viewer cViewer, bool bForceNoSave)
		{
			for (TabGroupLeaf tabGroupLeaf = this.tabbedViewers.FirstLeaf(); tabGroupLeaf != null; tabGroupLeaf = this.tabbedViewers.NextLeaf(tabGroupLeaf))
			{
				foreach (object obj in tabGroupLeaf.TabPages)
				{
					TabPage tabPage = (TabPage)obj;
					if (tabPage.Control == cViewer)
					{
						if (this.CloseTabPage(tabPage, !bForceNoSave))
						{
							tabGroupLeaf.TabPages.Remove(tabPage);
						}
						return;
					}
				}
			}
		}
	}
}
