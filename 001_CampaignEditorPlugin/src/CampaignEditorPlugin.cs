/*
 * Host plugin that attaches the menu item supplied by the host to a handler that opens the
 * campaign editor as a modal dialog. Only Startup does any work; the other lifecycle methods and
 * Preferences are empty.
 */
using System;

using NWN2Plugins = IxvaBex.Plugins;
using TD.SandBar;

using OEILocalization;

namespace CampaignEditorPlugin
{
	public class CampaignEditorPlugin : NWN2Plugins.INWN2Plugin
	{
		private TD.SandBar.MenuButtonItem m_cMenuItem = null;

		public string DisplayName
		{
			get
			{
				// The display and menu names come from localized resources, while Name returns a
				// fixed string.
				return RMManager.Instance[GetType()].GetString("PluginName");
			}
		}

		public string MenuName
		{
			get
			{
				return RMManager.Instance[GetType()].GetString("MenuName");
			}
		}

		public string Name
		{
			get
			{
				return "Campaign Editor";
			}
		}

		public void Unload(IxvaBex.Plugins.INWN2PluginHost cHost)
		{
		}

		public void Shutdown(IxvaBex.Plugins.INWN2PluginHost cHost)
		{
		}

		public void Startup(IxvaBex.Plugins.INWN2PluginHost cHost)
		{
            // Setup the menu.
            m_cMenuItem = cHost.GetMenuForPlugin(this as NWN2Plugins.INWN2Plugin);
			// Each activation creates a fresh CampaignEditorForm.
			m_cMenuItem.Activate += this.HandleOpenCampaignEditor;
		}

		public void Load(IxvaBex.Plugins.INWN2PluginHost cHost)
		{
		}

		private void HandleOpenCampaignEditor(object sender, EventArgs e)
		{
			// ShowDialog blocks until the editor closes.
			new CampaignEditorForm().ShowDialog();
		}

		public object Preferences
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		/// <summary>
		/// Stays null until Startup has run.
		/// </summary>
		public MenuButtonItem PluginMenuItem
		{
			get
			{
				return m_cMenuItem;
			}
		}
	}
}
