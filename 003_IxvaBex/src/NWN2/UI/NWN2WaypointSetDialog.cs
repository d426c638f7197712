/*
 * A modal dialog that asks for a waypoint set name and shows a preview of numbered names. The name
 * is kept in a field, and once the form has loaded, the property setter, the text box and the
 * preview label are all kept in step with it. Enter and Escape close the dialog as OK and Cancel,
 * and validation keeps the form open on OK while the name is empty.
 */
using System;
using System.Windows.Forms;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.UI
{
	public class NWN2WaypointSetDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.TextBox textBoxSet;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelExample;
		private System.ComponentModel.Container components = null;

		#region Properties
		public string SetName 
		{
			get 
			{
				return m_sSetName;
			}
			
			set 
			{
                m_sSetName = value;
                if ( m_bLoaded )
                {
                    this.UpdateSetName();
                    this.UpdateExamples();
                }
			}
		}
		/// <summary>
		/// Default set name, shown in the text box when the form loads unless the caller sets
		/// another name first.
		/// </summary>
		private string m_sSetName = "WP_";


		#endregion
		#region Form Behaviour and Member Variables
		/// <summary>
		/// Set on Load, and before that the text box is neither written nor read, so its designer
		/// text can't overwrite the name.
		/// </summary>
		private bool m_bLoaded = false;

		public NWN2WaypointSetDialog()
		{
			// Required constructor
			InitializeComponent();
		}

		#region Clean up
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
		#endregion
		#endregion
		#region Designer-generated form stuff
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2WaypointSetDialog));
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.textBoxSet = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.labelExample = new System.Windows.Forms.Label();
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
			// textBoxSet
			// 
			resources.ApplyResources(this.textBoxSet, "textBoxSet");
			this.textBoxSet.Name = "textBoxSet";
			this.textBoxSet.TextChanged += new System.EventHandler(this.textBoxSet_TextChanged);
			this.textBoxSet.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxSet_KeyDown);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// labelExample
			// 
			resources.ApplyResources(this.labelExample, "labelExample");
			this.labelExample.Name = "labelExample";
			// 
			// NWN2WaypointSetDialog
			// 
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.labelExample);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBoxSet);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Name = "NWN2WaypointSetDialog";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Validating += new System.ComponentModel.CancelEventHandler(this.NWN2WaypointSetDialog_Validating);
			this.Load += new System.EventHandler(this.NWN2WaypointSetDialog_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Event Handlers
		private void NWN2WaypointSetDialog_Load(object sender, System.EventArgs e)
		{
			m_bLoaded = true;
			if( CommonUtils.DesignMode ) return;
            // Setting the text box raises TextChanged, which stores the same name and refreshes
            // the preview again.
            UpdateSetName();
			UpdateExamples();
		}

		private void NWN2WaypointSetDialog_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Rejects only an empty name under OK. Cancel always closes.
			if( ( SetName == String.Empty ) && ( DialogResult == DialogResult.OK ) )
			{
				MessageBox.Show( OEILocalization.RMManager.GetString( this.GetType(), "ES_NWN2WaypointSetDialog_NWN2WaypointSetDialog_Validating_MessageBox" ),
                    OEILocalization.RMManager.GetString( this.GetType(), "ES_Generic_MessageBox_Caption" ), MessageBoxButtons.OK, MessageBoxIcon.Hand );
				e.Cancel = true;
			}
		}

		private void textBoxSet_TextChanged(object sender, System.EventArgs e)
		{
            if( m_bLoaded )
            {
                m_sSetName = this.textBoxSet.Text;
                this.UpdateExamples();
            }
		}


		#endregion

		#region Page Management
		private void UpdateSetName()
		{
            this.textBoxSet.Text = m_sSetName;
		}

		private void UpdateExamples()
		{
			// Appends numbered suffixes to the name. For the default "WP_" the label reads
			// "WP__01, WP__02, ...".
			this.labelExample.Text = this.SetName + "_01, " + this.SetName + "_02, ...";
		}


		#endregion

        private void textBoxSet_KeyDown( object sender, KeyEventArgs e )
        {
            if( e.KeyData == Keys.Return )
            {
                // Setting DialogResult on a modal form closes it with that result.
                this.DialogResult = DialogResult.OK;
            }
            else if( e.KeyData == Keys.Escape )
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }
	}
}
