/*
 * Stores journal entries in the base collection's List and gives that list NWN2JournalEntry-typed
 * add, insert, remove and lookup methods, plus a clipboard format named after the class's full
 * type name.
 */
using System;
using System.Windows.Forms;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.Journal
{
[Serializable]
public class NWN2JournalEntryCollection : OEICollectionWithEvents
{
    public NWN2JournalEntry this[int iIndex]
    {
        get
        {
            // The as cast yields null for any stored item that is not a journal entry.
            return this.List[iIndex] as NWN2JournalEntry;
        }
    }

    public static DataFormats.Format ClipboardFormat
    {
        get
        {
            return DataFormats.GetFormat(typeof(NWN2JournalEntryCollection).FullName);
        }
    }

    public int Add(NWN2JournalEntry cEntry)
    {
        return this.List.Add(cEntry);
    }

    public void Insert(int iIndex, NWN2JournalEntry cEntry)
    {
        this.List.Insert(iIndex, cEntry);
    }

    public NWN2JournalEntry Remove(NWN2JournalEntry cEntry)
    {
        // Removing an absent entry does nothing. The argument is returned either way, so the
        // result does not show whether anything was removed.
        if (this.List.Contains(cEntry))
        {
            this.List.Remove(cEntry);
        }

        return cEntry;
    }

    public NWN2JournalEntry Remove(int iIndex)
    {
        // The entry is read before RemoveAt so the removed entry can be returned.
        NWN2JournalEntry cEntry = this[iIndex];
        
        this.List.RemoveAt(iIndex);

        return cEntry;
    }

    public bool Contains(NWN2JournalEntry cEntry)
    {
        return this.List.Contains(cEntry);
    }
}

}
