/*
 * Holds the fixed-size ERF header: two 4-byte tags, nine 32-bit fields and 116 reserved bytes,
 * which is 8 + 36 + 116 = 160 bytes and matches the block size that ERFFile.Save asserts. Load and
 * Save handle the fields in the same order, and the reserved bytes are kept so that a header
 * round-trips unchanged. The version tag decides which resref width ERFFile uses when it reads the
 * key list.
 */
using System.ComponentModel;
using System.IO;
using DaltaVex.Utils;

namespace DaltaVex.IO.ERF
{
	public class ERFHeader
	{
		#region Private Variables
		/// <summary>
		/// Raw 4-byte tags, converted to and from strings by the FileType and FileVersion
		/// properties.
		/// </summary>
		private byte[] m_pcFileType = new byte[4];
		private byte[] m_pcFileVersion = new byte[4];
		private uint m_uiLanguageCount;
		private uint m_uiStringTableSize;
		private uint m_uiFileCount;
		private uint m_uiOffsetToStringTable;
		private uint m_uiOffsetToKeyList;
		private uint m_uiOffsetToResourceList;
		private uint m_uiBuildYear;
		private uint m_uiBuildDay;
		private uint m_uiDescriptionStringRef;
		/// <summary>
		/// Read and written back without being interpreted.
		/// </summary>
		private byte[] m_bReserved = new byte[116];

		#endregion

		#region Public Properties

		public string FileType
		{
			get { return CommonUtils.ConvertByteToString( m_pcFileType ); }
			set { m_pcFileType = CommonUtils.ConvertStringToBytes( value ); }
		}

		public string FileVersion
		{
			get { return CommonUtils.ConvertByteToString( m_pcFileVersion ); }
		}

		/// <summary>
		/// True only when the version tag equals "V1.0", ignoring case; a header created by the
		/// constructor reports false.
		/// </summary>
		[Browsable( false )]
		public bool Has16CharResrefs
		{
			get { return string.Compare( FileVersion, "V1.0", true ) == 0; }
		}

		/// <summary>
		/// Browsable(false) hides these layout fields from property grids, since ERFFile.Save
		/// recomputes them.
		/// </summary>
		[Browsable( false )]
		public uint LanguageCount
		{
			get { return m_uiLanguageCount; }
			set { m_uiLanguageCount = value; }
		}

		[Browsable( false )]
		public uint StringTableSize
		{
			get { return m_uiStringTableSize; }
			set { m_uiStringTableSize = value; }
		}

		[Browsable( false )]
		public uint FileCount
		{
			get { return m_uiFileCount; }
			set { m_uiFileCount = value; }
		}

		[Browsable( false )]
		public uint OffsetToStringTable
		{
			get { return m_uiOffsetToStringTable; }
			set { m_uiOffsetToStringTable = value; }
		}

		[Browsable( false )]
		public uint OffsetToKeyList
		{
			get { return m_uiOffsetToKeyList; }
			set { m_uiOffsetToKeyList = value; }
		}

		[Browsable( false )]
		public uint OffsetToResourceList
		{
			get { return m_uiOffsetToResourceList; }
			set { m_uiOffsetToResourceList = value; }
		}

		public uint BuildYear
		{
			get { return m_uiBuildYear; }
			set { m_uiBuildYear = value; }
		}

		public uint BuildDay
		{
			get { return m_uiBuildDay; }
			set { m_uiBuildDay = value; }
		}

		public uint DescriptionStringRef
		{
			get { return m_uiDescriptionStringRef; }
			set { m_uiDescriptionStringRef = value; }
		}

		#endregion

		#region Construction/Destruction

		public ERFHeader()
		{
			// A new header has a type tag of four spaces, which Save replaces with "HAK " for
			// files whose name contains ".HAK".
			m_pcFileType[0] = m_pcFileType[1] = m_pcFileType[2] = m_pcFileType[3] = 32;
			m_pcFileVersion[0] = 86; //'V'
			m_pcFileVersion[1] = 49; //'1'
			m_pcFileVersion[2] = 46; //'.'
			m_pcFileVersion[3] = 49; //'1'
		}

		#endregion

		/// <summary>
		/// Reads exactly 160 bytes in the same order that Save writes them.
		/// </summary>
		public void Load(BinaryReader cReader)
		{
			m_pcFileType = cReader.ReadBytes(4);
			m_pcFileVersion = cReader.ReadBytes(4);
			m_uiLanguageCount = cReader.ReadUInt32();
			m_uiStringTableSize = cReader.ReadUInt32();
			m_uiFileCount = cReader.ReadUInt32();
			m_uiOffsetToStringTable = cReader.ReadUInt32();
			m_uiOffsetToKeyList = cReader.ReadUInt32();
			m_uiOffsetToResourceList = cReader.ReadUInt32();
			m_uiBuildYear = cReader.ReadUInt32();
			m_uiBuildDay = cReader.ReadUInt32();
			m_uiDescriptionStringRef = cReader.ReadUInt32();
			m_bReserved = cReader.ReadBytes(116);
		}

		public void Save(BinaryWriter cWriter)
		{
			cWriter.Write(m_pcFileType);
			cWriter.Write(m_pcFileVersion);
			cWriter.Write(m_uiLanguageCount);
			cWriter.Write(m_uiStringTableSize);
			cWriter.Write(m_uiFileCount);
			cWriter.Write(m_uiOffsetToStringTable);
			cWriter.Write(m_uiOffsetToKeyList);
			cWriter.Write(m_uiOffsetToResourceList);
			cWriter.Write(m_uiBuildYear);
			cWriter.Write(m_uiBuildDay);
			cWriter.Write(m_uiDescriptionStringRef);
			cWriter.Write(m_bReserved);
		}
	}
}
