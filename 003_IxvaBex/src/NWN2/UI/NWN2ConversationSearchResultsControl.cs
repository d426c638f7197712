/*
 * Lists conversation search hits and jumps to them. Each hit is added through addResult, which
 * stores its conversation, line index and entry/reply kind in the row's Tag. When a row is
 * activated, that tag is used to open the conversation and select the matching node in its tree.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IxvaBex.NWN2.Data;
using DaltaVex.Utils;
using IxvaBex.NWN2.Data.ConversationData;
using GlacialComponents.Controls.GlacialTreeList;
using IxvaBex.NWN2.Views;

namespace IxvaBex.NWN2.UI
{
	public class NWN2ConversationSearchResultsControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ListView listViewResults;
		private System.Windows.Forms.ColumnHeader colName;
		private System.Windows.Forms.ColumnHeader colLine;
		
		public NWN2ConversationSearchResultsControl()
		{
			InitializeComponent();
			// Stretches the line column over the width the name column leaves. This is computed
			// only once, here in the constructor.
			listViewResults.Columns[1].Width = this.Width - listViewResults.Columns[0].Width;
		}
	
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2ConversationSearchResultsControl));
            this.listViewResults = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colLine = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // listViewResults
            // 
            this.listViewResults.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colLine});
            resources.ApplyResources(this.listViewResults, "listViewResults");
            this.listViewResults.FullRowSelect = true;
            this.listViewResults.MultiSelect = false;
            this.listViewResults.Name = "listViewResults";
            this.listViewResults.UseCompatibleStateImageBehavior = false;
            this.listViewResults.View = System.Windows.Forms.View.Details;
            this.listViewResults.ItemActivate += new System.EventHandler(this.listViewResults_ItemActivate);
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            // 
            // colLine
            // 
            resources.ApplyResources(this.colLine, "colLine");
            // 
            // NWN2ConversationSearchResultsControl
            // 
            this.Controls.Add(this.listViewResults);
            this.Name = "NWN2SearchResultsControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

		}

		/// <summary>
		/// Clears selection from cIter onward, then walks nodes in the order given by
		/// GetNextTreeNodeInSequence and selects and reveals the first node whose Text contains
		/// line. The match is a case-sensitive substring test, and the loop stops at that match or
		/// at the end of the sequence.
		/// </summary>
		private void selectNodeByName(GTLTreeNode cIter,
																	string line)
		{
			bool found = false;
			deselectChildren(cIter);
			while ( !found )
			{
				if( cIter.Text.Contains(line) )
				{
					cIter.BeginEdit();
					if (!cIter.IsVisible)
					{
						cIter.EnsureVisible();
					}
					cIter.Selected = true;
					found = true;
					cIter.EndEdit( false );
				}
				cIter = CommonUtils.GetNextTreeNodeInSequence(cIter);
				if (cIter == null)
					break;
			}
		}
		
		
		/// <summary>
		/// Clears Selected on cIter and on every node after it in sequence order. A null start does
		/// nothing.
		/// </summary>
		private void deselectChildren(GTLTreeNode cIter)
		{
			while(cIter != null )
			{
				cIter.Selected = false;
				cIter = CommonUtils.GetNextTreeNodeInSequence(cIter);
			}
		
		}

		
		/// <summary>
		/// isReply picks Replies or Entries, and iLine indexes that list.
		/// </summary>
		private struct ResultTag
		{
			public NWN2GameConversation convo;
			public int iLine;
			public bool isReply;
		}
		
		/// <summary>
		/// The row shows the conversation name and the line text in the current language, in blue
		/// for replies and red for entries. iLine must be a valid index into the chosen list.
		/// </summary>
		public void addResult(NWN2GameConversation convo, int iLine, bool isReply)
		{
			ResultTag result = new ResultTag();
			result.convo = convo;
			result.iLine = iLine;
			result.isReply = isReply;

			ListViewItem item = new ListViewItem(convo.Name);
			if(isReply)
			{
				item.SubItems.Add(convo.Replies[iLine].Text[BWLanguages.CurrentLanguage]);
				item.ForeColor = Color.Blue;
			}
			else
			{
				item.SubItems.Add(convo.Entries[iLine].Text[BWLanguages.CurrentLanguage]);
				item.ForeColor = Color.Red;
			}
			item.Tag = result;
			listViewResults.Items.Add(item);
		}

		private void NWN2ConversationSearchResultsDialog_Activated(object sender, System.EventArgs e)
		{
		}
	
		private void listViewResults_ItemActivate(object sender, System.EventArgs e)
		{
			// The selection is cleared in whichever viewer is active before ShowResource runs.
			NWN2ConversationViewer viewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2ConversationViewer;
			if(viewer != null)
			{
				deselectChildren(viewer.TreeRootNode);
			}
			// MultiSelect is false, so the first selected item is the activated row.
			ResultTag result = (ResultTag)listViewResults.SelectedItems[ 0 ].Tag;
			IxvaBexMainForm.App.ShowResource(result.convo);
		
			NWN2ConversationLine line = (result.isReply ? result.convo.Replies[result.iLine] : result.convo.Entries[result.iLine]);
			// Any exception while reaching the line's tree node is swallowed, so the conversation
			// still opens, just with nothing selected.
			try
			{
				line.OwningConnector.TreeNode.Selected = true;
				line.OwningConnector.TreeNode.EnsureVisible();
			}catch(Exception)
			{
			}
		}
	
		public void	clear()
		{
			listViewResults.Items.Clear();
		}
				
	}
}
