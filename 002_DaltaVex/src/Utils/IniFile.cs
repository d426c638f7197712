/*
 * Parses an INI-style file into groups, each holding keys and values in two lists that match by
 * index. The whole file is read, split into lines, and scanned once. A header line starts a new
 * group, and key=value lines are added to the current group. Lookup by group name ignores case and
 * returns the first match or null.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Specialized;

namespace DaltaVex.Utils
{
	public class IniFile
	{
		private ArrayList m_cGroups = new ArrayList();

		public ArrayList Groups
		{
			get { return m_cGroups; }
		}

		public IniFileGroup this[string sGroup]
		{
			get
			{
				foreach( IniFileGroup e in m_cGroups )
					if( string.Compare( e.Name, sGroup, true ) == 0 )
						return e;

				return null;
			}
		}

		public IniFile(string sFilename)
		{
			Open( sFilename );
		}

		private void Open( string sFilename )
		{
			m_cGroups.Clear();
			try
			{
				StreamReader cSourceFile = new StreamReader( sFilename );
				// A \r\n ending leaves an empty string between the two characters, and such lines
				// match nothing.
				string[] sLines = cSourceFile.ReadToEnd().Split( new char[] { '\r', '\n' } );
				cSourceFile.Close();

				IniFileGroup cCurrentGroup = null;

				// Not anchored: any line containing brackets starts a group, named by the text
				// between the first '[' and the last ']'.
				Regex cGroup = new Regex(@"\[(.*)\].*");
				// The match is anchored, so only lines whose first non-blank character is ';' are
				// skipped as comments.
				Regex cCommentLine = new Regex(@"^\s*;.*");
				// The key runs up to the last '=' and the value stops at the first ';' after it,
				// untrimmed: "a=b=c;x" gives "a=b" and "c", and "x = 1" gives "x " and " 1".
				Regex cKeyValuePair = new Regex(@"(.*)=([^;]*).*");

				foreach (string sIter in sLines)
				{
					if( !cCommentLine.Match( sIter ).Success )
					{
						Match cNewGroupMatch = cGroup.Match( sIter );
						if( cNewGroupMatch.Success )
						{
							// A group is stored only when the next header arrives, so two sections
							// with the same name are both kept.
							if( cCurrentGroup != null )
							{
								// commit it to memory
								m_cGroups.Add(cCurrentGroup);
							}

							cCurrentGroup = new IniFileGroup( cNewGroupMatch.Groups[1].Value );
						}
						else
						{
							Match cKeyValueMatch = cKeyValuePair.Match( sIter );
							// Pairs before the first header are dropped.
							if( cKeyValueMatch.Success && cCurrentGroup != null )
							{
								cCurrentGroup.Keys.Add( cKeyValueMatch.Groups[1].Value );
								cCurrentGroup.Values.Add( cKeyValueMatch.Groups[2].Value );
							}
						}
					}
				}

				// The last group has no following header, so it is stored here.
				if( cCurrentGroup != null )
					m_cGroups.Add(cCurrentGroup);
			}
			catch(Exception)
			{
			}
		}
	}

	public class IniFileGroup
	{
		private StringCollection m_cKeys = new StringCollection();
		private StringCollection m_cValues = new StringCollection();
		private string m_sName = "";

		public StringCollection Keys
		{
			get{ return m_cKeys; }
		}

		public StringCollection Values
		{
			get{ return m_cValues; }
		}

		public string Name
		{
			get{ return m_sName; }
			set{ m_sName = value; }
		}

		public IniFileGroup( string sName )
		{
			Name = sName;
		}

		/// <summary>
		/// The regex is unanchored and case-sensitive, so "col" matches "Color1" but not "COL";
		/// results keep file order and stay paired by index.
		/// </summary>
		public void GetMatchingEntries( string sKeyRegex, out StringCollection cKeys, out StringCollection cValues )
		{
			Regex cKeyRegex = new Regex(sKeyRegex);

			cKeys = new StringCollection();
			cValues = new StringCollection();

			for( int i = 0; i < Keys.Count; i++ )
			{
				string sKey = Keys[i];

				if( cKeyRegex.Match( sKey ).Success )
				{
					cKeys.Add( Keys[i] );
					cValues.Add( Values[i] );
				}
			}
		}
	}
}
