/*
 * Restarts a 250 ms timer on each text change and, when it fires, turns the text into a FindQuery
 * and raises FilterChanged, so a burst of typing yields one filter. Escape on a non-empty box
 * clears it, and that change goes through the same timer. A cue banner is sent when the handle is
 * created.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using OEILocalization;
using IxvaBex.NWN2.Search;

namespace IxvaBex.NWN2.UI
{
    // A text box that filters once typing has settled.
    internal sealed class FilterBox : TextBox
    {
        private const int SettleMs     = 250;
        private const int EM_SETCUEBANNER = 0x1501;

        // The managed TextBox has no placeholder of its own.
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, string lParam);

        public event EventHandler FilterChanged;

        private readonly Timer m_cSettle = new Timer();

        public FilterBox()
        {
            m_cSettle.Interval = SettleMs;
            m_cSettle.Tick += Settled;

            // Query starts as an empty-text query, so it is never null before the first settle.
            Query = new FindQuery("");
        }

        public FindQuery Query { get; private set; }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            if (!ms_bNoCueBanner) {
                try {
                    SendMessage(Handle, EM_SETCUEBANNER, (IntPtr)1,
                        RMManager.GetString(typeof(FilterBox), "ES_FilterBox_Cue"));
                }
                catch (Exception cEx) when (cEx is EntryPointNotFoundException || cEx is DllNotFoundException) {
                    // Without user32 (Mono on Linux) the box goes without its cue.
                    ms_bNoCueBanner = true;
                }
            }
        }

        /// <summary>
        /// Static, so once one box finds the call missing, no later box tries it.
        /// </summary>
        private static bool ms_bNoCueBanner;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            // Every character is a restart, so only the last one gets filtered.
            m_cSettle.Stop();
            m_cSettle.Start();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // On an empty box Escape is left unhandled and reaches base and other handlers.
            if (e.KeyCode == Keys.Escape && TextLength > 0) {
                Clear();

                e.Handled = true;
                e.SuppressKeyPress = true;
            }

            base.OnKeyDown(e);
        }

        private void Settled(object oSender, EventArgs eArgs)
        {
            // Stopping makes the timer one-shot; otherwise Settled would repeat every 250 ms on
            // unchanged text.
            m_cSettle.Stop();

            Query = new FindQuery(Text);

            FilterChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                m_cSettle.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
