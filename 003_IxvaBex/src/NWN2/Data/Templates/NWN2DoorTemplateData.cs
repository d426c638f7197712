/*
 * Copies door template settings into and out of a GFF struct, one named field at a time.
 * SaveIntoGFFStruct appends a field for each setting. LoadFromGFFStruct reads each field back
 * under the same key, using a default when the field is absent. The two 2DA references, the
 * linked-to string and the two shadow settings live in the Data region, but both methods read and
 * write them just like the public fields above.
 */
using System;
using DaltaVex.Utils;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.IO.TwoDA;

namespace IxvaBex.NWN2.Data.Templates
{
	#region NWN2DoorTemplateData
	/// <summary>
	/// Holds the door-specific data read from and written to a GFF struct.
	/// </summary>
	[Serializable]
	public class NWN2DoorTemplateData
	{
		#region Properties
		public DoorTransitionType LinkedToType;
		public IResourceEntry OnFailToOpen;
		public bool PartyTransition;
		public bool CanTalkToNonPlayerOwnedCreatures;
		public bool bStatic;
		public bool InvisibleTransition;
		public IResourceEntry OnClick;
		#endregion

		/// <summary>
		/// Saves the object into a GFF strct.
		/// </summary>
		/// <param name="cStruct">The struct to save into.</param>
		/// <param name="bIsBlueprint">True if the object is being saved as a UTD, false otherwise.</param>
		public void SaveIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// Only the row number of each 2DA reference is stored: a byte here and a WORD for the
			// load screen. Loading sets the same row property back.
			cStruct.Fields.Add(GFFField.CreateGFFField(OEIGFFDefines.GenericType, this.GenericType.RowByte));
			cStruct.Fields.Add(GFFField.CreateGFFField(OEIGFFDefines.LinkedTo, this.LinkedTo));
			// The transition type is narrowed to a byte, so its enum values must fit in 0–255 to
			// round-trip.
			cStruct.Fields.Add(GFFField.CreateGFFField(OEIGFFDefines.LinkedToFlags, (byte) this.LinkedToType));
			cStruct.Fields.Add(GFFField.CreateGFFField(OEIGFFDefines.LoadScreenID, this.LoadScreen.RowWORD));
			// Script entries are written as resrefs through SafeResRef. On load they are resolved
			// again as NSS resources.
			cStruct.Fields.Add(GFFField.CreateGFFField(OEIGFFDefines.OnFailToOpen, ResourceEntry.SafeResRef(this.OnFailToOpen)));
			// Booleans are written as int 1 or 0. Loading treats any nonzero int as true.
			cStruct.Fields.Add(GFFField.CreateGFFField(OEIGFFDefines.PartyTransition, this.PartyTransition ? 1 : 0));
			// These literal keys must match the ones in LoadFromGFFStruct exactly, or the value
			// falls back to its default on reload.
			cStruct.Fields.Add(GFFField.CreateGFFField("TalkPlayerOwn", this.CanTalkToNonPlayerOwnedCreatures ? 1 : 0)); 
			cStruct.Fields.Add(GFFField.CreateGFFField(OEIGFFDefines.Static, this.bStatic ? 1 : 0));
			cStruct.Fields.Add(GFFField.CreateGFFField("InvTrans", this.InvisibleTransition ? 1 : 0));
			// The shadow enums are stored as single bytes, so their values must fit in a byte.
			cStruct.Fields.Add(GFFField.CreateGFFField("DoorCastsShadow", (byte) this.m_bCastsShadow));
			cStruct.Fields.Add(GFFField.CreateGFFField("DoorRcvShadow", (byte) this.m_bReceivesShadow));
			cStruct.Fields.Add(GFFField.CreateGFFField("OnClick", ResourceEntry.SafeResRef(this.OnClick)));
		}

		/// <summary>
		/// Reads data from the GFF struct and stores it.
		/// </summary>
		/// <param name="cStruct">The struct to read from.</param>
		/// <param name="bIsBlueprint">True if the object is being read from a UTD, false otherwise.</param>
		public void LoadFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// A missing GenericType field leaves row 0, and a missing LoadScreenID also gives 0.
			this.GenericType.RowByte = cStruct.GetByteSafe(OEIGFFDefines.GenericType, (byte)0);
			this.LinkedTo = cStruct.GetStringSafe(OEIGFFDefines.LinkedTo);
			LinkedToType = (DoorTransitionType)cStruct.GetByteSafe(OEIGFFDefines.LinkedToFlags, (byte)0);
			this.LoadScreen.RowWORD = cStruct.GetWordSafe(OEIGFFDefines.LoadScreenID, 0);
			this.OnFailToOpen = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe(OEIGFFDefines.OnFailToOpen), ObleLorTypes.GetResourceType("NSS"));
			this.PartyTransition = cStruct.GetIntSafe(OEIGFFDefines.PartyTransition, 0) != 0;
			this.CanTalkToNonPlayerOwnedCreatures = cStruct.GetIntSafe("TalkPlayerOwn", 0) != 0;
			this.bStatic = cStruct.GetIntSafe(OEIGFFDefines.Static, 0) != 0;
			this.InvisibleTransition = cStruct.GetIntSafe("InvTrans", 0) != 0;
			// Unlike the other byte fields, a missing shadow field defaults to 1 rather than 0.
			this.m_bCastsShadow = (NWN2_SHADOW_CAST) cStruct.GetByteSafe("DoorCastsShadow", (byte)1);
			this.m_bReceivesShadow = (NWN2_SHADOW_RECEIVE) cStruct.GetByteSafe("DoorRcvShadow", (byte)1);
			this.OnClick = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnClick"), ObleLorTypes.GetResourceType("NSS"));
		}

		#region Data
		/// <summary>
		/// Initialized at construction so LoadFromGFFStruct can assign RowByte and RowWORD directly
		/// without null checks.
		/// </summary>
		public TwoDAReference GenericType = new TwoDAReference("genericdoors", OEIGFFDefines.StrRef, true);
		public String LinkedTo = String.Empty;
		public TwoDAReference LoadScreen = new TwoDAReference("loadscreens", OEIGFFDefines.StrRef, true);
		public NWN2_SHADOW_CAST m_bCastsShadow = NWN2_SHADOW_CAST.CAST_ANY;
		public NWN2_SHADOW_RECEIVE m_bReceivesShadow = NWN2_SHADOW_RECEIVE.RECEIVE_ANY;

		#endregion
	}
	#endregion
}
