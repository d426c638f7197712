/*
 * A mutable holder that pairs a reflection MemberInfo with two arbitrary values, LHS and RHS. The
 * constructor assigns all three through the public property setters.
 */
using System.Reflection;

namespace DaltaVex.Utils
{
    public class ReflectionDifferenceTuple
    {
        /// <summary>
        /// Nothing checks these fields for null, so any of them may hold null.
        /// </summary>
        private MemberInfo m_cInfo;
        private object m_oLHS;
        private object m_oRHS;

        public System.Reflection.MemberInfo Info
        {
            get { return m_cInfo; }
            set { m_cInfo = value; }
        }

        public object LHS
        {
            get { return m_oLHS; }
            set { m_oLHS = value; }
        }

        public object RHS
        {
            get { return m_oRHS; }
            set { m_oRHS = value; }
        }

        public ReflectionDifferenceTuple(MemberInfo cInfo, object cLHS, object cRHS)
        {
            Info = cInfo;
            LHS = cLHS;
            RHS = cRHS;
        }
    }
}
