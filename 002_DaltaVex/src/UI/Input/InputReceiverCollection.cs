using System;
using DaltaVex.Utils;

namespace DaltaVex.UI.Input
{
    /// <summary>
    /// Contains a list of input receivers.
    /// </summary>
    public class InputReceiverCollection : OEICollectionWithEvents
    {
        #region Properties
        /// <summary>
        /// Index to an electron panel.
        /// </summary>
        public IElectronPanelInputReceiver this[int iIndex]
        {
            // Returns null for an entry that is not an IElectronPanelInputReceiver.
            get { return List[iIndex] as IElectronPanelInputReceiver; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Add an electron panel to the collection.
        /// </summary>
        public int Add(IElectronPanelInputReceiver cReceiver)
        {
            // Returns the index the receiver was added at. Null and duplicates are not rejected
            // here.
            return List.Add(cReceiver);
        }

        /// <summary>
        /// Insert an electron panel at the specific index.
        /// </summary>
        public void Insert(int index, IElectronPanelInputReceiver cReceiver)
        {
            List.Insert(index, cReceiver);
        }

        /// <summary>
        /// Remove an electron panel from the collection.
        /// </summary>
        public IElectronPanelInputReceiver Remove(IElectronPanelInputReceiver cReceiver)
        {
            // Removing an absent receiver does nothing. Only the first match is removed, and the
            // argument is returned either way.
            if (List.Contains(cReceiver))
                List.Remove(cReceiver);

            return cReceiver;
        }

        /// <summary>
        /// Remove an electron panel from the collection at a specific index.
        /// </summary>
        public IElectronPanelInputReceiver Remove(int iIndex)
        {
            // Read before RemoveAt so the removed receiver can be returned.
            IElectronPanelInputReceiver cReceiver = this[iIndex];
            List.RemoveAt(iIndex);
            return cReceiver;
        }

        /// <summary>
        /// Check to see if the collection contains a specific electron panel
        /// </summary>
        public bool Contains(IElectronPanelInputReceiver cReceiver)
        {
            return List.Contains(cReceiver);
        }
        #endregion
    }
}
