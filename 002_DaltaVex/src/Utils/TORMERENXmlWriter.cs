/*
 * Builds an XmlDocument by appending elements under the helper's cursor, then saves it to a file
 * or a stream. CreateGroup appends a new element and makes it the cursor, so callers climb back
 * with ExitGroup. By default it refuses a name already present among the cursor's children.
 */
using System;
using System.IO;
using System.Xml;

namespace DaltaVex.Utils
{
	/// <summary>
	/// Summary description for TORMERENXmlWriter.
	/// </summary>
	public class TORMERENXmlWriter : TORMERENXmlHelper
	{
		#region Constructors
		public TORMERENXmlWriter(string sDocumentElementValue)
		{
			m_cDocument = new XmlDocument();
			
			XmlElement documentElementValue = m_cDocument.CreateElement(sDocumentElementValue); 
			m_cDocument.AppendChild(documentElementValue);

			// The new root element becomes the starting cursor.
			m_cCurrent = m_cDocument.DocumentElement;
		}

		public TORMERENXmlWriter(XmlDocument cDocument)
		{
			m_cDocument 	= cDocument;
			m_cCurrent 		= m_cDocument.DocumentElement;
		}
		#endregion Constructors

		#region Helper Functions
		public bool CreateGroup(string sName)
		{
			return CreateGroup(sName, true);
		}

		public bool CreateGroup(string sName, bool bUnique)
		{
			// The check uses the case-insensitive FindChild, so "Item" blocks "item". Pass false
			// for repeated siblings, which TraverseGroup can later walk.
			if(bUnique && FindChild(sName) != null)
			{
				return false;
			}
			
			XmlElement	cIndex;
		
			cIndex = m_cDocument.CreateElement(sName);
			m_cCurrent.AppendChild(cIndex);
			
			m_cCurrent = cIndex;	

			return true;
		}

		public void Save(String sFilename)
		{
			m_cDocument.Save(sFilename);
		}

		public void Save(Stream cStream)
		{
			m_cDocument.Save(cStream);
		}
		#endregion
	}
}
