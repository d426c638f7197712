/*
 * A two-page dialog that collects a new area's name, type and size. On the first page, the name
 * box and type combo re-run validation and switch Next on or off. The second page sets height and
 * width through two scroll bars or through a preset list. Type index 1 snaps both sizes to
 * multiples of 4 between 4 and 32. Finish hides the dialog and hands name, size and an interior
 * flag to cWizardCompleteHandler. Load picks the default type, and closing the form disposes it.
 */
using System;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Forms;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Wizards
{
	public class NWN2NewAreaWizard : WizardDialog
	{

		private WizardPage wizardPageAreaNameType;
		
		private WizardPage wizardPageAreaSize;
		
		private Panel panelAreaNameType;
		
		private Label label1;
		
		private TextBox textBoxAreaName;
		
		private Label labelAreaType;
		
		private ComboBox comboBoxAreaType;

		private Panel panelAreaSize;

		private HScrollBar hScrollBarWidth;
		
		private VScrollBar vScrollBarHeight;
		
		private ListBox listBoxAreaSizes;

		private Label labelHeight;

		private Label labelWidth;
		
		private System.ComponentModel.IContainer components;


		/// <summary>
		/// Called by the Finish handler; when it is null, Finish only hides the dialog and runs the
		/// base finish step.
		/// </summary>
		public NWN2NewAreaWizard.AreaWizardCompletionHandler cWizardCompleteHandler;
		
		/// <summary>
		/// Preset sizes matched by position to the five items of listBoxAreaSizes, so both must
		/// keep the same length and order.
		/// </summary>
		private int[] AreaSizes = new int[]{4, 8, 16, 24, 32};

		public NWN2NewAreaWizard( string sDefaultAreaName )
		{
			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			

			WizardControlProperty.ShowFinishButton = Status.No;
			WizardControlProperty.EnableNextButton = Status.No;

			// Fires the list handler, which moves both bars to the 8 by 8 preset before any type
			// is chosen, so nothing is snapped yet.
			listBoxAreaSizes.SelectedIndex = 1;

			// Raises TextChanged, but the type combo has no selection yet, so validation fails and
			// Next stays disabled until Load picks a type.
			textBoxAreaName.Text = sDefaultAreaName;
		}
		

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
		

		
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2NewAreaWizard));
			this.wizardPageAreaNameType = new Crownwood.DotNetMagic.Controls.WizardPage();
			this.panelAreaNameType = new System.Windows.Forms.Panel();
			this.comboBoxAreaType = new System.Windows.Forms.ComboBox();
			this.labelAreaType = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxAreaName = new System.Windows.Forms.TextBox();
			this.wizardPageAreaSize = new Crownwood.DotNetMagic.Controls.WizardPage();
			this.panelAreaSize = new System.Windows.Forms.Panel();
			this.labelWidth = new System.Windows.Forms.Label();
			this.labelHeight = new System.Windows.Forms.Label();
			this.listBoxAreaSizes = new System.Windows.Forms.ListBox();
			this.vScrollBarHeight = new System.Windows.Forms.VScrollBar();
			this.hScrollBarWidth = new System.Windows.Forms.HScrollBar();
			this.wizardPageAreaNameType.SuspendLayout();
			this.panelAreaNameType.SuspendLayout();
			this.wizardPageAreaSize.SuspendLayout();
			this.panelAreaSize.SuspendLayout();
			this.SuspendLayout();
			// 
			// WizardControlField
			// 
			resources.ApplyResources(this.WizardControlField, "WizardControlField");
			// 
			// WizardControlField.HeaderPanel
			// 
			this.WizardControlField.HeaderPanel.BackColor = System.Drawing.SystemColors.Window;
			this.WizardControlField.HeaderPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("WizardControlField.HeaderPanel.Dock")));
			this.WizardControlField.HeaderPanel.Location = ((System.Drawing.Point)(resources.GetObject("WizardControlField.HeaderPanel.Location")));
			this.WizardControlField.HeaderPanel.Name = "_panelTop";
			this.WizardControlField.HeaderPanel.Size = ((System.Drawing.Size)(resources.GetObject("WizardControlField.HeaderPanel.Size")));
			this.WizardControlField.HeaderPanel.TabIndex = ((int)(resources.GetObject("WizardControlField.HeaderPanel.TabIndex")));
			this.WizardControlField.SelectedIndex = 0;
			this.WizardControlField.Style = Crownwood.DotNetMagic.Common.VisualStyle.Office2007;
			// 
			// WizardControlField.TrailerPanel
			// 
			this.WizardControlField.TrailerPanel.BackColor = System.Drawing.SystemColors.Control;
			this.WizardControlField.TrailerPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("WizardControlField.TrailerPanel.Dock")));
			this.WizardControlField.TrailerPanel.Location = ((System.Drawing.Point)(resources.GetObject("WizardControlField.TrailerPanel.Location")));
			this.WizardControlField.TrailerPanel.Name = "_panelBottom";
			this.WizardControlField.TrailerPanel.Size = ((System.Drawing.Size)(resources.GetObject("WizardControlField.TrailerPanel.Size")));
			this.WizardControlField.TrailerPanel.TabIndex = ((int)(resources.GetObject("WizardControlField.TrailerPanel.TabIndex")));
			this.WizardControlField.WizardPages.AddRange(new Crownwood.DotNetMagic.Controls.WizardPage[] {
            this.wizardPageAreaNameType,
            this.wizardPageAreaSize});
			this.WizardControlField.CancelClick += new System.EventHandler(this.WizardControlProperty_CancelClick);
			this.WizardControlField.WizardPageEnter += new Crownwood.DotNetMagic.Controls.WizardControl.WizardPageHandler(this.WizardControlProperty_WizardPageEnter);
			this.WizardControlField.WizardPageLeave += new Crownwood.DotNetMagic.Controls.WizardControl.WizardPageHandler(this.WizardControlProperty_WizardPageLeave);
			this.WizardControlField.FinishClick += new System.EventHandler(this.WizardControlProperty_FinishClick);
			// 
			// wizardPageAreaNameType
			// 
			resources.ApplyResources(this.wizardPageAreaNameType, "wizardPageAreaNameType");
			this.wizardPageAreaNameType.Controls.Add(this.panelAreaNameType);
			this.wizardPageAreaNameType.Name = "wizardPageAreaNameType";
			this.wizardPageAreaNameType.StartFocus = this.textBoxAreaName;
			// 
			// panelAreaNameType
			// 
			this.panelAreaNameType.Controls.Add(this.comboBoxAreaType);
			this.panelAreaNameType.Controls.Add(this.labelAreaType);
			this.panelAreaNameType.Controls.Add(this.label1);
			this.panelAreaNameType.Controls.Add(this.textBoxAreaName);
			resources.ApplyResources(this.panelAreaNameType, "panelAreaNameType");
			// 
			// comboBoxAreaType
			// 
			resources.ApplyResources(this.comboBoxAreaType, "comboBoxAreaType");
			this.comboBoxAreaType.Items.AddRange(new object[] {
            ((object)(resources.GetString("comboBoxAreaType.Items"))),
            ((object)(resources.GetString("comboBoxAreaType.Items1")))});
			this.comboBoxAreaType.SelectedIndexChanged += new System.EventHandler(this.comboBoxAreaType_SelectedIndexChanged);
			// 
			// labelAreaType
			// 
			resources.ApplyResources(this.labelAreaType, "labelAreaType");
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			// 
			// textBoxAreaName
			// 
			resources.ApplyResources(this.textBoxAreaName, "textBoxAreaName");
			this.textBoxAreaName.TextChanged += new System.EventHandler(this.textBoxAreaName_TextChanged);
			// 
			// wizardPageAreaSize
			// 
			resources.ApplyResources(this.wizardPageAreaSize, "wizardPageAreaSize");
			this.wizardPageAreaSize.Controls.Add(this.panelAreaSize);
			this.wizardPageAreaSize.Name = "wizardPageAreaSize";
			// 
			// panelAreaSize
			// 
			this.panelAreaSize.Controls.Add(this.labelWidth);
			this.panelAreaSize.Controls.Add(this.labelHeight);
			this.panelAreaSize.Controls.Add(this.listBoxAreaSizes);
			this.panelAreaSize.Controls.Add(this.vScrollBarHeight);
			this.panelAreaSize.Controls.Add(this.hScrollBarWidth);
			resources.ApplyResources(this.panelAreaSize, "panelAreaSize");
			// 
			// labelWidth
			// 
			resources.ApplyResources(this.labelWidth, "labelWidth");
			// 
			// labelHeight
			// 
			resources.ApplyResources(this.labelHeight, "labelHeight");
			// 
			// listBoxAreaSizes
			// 
			resources.ApplyResources(this.listBoxAreaSizes, "listBoxAreaSizes");
			this.listBoxAreaSizes.Items.AddRange(new object[] {
            ((object)(resources.GetString("listBoxAreaSizes.Items"))),
            ((object)(resources.GetString("listBoxAreaSizes.Items1"))),
            ((object)(resources.GetString("listBoxAreaSizes.Items2"))),
            ((object)(resources.GetString("listBoxAreaSizes.Items3"))),
            ((object)(resources.GetString("listBoxAreaSizes.Items4")))});
			this.listBoxAreaSizes.SelectedIndexChanged += new System.EventHandler(this.listBoxAreaSizes_SelectedIndexChanged);
			// 
			// vScrollBarHeight
			// 
			resources.ApplyResources(this.vScrollBarHeight, "vScrollBarHeight");
			this.vScrollBarHeight.ValueChanged += new System.EventHandler(this.vScrollBarHeight_ValueChanged);
			// 
			// hScrollBarWidth
			// 
			resources.ApplyResources(this.hScrollBarWidth, "hScrollBarWidth");
			this.hScrollBarWidth.ValueChanged += new System.EventHandler(this.hScrollBarWidth_ValueChanged);
			// 
			// NWN2NewAreaWizard
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "NWN2NewAreaWizard";
			this.Style = Crownwood.DotNetMagic.Common.VisualStyle.Office2007;
			this.Load += new System.EventHandler(this.NWN2NewAreaWizard_Load);
			this.wizardPageAreaNameType.ResumeLayout(false);
			this.panelAreaNameType.ResumeLayout(false);
			this.panelAreaNameType.PerformLayout();
			this.wizardPageAreaSize.ResumeLayout(false);
			this.panelAreaSize.ResumeLayout(false);
			this.ResumeLayout(false);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.NWN2NewAreaWizard_FormClosed);

		}
		#endregion
		private void WizardControlProperty_CancelClick( object sender, EventArgs e )
		{
			
		}

		private void WizardControlProperty_WizardPageEnter( WizardPage wp, WizardControl wc )
		{
			if ( wp.Name == "wizardPageAreaNameType" )
			{
				// first page
				wc.ShowFinishButton = Status.No;
				wc.ShowNextButton = Status.Yes;
				// Checked again on return from the size page, so Next matches the current name and
				// type.
				wc.EnableNextButton = ValidateAreaNameTypePanel() ? Status.Yes : Status.No;
			}
			else if ( wp.Name == "wizardPageAreaSize" )
			{
				wc.Title = "";
				wc.ShowFinishButton = Status.Yes;
				wc.ShowNextButton = Status.No;
			}
			
		}

		private void WizardControlProperty_WizardPageLeave( WizardPage wp, WizardControl wc )
		{
			if ( wp.Name == "wizardPageAreaNameType" )
			{
				// first page
				this.textBoxAreaName.Text = (CommonUtils.StripIllegalPathChars(this.textBoxAreaName.Text));
			}
			
		}

		private void textBoxAreaName_TextChanged( object sender, EventArgs e )
		{
			if ( ValidateAreaNameTypePanel() )
			{
				this.WizardControlProperty.EnableNextButton = Status.Yes;
			}
			else
			{
				this.WizardControlProperty.EnableNextButton = Status.No;
			}
		}

		private void comboBoxAreaType_SelectedIndexChanged( object sender, EventArgs e )
		{
			if ( ValidateAreaNameTypePanel() )
			{
				this.WizardControlProperty.EnableNextButton = Status.Yes;
			}
			else
			{
				this.WizardControlProperty.EnableNextButton = Status.No;
			}


			// Calling both bar handlers directly rounds the current values at once, for example a
			// width of 10 becomes 12.
			if ( comboBoxAreaType.SelectedIndex == 1 )
			{
				// Mono pulls a bar's value down to Maximum - LargeChange + 1 when its changes are
				// set, which the width's rounding up to 32 would undo without end: the exterior
				// width bar reaches 32 with a step of 4.
				hScrollBarWidth.Maximum = 35;
				vScrollBarHeight.SmallChange = 4;
				hScrollBarWidth.SmallChange = 4;
				vScrollBarHeight.LargeChange = 4;
				hScrollBarWidth.LargeChange = 4;
				vScrollBarHeight_ValueChanged( vScrollBarHeight, EventArgs.Empty );
				hScrollBarWidth_ValueChanged( hScrollBarWidth, EventArgs.Empty );
			}
			else
			{
				vScrollBarHeight.SmallChange = 1;
				hScrollBarWidth.SmallChange = 1;
				vScrollBarHeight.LargeChange = 1;
				hScrollBarWidth.LargeChange = 1;
				hScrollBarWidth.Maximum = 32;
			}
		}

		private void vScrollBarHeight_ValueChanged( object sender, EventArgs e )
		{
			// The height bar is inverted: height is 33 minus the bar value, so a bar value of 1
			// means height 32.
			int Value = 33 - vScrollBarHeight.Value;
			
			if ( comboBoxAreaType.SelectedIndex == 1 )
			{
				if ( Value % 4 != 0 )
				{
					// Rounds up to the next multiple of 4; for example, height 13 gives (13+3)/4 =
					// 4, times 4 = 16, so the bar is set to 17, and that assignment re-enters this
					// handler with an aligned value.
					int Temp = (int)((Value + 3) / 4.0f) * 4;
					Temp = Math.Max( Math.Min( 32, Temp ), 4 );
					vScrollBarHeight.Value = 33 - Temp;

				}
				
			}


			// Read back from the bar rather than Value, since the snap may have moved it.
			labelHeight.Text = (33 - vScrollBarHeight.Value).ToString();
		}

		private void hScrollBarWidth_ValueChanged( object sender, EventArgs e )
		{
			if ( comboBoxAreaType.SelectedIndex == 1 )
			{
				if ( hScrollBarWidth.Value % 4 != 0 )
				{
					int Temp = (int)((hScrollBarWidth.Value + 3) / 4.0f) * 4;
					Temp = Math.Max( Math.Min( 32, Temp ), 4 );
					hScrollBarWidth.Value = Temp;

				}

			}
			labelWidth.Text = (hScrollBarWidth.Value).ToString();
		}

		/// <summary>
		/// Moves the scroll bars to the selected preset size.
		/// </summary>
		private void listBoxAreaSizes_SelectedIndexChanged( object sender, EventArgs e )
		{
			// Each assignment fires that bar's ValueChanged handler, which updates its label and
			// snaps the value if needed.
			vScrollBarHeight.Value = 33 - AreaSizes[listBoxAreaSizes.SelectedIndex];
			hScrollBarWidth.Value = AreaSizes[listBoxAreaSizes.SelectedIndex];
		}

		/// <summary>
		/// Performs validation on the first panel.
		/// </summary>
		/// <returns></returns>
		private bool ValidateAreaNameTypePanel()
		{
			// Names of 1 to 31 characters pass, and only while type 0 or 1 is selected.
			if ( textBoxAreaName.Text.Length > 0
				&& textBoxAreaName.Text.Length < 32 )
			{
				if ( comboBoxAreaType.SelectedIndex == 0
					|| comboBoxAreaType.SelectedIndex == 1 )
				{
					return true;
				}
			}

			return false;

		}

		/// <summary>
		/// Performs validation on the second panel.
		/// </summary>
		/// <returns></returns>
		private bool ValidateAreaSizePanel()
		{
			return true;
		}
		

		private void WizardControlProperty_FinishClick( object sender, EventArgs e )
		{
			this.Visible = false;

			if ( cWizardCompleteHandler != null )
			{

				// Height is rebuilt with the same inversion as its label; bInterior is true only
				// for type index 0.
				cWizardCompleteHandler( 
					this.textBoxAreaName.Text, 
					new System.Drawing.Size(hScrollBarWidth.Value, 33 - vScrollBarHeight.Value), 
					comboBoxAreaType.SelectedIndex == 0 );
			}

			base.OnFinishClick( sender, e );
		}

		/// <summary>
		/// Set the default index   of Area type combobox
		/// causes a change to the next button settings.
		/// Done here so the change does not happen until the dialog is rendered fully.
		/// </summary>
		private void NWN2NewAreaWizard_Load( object sender, EventArgs e )
		{
			// Fires the type combo handler, which sets the bar steps and enables Next if the name
			// is valid.
			comboBoxAreaType.SelectedIndex = 1;
		}

		private void NWN2NewAreaWizard_FormClosed( object sender, FormClosedEventArgs e )
		{
			base.Dispose();
		}
		#region Nested type: AreaWizardCompletionHandler

		public delegate void AreaWizardCompletionHandler( string sName, System.Drawing.Size cSize, bool bInterior );

		#endregion
	}
}
