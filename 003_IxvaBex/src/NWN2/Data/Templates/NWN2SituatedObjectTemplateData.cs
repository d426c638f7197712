/*
 * Holds the template values shared by doors and placeables and moves them to and from a GFF
 * struct. The constructor picks the 2DA table behind Appearance, so a door and a placeable read
 * the same stored row number against different tables. SaveIntoGFFStruct appends one field per
 * member, writing booleans as bytes 1 or 0 and script or conversation entries as resrefs.
 * LoadFromGFFStruct reads the same labels back, turns bytes into booleans by testing for non-zero,
 * and resolves resrefs into resource entries through ResourceManager. The two methods must keep
 * their labels in step, because several labels differ from the member names (Fort, Ref, Will, HP,
 * OnDialog, KeyReqFeedback).
 */
using System;
using DaltaVex.Utils;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.IO.TwoDA;

namespace IxvaBex.NWN2.Data.Templates
{
	/// This is common template data for door instances and placeable instances
	[Serializable]
	public class NWN2SituatedObjectTemplateData
	{
		public byte AnimationState;

		/// <summary>
		/// Points into doortypes or placeables depending on the constructor argument; only its row
		/// number is stored in the GFF, as a DWORD.
		/// </summary>
		public TwoDAReference Appearance;

		public bool AutoRemoveKey;

		public byte CloseLockDC;

		public IResourceEntry Conversation;

		public short CurrentHP;

		public byte DisarmDC;

		public uint Faction;

		public byte FortitudeSave;

		public byte Hardness;

		public bool Interruptable;

		/// <summary>
		/// Starts as an empty string rather than null; on load it takes whatever GetStringSafe
		/// returns for KeyName.
		/// </summary>
		public string KeyName		= string.Empty;

		public bool KeyRequired;

		public bool Lockable;

		public bool Locked;

		public short MaxHitPoints;

		public IResourceEntry OnClosed;

		/// <summary>
		/// Stored under the GFF label OnDialog, not OnConversation, and resolved as an NSS script
		/// on load, whereas Conversation is resolved as a DLG.
		/// </summary>
		public IResourceEntry OnConversation;

		public IResourceEntry OnDamaged;

		public IResourceEntry OnDeath;

		public IResourceEntry OnDisarm;

		public IResourceEntry OnHeartbeat;
		public IResourceEntry OnLock;

		public IResourceEntry OnMeleeAttacked;

		public IResourceEntry OnOpen;

		public IResourceEntry OnSpellCastAt;

		public IResourceEntry OnTrapTriggered;

		public IResourceEntry OnUnlock;

		public IResourceEntry OnUsed;

		public IResourceEntry OnUserDefined;

		public byte OpenLockDC;

		public bool Plot;

		public byte ReflexSave;

		public bool TrapDetectable;

		public byte TrapDetectDC;

		public bool TrapDisarmable;

		public bool TrapFlag;
		public bool TrapOneShot;

		/// <summary>
		/// Row of the traps table; unlike Appearance it is written as a single byte (RowByte) and
		/// read back into Row from a byte, so the stored value stays within 0 to 255.
		/// </summary>
		public TwoDAReference TrapType = new TwoDAReference("traps", "TrapName", true);

		public bool TrapActive;

		public bool TrapRecoverable;

		public byte WillSave;

		/// <summary>
		/// Has no initializer, so it stays null until LoadFromGFFStruct sets it or a caller assigns
		/// it.
		/// </summary>
		public string KeyRequiredFeedbackMessage;

		/// The constructor for the situated object template data.
		/// The bool that determines if its a door. True == its a door.
		public NWN2SituatedObjectTemplateData(bool bDoor)
		{
			// The appearance is made on the types of object it is
			if (bDoor)
			{
				// LoadFromGFFStruct restores only the row number, so the table chosen here must
				// match the kind of object whose GFF data is later loaded into it.
				Appearance = new TwoDAReference("doortypes", "StringRefGame", true);
			}
			else
			{
				Appearance = new TwoDAReference("placeables", "StrRef", true);
			}
		}
		/// Saves the data from the template into the GFF Struct pass in.
		/// The GFF struct to save into.
		/// True when this is being saved into a UTx blueprint.  False if into a GIT.
		public void SaveIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// Fields are only appended here; nothing clears or checks what cStruct already holds.
			cStruct.Fields.Add(GFFField.CreateGFFField("AnimationState", AnimationState));
			cStruct.Fields.Add(GFFField.CreateGFFField("Appearance", Appearance.RowDWORD));
			// Booleans become byte 1 or 0; LoadFromGFFStruct reverses this with a != 0 test, so
			// any non-zero byte read back means true.
			cStruct.Fields.Add(GFFField.CreateGFFField("AutoRemoveKey", AutoRemoveKey ? ((byte)1) : ((byte)0)));
			cStruct.Fields.Add(GFFField.CreateGFFField("CloseLockDC", CloseLockDC));
			cStruct.Fields.Add(GFFField.CreateGFFField("Conversation", ResourceEntry.SafeResRef(Conversation)));
			cStruct.Fields.Add(GFFField.CreateGFFField("CurrentHP", CurrentHP));
			cStruct.Fields.Add(GFFField.CreateGFFField("DisarmDC", DisarmDC));
			cStruct.Fields.Add(GFFField.CreateGFFField("Faction", Faction));
			// FortitudeSave, ReflexSave and WillSave go under Fort, Ref and Will, and MaxHitPoints
			// under HP; LoadFromGFFStruct must read the same labels.
			cStruct.Fields.Add(GFFField.CreateGFFField("Fort", FortitudeSave));
			cStruct.Fields.Add(GFFField.CreateGFFField("Hardness", Hardness));
			cStruct.Fields.Add(GFFField.CreateGFFField("HP", MaxHitPoints));
			cStruct.Fields.Add(GFFField.CreateGFFField("Interruptable", Interruptable ? ((byte)1) : ((byte)0)));
			cStruct.Fields.Add(GFFField.CreateGFFField("KeyName", KeyName));
			cStruct.Fields.Add(GFFField.CreateGFFField("KeyRequired", KeyRequired ? ((byte)1) : ((byte)0)));
			cStruct.Fields.Add(GFFField.CreateGFFField("Lockable", Lockable ? ((byte)1) : ((byte)0)));
			cStruct.Fields.Add(GFFField.CreateGFFField("Locked", Locked ? ((byte)1) : ((byte)0)));
			cStruct.Fields.Add(GFFField.CreateGFFField("OnClosed", ResourceEntry.SafeResRef(OnClosed)));
			cStruct.Fields.Add(GFFField.CreateGFFField("OnDamaged", ResourceEntry.SafeResRef(OnDamaged)));
			cStruct.Fields.Add(GFFField.CreateGFFField("OnDeath", ResourceEntry.SafeResRef(OnDeath)));
			cStruct.Fields.Add(GFFField.CreateGFFField("OnDialog", ResourceEntry.SafeResRef(OnConversation)));
			cStruct.Fields.Add(GFFField.CreateGFFField("OnDisarm", ResourceEntry.SafeResRef(OnDisarm)));
			cStruct.Fields.Add(GFFField.CreateGFFField("OnHeartbeat", ResourceEntry.SafeResRef(OnHeartbeat)));
			cStruct.Fields.Add(GFFField.CreateGFFField("OnLock", ResourceEntry.SafeResRef(OnLock)));
			cStruct.Fields.Add(GFFField.CreateGFFField("OnMeleeAttacked", ResourceEntry.SafeResRef(OnMeleeAttacked)));
			cStruct.Fields.Add(GFFField.CreateGFFField("OnOpen", ResourceEntry.SafeResRef(OnOpen)));
			cStruct.Fields.Add(GFFField.CreateGFFField("OnSpellCastAt", ResourceEntry.SafeResRef(OnSpellCastAt)));
			cStruct.Fields.Add(GFFField.CreateGFFField("OnTrapTriggered", ResourceEntry.SafeResRef(OnTrapTriggered)));
			cStruct.Fields.Add(GFFField.CreateGFFField("OnUnlock", ResourceEntry.SafeResRef(OnUnlock)));
			cStruct.Fields.Add(GFFField.CreateGFFField("OnUsed", ResourceEntry.SafeResRef(OnUsed)));
			cStruct.Fields.Add(GFFField.CreateGFFField("OnUserDefined", ResourceEntry.SafeResRef(OnUserDefined)));
			cStruct.Fields.Add(GFFField.CreateGFFField("OpenLockDC", OpenLockDC));
			cStruct.Fields.Add(GFFField.CreateGFFField("Plot", Plot ? ((byte)1) : ((byte)0)));
			cStruct.Fields.Add(GFFField.CreateGFFField("Ref", ReflexSave));
			cStruct.Fields.Add(GFFField.CreateGFFField("TrapDetectable", TrapDetectable ? ((byte)1) : ((byte)0)));
			cStruct.Fields.Add(GFFField.CreateGFFField("TrapDetectDC", TrapDetectDC));
			cStruct.Fields.Add(GFFField.CreateGFFField("TrapDisarmable", TrapDisarmable ? ((byte)1) : ((byte)0)));
			cStruct.Fields.Add(GFFField.CreateGFFField("TrapFlag", TrapFlag ? ((byte)1) : ((byte)0)));
			cStruct.Fields.Add(GFFField.CreateGFFField("TrapOneShot", TrapOneShot ? ((byte)1) : ((byte)0)));
			cStruct.Fields.Add(GFFField.CreateGFFField("TrapType", TrapType.RowByte));
			cStruct.Fields.Add(GFFField.CreateGFFField("TrapActive", TrapActive ? ((byte)1) : ((byte)0)));
			cStruct.Fields.Add(GFFField.CreateGFFField("TrapRecoverable", TrapRecoverable ? ((byte)1) : ((byte)0)));
			// Type is always written as 0 and is not read back by LoadFromGFFStruct.
			cStruct.Fields.Add(GFFField.CreateGFFField("Type", (byte)0));
			cStruct.Fields.Add(GFFField.CreateGFFField("Will", WillSave));
			cStruct.Fields.Add(GFFField.CreateGFFField("KeyReqFeedback", KeyRequiredFeedbackMessage));
		}

		/// Loades the data from the GFF Struct into the template data
		/// The GFF struct to load from.
		/// True when this is being loaded from a UTx blueprint.  False if from a GIT.
		public void LoadFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// A missing field falls back to the default given in each call, which is 0 for nearly
			// every value. Loading an empty struct therefore gives zero DCs, zero hit points and
			// false flags, except for the two trap flags below.
			AnimationState = cStruct.GetByteSafe("AnimationState", 0);
			// Only the row is restored; the table it refers to was fixed by the constructor.
			this.Appearance.RowDWORD = cStruct.GetDwordSafe("Appearance", 0);
			AutoRemoveKey = cStruct.GetByteSafe("AutoRemoveKey", 0) != 0;
			CloseLockDC = cStruct.GetByteSafe("CloseLockDC", 0);
			// Conversation is looked up as a DLG resource and every event script below as NSS;
			// each resref read from the struct is passed to ResourceManager, and the entry it
			// returns is kept on this object.
			Conversation = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("Conversation"), ObleLorTypes.GetResourceType("DLG"));
			CurrentHP = cStruct.GetShortSafe("CurrentHP", 0);
			DisarmDC = cStruct.GetByteSafe("DisarmDC", 0);
			Faction = cStruct.GetDwordSafe("Faction", 0);
			FortitudeSave = cStruct.GetByteSafe("Fort", 0);
			Hardness = cStruct.GetByteSafe("Hardness", 0);
			MaxHitPoints = cStruct.GetShortSafe("HP", 0);
			Interruptable = cStruct.GetByteSafe("Interruptable", 0) != 0;
			KeyName = cStruct.GetStringSafe("KeyName");
			KeyRequired = cStruct.GetByteSafe("KeyRequired", 0) != 0;
			Lockable = cStruct.GetByteSafe("Lockable", 0) != 0;
			Locked = cStruct.GetByteSafe("Locked", 0) != 0;
			OnClosed = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnClosed"), ObleLorTypes.GetResourceType("NSS"));
			OnConversation = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnDialog"), ObleLorTypes.GetResourceType("NSS"));
			OnDamaged = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnDamaged"), ObleLorTypes.GetResourceType("NSS"));
			OnDeath = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnDeath"), ObleLorTypes.GetResourceType("NSS"));
			OnDisarm = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnDisarm"), ObleLorTypes.GetResourceType("NSS"));
			OnHeartbeat = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnHeartbeat"), ObleLorTypes.GetResourceType("NSS"));
			OnLock = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnLock"), ObleLorTypes.GetResourceType("NSS"));
			OnMeleeAttacked = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnMeleeAttacked"), ObleLorTypes.GetResourceType("NSS"));
			OnOpen = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnOpen"), ObleLorTypes.GetResourceType("NSS"));
			OnSpellCastAt = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnSpellCastAt"), ObleLorTypes.GetResourceType("NSS"));
			OnTrapTriggered = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnTrapTriggered"), ObleLorTypes.GetResourceType("NSS"));
			OnUnlock = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnUnlock"), ObleLorTypes.GetResourceType("NSS"));
			OnUsed = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnUsed"), ObleLorTypes.GetResourceType("NSS"));
			OnUserDefined = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("OnUserDefined"), ObleLorTypes.GetResourceType("NSS"));
			OpenLockDC = cStruct.GetByteSafe("OpenLockDC", 0);
			Plot = cStruct.GetByteSafe("Plot", 0) != 0;
			ReflexSave = cStruct.GetByteSafe("Ref", 0);
			TrapDetectable = cStruct.GetByteSafe("TrapDetectable", 0) != 0;
			TrapDetectDC = cStruct.GetByteSafe("TrapDetectDC", 0);
			TrapDisarmable = cStruct.GetByteSafe("TrapDisarmable", 0) != 0;
			TrapFlag = cStruct.GetByteSafe("TrapFlag", 0) != 0;
			TrapOneShot = cStruct.GetByteSafe("TrapOneShot", 0) != 0;
			// Read as a byte and assigned to Row, mirroring the RowByte written on save.
			TrapType.Row = cStruct.GetByteSafe("TrapType", 0);
			// TrapActive and TrapRecoverable default to 1 when absent, so a struct without them
			// loads as an active, recoverable trap, even though a freshly constructed object has
			// both set to false.
			TrapActive = cStruct.GetByteSafe("TrapActive", 1) != 0;
			TrapRecoverable = cStruct.GetByteSafe("TrapRecoverable", 1) != 0;
			WillSave = cStruct.GetByteSafe("Will", 0);
			this.KeyRequiredFeedbackMessage = cStruct.GetStringSafe("KeyReqFeedback");
		}
	}
}
