using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DaltaVex.Downloader;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Campaign;

namespace IxvaBex.NWN2.Dialogs.Autodownloader
{
    /// <summary>
    /// Dialog box used to wire content to download servers.
    /// </summary>
    public class NWN2MapClientContentDialog : Form
    {
        /// <summary>
        /// Initialize our client content widget.
        /// </summary>
        public NWN2MapClientContentDialog(NWN2GameModule module, ContentManager manager)
        {
            InitializeComponent();
            m_manager = manager;
            // Start with every downloadable resource. The unassigned-only check box may later
            // narrow this.
            m_resources = manager.GetDownloadableResources();
        }

        /// <summary>
        /// Performs the logic associated with assigning a resource to the currently selected
        /// download server by ID.
        /// </summary>
        /// <param name="resource">The resource to assign</param>
        private void doAssign(DownloadableResource resource)
        {
            // The caller passes the result of an 'as' cast, so an item that is not a
            // DownloadableResource arrives here as null and is skipped.
            if (null == resource)
                return;

            using (DownloadServer server = cmbServers.SelectedItem as DownloadServer)
            {
                // The server reference is changed on the resource itself. The two list moves only
                // mirror that change on screen.
                resource.addServerRef(server.Id);
                listAvailable.Items.Remove(resource);
                listAssigned.Items.Add(resource);
            }
        }

        /// <summary>
        /// Performs the logic associated with removing a resource from the currently selected
        /// download server by ID.
        /// </summary>
        /// <param name="resource">The resource to remove</param>
        private void doRemove(DownloadableResource resource)
        {
            if (null == resource)
                return;

            using (DownloadServer server = cmbServers.SelectedItem as DownloadServer)
            {
                // Dropping the reference is what makes the resource count as available for this
                // server. The list moves follow it.
                resource.removeServerRef(server.Id);
                listAssigned.Items.Remove(resource);
                listAvailable.Items.Add(resource);
            }
        }

        /// <summary>
        /// Disables the exchange buttons.
        /// </summary>
        private void disableButtons()
        {
            btnAssign1.Enabled = false;
            btnAssignAll.Enabled = false;
            btnRemove1.Enabled = false;
            btnRemoveAll.Enabled = false;
        }

        /// <summary>
        /// Allows the user to edit the download server information.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void btnManageServers_Click(object sender, EventArgs e)
        {

            NWN2DownloadServerSetupDialog setupdialog = new NWN2DownloadServerSetupDialog(m_manager);
            if (setupdialog.ShowDialog() == DialogResult.OK)
            {
                // SelectionChangeCommitted fires only on user action, so refilling the combo does
                // not rebuild the lists. They and the buttons are reset here by hand, leaving
                // nothing shown until a server is picked again.
                listAssigned.Items.Clear();
                listAvailable.Items.Clear();
                disableButtons();

                cmbServers.Items.Clear();
                cmbServers.Items.AddRange(m_manager.DownloadServers.Servers);
            }
        }

        /// <summary>
        /// Performs the logic associated with changing the download server
        /// control and how content is rendered.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void cmbServers_SelectionChange(object sender, EventArgs e)
        {
            // Clear first so that with no server selected both lists stay empty and no exchange
            // button is active.
            disableButtons();
            listAvailable.Items.Clear();
            listAssigned.Items.Clear();

            if (null == cmbServers.SelectedItem)
                return;

            // Each resource goes into exactly one list, depending on whether it already references
            // this server's id.
            using (DownloadServer server = cmbServers.SelectedItem as DownloadServer)
            {
                Cursor = Cursors.WaitCursor;
                foreach (DownloadableResource resource in m_resources)
                {
                    if (resource.GetHasServer(server.Id))
                    {
                        listAssigned.Items.Add(resource);
                    }
                    else
                    {
                        listAvailable.Items.Add(resource);
                    }
                }
                Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Logic to enable/disable buttons when a selection is made in the assigned list.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void listAssigned_SelectionChanged(object sender, EventArgs e)
        {
            bool hasSelection = listAssigned.SelectedIndices.Count > 0;
            btnRemove1.Enabled = hasSelection;
            // Remove all is enabled only while something is selected, even though it acts on every
            // assigned item.
            btnRemoveAll.Enabled = hasSelection;
        }

        /// <summary>
        /// Logic to enable/disable buttons when a selection is made in the available list.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void listAvailable_SelectionChanged(object sender, EventArgs e)
        {
            bool hasSelection = listAvailable.SelectedIndices.Count > 0;
            btnAssign1.Enabled = hasSelection;
            // Assign all is enabled only while something is selected, even though it acts on every
            // available item.
            btnAssignAll.Enabled = hasSelection;
        }

        /// <summary>
        /// Event logic that will directly assign the double-clicked item to the current server when the
        /// resource have not yet been assigned.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void OnAvailableListDoubleClick(object sender, EventArgs e)
        {
            // Both lists allow multiple selection, so this acts on every selected item, not only
            // the one double-clicked.
            btnAssign1_Click(null, null);
        }
        /// <summary>
        /// Event logic that will directly remove the double-clicked item from the current server when the
        /// resource have already been assigned.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void OnAssignedListDoubleClick(object sender, EventArgs e)
        {
            // This removes every selected item in the assigned list, not only the one
            // double-clicked.
            btnRemove1_Click(null, null);
        }

        /// <summary>
        /// Event logic that fills the server list when the form loads.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void NWN2MapClientContentDialog_Load(object sender, EventArgs e)
        {
            // The combo starts with no selection, so both lists stay empty until the user picks a
            // server.
            cmbServers.Items.AddRange(m_manager.DownloadServers.Servers);
        }

        /// <summary>
        /// Event logic that will try to assign all resources to the default server and then finalizes modifying any resource
        /// lists that exist and just closes the form afterwards.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            List<DownloadableResource> badResources = m_manager.GetResourcesWithInvalidServer();
            if (badResources.Count > 0)
            {
                string defaultServerId = m_manager.DownloadServers.DefaultServerId;
                foreach (DownloadableResource resource in badResources)
                {
                    // Only resources with no server ids get the default server. Returned resources
                    // that still hold one or more ids are left as they are.
                    if (resource.GetServerIds().Count == 0)
                    {
                        resource.addServerRef(m_manager.DownloadServers.DefaultServerId);
                    }
                }
            }

            // On a form shown with ShowDialog, setting DialogResult ends the modal loop only after
            // this handler returns, so the saves below still run first.
            DialogResult = DialogResult.OK;
            m_manager.SaveModuleList(IxvaBex.IxvaBexMainForm.App.Module.Repository, true);
            // The campaign list is saved only when a campaign is active. The module list is always
            // saved.
            if (NWN2CampaignManager.Instance.ActiveCampaign != null)
                m_manager.SaveCampaignList(NWN2CampaignManager.Instance.ActiveCampaign.Repository, true);
                
            // Mark the module as changed so the new server assignments are treated as unsaved
            // module edits.
            IxvaBexMainForm.App.Module.Dirty = true;
            Close();
        }

        /// <summary>
        /// Assign the currently selected resource in the available items list to the
        /// currently selected download server.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void btnAssign1_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // Copy the selection first: doAssign removes each item from listAvailable, which
            // changes SelectedItems while it is being walked. With three items selected, all three
            // are copied here and then moved one by one.
            object[] array = new object[listAvailable.SelectedItems.Count];
            listAvailable.SelectedItems.CopyTo(array, 0);
            foreach (object resource in array)
            {
                doAssign(resource as DownloadableResource);
            }
            array = null;
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Assign all of the currently available resources to the currently selected
        /// download server.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void btnAssignAll_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // A snapshot of every item is needed because doAssign removes each one from
            // listAvailable.Items during the loop.
            object[] array = new object[listAvailable.Items.Count];
            listAvailable.Items.CopyTo(array, 0);
            foreach (object resource in array)
            {
                doAssign(resource as DownloadableResource);
            }
            array = null;
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Removed the currently selected resource from the assigned list and list it as 
        /// available. Does not actually save the changes.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event  arguments</param>
        private void btnRemove1_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // The selection is copied before the loop because doRemove takes each item out of
            // listAssigned, which changes SelectedItems.
            object[] array = new object[listAssigned.SelectedItems.Count];
            listAssigned.SelectedItems.CopyTo(array, 0);
            foreach (object resource in array)
            {
                doRemove(resource as DownloadableResource);
            }
            array = null;
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Removed all of the currently assigned resources to the currently selected download
        /// server and lists them as available. Does not actually save the changes.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void btnRemoveAll_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // A snapshot of every item is needed because doRemove removes each one from
            // listAssigned.Items during the loop.
            object[] array = new object[listAssigned.Items.Count];
            listAssigned.Items.CopyTo(array, 0);
            foreach (object resource in array)
            {
                doRemove(resource as DownloadableResource);
            }
            array = null;
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Restricts the current content to resources that have an unassigned
        /// server reference value.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void cboxUnassignedOnly_CheckedChanged(object sender, EventArgs e)
        {
            if (cboxUnassignedOnly.Checked)
            {
                // Restrict the displayed resources to those that have an invalid server.
                List<DownloadableResource> resources = m_manager.GetResourcesWithInvalidServer();
                // The filtered list is copied into an array because m_resources is the array the
                // lists are built from.
                m_resources = new DownloadableResource[resources.Count];
                resources.CopyTo(m_resources);
            }
            else
            {
                // Default to all of the resources.
                m_resources = m_manager.GetDownloadableResources();
            }

            // Rebuild both lists from the new m_resources for the server that is still selected.
            cmbServers_SelectionChange(sender, e);
        }

        /// <summary>
        /// Resets all of the download resources to the default server.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void btnResetDefault_Click(object sender, EventArgs e)
        {
            m_manager.ResetAllResourcesToDefaultServer();
            // The reset changes server references outside the lists, so they are rebuilt to match.
            cmbServers_SelectionChange(sender, e);
        }

        /// <summary>
        /// Cleans up managed resources held by this instance.
        /// </summary>
        /// <param name="disposing">True if clean all resources at once</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls of the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NWN2MapClientContentDialog));
            btnManageServers = new Button();
            listAssigned = new ListBox();
            listAvailable = new ListBox();
            label2 = new Label();
            label3 = new Label();
            btnAssign1 = new Button();
            btnAssignAll = new Button();
            btnRemoveAll = new Button();
            btnRemove1 = new Button();
            btnClose = new Button();
            cmbServers = new ComboBox();
            label1 = new Label();
            cboxUnassignedOnly = new CheckBox();
            btnResetDefault = new Button();
            SuspendLayout();
            // 
            // btnManageServers
            // 
            resources.ApplyResources(btnManageServers, "btnManageServers");
            btnManageServers.Name = "btnManageServers";
            btnManageServers.UseVisualStyleBackColor = true;
            btnManageServers.Click += new EventHandler(btnManageServers_Click);
            // 
            // listAssigned
            // 
            listAssigned.FormattingEnabled = true;
            resources.ApplyResources(listAssigned, "listAssigned");
            listAssigned.Name = "listAssigned";
            listAssigned.SelectionMode = SelectionMode.MultiSimple;
            listAssigned.SelectedIndexChanged += new EventHandler(listAssigned_SelectionChanged);
            listAssigned.DoubleClick += new EventHandler(OnAssignedListDoubleClick);
            // 
            // listAvailable
            // 
            listAvailable.FormattingEnabled = true;
            resources.ApplyResources(listAvailable, "listAvailable");
            listAvailable.Name = "listAvailable";
            listAvailable.SelectionMode = SelectionMode.MultiSimple;
            listAvailable.SelectedIndexChanged += new EventHandler(listAvailable_SelectionChanged);
            listAvailable.DoubleClick += new EventHandler(OnAvailableListDoubleClick);
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // btnAssign1
            // 
            resources.ApplyResources(btnAssign1, "btnAssign1");
            btnAssign1.Name = "btnAssign1";
            btnAssign1.UseVisualStyleBackColor = true;
            btnAssign1.Click += new EventHandler(btnAssign1_Click);
            // 
            // btnAssignAll
            // 
            resources.ApplyResources(btnAssignAll, "btnAssignAll");
            btnAssignAll.Name = "btnAssignAll";
            btnAssignAll.UseVisualStyleBackColor = true;
            btnAssignAll.Click += new EventHandler(btnAssignAll_Click);
            // 
            // btnRemoveAll
            // 
            resources.ApplyResources(btnRemoveAll, "btnRemoveAll");
            btnRemoveAll.Name = "btnRemoveAll";
            btnRemoveAll.UseVisualStyleBackColor = true;
            btnRemoveAll.Click += new EventHandler(btnRemoveAll_Click);
            // 
            // btnRemove1
            // 
            resources.ApplyResources(btnRemove1, "btnRemove1");
            btnRemove1.Name = "btnRemove1";
            btnRemove1.UseVisualStyleBackColor = true;
            btnRemove1.Click += new EventHandler(btnRemove1_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(btnClose, "btnClose");
            btnClose.Name = "btnClose";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += new EventHandler(btnClose_Click);
            // 
            // cmbServers
            // 
            cmbServers.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbServers.FormattingEnabled = true;
            resources.ApplyResources(cmbServers, "cmbServers");
            cmbServers.Name = "cmbServers";
            cmbServers.SelectionChangeCommitted += new EventHandler(cmbServers_SelectionChange);
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // cboxUnassignedOnly
            // 
            resources.ApplyResources(cboxUnassignedOnly, "cboxUnassignedOnly");
            cboxUnassignedOnly.Name = "cboxUnassignedOnly";
            cboxUnassignedOnly.UseVisualStyleBackColor = true;
            cboxUnassignedOnly.CheckedChanged += new EventHandler(cboxUnassignedOnly_CheckedChanged);
            // 
            // btnResetDefault
            // 
            resources.ApplyResources(btnResetDefault, "btnResetDefault");
            btnResetDefault.Name = "btnResetDefault";
            btnResetDefault.UseVisualStyleBackColor = true;
            btnResetDefault.Click += new EventHandler(btnResetDefault_Click);
            // 
            // NWN2MapClientContentDialog
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            ControlBox = false;
            Controls.Add(btnResetDefault);
            Controls.Add(cboxUnassignedOnly);
            Controls.Add(label1);
            Controls.Add(cmbServers);
            Controls.Add(btnClose);
            Controls.Add(btnRemove1);
            Controls.Add(btnRemoveAll);
            Controls.Add(btnAssignAll);
            Controls.Add(btnAssign1);
            Controls.Add(label3);
            Controls.Add(label2);
            Controls.Add(listAvailable);
            Controls.Add(listAssigned);
            Controls.Add(btnManageServers);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "NWN2MapClientContentDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            Load += new EventHandler(NWN2MapClientContentDialog_Load);
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Internal data members.
        /// </summary>
        private ContentManager m_manager;
        /// <summary>
        /// This holds either every downloadable resource or only those with an invalid server,
        /// depending on cboxUnassignedOnly.
        /// </summary>
        private DownloadableResource[] m_resources;
        private IContainer components;
        private Button btnManageServers;
        private ListBox listAssigned;
        private ListBox listAvailable;
        private Label label2;
        private Label label3;
        private Button btnAssign1;
        private Button btnAssignAll;
        private Button btnRemove1;
        private Button btnClose;
        private Button btnRemoveAll;
        private ComboBox cmbServers;
        private Label label1;
        private CheckBox cboxUnassignedOnly;
        private Button btnResetDefault;
    }
}
