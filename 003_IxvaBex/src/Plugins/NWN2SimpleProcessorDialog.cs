
/*
 * Dialog that shows a processor plugin's Preferences object in a PropertyGrid. Its OK and Cancel
 * buttons set the form's DialogResult. The Plugin setter and the Load handler both bind the grid,
 * but the setter does so only after Load has run.
 */
namespace IxvaBex.Plugins
{
	public class NWN2SimpleProcessorDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PropertyGrid propertyGrid1;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private IxvaBex.Plugins.INWN2ProcessorPlugin m_cPlugin;
		/// <summary>
		/// Set by Load; until then the Plugin setter only stores the value.
		/// </summary>
		private bool m_bLoaded = false;

		public IxvaBex.Plugins.INWN2ProcessorPlugin Plugin
		{
			get
			{
				return m_cPlugin;
			}
			set
			{
				m_cPlugin = value;

				// A null plugin clears the grid.
				if( m_bLoaded )
					propertyGrid1.SelectedObject = (Plugin != null) ? Plugin.Preferences : null;
			}
		}

		public NWN2SimpleProcessorDialog()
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2SimpleProcessorDialog));
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// propertyGrid1
			// 
			resources.ApplyResources(this.propertyGrid1, "propertyGrid1");
			this.propertyGrid1.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid1.Name = "propertyGrid1";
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
			// NWN2SimpleProcessorDialog
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.propertyGrid1);
			this.Name = "NWN2SimpleProcessorDialog";
			this.Load += new System.EventHandler(this.NWN2SimpleProcessorDialog_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void NWN2SimpleProcessorDialog_Load(object sender, System.EventArgs e)
		{
			m_bLoaded = true;
			// Binds a plugin that was assigned before the form loaded.
			propertyGrid1.SelectedObject = (Plugin != null) ? Plugin.Preferences : null;
		}
	}
}
