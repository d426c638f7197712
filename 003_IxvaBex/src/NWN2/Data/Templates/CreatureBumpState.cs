/*
 * Bump setting for a creature, where Default is the first value, 0, ahead of the explicit Bumpable
 * and Unbumpable choices.
 */
using System.ComponentModel;

namespace IxvaBex.NWN2.Data.Templates
{
    [TypeConverter( typeof(OEILocalization.LocalizedEnumTypeConverter) )]
    [System.ComponentModel.Editor( typeof( OEILocalization.LocalizedEnumUITypeEditor ), typeof( System.Drawing.Design.UITypeEditor ) )]
    public enum CreatureBumpState
    {
        Default,
        Bumpable,
        Unbumpable,
    }
}
