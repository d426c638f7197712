/*
 * Holds an opaque native app pointer so it can be passed to native calls such as the ClassInfo
 * constructor. It has no members of its own and never frees what it points to.
 */
namespace IxvaBex.NWN2.Rules {
using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_CBaseExoApp {
  private HandleRef swigCPtr;

  /// <summary>
  /// futureUse is ignored; this wrapper never takes ownership.
  /// </summary>
  internal SWIGTYPE_p_CBaseExoApp(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_CBaseExoApp() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_CBaseExoApp obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Returns the same handle as getCPtr, because nothing is owned and so there is nothing to
  /// release.
  /// </summary>
  internal static HandleRef swigRelease(SWIGTYPE_p_CBaseExoApp obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
}
