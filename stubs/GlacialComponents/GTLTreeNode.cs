// Stand-in for the GlacialTreeList node classes: a node with cells, child nodes, selection and expansion.
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;

namespace GlacialComponents.Controls.GlacialTreeList
{
	/// <summary>A row of the tree list: cells (SubItems), child nodes, a tag, its selection and expansion.</summary>
	public class GTLTreeNode
	{
		private readonly GTLSubItemCollection m_cSubItems;
		private readonly GTLTreeNodeCollection m_cNodes;
		private bool m_bExpanded;
		private bool m_bSelected;
		private bool m_bChecked;

		internal GTLTreeNodeCollection Collection;
		internal bool FilteredOut;

		public GTLTreeNode()
		{
			m_cSubItems = new GTLSubItemCollection(this);
			m_cNodes = new GTLTreeNodeCollection(this);
		}

		/// <summary>A node whose first cell holds the text.</summary>
		public GTLTreeNode(string sText) : this()
		{
			m_cSubItems.Add(new GTLSubItem(sText));
		}

		/// <summary>A node with one empty cell for each of the columns.</summary>
		public GTLTreeNode(GTLColumnCollection cColumns) : this()
		{
			for (int i = 0; cColumns != null && i < cColumns.Count; i++)
				m_cSubItems.Add(new GTLSubItem());
		}

		public GTLSubItemCollection SubItems { get { return m_cSubItems; } }
		public GTLTreeNodeCollection Nodes { get { return m_cNodes; } }
		public object Tag { get; set; }
		public int ImageIndex { get; set; } = -1;
		public Color BackColor { get; set; } = Color.Empty;
		public Color ForeColor { get; set; } = Color.Empty;
		public Font Font { get; set; }

		/// <summary>The text of the first cell (made when set on a node with no cells).</summary>
		public string Text
		{
			get { return m_cSubItems.Count > 0 ? m_cSubItems[0].Text : ""; }
			set
			{
				if (m_cSubItems.Count == 0)
					m_cSubItems.Add(new GTLSubItem(value));
				else
					m_cSubItems[0].Text = value;
			}
		}

		/// <summary>The node's own check box (in the first column when it shows check boxes).</summary>
		public bool Checked
		{
			get { return m_cSubItems.Count > 0 ? m_cSubItems[0].Checked : m_bChecked; }
			set
			{
				if (m_cSubItems.Count > 0)
					m_cSubItems[0].Checked = value;
				else if (m_bChecked != value)
				{
					m_bChecked = value;
					Changed();
					GlacialTreeList?.RaiseAfterCheck(this, 0);
				}
			}
		}

		/// <summary>The parent node, or null for a node at the top of the list.</summary>
		public GTLTreeNode Parent { get { return Collection?.ParentNode; } }

		/// <summary>The list the node is in, or null.</summary>
		public GlacialTreeList GlacialTreeList
		{
			get
			{
				GTLTreeNode cNode = this;
				while (cNode.Parent != null)
					cNode = cNode.Parent;
				return cNode.Collection?.List;
			}
		}

		/// <summary>How deep the node is: 0 at the top of the list.</summary>
		public int Level
		{
			get
			{
				int nLevel = 0;
				for (GTLTreeNode cNode = Parent; cNode != null; cNode = cNode.Parent)
					nLevel++;
				return nLevel;
			}
		}

		public int Index { get { return Collection == null ? -1 : Collection.IndexOf(this); } }

		/// <summary>The next sibling, or null.</summary>
		public GTLTreeNode NextNode
		{
			get
			{
				int i = Index;
				return i < 0 || i + 1 >= Collection.Count ? null : Collection[i + 1];
			}
		}

		/// <summary>The previous sibling, or null.</summary>
		public GTLTreeNode PrevNode
		{
			get
			{
				int i = Index;
				return i <= 0 ? null : Collection[i - 1];
			}
		}

		/// <summary>True when every parent is expanded and the node is not filtered out.</summary>
		public bool IsVisible
		{
			get
			{
				if (FilteredOut || GlacialTreeList == null)
					return false;
				for (GTLTreeNode cNode = Parent; cNode != null; cNode = cNode.Parent)
					if (!cNode.m_bExpanded || cNode.FilteredOut)
						return false;
				return true;
			}
		}

		public bool IsExpanded { get { return m_bExpanded; } }

		public bool Expanded
		{
			get { return m_bExpanded; }
			set { if (value) Expand(); else Collapse(); }
		}

		/// <summary>Selecting a node in a list raises the list's SelectedIndexChanged.</summary>
		public bool Selected
		{
			get { return m_bSelected; }
			set
			{
				if (m_bSelected == value)
					return;
				GlacialTreeList cList = GlacialTreeList;
				if (cList != null)
					cList.SetNodeSelected(this, value);
				else
					m_bSelected = value;
			}
		}

		internal void SetSelectedFlag(bool bSelected) { m_bSelected = bSelected; }

		public void Expand()
		{
			if (m_bExpanded)
				return;
			GlacialTreeList cList = GlacialTreeList;
			if (cList != null && cList.RaiseBeforeExpand(this))
				return;
			m_bExpanded = true;
			StructureChanged();
		}

		public void Collapse()
		{
			if (!m_bExpanded)
				return;
			GlacialTreeList cList = GlacialTreeList;
			if (cList != null && cList.RaiseBeforeCollapse(this))
				return;
			m_bExpanded = false;
			StructureChanged();
		}

		public void Toggle()
		{
			if (m_bExpanded)
				Collapse();
			else
				Expand();
		}

		public void ExpandAll()
		{
			Expand();
			foreach (GTLTreeNode cNode in m_cNodes)
				cNode.ExpandAll();
		}

		public void CollapseAll()
		{
			foreach (GTLTreeNode cNode in m_cNodes)
				cNode.CollapseAll();
			Collapse();
		}

		/// <summary>Expands the parents and scrolls the list so the node is in view.</summary>
		public void EnsureVisible()
		{
			for (GTLTreeNode cNode = Parent; cNode != null; cNode = cNode.Parent)
				cNode.Expand();
			GlacialTreeList?.ScrollIntoView(this);
		}

		/// <summary>Holds back the list's redraw until EndEdit.</summary>
		public void BeginEdit()
		{
			GlacialTreeList?.BeginUpdate();
		}

		public void EndEdit(bool bCancel)
		{
			GlacialTreeList?.EndUpdate();
		}

		/// <summary>Takes the node out of the collection it is in.</summary>
		public void Remove()
		{
			Collection?.Remove(this);
		}

		internal void Changed()
		{
			GlacialTreeList?.NodeChanged(false);
		}

		internal void StructureChanged()
		{
			GlacialTreeList?.NodeChanged(true);
		}

		public override string ToString() { return Text; }
	}

	/// <summary>The nodes at the top of a list or under a node.</summary>
	public class GTLTreeNodeCollection : CollectionBase
	{
		internal readonly GTLTreeNode ParentNode;
		internal readonly GlacialTreeList List;

		/// <summary>The children of a node; with null, a free-standing collection that leaves its nodes where they are.</summary>
		public GTLTreeNodeCollection(GTLTreeNode cParent) { ParentNode = cParent; }

		internal GTLTreeNodeCollection(GlacialTreeList cList, bool bTop) { List = cList; }

		private bool Owned { get { return ParentNode != null || List != null; } }

		public GTLTreeNode this[int index]
		{
			get { return (GTLTreeNode)base.List[index]; }
		}

		/// <summary>The first node whose text is that, or null.</summary>
		public GTLTreeNode this[string sText]
		{
			get
			{
				foreach (GTLTreeNode cNode in base.List)
					if (cNode.Text == sText)
						return cNode;
				return null;
			}
		}

		public int Add(GTLTreeNode cNode) { return base.List.Add(cNode); }

		public GTLTreeNode Add(string sText)
		{
			GTLTreeNode cNode = new GTLTreeNode(sText);
			Add(cNode);
			return cNode;
		}

		public void AddRange(GTLTreeNode[] acNodes)
		{
			GlacialTreeList cList = OwnerList;
			cList?.BeginUpdate();
			foreach (GTLTreeNode cNode in acNodes)
				Add(cNode);
			cList?.EndUpdate();
		}

		public void Insert(int index, GTLTreeNode cNode) { base.List.Insert(index, cNode); }
		public void Remove(GTLTreeNode cNode) { if (base.List.Contains(cNode)) base.List.Remove(cNode); }
		public bool Contains(GTLTreeNode cNode) { return base.List.Contains(cNode); }
		public int IndexOf(GTLTreeNode cNode) { return base.List.IndexOf(cNode); }

		public GTLTreeNode[] ToArray()
		{
			GTLTreeNode[] acNodes = new GTLTreeNode[Count];
			InnerList.CopyTo(acNodes);
			return acNodes;
		}

		internal GlacialTreeList OwnerList { get { return List ?? ParentNode?.GlacialTreeList; } }

		/// <summary>Sorts these nodes and, in turn, their children by the text of one cell.</summary>
		internal void SortBy(int iColumn, bool bNumeric, bool bAscending)
		{
			InnerList.Sort(new NodeComparer(iColumn, bNumeric, bAscending));
			foreach (GTLTreeNode cNode in InnerList)
				cNode.Nodes.SortBy(iColumn, bNumeric, bAscending);
			OwnerList?.NodeChanged(true);
		}

		protected override void OnValidate(object value)
		{
			if (!(value is GTLTreeNode))
				throw new ArgumentException("Only GTLTreeNode items can be added.");
		}

		protected override void OnInsertComplete(int index, object value)
		{
			if (!Owned)
				return;
			GTLTreeNode cNode = (GTLTreeNode)value;
			cNode.Collection = this;
			OwnerList?.NodeAdded(cNode);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			GTLTreeNode cNode = (GTLTreeNode)value;
			if (cNode.Collection != this)
				return;
			GlacialTreeList cList = OwnerList;
			cNode.Collection = null;
			cList?.NodeRemoved(cNode);
		}

		protected override void OnClear()
		{
			GlacialTreeList cList = OwnerList;
			foreach (GTLTreeNode cNode in InnerList)
				if (cNode.Collection == this)
				{
					cNode.Collection = null;
					cList?.NodeRemoved(cNode);
				}
		}

		private class NodeComparer : IComparer
		{
			private readonly int m_iColumn;
			private readonly bool m_bNumeric;
			private readonly int m_nSign;

			public NodeComparer(int iColumn, bool bNumeric, bool bAscending)
			{
				m_iColumn = iColumn;
				m_bNumeric = bNumeric;
				m_nSign = bAscending ? 1 : -1;
			}

			public int Compare(object x, object y)
			{
				string sX = CellText((GTLTreeNode)x);
				string sY = CellText((GTLTreeNode)y);
				if (m_bNumeric)
				{
					double dX, dY;
					bool bX = double.TryParse(sX, NumberStyles.Any, CultureInfo.InvariantCulture, out dX);
					bool bY = double.TryParse(sY, NumberStyles.Any, CultureInfo.InvariantCulture, out dY);
					if (bX && bY)
						return m_nSign * dX.CompareTo(dY);
				}
				return m_nSign * string.Compare(sX, sY, StringComparison.CurrentCultureIgnoreCase);
			}

			private string CellText(GTLTreeNode cNode)
			{
				return m_iColumn < cNode.SubItems.Count ? cNode.SubItems[m_iColumn].Text : "";
			}
		}
	}
}
