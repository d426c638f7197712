/*
 * Holds the placeable-specific settings of a template and moves them to and from a GFF struct.
 * SaveIntoGFFStruct appends one field per setting, and LoadFromGFFStruct reads the same keys back,
 * so a key renamed in one method must also be renamed in the other. Most flags are stored as bytes
 * 1 or 0, and table references as their row byte. Scripts and the appearance effect are stored as
 * resrefs, which load resolves again through the resource manager.
 */
using System;
using System.ComponentModel;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.IO.TwoDA;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.Templates
{
    [Serializable]
    public class NWN2PlaceableTemplateData
    {
        public void SaveIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// BodyBag and ContainerUI are written as the row byte of their table reference, so
			// only the row index is stored. Load sets RowByte back on the existing reference
			// objects.
			cStruct.Fields.Add(GFFField.CreateGFFField("BodyBag", BodyBag.RowByte));
            cStruct.Fields.Add(GFFField.CreateGFFField("HasInventory", HasInventory ? (byte)1 : (byte)0));

			// SafeResRef turns each script or effect entry into a resref for storage. On load the
			// resref is looked up again as an NSS or SEF resource.
			cStruct.Fields.Add(GFFField.CreateGFFField("OnInvDisturbed", ResourceEntry.SafeResRef(OnInvDisturbed)));
			cStruct.Fields.Add(GFFField.CreateGFFField("Static", Static ? (byte)1 : (byte)0));
			cStruct.Fields.Add(GFFField.CreateGFFField("Useable", Usable ? (byte)1 : (byte)0));
			// Unlike the other flags, this one is stored as an int, and LoadFromGFFStruct reads it
			// with GetIntSafe to match.
			cStruct.Fields.Add(GFFField.CreateGFFField("TalkPlayerOwn", CanTalkToNonPlayerOwnedCreatures ? 1 : 0));
			cStruct.Fields.Add(GFFField.CreateGFFField("AppearanceSEF", ResourceEntry.SafeResRef(AppearanceSEF)));
            cStruct.Fields.Add(GFFField.CreateGFFField("ContainerUI", ContainerUI.RowByte));
			// The enum and both shadow modes are cast to byte, so their values must fit in 0 to
			// 255 to round-trip.
			cStruct.Fields.Add(GFFField.CreateGFFField("DefAction", (byte)DefaultActionPreference));
            cStruct.Fields.Add(GFFField.CreateGFFField("PlcblCastsShadow", (byte)m_bCastsShadow));
            cStruct.Fields.Add(GFFField.CreateGFFField("PlcblRcvShadow", (byte)m_bReceivesShadow));
            cStruct.Fields.Add(GFFField.CreateGFFField("IsWalkable", m_bIsWalkable ? (byte)1 : (byte)0));
            cStruct.Fields.Add(GFFField.CreateGFFField("InventorySize", InventorySize));
            cStruct.Fields.Add(GFFField.CreateGFFField("DynamicCl", DynamicCollisions ? (byte)1 : (byte)0));
			cStruct.Fields.Add(GFFField.CreateGFFField("OnLeftClick", ResourceEntry.SafeResRef(OnLeftClick)));
		}

        public void LoadFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// Every read uses a Safe getter with a fallback, so a key missing from the struct
			// leaves that setting at the given default.
			BodyBag.RowByte = cStruct.GetByteSafe("BodyBag", 0);
			HasInventory = cStruct.GetByteSafe("HasInventory", 0) != 0;
			OnInvDisturbed = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnInvDisturbed"), ObleLorTypes.GetResourceType("NSS"));
			Static = cStruct.GetByteSafe("Static", 0) != 0;
			// The key is spelled Useable on both sides, even though the property is Usable.
			Usable = cStruct.GetByteSafe("Useable", 0) != 0;
			CanTalkToNonPlayerOwnedCreatures = 0 != cStruct.GetIntSafe("TalkPlayerOwn", 0);
			AppearanceSEF = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("AppearanceSEF"), ObleLorTypes.GetResourceType("SEF"));
            ContainerUI.RowByte = cStruct.GetByteSafe("ContainerUI", 0);
			DefaultActionPreference = (DefaultAction)cStruct.GetByteSafe("DefAction", 0);
			// A missing shadow field falls back to byte 1, cast straight to the enum, rather than
			// to the CAST_ANY and RECEIVE_ANY the fields start with.
			byte bTemp = cStruct.GetByteSafe("PlcblCastsShadow", 1);
			m_bCastsShadow = (NWN2_SHADOW_CAST)bTemp;
			bTemp = cStruct.GetByteSafe("PlcblRcvShadow", 1);
			m_bReceivesShadow = (NWN2_SHADOW_RECEIVE)bTemp;
			m_bIsWalkable = cStruct.GetByteSafe("IsWalkable", 0) != 0;
            // A missing InventorySize loads as 0x88, which differs from the 0x20 that a newly
            // constructed instance starts with.
            InventorySize = cStruct.GetShortSafe("InventorySize", (short)0x88);
			DynamicCollisions = cStruct.GetByteSafe("DynamicCl", 0) != 0;
			OnLeftClick = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnLeftClick"), ObleLorTypes.GetResourceType("NSS"));
		}

        public TwoDAReference BodyBag = new TwoDAReference("bodybag", "Name", true);
        public bool HasInventory;
        public IResourceEntry OnInvDisturbed;
        public bool Static;
        public bool Usable;
        public bool CanTalkToNonPlayerOwnedCreatures;
        public IResourceEntry AppearanceSEF;
        public TwoDAReference ContainerUI = new TwoDAReference("screen_container_ui", "SCREEN", false);
        public DefaultAction DefaultActionPreference;
        public NWN2_SHADOW_CAST m_bCastsShadow = NWN2_SHADOW_CAST.CAST_ANY;
        public NWN2_SHADOW_RECEIVE m_bReceivesShadow = NWN2_SHADOW_RECEIVE.RECEIVE_ANY;
        public bool m_bIsWalkable = false;
        public short InventorySize = 0x20;
        public bool DynamicCollisions;
        public IResourceEntry OnLeftClick;

        /// <summary>
        /// The value is stored as its underlying byte, so Automatic is 0 and Examine is 4, and
        /// reordering the members changes what saved data means. The attributes give the editor UI
        /// localized names.
        /// </summary>
        [TypeConverter(typeof(OEILocalization.LocalizedEnumTypeConverter)), Editor(typeof(OEILocalization.LocalizedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public enum DefaultAction
        {
            Automatic,
            Use,
            Bash,
            DisableTrap,
            Examine
        }
    }
}
