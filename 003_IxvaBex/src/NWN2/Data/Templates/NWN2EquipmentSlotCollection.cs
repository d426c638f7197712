/*
 * Holds a fixed list of 18 equipment slots created with flags 1<<0 through 1<<17 in order, so the
 * slot with flag 2^i sits at index i. The InventorySlot indexer converts a flag to that index by
 * counting shifts.
 */
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.Templates
{
	[global::System.Serializable]
	[OEICollectionType(typeof(NWN2EquipmentSlot), new object[]
	{
		(NWN2Game.InventorySlot)1
	})]
	public class NWN2EquipmentSlotCollection : OEICollectionWithEvents
	{
		public bool IsFixedSize
		{
			get
			{
				return true;
			}
		}
		
		public NWN2EquipmentSlot this[int iIndex]
		{
			get
			{
				return base.List[iIndex] as NWN2EquipmentSlot;
			}
			set
			{
				base.List[iIndex] = value;
			}
		}
		
		public NWN2EquipmentSlot this[NWN2Game.InventorySlot eSlot]
		{
			get
			{
				return base.List[this.GetIndexForInventorySlot(eSlot)] as NWN2EquipmentSlot;
			}
			set
			{
				base.List[this.GetIndexForInventorySlot(eSlot)] = value;
			}
		}
		
		public NWN2EquipmentSlotCollection()
		{
			for (int i = 0; i < 18; i++)
			{
				base.List.Add(new NWN2EquipmentSlot((NWN2Game.InventorySlot)(1 << i)));
			}
		}
		
		public bool Contains(NWN2EquipmentSlot cSlot)
		{
			return base.List.Contains(cSlot);
		}
		
		public bool IsBlueprints
		{
			set
			{
				// Pushes the blueprint setting to every slot. There is no getter.
				foreach (object item in this)
				{
					NWN2EquipmentSlot cSlot = item as NWN2EquipmentSlot;
					cSlot.IsBlueprint = value;
				}
			}
		}
		
		private int GetIndexForInventorySlot(NWN2Game.InventorySlot eSlot)
		{
			int index = 0;
			// The index is the position of the highest set bit. For flag 8, 8>>1 = 4, and the loop
			// shifts 4→2→1→0, counting 3, so the index is 3. Flags 1 and 0 both give index 0.
			uint invSlotValue = (uint)eSlot >> 1;
			while (invSlotValue != 0U)
			{
				invSlotValue >>= 1;
				index++;
			}
			return index;
		}
	}
}
