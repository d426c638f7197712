/*
 * Tests for GFF files and for helpers in CommonUtils. The GFF test builds a top-level struct with
 * one field for each of sixteen values of different kinds, saves it through SaveAndOpen and reads
 * each one back with its typed accessor. The other tests call CommonUtils directly: a
 * reflection-based compare of two objects, taking comments out of dialogue text, finding the
 * caret's line in a text box, pruning a list of tree nodes, and deleting a folder without
 * recursion.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DaltaVex.IO.GFF;
using DaltaVex.NetDisplay;
using DaltaVex.Utils;
using GlacialComponents.Controls.GlacialTreeList;
using Xunit;

namespace DaltaVex.Tests
{
	public class GFFTests
	{
		/// <summary>
		/// The file is saved to memory and parsed again from the bytes, so the assertions test what
		/// the writer produced and not the objects the test built.
		/// </summary>
		private static GFFFile SaveAndOpen( GFFFile cFile )
		{
			MemoryStream cStream = new MemoryStream();
			cFile.Save( cStream );
			return new GFFFile( cStream.ToArray() );
		}

		[Fact]
		public void EveryFieldTypeComesBack()
		{
			GFFFile cFile = new GFFFile();
			// The type is given as three letters, but the read-back expects UTC with a trailing
			// space, so it comes back padded to four characters.
			cFile.FileHeader.FileType = "UTC";
			GFFStruct cTop = cFile.TopLevelStruct;
			OEIExoLocString cLoc = new OEIExoLocString();
			cLoc.StringRef = 42;
			// The two languages have different genders, and the French entry's gender is checked
			// on the way back.
			cLoc.Add( BWLanguages.BWLanguage.English, BWLanguages.Gender.Male ).Value = "Hello";
			cLoc.Add( BWLanguages.BWLanguage.French, BWLanguages.Gender.Female ).Value = "Bonjour";
			GFFStruct cInner = new GFFStruct();
			cInner.StructType = 7;
			cInner.Fields.Add( GFFField.CreateGFFField( "Inner", 5 ) );
			GFFList cList = new GFFList();
			for( int i = 0; i < 2; i++ )
			{
				GFFStruct cItem = new GFFStruct();
				cItem.Fields.Add( GFFField.CreateGFFField( "Index", (ushort)i ) );
				cList.StructList.Add( cItem );
			}
			// The values sit past the edges of narrower types: 200 is above the sbyte range, 60000
			// above short, 4000000000 above int, and 1 << 40 needs more than 32 bits. A wrong sign
			// or width would therefore show.
			object[] oValues = { (byte)200, (sbyte)-5, (ushort)60000, (short)-3000, 4000000000u, -7, 1UL << 40, -(1L << 40),
				1.5f, 2.25, "text", new OEIResRef( "nw_c_goblin" ), cLoc, new byte[] { 1, 2, 3 }, cInner, cList };
			for( int i = 0; i < oValues.Length; i++ )
				cTop.Fields.Add( GFFField.CreateGFFField( "F" + i, oValues[i] ) );

			GFFFile cRead = SaveAndOpen( cFile );
			GFFStruct cBack = cRead.TopLevelStruct;

			Assert.Equal( "UTC ", cRead.FileHeader.FileType );
			Assert.Equal( (byte)200, cBack["F0"].ValueByte );
			Assert.Equal( (sbyte)-5, cBack["F1"].ValueChar );
			Assert.Equal( (ushort)60000, cBack["F2"].ValueWord );
			Assert.Equal( (short)-3000, cBack["F3"].ValueShort );
			Assert.Equal( 4000000000u, cBack["F4"].ValueDword );
			Assert.Equal( -7, cBack["F5"].ValueInt );
			Assert.Equal( 1UL << 40, cBack["F6"].ValueDword64 );
			Assert.Equal( -(1L << 40), cBack["F7"].ValueInt64 );
			Assert.Equal( 1.5f, cBack["F8"].ValueFloat );
			Assert.Equal( 2.25, cBack["F9"].ValueDouble );
			Assert.Equal( "text", cBack["F10"].ValueCExoString.Value );
			Assert.Equal( "nw_c_goblin", cBack["F11"].ValueCResRef.Value );
			OEIExoLocString cLocBack = cBack["F12"].ValueCExoLocString;
			Assert.Equal( 42u, cLocBack.StringRef );
			Assert.Equal( "Hello", cLocBack[BWLanguages.BWLanguage.English] );
			Assert.Equal( "Bonjour", cLocBack.GetSafeString( BWLanguages.BWLanguage.French ).Value );
			Assert.Equal( BWLanguages.Gender.Female, cLocBack.GetSafeString( BWLanguages.BWLanguage.French ).Gender );
			Assert.Equal( new byte[] { 1, 2, 3 }, cBack["F13"].ValueVoidData );
			Assert.Equal( 7u, cBack["F14"].ValueStruct.StructType );
			Assert.Equal( 5, cBack["F14"].ValueStruct["Inner"].ValueInt );
			Assert.Equal( 2, cBack["F15"].ValueList.StructList.Count );
			Assert.Equal( (ushort)1, cBack["F15"].ValueList[1]["Index"].ValueWord );
		}

		/// <summary>
		/// The member-by-member compare reaches the last element of an array: two latency messages
		/// whose ticks differ only in their top byte, the last of each buffer. Tint sets, which
		/// also have an indexer, are compared by their colours.
		/// </summary>
		[Fact]
		public void ReflectionCompareSeesTheLastArrayElement()
		{
			// 1L << 56 and 2L << 56 differ only in bits 56 and 57, so every lower byte of the two
			// tick values is equal.
			NetDisplayMessage cLeft = new NetDisplayMessage(), cRight = new NetDisplayMessage();
			cLeft.LatencyTest( 1L << 56 );
			cRight.LatencyTest( 2L << 56 );
			ArrayList cDiff = null;
			Assert.False( CommonUtils.ReflectionPropertyEquals( cLeft, cRight, ref cDiff ) );
			// Both Data and MessageSpecificData are reported, in that order.
			Assert.Equal( new[] { "Data", "MessageSpecificData" }, cDiff.Cast<ReflectionDifferenceTuple>().Select( t => t.Info.Name ) );

			// The list from the first compare is dropped, so the second assertion sees only its
			// own differences.
			cDiff = null;
			// Only the first of the three colours differs, so Color1 alone is reported.
			Assert.False( CommonUtils.ReflectionPropertyEquals( new OEITintSet( Color.Red, Color.White, Color.White ), new OEITintSet( Color.Blue, Color.White, Color.White ), ref cDiff ) );
			Assert.Equal( new[] { "Color1" }, cDiff.Cast<ReflectionDifferenceTuple>().Select( t => t.Info.Name ) );
		}

		/// <summary>
		/// Comments are taken out of a line of dialogue; an opener with no closer takes only the
		/// text after it, or none when such openers are to be ignored.
		/// </summary>
		[Fact]
		public void DialogueCommentsAreTakenOutOfTheLine()
		{
			// Both spaces around {smiles} stay in the result.
			Assert.Equal( "Good day  friend", CommonUtils.ProcessDialogueComments( "Good day {smiles} friend", null, null, false, false ) );
			Assert.Equal( "Hello there ", CommonUtils.ProcessDialogueComments( "Hello there {oops", null, null, false, false ) );
			// With the last argument true, the closed comment {a} is removed but the unclosed
			// {oops stays as text.
			Assert.Equal( "Hi  there {oops", CommonUtils.ProcessDialogueComments( "Hi {a} there {oops", null, null, false, true ) );
		}

		/// <summary>
		/// The line of a multi-line text box that holds the caret, counted from 1.
		/// </summary>
		[Fact]
		public void SelectedLineOfATextBoxIsTheCaretsLine()
		{
			using( TextBox cBox = new TextBox() )
			{
				cBox.Multiline = true;
				cBox.Text = "first\r\nsecond\r\nthird";
				int[] aiLines = new[] { 0, 7, 13, 15, 20 }.Select( i => { cBox.SelectionStart = i; return CommonUtils.GetSelectedLineFromTextBox( cBox ); } ).ToArray();
				Assert.Equal( new[] { 1, 2, 2, 3, 3 }, aiLines );
			}
		}

		/// <summary>
		/// Of a node and the nodes under it, the list keeps the node alone.
		/// </summary>
		[Fact]
		public void TreeNodesUnderOthersLeaveTheList()
		{
			GTLTreeNode cArea = new GTLTreeNode( "area" ), cDoor = new GTLTreeNode( "door" ), cLock = new GTLTreeNode( "lock" ), cScript = new GTLTreeNode( "script" );
			cArea.Nodes.Add( cDoor );
			cDoor.Nodes.Add( cLock );
			ArrayList cList = new ArrayList { cLock, cArea, cDoor, cScript };
			CommonUtils.RemoveUnnecessaryTreeNodesFromRemovalList( cList );
			// lock and door sit under area and are dropped, and area and script keep the order
			// they had in the input.
			Assert.Equal( new[] { cArea, cScript }, cList.Cast<GTLTreeNode>() );
		}

		[Fact]
		public void DeleteDirectoryNotRecursiveKeepsSubfolders()
		{
			using( TempFolder cFolder = new TempFolder() )
			{
				Directory.CreateDirectory( cFolder.File( "sub" ) );
				File.WriteAllText( Path.Combine( cFolder.File( "sub" ), "kept.txt" ), "kept" );
				// With false, the call must leave sub and its file in place.
				CommonUtils.DeleteDirectory( cFolder.Path, false );
				Assert.True( File.Exists( Path.Combine( cFolder.File( "sub" ), "kept.txt" ) ) );
			}
		}
	}
}
