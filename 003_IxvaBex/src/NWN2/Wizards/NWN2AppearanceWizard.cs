/*
 * Two-page wizard over a NWN2CreatureTemplate. Load fills the controls from the creature's current
 * values, the page-enter handler swaps Next for Finish on the head page, and each colour button
 * keeps its picked colour in its BackColor. FinishClick copies every control back into the
 * creature before calling the base handler, so until then the pending choices live only in the
 * controls. A null creature still opens the wizard, but the controls keep their defaults and
 * nothing is written.
 */
using System;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Forms;
using DaltaVex.IO.TwoDA;
using IxvaBex.NWN2.Data.Templates;
using OEILocalization;

namespace IxvaBex.NWN2.Wizards
{
	/// <summary>
	/// Steps through a creature's look: first its appearance (race model) and gender, then its
	/// head, hair, facial hair and skin and hair colours. Nothing changes until Finish, which
	/// writes every choice into the creature; Cancel leaves it as it was.
	/// </summary>
	public class NWN2AppearanceWizard : WizardDialog
	{
		private WizardPage wizardPageAppearance;
		private WizardPage wizardPageHead;
		private Label labelAppearance;
		private ComboBox comboBoxAppearance;
		private Label labelGender;
		private ComboBox comboBoxGender;
		private Label labelHead;
		private NumericUpDown numericHead;
		private Label labelHair;
		private NumericUpDown numericHair;
		private CheckBox checkBoxFacialHair;
		private Button buttonSkinColor;
		private Button buttonHairColor;

		/// <summary>
		/// May be null; every read and write of it is guarded.
		/// </summary>
		private NWN2CreatureTemplate m_cCreature;

		public NWN2AppearanceWizard(NWN2CreatureTemplate cCreature)
		{
			m_cCreature = cCreature;
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.wizardPageAppearance = new Crownwood.DotNetMagic.Controls.WizardPage();
			this.wizardPageHead = new Crownwood.DotNetMagic.Controls.WizardPage();
			this.labelAppearance = new System.Windows.Forms.Label();
			this.comboBoxAppearance = new System.Windows.Forms.ComboBox();
			this.labelGender = new System.Windows.Forms.Label();
			this.comboBoxGender = new System.Windows.Forms.ComboBox();
			this.labelHead = new System.Windows.Forms.Label();
			this.numericHead = new System.Windows.Forms.NumericUpDown();
			this.labelHair = new System.Windows.Forms.Label();
			this.numericHair = new System.Windows.Forms.NumericUpDown();
			this.checkBoxFacialHair = new System.Windows.Forms.CheckBox();
			this.buttonSkinColor = new System.Windows.Forms.Button();
			this.buttonHairColor = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// wizardPageAppearance
			// 
			this.wizardPageAppearance.Name = "wizardPageAppearance";
			this.wizardPageAppearance.Controls.Add(this.labelAppearance);
			this.wizardPageAppearance.Controls.Add(this.comboBoxAppearance);
			this.wizardPageAppearance.Controls.Add(this.labelGender);
			this.wizardPageAppearance.Controls.Add(this.comboBoxGender);
			this.wizardPageAppearance.StartFocus = this.comboBoxAppearance;
			this.labelAppearance.Location = new System.Drawing.Point(16, 20);
			this.labelAppearance.Size = new System.Drawing.Size(100, 20);
			this.comboBoxAppearance.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxAppearance.Location = new System.Drawing.Point(120, 17);
			this.comboBoxAppearance.Size = new System.Drawing.Size(240, 21);
			this.labelGender.Location = new System.Drawing.Point(16, 56);
			this.labelGender.Size = new System.Drawing.Size(100, 20);
			this.comboBoxGender.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxGender.Location = new System.Drawing.Point(120, 53);
			this.comboBoxGender.Size = new System.Drawing.Size(240, 21);
			// 
			// wizardPageHead
			// 
			this.wizardPageHead.Name = "wizardPageHead";
			this.wizardPageHead.Controls.Add(this.labelHead);
			this.wizardPageHead.Controls.Add(this.numericHead);
			this.wizardPageHead.Controls.Add(this.labelHair);
			this.wizardPageHead.Controls.Add(this.numericHair);
			this.wizardPageHead.Controls.Add(this.checkBoxFacialHair);
			this.wizardPageHead.Controls.Add(this.buttonSkinColor);
			this.wizardPageHead.Controls.Add(this.buttonHairColor);
			this.wizardPageHead.StartFocus = this.numericHead;
			this.labelHead.Location = new System.Drawing.Point(16, 20);
			this.labelHead.Size = new System.Drawing.Size(100, 20);
			this.numericHead.Location = new System.Drawing.Point(120, 17);
			this.numericHead.Maximum = 255;
			this.numericHead.Size = new System.Drawing.Size(80, 20);
			this.labelHair.Location = new System.Drawing.Point(16, 52);
			this.labelHair.Size = new System.Drawing.Size(100, 20);
			this.numericHair.Location = new System.Drawing.Point(120, 49);
			this.numericHair.Maximum = 255;
			this.numericHair.Size = new System.Drawing.Size(80, 20);
			this.checkBoxFacialHair.Location = new System.Drawing.Point(120, 80);
			this.checkBoxFacialHair.Size = new System.Drawing.Size(240, 20);
			this.buttonSkinColor.Location = new System.Drawing.Point(120, 110);
			this.buttonSkinColor.Size = new System.Drawing.Size(110, 24);
			this.buttonSkinColor.Click += new System.EventHandler(this.buttonColor_Click);
			this.buttonHairColor.Location = new System.Drawing.Point(240, 110);
			this.buttonHairColor.Size = new System.Drawing.Size(110, 24);
			this.buttonHairColor.Click += new System.EventHandler(this.buttonColor_Click);
			// 
			// WizardControlField
			// 
			this.WizardControlField.WizardPages.AddRange(new Crownwood.DotNetMagic.Controls.WizardPage[] {
			this.wizardPageAppearance,
			this.wizardPageHead});
			this.WizardControlField.SelectedIndex = 0;
			this.WizardControlField.WizardPageEnter += new Crownwood.DotNetMagic.Controls.WizardControl.WizardPageHandler(this.WizardControlProperty_WizardPageEnter);
			this.WizardControlField.FinishClick += new System.EventHandler(this.WizardControlProperty_FinishClick);
			// 
			// NWN2AppearanceWizard
			// 
			this.ClientSize = new System.Drawing.Size(420, 300);
			this.Name = "NWN2AppearanceWizard";
			this.Style = Crownwood.DotNetMagic.Common.VisualStyle.Office2007;
			this.Load += new System.EventHandler(this.NWN2AppearanceWizard_Load);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The pages start from the creature's own look. Appearance rows without a name are left
		/// out of the list.
		/// </summary>
		private void NWN2AppearanceWizard_Load(object sender, EventArgs e)
		{
			this.Text = RMManager.GetString(GetType(), "ES_NWN2AppearanceWizard_Title");
			this.wizardPageAppearance.Title = RMManager.GetString(GetType(), "ES_NWN2AppearanceWizard_PageAppearance");
			this.wizardPageHead.Title = RMManager.GetString(GetType(), "ES_NWN2AppearanceWizard_PageHead");
			this.labelAppearance.Text = RMManager.GetString(GetType(), "ES_NWN2AppearanceWizard_Appearance");
			this.labelGender.Text = RMManager.GetString(GetType(), "ES_NWN2AppearanceWizard_Gender");
			this.labelHead.Text = RMManager.GetString(GetType(), "ES_NWN2AppearanceWizard_Head");
			this.labelHair.Text = RMManager.GetString(GetType(), "ES_NWN2AppearanceWizard_Hair");
			this.checkBoxFacialHair.Text = RMManager.GetString(GetType(), "ES_NWN2AppearanceWizard_FacialHair");
			this.buttonSkinColor.Text = RMManager.GetString(GetType(), "ES_NWN2AppearanceWizard_SkinColor");
			this.buttonHairColor.Text = RMManager.GetString(GetType(), "ES_NWN2AppearanceWizard_HairColor");

			TwoDAFile cAppearances = TwoDAManager.Instance.Get("appearance");
			// A missing appearance table gives an empty list instead of an error.
			int iRows = (cAppearances == null) ? 0 : cAppearances.RowCount;
			for (int i = 0; i < iRows; i++)
			{
				// Builds a reference to row i of STRING_REF only to read its text; empty rows are
				// skipped, so list index and row number can differ: if row 2 has no name, row 3
				// sits at index 2.
				TwoDAReference cRow = new TwoDAReference("appearance", "STRING_REF", true, i);
				string sName = cRow.ToString();
				if (!String.IsNullOrEmpty(sName))
				{
					int iIndex = comboBoxAppearance.Items.Add(new AppearanceItem(i, sName));
					// If the creature's row was skipped, no appearance is selected and Finish
					// keeps the old one.
					if (m_cCreature != null && i == m_cCreature.AppearanceType.Row)
					{
						comboBoxAppearance.SelectedIndex = iIndex;
					}
				}
			}

			foreach (CreatureGender eGender in Enum.GetValues(typeof(CreatureGender)))
			{
				comboBoxGender.Items.Add(eGender);
			}

			if (m_cCreature != null)
			{
				// Selecting by value works because the combo holds the boxed enum values
				// themselves; a value outside the enum leaves nothing selected.
				comboBoxGender.SelectedItem = m_cCreature.Gender;
				numericHead.Value = m_cCreature.AppearanceHead;
				numericHair.Value = m_cCreature.AppearanceHair;
				checkBoxFacialHair.Checked = m_cCreature.AppearanceFacialHair;
				buttonSkinColor.BackColor = m_cCreature.TintSkin;
				buttonHairColor.BackColor = m_cCreature.TintHair1;
			}
		}

		/// <summary>
		/// Finish is offered on the last page only.
		/// </summary>
		private void WizardControlProperty_WizardPageEnter(WizardPage wp, WizardControl wc)
		{
			bool bLast = (wp == this.wizardPageHead);
			wc.ShowFinishButton = bLast ? Status.Yes : Status.No;
			wc.ShowNextButton = bLast ? Status.No : Status.Yes;
		}

		private void buttonColor_Click(object sender, EventArgs e)
		{
			Button cButton = (Button)sender;
			using (ColorDialog cDialog = new ColorDialog())
			{
				// The dialog opens on the button's current colour; a new colour is kept only on
				// the button until Finish.
				cDialog.Color = cButton.BackColor;
				if (cDialog.ShowDialog(this) == DialogResult.OK)
				{
					cButton.BackColor = cDialog.Color;
				}
			}
		}

		private void WizardControlProperty_FinishClick(object sender, EventArgs e)
		{
			if (m_cCreature != null)
			{
				AppearanceItem cAppearance = comboBoxAppearance.SelectedItem as AppearanceItem;
				// A new reference replaces AppearanceType only when the row differs, so an
				// unchanged choice keeps the creature's existing reference.
				if (cAppearance != null && cAppearance.Row != m_cCreature.AppearanceType.Row)
				{
					m_cCreature.AppearanceType = new TwoDAReference("appearance", "STRING_REF", true, cAppearance.Row);
				}
				if (comboBoxGender.SelectedItem != null)
				{
					m_cCreature.Gender = (CreatureGender)comboBoxGender.SelectedItem;
				}
				// The casts cannot overflow because both spinners are bounded to 0 through 255
				// with no decimals.
				m_cCreature.AppearanceHead = (byte)numericHead.Value;
				m_cCreature.AppearanceHair = (byte)numericHair.Value;
				m_cCreature.AppearanceFacialHair = checkBoxFacialHair.Checked;
				m_cCreature.TintSkin = buttonSkinColor.BackColor;
				m_cCreature.TintHair1 = buttonHairColor.BackColor;
			}
			// Comes last so that the creature is fully updated before the base handler runs.
			base.OnFinishClick(sender, e);
		}

		/// <summary>
		/// An appearance row as the list shows it.
		/// </summary>
		private class AppearanceItem
		{
			public readonly int Row;
			private readonly string m_sName;

			public AppearanceItem(int iRow, string sName)
			{
				Row = iRow;
				m_sName = sName;
			}

			public override string ToString()
			{
				return m_sName;
			}
		}
	}
}
