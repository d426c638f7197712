/*
 * Holds TwoDAReference items that all point into one 2DA file and column. The collection keeps the
 * file name, column name and string-reference flag. Add writes these onto each reference before
 * storing it, so every added item takes the collection's location.
 */
using DaltaVex.Utils;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using DaltaVex.UI;

namespace DaltaVex.IO.TwoDA
{
	/// <summary>
	/// Summary description for TwoDAReferenceCollection.
	/// </summary>
	[Serializable()]
	[Editor(typeof(TwoDAReferenceCollectionUITypeEditor), typeof(UITypeEditor))]
	public class TwoDAReferenceCollection : OEICollectionWithEvents
	{
		#region variables and properties
		new public TwoDAReference this[int iIndex]
		{
			get
			{
				return List[iIndex] as TwoDAReference;
			}
		}
		
		private string m_sTwoDAFilename = "";
		/// <summary>
		/// Changing this after items are added does not update them; only Add copies the value.
		/// </summary>
		public string TwoDAFilename
		{
			get
			{
				return m_sTwoDAFilename;
			}
			set
			{
				m_sTwoDAFilename = value;
			}
		}

		private string m_sColumnName = "";
		public string ColumnName
		{
			get
			{
				return m_sColumnName;
			}
			set
			{
				m_sColumnName = value;
			}
		}

		private bool m_bColumnIsStrRef = true;
		public bool IsColumnStringRef
		{
			get
			{
				return m_bColumnIsStrRef;
			}
			set
			{
				m_bColumnIsStrRef = value;
			}
		}
		#endregion
		#region constructors

		public TwoDAReferenceCollection(string sTwoDAFilename, string sColumnName, bool bColumnIsStrRef)
		{
			m_sTwoDAFilename = sTwoDAFilename;
			m_sColumnName = sColumnName;
			m_bColumnIsStrRef = bColumnIsStrRef;
		}

		public int Add (TwoDAReference cTwoDA)
		{
			// Each setter rebuilds the location from its own argument and the reference's other
			// current values. All three must run to end on the collection's location.
			cTwoDA.TwoDAName = m_sTwoDAFilename;
			cTwoDA.ColumnName = m_sColumnName;
			cTwoDA.IsStringRef = m_bColumnIsStrRef;
			return List.Add(cTwoDA);
		}
		#endregion

		#region methods

		public TwoDAReference Remove(TwoDAReference cTwoDA)
		{
			if (List.Contains(cTwoDA))
			{
				List.Remove(cTwoDA);
			}
			return cTwoDA;
		}

		public TwoDAReference Remove(int iIndex)
		{
			// The item is read before removal so it can be returned.
			TwoDAReference cRef = this[iIndex];
			List.RemoveAt(iIndex);
			return cRef;
		}

		public Boolean Contains(TwoDAReference cTwoDA)
		{
			return List.Contains(cTwoDA);
		}

		public TwoDAReference GetReferenceByRowIndex (int iRow)
		{
			// Linear scan that returns the first reference with that row, or null when none
			// matches.
			foreach (TwoDAReference cRef in this)
			{
				if (cRef.Row == iRow)
				{
					return cRef;
				}
			}
			return null;
		}
	
		#endregion
	}
}
