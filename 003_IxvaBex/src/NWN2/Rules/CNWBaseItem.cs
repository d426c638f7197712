/*
 * Wraps a native base-item record so managed code can read its properties through the
 * NWN2RulesLibPINVOKE entry points. Each getter passes the stored handle to one native function
 * and returns the result. Integer results are cast to the nested enums, and pointer results are
 * wrapped in pointer classes. The ownership flag decides whether Dispose deletes the native
 * object. An instance from the public constructor owns its record. An instance built through the
 * internal constructor with false, as CNWBaseItemArray.GetBaseItem does, only borrows it. After
 * Dispose or swigRelease the handle is zero, so every later member call hands native code a null
 * pointer.
 */
namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

public class CNWBaseItem : IDisposable {
  /// <summary>
  /// HandleRef ties this wrapper to the native pointer, so the wrapper cannot be finalized while a
  /// native call that received the handle is still running.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// When true, Dispose deletes the native object; when false, Dispose only forgets the pointer and
  /// the native side keeps the memory.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing native pointer without copying it. cMemoryOwn says whether this wrapper
  /// becomes responsible for deleting it.
  /// </summary>
  internal CNWBaseItem(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CNWBaseItem obj) {
    // A null wrapper maps to a zero handle, so native functions receive a null pointer instead of
    // a managed exception being thrown here.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Hands the native object over to another owner and returns its handle. It throws if this
  /// wrapper never owned the memory. The flag is cleared before Dispose, so Dispose zeroes the
  /// handle without deleting the object. The wrapper is unusable afterwards.
  /// </summary>
  internal static HandleRef swigRelease(CNWBaseItem obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  /// <summary>
  /// Finalizer path for wrappers that were never disposed; it runs the same release logic.
  /// </summary>
  ~CNWBaseItem() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // Suppresses the finalizer because the native object has already been handled, which avoids a
    // second release attempt.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Locking makes concurrent Dispose calls, or a Dispose racing the finalizer, release the
    // object at most once. Zeroing the handle makes every later call a no-op.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // The flag is cleared before the delete, so even if the handle survived, a repeated call
          // would not delete twice.
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_CNWBaseItem(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Read-only static value. The wrapper is created with ownership false, so disposing it never
  /// frees the native data. A zero pointer yields null.
  /// </summary>
  public static SWIGTYPE_p_signed_char m_PartResRefChunk {
    get {
      IntPtr cPtr = NWN2RulesLibPINVOKE.CNWBaseItem_m_PartResRefChunk_get();
      return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_signed_char(cPtr, false);
    } 
  }

  /// <summary>
  /// Static value shared by all items. The getter returns null for a zero pointer and otherwise a
  /// non-owning wrapper; the setter passes the value's pointer straight to native code.
  /// </summary>
  public static SWIGTYPE_p_p_signed_char m_sCharFeatStrs {
    set {
      NWN2RulesLibPINVOKE.CNWBaseItem_m_sCharFeatStrs_set(SWIGTYPE_p_p_signed_char.getCPtr(value));
    } 
    get {
      IntPtr cPtr = NWN2RulesLibPINVOKE.CNWBaseItem_m_sCharFeatStrs_get();
      return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_p_signed_char(cPtr, false);
    } 
  }

  /// <summary>
  /// Allocates a fresh native object and owns it, so Dispose or the finalizer deletes it.
  /// </summary>
  public CNWBaseItem() : this(NWN2RulesLibPINVOKE.new_CNWBaseItem(), true) {
  }

  public uint GetName() {
    uint ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetName(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The returned string wrapper is constructed with the ownership flag set to true.
  /// </summary>
  public CExoString GetNameText() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWBaseItem_GetNameText(swigCPtr), true);
    return ret;
  }

  public byte GetInvSlotWidth() {
    byte ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetInvSlotWidth(swigCPtr);
    return ret;
  }

  public byte GetInvSlotHeight() {
    byte ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetInvSlotHeight(swigCPtr);
    return ret;
  }

  public int CanEquip() {
    int ret = NWN2RulesLibPINVOKE.CNWBaseItem_CanEquip(swigCPtr);
    return ret;
  }

  /// <summary>
  /// After the native call, any exception recorded by the native layer during the call is rethrown
  /// here before the result is returned.
  /// </summary>
  public int CanEquipToSlot(SWIGTYPE_p_InventorySlot nSlot) {
    int ret = NWN2RulesLibPINVOKE.CNWBaseItem_CanEquipToSlot(swigCPtr, SWIGTYPE_p_InventorySlot.getCPtr(nSlot));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_InventorySlot GetDefaultEquipSlot() {
    // The slot value is returned as a pointer wrapper created with ownership true.
    SWIGTYPE_p_InventorySlot ret = new SWIGTYPE_p_InventorySlot(NWN2RulesLibPINVOKE.CNWBaseItem_GetDefaultEquipSlot(swigCPtr), true);
    return ret;
  }

  public uint GetEquipableSlots() {
    uint ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetEquipableSlots(swigCPtr);
    return ret;
  }

  public int CanRotateIcon() {
    int ret = NWN2RulesLibPINVOKE.CNWBaseItem_CanRotateIcon(swigCPtr);
    return ret;
  }

  public SWIGTYPE_p_NWN2_ItemModelType GetModelType() {
    SWIGTYPE_p_NWN2_ItemModelType ret = new SWIGTYPE_p_NWN2_ItemModelType(NWN2RulesLibPINVOKE.CNWBaseItem_GetModelType(swigCPtr), true);
    return ret;
  }

  public ItemAnimatedWeaponType GetAnimatiedWeaponType() {
    // The cast does not validate, so a native value outside ItemAnimatedWeaponType comes back as
    // an unnamed enum value rather than failing. The same holds for the other enum-returning
    // getters.
    ItemAnimatedWeaponType ret = (ItemAnimatedWeaponType)NWN2RulesLibPINVOKE.CNWBaseItem_GetAnimatiedWeaponType(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The overload with nGender and the overload without it call separate native entry points.
  /// </summary>
  public SWIGTYPE_p_CResRef GetModelResRef(byte nPart, short nModelNumber, sbyte nGender) {
    SWIGTYPE_p_CResRef ret = new SWIGTYPE_p_CResRef(NWN2RulesLibPINVOKE.CNWBaseItem_GetModelResRef__SWIG_0(swigCPtr, nPart, nModelNumber, nGender), true);
    return ret;
  }

  public SWIGTYPE_p_CResRef GetModelResRef(byte nPart, short nModelNumber) {
    SWIGTYPE_p_CResRef ret = new SWIGTYPE_p_CResRef(NWN2RulesLibPINVOKE.CNWBaseItem_GetModelResRef__SWIG_1(swigCPtr, nPart, nModelNumber), true);
    return ret;
  }

  /// <summary>
  /// sPacketName is passed in by value, and the method returns nothing to the caller.
  /// </summary>
  public void GetModelPacketName(byte nPart, short nModelNumber, string sPacketName, sbyte nGender) {
    NWN2RulesLibPINVOKE.CNWBaseItem_GetModelPacketName__SWIG_0(swigCPtr, nPart, nModelNumber, sPacketName, nGender);
  }

  public void GetModelPacketName(byte nPart, short nModelNumber, string sPacketName) {
    NWN2RulesLibPINVOKE.CNWBaseItem_GetModelPacketName__SWIG_1(swigCPtr, nPart, nModelNumber, sPacketName);
  }

  public SWIGTYPE_p_signed_char GetItemClassResRefChunk() {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWBaseItem_GetItemClassResRefChunk(swigCPtr);
    // Returns null when native code has no chunk; otherwise it returns a non-owning wrapper.
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_signed_char(cPtr, false);
  }

  public int GetGenderSpecific() {
    int ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetGenderSpecific(swigCPtr);
    return ret;
  }

  public int GetPartEnvMap(byte nPart) {
    int ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetPartEnvMap(swigCPtr, nPart);
    return ret;
  }

  public SWIGTYPE_p_CResRef GetDefaultModelResRef() {
    // Unlike GetIconResRef and GetModelResRef, these two default resrefs are wrapped with
    // ownership false, so disposing them leaves the native data alone.
    SWIGTYPE_p_CResRef ret = new SWIGTYPE_p_CResRef(NWN2RulesLibPINVOKE.CNWBaseItem_GetDefaultModelResRef(swigCPtr), false);
    return ret;
  }

  public SWIGTYPE_p_CResRef GetDefaultIconResRef() {
    SWIGTYPE_p_CResRef ret = new SWIGTYPE_p_CResRef(NWN2RulesLibPINVOKE.CNWBaseItem_GetDefaultIconResRef(swigCPtr), false);
    return ret;
  }

  public SWIGTYPE_p_CResRef GetIconResRef(byte nPart, short nModelNumber, sbyte nGender) {
    SWIGTYPE_p_CResRef ret = new SWIGTYPE_p_CResRef(NWN2RulesLibPINVOKE.CNWBaseItem_GetIconResRef__SWIG_0(swigCPtr, nPart, nModelNumber, nGender), true);
    return ret;
  }

  public SWIGTYPE_p_CResRef GetIconResRef(byte nPart, short nModelNumber) {
    SWIGTYPE_p_CResRef ret = new SWIGTYPE_p_CResRef(NWN2RulesLibPINVOKE.CNWBaseItem_GetIconResRef__SWIG_1(swigCPtr, nPart, nModelNumber), true);
    return ret;
  }

  public int IsContainer() {
    int ret = NWN2RulesLibPINVOKE.CNWBaseItem_IsContainer(swigCPtr);
    return ret;
  }

  public WeaponWieldType GetWeaponWield() {
    WeaponWieldType ret = (WeaponWieldType)NWN2RulesLibPINVOKE.CNWBaseItem_GetWeaponWield(swigCPtr);
    return ret;
  }

  public WeaponType GetWeaponType() {
    WeaponType ret = (WeaponType)NWN2RulesLibPINVOKE.CNWBaseItem_GetWeaponType(swigCPtr);
    return ret;
  }

  public byte GetWeaponSize() {
    byte ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetWeaponSize(swigCPtr);
    return ret;
  }

  public int GetWeaponRanged() {
    int ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetWeaponRanged(swigCPtr);
    return ret;
  }

  public byte GetRangedAmmoType() {
    byte ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetRangedAmmoType(swigCPtr);
    return ret;
  }

  public float GetPreferredAttackDist() {
    float ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetPreferredAttackDist(swigCPtr);
    return ret;
  }

  public uint GetMinRange() {
    uint ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetMinRange(swigCPtr);
    return ret;
  }

  public uint GetMaxRange() {
    uint ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetMaxRange(swigCPtr);
    return ret;
  }

  public byte GetNumDice() {
    byte ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetNumDice(swigCPtr);
    return ret;
  }

  public byte GetDieToRoll() {
    byte ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetDieToRoll(swigCPtr);
    return ret;
  }

  public byte GetCriticalThreatRange() {
    byte ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetCriticalThreatRange(swigCPtr);
    return ret;
  }

  public byte GetCriticalHitMult() {
    byte ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetCriticalHitMult(swigCPtr);
    return ret;
  }

  public ItemCategory GetCategory() {
    ItemCategory ret = (ItemCategory)NWN2RulesLibPINVOKE.CNWBaseItem_GetCategory(swigCPtr);
    return ret;
  }

  public float GetBaseCost() {
    float ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetBaseCost(swigCPtr);
    return ret;
  }

  public ushort GetStackSize() {
    ushort ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetStackSize(swigCPtr);
    return ret;
  }

  public float GetCostMultiplier() {
    float ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetCostMultiplier(swigCPtr);
    return ret;
  }

  public uint GetDescription() {
    uint ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetDescription(swigCPtr);
    return ret;
  }

  public int GetInventorySoundType() {
    int ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetInventorySoundType(swigCPtr);
    return ret;
  }

  public byte GetMaxProperties() {
    byte ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetMaxProperties(swigCPtr);
    return ret;
  }

  public byte GetMinProperties() {
    byte ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetMinProperties(swigCPtr);
    return ret;
  }

  public byte GetPropColumn() {
    byte ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetPropColumn(swigCPtr);
    return ret;
  }

  public byte GetStorePanel() {
    byte ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetStorePanel(swigCPtr);
    return ret;
  }

  public byte GetStorePanelSort() {
    byte ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetStorePanelSort(swigCPtr);
    return ret;
  }

  /// <summary>
  /// nReqFeatIndex is a byte, so indexes run 0 to 255; GetRequiredFeatCount reports how many the
  /// native record holds.
  /// </summary>
  public ushort GetRequiredFeat(byte nReqFeatIndex) {
    ushort ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetRequiredFeat(swigCPtr, nReqFeatIndex);
    return ret;
  }

  public ushort GetRequiredFeatCount() {
    ushort ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetRequiredFeatCount(swigCPtr);
    return ret;
  }

  public byte GetACEnchantmentType() {
    byte ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetACEnchantmentType(swigCPtr);
    return ret;
  }

  public sbyte GetArmorCheckPenalty() {
    sbyte ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetArmorCheckPenalty(swigCPtr);
    return ret;
  }

  public uint GetStatsString() {
    uint ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetStatsString(swigCPtr);
    return ret;
  }

  public byte GetStartingCharges() {
    byte ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetStartingCharges(swigCPtr);
    return ret;
  }

  public byte GetRotateOnGround() {
    byte ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetRotateOnGround(swigCPtr);
    return ret;
  }

  public byte GetWeight() {
    byte ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetWeight(swigCPtr);
    return ret;
  }

  public int GetWeaponMaterialType() {
    int ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetWeaponMaterialType(swigCPtr);
    return ret;
  }

  public AmmunitionType GetAmmunitionType() {
    AmmunitionType ret = (AmmunitionType)NWN2RulesLibPINVOKE.CNWBaseItem_GetAmmunitionType(swigCPtr);
    return ret;
  }

  public byte GetQBBehaviourType() {
    byte ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetQBBehaviourType(swigCPtr);
    return ret;
  }

  public byte GetArcaneSpellFailure() {
    byte ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetArcaneSpellFailure(swigCPtr);
    return ret;
  }

  public byte GetPercentageSlashL() {
    byte ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetPercentageSlashL(swigCPtr);
    return ret;
  }

  public byte GetPercentageSlashR() {
    byte ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetPercentageSlashR(swigCPtr);
    return ret;
  }

  public byte GetPercentageSlashS() {
    byte ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetPercentageSlashS(swigCPtr);
    return ret;
  }

  public byte GetILRStackSize() {
    byte ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetILRStackSize(swigCPtr);
    return ret;
  }

  public ushort GetCharFeat(int nCharFeat) {
    ushort ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetCharFeat(swigCPtr, nCharFeat);
    return ret;
  }

  public int GetGMaterialType() {
    int ret = NWN2RulesLibPINVOKE.CNWBaseItem_GetGMaterialType(swigCPtr);
    return ret;
  }

  public int SortOrder() {
    int ret = NWN2RulesLibPINVOKE.CNWBaseItem_SortOrder(swigCPtr);
    return ret;
  }

  /// <summary>
  /// AT_NONE is 0, so default(AmmunitionType) means no ammunition.
  /// </summary>
  public enum AmmunitionType {
    AT_NONE = 0,
    AT_ARROW = 1,
    AT_BOLT = 2,
    AT_BULLET = 3,
    AT_DART = 4,
    AT_SHURIKEN = 5,
    AT_THROWINGAXE = 6
  }

  /// <summary>
  /// CHARFEAT_MAX follows the last entry, 10, so it equals the number of real entries, 11.
  /// </summary>
  public enum CharacterFeats {
    CHARFEAT_IMPROVED_CRITICAL = 0,
    CHARFEAT_WEAPON_FOCUS = 1,
    CHARFEAT_WEAPON_SPECIALIZATION = 2,
    CHARFEAT_EPIC_DEVASTATING_CRITICAL = 3,
    CHARFEAT_EPIC_WEAPON_FOCUS = 4,
    CHARFEAT_EPIC_WEAPON_SPECIALIZATION = 5,
    CHARFEAT_EPIC_OVERWHELMING_CRITICAL = 6,
    CHARFEAT_EPIC_WEAPON_OF_CHOICE = 7,
    CHARFEAT_GREATER_WEAPON_FOCUS = 8,
    CHARFEAT_GREATER_WEAPON_SPECIALIZATION = 9,
    CHARFEAT_POWER_CRITICAL = 10,
    CHARFEAT_MAX = 11
  }

  public enum ItemAnimatedWeaponType {
    ANIMATEDWEAPONTYPE_NONE = 0,
    ANIMATEDWEAPONTYPE_PLAYER = 1,
    ANIMATEDWEAPONTYPE_CREATURE = 2
  }

  /// <summary>
  /// CATEGORY_COUNT is 20, the count of values 0 through 19, including the placeholder at 18.
  /// </summary>
  public enum ItemCategory {
    CATEGORY_NONE = 0,
    CATEGORY_MELEE = 1,
    CATEGORY_RANGED = 2,
    CATEGORY_SHIELD = 3,
    CATEGORY_ARMOR = 4,
    CATEGORY_HELMET = 5,
    CATEGORY_AMMO = 6,
    CATEGORY_THROWN = 7,
    CATEGORY_STAVES = 8,
    CATEGORY_POTION = 9,
    CATEGORY_SCROLL = 10,
    CATEGORY_THIEVE = 11,
    CATEGORY_MISC = 12,
    CATEGORY_WANDS = 13,
    CATEGORY_RODS = 14,
    CATEGORY_TRAPS = 15,
    CATEGORY_MISC_UNEQ = 16,
    CATEGORY_CONTAINER = 17,
    __CATEGORY_UNUSED = 18,
    CATEGORY_HEALERS = 19,
    CATEGORY_COUNT = 20
  }

  public enum WeaponType {
    WT_NONE = 0,
    WT_PIERCING = 1,
    WT_BLUDGEONING = 2,
    WT_SLASHING = 3,
    WT_PIERCING_AND_SLASHING = 4
  }

  /// <summary>
  /// No member is 0 or 3, so default(WeaponWieldType) is an unnamed value.
  /// </summary>
  public enum WeaponWieldType {
    WWT_NON_WEAPON = 1,
    WWT_ARROW_QUIVER = 2,
    WWT_POLE_WEAPON = 4,
    WWT_BOW_WEAPON = 5,
    WWT_XBOW_WEAPON = 6,
    WWT_SHIELD_WEAPON = 7,
    WWT_TWO_BLADED_WEAPON = 8,
    WWT_CREATURE_WEAPON = 9,
    WWT_SLING_WEAPON = 10,
    WWT_THROWN_WEAPON = 11,
    WWT_SPEAR_WEAPON = 12,
    WWT_BARD_INSTRUMENT = 13
  }

}

}
