/*
 * Holds string tables in four slots, a base table and its female variant plus a custom table and
 * its female variant, exposed through the static Instance. A 32-bit string id selects the custom
 * pair when nCustomMask is set, and Gender picks between the male and female file of that pair.
 * TalkTableFile parses a table's header and fixed-size element records. In virtualized mode it
 * keeps its stream open and each TalkTableElement reads its text only on first access. Saving
 * rewrites header, records and packed text, recomputing every element's offset, and a virtualized
 * file then reopens the newly written file for later reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DaltaVex.Utils;
using static DaltaVex.Utils.BWLanguages;

namespace DaltaVex.IO.TalkTable
{
	public class TalkTable : IDisposable
	{
		/// <summary>
		/// Open reads from TalkTableDirectory, so it must be set before Open is called on this
		/// instance.
		/// </summary>
		public static TalkTable Instance = new TalkTable();
		
		public string TalkTableDirectory = string.Empty;
		/// <summary>
		/// Default custom directory, a tlk folder under the user's documents folder; OpenCustom
		/// tries it first.
		/// </summary>
		public string CustomTalkTableDirectory = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Neverwinter Nights 2\\tlk");
		public string sTalkTableFile = string.Empty;
		/// <summary>
		/// Slots: 0 base, 1 base female, 2 custom, 3 custom female. The female slot of each pair is
		/// read from disk only for gendered languages.
		/// </summary>
		private TalkTableFile[] m_cFiles = new TalkTableFile[4];
		/// <summary>
		/// An id with this bit set refers to the custom table; the remaining bits are the index
		/// there.
		/// </summary>
		public const uint nCustomMask = 0x1000000;
		private bool bCustomPathIsUsed = false;
		private bool bTlkPathIsUsed = false;

		private BWLanguage m_eLanguage;

		[System.ComponentModel.Browsable(false)]
		public int Count
		{
			get
			{
                return m_cFiles[0].Elements.Count;
			}
		}

		public int CountCustom
		{
			get
			{
                return m_cFiles[2].Elements.Count;
			}
		}

		public BWLanguage Language
		{
			get
			{
				return m_eLanguage;
			}
		}

		/// <summary>
		/// The custom bit chooses slots 2 and 3 after ConvertCustomID strips it, e.g. 0x1000005
		/// reaches index 5 of slot 2. Male uses the male slot when it is loaded; any other gender,
		/// or Male with that slot null, falls to the female slot. If both are null the getter
		/// returns a new unattached element and the setter does nothing.
		/// </summary>
		public TalkTableElement this [uint iStringID, Gender eGender]
		{
			get
			{
				// Reference to default talktable.
				if ( (iStringID & nCustomMask) != nCustomMask )
				{
					if ( eGender == Gender.Male && m_cFiles[0] != null )
					{
						return m_cFiles[0].Elements[(int)iStringID];
					}
					else if (m_cFiles[1] != null)
					{
						// A non-gendered language leaves slot 1 empty, so a female lookup goes out
						// of range and gets a blank element from the collection rather than an
						// exception.
						return m_cFiles[1].Elements[(int)iStringID];
					}
				}
				// Reference to custom talktable.
				else
				{
					iStringID = ConvertCustomID(iStringID);

					if ( eGender == Gender.Male && m_cFiles[2] != null )
					{
						return m_cFiles[2].Elements[(int)iStringID];
					}
					else if (m_cFiles[3] != null)
					{
						return m_cFiles[3].Elements[(int)iStringID];
					}
				}

				return new TalkTableElement();
			}
			set
			{
				// Reference to default talktable.
				if ( (iStringID & nCustomMask) != nCustomMask )
				{
					if ( eGender == Gender.Male  && m_cFiles[0] != null )
					{
						m_cFiles[0].Elements[(int)iStringID] = value;
						return;
					}
					else if (m_cFiles[1] != null)
					{
						m_cFiles[1].Elements[(int)iStringID] = value;
					}
				}
				// Reference to custom talktable.
				else
				{
					iStringID = ConvertCustomID(iStringID);

					if ( eGender == Gender.Male && m_cFiles[2] !=  null )
					{
						m_cFiles[2].Elements[(int)iStringID] = value;
						return;
					}
					else if (m_cFiles[3] != null)
					{
						m_cFiles[3].Elements[(int)iStringID] = value;
					}
				}
			}
		}

		/// <summary>
		/// Without a gender, lookups use the male slot first.
		/// </summary>
		public TalkTableElement this [uint iStringID]
		{
			get
			{
				return this[iStringID, Gender.Male];
			}
			set
			{
				this[iStringID, Gender.Male] = value;
			}
		}

		/// <summary>
		/// Only the base pair is released here; the custom pair is released through
		/// UnloadCustomTalkFile.
		/// </summary>
		public void Dispose()
		{
			if (m_cFiles[0] != null)
			{
				m_cFiles[0].Dispose();
				// Nulling the slot makes a second Dispose skip it.
				m_cFiles[0] = null;
			}

			if (m_cFiles[1] != null)
			{
				m_cFiles[1].Dispose();
				m_cFiles[1] = null;
			}
		}

		/// <summary>
		/// Both base slots get new files on each call, opened virtualized so texts stay on disk
		/// until read and the files keep their streams open until disposed. Slot 1 is created even
		/// when not read, leaving an empty table.
		/// </summary>
		public void Open(BWLanguage eLanguage)
		{
			m_eLanguage = eLanguage;
			m_cFiles[0] = new TalkTableFile();
			m_cFiles[1] = new TalkTableFile();
			m_cFiles[0].Open(Path.Combine(TalkTableDirectory, "dialog.tlk"), true);

			if ( BWLanguages.IsGendered(eLanguage) )
			{
				m_cFiles[1].Open(Path.Combine(TalkTableDirectory, "dialogf.tlk"), true);
			}
		}

		public void OpenCustom(BWLanguage eLanguage, string sTalkFile)
		{
			// Allocate files.
			m_cFiles[2] = new TalkTableFile();
			// For non-gendered languages slot 3 stays an empty, unopened table.
			m_cFiles[3] = new TalkTableFile();

			// Lookup order: the custom directory, then TalkTableDirectory, then its "tlk"
			// subfolder. bCustomPathIsUsed and bTlkPathIsUsed record which directory saves go
			// back to.
			string sPath = CustomTalkTableDirectory;
			bCustomPathIsUsed = true;
			bTlkPathIsUsed = false;

			if ( !File.Exists( System.IO.Path.Combine(sPath, sTalkFile) )  )
			{
				sPath = TalkTableDirectory;
				bCustomPathIsUsed = false;
			}

			try
			{
				// Reached with sPath at TalkTableDirectory only when the custom directory lacked
				// the file; then the tlk subfolder of TalkTableDirectory is tried.
				if ( !File.Exists( System.IO.Path.Combine(sPath, sTalkFile) )  )
				{
					if (File.Exists( System.IO.Path.Combine(sPath, "tlk", sTalkFile) ) )
					{
						sPath = System.IO.Path.Combine(TalkTableDirectory, "tlk");
						bTlkPathIsUsed = true;
					}
				}

				// If no candidate held the file, this opens under TalkTableDirectory and throws;
				// the catch shows the error and leaves slot 2 null.
				m_cFiles[2].Open(System.IO.Path.Combine(sPath, sTalkFile), true);
			}
			catch (Exception e)
			{
				MessageBox.Show(e.ToString());
				m_cFiles[2] = null;
			}

			try
			{
				if ( BWLanguages.IsGendered(eLanguage) )
				{
					// The female file is looked for in the same directory as the male one, named
					// by appending f to the base name, e.g. mytable.tlk gives mytablef.tlk.
					m_cFiles[3].Open(System.IO.Path.Combine(sPath, System.IO.Path.GetFileNameWithoutExtension(sTalkFile) + "f.tlk" ), true);
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.ToString());
				m_cFiles[3] = null;
			}

			// The name is kept even when opening failed; Save writes back under it.
			this.sTalkTableFile = sTalkFile;
		}

		public void UnloadCustomTalkFile()
		{
			if (m_cFiles[2] != null)
			{
				// Close releases the stream a virtualized file keeps open.
				m_cFiles[2].Close();
			}

			if (m_cFiles[3] != null)
			{
				m_cFiles[3].Close();
			}

			m_cFiles[2] = null;
			m_cFiles[3] = null;
		}

		/// <summary>
		/// Writes to the directory OpenCustom found the file in, under the given name, which may
		/// differ from the name that was opened.
		/// </summary>
		public void SaveCustom(string sFile)
		{
            string path = TalkTableDirectory;
            
			if (bCustomPathIsUsed)
            {
				path = CustomTalkTableDirectory;
			}
			else if (bTlkPathIsUsed)
			{
				path = System.IO.Path.Combine(TalkTableDirectory, "tlk");
			}

			m_cFiles[2].Save(System.IO.Path.Combine(path, sFile));

			if ( BWLanguages.IsGendered(m_eLanguage) )
			{
				m_cFiles[3].Save(System.IO.Path.Combine(path, System.IO.Path.GetFileNameWithoutExtension(sFile) + "f.tlk"));
			}
		}

		public void Save()
		{
            string path = TalkTableDirectory;
            if (bCustomPathIsUsed)
            {
                path = CustomTalkTableDirectory;
            }
            else if (bTlkPathIsUsed)
            {
                path = System.IO.Path.Combine(TalkTableDirectory, "tlk");
            }
            
            // The base table goes to TalkTableDirectory, while the custom pair goes to the
            // directory chosen when OpenCustom ran.
            m_cFiles[0].Save(System.IO.Path.Combine(TalkTableDirectory, "dialog.tlk"));
            m_cFiles[2].Save(System.IO.Path.Combine(path, sTalkTableFile));
            
            if (BWLanguages.IsGendered(m_eLanguage))
			{
				m_cFiles[1].Save(System.IO.Path.Combine(TalkTableDirectory, "dialogf.tlk"));
                m_cFiles[3].Save(System.IO.Path.Combine(path, System.IO.Path.GetFileNameWithoutExtension(sTalkTableFile) + "f.tlk"));
			}
        }

        /// <summary>
        /// Adds to both base tables for gendered languages so male and female indices stay aligned;
        /// the returned index is the id without the custom bit.
        /// </summary>
        public int AddString()
        {
            m_cFiles[0].Elements.Add(new TalkTableElement());
            if (BWLanguages.IsGendered(m_eLanguage))
            {
                m_cFiles[1].Elements.Add(new TalkTableElement());
            }

            return m_cFiles[0].Elements.Count - 1;
        }

        public uint AddString(bool bAddToCustomTlk)
        {
            if (bAddToCustomTlk)
            {
                m_cFiles[2].Elements.Add(new TalkTableElement());
                if (BWLanguages.IsGendered(m_eLanguage))
                {
                    m_cFiles[3].Elements.Add(new TalkTableElement());
                }

                // E.g. a custom table that now holds 3 elements returns 0x1000002.
                return (uint)(nCustomMask | (m_cFiles[2].Elements.Count - 1)); // Last id of CustomDefault .
            }
            else
            {
                m_cFiles[0].Elements.Add(new TalkTableElement());
                if (BWLanguages.IsGendered(m_eLanguage))
                {
                    m_cFiles[1].Elements.Add(new TalkTableElement());
                }

                return (uint)(m_cFiles[0].Elements.Count - 1); // Last id of Default .
            }
        }

        /// <summary>
        /// Removing shifts every later index down by one in both tables of the pair, so a stored id
        /// above the removed one no longer names the same string.
        /// </summary>
        public void RemoveString(int iString)
        {
            // 0x01000000 is the same bit as nCustomMask.
            if ((iString & 0x01000000) != 0x01000000)
            {
                m_cFiles[0].Elements.RemoveAt(iString);
                if (BWLanguages.IsGendered(m_eLanguage))
                {
                    m_cFiles[1].Elements.RemoveAt(iString);
                }
            }
            else
            {
                iString = (int) ConvertCustomID((uint) iString);

                m_cFiles[2].Elements.RemoveAt(iString);
                if (BWLanguages.IsGendered(m_eLanguage))
                {
                    m_cFiles[3].Elements.RemoveAt(iString);
                }
            }
        }

        /// <summary>
        /// Toggles the custom bit: a masked id becomes its plain index (0x1000005 to 5) and a plain
        /// index becomes a masked id (5 to 0x1000005). Within this class it is only called on ids
        /// that carry the bit.
        /// </summary>
        public uint ConvertCustomID(uint nID)
        {
            nID = ((nID & nCustomMask) == nCustomMask) ? nID & ~nCustomMask : nID | nCustomMask;
            return nID;
        }
    }

    /// <summary>
    /// One string table record: its text, sound name, variances and sound length, plus the offset
    /// and byte length needed to fetch the text lazily from the owning file's stream.
    /// </summary>
    public class TalkTableElement
    {
        private string m_sString = String.Empty;
        private TalkTableFile m_cParent = null;
        private UInt32 m_uiVolumeVariance = 0;
        private UInt32 m_uiPitchVariance = 0;
        /// <summary>
        /// Relative to the parent's OffsetToStrings, not to the start of the file.
        /// </summary>
        private UInt32 m_uiOffsetToString = 0;
        /// <summary>
        /// Byte length of the encoded text as stored in the file.
        /// </summary>
        private UInt32 m_uiStringLength = 0;
        private float m_fSoundLength = 0;
        private OEIResRef m_cSound = null;

        /// <summary>
        /// False until the text has been read, set, or found absent; while false, String calls
        /// LoadString.
        /// </summary>
        private bool m_bTextLoaded = false;
        private BinaryReader m_cReader = null;

        /// <summary>
        /// Compares text, volume and pitch variance, sound length and sound, ignoring offset, byte
        /// length, parent and reader. The text field is compared directly, so text not yet loaded
        /// counts as empty.
        /// </summary>
        public override bool Equals(object obj)
        {
            TalkTableElement cElement = obj as TalkTableElement;
                        
            if (cElement == null)
            {
                return false;
            }

            if (String.Compare(m_sString, cElement.m_sString) != 0)
            {
                return false;
            }

            if (m_uiVolumeVariance != cElement.m_uiVolumeVariance)
            {
                return false;
            }

            if (m_uiPitchVariance != cElement.m_uiPitchVariance)
            {
                return false;
            }

            if (m_fSoundLength != cElement.m_fSoundLength)
            {
                return false;
            }

            if (!object.Equals(m_cSound, cElement.m_cSound))
            {
                return false;
            }


            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public uint VolumeVariance
        {
            get
            {
                return m_uiVolumeVariance;
            }
            set
            {
                m_uiVolumeVariance = value;
            }
        }

        public uint PitchVariance
        {
            get
            {
                return m_uiPitchVariance;
            }
            set
            {
                m_uiPitchVariance = value;
            }
        }

        public uint OffsetToString
        {
            get
            {
                return m_uiOffsetToString;
            }
            set
            {
                m_uiOffsetToString = value;
            }
        }

        public string String
        {
            get
            {
                if (!m_bTextLoaded)
                {
                    LoadString();
                }

                return m_sString;
            }
            set
            {
                // Text set here counts as loaded, so a later load from the file does not replace it.
                m_sString = value;
                m_bTextLoaded = true;
            }
        }

        public float SoundLength
        {
            get
            {
                return m_fSoundLength;
            }
            set
            {
                m_fSoundLength = value;
            }
        }

        public OEIResRef Sound
        {
            get
            {
                return m_cSound;
            }
            set
            {
                m_cSound = value;
            }
        }

        internal BinaryReader Reader
        {
            get
            {
                return m_cReader;
            }
            set
            {
                m_cReader = value;
            }
        }

        public TalkTableFile Parent
        {
            get
            {
                return m_cParent;
            }
            set
            {
                m_cParent = value;
            }
        }

        public bool Loaded
        {
            get
            {
                return m_bTextLoaded;
            }
        }

		/// <summary>
		/// Bits that Save writes into the first field of each record.
		/// </summary>
		[Flags]
		private enum TalkElementFlags
		{
			None = 0,
			TextPresent = (1 << 0),
			SoundPresent = (1 << 1),
			SoundLengthPresent = (1 << 2),
		}

        /// <summary>
        /// Reads one record in order: flags, sound name, volume, pitch, text offset, text length,
        /// sound length. The reader is kept for LoadString, so it must stay usable while the text
        /// is unread.
        /// </summary>
        public void Load(BinaryReader cReader)
        {
            m_cReader = cReader;

            UInt32 uiFlags = cReader.ReadUInt32();
            m_cSound = new OEIResRef();
            m_cSound.Load(cReader, false, true);
            m_uiVolumeVariance = cReader.ReadUInt32();
            m_uiPitchVariance = cReader.ReadUInt32();
            m_uiOffsetToString = cReader.ReadUInt32();
            m_uiStringLength = cReader.ReadUInt32();
            
            // With TextPresent clear the element is marked loaded with empty text, so no later
            // seek is made for it.
            if ((uiFlags & 0x00000001) == 0)
            {
                m_bTextLoaded = true;
                m_sString = "";
            }

            m_fSoundLength = cReader.ReadSingle();
        }

        /// <summary>
        /// Flags come from current content rather than from what was read: text, a non-empty sound,
        /// a non-zero sound length. m_sString is read directly, so the text must already be loaded;
        /// TalkTableFile.Save reads String for every element first.
        /// </summary>
        public void Save(BinaryWriter cWriter)
        {
			TalkElementFlags uiFlags = TalkElementFlags.None;
			if (m_sString != "")
			{
				uiFlags |= TalkElementFlags.TextPresent;
			}

			if (Sound != null && !Sound.IsEmpty())
			{
				uiFlags |= TalkElementFlags.SoundPresent;
			}

			if (m_fSoundLength != 0)
			{
				uiFlags |= TalkElementFlags.SoundLengthPresent;
			}

            cWriter.Write((UInt32)uiFlags);

            // A null sound still writes an empty name so every record keeps the same size.
            if (m_cSound != null)
            {
                m_cSound.Save(cWriter, false, true);
            }
            else
            {
                OEIResRef resRef = new OEIResRef();
                resRef.Save(cWriter, false, true);
            }

            cWriter.Write(m_uiVolumeVariance);
            cWriter.Write(m_uiPitchVariance);
            cWriter.Write(m_uiOffsetToString);
            // The byte length of the encoded text, matching the bytes TalkTableFile.Save appends
            // and the offsets it computed.
            cWriter.Write((UInt32)CommonUtils.GetMBCSLength(m_sString));
            cWriter.Write(m_fSoundLength);
        }

        /// <summary>
        /// Seeks to the parent's OffsetToStrings plus this element's offset and decodes
        /// m_uiStringLength bytes; strings starting at 100 with offset 12 are read from byte 112.
        /// Needs Parent and Reader set; a zero length leaves the text as it is and only marks it
        /// loaded.
        /// </summary>
        internal void LoadString()
        {
            if (!m_bTextLoaded)
            {
                if (m_uiStringLength != 0)
                {
                    m_cReader.BaseStream.Seek(Parent.OffsetToStrings + m_uiOffsetToString, SeekOrigin.Begin);
                    m_sString = CommonUtils.ConvertMBCSToString(m_cReader.ReadBytes((int)m_uiStringLength));
				}

                m_bTextLoaded = true;
            }
        }

        /// <summary>
        /// Forgets the text so the next String read reloads it from the file; a virtualized save
        /// uses this to drop texts that were loaded only for writing.
        /// </summary>
        internal void UnloadString()
        {
            m_sString = "";
            m_bTextLoaded = false;
        }
    }

	public class TalkTableElementCollection : OEICollectionWithEvents
	{
		public TalkTableElement this[int iIndex]
		{
			get 
			{
				// Out-of-range reads return a new element that is not added to the list instead of
				// throwing.
				if (iIndex >= 0 && iIndex < List.Count)
				{
					return List[iIndex] as TalkTableElement;
				}
				else
				{
					return new TalkTableElement();
				}
			}
            set
            {
                List[iIndex] = value;
            }
		}

		public int Add(TalkTableElement cElement)
		{
			return List.Add(cElement);
		}

		/// <summary>
		/// Returns the argument whether or not it was found.
		/// </summary>
		public TalkTableElement Remove(TalkTableElement cElement)
		{
			if (List.Contains(cElement))
			{
				List.Remove(cElement); 
			}

			return cElement;
		}

		public TalkTableElement Remove(int iIndex)
		{
			TalkTableElement cElement = (TalkTableElement)this[iIndex];
			List.RemoveAt(iIndex);

			return cElement;
		}

		public bool Contains(TalkTableElement cElement)
		{
			return List.Contains(cElement);
		}
    }

    /// <summary>
    /// One table file. When virtualized it owns the stream it was opened from until Close, and its
    /// elements read their text through that stream on demand.
    /// </summary>
    public class TalkTableFile : IDisposable
    {
        /// <summary>
        /// Reading triggers the element's lazy text load.
        /// </summary>
        public string this[int iStringID]
        {
            get
            {
                return m_cElements[iStringID].String;
            }
        }

        private bool m_bVirtualized = false;
        private Stream m_cStream = null;
        private TalkTableElementCollection m_cElements = new TalkTableElementCollection();
        private BWLanguage m_eLanguage;
        private uint m_uiOffsetToStrings = 0;
        private string m_sVersion;

        public BWLanguage Language
        {
            get
            {
                return m_eLanguage;
            }
            set
            {
                m_eLanguage = value;
            }
        }

        public TalkTableElementCollection Elements
        {
            get
            {
                return m_cElements;
            }
        }

        internal uint OffsetToStrings
        {
            get
            {
                return m_uiOffsetToStrings;
            }
            set
            {
                m_uiOffsetToStrings = value;
            }
        }

        /// <summary>
        /// Every element added gets this file as Parent, which LoadString needs for the strings
        /// offset.
        /// </summary>
        public TalkTableFile()
        {
            m_cElements.Inserted += new OEICollectionWithEvents.ChangeHandler(HandleElementInserted);
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Without virtualization all text is read during Open, so the stream is closed right
        /// after; otherwise it stays open for lazy reads.
        /// </summary>
        public void Open(string sFilename, bool bVirtualized)
        {
            FileStream cStream = new FileStream(sFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
            this.Open(cStream, bVirtualized);

            if (!bVirtualized)
            {
                cStream.Close();
                cStream.Dispose();
            }
        }

        public void Open(Stream cStream, bool bVirtualized)
        {
            m_bVirtualized = bVirtualized;
            // A virtualized table reads its text from this stream later; Close releases it.
            m_cStream = bVirtualized ? cStream : null;

            BinaryReader cReader = new BinaryReader(cStream);

            // The four-byte signature is read and discarded without being checked.
            CommonUtils.ConvertByteToString(cReader.ReadBytes(4));
            m_sVersion = CommonUtils.ConvertByteToString(cReader.ReadBytes(4));

            m_eLanguage = (BWLanguage)(int)cReader.ReadUInt32();

            uint uiElementCount = cReader.ReadUInt32();
            m_uiOffsetToStrings = cReader.ReadUInt32();

            m_cElements.Clear();

            // Records are read back-to-back, so the element count decides how far the reader
            // advances.
            for (uint n = 0; n < uiElementCount; n++)
            {
                TalkTableElement cElement = new TalkTableElement();
                cElement.Load(cReader);
                m_cElements.Add(cElement);
            }

            // Eager mode loads every text now, while the stream is still open.
            if (!bVirtualized)
            {
                for (uint n = 0; n < uiElementCount; n++)
                {
                    m_cElements[(int)n].LoadString();
                }
            }
        }

        /// <summary>
        /// Non-virtualized files hold no stream, so there is nothing to release.
        /// </summary>
        public void Close()
        {
            if (m_bVirtualized)
            {
                if (m_cStream != null)
                {
                    m_cStream.Close();
                    m_cStream = null;
                }
            }
        }

        /// <summary>
        /// Loads every text and returns which ones were already loaded beforehand, so
        /// UnloadVirtualizedStrings can restore the lazy state for the rest.
        /// </summary>
        private bool[] LoadVirtualizedStrings()
        {
            bool [] bLoaded = new bool[m_cElements.Count];
            for (int n = 0; n < m_cElements.Count; n++)
            {
                bLoaded[n] = m_cElements[n].Loaded;
                m_cElements[n].LoadString();
            }

            return bLoaded;
        }

        private void UnloadVirtualizedStrings(bool[] bStrings)
        {
            for (int n = 0; n < m_cElements.Count; n++)
            {
                if (!bStrings[n])
                {
                    m_cElements[n].UnloadString();
                }
            }
        }

        /// <summary>
        /// Order matters: texts are loaded first because Close drops the stream they come from, and
        /// Close must come before creating the file because the read stream was opened with
        /// FileShare.Read, which blocks writing the same path.
        /// </summary>
        public void Save(string sFilename)
        {
            bool[] bStrings = null;
            if (m_bVirtualized)
            {
                bStrings = LoadVirtualizedStrings();
            }

            Close();

            using (FileStream cStream = CommonUtils.CreateWriteStreamOverwriteReadOnly(sFilename, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                this.Save(cStream);

                cStream.Close();
            }

            if (m_bVirtualized)
            {
                // Texts not loaded before the save are dropped again, and the reader is repointed
                // at the new file because every offset was rewritten.
                UnloadVirtualizedStrings(bStrings);

                m_cStream = new FileStream(sFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
                BinaryReader cReader = new BinaryReader(m_cStream);

                for (int n = 0; n < m_cElements.Count; n++)
                {
                    m_cElements[n].Reader = cReader;
                }
            }
        }

        private void Save(Stream cStream)
        {
            BinaryWriter cWriter = new BinaryWriter(cStream);

            cWriter.Write(CommonUtils.ConvertStringToBytes("TLK "));
            cWriter.Write(CommonUtils.ConvertStringToBytes("V3.0"));

            cWriter.Write((uint)m_eLanguage);
            cWriter.Write((uint)m_cElements.Count);
            // Strings start after a 20-byte header (signature, version, language, count, this
            // offset) and 40 bytes per record; with 3 elements that is 140.
            cWriter.Write((uint)(20 + (40 * m_cElements.Count)));

            // Update all the offsets.
            uint nOffsetToString = 0;
            for (int n = 0; n < m_cElements.Count; n++)
            {
                // Offsets accumulate encoded byte lengths, so texts of 2, 0 and 3 bytes get
                // offsets 0, 2 and 2. Reading String here also loads any text still on disk.
                m_cElements[n].OffsetToString = nOffsetToString;
                nOffsetToString += (uint)CommonUtils.GetMBCSLength(m_cElements[n].String);
            }

            for (int n = 0; n < m_cElements.Count; n++)
            {
                m_cElements[n].Save(cWriter);
            }

            for (int n = 0; n < m_cElements.Count; n++)
            {
                // Empty texts write nothing, matching their zero length and the unchanged offset
                // of the next text.
                if (m_cElements[n].String.Length > 0)
                {
                    byte [] bTestConversion = CommonUtils.ConvertStringToMBCS(m_cElements[n].String);
                    cWriter.Write(bTestConversion);
                }
            }

            cStream.Flush();
        }

        private void HandleElementInserted(OEICollectionWithEvents cList, int index, object value)
        {
            (value as TalkTableElement).Parent = this;
        }
    }
}
