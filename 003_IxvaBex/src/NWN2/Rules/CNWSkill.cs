/*
 * Wraps a native skill record in a managed IDisposable object, so C# code can read and change its
 * name and description references, icon name and integer settings through P/Invoke entry points in
 * NWN2RulesLibPINVOKE. Each wrapper holds a native pointer and an ownership flag, and Dispose or
 * the finalizer deletes the native object only when that flag is set. The public constructor
 * creates and owns a new native object, while the internal one wraps an existing pointer with
 * whatever ownership the caller states. The getters and setters pass the held pointer to one
 * native call each and return its result without managed-side checks.
 */
namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

public class CNWSkill : IDisposable {
  /// <summary>
  /// Pairs the native pointer with this wrapper, so the wrapper cannot be collected while a native
  /// call that received the handle is still running. It becomes a zero handle once the wrapper is
  /// disposed.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// When true, Dispose deletes the native object. When false, the native memory belongs to other
  /// code and is left alone.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing native pointer without copying the object. cMemoryOwn decides whether this
  /// wrapper will later delete it.
  /// </summary>
  internal CNWSkill(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Returns the handle to pass to native calls. A null wrapper maps to a zero handle instead of
  /// throwing.
  /// </summary>
  internal static HandleRef getCPtr(CNWSkill obj) {
    return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Hands ownership to the caller. The flag is cleared before Dispose, so Dispose only empties the
  /// wrapper and does not delete the native object, and the former handle is returned. It throws
  /// when this wrapper does not own its memory. A null wrapper yields a zero handle.
  /// </summary>
  internal static HandleRef swigRelease(CNWSkill obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new global::System.ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, global::System.IntPtr.Zero);
    }
  }

  /// <summary>
  /// This runs only if Dispose was never called, because Dispose suppresses finalization.
  /// </summary>
  ~CNWSkill() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The instance lock stops a finalizer and an explicit Dispose from deleting the same object at
  /// once. Because of the zero check, repeat calls do nothing. The flag is cleared before the
  /// native delete, so ownership is already gone when that call runs. The disposing argument is not
  /// read.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_CNWSkill(swigCPtr);
        }
        swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Creates a new native skill and takes ownership of it, so disposing this wrapper deletes it.
  /// </summary>
  public CNWSkill() : this(NWN2RulesLibPINVOKE.new_CNWSkill(), true) {
  }

  /// <summary>
  /// The name is an integer reference, not text. GetNameText returns text as a separate string
  /// object.
  /// </summary>
  public int GetName() {
    int ret = NWN2RulesLibPINVOKE.CNWSkill_GetName(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The returned string wrapper is marked as owned, so disposing it frees its native string. Each
  /// call yields a separate wrapper to dispose.
  /// </summary>
  public CExoString GetNameText() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWSkill_GetNameText(swigCPtr), true);
    return ret;
  }

  public void SetName(int nStrref) {
    NWN2RulesLibPINVOKE.CNWSkill_SetName(swigCPtr, nStrref);
  }

  public int GetDescription() {
    int ret = NWN2RulesLibPINVOKE.CNWSkill_GetDescription(swigCPtr);
    return ret;
  }

  public CExoString GetDescriptionText() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWSkill_GetDescriptionText(swigCPtr), true);
    return ret;
  }

  public void SetDescription(int nStrref) {
    NWN2RulesLibPINVOKE.CNWSkill_SetDescription(swigCPtr, nStrref);
  }

  /// <summary>
  /// Unlike the name and description text, this result does not own its native string, so disposing
  /// it frees nothing.
  /// </summary>
  public CExoString GetIconName() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWSkill_GetIconName(swigCPtr), false);
    return ret;
  }

  /// <summary>
  /// A null argument is passed as a zero handle. If the native call left an exception pending, it
  /// is rethrown here as a managed exception.
  /// </summary>
  public void SetIconName(CExoString sIconName) {
    NWN2RulesLibPINVOKE.CNWSkill_SetIconName(swigCPtr, CExoString.getCPtr(sIconName));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns the raw native int. No conversion to bool is done here or in the matching setter.
  /// </summary>
  public int GetUntrained() {
    int ret = NWN2RulesLibPINVOKE.CNWSkill_GetUntrained(swigCPtr);
    return ret;
  }

  public void SetUntrained(int bUntrained) {
    NWN2RulesLibPINVOKE.CNWSkill_SetUntrained(swigCPtr, bUntrained);
  }

  public int GetKeyAbility() {
    int ret = NWN2RulesLibPINVOKE.CNWSkill_GetKeyAbility(swigCPtr);
    return ret;
  }

  public void SetKeyAbility(int nAbility) {
    NWN2RulesLibPINVOKE.CNWSkill_SetKeyAbility(swigCPtr, nAbility);
  }

  public int GetArmorCheckPenalty() {
    int ret = NWN2RulesLibPINVOKE.CNWSkill_GetArmorCheckPenalty(swigCPtr);
    return ret;
  }

  public void SetArmorCheckPenalty(int bArmorCheckApplies) {
    NWN2RulesLibPINVOKE.CNWSkill_SetArmorCheckPenalty(swigCPtr, bArmorCheckApplies);
  }

  public int GetAllClassesCanUse() {
    int ret = NWN2RulesLibPINVOKE.CNWSkill_GetAllClassesCanUse(swigCPtr);
    return ret;
  }

  public void SetAllClassesCanUse(int bAllClassesCanUse) {
    NWN2RulesLibPINVOKE.CNWSkill_SetAllClassesCanUse(swigCPtr, bAllClassesCanUse);
  }

  public int GetTalentCategory() {
    int ret = NWN2RulesLibPINVOKE.CNWSkill_GetTalentCategory(swigCPtr);
    return ret;
  }

  public void SetTalentCategory(int nTalentCategory) {
    NWN2RulesLibPINVOKE.CNWSkill_SetTalentCategory(swigCPtr, nTalentCategory);
  }

  public int GetTalentMaxCR() {
    int ret = NWN2RulesLibPINVOKE.CNWSkill_GetTalentMaxCR(swigCPtr);
    return ret;
  }

  public void SetTalentMaxCR(int nTalentMaxCR) {
    NWN2RulesLibPINVOKE.CNWSkill_SetTalentMaxCR(swigCPtr, nTalentMaxCR);
  }

  public int GetHostileSkill() {
    int ret = NWN2RulesLibPINVOKE.CNWSkill_GetHostileSkill(swigCPtr);
    return ret;
  }

  public void SetHostileSkill(int bValue) {
    NWN2RulesLibPINVOKE.CNWSkill_SetHostileSkill(swigCPtr, bValue);
  }

  public int GetCosmopolitanFeat() {
    int ret = NWN2RulesLibPINVOKE.CNWSkill_GetCosmopolitanFeat(swigCPtr);
    return ret;
  }

  public void SetCosmopolitanFeat(int nFeat) {
    NWN2RulesLibPINVOKE.CNWSkill_SetCosmopolitanFeat(swigCPtr, nFeat);
  }

  public int GetIsAnActiveSkill() {
    int ret = NWN2RulesLibPINVOKE.CNWSkill_GetIsAnActiveSkill(swigCPtr);
    return ret;
  }

  public void SetIsAnActiveSkill(int bIsAnActiveSkill) {
    NWN2RulesLibPINVOKE.CNWSkill_SetIsAnActiveSkill(swigCPtr, bIsAnActiveSkill);
  }

  public int GetToggleMode() {
    int ret = NWN2RulesLibPINVOKE.CNWSkill_GetToggleMode(swigCPtr);
    return ret;
  }

  public void SetToggleMode(int nToggleMode) {
    NWN2RulesLibPINVOKE.CNWSkill_SetToggleMode(swigCPtr, nToggleMode);
  }

  public int GetIsValidSkill() {
    int ret = NWN2RulesLibPINVOKE.CNWSkill_GetIsValidSkill(swigCPtr);
    return ret;
  }

  public void SetIsValidSkill(int bValid) {
    NWN2RulesLibPINVOKE.CNWSkill_SetIsValidSkill(swigCPtr, bValid);
  }

  public int GetIsPlayerOnly() {
    int ret = NWN2RulesLibPINVOKE.CNWSkill_GetIsPlayerOnly(swigCPtr);
    return ret;
  }

  public void SetIsPlayerOnly(int bPlayerOnly) {
    NWN2RulesLibPINVOKE.CNWSkill_SetIsPlayerOnly(swigCPtr, bPlayerOnly);
  }

}

}
