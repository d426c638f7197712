/*
 * Custom message box: the caller sets MessageText, MessageBoxCaption, Buttons and DefaultButton,
 * then shows the form. On Load the text and caption go to the controls, and SetupButtons shows the
 * buttons the style needs, labels them with localized strings, tags each with its result and
 * centres the row. A button click stores that button's tag in Result and closes the form. Text and
 * caption set after loading update at once, while a Buttons change after loading is not applied.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace DaltaVex.UI
{
	public class TORMERENMessageBox : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelMessageText;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.Button button4;
		private System.Windows.Forms.Button button5;
		private System.Windows.Forms.CheckBox checkBox1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// False until Load runs; before then the text and caption setters only store their values.
		/// </summary>
		private bool m_bLoaded; // actaully loaded into window
		private string m_sMessageText = string.Empty;
		private string m_sCaption = string.Empty;
		private TORMERENMessageBoxButtons m_eButtonStyle;
		/// <summary>
		/// Keeps the enum's default value unless a button is pressed.
		/// </summary>
		private OEIMessageBoxResult m_eResult;
		private int m_iDefaultButton;

		#region Public Properties
		[Browsable( false )]
		public string MessageText
		{
			set {
				m_sMessageText = value;
				if( m_bLoaded ) {
					RefreshMessageText();
				}
			}
			get {
				return m_sMessageText;
			}
		}
		[Browsable( false )]
		public string MessageBoxCaption
		{
			set {
				m_sCaption = value;
				if( m_bLoaded ) {
					RefreshMessageCaption();
				}
			}
			get {
				return m_sCaption;
			}
		}
		[Browsable( false )]
		public TORMERENMessageBoxButtons Buttons
		{
			set {
				m_eButtonStyle = value;
			}
			get {
				return m_eButtonStyle;
			}
		}
		[Browsable( false )]
		public OEIMessageBoxResult Result
		{
			get {
				return m_eResult;
			}
		}
		[Browsable( false )]
		public int DefaultButton
		{
			set {
				// Clamped to 0 through 4, one index per button: 7 becomes 4 and -1 becomes 0.
				m_iDefaultButton = Math.Min( Math.Max( value, 0 ), 4 );
			}
			get {
				return m_iDefaultButton;
			}
		}
		[Browsable( false )]
		public CheckBox CheckBox1 {
			get {
				return checkBox1;
			}
		}
		#endregion

		public TORMERENMessageBox()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing ) {
				if (components != null) {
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( TORMERENMessageBox ) );
			this.labelMessageText = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.button4 = new System.Windows.Forms.Button();
			this.button5 = new System.Windows.Forms.Button();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// labelMessageText
			// 
			resources.ApplyResources( this.labelMessageText, "labelMessageText" );
			this.labelMessageText.Name = "labelMessageText";
			// 
			// button1
			// 
			resources.ApplyResources( this.button1, "button1" );
			this.button1.Name = "button1";
			this.button1.Click += new System.EventHandler( this.HandleButtonPress );
			// 
			// button2
			// 
			resources.ApplyResources( this.button2, "button2" );
			this.button2.Name = "button2";
			this.button2.Click += new System.EventHandler( this.HandleButtonPress );
			// 
			// button3
			// 
			resources.ApplyResources( this.button3, "button3" );
			this.button3.Name = "button3";
			this.button3.Click += new System.EventHandler( this.HandleButtonPress );
			// 
			// button4
			// 
			resources.ApplyResources( this.button4, "button4" );
			this.button4.Name = "button4";
			this.button4.Click += new System.EventHandler( this.HandleButtonPress );
			// 
			// button5
			// 
			resources.ApplyResources( this.button5, "button5" );
			this.button5.Name = "button5";
			this.button5.Click += new System.EventHandler( this.HandleButtonPress );
			// 
			// checkBox1
			// 
			resources.ApplyResources( this.checkBox1, "checkBox1" );
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.UseVisualStyleBackColor = true;
			// 
			// TORMERENMessageBox
			// 
			resources.ApplyResources( this, "$this" );
			this.ControlBox = false;
			this.Controls.Add( this.checkBox1 );
			this.Controls.Add( this.button5 );
			this.Controls.Add( this.button4 );
			this.Controls.Add( this.button3 );
			this.Controls.Add( this.button2 );
			this.Controls.Add( this.button1 );
			this.Controls.Add( this.labelMessageText );
			this.Name = "TORMERENMessageBox";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler( this.TORMERENMessageBox_Load );
			this.ResumeLayout( false );
			this.PerformLayout();

		}
		#endregion

		private void RefreshMessageText() {
			labelMessageText.Text = m_sMessageText;
		}
		private void RefreshMessageCaption() {
			Text = m_sCaption;
		}
		/// <summary>
		/// Visible buttons are filled from button1 upward, so they always form a run starting at
		/// button1; each one's Tag carries the result HandleButtonPress reports.
		/// </summary>
		private void SetupButtons() {
			// first hide all
			button1.Visible = false;
			button2.Visible = false;
			button3.Visible = false;
			button4.Visible = false;
			button5.Visible = false;

			// Any style value not listed below throws, so Buttons must hold one of these before
			// Load.
			switch( m_eButtonStyle ) {
				case TORMERENMessageBoxButtons.OK:
					button1.Visible = true;
					button1.Tag = OEIMessageBoxResult.OK;
					button1.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_Generic_MessageBox_OK" );
					break;
				case TORMERENMessageBoxButtons.OKCancel:
					button1.Visible = true;
					button1.Tag = OEIMessageBoxResult.OK;
					button1.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_Generic_MessageBox_OK" );
					button2.Visible = true;
					button2.Tag = OEIMessageBoxResult.Cancel;
					button2.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_Generic_MessageBox_Cancel" );
					break;
				case TORMERENMessageBoxButtons.YesNo:
					button1.Visible = true;
					button1.Tag = OEIMessageBoxResult.Yes;
					button1.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_Generic_Yes" );
					button2.Visible = true;
					button2.Tag = OEIMessageBoxResult.No;
					button2.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_Generic_No" );
					break;
				case TORMERENMessageBoxButtons.YesNoCancel:
					button1.Visible = true;
					button1.Tag = OEIMessageBoxResult.Yes;
					button1.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_Generic_Yes" );
					button2.Visible = true;
					button2.Tag = OEIMessageBoxResult.No;
					button2.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_Generic_No" );
					button3.Visible = true;
					button3.Tag = OEIMessageBoxResult.Cancel;
					button3.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_Generic_MessageBox_Cancel" );
					break;
				case TORMERENMessageBoxButtons.YesAllNoAll:
					button1.Visible = true;
					button1.Tag = OEIMessageBoxResult.Yes;
					button1.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_Generic_Yes" );
					button2.Visible = true;
					button2.Tag = OEIMessageBoxResult.YesToAll;
					button2.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_Generic_YesToAll" );
					button3.Visible = true;
					button3.Tag = OEIMessageBoxResult.No;
					button3.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_Generic_No" );
					button4.Visible = true;
					button4.Tag = OEIMessageBoxResult.NoToAll;
					button4.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_Generic_NoToAll" );
					break;
				case TORMERENMessageBoxButtons.YesAllNoAllCancel:
					button1.Visible = true;
					button1.Tag = OEIMessageBoxResult.Yes;
					button1.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_Generic_Yes" );
					button2.Visible = true;
					button2.Tag = OEIMessageBoxResult.YesToAll;
					button2.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_Generic_YesToAll" );
					button3.Visible = true;
					button3.Tag = OEIMessageBoxResult.No;
					button3.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_Generic_No" );
					button4.Visible = true;
					button4.Tag = OEIMessageBoxResult.NoToAll;
					button4.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_Generic_NoToAll" );
					button5.Visible = true;
					button5.Tag = OEIMessageBoxResult.Cancel;
					button5.Text = OEILocalization.RMManager.GetString( this.GetType(), "ES_Generic_MessageBox_Cancel" );
					break;
				default:
					throw new Exception( "Unknown button style in TORMERENMessageBox.SetupButtons()" );
			}

			// now compute placement
			ArrayList buttons = new ArrayList();
			if( button1.Visible ) {
				buttons.Add( button1 );
			}
			if( button2.Visible ) {
				buttons.Add( button2 );
			}
			if( button3.Visible ) {
				buttons.Add( button3 );
			}
			if( button4.Visible ) {
				buttons.Add( button4 );
			}
			if( button5.Visible ) {
				buttons.Add( button5 );
			}

			// Row width is the sum of the button widths plus 8 pixels between neighbours: three
			// 75-pixel buttons give 225 + 16 = 241.
			int iTotalWidth = 0;

			for( int i = 0; i < buttons.Count; i++ ) {
				iTotalWidth += ( (Button)buttons[i] ).Width;
				if( i < ( buttons.Count - 1 ) ) {
					iTotalWidth += 8;
				}
			}

			// Centres the row: in a form 400 pixels wide the first button starts at (400 - 241) /
			// 2 = 79, the next at 162 and the last at 245.
			int iLeft = ( this.Width - iTotalWidth ) / 2;

			// place the buttons in a sensible location
			for( int i = 0; i < buttons.Count; i++ ) {
				Button cButton = (Button)buttons[i];
				cButton.Left = iLeft;
				iLeft += cButton.Width + 8;
			}

			// The default index counts button positions, so an index past the last visible button
			// selects nothing: with OK alone, DefaultButton 1 selects no button.
			switch( m_iDefaultButton ) {
				case 0:
					if( button1.Visible ) {
						button1.Select();
					}
					break;
				case 1:
					if( button2.Visible ) {
						button2.Select();
					}
					break;
				case 2:
					if( button3.Visible ) {
						button3.Select();
					}
					break;
				case 3:
					if( button4.Visible ) {
						button4.Select();
					}
					break;
				case 4:
					if( button5.Visible ) {
						button5.Select();
					}
					break;
			}
		}
		#region Event Handlers
		private void TORMERENMessageBox_Load(object sender, System.EventArgs e)
		{
			// Set before the refresh so that later property changes update the controls directly.
			m_bLoaded = true;
			// In the designer the text, caption and button setup are all skipped.
			if( !DesignMode ) {
				RefreshMessageText();
				RefreshMessageCaption();
				SetupButtons();
			}
		}

		private void HandleButtonPress(object sender, System.EventArgs e)
		{
			Control cControl = sender as Control;
			// The result is the tag SetupButtons gave this button, so the cast depends on every
			// visible button having been set up.
			m_eResult = (OEIMessageBoxResult)cControl.Tag;
			Close();
		}
		#endregion
	} 
}
