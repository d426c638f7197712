using System;
using System.Collections.Generic;
using DaltaVex.Utils;
using System.Drawing;
using System.Windows.Forms;

namespace DaltaVex.NetDisplay
{
    /// <summary>
    /// Represents a renderable window surface for a 3D scene.
    /// </summary>
    public class NetDisplayWindow
    {
        #region Private Variables
        private NetDisplayScene m_cScene;
        private IntPtr m_cHandle;
        private bool m_bWidescreenMode;
        private bool m_bDrawMarquee;
        private Rectangle m_cMarqueeRectangle = Rectangle.Empty;
        private bool m_bActiveWindow;
        #endregion

        #region Public Properties
        public NetDisplayScene Scene
        {
            get { return m_cScene; }
            set { m_cScene = value; }
        }
        public IntPtr Handle
        {
            get { return m_cHandle; }
            set { m_cHandle = value; }
        }
        public bool WidescreenMode
        {
            get { return m_bWidescreenMode; }
            set { m_bWidescreenMode = value; }
        }
        public bool DrawMarquee
        {
            get { return m_bDrawMarquee; }
            set { m_bDrawMarquee = value; }
        }

        public Rectangle MarqueeRectangle
        {
            get { return m_cMarqueeRectangle; }
            set { m_cMarqueeRectangle = value; }
        }

        /// <summary>
        /// This is the only property that notifies the manager; the others just store their values.
        /// </summary>
        public bool ActiveWindow
        {
            get { return m_bActiveWindow; }
            set
            {
                // Assigning the current value again does nothing, so the manager only hears of
                // real changes.
                if (m_bActiveWindow != value)
                {
                    m_bActiveWindow = value;

                    // Only pass off the active state if this window has a render target.
                    if (Scene != null)
                        NetDisplayManager.Instance.SetWindowProperty(this);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Represents a collection of windows.
    /// </summary>
    public class NetDisplayWindowCollection : OEICollectionWithEvents
    {
        #region Public Properties
        /// <summary>
        /// Grab the window at the specified index.
        /// </summary>
        public NetDisplayWindow this[int iIndex]
        {
            // Yields null rather than throwing when the entry is not a NetDisplayWindow.
            get { return this.List[iIndex] as NetDisplayWindow; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Adds a window.
        /// </summary>
        public int Add(NetDisplayWindow cWindow)
        {
            return this.List.Add(cWindow);
        }

        /// <summary>
        /// Removes the specified object.
        /// </summary>
        public NetDisplayWindow Remove(NetDisplayWindow cWindow)
        {
            if (this.List.Contains(cWindow) == true)
            {
                this.List.Remove(cWindow);
            }

            // The argument is returned whether or not it was in the collection.
            return cWindow;
        }

        /// <summary>
        /// Removes the window at the specified index.
        /// </summary>
        public NetDisplayWindow Remove(int iIndex)
        {
            // The window is read before removal so it can be returned.
            NetDisplayWindow cWindow = this[iIndex] as NetDisplayWindow;
            this.List.RemoveAt(iIndex);
            return cWindow;
        }

        /// <summary>
        /// Tests for the presence of the window.
        /// </summary>
        public bool Contains(NetDisplayWindow cWindow)
        {
            return this.List.Contains(cWindow);
        }

        /// <summary>
        /// Returns the first window whose handle matches, or null if none does. A window whose
        /// handle was never set holds IntPtr.Zero and matches a zero handle.
        /// </summary>
        public NetDisplayWindow GetWindowByHandle(IntPtr cHandle)
        {
            foreach (NetDisplayWindow cWindow in this.InnerList)
            {
                if (cWindow.Handle == cHandle)
                {
                    return cWindow;
                }
            }

            return null;
        }
        #endregion
    }
}
