/*
 * Exposes one armor rule record held as an unmanaged object, with each getter forwarding to
 * NWN2RulesLibPINVOKE using the stored pointer. Instances made with the public constructor own
 * their object. Those returned by CNWArmorRuleStatsArray.GetArmorRuleStats are borrowed, so
 * disposing them never deletes the record they point to.
 */
namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

public class CNWArmorRuleStats : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// Throws for borrowed wrappers, such as those from the array lookup, because they have no
  /// ownership to give away.
  /// </summary>
  internal static HandleRef swigRelease(CNWArmorRuleStats obj) {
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

  internal CNWArmorRuleStats(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CNWArmorRuleStats obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CNWArmorRuleStats() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Runs under a lock and can safely be called more than once: it deletes only when owned, then
  /// zeroes the handle so that later getters pass a zero pointer.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_CNWArmorRuleStats(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public CNWArmorRuleStats() : this(NWN2RulesLibPINVOKE.new_CNWArmorRuleStats(), true) {
  }

  public int GetArmorClassBonus() {
    int ret = NWN2RulesLibPINVOKE.CNWArmorRuleStats_GetArmorClassBonus(swigCPtr);
    return ret;
  }

  public int GetMaxDexBonus() {
    int ret = NWN2RulesLibPINVOKE.CNWArmorRuleStats_GetMaxDexBonus(swigCPtr);
    return ret;
  }

  public int GetArmorClassCheckPenalty() {
    int ret = NWN2RulesLibPINVOKE.CNWArmorRuleStats_GetArmorClassCheckPenalty(swigCPtr);
    return ret;
  }

  public float GetArcaneFailurePct() {
    float ret = NWN2RulesLibPINVOKE.CNWArmorRuleStats_GetArcaneFailurePct(swigCPtr);
    return ret;
  }

  public float GetWeight() {
    float ret = NWN2RulesLibPINVOKE.CNWArmorRuleStats_GetWeight(swigCPtr);
    return ret;
  }

  public int GetCost() {
    int ret = NWN2RulesLibPINVOKE.CNWArmorRuleStats_GetCost(swigCPtr);
    return ret;
  }

  public CNWItem.ArmorRank GetArmorRank() {
    // The int from the unmanaged side is cast straight to the enum. C# does not check that cast,
    // so a rank outside the defined values comes through as a bare number.
    CNWItem.ArmorRank ret = (CNWItem.ArmorRank)NWN2RulesLibPINVOKE.CNWArmorRuleStats_GetArmorRank(swigCPtr);
    return ret;
  }

}

}
