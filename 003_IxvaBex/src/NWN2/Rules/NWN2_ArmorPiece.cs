namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Wraps one piece of a native armour set. It belongs to its set and is never freed here.
/// </summary>
public class NWN2_ArmorPiece {
  private HandleRef swigCPtr;

  internal NWN2_ArmorPiece(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(NWN2_ArmorPiece obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  public void SetArmorVisualType(byte nArmorVisualType) {
    NWN2RulesLibPINVOKE.NWN2_ArmorPiece_SetArmorVisualType(swigCPtr, nArmorVisualType);
  }
}
}
