/*
 * Wraps an unmanaged in-memory file reached through a pointer, and forwards reads, writes, seeks
 * and size changes to NWN2RulesLibPINVOKE. The public constructor owns its object, and Dispose or
 * the finalizer deletes it once. swigRelease hands the pointer off without deleting it and throws
 * when the wrapper is not the owner.
 */
namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

public class CMemFile : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal static HandleRef swigRelease(CMemFile obj) {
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

  internal CMemFile(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CMemFile obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CMemFile() {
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
          NWN2RulesLibPINVOKE.delete_CMemFile(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Write and Read take a raw pointer and a size, and nothing here checks that the buffer actually
  /// holds that many units.
  /// </summary>
  public void Write(SWIGTYPE_p_void data, uint size) {
    NWN2RulesLibPINVOKE.CMemFile_Write(swigCPtr, SWIGTYPE_p_void.getCPtr(data), size);
  }

  public uint Read(SWIGTYPE_p_void data, uint size) {
    uint ret = NWN2RulesLibPINVOKE.CMemFile_Read(swigCPtr, SWIGTYPE_p_void.getCPtr(data), size);
    return ret;
  }

  public void Seek(uint offset) {
    NWN2RulesLibPINVOKE.CMemFile_Seek(swigCPtr, offset);
  }

  public void SetSize(uint size) {
    NWN2RulesLibPINVOKE.CMemFile_SetSize(swigCPtr, size);
  }

  public uint GetOffset() {
    uint ret = NWN2RulesLibPINVOKE.CMemFile_GetOffset(swigCPtr);
    return ret;
  }

  /// <summary>
  /// None of these calls checks for a pending error, so failures on the unmanaged side are not
  /// rethrown here.
  /// </summary>
  public string GetData() {
    string ret = NWN2RulesLibPINVOKE.CMemFile_GetData(swigCPtr);
    return ret;
  }

  public uint GetSize() {
    uint ret = NWN2RulesLibPINVOKE.CMemFile_GetSize(swigCPtr);
    return ret;
  }

  public void Reset() {
    NWN2RulesLibPINVOKE.CMemFile_Reset(swigCPtr);
  }

  /// <summary>
  /// Creates a new unmanaged file object, which this wrapper owns.
  /// </summary>
  public CMemFile() : this(NWN2RulesLibPINVOKE.new_CMemFile(), true) {
  }

}

}
