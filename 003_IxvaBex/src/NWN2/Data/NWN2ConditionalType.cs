/*
 * How conditions are joined, Or = 0 and And = 1, shown through the localized enum editor.
 */
using System.ComponentModel;

namespace IxvaBex.NWN2.Data
{
    [TypeConverter(typeof(OEILocalization.LocalizedEnumTypeConverter))]
    [System.ComponentModel.Editor(typeof(OEILocalization.LocalizedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public enum NWN2ConditionalType
    {
        Or,
        And,
    }
}
