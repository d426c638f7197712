
/*
 * Maps scripts by name in an event-raising dictionary, using the script's Name as the key for Add,
 * Contains and Remove(script). The string indexer and Remove(string) compare keys without regard
 * to case and return null when no key matches, so "MyScript" and "myscript" reach the same entry
 * there but not through Contains.
 */
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.TypedCollections
{
	public class NWN2GameScriptDictionary : OEIDictionaryWithEvents
    {
        #region Properties
        public NWN2GameScript this[string sName] 
        { 
            get 
            {
                foreach (string sKey in this.Keys)
                {
                    if (string.Compare(sKey, sName, true) == 0)
                        return (this.Dictionary[sKey] as NWN2GameScript);
                }

                return null;
            } 
        }
        #endregion //Properties

        #region Methods
		public NWN2GameScript Add(NWN2GameScript cScript)
		{
			this.Dictionary.Add(cScript.Name, cScript);
			return cScript;
		}

		public NWN2GameScript Remove(NWN2GameScript cScript)
        {	// remove
            if (this.Dictionary.Contains(cScript.Name))
                this.Dictionary.Remove(cScript.Name);
            return cScript;
        }
	    
		public NWN2GameScript Remove(string sName)
        {	// remove
            foreach (string sKey in this.Keys)
            {
                if (string.Compare(sKey, sName, true) == 0)
                {
                    NWN2GameScript cScript = (this.Dictionary[sKey] as NWN2GameScript);
                    // The method returns straight after this removal, so the loop over Keys never
                    // continues on the modified dictionary.
                    this.Dictionary.Remove(sKey);
                    return cScript;
                }
            }
            return null;
        }

		public bool Contains(NWN2GameScript cScript)
        {	// contains?
            return this.Dictionary.Contains(cScript.Name);
        }
        #endregion //Methods
	}
}
