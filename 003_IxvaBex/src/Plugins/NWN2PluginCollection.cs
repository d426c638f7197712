#region Using Directives

using System.Collections.ObjectModel;

#endregion //Using Directives

namespace IxvaBex.Plugins
{
	/// <summary>
	/// The plugins the host has loaded, in load order. Indexing and foreach give INWN2Plugin.
	/// </summary>
	public class NWN2PluginCollection : Collection<INWN2Plugin>
	{
		/// <summary>
		/// The plugin whose Name matches, or null.
		/// </summary>
		public INWN2Plugin Find(string sName)
		{
			foreach (INWN2Plugin cPlugin in this)
			{
				if (cPlugin.Name == sName)
				{
					return cPlugin;
				}
			}
			return null;
		}
	}
}
