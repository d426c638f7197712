/*
 * Wraps one native per-class record of a creature: class id, level, negative levels, school,
 * domains, known spells and spells-per-day counts. The managed object holds a single native
 * pointer. Every method passes that pointer and its arguments to a matching NWN2RulesLibPINVOKE
 * entry point and returns the raw result, so all state lives on the native side and nothing is
 * cached here. Wrappers made with the public constructor own their native object and delete it on
 * Dispose or finalization. Wrappers made internally with cMemoryOwn false only borrow it. The
 * calls that take a native array check afterwards for an error recorded during the native call and
 * rethrow it.
 */
namespace IxvaBex.NWN2.Rules {
using System;
using System.Runtime.InteropServices;

public class NWN2_CreatureStatsCore_ClassInfo : IDisposable {
  /// <summary>
  /// Native address of the wrapped object. HandleRef keeps this wrapper reachable until each
  /// platform call that receives it returns. After dispose or release it holds a zero handle, and
  /// later calls pass a null pointer.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only while this wrapper is responsible for deleting the native object. Dispose and
  /// swigRelease clear it before acting, so the delete happens at most once.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Used for both owned and borrowed pointers; cMemoryOwn alone decides whether Dispose deletes
  /// the native object.
  /// </summary>
  internal NWN2_CreatureStatsCore_ClassInfo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Lets other wrappers pass this object into native calls. A null wrapper becomes a zero pointer
  /// instead of throwing.
  /// </summary>
  internal static HandleRef getCPtr(NWN2_CreatureStatsCore_ClassInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Hands ownership of the native object to the caller. The flag is cleared before Dispose, so
  /// Dispose only zeroes the handle without deleting, and the pointer copied beforehand is
  /// returned. A null obj yields a zero pointer.
  /// </summary>
  internal static HandleRef swigRelease(NWN2_CreatureStatsCore_ClassInfo obj) {
    if (obj != null) {
      // A borrowing wrapper cannot give away memory it never owned, so the call fails instead of
      // returning a pointer nobody would free.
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
  /// Frees owned native memory when the garbage collector finalizes a wrapper that was never
  /// disposed.
  /// </summary>
  ~NWN2_CreatureStatsCore_ClassInfo() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // Dispose has already freed the native object, so finalization would have nothing left to do.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Serializes an explicit Dispose with the finalizer or another thread, so the native delete
    // cannot run twice.
    lock(this) {
      // A zero handle means this wrapper was already disposed or released, which makes repeated
      // Dispose calls a no-op.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_NWN2_CreatureStatsCore_ClassInfo(swigCPtr);
        }
        // Zeroed even when not owned, so a borrowing wrapper also stops pointing at memory it does
        // not control.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Creates a new native object from the given app pointer and owns it. A null pApp is passed as a
  /// zero pointer.
  /// </summary>
  public NWN2_CreatureStatsCore_ClassInfo(SWIGTYPE_p_CBaseExoApp pApp) : this(NWN2RulesLibPINVOKE.new_NWN2_CreatureStatsCore_ClassInfo(SWIGTYPE_p_CBaseExoApp.getCPtr(pApp)), true) {
  }

  public void Clear() {
    NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_Clear(swigCPtr);
  }

  public byte GetClass() {
    byte ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_GetClass(swigCPtr);
    return ret;
  }

  public void SetClass(byte nClass) {
    NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_SetClass(swigCPtr, nClass);
  }

  public byte GetLevel() {
    byte ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_GetLevel(swigCPtr);
    return ret;
  }

  public void SetLevel(byte nLevel) {
    NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_SetLevel(swigCPtr, nLevel);
  }

  public byte GetNegativeLevels() {
    byte ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_GetNegativeLevels(swigCPtr);
    return ret;
  }

  public void SetNegativeLevels(byte nLevels) {
    NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_SetNegativeLevels(swigCPtr, nLevels);
  }

  public byte GetSchool() {
    byte ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_GetSchool(swigCPtr);
    return ret;
  }

  public void SetSchool(byte nSchool) {
    NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_SetSchool(swigCPtr, nSchool);
  }

  public byte GetDomain1() {
    byte ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_GetDomain1(swigCPtr);
    return ret;
  }

  public void SetDomain1(byte nDomain) {
    NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_SetDomain1(swigCPtr, nDomain);
  }

  public byte GetDomain2() {
    byte ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_GetDomain2(swigCPtr);
    return ret;
  }

  public void SetDomain2(byte nDomain) {
    NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_SetDomain2(swigCPtr, nDomain);
  }

  public byte GetDomain(byte nDomainIdx) {
    byte ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_GetDomain(swigCPtr, nDomainIdx);
    return ret;
  }

  public void SetDomain(byte nDomainIdx, byte nDomain) {
    NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_SetDomain(swigCPtr, nDomainIdx, nDomain);
  }

  public byte GetNumDomains() {
    byte ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_GetNumDomains(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The native int is cast straight to the enum, so a value with no named member still comes
  /// through unchanged.
  /// </summary>
  public virtual NWN2_ObjectValidity GetObjectValidity() {
    NWN2_ObjectValidity ret = (NWN2_ObjectValidity)NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_GetObjectValidity(swigCPtr);
    return ret;
  }

  /// <summary>
  /// A zero native pointer gives null. Otherwise the result is a borrowing wrapper, so disposing it
  /// does not free the stats object.
  /// </summary>
  public NWN2_CreatureStatsCore GetStats() {
    IntPtr cPtr = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_GetStats(swigCPtr);
    NWN2_CreatureStatsCore ret = (cPtr == IntPtr.Zero) ? null : new NWN2_CreatureStatsCore(cPtr, false);
    return ret;
  }

  public void SetStats(NWN2_CreatureStatsCore pStats) {
    // Only the native address of pStats is passed, and a null argument becomes a zero pointer. The
    // managed pStats wrapper keeps whatever ownership it had.
    NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_SetStats(swigCPtr, NWN2_CreatureStatsCore.getCPtr(pStats));
  }

  /// <summary>
  /// This overload takes a spell level and an id; the one below takes only the id. Each maps to its
  /// own native entry point.
  /// </summary>
  public int HasKnownSpell(byte nSpellLevel, ushort nSpellId) {
    int ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_HasKnownSpell__SWIG_0(swigCPtr, nSpellLevel, nSpellId);
    return ret;
  }

  public int HasKnownSpell(ushort nSpellId) {
    int ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_HasKnownSpell__SWIG_1(swigCPtr, nSpellId);
    return ret;
  }

  public int HasAllKnownSpell(byte nMaxSpellLevel, ushort nSpellId) {
    int ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_HasAllKnownSpell(swigCPtr, nMaxSpellLevel, nSpellId);
    return ret;
  }

  public int AddKnownSpell(byte nSpellLevel, ushort nSpellId) {
    int ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_AddKnownSpell(swigCPtr, nSpellLevel, nSpellId);
    return ret;
  }

  public int CompareSpellName(ushort nSpellID1, ushort nSpellID2) {
    int ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_CompareSpellName(swigCPtr, nSpellID1, nSpellID2);
    return ret;
  }

  public ushort GetAllKnownSpell(byte nSpellLevel, byte nSpellListIndex) {
    ushort ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_GetAllKnownSpell(swigCPtr, nSpellLevel, nSpellListIndex);
    return ret;
  }

  public ushort GetKnownSpell(byte nSpellLevel, byte nSpellListIndex) {
    ushort ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_GetKnownSpell(swigCPtr, nSpellLevel, nSpellListIndex);
    return ret;
  }

  public ushort GetNumberAllKnownSpells(byte nSpellLevel) {
    ushort ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_GetNumberAllKnownSpells(swigCPtr, nSpellLevel);
    return ret;
  }

  public void RemoveKnownSpell(byte nSpellLevel, ushort nSpellId) {
    NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_RemoveKnownSpell(swigCPtr, nSpellLevel, nSpellId);
  }

  public void ClearKnownSpells() {
    NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_ClearKnownSpells(swigCPtr);
  }

  public ushort GetNumberKnownSpells(byte nSpellLevel) {
    ushort ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_GetNumberKnownSpells(swigCPtr, nSpellLevel);
    return ret;
  }

  /// <summary>
  /// The array is passed by native address, so the native call works on that array directly rather
  /// than on a managed copy.
  /// </summary>
  public void BuildMatchingKnownSpellList(byte nTargetSpellLevel, uint nMetaMagic, SWIGTYPE_p_NWN2_DynamicArrayT_unsigned_short_t cSpellList) {
    NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_BuildMatchingKnownSpellList(swigCPtr, nTargetSpellLevel, nMetaMagic, SWIGTYPE_p_NWN2_DynamicArrayT_unsigned_short_t.getCPtr(cSpellList));
    // Turns an error the native side recorded during the call into a managed exception here,
    // instead of leaving it pending.
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Spell counts travel as byte, so the type limits them to 0 through 255.
  /// </summary>
  public byte GetSpellsPerDayLeft(byte nSpellLevel) {
    byte ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_GetSpellsPerDayLeft(swigCPtr, nSpellLevel);
    return ret;
  }

  public void SetSpellsPerDayLeft(byte nSpellLevel, byte nSpellsLeft) {
    NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_SetSpellsPerDayLeft(swigCPtr, nSpellLevel, nSpellsLeft);
  }

  public void DecrementSpellsPerDayLeft(byte nSpellLevel) {
    NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_DecrementSpellsPerDayLeft(swigCPtr, nSpellLevel);
  }

  public void IncrementSpellsPerDayLeft(byte nSpellLevel) {
    NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_IncrementSpellsPerDayLeft(swigCPtr, nSpellLevel);
  }

  public int ConfirmDomainSpell(byte nSpellLevel, ushort nSpellID) {
    int ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_ConfirmDomainSpell(swigCPtr, nSpellLevel, nSpellID);
    return ret;
  }

  public void GetDomainSpellList(byte nSpellLevel, SWIGTYPE_p_NWN2_DynamicArrayT_unsigned_short_t cSpellList) {
    NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_GetDomainSpellList(swigCPtr, nSpellLevel, SWIGTYPE_p_NWN2_DynamicArrayT_unsigned_short_t.getCPtr(cSpellList));
    // Same pending-error check as after BuildMatchingKnownSpellList, because this call also takes
    // a native array.
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public byte GetSpellDomainLevel(ushort nSpellID) {
    byte ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_GetSpellDomainLevel(swigCPtr, nSpellID);
    return ret;
  }

  /// <summary>
  /// bUseSecondOppositionSchool is passed as a raw int, not a bool.
  /// </summary>
  public ushort GetNextRecommendedSpellToLearn(byte nSpellLevel, byte nClassPackage, byte nMaxSpellLevel, int bUseSecondOppositionSchool) {
    ushort ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_ClassInfo_GetNextRecommendedSpellToLearn(swigCPtr, nSpellLevel, nClassPackage, nMaxSpellLevel, bUseSecondOppositionSchool);
    return ret;
  }
}
}
