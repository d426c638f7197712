/*
 * Hosts the visual-effect editor window: a tabbed area where each tab holds an editor control for
 * one effect resource (a special effect group, a trail, or one of the other display-object kinds),
 * plus File and Edit menus that drive them. Resources are either created by the File New items or
 * loaded from disk by extension. They go to ShowResources, which builds the matching editor and
 * adds it to the active tab leaf; the new viewer is then registered in m_cViewerToFilename. That
 * map is the shared state that decides whether Save writes to a known path or falls through to
 * Save As, and what each tab is titled. Closing a tab, or the whole form, offers to save, then
 * closes and disposes the viewer and drops its undo context. Edit menu commands go first to the
 * CommonUtils default handlers and only then to the focused control's IClipboardSupport.
 */
#region Using Directives
using Crownwood.DotNetMagic.Controls;
using IxvaBex.NWN2.Views;
using DaltaVex.Actions;
using DaltaVex.IO;
using DaltaVex.NetDisplay;
using DaltaVex.UI;
using DaltaVex.Utils;
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using TD.SandBar;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;
#endregion

namespace VFXEditorPlugin
{
    /// <summary>
    /// Summary description for VFXEditorForm.
    /// </summary>
    public class VFXEditorForm : System.Windows.Forms.Form
    {
        #region defines
        /// <summary>
        /// Per-kind cap on open editor tabs, checked in ShowResources. Particle systems, line
        /// particle systems, lightning, beams and billboards all share the GenericEffectEditorForm
        /// count, so together they get 3 tabs. Trails and SEF groups each get their own 3, so at
        /// most 9 editor tabs exist at once.
        /// </summary>
        private const int MaxNumWindowForEachEffect = 3;
        #endregion

        #region Instance Variables

        /// <summary>
        /// Maps viewers to their disk filenames. If the viewer is one that hasn't been saved yet, it will
        /// have string.Empty as its filename. Yes, I know we should be maintaining a more proper linked list of
        /// TabPages to viewers and their underlying data, but I don't have a *ton* of time, and if we have to, we
        /// can revisit later.
        /// </summary>
        private Hashtable m_cViewerToFilename = new Hashtable();

        #endregion

        #region Constructors

        /// <summary>
        /// Only builds the designer layout and wires the menu and tab events. No viewer exists
        /// until a New or Open command runs.
        /// </summary>
        public VFXEditorForm()
        {
            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The designer container is only disposed on the managed path (disposing true). The
            // base Form disposal runs in both cases.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VFXEditorForm));
            this.sandBarManager1 = new TD.SandBar.SandBarManager();
            this.leftSandBarDock = new TD.SandBar.ToolBarContainer();
            this.rightSandBarDock = new TD.SandBar.ToolBarContainer();
            this.bottomSandBarDock = new TD.SandBar.ToolBarContainer();
            this.topSandBarDock = new TD.SandBar.ToolBarContainer();
            this.graphicsPreferencesToolBar1 = new IxvaBex.NWN2.UI.GraphicsPreferencesToolBar();
            this.menuBar1 = new TD.SandBar.MenuBar();
            this.menuFile = new TD.SandBar.MenuBarItem();
            this.menuFileNew = new TD.SandBar.MenuButtonItem();
            this.menuFileNewSpecialEffectFile = new TD.SandBar.MenuButtonItem();
            this.menuFileNewParticleSystem = new TD.SandBar.MenuButtonItem();
            this.menuFileNewLineParticleSystem = new TD.SandBar.MenuButtonItem();
            this.menuFileNewLightning = new TD.SandBar.MenuButtonItem();
            this.menuFileNewBeam = new TD.SandBar.MenuButtonItem();
            this.menuFileNewBillboard = new TD.SandBar.MenuButtonItem();
            this.menuFileNewTrail = new TD.SandBar.MenuButtonItem();
            this.menuFileOpen = new TD.SandBar.MenuButtonItem();
            this.menuFileSave = new TD.SandBar.MenuButtonItem();
            this.menuFileSaveAs = new TD.SandBar.MenuButtonItem();
            this.menuFileExit = new TD.SandBar.MenuButtonItem();
            this.menuEdit = new TD.SandBar.MenuBarItem();
            this.menuEditUndo = new TD.SandBar.MenuButtonItem();
            this.menuEditRedo = new TD.SandBar.MenuButtonItem();
            this.menuEditCut = new TD.SandBar.MenuButtonItem();
            this.menuEditCopy = new TD.SandBar.MenuButtonItem();
            this.menuEditPaste = new TD.SandBar.MenuButtonItem();
            this.tabbedGroups = new Crownwood.DotNetMagic.Controls.TabbedGroups();
            this.menuFileClose = new TD.SandBar.MenuButtonItem();
            this.topSandBarDock.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabbedGroups)).BeginInit();
            this.SuspendLayout();
            // 
            // sandBarManager1
            // 
            this.sandBarManager1.OwnerForm = this;
            // 
            // leftSandBarDock
            // 
            resources.ApplyResources(this.leftSandBarDock, "leftSandBarDock");
            this.leftSandBarDock.Guid = new System.Guid("6604f167-eb4e-4c23-b29a-ccd64377fcfc");
            this.leftSandBarDock.Manager = this.sandBarManager1;
            this.leftSandBarDock.Name = "leftSandBarDock";
            // 
            // rightSandBarDock
            // 
            resources.ApplyResources(this.rightSandBarDock, "rightSandBarDock");
            this.rightSandBarDock.Guid = new System.Guid("6380cfe0-7d11-4a65-804e-42f518154856");
            this.rightSandBarDock.Manager = this.sandBarManager1;
            this.rightSandBarDock.Name = "rightSandBarDock";
            // 
            // bottomSandBarDock
            // 
            resources.ApplyResources(this.bottomSandBarDock, "bottomSandBarDock");
            this.bottomSandBarDock.Guid = new System.Guid("aca30143-db2c-4bcb-91e6-f07237978e33");
            this.bottomSandBarDock.Manager = this.sandBarManager1;
            this.bottomSandBarDock.Name = "bottomSandBarDock";
            // 
            // topSandBarDock
            // 
            this.topSandBarDock.Controls.Add(this.graphicsPreferencesToolBar1);
            this.topSandBarDock.Controls.Add(this.menuBar1);
            resources.ApplyResources(this.topSandBarDock, "topSandBarDock");
            this.topSandBarDock.Guid = new System.Guid("122f84b2-19bb-4645-acc6-1b1324b3dfc0");
            this.topSandBarDock.Manager = this.sandBarManager1;
            this.topSandBarDock.Name = "topSandBarDock";
            // 
            // graphicsPreferencesToolBar1
            // 
            this.graphicsPreferencesToolBar1.AddRemoveButtonsVisible = false;
            this.graphicsPreferencesToolBar1.DockLine = 1;
            this.graphicsPreferencesToolBar1.Guid = new System.Guid("25f66026-d128-444a-951d-3d45559ff8e6");
            resources.ApplyResources(this.graphicsPreferencesToolBar1, "graphicsPreferencesToolBar1");
            this.graphicsPreferencesToolBar1.Name = "graphicsPreferencesToolBar1";
            // 
            // menuBar1
            // 
            this.menuBar1.Guid = new System.Guid("5d1cf5f2-2159-4000-8d24-1115ac9cc73b");
            this.menuBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuFile,
            this.menuEdit});
            resources.ApplyResources(this.menuBar1, "menuBar1");
            this.menuBar1.Name = "menuBar1";
            this.menuBar1.OwnerForm = this;
            // 
            // menuFile
            // 
            this.menuFile.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuFileNew,
            this.menuFileOpen,
            this.menuFileClose,
            this.menuFileSave,
            this.menuFileSaveAs,
            this.menuFileExit});
            resources.ApplyResources(this.menuFile, "menuFile");
            this.menuFile.BeforePopup += new TD.SandBar.MenuItemBase.BeforePopupEventHandler(this.menuFile_BeforePopup);
            // 
            // menuFileNew
            // 
            this.menuFileNew.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuFileNewSpecialEffectFile,
            this.menuFileNewParticleSystem,
            this.menuFileNewLineParticleSystem,
            this.menuFileNewLightning,
            this.menuFileNewBeam,
            this.menuFileNewBillboard,
            this.menuFileNewTrail});
            resources.ApplyResources(this.menuFileNew, "menuFileNew");
            // 
            // menuFileNewSpecialEffectFile
            // 
            resources.ApplyResources(this.menuFileNewSpecialEffectFile, "menuFileNewSpecialEffectFile");
            this.menuFileNewSpecialEffectFile.Activate += new System.EventHandler(this.menuFileNewSpecialEffectFile_Activate);
            // 
            // menuFileNewParticleSystem
            // 
            this.menuFileNewParticleSystem.BeginGroup = true;
            resources.ApplyResources(this.menuFileNewParticleSystem, "menuFileNewParticleSystem");
            this.menuFileNewParticleSystem.Activate += new System.EventHandler(this.menuFileNewParticleSystem_Activate);
            // 
            // menuFileNewLineParticleSystem
            // 
            resources.ApplyResources(this.menuFileNewLineParticleSystem, "menuFileNewLineParticleSystem");
            this.menuFileNewLineParticleSystem.Activate += new System.EventHandler(this.menuFileNewLineParticleSystem_Activate);
            // 
            // menuFileNewLightning
            // 
            resources.ApplyResources(this.menuFileNewLightning, "menuFileNewLightning");
            this.menuFileNewLightning.Activate += new System.EventHandler(this.menuFileNewLightning_Activate);
            // 
            // menuFileNewBeam
            // 
            resources.ApplyResources(this.menuFileNewBeam, "menuFileNewBeam");
            this.menuFileNewBeam.Activate += new System.EventHandler(this.menuFileNewBeam_Activate);
            // 
            // menuFileNewBillboard
            // 
            resources.ApplyResources(this.menuFileNewBillboard, "menuFileNewBillboard");
            this.menuFileNewBillboard.Activate += new System.EventHandler(this.menuFileNewBillboard_Activate);
            // 
            // menuFileNewTrail
            // 
            resources.ApplyResources(this.menuFileNewTrail, "menuFileNewTrail");
            this.menuFileNewTrail.Activate += new System.EventHandler(this.menuFileNewTrail_Activate);
            // 
            // menuFileOpen
            // 
            resources.ApplyResources(this.menuFileOpen, "menuFileOpen");
            this.menuFileOpen.Activate += new System.EventHandler(this.menuFileOpen_Activate);
            // 
            // menuFileSave
            // 
            resources.ApplyResources(this.menuFileSave, "menuFileSave");
            this.menuFileSave.Activate += new System.EventHandler(this.menuFileSave_Activate);
            // 
            // menuFileSaveAs
            // 
            resources.ApplyResources(this.menuFileSaveAs, "menuFileSaveAs");
            this.menuFileSaveAs.Activate += new System.EventHandler(this.menuFileSaveAs_Activate);
            // 
            // menuFileExit
            // 
            this.menuFileExit.BeginGroup = true;
            resources.ApplyResources(this.menuFileExit, "menuFileExit");
            this.menuFileExit.Activate += new System.EventHandler(this.menuFileExit_Activate);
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
            // 
            // menuEditRedo
            // 
            resources.ApplyResources(this.menuEditRedo, "menuEditRedo");
            // 
            // menuEditCut
            // 
            this.menuEditCut.BeginGroup = true;
            resources.ApplyResources(this.menuEditCut, "menuEditCut");
            this.menuEditCut.Activate += new System.EventHandler(this.menuEditCut_Activate);
            // 
            // menuEditCopy
            // 
            resources.ApplyResources(this.menuEditCopy, "menuEditCopy");
            this.menuEditCopy.Activate += new System.EventHandler(this.menuEditCopy_Activate);
            // 
            // menuEditPaste
            // 
            resources.ApplyResources(this.menuEditPaste, "menuEditPaste");
            this.menuEditPaste.Activate += new System.EventHandler(this.menuEditPaste_Activate);
            // 
            // tabbedGroups
            // 
            this.tabbedGroups.AllowDrop = true;
            this.tabbedGroups.AtLeastOneLeaf = true;
            resources.ApplyResources(this.tabbedGroups, "tabbedGroups");
            this.tabbedGroups.Name = "tabbedGroups";
            this.tabbedGroups.ProminentLeaf = null;
            this.tabbedGroups.ResizeBarColor = System.Drawing.SystemColors.Control;
            this.tabbedGroups.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
            this.tabbedGroups.PageChanged += new Crownwood.DotNetMagic.Controls.TabbedGroups.PageChangeHandler(this.tabbedGroups_PageChanged);
            this.tabbedGroups.PageCloseRequest += new Crownwood.DotNetMagic.Controls.TabbedGroups.PageCloseRequestHandler(this.tabbedGroups_PageCloseRequest);
            // 
            // menuFileClose
            // 
            resources.ApplyResources(this.menuFileClose, "menuFileClose");
            this.menuFileClose.Activate += new System.EventHandler(this.menuFileClose_Activate);
            // 
            // VFXEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tabbedGroups);
            this.Controls.Add(this.leftSandBarDock);
            this.Controls.Add(this.rightSandBarDock);
            this.Controls.Add(this.bottomSandBarDock);
            this.Controls.Add(this.topSandBarDock);
            this.Name = "VFXEditorForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.VFXEditorForm_Closing);
            this.topSandBarDock.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabbedGroups)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Event Handlers

        #region Editor tabs handling

        /// <summary>
        /// True when any tab in any leaf shows a viewer whose ViewedResource is this exact object;
        /// see GetViewerForResource.
        /// </summary>
        public bool IsResourceShown(object oObject)
        {
            return GetViewerForResource(oObject) != null;
        }

        /// <summary>
        /// Given the object, see if we're already displaying a viewer for it.
        /// </summary>
        /// <param name="oObject"></param>
        /// <returns></returns>
        public INWN2Viewer GetViewerForResource(object oObject)
        {
            // Walks every leaf of the tabbed area in order, because tabs can be split across
            // several groups and the resource may sit in any of them.
            TabGroupLeaf lLeaf = tabbedGroups.FirstLeaf();
            while(lLeaf != null)
            {
                INWN2Viewer lViewer;

                foreach (TabPage sPage in lLeaf.TabPages)
                {
                    lViewer = sPage.Control as INWN2Viewer;
                    // The comparison is on object references, so two separately loaded copies of
                    // the same file count as different resources. Pages whose control is not an
                    // INWN2Viewer are skipped.
                    if (lViewer != null && lViewer.ViewedResource == oObject)
                    {
                        // Already being viewed.
                        return lViewer;
                    }
                }
                // NextLeaf returns null after the last leaf, which ends the walk. With no match
                // the method returns null.
                lLeaf = tabbedGroups.NextLeaf(lLeaf);
            }
            return null;
        }

        /// <summary>
        /// Given the object, see if we're already displaying a viewer for it, and return it's title.
        /// </summary>
        /// <param name="oObject"></param>
        /// <returns></returns>
        private TabPage GetTabForResource(object oObject)
        {
            // Same leaf-by-leaf search as GetViewerForResource, but it returns the hosting TabPage
            // so the caller can change its Title.
            TabGroupLeaf lLeaf = tabbedGroups.FirstLeaf();
            while(lLeaf != null)
            {

                foreach (TabPage sPage in lLeaf.TabPages)
                {
                    INWN2Viewer lViewer = sPage.Control as INWN2Viewer;
                    if (lViewer != null && lViewer.ViewedResource == oObject)
                    {
                        // Already being viewed.
                        return sPage;
                    }
                }
                lLeaf = tabbedGroups.NextLeaf(lLeaf);
            }
            return null;
        }

        /// <summary>
        /// Find the topmost viewer.
        /// </summary>
        /// <returns></returns>
        public INWN2Viewer GetActiveViewer()
        {
            // ActiveTabPage is null when no tab is open. A page whose control is not an
            // INWN2Viewer also yields null through the as cast.
            if (tabbedGroups.ActiveTabPage != null)
            {
                return tabbedGroups.ActiveTabPage.Control as INWN2Viewer;
            }
            return null;
        }

        /// <summary>
        /// Close the given viewer. (I.e., close the viewer's tab.)
        /// </summary>
        /// <param name="cViewer"></param>
        public void CloseViewer(INWN2Viewer cViewer)
        {
            // Finds the page whose control is this viewer by searching all leaves. The page is
            // only removed when CloseTabPage agrees, which covers the user cancelling the save
            // prompt or the viewer refusing to close.
            TabGroupLeaf lLeaf = tabbedGroups.FirstLeaf();
            while(lLeaf != null)
            {
                foreach (TabPage sPage in lLeaf.TabPages)
                {
                    if (sPage.Control == cViewer)
                    {
                        if (CloseTabPage(sPage))
                        {
                            // The method returns straight after removing the page, so the foreach
                            // never continues over the changed TabPages collection.
                            lLeaf.TabPages.Remove(sPage);
                        }
                        
                        // found the page.
                        return;
                    }
                }
                // If no page holds the viewer (including a null viewer), the walk ends without
                // doing anything.
                lLeaf = tabbedGroups.NextLeaf(lLeaf);
            }
        }

        /// <summary>
        /// Raised when the user closes a tab from the tab strip. Cancelling keeps the page;
        /// otherwise the control goes on with its own close of the page.
        /// </summary>
        private void tabbedGroups_PageCloseRequest(TabbedGroups tg, TGCloseRequestEventArgs e)
        {
            e.Cancel = !CloseTabPage(e.TabPage);
        }

        /// <summary>
        /// Returns true only when the page's viewer was really closed and disposed. Cancel at the
        /// prompt, a cancelled Save As, or a viewer whose Close(true) returns false all leave the
        /// tab open and return false.
        /// </summary>
        private bool CloseTabPage(TabPage cPage)
        {
            INWN2Viewer iViewer = cPage.Control as INWN2Viewer;

            // The wait cursor stays for the whole prompt, the save and the disposal, and is
            // restored when the using block ends, even on an early return.
            using (OEIWaitCursor cCursor = new OEIWaitCursor())
            {
                // Check to ensure that we didn't have unsaved changes.
                System.Windows.Forms.DialogResult eResult = MessageBox.Show(OEILocalization.RMManager.GetString(this.GetType(),"ES_VFXEditorForm_CloseSaveConfirmation"),
                    "Neverwinter Nights 2 Toolset", System.Windows.Forms.MessageBoxButtons.YesNoCancel,
                    System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                // Yes saves first through SaveViewer, which may show Save As for an unsaved
                // viewer. No falls through the switch and closes without saving.
                switch(eResult)
                {
                    case System.Windows.Forms.DialogResult.Cancel: return false;
                    case System.Windows.Forms.DialogResult.Yes:
                    {
                        // SaveViewer returns false when the user backs out of the Save As dialog,
                        // so the close is aborted and the edits are kept.
                        if (!SaveViewer(iViewer))
                        {
                            // cancelled the save.
                            return false;
                        }
                    }
                        break;
                }

                // Kill the viewer
                if(iViewer.Close(true))
                {
                    // Get rid of any undo options
                    ActionManager.Manager.RemoveContext(iViewer.UndoAssociatedObject);
                    ((IDisposable)iViewer).Dispose();
                    // Forcefully collect resources. Annoying, but necessary.
                    GC.Collect(2, GCCollectionMode.Forced, false);
                    // The undo context is removed before Dispose so the ActionManager holds no
                    // actions for an object that is now gone.
                    return true;
                }
            }
            // Reached when Close(true) declined; the viewer stays alive and its tab stays open.
            return false;
        }

        /// <summary>
        /// Wraps a single resource in a one-element list so the New and Open paths share
        /// ShowResources.
        /// </summary>
        private void ShowResource(object oResource)
        {
            IList cList = new ArrayList(1);
            cList.Add(oResource);

            ShowResources(cList);
        }

        /// <summary>
        /// For each item it builds an editor control and a tab title, then adds the tab to the
        /// active leaf. When the per-kind cap of MaxNumWindowForEachEffect is already reached, it
        /// shows a localized message instead, and no tab or viewer is created.
        /// </summary>
        private void ShowResources(IList cList)
        {
            foreach (var item in cList)
            {
                Control cCtrl = null;
                String sTitle = string.Empty;

                // NetDisplayTrail is tested before the general NetDisplayObject branch, so trails
                // get TrailEditorForm and their own count, while every other display object uses
                // GenericEffectEditorForm.
                if (item is NetDisplayObject)
                {
                    NetDisplayObject effect = item as NetDisplayObject;
                    if (effect is NetDisplayTrail)
                    {
                        // Example: with 3 TrailEditorForm tabs open, CountTrailTab returns 3, 3 <
                        // 3 fails, and the message names the limit 3. cCtrl stays null.
                        if (CountTrailTab() < MaxNumWindowForEachEffect)
                            cCtrl = new TrailEditorForm(effect);
                        else
                            MessageBox.Show(String.Format(OEILocalization.RMManager.GetString(this.GetType(), "ES_VFXEditorForm_TrailEffectMaximumWindowNotification"), MaxNumWindowForEachEffect));
                    }
                    else
                    {
                        if (CountParticleTabs() < MaxNumWindowForEachEffect)
                            cCtrl = new GenericEffectEditorForm(effect);
                        else
                            MessageBox.Show(String.Format(OEILocalization.RMManager.GetString(this.GetType(), "ES_VFXEditorForm_ParticleEffectMaximumWindowNotification"), MaxNumWindowForEachEffect));
                    }

                    // The title is taken even when the cap blocked the editor. It is unused then,
                    // because the tab is only added when cCtrl is non-null.
                    sTitle = effect.DisplayName;
                }
                else if (item is DaltaVex.Effects.SEFGroup)
                {
                    if (CountSEFTab() < MaxNumWindowForEachEffect)
                    {
                        DaltaVex.Effects.SEFGroup sef = item as DaltaVex.Effects.SEFGroup;
                        cCtrl = new SEFEditorForm(sef);
                        sTitle = sef.Name;
                    }
                    else
                        MessageBox.Show(String.Format(OEILocalization.RMManager.GetString(this.GetType(), "ES_VFXEditorForm_SEFEffectMaximumWindowNotification"), MaxNumWindowForEachEffect));
                }
                else
                {
                    // Any other object type aborts the whole remaining list. When reached from
                    // OpenFiles, the exception is caught there and shown for that file.
                    throw new Exception("Unknown resource type");
                }

                if (cCtrl != null)
                {
                    TabPage cPage = new TabPage(sTitle, cCtrl);
                    // New tabs always go into the currently active leaf and are selected at once.
                    // This makes the new viewer the one GetActiveViewer and the File menu commands
                    // act on.
                    tabbedGroups.ActiveLeaf.TabPages.Add(cPage);
                    tabbedGroups.ActiveLeaf.TabControl.SelectedTab = cPage;

                    // Refreshes Close, Save and Save As now that a viewer is active.
                    ResetMenuEnabledStates();
                }
            }
        }

        /// <summary>
        /// Produce the correct title for the viewer's tab based on whether it's named or not.
        /// </summary>
        /// <param name="cViewer"></param>
        private void UpdateNameTabForViewer(INWN2Viewer cViewer)
        {
            // Any exception while retitling is swallowed, so a title problem never stops a save or
            // a New command.
            try
            {
                string sFilename = m_cViewerToFilename[cViewer] as string;
                TabPage cPage = GetTabForResource(cViewer.ViewedResource);

                if (cPage != null)
                {
                    // string.Empty in the map marks a viewer that has never been saved; it gets
                    // the localized placeholder title.
                    if (sFilename == string.Empty)
                    {
                        cPage.Title = OEILocalization.RMManager.GetString(this.GetType(),"ES_VFXEditorForm_UpdateNameTabForViewer_cPage_Title");
                    }
                    else
                    {
                        // Only the file name is shown, e.g. C:\fx\fire.pfx gives a tab titled
                        // fire.pfx.
                        cPage.Title = Path.GetFileName(sFilename);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Serializes the viewed resource to the path if it supports IOEIXmlSerializable. The map
        /// entry is then set to that path in every case, so later plain Saves go to it, and the tab
        /// is retitled.
        /// </summary>
        private void SaveViewerToFile(INWN2Viewer cViewer, string sFilename)
        {
            IOEIXmlSerializable iXmlResource = cViewer.ViewedResource as IOEIXmlSerializable;
            if (iXmlResource != null)
            {
                iXmlResource.XmlSerialize(sFilename);
            }
            m_cViewerToFilename[cViewer] = sFilename;

            // Update the tab name.
            UpdateNameTabForViewer(cViewer);            
        }

        #endregion

        #region File Menu Handling

        /// <summary>
        /// SEF groups are created without an object ID, unlike the display-object kinds below. The
        /// viewer is mapped to string.Empty so its first Save becomes Save As.
        /// </summary>
        private void menuFileNewSpecialEffectFile_Activate(object sender, EventArgs e)
        {
            DaltaVex.Effects.SEFGroup cSEF = new DaltaVex.Effects.SEFGroup();
            ShowResource(cSEF);
            // GetViewerForResource returns null when the SEF tab cap stopped ShowResource, and
            // then nothing is registered.
            INWN2Viewer cViewer = GetViewerForResource(cSEF);
            if (cViewer != null)
            {
                m_cViewerToFilename.Add(cViewer, string.Empty);
                UpdateNameTabForViewer(cViewer);
            }
        }

        /// <summary>
        /// The ID is taken from NetDisplayManager before the editor is built, so the editor sees a
        /// resource that already has its ID.
        /// </summary>
        private void menuFileNewParticleSystem_Activate(object sender, EventArgs e)
        {
            NetDisplayObject ndNew = new NetDisplayParticleSystem();
            ndNew.ID = NetDisplayManager.Instance.NextObjectID;
            ShowResource(ndNew);

            INWN2Viewer cViewer = GetViewerForResource(ndNew);
            if (cViewer != null)
            {
                // Hashtable.Add throws on a duplicate key. A freshly created viewer is not in the
                // map yet, so each New adds exactly one entry.
                m_cViewerToFilename.Add(cViewer, string.Empty);
                UpdateNameTabForViewer(cViewer);
            }
        }

        /// <summary>
        /// Same flow as a new particle system, for the line particle kind; it shares the
        /// GenericEffectEditorForm cap.
        /// </summary>
        private void menuFileNewLineParticleSystem_Activate(object sender, EventArgs e)
        {
            NetDisplayObject ndNew = new NetDisplayLineParticleSystem();
            ndNew.ID = NetDisplayManager.Instance.NextObjectID;
            ShowResource(ndNew);

            INWN2Viewer cViewer = GetViewerForResource(ndNew);
            if (cViewer != null)
            {
                m_cViewerToFilename.Add(cViewer, string.Empty);
                UpdateNameTabForViewer(cViewer);
            }
        }

        /// <summary>
        /// Same flow for lightning; it counts against the shared generic-editor cap.
        /// </summary>
        private void menuFileNewLightning_Activate(object sender, EventArgs e)
        {
            NetDisplayObject ndNew = new NetDisplayLightning();
            ndNew.ID = NetDisplayManager.Instance.NextObjectID;
            ShowResource(ndNew);

            INWN2Viewer cViewer = GetViewerForResource(ndNew);
            if (cViewer != null)
            {
                m_cViewerToFilename.Add(cViewer, string.Empty);
                UpdateNameTabForViewer(cViewer);
            }
        }

        /// <summary>
        /// Same flow for beams; it counts against the shared generic-editor cap.
        /// </summary>
        private void menuFileNewBeam_Activate(object sender, EventArgs e)
        {
            NetDisplayObject ndNew = new NetDisplayBeam();
            ndNew.ID = NetDisplayManager.Instance.NextObjectID;
            ShowResource(ndNew);

            INWN2Viewer cViewer = GetViewerForResource(ndNew);
            if (cViewer != null)
            {
                m_cViewerToFilename.Add(cViewer, string.Empty);
                UpdateNameTabForViewer(cViewer);
            }
        }

        /// <summary>
        /// Same flow for billboards; it counts against the shared generic-editor cap.
        /// </summary>
        private void menuFileNewBillboard_Activate(object sender, EventArgs e)
        {
            NetDisplayObject ndNew = new NetDisplayBillboard();
            ndNew.ID = NetDisplayManager.Instance.NextObjectID;
            ShowResource(ndNew);

            INWN2Viewer cViewer = GetViewerForResource(ndNew);
            if (cViewer != null)
            {
                m_cViewerToFilename.Add(cViewer, string.Empty);
                UpdateNameTabForViewer(cViewer);
            }
        }

        /// <summary>
        /// Same flow for trails, which count against the separate TrailEditorForm cap.
        /// </summary>
        private void menuFileNewTrail_Activate(object sender, EventArgs e)
        {
            NetDisplayObject ndNew = new NetDisplayTrail();
            ndNew.ID = NetDisplayManager.Instance.NextObjectID;
            ShowResource(ndNew);

            INWN2Viewer cViewer = GetViewerForResource(ndNew);
            if (cViewer != null)
            {
                m_cViewerToFilename.Add(cViewer, string.Empty);
                UpdateNameTabForViewer(cViewer);
            }
        }

        /// <summary>
        /// Builds a filter list whose first entry covers all effect extensions together, followed
        /// by one entry per extension. The pieces are separated by | in the text|pattern form that
        /// OpenFileDialog expects.
        /// </summary>
        private void menuFileOpen_Activate(object sender, EventArgs e)
        {
            OpenFileDialog cDlg = new OpenFileDialog();
            string sFilterString = OEILocalization.RMManager.GetString(this.GetType(), "ES_VFXEditorForm_menuFileOpen_Activate_sFilterString") + "(*.sef;*.pfx;*.ifx;*.lfx;*.bfx;*.bbx;*.tfx;*.ptx;*.ltx)|*.sef;*.pfx;*.ifx;*.lfx;*.bfx;*.bbx;*.tfx|";
                sFilterString += OEILocalization.RMManager.GetString(this.GetType(), "ES_VFXEditorForm_menuFileOpen_Activate_String") + "(*.sef)|*.sef|";
                sFilterString += OEILocalization.RMManager.GetString(this.GetType(), "ES_VFXEditorForm_menuFileOpen_Activate_String2") + "(*.pfx)|*.pfx|";
                sFilterString += OEILocalization.RMManager.GetString(this.GetType(), "ES_VFXEditorForm_menuFileOpen_Activate_String3") + "(*.ifx)|*.ifx|";
                sFilterString += OEILocalization.RMManager.GetString(this.GetType(), "ES_VFXEditorForm_menuFileOpen_Activate_String4") + "(*.lfx)|*.lfx|";
                sFilterString += OEILocalization.RMManager.GetString(this.GetType(), "ES_VFXEditorForm_menuFileOpen_Activate_String5") + "(*.bfx)|*.bfx|";
                sFilterString += OEILocalization.RMManager.GetString(this.GetType(), "ES_VFXEditorForm_menuFileOpen_Activate_String6") + "(*.bbx)|*.bbx|";
                sFilterString += OEILocalization.RMManager.GetString(this.GetType(), "ES_VFXEditorForm_menuFileOpen_Activate_String7") + "(*.tfx)|*.tfx";
            cDlg.Filter = sFilterString;
            // Several files can be picked at once. Each is opened on its own by OpenFiles.
            cDlg.Multiselect = true;

            // Any result other than OK, such as Cancel, opens nothing.
            if (cDlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            OpenFiles(cDlg.FileNames);
        }

        /// <summary>
        /// A failure on one file shows a warning with the path and the exception message, then goes
        /// on to the next file. One bad file does not stop the rest of the selection.
        /// </summary>
        private void OpenFiles(string[] fileNames)
        {
            foreach (string sFile in fileNames)
            {
                try
                {
                    OpenFile(sFile);
                }
                catch (Exception e)
                {
                    MessageBox.Show(sFile + Environment.NewLine + Environment.NewLine + e.Message, "Neverwinter Nights 2 Toolset",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Chooses the resource type from the file extension, loads it from disk, shows it, and
        /// maps its viewer to the full path so Save writes back there. The extension is upper-cased
        /// first, so .pfx and .PFX both match.
        /// </summary>
        private void OpenFile(string text2)
        {
            object cNewResource;
            INWN2Viewer cViewer;
            string sExt = Path.GetExtension(text2).ToUpper();
            switch (sExt)
            {
                case ".SEF":
                    DaltaVex.Effects.SEFGroup Sef = new DaltaVex.Effects.SEFGroup();
                    // Unserialize runs before ShowResource, so the editor is built around the
                    // loaded data. A read or parse error throws before any tab exists.
                    Unserialize(Sef, text2);
                    ShowResource(Sef);
                    cNewResource = Sef;
                    break;
                case ".PFX":
                    NetDisplayParticleSystem cPNew = new NetDisplayParticleSystem();
                    cPNew.ID = NetDisplayManager.Instance.NextObjectID;
                    Unserialize(cPNew, text2);
                    ShowResource(cPNew);
                    cNewResource = cPNew;
                    break;
                case ".IFX":
                    NetDisplayLineParticleSystem cINew = new NetDisplayLineParticleSystem();
                    cINew.ID = NetDisplayManager.Instance.NextObjectID;
                    Unserialize(cINew, text2);
                    ShowResource(cINew);
                    cNewResource = cINew;
                    break;
                case ".LFX":
                    NetDisplayLightning cLNew = new NetDisplayLightning();
                    cLNew.ID = NetDisplayManager.Instance.NextObjectID;
                    Unserialize(cLNew, text2);
                    ShowResource(cLNew);
                    cNewResource = cLNew;
                    break;
                case ".BFX":
                    NetDisplayBeam cBNew = new NetDisplayBeam();
                    cBNew.ID = NetDisplayManager.Instance.NextObjectID;
                    Unserialize(cBNew, text2);
                    ShowResource(cBNew);
                    cNewResource = cBNew;
                    break;
                case ".BBX":
                    NetDisplayBillboard cBBNew = new NetDisplayBillboard();
                    cBBNew.ID = NetDisplayManager.Instance.NextObjectID;
                    Unserialize(cBBNew, text2);
                    ShowResource(cBBNew);
                    cNewResource = cBBNew;
                    break;
                case ".TFX":
                    NetDisplayTrail cTNew = new NetDisplayTrail();
                    cTNew.ID = NetDisplayManager.Instance.NextObjectID;
                    Unserialize(cTNew, text2);
                    ShowResource(cTNew);
                    cNewResource = cTNew;
                    break;
                default:
                    // An unrecognised extension returns without any message or tab.
                    return;
            }

            // Null here means the per-kind cap refused the tab; the loaded resource is then simply
            // not mapped.
            cViewer = GetViewerForResource(cNewResource);
            if (cViewer != null)
            {
                m_cViewerToFilename.Add(cViewer, text2);
                UpdateNameTabForViewer(cViewer);
            }
        }

        /// <summary>
        /// Opens the file read-only and hands the stream to the resource's XmlUnserialize. The
        /// using block closes the stream even when unserializing throws.
        /// </summary>
        static void Unserialize(IOEIXmlSerializable cEffect, string sFilename)
        {
            using (FileStream stream = File.OpenRead(sFilename))
            {
                cEffect.XmlUnserialize(stream);
            }
        }

        /// <summary>
        /// Closes only the active tab's viewer, going through the same save prompt as the tab close
        /// button.
        /// </summary>
        private void menuFileClose_Activate(object sender, EventArgs e)
        {
            INWN2Viewer cViewer = GetActiveViewer();
            if (cViewer != null)
            {
                CloseViewer(cViewer);
            }
        }

        private void menuFileSave_Activate(object sender, EventArgs e)
        {
            DoMenuFileSave();
        }

        /// <summary>
        /// Returns SaveViewer's result: true when saved, false when there is no active viewer or
        /// Save As was cancelled.
        /// </summary>
        private bool DoMenuFileSave()
        {
            INWN2Viewer cViewer = GetActiveViewer();
            return SaveViewer(cViewer);
        }

        private bool SaveViewer(INWN2Viewer activeViewer)
        {
            // Returns true if saved, returns false if cancelled.
            if (activeViewer == null)
            {
                return false;
            }
            
            // The indexer returns null for a viewer missing from the map, which does not equal
            // string.Empty and so takes the direct-save branch.
            string sFilename = m_cViewerToFilename[activeViewer] as string;
            // string.Empty means the viewer was created by a New command and has no path yet.
            if (sFilename == string.Empty)
            {
                // The user created a new one. Save As this one instead.
                return DoMenuFileSaveAs(activeViewer);
            }
            else
            {
                SaveViewerToFile(activeViewer, sFilename);
                return true;
            }
        }

        /// <summary>
        /// Save As always asks for a path, even for a viewer that already has one.
        /// </summary>
        private void menuFileSaveAs_Activate(object sender, EventArgs e)
        {
            INWN2Viewer cViewer = GetActiveViewer();

            DoMenuFileSaveAs(cViewer);
        }

        /// <summary>
        /// Returns true only when the dialog was confirmed and the file written. The filter offers
        /// just the one extension that matches the viewed resource's type.
        /// </summary>
        private bool DoMenuFileSaveAs(INWN2Viewer activeViewer)
        {

            SaveFileDialog cSaveDlg = new SaveFileDialog();
            if (activeViewer == null)
            {
                return false;
            }

            string sFilter = string.Empty;
            // The type chain decides the offered extension, e.g. a NetDisplayBeam gets *.bfx. A
            // resource matching none of the listed types throws.
            if(activeViewer.ViewedResource is NetDisplayBeam)
                sFilter = OEILocalization.RMManager.GetString(this.GetType(), "ES_VFXEditorForm_menuFileSaveAs_Activate_sFilter") + "(*.bfx)|*.bfx";
            else if (activeViewer.ViewedResource is NetDisplayLightning)
                sFilter = OEILocalization.RMManager.GetString(this.GetType(), "ES_VFXEditorForm_menuFileSaveAs_Activate_sFilter2") + "(*.lfx)|*.lfx";
            else if (activeViewer.ViewedResource is NetDisplayParticleSystem)
                sFilter = OEILocalization.RMManager.GetString(this.GetType(), "ES_VFXEditorForm_menuFileSaveAs_Activate_sFilter3") + "(*.pfx)|*.pfx";
            else if (activeViewer.ViewedResource is NetDisplayLineParticleSystem)
                sFilter = OEILocalization.RMManager.GetString(this.GetType(), "ES_VFXEditorForm_menuFileSaveAs_Activate_sFilter4") + "(*.ifx)|*.ifx";
            else if (activeViewer.ViewedResource is DaltaVex.Effects.SEFGroup)
                sFilter = OEILocalization.RMManager.GetString(this.GetType(), "ES_VFXEditorForm_menuFileSaveAs_Activate_sFilter5") + "(*.sef)|*.sef";
            else if (activeViewer.ViewedResource is NetDisplayBillboard)
                sFilter = OEILocalization.RMManager.GetString(this.GetType(), "ES_VFXEditorForm_menuFileSaveAs_Activate_sFilter6") + "(*.bbx)|*.bbx";
            else if (activeViewer.ViewedResource is NetDisplayTrail)
                sFilter = OEILocalization.RMManager.GetString(this.GetType(), "ES_VFXEditorForm_menuFileSaveAs_Activate_sFilter7") + "(*.tfx)|*.tfx";
            else
                throw new Exception("Unknown viewer type");

            cSaveDlg.Filter = sFilter;
            
            if (cSaveDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Saving through SaveViewerToFile also remaps the viewer to the new path, so a
                // later plain Save writes to this file.
                SaveViewerToFile(activeViewer, cSaveDlg.FileName);
                return true;
            }

            return false;
        }

        private void menuFileExit_Activate(object sender, EventArgs e)
        {
            // Close raises the Closing event, which runs VFXEditorForm_Closing and may be
            // cancelled by the user.
            this.Close();
        }

        #region Menu Support
        /// <summary>
        /// Refreshes Close, Save and Save As just before the File menu opens, so they match whether
        /// a viewer is active at that moment.
        /// </summary>
        private void menuFile_BeforePopup(object sender, MenuPopupEventArgs e)
        {
            ResetMenuEnabledStates();
        }

        #endregion

        #endregion

        #region Edit Menu Handling
        /// <summary>
        /// Decides each Edit item's enabled state just before the menu opens. The CommonUtils
        /// default handlers are asked first, and a focused IClipboardSupport control is only asked
        /// for the parts they did not settle.
        /// </summary>
        private void menuEdit_BeforePopup(object sender, MenuPopupEventArgs e)
        {
            // now, let's see if the currently focused control implements the clipboard
            // functions.
            Control cCtrl = null;
            // bPaste and bCut start true, meaning the focused IClipboardSupport should decide.
            // They turn false only when a default handler returns true and reports the case
            // handled.
            bool bPaste = true;
            bool bCut = true;
            bool bHandledCut = false;
            bool bHandledPaste = false;

            // Example: if this returns true and sets bHandledPaste true, bPaste becomes false and
            // Paste is later enabled straight from bHandledPaste. Otherwise bHandledPaste stays
            // false and the focused control decides.
            if (CommonUtils.HandleDefaultCanPaste(this, ref bHandledPaste))
            {
                if (bHandledPaste)
                    bPaste = false;
            }

            // Cut and Copy share one result; bHandledCut drives both items whenever the default
            // handler covers them.
            if (CommonUtils.HandleDefaultCanCut(this, ref bHandledCut))
            {
                if (bHandledCut)
                    bCut = false;
            }


            // Now handle the undo and redo.
            menuEditUndo.Enabled = ActionManager.Manager.HasUndoAction;
            // Undo and Redo reflect the global ActionManager state, not only the active tab.
            menuEditRedo.Enabled = ActionManager.Manager.HasRedoAction;

            // lets check the current active control to see what can be done.
            if (CommonUtils.DoesFocusChainContainTypes(this, ref cCtrl, typeof(IClipboardSupport)))
            {

                // DoesFocusChainContainTypes fills cCtrl with the focused control that implements
                // IClipboardSupport, which makes this cast non-null here.
                IClipboardSupport iSupport = cCtrl as IClipboardSupport;


                if (bCut)
                {
                    menuEditCut.Enabled = iSupport.CanCut;
                    menuEditCopy.Enabled = iSupport.CanCopy;
                }
                else
                {
                    // A default handler settled cut, so both Cut and Copy follow its flag instead
                    // of the focused control.
                    menuEditCut.Enabled = bHandledCut;
                    menuEditCopy.Enabled = bHandledCut;
                }

                if (bPaste)
                {
                    menuEditPaste.Enabled = iSupport.CanPaste;
                }
                else
                {
                    menuEditPaste.Enabled = bHandledPaste;
                }
            }
            else
            {
                // With no IClipboardSupport in the focus chain, only the default handlers can
                // enable Cut, Copy or Paste. Both flags start false, so all three are disabled
                // unless a handler set its flag.
                menuEditCut.Enabled = bHandledCut;
                menuEditCopy.Enabled = bHandledCut;
                menuEditPaste.Enabled = bHandledPaste;
            }
        }

        /// <summary>
        /// Tries the CommonUtils default cut first. Only when that returns false is the focused
        /// IClipboardSupport control asked to cut.
        /// </summary>
        private void menuEditCut_Activate(object sender, EventArgs e)
        {
            using (OEIWaitCursor cCursor = new OEIWaitCursor())
            {
                if (!CommonUtils.HandleDefaultCut(this))
                {
                    // got to try to really cut things now.
                    Control cCtrl = null;
                    // If nothing in the focus chain supports the clipboard, the command quietly
                    // does nothing.
                    if (CommonUtils.DoesFocusChainContainTypes(this, ref cCtrl, typeof(IClipboardSupport)))
                    {
                        (cCtrl as IClipboardSupport).Cut();
                    }
                }
            }
        }

        /// <summary>
        /// Same two-step order as cut: default handler first, then the focused IClipboardSupport
        /// control.
        /// </summary>
        private void menuEditCopy_Activate(object sender, EventArgs e)
        {
            using (OEIWaitCursor cCursor = new OEIWaitCursor())
            {
                if (!CommonUtils.HandleDefaultCopy(this))
                {
                    // got to try to really copy things now.
                    Control cCtrl = null;
                    if (CommonUtils.DoesFocusChainContainTypes(this, ref cCtrl, typeof(IClipboardSupport)))
                    {
                        (cCtrl as IClipboardSupport).Copy();
                    }
                }
            }
        }

        /// <summary>
        /// Same two-step order as cut: default handler first, then the focused IClipboardSupport
        /// control.
        /// </summary>
        private void menuEditPaste_Activate(object sender, EventArgs e)
        {
            using (OEIWaitCursor cCursor = new OEIWaitCursor())
            {
                if (!CommonUtils.HandleDefaultPaste(this))
                {
                    // got to try to really paste things now.
                    Control cCtrl = null;
                    if (CommonUtils.DoesFocusChainContainTypes(this, ref cCtrl, typeof(IClipboardSupport)))
                    {
                        (cCtrl as IClipboardSupport).Paste();
                    }
                }
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Tries to close every open tab in turn, each with its own save prompt. The first tab that
        /// stays open cancels the whole form close and stops the loop, leaving later tabs
        /// untouched.
        /// </summary>
        private void VFXEditorForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // get all tab pages and try to close them all off.
            foreach (TabPage sPage in AllTabPages())
            {
                // you need to set this or weird things happen.
                sPage.Selected = true;

                // CloseViewer finds the page by its control. It removes the page only if
                // CloseTabPage succeeded.
                CloseViewer(sPage.Control as INWN2Viewer);

                // make sure it is actually closed.
                if (AllTabPages().Contains(sPage))
                {
                    // The page is still listed, so the user cancelled or the viewer refused. The
                    // form must stay open.
                    e.Cancel = true;
                    break;
                }
            }
        }
        
        #region Editor Tabs support

        /// <summary>
        /// Returns a new list built from every leaf on each call. VFXEditorForm_Closing can
        /// therefore loop over it while CloseViewer removes pages from the live collections.
        /// </summary>
        private ArrayList AllTabPages()
        {
            ArrayList cPages = new ArrayList();
            TabGroupLeaf leaf = tabbedGroups.FirstLeaf();
            while (leaf != null)
            {
                cPages.AddRange(leaf.TabPages);
                leaf = tabbedGroups.NextLeaf(leaf);
            }
            return cPages;
        }

        /// <summary>
        /// Called when the selected page changes. tp is null when no page is selected, and then
        /// nothing is notified.
        /// </summary>
        private void tabbedGroups_PageChanged(TabbedGroups tg, TabPage tp)
        {
            if (tp != null)
            {
                INWN2Viewer iView = tp.Control as INWN2Viewer;
                if (iView != null)
                {
                    // Lets the viewer react to becoming the visible tab.
                    iView.OnViewerFocused();
                }
            }
        }


        /// <summary>
        /// Handle enabling the menu items. (in case they go away because the window lost focus.)
        /// </summary>
        private void ResetMenuEnabledStates()
        {
            // Close, Save and Save As are enabled only when the active tab holds an INWN2Viewer.
            // With no tabs open, all three are disabled.
            INWN2Viewer iViewer = GetActiveViewer();
            bool bEnabled = (iViewer != null);

            menuFileClose.Enabled = bEnabled;
            menuFileSave.Enabled = bEnabled;
            menuFileSaveAs.Enabled = bEnabled;
        }

        #endregion

        #region Editor tab helpers
        /// <summary>
        /// Counts GenericEffectEditorForm tabs across all leaves. Every non-trail display object
        /// uses this editor, so they share one count against MaxNumWindowForEachEffect.
        /// </summary>
        private int CountParticleTabs()
        {
            int count = 0;
            TabGroupLeaf leaf = tabbedGroups.FirstLeaf();
            while (leaf != null)
            {
                foreach (TabPage sPage in leaf.TabPages)
                {
                    // This process is slow but safe.
                    if (sPage.Control != null)
                    {
                        if (sPage.Control is GenericEffectEditorForm)
                            count++;
                    }
                }
                leaf = tabbedGroups.NextLeaf(leaf);
            }
            return count;
        }

        /// <summary>
        /// Counts SEFEditorForm tabs across all leaves, for the SEF cap in ShowResources.
        /// </summary>
        private int CountSEFTab()
        {
            int count = 0;
            TabGroupLeaf leaf = tabbedGroups.FirstLeaf();
            while (leaf != null)
            {
                foreach (TabPage sPage in leaf.TabPages)
                {
                    // This process is slow but safe.
                    if (sPage.Control != null)
                    {
                        if (sPage.Control is SEFEditorForm)
                            count++;
                    }
                }
                leaf = tabbedGroups.NextLeaf(leaf);
            }
            return count;
        }

        /// <summary>
        /// Counts TrailEditorForm tabs across all leaves, for the trail cap in ShowResources.
        /// </summary>
        private int CountTrailTab()
        {
            int count = 0;
            TabGroupLeaf leaf = tabbedGroups.FirstLeaf();
            while (leaf != null)
            {
                foreach (TabPage sPage in leaf.TabPages)
                {
                    // This process is slow but safe.
                    if (sPage.Control != null)
                    {
                        if (sPage.Control is TrailEditorForm)
                            count++;
                    }
                }
                leaf = tabbedGroups.NextLeaf(leaf);
            }
            return count;
        }

        #endregion

        #region private member variables
        private SandBarManager sandBarManager1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;

        private ToolBarContainer leftSandBarDock;
        private ToolBarContainer rightSandBarDock;
        private ToolBarContainer bottomSandBarDock;
        private ToolBarContainer topSandBarDock;

        private MenuBar menuBar1;

        /// <summary>
        /// Holds every editor tab, possibly split across several leaves. All lookups, counts and
        /// closes walk its leaves from FirstLeaf via NextLeaf.
        /// </summary>
        private TabbedGroups tabbedGroups;

        private IxvaBex.NWN2.UI.GraphicsPreferencesToolBar graphicsPreferencesToolBar1;

        private MenuButtonItem menuFileNew;
        private MenuButtonItem menuFileOpen;
        private MenuButtonItem menuFileSave;
        private MenuButtonItem menuFileSaveAs;
        private MenuButtonItem menuFileExit;
        private MenuButtonItem menuEditCut;
        private MenuButtonItem menuEditCopy;
        private MenuButtonItem menuEditPaste;

        private MenuButtonItem menuFileNewParticleSystem;
        private MenuButtonItem menuFileNewLightning;
        private MenuButtonItem menuFileNewBeam;
        private MenuButtonItem menuFileNewSpecialEffectFile;
        private MenuBarItem menuFile;
        private MenuBarItem menuEdit;
        private MenuButtonItem menuEditUndo;
        private MenuButtonItem menuEditRedo;
        private MenuButtonItem menuFileNewLineParticleSystem;
        private MenuButtonItem menuFileNewBillboard;
        private MenuButtonItem menuFileNewTrail;
        /// <summary>
        /// Enabled and disabled with Save and Save As by ResetMenuEnabledStates.
        /// </summary>
        private MenuButtonItem menuFileClose;
        #endregion

    }
}
