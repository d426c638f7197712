/*
 * A base class for reading and writing XML that walks an XmlDocument with a cursor node,
 * m_cCurrent. EnterGroup moves the cursor down to a named child, TraverseGroup moves it across to
 * the next sibling with the same name, and ExitGroup moves it back up. Child lookups search only
 * the cursor's direct children and compare names without regard to case. A second cursor,
 * m_cCurrentChild, walks the current node's children through FirstChildName and NextChildName.
 * Subclasses set m_cDocument and m_cCurrent in their constructors, and most methods dereference
 * m_cCurrent.
 */
using System.Xml;

namespace DaltaVex.Utils
{
	/// <summary>
	/// Summary description for TORMERENXmlHelper.
	/// </summary>
	public abstract class TORMERENXmlHelper
	{
		/// <summary>
		/// Instance variables.
		/// </summary>
		protected XmlDocument	m_cDocument;
		/// <summary>
		/// The cursor whose direct children FindChild and FindChildText search.
		/// </summary>
		protected XmlNode		m_cCurrent;
		/// <summary>
		/// The iteration position among the cursor's children. Null means iteration has not started
		/// or has run past the last child.
		/// </summary>
		protected XmlNode		m_cCurrentChild;
		#region Properties
		public XmlNode	CurrentNode { get { return m_cCurrent; } set { m_cCurrent = value; } }
		#endregion

		public TORMERENXmlHelper()
		{			
		}

		#region Helper Functions

		public bool Exists(string sName)
		{
			return (FindChild(sName) != null);
		}

		/// <summary>
		/// Attempts to find a child block with the name "sName".
		/// </summary>
		/// <param name="sName">Name of the block to look for.</param>
		/// <returns>Block if successful, otherwise null.</returns>
		protected XmlNode FindChild(string sName)
		{
			for(XmlNode cChild = m_cCurrent.FirstChild; cChild != null; cChild = cChild.NextSibling)
			{
				// Passing true ignores case, so "Color" matches "color". Among duplicates, the
				// first match wins.
				if(string.Compare(cChild.Name, sName, true) == 0)
				{
					return cChild;
				}
			}
			
			return null;
		}

		/// <returns>Text if successful, otherwise null.</returns>
		protected XmlText FindChildText(string sName)
		{
			for(XmlNode cChild = m_cCurrent.FirstChild; cChild != null; cChild = cChild.NextSibling)
			{
				if(string.Compare(cChild.Name, sName, true) == 0)
				{
					// Only XmlText nodes count, so CDATA sections and whitespace nodes are
					// skipped. If a matching child has no text, the search moves on to later
					// siblings with the same name.
					foreach(XmlNode cSubChild in cChild.ChildNodes)
					{
						if(cSubChild is XmlText)
						{
							return cSubChild as XmlText;
						}
					}
				}
			}
			
			return null;
		}

		/// <summary>
		/// Enters a group.
		/// </summary>
		/// <returns>Return true if successful, otherwise false.</returns>
		public bool EnterGroup(string sName)
		{
            bool bResult = false;
			XmlNode cNode = FindChild(sName);
			
			if(cNode != null)
			{
                // On failure the cursor stays where it was, so callers must skip the matching
                // ExitGroup.
                m_cCurrent = cNode;
                bResult = true;
			}
			
            return bResult;
		}

		/// <returns>true if successful, otherwise false.</returns>
		public bool TraverseGroup()
		{
            bool bResult = false;
			if(m_cCurrent == null)
			{
				return false;
			}
			
			for(XmlNode cNode = m_cCurrent.NextSibling; cNode != null; cNode = cNode.NextSibling)
			{
				if(string.Compare(cNode.Name, m_cCurrent.Name, true) == 0)
				{
					m_cCurrent = cNode;
					bResult = true;
                    break;
				}
			}

            // On failure the cursor becomes null. This ends a loop such as while(TraverseGroup()),
            // but the caller must then restore its position itself, because ExitGroup dereferences
            // the cursor.
            if (bResult == false)
            {
                m_cCurrent = null;
            }

			return bResult;
		}

		public bool ExitGroup()
		{				
			// The document element's parent is the XmlDocument itself, so one further exit moves
			// the cursor to the document node. Only at that node does this return false.
			if(m_cCurrent.ParentNode != null)
			{
				m_cCurrent = m_cCurrent.ParentNode;
				
				return true;
			}
			
			return false;
		}
		
		#endregion

		#region Iteration
		public string FirstChildName()
		{
            // Text nodes are children too, so <a>5</a> as the cursor makes the first child name
            // "#text".
            m_cCurrentChild = m_cCurrent.FirstChild;
            return CurrentChildName();
		}

		public string NextChildName()
		{
			if(m_cCurrentChild != null)
			{			
				m_cCurrentChild = m_cCurrentChild.NextSibling;
			}
					
			return CurrentChildName();
		}

		public string CurrentChildValue()
		{
			if(m_cCurrentChild == null)
			{
				return string.Empty;
			}
			
			// For the child <x>5</x> this returns "5". If the first child is an element, its Value
			// is null.
			return (m_cCurrentChild.FirstChild == null) ? string.Empty : m_cCurrentChild.FirstChild.Value;
		}

		public string CurrentChildName()
		{
			if(m_cCurrentChild == null)
			{
				return string.Empty;
			}
			
			return m_cCurrentChild.Name;
		}

		#endregion 
	}
}
