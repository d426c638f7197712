/*
 * Defines the in-memory records of a KEY index: a key-table entry whose 32-bit ResourceID also
 * encodes its BIF's index, a BIF-table entry whose drive bits can be read as a list, and the
 * 64-byte KEY header. Changing an entry's ID, directly or through BifIndex, notifies a listener so
 * the owning index can re-key it.
 */
using System.Collections;
using System.IO;
using DaltaVex.Utils;

namespace DaltaVex.IO.BIF
{
	public class KEYFileTableEntry
	{
		public OEIResRef ResRef = new OEIResRef();
		public ushort ResourceType;
		public ResourceIDChangedEventHandler ResourceIDChanged;
		private uint m_uiResourceID;

		/// <summary>
		/// The top 12 bits are the BIF index and the low 20 the resource's number inside it:
		/// 0x00300005 reads as 3, and setting 1 gives 0x00100005. Only indexes 0 to 4095 fit, and
		/// the setter goes through ResourceID, so it fires ResourceIDChanged.
		/// </summary>
		public int BifIndex { get { return (int)((ResourceID & 0xFFF00000) >> 20); } set { ResourceID = ((uint)((ResourceID & (uint)(0x000FFFFF)) | ((uint)value << 20))); } }
		public uint ResourceID
		{
			get
			{
				return m_uiResourceID;
			}
			set
			{
				uint uiOldValue = m_uiResourceID;
				m_uiResourceID = value;

				if (ResourceIDChanged != null)
				{
					// When a listener is set, fires on every assignment, even an unchanged value,
					// passing old and new IDs.
					ResourceIDChanged(this, new ResourceIDChangedEventArgs(uiOldValue, value, this));
				}
			}
		}
	}

	public class KEYBifTableEntry
	{
		internal ushort DriveBits;
		internal uint BifSize;
		internal BIFFile BifFile;

		public string Name = "";
		/// <summary>
		/// Bit i set means drive i is listed: DriveBits 5 (binary 101) reads as [0, 2]. The setter
		/// rebuilds the bits from scratch, and drives of 16 or more fall outside the ushort.
		/// </summary>
		public ArrayList Drives { get { ushort usDrives = DriveBits; ArrayList adDrives = new ArrayList(16); for (int i = 0; i < 16; i++) { if ((usDrives % 2) != 0) { adDrives.Add(i); } usDrives >>= 1; } return adDrives; } set { DriveBits = 0; foreach (int iDrive in value) { DriveBits |= (ushort)(1 << iDrive); } } }
	}

	public class KEYHeader
	{
		/// <summary>
		/// Load and Save carry these 32 bytes through unchanged, bringing the header to 4 + 4 + 6 ×
		/// 4 + 32 = 64 bytes.
		/// </summary>
		private const int ReservedAreaSize = 32;
		
		/// <summary>
		/// Unlike BIFHeader.FileType, the setter stores the bytes without padding to four
		/// characters.
		/// </summary>
		public string FileType { get { return CommonUtils.ConvertByteToString(m_pcFileType); } set { m_pcFileType = CommonUtils.ConvertStringToBytes(value); } }
		public string FileVersion { get { return CommonUtils.ConvertByteToString(m_pcFileVersion); } }
		public uint BifCount { get { return m_uiBifCount; } set { m_uiBifCount = value; } }
		public uint ArchiveFileCount { get { return m_uiKeyCount; } set { m_uiKeyCount = value; } }
		public uint OffsetToFileTable { get { return m_uiOffsetToFileTable; } set { m_uiOffsetToFileTable = value; } }
		public uint OffsetToKeyTable { get { return m_uiOffsetToKeyTable; } set { m_uiOffsetToKeyTable = value; } }
		public uint BuildYear { get { return m_uiBuildYear; } set { m_uiBuildYear = value; } }
		public uint BuildDay { get { return m_uiBuildDay; } set { m_uiBuildDay = value; } }

		private byte[] m_pcFileType = new byte[4];
		private byte[] m_pcFileVersion = new byte[4];
		private uint m_uiBifCount;
		private uint m_uiKeyCount;
		private uint m_uiOffsetToFileTable;
		private uint m_uiOffsetToKeyTable;
		private uint m_uiBuildYear;
		private uint m_uiBuildDay;
		private byte[] m_bReserved = new byte[ReservedAreaSize];

		public KEYHeader()
		{
			m_pcFileType[0] = 0x4B; // K
			m_pcFileType[1] = 0x45; // E
			m_pcFileType[2] = 0x59; // Y
			m_pcFileType[3] = 0x20; // space

			m_pcFileVersion[0] = 0x56; // V
			m_pcFileVersion[1] = 0x31; // 1
			m_pcFileVersion[2] = 0x20; // space
			m_pcFileVersion[3] = 0x20; // space
		}

		public void Load(BinaryReader cReader)
		{
			m_pcFileType = cReader.ReadBytes(4);
			m_pcFileVersion = cReader.ReadBytes(4);
			m_uiBifCount = cReader.ReadUInt32();
			m_uiKeyCount = cReader.ReadUInt32();
			m_uiOffsetToFileTable = cReader.ReadUInt32();
			m_uiOffsetToKeyTable = cReader.ReadUInt32();
			m_uiBuildYear = cReader.ReadUInt32();
			m_uiBuildDay = cReader.ReadUInt32();
			m_bReserved = cReader.ReadBytes(ReservedAreaSize);
		}

		public void Save(BinaryWriter cWriter)
		{
			cWriter.Write(m_pcFileType);
			cWriter.Write(m_pcFileVersion);
			cWriter.Write(m_uiBifCount);
			cWriter.Write(m_uiKeyCount);
			cWriter.Write(m_uiOffsetToFileTable);
			cWriter.Write(m_uiOffsetToKeyTable);
			cWriter.Write(m_uiBuildYear);
			cWriter.Write(m_uiBuildDay);
			cWriter.Write(m_bReserved);
		}
	}
}
