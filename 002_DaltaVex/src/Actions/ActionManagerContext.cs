/*
 * Keeps one bounded undo/redo history of IEditAction objects, with a pointer into it. AddAction
 * drops any redoable tail, appends the new action, trims the oldest entry once the size limit is
 * passed and points at the newest entry. UndoAction and RedoAction move the pointer only when the
 * action reports success, and HasUndoAction and HasRedoAction read the same pointer.
 */
using System;
using System.Collections.Generic;

namespace DaltaVex.Actions
{
    /// <summary>
    /// Base class for an undo/redo context.  Primarily used by the
    /// ActionManager class to keep track of an edit context.
    /// </summary>
    public class ActionManagerContext : IDisposable
    {
        /// <summary>
        /// Index of the next action to undo; it reaches -1 once everything has been undone, and
        /// every entry after it is redoable.
        /// </summary>
        private int m_iUndoPointer = 0;       //  Pointer to the action which should be undone next
        private int m_iHistorySize = 0;

        private List<IEditAction> m_cActions = new List<IEditAction>();

        public bool HasUndoAction
        {
            get { return (m_iUndoPointer >= 0 && m_cActions.Count > 0); }
        }

        public bool HasRedoAction
        {
            get { return (m_iUndoPointer + 1 < m_cActions.Count); }
        }

        public ActionManagerContext(int iHistorySize)
        {
            m_iHistorySize = iHistorySize;
        }

        public void Dispose()
        {
            m_cActions.Clear();
        }

        public void AddAction(IEditAction cAction)
        {
            if (m_iUndoPointer < m_cActions.Count)
            {
                // Worked example: with A,B,C held and the pointer at 0 after two undos, B and C
                // are disposed and removed, so adding D leaves A,D with the pointer at 1.
                for (int i = 0; i < m_cActions.Count - (m_iUndoPointer + 1); ++i)
                {
                    m_cActions[m_iUndoPointer + 1 + i].Dispose();
                }
                m_cActions.RemoveRange(m_iUndoPointer + 1, m_cActions.Count - (m_iUndoPointer + 1));
            }
            m_cActions.Add(cAction);
            // With a history size of 2 and A,B held, adding C disposes and drops A, leaving B,C.
            if (m_cActions.Count > m_iHistorySize)
            {
                m_cActions[0].Dispose();
                m_cActions.RemoveAt(0);
            }
            m_iUndoPointer = m_cActions.Count - 1;
        }

        public void UndoAction()
        {
            if (m_iUndoPointer >= 0 && m_cActions.Count > 0)
            {
                IEditAction cAction = m_cActions[m_iUndoPointer];
                if (cAction.CanUndo == true)
                {
                    // A cancelled or failed undo leaves the pointer where it is, so the same
                    // action stays next in line.
                    if (cAction.Undo() == true)
                    {
                        --m_iUndoPointer;
                    }
                }
            }
        }

        public void RedoAction()
        {
            if (m_iUndoPointer + 1 < m_cActions.Count)
            {
                IEditAction cAction = m_cActions[m_iUndoPointer + 1];
                if (cAction.CanRedo == true)
                {
                    // Same rule as undo: the pointer advances only when the redo succeeds.
                    if (cAction.Redo() == true)
                    {
                        ++m_iUndoPointer;
                    }
                }
            }
        }

        public void Clear()
        {
            int iCount = m_cActions.Count;

            for (int i = 0; i < iCount; ++i)
            {
                m_cActions[i].Dispose();
            }

            m_cActions.Clear();
            m_iUndoPointer = 0;
        }
    }
}
