#region Using Directives

using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using TD.SandBar;

#endregion //Using Directives

namespace IxvaBex.Plugins
{
	/// <summary>
	/// Finds the plugin dlls in the Plugins folder beside the toolset, creates every INWN2Plugin
	/// they export and takes them through Startup, Load, Unload and Shutdown. Each plugin gets one
	/// menu item under the root menu.
	/// </summary>
	public class NWN2PluginHost : INWN2PluginHost
	{
		private NWN2PluginCollection m_cPlugins = new NWN2PluginCollection();
		private MenuBarItem m_cRootMenu;

		public NWN2PluginCollection Plugins
		{
			get { return m_cPlugins; }
		}

		/// <summary>
		/// The menu that plugin items are added to. Set it before StartupPlugins.
		/// </summary>
		public MenuBarItem RootMenu
		{
			get { return m_cRootMenu; }
			set { m_cRootMenu = value; }
		}

		/// <summary>
		/// The folder the plugin dlls are read from: the Plugins folder (as IxvaBexPreferences names
		/// it) beside the toolset dll.
		/// </summary>
		public static string PluginsFolder
		{
			get { return Path.Combine(LambSettings.LambFolder, Path.GetFileName(IxvaBexPreferences.PluginsFolder)); }
		}

		/// <summary>
		/// A new item titled with the plugin's MenuName, under the root menu. The first plugin item
		/// starts a group of its own.
		/// </summary>
		public MenuButtonItem GetMenuForPlugin(INWN2Plugin cPlugin)
		{
			MenuButtonItem cItem = new MenuButtonItem();
			cItem.Text = cPlugin.MenuName;
			cItem.Tag = cPlugin;
			if (m_cRootMenu != null)
			{
				cItem.BeginGroup = !HasPluginItem();
				m_cRootMenu.Items.Add(cItem);
			}
			return cItem;
		}

		/// <summary>
		/// Creates every plugin in the Plugins folder that the security preference allows and calls
		/// its Startup. A dll that fails to load, or a plugin that fails to start, is reported and
		/// skipped.
		/// </summary>
		public void StartupPlugins()
		{
			PluginSecurityPreference eSecurity = IxvaBexPreferences.Instance.General.AllowPlugins;
			if (eSecurity == PluginSecurityPreference.None || !Directory.Exists(PluginsFolder))
			{
				return;
			}

			string[] aFiles = Directory.GetFiles(PluginsFolder, "*.dll");
			Array.Sort(aFiles, StringComparer.OrdinalIgnoreCase);
			foreach (string sFile in aFiles)
			{
				try
				{
					Assembly cAssembly = Assembly.LoadFrom(sFile);
					// The libraries plugins bring along (they share the folder) don't reference the
					// toolset and hold no plugin: they are passed over without a word.
					if (!ReferencesToolset(cAssembly))
					{
						continue;
					}
					if (!IsAllowed(cAssembly, eSecurity))
					{
						MessageBox.Show(String.Format(OEILocalization.RMManager.GetString(GetType(), "ES_NWN2PluginHost_StartupPlugins_MessageBox2"), Path.GetFileName(sFile)), OEILocalization.RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
						continue;
					}

					foreach (Type tType in cAssembly.GetExportedTypes())
					{
						if (!tType.IsClass || tType.IsAbstract || !typeof(INWN2Plugin).IsAssignableFrom(tType) || tType.GetConstructor(Type.EmptyTypes) == null)
						{
							continue;
						}

						INWN2Plugin cPlugin = (INWN2Plugin)Activator.CreateInstance(tType);
						cPlugin.Startup(this);
						m_cPlugins.Add(cPlugin);
					}
				}
				catch (Exception e)
				{
					MessageBox.Show(String.Format(OEILocalization.RMManager.GetString(GetType(), "ES_NWN2PluginHost_StartupPlugins_MessageBox"), Path.GetFileName(sFile)) + Environment.NewLine + e.ToString(), OEILocalization.RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		public void LoadPlugins()
		{
			foreach (INWN2Plugin cPlugin in m_cPlugins)
			{
				cPlugin.Load(this);
			}
		}

		public void UnloadPlugins()
		{
			foreach (INWN2Plugin cPlugin in m_cPlugins)
			{
				cPlugin.Unload(this);
			}
		}

		/// <summary>
		/// Calls Shutdown on every plugin, takes their menu items away and forgets them.
		/// </summary>
		public void ShutdownPlugins()
		{
			foreach (INWN2Plugin cPlugin in m_cPlugins)
			{
				cPlugin.Shutdown(this);
				if (m_cRootMenu != null && cPlugin.PluginMenuItem != null)
				{
					m_cRootMenu.Items.Remove(cPlugin.PluginMenuItem);
				}
			}
			m_cPlugins.Clear();
		}

		private static bool ReferencesToolset(Assembly cAssembly)
		{
			string sToolset = typeof(INWN2Plugin).Assembly.GetName().Name;
			foreach (AssemblyName cName in cAssembly.GetReferencedAssemblies())
			{
				if (string.Equals(cName.Name, sToolset, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}

		private bool HasPluginItem()
		{
			foreach (ToolbarItemBase cItem in m_cRootMenu.Items)
			{
				if (cItem.Tag is INWN2Plugin)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// All lets any plugin in; the maker's setting lets in only assemblies signed with the same
		/// key as the toolset, so an unsigned toolset lets none in.
		/// </summary>
		private static bool IsAllowed(Assembly cAssembly, PluginSecurityPreference eSecurity)
		{
			if (eSecurity == PluginSecurityPreference.All)
			{
				return true;
			}

			byte[] aOwnKey = typeof(NWN2PluginHost).Assembly.GetName().GetPublicKeyToken();
			byte[] aKey = cAssembly.GetName().GetPublicKeyToken();
			if (aOwnKey == null || aOwnKey.Length == 0 || aKey == null || aKey.Length != aOwnKey.Length)
			{
				return false;
			}
			for (int i = 0; i < aKey.Length; i++)
			{
				if (aKey[i] != aOwnKey[i])
				{
					return false;
				}
			}
			return true;
		}
	}
}
