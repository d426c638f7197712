namespace IxvaBex.NWN2.Rules {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Wraps a native DamageLevelInfo record that the rules hand out. The rules keep the record, so the wrapper
/// never frees it.
/// </summary>
public class DamageLevelInfo {
  private HandleRef swigCPtr;

  internal DamageLevelInfo(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected DamageLevelInfo() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(DamageLevelInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
}
