/*
 * Flags describing an area's setting; as a [Flags] enum the values combine bitwise, so Underground
 * | Natural is 6 and None is 0.
 */
using System;

namespace IxvaBex.NWN2.Data
{
    [Flags]
    [System.ComponentModel.Editor(typeof(OEILocalization.LocalizedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [System.ComponentModel.TypeConverter(typeof(OEILocalization.LocalizedEnumTypeConverter))]
    public enum AreaTerrainTypes
    {
        None = 0,
        Interior = 1,
        Underground = 2,
        Natural = 4,
    }
}
