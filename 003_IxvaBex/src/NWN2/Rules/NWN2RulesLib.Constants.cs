/*
 * Exposes native rules-library constants and free functions as static C# members. Every property
 * and method forwards to a matching entry on NWN2RulesLibPINVOKE and returns its value, casting
 * enums to and from int where needed. No state is kept on the managed side, so each property read
 * crosses into native code again. GetInstance_CNWRules wraps a returned native pointer in a
 * CNWRules object, or gives null for a zero pointer.
 */
namespace IxvaBex.NWN2.Rules {
using System;

public partial class NWN2RulesLib {
  /// <summary>
  /// These values are not cached; each get repeats the native call, so read them once into a local
  /// in hot loops.
  /// </summary>
  public static float PROJECTILE_PATH_LOW_ORBIT_MAX_HEIGHT { get { return NWN2RulesLibPINVOKE.PROJECTILE_PATH_LOW_ORBIT_MAX_HEIGHT_get(); } }
  public static float FAMILIAR_LOSE_POSSESSION_DIST { get { return NWN2RulesLibPINVOKE.FAMILIAR_LOSE_POSSESSION_DIST_get(); } }
  public static float FAMILIAR_LOSE_POSSESSION_WARNING_DIST { get { return NWN2RulesLibPINVOKE.FAMILIAR_LOSE_POSSESSION_WARNING_DIST_get(); } }
  public static float FAMILIAR_TAKE_POSSESSION_MAX_DIST { get { return NWN2RulesLibPINVOKE.FAMILIAR_TAKE_POSSESSION_MAX_DIST_get(); } }
  public static uint FAMILIAR_LOSE_POSSESSION_WARNING_TIME { get { return NWN2RulesLibPINVOKE.FAMILIAR_LOSE_POSSESSION_WARNING_TIME_get(); } }
  public static int REPUTATION_BUMP_THRESHOLD { get { return NWN2RulesLibPINVOKE.REPUTATION_BUMP_THRESHOLD_get(); } }
  public static int CBKGD_NUM_ORPREREQCLASSES { get { return NWN2RulesLibPINVOKE.CBKGD_NUM_ORPREREQCLASSES_get(); } }
  /// <summary>
  /// TRUE and FALSE are int, not bool, matching native APIs that exchange truth values as integers.
  /// </summary>
  public static int TRUE { get { return NWN2RulesLibPINVOKE.TRUE_get(); } }
  public static int FALSE { get { return NWN2RulesLibPINVOKE.FALSE_get(); } }
  public static int CNUMMULTICLASS { get { return NWN2RulesLibPINVOKE.CNUMMULTICLASS_get(); } }
  public static int CNWSPELL_NUM_LEVELS { get { return NWN2RulesLibPINVOKE.CNWSPELL_NUM_LEVELS_get(); } }
  public static int SPELL_NUMBER_OF_LEVELS { get { return NWN2RulesLibPINVOKE.SPELL_NUMBER_OF_LEVELS_get(); } }
  public static int NWCREATURE_SIZE_MEDIUM { get { return NWN2RulesLibPINVOKE.NWCREATURE_SIZE_MEDIUM_get(); } }
  public static int CRULES_ARMOR_CLASS_BASE { get { return NWN2RulesLibPINVOKE.CRULES_ARMOR_CLASS_BASE_get(); } }
  public static short DMGREDUCTION_FLAG_USES_OR_LOGIC { get { return NWN2RulesLibPINVOKE.DMGREDUCTION_FLAG_USES_OR_LOGIC_get(); } }
  public static int CNWITEM_PROPERTY_AC_BONUS { get { return NWN2RulesLibPINVOKE.CNWITEM_PROPERTY_AC_BONUS_get(); } }
  public static int CNWITEM_PROPERTY_DECREASE_AC { get { return NWN2RulesLibPINVOKE.CNWITEM_PROPERTY_DECREASE_AC_get(); } }
  public static void InitializeRulesLib() {
    NWN2RulesLibPINVOKE.InitializeRulesLib();
  }

  /// <summary>
  /// Each call builds a new CNWRules wrapper, so two calls give distinct C# objects even when the
  /// native pointer is the same; compare by pointer, not by reference.
  /// </summary>
  public static CNWRules GetInstance_CNWRules() {
    IntPtr cPtr = NWN2RulesLibPINVOKE.GetInstance_CNWRules();
    return (cPtr == IntPtr.Zero) ? null : new CNWRules(cPtr, false);
  }

  /// <summary>
  /// The byte parameter limits input to 0 to 255; the modifier itself is computed natively.
  /// </summary>
  public static int CalcStatModifier(byte nAttributeValue) {
    return NWN2RulesLibPINVOKE.CalcStatModifier(nAttributeValue);
  }

  /// <summary>
  /// Any int value of the enum, defined or not, is passed through for the native side to judge.
  /// </summary>
  public static bool IsAttributeValid(ATTRIBUTE eAttribute) {
    return NWN2RulesLibPINVOKE.IsAttributeValid((int)eAttribute);
  }

  public static bool IsBaseAttributeValueValid(byte nValue) {
    return NWN2RulesLibPINVOKE.IsBaseAttributeValueValid(nValue);
  }

  /// <summary>
  /// The native int is cast back to ATTRIBUTE without an Enum.IsDefined check, so an unmatched
  /// string yields whatever value the native code returns.
  /// </summary>
  public static ATTRIBUTE GetAttributeForString(string strAttribute, bool bCaseless) {
    return (ATTRIBUTE)NWN2RulesLibPINVOKE.GetAttributeForString(strAttribute, bCaseless);
  }

  public static bool ToggleModeIsStandardMode(int nTogglemode) {
    return NWN2RulesLibPINVOKE.ToggleModeIsStandardMode(nTogglemode);
  }

  public static bool ToggleModeIsBardMode(int nTogglemode) {
    return NWN2RulesLibPINVOKE.ToggleModeIsBardMode(nTogglemode);
  }

  /// <summary>
  /// The result comes back as a raw ulong and is not wrapped in any managed type.
  /// </summary>
  public static ulong GetShimResourceManager() {
    return NWN2RulesLibPINVOKE.GetShimResourceManager();
  }

  public static void InitializeShimResourceManager() {
    NWN2RulesLibPINVOKE.InitializeShimResourceManager();
  }

}
}
