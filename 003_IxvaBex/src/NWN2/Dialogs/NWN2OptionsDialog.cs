/*
 * Options dialog with a tree of preference groups and a property grid. The tree has one node per
 * Category member, and under Plugins one node for each plugin that has preferences. Selecting a
 * node puts its preferences object, wrapped in a PropertyGridSurrogate, into the grid, so edits
 * change IxvaBexPreferences.Instance or the plugin's own object at once. Reset restores a built-in
 * group's defaults after a Yes answer and shows the group again. OK calls Apply before closing;
 * Cancel only closes and undoes no edit by itself.
 */
using System;
using System.Windows.Forms;

using IxvaBex.Plugins;
using OEILocalization;

namespace IxvaBex.NWN2.Dialogs
{
	/// <summary>
	/// The toolset's options: a list of preference groups and a property grid for the chosen one.
	/// Edits go straight into IxvaBexPreferences.Instance; OK tells the toolset through Apply. The
	/// caller keeps a copy to put back when the dialog is not left with OK.
	/// </summary>
	public class NWN2OptionsDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TreeView treeViewCategories;
		private System.Windows.Forms.PropertyGrid propertyGridOptions;
		private System.Windows.Forms.Button buttonReset;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		/// <summary>
		/// The preference groups, in list order; each has its string key and its Reset.
		/// </summary>
		private enum Category
		{
			General,
			Windows,
			Conversation,
			Journal,
			Script,
			Graphics,
			VersionControl,
			/// <summary>
			/// Plugins has no preferences of its own: PreferencesFor gives null for it, and its
			/// child nodes are the plugins.
			/// </summary>
			Plugins
		}

		public NWN2OptionsDialog()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.treeViewCategories = new System.Windows.Forms.TreeView();
			this.propertyGridOptions = new System.Windows.Forms.PropertyGrid();
			this.buttonReset = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// treeViewCategories
			// 
			this.treeViewCategories.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.treeViewCategories.HideSelection = false;
			this.treeViewCategories.Location = new System.Drawing.Point(12, 12);
			this.treeViewCategories.Name = "treeViewCategories";
			this.treeViewCategories.Size = new System.Drawing.Size(160, 400);
			this.treeViewCategories.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewCategories_AfterSelect);
			// 
			// propertyGridOptions
			// 
			this.propertyGridOptions.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.propertyGridOptions.Location = new System.Drawing.Point(180, 12);
			this.propertyGridOptions.Name = "propertyGridOptions";
			this.propertyGridOptions.Size = new System.Drawing.Size(400, 400);
			this.propertyGridOptions.ToolbarVisible = false;
			// 
			// buttonReset
			// 
			this.buttonReset.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.buttonReset.Location = new System.Drawing.Point(12, 422);
			this.buttonReset.Name = "buttonReset";
			this.buttonReset.Size = new System.Drawing.Size(130, 23);
			this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttonOK.Location = new System.Drawing.Point(424, 422);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(505, 422);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			// 
			// NWN2OptionsDialog
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(592, 457);
			this.Controls.Add(this.treeViewCategories);
			this.Controls.Add(this.propertyGridOptions);
			this.Controls.Add(this.buttonReset);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.MinimizeBox = false;
			this.Name = "NWN2OptionsDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.NWN2OptionsDialog_Load);
			this.ResumeLayout(false);
		}

		private void NWN2OptionsDialog_Load(object sender, EventArgs e)
		{
			this.Text = RMManager.GetString(GetType(), "ES_NWN2OptionsDialog_Title");
			this.buttonReset.Text = RMManager.GetString(GetType(), "ES_NWN2OptionsDialog_Reset");
			this.buttonOK.Text = RMManager.GetString(GetType(), "ES_Generic_OK");
			this.buttonCancel.Text = RMManager.GetString(GetType(), "ES_Generic_Cancel");
			BuildCategories();
		}

		/// <summary>
		/// One node a preference group; under Plugins, one node for each loaded plugin that has
		/// preferences.
		/// </summary>
		private void BuildCategories()
		{
			treeViewCategories.Nodes.Clear();
			foreach (Category eCategory in Enum.GetValues(typeof(Category)))
			{
				// The string key is built from the member's name, so a member such as
				// VersionControl needs a resource named
				// ES_NWN2OptionsDialog_BuildCategories_VersionControl.
				TreeNode cNode = new TreeNode(RMManager.GetString(GetType(), "ES_NWN2OptionsDialog_BuildCategories_" + eCategory.ToString()));
				cNode.Tag = eCategory;
				treeViewCategories.Nodes.Add(cNode);

				// Without a plugin host, the Plugins node has no children.
				if (eCategory == Category.Plugins && IxvaBexMainForm.PluginHost != null)
				{
					foreach (INWN2Plugin cPlugin in IxvaBexMainForm.PluginHost.Plugins)
					{
						if (cPlugin.Preferences != null)
						{
							// A plugin node's Tag is the plugin itself, which tells it apart from
							// the Category-tagged nodes.
							TreeNode cPluginNode = new TreeNode(cPlugin.DisplayName);
							cPluginNode.Tag = cPlugin;
							cNode.Nodes.Add(cPluginNode);
						}
					}
					cNode.Expand();
				}
			}
			// Selecting the first node fires AfterSelect, which shows the General group and sets
			// the Reset button's state.
			treeViewCategories.SelectedNode = treeViewCategories.Nodes[0];
		}

		/// <summary>
		/// The preferences object a node stands for, or null for the Plugins heading.
		/// </summary>
		private static object PreferencesFor(TreeNode cNode)
		{
			// Plugin nodes are checked first because their Tag is not a Category, and the cast
			// below would throw for them.
			INWN2Plugin cPlugin = cNode.Tag as INWN2Plugin;
			if (cPlugin != null)
			{
				return cPlugin.Preferences;
			}

			IxvaBexPreferences cPreferences = IxvaBexPreferences.Instance;
			// Category.Plugins reaches the default branch and gives null, which empties the grid.
			switch ((Category)cNode.Tag)
			{
				case Category.General: return cPreferences.General;
				case Category.Windows: return cPreferences.Windows;
				case Category.Conversation: return cPreferences.Conversation;
				case Category.Journal: return cPreferences.Journal;
				case Category.Script: return cPreferences.Script;
				case Category.Graphics: return cPreferences.Graphics;
				case Category.VersionControl: return cPreferences.VersionControl;
				default: return null;
			}
		}

		private void treeViewCategories_AfterSelect(object sender, TreeViewEventArgs e)
		{
			ShowPreferences(e.Node);
			// Reset applies only to built-in groups; the Plugins heading and the plugin nodes
			// disable it.
			buttonReset.Enabled = (e.Node.Tag is Category) && ((Category)e.Node.Tag != Category.Plugins);
		}

		/// <summary>
		/// Puts the chosen group back to its defaults, after asking.
		/// </summary>
		private void buttonReset_Click(object sender, EventArgs e)
		{
			TreeNode cNode = treeViewCategories.SelectedNode;
			// Plugin nodes and an empty selection are turned away here as well.
			if (cNode == null || !(cNode.Tag is Category))
			{
				return;
			}
			if (MessageBox.Show(RMManager.GetString(GetType(), "ES_NWN2OptionsDialog_buttonReset_Click_MessageBox"), RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}

			IxvaBexPreferences cPreferences = IxvaBexPreferences.Instance;
			switch ((Category)cNode.Tag)
			{
				case Category.General: cPreferences.ResetGeneralPreferences(); break;
				case Category.Windows: cPreferences.ResetWindowPreferences(); break;
				case Category.Conversation: cPreferences.ResetConversationPreferences(); break;
				case Category.Journal: cPreferences.ResetJournalPreferences(); break;
				case Category.Script: cPreferences.ResetScriptPreferences(); break;
				case Category.Graphics: cPreferences.ResetGraphicsPreferences(); break;
				case Category.VersionControl: cPreferences.ResetVersionControlPreferences(); break;
			}
			// The group is shown again so the grid reads the values left by the reset.
			ShowPreferences(cNode);
		}

		/// <summary>
		/// Shows a group's preferences in the grid under their localized names (the surrogate
		/// edits the group itself).
		/// </summary>
		private void ShowPreferences(TreeNode cNode)
		{
			object oPreferences = PreferencesFor(cNode);
			// A null object clears the grid.
			propertyGridOptions.SelectedObject = (oPreferences != null) ? new DaltaVex.UI.PropertyGridSurrogate(oPreferences) : null;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Apply runs before DialogResult is set, so the toolset sees the edits before the
			// dialog closes.
			IxvaBexPreferences.Instance.Apply();
			DialogResult = DialogResult.OK;
		}
	}
}
