/*
 * Wraps a native category object with the same owned-handle and disposal scheme as CNWFeat,
 * forwarding Bind, Sort and Clear to NWN2RulesLibPINVOKE with the stored handle. Bind receives a
 * CNWFeat wrapper's handle plus two counts. Sort receives a wrapped native comparison function
 * over two unsigned short values, and only Sort checks for a pending native exception afterwards.
 */
namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

public class CNWFeatCategoryInfo : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal CNWFeatCategoryInfo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CNWFeatCategoryInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(CNWFeatCategoryInfo obj) {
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

  ~CNWFeatCategoryInfo() {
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
          NWN2RulesLibPINVOKE.delete_CNWFeatCategoryInfo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public CNWFeatCategoryInfo() : this(NWN2RulesLibPINVOKE.new_CNWFeatCategoryInfo(), true) {
  }

  /// <summary>
  /// lstFeats is passed as a raw handle, so a null wrapper becomes a zero handle; the counts reach
  /// native code unchecked, and this wrapper does not take ownership of lstFeats.
  /// </summary>
  public void Bind(CNWFeat lstFeats, int nNumTotalFeats, int nNumSortedFeats) {
    NWN2RulesLibPINVOKE.CNWFeatCategoryInfo_Bind(swigCPtr, CNWFeat.getCPtr(lstFeats), nNumTotalFeats, nNumSortedFeats);
  }

  /// <summary>
  /// The comparator wrapper contributes only its handle, and a null one becomes a zero handle.
  /// </summary>
  public void Sort(SWIGTYPE_p_std__functionT_bool_funsigned_short_const_unsigned_short_constF_t fCompareFeatFunc) {
    NWN2RulesLibPINVOKE.CNWFeatCategoryInfo_Sort(swigCPtr, SWIGTYPE_p_std__functionT_bool_funsigned_short_const_unsigned_short_constF_t.getCPtr(fCompareFeatFunc));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Clear() {
    NWN2RulesLibPINVOKE.CNWFeatCategoryInfo_Clear(swigCPtr);
  }

}

}
