/*
 * Wraps a native spell record for managed code. It holds a native pointer and an ownership flag,
 * offers a public constructor that builds a new owned native spell from an application handle, and
 * forwards many accessors to NWN2RulesLibPINVOKE. Apart from Invalidate, SetMissing,
 * SetTargetingUI and SetIsCastableOnDeadObjects, the instance members return values such as
 * per-class levels, timings, visuals, sounds, counterspells and feat IDs. String and resource
 * results come back either as owned wrappers (the name and description text) or as non-owning
 * views, and some pointer results that may be zero come back as null. Static helpers convert
 * target flags, object types and range types without an instance.
 */
namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

public class CNWSpell : IDisposable {
  /// <summary>
  /// Keeps this wrapper reachable during native calls that use the pointer. It becomes a zero
  /// handle after disposal.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// When false, the native spell belongs to other code. Wrappers made by GetSubRadialSpellPtr are
  /// created this way.
  /// </summary>
  protected bool swigCMemOwn;

  internal CNWSpell(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null spell gives a zero handle, so callers can pass null through to native code.
  /// </summary>
  internal static HandleRef getCPtr(CNWSpell obj) {
    return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Ownership moves to the caller. Clearing the flag first makes Dispose skip the native delete,
  /// and the wrapper is left empty. It throws if this wrapper never owned the spell.
  /// </summary>
  internal static HandleRef swigRelease(CNWSpell obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new global::System.ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, global::System.IntPtr.Zero);
    }
  }

  ~CNWSpell() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Guarded by the instance lock and the zero check, so the native delete runs at most once and
  /// only for an owned spell.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_CNWSpell(swigCPtr);
        }
        swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Creates a new native spell from the given application handle and owns it. A null pApp reaches
  /// native code as a zero handle through getCPtr.
  /// </summary>
  public CNWSpell(SWIGTYPE_p_CBaseExoApp pApp) : this(NWN2RulesLibPINVOKE.new_CNWSpell(SWIGTYPE_p_CBaseExoApp.getCPtr(pApp)), true) {
  }

  /// <summary>
  /// The status comes back as a raw native int, not a bool.
  /// </summary>
  public int IsValid() {
    int ret = NWN2RulesLibPINVOKE.CNWSpell_IsValid(swigCPtr);
    return ret;
  }

  public void Invalidate() {
    NWN2RulesLibPINVOKE.CNWSpell_Invalidate(swigCPtr);
  }

  public int IsMissing() {
    int ret = NWN2RulesLibPINVOKE.CNWSpell_IsMissing(swigCPtr);
    return ret;
  }

  public void SetMissing() {
    NWN2RulesLibPINVOKE.CNWSpell_SetMissing(swigCPtr);
  }

  /// <summary>
  /// This is a non-owning string view, so disposing it frees nothing.
  /// </summary>
  public CExoString GetSpellLabel() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWSpell_GetSpellLabel(swigCPtr), false);
    return ret;
  }

  public int GetSpellName() {
    int ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellName(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The description reference is returned as uint while GetSpellName returns int, so comparisons
  /// between the two must allow for the different signedness.
  /// </summary>
  public uint GetSpellDescription() {
    uint ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellDescription(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The result is owned: each call yields a new wrapper that frees its native string when
  /// disposed.
  /// </summary>
  public CExoString GetSpellNameText() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWSpell_GetSpellNameText(swigCPtr), true);
    return ret;
  }

  public CExoString GetSpellDescriptionText() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWSpell_GetSpellDescriptionText(swigCPtr), true);
    return ret;
  }

  /// <summary>
  /// The resource wrapper does not own the native value it points to.
  /// </summary>
  public SWIGTYPE_p_CResRef GetSpellIcon() {
    SWIGTYPE_p_CResRef ret = new SWIGTYPE_p_CResRef(NWN2RulesLibPINVOKE.CNWSpell_GetSpellIcon(swigCPtr), false);
    return ret;
  }

  public CExoString GetSpellSchoolString() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWSpell_GetSpellSchoolString(swigCPtr), false);
    return ret;
  }

  /// <summary>
  /// The school comes back as a byte code. GetSpellSchoolString returns it separately as a
  /// non-owning string.
  /// </summary>
  public byte GetSpellSchool() {
    byte ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellSchool(swigCPtr);
    return ret;
  }

  public byte GetSpellRangeType() {
    byte ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellRangeType(swigCPtr);
    return ret;
  }

  public CExoString GetSpellComponent() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWSpell_GetSpellComponent(swigCPtr), false);
    return ret;
  }

  public int GetSpellHasVerbalComponent() {
    int ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellHasVerbalComponent(swigCPtr);
    return ret;
  }

  public int GetSpellHasSomaticComponent() {
    int ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellHasSomaticComponent(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The target type is a ushort. GetObjectTypeForSpellTargetFlag below accepts a value of this
  /// type.
  /// </summary>
  public ushort GetSpellTargetType() {
    ushort ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellTargetType(swigCPtr);
    return ret;
  }

  public CExoString GetSpellImpactScript() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWSpell_GetSpellImpactScript(swigCPtr), false);
    return ret;
  }

  /// <summary>
  /// The class is passed as a byte, so only values 0 to 255 can be expressed. The class-named
  /// getters that follow take no argument.
  /// </summary>
  public byte GetSpellLevel(byte nClass) {
    byte ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellLevel(swigCPtr, nClass);
    return ret;
  }

  public byte GetSpellBardLevel() {
    byte ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellBardLevel(swigCPtr);
    return ret;
  }

  public byte GetSpellClericLevel() {
    byte ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellClericLevel(swigCPtr);
    return ret;
  }

  public byte GetSpellDruidLevel() {
    byte ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellDruidLevel(swigCPtr);
    return ret;
  }

  public byte GetSpellPaladinLevel() {
    byte ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellPaladinLevel(swigCPtr);
    return ret;
  }

  public byte GetSpellRangerLevel() {
    byte ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellRangerLevel(swigCPtr);
    return ret;
  }

  public byte GetSpellSorcererLevel() {
    byte ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellSorcererLevel(swigCPtr);
    return ret;
  }

  public byte GetSpellWizardLevel() {
    byte ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellWizardLevel(swigCPtr);
    return ret;
  }

  public byte GetSpellWarlockLevel() {
    byte ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellWarlockLevel(swigCPtr);
    return ret;
  }

  public byte GetSpellInnateLevel() {
    byte ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellInnateLevel(swigCPtr);
    return ret;
  }

  public int GetIsStandardSpell() {
    int ret = NWN2RulesLibPINVOKE.CNWSpell_GetIsStandardSpell(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The conjure time is returned as uint, the same width as GetSpellCastTime.
  /// </summary>
  public uint GetSpellConjureTime() {
    uint ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellConjureTime(swigCPtr);
    return ret;
  }

  public ushort GetSpellConjureAnimation() {
    ushort ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellConjureAnimation(swigCPtr);
    return ret;
  }

  public SWIGTYPE_p_CResRef GetSpellConjureSoundMale() {
    SWIGTYPE_p_CResRef ret = new SWIGTYPE_p_CResRef(NWN2RulesLibPINVOKE.CNWSpell_GetSpellConjureSoundMale(swigCPtr), false);
    return ret;
  }

  public SWIGTYPE_p_CResRef GetSpellConjureSoundFemale() {
    SWIGTYPE_p_CResRef ret = new SWIGTYPE_p_CResRef(NWN2RulesLibPINVOKE.CNWSpell_GetSpellConjureSoundFemale(swigCPtr), false);
    return ret;
  }

  public SWIGTYPE_p_CResRef GetSpellConjureSoundVFX() {
    SWIGTYPE_p_CResRef ret = new SWIGTYPE_p_CResRef(NWN2RulesLibPINVOKE.CNWSpell_GetSpellConjureSoundVFX(swigCPtr), false);
    return ret;
  }

  public CExoString GetSpellConjureSoundOverride() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWSpell_GetSpellConjureSoundOverride(swigCPtr), false);
    return ret;
  }

  /// <summary>
  /// This always wraps the returned pointer, even a zero one, unlike GetSpellConjureVisuals, which
  /// maps zero to null. nIdx is forwarded with no range check here.
  /// </summary>
  public SWIGTYPE_p_CResRef GetSpellConjureVisual(int nIdx) {
    SWIGTYPE_p_CResRef ret = new SWIGTYPE_p_CResRef(NWN2RulesLibPINVOKE.CNWSpell_GetSpellConjureVisual(swigCPtr, nIdx), false);
    return ret;
  }

  /// <summary>
  /// Returns null when native code gives a zero pointer. Otherwise it returns a non-owning wrapper.
  /// </summary>
  public SWIGTYPE_p_CResRef GetSpellConjureVisuals() {
    global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CNWSpell_GetSpellConjureVisuals(swigCPtr);
    SWIGTYPE_p_CResRef ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_CResRef(cPtr, false);
    return ret;
  }

  public SWIGTYPE_p_CResRef GetSpellLowConjureVisuals() {
    global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CNWSpell_GetSpellLowConjureVisuals(swigCPtr);
    SWIGTYPE_p_CResRef ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_CResRef(cPtr, false);
    return ret;
  }

  public uint GetSpellCastTime() {
    uint ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellCastTime(swigCPtr);
    return ret;
  }

  public ushort GetSpellCastAnimation() {
    ushort ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellCastAnimation(swigCPtr);
    return ret;
  }

  /// <summary>
  /// This wraps whatever pointer comes back for nIdx, with no managed range check and no null
  /// mapping.
  /// </summary>
  public SWIGTYPE_p_CResRef GetSpellCastVisual(int nIdx) {
    SWIGTYPE_p_CResRef ret = new SWIGTYPE_p_CResRef(NWN2RulesLibPINVOKE.CNWSpell_GetSpellCastVisual(swigCPtr, nIdx), false);
    return ret;
  }

  /// <summary>
  /// A zero native pointer becomes null, so callers must check the result before using it.
  /// </summary>
  public SWIGTYPE_p_CResRef GetSpellCastVisuals() {
    global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CNWSpell_GetSpellCastVisuals(swigCPtr);
    SWIGTYPE_p_CResRef ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_CResRef(cPtr, false);
    return ret;
  }

  public SWIGTYPE_p_CResRef GetSpellLowCastVisuals() {
    global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CNWSpell_GetSpellLowCastVisuals(swigCPtr);
    SWIGTYPE_p_CResRef ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_CResRef(cPtr, false);
    return ret;
  }

  public SWIGTYPE_p_CResRef GetSpellCastSound() {
    SWIGTYPE_p_CResRef ret = new SWIGTYPE_p_CResRef(NWN2RulesLibPINVOKE.CNWSpell_GetSpellCastSound(swigCPtr), false);
    return ret;
  }

  /// <summary>
  /// Returns the raw native int, while GetHasProjectile is reported separately.
  /// </summary>
  public int GetSpellProjectileSpawn() {
    int ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellProjectileSpawn(swigCPtr);
    return ret;
  }

  public SWIGTYPE_p_CResRef GetSpellProjectileModel() {
    SWIGTYPE_p_CResRef ret = new SWIGTYPE_p_CResRef(NWN2RulesLibPINVOKE.CNWSpell_GetSpellProjectileModel(swigCPtr), false);
    return ret;
  }

  public CExoString GetSpellProjectileSEF() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWSpell_GetSpellProjectileSEF(swigCPtr), false);
    return ret;
  }

  public CExoString GetSpellLowProjectileSEF() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWSpell_GetSpellLowProjectileSEF(swigCPtr), false);
    return ret;
  }

  public uint GetSpellProjectileType() {
    uint ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellProjectileType(swigCPtr);
    return ret;
  }

  public SWIGTYPE_p_CResRef GetSpellProjectileSound() {
    SWIGTYPE_p_CResRef ret = new SWIGTYPE_p_CResRef(NWN2RulesLibPINVOKE.CNWSpell_GetSpellProjectileSound(swigCPtr), false);
    return ret;
  }

  public byte GetSpellProjectileOrientationType() {
    byte ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellProjectileOrientationType(swigCPtr);
    return ret;
  }

  public byte GetSpellProjectileSpawnPoint() {
    byte ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellProjectileSpawnPoint(swigCPtr);
    return ret;
  }

  public CExoString GetSpellImpactSEF() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWSpell_GetSpellImpactSEF(swigCPtr), false);
    return ret;
  }

  public CExoString GetSpellLowImpactSEF() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWSpell_GetSpellLowImpactSEF(swigCPtr), false);
    return ret;
  }

  public byte GetSpellImmunityType() {
    byte ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellImmunityType(swigCPtr);
    return ret;
  }

  public byte GetSpellImmunityItem() {
    byte ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellImmunityItem(swigCPtr);
    return ret;
  }

  public int GetTalentCategory() {
    int ret = NWN2RulesLibPINVOKE.CNWSpell_GetTalentCategory(swigCPtr);
    return ret;
  }

  public int GetTalentMaxCR() {
    int ret = NWN2RulesLibPINVOKE.CNWSpell_GetTalentMaxCR(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Returns a ushort value for the sub-radial slot. GetSubRadialSpellPtr returns a spell wrapper
  /// for the same byte index.
  /// </summary>
  public ushort GetSubRadialSpell(byte nIndex) {
    ushort ret = NWN2RulesLibPINVOKE.CNWSpell_GetSubRadialSpell(swigCPtr, nIndex);
    return ret;
  }

  /// <summary>
  /// Returns null for a zero pointer. Otherwise it returns a non-owning CNWSpell, so disposing it
  /// never deletes the sub-spell.
  /// </summary>
  public CNWSpell GetSubRadialSpellPtr(byte nIndex) {
    global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CNWSpell_GetSubRadialSpellPtr(swigCPtr, nIndex);
    CNWSpell ret = (cPtr == global::System.IntPtr.Zero) ? null : new CNWSpell(cPtr, false);
    return ret;
  }

  /// <summary>
  /// The count is a byte, matching the byte index taken by both sub-radial getters.
  /// </summary>
  public byte GetSubRadialSpellCount() {
    byte ret = NWN2RulesLibPINVOKE.CNWSpell_GetSubRadialSpellCount(swigCPtr);
    return ret;
  }

  public int GetSpellUseConcentration() {
    int ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellUseConcentration(swigCPtr);
    return ret;
  }

  public uint GetSpellMasterSpell() {
    uint ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellMasterSpell(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Both counterspell values come back as uint and are not converted on the managed side.
  /// </summary>
  public uint GetCounterSpell1() {
    uint ret = NWN2RulesLibPINVOKE.CNWSpell_GetCounterSpell1(swigCPtr);
    return ret;
  }

  public uint GetCounterSpell2() {
    uint ret = NWN2RulesLibPINVOKE.CNWSpell_GetCounterSpell2(swigCPtr);
    return ret;
  }

  public byte GetUserType() {
    byte ret = NWN2RulesLibPINVOKE.CNWSpell_GetUserType(swigCPtr);
    return ret;
  }

  public int GetSpontaneouslyCastable() {
    int ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpontaneouslyCastable(swigCPtr);
    return ret;
  }

  public byte GetSpontaneouslyCastableClassReq() {
    byte ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpontaneouslyCastableClassReq(swigCPtr);
    return ret;
  }

  /// <summary>
  /// nMetaType is forwarded unchanged, and the int result is the raw native answer.
  /// </summary>
  public int GetMetamagicAllowed(uint nMetaType) {
    int ret = NWN2RulesLibPINVOKE.CNWSpell_GetMetamagicAllowed(swigCPtr, nMetaType);
    return ret;
  }

  public uint GetAsMetamagic() {
    uint ret = NWN2RulesLibPINVOKE.CNWSpell_GetAsMetamagic(swigCPtr);
    return ret;
  }

  public uint GetAltMessage() {
    uint ret = NWN2RulesLibPINVOKE.CNWSpell_GetAltMessage(swigCPtr);
    return ret;
  }

  public int GetIsEldritchInvocation() {
    int ret = NWN2RulesLibPINVOKE.CNWSpell_GetIsEldritchInvocation(swigCPtr);
    return ret;
  }

  public int GetIsEldritchShape() {
    int ret = NWN2RulesLibPINVOKE.CNWSpell_GetIsEldritchShape(swigCPtr);
    return ret;
  }

  public int GetIsEldritchEssence() {
    int ret = NWN2RulesLibPINVOKE.CNWSpell_GetIsEldritchEssence(swigCPtr);
    return ret;
  }

  public int GetSpellHostile() {
    int ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellHostile(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The raw int is returned unchanged. GetSpellFeatID and GetSpellSubFeatID return ushort values
  /// instead.
  /// </summary>
  public int GetSpellFeatRaw() {
    int ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellFeatRaw(swigCPtr);
    return ret;
  }

  public ushort GetSpellFeatID() {
    ushort ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellFeatID(swigCPtr);
    return ret;
  }

  public ushort GetSpellSubFeatID() {
    ushort ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellSubFeatID(swigCPtr);
    return ret;
  }

  public int GetSpellHasSubFeatID() {
    int ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellHasSubFeatID(swigCPtr);
    return ret;
  }

  public int GetHasProjectile() {
    int ret = NWN2RulesLibPINVOKE.CNWSpell_GetHasProjectile(swigCPtr);
    return ret;
  }

  /// <summary>
  /// This is static, so it needs no spell instance and uses no wrapper state. It takes a ushort and
  /// returns a byte, the opposite types of GetSpellTargetFlagForObjectType.
  /// </summary>
  public static byte GetObjectTypeForSpellTargetFlag(ushort nTargetType) {
    byte ret = NWN2RulesLibPINVOKE.CNWSpell_GetObjectTypeForSpellTargetFlag(nTargetType);
    return ret;
  }

  public static ushort GetSpellTargetFlagForObjectType(byte nObjectType) {
    ushort ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellTargetFlagForObjectType(nObjectType);
    return ret;
  }

  /// <summary>
  /// One of the few instance members with a setter. The byte is passed both ways unchanged.
  /// </summary>
  public byte GetTargetingUI() {
    byte ret = NWN2RulesLibPINVOKE.CNWSpell_GetTargetingUI(swigCPtr);
    return ret;
  }

  public void SetTargetingUI(byte nUI) {
    NWN2RulesLibPINVOKE.CNWSpell_SetTargetingUI(swigCPtr, nUI);
  }

  /// <summary>
  /// The distance comes back as a float, while GetSpellRangeType gives the byte range type.
  /// </summary>
  public float GetSpellRangeDistance() {
    float ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellRangeDistance(swigCPtr);
    return ret;
  }

  /// <summary>
  /// This is static. The bool result is marshaled directly from native code.
  /// </summary>
  public static bool IsSpellRangeTypeValid(byte nSpellRange) {
    bool ret = NWN2RulesLibPINVOKE.CNWSpell_IsSpellRangeTypeValid(nSpellRange);
    return ret;
  }

  /// <summary>
  /// A null string becomes a zero handle. Any exception the native call left pending is rethrown
  /// before the byte is returned, so a returned value means none was pending.
  /// </summary>
  public static byte GetSpellRangeTypeFromString(CExoString sRangeStr) {
    byte ret = NWN2RulesLibPINVOKE.CNWSpell_GetSpellRangeTypeFromString(CExoString.getCPtr(sRangeStr));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This uses bool in both directions, unlike most flags here, which are raw ints.
  /// </summary>
  public bool GetIsCastableOnDeadObjects() {
    bool ret = NWN2RulesLibPINVOKE.CNWSpell_GetIsCastableOnDeadObjects(swigCPtr);
    return ret;
  }

  public void SetIsCastableOnDeadObjects(bool b) {
    NWN2RulesLibPINVOKE.CNWSpell_SetIsCastableOnDeadObjects(swigCPtr, b);
  }

  /// <summary>
  /// Read once from native code when this class's static fields initialize, and fixed after that.
  /// It can be read without a spell instance.
  /// </summary>
  public static readonly int nNUM_SPELL_VISUALS_PER_SPELL = NWN2RulesLibPINVOKE.CNWSpell_nNUM_SPELL_VISUALS_PER_SPELL_get();

}

}
