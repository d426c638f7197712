/*
 * Wraps a native record of a feat number, a granted level, a list type, a radial flag and a
 * prerequisite, with each property reading or writing the native field through NWN2RulesLibPINVOKE
 * using the handle in swigCPtr. An instance comes either from the public constructor, which
 * allocates the native object and owns it, or from the internal constructor with an ownership flag
 * chosen by the caller. Dispose, the finalizer and swigRelease then use that flag to decide
 * whether the native object is deleted or handed on.
 */
namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

public class CNWClass_Feat : IDisposable {
  /// <summary>
  /// Held as a HandleRef so the wrapper stays reachable during each native call and cannot be
  /// finalized partway through one; it is set to a zero handle once disposed or released.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only while this wrapper must delete the native object; it is cleared before deletion or
  /// release, so the object is deleted at most once.
  /// </summary>
  protected bool swigCMemOwn;
  
  public ushort nFeat {
    set {
      NWN2RulesLibPINVOKE.CNWClass_Feat_nFeat_set(swigCPtr, value);
    } 
    get {
      ushort ret = NWN2RulesLibPINVOKE.CNWClass_Feat_nFeat_get(swigCPtr);
      return ret;
    } 
  }

  public byte nLevelGranted {
    set {
      NWN2RulesLibPINVOKE.CNWClass_Feat_nLevelGranted_set(swigCPtr, value);
    } 
    get {
      byte ret = NWN2RulesLibPINVOKE.CNWClass_Feat_nLevelGranted_get(swigCPtr);
      return ret;
    } 
  }

  public byte nListType {
    set {
      NWN2RulesLibPINVOKE.CNWClass_Feat_nListType_set(swigCPtr, value);
    } 
    get {
      byte ret = NWN2RulesLibPINVOKE.CNWClass_Feat_nListType_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// An int rather than a bool, and the value is written through unchanged.
  /// </summary>
  public int bOnClassRadial {
    set {
      NWN2RulesLibPINVOKE.CNWClass_Feat_bOnClassRadial_set(swigCPtr, value);
    } 
    get {
      int ret = NWN2RulesLibPINVOKE.CNWClass_Feat_bOnClassRadial_get(swigCPtr);
      return ret;
    } 
  }

  public ushort nGrantedPrereq {
    set {
      NWN2RulesLibPINVOKE.CNWClass_Feat_nGrantedPrereq_set(swigCPtr, value);
    } 
    get {
      ushort ret = NWN2RulesLibPINVOKE.CNWClass_Feat_nGrantedPrereq_get(swigCPtr);
      return ret;
    } 
  }

  internal CNWClass_Feat(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so the native call receives a null pointer instead of
  /// the managed side throwing a NullReferenceException.
  /// </summary>
  internal static HandleRef getCPtr(CNWClass_Feat obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Hands ownership to the caller: swigCMemOwn is cleared first, so Dispose only zeroes the handle
  /// without deleting, and the old handle is returned. Calling it a second time on the same wrapper
  /// throws, because the flag is already false.
  /// </summary>
  internal static HandleRef swigRelease(CNWClass_Feat obj) {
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

  ~CNWClass_Feat() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock stops two threads from both seeing a nonzero handle and deleting twice. Once this has
  /// run the handle is zero, so later calls do nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_CNWClass_Feat(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public CNWClass_Feat() : this(NWN2RulesLibPINVOKE.new_CNWClass_Feat(), true) {
  }

}

}
