/*
 * Wraps a native record of name and description references, source and essence item names, and a
 * DC value, each read or written through NWN2RulesLibPINVOKE via swigCPtr. The text getters return
 * CExoString wrappers created with a true ownership flag, whereas the item-name getters pass
 * false. Each setter that takes a CExoString checks for an error left pending by the native side
 * and rethrows it once the call has returned. Lifetime follows swigCMemOwn, as in the other
 * wrappers.
 */
namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

public class CNWCraftDistill : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  
  internal CNWCraftDistill(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CNWCraftDistill obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(CNWCraftDistill obj) {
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

  ~CNWCraftDistill() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Deletes the native object only when this wrapper owns it. A non-owning wrapper just forgets
  /// its handle and leaves the native object in place.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_CNWCraftDistill(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public CNWCraftDistill() : this(NWN2RulesLibPINVOKE.new_CNWCraftDistill(), true) {
  }

  public int GetName() {
    int ret = NWN2RulesLibPINVOKE.CNWCraftDistill_GetName(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Passes true as the ownership flag of the returned CExoString, unlike GetSrcItemName and
  /// GetEssenceItemName, which pass false.
  /// </summary>
  public CExoString GetNameText() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWCraftDistill_GetNameText(swigCPtr), true);
    return ret;
  }

  /// <summary>
  /// Takes an int, the same kind GetName returns. GetNameText is the separate getter that yields a
  /// CExoString.
  /// </summary>
  public void SetName(int nStrref) {
    NWN2RulesLibPINVOKE.CNWCraftDistill_SetName(swigCPtr, nStrref);
  }

  public int GetDescription() {
    int ret = NWN2RulesLibPINVOKE.CNWCraftDistill_GetDescription(swigCPtr);
    return ret;
  }

  public CExoString GetDescriptionText() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWCraftDistill_GetDescriptionText(swigCPtr), true);
    return ret;
  }

  public void SetDescription(int nStrref) {
    NWN2RulesLibPINVOKE.CNWCraftDistill_SetDescription(swigCPtr, nStrref);
  }

  public CExoString GetSrcItemName() {
    // Passes false as the ownership flag, so the returned wrapper is marked as not owning the
    // native string it points to.
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWCraftDistill_GetSrcItemName(swigCPtr), false);
    return ret;
  }

  public void SetSrcItemName(CExoString sItemName) {
    NWN2RulesLibPINVOKE.CNWCraftDistill_SetSrcItemName(swigCPtr, CExoString.getCPtr(sItemName));
    // Any error the native side recorded as pending during the call is rethrown here as a managed
    // exception after the call returns.
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public CExoString GetEssenceItemName() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWCraftDistill_GetEssenceItemName(swigCPtr), false);
    return ret;
  }

  public void SetEssenceItemName(CExoString sItemName) {
    NWN2RulesLibPINVOKE.CNWCraftDistill_SetEssenceItemName(swigCPtr, CExoString.getCPtr(sItemName));
    // Same pending-error check as SetSrcItemName. A null sItemName reaches the native call as a
    // zero handle through getCPtr.
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public int GetDCValue() {
    int ret = NWN2RulesLibPINVOKE.CNWCraftDistill_GetDCValue(swigCPtr);
    return ret;
  }

  public void SetDCValue(int nDCValue) {
    NWN2RulesLibPINVOKE.CNWCraftDistill_SetDCValue(swigCPtr, nDCValue);
  }

}

}
