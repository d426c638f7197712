/*
 * Holds an unmanaged table of armor rule records and hands out wrappers for its entries by ID.
 * Load and Unload forward to the unmanaged table. GetArmorRuleStats returns a borrowed view of one
 * entry, or null when the unmanaged side returns a zero pointer.
 */
namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

public class CNWArmorRuleStatsArray : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal static HandleRef swigRelease(CNWArmorRuleStatsArray obj) {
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

  internal CNWArmorRuleStatsArray(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CNWArmorRuleStatsArray obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CNWArmorRuleStatsArray() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_CNWArmorRuleStatsArray(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public CNWArmorRuleStatsArray() : this(NWN2RulesLibPINVOKE.new_CNWArmorRuleStatsArray(), true) {
  }

  public CNWArmorRuleStats GetArmorRuleStats(int nRuleStatsID) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWArmorRuleStatsArray_GetArmorRuleStats(swigCPtr, nRuleStatsID);
    // The wrapper is created with false, so it points into memory that this wrapper does not
    // manage. Disposing it never deletes the entry, and calling swigRelease on it throws.
    CNWArmorRuleStats ret = (cPtr == IntPtr.Zero) ? null : new CNWArmorRuleStats(cPtr, false);
    return ret;
  }

  /// <summary>
  /// Returns an int rather than a bool.
  /// </summary>
  public int IsValidRuleStatsID(int nRuleStatsID) {
    int ret = NWN2RulesLibPINVOKE.CNWArmorRuleStatsArray_IsValidRuleStatsID(swigCPtr, nRuleStatsID);
    return ret;
  }

  public void Load(SWIGTYPE_p_CBaseExoApp pApp) {
    NWN2RulesLibPINVOKE.CNWArmorRuleStatsArray_Load(swigCPtr, SWIGTYPE_p_CBaseExoApp.getCPtr(pApp));
  }

  public void Unload() {
    NWN2RulesLibPINVOKE.CNWArmorRuleStatsArray_Unload(swigCPtr);
  }

}

}
