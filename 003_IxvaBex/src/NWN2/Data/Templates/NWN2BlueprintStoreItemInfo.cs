using System;
using DaltaVex.IO.GFF;

namespace IxvaBex.NWN2.Data.Templates
{
	/// <summary>
	/// Store item, references an item blueprint
	/// </summary>
	[Serializable]
	public class NWN2BlueprintStoreItemInfo : NWN2BlueprintInventoryItem
	{
		bool	m_bInfinite;
		public bool Infinite
		{
			get
			{
				return m_bInfinite;
			}
			set
			{
				m_bInfinite = value;
			}
		}

		/// <summary>
		/// Creates item from GFFStruct.
		/// </summary>
		/// <param name="cStruct">GFFStruct to read in.</param>
		/// <returns>Created NWN2BlueprintStoreItemInfo object</returns>
		static public NWN2BlueprintStoreItemInfo CreateFromStruct(GFFStruct cStruct)
		{
			// Inherited fields load first. Infinite is then read separately, since the base load
			// does not handle it.
			NWN2BlueprintStoreItemInfo	cItem = new NWN2BlueprintStoreItemInfo();
			
			cItem.LoadFromGFFStruct(cStruct);
			// Any nonzero byte means infinite. A missing field defaults to 0, which means finite.
			cItem.m_bInfinite = cStruct.GetByteSafe("Infinite", 0) != 0;
			
			return cItem;
		}
		
		/// <summary>
		/// Saves this object to a struct.
		/// </summary>
		/// <returns>GFFStruct containing saved information for this store item info</returns>
		public GFFStruct	SaveToStruct()
		{
			GFFStruct	cStruct = new GFFStruct();

			base.SaveToStruct(cStruct);
			// Infinite is written as byte 1 or 0 after the inherited fields.
			cStruct.Fields.Add(GFFField.CreateGFFField("Infinite", (byte)(m_bInfinite ? 1 : 0)));

			return cStruct;
		}
	}
}
