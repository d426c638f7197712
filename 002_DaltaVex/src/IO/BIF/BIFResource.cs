/*
 * Declares the per-resource record of a BIF archive, which stores four 32-bit fields on disk and
 * keeps in memory where its bytes currently come from.
 */
using System.IO;

namespace DaltaVex.IO.BIF
{
	public class BIFResource
	{
		public BIFResource()
		{
		}
	}

	internal class BIFResourceEntry
	{
		public uint ID;
		public uint Offset;
		public uint OldOffset;
		public uint Size;
		public uint ResourceType;
		public bool Loaded { get { return (this.Data != null); } }
		public byte[] Data;
		public bool FromFile;
		public string DiskFilename = "";
		public KEYFileTableEntry KeyEntry;

		public virtual void Load(BinaryReader cReader)
		{
			ID = cReader.ReadUInt32();
			Offset = cReader.ReadUInt32();
			Size = cReader.ReadUInt32();
			ResourceType = cReader.ReadUInt32();
		}

		public virtual void Save(BinaryWriter cWriter)
		{
			cWriter.Write(ID);
			cWriter.Write(Offset);
			cWriter.Write(Size);
			cWriter.Write(ResourceType);
		}

		/// <summary>
		/// Prefers bytes held in memory, then the length of the disk file for resources added from
		/// a file, and falls back to the recorded Size.
		/// </summary>
		public uint CalculateResourceSize()
		{
			if (Loaded)
			{
				return (uint)Data.Length;
			}
			else if (FromFile)
			{
				return (uint)new FileInfo(DiskFilename).Length;
			}
			else
			{
				return Size;
			}
		}

		/// <summary>
		/// After this Loaded is false, so CalculateResourceSize no longer uses Data.
		/// </summary>
		public void FlushData()
		{
			Data = null;
		}
	}

	internal class BIFVariableResourceEntry : BIFResourceEntry
	{
	}
}
