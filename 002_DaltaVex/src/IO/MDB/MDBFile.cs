/*
 * Reads and writes a packet-based binary model container. The layout is a 12-byte header (magic,
 * major and minor version, packet count), then a table of type/offset pairs, then packets that
 * each begin with their type and a size. MDBFile.Open reads the header and table, seeks to each
 * offset and has ReadPacket choose a packet class by type; that class's Load chains down through
 * MDBNamedPacket to MDBPacket, which checks the stored type and reads the size. With the resave
 * flag, each packet keeps its unparsed trailing bytes so Save can write them back after
 * recomputing offsets from GetTotalDataSize. The lower-cased base name taken from the file or
 * resource drives part lookups by packet name.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;
using System.ComponentModel;
using System.Numerics;
using DaltaVex.Utils;
using DaltaVex.TORMERENMath;

namespace DaltaVex.IO.MDB
{
	/// <summary>
	/// Holds the packets of one container in table order; Open and Close may be called repeatedly
	/// on the same instance.
	/// </summary>
	public class MDBFile : IDisposable
	{
		/// <summary>
		/// Only Open(Stream) assigns this, and Save writes back whatever it holds, so a file built
		/// in code keeps the field's default.
		/// </summary>
		private FourCC m_cMagicNumber;

		// for creation regular expressions to go from variation to variation
		private static Regex ms_cCheckForNumbersAtEnd = new Regex(@"[0-9]+$");
		
		// properties
		private MDBPacketCollection m_cPackets = new MDBPacketCollection();

        /// <summary>
        /// Lower-cased name without extension, set by the resource and file-name Open overloads and
        /// by Save(string); Open(Stream) leaves it unchanged, so GetPartName and HasPart then use
        /// the previous value.
        /// </summary>
        private string m_sBaseName = string.Empty;

		/// <summary>
		/// Defaults apply to a new file; Open(Stream) assigns the fields directly from the header,
		/// bypassing the property setters, but ReadPacket passes these fresh values to every packet
		/// it creates.
		/// </summary>
		private ushort m_usMajorVersion = 1;
        private ushort m_usMinorVersion = 8;	

		/// <summary>
		/// Linear scan that stops at the first packet whose table type matches; the collision and
		/// sphere checks below work the same way.
		/// </summary>
		public bool HasC2
		{
			get
			{
				foreach(MDBPacket cPacket in Packets)
				{
					if(cPacket.PacketType == FourCC.Collision2Type)
					{
						return true;
					}
				}
				return false;
			}
		}
		public bool HasC3
		{
			get
			{
				foreach(MDBPacket cPacket in Packets)
				{
					if(cPacket.PacketType == FourCC.Collision3Type)
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool HasCollisionSpheres
		{
			get
			{
				foreach(MDBPacket cPacket in Packets)
				{
					if(cPacket.PacketType == FourCC.CollisionSphereType)
					{
						return true;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// HookType is derived from the packet name during load, so a hook point built in code
		/// counts here only if its HookType was set.
		/// </summary>
		public bool HasDoorHookPoints
		{
			get
			{
				foreach(MDBPacket cPacket in Packets)
				{
					if( (cPacket is MDBHookPoint) &&
						(((MDBHookPoint)cPacket).HookType == HookPointType.Door))
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool HasAccessoryHookPoints
		{
			get
			{
				foreach(MDBPacket cPacket in Packets)
				{
					if( (cPacket is MDBHookPoint) &&
						(((MDBHookPoint)cPacket).HookType == HookPointType.Accessory))
					{
						return true;
					}
				}
				return false;
			}
		}
		
		/// <summary>
		/// Tests the runtime class rather than the FourCC, so a packet only matches if ReadPacket
		/// (or the caller) created the matching subclass.
		/// </summary>
		public bool HasWalkmesh
		{
			get
			{
				return (HasPacketOfType(typeof(MDBWalkPacket)));
			}
		}

		public bool HasHelmHairHidingInformation
		{
			get
			{
				return( HasPacketOfType( typeof( MDBHelmPacket )));
			}
		}
		
		public bool HasHairShorteningInformation
		{
			get
			{
				return( HasPacketOfType( typeof( MDBHairPacket )));
			}
		}

		public MDBPacketCollection Packets
		{
			get
			{
				return m_cPackets;
			}
			// Replacing the collection does not dispose the packets in the old one.
			set
			{
				m_cPackets = value;
			}
		}

		public ushort MajorVersion
		{
			get
			{
				return m_usMajorVersion;
			}
			// Pushes the new value to every packet currently in the collection; packets added
			// afterwards keep whatever version they were built with.
			set
			{
				m_usMajorVersion = value;
				foreach( MDBPacket cPacket in Packets )
				{
					cPacket.MajorVersion = MajorVersion;
				}
			}
		}

		public ushort MinorVersion
		{
			get
			{
				return m_usMinorVersion;
			}
			set
			{
				m_usMinorVersion = value;
				foreach( MDBPacket cPacket in Packets )
				{
					cPacket.MinorVersion = MinorVersion;
				}
			}
		}

		// constructors
		public MDBFile(){}
		/// <summary>
		/// Open(string) swallows every exception, so a missing or malformed file gives an object
		/// with no packets rather than a throw.
		/// </summary>
		public MDBFile(string sFileName, MDBFileLoadFlags eFlags) { Open(sFileName, eFlags, null); }
		public MDBFile(string sFileName, MDBFileLoadFlags eFlags, FourCC[] cPacketTypesToLoad) { Open( sFileName, eFlags, cPacketTypesToLoad ); }
		
		/// <summary>
		/// If the resource is not found, nothing is read and Packets is left as it was.
		/// </summary>
		public MDBFile(OEIResRef cResRef, MDBFileLoadFlags eFlags) { Open( cResRef, eFlags ); }
		
		public MDBFile(OEIResRef cResRef, MDBFileLoadFlags eFlags, FourCC[] cPacketTypesToLoad) { Open( cResRef, eFlags, cPacketTypesToLoad ); }
        		
		/// <summary>
		/// Only releases packet data; the file has no stream of its own to close.
		/// </summary>
		public void Dispose()
		{
			Close();
		}

		/// <summary>
		/// Disposing drops each packet's retained trailing bytes before the collection is emptied,
		/// leaving the object ready for another Open.
		/// </summary>
		public void Close()
		{
			foreach(MDBPacket cPacket in Packets)
			{
				cPacket.Dispose();
			}
			Packets.Clear();
		}

		/// <summary>
		/// The entry is released only after the using block has disposed its stream; unlike
		/// Open(string), this overload does not clear old packets when the lookup fails.
		/// </summary>
		public void Open(OEIResRef cResRef, MDBFileLoadFlags eFlags)
		{
			m_sBaseName = cResRef.Value.ToLower();
			IResourceEntry cResEntry = ResourceManager.Instance.GetEntry(cResRef, ObleLorTypes.GetResourceType("MDB"));
			if( (cResEntry != null) && ((cResEntry is MissingResourceEntry) == false) )
			{
				using(Stream cStream = cResEntry.GetStream(false))
				{
					Open(cStream, eFlags, null);
				}
				cResEntry.Release();
			}
		}

		public void Open(OEIResRef cResRef, MDBFileLoadFlags eFlags, FourCC[] cPacketTypesToLoad)
		{
			m_sBaseName = cResRef.Value.ToLower();
			IResourceEntry cResEntry = ResourceManager.Instance.GetEntry(cResRef, ObleLorTypes.GetResourceType("MDB"));
			if( (cResEntry != null) && ((cResEntry is MissingResourceEntry) == false) )
			{
				using(Stream cStream = cResEntry.GetStream(false))
				{
					Open(cStream, eFlags, cPacketTypesToLoad);
				}
				cResEntry.Release();
			}
		}

		/// <summary>
		/// Clears first so that, together with Open(Stream) adding packets only after all are read,
		/// any failure ends with an empty collection.
		/// </summary>
		public void Open(string sFileName, MDBFileLoadFlags eFlags, FourCC[] cPacketTypesToLoad)
		{
			m_sBaseName = Path.GetFileNameWithoutExtension(sFileName).ToLower();
			
			// clear out any old data
			m_cPackets.Clear();

			// FileShare.Read lets other readers keep the file open at the same time.
			try
			{
				using(FileStream fs = new FileStream(sFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					Open(fs, eFlags, cPacketTypesToLoad);
					fs.Close();
				}
			}
			catch(Exception)
			{
			}
		}
        
		/// <summary>
		/// Needs a seekable stream, since it uses Length, Position and Seek; offsets in the table
		/// are measured from the start of the stream.
		/// </summary>
		public void Open(Stream cStream, MDBFileLoadFlags eFlags, FourCC[] cPacketTypesToLoad) 
		{
			try
			{
				// The reader is not disposed, because disposing a BinaryReader closes its stream,
				// which the caller owns.
				BinaryReader cReader = new BinaryReader(cStream);

				// read header
				m_cMagicNumber.IntValue = cReader.ReadInt32();
                m_usMajorVersion = cReader.ReadUInt16();
                m_usMinorVersion = cReader.ReadUInt16();
				int iPacketCount = cReader.ReadInt32();

				// each packet table entry takes 8 bytes, so the count cannot exceed what the stream holds
				if((iPacketCount < 0) || (iPacketCount > (cStream.Length - cStream.Position) / 8))
				{
					// Thrown here so the catch below empties the collection; for example, a
					// 100-byte stream has 88 bytes left after the 12-byte header, allowing at most
					// 11 entries.
					throw(new EndOfStreamException());
				}

				// read packet tables
				MDBPacketTableTuple[] cTables = new MDBPacketTableTuple[iPacketCount];
				// The whole table is read before any packet, because reading packets moves the
				// stream away from the table.
				for(int i=0; i<iPacketCount; i++)
				{
					FourCC cPacketType = new FourCC(); cPacketType.IntValue = cReader.ReadInt32();
					// Assigning through the array element changes the stored struct in place;
					// copying it to a local first would leave the array unchanged.
					cTables[i].PacketType = cPacketType;
					cTables[i].Offset = (int)cReader.ReadInt32();
				}

				// read packets
				for(int i=0; i<iPacketCount; i++)
				{
					// A null filter loads every packet; entries whose type is not listed keep a
					// null Packet and are skipped when the collection is filled.
					if(cPacketTypesToLoad != null)
					{
						bool bLoadPacket = false;
						for(int j=0; j<cPacketTypesToLoad.Length; j++)
						{
							if(cPacketTypesToLoad[j] == cTables[i].PacketType)
							{
								bLoadPacket = true;
								break;
							}
						}

						if(bLoadPacket == false)
						{
							continue;
						}
					}

					// Jumps to the packet's absolute offset, so the order of packets in the stream
					// does not matter.
					cStream.Seek(cTables[i].Offset, SeekOrigin.Begin);

					cTables[i].Packet = ReadPacket(cTables[i].PacketType, cReader, eFlags);
				}

				// Packets are added only after all of them have loaded, in table order; the
				// Exception thrown by MDBPacket.Load on a type mismatch is not caught here and
				// reaches the caller.
				m_cPackets.Clear();
				for(int i=0; i<iPacketCount; i++)
				{
					if(cTables[i].Packet != null)
					{
						m_cPackets.Add(cTables[i].Packet);
					}
				}
			}
			catch(EndOfStreamException)
			{
				m_cPackets.Clear();
			}
			catch(IOException)
			{
				m_cPackets.Clear();
			}
		}

		public void Save(string sFilename)
		{
			// The base name is updated before writing, so later part lookups use the new file name
			// even if writing fails and the exception is passed on to the caller.
			m_sBaseName = Path.GetFileNameWithoutExtension(sFilename).ToLower();

			// Exceptions are rethrown unchanged; FileMode.Create truncates an existing file and
			// FileShare.None blocks other access while writing.
			try
			{
				using(FileStream fs = CommonUtils.CreateWriteStreamOverwriteReadOnly(sFilename, FileMode.Create, FileAccess.Write, FileShare.None))
				{
					Save(fs);
					fs.Close();
				}
			}
			catch(Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Offsets are computed from each packet's reported sizes, so each packet's Save plus
		/// SaveRemainingData must write exactly 8 + GetTotalDataSize bytes or later offsets will
		/// point into the wrong data.
		/// </summary>
		public void Save(Stream cStream)
		{
			BinaryWriter cWriter = new BinaryWriter(cStream);

			// write header
			cWriter.Write(m_cMagicNumber.IntValue);
            cWriter.Write(m_usMajorVersion);
            cWriter.Write(m_usMinorVersion);
			cWriter.Write(Packets.Count);

			// calculate the packet tables based on our known packet sizes
			MDBPacketTableTuple[] cTables = new MDBPacketTableTuple[Packets.Count];
			// Example: with two packets the first starts at 12 + 16 = 28; if its total data size
			// is 40, the second starts at 28 + 40 + 8 = 76.
			int iOffset = 12/* header size */ + (Packets.Count * 8 /* two 4 byte ints per packet */);
			for(int i=0; i<cTables.Length; i++)
			{
				cTables[i] = new MDBPacketTableTuple();
				cTables[i].Offset = iOffset + 0;
				cTables[i].Packet = Packets[i];
				cTables[i].PacketType = Packets[i].PacketType;

				iOffset += cTables[i].Packet.GetTotalDataSize() + 8 /* 8 for the size of the name/size tuple stored at the start of each packet */;				
			}

			// write packet tables
			for(int i=0; i<cTables.Length; i++)
			{
				cWriter.Write(cTables[i].PacketType.IntValue);
				cWriter.Write(cTables[i].Offset);
			}

			// write packets
			for(int i=0; i<cTables.Length; i++)
			{
				// Packets are written back to back in table order, matching the offsets computed
				// above; retained trailing bytes follow each packet's parsed fields.
				cTables[i].Packet.Save(cWriter);
				cTables[i].Packet.SaveRemainingData(cWriter);
			}
		}

		/// <summary>
		/// Called right after the stream has been positioned at the table offset, so the current
		/// position recorded here is the packet's start.
		/// </summary>
		private MDBPacket ReadPacket(FourCC eType, BinaryReader cReader, MDBFileLoadFlags eFlags)
		{
			MDBPacket cPacket = null;
			if(eType.Equals(FourCC.HookPointType))
			{
				cPacket = new MDBHookPoint(eType, (int)cReader.BaseStream.Position, MajorVersion, MinorVersion);
			}
			else if( eType.Equals( FourCC.SkinType ))
			{
				cPacket = new MDBSkinPacket( eType, (int)cReader.BaseStream.Position, MajorVersion, MinorVersion );
			}
			else if( eType.Equals( FourCC.RigidType ))
			{
				cPacket = new MDBRigidPacket( eType, (int)cReader.BaseStream.Position, MajorVersion, MinorVersion );
			}
			else if( eType.Equals( FourCC.TerrainType ))
			{
				cPacket = new MDBTerrainPacket( eType, (int)cReader.BaseStream.Position, MajorVersion, MinorVersion );
			}
			else if( eType.Equals( FourCC.WalkmeshType ))
			{
				cPacket = new MDBWalkPacket( eType, (int)cReader.BaseStream.Position, MajorVersion, MinorVersion );
			}
			else if( eType.Equals( FourCC.HelmType ))
			{
				cPacket = new MDBHelmPacket( eType, (int)cReader.BaseStream.Position, MajorVersion, MinorVersion );
			}
			else if( eType.Equals( FourCC.HairType ))
			{
				cPacket = new MDBHairPacket( eType, (int)cReader.BaseStream.Position, MajorVersion, MinorVersion );
			}
			else
			{
				// Unknown types become a plain MDBPacket, whose Load reads only the type and size.
				cPacket = new MDBPacket(eType, (int)cReader.BaseStream.Position, MajorVersion, MinorVersion);
			}
			cPacket.Load(cReader, eFlags);

			// load any data that we don't understand, this way we don't lose any information
			if((eFlags & MDBFileLoadFlags.NeedToBeAbleToResave) != 0)
			{
				// Reads from the end of the parsed fields to the end of the packet as given by its
				// stored size.
				cPacket.LoadRemainingData(cReader);
			}

			return cPacket;
		}

        	
		public string GetPartName(string sPartName)
		{
			return GetPartName(sPartName, 1);
		}
		
		public string GetPartName(string sPartName, int iVariation)
		{
			return GetPartName(sPartName, iVariation, 0);
		}
        /// <summary>
        /// Example: base name "chair04", part "Leg", variation 2 and LOD 0: the trailing digits are
        /// stripped to "chair" and the lookup is "chairleg02". With LOD 3 it is "chairleg02_03".
        /// The name must not be null, because ToLower is called on it. Lookups match any named
        /// packet type, ignoring case, and null is returned when nothing matches.
        /// </summary>
        public string GetPartName(string sPartName, int iVariation, int iLOD)
		{
			string sMDLName = m_sBaseName;
			sPartName = sPartName.ToLower();

			// check to see if we even need to append
			Match cMatch = ms_cCheckForNumbersAtEnd.Match(sMDLName);
			// Removes the variation digits from the base name so a new variation number can be
			// appended.
			if(cMatch.Success)
			{
				sMDLName = sMDLName.Remove(cMatch.Groups[0].Index, cMatch.Groups[0].Length);
			}
			// A part the base name already ends with is not appended twice; an empty part name
			// always ends up here too.
			if(sMDLName.EndsWith(sPartName))
			{
				sPartName = string.Empty;
			}
			// Variation 1 first tries the name without a number ("chairleg", or "chairleg_03" with
			// a LOD) and then falls through to the numbered form "chairleg01".
			if(iVariation == 1)
			{
				string sVariation1 = sMDLName + sPartName;
                if (iLOD != 0) {
                    sVariation1 += "_" + iLOD.ToString("00");
                    if (Packets.Contains(sVariation1))
                        return sVariation1;
                }
				else if(Packets.Contains(sVariation1))
					return sVariation1;
			}

            if (iLOD != 0) {
                string sMDLVariation = sMDLName + sPartName + iVariation.ToString("00") + "_" + iLOD.ToString("00");
                if (Packets.Contains(sMDLVariation))
                    return sMDLVariation;
            }
			else {
				string sMDLVariation = sMDLName + sPartName + iVariation.ToString("00");
				if (Packets.Contains(sMDLVariation))
					return sMDLVariation;
			}
			return null;
		}

		public bool HasPart(string sPartName) { return HasPart(sPartName, 1); }
		/// <summary>
		/// Same name building as GetPartName without the LOD suffix, returning whether a match
		/// exists instead of the name.
		/// </summary>
		public bool HasPart(string sPartName, int iVariation)
		{
			string sMDLName = m_sBaseName;
			sPartName = sPartName.ToLower();

			// check to see if we even need to append
			Match cMatch = ms_cCheckForNumbersAtEnd.Match(sMDLName);
			if(cMatch.Success)
			{
				sMDLName = sMDLName.Remove( cMatch.Groups[0].Index, cMatch.Groups[0].Length );
			}
			if(sMDLName.EndsWith(sPartName))
			{
				sPartName = string.Empty;
			}

			// original MDL file
			if(iVariation == 1)
			{
				string sVariation1 = sMDLName + sPartName;
				if(Packets.Contains(sVariation1) == true)
				{
					return true;
				}
			}

			// mdl with variation number
			string sMDLVariation = sMDLName + sPartName + iVariation.ToString("00");
			if(Packets.Contains(sMDLVariation) == true)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// IsInstanceOfType also accepts subclasses of the given type.
		/// </summary>
		private bool HasPacketOfType(Type cType)
		{
			foreach(MDBPacket cPacket in Packets)
			{
				if(cType.IsInstanceOfType(cPacket))
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Layout after the 32-byte name: an int flag followed by four vectors; only the flag is
	/// exposed, and the vectors are kept so Save can write them back.
	/// </summary>
	public class MDBHairPacket : MDBNamedPacket
	{
		private MDBHairShorteningBehavior m_eHairFlag;
		public MDBHairShorteningBehavior HairShorteningBehavior { get { return m_eHairFlag; } set { m_eHairFlag = value; } }

		private Vector3 m_cPosition = Vector3.Zero;
		private Vector3 m_cDirection = Vector3.Zero;
		private Vector3 m_cRight = Vector3.Zero;
		private Vector3 m_cUp = Vector3.Zero;

		public MDBHairPacket(FourCC cType, int iOffset, ushort usMajorVersion, ushort usMinorVersion) :
			base(cType, iOffset, usMajorVersion, usMinorVersion) { }

		public override void Load(BinaryReader cReader, MDBFileLoadFlags eFlags) 
		{
			base.Load(cReader, eFlags);

			m_eHairFlag = (MDBHairShorteningBehavior)cReader.ReadInt32();

			m_cPosition = CommonUtils.ReadVector3(cReader);
			m_cDirection = CommonUtils.ReadVector3(cReader);
			m_cRight = CommonUtils.ReadVector3(cReader);
			m_cUp = CommonUtils.ReadVector3(cReader);
		}

		public override void Save(BinaryWriter cWriter)
		{
			base.Save(cWriter);
			cWriter.Write((int)m_eHairFlag);
			CommonUtils.WriteVector3(cWriter, m_cPosition);
			CommonUtils.WriteVector3(cWriter, m_cDirection);
			CommonUtils.WriteVector3(cWriter, m_cRight);
			CommonUtils.WriteVector3(cWriter, m_cUp);
		}

		/// <summary>
		/// Example: 4 for the flag plus 48 for the four 12-byte vectors, plus 32 for the name,
		/// gives 84; the 8-byte type/size prefix is not included.
		/// </summary>
		public override int GetParsedDataSize()
		{
			return 4 + (4 * 12) + base.GetParsedDataSize();
		}
	}

	/// <summary>
	/// Same layout and size as MDBHairPacket, with the flag read as hair-hiding behavior.
	/// </summary>
	public class MDBHelmPacket : MDBNamedPacket
	{
		private MDBHelmHairHidingBehavior m_eHelmFlag;
		public MDBHelmHairHidingBehavior HairHidingBehavior { get { return m_eHelmFlag; } set { m_eHelmFlag = value; } }

		private Vector3 m_cPosition = Vector3.Zero;
		private Vector3 m_cDirection = Vector3.Zero;
		private Vector3 m_cRight = Vector3.Zero;
		private Vector3 m_cUp = Vector3.Zero;

		public MDBHelmPacket(FourCC cType, int iOffset, ushort usMajorVersion, ushort usMinorVersion) : 
            base(cType, iOffset, usMajorVersion, usMinorVersion) { }

		public override void Load(BinaryReader cReader, MDBFileLoadFlags eFlags) 
		{
			base.Load(cReader, eFlags);

			m_eHelmFlag = (MDBHelmHairHidingBehavior)cReader.ReadInt32();

			m_cPosition = CommonUtils.ReadVector3(cReader);
			m_cDirection = CommonUtils.ReadVector3(cReader);
			m_cRight = CommonUtils.ReadVector3(cReader);
			m_cUp = CommonUtils.ReadVector3(cReader);
		}

		public override void Save(BinaryWriter cWriter)
		{
			base.Save(cWriter);
			cWriter.Write((int)m_eHelmFlag);
			CommonUtils.WriteVector3(cWriter, m_cPosition);
			CommonUtils.WriteVector3(cWriter, m_cDirection);
			CommonUtils.WriteVector3(cWriter, m_cRight);
			CommonUtils.WriteVector3(cWriter, m_cUp);
		}

		public override int GetParsedDataSize()
		{
			return 4 + (4 * 12) + base.GetParsedDataSize();
		}
	}

	/// <summary>
	/// Type and door size come from the name rather than from stored fields.
	/// </summary>
	public class MDBHookPoint : MDBNamedPacket
	{
		// locals
		private Vector3 m_cPosition = Vector3.Zero;
		private RHQuaternion m_cOrientation = RHQuaternion.Identity;
		private HookPointType m_eType;
		private HookPointSize m_eSize;

		// static locals
		private static Regex ms_cDoorHookPointRegex = new Regex(@"^(HP_DR_)(.+)", RegexOptions.IgnoreCase);
        private static Regex ms_cAccessoryHookPointRegex = new Regex(@"^(HP_AP_)(.+)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Group 2 is the three characters after "HP_" plus two characters and an underscore; at
        /// least one more character must follow, so "HP_DR_LRD_01" yields "LRD" but "HP_DR_LRD"
        /// does not match.
        /// </summary>
        private static Regex ms_cSizeRegex = new Regex(@"^(HP_.._)(...)(.+)", RegexOptions.IgnoreCase);

		// members to pull out
		public Vector3 Position { get { return m_cPosition; } set { m_cPosition = value; } }

		/// <summary>
		/// ReadOnlyAttribute only affects designers such as property grids; code can still assign
		/// the value.
		/// </summary>
		[ReadOnly(true)]
		public RHQuaternion Orientation { get { return m_cOrientation; } set { m_cOrientation = value; } }
		public HookPointType HookType { get { return m_eType; } set { m_eType = value; } }
		public HookPointSize HookSize { get { return m_eSize; } set { m_eSize = value; } }
		
		public MDBHookPoint(FourCC cType, int iOffset, ushort usMajorVersion, ushort usMinorVersion) : 
            base(cType, iOffset, usMajorVersion, usMinorVersion) { }
		
		/// <summary>
		/// The name has to be read by base.Load before GetInfoFromName can classify it.
		/// </summary>
		public override void Load(BinaryReader cReader, MDBFileLoadFlags eFlags) 
		{
			base.Load(cReader, eFlags);			
			GetInfoFromName();
			
			// This int is read to advance the stream and is not used.
			int iNextPacketOffset = cReader.ReadInt32();

			Position = CommonUtils.ReadVector3(cReader);
			// Axes are normalized before use; the right vector is read to keep the stream aligned,
			// but the orientation is built only from direction and up.
			Vector3 cDirection = MathUtils.NormalizeVector3(CommonUtils.ReadVector3(cReader));
			Vector3 cRight = MathUtils.NormalizeVector3(CommonUtils.ReadVector3(cReader));
			Vector3 cUp = MathUtils.NormalizeVector3(CommonUtils.ReadVector3(cReader));
			// The look-at matrix from the origin along the direction, with the given up vector, is
			// converted into a quaternion.
			Orientation = RHQuaternion.RotationMatrix(RHMatrix.LookAtRH(Vector3.Zero, cDirection, cUp));
		}

		/// <summary>
		/// Hook points that are neither door nor accessory get type None; HookSize is only assigned
		/// for doors, so for other types it keeps its previous value.
		/// </summary>
		private void GetInfoFromName()
		{
			// get the type
			if(ms_cDoorHookPointRegex.IsMatch(Name))
			{
				HookType = HookPointType.Door;
			}
			else if(ms_cAccessoryHookPointRegex.IsMatch(Name))
			{
				HookType = HookPointType.Accessory;
			}
			else
			{
				HookType = HookPointType.None;
			}

			// door size
			if(HookType == HookPointType.Door)
			{
				Match cMatch = ms_cSizeRegex.Match(Name);
				if(cMatch.Success)
				{
					string sDoorSize = cMatch.Groups[2].Value;
					if(String.Compare(sDoorSize, "STD", true) == 0)
					{
						HookSize = HookPointSize.StandardDoor;
					}
					else if(String.Compare(sDoorSize, "LRD", true) == 0)
					{
						HookSize = HookPointSize.LargeDoor;
					}
					else if(String.Compare(sDoorSize, "CGT", true) == 0)
					{
						HookSize = HookPointSize.GateDoor;
					}
					else
					{
						// An unrecognised size code, like a name the size pattern cannot match,
						// falls back to StandardDoor.
						HookSize = HookPointSize.StandardDoor;
					}
				}
				else
				{
					HookSize = HookPointSize.StandardDoor;
				}
			}
		}
	}

	/// <summary>
	/// Adds a fixed 32-byte zero-terminated name after the 8-byte type/size prefix.
	/// </summary>
	public abstract class MDBNamedPacket : MDBPacket
	{
		// members to pull out
		public string Name { get { return m_sName; } set { m_sName = value; } }

		// locals
		private string m_sName = string.Empty;
		
		public MDBNamedPacket(FourCC cType, int iOffset, ushort usMajorVersion, ushort usMinorVersion) : 
            base(cType, iOffset, usMajorVersion, usMinorVersion) { }

		public override void Load(BinaryReader cReader, MDBFileLoadFlags eFlags) 
		{
			base.Load(cReader, eFlags);
			
			// some data
			m_sName = CommonUtils.ConvertZeroTerminatedBytesToString(cReader.ReadBytes(32));
		}

		public override void Save(BinaryWriter cWriter)
		{
			base.Save(cWriter);
			// Pads with NUL characters and cuts to 32 characters, so longer names lose their tail
			// when saved.
			cWriter.Write(CommonUtils.ConvertStringToBytes(m_sName.PadRight(32, '\0').Substring(0, 32)));
		}

		public override int GetParsedDataSize()
		{
			return 32 + base.GetParsedDataSize();
		}
	}
	
	/// <summary>
	/// Base for every packet; it reads and writes the 8-byte type/size prefix and can hold the
	/// bytes no subclass parses.
	/// </summary>
	public class MDBPacket : IDisposable
	{
		private FourCC m_cType;
		/// <summary>
		/// Absolute stream position where the packet's type field begins.
		/// </summary>
		private int m_iOffset;
		/// <summary>
		/// Size stored in the packet's prefix; it counts the bytes after the 8-byte prefix.
		/// </summary>
		private int m_iSize;
		/// <summary>
		/// Length of the retained trailing bytes; Save adds it to the parsed size when writing the
		/// prefix.
		/// </summary>
		private int m_iRemainingDataSize;
		private ushort m_usMajorVersion;
        private ushort m_usMinorVersion;
		private byte[] m_bData;

        public FourCC PacketType { get { return m_cType; } }
		public ushort MajorVersion { get { return m_usMajorVersion; } set { m_usMajorVersion = value; } }
        public ushort MinorVersion { get { return m_usMinorVersion; } set { m_usMinorVersion = value; } }

        public MDBPacket(FourCC cType, int iOffset, ushort usMajorVersion, ushort usMinorVersion)
		{
			m_cType = cType;
			m_iOffset = iOffset;
			m_usMajorVersion = usMajorVersion;
			m_usMinorVersion = usMinorVersion;
		}

		public void Dispose()
		{
			m_bData = null;
		}

		public virtual void Load(BinaryReader cReader, MDBFileLoadFlags eFlags)
		{
			// Seeking here makes each packet read from its own start regardless of where the
			// reader was.
			cReader.BaseStream.Position = m_iOffset;

			// verify the type
			FourCC cType = new FourCC(); cType.IntValue = cReader.ReadInt32();
			// A mismatch throws a plain Exception, which Open(Stream) does not catch.
			if(cType.IntValue != m_cType.IntValue)
			{
				throw(new Exception("Type stored with packet is not the same as the type in the packet table"));
			}

			// get the packet size
			m_iSize = cReader.ReadInt32();
		}

		public virtual void Save(BinaryWriter cWriter)
		{
			cWriter.Write(m_cType.IntValue);
			// Example: 84 parsed bytes plus 16 retained bytes writes a size of 100, matching a
			// packet loaded with that size.
			cWriter.Write(GetParsedDataSize() + m_iRemainingDataSize);
		}

		public virtual int GetParsedDataSize()
		{
			return 0;
		}

		/// <summary>
		/// Excludes the 8-byte prefix; MDBFile.Save adds it when computing offsets.
		/// </summary>
		public int GetTotalDataSize()
		{
			return GetParsedDataSize() + (m_bData != null ? m_bData.Length : 0);
		}

		public void LoadRemainingData(BinaryReader cReader)
		{
			// Example: offset 100, stored size 90 and reader at 140 after parsing: 40 bytes
			// consumed, 8 of them the prefix, so 90 - 40 + 8 = 58 bytes remain.
			long lRemainingDataSize = (long)m_iSize - (cReader.BaseStream.Position - m_iOffset) + 8;
			if((lRemainingDataSize < 0) || (lRemainingDataSize > cReader.BaseStream.Length - cReader.BaseStream.Position))
			{
				throw(new EndOfStreamException());
			}
			m_iRemainingDataSize = (int)lRemainingDataSize;
			m_bData = cReader.ReadBytes(m_iRemainingDataSize);
		}

		/// <summary>
		/// Writes nothing for packets loaded without the resave flag or built in code.
		/// </summary>
		public void SaveRemainingData(BinaryWriter cWriter)
		{
			if(m_bData != null)
			{
				cWriter.Write(m_bData);
			}
		}
	}

	public class MDBPacketCollection : OEICollectionWithEvents
	{
		/// <summary>
		/// Returns the first named packet of the given type whose name matches ignoring case;
		/// unnamed packets are skipped, and null means no match.
		/// </summary>
		public MDBPacket this[string sName, FourCC cType]
		{
			get
			{
				foreach(MDBPacket cPacket in this)
				{
					if(cPacket.PacketType != cType)
						continue;

					if(cPacket is MDBNamedPacket)
					{
						if(string.Compare(((MDBNamedPacket)cPacket).Name, sName, true) == 0)
						{
							return cPacket;
						}
					}
				}
				return null;
			}
		}

		// properties
		public MDBPacket this[int iIndex]
		{
			// The as cast yields null if the underlying list holds something that is not an
			// MDBPacket.
			get {return List[iIndex] as MDBPacket;}
		}

		// methods
		public int Add(MDBPacket cPacket) 
		{
			return List.Add(cPacket);
		}
		
		/// <summary>
		/// Returns the argument whether or not it was in the collection.
		/// </summary>
		public MDBPacket Remove(MDBPacket cPacket) 
		{
			if(List.Contains(cPacket) == true)
				List.Remove(cPacket);
			return cPacket;
		}
		
		public MDBPacket Remove(int iIndex) 
		{
			MDBPacket cItem = this[iIndex];
			List.RemoveAt(iIndex);
			return cItem;
		}

		// specific functions
		public bool Contains(MDBPacket cPacket)
		{
			return List.Contains(cPacket);
		}

		/// <summary>
		/// Matches names ignoring case and across all packet types; part lookups in MDBFile rely on
		/// this.
		/// </summary>
		public bool Contains(string sName)
		{
			foreach(MDBPacket cPacket in this)
			{
				if(cPacket is MDBNamedPacket)
				{
					if(string.Compare(((MDBNamedPacket)cPacket).Name, sName, true) == 0)
					{
						return true;
					}
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Pairs a table entry's type and offset with the packet read for it; Open leaves Packet null
	/// for filtered-out entries.
	/// </summary>
	struct MDBPacketTableTuple
	{
		private MDBPacket m_cPacket;
		private FourCC m_cType;
		private int m_iOffset;

		public FourCC PacketType { get { return m_cType; } set { m_cType = value; } }
		public int Offset { get { return m_iOffset; } set { m_iOffset = value; } }
		public MDBPacket Packet { get { return m_cPacket; } set { m_cPacket = value; } }
	}

	/// <summary>
	/// Layout after the name: three 32-byte texture names, a fourth from minor version 11, two
	/// colors, specular value and power, flags, vertex and face counts, then vertices from minor
	/// version 12.
	/// </summary>
	public class MDBRigidPacket : MDBNamedPacket, IMDBModelPacket
	{
		private string m_sTextureName = string.Empty;
		private string m_sNormalMapName = string.Empty;
		private string m_sTintMapName = string.Empty;
		private string m_sGlowMapName = string.Empty;
		private Vector3 m_cDiffuseColor = Vector3.Zero;
		private Vector3 m_cSpecularColor = Vector3.Zero;
		private float m_fSpecularValue;
		private float m_fSpecularPower;
		private uint m_uiFlags;
		private int m_iVertexCount;
		private int m_iFaceCount;

		// the following may not exist
		private MDBRigidVertexNTB[] m_cVertices = null;

		public string TextureName { get { return m_sTextureName; } set { m_sTextureName = value; } }
		public string NormalMapName { get { return m_sNormalMapName; } set { m_sNormalMapName = value; } }
		public string TintMapName { get { return m_sTintMapName; } set { m_sTintMapName = value; } }
		public string GlowMapName { get { return m_sGlowMapName; } set { m_sGlowMapName = value; } }
		public Vector3 DiffuseColor { get { return m_cDiffuseColor; } set { m_cDiffuseColor = value; } }
		public Vector3 SpecularColor { get { return m_cSpecularColor; } set { m_cSpecularColor = value; } }
		public float SpecularValue { get { return m_fSpecularValue; } set { m_fSpecularValue = value; } }
		public float SpecularPower { get { return m_fSpecularPower; } set { m_fSpecularPower = value; } }
		public uint Flags { get { return m_uiFlags; } set { m_uiFlags = value; } }
		public int VertexCount { get { return m_iVertexCount; } set { m_iVertexCount = value; } }
		public int FaceCount { get { return m_iFaceCount; } set { m_iFaceCount = value; } }
        		
		public MDBRigidPacket(FourCC cType, int iOffset, ushort usMajorVersion, ushort usMinorVersion) : 
            base(cType, iOffset, usMajorVersion, usMinorVersion) { }

		public override void Load(BinaryReader cReader, MDBFileLoadFlags eFlags) 
		{
			base.Load(cReader, eFlags);
			
			m_sTextureName = CommonUtils.ConvertZeroTerminatedBytesToString(cReader.ReadBytes(32));
			m_sNormalMapName = CommonUtils.ConvertZeroTerminatedBytesToString(cReader.ReadBytes(32));
			m_sTintMapName = CommonUtils.ConvertZeroTerminatedBytesToString(cReader.ReadBytes(32));
			// Version checks use the packet's MinorVersion, which ReadPacket copies from the file
			// header.
			if( MinorVersion >= 11 )
			{
				m_sGlowMapName = CommonUtils.ConvertZeroTerminatedBytesToString(cReader.ReadBytes(32));
			}
			
			m_cDiffuseColor = CommonUtils.ReadVector3(cReader);
			m_cSpecularColor = CommonUtils.ReadVector3(cReader);
			m_fSpecularValue = cReader.ReadSingle();
			m_fSpecularPower = cReader.ReadSingle();
			m_uiFlags = cReader.ReadUInt32();
			m_iVertexCount = cReader.ReadInt32();
			m_iFaceCount = cReader.ReadInt32();

			// The Minimal flag skips the vertices; anything after the parsed fields is kept only
			// if LoadRemainingData runs.
			if((MinorVersion >= 12 ) && ((eFlags & MDBFileLoadFlags.Minimal) == 0))
			{
				// A negative count or one larger than the bytes left cannot be valid, so
				// EndOfStreamException lets Open(Stream) empty the collection.
				if((m_iVertexCount < 0) || (m_iVertexCount > cReader.BaseStream.Length - cReader.BaseStream.Position))
				{
					throw(new EndOfStreamException());
				}
				m_cVertices = new MDBRigidVertexNTB[m_iVertexCount];
				for(int i=0; i<m_iVertexCount; i++)
				{
					m_cVertices[i].ReadFrom(cReader);
				}
			}			
		}

        public override void Save(BinaryWriter cWriter)
		{
			base.Save(cWriter);
			cWriter.Write(CommonUtils.ConvertStringToBytes(TextureName.PadRight(32, '\0').Substring(0, 32)));
			cWriter.Write(CommonUtils.ConvertStringToBytes(NormalMapName.PadRight(32, '\0').Substring(0, 32)));
			cWriter.Write(CommonUtils.ConvertStringToBytes(TintMapName.PadRight(32, '\0').Substring(0, 32)));
			if( MinorVersion >= 11 )
			{
				cWriter.Write(CommonUtils.ConvertStringToBytes(GlowMapName.PadRight(32, '\0').Substring(0, 32)));
			}
			CommonUtils.WriteVector3(cWriter, DiffuseColor);
			CommonUtils.WriteVector3(cWriter, SpecularColor);
			cWriter.Write(m_fSpecularValue);
			cWriter.Write(m_fSpecularPower);
			cWriter.Write(m_uiFlags);
			cWriter.Write(m_iVertexCount);
			cWriter.Write(m_iFaceCount);
			// Vertices are written only when they were loaded; the stored vertex count is written
			// either way.
			if((MinorVersion >= 12 ) && (m_cVertices != null))
			{
				for(int i=0; i<m_cVertices.Length; i++)
				{
					m_cVertices[i].WriteTo(cWriter);
				}
			}			
		}

		/// <summary>
		/// Returns a zero box when no vertices were loaded. Example: vertices (1,2,3) and (-1,5,0)
		/// give min (-1,2,0) and max (1,5,3).
		/// </summary>
		public void CalculateBoundingBox(out Vector3 cMin, out Vector3 cMax)
		{
			cMin = Vector3.Zero;
			cMax = Vector3.Zero;
			if(m_cVertices != null)
			{
				// Starting at the extremes lets the first vertex set both corners; with an empty
				// vertex array the corners stay at float.MaxValue and float.MinValue.
				cMin.X = cMin.Y = cMin.Z = float.MaxValue;
				cMax.X = cMax.Y = cMax.Z = float.MinValue;
				
				for(int i=0; i<m_cVertices.Length; i++)
				{
					cMin = Vector3.Min(cMin, m_cVertices[i].Position);
					cMax = Vector3.Max(cMax, m_cVertices[i].Position);
				}
			}	
		}

		public override int GetParsedDataSize()
		{
			return base.GetParsedDataSize();
		}
	}
}
