/*
 * Modal about box whose layout comes from designer resources. On load it appends the assembly's
 * informational version to the version label. It then adds an extra centred text line below the
 * link label by growing the form, and finally centres itself on its parent. Clicking the link
 * opens the link label's text with the system's default handler.
 */
using System.Windows.Forms;
using System.Reflection;

namespace IxvaBex.NWN2.UI
{
    /// <summary>
    /// Summary description for NWN2AboutDialog.
    /// </summary>
    public class NWN2AboutDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Text of the extra line that AddLambLine places under the link label.
        /// </summary>
        private const string LambLine = "L.A.M.B.: Less Aggravating Module Builder";

        #region Constructor
        public NWN2AboutDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2AboutDialog));
			this.buttonOK = new System.Windows.Forms.Button();
			this.labelVersion = new System.Windows.Forms.Label();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize) (this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Name = "buttonOK";
			// 
			// labelVersion
			// 
			resources.ApplyResources(this.labelVersion, "labelVersion");
			this.labelVersion.Name = "labelVersion";
			// 
			// linkLabel1
			// 
			resources.ApplyResources(this.linkLabel1, "linkLabel1");
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.TabStop = true;
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.InitialImage = null;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// NWN2AboutDialog
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.linkLabel1);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "NWN2AboutDialog";
			this.Load += new System.EventHandler(this.NWN2AboutDialog_Load);
			((System.ComponentModel.ISupportInitialize) (this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		#region Events
		private void NWN2AboutDialog_Load(object sender, System.EventArgs e)
		{
			// Appends to the label text set by the resources, and requires the executing assembly
			// to carry an AssemblyInformationalVersionAttribute.
			this.labelVersion.Text += System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttribute<System.Reflection.AssemblyInformationalVersionAttribute>().InformationalVersion;
			AddLambLine();
			// Centring comes after AddLambLine so that it uses the enlarged client size.
			CenterToParent();
		}

		private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Why should this be this complicated?!
			var prc = new System.Diagnostics.Process();
			prc.StartInfo.FileName = linkLabel1.Text;
			if (System.Environment.OSVersion.Platform == System.PlatformID.Unix)
			{
				// Mono opens no address through the shell: the desktop's opener does it there.
				prc.StartInfo.FileName = "xdg-open";
				prc.StartInfo.Arguments = "\"" + linkLabel1.Text + "\"";
			}
			// Shell execution lets the link text be opened as a document or address instead of
			// being run as a program.
			prc.StartInfo.UseShellExecute = true;
			prc.StartInfo.Verb = "open";
			prc.Start();
		}
		#endregion
		#region Private Methods

		private void AddLambLine()
        {
            int top0 = this.labelVersion.Top;
            int top1 = this.linkLabel1.Top;
            // The existing gap between the version label and the link label is reused both as the
            // spacing above the new line and as part of the extra height.
            int offset = this.linkLabel1.Top - this.labelVersion.Bottom;

            var lambLine = new Label();
            lambLine.AutoSize = true;
            lambLine.Text = LambLine;
            this.Controls.Add(lambLine);

            // The form grows by the new label's height plus that gap. The two tops were saved
            // first because resizing can move controls anchored to the bottom edge, and they are
            // put back right after.
            this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height + lambLine.Height + offset);
            this.labelVersion.Top = top0;
            this.linkLabel1.Top = top1;
            // Centres the new label horizontally in the client area, one gap below the link label.
            lambLine.Location = new System.Drawing.Point((this.ClientSize.Width - lambLine.PreferredWidth) / 2, this.linkLabel1.Bottom + offset);
        }

		#endregion
	}
}
