/*
 * Edits the content manager's list of download servers in a grid, where each row carries its
 * DownloadServer in Tag. Load fills the rows from that list. Add, Delete and Set Default change
 * the grid and the list together, which keeps them in step row for row. Cell edits are checked by
 * validateCell and, once validated, copied into the server object. OK runs the same check over
 * every cell before saving the list to the module's repository.
 */
using System;
using System.Windows.Forms;

using DaltaVex.UI;

namespace IxvaBex.NWN2.Dialogs.Autodownloader
{
	public class NWN2DownloadServerSetupDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DataGridView grid;
		private System.Windows.Forms.Button buttonOK;
		
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Every button handler and cell edit changes this manager's DownloadServers directly; OK
		/// only validates and saves.
		/// </summary>
		private DaltaVex.Downloader.ContentManager m_manager = null;
		
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnSetDefault;
		private System.Windows.Forms.Button btnDelete;

		/// <summary>
		/// Row currently showing the "*" marker in column 0, kept so Set Default can blank it
		/// before marking another; it stays null if no server matched the default id at load.
		/// </summary>
		private System.Windows.Forms.DataGridViewRow m_defaultRow = null;
		private System.Windows.Forms.DataGridViewTextBoxColumn colDefault;
		private System.Windows.Forms.DataGridViewTextBoxColumn colURI;
		private System.Windows.Forms.DataGridViewTextBoxColumn colUser;
		private System.Windows.Forms.DataGridViewTextBoxColumn colPassword;

		public NWN2DownloadServerSetupDialog(DaltaVex.Downloader.ContentManager manager)
		{
			InitializeComponent();
			m_manager = manager;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if (validateAll() == true)
			{
				m_manager.SaveServers(IxvaBexMainForm.App.Module.Repository);
				// The list is written into the module's folder: a module kept in a .mod file keeps
				// it only when saved, as the other content lists.
				IxvaBexMainForm.App.Module.Dirty = true;
				this.DialogResult = DialogResult.OK;
				this.Close();
			}

		}

		/// <summary>
		/// With MultiSelect off and full-row selection at most one row is selected; returns that
		/// row, or null when none is.
		/// </summary>
		private DataGridViewRow getSelectedRow()
		{
			DataGridViewSelectedRowCollection rows = this.grid.SelectedRows;

			if (rows == null)
			{
				return null;
			}
			else
			{
				if (rows.Count == 0)
				{
					return null;
				}
			}

			return rows[0];
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			DaltaVex.Downloader.DownloadServer server = new DaltaVex.Downloader.DownloadServer();

			// The row gets its server in Tag before any cell is typed, so OnCellValidated can
			// write the first URL straight into it; the server joins the manager's list at once.
			DataGridViewRow row = new DataGridViewRow();
			row.Tag = server;

			this.grid.Rows.Add(row);
			this.grid.BeginEdit(true);

			m_manager.DownloadServers.addServer(server);
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			DataGridViewRow row = getSelectedRow();
			if (row != null)
			{
				DaltaVex.Downloader.DownloadServer server
					= row.Tag as DaltaVex.Downloader.DownloadServer;

				// The default server's row is never removed, and neither is a row with no server
				// in Tag.
				if ((server != null) && !server.Id.Equals(m_manager.DownloadServers.DefaultServerId))
				{
					this.grid.Rows.Remove(row);
					m_manager.DownloadServers.removeServerById(server.Id);
				}
			}

		}

		private void btnSetDefault_Click(object sender, System.EventArgs e)
		{
			DataGridViewRow row = getSelectedRow();
			if (row != null)
			{
				DaltaVex.Downloader.DownloadServer server
					= row.Tag as DaltaVex.Downloader.DownloadServer;

				if (server != null)
				{
					// Blank the old marker first so only one row shows "*"; e.g. moving the
					// default from row 0 to row 2 clears row 0's cell, then marks row 2's.
					if (m_defaultRow != null)
					{
						m_defaultRow.Cells[0].Value = "";
					}

					m_defaultRow = row;
					m_defaultRow.Cells[0].Value = "*";

					m_manager.DownloadServers.DefaultServerId = server.Id;
				}
			}
		}

		private void NWN2DownloadServerSetupDialog_Load(object sender, EventArgs e)
		{
			DaltaVex.Downloader.DownloadServerList serverList = m_manager.DownloadServers;
			string sDefaultServerId = serverList.DefaultServerId;
			foreach (DaltaVex.Downloader.DownloadServer server in serverList.Servers)
			{
				DataGridViewRow row = new DataGridViewRow();
				bool bIsDefault = server.Id.CompareTo(sDefaultServerId) == 0;

				// Cell values follow the column order set in InitializeComponent: marker, URL,
				// user, password.
				row.CreateCells(this.grid, new object[] { (bIsDefault == true ? "*" : " "), server.BaseURL, server.UserName, server.Password });

				row.Tag = server;
				this.grid.Rows.Add(row);

				if (bIsDefault)
				{
					m_defaultRow = row;
				}
			}
		}

		private void OnSelectionChanged(object sender, EventArgs e)
		{
			OEIWaitCursor cursor = new OEIWaitCursor();
			bool bEnableDelete = false;
			bool bEnableSetDefault = false;
			DataGridViewRow row = getSelectedRow();
			if (row != null)
			{
				DaltaVex.Downloader.DownloadServer server = row.Tag as DaltaVex.Downloader.DownloadServer;
				// A selected row without a server enables both buttons, but both click handlers do
				// nothing for it because they need a server in Tag.
				if (server == null)
				{
					bEnableDelete = true;
					bEnableSetDefault = true;
				}
				else
				{
					// For the default server both buttons stay off; any other server can be made
					// default, and can be deleted only if the manager reports it not in use.
					if (m_manager.DownloadServers.DefaultServerId.CompareTo(server.Id) != 0)
					{
						bEnableSetDefault = true;

						if (!m_manager.IsServerInUse(server.Id))
						{
							bEnableDelete = true;
						}
					}
				}
			}

			btnDelete.Enabled = bEnableDelete;
			btnSetDefault.Enabled = bEnableSetDefault;

			cursor.Dispose();
		}

		/// <summary>
		/// Returns true for anything it can't tie to a server, and checks only column 1 (URL); user
		/// and password take any text up to their MaxInputLength of 64 and 128.
		/// </summary>
		private bool validateCell(DataGridViewCell cell, string sNewValue)
		{
			if (cell == null)
			{
				return true;
			}

			DataGridViewRow row = grid.Rows[cell.RowIndex];
			if (row == null)
			{
				return true;
			}

			DaltaVex.Downloader.DownloadServer server
				= row.Tag as DaltaVex.Downloader.DownloadServer;
			if (server == null)
			{
				return true;
			}

			// Clear the old error first, so a URL that has been corrected loses its mark.
			cell.ErrorText = "";
			if (cell.ColumnIndex == 1)
			{
				if (!DaltaVex.Downloader.DownloadServer.IsURLValid(sNewValue))
				{
					cell.ErrorText = OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_NWN2EditContentItem_BadURI_CellText");
					return false;
				}
			}
			
			return true;
		}

		private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			DataGridViewRow row = this.grid.Rows[e.RowIndex];
			if (row == null)
			{
				return;
			}

			DataGridViewCell cell = row.Cells[e.ColumnIndex];
			// Marks the cell while its value is still being edited; the server object is written
			// only later, in OnCellValidated.
			validateCell(cell, e.FormattedValue.ToString());
		}

		private void OnCellValidated(object sender, DataGridViewCellEventArgs e)
		{
			DataGridViewRow row = this.grid.Rows[e.RowIndex];
			if (row == null)
			{
				return;
			}

			DataGridViewCell cell = row.Cells[e.ColumnIndex];
			if (cell == null)
			{
				return;
			}

			DaltaVex.Downloader.DownloadServer server
				= row.Tag as DaltaVex.Downloader.DownloadServer;
			if (server == null)
			{
				return;
			}

			// The value being edited: Mono raises this before the cell's Value holds it.
			string sNewValue = cell.EditedFormattedValue == null ? "" : cell.EditedFormattedValue.ToString();
			if (!validateCell(cell, sNewValue))
			{
				return;
			}

			// Column 0 is the read-only default marker, so it has no case.
			switch (e.ColumnIndex)
			{
				case 1:	// URL
					server.BaseURL = sNewValue;
					break;
				case 2:	// User
					server.UserName = sNewValue;
					break;
				case 3:	// Password
					server.Password = sNewValue;
					break;
			}
		}

		/// <summary>
		/// Uses &amp;= rather than &amp;&amp; so every cell is checked and has its ErrorText
		/// refreshed even after the first failure; this pass reads each cell's committed Value.
		/// </summary>
		private bool validateAll()
		{
			bool bAllValid = true;

			foreach (DataGridViewRow row in this.grid.Rows)
			{
				foreach (DataGridViewCell cell in row.Cells)
				{
					bAllValid &= validateCell(cell, cell.Value == null ? "" : cell.Value.ToString());
				}
			}

			return bAllValid;
		}

		private void OnClosing(object sender, FormClosingEventArgs e)
		{
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2DownloadServerSetupDialog));
            this.grid = new System.Windows.Forms.DataGridView();
            this.colDefault = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colURI = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUser = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPassword = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttonOK = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnSetDefault = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AllowUserToResizeRows = false;
            resources.ApplyResources(this.grid, "grid");
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colDefault,
            this.colURI,
            this.colUser,
            this.colPassword});
            this.grid.MultiSelect = false;
            this.grid.Name = "grid";
            this.grid.RowHeadersVisible = false;
            this.grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grid.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnCellValidated);
            this.grid.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.OnCellValidating);
            this.grid.SelectionChanged += new System.EventHandler(this.OnSelectionChanged);
            // 
            // colDefault
            // 
            this.colDefault.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.colDefault.Frozen = true;
            resources.ApplyResources(this.colDefault, "colDefault");
            this.colDefault.Name = "colDefault";
            this.colDefault.ReadOnly = true;
            this.colDefault.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // colURI
            // 
            this.colURI.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.colURI, "colURI");
            this.colURI.MaxInputLength = 1024;
            this.colURI.Name = "colURI";
            // 
            // colUser
            // 
            this.colUser.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.colUser, "colUser");
            this.colUser.MaxInputLength = 64;
            this.colUser.Name = "colUser";
            // 
            // colPassword
            // 
            this.colPassword.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.colPassword, "colPassword");
            this.colPassword.MaxInputLength = 128;
            this.colPassword.Name = "colPassword";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnSetDefault
            // 
            resources.ApplyResources(this.btnSetDefault, "btnSetDefault");
            this.btnSetDefault.Name = "btnSetDefault";
            this.btnSetDefault.UseVisualStyleBackColor = true;
            this.btnSetDefault.Click += new System.EventHandler(this.btnSetDefault_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // NWN2DownloadServerSetupDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnSetDefault);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.grid);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NWN2DownloadServerSetupDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.NWN2DownloadServerSetupDialog_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosing);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
