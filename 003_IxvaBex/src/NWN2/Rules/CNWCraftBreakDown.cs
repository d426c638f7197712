/*
 * Wraps a native object holding a skill rank and a maximum item value, with each getter and setter
 * forwarding to NWN2RulesLibPINVOKE through swigCPtr. Ownership follows the swigCMemOwn flag. The
 * parameterless constructor owns its native object and deletes it on Dispose, while Dispose on a
 * non-owning instance only drops the handle.
 */
namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

public class CNWCraftBreakDown : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  
  internal CNWCraftBreakDown(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CNWCraftBreakDown obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Example: an owned instance returns its pointer and ends with a zero handle, and its native
  /// object is not deleted. A second call on that instance throws.
  /// </summary>
  internal static HandleRef swigRelease(CNWCraftBreakDown obj) {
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

  ~CNWCraftBreakDown() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_CNWCraftBreakDown(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Passes true, so this wrapper deletes the native object on Dispose or finalization.
  /// </summary>
  public CNWCraftBreakDown() : this(NWN2RulesLibPINVOKE.new_CNWCraftBreakDown(), true) {
  }

  public int GetSkillRank() {
    int ret = NWN2RulesLibPINVOKE.CNWCraftBreakDown_GetSkillRank(swigCPtr);
    return ret;
  }

  /// <summary>
  /// There is no range check on this side; the value goes straight to the native setter.
  /// </summary>
  public void SetSkillRank(int nSkillRank) {
    NWN2RulesLibPINVOKE.CNWCraftBreakDown_SetSkillRank(swigCPtr, nSkillRank);
  }

  public int GetMaxItemValue() {
    int ret = NWN2RulesLibPINVOKE.CNWCraftBreakDown_GetMaxItemValue(swigCPtr);
    return ret;
  }

  public void SetMaxItemValue(int nMaxItemValue) {
    NWN2RulesLibPINVOKE.CNWCraftBreakDown_SetMaxItemValue(swigCPtr, nMaxItemValue);
  }

}

}
