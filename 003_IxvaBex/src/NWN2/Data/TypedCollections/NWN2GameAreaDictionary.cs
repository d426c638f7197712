
/*
 * Maps game areas by name in an event-raising dictionary. Add, Contains and Remove(area) use the
 * area's Name as an exact key, while the string indexer and Remove(string) scan every key with a
 * case-insensitive compare, so they find an area whose stored name differs only in case.
 */
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.TypedCollections
{
	public class NWN2GameAreaDictionary : OEIDictionaryWithEvents
    {
        #region Properties
        public NWN2GameArea this[string sName] 
        { 
            get 
            {
                foreach (string sKey in this.Keys)
                {
                    if (string.Compare(sKey, sName, true) == 0)
                        return (this.Dictionary[sKey] as NWN2GameArea);
                }

                return null;
            } 
        }
        #endregion //Properties

        #region Methods
		public NWN2GameArea Add(NWN2GameArea cArea)
		{
			this.Dictionary.Add(cArea.Name, cArea);
			return cArea;
		}

		public NWN2GameArea Remove(NWN2GameArea cArea)
        {	// remove
            if (this.Dictionary.Contains(cArea.Name))
                this.Dictionary.Remove(cArea.Name);
            return cArea;
        }
	    
		public NWN2GameArea Remove(string sName)
        {	// remove
            foreach (string sKey in this.Keys)
            {
                if (string.Compare(sKey, sName, true) == 0)
                {
                    NWN2GameArea cArea = (this.Dictionary[sKey] as NWN2GameArea);
                    // Returning right after this removal keeps the foreach from advancing over a
                    // key set that has just changed.
                    this.Dictionary.Remove(sKey);
                    return cArea;
                }
            }
            return null;
        }

		public bool Contains(NWN2GameArea cArea)
        {	// contains?
            return this.Dictionary.Contains(cArea.Name);
        }
        #endregion //Methods
	}
}
