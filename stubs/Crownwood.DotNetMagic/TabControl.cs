// Stand-in for the Crownwood.DotNetMagic component library: a tab control that shows one page at a time under its tab titles, in as many rows as they take.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;

namespace Crownwood.DotNetMagic.Controls
{
	/// <summary>A page of a tab control: a panel with a title, shown when its tab is selected.</summary>
	[ToolboxItem(false)]
	public class TabPage : Panel
	{
		private string m_sTitle = "";
		private Control m_cControl;
		private ImageList m_cImageList;
		private int m_iImageIndex = -1;
		private bool m_bPageDimmed;
		private Color m_cSelectBackColor = Color.Empty;
		private Color m_cSelectTextBackColor = Color.Empty;
		private Color m_cSelectTextColor = Color.Empty;
		private Color m_cInactiveBackColor = Color.Empty;
		private Color m_cInactiveTextBackColor = Color.Empty;
		private Color m_cInactiveTextColor = Color.Empty;

		public TabPage()
		{
		}

		public TabPage(string sTitle) : this()
		{
			Title = sTitle;
		}

		/// <summary>A page that shows the given control filling it.</summary>
		public TabPage(string sTitle, Control cControl) : this(sTitle)
		{
			Control = cControl;
		}

		internal TabControl Owner;

		[Localizable(true)]
		public string Title
		{
			get { return m_sTitle; }
			set
			{
				m_sTitle = value ?? "";
				base.Text = m_sTitle;
				Owner?.HeaderChanged();
			}
		}

		/// <summary>The control the page shows filling it; a form is shown inside the page, without its border.</summary>
		public Control Control
		{
			get { return m_cControl; }
			set
			{
				if (m_cControl != null && m_cControl.Parent == this)
					Controls.Remove(m_cControl);
				m_cControl = value;
				if (value != null)
				{
					Form cForm = value as Form;
					if (cForm != null && cForm.TopLevel)
					{
						cForm.TopLevel = false;
						cForm.FormBorderStyle = FormBorderStyle.None;
						cForm.Visible = true;
					}
					value.Dock = DockStyle.Fill;
					Controls.Add(value);
				}
			}
		}

		public ImageList ImageList
		{
			get { return m_cImageList; }
			set { m_cImageList = value; Owner?.HeaderChanged(); }
		}

		public int ImageIndex
		{
			get { return m_iImageIndex; }
			set { m_iImageIndex = value; Owner?.HeaderChanged(); }
		}

		/// <summary>Whether the page is the one its tab control shows.</summary>
		public bool Selected
		{
			get { return Owner != null && Owner.SelectedTab == this; }
			set
			{
				if (value && Owner != null)
					Owner.SelectedTab = this;
			}
		}

		/// <summary>When set, the page's tab is drawn greyed.</summary>
		public bool PageDimmed
		{
			get { return m_bPageDimmed; }
			set { m_bPageDimmed = value; Owner?.HeaderChanged(); }
		}

		public Color SelectBackColor { get { return m_cSelectBackColor; } set { m_cSelectBackColor = value; Owner?.HeaderChanged(); } }
		public Color SelectTextBackColor { get { return m_cSelectTextBackColor; } set { m_cSelectTextBackColor = value; Owner?.HeaderChanged(); } }
		public Color SelectTextColor { get { return m_cSelectTextColor; } set { m_cSelectTextColor = value; Owner?.HeaderChanged(); } }
		public Color InactiveBackColor { get { return m_cInactiveBackColor; } set { m_cInactiveBackColor = value; Owner?.HeaderChanged(); } }
		public Color InactiveTextBackColor { get { return m_cInactiveTextBackColor; } set { m_cInactiveTextBackColor = value; Owner?.HeaderChanged(); } }
		public Color InactiveTextColor { get { return m_cInactiveTextColor; } set { m_cInactiveTextColor = value; Owner?.HeaderChanged(); } }

		public override string ToString()
		{
			return m_sTitle;
		}
	}

	/// <summary>The pages of a tab control, in tab order.</summary>
	public class TabPageCollection : Collection<TabPage>
	{
		private readonly TabControl m_cOwner;

		internal TabPageCollection(TabControl cOwner)
		{
			m_cOwner = cOwner;
		}

		public void AddRange(TabPage[] cPages)
		{
			foreach (TabPage cPage in cPages)
				Add(cPage);
		}

		protected override void InsertItem(int index, TabPage item)
		{
			if (item == null)
				throw new ArgumentNullException(nameof(item));
			if (item.Owner != null && item.Owner != m_cOwner)
				item.Owner.TabPages.Remove(item);
			base.InsertItem(index, item);
			m_cOwner.PageAdded(item, index);
		}

		protected override void RemoveItem(int index)
		{
			TabPage cPage = this[index];
			base.RemoveItem(index);
			m_cOwner.PageRemoved(cPage, index);
		}

		protected override void SetItem(int index, TabPage item)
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

	/// <summary>Data of a request to close a tab page; setting Cancel keeps the page.</summary>
	public class TGCloseRequestEventArgs : CancelEventArgs
	{
		private readonly TabPage m_cTabPage;

		public TGCloseRequestEventArgs(TabPage cTabPage)
		{
			m_cTabPage = cTabPage;
		}

		public TabPage TabPage
		{
			get { return m_cTabPage; }
		}
	}

	/// <summary>Data of a request to show a tab page's context menu; setting Cancel keeps it closed.</summary>
	public class TGContextMenuEventArgs : TGCloseRequestEventArgs
	{
		private readonly ContextMenuStrip m_cContextMenu;

		public TGContextMenuEventArgs(TabPage cTabPage, ContextMenuStrip cContextMenu) : base(cTabPage)
		{
			m_cContextMenu = cContextMenu;
		}

		public ContextMenuStrip ContextMenu
		{
			get { return m_cContextMenu; }
		}
	}

	/// <summary>A row of tab titles above the selected page; clicking a title selects its page.</summary>
	public class TabControl : Control
	{
		private readonly TabPageCollection m_cPages;
		private readonly TabHeader m_cHeader;
		private readonly Panel m_cBody;
		private TabPage m_cSelected;
		private VisualStyle m_eStyle = VisualStyle.IDE2005;
		private bool m_bMultiline;
		private bool m_bOfficeDockSides = true;
		private bool m_bShowDropSelect = true;
		private bool m_bTextTips;
		private bool m_bShowClose;
		private bool m_bHideTabs;

		/// <summary>Fired when another page becomes the selected one.</summary>
		public event EventHandler SelectionChanged;

		/// <summary>Fired before the shown page gives way to another; the sender is the tab control, whose
		/// SelectedTab is still the page that goes.</summary>
		public event EventHandler PageLostFocus;

		/// <summary>Fired after a page is shown; the sender is the page's control (the page when it has none).</summary>
		public event EventHandler PageGotFocus;

		/// <summary>Fired when the close button of the header is clicked.</summary>
		internal event Action<TabPage> ClosePressed;

		/// <summary>Fired when a tab title is right-clicked.</summary>
		internal event Action<TabPage, Point> ContextMenuPressed;

		public TabControl()
		{
			m_cPages = new TabPageCollection(this);
			m_cBody = new Panel();
			m_cBody.Dock = DockStyle.Fill;
			m_cHeader = new TabHeader(this);
			m_cHeader.Dock = DockStyle.Top;
			Controls.Add(m_cBody);
			Controls.Add(m_cHeader);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TabPageCollection TabPages
		{
			get { return m_cPages; }
		}

		public TabPage SelectedTab
		{
			get { return m_cSelected; }
			set
			{
				if (value != null && !m_cPages.Contains(value))
					throw new ArgumentException("The page is not in this tab control.");
				Select(value);
			}
		}

		public int SelectedIndex
		{
			get { return m_cSelected == null ? -1 : m_cPages.IndexOf(m_cSelected); }
			set
			{
				// A designer may set the index before the pages are added; it is then ignored.
				if (value >= 0 && value < m_cPages.Count)
					Select(m_cPages[value]);
				else if (value == -1)
					Select(null);
			}
		}

		public VisualStyle Style
		{
			get { return m_eStyle; }
			set { m_eStyle = value; m_cHeader.Invalidate(); }
		}

		public bool Multiline
		{
			get { return m_bMultiline; }
			set { m_bMultiline = value; HeaderChanged(); }
		}

		public bool OfficeDockSides
		{
			get { return m_bOfficeDockSides; }
			set { m_bOfficeDockSides = value; }
		}

		public bool ShowDropSelect
		{
			get { return m_bShowDropSelect; }
			set { m_bShowDropSelect = value; }
		}

		/// <summary>When set, hovering a tab shows its full title as a tip.</summary>
		public bool TextTips
		{
			get { return m_bTextTips; }
			set { m_bTextTips = value; }
		}

		/// <summary>Whether the header shows a button that asks to close the selected page.</summary>
		internal bool ShowClose
		{
			get { return m_bShowClose; }
			set { m_bShowClose = value; m_cHeader.Invalidate(); }
		}

		/// <summary>When set, no tab titles are shown: only the selected page.</summary>
		internal bool HideTabs
		{
			get { return m_bHideTabs; }
			set { m_bHideTabs = value; m_cHeader.Visible = !value; }
		}

		internal void PageAdded(TabPage cPage, int iIndex)
		{
			cPage.Owner = this;
			cPage.Dock = DockStyle.Fill;
			cPage.Visible = false;
			m_cBody.Controls.Add(cPage);
			if (m_cSelected == null)
				Select(cPage);
			HeaderChanged();
		}

		internal void PageRemoved(TabPage cPage, int iIndex)
		{
			// The page keeps its visibility: a page put back is shown again when it is selected.
			cPage.Owner = null;
			m_cBody.Controls.Remove(cPage);
			if (m_cSelected == cPage)
			{
				m_cSelected = null;
				Select(m_cPages.Count == 0 ? null : m_cPages[Math.Min(iIndex, m_cPages.Count - 1)]);
			}
			HeaderChanged();
		}

		private void Select(TabPage cPage)
		{
			if (cPage == m_cSelected)
				return;
			TabPage cOld = m_cSelected;
			if (cOld != null)
				PageLostFocus?.Invoke(this, EventArgs.Empty);
			m_cSelected = cPage;
			if (cPage != null)
				cPage.Visible = true;
			if (cOld != null && cOld.Owner == this)
				cOld.Visible = false;
			m_cHeader.Invalidate();
			if (cPage != null)
				PageGotFocus?.Invoke(this, EventArgs.Empty);
			OnSelectionChanged(EventArgs.Empty);
		}

		protected virtual void OnSelectionChanged(EventArgs e)
		{
			SelectionChanged?.Invoke(this, e);
		}

		internal void HeaderChanged()
		{
			m_cHeader.Height = m_cHeader.PreferredHeight;
			m_cHeader.Invalidate();
		}

		internal void RaiseClose(TabPage cPage)
		{
			ClosePressed?.Invoke(cPage);
		}

		internal void RaiseContextMenu(TabPage cPage, Point cScreenPoint)
		{
			ContextMenuPressed?.Invoke(cPage, cScreenPoint);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			HeaderChanged();
		}

		/// <summary>Draws the tab titles and turns clicks on them into a selection.</summary>
		private class TabHeader : Control
		{
			private const int Gap = 2;
			private readonly TabControl m_cOwner;
			private readonly ToolTip m_cTip = new ToolTip();
			private TabPage m_cTipPage;

			public TabHeader(TabControl cOwner)
			{
				m_cOwner = cOwner;
				SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
				Height = PreferredHeight;
			}

			private int RowHeight
			{
				get { return m_cOwner.Font.Height + 8; }
			}

			/// <summary>As many rows as the titles take: a title that does not fit the width starts a new row.</summary>
			public int PreferredHeight
			{
				get { return m_cOwner.TabPages.Count == 0 ? RowHeight : TabBounds(m_cOwner.TabPages.Count - 1).Bottom; }
			}

			private Rectangle CloseBox
			{
				get { return new Rectangle(Width - RowHeight, 0, RowHeight, RowHeight); }
			}

			private Rectangle TabBounds(int iIndex)
			{
				int x = Gap, y = 2;
				int iRight = Width - (m_cOwner.ShowClose ? RowHeight : 0);
				for (int i = 0; i < m_cOwner.TabPages.Count; i++)
				{
					TabPage cPage = m_cOwner.TabPages[i];
					int iWidth = TextRenderer.MeasureText(cPage.Title, m_cOwner.Font).Width + 12;
					if (cPage.ImageList != null && cPage.ImageIndex >= 0 && cPage.ImageIndex < cPage.ImageList.Images.Count)
						iWidth += cPage.ImageList.ImageSize.Width + 2;
					if (x > Gap && x + iWidth > iRight)
					{
						x = Gap;
						y += RowHeight;
					}
					if (i == iIndex)
						return new Rectangle(x, y, iWidth, RowHeight - 2);
					x += iWidth + Gap;
				}
				return Rectangle.Empty;
			}

			protected override void OnResize(EventArgs e)
			{
				base.OnResize(e);
				if (Height != PreferredHeight)
					Height = PreferredHeight;
			}

			private TabPage PageAt(Point cPoint)
			{
				for (int i = 0; i < m_cOwner.TabPages.Count; i++)
					if (TabBounds(i).Contains(cPoint))
						return m_cOwner.TabPages[i];
				return null;
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				e.Graphics.Clear(SystemColors.Control);
				for (int i = 0; i < m_cOwner.TabPages.Count; i++)
				{
					TabPage cPage = m_cOwner.TabPages[i];
					Rectangle cBounds = TabBounds(i);
					bool bSelected = cPage == m_cOwner.SelectedTab;
					Color cBack = bSelected ? Pick(cPage.SelectBackColor, SystemColors.Window) : Pick(cPage.InactiveBackColor, SystemColors.Control);
					Color cText = bSelected ? Pick(cPage.SelectTextColor, SystemColors.ControlText) : Pick(cPage.InactiveTextColor, SystemColors.GrayText);
					if (cPage.PageDimmed || !cPage.Enabled)
						cText = SystemColors.GrayText;
					using (SolidBrush cBrush = new SolidBrush(cBack))
						e.Graphics.FillRectangle(cBrush, cBounds);
					e.Graphics.DrawRectangle(SystemPens.ControlDark, cBounds.X, cBounds.Y, cBounds.Width - 1, cBounds.Height);
					Rectangle cTextBounds = cBounds;
					if (cPage.ImageList != null && cPage.ImageIndex >= 0 && cPage.ImageIndex < cPage.ImageList.Images.Count)
					{
						Size cImageSize = cPage.ImageList.ImageSize;
						cPage.ImageList.Draw(e.Graphics, cBounds.X + 4, cBounds.Y + (cBounds.Height - cImageSize.Height) / 2, cPage.ImageIndex);
						cTextBounds = new Rectangle(cBounds.X + cImageSize.Width + 4, cBounds.Y, cBounds.Width - cImageSize.Width - 4, cBounds.Height);
					}
					TextRenderer.DrawText(e.Graphics, cPage.Title, m_cOwner.Font, cTextBounds, cText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
				}
				e.Graphics.DrawLine(SystemPens.ControlDark, 0, Height - 1, Width, Height - 1);
				if (m_cOwner.ShowClose && m_cOwner.SelectedTab != null)
					TextRenderer.DrawText(e.Graphics, "\u00D7", m_cOwner.Font, CloseBox, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
			}

			private static Color Pick(Color cChosen, Color cDefault)
			{
				return cChosen.IsEmpty ? cDefault : cChosen;
			}

			protected override void OnMouseDown(MouseEventArgs e)
			{
				base.OnMouseDown(e);
				m_cOwner.Focus();
				if (m_cOwner.ShowClose && e.Button == MouseButtons.Left && CloseBox.Contains(e.Location))
				{
					if (m_cOwner.SelectedTab != null)
						m_cOwner.RaiseClose(m_cOwner.SelectedTab);
					return;
				}
				TabPage cPage = PageAt(e.Location);
				if (cPage == null || !cPage.Enabled)
					return;
				m_cOwner.SelectedTab = cPage;
				if (e.Button == MouseButtons.Right)
					m_cOwner.RaiseContextMenu(cPage, PointToScreen(e.Location));
				else if (e.Button == MouseButtons.Middle && m_cOwner.ShowClose)
					m_cOwner.RaiseClose(cPage);
			}

			protected override void OnMouseMove(MouseEventArgs e)
			{
				base.OnMouseMove(e);
				if (!m_cOwner.TextTips)
					return;
				TabPage cPage = PageAt(e.Location);
				if (cPage == m_cTipPage)
					return;
				m_cTipPage = cPage;
				m_cTip.SetToolTip(this, cPage == null ? null : cPage.Title);
			}

			protected override void Dispose(bool disposing)
			{
				if (disposing)
					m_cTip.Dispose();
				base.Dispose(disposing);
			}
		}
	}
}
