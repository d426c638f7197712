/*
 * Exposes one native spell entry as four properties: spell id, readied flag, domain flag and
 * metamagic type. Each getter and setter calls across to the native field, so reads see the
 * current native value and writes take effect immediately. Only a wrapper created with ownership
 * deletes the native struct, and disposal zeroes the handle either way.
 */
namespace IxvaBex.NWN2.Rules {
using System;
using System.Runtime.InteropServices;

public class NWN2_CreatureStatsCore_Spell : IDisposable {
  /// <summary>
  /// Zeroed on dispose; property access afterwards passes a null pointer.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal NWN2_CreatureStatsCore_Spell(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(NWN2_CreatureStatsCore_Spell obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Transfers ownership to the caller. It throws if this wrapper only borrows the struct, and
  /// otherwise disposes without deleting.
  /// </summary>
  internal static HandleRef swigRelease(NWN2_CreatureStatsCore_Spell obj) {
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

  ~NWN2_CreatureStatsCore_Spell() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Deletes the struct only when owned, under a lock shared with the finalizer. A second call
  /// finds a zero handle and does nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_NWN2_CreatureStatsCore_Spell(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public ushort m_nSpellId {
    set {
      NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_Spell_m_nSpellId_set(swigCPtr, value);
    } 
    get {
      ushort ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_Spell_m_nSpellId_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// Exposed as an int, not a bool, so any value is passed through unchanged in both directions.
  /// </summary>
  public int m_bReadied {
    set {
      NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_Spell_m_bReadied_set(swigCPtr, value);
    } 
    get {
      int ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_Spell_m_bReadied_get(swigCPtr);
      return ret;
    } 
  }

  public int m_bDomainSpell {
    set {
      NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_Spell_m_bDomainSpell_set(swigCPtr, value);
    } 
    get {
      int ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_Spell_m_bDomainSpell_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// The metamagic type is a raw uint; nothing here checks which values are meaningful.
  /// </summary>
  public uint m_nMetaType {
    set {
      NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_Spell_m_nMetaType_set(swigCPtr, value);
    } 
    get {
      uint ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_Spell_m_nMetaType_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// Allocates a new native struct and owns it, so it is freed when this wrapper is disposed or
  /// finalized.
  /// </summary>
  public NWN2_CreatureStatsCore_Spell() : this(NWN2RulesLibPINVOKE.new_NWN2_CreatureStatsCore_Spell(), true) {
  }

}
}
