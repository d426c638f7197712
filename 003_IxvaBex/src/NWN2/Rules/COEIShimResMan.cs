/*
 * Wraps a native resource-manager object so managed code can call it: each method passes the
 * stored native handle and each argument's unwrapped handle to a matching entry point in
 * NWN2RulesLibPINVOKE, then wraps any pointer result in a managed proxy. The handle lives in
 * swigCPtr, while the base CExoResMan gets the upcast pointer, so both layers refer to the same
 * native object. Ownership follows the inherited swigCMemOwn flag: Dispose deletes the native
 * object only while that flag is set, and swigRelease hands ownership away by clearing it first.
 * Many calls check SWIGPendingException after the native call returns and rethrow the stored
 * exception before handing back a result.
 */
using System;
using System.Runtime.InteropServices;

namespace IxvaBex.NWN2.Rules {

/// <summary>
/// Every public method is an override or a plain forwarder; none keeps managed state apart from the
/// handle, so the results come from the native object.
/// </summary>
public class COEIShimResMan : CExoResMan {
  /// <summary>
  /// Pointer to the native object as this class's type, paired with this wrapper. Because it is a
  /// HandleRef, the wrapper cannot be collected while a P/Invoke call that receives it is still
  /// running. Dispose sets it to IntPtr.Zero.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives the pointer converted by COEIShimResMan_SWIGUpcast, and this class keeps the
  /// unconverted cPtr. cMemoryOwn decides whether this wrapper later deletes the native object.
  /// Pass true only when nothing else will free it.
  /// </summary>
  internal COEIShimResMan(IntPtr cPtr, bool cMemoryOwn) : base(NWN2RulesLibPINVOKE.COEIShimResMan_SWIGUpcast(cPtr), cMemoryOwn) {
    // Stored after the base constructor has run, so every override below uses the pointer typed
    // for this class rather than the upcast one.
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Unwraps a wrapper for passing to native code. A null wrapper becomes a zero handle, so the
  /// native side receives a null pointer instead of managed code throwing.
  /// </summary>
  internal static HandleRef getCPtr(COEIShimResMan obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Moves ownership of the native object out of this wrapper and returns its handle for the native
  /// side to hold. For example, a wrapper built with cMemoryOwn true returns its pointer here and
  /// is then left disposed, with a zero handle and swigCMemOwn false.
  /// </summary>
  internal static HandleRef swigRelease(COEIShimResMan obj) {
    if (obj != null) {
      // Ownership can only be given away once. A non-owning wrapper, or one already released,
      // throws instead of returning a pointer that something else will free.
      if (!obj.swigCMemOwn)
        throw new ApplicationException("Cannot release ownership as memory is not owned");
      // The handle is read before Dispose runs, because Dispose sets swigCPtr to zero.
      HandleRef ptr = obj.swigCPtr;
      // Clearing the flag before Dispose makes Dispose skip delete_COEIShimResMan, so the native
      // object survives for the new owner.
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      // A null wrapper releases nothing and yields a zero handle, in the same way as getCPtr.
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  /// <summary>
  /// Runs under a lock on this wrapper, so two threads disposing at once cannot both delete the
  /// native object.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      // A zero handle means the wrapper was already disposed or released. In that case the native
      // object is left alone and only the base is disposed.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // The flag is cleared before the native delete and is already false when base.Dispose
          // runs below.
          swigCMemOwn = false;
          // Frees the native object through its most derived type, using this class's pointer
          // rather than the upcast one.
          NWN2RulesLibPINVOKE.delete_COEIShimResMan(swigCPtr);
        }
        // Zeroing the handle makes later Dispose calls skip the native branch. Any method called
        // afterwards passes a null pointer to native code.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Returns null when the native call yields a zero pointer. Otherwise the result is wrapped with
  /// ownership false, so disposing the returned wrapper never frees the native resource.
  /// </summary>
  public override SWIGTYPE_p_CRes GetResObject(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.COEIShimResMan_GetResObject__SWIG_0(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType));
    SWIGTYPE_p_CRes ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_CRes(cPtr, false);
    // Checked after the result is wrapped, so a pending native exception takes priority over the
    // returned value.
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes a pointer-to-pointer key table wrapper. Only its handle is passed, and a null wrapper
  /// becomes a null pointer through getCPtr.
  /// </summary>
  public override SWIGTYPE_p_CRes GetResObject(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, SWIGTYPE_p_p_CExoKeyTable pTable) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.COEIShimResMan_GetResObject__SWIG_1(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), SWIGTYPE_p_p_CExoKeyTable.getCPtr(pTable));
    SWIGTYPE_p_CRes ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_CRes(cPtr, false);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Third form of the lookup, identified by a name string. Each GetResObject overload calls its
  /// own numbered native entry point: 0, 1 or 2.
  /// </summary>
  public override SWIGTYPE_p_CRes GetResObject(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, CExoString stableName) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.COEIShimResMan_GetResObject__SWIG_2(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), CExoString.getCPtr(stableName));
    SWIGTYPE_p_CRes ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_CRes(cPtr, false);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Passes the resource wrapper's handle to native code. No managed wrapper's ownership changes
  /// here, so the caller's pNewRes wrapper still decides whether it frees its own pointer.
  /// </summary>
  public override void SetResObject(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, SWIGTYPE_p_CRes pNewRes, CExoString sTableName) {
    NWN2RulesLibPINVOKE.COEIShimResMan_SetResObject__SWIG_0(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), SWIGTYPE_p_CRes.getCPtr(pNewRes), CExoString.getCPtr(sTableName));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same as the overload above, without the table name, and calls entry point 1 instead of 0.
  /// </summary>
  public override void SetResObject(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, SWIGTYPE_p_CRes pNewRes) {
    NWN2RulesLibPINVOKE.COEIShimResMan_SetResObject__SWIG_1(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), SWIGTYPE_p_CRes.getCPtr(pNewRes));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Unlike GetResObject, no pending-exception check follows this call. The result is either null
  /// or a non-owning pointer to untyped memory.
  /// </summary>
  public override SWIGTYPE_p_void Demand(SWIGTYPE_p_CRes pRes) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.COEIShimResMan_Demand(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes));
    // Ownership false: this wrapper never frees the returned buffer.
    SWIGTYPE_p_void ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
    return ret;
  }

  /// <summary>
  /// bRemove is an int rather than a bool and is passed through unchanged.
  /// </summary>
  public override void Dump(SWIGTYPE_p_CRes pRes, int bRemove) {
    NWN2RulesLibPINVOKE.COEIShimResMan_Dump__SWIG_0(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes), bRemove);
  }

  public override void Dump(SWIGTYPE_p_CRes pRes) {
    NWN2RulesLibPINVOKE.COEIShimResMan_Dump__SWIG_1(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes));
  }

  /// <summary>
  /// The native int result is returned as is, without a pending-exception check.
  /// </summary>
  public override int Release(SWIGTYPE_p_CRes pRes) {
    return NWN2RulesLibPINVOKE.COEIShimResMan_Release(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes));
  }

  public override int Request(SWIGTYPE_p_CRes pRes) {
    return NWN2RulesLibPINVOKE.COEIShimResMan_Request(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes));
  }

  /// <summary>
  /// nTimeSlice is unsigned, so callers cannot pass a negative value.
  /// </summary>
  public override void Update(uint nTimeSlice) {
    NWN2RulesLibPINVOKE.COEIShimResMan_Update(swigCPtr, nTimeSlice);
  }

  public override int ReleaseResObject(SWIGTYPE_p_CRes pRes) {
    return NWN2RulesLibPINVOKE.COEIShimResMan_ReleaseResObject(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes));
  }

  /// <summary>
  /// The int result comes straight from native code. The two double-pointer wrappers are passed by
  /// handle, so any values the native side writes go to memory behind them and not to managed
  /// fields.
  /// </summary>
  public override int GetKeyEntry(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, SWIGTYPE_p_p_CExoKeyTable pNewTable, SWIGTYPE_p_p_CKeyTableEntry pNewKey, bool bEEResAllowed) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_GetKeyEntry__SWIG_0(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), SWIGTYPE_p_p_CExoKeyTable.getCPtr(pNewTable), SWIGTYPE_p_p_CKeyTableEntry.getCPtr(pNewKey), bEEResAllowed);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same lookup without bEEResAllowed, through entry point 1.
  /// </summary>
  public override int GetKeyEntry(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, SWIGTYPE_p_p_CExoKeyTable pNewTable, SWIGTYPE_p_p_CKeyTableEntry pNewKey) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_GetKeyEntry__SWIG_1(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), SWIGTYPE_p_p_CExoKeyTable.getCPtr(pNewTable), SWIGTYPE_p_p_CKeyTableEntry.getCPtr(pNewKey));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// aTypes is passed as a pointer with nTypeCnt as its count. Because the count is a byte, at most
  /// 255 types can be passed in one call.
  /// </summary>
  public override int GetKeyEntry(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE aTypes, byte nTypeCnt, SWIGTYPE_p_p_CExoKeyTable pNewTable, SWIGTYPE_p_p_CKeyTableEntry pNewKey, bool bEEResAllowed) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_GetKeyEntry__SWIG_2(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(aTypes), nTypeCnt, SWIGTYPE_p_p_CExoKeyTable.getCPtr(pNewTable), SWIGTYPE_p_p_CKeyTableEntry.getCPtr(pNewKey), bEEResAllowed);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Array form without bEEResAllowed, through entry point 3.
  /// </summary>
  public override int GetKeyEntry(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE aTypes, byte nTypeCnt, SWIGTYPE_p_p_CExoKeyTable pNewTable, SWIGTYPE_p_p_CKeyTableEntry pNewKey) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_GetKeyEntry__SWIG_3(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(aTypes), nTypeCnt, SWIGTYPE_p_p_CExoKeyTable.getCPtr(pNewTable), SWIGTYPE_p_p_CKeyTableEntry.getCPtr(pNewKey));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Single-type form with a table name. Entry points 4 to 7 repeat the shapes of 0 to 3 with the
  /// added CExoString argument.
  /// </summary>
  public override int GetKeyEntry(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, CExoString sTableName, SWIGTYPE_p_p_CExoKeyTable pNewTable, SWIGTYPE_p_p_CKeyTableEntry pNewKey, bool bEEResAllowed) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_GetKeyEntry__SWIG_4(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), CExoString.getCPtr(sTableName), SWIGTYPE_p_p_CExoKeyTable.getCPtr(pNewTable), SWIGTYPE_p_p_CKeyTableEntry.getCPtr(pNewKey), bEEResAllowed);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Named-table form without bEEResAllowed, through entry point 5.
  /// </summary>
  public override int GetKeyEntry(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, CExoString sTableName, SWIGTYPE_p_p_CExoKeyTable pNewTable, SWIGTYPE_p_p_CKeyTableEntry pNewKey) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_GetKeyEntry__SWIG_5(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), CExoString.getCPtr(sTableName), SWIGTYPE_p_p_CExoKeyTable.getCPtr(pNewTable), SWIGTYPE_p_p_CKeyTableEntry.getCPtr(pNewKey));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Combines the type array, its byte count and the table name, through entry point 6.
  /// </summary>
  public override int GetKeyEntry(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE aTypes, byte nTypeCnt, CExoString sTableName, SWIGTYPE_p_p_CExoKeyTable pNewTable, SWIGTYPE_p_p_CKeyTableEntry pNewKey, bool bEEResAllowed) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_GetKeyEntry__SWIG_6(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(aTypes), nTypeCnt, CExoString.getCPtr(sTableName), SWIGTYPE_p_p_CExoKeyTable.getCPtr(pNewTable), SWIGTYPE_p_p_CKeyTableEntry.getCPtr(pNewKey), bEEResAllowed);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Last of the eight GetKeyEntry overloads, through entry point 7. It matches the one above but
  /// has no bEEResAllowed.
  /// </summary>
  public override int GetKeyEntry(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE aTypes, byte nTypeCnt, CExoString sTableName, SWIGTYPE_p_p_CExoKeyTable pNewTable, SWIGTYPE_p_p_CKeyTableEntry pNewKey) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_GetKeyEntry__SWIG_7(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(aTypes), nTypeCnt, CExoString.getCPtr(sTableName), SWIGTYPE_p_p_CExoKeyTable.getCPtr(pNewTable), SWIGTYPE_p_p_CKeyTableEntry.getCPtr(pNewKey));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// nNewSize is an unsigned byte count passed alongside a raw buffer pointer. No pending-exception
  /// check follows.
  /// </summary>
  public override void UpdateCacheAfterWAVDecompression(SWIGTYPE_p_CRes pRes, SWIGTYPE_p_void pNewBuffer, uint nNewSize) {
    NWN2RulesLibPINVOKE.COEIShimResMan_UpdateCacheAfterWAVDecompression(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes), SWIGTYPE_p_void.getCPtr(pNewBuffer), nNewSize);
  }

  /// <summary>
  /// The priority and filter arguments are opaque pointer wrappers, and only their handles reach
  /// native code. The int result is returned unchanged after the pending-exception check.
  /// </summary>
  public override int AddEncapsulatedResourceFile(CExoString sName, bool bIsHakPak, SWIGTYPE_p_EExoKeyTablePriority ePriority, SWIGTYPE_p_CExoKeyTable__Filter pFilter) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_AddEncapsulatedResourceFile(swigCPtr, CExoString.getCPtr(sName), bIsHakPak, SWIGTYPE_p_EExoKeyTablePriority.getCPtr(ePriority), SWIGTYPE_p_CExoKeyTable__Filter.getCPtr(pFilter));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Zip counterpart of AddEncapsulatedResourceFile, without the bIsHakPak flag.
  /// </summary>
  public override int AddZipResourceFile(CExoString sName, SWIGTYPE_p_EExoKeyTablePriority ePriority, SWIGTYPE_p_CExoKeyTable__Filter pFilter) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_AddZipResourceFile(swigCPtr, CExoString.getCPtr(sName), SWIGTYPE_p_EExoKeyTablePriority.getCPtr(ePriority), SWIGTYPE_p_CExoKeyTable__Filter.getCPtr(pFilter));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// bRecursive is passed through to native code. RemoveResourceDirectory has a matching overload
  /// that takes the same flag.
  /// </summary>
  public override int AddResourceDirectory(CExoString sName, bool bRecursive, SWIGTYPE_p_EExoKeyTablePriority ePriority, SWIGTYPE_p_CExoKeyTable__Filter pFilter) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_AddResourceDirectory(swigCPtr, CExoString.getCPtr(sName), bRecursive, SWIGTYPE_p_EExoKeyTablePriority.getCPtr(ePriority), SWIGTYPE_p_CExoKeyTable__Filter.getCPtr(pFilter));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes no arguments beyond the handle, and no pending-exception check follows.
  /// </summary>
  public override void DumpAll() {
    NWN2RulesLibPINVOKE.COEIShimResMan_DumpAll(swigCPtr);
  }

  /// <summary>
  /// Acts on one resource through its handle. No ownership flag on the pResource wrapper changes.
  /// </summary>
  public override void FreeResourceData(SWIGTYPE_p_CRes pRes) {
    NWN2RulesLibPINVOKE.COEIShimResMan_FreeResourceData(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes));
  }

  /// <summary>
  /// pTableType is a pointer to an unsigned long, through which the native side can return a table
  /// type. Passing a null wrapper sends a null pointer.
  /// </summary>
  public override int Exists(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, SWIGTYPE_p_unsigned_long pTableType) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_Exists__SWIG_0(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), SWIGTYPE_p_unsigned_long.getCPtr(pTableType));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int Exists(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_Exists__SWIG_1(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The native result is wrapped with ownership true, so disposing the returned wrapper frees that
  /// native object. This differs from the pointer returns above, which are wrapped as non-owning.
  /// </summary>
  public override SWIGTYPE_p_CExoLocString GetEncapsulatedFileDescription(CExoString sFileName) {
    SWIGTYPE_p_CExoLocString ret = new SWIGTYPE_p_CExoLocString(NWN2RulesLibPINVOKE.COEIShimResMan_GetEncapsulatedFileDescription(swigCPtr, CExoString.getCPtr(sFileName)), true);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns null for a zero pointer. Otherwise the list is wrapped as non-owning, so disposing it
  /// leaves the native list in place. bERFOnly is an int flag.
  /// </summary>
  public override SWIGTYPE_p_CExoStringList GetResOfType(SWIGTYPE_p_RESTYPE nType, int bERFOnly) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.COEIShimResMan_GetResOfType__SWIG_0(swigCPtr, SWIGTYPE_p_RESTYPE.getCPtr(nType), bERFOnly);
    SWIGTYPE_p_CExoStringList ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_CExoStringList(cPtr, false);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Form without bERFOnly, through entry point 1.
  /// </summary>
  public override SWIGTYPE_p_CExoStringList GetResOfType(SWIGTYPE_p_RESTYPE nType) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.COEIShimResMan_GetResOfType__SWIG_1(swigCPtr, SWIGTYPE_p_RESTYPE.getCPtr(nType));
    SWIGTYPE_p_CExoStringList ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_CExoStringList(cPtr, false);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Form that also takes a resource, through entry point 2.
  /// </summary>
  public override SWIGTYPE_p_CExoStringList GetResOfType(SWIGTYPE_p_RESTYPE nType, SWIGTYPE_p_CRes pRes) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.COEIShimResMan_GetResOfType__SWIG_2(swigCPtr, SWIGTYPE_p_RESTYPE.getCPtr(nType), SWIGTYPE_p_CRes.getCPtr(pRes));
    SWIGTYPE_p_CExoStringList ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_CExoStringList(cPtr, false);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Like GetEncapsulatedFileDescription, the returned wrapper owns its native value and frees it
  /// when disposed.
  /// </summary>
  public override SWIGTYPE_p_RESID GetResID(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType) {
    SWIGTYPE_p_RESID ret = new SWIGTYPE_p_RESID(NWN2RulesLibPINVOKE.COEIShimResMan_GetResID(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType)), true);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// pPath is a CExoString passed by handle, so the native side works on that string object and not
  /// on a managed copy.
  /// </summary>
  public override int GetPath(SWIGTYPE_p_CRes pRes, SWIGTYPE_p_RESTYPE nType, CExoString pPath) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_GetPath(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes), SWIGTYPE_p_RESTYPE.getCPtr(nType), CExoString.getCPtr(pPath));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Removal counterpart of AddEncapsulatedResourceFile, matching the file by its name.
  /// </summary>
  public override int RemoveEncapsulatedResourceFile(CExoString sName) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_RemoveEncapsulatedResourceFile(swigCPtr, CExoString.getCPtr(sName));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int RemoveZipResourceFile(CExoString sName) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_RemoveZipResourceFile(swigCPtr, CExoString.getCPtr(sName));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// No arguments and no pending-exception check.
  /// </summary>
  public override void RemoveZipLocalizationFiles() {
    NWN2RulesLibPINVOKE.COEIShimResMan_RemoveZipLocalizationFiles(swigCPtr);
  }

  public override int RemoveResourceDirectory(CExoString sName, bool bRecursive) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_RemoveResourceDirectory__SWIG_0(swigCPtr, CExoString.getCPtr(sName), bRecursive);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Form without bRecursive, through entry point 1.
  /// </summary>
  public override int RemoveResourceDirectory(CExoString sName) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_RemoveResourceDirectory__SWIG_1(swigCPtr, CExoString.getCPtr(sName));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Counterpart of SuspendServicing. No managed state records whether servicing is suspended, so
  /// the pairing depends on native code.
  /// </summary>
  public override void ResumeServicing() {
    NWN2RulesLibPINVOKE.COEIShimResMan_ResumeServicing(swigCPtr);
  }

  /// <summary>
  /// totalAvailableMemory is a ulong and is passed through unchanged. The int result is returned
  /// without a pending-exception check.
  /// </summary>
  public override int SetTotalResourceMemory(ulong totalAvailableMemory) {
    return NWN2RulesLibPINVOKE.COEIShimResMan_SetTotalResourceMemory(swigCPtr, totalAvailableMemory);
  }

  public override void SuspendServicing() {
    NWN2RulesLibPINVOKE.COEIShimResMan_SuspendServicing(swigCPtr);
  }

  public override int UpdateEncapsulatedResourceFile(CExoString sName) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_UpdateEncapsulatedResourceFile(swigCPtr, CExoString.getCPtr(sName));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int UpdateZipResourceFile(CExoString sName) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_UpdateZipResourceFile(swigCPtr, CExoString.getCPtr(sName));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int UpdateResourceDirectory(CExoString sName) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_UpdateResourceDirectory(swigCPtr, CExoString.getCPtr(sName));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes no argument and returns the native int directly.
  /// </summary>
  public override int UpdateResourceCurrentCampaign() {
    return NWN2RulesLibPINVOKE.COEIShimResMan_UpdateResourceCurrentCampaign(swigCPtr);
  }

  /// <summary>
  /// Returns a new wrapper that owns its native value. Unlike the pointer returns, the result is
  /// never null, because the wrapper is built without a zero check.
  /// </summary>
  public override SWIGTYPE_p_RESTYPE GetResTypeFromFile(CExoString sName) {
    SWIGTYPE_p_RESTYPE ret = new SWIGTYPE_p_RESTYPE(NWN2RulesLibPINVOKE.COEIShimResMan_GetResTypeFromFile(swigCPtr, CExoString.getCPtr(sName)), true);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns nothing. The result is written into the cResRef object passed by the caller.
  /// </summary>
  public override void GetResRefFromFile(SWIGTYPE_p_CResRef cResRef, CExoString sName) {
    NWN2RulesLibPINVOKE.COEIShimResMan_GetResRefFromFile(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), CExoString.getCPtr(sName));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns the native int directly. It uses the same resource handle that Request receives.
  /// </summary>
  public override int CancelRequest(SWIGTYPE_p_CRes pRes) {
    return NWN2RulesLibPINVOKE.COEIShimResMan_CancelRequest(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes));
  }

  /// <summary>
  /// nSize and pBuffer go to native code together. Managed code does not check the buffer's length
  /// against nSize.
  /// </summary>
  public override int ReadRaw(SWIGTYPE_p_CRes pRes, int nSize, SWIGTYPE_p_signed_char pBuffer) {
    return NWN2RulesLibPINVOKE.COEIShimResMan_ReadRaw(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes), nSize, SWIGTYPE_p_signed_char.getCPtr(pBuffer));
  }

  public override int CreateDirectory(CExoString sDirectory) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_CreateDirectory(swigCPtr, CExoString.getCPtr(sDirectory));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int NukeDirectory(CExoString sDirectory) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_NukeDirectory(swigCPtr, CExoString.getCPtr(sDirectory));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int CleanDirectory(CExoString sDirectory) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_CleanDirectory(swigCPtr, CExoString.getCPtr(sDirectory));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int RemoveFile(CExoString sFile, SWIGTYPE_p_RESTYPE nResType) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_RemoveFile(swigCPtr, CExoString.getCPtr(sFile), SWIGTYPE_p_RESTYPE.getCPtr(nResType));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// pSpaceAvailable points to an unsigned 64-bit value through which the native side can report
  /// space. The int return is separate from that value.
  /// </summary>
  public override int GetFreeDiskSpace(CExoString sDirectory, SWIGTYPE_p_unsigned_long_long pSpaceAvailable) {
    int ret = NWN2RulesLibPINVOKE.COEIShimResMan_GetFreeDiskSpace(swigCPtr, CExoString.getCPtr(sDirectory), SWIGTYPE_p_unsigned_long_long.getCPtr(pSpaceAvailable));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes no argument and returns the native int without a pending-exception check.
  /// </summary>
  public override int ServiceCurrentAsyncRes() {
    return NWN2RulesLibPINVOKE.COEIShimResMan_ServiceCurrentAsyncRes(swigCPtr);
  }

  /// <summary>
  /// sName is a managed string marshalled by P/Invoke, not a CExoString. A zero result becomes
  /// null, and a found table is wrapped as non-owning.
  /// </summary>
  public override SWIGTYPE_p_CExoKeyTable GetTableByName(string sName, uint type) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.COEIShimResMan_GetTableByName(swigCPtr, sName, type);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_CExoKeyTable(cPtr, false);
  }

  /// <summary>
  /// The vector wrapper is built with ownership true, so disposing it frees the native vector. The
  /// key tables that vector points to are not wrapped here.
  /// </summary>
  public override SWIGTYPE_p_std__vectorT_CExoKeyTable_p_t GetAllDirectoryTablesByAlias(string sAlias) {
    return new SWIGTYPE_p_std__vectorT_CExoKeyTable_p_t(NWN2RulesLibPINVOKE.COEIShimResMan_GetAllDirectoryTablesByAlias(swigCPtr, sAlias), true);
  }

  /// <summary>
  /// Passes a native function-pointer wrapper by handle. Only a pointer that is already native can
  /// be registered this way, not a managed delegate.
  /// </summary>
  public void SetAcquireResourceCallback(SWIGTYPE_p_f_p_q_const__char_r_p_unsigned_char_r_size_t__bool pFunc) {
    NWN2RulesLibPINVOKE.COEIShimResMan_SetAcquireResourceCallback(swigCPtr, SWIGTYPE_p_f_p_q_const__char_r_p_unsigned_char_r_size_t__bool.getCPtr(pFunc));
  }

  /// <summary>
  /// Counterpart of SetAcquireResourceCallback, taking a native function pointer in the same way.
  /// Neither setter returns a result or checks for a pending exception.
  /// </summary>
  public void SetReleaseResourceCallback(SWIGTYPE_p_f_r_p_unsigned_char__void pFunc) {
    NWN2RulesLibPINVOKE.COEIShimResMan_SetReleaseResourceCallback(swigCPtr, SWIGTYPE_p_f_r_p_unsigned_char__void.getCPtr(pFunc));
  }

}

}
