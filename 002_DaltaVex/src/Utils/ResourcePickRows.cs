using System;
using System.Collections.Generic;

namespace DaltaVex.Utils
{
    // a group a pick-list name falls into, for choosing where its heading sits
    public sealed class ResourcePickGroup
    {
        public readonly int Order;
        public readonly string Label;
        public readonly bool Fallback;

        public ResourcePickGroup(int iOrder, string sLabel, bool bFallback)
        {
            Order = iOrder;
            Label = sLabel;
            Fallback = bFallback;
        }
    }

    // one pick-list row, already laid out: a heading, or the name at Entry
    public sealed class ResourcePickRow
    {
        public readonly bool Heading;
        public readonly string Text;
        public readonly int Entry;

        public ResourcePickRow(bool bHeading, string sText, int iEntry)
        {
            Heading = bHeading;
            Text = sText;
            Entry = iEntry;
        }
    }

    // Lays a pick dialog's names out in groups:
    //   - names under the same label form one group
    //   - a name from a fallback group is left out whenever a group that is
    //     not a fallback holds the same name
    //   - groups sort by their order, then by their label
    //   - within a group, each name shows once, sorted alphabetically
    public static class ResourcePickRows
    {
        private sealed class Bucket
        {
            internal ResourcePickGroup Group;
            internal readonly List<KeyValuePair<string, int>> Entries = new List<KeyValuePair<string, int>>();
            internal readonly HashSet<string> Names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// cNames and cGroups are parallel lists of the same length. Each row's Entry indexes into
        /// both, and headings use -1.
        /// </summary>
        public static List<ResourcePickRow> Build(IList<string> cNames, IList<ResourcePickGroup> cGroups, string sFilter)
        {
            // a fallback name that some other group reuses is covered by it
            HashSet<string> cReplaced = NamesOutsideFallbacks(cNames, cGroups);

            // Labels are keyed without case. The first group seen for a label supplies the Order
            // that places its heading.
            Dictionary<string, Bucket> cBuckets = new Dictionary<string, Bucket>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < cNames.Count; i++)
            {
                if (Shown(cNames[i], cGroups[i], sFilter, cReplaced))
                    Keep(cBuckets, cGroups[i], cNames[i], i);
            }

            return Rows(cBuckets.Values);
        }

        // every name whose group isn't a fallback, compared without case
        private static HashSet<string> NamesOutsideFallbacks(IList<string> cNames, IList<ResourcePickGroup> cGroups)
        {
            HashSet<string> cResult = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < cNames.Count; i++)
            {
                if (!cGroups[i].Fallback)
                    cResult.Add(cNames[i]);
            }
            return cResult;
        }

        private static bool Shown(string sName, ResourcePickGroup cGroup, string sFilter, HashSet<string> cReplaced)
        {
            if (!string.IsNullOrEmpty(sFilter) && sName.IndexOf(sFilter, StringComparison.OrdinalIgnoreCase) < 0)
                return false;
            // Example: "door" in a fallback group is hidden when "Door" is in a group that is not
            // a fallback.
            return !cGroup.Fallback || !cReplaced.Contains(sName);
        }

        private static void Keep(Dictionary<string, Bucket> cBuckets, ResourcePickGroup cGroup, string sName, int iEntry)
        {
            Bucket cBucket;
            if (!cBuckets.TryGetValue(cGroup.Label, out cBucket))
            {
                cBucket = new Bucket();
                cBucket.Group = cGroup;
                cBuckets[cGroup.Label] = cBucket;
            }

            // Of names repeated within one group, ignoring case, only the first index is kept.
            if (cBucket.Names.Add(sName))
                cBucket.Entries.Add(new KeyValuePair<string, int>(sName, iEntry));
        }

        private static List<ResourcePickRow> Rows(IEnumerable<Bucket> cBuckets)
        {
            List<Bucket> cSorted = new List<Bucket>(cBuckets);
            cSorted.Sort((cA, cB) =>
            {
                if (cA.Group.Order == cB.Group.Order)
                    return string.Compare(cA.Group.Label, cB.Group.Label, StringComparison.OrdinalIgnoreCase);
                return cA.Group.Order.CompareTo(cB.Group.Order);
            });

            List<ResourcePickRow> cResult = new List<ResourcePickRow>();
            foreach (Bucket cBucket in cSorted)
            {
                cBucket.Entries.Sort((cA, cB) => string.Compare(cA.Key, cB.Key, StringComparison.OrdinalIgnoreCase));
                // A bucket exists only once a name was kept in it, so no heading is ever emitted
                // without rows under it.
                cResult.Add(new ResourcePickRow(true, cBucket.Group.Label, -1));
                foreach (KeyValuePair<string, int> cRow in cBucket.Entries)
                    cResult.Add(new ResourcePickRow(false, cRow.Key, cRow.Value));
            }
            return cResult;
        }
    }
}
