/*
 * List of script search hits. Each row shows the script name and the matched text and carries a
 * ResultTag holding the script and the line. Activating a row opens the script through the main
 * form. If the active viewer is then a script viewer, its editor moves to the stored line and
 * takes focus. AddResult appends rows and clear empties the list.
 */
using System.Windows.Forms;

using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Views;

namespace IxvaBex.NWN2.UI
{
	public class NWN2ScriptSearchResultsControl : System.Windows.Forms.UserControl
	{
		#region ResultTag Data Structure
		/// <summary>
		/// Per-row data kept in ListViewItem.Tag; the line number is stored here and not shown.
		/// </summary>
		internal class ResultTag
		{
			public NWN2GameScript GameScript;
			public int LineNumber;
		};
		#endregion

		private System.Windows.Forms.ListView listViewResults;
		private System.Windows.Forms.ColumnHeader colName;
		private System.Windows.Forms.ColumnHeader colLine;

		public NWN2ScriptSearchResultsControl()
		{
			InitializeComponent();

			// The second column takes the width left over at construction; for example, a
			// 400-pixel control with a 150-pixel first column gives 250. It is not recomputed on
			// resize.
			listViewResults.Columns[1].Width = this.Width - listViewResults.Columns[0].Width;
		}

		#region Add To List
		public void AddResult( NWN2GameScript pScript, string sTextToShow, int iLine )
		{
			ResultTag tag = new ResultTag();
			tag.GameScript = pScript;
			tag.LineNumber = iLine;

			ListViewItem item = new ListViewItem(pScript.Name);
			item.SubItems.Add(sTextToShow);
			item.Tag = tag;
			
			this.listViewResults.Items.Add(item);
		}
		#endregion

		#region Result Activated
		private void listViewResults_ItemActivate(object sender, System.EventArgs e)
		{
			// MultiSelect is off, so at most one item is selected.
			if(this.listViewResults.SelectedItems.Count == 0)
				return;

			ResultTag tag = this.listViewResults.SelectedItems[0].Tag as ResultTag;
			if(tag != null)
			{
				IxvaBexMainForm.App.ShowResource( tag.GameScript );

				// Depends on ShowResource having made the script's viewer active; other viewer
				// types are left as they are.
				NWN2ScriptViewer scriptViewer = IxvaBexMainForm.App.GetActiveViewer() as NWN2ScriptViewer;
				if( scriptViewer != null )
				{
					// Moves to column 0 of the stored line, with the line number passed on
					// unchanged from AddResult.
					scriptViewer.Editor.MoveTo( 0, tag.LineNumber );
					scriptViewer.Editor.Focus();
				}
			}
		}
		#endregion

		#region Clear Results
		public void clear()
		{
			listViewResults.Items.Clear();
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IxvaBex.NWN2.UI.NWN2ScriptSearchResultsControl));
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
			// NWN2ScriptSearchResultsControl
			// 
			this.Controls.Add(this.listViewResults);
			this.Name = "NWN2ScriptSearchResultsControl";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);

		}
		#endregion
	}
}
