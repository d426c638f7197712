/*
 * Exposes one native spell-targeting description through a disposable managed handle: its shape,
 * width, length and two texture names. Only instances made by the public constructors delete the
 * native object on Dispose, and getters forward the held pointer to NWN2RulesLibPINVOKE.
 */
namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

public class CNWSpellTargetingUI : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal CNWSpellTargetingUI(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CNWSpellTargetingUI obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(CNWSpellTargetingUI obj) {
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

  ~CNWSpellTargetingUI() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_CNWSpellTargetingUI(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public CNWSpellTargetingUI() : this(NWN2RulesLibPINVOKE.new_CNWSpellTargetingUI__SWIG_0(), true) {
  }

  /// <summary>
  /// Copies another targeting description into a new owned native object. A null other passes a
  /// zero pointer, and any native error is rethrown after construction.
  /// </summary>
  public CNWSpellTargetingUI(CNWSpellTargetingUI other) : this(NWN2RulesLibPINVOKE.new_CNWSpellTargetingUI__SWIG_1(CNWSpellTargetingUI.getCPtr(other)), true) {
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public Shape GetShape() {
    // The raw int is cast without a range check, so 2 becomes SHAPE_CIRCLE and an out-of-range
    // value still becomes a Shape.
    return (Shape)NWN2RulesLibPINVOKE.CNWSpellTargetingUI_GetShape(swigCPtr);
  }

  public float GetWidth() {
    return NWN2RulesLibPINVOKE.CNWSpellTargetingUI_GetWidth(swigCPtr);
  }

  public float GetLength() {
    return NWN2RulesLibPINVOKE.CNWSpellTargetingUI_GetLength(swigCPtr);
  }

  public CExoString GetTextureName() {
    // Returns a non-owning CExoString, so disposing it leaves the native string in place.
    return new CExoString(NWN2RulesLibPINVOKE.CNWSpellTargetingUI_GetTextureName(swigCPtr), false);
  }

  public CExoString GetHostileTextureName() {
    return new CExoString(NWN2RulesLibPINVOKE.CNWSpellTargetingUI_GetHostileTextureName(swigCPtr), false);
  }

  /// <summary>
  /// Members take the values 0 to 4 in declaration order, which GetShape relies on when casting.
  /// </summary>
  public enum Shape {
    SHAPE_POINT,
    SHAPE_RECTANGLE,
    SHAPE_CIRCLE,
    SHAPE_CONE,
    SHAPE_BOLT
  }

}

}
