/*
 * Wraps a native sub-category object with the same owned-handle and disposal scheme as CNWFeat.
 * Bind, Sort and Clear mirror CNWFeatCategoryInfo, except that Bind takes a category number
 * instead of a sorted count. GetCnt, IncCnt and GetFeatByIdx each forward straight to
 * NWN2RulesLibPINVOKE and keep no managed-side state, so any count exists only in the native
 * object.
 */
namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

public class CNWFeatCategorySubInfo : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal CNWFeatCategorySubInfo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CNWFeatCategorySubInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(CNWFeatCategorySubInfo obj) {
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

  ~CNWFeatCategorySubInfo() {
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
          NWN2RulesLibPINVOKE.delete_CNWFeatCategorySubInfo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public CNWFeatCategorySubInfo() : this(NWN2RulesLibPINVOKE.new_CNWFeatCategorySubInfo(), true) {
  }

  /// <summary>
  /// nCategory is a plain int rather than a FEAT_CATEGORY, so no enum cast happens here; lstFeats
  /// and the counts are forwarded unchecked, as in CNWFeatCategoryInfo.Bind.
  /// </summary>
  public void Bind(CNWFeat lstFeats, int nNumTotalFeats, int nCategory) {
    NWN2RulesLibPINVOKE.CNWFeatCategorySubInfo_Bind(swigCPtr, CNWFeat.getCPtr(lstFeats), nNumTotalFeats, nCategory);
  }

  public void Sort(SWIGTYPE_p_std__functionT_bool_funsigned_short_const_unsigned_short_constF_t fCompareFeatFunc) {
    NWN2RulesLibPINVOKE.CNWFeatCategorySubInfo_Sort(swigCPtr, SWIGTYPE_p_std__functionT_bool_funsigned_short_const_unsigned_short_constF_t.getCPtr(fCompareFeatFunc));
    // Rethrows any exception the native sort left pending, once the native call has returned.
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Clear() {
    NWN2RulesLibPINVOKE.CNWFeatCategorySubInfo_Clear(swigCPtr);
  }

  public int GetCnt() {
    int ret = NWN2RulesLibPINVOKE.CNWFeatCategorySubInfo_GetCnt(swigCPtr);
    return ret;
  }

  public void IncCnt() {
    NWN2RulesLibPINVOKE.CNWFeatCategorySubInfo_IncCnt(swigCPtr);
  }

  /// <summary>
  /// nIdx is forwarded without any check against GetCnt on this side.
  /// </summary>
  public ushort GetFeatByIdx(int nIdx) {
    ushort ret = NWN2RulesLibPINVOKE.CNWFeatCategorySubInfo_GetFeatByIdx(swigCPtr, nIdx);
    return ret;
  }

}

}
