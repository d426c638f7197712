using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Campaign;
using IxvaBex.NWN2.Dialogs;
using OEILocalization;
using DaltaVex.UI;

namespace IxvaBex
{
    /// <summary>
    /// Ask what campaign a module belongs to and change that campaign.
    /// </summary>
    internal static class ModuleCampaign
    {
        /// <summary>
        /// Ask and change the user's campaign.
        /// </summary>
        /// <param name="cModule">The module needing a campaign.</param>
        /// <param name="bOpening">Whether the module is opening.</param>
        public static void Choose(NWN2GameModule cModule, bool bOpening)
        {
            NWN2CampaignManager cManager = NWN2CampaignManager.Instance;
            List<NWN2Campaign> cCampaigns = Listed();
            // Null when nothing is recorded for this module, and empty when it was recorded as
            // having no campaign.
            String sChoice = ModuleCampaigns.Get(cModule.FileName);

            Guid cModuleId = cModule.ModuleInfo.CampaignID;

            // Ids, Folders and HasFiles are parallel to cCampaigns, and any index returned points
            // into it. The last argument is -1 when the active campaign is null or was pruned for
            // lacking a repository.
            int iChoice = CampaignChoice.Choose(cModuleId, Ids(cCampaigns), Folders(cCampaigns), HasFiles(cCampaigns, cModuleId), sChoice, bOpening, cCampaigns.IndexOf(cManager.ActiveCampaign));

            // Nothing settled it: ask the user.
            if (iChoice == -2)
            {
                if (!Ask(cModule))
                {
                    // A negative index leaves the user with no campaign.
                    int unloaded = CampaignChoice.Cancelled(cModuleId, Ids(cCampaigns), HasFiles(cCampaigns, cModuleId));
                    SetActive(unloaded >= 0 ? cCampaigns[unloaded] : null);
                }
            }
            else
            {
                // Negative values other than -2 mean no campaign.
                NWN2Campaign campaign = (iChoice >= 0) ? cCampaigns[iChoice] : null;
                // Only an existing record is updated here, and never while the module is opening.
                if (!bOpening && (sChoice != null))
                {
                    ModuleCampaigns.Set(cModule.FileName, FolderOf(campaign));
                }

                SetActive(campaign);
            }
        }

        /// <summary>
        /// Replace the user's campaign with the module's one, without loading it.
        /// </summary>
        private static void SetActive(NWN2Campaign cCampaign)
        {
            NWN2CampaignManager cManager = NWN2CampaignManager.Instance;
            // Off the UI thread, or when nothing would change, the campaign is set in place. The
            // progress dialog is shown only from the UI thread.
            if (IxvaBexMainForm.App.InvokeRequired || ReferenceEquals(cManager.ActiveCampaign, cCampaign))
            {
                cManager.ActiveCampaign = cCampaign;
                return;
            }

            // The switch runs behind a progress dialog.
            Exception cFailure = null;
            using (ThreadedProgressDialog cDialog = new ThreadedProgressDialog())
            {
                cDialog.Text = Str("ES_ModuleCampaign_ProgressTitle");
                cDialog.Message = String.Format(Str("ES_ModuleCampaign_Switching"), (cCampaign == null) ? Str("ES_ModuleCampaignDialog_NoCampaign") : cCampaign.Name);
                cDialog.WorkerThread = delegate()
                {
                    try
                    {
                        // Any exception is kept rather than left to escape on the dialog's worker
                        // thread.
                        cManager.ActiveCampaign = cCampaign;
                    }
                    catch (Exception e)
                    {
                        cFailure = e;
                    }
                };
                cDialog.ShowDialog(IxvaBexMainForm.App);
            }

            // A failure on the worker thread is rethrown here, on the caller's thread.
            if (cFailure != null)
            {
                // ExceptionDispatchInfo keeps the worker's original stack trace instead of
                // starting a new one here.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(cFailure).Throw();
            }
        }

        /// <summary>
        /// Ask what campaign this one belongs to, and set it.
        /// </summary>
        /// <param name="cModule">The module.</param>
        /// <returns>Whether they chose.</returns>
        public static bool Ask(NWN2GameModule cModule)
        {
            NWN2Campaign cCampaign = null;
            bool bWriteId = false;

            // Stays Cancel unless the dialog returns OK, so any other result counts as not chosen.
            DialogResult eResult = DialogResult.Cancel;
            // Ask may be reached off the UI thread. Invoke runs the dialog there and blocks until
            // it closes, so the locals are filled before they are read.
            IxvaBexMainForm.App.Invoke((System.Windows.Forms.MethodInvoker)(() =>
            {
                using (ModuleCampaignDialog cDialog = NewDialog(cModule))
                {
                    eResult = cDialog.ShowDialog(IxvaBexMainForm.App);
                    cCampaign = cDialog.Campaign;
                    bWriteId = cDialog.WriteId;
                }
            }));

            if (eResult != DialogResult.OK)
            {
                return false;
            }

            // The choice is recorded before the switch, so it stays saved even if SetActive
            // throws. A null campaign is recorded as '', meaning no campaign.
            ModuleCampaigns.Set(cModule.FileName, FolderOf(cCampaign));
            SetActive(cCampaign);

            // Point the module at the chosen campaign when the user asked for it.
            if (bWriteId && (cCampaign != null))
            {
                cModule.ModuleInfo.CampaignID = cCampaign.CampaignID;
                // Marks the module as changed, since its campaign id now differs.
                cModule.Dirty = true;
            }

            return true;
        }

        /// <summary>
        /// The title bar text: which campaign supplies this module's content, and where it lives.
        /// </summary>
        /// <param name="cModule">The module.</param>
        /// <returns>The appended text, or an empty string when there is no campaign.</returns>
        public static string Title(NWN2GameModule cModule)
        {
            NWN2Campaign cCampaign = NWN2CampaignManager.Instance?.ActiveCampaign;
            if ((cCampaign == null) || (cCampaign.Repository == null))
            {
                return "";
            }

            String sTitle = String.Format(Str("ES_ModuleCampaign_Title"), cCampaign.Name, cCampaign.Repository.DirectoryName);

            // A differing campaign id adds a note. With no module, or no module info, there is no
            // note.
            bool bDisagree = (cModule != null) && (cModule.ModuleInfo != null) && (cModule.ModuleInfo.CampaignID != cCampaign.CampaignID);
            return sTitle + (bDisagree ? Str("ES_ModuleCampaign_TitleIdDiffers") : "");
        }

        /// <summary>
        /// Build the dialog, with an empty campaign already noticed and the module's other campaign chosen.
        /// </summary>
        private static ModuleCampaignDialog NewDialog(NWN2GameModule cModule)
        {
            Guid cModuleId = cModule.ModuleInfo.CampaignID;
            List<NWN2Campaign> cCampaigns = Listed();

            // Campaigns with the module's id whose folders hold no campaign files.
            List<NWN2Campaign> cEmpty = cCampaigns.FindAll(c => (c.CampaignID == cModuleId) && !HoldsCampaignFiles(c.Repository.DirectoryName));

            // The active campaign wins even when its id differs from the module's. Failing that,
            // the first campaign with the module's id that holds files is used, or null.
            NWN2Campaign cCurrent = NWN2CampaignManager.Instance.ActiveCampaign ?? cCampaigns.Find(c => (c.CampaignID == cModuleId) && !cEmpty.Contains(c));

            return new ModuleCampaignDialog(cModule.Name, cModuleId, cCampaigns, cCurrent, cEmpty);
        }

        /// <summary>
        /// The campaign manager's list of campaigns, pruned of those without a repository.
        /// </summary>
        /// <returns>The campaigns with a repository.</returns>
        private static List<NWN2Campaign> Listed()
        {
            List<NWN2Campaign> cCampaigns = new List<NWN2Campaign>();
            foreach (NWN2Campaign cCampaign in NWN2CampaignManager.Instance.Campaigns)
            {
                // Pruning here lets Folders, HasFiles and FolderOf read Repository.DirectoryName
                // without a null check.
                if (cCampaign.Repository != null)
                {
                    cCampaigns.Add(cCampaign);
                }
            }

            return cCampaigns;
        }

        /// <summary>
        /// The campaigns' ids, in list order.
        /// </summary>
        /// <param name="cCampaigns">The campaigns.</param>
        /// <returns>The ids.</returns>
        private static List<Guid> Ids(List<NWN2Campaign> cCampaigns)
        {
            return cCampaigns.ConvertAll(c => c.CampaignID);
        }

        /// <summary>
        /// The campaigns' folders, in list order.
        /// </summary>
        /// <param name="cCampaigns">The campaigns.</param>
        /// <returns>The folders.</returns>
        private static List<String> Folders(List<NWN2Campaign> cCampaigns)
        {
            return cCampaigns.ConvertAll(c => c.Repository.DirectoryName);
        }

        /// <summary>
        /// Which campaigns share the module's id and have folders holding files the toolset uses.
        /// </summary>
        private static List<bool> HasFiles(List<NWN2Campaign> cCampaigns, Guid cModuleId)
        {
            // Campaigns with another id are never scanned, since && stops before the folder walk.
            return cCampaigns.ConvertAll(c => (c.CampaignID == cModuleId) && HoldsCampaignFiles(c.Repository.DirectoryName));
        }

        /// <summary>
        /// Whether a folder holds anything the toolset would find in a campaign's resource directories.
        /// </summary>
        /// <param name="sFolder">The folder.</param>
        /// <returns>Whether it holds one.</returns>
        private static bool HoldsCampaignFiles(string sFolder)
        {
            try
            {
                // Walks the whole tree but stops at the first matching file. A missing folder
                // throws DirectoryNotFoundException, which is an IOException, so it also counts as
                // holding files.
                return Directory.EnumerateFiles(sFolder, "*", SearchOption.AllDirectories).Any(f => CampaignFileTypes.Contains(Path.GetExtension(f)));
            }
            catch (IOException)
            {
                // Unreadable rather than empty: count it as holding files.
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return true;
            }
        }

        // The suffixes a campaign's resource directories supply.
        private static readonly HashSet<string> CampaignFileTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { ".nss", ".ncs", ".dlg", ".utc", ".uti", ".utp", ".utd", ".ute", ".utm", ".uts", ".utt", ".utw", ".ult", ".upe", ".utr" };

        /// <summary>
        /// The folder to remember, '' for none.
        /// </summary>
        /// <param name="cCampaign">The campaign.</param>
        /// <returns>Its folder.</returns>
        private static string FolderOf(NWN2Campaign cCampaign)
        {
            // '' is the same "no campaign" value that ModuleCampaigns stores.
            return (cCampaign == null) ? "" : CampaignChoice.NormalFolder(cCampaign.Repository.DirectoryName);
        }

        /// <summary>
        /// A localized string.
        /// </summary>
        private static string Str(string sKey)
        {
            return RMManager.GetString(typeof(IxvaBexResourceDummy), sKey);
        }
    }
}
