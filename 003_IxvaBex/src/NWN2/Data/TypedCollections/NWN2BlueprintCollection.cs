/*
 * Holds blueprints in an event-raising collection and lets callers reach them by position or by
 * resource reference. Lookup by reference scans the list in order and returns the first blueprint
 * whose ResourceName equals the given reference, or null when none does. Removal by object does
 * nothing for an absent item, while removal by index reads the entry before deleting it so it can
 * be handed back.
 */
using System.Windows.Forms;

using IxvaBex.NWN2.Data.Blueprints;

using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.TypedCollections
{
	public class NWN2BlueprintCollection : OEICollectionWithEvents
    {
        #region Properties
        public INWN2Blueprint this[int iIndex] { get { return (this.List[iIndex] as INWN2Blueprint); } }

        public INWN2Blueprint this[OEIResRef cResRef]
        {
            get
            {
                foreach (INWN2Blueprint cBlueprint in this)
                {
                    if ( cBlueprint.ResourceName.Equals(cResRef) )
                    {
                        return cBlueprint;
                    }
                }

                return null;
            }
        }

        // Custom clipboard format
        public static DataFormats.Format ClipboardFormat { get { return DataFormats.GetFormat(typeof(NWN2BlueprintCollection).FullName); } }	
        #endregion

        #region Methods
		/// <summary>
		/// Add a blueprint to the end of the collection
		/// </summary>
		/// <param name="cBlueprint">the blueprint to add</param>
		/// <returns>index added at</returns>
		public int Add(INWN2Blueprint cBlueprint)
        {	// add
            return this.List.Add(cBlueprint);
        }

		/// <summary>
		/// Returns the argument whether or not it was in the list, so the result does not tell the
		/// caller that anything was removed.
		/// </summary>
		public INWN2Blueprint Remove(INWN2Blueprint cBlueprint)
        {	// remove
            if (this.List.Contains(cBlueprint))
                this.List.Remove(cBlueprint);
            return cBlueprint;
        }

		public INWN2Blueprint Remove(int iIndex)
        {	// remove
            INWN2Blueprint cBlueprint = this[iIndex];
            this.List.RemoveAt(iIndex);
            return cBlueprint;
        }

		public bool Contains(INWN2Blueprint cBlueprint)
        {	// contains?
            return this.List.Contains(cBlueprint);
        }
        #endregion
	}
}
