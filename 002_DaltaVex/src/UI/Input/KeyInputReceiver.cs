using DaltaVex.Utils;
using System;
using System.Windows.Forms;
using System.Numerics;

namespace DaltaVex.UI.Input
{
    /// <summary>
    ///  Key Input Receiver
    /// </summary>
    public abstract class KeyInputReceiver : IElectronPanelInputReceiver
    {
        #region Member Variables
        /// <summary>
        /// MinValue until Attach stamps the current time, so the first idle delta is measured from
        /// attach.
        /// </summary>
        DateTime m_cLastUpdated = DateTime.MinValue;
        TimeSpan m_cUpdateDelta = TimeSpan.Zero;
        object m_oTag = null;
        ElectronPanel m_cPanel = null;
        KeyMap m_cKeyMap = new KeyMap();
        #endregion

        #region Properties
        /// <summary>
        /// The time of the last update.
        /// </summary>
        public DateTime LastUpdated { get { return m_cLastUpdated; } }

        /// <summary>
        /// The delta since the last update.
        /// </summary>
        public TimeSpan UpdateDelta { get { return m_cUpdateDelta; } }

        /// <summary>
        /// User-defined data
        /// </summary>
        public object Tag { get { return m_oTag; } set { m_oTag = value; } }

        /// <summary>
        /// The host panel.
        /// </summary>
        public ElectronPanel HostPanel { get { return m_cPanel; } }

        /// <summary>
        /// The keymapping.
        /// </summary>
        public KeyMap KeyMapping { get { return m_cKeyMap; } }
        #endregion

        #region Methods (Interface)
        /// <summary>
        /// Attach the input receiver.
        /// </summary>
        public virtual void Attach(ElectronPanel cPanel)
        {
            //Save the current time.
            m_cLastUpdated = DateTime.Now;

            //Save the panel.
            m_cPanel = cPanel;

            //Hook the idle event.
            Application.Idle += new EventHandler(HandleApplicationIdle);
        }

        /// <summary>
        /// Detach the input receiver.
        /// </summary>
        public virtual void Detach()
        {
            // A new delegate for the same method and target compares equal to the one added in
            // Attach, so this unhooks it. Detach without Attach leaves Idle unchanged.
            Application.Idle -= new EventHandler(HandleApplicationIdle);
            m_cPanel = null;
        }

        /// <summary>
        /// Released a key.
        /// </summary>
        public virtual void OnKeyUp(object oSender, EPKeyEventArgs eArgs)
        {
            // Held state is set on key-down and cleared on key-up; HandlePressedKeys reads it on
            // idle.
            KeyMapping[eArgs.KeyCode] = false;
        }

        /// <summary>
        /// Pressed a key.
        /// </summary>
        public virtual void OnKeyDown(object oSender, EPKeyEventArgs eArgs)
        {
            KeyMapping[eArgs.KeyCode] = true;
        }

        /// <summary>
        /// Lost focus.
        /// </summary>
        public virtual void OnLostFocus(object oSender, EventArgs eArgs)
        {
            // A key released after focus is gone sends no key-up here, so these keys would
            // otherwise stay held. Only the arrow and number-pad keys listed are reset; other keys
            // keep their state.
            KeyMapping[Keys.Left] = false;
            KeyMapping[Keys.Right] = false;
            KeyMapping[Keys.Up] = false;
            KeyMapping[Keys.Down] = false;
            KeyMapping[Keys.NumPad8] = false;
            KeyMapping[Keys.NumPad4] = false;
            KeyMapping[Keys.NumPad6] = false;
            KeyMapping[Keys.NumPad2] = false;

            KeyMapping[Keys.NumPad7] = false;
            KeyMapping[Keys.NumPad9] = false;
            KeyMapping[Keys.NumPad1] = false;
            KeyMapping[Keys.NumPad3] = false;
            KeyMapping[Keys.NumPad0] = false;
            KeyMapping[Keys.Decimal] = false;
            KeyMapping[Keys.Add] = false;
            KeyMapping[Keys.Subtract] = false;
            KeyMapping[Keys.NumPad5] = false;
        }

        /// <summary>
        /// A mouse button event.
        /// </summary>
        public abstract void OnMouseUp(object oSender, EPMouseEventArgs eArgs);

        /// <summary>
        /// A mouse button event
        /// </summary>
        public abstract void OnMouseDown(object oSender, EPMouseEventArgs eArgs);

        /// <summary>
        /// Check if the mouse is held.
        /// </summary>
        public abstract void OnMouseDrag(MousePanel cPanel, ref bool bCancel);

        /// <summary>
        /// The mouse wheel was turned.
        /// </summary>
        public abstract void OnMouseWheel(object oSender, EPMouseEventArgs eArgs);

        /// <summary>
        /// The mouse moved.
        /// </summary>
        public abstract void OnMouseMove(object oSender, EPMouseEventArgs eArgs);

        /// <summary>
        /// A key press occurred.
        /// </summary>
        public abstract void OnKeyPress(object oSender, EPKeyPressEventArgs eArgs);

        /// <summary>
        /// The mouse button is being held down.
        /// </summary>
        public abstract void OnMouseButtonHeld(object oSender, ref bool bCancel);

        /// <summary>
        /// Process a dialog key.
        /// </summary>
        public abstract bool ProcessDialogKey(Keys keyData);

        /// <summary>
        /// Focus on a position.
        /// </summary>
        public abstract bool FocusOn(Vector3 cPosition);
        #endregion

        #region Methods
        /// <summary>
        /// Update the camera using the available input.
        /// </summary>
        protected abstract void HandlePressedKeys();
        #endregion

        #region Methods (Event Handlers)
        //Handle idle event.
        private void HandleApplicationIdle(object sender, EventArgs e)
        {
            //Process the event.
            if (m_cPanel != null && m_cPanel.ContainsFocus)
            {
                //Get the time-change from the last update.
                DateTime cNow = DateTime.Now;
                // A zero or negative span, such as after a clock change, skips the tick.
                // m_cLastUpdated is left as is, so the next positive span covers the whole gap.
                TimeSpan cSpan = cNow.Subtract(m_cLastUpdated);

                //Check to see if the time span is negative.
                if (cSpan <= TimeSpan.Zero)
                    return;

                //The input receiver can now be updated.
                m_cUpdateDelta = cSpan;
                // UpdateDelta is set first so the override reads this tick's span. Idle fires
                // whenever the message queue empties, so ticks are irregular and movement should
                // scale by UpdateDelta.
                HandlePressedKeys();
                // Advanced only after a handled tick. While the panel lacks focus it stays put, so
                // the first focused tick's delta spans the whole unfocused time.
                m_cLastUpdated = cNow;
            }
        }
        #endregion
    }
}
