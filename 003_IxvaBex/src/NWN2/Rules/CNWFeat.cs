/*
 * Wraps a native rules object behind a HandleRef and forwards each instance accessor to a matching
 * static entry point on NWN2RulesLibPINVOKE, passing the stored handle first. The public
 * constructor allocates a native object and owns it, while the internal constructor adopts an
 * existing pointer with whatever ownership flag the caller gives. Dispose, the finalizer and
 * swigRelease share the handle and the ownership flag, and whichever clears the flag first means
 * the native delete runs at most once through this wrapper. Getters that return CExoString differ
 * in ownership: the text getters free their native string when disposed and GetConstant's result
 * does not. The two calls that take wrapper arguments rethrow any exception the native side left
 * pending.
 */
namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

public class CNWFeat : IDisposable {
  /// <summary>
  /// Native pointer wrapped with this object as its owner, so the wrapper stays reachable while a
  /// native call using the handle is in progress; it becomes a zero handle after disposal or
  /// release.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper is responsible for deleting the native object; it is cleared before the
  /// delete or the hand-off, so a later Dispose or finalizer does nothing native.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Adopts an existing native pointer; passing cMemoryOwn as false means disposal only forgets the
  /// pointer instead of deleting it.
  /// </summary>
  internal CNWFeat(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Lets other wrappers pass this object to native calls; a null wrapper becomes a zero handle
  /// instead of throwing, and a disposed wrapper also yields a zero handle.
  /// </summary>
  internal static HandleRef getCPtr(CNWFeat obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Hands ownership of the native object to the caller. It throws if this wrapper does not own the
  /// object; otherwise it copies the handle, clears the flag and disposes. Because the flag is
  /// already false, Dispose only zeroes the wrapper's handle, so the object is not deleted and the
  /// returned copy still holds its address. A null argument returns a zero handle.
  /// </summary>
  internal static HandleRef swigRelease(CNWFeat obj) {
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
  /// Runs only if Dispose was never called, since Dispose suppresses finalization; passing false
  /// still deletes an owned native object.
  /// </summary>
  ~CNWFeat() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Serialises disposal on this instance, so two threads disposing at once cannot both reach the
    // delete.
    lock(this) {
      // A zero handle means the wrapper was already disposed or released, which makes repeated
      // Dispose calls no-ops.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // The flag is cleared before the delete, so a re-entrant or later call cannot delete the
          // same native object twice.
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_CNWFeat(swigCPtr);
        }
        // The handle is reset even when the object was not owned, so the wrapper drops its
        // reference to memory it never freed.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Allocates a fresh native object and takes ownership, so disposing this wrapper deletes it.
  /// </summary>
  public CNWFeat() : this(NWN2RulesLibPINVOKE.new_CNWFeat(), true) {
  }

  /// <summary>
  /// The attribute is sent as its underlying int value, so an ATTRIBUTE value outside the named
  /// members is forwarded unchecked.
  /// </summary>
  public byte GetMinAttribute(ATTRIBUTE eAttribute) {
    byte ret = NWN2RulesLibPINVOKE.CNWFeat_GetMinAttribute(swigCPtr, (int)eAttribute);
    return ret;
  }

  /// <summary>
  /// The byte parameter limits the value to 0 to 255; the attribute is forwarded as an int, as in
  /// GetMinAttribute.
  /// </summary>
  public void SetMinAttribute(ATTRIBUTE eAttribute, byte nMinAttributeValue) {
    NWN2RulesLibPINVOKE.CNWFeat_SetMinAttribute(swigCPtr, (int)eAttribute, nMinAttributeValue);
  }

  public byte GetMaxAttribute(ATTRIBUTE eAttribute) {
    byte ret = NWN2RulesLibPINVOKE.CNWFeat_GetMaxAttribute(swigCPtr, (int)eAttribute);
    return ret;
  }

  public void SetMaxAttribute(ATTRIBUTE eAttribute, byte nMaxAttributeValue) {
    NWN2RulesLibPINVOKE.CNWFeat_SetMaxAttribute(swigCPtr, (int)eAttribute, nMaxAttributeValue);
  }

  public int GetName() {
    int ret = NWN2RulesLibPINVOKE.CNWFeat_GetName(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The result is wrapped with ownership, so disposing it, or its finalizer, deletes the native
  /// string; each call yields a separate wrapper.
  /// </summary>
  public CExoString GetNameText() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWFeat_GetNameText(swigCPtr), true);
    return ret;
  }

  public int GetDescription() {
    int ret = NWN2RulesLibPINVOKE.CNWFeat_GetDescription(swigCPtr);
    return ret;
  }

  public int GetTalentCategory() {
    int ret = NWN2RulesLibPINVOKE.CNWFeat_GetTalentCategory(swigCPtr);
    return ret;
  }

  public int GetTalentMaxCR() {
    int ret = NWN2RulesLibPINVOKE.CNWFeat_GetTalentMaxCR(swigCPtr);
    return ret;
  }

  public CExoString GetDescriptionText() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWFeat_GetDescriptionText(swigCPtr), true);
    return ret;
  }

  /// <summary>
  /// The result is wrapped without ownership, so disposing it never deletes the native object it
  /// points to.
  /// </summary>
  public SWIGTYPE_p_CResRef GetIcon() {
    SWIGTYPE_p_CResRef ret = new SWIGTYPE_p_CResRef(NWN2RulesLibPINVOKE.CNWFeat_GetIcon(swigCPtr), false);
    return ret;
  }

  /// <summary>
  /// Returns an int rather than a bool, unlike PassesFilters.
  /// </summary>
  public int GetIsValidFeat() {
    int ret = NWN2RulesLibPINVOKE.CNWFeat_GetIsValidFeat(swigCPtr);
    return ret;
  }

  public int GetIsMissingFeat() {
    int ret = NWN2RulesLibPINVOKE.CNWFeat_GetIsMissingFeat(swigCPtr);
    return ret;
  }

  public void SetName(int nStrref) {
    NWN2RulesLibPINVOKE.CNWFeat_SetName(swigCPtr, nStrref);
  }

  public void SetDescription(int nStrref) {
    NWN2RulesLibPINVOKE.CNWFeat_SetDescription(swigCPtr, nStrref);
  }

  public void SetTalentCategory(int nTalentCategory) {
    NWN2RulesLibPINVOKE.CNWFeat_SetTalentCategory(swigCPtr, nTalentCategory);
  }

  public void SetTalentMaxCR(int nTalentMaxCR) {
    NWN2RulesLibPINVOKE.CNWFeat_SetTalentMaxCR(swigCPtr, nTalentMaxCR);
  }

  public void SetIcon(SWIGTYPE_p_CResRef nIcon) {
    // A null icon is sent as a zero handle.
    NWN2RulesLibPINVOKE.CNWFeat_SetIcon(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(nIcon));
    // If an exception was left pending during the native call, it is retrieved and thrown here, so
    // SetIcon fails only after the native call has returned.
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetInvalidFeat() {
    NWN2RulesLibPINVOKE.CNWFeat_SetInvalidFeat(swigCPtr);
  }

  public void SetMissingFeat() {
    NWN2RulesLibPINVOKE.CNWFeat_SetMissingFeat(swigCPtr);
  }

  /// <summary>
  /// Uses sbyte, unlike the ushort ids used for the prerequisite getters, so its range is -128 to
  /// 127.
  /// </summary>
  public sbyte GetMasterFeat() {
    sbyte ret = NWN2RulesLibPINVOKE.CNWFeat_GetMasterFeat(swigCPtr);
    return ret;
  }

  public void SetMasterFeat(sbyte nMasterFeat) {
    NWN2RulesLibPINVOKE.CNWFeat_SetMasterFeat(swigCPtr, nMasterFeat);
  }

  public int CanGainMultiple() {
    int ret = NWN2RulesLibPINVOKE.CNWFeat_CanGainMultiple(swigCPtr);
    return ret;
  }

  public byte GetMinAttackBonus() {
    byte ret = NWN2RulesLibPINVOKE.CNWFeat_GetMinAttackBonus(swigCPtr);
    return ret;
  }

  public byte GetMinSpellLevel() {
    byte ret = NWN2RulesLibPINVOKE.CNWFeat_GetMinSpellLevel(swigCPtr);
    return ret;
  }

  public byte GetMinCasterLevel() {
    byte ret = NWN2RulesLibPINVOKE.CNWFeat_GetMinCasterLevel(swigCPtr);
    return ret;
  }

  public ushort GetFirstPrereqFeat() {
    ushort ret = NWN2RulesLibPINVOKE.CNWFeat_GetFirstPrereqFeat(swigCPtr);
    return ret;
  }

  public ushort GetSecondPrereqFeat() {
    ushort ret = NWN2RulesLibPINVOKE.CNWFeat_GetSecondPrereqFeat(swigCPtr);
    return ret;
  }

  /// <summary>
  /// nIndex is forwarded unchecked, and no bounds check against any list size happens on this side.
  /// </summary>
  public ushort GetOrPrereqFeat(byte nIndex) {
    ushort ret = NWN2RulesLibPINVOKE.CNWFeat_GetOrPrereqFeat(swigCPtr, nIndex);
    return ret;
  }

  public ushort GetRequiredSkill() {
    ushort ret = NWN2RulesLibPINVOKE.CNWFeat_GetRequiredSkill(swigCPtr);
    return ret;
  }

  public ushort GetMinRequiredSkillRank() {
    ushort ret = NWN2RulesLibPINVOKE.CNWFeat_GetMinRequiredSkillRank(swigCPtr);
    return ret;
  }

  public ushort GetRequiredSkill2() {
    ushort ret = NWN2RulesLibPINVOKE.CNWFeat_GetRequiredSkill2(swigCPtr);
    return ret;
  }

  public ushort GetMinRequiredSkillRank2() {
    ushort ret = NWN2RulesLibPINVOKE.CNWFeat_GetMinRequiredSkillRank2(swigCPtr);
    return ret;
  }

  public ushort GetMaxRequiredSkillRank() {
    ushort ret = NWN2RulesLibPINVOKE.CNWFeat_GetMaxRequiredSkillRank(swigCPtr);
    return ret;
  }

  public ushort GetMaxRequiredSkillRank2() {
    ushort ret = NWN2RulesLibPINVOKE.CNWFeat_GetMaxRequiredSkillRank2(swigCPtr);
    return ret;
  }

  public int GetAllClassesCanUse() {
    int ret = NWN2RulesLibPINVOKE.CNWFeat_GetAllClassesCanUse(swigCPtr);
    return ret;
  }

  public ushort GetSpellId() {
    ushort ret = NWN2RulesLibPINVOKE.CNWFeat_GetSpellId(swigCPtr);
    return ret;
  }

  public ushort GetSuccessor() {
    ushort ret = NWN2RulesLibPINVOKE.CNWFeat_GetSuccessor(swigCPtr);
    return ret;
  }

  public ushort GetPredecessor() {
    ushort ret = NWN2RulesLibPINVOKE.CNWFeat_GetPredecessor(swigCPtr);
    return ret;
  }

  public byte GetUsesPerDay() {
    byte ret = NWN2RulesLibPINVOKE.CNWFeat_GetUsesPerDay(swigCPtr);
    return ret;
  }

  public ushort GetUsesPerDayMappedFeat() {
    ushort ret = NWN2RulesLibPINVOKE.CNWFeat_GetUsesPerDayMappedFeat(swigCPtr);
    return ret;
  }

  public int GetTargetSelf() {
    int ret = NWN2RulesLibPINVOKE.CNWFeat_GetTargetSelf(swigCPtr);
    return ret;
  }

  public int GetHostileFeat() {
    int ret = NWN2RulesLibPINVOKE.CNWFeat_GetHostileFeat(swigCPtr);
    return ret;
  }

  public byte GetMaxLevel() {
    byte ret = NWN2RulesLibPINVOKE.CNWFeat_GetMaxLevel(swigCPtr);
    return ret;
  }

  public byte GetMaxLevelClass() {
    byte ret = NWN2RulesLibPINVOKE.CNWFeat_GetMaxLevelClass(swigCPtr);
    return ret;
  }

  public byte GetMinLevel() {
    byte ret = NWN2RulesLibPINVOKE.CNWFeat_GetMinLevel(swigCPtr);
    return ret;
  }

  public byte GetMinLevelClass() {
    byte ret = NWN2RulesLibPINVOKE.CNWFeat_GetMinLevelClass(swigCPtr);
    return ret;
  }

  public byte GetMinFortSave() {
    byte ret = NWN2RulesLibPINVOKE.CNWFeat_GetMinFortSave(swigCPtr);
    return ret;
  }

  public int GetRequiresEpic() {
    int ret = NWN2RulesLibPINVOKE.CNWFeat_GetRequiresEpic(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The int from native code is cast straight to the enum, so a value with no named member still
  /// casts without error.
  /// </summary>
  public FEAT_CATEGORY GetFeatCategory() {
    FEAT_CATEGORY ret = (FEAT_CATEGORY)NWN2RulesLibPINVOKE.CNWFeat_GetFeatCategory(swigCPtr);
    return ret;
  }

  public int GetIsActive() {
    int ret = NWN2RulesLibPINVOKE.CNWFeat_GetIsActive(swigCPtr);
    return ret;
  }

  public int GetToggleMode() {
    int ret = NWN2RulesLibPINVOKE.CNWFeat_GetToggleMode(swigCPtr);
    return ret;
  }

  public int GetHasCooldown() {
    int ret = NWN2RulesLibPINVOKE.CNWFeat_GetHasCooldown(swigCPtr);
    return ret;
  }

  public float GetCooldownTime() {
    float ret = NWN2RulesLibPINVOKE.CNWFeat_GetCooldownTime(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Returned as ushort; GetMetaMagicFeatTypeByFeat takes uint, so this value widens implicitly
  /// when passed there.
  /// </summary>
  public ushort GetFeatID() {
    ushort ret = NWN2RulesLibPINVOKE.CNWFeat_GetFeatID(swigCPtr);
    return ret;
  }

  public int GetIsDMFeat() {
    int ret = NWN2RulesLibPINVOKE.CNWFeat_GetIsDMFeat(swigCPtr);
    return ret;
  }

  public byte GetAlignRestrict() {
    byte ret = NWN2RulesLibPINVOKE.CNWFeat_GetAlignRestrict(swigCPtr);
    return ret;
  }

  public int GetIsInstantFeat() {
    int ret = NWN2RulesLibPINVOKE.CNWFeat_GetIsInstantFeat(swigCPtr);
    return ret;
  }

  public void SetGainMultiple(int bGainMultiple) {
    NWN2RulesLibPINVOKE.CNWFeat_SetGainMultiple(swigCPtr, bGainMultiple);
  }

  public void SetMinAttackBonus(byte nMinAttackBonus) {
    NWN2RulesLibPINVOKE.CNWFeat_SetMinAttackBonus(swigCPtr, nMinAttackBonus);
  }

  public void SetMinSpellLevel(byte nMinSpellLevel) {
    NWN2RulesLibPINVOKE.CNWFeat_SetMinSpellLevel(swigCPtr, nMinSpellLevel);
  }

  public void SetMinCasterLevel(byte nMinCasterLevel) {
    NWN2RulesLibPINVOKE.CNWFeat_SetMinCasterLevel(swigCPtr, nMinCasterLevel);
  }

  public void SetFirstPrereqFeat(ushort nPrereqFeat) {
    NWN2RulesLibPINVOKE.CNWFeat_SetFirstPrereqFeat(swigCPtr, nPrereqFeat);
  }

  public void SetSecondPrereqFeat(ushort nPrereqFeat) {
    NWN2RulesLibPINVOKE.CNWFeat_SetSecondPrereqFeat(swigCPtr, nPrereqFeat);
  }

  /// <summary>
  /// The index is forwarded unchecked, as in GetOrPrereqFeat.
  /// </summary>
  public void SetOrPrereqFeat(byte nIndex, ushort nPrereqFeat) {
    NWN2RulesLibPINVOKE.CNWFeat_SetOrPrereqFeat(swigCPtr, nIndex, nPrereqFeat);
  }

  public void SetRequiredSkill(ushort nSkill) {
    NWN2RulesLibPINVOKE.CNWFeat_SetRequiredSkill(swigCPtr, nSkill);
  }

  public void SetMinRequiredSkillRank(ushort nRank) {
    NWN2RulesLibPINVOKE.CNWFeat_SetMinRequiredSkillRank(swigCPtr, nRank);
  }

  /// <summary>
  /// The minimum and maximum rank setters are independent, so nothing here keeps the maximum at or
  /// above the minimum.
  /// </summary>
  public void SetMaxRequiredSkillRank(ushort nRank) {
    NWN2RulesLibPINVOKE.CNWFeat_SetMaxRequiredSkillRank(swigCPtr, nRank);
  }

  public void SetRequiredSkill2(ushort nSkill) {
    NWN2RulesLibPINVOKE.CNWFeat_SetRequiredSkill2(swigCPtr, nSkill);
  }

  public void SetMinRequiredSkillRank2(ushort nRank) {
    NWN2RulesLibPINVOKE.CNWFeat_SetMinRequiredSkillRank2(swigCPtr, nRank);
  }

  public void SetMaxRequiredSkillRank2(ushort nRank) {
    NWN2RulesLibPINVOKE.CNWFeat_SetMaxRequiredSkillRank2(swigCPtr, nRank);
  }

  public void SetAllClassesCanUse(int bAllClassesCanUse) {
    NWN2RulesLibPINVOKE.CNWFeat_SetAllClassesCanUse(swigCPtr, bAllClassesCanUse);
  }

  public void SetSpellId(ushort nSpellId) {
    NWN2RulesLibPINVOKE.CNWFeat_SetSpellId(swigCPtr, nSpellId);
  }

  public void SetSuccessor(ushort n) {
    NWN2RulesLibPINVOKE.CNWFeat_SetSuccessor(swigCPtr, n);
  }

  public void SetPredecessor(ushort n) {
    NWN2RulesLibPINVOKE.CNWFeat_SetPredecessor(swigCPtr, n);
  }

  public void SetUsesPerDay(byte n) {
    NWN2RulesLibPINVOKE.CNWFeat_SetUsesPerDay(swigCPtr, n);
  }

  public void SetUsesPerDayMappedFeat(ushort n) {
    NWN2RulesLibPINVOKE.CNWFeat_SetUsesPerDayMappedFeat(swigCPtr, n);
  }

  public void SetTargetSelf(int bValue) {
    NWN2RulesLibPINVOKE.CNWFeat_SetTargetSelf(swigCPtr, bValue);
  }

  public void SetHostileFeat(int bValue) {
    NWN2RulesLibPINVOKE.CNWFeat_SetHostileFeat(swigCPtr, bValue);
  }

  public void SetMaxLevel(byte n) {
    NWN2RulesLibPINVOKE.CNWFeat_SetMaxLevel(swigCPtr, n);
  }

  public void SetMaxLevelClass(byte n) {
    NWN2RulesLibPINVOKE.CNWFeat_SetMaxLevelClass(swigCPtr, n);
  }

  public void SetMinLevel(byte n) {
    NWN2RulesLibPINVOKE.CNWFeat_SetMinLevel(swigCPtr, n);
  }

  public void SetMinLevelClass(byte n) {
    NWN2RulesLibPINVOKE.CNWFeat_SetMinLevelClass(swigCPtr, n);
  }

  public void SetMinFortSave(byte n) {
    NWN2RulesLibPINVOKE.CNWFeat_SetMinFortSave(swigCPtr, n);
  }

  public void SetRequiresEpic(int n) {
    NWN2RulesLibPINVOKE.CNWFeat_SetRequiresEpic(swigCPtr, n);
  }

  /// <summary>
  /// Sent as the enum's int value, mirroring the cast in GetFeatCategory.
  /// </summary>
  public void SetFeatCategory(FEAT_CATEGORY e) {
    NWN2RulesLibPINVOKE.CNWFeat_SetFeatCategory(swigCPtr, (int)e);
  }

  public void SetIsActive(int b) {
    NWN2RulesLibPINVOKE.CNWFeat_SetIsActive(swigCPtr, b);
  }

  public void SetToggleMode(int n) {
    NWN2RulesLibPINVOKE.CNWFeat_SetToggleMode(swigCPtr, n);
  }

  public void SetCooldownTime(float fTime) {
    NWN2RulesLibPINVOKE.CNWFeat_SetCooldownTime(swigCPtr, fTime);
  }

  public void SetFeatID(ushort id) {
    NWN2RulesLibPINVOKE.CNWFeat_SetFeatID(swigCPtr, id);
  }

  public void SetIsDMFeat(int b) {
    NWN2RulesLibPINVOKE.CNWFeat_SetIsDMFeat(swigCPtr, b);
  }

  public void SetAlignRestrict(byte n) {
    NWN2RulesLibPINVOKE.CNWFeat_SetAlignRestrict(swigCPtr, n);
  }

  public void SetIsInstantFeat(int b) {
    NWN2RulesLibPINVOKE.CNWFeat_SetIsInstantFeat(swigCPtr, b);
  }

  /// <summary>
  /// Static, so it needs no CNWFeat instance and passes no handle, whereas GetFeatCategoryStrRef
  /// below goes through this object's handle.
  /// </summary>
  public static uint LookupFeatCategoryStrRef(FEAT_CATEGORY eCategory) {
    uint ret = NWN2RulesLibPINVOKE.CNWFeat_LookupFeatCategoryStrRef((int)eCategory);
    return ret;
  }

  public uint GetFeatCategoryStrRef() {
    uint ret = NWN2RulesLibPINVOKE.CNWFeat_GetFeatCategoryStrRef(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The result is owned, like those of GetNameText and GetDescriptionText, so disposing it frees
  /// the native string.
  /// </summary>
  public CExoString GetFeatCategoryText() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWFeat_GetFeatCategoryText(swigCPtr), true);
    return ret;
  }

  /// <summary>
  /// A null string is sent as a zero handle; as in SetIcon, a pending native exception is rethrown
  /// after the call.
  /// </summary>
  public void SetConstant(CExoString sConstant) {
    NWN2RulesLibPINVOKE.CNWFeat_SetConstant(swigCPtr, CExoString.getCPtr(sConstant));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The result is wrapped without ownership, unlike the other string getters here, so disposing it
  /// does not free the native string.
  /// </summary>
  public CExoString GetConstant() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWFeat_GetConstant(swigCPtr), false);
    return ret;
  }

  /// <summary>
  /// Static lookup keyed by the feat number alone; no instance handle is involved.
  /// </summary>
  public static int GetMetaMagicFeatTypeByFeat(uint nFeat) {
    int ret = NWN2RulesLibPINVOKE.CNWFeat_GetMetaMagicFeatTypeByFeat(nFeat);
    return ret;
  }

  /// <summary>
  /// The only instance method here that returns bool; nFilterFlags is forwarded unchanged as an
  /// int.
  /// </summary>
  public bool PassesFilters(int nFilterFlags) {
    bool ret = NWN2RulesLibPINVOKE.CNWFeat_PassesFilters(swigCPtr, nFilterFlags);
    return ret;
  }

  public void SetIsPersistent(int bIsPersistent) {
    NWN2RulesLibPINVOKE.CNWFeat_SetIsPersistent(swigCPtr, bIsPersistent);
  }

  public int IsPersistent() {
    int ret = NWN2RulesLibPINVOKE.CNWFeat_IsPersistent(swigCPtr);
    return ret;
  }

  public int IgnoreValidation() {
    int ret = NWN2RulesLibPINVOKE.CNWFeat_IgnoreValidation(swigCPtr);
    return ret;
  }
}

}
