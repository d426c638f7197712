// Stand-in for the GlacialTreeList item classes: columns, sub-items and their collections.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GlacialComponents.Controls.GTLCommon;

namespace GlacialComponents.Controls.GlacialTreeList
{
	/// <summary>A column of the tree list: its header, width and how its cells show and sort.</summary>
	[ToolboxItem(false), DesignTimeVisible(false)]
	public class GTLColumn : Component
	{
		private string m_sText = "";
		private int m_nWidth = 100;
		private bool m_bVisible = true;
		private bool m_bCheckBoxes;

		internal GTLColumnCollection Owner;

		public GTLColumn() { }

		public GTLColumn(string sText) { m_sText = sText ?? ""; }

		public string Name { get; set; } = "";

		public string Text
		{
			get { return m_sText; }
			set { m_sText = value ?? ""; Changed(); }
		}

		public int Width
		{
			get { return m_nWidth; }
			set { m_nWidth = Math.Max(0, value); Changed(); }
		}

		public bool Visible
		{
			get { return m_bVisible; }
			set { m_bVisible = value; Changed(); }
		}

		public bool CheckBoxes
		{
			get { return m_bCheckBoxes; }
			set { m_bCheckBoxes = value; Changed(); }
		}

		public HorizontalAlignment CheckBoxAlign { get; set; } = HorizontalAlignment.Left;
		public int ImageIndex { get; set; } = -1;
		public ContentAlignment TextAlignment { get; set; } = ContentAlignment.MiddleLeft;
		public Color ForeColor { get; set; } = Color.Empty;
		public Color BackColor { get; set; } = Color.Empty;
		public SortTypes SortType { get; set; } = SortTypes.None;
		public GSortDirectionTypes SortDirection { get; set; } = GSortDirectionTypes.NoSort;
		public ItemComparerTypes ItemComparerType { get; set; } = ItemComparerTypes.String;
		public GEmbeddedControlTypes EmbeddedControlType { get; set; } = GEmbeddedControlTypes.None;
		public GEmbeddedDisplayConditions EmbeddedDisplayConditions { get; set; } = GEmbeddedDisplayConditions.None;

		/// <summary>The control type made for a cell where it is given, whatever the EmbeddedControlType.</summary>
		public Type EmbeddedControlTemplateType { get; set; }

		/// <summary>The list this column belongs to, or null.</summary>
		[Browsable(false)]
		public GlacialTreeList GlacialTreeList { get { return Owner?.Owner; } }

		/// <summary>Its position among the list's columns.</summary>
		[Browsable(false)]
		public int Index { get { return Owner == null ? -1 : Owner.IndexOf(this); } }

		/// <summary>Flips the direction the column sorts in (none becomes ascending).</summary>
		public void ToggleSortDirection()
		{
			SortDirection = SortDirection == GSortDirectionTypes.Ascending ? GSortDirectionTypes.Descending : GSortDirectionTypes.Ascending;
		}

		/// <summary>Sorts the nodes (and their children) by this column's cells, in its direction.</summary>
		public void Sort(GTLTreeNodeCollection cNodes)
		{
			if (cNodes == null)
				return;
			cNodes.SortBy(Index < 0 ? 0 : Index, ItemComparerType == ItemComparerTypes.Integer, SortDirection != GSortDirectionTypes.Descending);
			GlacialTreeList?.Invalidate();
		}

		private void Changed()
		{
			GlacialTreeList cList = GlacialTreeList;
			if (cList != null)
				cList.Invalidate();
		}
	}

	/// <summary>The columns of a tree list, by index or by name.</summary>
	public class GTLColumnCollection : CollectionBase
	{
		internal readonly GlacialTreeList Owner;

		public GTLColumnCollection(GlacialTreeList cOwner) { Owner = cOwner; }

		public GTLColumn this[int index] { get { return (GTLColumn)List[index]; } }

		/// <summary>The column with that name, or null.</summary>
		public GTLColumn this[string sName]
		{
			get
			{
				int i = GetColumnIndex(sName);
				return i < 0 ? null : this[i];
			}
		}

		/// <summary>The columns that are shown, in order.</summary>
		public ArrayList VisibleColumns
		{
			get
			{
				ArrayList cVisible = new ArrayList();
				foreach (GTLColumn cColumn in List)
					if (cColumn.Visible)
						cVisible.Add(cColumn);
				return cVisible;
			}
		}

		public int Add(GTLColumn cColumn) { return List.Add(cColumn); }

		public GTLColumn Add(string sText, int nWidth)
		{
			GTLColumn cColumn = new GTLColumn(sText);
			cColumn.Width = nWidth;
			Add(cColumn);
			return cColumn;
		}

		public void AddRange(GTLColumn[] acColumns)
		{
			foreach (GTLColumn cColumn in acColumns)
				Add(cColumn);
		}

		public void Insert(int index, GTLColumn cColumn) { List.Insert(index, cColumn); }
		public void Remove(GTLColumn cColumn) { List.Remove(cColumn); }
		public bool Contains(GTLColumn cColumn) { return List.Contains(cColumn); }
		public int IndexOf(GTLColumn cColumn) { return List.IndexOf(cColumn); }

		/// <summary>The index of the column with that name, or -1.</summary>
		public int GetColumnIndex(string sName)
		{
			for (int i = 0; i < List.Count; i++)
				if (string.Equals(((GTLColumn)List[i]).Name, sName, StringComparison.Ordinal))
					return i;
			return -1;
		}

		protected override void OnInsertComplete(int index, object value) { ((GTLColumn)value).Owner = this; Owner?.Invalidate(); }
		protected override void OnRemoveComplete(int index, object value) { ((GTLColumn)value).Owner = null; Owner?.Invalidate(); }
		protected override void OnClearComplete() { Owner?.Invalidate(); }
	}

	/// <summary>One cell of a node: text, check box state, tag and an embedded control while one is shown.</summary>
	public class GTLSubItem
	{
		private string m_sText = "";
		private CheckState m_eCheckState = CheckState.Unchecked;

		internal GTLTreeNode Node;

		public GTLSubItem() { }

		public GTLSubItem(string sText) { m_sText = sText ?? ""; }

		public string Text
		{
			get { return m_sText; }
			set { m_sText = value ?? ""; Node?.Changed(); }
		}

		public object Tag { get; set; }
		public Font Font { get; set; }
		public Color ForeColor { get; set; } = Color.Empty;
		public Color BackColor { get; set; } = Color.Empty;
		public int ImageIndex { get; set; } = -1;

		/// <summary>A picture drawn in the cell, placed by ImageAlignment.</summary>
		public Image Image { get; set; }
		public HorizontalAlignment ImageAlignment { get; set; } = HorizontalAlignment.Left;

		/// <summary>The embedded control shown over this cell, or null while none is.</summary>
		public Control Control { get; set; }

		/// <summary>The width in pixels the text took when it was last drawn.</summary>
		public int LastMaxWidth { get; internal set; }

		public bool Checked
		{
			get { return m_eCheckState == CheckState.Checked; }
			set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
		}

		/// <summary>Setting a new state tells the list, which raises AfterCheck.</summary>
		public CheckState CheckState
		{
			get { return m_eCheckState; }
			set
			{
				if (m_eCheckState == value)
					return;
				m_eCheckState = value;
				if (Node != null)
				{
					Node.Changed();
					Node.GlacialTreeList?.RaiseAfterCheck(Node, Node.SubItems.IndexOf(this));
				}
			}
		}

		public override string ToString() { return m_sText; }
	}

	/// <summary>The cells of a node, by index or by column name.</summary>
	public class GTLSubItemCollection : CollectionBase
	{
		private readonly GTLTreeNode m_cNode;

		public GTLSubItemCollection(GTLTreeNode cNode) { m_cNode = cNode; }

		/// <summary>The cell at that index, or null past the last one.</summary>
		public GTLSubItem this[int index]
		{
			get { return index >= 0 && index < Count ? (GTLSubItem)List[index] : null; }
			set { List[index] = value; }
		}

		/// <summary>The cell under the column of that name (made if the node has too few), or null when no column has that name.</summary>
		public GTLSubItem this[string sColumnName]
		{
			get
			{
				GlacialTreeList cList = m_cNode.GlacialTreeList;
				int i = cList == null ? -1 : cList.Columns.GetColumnIndex(sColumnName);
				if (i < 0)
					return null;
				while (Count <= i)
					Add(new GTLSubItem());
				return this[i];
			}
		}

		public int Add(GTLSubItem cItem) { return List.Add(cItem); }
		public GTLSubItem Add(string sText)
		{
			GTLSubItem cItem = new GTLSubItem(sText);
			Add(cItem);
			return cItem;
		}
		public void AddRange(GTLSubItem[] acItems) { foreach (GTLSubItem cItem in acItems) Add(cItem); }
		/// <summary>Puts the cell at that index, padding with empty cells up to it.</summary>
		public void Insert(int index, GTLSubItem cItem)
		{
			while (Count < index)
				Add(new GTLSubItem());
			List.Insert(index, cItem);
		}

		public GTLSubItem Insert(int index, string sText)
		{
			GTLSubItem cItem = new GTLSubItem(sText);
			Insert(index, cItem);
			return cItem;
		}

		public void Remove(GTLSubItem cItem) { List.Remove(cItem); }
		public int IndexOf(GTLSubItem cItem) { return List.IndexOf(cItem); }

		protected override void OnInsertComplete(int index, object value) { ((GTLSubItem)value).Node = m_cNode; m_cNode.Changed(); }
		protected override void OnSetComplete(int index, object oldValue, object newValue) { ((GTLSubItem)newValue).Node = m_cNode; m_cNode.Changed(); }
		protected override void OnRemoveComplete(int index, object value) { ((GTLSubItem)value).Node = null; m_cNode.Changed(); }
	}
}
