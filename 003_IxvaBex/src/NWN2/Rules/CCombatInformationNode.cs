/*
 * Wraps a native modifier node whose fields are read and written through NWN2RulesLibPINVOKE on
 * every property access, with no managed copy of the values. Nodes made with the public
 * constructor own their native memory. The handle, ownership flag, swigRelease, Dispose and
 * finalizer follow the same rules as in CCombatInformation, so disposal deletes owned memory once
 * and then leaves a zero handle. Nodes are attached to a CCombatInformation list by handle through
 * its AddToAttackList and AddToDamageList methods.
 */
namespace IxvaBex.NWN2.Rules {
    
    
    public class CCombatInformationNode : global::System.IDisposable {
        private global::System.Runtime.InteropServices.HandleRef swigCPtr;
        protected bool swigCMemOwn;
        
        /// <summary>
        /// Each property get or set is a separate native call; after disposal, these calls run
        /// against a zero handle.
        /// </summary>
        public sbyte m_nModifier {
            set {
                NWN2RulesLibPINVOKE.CCombatInformationNode_m_nModifier_set(swigCPtr, value);
            } 
            get {
                sbyte ret = NWN2RulesLibPINVOKE.CCombatInformationNode_m_nModifier_get(swigCPtr);
                return ret;
            } 
        }
        
        public byte m_nModifierType {
            set {
                NWN2RulesLibPINVOKE.CCombatInformationNode_m_nModifierType_set(swigCPtr, value);
            } 
            get {
                byte ret = NWN2RulesLibPINVOKE.CCombatInformationNode_m_nModifierType_get(swigCPtr);
                return ret;
            } 
        }
        
        public byte m_nWeaponWield {
            set {
                NWN2RulesLibPINVOKE.CCombatInformationNode_m_nWeaponWield_set(swigCPtr, value);
            } 
            get {
                byte ret = NWN2RulesLibPINVOKE.CCombatInformationNode_m_nWeaponWield_get(swigCPtr);
                return ret;
            } 
        }
        
        public byte m_nVersusAlignLawChaos {
            set {
                NWN2RulesLibPINVOKE.CCombatInformationNode_m_nVersusAlignLawChaos_set(swigCPtr, value);
            } 
            get {
                byte ret = NWN2RulesLibPINVOKE.CCombatInformationNode_m_nVersusAlignLawChaos_get(swigCPtr);
                return ret;
            } 
        }
        
        public byte m_nVersusAlignGoodEvil {
            set {
                NWN2RulesLibPINVOKE.CCombatInformationNode_m_nVersusAlignGoodEvil_set(swigCPtr, value);
            } 
            get {
                byte ret = NWN2RulesLibPINVOKE.CCombatInformationNode_m_nVersusAlignGoodEvil_get(swigCPtr);
                return ret;
            } 
        }
        
        public byte m_nVersusRace {
            set {
                NWN2RulesLibPINVOKE.CCombatInformationNode_m_nVersusRace_set(swigCPtr, value);
            } 
            get {
                byte ret = NWN2RulesLibPINVOKE.CCombatInformationNode_m_nVersusRace_get(swigCPtr);
                return ret;
            } 
        }
        
        /// <summary>
        /// Exchanged as int, and the managed side does not limit it to 0 or 1.
        /// </summary>
        public int m_bBurst {
            set {
                NWN2RulesLibPINVOKE.CCombatInformationNode_m_bBurst_set(swigCPtr, value);
            } 
            get {
                int ret = NWN2RulesLibPINVOKE.CCombatInformationNode_m_bBurst_get(swigCPtr);
                return ret;
            } 
        }
        
        internal CCombatInformationNode(global::System.IntPtr cPtr, bool cMemoryOwn) {
            swigCMemOwn = cMemoryOwn;
            swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
        }
        
        internal static global::System.Runtime.InteropServices.HandleRef getCPtr(CCombatInformationNode obj) {
            return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
        }
        
        /// <summary>
        /// Clears ownership before Dispose so the native node is not deleted, then returns the
        /// saved handle; it throws when this wrapper never owned the node.
        /// </summary>
        internal static global::System.Runtime.InteropServices.HandleRef swigRelease(CCombatInformationNode obj) {
            if (obj != null) {
                if (!obj.swigCMemOwn) {
                    throw new global::System.ApplicationException("Cannot release ownership as memory is not owned");
                }
                global::System.Runtime.InteropServices.HandleRef ptr = obj.swigCPtr;
                obj.swigCMemOwn = false;
                obj.Dispose();
                return ptr;
            }
            else {
                return new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
            }
        }
        
        ~CCombatInformationNode() {
            Dispose(false);
        }
        
        public void Dispose() {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// The lock and the zero-handle check together make repeated or concurrent disposal delete
        /// the native node at most once.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            lock(this) {
                if (swigCPtr.Handle != global::System.IntPtr.Zero) {
                    if (swigCMemOwn) {
                        swigCMemOwn = false;
                        NWN2RulesLibPINVOKE.delete_CCombatInformationNode(swigCPtr);
                    }
                    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
                }
            }
        }
        
        /// <summary>
        /// Allocates a new native node owned by this wrapper; it is deleted when the wrapper is
        /// disposed or finalized, unless swigRelease has taken ownership first.
        /// </summary>
        public CCombatInformationNode() : this(NWN2RulesLibPINVOKE.new_CCombatInformationNode(), true) {
        }
    }
}
