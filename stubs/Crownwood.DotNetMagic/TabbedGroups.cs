// Stand-in for the Crownwood.DotNetMagic component library: tab groups, leaves of tab pages laid out in nested sequences.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Common;

namespace Crownwood.DotNetMagic.Controls
{
	/// <summary>Which leaves show their row of tab titles.</summary>
	public enum DisplayTabModes
	{
		ShowAll,
		HideAll
	}

	/// <summary>The look of tabs drawn in the IDE2005 style.</summary>
	public enum IDE2005Style
	{
		IDE2005Normal
	}

	/// <summary>A part of a tabbed groups control: a leaf of pages or a sequence of further groups.</summary>
	[ToolboxItem(false)]
	public abstract class TabGroupBase : Panel
	{
		private readonly TabbedGroups m_cTabbedGroups;
		internal TabGroupSequence ParentSequence;

		protected TabGroupBase(TabbedGroups cTabbedGroups)
		{
			m_cTabbedGroups = cTabbedGroups;
		}

		public TabbedGroups TabbedGroups
		{
			get { return m_cTabbedGroups; }
		}

		/// <summary>Whether this group holds the given leaf.</summary>
		internal abstract bool Holds(TabGroupLeaf cLeaf);
	}

	/// <summary>A group that shows its tab pages in one tab control.</summary>
	public class TabGroupLeaf : TabGroupBase
	{
		private readonly TabControl m_cTabControl;

		public TabGroupLeaf(TabbedGroups cTabbedGroups) : base(cTabbedGroups)
		{
			m_cTabControl = new TabControl();
			m_cTabControl.Dock = DockStyle.Fill;
			m_cTabControl.Style = cTabbedGroups.Style;
			m_cTabControl.ShowClose = true;
			m_cTabControl.HideTabs = cTabbedGroups.DisplayTabMode == DisplayTabModes.HideAll;
			m_cTabControl.SelectionChanged += (sender, e) => cTabbedGroups.LeafSelectionChanged(this);
			m_cTabControl.ClosePressed += cPage => cTabbedGroups.RequestClose(this, cPage);
			m_cTabControl.ContextMenuPressed += (cPage, cPoint) => cTabbedGroups.ShowPageContextMenu(this, cPage, cPoint);
			// Mono raises Enter on a control focused outside any shown window (a leaf no longer held); only a held leaf becomes active.
			m_cTabControl.Enter += (sender, e) => { if (cTabbedGroups.RootSequence.Holds(this)) cTabbedGroups.ActiveLeaf = this; };
			m_cTabControl.MouseDown += (sender, e) => cTabbedGroups.ActiveLeaf = this;
			Controls.Add(m_cTabControl);
		}

		public TabControl TabControl
		{
			get { return m_cTabControl; }
		}

		public TabPageCollection TabPages
		{
			get { return m_cTabControl.TabPages; }
		}

		internal override bool Holds(TabGroupLeaf cLeaf)
		{
			return cLeaf == this;
		}
	}

	/// <summary>A group that lays its groups side by side or one above another, sharing its room evenly.</summary>
	public class TabGroupSequence : TabGroupBase
	{
		private readonly List<TabGroupBase> m_cGroups = new List<TabGroupBase>();
		private LayoutDirection m_eDirection;

		public TabGroupSequence(TabbedGroups cTabbedGroups, LayoutDirection eDirection) : base(cTabbedGroups)
		{
			m_eDirection = eDirection;
		}

		public LayoutDirection Direction
		{
			get { return m_eDirection; }
			set { m_eDirection = value; Reposition(); }
		}

		public int Count
		{
			get { return m_cGroups.Count; }
		}

		public TabGroupBase this[int iIndex]
		{
			get { return m_cGroups[iIndex]; }
		}

		public int IndexOf(TabGroupBase cGroup)
		{
			return m_cGroups.IndexOf(cGroup);
		}

		public TabGroupLeaf AddNewLeaf()
		{
			TabGroupLeaf cLeaf = new TabGroupLeaf(TabbedGroups);
			Add(cLeaf);
			return cLeaf;
		}

		/// <summary>Adds a sequence laid out across this one's direction.</summary>
		public TabGroupSequence AddNewSequence()
		{
			return AddNewSequence(m_eDirection == LayoutDirection.Horizontal ? LayoutDirection.Vertical : LayoutDirection.Horizontal);
		}

		public TabGroupSequence AddNewSequence(LayoutDirection eDirection)
		{
			TabGroupSequence cSequence = new TabGroupSequence(TabbedGroups, eDirection);
			Add(cSequence);
			return cSequence;
		}

		private void Add(TabGroupBase cGroup)
		{
			cGroup.ParentSequence = this;
			m_cGroups.Add(cGroup);
			Controls.Add(cGroup);
			Reposition();
			TabbedGroups.GroupsChanged();
		}

		/// <summary>Removes every group; the root of a control that keeps at least one leaf gets a new empty leaf.</summary>
		public void Clear()
		{
			foreach (TabGroupBase cGroup in m_cGroups.ToList())
				Detach(cGroup);
			if (this == TabbedGroups.RootSequence && TabbedGroups.AtLeastOneLeaf)
				AddNewLeaf();
			Reposition();
			TabbedGroups.GroupsChanged();
		}

		/// <summary>Removes the group at the index. With bTidy, a sequence left with a single group is replaced
		/// by that group; with bReposition, the remaining groups are laid out again at once.</summary>
		public void RemoveAt(int iIndex, bool bTidy, bool bReposition)
		{
			Detach(m_cGroups[iIndex]);
			if (m_cGroups.Count == 0 && this == TabbedGroups.RootSequence && TabbedGroups.AtLeastOneLeaf)
				AddNewLeaf();
			if (bTidy)
				Tidy();
			if (bReposition)
				Reposition();
			TabbedGroups.GroupsChanged();
		}

		private void Detach(TabGroupBase cGroup)
		{
			m_cGroups.Remove(cGroup);
			Controls.Remove(cGroup);
			cGroup.ParentSequence = null;
		}

		/// <summary>Replaces each child sequence that holds a single group by that group.</summary>
		private void Tidy()
		{
			for (int i = 0; i < m_cGroups.Count; i++)
			{
				if (m_cGroups[i] is TabGroupSequence cChild && cChild.Count == 1)
				{
					TabGroupBase cOnly = cChild[0];
					cChild.Detach(cOnly);
					Controls.Remove(cChild);
					m_cGroups[i] = cOnly;
					cOnly.ParentSequence = this;
					Controls.Add(cOnly);
				}
			}
		}

		/// <summary>Lays the groups out again.</summary>
		public void Reposition()
		{
			PerformLayout();
		}

		internal override bool Holds(TabGroupLeaf cLeaf)
		{
			return m_cGroups.Any(g => g.Holds(cLeaf));
		}

		/// <summary>Lays out this sequence and every sequence inside it.</summary>
		internal void RepositionAll()
		{
			Reposition();
			foreach (TabGroupSequence cSequence in m_cGroups.OfType<TabGroupSequence>())
				cSequence.RepositionAll();
		}

		/// <summary>The leaves of this sequence, depth first.</summary>
		internal IEnumerable<TabGroupLeaf> Leaves()
		{
			foreach (TabGroupBase cGroup in m_cGroups)
			{
				if (cGroup is TabGroupLeaf cLeaf)
					yield return cLeaf;
				else
					foreach (TabGroupLeaf cInner in ((TabGroupSequence)cGroup).Leaves())
						yield return cInner;
			}
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			TabGroupLeaf cProminent = TabbedGroups.ProminentOnly ? TabbedGroups.ProminentLeaf : null;
			List<TabGroupBase> cShown = m_cGroups.Where(g => cProminent == null || g.Holds(cProminent)).ToList();
			foreach (TabGroupBase cGroup in m_cGroups)
				cGroup.Visible = cShown.Contains(cGroup);
			if (cShown.Count == 0)
				return;
			Rectangle cArea = ClientRectangle;
			bool bHorizontal = m_eDirection == LayoutDirection.Horizontal;
			int iTotal = bHorizontal ? cArea.Width : cArea.Height;
			int iStart = 0;
			for (int i = 0; i < cShown.Count; i++)
			{
				int iEnd = iTotal * (i + 1) / cShown.Count;
				int iSize = Math.Max(0, iEnd - iStart - (i < cShown.Count - 1 ? 3 : 0));
				cShown[i].Bounds = bHorizontal
					? new Rectangle(cArea.X + iStart, cArea.Y, iSize, cArea.Height)
					: new Rectangle(cArea.X, cArea.Y + iStart, cArea.Width, iSize);
				iStart = iEnd;
			}
		}
	}

	/// <summary>Tab pages in groups: leaves of tab pages laid out in nested sequences, one leaf active.</summary>
	public class TabbedGroups : Control, ISupportInitialize
	{
		public delegate void PageChangeHandler(TabbedGroups tg, TabPage tp);
		public delegate void PageCloseRequestHandler(TabbedGroups tg, TGCloseRequestEventArgs e);
		public delegate void PageContextMenuHandler(TabbedGroups tg, TGContextMenuEventArgs e);

		private readonly TabGroupSequence m_cRoot;
		private TabGroupLeaf m_cActiveLeaf;
		private TabPage m_cActivePage;
		private TabGroupLeaf m_cProminentLeaf;
		private bool m_bProminentOnly;
		private bool m_bAtLeastOneLeaf;
		private bool m_bDirty;
		private Keys m_eCloseShortcut = Keys.None;
		private Color m_cResizeBarColor = SystemColors.Control;
		private VisualStyle m_eStyle = VisualStyle.IDE2005;
		private IDE2005Style m_eIDE2005StyleNormal = IDE2005Style.IDE2005Normal;
		private DisplayTabModes m_eDisplayTabMode = DisplayTabModes.ShowAll;

		/// <summary>Fired when the page shown in the active leaf changes.</summary>
		public event PageChangeHandler PageChanged;

		/// <summary>Fired when the user asks to close a page; the page stays when the handler cancels.</summary>
		public event PageCloseRequestHandler PageCloseRequest;

		/// <summary>Fired before a page's context menu shows; it stays closed when the handler cancels.</summary>
		public event PageContextMenuHandler PageContextMenu;

		public TabbedGroups()
		{
			m_cRoot = new TabGroupSequence(this, LayoutDirection.Horizontal);
			m_cRoot.Dock = DockStyle.Fill;
			Controls.Add(m_cRoot);
			m_cActiveLeaf = m_cRoot.AddNewLeaf();
		}

		public TabGroupSequence RootSequence
		{
			get { return m_cRoot; }
		}

		public LayoutDirection RootDirection
		{
			get { return m_cRoot.Direction; }
			set { m_cRoot.Direction = value; }
		}

		/// <summary>When set, the root sequence always holds at least one leaf.</summary>
		public bool AtLeastOneLeaf
		{
			get { return m_bAtLeastOneLeaf; }
			set
			{
				m_bAtLeastOneLeaf = value;
				if (value && m_cRoot.Count == 0)
					m_cRoot.AddNewLeaf();
			}
		}

		/// <summary>The leaf that receives new pages and whose page is the active one.</summary>
		public TabGroupLeaf ActiveLeaf
		{
			get { return m_cActiveLeaf; }
			set
			{
				if (value != null && !m_cRoot.Holds(value))
					throw new ArgumentException("The leaf is not in this control.");
				if (value == m_cActiveLeaf)
					return;
				m_cActiveLeaf = value;
				UpdateActivePage();
			}
		}

		/// <summary>The page shown in the active leaf.</summary>
		public TabPage ActiveTabPage
		{
			get { return m_cActiveLeaf == null ? null : m_cActiveLeaf.TabControl.SelectedTab; }
		}

		public TabGroupLeaf FirstLeaf()
		{
			return m_cRoot.Leaves().FirstOrDefault();
		}

		/// <summary>The leaf after the given one, depth first, or null after the last.</summary>
		public TabGroupLeaf NextLeaf(TabGroupLeaf cLeaf)
		{
			return m_cRoot.Leaves().SkipWhile(l => l != cLeaf).Skip(1).FirstOrDefault();
		}

		/// <summary>A leaf given more prominence; with ProminentOnly it is the only leaf shown.</summary>
		public TabGroupLeaf ProminentLeaf
		{
			get { return m_cProminentLeaf; }
			set { m_cProminentLeaf = value; RelayoutAll(); }
		}

		public bool ProminentOnly
		{
			get { return m_bProminentOnly; }
			set { m_bProminentOnly = value; RelayoutAll(); }
		}

		public DisplayTabModes DisplayTabMode
		{
			get { return m_eDisplayTabMode; }
			set
			{
				m_eDisplayTabMode = value;
				foreach (TabGroupLeaf cLeaf in m_cRoot.Leaves())
					cLeaf.TabControl.HideTabs = value == DisplayTabModes.HideAll;
			}
		}

		/// <summary>The keys that ask to close the active page; None turns the shortcut off.</summary>
		public Keys CloseShortcut
		{
			get { return m_eCloseShortcut; }
			set { m_eCloseShortcut = value; }
		}

		public Color ResizeBarColor
		{
			get { return m_cResizeBarColor; }
			set { m_cResizeBarColor = value; m_cRoot.BackColor = value; }
		}

		public VisualStyle Style
		{
			get { return m_eStyle; }
			set
			{
				m_eStyle = value;
				foreach (TabGroupLeaf cLeaf in m_cRoot.Leaves())
					cLeaf.TabControl.Style = value;
			}
		}

		public IDE2005Style IDE2005StyleNormal
		{
			get { return m_eIDE2005StyleNormal; }
			set { m_eIDE2005StyleNormal = value; }
		}

		/// <summary>Set when the layout of the groups has changed.</summary>
		public bool Dirty
		{
			get { return m_bDirty; }
			set { m_bDirty = value; }
		}

		public void BeginInit()
		{
			SuspendLayout();
		}

		public void EndInit()
		{
			ResumeLayout(true);
		}

		internal void GroupsChanged()
		{
			m_bDirty = true;
			if (m_cActiveLeaf != null && !m_cRoot.Holds(m_cActiveLeaf))
				m_cActiveLeaf = null;
			if (m_cActiveLeaf == null)
				m_cActiveLeaf = FirstLeaf();
			if (m_cProminentLeaf != null && !m_cRoot.Holds(m_cProminentLeaf))
				m_cProminentLeaf = null;
			UpdateActivePage();
		}

		internal void LeafSelectionChanged(TabGroupLeaf cLeaf)
		{
			if (cLeaf.TabControl.SelectedTab != null)
				m_cActiveLeaf = cLeaf;
			UpdateActivePage();
		}

		private void UpdateActivePage()
		{
			TabPage cPage = ActiveTabPage;
			if (cPage == m_cActivePage)
				return;
			m_cActivePage = cPage;
			OnPageChanged(cPage);
		}

		protected virtual void OnPageChanged(TabPage cPage)
		{
			PageChanged?.Invoke(this, cPage);
		}

		/// <summary>Asks the handlers whether the page may close, and removes it from its leaf when none cancels.</summary>
		internal void RequestClose(TabGroupLeaf cLeaf, TabPage cPage)
		{
			TGCloseRequestEventArgs cArgs = new TGCloseRequestEventArgs(cPage);
			PageCloseRequest?.Invoke(this, cArgs);
			if (!cArgs.Cancel && cLeaf.TabPages.Contains(cPage))
				cLeaf.TabPages.Remove(cPage);
		}

		internal void ShowPageContextMenu(TabGroupLeaf cLeaf, TabPage cPage, Point cScreenPoint)
		{
			ContextMenuStrip cMenu = new ContextMenuStrip();
			cMenu.Items.Add("Close", null, (sender, e) => RequestClose(cLeaf, cPage));
			TGContextMenuEventArgs cArgs = new TGContextMenuEventArgs(cPage, cMenu);
			PageContextMenu?.Invoke(this, cArgs);
			if (cArgs.Cancel)
			{
				cMenu.Dispose();
				return;
			}
			cMenu.Closed += (sender, e) => BeginInvoke((Action)cMenu.Dispose);
			cMenu.Show(cScreenPoint);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (m_eCloseShortcut != Keys.None && keyData == m_eCloseShortcut && ActiveTabPage != null)
			{
				RequestClose(m_cActiveLeaf, ActiveTabPage);
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void RelayoutAll()
		{
			m_cRoot.RepositionAll();
		}

		/// <summary>Replaces the groups by the layout in the array: UTF-8 XML of nested
		/// &lt;Sequence Direction="Horizontal|Vertical"&gt; and empty &lt;Leaf/&gt; elements under a
		/// &lt;TabbedGroups&gt; root whose Direction is the root sequence's. The pages are left to the caller.</summary>
		public void LoadConfigFromArray(byte[] aData)
		{
			XmlDocument cDocument = new XmlDocument();
			using (MemoryStream cStream = new MemoryStream(aData))
				cDocument.Load(cStream);
			XmlElement cRoot = cDocument.DocumentElement;
			if (cRoot == null || cRoot.Name != "TabbedGroups")
				throw new FormatException("Not a tabbed groups layout.");
			bool bAtLeastOne = m_bAtLeastOneLeaf;
			m_bAtLeastOneLeaf = false;
			m_cRoot.Clear();
			m_bAtLeastOneLeaf = bAtLeastOne;
			m_cRoot.Direction = ReadDirection(cRoot);
			Fill(m_cRoot, cRoot);
			if (m_bAtLeastOneLeaf && FirstLeaf() == null)
				m_cRoot.AddNewLeaf();
			m_cActiveLeaf = FirstLeaf();
			GroupsChanged();
		}

		private static LayoutDirection ReadDirection(XmlElement cElement)
		{
			string sDirection = cElement.GetAttribute("Direction");
			return sDirection.Length == 0 ? LayoutDirection.Horizontal : (LayoutDirection)Enum.Parse(typeof(LayoutDirection), sDirection);
		}

		private static void Fill(TabGroupSequence cSequence, XmlElement cElement)
		{
			foreach (XmlElement cChild in cElement.ChildNodes.OfType<XmlElement>())
			{
				if (cChild.Name == "Leaf")
					cSequence.AddNewLeaf();
				else if (cChild.Name == "Sequence")
					Fill(cSequence.AddNewSequence(ReadDirection(cChild)), cChild);
				else
					throw new FormatException("Unknown element in a tabbed groups layout: " + cChild.Name);
			}
		}
	}
}
