using System;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.Templates
{
	#region NWN2EncounterSpawnPointCollection
	/// <summary>
	/// Stores all of the NWN2Encounter's spawn points.
	/// </summary>
	[Serializable]
	[OEICollectionType(typeof(NWN2EncounterSpawnPoint), null)] 
	public class NWN2EncounterSpawnPointCollection : OEICollectionWithEvents
	{
		/// <summary>
		/// Gets the <see cref="NWN2EncounterSpawnPoint"/> at the zero-based index in the collection.
		/// </summary>
		public new NWN2EncounterSpawnPoint this[int iIndex]
		{
			// The direct cast throws InvalidCastException on an element of another type, where the
			// creature collection's indexer returns null instead.
			get { return (NWN2EncounterSpawnPoint)base.List[iIndex]; }
		}

		/// <summary>
		/// Adds an <see cref="NWN2EncounterSpawnPoint"/> to the collection.
		/// </summary>
		/// <param name="cPoint">The <see cref="NWN2EncounterSpawnPoint"/> to add.</param>
		/// <returns>The index at which the <see cref="NWN2EncounterSpawnPoint"/> was added.</returns>
		public int Add(NWN2EncounterSpawnPoint cPoint)
		{
			return base.List.Add(cPoint);
		}

		/// <summary>
		/// Removes the specified <see cref="NWN2EncounterSpawnPoint"/> from the collection.
		/// </summary>
		/// <param name="cPoint">The <see cref="NWN2EncounterSpawnPoint"/> to remove.</param>
		/// <returns>The <see cref="NWN2EncounterSpawnPoint"/> that was removed.</returns>
		public NWN2EncounterSpawnPoint Remove(NWN2EncounterSpawnPoint cPoint)
		{
			// Removing a point that is not in the collection does nothing. The argument is
			// returned either way, so the result does not show whether a removal happened.
			if (base.List.Contains(cPoint))
				base.List.Remove(cPoint);

			return cPoint;
		}

		/// <summary>
		/// Remove the <see cref="NWN2EncounterSpawnPoint"/> at the specified index.
		/// </summary>
		/// <param name="iIndex">The index to remove the <see cref="NWN2EncounterSpawnPoint"/> from.</param>
		/// <returns>The removed <see cref="NWN2EncounterSpawnPoint"/>.</returns>
		public NWN2EncounterSpawnPoint Remove(int iIndex)
		{
			// The point is read before RemoveAt, because afterwards the index refers to the next
			// element. An invalid index throws here, before the list changes.
			NWN2EncounterSpawnPoint cPoint = this[iIndex];
			base.List.RemoveAt(iIndex);

			return cPoint;  
		}

		/// <summary>
		/// Determines if the collection contains the <see cref="NWN2EncounterSpawnPoint"/> given.
		/// </summary>
		/// <param name="cPoint">The <see cref="NWN2EncounterSpawnPoint"/> to look for.</param>
		/// <returns>True if the <see cref="NWN2EncounterSpawnPoint"/> is in the collection, false otherwise.</returns>
		public bool Contains(NWN2EncounterSpawnPoint cPoint)
		{
			return base.List.Contains(cPoint);
		}
	}
	#endregion
}
