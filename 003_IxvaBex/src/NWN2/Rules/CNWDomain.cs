/*
 * Wraps a native domain record holding name and description references with their text forms, an
 * icon reference, a validity state, a castable-feat flag, granted and epithet feat numbers, and
 * spells keyed by spell level. Each member forwards swigCPtr to NWN2RulesLibPINVOKE. GetSpell and
 * GetLevelSpellIsGranted look up in opposite directions: one takes a level and returns a spell
 * number, the other takes a spell number and returns a level. Lifetime follows swigCMemOwn, with
 * the public constructor owning its native object.
 */
namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

public class CNWDomain : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  
  internal CNWDomain(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CNWDomain obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(CNWDomain obj) {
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

  ~CNWDomain() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Deletes only an owned native object. Either way the handle ends as zero, so repeated calls are
  /// harmless.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_CNWDomain(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Allocates the native object and owns it, so disposing this instance deletes it.
  /// </summary>
  public CNWDomain() : this(NWN2RulesLibPINVOKE.new_CNWDomain(), true) {
  }

  public int GetName() {
    int ret = NWN2RulesLibPINVOKE.CNWDomain_GetName(swigCPtr);
    return ret;
  }

  public CExoString GetNameText() {
    // Created with a true ownership flag, whereas GetIcon's result is created with false.
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWDomain_GetNameText(swigCPtr), true);
    return ret;
  }

  public int GetDescription() {
    int ret = NWN2RulesLibPINVOKE.CNWDomain_GetDescription(swigCPtr);
    return ret;
  }

  public CExoString GetDescriptionText() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWDomain_GetDescriptionText(swigCPtr), true);
    return ret;
  }

  /// <summary>
  /// The returned wrapper is created with false, so it is marked as not owning the icon reference
  /// it points to.
  /// </summary>
  public SWIGTYPE_p_CResRef GetIcon() {
    SWIGTYPE_p_CResRef ret = new SWIGTYPE_p_CResRef(NWN2RulesLibPINVOKE.CNWDomain_GetIcon(swigCPtr), false);
    return ret;
  }

  public int GetIsValidDomain() {
    int ret = NWN2RulesLibPINVOKE.CNWDomain_GetIsValidDomain(swigCPtr);
    return ret;
  }

  public int GetCastableFeat() {
    int ret = NWN2RulesLibPINVOKE.CNWDomain_GetCastableFeat(swigCPtr);
    return ret;
  }

  public void SetName(int nStrref) {
    NWN2RulesLibPINVOKE.CNWDomain_SetName(swigCPtr, nStrref);
  }

  public void SetDescription(int nStrref) {
    NWN2RulesLibPINVOKE.CNWDomain_SetDescription(swigCPtr, nStrref);
  }

  /// <summary>
  /// A null nIcon becomes a zero handle through getCPtr, and any native error left pending is
  /// rethrown here.
  /// </summary>
  public void SetIcon(SWIGTYPE_p_CResRef nIcon) {
    NWN2RulesLibPINVOKE.CNWDomain_SetIcon(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(nIcon));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Takes no argument. The validity state is read back through GetIsValidDomain as an int.
  /// </summary>
  public void SetInvalidDomain() {
    NWN2RulesLibPINVOKE.CNWDomain_SetInvalidDomain(swigCPtr);
  }

  /// <summary>
  /// bCastable is an int and is passed through unchanged.
  /// </summary>
  public void SetCastableFeat(int bCastable) {
    NWN2RulesLibPINVOKE.CNWDomain_SetCastableFeat(swigCPtr, bCastable);
  }

  /// <summary>
  /// nSpellLevel is a byte forwarded without a range check on this side.
  /// </summary>
  public ushort GetSpell(byte nSpellLevel) {
    ushort ret = NWN2RulesLibPINVOKE.CNWDomain_GetSpell(swigCPtr, nSpellLevel);
    return ret;
  }

  public void SetSpell(byte nSpellLevel, ushort nSpellID) {
    NWN2RulesLibPINVOKE.CNWDomain_SetSpell(swigCPtr, nSpellLevel, nSpellID);
  }

  /// <summary>
  /// The reverse of GetSpell: it maps a spell number to the level byte the native side reports.
  /// </summary>
  public byte GetLevelSpellIsGranted(ushort nSpellID) {
    byte ret = NWN2RulesLibPINVOKE.CNWDomain_GetLevelSpellIsGranted(swigCPtr, nSpellID);
    return ret;
  }

  public ushort GetGrantedFeat() {
    ushort ret = NWN2RulesLibPINVOKE.CNWDomain_GetGrantedFeat(swigCPtr);
    return ret;
  }

  public void SetGrantedFeat(ushort nFeat) {
    NWN2RulesLibPINVOKE.CNWDomain_SetGrantedFeat(swigCPtr, nFeat);
  }

  public ushort GetEpithetFeat() {
    ushort ret = NWN2RulesLibPINVOKE.CNWDomain_GetEpithetFeat(swigCPtr);
    return ret;
  }

  public void SetEpithetFeat(ushort nFeat) {
    NWN2RulesLibPINVOKE.CNWDomain_SetEpithetFeat(swigCPtr, nFeat);
  }

}

}
