/*
 * Types a script variable can hold, with fixed numbers from None = 0 to Location = 5.
 */
using System.ComponentModel;

namespace IxvaBex.NWN2.Data
{
    [TypeConverter(typeof(OEILocalization.LocalizedEnumTypeConverter))]
    [System.ComponentModel.Editor(typeof(OEILocalization.LocalizedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public enum NWN2ScriptVariableType
    {
        None = 0,
        Int = 1,
        Float = 2,
        String = 3,
        Unsigned = 4,
        Location = 5,
    }
}
