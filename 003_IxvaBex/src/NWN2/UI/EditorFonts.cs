using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace IxvaBex.NWN2.UI
{
    // The editors measure text through a font table that is never shrunk, and
    // the fonts behind it stay allocated until the editor is destroyed.
    //
    // The table is the painter's `fontTable` field, the two device contexts
    // are `measureDC` and `hdc`. The table is replaced by one that deletes
    // the fonts it lets go of, and the GDI handle table is walked to find a
    // font allocated while measuring that nothing holds.
    internal static class EditorFonts
    {
        private const uint ObjFont       = 6;
        private const int  SystemFont    = 13;
        private const int  BasicInformation    = 0;
        private const int  BasicInformationSize = 48;
        private const int  PebAt         = 8;
        private const int  PebGdiTable   = 0xF8;
        private const int  CellSize      = 24;
        private const int  CellProcess   = 8;
        private const int  CellUpper     = 12;
        private const int  Cells         = 65536;
        private const int  QuerySize     = 48;
        private const int  RegionSizeAt  = 24;
        private const int  StateAt       = 32;
        private const uint Committed     = 0x1000;

        [DllImport("gdi32.dll")]                          private static extern bool DeleteObject(IntPtr hObject);
        [DllImport("gdi32.dll")]                          private static extern IntPtr GetCurrentObject(IntPtr hdc, uint uType);
        [DllImport("gdi32.dll")]                          private static extern IntPtr SelectObject(IntPtr hdc, IntPtr hObject);
        [DllImport("gdi32.dll")]                          private static extern IntPtr GetStockObject(int fnObject);
        [DllImport("gdi32.dll")]                          private static extern uint GetObjectType(IntPtr hObject);

        // The GDI handle table is reached through the process's own PEB, and
        // the pages it is made of through VirtualQuery.
        [DllImport("ntdll.dll")]                          private static extern int NtQueryInformationProcess(IntPtr hProcess, int nClass, byte[] aInfo, int nSize, out int nWritten);
        [DllImport("kernel32.dll")]                       private static extern IntPtr GetCurrentProcess();
        [DllImport("kernel32.dll")]                       private static extern uint GetCurrentProcessId();
        [DllImport("kernel32.dll")]                       private static extern UIntPtr VirtualQuery(IntPtr pAddress, byte[] aInfo, UIntPtr nSize);

        // The fonts that were let go, minus the ones still selected into a
        // device context.
        internal static List<IntPtr> Orphans(IEnumerable<IntPtr> letGo, ICollection<IntPtr> selected)
        {
            // Zero handles are dropped and duplicates collapsed, so a font named by several style
            // entries is deleted once. Example: let go {A, A, B, 0} with B selected gives [A].
            return letGo.Where(h => h != IntPtr.Zero && !selected.Contains(h)).Distinct().ToList();
        }

        // The font allocated while measuring: present now, absent before, and
        // not one still held. Only a single such font is named.
        internal static IntPtr FirstMeasuring(ICollection<uint> before, IEnumerable<uint> now, ICollection<uint> held)
        {
            // Zero candidates and several candidates both give IntPtr.Zero, so nothing is deleted
            // unless exactly one font qualifies. Example: before {1,2}, now {1,2,3,4}, held {}
            // gives Zero; held {4} gives 3.
            List<uint> made = now.Where(h => !before.Contains(h) && !held.Contains(h)).ToList();

            return made.Count == 1 ? new IntPtr((int)made[0]) : IntPtr.Zero;
        }

        internal static void Watch(Control cEditor, HashSet<uint> cFontsBefore)
        {
            PropertyInfo pPainter = cEditor.GetType().GetProperty("Painter");
            bool         bMade;
            // Looking up the painter replaces its table on first sight, and bMade is true only on
            // that first time.
            FontTable    cFonts = TableOf(pPainter == null ? null : pPainter.GetValue(cEditor, null), out bMade);

            // A second Watch on an already wrapped painter returns here, so the Disposed handler
            // is attached once per painter.
            if (!bMade) {
                return;
            }

            cEditor.Disposed += (a, b) => cFonts.Release();

            // Without a snapshot the sweep is skipped, but the table is still released on dispose.
            if (cFontsBefore != null) {
                cFonts.DeleteFirstMeasuring(cFontsBefore);
            }
        }

        // Every GDI font cell of this process, bounded by the table's extent
        // and by the committed pages it is made of.
        internal static HashSet<uint> FontsNow()
        {
            HashSet<uint> cFonts = new HashSet<uint>();
            IntPtr        pTable = GdiTable();
            // The scan is capped at the committed pages so reads stay in mapped memory. Example:
            // at most 65536 × 24 = 1,572,864 bytes; if 98,304 are committed, 4,096 cells are
            // scanned.
            int           nKnown = pTable == IntPtr.Zero ? 0 : Readable(pTable, CellSize * Cells) / CellSize;
            // Truncated to 16 bits to match the 16-bit field read from each cell.
            ushort        nProcess = (ushort)System.Diagnostics.Process.GetCurrentProcess().Id;

            for (int i = 0; i < nKnown; i++) {
                uint nHandle = FontAt(pTable + (i * CellSize), i, nProcess);

                if (nHandle != 0) {
                    cFonts.Add(nHandle);
                }
            }

            return cFonts;
        }

        // One GDI handle cell: written by this process and of object type font.
        private static uint FontAt(IntPtr pCell, int nIndex, ushort nProcess)
        {
            // A zero upper half is treated as an empty cell.
            uint nUpper = (ushort)Marshal.ReadInt16(pCell, CellUpper);

            if (nUpper == 0 || (ushort)Marshal.ReadInt16(pCell, CellProcess) != nProcess) {
                return 0;
            }

            // The upper 16 bits come from the cell, the lower 16 are its index. Example: upper
            // 0x0A05 at index 0x0123 gives 0x0A050123.
            uint nHandle = (nUpper << 16) | (uint)nIndex;

            // A rebuilt handle that is not currently a font gives 0.
            return GetObjectType(new IntPtr((int)nHandle)) == ObjFont ? nHandle : 0;
        }

        // The 64-bit process block keeps the GDI handle table at 0xF8.
        private static IntPtr GdiTable()
        {
            byte[] aBasic = new byte[BasicInformationSize];
            int    nRead;

            // A nonzero status, or a system without these calls, gives Zero, which FontsNow treats
            // as an empty table.
            try {
                if (NtQueryInformationProcess(GetCurrentProcess(), BasicInformation, aBasic, aBasic.Length, out nRead) != 0) {
                    return IntPtr.Zero;
                }
            } catch (TypeLoadException) {
                return IntPtr.Zero;
            }

            // The PEB address is read as eight bytes, matching the 64-bit layout the 0xF8 offset
            // belongs to.
            IntPtr pPeb = new IntPtr(BitConverter.ToInt64(aBasic, PebAt));

            return Marshal.ReadIntPtr(pPeb, PebGdiTable);
        }

        // The contiguous committed bytes starting at pStart, capped at nMost.
        private static int Readable(IntPtr pStart, int nMost)
        {
            byte[] aInfo = new byte[QuerySize];
            long   nHave = 0;

            // Stops at the first region that cannot be queried or is not committed, so only the
            // unbroken run from pStart counts.
            while (nHave < nMost &&
                VirtualQuery(new IntPtr(pStart.ToInt64() + nHave), aInfo, (UIntPtr)QuerySize) != UIntPtr.Zero &&
                BitConverter.ToUInt32(aInfo, StateAt) == Committed) {
                // Whole regions are added, so nHave can pass nMost; the Min below trims it.
                nHave += BitConverter.ToInt64(aInfo, RegionSizeAt);
            }

            return (int)Math.Min(nHave, nMost);
        }

        internal static void Release(object oPainter)
        {
            bool bMade;
            // A painter not yet wrapped is wrapped here and released at once.
            FontTable cFonts = TableOf(oPainter, out bMade);

            if (cFonts != null) {
                cFonts.Release();
            }
        }

        // The painter's font table, replaced by a FontTable with the same
        // contents the first time the painter is looked at.
        private static FontTable TableOf(object oPainter, out bool bMade)
        {
            FieldInfo pField = oPainter == null ? null : FieldOf(oPainter.GetType(), "fontTable");
            Hashtable cHeld  = pField == null ? null : pField.GetValue(oPainter) as Hashtable;

            // An already wrapped table comes back as is with bMade false; a missing or
            // non-Hashtable field gives null.
            bMade = cHeld != null && !(cHeld is FontTable);

            if (!bMade) {
                return cHeld as FontTable;
            }

            FontTable cFonts = new FontTable(oPainter, cHeld);

            // Only once written back does the painter's own Clear reach the override.
            pField.SetValue(oPainter, cFonts);

            return cFonts;
        }

        // Fields are looked up on the type and each of its base types.
        private static FieldInfo FieldOf(Type cType, string sName)
        {
            for (Type cFrom = cType; cFrom != null; cFrom = cFrom.BaseType) {
                // GetField on a type does not return a base type's private fields, hence the walk
                // up BaseType.
                FieldInfo cField = cFrom.GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);

                if (cField != null) {
                    return cField;
                }
            }

            return null;
        }

        internal static object Get(object oOwner, string sName)
        {
            FieldInfo pField = oOwner == null ? null : FieldOf(oOwner.GetType(), sName);

            return pField == null ? null : pField.GetValue(oOwner);
        }

        // A font table that deletes the fonts it lets go of.
        private sealed class FontTable : Hashtable
        {
            private readonly object m_oPainter;
            private List<IntPtr>     m_cPending = new List<IntPtr>();

            public FontTable(object oPainter, Hashtable cHeld)
            {
                m_oPainter = oPainter;

                // Entries are copied, so fonts cached before wrapping are deleted too.
                foreach (DictionaryEntry cItem in cHeld) {
                    Add(cItem.Key, cItem.Value);
                }
            }

            public override void Clear()
            {
                // Handles are collected before base.Clear drops the entries that name them.
                m_cPending.AddRange(Fonts());
                base.Clear();
                DeletePending();
            }

            public void Release()
            {
                m_cPending.AddRange(Fonts());
                base.Clear();

                // GDI refuses to delete a font still selected into a device
                // context, so the stock font is selected into it first.
                object oDc = Get(m_oPainter, "measureDC");

                if (oDc is IntPtr && (IntPtr)oDc != IntPtr.Zero) {
                    SelectObject((IntPtr)oDc, GetStockObject(SystemFont));
                }

                DeletePending();
            }

            public void DeleteFirstMeasuring(HashSet<uint> cBefore)
            {
                // The table's own fonts and both contexts' current fonts count as held, so the
                // sweep deletes only a font nothing refers to.
                IEnumerable<IntPtr> cSelected = Fonts().Concat(new[] { Selected("measureDC"), Selected("hdc") });

                IntPtr pLost = EditorFonts.FirstMeasuring(cBefore, EditorFonts.FontsNow(),
                    new HashSet<uint>(cSelected.Select(h => (uint)((IntPtr)h).ToInt64())));

                if (pLost != IntPtr.Zero) {
                    DeleteObject(pLost);
                }
            }

            private void DeletePending()
            {
                HashSet<IntPtr> cSelected = new HashSet<IntPtr> { Selected("measureDC"), Selected("hdc") };
                List<IntPtr>    cGone     = EditorFonts.Orphans(m_cPending, cSelected);

                foreach (IntPtr pGone in cGone) {
                    DeleteObject(pGone);
                }

                // Fonts still selected stay pending and are retried on the next Clear or Release.
                m_cPending = m_cPending.Except(cGone).Where(h => h != IntPtr.Zero).ToList();
            }

            private IntPtr Selected(string sDc)
            {
                object oDc = Get(m_oPainter, sDc);

                // A missing or zero context gives Zero, which Orphans skips.
                return oDc is IntPtr && (IntPtr)oDc != IntPtr.Zero ? GetCurrentObject((IntPtr)oDc, ObjFont) : IntPtr.Zero;
            }

            private List<IntPtr> Fonts()
            {
                List<IntPtr> cHandles = new List<IntPtr>();

                // Values without a stylesTable are skipped; only IntPtr hFont entries are
                // collected.
                foreach (object oFont in Values) {
                    IDictionary cLines = Get(oFont, "stylesTable") as IDictionary;

                    if (cLines == null) {
                        continue;
                    }

                    foreach (object oLine in cLines.Values) {
                        object oHandle = Get(oLine, "hFont");

                        if (oHandle is IntPtr) {
                            cHandles.Add((IntPtr)oHandle);
                        }
                    }
                }

                return cHandles;
            }
        }
    }
}
