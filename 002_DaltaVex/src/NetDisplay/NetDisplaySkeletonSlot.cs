/*
 * Holds one skeleton slot's settings for a model: the skeleton name, an offset flag, the base
 * animation name and whether base animations are used, a variant, and base skeleton and creature
 * names. Every property is a plain get/set, and nothing here talks to the renderer. One
 * constructor ties the slot to a parent NetDisplayModel and an NWN2_AnimatableSlot and leaves the
 * other settings at their defaults. The other fills in all the settings but sets no parent or
 * slot.
 */
using ManagedElectron;
using NWN2_GameModelEnums;

namespace DaltaVex.NetDisplay
{
    public class NetDisplaySkeletonSlot
    {
        /// <summary>
        /// The parent and slot are set only by the first constructor, and no property exposes them.
        /// </summary>
        private NetDisplayModel m_cParent;
        private NWN2_AnimatableSlot m_eAnimatableSlot;
        private string m_sSkeletonName = string.Empty;
        private bool m_bOffsetOff = false;
        private bool m_bUseBaseAnims = false;
        private string m_sBaseAnimationName = string.Empty;
        /// <summary>
        /// Variant starts at 1 unless the second constructor supplies a value.
        /// </summary>
        private byte m_ucVariant = 1;
        private string m_sBaseSkeletonName = string.Empty;
        private string m_sBaseCreatureName = string.Empty;

        public string SkeletonName
        {
            get { return m_sSkeletonName; }
            set { m_sSkeletonName = value; }
        }
        public bool OffsetOff
        {
            get { return m_bOffsetOff; }
            set { m_bOffsetOff = value; }
        }
        public bool UseBaseAnims
        {
            get { return m_bUseBaseAnims; }
            set { m_bUseBaseAnims = value; }
        }
        public string BaseAnimationName
        {
            get { return m_sBaseAnimationName; }
            set { m_sBaseAnimationName = value; }
        }
        public byte Variant
        {
            get { return m_ucVariant; }
            set { m_ucVariant = value; }
        }
        public string BaseSkeletonName
        {
            get { return m_sBaseSkeletonName; }
            set { m_sBaseSkeletonName = value; }
        }
        public string BaseCreatureName
        {
            get { return m_sBaseCreatureName; }
            set { m_sBaseCreatureName = value; }
        }

        public NetDisplaySkeletonSlot(NetDisplayModel cParent, NWN2_AnimatableSlot eSlot)
        {
            m_cParent = cParent;
            m_eAnimatableSlot = eSlot;
        }

        public NetDisplaySkeletonSlot(string sSkeletonName, bool bOffsetOff, string sBaseAnimationName, byte ucVariant, string sBaseSkeletonName, string sBaseCreatureName)
        {
            m_sSkeletonName = sSkeletonName;
            m_bOffsetOff = bOffsetOff;
            // UseBaseAnims is true only when a base animation name is given. Null or an empty
            // string gives false, and a name such as "idle" gives true. Changing BaseAnimationName
            // later does not update this flag.
            m_bUseBaseAnims = ((sBaseAnimationName != string.Empty) && (sBaseAnimationName != null));
            m_sBaseAnimationName = sBaseAnimationName;
            m_ucVariant = ucVariant;
            m_sBaseSkeletonName = sBaseSkeletonName;
            m_sBaseCreatureName = sBaseCreatureName;
        }
    }
}
