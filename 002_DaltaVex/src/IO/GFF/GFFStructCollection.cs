/*
 * Typed list of GFFStruct objects built on OEICollectionWithEvents, which adds, removes, tests and
 * indexes items by casting to and from GFFStruct.
 */
using DaltaVex.Utils;
using System;

namespace DaltaVex.IO.GFF
{
    /*
	 * Collection of Structures.  
	 */
    public class GFFStructCollection : OEICollectionWithEvents
    {
        // Public API
        #region API

        public GFFStruct this[int iIndex]
        {
            // Entries that are not GFFStruct come back as null through the as cast.
            get { return List[iIndex] as GFFStruct; }
            set { InnerList[iIndex] = value; }
        }
        public int Capacity
        {
            get { return InnerList.Capacity; }
            set { InnerList.Capacity = value; }
        }

        public int Add(GFFStruct cGFFStruct)
        {
            return List.Add(cGFFStruct);
        }

        /// <summary>
        /// Removing a struct that is not present does nothing, and the argument is returned either
        /// way.
        /// </summary>
        public GFFStruct Remove(GFFStruct cGFFStruct)
        {
            if (List.Contains(cGFFStruct))
            {
                List.Remove(cGFFStruct);
            }
            return cGFFStruct;
        }

        /// <summary>
        /// The item is read before RemoveAt so that it can still be returned.
        /// </summary>
        public GFFStruct Remove(int iIndex)
        {
            GFFStruct cGFFStruct = this[iIndex];
            List.RemoveAt(iIndex);
            return cGFFStruct;
        }

        public bool Contains(GFFStruct cGFFStruct)
        {
            return List.Contains(cGFFStruct);
        }

        #endregion
    }
}
