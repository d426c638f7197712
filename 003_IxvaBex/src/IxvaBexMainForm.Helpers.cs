using System;
using System.Windows.Forms;

using DaltaVex.IO;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.IO;

namespace IxvaBex
{
	public partial class IxvaBexMainForm : Form
	{
		/// <summary>
		/// Opens a module from a .mod file or a module folder on a progress dialog's worker thread
		/// and makes it the toolset's module. A version control refusal, or a module that fails to
		/// open, leaves a new empty module instead.
		/// </summary>
		private class ThreadedOpenHelper
		{
			private IxvaBexMainForm m_cForm;
			private string m_sPath;
			private ModuleLocationType m_eType;

			public ThreadedOpenHelper(IxvaBexMainForm cForm, string sPath, ModuleLocationType eType)
			{
				m_cForm = cForm;
				m_sPath = sPath;
				m_eType = eType;
			}

			public void Go()
			{
				try
				{
					if (!VersionControlManager.OnModuleLoading())
					{
						m_cForm.Module = new NWN2GameModule();
						m_cForm.SetupModuleCampaignIDHandler(m_cForm.Module);
						return;
					}

					NWN2GameModule cModule = new NWN2GameModule(true);
					if (m_eType == ModuleLocationType.Directory)
					{
						cModule.OpenModuleDirectory(m_sPath);
					}
					else
					{
						cModule.OpenModuleFile(m_sPath);
					}

					m_cForm.Module = cModule;
					m_cForm.SetupModuleCampaignIDHandler(cModule);
					m_cForm.ContentManager.InitializeModule(cModule.Repository);

					// The module's campaign is settled once, as it opens.
					ModuleCampaign.Choose(cModule, true);
					m_cForm.m_cCampaignChosenFor = cModule;

					VersionControlManager.OnModuleLoaded();
				}
				catch (Exception e)
				{
					TORMERENExceptionLogger.LogException(e);
					m_cForm.Invoke((MethodInvoker)delegate()
					{
						MessageBox.Show(m_sPath + Environment.NewLine + e.Message, OEILocalization.RMManager.GetString(m_cForm.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						m_cForm.DoNewModule(false);
					});
				}
			}
		}

		/// <summary>
		/// Saves the module on a progress dialog's worker thread and tells version control.
		/// </summary>
		private class ThreadedSaveHelper
		{
			private IxvaBexMainForm m_cForm;
			private string m_sFilename;
			private ModuleLocationType m_eType;

			public ThreadedSaveHelper(IxvaBexMainForm cForm, string sFilename, ModuleLocationType eType)
			{
				m_cForm = cForm;
				m_sFilename = sFilename;
				m_eType = eType;
			}

			public void Go()
			{
				try
				{
					m_cForm.SaveModule(m_sFilename, m_eType, false);
					VersionControlManager.OnModuleSaved();
				}
				catch (Exception e)
				{
					TORMERENExceptionLogger.LogException(e);
					m_cForm.Invoke((MethodInvoker)delegate()
					{
						MessageBox.Show(m_sFilename + Environment.NewLine + e.Message, OEILocalization.RMManager.GetString(m_cForm.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					});
				}
			}
		}

		/// <summary>
		/// Bakes the open areas, and saves the module when asked, on a progress dialog's worker
		/// thread.
		/// </summary>
		private class ThreadedBakeHelper
		{
			private IxvaBexMainForm m_cForm;
			private string m_sFilename;
			private ModuleLocationType m_eType;
			private bool m_bSaveModule;

			public ThreadedBakeHelper(IxvaBexMainForm cForm, string sFilename, ModuleLocationType eType, bool bSaveModule)
			{
				m_cForm = cForm;
				m_sFilename = sFilename;
				m_eType = eType;
				m_bSaveModule = bSaveModule;
			}

			public void Go()
			{
				try
				{
					m_cForm.BakeModule(m_sFilename, m_eType, m_bSaveModule);
					if (m_bSaveModule)
					{
						VersionControlManager.OnModuleSaved();
					}
				}
				catch (Exception e)
				{
					TORMERENExceptionLogger.LogException(e);
					m_cForm.Invoke((MethodInvoker)delegate()
					{
						MessageBox.Show(m_sFilename + Environment.NewLine + e.Message, OEILocalization.RMManager.GetString(m_cForm.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					});
				}
			}
		}
	}

	/// <summary>
	/// The toolset's last step on exit, once the module, renderer and plugins are shut down.
	/// </summary>
	public static class ToolsetExit
	{
		/// <summary>
		/// Ends the process, so that no thread left running by the renderer or a plugin keeps the
		/// toolset alive after its window has closed.
		/// </summary>
		public static void EndProcess()
		{
			Environment.Exit(0);
		}
	}
}
