/*
 * Holds a fixed-size binary header: a four-byte type, a four-byte version, then six offset and
 * count pairs locating the struct, field, label, field-data, field-indices and list-indices
 * sections. Load and Save read and write the same 56 bytes (8 plus twelve 4-byte values) in the
 * same order, so any field that is added or moved must change both methods together. Offsets and
 * counts are stored as given, with no checks against each other or against the stream length.
 */
using System.IO;
using DaltaVex.Utils;

namespace DaltaVex.IO.GFF
{
	public class GFFHeader
	{
		// Start of Variables //
		private byte[] m_pcFileType = new byte[4];
		private byte[] m_pcFileVersion = new byte[4];

		private uint m_uiStructArrayOffset;
		private uint m_uiStructArrayCount;

		private uint m_uiFieldArrayOffset;
		private uint m_uiFieldArrayCount;

		private uint m_uiLabelArrayOffset;
		private uint m_uiLabelArrayCount;

		private uint m_uiFieldDataArrayOffset;
		private uint m_uiFieldDataArrayCount;

		private uint m_uiFieldIndicesArrayOffset;
		private uint m_uiFieldIndicesArrayCount;

		private uint m_uiListIndicesArrayOffset;
		private uint m_uiListIndicesArrayCount;
		// End of Variables //

		// Start of Properties //
		public string FileType
		{
			get
			{
				return CommonUtils.ConvertByteToString(m_pcFileType);
			}
			set
			{
				// The value is right-padded with spaces to four characters before conversion,
				// matching the four-space default set by the constructor.
				m_pcFileType = CommonUtils.ConvertStringToBytes(value.PadRight(4, ' '));
			}
		}

		public string FileVersion
		{
			get
			{
				// There is no setter, so the version changes only through Load and otherwise keeps
				// the constructor's default.
				return CommonUtils.ConvertByteToString(m_pcFileVersion);
			}
		}

		public uint StructArrayOffset
		{
			get
			{
				return m_uiStructArrayOffset;
			}
			set
			{
				m_uiStructArrayOffset = value;
			}
		}

		public uint StructArrayCount
		{
			get
			{
				return m_uiStructArrayCount;
			}
			set
			{
				m_uiStructArrayCount = value;
			}
		}

		public uint FieldArrayOffset
		{
			get
			{
				return m_uiFieldArrayOffset;
			}
			set
			{
				m_uiFieldArrayOffset = value;
			}
		}

		public uint FieldArrayCount
		{
			get
			{
				return m_uiFieldArrayCount;
			}
			set
			{
				m_uiFieldArrayCount = value;
			}
		}

		public uint LabelArrayOffset
		{
			get
			{
				return m_uiLabelArrayOffset;
			}
			set
			{
				m_uiLabelArrayOffset = value;
			}
		}

		public uint LabelArrayCount
		{
			get
			{
				return m_uiLabelArrayCount;
			}
			set
			{
				m_uiLabelArrayCount = value;
			}
		}

		public uint FieldDataArrayOffset
		{
			get
			{
				return m_uiFieldDataArrayOffset;
			}
			set
			{
				m_uiFieldDataArrayOffset = value;
			}
		}

		public uint FieldDataArrayCount
		{
			get
			{
				return m_uiFieldDataArrayCount;
			}
			set
			{
				m_uiFieldDataArrayCount = value;
			}
		}

		public uint FieldIndicesArrayOffset
		{
			get
			{
				return m_uiFieldIndicesArrayOffset;
			}
			set
			{
				m_uiFieldIndicesArrayOffset = value;
			}
		}

		public uint FieldIndicesArrayCount
		{
			get
			{
				return m_uiFieldIndicesArrayCount;
			}
			set
			{
				m_uiFieldIndicesArrayCount = value;
			}
		}

		public uint ListIndicesArrayOffset
		{
			get
			{
				return m_uiListIndicesArrayOffset;
			}
			set
			{
				m_uiListIndicesArrayOffset = value;
			}
		}

		public uint ListIndicesArrayCount
		{
			get
			{
				return m_uiListIndicesArrayCount;
			}
			set
			{
				m_uiListIndicesArrayCount = value;
			}
		}
		// End of Properties //

		public GFFHeader()
		{
			// These defaults let a new header be saved without calling Load first: the type is
			// four spaces and the version is the characters V3.2.
			m_pcFileType[0] = m_pcFileType[1] = m_pcFileType[2] = m_pcFileType[3] = (byte)' ';
			m_pcFileVersion[0] = (byte)'V';
			m_pcFileVersion[1] = (byte)'3';
			m_pcFileVersion[2] = (byte)'.';
			m_pcFileVersion[3] = (byte)'2';
		}

		public void Load(BinaryReader cReader)
		{
			// ReadBytes returns fewer than four bytes if the stream ends, while each ReadUInt32
			// below throws EndOfStreamException instead; the integers are read little-endian.
			m_pcFileType = cReader.ReadBytes(4);
			m_pcFileVersion = cReader.ReadBytes(4);

			m_uiStructArrayOffset = cReader.ReadUInt32();
			m_uiStructArrayCount = cReader.ReadUInt32();

			m_uiFieldArrayOffset = cReader.ReadUInt32();
			m_uiFieldArrayCount = cReader.ReadUInt32();

			m_uiLabelArrayOffset = cReader.ReadUInt32();
			m_uiLabelArrayCount = cReader.ReadUInt32();

			m_uiFieldDataArrayOffset = cReader.ReadUInt32();
			m_uiFieldDataArrayCount = cReader.ReadUInt32();

			m_uiFieldIndicesArrayOffset = cReader.ReadUInt32();
			m_uiFieldIndicesArrayCount = cReader.ReadUInt32();

			m_uiListIndicesArrayOffset = cReader.ReadUInt32();
			m_uiListIndicesArrayCount = cReader.ReadUInt32();
		}

		public void Save(BinaryWriter cWriter)
		{
			// The arrays are written at their current length, so the 56-byte layout holds only
			// while both are four bytes.
			cWriter.Write(m_pcFileType);
			cWriter.Write(m_pcFileVersion);

			// Callers must set every offset and count before Save, because nothing here computes
			// them from the content.
			cWriter.Write(m_uiStructArrayOffset);
			cWriter.Write(m_uiStructArrayCount);

			cWriter.Write(m_uiFieldArrayOffset);
			cWriter.Write(m_uiFieldArrayCount);

			cWriter.Write(m_uiLabelArrayOffset);
			cWriter.Write(m_uiLabelArrayCount);

			cWriter.Write(m_uiFieldDataArrayOffset);
			cWriter.Write(m_uiFieldDataArrayCount);

			cWriter.Write(m_uiFieldIndicesArrayOffset);
			cWriter.Write(m_uiFieldIndicesArrayCount);

			cWriter.Write(m_uiListIndicesArrayOffset);
			cWriter.Write(m_uiListIndicesArrayCount);
		}
	}
}
