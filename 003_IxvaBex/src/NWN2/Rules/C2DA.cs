/*
 * Wraps a native table object behind a HandleRef and forwards every call to NWN2RulesLibPINVOKE,
 * passing the stored pointer first. The swigCMemOwn flag decides whether Dispose or the finalizer
 * deletes the native object; swigRelease hands that duty to the caller. Cells can be read and
 * written by numeric index or by label, in any pairing of row and column. The native call's int
 * result is returned as it is, and the Get methods write their value through the pointer wrapper
 * passed in. Some overloads check SWIGPendingException after the native call and rethrow what the
 * native side queued; the rest never do.
 */
using System;
using System.Runtime.InteropServices;

namespace IxvaBex.NWN2.Rules {
public class C2DA : IDisposable {
  /// <summary>
  /// Zero after Dispose or swigRelease, so later calls pass a null pointer to native code. Making
  /// this object the HandleRef wrapper keeps it from being collected while a native call is still
  /// using the pointer.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// When true, this wrapper must delete the native object; both public constructors set it to
  /// true.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing native pointer; cMemoryOwn says whether disposing this wrapper deletes it.
  /// </summary>
  internal C2DA(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// For a null wrapper this returns a zero handle rather than throwing, so native code receives a
  /// null pointer.
  /// </summary>
  internal static HandleRef getCPtr(C2DA obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Passes the native pointer to the caller, who then owns it. Ownership is cleared before
  /// Dispose, so Dispose only zeroes the handle and does not delete. After this, obj no longer
  /// refers to anything.
  /// </summary>
  internal static HandleRef swigRelease(C2DA obj) {
    if (obj != null) {
      // A wrapper that does not own its memory cannot hand ownership on.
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

  /// <summary>
  /// Runs only if Dispose was never called, and deletes the native object if it is still owned.
  /// </summary>
  ~C2DA() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // Dispose has already freed the native object, so the finalizer is not needed and must not
    // run.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock and the zero-handle check together make repeated or concurrent calls, including the
    // finalizer, delete at most once.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Cleared before the delete call, so a second entry cannot delete the same object again.
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_C2DA(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Creates and owns a new native object. An exception the native constructor queued is thrown
  /// only after the wrapper is built.
  /// </summary>
  public C2DA(CExoResMan pExoResMan, SWIGTYPE_p_CResRef cResRef, int bSetAutoRequest) : this(NWN2RulesLibPINVOKE.new_C2DA__SWIG_0(CExoResMan.getCPtr(pExoResMan), SWIGTYPE_p_CResRef.getCPtr(cResRef), bSetAutoRequest), true) {
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Unlike the three-argument constructor, this one does not check for a pending native exception.
  /// </summary>
  public C2DA(CExoResMan pExoResMan) : this(NWN2RulesLibPINVOKE.new_C2DA__SWIG_1(CExoResMan.getCPtr(pExoResMan)), true) {
  }

  /// <summary>
  /// The value is written into pString and the int from the native call is returned. The four
  /// overloads differ only in whether the row and column are given by number or by label.
  /// </summary>
  public int GetCExoStringEntry(int nRow, int nColumn, CExoString pString) {
    return NWN2RulesLibPINVOKE.C2DA_GetCExoStringEntry__SWIG_0(swigCPtr, nRow, nColumn, CExoString.getCPtr(pString));
  }

  public int GetCExoStringEntry(string pcRowLabel, string pcColumnLabel, CExoString pString) {
    return NWN2RulesLibPINVOKE.C2DA_GetCExoStringEntry__SWIG_1(swigCPtr, pcRowLabel, pcColumnLabel, CExoString.getCPtr(pString));
  }

  public int GetCExoStringEntry(int nRow, string pcColumnLabel, CExoString pString) {
    return NWN2RulesLibPINVOKE.C2DA_GetCExoStringEntry__SWIG_2(swigCPtr, nRow, pcColumnLabel, CExoString.getCPtr(pString));
  }

  public int GetCExoStringEntry(string pcRowLabel, int nColumn, CExoString pString) {
    return NWN2RulesLibPINVOKE.C2DA_GetCExoStringEntry__SWIG_3(swigCPtr, pcRowLabel, nColumn, CExoString.getCPtr(pString));
  }

  /// <summary>
  /// Each SetCExoStringEntry overload rethrows a pending native exception before it returns the
  /// result. The FLOAT, INT and blank setters below do not check.
  /// </summary>
  public int SetCExoStringEntry(int nRow, int nColumn, CExoString sString) {
    int ret = NWN2RulesLibPINVOKE.C2DA_SetCExoStringEntry__SWIG_0(swigCPtr, nRow, nColumn, CExoString.getCPtr(sString));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int SetCExoStringEntry(string pcRowLabel, string pcColumnLabel, CExoString sString) {
    int ret = NWN2RulesLibPINVOKE.C2DA_SetCExoStringEntry__SWIG_1(swigCPtr, pcRowLabel, pcColumnLabel, CExoString.getCPtr(sString));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int SetCExoStringEntry(int nRow, string pcColumnLabel, CExoString sString) {
    int ret = NWN2RulesLibPINVOKE.C2DA_SetCExoStringEntry__SWIG_2(swigCPtr, nRow, pcColumnLabel, CExoString.getCPtr(sString));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int SetCExoStringEntry(string pcRowLabel, int nColumn, CExoString sString) {
    int ret = NWN2RulesLibPINVOKE.C2DA_SetCExoStringEntry__SWIG_3(swigCPtr, pcRowLabel, nColumn, CExoString.getCPtr(sString));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The float read is written through pFloat; the caller must pass a wrapper that points at real
  /// memory.
  /// </summary>
  public int GetFLOATEntry(int nRow, int nColumn, SWIGTYPE_p_float pFloat) {
    return NWN2RulesLibPINVOKE.C2DA_GetFLOATEntry__SWIG_0(swigCPtr, nRow, nColumn, SWIGTYPE_p_float.getCPtr(pFloat));
  }

  public int GetFLOATEntry(string pcRowLabel, string pcColumnLabel, SWIGTYPE_p_float pFloat) {
    return NWN2RulesLibPINVOKE.C2DA_GetFLOATEntry__SWIG_1(swigCPtr, pcRowLabel, pcColumnLabel, SWIGTYPE_p_float.getCPtr(pFloat));
  }

  public int GetFLOATEntry(int nRow, string pcColumnLabel, SWIGTYPE_p_float pFloat) {
    return NWN2RulesLibPINVOKE.C2DA_GetFLOATEntry__SWIG_2(swigCPtr, nRow, pcColumnLabel, SWIGTYPE_p_float.getCPtr(pFloat));
  }

  public int GetFLOATEntry(string pcRowLabel, int nColumn, SWIGTYPE_p_float pFloat) {
    return NWN2RulesLibPINVOKE.C2DA_GetFLOATEntry__SWIG_3(swigCPtr, pcRowLabel, nColumn, SWIGTYPE_p_float.getCPtr(pFloat));
  }

  public int SetFLOATEntry(int nRow, int nColumn, float fFloat) {
    return NWN2RulesLibPINVOKE.C2DA_SetFLOATEntry__SWIG_0(swigCPtr, nRow, nColumn, fFloat);
  }

  public int SetFLOATEntry(string pcRowLabel, string pcColumnLabel, float fFloat) {
    return NWN2RulesLibPINVOKE.C2DA_SetFLOATEntry__SWIG_1(swigCPtr, pcRowLabel, pcColumnLabel, fFloat);
  }

  public int SetFLOATEntry(int nRow, string pcColumnLabel, float fFloat) {
    return NWN2RulesLibPINVOKE.C2DA_SetFLOATEntry__SWIG_2(swigCPtr, nRow, pcColumnLabel, fFloat);
  }

  public int SetFLOATEntry(string pcRowLabel, int nColumn, float fFloat) {
    return NWN2RulesLibPINVOKE.C2DA_SetFLOATEntry__SWIG_3(swigCPtr, pcRowLabel, nColumn, fFloat);
  }

  /// <summary>
  /// Same pattern as the float getters, with the integer written through pInt.
  /// </summary>
  public int GetINTEntry(int nRow, int nColumn, SWIGTYPE_p_int pInt) {
    return NWN2RulesLibPINVOKE.C2DA_GetINTEntry__SWIG_0(swigCPtr, nRow, nColumn, SWIGTYPE_p_int.getCPtr(pInt));
  }

  public int GetINTEntry(string pcRowLabel, string pcColumnLabel, SWIGTYPE_p_int pInt) {
    return NWN2RulesLibPINVOKE.C2DA_GetINTEntry__SWIG_1(swigCPtr, pcRowLabel, pcColumnLabel, SWIGTYPE_p_int.getCPtr(pInt));
  }

  public int GetINTEntry(int nRow, string pcColumnLabel, SWIGTYPE_p_int pInt) {
    return NWN2RulesLibPINVOKE.C2DA_GetINTEntry__SWIG_2(swigCPtr, nRow, pcColumnLabel, SWIGTYPE_p_int.getCPtr(pInt));
  }

  public int GetINTEntry(string pcRowLabel, int nColumn, SWIGTYPE_p_int pInt) {
    return NWN2RulesLibPINVOKE.C2DA_GetINTEntry__SWIG_3(swigCPtr, pcRowLabel, nColumn, SWIGTYPE_p_int.getCPtr(pInt));
  }

  /// <summary>
  /// Passes the name list, its size and the default straight to the native call; which value ends
  /// up in pInt is decided there.
  /// </summary>
  public int GetINTEntryFromStrMap(int nRow, string pcColumnLabel, SWIGTYPE_p_int pInt, SWIGTYPE_p_p_char pszMapNames, int nMapSize, int nDefaultVal) {
    return NWN2RulesLibPINVOKE.C2DA_GetINTEntryFromStrMap(swigCPtr, nRow, pcColumnLabel, SWIGTYPE_p_int.getCPtr(pInt), SWIGTYPE_p_p_char.getCPtr(pszMapNames), nMapSize, nDefaultVal);
  }

  public int SetINTEntry(int nRow, int nColumn, int nInt) {
    return NWN2RulesLibPINVOKE.C2DA_SetINTEntry__SWIG_0(swigCPtr, nRow, nColumn, nInt);
  }

  public int SetINTEntry(string pcRowLabel, string pcColumnLabel, int nInt) {
    return NWN2RulesLibPINVOKE.C2DA_SetINTEntry__SWIG_1(swigCPtr, pcRowLabel, pcColumnLabel, nInt);
  }

  public int SetINTEntry(int nRow, string pcColumnLabel, int nInt) {
    return NWN2RulesLibPINVOKE.C2DA_SetINTEntry__SWIG_2(swigCPtr, nRow, pcColumnLabel, nInt);
  }

  public int SetINTEntry(string pcRowLabel, int nColumn, int nInt) {
    return NWN2RulesLibPINVOKE.C2DA_SetINTEntry__SWIG_3(swigCPtr, pcRowLabel, nColumn, nInt);
  }

  /// <summary>
  /// Clears a cell instead of setting a value, chosen by the same four index and label pairings.
  /// </summary>
  public int SetBlankEntry(int nRow, int nColumn) {
    return NWN2RulesLibPINVOKE.C2DA_SetBlankEntry__SWIG_0(swigCPtr, nRow, nColumn);
  }

  public int SetBlankEntry(string pcRowLabel, string pcColumnLabel) {
    return NWN2RulesLibPINVOKE.C2DA_SetBlankEntry__SWIG_1(swigCPtr, pcRowLabel, pcColumnLabel);
  }

  public int SetBlankEntry(int nRow, string pcColumnLabel) {
    return NWN2RulesLibPINVOKE.C2DA_SetBlankEntry__SWIG_2(swigCPtr, nRow, pcColumnLabel);
  }

  public int SetBlankEntry(string pcRowLabel, int nColumn) {
    return NWN2RulesLibPINVOKE.C2DA_SetBlankEntry__SWIG_3(swigCPtr, pcRowLabel, nColumn);
  }

  public int GetNumColumns() {
    return NWN2RulesLibPINVOKE.C2DA_GetNumColumns(swigCPtr);
  }

  public int GetNumRows() {
    return NWN2RulesLibPINVOKE.C2DA_GetNumRows(swigCPtr);
  }

  /// <summary>
  /// The load and unload results come straight from native code; the wrapper keeps no state about
  /// whether a table is loaded.
  /// </summary>
  public int Load2DArray() {
    return NWN2RulesLibPINVOKE.C2DA_Load2DArray(swigCPtr);
  }

  public void Unload2DArray() {
    NWN2RulesLibPINVOKE.C2DA_Unload2DArray(swigCPtr);
  }

  /// <summary>
  /// The CExoString overloads of GetColumnIndex and HasColumnName rethrow a pending native
  /// exception; the plain string overloads do not.
  /// </summary>
  public int GetColumnIndex(CExoString sColumn) {
    int ret = NWN2RulesLibPINVOKE.C2DA_GetColumnIndex__SWIG_0(swigCPtr, CExoString.getCPtr(sColumn));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int GetColumnIndex(string pcColumn) {
    return NWN2RulesLibPINVOKE.C2DA_GetColumnIndex__SWIG_1(swigCPtr, pcColumn);
  }

  public int HasColumnName(CExoString sColumn) {
    int ret = NWN2RulesLibPINVOKE.C2DA_HasColumnName__SWIG_0(swigCPtr, CExoString.getCPtr(sColumn));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int HasColumnName(string pcColumn) {
    return NWN2RulesLibPINVOKE.C2DA_HasColumnName__SWIG_1(swigCPtr, pcColumn);
  }

}

}
