/*
 * Carries an opaque native list pointer between native calls. It has no Dispose and no ownership
 * flag, so it never frees the list; its lifetime is managed on the native side.
 */
namespace IxvaBex.NWN2.Rules {
using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_CExoArrayListT_CCombatInformationNode_p_t {
  private HandleRef swigCPtr;

  /// <summary>
  /// futureUse is ignored; the pointer is only stored.
  /// </summary>
  internal SWIGTYPE_p_CExoArrayListT_CCombatInformationNode_p_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Leaves a zero handle for subclasses that supply no pointer.
  /// </summary>
  protected SWIGTYPE_p_CExoArrayListT_CCombatInformationNode_p_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_CExoArrayListT_CCombatInformationNode_p_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Same result as getCPtr, since there is no ownership to release.
  /// </summary>
  internal static HandleRef swigRelease(SWIGTYPE_p_CExoArrayListT_CCombatInformationNode_p_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
}
