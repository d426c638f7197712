namespace IxvaBex.NWN2.Rules {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Wraps a native CNWMetamagic record that the rules hand out. The rules keep the record, so the wrapper
/// never frees it.
/// </summary>
public class CNWMetamagic {
  private HandleRef swigCPtr;

  internal CNWMetamagic(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected CNWMetamagic() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(CNWMetamagic obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
}
