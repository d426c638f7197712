using System;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.Templates
{
	#region NWN2EncounterCreatureCollection
	/// <summary>
	/// Stores all of the NWN2Encounter's creatures it may spawn.
	/// </summary>
	[Serializable]
	[OEICollectionType(typeof(NWN2EncounterCreatureInfo), null)] 
	public class NWN2EncounterCreatureCollection : OEICollectionWithEvents
	{
		/// <summary>
		/// Gets the <see cref="NWN2EncounterCreatureInfo"/> at the zero-based index in the collection.
		/// </summary>
		public new NWN2EncounterCreatureInfo this[int iIndex]
		{
			// The `as` cast yields null for an element that is not an NWN2EncounterCreatureInfo.
			// An index out of range still throws from the underlying list.
			get { return base.List[iIndex] as NWN2EncounterCreatureInfo; }
		}

		/// <summary>
		/// Adds an <see cref="NWN2EncounterCreatureInfo"/> to the collection.
		/// </summary>
		/// <param name="cEncounterCreatureItem">The <see cref="NWN2EncounterCreatureInfo"/> to add.</param>
		/// <returns>The index at which the item was added.</returns>
		public int Add(NWN2EncounterCreatureInfo cEncounterCreatureItem)
		{
			return base.List.Add(cEncounterCreatureItem);
		}

		/// <summary>
		/// Removes the specified <see cref="NWN2EncounterCreatureInfo"/> from the collection.
		/// </summary>
		/// <param name="cEncounterCreatureItem">The <see cref="NWN2EncounterCreatureInfo"/> to remove.</param>
		/// <returns>The <see cref="NWN2EncounterCreatureInfo"/> that was removed.</returns>
		public NWN2EncounterCreatureInfo Remove(NWN2EncounterCreatureInfo cEncounterCreatureItem)
		{
			// Removing an item that is not in the collection does nothing. The argument comes back
			// either way, so the return value does not show whether anything was removed.
			if (base.List.Contains(cEncounterCreatureItem))
				base.List.Remove(cEncounterCreatureItem);

			return cEncounterCreatureItem;
		}

		/// <summary>
		/// Remove the <see cref="NWN2EncounterCreatureInfo"/> at the specified index.
		/// </summary>
		/// <param name="iIndex">The index to remove the <see cref="NWN2EncounterCreatureInfo"/> from.</param>
		/// <returns>The removed <see cref="NWN2EncounterCreatureInfo"/>.</returns>
		public NWN2EncounterCreatureInfo Remove(int iIndex)
		{
			// The item is fetched before RemoveAt, because after removal the same index holds the
			// next element. An invalid index throws here, before the list changes.
			NWN2EncounterCreatureInfo cPoint = this[iIndex];
			base.List.RemoveAt(iIndex);

			return cPoint;  
		}

		/// <summary>
		/// Determines if the collection contains the <see cref="NWN2EncounterCreatureInfo"/> given.
		/// </summary>
		/// <param name="cEncounterCreatureItem">The <see cref="NWN2EncounterCreatureInfo"/> to look for.</param>
		/// <returns>True if the <see cref="NWN2EncounterCreatureInfo"/> is in the collection, false otherwise.</returns>
		public bool Contains(NWN2EncounterCreatureInfo cEncounterCreatureItem)
		{
			return base.List.Contains(cEncounterCreatureItem);
		}
	}
	#endregion
}
