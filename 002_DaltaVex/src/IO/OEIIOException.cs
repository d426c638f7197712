/*
 * An I/O error that carries a cause code; ToString shows only that code, not the message or stack
 * trace.
 */
using System;


namespace DaltaVex.IO
{
    public class OEIIOException : Exception
    {
        private OEIIOExceptionCause m_cCause;
        public OEIIOExceptionCause Cause
        {
            get { return m_cCause; }
        }

        public OEIIOException(OEIIOExceptionCause cCause)
        {
            m_cCause = cCause;
        }

        public override string ToString()
        {
            return "IO exception: " + m_cCause.ToString();
        }
    }
}
