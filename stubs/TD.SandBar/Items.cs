// Stand-in for the TD.SandBar component library: toolbar and menu items built on Windows Forms tool strip items.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TD.SandBar
{
	/// <summary>An item of a toolbar, menu bar, menu or status bar; it shows through a tool strip item it owns.</summary>
	[ToolboxItem(false)]
	public abstract class ToolbarItemBase : Component
	{
		private readonly ToolStripItem m_cStripItem;
		private string m_sText = "";
		private string m_sToolTipText = "";
		private bool m_bEnabled = true;
		private bool m_bVisible = true;
		private bool m_bBeginGroup;
		private Image m_cImage;
		private int m_iImageIndex = -1;
		private object m_cTag;

		internal ItemCollection Owner;

		/// <summary>Fired when the user clicks the item.</summary>
		public event EventHandler Activate;

		protected ToolbarItemBase()
		{
			m_cStripItem = CreateStripItem();
			m_cStripItem.Click += (sender, e) => OnActivate(EventArgs.Empty);
		}

		/// <summary>Makes the tool strip item that shows this item.</summary>
		protected abstract ToolStripItem CreateStripItem();

		/// <summary>The tool strip item that shows this item.</summary>
		[Browsable(false)]
		public ToolStripItem StripItem
		{
			get { return m_cStripItem; }
		}

		protected virtual void OnActivate(EventArgs e)
		{
			Activate?.Invoke(this, e);
		}

		[Localizable(true)]
		public virtual string Text
		{
			get { return m_sText; }
			set
			{
				m_sText = value ?? "";
				m_cStripItem.Text = m_sText;
			}
		}

		[Localizable(true)]
		public string ToolTipText
		{
			get { return m_sToolTipText; }
			set
			{
				m_sToolTipText = value ?? "";
				m_cStripItem.ToolTipText = m_sToolTipText;
			}
		}

		public bool Enabled
		{
			get { return m_bEnabled; }
			set
			{
				m_bEnabled = value;
				m_cStripItem.Enabled = value;
			}
		}

		public bool Visible
		{
			get { return m_bVisible; }
			set
			{
				m_bVisible = value;
				m_cStripItem.Available = value;
				Owner?.Rebuild();
			}
		}

		/// <summary>When set, a separator is drawn before the item.</summary>
		public bool BeginGroup
		{
			get { return m_bBeginGroup; }
			set
			{
				m_bBeginGroup = value;
				Owner?.Rebuild();
			}
		}

		[Localizable(true)]
		public Image Image
		{
			get { return m_cImage; }
			set
			{
				m_cImage = value;
				m_cStripItem.Image = value;
			}
		}

		public int ImageIndex
		{
			get { return m_iImageIndex; }
			set
			{
				m_iImageIndex = value;
				m_cStripItem.ImageIndex = value;
			}
		}

		public object Tag
		{
			get { return m_cTag; }
			set { m_cTag = value; }
		}

		public override string ToString()
		{
			return m_sText;
		}
	}

	/// <summary>The items of a bar or a menu, in the order they show.</summary>
	public class ItemCollection : Collection<ToolbarItemBase>
	{
		private readonly Func<ToolStripItemCollection> m_cTarget;

		/// <summary>Called after the strip's items were put back.</summary>
		internal Action Rebuilt;

		internal ItemCollection(Func<ToolStripItemCollection> cTarget)
		{
			m_cTarget = cTarget;
		}

		public void AddRange(ToolbarItemBase[] cItems)
		{
			foreach (ToolbarItemBase cItem in cItems)
				Items.Add(Adopt(cItem));
			Rebuild();
		}

		protected override void InsertItem(int index, ToolbarItemBase item)
		{
			base.InsertItem(index, Adopt(item));
			Rebuild();
		}

		protected override void SetItem(int index, ToolbarItemBase item)
		{
			this[index].Owner = null;
			base.SetItem(index, Adopt(item));
			Rebuild();
		}

		protected override void RemoveItem(int index)
		{
			this[index].Owner = null;
			base.RemoveItem(index);
			Rebuild();
		}

		protected override void ClearItems()
		{
			foreach (ToolbarItemBase cItem in this)
				cItem.Owner = null;
			base.ClearItems();
			Rebuild();
		}

		private ToolbarItemBase Adopt(ToolbarItemBase cItem)
		{
			if (cItem == null)
				throw new ArgumentNullException(nameof(cItem));
			if (cItem.Owner != null && cItem.Owner != this)
				cItem.Owner.Remove(cItem);
			cItem.Owner = this;
			return cItem;
		}

		/// <summary>Puts the items' tool strip items, with a separator before each group, into the strip.</summary>
		internal void Rebuild()
		{
			ToolStripItemCollection cTarget = m_cTarget();
			cTarget.Clear();
			bool bAny = false;
			foreach (ToolbarItemBase cItem in this)
			{
				if (cItem.BeginGroup && bAny)
				{
					ToolStripSeparator cSeparator = new ToolStripSeparator();
					cSeparator.Available = cItem.Visible;
					cTarget.Add(cSeparator);
				}
				cTarget.Add(cItem.StripItem);
				bAny |= cItem.Visible;
			}
			Rebuilt?.Invoke();
		}
	}

	/// <summary>Space around an item; its sides can be set one by one.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ItemPadding
	{
		private readonly Action<System.Windows.Forms.Padding> m_cChanged;
		private int m_iLeft, m_iTop, m_iRight, m_iBottom;

		internal ItemPadding(Action<System.Windows.Forms.Padding> cChanged)
		{
			m_cChanged = cChanged;
		}

		public int Left { get { return m_iLeft; } set { m_iLeft = value; Changed(); } }
		public int Top { get { return m_iTop; } set { m_iTop = value; Changed(); } }
		public int Right { get { return m_iRight; } set { m_iRight = value; Changed(); } }
		public int Bottom { get { return m_iBottom; } set { m_iBottom = value; Changed(); } }

		private void Changed()
		{
			m_cChanged(new System.Windows.Forms.Padding(m_iLeft, m_iTop, m_iRight, m_iBottom));
		}
	}

	/// <summary>A push button on a toolbar; it can show a checked state.</summary>
	public class ButtonItem : ToolbarItemBase
	{
		private readonly ItemPadding m_cPadding;

		public ButtonItem()
		{
			m_cPadding = new ItemPadding(p => StripItem.Padding = p);
		}

		public ButtonItem(string sText) : this()
		{
			Text = sText;
		}

		protected override ToolStripItem CreateStripItem()
		{
			ToolStripButton cButton = new ToolStripButton();
			cButton.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
			return cButton;
		}

		public bool Checked
		{
			get { return ((ToolStripButton)StripItem).Checked; }
			set { ((ToolStripButton)StripItem).Checked = value; }
		}

		public ItemPadding Padding
		{
			get { return m_cPadding; }
		}
	}

	/// <summary>A piece of text on a toolbar.</summary>
	public class LabelItem : ToolbarItemBase
	{
		protected override ToolStripItem CreateStripItem()
		{
			return new ToolStripLabel();
		}
	}

	/// <summary>A combo box on a toolbar, with its text shown as a label before it.</summary>
	public class ComboBoxItem : ToolbarItemBase
	{
		private Panel m_cPanel;
		private Label m_cLabel;
		private ComboBox m_cComboBox;
		private int m_iMinimumControlWidth = 75;

		protected override ToolStripItem CreateStripItem()
		{
			m_cPanel = new Panel();
			m_cLabel = new Label();
			m_cLabel.AutoSize = true;
			m_cLabel.Dock = DockStyle.Left;
			m_cLabel.TextAlign = ContentAlignment.MiddleLeft;
			m_cComboBox = new ComboBox();
			m_cComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			m_cComboBox.Dock = DockStyle.Fill;
			m_cPanel.Controls.Add(m_cComboBox);
			m_cPanel.Controls.Add(m_cLabel);
			ToolStripControlHost cHost = new ToolStripControlHost(m_cPanel);
			cHost.AutoSize = false;
			m_cLabel.SizeChanged += (sender, e) => Resize();
			return cHost;
		}

		/// <summary>The combo box the item shows.</summary>
		public ComboBox ComboBox
		{
			get { return m_cComboBox; }
		}

		public ComboBox.ObjectCollection Items
		{
			get { return m_cComboBox.Items; }
		}

		/// <summary>The label shown before the combo box.</summary>
		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				m_cLabel.Text = base.Text;
				StripItem.Text = "";
				Resize();
			}
		}

		public int MinimumControlWidth
		{
			get { return m_iMinimumControlWidth; }
			set
			{
				m_iMinimumControlWidth = value;
				Resize();
			}
		}

		public int ControlHeight
		{
			get { return m_cComboBox.Height; }
			set
			{
				m_cComboBox.Height = value;
				Resize();
			}
		}

		private void Resize()
		{
			int iLabel = m_cLabel.Text.Length == 0 ? 0 : m_cLabel.PreferredWidth + 2;
			Size cSize = new Size(iLabel + m_iMinimumControlWidth, m_cComboBox.PreferredHeight);
			// The strip lays the host out at its control's preferred size, which the minimum size bounds.
			m_cPanel.MinimumSize = cSize;
			m_cPanel.Size = cSize;
			if (StripItem != null)
				StripItem.Size = cSize;
		}
	}

	/// <summary>A piece of text on a status bar; a stretched one takes the room left over.</summary>
	public class StatusBarItem : ToolbarItemBase
	{
		protected override ToolStripItem CreateStripItem()
		{
			ToolStripStatusLabel cLabel = new ToolStripStatusLabel();
			cLabel.TextAlign = ContentAlignment.MiddleLeft;
			return cLabel;
		}

		public bool Stretch
		{
			get { return ((ToolStripStatusLabel)StripItem).Spring; }
			set { ((ToolStripStatusLabel)StripItem).Spring = value; }
		}
	}
}
