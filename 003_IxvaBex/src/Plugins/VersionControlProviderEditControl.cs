/*
 * Shows the version control plugins as a single-select list and tracks which one is chosen. On
 * Load, outside design mode, the list is filled from the plugin host's plugins that implement
 * INWN2VersionControlPlugin, with each plugin stored in its item's Tag. The item matching
 * SelectedProvider is then highlighted. Later selection changes write back to SelectedProvider.
 * Activating an item raises ProviderSelected.
 */
using System;
using System.Windows.Forms;

using DaltaVex.Utils;

namespace IxvaBex.Plugins
{
    public class VersionControlProviderEditControl
        : UserControl
    {
        public INWN2VersionControlPlugin SelectedProvider
        {
            get { return m_cSelectedProvider; }
            set
            {
                m_cSelectedProvider = value;

                // Before Load the list is still empty, so the value is only stored here. Load
                // selects the matching item after filling the list.
                if (m_bLoaded == true)
                    UpdateSelectedProvider();
            }
        }

        private System.ComponentModel.Container components = null;
        public EventHandler ProviderSelected;
        private System.Windows.Forms.ListView listViewProviders;
        /// <summary>
        /// Set at the end of Load, even in design mode. From then on, setting SelectedProvider
        /// updates the list straight away.
        /// </summary>
        private bool m_bLoaded;
        private INWN2VersionControlPlugin m_cSelectedProvider;

        public VersionControlProviderEditControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VersionControlProviderEditControl));
            this.listViewProviders = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // listViewProviders
            // 
            resources.ApplyResources(this.listViewProviders, "listViewProviders");
            this.listViewProviders.MultiSelect = false;
            this.listViewProviders.Name = "listViewProviders";
            this.listViewProviders.UseCompatibleStateImageBehavior = false;
            this.listViewProviders.View = System.Windows.Forms.View.List;
            this.listViewProviders.ItemActivate += new System.EventHandler(this.listViewProviders_ItemActivate);
            this.listViewProviders.SelectedIndexChanged += new System.EventHandler(this.listViewProviders_SelectedIndexChanged);
            // 
            // VersionControlProviderEditControl
            // 
            this.Controls.Add(this.listViewProviders);
            this.Name = "VersionControlProviderEditControl";
            this.Load += new System.EventHandler(this.VersionControlProviderEditControl_Load);
            this.ResumeLayout(false);

        }
        #endregion
        private void VersionControlProviderEditControl_Load(object sender, System.EventArgs e)
        {
            if (CommonUtils.DesignMode == false)
            {
                PopulateProviderList();
                UpdateSelectedProvider();
            }

            m_bLoaded = true;
        }

        private void listViewProviders_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (listViewProviders.SelectedItems.Count == 0)
            {
                // Clearing the selection also clears the provider, so a host reading
                // SelectedProvider afterwards gets null.
                m_cSelectedProvider = null;
                return;
            }

            // The Tag holds the plugin object that PopulateProviderList stored, not a copy or a
            // name.
            m_cSelectedProvider = listViewProviders.SelectedItems[0].Tag as INWN2VersionControlPlugin;
        }

        private void listViewProviders_ItemActivate(object sender, System.EventArgs e)
        {
            if (ProviderSelected != null)
                ProviderSelected(this, System.EventArgs.Empty);
        }

        private void PopulateProviderList()
        {
            listViewProviders.Items.Clear();

            foreach (INWN2Plugin cPlugin in IxvaBexMainForm.PluginHost.Plugins)
            {
                INWN2VersionControlPlugin cVersionPlugin = (cPlugin as INWN2VersionControlPlugin);

                if (cVersionPlugin != null)
                {
                    ListViewItem cListItem = new ListViewItem();
                    cListItem.Text = cVersionPlugin.DisplayName;
                    cListItem.Tag = cVersionPlugin;

                    listViewProviders.Items.Add(cListItem);
                }
            }
        }

        private void UpdateSelectedProvider()
        {
            foreach (ListViewItem cListItem in listViewProviders.Items)
            {
                // This compares references. A null SelectedProvider matches no item, because every
                // Tag is a non-null plugin.
                if (cListItem.Tag == this.SelectedProvider)
                {
                    cListItem.Selected = true;
                }
            }
        }
    }
}
