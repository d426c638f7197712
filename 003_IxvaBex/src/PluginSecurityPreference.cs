/*
 * Plugin security setting with three choices numbered 0 to 2, edited through the localized enum
 * editor.
 */
using System.ComponentModel;

namespace IxvaBex
{
    [TypeConverter( typeof( OEILocalization.LocalizedEnumTypeConverter ) )]
    [System.ComponentModel.Editor( typeof( OEILocalization.LocalizedEnumUITypeEditor ), typeof( System.Drawing.Design.UITypeEditor ) )]
    public enum PluginSecurityPreference
    {
        None,
        Obsidian,
        All
    }
}
