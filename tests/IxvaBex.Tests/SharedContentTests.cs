using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using DaltaVex.Downloader;
using DaltaVex.IO;
using DaltaVex.Utils;
using IxvaBex.NWN2.Data.Campaign;
using IxvaBex.NWN2.Dialogs.Autodownloader;
using IxvaBex.NWN2.IO;
using IxvaBex.NWN2.UI;
using Xunit;

namespace IxvaBex.Tests
{
	/// <summary>
	/// The shared content jobs, done in the started toolset through its own dialogs, on a new
	/// module holding a texture, a model and a table, with a content manager of the test's
	/// staging folders handed to the dialogs as the File menu hands in the toolset's.
	/// </summary>
	[Collection("Toolset")]
	public class SharedContentTests
	{
		private readonly ToolsetFixture m_cToolset;

		public SharedContentTests(ToolsetFixture cToolset)
		{
			m_cToolset = cToolset;
		}

		[Fact]
		public void StageSharedContentStagesTheModulesFilesAndSaysWhatItDid()
		{
			ContentManager cManager = null;
			string[] aNames = null;
			m_cToolset.Run(() =>
			{
				IxvaBexMainForm.App.DoNewModule(false);
				aNames = new[] { Add("sword", "TGA", 3000), Add("hall", "MDB", 9000), Add("custom", "2DA", 40), "noextension" };
				// A file copied in by hand, with no extension.
				File.WriteAllText(Path.Combine(IxvaBexMainForm.App.Module.Repository.DirectoryName, aNames[3]), "notes");
				cManager = NewManager("stage");
			});
			Settle();
			NWN2StageClientContentDialog cDialog = Scan(cManager);
			m_cToolset.Run(() =>
			{
				Assert.StartsWith("4 / 4", Find<Label>(cDialog, "labelCurrentAction").Text);
				Find<Button>(cDialog, "btnStage").PerformClick();
			});
			Wait(cDialog, "m_processThread");
			string[] aListed = File.ReadAllLines(Path.Combine(cManager.ClientStagingPath, "files.txt"));
			foreach (string sName in aNames)
			{
				Assert.True(File.Exists(Path.Combine(cManager.ClientStagingPath, sName + ".lzma")), sName);
				Assert.Contains(sName + ".lzma\thttp://replace-with-your-server/", aListed);
			}

			// Closed by its window's close button, not by OK: its handlers stay on the manager, and
			// the next dialog's scan reaches them.
			m_cToolset.Run(() =>
			{
				cDialog.Close();
				File.AppendAllText(Path.Combine(IxvaBexMainForm.App.Module.Repository.DirectoryName, aNames[2]), "1 one\n");
			});
			NWN2StageClientContentDialog cAgain = Scan(cManager);
			m_cToolset.Run(() =>
			{
				Assert.StartsWith("1 / 4", Find<Label>(cAgain, "labelCurrentAction").Text);
				Find<Button>(cAgain, "buttonOK").PerformClick();
				Assert.Equal(DialogResult.OK, cAgain.DialogResult);
			});
		}

		[Fact]
		public void ManageDownloadServersKeepsAddedEditedAndRemovedServers()
		{
			m_cToolset.Run(() =>
			{
				IxvaBexMainForm.App.DoNewModule(false);
				ContentManager cManager = NewManager("servers");
				NWN2DownloadServerSetupDialog cDialog = Open(new NWN2DownloadServerSetupDialog(cManager));
				DataGridView cGrid = Find<DataGridView>(cDialog, "grid");
				Find<Button>(cDialog, "btnAdd").PerformClick();
				Type(cGrid, 1, 1, "http://127.0.0.1:8080/files/");
				Type(cGrid, 1, 2, "mapper");
				Find<Button>(cDialog, "btnAdd").PerformClick();
				// A name that is no web address: OK keeps the dialog open until the row goes.
				Type(cGrid, 2, 1, "server.local");
				Find<Button>(cDialog, "buttonOK").PerformClick();
				Assert.False(cDialog.IsDisposed);
				Assert.NotEqual("", cGrid.Rows[2].Cells[1].ErrorText);
				cGrid.CurrentCell = cGrid.Rows[2].Cells[1];
				Find<Button>(cDialog, "btnDelete").PerformClick();
				cGrid.CurrentCell = cGrid.Rows[1].Cells[1];
				Find<Button>(cDialog, "btnSetDefault").PerformClick();
				Find<Button>(cDialog, "buttonOK").PerformClick();
				Assert.True(cDialog.IsDisposed);
				// Written into the module's folder: a module kept in a .mod file asks to be saved.
				Assert.True(IxvaBexMainForm.App.Module.Dirty);

				DownloadServerList cKept;
				using (StreamReader cReader = new StreamReader(Path.Combine(IxvaBexMainForm.App.Module.Repository.DirectoryName, "servers.xml")))
				{
					cKept = (DownloadServerList)new XmlSerializer(typeof(DownloadServerList)).Deserialize(cReader);
				}
				Assert.Equal(2, cKept.NumServers);
				DownloadServer cAdded = cKept.getServerById(cKept.DefaultServerId);
				Assert.Equal("http://127.0.0.1:8080/files/", cAdded.BaseURL);
				Assert.Equal("mapper", cAdded.UserName);
			});
		}

		[Fact]
		public void StageServerContentStagesTheModuleAndItsCampaignWithoutAFalseError()
		{
			string sOut = m_cToolset.Folder("server-out");
			string sTale = m_cToolset.Folder(Path.Combine("Campaigns", "Tale"));
			File.WriteAllText(Path.Combine(sTale, "tale.2da"), "2DA V2.0\n\n   Name\n");
			NWN2Campaign cCampaign = new NWN2Campaign();
			NWN2StageServerContentDialog cDialog = null;
			ContentManager cManager = null;
			string sModel = null;
			string sDone = null;
			m_cToolset.Run(() =>
			{
				IxvaBexMainForm.App.DoNewModule(false);
				sModel = Add("hall", "MDB", 9000);
				cCampaign.Name = "Tale";
				cCampaign.Repository = new DirectoryResourceRepository(sTale);
				NWN2CampaignManager.Instance.ActiveCampaign = cCampaign;
				cManager = NewManager("stage-server");
				cManager.InitializeCampaign(cCampaign.Repository);
				cDialog = Open(new NWN2StageServerContentDialog(cManager, IxvaBexMainForm.App.Module));
				Find<TextBox>(cDialog, "textStaging").Text = sOut;
			});
			try
			{
				Settle();
				m_cToolset.Run(() => Find<Button>(cDialog, "btnStage").PerformClick());
				Wait(cDialog, "m_processThread");
			}
			finally
			{
				m_cToolset.Run(() => NWN2CampaignManager.Instance.ActiveCampaign = null);
			}
			m_cToolset.Run(() =>
			{
				sDone = OEILocalization.RMManager.GetString(typeof(NWN2StageServerContentDialog), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_Complete");
				Assert.Equal(sDone, Find<Label>(cDialog, "labelCurrentAction").Text);
				Assert.True(File.Exists(Path.Combine(sOut, "Modules", IxvaBexMainForm.App.Module.Name, sModel)));
				// Closed by its window's close button: its handlers stay on the manager, and the
				// next dialog's staging reaches them.
				cDialog.Close();
				cDialog = Open(new NWN2StageServerContentDialog(cManager, IxvaBexMainForm.App.Module));
				Find<TextBox>(cDialog, "textStaging").Text = sOut;
				Find<Button>(cDialog, "btnStage").PerformClick();
			});
			Wait(cDialog, "m_processThread");
			m_cToolset.Run(() =>
			{
				Assert.Equal(sDone, Find<Label>(cDialog, "labelCurrentAction").Text);
				Find<Button>(cDialog, "btnClose").PerformClick();
			});
			// The campaign's folder goes under its name, wherever the toolset runs.
			Assert.True(File.Exists(Path.Combine(sOut, "Campaigns", "Tale", "tale.2da")));
			Assert.DoesNotContain(File.ReadAllLines(Path.Combine(sOut, "files.txt")), s => s.StartsWith("tlk"));
		}

		[Fact]
		public void StageServerContentAfterSaveAsDirectoryStagesTheModulesListAndServers()
		{
			string sOut = m_cToolset.Folder("saved-out");
			NWN2StageServerContentDialog cDialog = null;
			// What File > Save As Directory does with the name typed, for a new module; the save
			// asks about the missing start location, and Yes goes on.
			m_cToolset.Run(() => IxvaBexMainForm.App.DoNewModule(false));
			m_cToolset.Later(() => IxvaBexMainForm.App.SaveModule("SavedFolder", ModuleLocationType.Directory, false));
			Form cAsk = m_cToolset.WaitFor(f => f.GetType().Name == "MessageBoxForm");
			m_cToolset.Run(() => cAsk.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == "Yes").PerformClick());
			m_cToolset.WaitFor(f => true, () => IxvaBexMainForm.App.Module.Name == "SavedFolder");
			m_cToolset.Run(() =>
			{
				cDialog = Open(new NWN2StageServerContentDialog(NewManager("saved"), IxvaBexMainForm.App.Module));
				Find<TextBox>(cDialog, "textStaging").Text = sOut;
				Find<Button>(cDialog, "btnStage").PerformClick();
			});
			Wait(cDialog, "m_processThread");
			m_cToolset.Run(() =>
			{
				Assert.Equal(OEILocalization.RMManager.GetString(typeof(NWN2StageServerContentDialog), "IxvaBex_NWN2_Dialogs_NWN2StageContentDialog_DisplayText_Complete"), Find<Label>(cDialog, "labelCurrentAction").Text);
				cDialog.Close();
			});
			Assert.True(File.Exists(Path.Combine(sOut, "Modules", "SavedFolder", "moduledownloaderresources.xml")));
			Assert.True(File.Exists(Path.Combine(sOut, "Modules", "SavedFolder", "servers.xml")));
		}

		[Fact]
		public void AboutShowsLambsVersion()
		{
			m_cToolset.Run(() =>
			{
				using (NWN2AboutDialog cDialog = Open(new NWN2AboutDialog()))
				{
					Assert.NotEqual("LAMB", LambVersion.Name);
					Assert.EndsWith(LambVersion.Name, Find<Label>(cDialog, "labelVersion").Text);
				}
			});
		}

		/// <summary>
		/// A file of the module's folder, written through its repository; returns its file name.
		/// </summary>
		private static string Add(string sName, string sType, int nSize)
		{
			IResourceEntry cEntry = IxvaBexMainForm.App.Module.Repository.CreateResource(new OEIResRef(sName), ObleLorTypes.GetResourceType(sType));
			using (Stream cStream = cEntry.GetStream(true))
			{
				byte[] aData = new byte[nSize];
				new Random(nSize).NextBytes(aData);
				cStream.Write(aData, 0, nSize);
			}
			return cEntry.FullName;
		}

		private ContentManager NewManager(string sName)
		{
			ContentManager cManager = new ContentManager(m_cToolset.Folder(sName + "-client"), m_cToolset.Folder(sName + "-server"));
			cManager.InitializeModule(IxvaBexMainForm.App.Module.Repository);
			return cManager;
		}

		private static T Open<T>(T cDialog) where T : Form
		{
			cDialog.Show(IxvaBexMainForm.App);
			return cDialog;
		}

		/// <summary>
		/// Opens the dialog as the File menu does, modal over the main window, and scans with it.
		/// </summary>
		private NWN2StageClientContentDialog Scan(ContentManager cManager)
		{
			NWN2StageClientContentDialog cDialog = null;
			m_cToolset.Run(() =>
			{
				cDialog = new NWN2StageClientContentDialog(cManager, IxvaBexMainForm.App.Module);
				IxvaBexMainForm.App.BeginInvoke((MethodInvoker)delegate { cDialog.ShowDialog(IxvaBexMainForm.App); });
			});
			bool bShown = false;
			for (int i = 0; i < 600 && !bShown; i++)
			{
				Thread.Sleep(100);
				m_cToolset.Run(() => bShown = cDialog.Visible);
			}
			Assert.True(bShown, "the dialog did not open");
			m_cToolset.Run(() => Find<Button>(cDialog, "btnStage").PerformClick());
			Wait(cDialog, "m_scanThread");
			return cDialog;
		}

		/// <summary>
		/// Waits until the module folder's watcher has listed every file of the new module, as it
		/// has long done when a user gets to staging: the staging threads walk that list.
		/// </summary>
		private void Settle()
		{
			bool bListed = false;
			for (int i = 0; i < 100 && !bListed; i++)
			{
				Thread.Sleep(100);
				m_cToolset.Run(() =>
				{
					DirectoryResourceRepository cFolder = IxvaBexMainForm.App.Module.Repository;
					bListed = Directory.GetFiles(cFolder.DirectoryName).Length == cFolder.Resources.Count;
				});
			}
		}

		private static T Find<T>(Control cParent, string sName) where T : Control
		{
			return (T)cParent.Controls.Find(sName, true).Single();
		}

		/// <summary>
		/// Types into a cell and leaves it for the next one, as a user does with Tab.
		/// </summary>
		private static void Type(DataGridView cGrid, int iRow, int iColumn, string sText)
		{
			cGrid.CurrentCell = cGrid.Rows[iRow].Cells[iColumn];
			cGrid.BeginEdit(true);
			cGrid.EditingControl.Text = sText;
			cGrid.CurrentCell = cGrid.Rows[iRow].Cells[iColumn == 1 ? 2 : 1];
		}

		/// <summary>
		/// Waits, off the toolset's thread, for the dialog's scan or staging thread to end.
		/// </summary>
		private static void Wait(Form cDialog, string sThread)
		{
			Thread cThread = (Thread)cDialog.GetType().GetField(sThread, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cDialog);
			Assert.True(cThread.Join(120000), sThread + " did not end");
		}
	}
}
