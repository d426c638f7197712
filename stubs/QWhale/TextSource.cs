// Stand-in for the QWhale text source: the editor's text by lines, its undo and redo, and edits at the caret.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using QWhale.Editor;
using QWhale.Syntax;

namespace QWhale.Editor.Base
{
	/// <summary>The lines of an editor's text, and how its Tab key indents.</summary>
	public class TextStrings
	{
		private readonly SyntaxEdit m_cEdit;

		internal TextStrings(SyntaxEdit cEdit) { m_cEdit = cEdit; }

		/// <summary>True: the Tab key puts in TabSize spaces instead of a tab.</summary>
		public bool UseSpaces { get; set; }
		public int TabSize { get; set; } = 4;

		public int Count { get { return ToStringArray().Length; } }

		public string this[int index] { get { return ToStringArray()[index]; } }

		/// <summary>The text split into lines, without their line breaks.</summary>
		public string[] ToStringArray()
		{
			return TextSource.SplitLines(m_cEdit.Text);
		}
	}

	/// <summary>The text of an editor, with undo, redo and edits at the caret.</summary>
	public class TextSource
	{
		private const int MaxUndo = 200;

		private readonly SyntaxEdit m_cEdit;
		private readonly List<KeyValuePair<string, int>> m_cUndo = new List<KeyValuePair<string, int>>();
		private readonly List<KeyValuePair<string, int>> m_cRedo = new List<KeyValuePair<string, int>>();
		private string m_sLastText = "";
		private int m_nLastCaret;
		private int m_nUpdateDepth;
		private bool m_bRestoring;

		internal TextSource(SyntaxEdit cEdit)
		{
			m_cEdit = cEdit;
			Lines = new TextStrings(cEdit);
		}

		public TextStrings Lines { get; private set; }

		/// <summary>The whole text; setting it starts the undo history afresh.</summary>
		public string Text
		{
			get { return m_cEdit.Text; }
			set
			{
				m_bRestoring = true;
				m_cEdit.Text = value ?? "";
				m_bRestoring = false;
				m_cUndo.Clear();
				m_cRedo.Clear();
				m_sLastText = m_cEdit.Text;
				m_nLastCaret = 0;
				m_cEdit.Modified = false;
			}
		}

		public bool ReadOnly
		{
			get { return m_cEdit.ReadOnly; }
			set { m_cEdit.ReadOnly = value; }
		}

		/// <summary>Makes the edits until EndUpdate one step of the undo history.</summary>
		public void BeginUpdate(UpdateReason eReason)
		{
			m_nUpdateDepth++;
		}

		public void BeginUpdate()
		{
			BeginUpdate(UpdateReason.Other);
		}

		public void EndUpdate()
		{
			if (m_nUpdateDepth > 0 && --m_nUpdateDepth == 0)
				TextChanged();
		}

		public bool CanUndo() { return m_cUndo.Count > 0; }
		public bool CanRedo() { return m_cRedo.Count > 0; }

		public void Undo()
		{
			if (!CanUndo())
				return;
			Restore(m_cUndo, m_cRedo);
		}

		public void Redo()
		{
			if (!CanRedo())
				return;
			Restore(m_cRedo, m_cUndo);
		}

		private void Restore(List<KeyValuePair<string, int>> cFrom, List<KeyValuePair<string, int>> cTo)
		{
			KeyValuePair<string, int> cStep = cFrom[cFrom.Count - 1];
			cFrom.RemoveAt(cFrom.Count - 1);
			cTo.Add(new KeyValuePair<string, int>(m_cEdit.Text, m_cEdit.SelectionStart));
			m_bRestoring = true;
			m_cEdit.Text = cStep.Key;
			m_cEdit.Select(Math.Min(cStep.Value, m_cEdit.TextLength), 0);
			m_cEdit.ScrollToCaret();
			m_bRestoring = false;
			m_sLastText = m_cEdit.Text;
			m_nLastCaret = m_cEdit.SelectionStart;
			m_cEdit.Modified = true;
		}

		/// <summary>Called by the editor when its text changed: the text before becomes an undo step.</summary>
		internal void TextChanged()
		{
			if (m_bRestoring || m_nUpdateDepth > 0)
				return;
			string sNow = m_cEdit.Text;
			if (sNow == m_sLastText)
				return;
			m_cUndo.Add(new KeyValuePair<string, int>(m_sLastText, m_nLastCaret));
			if (m_cUndo.Count > MaxUndo)
				m_cUndo.RemoveAt(0);
			m_cRedo.Clear();
			m_sLastText = sNow;
			m_nLastCaret = m_cEdit.SelectionStart;
		}

		internal void CaretMoved()
		{
			if (m_nUpdateDepth == 0 && !m_bRestoring)
				m_nLastCaret = m_cEdit.SelectionStart;
		}

		/// <summary>Puts the text in at the caret, in place of any selection, and leaves the caret after it.</summary>
		public bool Insert(string sText)
		{
			if (m_cEdit.ReadOnly)
				return false;
			m_cEdit.SelectedText = sText ?? "";
			m_cEdit.Modified = true;
			return true;
		}

		/// <summary>Deletes up to n characters after the caret.</summary>
		public bool DeleteRight(int nCount)
		{
			if (m_cEdit.ReadOnly || nCount <= 0)
				return false;
			int nStart = m_cEdit.SelectionStart;
			nCount = Math.Min(nCount, m_cEdit.TextLength - nStart);
			if (nCount <= 0)
				return false;
			m_cEdit.Select(nStart, nCount);
			m_cEdit.SelectedText = "";
			m_cEdit.Modified = true;
			return true;
		}

		/// <summary>Puts a file's text in at the caret.</summary>
		public bool InsertFromFile(string sFile)
		{
			return File.Exists(sFile) && Insert(File.ReadAllText(sFile));
		}

		/// <summary>The caret as column (X) and line (Y), both from 0.</summary>
		public Point Position
		{
			get { return m_cEdit.Position; }
			set { m_cEdit.Position = value; }
		}

		public void MoveTo(Point cPosition)
		{
			m_cEdit.Position = cPosition;
		}

		public void MoveTo(int nColumn, int nLine)
		{
			m_cEdit.Position = new Point(nColumn, nLine);
		}

		/// <summary>Puts the caret at the start of a line (from 0).</summary>
		public void MoveToLine(int nLine)
		{
			m_cEdit.Position = new Point(0, nLine);
		}

		/// <summary>Splits text into lines at \n, \r\n or \r, without the breaks.</summary>
		internal static string[] SplitLines(string sText)
		{
			return (sText ?? "").Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
		}

		/// <summary>The column and line of a character index of the text.</summary>
		internal static Point IndexToPoint(string sText, int nIndex)
		{
			nIndex = Math.Max(0, Math.Min(nIndex, sText.Length));
			int nLine = 0, nLineStart = 0;
			for (int i = 0; i < nIndex; i++)
				if (sText[i] == '\n')
				{
					nLine++;
					nLineStart = i + 1;
				}
			return new Point(nIndex - nLineStart, nLine);
		}

		/// <summary>The character index of a column and line, held within the line and the text.</summary>
		internal static int PointToIndex(string sText, Point cPoint)
		{
			int nIndex = 0;
			for (int nLine = 0; nLine < cPoint.Y; nLine++)
			{
				int nBreak = sText.IndexOf('\n', nIndex);
				if (nBreak < 0)
					return sText.Length;
				nIndex = nBreak + 1;
			}
			int nEnd = sText.IndexOf('\n', nIndex);
			if (nEnd < 0)
				nEnd = sText.Length;
			else if (nEnd > nIndex && sText[nEnd - 1] == '\r')
				nEnd--;
			return Math.Min(nIndex + Math.Max(0, cPoint.X), nEnd);
		}
	}
}
