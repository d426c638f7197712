// Stand-in for the game's native rules library (NWN2RulesLibPINVOKE, the entry points behind the SWIG classes of IxvaBex.NWN2.Rules).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace IxvaBex.NWN2.Rules
{
	/// <summary>
	/// Holds what the toolset gives it and invents no game data. Native objects are entries of a table keyed by their
	/// handles; handle zero holds the library's globals. A field, or a SetX/GetX pair, stores its value in its object's
	/// entry and reads it back; a member object or a returned reference is an entry of its own, made on first use; a
	/// value returned by copy is a new entry; the rules' classes and spells are the rows of the game's classes and spells
	/// tables (a class casts spells, and memorizes them, where its row says 1); any other call answers its type's default.
	/// </summary>
	public static class NWN2RulesLibPINVOKE
	{
		/// <summary>
		/// A native error waits here until the wrapper rethrows it; the stand-in raises none.
		/// </summary>
		public static class SWIGPendingException
		{
			/// <summary>
			/// SWIG's generated class keeps a pending exception per thread, set when a native call
			/// fails, and Pending is true while one is waiting. In this stub Pending is always
			/// false, so the wrappers never rethrow a native error.
			/// </summary>
			public static bool Pending => false;

			/// <summary>
			/// SWIG's Retrieve hands back the waiting exception and clears it. In this stub it
			/// always gives null, because nothing is ever stored to be retrieved.
			/// </summary>
			public static Exception Retrieve() => null;
		}

		private static readonly Dictionary<IntPtr, Dictionary<string, object>> objects = new Dictionary<IntPtr, Dictionary<string, object>> { [IntPtr.Zero] = new Dictionary<string, object>() };
		private static long lastHandle;

		/// <summary>
		/// A new object, or a copy of an object's values (its member objects are made anew on first use).
		/// </summary>
		private static IntPtr New(IntPtr copyOf = default(IntPtr))
		{
			lock (objects)
			{
				IntPtr handle = new IntPtr(++lastHandle);
				objects[handle] = copyOf != IntPtr.Zero && objects.TryGetValue(copyOf, out var from) ? from.Where(e => !e.Key.StartsWith("&")).ToDictionary(e => e.Key, e => e.Value) : new Dictionary<string, object>();
				return handle;
			}
		}

		/// <summary>
		/// Removes an object and its member objects.
		/// </summary>
		private static void Delete(HandleRef handle)
		{
			lock (objects)
			{
				if (handle.Handle == IntPtr.Zero || !objects.TryGetValue(handle.Handle, out var fields))
					return;
				objects.Remove(handle.Handle);
				foreach (var e in fields.Where(e => e.Key.StartsWith("&")))
					Delete(new HandleRef(null, (IntPtr)e.Value));
			}
		}

		private static string Key(string name, object[] keys) => keys.Length == 0 ? name : name + "|" + string.Join("|", keys.Select(k => k is HandleRef r ? r.Handle : k));

		private static void Put(IntPtr handle, string name, object value, params object[] keys)
		{
			lock (objects)
				if (objects.TryGetValue(handle, out var fields))
					fields[Key(name, keys)] = value is HandleRef r ? r.Handle : value;
		}

		private static T Get<T>(IntPtr handle, string name, params object[] keys)
		{
			lock (objects)
				return objects.TryGetValue(handle, out var fields) && fields.TryGetValue(Key(name, keys), out var value) ? (T)value : default(T);
		}

		/// <summary>
		/// The member object (or referenced object) that an object holds under this name and keys.
		/// </summary>
		private static IntPtr Child(IntPtr handle, string name, params object[] keys)
		{
			lock (objects)
			{
				if (!objects.TryGetValue(handle, out var fields))
					return IntPtr.Zero;
				string key = "&" + Key(name, keys);
				if (!fields.TryGetValue(key, out var child))
					fields[key] = child = New();
				return (IntPtr)child;
			}
		}

		/// <summary>
		/// The object for a row of a game table (a class, a spell), made on first use with the values that row gives.
		/// </summary>
		private static IntPtr Row(IntPtr handle, string name, int row, Action<IntPtr> fill)
		{
			lock (objects)
			{
				bool made = objects.TryGetValue(handle, out var fields) && !fields.ContainsKey("&" + Key(name, new object[] { row }));
				IntPtr child = Child(handle, name, row);
				if (made)
					fill(child);
				return child;
			}
		}

		/// <summary>
		/// The game's 2DA tables, which the native library reads through the toolset's resource manager: here the
		/// toolset's own table manager (DaltaVex's TwoDAManager, found at run time, as DaltaVex references this library).
		/// </summary>
		private static object Table(string table)
		{
			Type manager = Type.GetType("DaltaVex.IO.TwoDA.TwoDAManager, DaltaVex");
			return manager?.GetMethod("Get", new[] { typeof(string) }).Invoke(manager.GetField("Instance").GetValue(null), new object[] { table });
		}

		private static int Rows(string table)
		{
			object file = Table(table);
			return file == null ? 0 : (int)file.GetType().GetProperty("RowCount").GetValue(file);
		}

		private static string Cell(string table, string column, int row)
		{
			object file = Table(table);
			object cells = file?.GetType().GetProperty("Item", new[] { typeof(string) }).GetValue(file, new object[] { column });
			return (string)cells?.GetType().GetProperty("Item", new[] { typeof(int) }).GetValue(cells, new object[] { row });
		}

		public static void delete_C2DA(HandleRef a) => Delete(a);
		public static IntPtr new_C2DA__SWIG_0(HandleRef a, HandleRef b, int c) => New();
		public static IntPtr new_C2DA__SWIG_1(HandleRef a) => New();
		public static int C2DA_GetCExoStringEntry__SWIG_0(HandleRef a, int b, int c, HandleRef d) => default;
		public static int C2DA_GetCExoStringEntry__SWIG_1(HandleRef a, string b, string c, HandleRef d) => default;
		public static int C2DA_GetCExoStringEntry__SWIG_2(HandleRef a, int b, string c, HandleRef d) => default;
		public static int C2DA_GetCExoStringEntry__SWIG_3(HandleRef a, string b, int c, HandleRef d) => default;
		public static int C2DA_SetCExoStringEntry__SWIG_0(HandleRef a, int b, int c, HandleRef d) => default;
		public static int C2DA_SetCExoStringEntry__SWIG_1(HandleRef a, string b, string c, HandleRef d) => default;
		public static int C2DA_SetCExoStringEntry__SWIG_2(HandleRef a, int b, string c, HandleRef d) => default;
		public static int C2DA_SetCExoStringEntry__SWIG_3(HandleRef a, string b, int c, HandleRef d) => default;
		public static int C2DA_GetFLOATEntry__SWIG_0(HandleRef a, int b, int c, HandleRef d) => default;
		public static int C2DA_GetFLOATEntry__SWIG_1(HandleRef a, string b, string c, HandleRef d) => default;
		public static int C2DA_GetFLOATEntry__SWIG_2(HandleRef a, int b, string c, HandleRef d) => default;
		public static int C2DA_GetFLOATEntry__SWIG_3(HandleRef a, string b, int c, HandleRef d) => default;
		public static int C2DA_SetFLOATEntry__SWIG_0(HandleRef a, int b, int c, float d) => default;
		public static int C2DA_SetFLOATEntry__SWIG_1(HandleRef a, string b, string c, float d) => default;
		public static int C2DA_SetFLOATEntry__SWIG_2(HandleRef a, int b, string c, float d) => default;
		public static int C2DA_SetFLOATEntry__SWIG_3(HandleRef a, string b, int c, float d) => default;
		public static int C2DA_GetINTEntry__SWIG_0(HandleRef a, int b, int c, HandleRef d) => default;
		public static int C2DA_GetINTEntry__SWIG_1(HandleRef a, string b, string c, HandleRef d) => default;
		public static int C2DA_GetINTEntry__SWIG_2(HandleRef a, int b, string c, HandleRef d) => default;
		public static int C2DA_GetINTEntry__SWIG_3(HandleRef a, string b, int c, HandleRef d) => default;
		public static int C2DA_GetINTEntryFromStrMap(HandleRef a, int b, string c, HandleRef d, HandleRef e, int f, int g) => default;
		public static int C2DA_SetINTEntry__SWIG_0(HandleRef a, int b, int c, int d) => default;
		public static int C2DA_SetINTEntry__SWIG_1(HandleRef a, string b, string c, int d) => default;
		public static int C2DA_SetINTEntry__SWIG_2(HandleRef a, int b, string c, int d) => default;
		public static int C2DA_SetINTEntry__SWIG_3(HandleRef a, string b, int c, int d) => default;
		public static int C2DA_SetBlankEntry__SWIG_0(HandleRef a, int b, int c) => default;
		public static int C2DA_SetBlankEntry__SWIG_1(HandleRef a, string b, string c) => default;
		public static int C2DA_SetBlankEntry__SWIG_2(HandleRef a, int b, string c) => default;
		public static int C2DA_SetBlankEntry__SWIG_3(HandleRef a, string b, int c) => default;
		public static int C2DA_GetNumColumns(HandleRef a) => default;
		public static int C2DA_GetNumRows(HandleRef a) => default;
		public static int C2DA_Load2DArray(HandleRef a) => default;
		public static void C2DA_Unload2DArray(HandleRef a) { }
		public static int C2DA_GetColumnIndex__SWIG_0(HandleRef a, HandleRef b) => default;
		public static int C2DA_GetColumnIndex__SWIG_1(HandleRef a, string b) => default;
		public static int C2DA_HasColumnName__SWIG_0(HandleRef a, HandleRef b) => default;
		public static int C2DA_HasColumnName__SWIG_1(HandleRef a, string b) => default;
		public static void delete_CCombatInformation(HandleRef a) => Delete(a);
		public static IntPtr new_CCombatInformation() => New();
		public static void CCombatInformation_Reset(HandleRef a) { }
		public static void CCombatInformation_SetNumAttacks(HandleRef a, byte b) => Put(a.Handle, "CCombatInformation_NumAttacks", b);
		public static byte CCombatInformation_GetNumAttacks(HandleRef a) => Get<byte>(a.Handle, "CCombatInformation_NumAttacks");
		public static void CCombatInformation_SetSpellResistance(HandleRef a, byte b) => Put(a.Handle, "CCombatInformation_SpellResistance", b);
		public static byte CCombatInformation_GetSpellResistance(HandleRef a) => Get<byte>(a.Handle, "CCombatInformation_SpellResistance");
		public static void CCombatInformation_SetArcaneSpellFailure(HandleRef a, byte b) => Put(a.Handle, "CCombatInformation_ArcaneSpellFailure", b);
		public static byte CCombatInformation_GetArcaneSpellFailure(HandleRef a) => Get<byte>(a.Handle, "CCombatInformation_ArcaneSpellFailure");
		public static void CCombatInformation_SetArmorCheckPenalty(HandleRef a, byte b) => Put(a.Handle, "CCombatInformation_ArmorCheckPenalty", b);
		public static byte CCombatInformation_GetArmorCheckPenalty(HandleRef a) => Get<byte>(a.Handle, "CCombatInformation_ArmorCheckPenalty");
		public static void CCombatInformation_SetUnarmedDamageDice(HandleRef a, byte b) => Put(a.Handle, "CCombatInformation_UnarmedDamageDice", b);
		public static byte CCombatInformation_GetUnarmedDamageDice(HandleRef a) => Get<byte>(a.Handle, "CCombatInformation_UnarmedDamageDice");
		public static void CCombatInformation_SetUnarmedDamageDie(HandleRef a, byte b) => Put(a.Handle, "CCombatInformation_UnarmedDamageDie", b);
		public static byte CCombatInformation_GetUnarmedDamageDie(HandleRef a) => Get<byte>(a.Handle, "CCombatInformation_UnarmedDamageDie");
		public static void CCombatInformation_SetCreatureDamageDice(HandleRef a, byte b, byte c) => Put(a.Handle, "CCombatInformation_CreatureDamageDice", c, b);
		public static byte CCombatInformation_GetCreatureDamageDice(HandleRef a, byte b) => Get<byte>(a.Handle, "CCombatInformation_CreatureDamageDice", b);
		public static void CCombatInformation_SetCreatureDamageDie(HandleRef a, byte b, byte c) => Put(a.Handle, "CCombatInformation_CreatureDamageDie", c, b);
		public static byte CCombatInformation_GetCreatureDamageDie(HandleRef a, byte b) => Get<byte>(a.Handle, "CCombatInformation_CreatureDamageDie", b);
		public static void CCombatInformation_SetCreatureDamageModifier(HandleRef a, byte b, byte c) { }
		public static sbyte CCombatInformation_GetCreatureDamageModifier(HandleRef a, sbyte b) => default;
		public static void CCombatInformation_SetOnHandCriticalHitRange(HandleRef a, byte b) => Put(a.Handle, "CCombatInformation_OnHandCriticalHitRange", b);
		public static byte CCombatInformation_GetOnHandCriticalHitRange(HandleRef a) => Get<byte>(a.Handle, "CCombatInformation_OnHandCriticalHitRange");
		public static void CCombatInformation_SetOnHandCriticalHitMultiplier(HandleRef a, byte b) => Put(a.Handle, "CCombatInformation_OnHandCriticalHitMultiplier", b);
		public static byte CCombatInformation_GetOnHandCriticalHitMultiplier(HandleRef a) => Get<byte>(a.Handle, "CCombatInformation_OnHandCriticalHitMultiplier");
		public static void CCombatInformation_SetOnHandAttackModifier(HandleRef a, sbyte b) => Put(a.Handle, "CCombatInformation_OnHandAttackModifier", b);
		public static sbyte CCombatInformation_GetOnHandAttackModifier(HandleRef a) => Get<sbyte>(a.Handle, "CCombatInformation_OnHandAttackModifier");
		public static void CCombatInformation_SetOnHandDamageModifier(HandleRef a, sbyte b) => Put(a.Handle, "CCombatInformation_OnHandDamageModifier", b);
		public static sbyte CCombatInformation_GetOnHandDamageModifier(HandleRef a) => Get<sbyte>(a.Handle, "CCombatInformation_OnHandDamageModifier");
		public static void CCombatInformation_SetOffHandCriticalHitRange(HandleRef a, byte b) => Put(a.Handle, "CCombatInformation_OffHandCriticalHitRange", b);
		public static byte CCombatInformation_GetOffHandCriticalHitRange(HandleRef a) => Get<byte>(a.Handle, "CCombatInformation_OffHandCriticalHitRange");
		public static void CCombatInformation_SetOffHandCriticalHitMultiplier(HandleRef a, byte b) => Put(a.Handle, "CCombatInformation_OffHandCriticalHitMultiplier", b);
		public static byte CCombatInformation_GetOffHandCriticalHitMultiplier(HandleRef a) => Get<byte>(a.Handle, "CCombatInformation_OffHandCriticalHitMultiplier");
		public static void CCombatInformation_SetOffHandAttackModifier(HandleRef a, sbyte b) => Put(a.Handle, "CCombatInformation_OffHandAttackModifier", b);
		public static sbyte CCombatInformation_GetOffHandAttackModifier(HandleRef a) => Get<sbyte>(a.Handle, "CCombatInformation_OffHandAttackModifier");
		public static void CCombatInformation_SetOffHandDamageModifier(HandleRef a, sbyte b) => Put(a.Handle, "CCombatInformation_OffHandDamageModifier", b);
		public static sbyte CCombatInformation_GetOffHandDamageModifier(HandleRef a) => Get<sbyte>(a.Handle, "CCombatInformation_OffHandDamageModifier");
		public static void CCombatInformation_SetOnHandObject(HandleRef a, uint b) => Put(a.Handle, "CCombatInformation_OnHandObject", b);
		public static uint CCombatInformation_GetOnHandObject(HandleRef a) => Get<uint>(a.Handle, "CCombatInformation_OnHandObject");
		public static void CCombatInformation_SetOffHandObject(HandleRef a, uint b) => Put(a.Handle, "CCombatInformation_OffHandObject", b);
		public static uint CCombatInformation_GetOffHandObject(HandleRef a) => Get<uint>(a.Handle, "CCombatInformation_OffHandObject");
		public static int CCombatInformation_GetOnHandWeaponEquipped(HandleRef a) => default;
		public static void CCombatInformation_SetOffHandWeaponEquipped(HandleRef a, int b) => Put(a.Handle, "CCombatInformation_OffHandWeaponEquipped", b);
		public static int CCombatInformation_GetOffHandWeaponEquipped(HandleRef a) => Get<int>(a.Handle, "CCombatInformation_OffHandWeaponEquipped");
		public static void CCombatInformation_SetOffHandShieldEquipped(HandleRef a, int b) => Put(a.Handle, "CCombatInformation_OffHandShieldEquipped", b);
		public static int CCombatInformation_GetOffHandShieldEquipped(HandleRef a) => Get<int>(a.Handle, "CCombatInformation_OffHandShieldEquipped");
		public static void CCombatInformation_SetRangedWeaponEquipped(HandleRef a, int b) => Put(a.Handle, "CCombatInformation_RangedWeaponEquipped", b);
		public static int CCombatInformation_GetRangedWeaponEquipped(HandleRef a) => Get<int>(a.Handle, "CCombatInformation_RangedWeaponEquipped");
		public static int CCombatInformation_GetIsUnarmed(HandleRef a) => default;
		public static int CCombatInformation_GetArmorRank(HandleRef a) => Get<int>(a.Handle, "CCombatInformation_ArmorRank");
		public static void CCombatInformation_SetArmorRank(HandleRef a, int b) => Put(a.Handle, "CCombatInformation_ArmorRank", b);
		public static int CCombatInformation_GetIsDualWielding(HandleRef a) => default;
		public static IntPtr CCombatInformation_GetOffHandString(HandleRef a) => Child(a.Handle, "CCombatInformation_GetOffHandString");
		public static IntPtr CCombatInformation_GetOnHandString(HandleRef a) => Child(a.Handle, "CCombatInformation_GetOnHandString");
		public static byte CCombatInformation_GetDamageDie(HandleRef a) => Get<byte>(a.Handle, "CCombatInformation_DamageDie");
		public static void CCombatInformation_SetDamageDie(HandleRef a, byte b) => Put(a.Handle, "CCombatInformation_DamageDie", b);
		public static byte CCombatInformation_GetDamageDice(HandleRef a) => Get<byte>(a.Handle, "CCombatInformation_DamageDice");
		public static void CCombatInformation_SetDamageDice(HandleRef a, byte b) => Put(a.Handle, "CCombatInformation_DamageDice", b);
		public static IntPtr CCombatInformation_GetAttackModList(HandleRef a) => Child(a.Handle, "CCombatInformation_GetAttackModList");
		public static void CCombatInformation_ClearAttackList(HandleRef a) { }
		public static void CCombatInformation_AddToAttackList(HandleRef a, HandleRef b) { }
		public static IntPtr CCombatInformation_GetDamageModList(HandleRef a) => Child(a.Handle, "CCombatInformation_GetDamageModList");
		public static void CCombatInformation_ClearDamageList(HandleRef a) { }
		public static void CCombatInformation_AddToDamageList(HandleRef a, HandleRef b) { }
		public static int CCombatInformation_SaveData(HandleRef a, HandleRef b, HandleRef c) => default;
		public static int CCombatInformation_LoadData(HandleRef a, HandleRef b, HandleRef c) => default;
		public static void CCombatInformationNode_m_nModifier_set(HandleRef a, sbyte b) => Put(a.Handle, "CCombatInformationNode_m_nModifier", b);
		public static sbyte CCombatInformationNode_m_nModifier_get(HandleRef a) => Get<sbyte>(a.Handle, "CCombatInformationNode_m_nModifier");
		public static void CCombatInformationNode_m_nModifierType_set(HandleRef a, byte b) => Put(a.Handle, "CCombatInformationNode_m_nModifierType", b);
		public static byte CCombatInformationNode_m_nModifierType_get(HandleRef a) => Get<byte>(a.Handle, "CCombatInformationNode_m_nModifierType");
		public static void CCombatInformationNode_m_nWeaponWield_set(HandleRef a, byte b) => Put(a.Handle, "CCombatInformationNode_m_nWeaponWield", b);
		public static byte CCombatInformationNode_m_nWeaponWield_get(HandleRef a) => Get<byte>(a.Handle, "CCombatInformationNode_m_nWeaponWield");
		public static void CCombatInformationNode_m_nVersusAlignLawChaos_set(HandleRef a, byte b) => Put(a.Handle, "CCombatInformationNode_m_nVersusAlignLawChaos", b);
		public static byte CCombatInformationNode_m_nVersusAlignLawChaos_get(HandleRef a) => Get<byte>(a.Handle, "CCombatInformationNode_m_nVersusAlignLawChaos");
		public static void CCombatInformationNode_m_nVersusAlignGoodEvil_set(HandleRef a, byte b) => Put(a.Handle, "CCombatInformationNode_m_nVersusAlignGoodEvil", b);
		public static byte CCombatInformationNode_m_nVersusAlignGoodEvil_get(HandleRef a) => Get<byte>(a.Handle, "CCombatInformationNode_m_nVersusAlignGoodEvil");
		public static void CCombatInformationNode_m_nVersusRace_set(HandleRef a, byte b) => Put(a.Handle, "CCombatInformationNode_m_nVersusRace", b);
		public static byte CCombatInformationNode_m_nVersusRace_get(HandleRef a) => Get<byte>(a.Handle, "CCombatInformationNode_m_nVersusRace");
		public static void CCombatInformationNode_m_bBurst_set(HandleRef a, int b) => Put(a.Handle, "CCombatInformationNode_m_bBurst", b);
		public static int CCombatInformationNode_m_bBurst_get(HandleRef a) => Get<int>(a.Handle, "CCombatInformationNode_m_bBurst");
		public static void delete_CCombatInformationNode(HandleRef a) => Delete(a);
		public static IntPtr new_CCombatInformationNode() => New();
		public static void delete_CExoResMan(HandleRef a) => Delete(a);
		public static void CExoResMan_SetEEResAllowed(HandleRef a, bool b) { }
		public static int CExoResMan_AddEncapsulatedResourceFile__SWIG_0(HandleRef a, HandleRef b, bool c, HandleRef d, HandleRef e) => default;
		public static int CExoResMan_AddEncapsulatedResourceFile__SWIG_1(HandleRef a, HandleRef b, bool c, HandleRef d) => default;
		public static int CExoResMan_AddZipResourceFile__SWIG_0(HandleRef a, HandleRef b, HandleRef c, HandleRef d) => default;
		public static int CExoResMan_AddZipResourceFile__SWIG_1(HandleRef a, HandleRef b, HandleRef c) => default;
		public static int CExoResMan_AddResourceDirectory__SWIG_0(HandleRef a, HandleRef b, bool c, HandleRef d, HandleRef e) => default;
		public static int CExoResMan_AddResourceDirectory__SWIG_1(HandleRef a, HandleRef b, bool c, HandleRef d) => default;
		public static void CExoResMan_DumpAll(HandleRef a) { }
		public static void CExoResMan_FreeResourceData(HandleRef a, HandleRef b) { }
		public static void CExoResMan_UpdateCacheAfterWAVDecompression(HandleRef a, HandleRef b, HandleRef c, uint d) { }
		public static int CExoResMan_Exists__SWIG_0(HandleRef a, HandleRef b, HandleRef c, HandleRef d) => default;
		public static int CExoResMan_Exists__SWIG_1(HandleRef a, HandleRef b, HandleRef c) => default;
		public static int CExoResMan_GetPath(HandleRef a, HandleRef b, HandleRef c, HandleRef d) => default;
		public static IntPtr CExoResMan_GetEncapsulatedFileDescription(HandleRef a, HandleRef b) => New();
		public static IntPtr CExoResMan_GetResObject__SWIG_0(HandleRef a, HandleRef b, HandleRef c) => Get<IntPtr>(a.Handle, "CExoResMan_ResObject", b, c);
		public static IntPtr CExoResMan_GetResObject__SWIG_1(HandleRef a, HandleRef b, HandleRef c, HandleRef d) => Get<IntPtr>(a.Handle, "CExoResMan_ResObject", b, c, d);
		public static IntPtr CExoResMan_GetResObject__SWIG_2(HandleRef a, HandleRef b, HandleRef c, HandleRef d) => Get<IntPtr>(a.Handle, "CExoResMan_ResObject", b, c, d);
		public static IntPtr CExoResMan_GetResOfType__SWIG_0(HandleRef a, HandleRef b, int c) => IntPtr.Zero;
		public static IntPtr CExoResMan_GetResOfType__SWIG_1(HandleRef a, HandleRef b) => IntPtr.Zero;
		public static IntPtr CExoResMan_GetResOfType__SWIG_2(HandleRef a, HandleRef b, HandleRef c) => IntPtr.Zero;
		public static IntPtr CExoResMan_GetResID(HandleRef a, HandleRef b, HandleRef c) => New();
		public static int CExoResMan_ReleaseResObject(HandleRef a, HandleRef b) => default;
		public static int CExoResMan_RemoveEncapsulatedResourceFile(HandleRef a, HandleRef b) => default;
		public static int CExoResMan_RemoveZipResourceFile(HandleRef a, HandleRef b) => default;
		public static void CExoResMan_RemoveZipLocalizationFiles(HandleRef a) { }
		public static int CExoResMan_RemoveResourceDirectory__SWIG_0(HandleRef a, HandleRef b, bool c) => default;
		public static int CExoResMan_RemoveResourceDirectory__SWIG_1(HandleRef a, HandleRef b) => default;
		public static void CExoResMan_ResumeServicing(HandleRef a) { }
		public static void CExoResMan_SetResObject__SWIG_0(HandleRef a, HandleRef b, HandleRef c, HandleRef d, HandleRef e) => Put(a.Handle, "CExoResMan_ResObject", e, b, c, d);
		public static void CExoResMan_SetResObject__SWIG_1(HandleRef a, HandleRef b, HandleRef c, HandleRef d) => Put(a.Handle, "CExoResMan_ResObject", d, b, c);
		public static int CExoResMan_SetTotalResourceMemory(HandleRef a, ulong b) => default;
		public static void CExoResMan_SuspendServicing(HandleRef a) { }
		public static void CExoResMan_Update(HandleRef a, uint b) { }
		public static int CExoResMan_UpdateEncapsulatedResourceFile(HandleRef a, HandleRef b) => default;
		public static int CExoResMan_UpdateZipResourceFile(HandleRef a, HandleRef b) => default;
		public static int CExoResMan_UpdateResourceDirectory(HandleRef a, HandleRef b) => default;
		public static int CExoResMan_UpdateResourceCurrentCampaign(HandleRef a) => default;
		public static IntPtr CExoResMan_GetResTypeFromFile(HandleRef a, HandleRef b) => New();
		public static void CExoResMan_GetResRefFromFile(HandleRef a, HandleRef b, HandleRef c) { }
		public static int CExoResMan_GetKeyEntry__SWIG_0(HandleRef a, HandleRef b, HandleRef c, HandleRef d, HandleRef e, bool f) => default;
		public static int CExoResMan_GetKeyEntry__SWIG_1(HandleRef a, HandleRef b, HandleRef c, HandleRef d, HandleRef e) => default;
		public static int CExoResMan_GetKeyEntry__SWIG_2(HandleRef a, HandleRef b, HandleRef c, byte d, HandleRef e, HandleRef f, bool g) => default;
		public static int CExoResMan_GetKeyEntry__SWIG_3(HandleRef a, HandleRef b, HandleRef c, byte d, HandleRef e, HandleRef f) => default;
		public static int CExoResMan_GetKeyEntry__SWIG_4(HandleRef a, HandleRef b, HandleRef c, HandleRef d, HandleRef e, HandleRef f, bool g) => default;
		public static int CExoResMan_GetKeyEntry__SWIG_5(HandleRef a, HandleRef b, HandleRef c, HandleRef d, HandleRef e, HandleRef f) => default;
		public static int CExoResMan_GetKeyEntry__SWIG_6(HandleRef a, HandleRef b, HandleRef c, byte d, HandleRef e, HandleRef f, HandleRef g, bool h) => default;
		public static int CExoResMan_GetKeyEntry__SWIG_7(HandleRef a, HandleRef b, HandleRef c, byte d, HandleRef e, HandleRef f, HandleRef g) => default;
		public static int CExoResMan_CancelRequest(HandleRef a, HandleRef b) => default;
		public static IntPtr CExoResMan_Demand(HandleRef a, HandleRef b) => IntPtr.Zero;
		public static void CExoResMan_Dump__SWIG_0(HandleRef a, HandleRef b, int c) { }
		public static void CExoResMan_Dump__SWIG_1(HandleRef a, HandleRef b) { }
		public static int CExoResMan_Release(HandleRef a, HandleRef b) => default;
		public static int CExoResMan_Request(HandleRef a, HandleRef b) => default;
		public static int CExoResMan_ReadRaw(HandleRef a, HandleRef b, int c, HandleRef d) => default;
		public static int CExoResMan_CreateDirectory(HandleRef a, HandleRef b) => default;
		public static int CExoResMan_NukeDirectory(HandleRef a, HandleRef b) => default;
		public static int CExoResMan_CleanDirectory(HandleRef a, HandleRef b) => default;
		public static int CExoResMan_RemoveFile(HandleRef a, HandleRef b, HandleRef c) => default;
		public static int CExoResMan_GetFreeDiskSpace(HandleRef a, HandleRef b, HandleRef c) => default;
		public static int CExoResMan_ServiceCurrentAsyncRes(HandleRef a) => default;
		public static IntPtr CExoResMan_GetTableByName(HandleRef a, string b, uint c) => IntPtr.Zero;
		public static IntPtr CExoResMan_GetAllDirectoryTablesByAlias(HandleRef a, string b) => New();
		public static void CExoResMan_AddToAvailableMemory(HandleRef a, HandleRef b) { }
		public static IntPtr CExoResMan_GetAvailableMemory(HandleRef a) => New();
		public static void delete_CExoString(HandleRef a) => Delete(a);
		public static void CExoString_RuntimeInit() { }
		public static void CExoString_RuntimeFree() { }
		public static IntPtr CExoString_EmptyString() => Child(IntPtr.Zero, "CExoString_EmptyString");
		public static IntPtr new_CExoString__SWIG_0() => New();
		public static IntPtr new_CExoString__SWIG_1(HandleRef a) => New();
		public static IntPtr new_CExoString__SWIG_2(HandleRef a) => New();
		public static IntPtr new_CExoString__SWIG_3(HandleRef a) => New(a.Handle);
		public static IntPtr new_CExoString__SWIG_5(HandleRef a, int b) => New();
		public static IntPtr new_CExoString__SWIG_6(int a) => New();
		public static IntPtr new_CExoString__SWIG_7(uint a) => New();
		public static IntPtr new_CExoString__SWIG_8(float a) => New();
		public static IntPtr new_CExoString__SWIG_9(sbyte a) => New();
		public static IntPtr new_CExoString__SWIG_10(HandleRef a) => New();
		public static int CExoString_AsINT(HandleRef a) => default;
		public static float CExoString_AsFLOAT(HandleRef a) => default;
		/// <summary>
		/// In this stub this is always the empty string, whatever the object was built from or
		/// assigned. The native string instead hands back its own characters.
		/// </summary>
		public static string CExoString_CStr(HandleRef a) => "";
		public static int CExoString_Find__SWIG_0(HandleRef a, HandleRef b, int c) => default;
		public static int CExoString_Find__SWIG_1(HandleRef a, HandleRef b) => default;
		public static int CExoString_Find__SWIG_2(HandleRef a, sbyte b, int c) => default;
		public static int CExoString_Find__SWIG_3(HandleRef a, sbyte b) => default;
		public static int CExoString_FindLast__SWIG_0(HandleRef a, sbyte b) => default;
		public static int CExoString_FindLast__SWIG_1(HandleRef a, HandleRef b) => default;
		public static int CExoString_FindNot__SWIG_0(HandleRef a, sbyte b, int c) => default;
		public static int CExoString_FindNot__SWIG_1(HandleRef a, sbyte b) => default;
		public static void CExoString_Format(HandleRef a, HandleRef b) { }
		public static void CExoString_DummyFormat(HandleRef a, HandleRef b) { }
		public static int CExoString_GetLength(HandleRef a) => default;
		public static uint CExoString_EnsureLength(HandleRef a, uint b) => default;
		public static void CExoString_Insert__SWIG_0(HandleRef a, HandleRef b, int c) { }
		public static void CExoString_Insert__SWIG_1(HandleRef a, sbyte b, int c) { }
		public static void CExoString_Insert__SWIG_2(HandleRef a, HandleRef b, int c) { }
		public static void CExoString_DeleteAt(HandleRef a, int b, int c) { }
		public static void CExoString_DeleteChar(HandleRef a, int b) { }
		public static void CExoString_ReplaceChar(HandleRef a, uint b, sbyte c) { }
		/// <summary>
		/// In this stub this is always false, even though GetLength here always reports 0. The
		/// native string reports true when it holds no characters.
		/// </summary>
		public static bool CExoString_IsEmpty(HandleRef a) => default;
		public static IntPtr CExoString_Left(HandleRef a, int b) => New();
		public static IntPtr CExoString_LowerCase(HandleRef a) => New();
		public static IntPtr CExoString_Right(HandleRef a, int b) => New();
		public static IntPtr CExoString_SubString__SWIG_0(HandleRef a, int b, int c) => New();
		public static IntPtr CExoString_SubString__SWIG_1(HandleRef a, int b) => New();
		public static IntPtr CExoString_UpperCase(HandleRef a) => New();
		public static bool CExoString_CompareNoCase(HandleRef a, HandleRef b) => default;
		public static bool CExoString_ComparePrefixNoCase(HandleRef a, HandleRef b, int c) => default;
		public static bool CExoString_Sanitize__SWIG_0(HandleRef a, int b) => default;
		public static bool CExoString_Sanitize__SWIG_1(HandleRef a) => default;
		public static IntPtr CExoString_AsTAG(HandleRef a) => New();
		public static IntPtr CExoString_StripDesignerComments(HandleRef a) => New();
		public static bool CExoString_GetIsAllSpace(HandleRef a) => default;
		public static void CExoString_MakeEmpty(HandleRef a) { }
		public static bool CExoString_MatchesPattern__SWIG_0(HandleRef a, HandleRef b) => default;
		public static bool CExoString_MatchesPattern__SWIG_1(HandleRef a, HandleRef b) => default;
		public static void CExoString_FormatTimeString(HandleRef a, float b, bool c) { }
		/// <summary>
		/// In this stub the other arguments are ignored: the target keeps its stored values and its
		/// own handle comes back. The native assignment copies its source into the target.
		/// </summary>
		public static IntPtr CExoString_Assignment(HandleRef a, HandleRef b, int c) => a.Handle;
		public static IntPtr CExoString_Split(HandleRef a, HandleRef b) => New();
		public static int CExoString_NOT_FOUND_get() => default;
		public static IntPtr CIxvaniaResMan_SWIGUpcast(IntPtr a) => a;
		public static void delete_CIxvaniaResMan(HandleRef a) => Delete(a);
		public static IntPtr new_CIxvaniaResMan() => New();
		public static int CIxvaniaResMan_AddEncapsulatedResourceFile__SWIG_0(HandleRef a, HandleRef b, bool c, HandleRef d, HandleRef e) => default;
		public static int CIxvaniaResMan_AddEncapsulatedResourceFile__SWIG_1(HandleRef a, HandleRef b, bool c, HandleRef d) => default;
		public static int CIxvaniaResMan_AddZipResourceFile__SWIG_0(HandleRef a, HandleRef b, HandleRef c, HandleRef d) => default;
		public static int CIxvaniaResMan_AddZipResourceFile__SWIG_1(HandleRef a, HandleRef b, HandleRef c) => default;
		public static int CIxvaniaResMan_AddResourceDirectory__SWIG_0(HandleRef a, HandleRef b, bool c, HandleRef d, HandleRef e) => default;
		public static int CIxvaniaResMan_AddResourceDirectory__SWIG_1(HandleRef a, HandleRef b, bool c, HandleRef d) => default;
		public static void CIxvaniaResMan_DumpAll(HandleRef a) { }
		public static void CIxvaniaResMan_FreeResourceData(HandleRef a, HandleRef b) { }
		public static int CIxvaniaResMan_Exists__SWIG_0(HandleRef a, HandleRef b, HandleRef c, HandleRef d) => default;
		public static int CIxvaniaResMan_Exists__SWIG_1(HandleRef a, HandleRef b, HandleRef c) => default;
		public static int CIxvaniaResMan_GetPath(HandleRef a, HandleRef b, HandleRef c, HandleRef d) => default;
		public static IntPtr CIxvaniaResMan_GetEncapsulatedFileDescription(HandleRef a, HandleRef b) => New();
		public static IntPtr CIxvaniaResMan_GetResObject__SWIG_0(HandleRef a, HandleRef b, HandleRef c) => Get<IntPtr>(a.Handle, "CIxvaniaResMan_ResObject", b, c);
		public static IntPtr CIxvaniaResMan_GetResObject__SWIG_1(HandleRef a, HandleRef b, HandleRef c, HandleRef d) => Get<IntPtr>(a.Handle, "CIxvaniaResMan_ResObject", b, c, d);
		public static IntPtr CIxvaniaResMan_GetResObject__SWIG_2(HandleRef a, HandleRef b, HandleRef c, HandleRef d) => Get<IntPtr>(a.Handle, "CIxvaniaResMan_ResObject", b, c, d);
		public static IntPtr CIxvaniaResMan_GetResOfType__SWIG_0(HandleRef a, HandleRef b, int c) => IntPtr.Zero;
		public static IntPtr CIxvaniaResMan_GetResOfType__SWIG_1(HandleRef a, HandleRef b) => IntPtr.Zero;
		public static IntPtr CIxvaniaResMan_GetResOfType__SWIG_2(HandleRef a, HandleRef b, HandleRef c) => IntPtr.Zero;
		public static IntPtr CIxvaniaResMan_GetResID(HandleRef a, HandleRef b, HandleRef c) => New();
		public static int CIxvaniaResMan_ReleaseResObject(HandleRef a, HandleRef b) => default;
		public static int CIxvaniaResMan_RemoveEncapsulatedResourceFile(HandleRef a, HandleRef b) => default;
		public static int CIxvaniaResMan_RemoveZipResourceFile(HandleRef a, HandleRef b) => default;
		public static void CIxvaniaResMan_RemoveZipLocalizationFiles(HandleRef a) { }
		public static int CIxvaniaResMan_RemoveResourceDirectory__SWIG_0(HandleRef a, HandleRef b, bool c) => default;
		public static int CIxvaniaResMan_RemoveResourceDirectory__SWIG_1(HandleRef a, HandleRef b) => default;
		public static void CIxvaniaResMan_ResumeServicing(HandleRef a) { }
		public static void CIxvaniaResMan_SetResObject__SWIG_0(HandleRef a, HandleRef b, HandleRef c, HandleRef d, HandleRef e) => Put(a.Handle, "CIxvaniaResMan_ResObject", e, b, c, d);
		public static void CIxvaniaResMan_SetResObject__SWIG_1(HandleRef a, HandleRef b, HandleRef c, HandleRef d) => Put(a.Handle, "CIxvaniaResMan_ResObject", d, b, c);
		public static int CIxvaniaResMan_SetTotalResourceMemory(HandleRef a, ulong b) => default;
		public static void CIxvaniaResMan_SuspendServicing(HandleRef a) { }
		public static void CIxvaniaResMan_Update(HandleRef a, uint b) { }
		public static int CIxvaniaResMan_UpdateEncapsulatedResourceFile(HandleRef a, HandleRef b) => default;
		public static int CIxvaniaResMan_UpdateZipResourceFile(HandleRef a, HandleRef b) => default;
		public static int CIxvaniaResMan_UpdateResourceDirectory(HandleRef a, HandleRef b) => default;
		public static int CIxvaniaResMan_UpdateResourceCurrentCampaign(HandleRef a) => default;
		public static IntPtr CIxvaniaResMan_GetTableByName__SWIG_0(HandleRef a, string b, uint c) => IntPtr.Zero;
		public static IntPtr CIxvaniaResMan_GetTableByName__SWIG_1(HandleRef a, string b) => IntPtr.Zero;
		public static IntPtr CIxvaniaResMan_GetAllDirectoryTablesByAlias(HandleRef a, string b) => New();
		public static IntPtr CIxvaniaResMan_GetResTypeFromFile(HandleRef a, HandleRef b) => New();
		public static void CIxvaniaResMan_GetResRefFromFile(HandleRef a, HandleRef b, HandleRef c) { }
		public static int CIxvaniaResMan_GetKeyEntry__SWIG_0(HandleRef a, HandleRef b, HandleRef c, HandleRef d, HandleRef e, bool f) => default;
		public static int CIxvaniaResMan_GetKeyEntry__SWIG_1(HandleRef a, HandleRef b, HandleRef c, HandleRef d, HandleRef e) => default;
		public static int CIxvaniaResMan_GetKeyEntry__SWIG_2(HandleRef a, HandleRef b, HandleRef c, byte d, HandleRef e, HandleRef f, bool g) => default;
		public static int CIxvaniaResMan_GetKeyEntry__SWIG_3(HandleRef a, HandleRef b, HandleRef c, byte d, HandleRef e, HandleRef f) => default;
		public static int CIxvaniaResMan_GetKeyEntry__SWIG_4(HandleRef a, HandleRef b, HandleRef c, HandleRef d, HandleRef e, HandleRef f, bool g) => default;
		public static int CIxvaniaResMan_GetKeyEntry__SWIG_5(HandleRef a, HandleRef b, HandleRef c, HandleRef d, HandleRef e, HandleRef f) => default;
		public static int CIxvaniaResMan_GetKeyEntry__SWIG_6(HandleRef a, HandleRef b, HandleRef c, byte d, HandleRef e, HandleRef f, HandleRef g, bool h) => default;
		public static int CIxvaniaResMan_GetKeyEntry__SWIG_7(HandleRef a, HandleRef b, HandleRef c, byte d, HandleRef e, HandleRef f, HandleRef g) => default;
		public static int CIxvaniaResMan_CancelRequest(HandleRef a, HandleRef b) => default;
		public static IntPtr CIxvaniaResMan_Demand(HandleRef a, HandleRef b) => IntPtr.Zero;
		public static void CIxvaniaResMan_Dump__SWIG_0(HandleRef a, HandleRef b, int c) { }
		public static void CIxvaniaResMan_Dump__SWIG_1(HandleRef a, HandleRef b) { }
		public static int CIxvaniaResMan_Release(HandleRef a, HandleRef b) => default;
		public static int CIxvaniaResMan_Request(HandleRef a, HandleRef b) => default;
		public static int CIxvaniaResMan_ReadRaw(HandleRef a, HandleRef b, int c, HandleRef d) => default;
		public static int CIxvaniaResMan_CreateDirectory(HandleRef a, HandleRef b) => default;
		public static int CIxvaniaResMan_NukeDirectory(HandleRef a, HandleRef b) => default;
		public static int CIxvaniaResMan_CleanDirectory(HandleRef a, HandleRef b) => default;
		public static int CIxvaniaResMan_RemoveFile(HandleRef a, HandleRef b, HandleRef c) => default;
		public static int CIxvaniaResMan_GetFreeDiskSpace(HandleRef a, HandleRef b, HandleRef c) => default;
		public static int CIxvaniaResMan_ServiceCurrentAsyncRes(HandleRef a) => default;
		public static void CIxvaniaResMan_SetModuleDecryptError(HandleRef a, int b) => Put(a.Handle, "CIxvaniaResMan_ModuleDecryptError", b);
		public static int CIxvaniaResMan_GetModuleDecryptError(HandleRef a) => Get<int>(a.Handle, "CIxvaniaResMan_ModuleDecryptError");
		public static int CIxvaniaResMan_IsTableShouldBePreloadedToMemory(HandleRef a) => default;
		public static void delete_CMemFile(HandleRef a) => Delete(a);
		public static void CMemFile_Write(HandleRef a, HandleRef b, uint c) { }
		public static uint CMemFile_Read(HandleRef a, HandleRef b, uint c) => default;
		public static void CMemFile_Seek(HandleRef a, uint b) { }
		public static void CMemFile_SetSize(HandleRef a, uint b) => Put(a.Handle, "CMemFile_Size", b);
		public static uint CMemFile_GetOffset(HandleRef a) => default;
		public static string CMemFile_GetData(HandleRef a) => "";
		public static uint CMemFile_GetSize(HandleRef a) => Get<uint>(a.Handle, "CMemFile_Size");
		public static void CMemFile_Reset(HandleRef a) { }
		public static IntPtr new_CMemFile() => New();
		public static void delete_CNWArmorRuleStats(HandleRef a) => Delete(a);
		public static IntPtr new_CNWArmorRuleStats() => New();
		public static int CNWArmorRuleStats_GetArmorClassBonus(HandleRef a) => default;
		public static int CNWArmorRuleStats_GetMaxDexBonus(HandleRef a) => default;
		public static int CNWArmorRuleStats_GetArmorClassCheckPenalty(HandleRef a) => default;
		public static float CNWArmorRuleStats_GetArcaneFailurePct(HandleRef a) => default;
		public static float CNWArmorRuleStats_GetWeight(HandleRef a) => default;
		public static int CNWArmorRuleStats_GetCost(HandleRef a) => default;
		public static int CNWArmorRuleStats_GetArmorRank(HandleRef a) => default;
		public static void delete_CNWArmorRuleStatsArray(HandleRef a) => Delete(a);
		public static IntPtr new_CNWArmorRuleStatsArray() => New();
		public static IntPtr CNWArmorRuleStatsArray_GetArmorRuleStats(HandleRef a, int b) => IntPtr.Zero;
		public static int CNWArmorRuleStatsArray_IsValidRuleStatsID(HandleRef a, int b) => default;
		public static void CNWArmorRuleStatsArray_Load(HandleRef a, HandleRef b) { }
		public static void CNWArmorRuleStatsArray_Unload(HandleRef a) { }
		public static void delete_CNWBaseItem(HandleRef a) => Delete(a);
		public static IntPtr CNWBaseItem_m_PartResRefChunk_get() => Child(IntPtr.Zero, "CNWBaseItem_m_PartResRefChunk_get");
		public static void CNWBaseItem_m_sCharFeatStrs_set(HandleRef a) => Put(IntPtr.Zero, "CNWBaseItem_m_sCharFeatStrs", a);
		public static IntPtr CNWBaseItem_m_sCharFeatStrs_get() => Get<IntPtr>(IntPtr.Zero, "CNWBaseItem_m_sCharFeatStrs");
		public static IntPtr new_CNWBaseItem() => New();
		public static uint CNWBaseItem_GetName(HandleRef a) => default;
		public static IntPtr CNWBaseItem_GetNameText(HandleRef a) => New();
		public static byte CNWBaseItem_GetInvSlotWidth(HandleRef a) => default;
		public static byte CNWBaseItem_GetInvSlotHeight(HandleRef a) => default;
		public static int CNWBaseItem_CanEquip(HandleRef a) => default;
		public static int CNWBaseItem_CanEquipToSlot(HandleRef a, HandleRef b) => default;
		public static IntPtr CNWBaseItem_GetDefaultEquipSlot(HandleRef a) => New();
		public static uint CNWBaseItem_GetEquipableSlots(HandleRef a) => default;
		public static int CNWBaseItem_CanRotateIcon(HandleRef a) => default;
		public static IntPtr CNWBaseItem_GetModelType(HandleRef a) => New();
		public static int CNWBaseItem_GetAnimatiedWeaponType(HandleRef a) => default;
		public static IntPtr CNWBaseItem_GetModelResRef__SWIG_0(HandleRef a, byte b, short c, sbyte d) => New();
		public static IntPtr CNWBaseItem_GetModelResRef__SWIG_1(HandleRef a, byte b, short c) => New();
		public static void CNWBaseItem_GetModelPacketName__SWIG_0(HandleRef a, byte b, short c, string d, sbyte e) { }
		public static void CNWBaseItem_GetModelPacketName__SWIG_1(HandleRef a, byte b, short c, string d) { }
		public static IntPtr CNWBaseItem_GetItemClassResRefChunk(HandleRef a) => Child(a.Handle, "CNWBaseItem_GetItemClassResRefChunk");
		public static int CNWBaseItem_GetGenderSpecific(HandleRef a) => default;
		public static int CNWBaseItem_GetPartEnvMap(HandleRef a, byte b) => default;
		public static IntPtr CNWBaseItem_GetDefaultModelResRef(HandleRef a) => Child(a.Handle, "CNWBaseItem_GetDefaultModelResRef");
		public static IntPtr CNWBaseItem_GetDefaultIconResRef(HandleRef a) => Child(a.Handle, "CNWBaseItem_GetDefaultIconResRef");
		public static IntPtr CNWBaseItem_GetIconResRef__SWIG_0(HandleRef a, byte b, short c, sbyte d) => New();
		public static IntPtr CNWBaseItem_GetIconResRef__SWIG_1(HandleRef a, byte b, short c) => New();
		public static int CNWBaseItem_IsContainer(HandleRef a) => default;
		public static int CNWBaseItem_GetWeaponWield(HandleRef a) => default;
		public static int CNWBaseItem_GetWeaponType(HandleRef a) => default;
		public static byte CNWBaseItem_GetWeaponSize(HandleRef a) => default;
		public static int CNWBaseItem_GetWeaponRanged(HandleRef a) => default;
		public static byte CNWBaseItem_GetRangedAmmoType(HandleRef a) => default;
		public static float CNWBaseItem_GetPreferredAttackDist(HandleRef a) => default;
		public static uint CNWBaseItem_GetMinRange(HandleRef a) => default;
		public static uint CNWBaseItem_GetMaxRange(HandleRef a) => default;
		public static byte CNWBaseItem_GetNumDice(HandleRef a) => default;
		public static byte CNWBaseItem_GetDieToRoll(HandleRef a) => default;
		public static byte CNWBaseItem_GetCriticalThreatRange(HandleRef a) => default;
		public static byte CNWBaseItem_GetCriticalHitMult(HandleRef a) => default;
		public static int CNWBaseItem_GetCategory(HandleRef a) => default;
		public static float CNWBaseItem_GetBaseCost(HandleRef a) => default;
		public static ushort CNWBaseItem_GetStackSize(HandleRef a) => default;
		public static float CNWBaseItem_GetCostMultiplier(HandleRef a) => default;
		public static uint CNWBaseItem_GetDescription(HandleRef a) => default;
		public static int CNWBaseItem_GetInventorySoundType(HandleRef a) => default;
		public static byte CNWBaseItem_GetMaxProperties(HandleRef a) => default;
		public static byte CNWBaseItem_GetMinProperties(HandleRef a) => default;
		public static byte CNWBaseItem_GetPropColumn(HandleRef a) => default;
		public static byte CNWBaseItem_GetStorePanel(HandleRef a) => default;
		public static byte CNWBaseItem_GetStorePanelSort(HandleRef a) => default;
		public static ushort CNWBaseItem_GetRequiredFeat(HandleRef a, byte b) => default;
		public static ushort CNWBaseItem_GetRequiredFeatCount(HandleRef a) => default;
		public static byte CNWBaseItem_GetACEnchantmentType(HandleRef a) => default;
		public static sbyte CNWBaseItem_GetArmorCheckPenalty(HandleRef a) => default;
		public static uint CNWBaseItem_GetStatsString(HandleRef a) => default;
		public static byte CNWBaseItem_GetStartingCharges(HandleRef a) => default;
		public static byte CNWBaseItem_GetRotateOnGround(HandleRef a) => default;
		public static byte CNWBaseItem_GetWeight(HandleRef a) => default;
		public static int CNWBaseItem_GetWeaponMaterialType(HandleRef a) => default;
		public static int CNWBaseItem_GetAmmunitionType(HandleRef a) => default;
		public static byte CNWBaseItem_GetQBBehaviourType(HandleRef a) => default;
		public static byte CNWBaseItem_GetArcaneSpellFailure(HandleRef a) => default;
		public static byte CNWBaseItem_GetPercentageSlashL(HandleRef a) => default;
		public static byte CNWBaseItem_GetPercentageSlashR(HandleRef a) => default;
		public static byte CNWBaseItem_GetPercentageSlashS(HandleRef a) => default;
		public static byte CNWBaseItem_GetILRStackSize(HandleRef a) => default;
		public static ushort CNWBaseItem_GetCharFeat(HandleRef a, int b) => default;
		public static int CNWBaseItem_GetGMaterialType(HandleRef a) => default;
		public static int CNWBaseItem_SortOrder(HandleRef a) => default;
		public static void delete_CNWBaseItemArray(HandleRef a) => Delete(a);
		public static IntPtr new_CNWBaseItemArray() => New();
		public static IntPtr CNWBaseItemArray_GetBaseItem(HandleRef a, int b) => IntPtr.Zero;
		public static int CNWBaseItemArray_IsValidBaseItem(HandleRef a, int b) => default;
		public static void CNWBaseItemArray_Load(HandleRef a, HandleRef b) { }
		public static void delete_CNWCharBackground(HandleRef a) => Delete(a);
		public static IntPtr new_CNWCharBackground() => New();
		public static int CNWCharBackground_GetType(HandleRef a) => Get<int>(a.Handle, "CNWCharBackground_Type");
		public static void CNWCharBackground_SetType(HandleRef a, int b) => Put(a.Handle, "CNWCharBackground_Type", b);
		public static int CNWCharBackground_GetName(HandleRef a) => Get<int>(a.Handle, "CNWCharBackground_Name");
		public static IntPtr CNWCharBackground_GetNameText(HandleRef a) => New();
		public static void CNWCharBackground_SetName(HandleRef a, int b) => Put(a.Handle, "CNWCharBackground_Name", b);
		public static int CNWCharBackground_GetDescription(HandleRef a) => Get<int>(a.Handle, "CNWCharBackground_Description");
		public static IntPtr CNWCharBackground_GetDescriptionText(HandleRef a) => New();
		public static void CNWCharBackground_SetDescription(HandleRef a, int b) => Put(a.Handle, "CNWCharBackground_Description", b);
		public static int CNWCharBackground_GetMinAttackBonus(HandleRef a) => Get<int>(a.Handle, "CNWCharBackground_MinAttackBonus");
		public static void CNWCharBackground_SetMinAttackBonus(HandleRef a, int b) => Put(a.Handle, "CNWCharBackground_MinAttackBonus", b);
		public static byte CNWCharBackground_GetMinAttribute(HandleRef a, int b) => default;
		public static void CNWCharBackground_SetMinAttribute(HandleRef a, int b, sbyte c) { }
		public static byte CNWCharBackground_GetMaxAttribute(HandleRef a, int b) => default;
		public static void CNWCharBackground_SetMaxAttribute(HandleRef a, int b, sbyte c) { }
		public static byte CNWCharBackground_GetOrPrereqClass(HandleRef a, byte b) => Get<byte>(a.Handle, "CNWCharBackground_OrPrereqClass", b);
		public static void CNWCharBackground_SetOrPrereqClass(HandleRef a, byte b, byte c) => Put(a.Handle, "CNWCharBackground_OrPrereqClass", c, b);
		public static int CNWCharBackground_GetGender(HandleRef a) => Get<int>(a.Handle, "CNWCharBackground_Gender");
		public static void CNWCharBackground_SetGender(HandleRef a, int b) => Put(a.Handle, "CNWCharBackground_Gender", b);
		public static ushort CNWCharBackground_GetDisplayFeat(HandleRef a) => Get<ushort>(a.Handle, "CNWCharBackground_DisplayFeat");
		public static void CNWCharBackground_SetDisplayFeat(HandleRef a, ushort b) => Put(a.Handle, "CNWCharBackground_DisplayFeat", b);
		public static ushort CNWCharBackground_GetFeatGained(HandleRef a) => Get<ushort>(a.Handle, "CNWCharBackground_FeatGained");
		public static void CNWCharBackground_SetFeatGained(HandleRef a, ushort b) => Put(a.Handle, "CNWCharBackground_FeatGained", b);
		public static sbyte CNWCharBackground_GetMasterFeatGained(HandleRef a) => Get<sbyte>(a.Handle, "CNWCharBackground_MasterFeatGained");
		public static void CNWCharBackground_SetMasterFeatGained(HandleRef a, sbyte b) => Put(a.Handle, "CNWCharBackground_MasterFeatGained", b);
		public static IntPtr CNWCharBackground_GetIcon(HandleRef a) => Get<IntPtr>(a.Handle, "CNWCharBackground_Icon");
		public static void CNWCharBackground_SetIcon(HandleRef a, HandleRef b) => Put(a.Handle, "CNWCharBackground_Icon", b);
		public static int CNWCharBackground_IsRemoved(HandleRef a) => default;
		public static void CNWCharBackground_SetIsRemoved(HandleRef a) { }
		public static void CNWClass_Feat_nFeat_set(HandleRef a, ushort b) => Put(a.Handle, "CNWClass_Feat_nFeat", b);
		public static ushort CNWClass_Feat_nFeat_get(HandleRef a) => Get<ushort>(a.Handle, "CNWClass_Feat_nFeat");
		public static void CNWClass_Feat_nLevelGranted_set(HandleRef a, byte b) => Put(a.Handle, "CNWClass_Feat_nLevelGranted", b);
		public static byte CNWClass_Feat_nLevelGranted_get(HandleRef a) => Get<byte>(a.Handle, "CNWClass_Feat_nLevelGranted");
		public static void CNWClass_Feat_nListType_set(HandleRef a, byte b) => Put(a.Handle, "CNWClass_Feat_nListType", b);
		public static byte CNWClass_Feat_nListType_get(HandleRef a) => Get<byte>(a.Handle, "CNWClass_Feat_nListType");
		public static void CNWClass_Feat_bOnClassRadial_set(HandleRef a, int b) => Put(a.Handle, "CNWClass_Feat_bOnClassRadial", b);
		public static int CNWClass_Feat_bOnClassRadial_get(HandleRef a) => Get<int>(a.Handle, "CNWClass_Feat_bOnClassRadial");
		public static void CNWClass_Feat_nGrantedPrereq_set(HandleRef a, ushort b) => Put(a.Handle, "CNWClass_Feat_nGrantedPrereq", b);
		public static ushort CNWClass_Feat_nGrantedPrereq_get(HandleRef a) => Get<ushort>(a.Handle, "CNWClass_Feat_nGrantedPrereq");
		public static void delete_CNWClass_Feat(HandleRef a) => Delete(a);
		public static IntPtr new_CNWClass_Feat() => New();
		public static void delete_CNWCraftBreakDown(HandleRef a) => Delete(a);
		public static IntPtr new_CNWCraftBreakDown() => New();
		public static int CNWCraftBreakDown_GetSkillRank(HandleRef a) => Get<int>(a.Handle, "CNWCraftBreakDown_SkillRank");
		public static void CNWCraftBreakDown_SetSkillRank(HandleRef a, int b) => Put(a.Handle, "CNWCraftBreakDown_SkillRank", b);
		public static int CNWCraftBreakDown_GetMaxItemValue(HandleRef a) => Get<int>(a.Handle, "CNWCraftBreakDown_MaxItemValue");
		public static void CNWCraftBreakDown_SetMaxItemValue(HandleRef a, int b) => Put(a.Handle, "CNWCraftBreakDown_MaxItemValue", b);
		public static void delete_CNWCraftDistill(HandleRef a) => Delete(a);
		public static IntPtr new_CNWCraftDistill() => New();
		public static int CNWCraftDistill_GetName(HandleRef a) => Get<int>(a.Handle, "CNWCraftDistill_Name");
		public static IntPtr CNWCraftDistill_GetNameText(HandleRef a) => New();
		public static void CNWCraftDistill_SetName(HandleRef a, int b) => Put(a.Handle, "CNWCraftDistill_Name", b);
		public static int CNWCraftDistill_GetDescription(HandleRef a) => Get<int>(a.Handle, "CNWCraftDistill_Description");
		public static IntPtr CNWCraftDistill_GetDescriptionText(HandleRef a) => New();
		public static void CNWCraftDistill_SetDescription(HandleRef a, int b) => Put(a.Handle, "CNWCraftDistill_Description", b);
		public static IntPtr CNWCraftDistill_GetSrcItemName(HandleRef a) => Get<IntPtr>(a.Handle, "CNWCraftDistill_SrcItemName");
		public static void CNWCraftDistill_SetSrcItemName(HandleRef a, HandleRef b) => Put(a.Handle, "CNWCraftDistill_SrcItemName", b);
		public static IntPtr CNWCraftDistill_GetEssenceItemName(HandleRef a) => Get<IntPtr>(a.Handle, "CNWCraftDistill_EssenceItemName");
		public static void CNWCraftDistill_SetEssenceItemName(HandleRef a, HandleRef b) => Put(a.Handle, "CNWCraftDistill_EssenceItemName", b);
		public static int CNWCraftDistill_GetDCValue(HandleRef a) => Get<int>(a.Handle, "CNWCraftDistill_DCValue");
		public static void CNWCraftDistill_SetDCValue(HandleRef a, int b) => Put(a.Handle, "CNWCraftDistill_DCValue", b);
		public static void delete_CNWCraftPotion(HandleRef a) => Delete(a);
		public static IntPtr new_CNWCraftPotion() => New();
		public static int CNWCraftPotion_GetName(HandleRef a) => Get<int>(a.Handle, "CNWCraftPotion_Name");
		public static IntPtr CNWCraftPotion_GetNameText(HandleRef a) => New();
		public static void CNWCraftPotion_SetName(HandleRef a, int b) => Put(a.Handle, "CNWCraftPotion_Name", b);
		public static int CNWCraftPotion_GetDescription(HandleRef a) => Get<int>(a.Handle, "CNWCraftPotion_Description");
		public static IntPtr CNWCraftPotion_GetDescriptionText(HandleRef a) => New();
		public static void CNWCraftPotion_SetDescription(HandleRef a, int b) => Put(a.Handle, "CNWCraftPotion_Description", b);
		public static IntPtr CNWCraftPotion_GetItemName(HandleRef a) => Get<IntPtr>(a.Handle, "CNWCraftPotion_ItemName");
		public static void CNWCraftPotion_SetItemName(HandleRef a, HandleRef b) => Put(a.Handle, "CNWCraftPotion_ItemName", b);
		public static IntPtr CNWCraftPotion_GetItemMaxedName(HandleRef a) => Get<IntPtr>(a.Handle, "CNWCraftPotion_ItemMaxedName");
		public static void CNWCraftPotion_SetItemMaxedName(HandleRef a, HandleRef b) => Put(a.Handle, "CNWCraftPotion_ItemMaxedName", b);
		public static int CNWCraftPotion_GetSkillRank(HandleRef a) => Get<int>(a.Handle, "CNWCraftPotion_SkillRank");
		public static void CNWCraftPotion_SetSkillRank(HandleRef a, int b) => Put(a.Handle, "CNWCraftPotion_SkillRank", b);
		public static int CNWCraftPotion_GetCost(HandleRef a) => Get<int>(a.Handle, "CNWCraftPotion_Cost");
		public static void CNWCraftPotion_SetCost(HandleRef a, int b) => Put(a.Handle, "CNWCraftPotion_Cost", b);
		public static int CNWCraftPotion_GetCanBeFound(HandleRef a) => Get<int>(a.Handle, "CNWCraftPotion_CanBeFound");
		public static void CNWCraftPotion_SetCanBeFound(HandleRef a, int b) => Put(a.Handle, "CNWCraftPotion_CanBeFound", b);
		public static IntPtr CNWCraftPotion_GetIngredient(HandleRef a, int b) => Get<IntPtr>(a.Handle, "CNWCraftPotion_Ingredient", b);
		public static void CNWCraftPotion_SetIngredient(HandleRef a, int b, HandleRef c) => Put(a.Handle, "CNWCraftPotion_Ingredient", c, b);
		public static int CNWCraftPotion_GetIngredientCnt(HandleRef a, int b) => Get<int>(a.Handle, "CNWCraftPotion_IngredientCnt", b);
		public static void CNWCraftPotion_SetIngredientCnt(HandleRef a, int b, int c) => Put(a.Handle, "CNWCraftPotion_IngredientCnt", c, b);
		public static int CNWCraftPotion_GetSpellcraftIDRank(HandleRef a) => Get<int>(a.Handle, "CNWCraftPotion_SpellcraftIDRank");
		public static void CNWCraftPotion_SetSpellcraftIDRank(HandleRef a, int b) => Put(a.Handle, "CNWCraftPotion_SpellcraftIDRank", b);
		public static void CNWDmgReduction_InfoList_aDRList_set(HandleRef a, HandleRef b) => Put(a.Handle, "CNWDmgReduction_InfoList_aDRList", b);
		public static IntPtr CNWDmgReduction_InfoList_aDRList_get(HandleRef a) => Get<IntPtr>(a.Handle, "CNWDmgReduction_InfoList_aDRList");
		public static void delete_CNWDmgReduction_InfoList(HandleRef a) => Delete(a);
		public static IntPtr new_CNWDmgReduction_InfoList() => New();
		public static int CNWDmgReduction_InfoList_Load(HandleRef a, HandleRef b, HandleRef c, string d) => default;
		public static int CNWDmgReduction_InfoList_Save(HandleRef a, HandleRef b, HandleRef c, string d) => default;
		public static void CNWDmgReduction_InfoList_AsString(HandleRef a, HandleRef b, int c, HandleRef d) { }
		public static void delete_CNWDomain(HandleRef a) => Delete(a);
		public static IntPtr new_CNWDomain() => New();
		public static int CNWDomain_GetName(HandleRef a) => Get<int>(a.Handle, "CNWDomain_Name");
		public static IntPtr CNWDomain_GetNameText(HandleRef a) => New();
		public static int CNWDomain_GetDescription(HandleRef a) => Get<int>(a.Handle, "CNWDomain_Description");
		public static IntPtr CNWDomain_GetDescriptionText(HandleRef a) => New();
		public static IntPtr CNWDomain_GetIcon(HandleRef a) => Get<IntPtr>(a.Handle, "CNWDomain_Icon");
		public static int CNWDomain_GetIsValidDomain(HandleRef a) => default;
		public static int CNWDomain_GetCastableFeat(HandleRef a) => Get<int>(a.Handle, "CNWDomain_CastableFeat");
		public static void CNWDomain_SetName(HandleRef a, int b) => Put(a.Handle, "CNWDomain_Name", b);
		public static void CNWDomain_SetDescription(HandleRef a, int b) => Put(a.Handle, "CNWDomain_Description", b);
		public static void CNWDomain_SetIcon(HandleRef a, HandleRef b) => Put(a.Handle, "CNWDomain_Icon", b);
		public static void CNWDomain_SetInvalidDomain(HandleRef a) { }
		public static void CNWDomain_SetCastableFeat(HandleRef a, int b) => Put(a.Handle, "CNWDomain_CastableFeat", b);
		public static ushort CNWDomain_GetSpell(HandleRef a, byte b) => Get<ushort>(a.Handle, "CNWDomain_Spell", b);
		public static void CNWDomain_SetSpell(HandleRef a, byte b, ushort c) => Put(a.Handle, "CNWDomain_Spell", c, b);
		public static byte CNWDomain_GetLevelSpellIsGranted(HandleRef a, ushort b) => default;
		public static ushort CNWDomain_GetGrantedFeat(HandleRef a) => Get<ushort>(a.Handle, "CNWDomain_GrantedFeat");
		public static void CNWDomain_SetGrantedFeat(HandleRef a, ushort b) => Put(a.Handle, "CNWDomain_GrantedFeat", b);
		public static ushort CNWDomain_GetEpithetFeat(HandleRef a) => Get<ushort>(a.Handle, "CNWDomain_EpithetFeat");
		public static void CNWDomain_SetEpithetFeat(HandleRef a, ushort b) => Put(a.Handle, "CNWDomain_EpithetFeat", b);
		public static void delete_CNWFeat(HandleRef a) => Delete(a);
		public static IntPtr new_CNWFeat() => New();
		public static byte CNWFeat_GetMinAttribute(HandleRef a, int b) => Get<byte>(a.Handle, "CNWFeat_MinAttribute", b);
		public static void CNWFeat_SetMinAttribute(HandleRef a, int b, byte c) => Put(a.Handle, "CNWFeat_MinAttribute", c, b);
		public static byte CNWFeat_GetMaxAttribute(HandleRef a, int b) => Get<byte>(a.Handle, "CNWFeat_MaxAttribute", b);
		public static void CNWFeat_SetMaxAttribute(HandleRef a, int b, byte c) => Put(a.Handle, "CNWFeat_MaxAttribute", c, b);
		public static int CNWFeat_GetName(HandleRef a) => Get<int>(a.Handle, "CNWFeat_Name");
		public static IntPtr CNWFeat_GetNameText(HandleRef a) => New();
		public static int CNWFeat_GetDescription(HandleRef a) => Get<int>(a.Handle, "CNWFeat_Description");
		public static int CNWFeat_GetTalentCategory(HandleRef a) => Get<int>(a.Handle, "CNWFeat_TalentCategory");
		public static int CNWFeat_GetTalentMaxCR(HandleRef a) => Get<int>(a.Handle, "CNWFeat_TalentMaxCR");
		public static IntPtr CNWFeat_GetDescriptionText(HandleRef a) => New();
		public static IntPtr CNWFeat_GetIcon(HandleRef a) => Get<IntPtr>(a.Handle, "CNWFeat_Icon");
		public static int CNWFeat_GetIsValidFeat(HandleRef a) => default;
		public static int CNWFeat_GetIsMissingFeat(HandleRef a) => default;
		public static void CNWFeat_SetName(HandleRef a, int b) => Put(a.Handle, "CNWFeat_Name", b);
		public static void CNWFeat_SetDescription(HandleRef a, int b) => Put(a.Handle, "CNWFeat_Description", b);
		public static void CNWFeat_SetTalentCategory(HandleRef a, int b) => Put(a.Handle, "CNWFeat_TalentCategory", b);
		public static void CNWFeat_SetTalentMaxCR(HandleRef a, int b) => Put(a.Handle, "CNWFeat_TalentMaxCR", b);
		public static void CNWFeat_SetIcon(HandleRef a, HandleRef b) => Put(a.Handle, "CNWFeat_Icon", b);
		public static void CNWFeat_SetInvalidFeat(HandleRef a) { }
		public static void CNWFeat_SetMissingFeat(HandleRef a) { }
		public static sbyte CNWFeat_GetMasterFeat(HandleRef a) => Get<sbyte>(a.Handle, "CNWFeat_MasterFeat");
		public static void CNWFeat_SetMasterFeat(HandleRef a, sbyte b) => Put(a.Handle, "CNWFeat_MasterFeat", b);
		public static int CNWFeat_CanGainMultiple(HandleRef a) => default;
		public static byte CNWFeat_GetMinAttackBonus(HandleRef a) => Get<byte>(a.Handle, "CNWFeat_MinAttackBonus");
		public static byte CNWFeat_GetMinSpellLevel(HandleRef a) => Get<byte>(a.Handle, "CNWFeat_MinSpellLevel");
		public static byte CNWFeat_GetMinCasterLevel(HandleRef a) => Get<byte>(a.Handle, "CNWFeat_MinCasterLevel");
		public static ushort CNWFeat_GetFirstPrereqFeat(HandleRef a) => Get<ushort>(a.Handle, "CNWFeat_FirstPrereqFeat");
		public static ushort CNWFeat_GetSecondPrereqFeat(HandleRef a) => Get<ushort>(a.Handle, "CNWFeat_SecondPrereqFeat");
		public static ushort CNWFeat_GetOrPrereqFeat(HandleRef a, byte b) => Get<ushort>(a.Handle, "CNWFeat_OrPrereqFeat", b);
		public static ushort CNWFeat_GetRequiredSkill(HandleRef a) => Get<ushort>(a.Handle, "CNWFeat_RequiredSkill");
		public static ushort CNWFeat_GetMinRequiredSkillRank(HandleRef a) => Get<ushort>(a.Handle, "CNWFeat_MinRequiredSkillRank");
		public static ushort CNWFeat_GetRequiredSkill2(HandleRef a) => Get<ushort>(a.Handle, "CNWFeat_RequiredSkill2");
		public static ushort CNWFeat_GetMinRequiredSkillRank2(HandleRef a) => Get<ushort>(a.Handle, "CNWFeat_MinRequiredSkillRank2");
		public static ushort CNWFeat_GetMaxRequiredSkillRank(HandleRef a) => Get<ushort>(a.Handle, "CNWFeat_MaxRequiredSkillRank");
		public static ushort CNWFeat_GetMaxRequiredSkillRank2(HandleRef a) => Get<ushort>(a.Handle, "CNWFeat_MaxRequiredSkillRank2");
		public static int CNWFeat_GetAllClassesCanUse(HandleRef a) => Get<int>(a.Handle, "CNWFeat_AllClassesCanUse");
		public static ushort CNWFeat_GetSpellId(HandleRef a) => Get<ushort>(a.Handle, "CNWFeat_SpellId");
		public static ushort CNWFeat_GetSuccessor(HandleRef a) => Get<ushort>(a.Handle, "CNWFeat_Successor");
		public static ushort CNWFeat_GetPredecessor(HandleRef a) => Get<ushort>(a.Handle, "CNWFeat_Predecessor");
		public static byte CNWFeat_GetUsesPerDay(HandleRef a) => Get<byte>(a.Handle, "CNWFeat_UsesPerDay");
		public static ushort CNWFeat_GetUsesPerDayMappedFeat(HandleRef a) => Get<ushort>(a.Handle, "CNWFeat_UsesPerDayMappedFeat");
		public static int CNWFeat_GetTargetSelf(HandleRef a) => Get<int>(a.Handle, "CNWFeat_TargetSelf");
		public static int CNWFeat_GetHostileFeat(HandleRef a) => Get<int>(a.Handle, "CNWFeat_HostileFeat");
		public static byte CNWFeat_GetMaxLevel(HandleRef a) => Get<byte>(a.Handle, "CNWFeat_MaxLevel");
		public static byte CNWFeat_GetMaxLevelClass(HandleRef a) => Get<byte>(a.Handle, "CNWFeat_MaxLevelClass");
		public static byte CNWFeat_GetMinLevel(HandleRef a) => Get<byte>(a.Handle, "CNWFeat_MinLevel");
		public static byte CNWFeat_GetMinLevelClass(HandleRef a) => Get<byte>(a.Handle, "CNWFeat_MinLevelClass");
		public static byte CNWFeat_GetMinFortSave(HandleRef a) => Get<byte>(a.Handle, "CNWFeat_MinFortSave");
		public static int CNWFeat_GetRequiresEpic(HandleRef a) => Get<int>(a.Handle, "CNWFeat_RequiresEpic");
		public static int CNWFeat_GetFeatCategory(HandleRef a) => Get<int>(a.Handle, "CNWFeat_FeatCategory");
		public static int CNWFeat_GetIsActive(HandleRef a) => Get<int>(a.Handle, "CNWFeat_IsActive");
		public static int CNWFeat_GetToggleMode(HandleRef a) => Get<int>(a.Handle, "CNWFeat_ToggleMode");
		public static int CNWFeat_GetHasCooldown(HandleRef a) => default;
		public static float CNWFeat_GetCooldownTime(HandleRef a) => Get<float>(a.Handle, "CNWFeat_CooldownTime");
		public static ushort CNWFeat_GetFeatID(HandleRef a) => Get<ushort>(a.Handle, "CNWFeat_FeatID");
		public static int CNWFeat_GetIsDMFeat(HandleRef a) => Get<int>(a.Handle, "CNWFeat_IsDMFeat");
		public static byte CNWFeat_GetAlignRestrict(HandleRef a) => Get<byte>(a.Handle, "CNWFeat_AlignRestrict");
		public static int CNWFeat_GetIsInstantFeat(HandleRef a) => Get<int>(a.Handle, "CNWFeat_IsInstantFeat");
		public static void CNWFeat_SetGainMultiple(HandleRef a, int b) { }
		public static void CNWFeat_SetMinAttackBonus(HandleRef a, byte b) => Put(a.Handle, "CNWFeat_MinAttackBonus", b);
		public static void CNWFeat_SetMinSpellLevel(HandleRef a, byte b) => Put(a.Handle, "CNWFeat_MinSpellLevel", b);
		public static void CNWFeat_SetMinCasterLevel(HandleRef a, byte b) => Put(a.Handle, "CNWFeat_MinCasterLevel", b);
		public static void CNWFeat_SetFirstPrereqFeat(HandleRef a, ushort b) => Put(a.Handle, "CNWFeat_FirstPrereqFeat", b);
		public static void CNWFeat_SetSecondPrereqFeat(HandleRef a, ushort b) => Put(a.Handle, "CNWFeat_SecondPrereqFeat", b);
		public static void CNWFeat_SetOrPrereqFeat(HandleRef a, byte b, ushort c) => Put(a.Handle, "CNWFeat_OrPrereqFeat", c, b);
		public static void CNWFeat_SetRequiredSkill(HandleRef a, ushort b) => Put(a.Handle, "CNWFeat_RequiredSkill", b);
		public static void CNWFeat_SetMinRequiredSkillRank(HandleRef a, ushort b) => Put(a.Handle, "CNWFeat_MinRequiredSkillRank", b);
		public static void CNWFeat_SetMaxRequiredSkillRank(HandleRef a, ushort b) => Put(a.Handle, "CNWFeat_MaxRequiredSkillRank", b);
		public static void CNWFeat_SetRequiredSkill2(HandleRef a, ushort b) => Put(a.Handle, "CNWFeat_RequiredSkill2", b);
		public static void CNWFeat_SetMinRequiredSkillRank2(HandleRef a, ushort b) => Put(a.Handle, "CNWFeat_MinRequiredSkillRank2", b);
		public static void CNWFeat_SetMaxRequiredSkillRank2(HandleRef a, ushort b) => Put(a.Handle, "CNWFeat_MaxRequiredSkillRank2", b);
		public static void CNWFeat_SetAllClassesCanUse(HandleRef a, int b) => Put(a.Handle, "CNWFeat_AllClassesCanUse", b);
		public static void CNWFeat_SetSpellId(HandleRef a, ushort b) => Put(a.Handle, "CNWFeat_SpellId", b);
		public static void CNWFeat_SetSuccessor(HandleRef a, ushort b) => Put(a.Handle, "CNWFeat_Successor", b);
		public static void CNWFeat_SetPredecessor(HandleRef a, ushort b) => Put(a.Handle, "CNWFeat_Predecessor", b);
		public static void CNWFeat_SetUsesPerDay(HandleRef a, byte b) => Put(a.Handle, "CNWFeat_UsesPerDay", b);
		public static void CNWFeat_SetUsesPerDayMappedFeat(HandleRef a, ushort b) => Put(a.Handle, "CNWFeat_UsesPerDayMappedFeat", b);
		public static void CNWFeat_SetTargetSelf(HandleRef a, int b) => Put(a.Handle, "CNWFeat_TargetSelf", b);
		public static void CNWFeat_SetHostileFeat(HandleRef a, int b) => Put(a.Handle, "CNWFeat_HostileFeat", b);
		public static void CNWFeat_SetMaxLevel(HandleRef a, byte b) => Put(a.Handle, "CNWFeat_MaxLevel", b);
		public static void CNWFeat_SetMaxLevelClass(HandleRef a, byte b) => Put(a.Handle, "CNWFeat_MaxLevelClass", b);
		public static void CNWFeat_SetMinLevel(HandleRef a, byte b) => Put(a.Handle, "CNWFeat_MinLevel", b);
		public static void CNWFeat_SetMinLevelClass(HandleRef a, byte b) => Put(a.Handle, "CNWFeat_MinLevelClass", b);
		public static void CNWFeat_SetMinFortSave(HandleRef a, byte b) => Put(a.Handle, "CNWFeat_MinFortSave", b);
		public static void CNWFeat_SetRequiresEpic(HandleRef a, int b) => Put(a.Handle, "CNWFeat_RequiresEpic", b);
		public static void CNWFeat_SetFeatCategory(HandleRef a, int b) => Put(a.Handle, "CNWFeat_FeatCategory", b);
		public static void CNWFeat_SetIsActive(HandleRef a, int b) => Put(a.Handle, "CNWFeat_IsActive", b);
		public static void CNWFeat_SetToggleMode(HandleRef a, int b) => Put(a.Handle, "CNWFeat_ToggleMode", b);
		public static void CNWFeat_SetCooldownTime(HandleRef a, float b) => Put(a.Handle, "CNWFeat_CooldownTime", b);
		public static void CNWFeat_SetFeatID(HandleRef a, ushort b) => Put(a.Handle, "CNWFeat_FeatID", b);
		public static void CNWFeat_SetIsDMFeat(HandleRef a, int b) => Put(a.Handle, "CNWFeat_IsDMFeat", b);
		public static void CNWFeat_SetAlignRestrict(HandleRef a, byte b) => Put(a.Handle, "CNWFeat_AlignRestrict", b);
		public static void CNWFeat_SetIsInstantFeat(HandleRef a, int b) => Put(a.Handle, "CNWFeat_IsInstantFeat", b);
		public static uint CNWFeat_LookupFeatCategoryStrRef(int a) => default;
		public static uint CNWFeat_GetFeatCategoryStrRef(HandleRef a) => default;
		public static IntPtr CNWFeat_GetFeatCategoryText(HandleRef a) => New();
		public static void CNWFeat_SetConstant(HandleRef a, HandleRef b) => Put(a.Handle, "CNWFeat_Constant", b);
		public static IntPtr CNWFeat_GetConstant(HandleRef a) => Get<IntPtr>(a.Handle, "CNWFeat_Constant");
		public static int CNWFeat_GetMetaMagicFeatTypeByFeat(uint a) => default;
		public static bool CNWFeat_PassesFilters(HandleRef a, int b) => default;
		public static void CNWFeat_SetIsPersistent(HandleRef a, int b) { }
		public static int CNWFeat_IsPersistent(HandleRef a) => default;
		public static int CNWFeat_IgnoreValidation(HandleRef a) => default;
		public static void delete_CNWFeatCategoryInfo(HandleRef a) => Delete(a);
		public static IntPtr new_CNWFeatCategoryInfo() => New();
		public static void CNWFeatCategoryInfo_Bind(HandleRef a, HandleRef b, int c, int d) { }
		public static void CNWFeatCategoryInfo_Sort(HandleRef a, HandleRef b) { }
		public static void CNWFeatCategoryInfo_Clear(HandleRef a) { }
		public static void delete_CNWFeatCategorySubInfo(HandleRef a) => Delete(a);
		public static IntPtr new_CNWFeatCategorySubInfo() => New();
		public static void CNWFeatCategorySubInfo_Bind(HandleRef a, HandleRef b, int c, int d) { }
		public static void CNWFeatCategorySubInfo_Sort(HandleRef a, HandleRef b) { }
		public static void CNWFeatCategorySubInfo_Clear(HandleRef a) { }
		public static int CNWFeatCategorySubInfo_GetCnt(HandleRef a) => default;
		public static void CNWFeatCategorySubInfo_IncCnt(HandleRef a) { }
		public static ushort CNWFeatCategorySubInfo_GetFeatByIdx(HandleRef a, int b) => default;
		public static void delete_CNWItem(HandleRef a) => Delete(a);
		public static IntPtr new_CNWItem() => New();
		public static void CNWItem_SetBaseItemID(HandleRef a, int b) { }
		public static void CNWItem_SetArmorRulesType(HandleRef a, byte b) { }
		public static int CNWItem_IsBaseTypeValidMonkWeapon(HandleRef a) => default;
		public static IntPtr CNWItem_GetArmorSet(HandleRef a) => Child(a.Handle, "CNWItem_GetArmorSet");
		public static void delete_CNWRace(HandleRef a) => Delete(a);
		public static IntPtr new_CNWRace(HandleRef a) => New();
		public static int CNWRace_GetName(HandleRef a) => Get<int>(a.Handle, "CNWRace_Name");
		public static IntPtr CNWRace_GetNameText(HandleRef a) => New();
		public static int CNWRace_GetConverName(HandleRef a) => Get<int>(a.Handle, "CNWRace_ConverName");
		public static IntPtr CNWRace_GetConverNameText(HandleRef a) => New();
		public static int CNWRace_GetConverNameLower(HandleRef a) => Get<int>(a.Handle, "CNWRace_ConverNameLower");
		public static IntPtr CNWRace_GetConverNameLowerText(HandleRef a) => New();
		public static int CNWRace_GetNamePlural(HandleRef a) => Get<int>(a.Handle, "CNWRace_NamePlural");
		public static IntPtr CNWRace_GetNamePluralText(HandleRef a) => New();
		public static int CNWRace_GetNameLower(HandleRef a) => Get<int>(a.Handle, "CNWRace_NameLower");
		public static IntPtr CNWRace_GetNameLowerText(HandleRef a) => New();
		public static int CNWRace_GetNamePluralLower(HandleRef a) => Get<int>(a.Handle, "CNWRace_NamePluralLower");
		public static IntPtr CNWRace_GetNamePluralLowerText(HandleRef a) => New();
		public static int CNWRace_GetDescription(HandleRef a) => Get<int>(a.Handle, "CNWRace_Description");
		public static IntPtr CNWRace_GetDescriptionText(HandleRef a) => New();
		public static int CNWRace_GetDefaultBiography(HandleRef a) => Get<int>(a.Handle, "CNWRace_DefaultBiography");
		public static IntPtr CNWRace_GetDefaultBiographyText(HandleRef a) => New();
		public static int CNWRace_GetAge(HandleRef a) => Get<int>(a.Handle, "CNWRace_Age");
		public static void CNWRace_SetName(HandleRef a, int b) => Put(a.Handle, "CNWRace_Name", b);
		public static void CNWRace_SetConverName(HandleRef a, int b) => Put(a.Handle, "CNWRace_ConverName", b);
		public static void CNWRace_SetConverNameLower(HandleRef a, int b) => Put(a.Handle, "CNWRace_ConverNameLower", b);
		public static void CNWRace_SetNamePlural(HandleRef a, int b) => Put(a.Handle, "CNWRace_NamePlural", b);
		public static void CNWRace_SetNameLower(HandleRef a, int b) => Put(a.Handle, "CNWRace_NameLower", b);
		public static void CNWRace_SetNamePluralLower(HandleRef a, int b) => Put(a.Handle, "CNWRace_NamePluralLower", b);
		public static void CNWRace_SetDescription(HandleRef a, int b) => Put(a.Handle, "CNWRace_Description", b);
		public static void CNWRace_SetDefaultBiography(HandleRef a, int b) => Put(a.Handle, "CNWRace_DefaultBiography", b);
		public static void CNWRace_SetAge(HandleRef a, int b) => Put(a.Handle, "CNWRace_Age", b);
		public static void CNWRace_SetFavoredClass(HandleRef a, byte b) => Put(a.Handle, "CNWRace_FavoredClass", b);
		public static byte CNWRace_GetFavoredClass(HandleRef a) => Get<byte>(a.Handle, "CNWRace_FavoredClass");
		public static void CNWRace_SetHasFavoredClass(HandleRef a, int b) => Put(a.Handle, "CNWRace_HasFavoredClass", b);
		public static int CNWRace_GetHasFavoredClass(HandleRef a) => Get<int>(a.Handle, "CNWRace_HasFavoredClass");
		public static void CNWRace_SetIsHumanoid(HandleRef a, int b) => Put(a.Handle, "CNWRace_IsHumanoid", b);
		public static int CNWRace_GetIsHumanoid(HandleRef a) => Get<int>(a.Handle, "CNWRace_IsHumanoid");
		public static void CNWRace_SetDefaultSubRace(HandleRef a, int b) => Put(a.Handle, "CNWRace_DefaultSubRace", b);
		public static int CNWRace_GetDefaultSubRace(HandleRef a) => Get<int>(a.Handle, "CNWRace_DefaultSubRace");
		public static sbyte CNWRace_GetAttributeAdjust(HandleRef a, int b) => Get<sbyte>(a.Handle, "CNWRace_AttributeAdjust", b);
		public static void CNWRace_SetAttributeAdjust(HandleRef a, int b, sbyte c) => Put(a.Handle, "CNWRace_AttributeAdjust", c, b);
		public static byte CNWRace_GetEndurance(HandleRef a) => Get<byte>(a.Handle, "CNWRace_Endurance");
		public static void CNWRace_SetEndurance(HandleRef a, byte b) => Put(a.Handle, "CNWRace_Endurance", b);
		public static int CNWRace_IsFirstLevelGrantedFeat(HandleRef a, ushort b) => default;
		public static void CNWRace_LoadFeatsTable(HandleRef a, HandleRef b, HandleRef c) { }
		public static int CNWRace_IsPlayerRace(HandleRef a) => default;
		public static void CNWRace_SetIsPlayerRace(HandleRef a, int b) { }
		public static IntPtr CNWRace_GetSubRace(HandleRef a, ushort b) => IntPtr.Zero;
		public static int CNWRace_GetSubRaceIndex(HandleRef a, ushort b) => default;
		public static void CNWRace_AddSubRace(HandleRef a, HandleRef b) { }
		public static IntPtr CNWRace_GetSubRaces(HandleRef a) => Child(a.Handle, "CNWRace_GetSubRaces");
		public static int CNWRace_GetRaceID(HandleRef a) => Get<int>(a.Handle, "CNWRace_RaceID");
		public static void CNWRace_SetRaceID(HandleRef a, int b) => Put(a.Handle, "CNWRace_RaceID", b);
		public static IntPtr CNWRace_GetRaceIconName(HandleRef a) => Get<IntPtr>(a.Handle, "CNWRace_RaceIconName");
		public static void CNWRace_SetRaceIconName(HandleRef a, HandleRef b) => Put(a.Handle, "CNWRace_RaceIconName", b);
		public static IntPtr CNWRace_GetRaceConstant(HandleRef a) => Get<IntPtr>(a.Handle, "CNWRace_RaceConstant");
		public static void CNWRace_SetRaceConstant(HandleRef a, HandleRef b) => Put(a.Handle, "CNWRace_RaceConstant", b);
		public static ushort CNWRace_GetFavoredEnemyFeat(HandleRef a) => Get<ushort>(a.Handle, "CNWRace_FavoredEnemyFeat");
		public static void CNWRace_SetFavoredEnemyFeat(HandleRef a, ushort b) => Put(a.Handle, "CNWRace_FavoredEnemyFeat", b);
		public static ushort CNWRace_GetImprovedFavoredEnemyFeat(HandleRef a) => Get<ushort>(a.Handle, "CNWRace_ImprovedFavoredEnemyFeat");
		public static void CNWRace_SetImprovedFavoredEnemyFeat(HandleRef a, ushort b) => Put(a.Handle, "CNWRace_ImprovedFavoredEnemyFeat", b);
		public static ushort CNWRace_GetFavoredPowerAttackFeat(HandleRef a) => Get<ushort>(a.Handle, "CNWRace_FavoredPowerAttackFeat");
		public static void CNWRace_SetFavoredPowerAttackFeat(HandleRef a, ushort b) => Put(a.Handle, "CNWRace_FavoredPowerAttackFeat", b);
		public static ushort CNWRace_GetIgnoreCritImmunityFeat(HandleRef a) => Get<ushort>(a.Handle, "CNWRace_IgnoreCritImmunityFeat");
		public static void CNWRace_SetIgnoreCritImmunityFeat(HandleRef a, ushort b) => Put(a.Handle, "CNWRace_IgnoreCritImmunityFeat", b);
		public static void delete_CNWRules(HandleRef a) => Delete(a);
		public static IntPtr new_CNWRules__SWIG_0(HandleRef a, HandleRef b) => New();
		public static IntPtr new_CNWRules__SWIG_1(HandleRef a) => New();
		public static IntPtr CNWRules_GetBaseItem(HandleRef a, int b) => IntPtr.Zero;
		public static IntPtr CNWRules_GetArmorRulesStats(HandleRef a, int b) => IntPtr.Zero;
		public static uint CNWRules_GetExperienceLevel(HandleRef a, byte b) => default;
		/// <summary>
		/// Only the row index decides the result: any index below the spells table's row count gets
		/// an object marked valid, and anything at or past it gives a null pointer. Every other
		/// property of that spell reads as its type's default here (name, school, levels, scripts),
		/// whereas the native spell carries the values from its row. For example, with a 3-row
		/// table, index 2 gives a valid spell object and index 3 gives null.
		/// </summary>
		public static IntPtr CNWRules_GetSpell(HandleRef a, uint b) => b < Rows("spells") ? Row(a.Handle, "CNWRules_GetSpell", (int)b, s => Put(s, "CNWSpell_IsValid", 1)) : IntPtr.Zero;
		public static IntPtr CNWRules_GetSpellFromMetaType(HandleRef a, int b) => IntPtr.Zero;
		/// <summary>
		/// The count is the toolset's spells table row count. It is 0 when the toolset's table
		/// manager cannot be found at run time, so in that case no spell is reachable through
		/// GetSpell.
		/// </summary>
		public static int CNWRules_GetNumSpells(HandleRef a) => Rows("spells");
		public static void CNWRules_SortSpells(HandleRef a) { }
		public static ushort CNWRules_GetSortedSpellID(HandleRef a, int b) => default;
		public static int CNWRules_GetNumSortedSpellIDs(HandleRef a) => default;
		public static int CNWRules_GetGroupedSpellListSize(HandleRef a) => default;
		public static IntPtr CNWRules_GetGroupedSpellListAtIndex(HandleRef a, int b) => IntPtr.Zero;
		public static IntPtr CNWRules_GetGroupedSpellList(HandleRef a, HandleRef b) => IntPtr.Zero;
		public static IntPtr CNWRules_GetSpellTargetingUI(HandleRef a, int b) => IntPtr.Zero;
		public static int CNWRules_CompareSpellName(HandleRef a, ushort b, ushort c) => default;
		public static int CNWRules_GetSpellcraftRequiredToScribeSpell(HandleRef a, ushort b) => default;
		public static int CNWRules_CompareSpellLevelForClass(HandleRef a, byte b, ushort c, ushort d) => default;
		public static int CNWRules_CompareSpellBardLevel(HandleRef a, ushort b, ushort c) => default;
		public static int CNWRules_CompareSpellClericLevel(HandleRef a, ushort b, ushort c) => default;
		public static int CNWRules_CompareSpellDruidLevel(HandleRef a, ushort b, ushort c) => default;
		public static int CNWRules_CompareSpellPaladinLevel(HandleRef a, ushort b, ushort c) => default;
		public static int CNWRules_CompareSpellRangerLevel(HandleRef a, ushort b, ushort c) => default;
		public static int CNWRules_CompareSpellSorcererLevel(HandleRef a, ushort b, ushort c) => default;
		public static int CNWRules_CompareSpellWizardLevel(HandleRef a, ushort b, ushort c) => default;
		public static int CNWRules_CompareSpellWarlockLevel(HandleRef a, ushort b, ushort c) => default;
		public static int CNWRules_CompareSpellInnateLevel(HandleRef a, ushort b, ushort c) => default;
		public static void CNWRules_CacheDifficultySettingFromServer(HandleRef a, int b) { }
		public static int CNWRules_GetCacheDifficultySettingFromServer(HandleRef a) => default;
		public static byte CNWRules_GetNumClasses(HandleRef a) => (byte)Rows("classes");
		/// <summary>
		/// Only three values come from the class row: the class ID, and 1 or 0 for the SpellCaster
		/// and MemorizesSpells columns, where a cell that is anything but "1" (including a blank or
		/// missing cell) counts as 0. Names, hit die, saves, skills and the class's other tables
		/// read as defaults here, while the native class loads them from its row. A row object is
		/// filled only the first time that index is asked for; later calls return the same handle
		/// without reading the table again.
		/// </summary>
		public static IntPtr CNWRules_GetClass(HandleRef a, byte b) => b < Rows("classes") ? Row(a.Handle, "CNWRules_GetClass", b, c =>
		{
			Put(c, "CNWClass_ClassID", (int)b);
			Put(c, "CNWClass_IsSpellCasterClass", Cell("classes", "SpellCaster", b) == "1" ? 1 : 0);
			Put(c, "CNWClass_HasMemorizedSpells", Cell("classes", "MemorizesSpells", b) == "1" ? 1 : 0);
		}) : IntPtr.Zero;
		public static byte CNWRules_GetNumRaces(HandleRef a) => default;
		public static IntPtr CNWRules_GetRace(HandleRef a, ushort b) => IntPtr.Zero;
		public static byte CNWRules_GetNumSubRaces(HandleRef a) => default;
		public static IntPtr CNWRules_GetSubRace(HandleRef a, ushort b) => IntPtr.Zero;
		public static int CNWRules_GetNumSubRacesForRace(HandleRef a, ushort b) => default;
		public static IntPtr CNWRules_GetSubRaceOfRace(HandleRef a, ushort b, ushort c) => IntPtr.Zero;
		public static byte CNWRules_GetNumSkills(HandleRef a) => default;
		public static IntPtr CNWRules_GetSkill(HandleRef a, ushort b) => IntPtr.Zero;
		public static sbyte CNWRules_GetAttributeRaceAdj(HandleRef a, int b, ushort c, ushort d) => default;
		public static byte CNWRules_GetSpellLevelMinAbilityScore(HandleRef a, byte b) => default;
		public static sbyte CNWRules_GetAttributeModifier(HandleRef a, sbyte b) => default;
		public static IntPtr CNWRules_GetCraftPotion(HandleRef a, ushort b) => IntPtr.Zero;
		public static byte CNWRules_GetNumCraftPotions(HandleRef a) => default;
		public static IntPtr CNWRules_GetCraftDistill(HandleRef a, ushort b) => IntPtr.Zero;
		public static byte CNWRules_GetNumCraftDistills(HandleRef a) => default;
		public static IntPtr CNWRules_GetCraftBreakdown(HandleRef a, ushort b) => IntPtr.Zero;
		public static byte CNWRules_GetNumCraftBreakdowns(HandleRef a) => default;
		public static IntPtr CNWRules_GetCharBackground(HandleRef a, uint b) => IntPtr.Zero;
		public static byte CNWRules_GetNumCharBackgrounds(HandleRef a) => default;
		public static ushort CNWRules_GetFeatFromCharBackground(HandleRef a, uint b) => default;
		public static IntPtr CNWRules_GetSkillMounted(HandleRef a, ushort b) => IntPtr.Zero;
		public static byte CNWRules_GetNumSkillMounteds(HandleRef a) => default;
		public static ushort CNWRules_GetSkillMountedMatch(HandleRef a, HandleRef b) => default;
		public static byte CNWRules_CalcPointCost(HandleRef a, sbyte b) => default;
		public static IntPtr CNWRules_GetDomain(HandleRef a, ushort b) => IntPtr.Zero;
		public static byte CNWRules_GetNumDomains(HandleRef a) => default;
		public static byte CNWRules_GetFeatExpansionLevel(ushort a) => default;
		public static byte CNWRules_GetSkillExpansionLevel(ushort a) => default;
		public static byte CNWRules_GetClassExpansionLevel(byte a) => default;
		public static byte CNWRules_GetSpellExpansionLevel(uint a) => default;
		public static byte CNWRules_GetFamiliarExpansionLevel(byte a, int b) => default;
		public static void CNWRules_SetMaxLevel(HandleRef a, byte b) => Put(a.Handle, "CNWRules_MaxLevel", b);
		public static byte CNWRules_GetMaxLevel(HandleRef a) => Get<byte>(a.Handle, "CNWRules_MaxLevel");
		/// <summary>
		/// In this stub every feat ID gives a null pointer, and GetNumFeats reports 0. The native
		/// rules return the loaded feat for an ID that is valid.
		/// </summary>
		public static IntPtr CNWRules_GetFeat(HandleRef a, ushort b) => IntPtr.Zero;
		public static IntPtr CNWRules_GetUnsafeFeat(HandleRef a, ushort b) => IntPtr.Zero;
		public static IntPtr CNWRules_GetFeatByConstant(HandleRef a, HandleRef b) => IntPtr.Zero;
		public static ushort CNWRules_GetNumFeats(HandleRef a) => default;
		public static IntPtr CNWRules_GetMasterFeatNameText(HandleRef a, sbyte b) => New();
		public static IntPtr CNWRules_GetMasterFeatDescriptionText(HandleRef a, sbyte b) => New();
		public static IntPtr CNWRules_GetMasterFeatIcon(HandleRef a, sbyte b) => Child(a.Handle, "CNWRules_GetMasterFeatIcon", b);
		public static ushort CNWRules_GetMasterFeatFirstSubFeat(HandleRef a, sbyte b) => default;
		public static ushort CNWRules_GetMasterFeatNextSubFeat(HandleRef a) => default;
		public static ushort CNWRules_GetSortedFeatID(HandleRef a, ushort b) => default;
		public static ushort CNWRules_GetNumSortedFeats(HandleRef a) => default;
		public static void CNWRules_SortFeats(HandleRef a) { }
		public static int CNWRules_GetNumMetamagics(HandleRef a) => default;
		public static byte CNWRules_GetMetaMagicLevelCost(HandleRef a, uint b, HandleRef c) => default;
		public static IntPtr CNWRules_GetMetaMagicInfo(HandleRef a, uint b) => IntPtr.Zero;
		public static uint CNWRules_GetFirstMetaMagicType(HandleRef a, uint b) => default;
		public static uint CNWRules_GetNextMetaMagicType(HandleRef a) => default;
		public static IntPtr CNWRules_GetMetaMagicIconPrefix(HandleRef a, uint b) => Child(a.Handle, "CNWRules_GetMetaMagicIconPrefix", b);
		public static IntPtr CNWRules_GetMetaMagicIconSuffix(HandleRef a, uint b) => Child(a.Handle, "CNWRules_GetMetaMagicIconSuffix", b);
		public static int CNWRules_CompareFeatName(HandleRef a, ushort b, ushort c) => default;
		public static ushort CNWRules_GetFirstFeatIdxByCategory(HandleRef a, int b) => default;
		public static ushort CNWRules_GetNextFeatIdxByCategory(HandleRef a) => default;
		public static ushort CNWRules_GetCosmopolitanFeatFromSkill(HandleRef a, int b) => default;
		public static ushort CNWRules_GetExtraSpellSlotFeat(HandleRef a, byte b, int c) => default;
		public static ushort CNWRules_GetPracticedSpellcasterFeat(HandleRef a, byte b) => default;
		public static ushort CNWRules_GetArmoredCasterFeat(HandleRef a, byte b) => default;
		public static int CNWRules_GetPowerAtkDmgFeatIdx(HandleRef a, ushort b) => default;
		public static int CNWRules_IsFeatUseable(HandleRef a, byte b, ushort c) => default;
		/// <summary>
		/// In this stub this always answers 0. The native rules roll the requested dice and return
		/// their total.
		/// </summary>
		public static ushort CNWRules_RollDice(HandleRef a, byte b, byte c) => default;
		public static int CNWRules_GetDieRollMode(HandleRef a) => Get<int>(a.Handle, "CNWRules_DieRollMode");
		public static void CNWRules_SetDieRollMode(HandleRef a, int b) => Put(a.Handle, "CNWRules_DieRollMode", b);
		public static float CNWRules_GetSpellRange(HandleRef a, int b) => default;
		public static int CNWRules_GetDifficultyOption(HandleRef a, int b, int c) => default;
		public static int CNWRules_GetWeightedDamageAmount(HandleRef a, int b, int c, int d, int e, int f) => default;
		public static ushort CNWRules_GetHighestAvailableLevelOfFeat(HandleRef a, ushort b) => default;
		public static ushort CNWRules_GetLowestAvailableLevelOfFeat(HandleRef a, ushort b) => default;
		public static IntPtr CNWRules_GetFeatSpell(HandleRef a, ushort b, ushort c) => IntPtr.Zero;
		public static IntPtr CNWRules_Get2DArrays(HandleRef a) => Child(a.Handle, "CNWRules_Get2DArrays");
		public static int CNWRules_GetDeityIndex(HandleRef a, HandleRef b) => default;
		public static IntPtr CNWRules_GetDeityText(HandleRef a, int b) => New();
		public static void CNWRules_ReloadAll__SWIG_0(HandleRef a, HandleRef b) { }
		public static void CNWRules_ReloadAll__SWIG_1(HandleRef a) { }
		public static int CNWRules_GetDamageIndexFromFlags(HandleRef a, uint b) => default;
		public static int CNWRules_GetACModForCreatureSize(HandleRef a, int b) => default;
		public static int CNWRules_GetAttackModForCreatureSize(HandleRef a, int b) => default;
		public static int CNWRules_GetNumClassPackages(HandleRef a) => default;
		public static IntPtr CNWRules_GetClassPackage(HandleRef a, int b) => IntPtr.Zero;
		public static int CNWRules_GetNumBloodTypes(HandleRef a) => default;
		public static IntPtr CNWRules_GetBloodType(HandleRef a, int b) => IntPtr.Zero;
		public static IntPtr CNWRules_GetBloodEffect(HandleRef a, int b, int c, int d) => Child(a.Handle, "CNWRules_GetBloodEffect", b, c, d);
		public static int CNWRules_GetNumDamageLevels(HandleRef a) => default;
		public static IntPtr CNWRules_GetDamageLevelInfo(HandleRef a, int b) => IntPtr.Zero;
		public static int CNWRules_GetIsSpellLevelValid(HandleRef a, byte b) => default;
		public static int CNWRules_GetIsSpellSchoolValid(HandleRef a, byte b) => default;
		public static int CNWRules_GetIsClassValid(HandleRef a, byte b) => default;
		public static int CNWRules_GetIsExperienceLevelValid(HandleRef a, byte b) => default;
		public static int CNWRules_GetIsRaceValid(HandleRef a, ushort b) => default;
		public static int CNWRules_GetIsSubRaceValid(HandleRef a, ushort b) => default;
		public static int CNWRules_GetIsSkillValid(HandleRef a, ushort b) => default;
		public static int CNWRules_GetIsSpellValid(HandleRef a, uint b) => default;
		public static int CNWRules_GetIsFeatValid(HandleRef a, ushort b) => default;
		public static int CNWRules_GetIsDomainValid(HandleRef a, ushort b) => default;
		public static int CNWRules_GetIsDomainIndexValid(HandleRef a, byte b) => default;
		public static int CNWRules_GetIsBaseItemValid(HandleRef a, int b) => default;
		public static int CNWRules_GetIsArmorRuleStatsIDValid(HandleRef a, int b) => default;
		public static int CNWRules_GetIsClassPackageValid(HandleRef a, int b) => default;
		public static int CNWRules_GetIsBloodTypeValid(HandleRef a, int b) => default;
		public static int CNWRules_GetIsDamageLevelValid(HandleRef a, int b) => default;
		public static int CNWRules_GetFeatHasCombatStyleAltFeat(HandleRef a, ushort b, HandleRef c, HandleRef d) => default;
		public static uint CNWRules_CalculateProjecileTravelTime(HandleRef a, byte b, HandleRef c, HandleRef d) => default;
		public static byte CNWRules_GetProjectileTypeFromDamageType(HandleRef a, byte b) => default;
		public static int CNWRules_GetDamageTypeFromDamageTypeFlag(HandleRef a, int b) => default;
		public static int CNWRules_GetDamageTypeFlagFromDamageType(HandleRef a, int b) => default;
		public static uint CNWRules_CalculateMundaneProjectileTimeToTarget(HandleRef a, HandleRef b, HandleRef c, int d) => default;
		public static int CNWRules_GetIsToggleModeValid(HandleRef a, int b) => default;
		public static ushort CNWRules_GetToggleModeFeatID(HandleRef a, int b) => Get<ushort>(a.Handle, "CNWRules_ToggleModeFeatID", b);
		public static ushort CNWRules_GetToggleModeSkillID(HandleRef a, int b) => Get<ushort>(a.Handle, "CNWRules_ToggleModeSkillID", b);
		public static int CNWRules_GetIsToggleModeTypeFeat(HandleRef a, int b) => default;
		public static int CNWRules_GetIsToggleModeTypeSkill(HandleRef a, int b) => default;
		public static void CNWRules_SetToggleModeFeatID(HandleRef a, int b, ushort c) => Put(a.Handle, "CNWRules_ToggleModeFeatID", c, b);
		public static void CNWRules_SetToggleModeSkillID(HandleRef a, int b, ushort c) => Put(a.Handle, "CNWRules_ToggleModeSkillID", c, b);
		public static void CNWRules_GetToggleModeIcon(HandleRef a, int b, HandleRef c) { }
		public static void CNWRules_GetToggleModeToolTipText(HandleRef a, int b, HandleRef c) { }
		public static int CNWRules_GetToggleModeForCombatMode(HandleRef a, int b) => default;
		public static int CNWRules_GetCombatModeForToggleMode(HandleRef a, int b) => default;
		public static int CNWRules_GetIsCombatModeUsedInRoundInitialization(HandleRef a, int b) => default;
		public static void delete_CNWSkill(HandleRef a) => Delete(a);
		public static IntPtr new_CNWSkill() => New();
		public static int CNWSkill_GetName(HandleRef a) => Get<int>(a.Handle, "CNWSkill_Name");
		public static IntPtr CNWSkill_GetNameText(HandleRef a) => New();
		public static void CNWSkill_SetName(HandleRef a, int b) => Put(a.Handle, "CNWSkill_Name", b);
		public static int CNWSkill_GetDescription(HandleRef a) => Get<int>(a.Handle, "CNWSkill_Description");
		public static IntPtr CNWSkill_GetDescriptionText(HandleRef a) => New();
		public static void CNWSkill_SetDescription(HandleRef a, int b) => Put(a.Handle, "CNWSkill_Description", b);
		public static IntPtr CNWSkill_GetIconName(HandleRef a) => Get<IntPtr>(a.Handle, "CNWSkill_IconName");
		public static void CNWSkill_SetIconName(HandleRef a, HandleRef b) => Put(a.Handle, "CNWSkill_IconName", b);
		public static int CNWSkill_GetUntrained(HandleRef a) => Get<int>(a.Handle, "CNWSkill_Untrained");
		public static void CNWSkill_SetUntrained(HandleRef a, int b) => Put(a.Handle, "CNWSkill_Untrained", b);
		public static int CNWSkill_GetKeyAbility(HandleRef a) => Get<int>(a.Handle, "CNWSkill_KeyAbility");
		public static void CNWSkill_SetKeyAbility(HandleRef a, int b) => Put(a.Handle, "CNWSkill_KeyAbility", b);
		public static int CNWSkill_GetArmorCheckPenalty(HandleRef a) => Get<int>(a.Handle, "CNWSkill_ArmorCheckPenalty");
		public static void CNWSkill_SetArmorCheckPenalty(HandleRef a, int b) => Put(a.Handle, "CNWSkill_ArmorCheckPenalty", b);
		public static int CNWSkill_GetAllClassesCanUse(HandleRef a) => Get<int>(a.Handle, "CNWSkill_AllClassesCanUse");
		public static void CNWSkill_SetAllClassesCanUse(HandleRef a, int b) => Put(a.Handle, "CNWSkill_AllClassesCanUse", b);
		public static int CNWSkill_GetTalentCategory(HandleRef a) => Get<int>(a.Handle, "CNWSkill_TalentCategory");
		public static void CNWSkill_SetTalentCategory(HandleRef a, int b) => Put(a.Handle, "CNWSkill_TalentCategory", b);
		public static int CNWSkill_GetTalentMaxCR(HandleRef a) => Get<int>(a.Handle, "CNWSkill_TalentMaxCR");
		public static void CNWSkill_SetTalentMaxCR(HandleRef a, int b) => Put(a.Handle, "CNWSkill_TalentMaxCR", b);
		public static int CNWSkill_GetHostileSkill(HandleRef a) => Get<int>(a.Handle, "CNWSkill_HostileSkill");
		public static void CNWSkill_SetHostileSkill(HandleRef a, int b) => Put(a.Handle, "CNWSkill_HostileSkill", b);
		public static int CNWSkill_GetCosmopolitanFeat(HandleRef a) => Get<int>(a.Handle, "CNWSkill_CosmopolitanFeat");
		public static void CNWSkill_SetCosmopolitanFeat(HandleRef a, int b) => Put(a.Handle, "CNWSkill_CosmopolitanFeat", b);
		public static int CNWSkill_GetIsAnActiveSkill(HandleRef a) => Get<int>(a.Handle, "CNWSkill_IsAnActiveSkill");
		public static void CNWSkill_SetIsAnActiveSkill(HandleRef a, int b) => Put(a.Handle, "CNWSkill_IsAnActiveSkill", b);
		public static int CNWSkill_GetToggleMode(HandleRef a) => Get<int>(a.Handle, "CNWSkill_ToggleMode");
		public static void CNWSkill_SetToggleMode(HandleRef a, int b) => Put(a.Handle, "CNWSkill_ToggleMode", b);
		public static int CNWSkill_GetIsValidSkill(HandleRef a) => Get<int>(a.Handle, "CNWSkill_IsValidSkill");
		public static void CNWSkill_SetIsValidSkill(HandleRef a, int b) => Put(a.Handle, "CNWSkill_IsValidSkill", b);
		public static int CNWSkill_GetIsPlayerOnly(HandleRef a) => Get<int>(a.Handle, "CNWSkill_IsPlayerOnly");
		public static void CNWSkill_SetIsPlayerOnly(HandleRef a, int b) => Put(a.Handle, "CNWSkill_IsPlayerOnly", b);
		public static void delete_CNWSkillMounted(HandleRef a) => Delete(a);
		public static IntPtr new_CNWSkillMounted() => New();
		public static int CNWSkillMounted_GetName(HandleRef a) => Get<int>(a.Handle, "CNWSkillMounted_Name");
		public static IntPtr CNWSkillMounted_GetNameText(HandleRef a) => New();
		public static void CNWSkillMounted_SetName(HandleRef a, int b) => Put(a.Handle, "CNWSkillMounted_Name", b);
		public static int CNWSkillMounted_GetDescription(HandleRef a) => Get<int>(a.Handle, "CNWSkillMounted_Description");
		public static IntPtr CNWSkillMounted_GetDescriptionText(HandleRef a) => New();
		public static void CNWSkillMounted_SetDescription(HandleRef a, int b) => Put(a.Handle, "CNWSkillMounted_Description", b);
		public static IntPtr CNWSkillMounted_GetCritterRef(HandleRef a) => Get<IntPtr>(a.Handle, "CNWSkillMounted_CritterRef");
		public static void CNWSkillMounted_SetCritterRef(HandleRef a, HandleRef b) => Put(a.Handle, "CNWSkillMounted_CritterRef", b);
		public static int CNWSkillMounted_GetRideRanks(HandleRef a) => Get<int>(a.Handle, "CNWSkillMounted_RideRanks");
		public static void CNWSkillMounted_SetRideRanks(HandleRef a, int b) => Put(a.Handle, "CNWSkillMounted_RideRanks", b);
		public static int CNWSkillMounted_GetSpeed(HandleRef a) => Get<int>(a.Handle, "CNWSkillMounted_Speed");
		public static void CNWSkillMounted_SetSpeed(HandleRef a, int b) => Put(a.Handle, "CNWSkillMounted_Speed", b);
		public static int CNWSkillMounted_GetHeartiness(HandleRef a) => Get<int>(a.Handle, "CNWSkillMounted_Heartiness");
		public static void CNWSkillMounted_SetHeartiness(HandleRef a, int b) => Put(a.Handle, "CNWSkillMounted_Heartiness", b);
		public static void delete_CNWSpell(HandleRef a) => Delete(a);
		public static IntPtr new_CNWSpell(HandleRef a) => New();
		public static int CNWSpell_IsValid(HandleRef a) => Get<int>(a.Handle, "CNWSpell_IsValid");
		public static void CNWSpell_Invalidate(HandleRef a) { }
		public static int CNWSpell_IsMissing(HandleRef a) => default;
		public static void CNWSpell_SetMissing(HandleRef a) { }
		public static IntPtr CNWSpell_GetSpellLabel(HandleRef a) => Child(a.Handle, "CNWSpell_GetSpellLabel");
		public static int CNWSpell_GetSpellName(HandleRef a) => default;
		public static uint CNWSpell_GetSpellDescription(HandleRef a) => default;
		public static IntPtr CNWSpell_GetSpellNameText(HandleRef a) => New();
		public static IntPtr CNWSpell_GetSpellDescriptionText(HandleRef a) => New();
		public static IntPtr CNWSpell_GetSpellIcon(HandleRef a) => Child(a.Handle, "CNWSpell_GetSpellIcon");
		public static IntPtr CNWSpell_GetSpellSchoolString(HandleRef a) => Child(a.Handle, "CNWSpell_GetSpellSchoolString");
		public static byte CNWSpell_GetSpellSchool(HandleRef a) => default;
		public static byte CNWSpell_GetSpellRangeType(HandleRef a) => default;
		public static IntPtr CNWSpell_GetSpellComponent(HandleRef a) => Child(a.Handle, "CNWSpell_GetSpellComponent");
		public static int CNWSpell_GetSpellHasVerbalComponent(HandleRef a) => default;
		public static int CNWSpell_GetSpellHasSomaticComponent(HandleRef a) => default;
		public static ushort CNWSpell_GetSpellTargetType(HandleRef a) => default;
		public static IntPtr CNWSpell_GetSpellImpactScript(HandleRef a) => Child(a.Handle, "CNWSpell_GetSpellImpactScript");
		public static byte CNWSpell_GetSpellLevel(HandleRef a, byte b) => default;
		public static byte CNWSpell_GetSpellBardLevel(HandleRef a) => default;
		public static byte CNWSpell_GetSpellClericLevel(HandleRef a) => default;
		public static byte CNWSpell_GetSpellDruidLevel(HandleRef a) => default;
		public static byte CNWSpell_GetSpellPaladinLevel(HandleRef a) => default;
		public static byte CNWSpell_GetSpellRangerLevel(HandleRef a) => default;
		public static byte CNWSpell_GetSpellSorcererLevel(HandleRef a) => default;
		public static byte CNWSpell_GetSpellWizardLevel(HandleRef a) => default;
		public static byte CNWSpell_GetSpellWarlockLevel(HandleRef a) => default;
		public static byte CNWSpell_GetSpellInnateLevel(HandleRef a) => default;
		public static int CNWSpell_GetIsStandardSpell(HandleRef a) => default;
		public static uint CNWSpell_GetSpellConjureTime(HandleRef a) => default;
		public static ushort CNWSpell_GetSpellConjureAnimation(HandleRef a) => default;
		public static IntPtr CNWSpell_GetSpellConjureSoundMale(HandleRef a) => Child(a.Handle, "CNWSpell_GetSpellConjureSoundMale");
		public static IntPtr CNWSpell_GetSpellConjureSoundFemale(HandleRef a) => Child(a.Handle, "CNWSpell_GetSpellConjureSoundFemale");
		public static IntPtr CNWSpell_GetSpellConjureSoundVFX(HandleRef a) => Child(a.Handle, "CNWSpell_GetSpellConjureSoundVFX");
		public static IntPtr CNWSpell_GetSpellConjureSoundOverride(HandleRef a) => Child(a.Handle, "CNWSpell_GetSpellConjureSoundOverride");
		public static IntPtr CNWSpell_GetSpellConjureVisual(HandleRef a, int b) => Child(a.Handle, "CNWSpell_GetSpellConjureVisual", b);
		public static IntPtr CNWSpell_GetSpellConjureVisuals(HandleRef a) => Child(a.Handle, "CNWSpell_GetSpellConjureVisuals");
		public static IntPtr CNWSpell_GetSpellLowConjureVisuals(HandleRef a) => Child(a.Handle, "CNWSpell_GetSpellLowConjureVisuals");
		public static uint CNWSpell_GetSpellCastTime(HandleRef a) => default;
		public static ushort CNWSpell_GetSpellCastAnimation(HandleRef a) => default;
		public static IntPtr CNWSpell_GetSpellCastVisual(HandleRef a, int b) => Child(a.Handle, "CNWSpell_GetSpellCastVisual", b);
		public static IntPtr CNWSpell_GetSpellCastVisuals(HandleRef a) => Child(a.Handle, "CNWSpell_GetSpellCastVisuals");
		public static IntPtr CNWSpell_GetSpellLowCastVisuals(HandleRef a) => Child(a.Handle, "CNWSpell_GetSpellLowCastVisuals");
		public static IntPtr CNWSpell_GetSpellCastSound(HandleRef a) => Child(a.Handle, "CNWSpell_GetSpellCastSound");
		public static int CNWSpell_GetSpellProjectileSpawn(HandleRef a) => default;
		public static IntPtr CNWSpell_GetSpellProjectileModel(HandleRef a) => Child(a.Handle, "CNWSpell_GetSpellProjectileModel");
		public static IntPtr CNWSpell_GetSpellProjectileSEF(HandleRef a) => Child(a.Handle, "CNWSpell_GetSpellProjectileSEF");
		public static IntPtr CNWSpell_GetSpellLowProjectileSEF(HandleRef a) => Child(a.Handle, "CNWSpell_GetSpellLowProjectileSEF");
		public static uint CNWSpell_GetSpellProjectileType(HandleRef a) => default;
		public static IntPtr CNWSpell_GetSpellProjectileSound(HandleRef a) => Child(a.Handle, "CNWSpell_GetSpellProjectileSound");
		public static byte CNWSpell_GetSpellProjectileOrientationType(HandleRef a) => default;
		public static byte CNWSpell_GetSpellProjectileSpawnPoint(HandleRef a) => default;
		public static IntPtr CNWSpell_GetSpellImpactSEF(HandleRef a) => Child(a.Handle, "CNWSpell_GetSpellImpactSEF");
		public static IntPtr CNWSpell_GetSpellLowImpactSEF(HandleRef a) => Child(a.Handle, "CNWSpell_GetSpellLowImpactSEF");
		public static byte CNWSpell_GetSpellImmunityType(HandleRef a) => default;
		public static byte CNWSpell_GetSpellImmunityItem(HandleRef a) => default;
		public static int CNWSpell_GetTalentCategory(HandleRef a) => default;
		public static int CNWSpell_GetTalentMaxCR(HandleRef a) => default;
		public static ushort CNWSpell_GetSubRadialSpell(HandleRef a, byte b) => default;
		public static IntPtr CNWSpell_GetSubRadialSpellPtr(HandleRef a, byte b) => IntPtr.Zero;
		public static byte CNWSpell_GetSubRadialSpellCount(HandleRef a) => default;
		public static int CNWSpell_GetSpellUseConcentration(HandleRef a) => default;
		public static uint CNWSpell_GetSpellMasterSpell(HandleRef a) => default;
		public static uint CNWSpell_GetCounterSpell1(HandleRef a) => default;
		public static uint CNWSpell_GetCounterSpell2(HandleRef a) => default;
		public static byte CNWSpell_GetUserType(HandleRef a) => default;
		public static int CNWSpell_GetSpontaneouslyCastable(HandleRef a) => default;
		public static byte CNWSpell_GetSpontaneouslyCastableClassReq(HandleRef a) => default;
		public static int CNWSpell_GetMetamagicAllowed(HandleRef a, uint b) => default;
		public static uint CNWSpell_GetAsMetamagic(HandleRef a) => default;
		public static uint CNWSpell_GetAltMessage(HandleRef a) => default;
		public static int CNWSpell_GetIsEldritchInvocation(HandleRef a) => default;
		public static int CNWSpell_GetIsEldritchShape(HandleRef a) => default;
		public static int CNWSpell_GetIsEldritchEssence(HandleRef a) => default;
		public static int CNWSpell_GetSpellHostile(HandleRef a) => default;
		public static int CNWSpell_GetSpellFeatRaw(HandleRef a) => default;
		public static ushort CNWSpell_GetSpellFeatID(HandleRef a) => default;
		public static ushort CNWSpell_GetSpellSubFeatID(HandleRef a) => default;
		public static int CNWSpell_GetSpellHasSubFeatID(HandleRef a) => default;
		public static int CNWSpell_GetHasProjectile(HandleRef a) => default;
		public static byte CNWSpell_GetObjectTypeForSpellTargetFlag(ushort a) => default;
		public static ushort CNWSpell_GetSpellTargetFlagForObjectType(byte a) => default;
		public static byte CNWSpell_GetTargetingUI(HandleRef a) => Get<byte>(a.Handle, "CNWSpell_TargetingUI");
		public static void CNWSpell_SetTargetingUI(HandleRef a, byte b) => Put(a.Handle, "CNWSpell_TargetingUI", b);
		public static float CNWSpell_GetSpellRangeDistance(HandleRef a) => default;
		public static bool CNWSpell_IsSpellRangeTypeValid(byte a) => default;
		public static byte CNWSpell_GetSpellRangeTypeFromString(HandleRef a) => default;
		public static bool CNWSpell_GetIsCastableOnDeadObjects(HandleRef a) => Get<bool>(a.Handle, "CNWSpell_IsCastableOnDeadObjects");
		public static void CNWSpell_SetIsCastableOnDeadObjects(HandleRef a, bool b) => Put(a.Handle, "CNWSpell_IsCastableOnDeadObjects", b);
		public static int CNWSpell_nNUM_SPELL_VISUALS_PER_SPELL_get() => default;
		public static void delete_CNWSpellArray(HandleRef a) => Delete(a);
		public static IntPtr new_CNWSpellArray() => New();
		public static IntPtr CNWSpellArray_GetSpell(HandleRef a, int b) => IntPtr.Zero;
		public static IntPtr CNWSpellArray_GetSpellFromMetaType(HandleRef a, int b) => IntPtr.Zero;
		public static int CNWSpellArray_GetIsSpellValid(HandleRef a, int b) => default;
		public static void CNWSpellArray_Load__SWIG_0(HandleRef a, HandleRef b, HandleRef c) { }
		public static void CNWSpellArray_Load__SWIG_1(HandleRef a, HandleRef b) { }
		public static int CNWSpellArray_GetNumSpells(HandleRef a) => default;
		public static IntPtr CNWSpellArray_GetTargetingUI(HandleRef a, int b) => IntPtr.Zero;
		public static int CNWSpellArray_GetNumSortedSpellIDs(HandleRef a) => default;
		public static ushort CNWSpellArray_GetSortedSpellID(HandleRef a, int b) => default;
		public static int CNWSpellArray_CompareSpellName(HandleRef a, HandleRef b, ushort c, ushort d) => default;
		public static void CNWSpellArray_BuildSortedSpellIDList(HandleRef a, HandleRef b) { }
		public static int CNWSpellArray_GetGroupedSpellListSize(HandleRef a) => default;
		public static IntPtr CNWSpellArray_GetGroupedSpellListAtIndex(HandleRef a, int b) => IntPtr.Zero;
		public static IntPtr CNWSpellArray_GetGroupedSpellList(HandleRef a, HandleRef b) => IntPtr.Zero;
		public static void delete_CNWSpellTargetingUI(HandleRef a) => Delete(a);
		public static IntPtr new_CNWSpellTargetingUI__SWIG_0() => New();
		public static IntPtr new_CNWSpellTargetingUI__SWIG_1(HandleRef a) => New(a.Handle);
		public static int CNWSpellTargetingUI_GetShape(HandleRef a) => default;
		public static float CNWSpellTargetingUI_GetWidth(HandleRef a) => default;
		public static float CNWSpellTargetingUI_GetLength(HandleRef a) => default;
		public static IntPtr CNWSpellTargetingUI_GetTextureName(HandleRef a) => Child(a.Handle, "CNWSpellTargetingUI_GetTextureName");
		public static IntPtr CNWSpellTargetingUI_GetHostileTextureName(HandleRef a) => Child(a.Handle, "CNWSpellTargetingUI_GetHostileTextureName");
		public static IntPtr CNWSubRace_SWIGUpcast(IntPtr a) => a;
		public static void delete_CNWSubRace(HandleRef a) => Delete(a);
		public static IntPtr new_CNWSubRace(HandleRef a) => New();
		public static int CNWSubRace_GetBaseRace(HandleRef a) => Get<int>(a.Handle, "CNWSubRace_BaseRace");
		public static void CNWSubRace_SetBaseRace(HandleRef a, int b) => Put(a.Handle, "CNWSubRace_BaseRace", b);
		public static int CNWSubRace_GetECL(HandleRef a) => Get<int>(a.Handle, "CNWSubRace_ECL");
		public static void CNWSubRace_SetECL(HandleRef a, int b) => Put(a.Handle, "CNWSubRace_ECL", b);
		public static int CNWSubRace_GetSubraceID(HandleRef a) => Get<int>(a.Handle, "CNWSubRace_SubraceID");
		public static void CNWSubRace_SetSubraceID(HandleRef a, int b) => Put(a.Handle, "CNWSubRace_SubraceID", b);
		public static void CNWSubRace_SetColor2DAName(HandleRef a, HandleRef b) => Put(a.Handle, "CNWSubRace_Color2DAName", b);
		public static IntPtr CNWSubRace_GetColor2DAName(HandleRef a) => Get<IntPtr>(a.Handle, "CNWSubRace_Color2DAName");
		public static int CNWSubRace_GetAppearanceIndex(HandleRef a) => Get<int>(a.Handle, "CNWSubRace_AppearanceIndex");
		public static void CNWSubRace_SetAppearanceIndex(HandleRef a, int b) => Put(a.Handle, "CNWSubRace_AppearanceIndex", b);
		public static IntPtr CNWSubRace_GetSubRaceIconName(HandleRef a) => Get<IntPtr>(a.Handle, "CNWSubRace_SubRaceIconName");
		public static void CNWSubRace_SetSubRaceIconName(HandleRef a, HandleRef b) => Put(a.Handle, "CNWSubRace_SubRaceIconName", b);
		public static IntPtr CNWSubRace_GetSubRaceBannerName(HandleRef a) => Get<IntPtr>(a.Handle, "CNWSubRace_SubRaceBannerName");
		public static void CNWSubRace_SetSubRaceBannerName(HandleRef a, HandleRef b) => Put(a.Handle, "CNWSubRace_SubRaceBannerName", b);
		public static IntPtr CNWSubRace_GetSubRaceConstant(HandleRef a) => Get<IntPtr>(a.Handle, "CNWSubRace_SubRaceConstant");
		public static void CNWSubRace_SetSubRaceConstant(HandleRef a, HandleRef b) => Put(a.Handle, "CNWSubRace_SubRaceConstant", b);
		public static IntPtr COEIShimResMan_SWIGUpcast(IntPtr a) => a;
		public static void delete_COEIShimResMan(HandleRef a) => Delete(a);
		public static IntPtr COEIShimResMan_GetResObject__SWIG_0(HandleRef a, HandleRef b, HandleRef c) => Get<IntPtr>(a.Handle, "COEIShimResMan_ResObject", b, c);
		public static IntPtr COEIShimResMan_GetResObject__SWIG_1(HandleRef a, HandleRef b, HandleRef c, HandleRef d) => Get<IntPtr>(a.Handle, "COEIShimResMan_ResObject", b, c, d);
		public static IntPtr COEIShimResMan_GetResObject__SWIG_2(HandleRef a, HandleRef b, HandleRef c, HandleRef d) => Get<IntPtr>(a.Handle, "COEIShimResMan_ResObject", b, c, d);
		public static void COEIShimResMan_SetResObject__SWIG_0(HandleRef a, HandleRef b, HandleRef c, HandleRef d, HandleRef e) => Put(a.Handle, "COEIShimResMan_ResObject", e, b, c, d);
		public static void COEIShimResMan_SetResObject__SWIG_1(HandleRef a, HandleRef b, HandleRef c, HandleRef d) => Put(a.Handle, "COEIShimResMan_ResObject", d, b, c);
		public static IntPtr COEIShimResMan_Demand(HandleRef a, HandleRef b) => IntPtr.Zero;
		public static void COEIShimResMan_Dump__SWIG_0(HandleRef a, HandleRef b, int c) { }
		public static void COEIShimResMan_Dump__SWIG_1(HandleRef a, HandleRef b) { }
		public static int COEIShimResMan_Release(HandleRef a, HandleRef b) => default;
		public static int COEIShimResMan_Request(HandleRef a, HandleRef b) => default;
		public static void COEIShimResMan_Update(HandleRef a, uint b) { }
		public static int COEIShimResMan_ReleaseResObject(HandleRef a, HandleRef b) => default;
		public static int COEIShimResMan_GetKeyEntry__SWIG_0(HandleRef a, HandleRef b, HandleRef c, HandleRef d, HandleRef e, bool f) => default;
		public static int COEIShimResMan_GetKeyEntry__SWIG_1(HandleRef a, HandleRef b, HandleRef c, HandleRef d, HandleRef e) => default;
		public static int COEIShimResMan_GetKeyEntry__SWIG_2(HandleRef a, HandleRef b, HandleRef c, byte d, HandleRef e, HandleRef f, bool g) => default;
		public static int COEIShimResMan_GetKeyEntry__SWIG_3(HandleRef a, HandleRef b, HandleRef c, byte d, HandleRef e, HandleRef f) => default;
		public static int COEIShimResMan_GetKeyEntry__SWIG_4(HandleRef a, HandleRef b, HandleRef c, HandleRef d, HandleRef e, HandleRef f, bool g) => default;
		public static int COEIShimResMan_GetKeyEntry__SWIG_5(HandleRef a, HandleRef b, HandleRef c, HandleRef d, HandleRef e, HandleRef f) => default;
		public static int COEIShimResMan_GetKeyEntry__SWIG_6(HandleRef a, HandleRef b, HandleRef c, byte d, HandleRef e, HandleRef f, HandleRef g, bool h) => default;
		public static int COEIShimResMan_GetKeyEntry__SWIG_7(HandleRef a, HandleRef b, HandleRef c, byte d, HandleRef e, HandleRef f, HandleRef g) => default;
		public static void COEIShimResMan_UpdateCacheAfterWAVDecompression(HandleRef a, HandleRef b, HandleRef c, uint d) { }
		public static int COEIShimResMan_AddEncapsulatedResourceFile(HandleRef a, HandleRef b, bool c, HandleRef d, HandleRef e) => default;
		public static int COEIShimResMan_AddZipResourceFile(HandleRef a, HandleRef b, HandleRef c, HandleRef d) => default;
		public static int COEIShimResMan_AddResourceDirectory(HandleRef a, HandleRef b, bool c, HandleRef d, HandleRef e) => default;
		public static void COEIShimResMan_DumpAll(HandleRef a) { }
		public static void COEIShimResMan_FreeResourceData(HandleRef a, HandleRef b) { }
		public static int COEIShimResMan_Exists__SWIG_0(HandleRef a, HandleRef b, HandleRef c, HandleRef d) => default;
		public static int COEIShimResMan_Exists__SWIG_1(HandleRef a, HandleRef b, HandleRef c) => default;
		public static IntPtr COEIShimResMan_GetEncapsulatedFileDescription(HandleRef a, HandleRef b) => New();
		public static IntPtr COEIShimResMan_GetResOfType__SWIG_0(HandleRef a, HandleRef b, int c) => IntPtr.Zero;
		public static IntPtr COEIShimResMan_GetResOfType__SWIG_1(HandleRef a, HandleRef b) => IntPtr.Zero;
		public static IntPtr COEIShimResMan_GetResOfType__SWIG_2(HandleRef a, HandleRef b, HandleRef c) => IntPtr.Zero;
		public static IntPtr COEIShimResMan_GetResID(HandleRef a, HandleRef b, HandleRef c) => New();
		public static int COEIShimResMan_GetPath(HandleRef a, HandleRef b, HandleRef c, HandleRef d) => default;
		public static int COEIShimResMan_RemoveEncapsulatedResourceFile(HandleRef a, HandleRef b) => default;
		public static int COEIShimResMan_RemoveZipResourceFile(HandleRef a, HandleRef b) => default;
		public static void COEIShimResMan_RemoveZipLocalizationFiles(HandleRef a) { }
		public static int COEIShimResMan_RemoveResourceDirectory__SWIG_0(HandleRef a, HandleRef b, bool c) => default;
		public static int COEIShimResMan_RemoveResourceDirectory__SWIG_1(HandleRef a, HandleRef b) => default;
		public static void COEIShimResMan_ResumeServicing(HandleRef a) { }
		public static int COEIShimResMan_SetTotalResourceMemory(HandleRef a, ulong b) => default;
		public static void COEIShimResMan_SuspendServicing(HandleRef a) { }
		public static int COEIShimResMan_UpdateEncapsulatedResourceFile(HandleRef a, HandleRef b) => default;
		public static int COEIShimResMan_UpdateZipResourceFile(HandleRef a, HandleRef b) => default;
		public static int COEIShimResMan_UpdateResourceDirectory(HandleRef a, HandleRef b) => default;
		public static int COEIShimResMan_UpdateResourceCurrentCampaign(HandleRef a) => default;
		public static IntPtr COEIShimResMan_GetResTypeFromFile(HandleRef a, HandleRef b) => New();
		public static void COEIShimResMan_GetResRefFromFile(HandleRef a, HandleRef b, HandleRef c) { }
		public static int COEIShimResMan_CancelRequest(HandleRef a, HandleRef b) => default;
		public static int COEIShimResMan_ReadRaw(HandleRef a, HandleRef b, int c, HandleRef d) => default;
		public static int COEIShimResMan_CreateDirectory(HandleRef a, HandleRef b) => default;
		public static int COEIShimResMan_NukeDirectory(HandleRef a, HandleRef b) => default;
		public static int COEIShimResMan_CleanDirectory(HandleRef a, HandleRef b) => default;
		public static int COEIShimResMan_RemoveFile(HandleRef a, HandleRef b, HandleRef c) => default;
		public static int COEIShimResMan_GetFreeDiskSpace(HandleRef a, HandleRef b, HandleRef c) => default;
		public static int COEIShimResMan_ServiceCurrentAsyncRes(HandleRef a) => default;
		public static IntPtr COEIShimResMan_GetTableByName(HandleRef a, string b, uint c) => IntPtr.Zero;
		public static IntPtr COEIShimResMan_GetAllDirectoryTablesByAlias(HandleRef a, string b) => New();
		public static void COEIShimResMan_SetAcquireResourceCallback(HandleRef a, HandleRef b) { }
		public static void COEIShimResMan_SetReleaseResourceCallback(HandleRef a, HandleRef b) { }
		public static void delete_CNWClass(HandleRef a) => Delete(a);
		public static IntPtr new_CNWClass(HandleRef a) => New();
		public static void CNWClass_SetClassID(HandleRef a, int b) => Put(a.Handle, "CNWClass_ClassID", b);
		public static void CNWClass_SetName(HandleRef a, uint b) => Put(a.Handle, "CNWClass_Name", b);
		public static void CNWClass_SetNameLower(HandleRef a, uint b) => Put(a.Handle, "CNWClass_NameLower", b);
		public static void CNWClass_SetNamePlural(HandleRef a, uint b) => Put(a.Handle, "CNWClass_NamePlural", b);
		public static int CNWClass_GetClassID(HandleRef a) => Get<int>(a.Handle, "CNWClass_ClassID");
		public static uint CNWClass_GetName(HandleRef a) => Get<uint>(a.Handle, "CNWClass_Name");
		public static IntPtr CNWClass_GetNameText(HandleRef a) => New();
		public static uint CNWClass_GetNameLower(HandleRef a) => Get<uint>(a.Handle, "CNWClass_NameLower");
		public static IntPtr CNWClass_GetNameLowerText(HandleRef a) => New();
		public static uint CNWClass_GetNamePlural(HandleRef a) => Get<uint>(a.Handle, "CNWClass_NamePlural");
		public static IntPtr CNWClass_GetNamePluralText(HandleRef a) => New();
		public static IntPtr CNWClass_GetIcon(HandleRef a) => Get<IntPtr>(a.Handle, "CNWClass_Icon");
		public static void CNWClass_SetIcon(HandleRef a, HandleRef b) => Put(a.Handle, "CNWClass_Icon", b);
		public static IntPtr CNWClass_GetBorderedIcon(HandleRef a) => Get<IntPtr>(a.Handle, "CNWClass_BorderedIcon");
		public static void CNWClass_SetBorderedIcon(HandleRef a, HandleRef b) => Put(a.Handle, "CNWClass_BorderedIcon", b);
		public static void CNWClass_SetDescription(HandleRef a, uint b) => Put(a.Handle, "CNWClass_Description", b);
		public static uint CNWClass_GetDescription(HandleRef a) => Get<uint>(a.Handle, "CNWClass_Description");
		public static IntPtr CNWClass_GetDescriptionText(HandleRef a) => New();
		public static byte CNWClass_GetAttackBonus(HandleRef a, byte b) => default;
		public static byte CNWClass_GetBonusFeats(HandleRef a, byte b) => default;
		public static byte CNWClass_GetBonusNormalFeats(HandleRef a, byte b) => default;
		public static byte CNWClass_GetSkillPointBase(HandleRef a) => Get<byte>(a.Handle, "CNWClass_SkillPointBase");
		public static void CNWClass_SetSkillPointBase(HandleRef a, byte b) => Put(a.Handle, "CNWClass_SkillPointBase", b);
		public static int CNWClass_GetSkillCost(HandleRef a, ushort b, int c) => default;
		public static byte CNWClass_GetFortSaveBonus(HandleRef a, byte b) => default;
		public static byte CNWClass_GetRefSaveBonus(HandleRef a, byte b) => default;
		public static byte CNWClass_GetWillSaveBonus(HandleRef a, byte b) => default;
		public static byte CNWClass_GetSaveBonus(HandleRef a, byte b, byte c) => default;
		public static byte CNWClass_GetSpellGain(HandleRef a, byte b, byte c) => default;
		public static byte CNWClass_GetSpellsKnownPerLevel(HandleRef a, byte b, byte c) => default;
		public static void CNWClass_LoadAttackBonusTable(HandleRef a, HandleRef b) { }
		public static void CNWClass_LoadFeatsTable(HandleRef a, HandleRef b, HandleRef c) { }
		public static void CNWClass_LoadSavingThrowTable(HandleRef a, HandleRef b) { }
		public static void CNWClass_LoadSkillsTable(HandleRef a, HandleRef b) { }
		public static void CNWClass_LoadBonusFeatsTable(HandleRef a, HandleRef b) { }
		public static void CNWClass_LoadSpellGainTable(HandleRef a, HandleRef b) { }
		public static void CNWClass_LoadSpellKnownTable(HandleRef a, HandleRef b) { }
		public static void CNWClass_LoadBonusSpellcasterLevelTable(HandleRef a, HandleRef b) { }
		public static void CNWClass_LoadBonusCasterFeatByClassMap(HandleRef a, HandleRef b) { }
		public static void CNWClass_LoadSpontaneousConversionTable(HandleRef a, HandleRef b) { }
		public static int CNWClass_IsSkillUseable(HandleRef a, ushort b) => default;
		public static void CNWClass_GetClassSkills(HandleRef a, HandleRef b) { }
		public static int CNWClass_IsSkillClassSkill(HandleRef a, ushort b) => default;
		public static int CNWClass_IsPlayerClass(HandleRef a) => default;
		public static void CNWClass_SetIsPlayerClass(HandleRef a, int b) { }
		public static int CNWClass_IsSpellCasterClass(HandleRef a) => Get<int>(a.Handle, "CNWClass_IsSpellCasterClass");
		public static void CNWClass_SetIsSpellCasterClass(HandleRef a, int b) => Put(a.Handle, "CNWClass_IsSpellCasterClass", b);
		public static byte CNWClass_GetClassAlignRestrictions(HandleRef a) => Get<byte>(a.Handle, "CNWClass_ClassAlignRestrictions");
		public static void CNWClass_SetClassAlignRestrictions(HandleRef a, byte b) => Put(a.Handle, "CNWClass_ClassAlignRestrictions", b);
		public static byte CNWClass_GetClassAlignRestrictionType(HandleRef a) => Get<byte>(a.Handle, "CNWClass_ClassAlignRestrictionType");
		public static void CNWClass_SetClassAlignRestrictionType(HandleRef a, byte b) => Put(a.Handle, "CNWClass_ClassAlignRestrictionType", b);
		public static void CNWClass_SetClassAlignRestrictReversed(HandleRef a, int b) => Put(a.Handle, "CNWClass_ClassAlignRestrictReversed", b);
		public static int CNWClass_GetClassAlignRestrictReversed(HandleRef a) => Get<int>(a.Handle, "CNWClass_ClassAlignRestrictReversed");
		public static int CNWClass_GetIsAlignmentAllowed(HandleRef a, byte b, byte c) => default;
		public static int CNWClass_GetHasFixedSpellKnownTable(HandleRef a) => default;
		public static byte CNWClass_GetLevelFeatGranted(HandleRef a, ushort b) => default;
		public static IntPtr CNWClass_GetClassFeat(HandleRef a, ushort b) => IntPtr.Zero;
		public static ushort CNWClass_GetClassFeatTableSize(HandleRef a) => default;
		public static int CNWClass_IsBonusFeat(HandleRef a, ushort b) => default;
		public static int CNWClass_IsNormalFeat(HandleRef a, ushort b) => default;
		public static int CNWClass_IsGrantedFeat(HandleRef a, ushort b, HandleRef c, HandleRef d) => default;
		public static int CNWClass_IsFeatUseable(HandleRef a, ushort b) => default;
		public static byte CNWClass_GetLevelGranted(HandleRef a, ushort b) => default;
		public static void CNWClass_SetPrimaryAbility(HandleRef a, int b) => Put(a.Handle, "CNWClass_PrimaryAbility", b);
		public static int CNWClass_GetPrimaryAbility(HandleRef a) => Get<int>(a.Handle, "CNWClass_PrimaryAbility");
		public static void CNWClass_SetRecommendedAbilityValue(HandleRef a, byte b, byte c) => Put(a.Handle, "CNWClass_RecommendedAbilityValue", c, b);
		public static byte CNWClass_GetRecommendedAbilityValue(HandleRef a, byte b) => Get<byte>(a.Handle, "CNWClass_RecommendedAbilityValue", b);
		public static void CNWClass_SetEffectiveCRForLevel(HandleRef a, byte b, byte c) => Put(a.Handle, "CNWClass_EffectiveCRForLevel", c, b);
		public static byte CNWClass_GetEffectiveCRForLevel(HandleRef a, byte b) => Get<byte>(a.Handle, "CNWClass_EffectiveCRForLevel", b);
		public static IntPtr CNWClass_GetPreReqTable(HandleRef a) => Get<IntPtr>(a.Handle, "CNWClass_PreReqTable");
		public static void CNWClass_SetPreReqTable(HandleRef a, HandleRef b) => Put(a.Handle, "CNWClass_PreReqTable", b);
		public static void CNWClass_SetMaxLevel(HandleRef a, byte b) => Put(a.Handle, "CNWClass_MaxLevel", b);
		public static byte CNWClass_GetMaxLevel(HandleRef a) => Get<byte>(a.Handle, "CNWClass_MaxLevel");
		public static void CNWClass_SetXPPenalty(HandleRef a, int b) => Put(a.Handle, "CNWClass_XPPenalty", b);
		public static int CNWClass_GetXPPenalty(HandleRef a) => Get<int>(a.Handle, "CNWClass_XPPenalty");
		public static void CNWClass_SetDefaultPackage(HandleRef a, uint b) => Put(a.Handle, "CNWClass_DefaultPackage", b);
		public static uint CNWClass_GetDefaultPackage(HandleRef a) => Get<uint>(a.Handle, "CNWClass_DefaultPackage");
		public static byte CNWClass_GetArcSpellUsePerDayLevel(HandleRef a) => Get<byte>(a.Handle, "CNWClass_ArcSpellUsePerDayLevel");
		public static void CNWClass_SetArcSpellUsePerDayLevel(HandleRef a, byte b) => Put(a.Handle, "CNWClass_ArcSpellUsePerDayLevel", b);
		public static byte CNWClass_GetDivSpellUsePerDayLevel(HandleRef a) => Get<byte>(a.Handle, "CNWClass_DivSpellUsePerDayLevel");
		public static void CNWClass_SetDivSpellUsePerDayLevel(HandleRef a, byte b) => Put(a.Handle, "CNWClass_DivSpellUsePerDayLevel", b);
		public static void CNWClass_SetHasMemorizedSpells(HandleRef a, int b) => Put(a.Handle, "CNWClass_HasMemorizedSpells", b);
		public static int CNWClass_GetHasMemorizedSpells(HandleRef a) => Get<int>(a.Handle, "CNWClass_HasMemorizedSpells");
		public static void CNWClass_SetHasArcaneSpells(HandleRef a, int b) => Put(a.Handle, "CNWClass_HasArcaneSpells", b);
		public static int CNWClass_GetHasArcaneSpells(HandleRef a) => Get<int>(a.Handle, "CNWClass_HasArcaneSpells");
		public static void CNWClass_SetHasDivineSpells(HandleRef a, int b) => Put(a.Handle, "CNWClass_HasDivineSpells", b);
		public static int CNWClass_GetHasDivineSpells(HandleRef a) => Get<int>(a.Handle, "CNWClass_HasDivineSpells");
		public static byte CNWClass_GetEpicLevel(HandleRef a) => Get<byte>(a.Handle, "CNWClass_EpicLevel");
		public static void CNWClass_SetEpicLevel(HandleRef a, byte b) => Put(a.Handle, "CNWClass_EpicLevel", b);
		public static void CNWClass_SetSpellAbility(HandleRef a, int b) => Put(a.Handle, "CNWClass_SpellAbility", b);
		public static int CNWClass_GetSpellAbility(HandleRef a) => Get<int>(a.Handle, "CNWClass_SpellAbility");
		public static void CNWClass_SetHasAllSpellsKnown(HandleRef a, int b) => Put(a.Handle, "CNWClass_HasAllSpellsKnown", b);
		public static int CNWClass_GetHasAllSpellsKnown(HandleRef a) => Get<int>(a.Handle, "CNWClass_HasAllSpellsKnown");
		public static void CNWClass_SetHasDomainSpells(HandleRef a, int b) => Put(a.Handle, "CNWClass_HasDomainSpells", b);
		public static int CNWClass_GetHasDomainSpells(HandleRef a) => Get<int>(a.Handle, "CNWClass_HasDomainSpells");
		public static void CNWClass_SetHasSchool(HandleRef a, int b) => Put(a.Handle, "CNWClass_HasSchool", b);
		public static int CNWClass_GetHasSchool(HandleRef a) => Get<int>(a.Handle, "CNWClass_HasSchool");
		public static void CNWClass_SetHasFamiliar(HandleRef a, int b) => Put(a.Handle, "CNWClass_HasFamiliar", b);
		public static int CNWClass_GetHasFamiliar(HandleRef a) => Get<int>(a.Handle, "CNWClass_HasFamiliar");
		public static void CNWClass_SetHasAnimalCompanion(HandleRef a, int b) => Put(a.Handle, "CNWClass_HasAnimalCompanion", b);
		public static int CNWClass_GetHasAnimalCompanion(HandleRef a) => Get<int>(a.Handle, "CNWClass_HasAnimalCompanion");
		public static void CNWClass_SetHasSpontaneousSpells(HandleRef a, int b) => Put(a.Handle, "CNWClass_HasSpontaneousSpells", b);
		public static int CNWClass_GetHasSpontaneousSpells(HandleRef a) => Get<int>(a.Handle, "CNWClass_HasSpontaneousSpells");
		public static ushort CNWClass_GetSpontaneousConversionSpell(HandleRef a, byte b) => default;
		public static ushort CNWClass_GetAltSpontaneousConversionSpell(HandleRef a, byte b) => default;
		public static IntPtr CNWClass_GetSpontaneousConversionIcon(HandleRef a, byte b) => Child(a.Handle, "CNWClass_GetSpontaneousConversionIcon", b);
		public static IntPtr CNWClass_GetAltSpontaneousConversionIcon(HandleRef a, byte b) => Child(a.Handle, "CNWClass_GetAltSpontaneousConversionIcon", b);
		public static byte CNWClass_GetMaxSpellLevel(HandleRef a, byte b) => default;
		public static void CNWClass_SetFEATPracticedSpellcaster(HandleRef a, ushort b) { }
		public static int CNWClass_GetFEATPracticedSpellcaster(HandleRef a) => default;
		public static void CNWClass_SetFEATExtraSlot(HandleRef a, ushort b) => Put(a.Handle, "CNWClass_FEATExtraSlot", b);
		public static ushort CNWClass_GetFEATExtraSlot(HandleRef a) => Get<ushort>(a.Handle, "CNWClass_FEATExtraSlot");
		public static void CNWClass_SetFEATArmoredCaster(HandleRef a, ushort b) => Put(a.Handle, "CNWClass_FEATArmoredCaster", b);
		public static ushort CNWClass_GetFEATArmoredCaster(HandleRef a) => Get<ushort>(a.Handle, "CNWClass_FEATArmoredCaster");
		public static int CNWClass_GetHasInvocations(HandleRef a) => default;
		public static void CNWClass_SetMetamagicAllowed(HandleRef a, int b) => Put(a.Handle, "CNWClass_MetamagicAllowed", b);
		public static int CNWClass_GetMetamagicAllowed(HandleRef a) => Get<int>(a.Handle, "CNWClass_MetamagicAllowed");
		public static void CNWClass_SetHasInfiniteSpells(HandleRef a, int b) => Put(a.Handle, "CNWClass_HasInfiniteSpells", b);
		public static int CNWClass_GetHasInfiniteSpells(HandleRef a) => Get<int>(a.Handle, "CNWClass_HasInfiniteSpells");
		public static byte CNWClass_GetHitDie(HandleRef a) => Get<byte>(a.Handle, "CNWClass_HitDie");
		public static void CNWClass_SetHitDie(HandleRef a, byte b) => Put(a.Handle, "CNWClass_HitDie", b);
		public static int CNWClass_GrantsBonusSpellcasterLevel(HandleRef a, byte b) => default;
		public static byte CNWClass_GetTotalBonusSpellcasterLevels(HandleRef a, byte b) => default;
		public static ushort CNWClass_GetBonusCasterFeatByClass(HandleRef a, byte b) => default;
		public static void CNWClass_SetSpellSwapMinLevel(HandleRef a, byte b) => Put(a.Handle, "CNWClass_SpellSwapMinLevel", b);
		public static byte CNWClass_GetSpellSwapMinLevel(HandleRef a) => Get<byte>(a.Handle, "CNWClass_SpellSwapMinLevel");
		public static void CNWClass_SetSpellSwapLevelInterval(HandleRef a, byte b) => Put(a.Handle, "CNWClass_SpellSwapLevelInterval", b);
		public static byte CNWClass_GetSpellSwapLevelInterval(HandleRef a) => Get<byte>(a.Handle, "CNWClass_SpellSwapLevelInterval");
		public static void CNWClass_SetSpellSwapLevelDiff(HandleRef a, byte b) => Put(a.Handle, "CNWClass_SpellSwapLevelDiff", b);
		public static byte CNWClass_GetSpellSwapLevelDiff(HandleRef a) => Get<byte>(a.Handle, "CNWClass_SpellSwapLevelDiff");
		public static byte CNWClass_CalcNumSpellSwaps(HandleRef a, byte b) => default;
		public static void CNWClass_SetFavoredWeaponProficiencyLevel(HandleRef a, byte b) => Put(a.Handle, "CNWClass_FavoredWeaponProficiencyLevel", b);
		public static byte CNWClass_GetFavoredWeaponProficiencyLevel(HandleRef a) => Get<byte>(a.Handle, "CNWClass_FavoredWeaponProficiencyLevel");
		public static void CNWClass_SetFavoredWeaponFocusLevel(HandleRef a, byte b) => Put(a.Handle, "CNWClass_FavoredWeaponFocusLevel", b);
		public static byte CNWClass_GetFavoredWeaponFocusLevel(HandleRef a) => Get<byte>(a.Handle, "CNWClass_FavoredWeaponFocusLevel");
		public static void CNWClass_SetFavoredWeaponSpecializationLevel(HandleRef a, byte b) => Put(a.Handle, "CNWClass_FavoredWeaponSpecializationLevel", b);
		public static byte CNWClass_GetFavoredWeaponSpecializationLevel(HandleRef a) => Get<byte>(a.Handle, "CNWClass_FavoredWeaponSpecializationLevel");
		/// <summary>
		/// In this stub every class constant reads 0, so all of them compare equal to each other,
		/// including INVALID and MAX. The native constants are distinct class IDs.
		/// </summary>
		public static byte CNWClass_CCLASS_BARBARIAN_get() => default;
		public static byte CNWClass_CCLASS_BARD_get() => default;
		public static byte CNWClass_CCLASS_CLERIC_get() => default;
		public static byte CNWClass_CCLASS_DRUID_get() => default;
		public static byte CNWClass_CCLASS_FIGHTER_get() => default;
		public static byte CNWClass_CCLASS_MONK_get() => default;
		public static byte CNWClass_CCLASS_PALADIN_get() => default;
		public static byte CNWClass_CCLASS_RANGER_get() => default;
		public static byte CNWClass_CCLASS_ROGUE_get() => default;
		public static byte CNWClass_CCLASS_SORCERER_get() => default;
		public static byte CNWClass_CCLASS_WIZARD_get() => default;
		public static byte CNWClass_CCLASS_ABERRATION_get() => default;
		public static byte CNWClass_CCLASS_ANIMAL_get() => default;
		public static byte CNWClass_CCLASS_CONSTRUCT_get() => default;
		public static byte CNWClass_CCLASS_HUMANOID_get() => default;
		public static byte CNWClass_CCLASS_MONSTROUS_get() => default;
		public static byte CNWClass_CCLASS_ELEMENTAL_get() => default;
		public static byte CNWClass_CCLASS_FEY_get() => default;
		public static byte CNWClass_CCLASS_DRAGON_get() => default;
		public static byte CNWClass_CCLASS_UNDEAD_get() => default;
		public static byte CNWClass_CCLASS_COMMONER_get() => default;
		public static byte CNWClass_CCLASS_BEAST_get() => default;
		public static byte CNWClass_CCLASS_GIANT_get() => default;
		public static byte CNWClass_CCLASS_MAGICBEAST_get() => default;
		public static byte CNWClass_CCLASS_OUTSIDER_get() => default;
		public static byte CNWClass_CCLASS_SHAPECHANGER_get() => default;
		public static byte CNWClass_CCLASS_VERMIN_get() => default;
		public static byte CNWClass_CCLASS_SHADOWDANCER_get() => default;
		public static byte CNWClass_CCLASS_HARPER_get() => default;
		public static byte CNWClass_CCLASS_ARCANEARCHER_get() => default;
		public static byte CNWClass_CCLASS_ASSASSIN_get() => default;
		public static byte CNWClass_CCLASS_BLACKGUARD_get() => default;
		public static byte CNWClass_CCLASS_DIVINECHAMPION_get() => default;
		public static byte CNWClass_CCLASS_KENSEI_get() => default;
		public static byte CNWClass_CCLASS_PALEMASTER_get() => default;
		public static byte CNWClass_CCLASS_SHIFTER_get() => default;
		public static byte CNWClass_CCLASS_DWARVENDEFENDER_get() => default;
		public static byte CNWClass_CCLASS_DRAGONDISCIPLE_get() => default;
		public static byte CNWClass_CCLASS_OOZE_get() => default;
		public static byte CNWClass_CCLASS_WARLOCK_get() => default;
		public static byte CNWClass_CCLASS_ARCANETRICKSTER_get() => default;
		public static byte CNWClass_CCLASS_CAVALIER_get() => default;
		public static byte CNWClass_CCLASS_CONTEMPLATIVE_get() => default;
		public static byte CNWClass_CCLASS_FRENZIEDBERSERKER_get() => default;
		public static byte CNWClass_CCLASS_MYSTICTHEURGE_get() => default;
		public static byte CNWClass_CCLASS_SACREDFIST_get() => default;
		public static byte CNWClass_CCLASS_SHADOWTHIEFOFAMN_get() => default;
		public static byte CNWClass_CCLASS_NW9WARDER_get() => default;
		public static byte CNWClass_CCLASS_NW9MAGUS_get() => default;
		public static byte CNWClass_CCLASS_NW9AGENT_get() => default;
		public static byte CNWClass_CCLASS_DUELIST_get() => default;
		public static byte CNWClass_CCLASS_WARPRIEST_get() => default;
		public static byte CNWClass_CCLASS_ELDRITCH_KNIGHT_get() => default;
		public static byte CNWClass_CCLASS_EXPANSION_1_get() => default;
		public static byte CNWClass_CCLASS_RED_WIZARD_get() => default;
		public static byte CNWClass_CCLASS_ARCANE_SCHOLAR_get() => default;
		public static byte CNWClass_CCLASS_SPIRIT_SHAMAN_get() => default;
		public static byte CNWClass_CCLASS_STORMLORD_get() => default;
		public static byte CNWClass_CCLASS_INVISIBLE_BLADE_get() => default;
		public static byte CNWClass_CCLASS_FAVORED_SOUL_get() => default;
		public static byte CNWClass_CCLASS_EXPANSION_2_get() => default;
		public static byte CNWClass_CCLASS_SWASHBUCKLER_get() => default;
		public static byte CNWClass_CCLASS_DOOMGUIDE_get() => default;
		public static byte CNWClass_CCLASS_HELLFIRE_WARLOCK_get() => default;
		public static byte CNWClass_CCLASS_MAX_get() => default;
		public static byte CNWClass_CCLASS_MAX_OFFICIAL_get() => default;
		public static byte CNWClass_CCLASS_INVALID_get() => default;
		public static byte CNWClass_CCLASS_EXPANSION_3_get() => default;
		public static float PROJECTILE_PATH_LOW_ORBIT_MAX_HEIGHT_get() => default;
		public static float FAMILIAR_LOSE_POSSESSION_DIST_get() => default;
		public static float FAMILIAR_LOSE_POSSESSION_WARNING_DIST_get() => default;
		public static float FAMILIAR_TAKE_POSSESSION_MAX_DIST_get() => default;
		public static uint FAMILIAR_LOSE_POSSESSION_WARNING_TIME_get() => default;
		public static int REPUTATION_BUMP_THRESHOLD_get() => default;
		public static int CBKGD_NUM_ORPREREQCLASSES_get() => default;
		public static int TRUE_get() => 1;
		public static int FALSE_get() => default;
		public static int CNUMMULTICLASS_get() => 4;
		public static int CNWSPELL_NUM_LEVELS_get() => 10;
		public static int SPELL_NUMBER_OF_LEVELS_get() => 10;
		public static int NWCREATURE_SIZE_MEDIUM_get() => default;
		public static int CRULES_ARMOR_CLASS_BASE_get() => default;
		public static short DMGREDUCTION_FLAG_USES_OR_LOGIC_get() => default;
		public static int CNWITEM_PROPERTY_AC_BONUS_get() => default;
		public static int CNWITEM_PROPERTY_DECREASE_AC_get() => default;
		public static void InitializeRulesLib() { }
		public static IntPtr GetInstance_CNWRules() => Child(IntPtr.Zero, "GetInstance_CNWRules");
		public static int CalcStatModifier(byte a) => default;
		public static bool IsAttributeValid(int a) => default;
		public static bool IsBaseAttributeValueValid(byte a) => default;
		public static int GetAttributeForString(string a, bool b) => default;
		public static bool ToggleModeIsStandardMode(int a) => default;
		public static bool ToggleModeIsBardMode(int a) => default;
		public static ulong GetShimResourceManager() => default;
		public static void InitializeShimResourceManager() { }
		public static uint INVALID_OBJECT_ID_get() => default;
		public static uint INVALID_PLAYER_ID_get() => default;
		public static int METAMAGIC_NUM_BITS_get() => default;
		public static uint SPELL_METAMAGIC_NONE_get() => default;
		public static uint SPELL_METAMAGIC_ANY_get() => default;
		public static uint SPELL_METAMAGIC_EMPOWER_get() => default;
		public static uint SPELL_METAMAGIC_EXTEND_get() => default;
		public static uint SPELL_METAMAGIC_MAXIMIZE_get() => default;
		public static uint SPELL_METAMAGIC_QUICKEN_get() => default;
		public static uint SPELL_METAMAGIC_SILENT_get() => default;
		public static uint SPELL_METAMAGIC_STILL_get() => default;
		public static uint SPELL_METAMAGIC_PERSISTENT_get() => default;
		public static uint SPELL_METAMAGIC_PERMANENT_get() => default;
		public static uint SPELL_METAMAGIC_INVOC_DRAINING_BLAST_get() => default;
		public static uint SPELL_METAMAGIC_INVOC_ELDRITCH_SPEAR_get() => default;
		public static uint SPELL_METAMAGIC_INVOC_FRIGHTFUL_BLAST_get() => default;
		public static uint SPELL_METAMAGIC_INVOC_HIDEOUS_BLOW_get() => default;
		public static uint SPELL_METAMAGIC_INVOC_BESHADOWED_BLAST_get() => default;
		public static uint SPELL_METAMAGIC_INVOC_BRIMSTONE_BLAST_get() => default;
		public static uint SPELL_METAMAGIC_INVOC_ELDRITCH_CHAIN_get() => default;
		public static uint SPELL_METAMAGIC_INVOC_HELLRIME_BLAST_get() => default;
		public static uint SPELL_METAMAGIC_INVOC_BEWITCHING_BLAST_get() => default;
		public static uint SPELL_METAMAGIC_INVOC_ELDRITCH_CONE_get() => default;
		public static uint SPELL_METAMAGIC_INVOC_NOXIOUS_BLAST_get() => default;
		public static uint SPELL_METAMAGIC_INVOC_VITRIOLIC_BLAST_get() => default;
		public static uint SPELL_METAMAGIC_INVOC_ELDRITCH_DOOM_get() => default;
		public static uint SPELL_METAMAGIC_INVOC_UTTERDARK_BLAST_get() => default;
		public static uint SPELL_METAMAGIC_INVOC_HINDERING_BLAST_get() => default;
		public static uint SPELL_METAMAGIC_INVOC_BINDING_BLAST_get() => default;
		public static uint SPELL_METAMAGIC_FEATS_get() => default;
		public static uint SPELL_METAMAGIC_ELDRITCH_ESSENCES_get() => default;
		public static uint SPELL_METAMAGIC_ELDRITCH_SHAPES_get() => default;
		public static uint SPELL_METAMAGIC_ELDRITCH_MODIFIERS_get() => default;
		public static uint SPELL_METAMAGIC_VALID_FLAGS_get() => default;
		public static uint SPELL_METAMAGIC_INVALID_get() => default;
		public static int SPELL_METAMAGIC_NUM_get() => default;
		public static int SPELL_INFINITE_CAST_MAGIC_NUMBER_get() => default;
		public static IntPtr m_AttributeValue_get() => Get<IntPtr>(IntPtr.Zero, "m_AttributeValue");
		public static void m_AttributeValue_set(HandleRef a) => Put(IntPtr.Zero, "m_AttributeValue", a);
		public static IntPtr m_PrePolyAttributeValue_get() => Get<IntPtr>(IntPtr.Zero, "m_PrePolyAttributeValue");
		public static void m_PrePolyAttributeValue_set(HandleRef a) => Put(IntPtr.Zero, "m_PrePolyAttributeValue", a);
		public static IntPtr m_AttributeAdjustValue_get() => Get<IntPtr>(IntPtr.Zero, "m_AttributeAdjustValue");
		public static void m_AttributeAdjustValue_set(HandleRef a) => Put(IntPtr.Zero, "m_AttributeAdjustValue", a);
		public static IntPtr m_MinAttributeValue_get() => Get<IntPtr>(IntPtr.Zero, "m_MinAttributeValue");
		public static void m_MinAttributeValue_set(HandleRef a) => Put(IntPtr.Zero, "m_MinAttributeValue", a);
		public static IntPtr m_MaxAttributeValue_get() => Get<IntPtr>(IntPtr.Zero, "m_MaxAttributeValue");
		public static void m_MaxAttributeValue_set(HandleRef a) => Put(IntPtr.Zero, "m_MaxAttributeValue", a);
		public static IntPtr m_GenderValue_get() => Get<IntPtr>(IntPtr.Zero, "m_GenderValue");
		public static void m_GenderValue_set(HandleRef a) => Put(IntPtr.Zero, "m_GenderValue", a);
		public static ushort INVALID_FEAT_ID_get() => default;
		public static ushort FEAT_INVALID_get() => default;
		public static ushort INVALID_SPELL_ID_get() => default;
		public static ushort SPELL_INVALID_get() => default;
		public static int DAMAGE_TYPE_ALL_get() => default;
		public static int DAMAGE_TYPE_BLUDGEONING_get() => default;
		public static int DAMAGE_TYPE_PIERCING_get() => default;
		public static int DAMAGE_TYPE_SLASHING_get() => default;
		public static int DAMAGE_TYPE_MAGICAL_get() => default;
		public static int DAMAGE_TYPE_ACID_get() => default;
		public static int DAMAGE_TYPE_COLD_get() => default;
		public static int DAMAGE_TYPE_DIVINE_get() => default;
		public static int DAMAGE_TYPE_ELECTRICAL_get() => default;
		public static int DAMAGE_TYPE_FIRE_get() => default;
		public static int DAMAGE_TYPE_NEGATIVE_get() => default;
		public static int DAMAGE_TYPE_POSITIVE_get() => default;
		public static int DAMAGE_TYPE_SONIC_get() => default;
		public static int DAMAGE_TYPE_BASE_DAMAGE_get() => default;
		public static int DAMAGE_TYPE_MAX_get() => default;
		/// <summary>
		/// In this stub every damage flag reads 0, so a bitwise test against any of them never
		/// matches. In the native library these flags are distinct bits, and ALL and PHYSICAL
		/// combine several of them.
		/// </summary>
		public static int DAMAGE_FLAG_BLUDGEONING_get() => default;
		public static int DAMAGE_FLAG_PIERCING_get() => default;
		public static int DAMAGE_FLAG_SLASHING_get() => default;
		public static int DAMAGE_FLAG_MAGICAL_get() => default;
		public static int DAMAGE_FLAG_ACID_get() => default;
		public static int DAMAGE_FLAG_COLD_get() => default;
		public static int DAMAGE_FLAG_DIVINE_get() => default;
		public static int DAMAGE_FLAG_ELECTRICAL_get() => default;
		public static int DAMAGE_FLAG_FIRE_get() => default;
		public static int DAMAGE_FLAG_NEGATIVE_get() => default;
		public static int DAMAGE_FLAG_POSITIVE_get() => default;
		public static int DAMAGE_FLAG_SONIC_get() => default;
		public static int DAMAGE_FLAG_BASE_DAMAGE_get() => default;
		public static int DAMAGE_FLAG_PHYSICAL_get() => default;
		public static int DAMAGE_FLAG_ALL_get() => default;
		public static byte CRULES_SPELL_RANGE_PERSONAL_get() => default;
		public static byte CRULES_SPELL_RANGE_TOUCH_get() => default;
		public static byte CRULES_SPELL_RANGE_SHORT_get() => default;
		public static byte CRULES_SPELL_RANGE_MEDIUM_get() => default;
		public static byte CRULES_SPELL_RANGE_LONG_get() => default;
		public static byte CRULES_SPELL_RANGE_INFINITE_get() => default;
		public static byte CRULES_SPELL_RANGE_MAX_RANGES_get() => default;
		public static byte CRULES_SPELL_RANGE_INVALID_get() => default;
		public static byte CRULES_SPELL_RANGE_FIRST_get() => default;
		public static byte CRULES_SPELL_RANGE_LAST_get() => default;
		public static uint STRREF_SPELLLEVEL_0_get() => default;
		public static uint STRREF_SPELLLEVEL_1_get() => default;
		public static uint STRREF_SPELLLEVEL_2_get() => default;
		public static uint STRREF_SPELLLEVEL_3_get() => default;
		public static uint STRREF_SPELLLEVEL_4_get() => default;
		public static uint STRREF_SPELLLEVEL_5_get() => default;
		public static uint STRREF_SPELLLEVEL_6_get() => default;
		public static uint STRREF_SPELLLEVEL_7_get() => default;
		public static uint STRREF_SPELLLEVEL_8_get() => default;
		public static uint STRREF_SPELLLEVEL_9_get() => default;
		public static uint STRREF_NORMAL_TAG_get() => default;
		public static uint STRREF_EMPOWER_TAG_get() => default;
		public static uint STRREF_EXTEND_TAG_get() => default;
		public static uint STRREF_MAXIMIZE_TAG_get() => default;
		public static uint STRREF_QUICKEN_TAG_get() => default;
		public static uint STRREF_SILENT_TAG_get() => default;
		public static uint STRREF_STILL_TAG_get() => default;
		public static uint STRREF_PERSISTENT_TAG_get() => default;
		public static uint STRREF_PERMANENT_TAG_get() => default;
		public static uint STRREF_ELDRITCH_ESSENCE_TAG_get() => default;
		public static uint STRREF_ELDRITCH_SHAPE_TAG_get() => default;
		public static int FEATFILTER_EXCLUDE_NONE_get() => default;
		public static int FEATFILTER_EXCLUDE_PASSIVE_get() => default;
		public static int FEATFILTER_EXCLUDE_HOSTILE_get() => default;
		public static int FEATFILTER_EXCLUDE_NONHOSTILE_get() => default;
		public static int FEATFILTER_EXCLUDE_TOGGLEMODE_get() => default;
		public static uint FEAT_CATEGORY_STRREF_MISC_get() => default;
		public static uint FEAT_CATEGORY_STRREF_GENERAL_get() => default;
		public static uint FEAT_CATEGORY_STRREF_PROFICIENCY_get() => default;
		public static uint FEAT_CATEGORY_STRREF_SPELLCASTING_get() => default;
		public static uint FEAT_CATEGORY_STRREF_METAMAGIC_get() => default;
		public static uint FEAT_CATEGORY_STRREF_ITEMCREATION_get() => default;
		public static uint FEAT_CATEGORY_STRREF_DIVINE_get() => default;
		public static uint FEAT_CATEGORY_STRREF_SKILLNSAVE_get() => default;
		public static uint FEAT_CATEGORY_STRREF_HISTORY_get() => default;
		public static uint FEAT_CATEGORY_STRREF_BACKGROUND_get() => default;
		public static uint FEAT_CATEGORY_STRREF_RACIALABILITY_get() => default;
		public static uint FEAT_CATEGORY_STRREF_CLASSABILITY_get() => default;
		public static uint FEAT_CATEGORY_STRREF_EPIC_get() => default;
		public static uint FEAT_CATEGORY_STRREF_HERITAGE_get() => default;
		public static uint FEAT_CATEGORY_STRREF_TEAMWORK_get() => default;
		public static sbyte SKILL_VALUE_MIN_get() => default;
		public static sbyte SKILL_VALUE_MAX_get() => default;
		public static uint STRREF_THIEVES_TOOLS_get() => default;
		public static uint STRREF_TRAP_KIT_get() => default;
		public static uint STRREF_HEALERS_KIT_get() => default;
		public static int INVALID_REPOSITORY_POSITION_get() => default;
		public static int MAX_ITEM_REPOSITORY_POSITION_get() => default;
		public static int MAX_PLAYER_REPOSITORY_POSITION_get() => default;
		public static int MAX_STORE_REPOSITORY_POSITION_get() => default;
		public static int MESMERIZE_BREAK_ON_ATTACKED_get() => default;
		public static int MESMERIZE_BREAK_ON_NEARBY_COMBAT_get() => default;
		public static IntPtr s_pszATTACKRESULTLABELS_get() => Child(IntPtr.Zero, "s_pszATTACKRESULTLABELS_get");
		public static float CRULES_TRACKING_BASE_RADIUS_get() => default;
		public static float CRULES_TRACKING_SURVIVAL_RANK_DIST_get() => default;
		public static float CRULES_DETECT_UNDEAD_RADIUS_get() => default;
		public static float CRULES_DETECT_SPIRITS_RADIUS_get() => default;
		public static int CRULES_EPITHET_MERCHANTS_FRIEND_DISCOUNT_get() => default;
		public static int CRULES_NW9_MERCHANT_DISCOUNT_get() => default;
		public static int CRULES_BLESSED_OF_WAUKEEN_SAVE_BONUS_get() => default;
		public static sbyte CRULES_RACIAL_LIGHT_BLINDNESS_PENALTY_get() => default;
		public static sbyte CRULES_RACIAL_LIGHT_SENSITIVITY_PENALTY_get() => default;
		public static sbyte CRULES_SHADOWTHIEFAMN_REPUTATION_DISCOUNT_get() => default;
		public static float PROJECTILE_DEFAULT_GRAVITY_ACCEL_get() => default;
		public static uint PROJECTILE_PATH_HIGH_BALLISTIC_TRAVEL_TIME_get() => default;
		public static uint PROJECTILE_PATH_LOW_ORBIT_TRAVEL_TIME_get() => default;
		public static float PROJECTILE_PATH_LOW_ORBIT_INITIAL_DIST_get() => default;
		public static float PROJECTILE_PATH_LOW_ORBIT_GRAVITY_ACCEL_get() => default;
		public static void NWN2_ArmorPiece_SetArmorVisualType(HandleRef a, byte b) { }
		public static IntPtr NWN2_ArmorSet_GetChest(HandleRef a) => Child(a.Handle, "NWN2_ArmorSet_GetChest");
		public static void delete_NWN2_ClassPackage(HandleRef a) => Delete(a);
		public static IntPtr new_NWN2_ClassPackage(HandleRef a) => New();
		public static void NWN2_ClassPackage_Invalidate(HandleRef a) { }
		public static int NWN2_ClassPackage_IsValid(HandleRef a) => default;
		public static string NWN2_ClassPackage_GetSpellPref2DA(HandleRef a) => "";
		public static string NWN2_ClassPackage_GetFeatPref2DA(HandleRef a) => "";
		public static string NWN2_ClassPackage_GetSkillPref2DA(HandleRef a) => "";
		public static string NWN2_ClassPackage_GetEquip2DA(HandleRef a) => "";
		public static int NWN2_ClassPackage_GetNameStrRef(HandleRef a) => default;
		public static int NWN2_ClassPackage_GeDescriptionStrRef(HandleRef a) => default;
		public static IntPtr NWN2_ClassPackage_GetNameText(HandleRef a) => New();
		public static IntPtr NWN2_ClassPackage_GetDescriptionText(HandleRef a) => New();
		public static byte NWN2_ClassPackage_GetClassID(HandleRef a) => default;
		public static int NWN2_ClassPackage_GetAttribute(HandleRef a) => default;
		public static int NWN2_ClassPackage_GetGold(HandleRef a) => default;
		public static byte NWN2_ClassPackage_GetSchool(HandleRef a) => default;
		public static byte NWN2_ClassPackage_GetDomain1(HandleRef a) => default;
		public static byte NWN2_ClassPackage_GetDomain2(HandleRef a) => default;
		public static int NWN2_ClassPackage_GetAssociateType(HandleRef a) => default;
		public static void NWN2_ClassPackage_GetFeatPreferenceList(HandleRef a, HandleRef b) { }
		public static void NWN2_ClassPackage_GetSkillPreferenceList(HandleRef a, HandleRef b) { }
		public static void NWN2_ClassPackage_GetSortedSpellPreferenceList(HandleRef a, HandleRef b) { }
		public static void NWN2_ClassPackage_GetSpellPreferenceList(HandleRef a, HandleRef b, byte c, byte d) { }
		public static void NWN2_ClassPackage_GetEquipmentPreferenceList(HandleRef a, HandleRef b) { }
		public static int NWN2_ClassPackage_Compare(ushort a, ushort b) => default;
		public static void delete_NWN2_CreatureStatsCore(HandleRef a) => Delete(a);
		public static IntPtr new_NWN2_CreatureStatsCore() => New();
		public static IntPtr NWN2_CreatureStatsCore_GetCoreClassInfo__SWIG_0(HandleRef a, byte b) => IntPtr.Zero;
		public static void NWN2_CreatureStatsCore_SetAllBaseAttributes(HandleRef a, int b) { }
		public static byte NWN2_CreatureStatsCore_GetAttribute(HandleRef a, int b) => default;
		public static int NWN2_CreatureStatsCore_GetAttributeRaceAdj(HandleRef a, int b) => default;
		public static byte NWN2_CreatureStatsCore_GetPersistantAttribute(HandleRef a, int b) => default;
		public static void NWN2_CreatureStatsCore_SetBaseAttribute(HandleRef a, int b, byte c) => Put(a.Handle, "NWN2_CreatureStatsCore_BaseAttribute", c, b);
		public static byte NWN2_CreatureStatsCore_GetBaseAttribute(HandleRef a, int b) => Get<byte>(a.Handle, "NWN2_CreatureStatsCore_BaseAttribute", b);
		public static int NWN2_CreatureStatsCore_GetAttributeModifier(HandleRef a, int b) => default;
		public static int NWN2_CreatureStatsCore_GetAttributeModifierWithBonus(HandleRef a, int b, int c) => default;
		public static sbyte NWN2_CreatureStatsCore_GetSavingThrowAbilityMod(HandleRef a, int b) => default;
		public static sbyte NWN2_CreatureStatsCore_CalcSavingThrowClassLevelMod(HandleRef a, int b) => default;
		public static int NWN2_CreatureStatsCore_CalcSavingThrowFeatMod(HandleRef a, int b) => default;
		public static int NWN2_CreatureStatsCore_CalcMaxHitpointsFromHitDice(HandleRef a) => default;
		public static int NWN2_CreatureStatsCore_CalcHalfHitpointsFromHitDice(HandleRef a) => default;
		public static int NWN2_CreatureStatsCore_CalcHitPointModsFromStats(HandleRef a) => default;
		public static int NWN2_CreatureStatsCore_CalcHitPointModsFromFeats(HandleRef a, int b) => default;
		public static byte NWN2_CreatureStatsCore_GetHitDie(HandleRef a, byte b, byte c) => default;
		public static int NWN2_CreatureStatsCore_GetMaxHitPoints(HandleRef a, int b) => default;
		public static void NWN2_CreatureStatsCore_SetRace(HandleRef a, ushort b) => Put(a.Handle, "NWN2_CreatureStatsCore_Race", b);
		public static void NWN2_CreatureStatsCore_SetSubRace(HandleRef a, ushort b) => Put(a.Handle, "NWN2_CreatureStatsCore_SubRace", b);
		public static void NWN2_CreatureStatsCore_SetLightModifier(HandleRef a, sbyte b) => Put(a.Handle, "NWN2_CreatureStatsCore_LightModifier", b);
		public static void NWN2_CreatureStatsCore_SetSpiritOverride(HandleRef a, int b) { }
		public static ushort NWN2_CreatureStatsCore_GetRace(HandleRef a) => Get<ushort>(a.Handle, "NWN2_CreatureStatsCore_Race");
		public static ushort NWN2_CreatureStatsCore_GetSubRace(HandleRef a) => Get<ushort>(a.Handle, "NWN2_CreatureStatsCore_SubRace");
		public static int NWN2_CreatureStatsCore_GetSubRaceIndex(HandleRef a) => default;
		public static IntPtr NWN2_CreatureStatsCore_GetSubRacePtr(HandleRef a) => Child(a.Handle, "NWN2_CreatureStatsCore_GetSubRacePtr");
		public static IntPtr NWN2_CreatureStatsCore_GetRacePtr(HandleRef a) => Child(a.Handle, "NWN2_CreatureStatsCore_GetRacePtr");
		public static IntPtr NWN2_CreatureStatsCore_GetBaseRacePtr(HandleRef a) => Child(a.Handle, "NWN2_CreatureStatsCore_GetBaseRacePtr");
		public static IntPtr NWN2_CreatureStatsCore_GetRaceString(HandleRef a) => New();
		public static sbyte NWN2_CreatureStatsCore_GetLightModifier(HandleRef a) => Get<sbyte>(a.Handle, "NWN2_CreatureStatsCore_LightModifier");
		public static int NWN2_CreatureStatsCore_IsSpirit(HandleRef a) => default;
		public static byte NWN2_CreatureStatsCore_GetNumClasses(HandleRef a) => Get<byte>(a.Handle, "NWN2_CreatureStatsCore_NumClasses");
		public static void NWN2_CreatureStatsCore_SetNumClasses(HandleRef a, byte b) => Put(a.Handle, "NWN2_CreatureStatsCore_NumClasses", b);
		public static byte NWN2_CreatureStatsCore_GetLevel__SWIG_0(HandleRef a, int b) => default;
		public static byte NWN2_CreatureStatsCore_GetLevel__SWIG_1(HandleRef a) => default;
		public static byte NWN2_CreatureStatsCore_GetEffectiveLevel__SWIG_0(HandleRef a, int b) => default;
		public static byte NWN2_CreatureStatsCore_GetEffectiveLevel__SWIG_1(HandleRef a) => default;
		public static byte NWN2_CreatureStatsCore_GetClass(HandleRef a, byte b) => Get<byte>(a.Handle, "NWN2_CreatureStatsCore_Class", b);
		public static byte NWN2_CreatureStatsCore_GetClassLevel__SWIG_0(HandleRef a, byte b) => Get<byte>(a.Handle, "NWN2_CreatureStatsCore_ClassLevel", b);
		public static byte NWN2_CreatureStatsCore_GetClassLevel__SWIG_1(HandleRef a, byte b, int c) => Get<byte>(a.Handle, "NWN2_CreatureStatsCore_ClassLevel", b);
		public static void NWN2_CreatureStatsCore_SetClass(HandleRef a, byte b, byte c) => Put(a.Handle, "NWN2_CreatureStatsCore_Class", c, b);
		public static void NWN2_CreatureStatsCore_SetClassLevel(HandleRef a, byte b, byte c) => Put(a.Handle, "NWN2_CreatureStatsCore_ClassLevel", c, b);
		public static byte NWN2_CreatureStatsCore_GetClassIndex(HandleRef a, byte b) => default;
		public static int NWN2_CreatureStatsCore_GetHasClass(HandleRef a, byte b) => default;
		public static IntPtr NWN2_CreatureStatsCore_GetClassesString(HandleRef a, sbyte b) => New();
		public static IntPtr NWN2_CreatureStatsCore_GetClassString(HandleRef a, byte b, bool c) => New();
		public static void NWN2_CreatureStatsCore_ResetNegativeLevels(HandleRef a) { }
		public static byte NWN2_CreatureStatsCore_GetClassNegativeLevels(HandleRef a, byte b) => Get<byte>(a.Handle, "NWN2_CreatureStatsCore_ClassNegativeLevels", b);
		public static void NWN2_CreatureStatsCore_SetClassNegativeLevels(HandleRef a, byte b, byte c) => Put(a.Handle, "NWN2_CreatureStatsCore_ClassNegativeLevels", c, b);
		public static void NWN2_CreatureStatsCore_ClearClasses(HandleRef a) { }
		public static byte NWN2_CreatureStatsCore_GetEffectiveImprovedUncannyDodgeLevels(HandleRef a) => default;
		public static byte NWN2_CreatureStatsCore_GetPrcCasterIndexByIndex(HandleRef a, byte b) => default;
		public static byte NWN2_CreatureStatsCore_GetPrcCasterIdByIndex(HandleRef a, byte b) => default;
		public static byte NWN2_CreatureStatsCore_GetPrcCasterIndexById(HandleRef a, byte b) => default;
		public static byte NWN2_CreatureStatsCore_GetPrcCasterIdById(HandleRef a, byte b) => default;
		public static int NWN2_CreatureStatsCore_CanChooseDeity(HandleRef a, int b, HandleRef c, int d, int e, int f, int g, int h, int i) => default;
		public static void NWN2_CreatureStatsCore_GrantDeityFavoredWeaponFeats(HandleRef a, byte b, int c, ushort d) { }
		public static int NWN2_CreatureStatsCore_IsGrantedDeityFavoredWeaponFeat(HandleRef a, ushort b, byte c, int d) => default;
		public static int NWN2_CreatureStatsCore_GetSneakAttackDice(HandleRef a, int b) => default;
		public static int NWN2_CreatureStatsCore_ClassPrereqsMet(HandleRef a, HandleRef b) => default;
		public static bool NWN2_CreatureStatsCore_IsSpellAvailable(HandleRef a, HandleRef b) => default;
		public static void NWN2_CreatureStatsCore_ClearFeats(HandleRef a) { }
		public static ushort NWN2_CreatureStatsCore_GetHighestLevelOfFeat(HandleRef a, ushort b) => default;
		public static int NWN2_CreatureStatsCore_CompareFeatIDs(ushort a, ushort b) => default;
		public static int NWN2_CreatureStatsCore_CompareFeatIDNames(HandleRef a, ushort b, ushort c) => default;
		/// <summary>
		/// In this stub an added feat is not kept: HasFeat answers 0 and GetNumberFeats answers 0
		/// afterwards. The native stats record the feat so that those calls report it.
		/// </summary>
		public static void NWN2_CreatureStatsCore_AddFeat(HandleRef a, ushort b) { }
		public static void NWN2_CreatureStatsCore_RemoveFeat(HandleRef a, ushort b) { }
		public static int NWN2_CreatureStatsCore_HasFeat__SWIG_0(HandleRef a, ushort b, int c, int d) => default;
		public static int NWN2_CreatureStatsCore_HasFeat__SWIG_1(HandleRef a, ushort b, int c) => default;
		public static int NWN2_CreatureStatsCore_HasFeat__SWIG_2(HandleRef a, ushort b) => default;
		public static ushort NWN2_CreatureStatsCore_GetFeat(HandleRef a, ushort b) => default;
		public static ushort NWN2_CreatureStatsCore_GetNumberFeats(HandleRef a) => default;
		public static int NWN2_CreatureStatsCore_GetIsFeatIndexValid(HandleRef a, ushort b) => default;
		public static int NWN2_CreatureStatsCore_GetFeatCount(HandleRef a, int b) => default;
		public static int NWN2_CreatureStatsCore_CalcFeatChecksum(HandleRef a) => default;
		public static void NWN2_CreatureStatsCore_AddBonusFeat(HandleRef a, ushort b) { }
		public static void NWN2_CreatureStatsCore_RemoveBonusFeat(HandleRef a, ushort b) { }
		public static int NWN2_CreatureStatsCore_HasBonusFeat(HandleRef a, ushort b) => default;
		public static ushort NWN2_CreatureStatsCore_GetBonusFeat(HandleRef a, ushort b) => default;
		public static ushort NWN2_CreatureStatsCore_GetNumberBonusFeats(HandleRef a) => default;
		public static int NWN2_CreatureStatsCore_GetIsBonusFeatIndexValid(HandleRef a, ushort b) => default;
		public static IntPtr NWN2_CreatureStatsCore_GetFeatsArray(HandleRef a) => Child(a.Handle, "NWN2_CreatureStatsCore_GetFeatsArray");
		public static IntPtr NWN2_CreatureStatsCore_GetBonusFeatsArray(HandleRef a) => Child(a.Handle, "NWN2_CreatureStatsCore_GetBonusFeatsArray");
		public static void NWN2_CreatureStatsCore_GetMatchingFeats(HandleRef a, HandleRef b, int c, int d, int e) { }
		public static int NWN2_CreatureStatsCore_CanAccessToggleMode(HandleRef a, int b) => default;
		public static byte NWN2_CreatureStatsCore_GetLevelOfFeatSourceClass(HandleRef a, ushort b) => default;
		public static byte NWN2_CreatureStatsCore_GetFeatSourceClass(HandleRef a, ushort b) => default;
		public static float NWN2_CreatureStatsCore_GetFeatCooldownTime(HandleRef a, ushort b) => default;
		public static int NWN2_CreatureStatsCore_GetBaseAttackBonus(HandleRef a) => default;
		public static byte NWN2_CreatureStatsCore_GetOverrideBABMinimum(HandleRef a) => Get<byte>(a.Handle, "NWN2_CreatureStatsCore_OverrideBABMinimum");
		public static void NWN2_CreatureStatsCore_SetOverrideBABMinimum(HandleRef a, byte b) => Put(a.Handle, "NWN2_CreatureStatsCore_OverrideBABMinimum", b);
		public static int NWN2_CreatureStatsCore_GetCoreModifiedAttackValue(HandleRef a, int b, int c) => default;
		public static int NWN2_CreatureStatsCore_GetNumberBonusFlurryAttacksPerRound(HandleRef a) => default;
		public static byte NWN2_CreatureStatsCore_CalcBaseAttacksPerRound(HandleRef a) => default;
		public static byte NWN2_CreatureStatsCore_CalcAttacksPerRound(HandleRef a, int b) => default;
		public static byte NWN2_CreatureStatsCore_GetCoreUnarmedDamageDice(HandleRef a, int b, int c) => default;
		public static byte NWN2_CreatureStatsCore_GetCoreUnarmedDamageDie(HandleRef a, int b, int c) => default;
		public static int NWN2_CreatureStatsCore_GetPowerAtkDmgModifier(HandleRef a, HandleRef b, int c, int d) => default;
		public static int NWN2_CreatureStatsCore_CalcBaseAttackBonus(HandleRef a) => default;
		public static int NWN2_CreatureStatsCore_CalcMeleeAttackStatMod(HandleRef a, HandleRef b, int c, int d) => default;
		public static int NWN2_CreatureStatsCore_CalcMeleeAttackFeatMod(HandleRef a, HandleRef b, HandleRef c, int d, int e, uint f) => default;
		public static int NWN2_CreatureStatsCore_CalcMeleeAttackTwoWeaponMod(HandleRef a, HandleRef b, HandleRef c, int d, int e) => default;
		public static int NWN2_CreatureStatsCore_CalcRangedAttackStatMod(HandleRef a, int b) => default;
		public static int NWN2_CreatureStatsCore_CalcRangedAttackFeatMod(HandleRef a, HandleRef b, int c) => default;
		public static int NWN2_CreatureStatsCore_CalcRangedAttackClassRaceMod(HandleRef a, HandleRef b) => default;
		public static int NWN2_CreatureStatsCore_CalcRelativeWeaponSize(HandleRef a, HandleRef b, int c) => default;
		public static int NWN2_CreatureStatsCore_GetAttackBonusFromNaturalLeader(HandleRef a) => Get<int>(a.Handle, "NWN2_CreatureStatsCore_AttackBonusFromNaturalLeader");
		public static void NWN2_CreatureStatsCore_SetAttackBonusFromNaturalLeader(HandleRef a, int b) => Put(a.Handle, "NWN2_CreatureStatsCore_AttackBonusFromNaturalLeader", b);
		public static int NWN2_CreatureStatsCore_GetSaveBonusFromSpellKnowledge(HandleRef a) => Get<int>(a.Handle, "NWN2_CreatureStatsCore_SaveBonusFromSpellKnowledge");
		public static void NWN2_CreatureStatsCore_SetSaveBonusFromSpellKnowledge(HandleRef a, int b) => Put(a.Handle, "NWN2_CreatureStatsCore_SaveBonusFromSpellKnowledge", b);
		public static int NWN2_CreatureStatsCore_GetWeaponFinesse(HandleRef a, HandleRef b, int c) => default;
		public static int NWN2_CreatureStatsCore_GetWeaponFocus(HandleRef a, HandleRef b) => default;
		public static int NWN2_CreatureStatsCore_GetWeaponSpecialization(HandleRef a, HandleRef b) => default;
		public static int NWN2_CreatureStatsCore_GetWeaponImprovedCritical(HandleRef a, HandleRef b) => default;
		public static int NWN2_CreatureStatsCore_GetEpicWeaponFocus(HandleRef a, HandleRef b) => default;
		public static int NWN2_CreatureStatsCore_GetEpicWeaponSpecialization(HandleRef a, HandleRef b) => default;
		public static int NWN2_CreatureStatsCore_GetEpicWeaponOverwhelmingCritical(HandleRef a, HandleRef b) => default;
		public static int NWN2_CreatureStatsCore_GetCodeOfConduct(HandleRef a, HandleRef b) => default;
		public static int NWN2_CreatureStatsCore_GetGreaterWeaponFocus(HandleRef a, HandleRef b) => default;
		public static int NWN2_CreatureStatsCore_GetGreaterWeaponSpecialization(HandleRef a, HandleRef b) => default;
		public static int NWN2_CreatureStatsCore_GetWeaponPowerCritical(HandleRef a, HandleRef b) => default;
		public static int NWN2_CreatureStatsCore_GetIsWeaponOfChoice(HandleRef a, HandleRef b) => default;
		public static int NWN2_CreatureStatsCore_GetACDodgeModFromFeats(HandleRef a) => default;
		public static int NWN2_CreatureStatsCore_GetIsCombatStyleActive(HandleRef a, ushort b) => default;
		public static void NWN2_CreatureStatsCore_SetCombatStyleActive(HandleRef a, ushort b) { }
		public static void NWN2_CreatureStatsCore_SetCombatStyleInactive(HandleRef a, ushort b) { }
		public static void NWN2_CreatureStatsCore_ClearActiveCombatStyles(HandleRef a) { }
		public static int NWN2_CreatureStatsCore_GetActiveCombatStyleCount(HandleRef a) => default;
		public static ushort NWN2_CreatureStatsCore_GetActiveCombatStyle(HandleRef a, int b) => default;
		public static void NWN2_CreatureStatsCore_GetActiveCombatStyles__SWIG_0(HandleRef a, HandleRef b) { }
		public static IntPtr NWN2_CreatureStatsCore_GetActiveCombatStyles__SWIG_1(HandleRef a) => Child(a.Handle, "NWN2_CreatureStatsCore_GetActiveCombatStyles__SWIG_1");
		public static ushort NWN2_CreatureStatsCore_GetSkillPointsRemaining(HandleRef a) => Get<ushort>(a.Handle, "NWN2_CreatureStatsCore_SkillPointsRemaining");
		public static void NWN2_CreatureStatsCore_SetSkillPointsRemaining(HandleRef a, ushort b) => Put(a.Handle, "NWN2_CreatureStatsCore_SkillPointsRemaining", b);
		public static ushort NWN2_CreatureStatsCore_IncrementSkillPointsRemaining(HandleRef a, ushort b) => default;
		public static ushort NWN2_CreatureStatsCore_DecrementSkillPointsRemaining(HandleRef a, ushort b) => default;
		public static void NWN2_CreatureStatsCore_ClearSkills(HandleRef a) { }
		public static void NWN2_CreatureStatsCore_SetSkillRank(HandleRef a, ushort b, sbyte c) => Put(a.Handle, "NWN2_CreatureStatsCore_SkillRank", c, b);
		public static sbyte NWN2_CreatureStatsCore_GetSkillRank(HandleRef a, ushort b) => Get<sbyte>(a.Handle, "NWN2_CreatureStatsCore_SkillRank", b);
		public static void NWN2_CreatureStatsCore_ClearSkillRank(HandleRef a, ushort b) { }
		public static int NWN2_CreatureStatsCore_IsSkillClassSkill(HandleRef a, byte b, ushort c) => default;
		public static int NWN2_CreatureStatsCore_CalcSkillStatMod(HandleRef a, ushort b, int c) => default;
		public static int NWN2_CreatureStatsCore_CalcSkillFeatMod(HandleRef a, ushort b, uint c) => default;
		public static int NWN2_CreatureStatsCore_GetCanUseSkill(HandleRef a, byte b) => default;
		public static sbyte NWN2_CreatureStatsCore_GetSkillAlteringRank(HandleRef a, ushort b) => Get<sbyte>(a.Handle, "NWN2_CreatureStatsCore_SkillAlteringRank", b);
		public static void NWN2_CreatureStatsCore_SetSkillAlteringRank(HandleRef a, ushort b, sbyte c) => Put(a.Handle, "NWN2_CreatureStatsCore_SkillAlteringRank", c, b);
		public static int NWN2_CreatureStatsCore_CalcACFeatBonuses(HandleRef a, int b) => default;
		public static int NWN2_CreatureStatsCore_CalcACClassRaceBonuses(HandleRef a, HandleRef b, HandleRef c) => default;
		public static int NWN2_CreatureStatsCore_CalcACStatMods(HandleRef a) => default;
		public static int NWN2_CreatureStatsCore_CalcACSkillMod(HandleRef a) => default;
		public static byte NWN2_CreatureStatsCore_GetStartingPackage(HandleRef a) => Get<byte>(a.Handle, "NWN2_CreatureStatsCore_StartingPackage");
		public static void NWN2_CreatureStatsCore_SetStartingPackage(HandleRef a, byte b) => Put(a.Handle, "NWN2_CreatureStatsCore_StartingPackage", b);
		public static byte NWN2_CreatureStatsCore_GetPreferredPackageForClass(HandleRef a, byte b) => default;
		public static void NWN2_CreatureStatsCore_CalcNumberFeatsForClassAtLevel(HandleRef a, byte b, byte c, byte d, HandleRef e, HandleRef f) { }
		public static void NWN2_CreatureStatsCore_AddClassRaceGrantedFeats(HandleRef a, int b) { }
		public static void NWN2_CreatureStatsCore_GetClassRaceGrantedFeatList(HandleRef a, HandleRef b) { }
		public static int NWN2_CreatureStatsCore_IsFeatClassRaceGranted(HandleRef a, ushort b) => default;
		public static int NWN2_CreatureStatsCore_CountClassRaceGrantedFeats(HandleRef a) => default;
		public static void NWN2_CreatureStatsCore_GetFeatsGrantedForClassLevel(HandleRef a, HandleRef b, byte c, byte d) { }
		public static int NWN2_CreatureStatsCore_CanChooseFeat(HandleRef a, ushort b, byte c, byte d, byte e, HandleRef f) => default;
		public static int NWN2_CreatureStatsCore_FeatRequirementsMet(HandleRef a, ushort b, HandleRef c) => default;
		public static void NWN2_CreatureStatsCore_SetNormalBonusFlags(HandleRef a, ushort b, byte c, HandleRef d, HandleRef e) { }
		public static int NWN2_CreatureStatsCore_FeatIsChosenOrPossessed(HandleRef a, ushort b, HandleRef c, int d) => default;
		public static int NWN2_CreatureStatsCore_CanChooseSpell(HandleRef a, ushort b, byte c, byte d, int e) => default;
		public static void NWN2_CreatureStatsCore_GetLevelingSkillsLists(HandleRef a, byte b, HandleRef c) { }
		public static int NWN2_CreatureStatsCore_AddFeatsFromStartingPackage(HandleRef a, byte b, byte c, byte d, int e) => default;
		public static void NWN2_CreatureStatsCore_AddSkillsFromStartingPackage(HandleRef a, byte b, int c) { }
		public static int NWN2_CreatureStatsCore_AddSpellsFromStartingPackage(HandleRef a, byte b, byte c, int d) => default;
		public static byte NWN2_CreatureStatsCore_GetPreferedFeatsFromStartingPackage(HandleRef a, byte b, byte c, int d, byte e, byte f, HandleRef g) => default;
		public static int NWN2_CreatureStatsCore_ComputeSkillPointGain(HandleRef a, byte b, byte c, byte d) => default;
		public static int NWN2_CreatureStatsCore_AttemptIncreaseSkillRank(HandleRef a, ushort b, byte c) => default;
		public static int NWN2_CreatureStatsCore_GetNumFeatBonusSkillPts(HandleRef a) => default;
		public static int NWN2_CreatureStatsCore_CanIncreaseSkillRank(HandleRef a, ushort b, byte c) => default;
		public static int NWN2_CreatureStatsCore_GetMaxSkillRanks__SWIG_0(HandleRef a, ushort b, byte c, byte d) => default;
		public static int NWN2_CreatureStatsCore_GetMaxSkillRanks__SWIG_1(HandleRef a, ushort b, byte c) => default;
		public static int NWN2_CreatureStatsCore_GetSkillPointCost(HandleRef a, byte b, ushort c) => default;
		public static void NWN2_CreatureStatsCore_ResetFromStartingPackage(HandleRef a) { }
		public static void NWN2_CreatureStatsCore_ResetSpellsFromStartingPackage(HandleRef a) { }
		public static int NWN2_CreatureStatsCore_ResetForExperience(HandleRef a, uint b, int c) => default;
		public static int NWN2_CreatureStatsCore_LevelUpAutomatic(HandleRef a, byte b, byte c) => default;
		public static int NWN2_CreatureStatsCore_ResetToFirstLevelForPackage(HandleRef a, byte b) => default;
		public static uint NWN2_CreatureStatsCore_GetExperience(HandleRef a) => Get<uint>(a.Handle, "NWN2_CreatureStatsCore_Experience");
		public static void NWN2_CreatureStatsCore_SetExperience(HandleRef a, uint b) => Put(a.Handle, "NWN2_CreatureStatsCore_Experience", b);
		public static float NWN2_CreatureStatsCore_GetDesignerExperienceMod(HandleRef a) => Get<float>(a.Handle, "NWN2_CreatureStatsCore_DesignerExperienceMod");
		public static void NWN2_CreatureStatsCore_SetDesignerExperienceMod(HandleRef a, float b) => Put(a.Handle, "NWN2_CreatureStatsCore_DesignerExperienceMod", b);
		public static uint NWN2_CreatureStatsCore_GetTotalExperienceForNextLevel(HandleRef a) => default;
		public static uint NWN2_CreatureStatsCore_GetExperienceNeededForLevelUp(HandleRef a) => default;
		public static float NWN2_CreatureStatsCore_GetExperienceModForFavoredClass(HandleRef a, ushort b, ushort c) => default;
		public static float NWN2_CreatureStatsCore_GetTotalExperienceMod(HandleRef a, ushort b, ushort c) => default;
		public static IntPtr NWN2_CreatureStatsCore_GetLevelStats(HandleRef a, byte b) => IntPtr.Zero;
		public static int NWN2_CreatureStatsCore_GetLevelStatsCount(HandleRef a) => default;
		/// <summary>
		/// In this stub nothing is recorded and the result is 0, so HasKnownSpell and
		/// GetNumberKnownSpells never report the spell. The native stats add it to the class's
		/// known spells.
		/// </summary>
		public static int NWN2_CreatureStatsCore_AddKnownSpell(HandleRef a, byte b, ushort c) => default;
		public static int NWN2_CreatureStatsCore_AddKnownSpellAtLevel(HandleRef a, byte b, ushort c, byte d) => default;
		public static void NWN2_CreatureStatsCore_RemoveKnownSpell(HandleRef a, byte b, ushort c) { }
		public static void NWN2_CreatureStatsCore_ClearKnownSpells__SWIG_0(HandleRef a) { }
		public static void NWN2_CreatureStatsCore_ClearKnownSpells__SWIG_1(HandleRef a, byte b) { }
		public static int NWN2_CreatureStatsCore_HasKnownSpell(HandleRef a, ushort b) => default;
		public static int NWN2_CreatureStatsCore_GetHasInvocations(HandleRef a) => default;
		public static ushort NWN2_CreatureStatsCore_GetNumberKnownSpells(HandleRef a, byte b, byte c) => default;
		public static ushort NWN2_CreatureStatsCore_GetKnownSpell(HandleRef a, byte b, byte c, byte d) => default;
		public static byte NWN2_CreatureStatsCore_GetHighestLevelKnown(HandleRef a) => default;
		public static int NWN2_CreatureStatsCore_CalcMaxSpellLevelAvailable__SWIG_0(HandleRef a, byte b, int c, int d) => default;
		public static int NWN2_CreatureStatsCore_CalcMaxSpellLevelAvailable__SWIG_1(HandleRef a, byte b, int c) => default;
		public static byte NWN2_CreatureStatsCore_ComputeNumberKnownSpellsLeft(HandleRef a, byte b, byte c) => default;
		public static ushort NWN2_CreatureStatsCore_GetAllKnownSpell(HandleRef a, byte b, byte c, byte d) => default;
		public static ushort NWN2_CreatureStatsCore_GetNumberAllKnownSpells(HandleRef a, byte b, byte c) => default;
		public static byte NWN2_CreatureStatsCore_GetSpellGainWithBonus__SWIG_0(HandleRef a, byte b, byte c, int d) => default;
		public static byte NWN2_CreatureStatsCore_GetSpellGainWithBonus__SWIG_1(HandleRef a, byte b, byte c) => default;
		public static byte NWN2_CreatureStatsCore_GetSchool(HandleRef a, byte b) => default;
		public static byte NWN2_CreatureStatsCore_GetNumberCasterLevelsFromFeats(HandleRef a, byte b, ushort c) => default;
		public static byte NWN2_CreatureStatsCore_CalcBonusSpellsPerDayFromAttributes(HandleRef a, byte b, byte c) => default;
		public static byte NWN2_CreatureStatsCore_CalcBonusSpellsPerDayFromFeats(HandleRef a, byte b, byte c) => default;
		public static void NWN2_CreatureStatsCore_GetSpellCastingAttributes(HandleRef a, byte b, HandleRef c, HandleRef d, HandleRef e) { }
		public static byte NWN2_CreatureStatsCore_CalcMaxKnownSpellsAtLevel__SWIG_0(HandleRef a, byte b, byte c, byte d, int e) => default;
		public static byte NWN2_CreatureStatsCore_CalcMaxKnownSpellsAtLevel__SWIG_1(HandleRef a, byte b, byte c, byte d) => default;
		public static byte NWN2_CreatureStatsCore_CalcMaxSpellsPerDayAtLevel__SWIG_0(HandleRef a, byte b, byte c, byte d, int e) => default;
		public static byte NWN2_CreatureStatsCore_CalcMaxSpellsPerDayAtLevel__SWIG_1(HandleRef a, byte b, byte c, byte d) => default;
		public static byte NWN2_CreatureStatsCore_GetBaseCasterLevel(HandleRef a, byte b) => default;
		public static byte NWN2_CreatureStatsCore_GetCasterLevelWithMods(HandleRef a, byte b, ushort c) => default;
		public static int NWN2_CreatureStatsCore_GetIsSpellMinAbilityMet(HandleRef a, byte b, byte c) => default;
		public static byte NWN2_CreatureStatsCore_GetSpellProgressionLevel(HandleRef a, byte b, int c) => default;
		public static byte NWN2_CreatureStatsCore_CalcBonusCasterLevelsFromPrestigeClasses(HandleRef a, byte b) => default;
		public static byte NWN2_CreatureStatsCore_GetBonusSpellcasterLevels(HandleRef a, byte b, byte c) => default;
		public static int NWN2_CreatureStatsCore_ConfirmDomainSpell(HandleRef a, byte b, byte c, ushort d) => default;
		public static void NWN2_CreatureStatsCore_GetDomainSpellList(HandleRef a, byte b, byte c, HandleRef d) { }
		public static byte NWN2_CreatureStatsCore_GetSpellDomainLevel(HandleRef a, byte b, ushort c) => default;
		public static ushort NWN2_CreatureStatsCore_GetNextRecommendedSpellToLearn(HandleRef a, byte b, byte c) => default;
		public static ushort NWN2_CreatureStatsCore_GetSpontaneousConversionSpell(HandleRef a, byte b, byte c) => default;
		public static IntPtr NWN2_CreatureStatsCore_GetSpontaneousConversionIcon(HandleRef a, byte b, byte c) => Child(a.Handle, "NWN2_CreatureStatsCore_GetSpontaneousConversionIcon", b, c);
		public static bool NWN2_CreatureStatsCore_GetCanUseMetaMagicType(HandleRef a, uint b) => default;
		public static bool NWN2_CreatureStatsCore_GetCanUseAllMetaMagicTypes(HandleRef a, uint b) => default;
		public static int NWN2_CreatureStatsCore_BuildAvailableMetamagicList(HandleRef a, uint b, HandleRef c) => default;
		public static void NWN2_CreatureStatsCore_SetCharBackground(HandleRef a, uint b) => Put(a.Handle, "NWN2_CreatureStatsCore_CharBackground", b);
		public static uint NWN2_CreatureStatsCore_GetCharBackground(HandleRef a) => Get<uint>(a.Handle, "NWN2_CreatureStatsCore_CharBackground");
		public static int NWN2_CreatureStatsCore_CanChooseCharBackground(HandleRef a, uint b) => default;
		public static void NWN2_CreatureStatsCore_ApplyCharBackground(HandleRef a, uint b, int c) { }
		public static void NWN2_CreatureStatsCore_RemoveCharBackground(HandleRef a, uint b) { }
		public static short NWN2_CreatureStatsCore_GetAlignmentGoodEvil(HandleRef a) => Get<short>(a.Handle, "NWN2_CreatureStatsCore_AlignmentGoodEvil");
		public static short NWN2_CreatureStatsCore_GetAlignmentLawChaos(HandleRef a) => Get<short>(a.Handle, "NWN2_CreatureStatsCore_AlignmentLawChaos");
		public static byte NWN2_CreatureStatsCore_GetSimpleAlignmentGoodEvil(HandleRef a) => Get<byte>(a.Handle, "NWN2_CreatureStatsCore_SimpleAlignmentGoodEvil");
		public static byte NWN2_CreatureStatsCore_GetSimpleAlignmentLawChaos(HandleRef a) => Get<byte>(a.Handle, "NWN2_CreatureStatsCore_SimpleAlignmentLawChaos");
		public static byte NWN2_CreatureStatsCore_GetFullAlignment(HandleRef a) => default;
		public static uint NWN2_CreatureStatsCore_GetAlignmentStringRef__SWIG_0(HandleRef a, int b) => default;
		public static uint NWN2_CreatureStatsCore_GetAlignmentStringRef__SWIG_1(HandleRef a) => default;
		public static IntPtr NWN2_CreatureStatsCore_GetAlignmentString__SWIG_0(HandleRef a, int b) => New();
		public static IntPtr NWN2_CreatureStatsCore_GetAlignmentString__SWIG_1(HandleRef a) => New();
		public static void NWN2_CreatureStatsCore_SetAlignmentGoodEvil(HandleRef a, short b) => Put(a.Handle, "NWN2_CreatureStatsCore_AlignmentGoodEvil", b);
		public static void NWN2_CreatureStatsCore_SetAlignmentLawChaos(HandleRef a, short b) => Put(a.Handle, "NWN2_CreatureStatsCore_AlignmentLawChaos", b);
		public static void NWN2_CreatureStatsCore_SetSimpleAlignmentLawChaos(HandleRef a, byte b) => Put(a.Handle, "NWN2_CreatureStatsCore_SimpleAlignmentLawChaos", b);
		public static void NWN2_CreatureStatsCore_SetSimpleAlignmentGoodEvil(HandleRef a, byte b) => Put(a.Handle, "NWN2_CreatureStatsCore_SimpleAlignmentGoodEvil", b);
		public static IntPtr NWN2_CreatureStatsCore_GetDeity(HandleRef a) => Get<IntPtr>(a.Handle, "NWN2_CreatureStatsCore_Deity");
		public static void NWN2_CreatureStatsCore_SetDeity(HandleRef a, HandleRef b) => Put(a.Handle, "NWN2_CreatureStatsCore_Deity", b);
		public static IntPtr NWN2_CreatureStatsCore_GetConjureSoundTag(HandleRef a) => Get<IntPtr>(a.Handle, "NWN2_CreatureStatsCore_ConjureSoundTag");
		public static void NWN2_CreatureStatsCore_SetConjureSoundTag(HandleRef a, HandleRef b) => Put(a.Handle, "NWN2_CreatureStatsCore_ConjureSoundTag", b);
		public static float NWN2_CreatureStatsCore_GetChallengeRating(HandleRef a) => Get<float>(a.Handle, "NWN2_CreatureStatsCore_ChallengeRating");
		public static void NWN2_CreatureStatsCore_SetChallengeRating(HandleRef a, float b) => Put(a.Handle, "NWN2_CreatureStatsCore_ChallengeRating", b);
		public static void NWN2_CreatureStatsCore_SetGender(HandleRef a, int b) => Put(a.Handle, "NWN2_CreatureStatsCore_Gender", b);
		public static int NWN2_CreatureStatsCore_GetGender(HandleRef a) => Get<int>(a.Handle, "NWN2_CreatureStatsCore_Gender");
		public static int NWN2_CreatureStatsCore_GetHasSpellcastingClasses(HandleRef a) => default;
		public static byte NWN2_CreatureStatsCore_GetFeyHeritageFeatNumber(HandleRef a) => default;
		public static byte NWN2_CreatureStatsCore_GetFiendishHeritageFeatNumber(HandleRef a) => default;
		public static int NWN2_CreatureStatsCore_GetObjectValidity(HandleRef a) => default;
		public static int NWN2_CreatureStatsCore_GetObjectValidForCampaign(HandleRef a, HandleRef b) => default;
		public static int NWN2_CreatureStatsCore_GetIsPC(HandleRef a) => Get<int>(a.Handle, "NWN2_CreatureStatsCore_IsPC");
		public static void NWN2_CreatureStatsCore_SetIsPC(HandleRef a, int b) => Put(a.Handle, "NWN2_CreatureStatsCore_IsPC", b);
		public static int NWN2_CreatureStatsCore_GetIsDM(HandleRef a) => Get<int>(a.Handle, "NWN2_CreatureStatsCore_IsDM");
		public static void NWN2_CreatureStatsCore_SetIsDM(HandleRef a, int b) => Put(a.Handle, "NWN2_CreatureStatsCore_IsDM", b);
		public static int NWN2_CreatureStatsCore_GetIsDMManifest(HandleRef a) => Get<int>(a.Handle, "NWN2_CreatureStatsCore_IsDMManifest");
		public static void NWN2_CreatureStatsCore_SetIsDMManifest(HandleRef a, int b) => Put(a.Handle, "NWN2_CreatureStatsCore_IsDMManifest", b);
		public static void delete_NWN2_CreatureStatsCore_ClassInfo(HandleRef a) => Delete(a);
		public static IntPtr new_NWN2_CreatureStatsCore_ClassInfo(HandleRef a) => New();
		public static void NWN2_CreatureStatsCore_ClassInfo_Clear(HandleRef a) { }
		public static byte NWN2_CreatureStatsCore_ClassInfo_GetClass(HandleRef a) => Get<byte>(a.Handle, "NWN2_CreatureStatsCore_ClassInfo_Class");
		public static void NWN2_CreatureStatsCore_ClassInfo_SetClass(HandleRef a, byte b) => Put(a.Handle, "NWN2_CreatureStatsCore_ClassInfo_Class", b);
		public static byte NWN2_CreatureStatsCore_ClassInfo_GetLevel(HandleRef a) => Get<byte>(a.Handle, "NWN2_CreatureStatsCore_ClassInfo_Level");
		public static void NWN2_CreatureStatsCore_ClassInfo_SetLevel(HandleRef a, byte b) => Put(a.Handle, "NWN2_CreatureStatsCore_ClassInfo_Level", b);
		public static byte NWN2_CreatureStatsCore_ClassInfo_GetNegativeLevels(HandleRef a) => Get<byte>(a.Handle, "NWN2_CreatureStatsCore_ClassInfo_NegativeLevels");
		public static void NWN2_CreatureStatsCore_ClassInfo_SetNegativeLevels(HandleRef a, byte b) => Put(a.Handle, "NWN2_CreatureStatsCore_ClassInfo_NegativeLevels", b);
		public static byte NWN2_CreatureStatsCore_ClassInfo_GetSchool(HandleRef a) => Get<byte>(a.Handle, "NWN2_CreatureStatsCore_ClassInfo_School");
		public static void NWN2_CreatureStatsCore_ClassInfo_SetSchool(HandleRef a, byte b) => Put(a.Handle, "NWN2_CreatureStatsCore_ClassInfo_School", b);
		public static byte NWN2_CreatureStatsCore_ClassInfo_GetDomain1(HandleRef a) => Get<byte>(a.Handle, "NWN2_CreatureStatsCore_ClassInfo_Domain1");
		public static void NWN2_CreatureStatsCore_ClassInfo_SetDomain1(HandleRef a, byte b) => Put(a.Handle, "NWN2_CreatureStatsCore_ClassInfo_Domain1", b);
		public static byte NWN2_CreatureStatsCore_ClassInfo_GetDomain2(HandleRef a) => Get<byte>(a.Handle, "NWN2_CreatureStatsCore_ClassInfo_Domain2");
		public static void NWN2_CreatureStatsCore_ClassInfo_SetDomain2(HandleRef a, byte b) => Put(a.Handle, "NWN2_CreatureStatsCore_ClassInfo_Domain2", b);
		public static byte NWN2_CreatureStatsCore_ClassInfo_GetDomain(HandleRef a, byte b) => Get<byte>(a.Handle, "NWN2_CreatureStatsCore_ClassInfo_Domain", b);
		public static void NWN2_CreatureStatsCore_ClassInfo_SetDomain(HandleRef a, byte b, byte c) => Put(a.Handle, "NWN2_CreatureStatsCore_ClassInfo_Domain", c, b);
		public static byte NWN2_CreatureStatsCore_ClassInfo_GetNumDomains(HandleRef a) => default;
		public static int NWN2_CreatureStatsCore_ClassInfo_GetObjectValidity(HandleRef a) => default;
		public static IntPtr NWN2_CreatureStatsCore_ClassInfo_GetStats(HandleRef a) => Get<IntPtr>(a.Handle, "NWN2_CreatureStatsCore_ClassInfo_Stats");
		public static void NWN2_CreatureStatsCore_ClassInfo_SetStats(HandleRef a, HandleRef b) => Put(a.Handle, "NWN2_CreatureStatsCore_ClassInfo_Stats", b);
		public static int NWN2_CreatureStatsCore_ClassInfo_HasKnownSpell__SWIG_0(HandleRef a, byte b, ushort c) => default;
		public static int NWN2_CreatureStatsCore_ClassInfo_HasKnownSpell__SWIG_1(HandleRef a, ushort b) => default;
		public static int NWN2_CreatureStatsCore_ClassInfo_HasAllKnownSpell(HandleRef a, byte b, ushort c) => default;
		public static int NWN2_CreatureStatsCore_ClassInfo_AddKnownSpell(HandleRef a, byte b, ushort c) => default;
		public static int NWN2_CreatureStatsCore_ClassInfo_CompareSpellName(HandleRef a, ushort b, ushort c) => default;
		public static ushort NWN2_CreatureStatsCore_ClassInfo_GetAllKnownSpell(HandleRef a, byte b, byte c) => default;
		public static ushort NWN2_CreatureStatsCore_ClassInfo_GetKnownSpell(HandleRef a, byte b, byte c) => default;
		public static ushort NWN2_CreatureStatsCore_ClassInfo_GetNumberAllKnownSpells(HandleRef a, byte b) => default;
		public static void NWN2_CreatureStatsCore_ClassInfo_RemoveKnownSpell(HandleRef a, byte b, ushort c) { }
		public static void NWN2_CreatureStatsCore_ClassInfo_ClearKnownSpells(HandleRef a) { }
		public static ushort NWN2_CreatureStatsCore_ClassInfo_GetNumberKnownSpells(HandleRef a, byte b) => default;
		public static void NWN2_CreatureStatsCore_ClassInfo_BuildMatchingKnownSpellList(HandleRef a, byte b, uint c, HandleRef d) { }
		public static byte NWN2_CreatureStatsCore_ClassInfo_GetSpellsPerDayLeft(HandleRef a, byte b) => Get<byte>(a.Handle, "NWN2_CreatureStatsCore_ClassInfo_SpellsPerDayLeft", b);
		public static void NWN2_CreatureStatsCore_ClassInfo_SetSpellsPerDayLeft(HandleRef a, byte b, byte c) => Put(a.Handle, "NWN2_CreatureStatsCore_ClassInfo_SpellsPerDayLeft", c, b);
		public static void NWN2_CreatureStatsCore_ClassInfo_DecrementSpellsPerDayLeft(HandleRef a, byte b) { }
		public static void NWN2_CreatureStatsCore_ClassInfo_IncrementSpellsPerDayLeft(HandleRef a, byte b) { }
		public static int NWN2_CreatureStatsCore_ClassInfo_ConfirmDomainSpell(HandleRef a, byte b, ushort c) => default;
		public static void NWN2_CreatureStatsCore_ClassInfo_GetDomainSpellList(HandleRef a, byte b, HandleRef c) { }
		public static byte NWN2_CreatureStatsCore_ClassInfo_GetSpellDomainLevel(HandleRef a, ushort b) => default;
		public static ushort NWN2_CreatureStatsCore_ClassInfo_GetNextRecommendedSpellToLearn(HandleRef a, byte b, byte c, byte d, int e) => default;
		public static void delete_NWN2_CreatureStatsCore_Spell(HandleRef a) => Delete(a);
		public static void NWN2_CreatureStatsCore_Spell_m_nSpellId_set(HandleRef a, ushort b) => Put(a.Handle, "NWN2_CreatureStatsCore_Spell_m_nSpellId", b);
		public static ushort NWN2_CreatureStatsCore_Spell_m_nSpellId_get(HandleRef a) => Get<ushort>(a.Handle, "NWN2_CreatureStatsCore_Spell_m_nSpellId");
		public static void NWN2_CreatureStatsCore_Spell_m_bReadied_set(HandleRef a, int b) => Put(a.Handle, "NWN2_CreatureStatsCore_Spell_m_bReadied", b);
		public static int NWN2_CreatureStatsCore_Spell_m_bReadied_get(HandleRef a) => Get<int>(a.Handle, "NWN2_CreatureStatsCore_Spell_m_bReadied");
		public static void NWN2_CreatureStatsCore_Spell_m_bDomainSpell_set(HandleRef a, int b) => Put(a.Handle, "NWN2_CreatureStatsCore_Spell_m_bDomainSpell", b);
		public static int NWN2_CreatureStatsCore_Spell_m_bDomainSpell_get(HandleRef a) => Get<int>(a.Handle, "NWN2_CreatureStatsCore_Spell_m_bDomainSpell");
		public static void NWN2_CreatureStatsCore_Spell_m_nMetaType_set(HandleRef a, uint b) => Put(a.Handle, "NWN2_CreatureStatsCore_Spell_m_nMetaType", b);
		public static uint NWN2_CreatureStatsCore_Spell_m_nMetaType_get(HandleRef a) => Get<uint>(a.Handle, "NWN2_CreatureStatsCore_Spell_m_nMetaType");
		public static IntPtr new_NWN2_CreatureStatsCore_Spell() => New();
		public static void delete_NWN2_CreatureStatsCore_SpellLikeAbility(HandleRef a) => Delete(a);
		public static void NWN2_CreatureStatsCore_SpellLikeAbility_m_nSpellId_set(HandleRef a, ushort b) => Put(a.Handle, "NWN2_CreatureStatsCore_SpellLikeAbility_m_nSpellId", b);
		public static ushort NWN2_CreatureStatsCore_SpellLikeAbility_m_nSpellId_get(HandleRef a) => Get<ushort>(a.Handle, "NWN2_CreatureStatsCore_SpellLikeAbility_m_nSpellId");
		public static void NWN2_CreatureStatsCore_SpellLikeAbility_m_bReadied_set(HandleRef a, int b) => Put(a.Handle, "NWN2_CreatureStatsCore_SpellLikeAbility_m_bReadied", b);
		public static int NWN2_CreatureStatsCore_SpellLikeAbility_m_bReadied_get(HandleRef a) => Get<int>(a.Handle, "NWN2_CreatureStatsCore_SpellLikeAbility_m_bReadied");
		public static void NWN2_CreatureStatsCore_SpellLikeAbility_m_nCasterLevel_set(HandleRef a, byte b) => Put(a.Handle, "NWN2_CreatureStatsCore_SpellLikeAbility_m_nCasterLevel", b);
		public static byte NWN2_CreatureStatsCore_SpellLikeAbility_m_nCasterLevel_get(HandleRef a) => Get<byte>(a.Handle, "NWN2_CreatureStatsCore_SpellLikeAbility_m_nCasterLevel");
		public static IntPtr new_NWN2_CreatureStatsCore_SpellLikeAbility() => New();
		public static void delete_NWN2_GroupedSpellSublist(HandleRef a) => Delete(a);
		public static IntPtr new_NWN2_GroupedSpellSublist__SWIG_0() => New();
		public static IntPtr new_NWN2_GroupedSpellSublist__SWIG_1(HandleRef a) => New(a.Handle);
		public static IntPtr new_NWN2_GroupedSpellSublist__SWIG_2(HandleRef a) => New();
		public static IntPtr NWN2_GroupedSpellSublist_Group__SWIG_0(HandleRef a) => Child(a.Handle, "NWN2_GroupedSpellSublist_Group__SWIG_0");
		public static void NWN2_GroupedSpellSublist_Group__SWIG_1(HandleRef a, HandleRef b) { }
		public static IntPtr NWN2_GroupedSpellSublist_SpellList(HandleRef a) => Child(a.Handle, "NWN2_GroupedSpellSublist_SpellList");
		public static void NWN2_GroupedSpellSublist_AddSpell(HandleRef a, ushort b) { }
		public static void delete_RES_FIXED_HEADER(HandleRef a) => Delete(a);
		public static void RES_FIXED_HEADER_nFileType_set(HandleRef a, uint b) => Put(a.Handle, "RES_FIXED_HEADER_nFileType", b);
		public static uint RES_FIXED_HEADER_nFileType_get(HandleRef a) => Get<uint>(a.Handle, "RES_FIXED_HEADER_nFileType");
		public static void RES_FIXED_HEADER_nFileVersion_set(HandleRef a, uint b) => Put(a.Handle, "RES_FIXED_HEADER_nFileVersion", b);
		public static uint RES_FIXED_HEADER_nFileVersion_get(HandleRef a) => Get<uint>(a.Handle, "RES_FIXED_HEADER_nFileVersion");
		public static void RES_FIXED_HEADER_nNumber_set(HandleRef a, uint b) => Put(a.Handle, "RES_FIXED_HEADER_nNumber", b);
		public static uint RES_FIXED_HEADER_nNumber_get(HandleRef a) => Get<uint>(a.Handle, "RES_FIXED_HEADER_nNumber");
		public static void RES_FIXED_HEADER_nSize_set(HandleRef a, uint b) => Put(a.Handle, "RES_FIXED_HEADER_nSize", b);
		public static uint RES_FIXED_HEADER_nSize_get(HandleRef a) => Get<uint>(a.Handle, "RES_FIXED_HEADER_nSize");
		public static void RES_FIXED_HEADER_nTableOffset_set(HandleRef a, uint b) => Put(a.Handle, "RES_FIXED_HEADER_nTableOffset", b);
		public static uint RES_FIXED_HEADER_nTableOffset_get(HandleRef a) => Get<uint>(a.Handle, "RES_FIXED_HEADER_nTableOffset");
		public static IntPtr new_RES_FIXED_HEADER() => New();
		public static void delete_CTwoDimArrays(HandleRef a) => Delete(a);
		public static byte CTwoDimArrays_GetEpicFortSaveBonus(HandleRef a, byte b) => default;
		public static byte CTwoDimArrays_GetEpicRefSaveBonus(HandleRef a, byte b) => default;
		public static byte CTwoDimArrays_GetEpicWillSaveBonus(HandleRef a, byte b) => default;
		public static byte CTwoDimArrays_GetEpicAttackBonus(HandleRef a, byte b) => default;
		public static IntPtr new_CTwoDimArrays(HandleRef a) => New();
		public static int CTwoDimArrays_Load2DArrays(HandleRef a) => default;
		public static int CTwoDimArrays_UnLoad2DArrays(HandleRef a) => default;
		public static IntPtr CTwoDimArrays_GetTable(HandleRef a, int b) => IntPtr.Zero;
		public static IntPtr CTwoDimArrays_GetIPRPCostTable(HandleRef a, byte b) => IntPtr.Zero;
		public static IntPtr CTwoDimArrays_GetAppearanceTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetAppearanceTable");
		public static IntPtr CTwoDimArrays_GetGenderTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetGenderTable");
		public static IntPtr CTwoDimArrays_GetSurfaceMaterialTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetSurfaceMaterialTable");
		public static IntPtr CTwoDimArrays_GetVisualEffectTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetVisualEffectTable");
		public static IntPtr CTwoDimArrays_GetPersistentVisualEffectTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetPersistentVisualEffectTable");
		public static IntPtr CTwoDimArrays_GetCreatureSpeedTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetCreatureSpeedTable");
		public static IntPtr CTwoDimArrays_GetDoorTypesTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetDoorTypesTable");
		public static IntPtr CTwoDimArrays_GetGenericDoorsTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetGenericDoorsTable");
		public static IntPtr CTwoDimArrays_GetPlaceablesTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetPlaceablesTable");
		public static IntPtr CTwoDimArrays_GetAreaTransitionTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetAreaTransitionTable");
		public static IntPtr CTwoDimArrays_GetIPRPSpells(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetIPRPSpells");
		public static IntPtr CTwoDimArrays_GetLightTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetLightTable");
		public static IntPtr CTwoDimArrays_GetIPRPColor(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetIPRPColor");
		public static IntPtr CTwoDimArrays_GetIPRPMelee(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetIPRPMelee");
		public static IntPtr CTwoDimArrays_GetItemPropDefTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetItemPropDefTable");
		public static IntPtr CTwoDimArrays_GetItemPropsTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetItemPropsTable");
		public static IntPtr CTwoDimArrays_GetCreatureSizeTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetCreatureSizeTable");
		public static IntPtr CTwoDimArrays_GetEncumbranceTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetEncumbranceTable");
		public static IntPtr CTwoDimArrays_GetPortraitTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetPortraitTable");
		public static IntPtr CTwoDimArrays_GetPartsChest(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetPartsChest");
		public static IntPtr CTwoDimArrays_GetSpellSchoolTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetSpellSchoolTable");
		public static IntPtr CTwoDimArrays_GetTrapTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetTrapTable");
		public static IntPtr CTwoDimArrays_GetLightColorTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetLightColorTable");
		public static IntPtr CTwoDimArrays_GetDamageTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetDamageTable");
		public static IntPtr CTwoDimArrays_GetPartsRobe(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetPartsRobe");
		public static IntPtr CTwoDimArrays_GetItemValueTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetItemValueTable");
		public static IntPtr CTwoDimArrays_GetArmorVisualsTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetArmorVisualsTable");
		public static IntPtr CTwoDimArrays_GetArmorRulesTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetArmorRulesTable");
		public static IntPtr CTwoDimArrays_GetDmgReductionsTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetDmgReductionsTable");
		public static IntPtr CTwoDimArrays_GetItemPropsMaterialsTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetItemPropsMaterialsTable");
		public static IntPtr CTwoDimArrays_GetItemPropsDmgTypesTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetItemPropsDmgTypesTable");
		public static IntPtr CTwoDimArrays_GetItemPropsAlignGroupsTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetItemPropsAlignGroupsTable");
		public static IntPtr CTwoDimArrays_GetItemPropsVisualFXTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetItemPropsVisualFXTable");
		public static IntPtr CTwoDimArrays_GetEffectIconsTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetEffectIconsTable");
		public static IntPtr CTwoDimArrays_GetPartTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetPartTable");
		public static IntPtr CTwoDimArrays_GetTileColorTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetTileColorTable");
		public static IntPtr CTwoDimArrays_GetReplaceTextureTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetReplaceTextureTable");
		public static IntPtr CTwoDimArrays_GetTailModelTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetTailModelTable");
		public static IntPtr CTwoDimArrays_GetWingModelTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetWingModelTable");
		public static IntPtr CTwoDimArrays_GetCursorTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetCursorTable");
		public static IntPtr CTwoDimArrays_GetActionsTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetActionsTable");
		public static IntPtr CTwoDimArrays_GetAmbientMusicTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetAmbientMusicTable");
		public static IntPtr CTwoDimArrays_GetAmbientSoundTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetAmbientSoundTable");
		public static IntPtr CTwoDimArrays_GetFootstepSoundsTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetFootstepSoundsTable");
		public static IntPtr CTwoDimArrays_GetAppearanceSoundsTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetAppearanceSoundsTable");
		public static IntPtr CTwoDimArrays_GetWeaponSoundsTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetWeaponSoundsTable");
		public static IntPtr CTwoDimArrays_GetDefaultACSoundsTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetDefaultACSoundsTable");
		public static IntPtr CTwoDimArrays_GetAmmunitionTypesTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetAmmunitionTypesTable");
		public static IntPtr CTwoDimArrays_GetKeymapTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetKeymapTable");
		public static IntPtr CTwoDimArrays_GetPlaceableSoundsTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetPlaceableSoundsTable");
		public static IntPtr CTwoDimArrays_GetLoadHintsTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetLoadHintsTable");
		public static IntPtr CTwoDimArrays_GetSwearFilterTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetSwearFilterTable");
		public static IntPtr CTwoDimArrays_GetFloatingTextStyles(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetFloatingTextStyles");
		public static IntPtr CTwoDimArrays_GetStateScriptsTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetStateScriptsTable");
		public static IntPtr CTwoDimArrays_GetPoisonTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetPoisonTable");
		public static IntPtr CTwoDimArrays_GetDiseaseTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetDiseaseTable");
		public static IntPtr CTwoDimArrays_GetRepAdjustmentsTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetRepAdjustmentsTable");
		public static IntPtr CTwoDimArrays_GetFractionalCRTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetFractionalCRTable");
		public static IntPtr CTwoDimArrays_GetEncounterDifficultyTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetEncounterDifficultyTable");
		public static IntPtr CTwoDimArrays_GetCategoryTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetCategoryTable");
		public static IntPtr CTwoDimArrays_GetExcitedDurationTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetExcitedDurationTable");
		public static IntPtr CTwoDimArrays_GetRestDurationTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetRestDurationTable");
		public static IntPtr CTwoDimArrays_GetPartsBelt(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetPartsBelt");
		public static IntPtr CTwoDimArrays_GetPartsBicep(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetPartsBicep");
		public static IntPtr CTwoDimArrays_GetPartsFoot(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetPartsFoot");
		public static IntPtr CTwoDimArrays_GetPartsForearm(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetPartsForearm");
		public static IntPtr CTwoDimArrays_GetPartsHand(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetPartsHand");
		public static IntPtr CTwoDimArrays_GetPartsLegs(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetPartsLegs");
		public static IntPtr CTwoDimArrays_GetPartsNeck(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetPartsNeck");
		public static IntPtr CTwoDimArrays_GetPartsPelvis(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetPartsPelvis");
		public static IntPtr CTwoDimArrays_GetPartsShin(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetPartsShin");
		public static IntPtr CTwoDimArrays_GetPartsShoulder(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetPartsShoulder");
		public static IntPtr CTwoDimArrays_GetXpBase(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetXpBase");
		public static IntPtr CTwoDimArrays_GetAssociatesAnimalCompanionTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetAssociatesAnimalCompanionTable");
		public static IntPtr CTwoDimArrays_GetAssociatesFamiliarTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetAssociatesFamiliarTable");
		public static IntPtr CTwoDimArrays_GetSkillVsItemCostTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetSkillVsItemCostTable");
		public static IntPtr CTwoDimArrays_GetRangesTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetRangesTable");
		public static IntPtr CTwoDimArrays_GetPolymorphTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetPolymorphTable");
		public static IntPtr CTwoDimArrays_GetDamageHitVisualTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetDamageHitVisualTable");
		public static IntPtr CTwoDimArrays_GetBodyBagTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetBodyBagTable");
		public static IntPtr CTwoDimArrays_GetIPRPFeatsTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetIPRPFeatsTable");
		public static IntPtr CTwoDimArrays_GetMonsterDamageTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetMonsterDamageTable");
		public static IntPtr CTwoDimArrays_GetOnHitTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetOnHitTable");
		public static IntPtr CTwoDimArrays_GetOnHitSpellTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetOnHitSpellTable");
		public static IntPtr CTwoDimArrays_GetOnHitDurationTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetOnHitDurationTable");
		public static IntPtr CTwoDimArrays_GetACModTypeTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetACModTypeTable");
		public static IntPtr CTwoDimArrays_GetWeightIncTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetWeightIncTable");
		public static IntPtr CTwoDimArrays_GetArcaneSpellFailureTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetArcaneSpellFailureTable");
		public static IntPtr CTwoDimArrays_GetIPRPBonusHP(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetIPRPBonusHP");
		public static IntPtr CTwoDimArrays_GetScriptSets(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetScriptSets");
		public static IntPtr CTwoDimArrays_GetCombatAnimations(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetCombatAnimations");
		public static IntPtr CTwoDimArrays_GetStandardAnimations(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetStandardAnimations");
		public static IntPtr CTwoDimArrays_GetTiles(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetTiles");
		public static IntPtr CTwoDimArrays_GetMetaTiles(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetMetaTiles");
		public static IntPtr CTwoDimArrays_GetTrees(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetTrees");
		public static IntPtr CTwoDimArrays_GetIconsTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetIconsTable");
		public static IntPtr CTwoDimArrays_GetColorsTable(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetColorsTable");
		public static IntPtr CTwoDimArrays_GetSkyRing(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetSkyRing");
		public static IntPtr CTwoDimArrays_GetEmotes(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetEmotes");
		public static IntPtr CTwoDimArrays_GetDeities2DA(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetDeities2DA");
		public static IntPtr CTwoDimArrays_GetTexturesTileFloor2DA(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetTexturesTileFloor2DA");
		public static IntPtr CTwoDimArrays_GetTexturesTileCeiling2DA(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetTexturesTileCeiling2DA");
		public static IntPtr CTwoDimArrays_GetTexturesTileWall2DA(HandleRef a) => Child(a.Handle, "CTwoDimArrays_GetTexturesTileWall2DA");
	}
}
