
/*
 * Maps conversations by name in an event-raising dictionary. Add, Contains and
 * Remove(conversation) key on the conversation's Name exactly, while the string indexer and
 * Remove(string) walk the keys comparing without regard to case and act on the first match, so
 * each name lookup is linear in the number of entries.
 */
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.TypedCollections
{
	public class NWN2GameConversationDictionary : OEIDictionaryWithEvents
    {
        #region Properties
        public NWN2GameConversation this[string sName] 
        { 
            get 
            {
                foreach (string sKey in this.Keys)
                {
                    if (string.Compare(sKey, sName, true) == 0)
                        return (this.Dictionary[sKey] as NWN2GameConversation);
                }

                return null;
            } 
        }
        #endregion //Properties

        #region Methods
		/// <summary>
		/// Two conversations with the same Name map to the same key, so the second Add runs into
		/// the dictionary's handling of a duplicate key.
		/// </summary>
		public NWN2GameConversation Add(NWN2GameConversation cConversation)
		{
			this.Dictionary.Add(cConversation.Name, cConversation);
			return cConversation;
		}

		public NWN2GameConversation Remove(NWN2GameConversation cConversation)
        {	// remove
            if (this.Dictionary.Contains(cConversation.Name))
                this.Dictionary.Remove(cConversation.Name);
            // Hands back the argument even when its Name was not a key.
            return cConversation;
        }
	    
		public NWN2GameConversation Remove(string sName)
        {	// remove
            foreach (string sKey in this.Keys)
            {
                if (string.Compare(sKey, sName, true) == 0)
                {
                    NWN2GameConversation cConversation = (this.Dictionary[sKey] as NWN2GameConversation);
                    this.Dictionary.Remove(sKey);
                    return cConversation;
                }
            }
            return null;
        }

		public bool Contains(NWN2GameConversation cConversation)
        {	// contains?
            return this.Dictionary.Contains(cConversation.Name);
        }
        #endregion //Methods
	}
}
