using System;
using System.Collections.Generic;

using System.Collections.Specialized; //!Required for the StringCollection type. (using cls-compliant types)
using System.Text;					  //!Required for the StringBuilder type
using System.IO;
using DaltaVex.Utils;

namespace DaltaVex.IO.TwoDA
{
	/// <summary>
	/// A two dimensional array.
	/// </summary>
	/// <remarks>
	/// <note>TwoDAFile is <b>not</b> MBCS safe.  When it parses a two dimensional array file, it
	/// uses <see cref="char"/>s to represent characters that it parses.  This means that it will not
	/// display double-byte characters correctly.</note>
	/// <para>Load and Save use a <c>FileStream</c> to read or write data to disk, though the
	/// constructor will still accept a filename as a string.  This is done to solve a problem where the
	/// file being written to needed to first delete an already existing file.  This worked fine unless the
	/// file being overwritten was a Read-Only file in which case it wouldn't delete the file no matter what.
	/// It was easier to use the <c>FileStream</c> object which allowed a passing of an option parameter telling
	/// it that for sure in this case that it was allowed to delete an existing file with the same name
	/// when saving.</para>
	/// <para>The file format should be of the form:</para>
	/// <code>
	/// 2DA V2.0
	/// DEFAULT:_ ****
	///		HEADER LINE
	///	   0		&lt;0,0&gt;	&lt;0,1&gt;	...	&lt;0,n&gt;
	///	   1		&lt;1,0&gt;	&lt;1,1&gt;	...	&lt;1,n&gt;
	///	   2		&lt;2,0&gt;	&lt;2,1&gt;	...	&lt;2,n&gt;
	///	   ...		...		...		...	...
	///	   m		&lt;n,0&gt;	&lt;n,1&gt;	...	&lt;n,n&gt;
	/// </code>
	/// <para>An empty string &lt;0,0&gt; is shown as ****.  A string with spaces is enclosed in double
	/// quotes (eg "Hello world").</para>
	/// <para>Parsing information:</para>
	/// <list type="number">
	/// <item><description> First line must start with 2DA V2.0</description></item>
	/// <item><description> Second line is optional </description></item>
	/// <item><description> Each item is separated by a whitespace delimiter</description></item>
	/// </list>
	/// </remarks>
	public class TwoDAFile
	{

		/// <summary>
		/// Provides direct read-only access to the underlying columns by referencing their name.
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		public TwoDAColumn this[string sColumnName]
		{
			// Titles match without regard to case, and the first matching column wins when titles
			// repeat. An unknown name gives null rather than throwing.
			get
			{
				foreach (TwoDAColumn cColumn in Columns)
				{
					if (String.Compare(cColumn.Title, sColumnName, true) == 0)
					{
						return cColumn;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Collection of columns.  Each column contains a collection of cell values.  A row is made up
		/// by getting the values from all of the cells in the columns with the specified index.
		/// </summary>
		public TwoDAColumnCollection		Columns			= new TwoDAColumnCollection();

		/// <summary>
		/// Default value of the cells in the table.
		/// </summary>
		public string						DefaultValue	= String.Empty;

		/// <summary>
		/// The name of the file.
		/// </summary>
		public string						Name			= String.Empty;

		/// <summary>
		/// The number of usable rows in the table.
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		public int							RowCount
		{
			get
			{
				if (Columns.Count>0)
				{
					// Load gives every column one cell per data line, even when a line has fewer
					// cells than there are columns, so the first column's length is the row count.
					return Columns[0].Count; // Effectively the same since all columns should contain the same amount of data.
				}
				else
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// Returns the size (in chars) that the row index at the beginning of each row needs to be.
		/// </summary>
		private int							RowColumnSize
		{
			// One char plus one per decimal digit of RowCount: 0 rows give 1, 9 rows give 2, 250
			// rows give 4.
			get
			{
				int size = 1;//accounts for the zero index
				int num = RowCount;
				while (num > 0)
				{
					num /= 10;
					size++;
				}
				return size;
			}
		}

		/// <summary>
		/// Base constructor.  Creates an empty instance of <see cref="TwoDAFile"/>.
		/// </summary>
		public TwoDAFile()
		{

		}

		/// <summary>
		/// Constructor.  Used to load the a two dimensional array file into memory from a file on disk.
		/// </summary>
		/// <param name="sFilename">The file on disk to be loaded into memory.</param>
		public TwoDAFile(string sFilename)
		{
			// The stream constructor leaves Name empty, so callers loading from a stream set it
			// afterwards.
			Name = sFilename;
			
			Load(sFilename);
		}

		/// <summary>
		/// Constructor.  Used to load the a two dimensional array file into memory from a stream.
		/// </summary>
		/// <param name="cStream">A stream object that will be used to load the file into memory.</param>
		public TwoDAFile (Stream cStream)
		{
			Load(cStream);
		}

		/// <summary>
		/// Loads a file from disk into memory.
		/// </summary>
		/// <param name="sFilename">The file on disk to load into memory.</param>
		public void Load(string sFilename)
		{
			using (FileStream cStream = new FileStream(sFilename,FileMode.Open,FileAccess.Read,FileShare.Read))
			{
				Load(cStream);
			}
		}

		/// <summary>
		/// Loads a stream from into memory.
		/// </summary>
		/// <param name="cStream">A stream to load into memory.</param>
		public void Load (Stream cStream)
		{
			Columns.Clear();							// Clear the list.
			DefaultValue = String.Empty;				// Clear the Default tag.

			// The reader is not disposed, so the caller's stream stays open. Load(string) closes
			// its own stream through the using block.
			StreamReader cReader = new StreamReader(cStream);
						
			//****************************************************************
			// beginning
			string[] sDesc = cReader.ReadLine().Trim().ToUpper().Split(new Char[] {' ', '\t'});
			// The first line is upper-cased, so "2da v2.0" is accepted. It must split into exactly
			// two tokens, though: a doubled space or tab between them yields an empty token and
			// the version check fails.
			if (sDesc.Length != 2 || sDesc[0] != "2DA" || sDesc[1] != "V2.0")
				throw new Exception("Wrong file version");

			System.String sCurrentLine,sCurrentLine2;

			sCurrentLine = cReader.ReadLine().Trim();
			bool bSkipReadinHeader = false;
			// The prefix match is case-sensitive and needs the space after the colon. Any other
			// non-blank second line is taken as the header line itself.
			if (sCurrentLine.StartsWith("DEFAULT: "))
			{
				DefaultValue = sCurrentLine.Remove(0, "DEFAULT: ".Length);
			}
			else if ((sCurrentLine != null) && (sCurrentLine.Length > 0))
			{
				bSkipReadinHeader = true;
			}

			//****************************************************************
			// parse the data

			StringCollection sCells;

			// Blank lines before the header are skipped. If the stream ends here, ReadLine returns
			// null and the Trim call throws.
			if (!bSkipReadinHeader)
			{
				sCurrentLine = null;
				while ((sCurrentLine == null) || (sCurrentLine.Length == 0))
				{
					sCurrentLine = cReader.ReadLine().Trim();
				}
			}
			else
			{
				sCurrentLine = sCurrentLine;
			}

			// The header line has no row-index cell, so column i lines up with cell i + 1 of each
			// data line.
			sCells = ParseLine(sCurrentLine);
			foreach (System.String sCell in sCells)
			{
				Columns.Add(new TwoDAColumn(sCell, this));
			}

			//parse out the actual data
			sCurrentLine2 = null;
			// Row numbers written in the file are not read back. Rows are numbered by the order of
			// the data lines, and blank lines are dropped.
			while ((sCurrentLine2 = cReader.ReadLine()) != null)
			{
				sCells = ParseLine(sCurrentLine2.Trim());
				if (sCells.Count != 0)
				{
					for (int i = 0 ; i < Columns.Count ; i++)
					{
						// The leading row-index cell is skipped. Cells past the last column are
						// ignored, and the cells a short line lacks are empty ("****"), so every
						// column keeps one value per row.
						Columns[i].Add(sCells.Count > (i+1) ? sCells[i+1] : "****");
					}
				}
			}

		}

		/// <summary>
		/// Saves this file to disk.  If the file already exists, it is overwritten.
		/// </summary>
		/// <param name="sFilename">The name of the file to save.</param>
		public void Save(string sFilename)
		{
			using (FileStream cStream = CommonUtils.CreateWriteStreamOverwriteReadOnly(sFilename, FileMode.Create, FileAccess.Write, FileShare.None))
			{
				Save(cStream);
			}
		}

		/// <summary>
		/// Saves this file to a known stream.  The file is written out into the stream memory.
		/// </summary>
		/// <param name="cStream">The stream that the file will be in when this function completes.</param>
		public void Save(Stream cStream)
		{
			// The writer is only flushed, not disposed, so the stream stays open for the caller.
			// Without the final Flush, buffered text would be lost.
			StreamWriter cWriter = new StreamWriter(cStream);
			
			cWriter.WriteLine("2DA V2.0");

			// With no default, an empty second line is still written, and Load skips it while
			// looking for the header.
			if (DefaultValue != String.Empty)
			{
				cWriter.WriteLine("DEFAULT: " + DefaultValue);
			}
			else
			{
				cWriter.WriteLine(String.Empty);
			}
			// --------------------------
			//       HEADER LINE 
			Int32[] iWidths = DetermineColumnWidths();
			int iStringSize = RowColumnSize;
			// The header starts with RowColumnSize + 1 blanks, one more than the row-index field
			// of the data lines.
			String sBLANK = new String(' ', iStringSize + 1);
			cWriter.Write(sBLANK);

			for (int i = 0 ; i < Columns.Count ; i++)
			{
				cWriter.Write(Columns[i].Title.PadLeft(iWidths[i]));
			}			

			cWriter.Write(cWriter.NewLine);
			
			//Write all the data
			for (int i = 0 ; i < Columns[0].Count ; i++)
			{
				//Write out the ticky tacky line counter.
				cWriter.Write(i.ToString().PadLeft(iStringSize));

				for (int j = 0 ; j < Columns.Count ; j++)
				{
					// Values are right-aligned. Each width is longer than every value in its
					// column, so at least one space separates adjacent cells and Load can split
					// them again.
					cWriter.Write(Columns[j].LiteralValue(i).PadLeft(iWidths[j],' '));
				}

				cWriter.Write(cWriter.NewLine);
			}
			cWriter.Flush();
		}
				
		/// <summary>
		/// Parse a set of items out.
		/// </summary>
		/// <param name="sLine">The line parse out items from.</param>
		/// <returns>Returns a string collection contain the items parsed from the line.</returns>
		private StringCollection ParseLine(String sLine)
		{
			// Whitespace inside double quotes does not end a cell, and the quotes stay in the cell
			// text: a "b c" d gives a, "b c" and d. An unclosed quote runs to the end of the line.
			bool bCheckForQuotes = false;
			
			StringCollection cCells = new StringCollection();
			
			// The outer increment steps over the whitespace char that ended each cell. Runs of
			// whitespace give empty builders, which are dropped.
			for (int i = 0 ; i < sLine.Length ; i++)
			{
				//Next, we make a new string builder
				StringBuilder sData = new StringBuilder();
				
				while (i < sLine.Length && ((!Char.IsWhiteSpace(sLine[i])) || bCheckForQuotes))
				{
					sData.Append(sLine[i]);
					if (sLine[i] == '\"')
						bCheckForQuotes = !bCheckForQuotes;
					i++;
				}

				//Next, check to see if this is white space instead of data.
				if (sData.Length > 0)
				{
					cCells.Add(sData.ToString());
				}
			}
			return cCells;						
		}
				
		/// <summary>
		/// Goes through all the columns in this table, and figures out how wide each column needs to be.
		/// </summary>
		private Int32[] DetermineColumnWidths()
		{
			Int32[] iColumnWidths = new Int32[Columns.Count]; 
			
			for (int i = 0 ; i < Columns.Count ; i++)
			{
				// Worked example: title "Label" starts at 10. A 12-char value needs 13, which
				// exceeds 10, so the width becomes 18.
				int iWidth = Columns[i].Title.Length + 5;//new widths start out being length plus 5
				for (int j = 0 ; j < RowCount ; j++)
				{
					String sData = Columns[i].LiteralValue(j);
					int iCurrentVal = sData.Length + 1;
					if (iCurrentVal > iWidth)
					{
						iWidth = iCurrentVal + 5;//make it so there is plenty of room
					}
				}

				iColumnWidths[i] = iWidth;
			}

			return iColumnWidths;
		}

		/// <summary>
		/// A string is either passed in. If this string length is longer than the width given,
		/// just return it.Otherwise, figure out the padding that
		/// we need to have. add it to the right, and return it.
		/// </summary>
		/// <param name="sOriginal">The string to pad.</param>
		/// <param name="iWidth">How wide to pad the string.</param>
		private String GetPaddedString(String sOriginal, Int32 iWidth)
		{
			if (sOriginal.Length >= iWidth)
			{
				return sOriginal;
			}
			String sPadding = new String(' ', (iWidth - sOriginal.Length));
			return sOriginal + sPadding;
		}
		
	}
}
