// Stand-in for the Sano ColorEditForm dialog: a ColorPanel with OK and Cancel.
using System.Drawing;
using System.Windows.Forms;

namespace Sano.PersonalProjects.ColorPicker.Controls
{
	/// <summary>A dialog that edits one colour in its colorPanel; OK keeps it, Cancel does not.</summary>
	public class ColorEditForm : Form
	{
		/// <summary>The panel holding the colour being edited.</summary>
		public ColorPanel colorPanel;

		public ColorEditForm()
		{
			Text = "Color";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			colorPanel = new ColorPanel();
			colorPanel.Location = new Point(4, 4);
			Controls.Add(colorPanel);
			Button cOK = new Button();
			cOK.Text = "OK";
			cOK.DialogResult = DialogResult.OK;
			cOK.SetBounds(colorPanel.Right - 164, colorPanel.Bottom + 6, 75, 23);
			Button cCancel = new Button();
			cCancel.Text = "Cancel";
			cCancel.DialogResult = DialogResult.Cancel;
			cCancel.SetBounds(colorPanel.Right - 82, colorPanel.Bottom + 6, 75, 23);
			Controls.Add(cOK);
			Controls.Add(cCancel);
			AcceptButton = cOK;
			CancelButton = cCancel;
			ClientSize = new Size(colorPanel.Right + 4, cOK.Bottom + 8);
		}
	}
}
