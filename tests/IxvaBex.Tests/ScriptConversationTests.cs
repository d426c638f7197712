using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DaltaVex.IO;
using DaltaVex.Utils;
using IxvaBex.NWN2.Data;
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
		private readonly ToolsetFixture m_cToolset;
		private static IxvaBexMainForm App { get { return IxvaBexMainForm.App; } }

		public ScriptConversationTests(ToolsetFixture cToolset)
		{
			m_cToolset = cToolset;
			// The script viewer reads the game's script header, nwscript.nss, which the game folder
			// stand-in does not hold yet: it goes to the game's Override folder, which the
			// toolset watches.
			string sHeader = Path.Combine(m_cToolset.Folder("game"), "Override", "nwscript.nss");
			if (!File.Exists(sHeader))
				File.WriteAllText(sHeader, "// The engine's functions and constants.\n");
			for (int i = 0; i < 100 && ResourceManager.Instance.GetEntry(new OEIResRef("nwscript"), ObleLorTypes.GetResourceType("NSS")) is MissingResourceEntry; i++)
				System.Threading.Thread.Sleep(100);
		}

		[Fact]
		public void NewScriptIsTypedSavedReopenedAndSearched()
		{
			m_cToolset.Run(() =>
			{
				NWN2GameScript cScript = (NWN2GameScript)New("menuFileNewScript_Click", App.Module.Scripts);
				Assert.Matches("^script[0-9]+$", cScript.Name);
				NWN2ScriptViewer cViewer = (NWN2ScriptViewer)App.GetViewerForResource(cScript);
				cViewer.Editor.Source.Text = "void main()\n{\n\tint nHello = 1;\n}";
				cViewer.SaveContents(false, default(DaltaVex.UI.OEIMessageBoxResult));
				App.CloseViewer(cViewer, true);
				Assert.Null(App.GetViewerForResource(cScript));

				App.ShowResource(cScript);
				cViewer = (NWN2ScriptViewer)App.GetViewerForResource(cScript);
				Assert.Equal("void main()\n{\n\tint nHello = 1;\n}", cViewer.Editor.Source.Text);

				NWN2EditorSearchDialog cSearch = new NWN2EditorSearchDialog(App);
				cSearch.ShowDialog(false, "hello");
				cSearch.FindNext();
				Assert.Equal("Hello", cViewer.Editor.Selection.SelectedText);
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

				string[] asLines = App.VerifyOutput.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(c => c.Text).ToArray();
				Assert.Equal(App.Module.Scripts.Count, asLines.Length);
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
				TreeView cTree = cList.Controls.OfType<TreeView>().First(c => c.Visible);
				TreeNode cFirstNode = Node(cTree.Nodes, cFirst);
				TreeNode cSecondNode = Node(cTree.Nodes, cSecond);
				cTree.SelectedNode = cFirstNode;

				// The right click on the second script: the menu pops up with the mouse over it.
				Cursor.Position = cTree.PointToScreen(new System.Drawing.Point(cSecondNode.Bounds.Left + 4, cSecondNode.Bounds.Top + cSecondNode.Bounds.Height / 2));
				ContextMenu cMenu = cTree.ContextMenu;
				typeof(ContextMenu).GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cMenu, new object[] { EventArgs.Empty });
				cMenu.MenuItems.Cast<MenuItem>().Single(c => c.Text == "Rename").PerformClick();

				Assert.Same(cSecondNode, cTree.SelectedNode);
				Assert.True(cSecondNode.IsEditing);
				cSecondNode.EndEdit(true);
			});
		}

		/// <summary>
		/// Runs a menu command of the main window, as its item's Activate does.
		/// </summary>
		private static void Handler(string sName)
		{
			typeof(IxvaBexMainForm).GetMethod(sName, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(App, new object[] { App, EventArgs.Empty });
		}

		/// <summary>
		/// The resource that a File > New command adds to the module.
		/// </summary>
		private static object New(string sHandler, OEIDictionaryWithEvents cResources)
		{
			HashSet<object> cBefore = new HashSet<object>(cResources.Values.Cast<object>());
			Handler(sHandler);
			return cResources.Values.Cast<object>().Single(o => !cBefore.Contains(o));
		}

		private static void CloseAll()
		{
			foreach (INWN2Viewer cViewer in App.GetAllViewers())
				App.CloseViewer(cViewer, true);
		}

		private static object Field(object oOwner, string sName)
		{
			return oOwner.GetType().GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(oOwner);
		}

		private static TreeNode Node(TreeNodeCollection cNodes, object oTag)
		{
			foreach (TreeNode cNode in cNodes)
			{
				TreeNode cFound = cNode.Tag == oTag ? cNode : Node(cNode.Nodes, oTag);
				if (cFound != null)
					return cFound;
			}
			return null;
		}
	}
}
