using System;
using System.Drawing;
using System.Windows.Forms;
using OEILocalization;

namespace DaltaVex.UI
{
	/// <summary>
	/// Asks the user for one line of text under a prompt, with OK and Cancel.
	/// </summary>
	public class OEIStringInputDialog : Form
	{
		private readonly Label m_cPrompt = new Label();
		private readonly TextBox m_cText = new TextBox();
		private readonly Button m_cOK = new Button();
		private readonly Button m_cCancel = new Button();

		public OEIStringInputDialog()
		{
			m_cPrompt.Location = new Point( 12, 12 );
			m_cPrompt.Size = new Size( 336, 40 );
			m_cText.Location = new Point( 12, 56 );
			m_cText.Size = new Size( 336, 20 );
			m_cOK.Text = RMManager.GetString( GetType(), "ES_Generic_MessageBox_OK" );
			m_cOK.DialogResult = DialogResult.OK;
			m_cOK.Location = new Point( 192, 88 );
			m_cCancel.Text = RMManager.GetString( GetType(), "ES_Generic_MessageBox_Cancel" );
			m_cCancel.DialogResult = DialogResult.Cancel;
			m_cCancel.Location = new Point( 273, 88 );
			Controls.AddRange( new Control[] { m_cPrompt, m_cText, m_cOK, m_cCancel } );
			AcceptButton = m_cOK;
			CancelButton = m_cCancel;
			ClientSize = new Size( 360, 123 );
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
		}

		/// <summary>
		/// The text typed.
		/// </summary>
		public string TextResult
		{
			get { return m_cText.Text; }
			set { m_cText.Text = value; }
		}

		/// <summary>
		/// Shows the prompt as a modal dialog and returns how it was closed.
		/// </summary>
		public DialogResult ShowMessageBox( string sPrompt, string sCaption )
		{
			m_cPrompt.Text = sPrompt;
			Text = sCaption;
			return ShowDialog();
		}
	}
}
