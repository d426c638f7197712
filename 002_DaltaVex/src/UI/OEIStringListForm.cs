/*
 * A read-only text window that shows a list of lines under a title, with one localized OK button
 * that closes it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using OEILocalization;

namespace DaltaVex.UI
{
	/// <summary>
	/// Shows a list of lines, read only, under a title, with a button that closes it.
	/// </summary>
	public class OEIStringListForm : Form
	{
		public OEIStringListForm( string sTitle, List<string> cLines )
		{
			TextBox cText = new TextBox();
			cText.Multiline = true;
			cText.ReadOnly = true;
			cText.ScrollBars = ScrollBars.Both;
			// With wrapping off and both scroll bars on, each entry stays on a single line.
			cText.WordWrap = false;
			cText.Dock = DockStyle.Fill;
			cText.Lines = cLines.ToArray();

			Button cClose = new Button();
			cClose.Text = RMManager.GetString( GetType(), "ES_Generic_MessageBox_OK" );
			cClose.DialogResult = DialogResult.OK;
			cClose.Dock = DockStyle.Bottom;

			Controls.Add( cText );
			Controls.Add( cClose );
			AcceptButton = cClose;
			// Making the one button both accept and cancel lets either Enter or Escape close the
			// form.
			CancelButton = cClose;
			Text = sTitle;
			ClientSize = new Size( 480, 320 );
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
		}
	}
}
