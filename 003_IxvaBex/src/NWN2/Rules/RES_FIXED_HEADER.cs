/*
 * Exposes a fixed-size native resource header as five uint properties: file type, file version,
 * number, size and table offset. Every get and set calls straight through to the native field, so
 * no value is held in managed memory. The public constructor allocates and owns a header.
 * Internally created wrappers may only borrow one, and only owning wrappers delete it on dispose.
 */
namespace IxvaBex.NWN2.Rules {
using System;
using System.Runtime.InteropServices;

public class RES_FIXED_HEADER : IDisposable {
  /// <summary>
  /// Native address of the header. It is zero after dispose or release, and later property access
  /// then passes a null pointer.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal RES_FIXED_HEADER(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(RES_FIXED_HEADER obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Transfers ownership to the caller and throws for a borrowing wrapper, since that wrapper has
  /// nothing to give away.
  /// </summary>
  internal static HandleRef swigRelease(RES_FIXED_HEADER obj) {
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

  ~RES_FIXED_HEADER() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Deletes the header only when owned; zeroing the handle makes further Dispose calls no-ops.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_RES_FIXED_HEADER(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// All five fields are raw uint values; nothing here validates them or checks them against each
  /// other.
  /// </summary>
  public uint nFileType {
    set {
      NWN2RulesLibPINVOKE.RES_FIXED_HEADER_nFileType_set(swigCPtr, value);
    } 
    get {
      uint ret = NWN2RulesLibPINVOKE.RES_FIXED_HEADER_nFileType_get(swigCPtr);
      return ret;
    } 
  }

  public uint nFileVersion {
    set {
      NWN2RulesLibPINVOKE.RES_FIXED_HEADER_nFileVersion_set(swigCPtr, value);
    } 
    get {
      uint ret = NWN2RulesLibPINVOKE.RES_FIXED_HEADER_nFileVersion_get(swigCPtr);
      return ret;
    } 
  }

  public uint nNumber {
    set {
      NWN2RulesLibPINVOKE.RES_FIXED_HEADER_nNumber_set(swigCPtr, value);
    } 
    get {
      uint ret = NWN2RulesLibPINVOKE.RES_FIXED_HEADER_nNumber_get(swigCPtr);
      return ret;
    } 
  }

  public uint nSize {
    set {
      NWN2RulesLibPINVOKE.RES_FIXED_HEADER_nSize_set(swigCPtr, value);
    } 
    get {
      uint ret = NWN2RulesLibPINVOKE.RES_FIXED_HEADER_nSize_get(swigCPtr);
      return ret;
    } 
  }

  public uint nTableOffset {
    set {
      NWN2RulesLibPINVOKE.RES_FIXED_HEADER_nTableOffset_set(swigCPtr, value);
    } 
    get {
      uint ret = NWN2RulesLibPINVOKE.RES_FIXED_HEADER_nTableOffset_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// Allocates a new native header and owns it until this wrapper is disposed, released or
  /// finalized.
  /// </summary>
  public RES_FIXED_HEADER() : this(NWN2RulesLibPINVOKE.new_RES_FIXED_HEADER(), true) {
  }

}
}
