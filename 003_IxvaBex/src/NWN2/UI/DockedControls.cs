using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Docking;

namespace IxvaBex.NWN2.UI
{
    // The docking manager keeps its controls in the internal list
    // `DockingManager._extender._controls2007`, and there is no other way in.
    // A disposed control is taken out of it so the manager no longer holds it.
    internal static class DockedControls
    {
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        internal static void ForgetWhenDisposed(DockingManager cManager, Control cControl)
        {
            // The table is looked up only when the control is disposed, so it reflects the
            // manager's fields at that moment, not at registration.
            cControl.Disposed += (a, b) => {
                Hashtable cHeld = Office2007Table(cManager);

                if (cHeld != null) {
                    cHeld.Remove(cControl);
                }
            };
        }

        /// <summary>
        /// Each step gives null if a field is absent or unset, so the removal then does nothing
        /// instead of throwing.
        /// </summary>
        private static Hashtable Office2007Table(DockingManager cManager)
        {
            FieldInfo cExtenderField = typeof(DockingManager).GetField("_extender", Private);
            object oExtender         = cExtenderField == null ? null : cExtenderField.GetValue(cManager);
            FieldInfo cControlsField = oExtender == null ? null : oExtender.GetType().GetField("_controls2007", Private);

            return cControlsField == null ? null : cControlsField.GetValue(oExtender) as Hashtable;
        }
    }
}
