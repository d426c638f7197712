using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxvaBex;
using IxvaBex.NWN2.UI;
using Xunit;

// The toolset keeps process-wide singletons (resource manager, campaign manager, main window).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxvaBex.Tests
{
	/// <summary>
	/// The toolset started once for the test run as its start does it (main window, splash screen,
	/// StartupWindow), on a window thread of its own, with a game folder, a settings folder and a
	/// modules folder the fixture makes. Tests run their steps on that thread.
	/// </summary>
	public sealed class ToolsetFixture : IDisposable
	{
		public readonly string Root = Path.Combine(Path.GetTempPath(), "ixvabex-tests-" + Guid.NewGuid().ToString("N"));
		private readonly Thread m_cThread;
		private Exception m_cStartFailure;
		private Exception m_cLaterFailure;

		public ToolsetFixture()
		{
			// The game folder: a copy of the game folder stand-in, as the toolset's start uses it.
			string sGame = Folder("game");
			string sStandIn = Path.Combine(Path.GetDirectoryName(typeof(ToolsetFixture).Assembly.Location), "GameFolder");
			foreach (string sFile in Directory.GetFiles(sStandIn, "*", SearchOption.AllDirectories))
			{
				string sCopy = Path.Combine(sGame, sFile.Substring(sStandIn.Length + 1));
				Directory.CreateDirectory(Path.GetDirectoryName(sCopy));
				File.Copy(sFile, sCopy);
			}
			string sModules = Folder("modules");
			// The LAMB folder is the toolset dll's; Setup's record of the game folder goes there.
			File.WriteAllText(Path.Combine(LambSettings.LambFolder, LambGameFolder.FileName), sGame);
			// The settings folder, with general preferences that put the modules in the test's folder.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder("config"));
			Directory.CreateDirectory(LambSettings.Folder);
			File.WriteAllText(Path.Combine(LambSettings.Folder, "GeneralPreferences.xml"),
				"<?xml version=\"1.0\"?><IxvaBexGeneralPreferences><DefaultModulePath>" + sModules + "</DefaultModulePath></IxvaBexGeneralPreferences>");

			ManualResetEvent cStarted = new ManualResetEvent(false);
			m_cThread = new Thread(() =>
			{
				try
				{
					IxvaBexMainForm.App = new IxvaBexMainForm();
					NWN2SplashScreenForm.Instance.Show();
					IxvaBexMainForm.App.StartupWindow();
				}
				catch (Exception e)
				{
					m_cStartFailure = e;
				}
				cStarted.Set();
				if (m_cStartFailure == null)
				{
					Application.Run(IxvaBexMainForm.App);
				}
			});
			m_cThread.IsBackground = true;
			m_cThread.SetApartmentState(ApartmentState.STA);
			m_cThread.Start();
			cStarted.WaitOne();
		}

		public string Folder(string sName)
		{
			string sPath = Path.Combine(Root, sName);
			Directory.CreateDirectory(sPath);
			return sPath;
		}

		/// <summary>
		/// Runs the steps on the toolset's window thread; their failure fails the test.
		/// </summary>
		public void Run(Action cSteps)
		{
			Assert.True(m_cStartFailure == null, "the toolset did not start: " + m_cStartFailure);
			Exception cFailure = null;
			IxvaBexMainForm.App.Invoke((MethodInvoker)delegate
			{
				try
				{
					cSteps();
				}
				catch (Exception e)
				{
					cFailure = e;
				}
			});
			if (cFailure != null)
			{
				throw new Exception("failed on the toolset's thread", cFailure);
			}
		}

		/// <summary>
		/// Runs the step on the toolset's thread without waiting for it: it opens a modal window.
		/// Its failure fails the next CheckLater, which each wait makes.
		/// </summary>
		public void Later(Action cStep)
		{
			IxvaBexMainForm.App.BeginInvoke((MethodInvoker)delegate
			{
				try
				{
					cStep();
				}
				catch (Exception e)
				{
					m_cLaterFailure = e;
				}
			});
		}

		/// <summary>Fails the test, once, with the failure of a step run by Later.</summary>
		public void CheckLater()
		{
			Exception cFailure = m_cLaterFailure;
			m_cLaterFailure = null;
			Assert.Null(cFailure);
		}

		/// <summary>
		/// Waits, the toolset's thread running meanwhile, for an open window that matches (or until
		/// cDone holds there), checking every 100 ms, iTries times.
		/// </summary>
		public Form WaitFor(Func<Form, bool> cWhich, Func<bool> cDone = null, int iTries = 300)
		{
			for (int i = 0; i < iTries; i++)
			{
				Form cFound = null;
				bool bDone = false;
				Run(() =>
				{
					cFound = Application.OpenForms.Cast<Form>().FirstOrDefault(cWhich);
					bDone = cDone == null ? cFound != null : cDone();
				});
				CheckLater();
				if (bDone)
				{
					return cFound;
				}
				Thread.Sleep(100);
			}
			throw new TimeoutException("the window did not come");
		}

		/// <summary>A private field of one of the toolset's objects, such as a control of a screen.</summary>
		public static T Field<T>(object oOwner, string sName)
		{
			return (T)oOwner.GetType().GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(oOwner);
		}

		public void Dispose()
		{
			try
			{
				Directory.Delete(Root, true);
			}
			catch (IOException)
			{
			}
		}
	}

	[CollectionDefinition("Toolset")]
	public class ToolsetCollection : ICollectionFixture<ToolsetFixture>
	{
	}
}
