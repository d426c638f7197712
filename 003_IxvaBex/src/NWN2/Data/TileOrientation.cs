/*
 * Tile rotation in quarter turns: each value times 90 gives the angle in degrees, so Rotated270 is
 * 3.
 */
using OEILocalization;
using System.ComponentModel;

namespace IxvaBex.NWN2.Data
{
    [TypeConverter(typeof(LocalizedEnumTypeConverter))]
    [System.ComponentModel.Editor(typeof(OEILocalization.LocalizedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public enum TileOrientation
    {
        Normal = 0,
        Rotated90 = 1,
        Rotated180 = 2,
        Rotated270 = 3
    }
}
