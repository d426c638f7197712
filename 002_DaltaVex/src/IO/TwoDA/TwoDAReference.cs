using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using DaltaVex.UI;
using DaltaVex.Utils;

namespace DaltaVex.IO.TwoDA
{
	/// <summary>
	/// Summary description for TwoDAReference.
	/// </summary>
	[Serializable()]
	[Editor(typeof(TwoDAUITypeEditor), typeof(UITypeEditor))]
	[TORMERENPropertyMultiSelectCopy( true )]
    public class TwoDAReference
	{
		#region variables and properties
		// Row into the TwoDAFile that this reference points at
		private int						m_iRow;
		// The 2da file that holds the data we are a reference into
		private TwoDAReferenceLocation	m_cLocation;

		public EventHandler RowChanged;

        [Browsable(false)]
		public Byte RowByte
		{
		    get
		    {
		        // Narrowing casts are unchecked: row 300 reads as 44 here, and row -1 reads as
		        // 255.
		        return (Byte)m_iRow;
		    }
		    set
		    {
		        // The typed setters write the field directly and never raise RowChanged.
		        m_iRow = (int) value;
		    }
		}

        [Browsable(false)]
		public SByte RowSByte
		{
		    get
		    {
		        // Row 200 reads as -56 here.
		        return (SByte)m_iRow;
		    }
		    set
		    {
		        m_iRow = (int) value;
		    }
		}

        [Browsable(false)]
		public Int16 RowShort
		{
		    get
		    {
		        return (Int16)m_iRow;
		    }
		    set
		    {
		        m_iRow = (int) value;
		    }
		}

        [Browsable(false)]
		public UInt32 RowDWORD
		{
		    get
		    {
		        // Row -1 reads as 4294967295 here. Setting a value above Int32.MaxValue stores a
		        // negative row.
		        return (UInt32)m_iRow;
		    }
		    set
		    {
		        m_iRow = (int) value;
		    }
		}
        
        [Browsable(false)]
        public UInt16 RowWORD
		{
		    get
		    {
		        // Row -1 reads as 65535 here.
		        return (UInt16)m_iRow;
		    }
		    set
		    {
		        m_iRow = (int) value;
		    }
		}

		[Browsable(false)]
		public int Row
		{
			get
			{
				return m_iRow;
			}
			set
			{
				// RowChanged fires only on a real change; assigning the current row is silent.
				if (m_iRow != value)
				{
					m_iRow = value;
					if (RowChanged != null)
					{
						RowChanged(this,EventArgs.Empty);
					}
				}
			}
		}

		[Browsable(false)]
		public bool IsStringRef
		{
			get
			{
				if ( m_cLocation == null )
				{
					return false;
				}
				return m_cLocation.IsStringRef;
			}
			set
			{
				// Locations may be shared between references. Each setter therefore swaps in a new
				// or interned location, built from the other two current values, instead of
				// changing the existing one.
				m_cLocation = TwoDAManager.GetInternedLocation(TwoDAName, ColumnName, value);
			}
		}

		/// <summary>
		/// Checks to see if the row that this reference is pointing to is a valid row.
		/// </summary>
		[Browsable(false)]
		public bool IsRowValid
		{
			get
			{
				TwoDAFile cFile = TwoDAManager.Instance.Get(TwoDAName);
				if (cFile == null)
				{
					return false;
				}
				// Checking validity may load the file through the manager.
				if (Row >= 0 && Row < cFile.RowCount)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// The name of the 2da file that this type reference points into.
		/// </summary>
		[Browsable(false)]
		public string TwoDAName
		{
			get
			{
				if ( m_cLocation == null )
				{
					return string.Empty;
				}
				return m_cLocation.TwoDAName;
			}
			set
			{
				m_cLocation = TwoDAManager.GetInternedLocation(value, ColumnName, IsStringRef);
			}
		}

		/// <summary>
		/// The name of the column in the 2da file that this type reference points into.
		/// </summary>
		[Browsable(false)]
		public string ColumnName
		{
			get
			{
				if ( m_cLocation == null )
				{
					return string.Empty;
				}
				return m_cLocation.ColumnName;
			}
			set
			{
				m_cLocation = TwoDAManager.GetInternedLocation(TwoDAName, value, IsStringRef);
			}
		}

		/// <summary>
		/// Required for the forced refresh done when the editor is done editing this value. Otherwise, changes to the 
		/// value won't show!
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		public TwoDAReference Value
		{
			get 
			{ 
				return this; 
			}
			
			set 
			{
				// Only the row is copied. The target keeps its own file, column and flag.
				Row = value.Row;
			}
		}

		#endregion
		#region constuctor

		/// <summary>
		/// Constuctor for use with serialization.
		/// </summary>
		public TwoDAReference ()
		{
		}

		/// <summary>
		/// Copy constructor for the cTwoDA.
		/// </summary>
		public TwoDAReference (string sTwoDAName, string sColumnName, bool bIsStrRef)
		{
			m_cLocation = TwoDAManager.GetInternedLocation(sTwoDAName, sColumnName, bIsStrRef);
		}

		/// <summary>
		/// Copy constructor for the cTwoDA and the row.
		/// </summary>
		public TwoDAReference (string sTwoDAName, string sColumnName, bool bIsStrRef, int iRow)
		{
			m_cLocation = TwoDAManager.GetInternedLocation(sTwoDAName,sColumnName,bIsStrRef);
			m_iRow = iRow;
		}
		#endregion

		/// <summary>
		/// Useful functions to go from an index to the actual data associated with the index in the 2da file.
		/// Will return null if something improper has been setup.
		/// </summary>
		public override string ToString()
		{
			if (TwoDAName == null || TwoDAName.Length == 0)
			{
				return string.Empty;
			}
			TwoDAFile cFile = TwoDAManager.Instance.Get(TwoDAName);
			if (cFile != null)
			{
				TwoDAColumn cColumn = cFile[ColumnName];
				if (cColumn != null)
				{
					// For columns that are not string references, the cell text is returned
					// directly.
					if (IsStringRef == false)
					{
						return cColumn[Row];
					}
					else
					{
						string str = string.Empty;
						try
						{
							if (cColumn.IsLiteralValueValid(Row))
							{
								str = cColumn[Row];
							}
						}
						catch (Exception e)
						{
							System.Windows.Forms.MessageBox.Show(e.ToString());
						}
						return cColumn[Row];
					}
				}
			}
			return String.Empty;
		}

		/// <summary>
		/// Two references are equal when their rows match and their locations match by name, column
		/// and string-reference flag.
		/// </summary>
		public override bool Equals(object obj)
		{
			TwoDAReference cRef = obj as TwoDAReference;
			if (cRef == null)
			{
				return false;
			}
			if (Row != cRef.Row)
			{
				return false;
			}
			// I think I only need to check this, a check for TwoDAName is covered by this:
			if (object.Equals(m_cLocation, cRef.m_cLocation) == false)
			{
				return false;
			}
			return true;													
		}

		public override int GetHashCode()
		{
			// Equal references give equal hashes. Every reference at row 0 hashes to 0, and the
			// product wraps on overflow.
			return TwoDAName.GetHashCode() * ColumnName.GetHashCode() * Row;
		}
	}
}
