/*
 * Holds the store-specific fields of a UTM template and converts them to and from GFF. Each scalar
 * maps to one GFF field, the two scripts map to resref fields, and the two buy lists become GFF
 * lists of one-field structs holding a "baseitems" row index. Loading overwrites every field and
 * clears both lists before refilling them.
 */
using System;
using DaltaVex.IO.GFF;
using DaltaVex.IO.TwoDA;
using DaltaVex.Utils;
using DaltaVex.IO;

namespace IxvaBex.NWN2.Data.Templates
{
	/// <summary>
	/// This class stores all the data in an utm file.
	/// </summary>
	[Serializable]
	public class NWN2StoreTemplateData
	{
		/// <summary>
		/// These initial values apply only to new stores; LoadFromGFFStruct uses its own fallbacks,
		/// which match these except BM_MarkDown, which falls back to 0.
		/// </summary>
		public int BlackMarketBuyMarkdown = 85;
		public int IdentifyPrice = -1;
		public int SellMarkdown = 100;
		public int BuyMarkup = 100;
		public int MaximumBuyPrice = -1;
		public int StoreGold = -1;
		public bool BlackMarket;
		public IResourceEntry OnOpenStore;
		public IResourceEntry OnCloseStore;
		public TwoDAReferenceCollection WillNotBuyList = new TwoDAReferenceCollection("baseitems", "Name", true);
		public TwoDAReferenceCollection WillOnlyBuyList = new TwoDAReferenceCollection("baseitems", "Name", true);

		public void SaveIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// Written as byte 1 or 0; loading treats any nonzero byte as true.
			cStruct.Fields.Add(GFFField.CreateGFFField("BlackMarket", (byte)(BlackMarket ? 1 : 0)));
			cStruct.Fields.Add(GFFField.CreateGFFField("BM_MarkDown", BlackMarketBuyMarkdown));
			cStruct.Fields.Add(GFFField.CreateGFFField("IdentifyPrice", IdentifyPrice));
			cStruct.Fields.Add(GFFField.CreateGFFField("MarkDown", SellMarkdown));
			cStruct.Fields.Add(GFFField.CreateGFFField("MarkUp", BuyMarkup));
			cStruct.Fields.Add(GFFField.CreateGFFField("MaxBuyPrice", MaximumBuyPrice));
			cStruct.Fields.Add(GFFField.CreateGFFField("OnOpenStore", ResourceEntry.SafeResRef(OnOpenStore)));
			cStruct.Fields.Add(GFFField.CreateGFFField("OnStoreClosed", ResourceEntry.SafeResRef(OnCloseStore)));
			cStruct.Fields.Add(GFFField.CreateGFFField("StoreGold", StoreGold));

			GFFList cWillNotBuyList = new GFFList();
			foreach (TwoDAReference cRef in WillNotBuyList)
			{
				// Each entry becomes its own struct with a single BaseItem field, in the
				// collection's order.
				GFFStruct cSubStruct = new GFFStruct();
				cSubStruct.StructType = 0x17E4D;
				cSubStruct.Fields.Add(GFFField.CreateGFFField("BaseItem", cRef.Row));
				cWillNotBuyList.StructList.Add(cSubStruct);
			}
			cStruct.Fields.Add(GFFField.CreateGFFField("WillNotBuy", cWillNotBuyList));

			GFFList cWillOnlyBuyList = new GFFList();
			foreach (TwoDAReference cRef in WillOnlyBuyList)
			{
				GFFStruct cSubStruct = new GFFStruct();
				cSubStruct.StructType = 0x17E4D;
				cSubStruct.Fields.Add(GFFField.CreateGFFField("BaseItem", cRef.Row));
				cWillOnlyBuyList.StructList.Add(cSubStruct);
			}
			cStruct.Fields.Add(GFFField.CreateGFFField("WillOnlyBuy", cWillOnlyBuyList));
		}

		public void LoadFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// Every field is reassigned, so values from a previous load or edit never survive a
			// reload.
			BlackMarket = cStruct.GetByteSafe("BlackMarket", 0) != 0;
			BlackMarketBuyMarkdown = cStruct.GetIntSafe("BM_MarkDown", 0);
			IdentifyPrice = cStruct.GetIntSafe("IdentifyPrice", -1);
			SellMarkdown = cStruct.GetIntSafe("MarkDown", 100);
			BuyMarkup = cStruct.GetIntSafe("MarkUp", 100);
			MaximumBuyPrice = cStruct.GetIntSafe("MaxBuyPrice", -1);
			// Scripts are resolved through ResourceManager by resref and the NSS type rather than
			// kept as plain strings.
			OnOpenStore = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnOpenStore"),
				ObleLorTypes.GetResourceType("NSS"));
			OnCloseStore = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnStoreClosed"),
				ObleLorTypes.GetResourceType("NSS"));
			StoreGold = cStruct.GetIntSafe("StoreGold", -1);

			// Clearing first makes a load replace the list instead of appending to entries already
			// there.
			WillNotBuyList.Clear();
			foreach (GFFStruct cItemStruct in cStruct.GetListSafe("WillNotBuy").StructList)
			{
				TwoDAReference cItem = new TwoDAReference("baseitems", "Name", true);
				// An entry without a BaseItem field becomes row 0.
				cItem.Row = cItemStruct.GetIntSafe("BaseItem", 0);

				WillNotBuyList.Add(cItem);
			}

			WillOnlyBuyList.Clear();
			foreach (GFFStruct cItemStruct in cStruct.GetListSafe("WillOnlyBuy").StructList)
			{
				TwoDAReference cItem = new TwoDAReference("baseitems", "Name", true);
				cItem.Row = cItemStruct.GetIntSafe("BaseItem", 0);

				WillOnlyBuyList.Add(cItem);
			}
		}
	}
}
