/*
 * Exposes one native spell-like ability entry as three properties: spell id, readied flag and
 * caster level. Each get and set goes straight to the native field with no managed copy. As with
 * the other owning wrappers, only a wrapper built with ownership deletes the struct, and disposal
 * or release leaves a zero handle behind.
 */
namespace IxvaBex.NWN2.Rules {
using System;
using System.Runtime.InteropServices;

public class NWN2_CreatureStatsCore_SpellLikeAbility : IDisposable {
  /// <summary>
  /// Zero after dispose or release; property access then passes a null pointer.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal NWN2_CreatureStatsCore_SpellLikeAbility(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(NWN2_CreatureStatsCore_SpellLikeAbility obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Gives the pointer to the caller after clearing ownership. It throws if this wrapper never
  /// owned the struct.
  /// </summary>
  internal static HandleRef swigRelease(NWN2_CreatureStatsCore_SpellLikeAbility obj) {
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

  ~NWN2_CreatureStatsCore_SpellLikeAbility() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock and the handle check together make the native delete run at most once, whether
  /// Dispose or the finalizer runs first.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_NWN2_CreatureStatsCore_SpellLikeAbility(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public ushort m_nSpellId {
    set {
      NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_SpellLikeAbility_m_nSpellId_set(swigCPtr, value);
    } 
    get {
      ushort ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_SpellLikeAbility_m_nSpellId_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// Exposed as an int flag, so nonzero values other than one pass through unchanged.
  /// </summary>
  public int m_bReadied {
    set {
      NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_SpellLikeAbility_m_bReadied_set(swigCPtr, value);
    } 
    get {
      int ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_SpellLikeAbility_m_bReadied_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// A byte, so the type limits caster level to 0 through 255.
  /// </summary>
  public byte m_nCasterLevel {
    set {
      NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_SpellLikeAbility_m_nCasterLevel_set(swigCPtr, value);
    } 
    get {
      byte ret = NWN2RulesLibPINVOKE.NWN2_CreatureStatsCore_SpellLikeAbility_m_nCasterLevel_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// Allocates and owns a new native struct.
  /// </summary>
  public NWN2_CreatureStatsCore_SpellLikeAbility() : this(NWN2RulesLibPINVOKE.new_NWN2_CreatureStatsCore_SpellLikeAbility(), true) {
  }

}
}
