/*
 * Exposes a native resource manager to managed code as a subclass of CExoResMan, so a caller
 * holding a CExoResMan reference reaches the native CIxvaniaResMan entry points through virtual
 * dispatch. Each instance holds two views of one native object: the derived pointer kept here and
 * the upcast pointer handed to the base wrapper. Disposal clears both. A call converts each
 * wrapper argument to a handle with getCPtr and invokes the native function, and most calls then
 * check a pending-exception flag before returning. A returned pointer becomes either a borrowed
 * wrapper or an owned copy, which decides who frees it.
 */
namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Managed wrapper for the native CIxvaniaResMan. Every member forwards to NWN2RulesLibPINVOKE
/// with this object's pointer. Results wrapped with false point into memory the native side keeps
/// and are never freed from here; results wrapped with true free their native object when disposed.
/// </summary>
public class CIxvaniaResMan : CExoResMan {
  /// <summary>
  /// Holds the pointer to the native object as its derived type. The base gets the result of the
  /// upcast call instead, so the two are not treated as equal. HandleRef also keeps this wrapper
  /// reachable for the length of each native call, so the garbage collector cannot finalize it
  /// during one.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base constructor receives the pointer converted by CIxvaniaResMan_SWIGUpcast, while this
  /// class stores the unconverted one. cMemoryOwn goes to the base, which keeps the swigCMemOwn
  /// flag that this class reads and clears later.
  /// </summary>
  internal CIxvaniaResMan(IntPtr cPtr, bool cMemoryOwn) : base(NWN2RulesLibPINVOKE.CIxvaniaResMan_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper yields a zero handle. Passing null for any wrapper argument in the methods
  /// below therefore sends a null pointer to native code instead of throwing in managed code.
  /// </summary>
  internal static HandleRef getCPtr(CIxvaniaResMan obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Only an owning wrapper can hand its native object to the caller; a borrowed one throws
  /// ApplicationException. A null argument returns a zero handle without error.
  /// </summary>
  internal static HandleRef swigRelease(CIxvaniaResMan obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      // Ownership is cleared before Dispose, so Dispose skips delete_CIxvaniaResMan. The native
      // object survives, and the returned handle is the only remaining route to it.
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  /// <summary>
  /// The lock on this stops two threads disposing the same wrapper from both reaching the delete.
  /// The native delete runs only when the handle is nonzero and this wrapper owns it. A second
  /// Dispose finds the zero handle and goes straight to base.Dispose.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // The flag is inherited, so clearing it before the delete means base.Dispose below sees
          // an unowned object. The native object is then deleted once, through the derived entry
          // point, and not again through the base.
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_CIxvaniaResMan(swigCPtr);
        }
        // The handle is zeroed even for a borrowed object. Later member calls on this wrapper then
        // send a null pointer rather than a stale one.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Creates a fresh native object and marks it owned, so disposing this wrapper deletes it.
  /// </summary>
  public CIxvaniaResMan() : this(NWN2RulesLibPINVOKE.new_CIxvaniaResMan(), true) {
  }

  /// <summary>
  /// Most calls follow this sequence: turn each wrapper into a handle, call native, then rethrow
  /// any exception the native side recorded before ret is returned. A caller therefore never
  /// receives a return value from a call that failed with a recorded exception.
  /// </summary>
  public override int AddEncapsulatedResourceFile(CExoString sName, bool bIsHakPak, SWIGTYPE_p_EExoKeyTablePriority ePriority, SWIGTYPE_p_CExoKeyTable__Filter pFilter) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_AddEncapsulatedResourceFile__SWIG_0(swigCPtr, CExoString.getCPtr(sName), bIsHakPak, SWIGTYPE_p_EExoKeyTablePriority.getCPtr(ePriority), SWIGTYPE_p_CExoKeyTable__Filter.getCPtr(pFilter));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each shorter overload calls its own native entry point with the _1 suffix. It does not fill in
  /// the dropped argument from managed code, so the value used in its place is decided natively.
  /// </summary>
  public override int AddEncapsulatedResourceFile(CExoString sName, bool bIsHakPak, SWIGTYPE_p_EExoKeyTablePriority ePriority) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_AddEncapsulatedResourceFile__SWIG_1(swigCPtr, CExoString.getCPtr(sName), bIsHakPak, SWIGTYPE_p_EExoKeyTablePriority.getCPtr(ePriority));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int AddZipResourceFile(CExoString sName, SWIGTYPE_p_EExoKeyTablePriority ePriority, SWIGTYPE_p_CExoKeyTable__Filter pFilter) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_AddZipResourceFile__SWIG_0(swigCPtr, CExoString.getCPtr(sName), SWIGTYPE_p_EExoKeyTablePriority.getCPtr(ePriority), SWIGTYPE_p_CExoKeyTable__Filter.getCPtr(pFilter));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int AddZipResourceFile(CExoString sName, SWIGTYPE_p_EExoKeyTablePriority ePriority) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_AddZipResourceFile__SWIG_1(swigCPtr, CExoString.getCPtr(sName), SWIGTYPE_p_EExoKeyTablePriority.getCPtr(ePriority));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int AddResourceDirectory(CExoString sName, bool bRecursive, SWIGTYPE_p_EExoKeyTablePriority ePriority, SWIGTYPE_p_CExoKeyTable__Filter pFilter) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_AddResourceDirectory__SWIG_0(swigCPtr, CExoString.getCPtr(sName), bRecursive, SWIGTYPE_p_EExoKeyTablePriority.getCPtr(ePriority), SWIGTYPE_p_CExoKeyTable__Filter.getCPtr(pFilter));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int AddResourceDirectory(CExoString sName, bool bRecursive, SWIGTYPE_p_EExoKeyTablePriority ePriority) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_AddResourceDirectory__SWIG_1(swigCPtr, CExoString.getCPtr(sName), bRecursive, SWIGTYPE_p_EExoKeyTablePriority.getCPtr(ePriority));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// No pending-exception check follows this call, unlike the add and remove calls. The same holds
  /// for each forward below that returns straight after the native call.
  /// </summary>
  public override void DumpAll() {
    NWN2RulesLibPINVOKE.CIxvaniaResMan_DumpAll(swigCPtr);
  }

  /// <summary>
  /// pRes is passed only as a handle. Its managed wrapper keeps its own ownership flag, which this
  /// call does not change.
  /// </summary>
  public override void FreeResourceData(SWIGTYPE_p_CRes pRes) {
    NWN2RulesLibPINVOKE.CIxvaniaResMan_FreeResourceData(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes));
  }

  /// <summary>
  /// pTableType is passed as a pointer handle rather than a value, so it refers to native memory
  /// the caller supplies. The two-argument form uses a separate entry point that takes no such
  /// pointer.
  /// </summary>
  public override int Exists(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, SWIGTYPE_p_unsigned_long pTableType) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_Exists__SWIG_0(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), SWIGTYPE_p_unsigned_long.getCPtr(pTableType));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int Exists(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_Exists__SWIG_1(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int GetPath(SWIGTYPE_p_CRes pRes, SWIGTYPE_p_RESTYPE nType, CExoString pPath) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_GetPath(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes), SWIGTYPE_p_RESTYPE.getCPtr(nType), CExoString.getCPtr(pPath));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The result is wrapped as owned without a zero check, so a wrapper object is always returned.
  /// Disposing that wrapper frees the native value returned by this call.
  /// </summary>
  public override SWIGTYPE_p_CExoLocString GetEncapsulatedFileDescription(CExoString sFileName) {
    SWIGTYPE_p_CExoLocString ret = new SWIGTYPE_p_CExoLocString(NWN2RulesLibPINVOKE.CIxvaniaResMan_GetEncapsulatedFileDescription(swigCPtr, CExoString.getCPtr(sFileName)), true);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A zero pointer from native becomes null, so callers have to test the result. A non-null result
  /// is wrapped unowned, so disposing it never frees the native resource object.
  /// </summary>
  public override SWIGTYPE_p_CRes GetResObject(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CIxvaniaResMan_GetResObject__SWIG_0(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType));
    SWIGTYPE_p_CRes ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_CRes(cPtr, false);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The three GetResObject overloads differ only in how the lookup is narrowed: not at all, by a
  /// pointer-to-pointer table handle, or by a table name. Each uses its own native entry point and
  /// the same null-on-zero rule.
  /// </summary>
  public override SWIGTYPE_p_CRes GetResObject(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, SWIGTYPE_p_p_CExoKeyTable pTable) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CIxvaniaResMan_GetResObject__SWIG_1(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), SWIGTYPE_p_p_CExoKeyTable.getCPtr(pTable));
    SWIGTYPE_p_CRes ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_CRes(cPtr, false);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override SWIGTYPE_p_CRes GetResObject(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, CExoString sTableName) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CIxvaniaResMan_GetResObject__SWIG_2(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), CExoString.getCPtr(sTableName));
    SWIGTYPE_p_CRes ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_CRes(cPtr, false);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// bERFOnly is an int passed through unchanged. As with GetResObject, a zero pointer gives null,
  /// and the list wrapper is unowned, so disposing it does not free the native list.
  /// </summary>
  public override SWIGTYPE_p_CExoStringList GetResOfType(SWIGTYPE_p_RESTYPE nType, int bERFOnly) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CIxvaniaResMan_GetResOfType__SWIG_0(swigCPtr, SWIGTYPE_p_RESTYPE.getCPtr(nType), bERFOnly);
    SWIGTYPE_p_CExoStringList ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_CExoStringList(cPtr, false);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override SWIGTYPE_p_CExoStringList GetResOfType(SWIGTYPE_p_RESTYPE nType) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CIxvaniaResMan_GetResOfType__SWIG_1(swigCPtr, SWIGTYPE_p_RESTYPE.getCPtr(nType));
    SWIGTYPE_p_CExoStringList ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_CExoStringList(cPtr, false);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override SWIGTYPE_p_CExoStringList GetResOfType(SWIGTYPE_p_RESTYPE nType, SWIGTYPE_p_CRes pRes) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CIxvaniaResMan_GetResOfType__SWIG_2(swigCPtr, SWIGTYPE_p_RESTYPE.getCPtr(nType), SWIGTYPE_p_CRes.getCPtr(pRes));
    SWIGTYPE_p_CExoStringList ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_CExoStringList(cPtr, false);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Wrapped as owned with no zero check, like GetEncapsulatedFileDescription. A RESID wrapper
  /// always comes back, and disposing it frees its native copy.
  /// </summary>
  public override SWIGTYPE_p_RESID GetResID(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType) {
    SWIGTYPE_p_RESID ret = new SWIGTYPE_p_RESID(NWN2RulesLibPINVOKE.CIxvaniaResMan_GetResID(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType)), true);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the native int directly, with no pending-exception check.
  /// </summary>
  public override int ReleaseResObject(SWIGTYPE_p_CRes pRes) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_ReleaseResObject(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes));
    return ret;
  }

  public override int RemoveEncapsulatedResourceFile(CExoString sName) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_RemoveEncapsulatedResourceFile(swigCPtr, CExoString.getCPtr(sName));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int RemoveZipResourceFile(CExoString sName) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_RemoveZipResourceFile(swigCPtr, CExoString.getCPtr(sName));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes no argument beyond the manager pointer and has no exception check.
  /// </summary>
  public override void RemoveZipLocalizationFiles() {
    NWN2RulesLibPINVOKE.CIxvaniaResMan_RemoveZipLocalizationFiles(swigCPtr);
  }

  public override int RemoveResourceDirectory(CExoString sName, bool bRecursive) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_RemoveResourceDirectory__SWIG_0(swigCPtr, CExoString.getCPtr(sName), bRecursive);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int RemoveResourceDirectory(CExoString sName) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_RemoveResourceDirectory__SWIG_1(swigCPtr, CExoString.getCPtr(sName));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The wrapper keeps no state between ResumeServicing and SuspendServicing. Any pairing rule
  /// between the two calls is therefore kept on the native side.
  /// </summary>
  public override void ResumeServicing() {
    NWN2RulesLibPINVOKE.CIxvaniaResMan_ResumeServicing(swigCPtr);
  }

  /// <summary>
  /// This form names a target table, and the three-argument form below calls its own entry point
  /// without one. Both are void but still rethrow a recorded native exception, so a failure
  /// surfaces as an exception.
  /// </summary>
  public override void SetResObject(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, SWIGTYPE_p_CRes pNewRes, CExoString sTableName) {
    NWN2RulesLibPINVOKE.CIxvaniaResMan_SetResObject__SWIG_0(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), SWIGTYPE_p_CRes.getCPtr(pNewRes), CExoString.getCPtr(sTableName));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public override void SetResObject(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, SWIGTYPE_p_CRes pNewRes) {
    NWN2RulesLibPINVOKE.CIxvaniaResMan_SetResObject__SWIG_1(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), SWIGTYPE_p_CRes.getCPtr(pNewRes));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A ulong carries the full unsigned 64-bit range to native unchanged. No exception check
  /// follows.
  /// </summary>
  public override int SetTotalResourceMemory(ulong totalAvailableMemory) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_SetTotalResourceMemory(swigCPtr, totalAvailableMemory);
    return ret;
  }

  public override void SuspendServicing() {
    NWN2RulesLibPINVOKE.CIxvaniaResMan_SuspendServicing(swigCPtr);
  }

  /// <summary>
  /// nTimeSlice is an unsigned 32-bit value, so a negative slice cannot be passed.
  /// </summary>
  public override void Update(uint nTimeSlice) {
    NWN2RulesLibPINVOKE.CIxvaniaResMan_Update(swigCPtr, nTimeSlice);
  }

  public override int UpdateEncapsulatedResourceFile(CExoString sName) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_UpdateEncapsulatedResourceFile(swigCPtr, CExoString.getCPtr(sName));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int UpdateZipResourceFile(CExoString sName) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_UpdateZipResourceFile(swigCPtr, CExoString.getCPtr(sName));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int UpdateResourceDirectory(CExoString sName) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_UpdateResourceDirectory(swigCPtr, CExoString.getCPtr(sName));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unlike the other Update calls, this one takes no name and skips the exception check, returning
  /// the native int directly.
  /// </summary>
  public override int UpdateResourceCurrentCampaign() {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_UpdateResourceCurrentCampaign(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The name is a managed string marshalled by the PInvoke declaration, not a CExoString wrapper
  /// like the other name arguments. A zero result gives null, and a non-null table is wrapped
  /// unowned.
  /// </summary>
  public override SWIGTYPE_p_CExoKeyTable GetTableByName(string sName, uint type) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CIxvaniaResMan_GetTableByName__SWIG_0(swigCPtr, sName, type);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_CExoKeyTable(cPtr, false);
  }

  /// <summary>
  /// This one-argument form is not an override. Calling GetTableByName(name) through a CExoResMan
  /// reference does not reach it; only a CIxvaniaResMan reference does.
  /// </summary>
  public SWIGTYPE_p_CExoKeyTable GetTableByName(string sName) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CIxvaniaResMan_GetTableByName__SWIG_1(swigCPtr, sName);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_CExoKeyTable(cPtr, false);
  }

  /// <summary>
  /// The vector is wrapped as owned with no zero check and no exception check, so a wrapper always
  /// returns. Disposing it frees the vector, while the key tables its pointers refer to are not
  /// freed by that wrapper.
  /// </summary>
  public override SWIGTYPE_p_std__vectorT_CExoKeyTable_p_t GetAllDirectoryTablesByAlias(string sAlias) {
    SWIGTYPE_p_std__vectorT_CExoKeyTable_p_t ret = new SWIGTYPE_p_std__vectorT_CExoKeyTable_p_t(NWN2RulesLibPINVOKE.CIxvaniaResMan_GetAllDirectoryTablesByAlias(swigCPtr, sAlias), true);
    return ret;
  }

  /// <summary>
  /// The resulting type value comes back as an owned copy, and a recorded native exception is
  /// rethrown first.
  /// </summary>
  public override SWIGTYPE_p_RESTYPE GetResTypeFromFile(CExoString sName) {
    SWIGTYPE_p_RESTYPE ret = new SWIGTYPE_p_RESTYPE(NWN2RulesLibPINVOKE.CIxvaniaResMan_GetResTypeFromFile(swigCPtr, CExoString.getCPtr(sName)), true);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Void, but still checks for a pending native exception after the call.
  /// </summary>
  public override void GetResRefFromFile(SWIGTYPE_p_CResRef cResRef, CExoString sName) {
    NWN2RulesLibPINVOKE.CIxvaniaResMan_GetResRefFromFile(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), CExoString.getCPtr(sName));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The eight GetKeyEntry overloads cover three independent choices: one type or an array aTypes
  /// with count nTypeCnt; with or without sTableName; with or without bEEResAllowed. Each
  /// combination maps to its own native entry point, numbered _0 to _7.
  /// </summary>
  public override int GetKeyEntry(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, SWIGTYPE_p_p_CExoKeyTable pNewTable, SWIGTYPE_p_p_CKeyTableEntry pNewKey, bool bEEResAllowed) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_GetKeyEntry__SWIG_0(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), SWIGTYPE_p_p_CExoKeyTable.getCPtr(pNewTable), SWIGTYPE_p_p_CKeyTableEntry.getCPtr(pNewKey), bEEResAllowed);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int GetKeyEntry(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, SWIGTYPE_p_p_CExoKeyTable pNewTable, SWIGTYPE_p_p_CKeyTableEntry pNewKey) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_GetKeyEntry__SWIG_1(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), SWIGTYPE_p_p_CExoKeyTable.getCPtr(pNewTable), SWIGTYPE_p_p_CKeyTableEntry.getCPtr(pNewKey));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// nTypeCnt is a byte, so the count sent with aTypes ranges from 0 to 255. The wrapper does not
  /// check it against the array aTypes points to.
  /// </summary>
  public override int GetKeyEntry(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE aTypes, byte nTypeCnt, SWIGTYPE_p_p_CExoKeyTable pNewTable, SWIGTYPE_p_p_CKeyTableEntry pNewKey, bool bEEResAllowed) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_GetKeyEntry__SWIG_2(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(aTypes), nTypeCnt, SWIGTYPE_p_p_CExoKeyTable.getCPtr(pNewTable), SWIGTYPE_p_p_CKeyTableEntry.getCPtr(pNewKey), bEEResAllowed);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int GetKeyEntry(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE aTypes, byte nTypeCnt, SWIGTYPE_p_p_CExoKeyTable pNewTable, SWIGTYPE_p_p_CKeyTableEntry pNewKey) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_GetKeyEntry__SWIG_3(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(aTypes), nTypeCnt, SWIGTYPE_p_p_CExoKeyTable.getCPtr(pNewTable), SWIGTYPE_p_p_CKeyTableEntry.getCPtr(pNewKey));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int GetKeyEntry(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, CExoString sTableName, SWIGTYPE_p_p_CExoKeyTable pNewTable, SWIGTYPE_p_p_CKeyTableEntry pNewKey, bool bEEResAllowed) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_GetKeyEntry__SWIG_4(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), CExoString.getCPtr(sTableName), SWIGTYPE_p_p_CExoKeyTable.getCPtr(pNewTable), SWIGTYPE_p_p_CKeyTableEntry.getCPtr(pNewKey), bEEResAllowed);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int GetKeyEntry(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE nType, CExoString sTableName, SWIGTYPE_p_p_CExoKeyTable pNewTable, SWIGTYPE_p_p_CKeyTableEntry pNewKey) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_GetKeyEntry__SWIG_5(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(nType), CExoString.getCPtr(sTableName), SWIGTYPE_p_p_CExoKeyTable.getCPtr(pNewTable), SWIGTYPE_p_p_CKeyTableEntry.getCPtr(pNewKey));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int GetKeyEntry(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE aTypes, byte nTypeCnt, CExoString sTableName, SWIGTYPE_p_p_CExoKeyTable pNewTable, SWIGTYPE_p_p_CKeyTableEntry pNewKey, bool bEEResAllowed) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_GetKeyEntry__SWIG_6(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(aTypes), nTypeCnt, CExoString.getCPtr(sTableName), SWIGTYPE_p_p_CExoKeyTable.getCPtr(pNewTable), SWIGTYPE_p_p_CKeyTableEntry.getCPtr(pNewKey), bEEResAllowed);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int GetKeyEntry(SWIGTYPE_p_CResRef cResRef, SWIGTYPE_p_RESTYPE aTypes, byte nTypeCnt, CExoString sTableName, SWIGTYPE_p_p_CExoKeyTable pNewTable, SWIGTYPE_p_p_CKeyTableEntry pNewKey) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_GetKeyEntry__SWIG_7(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(cResRef), SWIGTYPE_p_RESTYPE.getCPtr(aTypes), nTypeCnt, CExoString.getCPtr(sTableName), SWIGTYPE_p_p_CExoKeyTable.getCPtr(pNewTable), SWIGTYPE_p_p_CKeyTableEntry.getCPtr(pNewKey));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// CancelRequest, Release and Request each return the native int directly, with no exception
  /// check.
  /// </summary>
  public override int CancelRequest(SWIGTYPE_p_CRes pRes) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_CancelRequest(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes));
    return ret;
  }

  /// <summary>
  /// The native result is an untyped pointer. It is wrapped unowned, or returned as null when it is
  /// zero.
  /// </summary>
  public override SWIGTYPE_p_void Demand(SWIGTYPE_p_CRes pRes) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CIxvaniaResMan_Demand(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes));
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
  }

  /// <summary>
  /// bRemove is an int, not a bool, and passes through unchanged. The one-argument form uses its
  /// own entry point without it.
  /// </summary>
  public override void Dump(SWIGTYPE_p_CRes pRes, int bRemove) {
    NWN2RulesLibPINVOKE.CIxvaniaResMan_Dump__SWIG_0(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes), bRemove);
  }

  public override void Dump(SWIGTYPE_p_CRes pRes) {
    NWN2RulesLibPINVOKE.CIxvaniaResMan_Dump__SWIG_1(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes));
  }

  public override int Release(SWIGTYPE_p_CRes pRes) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_Release(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes));
    return ret;
  }

  public override int Request(SWIGTYPE_p_CRes pRes) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_Request(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes));
    return ret;
  }

  /// <summary>
  /// nSize and pBuffer are passed separately. Nothing on the managed side checks nSize against the
  /// buffer that pBuffer points to.
  /// </summary>
  public override int ReadRaw(SWIGTYPE_p_CRes pRes, int nSize, SWIGTYPE_p_signed_char pBuffer) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_ReadRaw(swigCPtr, SWIGTYPE_p_CRes.getCPtr(pRes), nSize, SWIGTYPE_p_signed_char.getCPtr(pBuffer));
    return ret;
  }

  /// <summary>
  /// Each directory call takes a CExoString path and rethrows a pending native exception before
  /// returning the native result.
  /// </summary>
  public override int CreateDirectory(CExoString sDirectory) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_CreateDirectory(swigCPtr, CExoString.getCPtr(sDirectory));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int NukeDirectory(CExoString sDirectory) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_NukeDirectory(swigCPtr, CExoString.getCPtr(sDirectory));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int CleanDirectory(CExoString sDirectory) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_CleanDirectory(swigCPtr, CExoString.getCPtr(sDirectory));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int RemoveFile(CExoString sFile, SWIGTYPE_p_RESTYPE nResType) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_RemoveFile(swigCPtr, CExoString.getCPtr(sFile), SWIGTYPE_p_RESTYPE.getCPtr(nResType));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// pSpaceAvailable is a handle to native unsigned 64-bit storage, not a managed out parameter, so
  /// no managed variable is written by this call.
  /// </summary>
  public override int GetFreeDiskSpace(CExoString sDirectory, SWIGTYPE_p_unsigned_long_long pSpaceAvailable) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_GetFreeDiskSpace(swigCPtr, CExoString.getCPtr(sDirectory), SWIGTYPE_p_unsigned_long_long.getCPtr(pSpaceAvailable));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the native int directly, with no exception check.
  /// </summary>
  public override int ServiceCurrentAsyncRes() {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_ServiceCurrentAsyncRes(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Not an override, so this method and GetModuleDecryptError are reachable only through a
  /// CIxvaniaResMan reference, never through CExoResMan.
  /// </summary>
  public void SetModuleDecryptError(int nErrorCode) {
    NWN2RulesLibPINVOKE.CIxvaniaResMan_SetModuleDecryptError(swigCPtr, nErrorCode);
  }

  public int GetModuleDecryptError() {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_GetModuleDecryptError(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Static, so the call carries no manager pointer and can be made without a CIxvaniaResMan
  /// instance.
  /// </summary>
  public static int IsTableShouldBePreloadedToMemory(CExoString name) {
    int ret = NWN2RulesLibPINVOKE.CIxvaniaResMan_IsTableShouldBePreloadedToMemory(CExoString.getCPtr(name));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
