// Stand-in for the QWhale SyntaxEdit control: a code editor on a multi-line Windows Forms text box, with a text source, selection and lexer.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QWhale.Editor.Base;
using QWhale.Syntax;

namespace QWhale.Editor
{
	/// <summary>Holds, shows and changes a script's text; a parser set as its Lexer reparses the text as it changes.</summary>
	public class SyntaxEdit : TextBox
	{
		private readonly TextSource m_cSource;
		private readonly Selection m_cSelection;
		private readonly Timer m_cParseTimer = new Timer();
		private ILexer m_cLexer;

		public SyntaxEdit()
		{
			Multiline = true;
			AcceptsTab = true;
			AcceptsReturn = true;
			WordWrap = false;
			ScrollBars = ScrollBars.Both;
			HideSelection = false;
			MaxLength = 0;
			Font = new Font(FontFamily.GenericMonospace, 9f);
			m_cSource = new TextSource(this);
			m_cSelection = new Selection(this);
			m_cParseTimer.Interval = 400;
			m_cParseTimer.Tick += delegate { m_cParseTimer.Stop(); Reparse(); };
		}

		public SyntaxEdit(IContainer cContainer) : this()
		{
			cContainer?.Add(this);
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TextSource Source { get { return m_cSource; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Selection Selection { get { return m_cSelection; } }

		/// <summary>The text's lines and how the Tab key indents.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new TextStrings Lines { get { return m_cSource.Lines; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Braces Braces { get; } = new Braces();
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Gutter Gutter { get; } = new Gutter();
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public HyperText HyperText { get; } = new HyperText();
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Outlining Outlining { get; } = new Outlining();
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Spelling Spelling { get; } = new Spelling();

		public IndentOptions IndentOptions { get; set; } = IndentOptions.AutoIndent;
		public bool SyntaxErrorsHints { get; set; }
		public bool CodeCompletionEnabled { get; set; }

		/// <summary>The lexer (a parser) of the text; a parser set here reads this editor's text.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ILexer Lexer
		{
			get { return m_cLexer; }
			set
			{
				if (m_cLexer is Parser)
					((Parser)m_cLexer).Edit = null;
				m_cLexer = value;
				if (m_cLexer is Parser)
				{
					((Parser)m_cLexer).Edit = this;
					Reparse();
				}
			}
		}

		/// <summary>The caret as column (X) and line (Y), both from 0; setting it moves the caret there and into view.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Point Position
		{
			get { return TextSource.IndexToPoint(Text, SelectionStart); }
			set
			{
				Select(TextSource.PointToIndex(Text, value), 0);
				ScrollToCaret();
			}
		}

		/// <summary>Moves the caret to a column and line (both from 0) and into view.</summary>
		public void MoveTo(int nColumn, int nLine)
		{
			Position = new Point(nColumn, nLine);
		}

		public void MoveTo(Point cPosition)
		{
			Position = cPosition;
		}

		/// <summary>The character index of a column and line, kept to come back to it after the text is reloaded.</summary>
		public int StorePosition(Point cPosition)
		{
			return TextSource.PointToIndex(Text, cPosition);
		}

		/// <summary>Puts the caret back at a stored index (held within the text).</summary>
		public void RestorePosition(int nIndex)
		{
			Select(Math.Max(0, Math.Min(nIndex, TextLength)), 0);
			ScrollToCaret();
		}

		/// <summary>The column and line of the character at a client point.</summary>
		public Point ScreenToText(Point cClientPoint)
		{
			return TextSource.IndexToPoint(Text, GetCharIndexFromPosition(cClientPoint));
		}

		public Point ScreenToText(int x, int y)
		{
			return ScreenToText(new Point(x, y));
		}

		protected override void OnTextChanged(EventArgs e)
		{
			m_cSource.TextChanged();
			if (m_cLexer is Parser && (((Parser)m_cLexer).Options & SyntaxOptions.AutoParse) != 0)
				ScheduleReparse();
			base.OnTextChanged(e);
		}

		/// <summary>Reparses the text with the lexer a little later (once for a burst of changes).</summary>
		internal void ScheduleReparse()
		{
			m_cParseTimer.Stop();
			m_cParseTimer.Start();
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			m_cSource.CaretMoved();
			base.OnKeyUp(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			m_cSource.CaretMoved();
			base.OnMouseUp(e);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Control | Keys.Z:
					m_cSource.Undo();
					return true;
				case Keys.Control | Keys.Y:
					m_cSource.Redo();
					return true;
				case Keys.Control | Keys.A:
					SelectAll();
					return true;
				case Keys.Enter:
					if (!ReadOnly)
					{
						// Lines break as "\r\n", as the scripts on disk do; the indent of the line is kept when asked for.
						m_cSource.Insert("\r\n" + ((IndentOptions & (IndentOptions.AutoIndent | IndentOptions.SmartIndent)) != 0 ? LeadingSpace() : ""));
						return true;
					}
					break;
				case Keys.Tab:
					if (!ReadOnly && Lines.UseSpaces)
					{
						m_cSource.Insert(new string(' ', Math.Max(1, Lines.TabSize)));
						return true;
					}
					break;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private string LeadingSpace()
		{
			string sText = Text;
			int nCaret = Math.Min(SelectionStart, sText.Length);
			int nStart = nCaret > 0 ? sText.LastIndexOf('\n', nCaret - 1) + 1 : 0;
			int nEnd = nStart;
			while (nEnd < nCaret && (sText[nEnd] == ' ' || sText[nEnd] == '\t'))
				nEnd++;
			return sText.Substring(nStart, nEnd - nStart);
		}

		private void Reparse()
		{
			Parser cParser = m_cLexer as Parser;
			if (cParser != null && !IsDisposed)
				cParser.ReparseText();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_cParseTimer.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>The editor's selection: what is selected, and the clipboard and word/line selection commands.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Selection
	{
		private readonly SyntaxEdit m_cEdit;

		internal Selection(SyntaxEdit cEdit) { m_cEdit = cEdit; }

		public Color InActiveBackColor { get; set; } = SystemColors.InactiveCaption;
		public Color InActiveForeColor { get; set; } = SystemColors.InactiveCaptionText;

		[Browsable(false)]
		public string SelectedText
		{
			get { return m_cEdit.SelectedText; }
			set { m_cEdit.SelectedText = value ?? ""; }
		}

		[Browsable(false)]
		public int SelectionStart
		{
			get { return m_cEdit.SelectionStart; }
			set { m_cEdit.SelectionStart = Math.Max(0, Math.Min(value, m_cEdit.TextLength)); }
		}

		[Browsable(false)]
		public int SelectionLength
		{
			get { return m_cEdit.SelectionLength; }
			set { m_cEdit.SelectionLength = Math.Max(0, value); m_cEdit.ScrollToCaret(); }
		}

		public bool IsEmpty { get { return m_cEdit.SelectionLength == 0; } }

		public bool CanCut() { return !m_cEdit.ReadOnly && m_cEdit.SelectionLength > 0; }
		public bool CanCopy() { return m_cEdit.SelectionLength > 0; }
		public bool CanPaste() { return !m_cEdit.ReadOnly && Clipboard.ContainsText(); }

		public void Cut() { if (CanCut()) m_cEdit.Cut(); }
		public void Copy() { if (CanCopy()) m_cEdit.Copy(); }
		public void Paste() { if (!m_cEdit.ReadOnly) m_cEdit.Paste(); }

		/// <summary>Drops the selection, leaving the caret where it started.</summary>
		public void Clear()
		{
			m_cEdit.Select(m_cEdit.SelectionStart, 0);
		}

		/// <summary>Deletes the selected text.</summary>
		public void Delete()
		{
			if (!m_cEdit.ReadOnly && m_cEdit.SelectionLength > 0)
				m_cEdit.SelectedText = "";
		}

		public void SelectAll() { m_cEdit.SelectAll(); }

		/// <summary>Selects the word (letters, digits, underscores) at the caret.</summary>
		public void SelectWord()
		{
			string sText = m_cEdit.Text;
			int nStart = Math.Min(m_cEdit.SelectionStart, sText.Length);
			int nEnd = nStart;
			while (nStart > 0 && IsWordChar(sText[nStart - 1]))
				nStart--;
			while (nEnd < sText.Length && IsWordChar(sText[nEnd]))
				nEnd++;
			m_cEdit.Select(nStart, nEnd - nStart);
		}

		/// <summary>Selects the caret's line, without its line break.</summary>
		public void SelectLine()
		{
			string sText = m_cEdit.Text;
			int nCaret = Math.Min(m_cEdit.SelectionStart, sText.Length);
			int nStart = nCaret > 0 ? sText.LastIndexOf('\n', nCaret - 1) + 1 : 0;
			int nEnd = sText.IndexOf('\n', nCaret);
			if (nEnd < 0)
				nEnd = sText.Length;
			if (nEnd > nStart && sText[nEnd - 1] == '\r')
				nEnd--;
			m_cEdit.Select(nStart, nEnd - nStart);
			m_cEdit.ScrollToCaret();
		}

		private static bool IsWordChar(char c)
		{
			return char.IsLetterOrDigit(c) || c == '_';
		}
	}
}
