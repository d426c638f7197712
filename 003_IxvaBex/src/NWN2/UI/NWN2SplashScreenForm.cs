using System;
using System.Windows.Forms;

namespace IxvaBex.NWN2.UI
{
	/// <summary>
	/// The window shown while the toolset starts: the toolset's name and version, and one line
	/// telling what the start is doing now. There is one for the whole session.
	/// </summary>
	public class NWN2SplashScreenForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.Label labelStatus;

		private static NWN2SplashScreenForm ms_cInstance;

		/// <summary>
		/// The session's splash screen, made on first use.
		/// </summary>
		public static NWN2SplashScreenForm Instance
		{
			get
			{
				if (ms_cInstance == null)
				{
					ms_cInstance = new NWN2SplashScreenForm();
				}
				return ms_cInstance;
			}
		}

		/// <summary>
		/// Whether the splash screen is up now; asking makes no form.
		/// </summary>
		public static bool Showing
		{
			get { return ms_cInstance != null && !ms_cInstance.IsDisposed && ms_cInstance.Visible; }
		}

		/// <summary>
		/// The line under the title. The start runs on the UI thread, so the label is repainted
		/// at once rather than when the start is done.
		/// </summary>
		public string LoadStatusText
		{
			get { return labelStatus.Text; }
			set
			{
				if (IsDisposed)
				{
					return;
				}
				if (InvokeRequired)
				{
					Invoke((MethodInvoker)delegate() { LoadStatusText = value; });
					return;
				}
				labelStatus.Text = value;
				if (Visible)
				{
					labelStatus.Refresh();
				}
			}
		}

		public NWN2SplashScreenForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Closes the splash screen from any thread; once closed, later calls do nothing.
		/// </summary>
		public void SafeClose()
		{
			if (IsDisposed)
			{
				return;
			}
			if (InvokeRequired)
			{
				Invoke((MethodInvoker)SafeClose);
				return;
			}
			Close();
			Dispose();
		}

		private void InitializeComponent()
		{
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.labelStatus = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelTitle
			// 
			this.labelTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelTitle.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 20F, System.Drawing.FontStyle.Bold);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(440, 90);
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// labelVersion
			// 
			this.labelVersion.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(440, 30);
			this.labelVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelStatus
			// 
			this.labelStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.labelStatus.Name = "labelStatus";
			this.labelStatus.Size = new System.Drawing.Size(440, 40);
			this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// NWN2SplashScreenForm
			// 
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(440, 220);
			this.Controls.Add(this.labelStatus);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.labelTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.ControlBox = false;
			this.Name = "NWN2SplashScreenForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Load += new System.EventHandler(this.NWN2SplashScreenForm_Load);
			this.ResumeLayout(false);
		}

		private void NWN2SplashScreenForm_Load(object sender, EventArgs e)
		{
			this.labelTitle.Text = LambVersion.Name;
			this.labelVersion.Text = String.Format(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2SplashScreenForm_Load_Version"), typeof(NWN2SplashScreenForm).Assembly.GetName().Version);
		}
	}
}
