/*
 * Wraps a native list of damage-reduction entries exposed through aDRList, with Load and Save
 * passing it a resource, a struct and a field name. AsString passes an index together with a
 * CExoString supplied by the caller. Every call forwards swigCPtr to NWN2RulesLibPINVOKE, and
 * deletion of the native object follows the swigCMemOwn flag.
 */
namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

public class CNWDmgReduction_InfoList : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  
  /// <summary>
  /// The setter passes the handle of value; a null value becomes a zero handle through getCPtr.
  /// </summary>
  public SWIGTYPE_p_CExoArrayListT_DmgReduction_Info_t aDRList {
    set {
      NWN2RulesLibPINVOKE.CNWDmgReduction_InfoList_aDRList_set(swigCPtr, SWIGTYPE_p_CExoArrayListT_DmgReduction_Info_t.getCPtr(value));
    } 
    get {
      IntPtr cPtr = NWN2RulesLibPINVOKE.CNWDmgReduction_InfoList_aDRList_get(swigCPtr);
      // A zero native pointer yields null. Otherwise the wrapper is created with false, so it is
      // marked as not owning the list it points to, and disposing it leaves the list to this
      // object.
      SWIGTYPE_p_CExoArrayListT_DmgReduction_Info_t ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_CExoArrayListT_DmgReduction_Info_t(cPtr, false);
      return ret;
    } 
  }

  internal CNWDmgReduction_InfoList(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CNWDmgReduction_InfoList obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(CNWDmgReduction_InfoList obj) {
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

  ~CNWDmgReduction_InfoList() {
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
          NWN2RulesLibPINVOKE.delete_CNWDmgReduction_InfoList(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public CNWDmgReduction_InfoList() : this(NWN2RulesLibPINVOKE.new_CNWDmgReduction_InfoList(), true) {
  }

  /// <summary>
  /// Returns the native int result unchanged. pRes and pStruct are converted with getCPtr, so null
  /// arguments reach the native side as zero handles.
  /// </summary>
  public int Load(SWIGTYPE_p_CResGFF pRes, SWIGTYPE_p_CResStruct pStruct, string szField) {
    int ret = NWN2RulesLibPINVOKE.CNWDmgReduction_InfoList_Load(swigCPtr, SWIGTYPE_p_CResGFF.getCPtr(pRes), SWIGTYPE_p_CResStruct.getCPtr(pStruct), szField);
    return ret;
  }

  /// <summary>
  /// Mirrors Load, with the same argument conversion and the native int result returned unchanged.
  /// </summary>
  public int Save(SWIGTYPE_p_CResGFF pRes, SWIGTYPE_p_CResStruct pStruct, string szField) {
    int ret = NWN2RulesLibPINVOKE.CNWDmgReduction_InfoList_Save(swigCPtr, SWIGTYPE_p_CResGFF.getCPtr(pRes), SWIGTYPE_p_CResStruct.getCPtr(pStruct), szField);
    return ret;
  }

  /// <summary>
  /// Returns void, so any output can only come back through sDesc. An error the native side left
  /// pending is rethrown after the call.
  /// </summary>
  public void AsString(SWIGTYPE_p_CBaseExoApp pApp, int nIdx, CExoString sDesc) {
    NWN2RulesLibPINVOKE.CNWDmgReduction_InfoList_AsString(swigCPtr, SWIGTYPE_p_CBaseExoApp.getCPtr(pApp), nIdx, CExoString.getCPtr(sDesc));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
