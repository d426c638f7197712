/*
 * Holds the item-specific part of a template and moves it to and from a GFF struct.
 * SaveIntoGFFStruct appends one labelled field per value, and LoadFromGFFStruct reads the same
 * labels back through the Safe getters, using the getter's fallback when a label is absent. Table
 * references are stored as bare row indices, booleans as 0/1 bytes and enums as bytes. The
 * property and damage-reduction collections become GFF lists of structs built by their element
 * types.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.IO.TwoDA;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.Templates
{
	[Serializable]
	public class NWN2ItemTemplateData
	{
		/// <summary>
		/// Each reference is built from a table name and a column, and only its row index is saved.
		/// The width differs per field: BaseItem uses Row, Icon uses RowDWORD, GMaterialType is
		/// written as a short, and the rest use RowByte.
		/// </summary>
		public TwoDAReference ArmorRulesType = new TwoDAReference("armorrulestats", "Name", true);
		public TwoDAReference BaseItem = new TwoDAReference("baseitems", "Name", true);
		public TwoDAReference ContainerPreference = new TwoDAReference("container_preference", "Name", true);
		public TwoDAReference ContainerUI = new TwoDAReference("screen_container_ui", "SCREEN", false);
		public TwoDAReference GMaterialType = new TwoDAReference("iprp_materials", "Name", true);
		public TwoDAReference Icon = new TwoDAReference("nwn2_icons", "ICON", false);

		/// <summary>
		/// Backing value for StackSize. It starts at 1 and the setter keeps it at 1 or more.
		/// </summary>
		private ushort m_usStackSize = 1;

		public NWN2_SHADOW_CAST m_bCastsShadow = NWN2_SHADOW_CAST.CAST_ANY;

		public NWN2_SHADOW_RECEIVE m_bReceivesShadow = NWN2_SHADOW_RECEIVE.RECEIVE_ANY;

		public int AdditionalCost;

		public byte Charges;

		public uint Cost;

		public bool Cursed;

		public NWN2DmgReductionCollection DmgReductions = new NWN2DmgReductionCollection();

		public bool Droppable;

		public bool Pickpocketable;

		public OEIExoLocString LocalizedDescriptionIdentified = new OEIExoLocString();

		/// <summary>
		/// Defaults to ITEMPROP_ACTIVE_EQUIPPED_ONLY, the enum's zero value.
		/// </summary>
		public NWN2ItemTemplateData.ItemPropActivePref ItemPropActivePreference;

		public NWN2ItemPropertyCollection Properties = new NWN2ItemPropertyCollection();

		public ushort StackSize
		{
			get
			{
				return this.m_usStackSize;
			}
			set
			{
				this.m_usStackSize = value;
				// A stack of 0 is raised to 1, whether it is assigned or loaded. Any ushort above
				// 0 is kept as given.
				if (this.m_usStackSize < 1)
				{
					this.m_usStackSize = 1;
				}
			}
		}

		/// <summary>
		/// Starts true, but LoadFromGFFStruct reads a missing Identified field as 0, so a struct
		/// without that label loads as unidentified.
		/// </summary>
		public bool Identified = true;

		public bool Plot;

		public bool Stolen;

		public byte ModelPart1;

		public byte ModelPart2;

		public byte ModelPart3;

		/// <summary>
		/// Members take the values 0, 1 and 2 in order, and these numbers are what the IPActPref
		/// byte stores.
		/// </summary>
		[TypeConverter(typeof(OEILocalization.LocalizedEnumTypeConverter)), Editor(typeof(OEILocalization.LocalizedEnumUITypeEditor), typeof(UITypeEditor))]
		public enum ItemPropActivePref
		{
			ITEMPROP_ACTIVE_EQUIPPED_ONLY,
			ITEMPROP_ACTIVE_REPOSITORY_ONLY,
			ITEMPROP_ACTIVE_EQUIPPED_OR_REPOSITORY
		}

		public IResourceEntry AppearanceSEF;

		public bool ForceIntoPreferedContainer;

		/// <summary>
		/// Appends fields to cStruct in a fixed order without removing what it already holds. Each
		/// list field is built fresh from the current collection contents.
		/// </summary>
		public void SaveIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// AdditionalCost is written under ModifyCost only. Because LoadFromGFFStruct also
			// folds any AddCost value into it, a load followed by a save moves that amount into
			// ModifyCost.
			GFFField newValue = GFFField.CreateGFFField("ModifyCost", this.AdditionalCost);
			cStruct.Fields.Add(newValue);
			GFFField newValue2 = GFFField.CreateGFFField("BaseItem", this.BaseItem.Row);
			cStruct.Fields.Add(newValue2);
			GFFField newValue3 = GFFField.CreateGFFField("Charges", this.Charges);
			cStruct.Fields.Add(newValue3);
			GFFField newValue4 = GFFField.CreateGFFField("Cost", this.Cost);
			cStruct.Fields.Add(newValue4);
			GFFField newValue5 = GFFField.CreateGFFField("Cursed", (byte)(this.Cursed ? 1 : 0));
			cStruct.Fields.Add(newValue5);
			GFFField newValue6 = GFFField.CreateGFFField("DescIdentified", this.LocalizedDescriptionIdentified);
			cStruct.Fields.Add(newValue6);
			GFFField newValue7 = GFFField.CreateGFFField("Identified", (byte)(this.Identified ? 1 : 0));
			cStruct.Fields.Add(newValue7);
			GFFField newValue8 = GFFField.CreateGFFField("Plot", (byte)(this.Plot ? 1 : 0));
			cStruct.Fields.Add(newValue8);
			// Each property becomes one struct in the list, kept in collection order.
			GFFList gFFList = new GFFList();
			foreach (NWN2ItemPropertyInfo nWN2ItemPropertyInfo in this.Properties)
			{
				gFFList.StructList.Add(nWN2ItemPropertyInfo.SaveToStruct());
			}
			GFFField newValue9 = GFFField.CreateGFFField("PropertiesList", gFFList);
			cStruct.Fields.Add(newValue9);
			GFFField newValue10 = GFFField.CreateGFFField("StackSize", this.StackSize);
			cStruct.Fields.Add(newValue10);
			GFFField newValue11 = GFFField.CreateGFFField("Stolen", (byte)(this.Stolen ? 1 : 0));
			cStruct.Fields.Add(newValue11);
			GFFField newValue12 = GFFField.CreateGFFField("ModelPart1", this.ModelPart1);
			cStruct.Fields.Add(newValue12);
			GFFField newValue13 = GFFField.CreateGFFField("ModelPart2", this.ModelPart2);
			cStruct.Fields.Add(newValue13);
			GFFField newValue14 = GFFField.CreateGFFField("ModelPart3", this.ModelPart3);
			cStruct.Fields.Add(newValue14);
			GFFField newValue15 = GFFField.CreateGFFField("Icon", this.Icon.RowDWORD);
			cStruct.Fields.Add(newValue15);
			GFFField newValue16 = GFFField.CreateGFFField("ArmorRulesType", this.ArmorRulesType.RowByte);
			cStruct.Fields.Add(newValue16);
			GFFField newValue17 = GFFField.CreateGFFField("AppearanceSEF", ResourceEntry.SafeResRef(this.AppearanceSEF));
			cStruct.Fields.Add(newValue17);
			GFFField newValue18 = GFFField.CreateGFFField("ContainerUI", this.ContainerUI.RowByte);
			cStruct.Fields.Add(newValue18);
			GFFField newValue19 = GFFField.CreateGFFField("IPActPref", (byte)this.ItemPropActivePreference);
			cStruct.Fields.Add(newValue19);
			GFFField newValue20 = GFFField.CreateGFFField("ContainerPref", this.ContainerPreference.RowByte);
			cStruct.Fields.Add(newValue20);
			GFFField newValue21 = GFFField.CreateGFFField("ForceContainer", (byte)(this.ForceIntoPreferedContainer ? 1 : 0));
			cStruct.Fields.Add(newValue21);
			GFFField newValue22 = GFFField.CreateGFFField("GMaterial", (short)this.GMaterialType.Row);
			cStruct.Fields.Add(newValue22);
			// A new GFFList is assigned to the same variable for damage reductions, so the
			// properties list already added is left untouched.
			gFFList = new GFFList();
			foreach (NWN2DmgReduction nWN2DmgReduction in this.DmgReductions)
			{
				gFFList.StructList.Add(nWN2DmgReduction.SaveToStruct());
			}
			GFFField newValue23 = GFFField.CreateGFFField("DmgReduction", gFFList);
			cStruct.Fields.Add(newValue23);
			GFFField newValue24 = GFFField.CreateGFFField("ItemCastsShadow", (byte)this.m_bCastsShadow);
			cStruct.Fields.Add(newValue24);
			GFFField newValue25 = GFFField.CreateGFFField("ItemRcvShadow", (byte)this.m_bReceivesShadow);
			cStruct.Fields.Add(newValue25);
			// Dropable and Pickpocketable are added only when the struct lacks them, so a value
			// the caller wrote earlier takes precedence over this object's flag.
			if (!cStruct.Contains("Dropable"))
			{
				GFFField newValue26 = GFFField.CreateGFFField("Dropable", (byte)(this.Droppable ? 1 : 0));
				cStruct.Fields.Add(newValue26);
			}
			if (!cStruct.Contains("Pickpocketable"))
			{
				GFFField newValue27 = GFFField.CreateGFFField("Pickpocketable", (byte)(this.Pickpocketable ? 1 : 0));
				cStruct.Fields.Add(newValue27);
			}
		}

		/// <summary>
		/// Replaces each value in this object from cStruct, using the default passed to each Safe
		/// getter when a label is missing. The two collections are cleared and refilled rather than
		/// merged.
		/// </summary>
		public void LoadFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint, ushort usResourceType)
		{
			// Sums the signed ModifyCost and the unsigned AddCost in long arithmetic, then narrows
			// the result to int. For example, ModifyCost -5 and AddCost 20 give 15.
			this.AdditionalCost = (int)(cStruct.GetIntSafe("ModifyCost", 0) + (long)((ulong)cStruct.GetDwordSafe("AddCost", 0u)));
			this.BaseItem.Row = cStruct.GetIntSafe("BaseItem", 0);
			this.Charges = cStruct.GetByteSafe("Charges", 0);
			this.Cost = cStruct.GetDwordSafe("Cost", 0u);
			this.Cursed = (cStruct.GetByteSafe("Cursed", 0) != 0);
			this.Identified = (cStruct.GetByteSafe("Identified", 0) != 0);
			this.LocalizedDescriptionIdentified = cStruct.GetExoLocStringSafe("DescIdentified");
			this.Plot = (cStruct.GetByteSafe("Plot", 0) != 0);
			GFFList listSafe = cStruct.GetListSafe("PropertiesList");
			// Cleared first so that loading replaces the list instead of appending to it.
			this.Properties.Clear();
			foreach (GFFStruct current in listSafe.StructList)
			{
				NWN2ItemPropertyInfo item = NWN2ItemPropertyInfo.CreateFromStruct(current);
				this.Properties.Add(item);
			}
			// Goes through the StackSize setter, so a stored 0 still becomes 1.
			this.StackSize = cStruct.GetWordSafe("StackSize", 1);
			this.Stolen = (cStruct.GetByteSafe("Stolen", 0) != 0);
			this.ModelPart1 = cStruct.GetByteSafe("ModelPart1", 0);
			this.ModelPart2 = cStruct.GetByteSafe("ModelPart2", 0);
			this.ModelPart3 = cStruct.GetByteSafe("ModelPart3", 0);
			// Icon is read as an untyped value and then converted, so any numeric field type
			// stored under that label is accepted. Convert.ToUInt32 throws when the value cannot
			// become a uint, such as a negative number.
			this.Icon.RowDWORD = Convert.ToUInt32(cStruct.GetValueSafe("Icon", 0u));
			// The ArmorType byte is read first and used as the default, so a struct holding only
			// ArmorType still fills ArmorRulesType. Saving writes only ArmorRulesType.
			byte byteSafe = cStruct.GetByteSafe("ArmorType", 0);
			this.ArmorRulesType.RowDWORD = (uint)cStruct.GetByteSafe("ArmorRulesType", byteSafe);
			// The resref is resolved to a SEF-type entry through the shared ResourceManager
			// instance, so the result depends on what that manager holds at load time.
			this.AppearanceSEF = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("AppearanceSEF"), ObleLorTypes.GetResourceType("SEF"));
			this.ContainerUI.RowByte = cStruct.GetByteSafe("ContainerUI", 0);
			// The byte is cast as is. A stored 2 becomes ITEMPROP_ACTIVE_EQUIPPED_OR_REPOSITORY,
			// and a byte above 2 is kept as a value with no named member.
			this.ItemPropActivePreference = (NWN2ItemTemplateData.ItemPropActivePref)cStruct.GetByteSafe("IPActPref", 0);
			this.ContainerPreference.RowByte = cStruct.GetByteSafe("ContainerPref", 0);
			// Unlike the other flags, only a stored 1 counts as true, so a byte of 2 loads as
			// false.
			this.ForceIntoPreferedContainer = (cStruct.GetByteSafe("ForceContainer", 0) == 1);
			this.GMaterialType.Row = (int)cStruct.GetShortSafe("GMaterial", 0);
			this.DmgReductions.Clear();
			foreach (GFFStruct current2 in cStruct.GetListSafe("DmgReduction").StructList)
			{
				NWN2DmgReduction item2 = NWN2DmgReduction.CreateFromStruct(current2);
				this.DmgReductions.Add(item2);
			}
			// Both shadow settings default to byte 1 when absent, and each byte is cast straight
			// to its enum.
			byte byteSafe2 = cStruct.GetByteSafe("ItemCastsShadow", 1);
			this.m_bCastsShadow = (NWN2_SHADOW_CAST)byteSafe2;
			byte byteSafe3 = cStruct.GetByteSafe("ItemRcvShadow", 1);
			this.m_bReceivesShadow = (NWN2_SHADOW_RECEIVE)byteSafe3;
			this.Droppable = (cStruct.GetByteSafe("Dropable", 0) != 0);
			this.Pickpocketable = (cStruct.GetByteSafe("Pickpocketable", 0) != 0);
		}
	}
}
