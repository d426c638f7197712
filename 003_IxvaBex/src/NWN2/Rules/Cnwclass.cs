/*
 * Wraps one native class-rules object behind a managed handle and forwards each public accessor to
 * a platform-invoke entry point, passing that handle as the first argument. A wrapper made through
 * the public constructor owns the native object. One made internally from an existing pointer may
 * instead be a view of an object owned elsewhere, and an ownership flag decides whether disposal
 * deletes it. String results come back as CExoString wrappers whose ownership flag differs from
 * call to call. String-taking calls check for an exception recorded on the native side and rethrow
 * it after the call returns. Read-only static bytes named after classes are fetched from the
 * native library when the type initializes.
 */
namespace IxvaBex.NWN2.Rules {
using System;
using System.Runtime.InteropServices;

public class CNWClass : IDisposable {
  /// <summary>
  /// Native address paired with this wrapper. HandleRef keeps the wrapper reachable until a native
  /// call that uses it returns, so the finalizer cannot delete the object mid-call. It is replaced
  /// by a zero handle on disposal, and every later forwarded call passes that zero handle.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only while this wrapper is responsible for deleting the native object. Both swigRelease
  /// and Dispose clear it, so the delete is attempted at most once.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// Wraps an existing native pointer without allocating anything. Passing false makes the wrapper
  /// a view: Dispose then only forgets the pointer and never deletes it.
  /// </summary>
  internal CNWClass(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Turns a possibly null wrapper into the handle a native call expects. Null maps to a zero
  /// handle, so the native side receives a null pointer instead of this method throwing
  /// NullReferenceException.
  /// </summary>
  internal static HandleRef getCPtr(CNWClass obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Hands ownership of the native object to the caller. It returns the raw handle and leaves this
  /// wrapper disposed, with a zero handle and no ownership.
  /// </summary>
  internal static HandleRef swigRelease(CNWClass obj) {
    if (obj != null) {
      // Releasing a view would let two parties believe they may delete the same object, so the
      // call is refused with an exception and the wrapper is left unchanged.
      if (!obj.swigCMemOwn)
        throw new ApplicationException("Cannot release ownership as memory is not owned");
      // Captured before Dispose, because Dispose overwrites swigCPtr with a zero handle.
      HandleRef ptr = obj.swigCPtr;
      // Cleared first so the Dispose call below skips the native delete and only detaches the
      // pointer.
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      // Null input yields a zero handle rather than an exception, matching getCPtr.
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization. An owned
  /// native object is then deleted on the finalizer thread.
  /// </summary>
  ~CNWClass() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // Reached only after the native release succeeds. If Dispose(true) throws, finalization stays
    // registered as a fallback.
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The disposing argument is never consulted, so the explicit and finalizer paths do identical
  /// work. Locking on this serializes concurrent Dispose calls, and the zero-handle check turns the
  /// second and later calls into no-ops.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Cleared before the delete call. If the delete throws, a later Dispose sees a
          // non-owning wrapper with a live handle, skips the delete and just zeroes the handle, so
          // the object is never deleted twice.
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_CNWClass(swigCPtr);
        }
        // Zeroed whether or not this wrapper owned the object, so a view also stops pointing at
        // memory it may outlive.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Allocates a fresh native object bound to the given application object and marks it owned
  /// (true). Dispose or the finalizer therefore deletes it.
  /// </summary>
  public CNWClass(SWIGTYPE_p_CBaseExoApp pApp) : this(NWN2RulesLibPINVOKE.new_CNWClass(SWIGTYPE_p_CBaseExoApp.getCPtr(pApp)), true) {
  }

  /// <summary>
  /// The class identity is an int here, while the CCLASS constants below are bytes; a byte widens
  /// implicitly when passed in.
  /// </summary>
  public void SetClassID(int nValue) {
    NWN2RulesLibPINVOKE.CNWClass_SetClassID(swigCPtr, nValue);
  }

  /// <summary>
  /// Name, lower-case name and plural name are set and read as uint values, not strings. Their text
  /// form comes only from the matching Get*Text methods.
  /// </summary>
  public void SetName(uint nValue) {
    NWN2RulesLibPINVOKE.CNWClass_SetName(swigCPtr, nValue);
  }

  public void SetNameLower(uint nValue) {
    NWN2RulesLibPINVOKE.CNWClass_SetNameLower(swigCPtr, nValue);
  }

  public void SetNamePlural(uint nValue) {
    NWN2RulesLibPINVOKE.CNWClass_SetNamePlural(swigCPtr, nValue);
  }

  public int GetClassID() {
    int ret = NWN2RulesLibPINVOKE.CNWClass_GetClassID(swigCPtr);
    return ret;
  }

  public uint GetName() {
    uint ret = NWN2RulesLibPINVOKE.CNWClass_GetName(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Builds the CExoString with true as its ownership flag, the same flag this class's own
  /// constructor takes for owned objects. Each call produces a separate wrapper, and the caller is
  /// responsible for disposing it.
  /// </summary>
  public CExoString GetNameText() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWClass_GetNameText(swigCPtr), true);
    return ret;
  }

  public uint GetNameLower() {
    uint ret = NWN2RulesLibPINVOKE.CNWClass_GetNameLower(swigCPtr);
    return ret;
  }

  public CExoString GetNameLowerText() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWClass_GetNameLowerText(swigCPtr), true);
    return ret;
  }

  public uint GetNamePlural() {
    uint ret = NWN2RulesLibPINVOKE.CNWClass_GetNamePlural(swigCPtr);
    return ret;
  }

  public CExoString GetNamePluralText() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWClass_GetNamePluralText(swigCPtr), true);
    return ret;
  }

  /// <summary>
  /// Unlike the *Text getters, the icon wrapper is built with ownership false. Disposing it does
  /// not free the native string, whose storage is managed elsewhere.
  /// </summary>
  public CExoString GetIcon() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWClass_GetIcon(swigCPtr), false);
    return ret;
  }

  public void SetIcon(CExoString sValue) {
    NWN2RulesLibPINVOKE.CNWClass_SetIcon(swigCPtr, CExoString.getCPtr(sValue));
    // The native side only records a failure during the call. This check rethrows it as a managed
    // exception afterwards, so the setter can throw even though the native call returned normally.
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public CExoString GetBorderedIcon() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWClass_GetBorderedIcon(swigCPtr), false);
    return ret;
  }

  public void SetBorderedIcon(CExoString sValue) {
    NWN2RulesLibPINVOKE.CNWClass_SetBorderedIcon(swigCPtr, CExoString.getCPtr(sValue));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetDescription(uint nValue) {
    NWN2RulesLibPINVOKE.CNWClass_SetDescription(swigCPtr, nValue);
  }

  public uint GetDescription() {
    uint ret = NWN2RulesLibPINVOKE.CNWClass_GetDescription(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Built with ownership true, like GetNameText, whereas GetDescription returns only the uint
  /// value.
  /// </summary>
  public CExoString GetDescriptionText() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWClass_GetDescriptionText(swigCPtr), true);
    return ret;
  }

  /// <summary>
  /// Levels are passed as bytes, so callers cannot exceed 255. No other range check is made on this
  /// side.
  /// </summary>
  public byte GetAttackBonus(byte nLevel) {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetAttackBonus(swigCPtr, nLevel);
    return ret;
  }

  public byte GetBonusFeats(byte nLevel) {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetBonusFeats(swigCPtr, nLevel);
    return ret;
  }

  public byte GetBonusNormalFeats(byte nLevel) {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetBonusNormalFeats(swigCPtr, nLevel);
    return ret;
  }

  public byte GetSkillPointBase() {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetSkillPointBase(swigCPtr);
    return ret;
  }

  public void SetSkillPointBase(byte nBase) {
    NWN2RulesLibPINVOKE.CNWClass_SetSkillPointBase(swigCPtr, nBase);
  }

  /// <summary>
  /// nIsClassSkill is an int flag rather than a bool, matching how this wrapper returns its own
  /// yes/no results as int.
  /// </summary>
  public int GetSkillCost(ushort nSkill, int nIsClassSkill) {
    int ret = NWN2RulesLibPINVOKE.CNWClass_GetSkillCost(swigCPtr, nSkill, nIsClassSkill);
    return ret;
  }

  public byte GetFortSaveBonus(byte nLevel) {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetFortSaveBonus(swigCPtr, nLevel);
    return ret;
  }

  public byte GetRefSaveBonus(byte nLevel) {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetRefSaveBonus(swigCPtr, nLevel);
    return ret;
  }

  public byte GetWillSaveBonus(byte nLevel) {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetWillSaveBonus(swigCPtr, nLevel);
    return ret;
  }

  /// <summary>
  /// Takes a saving-throw selector together with a level in one call. The separate Fort, Ref and
  /// Will getters above take only the level.
  /// </summary>
  public byte GetSaveBonus(byte eSavingThrow, byte nLevel) {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetSaveBonus(swigCPtr, eSavingThrow, nLevel);
    return ret;
  }

  public byte GetSpellGain(byte nCharacterLevel, byte nSpellLevel) {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetSpellGain(swigCPtr, nCharacterLevel, nSpellLevel);
    return ret;
  }

  public byte GetSpellsKnownPerLevel(byte nLevel, byte nSpellLevel) {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetSpellsKnownPerLevel(swigCPtr, nLevel, nSpellLevel);
    return ret;
  }

  /// <summary>
  /// Each Load*Table method passes a table name across and, like the string setters, rethrows any
  /// exception the native side recorded. Nothing on this side enforces an order between these
  /// loaders and the level-indexed getters above.
  /// </summary>
  public void LoadAttackBonusTable(CExoString sTable) {
    NWN2RulesLibPINVOKE.CNWClass_LoadAttackBonusTable(swigCPtr, CExoString.getCPtr(sTable));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The only loader that also passes a CNWRules handle along with the table name.
  /// </summary>
  public void LoadFeatsTable(CExoString sTable, CNWRules pRules) {
    NWN2RulesLibPINVOKE.CNWClass_LoadFeatsTable(swigCPtr, CExoString.getCPtr(sTable), CNWRules.getCPtr(pRules));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public void LoadSavingThrowTable(CExoString sTable) {
    NWN2RulesLibPINVOKE.CNWClass_LoadSavingThrowTable(swigCPtr, CExoString.getCPtr(sTable));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public void LoadSkillsTable(CExoString sTable) {
    NWN2RulesLibPINVOKE.CNWClass_LoadSkillsTable(swigCPtr, CExoString.getCPtr(sTable));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public void LoadBonusFeatsTable(CExoString sTable) {
    NWN2RulesLibPINVOKE.CNWClass_LoadBonusFeatsTable(swigCPtr, CExoString.getCPtr(sTable));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public void LoadSpellGainTable(CExoString sTable) {
    NWN2RulesLibPINVOKE.CNWClass_LoadSpellGainTable(swigCPtr, CExoString.getCPtr(sTable));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public void LoadSpellKnownTable(CExoString sTable) {
    NWN2RulesLibPINVOKE.CNWClass_LoadSpellKnownTable(swigCPtr, CExoString.getCPtr(sTable));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public void LoadBonusSpellcasterLevelTable(CExoString sTable) {
    NWN2RulesLibPINVOKE.CNWClass_LoadBonusSpellcasterLevelTable(swigCPtr, CExoString.getCPtr(sTable));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public void LoadBonusCasterFeatByClassMap(CExoString sTable) {
    NWN2RulesLibPINVOKE.CNWClass_LoadBonusCasterFeatByClassMap(swigCPtr, CExoString.getCPtr(sTable));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public void LoadSpontaneousConversionTable(CExoString sTable) {
    NWN2RulesLibPINVOKE.CNWClass_LoadSpontaneousConversionTable(swigCPtr, CExoString.getCPtr(sTable));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Yes/no queries return the native int unchanged, without converting it to bool.
  /// </summary>
  public int IsSkillUseable(ushort nSkill) {
    int ret = NWN2RulesLibPINVOKE.CNWClass_IsSkillUseable(swigCPtr, nSkill);
    return ret;
  }

  /// <summary>
  /// Fills a caller-supplied native array rather than returning one. Unlike the string-taking
  /// methods, it does not check for a pending native exception afterwards.
  /// </summary>
  public void GetClassSkills(SWIGTYPE_p_NWN2_DynamicArrayT_unsigned_short_t pSkills) {
    NWN2RulesLibPINVOKE.CNWClass_GetClassSkills(swigCPtr, SWIGTYPE_p_NWN2_DynamicArrayT_unsigned_short_t.getCPtr(pSkills));
  }

  public int IsSkillClassSkill(ushort nSkill) {
    int ret = NWN2RulesLibPINVOKE.CNWClass_IsSkillClassSkill(swigCPtr, nSkill);
    return ret;
  }

  public int IsPlayerClass() {
    int ret = NWN2RulesLibPINVOKE.CNWClass_IsPlayerClass(swigCPtr);
    return ret;
  }

  public void SetIsPlayerClass(int bIsIt) {
    NWN2RulesLibPINVOKE.CNWClass_SetIsPlayerClass(swigCPtr, bIsIt);
  }

  public int IsSpellCasterClass() {
    int ret = NWN2RulesLibPINVOKE.CNWClass_IsSpellCasterClass(swigCPtr);
    return ret;
  }

  public void SetIsSpellCasterClass(int bSpellCasterClass) {
    NWN2RulesLibPINVOKE.CNWClass_SetIsSpellCasterClass(swigCPtr, bSpellCasterClass);
  }

  public byte GetClassAlignRestrictions() {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetClassAlignRestrictions(swigCPtr);
    return ret;
  }

  public void SetClassAlignRestrictions(byte nValue) {
    NWN2RulesLibPINVOKE.CNWClass_SetClassAlignRestrictions(swigCPtr, nValue);
  }

  public byte GetClassAlignRestrictionType() {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetClassAlignRestrictionType(swigCPtr);
    return ret;
  }

  public void SetClassAlignRestrictionType(byte nValue) {
    NWN2RulesLibPINVOKE.CNWClass_SetClassAlignRestrictionType(swigCPtr, nValue);
  }

  /// <summary>
  /// The reversed flag is an int in both setter and getter, while the restriction value and type
  /// above are bytes.
  /// </summary>
  public void SetClassAlignRestrictReversed(int b) {
    NWN2RulesLibPINVOKE.CNWClass_SetClassAlignRestrictReversed(swigCPtr, b);
  }

  public int GetClassAlignRestrictReversed() {
    int ret = NWN2RulesLibPINVOKE.CNWClass_GetClassAlignRestrictReversed(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Takes good/evil and law/chaos as two separate byte values and returns an int result.
  /// </summary>
  public int GetIsAlignmentAllowed(byte nGoodEvilConst, byte nLawChaosConst) {
    int ret = NWN2RulesLibPINVOKE.CNWClass_GetIsAlignmentAllowed(swigCPtr, nGoodEvilConst, nLawChaosConst);
    return ret;
  }

  public int GetHasFixedSpellKnownTable() {
    int ret = NWN2RulesLibPINVOKE.CNWClass_GetHasFixedSpellKnownTable(swigCPtr);
    return ret;
  }

  public byte GetLevelFeatGranted(ushort nFeat) {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetLevelFeatGranted(swigCPtr, nFeat);
    return ret;
  }

  /// <summary>
  /// A zero pointer from the native call becomes null, so callers must null-check. Otherwise the
  /// feat wrapper is built with ownership false, and disposing it frees nothing.
  /// </summary>
  public CNWClass_Feat GetClassFeat(ushort nFeat) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWClass_GetClassFeat(swigCPtr, nFeat);
    CNWClass_Feat ret = (cPtr == IntPtr.Zero) ? null : new CNWClass_Feat(cPtr, false);
    return ret;
  }

  public ushort GetClassFeatTableSize() {
    ushort ret = NWN2RulesLibPINVOKE.CNWClass_GetClassFeatTableSize(swigCPtr);
    return ret;
  }

  public int IsBonusFeat(ushort nFeat) {
    int ret = NWN2RulesLibPINVOKE.CNWClass_IsBonusFeat(swigCPtr, nFeat);
    return ret;
  }

  public int IsNormalFeat(ushort nFeat) {
    int ret = NWN2RulesLibPINVOKE.CNWClass_IsNormalFeat(swigCPtr, nFeat);
    return ret;
  }

  /// <summary>
  /// The two pointer-wrapper arguments are handed to native code as raw pointers, so results may be
  /// written through them. The pending-exception check runs before ret is returned, so a recorded
  /// native error becomes a managed throw instead of a return value.
  /// </summary>
  public int IsGrantedFeat(ushort nFeat, SWIGTYPE_p_unsigned_char nLevelGranted, SWIGTYPE_p_unsigned_short nGrantedPrereq) {
    int ret = NWN2RulesLibPINVOKE.CNWClass_IsGrantedFeat(swigCPtr, nFeat, SWIGTYPE_p_unsigned_char.getCPtr(nLevelGranted), SWIGTYPE_p_unsigned_short.getCPtr(nGrantedPrereq));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int IsFeatUseable(ushort nFeat) {
    int ret = NWN2RulesLibPINVOKE.CNWClass_IsFeatUseable(swigCPtr, nFeat);
    return ret;
  }

  public byte GetLevelGranted(ushort nFeat) {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetLevelGranted(swigCPtr, nFeat);
    return ret;
  }

  /// <summary>
  /// The enum is cast to int for the native call, and any int value, named member or not, passes
  /// straight through.
  /// </summary>
  public void SetPrimaryAbility(ATTRIBUTE n) {
    NWN2RulesLibPINVOKE.CNWClass_SetPrimaryAbility(swigCPtr, (int)n);
  }

  public ATTRIBUTE GetPrimaryAbility() {
    // The cast back to ATTRIBUTE is unchecked. A native value with no named member yields an
    // unnamed enum value rather than an exception.
    ATTRIBUTE ret = (ATTRIBUTE)NWN2RulesLibPINVOKE.CNWClass_GetPrimaryAbility(swigCPtr);
    return ret;
  }

  public void SetRecommendedAbilityValue(byte nAbility, byte nValue) {
    NWN2RulesLibPINVOKE.CNWClass_SetRecommendedAbilityValue(swigCPtr, nAbility, nValue);
  }

  public byte GetRecommendedAbilityValue(byte nAbility) {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetRecommendedAbilityValue(swigCPtr, nAbility);
    return ret;
  }

  /// <summary>
  /// The effective CR is stored per level, keyed by a byte level, and read back through
  /// GetEffectiveCRForLevel.
  /// </summary>
  public void SetEffectiveCRForLevel(byte nLevel, byte nValue) {
    NWN2RulesLibPINVOKE.CNWClass_SetEffectiveCRForLevel(swigCPtr, nLevel, nValue);
  }

  public byte GetEffectiveCRForLevel(byte nLevel) {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetEffectiveCRForLevel(swigCPtr, nLevel);
    return ret;
  }

  public CExoString GetPreReqTable() {
    // Non-owning like GetIcon: disposing the returned wrapper leaves the native table-name string
    // alone.
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWClass_GetPreReqTable(swigCPtr), false);
    return ret;
  }

  public void SetPreReqTable(CExoString sTable) {
    NWN2RulesLibPINVOKE.CNWClass_SetPreReqTable(swigCPtr, CExoString.getCPtr(sTable));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetMaxLevel(byte nLevel) {
    NWN2RulesLibPINVOKE.CNWClass_SetMaxLevel(swigCPtr, nLevel);
  }

  public byte GetMaxLevel() {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetMaxLevel(swigCPtr);
    return ret;
  }

  public void SetXPPenalty(int b) {
    NWN2RulesLibPINVOKE.CNWClass_SetXPPenalty(swigCPtr, b);
  }

  public int GetXPPenalty() {
    int ret = NWN2RulesLibPINVOKE.CNWClass_GetXPPenalty(swigCPtr);
    return ret;
  }

  public void SetDefaultPackage(uint n) {
    NWN2RulesLibPINVOKE.CNWClass_SetDefaultPackage(swigCPtr, n);
  }

  public uint GetDefaultPackage() {
    uint ret = NWN2RulesLibPINVOKE.CNWClass_GetDefaultPackage(swigCPtr);
    return ret;
  }

  public byte GetArcSpellUsePerDayLevel() {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetArcSpellUsePerDayLevel(swigCPtr);
    return ret;
  }

  public void SetArcSpellUsePerDayLevel(byte n) {
    NWN2RulesLibPINVOKE.CNWClass_SetArcSpellUsePerDayLevel(swigCPtr, n);
  }

  public byte GetDivSpellUsePerDayLevel() {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetDivSpellUsePerDayLevel(swigCPtr);
    return ret;
  }

  public void SetDivSpellUsePerDayLevel(byte n) {
    NWN2RulesLibPINVOKE.CNWClass_SetDivSpellUsePerDayLevel(swigCPtr, n);
  }

  public void SetHasMemorizedSpells(int b) {
    NWN2RulesLibPINVOKE.CNWClass_SetHasMemorizedSpells(swigCPtr, b);
  }

  public int GetHasMemorizedSpells() {
    int ret = NWN2RulesLibPINVOKE.CNWClass_GetHasMemorizedSpells(swigCPtr);
    return ret;
  }

  public void SetHasArcaneSpells(int b) {
    NWN2RulesLibPINVOKE.CNWClass_SetHasArcaneSpells(swigCPtr, b);
  }

  public int GetHasArcaneSpells() {
    int ret = NWN2RulesLibPINVOKE.CNWClass_GetHasArcaneSpells(swigCPtr);
    return ret;
  }

  public void SetHasDivineSpells(int b) {
    NWN2RulesLibPINVOKE.CNWClass_SetHasDivineSpells(swigCPtr, b);
  }

  public int GetHasDivineSpells() {
    int ret = NWN2RulesLibPINVOKE.CNWClass_GetHasDivineSpells(swigCPtr);
    return ret;
  }

  public byte GetEpicLevel() {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetEpicLevel(swigCPtr);
    return ret;
  }

  public void SetEpicLevel(byte n) {
    NWN2RulesLibPINVOKE.CNWClass_SetEpicLevel(swigCPtr, n);
  }

  public void SetSpellAbility(ATTRIBUTE n) {
    NWN2RulesLibPINVOKE.CNWClass_SetSpellAbility(swigCPtr, (int)n);
  }

  /// <summary>
  /// Same unchecked int-to-enum cast as GetPrimaryAbility.
  /// </summary>
  public ATTRIBUTE GetSpellAbility() {
    ATTRIBUTE ret = (ATTRIBUTE)NWN2RulesLibPINVOKE.CNWClass_GetSpellAbility(swigCPtr);
    return ret;
  }

  public void SetHasAllSpellsKnown(int b) {
    NWN2RulesLibPINVOKE.CNWClass_SetHasAllSpellsKnown(swigCPtr, b);
  }

  public int GetHasAllSpellsKnown() {
    int ret = NWN2RulesLibPINVOKE.CNWClass_GetHasAllSpellsKnown(swigCPtr);
    return ret;
  }

  public void SetHasDomainSpells(int b) {
    NWN2RulesLibPINVOKE.CNWClass_SetHasDomainSpells(swigCPtr, b);
  }

  public int GetHasDomainSpells() {
    int ret = NWN2RulesLibPINVOKE.CNWClass_GetHasDomainSpells(swigCPtr);
    return ret;
  }

  public void SetHasSchool(int b) {
    NWN2RulesLibPINVOKE.CNWClass_SetHasSchool(swigCPtr, b);
  }

  public int GetHasSchool() {
    int ret = NWN2RulesLibPINVOKE.CNWClass_GetHasSchool(swigCPtr);
    return ret;
  }

  public void SetHasFamiliar(int b) {
    NWN2RulesLibPINVOKE.CNWClass_SetHasFamiliar(swigCPtr, b);
  }

  public int GetHasFamiliar() {
    int ret = NWN2RulesLibPINVOKE.CNWClass_GetHasFamiliar(swigCPtr);
    return ret;
  }

  public void SetHasAnimalCompanion(int b) {
    NWN2RulesLibPINVOKE.CNWClass_SetHasAnimalCompanion(swigCPtr, b);
  }

  public int GetHasAnimalCompanion() {
    int ret = NWN2RulesLibPINVOKE.CNWClass_GetHasAnimalCompanion(swigCPtr);
    return ret;
  }

  public void SetHasSpontaneousSpells(int b) {
    NWN2RulesLibPINVOKE.CNWClass_SetHasSpontaneousSpells(swigCPtr, b);
  }

  public int GetHasSpontaneousSpells() {
    int ret = NWN2RulesLibPINVOKE.CNWClass_GetHasSpontaneousSpells(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Spell ids are returned as ushort per spell level. The two icon getters below return non-owning
  /// string wrappers, as GetIcon does.
  /// </summary>
  public ushort GetSpontaneousConversionSpell(byte nSpellLvl) {
    ushort ret = NWN2RulesLibPINVOKE.CNWClass_GetSpontaneousConversionSpell(swigCPtr, nSpellLvl);
    return ret;
  }

  public ushort GetAltSpontaneousConversionSpell(byte nSpellLvl) {
    ushort ret = NWN2RulesLibPINVOKE.CNWClass_GetAltSpontaneousConversionSpell(swigCPtr, nSpellLvl);
    return ret;
  }

  /// <summary>
  /// Built with ownership false, so disposing this wrapper does not free the native string.
  /// </summary>
  public CExoString GetSpontaneousConversionIcon(byte nSpellLvl) {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWClass_GetSpontaneousConversionIcon(swigCPtr, nSpellLvl), false);
    return ret;
  }

  public CExoString GetAltSpontaneousConversionIcon(byte nSpellLvl) {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWClass_GetAltSpontaneousConversionIcon(swigCPtr, nSpellLvl), false);
    return ret;
  }

  public byte GetMaxSpellLevel(byte nLvl) {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetMaxSpellLevel(swigCPtr, nLvl);
    return ret;
  }

  public void SetFEATPracticedSpellcaster(ushort n) {
    NWN2RulesLibPINVOKE.CNWClass_SetFEATPracticedSpellcaster(swigCPtr, n);
  }

  /// <summary>
  /// The getter returns int while the setter takes ushort. By contrast, the ExtraSlot and
  /// ArmoredCaster pairs below use ushort in both directions.
  /// </summary>
  public int GetFEATPracticedSpellcaster() {
    int ret = NWN2RulesLibPINVOKE.CNWClass_GetFEATPracticedSpellcaster(swigCPtr);
    return ret;
  }

  public void SetFEATExtraSlot(ushort n) {
    NWN2RulesLibPINVOKE.CNWClass_SetFEATExtraSlot(swigCPtr, n);
  }

  public ushort GetFEATExtraSlot() {
    ushort ret = NWN2RulesLibPINVOKE.CNWClass_GetFEATExtraSlot(swigCPtr);
    return ret;
  }

  public void SetFEATArmoredCaster(ushort n) {
    NWN2RulesLibPINVOKE.CNWClass_SetFEATArmoredCaster(swigCPtr, n);
  }

  public ushort GetFEATArmoredCaster() {
    ushort ret = NWN2RulesLibPINVOKE.CNWClass_GetFEATArmoredCaster(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Read-only here, because this wrapper exposes no matching setter.
  /// </summary>
  public int GetHasInvocations() {
    int ret = NWN2RulesLibPINVOKE.CNWClass_GetHasInvocations(swigCPtr);
    return ret;
  }

  public void SetMetamagicAllowed(int b) {
    NWN2RulesLibPINVOKE.CNWClass_SetMetamagicAllowed(swigCPtr, b);
  }

  public int GetMetamagicAllowed() {
    int ret = NWN2RulesLibPINVOKE.CNWClass_GetMetamagicAllowed(swigCPtr);
    return ret;
  }

  public void SetHasInfiniteSpells(int b) {
    NWN2RulesLibPINVOKE.CNWClass_SetHasInfiniteSpells(swigCPtr, b);
  }

  public int GetHasInfiniteSpells() {
    int ret = NWN2RulesLibPINVOKE.CNWClass_GetHasInfiniteSpells(swigCPtr);
    return ret;
  }

  public byte GetHitDie() {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetHitDie(swigCPtr);
    return ret;
  }

  public void SetHitDie(byte nHitDie) {
    NWN2RulesLibPINVOKE.CNWClass_SetHitDie(swigCPtr, nHitDie);
  }

  /// <summary>
  /// Returns an int flag for a single level. GetTotalBonusSpellcasterLevels takes the same byte
  /// level but returns a byte count.
  /// </summary>
  public int GrantsBonusSpellcasterLevel(byte nLevel) {
    int ret = NWN2RulesLibPINVOKE.CNWClass_GrantsBonusSpellcasterLevel(swigCPtr, nLevel);
    return ret;
  }

  public byte GetTotalBonusSpellcasterLevels(byte nLevel) {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetTotalBonusSpellcasterLevels(swigCPtr, nLevel);
    return ret;
  }

  /// <summary>
  /// Takes a byte class id, so the CCLASS constants below can be passed directly without
  /// conversion.
  /// </summary>
  public ushort GetBonusCasterFeatByClass(byte nClassId) {
    ushort ret = NWN2RulesLibPINVOKE.CNWClass_GetBonusCasterFeatByClass(swigCPtr, nClassId);
    return ret;
  }

  /// <summary>
  /// Minimum level, interval and level difference are three separate byte settings.
  /// CalcNumSpellSwaps takes only a level.
  /// </summary>
  public void SetSpellSwapMinLevel(byte nLevel) {
    NWN2RulesLibPINVOKE.CNWClass_SetSpellSwapMinLevel(swigCPtr, nLevel);
  }

  public byte GetSpellSwapMinLevel() {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetSpellSwapMinLevel(swigCPtr);
    return ret;
  }

  public void SetSpellSwapLevelInterval(byte nInterval) {
    NWN2RulesLibPINVOKE.CNWClass_SetSpellSwapLevelInterval(swigCPtr, nInterval);
  }

  public byte GetSpellSwapLevelInterval() {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetSpellSwapLevelInterval(swigCPtr);
    return ret;
  }

  public void SetSpellSwapLevelDiff(byte nDiff) {
    NWN2RulesLibPINVOKE.CNWClass_SetSpellSwapLevelDiff(swigCPtr, nDiff);
  }

  public byte GetSpellSwapLevelDiff() {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetSpellSwapLevelDiff(swigCPtr);
    return ret;
  }

  /// <summary>
  /// No arithmetic happens here; the count comes entirely from the native call.
  /// </summary>
  public byte CalcNumSpellSwaps(byte nLevel) {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_CalcNumSpellSwaps(swigCPtr, nLevel);
    return ret;
  }

  /// <summary>
  /// The favored-weapon settings are three independent byte levels, each with its own getter.
  /// Nothing here relates one to another.
  /// </summary>
  public void SetFavoredWeaponProficiencyLevel(byte nLevel) {
    NWN2RulesLibPINVOKE.CNWClass_SetFavoredWeaponProficiencyLevel(swigCPtr, nLevel);
  }

  public byte GetFavoredWeaponProficiencyLevel() {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetFavoredWeaponProficiencyLevel(swigCPtr);
    return ret;
  }

  public void SetFavoredWeaponFocusLevel(byte nLevel) {
    NWN2RulesLibPINVOKE.CNWClass_SetFavoredWeaponFocusLevel(swigCPtr, nLevel);
  }

  public byte GetFavoredWeaponFocusLevel() {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetFavoredWeaponFocusLevel(swigCPtr);
    return ret;
  }

  public void SetFavoredWeaponSpecializationLevel(byte nLevel) {
    NWN2RulesLibPINVOKE.CNWClass_SetFavoredWeaponSpecializationLevel(swigCPtr, nLevel);
  }

  public byte GetFavoredWeaponSpecializationLevel() {
    byte ret = NWN2RulesLibPINVOKE.CNWClass_GetFavoredWeaponSpecializationLevel(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Each constant is read from the native library once, during this type's static initialization,
  /// and then cached. If that native lookup fails, the failure surfaces as a
  /// TypeInitializationException the first time the type's statics are used.
  /// </summary>
  public readonly static byte CCLASS_BARBARIAN = NWN2RulesLibPINVOKE.CNWClass_CCLASS_BARBARIAN_get();
  public readonly static byte CCLASS_BARD = NWN2RulesLibPINVOKE.CNWClass_CCLASS_BARD_get();
  public readonly static byte CCLASS_CLERIC = NWN2RulesLibPINVOKE.CNWClass_CCLASS_CLERIC_get();
  public readonly static byte CCLASS_DRUID = NWN2RulesLibPINVOKE.CNWClass_CCLASS_DRUID_get();
  public readonly static byte CCLASS_FIGHTER = NWN2RulesLibPINVOKE.CNWClass_CCLASS_FIGHTER_get();
  public readonly static byte CCLASS_MONK = NWN2RulesLibPINVOKE.CNWClass_CCLASS_MONK_get();
  public readonly static byte CCLASS_PALADIN = NWN2RulesLibPINVOKE.CNWClass_CCLASS_PALADIN_get();
  public readonly static byte CCLASS_RANGER = NWN2RulesLibPINVOKE.CNWClass_CCLASS_RANGER_get();
  public readonly static byte CCLASS_ROGUE = NWN2RulesLibPINVOKE.CNWClass_CCLASS_ROGUE_get();
  public readonly static byte CCLASS_SORCERER = NWN2RulesLibPINVOKE.CNWClass_CCLASS_SORCERER_get();
  public readonly static byte CCLASS_WIZARD = NWN2RulesLibPINVOKE.CNWClass_CCLASS_WIZARD_get();
  public readonly static byte CCLASS_ABERRATION = NWN2RulesLibPINVOKE.CNWClass_CCLASS_ABERRATION_get();
  public readonly static byte CCLASS_ANIMAL = NWN2RulesLibPINVOKE.CNWClass_CCLASS_ANIMAL_get();
  public readonly static byte CCLASS_CONSTRUCT = NWN2RulesLibPINVOKE.CNWClass_CCLASS_CONSTRUCT_get();
  public readonly static byte CCLASS_HUMANOID = NWN2RulesLibPINVOKE.CNWClass_CCLASS_HUMANOID_get();
  public readonly static byte CCLASS_MONSTROUS = NWN2RulesLibPINVOKE.CNWClass_CCLASS_MONSTROUS_get();
  public readonly static byte CCLASS_ELEMENTAL = NWN2RulesLibPINVOKE.CNWClass_CCLASS_ELEMENTAL_get();
  public readonly static byte CCLASS_FEY = NWN2RulesLibPINVOKE.CNWClass_CCLASS_FEY_get();
  public readonly static byte CCLASS_DRAGON = NWN2RulesLibPINVOKE.CNWClass_CCLASS_DRAGON_get();
  public readonly static byte CCLASS_UNDEAD = NWN2RulesLibPINVOKE.CNWClass_CCLASS_UNDEAD_get();
  public readonly static byte CCLASS_COMMONER = NWN2RulesLibPINVOKE.CNWClass_CCLASS_COMMONER_get();
  public readonly static byte CCLASS_BEAST = NWN2RulesLibPINVOKE.CNWClass_CCLASS_BEAST_get();
  public readonly static byte CCLASS_GIANT = NWN2RulesLibPINVOKE.CNWClass_CCLASS_GIANT_get();
  public readonly static byte CCLASS_MAGICBEAST = NWN2RulesLibPINVOKE.CNWClass_CCLASS_MAGICBEAST_get();
  public readonly static byte CCLASS_OUTSIDER = NWN2RulesLibPINVOKE.CNWClass_CCLASS_OUTSIDER_get();
  public readonly static byte CCLASS_SHAPECHANGER = NWN2RulesLibPINVOKE.CNWClass_CCLASS_SHAPECHANGER_get();
  public readonly static byte CCLASS_VERMIN = NWN2RulesLibPINVOKE.CNWClass_CCLASS_VERMIN_get();
  public readonly static byte CCLASS_SHADOWDANCER = NWN2RulesLibPINVOKE.CNWClass_CCLASS_SHADOWDANCER_get();
  public readonly static byte CCLASS_HARPER = NWN2RulesLibPINVOKE.CNWClass_CCLASS_HARPER_get();
  public readonly static byte CCLASS_ARCANEARCHER = NWN2RulesLibPINVOKE.CNWClass_CCLASS_ARCANEARCHER_get();
  public readonly static byte CCLASS_ASSASSIN = NWN2RulesLibPINVOKE.CNWClass_CCLASS_ASSASSIN_get();
  public readonly static byte CCLASS_BLACKGUARD = NWN2RulesLibPINVOKE.CNWClass_CCLASS_BLACKGUARD_get();
  public readonly static byte CCLASS_DIVINECHAMPION = NWN2RulesLibPINVOKE.CNWClass_CCLASS_DIVINECHAMPION_get();
  public readonly static byte CCLASS_KENSEI = NWN2RulesLibPINVOKE.CNWClass_CCLASS_KENSEI_get();
  public readonly static byte CCLASS_PALEMASTER = NWN2RulesLibPINVOKE.CNWClass_CCLASS_PALEMASTER_get();
  public readonly static byte CCLASS_SHIFTER = NWN2RulesLibPINVOKE.CNWClass_CCLASS_SHIFTER_get();
  public readonly static byte CCLASS_DWARVENDEFENDER = NWN2RulesLibPINVOKE.CNWClass_CCLASS_DWARVENDEFENDER_get();
  public readonly static byte CCLASS_DRAGONDISCIPLE = NWN2RulesLibPINVOKE.CNWClass_CCLASS_DRAGONDISCIPLE_get();
  public readonly static byte CCLASS_OOZE = NWN2RulesLibPINVOKE.CNWClass_CCLASS_OOZE_get();
  public readonly static byte CCLASS_WARLOCK = NWN2RulesLibPINVOKE.CNWClass_CCLASS_WARLOCK_get();
  public readonly static byte CCLASS_ARCANETRICKSTER = NWN2RulesLibPINVOKE.CNWClass_CCLASS_ARCANETRICKSTER_get();
  public readonly static byte CCLASS_CAVALIER = NWN2RulesLibPINVOKE.CNWClass_CCLASS_CAVALIER_get();
  public readonly static byte CCLASS_CONTEMPLATIVE = NWN2RulesLibPINVOKE.CNWClass_CCLASS_CONTEMPLATIVE_get();
  public readonly static byte CCLASS_FRENZIEDBERSERKER = NWN2RulesLibPINVOKE.CNWClass_CCLASS_FRENZIEDBERSERKER_get();
  public readonly static byte CCLASS_MYSTICTHEURGE = NWN2RulesLibPINVOKE.CNWClass_CCLASS_MYSTICTHEURGE_get();
  public readonly static byte CCLASS_SACREDFIST = NWN2RulesLibPINVOKE.CNWClass_CCLASS_SACREDFIST_get();
  public readonly static byte CCLASS_SHADOWTHIEFOFAMN = NWN2RulesLibPINVOKE.CNWClass_CCLASS_SHADOWTHIEFOFAMN_get();
  /// <summary>
  /// Fetched like every other entry, so its value is known only at run time.
  /// </summary>
  public readonly static byte CCLASS_NW9WARDER = NWN2RulesLibPINVOKE.CNWClass_CCLASS_NW9WARDER_get();
  public readonly static byte CCLASS_NW9MAGUS = NWN2RulesLibPINVOKE.CNWClass_CCLASS_NW9MAGUS_get();
  public readonly static byte CCLASS_NW9AGENT = NWN2RulesLibPINVOKE.CNWClass_CCLASS_NW9AGENT_get();
  public readonly static byte CCLASS_DUELIST = NWN2RulesLibPINVOKE.CNWClass_CCLASS_DUELIST_get();
  public readonly static byte CCLASS_WARPRIEST = NWN2RulesLibPINVOKE.CNWClass_CCLASS_WARPRIEST_get();
  public readonly static byte CCLASS_ELDRITCH_KNIGHT = NWN2RulesLibPINVOKE.CNWClass_CCLASS_ELDRITCH_KNIGHT_get();
  /// <summary>
  /// The EXPANSION entries sit among the class names but are fetched in exactly the same way.
  /// Nothing here checks that the values are distinct or ordered.
  /// </summary>
  public readonly static byte CCLASS_EXPANSION_1 = NWN2RulesLibPINVOKE.CNWClass_CCLASS_EXPANSION_1_get();
  public readonly static byte CCLASS_RED_WIZARD = NWN2RulesLibPINVOKE.CNWClass_CCLASS_RED_WIZARD_get();
  public readonly static byte CCLASS_ARCANE_SCHOLAR = NWN2RulesLibPINVOKE.CNWClass_CCLASS_ARCANE_SCHOLAR_get();
  public readonly static byte CCLASS_SPIRIT_SHAMAN = NWN2RulesLibPINVOKE.CNWClass_CCLASS_SPIRIT_SHAMAN_get();
  public readonly static byte CCLASS_STORMLORD = NWN2RulesLibPINVOKE.CNWClass_CCLASS_STORMLORD_get();
  public readonly static byte CCLASS_INVISIBLE_BLADE = NWN2RulesLibPINVOKE.CNWClass_CCLASS_INVISIBLE_BLADE_get();
  public readonly static byte CCLASS_FAVORED_SOUL = NWN2RulesLibPINVOKE.CNWClass_CCLASS_FAVORED_SOUL_get();
  public readonly static byte CCLASS_EXPANSION_2 = NWN2RulesLibPINVOKE.CNWClass_CCLASS_EXPANSION_2_get();
  public readonly static byte CCLASS_SWASHBUCKLER = NWN2RulesLibPINVOKE.CNWClass_CCLASS_SWASHBUCKLER_get();
  public readonly static byte CCLASS_DOOMGUIDE = NWN2RulesLibPINVOKE.CNWClass_CCLASS_DOOMGUIDE_get();
  public readonly static byte CCLASS_HELLFIRE_WARLOCK = NWN2RulesLibPINVOKE.CNWClass_CCLASS_HELLFIRE_WARLOCK_get();
  /// <summary>
  /// MAX, MAX_OFFICIAL and INVALID are fetched like the rest. This wrapper performs no range checks
  /// against them, so any bounding of class ids is left to callers.
  /// </summary>
  public readonly static byte CCLASS_MAX = NWN2RulesLibPINVOKE.CNWClass_CCLASS_MAX_get();
  public readonly static byte CCLASS_MAX_OFFICIAL = NWN2RulesLibPINVOKE.CNWClass_CCLASS_MAX_OFFICIAL_get();
  public readonly static byte CCLASS_INVALID = NWN2RulesLibPINVOKE.CNWClass_CCLASS_INVALID_get();
  /// <summary>
  /// Appears after INVALID in this list, but declaration order has no bearing on its value, which
  /// comes from the native side.
  /// </summary>
  public readonly static byte CCLASS_EXPANSION_3 = NWN2RulesLibPINVOKE.CNWClass_CCLASS_EXPANSION_3_get();

}

}
