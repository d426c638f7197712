/*
 * Wraps a native named group of spells, made of a group name and an array of spell ids. Three
 * owning constructors create an empty group, a copy of another group, or a group named by a
 * CExoString. The name and the spell array are handed out as borrowing wrappers, so disposing them
 * frees nothing and this object keeps ownership of the native memory. Calls that take a CExoString
 * or another group check for a native error and rethrow it.
 */
namespace IxvaBex.NWN2.Rules {
using System;
using System.Runtime.InteropServices;

public class NWN2_GroupedSpellSublist : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal NWN2_GroupedSpellSublist(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(NWN2_GroupedSpellSublist obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(NWN2_GroupedSpellSublist obj) {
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

  ~NWN2_GroupedSpellSublist() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Frees the native group only when owned; the lock and the zero-handle check stop a second
  /// delete.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_NWN2_GroupedSpellSublist(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public NWN2_GroupedSpellSublist() : this(NWN2RulesLibPINVOKE.new_NWN2_GroupedSpellSublist__SWIG_0(), true) {
  }

  /// <summary>
  /// A null cOther is passed as a zero pointer. The owning wrapper is built before the
  /// pending-error check, so a native failure during the copy throws only after construction.
  /// </summary>
  public NWN2_GroupedSpellSublist(NWN2_GroupedSpellSublist cOther) : this(NWN2RulesLibPINVOKE.new_NWN2_GroupedSpellSublist__SWIG_1(NWN2_GroupedSpellSublist.getCPtr(cOther)), true) {
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Names the new group from sGroup's native address; the managed sGroup wrapper keeps its own
  /// ownership.
  /// </summary>
  public NWN2_GroupedSpellSublist(CExoString sGroup) : this(NWN2RulesLibPINVOKE.new_NWN2_GroupedSpellSublist__SWIG_2(CExoString.getCPtr(sGroup)), true) {
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The getter overload of Group. It returns a borrowing CExoString, so disposing the result does
  /// not free the native name.
  /// </summary>
  public CExoString Group() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.NWN2_GroupedSpellSublist_Group__SWIG_0(swigCPtr), false);
    return ret;
  }

  /// <summary>
  /// The setter overload of Group. It passes sGroup by native address and rethrows any error
  /// recorded during the call.
  /// </summary>
  public void Group(CExoString sGroup) {
    NWN2RulesLibPINVOKE.NWN2_GroupedSpellSublist_Group__SWIG_1(swigCPtr, CExoString.getCPtr(sGroup));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns a borrowing opaque wrapper for the native id array; it has no Dispose and frees
  /// nothing.
  /// </summary>
  public SWIGTYPE_p_NWN2_DynamicArrayBlittableT_unsigned_short_t SpellList() {
    SWIGTYPE_p_NWN2_DynamicArrayBlittableT_unsigned_short_t ret = new SWIGTYPE_p_NWN2_DynamicArrayBlittableT_unsigned_short_t(NWN2RulesLibPINVOKE.NWN2_GroupedSpellSublist_SpellList(swigCPtr), false);
    return ret;
  }

  /// <summary>
  /// Spell ids are ushort, so the type limits them to 0 through 65535.
  /// </summary>
  public void AddSpell(ushort nSpellID) {
    NWN2RulesLibPINVOKE.NWN2_GroupedSpellSublist_AddSpell(swigCPtr, nSpellID);
  }

}
}
