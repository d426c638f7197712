// Stand-in for the Crownwood.DotNetMagic component library: a wizard control that steps through pages with Back, Next, Finish and Cancel.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;

namespace Crownwood.DotNetMagic.Controls
{
	/// <summary>A button state a wizard page asks for: the default, or forced on or off.</summary>
	public enum Status
	{
		Default,
		Yes,
		No
	}

	/// <summary>A step of a wizard: a panel with a title and the control to focus when it shows.</summary>
	[ToolboxItem(false)]
	public class WizardPage : Panel
	{
		private string m_sTitle = "";
		private string m_sSubTitle = "";
		private Control m_cStartFocus;

		[Localizable(true)]
		public string Title
		{
			get { return m_sTitle; }
			set { m_sTitle = value ?? ""; (Parent?.Parent as WizardControl)?.UpdateHeader(); }
		}

		[Localizable(true)]
		public string SubTitle
		{
			get { return m_sSubTitle; }
			set { m_sSubTitle = value ?? ""; (Parent?.Parent as WizardControl)?.UpdateHeader(); }
		}

		/// <summary>The control that gets the focus when the page shows.</summary>
		public Control StartFocus
		{
			get { return m_cStartFocus; }
			set { m_cStartFocus = value; }
		}
	}

	/// <summary>The pages of a wizard, in step order.</summary>
	public class WizardPageCollection : Collection<WizardPage>
	{
		private readonly WizardControl m_cOwner;

		internal WizardPageCollection(WizardControl cOwner)
		{
			m_cOwner = cOwner;
		}

		public void AddRange(WizardPage[] cPages)
		{
			foreach (WizardPage cPage in cPages)
				Add(cPage);
		}

		protected override void InsertItem(int index, WizardPage item)
		{
			base.InsertItem(index, item);
			m_cOwner.PagesChanged();
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			m_cOwner.PagesChanged();
		}

		protected override void SetItem(int index, WizardPage item)
		{
			base.SetItem(index, item);
			m_cOwner.PagesChanged();
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			m_cOwner.PagesChanged();
		}
	}

	/// <summary>Shows one wizard page at a time between a header with its title and a row of Back, Next, Finish and Cancel buttons.</summary>
	public class WizardControl : UserControl
	{
		public delegate void WizardPageHandler(WizardPage wp, WizardControl wc);

		private readonly WizardPageCollection m_cPages;
		private readonly Panel m_cHeader = new Panel();
		private readonly Label m_cTitleLabel = new Label();
		private readonly Label m_cSubTitleLabel = new Label();
		private readonly Panel m_cTrailer = new Panel();
		private readonly Panel m_cBody = new Panel();
		private readonly Button m_cBack = new Button();
		private readonly Button m_cNext = new Button();
		private readonly Button m_cFinish = new Button();
		private readonly Button m_cCancel = new Button();
		private int m_iSelected = -1;
		private string m_sTitle = "";
		private VisualStyle m_eStyle = VisualStyle.Office2007;
		private Status m_eShowBack = Status.Default, m_eEnableBack = Status.Default;
		private Status m_eShowNext = Status.Default, m_eEnableNext = Status.Default;
		private Status m_eShowFinish = Status.Default, m_eEnableFinish = Status.Default;

		public event EventHandler CancelClick;
		public event EventHandler FinishClick;
		public event WizardPageHandler WizardPageEnter;
		public event WizardPageHandler WizardPageLeave;

		public WizardControl()
		{
			m_cPages = new WizardPageCollection(this);

			m_cTitleLabel.Dock = DockStyle.Top;
			m_cTitleLabel.Font = new Font(Font, FontStyle.Bold);
			m_cTitleLabel.Height = 22;
			m_cSubTitleLabel.Dock = DockStyle.Fill;
			m_cHeader.Controls.Add(m_cSubTitleLabel);
			m_cHeader.Controls.Add(m_cTitleLabel);
			m_cHeader.Dock = DockStyle.Top;
			m_cHeader.Height = 56;
			m_cHeader.Padding = new Padding(8, 6, 8, 4);
			m_cHeader.BackColor = SystemColors.Window;

			m_cTrailer.Dock = DockStyle.Bottom;
			m_cTrailer.Height = 40;
			Button[] aButtons = { m_cCancel, m_cFinish, m_cNext, m_cBack };
			string[] aTexts = { "Cancel", "Finish", "Next >", "< Back" };
			for (int i = 0; i < aButtons.Length; i++)
			{
				aButtons[i].Text = aTexts[i];
				aButtons[i].Size = new Size(80, 26);
				aButtons[i].Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
				m_cTrailer.Controls.Add(aButtons[i]);
			}
			m_cTrailer.Resize += (sender, e) => PlaceButtons();
			m_cBack.Click += (sender, e) => Step(-1);
			m_cNext.Click += (sender, e) => Step(1);
			m_cFinish.Click += (sender, e) => FinishClick?.Invoke(this, EventArgs.Empty);
			m_cCancel.Click += (sender, e) => CancelClick?.Invoke(this, EventArgs.Empty);

			m_cBody.Dock = DockStyle.Fill;
			Controls.Add(m_cBody);
			Controls.Add(m_cTrailer);
			Controls.Add(m_cHeader);
			PlaceButtons();
			UpdateButtons();
		}

		/// <summary>The band above the pages that shows the title.</summary>
		public Panel HeaderPanel
		{
			get { return m_cHeader; }
		}

		/// <summary>The band below the pages that holds the buttons.</summary>
		public Panel TrailerPanel
		{
			get { return m_cTrailer; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public WizardPageCollection WizardPages
		{
			get { return m_cPages; }
		}

		/// <summary>The title shown in the header; when empty, the page's own title shows.</summary>
		[Localizable(true)]
		public string Title
		{
			get { return m_sTitle; }
			set { m_sTitle = value ?? ""; UpdateHeader(); }
		}

		public VisualStyle Style
		{
			get { return m_eStyle; }
			// The style is only stored here and changes nothing that is drawn, unlike DotNetMagic,
			// whose WizardControl draws itself in the visual style it is given.
			set { m_eStyle = value; }
		}

		public int SelectedIndex
		{
			get { return m_iSelected; }
			set
			{
				// A designer may set the index before the pages are added; the first page then shows.
				if (value < 0 || value >= m_cPages.Count)
					return;
				ShowPage(value);
			}
		}

		public WizardPage SelectedPage
		{
			get { return m_iSelected < 0 || m_iSelected >= m_cPages.Count ? null : m_cPages[m_iSelected]; }
		}

		public Status ShowBackButton { get { return m_eShowBack; } set { m_eShowBack = value; UpdateButtons(); } }
		public Status EnableBackButton { get { return m_eEnableBack; } set { m_eEnableBack = value; UpdateButtons(); } }
		public Status ShowNextButton { get { return m_eShowNext; } set { m_eShowNext = value; UpdateButtons(); } }
		public Status EnableNextButton { get { return m_eEnableNext; } set { m_eEnableNext = value; UpdateButtons(); } }
		public Status ShowFinishButton { get { return m_eShowFinish; } set { m_eShowFinish = value; UpdateButtons(); } }
		public Status EnableFinishButton { get { return m_eEnableFinish; } set { m_eEnableFinish = value; UpdateButtons(); } }

		internal void PagesChanged()
		{
			m_cBody.Controls.Clear();
			foreach (WizardPage cPage in m_cPages)
			{
				cPage.Dock = DockStyle.Fill;
				cPage.Visible = false;
				m_cBody.Controls.Add(cPage);
			}
			int iShow = m_iSelected;
			m_iSelected = -1;
			if (m_cPages.Count > 0)
				ShowPage(Math.Max(0, Math.Min(iShow, m_cPages.Count - 1)));
			else
				UpdateButtons();
		}

		private void Step(int iDelta)
		{
			int iTarget = m_iSelected + iDelta;
			if (iTarget >= 0 && iTarget < m_cPages.Count)
				ShowPage(iTarget);
		}

		private void ShowPage(int iIndex)
		{
			if (iIndex == m_iSelected)
				return;
			WizardPage cOld = SelectedPage;
			if (cOld != null)
			{
				WizardPageLeave?.Invoke(cOld, this);
				cOld.Visible = false;
			}
			m_iSelected = iIndex;
			WizardPage cNew = m_cPages[iIndex];
			cNew.Visible = true;
			UpdateHeader();
			UpdateButtons();
			WizardPageEnter?.Invoke(cNew, this);
			cNew.StartFocus?.Focus();
		}

		internal void UpdateHeader()
		{
			WizardPage cPage = SelectedPage;
			m_cTitleLabel.Text = m_sTitle.Length > 0 || cPage == null ? m_sTitle : cPage.Title;
			m_cSubTitleLabel.Text = cPage == null ? "" : cPage.SubTitle;
		}

		/// <summary>By default Back shows after the first page, Next before the last and Finish on the last.</summary>
		private void UpdateButtons()
		{
			bool bFirst = m_iSelected <= 0;
			bool bLast = m_iSelected >= m_cPages.Count - 1;
			m_cBack.Visible = Decide(m_eShowBack, true);
			m_cBack.Enabled = Decide(m_eEnableBack, !bFirst);
			m_cNext.Visible = Decide(m_eShowNext, true);
			m_cNext.Enabled = Decide(m_eEnableNext, !bLast);
			m_cFinish.Visible = Decide(m_eShowFinish, bLast);
			m_cFinish.Enabled = Decide(m_eEnableFinish, true);
			PlaceButtons();
		}

		private static bool Decide(Status eStatus, bool bDefault)
		{
			return eStatus == Status.Default ? bDefault : eStatus == Status.Yes;
		}

		private void PlaceButtons()
		{
			int x = m_cTrailer.ClientSize.Width - 8;
			foreach (Button cButton in new[] { m_cCancel, m_cFinish, m_cNext, m_cBack })
			{
				x -= cButton.Width;
				cButton.Location = new Point(x, (m_cTrailer.ClientSize.Height - cButton.Height) / 2);
				x -= 6;
			}
		}
	}
}
