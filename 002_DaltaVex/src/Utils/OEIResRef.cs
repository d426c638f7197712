using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;

namespace DaltaVex.Utils
{
	/// <summary>
	/// Raised after a resref's value changes, with the value it had before.
	/// </summary>
	public delegate void ResRefChangedHandler( OEIResRef cResRef, string sOldName );

	/// <summary>
	/// A resource reference: the name of a resource without its extension. Names compare
	/// without regard to case.
	/// </summary>
	[Serializable]
	[TypeConverter( typeof(OEIResRefTypeConverter) )]
	public class OEIResRef : ICloneable
	{
		/// <summary>
		/// The stored length of a resref in fixed-size records, and in old 16-character records.
		/// </summary>
		public const int MaxLength = 32;
		public const int OldMaxLength = 16;

		private string m_sValue = string.Empty;

		[field: NonSerialized]
		public event ResRefChangedHandler ValueChanged;

		public OEIResRef()
		{
		}

		public OEIResRef( string sValue )
		{
			m_sValue = sValue ?? string.Empty;
		}

		public string Value
		{
			get { return m_sValue; }
			set
			{
				string sNew = value ?? string.Empty;
				if( sNew == m_sValue )
					return;
				string sOld = m_sValue;
				m_sValue = sNew;
				if( ValueChanged != null )
					ValueChanged( this, sOld );
			}
		}

		public bool IsEmpty()
		{
			return m_sValue.Length == 0;
		}

		public object Clone()
		{
			return new OEIResRef( m_sValue );
		}

		/// <summary>
		/// Reads a resref either as a one-byte length and that many characters, or as a fixed
		/// record of 32 (or, old style, 16) bytes padded with zeros.
		/// </summary>
		public void Load( BinaryReader cReader, bool bLengthPrefixed, bool bOld16Size )
		{
			byte[] cBytes;
			if( bLengthPrefixed )
			{
				cBytes = cReader.ReadBytes( cReader.ReadByte() );
			}
			else
			{
				cBytes = cReader.ReadBytes( bOld16Size ? OldMaxLength : MaxLength );
				int iEnd = Array.IndexOf( cBytes, (byte)0 );
				if( iEnd >= 0 )
					Array.Resize( ref cBytes, iEnd );
			}
			Value = Encoding.ASCII.GetString( cBytes );
		}

		/// <summary>
		/// Writes the resref in the form Load reads. A name longer than the record is cut.
		/// </summary>
		public void Save( BinaryWriter cWriter, bool bLengthPrefixed, bool bOld16Size )
		{
			byte[] cBytes = Encoding.ASCII.GetBytes( m_sValue );
			if( bLengthPrefixed )
			{
				int iLength = Math.Min( cBytes.Length, byte.MaxValue );
				cWriter.Write( (byte)iLength );
				cWriter.Write( cBytes, 0, iLength );
			}
			else
			{
				byte[] cRecord = new byte[bOld16Size ? OldMaxLength : MaxLength];
				Array.Copy( cBytes, cRecord, Math.Min( cBytes.Length, cRecord.Length ) );
				cWriter.Write( cRecord );
			}
		}

		public override bool Equals( object obj )
		{
			OEIResRef cOther = obj as OEIResRef;
			return cOther != null && string.Equals( m_sValue, cOther.m_sValue, StringComparison.OrdinalIgnoreCase );
		}

		public override int GetHashCode()
		{
			return m_sValue.ToLowerInvariant().GetHashCode();
		}

		public override string ToString()
		{
			return m_sValue;
		}
	}

	/// <summary>
	/// Lets a property grid edit a resref as its name.
	/// </summary>
	public class OEIResRefTypeConverter : TypeConverter
	{
		public override bool CanConvertFrom( ITypeDescriptorContext context, Type sourceType )
		{
			return sourceType == typeof(string) || base.CanConvertFrom( context, sourceType );
		}

		public override object ConvertFrom( ITypeDescriptorContext context, CultureInfo culture, object value )
		{
			string sName = value as string;
			return sName != null ? new OEIResRef( sName.Trim() ) : base.ConvertFrom( context, culture, value );
		}
	}
}
