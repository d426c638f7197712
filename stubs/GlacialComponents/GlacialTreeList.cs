// Stand-in for the GlacialTreeList control: a small working tree list with columns, drawn on Windows Forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using GlacialComponents.Controls.GTLCommon;

namespace GlacialComponents.Controls.GlacialTreeList
{
	/// <summary>
	/// A list of nodes under a row of column headers. Nodes nest and expand; each row shows one
	/// cell a column, with check boxes and embedded controls where the column asks for them.
	/// </summary>
	public class GlacialTreeList : Control
	{
		private const int PlusMinusSize = 9;
		private const int CheckSize = 13;

		private readonly GTLColumnCollection m_cColumns;
		private readonly GTLTreeNodeCollection m_cNodes;
		private readonly ArrayList m_cSelected = new ArrayList();
		private readonly List<GTLTreeNode> m_cRows = new List<GTLTreeNode>();
		private readonly Dictionary<GTLSubItem, Control> m_cEmbedded = new Dictionary<GTLSubItem, Control>();
		private readonly Dictionary<Control, string> m_cCommittedText = new Dictionary<Control, string>();
		private readonly VScrollBar m_cVScroll = new VScrollBar();
		private readonly HScrollBar m_cHScroll = new HScrollBar();
		private bool m_bRowsDirty = true;
		private int m_nUpdateDepth;
		private int m_nItemHeight;
		private GTLTreeNode m_cFocusedNode;
		private GTLTreeNode m_cAnchorNode;
		private GTLTreeNode m_cHotNode;
		private GTLSubItem m_cActiveCell;
		private GTLTreeNode m_cDragNode;
		private Point m_cDragStart;
		private BorderStyle m_eBorderStyle = BorderStyle.Fixed3D;

		public GlacialTreeList()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw |
				ControlStyles.UserPaint | ControlStyles.Selectable, true);
			m_cColumns = new GTLColumnCollection(this);
			m_cNodes = new GTLTreeNodeCollection(this, true);
			BackColor = SystemColors.Window;
			m_cVScroll.Dock = DockStyle.Right;
			m_cHScroll.Dock = DockStyle.Bottom;
			m_cVScroll.Visible = m_cHScroll.Visible = false;
			m_cVScroll.ValueChanged += delegate { LayoutEmbedded(); Invalidate(); };
			m_cHScroll.ValueChanged += delegate { LayoutEmbedded(); Invalidate(); };
			Controls.Add(m_cVScroll);
			Controls.Add(m_cHScroll);
		}

		#region Properties
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GTLColumnCollection Columns { get { return m_cColumns; } }

		[Browsable(false)]
		public GTLTreeNodeCollection Nodes { get { return m_cNodes; } }

		/// <summary>The selected nodes, in the order they were selected.</summary>
		[Browsable(false)]
		public ArrayList SelectedNodes { get { return new ArrayList(m_cSelected); } }

		/// <summary>The node that has the keyboard focus (the arrow keys move from it); setting it brings it into view.</summary>
		[Browsable(false)]
		public GTLTreeNode FocusedNode
		{
			get { return m_cFocusedNode; }
			set
			{
				m_cFocusedNode = value;
				m_cAnchorNode = value;
				value?.EnsureVisible();
				LayoutEmbedded();
				Invalidate();
			}
		}

		/// <summary>The first row in view.</summary>
		[Browsable(false)]
		public GTLTreeNode TopNode
		{
			get
			{
				EnsureRows();
				int i = m_cVScroll.Visible ? m_cVScroll.Value : 0;
				return i < m_cRows.Count ? m_cRows[i] : null;
			}
		}

		public bool MultiSelect { get; set; }
		public bool ShowPlusMinus { get; set; } = true;
		public bool ShowRootLines { get; set; } = true;
		public bool FastFind { get; set; }
		public bool OptimizeForHighNodeCount { get; set; }
		public bool SnapLastColumn { get; set; }
		public bool HotNodeTracking { get; set; }
		/// <summary>
		/// This stub stores the flag but never reads it, so a header press can only sort. The
		/// library's control lets the user drag column headers into a new order when the flag is
		/// set.
		/// </summary>
		public bool AllowColumnReorder { get; set; }
		public bool FullRowSelect { get; set; } = true;
		public bool GridLines { get; set; }
		public Color HotTrackingColor { get; set; } = SystemColors.HotTrack;
		public Color SelectionColor { get; set; } = SystemColors.Highlight;
		public Color SelectedTextColor { get; set; } = SystemColors.HighlightText;
		public Color UnfocusedSelectionColor { get; set; } = SystemColors.Highlight;
		public ImageList ImageList { get; set; }

		/// <summary>The index of the column the list was last sorted by, or -1.</summary>
		[Browsable(false)]
		public int LastSortColumnIndex { get; set; } = -1;

		public int Indent { get; set; } = 16;

		public int MinimumItemHeight { get; set; }

		/// <summary>The height of a row: the font's, unless set or raised by MinimumItemHeight.</summary>
		public int ItemHeight
		{
			get { return Math.Max(m_nItemHeight > 0 ? m_nItemHeight : Font.Height + 4, MinimumItemHeight); }
			set { m_nItemHeight = value; Changed(true); }
		}

		/// <summary>The height a drawn row takes.</summary>
		[Browsable(false)]
		public int RowHeight { get { return ItemHeight; } }

		public BorderStyle BorderStyle
		{
			get { return m_eBorderStyle; }
			set { m_eBorderStyle = value; Invalidate(); }
		}

		private int HeaderHeight { get { return Font.Height + 6; } }
		#endregion

		#region Events
		public event GTSelectionChangedEventHandler SelectedIndexChanged;
		public event GTLEventHandler AfterCheck;
		public event GTLEventHandler NodeDrag;
		public event GTLEventHandler BeforeExpand;
		public event GTLEventHandler BeforeCollapse;
		public event GTLEventHandler AfterExpand;
		public event GTLEventHandler AfterCollapse;
		public event GTLEmbeddedControlEventHandler EmbeddedControlShow;
		public event GTLEmbeddedControlEventHandler EmbeddedControlHide;
		public event GTLEmbeddedControlEventHandler AfterCellEdit;

		internal void RaiseAfterCheck(GTLTreeNode cNode, int iColumn)
		{
			AfterCheck?.Invoke(this, new GTLEventArgs(cNode, iColumn));
		}

		/// <summary>Raises BeforeExpand; true when a handler cancels.</summary>
		internal bool RaiseBeforeExpand(GTLTreeNode cNode)
		{
			GTLEventArgs cArgs = new GTLEventArgs(cNode);
			BeforeExpand?.Invoke(this, cArgs);
			if (!cArgs.Cancel)
				AfterExpand?.Invoke(this, new GTLEventArgs(cNode));
			return cArgs.Cancel;
		}

		/// <summary>Raises BeforeCollapse; true when a handler cancels.</summary>
		internal bool RaiseBeforeCollapse(GTLTreeNode cNode)
		{
			GTLEventArgs cArgs = new GTLEventArgs(cNode);
			BeforeCollapse?.Invoke(this, cArgs);
			if (!cArgs.Cancel)
				AfterCollapse?.Invoke(this, new GTLEventArgs(cNode));
			return cArgs.Cancel;
		}
		#endregion

		#region Updates and nodes
		public void BeginUpdate() { m_nUpdateDepth++; }

		public void EndUpdate()
		{
			if (m_nUpdateDepth > 0 && --m_nUpdateDepth == 0)
				Changed(true);
		}

		internal void NodeChanged(bool bStructure) { Changed(bStructure); }

		internal void NodeAdded(GTLTreeNode cNode)
		{
			if (cNode.Selected && !m_cSelected.Contains(cNode))
				m_cSelected.Add(cNode);
			Changed(true);
		}

		internal void NodeRemoved(GTLTreeNode cNode)
		{
			bool bSelectionChanged = false;
			foreach (GTLTreeNode cGone in Flatten(cNode))
			{
				if (m_cSelected.Contains(cGone))
				{
					m_cSelected.Remove(cGone);
					cGone.SetSelectedFlag(false);
					bSelectionChanged = true;
				}
				if (cGone == m_cFocusedNode)
					m_cFocusedNode = null;
				if (cGone == m_cAnchorNode)
					m_cAnchorNode = null;
				if (cGone == m_cHotNode)
					m_cHotNode = null;
			}
			Changed(true);
			if (bSelectionChanged)
				SelectedIndexChanged?.Invoke(this, new GTSelectionChangedEventArgs(cNode, true, false));
		}

		private static IEnumerable<GTLTreeNode> Flatten(GTLTreeNode cNode)
		{
			yield return cNode;
			foreach (GTLTreeNode cChild in cNode.Nodes)
				foreach (GTLTreeNode cDeep in Flatten(cChild))
					yield return cDeep;
		}

		private void Changed(bool bStructure)
		{
			if (bStructure)
				m_bRowsDirty = true;
			if (m_nUpdateDepth > 0)
				return;
			if (bStructure)
				UpdateScrollBars();
			LayoutEmbedded();
			Invalidate();
		}

		public void ExpandAll()
		{
			BeginUpdate();
			foreach (GTLTreeNode cNode in m_cNodes)
				cNode.ExpandAll();
			EndUpdate();
		}

		public void CollapseAll()
		{
			BeginUpdate();
			foreach (GTLTreeNode cNode in m_cNodes)
				cNode.CollapseAll();
			EndUpdate();
		}

		/// <summary>Shows only the nodes whose cell in that column holds the text (any case); an empty text shows them all.</summary>
		public void ApplyFilter(string sText, int iColumn)
		{
			BeginUpdate();
			foreach (GTLTreeNode cRoot in m_cNodes)
				foreach (GTLTreeNode cNode in Flatten(cRoot))
				{
					string sCell = iColumn >= 0 && iColumn < cNode.SubItems.Count ? cNode.SubItems[iColumn].Text : "";
					cNode.FilteredOut = !string.IsNullOrEmpty(sText) && sCell.IndexOf(sText, StringComparison.CurrentCultureIgnoreCase) < 0;
				}
			EndUpdate();
		}

		/// <summary>Snaps a column to the maximum width, measuring its cells' text (LastMaxWidth) on the way.</summary>
		public void SnapColumnToMaxWidth(int iColumn, int nMaxWidth)
		{
			if (iColumn < 0 || iColumn >= m_cColumns.Count)
				return;
			using (Graphics g = CreateGraphics())
				foreach (GTLTreeNode cRoot in m_cNodes)
					foreach (GTLTreeNode cNode in Flatten(cRoot))
						if (iColumn < cNode.SubItems.Count)
						{
							GTLSubItem cItem = cNode.SubItems[iColumn];
							cItem.LastMaxWidth = TextRenderer.MeasureText(g, cItem.Text, cItem.Font ?? cNode.Font ?? Font).Width + 6
								+ (iColumn == 0 ? TreeIndent(cNode) : 0);
						}
			m_cColumns[iColumn].Width = nMaxWidth;
			Changed(true);
		}
		#endregion

		#region Selection
		public void ClearSelection()
		{
			if (m_cSelected.Count == 0)
				return;
			GTLTreeNode[] acOld = (GTLTreeNode[])m_cSelected.ToArray(typeof(GTLTreeNode));
			m_cSelected.Clear();
			foreach (GTLTreeNode cNode in acOld)
				cNode.SetSelectedFlag(false);
			Invalidate();
			SelectedIndexChanged?.Invoke(this, new GTSelectionChangedEventArgs(acOld[0], true, false));
		}

		internal void SetNodeSelected(GTLTreeNode cNode, bool bSelected)
		{
			if (bSelected && !MultiSelect)
				foreach (GTLTreeNode cOther in m_cSelected.ToArray())
					cOther.SetSelectedFlag(false);
			if (bSelected && !MultiSelect)
				m_cSelected.Clear();
			cNode.SetSelectedFlag(bSelected);
			if (bSelected)
			{
				if (!m_cSelected.Contains(cNode))
					m_cSelected.Add(cNode);
				m_cFocusedNode = cNode;
			}
			else
				m_cSelected.Remove(cNode);
			LayoutEmbedded();
			Invalidate();
			SelectedIndexChanged?.Invoke(this, new GTSelectionChangedEventArgs(cNode, !bSelected, bSelected));
		}

		private void SelectOnly(GTLTreeNode cNode)
		{
			if (m_cSelected.Count == 1 && m_cSelected[0] == cNode)
				return;
			foreach (GTLTreeNode cOther in m_cSelected.ToArray())
				if (cOther != cNode)
					cOther.SetSelectedFlag(false);
			m_cSelected.Clear();
			m_cAnchorNode = cNode;
			SetNodeSelected(cNode, true);
		}

		private void SelectRange(GTLTreeNode cFrom, GTLTreeNode cTo)
		{
			EnsureRows();
			int iFrom = m_cRows.IndexOf(cFrom), iTo = m_cRows.IndexOf(cTo);
			if (iFrom < 0 || iTo < 0)
			{
				SelectOnly(cTo);
				return;
			}
			foreach (GTLTreeNode cOther in m_cSelected.ToArray())
				cOther.SetSelectedFlag(false);
			m_cSelected.Clear();
			for (int i = Math.Min(iFrom, iTo); i <= Math.Max(iFrom, iTo); i++)
			{
				m_cRows[i].SetSelectedFlag(true);
				m_cSelected.Add(m_cRows[i]);
			}
			m_cFocusedNode = cTo;
			LayoutEmbedded();
			Invalidate();
			SelectedIndexChanged?.Invoke(this, new GTSelectionChangedEventArgs(cTo, false, true));
		}
		#endregion

		#region Rows, scrolling and hit testing
		private void EnsureRows()
		{
			if (!m_bRowsDirty)
				return;
			m_cRows.Clear();
			AddRows(m_cNodes);
			m_bRowsDirty = false;
		}

		private void AddRows(GTLTreeNodeCollection cNodes)
		{
			foreach (GTLTreeNode cNode in cNodes)
			{
				if (cNode.FilteredOut)
					continue;
				m_cRows.Add(cNode);
				if (cNode.IsExpanded)
					AddRows(cNode.Nodes);
			}
		}

		private int TotalColumnWidth
		{
			get
			{
				int nWidth = 0;
				foreach (GTLColumn cColumn in m_cColumns)
					if (cColumn.Visible)
						nWidth += cColumn.Width;
				return nWidth;
			}
		}

		private int VisibleRowCount
		{
			get { return Math.Max(1, (ClientSize.Height - HeaderHeight - (m_cHScroll.Visible ? m_cHScroll.Height : 0)) / ItemHeight); }
		}

		private void UpdateScrollBars()
		{
			EnsureRows();
			int nRows = VisibleRowCount;
			bool bV = m_cRows.Count > nRows;
			m_cVScroll.Visible = bV;
			if (bV)
			{
				m_cVScroll.Maximum = m_cRows.Count - 1;
				m_cVScroll.LargeChange = nRows;
				m_cVScroll.SmallChange = 1;
				if (m_cVScroll.Value > m_cRows.Count - nRows)
					m_cVScroll.Value = Math.Max(0, m_cRows.Count - nRows);
			}
			else
				m_cVScroll.Value = 0;
			int nClientWidth = ClientSize.Width - (bV ? m_cVScroll.Width : 0);
			bool bH = !SnapLastColumn && TotalColumnWidth > nClientWidth;
			m_cHScroll.Visible = bH;
			if (bH)
			{
				m_cHScroll.Maximum = TotalColumnWidth;
				m_cHScroll.LargeChange = Math.Max(1, nClientWidth);
			}
			else
				m_cHScroll.Value = 0;
		}

		internal void ScrollIntoView(GTLTreeNode cNode)
		{
			if (m_nUpdateDepth > 0)
				m_bRowsDirty = true;
			EnsureRows();
			UpdateScrollBars();
			int i = m_cRows.IndexOf(cNode);
			if (i < 0 || !m_cVScroll.Visible)
				return;
			int nRows = VisibleRowCount;
			if (i < m_cVScroll.Value)
				m_cVScroll.Value = i;
			else if (i >= m_cVScroll.Value + nRows)
				m_cVScroll.Value = Math.Min(m_cVScroll.Maximum, i - nRows + 1);
		}

		private int TreeIndent(GTLTreeNode cNode)
		{
			int nLevel = cNode.Level + (ShowRootLines ? 1 : 0);
			return nLevel * (Indent + PlusMinusWidth);
		}

		/// <summary>The room a level gives its plus/minus box, beside the Indent.</summary>
		private int PlusMinusWidth
		{
			get { return ShowPlusMinus ? PlusMinusSize + 7 : 0; }
		}

		/// <summary>The left edge and width of each column on screen, the last one stretched when SnapLastColumn.</summary>
		private Rectangle[] ColumnBounds()
		{
			Rectangle[] acBounds = new Rectangle[m_cColumns.Count];
			int x = -(m_cHScroll.Visible ? m_cHScroll.Value : 0);
			int iLast = -1;
			for (int i = 0; i < m_cColumns.Count; i++)
			{
				int nWidth = m_cColumns[i].Visible ? m_cColumns[i].Width : 0;
				acBounds[i] = new Rectangle(x, 0, nWidth, HeaderHeight);
				x += nWidth;
				if (nWidth > 0)
					iLast = i;
			}
			int nRight = ClientSize.Width - (m_cVScroll.Visible ? m_cVScroll.Width : 0);
			if (SnapLastColumn && iLast >= 0 && acBounds[iLast].Right < nRight)
				acBounds[iLast].Width = nRight - acBounds[iLast].X;
			return acBounds;
		}

		private Rectangle CellBounds(int iRow, int iColumn, Rectangle[] acColumns)
		{
			int nTop = (m_cVScroll.Visible ? m_cVScroll.Value : 0);
			int y = HeaderHeight + (iRow - nTop) * ItemHeight;
			Rectangle cColumn = acColumns.Length > 0 ? acColumns[iColumn] : new Rectangle(0, 0, ClientSize.Width, 0);
			return new Rectangle(cColumn.X, y, cColumn.Width, ItemHeight);
		}

		/// <summary>The node, column and header flag under a point of the client area.</summary>
		public GTLCoords InterpretCoords(int x, int y)
		{
			Rectangle[] acColumns = ColumnBounds();
			int iColumn = -1;
			for (int i = 0; i < acColumns.Length; i++)
				if (acColumns[i].Width > 0 && x >= acColumns[i].Left && x < acColumns[i].Right)
					iColumn = i;
			if (y < HeaderHeight)
				return new GTLCoords(null, iColumn, true);
			EnsureRows();
			int iRow = (y - HeaderHeight) / ItemHeight + (m_cVScroll.Visible ? m_cVScroll.Value : 0);
			GTLTreeNode cNode = iRow >= 0 && iRow < m_cRows.Count ? m_cRows[iRow] : null;
			return new GTLCoords(cNode, iColumn, false);
		}

		/// <summary>The node on the row under a point of the client area, or null.</summary>
		public GTLTreeNode GetNodeAt(int x, int y)
		{
			return InterpretCoords(x, y).Node;
		}

		public GTLTreeNode GetNodeAt(Point cPoint)
		{
			return GetNodeAt(cPoint.X, cPoint.Y);
		}
		#endregion

		#region Embedded controls
		private static bool ShowsAlways(GTLColumn cColumn)
		{
			return cColumn.EmbeddedControlType != GEmbeddedControlTypes.None &&
				(cColumn.EmbeddedDisplayConditions == GEmbeddedDisplayConditions.Always || cColumn.EmbeddedDisplayConditions == GEmbeddedDisplayConditions.All);
		}

		private static bool ShowsForSelected(GTLColumn cColumn)
		{
			return cColumn.EmbeddedControlType != GEmbeddedControlTypes.None &&
				(cColumn.EmbeddedDisplayConditions == GEmbeddedDisplayConditions.CurrentItemSelected || cColumn.EmbeddedDisplayConditions == GEmbeddedDisplayConditions.OnSelected);
		}

		/// <summary>Shows the embedded controls the columns ask for over the rows in view, and takes away the rest.</summary>
		private void LayoutEmbedded()
		{
			if (m_nUpdateDepth > 0 || IsDisposed)
				return;
			EnsureRows();
			Rectangle[] acColumns = ColumnBounds();
			Dictionary<GTLSubItem, Rectangle> cWanted = new Dictionary<GTLSubItem, Rectangle>();
			Dictionary<GTLSubItem, KeyValuePair<GTLTreeNode, int>> cWhere = new Dictionary<GTLSubItem, KeyValuePair<GTLTreeNode, int>>();
			int nTop = m_cVScroll.Visible ? m_cVScroll.Value : 0;
			int nEnd = Math.Min(m_cRows.Count, nTop + VisibleRowCount + 1);
			for (int iRow = nTop; iRow < nEnd; iRow++)
			{
				GTLTreeNode cNode = m_cRows[iRow];
				for (int iColumn = 0; iColumn < m_cColumns.Count; iColumn++)
				{
					GTLColumn cColumn = m_cColumns[iColumn];
					if (!cColumn.Visible || iColumn >= cNode.SubItems.Count)
						continue;
					GTLSubItem cItem = cNode.SubItems[iColumn];
					bool bWanted = ShowsAlways(cColumn) || (ShowsForSelected(cColumn) && cNode == m_cFocusedNode && cNode.Selected) || cItem == m_cActiveCell;
					if (!bWanted)
						continue;
					Rectangle cCell = CellBounds(iRow, iColumn, acColumns);
					if (iColumn == 0)
					{
						int nIndent = TreeIndent(cNode);
						cCell = new Rectangle(cCell.X + nIndent, cCell.Y, Math.Max(0, cCell.Width - nIndent), cCell.Height);
					}
					cWanted[cItem] = cCell;
					cWhere[cItem] = new KeyValuePair<GTLTreeNode, int>(cNode, iColumn);
				}
			}
			foreach (GTLSubItem cItem in new List<GTLSubItem>(m_cEmbedded.Keys))
				if (!cWanted.ContainsKey(cItem) || cItem.Node == null)
					HideEmbedded(cItem);
			foreach (KeyValuePair<GTLSubItem, Rectangle> cPair in cWanted)
			{
				Control cControl;
				if (!m_cEmbedded.TryGetValue(cPair.Key, out cControl))
				{
					KeyValuePair<GTLTreeNode, int> cAt = cWhere[cPair.Key];
					cControl = MakeEmbedded(m_cColumns[cAt.Value]);
					cControl.Bounds = cPair.Value;
					cPair.Key.Control = cControl;
					m_cEmbedded[cPair.Key] = cControl;
					Controls.Add(cControl);
					GTLEmbeddedControlEventArgs cArgs = new GTLEmbeddedControlEventArgs(cControl, cAt.Key, cAt.Value, cPair.Key.Text);
					EmbeddedControlShow?.Invoke(this, cArgs);
					if (!cArgs.TransferHandled)
						cControl.Text = cArgs.Text;
					m_cCommittedText[cControl] = cControl.Text;
					GTLSubItem cEdited = cPair.Key;
					if (IsEditor(cControl))
						cControl.Leave += delegate { CommitEdit(cEdited); };
				}
				else
					cControl.Bounds = cPair.Value;
			}
		}

		/// <summary>A column's template type, where one is given, is made whatever its control type.</summary>
		private Control MakeEmbedded(GTLColumn cColumn)
		{
			if (cColumn.EmbeddedControlTemplateType != null)
				return (Control)Activator.CreateInstance(cColumn.EmbeddedControlTemplateType);
			switch (cColumn.EmbeddedControlType)
			{
				case GEmbeddedControlTypes.TextBox: return new TextBox();
				case GEmbeddedControlTypes.ComboBox: return new ComboBox();
				case GEmbeddedControlTypes.NumericUpDown: return new NumericUpDown();
				case GEmbeddedControlTypes.Button: return new Button();
				case GEmbeddedControlTypes.DateTimePicker: return new DateTimePicker();
				case GEmbeddedControlTypes.pECPictureBox: return new PictureBox();
				default: return new TextBox();
			}
		}

		private static bool IsEditor(Control cControl)
		{
			return !(cControl is Button) && !(cControl is PictureBox) && !(cControl is Label);
		}

		/// <summary>When the control's text changed since it was shown or last committed: raises AfterCellEdit and, unless a handler moved the value, puts the text in the cell.</summary>
		private void CommitEdit(GTLSubItem cItem)
		{
			Control cControl;
			string sCommitted;
			if (cItem.Node == null || !m_cEmbedded.TryGetValue(cItem, out cControl))
				return;
			// An up-down box takes its typed text as its value, as Windows' does on leaving: under Mono it
			// misses a typed text once a value has set the text it already had, and would keep the old value.
			if (cControl is UpDownBase)
				typeof(UpDownBase).GetMethod("ValidateEditText", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cControl, null);
			if (m_cCommittedText.TryGetValue(cControl, out sCommitted) && sCommitted == cControl.Text)
				return;
			m_cCommittedText[cControl] = cControl.Text;
			GTLEmbeddedControlEventArgs cArgs = new GTLEmbeddedControlEventArgs(cControl, cItem.Node, cItem.Node.SubItems.IndexOf(cItem), cControl.Text);
			AfterCellEdit?.Invoke(this, cArgs);
			if (!cArgs.TransferHandled && cItem.Text != cControl.Text)
				cItem.Text = cControl.Text;
		}

		private void HideEmbedded(GTLSubItem cItem)
		{
			Control cControl = m_cEmbedded[cItem];
			m_cEmbedded.Remove(cItem);
			GTLTreeNode cNode = cItem.Node;
			if (cNode != null)
			{
				int iColumn = cNode.SubItems.IndexOf(cItem);
				GTLEmbeddedControlEventArgs cArgs = new GTLEmbeddedControlEventArgs(cControl, cNode, iColumn, cControl.Text);
				EmbeddedControlHide?.Invoke(this, cArgs);
				if (IsEditor(cControl) && !cArgs.TransferHandled && cArgs.Text != null && cItem.Text != cArgs.Text)
				{
					cItem.Control = null;
					cItem.Text = cArgs.Text;
				}
			}
			cItem.Control = null;
			if (m_cActiveCell == cItem)
				m_cActiveCell = null;
			m_cCommittedText.Remove(cControl);
			Controls.Remove(cControl);
			cControl.Dispose();
		}

		private void ActivateCell(GTLTreeNode cNode, int iColumn, bool bDoubleClick)
		{
			if (iColumn < 0 || iColumn >= m_cColumns.Count)
				return;
			GTLColumn cColumn = m_cColumns[iColumn];
			GEmbeddedDisplayConditions eWhen = cColumn.EmbeddedDisplayConditions;
			bool bShow = cColumn.EmbeddedControlType != GEmbeddedControlTypes.None &&
				(bDoubleClick ? eWhen == GEmbeddedDisplayConditions.DoubleClick
					: eWhen == GEmbeddedDisplayConditions.SingleClick || eWhen == GEmbeddedDisplayConditions.CurrentItemClick);
			if (!bShow)
				return;
			while (cNode.SubItems.Count <= iColumn)
				cNode.SubItems.Add(new GTLSubItem());
			m_cActiveCell = cNode.SubItems[iColumn];
			LayoutEmbedded();
			Control cControl;
			if (m_cEmbedded.TryGetValue(m_cActiveCell, out cControl))
				cControl.Focus();
		}

		private void EndActiveEdit()
		{
			if (m_cActiveCell == null)
				return;
			GTLSubItem cItem = m_cActiveCell;
			CommitEdit(cItem);
			m_cActiveCell = null;
			LayoutEmbedded();
		}
		#endregion

		#region Mouse and keys
		/// <summary>A press selects (or toggles, sorts, checks) first and then raises MouseDown, as a
		/// list does: its handlers see the new selection.</summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			Press(e);
			base.OnMouseDown(e);
		}

		private void Press(MouseEventArgs e)
		{
			Focus();
			GTLCoords cAt = InterpretCoords(e.X, e.Y);
			if (cAt.Header)
			{
				if (e.Button == MouseButtons.Left && cAt.Column >= 0 && m_cColumns[cAt.Column].SortType != SortTypes.None)
				{
					GTLColumn cColumn = m_cColumns[cAt.Column];
					if (LastSortColumnIndex == cAt.Column)
						cColumn.ToggleSortDirection();
					else if (cColumn.SortDirection == GSortDirectionTypes.NoSort)
						cColumn.SortDirection = GSortDirectionTypes.Ascending;
					LastSortColumnIndex = cAt.Column;
					cColumn.Sort(m_cNodes);
				}
				return;
			}
			GTLTreeNode cNode = cAt.Node;
			if (m_cActiveCell != null && (cNode == null || m_cActiveCell.Node != cNode))
				EndActiveEdit();
			if (cNode == null)
				return;
			Rectangle[] acColumns = ColumnBounds();
			EnsureRows();
			int iRow = m_cRows.IndexOf(cNode);
			if (cAt.Column == 0 || (cAt.Column < 0 && acColumns.Length == 0))
			{
				int nLeft = (acColumns.Length > 0 ? acColumns[0].X : 0) + TreeIndent(cNode);
				if (ShowPlusMinus && cNode.Nodes.Count > 0 && e.X >= nLeft - PlusMinusWidth && e.X < nLeft)
				{
					cNode.Toggle();
					return;
				}
			}
			if (cAt.Column >= 0 && m_cColumns[cAt.Column].CheckBoxes && e.Button == MouseButtons.Left)
			{
				Rectangle cBox = CheckBoxBounds(CellBounds(iRow, cAt.Column, acColumns), cAt.Column, cNode);
				if (cBox.Contains(e.Location))
				{
					while (cNode.SubItems.Count <= cAt.Column)
						cNode.SubItems.Add(new GTLSubItem());
					GTLSubItem cItem = cNode.SubItems[cAt.Column];
					cItem.Checked = !cItem.Checked;
					return;
				}
			}
			if (e.Button == MouseButtons.Left || !cNode.Selected)
			{
				if (MultiSelect && (ModifierKeys & Keys.Control) != 0)
				{
					m_cAnchorNode = cNode;
					cNode.Selected = !cNode.Selected;
				}
				else if (MultiSelect && (ModifierKeys & Keys.Shift) != 0 && m_cAnchorNode != null)
					SelectRange(m_cAnchorNode, cNode);
				else
					SelectOnly(cNode);
			}
			if (e.Button == MouseButtons.Left)
			{
				m_cDragNode = cNode;
				m_cDragStart = e.Location;
				ActivateCell(cNode, cAt.Column, false);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (HotNodeTracking)
			{
				GTLTreeNode cHot = e.Y < HeaderHeight ? null : GetNodeAt(e.X, e.Y);
				if (cHot != m_cHotNode)
				{
					m_cHotNode = cHot;
					Invalidate();
				}
			}
			if (m_cDragNode != null && e.Button == MouseButtons.Left)
			{
				Size cDrag = SystemInformation.DragSize;
				if (Math.Abs(e.X - m_cDragStart.X) > cDrag.Width || Math.Abs(e.Y - m_cDragStart.Y) > cDrag.Height)
				{
					GTLTreeNode cNode = m_cDragNode;
					m_cDragNode = null;
					NodeDrag?.Invoke(this, new GTLEventArgs(cNode));
				}
			}
		}

		/// <summary>The key state a drag reports holds the mouse buttons held (1 left, 2 right, 16
		/// middle), as the drag's handlers read them, on its source and drop side: under Mono it holds none.</summary>
		private static int HeldButtons()
		{
			MouseButtons eHeld = MouseButtons;
			return ((eHeld & MouseButtons.Left) != 0 ? 1 : 0) | ((eHeld & MouseButtons.Right) != 0 ? 2 : 0) | ((eHeld & MouseButtons.Middle) != 0 ? 16 : 0);
		}

		protected override void OnQueryContinueDrag(QueryContinueDragEventArgs e)
		{
			QueryContinueDragEventArgs cHeld = new QueryContinueDragEventArgs(e.KeyState | HeldButtons(), e.EscapePressed, e.Action);
			base.OnQueryContinueDrag(cHeld);
			e.Action = cHeld.Action;
		}

		protected override void OnDragEnter(DragEventArgs e)
		{
			WithHeldButtons(e, base.OnDragEnter);
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			WithHeldButtons(e, base.OnDragOver);
		}

		/// <summary>Raises a drop side's drag event with the held buttons in its key state, and keeps the effect its handlers chose.</summary>
		private static void WithHeldButtons(DragEventArgs e, Action<DragEventArgs> cRaise)
		{
			DragEventArgs cHeld = new DragEventArgs(e.Data, e.KeyState | HeldButtons(), e.X, e.Y, e.AllowedEffect, e.Effect);
			cRaise(cHeld);
			e.Effect = cHeld.Effect;
		}

		/// <summary>A drop that the DragOver handlers refused (effect None) is not reported, as on
		/// Windows: Mono reports every drop, with the effect DragOver last gave.</summary>
		protected override void OnDragDrop(DragEventArgs e)
		{
			if (e.Effect != DragDropEffects.None)
				base.OnDragDrop(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			m_cDragNode = null;
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			GTLCoords cAt = InterpretCoords(e.X, e.Y);
			if (cAt.Node != null)
				ActivateCell(cAt.Node, cAt.Column, true);
			base.OnMouseDoubleClick(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (!m_cVScroll.Visible)
				return;
			int nValue = m_cVScroll.Value - Math.Sign(e.Delta) * 3;
			m_cVScroll.Value = Math.Max(0, Math.Min(nValue, m_cVScroll.Maximum - m_cVScroll.LargeChange + 1));
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right: case Keys.Home: case Keys.End:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled)
				return;
			EnsureRows();
			if (m_cRows.Count == 0)
				return;
			int iRow = m_cFocusedNode == null ? -1 : m_cRows.IndexOf(m_cFocusedNode);
			int iNext = iRow;
			switch (e.KeyCode)
			{
				case Keys.Up: iNext = Math.Max(0, iRow - 1); break;
				case Keys.Down: iNext = Math.Min(m_cRows.Count - 1, iRow + 1); break;
				case Keys.Home: iNext = 0; break;
				case Keys.End: iNext = m_cRows.Count - 1; break;
				case Keys.Left:
					if (m_cFocusedNode != null && m_cFocusedNode.IsExpanded)
						m_cFocusedNode.Collapse();
					else if (m_cFocusedNode?.Parent != null)
						iNext = m_cRows.IndexOf(m_cFocusedNode.Parent);
					break;
				case Keys.Right:
					if (m_cFocusedNode != null && m_cFocusedNode.Nodes.Count > 0)
						m_cFocusedNode.Expand();
					break;
				case Keys.Space:
					if (m_cFocusedNode != null && m_cColumns.Count > 0 && m_cColumns[0].CheckBoxes)
						m_cFocusedNode.Checked = !m_cFocusedNode.Checked;
					break;
			}
			if (iNext != iRow && iNext >= 0 && iNext < m_cRows.Count)
			{
				if (MultiSelect && e.Shift && m_cAnchorNode != null)
					SelectRange(m_cAnchorNode, m_cRows[iNext]);
				else
					SelectOnly(m_cRows[iNext]);
				ScrollIntoView(m_cRows[iNext]);
				e.Handled = true;
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			UpdateScrollBars();
			LayoutEmbedded();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			Changed(true);
		}

		protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
		protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }
		#endregion

		#region Painting
		private Rectangle CheckBoxBounds(Rectangle cCell, int iColumn, GTLTreeNode cNode)
		{
			int nLeft = cCell.X + 2;
			if (iColumn == 0)
				nLeft += TreeIndent(cNode);
			HorizontalAlignment eAlign = m_cColumns[iColumn].CheckBoxAlign;
			if (eAlign == HorizontalAlignment.Center)
				nLeft = cCell.X + (cCell.Width - CheckSize) / 2;
			else if (eAlign == HorizontalAlignment.Right)
				nLeft = cCell.Right - CheckSize - 2;
			return new Rectangle(nLeft, cCell.Y + (cCell.Height - CheckSize) / 2, CheckSize, CheckSize);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			EnsureRows();
			Rectangle[] acColumns = ColumnBounds();
			int nTop = m_cVScroll.Visible ? m_cVScroll.Value : 0;
			int nEnd = Math.Min(m_cRows.Count, nTop + VisibleRowCount + 1);
			bool bFocused = ContainsFocus;
			for (int iRow = nTop; iRow < nEnd; iRow++)
				PaintRow(g, m_cRows[iRow], iRow, acColumns, bFocused);
			PaintHeader(g, acColumns);
			if (m_eBorderStyle != BorderStyle.None)
				ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
			base.OnPaint(e);
		}

		private void PaintHeader(Graphics g, Rectangle[] acColumns)
		{
			Rectangle cHeader = new Rectangle(0, 0, ClientSize.Width, HeaderHeight);
			g.FillRectangle(SystemBrushes.Control, cHeader);
			for (int i = 0; i < acColumns.Length; i++)
			{
				if (acColumns[i].Width <= 0)
					continue;
				GTLColumn cColumn = m_cColumns[i];
				ControlPaint.DrawBorder3D(g, acColumns[i], Border3DStyle.RaisedInner);
				string sText = cColumn.Text;
				if (i == LastSortColumnIndex && cColumn.SortDirection != GSortDirectionTypes.NoSort)
					sText += cColumn.SortDirection == GSortDirectionTypes.Ascending ? " \u25B2" : " \u25BC";
				TextRenderer.DrawText(g, sText, Font, Rectangle.Inflate(acColumns[i], -3, 0), SystemColors.ControlText,
					TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | Align(cColumn.TextAlignment));
			}
		}

		private static TextFormatFlags Align(ContentAlignment eAlign)
		{
			switch (eAlign)
			{
				case ContentAlignment.TopCenter: case ContentAlignment.MiddleCenter: case ContentAlignment.BottomCenter:
					return TextFormatFlags.HorizontalCenter;
				case ContentAlignment.TopRight: case ContentAlignment.MiddleRight: case ContentAlignment.BottomRight:
					return TextFormatFlags.Right;
			}
			return TextFormatFlags.Left;
		}

		private void PaintRow(Graphics g, GTLTreeNode cNode, int iRow, Rectangle[] acColumns, bool bFocused)
		{
			Rectangle cRow = CellBounds(iRow, 0, acColumns);
			cRow = new Rectangle(0, cRow.Y, ClientSize.Width, cRow.Height);
			Color cFore = cNode.ForeColor.IsEmpty ? ForeColor : cNode.ForeColor;
			if (cNode.Selected)
			{
				using (SolidBrush cBrush = new SolidBrush(bFocused ? SelectionColor : UnfocusedSelectionColor))
					g.FillRectangle(cBrush, cRow);
				cFore = SelectedTextColor;
			}
			else if (!cNode.BackColor.IsEmpty)
				using (SolidBrush cBrush = new SolidBrush(cNode.BackColor))
					g.FillRectangle(cBrush, cRow);
			if (HotNodeTracking && cNode == m_cHotNode && !cNode.Selected)
				cFore = HotTrackingColor;

			if (acColumns.Length == 0)
			{
				TextRenderer.DrawText(g, cNode.Text, cNode.Font ?? Font, new Rectangle(TreeIndent(cNode), cRow.Y, cRow.Width, cRow.Height), cFore,
					TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
				return;
			}
			for (int iColumn = 0; iColumn < acColumns.Length; iColumn++)
			{
				if (acColumns[iColumn].Width <= 0)
					continue;
				Rectangle cCell = CellBounds(iRow, iColumn, acColumns);
				GTLColumn cColumn = m_cColumns[iColumn];
				GTLSubItem cItem = iColumn < cNode.SubItems.Count ? cNode.SubItems[iColumn] : null;
				int nLeft = cCell.X + 2;
				if (iColumn == 0)
				{
					nLeft += TreeIndent(cNode);
					if (ShowPlusMinus && cNode.Nodes.Count > 0 && (ShowRootLines || cNode.Level > 0))
					{
						Rectangle cBox = new Rectangle(nLeft - PlusMinusWidth + (PlusMinusWidth - PlusMinusSize) / 2 - 2, cCell.Y + (cCell.Height - PlusMinusSize) / 2, PlusMinusSize - 1, PlusMinusSize - 1);
						g.FillRectangle(SystemBrushes.Window, cBox);
						g.DrawRectangle(SystemPens.ControlDark, cBox);
						int nMid = cBox.Y + cBox.Height / 2;
						g.DrawLine(SystemPens.ControlText, cBox.X + 2, nMid, cBox.Right - 2, nMid);
						if (!cNode.IsExpanded)
							g.DrawLine(SystemPens.ControlText, cBox.X + cBox.Width / 2, cBox.Y + 2, cBox.X + cBox.Width / 2, cBox.Bottom - 2);
					}
				}
				if (cItem != null && cItem.Control != null)
					continue;
				if (cColumn.CheckBoxes)
				{
					Rectangle cBox = CheckBoxBounds(cCell, iColumn, cNode);
					CheckState eState = cItem != null ? cItem.CheckState : (iColumn == 0 && cNode.Checked ? CheckState.Checked : CheckState.Unchecked);
					ControlPaint.DrawCheckBox(g, cBox, eState == CheckState.Checked ? ButtonState.Checked | ButtonState.Flat
						: eState == CheckState.Indeterminate ? ButtonState.Inactive | ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
					if (cColumn.CheckBoxAlign != HorizontalAlignment.Left)
						continue;
					nLeft = cBox.Right + 3;
				}
				int nImage = cItem != null && cItem.ImageIndex >= 0 ? cItem.ImageIndex : (iColumn == 0 ? cNode.ImageIndex : -1);
				if (ImageList != null && nImage >= 0 && nImage < ImageList.Images.Count)
				{
					ImageList.Draw(g, nLeft, cCell.Y + (cCell.Height - ImageList.ImageSize.Height) / 2, nImage);
					nLeft += ImageList.ImageSize.Width + 2;
				}
				if (cItem != null && cItem.Image != null)
				{
					Size cSize = cItem.Image.Size;
					int nX = cItem.ImageAlignment == HorizontalAlignment.Center ? cCell.X + (cCell.Width - cSize.Width) / 2
						: cItem.ImageAlignment == HorizontalAlignment.Right ? cCell.Right - cSize.Width - 2 : nLeft;
					g.DrawImage(cItem.Image, new Rectangle(nX, cCell.Y + (cCell.Height - cSize.Height) / 2, cSize.Width, cSize.Height));
					if (cItem.ImageAlignment == HorizontalAlignment.Left)
						nLeft += cSize.Width + 2;
				}
				if (cItem == null || cItem.Text.Length == 0)
					continue;
				Color cCellFore = cNode.Selected || cItem.ForeColor.IsEmpty ? (cColumn.ForeColor.IsEmpty || cNode.Selected ? cFore : cColumn.ForeColor) : cItem.ForeColor;
				Font cFont = cItem.Font ?? cNode.Font ?? Font;
				Rectangle cText = new Rectangle(nLeft, cCell.Y, Math.Max(0, cCell.Right - nLeft - 2), cCell.Height);
				TextRenderer.DrawText(g, cItem.Text, cFont, cText, cCellFore,
					TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | Align(cColumn.TextAlignment));
				cItem.LastMaxWidth = TextRenderer.MeasureText(g, cItem.Text, cFont).Width + (nLeft - cCell.X) + 4;
			}
			if (GridLines)
				g.DrawLine(SystemPens.ControlLight, 0, cRow.Bottom - 1, cRow.Right, cRow.Bottom - 1);
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				foreach (GTLSubItem cItem in new List<GTLSubItem>(m_cEmbedded.Keys))
				{
					m_cEmbedded[cItem].Dispose();
					cItem.Control = null;
				}
			base.Dispose(disposing);
		}
	}
}
