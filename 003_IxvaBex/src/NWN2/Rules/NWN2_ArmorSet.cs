namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Wraps the armour set of a native item. It belongs to its item and is never freed here.
/// </summary>
public class NWN2_ArmorSet {
  private HandleRef swigCPtr;

  internal NWN2_ArmorSet(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(NWN2_ArmorSet obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  public NWN2_ArmorPiece GetChest() {
    IntPtr cPtr = NWN2RulesLibPINVOKE.NWN2_ArmorSet_GetChest(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new NWN2_ArmorPiece(cPtr, false);
  }
}
}
