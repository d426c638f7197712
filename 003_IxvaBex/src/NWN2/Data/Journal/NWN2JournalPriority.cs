/*
 * Journal priority levels declared from Highest to Lowest, so the implicit values run 0 to 4 and a
 * smaller value means a higher priority.
 */
using System;
using System.ComponentModel;

namespace IxvaBex.NWN2.Data.Journal
{
    [Serializable]
    [TypeConverter( typeof( OEILocalization.LocalizedEnumTypeConverter ) )]
    [System.ComponentModel.Editor( typeof( OEILocalization.LocalizedEnumUITypeEditor ), typeof( System.Drawing.Design.UITypeEditor ) )]
    public enum NWN2JournalPriority
    {
        Highest,
        High,
        Medium,
        Low,
        Lowest
    }
}
