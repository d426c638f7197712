/*
 * Provides a typed list of store item entries over OEICollectionWithEvents, with a clipboard
 * format named after the collection's full type name. Its add, remove and contains operations
 * mirror the instance inventory item collection.
 */
using System.Windows.Forms;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.Templates
{
	[global::System.Serializable]
	[OEICollectionType(typeof(NWN2InstanceStoreItemInfo), null)]
	public class NWN2InstanceStoreItemCollection : OEICollectionWithEvents
	{
		public NWN2InstanceStoreItemInfo this[int iIndex]
		{
			get
			{
				// Elements of another type come back as null because of the as cast.
				return this.List[iIndex] as NWN2InstanceStoreItemInfo;
			}
		}
		
		public static DataFormats.Format ClipboardFormat
		{
			get
			{
				return DataFormats.GetFormat(typeof(NWN2InstanceStoreItemCollection).FullName);
			}
		}
		
		public int Add(NWN2InstanceStoreItemInfo cInstanceStoreItem)
		{
			return this.List.Add(cInstanceStoreItem);
		}
		
		public NWN2InstanceStoreItemInfo Remove(NWN2InstanceStoreItemInfo cInstanceStoreItem)
		{
			// A no-op when the entry is absent, but the argument is still returned.
			if (this.List.Contains(cInstanceStoreItem))
			{
				this.List.Remove(cInstanceStoreItem);
			}
			return cInstanceStoreItem;
		}
		
		public NWN2InstanceStoreItemInfo Remove(int iIndex)
		{
			// The entry is captured before RemoveAt so it can be returned. A bad index throws.
			NWN2InstanceStoreItemInfo cInstanceStoreItem = this[iIndex];
			this.List.RemoveAt(iIndex);
			return cInstanceStoreItem;
		}
		
		public bool Contains(NWN2InstanceStoreItemInfo cInstanceStoreItem)
		{
			return this.List.Contains(cInstanceStoreItem);
		}
	}
}
