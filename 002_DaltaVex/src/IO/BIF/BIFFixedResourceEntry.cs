/*
 * Holds one fixed-resource table entry and reads or writes it as five 32-bit fields (ID, Offset,
 * PartCount, Size and ResourceType), 20 bytes in total, with Load and Save using the same order so
 * that an entry round-trips unchanged.
 */
using System.IO;
using DaltaVex.Utils;

namespace DaltaVex.IO.BIF
{
	internal class BIFFixedResourceEntry : BIFResourceEntry
	{
		/// <summary>
		/// Stored only so that it can be written back; nothing here uses its value.
		/// </summary>
		public uint PartCount;

		#region Public Methods

		public override void Load( BinaryReader cReader )
		{
			ID = cReader.ReadUInt32();
			Offset = cReader.ReadUInt32();
			PartCount = cReader.ReadUInt32();
			Size = cReader.ReadUInt32();
			ResourceType = cReader.ReadUInt32();
		}

		public override void Save( BinaryWriter cWriter )
		{
			cWriter.Write( ID );
			cWriter.Write( Offset );
			cWriter.Write( PartCount );
			cWriter.Write( Size );
			cWriter.Write( ResourceType );
		}

		#endregion //Public Methods
	}
}
