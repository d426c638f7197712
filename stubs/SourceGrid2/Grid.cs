// Stand-in for the SourceGrid2 Grid control: a drawn grid of cells with rows, columns, a selection and in-place text editing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2.BehaviorModels;
using SourceGrid2.CellEditors;
using SourceGrid2.Cells;

namespace SourceGrid2
{
	/// <summary>A row and column of the grid, from 0.</summary>
	public struct Position
	{
		public static readonly Position Empty = new Position(-1, -1);

		public Position(int nRow, int nColumn)
		{
			Row = nRow;
			Column = nColumn;
		}

		public int Row { get; private set; }
		public int Column { get; private set; }

		public override bool Equals(object obj)
		{
			return obj is Position && ((Position)obj).Row == Row && ((Position)obj).Column == Column;
		}

		public override int GetHashCode() { return Row * 397 ^ Column; }
		public override string ToString() { return Row + ";" + Column; }
	}

	/// <summary>A block of cells from Start to End, both included.</summary>
	public struct Range
	{
		public static readonly Range Empty = new Range(Position.Empty, Position.Empty);

		public Range(Position cStart, Position cEnd)
		{
			Start = new Position(Math.Min(cStart.Row, cEnd.Row), Math.Min(cStart.Column, cEnd.Column));
			End = new Position(Math.Max(cStart.Row, cEnd.Row), Math.Max(cStart.Column, cEnd.Column));
		}

		public Position Start { get; private set; }
		public Position End { get; private set; }
		public int RowsCount { get { return Start.Row < 0 ? 0 : End.Row - Start.Row + 1; } }
		public int ColumnsCount { get { return Start.Column < 0 ? 0 : End.Column - Start.Column + 1; } }

		public bool Contains(Position cPosition)
		{
			return Start.Row >= 0 && cPosition.Row >= Start.Row && cPosition.Row <= End.Row && cPosition.Column >= Start.Column && cPosition.Column <= End.Column;
		}
	}

	public delegate void SelectionChangeEventHandler(object sender, SelectionChangeEventArgs e);
	public delegate void PositionCancelEventHandler(object sender, PositionCancelEventArgs e);

	/// <summary>The selected range after a change.</summary>
	public class SelectionChangeEventArgs : EventArgs
	{
		public SelectionChangeEventArgs(Range cRange) { Range = cRange; }
		public Range Range { get; private set; }
	}

	/// <summary>A cell at a position that an event is about; Cancel stops what is being done.</summary>
	public class PositionCancelEventArgs : EventArgs
	{
		public PositionCancelEventArgs(Position cPosition, ICellVirtual cCell)
		{
			Position = cPosition;
			Cell = cCell;
		}

		public Position Position { get; private set; }
		public ICellVirtual Cell { get; private set; }
		public bool Cancel { get; set; }
	}

	/// <summary>The grid's selected cells.</summary>
	public class Selection
	{
		private readonly Grid m_cGrid;
		private Range m_cRange = Range.Empty;

		internal Selection(Grid cGrid) { m_cGrid = cGrid; }

		public event SelectionChangeEventHandler SelectionChange;

		public Range Range { get { return m_cRange; } }

		public bool Contains(Position cPosition) { return m_cRange.Contains(cPosition); }

		public void Select(Range cRange)
		{
			m_cRange = cRange;
			m_cGrid.Invalidate();
			SelectionChange?.Invoke(m_cGrid, new SelectionChangeEventArgs(cRange));
		}

		public void Clear() { Select(Range.Empty); }
	}

	/// <summary>A row's height.</summary>
	public class RowInfo
	{
		private int m_nHeight;
		private readonly Grid m_cGrid;

		internal RowInfo(Grid cGrid, int nHeight) { m_cGrid = cGrid; m_nHeight = nHeight; }

		public int Height
		{
			get { return m_nHeight; }
			set { m_nHeight = Math.Max(1, value); m_cGrid.Invalidate(); }
		}
	}

	/// <summary>A column's width.</summary>
	public class ColumnInfo
	{
		private int m_nWidth;
		private readonly Grid m_cGrid;

		internal ColumnInfo(Grid cGrid, int nWidth) { m_cGrid = cGrid; m_nWidth = nWidth; }

		public int Width
		{
			get { return m_nWidth; }
			set { m_nWidth = Math.Max(4, value); m_cGrid.Invalidate(); }
		}
	}

	/// <summary>The rows of a grid; inserting or removing one moves the cells below.</summary>
	public class RowInfoCollection
	{
		private readonly Grid m_cGrid;

		internal RowInfoCollection(Grid cGrid) { m_cGrid = cGrid; }

		public int Count { get { return m_cGrid.RowsCount; } }
		public RowInfo this[int index] { get { return m_cGrid.RowInfos[index]; } }
		public void Insert(int index) { m_cGrid.InsertRow(index); }
		public void Remove(int index) { m_cGrid.RemoveRow(index); }
	}

	/// <summary>The columns of a grid.</summary>
	public class ColumnInfoCollection
	{
		private readonly Grid m_cGrid;

		internal ColumnInfoCollection(Grid cGrid) { m_cGrid = cGrid; }

		public int Count { get { return m_cGrid.ColumnsCount; } }
		public ColumnInfo this[int index] { get { return m_cGrid.ColumnInfos[index]; } }
	}

	/// <summary>
	/// A grid of cells: Redim sets its size, the indexer holds the cells. A click selects a cell
	/// (shift extends the range); a double click, F2 or typing edits an editable cell, after which
	/// its behaviours get OnEditEnded. Column headers with a resizing behaviour resize their column.
	/// </summary>
	public class Grid : Control
	{
		private const int ResizeMargin = 4;

		private readonly List<List<ICellVirtual>> m_cCells = new List<List<ICellVirtual>>();
		internal readonly List<RowInfo> RowInfos = new List<RowInfo>();
		internal readonly List<ColumnInfo> ColumnInfos = new List<ColumnInfo>();
		private readonly VScrollBar m_cVScroll = new VScrollBar();
		private readonly HScrollBar m_cHScroll = new HScrollBar();
		private readonly EditorTextBox m_cEditor = new EditorTextBox();
		private Position m_cAnchor = Position.Empty;
		private int m_nResizeColumn = -1;
		private int m_nResizeStartX;
		private int m_nResizeStartWidth;

		public Grid()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw |
				ControlStyles.UserPaint | ControlStyles.Selectable, true);
			BackColor = SystemColors.Window;
			Selection = new Selection(this);
			Rows = new RowInfoCollection(this);
			Columns = new ColumnInfoCollection(this);
			m_cVScroll.Dock = DockStyle.Right;
			m_cHScroll.Dock = DockStyle.Bottom;
			m_cVScroll.ValueChanged += delegate { EndEdit(true); Invalidate(); };
			m_cHScroll.ValueChanged += delegate { EndEdit(true); Invalidate(); };
			m_cEditor.Visible = false;
			m_cEditor.KeyDown += HandleEditorKey;
			m_cEditor.Leave += delegate { EndEdit(true); };
			Controls.Add(m_cVScroll);
			Controls.Add(m_cHScroll);
			Controls.Add(m_cEditor);
		}

		public Selection Selection { get; private set; }
		public RowInfoCollection Rows { get; private set; }
		public ColumnInfoCollection Columns { get; private set; }
		public int DefaultHeight { get; set; } = 20;
		public int DefaultWidth { get; set; } = 60;
		public int RowsCount { get { return RowInfos.Count; } }
		public int ColumnsCount { get { return ColumnInfos.Count; } }

		/// <summary>The cell at a row and column (null where none was put).</summary>
		public ICellVirtual this[int nRow, int nColumn]
		{
			get { return m_cCells[nRow][nColumn]; }
			set
			{
				m_cCells[nRow][nColumn] = value;
				Invalidate();
			}
		}

		/// <summary>Gives the grid that many rows and columns, keeping the cells that still fit.</summary>
		public void Redim(int nRows, int nColumns)
		{
			EndEdit(false);
			while (RowInfos.Count > nRows)
				RemoveRowAt(RowInfos.Count - 1);
			while (ColumnInfos.Count > nColumns)
			{
				ColumnInfos.RemoveAt(ColumnInfos.Count - 1);
				foreach (List<ICellVirtual> cRow in m_cCells)
					cRow.RemoveAt(cRow.Count - 1);
			}
			while (ColumnInfos.Count < nColumns)
			{
				ColumnInfos.Add(new ColumnInfo(this, DefaultWidth));
				foreach (List<ICellVirtual> cRow in m_cCells)
					cRow.Add(null);
			}
			while (RowInfos.Count < nRows)
				InsertRowAt(RowInfos.Count);
			if (!Selection.Range.Equals(Range.Empty) && (Selection.Range.End.Row >= nRows || Selection.Range.End.Column >= nColumns))
				Selection.Clear();
			UpdateScrollBars();
			Invalidate();
		}

		internal void InsertRow(int index)
		{
			EndEdit(false);
			InsertRowAt(index);
			UpdateScrollBars();
			Invalidate();
		}

		internal void RemoveRow(int index)
		{
			EndEdit(false);
			RemoveRowAt(index);
			UpdateScrollBars();
			Invalidate();
		}

		private void InsertRowAt(int index)
		{
			List<ICellVirtual> cRow = new List<ICellVirtual>();
			for (int i = 0; i < ColumnInfos.Count; i++)
				cRow.Add(null);
			m_cCells.Insert(index, cRow);
			RowInfos.Insert(index, new RowInfo(this, DefaultHeight));
		}

		private void RemoveRowAt(int index)
		{
			m_cCells.RemoveAt(index);
			RowInfos.RemoveAt(index);
		}

		#region Layout
		private Rectangle CellRectangle(int nRow, int nColumn)
		{
			int y = -m_cVScroll.Value, x = -m_cHScroll.Value;
			for (int i = 0; i < nRow; i++)
				y += RowInfos[i].Height;
			for (int i = 0; i < nColumn; i++)
				x += ColumnInfos[i].Width;
			return new Rectangle(x, y, ColumnInfos[nColumn].Width, RowInfos[nRow].Height);
		}

		/// <summary>The cell position under a client point, or Position.Empty.</summary>
		public Position PositionAtPoint(Point cPoint)
		{
			int nRow = -1, nColumn = -1;
			int y = -m_cVScroll.Value;
			for (int i = 0; i < RowInfos.Count; i++)
			{
				if (cPoint.Y >= y && cPoint.Y < y + RowInfos[i].Height)
					nRow = i;
				y += RowInfos[i].Height;
			}
			int x = -m_cHScroll.Value;
			for (int i = 0; i < ColumnInfos.Count; i++)
			{
				if (cPoint.X >= x && cPoint.X < x + ColumnInfos[i].Width)
					nColumn = i;
				x += ColumnInfos[i].Width;
			}
			return nRow < 0 || nColumn < 0 ? Position.Empty : new Position(nRow, nColumn);
		}

		private void UpdateScrollBars()
		{
			int nHeight = 0, nWidth = 0;
			foreach (RowInfo cRow in RowInfos)
				nHeight += cRow.Height;
			foreach (ColumnInfo cColumn in ColumnInfos)
				nWidth += cColumn.Width;
			m_cVScroll.Visible = nHeight > ClientSize.Height;
			m_cHScroll.Visible = nWidth > ClientSize.Width - (m_cVScroll.Visible ? m_cVScroll.Width : 0);
			m_cVScroll.Maximum = Math.Max(0, nHeight);
			m_cVScroll.LargeChange = Math.Max(1, ClientSize.Height);
			m_cHScroll.Maximum = Math.Max(0, nWidth);
			m_cHScroll.LargeChange = Math.Max(1, ClientSize.Width);
			if (!m_cVScroll.Visible)
				m_cVScroll.Value = 0;
			if (!m_cHScroll.Visible)
				m_cHScroll.Value = 0;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			UpdateScrollBars();
		}
		#endregion

		#region Painting
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			for (int nRow = 0; nRow < RowInfos.Count; nRow++)
				for (int nColumn = 0; nColumn < ColumnInfos.Count; nColumn++)
				{
					Rectangle cRect = CellRectangle(nRow, nColumn);
					if (!cRect.IntersectsWith(e.ClipRectangle))
						continue;
					ICellVirtual cCell = m_cCells[nRow][nColumn];
					Position cPosition = new Position(nRow, nColumn);
					// In this stub, any cell whose VisualModel is not null is drawn as a raised
					// button with centred text. Every other cell gets only a grid line, the
					// selection fill and left-aligned text. In SourceGrid2, each cell is drawn by
					// its own VisualModel.
					bool bHeader = cCell?.VisualModel != null;
					if (bHeader)
						ControlPaint.DrawButton(g, cRect, ButtonState.Normal);
					else
					{
						if (Selection.Contains(cPosition))
							g.FillRectangle(SystemBrushes.Highlight, cRect);
						g.DrawRectangle(SystemPens.ControlLight, cRect.X, cRect.Y, cRect.Width - 1, cRect.Height - 1);
					}
					if (cCell == null)
						continue;
					Color cFore = !bHeader && Selection.Contains(cPosition) ? SystemColors.HighlightText : bHeader ? SystemColors.ControlText : ForeColor;
					TextRenderer.DrawText(g, cCell.GetDisplayText(cPosition), Font, Rectangle.Inflate(cRect, -3, 0), cFore,
						TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix |
						(bHeader ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left));
				}
			base.OnPaint(e);
		}
		#endregion

		#region Mouse, keys and editing
		private int ResizableEdgeAt(Point cPoint)
		{
			Position cAt = PositionAtPoint(cPoint);
			if (cAt.Row < 0)
				return -1;
			Rectangle cRect = CellRectangle(cAt.Row, cAt.Column);
			int nColumn = cPoint.X >= cRect.Right - ResizeMargin ? cAt.Column : cPoint.X < cRect.X + ResizeMargin ? cAt.Column - 1 : -1;
			if (nColumn < 0)
				return -1;
			ICellVirtual cCell = m_cCells[cAt.Row][cAt.Column];
			if (cCell == null)
				return -1;
			foreach (IBehaviorModel cBehavior in cCell.Behaviors)
				if (cBehavior is BehaviorModels.ColumnHeader && ((BehaviorModels.ColumnHeader)cBehavior).Resizable)
					return nColumn;
			return -1;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			EndEdit(true);
			int nEdge = e.Button == MouseButtons.Left ? ResizableEdgeAt(e.Location) : -1;
			if (nEdge >= 0)
			{
				m_nResizeColumn = nEdge;
				m_nResizeStartX = e.X;
				m_nResizeStartWidth = ColumnInfos[nEdge].Width;
				return;
			}
			Position cAt = PositionAtPoint(e.Location);
			if (cAt.Row < 0)
				return;
			if ((ModifierKeys & Keys.Shift) != 0 && m_cAnchor.Row >= 0)
				Selection.Select(new Range(m_cAnchor, cAt));
			else
			{
				m_cAnchor = cAt;
				Selection.Select(new Range(cAt, cAt));
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (m_nResizeColumn >= 0)
			{
				ColumnInfos[m_nResizeColumn].Width = m_nResizeStartWidth + e.X - m_nResizeStartX;
				UpdateScrollBars();
				return;
			}
			Cursor = ResizableEdgeAt(e.Location) >= 0 ? Cursors.VSplit : Cursors.Default;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			m_nResizeColumn = -1;
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			Position cAt = PositionAtPoint(e.Location);
			if (cAt.Row >= 0)
				BeginEdit(cAt, null);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (m_cVScroll.Visible)
				m_cVScroll.Value = Math.Max(0, Math.Min(m_cVScroll.Maximum - m_cVScroll.LargeChange + 1, m_cVScroll.Value - Math.Sign(e.Delta) * DefaultHeight * 3));
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.F2 && Selection.Range.RowsCount == 1)
				BeginEdit(Selection.Range.Start, null);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (!char.IsControl(e.KeyChar) && Selection.Range.RowsCount == 1 && Selection.Range.ColumnsCount == 1)
			{
				BeginEdit(Selection.Range.Start, e.KeyChar.ToString());
				e.Handled = true;
			}
		}

		/// <summary>Shows the editor over an editable cell, starting from its text or from the given text.</summary>
		public void BeginEdit(Position cPosition, string sStartText)
		{
			ICellVirtual cCell = m_cCells[cPosition.Row][cPosition.Column];
			if (cCell == null || !cCell.Editable)
				return;
			m_cEditor.Position = cPosition;
			m_cEditor.Bounds = CellRectangle(cPosition.Row, cPosition.Column);
			m_cEditor.Text = sStartText ?? cCell.GetDisplayText(cPosition);
			m_cEditor.Visible = true;
			m_cEditor.Focus();
			m_cEditor.Select(m_cEditor.TextLength, 0);
		}

		/// <summary>Closes the editor; when kept, a text that is a value of the cell's type goes in and the cell's behaviours get OnEditEnded.</summary>
		public void EndEdit(bool bKeep)
		{
			if (!m_cEditor.Visible)
				return;
			m_cEditor.Visible = false;
			Position cPosition = m_cEditor.Position;
			if (!bKeep || cPosition.Row < 0 || cPosition.Row >= RowsCount || cPosition.Column >= ColumnsCount)
				return;
			ICellVirtual cCell = m_cCells[cPosition.Row][cPosition.Column];
			if (cCell == null || !cCell.SetText(cPosition, m_cEditor.Text))
				return;
			Invalidate();
			PositionCancelEventArgs cArgs = new PositionCancelEventArgs(cPosition, cCell);
			foreach (IBehaviorModel cBehavior in cCell.Behaviors.ToArray())
				cBehavior.OnEditEnded(cArgs);
		}

		private void HandleEditorKey(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				EndEdit(true);
				Focus();
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Escape)
			{
				EndEdit(false);
				Focus();
				e.Handled = true;
			}
		}
		#endregion
	}
}
