/*
 * Reads and writes the binary GFF layout. A header is followed by the struct, field and label
 * arrays, a field-data block, a field-indices array and a list-indices array. Open checks that
 * each section the header describes lies within the stream and loads it into memory. It then
 * rebuilds a tree of GFFStruct objects by recursing from struct 0, and it rejects any struct that
 * is reached again through its own descendants. Save walks the tree three times: phase 0 counts
 * distinct labels, phase 1 sizes every section, and phase 2 fills buffers of those sizes in
 * depth-first order. It then computes the header offsets and writes the sections back to back.
 */
using System;
using System.Collections.Generic;
using System.IO;

using DaltaVex.IO;
using DaltaVex.IO.GFF.File;
using DaltaVex.Utils;

namespace DaltaVex.IO.GFF
{
	/// <summary>
	/// Represents a 'file' with a general file format structure
	/// </summary>
	public class GFFFile
	{
		/// <summary>
		/// Open replaces the top-level struct with a new instance, so a reference taken before Open
		/// no longer reflects the loaded file.
		/// </summary>
		public GFFStruct TopLevelStruct
		{
			get { return m_cTopLevelStruct; }
		}
		/// <summary>
		/// Save overwrites the header's counts and offsets, so after a Save the header describes
		/// the file just written.
		/// </summary>
		public GFFHeader FileHeader
		{
			get { return m_cHeader; }
		}
		/// <summary>
		/// Only Open(string) and Save(string) set this. It stays empty for instances opened from a
		/// buffer or a stream.
		/// </summary>
		public string Filename
		{
			get { return m_sFilename; }
		}


		//There's only one top-level struct, all others are embedded
		private GFFStruct m_cTopLevelStruct = new GFFStruct();
		//I want to save the header so that I can return everything 100% wise
		private GFFHeader m_cHeader = new GFFHeader();
		//I want to save the filename so that it can be displayed..
		private string m_sFilename = string.Empty;
		//Indices of the structs currently being read, from the top level struct down
		private HashSet<int> m_cReadingStructs = new HashSet<int>();

        /// <summary>
        /// Creates a blank file with no top level struct type
        /// </summary>
        public GFFFile()
        {
            // A blank file's root keeps this struct type, and Save writes it out as the top-level
            // struct's type.
            m_cTopLevelStruct.StructType = uint.MaxValue;
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="GFFFile"/> class
		/// </summary>
        /// <param name="sFilename">GFF filename to open</param>
		public GFFFile(string sFilename)
		{
            m_cTopLevelStruct.StructType = uint.MaxValue;
            
            // Open throws on a malformed or truncated file, and the exception passes out of this
            // constructor.
            Open(sFilename);
		}

        /// <summary>
        /// Opens the specified GFF file from a data buffer
        /// </summary>
        /// <param name="bData">Buffer to read from</param>
        public GFFFile(byte[] bData)
        {
            m_cTopLevelStruct.StructType = uint.MaxValue;
            
            Open(bData);
        }

        /// <summary>
        /// Creates a copy of the GFF located in the specified Stream obj
        /// </summary>
        /// <param name="cStream">Stream to read from</param>
        public GFFFile(System.IO.Stream cStream)
        {
            m_cTopLevelStruct.StructType = uint.MaxValue;
            
            Open(cStream);
        }

        /// <summary>
        /// Opens the specified GFF file into this instance
        /// </summary>
        /// <param name="sFilename">The GFF filename to open.</param>
        public void Open(string sFilename)
        {
            // The filename is recorded before the file is opened, so it changes even if the read
            // then fails.
            m_sFilename = sFilename;

            // FileShare.Read lets other readers keep the file open at the same time.
            using (FileStream cStream = new FileStream(sFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Open(cStream);
                cStream.Close();
            }
        }

        /// <summary>
        /// Opens the specified GFF file from a data buffer
        /// </summary>
        /// <param name="bData">Buffer to read from</param>
        public void Open(byte[] bData)
        {
            using (MemoryStream cStream = new MemoryStream(bData))
            {
                Open(cStream);
                cStream.Close();
            }
        }

        /// <summary>
        /// Opens the specified GFF file from the Stream
        /// </summary>
        /// <param name="cStream">Stream to read from</param>
        public void Open(System.IO.Stream cStream)
        {
            // Header offsets are measured from where the stream stands when Open is called, so a
            // GFF embedded in a larger stream can be read in place. Every Seek below adds this
            // start position.
            long lStreamBeginPosition = cStream.Position; // Stream's current byte offset
            BinaryReader cBinaryReader = new BinaryReader(cStream);
            
            // read the header
            m_cHeader.Load(cBinaryReader);

            // every section has to lie within the stream
            CheckSection(cStream, lStreamBeginPosition, m_cHeader.StructArrayOffset, 12L * m_cHeader.StructArrayCount);
            // Struct and field entries take 12 bytes each and labels take 16. The last three
            // counts are already byte sizes and need no multiplier.
            CheckSection(cStream, lStreamBeginPosition, m_cHeader.FieldArrayOffset, 12L * m_cHeader.FieldArrayCount);
            CheckSection(cStream, lStreamBeginPosition, m_cHeader.LabelArrayOffset, 16L * m_cHeader.LabelArrayCount);
            CheckSection(cStream, lStreamBeginPosition, m_cHeader.FieldDataArrayOffset, (long)m_cHeader.FieldDataArrayCount);
            CheckSection(cStream, lStreamBeginPosition, m_cHeader.FieldIndicesArrayOffset, (long)m_cHeader.FieldIndicesArrayCount);
            CheckSection(cStream, lStreamBeginPosition, m_cHeader.ListIndicesArrayOffset, (long)m_cHeader.ListIndicesArrayCount);

            // read the struct array
            cStream.Seek(lStreamBeginPosition + m_cHeader.StructArrayOffset, SeekOrigin.Begin); // move the cursor to the position where the struct array is
            // Entries are loaded in file order, so an entry's array position is the struct index
            // that fields and lists refer to.
            GFFIOStruct[] pStructs = new GFFIOStruct[m_cHeader.StructArrayCount];
            for (long i = 0; i < m_cHeader.StructArrayCount; i++)
            {
                pStructs[i].Load(cBinaryReader);
            }

            // read the fields array
            cStream.Seek(lStreamBeginPosition + m_cHeader.FieldArrayOffset, SeekOrigin.Begin);
            GFFIOField[] pFields = new GFFIOField[m_cHeader.FieldArrayCount];
            for (long i = 0; i < m_cHeader.FieldArrayCount; i++)
            {
                pFields[i].Load(cBinaryReader);
            }

            // read the labels array
            cStream.Seek(lStreamBeginPosition + m_cHeader.LabelArrayOffset, SeekOrigin.Begin);
            GFFIOLabel[] pLabels = new GFFIOLabel[m_cHeader.LabelArrayCount];
            for (long i = 0; i < m_cHeader.LabelArrayCount; i++)
            {
                pLabels[i].Load(cBinaryReader);
                // The same label usually appears on many fields, so interning makes all fields
                // with a given label share one string instance.
                pLabels[i].Label = string.Intern(pLabels[i].Label);
            }

            // read the field data block
            byte[] pFieldData = new byte[m_cHeader.FieldDataArrayCount];
            cStream.Seek(lStreamBeginPosition + m_cHeader.FieldDataArrayOffset, SeekOrigin.Begin);
            // The whole field-data block is held in memory, and complex fields later seek into it
            // by byte offset.
            cBinaryReader.Read(pFieldData, 0, (int)(m_cHeader.FieldDataArrayCount));

            // read the field indices array
            uint[] pFieldIndices = new uint[m_cHeader.FieldIndicesArrayCount / 4];
            cStream.Seek(lStreamBeginPosition + m_cHeader.FieldIndicesArrayOffset, SeekOrigin.Begin);
            // FieldIndicesArrayCount is a byte size, so the array holds count / 4 entries: 24
            // bytes give 6 field indices.
            for (long i = 0; i < pFieldIndices.Length; i++)
            {
                pFieldIndices[i] = cBinaryReader.ReadUInt32();
            }

            // read the list indices array
            byte[] pListIndices = new byte[m_cHeader.ListIndicesArrayCount];
            cStream.Seek(lStreamBeginPosition + m_cHeader.ListIndicesArrayOffset, SeekOrigin.Begin);
            // The list-indices block must be read in full, because a short read means the stream
            // ended early.
            if (cBinaryReader.Read(pListIndices, 0, pListIndices.Length) < pListIndices.Length)
            {
                throw new EndOfStreamException();
            }

            // create some readers to make things easier
            BinaryReader cListReader = new BinaryReader(new MemoryStream(pListIndices));
            BinaryReader cFieldDataReader = new BinaryReader(new MemoryStream(pFieldData));

            // The set of structs being read is cleared so that a previous failed Open cannot leave
            // indices behind. The root is always struct index 0.
            m_cReadingStructs.Clear();
            m_cTopLevelStruct = new GFFStruct();

            //Recurively read in the top level struct
            ReadStruct(m_cTopLevelStruct,
                       0,
                       pStructs,
                       pFields,
                       pLabels,
                       pFieldIndices,
                       cListReader,
                       lStreamBeginPosition,
                       cFieldDataReader);
        }

        private static void CheckSection(System.IO.Stream cStream, long lBegin, long lOffset, long lSize)
        {
            // Rejects a section that starts at a negative offset, has a negative size, or ends
            // past the stream's length measured from lBegin. For example, with begin 0, an offset
            // of 56 and 3 structs of 12 bytes, the stream must hold at least 92 bytes.
            if (lOffset < 0 || lSize < 0 || lBegin + lOffset + lSize > cStream.Length)
            {
                throw new EndOfStreamException();
            }
        }

        /// <summary>
        /// Builds one field from field entry iFieldIndex. The entry's type picks the subclass and
        /// its label index picks the label. Its DataOrDataOffset is one of four things: the value
        /// itself, a byte offset into the field-data block, a struct index, or a byte offset into
        /// the list-indices block. Struct and list fields recurse through ReadStruct, so the whole
        /// subtree under this field is built before it returns.
        /// </summary>
        private GFFField ReadField(int iFieldIndex,
                                    GFFIOStruct[] pStructs,
                                    GFFIOField[] pFields,
                                    GFFIOLabel[] pLabels,
                                    uint[] pFieldIndices,
                                    BinaryReader cListReader,
                                    long lStartPosition,
                                    BinaryReader cFieldDataReader)
        {

            GFFField cField = null;
            //Recursively construct fields from FieldType index
            switch (pFields[iFieldIndex].Type)
			{
				case GFFFieldType.Byte:
					cField = new GFFByteField();
					break;
				case GFFFieldType.CExoLocString:
					cField = new GFFOEIExoLocStringField();
					break;
				case GFFFieldType.CExoString:
					cField = new GFFOEIExoStringField();
					break;
				case GFFFieldType.Char:
					cField = new GFFCharField();
					break;
				case GFFFieldType.CResRef:
					cField = new GFFResRefField();
					break;
				case GFFFieldType.Double:
					cField = new GFFDoubleField();
					break;
				case GFFFieldType.Dword:
					cField = new GFFDwordField();
					break;
				case GFFFieldType.Dword64:
					cField = new GFFDword64Field();
					break;
				case GFFFieldType.Float:
					cField = new GFFFloatField();
					break;
				case GFFFieldType.GFFList:
					cField = new GFFListField();
					break;
				case GFFFieldType.GFFStruct:
					cField = new GFFStructField();
					break;
				case GFFFieldType.Int:
					cField = new GFFIntField();
					break;
				case GFFFieldType.Int64:
					cField = new GFFInt64Field();
					break;
				case GFFFieldType.Short:
					cField = new GFFShortField();
					break;
				case GFFFieldType.VoidData:
					cField = new GFFVoidDataField();
					break;
				case GFFFieldType.Word:
					cField = new GFFWordField();
					break;
				default:
                    // Any type code outside the sixteen handled types aborts the whole load.
                    throw new Exception("Unknown GFF field type");
            }

            //Set this field's label
            cField.StringLabel = pLabels[pFields[iFieldIndex].LabelIndex].Label;

            //Check for type of data
            if (cField.IsComposite)
            {
                //Recursively read in the lower-level data types and store
                if (cField.Type == GFFFieldType.GFFStruct)
                {
                    // For a struct field, DataOrDataOffset is the index of the child struct in the
                    // struct array.
                    GFFStruct cSubStruct = (cField.ValueStruct = new GFFStruct());
                    ReadStruct(cSubStruct,
                               (int)pFields[iFieldIndex].DataOrDataOffset,
                               pStructs,
                               pFields,
                               pLabels,
                               pFieldIndices,
                               cListReader,
                               lStartPosition,
                               cFieldDataReader);

                }
                else // GFFList
                {
                    GFFList cSubList = (cField.ValueList = new GFFList());
                    GFFIOListIndex pListIndices = new GFFIOListIndex();
                    // For a list field, DataOrDataOffset is a byte offset into the list-indices
                    // block. Save writes a 4-byte element count there, followed by one 4-byte
                    // struct index per element.
                    cListReader.BaseStream.Position = pFields[iFieldIndex].DataOrDataOffset;
                    pListIndices.Load(cListReader);
                    for (int i = 0; i < pListIndices.Size; i++)
                    {
                        GFFStruct cSubStruct = new GFFStruct();
                        ReadStruct(cSubStruct,
                                    (int)pListIndices[i],
                                    pStructs,
                                    pFields,
                                    pLabels,
                                    pFieldIndices,
                                    cListReader,
                                    lStartPosition,
                                    cFieldDataReader);
                        // Each element becomes its own GFFStruct, added in the order the file
                        // lists it.
                        cSubList.StructList.Add(cSubStruct);
                    }
                }
            }
            else
            {
                if (cField.IsComplex)
                {
                    // Complex values live in the field-data block at the byte offset stored in the
                    // field entry.
                    cFieldDataReader.BaseStream.Position = (long)pFields[iFieldIndex].DataOrDataOffset;
                    switch (pFields[iFieldIndex].Type)
                    {
                        case GFFFieldType.Dword64:
                            cField.ValueDword64 = (ulong)cFieldDataReader.ReadUInt64();
                            break;
                        case GFFFieldType.Int64:
                            cField.ValueInt64 = cFieldDataReader.ReadInt64();
                            break;
                        case GFFFieldType.Double:
                            cField.ValueDouble = cFieldDataReader.ReadDouble();
                            break;
                        case GFFFieldType.CExoString:
                            TORMERENExoString cExoString = new TORMERENExoString();
                            cExoString.Load(cFieldDataReader);
                            cField.ValueCExoString = cExoString;
                            break;
                        case GFFFieldType.CResRef:
                            OEIResRef cResRef = new OEIResRef();
                            cResRef.Load(cFieldDataReader, true, false);
                            cField.ValueCResRef = cResRef;
                            break;
                        case GFFFieldType.CExoLocString:
                            OEIExoLocString cExoLocString = new OEIExoLocString();
                            cExoLocString.Load(cFieldDataReader);
                            cField.ValueCExoLocString = cExoLocString;
                            break;
                        case GFFFieldType.VoidData:
                            uint iCount = cFieldDataReader.ReadUInt32();
                            // The length prefix is checked against the bytes left in the
                            // field-data block, so a corrupt count raises EndOfStreamException
                            // before any bytes are taken.
                            if (iCount > cFieldDataReader.BaseStream.Length - cFieldDataReader.BaseStream.Position)
                            {
                                throw new EndOfStreamException();
                            }
                            cField.ValueVoidData = cFieldDataReader.ReadBytes((int)iCount);
                            break;
                        default:
                            throw new Exception("Unknown GFF field type");
                    }
                }
                else
                {
                    // copy the data w/o regard for anything
                    switch (pFields[iFieldIndex].Type)
                    {
                        case GFFFieldType.Byte:
                            // Simple values sit in the 32-bit slot itself, and the casts keep only
                            // the low bits. A Byte slot of 0x000000FF gives 255, while a Char slot
                            // of 0x000000FF gives -1.
                            cField.ValueByte = (byte)pFields[iFieldIndex].DataOrDataOffset;
                            break;
                        case GFFFieldType.Char:
                            cField.ValueChar = (sbyte)pFields[iFieldIndex].DataOrDataOffset;
                            break;
                        case GFFFieldType.Word:
                            cField.ValueWord = (ushort)pFields[iFieldIndex].DataOrDataOffset;
                            break;
                        case GFFFieldType.Short:
                            unsafe 
                            {
                                uint iData = pFields[iFieldIndex].DataOrDataOffset;
                                // The slot's first two bytes are reinterpreted as a signed 16-bit
                                // value. On a little-endian machine, the 0xFFFFFFFE that Save
                                // writes for -2 therefore reads back as -2.
                                short iSignedData = *((short*)(&iData));
                                cField.ValueShort = iSignedData;
                            }
                            break;
                        case GFFFieldType.Dword:
                            cField.ValueDword = pFields[iFieldIndex].DataOrDataOffset;
                            break;
                        case GFFFieldType.Int:
                            // The unchecked cast keeps the bit pattern, so a slot of 0xFFFFFFFF
                            // becomes -1.
                            int iSignedInt = (int)pFields[iFieldIndex].DataOrDataOffset;
                            cField.ValueInt = iSignedInt;
                            break;
                        case GFFFieldType.Float:
                            unsafe
                            {
                                uint iData = pFields[iFieldIndex].DataOrDataOffset;
                                // The slot's bits are read as an IEEE single-precision value and
                                // rounded to 5 decimal places, the same rounding Save applies
                                // before writing.
                                float fData = (float)Math.Round(*((float*)(&iData)), 5);
                                cField.ValueFloat = fData;
                            }
                            break;
                        default:
                            throw new Exception("Unknown GFF type");
                    }
                }
            }

            return cField;
        }

        /// <summary>
        /// Guards the recursion. The index is recorded while its fields are read and removed
        /// afterwards, even when reading fails. An index already in the set means the struct is
        /// being reached again through its own descendants, which would otherwise recurse without
        /// end. The same struct referenced from two separate branches is still accepted, because
        /// the set holds only the current path.
        /// </summary>
        private void ReadStruct(GFFStruct pStruct,
                                int iIndex,
                                GFFIOStruct[] pStructs,
                                GFFIOField[] pFields,
                                GFFIOLabel[] pLabels,
                                uint[] pFieldIndices,
                                BinaryReader cListReader,
                                long lStartPosition,
                                BinaryReader cFieldDataReader)
        {

            // HashSet.Add returns false when the index is already on the current path.
            if (!m_cReadingStructs.Add(iIndex))
            {
                throw new InvalidDataException("GFF struct contains itself");
            }

            try
            {
                ReadStructFields(pStruct,
                                 iIndex,
                                 pStructs,
                                 pFields,
                                 pLabels,
                                 pFieldIndices,
                                 cListReader,
                                 lStartPosition,
                                 cFieldDataReader);
            }
            finally
            {
                m_cReadingStructs.Remove(iIndex);
            }
        }

        /// <summary>
        /// Fills pStruct from struct entry iIndex. With two or more fields, DataOrDataOffset is a
        /// byte offset into the field-indices array and is divided by 4, so an offset of 8 with 3
        /// fields reads entries 2, 3 and 4. A struct with zero fields takes the loop branch and
        /// stays empty. When a label repeats within one struct, only the first field read under it
        /// is kept.
        /// </summary>
        private void ReadStructFields(GFFStruct pStruct,
                                      int iIndex,
                                      GFFIOStruct[] pStructs,
                                      GFFIOField[] pFields,
                                      GFFIOLabel[] pLabels,
                                      uint[] pFieldIndices,
                                      BinaryReader cListReader,
                                      long lStartPosition,
                                      BinaryReader cFieldDataReader)
        {
            // remember the type of the structure
            pStruct.StructType = pStructs[iIndex].Type;

            // if this struct has one field, retrieve it
            if (pStructs[iIndex].FieldCount == 1)
            {
                // With exactly one field, DataOrDataOffset is the field index itself, and the
                // field-indices array holds no entry for this struct.
                GFFField cField = ReadField((int)pStructs[iIndex].DataOrDataOffset,
                                                pStructs,
                                                pFields,
                                                pLabels,
                                                pFieldIndices,
                                                cListReader,
                                                lStartPosition,
                                                cFieldDataReader);

                // Add this field to the structure
                pStruct.Fields.Add(cField);
            }
            else
            {
                // read each field of the structure
                for (long i = 0; i < pStructs[iIndex].FieldCount; i++)
                {
                    // determine the field to read from the file
                    uint iFieldIndex = pFieldIndices[pStructs[iIndex].DataOrDataOffset / 4 + i];

                    // read the field's info from the file
                    GFFField cField = ReadField((int)iFieldIndex,
                                                pStructs,
                                                pFields,
                                                pLabels,
                                                pFieldIndices,
                                                cListReader,
                                                lStartPosition,
                                                cFieldDataReader);

                    // sometimes the GFF file has duplicate field labels (as in the case
                    // of K1's end.utc)
                    if (!pStruct.Fields.ContainsKey(cField.StringLabel))
                    {
                        // add this field to the structure
                        pStruct.Fields.Add(cField);
                    }
                }
            }
        }

		/// <summary>
		/// Writes the current GFF structure to the specified filename
		/// </summary>
		/// <param name="sFilename">The filename to write the GFF structure to</param>
		public void Save(string sFilename)
		{
			// As in Open, the recorded filename changes before any writing starts.
			m_sFilename = sFilename;

            // FileMode.Create truncates any existing file, so no old bytes remain past the new
            // end.
            using (FileStream cStream = CommonUtils.CreateWriteStreamOverwriteReadOnly(sFilename, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                Save(cStream);
                cStream.Close();
            }
		}

        /// <summary>
        /// Writes the current GFF structure to the specified buffer
        /// </summary>
        /// <param name="pcBuffer">The buffer to put the GFF structure into</param>
        public void Save(byte[] pcBuffer)
        {
            // A MemoryStream built over an existing array cannot grow, so pcBuffer must be at
            // least as large as the whole output or the write fails.
            using (MemoryStream cStream = new MemoryStream(pcBuffer))
            {
                Save(cStream);
                cStream.Close();
            }
        }

		/// <summary>
		/// Writes the current GFF structure into the specified stream
		/// </summary>
		/// <param name="cStream">The stream to write the GFF structure to</param>
		public void Save(System.IO.Stream cStream)
		{
			// Disposing the BinaryWriter also closes cStream, so the stream cannot be used after
			// Save returns.
			using (BinaryWriter cWriter = new BinaryWriter(cStream))
			{
				//Phase 0
				GFFSaveFileMetrics cFileMetrics = new GFFSaveFileMetrics();
				// Maps each distinct label to its index. Phase 0 uses it only to count labels, and
				// it is then cleared so that phase 2 can assign indices afresh while filling the
				// label array.
				Dictionary<string, int> cUsedLabels = new Dictionary<string,int>();

				SavePhase0RecursiveLabelCount(m_cTopLevelStruct, ref cFileMetrics, ref cUsedLabels);

				cUsedLabels.Clear();

				// Phase 1 totals the structs, the fields and the byte sizes of the field-data,
				// field-indices and list-indices sections. The phase 2 buffers are built from
				// these metrics, so phase 2 must produce exactly what phases 0 and 1 counted.
				SavePhase1RecursiveDescent(m_cTopLevelStruct, ref cFileMetrics);
				
				//Phase 2
				GFFSaveFileData cFileData = new GFFSaveFileData(cFileMetrics);

				SavePhase2RecursiveDescent(m_cTopLevelStruct, ref cFileData, ref cUsedLabels);

				//Setup header before writing out
				m_cHeader.StructArrayCount = (uint)cFileMetrics.StructCount;
				// The header takes the first 56 bytes, and the sections follow back to back:
				// structs at 12 bytes each, fields at 12, labels at 16, then the three byte-sized
				// blocks. For example, 2 structs, 3 fields and 3 labels put the fields at 80, the
				// labels at 116 and the field data at 164.
				m_cHeader.StructArrayOffset = 56u;
				m_cHeader.FieldArrayCount = (uint)cFileMetrics.FieldCount;
				m_cHeader.FieldArrayOffset = (uint)(m_cHeader.StructArrayOffset + 12 * cFileMetrics.StructCount);
				m_cHeader.LabelArrayCount = (uint)cFileMetrics.LabelCount;
				m_cHeader.LabelArrayOffset = (uint)(m_cHeader.FieldArrayOffset + 12 * cFileMetrics.FieldCount);
				m_cHeader.FieldDataArrayCount = (uint)cFileMetrics.FieldDataSize;
				m_cHeader.FieldDataArrayOffset = (uint)(m_cHeader.LabelArrayOffset + 16 * cFileMetrics.LabelCount);
				m_cHeader.FieldIndicesArrayCount = (uint)cFileMetrics.FieldIndicesSize;
				// The field-data, field-indices and list-indices counts are byte sizes, so each
				// next offset is simply the previous offset plus its count.
				m_cHeader.FieldIndicesArrayOffset = m_cHeader.FieldDataArrayOffset + (uint)m_cHeader.FieldDataArrayCount;
				m_cHeader.ListIndicesArrayCount = (uint)cFileMetrics.ListIndicesSize;
				m_cHeader.ListIndicesArrayOffset = m_cHeader.FieldIndicesArrayOffset + m_cHeader.FieldIndicesArrayCount;

				//Begin writing output file
				m_cHeader.Save(cWriter);

				// The sections are written in the same order the offsets above assume, so a change
				// in either place must be matched in the other.
				for (int i = 0; i < cFileMetrics.StructCount; i++)
				{
					cFileData.StructList[i].Save(cWriter);
				}
				for (int i = 0; i < cFileMetrics.FieldCount; i++)
				{
					cFileData.FieldList[i].Save(cWriter);
				}
				for (int i = 0; i < cFileMetrics.LabelCount; i++)
				{
					cFileData.LabelList[i].Save(cWriter);
				}
				
				cWriter.Write(cFileData.FieldData);
				// FieldIndicesSize counts bytes, and each index is written as a 4-byte uint.
				for (int i = 0; i < cFileMetrics.FieldIndicesSize / 4; i++)
				{
					cWriter.Write(cFileData.FieldIndicesData[i]);
				}

				cWriter.Write(cFileData.ListIndicesData);
				//Done!
			}
		}

        /// <summary>
        /// Adds this struct and its fields to the metrics, then recurses into child structs and
        /// list elements. Only a struct with more than one field needs field-indices space, 4 bytes
        /// per field, which matches the single-field shortcut used by phase 2 and by reading. Each
        /// list takes 4 bytes for its count plus 4 per element, so a 3-element list needs 16 bytes.
        /// </summary>
        private void SavePhase1RecursiveDescent(GFFStruct pStruct, ref GFFSaveFileMetrics cMetrics)
        {
            if (pStruct.Fields.Count > 1)
            {
                cMetrics.FieldIndicesSize += 4 * pStruct.Fields.Count;
            }
            cMetrics.StructCount++;
            cMetrics.FieldCount += pStruct.Fields.Count;
            foreach (GFFField oOuterFlddddd in pStruct.Fields.Values)
            {

                GFFStruct cSubStruct = (oOuterFlddddd.Value as GFFStruct);
                GFFList cSubList = (oOuterFlddddd.Value as GFFList);
                if (cSubStruct != null)
                {
                    SavePhase1RecursiveDescent(cSubStruct, ref cMetrics);
                }
                if (cSubList != null)
                {
                    cMetrics.ListIndicesSize += 4 + (4 * cSubList.StructList.Count);
                    for (int i = 0; i < cSubList.StructList.Count; i++)
                    {
                        SavePhase1RecursiveDescent(cSubList[i], ref cMetrics);
                    }
                }

                // Only complex types take field-data space: 8 bytes for each 64-bit number or
                // double, 4 plus ByteLength for an ExoString, 1 plus the characters for a ResRef,
                // 4 plus the bytes for void data, and SaveSize for a localized string. Simple and
                // composite fields add nothing here.
                switch (oOuterFlddddd.Type)
                {
                    case (GFFFieldType.Dword64):
                        cMetrics.FieldDataSize += 8;
                        break;
                    case (GFFFieldType.Int64):
                        cMetrics.FieldDataSize += 8;
                        break;
                    case (GFFFieldType.Double):
                        cMetrics.FieldDataSize += 8;
                        break;
                    case (GFFFieldType.CExoString):
                        cMetrics.FieldDataSize += 4 + ((TORMERENExoString)oOuterFlddddd.Value).ByteLength;
                        break;
                    case (GFFFieldType.CResRef):
                        cMetrics.FieldDataSize += 1 + ((OEIResRef)oOuterFlddddd.Value).Value.Length;
                        break;
                    case (GFFFieldType.CExoLocString):
                        cMetrics.FieldDataSize += ((OEIExoLocString)oOuterFlddddd.Value).SaveSize;
                        break;
                    case (GFFFieldType.VoidData):
                        cMetrics.FieldDataSize += 4 + ((byte[])oOuterFlddddd.Value).Length;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Visits the fields depth-first and counts each label the first time it is seen anywhere
        /// in the tree. LabelCount therefore ends as the number of distinct labels, and this count
        /// sizes the label array that phase 2 fills.
        /// </summary>
        private void SavePhase0RecursiveLabelCount(GFFStruct pStruct, ref GFFSaveFileMetrics cMetrics, ref Dictionary<string, int> cUsedLabels)
        {
            foreach (GFFField oOuterFlddddd in pStruct.Fields.Values)
            {
                if (!cUsedLabels.ContainsKey(oOuterFlddddd.StringLabel))
                {
                    cUsedLabels.Add(oOuterFlddddd.StringLabel, cMetrics.LabelCount);
                    cMetrics.LabelCount++;
                }

                GFFStruct cSubStruct = (oOuterFlddddd.Value as GFFStruct);
                GFFList cSubList = (oOuterFlddddd.Value as GFFList);
                if (cSubStruct != null)
                {
                    SavePhase0RecursiveLabelCount(cSubStruct, ref cMetrics, ref cUsedLabels);
                }
                if (cSubList != null)
                {
                    for (int i = 0; i < cSubList.StructList.Count; i++)
                    {
                        SavePhase0RecursiveLabelCount(cSubList[i], ref cMetrics, ref cUsedLabels);
                    }
                }
            }
        }


        /// <summary>
        /// Fills the phase 2 buffers for one struct and its subtree. Struct indices are handed out
        /// in pre-order and field indices in visiting order. Each complex value is appended to the
        /// field-data buffer at FieldDataPointer, and that offset becomes the field's
        /// DataOrDataOffset.
        /// </summary>
        private void SavePhase2RecursiveDescent(GFFStruct cStruct, ref GFFSaveFileData cData, ref Dictionary<string, int> cUsedLabels)
        {
            // remember the type of the structure
            cData.StructList[cData.StructIndex].Type = (uint)cStruct.StructType;
            cData.StructList[cData.StructIndex].FieldCount = (uint)cStruct.Fields.Count;

            // remember where the indices are going to start
            int iCachedFieldIndicesIterator = cData.FieldIndicesPointer;

            // remember where this struct writes its field data
            if (cStruct.Fields.Count == 1)
            {
                // only one field, so the struct's offset is the index to the field
                cData.StructList[cData.StructIndex].DataOrDataOffset = (uint)cData.FieldIndex;
            }
            else
            {
                // multiple field, so the struct's offset is the cumulative "index"
                // to the indices array (hence, 4 bytes each)
                cData.StructList[cData.StructIndex].DataOrDataOffset = (uint)cData.FieldIndicesPointer * 4;
                // Advancing the pointer reserves one slot per field: 3 fields move it from 5 to 8,
                // and the struct's offset above becomes 20. A struct with zero fields takes this
                // branch and reserves nothing.
                cData.FieldIndicesPointer += cStruct.Fields.Count;
            }

            // normally, structs are saved using a unique index to look up their info,
            // but the top-level struct always gets index 0
            cData.StructIndex++;

            // go through all fields
            GFFStruct cSubStruct;
            GFFList cSubList;
            foreach (GFFField oOuterFlddddd in cStruct.Fields.Values)
            {
                // register the label, if it does not exist
                int iLabelIndex;
                // A label seen for the first time gets the next free index and is written into the
                // label array. Later fields with the same label reuse that index.
                if (!cUsedLabels.TryGetValue(oOuterFlddddd.StringLabel, out iLabelIndex))
                {
                    iLabelIndex = cData.LabelIndex++;
                    cUsedLabels.Add(oOuterFlddddd.StringLabel, iLabelIndex);
                    cData.LabelList[iLabelIndex].Label = oOuterFlddddd.StringLabel;
                }

                // save the field's label index and type
                cData.FieldList[cData.FieldIndex].LabelIndex = (uint)iLabelIndex;
                cData.FieldList[cData.FieldIndex].Type = oOuterFlddddd.Type;

                // if the struct has multiple fields, write the index to this field
                if (cStruct.Fields.Count > 1)
                {
                    cData.FieldIndicesData[iCachedFieldIndicesIterator++] = (uint)cData.FieldIndex;
                }

                switch (oOuterFlddddd.Type)
                {
                    // simple data types
                    case (GFFFieldType.Byte):
                        // Each cast unboxes Value, so the boxed value must be exactly the field's
                        // CLR type or an InvalidCastException is raised.
                        cData.FieldList[cData.FieldIndex].DataOrDataOffset = (byte)oOuterFlddddd.Value;
                        break;
                    case (GFFFieldType.Char):
                        // Signed values are sign-extended into the slot, so a Char of -1 is stored
                        // as 0xFFFFFFFF and a Short of -2 as 0xFFFFFFFE. The reader narrows these
                        // back.
                        cData.FieldList[cData.FieldIndex].DataOrDataOffset = (uint)(sbyte)oOuterFlddddd.Value;
                        break;
                    case (GFFFieldType.Word):
                        cData.FieldList[cData.FieldIndex].DataOrDataOffset = (ushort)oOuterFlddddd.Value;
                        break;
                    case (GFFFieldType.Short):
                        cData.FieldList[cData.FieldIndex].DataOrDataOffset = (uint)(Int16)oOuterFlddddd.Value;
                        break;
                    case (GFFFieldType.Dword):
                        cData.FieldList[cData.FieldIndex].DataOrDataOffset = (uint)oOuterFlddddd.Value;
                        break;
                    case (GFFFieldType.Int):
                        cData.FieldList[cData.FieldIndex].DataOrDataOffset = (uint)(int)oOuterFlddddd.Value;
                        break;
                    case (GFFFieldType.Float):
                        unsafe
                        {
                            // The value is rounded to 5 decimal places and its raw IEEE bits are
                            // stored, so 1.5f is stored as 0x3FC00000.
                            float fData = (float)Math.Round((float)oOuterFlddddd.Value, 5);
                            cData.FieldList[cData.FieldIndex].DataOrDataOffset = *((uint*)(&fData));
                        }
                        break;
                    // complex data types
                    case (GFFFieldType.Dword64):
                        // Each complex case opens a writer over the rest of the field-data buffer
                        // starting at FieldDataPointer. The value therefore lands right after the
                        // previous one, and the pointer then advances by the bytes written.
                        cData.FieldList[cData.FieldIndex].DataOrDataOffset = (uint)cData.FieldDataPointer;
                        using (BinaryWriter cWriter1 = new BinaryWriter(
                                                    new MemoryStream(cData.FieldData,
                                                    cData.FieldDataPointer,
                                                    cData.FieldData.Length - (int)cData.FieldDataPointer)))
                        {
                            cWriter1.Write((ulong)oOuterFlddddd.Value);
                            cData.FieldDataPointer += 8;
                        }
                        break;
                    case (GFFFieldType.Int64):
                        cData.FieldList[cData.FieldIndex].DataOrDataOffset = (uint)cData.FieldDataPointer;
                        using (BinaryWriter cWriter2 = new BinaryWriter(
                                                    new MemoryStream(cData.FieldData,
                                                    cData.FieldDataPointer,
                                                    cData.FieldData.Length - (int)cData.FieldDataPointer)))
                        {
                            cWriter2.Write((long)oOuterFlddddd.Value);
                            cData.FieldDataPointer += 8;
                        }
                        break;
                    case (GFFFieldType.Double):
                        cData.FieldList[cData.FieldIndex].DataOrDataOffset = (uint)cData.FieldDataPointer;
                        using (BinaryWriter cWriter3 = new BinaryWriter(
                                                    new MemoryStream(cData.FieldData,
                                                    cData.FieldDataPointer,
                                                    cData.FieldData.Length - (int)cData.FieldDataPointer)))
                        {
                            cWriter3.Write((double)oOuterFlddddd.Value);
                            cData.FieldDataPointer += 8;
                        }
                        break;
                    case (GFFFieldType.CExoString):
                        cData.FieldList[cData.FieldIndex].DataOrDataOffset = (uint)cData.FieldDataPointer;
                        using (BinaryWriter cWriter4 = new BinaryWriter(
                                                    new MemoryStream(cData.FieldData,
                                                    cData.FieldDataPointer,
                                                    cData.FieldData.Length - (int)cData.FieldDataPointer)))
                        {
                            ((TORMERENExoString)oOuterFlddddd.Value).Save(cWriter4);
                            // The writer's position is counted from the start of its slice, so it
                            // equals the number of bytes this value took.
                            cData.FieldDataPointer += (int)cWriter4.BaseStream.Position;
                        }
                        break;
                    case (GFFFieldType.CResRef):
                        cData.FieldList[cData.FieldIndex].DataOrDataOffset = (uint)cData.FieldDataPointer;
                        using (BinaryWriter cWriter5 = new BinaryWriter(
                                                    new MemoryStream(cData.FieldData,
                                                    cData.FieldDataPointer,
                                                    cData.FieldData.Length - (int)cData.FieldDataPointer)))
                        {
                            ((OEIResRef)oOuterFlddddd.Value).Save(cWriter5, true, false);
                            cData.FieldDataPointer += (int)cWriter5.BaseStream.Position;
                        }
                        break;
                    case (GFFFieldType.CExoLocString):
                        cData.FieldList[cData.FieldIndex].DataOrDataOffset = (uint)cData.FieldDataPointer;
                        using (BinaryWriter cWriter6 = new BinaryWriter(
                                                    new MemoryStream(cData.FieldData,
                                                    cData.FieldDataPointer,
                                                    cData.FieldData.Length - (int)cData.FieldDataPointer)))
                        {
                            ((OEIExoLocString)oOuterFlddddd.Value).Save(cWriter6);
                            cData.FieldDataPointer += (int)cWriter6.BaseStream.Position;
                        }
                        break;
                    case (GFFFieldType.VoidData):
                        cData.FieldList[cData.FieldIndex].DataOrDataOffset = (uint)cData.FieldDataPointer;
                        using (BinaryWriter cWriter7 = new BinaryWriter(
                                                    new MemoryStream(cData.FieldData,
                                                    cData.FieldDataPointer,
                                                    cData.FieldData.Length - (int)cData.FieldDataPointer)))
                        {
                            // A 4-byte length precedes the bytes, which is the layout ReadField
                            // checks and reads back.
                            cWriter7.Write((uint)((byte[])oOuterFlddddd.Value).Length);
                            cWriter7.Write((byte[])oOuterFlddddd.Value);
                            cData.FieldDataPointer += (int)cWriter7.BaseStream.Position;
                        }
                        break;
                    // composite types
                    case (GFFFieldType.GFFStruct):
                        cSubStruct = (oOuterFlddddd.Value as GFFStruct);
                        // StructIndex is the next free struct index, and the recursive call below
                        // takes it as its own, so the field points at its child. FieldIndex is
                        // advanced first so that the child's fields get later slots than this one.
                        cData.FieldList[cData.FieldIndex].DataOrDataOffset = (uint)cData.StructIndex;
                        cData.FieldIndex++;
                        SavePhase2RecursiveDescent(cSubStruct, ref cData, ref cUsedLabels);
                        break;
                    case (GFFFieldType.GFFList):
                        cSubList = (oOuterFlddddd.Value as GFFList);
                        // The pointer moves past the count and all element slots before any
                        // element is written. Lists nested inside the elements therefore take
                        // space after this block, not inside it.
                        cData.FieldList[cData.FieldIndex].DataOrDataOffset = (uint)cData.ListIndicesPointer;
                        using (BinaryWriter cWriter8 = new BinaryWriter(
                                                    new MemoryStream(cData.ListIndicesData,
                                                    cData.ListIndicesPointer,
                                                    cData.ListIndicesData.Length - cData.ListIndicesPointer)))
                        {
                            cWriter8.Write((uint)cSubList.StructList.Count);
                            cData.ListIndicesPointer += 4 + (4 * cSubList.StructList.Count);
                            cData.FieldIndex++;
                            for (int i = 0; i < cSubList.StructList.Count; i++)
                            {
                                // Each element's index is written just before its recursive call
                                // claims it. If the first element takes struct 4 and holds two
                                // nested structs, 5 and 6, the second element gets 7.
                                cWriter8.Write((uint)cData.StructIndex);
                                SavePhase2RecursiveDescent(cSubList[i], ref cData, ref cUsedLabels);
                            }
                        }
                        break;
                }

                // simple and complex fields move on to the next field slot here
                if (!oOuterFlddddd.IsComposite)
                {
                    // Composite fields already advanced FieldIndex before recursing, so each field
                    // still uses exactly one slot.
                    cData.FieldIndex++;
                }
            }
        }

    }
}
