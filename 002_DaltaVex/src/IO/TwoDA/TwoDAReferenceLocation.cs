/*
 * Holds the file name, column name and string-reference flag that a TwoDAReference points at. The
 * property setters intern both names, but the constructor stores them as passed. Equals compares
 * the three values, so separately built locations for the same file, column and flag are equal.
 */
using System;

namespace DaltaVex.IO.TwoDA
{
	/// <summary>
	/// Summary description for TwoDAReferenceLocation.
	/// </summary>
	[Serializable]
	internal class TwoDAReferenceLocation
	{
		#region variables and properties
		private bool m_bIsStringRef;

		[System.ComponentModel.Browsable(false)]
		public bool IsStringRef
		{
			get
			{
				return m_bIsStringRef;
			}
			set
			{
				m_bIsStringRef = value;
			}
		}

		private string m_sTwoDAName = string.Empty;
		[System.ComponentModel.Browsable(false)]
		public string TwoDAName
		{
			get
			{
				return m_sTwoDAName;
			}
			set
			{
				m_sTwoDAName = string.Intern(value);
			}
		}

		private string m_sColumnName = string.Empty;

		[System.ComponentModel.Browsable(false)]
		public string ColumnName
		{
			get
			{
				return m_sColumnName;
			}
			set
			{
				m_sColumnName = string.Intern(value);
			}
		}
		#endregion

		#region constructor
		public TwoDAReferenceLocation(string sTwoDAName, string sColumnName, bool bIsStrRef)
		{
			m_sTwoDAName = sTwoDAName;
			m_sColumnName = sColumnName;
			m_bIsStringRef = bIsStrRef;
		}
		#endregion

		public override bool Equals(object obj)
		{
			TwoDAReferenceLocation cLocation = obj as TwoDAReferenceLocation;
			if (cLocation == null)
			{
				return false;
			}
			// String inequality here compares by value and case, so "Foo" and "foo" make locations
			// unequal.
			if (m_sTwoDAName != cLocation.m_sTwoDAName)
			{
				return false;
			}
			if (m_sColumnName != cLocation.m_sColumnName)
			{
				return false;
			}
			if (m_bIsStringRef != cLocation.m_bIsStringRef)
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
