using System;
using System.Windows.Forms;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.Templates
{
	/// <summary>
	/// Summary description for NWN2BlueprintInventoryItemCollection.
	/// </summary>
	[Serializable]
	[OEICollectionType(typeof(NWN2BlueprintInventoryItem))]
	public class NWN2BlueprintInventoryItemCollection : OEICollectionWithEvents
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public NWN2BlueprintInventoryItemCollection()
		{
		}
		
		/// <summary>
		/// Wrapper around the indexer for returning the item as the correct type
		/// </summary>
		public NWN2BlueprintInventoryItem this[int iIndex]
		{
			// A non-matching element yields null instead of throwing. An out-of-range index still
			// throws.
			get{return List[iIndex] as NWN2BlueprintInventoryItem;}
		}

		/// <summary>
		/// Wrapper for adding the specified instance item
		/// </summary>
		/// <param name="cBlueprintInventoryItem">Instance inventory item to add</param>
		public int	Add(NWN2BlueprintInventoryItem	cBlueprintInventoryItem)
		{
			return List.Add(cBlueprintInventoryItem);
		}

		/// <summary>
		/// Wrapper for removing the specified item
		/// </summary>
		/// <param name="cBlueprintInventoryItem">Instance inventory item to remove</param>
		/// <returns>The removed item</returns>
		public NWN2BlueprintInventoryItem	Remove(NWN2BlueprintInventoryItem	cBlueprintInventoryItem)
		{
			// Removing an item that is not present does nothing. The argument is returned either
			// way, so the result does not tell whether anything was removed.
			if(List.Contains(cBlueprintInventoryItem))
				List.Remove(cBlueprintInventoryItem);
			return cBlueprintInventoryItem;
		}

		/// <summary>
		/// Removeds the item at the specified index
		/// </summary>
		/// <param name="iIndex">Index of item to remove</param>
		/// <returns>Removed item</returns>
		public NWN2BlueprintInventoryItem	Remove(int iIndex)
		{
			// The item is fetched before RemoveAt so it can be returned.
			NWN2BlueprintInventoryItem	cItem = this[iIndex];
			List.RemoveAt(iIndex);

			return cItem;
		}

		/// <summary>
		/// Wrapper around Contains method
		/// </summary>
		/// <param name="cBlueprintInventoryItem">Checks to see if collection contains this specific item</param>
		/// <returns>Returns if list contains the item.</returns>
		public bool	Contains(NWN2BlueprintInventoryItem	cBlueprintInventoryItem)
		{
			return List.Contains(cBlueprintInventoryItem);
		}

		/// <summary>
		/// Returns the NWN2 clipboard format
		/// </summary>
		/// <value>The value of the NWN2 clipboard format</value>
		public static DataFormats.Format ClipboardFormat
		{
			get
			{
				// The format is named after this collection's full type name. GetFormat registers
				// that name on first use and returns the same format afterwards, so copy and paste
				// agree on it.
				return DataFormats.GetFormat(typeof(NWN2BlueprintInventoryItemCollection).FullName);
			}
		}
	}
}
