/*
 * Wraps a native record of name and description references, item names, numeric values, a found
 * flag and an indexed list of ingredients, with each getter and setter forwarding to
 * NWN2RulesLibPINVOKE through swigCPtr. Ingredient names and ingredient counts are addressed
 * separately but by the same index. The text getters return owning CExoString wrappers, while the
 * name getters pass a false ownership flag. Setters that take a CExoString rethrow any error the
 * native side leaves pending. Lifetime follows swigCMemOwn, and the public constructor owns its
 * native object.
 */
namespace IxvaBex.NWN2.Rules {

using System;
using System.Runtime.InteropServices;

public class CNWCraftPotion : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  
  /// <summary>
  /// Used when the native object comes from elsewhere; cMemoryOwn decides whether Dispose or the
  /// finalizer deletes it.
  /// </summary>
  internal CNWCraftPotion(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CNWCraftPotion obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(CNWCraftPotion obj) {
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

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization. It deletes an
  /// owned native object that was not disposed explicitly.
  /// </summary>
  ~CNWCraftPotion() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NWN2RulesLibPINVOKE.delete_CNWCraftPotion(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public CNWCraftPotion() : this(NWN2RulesLibPINVOKE.new_CNWCraftPotion(), true) {
  }

  public int GetName() {
    int ret = NWN2RulesLibPINVOKE.CNWCraftPotion_GetName(swigCPtr);
    return ret;
  }

  public CExoString GetNameText() {
    // The returned CExoString is created with a true ownership flag, unlike GetItemName and
    // GetItemMaxedName, which pass false.
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWCraftPotion_GetNameText(swigCPtr), true);
    return ret;
  }

  public void SetName(int nStrref) {
    NWN2RulesLibPINVOKE.CNWCraftPotion_SetName(swigCPtr, nStrref);
  }

  public int GetDescription() {
    int ret = NWN2RulesLibPINVOKE.CNWCraftPotion_GetDescription(swigCPtr);
    return ret;
  }

  public CExoString GetDescriptionText() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWCraftPotion_GetDescriptionText(swigCPtr), true);
    return ret;
  }

  public void SetDescription(int nStrref) {
    NWN2RulesLibPINVOKE.CNWCraftPotion_SetDescription(swigCPtr, nStrref);
  }

  public CExoString GetItemName() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWCraftPotion_GetItemName(swigCPtr), false);
    return ret;
  }

  public void SetItemName(CExoString sItemName) {
    NWN2RulesLibPINVOKE.CNWCraftPotion_SetItemName(swigCPtr, CExoString.getCPtr(sItemName));
    // A failure recorded during the native call surfaces here as the exception it left pending.
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public CExoString GetItemMaxedName() {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWCraftPotion_GetItemMaxedName(swigCPtr), false);
    return ret;
  }

  public void SetItemMaxedName(CExoString sItemName) {
    NWN2RulesLibPINVOKE.CNWCraftPotion_SetItemMaxedName(swigCPtr, CExoString.getCPtr(sItemName));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public int GetSkillRank() {
    int ret = NWN2RulesLibPINVOKE.CNWCraftPotion_GetSkillRank(swigCPtr);
    return ret;
  }

  public void SetSkillRank(int nSkillRank) {
    NWN2RulesLibPINVOKE.CNWCraftPotion_SetSkillRank(swigCPtr, nSkillRank);
  }

  public int GetCost() {
    int ret = NWN2RulesLibPINVOKE.CNWCraftPotion_GetCost(swigCPtr);
    return ret;
  }

  public void SetCost(int nCost) {
    NWN2RulesLibPINVOKE.CNWCraftPotion_SetCost(swigCPtr, nCost);
  }

  public int GetCanBeFound() {
    int ret = NWN2RulesLibPINVOKE.CNWCraftPotion_GetCanBeFound(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The flag is an int, and the value is passed through unchanged.
  /// </summary>
  public void SetCanBeFound(int bCanBeFound) {
    NWN2RulesLibPINVOKE.CNWCraftPotion_SetCanBeFound(swigCPtr, bCanBeFound);
  }

  /// <summary>
  /// nIdx is not range-checked on this side. The returned wrapper carries a false ownership flag.
  /// </summary>
  public CExoString GetIngredient(int nIdx) {
    CExoString ret = new CExoString(NWN2RulesLibPINVOKE.CNWCraftPotion_GetIngredient(swigCPtr, nIdx), false);
    return ret;
  }

  /// <summary>
  /// Writes the name at nIdx. The matching count is set separately with SetIngredientCnt at the
  /// same index, and a pending native error is rethrown afterwards.
  /// </summary>
  public void SetIngredient(int nIdx, CExoString sIngrName) {
    NWN2RulesLibPINVOKE.CNWCraftPotion_SetIngredient(swigCPtr, nIdx, CExoString.getCPtr(sIngrName));
    if (NWN2RulesLibPINVOKE.SWIGPendingException.Pending) throw NWN2RulesLibPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Reads the count stored for nIdx, the same index GetIngredient uses for the name. It is
  /// forwarded without a range check.
  /// </summary>
  public int GetIngredientCnt(int nIdx) {
    int ret = NWN2RulesLibPINVOKE.CNWCraftPotion_GetIngredientCnt(swigCPtr, nIdx);
    return ret;
  }

  public void SetIngredientCnt(int nIdx, int nCnt) {
    NWN2RulesLibPINVOKE.CNWCraftPotion_SetIngredientCnt(swigCPtr, nIdx, nCnt);
  }

  public int GetSpellcraftIDRank() {
    int ret = NWN2RulesLibPINVOKE.CNWCraftPotion_GetSpellcraftIDRank(swigCPtr);
    return ret;
  }

  public void SetSpellcraftIDRank(int nRank) {
    NWN2RulesLibPINVOKE.CNWCraftPotion_SetSpellcraftIDRank(swigCPtr, nRank);
  }

}

}
