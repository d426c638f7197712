/*
 * A plugin's contract: its names, its menu item, a preferences object, and four lifecycle calls
 * (Startup, Load, Unload and Shutdown), each handed the plugin host.
 */
#region Using Directives


using TD.SandBar;

#endregion //Using Directives

namespace IxvaBex.Plugins
{
	public interface INWN2Plugin
	{
		MenuButtonItem PluginMenuItem
		{
			get;
		}

		object Preferences
		{
			get;
			set;
		}

		string Name
		{
			get;
		}

		string DisplayName
		{
			get;
		}

		string MenuName
		{
			get;
		}

		#region Public Methods/Functions

		void Startup(INWN2PluginHost cHost);
		void Load(INWN2PluginHost cHost);
		void Unload(INWN2PluginHost cHost);
		void Shutdown(INWN2PluginHost cHost);

		#endregion //Public Methods/Functions
	}
}
