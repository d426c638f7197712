/*
 * Brings a form to the top of the window stack and gives it focus only when this process already
 * owns the foreground window, found by comparing the foreground window's process id from user32
 * with the current process id.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace IxvaBex.NWN2.UI
{
    static class WindowFront
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern uint GetWindowThreadProcessId(
            IntPtr hWnd,
            out uint lpdwProcessId);

        public static void Raise(Form cForm)
        {
            bool bToolsetIsForeground = ToolsetIsForeground();

            // Setting TopMost and clearing it again raises the form above other windows without
            // leaving it always on top.
            cForm.TopMost = true;
            cForm.TopMost = false;

            // Activation is skipped when another application is in front, so focus is not taken
            // from it.
            if (bToolsetIsForeground)
            {
                cForm.Activate();
            }
        }

        static bool ToolsetIsForeground()
        {
            uint processId;
            try
            {
                GetWindowThreadProcessId(GetForegroundWindow(), out processId);
            }
            catch (Exception cEx) when (cEx is DllNotFoundException || cEx is EntryPointNotFoundException)
            {
                // Without user32 (Mono off Windows) the toolset owns the foreground when one of
                // its forms is active.
                return Form.ActiveForm != null;
            }
            // The unsigned id from user32 is cast to int to compare with Process.Id.
            return (int)processId == Process.GetCurrentProcess().Id;
        }
    }
}
