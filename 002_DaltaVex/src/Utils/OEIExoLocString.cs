using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;

namespace DaltaVex.Utils
{
	/// <summary>
	/// The text of a localized string in one language and gender.
	/// </summary>
	[Serializable]
	public class OEIExoLocSubString
	{
		private BWLanguages.BWLanguage m_eLanguage;
		private BWLanguages.Gender m_eGender;
		private string m_sValue = string.Empty;

		public OEIExoLocSubString( BWLanguages.BWLanguage eLanguage, BWLanguages.Gender eGender )
		{
			m_eLanguage = eLanguage;
			m_eGender = eGender;
		}

		public BWLanguages.BWLanguage Language
		{
			get { return m_eLanguage; }
		}

		public BWLanguages.Gender Gender
		{
			get { return m_eGender; }
		}

		public string Value
		{
			get { return m_sValue; }
			set { m_sValue = value ?? string.Empty; }
		}

		/// <summary>
		/// The id the files store: the language times two, plus one for the female form.
		/// </summary>
		public int StringID
		{
			get { return (int)m_eLanguage * 2 + (int)m_eGender; }
		}

		public override string ToString()
		{
			return m_sValue;
		}
	}

	/// <summary>
	/// A localized string: a talk table reference and/or its own text in any number of
	/// languages and genders.
	/// </summary>
	[Serializable]
	[TypeConverter( typeof(OEIExoLocStringTypeConverter) )]
	public class OEIExoLocString : ICloneable
	{
		/// <summary>
		/// The reference that points at no talk table entry.
		/// </summary>
		public const uint NoStringRef = 0xFFFFFFFF;

		private static readonly Encoding ms_cEncoding = new UTF8Encoding( false );

		private uint m_uiStringRef = NoStringRef;
		private List<OEIExoLocSubString> m_cStrings = new List<OEIExoLocSubString>();

		public uint StringRef
		{
			get { return m_uiStringRef; }
			set { m_uiStringRef = value; }
		}

		public List<OEIExoLocSubString> Strings
		{
			get { return m_cStrings; }
		}

		/// <summary>
		/// True when the string has no talk table reference and no text.
		/// </summary>
		public bool Empty
		{
			get
			{
				if( m_uiStringRef != NoStringRef )
					return false;
				foreach( OEIExoLocSubString cString in m_cStrings )
					if( cString.Value.Length > 0 )
						return false;
				return true;
			}
		}

		/// <summary>
		/// The text in a language (its male form when both are held); setting it sets the male
		/// form.
		/// </summary>
		public string this[BWLanguages.BWLanguage eLanguage]
		{
			get { return GetSafeString( eLanguage ).Value; }
			set { Add( eLanguage, BWLanguages.Gender.Male ).Value = value; }
		}

		/// <summary>
		/// The sub-string of that language and gender, added empty when there is none.
		/// </summary>
		public OEIExoLocSubString Add( BWLanguages.BWLanguage eLanguage, BWLanguages.Gender eGender )
		{
			foreach( OEIExoLocSubString cString in m_cStrings )
				if( cString.Language == eLanguage && cString.Gender == eGender )
					return cString;
			OEIExoLocSubString cNew = new OEIExoLocSubString( eLanguage, eGender );
			m_cStrings.Add( cNew );
			return cNew;
		}

		/// <summary>
		/// The sub-string of a language, the male form first; never null: with none held, an
		/// empty one that is not added.
		/// </summary>
		public OEIExoLocSubString GetSafeString( BWLanguages.BWLanguage eLanguage )
		{
			OEIExoLocSubString cFound = null;
			foreach( OEIExoLocSubString cString in m_cStrings )
			{
				if( cString.Language == eLanguage && ( cFound == null || cString.Gender == BWLanguages.Gender.Male ) )
					cFound = cString;
			}
			return cFound ?? new OEIExoLocSubString( eLanguage, BWLanguages.Gender.Male );
		}

		/// <summary>
		/// The same talk table reference and the same texts, in the same order: a blueprint's text
		/// and its instances' copies compare so (the property grid's Merge and Pristine changes).
		/// </summary>
		public override bool Equals( object obj )
		{
			OEIExoLocString cOther = obj as OEIExoLocString;
			if( cOther == null || cOther.m_uiStringRef != m_uiStringRef || cOther.m_cStrings.Count != m_cStrings.Count )
				return false;
			for( int i = 0; i < m_cStrings.Count; i++ )
			{
				OEIExoLocSubString cMine = m_cStrings[i], cTheirs = cOther.m_cStrings[i];
				if( cMine.Language != cTheirs.Language || cMine.Gender != cTheirs.Gender || cMine.Value != cTheirs.Value )
					return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			return (int)m_uiStringRef ^ m_cStrings.Count;
		}

		public object Clone()
		{
			OEIExoLocString cClone = new OEIExoLocString();
			cClone.m_uiStringRef = m_uiStringRef;
			foreach( OEIExoLocSubString cString in m_cStrings )
				cClone.Add( cString.Language, cString.Gender ).Value = cString.Value;
			return cClone;
		}

		/// <summary>
		/// The bytes Save writes, its leading size included.
		/// </summary>
		public int SaveSize
		{
			get
			{
				int iSize = 12;
				foreach( OEIExoLocSubString cString in m_cStrings )
					iSize += 8 + ms_cEncoding.GetByteCount( cString.Value );
				return iSize;
			}
		}

		/// <summary>
		/// Reads the stored form: the size that follows, the talk table reference, the count of
		/// sub-strings, then for each its id, byte count and text.
		/// </summary>
		public void Load( BinaryReader cReader )
		{
			cReader.ReadUInt32();
			m_uiStringRef = cReader.ReadUInt32();
			uint uiCount = cReader.ReadUInt32();
			m_cStrings.Clear();
			for( uint i = 0; i < uiCount; i++ )
			{
				int iID = cReader.ReadInt32();
				int iLength = cReader.ReadInt32();
				string sValue = ms_cEncoding.GetString( cReader.ReadBytes( iLength ) );
				Add( (BWLanguages.BWLanguage)( iID / 2 ), (BWLanguages.Gender)( iID % 2 ) ).Value = sValue;
			}
		}

		public void Save( BinaryWriter cWriter )
		{
			cWriter.Write( (uint)( SaveSize - 4 ) );
			cWriter.Write( m_uiStringRef );
			cWriter.Write( (uint)m_cStrings.Count );
			foreach( OEIExoLocSubString cString in m_cStrings )
			{
				byte[] cBytes = ms_cEncoding.GetBytes( cString.Value );
				cWriter.Write( cString.StringID );
				cWriter.Write( cBytes.Length );
				cWriter.Write( cBytes );
			}
		}

		/// <summary>
		/// The text in the current language.
		/// </summary>
		public override string ToString()
		{
			return this[BWLanguages.CurrentLanguage];
		}
	}

	/// <summary>
	/// Lets a property grid show a localized string as its text in the current language and
	/// edit that text; the other languages and the talk table reference are kept.
	/// </summary>
	public class OEIExoLocStringTypeConverter : TypeConverter
	{
		public override bool CanConvertFrom( ITypeDescriptorContext context, Type sourceType )
		{
			return sourceType == typeof(string) || base.CanConvertFrom( context, sourceType );
		}

		public override object ConvertFrom( ITypeDescriptorContext context, CultureInfo culture, object value )
		{
			string sText = value as string;
			if( sText == null )
				return base.ConvertFrom( context, culture, value );
			// With several objects selected the grid hands in all of them; the first one's string
			// is the one shown.
			object oInstance = context == null ? null : context.Instance;
			if( oInstance is object[] )
				oInstance = ( (object[])oInstance ).Length > 0 ? ( (object[])oInstance )[0] : null;
			OEIExoLocString cOld = oInstance != null && context.PropertyDescriptor != null
				? context.PropertyDescriptor.GetValue( oInstance ) as OEIExoLocString
				: null;
			OEIExoLocString cNew = cOld != null ? (OEIExoLocString)cOld.Clone() : new OEIExoLocString();
			cNew[BWLanguages.CurrentLanguage] = sText;
			return cNew;
		}
	}
}
