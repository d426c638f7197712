/*
 * Wraps a second native record type the same way the skill wrapper does. It holds a native pointer
 * plus an ownership flag, uses a public constructor that creates and owns a new native object, and
 * forwards get/set pairs to NWN2RulesLibPINVOKE. Besides name and description it exposes a critter
 * reference string and integer ride ranks, speed and heartiness values, which are passed through
 * with no checks or conversion on the managed side.
 */
namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

public class CNWSkillMounted : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// This flag decides whether Dispose deletes the native object or leaves it to its other owner.
  /// </summary>
  protected bool swigCMemOwn;

  internal CNWSkillMounted(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CNWSkillMounted obj) {
    return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Throws unless this wrapper owns the memory. Otherwise it clears ownership, empties the wrapper
  /// through Dispose without deleting anything, and returns the old handle for the new owner.
  /// </summary>
  internal static HandleRef swigRelease(CNWSkillMounted obj) {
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

  ~CNWSkillMounted() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// This is idempotent under the instance lock. Only the first call with a nonzero handle can
  /// delete, and only when the wrapper owns the object.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_CNWSkillMounted(swigCPtr);
        }
        swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Creates a new native object that this wrapper owns.
  /// </summary>
  public CNWSkillMounted() : this(NWN2RulesLibPINVOKE.new_CNWSkillMounted(), true) {
  }

  public int GetName() {
    int ret = NWN2RulesLibPINVOKE.CNWSkillMounted_GetName(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The result is owned and must be disposed to free its native string.
  /// </summary>
  public CExoString GetNameText() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWSkillMounted_GetNameText(swigCPtr), true);
    return ret;
  }

  public void SetName(int nStrref) {
    NWN2RulesLibPINVOKE.CNWSkillMounted_SetName(swigCPtr, nStrref);
  }

  public int GetDescription() {
    int ret = NWN2RulesLibPINVOKE.CNWSkillMounted_GetDescription(swigCPtr);
    return ret;
  }

  public CExoString GetDescriptionText() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWSkillMounted_GetDescriptionText(swigCPtr), true);
    return ret;
  }

  public void SetDescription(int nStrref) {
    NWN2RulesLibPINVOKE.CNWSkillMounted_SetDescription(swigCPtr, nStrref);
  }

  /// <summary>
  /// The result does not own its native string, so disposing it frees nothing.
  /// </summary>
  public CExoString GetCritterRef() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWSkillMounted_GetCritterRef(swigCPtr), false);
    return ret;
  }

  /// <summary>
  /// A null argument becomes a zero handle. Any exception the native call left pending is rethrown
  /// before the method returns.
  /// </summary>
  public void SetCritterRef(CExoString sCritterRef) {
    NWN2RulesLibPINVOKE.CNWSkillMounted_SetCritterRef(swigCPtr, CExoString.getCPtr(sCritterRef));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public int GetRideRanks() {
    int ret = NWN2RulesLibPINVOKE.CNWSkillMounted_GetRideRanks(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The value is forwarded unchanged, so any range rules live on the native side.
  /// </summary>
  public void SetRideRanks(int nRideRanks) {
    NWN2RulesLibPINVOKE.CNWSkillMounted_SetRideRanks(swigCPtr, nRideRanks);
  }

  public int GetSpeed() {
    int ret = NWN2RulesLibPINVOKE.CNWSkillMounted_GetSpeed(swigCPtr);
    return ret;
  }

  public void SetSpeed(int nSpeed) {
    NWN2RulesLibPINVOKE.CNWSkillMounted_SetSpeed(swigCPtr, nSpeed);
  }

  public int GetHeartiness() {
    int ret = NWN2RulesLibPINVOKE.CNWSkillMounted_GetHeartiness(swigCPtr);
    return ret;
  }

  public void SetHeartiness(int nHeartiness) {
    NWN2RulesLibPINVOKE.CNWSkillMounted_SetHeartiness(swigCPtr, nHeartiness);
  }

}

}
