/*
 * Gender choices for a creature, numbered implicitly from Male = 0 to None = 4 and edited through
 * the localized enum editor.
 */
using System.ComponentModel;

namespace IxvaBex.NWN2.Data.Templates
{
    [TypeConverter(typeof(OEILocalization.LocalizedEnumTypeConverter))]
    [System.ComponentModel.Editor(typeof(OEILocalization.LocalizedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public enum CreatureGender
    {
        Male,
        Female,
        Both,
        Other,
        None,
    }
}
