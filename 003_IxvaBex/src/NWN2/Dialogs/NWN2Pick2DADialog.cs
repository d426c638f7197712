/*
 * Modal picker listing every 2DA resource the resource manager finds, sorted by the list box. OK
 * is enabled only while an entry is selected. Double-click or Enter on a selected entry also
 * closes with OK. The caller reads the choice from SelectedItem.
 */
using System;
using System.Windows.Forms;

using DaltaVex.IO;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Dialogs
{
	public class NWN2Pick2DADialog : Form
	{
		private System.Windows.Forms.ListBox listBoxTwoDAs;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label1;

		private System.ComponentModel.Container components = null;

		//
		// Public interface
		//
		public IResourceEntry SelectedItem
		{
			// Null when nothing is selected; the list holds only IResourceEntry items.
			get { return listBoxTwoDAs.SelectedItem as IResourceEntry; }
		}

		//
		// Constructor
		//
		public NWN2Pick2DADialog()
		{
			InitializeComponent();

			Populate();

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2Pick2DADialog));
            this.listBoxTwoDAs = new System.Windows.Forms.ListBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // listBoxTwoDAs
            // 
            resources.ApplyResources(this.listBoxTwoDAs, "listBoxTwoDAs");
            this.listBoxTwoDAs.Name = "listBoxTwoDAs";
            this.listBoxTwoDAs.Sorted = true;
            this.listBoxTwoDAs.DoubleClick += new System.EventHandler(this.listBoxTwoDAs_DoubleClick);
            this.listBoxTwoDAs.SelectedIndexChanged += new System.EventHandler(this.listBoxTwoDAs_SelectedIndexChanged);
            this.listBoxTwoDAs.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listBoxTwoDAs_KeyUp);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // NWN2Pick2DADialog
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.listBoxTwoDAs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NWN2Pick2DADialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResumeLayout(false);

        }
		#endregion

		private void listBoxTwoDAs_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (listBoxTwoDAs.SelectedIndex != -1)
			{
				buttonOK.Enabled = true;
			}
			else
			{
				buttonOK.Enabled = false;
			}
		}

		private void listBoxTwoDAs_DoubleClick(object sender, EventArgs e)
		{
			if (listBoxTwoDAs.SelectedIndex != -1)
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		private void Populate()
		{
			// 2DA entries only, from every kind of repository.
			foreach (IResourceEntry cEntry in DaltaVex.IO.ResourceManager.Instance.FindEntriesByType(ObleLorTypes.GetResourceType("2DA"), ResourceSearchRestriction.All))
			{
				// Entries are added as objects, so the list shows each one's ToString text and
				// SelectedItem returns the entry itself.
				listBoxTwoDAs.Items.Add(cEntry);
			}
		}

		private void listBoxTwoDAs_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyData == Keys.Enter && listBoxTwoDAs.SelectedIndex != -1)
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}
	}
}
