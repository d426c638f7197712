namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Wraps a native item as the rules see it: its base item, armour rules type and armour set.
/// </summary>
public class CNWItem : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// Base item types, numbered as the rows of baseitems.2da.
  /// </summary>
  public enum BaseItemType {
    BIT_SMALLSHIELD = 14,
    BIT_ARMOR = 16,
    BIT_HELMET = 17,
    BIT_BELT = 21,
    BIT_BOOTS = 26,
    BIT_GLOVES = 36,
    BIT_LARGESHIELD = 56,
    BIT_TOWERSHIELD = 57,
    BIT_CLOAK = 80
  }

  public enum ArmorRank {
    None,
    Light,
    Medium,
    Heavy
  }

  internal CNWItem(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CNWItem obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CNWItem() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_CNWItem(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public CNWItem() : this(NWN2RulesLibPINVOKE.new_CNWItem(), true) {
  }

  public void SetBaseItemID(BaseItemType eBaseItem) {
    NWN2RulesLibPINVOKE.CNWItem_SetBaseItemID(swigCPtr, (int)eBaseItem);
  }

  public void SetArmorRulesType(byte nArmorRulesType) {
    NWN2RulesLibPINVOKE.CNWItem_SetArmorRulesType(swigCPtr, nArmorRulesType);
  }

  public int IsBaseTypeValidMonkWeapon() {
    return NWN2RulesLibPINVOKE.CNWItem_IsBaseTypeValidMonkWeapon(swigCPtr);
  }

  /// <summary>
  /// The set belongs to the item and lives as long as it.
  /// </summary>
  public NWN2_ArmorSet GetArmorSet() {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWItem_GetArmorSet(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new NWN2_ArmorSet(cPtr, false);
  }
}
}
