/*
 * Defines fixed-layout records for the binary form of a GFF file, and each record loads and saves
 * itself through a BinaryReader or BinaryWriter. Field and struct entries are three unsigned
 * 32-bit values each, labels are 16-byte NUL-padded names, and list indices are a count followed
 * by that many 32-bit values. Load and Save in each type read and write the same members in the
 * same order, so the two must change together.
 */
using DaltaVex.Utils;
using System;
using System.IO;
using System.Numerics;

namespace DaltaVex.IO.GFF.File
{
    #region Structures

    internal struct GFFIOField
    {
        private GFFFieldType m_eFieldType;
        public GFFFieldType Type { get { return m_eFieldType; } set { m_eFieldType = value; } }

        private uint m_uiLabelIndex;
        public uint LabelIndex { get { return m_uiLabelIndex; } set { m_uiLabelIndex = value; } }

        private uint m_uiDataOrDataOffset;
        public uint DataOrDataOffset { get { return m_uiDataOrDataOffset; } set { m_uiDataOrDataOffset = value; } }

        public void Load(BinaryReader cReader)
        {
            m_eFieldType = (GFFFieldType)cReader.ReadUInt32();
            m_uiLabelIndex = cReader.ReadUInt32();
            m_uiDataOrDataOffset = cReader.ReadUInt32();
        }

        public void Save(BinaryWriter cWriter)
        {
            cWriter.Write((uint)m_eFieldType);
            cWriter.Write(m_uiLabelIndex);
            cWriter.Write(m_uiDataOrDataOffset);
        }
    }

    internal struct GFFIOLabel
    {
        private string m_sLabel;
        public string Label { get { return m_sLabel; } set { m_sLabel = value; } }

        public void Load(BinaryReader cReader)
        {
            // The label always takes 16 bytes on disk, and trailing NULs are trimmed, so a
            // 5-character name reads back without padding.
            byte[] btLabelBuffer = new byte[16];
            cReader.Read(btLabelBuffer, 0, btLabelBuffer.Length);
            m_sLabel = CommonUtils.ConvertByteToString(btLabelBuffer).TrimEnd('\0');
        }

        public void Save(BinaryWriter cWriter)
        {
            // NUL padding to 16 characters lets a shorter label fill its whole on-disk slot.
            byte[] btBuffer = CommonUtils.ConvertStringToBytes(m_sLabel.PadRight(16, '\0'));
            cWriter.Write(btBuffer);
        }
    }

    internal struct GFFIOListIndex
    {
        private uint m_uiSize;

        private uint[] m_uiIndices;

        private uint m_uiPosition;

        public uint this[int index] { get { return m_uiIndices[index]; } set { m_uiIndices[index] = value; } }

        public uint Size
        {
            get { return m_uiSize; }
            set
            {
                // Resizing allocates a fresh zeroed array, and old entries are copied only when
                // the size grows. Growing from 2 to 4 keeps both entries and adds two zeros, while
                // shrinking from 4 to 2 leaves two zeros. Because this is a struct, copies share
                // the array until one of them is resized.
                if (value != m_uiSize)
                {
                    uint uiOldSize = m_uiSize;
                    m_uiSize = value;

                    // Setup new index structure
                    uint[] uiNewIndicies = new uint[m_uiSize];

                    // Copy in old information
                    if (m_uiSize >= uiOldSize && m_uiIndices != null)
                    { m_uiIndices.CopyTo(uiNewIndicies, 0); }

                    // Apply it!
                    m_uiIndices = uiNewIndicies;
                }
            }
        }

        public uint Position { get { return m_uiPosition; } set { m_uiPosition = value; } }

        public void Load(BinaryReader cReader)
        {
            uint uiSize = cReader.ReadUInt32();
            Stream cStream = cReader.BaseStream;
            // On seekable streams the count is checked against the remaining bytes before anything
            // is allocated. The product is taken as long, so a count such as 0x40000000 cannot
            // wrap when multiplied by 4.
            if (cStream.CanSeek && (long)uiSize * sizeof(uint) > cStream.Length - cStream.Position)
            { throw new EndOfStreamException(); }
            Size = uiSize;
            for (int i = 0; i < Size; ++i) { m_uiIndices[i] = cReader.ReadUInt32(); }
        }

        public void Save(BinaryWriter cWriter)
        {
            cWriter.Write(m_uiSize);
            for (int i = 0; i < Size; ++i) { cWriter.Write(m_uiIndices[i]); }
        }
    }

    internal struct GFFIOStruct
    {
        private uint m_uiType;
        public uint Type { get { return m_uiType; } set { m_uiType = value; } }

        private uint m_uiDataOrDataOffset;
        public uint DataOrDataOffset { get { return m_uiDataOrDataOffset; } set { m_uiDataOrDataOffset = value; } }

        private uint m_uiFieldCount;
        public uint FieldCount { get { return m_uiFieldCount; } set { m_uiFieldCount = value; } }

        public void Load(BinaryReader cReader)
        {
            m_uiType = cReader.ReadUInt32();
            m_uiDataOrDataOffset = cReader.ReadUInt32();
            m_uiFieldCount = cReader.ReadUInt32();
        }

        public void Save(BinaryWriter cWriter)
        {
            cWriter.Write(m_uiType);
            cWriter.Write(m_uiDataOrDataOffset);
            cWriter.Write(m_uiFieldCount);
        }
    }

    #endregion
}
