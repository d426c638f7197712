// Stand-in for the QWhale syntax types: the syntax tree a parser builds (nodes, attributes, node kinds) and the parser hooks.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;

namespace QWhale.Syntax
{
	/// <summary>Why a text source is being updated.</summary>
	public enum UpdateReason
	{
		Other,
		Text,
		Insert,
		Delete,
		Replace
	}

	/// <summary>How a parser runs.</summary>
	[Flags]
	public enum SyntaxOptions
	{
		None = 0,
		/// <summary>Reparse on its own whenever the editor's text changes.</summary>
		AutoParse = 1,
		Outline = 2,
		CodeCompletion = 4
	}

	/// <summary>The kinds of syntax node (ISyntaxNode.NodeType holds one as an int).</summary>
	public enum SyntaxNodeType
	{
		Unknown = 0,
		Comment = 1,
		Directive = 2,
		Include = 3,
		Struct = 4,
		ParamList = 5,
		Parameter = 6,
		Block = 7,
		Property = 8,
		Constant = 9,
		Field = 10,
		Statement = 11,
		Type = 12,
		Variable = 13,
		Method = 17,
		/// <summary>An attribute naming the file (quoted; empty for the parsed text itself) a node was read from.</summary>
		InternalFileName = 158
	}

	/// <summary>A lexer: something that reads a language scheme.</summary>
	public interface ILexer
	{
		void LoadScheme(string sFileName);
	}

	/// <summary>Hands a parser the text of a file the parsed text includes.</summary>
	public interface IIncludeSource
	{
		string GetInclude(string sName);
	}

	/// <summary>A named value attached to a node: its kind and where in its file it stands.</summary>
	public class SyntaxAttribute
	{
		public SyntaxAttribute(string sName, int nNodeType, Point cPosition)
		{
			Name = sName;
			NodeType = nNodeType;
			Position = cPosition;
		}

		public string Name { get; set; }
		public int NodeType { get; set; }

		/// <summary>Column (X) and line (Y), from 0.</summary>
		public Point Position { get; set; }

		public override string ToString() { return Name; }
	}

	/// <summary>A node of a syntax tree.</summary>
	public interface ISyntaxNode
	{
		string Name { get; }
		int NodeType { get; }
		Point Position { get; }
		bool HasChildren { get; }
		int ChildCount { get; }
		IList<ISyntaxNode> ChildList { get; }
		bool HasAttributes { get; }
		IList<SyntaxAttribute> AttributeList { get; }
		IList<SyntaxAttribute> Attributes { get; }
	}

	/// <summary>A node of the tree: its kind, name, where it starts, its attributes and children.</summary>
	public class SyntaxNode : ISyntaxNode
	{
		private readonly List<ISyntaxNode> m_cChildren = new List<ISyntaxNode>();
		private readonly List<SyntaxAttribute> m_cAttributes = new List<SyntaxAttribute>();

		public SyntaxNode(string sName, int nNodeType, Point cPosition)
		{
			Name = sName;
			NodeType = nNodeType;
			Position = cPosition;
		}

		public SyntaxNode(string sName, SyntaxNodeType eType, Point cPosition) : this(sName, (int)eType, cPosition) { }

		public string Name { get; set; }
		public int NodeType { get; set; }
		public Point Position { get; set; }
		public bool HasChildren { get { return m_cChildren.Count > 0; } }
		public int ChildCount { get { return m_cChildren.Count; } }
		public IList<ISyntaxNode> ChildList { get { return m_cChildren; } }
		public bool HasAttributes { get { return m_cAttributes.Count > 0; } }
		public IList<SyntaxAttribute> AttributeList { get { return m_cAttributes; } }
		public IList<SyntaxAttribute> Attributes { get { return m_cAttributes; } }

		public void AddChild(ISyntaxNode cNode) { m_cChildren.Add(cNode); }
		public void AddAttribute(SyntaxAttribute cAttribute) { m_cAttributes.Add(cAttribute); }

		public override string ToString() { return Name; }
	}

	/// <summary>The tree a parser built; TreeLock is held while it is replaced or read from another thread.</summary>
	public class SyntaxTree
	{
		private ISyntaxNode m_cRoot = new SyntaxNode("", SyntaxNodeType.Unknown, Point.Empty);

		public Mutex TreeLock { get; } = new Mutex();

		public ISyntaxNode Root
		{
			get { return m_cRoot; }
			set { m_cRoot = value ?? new SyntaxNode("", SyntaxNodeType.Unknown, Point.Empty); }
		}
	}
}
