/*
 * When the editor is disposed, each of its two completion popups that exists is disposed, and the
 * font table of the painter inside its popup control is released through EditorFonts.
 */
using System.Windows.Forms;

namespace IxvaBex.NWN2.UI
{
    // The editor's code-completion popups are disposed with the editor, and
    // the fonts their painters hold are released.
    internal static class EditorPopups
    {
        private static readonly string[] PopupFields = { "codeCompletionBox", "codeCompletionHint" };

        internal static void Watch(Control cEditor)
        {
            cEditor.Disposed += (a, b) => Release(cEditor);
        }

        private static void Release(Control cEditor)
        {
            foreach (string sName in PopupFields) {
                Form cPopup = EditorFonts.Get(cEditor, sName) as Form;

                if (cPopup == null) {
                    continue;
                }

                // The painter is read before the popup is disposed; a missing popupControl or
                // painter gives null, which Release ignores.
                object oPainter = EditorFonts.Get(EditorFonts.Get(cPopup, "popupControl"), "painter");

                cPopup.Dispose();
                EditorFonts.Release(oPainter);
            }
        }
    }
}
