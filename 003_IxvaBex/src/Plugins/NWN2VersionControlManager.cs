/*
 * Routes the toolset's version-control hooks to at most one active INWN2VersionControlPlugin. The
 * constructor subscribes to the static NWN2VersionControlManagerPreferences.PreferencesChanged
 * event, and the active provider changes only when that event is raised. Until the first raise no
 * provider is active, even if the preferences already name one. Each hook either asks the provider
 * for permission and returns its bool answer, or only notifies it.
 */
using System;
using System.Windows.Forms;

using DaltaVex.IO;
using DaltaVex.UI;

namespace IxvaBex.Plugins
{
	/// <summary>
	/// Hands every module, campaign and resource event on to the version control provider chosen
	/// in the preferences. With no provider, every -ing call allows the action and every other call
	/// does nothing.
	/// </summary>
	public class NWN2VersionControlManager : INWN2VersionControlManager
	{
		/// <summary>
		/// Set only by HandlePreferencesChanged, and only after ActivateProvider returned true;
		/// null while none is active.
		/// </summary>
		private INWN2VersionControlPlugin m_cActiveProvider;

		public NWN2VersionControlManager()
		{
			NWN2VersionControlManagerPreferences.PreferencesChanged += new EventHandler(HandlePreferencesChanged);
		}

		#region Properties

		/// <summary>
		/// The loaded plugins that are version control providers.
		/// </summary>
		public NWN2PluginCollection Providers
		{
			get
			{
				// Built anew on every read from the plugin host's current list, so adding to the
				// returned collection changes nothing in the host.
				NWN2PluginCollection cProviders = new NWN2PluginCollection();
				foreach (INWN2Plugin cPlugin in IxvaBexMainForm.PluginHost.Plugins)
				{
					if (cPlugin is INWN2VersionControlPlugin)
					{
						cProviders.Add(cPlugin);
					}
				}
				return cProviders;
			}
		}

		public NWN2VersionControlManagerPreferences Preferences
		{
			// The shared preferences object; HandlePreferencesChanged falls back to it when the
			// event's sender is not a preferences object.
			get { return IxvaBexPreferences.Instance.VersionControl; }
		}

		/// <summary>
		/// The provider that was activated, or null.
		/// </summary>
		public INWN2VersionControlPlugin ActiveProvider
		{
			get { return m_cActiveProvider; }
		}

		#endregion

		/// <summary>
		/// Switches to the provider the preferences now name: the old one is deactivated, the new
		/// one activated. A provider that refuses to activate is reported and dropped from the
		/// preferences.
		/// </summary>
		private void HandlePreferencesChanged(object sender, EventArgs e)
		{
			NWN2VersionControlManagerPreferences cPreferences = sender as NWN2VersionControlManagerPreferences ?? Preferences;
			INWN2VersionControlPlugin cWanted = cPreferences.Provider;
			// Raising the event again with the same provider does nothing, so an active provider
			// is never activated twice.
			if (ReferenceEquals(cWanted, m_cActiveProvider))
			{
				return;
			}

			// The old provider is deactivated and the field cleared before the new one is tried,
			// so if activation fails no provider is active.
			if (m_cActiveProvider != null)
			{
				m_cActiveProvider.DeactivateProvider();
				m_cActiveProvider = null;
			}

			if (cWanted != null)
			{
				if (cWanted.ActivateProvider())
				{
					m_cActiveProvider = cWanted;
				}
				else
				{
					MessageBox.Show(String.Format(OEILocalization.RMManager.GetString(GetType(), "ES_NWN2VersionControlManager_HandlePreferencesChanged_MessageBox"), cWanted.DisplayName), OEILocalization.RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					// If this raises PreferencesChanged again, the nested call sees null as both
					// the wanted and the active provider and returns at once.
					cPreferences.Provider = null;
				}
			}
		}

		#region Events

		/// <summary>
		/// Each bool hook returns the provider's answer as it is, so a false from the provider
		/// reaches the caller unchanged.
		/// </summary>
		public bool BindModule() { return m_cActiveProvider == null || m_cActiveProvider.BindModule(); }

		public bool BindCampaign() { return m_cActiveProvider == null || m_cActiveProvider.BindCampaign(); }

		public bool UnbindModule() { return m_cActiveProvider == null || m_cActiveProvider.UnbindModule(); }

		public bool UnbindCampaign() { return m_cActiveProvider == null || m_cActiveProvider.UnbindCampaign(); }

		public bool OnModuleLoading() { return m_cActiveProvider == null || m_cActiveProvider.OnModuleLoading(); }

		public void OnModuleLoaded() { if (m_cActiveProvider != null) m_cActiveProvider.OnModuleLoaded(); }

		public bool OnModuleSaving() { return m_cActiveProvider == null || m_cActiveProvider.OnModuleSaving(); }

		public void OnModuleSaved() { if (m_cActiveProvider != null) m_cActiveProvider.OnModuleSaved(); }

		public bool OnModuleClosing() { return m_cActiveProvider == null || m_cActiveProvider.OnModuleClosing(); }

		public void OnModuleClosed() { if (m_cActiveProvider != null) m_cActiveProvider.OnModuleClosed(); }

		public void OnModuleStartLocationChanged() { if (m_cActiveProvider != null) m_cActiveProvider.OnModuleStartLocationChanged(); }

		public bool OnCampaignLoading() { return m_cActiveProvider == null || m_cActiveProvider.OnCampaignLoading(); }

		public void OnCampaignLoaded() { if (m_cActiveProvider != null) m_cActiveProvider.OnCampaignLoaded(); }

		public bool OnCampaignSaving() { return m_cActiveProvider == null || m_cActiveProvider.OnCampaignSaving(); }

		public void OnCampaignSaved() { if (m_cActiveProvider != null) m_cActiveProvider.OnCampaignSaved(); }

		public bool OnCampaignClosing() { return m_cActiveProvider == null || m_cActiveProvider.OnCampaignClosing(); }

		public void OnCampaignClosed() { if (m_cActiveProvider != null) m_cActiveProvider.OnCampaignClosed(); }

		public bool OnResourceLoading(object oResource) { return m_cActiveProvider == null || m_cActiveProvider.OnResourceLoading(oResource); }

		public void OnResourceLoaded(object oResource) { if (m_cActiveProvider != null) m_cActiveProvider.OnResourceLoaded(oResource); }

		public bool OnResourceSaving(object oResource) { return m_cActiveProvider == null || m_cActiveProvider.OnResourceSaving(oResource); }

		/// <summary>
		/// With no provider the answer passed in is handed back unchanged.
		/// </summary>
		public OEIMessageBoxResult OnResourceSaved(object oResource, OEIMessageBoxResult globalResult)
		{
			// With a provider, the value it returns replaces globalResult entirely.
			return (m_cActiveProvider == null) ? globalResult : m_cActiveProvider.OnResourceSaved(oResource, globalResult);
		}

		public bool OnResourceClosing(object oResource) { return m_cActiveProvider == null || m_cActiveProvider.OnResourceClosing(oResource); }

		public void OnResourceClosed(object oResource) { if (m_cActiveProvider != null) m_cActiveProvider.OnResourceClosed(oResource); }

		public void OnResourceRemoved(object oResource) { if (m_cActiveProvider != null) m_cActiveProvider.OnResourceRemoved(oResource); }

		public void OnResourceRenamed(IResourceEntry cEntry, string sOldName) { if (m_cActiveProvider != null) m_cActiveProvider.OnResourceRenamed(cEntry, sOldName); }

		public void OnResourcePropertiesOpened(object oResource) { if (m_cActiveProvider != null) m_cActiveProvider.OnResourcePropertiesOpened(oResource); }

		#endregion
	}
}
