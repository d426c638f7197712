/*
 * Represents a store entry: an instance inventory item plus an Infinite flag stored as a byte.
 * CreateFromStruct and the parameterless SaveToStruct form the load and save pair, each wrapping
 * the inherited struct handling.
 */
using DaltaVex.IO.GFF;
using System.ComponentModel;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.Templates
{
	[global::System.Serializable]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class NWN2InstanceStoreItemInfo : NWN2InstanceInventoryItem
	{
		public bool Infinite
		{
			get
			{
				return this.m_bInfinite;
			}
			set
			{
				this.m_bInfinite = value;
			}
		}
		
		public override string ToString()
		{
			if (this.Item != null)
			{
				// Unlike the base class, this shows only the item's name, and an empty string when
				// there is no item.
				return this.Item.LocalizedName[BWLanguages.CurrentLanguage];
			}
			return string.Empty;
		}
		
		public static NWN2InstanceStoreItemInfo CreateFromStruct(GFFStruct cStruct)
		{
			NWN2InstanceStoreItemInfo cInstanceStoreItem = new NWN2InstanceStoreItemInfo();
			cInstanceStoreItem.LoadFromGFFStruct(cStruct);
			// A missing field reads as 0, which means false. Any nonzero byte means true.
			cInstanceStoreItem.m_bInfinite = (cStruct.GetByteSafe("Infinite", 0) != 0);
			return cInstanceStoreItem;
		}
		
		public GFFStruct SaveToStruct()
		{
			GFFStruct cStruct = new GFFStruct();
			// Writes the inherited inventory and item fields into the new struct before appending
			// the Infinite byte.
			base.SaveToStruct(cStruct);
			cStruct.Fields.Add(GFFField.CreateGFFField("Infinite", (byte)(this.m_bInfinite ? 1 : 0)));
			return cStruct;
		}
		
		private bool m_bInfinite;
	}
}
