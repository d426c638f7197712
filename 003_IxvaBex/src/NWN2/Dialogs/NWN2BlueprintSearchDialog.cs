using System;
using System.Collections.Generic;
using System.Windows.Forms;

using GlacialComponents.Controls.GlacialTreeList;
using IxvaBex.NWN2.Views;
using OEILocalization;

namespace IxvaBex.NWN2.Dialogs
{
	/// <summary>
	/// Finds blueprints in a blueprint palette: each Find Next selects the next node, after the one
	/// selected, whose text or any column holds the search text, and shows it in the property grid. One dialog serves every palette;
	/// it searches the palette it was last opened or switched to.
	/// </summary>
	public class NWN2BlueprintSearchDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelFind;
		private System.Windows.Forms.TextBox textBoxFind;
		private System.Windows.Forms.CheckBox checkBoxMatchCase;
		private System.Windows.Forms.Button buttonFindNext;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.Label labelResult;

		private GlacialTreeList m_cTree;

		public NWN2BlueprintSearchDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Shows the dialog, searching the given palette.
		/// </summary>
		public void BeginSearch(GlacialTreeList cTree)
		{
			m_cTree = cTree;
			labelResult.Text = "";
			if (!Visible)
			{
				Show();
			}
			Activate();
			textBoxFind.Focus();
			textBoxFind.SelectAll();
		}

		/// <summary>
		/// Another palette came to the front: an open dialog searches that one from now on.
		/// </summary>
		public void ChangeBlueprintType(GlacialTreeList cTree)
		{
			if (Visible)
			{
				m_cTree = cTree;
				labelResult.Text = "";
			}
		}

		private void InitializeComponent()
		{
			this.labelFind = new System.Windows.Forms.Label();
			this.textBoxFind = new System.Windows.Forms.TextBox();
			this.checkBoxMatchCase = new System.Windows.Forms.CheckBox();
			this.buttonFindNext = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.labelResult = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelFind
			// 
			this.labelFind.Location = new System.Drawing.Point(12, 15);
			this.labelFind.Name = "labelFind";
			this.labelFind.Size = new System.Drawing.Size(70, 18);
			// 
			// textBoxFind
			// 
			this.textBoxFind.Location = new System.Drawing.Point(85, 12);
			this.textBoxFind.Name = "textBoxFind";
			this.textBoxFind.Size = new System.Drawing.Size(200, 20);
			// 
			// checkBoxMatchCase
			// 
			this.checkBoxMatchCase.Location = new System.Drawing.Point(85, 40);
			this.checkBoxMatchCase.Name = "checkBoxMatchCase";
			this.checkBoxMatchCase.Size = new System.Drawing.Size(200, 20);
			// 
			// buttonFindNext
			// 
			this.buttonFindNext.Location = new System.Drawing.Point(295, 10);
			this.buttonFindNext.Name = "buttonFindNext";
			this.buttonFindNext.Size = new System.Drawing.Size(85, 23);
			this.buttonFindNext.Click += new System.EventHandler(this.buttonFindNext_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(295, 39);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(85, 23);
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// labelResult
			// 
			this.labelResult.Location = new System.Drawing.Point(12, 70);
			this.labelResult.Name = "labelResult";
			this.labelResult.Size = new System.Drawing.Size(368, 18);
			// 
			// NWN2BlueprintSearchDialog
			// 
			this.AcceptButton = this.buttonFindNext;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(392, 96);
			this.Controls.Add(this.labelFind);
			this.Controls.Add(this.textBoxFind);
			this.Controls.Add(this.checkBoxMatchCase);
			this.Controls.Add(this.buttonFindNext);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.labelResult);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "NWN2BlueprintSearchDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.Load += new System.EventHandler(this.NWN2BlueprintSearchDialog_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NWN2BlueprintSearchDialog_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void NWN2BlueprintSearchDialog_Load(object sender, EventArgs e)
		{
			this.Text = RMManager.GetString(GetType(), "ES_NWN2BlueprintSearchDialog_Title");
			this.labelFind.Text = RMManager.GetString(GetType(), "ES_NWN2BlueprintSearchDialog_Find");
			this.checkBoxMatchCase.Text = RMManager.GetString(GetType(), "ES_NWN2BlueprintSearchDialog_MatchCase");
			this.buttonFindNext.Text = RMManager.GetString(GetType(), "ES_NWN2BlueprintSearchDialog_FindNext");
			this.buttonClose.Text = RMManager.GetString(GetType(), "ES_NWN2BlueprintSearchDialog_Close");
		}

		/// <summary>
		/// The dialog is shared, so closing it only hides it.
		/// </summary>
		private void NWN2BlueprintSearchDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				Hide();
			}
		}

		private void buttonClose_Click(object sender, EventArgs e)
		{
			Hide();
		}

		/// <summary>
		/// Searches the nodes in display order, starting after the first selected node and going
		/// round to the start once.
		/// </summary>
		private void buttonFindNext_Click(object sender, EventArgs e)
		{
			string sFind = textBoxFind.Text;
			if (m_cTree == null || sFind.Length == 0)
			{
				return;
			}

			List<GTLTreeNode> cNodes = new List<GTLTreeNode>();
			AddNodes(m_cTree.Nodes, cNodes);

			int iStart = 0;
			for (int i = 0; i < cNodes.Count; i++)
			{
				if (cNodes[i].Selected)
				{
					iStart = i + 1;
					break;
				}
			}

			StringComparison eComparison = checkBoxMatchCase.Checked ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
			for (int i = 0; i < cNodes.Count; i++)
			{
				GTLTreeNode cNode = cNodes[(iStart + i) % cNodes.Count];
				if (Matches(cNode, sFind, eComparison))
				{
					m_cTree.ClearSelection();
					cNode.Selected = true;
					cNode.EnsureVisible();
					labelResult.Text = "";
					// The palette reports the selection, as a click in it does, so the blueprint
					// shows in the property grid.
					Control cPalette = m_cTree;
					while (cPalette != null && !(cPalette is NWN2PaletteTreeView))
						cPalette = cPalette.Parent;
					(cPalette as NWN2PaletteTreeView)?.UpdateSelection();
					return;
				}
			}
			labelResult.Text = RMManager.GetString(GetType(), "ES_NWN2BlueprintSearchDialog_NotFound");
		}

		private static void AddNodes(GTLTreeNodeCollection cFrom, List<GTLTreeNode> cTo)
		{
			foreach (GTLTreeNode cNode in cFrom)
			{
				cTo.Add(cNode);
				AddNodes(cNode.Nodes, cTo);
			}
		}

		private static bool Matches(GTLTreeNode cNode, string sFind, StringComparison eComparison)
		{
			if (cNode.Text != null && cNode.Text.IndexOf(sFind, eComparison) >= 0)
			{
				return true;
			}
			foreach (GTLSubItem cSubItem in cNode.SubItems)
			{
				if (cSubItem.Text != null && cSubItem.Text.IndexOf(sFind, eComparison) >= 0)
				{
					return true;
				}
			}
			return false;
		}
	}
}
