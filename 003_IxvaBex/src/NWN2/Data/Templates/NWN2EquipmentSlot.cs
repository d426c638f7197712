/*
 * Models one equipment slot, identified by a single InventorySlot flag, and the item it holds. The
 * slot's localized name and item form its display text. AcceptsItem resolves an inventory item to
 * an item template. Blueprint items go through the global blueprint manager, and instance items
 * use their own template. It then tests the slot's flag against the EquipableSlots mask of that
 * template's base item in the baseitems 2DA.
 */
using System;
using OEILocalization;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.IO.TwoDA;
using DaltaVex.Utils;
using IxvaBex.NWN2.Data.Blueprints;
using System.ComponentModel;

namespace IxvaBex.NWN2.Data.Templates
{
	[global::System.Serializable]
	public class NWN2EquipmentSlot
	{
		public string Slot
		{
			get
			{
				return LocalizedEnumTypeConverter.GetLocalizedEnumString(this.m_eSlot);
			}
		}
		
		public bool IsBlueprint
		{
			get
			{
				return this.m_bIsBlueprint;
			}
			set
			{
				this.m_bIsBlueprint = value;
			}
		}
		
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public NWN2InventoryItem Item
		{
			get
			{
				return this.m_cItem;
			}
			set
			{
				this.m_cItem = value;
				if (this.m_cItem != null)
				{
					// An item placed in a slot is marked as not in the inventory.
					this.m_cItem.InInventory = false;
				}
			}
		}
		
		public NWN2EquipmentSlot(NWN2Game.InventorySlot eSlot)
		{
			this.m_eSlot = eSlot;
		}
		
		public override string ToString()
		{
			// Any exception while formatting is swallowed, and object's default type-name text is
			// returned instead.
			try
			{
				if (this.Item != null)
				{
					return this.Slot + ": " + this.Item.ToString();
				}
				return this.Slot + ":";
			}
			catch (Exception)
			{
			}
			return base.ToString();
		}
		
		public void SaveToStruct(GFFStruct cStruct)
		{
			// The slot flag travels as the struct type, and loading reads it back from there.
			cStruct.StructType = (uint)this.m_eSlot;
			// Both saving and loading use the existing m_cItem. Loading does not create one, so an
			// item must already be assigned.
			this.m_cItem.SaveToStruct(cStruct);
		}
		
		public void LoadFromGFFStruct(GFFStruct cStruct)
		{
			this.m_eSlot = (NWN2Game.InventorySlot)cStruct.StructType;
			this.m_cItem.LoadFromGFFStruct(cStruct);
		}
		
		public bool AcceptsItem(NWN2InventoryItem cItem)
		{
			if (cItem == null)
			{
				return false;
			}
			NWN2ItemTemplate cItemTemplate = null;
			if (cItem is NWN2BlueprintInventoryItem)
			{
				NWN2BlueprintInventoryItem cBPItem = cItem as NWN2BlueprintInventoryItem;
				// Blueprint items whose reference is null or a MissingResourceEntry resolve to no
				// template and are rejected.
				if (cBPItem.Item != null && !(cBPItem.Item is MissingResourceEntry))
				{
					cItemTemplate = (NWN2GlobalBlueprintManager.FindBlueprint(NWN2ObjectType.Item, cBPItem.Item.ResRef, true, true, true) as NWN2ItemTemplate);
				}
			}
			else
			{
				if (!(cItem is NWN2InstanceInventoryItem))
				{
					// Only blueprint and instance inventory items are handled. Any other subclass
					// throws rather than returning false.
					throw new Exception("Unknown inventory item type");
				}
				NWN2InstanceInventoryItem cInstItem = cItem as NWN2InstanceInventoryItem;
				if (cInstItem.Item != null)
				{
					cItemTemplate = cInstItem.Item;
				}
			}
			if (cItemTemplate == null)
			{
				return false;
			}
			// The mask is read as text from the base item's row and lowercased before it is parsed
			// as decimal or hex.
			string itemSlots = TwoDAManager.Instance.Get("baseitems")["EquipableSlots"][cItemTemplate.BaseItem.Row].ToLower();
			bool bAcceptable = false;
			try
			{
				// For example, a mask of 6 accepts slot flag 2 (6 & 2 = 2) but not flag 1 (6 & 1 =
				// 0). A parse failure leaves the answer false.
				if ((CommonUtils.ParseValueFromDecOrHex(itemSlots) & (uint)this.m_eSlot) != 0U)
				{
					bAcceptable = true;
				}
			}
			catch (Exception)
			{
			}
			return bAcceptable;
		}
		
		private NWN2Game.InventorySlot m_eSlot;

		private NWN2InventoryItem m_cItem;
		
		private bool m_bIsBlueprint;
	}
}
