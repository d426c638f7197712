/*
 * Stages the server resources a module needs into a folder the user picks, running
 * ContentManager.StageServerRequiredResources on a worker thread. The constructor subscribes to
 * the manager's scanning and error events, and only btnClose_Click removes those subscriptions.
 * While the worker runs, the inputs are disabled; the worker re-enables them through Invoke once
 * staging ends. Errors reported by the manager accumulate in m_errors, and when staging ends they
 * decide the final label and whether the error list is offered.
 */
using DaltaVex.Downloader;
using DaltaVex.IO;
using DaltaVex.IO.TalkTable;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Campaign;
using OEILocalization;
using DaltaVex.UI;

namespace IxvaBex.NWN2.Dialogs.Autodownloader
{
	public class NWN2StageServerContentDialog : Form
	{
		/// <summary>
		/// These delegate types match the handler signatures so Invoke and BeginInvoke can replay
		/// the calls on the UI thread.
		/// </summary>
		private delegate void DoContentItemScanning(string sName, DownloadableResource.Status eStatus, bool bBegin);

		private delegate void DoSetControlText(Control control, string sText);

		private delegate void DoAutobakeArea(NWN2GameArea area);

		private delegate void DoSetControlEnabled(Control control, bool bEnabled);

		private delegate void DoVoidMethod();

		/// <summary>
		/// Cleared on each Stage click, filled by OnError during the run, and read after it to
		/// choose the final label and offer the list.
		/// </summary>
		private List<string> m_errors = new List<string>();

		private NWN2GameModule m_module;

		private ContentManager m_manager;

		private DoContentItemScanning doContentScanning;

		private DoSetControlText doSetControlText;

		private DoAutobakeArea doAutobakeArea;

		private DoSetControlEnabled doSetControlEnabled;

		private DoVoidMethod doShowErrors;

		private System.Threading.Thread m_processThread;

		/// <summary>
		/// Copied from the checkbox on the UI thread before the worker starts, so the worker never
		/// reads the control.
		/// </summary>
		private bool m_bSkipHak;

		private IContainer components = null;

		private Label labelCurrentAction;

		private Button btnStage;

		private Button btnClose;

		private TextBox textStaging;

		private Button btnBrowse;

		private Label label3;

		private CheckBox checkSkipHak;

		public NWN2StageServerContentDialog(ContentManager manager, NWN2GameModule module)
		{
			InitializeComponent();
			m_manager = manager;
			m_module = module;
			doContentScanning = OnContentItemScanning;
			doSetControlText = SetControlText;
			doSetControlEnabled = SetControlEnabled;
			doShowErrors = showErrors;
			// From here the manager holds this dialog through its handlers until btnClose_Click
			// unsubscribes them.
			m_manager.ServerContentItemScanning += OnContentItemScanning;
			m_manager.ErrorOccurred += OnError;
		}

		private void NWN2StageServerContentDialog_Load(object sender, EventArgs e)
		{
			textStaging.Text = IxvaBexPreferences.Instance.General.ServerContentStagingPath;
		}

		private void btnStage_Click(object oSender, EventArgs args)
		{
			string text = textStaging.Text;
			// An empty or nonexistent path is rejected before any control is disabled or the
			// manager is changed.
			if (text.Length == 0 || !Directory.Exists(text))
			{
				MessageBox.Show(RMManager.GetString(GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_MessageInvalidServerPath"), RMManager.GetString(GetType(), "NWN2_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			m_bSkipHak = checkSkipHak.Checked;
			m_manager.ServerStagingPath = text;
			m_errors.Clear();
			// Every input is locked so that a second run cannot start and the dialog cannot be
			// closed while the worker is staging.
			btnBrowse.Enabled = false;
			btnStage.Enabled = false;
			btnClose.Enabled = false;
			checkSkipHak.Enabled = false;
			// Cleared so that a cancel left over from an earlier run does not stop this one at
			// once.
			m_manager.CancelAction = false;
			textStaging.Enabled = false;
			m_processThread = new System.Threading.Thread(StagingThread);
			m_processThread.Start();
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			m_manager.ServerContentItemScanning -= OnContentItemScanning;
			m_manager.ErrorOccurred -= OnError;
			// The path is saved on close whether or not staging ran.
			IxvaBexPreferences.Instance.General.ServerContentStagingPath = textStaging.Text;
			DialogResult = DialogResult.OK;
			Close();
		}

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
			if (Directory.Exists(textStaging.Text))
			{
				folderBrowserDialog.SelectedPath = textStaging.Text;
			}
			folderBrowserDialog.ShowNewFolderButton = true;
			if (folderBrowserDialog.ShowDialog() == DialogResult.OK && Directory.Exists(folderBrowserDialog.SelectedPath))
			{
				textStaging.Text = folderBrowserDialog.SelectedPath;
			}
		}

		private void OnError(ContentManager.Activity activity, string sResourceName, string sErrorMessage)
		{
			// Example entry: "name.utc : message", listed later by showErrors.
			m_errors.Add(sResourceName + " : " + sErrorMessage);
		}

		private void OnContentItemScanning(string sName, DownloadableResource.Status eStatus, bool bBegin)
		{
			// BeginInvoke posts the update without blocking, so the worker keeps staging while the
			// label catches up. A dialog closed by its window's close button keeps this handler on
			// the manager and has no window left: Windows answers false then, Mono true, and the
			// call to the missing window would end the toolset.
			if (base.InvokeRequired && IsHandleCreated)
			{
				BeginInvoke(doContentScanning, sName, eStatus, bBegin);
				return;
			}
			// A pending cancel takes precedence over both the checking and the staging text.
			if (m_manager.CancelAction)
			{
				labelCurrentAction.Text = RMManager.GetString(GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_CancelingMessage");
				return;
			}
			if (bBegin)
			{
				labelCurrentAction.Text = RMManager.GetString(GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_Checking") + sName;
				return;
			}
			labelCurrentAction.Text = RMManager.GetString(GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_StagingLabel") + sName;
		}

		private void StagingThread()
		{
			string activeCampaignName = null;
			if (NWN2CampaignManager.Instance.ActiveCampaign != null)
			{
				activeCampaignName = NWN2CampaignManager.Instance.ActiveCampaign.Name;
			}
			// This call blocks the worker until staging ends. The talk-file argument is null when
			// the module names no custom talk file.
			m_manager.StageServerRequiredResources(ResourceManager.Instance, activeCampaignName, m_module.Name, m_module.Repository.Name, string.IsNullOrEmpty(m_module.ModuleInfo.CustomTalkFile) ? null : System.IO.Path.Combine(TalkTable.Instance.CustomTalkTableDirectory, m_module.ModuleInfo.CustomTalkFile), m_bSkipHak);
			SetControlEnabled(textStaging, bEnabled: true);
			SetControlEnabled(btnBrowse, bEnabled: true);
			SetControlEnabled(btnClose, bEnabled: true);
			SetControlEnabled(checkSkipHak, bEnabled: true);
			// Stage is re-enabled only after errors; after a clean run it stays disabled and only
			// Close remains.
			if (m_errors.Count > 0)
			{
				SetControlText(labelCurrentAction, RMManager.GetString(GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_ErrorsOccurred"));
				SetControlEnabled(btnStage, bEnabled: true);
				showErrors();
			}
			else
			{
				SetControlText(labelCurrentAction, RMManager.GetString(GetType(), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_Complete"));
			}
		}

		private void SetControlEnabled(Control control, bool bEnabled)
		{
			if (base.InvokeRequired)
			{
				// Invoke is synchronous, so the worker waits until the UI thread has applied the
				// change.
				Invoke(doSetControlEnabled, control, bEnabled);
			}
			else
			{
				control.Enabled = bEnabled;
			}
		}

		private void SetControlText(Control control, string sText)
		{
			if (base.InvokeRequired)
			{
				Invoke(doSetControlText, control, sText);
			}
			else
			{
				control.Text = sText;
			}
		}

		private void AutobakeArea(NWN2GameArea area)
		{
			if (IxvaBexMainForm.App.InvokeRequired)
			{
				IxvaBexMainForm.App.Invoke(doAutobakeArea, area);
				return;
			}
			IxvaBexMainForm.App.ForceRequiredBake(area);
		}

		private void showErrors()
		{
			// This routes itself onto the UI thread so the question and the list are shown modally
			// there while the worker waits.
			if (InvokeRequired)
			{
				Invoke(doShowErrors);
			}
			else if (m_errors.Count > 0 && MessageBox.Show(RMManager.GetString(GetType(), "ES_IxvaBex_ContentProcessingError_Message"), RMManager.GetString(GetType(), "NWN2_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
			{
				Form form = new OEIStringListForm(RMManager.GetString(GetType(), "ES_IxvaBex_ContentProcessingError_Title"), m_errors);
				form.ShowDialog();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// btnClose is given DialogResult.Cancel here, but its click handler sets OK before
		/// closing. The Enter key triggers Stage through AcceptButton.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IxvaBex.NWN2.Dialogs.Autodownloader.NWN2StageServerContentDialog));
			this.labelCurrentAction = new System.Windows.Forms.Label();
			this.btnStage = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.textStaging = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.checkSkipHak = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			this.labelCurrentAction.AutoEllipsis = true;
			resources.ApplyResources(this.labelCurrentAction, "labelCurrentAction");
			this.labelCurrentAction.Name = "labelCurrentAction";
			resources.ApplyResources(this.btnStage, "btnStage");
			this.btnStage.Name = "btnStage";
			this.btnStage.UseVisualStyleBackColor = true;
			this.btnStage.Click += new System.EventHandler(this.btnStage_Click);
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.Name = "btnClose";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			resources.ApplyResources(this.btnBrowse, "btnBrowse");
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			resources.ApplyResources(this.textStaging, "textStaging");
			this.textStaging.Name = "textStaging";
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			resources.ApplyResources(this.checkSkipHak, "checkSkipHak");
			this.checkSkipHak.Name = "checkSkipHak";
			this.checkSkipHak.UseVisualStyleBackColor = true;
			this.AcceptButton = this.btnStage;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.checkSkipHak);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.textStaging);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnStage);
			this.Controls.Add(this.labelCurrentAction);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NWN2StageServerContentDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Load += new System.EventHandler(this.NWN2StageServerContentDialog_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
