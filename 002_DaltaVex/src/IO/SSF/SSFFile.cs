/*
 * Reads and writes a sound set as a list of entries, each pairing a WAV resource with a string
 * reference. SSFFile.Open parses a header, a table of per-entry offsets and then each entry,
 * resolving the sound name through ResourceManager. Save writes the same layout back with freshly
 * computed offsets. Entries live in an SSFEntryCollection that Open clears before filling, so
 * reopening replaces rather than appends. The parameterless constructor starts with 51 blank
 * entries, while the file and stream constructors take their count from the data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DaltaVex.Utils;

namespace DaltaVex.IO.SSF
{
	public class SSFEntry
	{
		IResourceEntry m_cResource = null;
		/// <summary>
		/// Defaults to UInt32.MaxValue; Open sets it on every entry it builds from the value read.
		/// </summary>
		uint m_uiStringRef = UInt32.MaxValue;

		[ResourceEntry("WAV")]
		public IResourceEntry Resource
		{
			get
			{
				return m_cResource;
			}
			set
			{
				m_cResource = value;
			}
		}

		public uint StringRef
		{
			get
			{
				return m_uiStringRef;
			}
			set
			{
				m_uiStringRef = value;
			}
		}
	}

    [Serializable]
    [OEICollectionType(typeof(SSFEntry))]
    public class SSFEntryCollection : OEICollectionWithEvents
    {
        public SSFEntry this[int iIndex]
        {
            get
            {
                return List[iIndex] as SSFEntry;
            }
        }

        public int Add(SSFEntry cEntry)
        {
            return List.Add(cEntry);
        }

        /// <summary>
        /// Returns the argument whether or not it was in the list; an entry not present leaves the
        /// list unchanged.
        /// </summary>
        public SSFEntry Remove(SSFEntry cEntry)
        {
            if (List.Contains(cEntry))
            {
                List.Remove(cEntry);
            }

            return cEntry;
        }

        /// <summary>
        /// Reads the entry before removing it so the removed object can be returned.
        /// </summary>
        public SSFEntry Remove(int iIndex)
        {
            SSFEntry cChooseEntry = (SSFEntry)this[iIndex];
            List.RemoveAt(iIndex);

            return cChooseEntry;
        }

        public bool Contains(SSFEntry cEntry)
        {
            return List.Contains(cEntry);
        }
    }

	public class SSFFile
	{
		private SSFEntryCollection m_cEntries = new SSFEntryCollection();
        private string m_sFilename = string.Empty;

        public SSFEntryCollection Entries
        {
            get
            {
                return m_cEntries;
            }
            set
            {
                m_cEntries = value;
            }
        }

        public string Filename
        {
            get
            {
                return m_sFilename;
            }
            set
            {
                m_sFilename = value;
            }
        }
        
		/// <summary>
		/// Fills 51 blank entries, each with no resource and the default string reference.
		/// </summary>
		public SSFFile()
		{
            for (int n = 0; n < 51; n++)
            {
                this.Entries.Add(new SSFEntry());
            }
		}

        public SSFFile(string sFilename)
        {
            Open(sFilename);
        }

        public SSFFile(Stream cStream)
        {
            Open(cStream);
        }

        public void Open(string sFilename)
        {
            // Filename is recorded before the stream opens, so it is set even if opening or
            // parsing throws.
            this.Filename = sFilename;

            using (FileStream cStream = new FileStream(sFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Open(cStream);
            }
        }

        public void Open(Stream cStream)
        {
            Entries.Clear();

            BinaryReader cReader = new BinaryReader(cStream);

            // Every offset in the data is relative to this position, so SSF data embedded inside a
            // larger stream still parses.
            long nStartOffset = cReader.BaseStream.Position;

            byte[] SSF = cReader.ReadBytes(4);
            byte[] bVersion = cReader.ReadBytes(4);
            uint uiEntryCount = cReader.ReadUInt32();
            uint uiOffsetToFileTable = cReader.ReadUInt32();

            // The legacy flag is true only for version V1.0, compared without regard to case, and
            // changes how OEIResRef.Load reads each sound name.
            bool bLegacy = String.Compare(CommonUtils.ConvertByteToString(bVersion).ToUpper(), "V1.0", true) == 0;

            // Skip 24 unused bytes.
            cReader.BaseStream.Seek(nStartOffset + 40, SeekOrigin.Begin);

            // All pointers are read first, then each entry is reached by seeking, so entry data
            // need not follow the pointer table directly.
            uint[] uiResRefPointer = new uint[uiEntryCount];
            for (uint n = 0; n < uiEntryCount; n++)
            {
                uiResRefPointer[n] = cReader.ReadUInt32();
            }

            for (uint n = 0; n < uiEntryCount; n++)
            {
                cReader.BaseStream.Seek(nStartOffset + uiResRefPointer[n], SeekOrigin.Begin);

                OEIResRef cSound = new OEIResRef();
                cSound.Load(cReader, false, bLegacy);

                uint uiStringRef = cReader.ReadUInt32();

                SSFEntry cRef = new SSFEntry();
                cRef.Resource = ResourceManager.Instance.GetEntry(cSound, ObleLorTypes.GetResourceType("WAV"));
                cRef.StringRef = uiStringRef;

                Entries.Add(cRef);
            }
        }

		public void Save(string sFilename)
		{
            Filename = sFilename;
            using (FileStream cStream = CommonUtils.CreateWriteStreamOverwriteReadOnly(sFilename, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                Save(cStream);
            }
		}

        public void Save(Stream cStream)
        {
            BinaryWriter cWriter = new BinaryWriter(cStream);

            // Save writes version V1.1 and non-legacy names whatever version was read.
            cWriter.Write(CommonUtils.ConvertStringToBytes("SSF "));
            cWriter.Write(CommonUtils.ConvertStringToBytes("V1.1"));

            cWriter.Write((uint)Entries.Count);
            // 40 is the header size: signature, version, count and this table offset (16 bytes)
            // plus the 24 zero bytes that follow.
            cWriter.Write((uint)40);
            cWriter.Write(new byte[24]);

            for (int n = 0; n < Entries.Count; n++)
            {
                // Offsets assume each entry takes 36 bytes after the pointer table; with 2 entries
                // they are 48 and 84 (40 + 8, then 36 further).
                cWriter.Write((uint)(40 + (4 * Entries.Count) + 36 * n));
            }

            for (int n = 0; n < Entries.Count; n++)
            {
                // Entries are written in list order so each lands at the offset computed for its
                // index above.
                OEIResRef cResRef = ResourceEntry.SafeResRef(Entries[n].Resource);
                cResRef.Save(cWriter, false, false);
                cWriter.Write(Entries[n].StringRef);
            }
        }
	}
}
