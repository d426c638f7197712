/*
 * Where a door's transition leads: nowhere, to another door or to a waypoint, numbered 0 to 2 in
 * that order.
 */
using System.ComponentModel;

namespace IxvaBex.NWN2.Data.Templates
{
    [TypeConverter(typeof(OEILocalization.LocalizedEnumTypeConverter))]
    [System.ComponentModel.Editor(typeof(OEILocalization.LocalizedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public enum DoorTransitionType
    {
        NoLink,
        LinkToDoor,
        LinkToWaypoint,
    }
}
