
namespace IxvaBex
{
	/// <summary>
	/// Summary description for NWN2FloraEditorForm.
	/// </summary>
	public class NWN2FloraEditorForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The form has no controls of its own; InitializeComponent only applies the form's
		/// resources.
		/// </summary>
		public NWN2FloraEditorForm()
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
			// The components container is released only on explicit disposal, not during
			// finalization.
			if( disposing )
			{
				if( components != null )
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2FloraEditorForm));
            this.SuspendLayout();
            // 
            // NWN2FloraEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "NWN2FloraEditorForm";
            this.ResumeLayout(false);
        }
		#endregion
	}
}
