/*
 * Wraps a native class-package object behind a managed handle, and each query forwards the stored
 * pointer to a matching entry point in NWN2RulesLibPINVOKE. The public constructor asks native
 * code to create the object and takes ownership of it. The internal constructor adopts an existing
 * pointer with whatever ownership the caller states. Dispose and the finalizer share one path that
 * frees native memory only when this wrapper owns it. swigRelease hands ownership to the caller
 * and leaves this wrapper empty.
 */
namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

public class NWN2_ClassPackage : IDisposable {
  /// <summary>
  /// HandleRef keeps this wrapper reachable for the length of each native call, so the finalizer
  /// cannot free the object mid-call.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True while this wrapper must delete the native object; it is cleared once the object is
  /// deleted or released.
  /// </summary>
  protected bool swigCMemOwn;

  internal NWN2_ClassPackage(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(NWN2_ClassPackage obj) {
    // A null wrapper maps to a zero handle, so callers can pass an absent package to native code.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(NWN2_ClassPackage obj) {
    if (obj != null) {
      // Only an owning wrapper can give ownership away.
      if (!obj.swigCMemOwn)
        throw new ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      // Clearing ownership first makes the Dispose call skip the native delete, so the returned
      // pointer stays live and the caller now owns it.
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  ~NWN2_ClassPackage() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // The native side has already been handled here, so the finalizer need not run again.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // The zero-handle check makes a second Dispose, or a finalizer after Dispose, do nothing.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Ownership is cleared before the delete, so this object is never freed twice.
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_NWN2_ClassPackage(swigCPtr);
        }
        // An unowned wrapper also has its pointer cleared, but the native object is left in place.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public NWN2_ClassPackage(SWIGTYPE_p_CBaseExoApp pApp) : this(NWN2RulesLibPINVOKE.new_NWN2_ClassPackage(SWIGTYPE_p_CBaseExoApp.getCPtr(pApp)), true) {
  }

  public void Invalidate() {
    // Like every accessor here, this does not check the pointer, so after Dispose it passes a zero
    // handle to native code.
    NWN2RulesLibPINVOKE.NWN2_ClassPackage_Invalidate(swigCPtr);
  }

  public int IsValid() {
    return NWN2RulesLibPINVOKE.NWN2_ClassPackage_IsValid(swigCPtr);
  }

  public string GetSpellPref2DA() {
    return NWN2RulesLibPINVOKE.NWN2_ClassPackage_GetSpellPref2DA(swigCPtr);
  }

  public string GetFeatPref2DA() {
    return NWN2RulesLibPINVOKE.NWN2_ClassPackage_GetFeatPref2DA(swigCPtr);
  }

  public string GetSkillPref2DA() {
    return NWN2RulesLibPINVOKE.NWN2_ClassPackage_GetSkillPref2DA(swigCPtr);
  }

  public string GetEquip2DA() {
    return NWN2RulesLibPINVOKE.NWN2_ClassPackage_GetEquip2DA(swigCPtr);
  }

  public int GetNameStrRef() {
    return NWN2RulesLibPINVOKE.NWN2_ClassPackage_GetNameStrRef(swigCPtr);
  }

  public int GeDescriptionStrRef() {
    return NWN2RulesLibPINVOKE.NWN2_ClassPackage_GeDescriptionStrRef(swigCPtr);
  }

  public CExoString GetNameText() {
    // The result is wrapped with ownership set, so the returned CExoString frees its own native
    // memory when disposed.
    return new CExoString(NWN2RulesLibPINVOKE.NWN2_ClassPackage_GetNameText(swigCPtr), true);
  }

  public CExoString GetDescriptionText() {
    return new CExoString(NWN2RulesLibPINVOKE.NWN2_ClassPackage_GetDescriptionText(swigCPtr), true);
  }

  public byte GetClassID() {
    return NWN2RulesLibPINVOKE.NWN2_ClassPackage_GetClassID(swigCPtr);
  }

  public ATTRIBUTE GetAttribute() {
    return (ATTRIBUTE)NWN2RulesLibPINVOKE.NWN2_ClassPackage_GetAttribute(swigCPtr);
  }

  public int GetGold() {
    return NWN2RulesLibPINVOKE.NWN2_ClassPackage_GetGold(swigCPtr);
  }

  public byte GetSchool() {
    return NWN2RulesLibPINVOKE.NWN2_ClassPackage_GetSchool(swigCPtr);
  }

  public byte GetDomain1() {
    return NWN2RulesLibPINVOKE.NWN2_ClassPackage_GetDomain1(swigCPtr);
  }

  public byte GetDomain2() {
    return NWN2RulesLibPINVOKE.NWN2_ClassPackage_GetDomain2(swigCPtr);
  }

  public int GetAssociateType() {
    return NWN2RulesLibPINVOKE.NWN2_ClassPackage_GetAssociateType(swigCPtr);
  }

  /// <summary>
  /// The caller supplies the array and native code fills it; nothing is returned.
  /// </summary>
  public void GetFeatPreferenceList(SWIGTYPE_p_NWN2_DynamicArrayBlittableT_unsigned_short_t pFeats) {
    NWN2RulesLibPINVOKE.NWN2_ClassPackage_GetFeatPreferenceList(swigCPtr, SWIGTYPE_p_NWN2_DynamicArrayBlittableT_unsigned_short_t.getCPtr(pFeats));
  }

  public void GetSkillPreferenceList(SWIGTYPE_p_NWN2_DynamicArrayBlittableT_unsigned_short_t pSkills) {
    NWN2RulesLibPINVOKE.NWN2_ClassPackage_GetSkillPreferenceList(swigCPtr, SWIGTYPE_p_NWN2_DynamicArrayBlittableT_unsigned_short_t.getCPtr(pSkills));
  }

  public void GetSortedSpellPreferenceList(SWIGTYPE_p_NWN2_DynamicArrayBlittableT_unsigned_short_t pSpells) {
    NWN2RulesLibPINVOKE.NWN2_ClassPackage_GetSortedSpellPreferenceList(swigCPtr, SWIGTYPE_p_NWN2_DynamicArrayBlittableT_unsigned_short_t.getCPtr(pSpells));
  }

  public void GetSpellPreferenceList(SWIGTYPE_p_NWN2_DynamicArrayBlittableT_unsigned_short_t pSpells, byte nClass, byte nCasterLevel) {
    NWN2RulesLibPINVOKE.NWN2_ClassPackage_GetSpellPreferenceList(swigCPtr, SWIGTYPE_p_NWN2_DynamicArrayBlittableT_unsigned_short_t.getCPtr(pSpells), nClass, nCasterLevel);
  }

  public void GetEquipmentPreferenceList(SWIGTYPE_p_NWN2_DynamicArrayBlittableT_CResRef_t lstEquipment) {
    NWN2RulesLibPINVOKE.NWN2_ClassPackage_GetEquipmentPreferenceList(swigCPtr, SWIGTYPE_p_NWN2_DynamicArrayBlittableT_CResRef_t.getCPtr(lstEquipment));
  }

  /// <summary>
  /// This static method takes no instance pointer and compares the two spell IDs in native code.
  /// </summary>
  public static int Compare(ushort nSpellID1, ushort nSpellID2) {
    return NWN2RulesLibPINVOKE.NWN2_ClassPackage_Compare(nSpellID1, nSpellID2);
  }

}

}
