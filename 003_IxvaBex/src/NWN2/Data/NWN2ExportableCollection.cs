using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data
{
	/// <summary>
	/// Collection of INWN2Exportables.
	/// </summary>
	[ OEICollectionTypeAttribute( typeof( INWN2Exportable ) ) ]
	public class NWN2ExportableCollection : OEICollectionWithEvents
	{
		/// <summary>
		/// Gets a INWN2Exportable from the collection.
		/// </summary>
		public INWN2Exportable this[int iIndex]
		{
			// The as cast yields null instead of throwing if the stored item is not an
			// INWN2Exportable.
			get { return this.List[iIndex] as INWN2Exportable; }
		}

		/// <summary>
		/// Adds the specified INWN2Exportable to the collection.
		/// </summary>
		/// <param name="cExportable">The INWN2Exportable to add.</param>
		/// <returns>The index in the list where the instance was added.</returns>
		public int Add(INWN2Exportable cExportable)
		{
			return this.List.Add(cExportable);
		}
		
		/// <summary>
		/// Removes the specified INWN2Exportable from the collection.
		/// </summary>
		/// <param name="cExportable">The INWN2Exportable to remove.</param>
		public INWN2Exportable Remove(INWN2Exportable cExportable)
		{
			// Removing an item that is not present does nothing, and the argument is returned
			// either way.
			if (this.List.Contains(cExportable))
			{
				this.List.Remove(cExportable);
			}
			return cExportable;
		}

		/// <summary>
		/// Removes the exportable at the specified index from the collection.
		/// </summary>
		/// <param name="iIndex">The index of the instance to remove.</param>
		public INWN2Exportable Remove(int iIndex)
		{
			// The item is fetched before RemoveAt so it can be returned after removal.
			INWN2Exportable cExportable = this[iIndex];
			this.List.RemoveAt(iIndex);
			return cExportable;
		}

		/// <summary>
		/// Determines if the INWN2Exportable is in the collection.
		/// </summary>
		/// <param name="cExportable">The INWN2Exportable to find.</param>
		/// <returns>"true" if the specified INWN2Exportable is in the collection, otherwise "false".</returns>
		public bool Contains(INWN2Exportable cExportable)
		{
			return this.List.Contains(cExportable);
		}
	}
}
