/*
 * Shadow casting and receiving options; each value is a single bit except the NONE and ANY
 * entries.
 */
using System.ComponentModel;

namespace IxvaBex.NWN2.Data
{
    [TypeConverter(typeof(OEILocalization.LocalizedEnumTypeConverter))]
    [System.ComponentModel.Editor(typeof(OEILocalization.LocalizedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public enum NWN2_SHADOW_CAST : int
    {
        CAST_NONE = 0x00,
        CAST_ALL = 0x01,
        CAST_DIR = 0x02,
        CAST_POINT = 0x04,
        CAST_DIRECTIONAL_ON_SELF = 0x08,
        /// <summary>
        /// 0x0E is CAST_DIR | CAST_POINT | CAST_DIRECTIONAL_ON_SELF (2 + 4 + 8) and leaves out
        /// CAST_ALL.
        /// </summary>
        CAST_ANY = 0x0E
    }

    [TypeConverter(typeof(OEILocalization.LocalizedEnumTypeConverter))]
    [System.ComponentModel.Editor(typeof(OEILocalization.LocalizedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public enum NWN2_SHADOW_RECEIVE : int
    {
        RECEIVE_NONE = 0,
        RECEIVE_ALL = 0x01,
        RECEIVE_DIR = 0x02,
        RECEIVE_POINT = 0x04,
        /// <summary>
        /// 0x06 combines RECEIVE_DIR and RECEIVE_POINT (2 + 4).
        /// </summary>
        RECEIVE_ANY = 0x06
    }
}
