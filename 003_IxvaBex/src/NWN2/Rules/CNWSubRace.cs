/*
 * Wraps a native subrace record that extends CNWRace, adding a base race, ECL, subrace ID, color
 * 2DA name, appearance index and icon, banner and constant strings. Construction upcasts the
 * native pointer, so CNWRace gets the base view while this class keeps the full pointer for
 * subrace calls. Both levels share one ownership flag, and Dispose tears down this level before
 * passing control to the base. Each setter that takes a CExoString rethrows any error the native
 * layer recorded.
 */
namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

public class CNWSubRace : CNWRace {
  /// <summary>
  /// The full subrace pointer is kept apart from the upcast pointer given to CNWRace, so subrace
  /// calls always get the unconverted address.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// CNWSubRace_SWIGUpcast converts the pointer before the base is constructed; the base records
  /// ownership, and this class then stores the unconverted pointer.
  /// </summary>
  internal CNWSubRace(IntPtr cPtr, bool cMemoryOwn) : base(NWN2RulesLibPINVOKE.CNWSubRace_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CNWSubRace obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(CNWSubRace obj) {
    if (obj != null) {
      // swigCMemOwn is the flag inherited from CNWRace, so this check and the clearing below act
      // on the one flag both levels share.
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

  /// <summary>
  /// Deletes through the subrace entry point while holding the lock and then calls base.Dispose. By
  /// that point swigCMemOwn is already false, so the base sees the object as not owned.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_CNWSubRace(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Creates an owned native subrace from pApp; a null pApp passes a zero pointer.
  /// </summary>
  public CNWSubRace(SWIGTYPE_p_CBaseExoApp pApp) : this(NWN2RulesLibPINVOKE.new_CNWSubRace(SWIGTYPE_p_CBaseExoApp.getCPtr(pApp)), true) {
  }

  public int GetBaseRace() {
    return NWN2RulesLibPINVOKE.CNWSubRace_GetBaseRace(swigCPtr);
  }

  public void SetBaseRace(int nRace) {
    NWN2RulesLibPINVOKE.CNWSubRace_SetBaseRace(swigCPtr, nRace);
  }

  public int GetECL() {
    return NWN2RulesLibPINVOKE.CNWSubRace_GetECL(swigCPtr);
  }

  public void SetECL(int nECL) {
    NWN2RulesLibPINVOKE.CNWSubRace_SetECL(swigCPtr, nECL);
  }

  public SUBRACE_TYPE GetSubraceID() {
    // The cast has no range check: 5 gives SUN_ELF and -1 gives INVALID_SUBRACE_TYPE.
    return (SUBRACE_TYPE)NWN2RulesLibPINVOKE.CNWSubRace_GetSubraceID(swigCPtr);
  }

  public void SetSubraceID(SUBRACE_TYPE nID) {
    // The enum is passed as its int value, so DROW is sent as 3.
    NWN2RulesLibPINVOKE.CNWSubRace_SetSubraceID(swigCPtr, (int)nID);
  }

  public void SetColor2DAName(CExoString s) {
    NWN2RulesLibPINVOKE.CNWSubRace_SetColor2DAName(swigCPtr, CExoString.getCPtr(s));
    // Any error the native layer recorded while setting the name is rethrown here after the call.
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public CExoString GetColor2DAName() {
    // Returns a non-owning CExoString; disposing it does not free the native string.
    return new CExoString(NWN2RulesLibPINVOKE.CNWSubRace_GetColor2DAName(swigCPtr), false);
  }

  public int GetAppearanceIndex() {
    return NWN2RulesLibPINVOKE.CNWSubRace_GetAppearanceIndex(swigCPtr);
  }

  public void SetAppearanceIndex(int nApp) {
    NWN2RulesLibPINVOKE.CNWSubRace_SetAppearanceIndex(swigCPtr, nApp);
  }

  public CExoString GetSubRaceIconName() {
    return new CExoString(NWN2RulesLibPINVOKE.CNWSubRace_GetSubRaceIconName(swigCPtr), false);
  }

  public void SetSubRaceIconName(CExoString str) {
    NWN2RulesLibPINVOKE.CNWSubRace_SetSubRaceIconName(swigCPtr, CExoString.getCPtr(str));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public CExoString GetSubRaceBannerName() {
    return new CExoString(NWN2RulesLibPINVOKE.CNWSubRace_GetSubRaceBannerName(swigCPtr), false);
  }

  public void SetSubRaceBannerName(CExoString str) {
    NWN2RulesLibPINVOKE.CNWSubRace_SetSubRaceBannerName(swigCPtr, CExoString.getCPtr(str));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public CExoString GetSubRaceConstant() {
    return new CExoString(NWN2RulesLibPINVOKE.CNWSubRace_GetSubRaceConstant(swigCPtr), false);
  }

  public void SetSubRaceConstant(CExoString str) {
    NWN2RulesLibPINVOKE.CNWSubRace_SetSubRaceConstant(swigCPtr, CExoString.getCPtr(str));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Values count up from 0 in order, so NUMBER_OF_SUBRACES is 49, the number of entries before it.
  /// INVALID_SUBRACE_TYPE is set apart as -1.
  /// </summary>
  public enum SUBRACE_TYPE {
    GOLD_DWARF,
    GRAY_DWARF,
    SHIELD_DWARF,
    DROW,
    MOON_ELF,
    SUN_ELF,
    WILD_ELF,
    WOOD_ELF,
    DEEP_GNOME,
    ROCK_GNOME,
    GHOSTWISE_HALF,
    LIGHTFOOT_HALF,
    STRONGHEART_HALF,
    ASSIMAR,
    TIEFLING,
    HALFELF,
    HALFORC,
    HUMAN,
    AIR_GENASI,
    EARTH_GENASI,
    FIRE_GENASI,
    WATER_GENASI,
    ABERRATION,
    ANIMAL,
    BEAST,
    CONSTRUCT,
    HUMANOID_GOBLINOID,
    HUMANOID_MONSTROUS,
    HUMANOID_ORC,
    HUMANOID_REPTILIAN,
    ELEMENTAL,
    FEY,
    GIANT,
    OUTSIDER,
    SHAPECHANGER,
    UNDEAD,
    VERMIN,
    OOZE,
    DRAGON,
    MAGICAL_BEAST,
    INCORPOREAL,
    GITHYANKI,
    GITHZERI,
    HALFDROW,
    PLANT,
    HAGSPAWN,
    HALFCELESTIAL,
    YUANTI,
    GRAYORC,
    NUMBER_OF_SUBRACES,
    INVALID_SUBRACE_TYPE = -1
  }

}

}
