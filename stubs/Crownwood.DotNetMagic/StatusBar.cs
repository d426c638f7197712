// Stand-in for the Crownwood.DotNetMagic component library: a status bar of text panels on Windows Forms.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;

namespace Crownwood.DotNetMagic.Controls
{
	/// <summary>A panel of a status bar that shows a piece of text.</summary>
	[ToolboxItem(false)]
	public class StatusPanel : StatusBarPanel
	{
		/// <summary>How the panel's width follows its text or the room left over.</summary>
		public StatusBarPanelAutoSize AutoSizing
		{
			get { return AutoSize; }
			set { AutoSize = value; }
		}
	}

	/// <summary>The panels of a status bar, in the order they show.</summary>
	public class StatusPanelCollection : Collection<StatusPanel>
	{
		private readonly StatusBar.StatusBarPanelCollection m_cPanels;

		internal StatusPanelCollection(StatusBar.StatusBarPanelCollection cPanels)
		{
			m_cPanels = cPanels;
		}

		public void AddRange(StatusPanel[] cPanels)
		{
			foreach (StatusPanel cPanel in cPanels)
				Add(cPanel);
		}

		protected override void InsertItem(int index, StatusPanel item)
		{
			base.InsertItem(index, item);
			m_cPanels.Insert(index, item);
		}

		protected override void RemoveItem(int index)
		{
			m_cPanels.Remove(this[index]);
			base.RemoveItem(index);
		}

		protected override void SetItem(int index, StatusPanel item)
		{
			RemoveItem(index);
			InsertItem(index, item);
		}

		protected override void ClearItems()
		{
			m_cPanels.Clear();
			base.ClearItems();
		}
	}

	/// <summary>A status bar along the bottom of a form that shows its panels side by side.</summary>
	public class StatusBarControl : StatusBar
	{
		private readonly StatusPanelCollection m_cStatusPanels;
		private VisualStyle m_eStyle = VisualStyle.IDE2005;

		public StatusBarControl()
		{
			m_cStatusPanels = new StatusPanelCollection(Panels);
			ShowPanels = true;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public StatusPanelCollection StatusPanels
		{
			get { return m_cStatusPanels; }
		}

		public VisualStyle Style
		{
			get { return m_eStyle; }
			set { m_eStyle = value; }
		}
	}
}
