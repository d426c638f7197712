/*
 * Enumerations for area weather settings, each with the localized converter and editor so property
 * views show translated names.
 */
using OEILocalization;
using System.ComponentModel;

namespace IxvaBex.NWN2.Data
{
    [TypeConverter(typeof(LocalizedEnumTypeConverter))]
    [System.ComponentModel.Editor(typeof(OEILocalization.LocalizedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public enum WeatherChance
    {
        /// <summary>
        /// Values climb from 0 for Never to 100 for Always, so they order and compare as numbers;
        /// Periodically sits at 50.
        /// </summary>
        Never = 0,
        Rarely = 10,
        Sometimes = 25,
        Periodically = 50,
        Frequently = 75,
        Always = 100
    }

    /// <summary>
    /// Browsable(false) keeps this type out of property browsing even though it carries the same
    /// localized editor.
    /// </summary>
    [Browsable(false)]
    [TypeConverter(typeof(LocalizedEnumTypeConverter))]
    [System.ComponentModel.Editor(typeof(OEILocalization.LocalizedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public enum WindType
    {
        None = 0,
        Weak = 1,
        Strong = 2
    }

    [TypeConverter(typeof(LocalizedEnumTypeConverter))]
    [System.ComponentModel.Editor(typeof(OEILocalization.LocalizedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public enum WeatherVariation
    {
        None = 0,
        Small = 1,
        Medium = 2,
        Large = 3
    }

    [TypeConverter(typeof(LocalizedEnumTypeConverter))]
    [System.ComponentModel.Editor(typeof(OEILocalization.LocalizedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public enum WeatherPower
    {
        /// <summary>
        /// Off is 0 and each step up adds one, ending at Stormy = 5.
        /// </summary>
        Off = 0,
        Weak = 1,
        Light = 2,
        Medium = 3,
        Heavy = 4,
        Stormy = 5
    }
}
