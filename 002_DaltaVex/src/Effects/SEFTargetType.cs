/*
 * Lists two target choices, source and target, and attaches a localized type converter and UI
 * editor for design-time display.
 */
using OEILocalization;
using System.ComponentModel;
using System.Drawing.Design;

namespace DaltaVex.Effects
{
    [TypeConverter(typeof(LocalizedEnumTypeConverter))]
    [Editor(typeof(LocalizedEnumUITypeEditor), typeof(UITypeEditor))]
    public enum SEFTargetType
    {
        STT_SOURCE,
        STT_TARGET
    }
}
