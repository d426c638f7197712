/*
 * Represents one resource entry in an ERF archive, with its name, type, offset and size, plus its
 * bytes loaded on demand. The bytes come either from the parent ERFFile's open stream at the
 * stored offset or, once DiskFilename is set, from a separate file on disk. Loaded simply means
 * the data is non-null, and FlushData releases it, so callers that load only to write, such as
 * ERFFile.Save and SaveData, flush again afterwards to restore the earlier state.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;

namespace DaltaVex.IO.ERF
{
	public class ERFResource
	{
		private DaltaVex.Utils.OEIResRef m_cResRef = new DaltaVex.Utils.OEIResRef();
		private ushort m_usResourceType;
		private uint m_uiResourceOffset;
		private uint m_uiResourceSize;
        private string m_sDiskFilename = string.Empty;

		private byte[] m_pData;
		private ERFFile m_pFile;

		public DaltaVex.Utils.OEIResRef ResRef
		{
			get { return m_cResRef; }
			set { m_cResRef = value; }
		}

		public string FullName
		{
			get { return Utils.CommonUtils.ConvertResRefAndTypeToFilename( ResRef, ResourceType ); }
		}

		public ushort ResourceType
		{
			get { return m_usResourceType; }
			set { m_usResourceType = value; }
		}

		[Browsable( false )]
		public string Extension
		{
			get { return Utils.ObleLorTypes.GetFileExtension( m_usResourceType ); }
			// The extension is converted to upper case before the type lookup.
			set { m_usResourceType = Utils.ObleLorTypes.GetResourceType( value.ToUpper() ); }
		}

		[Browsable( false )]
		public uint ResourceOffset
		{
			get { return m_uiResourceOffset; }
			set { m_uiResourceOffset = value; }
		}

		[Browsable( false )]
		public uint ResourceSize
		{
			get { return m_uiResourceSize; }
			set { m_uiResourceSize = value; }
		}

		[Browsable( false )]
		public bool Loaded
		{
			get { return m_pData != null; }
		}

		[Browsable( false )]
		public bool FromDiskFile
		{
			// Any non-empty disk file name switches loading to that file instead of the archive.
			get { return m_sDiskFilename != ""; }
		}

		[Browsable( false )]
		public byte[] Data
		{
			get
			{
				if ( !Loaded )
				{
					if ( !FromDiskFile )
					{
						// With no parent file and no disk file nothing can be loaded, and the
						// getter returns null.
						if ( m_pFile != null )
						{
							LoadData( new BinaryReader( m_pFile.Stream ) );
						}
					}
					else
					{
						using ( FileStream cStream = new FileStream( this.DiskFilename, FileMode.Open,
							FileAccess.Read, FileShare.Read ) )
						{
							BinaryReader cReader = new BinaryReader( cStream );
							this.m_pData = cReader.ReadBytes( (int)cStream.Length );

							cStream.Close();
						}
					}
				}

				return m_pData;
			}
			set
			{
				m_pData = value;
				// Keeps the size in step with the data, since ERFFile.Save lays out offsets from
				// ResourceSize.
				m_uiResourceSize = (uint)m_pData.Length;
			}
		}

		[Browsable( false )]
		public ERFFile File
		{
			get { return m_pFile; }
			set { m_pFile = value; }
		}

		[Browsable( false )]
		public string DiskFilename
		{
			get { return m_sDiskFilename; }
			set
			{
				// Derives the resref, type and size from the path; for example, "door.utd" gives
				// the resref "door" and the extension "utd", and the size is read from the file at
				// this point, so the file must already exist.
				m_sDiskFilename = value;
				this.m_cResRef.Value = Path.GetFileNameWithoutExtension( m_sDiskFilename );
				string pExtension = Path.GetExtension( m_sDiskFilename );
				if ( pExtension.StartsWith( "." ) )
					pExtension = pExtension.Remove( 0, 1 );
				this.m_usResourceType = Utils.ObleLorTypes.GetResourceType( pExtension );
				this.m_uiResourceSize = (uint)new FileInfo( m_sDiskFilename ).Length;
			}
		}

		public void LoadData( BinaryReader cReader )
		{
			Debug.Assert( m_uiResourceOffset < cReader.BaseStream.Length,
				"Offset of resource greater than file size." );
			Debug.Assert( ( m_uiResourceOffset + m_uiResourceSize ) <= cReader.BaseStream.Length,
				"Size of resource goes beyond offset and file size." );

			long lStreamLength = cReader.BaseStream.Length;
			// Checked in release builds as well, by comparing the size against the bytes remaining
			// after the offset so that the sum cannot overflow.
			if ( m_uiResourceOffset > lStreamLength || m_uiResourceSize > lStreamLength - m_uiResourceOffset )
			{
				throw new InvalidDataException( "ERF resource extends beyond the end of the file." );
			}

			cReader.BaseStream.Seek( m_uiResourceOffset, SeekOrigin.Begin );
			m_pData = cReader.ReadBytes( (int)m_uiResourceSize );
		}

		public void SaveData( string sFilename )
		{
			// A path with no file name is skipped silently.
			if ( Path.GetFileNameWithoutExtension( sFilename ) == String.Empty )
				return;

			bool bWasLoaded = this.Loaded;
			byte[] pData = this.Data;
			try
			{
				using ( FileStream cStream = Utils.CommonUtils.CreateWriteStreamOverwriteReadOnly( sFilename,
					FileMode.Create, FileAccess.Write, FileShare.None ) )
				{
					cStream.Write( pData, 0, pData.Length );
					cStream.Close();
				}
			}
			catch ( UnauthorizedAccessException e )
			{
				Console.WriteLine( "UnauthorizedAccessException in DaltaVex.IO.ERF.ERFResource.SaveData( " + sFilename + " ): " );
				Console.WriteLine( e );
				throw e;
			}
			catch ( Exception e )
			{
				Console.WriteLine( "Unhandled exception in DaltaVex.IO.ERF.ERFResource.SaveData( " + sFilename + " ):" );
				Console.WriteLine( e );
				throw e;
			}

			// Data that was loaded only for this write is released, leaving the loaded state as it
			// was before.
			if ( !bWasLoaded )
			{
				this.FlushData();
			}
		}

		public void FlushData()
		{
			m_pData = null;
		}
	}
}
