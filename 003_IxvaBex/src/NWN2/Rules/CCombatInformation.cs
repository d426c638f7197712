/*
 * Wraps a native combat-information object behind a managed handle and exposes its fields as
 * get/set pairs. Each pair is a single call through NWN2RulesLibPINVOKE with the stored handle,
 * and nothing is cached on the managed side. The public constructor creates the native object and
 * owns it, while the internal constructor adopts an existing pointer with whatever ownership the
 * caller states. Dispose, the finalizer and swigRelease share the handle and ownership flag, and
 * after disposal every method still runs but passes a zero handle to native code. Attack and
 * damage modifier nodes are built separately as CCombatInformationNode objects and attached by
 * handle through the Add methods.
 */
namespace IxvaBex.NWN2.Rules {
    
    
    public class CCombatInformation : global::System.IDisposable {
        /// <summary>
        /// Keeps the native pointer paired with this wrapper, so the wrapper stays reachable for
        /// the length of each native call that receives it; it is replaced by a zero handle once
        /// disposed.
        /// </summary>
        private global::System.Runtime.InteropServices.HandleRef swigCPtr;
        /// <summary>
        /// True when this wrapper must delete the native object; it is cleared before deletion, so
        /// deletion happens at most once.
        /// </summary>
        protected bool swigCMemOwn;
        
        /// <summary>
        /// Adopts an existing native pointer as is; cMemoryOwn decides whether disposing this
        /// wrapper deletes the native object.
        /// </summary>
        internal CCombatInformation(global::System.IntPtr cPtr, bool cMemoryOwn) {
            swigCMemOwn = cMemoryOwn;
            swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
        }
        
        /// <summary>
        /// Lets other wrappers pass this object to native calls; a null argument becomes a zero
        /// handle rather than an exception.
        /// </summary>
        internal static global::System.Runtime.InteropServices.HandleRef getCPtr(CCombatInformation obj) {
            return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
        }
        
        /// <summary>
        /// Hands ownership to the caller: it clears the flag first so the following Dispose only
        /// zeroes the handle without deleting, then returns the handle saved beforehand. It throws
        /// if this wrapper never owned the memory, and it returns a zero handle for null.
        /// </summary>
        internal static global::System.Runtime.InteropServices.HandleRef swigRelease(CCombatInformation obj) {
            if (obj != null) {
                if (!obj.swigCMemOwn) {
                    throw new global::System.ApplicationException("Cannot release ownership as memory is not owned");
                }
                // Saved before Dispose, because Dispose replaces swigCPtr with a zero handle.
                global::System.Runtime.InteropServices.HandleRef ptr = obj.swigCPtr;
                obj.swigCMemOwn = false;
                obj.Dispose();
                return ptr;
            }
            else {
                return new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
            }
        }
        
        /// <summary>
        /// Runs only when Dispose was never called, since Dispose suppresses finalization; the
        /// cleanup below ignores the disposing argument, so both paths behave the same.
        /// </summary>
        ~CCombatInformation() {
            Dispose(false);
        }
        
        public void Dispose() {
            Dispose(true);
            // The finalizer has nothing left to do once the native object has been released here.
            global::System.GC.SuppressFinalize(this);
        }
        
        protected virtual void Dispose(bool disposing) {
            // Serializes cleanup so that an explicit Dispose and the finalizer cannot both delete
            // the native object.
            lock(this) {
                // A zero handle means cleanup already ran, so repeated Dispose calls do nothing.
                if (swigCPtr.Handle != global::System.IntPtr.Zero) {
                    if (swigCMemOwn) {
                        // Cleared before the native delete so that any later call finds nothing to
                        // delete.
                        swigCMemOwn = false;
                        NWN2RulesLibPINVOKE.delete_CCombatInformation(swigCPtr);
                    }
                    // Zeroed whether or not the memory was owned, so a non-owning wrapper also
                    // stops referring to the native object.
                    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
                }
            }
        }
        
        /// <summary>
        /// Creates a new native object and takes ownership, so disposing or finalizing this wrapper
        /// deletes it unless swigRelease has handed it off.
        /// </summary>
        public CCombatInformation() : this(NWN2RulesLibPINVOKE.new_CCombatInformation(), true) {
        }
        
        public void Reset() {
            NWN2RulesLibPINVOKE.CCombatInformation_Reset(swigCPtr);
        }
        
        /// <summary>
        /// Byte setters accept 0 to 255. A larger int needs an explicit cast, which in unchecked
        /// code keeps only the low 8 bits; for example, 300 becomes 44.
        /// </summary>
        public void SetNumAttacks(byte nValue) {
            NWN2RulesLibPINVOKE.CCombatInformation_SetNumAttacks(swigCPtr, nValue);
        }
        
        public byte GetNumAttacks() {
            byte ret = NWN2RulesLibPINVOKE.CCombatInformation_GetNumAttacks(swigCPtr);
            return ret;
        }
        
        public void SetSpellResistance(byte nValue) {
            NWN2RulesLibPINVOKE.CCombatInformation_SetSpellResistance(swigCPtr, nValue);
        }
        
        public byte GetSpellResistance() {
            byte ret = NWN2RulesLibPINVOKE.CCombatInformation_GetSpellResistance(swigCPtr);
            return ret;
        }
        
        public void SetArcaneSpellFailure(byte nValue) {
            NWN2RulesLibPINVOKE.CCombatInformation_SetArcaneSpellFailure(swigCPtr, nValue);
        }
        
        public byte GetArcaneSpellFailure() {
            byte ret = NWN2RulesLibPINVOKE.CCombatInformation_GetArcaneSpellFailure(swigCPtr);
            return ret;
        }
        
        public void SetArmorCheckPenalty(byte nValue) {
            NWN2RulesLibPINVOKE.CCombatInformation_SetArmorCheckPenalty(swigCPtr, nValue);
        }
        
        public byte GetArmorCheckPenalty() {
            byte ret = NWN2RulesLibPINVOKE.CCombatInformation_GetArmorCheckPenalty(swigCPtr);
            return ret;
        }
        
        public void SetUnarmedDamageDice(byte nValue) {
            NWN2RulesLibPINVOKE.CCombatInformation_SetUnarmedDamageDice(swigCPtr, nValue);
        }
        
        public byte GetUnarmedDamageDice() {
            byte ret = NWN2RulesLibPINVOKE.CCombatInformation_GetUnarmedDamageDice(swigCPtr);
            return ret;
        }
        
        public void SetUnarmedDamageDie(byte nValue) {
            NWN2RulesLibPINVOKE.CCombatInformation_SetUnarmedDamageDie(swigCPtr, nValue);
        }
        
        public byte GetUnarmedDamageDie() {
            byte ret = NWN2RulesLibPINVOKE.CCombatInformation_GetUnarmedDamageDie(swigCPtr);
            return ret;
        }
        
        /// <summary>
        /// The index is passed straight to native code, and no range check happens on the managed
        /// side for any of the per-index creature damage accessors.
        /// </summary>
        public void SetCreatureDamageDice(byte nIndex, byte nValue) {
            NWN2RulesLibPINVOKE.CCombatInformation_SetCreatureDamageDice(swigCPtr, nIndex, nValue);
        }
        
        public byte GetCreatureDamageDice(byte nIndex) {
            byte ret = NWN2RulesLibPINVOKE.CCombatInformation_GetCreatureDamageDice(swigCPtr, nIndex);
            return ret;
        }
        
        public void SetCreatureDamageDie(byte nIndex, byte nValue) {
            NWN2RulesLibPINVOKE.CCombatInformation_SetCreatureDamageDie(swigCPtr, nIndex, nValue);
        }
        
        public byte GetCreatureDamageDie(byte nIndex) {
            byte ret = NWN2RulesLibPINVOKE.CCombatInformation_GetCreatureDamageDie(swigCPtr, nIndex);
            return ret;
        }
        
        public void SetCreatureDamageModifier(byte nIndex, byte nValue) {
            NWN2RulesLibPINVOKE.CCombatInformation_SetCreatureDamageModifier(swigCPtr, nIndex, nValue);
        }
        
        public sbyte GetCreatureDamageModifier(sbyte nIndex) {
            sbyte ret = NWN2RulesLibPINVOKE.CCombatInformation_GetCreatureDamageModifier(swigCPtr, nIndex);
            return ret;
        }
        
        public void SetOnHandCriticalHitRange(byte nValue) {
            NWN2RulesLibPINVOKE.CCombatInformation_SetOnHandCriticalHitRange(swigCPtr, nValue);
        }
        
        public byte GetOnHandCriticalHitRange() {
            byte ret = NWN2RulesLibPINVOKE.CCombatInformation_GetOnHandCriticalHitRange(swigCPtr);
            return ret;
        }
        
        public void SetOnHandCriticalHitMultiplier(byte nValue) {
            NWN2RulesLibPINVOKE.CCombatInformation_SetOnHandCriticalHitMultiplier(swigCPtr, nValue);
        }
        
        public byte GetOnHandCriticalHitMultiplier() {
            byte ret = NWN2RulesLibPINVOKE.CCombatInformation_GetOnHandCriticalHitMultiplier(swigCPtr);
            return ret;
        }
        
        /// <summary>
        /// Signed modifiers use sbyte, so their range is -128 to 127; an unchecked cast of 200
        /// arrives as -56.
        /// </summary>
        public void SetOnHandAttackModifier(sbyte nValue) {
            NWN2RulesLibPINVOKE.CCombatInformation_SetOnHandAttackModifier(swigCPtr, nValue);
        }
        
        public sbyte GetOnHandAttackModifier() {
            sbyte ret = NWN2RulesLibPINVOKE.CCombatInformation_GetOnHandAttackModifier(swigCPtr);
            return ret;
        }
        
        public void SetOnHandDamageModifier(sbyte nValue) {
            NWN2RulesLibPINVOKE.CCombatInformation_SetOnHandDamageModifier(swigCPtr, nValue);
        }
        
        public sbyte GetOnHandDamageModifier() {
            sbyte ret = NWN2RulesLibPINVOKE.CCombatInformation_GetOnHandDamageModifier(swigCPtr);
            return ret;
        }
        
        public void SetOffHandCriticalHitRange(byte nValue) {
            NWN2RulesLibPINVOKE.CCombatInformation_SetOffHandCriticalHitRange(swigCPtr, nValue);
        }
        
        public byte GetOffHandCriticalHitRange() {
            byte ret = NWN2RulesLibPINVOKE.CCombatInformation_GetOffHandCriticalHitRange(swigCPtr);
            return ret;
        }
        
        public void SetOffHandCriticalHitMultiplier(byte nValue) {
            NWN2RulesLibPINVOKE.CCombatInformation_SetOffHandCriticalHitMultiplier(swigCPtr, nValue);
        }
        
        public byte GetOffHandCriticalHitMultiplier() {
            byte ret = NWN2RulesLibPINVOKE.CCombatInformation_GetOffHandCriticalHitMultiplier(swigCPtr);
            return ret;
        }
        
        public void SetOffHandAttackModifier(sbyte nValue) {
            NWN2RulesLibPINVOKE.CCombatInformation_SetOffHandAttackModifier(swigCPtr, nValue);
        }
        
        public sbyte GetOffHandAttackModifier() {
            sbyte ret = NWN2RulesLibPINVOKE.CCombatInformation_GetOffHandAttackModifier(swigCPtr);
            return ret;
        }
        
        public void SetOffHandDamageModifier(sbyte nValue) {
            NWN2RulesLibPINVOKE.CCombatInformation_SetOffHandDamageModifier(swigCPtr, nValue);
        }
        
        public sbyte GetOffHandDamageModifier() {
            sbyte ret = NWN2RulesLibPINVOKE.CCombatInformation_GetOffHandDamageModifier(swigCPtr);
            return ret;
        }
        
        /// <summary>
        /// Object identifiers pass through as uint, and the managed side does not interpret them.
        /// </summary>
        public void SetOnHandObject(uint oidObject) {
            NWN2RulesLibPINVOKE.CCombatInformation_SetOnHandObject(swigCPtr, oidObject);
        }
        
        public uint GetOnHandObject() {
            uint ret = NWN2RulesLibPINVOKE.CCombatInformation_GetOnHandObject(swigCPtr);
            return ret;
        }
        
        public void SetOffHandObject(uint oidObject) {
            NWN2RulesLibPINVOKE.CCombatInformation_SetOffHandObject(swigCPtr, oidObject);
        }
        
        public uint GetOffHandObject() {
            uint ret = NWN2RulesLibPINVOKE.CCombatInformation_GetOffHandObject(swigCPtr);
            return ret;
        }
        
        /// <summary>
        /// These equipped and state values cross as int and are returned unchanged; no conversion
        /// to bool or limit to 0 and 1 happens here.
        /// </summary>
        public int GetOnHandWeaponEquipped() {
            int ret = NWN2RulesLibPINVOKE.CCombatInformation_GetOnHandWeaponEquipped(swigCPtr);
            return ret;
        }
        
        public void SetOffHandWeaponEquipped(int bValue) {
            NWN2RulesLibPINVOKE.CCombatInformation_SetOffHandWeaponEquipped(swigCPtr, bValue);
        }
        
        public int GetOffHandWeaponEquipped() {
            int ret = NWN2RulesLibPINVOKE.CCombatInformation_GetOffHandWeaponEquipped(swigCPtr);
            return ret;
        }
        
        public void SetOffHandShieldEquipped(int bValue) {
            NWN2RulesLibPINVOKE.CCombatInformation_SetOffHandShieldEquipped(swigCPtr, bValue);
        }
        
        public int GetOffHandShieldEquipped() {
            int ret = NWN2RulesLibPINVOKE.CCombatInformation_GetOffHandShieldEquipped(swigCPtr);
            return ret;
        }
        
        public void SetRangedWeaponEquipped(int bValue) {
            NWN2RulesLibPINVOKE.CCombatInformation_SetRangedWeaponEquipped(swigCPtr, bValue);
        }
        
        public int GetRangedWeaponEquipped() {
            int ret = NWN2RulesLibPINVOKE.CCombatInformation_GetRangedWeaponEquipped(swigCPtr);
            return ret;
        }
        
        public int GetIsUnarmed() {
            int ret = NWN2RulesLibPINVOKE.CCombatInformation_GetIsUnarmed(swigCPtr);
            return ret;
        }
        
        /// <summary>
        /// The native int is cast to the enum without validation, so a value that matches no named
        /// rank still comes back as an enum value.
        /// </summary>
        public CNWItem.ArmorRank GetArmorRank() {
            CNWItem.ArmorRank ret = (CNWItem.ArmorRank)NWN2RulesLibPINVOKE.CCombatInformation_GetArmorRank(swigCPtr);
            return ret;
        }
        
        /// <summary>
        /// Sends the enum's underlying integer value.
        /// </summary>
        public void SetArmorRank(CNWItem.ArmorRank eRank) {
            NWN2RulesLibPINVOKE.CCombatInformation_SetArmorRank(swigCPtr, (int)eRank);
        }
        
        public int GetIsDualWielding() {
            int ret = NWN2RulesLibPINVOKE.CCombatInformation_GetIsDualWielding(swigCPtr);
            return ret;
        }
        
        /// <summary>
        /// Returns null when native code yields a zero pointer; otherwise it wraps the returned
        /// pointer with the ownership argument false.
        /// </summary>
        public CExoString GetOffHandString() {
            System.IntPtr cPtr = NWN2RulesLibPINVOKE.CCombatInformation_GetOffHandString(swigCPtr);
            CExoString ret = (cPtr == global::System.IntPtr.Zero) ? null : new CExoString(cPtr, false);
            return ret;
        }
        
        public CExoString GetOnHandString() {
            System.IntPtr cPtr = NWN2RulesLibPINVOKE.CCombatInformation_GetOnHandString(swigCPtr);
            CExoString ret = (cPtr == global::System.IntPtr.Zero) ? null : new CExoString(cPtr, false);
            return ret;
        }
        
        public byte GetDamageDie() {
            byte ret = NWN2RulesLibPINVOKE.CCombatInformation_GetDamageDie(swigCPtr);
            return ret;
        }
        
        public void SetDamageDie(byte nValue) {
            NWN2RulesLibPINVOKE.CCombatInformation_SetDamageDie(swigCPtr, nValue);
        }
        
        public byte GetDamageDice() {
            byte ret = NWN2RulesLibPINVOKE.CCombatInformation_GetDamageDice(swigCPtr);
            return ret;
        }
        
        public void SetDamageDice(byte nValue) {
            NWN2RulesLibPINVOKE.CCombatInformation_SetDamageDice(swigCPtr, nValue);
        }
        
        /// <summary>
        /// Exposes the native attack modifier list as an opaque wrapper built with ownership false;
        /// it returns null when native code gives a zero pointer.
        /// </summary>
        public SWIGTYPE_p_CExoArrayListT_CCombatInformationNode_p_t GetAttackModList() {
            System.IntPtr cPtr = NWN2RulesLibPINVOKE.CCombatInformation_GetAttackModList(swigCPtr);
            SWIGTYPE_p_CExoArrayListT_CCombatInformationNode_p_t ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_CExoArrayListT_CCombatInformationNode_p_t(cPtr, false);
            return ret;
        }
        
        public void ClearAttackList() {
            NWN2RulesLibPINVOKE.CCombatInformation_ClearAttackList(swigCPtr);
        }
        
        /// <summary>
        /// A null node reaches native code as a zero handle through getCPtr. Because the node is
        /// not passed through swigRelease, the managed node keeps its own ownership flag.
        /// </summary>
        public void AddToAttackList(CCombatInformationNode pNode) {
            NWN2RulesLibPINVOKE.CCombatInformation_AddToAttackList(swigCPtr, CCombatInformationNode.getCPtr(pNode));
        }
        
        /// <summary>
        /// Built the same way as GetAttackModList: null for a zero pointer, otherwise a wrapper
        /// created with ownership false.
        /// </summary>
        public SWIGTYPE_p_CExoArrayListT_CCombatInformationNode_p_t GetDamageModList() {
            System.IntPtr cPtr = NWN2RulesLibPINVOKE.CCombatInformation_GetDamageModList(swigCPtr);
            SWIGTYPE_p_CExoArrayListT_CCombatInformationNode_p_t ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_CExoArrayListT_CCombatInformationNode_p_t(cPtr, false);
            return ret;
        }
        
        public void ClearDamageList() {
            NWN2RulesLibPINVOKE.CCombatInformation_ClearDamageList(swigCPtr);
        }
        
        public void AddToDamageList(CCombatInformationNode pNode) {
            NWN2RulesLibPINVOKE.CCombatInformation_AddToDamageList(swigCPtr, CCombatInformationNode.getCPtr(pNode));
        }
        
        /// <summary>
        /// SaveData and LoadData forward both resource handles to native code and return its int
        /// result unchanged; null arguments become zero handles through getCPtr.
        /// </summary>
        public int SaveData(SWIGTYPE_p_CResGFF pRes, SWIGTYPE_p_CResStruct pStruct) {
            int ret = NWN2RulesLibPINVOKE.CCombatInformation_SaveData(swigCPtr, SWIGTYPE_p_CResGFF.getCPtr(pRes), SWIGTYPE_p_CResStruct.getCPtr(pStruct));
            return ret;
        }
        
        public int LoadData(SWIGTYPE_p_CResGFF pRes, SWIGTYPE_p_CResStruct pStruct) {
            int ret = NWN2RulesLibPINVOKE.CCombatInformation_LoadData(swigCPtr, SWIGTYPE_p_CResGFF.getCPtr(pRes), SWIGTYPE_p_CResStruct.getCPtr(pStruct));
            return ret;
        }
    }
}
