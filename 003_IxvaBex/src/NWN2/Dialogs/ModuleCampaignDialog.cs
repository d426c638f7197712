/*
 * Asks which campaign a module belongs to. The list box holds a "no campaign" entry at index 0,
 * and each campaign follows at its list position plus one; Campaign undoes that shift. Load fills
 * the texts, marks the entries and selects the current campaign. A selection change enables the
 * write-id box only for a campaign whose id differs from the module's. The caller reads Campaign
 * and WriteId after OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using IxvaBex.NWN2.Data.Campaign;
using OEILocalization;

namespace IxvaBex.NWN2.Dialogs
{
	/// <summary>
	/// Asks which campaign a module's content comes from: none, or one of the listed campaigns.
	/// Campaigns with the module's campaign id are marked, and so are those whose folders hold no
	/// campaign files. The module can be given the chosen campaign's id.
	/// </summary>
	public class ModuleCampaignDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelQuestion;
		private System.Windows.Forms.ListBox listBoxCampaigns;
		private System.Windows.Forms.CheckBox checkBoxWriteId;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		private string m_sModuleName;
		private Guid m_cModuleId;
		/// <summary>
		/// List index i of these campaigns is list box index i + 1.
		/// </summary>
		private List<NWN2Campaign> m_cCampaigns;
		private NWN2Campaign m_cCurrent;
		/// <summary>
		/// Campaigns to be marked as empty, matched with Contains.
		/// </summary>
		private List<NWN2Campaign> m_cEmpty;

		/// <summary>
		/// The chosen campaign; null for no campaign.
		/// </summary>
		public NWN2Campaign Campaign
		{
			get
			{
				int iIndex = listBoxCampaigns.SelectedIndex;
				// Index 0 or no selection (-1) gives null; index 3 gives m_cCampaigns[2].
				return (iIndex <= 0) ? null : m_cCampaigns[iIndex - 1];
			}
		}

		/// <summary>
		/// Whether the module is to take the chosen campaign's id.
		/// </summary>
		public bool WriteId
		{
			// A box that is checked but disabled does not count.
			get { return checkBoxWriteId.Enabled && checkBoxWriteId.Checked; }
		}

		public ModuleCampaignDialog(string sModuleName, Guid cModuleId, List<NWN2Campaign> cCampaigns, NWN2Campaign cCurrent, List<NWN2Campaign> cEmpty)
		{
			m_sModuleName = sModuleName;
			m_cModuleId = cModuleId;
			m_cCampaigns = cCampaigns;
			m_cCurrent = cCurrent;
			m_cEmpty = cEmpty;
			// The fields are set before the form loads because Load reads them.
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.labelQuestion = new System.Windows.Forms.Label();
			this.listBoxCampaigns = new System.Windows.Forms.ListBox();
			this.checkBoxWriteId = new System.Windows.Forms.CheckBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelQuestion
			// 
			this.labelQuestion.Location = new System.Drawing.Point(12, 9);
			this.labelQuestion.Name = "labelQuestion";
			this.labelQuestion.Size = new System.Drawing.Size(460, 36);
			// 
			// listBoxCampaigns
			// 
			this.listBoxCampaigns.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.listBoxCampaigns.IntegralHeight = false;
			this.listBoxCampaigns.Location = new System.Drawing.Point(12, 48);
			this.listBoxCampaigns.Name = "listBoxCampaigns";
			this.listBoxCampaigns.Size = new System.Drawing.Size(460, 180);
			this.listBoxCampaigns.SelectedIndexChanged += new System.EventHandler(this.listBoxCampaigns_SelectedIndexChanged);
			this.listBoxCampaigns.DoubleClick += new System.EventHandler(this.buttonOK_Click);
			// 
			// checkBoxWriteId
			// 
			this.checkBoxWriteId.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.checkBoxWriteId.Location = new System.Drawing.Point(12, 236);
			this.checkBoxWriteId.Name = "checkBoxWriteId";
			this.checkBoxWriteId.Size = new System.Drawing.Size(460, 20);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttonOK.Location = new System.Drawing.Point(316, 266);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(397, 266);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			// 
			// ModuleCampaignDialog
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(484, 301);
			this.Controls.Add(this.labelQuestion);
			this.Controls.Add(this.listBoxCampaigns);
			this.Controls.Add(this.checkBoxWriteId);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ModuleCampaignDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.ModuleCampaignDialog_Load);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The first entry is no campaign; the campaigns follow in the order given. The current
		/// campaign is chosen, else no campaign.
		/// </summary>
		private void ModuleCampaignDialog_Load(object sender, EventArgs e)
		{
			this.Text = RMManager.GetString(GetType(), "ES_ModuleCampaignDialog_Title");
			this.labelQuestion.Text = String.Format(RMManager.GetString(GetType(), "ES_ModuleCampaignDialog_Question"), m_sModuleName);
			this.checkBoxWriteId.Text = RMManager.GetString(GetType(), "ES_ModuleCampaignDialog_WriteId");
			this.buttonOK.Text = RMManager.GetString(GetType(), "ES_Generic_OK");
			this.buttonCancel.Text = RMManager.GetString(GetType(), "ES_Generic_Cancel");

			listBoxCampaigns.Items.Clear();
			listBoxCampaigns.Items.Add(RMManager.GetString(GetType(), "ES_ModuleCampaignDialog_NoCampaign"));
			foreach (NWN2Campaign cCampaign in m_cCampaigns)
			{
				// The entry reads as name, dash, directory. The same-id and empty formats each
				// wrap the text so far, so one entry can carry both marks.
				string sEntry = cCampaign.Name + " - " + cCampaign.Repository.DirectoryName;
				if (cCampaign.CampaignID == m_cModuleId)
				{
					sEntry = String.Format(RMManager.GetString(GetType(), "ES_ModuleCampaignDialog_SameId"), sEntry);
				}
				if (m_cEmpty.Contains(cCampaign))
				{
					sEntry = String.Format(RMManager.GetString(GetType(), "ES_ModuleCampaignDialog_Empty"), sEntry);
				}
				listBoxCampaigns.Items.Add(sEntry);
			}

			// A current campaign that is not in the list gives -1 and selects "no campaign"; a
			// current campaign at position 2 selects index 3.
			int iCurrent = (m_cCurrent == null) ? -1 : m_cCampaigns.IndexOf(m_cCurrent);
			// The selection changes from -1 here, which fires SelectedIndexChanged and sets the
			// write-id box's state for the first time.
			listBoxCampaigns.SelectedIndex = iCurrent + 1;
		}

		/// <summary>
		/// Writing the id is offered only for a campaign whose id differs from the module's.
		/// </summary>
		private void listBoxCampaigns_SelectedIndexChanged(object sender, EventArgs e)
		{
			NWN2Campaign cCampaign = Campaign;
			checkBoxWriteId.Enabled = (cCampaign != null) && (cCampaign.CampaignID != m_cModuleId);
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// A double-click on the list also comes here, and without a selection the dialog stays
			// open.
			if (listBoxCampaigns.SelectedIndex < 0)
			{
				return;
			}
			// The OK button has no DialogResult of its own, so the dialog is closed here.
			DialogResult = DialogResult.OK;
		}
	}
}
