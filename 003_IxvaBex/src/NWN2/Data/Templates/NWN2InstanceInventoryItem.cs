/*
 * Describes an inventory item backed by a full item instance. The instance's fields are saved into
 * the same GFF struct as the base inventory item's fields and loaded back from it.
 */
using DaltaVex.IO.GFF;
using DaltaVex.Utils;
using IxvaBex.NWN2.Data.Instances;
using System.ComponentModel;

namespace IxvaBex.NWN2.Data.Templates
{
	[global::System.Serializable]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class NWN2InstanceInventoryItem : NWN2InventoryItem
	{
		public NWN2ItemInstance Item
		{
			get
			{
				return this.m_cItem;
			}
			set
			{
				this.m_cItem = value;
			}
		}

		[Browsable(false)]
		public override bool ValidItem
		{
			get
			{
				// Valid just means an instance is attached.
				return this.m_cItem != null;
			}
		}
		
		public override string ToString()
		{
			if (this.m_cItem != null)
			{
				// Shows the item's name in the current language followed by the base class's text.
				return this.m_cItem.LocalizedName[BWLanguages.CurrentLanguage] + base.ToString();
			}
			return base.ToString();
		}
		
		public override bool Equals(object obj)
		{
			// Base equality is checked first. Then two null items count as equal, one null item
			// makes them unequal, and otherwise the items' own Equals decides.
			if (!base.Equals(obj))
			{
				return false;
			}

			NWN2InstanceInventoryItem cFromObj = obj as NWN2InstanceInventoryItem;
			if (cFromObj == null)
			{
				return false;
			}
			if ((this.Item == null && cFromObj.Item != null) || (this.Item != null && cFromObj.Item == null) || (this.Item != null && !this.Item.Equals(cFromObj.Item)))
			{
				return false;
			}
			return true;
		}
		
		public override void SaveToStruct(GFFStruct cStruct)
		{
			base.SaveToStruct(cStruct);
			if (this.m_cItem != null)
			{
				// With no item attached, only the base fields are written.
				this.m_cItem.SaveEverythingIntoGFFStruct(cStruct, false);
			}
		}

		public override void LoadFromGFFStruct(GFFStruct cStruct)
		{
			base.LoadFromGFFStruct(cStruct);
			// Loading always creates a fresh instance, so a loaded entry never has a null Item.
			this.m_cItem = new NWN2ItemInstance();
			this.m_cItem.LoadEverythingFromGFFStruct(cStruct, false);
		}
		
		private NWN2ItemInstance m_cItem;
	}
}
