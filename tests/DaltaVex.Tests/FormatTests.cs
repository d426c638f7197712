/*
 * Round-trip tests for the program's file formats. Most of them build an ERF archive, a 2DA table,
 * a talk table, a KEY with its BIF, an SSF sound set or an MDB model in memory, save it to a
 * stream or to a file in a TempFolder, read it back with the matching reader and assert that the
 * values survived. Others pin edge cases: a short 2DA line, a virtualized talk table saved over
 * the file it was opened from, a custom talk table saved back where it was found, and saving into
 * a folder that does not exist. Tests that add repositories to the shared ToolsetResourceManager,
 * or change the TalkTable.Instance directories, undo that in finally blocks.
 */
using System.IO;
using DaltaVex.IO;
using DaltaVex.IO.BIF;
using DaltaVex.IO.ERF;
using DaltaVex.IO.MDB;
using DaltaVex.IO.SSF;
using DaltaVex.IO.TalkTable;
using DaltaVex.IO.TwoDA;
using DaltaVex.Utils;
using Xunit;

namespace DaltaVex.Tests
{
	public class FormatTests
	{
		[Fact]
		public void ERFWrittenAndReadBack()
		{
			using( TempFolder cFolder = new TempFolder() )
			{
				ERFFile cFile = new ERFFile();
				// The type is given with its trailing space, so the read-back assertion can
				// compare it exactly as written.
				cFile.FileHeader.FileType = "MOD ";
				string[] sNames = { "area001", "module" };
				string[] sTypes = { "ARE", "IFO" };
				for( int i = 0; i < 2; i++ )
				{
					ERFResource cResource = new ERFResource();
					cResource.ResRef = new OEIResRef( sNames[i] );
					cResource.ResourceType = ObleLorTypes.GetResourceType( sTypes[i] );
					// The first byte is the loop index, so the two resources differ: module gets
					// 1, 10, 20, 30, which is what the lookup below checks.
					cResource.Data = new byte[] { (byte)i, 10, 20, 30 };
					cFile.Resources.Add( cResource );
				}
				cFile.Save( cFolder.File( "test.mod" ) );

				ERFFile cRead = new ERFFile( cFolder.File( "test.mod" ), false );
				Assert.Equal( "MOD ", cRead.FileHeader.FileType );
				Assert.Equal( 2, cRead.Resources.Count );
				// The lookup goes by name and resource type together, not by position.
				ERFResource cBack = cRead.Resources[new OEIResRef( "module" ), ObleLorTypes.GetResourceType( "IFO" )];
				Assert.Equal( new byte[] { 1, 10, 20, 30 }, cBack.Data );
				// Resources keep the order they were added in, so index 0 is area001.
				Assert.Equal( "area001", cRead.Resources[0].ResRef.Value );
			}
		}

		[Fact]
		public void TwoDAWrittenAndReadBack()
		{
			TwoDAFile cFile = new TwoDAFile();
			// A missing cell reads as this value, and the assertion on row 7 below depends on it.
			cFile.DefaultValue = "0";
			TwoDAColumn cLabel = new TwoDAColumn( "Label", cFile );
			TwoDAColumn cValue = new TwoDAColumn( "Value", cFile );
			cFile.Columns.Add( cLabel );
			cFile.Columns.Add( cValue );
			// The three labels are a plain word, a quoted value with a space in it, and the ****
			// marker.
			string[] sLabels = { "First", "\"Two words\"", "****" };
			for( int i = 0; i < sLabels.Length; i++ )
			{
				cLabel.Add( sLabels[i] );
				cValue.Add( ( i * 10 ).ToString() );
			}
			MemoryStream cStream = new MemoryStream();
			cFile.Save( cStream );

			// The saved bytes go into a fresh stream, so the reader starts at position 0 and not
			// at the end where the writer left off.
			TwoDAFile cRead = new TwoDAFile( new MemoryStream( cStream.ToArray() ) );
			Assert.Equal( "0", cRead.DefaultValue );
			Assert.Equal( 3, cRead.RowCount );
			// LiteralValue gives row 1 with its quotes kept.
			Assert.Equal( "\"Two words\"", cRead["Label"].LiteralValue( 1 ) );
			// Row 2 holds 2 * 10 = 20.
			Assert.Equal( "20", cRead["Value"][2] );
			// The **** in row 2 reads as an empty string through the indexer.
			Assert.Equal( "", cRead["Label"][2] );
			// a row past the end reads as the default
			Assert.Equal( "0", cRead["Value"][7] );
		}

		[Fact]
		public void TwoDAShortLineLeavesItsMissingCellsEmpty()
		{
			// Row 0 has only one cell after its index, so column B has nothing on that line, while
			// row 1 is complete.
			byte[] cText = System.Text.Encoding.ASCII.GetBytes( "2DA V2.0\n\n   A   B\n0  x\n1  y  z\n" );
			TwoDAFile cFile = new TwoDAFile( new MemoryStream( cText ) );
			Assert.Equal( "", cFile["B"][0] );
			Assert.Equal( "z", cFile["B"][1] );
		}

		[Fact]
		public void TalkTableWrittenAndReadBack()
		{
			using( TempFolder cFolder = new TempFolder() )
			{
				TalkTableFile cFile = new TalkTableFile();
				// French, together with the accented string below, checks that both the language
				// and non-ASCII text survive the round trip.
				cFile.Language = BWLanguages.BWLanguage.French;
				// The empty string in the middle checks that an element with no text keeps its
				// place, so the third string stays at index 2.
				string[] sStrings = { "Bonjour", "", "Café au lait" };
				foreach( string s in sStrings )
				{
					TalkTableElement cElement = new TalkTableElement();
					cElement.String = s;
					cFile.Elements.Add( cElement );
				}
				// Only element 0 gets a sound. Its length of 1.5 is exactly representable as a
				// float, so Assert.Equal can compare it without a tolerance.
				cFile.Elements[0].Sound = new OEIResRef( "vo_hello" );
				cFile.Elements[0].SoundLength = 1.5f;
				cFile.Save( cFolder.File( "dialog.tlk" ) );

				TalkTableFile cRead = new TalkTableFile();
				cRead.Open( cFolder.File( "dialog.tlk" ), false );
				Assert.Equal( BWLanguages.BWLanguage.French, cRead.Language );
				Assert.Equal( 3, cRead.Elements.Count );
				for( int i = 0; i < sStrings.Length; i++ )
					Assert.Equal( sStrings[i], cRead[i] );
				Assert.Equal( "vo_hello", cRead.Elements[0].Sound.Value );
				Assert.Equal( 1.5f, cRead.Elements[0].SoundLength );
			}
		}

		[Fact]
		public void VirtualizedTalkTableSavedOverItsOwnFile()
		{
			using( TempFolder cFolder = new TempFolder() )
			{
				TalkTableFile cFile = new TalkTableFile();
				TalkTableElement cElement = new TalkTableElement();
				cElement.String = "one";
				cFile.Elements.Add( cElement );
				cFile.Save( cFolder.File( "dialog.tlk" ) );

				TalkTableFile cOpen = new TalkTableFile();
				// The table is opened with true, virtualized as the test name says, and Save then
				// writes to the same path it was opened from.
				cOpen.Open( cFolder.File( "dialog.tlk" ), true );
				cOpen.Elements[0].String = "two";
				cOpen.Save( cFolder.File( "dialog.tlk" ) );
				// Close comes after Save, so the write happens while the table is still open on
				// that file.
				cOpen.Close();

				TalkTableFile cRead = new TalkTableFile();
				cRead.Open( cFolder.File( "dialog.tlk" ), false );
				Assert.Equal( "two", cRead[0] );
			}
		}

		[Fact]
		public void CustomTalkTableFoundInTheTlkFolderIsSavedBackThere()
		{
			TalkTable cTable = TalkTable.Instance;
			// The singleton's two directories are kept here and restored in finally, so later
			// tests see the original paths.
			string sMain = cTable.TalkTableDirectory, sCustom = cTable.CustomTalkTableDirectory;
			using( TempFolder cFolder = new TempFolder() )
			{
				// The file goes into a tlk subfolder of the main directory, while the custom
				// directory points at a user folder that is never created. SaveCustom therefore
				// has to write back to where OpenCustom found the file.
				string sFile = Path.Combine( cFolder.File( "tlk" ), "mine.tlk" );
				Directory.CreateDirectory( cFolder.File( "tlk" ) );
				TalkTableFile cFile = new TalkTableFile();
				cFile.Elements.Add( new TalkTableElement() );
				cFile.Save( sFile );
				cTable.TalkTableDirectory = cFolder.Path;
				cTable.CustomTalkTableDirectory = cFolder.File( "user" );
				try
				{
					cTable.OpenCustom( BWLanguages.BWLanguage.English, "mine.tlk" );
					// The table holds one element, and the read-back checks it as cRead[0], so
					// nCustomMask addresses element 0 of the custom table.
					cTable[TalkTable.nCustomMask].String = "saved";
					cTable.SaveCustom( "mine.tlk" );
					// The custom table is unloaded before the file is read. The finally block
					// unloads it again in case an assertion failed first.
					cTable.UnloadCustomTalkFile();
					TalkTableFile cRead = new TalkTableFile();
					cRead.Open( sFile, false );
					Assert.Equal( "saved", cRead[0] );
				}
				finally
				{
					cTable.UnloadCustomTalkFile();
					cTable.TalkTableDirectory = sMain;
					cTable.CustomTalkTableDirectory = sCustom;
				}
			}
		}

		[Fact]
		public void KEYAndBIFWrittenAndReadBack()
		{
			using( TempFolder cFolder = new TempFolder() )
			{
				File.WriteAllBytes( cFolder.File( "alpha.nss" ), new byte[] { 1, 2, 3 } );
				File.WriteAllBytes( cFolder.File( "beta.2da" ), new byte[] { 4, 5, 6, 7, 8 } );
				KEYFile cKey = new KEYFile();
				// The BIF is registered before any resource names it.
				cKey.AddBIF( "data.bif" );
				cKey.AddResource( cFolder.File( "alpha.nss" ), "data.bif" );
				cKey.AddResource( cFolder.File( "beta.2da" ), "data.bif" );
				// The reads below get the bytes back from the BIF, so this Save has to write the
				// BIF contents as well as the key.
				cKey.Save( cFolder.File( "test.key" ), true );

				KEYFile cRead = new KEYFile( cFolder.File( "test.key" ) );
				try
				{
					Assert.Single( cRead.BifList );
					Assert.Equal( 2, cRead.ResourceList.Count );
					// A resource can be fetched by its file name or by ResRef and type. The
					// uppercase ALPHA still finds alpha.nss.
					Assert.Equal( new byte[] { 4, 5, 6, 7, 8 }, cRead.GetResource( "beta.2da" ) );
					Assert.Equal( new byte[] { 1, 2, 3 }, cRead.GetResource( new OEIResRef( "ALPHA" ), ObleLorTypes.GetResourceType( "NSS" ) ) );
				}
				finally
				{
					// Closing in finally means the key that was read is closed even when an
					// assertion fails.
					cRead.Close();
				}
			}
		}

		[Fact]
		public void KEYStillFindsItsResourcesByNameAfterSaving()
		{
			using( TempFolder cFolder = new TempFolder() )
			{
				File.WriteAllBytes( cFolder.File( "alpha.nss" ), new byte[] { 1, 2, 3 } );
				KEYFile cKey = new KEYFile();
				cKey.AddBIF( "data.bif" );
				cKey.AddResource( cFolder.File( "alpha.nss" ), "data.bif" );
				cKey.Save( cFolder.File( "test.key" ), true );

				// After Save, looking the resource up by its file name must return the very object
				// held in the list.
				Assert.Same( cKey.ResourceList[0], cKey.FindResource( "alpha.nss" ) );
			}
		}

		[Fact]
		public void SSFWrittenAndReadBack()
		{
			ToolsetResourceManager.Get();
			SSFFile cFile = new SSFFile();
			cFile.Entries[0].Resource = new MissingResourceEntry( new OEIResRef( "vs_attack1" ) );
			cFile.Entries[0].StringRef = 1234;
			// Setting entry 50 makes the saved set 51 entries long: indices 0 to 50, with 1 to 49
			// left empty.
			cFile.Entries[50].Resource = new MissingResourceEntry( new OEIResRef( "vs_death" ) );
			MemoryStream cStream = new MemoryStream();
			cFile.Save( cStream );

			SSFFile cRead = new SSFFile( new MemoryStream( cStream.ToArray() ) );
			Assert.Equal( 51, cRead.Entries.Count );
			Assert.Equal( "vs_attack1", cRead.Entries[0].Resource.ResRef.Value );
			Assert.Equal( 1234u, cRead.Entries[0].StringRef );
			Assert.Equal( "vs_death", cRead.Entries[50].Resource.ResRef.Value );
			// Entry 50 was given no StringRef, so it reads back as uint.MaxValue.
			Assert.Equal( uint.MaxValue, cRead.Entries[50].StringRef );
			Assert.True( cRead.Entries[1].Resource.ResRef.IsEmpty() );
		}

		[Fact]
		public void MDBSavedIntoAMissingFolderReportsTheFailure()
		{
			using( TempFolder cFolder = new TempFolder() )
			{
				MDBFile cFile = new MDBFile();
				// An empty model saves, and opens again with no packets.
				cFile.Save( cFolder.File( "model.mdb" ) );
				Assert.Empty( new MDBFile( cFolder.File( "model.mdb" ), MDBFileLoadFlags.Minimal ).Packets );
				// The folder named missing does not exist, and Save must throw
				// DirectoryNotFoundException.
				Assert.Throws<DirectoryNotFoundException>( () => cFile.Save( cFolder.File( "missing/model.mdb" ) ) );
			}
		}

		[Fact]
		public void WAVHeaderOfAPlainPCMFileGivesItsBitsAndLength()
		{
			// 16-bit stereo at 8000 Hz, three seconds of sound after a 16-byte fmt chunk.
			MemoryStream cStream = new MemoryStream();
			BinaryWriter cWriter = new BinaryWriter( cStream );
			cWriter.Write( "RIFF".ToCharArray() );
			// The RIFF size is the 36 bytes after it up to the data, plus the 96000 data bytes: 4
			// (WAVE) + 8 (fmt header) + 16 (fmt body) + 8 (data header) = 36.
			cWriter.Write( 36u + 96000u );
			cWriter.Write( "WAVEfmt ".ToCharArray() );
			cWriter.Write( 16u );
			cWriter.Write( (ushort)1 );
			cWriter.Write( (ushort)2 );
			cWriter.Write( 8000u );
			// The byte rate is 8000 Hz * 2 channels * 2 bytes = 32000 per second, and the block
			// align on the next line is 2 * 2 = 4.
			cWriter.Write( 32000u );
			cWriter.Write( (ushort)4 );
			cWriter.Write( (ushort)16 );
			cWriter.Write( "data".ToCharArray() );
			// 96000 / 32000 = 3 seconds, which FmtTime shows as 00:00:03.
			cWriter.Write( 96000u );
			cWriter.Write( new byte[96000] );
			ResourceManager cManager = ToolsetResourceManager.Get();
			using( TempFolder cFolder = new TempFolder() )
			{
				File.WriteAllBytes( cFolder.File( "tone.wav" ), cStream.ToArray() );
				DirectoryResourceRepository cRepository = new DirectoryResourceRepository( cFolder.Path );
				// The folder is added to the shared manager so that GetEntry finds tone.wav by
				// name and type. The finally block removes it again.
				cManager.AddRepository( cRepository );
				try
				{
					WAVHeader cHeader = new WAVHeader();
					Assert.True( cHeader.RetrieveWavHeaderInfo( cManager.GetEntry( new OEIResRef( "tone" ), ObleLorTypes.GetResourceType( "WAV" ) ) ) );
					Assert.Equal( 16u, cHeader.dwBitsPerSample );
					Assert.Equal( "00:00:03", cHeader.FmtTime );
				}
				finally
				{
					cManager.RemoveRepository( cRepository );
					cRepository.Dispose();
				}
			}
		}
	}
}
