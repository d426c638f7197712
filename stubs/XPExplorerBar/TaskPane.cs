// Stand-in for the XPExplorerBar component library: a scrolling pane that stacks its expandos one under another.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace XPExplorerBar
{
	/// <summary>Colours a task pane draws its background with.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class TaskPaneInfo
	{
		private readonly Control m_cOwner;
		private Color m_cGradientStartColor = SystemColors.Control;
		private Color m_cGradientEndColor = SystemColors.Control;

		internal TaskPaneInfo(Control cOwner)
		{
			m_cOwner = cOwner;
		}

		public Color GradientStartColor
		{
			get { return m_cGradientStartColor; }
			set { m_cGradientStartColor = value; m_cOwner.Invalidate(); }
		}

		public Color GradientEndColor
		{
			get { return m_cGradientEndColor; }
			set { m_cGradientEndColor = value; m_cOwner.Invalidate(); }
		}
	}

	/// <summary>The expandos of a task pane, top to bottom.</summary>
	public class ExpandoCollection : Collection<Expando>
	{
		private readonly TaskPane m_cOwner;

		internal ExpandoCollection(TaskPane cOwner)
		{
			m_cOwner = cOwner;
		}

		public void AddRange(Expando[] cExpandos)
		{
			foreach (Expando cExpando in cExpandos)
				Add(cExpando);
		}

		protected override void InsertItem(int index, Expando item)
		{
			base.InsertItem(index, item);
			item.StateChanged += m_cOwner.ExpandoChanged;
			m_cOwner.Controls.Add(item);
			m_cOwner.PerformLayout();
		}

		protected override void RemoveItem(int index)
		{
			Expando cExpando = this[index];
			cExpando.StateChanged -= m_cOwner.ExpandoChanged;
			m_cOwner.Controls.Remove(cExpando);
			base.RemoveItem(index);
			m_cOwner.PerformLayout();
		}

		protected override void SetItem(int index, Expando item)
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

	/// <summary>A pane that stacks its visible expandos one under another and scrolls when they do not fit.</summary>
	public class TaskPane : Panel, ISupportInitialize
	{
		private const int Gap = 8;
		private readonly ExpandoCollection m_cExpandos;
		private readonly TaskPaneInfo m_cCustomSettings;

		public TaskPane()
		{
			m_cExpandos = new ExpandoCollection(this);
			m_cCustomSettings = new TaskPaneInfo(this);
			AutoScroll = true;
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ExpandoCollection Expandos
		{
			get { return m_cExpandos; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TaskPaneInfo CustomSettings
		{
			get { return m_cCustomSettings; }
		}

		internal void ExpandoChanged(object sender, EventArgs e)
		{
			PerformLayout();
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			int y = Gap + AutoScrollPosition.Y;
			int iWidth = ClientSize.Width - 2 * Gap;
			foreach (Expando cExpando in m_cExpandos)
			{
				if (!cExpando.Shown)
					continue;
				cExpando.SetBounds(Gap, y, Math.Max(0, iWidth), cExpando.Height);
				y += cExpando.Height + Gap;
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (ClientRectangle.Width <= 0 || ClientRectangle.Height <= 0)
				return;
			using (LinearGradientBrush cBrush = new LinearGradientBrush(ClientRectangle, m_cCustomSettings.GradientStartColor, m_cCustomSettings.GradientEndColor, LinearGradientMode.Vertical))
				e.Graphics.FillRectangle(cBrush, ClientRectangle);
		}

		public void BeginInit()
		{
			SuspendLayout();
		}

		public void EndInit()
		{
			ResumeLayout(true);
		}
	}
}
