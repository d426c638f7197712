/*
 * Typed list of 2DA columns, read by position or by title.
 */
using DaltaVex.Utils;

namespace DaltaVex.IO.TwoDA
{
    public class TwoDAColumnCollection : OEICollectionWithEvents
    {
        public TwoDAColumn this[int iIndex]
        {
            get
            {
                return List[iIndex] as TwoDAColumn;
            }
        }

        public TwoDAColumn this[string sName]
        {
            get
            {
                foreach (TwoDAColumn cColumn in List)
                {
                    // Title lookup is a case-insensitive linear scan that returns the first match,
                    // or null when no column has that title, so a repeated title hides the later
                    // columns.
                    if (string.Compare(cColumn.Title, sName, /*bIgnoreCase*/ true) == 0)
                    {
                        return cColumn;
                    }
                }
                return null;
            }
        }

        public int Add(TwoDAColumn cColumn)
        {
            return List.Add(cColumn);
        }

        public TwoDAColumn Remove(TwoDAColumn cColumn)
        {
            // Removing a column that is not present does nothing, and the argument is returned
            // either way.
            if (List.Contains(cColumn))
            {
                List.Remove(cColumn);
            }
            return cColumn;
        }

        public TwoDAColumn Remove(int iIndex)
        {
            // The column is read before removal so the removed column can be returned.
            TwoDAColumn cRet = this[iIndex];
            List.RemoveAt(iIndex);
            return cRet;
        }

        public bool Contains(TwoDAColumn cColumn)
        {
            return List.Contains(cColumn);
        }
        public TwoDAColumnCollection() : base()
        {
        }
    }
}
