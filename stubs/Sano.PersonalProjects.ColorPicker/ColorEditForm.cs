// Stand-in for the Sano ColorEditForm dialog: a ColorPanel and the custom swatches, with OK and Cancel.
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
			ColorSwatchPanel cSwatches = new ColorSwatchPanel();
			cSwatches.SetBounds(colorPanel.Left, colorPanel.Bottom + 4, colorPanel.Width - 60, 36);
			cSwatches.AutoScroll = true;
			cSwatches.SwatchPicked += delegate (Color cColor) { colorPanel.SelectedColor = cColor; };
			Controls.Add(cSwatches);
			Button cAdd = new Button();
			cAdd.Text = "Add";
			cAdd.SetBounds(colorPanel.Right - 56, colorPanel.Bottom + 4, 52, 23);
			cAdd.Click += delegate { cSwatches.AddSwatch(colorPanel.SelectedColor); };
			Controls.Add(cAdd);
			Button cOK = new Button();
			cOK.Text = "OK";
			cOK.DialogResult = DialogResult.OK;
			cOK.SetBounds(colorPanel.Right - 164, cSwatches.Bottom + 6, 75, 23);
			Button cCancel = new Button();
			cCancel.Text = "Cancel";
			cCancel.DialogResult = DialogResult.Cancel;
			cCancel.SetBounds(colorPanel.Right - 82, cSwatches.Bottom + 6, 75, 23);
			Controls.Add(cOK);
			Controls.Add(cCancel);
			AcceptButton = cOK;
			CancelButton = cCancel;
			ClientSize = new Size(colorPanel.Right + 4, cOK.Bottom + 8);
		}
	}
}
