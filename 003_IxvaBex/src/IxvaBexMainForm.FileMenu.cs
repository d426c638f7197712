/*
 * Carries out the main form's File and Edit menu commands: making, opening, saving, baking,
 * importing, exporting, running and compiling a module, plus undo and redo. Long operations share
 * one pattern: set m_bAutosaveTemporarilyDisabled, run a helper's Go method as the worker of a
 * ThreadedProgressDialog, and clear the flag in a finally block. Opening first offers to save the
 * current module, then calls CloseModule, and only if that succeeds loads the new one and attaches
 * handlers with SetupHandlersForGameResourceContainer. Bake-all calls DoMenuFileBake once per
 * area, using m_bBakingAll and m_cBakingAllView. Failures collected in the shared
 * NWN2AreaViewer.BrokenBakes list are reported by ShowBrokenBakes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;


using IxvaBex.Plugins;
using IxvaBex.NWN2.Views;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Campaign;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.UI;
using IxvaBex.NWN2.IO;
using IxvaBex.NWN2.Wizards;
using IxvaBex.NWN2.NetDisplay;
using IxvaBex.Data;
using DaltaVex.IO.ERF;
using DaltaVex.IO;
using DaltaVex.UI;
using DaltaVex.Utils;


namespace IxvaBex
{
	public partial class IxvaBexMainForm : System.Windows.Forms.Form
	{
        #region Private Methods

        #region Menus

        #region File
        /// <summary>
        /// Recomputes which File items are enabled each time the menu opens, so they match the
        /// module's current state.
        /// </summary>
        private void menuFile_Popup(object sender, System.EventArgs e)
        {
            UpdateFileMenuEnabledStates();
        }

        private void menuFileNewModule_Click(object sender, System.EventArgs e)
        {
            using (new DaltaVex.UI.OEIWaitCursor())
            {
                // The question is asked whether or not the module is dirty. Cancel keeps the
                // current module, Yes saves through the Save handler first, and No goes straight
                // on and drops unsaved changes.
                DialogResult cResult = MessageBox.Show(OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_menuFileNewModule_Click_cResult"), OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (cResult == DialogResult.Cancel)
                {
                    return;
                }

                if (cResult == DialogResult.Yes)
                    menuFileSave_Click(sender, e);

                DoNewModule(true);
            }
        }
        /// <summary>
        /// Replaces Module only if CloseModule agrees. The flag is passed on to CloseModule and
        /// also decides whether version control is told. The open handlers pass false when they
        /// recover from a failed open. Handlers are attached after the new module is assigned,
        /// because both setup calls take Module.
        /// </summary>
        public void DoNewModule(bool bUseVersionControlManager)
        {
            if (CloseModule(bUseVersionControlManager))
            {
                Module = new NWN2GameModule();
                if (bUseVersionControlManager)
                {
                    // Loading and loaded are sent back to back, with nothing loaded between them,
                    // for the empty module.
                    VersionControlManager.OnModuleLoading();
                    VersionControlManager.OnModuleLoaded();
                }

                SetupModuleCampaignIDHandler(Module);
                SetupHandlersForGameResourceContainer(Module);
            }
        }

        private void menuFileNewArea_Click(object sender, System.EventArgs e)
        {
            // The wizard starts with a temporary area name from the module and calls
            // newAreaEventCallback when it completes. It runs modally with the form as its owner.
            NWN2NewAreaWizard cWindow = new NWN2NewAreaWizard(IxvaBexMainForm.App.Module.GetTemporaryName(ModuleResourceType.Area));
            cWindow.cWizardCompleteHandler += new NWN2NewAreaWizard.AreaWizardCompletionHandler(this.newAreaEventCallback);
            cWindow.ShowDialog(IxvaBexMainForm.App);
        }

        /// <summary>
        /// Builds the area from the wizard's answers. An interior area gets no terrain and an
        /// exterior one gets terrain, because HasTerrain is always the opposite of bInterior. The
        /// one name becomes the Name, the Tag and the display name in the current language.
        /// </summary>
        private void newAreaEventCallback(String sName, System.Drawing.Size cSize, Boolean bInterior)
        {
            NWN2GameArea cArea = new NWN2GameArea();
            cArea.Size = cSize;
            cArea.HasTerrain = !bInterior;
            cArea.Interior = bInterior;
            cArea.Name = sName;
            cArea.Tag = sName;
            cArea.DisplayName[DaltaVex.Utils.BWLanguages.CurrentLanguage] = sName;

            NWN2GameModule cModule = IxvaBexMainForm.App.Module;
            // AddResource may hand back a different object than the one passed in. InitializeArea,
            // with the module's temp directory and repository, runs only when the same instance
            // comes back.
            NWN2GameArea cAddedArea = cModule.AddResource(cArea) as NWN2GameArea;
            if (cArea == cAddedArea)
            {
                cArea.InitializeArea(sName, cModule.TempDirectory, cModule.Repository);
            }
            // General area defaults are applied first. For an interior, every day/night stage is
            // then reset to interior values, so those values override the general defaults for the
            // stages.
            cArea.SetAreaTypePropertiesToDefault();
            if (bInterior)
            {
                foreach (DaltaVex.NetDisplay.DayNightStage cStage in cArea.DayNightStages)
                {
                    cStage.SetToDefaultInteriorValues();
                }
            }

            // Serialized after every property above is set, then the added resource is opened in a
            // viewer.
            cArea.OEISerialize();

            ShowResource(cAddedArea);
        }

        private void menuFileNewConversation_Click(object sender, EventArgs e)
        {
            AddFromFileMenu(m_cConversationTree);
        }

        private void menuFileNewScript_Click(object sender, System.EventArgs e)
        {
            AddFromFileMenu(m_cScriptTree);
        }

        /// <summary>
        /// AskWhere returns null when the user picks no container, and then nothing is added.
        /// Otherwise the given tree adds a new resource to that container, with null as the second
        /// argument, and the new resource is opened.
        /// </summary>
        private void AddFromFileMenu(NWN2ResourceTree cTree)
        {
            INWN2GameResourceContainer cContainer = NWN2ResourceTree.AskWhere(this);
            if (cContainer != null)
            {
                INWN2FileResource cResource = cTree.AddTo(cContainer, null);
                ShowResource(cResource);
            }

        }

        /// <summary>
        /// Autosave stays off for the whole command, including the file dialog. Any exception
        /// thrown in the try replaces the module with a blank one through DoNewModule(false), and
        /// the finally turns autosave back on on every path.
        /// </summary>
        private void menuFileOpen_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_bAutosaveTemporarilyDisabled = true;
                OpenFileDialog cOpenDialog = new OpenFileDialog();
                DirectoryInfo cDirInfo = new DirectoryInfo(ModulesDirectory);
                // Uses ModulesDirectory when that folder exists. Otherwise it uses the modules
                // folder under the user's Personal (Documents) folder.
                cOpenDialog.InitialDirectory = cDirInfo.Exists ? ModulesDirectory : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Neverwinter Nights 2/modules");
                cOpenDialog.Multiselect = false;
                cOpenDialog.ValidateNames = true;
                cOpenDialog.Filter = "Module files (*.mod)|*.mod|All files (*.*)|*.*";
                if (cOpenDialog.ShowDialog(this) != DialogResult.OK)
                    return;

                // Unlike New Module, this asks only when there are unsaved changes. Yes saves
                // through DoMenuFileSave, and Cancel returns before anything is closed.
                if (Module.Dirty)
                {
                    DialogResult cResult = MessageBox.Show(OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_menuFileOpen_Click_cResult"),  OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                    if (cResult == DialogResult.Cancel)
                    {
                        return;
                    }

                    if (cResult == DialogResult.Yes)
                        DoMenuFileSave();
                }
                // CloseModule may refuse. The current module then stays open and nothing is
                // loaded.
                if (CloseModule(true))
                {
                    // Search results from the closed module are cleared before the new one loads.
                    m_cConversationSearchResults.clear();
                    try
                    {
                        // Redraw of the three trees is suspended while the module loads. The
                        // finally pairs every BeginUpdate with an EndUpdate, even when the load
                        // throws.
                        m_cModuleAreaList.BeginUpdate();
                        m_cConversationTree.BeginUpdate();
                        m_cScriptTree.BeginUpdate();
                        // The helper gets the chosen path and the File location type, and its Go
                        // method is the dialog's worker. The handler setup below runs only after
                        // the modal dialog has closed.
                        ThreadedOpenHelper cHelper = new ThreadedOpenHelper(this, cOpenDialog.FileName, ModuleLocationType.File);
                        ThreadedProgressDialog cThreadDialog = new ThreadedProgressDialog();
                        cThreadDialog.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_menuFileOpen_Click_cProgressDialog_Text");
                        cThreadDialog.Message = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_menuFileOpen_Click_cProgressDialog_Message");
                        cThreadDialog.WorkerThread = new ThreadedProgressDialog.WorkerThreadDelegate(cHelper.Go);
                        cThreadDialog.ShowDialog();
                        // Handlers are attached to whatever Module holds once the progress dialog
                        // has closed.
                        SetupHandlersForGameResourceContainer(Module);
                    }

                    finally
                    {
                        m_cModuleAreaList.EndUpdate();
                        m_cConversationTree.EndUpdate();
                        m_cScriptTree.EndUpdate();
                    }
                    // Resets the last-autosave time to the current time, so the autosave interval
                    // is counted from this open.
                    ms_cLastAutoSaveTime = ms_cCurrentDateTime;
                }
            }
            catch (Exception)
            {
                DoNewModule(false);
            }

            finally
            {
                m_bAutosaveTemporarilyDisabled = false;
            }
        }

        /// <summary>
        /// Lets the user set the module's campaign, then updates the window title to show it.
        /// </summary>
        private void menuFileModuleCampaign_Click(object sender, EventArgs e)
        {
            ModuleCampaign.Ask(Module);
            ShowCampaignInTitle();
        }

        /// <summary>
        /// Works like the file open but with a folder. The dirty-module Yes answer goes through the
        /// Save menu handler, and the load is delegated to OpenFolderModule. Errors fall back to a
        /// blank module in the same way.
        /// </summary>
        private void menuFileOpenDirectory_Click(object sender, EventArgs e)
        {
            try
            {
                m_bAutosaveTemporarilyDisabled = true;
                FolderBrowserDialog cFolderDialog = new FolderBrowserDialog();
                DirectoryInfo cDirInfo = new DirectoryInfo(ModulesDirectory);
                cFolderDialog.SelectedPath = cDirInfo.Exists ? ModulesDirectory : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Neverwinter Nights 2/modules");
                cFolderDialog.ShowNewFolderButton = false;
                cFolderDialog.Description = "Select a module directory.";
                if (cFolderDialog.ShowDialog(this) != DialogResult.OK)
                    return;

                if (Module.Dirty)
                {
                    DialogResult cResult = MessageBox.Show(OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_menuFileOpenDirectory_Click_cResult"), OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                    if (cResult == DialogResult.Cancel)
                    {
                        return;
                    }

                    if (cResult == DialogResult.Yes)
                        menuFileSave_Click(sender, e);
                }
                if (CloseModule(true))
                {
                    OpenFolderModule(cFolderDialog.SelectedPath);
                    ms_cLastAutoSaveTime = ms_cCurrentDateTime;
                }
            }
            catch (Exception)
            {
                DoNewModule(false);
            }

            finally
            {
                m_bAutosaveTemporarilyDisabled = false;
            }
        }

        /// <summary>
        /// Neither closes the current module nor touches autosave; the menu handler does both
        /// before calling it. There is no catch here, so a failed load propagates to the caller
        /// after the trees' EndUpdate calls have run.
        /// </summary>
        public void OpenFolderModule(String sPath)
        {
            try
            {
                m_cModuleAreaList.BeginUpdate();
                m_cConversationTree.BeginUpdate();
                m_cScriptTree.BeginUpdate();
                // Same load path as the file open, but with the Directory location type.
                ThreadedOpenHelper cHelper = new ThreadedOpenHelper(this, sPath, ModuleLocationType.Directory);
                ThreadedProgressDialog cThreadDialog = new ThreadedProgressDialog();
                cThreadDialog.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_menuFileOpenDirectory_Click_cProgressDialog_Text");
                cThreadDialog.Message = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_menuFileOpenDirectory_Click_cProgressDialog_Message");
                cThreadDialog.WorkerThread = new ThreadedProgressDialog.WorkerThreadDelegate(cHelper.Go);
                cThreadDialog.ShowDialog();
                SetupHandlersForGameResourceContainer(Module);
            }
            finally
            {
                m_cModuleAreaList.EndUpdate();
                m_cConversationTree.EndUpdate();
                m_cScriptTree.EndUpdate();
            }
        }

        private void menuFileSave_Click(object sender, System.EventArgs e)
        {
            DoMenuFileSave();
        }

        /// <summary>
        /// Returns true once the save dialog has run, and false when version control vetoes or the
        /// target is not writable. A never-saved module returns the Save As result. Open panels are
        /// waited on before autosave is turned off. The finally turns autosave back on for the
        /// early returns too.
        /// </summary>
        public bool DoMenuFileSave()
        {
            try
            {
                WaitForPanelsToSave();

                m_bAutosaveTemporarilyDisabled = true;

                // An empty name or a temporary location means the module has never been saved, so
                // it goes through Save As.
                if (m_cModule.Name == String.Empty || m_cModule.LocationType == ModuleLocationType.Temporary)
                {
                    return DoMenuFileSaveAs();
                }

                // Version control can veto the save. Then nothing is written and false is
                // returned.
                if (!VersionControlManager.OnModuleSaving())
                {
                    return false;
                }

                // The module's current file name must be writable. If it is not, the message shows
                // that name appended to the localized text, and nothing is written.
                if (IsModuleWritable(m_cModule.FileName))
                {
                    // Saves to the same name and location type the module already has, so a folder
                    // module stays a folder.
                    ThreadedSaveHelper cHelper = new ThreadedSaveHelper(this, m_cModule.FileName, m_cModule.LocationType);
                    ThreadedProgressDialog cThreadDialog = new ThreadedProgressDialog();
                    cThreadDialog.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_DoMenuFileSave_cProgressDialog_Text");
                    cThreadDialog.Message = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_DoMenuFileSave_cProgressDialog_Message");
                    cThreadDialog.WorkerThread = new ThreadedProgressDialog.WorkerThreadDelegate(cHelper.Go);
                    cThreadDialog.ShowDialog();
                }
                else
                {
                    MessageBox.Show(OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_DoMenuFileSave_MessageBox") + m_cModule.FileName);
                    return false;
                }
            }
            finally
            {
                m_bAutosaveTemporarilyDisabled = false;
            }

            return true;           
        }

        private void menuFileBake_Click(object sender, System.EventArgs e)
        {
            // Marks the module dirty, then bakes with both the confirmation prompt and the module
            // save switched on.
            Module.Dirty = true;
            DoMenuFileBake(true, true);
        }

        /// <summary>
        /// Returns false when the user answers No or the module file is not writable, and true
        /// after the bake dialog has run. bSaveModule is passed through to the bake helper.
        /// BakeAllArea calls this with both flags false, so each area bakes with no prompt and no
        /// module save.
        /// </summary>
        public Boolean DoMenuFileBake(bool bPrompt, bool bSaveModule)
        {
            if (bPrompt)
            {
                DialogResult cResult = MessageBox.Show(OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_DoMenuFileBake_MessageBox2"), OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (cResult == DialogResult.No)
                    return false;
            }
            
            try
            {
                m_bAutosaveTemporarilyDisabled = true;

                // Every open viewer's contents are saved before the bake starts.
                SaveAllViewers(true);

                if (IsModuleWritable(m_cModule.FileName))
                {
                    ThreadedBakeHelper cHelper = new ThreadedBakeHelper(this, m_cModule.FileName, m_cModule.LocationType, bSaveModule);
                    ThreadedProgressDialog cThreadDialog = new ThreadedProgressDialog();
                    cThreadDialog.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_DoMenuFileBake_cProgressDialog_Text");
                    cThreadDialog.Message = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_DoMenuFileBake_cProgressDialog_Message");
                    cThreadDialog.WorkerThread = new ThreadedProgressDialog.WorkerThreadDelegate(cHelper.Go);
                    cThreadDialog.ShowDialog();
                    // During a bake-all run, m_bBakingAll is true and the report is left to
                    // DoBakeAll's finally. The user then sees one combined list rather than one
                    // message per area.
                    if (!m_bBakingAll)
                    {
                        ShowBrokenBakes();
                    }
                }
                else
                {
                    MessageBox.Show(OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_DoMenuFileBake_MessageBox") + m_cModule.FileName);
                    return false;
                }
            }
            finally
            {
                m_bAutosaveTemporarilyDisabled = false;
            }

            return true;
        }

        private void menuButtonItemBakeAll_Activate(object sender, EventArgs e)
        {
            DoBakeAll(true, true);
        }

        /// <summary>
        /// Returns false when the user declines or when any exception is thrown; an exception is
        /// logged. It returns true after all areas are baked and the optional save has run. The
        /// finally clears both bake-all fields and reports broken bakes even after an exception, so
        /// failures noted before the error are still shown.
        /// </summary>
        public bool DoBakeAll(bool bShowConfirmation, bool bSaveAfterwards)
        {
            if (bShowConfirmation)
            {
                DialogResult cResult = MessageBox.Show(OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_DoBakeAll_Confirm"), OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (cResult == DialogResult.No)
                    return false;
            }
            
            try
            {
                m_bAutosaveTemporarilyDisabled = true;
                m_bBakingAll = true;
                // The area order is fixed once, before any baking, by OpenAreasFirst.
                foreach (NWN2GameArea cArea in OpenAreasFirst())
                {
                    BakeAllArea(cArea);
                }

                if (bSaveAfterwards)
                {
                    // DoMenuFileSave may turn into Save As for a module that has never been saved.
                    DoMenuFileSave();
                }

                return true;
            }
            catch (Exception cDobbyDidIt)
            {
                DaltaVex.IO.TORMERENExceptionLogger.LogException(cDobbyDidIt);
                return false;
            }
            finally
            {
                m_bAutosaveTemporarilyDisabled = false;
                m_bBakingAll = false;
                m_cBakingAllView = null;
                ShowBrokenBakes();
            }
        }

        // Areas that already have an open viewer come first, then the rest.
        private List<NWN2GameArea> OpenAreasFirst()
        {
            // Each group keeps the order of Module.Areas.Values. Example: A (open), B, C (open)
            // gives A, C, B.
            List<NWN2GameArea> cOpened = new List<NWN2GameArea>();
            List<NWN2GameArea> cRest = new List<NWN2GameArea>();
            foreach (NWN2GameArea cArea in Module.Areas.Values)
            {
                (GetViewerForResource(cArea) != null ? cOpened : cRest).Add(cArea);
            }
            cOpened.AddRange(cRest);
            return cOpened;
        }

        /// <summary>
        /// ShowResource opens the area, and the viewer is then looked up. If none is found, the
        /// area is recorded as not baked and skipped. m_cBakingAllView is set only around this one
        /// bake. If the bake throws, it stays set until DoBakeAll's finally clears it. The viewer
        /// is closed afterwards, including viewers that were open before the run.
        /// </summary>
        private void BakeAllArea(NWN2GameArea cArea)
        {
            ShowResource(cArea);
            NWN2AreaViewer cView = GetViewerForResource(cArea) as NWN2AreaViewer;
            if (cView == null)
            {
                // The area did not open: note it and carry on with the rest.
                NoteNotOpened(cArea);
                return;
            }

            // Asks the display manager for a frame before the bake starts.
            NWN2NetDisplayManager.Instance.RequestFrame();

            m_cBakingAllView = cView;
            DoMenuFileBake(false, false);
            m_cBakingAllView = null;

            // Close this area's viewer as soon as it has been baked.
            CloseViewer(cView, true);
        }

        private void NoteNotOpened(NWN2GameArea cArea)
        {
            // BrokenBakes is a static list shared with the area viewer, so every access in this
            // file takes a lock on the list itself.
            lock (NWN2AreaViewer.BrokenBakes)
            {
                NWN2AreaViewer.BrokenBakes.Add(cArea.Name + ": it did not open, so it was not baked");
            }
        }

        // Tells the user which areas failed to bake, then clears the list.
        private static void ShowBrokenBakes()
        {
            // The text is built and the list cleared inside the lock. The modal box is shown after
            // the lock is released, so other code that locks the list is not blocked while it is
            // open. An empty list returns with no message. Two entries come out as two lines
            // joined by "\n".
            string sNames;
            lock (NWN2AreaViewer.BrokenBakes)
            {
                if (NWN2AreaViewer.BrokenBakes.Count == 0)
                    return;
                sNames = string.Join("\n", NWN2AreaViewer.BrokenBakes);
                NWN2AreaViewer.BrokenBakes.Clear();
            }

            MessageBox.Show(
                "These areas did not bake right, so players may not be able to enter them. " +
                "Each was baked 3 times and checked; where an area had a bake before, that one was kept.\n\n" +
                "Open the area, check that its ground shows, and bake it again.\n\n" + sNames,
                "LAMB", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Returns false when the user cancels, when the chosen file is not writable, or when
        /// version control vetoes. Here writability is checked before version control, the reverse
        /// of DoMenuFileSave.
        /// </summary>
        private bool DoMenuFileSaveAs()
        {
            try
            {
                WaitForPanelsToSave();

                m_bAutosaveTemporarilyDisabled = true;
                SaveFileDialog cSaveDialog = new SaveFileDialog();
                cSaveDialog.CheckPathExists = true;
                cSaveDialog.OverwritePrompt = true;
                cSaveDialog.Filter = "Module files (*.mod)|*.mod";
                cSaveDialog.InitialDirectory = ModulesDirectory;

                if (cSaveDialog.ShowDialog() == DialogResult.OK)
                {
                    if (IsModuleWritable(cSaveDialog.FileName))
                    {
                        if (!VersionControlManager.OnModuleSaving())
                        {
                            return false;
                        }

                        // Save As always writes a single module file, even if the module was
                        // loaded from a folder.
                        ThreadedSaveHelper cHelper = new ThreadedSaveHelper(this, cSaveDialog.FileName, ModuleLocationType.File);
                        ThreadedProgressDialog cThreadDialog = new ThreadedProgressDialog();
                        cThreadDialog.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_DoMenuFileSaveAs_cProgressDialog_Text");
                        cThreadDialog.Message = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_DoMenuFileSaveAs_cProgressDialog_Message");
                        cThreadDialog.WorkerThread = new ThreadedProgressDialog.WorkerThreadDelegate(cHelper.Go);
                        cThreadDialog.ShowDialog();
                    }
                    else
                    {
                        MessageBox.Show(OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_DoMenuFileSaveAs_MessageBox") + cSaveDialog.FileName);
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            finally
            {
                m_bAutosaveTemporarilyDisabled = false;
            }

            return true;
        }

        private void menuFileSaveAs_Click(object sender, System.EventArgs e)
        {
            DoMenuFileSaveAs();
        }

        /// <summary>
        /// Saves the module as a folder named in the directory dialog. A version-control veto
        /// returns quietly, and no writability check is made. Autosave handling matches the other
        /// saves.
        /// </summary>
        private void menuFileSaveDirectory_Click(object sender, EventArgs e)
        {
            try
            {
                WaitForPanelsToSave();

                m_bAutosaveTemporarilyDisabled = true;
                NWN2SaveDirectoryDialog cSaveDialog = new NWN2SaveDirectoryDialog();
                if (cSaveDialog.ShowDialog() == DialogResult.OK)
                {
                    if (!VersionControlManager.OnModuleSaving())
                    {
                        return;
                    }

                    ThreadedSaveHelper cHelper = new ThreadedSaveHelper(this, cSaveDialog.DirectoryName, ModuleLocationType.Directory);
                    ThreadedProgressDialog cThreadDialog = new ThreadedProgressDialog();
                    cThreadDialog.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_menuFileSaveDirectory_Click_cProgressDialog_Text");
                    cThreadDialog.Message = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_menuFileSaveDirectory_Click_cProgressDialog_Message");
                    cThreadDialog.WorkerThread = new ThreadedProgressDialog.WorkerThreadDelegate(cHelper.Go);
                    cThreadDialog.ShowDialog();
                }
            }
            finally
            {
                m_bAutosaveTemporarilyDisabled = false;
            }
        }

        private void menuFileCloseTab_Click(object sender, EventArgs e)
        {

            // The && order means CloseTabPage is called only when there is both an active page and
            // an active leaf. The page is removed only if CloseTabPage returns true.
            if (tabbedViewers.ActiveTabPage != null
                && tabbedViewers.ActiveLeaf != null
                && CloseTabPage(tabbedViewers.ActiveTabPage, true))
            {
                tabbedViewers.ActiveLeaf.TabPages.Remove(tabbedViewers.ActiveTabPage);
            }
        }

        /// <summary>
        /// Several ERF files can be chosen. The module is marked dirty before any import runs.
        /// </summary>
        private void menuFileImport_Click(System.Object sender, System.EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog cOpenDialog = new System.Windows.Forms.OpenFileDialog();
            cOpenDialog.Filter = "Encapsulated Resource Files (*.erf)|*.erf";
            cOpenDialog.Multiselect = true;
            if (cOpenDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;

            Module.Dirty = true;
            foreach (String sFileName in cOpenDialog.FileNames)
            {
                // Each archive is registered with the resource manager only for the length of its
                // import, then removed. The using block disposes the archive afterwards.
                using (ERFResourceRepository cResourceMap = new ERFResourceRepository(sFileName))
                {
                    ResourceManager.Instance.AddRepository(cResourceMap);
                    m_cModule.ImportResources(cResourceMap);
                    ResourceManager.Instance.RemoveRepository(cResourceMap);
                }
            }
        }
        
			
		/// <summary>
		/// Two dialogs must both be accepted. The first picks the exportables and the second picks
		/// the target .erf. The chosen resources are then gathered, copied to temp files, packed
		/// into the archive, and the temp files are removed.
		/// </summary>
		private void menuFileExport_Click(System.Object sender, System.EventArgs args)
		{
            NWN2ExportDialog cListDlg = new NWN2ExportDialog();
            if (cListDlg.ShowDialog() != DialogResult.OK)
                return;

            SaveFileDialog cSaveDialog = new SaveFileDialog();
			cSaveDialog.Filter = "Encapsulated resource files (*.erf)|*.erf";

            if (cSaveDialog.ShowDialog() != DialogResult.OK)
                return;

            ResourceEntryCollection cResourcesToExport = new ResourceEntryCollection();

            // Starts at the default answer. Each viewer's SaveContents result is handed to the
            // next call, so an answer given for one viewer carries on to the later ones.
            OEIMessageBoxResult eExportNWSync = default(OEIMessageBoxResult);

            foreach (INWN2Exportable cExportable in cListDlg.Exportables)
            {
                INWN2Viewer cViewer = GetViewerForResource(cExportable);

                if (cViewer != null)
                {
                    eExportNWSync = cViewer.SaveContents(false, eExportNWSync);
                }

                // Blueprints are serialized before their resources are listed.
                if (cExportable is INWN2Blueprint)
                {
                    (cExportable as INWN2Blueprint).OEISerialize();
                }

                foreach (DaltaVex.IO.IResourceEntry cResource in cExportable.GetResourcesToExport())
                {
                    // The Contains checks keep each entry once when several exportables share a
                    // resource or dependency.
                    if (!cResourcesToExport.Contains(cResource))
                    {
                        cResourcesToExport.Add(cResource);
                    }
                }

                // A stub that is not loaded is loaded with Demand so its dependencies can be
                // listed, then released afterwards. A stub that was already loaded stays loaded.
                IStubEditable cStub = cExportable as IStubEditable;
                bool bResourceLoaded = false;
                if(cStub != null)
                {
                    bResourceLoaded = cStub.Loaded;
                    if(!bResourceLoaded)
                    {
                        cStub.Demand();
                    }
                }

                foreach (DaltaVex.IO.IResourceEntry cResource in cExportable.GetResourceDependencies())
                {
                    // Only dependencies stored in the module's own repository are added. Those
                    // from other repositories are left out.
                    if (cResource.Repository == Module.Repository)
                    {
                        if (!cResourcesToExport.Contains(cResource))
                        {
                            cResourcesToExport.Add(cResource);
                        }
                    }
                }

                if(!bResourceLoaded && cStub != null)
                {
                    cStub.Release();
                }
            }
           
            string sTemp = Path.GetTempPath();
            using (ERFFile cRepository = new ERFFile())
            {

                Crownwood.DotNetMagic.Docking.StringCollection cTempFileList = new Crownwood.DotNetMagic.Docking.StringCollection();
                foreach (DaltaVex.IO.IResourceEntry cResource in cResourcesToExport)
                {
                    try
                    {
                        // Each resource is copied to the temp folder under its FullName. A failure
                        // shows the resource name and exception, and that resource is skipped. The
                        // finally releases every resource, whether it failed or succeeded.
                        Stream cResourceBytes = cResource.GetStream(false);
                        string sFile = Path.Combine(sTemp, cResource.FullName);

                        CommonUtils.WriteStreamToFile(cResourceBytes, sFile);

                        cTempFileList.Add(sFile);
                        ERFResource cNewResource = new ERFResource();
                        cNewResource.DiskFilename = sFile;

                        cRepository.Resources.Add(cNewResource);
                    }
                    catch (Exception eResourceException)
                    {
                        MessageBox.Show(String.Format(OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_menuFileExport_Click_MessageBox"),cResource.FullName) + " " + Environment.NewLine + eResourceException.ToString());
                        continue;
                    }
                    finally
                    {
                        cResource.Release();
                    }
                }
                // The archive entries point at the temp files through DiskFilename, so the files
                // are deleted only after Save. A file that fails to delete is reported, and the
                // rest are still deleted.
                cRepository.Save(cSaveDialog.FileName);

                foreach (string sFile in cTempFileList)
                {
                    try
                    {
                        File.Delete(sFile);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(String.Format(OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_menuFileExport_Click_MessageBox2"), sFile) + Environment.NewLine + e.ToString());
                    }
                }
            }
		}

		private void menuFileRunModule_Click(object sender, System.EventArgs e)
		{
            // Runs with no waypoint and all start options off.
            RunModule(String.Empty, false, false, false);
		}

        public void RunModule(String sWaypointName, Boolean bDisableOnClientEnter, Boolean bStartPaused, Boolean bStartInFreeCamera)
        {
            // The module is saved first. If the save fails or is cancelled, the game is not
            // started.
            if (!DoMenuFileSave())
                return;

            if (IxvaBexPreferences.Instance.General.BakeWarning)
            {
                TORMERENMessageBox cWarningBox = new TORMERENMessageBox();
                cWarningBox.MessageText = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_BakeWarning_MessageBox1");
                cWarningBox.MessageBoxCaption = OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption");
                cWarningBox.Buttons = TORMERENMessageBoxButtons.OKCancel;
                cWarningBox.CheckBox1.Visible = true;
                cWarningBox.CheckBox1.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_BakeWarning_CheckBox1");
                cWarningBox.ShowDialog();
                // The "don't warn again" checkbox is stored even when the user then cancels.
                IxvaBexPreferences.Instance.General.BakeWarning = !cWarningBox.CheckBox1.Checked;
                if (cWarningBox.Result == OEIMessageBoxResult.Cancel)
                    return;
            }
            
            Process cProc = new Process();

            // The game executable named "nwn2" is run from the resource manager's base directory,
            // which is also the working directory.
            cProc.StartInfo.WorkingDirectory = ResourceManager.Instance.BaseDirectory;
            cProc.StartInfo.FileName = Path.Combine( ResourceManager.Instance.BaseDirectory, "nwn2");

            String sCmdLine = String.Empty;

            // Each option starts with its own leading space, so it can be appended straight after
            // the module name. Example: a folder module "MyMod", waypoint "wp_a" and bStartPaused
            // give "-moduledir MyMod -waypoint wp_a -startpaused".
            if(sWaypointName != String.Empty)
            {
                sCmdLine = sCmdLine + " -waypoint " + sWaypointName;
            }

            if (bDisableOnClientEnter)
            {
                sCmdLine = sCmdLine + " -disableoncliententer";
            }

            if (bStartPaused)
            {
                sCmdLine = sCmdLine + " -startpaused";
            }

            if(bStartInFreeCamera)
            {
                sCmdLine = sCmdLine + " -startinfreecam";
            }

            // Folder modules are passed with -moduledir, and file modules with -module, both using
            // the module name.
            if (Module.LocationType == ModuleLocationType.Directory)
            {
                cProc.StartInfo.Arguments = "-moduledir " + m_cModule.Name + sCmdLine;
            }
            else
            {
                cProc.StartInfo.Arguments = "-module " + m_cModule.Name + sCmdLine;
            }

            
            try
            {
                // A start failure is shown to the user with the exception text, not thrown.
                cProc.Start();
            }
            catch (Exception e)
            {
                MessageBox.Show(OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_RunModule_MessageBox") + e.ToString());
            }
        }

        private void menuFileVerifyModule_Click(object sender, EventArgs e)
        {
            // Viewers are saved first so the full verification checks the current edits.
            SaveAllViewers(false);
            RunVerification(NWN2ModuleVerificationType.Full);
        }

        /// <summary>
        /// bClose stays true unless the user chose Yes and the save did not succeed; the
        /// application then stays open. Preferences are shut down with the docking manager before
        /// the application exits.
        /// </summary>
        private void menuFileExit_Click(object sender, System.EventArgs e)
        {
			bool bClose = true;
            if (Module.Dirty)
            {
                DialogResult cResult = MessageBox.Show(OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_menuFileExit_Click_cResult"), OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (cResult == DialogResult.Cancel)
                {
                    return;
                }

                // The answer is given: closing the window below does not ask again.
                if (cResult == DialogResult.No)
                    Module.Dirty = false;

                if (cResult == DialogResult.Yes)
                    if (!DoMenuFileSave())
                    {
                        bClose = false;
                    }

            }

			if (bClose == true)
			{
                IxvaBexPreferences.Instance.Shutdown(App.m_cDockingManager);
				Application.Exit();
			}
        }

        /// <summary>
        /// Stages the module's client content for download through the shared content dialog.
        /// </summary>
        private void menuFileStageSharedContent_Click(object sender, EventArgs e)
        {
            // The dialog gets the shared content manager and the current module, and is owned by
            // the form.
            new IxvaBex.NWN2.Dialogs.Autodownloader.NWN2StageClientContentDialog(m_contentManager, Module).ShowDialog(this);
        }

        private void menuFileManageDownloadServers_Activate(object sender, EventArgs e)
        {
            new IxvaBex.NWN2.Dialogs.Autodownloader.NWN2DownloadServerSetupDialog(m_contentManager).ShowDialog(this);
        }

        /// <summary>
        /// Reads the module's and the active campaign's content lists behind a progress dialog,
        /// then opens the server staging dialog.
        /// </summary>
        private void menuFileStageServerContent_Click(object sender, EventArgs e)
        {
            // The active campaign is read on the UI thread before the worker starts. If there is
            // none, null is passed in place of a campaign repository.
            NWN2Campaign cCampaign = NWN2CampaignManager.Instance.ActiveCampaign;
            ThreadedProgressDialog cThreadDialog = new ThreadedProgressDialog();
            cThreadDialog.Text = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_menuFileStageServerContent_Click_cProgressDialog_Text");
            cThreadDialog.Message = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_menuFileStageServerContent_Click_cProgressDialog_Message");
            cThreadDialog.WorkerThread = delegate()
            {
                // The module's list is initialized before the campaign's. The staging dialog opens
                // only after the progress dialog has closed.
                m_contentManager.InitializeModule(Module.Repository);
                m_contentManager.InitializeCampaign((cCampaign == null) ? null : cCampaign.Repository);
            };
            cThreadDialog.ShowDialog(this);

            new IxvaBex.NWN2.Dialogs.Autodownloader.NWN2StageServerContentDialog(m_contentManager, Module).ShowDialog(this);
        }

        /// <summary>
        /// Opens a conversation, script or area that the resource manager knows, picked in the
        /// session's open resource dialog.
        /// </summary>
        private void menuButtonOpenConvoScript_Activate(object sender, EventArgs e)
        {
            // The same dialog instance is reused each time. Cancelling returns without opening
            // anything.
            if (pOpenResxDlg.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            ArrayList cNames = new ArrayList();
            foreach (IResourceEntry cEntry in pOpenResxDlg.SelectedResources)
            {
                DirectoryResourceEntry cFileEntry = cEntry as DirectoryResourceEntry;
                // Directory entries are opened by their Filename and all other entries by
                // FullName.
                cNames.Add((cFileEntry != null) ? cFileEntry.Filename : cEntry.FullName);
            }
            ShowResources(cNames);
        }

        /// <summary>
        /// Compiles every script of the module and lists the failures in the verify output.
        /// </summary>
        private void menuFileCompileAll_Activate(object sender, EventArgs e)
        {
            // Viewers are saved first so the compile sees unsaved edits. The script values are
            // copied into a list.
            SaveAllViewers(false);
            List<NWN2GameScript> cScripts = new List<NWN2GameScript>();
            foreach (NWN2GameScript cScript in Module.Scripts.Values)
            {
                cScripts.Add(cScript);
            }
            CompileScripts(cScripts);
        }

        /// <summary>
        /// Compiles the scripts open in script viewers.
        /// </summary>
        private void menuFileCompileOpen_Activate(object sender, EventArgs e)
        {
            // Only script viewers count. Each one is saved with a Yes answer before its script is
            // queued, and other viewers are ignored.
            List<NWN2GameScript> cScripts = new List<NWN2GameScript>();
            foreach (INWN2Viewer cViewer in GetAllViewers())
            {
                NWN2ScriptViewer cScriptViewer = cViewer as NWN2ScriptViewer;
                if (cScriptViewer != null)
                {
                    cScriptViewer.SaveContents(false, OEIMessageBoxResult.Yes);
                    cScripts.Add(cScriptViewer.Script);
                }
            }
            CompileScripts(cScripts);
        }

        /// <summary>
        /// Each script is compiled in the folder that holds it, else the module's folder. Every
        /// result goes to the verify output: an error line for a failure, one line for a success.
        /// </summary>
        private void CompileScripts(List<NWN2GameScript> cScripts)
        {
            using (new OEIWaitCursor())
            {
                // The verify pane is shown and cleared even when the list is empty.
                m_cDockingManager.ShowContent(m_cVerifyContent);
                m_cVerifyOutput.ClearVerifyOutput();
                foreach (NWN2GameScript cScript in cScripts)
                {
                    // An empty string from Compile means success. Any other text is the failure
                    // message and is added after the script name.
                    string sMessage = Compile(cScript.Name, ScriptFolder(cScript, Module.Repository.DirectoryName));
                    if (sMessage == string.Empty)
                    {
                        m_cVerifyOutput.AddResult(NWN2VerifyOutputType.Information, cScript.Name);
                    }
                    else
                    {
                        m_cVerifyOutput.AddResult(NWN2VerifyOutputType.Error, cScript.Name + ": " + sMessage);
                    }
                }
            }
        }

        /// <summary>
        /// Makes the content manager that stages shared content, with the staging folders of the
        /// general preferences. A manager that can't make those folders is reported and made in
        /// the temporary folder instead.
        /// </summary>
        private void loadContentManager()
        {
            // If the fallback constructor also throws, the exception leaves this method.
            IxvaBexGeneralPreferences cGeneral = IxvaBexPreferences.Instance.General;
            try
            {
                m_contentManager = new DaltaVex.Downloader.ContentManager(cGeneral.ClientContentStagingPath, cGeneral.ServerContentStagingPath);
            }
            catch (Exception e)
            {
                MessageBox.Show(OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_ContentManagerLoadError_Message") + Environment.NewLine + e.Message, OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Example: a temp folder of C:\Temp gives staging folders C:\Temp\LAMB\client and
                // C:\Temp\LAMB\server.
                string sTemp = Path.Combine(Path.GetTempPath(), "LAMB");
                m_contentManager = new DaltaVex.Downloader.ContentManager(Path.Combine(sTemp, "client"), Path.Combine(sTemp, "server"));
            }
        }

        #endregion

        #region Edit

        private void menuEdit_BeforePopup(object sender, TD.SandBar.MenuPopupEventArgs e)
        {
            // Recomputes the Edit menu's enabled states just before it opens.
            UpdateEditMenuEnabledStates();
        }

        /// <summary>
        /// Does nothing when no window has focus. If the focus chain holds a script editor,
        /// DoesFocusChainContainTypes fills cChildFocusedWindow through ref, and only that editor's
        /// text is undone. Otherwise a move in progress is finished, the global action is undone,
        /// and the property grids are refreshed to show the reverted values.
        /// </summary>
        private void menuEditUndo_Click(object sender, System.EventArgs e)
        {
            using (new DaltaVex.UI.OEIWaitCursor())
            {
                System.Windows.Forms.Control cChildFocusedWindow = null;
                System.Windows.Forms.Control cFocusedWindow = GetFocusedWindow();
                if (cFocusedWindow == null)
                {
                    return;
                }

                Type[] tTypes = { typeof(QWhale.Editor.SyntaxEdit) };

                if (DaltaVex.Utils.CommonUtils.DoesFocusChainContainTypes(cFocusedWindow, ref cChildFocusedWindow, tTypes))
                {
                    QWhale.Editor.SyntaxEdit cCurrentEditBox = cChildFocusedWindow as QWhale.Editor.SyntaxEdit;
                    if (cCurrentEditBox != null)
                    {
                        cCurrentEditBox.Source.Undo();
                        return;
                    }
                }
                else
                {
                    FinishMoveStep();
                    DaltaVex.Actions.ActionManager.Manager.UndoAction();
                    RefreshAllPropertyGrids();
                }
            }
        }

        /// <summary>
        /// Mirrors undo: a focused script editor redoes its own text, and otherwise the move is
        /// finished, the global action is redone, and the grids are refreshed.
        /// </summary>
        private void menuEditRedo_Click(object sender, System.EventArgs e)
        {
            using (new DaltaVex.UI.OEIWaitCursor())
            {
                System.Windows.Forms.Control cChildFocusedWindow = null;
                System.Windows.Forms.Control cFocusedWindow = GetFocusedWindow();
                if (cFocusedWindow == null)
                {
                    return;
                }

                Type[] tTypes = { typeof(QWhale.Editor.SyntaxEdit) };

                if (DaltaVex.Utils.CommonUtils.DoesFocusChainContainTypes(cFocusedWindow, ref cChildFocusedWindow, tTypes))
                {
                    QWhale.Editor.SyntaxEdit cCurrentEditBox = cChildFocusedWindow as QWhale.Editor.SyntaxEdit;
                    if (cCurrentEditBox != null)
                    {
                        cCurrentEditBox.Source.Redo();
                        return;
                    }
                }
                else
                {
                    FinishMoveStep();
                    DaltaVex.Actions.ActionManager.Manager.RedoAction();
                    RefreshAllPropertyGrids();
                }
            }
        }

        // Finishes a move in progress in the active area before undo/redo.
        private void FinishMoveStep()
        {
            // If the active viewer is not an area viewer, the cast gives null and nothing is done.
            NWN2AreaViewer cArea = GetActiveViewer() as NWN2AreaViewer;
            if (cArea != null) cArea.FinishMoveStep();
        }
        #endregion
        #endregion 
        #endregion
    }
}
