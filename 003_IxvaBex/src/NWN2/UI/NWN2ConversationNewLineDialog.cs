/*
 * A modal prompt for one localized text line, read and written through LocalizedText, which goes
 * straight to the embedded edit control. The edit control passes Enter and Escape through, so
 * those keys close the dialog with OK or Cancel, just as the two buttons do through their
 * DialogResult values.
 */
using System.Windows.Forms;

namespace IxvaBex.NWN2.UI
{
	public class NWN2ConversationNewLineDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private DaltaVex.Utils.OEIExoLocStringEditControl oeiExoLocStringEditControl1;
		public System.Windows.Forms.Label labelPrompt;
		
		private System.ComponentModel.Container components = null;

		public DaltaVex.Utils.OEIExoLocString LocalizedText
		{
			get { return oeiExoLocStringEditControl1.LocalizedText; }
			set { oeiExoLocStringEditControl1.LocalizedText = value; }
		}

		public NWN2ConversationNewLineDialog()
		{
			InitializeComponent();
		}
		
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
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2ConversationNewLineDialog));
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.oeiExoLocStringEditControl1 = new DaltaVex.Utils.OEIExoLocStringEditControl();
			this.labelPrompt = new System.Windows.Forms.Label();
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
			// oeiExoLocStringEditControl1
			// 
			resources.ApplyResources(this.oeiExoLocStringEditControl1, "oeiExoLocStringEditControl1");
			this.oeiExoLocStringEditControl1.LocalizedText = null;
			this.oeiExoLocStringEditControl1.Multiline = true;
			this.oeiExoLocStringEditControl1.Name = "oeiExoLocStringEditControl1";
			this.oeiExoLocStringEditControl1.PassThroughEnterAndEscape = true;
			this.oeiExoLocStringEditControl1.EscapePressed += new System.EventHandler(this.oeiExoLocStringEditControl1_EscapePressed);
			this.oeiExoLocStringEditControl1.EnterPressed += new System.EventHandler(this.oeiExoLocStringEditControl1_EnterPressed);
			// 
			// labelPrompt
			// 
			resources.ApplyResources(this.labelPrompt, "labelPrompt");
			this.labelPrompt.Name = "labelPrompt";
			// 
			// NWN2ConversationNewLineDialog
			// 
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.labelPrompt);
			this.Controls.Add(this.oeiExoLocStringEditControl1);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Name = "NWN2ConversationNewLineDialog";
			this.ResumeLayout(false);

		}
		#endregion
		
		/// <summary>
		/// Setting DialogResult on a form shown modally closes it, so Enter accepts the text
		/// without clicking OK.
		/// </summary>
		private void oeiExoLocStringEditControl1_EnterPressed(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}
		private void oeiExoLocStringEditControl1_EscapePressed(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;		
		}

		
	}
}
