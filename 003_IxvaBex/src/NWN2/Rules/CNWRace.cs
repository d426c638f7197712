/*
 * Wraps a native race record in a managed class. Each instance holds a native pointer in a
 * HandleRef and forwards every getter and setter to a matching NWN2RulesLibPINVOKE entry point.
 * The swigCMemOwn flag tracks ownership: only an owning wrapper deletes the native object when
 * disposed or finalized, and swigRelease hands that duty over to native code. Some string getters
 * return CExoString wrappers that own their native copy, while others only borrow native storage.
 * A few calls rethrow errors that native code left pending.
 */
namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

public class CNWRace : IDisposable {
  /// <summary>
  /// Native address for this wrapper. HandleRef keeps the wrapper reachable during a native call,
  /// so the finalizer cannot free the object mid-call. It becomes zero once disposed.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object. It is cleared on dispose or release, so
  /// deletion happens at most once.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing pointer. cMemoryOwn decides whether Dispose will later delete it.
  /// </summary>
  internal CNWRace(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CNWRace obj) {
    // A null wrapper maps to a zero handle, so native code receives a null pointer instead of the
    // call throwing.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Transfers ownership out and returns the still-valid pointer for native code to keep. It throws
  /// when this wrapper does not own the memory, and a null argument yields a zero handle.
  /// </summary>
  internal static HandleRef swigRelease(CNWRace obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      // The flag must be cleared before Dispose, or Dispose would delete the very object whose
      // pointer is being returned.
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  /// <summary>
  /// Runs only when Dispose was never called, and still frees native memory that this wrapper owns.
  /// </summary>
  ~CNWRace() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // Owned native memory is already freed, so the finalizer has nothing left to do.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock and the zero check mean repeated or concurrent disposal frees the native object at
    // most once. The handle is cleared even for non-owning wrappers, so later calls pass zero.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_CNWRace(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Creates a new native race from the application object and takes ownership of it, so disposing
  /// this wrapper deletes it.
  /// </summary>
  public CNWRace(SWIGTYPE_p_CBaseExoApp pApp) : this(NWN2RulesLibPINVOKE.new_CNWRace(SWIGTYPE_p_CBaseExoApp.getCPtr(pApp)), true) {
  }

  /// <summary>
  /// Each name or description getter returns an int, while its ...Text partner returns a
  /// CExoString. The matching setters take an int named nStrref.
  /// </summary>
  public int GetName() {
    return NWN2RulesLibPINVOKE.CNWRace_GetName(swigCPtr);
  }

  public CExoString GetNameText() {
    // The returned wrapper owns its native string, so disposing it frees that string without
    // touching the race.
    return new CExoString(NWN2RulesLibPINVOKE.CNWRace_GetNameText(swigCPtr), true);
  }

  public int GetConverName() {
    return NWN2RulesLibPINVOKE.CNWRace_GetConverName(swigCPtr);
  }

  public CExoString GetConverNameText() {
    return new CExoString(NWN2RulesLibPINVOKE.CNWRace_GetConverNameText(swigCPtr), true);
  }

  public int GetConverNameLower() {
    return NWN2RulesLibPINVOKE.CNWRace_GetConverNameLower(swigCPtr);
  }

  public CExoString GetConverNameLowerText() {
    return new CExoString(NWN2RulesLibPINVOKE.CNWRace_GetConverNameLowerText(swigCPtr), true);
  }

  public int GetNamePlural() {
    return NWN2RulesLibPINVOKE.CNWRace_GetNamePlural(swigCPtr);
  }

  public CExoString GetNamePluralText() {
    return new CExoString(NWN2RulesLibPINVOKE.CNWRace_GetNamePluralText(swigCPtr), true);
  }

  public int GetNameLower() {
    return NWN2RulesLibPINVOKE.CNWRace_GetNameLower(swigCPtr);
  }

  public CExoString GetNameLowerText() {
    return new CExoString(NWN2RulesLibPINVOKE.CNWRace_GetNameLowerText(swigCPtr), true);
  }

  public int GetNamePluralLower() {
    return NWN2RulesLibPINVOKE.CNWRace_GetNamePluralLower(swigCPtr);
  }

  public CExoString GetNamePluralLowerText() {
    return new CExoString(NWN2RulesLibPINVOKE.CNWRace_GetNamePluralLowerText(swigCPtr), true);
  }

  public int GetDescription() {
    return NWN2RulesLibPINVOKE.CNWRace_GetDescription(swigCPtr);
  }

  public CExoString GetDescriptionText() {
    return new CExoString(NWN2RulesLibPINVOKE.CNWRace_GetDescriptionText(swigCPtr), true);
  }

  public int GetDefaultBiography() {
    return NWN2RulesLibPINVOKE.CNWRace_GetDefaultBiography(swigCPtr);
  }

  public CExoString GetDefaultBiographyText() {
    return new CExoString(NWN2RulesLibPINVOKE.CNWRace_GetDefaultBiographyText(swigCPtr), true);
  }

  public int GetAge() {
    return NWN2RulesLibPINVOKE.CNWRace_GetAge(swigCPtr);
  }

  public void SetName(int nStrref) {
    NWN2RulesLibPINVOKE.CNWRace_SetName(swigCPtr, nStrref);
  }

  public void SetConverName(int nStrref) {
    NWN2RulesLibPINVOKE.CNWRace_SetConverName(swigCPtr, nStrref);
  }

  public void SetConverNameLower(int nStrref) {
    NWN2RulesLibPINVOKE.CNWRace_SetConverNameLower(swigCPtr, nStrref);
  }

  public void SetNamePlural(int nStrref) {
    NWN2RulesLibPINVOKE.CNWRace_SetNamePlural(swigCPtr, nStrref);
  }

  public void SetNameLower(int nStrref) {
    NWN2RulesLibPINVOKE.CNWRace_SetNameLower(swigCPtr, nStrref);
  }

  public void SetNamePluralLower(int nStrref) {
    NWN2RulesLibPINVOKE.CNWRace_SetNamePluralLower(swigCPtr, nStrref);
  }

  public void SetDescription(int nStrref) {
    NWN2RulesLibPINVOKE.CNWRace_SetDescription(swigCPtr, nStrref);
  }

  public void SetDefaultBiography(int nStrref) {
    NWN2RulesLibPINVOKE.CNWRace_SetDefaultBiography(swigCPtr, nStrref);
  }

  public void SetAge(int nAge) {
    NWN2RulesLibPINVOKE.CNWRace_SetAge(swigCPtr, nAge);
  }

  /// <summary>
  /// The favored class travels as a single byte, so it ranges from 0 to 255.
  /// </summary>
  public void SetFavoredClass(byte nClass) {
    NWN2RulesLibPINVOKE.CNWRace_SetFavoredClass(swigCPtr, nClass);
  }

  public byte GetFavoredClass() {
    return NWN2RulesLibPINVOKE.CNWRace_GetFavoredClass(swigCPtr);
  }

  /// <summary>
  /// Flags are plain ints rather than bools, and they pass through to native code unchanged.
  /// </summary>
  public void SetHasFavoredClass(int bBool) {
    NWN2RulesLibPINVOKE.CNWRace_SetHasFavoredClass(swigCPtr, bBool);
  }

  public int GetHasFavoredClass() {
    return NWN2RulesLibPINVOKE.CNWRace_GetHasFavoredClass(swigCPtr);
  }

  public void SetIsHumanoid(int bIsHumanoid) {
    NWN2RulesLibPINVOKE.CNWRace_SetIsHumanoid(swigCPtr, bIsHumanoid);
  }

  public int GetIsHumanoid() {
    return NWN2RulesLibPINVOKE.CNWRace_GetIsHumanoid(swigCPtr);
  }

  /// <summary>
  /// The default sub-race is an int here, while GetSubRace and GetSubRaceIndex take a ushort.
  /// </summary>
  public void SetDefaultSubRace(int nSubRace) {
    NWN2RulesLibPINVOKE.CNWRace_SetDefaultSubRace(swigCPtr, nSubRace);
  }

  public int GetDefaultSubRace() {
    return NWN2RulesLibPINVOKE.CNWRace_GetDefaultSubRace(swigCPtr);
  }

  /// <summary>
  /// The enum is cast to int for the native call. The adjustment is a signed byte, so values range
  /// from -128 to 127 and negative adjustments fit.
  /// </summary>
  public sbyte GetAttributeAdjust(ATTRIBUTE eAttribute) {
    return NWN2RulesLibPINVOKE.CNWRace_GetAttributeAdjust(swigCPtr, (int)eAttribute);
  }

  public void SetAttributeAdjust(ATTRIBUTE eAttribute, sbyte nAdjustValue) {
    NWN2RulesLibPINVOKE.CNWRace_SetAttributeAdjust(swigCPtr, (int)eAttribute, nAdjustValue);
  }

  /// <summary>
  /// Endurance is a byte, so values range from 0 to 255.
  /// </summary>
  public byte GetEndurance() {
    return NWN2RulesLibPINVOKE.CNWRace_GetEndurance(swigCPtr);
  }

  public void SetEndurance(byte nEndurance) {
    NWN2RulesLibPINVOKE.CNWRace_SetEndurance(swigCPtr, nEndurance);
  }

  /// <summary>
  /// Returns an int used as a flag rather than a bool.
  /// </summary>
  public int IsFirstLevelGrantedFeat(ushort nFeat) {
    return NWN2RulesLibPINVOKE.CNWRace_IsFirstLevelGrantedFeat(swigCPtr, nFeat);
  }

  /// <summary>
  /// Native code records an exception rather than throwing across the boundary. The pending check
  /// rethrows it here as a managed exception, right after the call.
  /// </summary>
  public void LoadFeatsTable(CExoString sTable, CNWRules pRules) {
    NWN2RulesLibPINVOKE.CNWRace_LoadFeatsTable(swigCPtr, CExoString.getCPtr(sTable), CNWRules.getCPtr(pRules));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public int IsPlayerRace() {
    return NWN2RulesLibPINVOKE.CNWRace_IsPlayerRace(swigCPtr);
  }

  public void SetIsPlayerRace(int bIsIt) {
    NWN2RulesLibPINVOKE.CNWRace_SetIsPlayerRace(swigCPtr, bIsIt);
  }

  /// <summary>
  /// Returns null when native code gives back a null pointer. A found sub-race is wrapped without
  /// ownership, so disposing it leaves the native sub-race alive.
  /// </summary>
  public CNWSubRace GetSubRace(ushort nSubRace) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRace_GetSubRace(swigCPtr, nSubRace);
    return (cPtr == IntPtr.Zero) ? null : new CNWSubRace(cPtr, false);
  }

  public int GetSubRaceIndex(ushort nSubRace) {
    return NWN2RulesLibPINVOKE.CNWRace_GetSubRaceIndex(swigCPtr, nSubRace);
  }

  public void AddSubRace(CNWSubRace pSubRace) {
    NWN2RulesLibPINVOKE.CNWRace_AddSubRace(swigCPtr, CNWSubRace.getCPtr(pSubRace));
  }

  /// <summary>
  /// A non-owning view of the native sub-race list. Disposing it frees nothing.
  /// </summary>
  public SWIGTYPE_p_CExoArrayListT_CNWSubRace_p_t GetSubRaces() {
    return new SWIGTYPE_p_CExoArrayListT_CNWSubRace_p_t(NWN2RulesLibPINVOKE.CNWRace_GetSubRaces(swigCPtr), false);
  }

  /// <summary>
  /// The native int is cast to RACE_TYPE, so values outside the enum pass through unchanged.
  /// </summary>
  public CNWRace.RACE_TYPE GetRaceID() {
    return (CNWRace.RACE_TYPE)NWN2RulesLibPINVOKE.CNWRace_GetRaceID(swigCPtr);
  }

  public void SetRaceID(CNWRace.RACE_TYPE nID) {
    NWN2RulesLibPINVOKE.CNWRace_SetRaceID(swigCPtr, (int)nID);
  }

  /// <summary>
  /// Unlike the ...Text getters, this wrapper does not own its string. It refers to storage held on
  /// the native side.
  /// </summary>
  public CExoString GetRaceIconName() {
    return new CExoString(NWN2RulesLibPINVOKE.CNWRace_GetRaceIconName(swigCPtr), false);
  }

  public void SetRaceIconName(CExoString str) {
    NWN2RulesLibPINVOKE.CNWRace_SetRaceIconName(swigCPtr, CExoString.getCPtr(str));
    // As in LoadFeatsTable, an error recorded by native code is rethrown here.
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public CExoString GetRaceConstant() {
    return new CExoString(NWN2RulesLibPINVOKE.CNWRace_GetRaceConstant(swigCPtr), false);
  }

  public void SetRaceConstant(CExoString str) {
    NWN2RulesLibPINVOKE.CNWRace_SetRaceConstant(swigCPtr, CExoString.getCPtr(str));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Feat IDs are ushort, the same type IsFirstLevelGrantedFeat takes for nFeat.
  /// </summary>
  public ushort GetFavoredEnemyFeat() {
    return NWN2RulesLibPINVOKE.CNWRace_GetFavoredEnemyFeat(swigCPtr);
  }

  public void SetFavoredEnemyFeat(ushort nFeatID) {
    NWN2RulesLibPINVOKE.CNWRace_SetFavoredEnemyFeat(swigCPtr, nFeatID);
  }

  public ushort GetImprovedFavoredEnemyFeat() {
    return NWN2RulesLibPINVOKE.CNWRace_GetImprovedFavoredEnemyFeat(swigCPtr);
  }

  public void SetImprovedFavoredEnemyFeat(ushort nFeatID) {
    NWN2RulesLibPINVOKE.CNWRace_SetImprovedFavoredEnemyFeat(swigCPtr, nFeatID);
  }

  public ushort GetFavoredPowerAttackFeat() {
    return NWN2RulesLibPINVOKE.CNWRace_GetFavoredPowerAttackFeat(swigCPtr);
  }

  public void SetFavoredPowerAttackFeat(ushort nFeatID) {
    NWN2RulesLibPINVOKE.CNWRace_SetFavoredPowerAttackFeat(swigCPtr, nFeatID);
  }

  public ushort GetIgnoreCritImmunityFeat() {
    return NWN2RulesLibPINVOKE.CNWRace_GetIgnoreCritImmunityFeat(swigCPtr);
  }

  public void SetIgnoreCritImmunityFeat(ushort nFeatID) {
    NWN2RulesLibPINVOKE.CNWRace_SetIgnoreCritImmunityFeat(swigCPtr, nFeatID);
  }

  /// <summary>
  /// Members count up from 0 in order, from DWARF at 0 to GRAYORC at 32. INVALID_RACE is pinned to
  /// -1.
  /// </summary>
  public enum RACE_TYPE {
    DWARF,
    ELF,
    GNOME,
    HALFLING,
    HALFELF,
    HALFORC,
    HUMAN,
    ABERRATION,
    ANIMAL,
    BEAST,
    CONSTRUCT,
    DRAGON,
    HUMANOID_GOBLINOID,
    HUMANOID_MONSTROUS,
    HUMANOID_ORC,
    HUMANOID_REPTILIAN,
    ELEMENTAL,
    FEY,
    GIANT,
    MAGICAL_BEAST,
    OUTSIDER,
    PLANETOUCHED,
    /// <summary>
    /// The placeholder entries hold their positions. Removing DELETED_002 would shift SHAPECHANGER
    /// from 23 to 22, along with every later value.
    /// </summary>
    DELETED_002,
    SHAPECHANGER,
    UNDEAD,
    VERMIN,
    DELETED_003,
    DELETED_004,
    DELETED_005,
    OOZE,
    INCORPOREAL,
    YUANTI,
    GRAYORC,
    /// <summary>
    /// Equals the count of entries before it, which is 33. It can serve as an exclusive upper bound
    /// when looping over race IDs.
    /// </summary>
    NUMBER_OF_RACES,
    INVALID_RACE = -1
  }

}

}
