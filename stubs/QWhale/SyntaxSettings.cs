// Stand-in for the QWhale SyntaxSettings: editor settings loaded from an XML file and applied to a SyntaxEdit.
using System;
using System.IO;
using System.Xml.Serialization;

namespace QWhale.Editor
{
	/// <summary>Settings shared by the editors: outlining, indenting, braces, tabs; loaded from XML and applied to an editor.</summary>
	[XmlRoot("SyntaxSettings")]
	public class SyntaxSettings
	{
		public bool AllowOutlining { get; set; }
		public OutlineOptions OutlineOptions { get; set; } = OutlineOptions.DrawLines | OutlineOptions.DrawButtons;
		public BracesOptions BracesOptions { get; set; } = BracesOptions.None;
		public IndentOptions IndentOptions { get; set; } = IndentOptions.AutoIndent;
		public bool UseSpaces { get; set; }
		public int TabSize { get; set; } = 4;
		public bool ShowGutter { get; set; } = true;

		/// <summary>Reads the settings saved by SaveFile (an XML file of these properties).</summary>
		public void LoadFile(string sFileName)
		{
			SyntaxSettings cLoaded;
			using (FileStream cStream = File.OpenRead(sFileName))
				cLoaded = (SyntaxSettings)new XmlSerializer(typeof(SyntaxSettings)).Deserialize(cStream);
			Assign(cLoaded);
		}

		public void SaveFile(string sFileName)
		{
			using (FileStream cStream = File.Create(sFileName))
				new XmlSerializer(typeof(SyntaxSettings)).Serialize(cStream, this);
		}

		public void Assign(SyntaxSettings cSource)
		{
			AllowOutlining = cSource.AllowOutlining;
			OutlineOptions = cSource.OutlineOptions;
			BracesOptions = cSource.BracesOptions;
			IndentOptions = cSource.IndentOptions;
			UseSpaces = cSource.UseSpaces;
			TabSize = cSource.TabSize;
			ShowGutter = cSource.ShowGutter;
		}

		/// <summary>Gives an editor these settings.</summary>
		public void ApplyToEdit(SyntaxEdit cEdit)
		{
			cEdit.Outlining.AllowOutlining = AllowOutlining;
			cEdit.Outlining.OutlineOptions = OutlineOptions;
			cEdit.Braces.BracesOptions = BracesOptions;
			cEdit.IndentOptions = IndentOptions;
			cEdit.Lines.UseSpaces = UseSpaces;
			cEdit.Lines.TabSize = TabSize;
			cEdit.Gutter.Visible = ShowGutter;
		}
	}
}
