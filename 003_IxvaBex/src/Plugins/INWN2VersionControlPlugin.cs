/*
 * A version control provider plugin: activation and deactivation, plus the same bind, load, save,
 * close and resource hooks as INWN2VersionControlManager, member for member.
 */
using System;

using DaltaVex.IO;
using DaltaVex.UI;


namespace IxvaBex.Plugins
{
	/// <summary>
	/// Also inherits the names, menu item, preferences and lifecycle calls of INWN2Plugin.
	/// </summary>
	public interface INWN2VersionControlPlugin : INWN2Plugin
	{
		bool ActivateProvider();

		bool DeactivateProvider();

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

		bool OnResourceLoading(Object oResource);

		void OnResourceLoaded(Object oResource);

		bool OnResourceSaving(Object oResource);

		OEIMessageBoxResult OnResourceSaved(Object oResource, OEIMessageBoxResult globalResult);

		bool OnResourceClosing(Object oResource);

		void OnResourceClosed(Object oResource);

		void OnResourceRemoved(Object oResource);

		void OnResourceRenamed(IResourceEntry cEntry, string sOldName);

		void OnResourcePropertiesOpened(Object oResource);

		#endregion
	}
}
