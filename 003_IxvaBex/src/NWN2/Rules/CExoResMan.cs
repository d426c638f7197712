/*
 * Wraps a native resource manager object behind a managed handle and forwards each public method
 * to a matching NWN2RulesLibPINVOKE entry point, always passing the stored pointer first. Wrapped
 * arguments are unwrapped through their static getCPtr. Returned native pointers come back in one
 * of two forms: borrowed views that are not owned and are null when the pointer is zero, or owned
 * objects whose lifetime passes to the caller. Many calls check the pending-exception slot after
 * the native call returns and rethrow it in managed code. Ownership of the native object is
 * tracked in swigCMemOwn and ends in Dispose or swigRelease, after either of which the handle is
 * zero.
 */
using System;

namespace IxvaBex.NWN2.Rules
{

/// <summary>
/// Exposes the native object's members one-to-one; most are virtual, so a subclass can intercept
/// individual calls while still reaching the same native instance.
/// </summary>
public class CExoResMan : IDisposable {
  /// <summary>
  /// HandleRef pairs the native pointer with this wrapper, so the wrapper stays reachable for the
  /// garbage collector for the length of each interop call that receives it.
  /// </summary>
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// True when disposing this wrapper must delete the native object; false for borrowed pointers or
  /// after ownership has been handed off.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Only code in the same assembly can build a wrapper, supplying a raw pointer and whether this
  /// instance becomes responsible for deleting it.
  /// </summary>
  internal CExoResMan(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// Used when this wrapper is an argument to native code; a null wrapper becomes a zero pointer
  /// rather than throwing, so native code receives a null pointer.
  /// </summary>
  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(CExoResMan obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Hands ownership of the native object to the caller: the handle is returned, and this wrapper
  /// is emptied without deleting the object.
  /// </summary>
  internal static global::System.Runtime.InteropServices.HandleRef swigRelease(CExoResMan obj) {
    if (obj != null) {
      // A borrowed wrapper cannot give away what it does not own, so releasing it fails instead of
      // returning a handle that someone else may delete.
      if (!obj.swigCMemOwn)
        throw new global::System.ApplicationException("Cannot release ownership as memory is not owned");
      global::System.Runtime.InteropServices.HandleRef ptr = obj.swigCPtr;
      // Clearing the flag before Dispose is what keeps Dispose from calling delete_CExoResMan;
      // with the order reversed, the returned handle would point at freed memory.
      obj.swigCMemOwn = false;
      // Dispose zeroes swigCPtr, so the copy taken above is the only remaining reference the
      // caller gets.
      obj.Dispose();
      return ptr;
    } else {
      // A null wrapper releases to a zero handle, matching what getCPtr gives for null.
      return new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
    }
  }

  /// <summary>
  /// Runs only if Dispose was never called; it deletes the native object on the finalizer thread
  /// when this wrapper still owns it.
  /// </summary>
  ~CExoResMan() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // The native object is already handled at this point, so the finalizer would only repeat a
    // no-op.
    global::System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Safe to call repeatedly: the first call zeroes the handle, and later calls find a zero pointer
  /// and do nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    // Locking on the instance serializes an explicit Dispose with any other Dispose on the same
    // object, so delete_CExoResMan cannot run twice.
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        // A borrowed wrapper skips deletion but still has its handle cleared below.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_CExoResMan(swigCPtr);
        }
        // Setting the wrapper's handle to zero means later method calls pass a null pointer to
        // native code instead of a dangling one.
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Passes the flag straight through with no pending-exception check afterwards.
  /// </summary>
  public void SetEEResAllowed(bool bAllowed) {
    NWN2RulesLibPINVOKE.CExoResMan_SetEEResAllowed(swigCPtr, bAllowed);
  }

  /// <summary>
  /// The returned int comes straight from native code; a null sName, ePriority or pFilter wrapper
  /// is sent as a zero pointer.
  /// </summary>
  public virtual int AddEncapsulatedResourceFile(CExoString sName, bool bIsHakPak, SWIGTYPE_p_EExoKeyTablePriority ePriority, SWIGTYPE_p_CExoKeyTable__Filter pFilter) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_AddEncapsulatedResourceFile__SWIG_0(swigCPtr, CExoString.getCPtr(sName), bIsHakPak, SWIGTYPE_p_EExoKeyTablePriority.getCPtr(ePriority), SWIGTYPE_p_CExoKeyTable__Filter.getCPtr(pFilter)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same as the overload above minus the filter, but it calls a separate native entry point rather
  /// than passing a zero filter pointer from here.
  /// </summary>
  public virtual int AddEncapsulatedResourceFile(CExoString sName, bool bIsHakPak, SWIGTYPE_p_EExoKeyTablePriority ePriority) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_AddEncapsulatedResourceFile__SWIG_1(swigCPtr, CExoString.getCPtr(sName), bIsHakPak, SWIGTYPE_p_EExoKeyTablePriority.getCPtr(ePriority)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unlike the encapsulated-file variant, there is no hak-pak flag; priority and filter are
  /// unwrapped the same way.
  /// </summary>
  public virtual int AddZipResourceFile(CExoString sName, SWIGTYPE_p_EExoKeyTablePriority ePriority, SWIGTYPE_p_CExoKeyTable__Filter pFilter) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_AddZipResourceFile__SWIG_0(swigCPtr, CExoString.getCPtr(sName), SWIGTYPE_p_EExoKeyTablePriority.getCPtr(ePriority), SWIGTYPE_p_CExoKeyTable__Filter.getCPtr(pFilter)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int AddZipResourceFile(CExoString sName, SWIGTYPE_p_EExoKeyTablePriority ePriority) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_AddZipResourceFile__SWIG_1(swigCPtr, CExoString.getCPtr(sName), SWIGTYPE_p_EExoKeyTablePriority.getCPtr(ePriority)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// bRecursive is passed as a managed bool and marshalled by the interop declaration.
  /// </summary>
  public virtual int AddResourceDirectory(CExoString sName, bool bRecursive, SWIGTYPE_p_EExoKeyTablePriority ePriority, SWIGTYPE_p_CExoKeyTable__Filter pFilter) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_AddResourceDirectory__SWIG_0(swigCPtr, CExoString.getCPtr(sName), bRecursive, SWIGTYPE_p_EExoKeyTablePriority.getCPtr(ePriority), SWIGTYPE_p_CExoKeyTable__Filter.getCPtr(pFilter)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int AddResourceDirectory(CExoString sName, bool bRecursive, SWIGTYPE_p_EExoKeyTablePriority ePriority) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_AddResourceDirectory__SWIG_1(swigCPtr, CExoString.getCPtr(sName), bRecursive, SWIGTYPE_p_EExoKeyTablePriority.getCPtr(ePriority)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void DumpAll() {
    NWN2RulesLibPINVOKE.CExoResMan_DumpAll(swigCPtr);
  }

  /// <summary>
  /// Takes a borrowed resource handle; the wrapper passed in keeps its own ownership state, which
  /// this call does not change.
  /// </summary>
  public virtual void FreeResourceData(SWIGTYPE_p_CRes pRes) {
    NWN2RulesLibPINVOKE.CExoResMan_FreeResourceData(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes));
  }

  /// <summary>
  /// nNewSize is an unsigned 32-bit value, so sizes above uint.MaxValue cannot be expressed through
  /// this wrapper.
  /// </summary>
  public virtual void UpdateCacheAfterWAVDecompression(SWIGTYPE_p_CRes pRes, SWIGTYPE_p_void pNewBuffer, uint nNewSize) {
    NWN2RulesLibPINVOKE.CExoResMan_UpdateCacheAfterWAVDecompression(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes), SWIGTYPE_p_void.getCPtr(pNewBuffer), nNewSize);
  }

  /// <summary>
  /// pTableType is a wrapped pointer, not a managed out value; any result written to it is visible
  /// only through that wrapper.
  /// </summary>
  public virtual int Exists(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, SWIGTYPE_p_unsigned_long pTableType) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_Exists__SWIG_0(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), SWIGTYPE_p_unsigned_long.getCPtr(pTableType)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int Exists(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_Exists__SWIG_1(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int GetPath(SWIGTYPE_p_CRes pRes, SWIGTYPE_p_RESTYPE nType, CExoString pPath) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_GetPath(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes), SWIGTYPE_p_RESTYPE.getCPtr(nType), CExoString.getCPtr(pPath)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SWIGTYPE_p_CExoLocString GetEncapsulatedFileDescription(CExoString sFileName) {
    // The result is wrapped as owned, so disposing it deletes the native copy; no zero-pointer
    // check is made here, unlike the GetResObject overloads.
    SWIGTYPE_p_CExoLocString ret = new SWIGTYPE_p_CExoLocString(NWN2RulesLibPINVOKE.CExoResMan_GetEncapsulatedFileDescription(swigCPtr, CExoString.getCPtr(sFileName)), true); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SWIGTYPE_p_CRes GetResObject(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType) {
    global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CExoResMan_GetResObject__SWIG_0(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType));
    // The returned resource is borrowed: the wrapper never deletes it, and a zero pointer becomes
    // null, so callers must null-check before use.
    SWIGTYPE_p_CRes ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_CRes(cPtr, false); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// pTable is a pointer to a table pointer, wrapped as an opaque type.
  /// </summary>
  public virtual SWIGTYPE_p_CRes GetResObject(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, SWIGTYPE_p_p_CExoKeyTable pTable) {
    global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CExoResMan_GetResObject__SWIG_1(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), SWIGTYPE_p_p_CExoKeyTable.getCPtr(pTable));
    SWIGTYPE_p_CRes ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_CRes(cPtr, false); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Looks up by table name; the result follows the same borrowed-or-null rule as the other
  /// GetResObject overloads.
  /// </summary>
  public virtual SWIGTYPE_p_CRes GetResObject(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, CExoString sTableName) {
    global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CExoResMan_GetResObject__SWIG_2(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), CExoString.getCPtr(sTableName));
    SWIGTYPE_p_CRes ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_CRes(cPtr, false); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// bERFOnly is an int, not a bool, so any value is passed through as is; the returned list is
  /// borrowed and null when native code returns zero.
  /// </summary>
  public virtual SWIGTYPE_p_CExoStringList GetResOfType(SWIGTYPE_p_RESTYPE nType, int bERFOnly) {
    global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CExoResMan_GetResOfType__SWIG_0(swigCPtr, SWIGTYPE_p_RESTYPE.getCPtr(nType), bERFOnly);
    SWIGTYPE_p_CExoStringList ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_CExoStringList(cPtr, false); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SWIGTYPE_p_CExoStringList GetResOfType(SWIGTYPE_p_RESTYPE nType) {
    global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CExoResMan_GetResOfType__SWIG_1(swigCPtr, SWIGTYPE_p_RESTYPE.getCPtr(nType));
    SWIGTYPE_p_CExoStringList ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_CExoStringList(cPtr, false); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same borrowed-or-null handling as the other GetResOfType overloads, with pRes unwrapped to its
  /// pointer or zero.
  /// </summary>
  public virtual SWIGTYPE_p_CExoStringList GetResOfType(SWIGTYPE_p_RESTYPE nType, SWIGTYPE_p_CRes pRes) {
    global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CExoResMan_GetResOfType__SWIG_2(swigCPtr, SWIGTYPE_p_RESTYPE.getCPtr(nType), SWIGTYPE_p_CRes.getCPtr(pRes));
    SWIGTYPE_p_CExoStringList ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_CExoStringList(cPtr, false); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SWIGTYPE_p_RESID GetResID(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType) {
    // Returned as an owned wrapper, so the caller is responsible for disposing it.
    SWIGTYPE_p_RESID ret = new SWIGTYPE_p_RESID(NWN2RulesLibPINVOKE.CExoResMan_GetResID(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType)), true); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int ReleaseResObject(SWIGTYPE_p_CRes pRes) {
    // Returns the native result with no pending-exception check, unlike the lookup methods above.
    int ret = NWN2RulesLibPINVOKE.CExoResMan_ReleaseResObject(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes));
    return ret;
  }

  public virtual int RemoveEncapsulatedResourceFile(CExoString sName) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_RemoveEncapsulatedResourceFile(swigCPtr, CExoString.getCPtr(sName)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int RemoveZipResourceFile(CExoString sName) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_RemoveZipResourceFile(swigCPtr, CExoString.getCPtr(sName)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes no arguments beyond the manager itself and checks no pending exception afterwards.
  /// </summary>
  public virtual void RemoveZipLocalizationFiles() {
    NWN2RulesLibPINVOKE.CExoResMan_RemoveZipLocalizationFiles(swigCPtr);
  }

  public virtual int RemoveResourceDirectory(CExoString sName, bool bRecursive) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_RemoveResourceDirectory__SWIG_0(swigCPtr, CExoString.getCPtr(sName), bRecursive); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Uses a separate native entry point instead of supplying a recursion flag here.
  /// </summary>
  public virtual int RemoveResourceDirectory(CExoString sName) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_RemoveResourceDirectory__SWIG_1(swigCPtr, CExoString.getCPtr(sName)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Pairs with SuspendServicing; both are bare forwards, and any nesting or counting happens on
  /// the native side.
  /// </summary>
  public virtual void ResumeServicing() {
    NWN2RulesLibPINVOKE.CExoResMan_ResumeServicing(swigCPtr);
  }

  /// <summary>
  /// pNewRes is passed by pointer only; the managed wrapper's ownership flag is untouched, so it
  /// still decides whether that wrapper deletes the resource later.
  /// </summary>
  public virtual void SetResObject(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, SWIGTYPE_p_CRes pNewRes, CExoString sTableName) {
    NWN2RulesLibPINVOKE.CExoResMan_SetResObject__SWIG_0(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), SWIGTYPE_p_CRes.getCPtr(pNewRes), CExoString.getCPtr(sTableName)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void SetResObject(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, SWIGTYPE_p_CRes pNewRes) {
    NWN2RulesLibPINVOKE.CExoResMan_SetResObject__SWIG_1(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), SWIGTYPE_p_CRes.getCPtr(pNewRes)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// totalAvailableMemory is an unsigned 64-bit value, so negative amounts cannot be passed.
  /// </summary>
  public virtual int SetTotalResourceMemory(ulong totalAvailableMemory) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_SetTotalResourceMemory(swigCPtr, totalAvailableMemory);
    return ret;
  }

  public virtual void SuspendServicing() {
    NWN2RulesLibPINVOKE.CExoResMan_SuspendServicing(swigCPtr);
  }

  /// <summary>
  /// nTimeSlice is forwarded unchanged as an unsigned 32-bit value.
  /// </summary>
  public virtual void Update(uint nTimeSlice) {
    NWN2RulesLibPINVOKE.CExoResMan_Update(swigCPtr, nTimeSlice);
  }

  public virtual int UpdateEncapsulatedResourceFile(CExoString sName) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_UpdateEncapsulatedResourceFile(swigCPtr, CExoString.getCPtr(sName)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int UpdateZipResourceFile(CExoString sName) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_UpdateZipResourceFile(swigCPtr, CExoString.getCPtr(sName)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int UpdateResourceDirectory(CExoString sName) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_UpdateResourceDirectory(swigCPtr, CExoString.getCPtr(sName)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Needs no arguments and returns the native int directly.
  /// </summary>
  public virtual int UpdateResourceCurrentCampaign() {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_UpdateResourceCurrentCampaign(swigCPtr);
    return ret;
  }

  public virtual SWIGTYPE_p_RESTYPE GetResTypeFromFile(CExoString sName) {
    // The resource type comes back as an owned wrapper, so each call yields a new object for the
    // caller to dispose.
    SWIGTYPE_p_RESTYPE ret = new SWIGTYPE_p_RESTYPE(NWN2RulesLibPINVOKE.CExoResMan_GetResTypeFromFile(swigCPtr, CExoString.getCPtr(sName)), true); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Produces no return value; the result, if any, is written through the cResRef wrapper that the
  /// caller supplies.
  /// </summary>
  public virtual void GetResRefFromFile(SWIGTYPE_p_CResRef cResRef, CExoString sName) {
    NWN2RulesLibPINVOKE.CExoResMan_GetResRefFromFile(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), CExoString.getCPtr(sName));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Eight overloads share this name; each picks its own native entry point by argument shape
  /// (single type or type array, with or without table name, with or without the flag).
  /// </summary>
  public virtual int GetKeyEntry(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, SWIGTYPE_p_p_CExoKeyTable pNewTable, SWIGTYPE_p_p_CKeyTableEntry pNewKey, bool bEEResAllowed) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_GetKeyEntry__SWIG_0(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), SWIGTYPE_p_p_CExoKeyTable.getCPtr(pNewTable), SWIGTYPE_p_p_CKeyTableEntry.getCPtr(pNewKey), bEEResAllowed); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int GetKeyEntry(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, SWIGTYPE_p_p_CExoKeyTable pNewTable, SWIGTYPE_p_p_CKeyTableEntry pNewKey) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_GetKeyEntry__SWIG_1(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), SWIGTYPE_p_p_CExoKeyTable.getCPtr(pNewTable), SWIGTYPE_p_p_CKeyTableEntry.getCPtr(pNewKey)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// aTypes is a wrapped pointer to the first type, and nTypeCnt is a byte, so a count above 255
  /// cannot be passed.
  /// </summary>
  public virtual int GetKeyEntry(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE aTypes, byte nTypeCnt, SWIGTYPE_p_p_CExoKeyTable pNewTable, SWIGTYPE_p_p_CKeyTableEntry pNewKey, bool bEEResAllowed) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_GetKeyEntry__SWIG_2(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(aTypes), nTypeCnt, SWIGTYPE_p_p_CExoKeyTable.getCPtr(pNewTable), SWIGTYPE_p_p_CKeyTableEntry.getCPtr(pNewKey), bEEResAllowed); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int GetKeyEntry(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE aTypes, byte nTypeCnt, SWIGTYPE_p_p_CExoKeyTable pNewTable, SWIGTYPE_p_p_CKeyTableEntry pNewKey) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_GetKeyEntry__SWIG_3(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(aTypes), nTypeCnt, SWIGTYPE_p_p_CExoKeyTable.getCPtr(pNewTable), SWIGTYPE_p_p_CKeyTableEntry.getCPtr(pNewKey)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Narrows the lookup with sTableName; as elsewhere, a null CExoString is sent as a zero pointer.
  /// </summary>
  public virtual int GetKeyEntry(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, CExoString sTableName, SWIGTYPE_p_p_CExoKeyTable pNewTable, SWIGTYPE_p_p_CKeyTableEntry pNewKey, bool bEEResAllowed) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_GetKeyEntry__SWIG_4(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), CExoString.getCPtr(sTableName), SWIGTYPE_p_p_CExoKeyTable.getCPtr(pNewTable), SWIGTYPE_p_p_CKeyTableEntry.getCPtr(pNewKey), bEEResAllowed); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int GetKeyEntry(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, CExoString sTableName, SWIGTYPE_p_p_CExoKeyTable pNewTable, SWIGTYPE_p_p_CKeyTableEntry pNewKey) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_GetKeyEntry__SWIG_5(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), CExoString.getCPtr(sTableName), SWIGTYPE_p_p_CExoKeyTable.getCPtr(pNewTable), SWIGTYPE_p_p_CKeyTableEntry.getCPtr(pNewKey)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Combines the type-array form with a table name.
  /// </summary>
  public virtual int GetKeyEntry(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE aTypes, byte nTypeCnt, CExoString sTableName, SWIGTYPE_p_p_CExoKeyTable pNewTable, SWIGTYPE_p_p_CKeyTableEntry pNewKey, bool bEEResAllowed) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_GetKeyEntry__SWIG_6(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(aTypes), nTypeCnt, CExoString.getCPtr(sTableName), SWIGTYPE_p_p_CExoKeyTable.getCPtr(pNewTable), SWIGTYPE_p_p_CKeyTableEntry.getCPtr(pNewKey), bEEResAllowed); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int GetKeyEntry(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE aTypes, byte nTypeCnt, CExoString sTableName, SWIGTYPE_p_p_CExoKeyTable pNewTable, SWIGTYPE_p_p_CKeyTableEntry pNewKey) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_GetKeyEntry__SWIG_7(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(aTypes), nTypeCnt, CExoString.getCPtr(sTableName), SWIGTYPE_p_p_CExoKeyTable.getCPtr(pNewTable), SWIGTYPE_p_p_CKeyTableEntry.getCPtr(pNewKey)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Like the other request-lifecycle calls below, it forwards the resource pointer and returns the
  /// native int with no pending-exception check.
  /// </summary>
  public virtual int CancelRequest(SWIGTYPE_p_CRes pRes) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_CancelRequest(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes));
    return ret;
  }

  public virtual SWIGTYPE_p_void Demand(SWIGTYPE_p_CRes pRes) {
    global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CExoResMan_Demand(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes));
    // The returned data pointer is borrowed and null when native code returns zero; its validity
    // is governed by native code, not by this wrapper.
    SWIGTYPE_p_void ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
    return ret;
  }

  /// <summary>
  /// bRemove is an int flag passed through unchanged.
  /// </summary>
  public virtual void Dump(SWIGTYPE_p_CRes pRes, int bRemove) {
    NWN2RulesLibPINVOKE.CExoResMan_Dump__SWIG_0(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes), bRemove);
  }

  public virtual void Dump(SWIGTYPE_p_CRes pRes) {
    NWN2RulesLibPINVOKE.CExoResMan_Dump__SWIG_1(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes));
  }

  /// <summary>
  /// Release and Request are bare forwards; any pairing or counting between them is kept on the
  /// native side.
  /// </summary>
  public virtual int Release(SWIGTYPE_p_CRes pRes) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_Release(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes));
    return ret;
  }

  public virtual int Request(SWIGTYPE_p_CRes pRes) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_Request(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes));
    return ret;
  }

  /// <summary>
  /// nSize and pBuffer are both trusted by this wrapper: no managed check ties the size to the
  /// buffer behind the pointer.
  /// </summary>
  public virtual int ReadRaw(SWIGTYPE_p_CRes pRes, int nSize, SWIGTYPE_p_signed_char pBuffer) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_ReadRaw(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes), nSize, SWIGTYPE_p_signed_char.getCPtr(pBuffer));
    return ret;
  }

  public virtual int CreateDirectory(CExoString sDirectory) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_CreateDirectory(swigCPtr, CExoString.getCPtr(sDirectory)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Only forwards the directory name; any filesystem effect and the meaning of the int result are
  /// decided natively.
  /// </summary>
  public virtual int NukeDirectory(CExoString sDirectory) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_NukeDirectory(swigCPtr, CExoString.getCPtr(sDirectory)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int CleanDirectory(CExoString sDirectory) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_CleanDirectory(swigCPtr, CExoString.getCPtr(sDirectory)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int RemoveFile(CExoString sFile, SWIGTYPE_p_RESTYPE nResType) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_RemoveFile(swigCPtr, CExoString.getCPtr(sFile), SWIGTYPE_p_RESTYPE.getCPtr(nResType)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The free space is written through the pSpaceAvailable wrapper rather than returned; the int
  /// result is passed back unchanged.
  /// </summary>
  public virtual int GetFreeDiskSpace(CExoString sDirectory, SWIGTYPE_p_unsigned_long_long pSpaceAvailable) {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_GetFreeDiskSpace(swigCPtr, CExoString.getCPtr(sDirectory), SWIGTYPE_p_unsigned_long_long.getCPtr(pSpaceAvailable)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int ServiceCurrentAsyncRes() {
    int ret = NWN2RulesLibPINVOKE.CExoResMan_ServiceCurrentAsyncRes(swigCPtr);
    return ret;
  }

  public virtual SWIGTYPE_p_CExoKeyTable GetTableByName(string sName, uint type) {
    // sName is a managed string marshalled by the interop declaration, unlike the CExoString
    // parameters elsewhere; the table comes back borrowed, or null for a zero pointer.
    global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CExoResMan_GetTableByName(swigCPtr, sName, type);
    SWIGTYPE_p_CExoKeyTable ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_CExoKeyTable(cPtr, false);
    return ret;
  }

  public virtual SWIGTYPE_p_std__vectorT_CExoKeyTable_p_t GetAllDirectoryTablesByAlias(string sAlias) {
    // The vector of tables is returned as an owned wrapper, while the tables it points to are not
    // wrapped here.
    SWIGTYPE_p_std__vectorT_CExoKeyTable_p_t ret = new SWIGTYPE_p_std__vectorT_CExoKeyTable_p_t(NWN2RulesLibPINVOKE.CExoResMan_GetAllDirectoryTablesByAlias(swigCPtr, sAlias), true);
    return ret;
  }

  /// <summary>
  /// Not virtual, unlike most members; the delta is passed as a wrapped pointer to a 64-bit value
  /// instead of a managed long.
  /// </summary>
  public void AddToAvailableMemory(SWIGTYPE_p_int64_t m_nDeltaMemory) {
    NWN2RulesLibPINVOKE.CExoResMan_AddToAvailableMemory(swigCPtr, SWIGTYPE_p_int64_t.getCPtr(m_nDeltaMemory)); if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public SWIGTYPE_p_int64_t GetAvailableMemory() {
    // Each call returns a new owned wrapper around the native value, which the caller must
    // dispose.
    SWIGTYPE_p_int64_t ret = new SWIGTYPE_p_int64_t(NWN2RulesLibPINVOKE.CExoResMan_GetAvailableMemory(swigCPtr), true);
    return ret;
  }
}
}
