/*
 * Provides a typed list of instance inventory items on top of OEICollectionWithEvents. Its
 * clipboard format is named after the collection's full type name. Adding and removing go through
 * the underlying List.
 */
using System.Windows.Forms;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.Templates
{
	[global::System.Serializable]
	[OEICollectionType(typeof(NWN2InstanceInventoryItem), null)]
	public class NWN2InstanceInventoryItemCollection : OEICollectionWithEvents
	{
		public NWN2InstanceInventoryItem this[int iIndex]
		{
			get
			{
				// The as cast returns null for an element of another type instead of throwing.
				return this.List[iIndex] as NWN2InstanceInventoryItem;
			}
		}
		
		public static DataFormats.Format ClipboardFormat
		{
			get
			{
				// Each call asks DataFormats for the format registered under the type's full name,
				// so repeated calls yield the same format.
				return DataFormats.GetFormat(typeof(NWN2InstanceInventoryItemCollection).FullName);
			}
		}
		
		public int Add(NWN2InstanceInventoryItem cInstanceInventoryItem)
		{
			return this.List.Add(cInstanceInventoryItem);
		}
		
		public NWN2InstanceInventoryItem Remove(NWN2InstanceInventoryItem cInstanceInventoryItem)
		{
			// Removing an item that is not present does nothing. The argument is returned either
			// way.
			if (this.List.Contains(cInstanceInventoryItem))
			{
				this.List.Remove(cInstanceInventoryItem);
			}
			return cInstanceInventoryItem;
		}
		
		public NWN2InstanceInventoryItem Remove(int iIndex)
		{
			// The element is read before it is removed. An out-of-range index throws from List.
			NWN2InstanceInventoryItem cInstanceInventoryItem = this[iIndex];
			this.List.RemoveAt(iIndex);
			return cInstanceInventoryItem;
		}
		
		public bool Contains(NWN2InstanceInventoryItem cInstanceInventoryItem)
		{
			return this.List.Contains(cInstanceInventoryItem);
		}
	}
}
