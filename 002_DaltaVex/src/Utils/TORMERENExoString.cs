using System;
using System.IO;
using System.Text;

namespace DaltaVex.Utils
{
	/// <summary>
	/// A string as the game files store it: a 32-bit byte count, then the UTF-8 bytes.
	/// </summary>
	[Serializable]
	public class TORMERENExoString : ICloneable
	{
		private static readonly Encoding ms_cEncoding = new UTF8Encoding( false );

		private string m_sValue = string.Empty;

		public TORMERENExoString()
		{
		}

		public TORMERENExoString( string sValue )
		{
			m_sValue = sValue ?? string.Empty;
		}

		public string Value
		{
			get { return m_sValue; }
			set { m_sValue = value ?? string.Empty; }
		}

		/// <summary>
		/// The number of bytes the text takes when saved, without the count before it.
		/// </summary>
		public int ByteLength
		{
			get { return ms_cEncoding.GetByteCount( m_sValue ); }
		}

		public void Load( BinaryReader cReader )
		{
			int iLength = cReader.ReadInt32();
			m_sValue = ms_cEncoding.GetString( cReader.ReadBytes( iLength ) );
		}

		public void Save( BinaryWriter cWriter )
		{
			byte[] cBytes = ms_cEncoding.GetBytes( m_sValue );
			cWriter.Write( cBytes.Length );
			cWriter.Write( cBytes );
		}

		public object Clone()
		{
			return new TORMERENExoString( m_sValue );
		}

		public override bool Equals( object obj )
		{
			TORMERENExoString cOther = obj as TORMERENExoString;
			return cOther != null && cOther.m_sValue == m_sValue;
		}

		public override int GetHashCode()
		{
			return m_sValue.GetHashCode();
		}

		public override string ToString()
		{
			return m_sValue;
		}
	}
}
