using System;

namespace DaltaVex.Utils
{
    /// <summary>
    /// Helper for calculating how many lines must be scrolled as a result of the mouse wheel being turned.
    /// Supports fractional lines per notch, remainder is stored until next notch.
    /// </summary>    
    public sealed class WheelRows
    {

        /// <summary>
        /// Wheel Delta per notch is always 120 by design.
        /// </summary>
        public const int Notch = 120;

        /// <summary>
        /// A Win32 Special value meaning one page per notch.
        /// </summary>
        public const int PageLines = -1;

        /// <summary>
        /// Remainder since last notch.
        /// </summary>
        private int m_iLeft = 0;

        /// <summary>
        /// Applies a mouse wheel turn and returns the number of lines to scroll.
        /// </summary>
        /// <param name="iDelta">Multiple of 120, from Mouse position or event.</param>
        /// <param name="iLinesPerNotch">The number of lines that should be scrolled for each notch of the wheel.  For fractional values spanning notches, remainder is between calls.</param>                
        /// <param name="iPageRows">The Number of Rows on a Page.</param>
        public int Turn(int iDelta, int iLinesPerNotch, int iPageRows)
        {
            // If sign differs, entering a new direction, discard whatever was left.  We're going the other way now...
            if (m_iLeft != 0 && Math.Sign(m_iLeft) != Math.Sign(iDelta))
            {
                // Without this reset, a leftover -80 from an upward turn would swallow part of the
                // next downward turn.
                m_iLeft = 0;
            }

            // Scale scroll amount by lines per notch.  -1 means page size.
            m_iLeft += iDelta * (iLinesPerNotch == WheelRows.PageLines ? iPageRows : iLinesPerNotch);

            // Determine how many rows
            int iLines = m_iLeft / WheelRows.Notch;

            // Save what's left off until the next call.
            m_iLeft -= iLines * WheelRows.Notch;

            // Integer division truncates toward zero, so the leftover keeps the turn's sign.
            // Example: 1 line per notch and three deltas of 40 return 0, 0, 1. A delta of -200
            // returns -1 and keeps -80.
            return iLines;
        }

    }


    

}
