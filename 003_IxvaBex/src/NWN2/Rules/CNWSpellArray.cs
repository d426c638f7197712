/*
 * Wraps a native spell table behind a disposable managed handle. Each method passes the held
 * pointer to a matching NWN2RulesLibPINVOKE entry point and converts the result. Object results
 * come back as non-owning wrappers, or as null when the native side returns a zero pointer, so
 * disposing them never frees native memory. Only the array made by the public constructor deletes
 * its native object on Dispose.
 */
namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

public class CNWSpellArray : IDisposable {
  /// <summary>
  /// Native pointer. HandleRef keeps this wrapper reachable while a native call uses it, and the
  /// pointer is reset to zero once the wrapper is disposed.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when Dispose must delete the native object; the public constructor passes true.
  /// </summary>
  protected bool swigCMemOwn;

  internal CNWSpellArray(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CNWSpellArray obj) {
    // A null wrapper maps to a zero handle, so the native side receives a null pointer instead of
    // a NullReferenceException being raised here.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(CNWSpellArray obj) {
    if (obj != null) {
      // Ownership can be handed over only by an owning wrapper, and only once.
      if (!obj.swigCMemOwn)
        throw new ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      // Clearing the flag first makes the following Dispose zero the handle without deleting, so
      // the returned pointer stays valid and the caller now owns it.
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  ~CNWSpellArray() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock serializes an explicit Dispose against the finalizer, and zeroing the handle turns
    // every later call into a no-op.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_CNWSpellArray(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public CNWSpellArray() : this(NWN2RulesLibPINVOKE.new_CNWSpellArray(), true) {
  }

  public CNWSpell GetSpell(int nSpellID) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWSpellArray_GetSpell(swigCPtr, nSpellID);
    // The CNWSpell is created with ownership false, so disposing it leaves the native spell in
    // place.
    return (cPtr == IntPtr.Zero) ? null : new CNWSpell(cPtr, false);
  }

  public CNWSpell GetSpellFromMetaType(int nMetaType) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWSpellArray_GetSpellFromMetaType(swigCPtr, nMetaType);
    return (cPtr == IntPtr.Zero) ? null : new CNWSpell(cPtr, false);
  }

  public int GetIsSpellValid(int nSpellID) {
    return NWN2RulesLibPINVOKE.CNWSpellArray_GetIsSpellValid(swigCPtr, nSpellID);
  }

  public void Load(SWIGTYPE_p_CBaseExoApp pApp, SWIGTYPE_p_std__functionT_void_fF_t fProgressCallback) {
    NWN2RulesLibPINVOKE.CNWSpellArray_Load__SWIG_0(swigCPtr, SWIGTYPE_p_CBaseExoApp.getCPtr(pApp), SWIGTYPE_p_std__functionT_void_fF_t.getCPtr(fProgressCallback));
    // An error the native layer recorded during loading is rethrown here as a managed exception.
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Load(SWIGTYPE_p_CBaseExoApp pApp) {
    NWN2RulesLibPINVOKE.CNWSpellArray_Load__SWIG_1(swigCPtr, SWIGTYPE_p_CBaseExoApp.getCPtr(pApp));
  }

  public int GetNumSpells() {
    return NWN2RulesLibPINVOKE.CNWSpellArray_GetNumSpells(swigCPtr);
  }

  public CNWSpellTargetingUI GetTargetingUI(int nIndex) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWSpellArray_GetTargetingUI(swigCPtr, nIndex);
    return (cPtr == IntPtr.Zero) ? null : new CNWSpellTargetingUI(cPtr, false);
  }

  public int GetNumSortedSpellIDs() {
    return NWN2RulesLibPINVOKE.CNWSpellArray_GetNumSortedSpellIDs(swigCPtr);
  }

  public ushort GetSortedSpellID(int nSortedSpellIndex) {
    // nSortedSpellIndex is a position in the sorted list, not a spell ID; the result is the ID
    // stored at that position.
    return NWN2RulesLibPINVOKE.CNWSpellArray_GetSortedSpellID(swigCPtr, nSortedSpellIndex);
  }

  public int CompareSpellName(SWIGTYPE_p_CBaseExoApp pApp, ushort nSpellID1, ushort nSpellID2) {
    return NWN2RulesLibPINVOKE.CNWSpellArray_CompareSpellName(swigCPtr, SWIGTYPE_p_CBaseExoApp.getCPtr(pApp), nSpellID1, nSpellID2);
  }

  public void BuildSortedSpellIDList(SWIGTYPE_p_CBaseExoApp pApp) {
    NWN2RulesLibPINVOKE.CNWSpellArray_BuildSortedSpellIDList(swigCPtr, SWIGTYPE_p_CBaseExoApp.getCPtr(pApp));
  }

  public int GetGroupedSpellListSize() {
    return NWN2RulesLibPINVOKE.CNWSpellArray_GetGroupedSpellListSize(swigCPtr);
  }

  public NWN2_GroupedSpellSublist GetGroupedSpellListAtIndex(int nIndex) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWSpellArray_GetGroupedSpellListAtIndex(swigCPtr, nIndex);
    return (cPtr == IntPtr.Zero) ? null : new NWN2_GroupedSpellSublist(cPtr, false);
  }

  public NWN2_GroupedSpellSublist GetGroupedSpellList(CExoString sGroup) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWSpellArray_GetGroupedSpellList(swigCPtr, CExoString.getCPtr(sGroup));
    NWN2_GroupedSpellSublist ret = (cPtr == IntPtr.Zero) ? null : new NWN2_GroupedSpellSublist(cPtr, false);
    // The native error check runs after the result wrapper is built, so the caller gets either the
    // exception or the sublist.
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
