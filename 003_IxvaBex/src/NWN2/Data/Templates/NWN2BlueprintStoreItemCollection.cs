using System;
using DaltaVex.Utils;
using System.Windows.Forms;


namespace IxvaBex.NWN2.Data.Templates
{
	/// <summary>
	/// Summary description for NWN2BlueprintStoreItemCollection.
	/// </summary>
	[Serializable]
	[OEICollectionType(typeof(NWN2BlueprintStoreItemInfo))]
	public class NWN2BlueprintStoreItemCollection : OEICollectionWithEvents
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public NWN2BlueprintStoreItemCollection()
		{
		}
		
		/// <summary>
		/// Wrapper around the indexer for returning the item as the correct type
		/// </summary>
		public NWN2BlueprintStoreItemInfo this[int iIndex]
		{
			// A non-matching element yields null instead of throwing. An out-of-range index still
			// throws.
			get{return List[iIndex] as NWN2BlueprintStoreItemInfo;}
		}

		/// <summary>
		/// Wrapper for adding the specified store item
		/// </summary>
		/// <param name="cStoreItem">Instance inventory item to add</param>
		public int	Add(NWN2BlueprintStoreItemInfo	cStoreItem)
		{
			return List.Add(cStoreItem);
		}

		/// <summary>
		/// Wrapper for removing the specified item
		/// </summary>
		/// <param name="cStoreItem">Instance inventory item to remove</param>
		/// <returns>The removed item</returns>
		public NWN2BlueprintStoreItemInfo	Remove(NWN2BlueprintStoreItemInfo	cStoreItem)
		{
			// Removing an item that is not present does nothing. The argument is returned either
			// way, so the result does not show whether it was in the list.
			if(List.Contains(cStoreItem))
				List.Remove(cStoreItem);
			return cStoreItem;
		}

		/// <summary>
		/// Removeds the item at the specified index
		/// </summary>
		/// <param name="iIndex">Index of item to remove</param>
		/// <returns>Removed item</returns>
		public NWN2BlueprintStoreItemInfo	Remove(int iIndex)
		{
			// The item is fetched before RemoveAt so it can be returned.
			NWN2BlueprintStoreItemInfo	cItem = this[iIndex];
			List.RemoveAt(iIndex);

			return cItem;
		}

		/// <summary>
		/// Wrapper around Contains method
		/// </summary>
		/// <param name="cStoreItem">Checks to see if collection contains this specific item</param>
		/// <returns>Returns if list contains the item.</returns>
		public bool	Contains(NWN2BlueprintStoreItemInfo	cStoreItem)
		{
			return List.Contains(cStoreItem);
		}
		
		/// <summary>
		/// Returns the NWN2 clipboard format
		/// </summary>
		/// <value>The value of the NWN2 clipboard format</value>
		public static DataFormats.Format ClipboardFormat
		{
			get
			{
				// The format is named after this collection's full type name. Registering it by
				// name means copy and paste use the same format.
				return DataFormats.GetFormat(typeof(NWN2BlueprintStoreItemCollection).FullName);
			}
		}
	}
}
