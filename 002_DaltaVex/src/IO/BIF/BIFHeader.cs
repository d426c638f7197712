/*
 * Holds the fixed fields at the start of a BIF archive and reads or writes them in one order: type
 * tag, version tag, variable and fixed resource counts, then the variable table offset, 20 bytes
 * in all.
 */
using System.IO;
using DaltaVex.Utils;

namespace DaltaVex.IO.BIF
{
	public class BIFHeader
	{
		public const uint HeaderSize = 0x40;
		
		/// <summary>
		/// The setter pads short values with spaces to four characters, so "BIF" is stored as "BIF
		/// "; longer strings are not cut.
		/// </summary>
		public string FileType { get { return CommonUtils.ConvertByteToString(m_pcFileType); } set { m_pcFileType = CommonUtils.ConvertStringToBytes(value.PadRight(4, ' ')); } }
		/// <summary>
		/// Read-only here; only the constructor default or Load sets it.
		/// </summary>
		public string FileVersion { get { return CommonUtils.ConvertByteToString(m_pcFileVersion); } }
		public uint VariableResourceCount { get { return m_uiVariableResourceCount; } set { m_uiVariableResourceCount = value; } }
		public uint FixedResourceCount { get { return m_uiFixedResourceCount; } set { m_uiFixedResourceCount = value; } }
		public uint VariableTableOffset { get { return m_uiVariableTableOffset; } set { m_uiVariableTableOffset = value; } }

		private byte[] m_pcFileType = new byte[4];
		private byte[] m_pcFileVersion = new byte[4];
		private uint m_uiVariableResourceCount;
		private uint m_uiFixedResourceCount;
		private uint m_uiVariableTableOffset;

		public BIFHeader()
		{
			m_pcFileType[0] = 0x42; // B
			m_pcFileType[1] = 0x49; // I
			m_pcFileType[2] = 0x46; // F
			m_pcFileType[3] = 0x46; // F

			m_pcFileVersion[0] = 0x56; // V
			m_pcFileVersion[1] = 0x31; // 1
			m_pcFileVersion[2] = 0x20; // space
			m_pcFileVersion[3] = 0x20; // space
		}

		/// <summary>
		/// Replaces every field, including the constructor defaults, with what the reader yields.
		/// </summary>
		public void Load(BinaryReader cReader)
		{
			m_pcFileType = cReader.ReadBytes(4);
			m_pcFileVersion = cReader.ReadBytes(4);
			m_uiVariableResourceCount = cReader.ReadUInt32();
			m_uiFixedResourceCount = cReader.ReadUInt32();
			m_uiVariableTableOffset = cReader.ReadUInt32();
		}

		public void Save(BinaryWriter cWriter)
		{
			cWriter.Write(m_pcFileType);
			cWriter.Write(m_pcFileVersion);
			cWriter.Write(m_uiVariableResourceCount);
			cWriter.Write(m_uiFixedResourceCount);
			cWriter.Write(m_uiVariableTableOffset);
		}
	}
}
