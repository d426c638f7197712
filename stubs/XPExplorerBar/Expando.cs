// Stand-in for the XPExplorerBar component library: a group with a title bar that shows its controls and can collapse to the title.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace XPExplorerBar
{
	/// <summary>The controls an expando shows below its title.</summary>
	public class ItemCollection : Collection<Control>
	{
		private readonly Expando m_cOwner;

		internal ItemCollection(Expando cOwner)
		{
			m_cOwner = cOwner;
		}

		public void AddRange(Control[] cControls)
		{
			foreach (Control cControl in cControls)
				Add(cControl);
		}

		protected override void InsertItem(int index, Control item)
		{
			base.InsertItem(index, item);
			m_cOwner.Controls.Add(item);
		}

		protected override void RemoveItem(int index)
		{
			m_cOwner.Controls.Remove(this[index]);
			base.RemoveItem(index);
		}

		protected override void SetItem(int index, Control item)
		{
			RemoveItem(index);
			InsertItem(index, item);
		}

		protected override void ClearItems()
		{
			foreach (Control cControl in this)
				m_cOwner.Controls.Remove(cControl);
			base.ClearItems();
		}
	}

	/// <summary>A group of controls under a title bar; clicking the title collapses it to the bar and expands it again.</summary>
	[ToolboxItem(false)]
	public class Expando : Panel, ISupportInitialize
	{
		private const int TitleHeight = 25;
		private readonly ItemCollection m_cItems;
		private bool m_bCanCollapse = true;
		private bool m_bCollapsed;
		private bool m_bSpecialGroup;
		private int m_iExpandedHeight = 100;

		private bool m_bShown = true;

		/// <summary>Fired after the group collapses or expands.</summary>
		internal event EventHandler StateChanged;

		public Expando()
		{
			m_cItems = new ItemCollection(this);
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
			BackColor = SystemColors.Window;
			Height = m_iExpandedHeight;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ItemCollection Items
		{
			get { return m_cItems; }
		}

		/// <summary>Whether a click on the title collapses the group.</summary>
		public bool CanCollapse
		{
			get { return m_bCanCollapse; }
			set
			{
				m_bCanCollapse = value;
				if (!value)
					Collapsed = false;
				Invalidate();
			}
		}

		internal bool Collapsed
		{
			get { return m_bCollapsed; }
			set
			{
				if (value == m_bCollapsed || (value && !m_bCanCollapse))
					return;
				m_bCollapsed = value;
				// A collapsed group keeps only its title bar in view; its items are clipped, not hidden.
				Height = value ? TitleHeight : m_iExpandedHeight;
				Invalidate();
				StateChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>A special group draws its title bar highlighted.</summary>
		public bool SpecialGroup
		{
			get { return m_bSpecialGroup; }
			set { m_bSpecialGroup = value; Invalidate(); }
		}

		/// <summary>The height of the group while it is expanded.</summary>
		public int ExpandedHeight
		{
			get { return m_iExpandedHeight; }
			set
			{
				m_iExpandedHeight = value;
				if (!m_bCollapsed)
					Height = value;
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle cTitle = new Rectangle(0, 0, Width, TitleHeight);
			Color cBack = m_bSpecialGroup ? SystemColors.ActiveCaption : SystemColors.InactiveCaption;
			Color cText = m_bSpecialGroup ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText;
			using (SolidBrush cBrush = new SolidBrush(cBack))
				e.Graphics.FillRectangle(cBrush, cTitle);
			using (Font cFont = new Font(Font, FontStyle.Bold))
				TextRenderer.DrawText(e.Graphics, Text, cFont, new Rectangle(8, 0, Width - 32, TitleHeight), cText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			if (m_bCanCollapse)
				TextRenderer.DrawText(e.Graphics, m_bCollapsed ? "\u25BC" : "\u25B2", Font, new Rectangle(Width - 24, 0, 20, TitleHeight), cText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
			e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (e.Button == MouseButtons.Left && e.Y < TitleHeight && m_bCanCollapse)
				Collapsed = !m_bCollapsed;
		}

		/// <summary>Whether the group itself is set to show, whatever its pane does.</summary>
		internal bool Shown
		{
			get { return m_bShown; }
		}

		protected override void SetVisibleCore(bool value)
		{
			m_bShown = value;
			base.SetVisibleCore(value);
			Parent?.PerformLayout();
		}

		public void BeginInit()
		{
			SuspendLayout();
		}

		public void EndInit()
		{
			ResumeLayout(false);
		}
	}
}
