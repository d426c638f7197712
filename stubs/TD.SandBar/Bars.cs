// Stand-in for the TD.SandBar component library: toolbars, menu bar, status bar and their containers on Windows Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TD.SandBar
{
	/// <summary>What a toolbar does with items that find no room.</summary>
	public enum ToolBarOverflow
	{
		None,
		AllowHide,
		CrossAxis,
		Never
	}

	/// <summary>A bar that can sit in a toolbar container: it has an identity and a line in its container.</summary>
	internal interface IDockedBar
	{
		Guid Guid { get; set; }
		int DockLine { get; set; }
	}

	/// <summary>A toolbar: a row of buttons, labels, combo boxes and drop-down menus.</summary>
	public class ToolBar : ToolStrip, IDockedBar
	{
		private readonly ItemCollection m_cItems;
		private Guid m_cGuid = Guid.NewGuid();
		private int m_iDockLine;
		private bool m_bAddRemoveButtonsVisible = true;
		private bool m_bClosable = true;
		private bool m_bMovable = true;
		private bool m_bResizable = true;
		private bool m_bTearable = true;
		private ToolBarOverflow m_eOverflow = ToolBarOverflow.AllowHide;

		public ToolBar()
		{
			m_cItems = new ItemCollection(() => base.Items);
			GripStyle = ToolStripGripStyle.Hidden;
			// A toolbar writes in the font of the other controls of its form, not in the larger menu font.
			Font = Control.DefaultFont;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new ItemCollection Items
		{
			get { return m_cItems; }
		}

		public Guid Guid
		{
			get { return m_cGuid; }
			set { m_cGuid = value; }
		}

		/// <summary>The line of its container the toolbar sits on; line 0 is nearest the form's edge.</summary>
		public int DockLine
		{
			get { return m_iDockLine; }
			set
			{
				m_iDockLine = value;
				(Parent as ToolBarContainer)?.Arrange();
			}
		}

		public bool AddRemoveButtonsVisible
		{
			get { return m_bAddRemoveButtonsVisible; }
			set { m_bAddRemoveButtonsVisible = value; }
		}

		/// <summary>Whether the user may hide the toolbar from its container's context menu.</summary>
		public bool Closable
		{
			get { return m_bClosable; }
			set { m_bClosable = value; }
		}

		public bool Movable
		{
			get { return m_bMovable; }
			set { m_bMovable = value; }
		}

		public bool Resizable
		{
			get { return m_bResizable; }
			set { m_bResizable = value; }
		}

		public bool Tearable
		{
			get { return m_bTearable; }
			set { m_bTearable = value; }
		}

		/// <summary>Lays out the items; under Mono an item back from the overflow menu can keep its place
		/// there, over the first items, and one more layout puts it in its line.</summary>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			if (m_bRelayout)
				return;
			bool bHorizontal = Orientation == Orientation.Horizontal;
			int iEnd = int.MinValue;
			foreach (ToolStripItem cItem in base.Items)
			{
				if (cItem.Placement != ToolStripItemPlacement.Main || !cItem.Available || cItem.Alignment != ToolStripItemAlignment.Left)
					continue;
				if ((bHorizontal ? cItem.Bounds.Left : cItem.Bounds.Top) < iEnd)
				{
					m_bRelayout = true;
					try
					{
						base.OnLayout(e);
					}
					finally
					{
						m_bRelayout = false;
					}
					return;
				}
				iEnd = bHorizontal ? cItem.Bounds.Right : cItem.Bounds.Bottom;
			}
		}

		private bool m_bRelayout;

		/// <summary>Items that find no room go to an overflow menu unless this is Never or None; then a bar
		/// outside a toolbar container wraps them onto more rows, so that each stays in reach.</summary>
		public ToolBarOverflow Overflow
		{
			get { return m_eOverflow; }
			set
			{
				m_eOverflow = value;
				CanOverflow = value == ToolBarOverflow.AllowHide || value == ToolBarOverflow.CrossAxis;
				if (!CanOverflow && !(Parent is ToolBarContainer))
					LayoutStyle = ToolStripLayoutStyle.Flow;
			}
		}
	}

	/// <summary>The menu bar of a form.</summary>
	public class MenuBar : MenuStrip, IDockedBar
	{
		private readonly ItemCollection m_cItems;
		private Guid m_cGuid = Guid.NewGuid();
		private int m_iDockLine;
		private Form m_cOwnerForm;

		public MenuBar()
		{
			m_cItems = new ItemCollection(() => base.Items);
			m_cItems.Rebuilt = () =>
			{
				MdiWindowListItem = null;
				foreach (ToolbarItemBase cItem in m_cItems)
					if (cItem is MenuBarItem cBarItem && cBarItem.MdiWindowList)
						MdiWindowListItem = (ToolStripMenuItem)cBarItem.StripItem;
			};
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new ItemCollection Items
		{
			get { return m_cItems; }
		}

		public Guid Guid
		{
			get { return m_cGuid; }
			set { m_cGuid = value; }
		}

		public int DockLine
		{
			get { return m_iDockLine; }
			set
			{
				m_iDockLine = value;
				(Parent as ToolBarContainer)?.Arrange();
			}
		}

		/// <summary>The form whose menu this is.</summary>
		public Form OwnerForm
		{
			get { return m_cOwnerForm; }
			set
			{
				m_cOwnerForm = value;
				if (value != null)
					value.MainMenuStrip = this;
			}
		}
	}

	/// <summary>The status bar of a form: a row of text items.</summary>
	public class StatusBar : StatusStrip
	{
		private readonly ItemCollection m_cItems;
		private Guid m_cGuid = Guid.NewGuid();
		private Form m_cOwnerForm;

		public StatusBar()
		{
			m_cItems = new ItemCollection(() => base.Items);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new ItemCollection Items
		{
			get { return m_cItems; }
		}

		public Guid Guid
		{
			get { return m_cGuid; }
			set { m_cGuid = value; }
		}

		public Form OwnerForm
		{
			get { return m_cOwnerForm; }
			set { m_cOwnerForm = value; }
		}
	}

	/// <summary>A strip along one edge of a form that holds toolbars and menu bars, one line each.</summary>
	public class ToolBarContainer : Panel
	{
		private Guid m_cGuid = Guid.NewGuid();
		private SandBarManager m_cManager;

		public ToolBarContainer()
		{
			Dock = DockStyle.Top;
		}

		public Guid Guid
		{
			get { return m_cGuid; }
			set { m_cGuid = value; }
		}

		public SandBarManager Manager
		{
			get { return m_cManager; }
			set
			{
				m_cManager?.Containers.Remove(this);
				m_cManager = value;
				if (value != null && !value.Containers.Contains(this))
					value.Containers.Add(this);
				UpdateContextMenu();
			}
		}

		/// <summary>The bars this container holds, nearest the form's edge first.</summary>
		internal IEnumerable<Control> Bars
		{
			get { return Controls.Cast<Control>().Reverse().Where(c => c is IDockedBar); }
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			DockBar(e.Control);
			Arrange();
		}

		protected override void OnDockChanged(EventArgs e)
		{
			base.OnDockChanged(e);
			foreach (Control cControl in Controls)
				DockBar(cControl);
			PerformLayout();
		}

		private void DockBar(Control cControl)
		{
			if (!(cControl is ToolStrip cStrip))
				return;
			bool bVertical = Dock == DockStyle.Left || Dock == DockStyle.Right;
			cStrip.Dock = bVertical ? DockStyle.Left : DockStyle.Top;
			cStrip.LayoutStyle = bVertical ? ToolStripLayoutStyle.VerticalStackWithOverflow : ToolStripLayoutStyle.HorizontalStackWithOverflow;
		}

		/// <summary>Orders the bars by their dock line: the control docked first sits nearest the form's edge.</summary>
		internal void Arrange()
		{
			List<Control> cBars = Controls.Cast<Control>().Where(c => c is IDockedBar).ToList();
			// Docking lays out the last child first, so line 0 goes last.
			List<Control> cOrdered = cBars.Select((c, i) => new { c, i })
				.OrderByDescending(x => ((IDockedBar)x.c).DockLine).ThenBy(x => x.i).Select(x => x.c).ToList();
			for (int i = 0; i < cOrdered.Count; i++)
				Controls.SetChildIndex(cOrdered[i], i);
			PerformLayout();
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			bool bVertical = Dock == DockStyle.Left || Dock == DockStyle.Right;
			int iExtent = 0;
			foreach (Control cControl in Controls)
				if (cControl.Visible)
					iExtent += bVertical ? cControl.Width : cControl.Height;
			if (bVertical && Width != iExtent)
				Width = iExtent;
			else if (!bVertical && Dock != DockStyle.Fill && Height != iExtent)
				Height = iExtent;
		}

		internal void UpdateContextMenu()
		{
			if (m_cManager == null || !m_cManager.EnableContextMenu)
			{
				ContextMenuStrip = null;
				return;
			}
			ContextMenuStrip cMenu = new ContextMenuStrip();
			cMenu.Opening += (sender, e) => m_cManager.FillContextMenu(cMenu);
			ContextMenuStrip = cMenu;
		}
	}

	/// <summary>Manages the toolbar containers of a form: their context menu and the saved layout of their bars.</summary>
	public class SandBarManager : Component
	{
		private Form m_cOwnerForm;
		private bool m_bEnableContextMenu = true;
		internal readonly List<ToolBarContainer> Containers = new List<ToolBarContainer>();

		public SandBarManager()
		{
		}

		public SandBarManager(IContainer cContainer)
		{
			cContainer.Add(this);
		}

		public Form OwnerForm
		{
			get { return m_cOwnerForm; }
			set { m_cOwnerForm = value; }
		}

		/// <summary>Whether a right click on a container lists its toolbars to show or hide.</summary>
		public bool EnableContextMenu
		{
			get { return m_bEnableContextMenu; }
			set
			{
				m_bEnableContextMenu = value;
				foreach (ToolBarContainer cContainer in Containers)
					cContainer.UpdateContextMenu();
			}
		}

		internal void FillContextMenu(ContextMenuStrip cMenu)
		{
			cMenu.Items.Clear();
			foreach (ToolBarContainer cContainer in Containers)
				foreach (Control cBar in cContainer.Bars)
				{
					if (!(cBar is ToolBar cToolBar))
						continue;
					ToolStripMenuItem cItem = new ToolStripMenuItem(cToolBar.Text.Length > 0 ? cToolBar.Text : cToolBar.Name);
					cItem.Checked = cToolBar.Visible;
					cItem.Enabled = cToolBar.Closable;
					cItem.Click += (sender, e) => cToolBar.Visible = !cToolBar.Visible;
					cMenu.Items.Add(cItem);
				}
		}

		/// <summary>The layout of every bar: its container, its line and, when asked, whether it shows.
		/// One bar a line: bar guid, container guid, dock line[, visible].</summary>
		public string GetLayout(bool bIncludeVisibility)
		{
			List<string> cLines = new List<string>();
			foreach (ToolBarContainer cContainer in Containers)
				foreach (Control cBar in cContainer.Bars)
				{
					IDockedBar cDocked = (IDockedBar)cBar;
					string sLine = cDocked.Guid.ToString() + "," + cContainer.Guid.ToString() + "," + cDocked.DockLine;
					if (bIncludeVisibility)
						sLine += "," + cBar.Visible;
					cLines.Add(sLine);
				}
			return string.Join("\n", cLines);
		}

		/// <summary>Puts each bar named in a layout from GetLayout back in its container, line and visibility.</summary>
		public void SetLayout(string sLayout)
		{
			if (sLayout == null)
				throw new ArgumentNullException(nameof(sLayout));
			Dictionary<Guid, ToolBarContainer> cContainers = Containers.ToDictionary(c => c.Guid);
			Dictionary<Guid, Control> cBars = new Dictionary<Guid, Control>();
			foreach (ToolBarContainer cContainer in Containers)
				foreach (Control cBar in cContainer.Bars)
					cBars[((IDockedBar)cBar).Guid] = cBar;

			foreach (string sLine in sLayout.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] cParts = sLine.Trim().Split(',');
				if (cParts.Length < 3 || !Guid.TryParse(cParts[0], out Guid cBarGuid) || !Guid.TryParse(cParts[1], out Guid cContainerGuid)
					|| !int.TryParse(cParts[2], out int iLine))
					throw new FormatException("Not a toolbar layout: " + sLine);
				if (!cBars.TryGetValue(cBarGuid, out Control cBar) || !cContainers.TryGetValue(cContainerGuid, out ToolBarContainer cTarget))
					continue;
				if (cBar.Parent != cTarget)
					cTarget.Controls.Add(cBar);
				((IDockedBar)cBar).DockLine = iLine;
				if (cParts.Length > 3 && bool.TryParse(cParts[3], out bool bVisible))
					cBar.Visible = bVisible;
			}
		}
	}
}
