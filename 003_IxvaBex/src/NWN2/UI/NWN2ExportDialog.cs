
/*
 * A modal dialog that hosts a resource set builder, filtered to conversations, between OK and
 * Cancel buttons. The buttons close it through their DialogResult values, and the caller reads the
 * chosen set from Exportables.
 */
using IxvaBex.NWN2.Data;

namespace IxvaBex.NWN2.UI
{
	public class NWN2ExportDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private ResourceSetBuilderControl resourceSetBuilderControl1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Returns the builder control's own collection, so it reflects the current selection
		/// whenever it is read, including after the dialog closes.
		/// </summary>
		public NWN2ExportableCollection Exportables
		{
			get
			{
				return this.resourceSetBuilderControl1.Exportables;
			}
		}
		public NWN2ExportDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2ExportDialog));
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.resourceSetBuilderControl1 = new IxvaBex.NWN2.UI.ResourceSetBuilderControl();
			this.SuspendLayout();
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
			// resourceSetBuilderControl1
			// 
			this.resourceSetBuilderControl1.FilterType = IxvaBex.NWN2.UI.NWN2ExportFilterType.Conversations;
			resources.ApplyResources(this.resourceSetBuilderControl1, "resourceSetBuilderControl1");
			this.resourceSetBuilderControl1.Name = "resourceSetBuilderControl1";
			// 
			// NWN2ExportDialog
			// 
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.resourceSetBuilderControl1);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Name = "NWN2ExportDialog";
			this.Load += new System.EventHandler(this.NWN2ExportDialog_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void NWN2ExportDialog_Load(object sender, System.EventArgs e)
		{
		}
	}
}
