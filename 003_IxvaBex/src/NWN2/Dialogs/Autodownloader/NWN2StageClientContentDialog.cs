/*
 * Runs a two-phase job against a ContentManager. The first press of the stage button copies the
 * skip check boxes and starts a scan thread, which adds module, talk table, hak, campaign and
 * music files to the manager. A later press starts a staging thread that calls
 * StageClientRequiredResources. Both threads report through the manager's scan, compress and error
 * events, and their handlers move UI updates onto the dialog's thread with Invoke or BeginInvoke,
 * using delegates built once in the constructor. While either thread is alive the stage button
 * cancels by setting CancelAction, and OK closes the dialog only once both threads have stopped.
 */
namespace IxvaBex.NWN2.Dialogs.Autodownloader
{
	using DaltaVex.Downloader;
	using DaltaVex.UI;
	using OEILocalization;
	using DaltaVex.IO;
	using DaltaVex.IO.TalkTable;
	using System.Threading;

	using System;
	using System.IO;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using DaltaVex.IO.TwoDA;


	using IxvaBex.NWN2.Data;

	using IxvaBex.NWN2.Data.Campaign;

	public class NWN2StageClientContentDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Signatures matching the manager callbacks and the UI helpers, so each method can re-post
		/// itself to the dialog's thread with the same arguments.
		/// </summary>
		private delegate void DoContentItemScanning(string sName, DownloadableResource.Status eStatus, bool bBegin);
		private delegate void DoContentItemCompressing(string sName, ContentManager.NotificationType eType, long lProgress, long lSize);
		private delegate void DoSetControlText(Control control, string sText);
		private delegate void DoAutobakeArea(NWN2GameArea area);
		private delegate void DoCompleteLoad();
		private delegate void DoSetControlEnabled(Control control, bool bEnabled);
		private delegate void DoVoidMethod();

		private NWN2GameModule m_module;
		private ContentManager m_manager;
		private List<string> m_errors = new List<string>();
		/// <summary>
		/// Byte and file counts still to stage, taken from the manager after a scan and again after
		/// each staging run; the progress maximum and the " / N" suffix strings are built from
		/// them.
		/// </summary>
		private long m_nTotalSize = 0;
		private long m_nTotalFiles = 0;
		private long m_nFilesDone = 0;
		/// <summary>
		/// Bytes reported so far in the current staging run, added on the worker thread with
		/// Interlocked and reset to zero at the end of stagingThread.
		/// </summary>
		private long m_nBytesDone = 0;
		private long m_nCurrentFileSize = 0;
		/// <summary>
		/// Progress of the file named by m_sCurrentFile; bytes reported under any other name count
		/// only toward m_nBytesDone.
		/// </summary>
		private long m_nCurrentFileCompleteBytes = 0;
		private string m_sTotalDownloadSize = "";
		private string m_sTotalDownloadFileCount = "";
		private string m_sCurrentFile = null;
		/// <summary>
		/// Environment.TickCount at the start of staging, the base for the elapsed and ETA labels.
		/// </summary>
		private long m_nStartTime = 0L;
		private DoContentItemCompressing doCompressEvent;
		private DoContentItemScanning doContentScanning;
		private DoSetControlText doSetControlText;
		private DoAutobakeArea doAutobakeArea;
		private DoCompleteLoad doCompleteScan;
		private DoSetControlEnabled doSetControlEnabled;
		private DoVoidMethod doShowErrors;
		/// <summary>
		/// Tick of the last elapsed/ETA refresh, which limits that work to about once a second.
		/// </summary>
		private long m_longTickCount = 0;
		private bool m_bScanComplete = false;
		/// <summary>
		/// Tick of the last ProgressCompress notification posted to the UI thread; later ones
		/// within 250 ms of it are not posted.
		/// </summary>
		private long m_shortTickCount = 0;

		private bool IsThreadRunning
		{
			// True while either worker thread is alive; the stage button then acts as cancel and
			// OK does nothing.
			get
			{
				return (m_scanThread != null && m_scanThread.IsAlive == true) ||
						(m_processThread != null && m_processThread.IsAlive == true);
			}
		}

		/// <summary>
		/// A dialog closed by its window's close button keeps its handlers on the manager, and its
		/// window is gone. Windows then answers false here and the late calls fall on the closed
		/// dialog's controls; Mono answers true, and the call to the missing window would end the
		/// toolset. This answers as Windows does.
		/// </summary>
		private new bool InvokeRequired
		{
			get
			{
				return base.InvokeRequired && IsHandleCreated;
			}
		}

		public NWN2StageClientContentDialog(ContentManager mgr, NWN2GameModule module)
		{
			InitializeComponent();

			this.m_module = module;
			this.m_manager = mgr;

			// These subscriptions stay on the manager until buttonOK_Click removes them; removal
			// with new delegate instances works because delegates compare equal by target and
			// method.
			m_manager.ContentItemScanning += new ContentManager.ContentItemScanHandler(OnContentItemScanning);
			m_manager.ContentItemCompresssing += new ContentManager.ContentItemCompressingHandler(OnContentItemCompressing);
			m_manager.ErrorOccurred += new ContentManager.ErrorHandler(OnError);

			// Built once so every cross-thread call reuses the same delegate instead of creating
			// one per notification.
			doCompressEvent = new DoContentItemCompressing(OnContentItemCompressing);
			doContentScanning = new DoContentItemScanning(OnContentItemScanning);
			doSetControlText = new DoSetControlText(this.SetControlText);
			doCompleteScan = new DoCompleteLoad(this.completeScan);
			doSetControlEnabled = new DoSetControlEnabled(this.SetControlEnabled);
			doAutobakeArea = new DoAutobakeArea(this.AutobakeArea);
			doShowErrors = new DoVoidMethod(this.showErrors);

			// Marquee while scanning, because the total is not known until completeScan switches
			// the bar to Continuous.
			progressCurrent.Style = ProgressBarStyle.Marquee;
		}
		private void completeScan()
		{
			// Called at the end of scanThread, so the first pass re-enters through Invoke and the
			// rest runs on the UI thread.
			if (InvokeRequired)
			{
				Invoke(doCompleteScan);
				return;
			}
			progressCurrent.Style = ProgressBarStyle.Continuous;
			progressTotal.Minimum = 0;
			// The bar counts kilobytes because ProgressBar takes int: 3,221,225,472 bytes gives a
			// maximum of 3,145,728, and larger totals are clamped to Int32.MaxValue.
			progressTotal.Maximum = (int)Math.Min(m_nTotalSize / 1024, (long)Int32.MaxValue);
			progressTotal.Value = 0;
			progressCurrent.Value = 0;
			// Shifting by 20 gives whole megabytes, so 5,767,168 bytes shows as 5.
			m_sTotalDownloadSize = " / " + (m_nTotalSize >> 20).ToString() + RMManager.GetString(this.GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_Megabytes");
			m_sTotalDownloadFileCount = " / " + m_nTotalFiles.ToString() + RMManager.GetString(this.GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_Files");
			labelTotalCount.Text = m_nFilesDone.ToString() + m_sTotalDownloadFileCount;
			buttonOK.Enabled = true;

			// With nothing to stage the stage button stays disabled; otherwise it is enabled and,
			// below, renamed from its scan caption to the stage caption.
			if (m_nTotalFiles == 0)
			{
				labelCurrentAction.Text = RMManager.GetString(this.GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_UpToDateMessage");
				btnStage.Enabled = false;
			}
			else
			{
				labelCurrentAction.Text = m_manager.NumberOfFilesToStage.ToString() + " / " + m_manager.ResourceCount.ToString() + RMManager.GetString(this.GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_UpdateCountMsg");
				btnStage.Enabled = true;
			}
			// This flag switches btnStage_Click from starting the scan to starting staging, and
			// nothing here clears it, so the scan thread is started at most once; a Thread cannot
			// be started twice.
			m_bScanComplete = true;
			btnStage.Text = RMManager.GetString(this.GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_Stage");
			btnAssign.Enabled = true;
			btnEdit.Enabled = true;
		}
		private void SetControlText(Control control, string sText)
		{
			// Invoke, not BeginInvoke, so the worker waits until the control shows the text before
			// it goes on.
			if (true == this.InvokeRequired)
			{
				this.Invoke(doSetControlText, new object[] { control, sText });
				return;
			}
			control.Text = sText;
		}
		private void AutobakeArea(NWN2GameArea area)
		{
			// Marshals to the main application form rather than this dialog, since
			// ForceRequiredBake is called on that form.
			if (IxvaBexMainForm.App.InvokeRequired)
			{
				IxvaBexMainForm.App.Invoke(doAutobakeArea, new object[] { area });
				return;
			}
			IxvaBexMainForm.App.ForceRequiredBake(area);
		}

		private void scanThread()
		{
			// Results are reset and the lists saved, then each source that is not skipped is added
			// between BeginScan and EndScan.
			m_manager.ResetScanResults();

			save();
			m_manager.BeginScan();

			if (!m_bSkipModule)
			{
				foreach (NWN2GameArea area in m_module.Areas.Values)
				{
					// An area's .trx file is looked up beside the module repository and added on
					// its own before the rest of the repository; an area with no such file adds
					// nothing.
					string sAreaTRXName = System.IO.Path.Combine(m_module.Repository.DirectoryName, area.Name + ".trx");
					if (System.IO.File.Exists(sAreaTRXName))
					{
						m_manager.AddFile(true, sAreaTRXName, DownloadableResource.FileType.DirectoryEntry);
					}
				}
				m_manager.AddDirectoryRepositoryContents(true, m_module.Repository, DownloadableResource.FileType.DirectoryEntry);
			}

			// The custom talk table is added whatever the skip boxes say, as long as the module
			// names one.
			if (null != m_module.ModuleInfo.CustomTalkFile && m_module.ModuleInfo.CustomTalkFile.Length > 0)
			{
				m_manager.AddFile(true, Path.Combine(TalkTable.Instance.CustomTalkTableDirectory, m_module.ModuleInfo.CustomTalkFile), DownloadableResource.FileType.Tlk);
			}

			if (!m_bSkipHak)
			{
				// Only ERF-backed repositories are added, as haks, by their Name; other repository
				// kinds are passed over.
				foreach (ResourceRepository erf in ResourceManager.Instance.Repositories)
				{
					ERFResourceRepository rep = erf as ERFResourceRepository;
					if (rep != null)
					{
						m_manager.AddFile(true, rep.Name, DownloadableResource.FileType.Hak);
					}
				}
			}

			NWN2Campaign activeCampaign = NWN2CampaignManager.Instance.ActiveCampaign;
			// Skipped when there is no active campaign; the Load handler also disables the
			// campaign check box in that case.
			if (!m_bSkipCampaign && activeCampaign != null)
			{
				foreach (ResourceRepository cam_rep in activeCampaign.Repositories)
				{
					DirectoryResourceRepository dir_rep = cam_rep as DirectoryResourceRepository;
					if (dir_rep != null)
					{
						// Campaign directories are added with false as the first argument, unlike
						// every other add call in this method.
						m_manager.AddDirectoryRepositoryContents(false, dir_rep, DownloadableResource.FileType.DirectoryEntry);
					}
				}
			}

			if (!m_bSkipMusic)
			{
				// Each of the four listed columns of the ambientmusic table goes through
				// addMusicResources.
				TwoDAFile ambMusic = TwoDAManager.Instance.Get("ambientmusic");
				addMusicResources(ambMusic["Resource"]);
				addMusicResources(ambMusic["Stinger1"]);
				addMusicResources(ambMusic["Stinger2"]);
				addMusicResources(ambMusic["Stinger3"]);
			}

			m_manager.EndScan();
			// Deleted content is cleared only after a scan that skipped none of the four sources.
			if (!m_bSkipMusic && !m_bSkipCampaign && !m_bSkipHak && !m_bSkipModule)
			{
				this.SetControlText(labelCurrentAction, RMManager.GetString(this.GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_ScanDeleted"));
				m_manager.ClearDeletedContent();
			}
			// Totals are read after EndScan and the clear, and the lists are saved a second time
			// so they hold this scan's results.
			m_nTotalSize = m_manager.NumberOfBytesToStage;
			m_nTotalFiles = m_manager.NumberOfFilesToStage;
			save();
			
			completeScan();
			IxvaBexMainForm.App.Module.Dirty = true;
			// Errors raised during the scan are offered to the user only after the dialog has been
			// updated for the finished scan.
			showErrors();
		}

		/// <summary>
		/// Saves the module and campaign content lists and the server list from the ContentManager object.
		/// </summary>
		private void save()
		{
			m_manager.SaveModuleList(IxvaBexMainForm.App.Module.Repository, true);
			if (NWN2CampaignManager.Instance.ActiveCampaign != null)
			{
				m_manager.SaveCampaignList(NWN2CampaignManager.Instance.ActiveCampaign.Repository, true);
			}
			m_manager.SaveServers(IxvaBexMainForm.App.Module.Repository);
		}

		private void stagingThread()
		{
			m_nStartTime = Environment.TickCount;

			try
			{
				// Any exception from staging is caught and shown in the action label, so the
				// button updates below run in every case.
				m_manager.CancelAction = false;
				m_manager.StageClientRequiredResources();
				this.SetControlText(labelCurrentAction, m_manager.CancelAction ?RMManager.GetString(this.GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_Canceled") : RMManager.GetString(this.GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_Complete"));
				this.SetControlText(labelETA, "00:00:00");
			}
			catch (Exception ex)
			{
				this.SetControlText(labelCurrentAction, RMManager.GetString(this.GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_ErrorLabel") + ex.Message);
			}

			this.SetControlText(btnStage, RMManager.GetString(this.GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_Stage"));
			bool bDisplayErrors = (m_errors.Count > 0);
			// Stage stays usable for another attempt only after errors or a cancel; a clean run
			// leaves it disabled. CancelAction is read here before it is cleared below.
			this.SetControlEnabled(btnStage, bDisplayErrors || m_manager.CancelAction);
			this.SetControlEnabled(buttonOK, true);
			this.SetControlEnabled(btnAssign, true);
			this.SetControlEnabled(btnEdit, true);
			m_manager.CancelAction = false;
            // Reset the progress counters
            m_nTotalFiles = m_manager.NumberOfFilesToStage;
            m_nTotalSize = m_manager.NumberOfBytesToStage;
            m_nBytesDone = 0;
			m_nFilesDone = 0;
			// The suffix strings are rebuilt from the refreshed totals, so a following run's
			// labels count only what is still left to stage.
			m_sTotalDownloadSize = " / " + (m_nTotalSize >> 20).ToString() + RMManager.GetString(this.GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_Megabytes");
			m_sTotalDownloadFileCount = " / " + m_nTotalFiles.ToString() + RMManager.GetString(this.GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_Files");

			if (bDisplayErrors)
			{
				SetControlText(labelCurrentAction, RMManager.GetString(this.GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_ErrorsOccurred"));
				showErrors();
			}
		}

		private void showErrors()
		{
			if (true == this.InvokeRequired)
			{
				this.Invoke(doShowErrors);
				return;
			}
			// Nothing is shown when no error was recorded; otherwise a Yes answer opens the list
			// of "resource : message" lines.
			if (m_errors.Count > 0)
			{
				if (MessageBox.Show(RMManager.GetString(this.GetType(), "ES_IxvaBex_ContentProcessingError_Message"), RMManager.GetString(this.GetType(), "NWN2_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
				{
					using (OEIStringListForm dlg = new OEIStringListForm(RMManager.GetString(this.GetType(), "ES_IxvaBex_ContentProcessingError_Title"), m_errors))
					{
						dlg.ShowDialog();
					}
				}
			}

		}
		private void addMusicResources(TwoDAColumn resourceList)
		{
			// Also checked in scanThread; the repeat makes this a no-op for any caller while music
			// is skipped.
			if (m_bSkipMusic)
			{
				return;
			}

			// Music is looked for under the user's Personal folder: an entry such as "mus_x"
			// resolves to Neverwinter Nights 2, Music, mus_x.bmu there. Empty cells and files not
			// on disk are passed over.
			string sBaseDir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Neverwinter Nights 2");
			sBaseDir = System.IO.Path.Combine(sBaseDir, "Music");
			int count = resourceList.Count;
			for (int i = 0; i < count; ++i)
			{
				String res = resourceList[i];
				if (res.Length > 0)
				{
					string sMusicResource = System.IO.Path.Combine(sBaseDir, res);
					sMusicResource = sMusicResource + ".bmu";
					if (File.Exists(sMusicResource))
					{
						m_manager.AddFile(true, sMusicResource, DownloadableResource.FileType.Music);
					}
				}
			}
		}

		private void SetControlEnabled(Control control, bool bEnabled)
		{
			if (true == this.InvokeRequired)
			{
				this.Invoke(doSetControlEnabled, new object[] { control, bEnabled });
				return;
			}
			control.Enabled = bEnabled;
		}
		private void OnError(ContentManager.Activity activity, string sResourceName, string sErrorMessage)
		{
			// Runs on whichever thread raises the error, without marshaling; the list is cleared
			// when a phase starts or OK closes the dialog.
			m_errors.Add(sResourceName + " : " + sErrorMessage);
		}

		/// <summary>
		/// Callback to inform the UI that a resource has been scanned.
		/// </summary>
		private void OnContentItemScanning(string sName, DownloadableResource.Status eStatus, bool bBegin)
		{
			// BeginInvoke, so the scanning thread is not held up by the UI update.
			if (true == this.InvokeRequired)
			{
				this.BeginInvoke(doContentScanning, new object[] { sName, eStatus, bBegin });
				return;
			}
			// Once cancel is requested, every scan notification only shows the canceling text.
			if (m_manager.CancelAction)
			{
				labelCurrentAction.Text = RMManager.GetString(this.GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_CancelingMessage");
			}
			else
			{
				if (bBegin)
				{
					labelCurrentAction.Text = RMManager.GetString(this.GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_Checking") + sName;
				}
				else
				{
					// The end-of-item notification refreshes the running totals: files to stage
					// with all resources in brackets, and megabytes to stage.
					labelTotalCount.Text = "0 / " + m_manager.NumberOfFilesToStage.ToString() + " (" + m_manager.ResourceCount.ToString() + ")";
					labelTotalSize.Text = "0 / " + (m_manager.NumberOfBytesToStage >> 20).ToString() + RMManager.GetString(this.GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_Megabytes");
				}
			}
		}

		/// <summary>
		/// Call-back for when the download processing thread starts compressing a resource.
		/// </summary>
		private void OnContentItemCompressing(string sName, ContentManager.NotificationType eType, long lProgress, long lSize)
		{
			if (true == this.InvokeRequired)
			{
				// Use the Interlocked class when updating shared variables
				// between two threads to prevent the progress bars from jerking around and displaying
				// incorrect percentages.
				System.Threading.Interlocked.Add(ref m_nBytesDone, lProgress);
				// Only the file named by the last BeginCompress handled on the UI thread gets
				// per-file bytes; until that handler has run, bytes for a new file go only to the
				// total.
				if (sName == m_sCurrentFile)
				{
					System.Threading.Interlocked.Add(ref m_nCurrentFileCompleteBytes, lProgress);
				}
				// This accomplishes two things:
				// 1) We are not overloading the main thread with unnecessary events
				// 2) We are not leaving the UI unresponsive for long periods of time while the
				//    main thread is processing notifications.
				if (eType == ContentManager.NotificationType.ProgressCompress)
				{
					// Bytes were already added above this check, so a notification that is not
					// posted loses only the repaint, not the count.
					if (Environment.TickCount - m_shortTickCount < 250)
					{
						return;
					}
					m_shortTickCount = Environment.TickCount;
				}
				// The queued call takes the UI branch, which for progress reads the shared
				// counters rather than its own lProgress.
				this.BeginInvoke(doCompressEvent, new object[] { sName, eType, lProgress, lSize });
				return;
			}
			switch (eType)
			{
				case ContentManager.NotificationType.BeginCompress:
					labelCurrentAction.Text = m_manager.CancelAction ? RMManager.GetString(this.GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_CancelingMessage") : RMManager.GetString(this.GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_StagingLabel") + sName;
					// Clamped so files over Int32.MaxValue bytes still give a valid maximum; the
					// value set on progress is clamped to the same maximum.
					progressCurrent.Maximum = (int)Math.Min(lSize, (long)Int32.MaxValue);
					progressCurrent.Value = 0;
					m_nCurrentFileSize = lSize;
					m_nCurrentFileCompleteBytes = 0;
					m_sCurrentFile = sName;
					break;
				case ContentManager.NotificationType.ProgressCompress:
					progressTotal.Value = (int)Math.Min(m_nBytesDone / 1024, (long)Int32.MaxValue);
					progressCurrent.Value = (int)Math.Min(m_nCurrentFileCompleteBytes, progressCurrent.Maximum);

					labelTotalSize.Text = (m_nBytesDone >> 20).ToString() + m_sTotalDownloadSize;

					// Elapsed time and ETA are worked out at most once a second. After 10,000 ms
					// with 5,000,000 bytes done the rate is 500,000 bytes per second; with
					// 20,000,000 bytes in total, the remaining 15,000,000 give 30 seconds, shown
					// as 00:00:30.
					if (Environment.TickCount - m_longTickCount > 1000)
					{
						long overTime = Environment.TickCount - m_nStartTime;
						long nSeconds = overTime / 1000;
						TimeSpan elapsedTimeInTimeSpan = new System.TimeSpan(0, 0, 0, (int)overTime / 1000);

						// Nothing is shown in the first second or while no bytes are done, which
						// avoids dividing by zero; m_longTickCount moves only when the labels are
						// updated, so the check repeats on the next notification.
						if (nSeconds > 0)
						{
							long nBytesPerSecond = (m_nBytesDone / nSeconds);
							if (nBytesPerSecond > 0)
							{
								TimeSpan timeLeftInTimeSpan = new System.TimeSpan(0, 0, (int)((m_nTotalSize - m_nBytesDone) / nBytesPerSecond));
								labelElapsed.Text = elapsedTimeInTimeSpan.ToString();
								labelETA.Text = timeLeftInTimeSpan.ToString();
								m_longTickCount = Environment.TickCount;
							}
						}
					}

					break;
				default:
					// Every other notification type counts as one finished file, except after a
					// cancel.
					if (m_manager.CancelAction == false)
					{
						m_nFilesDone++;
						labelTotalCount.Text = m_nFilesDone.ToString() + m_sTotalDownloadFileCount;
					}
					break;

			}
		}

		private void NWN2SharedResourceLocationDialog_Load(object sender, EventArgs e)
		{
			// Before the scan only Stage and OK are usable; Edit and Assign wait for completeScan.
			buttonOK.Enabled = true;
			btnStage.Enabled = true;
			btnAssign.Enabled = false;
			btnEdit.Enabled = false;
			progressTotal.Maximum = 50;
			if(NWN2CampaignManager.Instance.ActiveCampaign == null)
			{
				checkSkipCampaign.Checked = false;
				checkSkipCampaign.Enabled = false;
			}
			// Created here but started only from btnStage_Click.
			m_scanThread = new Thread(new ThreadStart(scanThread));
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
				// OK does nothing while either thread is alive; the lists are saved only if a scan
				// has finished.
				if (!this.IsThreadRunning)
			{
				if (m_bScanComplete == true)
				{
					save();
				}
				this.DialogResult = DialogResult.OK;
				m_errors.Clear();
			//unhook event handlers
			m_manager.ContentItemScanning -= new ContentManager.ContentItemScanHandler(OnContentItemScanning);
			m_manager.ContentItemCompresssing -= new ContentManager.ContentItemCompressingHandler(OnContentItemCompressing);
			m_manager.ErrorOccurred -= new ContentManager.ErrorHandler(OnError);
				Close();
			}
		}

		private void btnStage_Click(object sender, System.EventArgs e)
		{
			// If it's not null and is still running the user wants 
			// to stop it!
			if (this.IsThreadRunning)
			{
				labelCurrentAction.Text = RMManager.GetString(this.GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_CancelingMessage");
				// The running worker sees CancelAction through the manager; OK stays disabled
				// until completeScan or the end of stagingThread enables it again.
				m_manager.CancelAction = true;
				buttonOK.Enabled = false;
				btnAssign.Enabled = true;
				btnEdit.Enabled = true;
				btnStage.Enabled = true;
				btnStage.Text = RMManager.GetString(this.GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_Canceling");
			}
			else
			{
				// Starting either phase clears old errors and locks Edit, Assign and OK until that
				// phase ends.
				m_errors.Clear();
				this.btnEdit.Enabled = false;
				this.btnAssign.Enabled = false;
				buttonOK.Enabled = false;
				if (m_bScanComplete)
				{
					// Make sure the staging path exists
					if (!System.IO.Directory.Exists(IxvaBexPreferences.Instance.General.ClientContentStagingPath))
					{
						MessageBox.Show(RMManager.GetString(this.GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_MessageInvalidClientPath"), RMManager.GetString(this.GetType(), "NWN2_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
					
					// The labels restart at zero over the totals from the scan, and the stage
					// button becomes Abort while the thread runs.
					labelTotalCount.Text = "0" + m_sTotalDownloadFileCount;
					labelTotalSize.Text = "0" + m_sTotalDownloadSize;
					this.btnStage.Text = RMManager.GetString(this.GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_Abort");
					btnStage.Enabled = true;
					progressCurrent.Style = ProgressBarStyle.Continuous;
					progressTotal.Maximum = (int)Math.Min(m_manager.NumberOfBytesToStage / 1024, (long)Int32.MaxValue);

					m_manager.CancelAction = false;
					m_processThread = new Thread(new ThreadStart(stagingThread));
					m_processThread.Start();
				}
				else
				{
					// Skip choices are copied into fields and the boxes disabled before the scan
					// thread starts, so the thread reads values that no longer change.
					m_bSkipHak = checkSkipHaks.Checked;
					m_bSkipMusic = this.checkSkipMusic.Checked;
					m_bSkipModule = this.checkSkipModule.Checked;
					m_bSkipCampaign = this.checkSkipCampaign.Checked;
					btnStage.Enabled = false;
					checkSkipHaks.Enabled = false;
					this.checkSkipMusic.Enabled = false;
					this.checkSkipModule.Enabled = false;
					this.checkSkipCampaign.Enabled = false;
					m_scanThread.Start();
				}
			}
		}

		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			// Edit and Assign open the same mapping dialog on this module and manager.
			new NWN2MapClientContentDialog(m_module, m_manager).ShowDialog(this);
		}

		private void btnAssign_Click(object sender, System.EventArgs e)
		{
			new NWN2MapClientContentDialog(m_module, m_manager).ShowDialog(this);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2StageClientContentDialog));
			this.buttonOK = new System.Windows.Forms.Button();
			this.progressTotal = new System.Windows.Forms.ProgressBar();
			this.labelCurrentAction = new System.Windows.Forms.Label();
			this.btnStage = new System.Windows.Forms.Button();
			this.progressCurrent = new System.Windows.Forms.ProgressBar();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.labelETA = new System.Windows.Forms.Label();
			this.labelElapsed = new System.Windows.Forms.Label();
			this.labelTotalSize = new System.Windows.Forms.Label();
			this.labelTotalCount = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.btnEdit = new System.Windows.Forms.Button();
			this.btnAssign = new System.Windows.Forms.Button();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.checkSkipMusic = new System.Windows.Forms.CheckBox();
			this.checkSkipCampaign = new System.Windows.Forms.CheckBox();
			this.checkSkipModule = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.checkSkipHaks = new System.Windows.Forms.CheckBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// progressTotal
			// 
			resources.ApplyResources(this.progressTotal, "progressTotal");
			this.progressTotal.Name = "progressTotal";
			this.progressTotal.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			// 
			// labelCurrentAction
			// 
			this.labelCurrentAction.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.labelCurrentAction, "labelCurrentAction");
			this.labelCurrentAction.Name = "labelCurrentAction";
			// 
			// btnStage
			// 
			resources.ApplyResources(this.btnStage, "btnStage");
			this.btnStage.Name = "btnStage";
			this.btnStage.UseVisualStyleBackColor = true;
			this.btnStage.Click += new System.EventHandler(this.btnStage_Click);
			// 
			// progressCurrent
			// 
			resources.ApplyResources(this.progressCurrent, "progressCurrent");
			this.progressCurrent.Name = "progressCurrent";
			this.progressCurrent.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// labelETA
			// 
			this.labelETA.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.labelETA, "labelETA");
			this.labelETA.Name = "labelETA";
			// 
			// labelElapsed
			// 
			this.labelElapsed.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.labelElapsed, "labelElapsed");
			this.labelElapsed.Name = "labelElapsed";
			// 
			// labelTotalSize
			// 
			this.labelTotalSize.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.labelTotalSize, "labelTotalSize");
			this.labelTotalSize.Name = "labelTotalSize";
			// 
			// labelTotalCount
			// 
			this.labelTotalCount.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.labelTotalCount, "labelTotalCount");
			this.labelTotalCount.Name = "labelTotalCount";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// btnEdit
			// 
			resources.ApplyResources(this.btnEdit, "btnEdit");
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.UseVisualStyleBackColor = true;
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// btnAssign
			// 
			resources.ApplyResources(this.btnAssign, "btnAssign");
			this.btnAssign.Name = "btnAssign";
			this.btnAssign.UseVisualStyleBackColor = true;
			this.btnAssign.Click += new System.EventHandler(this.btnAssign_Click);
			// 
			// checkSkipMusic
			// 
			resources.ApplyResources(this.checkSkipMusic, "checkSkipMusic");
			this.checkSkipMusic.Name = "checkSkipMusic";
			this.helpProvider1.SetShowHelp(this.checkSkipMusic, ((bool)(resources.GetObject("checkSkipMusic.ShowHelp"))));
			this.toolTip1.SetToolTip(this.checkSkipMusic, resources.GetString("checkSkipMusic.ToolTip"));
			this.checkSkipMusic.UseVisualStyleBackColor = true;
			// 
			// checkSkipCampaign
			// 
			resources.ApplyResources(this.checkSkipCampaign, "checkSkipCampaign");
			this.checkSkipCampaign.Name = "checkSkipCampaign";
			this.helpProvider1.SetShowHelp(this.checkSkipCampaign, ((bool)(resources.GetObject("checkSkipCampaign.ShowHelp"))));
			this.toolTip1.SetToolTip(this.checkSkipCampaign, resources.GetString("checkSkipCampaign.ToolTip"));
			this.checkSkipCampaign.UseVisualStyleBackColor = true;
			// 
			// checkSkipModule
			// 
			resources.ApplyResources(this.checkSkipModule, "checkSkipModule");
			this.checkSkipModule.Name = "checkSkipModule";
			this.helpProvider1.SetShowHelp(this.checkSkipModule, ((bool)(resources.GetObject("checkSkipModule.ShowHelp"))));
			this.toolTip1.SetToolTip(this.checkSkipModule, resources.GetString("checkSkipModule.ToolTip"));
			this.checkSkipModule.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.checkSkipModule);
			this.groupBox1.Controls.Add(this.checkSkipCampaign);
			this.groupBox1.Controls.Add(this.checkSkipMusic);
			this.groupBox1.Controls.Add(this.checkSkipHaks);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			this.toolTip1.SetToolTip(this.groupBox1, resources.GetString("groupBox1.ToolTip"));
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// checkSkipHaks
			// 
			resources.ApplyResources(this.checkSkipHaks, "checkSkipHaks");
			this.helpProvider1.SetHelpString(this.checkSkipHaks, resources.GetString("checkSkipHaks.HelpString"));
			this.checkSkipHaks.Name = "checkSkipHaks";
			this.helpProvider1.SetShowHelp(this.checkSkipHaks, ((bool)(resources.GetObject("checkSkipHaks.ShowHelp"))));
			this.toolTip1.SetToolTip(this.checkSkipHaks, resources.GetString("checkSkipHaks.ToolTip"));
			this.checkSkipHaks.UseVisualStyleBackColor = true;
			// 
			// NWN2StageClientContentDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnAssign);
			this.Controls.Add(this.btnEdit);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.labelTotalCount);
			this.Controls.Add(this.labelTotalSize);
			this.Controls.Add(this.labelElapsed);
			this.Controls.Add(this.labelETA);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.progressCurrent);
			this.Controls.Add(this.btnStage);
			this.Controls.Add(this.labelCurrentAction);
			this.Controls.Add(this.progressTotal);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NWN2StageClientContentDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.NWN2SharedResourceLocationDialog_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.ComponentModel.IContainer components;

		#region UI COMPONENT VARIABLES
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.ProgressBar progressTotal;
		private System.Windows.Forms.Label labelCurrentAction;
		private System.Windows.Forms.Button btnStage;
		private System.Windows.Forms.ProgressBar progressCurrent;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label labelETA;
		private System.Windows.Forms.Label labelElapsed;
		private System.Windows.Forms.Label labelTotalSize;
		private System.Windows.Forms.Label labelTotalCount;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Button btnEdit;
		private Button btnAssign;
		private HelpProvider helpProvider1;
		private GroupBox groupBox1;
		private CheckBox checkSkipModule;
		private CheckBox checkSkipCampaign;
		private CheckBox checkSkipMusic;
		private CheckBox checkSkipHaks;
		private Label label1;
		private ToolTip toolTip1;
		#endregion

		/// <summary>
		/// Written only from the check boxes just before the scan starts, and read by the scan
		/// thread.
		/// </summary>
		private bool m_bSkipHak = false;
		private bool m_bSkipMusic = false;
		private bool m_bSkipModule = false;
		private bool m_bSkipCampaign = false;

		// Staging and scanning threads
		private Thread m_processThread;
		private Thread m_scanThread;

		// Data members for tracking progress
		private DateTime m_dtStart;
	}
}
