/*
 * Wraps a native character-background record with paired getters and setters for its type, name
 * and description string references, attack and attribute limits, prerequisite classes, gender,
 * feats, icon and removed flag. Every accessor forwards the stored handle to one
 * NWN2RulesLibPINVOKE function. Enum arguments are cast to int on the way in, and int results are
 * cast back to CHAR_BACKGROUND on the way out. Ownership follows the same rule as the other
 * wrappers: Dispose deletes the native record only when the wrapper owns it, then zeroes the
 * handle.
 */
namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

public class CNWCharBackground : IDisposable {
  /// <summary>
  /// Native pointer held in a HandleRef so the wrapper stays reachable while a call that uses it is
  /// in progress.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Set by the public constructor; decides whether Dispose deletes the native record.
  /// </summary>
  protected bool swigCMemOwn;

  internal CNWCharBackground(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CNWCharBackground obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Gives up ownership and returns the handle, throwing when this wrapper does not own the record.
  /// </summary>
  internal static HandleRef swigRelease(CNWCharBackground obj) {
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

  ~CNWCharBackground() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock and the zeroed handle make repeated or concurrent disposal release the record at
    // most once.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_CNWCharBackground(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Creates a new native record owned by this wrapper.
  /// </summary>
  public CNWCharBackground() : this(NWN2RulesLibPINVOKE.new_CNWCharBackground(), true) {
  }

  /// <summary>
  /// This parameterless GetType hides object.GetType. Through a CNWCharBackground reference it
  /// returns the background enum. Through an object or base-typed reference, object.GetType runs
  /// and returns System.Type.
  /// </summary>
  public CHAR_BACKGROUND GetType() {
    // The native int is cast without validation, so values outside the enum, such as -1, pass
    // through unchanged.
    CHAR_BACKGROUND ret = (CHAR_BACKGROUND)NWN2RulesLibPINVOKE.CNWCharBackground_GetType(swigCPtr);
    return ret;
  }

  public void SetType(CHAR_BACKGROUND eType) {
    // The enum is converted to its underlying int; CHAR_BACKGROUND_INVALID sends -1.
    NWN2RulesLibPINVOKE.CNWCharBackground_SetType(swigCPtr, (int)eType);
  }

  public int GetName() {
    int ret = NWN2RulesLibPINVOKE.CNWCharBackground_GetName(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The returned string wrapper is created with the ownership flag set to true.
  /// </summary>
  public CExoString GetNameText() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWCharBackground_GetNameText(swigCPtr), true);
    return ret;
  }

  public void SetName(int nStrref) {
    NWN2RulesLibPINVOKE.CNWCharBackground_SetName(swigCPtr, nStrref);
  }

  public int GetDescription() {
    int ret = NWN2RulesLibPINVOKE.CNWCharBackground_GetDescription(swigCPtr);
    return ret;
  }

  public CExoString GetDescriptionText() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWCharBackground_GetDescriptionText(swigCPtr), true);
    return ret;
  }

  public void SetDescription(int nStrref) {
    NWN2RulesLibPINVOKE.CNWCharBackground_SetDescription(swigCPtr, nStrref);
  }

  public int GetMinAttackBonus() {
    int ret = NWN2RulesLibPINVOKE.CNWCharBackground_GetMinAttackBonus(swigCPtr);
    return ret;
  }

  public void SetMinAttackBonus(int nMinAttackBonus) {
    NWN2RulesLibPINVOKE.CNWCharBackground_SetMinAttackBonus(swigCPtr, nMinAttackBonus);
  }

  /// <summary>
  /// The attribute enum is passed to native code as its int value.
  /// </summary>
  public byte GetMinAttribute(ATTRIBUTE eAttribute) {
    byte ret = NWN2RulesLibPINVOKE.CNWCharBackground_GetMinAttribute(swigCPtr, (int)eAttribute);
    return ret;
  }

  /// <summary>
  /// The value is a signed byte, so only -128 to 127 can be sent.
  /// </summary>
  public void SetMinAttribute(ATTRIBUTE eAttribute, sbyte nMinAttributeValue) {
    NWN2RulesLibPINVOKE.CNWCharBackground_SetMinAttribute(swigCPtr, (int)eAttribute, nMinAttributeValue);
  }

  public byte GetMaxAttribute(ATTRIBUTE eAttribute) {
    byte ret = NWN2RulesLibPINVOKE.CNWCharBackground_GetMaxAttribute(swigCPtr, (int)eAttribute);
    return ret;
  }

  public void SetMaxAttribute(ATTRIBUTE eAttribute, sbyte nMaxAttributeValue) {
    NWN2RulesLibPINVOKE.CNWCharBackground_SetMaxAttribute(swigCPtr, (int)eAttribute, nMaxAttributeValue);
  }

  /// <summary>
  /// nIndex selects one entry of the prerequisite class list and is limited to 0 through 255 by its
  /// byte type.
  /// </summary>
  public byte GetOrPrereqClass(byte nIndex) {
    byte ret = NWN2RulesLibPINVOKE.CNWCharBackground_GetOrPrereqClass(swigCPtr, nIndex);
    return ret;
  }

  public void SetOrPrereqClass(byte nIndex, byte nPrereqClass) {
    NWN2RulesLibPINVOKE.CNWCharBackground_SetOrPrereqClass(swigCPtr, nIndex, nPrereqClass);
  }

  public int GetGender() {
    int ret = NWN2RulesLibPINVOKE.CNWCharBackground_GetGender(swigCPtr);
    return ret;
  }

  public void SetGender(int nGender) {
    NWN2RulesLibPINVOKE.CNWCharBackground_SetGender(swigCPtr, nGender);
  }

  public ushort GetDisplayFeat() {
    ushort ret = NWN2RulesLibPINVOKE.CNWCharBackground_GetDisplayFeat(swigCPtr);
    return ret;
  }

  public void SetDisplayFeat(ushort nFeat) {
    NWN2RulesLibPINVOKE.CNWCharBackground_SetDisplayFeat(swigCPtr, nFeat);
  }

  public ushort GetFeatGained() {
    ushort ret = NWN2RulesLibPINVOKE.CNWCharBackground_GetFeatGained(swigCPtr);
    return ret;
  }

  public void SetFeatGained(ushort nFeat) {
    NWN2RulesLibPINVOKE.CNWCharBackground_SetFeatGained(swigCPtr, nFeat);
  }

  public sbyte GetMasterFeatGained() {
    sbyte ret = NWN2RulesLibPINVOKE.CNWCharBackground_GetMasterFeatGained(swigCPtr);
    return ret;
  }

  public void SetMasterFeatGained(sbyte nMasterFeat) {
    NWN2RulesLibPINVOKE.CNWCharBackground_SetMasterFeatGained(swigCPtr, nMasterFeat);
  }

  public SWIGTYPE_p_CResRef GetIcon() {
    // The icon resref is wrapped with ownership true.
    SWIGTYPE_p_CResRef ret = new SWIGTYPE_p_CResRef(NWN2RulesLibPINVOKE.CNWCharBackground_GetIcon(swigCPtr), true);
    return ret;
  }

  public void SetIcon(SWIGTYPE_p_CResRef nIcon) {
    NWN2RulesLibPINVOKE.CNWCharBackground_SetIcon(swigCPtr, SWIGTYPE_p_CResRef.getCPtr(nIcon));
    // An exception raised in the native layer during the call is rethrown here after it returns.
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public int IsRemoved() {
    int ret = NWN2RulesLibPINVOKE.CNWCharBackground_IsRemoved(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Takes no argument, so this call can only set the removed flag and cannot clear it.
  /// </summary>
  public void SetIsRemoved() {
    NWN2RulesLibPINVOKE.CNWCharBackground_SetIsRemoved(swigCPtr);
  }

  /// <summary>
  /// CHAR_BACKGROUND_COUNT is 19, the count of values 0 through 18; INVALID is -1, outside that
  /// range.
  /// </summary>
  public enum CHAR_BACKGROUND {
    CHAR_BACKGROUND_NONE = 0,
    CHAR_BACKGROUND_BULLY = 1,
    CHAR_BACKGROUND_COMPLEX = 2,
    CHAR_BACKGROUND_DEVOUT = 3,
    CHAR_BACKGROUND_FARMER = 4,
    CHAR_BACKGROUND_LADYSMAN = 5,
    CHAR_BACKGROUND_THEFLIRT = 6,
    CHAR_BACKGROUND_MILITIA = 7,
    CHAR_BACKGROUND_NATURAL_LEADER = 8,
    CHAR_BACKGROUND_TALETELLER = 9,
    CHAR_BACKGROUND_TROUBLEMAKER = 10,
    CHAR_BACKGROUND_WILDCHILD = 11,
    CHAR_BACKGROUND_APPRAISER = 12,
    CHAR_BACKGROUND_CONFIDANT = 13,
    CHAR_BACKGROUND_FOREIGNER = 14,
    CHAR_BACKGROUND_SAVVY = 15,
    CHAR_BACKGROUND_SURVIVOR = 16,
    CHAR_BACKGROUND_TALENT = 17,
    CHAR_BACKGROUND_VETERAN = 18,
    CHAR_BACKGROUND_COUNT = 19,
    CHAR_BACKGROUND_INVALID = -1
  }

}

}
