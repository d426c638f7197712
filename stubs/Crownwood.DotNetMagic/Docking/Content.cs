// Stand-in for the Crownwood.DotNetMagic component library: a docked panel's content, the windows and zones that show it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;
using CTabControl = Crownwood.DotNetMagic.Controls.TabControl;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace Crownwood.DotNetMagic.Docking
{
	/// <summary>Where a content is placed: floating in its own window or docked along a side of the host.</summary>
	public enum State
	{
		Floating,
		DockLeft,
		DockRight,
		DockTop,
		DockBottom
	}

	/// <summary>A control shown by a docking manager, with its title and how it is shown.</summary>
	public class Content
	{
		private readonly DockingManager m_cManager;
		private readonly Control m_cControl;
		private readonly CTabPage m_cPage;
		private string m_sTitle;
		private string m_sFullTitle;
		private ImageList m_cImageList;
		private int m_iImageIndex = -1;
		private Size m_cFloatingSize = new Size(150, 200);
		private bool m_bCloseButton = true;
		private bool m_bCloseOnHide;
		internal bool Shown;
		internal WindowContent Window;

		internal Content(DockingManager cManager, Control cControl, string sTitle)
		{
			m_cManager = cManager;
			m_cControl = cControl;
			m_sTitle = sTitle ?? "";
			m_cPage = new CTabPage(m_sTitle, cControl);
		}

		/// <summary>The page that shows the control in a window's tabs.</summary>
		internal CTabPage Page
		{
			get { return m_cPage; }
		}

		public DockingManager DockingManager
		{
			get { return m_cManager; }
		}

		public Control Control
		{
			get { return m_cControl; }
		}

		/// <summary>The short title, shown on the content's tab.</summary>
		public string Title
		{
			get { return m_sTitle; }
			set
			{
				m_sTitle = value ?? "";
				m_cPage.Title = m_sTitle;
				Window?.UpdateCaption();
			}
		}

		/// <summary>The long title, shown in the caption of its window; the title when not set.</summary>
		public string FullTitle
		{
			get { return m_sFullTitle ?? m_sTitle; }
			set
			{
				m_sFullTitle = value;
				Window?.UpdateCaption();
			}
		}

		public ImageList ImageList
		{
			get { return m_cImageList; }
			set { m_cImageList = value; m_cPage.ImageList = value; }
		}

		public int ImageIndex
		{
			get { return m_iImageIndex; }
			set { m_iImageIndex = value; m_cPage.ImageIndex = value; }
		}

		/// <summary>The size of the window the content gets when it floats.</summary>
		public Size FloatingSize
		{
			get { return m_cFloatingSize; }
			set { m_cFloatingSize = value; }
		}

		/// <summary>Whether the caption offers a button that hides the content.</summary>
		public bool CloseButton
		{
			get { return m_bCloseButton; }
			set { m_bCloseButton = value; Window?.UpdateCaption(); }
		}

		/// <summary>When set, hiding the content removes it from its manager.</summary>
		public bool CloseOnHide
		{
			get { return m_bCloseOnHide; }
			set { m_bCloseOnHide = value; }
		}

		public bool Visible
		{
			get { return Shown && Window != null; }
		}

		public bool IsDocked
		{
			get { return Window != null && Window.ParentZone != null; }
		}

		public WindowContent ParentWindowContent
		{
			get { return Window; }
		}

		/// <summary>Where the content shows on the screen: its floating window, or its control when docked.</summary>
		public Point DisplayLocation
		{
			get
			{
				if (Window != null && Window.ParentZone == null && Window.ParentForm != null)
					return Window.ParentForm.Location;
				return m_cControl.IsHandleCreated && Visible ? m_cControl.PointToScreen(Point.Empty) : Point.Empty;
			}
		}

		public Size DisplaySize
		{
			get
			{
				if (Window != null && Window.ParentZone == null && Window.ParentForm != null)
					return Window.ParentForm.Size;
				return Visible ? m_cControl.Size : m_cFloatingSize;
			}
		}

		public override string ToString()
		{
			return FullTitle;
		}
	}

	/// <summary>The contents of a docking manager.</summary>
	public class ContentCollection : Collection<Content>
	{
		private readonly DockingManager m_cManager;

		internal ContentCollection(DockingManager cManager)
		{
			m_cManager = cManager;
		}

		/// <summary>Makes a content for the control, adds it, and hands it back; it shows once placed.</summary>
		public Content Add(Control cControl, string sTitle)
		{
			if (cControl == null)
				throw new ArgumentNullException(nameof(cControl));
			Content cContent = new Content(m_cManager, cControl, sTitle);
			Add(cContent);
			return cContent;
		}

		protected override void InsertItem(int index, Content item)
		{
			if (item.DockingManager != m_cManager)
				throw new ArgumentException("The content belongs to another docking manager.");
			if (Contains(item))
				return;
			base.InsertItem(index, item);
		}

		protected override void RemoveItem(int index)
		{
			Content cContent = this[index];
			base.RemoveItem(index);
			m_cManager.Detach(cContent);
		}

		protected override void SetItem(int index, Content item)
		{
			RemoveItem(index);
			InsertItem(index, item);
		}

		protected override void ClearItems()
		{
			while (Count > 0)
				RemoveItem(Count - 1);
		}
	}

	/// <summary>A window of contents: a caption with the shown content's title over its tabs.</summary>
	[ToolboxItem(false)]
	public class WindowContent : UserControl
	{
		private readonly DockingManager m_cManager;
		private readonly List<Content> m_cContents = new List<Content>();
		private readonly Panel m_cCaption = new Panel();
		private readonly Label m_cCaptionText = new Label();
		private readonly Button m_cClose = new Button();
		private readonly CTabControl m_cTabs = new CTabControl();
		internal Zone Zone;

		internal WindowContent(DockingManager cManager)
		{
			m_cManager = cManager;
			m_cCaptionText.Dock = DockStyle.Fill;
			m_cCaptionText.TextAlign = ContentAlignment.MiddleLeft;
			m_cCaptionText.AutoEllipsis = true;
			m_cClose.Text = "\u00D7";
			m_cClose.FlatStyle = FlatStyle.Flat;
			m_cClose.FlatAppearance.BorderSize = 0;
			m_cClose.Dock = DockStyle.Right;
			m_cClose.Width = 20;
			m_cClose.Click += (sender, e) =>
			{
				Content cShown = SelectedContent;
				if (cShown != null && cShown.CloseButton)
					m_cManager.HideContent(cShown);
			};
			m_cCaption.Dock = DockStyle.Top;
			m_cCaption.Height = Font.Height + 6;
			m_cCaption.BackColor = SystemColors.ActiveCaption;
			m_cCaptionText.ForeColor = SystemColors.ActiveCaptionText;
			m_cCaption.Controls.Add(m_cCaptionText);
			m_cCaption.Controls.Add(m_cClose);
			m_cCaptionText.MouseUp += (sender, e) =>
			{
				if (e.Button == MouseButtons.Right)
					m_cManager.ShowContextMenu(m_cCaptionText, e.Location);
			};
			m_cTabs.Dock = DockStyle.Fill;
			m_cTabs.SelectionChanged += (sender, e) => UpdateCaption();
			Controls.Add(m_cTabs);
			Controls.Add(m_cCaption);
		}

		/// <summary>The zone the window is docked in; null while it floats.</summary>
		public Zone ParentZone
		{
			get { return Zone; }
		}

		/// <summary>The contents the window holds, shown or hidden.</summary>
		public Content[] Contents
		{
			get { return m_cContents.ToArray(); }
		}

		internal IEnumerable<Content> Held
		{
			get { return m_cContents; }
		}

		internal Content SelectedContent
		{
			get { return m_cContents.FirstOrDefault(c => c.Page == m_cTabs.SelectedTab); }
		}

		internal bool HasShown
		{
			get { return m_cContents.Any(c => c.Shown); }
		}

		internal void Add(Content cContent)
		{
			m_cContents.Add(cContent);
			cContent.Window = this;
			Rebuild();
		}

		internal void Remove(Content cContent)
		{
			m_cContents.Remove(cContent);
			if (cContent.Window == this)
				cContent.Window = null;
			Rebuild();
		}

		internal void Select(Content cContent)
		{
			if (m_cTabs.TabPages.Contains(cContent.Page))
				m_cTabs.SelectedTab = cContent.Page;
		}

		/// <summary>Puts a tab for each shown content in the window, and shows or hides the window and its host.</summary>
		internal void Rebuild()
		{
			Content cSelected = SelectedContent;
			m_cTabs.TabPages.Clear();
			foreach (Content cContent in m_cContents.Where(c => c.Shown))
				m_cTabs.TabPages.Add(cContent.Page);
			if (cSelected != null && cSelected.Shown && m_cContents.Contains(cSelected))
				m_cTabs.SelectedTab = cSelected.Page;
			m_cTabs.HideTabs = m_cTabs.TabPages.Count < 2;
			UpdateCaption();
			bool bShow = HasShown;
			Visible = bShow;
			if (Zone != null)
				Zone.Rebuild();
			else if (Parent is FloatingForm cForm)
			{
				if (bShow && !cForm.Visible)
					cForm.Show(cForm.Owner);
				else if (!bShow && cForm.Visible)
					cForm.Hide();
			}
		}

		internal void UpdateCaption()
		{
			Content cShown = SelectedContent;
			m_cCaptionText.Text = cShown == null ? "" : cShown.FullTitle;
			m_cClose.Visible = cShown != null && cShown.CloseButton;
			if (Zone == null && Parent is FloatingForm cForm)
				cForm.Text = m_cCaptionText.Text;
		}
	}

	/// <summary>A band along one side of the host that holds docked windows, sharing its length evenly.</summary>
	[ToolboxItem(false)]
	public class Zone : Panel
	{
		private readonly State m_eState;
		private readonly List<WindowContent> m_cWindows = new List<WindowContent>();
		internal Splitter Splitter;

		internal Zone(State eState)
		{
			m_eState = eState;
			switch (eState)
			{
				case State.DockLeft: Dock = DockStyle.Left; Width = 200; break;
				case State.DockRight: Dock = DockStyle.Right; Width = 200; break;
				case State.DockTop: Dock = DockStyle.Top; Height = 150; break;
				default: Dock = DockStyle.Bottom; Height = 150; break;
			}
		}

		public State State
		{
			get { return m_eState; }
		}

		public WindowContent[] Windows
		{
			get { return m_cWindows.ToArray(); }
		}

		internal void Insert(int iIndex, WindowContent cWindow)
		{
			cWindow.Zone = this;
			m_cWindows.Insert(Math.Max(0, Math.Min(iIndex, m_cWindows.Count)), cWindow);
			Controls.Add(cWindow);
			Rebuild();
		}

		internal void Remove(WindowContent cWindow)
		{
			m_cWindows.Remove(cWindow);
			Controls.Remove(cWindow);
			cWindow.Zone = null;
			Rebuild();
		}

		/// <summary>Shows the zone and its splitter only while a window in it shows a content.</summary>
		internal void Rebuild()
		{
			bool bShow = m_cWindows.Any(w => w.HasShown);
			Visible = bShow;
			if (Splitter != null)
				Splitter.Visible = bShow;
			PerformLayout();
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			List<WindowContent> cShown = m_cWindows.Where(w => w.HasShown).ToList();
			bool bStacked = m_eState == State.DockLeft || m_eState == State.DockRight;
			Rectangle cArea = ClientRectangle;
			int iTotal = bStacked ? cArea.Height : cArea.Width;
			int iStart = 0;
			for (int i = 0; i < cShown.Count; i++)
			{
				int iEnd = iTotal * (i + 1) / cShown.Count;
				int iSize = Math.Max(0, iEnd - iStart - (i < cShown.Count - 1 ? 3 : 0));
				cShown[i].Bounds = bStacked
					? new Rectangle(cArea.X, cArea.Y + iStart, cArea.Width, iSize)
					: new Rectangle(cArea.X + iStart, cArea.Y, iSize, cArea.Height);
				iStart = iEnd;
			}
		}
	}

	/// <summary>The window a floating window content shows in; closing it hides its contents.</summary>
	internal class FloatingForm : Form
	{
		private readonly DockingManager m_cManager;
		internal readonly WindowContent Window;

		internal FloatingForm(DockingManager cManager, WindowContent cWindow, Form cOwner, Size cSize)
		{
			m_cManager = cManager;
			Window = cWindow;
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Owner = cOwner;
			ClientSize = cSize;
			cWindow.Dock = DockStyle.Fill;
			Controls.Add(cWindow);
		}

		/// <summary>Set once the window has a place of its own; until then it opens over the middle of its owner.</summary>
		internal bool Placed;

		protected override void OnLoad(EventArgs e)
		{
			if (!Placed && Owner != null)
				Location = new Point(Owner.Left + (Owner.Width - Width) / 2, Owner.Top + (Owner.Height - Height) / 2);
			Placed = true;
			base.OnLoad(e);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (e.CloseReason != CloseReason.UserClosing)
				return;
			e.Cancel = true;
			// Hidden after the click on the title bar's X is handled: a window that closes on hide
			// is disposed, and Mono's title buttons go on using it.
			BeginInvoke((Action)(() =>
			{
				foreach (Content cContent in Window.Held.Where(c => c.Shown).ToList())
					m_cManager.HideContent(cContent);
			}));
		}
	}

	/// <summary>A list of strings.</summary>
	public class StringCollection : Collection<string>
	{
	}
}
