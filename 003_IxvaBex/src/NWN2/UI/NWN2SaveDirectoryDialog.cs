/*
 * Asks the user for a directory name under the modules directory and offers the existing
 * subdirectories as choices. Selecting a listed name copies it into the text box, and every change
 * to the text re-checks whether OK may be enabled. Clicking OK, activating a list item or pressing
 * Return all run the same conflict check. The dialog closes with OK only when that check passes,
 * and DirectoryName then returns the entered text.
 */
using System.Windows.Forms;

namespace IxvaBex.NWN2.UI
{
    #region Save Directory Dialog
    public class NWN2SaveDirectoryDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TextBox textBoxDirectoryName;
        private System.Windows.Forms.ListView listViewDirectories;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public string DirectoryName
        {
            get { return this.textBoxDirectoryName.Text; }
            set { this.textBoxDirectoryName.Text = value; }
        }


        /// <summary>
        /// Lists only the last path component of each subdirectory, so a subdirectory at
        /// Modules/Alpha appears as Alpha.
        /// </summary>
        public NWN2SaveDirectoryDialog()
        {
            this.InitializeComponent();
            string[] asDirectories = System.IO.Directory.GetDirectories(IxvaBexMainForm.ModulesDirectory);
            foreach (string sDirectory in asDirectories)
            {
                this.listViewDirectories.Items.Add(System.IO.Path.GetFileName(sDirectory));
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2SaveDirectoryDialog));
			this.textBoxDirectoryName = new System.Windows.Forms.TextBox();
			this.listViewDirectories = new System.Windows.Forms.ListView();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// textBoxDirectoryName
			// 
			resources.ApplyResources(this.textBoxDirectoryName, "textBoxDirectoryName");
			this.textBoxDirectoryName.Name = "textBoxDirectoryName";
			this.textBoxDirectoryName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxDirectoryName_KeyUp);
			this.textBoxDirectoryName.TextChanged += new System.EventHandler(this.textBoxDirectoryName_TextChanged);
			// 
			// listViewDirectories
			// 
			resources.ApplyResources(this.listViewDirectories, "listViewDirectories");
			this.listViewDirectories.Name = "listViewDirectories";
			this.listViewDirectories.UseCompatibleStateImageBehavior = false;
			this.listViewDirectories.View = System.Windows.Forms.View.List;
			this.listViewDirectories.ItemActivate += new System.EventHandler(this.listViewDirectories_ItemActivate);
			this.listViewDirectories.SelectedIndexChanged += new System.EventHandler(this.listViewDirectories_SelectedIndexChanged);
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			// 
			// NWN2SaveDirectoryDialog
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.listViewDirectories);
			this.Controls.Add(this.textBoxDirectoryName);
			this.Name = "NWN2SaveDirectoryDialog";
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// With nothing selected, the text box keeps whatever the user typed.
        /// </summary>
        private void listViewDirectories_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.listViewDirectories.SelectedIndices.Count > 0)
            {
                this.textBoxDirectoryName.Text = this.listViewDirectories.SelectedItems[0].Text;
            }
        }

        /// <summary>
        /// OK is enabled only for a non-empty name with no path, volume or directory separator and
        /// no invalid path character. On Windows, for example, both C:x and a/b disable it.
        /// </summary>
        private void textBoxDirectoryName_TextChanged(object sender, System.EventArgs e)
        {
            this.buttonOK.Enabled = (this.textBoxDirectoryName.Text != string.Empty);
            if (this.textBoxDirectoryName.Text.IndexOf(System.IO.Path.PathSeparator) >= 0)
            {
                this.buttonOK.Enabled = false;
            }
            if (this.textBoxDirectoryName.Text.IndexOf(System.IO.Path.VolumeSeparatorChar) >= 0)
            {
                this.buttonOK.Enabled = false;
            }
            if (this.textBoxDirectoryName.Text.IndexOf(System.IO.Path.DirectorySeparatorChar) >= 0)
            {
                this.buttonOK.Enabled = false;
            }
            if (this.textBoxDirectoryName.Text.IndexOf(System.IO.Path.AltDirectorySeparatorChar) >= 0)
            {
                this.buttonOK.Enabled = false;
            }
            if (textBoxDirectoryName.Text.IndexOfAny(System.IO.Path.GetInvalidPathChars()) >= 0)
            {
                this.buttonOK.Enabled = false;
            }
        }

		/// <summary>
		/// Returns true, meaning the dialog must stay open, only when a directory of that name
		/// already exists and the user answers No to the prompt. A Yes answer, or a name that does
		/// not exist yet, returns false.
		/// </summary>
		private bool CheckForConflicts()
		{
			bool bResult = false;
			string sNewModulePath = System.IO.Path.Combine(IxvaBexMainForm.ModulesDirectory, this.textBoxDirectoryName.Text);
			if (System.IO.Directory.Exists(sNewModulePath))
			{
				if (MessageBox.Show(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2SaveDirectoryDialog_CheckForConflicts_MessageBox"), OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo) == DialogResult.No)
				{
					bResult = true;
				}
			}
			return bResult;
		}

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
			// OK closes the form only after the check: a button's own DialogResult closes a modal
			// form under Mono before its Click handler runs, so the dialog could not stay open.
			if (!this.CheckForConflicts())
			{
                // Setting DialogResult on a modal form closes it with that result.
                this.DialogResult = DialogResult.OK;
			}
        }

        /// <summary>
        /// Activating a listed directory confirms it at once, since the selection handler has
        /// already copied the name into the text box.
        /// </summary>
        private void listViewDirectories_ItemActivate(object sender, System.EventArgs e)
        {
			if (!this.CheckForConflicts())
			{
                this.DialogResult = DialogResult.OK;
			}
        }

        private void textBoxDirectoryName_KeyUp(object sender, KeyEventArgs e)
        {
			// The Enabled check stops Return from accepting a name that the TextChanged rules
			// rejected.
			if (e.KeyCode == Keys.Return && this.buttonOK.Enabled && !this.CheckForConflicts())
			{
                this.DialogResult = DialogResult.OK;
			}
        }
    }
    #endregion
}
