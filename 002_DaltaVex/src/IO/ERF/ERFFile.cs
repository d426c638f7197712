/*
 * Reads and writes an ERF archive, which is laid out as a 160-byte header, a table of localized
 * description strings, a key list of names and types, a resource list of offsets and sizes, and
 * then the data. Open parses these tables and pairs key i with resource entry i to build
 * ERFResource objects that point back to this file. In demand-load mode the stream is kept open
 * and each resource reads its bytes on first access; otherwise every resource is read at once and
 * the stream is closed. Save recomputes every offset from the current resources and strings,
 * writes each block in order, and checks each block's end position with Debug.Assert.
 */
using System;
using System.IO;
using System.Collections;
using System.Diagnostics;

using DaltaVex.Utils;
using static DaltaVex.Utils.BWLanguages;

namespace DaltaVex.IO.ERF
{
	namespace File
	{
		internal class ERFKeyInfo
		{
			private DaltaVex.Utils.OEIResRef m_cResRef = new DaltaVex.Utils.OEIResRef();
			private uint m_uiResourceID;
			private ushort m_usResourceType;
			/// <summary>
			/// Kept from Load so that Save writes back the same two padding bytes.
			/// </summary>
			private byte[] m_bUnused = new byte[2];

			public DaltaVex.Utils.OEIResRef ResRef
			{
				get { return m_cResRef; }
				set { m_cResRef = value; }
			}

			public uint ResourceID
			{
				get { return m_uiResourceID; }
				set { m_uiResourceID = value; }
			}

			public ushort ResourceType
			{
				get { return m_usResourceType; }
				set { m_usResourceType = value; }
			}

			public void Load(BinaryReader cReader, bool bOld16Size)
			{
				// The flag selects the narrower name width used by the older format version, so
				// keys are read at the width the header declares.
				m_cResRef.Load(cReader, false, bOld16Size);
				m_uiResourceID = cReader.ReadUInt32();
				m_usResourceType = cReader.ReadUInt16();
				m_bUnused = cReader.ReadBytes(2);
			}

			public void Save(BinaryWriter cWriter, bool bOld16Size)
			{
				m_cResRef.Save(cWriter, false, bOld16Size);
				cWriter.Write(m_uiResourceID);
				cWriter.Write(m_usResourceType);
				cWriter.Write(m_bUnused);
			}
		}

		internal class ERFLocalizedString
		{
			private string m_sString = "";
			private BWLanguage m_eLanguage;

			public string Value
			{
				get { return m_sString; }
				set { m_sString = value; }
			}

			public BWLanguage Language
			{
				get { return m_eLanguage; }
				set { m_eLanguage = value; }
			}

			public void Load(BinaryReader cReader)
			{
				m_eLanguage = (BWLanguage)cReader.ReadUInt32();
				uint size = cReader.ReadUInt32();

				// The declared length is checked against the bytes left in the stream before
				// anything is read, so a corrupt length fails cleanly instead of producing a short
				// read.
				if (size > cReader.BaseStream.Length - cReader.BaseStream.Position)
				{
					throw new InvalidDataException("ERF localized string extends beyond the end of the file.");
				}

				// A zero length yields an empty string without reading anything.
				if (size == 0)
				{
					m_sString = string.Empty;
				}
				else
				{
					byte[] bytes = cReader.ReadBytes((int)size);
					m_sString = CommonUtils.ConvertByteToString(bytes);
				}
			}

			public void Save(BinaryWriter cWriter)
			{
				cWriter.Write((int)m_eLanguage);
				cWriter.Write(m_sString.Length);

				byte[] bytes = CommonUtils.ConvertStringToBytes(m_sString);
				cWriter.Write(bytes);
			}
		}

		/// <summary>
		/// Because this is a struct, Open calls Load directly on the array element so that the
		/// fields are filled in place and not on a copy.
		/// </summary>
		internal struct ERFResourceInfo
		{
			private uint m_uiResourceOffset;
			private uint m_uiResourceSize;

			public uint ResourceOffset
			{
				get { return m_uiResourceOffset; }
				set { m_uiResourceOffset = value; }
			}

			public uint ResourceSize
			{
				get { return m_uiResourceSize; }
				set { m_uiResourceSize = value; }
			}

			public void Load(BinaryReader cReader)
			{
				m_uiResourceOffset = cReader.ReadUInt32();
				m_uiResourceSize = cReader.ReadUInt32();
			}

			public void Save(BinaryWriter cWriter)
			{
				cWriter.Write(m_uiResourceOffset);
				cWriter.Write(m_uiResourceSize);
			}
		}
	}

	public class ERFFile
		: IDisposable
	{
		#region Data Members
		/// <summary>
		/// Stays null unless the archive was opened in demand-load mode, in which case resources
		/// read their bytes from it.
		/// </summary>
		private Stream m_cOpenStream = null;

		private ERFHeader			m_cFileHeader			= new ERFHeader();

		/// <summary>
		/// Holds ERFLocalizedString objects, one per language entry of the string table, and Save
		/// writes them in list order.
		/// </summary>
		private ArrayList			m_cLocalizedStrings		= new ArrayList();
		private ERFResourceCollection	m_cResources			= new ERFResourceCollection();

		// Filename
		private string m_sFilename  = String.Empty;
		#endregion

		#region Public Properties
		public ERFResource this[ string sFilename ]
		{
			get
			{
				// Splits the name at the last dot; for example, "door.utd" gives the extension
				// "utd" and the resref "door", while a name with no dot gives the whole name for
				// both parts.
				int iIndex     = sFilename.LastIndexOf( '.' );
				string sExt    = sFilename.Substring( iIndex + 1, sFilename.Length - iIndex - 1 );
				string sResRef = iIndex < 0 ? sFilename : sFilename.Substring( 0, iIndex );

				foreach ( ERFResource cRes in m_cResources )
				{
					// Matching ignores case on both parts and returns the first resource that
					// matches, loading its data if needed.
					if ( String.Compare( cRes.Extension, sExt, true ) == 0 &&
						String.Compare( cRes.ResRef.Value, sResRef, true ) == 0 )
					{
						if ( !cRes.Loaded )
						{
							// The stream is only set in demand-load mode; in the other mode every
							// resource is already loaded, so this branch is never reached.
							cRes.LoadData( new BinaryReader( m_cOpenStream ) );
						}

						return cRes;
					}
				}

				return null;
			}
		}

		public ERFHeader FileHeader
		{
			get { return m_cFileHeader; }
		}

		public ERFResourceCollection Resources
		{
			get { return m_cResources; }
		}

		internal Stream Stream
		{
			get { return m_cOpenStream; }
		}

		public string Filename
		{
			get { return m_sFilename; }
			set { m_sFilename = value; }
		}
		#endregion

		#region Construction
		public ERFFile()
		{
		}

		public ERFFile( string sFilename, bool bDemandLoad )
		{
			Open( sFilename, bDemandLoad );
		}
		#endregion

		#region Public Methods
		public void Dispose()
		{
			Dispose( true );
		}

		public void Dispose( bool bDisposing )
		{
			// Closes the stream only when it was kept open for demand loading.
			if ( bDisposing && m_cOpenStream != null )
			{
				m_cOpenStream.Close();
			}
			GC.SuppressFinalize( this );
		}

		public void Open( string sFilename, bool bDemandLoad )
		{
			Filename = sFilename;

			FileStream cStream = new FileStream( sFilename, FileMode.Open, FileAccess.Read, FileShare.Read );
			Open( cStream, bDemandLoad );

			//Don't close the file until the data is loaded.
			if ( bDemandLoad == false )
			{
				cStream.Close();
				cStream.Dispose();
			}
		}

		public void Open( Stream cStream, bool bDemandLoad )
		{
			BinaryReader cReader = new BinaryReader( cStream );

			m_cFileHeader.Load( cReader );

			long lStreamLength = cStream.Length;
			// The count is widened to long so the multiplication cannot overflow; for example, 10
			// files need 80 bytes of resource list after OffsetToResourceList.
			if ( m_cFileHeader.OffsetToResourceList > lStreamLength ||
				(long)m_cFileHeader.FileCount * 8 > lStreamLength - m_cFileHeader.OffsetToResourceList )
			{
				throw new InvalidDataException( "ERF resource list extends beyond the end of the file." );
			}

			cStream.Seek( m_cFileHeader.OffsetToStringTable, SeekOrigin.Begin );
			m_cLocalizedStrings.Clear();
			for ( int i = 0; i < m_cFileHeader.LanguageCount; i++ )
			{
				File.ERFLocalizedString cLocalizedString = new File.ERFLocalizedString();
				cLocalizedString.Load( cReader );
				m_cLocalizedStrings.Add( cLocalizedString );
			}

			File.ERFKeyInfo[] pKeyInfo				= new File.ERFKeyInfo[m_cFileHeader.FileCount];
			// The header version decides the name width used when reading the keys.
			bool bOld16Size                      = m_cFileHeader.Has16CharResrefs;
			
			cStream.Seek( m_cFileHeader.OffsetToKeyList, SeekOrigin.Begin );
			for ( int i = 0; i < m_cFileHeader.FileCount; i++ )
			{
				pKeyInfo[i] = new File.ERFKeyInfo();				
				pKeyInfo[i].Load( cReader, bOld16Size );
			}

			File.ERFResourceInfo[] pResourceInfo	= new File.ERFResourceInfo[m_cFileHeader.FileCount];

			cStream.Seek( m_cFileHeader.OffsetToResourceList, SeekOrigin.Begin );
			for ( int i = 0; i < m_cFileHeader.FileCount; i++ )
			{
				pResourceInfo[i] = new File.ERFResourceInfo();
				pResourceInfo[i].Load( cReader );
			}

			// Earlier contents are cleared, so opening replaces the resources instead of adding to
			// them.
			m_cResources.Clear();
			// Key i and resource entry i describe the same resource, so the two tables are joined
			// by position.
			for ( int i = 0; i < m_cFileHeader.FileCount; i++ )
			{
				ERFResource cResource = new ERFResource();
				cResource.ResRef = pKeyInfo[i].ResRef;
				cResource.ResourceType = pKeyInfo[i].ResourceType;
				cResource.ResourceOffset = pResourceInfo[i].ResourceOffset;
				cResource.ResourceSize = pResourceInfo[i].ResourceSize;
				cResource.File = this;

				m_cResources.Add( cResource );
			}

			//Leave the file open and delay loading of the resources
			//into memory beyond the initial read of compressed data.
			//Must call Close() to close the filestream.
			if ( bDemandLoad == true )
			{
				m_cOpenStream = cStream;
			}
			else
			{
				for ( int i = 0; i < m_cResources.Count; i++ )
				{
					m_cResources[i].LoadData( cReader );
				}
			}
		}

		public void Save( string sFilename )
		{
			Filename = sFilename;

			using ( FileStream cStream = CommonUtils.CreateWriteStreamOverwriteReadOnly( sFilename,
				FileMode.Create, FileAccess.Write, FileShare.None ) )
			{
				Save( cStream );
				cStream.Close();
			}
		}

		public void Save( FileStream cStream )
		{
			BinaryWriter cWriter = new BinaryWriter( cStream );

			// A file name containing ".HAK" in any case sets the type tag to "HAK "; otherwise the
			// type already in the header is kept.
			if ( cStream.Name.ToUpper( System.Globalization.CultureInfo.InvariantCulture ).Contains( ".HAK" ) )
			{
				m_cFileHeader.FileType = "HAK ";
			}

			m_cFileHeader.LanguageCount = (uint)m_cLocalizedStrings.Count;
			m_cFileHeader.StringTableSize = 0;

			for ( int i = 0; i < m_cFileHeader.LanguageCount; i++ )
			{
				// Each string takes 8 bytes for its language and length fields plus its character
				// count.
				m_cFileHeader.StringTableSize += (uint)( 8 + ( (File.ERFLocalizedString)m_cLocalizedStrings[i] ).Value.Length );
			}

			m_cFileHeader.FileCount = (uint)m_cResources.Count;
			// The offsets follow from the block sizes; for example, one string of 5 characters
			// gives 13 bytes, so the keys start at 173, two resources at 40 bytes each put the
			// resource list at 253, and the data starts at 253 + 16 = 269.
			m_cFileHeader.OffsetToStringTable = 160;
			m_cFileHeader.OffsetToKeyList = 160 + m_cFileHeader.StringTableSize;
			m_cFileHeader.OffsetToResourceList = (uint)( m_cFileHeader.OffsetToKeyList + ( 40 * m_cResources.Count ) );

			// The build date is stored as years since 1900 and the day of the year.
			m_cFileHeader.BuildYear = (uint)( DateTime.Now.Year - 1900 );
			m_cFileHeader.BuildDay = (uint)DateTime.Now.DayOfYear;

			m_cFileHeader.Save( cWriter );
			Debug.Assert( cWriter.BaseStream.Position == 160,
				"ERF File Header not written out in correct block size." );

			for ( int i = 0; i < m_cLocalizedStrings.Count; i++ )
			{
				( (File.ERFLocalizedString)m_cLocalizedStrings[i] ).Save( cWriter );
			}
			Debug.Assert( cWriter.BaseStream.Position == m_cFileHeader.OffsetToKeyList,
				"ERF Localized String Block not written out in correct block size." );

			File.ERFKeyInfo[] pKeyEntries = new File.ERFKeyInfo[m_cResources.Count];
			File.ERFResourceInfo[] pResourceEntries = new File.ERFResourceInfo[m_cResources.Count];

			// Resource IDs are renumbered from 0 in collection order, and each data offset
			// advances by the previous resource's size.
			uint uiResourceID = 0;
			uint uiOffset = (uint)( m_cFileHeader.OffsetToResourceList + ( 8 * m_cResources.Count ) );
			for ( int i = 0; i < m_cResources.Count; i++ )
			{
				pKeyEntries[i] = new File.ERFKeyInfo();
				pResourceEntries[i] = new File.ERFResourceInfo();

				ERFResource cRes = m_cResources[i];

				pKeyEntries[i].ResourceID = uiResourceID++;
				pKeyEntries[i].ResourceType = cRes.ResourceType;
				pKeyEntries[i].ResRef = cRes.ResRef;

				pResourceEntries[i].ResourceOffset = uiOffset;
				pResourceEntries[i].ResourceSize = cRes.ResourceSize;

				// The offsets rely on ResourceSize matching the length of Data; the Data setter
				// and the DiskFilename setter keep the two in step.
				uiOffset += cRes.ResourceSize;
			}

			for ( int i = 0; i < m_cResources.Count; i++ )
			{
				// Keys are always written at the current name width, whatever width the file was
				// read with.
				pKeyEntries[i].Save( cWriter, false );
			}

			Debug.Assert( cWriter.BaseStream.Position == m_cFileHeader.OffsetToResourceList,
				"ERF Key Block not written out in correct block size." );

			for ( int i = 0; i < m_cResources.Count; i++ )
			{
				pResourceEntries[i].Save( cWriter );
			}

			Debug.Assert( cWriter.BaseStream.Position == m_cFileHeader.OffsetToResourceList + ( 8 * m_cResources.Count ),
				"ERF Resource List Block not written out in correct block size." );

			for ( int i = 0; i < m_cResources.Count; i++ )
			{
				bool bWasLoaded = m_cResources[i].Loaded;
				// Reading Data loads it from the open archive or from the resource's disk file if
				// needed, and data that was not loaded beforehand is flushed after being written.
				cWriter.Write( m_cResources[i].Data );
				if ( bWasLoaded == false )
				{
					m_cResources[i].FlushData();
				}
			}

			Debug.Assert( cWriter.BaseStream.Position == cStream.Length,
				"ERF Data Block not written out in correct block size." );
		}
		#endregion

		public void SetDescriptions( OEIExoLocString sDescriptions )
		{
			// Replaces all strings with one entry per BWLanguage value, in enum order, with each
			// text taken from the given localized string.
			this.m_cLocalizedStrings.Clear();
			foreach ( BWLanguage eLanguage in Enum.GetValues( typeof( BWLanguage ) ) )
			{
				File.ERFLocalizedString pString = new File.ERFLocalizedString();
				pString.Value = sDescriptions[eLanguage];
				pString.Language = eLanguage;
				this.m_cLocalizedStrings.Add( pString );
			}
		}
	}
}
