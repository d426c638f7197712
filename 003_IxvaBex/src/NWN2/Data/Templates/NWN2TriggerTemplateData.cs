
/*
 * Holds the trigger-specific template values as public fields and converts them to and from a GFF
 * struct. SaveIntoGFFStruct appends one field per value in a fixed order, turning flags into byte
 * 0/1, table references into row numbers and scripts into resrefs. LoadFromGFFStruct reads the
 * same labels back, falling back to a default when a field is absent. NWN2TriggerTemplate exposes
 * these fields as properties and clones the whole object when copying.
 */
namespace IxvaBex.NWN2.Data.Templates
{
	[global::System.SerializableAttribute]
	public class NWN2TriggerTemplateData
	{
		/// <summary>
		/// The three TwoDAReference fields keep the table and column given here for the object's
		/// whole life. Loading only sets their row, and never replaces the objects.
		/// </summary>
		public DaltaVex.IO.TwoDA.TwoDAReference Cursor = new DaltaVex.IO.TwoDA.TwoDAReference("cursors", "Label", false);

		public string LinkedTo = global::System.String.Empty;

		public global::DaltaVex.IO.TwoDA.TwoDAReference LoadScreen = new global::DaltaVex.IO.TwoDA.TwoDAReference("loadscreens", "StrRef", true);

		public global::DaltaVex.IO.TwoDA.TwoDAReference TrapType = new global::DaltaVex.IO.TwoDA.TwoDAReference("traps", "TrapName", true);

		public bool AutoRemoveKey;

		public byte DisarmDC;

		public uint FactionID;

		public float HighlightHeight;

		public global::IxvaBex.NWN2.Data.Templates.DoorTransitionType LinkedToType;

		public global::DaltaVex.IO.IResourceEntry OnClick;

		public global::DaltaVex.IO.IResourceEntry OnDisarm;

		public global::DaltaVex.IO.IResourceEntry OnTrapTriggered;

		public global::DaltaVex.IO.IResourceEntry OnHeartbeat;

		public global::DaltaVex.IO.IResourceEntry OnEnter;

		public global::DaltaVex.IO.IResourceEntry OnExit;

		public global::DaltaVex.IO.IResourceEntry OnUserDefined;

		public bool TrapDetectable;

		public byte TrapDetectDC;

		public bool TrapDisarmable;

		public bool TrapFlag;

		public bool TrapOneShot;

		public bool PartyTransition;

		public global::IxvaBex.NWN2.Data.Templates.TriggerResultType TriggerType;

		public bool TrapRecoverable;

		public void SaveIntoGFFStruct(global::DaltaVex.IO.GFF.GFFStruct cStruct, bool bIsBlueprint)
		{
			// Flags are stored as byte 0 or 1. For example, AutoRemoveKey true is written as byte
			// 1, and on load any nonzero byte counts as true.
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("AutoRemoveKey", (object)((byte)((!AutoRemoveKey) ? 0 : 1))));
			// Cursor and TrapType are saved as byte rows, and LoadScreen as a 16-bit word row.
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("Cursor", (object)Cursor.RowByte));
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("DisarmDC", (object)DisarmDC));
			// Several labels differ from the member names: Faction, LinkedToFlags, LoadScreenID,
			// the Script* names and Type. LoadFromGFFStruct uses the same labels, so a label must
			// change in both methods to keep a save/load round trip.
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("Faction", (object)FactionID));
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("HighlightHeight", (object)HighlightHeight));
			// KeyName is always written as an empty string and PartyRequired always as 0;
			// LoadFromGFFStruct reads neither field.
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("KeyName", (object)global::System.String.Empty));
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("LinkedTo", (object)LinkedTo));
			// The enum is narrowed to a byte here and cast back on load. C# accepts any byte into
			// the enum, even one that names no member.
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("LinkedToFlags", (object)((byte)LinkedToType)));
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("LoadScreenID", (object)LoadScreen.RowWORD));
			// Each script entry is reduced to a resref through ResourceEntry.SafeResRef, and
			// loading rebuilds the entry from that resref and the NSS type.
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("OnClick", (object)global::DaltaVex.IO.ResourceEntry.SafeResRef(OnClick)));
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("OnDisarm", (object)global::DaltaVex.IO.ResourceEntry.SafeResRef(OnDisarm)));
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("OnTrapTriggered", (object)global::DaltaVex.IO.ResourceEntry.SafeResRef(OnTrapTriggered)));
			 cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("PartyRequired", (object)((byte)0)));
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("ScriptHeartbeat", (object)global::DaltaVex.IO.ResourceEntry.SafeResRef(OnHeartbeat)));
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("ScriptOnEnter", (object)global::DaltaVex.IO.ResourceEntry.SafeResRef(OnEnter)));
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("ScriptOnExit", (object)global::DaltaVex.IO.ResourceEntry.SafeResRef(OnExit)));
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("ScriptUserDefine", (object)global::DaltaVex.IO.ResourceEntry.SafeResRef(OnUserDefined)));
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("TrapDetectable", (object)((byte)((!TrapDetectable) ? 0 : 1))));
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("TrapDetectDC", (object)TrapDetectDC));
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("TrapDisarmable", (object)((byte)((!TrapDisarmable) ? 0 : 1))));
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("TrapFlag", (object)((byte)((!TrapFlag) ? 0 : 1))));
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("TrapOneShot", (object)((byte)((!TrapOneShot) ? 0 : 1))));
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("TrapType", (object)TrapType.RowByte));
			// Type is written as an int. PartyTransition below is an int too, because its
			// conditional yields an int rather than a byte, and the loader reads both with
			// GetIntSafe.
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("Type", (object)((int)TriggerType)));
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("TrapRecoverable", (object)((byte)((!TrapRecoverable) ? 0 : 1))));
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("PartyTransition", (object)((!PartyTransition) ? 0 : 1)));
		}

		public void LoadFromGFFStruct(global::DaltaVex.IO.GFF.GFFStruct cStruct, bool bIsBlueprint)
		{
			// Each numeric or flag read supplies a default for a missing field: zero or false,
			// except DisarmDC (1) and TrapRecoverable (true).
			AutoRemoveKey = cStruct.GetByteSafe("AutoRemoveKey", (byte)0) != 0;
			Cursor.RowByte = cStruct.GetByteSafe("Cursor", (byte)0);
			DisarmDC = cStruct.GetByteSafe("DisarmDC", (byte)1);
			FactionID = cStruct.GetDwordSafe("Faction", 0u);
			HighlightHeight = cStruct.GetFloatSafe("HighlightHeight", 0f);
			LinkedTo = cStruct.GetStringSafe("LinkedTo");
			LinkedToType = (global::IxvaBex.NWN2.Data.Templates.DoorTransitionType)cStruct.GetByteSafe("LinkedToFlags", (byte)0);
			LoadScreen.RowWORD = cStruct.GetWordSafe("LoadScreenID", (ushort)0);
			// Script entries are looked up in the ResourceManager singleton, so the result depends
			// on what that manager holds at load time.
			OnClick = global::DaltaVex.IO.ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnClick"), global::DaltaVex.Utils.ObleLorTypes.GetResourceType("NSS"));
			OnDisarm = global::DaltaVex.IO.ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnDisarm"), global::DaltaVex.Utils.ObleLorTypes.GetResourceType("NSS"));
			OnTrapTriggered = global::DaltaVex.IO.ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnTrapTriggered"), global::DaltaVex.Utils.ObleLorTypes.GetResourceType("NSS"));
			OnHeartbeat = global::DaltaVex.IO.ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("ScriptHeartbeat"), global::DaltaVex.Utils.ObleLorTypes.GetResourceType("NSS"));
			OnEnter = global::DaltaVex.IO.ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("ScriptOnEnter"), global::DaltaVex.Utils.ObleLorTypes.GetResourceType("NSS"));
			OnExit = global::DaltaVex.IO.ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("ScriptOnExit"), global::DaltaVex.Utils.ObleLorTypes.GetResourceType("NSS"));
			OnUserDefined = global::DaltaVex.IO.ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("ScriptUserDefine"), global::DaltaVex.Utils.ObleLorTypes.GetResourceType("NSS"));
			TrapDetectable = cStruct.GetByteSafe("TrapDetectable", (byte)0) != 0;
			TrapDetectDC = cStruct.GetByteSafe("TrapDetectDC", (byte)0);
			TrapDisarmable = cStruct.GetByteSafe("TrapDisarmable", (byte)0) != 0;
			TrapFlag = cStruct.GetByteSafe("TrapFlag", (byte)0) != 0;
			TrapOneShot = cStruct.GetByteSafe("TrapOneShot", (byte)0) != 0;
			TrapType.RowByte = cStruct.GetByteSafe("TrapType", (byte)0);
			TriggerType = (global::IxvaBex.NWN2.Data.Templates.TriggerResultType)cStruct.GetIntSafe("Type", 0);
			PartyTransition = cStruct.GetIntSafe("PartyTransition", 0) != 0;
			TrapRecoverable = cStruct.GetByteSafe("TrapRecoverable", (byte)1) != 0;
		}
	}
}
