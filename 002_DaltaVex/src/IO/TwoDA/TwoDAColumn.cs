/*
 * Holds one column of a 2DA table as a list of raw row strings and turns them into display values
 * on read, with the literal "****" marking an empty cell. Columns whose title matches a fixed set
 * of names are string-reference columns: their numeric cells are looked up in the talk table, and
 * their empty cells fall back to the same row of the file's Label column when that label is
 * usable. The Label column is fetched through the owning file both in the constructor and again on
 * demand, since it may not exist yet when this column is built.
 */
using System;
using System.Collections.Specialized;
using DaltaVex.Utils;
using DaltaVex.IO.TalkTable;

namespace DaltaVex.IO.TwoDA
{
    public class TwoDAColumn
    {
        private string m_sColumnTitle = string.Empty;
        private StringCollection m_cRows = new StringCollection();
        private TwoDAFile m_cFile;
        private bool m_bIsStrRef;
        private TwoDAColumn m_cLabelColumn;  // You have to retrieve the label column through this object because you get a stack overflow if you get the label column (in the constructor)
                                             // before you've gotten all the labels...

        public bool IsStrRef
        {
            get { return m_bIsStrRef; }
            set { m_bIsStrRef = value; }
        }

        public string this[int iIndex]
        {
            get
            {
                // An out-of-range row reads as the file's DefaultValue instead of throwing; the
                // setter below ignores such rows.
                if (iIndex < 0 || iIndex >= m_cRows.Count)
                {
                    return m_cFile.DefaultValue;
                }
                if (m_cRows[iIndex] == "****") //it's a valid empty literal datavalue.
                {
                    if (m_bIsStrRef)
                    {
                        if (m_cLabelColumn == null)
                        {
                            m_cLabelColumn = m_cFile["Label"];
                        }
                        // The label goes through its own column's indexer, so a "****" label comes
                        // back as an empty string, passes the bad-label test and is returned as
                        // empty.
                        if (m_cLabelColumn != null && !isBadLabelString(m_cLabelColumn[iIndex]))
                        {
                            return m_cLabelColumn[iIndex];
                        }
                    }
                    return string.Empty;
                }
                uint uiStrRefIndex = 0;
                // Cells are parsed as decimal or hex; a cell that does not parse is returned as
                // written even in a string-reference column.
                if (m_bIsStrRef && CommonUtils.TryParseValueFromDecOrHex(m_cRows[iIndex], out uiStrRefIndex))
                {
                    return TalkTable.TalkTable.Instance[uiStrRefIndex].String;
                }
                return m_cRows[iIndex];
            }
            set
            {
                if (iIndex >= 0 && iIndex < m_cRows.Count)
                {
                    m_cRows[iIndex] = value;
                }
            }
        }

        public int Count
        {
            get
            {
                return m_cRows.Count;
            }
        }

        public string Title
        {
            get
            {
                return m_sColumnTitle;
            }
        }

        public TwoDAColumn(string sTitle, TwoDAFile cFile)
        {
            this.m_sColumnTitle = sTitle;
            m_cFile = cFile;
            // Titles are compared after ToUpperInvariant, so "StrRef" and "STRREF" both make this
            // a string-reference column.
            m_bIsStrRef = (m_sColumnTitle.ToUpperInvariant().Equals("STRREF") || 
                           m_sColumnTitle.ToUpperInvariant().Equals("STR_REF") || 
                           m_sColumnTitle.ToUpperInvariant().Equals("DESCRIPTION") || 
                           m_sColumnTitle.ToUpperInvariant().Equals("STRING_REF") || 
                           m_sColumnTitle.ToUpperInvariant().Equals("NAMESTRREF") ||
                           m_sColumnTitle.ToUpperInvariant().Equals("NAME") ||
                           m_sColumnTitle.ToUpperInvariant().Equals("FEAT") ||
                           m_sColumnTitle.ToUpperInvariant().Equals("STRINGREF") ||
                           m_sColumnTitle.ToUpperInvariant().Equals("CONVERNAME") ||
                           m_sColumnTitle.ToUpperInvariant().Equals("TOOLSETNAME") ||
                           m_sColumnTitle.ToUpperInvariant().Equals("TRAPNAME"));
                // Sadly it wasn't consistent (our designers are not very creative with naming) and so names could have any number of things, which you'll find above.
            
            if (m_bIsStrRef)
            {
                m_cLabelColumn = m_cFile["Label"];
            }
        }

        public bool isBadLabelString(string strToCheck)
        {
            // Comparison is case-insensitive, so "padding" or "Deleted" also count as unusable
            // labels.
            return (strToCheck.ToUpperInvariant().Equals("****") ||
                    strToCheck.ToUpperInvariant().Equals("PADDING") ||
                    strToCheck.ToUpperInvariant().Equals("DELETED") ||
                    strToCheck.ToUpperInvariant().Equals("BAD STRREF") ||
                    strToCheck.ToUpperInvariant().Equals("PADDING_OSSIAN"));
        }

        public bool IsLiteralValueValid(int iIndex)
        {
            if (iIndex < 0 || iIndex >= m_cRows.Count)
            {
                return false;
            }
            if (m_cRows[iIndex] == "****")  //it's a valid empty literal datavalue.
            {
                return false;
            }
            return true;
        }

        public bool IsPopulatedValue(int iIndex)
        {
            if (iIndex < 0 || iIndex >= m_cRows.Count)
            {
                return false;
            }
            if (m_cRows[iIndex] == "****") //it's not populated, if it's == "****", unless it falls into an exception case...
            {
                if (m_bIsStrRef)
                {
                    if (m_cLabelColumn == null)
                    {
                        m_cLabelColumn = m_cFile["Label"];
                    }
                    // Unlike the indexer, an empty label also means unpopulated; because a "****"
                    // label reads back as empty, such a row reports false.
                    if (m_cLabelColumn != null && !isBadLabelString(m_cLabelColumn[iIndex]) && m_cLabelColumn[iIndex] != string.Empty)
                    {
                        return true;
                    }
                }
                return false;
            }
            return true;
        }

        public string LiteralValue(int iIndex)
        {
            // Returns the raw cell with no range check, so an out-of-range index throws, unlike
            // the indexer.
            return m_cRows[iIndex];
        }

        public void Add(string sValue)
        {
            m_cRows.Add(sValue);
        }

        public void Remove(int iIndex)
        {
            m_cRows.RemoveAt(iIndex);
        }

        public void Clear()
        {
            m_cRows.Clear();
        }

        public void Remove(string sValue)
        {
            // Only the first cell equal to sValue is removed.
            m_cRows.Remove(sValue);
        }
    }
}
