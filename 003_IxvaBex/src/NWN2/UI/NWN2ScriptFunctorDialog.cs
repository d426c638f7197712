/*
 * Modal form that hosts NWN2ScriptFunctorControl beside a read-only script previewer.
 * ScriptFunctor passes straight through to the embedded control. Each FunctorChanged from that
 * control reloads the previewer with the functor's current script, so the preview follows the
 * user's script picks.
 */
using System;
using System.ComponentModel;
using IxvaBex.NWN2.Data;

namespace IxvaBex.NWN2.UI
{
	public class NWN2ScriptFunctorDialog : System.Windows.Forms.Form
	{
		
		private NWN2ScriptFunctorControl scriptFunctorControl;
		private NWN2ScriptPreviewer previewWindow;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#region Constructors and Destructors
		public NWN2ScriptFunctorDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Lets the control scroll its contents when its panel area is smaller than its layout.
			scriptFunctorControl.AutoScroll = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2ScriptFunctorDialog));
			this.panel1 = new System.Windows.Forms.Panel();
			this.previewWindow = new IxvaBex.NWN2.UI.NWN2ScriptPreviewer();
			this.scriptFunctorControl = new IxvaBex.NWN2.UI.NWN2ScriptFunctorControl();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this.previewWindow);
			this.panel1.Controls.Add(this.scriptFunctorControl);
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Name = "panel1";
			// 
			// previewWindow
			// 
			resources.ApplyResources(this.previewWindow, "previewWindow");
			this.previewWindow.Name = "previewWindow";
			// 
			// scriptFunctorControl
			// 
			resources.ApplyResources(this.scriptFunctorControl, "scriptFunctorControl");
			this.scriptFunctorControl.MinimumSize = new System.Drawing.Size(200, 23);
			this.scriptFunctorControl.Name = "scriptFunctorControl";
			this.scriptFunctorControl.FunctorChanged += new EventHandler(scriptFunctorControl_FunctorChanged);
			// 
			// panel2
			// 
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// NWN2ScriptFunctorDialog
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panel1);
			this.Name = "NWN2ScriptFunctorDialog";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public NWN2ScriptFunctor ScriptFunctor
		{
			get
			{
				return scriptFunctorControl.Functor;
			}
			set
			{
				scriptFunctorControl.Functor = value;
			}
		}

		private void scriptFunctorControl_FunctorChanged( object sender, System.EventArgs e )
		{
			// PreviewTarget rereads the file only when the script object differs from the one it
			// last showed, so parameter edits don't reload the text.
			previewWindow.PreviewTarget = this.scriptFunctorControl.Functor.Script;
		}
	}
}
