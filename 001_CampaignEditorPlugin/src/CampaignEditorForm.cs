/*
 * Edits the campaign list held by NWN2CampaignManager in a dialog. A tree list shows one top-level
 * node per campaign, with the campaign object in its Tag. The property grid edits the selected
 * campaign, and a list box holds a working copy of that campaign's module names. Load fills the
 * tree and subscribes to the campaign collection and to each campaign's NameChanged, so that
 * additions, removals and renames made anywhere keep the tree in step; Dispose undoes those
 * subscriptions. The toolbar buttons change campaigns only through the manager and let the
 * collection events update the tree, and module-list edits reach a campaign only when Save copies
 * them back and serializes it.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

using DaltaVex.Utils;

using GlacialComponents.Controls.GlacialTreeList;

using IxvaBex;
using IxvaBex.Data;
using IxvaBex.NWN2.Data.Campaign;

using OEILocalization;

namespace CampaignEditorPlugin
{
	public class CampaignEditorForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Holds only top-level campaign nodes, in the same order as the manager's collection,
		/// because HandleCampaignAdded inserts by collection index.
		/// </summary>
		private GlacialComponents.Controls.GlacialTreeList.GlacialTreeList glacialTreeList1;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.PropertyGrid propertyGrid;
		private System.Windows.Forms.Panel panel1;
		private TD.SandBar.ToolBar toolBar1;
		private TD.SandBar.ButtonItem buttonAddCampaign;
		private TD.SandBar.ButtonItem buttonRemoveCampaign;
		private TD.SandBar.ButtonItem buttonAddModule;
		private TD.SandBar.ButtonItem buttonRemoveModule;
		private TD.SandBar.ButtonItem buttonSetModuleCampaign;
		private TD.SandBar.ButtonItem buttonSaveCampaign;
		private Label labelModules;
		private ListBox listBoxModules;
		private Button buttonDel;
		private Button buttonBrowse;
		/// <summary>
		/// Free-text entry for a module name, moved into listBoxModules by buttonAddModName_Click.
		/// </summary>
		private TextBox textBoxModName;
		private Button buttonAddModName;
		private SplitContainer splitContainer1;
		private Panel panel2;
		private Button buttonAddFiles;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public CampaignEditorForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Unhooks every campaign in the manager plus the collection events, so the form no longer
		/// receives events after it closes; this runs whatever the value of disposing.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Matches the design-mode check in Load, which attaches nothing in that case.
			if (!DaltaVex.Utils.CommonUtils.DesignMode)
			{
				// Unhook all of our event handlers from the campaigns so that they don't linger after the form is gone and leak out into the app
				foreach (NWN2Campaign cCampaign in NWN2CampaignManager.Instance.Campaigns)
				{
					this.RemoveCampaignEventHandlers(cCampaign);
				}

				this.RemoveCampaignCollectionEventHandlers();
			}

			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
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
			this.components = new System.ComponentModel.Container();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn1 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CampaignEditorForm));
			this.glacialTreeList1 = new GlacialComponents.Controls.GlacialTreeList.GlacialTreeList();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.panel1 = new System.Windows.Forms.Panel();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.panel2 = new System.Windows.Forms.Panel();
			this.labelModules = new System.Windows.Forms.Label();
			this.listBoxModules = new System.Windows.Forms.ListBox();
			this.buttonAddModName = new System.Windows.Forms.Button();
			this.buttonBrowse = new System.Windows.Forms.Button();
			this.textBoxModName = new System.Windows.Forms.TextBox();
			this.buttonDel = new System.Windows.Forms.Button();
			this.toolBar1 = new TD.SandBar.ToolBar();
			this.buttonAddCampaign = new TD.SandBar.ButtonItem();
			this.buttonRemoveCampaign = new TD.SandBar.ButtonItem();
			this.buttonAddModule = new TD.SandBar.ButtonItem();
			this.buttonRemoveModule = new TD.SandBar.ButtonItem();
			this.buttonSetModuleCampaign = new TD.SandBar.ButtonItem();
			this.buttonSaveCampaign = new TD.SandBar.ButtonItem();
			this.buttonAddFiles = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// glacialTreeList1
			// 
			gtlColumn1.ImageIndex = -1;
			gtlColumn1.Name = "Name";
			resources.ApplyResources(gtlColumn1, "gtlColumn1");
			gtlColumn1.Width = 499;
			this.glacialTreeList1.Columns.AddRange(new GlacialComponents.Controls.GlacialTreeList.GTLColumn[] {
			gtlColumn1});
			resources.ApplyResources(this.glacialTreeList1, "glacialTreeList1");
			this.glacialTreeList1.HotTrackingColor = System.Drawing.SystemColors.HotTrack;
			this.glacialTreeList1.Name = "glacialTreeList1";
			this.glacialTreeList1.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.glacialTreeList1.SelectionColor = System.Drawing.SystemColors.Highlight;
			this.glacialTreeList1.SnapLastColumn = true;
			this.glacialTreeList1.UnfocusedSelectionColor = System.Drawing.SystemColors.Highlight;
			this.glacialTreeList1.SelectedIndexChanged += new GTSelectionChangedEventHandler(this.glacialTreeList1_AfterSelect);
			// 
			// splitter1
			// 
			resources.ApplyResources(this.splitter1, "splitter1");
			this.splitter1.Name = "splitter1";
			this.splitter1.TabStop = false;
			// 
			// propertyGrid
			// 
			resources.ApplyResources(this.propertyGrid, "propertyGrid");
			this.propertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid.Name = "propertyGrid";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.splitContainer1);
			this.panel1.Controls.Add(this.toolBar1);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// splitContainer1
			// 
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.propertyGrid);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.panel2);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.buttonAddFiles);
			this.panel2.Controls.Add(this.labelModules);
			this.panel2.Controls.Add(this.listBoxModules);
			this.panel2.Controls.Add(this.buttonAddModName);
			this.panel2.Controls.Add(this.buttonBrowse);
			this.panel2.Controls.Add(this.textBoxModName);
			this.panel2.Controls.Add(this.buttonDel);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// labelModules
			// 
			resources.ApplyResources(this.labelModules, "labelModules");
			this.labelModules.Name = "labelModules";
			// 
			// listBoxModules
			// 
			resources.ApplyResources(this.listBoxModules, "listBoxModules");
			this.listBoxModules.FormattingEnabled = true;
			this.listBoxModules.Name = "listBoxModules";
			// 
			// buttonAddModName
			// 
			resources.ApplyResources(this.buttonAddModName, "buttonAddModName");
			this.buttonAddModName.Name = "buttonAddModName";
			this.buttonAddModName.UseVisualStyleBackColor = true;
			this.buttonAddModName.Click += new System.EventHandler(this.buttonAddModName_Click);
			// 
			// buttonBrowse
			// 
			resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
			this.buttonBrowse.Name = "buttonBrowse";
			this.buttonBrowse.UseVisualStyleBackColor = true;
			this.buttonBrowse.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// textBoxModName
			// 
			resources.ApplyResources(this.textBoxModName, "textBoxModName");
			this.textBoxModName.Name = "textBoxModName";
			// 
			// buttonDel
			// 
			resources.ApplyResources(this.buttonDel, "buttonDel");
			this.buttonDel.Name = "buttonDel";
			this.buttonDel.UseVisualStyleBackColor = true;
			this.buttonDel.Click += new System.EventHandler(this.buttonDel_Click);
			// 
			// toolBar1
			// 
			this.toolBar1.Guid = new System.Guid("7569060a-499d-4496-91ef-0d31a8ed959d");
			this.toolBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonAddCampaign,
            this.buttonRemoveCampaign,
            this.buttonAddModule,
            this.buttonRemoveModule,
            this.buttonSetModuleCampaign,
            this.buttonSaveCampaign});
			resources.ApplyResources(this.toolBar1, "toolBar1");
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.Overflow = TD.SandBar.ToolBarOverflow.Never;
			// 
			// buttonAddCampaign
			// 
			resources.ApplyResources(this.buttonAddCampaign, "buttonAddCampaign");
			this.buttonAddCampaign.Activate += new System.EventHandler(this.buttonAddCampaign_Activate);
			// 
			// buttonRemoveCampaign
			// 
			this.buttonRemoveCampaign.Enabled = false;
			resources.ApplyResources(this.buttonRemoveCampaign, "buttonRemoveCampaign");
			this.buttonRemoveCampaign.Activate += new System.EventHandler(this.buttonRemoveCampaign_Activate);
			// 
			// buttonAddModule
			// 
			this.buttonAddModule.Enabled = false;
			resources.ApplyResources(this.buttonAddModule, "buttonAddModule");
			this.buttonAddModule.Activate += new System.EventHandler(this.buttonAddModule_Activate);
			// 
			// buttonRemoveModule
			// 
			this.buttonRemoveModule.Enabled = false;
			resources.ApplyResources(this.buttonRemoveModule, "buttonRemoveModule");
			this.buttonRemoveModule.Activate += new System.EventHandler(this.buttonRemoveModule_Activate);
			// 
			// buttonSetModuleCampaign
			// 
			resources.ApplyResources(this.buttonSetModuleCampaign, "buttonSetModuleCampaign");
			this.buttonSetModuleCampaign.Activate += new System.EventHandler(this.buttonSetModuleCampaign_Activate);
			// 
			// buttonSaveCampaign
			// 
			this.buttonSaveCampaign.Enabled = false;
			resources.ApplyResources(this.buttonSaveCampaign, "buttonSaveCampaign");
			this.buttonSaveCampaign.Activate += new System.EventHandler(this.buttonSaveCampaign_Activate);
			// 
			// buttonAddFiles
			// 
			resources.ApplyResources(this.buttonAddFiles, "buttonAddFiles");
			this.buttonAddFiles.Name = "buttonAddFiles";
			this.buttonAddFiles.UseVisualStyleBackColor = true;
			this.buttonAddFiles.Click += new System.EventHandler(this.button1_Click);
			// 
			// CampaignEditorForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.glacialTreeList1);
			this.Name = "CampaignEditorForm";
			this.Load += new System.EventHandler(this.CampaignEditorForm_Load);
			this.panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		private void CampaignEditorForm_Load(object sender, EventArgs e)
		{
			if (DaltaVex.Utils.CommonUtils.DesignMode)
			{
				return;
			}

			try
			{
				// EndUpdate sits in finally so that redrawing resumes even if building a node
				// throws.
				glacialTreeList1.BeginUpdate();
				foreach (NWN2Campaign cCampaign in NWN2CampaignManager.Instance.Campaigns)
				{
					// Each campaign is subscribed before its node exists, so a rename is always
					// routed to GetTreeNodeForCampaign.
					this.AddCampaignEventHandlers(cCampaign);
					GTLTreeNode cCampaignNode = CreateTreeNodeForCampaign(cCampaign);
					glacialTreeList1.Nodes.Add(cCampaignNode);
				}
			}
			finally
			{
				glacialTreeList1.EndUpdate();
			}

			// Attached after the initial fill, so later Inserted indices line up with a tree that
			// already mirrors the collection.
			this.AddCampaignCollectionEventHandlers();
			// Preselects the campaign whose CampaignID matches the open module, if any.
			NWN2Campaign cCurrentCampaign = NWN2CampaignManager.Instance[IxvaBexMainForm.App.Module.ModuleInfo.CampaignID];

			if (cCurrentCampaign != null)
			{
				GTLTreeNode cCurrentCampaignNode = GetTreeNodeForCampaign(cCurrentCampaign);
				if (cCurrentCampaignNode != null)
				{
					cCurrentCampaignNode.Selected = true;
					glacialTreeList1.FocusedNode = cCurrentCampaignNode;
				}
			}
		}

		/// <summary>
		/// The Tag keeps the campaign reference itself, and every later lookup matches on that
		/// reference rather than on the name.
		/// </summary>
		private GTLTreeNode CreateTreeNodeForCampaign(NWN2Campaign cCampaign)
		{
			GTLTreeNode cCampaignNode = new GTLTreeNode();
			cCampaignNode.Text = cCampaign.Name;
			cCampaignNode.Tag = cCampaign;

			return cCampaignNode;
		}

		/// <summary>
		/// We want to listen for changes to the campaign list so that we can update our campaign tree when someone else makes a change
		/// </summary>
		private void AddCampaignCollectionEventHandlers()
		{
			((OEICollectionWithEvents)NWN2CampaignManager.Instance.Campaigns).Inserted += new OEICollectionWithEvents.ChangeHandler(this.HandleCampaignAdded);
			((OEICollectionWithEvents)NWN2CampaignManager.Instance.Campaigns).Removed += new OEICollectionWithEvents.ChangeHandler(this.HandleCampaignRemoved);
			((OEICollectionWithEvents)NWN2CampaignManager.Instance.Campaigns).Clearing += new OEICollectionWithEvents.ClearHandler(this.HandleCampaignsClearing);
		}

		/// <summary>
		/// Removing with a new delegate works because delegates compare equal when their target and
		/// method match.
		/// </summary>
		private void RemoveCampaignCollectionEventHandlers()
		{
			((OEICollectionWithEvents)NWN2CampaignManager.Instance.Campaigns).Inserted -= new OEICollectionWithEvents.ChangeHandler(this.HandleCampaignAdded);
			((OEICollectionWithEvents)NWN2CampaignManager.Instance.Campaigns).Removed -= new OEICollectionWithEvents.ChangeHandler(this.HandleCampaignRemoved);
			((OEICollectionWithEvents)NWN2CampaignManager.Instance.Campaigns).Clearing -= new OEICollectionWithEvents.ClearHandler(this.HandleCampaignsClearing);
		}

		/// <summary>
		/// Only renames are tracked; other property changes do not refresh the node text.
		/// </summary>
		private void AddCampaignEventHandlers(NWN2Campaign cCampaign)
		{
			cCampaign.NameChanged += new NameChangedEventHandler(this.HandleCampaignNameChanged);
		}

		private void RemoveCampaignEventHandlers(NWN2Campaign cCampaign)
		{
			cCampaign.NameChanged -= new NameChangedEventHandler(this.HandleCampaignNameChanged);
		}

		/// <summary>
		/// Uses the collection index as the tree position, which relies on the tree order matching
		/// the collection order.
		/// </summary>
		private void HandleCampaignAdded(OEICollectionWithEvents cList, int iIndex, object oValue)
		{
			NWN2Campaign cCampaign = oValue as NWN2Campaign;
			if (cCampaign != null)
			{
				this.AddCampaignEventHandlers(cCampaign);
			}

			try
			{
				glacialTreeList1.BeginUpdate();
				GTLTreeNode cNewCampaignNode = this.CreateTreeNodeForCampaign(cCampaign);
				glacialTreeList1.Nodes.Insert(iIndex, cNewCampaignNode);
			}
			finally
			{
				glacialTreeList1.EndUpdate();
			}
		}

		/// <summary>
		/// Finds the node by campaign reference, not by iIndex, so a tree whose order has drifted
		/// still loses the right node.
		/// </summary>
		private void HandleCampaignRemoved(OEICollectionWithEvents cList, int iIndex, object oValue)
		{
			NWN2Campaign cCampaign = oValue as NWN2Campaign;
			if (cCampaign != null)
			{
				this.RemoveCampaignEventHandlers(cCampaign);
			}

			try
			{
				glacialTreeList1.BeginUpdate();
				GTLTreeNode cOldCampaignNode = this.GetTreeNodeForCampaign(cCampaign);
				if (cOldCampaignNode != null)
				{
					glacialTreeList1.Nodes.Remove(cOldCampaignNode);
				}
			}
			finally
			{
				glacialTreeList1.EndUpdate();
			}
		}

		/// <summary>
		/// Runs before the list empties, while cList can still enumerate its campaigns, so each
		/// campaign's NameChanged subscription can be dropped.
		/// </summary>
		private void HandleCampaignsClearing(OEICollectionWithEvents cList)
		{
			foreach (NWN2Campaign cCampaign in cList)
			{
				this.RemoveCampaignEventHandlers(cCampaign);
			}
		}

		/// <summary>
		/// Only the node text changes; the Tag still points to the same campaign.
		/// </summary>
		private void HandleCampaignNameChanged(object sender, NameChangedEventArgs args)
		{
			NWN2Campaign cCampaign = sender as NWN2Campaign;
			GTLTreeNode cCampaignNode = this.GetTreeNodeForCampaign(cCampaign);
			if (cCampaignNode != null)
			{
				cCampaignNode.Text = args.NewName;
			}
		}

		/// <summary>
		/// Linear scan of the top-level nodes using a reference comparison on Tag; returns null
		/// when no node matches, for example after a removal.
		/// </summary>
		private GTLTreeNode GetTreeNodeForCampaign(NWN2Campaign cCampaign)
		{
			foreach (GTLTreeNode cNode in glacialTreeList1.Nodes)
			{
				if (cNode.Tag == cCampaign)
				{
					return cNode;
				}
			}
			return null;
		}

		/// <summary>
		/// No node is created here; the Inserted event reaches HandleCampaignAdded, which adds it.
		/// </summary>
		private void buttonAddCampaign_Activate(object sender, System.EventArgs e)
		{
			NWN2Campaign cCampaign = new NWN2Campaign();
			cCampaign.Name = "New Campaign";
			NWN2CampaignManager.Instance.Campaigns.Add(cCampaign);
		}

		private void buttonRemoveCampaign_Activate(object sender, System.EventArgs e)
		{
			// Button2 makes No the default answer to the delete prompt.
			if (MessageBox.Show(
					RMManager.GetString(GetType(), "ES_CampaignEditorForm_buttonRemoveCampaign_Activate_MessageBox"),
					RMManager.GetString(GetType(), "ES_Generic_Caption"),
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Exclamation,
					MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
			{
				// Reads the first selected node; the button is enabled only when that node holds a
				// campaign.
				NWN2Campaign cCampaign = ((GTLTreeNode)this.glacialTreeList1.SelectedNodes[0]).Tag as NWN2Campaign;

				NWN2CampaignManager.Instance.DeleteCampaign(cCampaign);
			}
		}

		private void glacialTreeList1_AfterSelect(object sender, GTSelectionChangedEventArgs args)
		{
			// The && short-circuit means SelectedNodes[0] is read only when the selection is
			// non-empty.
			bool bCanEdit = this.glacialTreeList1.SelectedNodes.Count != 0;
			bool bIsCampaign = bCanEdit && ((GTLTreeNode)this.glacialTreeList1.SelectedNodes[0]).Tag is NWN2Campaign;

			((TD.SandBar.ButtonItem)this.buttonRemoveCampaign).Enabled = bIsCampaign;
			((TD.SandBar.ButtonItem)this.buttonSaveCampaign).Enabled = bIsCampaign;
			this.buttonBrowse.Enabled = bIsCampaign;
			this.buttonDel.Enabled = bIsCampaign;
			this.buttonAddModName.Enabled = bIsCampaign;
			this.textBoxModName.Enabled = bIsCampaign;
			this.labelModules.Enabled = bIsCampaign;
			this.listBoxModules.Enabled = bIsCampaign;
			this.buttonAddFiles.Enabled = bIsCampaign;

			// The list box is rebuilt from the campaign's Modules on every selection change, so
			// unsaved module edits for the previously selected campaign are discarded.
			listBoxModules.Items.Clear();
            if (bIsCampaign)
            {
				NWN2Campaign cCampaign = ((GTLTreeNode)this.glacialTreeList1.SelectedNodes[0]).Tag as NWN2Campaign;
				listBoxModules.Items.AddRange(cCampaign.Modules.ToArray());
			}

			if (!bCanEdit)
			{
				this.propertyGrid.SelectedObject = null;
				return;
			}

			// The grid edits the campaign object in place.
			this.propertyGrid.SelectedObject = ((GTLTreeNode)this.glacialTreeList1.SelectedNodes[0]).Tag;
		}

		private void buttonAddModule_Activate(object sender, System.EventArgs e)
		{

		}

		private void buttonRemoveModule_Activate(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// With no campaign selected, CampaignID becomes Guid.Empty, which unlinks the open module
		/// from any campaign.
		/// </summary>
		private void buttonSetModuleCampaign_Activate(object sender, System.EventArgs e)
		{
			NWN2Campaign cCampaign = null;

			if (glacialTreeList1.SelectedNodes.Count > 0)
			{
				cCampaign = ((GTLTreeNode)this.glacialTreeList1.SelectedNodes[0]).Tag as NWN2Campaign;
			}

			IxvaBexMainForm.App.Module.ModuleInfo.CampaignID = (cCampaign != null) ? cCampaign.CampaignID : Guid.Empty;
			MessageBox.Show(RMManager.GetString(GetType(), "ES_CampaignEditorForm_buttonSetModuleCampaign_Activate_MessageBox"),
							RMManager.GetString(GetType(), "ES_Generic_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void buttonSaveCampaign_Activate(object sender, System.EventArgs e)
		{
			NWN2Campaign cCampaign = null;

			if (glacialTreeList1.SelectedNodes.Count > 0)
			{
				cCampaign = ((GTLTreeNode)this.glacialTreeList1.SelectedNodes[0]).Tag as NWN2Campaign;
			}

            if (cCampaign == null)
            {
				return;
            }

			// Modules is replaced wholesale by the list box contents, in list order and with
			// duplicates kept.
			cCampaign.Modules.Clear();
            foreach (string sComponent in listBoxModules.Items)
            {
				cCampaign.Modules.Add(sComponent);
            }

			try
			{
				// On failure, the full exception text is appended to the localized error message.
				cCampaign.OEISerialize();
				MessageBox.Show(RMManager.GetString(GetType(), "ES_CampaignEditorForm_buttonSaveCampaign_Activate_MessageBox"));
			}
			catch (Exception exc)
			{
				MessageBox.Show(RMManager.GetString(GetType(), "ES_CampaignEditorForm_buttonSaveCampaign_Activate_MessageBox2") + exc.ToString());
			}
		}

		/// <summary>
		/// Only the last segment of the chosen folder path is stored; picking a folder named
		/// Chapter1 adds "Chapter1".
		/// </summary>
		private void buttonAdd_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.FolderBrowserDialog browserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			browserDialog1.SelectedPath = IxvaBexMainForm.ModulesDirectory;
			browserDialog1.ShowNewFolderButton = true;
			if (browserDialog1.ShowDialog(this) == DialogResult.OK)
			{
				DirectoryInfo dir = new DirectoryInfo(browserDialog1.SelectedPath);
				listBoxModules.Items.Add(dir.Name);
			}
		}

		private void buttonDel_Click(object sender, EventArgs e)
		{
			if (listBoxModules.SelectedItems.Count <= 0)
			{
				return;
			}

			// The selection is copied first, because removing items from Items while enumerating
			// SelectedItems would change that collection during the loop.
			ArrayList arrlist = new ArrayList();
			arrlist.AddRange(listBoxModules.SelectedItems);
			foreach (var item in arrlist)
			{
				listBoxModules.Items.Remove(item);
			}
		}

		private void buttonAddModName_Click(object sender, EventArgs e)
		{
			// Only an exactly empty string is rejected; whitespace-only names are added.
			if (textBoxModName.Text != "")
			{
				listBoxModules.Items.Add(textBoxModName.Text);
				textBoxModName.Text = "";
			}
		}

		private void button1_Click(object sender, EventArgs e)
		{
			var dialog = new OpenFileDialog();
			dialog.Filter = @"Mod Files (*.mod)|*.mod";
			dialog.Multiselect = true;
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				foreach (var file in dialog.FileNames)
				{
					// Keeps the file name with its extension and drops the directory, so a
					// selected file Chapter1.mod is added as "Chapter1.mod".
					listBoxModules.Items.Add(Path.GetFileName(file));
				}
			}
		}
	}
}
