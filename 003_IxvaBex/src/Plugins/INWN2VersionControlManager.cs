/*
 * Central version control hooks for modules, campaigns and single resources: bind and unbind
 * calls, then paired notifications in which the -ing form returns bool and the -ed form returns
 * nothing. It also exposes the provider plugins and its own preferences.
 */
using DaltaVex.IO;
using DaltaVex.UI;


namespace IxvaBex.Plugins
{
	public interface INWN2VersionControlManager
	{
		#region Properties

		NWN2PluginCollection Providers { get; }
		NWN2VersionControlManagerPreferences Preferences { get; }

		#endregion

		#region Events

		bool BindModule();

		bool BindCampaign();

		bool UnbindModule();

		bool UnbindCampaign();
	
		bool OnModuleLoading();

		void OnModuleLoaded();

		bool OnModuleSaving();

		void OnModuleSaved();

		bool OnModuleClosing();

		void OnModuleClosed();

		void OnModuleStartLocationChanged();

		bool OnCampaignLoading();

		void OnCampaignLoaded();

		bool OnCampaignSaving();

		void OnCampaignSaved();

		bool OnCampaignClosing();

		void OnCampaignClosed();

		bool OnResourceLoading(object oResource);

		void OnResourceLoaded(object oResource);

		bool OnResourceSaving(object oResource);

		/// <summary>
		/// Takes and returns an OEIMessageBoxResult, the same shape as INWN2Viewer.SaveContents, so
		/// the result can be threaded through a run of saves.
		/// </summary>
		OEIMessageBoxResult OnResourceSaved(object oResource, OEIMessageBoxResult globalResult);

		bool OnResourceClosing(object oResource);

		void OnResourceClosed(object oResource);

		void OnResourceRemoved(object oResource);

		/// <summary>
		/// A rename passes the resource entry and its old name rather than the resource object.
		/// </summary>
		void OnResourceRenamed(IResourceEntry cEntry, string sOldName);

		void OnResourcePropertiesOpened(object oResource);

		#endregion
	}
}
