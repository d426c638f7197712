/*
 * Wraps a native collection of tables behind a managed IDisposable class, and forwards every call
 * through NWN2RulesLibPINVOKE with the one stored native handle. The public constructor has the
 * native side create the object from a CExoResMan handle and marks the wrapper as its owner.
 * Because of that flag, Dispose or the finalizer deletes the native object at most once. The load
 * and unload calls, the epic bonus lookups and the table getters all pass the same swigCPtr. A
 * table getter turns the returned pointer into a new C2DA wrapper, or into null when the pointer
 * is zero. GetTable picks a table by TwoDAIdentifier, and the declaration order of that enum fixes
 * the integer sent to the native call.
 */
using System;
using System.Runtime.InteropServices;

namespace IxvaBex.NWN2.Rules
{
	/// <summary>
	/// Holds one native pointer and one ownership flag. Every public method reads swigCPtr, so
	/// after Dispose or swigRelease each method passes IntPtr.Zero to the native side; the wrapper
	/// adds no check of its own.
	/// </summary>
	public class CTwoDimArrays : IDisposable
	{
		/// <summary>
		/// A HandleRef pairs the native address with this wrapper. The garbage collector then keeps
		/// the wrapper reachable until the platform invoke call that receives it returns, so the
		/// finalizer cannot delete the native object in the middle of a call.
		/// </summary>
		private HandleRef swigCPtr;
		/// <summary>
		/// True when this wrapper must delete the native object. The public constructor sets it to
		/// true, and both swigRelease and Dispose clear it, so a cleared flag never becomes true
		/// again on the same instance.
		/// </summary>
		protected bool swigCMemOwn;

		/// <summary>
		/// Wraps a pointer that already exists. cMemoryOwn decides whether Dispose later calls
		/// delete_CTwoDimArrays, so pass true only for a pointer that no other code will free.
		/// </summary>
		internal CTwoDimArrays(IntPtr cPtr, bool cMemoryOwn)
		{
			this.swigCMemOwn = cMemoryOwn;
			this.swigCPtr = new HandleRef(this, cPtr);
		}

		/// <summary>
		/// Returns the handle to pass to native calls. A null wrapper maps to a handle holding
		/// IntPtr.Zero rather than throwing, so a caller can pass an optional wrapper straight
		/// through.
		/// </summary>
		internal static HandleRef getCPtr(CTwoDimArrays obj)
		{
			return obj == null ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
		}

		/// <summary>
		/// Hands native ownership to the caller by returning the stored handle and emptying the
		/// wrapper without deleting anything. For example, an owning wrapper returns its pointer,
		/// its flag becomes false, and the following Dispose only zeroes swigCPtr. A null argument
		/// returns a zero handle.
		/// </summary>
		internal static HandleRef swigRelease(CTwoDimArrays obj)
		{
			if (obj != null)
			{
				// A wrapper that does not own its memory cannot give that memory away. The call
				// throws ApplicationException and leaves the wrapper unchanged, still holding its
				// pointer.
				if (!obj.swigCMemOwn)
				{
					throw new ApplicationException("Cannot release ownership as memory is not owned");
				}
				// The handle is copied here because the Dispose call below replaces swigCPtr with
				// a zero handle.
				HandleRef ptr = obj.swigCPtr;
				// Clearing the flag first is what makes Dispose skip delete_CTwoDimArrays. In the
				// reverse order the native object would be freed, and the returned handle would
				// point at deleted memory.
				obj.swigCMemOwn = false;
				// Dispose also suppresses finalization, so the released wrapper does not run
				// cleanup a second time from the finalizer thread.
				obj.Dispose();
				return ptr;
			}
			else
			{
				return new HandleRef(null, IntPtr.Zero);
			}
		}

		/// <summary>
		/// Runs only if Dispose was never called, because Dispose suppresses finalization. It takes
		/// the same cleanup path with disposing set to false.
		/// </summary>
		~CTwoDimArrays()
		{
			Dispose(false);
		}

		/// <summary>
		/// Frees the native object when this wrapper owns it, then removes the wrapper from the
		/// finalization queue, because the finalizer would have nothing left to do.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Shared cleanup for Dispose and the finalizer. A second call finds a zero handle and does
		/// nothing, so repeated Dispose calls are harmless. An override that does not call this
		/// base version leaves the native object undeleted.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			// The lock turns the handle check, the delete and the reset into one step for threads
			// that dispose the same wrapper at the same time. Outside code that locks this same
			// instance will also block Dispose until it releases the lock.
			lock(this)
			{
				// A zero handle means the wrapper was already disposed, was released, or never
				// held a pointer. In any of these cases nothing is done.
				if(swigCPtr.Handle != IntPtr.Zero)
				{
					if (swigCMemOwn)
					{
						// The flag is cleared before the delete. If delete_CTwoDimArrays throws, a
						// later pass will still not try to delete the object again.
						swigCMemOwn = false;
						NWN2RulesLibPINVOKE.delete_CTwoDimArrays(swigCPtr);
					}
				// The handle is zeroed for owning and non-owning wrappers alike. This is what
				// makes every later call on a disposed wrapper send IntPtr.Zero.
				swigCPtr = new HandleRef(null, IntPtr.Zero);
				}
			}
		}


    /// <summary>
    /// The epic save and attack lookups take a level as a byte, 0 to 255, and return a byte
    /// computed by the native side. Nothing here checks the range, so any level reaches the native
    /// call unchanged.
    /// </summary>
    public byte GetEpicFortSaveBonus(byte nLevel) {
      return NWN2RulesLibPINVOKE.CTwoDimArrays_GetEpicFortSaveBonus(swigCPtr, nLevel);
    }

    public byte GetEpicRefSaveBonus(byte nLevel) {
      return NWN2RulesLibPINVOKE.CTwoDimArrays_GetEpicRefSaveBonus(swigCPtr, nLevel);
    }

    public byte GetEpicWillSaveBonus(byte nLevel) {
      return NWN2RulesLibPINVOKE.CTwoDimArrays_GetEpicWillSaveBonus(swigCPtr, nLevel);
    }

    /// <summary>
    /// Same forwarding as the three save lookups. The result is returned with no conversion, so its
    /// scale and meaning come only from the native side.
    /// </summary>
    public byte GetEpicAttackBonus(byte nLevel) {
      return NWN2RulesLibPINVOKE.CTwoDimArrays_GetEpicAttackBonus(swigCPtr, nLevel);
    }

	/// <summary>
	/// The native side builds the object from the resource manager handle. Passing true makes this
	/// wrapper the owner, so Dispose, or the finalizer if Dispose is skipped, deletes that object.
	/// </summary>
	public CTwoDimArrays(CExoResMan pExoResMan) : this(NWN2RulesLibPINVOKE.new_CTwoDimArrays(CExoResMan.getCPtr(pExoResMan)), true) {
		}

	/// <summary>
	/// Returns the native int result unchanged. This wrapper does not interpret it, so callers must
	/// read it against the native side's own convention.
	/// </summary>
	public int Load2DArrays() {
		return NWN2RulesLibPINVOKE.CTwoDimArrays_Load2DArrays(swigCPtr);
	}

	/// <summary>
	/// Also passes the native int result through unchanged. The wrapper keeps its pointer and
	/// ownership flag afterwards, so the object can still be disposed normally.
	/// </summary>
	public int UnLoad2DArrays() {
		return NWN2RulesLibPINVOKE.CTwoDimArrays_UnLoad2DArrays(swigCPtr);
	}

	/// <summary>
	/// Generic lookup. The enum is cast to its underlying int; for example, TDI_SURFACEMATERIAL
	/// becomes 2 and TDI_MAX becomes 106, and that number is sent to the native call. Nothing
	/// checks the range, so a cast such as (TwoDAIdentifier)500 is forwarded as 500.
	/// </summary>
	public C2DA GetTable(CTwoDimArrays.TwoDAIdentifier eTable) {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetTable(swigCPtr, (int)eTable);
		// A zero pointer becomes null, so callers must check for null. Otherwise the C2DA receives
		// false in the same argument position that, in this class's own constructor, decides
		// whether Dispose deletes the native object.
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	/// <summary>
	/// Cost tables are chosen by a byte index, 0 to 255, instead of by TwoDAIdentifier. The index
	/// is not checked before the native call, and a zero pointer comes back as null.
	/// </summary>
	public C2DA GetIPRPCostTable(byte nCostTable) {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetIPRPCostTable(swigCPtr, nCostTable);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	/// <summary>
	/// From here on, each getter calls its own fixed native entry point instead of taking an
	/// identifier. Each follows the GetTable pattern: a zero pointer gives null, and any other
	/// pointer gives a new C2DA built with false.
	/// </summary>
	public C2DA GetAppearanceTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetAppearanceTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetGenderTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetGenderTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetSurfaceMaterialTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetSurfaceMaterialTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetVisualEffectTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetVisualEffectTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	/// <summary>
	/// Every call allocates a new C2DA wrapper. Two calls that receive the same native pointer
	/// therefore return different managed objects, and comparing the results by reference gives
	/// false.
	/// </summary>
	public C2DA GetPersistentVisualEffectTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetPersistentVisualEffectTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetCreatureSpeedTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetCreatureSpeedTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetDoorTypesTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetDoorTypesTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetGenericDoorsTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetGenericDoorsTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetPlaceablesTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetPlaceablesTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetAreaTransitionTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetAreaTransitionTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetIPRPSpells() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetIPRPSpells(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	/// <summary>
	/// Nothing in this class links a dedicated getter to a TwoDAIdentifier member. This getter and
	/// GetTable are separate native calls, tied together only by similar names.
	/// </summary>
	public C2DA GetLightTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetLightTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetIPRPColor() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetIPRPColor(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetIPRPMelee() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetIPRPMelee(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetItemPropDefTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetItemPropDefTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetItemPropsTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetItemPropsTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetCreatureSizeTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetCreatureSizeTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetEncumbranceTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetEncumbranceTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetPortraitTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetPortraitTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	/// <summary>
	/// The body-part getters take no index and each returns one whole table. These are the chest
	/// getter here, the robe getter further on, and the group from belt to shoulder.
	/// </summary>
	public C2DA GetPartsChest() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetPartsChest(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetSpellSchoolTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetSpellSchoolTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetTrapTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetTrapTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetLightColorTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetLightColorTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetDamageTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetDamageTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetPartsRobe() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetPartsRobe(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetItemValueTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetItemValueTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetArmorVisualsTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetArmorVisualsTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetArmorRulesTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetArmorRulesTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetDmgReductionsTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetDmgReductionsTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetItemPropsMaterialsTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetItemPropsMaterialsTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetItemPropsDmgTypesTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetItemPropsDmgTypesTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetItemPropsAlignGroupsTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetItemPropsAlignGroupsTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetItemPropsVisualFXTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetItemPropsVisualFXTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetEffectIconsTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetEffectIconsTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetPartTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetPartTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetTileColorTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetTileColorTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetReplaceTextureTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetReplaceTextureTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetTailModelTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetTailModelTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetWingModelTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetWingModelTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetCursorTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetCursorTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetActionsTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetActionsTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetAmbientMusicTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetAmbientMusicTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetAmbientSoundTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetAmbientSoundTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetFootstepSoundsTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetFootstepSoundsTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetAppearanceSoundsTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetAppearanceSoundsTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetWeaponSoundsTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetWeaponSoundsTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetDefaultACSoundsTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetDefaultACSoundsTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetAmmunitionTypesTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetAmmunitionTypesTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetKeymapTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetKeymapTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetPlaceableSoundsTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetPlaceableSoundsTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetLoadHintsTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetLoadHintsTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetSwearFilterTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetSwearFilterTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	/// <summary>
	/// Like every getter, this one runs no null or disposed check on the managed side. The result
	/// depends only on what the native call returns for the current swigCPtr.
	/// </summary>
	public C2DA GetFloatingTextStyles() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetFloatingTextStyles(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetStateScriptsTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetStateScriptsTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetPoisonTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetPoisonTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetDiseaseTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetDiseaseTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetRepAdjustmentsTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetRepAdjustmentsTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetFractionalCRTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetFractionalCRTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetEncounterDifficultyTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetEncounterDifficultyTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetCategoryTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetCategoryTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetExcitedDurationTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetExcitedDurationTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetRestDurationTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetRestDurationTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	/// <summary>
	/// The body-part getters from belt to shoulder repeat the chest pattern, each with its own
	/// native entry point and the same null-on-zero rule.
	/// </summary>
	public C2DA GetPartsBelt() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetPartsBelt(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetPartsBicep() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetPartsBicep(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetPartsFoot() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetPartsFoot(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetPartsForearm() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetPartsForearm(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetPartsHand() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetPartsHand(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetPartsLegs() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetPartsLegs(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetPartsNeck() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetPartsNeck(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetPartsPelvis() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetPartsPelvis(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetPartsShin() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetPartsShin(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetPartsShoulder() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetPartsShoulder(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetXpBase() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetXpBase(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetAssociatesAnimalCompanionTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetAssociatesAnimalCompanionTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetAssociatesFamiliarTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetAssociatesFamiliarTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetSkillVsItemCostTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetSkillVsItemCostTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetRangesTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetRangesTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetPolymorphTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetPolymorphTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetDamageHitVisualTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetDamageHitVisualTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetBodyBagTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetBodyBagTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetIPRPFeatsTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetIPRPFeatsTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetMonsterDamageTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetMonsterDamageTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetOnHitTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetOnHitTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetOnHitSpellTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetOnHitSpellTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetOnHitDurationTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetOnHitDurationTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetACModTypeTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetACModTypeTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetWeightIncTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetWeightIncTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetArcaneSpellFailureTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetArcaneSpellFailureTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetIPRPBonusHP() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetIPRPBonusHP(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	/// <summary>
	/// Getter order does not follow enum order. This getter comes after GetIPRPBonusHP, while
	/// TDI_SCRIPT_SETS comes after TDI_COLORS, so the position of a getter here says nothing about
	/// its identifier value.
	/// </summary>
	public C2DA GetScriptSets() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetScriptSets(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetCombatAnimations() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetCombatAnimations(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetStandardAnimations() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetStandardAnimations(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetTiles() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetTiles(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetMetaTiles() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetMetaTiles(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetTrees() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetTrees(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetIconsTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetIconsTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetColorsTable() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetColorsTable(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetSkyRing() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetSkyRing(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetEmotes() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetEmotes(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetDeities2DA() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetDeities2DA(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	/// <summary>
	/// The three tile texture getters reach separate native entry points. They match
	/// TDI_TEXTURESTILEFLOOR, TDI_TEXTURESTILECEILING and TDI_TEXTURESTILEWALL by name only, not
	/// through GetTable.
	/// </summary>
	public C2DA GetTexturesTileFloor2DA() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetTexturesTileFloor2DA(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetTexturesTileCeiling2DA() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetTexturesTileCeiling2DA(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

	public C2DA GetTexturesTileWall2DA() {
		global::System.IntPtr cPtr = NWN2RulesLibPINVOKE.CTwoDimArrays_GetTexturesTileWall2DA(swigCPtr);
		return (cPtr == global::System.IntPtr.Zero) ? null : new C2DA(cPtr, false);
	}

  /// <summary>
  /// Integer identifiers used by GetTable. The members have no explicit values, so they count up
  /// from 0 in declaration order. Inserting a member shifts every later value: a new member before
  /// TDI_GENDER would move TDI_GENDER from 1 to 2 and change which table GetTable asks for.
  /// </summary>
  public enum TwoDAIdentifier {
    /// <summary>
    /// Value 0, which is also default(TwoDAIdentifier). An unset field of this type therefore
    /// selects this first table.
    /// </summary>
    TDI_APPEARANCE,
    TDI_GENDER,
    TDI_SURFACEMATERIAL,
    TDI_AREATRANSITION,
    TDI_PERSISTENTVISUALEFFECT,
    TDI_CREATURESPEED,
    TDI_DOORTYPES,
    TDI_GENERICDOORS,
    TDI_PLACEABLES,
    TDI_IPRP_SPELLS,
    TDI_IPRP_LIGHT,
    TDI_IPRP_COLOR,
    TDI_IPRP_MELEE,
    TDI_ITEMPROPDEF,
    TDI_ITEMPROPS,
    TDI_CREATURESIZE,
    TDI_ARMOR_VISUALS,
    TDI_ARMOR_STATS,
    TDI_PORTRAIT,
    TDI_PART,
    TDI_TILECOLOR,
    TDI_LIGHTCOLOR,
    TDI_REPLACETEXTURE,
    TDI_TAILMODEL,
    TDI_WINGMODEL,
    TDI_CURSOR,
    TDI_ACTIONS,
    TDI_AMBIENTMUSIC,
    TDI_AMBIENTSOUND,
    TDI_FOOTSTEPSOUNDS,
    TDI_APPEARANCESOUNDS,
    TDI_WEAPONSOUNDS,
    TDI_DEFAULTACSOUNDS,
    TDI_AMMUNITIONTYPES,
    TDI_KEYMAP,
    TDI_PLACEABLESOUNDS,
    TDI_EFFECTICONS,
    TDI_LOADHINTS,
    TDI_SWEARFILTER,
    TDI_STATESCRIPTS,
    /// <summary>
    /// Related members are not grouped together. This member is 40, while
    /// TDI_PERSISTENTVISUALEFFECT is 4, so read each value off its declaration position rather than
    /// guessing it from the name.
    /// </summary>
    TDI_VISUALEFFECT,
    TDI_TRAP,
    TDI_SPELLSCHOOL,
    TDI_POISON,
    TDI_DISEASE,
    TDI_REPADJUSTMENTS,
    TDI_FRACTIONALCR,
    TDI_CATEGORY,
    TDI_EXCITEDDURATION,
    TDI_RESTDURATION,
    TDI_ENCOUNTERDIFFICULTY,
    TDI_IPRP_MONSTERDAMAGE,
    TDI_ASSOCIATESANIMALCOMPANION,
    TDI_ASSOCIATESFAMILIAR,
    TDI_IPRP_DAMAGE,
    TDI_SKILLVSITEMCOST,
    TDI_IPRP_BONUSCOST,
    TDI_IPRP_SRCOST,
    TDI_IPRP_NEG5COST,
    TDI_IPRP_ARCSPELL,
    TDI_ENCUMBRANCE,
    TDI_PARTSBELT,
    TDI_PARTSBICEP,
    /// <summary>
    /// Position 63 in the enum, although GetPartsChest appears early among the getters. This is
    /// another case where getter order and identifier values differ.
    /// </summary>
    TDI_PARTSCHEST,
    TDI_PARTSFOOT,
    TDI_PARTSFOREARM,
    TDI_PARTSHAND,
    TDI_PARTSLEGS,
    TDI_PARTSNECK,
    TDI_PARTSPELVIS,
    TDI_PARTSSHIN,
    TDI_PARTSSHOULDER,
    TDI_PARTSROBE,
    TDI_ITEMVALUE,
    TDI_XPBASE,
    TDI_RANGES,
    TDI_POLYMORPH,
    TDI_ONHIT,
    TDI_ONHITSPELL,
    TDI_ONHITDURATION,
    TDI_DAMAGEHITVISUAL,
    TDI_IPRP_ACMODTYPE,
    TDI_IPRP_WEIGHTINC,
    TDI_BODYBAG,
    TDI_IPRP_FEATS,
    TDI_IPRP_BONUSHP,
    TDI_COMBATANIMS,
    TDI_STANDARDANIMS,
    TDI_TILES,
    TDI_METATILES,
    TDI_TREES,
    TDI_ICONS,
    TDI_COLORS,
    TDI_SCRIPT_SETS,
    TDI_SKYRING,
    TDI_EMOTES,
    TDI_DMGREDUCTIONS,
    TDI_IPRP_MATERIALS,
    TDI_IPRP_DMGTYPES,
    TDI_IPRP_ALIGNGRP,
    TDI_IPRP_VISUALFX,
    TDI_FTEXT_STYLES,
    TDI_DEITIES,
    TDI_TEXTURESTILEFLOOR,
    TDI_TEXTURESTILECEILING,
    TDI_TEXTURESTILEWALL,
    /// <summary>
    /// Last member, equal to 106, the number of members before it. That makes it a bound for a loop
    /// over every identifier from 0 to 105.
    /// </summary>
    TDI_MAX
  }
    }
}
