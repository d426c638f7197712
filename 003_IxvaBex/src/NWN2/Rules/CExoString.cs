/*
 * Wraps an unmanaged string object reached through a pointer, and forwards every operation to
 * NWN2RulesLibPINVOKE with the stored handle. Each wrapper records whether it owns that object.
 * Owned objects are deleted once, by Dispose or by the finalizer, while borrowed ones only drop
 * their handle. Calls whose unmanaged side can report an error check SWIGPendingException
 * afterwards and rethrow it as a .NET exception. Methods that return a new CExoString take
 * ownership of the result, except EmptyString and Assignment, which return borrowed wrappers.
 */
namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

public class CExoString : IDisposable {
  /// <summary>
  /// Pointer to the unmanaged object. HandleRef keeps this wrapper reachable for the length of each
  /// call that takes it, so the finalizer cannot delete the object during the call. It is reset to
  /// a zero handle after disposal.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the unmanaged object. It is cleared before deletion or when
  /// ownership is handed off, so the delete happens at most once.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing pointer without creating a new object, and cMemoryOwn decides whether
  /// Dispose deletes it. Public constructors pass true here, and borrowed results pass false.
  /// </summary>
  internal CExoString(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CExoString obj) {
    // A null wrapper maps to a zero pointer, so passing null to any method sends a null pointer to
    // the unmanaged call instead of throwing here.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Hands ownership of the unmanaged object to the caller: it returns the pointer and leaves this
  /// wrapper disposed, without deleting the object. It throws if this wrapper does not own its
  /// object, and a null argument yields a zero handle.
  /// </summary>
  internal static HandleRef swigRelease(CExoString obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      // This is cleared before Dispose so that Dispose only zeroes the handle and skips the
      // delete. Reversing the two steps would free the very object being returned.
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization.
  /// </summary>
  ~CExoString() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Both Dispose and the finalizer end up here and release in the same way, whatever the value of
  /// disposing. The lock and the zero-handle check make repeated calls harmless: the first call
  /// clears the handle, and later calls find zero and do nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_CExoString(swigCPtr);
        }
        // The handle is cleared for borrowed objects too, so any later method call passes a zero
        // pointer.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public static void RuntimeInit() {
    NWN2RulesLibPINVOKE.CExoString_RuntimeInit();
  }

  public static void RuntimeFree() {
    NWN2RulesLibPINVOKE.CExoString_RuntimeFree();
  }

  public static CExoString EmptyString() {
    // Borrowed (false): this wrapper never deletes the returned object, so disposing it leaves the
    // object it points to intact.
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CExoString_EmptyString(), false);
    return ret;
  }

  /// <summary>
  /// Each public constructor builds a new unmanaged string and owns it, so the string is deleted
  /// when this wrapper is disposed or finalized.
  /// </summary>
  public CExoString() : this(NWN2RulesLibPINVOKE.new_CExoString__SWIG_0(), true) {
  }

  public CExoString(SWIGTYPE_p_signed_char source) : this(NWN2RulesLibPINVOKE.new_CExoString__SWIG_1(SWIGTYPE_p_signed_char.getCPtr(source)), true) {
  }

  public CExoString(SWIGTYPE_p_fs__path source) : this(NWN2RulesLibPINVOKE.new_CExoString__SWIG_2(SWIGTYPE_p_fs__path.getCPtr(source)), true) {
    // This check runs after the chained constructor has stored the pointer. If it throws, the
    // caller gets no wrapper, and any stored object is left to the finalizer.
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Builds a new owned object from the pointer of source. A null source sends a zero pointer to
  /// the unmanaged side, and any error that side reports is rethrown on the next line.
  /// </summary>
  public CExoString(CExoString source) : this(NWN2RulesLibPINVOKE.new_CExoString__SWIG_3(CExoString.getCPtr(source)), true) {
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public CExoString(SWIGTYPE_p_signed_char source, int length) : this(NWN2RulesLibPINVOKE.new_CExoString__SWIG_5(SWIGTYPE_p_signed_char.getCPtr(source), length), true) {
  }

  public CExoString(int value) : this(NWN2RulesLibPINVOKE.new_CExoString__SWIG_6(value), true) {
  }

  public CExoString(uint value) : this(NWN2RulesLibPINVOKE.new_CExoString__SWIG_7(value), true) {
  }

  public CExoString(float value) : this(NWN2RulesLibPINVOKE.new_CExoString__SWIG_8(value), true) {
  }

  public CExoString(sbyte value) : this(NWN2RulesLibPINVOKE.new_CExoString__SWIG_9(value), true) {
  }

  public CExoString(SWIGTYPE_p_NWN2_InputMode value) : this(NWN2RulesLibPINVOKE.new_CExoString__SWIG_10(SWIGTYPE_p_NWN2_InputMode.getCPtr(value)), true) {
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// AsINT and AsFLOAT return whatever the unmanaged conversion yields, and no check for text that
  /// cannot be parsed happens on this side.
  /// </summary>
  public int AsINT() {
    int ret = NWN2RulesLibPINVOKE.CExoString_AsINT(swigCPtr);
    return ret;
  }

  public float AsFLOAT() {
    float ret = NWN2RulesLibPINVOKE.CExoString_AsFLOAT(swigCPtr);
    return ret;
  }

  public string CStr() {
    string ret = NWN2RulesLibPINVOKE.CExoString_CStr(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The overloads that take a CExoString check for a pending error after the call, and the sbyte
  /// overloads do not.
  /// </summary>
  public int Find(CExoString strString, int position) {
    int ret = NWN2RulesLibPINVOKE.CExoString_Find__SWIG_0(swigCPtr, CExoString.getCPtr(strString), position);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int Find(CExoString strString) {
    int ret = NWN2RulesLibPINVOKE.CExoString_Find__SWIG_1(swigCPtr, CExoString.getCPtr(strString));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int Find(sbyte ch, int position) {
    int ret = NWN2RulesLibPINVOKE.CExoString_Find__SWIG_2(swigCPtr, ch, position);
    return ret;
  }

  public int Find(sbyte ch) {
    int ret = NWN2RulesLibPINVOKE.CExoString_Find__SWIG_3(swigCPtr, ch);
    return ret;
  }

  public int FindLast(sbyte ch) {
    int ret = NWN2RulesLibPINVOKE.CExoString_FindLast__SWIG_0(swigCPtr, ch);
    return ret;
  }

  public int FindLast(CExoString cString) {
    int ret = NWN2RulesLibPINVOKE.CExoString_FindLast__SWIG_1(swigCPtr, CExoString.getCPtr(cString));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int FindNot(sbyte ch, int position) {
    int ret = NWN2RulesLibPINVOKE.CExoString_FindNot__SWIG_0(swigCPtr, ch, position);
    return ret;
  }

  public int FindNot(sbyte ch) {
    int ret = NWN2RulesLibPINVOKE.CExoString_FindNot__SWIG_1(swigCPtr, ch);
    return ret;
  }

  public void Format(SWIGTYPE_p_signed_char format) {
    NWN2RulesLibPINVOKE.CExoString_Format(swigCPtr, SWIGTYPE_p_signed_char.getCPtr(format));
  }

  public void DummyFormat(SWIGTYPE_p_signed_char format) {
    NWN2RulesLibPINVOKE.CExoString_DummyFormat(swigCPtr, SWIGTYPE_p_signed_char.getCPtr(format));
  }

  public int GetLength() {
    int ret = NWN2RulesLibPINVOKE.CExoString_GetLength(swigCPtr);
    return ret;
  }

  public uint EnsureLength(uint len) {
    uint ret = NWN2RulesLibPINVOKE.CExoString_EnsureLength(swigCPtr, len);
    return ret;
  }

  public void Insert(CExoString strString, int position) {
    NWN2RulesLibPINVOKE.CExoString_Insert__SWIG_0(swigCPtr, CExoString.getCPtr(strString), position);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Insert(sbyte cChar, int position) {
    NWN2RulesLibPINVOKE.CExoString_Insert__SWIG_1(swigCPtr, cChar, position);
  }

  public void Insert(SWIGTYPE_p_signed_char pcString, int position) {
    NWN2RulesLibPINVOKE.CExoString_Insert__SWIG_2(swigCPtr, SWIGTYPE_p_signed_char.getCPtr(pcString), position);
  }

  public void DeleteAt(int start, int count) {
    NWN2RulesLibPINVOKE.CExoString_DeleteAt(swigCPtr, start, count);
  }

  public void DeleteChar(int iPosition) {
    NWN2RulesLibPINVOKE.CExoString_DeleteChar(swigCPtr, iPosition);
  }

  public void ReplaceChar(uint iPosition, sbyte cNewChar) {
    NWN2RulesLibPINVOKE.CExoString_ReplaceChar(swigCPtr, iPosition, cNewChar);
  }

  public bool IsEmpty() {
    bool ret = NWN2RulesLibPINVOKE.CExoString_IsEmpty(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Returns a new owned wrapper, which the caller should dispose; otherwise the finalizer deletes
  /// the object later.
  /// </summary>
  public CExoString Left(int count) {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CExoString_Left(swigCPtr, count), true);
    return ret;
  }

  public CExoString LowerCase() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CExoString_LowerCase(swigCPtr), true);
    return ret;
  }

  public CExoString Right(int count) {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CExoString_Right(swigCPtr, count), true);
    return ret;
  }

  public CExoString SubString(int start, int count) {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CExoString_SubString__SWIG_0(swigCPtr, start, count), true);
    return ret;
  }

  public CExoString SubString(int start) {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CExoString_SubString__SWIG_1(swigCPtr, start), true);
    return ret;
  }

  public CExoString UpperCase() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CExoString_UpperCase(swigCPtr), true);
    return ret;
  }

  public bool CompareNoCase(CExoString sString) {
    bool ret = NWN2RulesLibPINVOKE.CExoString_CompareNoCase(swigCPtr, CExoString.getCPtr(sString));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool ComparePrefixNoCase(CExoString sString, int nSize) {
    bool ret = NWN2RulesLibPINVOKE.CExoString_ComparePrefixNoCase(swigCPtr, CExoString.getCPtr(sString), nSize);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The enum is passed as its int value, so any int cast to StringPurpose reaches the unmanaged
  /// side unchecked.
  /// </summary>
  public bool Sanitize(StringPurpose purpose) {
    bool ret = NWN2RulesLibPINVOKE.CExoString_Sanitize__SWIG_0(swigCPtr, (int)purpose);
    return ret;
  }

  public bool Sanitize() {
    bool ret = NWN2RulesLibPINVOKE.CExoString_Sanitize__SWIG_1(swigCPtr);
    return ret;
  }

  public CExoString AsTAG() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CExoString_AsTAG(swigCPtr), true);
    return ret;
  }

  public CExoString StripDesignerComments() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CExoString_StripDesignerComments(swigCPtr), true);
    return ret;
  }

  public bool GetIsAllSpace() {
    bool ret = NWN2RulesLibPINVOKE.CExoString_GetIsAllSpace(swigCPtr);
    return ret;
  }

  public void MakeEmpty() {
    NWN2RulesLibPINVOKE.CExoString_MakeEmpty(swigCPtr);
  }

  public bool MatchesPattern(CExoString sString) {
    bool ret = NWN2RulesLibPINVOKE.CExoString_MatchesPattern__SWIG_0(swigCPtr, CExoString.getCPtr(sString));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool MatchesPattern(SWIGTYPE_p_signed_char sString) {
    bool ret = NWN2RulesLibPINVOKE.CExoString_MatchesPattern__SWIG_1(swigCPtr, SWIGTYPE_p_signed_char.getCPtr(sString));
    return ret;
  }

  public void FormatTimeString(float fSeconds, bool bShort) {
    NWN2RulesLibPINVOKE.CExoString_FormatTimeString(swigCPtr, fSeconds, bShort);
  }

  /// <summary>
  /// The returned wrapper is borrowed (false), so disposing it never deletes the object it points
  /// to.
  /// </summary>
  public CExoString Assignment(SWIGTYPE_p_signed_char strString, int iRHSLength) {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CExoString_Assignment(swigCPtr, SWIGTYPE_p_signed_char.getCPtr(strString), iRHSLength), false);
    return ret;
  }

  public SWIGTYPE_p_std__vectorT_CExoString_t Split(CExoString delimeter) {
    // The vector wrapper owns its result and must be disposed separately from this string. The
    // pending error is checked only after that wrapper is built, so on error the wrapper is
    // dropped without being returned.
    SWIGTYPE_p_std__vectorT_CExoString_t ret = new SWIGTYPE_p_std__vectorT_CExoString_t(NWN2RulesLibPINVOKE.CExoString_Split(swigCPtr, CExoString.getCPtr(delimeter)), true);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read once, when the class is first initialized, and fixed after that.
  /// </summary>
  public readonly static int NOT_FOUND = NWN2RulesLibPINVOKE.CExoString_NOT_FOUND_get();
}

}
