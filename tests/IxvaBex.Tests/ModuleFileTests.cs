using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DaltaVex.IO.ERF;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Factions;
using IxvaBex.NWN2.Data.Journal;
using IxvaBex.NWN2.IO;
using IxvaBex.NWN2.UI;
using Xunit;

namespace IxvaBex.Tests
{
	/// <summary>
	/// The File menu's module jobs in the started toolset: a module saved as a .mod and as a
	/// folder, opened again, and made into a client module.
	/// </summary>
	[Collection("Toolset")]
	public class ModuleFileTests
	{
		private readonly ToolsetFixture m_cToolset;
		private static BWLanguages.BWLanguage Language { get { return BWLanguages.CurrentLanguage; } }

		public ModuleFileTests(ToolsetFixture cToolset)
		{
			m_cToolset = cToolset;
		}

		[Fact]
		public void JournalAndFactionsAreSavedOnceAndOpenAgainFromModAndFromFolder()
		{
			string sMod = Path.Combine(m_cToolset.Folder("kept"), "story.mod");
			string sFolder = Path.Combine(m_cToolset.Folder("kept"), "storydir");
			m_cToolset.Run(() =>
			{
				IxvaBexMainForm.App.DoNewModule(false);
				NWN2GameModule cModule = IxvaBexMainForm.App.Module;
				// The start area, as the New Area command makes it, so the save does not ask for one.
				NWN2GameArea cArea = new NWN2GameArea();
				cArea.Size = new Size(4, 4);
				cArea.HasTerrain = false;
				cArea.Interior = true;
				cArea.Name = "gate";
				cModule.AddResource(cArea);
				cArea.InitializeArea("gate", cModule.TempDirectory, cModule.Repository);
				cArea.SetAreaTypePropertiesToDefault();
				cArea.OEISerialize();
				cModule.ModuleInfo.EntryArea = cArea.AreaResource;

				// The journal as its viewer shows and changes it, and a faction and a standing.
				IxvaBexMainForm.App.ShowResource(cModule.Journal);
				NWN2JournalCategory cCategory = cModule.Journal.AddCategory();
				cCategory.Tag = "quest";
				cCategory.AddEntry().Text[Language] = "Begun.";
				cModule.FactionData.Factions.Add(new NWN2Faction("Guards", 5, false));
				cModule.FactionData.SetStanding(5, 2, 7);
				Assert.True(cModule.Dirty);

				// What File > Save As does.
				IxvaBexMainForm.App.SaveModule(sMod, ModuleLocationType.File, false);
				Assert.False(cModule.Dirty, "a saved module still counts as changed");
				AssertHolds(sMod, ModuleLocationType.File);
				// What File > Save As Directory does.
				IxvaBexMainForm.App.SaveModule(sFolder, ModuleLocationType.Directory, false);
				AssertHolds(sFolder, ModuleLocationType.Directory);
			});

			using (ERFFile cMod = new ERFFile(sMod, false))
			{
				string[] aNames = cMod.Resources.Cast<ERFResource>().Select(r => r.FullName).ToArray();
				Assert.Contains("module.jrl", aNames);
				Assert.Equal(aNames.Length, aNames.Distinct(StringComparer.OrdinalIgnoreCase).Count());
			}
			string[] aFiles = Directory.GetFiles(sFolder).Select(Path.GetFileName).ToArray();
			Assert.Contains("repute.fac", aFiles);
			Assert.Equal(aFiles.Length, aFiles.Distinct(StringComparer.OrdinalIgnoreCase).Count());
		}

		/// <summary>
		/// Edit > Cut of a category and another category's entry in the journal viewer, its question
		/// answered Yes (the categories alone): the entry, left off the clipboard, stays.
		/// </summary>
		[Fact]
		public void JournalCutOfCategoriesKeepsTheEntriesLeftOffTheClipboard()
		{
			m_cToolset.Run(() =>
			{
				IxvaBexMainForm.App.DoNewModule(false);
				NWN2Journal cJournal = IxvaBexMainForm.App.Module.Journal;
				NWN2JournalCategory cCut = cJournal.AddCategory();
				NWN2JournalCategory cKept = cJournal.AddCategory();
				NWN2JournalEntry cEntry = cKept.AddEntry();
				IxvaBexMainForm.App.ShowResource(cJournal);
				IxvaBex.NWN2.Views.NWN2JournalViewer cViewer = (IxvaBex.NWN2.Views.NWN2JournalViewer)IxvaBexMainForm.App.GetViewerForResource(cJournal);
				((GlacialComponents.Controls.GlacialTreeList.GlacialTreeList)cViewer.Controls.Find("treeListResults", true).Single()).ClearSelection();
				cCut.TreeNode.Selected = true;
				cEntry.TreeNode.Selected = true;

				WhileAnswering(cBox => cBox.Controls.OfType<Button>().First(b => b.Text.Contains("Yes")).PerformClick(), () => cViewer.Cut());

				Assert.DoesNotContain(cCut, cJournal.Categories.Cast<NWN2JournalCategory>());
				Assert.Contains(cEntry, cKept.Entries.Cast<NWN2JournalEntry>());
			});
		}

		/// <summary>
		/// Module Properties > Hak Paks > FileName's button: a hak picked in the game's hak folder,
		/// where the dialog opens, is taken without a warning and under its own name.
		/// </summary>
		[Fact]
		public void HakPakPickedInTheGameHakFolderTakesNoWarning()
		{
			string sHak = Path.Combine(DaltaVex.IO.ResourceManager.Instance.BaseDirectory, "hak", "Tiles.hak");
			Directory.CreateDirectory(Path.GetDirectoryName(sHak));
			File.WriteAllText(sHak, "");
			m_cToolset.Run(() =>
			{
				string sWarning = null;
				object oName = null;
				WhileAnswering(cBox =>
				{
					if (cBox.Text == "Open")
					{
						cBox.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = sHak;
						cBox.Controls.OfType<Button>().First(b => b.Text.Contains("Open")).PerformClick();
					}
					else
					{
						sWarning = cBox.Text;
						cBox.Close();
					}
				}, () => oName = ((System.Drawing.Design.UITypeEditor)System.ComponentModel.TypeDescriptor.GetProperties(typeof(HakPak))["FileName"].GetEditor(typeof(System.Drawing.Design.UITypeEditor))).EditValue(null, null, null));
				Assert.Null(sWarning);
				Assert.Equal("Tiles", oName);
			});
		}

		/// <summary>
		/// Runs the steps, on the toolset's thread, while each modal box they open is answered.
		/// </summary>
		private static void WhileAnswering(Action<Form> cAnswer, Action cSteps)
		{
			Timer cTimer = new Timer { Interval = 200 };
			cTimer.Tick += (sender, e) =>
			{
				foreach (Form cBox in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
				{
					cAnswer(cBox);
				}
			};
			cTimer.Start();
			cSteps();
			cTimer.Stop();
		}

		private static void AssertHolds(string sPath, ModuleLocationType eType)
		{
			NWN2GameModule cOpened = new NWN2GameModule(true);
			if (eType == ModuleLocationType.File)
			{
				cOpened.OpenModuleFile(sPath);
			}
			else
			{
				cOpened.OpenModuleDirectory(sPath);
			}
			try
			{
				Assert.NotNull(cOpened.Areas["gate"]);
				NWN2JournalCategory cCategory = cOpened.Journal.Categories[0];
				Assert.Equal("quest", cCategory.Tag);
				Assert.Equal("Begun.", cCategory.Entries[0].Text[Language]);
				Assert.Equal(6, cOpened.FactionData.Factions.Count);
				Assert.Equal("Guards", cOpened.FactionData.Factions[5].Name);
				Assert.Equal(7, cOpened.FactionData.GetStanding(5, 2));
			}
			finally
			{
				cOpened.CloseModule();
			}
		}

		/// <summary>
		/// A module in a .zip whose archiver also stored a folder and a file in it opens, the
		/// folder's file in its place.
		/// </summary>
		[Fact]
		public void ZipModuleHoldingAFolderOpens()
		{
			string sZip = Path.Combine(m_cToolset.Folder("kept"), "zipped.zip");
			m_cToolset.Run(() =>
			{
				IxvaBexMainForm.App.DoNewModule(false);
				NWN2GameModule cModule = IxvaBexMainForm.App.Module;
				cModule.Journal.AddCategory().Tag = "quest";
				cModule.OEISerialize(sZip);
			});
			using (ICSharpCode.SharpZipLib.Zip.ZipFile cZip = new ICSharpCode.SharpZipLib.Zip.ZipFile(sZip))
			{
				cZip.BeginUpdate();
				cZip.AddDirectory("notes");
				string sNote = Path.Combine(m_cToolset.Folder("kept"), "todo.txt");
				File.WriteAllText(sNote, "Finish the gate.");
				cZip.Add(sNote, "notes/todo.txt");
				cZip.CommitUpdate();
			}

			m_cToolset.Run(() =>
			{
				NWN2GameModule cOpened = new NWN2GameModule(true);
				cOpened.OpenModuleFile(sZip);
				try
				{
					Assert.Equal("quest", cOpened.Journal.Categories[0].Tag);
					Assert.Equal("Finish the gate.", File.ReadAllText(Path.Combine(cOpened.Repository.DirectoryName, "notes", "todo.txt")));
				}
				finally
				{
					cOpened.CloseModule();
				}
			});
		}

		/// <summary>
		/// File > Save As Directory opens with no name and OK off (an empty name is the modules
		/// folder itself, which the save would replace); a typed name turns OK on.
		/// </summary>
		[Fact]
		public void SaveAsDirectoryTakesOkOnlyForATypedName()
		{
			m_cToolset.Later(() => ToolsetFixture.Field<TD.SandBar.MenuButtonItem>(IxvaBexMainForm.App, "menuFileSaveDirectory").StripItem.PerformClick());
			Form cDialog = m_cToolset.WaitFor(f => f is NWN2SaveDirectoryDialog && f.Visible);
			m_cToolset.Run(() =>
			{
				TextBox cName = ToolsetFixture.Field<TextBox>(cDialog, "textBoxDirectoryName");
				Button cOK = ToolsetFixture.Field<Button>(cDialog, "buttonOK");
				Assert.Equal("", cName.Text);
				Assert.False(cOK.Enabled, "OK is on for an empty name");
				cName.Text = "third";
				Assert.True(cOK.Enabled);
				ToolsetFixture.Field<Button>(cDialog, "buttonCancel").PerformClick();
			});
			m_cToolset.WaitFor(f => true, () => !Application.OpenForms.Cast<Form>().Contains(cDialog));
		}

		[Fact]
		public void ClientModuleHoldsEachResourceOnce()
		{
			string sClient = null;
			m_cToolset.Run(() =>
			{
				IxvaBexMainForm.App.DoNewModule(false);
				NWN2GameModule cModule = IxvaBexMainForm.App.Module;
				NWN2GameScript cScript = new NWN2GameScript("greet", cModule.Repository.DirectoryName, cModule.Repository);
				cModule.AddResource(cScript);
				cScript.Data = "void main() { }";
				cScript.OEISerialize();
				sClient = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Neverwinter Nights 2/PWC", cModule.Name + ".pwc");

				// File > Make Client Module; its closing message is answered as a user does.
				TD.SandBar.MenuButtonItem cItem = (TD.SandBar.MenuButtonItem)typeof(IxvaBexMainForm).GetField("menuButtonItemMakeClientMod", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(IxvaBexMainForm.App);
				WhileAnswering(cBox => cBox.Close(), () => cItem.StripItem.PerformClick());
			});

			try
			{
				using (ERFFile cClient = new ERFFile(sClient, false))
				{
					string[] aNames = cClient.Resources.Cast<ERFResource>().Select(r => r.FullName).ToArray();
					Assert.Equal(1, aNames.Count(n => n == "guid.gff"));
					Assert.Equal(aNames.Length, aNames.Distinct(StringComparer.OrdinalIgnoreCase).Count());
					// The client needs neither scripts' sources nor the module's own files.
					Assert.DoesNotContain("greet.nss", aNames);
					Assert.DoesNotContain("module.ifo", aNames);
					GFFFile cGuid = new GFFFile(cClient["guid.gff"].Data);
					Assert.Equal(IxvaBexMainForm.App.Module.ModuleInfo.ModuleID.ToByteArray(), cGuid.TopLevelStruct.GetVoidDataSafe("GUID", null));
				}
			}
			finally
			{
				File.Delete(sClient);
			}
		}
	}
}
