/*
 * Reads, edits and writes a KEY index that maps resources to the BIF archives holding them. Open
 * parses the header, the BIF table with its name block and the key table, and builds two lookups:
 * resource ID to entry, and ResRef to a type-to-entry table. It then opens each listed BIF next to
 * the key file. Queries resolve a name or ID to an entry, take the BIF index from the ID's high
 * bits and ask that BIFFile for data. Entries call back into HandleResourceIDChanged when their ID
 * changes, which keeps the ID lookup keyed correctly after BIFs are removed or resynchronized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Collections;

using DaltaVex.Utils;

namespace DaltaVex.IO.BIF
{
	/// <summary>
	/// Carries the previous and new ResourceID of an entry so the ID lookup can be re-keyed.
	/// </summary>
	public class ResourceIDChangedEventArgs : EventArgs
	{
		public uint OldID;
		public uint NewID;
		public KEYFileTableEntry Entry;

		public ResourceIDChangedEventArgs(uint uiOldID, uint uiNewID, KEYFileTableEntry pEntry)
		{
			OldID = uiOldID;
			NewID = uiNewID;
			Entry = pEntry;
		}
	}

	public class KEYFile : IDisposable
	{
		public KEYHeader FileHeader { get { return m_cFileHeader; } }
		public ArrayList BifList { get { return m_cBifTable; } }
		public ArrayList ResourceList { get { return m_cFileTable; } }

		private KEYHeader m_cFileHeader = new KEYHeader();
		private ArrayList m_cBifTable = new ArrayList();
		private ArrayList m_cFileTable = new ArrayList();

		/// <summary>
		/// Maps ResourceID to its KEYFileTableEntry; kept in step with entry IDs through
		/// HandleResourceIDChanged.
		/// </summary>
		private Hashtable m_cFileIDHash = new Hashtable(773);
		/// <summary>
		/// Maps each ResRef to a nested Hashtable from resource type to entry, so one name can hold
		/// several types.
		/// </summary>
		private Hashtable m_cFileNameHash = new Hashtable(773);

		public KEYFile()
		{
		}

		public KEYFile(string sFilename)
		{
			Open(sFilename);
		}

		public void Open(string sFilename)
		{
			FileStream cStream = new FileStream(sFilename, FileMode.Open, FileAccess.Read, FileShare.Read);

			// BIF names are resolved against the key file's own folder, not the working directory.
			Open(cStream, Path.GetDirectoryName(Path.GetFullPath(sFilename)));

			cStream.Close();
		}

		public void Open(FileStream cStream, string sPath)
		{
			BinaryReader cReader = new BinaryReader(cStream);

			m_cFileHeader.Load(cReader);

			m_cBifTable.Clear();

			// Each BIF table record is 12 bytes (size, name offset, name length, drive bits), so
			// the name block starts right after BifCount records; e.g. two BIFs with the table at
			// 64 put names at 88.
			int iOffsetToBifNamesStart = (int)m_cFileHeader.OffsetToFileTable + (int)(m_cFileHeader.BifCount * 12);
			cStream.Seek(iOffsetToBifNamesStart, SeekOrigin.Begin);

			// Everything from the name block up to the key table is buffered, so name offsets from
			// the file become buffer positions by subtracting the block start.
			Byte[] cTempData = cReader.ReadBytes((int)(m_cFileHeader.OffsetToKeyTable - cStream.Position));
			MemoryStream cTempMemStream = new MemoryStream(cTempData, 0, cTempData.Length);
			BinaryReader cTempReader = new BinaryReader(cTempMemStream);

			cStream.Seek(m_cFileHeader.OffsetToFileTable, SeekOrigin.Begin);
			for (int i = 0; i < m_cFileHeader.BifCount; i++)
			{
				KEYBifTableEntry cBifEntry = new KEYBifTableEntry();
				cBifEntry.BifSize = cReader.ReadUInt32();
				uint uiNameOffset = cReader.ReadUInt32();
				cTempMemStream.Seek((int)uiNameOffset - iOffsetToBifNamesStart, SeekOrigin.Begin);
				// The length read here is the next field of the record and counts the trailing
				// null, which TrimEnd strips.
				cBifEntry.Name = CommonUtils.ConvertByteToString(cTempReader.ReadBytes(cReader.ReadUInt16())).TrimEnd(new char[]{ '\0' });
				cBifEntry.DriveBits = cReader.ReadUInt16();

				cBifEntry.BifFile = new BIFFile();

				m_cBifTable.Add(cBifEntry);
			}

			m_cFileTable.Clear();
			m_cFileIDHash.Clear();
			m_cFileNameHash.Clear();
			cStream.Seek(m_cFileHeader.OffsetToKeyTable, SeekOrigin.Begin);
			for (int i = 0; i < m_cFileHeader.ArchiveFileCount; i++)
			{
				KEYFileTableEntry cFileTableEntry = new KEYFileTableEntry();

				cFileTableEntry.ResRef.Load(cReader, false, true);
				cFileTableEntry.ResourceType = cReader.ReadUInt16();
				cFileTableEntry.ResourceID = cReader.ReadUInt32();
				// The callback is attached only after ResourceID is set, so loading does not fire
				// it and the Add below is the only insert into the ID lookup; a repeated ID makes
				// Hashtable.Add throw.
				cFileTableEntry.ResourceIDChanged = HandleResourceIDChanged;

				m_cFileTable.Add(cFileTableEntry);

				m_cFileIDHash.Add(cFileTableEntry.ResourceID, cFileTableEntry);

				if (!m_cFileNameHash.Contains(cFileTableEntry.ResRef))
				{
					m_cFileNameHash.Add(cFileTableEntry.ResRef, new Hashtable(17));
				}

				// If the key table lists the same ResRef and type twice, the later entry replaces
				// the earlier one in the name lookup, while both stay in the list.
				if (!((Hashtable)m_cFileNameHash[cFileTableEntry.ResRef]).ContainsKey(cFileTableEntry.ResourceType))
				{
					((Hashtable)m_cFileNameHash[cFileTableEntry.ResRef]).Add(cFileTableEntry.ResourceType, cFileTableEntry);
				}
				else
				{
					((Hashtable)m_cFileNameHash[cFileTableEntry.ResRef])[cFileTableEntry.ResourceType] = cFileTableEntry;
				}
			}

			// BIFs are opened only after every key entry is loaded, and each BIF is handed this
			// key.
			foreach (KEYBifTableEntry cBifInfo in m_cBifTable)
			{
				String sBifFilename = ResolveBifPath(sPath, cBifInfo.Name);

				cBifInfo.BifFile.Open(sBifFilename, this);
			}
		}

		public void Close()
		{
			foreach (KEYBifTableEntry cEntry in m_cBifTable)
			{
				cEntry.BifFile.Close();
			}
		}

		public void Save(String sFilename, bool bSaveBifs)
		{
            FileStream fileStream = CommonUtils.CreateWriteStreamOverwriteReadOnly(sFilename, FileMode.Create, FileAccess.Write, FileShare.None);
            Save(fileStream, Path.GetDirectoryName(Path.GetFullPath(sFilename)), bSaveBifs);
            fileStream.Close();
        }

		public void Save(Stream cStream, string sKeyPath, bool bSaveBifs)
		{
			BinaryWriter cWriter = new BinaryWriter(cStream);

			int iBifStringOffsets = 0;
			foreach (KEYBifTableEntry cBifEntry in m_cBifTable)
			{
				// Each name takes its length plus one byte for the null terminator written below.
				iBifStringOffsets += cBifEntry.Name.Length + 1;
			}

			// Stamped with the current year as years since 1900 and the day of the year.
			m_cFileHeader.BuildYear = (uint)(DateTime.Now.Year - 1900);
			m_cFileHeader.BuildDay = (uint)DateTime.Now.DayOfYear;
			m_cFileHeader.ArchiveFileCount = (uint)m_cFileTable.Count;
			m_cFileHeader.BifCount = (uint)m_cBifTable.Count;

			// 64 is the size of the header KEYHeader.Save writes. With two BIFs named "a.bif" and
			// "data\b.bif", the name block holds 6 + 11 bytes, so the key table starts at 64 + 24
			// + 17 = 105.
			m_cFileHeader.OffsetToFileTable = 64;
			m_cFileHeader.OffsetToKeyTable = (uint)(m_cFileHeader.OffsetToFileTable + (m_cFileHeader.BifCount * 12)) + (uint)(iBifStringOffsets);

			m_cFileHeader.Save(cWriter);

			int iNameOffset = (int)m_cFileHeader.OffsetToFileTable + ((int)m_cFileHeader.BifCount * 12);
			foreach (KEYBifTableEntry cBifEntry in m_cBifTable)
			{
				// The stored size is recomputed from the BIF's current contents rather than kept
				// from Open.
				cBifEntry.BifSize = cBifEntry.BifFile.CalculateBifSize();
				cWriter.Write(cBifEntry.BifSize);
				cWriter.Write((uint)iNameOffset);
				ushort usNameLength = (ushort)(cBifEntry.Name.Length + 1);
				ushort usDriveBits = cBifEntry.DriveBits;
				cWriter.Write(usNameLength);
				cWriter.Write(usDriveBits);
				iNameOffset += cBifEntry.Name.Length + 1;
			}

			foreach (KEYBifTableEntry cBifEntry in m_cBifTable)
			{
				cWriter.Write(CommonUtils.ConvertStringToBytes(cBifEntry.Name));
				cWriter.Write((Byte)0);
			}

			// Both lookups are cleared before the BIFs synchronize. Any ResourceID set during that
			// call goes through HandleResourceIDChanged, which adds the new ID, and the name
			// lookup is rebuilt in the loop below.
			m_cFileIDHash.Clear();
			m_cFileNameHash.Clear();
			foreach (KEYBifTableEntry cEntry in m_cBifTable)
			{
				cEntry.BifFile.SynchronizeResources();
			}
			
			foreach (KEYFileTableEntry cFileEntry in m_cFileTable)
			{
				cFileEntry.ResRef.Save(cWriter, false, true);
				cWriter.Write(cFileEntry.ResourceType);
				cWriter.Write(cFileEntry.ResourceID);

				if (!m_cFileNameHash.Contains(cFileEntry.ResRef))
				{
					m_cFileNameHash.Add(cFileEntry.ResRef, new Hashtable(17));
				}
				((Hashtable)m_cFileNameHash[cFileEntry.ResRef])[cFileEntry.ResourceType] = cFileEntry;
			}

			// BIFs are written only on request, each to its resolved path under the key's folder,
			// creating missing subfolders first.
			if (bSaveBifs)
			{
				foreach (KEYBifTableEntry cEntry in m_cBifTable)
				{
					string sBifPath = ResolveBifPath(sKeyPath, cEntry.Name);
					string sDirPath = Path.GetDirectoryName(sBifPath);
					if (!string.IsNullOrEmpty(sDirPath) && !Directory.Exists(sDirPath))
					{
						Directory.CreateDirectory(sDirPath);
					}
					cEntry.BifFile.Save(sBifPath);
				}
			}
		}

		/// <summary>
		/// Matches names case-insensitively and saves to the stored name as given, so a relative
		/// name resolves against the current directory.
		/// </summary>
		public void SaveBif(String sFilename)
		{
			foreach (KEYBifTableEntry cEntry in m_cBifTable)
			{
				if (String.Compare(cEntry.Name, sFilename, true) == 0)
				{
					string sDirPath = Path.GetDirectoryName(cEntry.Name);
					if (sDirPath != "" && !Directory.Exists(sDirPath))
					{
						Directory.CreateDirectory(sDirPath);
					}
					cEntry.BifFile.Save(cEntry.Name);
				}
			}
		}

		public KEYFileTableEntry FindResource(String sFilename)
		{
			OEIResRef cNewResRef = null;
			ushort usNewResourceType = 0;

			CommonUtils.ConvertFilenameToResRefAndType(sFilename, out cNewResRef, out usNewResourceType);

			return FindResource(cNewResRef, usNewResourceType);
		}

		public KEYFileTableEntry FindResource(OEIResRef cResRef, ushort usResourceType)
		{
			// Returns null when either the name or the type under it is unknown.
			Hashtable cResTypeHash = (Hashtable)m_cFileNameHash[cResRef];
			if (cResTypeHash != null)
			{
				return cResTypeHash[usResourceType] as KEYFileTableEntry;
			}
			return null;
		}

		public KEYFileTableEntry FindResource(uint uiResourceID)
		{
			return (KEYFileTableEntry)m_cFileIDHash[uiResourceID];
		}

		public void AddBIF(String sFilename)
		{
			KEYBifTableEntry cNewBifEntry = new KEYBifTableEntry();

			cNewBifEntry.Name = sFilename;
			// Drive bits of 1 mean drive 0 in KEYBifTableEntry.Drives; the size is left 0 and
			// recomputed when the key is saved.
			cNewBifEntry.DriveBits = 1;
			cNewBifEntry.BifSize = 0;
			cNewBifEntry.BifFile = new BIFFile();
			cNewBifEntry.BifFile.Key = this;

			m_cBifTable.Add(cNewBifEntry);
		}

		/// <summary>
		/// sBif must name a BIF already in the table, matched case-insensitively.
		/// </summary>
		public void AddResource(String sFilename, String sBif)
		{
			KEYFileTableEntry cNewFileEntry = new KEYFileTableEntry();
			FileInfo cFileInfo = new FileInfo(sFilename);

			ushort usNewResourceType = 0;

			CommonUtils.ConvertFilenameToResRefAndType(sFilename, out cNewFileEntry.ResRef, out usNewResourceType);

			cNewFileEntry.ResourceType = usNewResourceType;
			KEYBifTableEntry cBIF = FindBIFByName(sBif);

			// The ID packs the BIF's table index into the top 12 bits and the next
			// variable-resource number into the low 20; e.g. index 2 with 5 resources gives (2 <<
			// 20) + 6 = 0x200006.
			cNewFileEntry.ResourceID = (uint)((m_cBifTable.IndexOf(cBIF) << 20) + (cBIF.BifFile.VariableResourceCount + 1));
			cNewFileEntry.ResourceIDChanged = HandleResourceIDChanged;

			m_cFileTable.Add(cNewFileEntry);

			m_cFileIDHash.Add(cNewFileEntry.ResourceID, cNewFileEntry);
			// Unlike Open, the type is inserted with Add, so adding a file whose name and type are
			// already indexed throws.
			if (!m_cFileNameHash.Contains(cNewFileEntry.ResRef))
			{
				m_cFileNameHash.Add(cNewFileEntry.ResRef, new Hashtable(17));
			}
			((Hashtable)m_cFileNameHash[cNewFileEntry.ResRef]).Add(cNewFileEntry.ResourceType, cNewFileEntry);

			// The BIF record points at the disk file instead of holding data, so
			// CalculateResourceSize reads the file length until data is loaded.
			BIFVariableResourceEntry cResEntry = new BIFVariableResourceEntry();

			cResEntry.DiskFilename = sFilename;
			cResEntry.FromFile = true;
			cResEntry.ID = cNewFileEntry.ResourceID;
			cResEntry.ResourceType = cNewFileEntry.ResourceType;
			cResEntry.Size = (uint)cFileInfo.Length;
			cResEntry.KeyEntry = cNewFileEntry;
			cBIF.BifFile.AddResource(cResEntry);
		}

		public void RemoveBIF(String sFilename)
		{
            KEYBifTableEntry kEYBifTableEntry = FindBIFByName(sFilename);
            if (kEYBifTableEntry == null)
            {
                return;
            }
			int iBifIndex = m_cBifTable.IndexOf(kEYBifTableEntry);
			// Matches are collected first because removing from m_cFileTable while enumerating it
			// would throw.
			ArrayList cResourceToRemove = new ArrayList();
			foreach (KEYFileTableEntry cFileEntry in m_cFileTable)
			{
				if (cFileEntry.BifIndex == iBifIndex)
				{
					cResourceToRemove.Add(cFileEntry);
				}
			}

			foreach (KEYFileTableEntry cFileEntry in cResourceToRemove)
			{
				m_cFileTable.Remove(cFileEntry);
				m_cFileIDHash.Remove(cFileEntry.ResourceID);
				if (m_cFileNameHash.Contains(cFileEntry.ResRef))
				{
					((Hashtable)m_cFileNameHash[cFileEntry.ResRef]).Remove(cFileEntry.ResourceType);
				}
			}

			// Entries of later BIFs shift down one index. The BifIndex setter rewrites the ID's
			// high bits and fires ResourceIDChanged, so the ID lookup follows; e.g. 0x300004
			// becomes 0x200004 when BIF 1 is removed.
			foreach (KEYFileTableEntry cFileEntry in m_cFileTable)
			{
				if (cFileEntry.BifIndex > iBifIndex)
				{
					cFileEntry.BifIndex--;
				}
			}

			m_cBifTable.RemoveAt(iBifIndex);
		}

		/// <summary>
		/// Only forwards removal to the owning BIF by ID; this method leaves the key's own table
		/// and lookups as they are.
		/// </summary>
		public void RemoveResource(String sFilename)
		{
			KEYFileTableEntry kEYFileTableEntry = FindResource(sFilename);
            if (kEYFileTableEntry!=null)
			{
				(m_cBifTable[kEYFileTableEntry.BifIndex] as KEYBifTableEntry).BifFile.RemoveResource(kEYFileTableEntry.ResourceID);
			}
		}

		public void RemoveResource(OEIResRef cResRef, ushort usResourceType)
		{
			KEYFileTableEntry kEYFileTableEntry = FindResource(cResRef, usResourceType);
			if (kEYFileTableEntry != null)
			{
				(m_cBifTable[kEYFileTableEntry.BifIndex] as KEYBifTableEntry).BifFile.RemoveResource(kEYFileTableEntry.ResourceID);
			}
		}

		/// <summary>
		/// Rejects any name that resolves outside the base folder. The prefix ends in a separator,
		/// so with base C:\game the name "..\x.bif" becomes C:\x.bif and throws, and C:\gamedata is
		/// not taken as inside C:\game.
		/// </summary>
		private static string ResolveBifPath(string sBasePath, string sName)
		{
			string sBase = Path.GetFullPath(string.IsNullOrEmpty(sBasePath) ? "." : sBasePath);
			string sFull = Path.GetFullPath(Path.Combine(sBase, sName));
			string sPrefix = sBase.EndsWith(Path.DirectorySeparatorChar.ToString()) ? sBase : sBase + Path.DirectorySeparatorChar;
			if (!sFull.StartsWith(sPrefix, StringComparison.OrdinalIgnoreCase))
			{
				throw new InvalidDataException("BIF name refers to a location outside the key folder: " + sName);
			}
			return sFull;
		}

		/// <summary>
		/// Linear, case-insensitive scan; returns the first match or null.
		/// </summary>
		private KEYBifTableEntry FindBIFByName(String sName)
		{
			foreach (KEYBifTableEntry cEntry in m_cBifTable)
			{
				if (String.Compare(cEntry.Name, sName, true) == 0)
				{
					return cEntry;
				}
			}

			return null;
		}

		public byte[] GetResource(String sFilename)
		{
			OEIResRef cNewResRef = null;
			ushort usNewResourceType = 0;

			CommonUtils.ConvertFilenameToResRefAndType(sFilename, out cNewResRef, out usNewResourceType);

			return GetResource(cNewResRef, usNewResourceType);
		}

		public byte[] GetResource(OEIResRef cResRef, ushort usResourceType)
		{
			KEYFileTableEntry kEYFileTableEntry = FindResource(cResRef, usResourceType);
			if (kEYFileTableEntry != null)
			{
				// The BIF index comes from the ID's high 12 bits, and the BIFFile indexer returns
				// the bytes for that ID.
				return (m_cBifTable[kEYFileTableEntry.BifIndex] as KEYBifTableEntry).BifFile[kEYFileTableEntry.ResourceID];
			}
			return null;
		}

		public byte[] GetResource(uint uiResourceID)
		{
			KEYFileTableEntry cFileEntry = (KEYFileTableEntry)m_cFileIDHash[uiResourceID];
			if (cFileEntry != null)
			{
				return (m_cBifTable[cFileEntry.BifIndex] as KEYBifTableEntry).BifFile[uiResourceID];
			}
			return null;
		}

		/// <summary>
		/// Writes nothing when the resource is unknown or yields null; an existing destination is
		/// overwritten.
		/// </summary>
		public void ExtractResource(String sFilename, string sDestination)
		{
			byte[] abResourceData = GetResource(sFilename);
			if (abResourceData != null)
			{
                FileStream fileStream = CommonUtils.CreateWriteStreamOverwriteReadOnly(sDestination, FileMode.Create, FileAccess.Write, FileShare.None);
                fileStream.Write(abResourceData, 0, abResourceData.Length);
                fileStream.Close();
            }
		}

		public void ExtractResource(OEIResRef cResRef, ushort usResourceType, string sDestination)
		{
			byte[] abResourceData = GetResource(cResRef, usResourceType);
			if (abResourceData != null)
			{
                FileStream fileStream = CommonUtils.CreateWriteStreamOverwriteReadOnly(sDestination, FileMode.Create, FileAccess.Write, FileShare.None);
                fileStream.Write(abResourceData, 0, abResourceData.Length);
                fileStream.Close();
            }
		}

		public bool IsResourceLoaded(String sFilename)
		{
			KEYFileTableEntry cFileEntry = FindResource(sFilename);

			return (cFileEntry != null && (m_cBifTable[cFileEntry.BifIndex] as KEYBifTableEntry).BifFile.IsResourceLoaded(cFileEntry.ResourceID));
		}

		public bool IsResourceLoaded(OEIResRef cResRef, ushort usResourceType)
		{
			KEYFileTableEntry cFileEntry = FindResource(cResRef, usResourceType);

			return (cFileEntry != null && (m_cBifTable[cFileEntry.BifIndex] as KEYBifTableEntry).BifFile.IsResourceLoaded(cFileEntry.ResourceID));
		}

		public bool IsResourceLoaded(uint uiResourceID)
		{
			KEYFileTableEntry cFileEntry = FindResource(uiResourceID);

			return (cFileEntry != null && (m_cBifTable[cFileEntry.BifIndex] as KEYBifTableEntry).BifFile.IsResourceLoaded(cFileEntry.ResourceID));
		}

		public void FlushResource(String sFilename)
		{
			KEYFileTableEntry cFileEntry = FindResource(sFilename);

			if (cFileEntry != null)
			{
				(m_cBifTable[cFileEntry.BifIndex] as KEYBifTableEntry).BifFile.FlushResource(cFileEntry.ResourceID);
			}
		}

		public void FlushResource(OEIResRef cResRef, ushort usResourceType)
		{
			KEYFileTableEntry cFileEntry = FindResource(cResRef, usResourceType);

			if (cFileEntry != null)
			{
				(m_cBifTable[cFileEntry.BifIndex] as KEYBifTableEntry).BifFile.FlushResource(cFileEntry.ResourceID);
			}
		}

		public void FlushResource(uint uiResourceID)
		{
			KEYFileTableEntry cFileEntry = FindResource(uiResourceID);

			if (cFileEntry != null)
			{
				(m_cBifTable[cFileEntry.BifIndex] as KEYBifTableEntry).BifFile.FlushResource(cFileEntry.ResourceID);
			}
		}

		/// <summary>
		/// Removes the old key if present and adds the new one; Hashtable.Add throws if another
		/// entry already holds the new ID.
		/// </summary>
		public void HandleResourceIDChanged(object oSender, ResourceIDChangedEventArgs eArgs)
		{
			KEYFileTableEntry cEntry = (KEYFileTableEntry)m_cFileIDHash[eArgs.OldID];

			if (cEntry != null)
			{
				m_cFileIDHash.Remove(eArgs.OldID);
			}

			m_cFileIDHash.Add(eArgs.NewID, eArgs.Entry);
		}

		/// <summary>
		/// Compares by reference and returns -1 when the BIF is not in this key.
		/// </summary>
		internal int BifIndex(BIFFile pFile)
		{
			int i = 0;
			foreach (KEYBifTableEntry cEntry in m_cBifTable)
			{
				if (cEntry.BifFile == pFile)
				{
					return i;
				}
				i++;
			}

			return -1;
		}

		/// <summary>
		/// Closes every BIF, the same as Close.
		/// </summary>
		public void Dispose()
		{
			foreach (KEYBifTableEntry cEntry in m_cBifTable)
			{
				cEntry.BifFile.Close();
			}
		}
	}
}
