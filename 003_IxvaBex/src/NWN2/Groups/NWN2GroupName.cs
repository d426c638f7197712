/*
 * A small auto-sizing dialog that asks for a group name. The constructor lays out a label, a text
 * box filled with the given name, and OK and Cancel buttons. When the form closes with OK and a
 * name that is not blank, GroupNameSet is raised with the trimmed name.
 */
using System.Windows.Forms;

using OEILocalization;

namespace IxvaBex.NWN2.Groups
{
	/// <summary>
	/// Handlers receive the name already trimmed.
	/// </summary>
	public delegate void GroupNameSetHandler(string sName);

	/// <summary>
	/// Asks for the name of a new group; GroupNameSet reports the name when the user accepts it.
	/// </summary>
	public class NWN2GroupName : Form
	{
		private TextBox m_cName = new TextBox();

		public event GroupNameSetHandler GroupNameSet;

		public NWN2GroupName(string sName)
		{
			Text = RMManager.GetString(GetType(), "ES_NWN2GroupName_Text");
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;

			Label cLabel = new Label();
			cLabel.Text = RMManager.GetString(GetType(), "ES_NWN2GroupName_Label");
			cLabel.AutoSize = true;
			m_cName.Text = sName;
			m_cName.Width = 240;
			Button cOK = new Button();
			cOK.Text = RMManager.GetString(GetType(), "ES_NWN2GroupName_OK");
			cOK.DialogResult = DialogResult.OK;
			Button cCancel = new Button();
			cCancel.Text = RMManager.GetString(GetType(), "ES_NWN2GroupName_Cancel");
			cCancel.DialogResult = DialogResult.Cancel;

			FlowLayoutPanel cButtons = new FlowLayoutPanel();
			cButtons.AutoSize = true;
			// The panel flows right to left and Cancel is added first, so Cancel sits at the right
			// edge with OK to its left.
			cButtons.FlowDirection = FlowDirection.RightToLeft;
			cButtons.Dock = DockStyle.Fill;
			cButtons.Controls.Add(cCancel);
			cButtons.Controls.Add(cOK);
			TableLayoutPanel cLayout = new TableLayoutPanel();
			cLayout.AutoSize = true;
			cLayout.Padding = new Padding(8);
			// With a single column, the controls stack in the order they are added.
			cLayout.ColumnCount = 1;
			cLayout.Controls.Add(cLabel);
			cLayout.Controls.Add(m_cName);
			cLayout.Controls.Add(cButtons);
			Controls.Add(cLayout);

			AcceptButton = cOK;
			CancelButton = cCancel;
		}

		public string GroupName
		{
			// The raw text, without trimming.
			get { return m_cName.Text; }
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			// A name of "  Forest " raises the event with "Forest"; a blank name, Cancel or any
			// other way of closing raises nothing.
			if (DialogResult == DialogResult.OK && GroupName.Trim().Length > 0 && GroupNameSet != null)
				GroupNameSet(GroupName.Trim());
		}
	}
}
