// Stand-in for the Crownwood.DotNetMagic component library: a dialog that holds a wizard control.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Controls;

namespace Crownwood.DotNetMagic.Forms
{
	/// <summary>A dialog filled by a wizard control; Cancel closes it with DialogResult.Cancel and
	/// OnFinishClick closes it with DialogResult.OK.</summary>
	public class WizardDialog : Form
	{
		protected WizardControl WizardControlField;
		private VisualStyle m_eStyle = VisualStyle.Office2007;

		public WizardDialog()
		{
			WizardControlField = new WizardControl();
			WizardControlField.Dock = DockStyle.Fill;
			WizardControlField.CancelClick += (sender, e) => OnCancelClick(sender, e);
			Controls.Add(WizardControlField);
			StartPosition = FormStartPosition.CenterParent;
		}

		/// <summary>The wizard control the dialog shows.</summary>
		[Browsable(false)]
		public WizardControl WizardControlProperty
		{
			get { return WizardControlField; }
		}

		public VisualStyle Style
		{
			get { return m_eStyle; }
			set
			{
				m_eStyle = value;
				WizardControlField.Style = value;
			}
		}

		protected virtual void OnCancelClick(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		protected virtual void OnFinishClick(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
