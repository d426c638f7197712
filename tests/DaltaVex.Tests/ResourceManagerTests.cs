/*
 * Tests for finding resources through repositories: a folder, a folder watched for changes, and
 * ERF archives, used alone or added to the shared ToolsetResourceManager. Most tests write their
 * files to a TempFolder, add their repositories, and remove and dispose them in finally so the
 * shared manager ends as it began. ReadAll copies an entry's read stream into a byte array and
 * calls Release afterwards, even when the copy throws.
 */
using System.IO;
using DaltaVex.IO;
using DaltaVex.IO.ERF;
using DaltaVex.Utils;
using Xunit;

namespace DaltaVex.Tests
{
	public class ResourceManagerTests
	{
		private static byte[] ReadAll( IResourceEntry cEntry )
		{
			try
			{
				MemoryStream cCopy = new MemoryStream();
				// false asks for a read stream; the write stream in the test below is opened with
				// true.
				cEntry.GetStream( false ).CopyTo( cCopy );
				return cCopy.ToArray();
			}
			finally
			{
				cEntry.Release();
			}
		}

		[Fact]
		public void ResourceFoundInDirectoryRepository()
		{
			ResourceManager cManager = ToolsetResourceManager.Get();
			using( TempFolder cFolder = new TempFolder() )
			{
				File.WriteAllBytes( cFolder.File( "hello.nss" ), new byte[] { 7, 8, 9 } );
				DirectoryResourceRepository cRepository = new DirectoryResourceRepository( cFolder.Path );
				cManager.AddRepository( cRepository );
				try
				{
					IResourceEntry cEntry = cManager.GetEntry( new OEIResRef( "hello" ), ObleLorTypes.GetResourceType( "NSS" ) );
					Assert.IsNotType<MissingResourceEntry>( cEntry );
					Assert.Same( cRepository, cEntry.Repository );
					Assert.Equal( new byte[] { 7, 8, 9 }, ReadAll( cEntry ) );
					// The same name with another type must not match the NSS file.
					Assert.False( cManager.Exists( "hello", ObleLorTypes.GetResourceType( "2DA" ) ) );
				}
				finally
				{
					cManager.RemoveRepository( cRepository );
					cRepository.Dispose();
				}
			}
		}

		[Fact]
		public void ResourceWrittenWhileStillHeldIsReadAgainFromItsFile()
		{
			using( TempFolder cFolder = new TempFolder() )
			{
				File.WriteAllBytes( cFolder.File( "hello.nss" ), new byte[] { 7, 8, 9 } );
				using( DirectoryResourceRepository cRepository = new DirectoryResourceRepository( cFolder.Path ) )
				{
					IResourceEntry cEntry = cRepository.FindResource( new OEIResRef( "hello" ), ObleLorTypes.GetResourceType( "NSS" ) );
					// A read stream is taken and held across the write. ReadAll must then give the
					// two new bytes, not the three old ones.
					cEntry.GetStream( false );
					using( Stream cWrite = cEntry.GetStream( true ) )
					{
						cWrite.Write( new byte[] { 1, 2 }, 0, 2 );
					}
					cEntry.Release();
					Assert.Equal( new byte[] { 1, 2 }, ReadAll( cEntry ) );
					// Three GetStream calls are matched by three Release calls: one here, one
					// before ReadAll, and one inside it.
					cEntry.Release();
				}
			}
		}

		[Fact]
		public void WatchedFolderNamedWithBackslashSeesFilesWrittenAndRemoved()
		{
			using( TempFolder cFolder = new TempFolder() )
			{
				// The toolset names its user folders with a backslash ("Neverwinter Nights 2\modules").
				Directory.CreateDirectory( cFolder.File( "modules" ) );
				// The repository gets a path joined with a backslash, while the file is written
				// through Path.Combine. Both must name the same folder for the change to be seen.
				DirectoryResourceRepository cRepository = new DirectoryResourceRepository( cFolder.Path + "\\modules" );
				try
				{
					string sFile = Path.Combine( cFolder.File( "modules" ), "added.nss" );
					OEIResRef cName = new OEIResRef( "added" );
					ushort usType = ObleLorTypes.GetResourceType( "NSS" );
					File.WriteAllBytes( sFile, new byte[] { 1 } );
					// The change shows up some time after the write, so this polls up to 50 times
					// at 100 ms each, five seconds in all, before asserting.
					for( int i = 0; i < 50 && cRepository.FindResource( cName, usType ) == null; i++ ) System.Threading.Thread.Sleep( 100 );
					Assert.NotNull( cRepository.FindResource( cName, usType ) );
					File.Delete( sFile );
					// The same five-second poll, now waiting for the entry to go away.
					for( int i = 0; i < 50 && cRepository.FindResource( cName, usType ) != null; i++ ) System.Threading.Thread.Sleep( 100 );
					Assert.Null( cRepository.FindResource( cName, usType ) );
				}
				finally
				{
					cRepository.Dispose();
				}
			}
		}

		[Fact]
		public void ResourceFoundInERFRepository()
		{
			ResourceManager cManager = ToolsetResourceManager.Get();
			using( TempFolder cFolder = new TempFolder() )
			{
				ERFFile cFile = new ERFFile();
				cFile.FileHeader.FileType = "HAK ";
				ERFResource cResource = new ERFResource();
				cResource.ResRef = new OEIResRef( "weapons" );
				cResource.ResourceType = ObleLorTypes.GetResourceType( "2DA" );
				cResource.Data = new byte[] { 50, 51 };
				cFile.Resources.Add( cResource );
				cFile.Save( cFolder.File( "test.hak" ) );

				ERFResourceRepository cRepository = new ERFResourceRepository( cFolder.File( "test.hak" ) );
				cManager.AddRepository( cRepository );
				try
				{
					IResourceEntry cEntry = cManager.GetEntry( new OEIResRef( "weapons" ), ObleLorTypes.GetResourceType( "2DA" ) );
					Assert.Same( cRepository, cEntry.Repository );
					Assert.Equal( new byte[] { 50, 51 }, ReadAll( cEntry ) );
					// A name that no repository holds comes back as a MissingResourceEntry, not
					// null.
					Assert.IsType<MissingResourceEntry>( cManager.GetEntry( new OEIResRef( "armor" ), ObleLorTypes.GetResourceType( "2DA" ) ) );
					// A resource just created in the archive has no data yet, so reading it gives
					// zero bytes.
					Assert.Empty( ReadAll( cRepository.CreateResource( new OEIResRef( "shields" ), ObleLorTypes.GetResourceType( "2DA" ) ) ) );
				}
				finally
				{
					cManager.RemoveRepository( cRepository );
					cRepository.Dispose();
				}
			}
		}

		[Fact]
		public void ArchiveComesBeforeFolderAndNewestFirst()
		{
			ResourceManager cManager = ToolsetResourceManager.Get();
			using( TempFolder cFolder = new TempFolder() )
			{
				ushort usType = ObleLorTypes.GetResourceType( "2DA" );
				File.WriteAllBytes( cFolder.File( "x.2da" ), new byte[] { 1 } );
				ERFResourceRepository[] cArchives = new ERFResourceRepository[2];
				for( int i = 0; i < 2; i++ )
				{
					ERFFile cFile = new ERFFile();
					ERFResource cResource = new ERFResource();
					cResource.ResRef = new OEIResRef( "x" );
					cResource.ResourceType = usType;
					// Archive t0 holds byte 2 and t1 holds byte 3, while x.2da in the folder holds
					// 1, so each source is different.
					cResource.Data = new byte[] { (byte)( 2 + i ) };
					cFile.Resources.Add( cResource );
					cFile.Save( cFolder.File( "t" + i + ".hak" ) );
				}
				DirectoryResourceRepository cDirectory = new DirectoryResourceRepository( cFolder.Path );
				cArchives[0] = new ERFResourceRepository( cFolder.File( "t0.hak" ) );
				cArchives[1] = new ERFResourceRepository( cFolder.File( "t1.hak" ) );
				cManager.AddRepository( cArchives[0] );
				cManager.AddRepository( cArchives[1] );
				// The folder is added last, after both archives.
				cManager.AddRepository( cDirectory );
				try
				{
					// The entry comes from t1, which was added after t0, and not from the folder,
					// which was added later still.
					Assert.Same( cArchives[1], cManager.GetEntry( new OEIResRef( "x" ), usType ).Repository );
					// With NoDuplicates, the three copies of x.2da count as one.
					Assert.Single( cManager.FindEntriesByType( usType, ResourceSearchRestriction.All | ResourceSearchRestriction.NoDuplicates ) );
				}
				finally
				{
					// Each repository is taken out of the shared manager first and then disposed.
					cManager.RemoveRepository( cDirectory );
					cDirectory.Dispose();
					foreach( ERFResourceRepository cArchive in cArchives )
					{
						cManager.RemoveRepository( cArchive );
						cArchive.Dispose();
					}
				}
			}
		}

		[Fact]
		public void PickerKeepsThePickWhenItsListIsRefilledUnderAFilter()
		{
			ToolsetResourceManager.Get();
			TORMERENGenericCollectionWithEvents<IResourceEntry> cItems = new TORMERENGenericCollectionWithEvents<IResourceEntry>();
			foreach( string sName in new string[] { "pic_alpha", "pic_beta", "pic_gamma" } )
			{
				cItems.Add( new MissingResourceEntry( new OEIResRef( sName ) ) );
			}
			using( ResourceEntryEditControl cPicker = new ResourceEntryEditControl() )
			{
				cPicker.Items = cItems;
				cPicker.SelectedResource = cItems[1];
				// The filter pic matches every name. Items is then set again to refill the list,
				// and the selection must still be the same object as before.
				cPicker.SetFilter( "pic" );
				cPicker.Items = cItems;
				Assert.Same( cItems[1], cPicker.SelectedResource );
			}
		}
	}
}
