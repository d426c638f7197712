namespace IxvaBex.NWN2.Rules {

/// <summary>
/// Holds the one rules instance of the native rules library for the toolset. Initialize sets up
/// the library's resource manager and the rules once; GetRules hands them out afterwards.
/// </summary>
public static class NWN2RulesMgr {
  private static CNWRules s_cRules;

  public static bool Initialized {
    get { return s_cRules != null; }
  }

  public static void Initialize() {
    if (s_cRules != null)
      return;
    NWN2RulesLib.InitializeShimResourceManager();
    NWN2RulesLib.InitializeRulesLib();
    s_cRules = NWN2RulesLib.GetInstance_CNWRules();
  }

  /// <summary>
  /// Null until Initialize has run.
  /// </summary>
  public static CNWRules GetRules() {
    return s_cRules;
  }
}
}
