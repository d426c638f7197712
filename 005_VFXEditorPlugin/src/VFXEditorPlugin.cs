/*
 * Adds a visual effects editor to a host implementing INWN2PluginHost. Startup takes the host's
 * menu item for this plugin and hooks its Activate event to open the editor, while the other
 * lifecycle calls do nothing. Display and menu names come from a localized resource lookup keyed
 * on this type.
 */
using System;
using IxvaBex.Plugins;
using OEILocalization;
using TD.SandBar;

namespace VFXEditorPlugin
{
    public class VFXEditorPlugin : INWN2Plugin
    {
        /// <summary>
        /// Stays null until Startup runs, so PluginMenuItem returns null before then.
        /// </summary>
        private MenuButtonItem m_cMenu;
        #region INWN2Plugin Members

        public object Preferences
        {
            // No preferences are kept, and the setter discards whatever it is given.
            get { return null; }
            set { }
        }

        public MenuButtonItem PluginMenuItem
        {
            get { return m_cMenu; }
        }

        public string DisplayName
        {
            get { return RMManager.Instance[this.GetType()].GetString("PluginName"); }
        }

        public string Name
        {
            get { return "NWN2 Visual Effects Editor Plugin"; }
        }

        public string MenuName
        {
            get { return RMManager.Instance[this.GetType()].GetString("MenuName"); }
        }

        public void Unload(INWN2PluginHost cHost)
        {
            // no action
        }

        public void Shutdown(INWN2PluginHost cHost)
        {
            // no action
        }

        public void Startup(INWN2PluginHost cHost)
        {
            m_cMenu = cHost.GetMenuForPlugin(this);
            m_cMenu.Activate += this.HandleOpenVFXEditor;
        }

        public void Load(INWN2PluginHost cHost)
        {
            // no action
        }

        #endregion

        /// <summary>
        /// Every activation creates and shows a separate, non-modal editor window.
        /// </summary>
        private void HandleOpenVFXEditor(object sender, EventArgs e)
        {
            new VFXEditorForm().Show();
        }
    }
}
