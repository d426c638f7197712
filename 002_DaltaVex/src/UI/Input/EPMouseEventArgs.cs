using System.Windows.Forms;

namespace DaltaVex.UI.Input
{
    /// <summary>
    /// Custom Mouse Event
    /// </summary>
    public class EPMouseEventArgs : MouseEventArgs
    {
        #region Member Variables
        /// <summary>
        /// Starts false and is set by a receiver that consumed the event. The base MouseEventArgs
        /// has no Handled flag, so callers read this one instead.
        /// </summary>
        bool m_bHandled = false;
        #endregion

        #region Properties
        /// <summary>
        /// Set to true if the event has been handled.
        /// </summary>
        public bool Handled { get { return m_bHandled; } set { m_bHandled = value; } }
        #endregion

        #region Constructors
        /// <summary>
        /// Custom Mouse Event
        /// </summary>
        public EPMouseEventArgs(MouseButtons button, int clicks, int x, int y, int delta) : base(button, clicks, x, y, delta)
        {
        }

        /// <summary>
        /// Custom Mouse Event
        /// </summary>
        public EPMouseEventArgs(MouseEventArgs eArgs) : base(eArgs.Button, eArgs.Clicks, eArgs.X, eArgs.Y, eArgs.Delta)
        {
        }
        #endregion
    }
}
