// Stand-in for the TD.SandBar component library: menu items built on Windows Forms tool strip menu items.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TD.SandBar
{
	/// <summary>Data of a menu's BeforePopup event.</summary>
	public class MenuPopupEventArgs : EventArgs
	{
	}

	/// <summary>An item that holds sub-items and shows them as a drop-down menu.</summary>
	public abstract class MenuItemBase : ToolbarItemBase
	{
		public delegate void BeforePopupEventHandler(object sender, MenuPopupEventArgs e);

		private readonly ItemCollection m_cItems;
		private Shortcut m_eShortcut = Shortcut.None;

		/// <summary>Fired just before the item's sub-items show.</summary>
		public event BeforePopupEventHandler BeforePopup;

		protected MenuItemBase()
		{
			ToolStripDropDownItem cDropDown = (ToolStripDropDownItem)StripItem;
			m_cItems = new ItemCollection(() => cDropDown.DropDownItems);
			cDropDown.DropDownOpening += (sender, e) => OnBeforePopup(new MenuPopupEventArgs());
		}

		protected virtual void OnBeforePopup(MenuPopupEventArgs e)
		{
			BeforePopup?.Invoke(this, e);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ItemCollection Items
		{
			get { return m_cItems; }
		}

		public Shortcut Shortcut
		{
			get { return m_eShortcut; }
			set
			{
				m_eShortcut = value;
				if (StripItem is ToolStripMenuItem cMenuItem)
					cMenuItem.ShortcutKeys = (Keys)value;
			}
		}

		/// <summary>Opens the item's drop-down menu.</summary>
		public void Show()
		{
			((ToolStripDropDownItem)StripItem).ShowDropDown();
		}
	}

	/// <summary>An entry of a menu; it can be checked and hold a sub-menu.</summary>
	public class MenuButtonItem : MenuItemBase
	{
		public MenuButtonItem()
		{
		}

		public MenuButtonItem(string sText)
		{
			Text = sText;
		}

		protected override ToolStripItem CreateStripItem()
		{
			return new ToolStripMenuItem();
		}

		public bool Checked
		{
			get { return ((ToolStripMenuItem)StripItem).Checked; }
			set { ((ToolStripMenuItem)StripItem).Checked = value; }
		}
	}

	/// <summary>A top-level entry of a menu bar.</summary>
	public class MenuBarItem : MenuItemBase
	{
		private bool m_bMdiWindowList;

		public MenuBarItem()
		{
		}

		public MenuBarItem(string sText)
		{
			Text = sText;
		}

		protected override ToolStripItem CreateStripItem()
		{
			return new ToolStripMenuItem();
		}

		/// <summary>When set, the menu lists the owner form's MDI child windows.</summary>
		public bool MdiWindowList
		{
			get { return m_bMdiWindowList; }
			set
			{
				m_bMdiWindowList = value;
				if (StripItem.Owner is MenuStrip cStrip)
					cStrip.MdiWindowListItem = value ? (ToolStripMenuItem)StripItem : null;
			}
		}
	}

	/// <summary>A toolbar button that opens a menu.</summary>
	public class DropDownMenuItem : MenuItemBase
	{
		protected override ToolStripItem CreateStripItem()
		{
			return new ToolStripDropDownButton();
		}
	}
}
