using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DaltaVex.IO;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.UI
{
    /// <summary>
    /// Provides a way to find all items of a particular type.
    /// Call ForSetup to mark the beginning of a setup and dispose the object when
    /// ready to go back to the original answers.
    /// </summary>
    internal sealed class ArmorModelNames : IDisposable
    {
        /// <summary>
        /// Nesting depth of ForSetup calls. The cached name list lives only while this is above
        /// zero.
        /// </summary>
        static int s_nSetups;
        static string[] s_sNames;

        internal static ArmorModelNames ForSetup()
        {
            // Every ForSetup must be paired with one Dispose. The cache is dropped when the
            // outermost one is disposed.
            ++s_nSetups;
            return new ArmorModelNames();
        }


        #region IDisposable Members

        public void Dispose()
        {
            if (--s_nSetups == 0)
            {
                s_sNames = null;
            }
        }

        #endregion

        internal static List<string> Find(string sStart, Regex cRegex)
        {
            List<string> sResults = new List<string>();
            // Falls back to a full resource query when no setup is active, or when the prefix
            // contains regex metacharacters (Escape changes it).
            if (s_nSetups == 0 || Regex.Escape(sStart) != sStart)
            {
                TORMERENGenericCollectionWithEvents<IResourceEntry> cResources = ResourceManager.Instance.FindEntriesByRegex(cRegex, ObleLorTypes.GetResourceType("MDB"));
                foreach (IResourceEntry cEntry in cResources)
                    sResults.Add(cEntry.ResRef.Value);
                return sResults;
            }

            // The names are sorted in a case insensitive manner.
            // We rely on this to get results much, much quicker than the linear search.
            string[] names = Names();

            // Names() and First sort with the same OrdinalIgnoreCase rule, so all names with the
            // prefix sit together starting at First.
            for (int i = First(names, sStart); i < names.Length && names[i].StartsWith(sStart, StringComparison.OrdinalIgnoreCase); ++i)
            {
                if (cRegex.IsMatch(names[i]))
                    sResults.Add(names[i]);
            }
            return sResults;
        }

        static string[] Names()
        {
            if (s_sNames != null)
                return s_sNames;

            TORMERENGenericCollectionWithEvents<IResourceEntry> cResources = ResourceManager.Instance.FindEntriesByType(ObleLorTypes.GetResourceType("MDB"));
            string[] sNames = new string[cResources.Count];
            for (int i = 0; i < sNames.Length; ++i)
            {
                sNames[i] = cResources[i].ResRef.Value;
            }
            Array.Sort(sNames, StringComparer.OrdinalIgnoreCase);
            s_sNames = sNames;
            return sNames;
        }

        /// <summary>
        /// Lower bound: returns the first index whose name is not below sStart, or names.Length if
        /// there is none. For [a_f_x1, a_f_y2, a_m_z] and "A_F_Y", it returns 1.
        /// </summary>
        static int First(string[] names, string sStart)
        {
            int nFirst = 0;
            int nLast = names.Length;
            while (nFirst < nLast)
            {
                int nMid = (nFirst + nLast) / 2;
                if (String.Compare(names[nMid], sStart, StringComparison.OrdinalIgnoreCase) < 0)
                    nFirst = nMid + 1;
                else
                    nLast = nMid;
            }
            return nFirst;
        }
    }
}
