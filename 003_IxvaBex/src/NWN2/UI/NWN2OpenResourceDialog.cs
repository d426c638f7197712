/*
 * Modal picker for DLG, NSS or ARE resources. The kind combo and the filter box both re-run
 * FillList, which asks ResourceManager.Instance for every entry of the type and lists the matching
 * ones, each item tagged with its IResourceEntry. OK, Enter or activating a row copies the tagged
 * entries of the selected rows into SelectedResources and closes with DialogResult.OK. Cancel
 * closes through CancelButton.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DaltaVex.IO;
using DaltaVex.Utils;
using OEILocalization;

namespace IxvaBex.NWN2.UI
{
	/// <summary>
	/// Picks conversations, scripts or areas among everything the resource manager knows, the
	/// game's own files included. The toolset keeps one for the whole session, so the kind and the
	/// filter chosen last are kept.
	/// </summary>
	public class NWN2OpenResourceDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox comboBoxType;
		private System.Windows.Forms.TextBox textBoxFilter;
		private System.Windows.Forms.Label labelFilter;
		private System.Windows.Forms.ListView listViewResources;
		private System.Windows.Forms.ColumnHeader columnName;
		private System.Windows.Forms.ColumnHeader columnLocation;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		/// <summary>
		/// The resource types offered, in the order of the kind list.
		/// </summary>
		private static readonly string[] ms_aTypes = { "DLG", "NSS", "ARE" };

		/// <summary>
		/// Cleared and refilled on each OK, so after a Cancel it still holds the entries of the
		/// last OK.
		/// </summary>
		private List<IResourceEntry> m_cSelected = new List<IResourceEntry>();

		/// <summary>
		/// The entries chosen when the dialog closed with OK.
		/// </summary>
		public List<IResourceEntry> SelectedResources
		{
			get { return m_cSelected; }
		}

		public NWN2OpenResourceDialog()
		{
			InitializeComponent();
			comboBoxType.Items.Add(RMManager.GetString(GetType(), "ES_NWN2OpenResourceDialog_Conversations"));
			comboBoxType.Items.Add(RMManager.GetString(GetType(), "ES_NWN2OpenResourceDialog_Scripts"));
			comboBoxType.Items.Add(RMManager.GetString(GetType(), "ES_NWN2OpenResourceDialog_Areas"));
			// SelectedIndexChanged is already wired, so this fills the list once here; Load fills
			// it again after the texts are set.
			comboBoxType.SelectedIndex = 0;
		}

		private void InitializeComponent()
		{
			this.comboBoxType = new System.Windows.Forms.ComboBox();
			this.labelFilter = new System.Windows.Forms.Label();
			this.textBoxFilter = new System.Windows.Forms.TextBox();
			this.listViewResources = new System.Windows.Forms.ListView();
			this.columnName = new System.Windows.Forms.ColumnHeader();
			this.columnLocation = new System.Windows.Forms.ColumnHeader();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// comboBoxType
			// 
			this.comboBoxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxType.Location = new System.Drawing.Point(12, 12);
			this.comboBoxType.Name = "comboBoxType";
			this.comboBoxType.Size = new System.Drawing.Size(150, 21);
			this.comboBoxType.SelectedIndexChanged += new System.EventHandler(this.HandleListChanged);
			// 
			// labelFilter
			// 
			this.labelFilter.Location = new System.Drawing.Point(175, 15);
			this.labelFilter.Name = "labelFilter";
			this.labelFilter.Size = new System.Drawing.Size(50, 18);
			// 
			// textBoxFilter
			// 
			this.textBoxFilter.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.textBoxFilter.Location = new System.Drawing.Point(230, 12);
			this.textBoxFilter.Name = "textBoxFilter";
			this.textBoxFilter.Size = new System.Drawing.Size(242, 20);
			this.textBoxFilter.TextChanged += new System.EventHandler(this.HandleListChanged);
			// 
			// listViewResources
			// 
			this.listViewResources.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.listViewResources.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnName, this.columnLocation });
			this.listViewResources.FullRowSelect = true;
			this.listViewResources.HideSelection = false;
			this.listViewResources.Location = new System.Drawing.Point(12, 42);
			this.listViewResources.Name = "listViewResources";
			this.listViewResources.Size = new System.Drawing.Size(460, 280);
			this.listViewResources.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listViewResources.View = System.Windows.Forms.View.Details;
			this.listViewResources.ItemActivate += new System.EventHandler(this.buttonOK_Click);
			this.columnName.Width = 200;
			this.columnLocation.Width = 250;
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttonOK.Location = new System.Drawing.Point(316, 332);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(397, 332);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			// 
			// NWN2OpenResourceDialog
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(484, 367);
			this.Controls.Add(this.comboBoxType);
			this.Controls.Add(this.labelFilter);
			this.Controls.Add(this.textBoxFilter);
			this.Controls.Add(this.listViewResources);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.MinimizeBox = false;
			this.Name = "NWN2OpenResourceDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.NWN2OpenResourceDialog_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void NWN2OpenResourceDialog_Load(object sender, EventArgs e)
		{
			this.Text = RMManager.GetString(GetType(), "ES_NWN2OpenResourceDialog_Title");
			this.labelFilter.Text = RMManager.GetString(GetType(), "ES_NWN2OpenResourceDialog_Filter");
			this.columnName.Text = RMManager.GetString(GetType(), "ES_NWN2OpenResourceDialog_Name");
			this.columnLocation.Text = RMManager.GetString(GetType(), "ES_NWN2OpenResourceDialog_Location");
			this.buttonOK.Text = RMManager.GetString(GetType(), "ES_Generic_OK");
			this.buttonCancel.Text = RMManager.GetString(GetType(), "ES_Generic_Cancel");
			FillList();
		}

		private void HandleListChanged(object sender, EventArgs e)
		{
			FillList();
		}

		/// <summary>
		/// Lists every entry of the chosen kind whose name holds the filter text, in any case. An
		/// entry found in several places is listed once for each.
		/// </summary>
		private void FillList()
		{
			if (ResourceManager.Instance == null || comboBoxType.SelectedIndex < 0)
			{
				return;
			}
			string sFilter = textBoxFilter.Text.Trim();
			// The combo index picks the type name, so index 1 gives NSS; the constructor must add
			// the kinds in the same order as ms_aTypes.
			ushort usType = ObleLorTypes.GetResourceType(ms_aTypes[comboBoxType.SelectedIndex]);

			listViewResources.BeginUpdate();
			listViewResources.Items.Clear();
			foreach (IResourceEntry cEntry in ResourceManager.Instance.FindEntriesByType(usType))
			{
				// After trimming, an empty filter lets every entry through; "GEN" matches
				// "a_gen_01" because case is ignored.
				if (sFilter.Length > 0 && cEntry.FullName.IndexOf(sFilter, StringComparison.OrdinalIgnoreCase) < 0)
				{
					continue;
				}
				ListViewItem cItem = new ListViewItem(cEntry.FullName);
				// An entry without a repository shows an empty location.
				cItem.SubItems.Add((cEntry.Repository != null) ? cEntry.Repository.Name : "");
				cItem.Tag = cEntry;
				listViewResources.Items.Add(cItem);
			}
			listViewResources.EndUpdate();
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			m_cSelected.Clear();
			foreach (ListViewItem cItem in listViewResources.SelectedItems)
			{
				m_cSelected.Add((IResourceEntry)cItem.Tag);
			}
			if (m_cSelected.Count == 0)
			{
				// DialogResult stays unset here, so with no row selected the form stays open after
				// OK, Enter or activation.
				return;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
