using OEILocalization;
using System.ComponentModel;
using System.Drawing.Design;

namespace DaltaVex.NetDisplay
{
    /// <summary>
    /// This gives the current stage of the day/night cycle that a DayNightStage structure represents
    /// </summary>
    [TypeConverter(typeof(LocalizedEnumTypeConverter))]
    [Editor(typeof(LocalizedEnumUITypeEditor), typeof(UITypeEditor))]
    public enum DayNightStageType
    {
        /// <summary>
        /// Implicit values run 0 to 7 in this order, so inserting a member renumbers every later
        /// one.
        /// </summary>
        Sunrise,
        Daytime,
        Sunset,
        Moonrise,
        Nighttime,
        Moonset,
        Transition,
        Default
    }
}
