// Stand-in for the QWhale parsers: reads C-like script text (NWScript) into a syntax tree of functions, parameters, globals and comments.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using QWhale.Editor;

namespace QWhale.Syntax
{
	/// <summary>
	/// Parses text into a SyntaxTree: at the top, one node a function (Method, with a ParamList of
	/// Parameters and its local Variables), global variable (Variable) or constant (Constant), and
	/// comment. Each top node carries an InternalFileName attribute naming (quoted) the file it came
	/// from: empty for the parsed text, the include's name for text pulled in by #include.
	/// </summary>
	public class Parser : ILexer
	{
		private string[] m_asLines = new string[0];
		private SyntaxEdit m_cEdit;

		/// <summary>Raised after each reparse.</summary>
		public event EventHandler TextReparsed;

		public SyntaxTree SyntaxTree { get; } = new SyntaxTree();
		private SyntaxOptions m_eOptions;

		/// <summary>How the parser runs; turning AutoParse on for an editor's parser parses its text soon after.</summary>
		public SyntaxOptions Options
		{
			get { return m_eOptions; }
			set
			{
				bool bStart = (value & SyntaxOptions.AutoParse) != 0 && (m_eOptions & SyntaxOptions.AutoParse) == 0;
				m_eOptions = value;
				if (bStart)
					m_cEdit?.ScheduleReparse();
			}
		}
		public IIncludeSource IncludeSource { get; set; }

		/// <summary>The scheme file last loaded, or null.</summary>
		public string SchemeFile { get; private set; }

		/// <summary>The editor whose text this parser reads, if one.</summary>
		internal SyntaxEdit Edit
		{
			get { return m_cEdit; }
			set { m_cEdit = value; }
		}

		/// <summary>The lines parsed: the editor's, when the parser is an editor's lexer.</summary>
		public string[] Lines
		{
			get { return m_cEdit != null ? m_cEdit.Lines.ToStringArray() : m_asLines; }
			set { m_asLines = value ?? new string[0]; }
		}

		/// <summary>Records the language scheme; this stand-in parses one built-in C-like language.</summary>
		public void LoadScheme(string sFileName)
		{
			SchemeFile = File.Exists(sFileName) ? sFileName : null;
		}

		/// <summary>Parses Lines again, replaces the tree under its lock and raises TextReparsed.</summary>
		public void ReparseText()
		{
			SyntaxNode cRoot = new SyntaxNode("", SyntaxNodeType.Unknown, Point.Empty);
			HashSet<string> cIncluded = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			ParseInto(cRoot, string.Join("\n", Lines), "", cIncluded);
			SyntaxTree.TreeLock.WaitOne();
			try
			{
				SyntaxTree.Root = cRoot;
			}
			finally
			{
				SyntaxTree.TreeLock.ReleaseMutex();
			}
			TextReparsed?.Invoke(this, EventArgs.Empty);
		}

		private void ParseInto(SyntaxNode cRoot, string sText, string sFile, HashSet<string> cIncluded)
		{
			List<Token> cTokens = Tokenize(sText);
			int i = 0;
			while (i < cTokens.Count)
			{
				Token cToken = cTokens[i];
				if (cToken.Kind == TokenKind.Comment)
				{
					cRoot.AddChild(Top(new SyntaxNode(cToken.Text, SyntaxNodeType.Comment, cToken.Position), sFile, cToken.Position));
					i++;
				}
				else if (cToken.Kind == TokenKind.Directive)
				{
					string sInclude = IncludeName(cToken.Text);
					if (sInclude != null && IncludeSource != null && cIncluded.Add(sInclude))
						ParseInto(cRoot, IncludeSource.GetInclude(sInclude) ?? "", sInclude, cIncluded);
					i++;
				}
				else
					i = ParseDeclaration(cRoot, cTokens, i, sFile);
			}
		}

		private static SyntaxNode Top(SyntaxNode cNode, string sFile, Point cPosition)
		{
			cNode.AddAttribute(new SyntaxAttribute("\"" + sFile + "\"", (int)SyntaxNodeType.InternalFileName, cPosition));
			return cNode;
		}

		private static string IncludeName(string sDirective)
		{
			string sRest = sDirective.TrimStart('#').TrimStart();
			if (!sRest.StartsWith("include", StringComparison.Ordinal))
				return null;
			int nOpen = sRest.IndexOf('"');
			int nClose = nOpen < 0 ? -1 : sRest.IndexOf('"', nOpen + 1);
			return nClose > nOpen ? sRest.Substring(nOpen + 1, nClose - nOpen - 1) : null;
		}

		/// <summary>Reads one top-level declaration from token i on; returns the index after it.</summary>
		private int ParseDeclaration(SyntaxNode cRoot, List<Token> cTokens, int i, string sFile)
		{
			int nStart = i;
			int nDepth = 0;
			int nOpenParen = -1, nCloseParen = -1;
			for (; i < cTokens.Count; i++)
			{
				Token cToken = cTokens[i];
				if (cToken.Kind == TokenKind.Comment || cToken.Kind == TokenKind.Directive)
					continue;
				if (cToken.Text == "(")
				{
					if (nDepth == 0 && nOpenParen < 0)
						nOpenParen = i;
					nDepth++;
				}
				else if (cToken.Text == ")")
				{
					nDepth--;
					if (nDepth == 0 && nCloseParen < 0)
						nCloseParen = i;
				}
				else if (nDepth == 0 && (cToken.Text == ";" || cToken.Text == "{"))
					break;
			}
			if (i >= cTokens.Count)
				return i;
			bool bBody = cTokens[i].Text == "{";
			List<Token> cHead = Code(cTokens, nStart, nOpenParen >= 0 ? nOpenParen : i);
			if (nOpenParen > 0 && cHead.Count >= 2 && cHead[cHead.Count - 1].Kind == TokenKind.Word && !IsStructHead(cHead))
			{
				Token cName = cHead[cHead.Count - 1];
				SyntaxNode cMethod = new SyntaxNode(cName.Text, SyntaxNodeType.Method, cName.Position);
				SyntaxNode cParams = new SyntaxNode("", SyntaxNodeType.ParamList, cTokens[nOpenParen].Position);
				foreach (List<Token> cParam in SplitAtCommas(Code(cTokens, nOpenParen + 1, nCloseParen < 0 ? i : nCloseParen)))
				{
					Token cParamName = DeclaredName(cParam);
					if (cParamName != null && cParam.Count >= 2)
						cParams.AddChild(new SyntaxNode(cParamName.Text, SyntaxNodeType.Parameter, cParamName.Position));
				}
				cMethod.AddChild(cParams);
				if (bBody)
					i = ParseBody(cMethod, cTokens, i + 1);
				else
					i++;
				cRoot.AddChild(Top(cMethod, sFile, cName.Position));
				return i;
			}
			if (bBody)
			{
				// A struct or other braced block: skipped to its closing brace and the ';' after it.
				i = SkipBlock(cTokens, i + 1);
				if (i < cTokens.Count && cTokens[i].Text == ";")
					i++;
				return i;
			}
			bool bConst = cHead.Count > 0 && cHead[0].Text == "const";
			foreach (List<Token> cDeclarator in SplitAtCommas(cHead))
			{
				Token cVar = DeclaredName(cDeclarator);
				if (cVar != null)
					cRoot.AddChild(Top(new SyntaxNode(cVar.Text, bConst ? SyntaxNodeType.Constant : SyntaxNodeType.Variable, cVar.Position), sFile, cVar.Position));
			}
			return i + 1;
		}

		private static bool IsStructHead(List<Token> cHead)
		{
			return cHead.Count > 0 && cHead[0].Text == "struct" && cHead.Count == 2;
		}

		/// <summary>Reads a function body from just after its '{'; adds its local variables; returns the index after its '}'.</summary>
		private int ParseBody(SyntaxNode cMethod, List<Token> cTokens, int i)
		{
			int nDepth = 1;
			bool bStatementStart = true;
			while (i < cTokens.Count && nDepth > 0)
			{
				Token cToken = cTokens[i];
				if (cToken.Kind == TokenKind.Comment || cToken.Kind == TokenKind.Directive)
				{
					i++;
					continue;
				}
				if (cToken.Text == "{")
				{
					nDepth++;
					bStatementStart = true;
				}
				else if (cToken.Text == "}")
				{
					nDepth--;
					bStatementStart = true;
				}
				else if (cToken.Text == ";")
					bStatementStart = true;
				else if (bStatementStart && cToken.Kind == TokenKind.Word && i + 1 < cTokens.Count && cTokens[i + 1].Kind == TokenKind.Word
					&& !IsKeyword(cToken.Text))
				{
					// "type name ..." starts a local declaration: every declarator up to ';' is a variable.
					int nEnd = i;
					int nParen = 0;
					while (nEnd < cTokens.Count && !(nParen == 0 && (cTokens[nEnd].Text == ";" || cTokens[nEnd].Text == "{" || cTokens[nEnd].Text == "}")))
					{
						if (cTokens[nEnd].Text == "(") nParen++;
						if (cTokens[nEnd].Text == ")") nParen--;
						nEnd++;
					}
					foreach (List<Token> cDeclarator in SplitAtCommas(Code(cTokens, i, nEnd)))
					{
						Token cVar = DeclaredName(cDeclarator);
						if (cVar != null)
							cMethod.AddChild(new SyntaxNode(cVar.Text, SyntaxNodeType.Variable, cVar.Position));
					}
					i = nEnd;
					bStatementStart = false;
					continue;
				}
				else
					bStatementStart = false;
				i++;
			}
			return i;
		}

		private static bool IsKeyword(string s)
		{
			switch (s)
			{
				case "return": case "if": case "else": case "while": case "for": case "do": case "switch":
				case "case": case "break": case "continue": case "default":
					return true;
			}
			return false;
		}

		private static int SkipBlock(List<Token> cTokens, int i)
		{
			int nDepth = 1;
			for (; i < cTokens.Count && nDepth > 0; i++)
			{
				if (cTokens[i].Text == "{") nDepth++;
				else if (cTokens[i].Text == "}") nDepth--;
			}
			return i;
		}

		/// <summary>The tokens from start to end, without comments and directives.</summary>
		private static List<Token> Code(List<Token> cTokens, int nStart, int nEnd)
		{
			List<Token> cCode = new List<Token>();
			for (int i = nStart; i < nEnd && i < cTokens.Count; i++)
				if (cTokens[i].Kind != TokenKind.Comment && cTokens[i].Kind != TokenKind.Directive)
					cCode.Add(cTokens[i]);
			return cCode;
		}

		/// <summary>Splits tokens at the commas outside brackets.</summary>
		private static List<List<Token>> SplitAtCommas(List<Token> cTokens)
		{
			List<List<Token>> cParts = new List<List<Token>>();
			List<Token> cPart = new List<Token>();
			int nDepth = 0;
			foreach (Token cToken in cTokens)
			{
				if (cToken.Text == "(" || cToken.Text == "[" || cToken.Text == "{") nDepth++;
				if (cToken.Text == ")" || cToken.Text == "]" || cToken.Text == "}") nDepth--;
				if (nDepth == 0 && cToken.Text == ",")
				{
					cParts.Add(cPart);
					cPart = new List<Token>();
				}
				else
					cPart.Add(cToken);
			}
			if (cPart.Count > 0)
				cParts.Add(cPart);
			return cParts;
		}

		/// <summary>The name a declarator declares: the last word before '=' (or the end).</summary>
		private static Token DeclaredName(List<Token> cDeclarator)
		{
			Token cName = null;
			foreach (Token cToken in cDeclarator)
			{
				if (cToken.Text == "=")
					break;
				if (cToken.Kind == TokenKind.Word)
					cName = cToken;
			}
			return cName;
		}

		private enum TokenKind { Word, Number, String, Symbol, Comment, Directive }

		private class Token
		{
			public TokenKind Kind;
			public string Text;
			public Point Position;
		}

		private static List<Token> Tokenize(string sText)
		{
			List<Token> cTokens = new List<Token>();
			int nLine = 0, nLineStart = 0;
			int i = 0;
			while (i < sText.Length)
			{
				char c = sText[i];
				if (c == '\n')
				{
					nLine++;
					nLineStart = ++i;
					continue;
				}
				if (char.IsWhiteSpace(c))
				{
					i++;
					continue;
				}
				Token cToken = new Token();
				cToken.Position = new Point(i - nLineStart, nLine);
				int nStart = i;
				if (c == '/' && i + 1 < sText.Length && sText[i + 1] == '/')
				{
					while (i < sText.Length && sText[i] != '\n')
						i++;
					cToken.Kind = TokenKind.Comment;
				}
				else if (c == '/' && i + 1 < sText.Length && sText[i + 1] == '*')
				{
					int nEnd = sText.IndexOf("*/", i + 2, StringComparison.Ordinal);
					nEnd = nEnd < 0 ? sText.Length : nEnd + 2;
					for (; i < nEnd; i++)
						if (sText[i] == '\n')
						{
							nLine++;
							nLineStart = i + 1;
						}
					cToken.Kind = TokenKind.Comment;
				}
				else if (c == '#')
				{
					while (i < sText.Length && sText[i] != '\n')
						i++;
					cToken.Kind = TokenKind.Directive;
				}
				else if (c == '"')
				{
					i++;
					while (i < sText.Length && sText[i] != '"' && sText[i] != '\n')
						i += sText[i] == '\\' ? 2 : 1;
					i = Math.Min(i + 1, sText.Length);
					cToken.Kind = TokenKind.String;
				}
				else if (char.IsLetter(c) || c == '_')
				{
					while (i < sText.Length && (char.IsLetterOrDigit(sText[i]) || sText[i] == '_'))
						i++;
					cToken.Kind = TokenKind.Word;
				}
				else if (char.IsDigit(c))
				{
					while (i < sText.Length && (char.IsLetterOrDigit(sText[i]) || sText[i] == '.'))
						i++;
					cToken.Kind = TokenKind.Number;
				}
				else
				{
					i++;
					cToken.Kind = TokenKind.Symbol;
				}
				cToken.Text = sText.Substring(nStart, i - nStart).TrimEnd('\r');
				cTokens.Add(cToken);
			}
			return cTokens;
		}
	}

	/// <summary>The parser for C-like scripts that the toolset's script editor uses.</summary>
	public class CsParser : Parser
	{
	}
}
