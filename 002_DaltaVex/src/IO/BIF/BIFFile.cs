/*
 * Reads a BIF archive's header and its variable and fixed resource tables into two hashtables
 * keyed by resource ID, and keeps the stream open so that resource bytes are read only when first
 * requested. Each resource ID carries this archive's index from the KEY file in its upper bits,
 * and each table entry is linked to its KEY entry. Writing back is a two-step sequence:
 * SynchronizeResources renumbers the entries and lays out new offsets while remembering the old
 * ones, then Save writes the header, the tables and the data. Unloaded entries are read from their
 * old offsets and released again after they are written.
 */
using System;
using System.IO;
using System.Collections;
using System.Diagnostics;

namespace DaltaVex.IO.BIF
{
	internal class BIFFile
	{
		/// <summary>
		/// Header holding the table counts and offset; Save overwrites those fields from the
		/// current tables.
		/// </summary>
		private BIFHeader m_cFileHeader = new BIFHeader();

		// Using a small prime number for the initial size (instead of default, or double)
		// should speed the initial load by preventing resizing, while still minimizing wasted space.
		private Hashtable            m_cVariableResources  = new Hashtable(773);
		private Hashtable            m_cFixedResources     = new Hashtable(773);
		/// <summary>
		/// Supplies this archive's index through BifIndex and the KEY entry for each resource; Open
		/// needs a non-null key.
		/// </summary>
		private KEYFile              m_cKEYFile            = null;
		/// <summary>
		/// Left open after Open so that LoadResource can seek into it later; it is null after
		/// Close, and unloaded resources then cannot be read.
		/// </summary>
		private Stream               m_cStream             = null;

		/// <summary>
		/// Looks the ID up in the variable table first and then the fixed table, returns null when
		/// it is in neither, and reads the bytes at the entry's current Offset on first access.
		/// </summary>
		public byte[] this[ uint uiResourceID ]
		{
			get
			{
				BIFResourceEntry cEntry = this.FindResource( uiResourceID );

				if ( cEntry == null )
				{
					return null;
				}
				else
				{
					if ( cEntry.Loaded )
					{
						return cEntry.Data;
					}
					else
					{
						this.LoadResource( cEntry, false );
						return cEntry.Data;
					}
				}
			}
			set
			{
				// Replacing data also updates Size, so that SynchronizeResources and Save lay out
				// the new length.
				BIFResourceEntry cEntry = this.FindResource( uiResourceID );

				if ( cEntry != null )
				{
					cEntry.Data = value;
					cEntry.Size = (uint)value.Length;
				}
				else
				{
					//Must add new resources through AddResource(), because we
					//don't know which file to put this resource into.
					Debug.Assert( false, "Only existing resources can be set." );
				}
			}
		}

		public BIFHeader FileHeader
		{
			get
			{
				return m_cFileHeader;
			}
		}

		public KEYFile Key
		{
			get { return m_cKEYFile; }
			set { m_cKEYFile = value; }
		}

		public int VariableResourceCount
		{
			get { return m_cVariableResources.Count; }
		}

		public int FixedResourceCount
		{
			get { return m_cFixedResources.Count; }
		}

		/// <summary>
		/// Any failure to open or parse is caught here and reported only through Debug.Assert, so
		/// the caller gets no exception.
		/// </summary>
		public void Open( string sFilename, KEYFile pKey )
		{
			try
			{
			FileStream cStream = new FileStream( sFilename, FileMode.Open, FileAccess.Read, FileShare.Read );
			Open( cStream, pKey );
			}
			catch ( Exception e )
			{
				Debug.Assert( false, "Could not open BIFFile: " + e.Message );
			}
		}

		public void Open( Stream cStream, KEYFile pKey )
		{
			m_cKEYFile = pKey;
			m_cStream = cStream;

			// The reader is not disposed, because disposing it would close the stream that later
			// lazy loads depend on.
			BinaryReader cReader = new BinaryReader( cStream );

			//Read the file header
			m_cFileHeader.Load( cReader );

			//Read the variable tables
			cStream.Seek( m_cFileHeader.VariableTableOffset, SeekOrigin.Begin );

			m_cVariableResources.Clear();
			for ( int i = 0; i < m_cFileHeader.VariableResourceCount; i++ )
			{
				BIFVariableResourceEntry varres = new BIFVariableResourceEntry();
				varres.Load( cReader );

				// Keeps the low 20 bits as the index inside the archive and puts the archive index
				// above them; for example, archive index 2 and local index 5 give (2 << 20) | 5 =
				// 0x200005.
				varres.ID &= 0xFFFFF;
				varres.ID |= (uint)( pKey.BifIndex( this ) << 20 );

				varres.KeyEntry = pKey.FindResource( varres.ID );
				m_cVariableResources.Add( varres.ID, varres );
			}

			//Read the fixed tables
			m_cFixedResources.Clear();
			for ( int i = 0; i < m_cFileHeader.FixedResourceCount; i++ )
			{
				BIFFixedResourceEntry fixres = new BIFFixedResourceEntry();
				fixres.Load( cReader );

				// A fixed entry is first looked up by the ID exactly as stored, and only if the
				// KEY file has no entry for it is the ID rebuilt with this archive's index in the
				// upper bits.
				fixres.KeyEntry = pKey.FindResource( fixres.ID );
				if ( fixres.KeyEntry == null )
				{
					// In Dragon Age: Origins, resources in BIFs are indexed incrementally.
					fixres.ID &= 0xFFFFF;
					fixres.ID |= (uint)( pKey.BifIndex( this ) << 20 );

					fixres.KeyEntry = pKey.FindResource( fixres.ID );
				}

				// Hashtable.Add throws on a duplicate ID, so a table with two entries that resolve
				// to the same ID makes Open fail.
				m_cFixedResources.Add( fixres.ID, fixres );
			}

			//Leave the file open and delay loading of the resources
			//into memory beyond the initial read of compressed data.
			//Must call Close() to close the filestream.
		}

		public void Close()
		{
			if ( m_cStream != null )
			{
				m_cStream.Close();
			}
			m_cStream = null;
		}

		public void Save( string sFilename )
		{
			FileStream cStream = Utils.CommonUtils.CreateWriteStreamOverwriteReadOnly( sFilename,
				FileMode.Create, FileAccess.Write, FileShare.None );

			Save( cStream );

			cStream.Close();
		}

		public void Save( Stream cStream )
		{
			BinaryWriter cWriter = new BinaryWriter( cStream );

			//Write the header
			m_cFileHeader.VariableResourceCount = (uint)m_cVariableResources.Count;
			m_cFileHeader.FixedResourceCount = (uint)m_cFixedResources.Count;
			// The tables follow the 20-byte header directly, so the offset is fixed rather than
			// taken from the loaded header.
			m_cFileHeader.VariableTableOffset = 20; //20 is the size of the header;
			m_cFileHeader.Save( cWriter );

			//Write the tables
			foreach ( BIFVariableResourceEntry cTable in m_cVariableResources.Values )
			{
				cTable.Save( cWriter );
			}

			foreach ( BIFFixedResourceEntry cTable in m_cFixedResources.Values )
			{
				cTable.Save( cWriter );
			}

			//Write the data to the file
			foreach ( BIFVariableResourceEntry entry in m_cVariableResources.Values )
			{
				// Entries that were not in memory before saving are loaded only for the write and
				// flushed afterwards, which keeps memory use the same as before the save.
				bool loaded = entry.Loaded;
				if ( !loaded )
				{
					// OldOffset is assigned only in SynchronizeResources, so that method has to
					// run before Save for unloaded entries to be read from their position in the
					// source stream.
					LoadResource( entry, true ); //Use identical offset
				}
				cWriter.Write( entry.Data );
				if ( !loaded )
				{
					entry.FlushData();
				}
			}

			foreach ( BIFFixedResourceEntry entry in m_cFixedResources.Values )
			{
				bool loaded = entry.Loaded;
				if ( !loaded )
				{
					LoadResource( entry, true ); //Use identical offset
				}
				cWriter.Write( entry.Data );
				if ( !loaded )
				{
					entry.FlushData();
				}
			}
		}

		public void SynchronizeResources()
		{
			//Write out offsets
			uint offset = (uint)( 20 + ( this.m_cVariableResources.Count * 16 ) + ( this.m_cFixedResources.Count * 20 ) );
			uint count = 0;
			int biffile = Key.BifIndex( this );

			// Save enumerates the same hashtables in the same order, so the offsets assigned here
			// match the order in which the data is written, as long as no resource is added or
			// removed between the two calls.
			foreach ( BIFVariableResourceEntry entry in this.m_cVariableResources.Values )
			{
				// The new ID is this archive's index shifted into the upper bits plus a running
				// counter, and it is copied to the KEY entry so that the KEY file points to the
				// new position.
				entry.ID = (uint)( ( biffile << 20 ) + count );	// Assumes biffile <= 4096 and count <= 1,048,576
				entry.KeyEntry.ResourceID = entry.ID;

				entry.ID = ( count << 20 ) + count; // Assumes count <= 4096

				// The current offset is kept as OldOffset because the bytes still sit there in the
				// open stream until Save reads them.
				entry.OldOffset = entry.Offset;
				entry.Offset = offset;
				entry.Size = entry.CalculateResourceSize();
				offset += entry.Size;

				++count;
			}

			foreach ( BIFFixedResourceEntry entry in this.m_cFixedResources.Values )
			{
				entry.ID = (uint)( ( biffile << 20 ) + count );
				entry.KeyEntry.ResourceID = entry.ID;

				entry.OldOffset = entry.Offset;
				// Fixed entries continue the same counter and the same running offset after the
				// variable entries, matching the order in which Save writes them.
				entry.Offset = offset;
				entry.Size = entry.CalculateResourceSize();
				offset += entry.Size;

				++count;
			}
		}

		private BIFResourceEntry FindResource( uint uiResourceID )
		{
			// The Hashtable indexer returns null for a missing key, which lets this fall through
			// to the fixed table and finally return null.
			BIFResourceEntry entry = (BIFResourceEntry)(m_cVariableResources[uiResourceID]);

			if ( entry != null )
			{
				return entry;
			}
			else
			{
				return (BIFResourceEntry)(m_cFixedResources[uiResourceID]);
			}
		}

		internal void FlushResource( uint uiResourceID )
		{
			BIFResourceEntry cEntry = this.FindResource( uiResourceID );
			if ( cEntry != null )
			{
				cEntry.FlushData();
			}
		}

		internal bool IsResourceLoaded( uint uiResourceID )
		{
			BIFResourceEntry cEntry = this.FindResource( uiResourceID );
			if ( cEntry != null )
			{
				return cEntry.Loaded;
			}
			return false;
		}

		private void LoadResource( BIFResourceEntry cEntry, bool bUseOldOffset )
		{
			// Entries that came from a separate disk file are read whole from that file, and their
			// Size is reset to the file length; all other entries are read from the archive
			// stream.
			if ( !cEntry.FromFile )
			{
				// With no open stream the entry is left unloaded, so the indexer then returns null
				// data.
				if ( m_cStream != null )
				{
					if ( !bUseOldOffset )
					{
						m_cStream.Seek( cEntry.Offset, SeekOrigin.Begin );
					}
					else
					{
						m_cStream.Seek( cEntry.OldOffset, SeekOrigin.Begin );
					}

					// Rejects an entry whose Size runs past the end of the stream before a buffer
					// of that size is allocated.
					if ( cEntry.Size > m_cStream.Length - m_cStream.Position )
					{
						throw new InvalidDataException( "BIF resource extends beyond the end of the file." );
					}

					byte[] buffer = new byte[cEntry.Size];

					m_cStream.Read( buffer, 0, buffer.Length );
					cEntry.Data = buffer;
				}
			}
			else
			{
				using ( FileStream fs = new FileStream( cEntry.DiskFilename, FileMode.Open, FileAccess.Read, FileShare.Read ) )
				{
					byte[] buffer = new byte[fs.Length];

					fs.Read( buffer, 0, buffer.Length );
					cEntry.Data = buffer;
					cEntry.Size = (uint)buffer.Length;
				}
			}
		}

		public void AddResource( BIFResourceEntry cEntry )
		{
			// Only variable entries can be added, keyed by their current ID, and a duplicate ID
			// makes Hashtable.Add throw.
			if ( cEntry is BIFVariableResourceEntry )
			{
				m_cVariableResources.Add( cEntry.ID, cEntry );
			}
			else
			{
				throw new Exception( "Fixed size resources not supported" );
			}
		}

		public void RemoveResource( uint uiResourceID )
		{
			if ( m_cVariableResources.Contains( uiResourceID ) )
			{
				m_cVariableResources.Remove( uiResourceID );
			}
			else
			{
				// Hashtable.Remove does nothing for a missing key, so removing an unknown ID is
				// silently ignored.
				m_cFixedResources.Remove( uiResourceID );
			}
		}

		public uint CalculateBifSize()
		{
			// Sums a base of 64, then 16 bytes per variable entry and 20 per fixed entry, then
			// each entry's computed data size; for example, 2 variable entries and 1 fixed entry
			// give 64 + 32 + 20 = 116 before any data.
			uint size = 64;
			size += (uint)( 16 * (uint)m_cVariableResources.Count );
			size += (uint)( 20 * (uint)m_cFixedResources.Count );
			foreach ( BIFVariableResourceEntry cEntry in m_cVariableResources.Values )
			{
				size += cEntry.CalculateResourceSize();
			}
			foreach ( BIFFixedResourceEntry cEntry in m_cFixedResources.Values )
			{
				size += cEntry.CalculateResourceSize();
			}
			return size;
		}
	}
}
