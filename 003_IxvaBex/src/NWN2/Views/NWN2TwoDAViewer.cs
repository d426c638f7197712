using System;
using System.IO;
using System.Windows.Forms;

using DaltaVex.IO;
using DaltaVex.IO.TwoDA;
using DaltaVex.UI;
using IxvaBex.NWN2.IO;
using OEILocalization;

namespace IxvaBex.NWN2.Views
{
	/// <summary>
	/// Shows a 2DA file as a table, one row a 2DA row. Cells of string reference columns show
	/// their talk table text and can't be edited; the others can. A changed file is saved into the
	/// override folder, where it takes the place of the game's own.
	/// </summary>
	public class NWN2TwoDAViewer : System.Windows.Forms.UserControl, INWN2Viewer
	{
		private System.Windows.Forms.DataGridView gridTwoDA;

		public Crownwood.DotNetMagic.Controls.TabPage TabPage;

		private TwoDAFile m_cFile;
		private bool m_bModified;
		private bool m_bFilling;

		public NWN2TwoDAViewer()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The 2DA shown. Setting it fills the table again.
		/// </summary>
		public TwoDAFile File
		{
			get { return m_cFile; }
			set
			{
				m_cFile = value;
				FillGrid();
			}
		}

		private void InitializeComponent()
		{
			this.gridTwoDA = new System.Windows.Forms.DataGridView();
			((System.ComponentModel.ISupportInitialize)(this.gridTwoDA)).BeginInit();
			this.SuspendLayout();
			// 
			// gridTwoDA
			// 
			this.gridTwoDA.AllowUserToAddRows = false;
			this.gridTwoDA.AllowUserToDeleteRows = false;
			this.gridTwoDA.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gridTwoDA.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridTwoDA.Name = "gridTwoDA";
			this.gridTwoDA.RowHeadersWidth = 60;
			this.gridTwoDA.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridTwoDA_CellValueChanged);
			// 
			// NWN2TwoDAViewer
			// 
			this.Controls.Add(this.gridTwoDA);
			this.Name = "NWN2TwoDAViewer";
			this.Size = new System.Drawing.Size(600, 400);
			((System.ComponentModel.ISupportInitialize)(this.gridTwoDA)).EndInit();
			this.ResumeLayout(false);
		}

		private void FillGrid()
		{
			m_bFilling = true;
			try
			{
				gridTwoDA.Rows.Clear();
				gridTwoDA.Columns.Clear();
				if (m_cFile == null)
				{
					return;
				}

				foreach (TwoDAColumn cColumn in m_cFile.Columns)
				{
					int iIndex = gridTwoDA.Columns.Add(cColumn.Title, cColumn.Title);
					gridTwoDA.Columns[iIndex].ReadOnly = cColumn.IsStrRef;
					gridTwoDA.Columns[iIndex].SortMode = DataGridViewColumnSortMode.NotSortable;
				}

				for (int iRow = 0; iRow < m_cFile.RowCount; iRow++)
				{
					object[] aValues = new object[m_cFile.Columns.Count];
					for (int iColumn = 0; iColumn < aValues.Length; iColumn++)
					{
						aValues[iColumn] = m_cFile.Columns[iColumn][iRow];
					}
					int iAdded = gridTwoDA.Rows.Add(aValues);
					gridTwoDA.Rows[iAdded].HeaderCell.Value = iRow.ToString();
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(RMManager.GetString(GetType(), "ES_NWN2TwoDAViewer_NWN2TwoDAViewer_Load_MessageBox") + Environment.NewLine + e.Message, RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				m_bFilling = false;
			}
		}

		/// <summary>
		/// An edit goes into the file at once; the file is written when the viewer saves.
		/// </summary>
		private void gridTwoDA_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (m_bFilling || m_cFile == null || e.RowIndex < 0 || e.ColumnIndex < 0)
			{
				return;
			}
			object oValue = gridTwoDA.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
			string sValue = (oValue == null) ? "" : oValue.ToString().Trim();
			m_cFile.Columns[e.ColumnIndex][e.RowIndex] = (sValue.Length == 0) ? "****" : sValue;
			m_bModified = true;
		}

		#region INWN2Viewer

		public object UndoAssociatedObject
		{
			get { return m_cFile; }
		}

		public object ViewedResource
		{
			get { return m_cFile; }
		}

		public void OnViewerFocused()
		{
		}

		/// <summary>
		/// Writes a changed file into the user override folder, else the override folder. An
		/// autosave writes nothing: the game's data changes only when the user saves.
		/// </summary>
		public OEIMessageBoxResult SaveContents(bool bAutoSave, OEIMessageBoxResult globalResult)
		{
			if (bAutoSave || !m_bModified || m_cFile == null)
			{
				return globalResult;
			}
			if (!IxvaBexMainForm.VersionControlManager.OnResourceSaving(ViewedResource))
			{
				return globalResult;
			}

			DirectoryResourceRepository cDirectory = NWN2ResourceManager.Instance.UserOverrideDirectory ?? NWN2ResourceManager.Instance.OverrideDirectory;
			if (cDirectory == null)
			{
				MessageBox.Show(RMManager.GetString(GetType(), "ES_NWN2TwoDAViewer_FailedToSave2DABecauseOfOverrideDirectory"), RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return globalResult;
			}

			try
			{
				m_cFile.Save(Path.Combine(cDirectory.DirectoryName, Path.GetFileName(m_cFile.Name)));
				m_bModified = false;
				globalResult = IxvaBexMainForm.VersionControlManager.OnResourceSaved(ViewedResource, globalResult);
			}
			catch (Exception e)
			{
				MessageBox.Show(RMManager.GetString(GetType(), "ES_NWN2TwoDAViewer_NWN2TwoDAViewer_Load_MessageBox2") + Environment.NewLine + e.Message, RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return globalResult;
		}

		public bool Close(bool bAttemptToSave)
		{
			if (bAttemptToSave)
			{
				SaveContents(false, OEIMessageBoxResult.None);
			}
			return true;
		}

		#endregion

		#region IClipboardSupport

		public bool CanCut
		{
			get { return false; }
		}

		public bool CanCopy
		{
			get { return gridTwoDA.GetCellCount(DataGridViewElementStates.Selected) > 0; }
		}

		public bool CanPaste
		{
			get { return false; }
		}

		public void Cut()
		{
		}

		/// <summary>
		/// The selected cells go to the clipboard as tab separated text.
		/// </summary>
		public void Copy()
		{
			if (CanCopy)
			{
				Clipboard.SetDataObject(gridTwoDA.GetClipboardContent());
			}
		}

		public void Paste()
		{
		}

		#endregion
	}
}
