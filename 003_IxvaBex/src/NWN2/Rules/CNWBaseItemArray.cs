/*
 * Wraps a native collection of base items. The public constructor creates and owns an empty native
 * collection. Load fills it using an application object, and GetBaseItem hands out non-owning
 * CNWBaseItem views by numeric id. IsValidBaseItem lets callers check an id first. Dispose deletes
 * the native collection only when this wrapper owns it.
 */
namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

public class CNWBaseItemArray : IDisposable {
  /// <summary>
  /// Handle to the native collection; HandleRef keeps this wrapper alive during native calls.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal CNWBaseItemArray(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CNWBaseItemArray obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Transfers ownership away: it throws if not owned and clears the flag so Dispose only zeroes
  /// the handle.
  /// </summary>
  internal static HandleRef swigRelease(CNWBaseItemArray obj) {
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

  ~CNWBaseItemArray() {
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
          NWN2RulesLibPINVOKE.delete_CNWBaseItemArray(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public CNWBaseItemArray() : this(NWN2RulesLibPINVOKE.new_CNWBaseItemArray(), true) {
  }

  /// <summary>
  /// Returns null when native code yields no item for the id. Otherwise the CNWBaseItem is built
  /// with ownership false, so disposing it does not free the item, and it must not be used after
  /// this collection is deleted.
  /// </summary>
  public CNWBaseItem GetBaseItem(int nBaseItemID) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWBaseItemArray_GetBaseItem(swigCPtr, nBaseItemID);
    return (cPtr == IntPtr.Zero) ? null : new CNWBaseItem(cPtr, false);
  }

  public int IsValidBaseItem(int nBaseItemID) {
    int ret = NWN2RulesLibPINVOKE.CNWBaseItemArray_IsValidBaseItem(swigCPtr, nBaseItemID);
    return ret;
  }

  /// <summary>
  /// A null pApp is passed to native code as a zero pointer through getCPtr.
  /// </summary>
  public void Load(SWIGTYPE_p_CBaseExoApp pApp) {
    NWN2RulesLibPINVOKE.CNWBaseItemArray_Load(swigCPtr, SWIGTYPE_p_CBaseExoApp.getCPtr(pApp));
  }

}

}
