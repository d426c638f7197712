/*
 * Wraps a native rules object behind a HandleRef so that managed code can query and adjust game
 * rule data: items, spells, classes, races, skills, feats, metamagic, crafting, dice, damage and
 * toggle modes. Each non-static rule method passes swigCPtr and its arguments to a matching
 * NWN2RulesLibPINVOKE entry point, and the static ones pass only their arguments. Pointer results
 * come back as IntPtr and are either wrapped in a typed object or turned into null when zero.
 * swigCMemOwn tracks ownership: the public constructors set it, while Dispose, the finalizer and
 * swigRelease clear it, and only an owning wrapper deletes the native object. Some calls check
 * NWN2RulesLibPINVOKE.SWIGPendingException after the native call and throw what it holds.
 */
namespace IxvaBex.NWN2.Rules {

using global::System;
using global::System.Runtime.InteropServices;

/// <summary>
/// Implements IDisposable so that a caller can free an owned native object at a known point instead
/// of waiting for the finalizer.
/// </summary>
public class CNWRules : IDisposable {
  /// <summary>
  /// HandleRef pairs the native pointer with this wrapper and keeps the wrapper reachable while a
  /// call that uses it is in progress, so the finalizer cannot delete the native object in the
  /// middle of that call.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when Dispose must delete the native object. It is false for borrowed pointers and becomes
  /// false after ownership is released or the object is disposed.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Stores the given pointer and ownership flag as they are, without checking them. A zero pointer
  /// gives a wrapper whose calls all pass a zero handle.
  /// </summary>
  internal CNWRules(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Lets other wrappers pass this object to native calls. A null reference becomes a zero handle
  /// instead of throwing, so the native side receives a null pointer.
  /// </summary>
  internal static HandleRef getCPtr(CNWRules obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Hands the native pointer to a new owner. Trace for an owning wrapper holding pointer P: the
  /// flag is cleared first, Dispose then only zeroes swigCPtr and skips delete_CNWRules, and P is
  /// returned. The wrapper is unusable afterwards. A non-owning wrapper throws, because it has no
  /// ownership to give. A null argument returns a zero handle.
  /// </summary>
  internal static HandleRef swigRelease(CNWRules obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new ApplicationException("Cannot release ownership as memory is not owned");
      // Captured before Dispose, because Dispose replaces swigCPtr with a zero handle.
      HandleRef ptr = obj.swigCPtr;
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  /// <summary>
  /// Runs only when Dispose was never called. Dispose(bool) ignores its argument, so owned native
  /// memory is still freed on this path.
  /// </summary>
  ~CNWRules() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // An explicit Dispose has already freed or dropped the handle, so the finalizer would have
    // nothing to do.
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// lock(this) serialises concurrent Dispose or swigRelease calls on the same wrapper, so
  /// delete_CNWRules runs at most once.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // A zero handle means the wrapper was already disposed or released, which makes repeated
      // calls no-ops.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          // Only an owning wrapper deletes. A borrowed wrapper just drops its handle.
          NWN2RulesLibPINVOKE.delete_CNWRules(swigCPtr);
        }
        // Zeroed whether or not this wrapper owned the object, so later calls pass a null pointer
        // rather than a stale one.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Creates a new native rules object from the app pointer and a progress callback and owns it.
  /// The pending-exception check turns an error recorded during native construction into a managed
  /// exception.
  /// </summary>
  public CNWRules(SWIGTYPE_p_CBaseExoApp pApp, SWIGTYPE_p_std__functionT_void_fF_t fProgressCallback) : this(NWN2RulesLibPINVOKE.new_CNWRules__SWIG_0(SWIGTYPE_p_CBaseExoApp.getCPtr(pApp), SWIGTYPE_p_std__functionT_void_fF_t.getCPtr(fProgressCallback)), true) {
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same construction without a progress callback. This overload does no pending-exception check
  /// afterwards.
  /// </summary>
  public CNWRules(SWIGTYPE_p_CBaseExoApp pApp) : this(NWN2RulesLibPINVOKE.new_CNWRules__SWIG_1(SWIGTYPE_p_CBaseExoApp.getCPtr(pApp)), true) {
  }

  /// <summary>
  /// A zero native pointer becomes null, so callers must null-check. The wrapper receives false as
  /// its ownership flag; by this class's own convention, a false flag means disposing the wrapper
  /// does not delete the native object. The ID is passed unchanged, with no range test in C#.
  /// </summary>
  public CNWBaseItem GetBaseItem(int nBaseItemID) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetBaseItem(swigCPtr, nBaseItemID);
    return (cPtr == IntPtr.Zero) ? null : new CNWBaseItem(cPtr, false);
  }

  /// <summary>
  /// Same null-on-zero and non-owning pattern as GetBaseItem, keyed by an armor rule-stats ID.
  /// </summary>
  public CNWArmorRuleStats GetArmorRulesStats(int nRuleStatsID) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetArmorRulesStats(swigCPtr, nRuleStatsID);
    return (cPtr == IntPtr.Zero) ? null : new CNWArmorRuleStats(cPtr, false);
  }

  public uint GetExperienceLevel(byte nLevel) {
    return NWN2RulesLibPINVOKE.CNWRules_GetExperienceLevel(swigCPtr, nLevel);
  }

  /// <summary>
  /// Same null-on-zero, non-owning pattern. It takes a uint ID, wider than the ushort IDs returned
  /// by GetSortedSpellID.
  /// </summary>
  public CNWSpell GetSpell(uint nSpellID) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetSpell(swigCPtr, nSpellID);
    return (cPtr == IntPtr.Zero) ? null : new CNWSpell(cPtr, false);
  }

  /// <summary>
  /// Resolves a spell from an int meta type instead of a spell ID, and returns null on a zero
  /// pointer.
  /// </summary>
  public CNWSpell GetSpellFromMetaType(int nMetaType) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetSpellFromMetaType(swigCPtr, nMetaType);
    return (cPtr == IntPtr.Zero) ? null : new CNWSpell(cPtr, false);
  }

  public int GetNumSpells() {
    return NWN2RulesLibPINVOKE.CNWRules_GetNumSpells(swigCPtr);
  }

  /// <summary>
  /// Takes no arguments and returns nothing, so any effect lands on state held by the native
  /// object. That state is read back through the sorted-ID accessors below.
  /// </summary>
  public void SortSpells() {
    NWN2RulesLibPINVOKE.CNWRules_SortSpells(swigCPtr);
  }

  /// <summary>
  /// Returns a ushort spell ID. GetSpell takes a uint, so the value widens without loss when passed
  /// on.
  /// </summary>
  public ushort GetSortedSpellID(int nSortedSpellIndex) {
    return NWN2RulesLibPINVOKE.CNWRules_GetSortedSpellID(swigCPtr, nSortedSpellIndex);
  }

  public int GetNumSortedSpellIDs() {
    return NWN2RulesLibPINVOKE.CNWRules_GetNumSortedSpellIDs(swigCPtr);
  }

  public int GetGroupedSpellListSize() {
    return NWN2RulesLibPINVOKE.CNWRules_GetGroupedSpellListSize(swigCPtr);
  }

  /// <summary>
  /// Index-based counterpart of the lookup by group name. The index comes from the range reported
  /// by GetGroupedSpellListSize and is not checked here.
  /// </summary>
  public NWN2_GroupedSpellSublist GetGroupedSpellListAtIndex(int nIndex) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetGroupedSpellListAtIndex(swigCPtr, nIndex);
    return (cPtr == IntPtr.Zero) ? null : new NWN2_GroupedSpellSublist(cPtr, false);
  }

  /// <summary>
  /// Looks up a sublist by group name. Unlike the index form, it checks for a pending native error
  /// after the call, so a failed lookup can throw instead of returning null. The wrapper is built
  /// before the check and is discarded if the check throws.
  /// </summary>
  public NWN2_GroupedSpellSublist GetGroupedSpellList(CExoString sGroup) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetGroupedSpellList(swigCPtr, CExoString.getCPtr(sGroup));
    NWN2_GroupedSpellSublist ret = (cPtr == IntPtr.Zero) ? null : new NWN2_GroupedSpellSublist(cPtr, false);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public CNWSpellTargetingUI GetSpellTargetingUI(int nIndex) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetSpellTargetingUI(swigCPtr, nIndex);
    return (cPtr == IntPtr.Zero) ? null : new CNWSpellTargetingUI(cPtr, false);
  }

  /// <summary>
  /// Takes two ushort spell IDs, the same width GetSortedSpellID returns, and passes the native int
  /// result through unchanged.
  /// </summary>
  public int CompareSpellName(ushort elem1, ushort elem2) {
    return NWN2RulesLibPINVOKE.CNWRules_CompareSpellName(swigCPtr, elem1, elem2);
  }

  public int GetSpellcraftRequiredToScribeSpell(ushort nSpellID) {
    return NWN2RulesLibPINVOKE.CNWRules_GetSpellcraftRequiredToScribeSpell(swigCPtr, nSpellID);
  }

  /// <summary>
  /// Class-generic comparison taking a class byte. The per-class variants below take only the two
  /// spell IDs.
  /// </summary>
  public int CompareSpellLevelForClass(byte nClass, ushort nSpellID1, ushort nSpellID2) {
    return NWN2RulesLibPINVOKE.CNWRules_CompareSpellLevelForClass(swigCPtr, nClass, nSpellID1, nSpellID2);
  }

  public int CompareSpellBardLevel(ushort nSpellID1, ushort nSpellID2) {
    return NWN2RulesLibPINVOKE.CNWRules_CompareSpellBardLevel(swigCPtr, nSpellID1, nSpellID2);
  }

  public int CompareSpellClericLevel(ushort nSpellID1, ushort nSpellID2) {
    return NWN2RulesLibPINVOKE.CNWRules_CompareSpellClericLevel(swigCPtr, nSpellID1, nSpellID2);
  }

  public int CompareSpellDruidLevel(ushort nSpellID1, ushort nSpellID2) {
    return NWN2RulesLibPINVOKE.CNWRules_CompareSpellDruidLevel(swigCPtr, nSpellID1, nSpellID2);
  }

  public int CompareSpellPaladinLevel(ushort nSpellID1, ushort nSpellID2) {
    return NWN2RulesLibPINVOKE.CNWRules_CompareSpellPaladinLevel(swigCPtr, nSpellID1, nSpellID2);
  }

  public int CompareSpellRangerLevel(ushort nSpellID1, ushort nSpellID2) {
    return NWN2RulesLibPINVOKE.CNWRules_CompareSpellRangerLevel(swigCPtr, nSpellID1, nSpellID2);
  }

  public int CompareSpellSorcererLevel(ushort nSpellID1, ushort nSpellID2) {
    return NWN2RulesLibPINVOKE.CNWRules_CompareSpellSorcererLevel(swigCPtr, nSpellID1, nSpellID2);
  }

  public int CompareSpellWizardLevel(ushort nSpellID1, ushort nSpellID2) {
    return NWN2RulesLibPINVOKE.CNWRules_CompareSpellWizardLevel(swigCPtr, nSpellID1, nSpellID2);
  }

  public int CompareSpellWarlockLevel(ushort nSpellID1, ushort nSpellID2) {
    return NWN2RulesLibPINVOKE.CNWRules_CompareSpellWarlockLevel(swigCPtr, nSpellID1, nSpellID2);
  }

  public int CompareSpellInnateLevel(ushort nSpellID1, ushort nSpellID2) {
    return NWN2RulesLibPINVOKE.CNWRules_CompareSpellInnateLevel(swigCPtr, nSpellID1, nSpellID2);
  }

  /// <summary>
  /// Stores an int on the native object; GetCacheDifficultySettingFromServer is its getter. No
  /// validation is done in C#.
  /// </summary>
  public void CacheDifficultySettingFromServer(int nDifficultySetting) {
    NWN2RulesLibPINVOKE.CNWRules_CacheDifficultySettingFromServer(swigCPtr, nDifficultySetting);
  }

  public int GetCacheDifficultySettingFromServer() {
    return NWN2RulesLibPINVOKE.CNWRules_GetCacheDifficultySettingFromServer(swigCPtr);
  }

  /// <summary>
  /// Returns a byte count, matching the byte index taken by GetClass.
  /// </summary>
  public byte GetNumClasses() {
    return NWN2RulesLibPINVOKE.CNWRules_GetNumClasses(swigCPtr);
  }

  public CNWClass GetClass(byte nClass) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetClass(swigCPtr, nClass);
    return (cPtr == IntPtr.Zero) ? null : new CNWClass(cPtr, false);
  }

  /// <summary>
  /// The count is a byte, but GetRace takes a ushort, so every index below the count fits.
  /// </summary>
  public byte GetNumRaces() {
    return NWN2RulesLibPINVOKE.CNWRules_GetNumRaces(swigCPtr);
  }

  public CNWRace GetRace(ushort nRace) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetRace(swigCPtr, nRace);
    return (cPtr == IntPtr.Zero) ? null : new CNWRace(cPtr, false);
  }

  public byte GetNumSubRaces() {
    return NWN2RulesLibPINVOKE.CNWRules_GetNumSubRaces(swigCPtr);
  }

  /// <summary>
  /// Same width split as races: the count is a byte and the index is a ushort.
  /// </summary>
  public CNWSubRace GetSubRace(ushort nSubRace) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetSubRace(swigCPtr, nSubRace);
    return (cPtr == IntPtr.Zero) ? null : new CNWSubRace(cPtr, false);
  }

  public int GetNumSubRacesForRace(ushort nRace) {
    return NWN2RulesLibPINVOKE.CNWRules_GetNumSubRacesForRace(swigCPtr, nRace);
  }

  /// <summary>
  /// Takes both a race and a subrace, unlike GetSubRace. GetNumSubRacesForRace gives the per-race
  /// count.
  /// </summary>
  public CNWSubRace GetSubRaceOfRace(ushort nRace, ushort nSubRace) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetSubRaceOfRace(swigCPtr, nRace, nSubRace);
    return (cPtr == IntPtr.Zero) ? null : new CNWSubRace(cPtr, false);
  }

  public byte GetNumSkills() {
    return NWN2RulesLibPINVOKE.CNWRules_GetNumSkills(swigCPtr);
  }

  public CNWSkill GetSkill(ushort nSkill) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetSkill(swigCPtr, nSkill);
    return (cPtr == IntPtr.Zero) ? null : new CNWSkill(cPtr, false);
  }

  /// <summary>
  /// The enum is cast to int for the native call, so any ATTRIBUTE value is passed through as its
  /// number. The sbyte result allows negative adjustments.
  /// </summary>
  public sbyte GetAttributeRaceAdj(ATTRIBUTE eAttribute, ushort nRace, ushort nSubRace) {
    return NWN2RulesLibPINVOKE.CNWRules_GetAttributeRaceAdj(swigCPtr, (int)eAttribute, nRace, nSubRace);
  }

  public byte GetSpellLevelMinAbilityScore(byte nSpellLevel) {
    return NWN2RulesLibPINVOKE.CNWRules_GetSpellLevelMinAbilityScore(swigCPtr, nSpellLevel);
  }

  /// <summary>
  /// Both the score and the modifier are sbyte, so inputs and outputs lie in -128..127.
  /// </summary>
  public sbyte GetAttributeModifier(sbyte nAttribute) {
    return NWN2RulesLibPINVOKE.CNWRules_GetAttributeModifier(swigCPtr, nAttribute);
  }

  public CNWCraftPotion GetCraftPotion(ushort nCraftPotion) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetCraftPotion(swigCPtr, nCraftPotion);
    return (cPtr == IntPtr.Zero) ? null : new CNWCraftPotion(cPtr, false);
  }

  public byte GetNumCraftPotions() {
    return NWN2RulesLibPINVOKE.CNWRules_GetNumCraftPotions(swigCPtr);
  }

  public CNWCraftDistill GetCraftDistill(ushort nCraftDistill) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetCraftDistill(swigCPtr, nCraftDistill);
    return (cPtr == IntPtr.Zero) ? null : new CNWCraftDistill(cPtr, false);
  }

  public byte GetNumCraftDistills() {
    return NWN2RulesLibPINVOKE.CNWRules_GetNumCraftDistills(swigCPtr);
  }

  public CNWCraftBreakDown GetCraftBreakdown(ushort nCraftBrkDn) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetCraftBreakdown(swigCPtr, nCraftBrkDn);
    return (cPtr == IntPtr.Zero) ? null : new CNWCraftBreakDown(cPtr, false);
  }

  public byte GetNumCraftBreakdowns() {
    return NWN2RulesLibPINVOKE.CNWRules_GetNumCraftBreakdowns(swigCPtr);
  }

  public CNWCharBackground GetCharBackground(uint nBackgroundID) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetCharBackground(swigCPtr, nBackgroundID);
    return (cPtr == IntPtr.Zero) ? null : new CNWCharBackground(cPtr, false);
  }

  public byte GetNumCharBackgrounds() {
    return NWN2RulesLibPINVOKE.CNWRules_GetNumCharBackgrounds(swigCPtr);
  }

  public ushort GetFeatFromCharBackground(uint nBackgroundID) {
    return NWN2RulesLibPINVOKE.CNWRules_GetFeatFromCharBackground(swigCPtr, nBackgroundID);
  }

  public CNWSkillMounted GetSkillMounted(ushort nSkillMounted) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetSkillMounted(swigCPtr, nSkillMounted);
    return (cPtr == IntPtr.Zero) ? null : new CNWSkillMounted(cPtr, false);
  }

  public byte GetNumSkillMounteds() {
    return NWN2RulesLibPINVOKE.CNWRules_GetNumSkillMounteds(swigCPtr);
  }

  public ushort GetSkillMountedMatch(CExoString psTemplateName) {
    return NWN2RulesLibPINVOKE.CNWRules_GetSkillMountedMatch(swigCPtr, CExoString.getCPtr(psTemplateName));
  }

  /// <summary>
  /// Takes a signed stat value and returns an unsigned byte cost.
  /// </summary>
  public byte CalcPointCost(sbyte nStatValue) {
    return NWN2RulesLibPINVOKE.CNWRules_CalcPointCost(swigCPtr, nStatValue);
  }

  public CNWDomain GetDomain(ushort nDomain) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetDomain(swigCPtr, nDomain);
    return (cPtr == IntPtr.Zero) ? null : new CNWDomain(cPtr, false);
  }

  public byte GetNumDomains() {
    return NWN2RulesLibPINVOKE.CNWRules_GetNumDomains(swigCPtr);
  }

  /// <summary>
  /// Static: passes no handle, so it works without a CNWRules instance and does not touch swigCPtr.
  /// </summary>
  public static byte GetFeatExpansionLevel(ushort nFeat) {
    return NWN2RulesLibPINVOKE.CNWRules_GetFeatExpansionLevel(nFeat);
  }

  public static byte GetSkillExpansionLevel(ushort nSkill) {
    return NWN2RulesLibPINVOKE.CNWRules_GetSkillExpansionLevel(nSkill);
  }

  public static byte GetClassExpansionLevel(byte nClass) {
    return NWN2RulesLibPINVOKE.CNWRules_GetClassExpansionLevel(nClass);
  }

  public static byte GetSpellExpansionLevel(uint nSpellId) {
    return NWN2RulesLibPINVOKE.CNWRules_GetSpellExpansionLevel(nSpellId);
  }

  /// <summary>
  /// Static like the other expansion-level lookups. bAnimalCompanion is an int flag passed
  /// unchanged.
  /// </summary>
  public static byte GetFamiliarExpansionLevel(byte nFamiliar, int bAnimalCompanion) {
    return NWN2RulesLibPINVOKE.CNWRules_GetFamiliarExpansionLevel(nFamiliar, bAnimalCompanion);
  }

  public void SetMaxLevel(byte nExpansionLevel) {
    NWN2RulesLibPINVOKE.CNWRules_SetMaxLevel(swigCPtr, nExpansionLevel);
  }

  public byte GetMaxLevel() {
    return NWN2RulesLibPINVOKE.CNWRules_GetMaxLevel(swigCPtr);
  }

  public CNWFeat GetFeat(ushort nFeat) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetFeat(swigCPtr, nFeat);
    return (cPtr == IntPtr.Zero) ? null : new CNWFeat(cPtr, false);
  }

  /// <summary>
  /// Wrapped the same way as GetFeat. The two methods differ only in the native entry point they
  /// call.
  /// </summary>
  public CNWFeat GetUnsafeFeat(ushort nFeat) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetUnsafeFeat(swigCPtr, nFeat);
    return (cPtr == IntPtr.Zero) ? null : new CNWFeat(cPtr, false);
  }

  /// <summary>
  /// Looks up a feat by a string constant and rethrows a pending native error after wrapping, like
  /// GetGroupedSpellList.
  /// </summary>
  public CNWFeat GetFeatByConstant(CExoString sConstant) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetFeatByConstant(swigCPtr, CExoString.getCPtr(sConstant));
    CNWFeat ret = (cPtr == IntPtr.Zero) ? null : new CNWFeat(cPtr, false);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ushort GetNumFeats() {
    return NWN2RulesLibPINVOKE.CNWRules_GetNumFeats(swigCPtr);
  }

  /// <summary>
  /// Unlike the pointer lookups, this always builds a wrapper and never returns null. It passes
  /// true as the wrapper's ownership flag, where the lookups pass false.
  /// </summary>
  public CExoString GetMasterFeatNameText(sbyte nMasterFeat) {
    return new CExoString(NWN2RulesLibPINVOKE.CNWRules_GetMasterFeatNameText(swigCPtr, nMasterFeat), true);
  }

  public CExoString GetMasterFeatDescriptionText(sbyte nMasterFeat) {
    return new CExoString(NWN2RulesLibPINVOKE.CNWRules_GetMasterFeatDescriptionText(swigCPtr, nMasterFeat), true);
  }

  /// <summary>
  /// There is no zero-pointer test here: a wrapper is always returned, with false as its ownership
  /// flag.
  /// </summary>
  public SWIGTYPE_p_CResRef GetMasterFeatIcon(sbyte nMasterFeat) {
    return new SWIGTYPE_p_CResRef(NWN2RulesLibPINVOKE.CNWRules_GetMasterFeatIcon(swigCPtr, nMasterFeat), false);
  }

  public ushort GetMasterFeatFirstSubFeat(sbyte nMasterFeat) {
    return NWN2RulesLibPINVOKE.CNWRules_GetMasterFeatFirstSubFeat(swigCPtr, nMasterFeat);
  }

  /// <summary>
  /// Takes no arguments, so its result can depend only on state held by the native object.
  /// GetMasterFeatFirstSubFeat is the call that receives the master feat.
  /// </summary>
  public ushort GetMasterFeatNextSubFeat() {
    return NWN2RulesLibPINVOKE.CNWRules_GetMasterFeatNextSubFeat(swigCPtr);
  }

  /// <summary>
  /// Index type and count are both ushort, so an index below GetNumSortedFeats always fits.
  /// </summary>
  public ushort GetSortedFeatID(ushort nFeatIndex) {
    return NWN2RulesLibPINVOKE.CNWRules_GetSortedFeatID(swigCPtr, nFeatIndex);
  }

  public ushort GetNumSortedFeats() {
    return NWN2RulesLibPINVOKE.CNWRules_GetNumSortedFeats(swigCPtr);
  }

  /// <summary>
  /// Returns nothing; any effect is read back through GetSortedFeatID and GetNumSortedFeats.
  /// </summary>
  public void SortFeats() {
    NWN2RulesLibPINVOKE.CNWRules_SortFeats(swigCPtr);
  }

  public int GetNumMetamagics() {
    return NWN2RulesLibPINVOKE.CNWRules_GetNumMetamagics(swigCPtr);
  }

  /// <summary>
  /// Passes the uint metamagic set unchanged, along with the stats object through
  /// NWN2_CreatureStatsCore.getCPtr, and returns a byte cost.
  /// </summary>
  public byte GetMetaMagicLevelCost(uint nMetaTypes, NWN2_CreatureStatsCore pStats) {
    return NWN2RulesLibPINVOKE.CNWRules_GetMetaMagicLevelCost(swigCPtr, nMetaTypes, NWN2_CreatureStatsCore.getCPtr(pStats));
  }

  public CNWMetamagic GetMetaMagicInfo(uint nMetaType) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetMetaMagicInfo(swigCPtr, nMetaType);
    return (cPtr == IntPtr.Zero) ? null : new CNWMetamagic(cPtr, false);
  }

  /// <summary>
  /// Takes a uint of meta types. Each GetNextMetaMagicType call takes no arguments, so its result
  /// comes from state held by the native object.
  /// </summary>
  public uint GetFirstMetaMagicType(uint nMetaTypes) {
    return NWN2RulesLibPINVOKE.CNWRules_GetFirstMetaMagicType(swigCPtr, nMetaTypes);
  }

  public uint GetNextMetaMagicType() {
    return NWN2RulesLibPINVOKE.CNWRules_GetNextMetaMagicType(swigCPtr);
  }

  /// <summary>
  /// Prefix and suffix getters always return a non-owning wrapper, with no zero-pointer test.
  /// </summary>
  public SWIGTYPE_p_CResRef GetMetaMagicIconPrefix(uint nMetaType) {
    return new SWIGTYPE_p_CResRef(NWN2RulesLibPINVOKE.CNWRules_GetMetaMagicIconPrefix(swigCPtr, nMetaType), false);
  }

  public SWIGTYPE_p_CResRef GetMetaMagicIconSuffix(uint nMetaType) {
    return new SWIGTYPE_p_CResRef(NWN2RulesLibPINVOKE.CNWRules_GetMetaMagicIconSuffix(swigCPtr, nMetaType), false);
  }

  public int CompareFeatName(ushort nFeatID1, ushort nFeatID2) {
    return NWN2RulesLibPINVOKE.CNWRules_CompareFeatName(swigCPtr, nFeatID1, nFeatID2);
  }

  /// <summary>
  /// Casts FEAT_CATEGORY to int. GetNextFeatIdxByCategory takes no arguments and relies on native
  /// state.
  /// </summary>
  public ushort GetFirstFeatIdxByCategory(FEAT_CATEGORY nCategory) {
    return NWN2RulesLibPINVOKE.CNWRules_GetFirstFeatIdxByCategory(swigCPtr, (int)nCategory);
  }

  public ushort GetNextFeatIdxByCategory() {
    return NWN2RulesLibPINVOKE.CNWRules_GetNextFeatIdxByCategory(swigCPtr);
  }

  public ushort GetCosmopolitanFeatFromSkill(int nSkill) {
    return NWN2RulesLibPINVOKE.CNWRules_GetCosmopolitanFeatFromSkill(swigCPtr, nSkill);
  }

  public ushort GetExtraSpellSlotFeat(byte nClass, int nSpellLevel) {
    return NWN2RulesLibPINVOKE.CNWRules_GetExtraSpellSlotFeat(swigCPtr, nClass, nSpellLevel);
  }

  public ushort GetPracticedSpellcasterFeat(byte nClass) {
    return NWN2RulesLibPINVOKE.CNWRules_GetPracticedSpellcasterFeat(swigCPtr, nClass);
  }

  public ushort GetArmoredCasterFeat(byte nClass) {
    return NWN2RulesLibPINVOKE.CNWRules_GetArmoredCasterFeat(swigCPtr, nClass);
  }

  public int GetPowerAtkDmgFeatIdx(ushort nTgtRace) {
    return NWN2RulesLibPINVOKE.CNWRules_GetPowerAtkDmgFeatIdx(swigCPtr, nTgtRace);
  }

  public int IsFeatUseable(byte nWISBase, ushort nFeat) {
    return NWN2RulesLibPINVOKE.CNWRules_IsFeatUseable(swigCPtr, nWISBase, nFeat);
  }

  /// <summary>
  /// Both counts are bytes, so the most the dice can add up to is 255 × 255 = 65025, which fits the
  /// ushort result (maximum 65535).
  /// </summary>
  public ushort RollDice(byte nNumberOfDice, byte nSides) {
    return NWN2RulesLibPINVOKE.CNWRules_RollDice(swigCPtr, nNumberOfDice, nSides);
  }

  /// <summary>
  /// The native int is cast to DIE_ROLL_MODE without a range check. A number that is not a declared
  /// member still comes through as an enum value.
  /// </summary>
  public DIE_ROLL_MODE GetDieRollMode() {
    return (DIE_ROLL_MODE)NWN2RulesLibPINVOKE.CNWRules_GetDieRollMode(swigCPtr);
  }

  public void SetDieRollMode(DIE_ROLL_MODE nDieRollMode) {
    NWN2RulesLibPINVOKE.CNWRules_SetDieRollMode(swigCPtr, (int)nDieRollMode);
  }

  public float GetSpellRange(int nRangeType) {
    return NWN2RulesLibPINVOKE.CNWRules_GetSpellRange(swigCPtr, nRangeType);
  }

  public int GetDifficultyOption(int nOption, int nDifficultyLevel) {
    return NWN2RulesLibPINVOKE.CNWRules_GetDifficultyOption(swigCPtr, nOption, nDifficultyLevel);
  }

  /// <summary>
  /// All five arguments are ints passed unchanged. The two b-prefixed ones are int flags, not
  /// bools.
  /// </summary>
  public int GetWeightedDamageAmount(int nDamageDealt, int nMaxPossibleDamage, int bPCvsNPC, int bNPCvsPC, int nDamageWeight) {
    return NWN2RulesLibPINVOKE.CNWRules_GetWeightedDamageAmount(swigCPtr, nDamageDealt, nMaxPossibleDamage, bPCvsNPC, bNPCvsPC, nDamageWeight);
  }

  public ushort GetHighestAvailableLevelOfFeat(ushort nFeatID) {
    return NWN2RulesLibPINVOKE.CNWRules_GetHighestAvailableLevelOfFeat(swigCPtr, nFeatID);
  }

  public ushort GetLowestAvailableLevelOfFeat(ushort nFeatID) {
    return NWN2RulesLibPINVOKE.CNWRules_GetLowestAvailableLevelOfFeat(swigCPtr, nFeatID);
  }

  public CNWSpell GetFeatSpell(ushort nFeatID, ushort nSubFeatID) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetFeatSpell(swigCPtr, nFeatID, nSubFeatID);
    return (cPtr == IntPtr.Zero) ? null : new CNWSpell(cPtr, false);
  }

  /// <summary>
  /// Returns the native table holder as a non-owning wrapper, or null on a zero pointer.
  /// </summary>
  public CTwoDimArrays Get2DArrays() {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_Get2DArrays(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new CTwoDimArrays(cPtr, false);
  }

  /// <summary>
  /// Rethrows a pending native error before returning the index. GetDeityText takes an int index of
  /// the same type.
  /// </summary>
  public int GetDeityIndex(CExoString sDeityName) {
    int ret = NWN2RulesLibPINVOKE.CNWRules_GetDeityIndex(swigCPtr, CExoString.getCPtr(sDeityName));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Always returns a new wrapper with true as its ownership flag, like the master-feat text
  /// getters.
  /// </summary>
  public CExoString GetDeityText(int n2DAIndex) {
    return new CExoString(NWN2RulesLibPINVOKE.CNWRules_GetDeityText(swigCPtr, n2DAIndex), true);
  }

  /// <summary>
  /// Reloads with a progress callback and rethrows any pending native error.
  /// </summary>
  public void ReloadAll(SWIGTYPE_p_std__functionT_void_fF_t fProgressCallback) {
    NWN2RulesLibPINVOKE.CNWRules_ReloadAll__SWIG_0(swigCPtr, SWIGTYPE_p_std__functionT_void_fF_t.getCPtr(fProgressCallback));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Reload without a callback. This overload does no pending-exception check.
  /// </summary>
  public void ReloadAll() {
    NWN2RulesLibPINVOKE.CNWRules_ReloadAll__SWIG_1(swigCPtr);
  }

  public int GetDamageIndexFromFlags(uint nDamageFlags) {
    return NWN2RulesLibPINVOKE.CNWRules_GetDamageIndexFromFlags(swigCPtr, nDamageFlags);
  }

  public int GetACModForCreatureSize(int nSize) {
    return NWN2RulesLibPINVOKE.CNWRules_GetACModForCreatureSize(swigCPtr, nSize);
  }

  public int GetAttackModForCreatureSize(int nSize) {
    return NWN2RulesLibPINVOKE.CNWRules_GetAttackModForCreatureSize(swigCPtr, nSize);
  }

  public int GetNumClassPackages() {
    return NWN2RulesLibPINVOKE.CNWRules_GetNumClassPackages(swigCPtr);
  }

  public NWN2_ClassPackage GetClassPackage(int nClassPackage) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetClassPackage(swigCPtr, nClassPackage);
    return (cPtr == IntPtr.Zero) ? null : new NWN2_ClassPackage(cPtr, false);
  }

  public int GetNumBloodTypes() {
    return NWN2RulesLibPINVOKE.CNWRules_GetNumBloodTypes(swigCPtr);
  }

  /// <summary>
  /// Null on a zero pointer. The wrapper is non-owning, and the index type matches
  /// GetIsBloodTypeValid.
  /// </summary>
  public SWIGTYPE_p_NWN2_BloodType GetBloodType(int nBloodType) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetBloodType(swigCPtr, nBloodType);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_NWN2_BloodType(cPtr, false);
  }

  /// <summary>
  /// Always returns a wrapper. Unlike the other CExoString getters here, it passes false as the
  /// ownership flag. The two b-prefixed ints are flags.
  /// </summary>
  public CExoString GetBloodEffect(int nBloodType, int bLowViolence, int bCriticalHit) {
    return new CExoString(NWN2RulesLibPINVOKE.CNWRules_GetBloodEffect(swigCPtr, nBloodType, bLowViolence, bCriticalHit), false);
  }

  public int GetNumDamageLevels() {
    return NWN2RulesLibPINVOKE.CNWRules_GetNumDamageLevels(swigCPtr);
  }

  public DamageLevelInfo GetDamageLevelInfo(int nDamageLevel) {
    IntPtr cPtr = NWN2RulesLibPINVOKE.CNWRules_GetDamageLevelInfo(swigCPtr, nDamageLevel);
    return (cPtr == IntPtr.Zero) ? null : new DamageLevelInfo(cPtr, false);
  }

  /// <summary>
  /// The validity checks return int rather than bool, with no conversion in C#. Each takes the same
  /// ID type as its matching getter: byte for classes, ushort for races, feats and skills, uint for
  /// spells.
  /// </summary>
  public int GetIsSpellLevelValid(byte nSpellLevel) {
    return NWN2RulesLibPINVOKE.CNWRules_GetIsSpellLevelValid(swigCPtr, nSpellLevel);
  }

  public int GetIsSpellSchoolValid(byte nSchool) {
    return NWN2RulesLibPINVOKE.CNWRules_GetIsSpellSchoolValid(swigCPtr, nSchool);
  }

  public int GetIsClassValid(byte nClass) {
    return NWN2RulesLibPINVOKE.CNWRules_GetIsClassValid(swigCPtr, nClass);
  }

  public int GetIsExperienceLevelValid(byte nLevel) {
    return NWN2RulesLibPINVOKE.CNWRules_GetIsExperienceLevelValid(swigCPtr, nLevel);
  }

  public int GetIsRaceValid(ushort nRace) {
    return NWN2RulesLibPINVOKE.CNWRules_GetIsRaceValid(swigCPtr, nRace);
  }

  public int GetIsSubRaceValid(ushort nSubRace) {
    return NWN2RulesLibPINVOKE.CNWRules_GetIsSubRaceValid(swigCPtr, nSubRace);
  }

  public int GetIsSkillValid(ushort nSkill) {
    return NWN2RulesLibPINVOKE.CNWRules_GetIsSkillValid(swigCPtr, nSkill);
  }

  public int GetIsSpellValid(uint nSpellID) {
    return NWN2RulesLibPINVOKE.CNWRules_GetIsSpellValid(swigCPtr, nSpellID);
  }

  public int GetIsFeatValid(ushort nFeat) {
    return NWN2RulesLibPINVOKE.CNWRules_GetIsFeatValid(swigCPtr, nFeat);
  }

  public int GetIsDomainValid(ushort nDomain) {
    return NWN2RulesLibPINVOKE.CNWRules_GetIsDomainValid(swigCPtr, nDomain);
  }

  /// <summary>
  /// Takes a byte index, narrower than the ushort domain ID accepted by GetIsDomainValid and
  /// GetDomain.
  /// </summary>
  public int GetIsDomainIndexValid(byte nDomainIdx) {
    return NWN2RulesLibPINVOKE.CNWRules_GetIsDomainIndexValid(swigCPtr, nDomainIdx);
  }

  public int GetIsBaseItemValid(int nBaseItemID) {
    return NWN2RulesLibPINVOKE.CNWRules_GetIsBaseItemValid(swigCPtr, nBaseItemID);
  }

  public int GetIsArmorRuleStatsIDValid(int nRuleStatsID) {
    return NWN2RulesLibPINVOKE.CNWRules_GetIsArmorRuleStatsIDValid(swigCPtr, nRuleStatsID);
  }

  public int GetIsClassPackageValid(int nClassPackage) {
    return NWN2RulesLibPINVOKE.CNWRules_GetIsClassPackageValid(swigCPtr, nClassPackage);
  }

  public int GetIsBloodTypeValid(int nBloodType) {
    return NWN2RulesLibPINVOKE.CNWRules_GetIsBloodTypeValid(swigCPtr, nBloodType);
  }

  public int GetIsDamageLevelValid(int nDamageLevel) {
    return NWN2RulesLibPINVOKE.CNWRules_GetIsDamageLevelValid(swigCPtr, nDamageLevel);
  }

  /// <summary>
  /// Both SWIGTYPE_p_unsigned_short arguments go across as pointers, which lets the native side
  /// fill them in alongside the int return. A pending native error is rethrown before the result is
  /// returned.
  /// </summary>
  public int GetFeatHasCombatStyleAltFeat(ushort nFeat, SWIGTYPE_p_unsigned_short nCombatStyle, SWIGTYPE_p_unsigned_short nAltFeat) {
    int ret = NWN2RulesLibPINVOKE.CNWRules_GetFeatHasCombatStyleAltFeat(swigCPtr, nFeat, SWIGTYPE_p_unsigned_short.getCPtr(nCombatStyle), SWIGTYPE_p_unsigned_short.getCPtr(nAltFeat));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Source and target vectors go by pointer. A pending native error is rethrown after the call,
  /// before the uint time is returned.
  /// </summary>
  public uint CalculateProjecileTravelTime(byte nProjectilePathType, SWIGTYPE_p_Vector3 vSource, SWIGTYPE_p_Vector3 vTarget) {
    uint ret = NWN2RulesLibPINVOKE.CNWRules_CalculateProjecileTravelTime(swigCPtr, nProjectilePathType, SWIGTYPE_p_Vector3.getCPtr(vSource), SWIGTYPE_p_Vector3.getCPtr(vTarget));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public byte GetProjectileTypeFromDamageType(byte nDamageType) {
    return NWN2RulesLibPINVOKE.CNWRules_GetProjectileTypeFromDamageType(swigCPtr, nDamageType);
  }

  /// <summary>
  /// Converts a damage-type flag to a damage type. The next method converts in the opposite
  /// direction.
  /// </summary>
  public int GetDamageTypeFromDamageTypeFlag(int nDamageTypeFlag) {
    return NWN2RulesLibPINVOKE.CNWRules_GetDamageTypeFromDamageTypeFlag(swigCPtr, nDamageTypeFlag);
  }

  public int GetDamageTypeFlagFromDamageType(int nDamageType) {
    return NWN2RulesLibPINVOKE.CNWRules_GetDamageTypeFlagFromDamageType(swigCPtr, nDamageType);
  }

  /// <summary>
  /// Like CalculateProjecileTravelTime, but takes an int thrown-weapon flag instead of a path type,
  /// with the same pending-error check.
  /// </summary>
  public uint CalculateMundaneProjectileTimeToTarget(SWIGTYPE_p_Vector3 vSource, SWIGTYPE_p_Vector3 vTarget, int bThrownWeapon) {
    uint ret = NWN2RulesLibPINVOKE.CNWRules_CalculateMundaneProjectileTimeToTarget(swigCPtr, SWIGTYPE_p_Vector3.getCPtr(vSource), SWIGTYPE_p_Vector3.getCPtr(vTarget), bThrownWeapon);
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int GetIsToggleModeValid(int nToggleMode) {
    return NWN2RulesLibPINVOKE.CNWRules_GetIsToggleModeValid(swigCPtr, nToggleMode);
  }

  /// <summary>
  /// Toggle modes map to either a feat or a skill ID. The GetIsToggleModeType methods report which
  /// kind applies, and the Set methods below change the mapping.
  /// </summary>
  public ushort GetToggleModeFeatID(int nToggleMode) {
    return NWN2RulesLibPINVOKE.CNWRules_GetToggleModeFeatID(swigCPtr, nToggleMode);
  }

  public ushort GetToggleModeSkillID(int nToggleMode) {
    return NWN2RulesLibPINVOKE.CNWRules_GetToggleModeSkillID(swigCPtr, nToggleMode);
  }

  public int GetIsToggleModeTypeFeat(int nToggleMode) {
    return NWN2RulesLibPINVOKE.CNWRules_GetIsToggleModeTypeFeat(swigCPtr, nToggleMode);
  }

  public int GetIsToggleModeTypeSkill(int nToggleMode) {
    return NWN2RulesLibPINVOKE.CNWRules_GetIsToggleModeTypeSkill(swigCPtr, nToggleMode);
  }

  /// <summary>
  /// Changes the feat mapping for a toggle mode on the native object. No validation of either value
  /// is done in C#.
  /// </summary>
  public void SetToggleModeFeatID(int nToggleMode, ushort FeatID) {
    NWN2RulesLibPINVOKE.CNWRules_SetToggleModeFeatID(swigCPtr, nToggleMode, FeatID);
  }

  public void SetToggleModeSkillID(int nToggleMode, ushort nSkillID) {
    NWN2RulesLibPINVOKE.CNWRules_SetToggleModeSkillID(swigCPtr, nToggleMode, nSkillID);
  }

  /// <summary>
  /// Returns nothing, so the icon can only come back through the caller's CResRef argument, which
  /// is passed by pointer. Pending native errors are rethrown.
  /// </summary>
  public void GetToggleModeIcon(int nToggleMode, SWIGTYPE_p_CResRef cIconResRef) {
    NWN2RulesLibPINVOKE.CNWRules_GetToggleModeIcon(swigCPtr, nToggleMode, SWIGTYPE_p_CResRef.getCPtr(cIconResRef));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same out-parameter pattern as GetToggleModeIcon, using a caller-supplied CExoString.
  /// </summary>
  public void GetToggleModeToolTipText(int nToggleMode, CExoString sText) {
    NWN2RulesLibPINVOKE.CNWRules_GetToggleModeToolTipText(swigCPtr, nToggleMode, CExoString.getCPtr(sText));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public int GetToggleModeForCombatMode(int nCombatMode) {
    return NWN2RulesLibPINVOKE.CNWRules_GetToggleModeForCombatMode(swigCPtr, nCombatMode);
  }

  /// <summary>
  /// Reverse of GetToggleModeForCombatMode. Both take and return plain ints.
  /// </summary>
  public int GetCombatModeForToggleMode(int nToggleMode) {
    return NWN2RulesLibPINVOKE.CNWRules_GetCombatModeForToggleMode(swigCPtr, nToggleMode);
  }

  public int GetIsCombatModeUsedInRoundInitialization(int nCombatMode) {
    return NWN2RulesLibPINVOKE.CNWRules_GetIsCombatModeUsedInRoundInitialization(swigCPtr, nCombatMode);
  }

}

}
