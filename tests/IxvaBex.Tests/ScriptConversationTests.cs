/*
 * Drives the running toolset's script and conversation work on its own thread through
 * m_cToolset.Run. New resources come from the main window's private File > New handlers, which are
 * reached by reflection through Handler and New. Each test then works the viewers' controls,
 * searches and undo history, and checks the result by loading the resource again from the module's
 * repository. A step that opens a modal message box is queued with m_cToolset.Later, WaitFor finds
 * the box, and a later Run clicks its button. Most tests close the viewers they open, through
 * CloseAll or CloseViewer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DaltaVex.Utils;
using GlacialComponents.Controls.GlacialTreeList;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.ConversationData;
using IxvaBex.NWN2.Dialogs;
using IxvaBex.NWN2.Views;
using Xunit;

namespace IxvaBex.Tests
{
	/// <summary>
	/// The script and conversation jobs, done in the started toolset through its menus' handlers,
	/// its viewers and their controls.
	/// </summary>
	[Collection("Toolset")]
	public class ScriptConversationTests
	{
		/// <summary>
		/// The toolset that xUnit shares among the tests of the Toolset collection; every step that
		/// touches a control goes through its Run or Later.
		/// </summary>
		private readonly ToolsetFixture m_cToolset;
		private static IxvaBexMainForm App { get { return IxvaBexMainForm.App; } }

		public ScriptConversationTests(ToolsetFixture cToolset)
		{
			m_cToolset = cToolset;
		}

		[Fact]
		public void NewScriptIsTypedSavedReopenedAndSearched()
		{
			m_cToolset.Run(() =>
			{
				// New returns the single resource the handler added, so the cast fails loudly if
				// the handler adds something else.
				NWN2GameScript cScript = (NWN2GameScript)New("menuFileNewScript_Click", App.Module.Scripts);
				Assert.Matches("^script[0-9]+$", cScript.Name);
				NWN2ScriptViewer cViewer = (NWN2ScriptViewer)App.GetViewerForResource(cScript);
				cViewer.Editor.Source.Text = "void main()\n{\n\tint nHello = 1;\n}";
				// The text reaches the script only through this save, so the viewer opened again
				// below can show it.
				cViewer.SaveContents(false, default(DaltaVex.UI.OEIMessageBoxResult));
				App.CloseViewer(cViewer, true);
				// A null viewer proves the close took effect, so ShowResource below builds a new
				// viewer from the saved script.
				Assert.Null(App.GetViewerForResource(cScript));

				App.ShowResource(cScript);
				cViewer = (NWN2ScriptViewer)App.GetViewerForResource(cScript);
				Assert.Equal("void main()\n{\n\tint nHello = 1;\n}", cViewer.Editor.Source.Text);

				NWN2EditorSearchDialog cSearch = new NWN2EditorSearchDialog(App);
				// The term is lower case but matches "Hello" inside nHello, and the selection
				// keeps the source's own case.
				cSearch.ShowDialog(false, "hello");
				cSearch.FindNext();
				Assert.Equal("Hello", cViewer.Editor.Selection.SelectedText);
				cSearch.Close();
				App.CloseViewer(cViewer, true);
			});
		}

		/// <summary>
		/// Replace in the script's search: a match skipped, then one replaced by a longer word;
		/// the next match is selected where it now stands.
		/// </summary>
		[Fact]
		public void ReplaceAfterASkipRewritesTheSelectedMatchOnly()
		{
			m_cToolset.Run(() =>
			{
				NWN2GameScript cScript = (NWN2GameScript)New("menuFileNewScript_Click", App.Module.Scripts);
				NWN2ScriptViewer cViewer = (NWN2ScriptViewer)App.GetViewerForResource(cScript);
				cViewer.Editor.Source.Text = "void main()\n{\n\tint nB = 1;\n\tnB = nB + nB;\n}";

				NWN2EditorSearchDialog cSearch = new NWN2EditorSearchDialog(App);
				cSearch.ShowDialog(true, "nB");
				ToolsetFixture.Field<TextBox>(cSearch, "textBoxReplace").Text = "nCount";
				Button cReplace = ToolsetFixture.Field<Button>(cSearch, "buttonDoNext");
				// The first click only finds the first nB, in "int nB". Skip then moves to the
				// second nB without changing the first, and the next click replaces that second
				// match.
				cReplace.PerformClick();
				ToolsetFixture.Field<Button>(cSearch, "buttonSkip").PerformClick();
				cReplace.PerformClick();

				// Only the second of the four nB matches was rewritten; the declaration and both
				// operands after "=" are unchanged.
				Assert.Equal("void main()\n{\n\tint nB = 1;\n\tnCount = nB + nB;\n}", cViewer.Editor.Source.Text);
				Assert.Equal("nB", cViewer.Editor.Selection.SelectedText);
				// The selection is the third nB. Its expected start is measured in the rewritten
				// text, so it counts the four characters added when "nB" became "nCount".
				Assert.Equal(cViewer.Editor.Source.Text.IndexOf("nCount = ") + "nCount = ".Length, cViewer.Editor.Selection.SelectionStart);
				cSearch.Close();
				App.CloseViewer(cViewer, true);
			});
		}

		[Fact]
		public void CompileAllListsEveryScriptFromTheCompiler()
		{
			m_cToolset.Run(() =>
			{
				NWN2GameScript cFirst = (NWN2GameScript)New("menuFileNewScript_Click", App.Module.Scripts);
				NWN2GameScript cSecond = (NWN2GameScript)New("menuFileNewScript_Click", App.Module.Scripts);
				Handler("menuFileCompileAll_Activate");

				// The Verify output window holds one ListView, and each item's text is one line of
				// the compile report.
				string[] asLines = App.VerifyOutput.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(c => c.Text).ToArray();
				// There is one line for each script the module holds, not just for the two added
				// here.
				Assert.Equal(App.Module.Scripts.Count, asLines.Length);
				// Each line names the script, then its .nss file, then the reason it was not
				// compiled.
				Assert.Contains(cFirst.Name + ": " + cFirst.Name + ".nss: not compiled, no NWScript compiler is installed", asLines);
				Assert.Contains(cSecond.Name + ": " + cSecond.Name + ".nss: not compiled, no NWScript compiler is installed", asLines);
				CloseAll();
			});
		}

		[Fact]
		public void ListMenuActsOnTheRightClickedScript()
		{
			m_cToolset.Run(() =>
			{
				NWN2GameScript cFirst = (NWN2GameScript)New("menuFileNewScript_Click", App.Module.Scripts);
				NWN2GameScript cSecond = (NWN2GameScript)New("menuFileNewScript_Click", App.Module.Scripts);
				CloseAll();
				// The list takes in the new scripts in its own time, as the window's messages come.
				Application.DoEvents();
				NWN2ResourceTree cList = (NWN2ResourceTree)Field(App, "m_cScriptTree");
				// The first visible TreeView is taken, because the list's controls may include
				// trees that are hidden.
				TreeView cTree = cList.Controls.OfType<TreeView>().First(c => c.Visible);
				TreeNode cFirstNode = Node(cTree.Nodes, cFirst);
				TreeNode cSecondNode = Node(cTree.Nodes, cSecond);
				// The first script is selected, so the test can tell an action on the
				// right-clicked node apart from one on the selected node.
				cTree.SelectedNode = cFirstNode;

				// The right click on the second script: the menu pops up with the mouse over it.
				Cursor.Position = cTree.PointToScreen(new System.Drawing.Point(cSecondNode.Bounds.Left + 4, cSecondNode.Bounds.Top + cSecondNode.Bounds.Height / 2));
				// The cursor now sits 4 pixels inside the second node, halfway down it, as it
				// would during a right click there.
				ContextMenu cMenu = cTree.ContextMenu;
				// OnPopup is invoked by reflection to raise Popup as showing the menu would, so
				// the menu reads the cursor's position.
				typeof(ContextMenu).GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cMenu, new object[] { EventArgs.Empty });
				cMenu.MenuItems.Cast<MenuItem>().Single(c => c.Text == "Rename").PerformClick();

				Assert.Same(cSecondNode, cTree.SelectedNode);
				Assert.True(cSecondNode.IsEditing);
				// EndEdit(true) cancels the edit, so the script keeps its name.
				cSecondNode.EndEdit(true);
			});
		}

		[Fact]
		public void ConversationEditedInItsViewerIsSavedAndReadBack()
		{
			m_cToolset.Run(() =>
			{
				NWN2GameConversation cConversation = (NWN2GameConversation)New("menuFileNewConversation_Click", App.Module.Conversations);
				Assert.Matches("^conversation[0-9]+$", cConversation.Name);
				NWN2ConversationViewer cViewer = (NWN2ConversationViewer)App.GetViewerForResource(cConversation);
				// The tree and the text box are found by control name, because the viewer exposes
				// neither.
				GlacialTreeList cTree = (GlacialTreeList)cViewer.Controls.Find("treeListResults", true).Single();
				Control cText = cViewer.Controls.Find("textBox", true).Single();

				// The NPC's line and the player's answer, their text typed in the viewer.
				NWN2ConversationConnector cGreeting = cConversation.InsertChild(null);
				// InsertChild(null) gives a starting line; passing cGreeting gives a reply under
				// it.
				NWN2ConversationConnector cAnswer = cConversation.InsertChild(cGreeting);
				// Typing into textBox sets the text of whichever line is selected, so each Select
				// comes before its text.
				Select(cTree, cGreeting);
				cText.Text = "Well met.";
				Select(cTree, cAnswer);
				cText.Text = "Who are you?";

				// The speaker, set in the line's properties.
				Select(cTree, cGreeting);
				// The grid's SelectedObject follows the selected greeting, and setting Speaker
				// through TypeDescriptor goes the same way a grid edit does.
				PropertyGrid cGrid = cViewer.Controls.Find("propertyGrid", true).OfType<PropertyGrid>().Single();
				TypeDescriptor.GetProperties(cGrid.SelectedObject)["Speaker"].SetValue(cGrid.SelectedObject, "guard");

				// The answer copied and pasted under the greeting, then cut again; undo and redo.
				App.Activate();
				cTree.Focus();
				// Application.DoEvents processes the activation and focus messages before the
				// panes are used.
				Application.DoEvents();
				// The line's properties pane shown and entered, as a click on it does: the undo history stays the conversation's.
				Control cNodeGrid = cViewer.Controls.Find("propertyGridNodeProperties", true).Single();
				((Crownwood.DotNetMagic.Controls.TabPage)cNodeGrid.Parent).Selected = true;
				Application.DoEvents();
				// OnEnter is invoked by reflection, as a click into the pane would do.
				typeof(Control).GetMethod("OnEnter", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cNodeGrid, new object[] { EventArgs.Empty });
				Select(cTree, cAnswer);
				cViewer.Copy();
				Select(cTree, cGreeting);
				cViewer.Paste();
				// Pasting the copied answer under the greeting gives it two replies: the original
				// and the copy at index 1.
				Assert.Equal(2, cGreeting.Line.Children.Count);
				Select(cTree, cGreeting.Line.Children[1]);
				cViewer.Cut();
				Assert.Equal(1, cGreeting.Line.Children.Count);
				// The undo and redo act on the conversation's history, so the cut copy comes back
				// and then goes again.
				DaltaVex.Actions.ActionManager.Manager.UndoAction();
				Assert.Equal(2, cConversation.StartingList[0].Line.Children.Count);
				DaltaVex.Actions.ActionManager.Manager.RedoAction();
				Assert.Equal(1, cConversation.StartingList[0].Line.Children.Count);

				cViewer.SaveContents(false, default(DaltaVex.UI.OEIMessageBoxResult));
				CloseAll();

				// A new object is loaded from the repository, so the checks read what was saved
				// rather than what is held in memory.
				NWN2GameConversation cLoaded = new NWN2GameConversation(cConversation.Name, App.Module.Repository.DirectoryName, App.Module.Repository);
				cLoaded.Demand();
				// Single also shows that exactly one starting line was saved, and exactly one
				// reply below, since the pasted copy was cut again.
				NWN2ConversationConnector cStart = cLoaded.StartingList.Cast<NWN2ConversationConnector>().Single();
				Assert.Equal("Well met.", cStart.Line.Text[BWLanguages.CurrentLanguage]);
				Assert.Equal("guard", cStart.Speaker);
				NWN2ConversationConnector cReply = cStart.Line.Children.Cast<NWN2ConversationConnector>().Single();
				Assert.Equal("Who are you?", cReply.Line.Text[BWLanguages.CurrentLanguage]);
				cLoaded.Release();
			});
		}

		/// <summary>
		/// A line dragged onto another line of its conversation moves there, and Edit > Undo puts
		/// it back.
		/// </summary>
		[Fact]
		public void LineDraggedOntoAnotherLineOfItsConversationMovesThereAndUndoPutsItBack()
		{
			// These locals sit outside the lambdas because separate Run and Later calls share
			// them.
			NWN2GameConversation cConversation = null;
			NWN2ConversationConnector cGreeting = null, cFarewell = null;
			GlacialTreeList cTree = null;
			DataObject cDragged = null;
			m_cToolset.Run(() =>
			{
				cConversation = (NWN2GameConversation)New("menuFileNewConversation_Click", App.Module.Conversations);
				NWN2ConversationViewer cViewer = (NWN2ConversationViewer)App.GetViewerForResource(cConversation);
				cTree = (GlacialTreeList)cViewer.Controls.Find("treeListResults", true).Single();
				cGreeting = cConversation.InsertChild(null);
				cFarewell = cConversation.InsertChild(null);
				NWN2ConversationConnector cAnswer = cConversation.InsertChild(cGreeting);
				// ExpandAll makes the answer's node visible, so it can be selected.
				cTree.Nodes[0].ExpandAll();

				// The answer picked up, as the tree's drag start does.
				Select(cTree, cAnswer);
				// CreateSelectionCollection fills aoArgs[0] and aoArgs[1] as out arguments.
				// aoArgs[0] becomes the drag data and aoArgs[1] is stored as the dragged
				// connectors.
				object[] aoArgs = new object[] { null, null, false };
				BindingFlags eFlags = BindingFlags.Instance | BindingFlags.NonPublic;
				typeof(NWN2ConversationViewer).GetField("m_cDragDropOriginalNodes", eFlags).SetValue(cViewer, typeof(NWN2ConversationViewer).GetMethod("CreateSelectionCollection", eFlags).Invoke(cViewer, aoArgs));
				typeof(NWN2ConversationViewer).GetField("m_cDragDropOriginalConnectorCollection", eFlags).SetValue(cViewer, aoArgs[1]);
				// The data is keyed by the connector clipboard format's name, as the tree's drop
				// handler reads it.
				cDragged = new DataObject(NWN2ConversationConnectorCollection.ClipboardFormat.Name, aoArgs[0]);
			});
			// Dropped on the farewell line, scrolled into view; the viewer asks, and Yes moves it.
			m_cToolset.Later(() =>
			{
				// Focusing the farewell node scrolls it into view; otherwise First below finds no
				// row for it and throws.
				cTree.FocusedNode = cFarewell.TreeNode;
				// The tree is scanned from the top at x = 20 for the first pixel row showing the
				// farewell node.
				int y = Enumerable.Range(0, cTree.Height).First(i => cTree.GetNodeAt(20, i) == cFarewell.TreeNode);
				System.Drawing.Point cAt = cTree.PointToScreen(new System.Drawing.Point(20, y));
				// OnDragDrop gets screen coordinates, with Move and Copy allowed and Move chosen.
				typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cTree, new object[] { new DragEventArgs(cDragged, 0, cAt.X, cAt.Y, DragDropEffects.Move | DragDropEffects.Copy, DragDropEffects.Move) });
			});
			// The drop ran through Later, so its question box can stay open while this waits for
			// it by type name.
			Form cAsk = m_cToolset.WaitFor(f => f.GetType().Name == "MessageBoxForm");
			m_cToolset.Run(() => cAsk.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == "Yes").PerformClick());
			// The move is done once the farewell line holds one reply.
			m_cToolset.WaitFor(f => true, () => cFarewell.Line.Children.Count == 1);
			m_cToolset.Run(() =>
			{
				Assert.Empty(cGreeting.Line.Children);
				DaltaVex.Actions.ActionManager.Manager.UndoAction();
				// Undo puts the answer back under the greeting and leaves the farewell line with
				// no replies.
				Assert.Equal(1, cConversation.StartingList[0].Line.Children.Count);
				Assert.Empty(cConversation.StartingList[1].Line.Children);
				CloseAll();
			});
		}

		/// <summary>
		/// Replace All in a conversation's search: a line found by its speaker alone keeps its
		/// text, and whole words are replaced where they stand, with or without case.
		/// </summary>
		[Fact]
		public void ReplaceAllInAConversationRewritesTheWordInEachLine()
		{
			m_cToolset.Run(() =>
			{
				NWN2GameConversation cConversation = (NWN2GameConversation)New("menuFileNewConversation_Click", App.Module.Conversations);
				NWN2ConversationViewer cViewer = (NWN2ConversationViewer)App.GetViewerForResource(cConversation);
				NWN2ConversationConnector cGreeting = cConversation.InsertChild(null);
				cGreeting.Line.Speaker = "guard";
				cGreeting.Line.Text[BWLanguages.CurrentLanguage] = "Halt!";
				NWN2ConversationConnector cAnswer = cConversation.InsertChild(cGreeting);
				cAnswer.Line.Text[BWLanguages.CurrentLanguage] = "Guard, you are a guard here?";

				ToolsetFixture.Field<TD.SandBar.ButtonItem>(cViewer, "buttonFind").StripItem.PerformClick();
				// The search dialog exists only after buttonFind has been clicked, and is then
				// read from the viewer's field.
				Form cSearch = ToolsetFixture.Field<Form>(cViewer, "cSearchDialog");
				ToolsetFixture.Field<CheckBox>(cSearch, "checkBoxReplace").Checked = true;
				ToolsetFixture.Field<TextBox>(cSearch, "textBoxSearchTerm").Text = "guard";
				ToolsetFixture.Field<TextBox>(cSearch, "textBoxReplace").Text = "warden";
				Button cAll = ToolsetFixture.Field<Button>(cSearch, "buttonDoAll");
				// With no options set: "Guard, you are a guard here?" becomes "warden, you are a
				// warden here?", both cases replaced by the lower-case word, while the greeting
				// matched by speaker keeps "Halt!".
				cAll.PerformClick();
				Assert.Equal("Halt!", cGreeting.Line.Text[BWLanguages.CurrentLanguage]);
				Assert.Equal("warden, you are a warden here?", cAnswer.Line.Text[BWLanguages.CurrentLanguage]);

				cAnswer.Line.Text[BWLanguages.CurrentLanguage] = "Guard, you are a guard here?";
				// Both occurrences of guard are whole words, so the result is the same as before.
				ToolsetFixture.Field<CheckBox>(cSearch, "checkBoxWholeWords").Checked = true;
				cAll.PerformClick();
				Assert.Equal("warden, you are a warden here?", cAnswer.Line.Text[BWLanguages.CurrentLanguage]);

				cAnswer.Line.Text[BWLanguages.CurrentLanguage] = "Guard, the guard and the guard.";
				// With case also on, the capitalised "Guard" is left alone and only the two
				// lower-case words change.
				ToolsetFixture.Field<CheckBox>(cSearch, "checkBoxCaseSensitive").Checked = true;
				cAll.PerformClick();
				Assert.Equal("Guard, the warden and the warden.", cAnswer.Line.Text[BWLanguages.CurrentLanguage]);
				cSearch.Close();
				CloseAll();
			});
		}

		[Fact]
		public void PortraitChangedInTheConversationsPropertiesIsOfferedForSavingWhenItsTabCloses()
		{
			NWN2GameConversation cConversation = null;
			m_cToolset.Run(() =>
			{
				cConversation = (NWN2GameConversation)New("menuFileNewConversation_Click", App.Module.Conversations);
				// Saving first leaves the portrait as the only unsaved change.
				App.GetViewerForResource(cConversation).SaveContents(false, default(DaltaVex.UI.OEIMessageBoxResult));
				// The default portrait, a picture of the module's, set in the conversation's properties.
				DaltaVex.IO.IResourceEntry cPortrait = App.Module.Repository.CreateResource(new OEIResRef("po_guard"), ObleLorTypes.GetResourceType("TGA"));
				// The property is set through TypeDescriptor, as the properties pane does.
				TypeDescriptor.GetProperties(cConversation)["DefaultTGA"].SetValue(cConversation, cPortrait);
			});
			// File > Close Tab asks whether to save the change; Cancel keeps the tab, whose viewer
			// still shows a line added then; Yes saves it.
			bool bAnswered = false;
			// bAnswered turns true only when the handler returns, after its box has been answered.
			m_cToolset.Later(() => { Handler("menuFileCloseTab_Click"); bAnswered = true; });
			Form cAsk = m_cToolset.WaitFor(f => f.GetType().Name == "MessageBoxForm");
			m_cToolset.Run(() => cAsk.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == "Cancel").PerformClick());
			m_cToolset.WaitFor(f => true, () => bAnswered);
			// A new line still gets a tree node, which shows the Cancel kept the viewer alive.
			m_cToolset.Run(() => Assert.NotNull(cConversation.InsertChild(null).TreeNode));
			m_cToolset.Later(() => Handler("menuFileCloseTab_Click"));
			cAsk = m_cToolset.WaitFor(f => f.GetType().Name == "MessageBoxForm");
			m_cToolset.Run(() => cAsk.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == "Yes").PerformClick());
			// The viewer is gone once the Yes answer has saved and closed the tab.
			m_cToolset.WaitFor(f => true, () => App.GetViewerForResource(cConversation) == null);
			m_cToolset.Run(() =>
			{
				NWN2GameConversation cLoaded = new NWN2GameConversation(cConversation.Name, App.Module.Repository.DirectoryName, App.Module.Repository);
				cLoaded.Demand();
				// The loaded conversation's portrait is the resref set before the close, so the
				// Yes saved it.
				Assert.Equal("po_guard", cLoaded.DefaultTGA.ResRef.Value);
				cLoaded.Release();
			});
		}

		[Fact]
		public void FindListsScriptAndConversationLinesAndOpensTheScriptAtItsLine()
		{
			Form cFind = null;
			NWN2GameScript cScript = null;
			NWN2GameConversation cConversation = null;
			m_cToolset.Run(() =>
			{
				cScript = (NWN2GameScript)New("menuFileNewScript_Click", App.Module.Scripts);
				NWN2ScriptViewer cViewer = (NWN2ScriptViewer)App.GetViewerForResource(cScript);
				cViewer.Editor.Source.Text = "void main()\n{\n\tSpeakString(\"a silver key\");\n}";
				cViewer.SaveContents(false, default(DaltaVex.UI.OEIMessageBoxResult));
				cConversation = (NWN2GameConversation)New("menuFileNewConversation_Click", App.Module.Conversations);
				cConversation.InsertChild(null).Line.Text[BWLanguages.CurrentLanguage] = "Where is the silver key?";
				App.GetViewerForResource(cConversation).SaveContents(false, default(DaltaVex.UI.OEIMessageBoxResult));
				CloseAll();

				App.ShowFind();
				// The find dialog is held in a private field of the main window.
				cFind = (Form)Field(App, "m_cFindDialog");
				cFind.Controls.Find("textFind", true).Single().Text = "silver";
				((Button)cFind.Controls.Find("buttonFind", true).Single()).PerformClick();
			});
			// The files are searched in the background; the dialog takes the results in as its timer ticks.
			bool bSearching = true;
			// This polls at most 100 times, 100 ms apart, so it waits about 10 seconds, reading
			// Searching on the toolset's thread.
			for (int i = 0; i < 100 && bSearching; i++)
			{
				System.Threading.Thread.Sleep(100);
				m_cToolset.Run(() => bSearching = (bool)cFind.GetType().GetProperty("Searching").GetValue(cFind));
			}
			m_cToolset.Run(() =>
			{
				ListView cList = (ListView)cFind.Controls.Find("listResults", true).Single();
				// The list is virtual, so rows are read by index up to VirtualListSize, each as
				// its subitems' texts.
				List<string[]> cRows = Enumerable.Range(0, cList.VirtualListSize).Select(i => cList.Items[i].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text).ToArray()).ToList();
				// Each row holds the type, the name, the module and the matching text.
				Assert.Contains(new[] { "Script", cScript.Name, "Module " + App.Module.Name, "Line 3: SpeakString(\"a silver key\");" }, cRows);
				Assert.Contains(new[] { "Conversation", cConversation.Name, "Module " + App.Module.Name, "Entry: Where is the silver key?" }, cRows);

				// A double click on the script's row opens it at its line.
				cList.Items[cRows.FindIndex(a => a[0] == "Script")].Selected = true;
				// OnItemActivate is invoked by reflection to raise ItemActivate for the selected
				// row, as a double click does.
				typeof(ListView).GetMethod("OnItemActivate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cList, new object[] { EventArgs.Empty });
				NWN2ScriptViewer cOpened = (NWN2ScriptViewer)App.GetActiveViewer();
				Assert.Same(cScript, cOpened.Script);
				cFind.Close();
				CloseAll();
			});
		}

		/// <summary>
		/// Runs a menu command of the main window, as its item's Activate does.
		/// </summary>
		private static void Handler(string sName)
		{
			// The main window is passed as the sender, with empty event arguments.
			typeof(IxvaBexMainForm).GetMethod(sName, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(App, new object[] { App, EventArgs.Empty });
		}

		/// <summary>
		/// The resource that a File > New command adds to the module.
		/// </summary>
		private static object New(string sHandler, OEIDictionaryWithEvents cResources)
		{
			// The values are recorded before the handler runs, so the added resource can be told
			// apart by reference.
			HashSet<object> cBefore = new HashSet<object>(cResources.Values.Cast<object>());
			Handler(sHandler);
			// Single throws unless exactly one resource is new.
			return cResources.Values.Cast<object>().Single(o => !cBefore.Contains(o));
		}

		private static void CloseAll()
		{
			foreach (INWN2Viewer cViewer in App.GetAllViewers())
				App.CloseViewer(cViewer, true);
		}

		private static object Field(object oOwner, string sName)
		{
			// The named field is read by reflection, as a private instance field of the owner's
			// runtime type.
			return oOwner.GetType().GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(oOwner);
		}

		private static TreeNode Node(TreeNodeCollection cNodes, object oTag)
		{
			foreach (TreeNode cNode in cNodes)
			{
				// The search is depth-first and returns the first node whose Tag is the object
				// itself, or null when there is none.
				TreeNode cFound = cNode.Tag == oTag ? cNode : Node(cNode.Nodes, oTag);
				if (cFound != null)
					return cFound;
			}
			return null;
		}

		/// <summary>
		/// Selects the line's node alone in the viewer's tree, as a click on it does.
		/// </summary>
		private static void Select(GlacialTreeList cTree, NWN2ConversationConnector cConnector)
		{
			// Clearing first makes the given line the only one selected.
			cTree.ClearSelection();
			cConnector.TreeNode.Selected = true;
		}
	}
}
