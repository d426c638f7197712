/*
 * The host side of plugins: its plugin collection and a lookup that returns the menu for a given
 * plugin.
 */
#region Using Directives


using TD.SandBar;

#endregion //Using Directives

namespace IxvaBex.Plugins
{
	public interface INWN2PluginHost
	{
		#region Properties

		NWN2PluginCollection Plugins
		{
			get;
		}

		#endregion //Properties

		#region Functions

		MenuButtonItem GetMenuForPlugin(INWN2Plugin cPlugin);

		#endregion //Functions
	}
}
