// Stand-in for the QWhale editor option enums and the small option holders a SyntaxEdit exposes.
using System;
using System.ComponentModel;
using System.Drawing;

namespace QWhale.Editor
{
	/// <summary>How matching braces are shown.</summary>
	[Flags]
	public enum BracesOptions
	{
		None = 0,
		Highlight = 1,
		HighlightMatch = 2,
		HighlightBounds = 4
	}

	/// <summary>How a new line is indented.</summary>
	[Flags]
	public enum IndentOptions
	{
		None = 0,
		AutoIndent = 1,
		SmartIndent = 2,
		Tab = 4
	}

	/// <summary>How outlining (folding) is drawn.</summary>
	[Flags]
	public enum OutlineOptions
	{
		None = 0,
		DrawLines = 1,
		DrawButtons = 2,
		ShowHints = 4,
		Disable = 8
	}

	/// <summary>Brace matching settings.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Braces
	{
		public BracesOptions BracesOptions { get; set; } = BracesOptions.None;
		public Color BracesColor { get; set; } = Color.Empty;
	}

	/// <summary>The gutter beside the text.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Gutter
	{
		public bool Visible { get; set; } = true;
		public bool DrawLineBookmarks { get; set; }
		public int Width { get; set; } = 16;
	}

	/// <summary>How web addresses in the text are shown.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class HyperText
	{
		public bool HighlightUrls { get; set; }
		public Color UrlColor { get; set; } = Color.Blue;
		public FontStyle UrlStyle { get; set; } = FontStyle.Underline;
	}

	/// <summary>Outlining (folding) settings.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Outlining
	{
		public bool AllowOutlining { get; set; }
		public OutlineOptions OutlineOptions { get; set; } = OutlineOptions.DrawLines | OutlineOptions.DrawButtons;
	}

	/// <summary>Spell checking settings.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Spelling
	{
		public bool CheckSpelling { get; set; }
		public Color SpellColor { get; set; } = Color.Red;
	}
}
