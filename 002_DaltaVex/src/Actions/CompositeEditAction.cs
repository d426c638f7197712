/*
 * Groups several edit actions so that one history entry undoes or redoes them together. The
 * constructor copies the given actions in order. Undo walks them from last to first, so later
 * changes are reversed before earlier ones, and Redo replays them from first to last. Either
 * direction can be cancelled by its starting event before any child runs.
 */
using System;
using System.Collections.Generic;

namespace DaltaVex.Actions
{
    public class CompositeEditAction : IEditAction
    {
        public event EventHandler OnUndo;
        public event EventHandler OnRedo;
        public event System.ComponentModel.CancelEventHandler OnUndoStarting;
        public event System.ComponentModel.CancelEventHandler OnRedoStarting;

        private List<IEditAction> m_cActions = new List<IEditAction>();

        /// <summary>
        /// True only when every child can undo; an empty composite reports true.
        /// </summary>
        public bool CanUndo
        {
            get
            {
                for (int i = 0; i < m_cActions.Count; ++i)
                {
                    if (m_cActions[i].CanUndo == false)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public bool CanRedo
        {
            get
            {
                for (int i = 0; i < m_cActions.Count; ++i)
                {
                    if (m_cActions[i].CanRedo == false)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Returns the live list, so children added through it after construction are included in
        /// undo, redo and disposal.
        /// </summary>
        public List<IEditAction> Actions
        {
            get { return m_cActions; }
        }

        public CompositeEditAction(params IEditAction[] cActions)
        {
            foreach (IEditAction c in cActions)
            {
                m_cActions.Add(c);
            }
        }

        /// <summary>
        /// Disposes each child and empties the list, so the composite owns the actions passed to
        /// it.
        /// </summary>
        public void Dispose()
        {
            foreach (IEditAction c in m_cActions)
            {
                c.Dispose();
            }

            m_cActions.Clear();
        }

        public bool Undo()
        {
            if (OnUndoStarting != null)
            {
                System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs(false);
                OnUndoStarting(this, e);
                // Returning false here tells ActionManagerContext.UndoAction to leave its pointer
                // unchanged.
                if (e.Cancel == true)
                    return false;
            }

            // Undo runs in the reverse order of execution
            for (int i = (m_cActions.Count - 1); i >= 0; --i)
            {
                m_cActions[i].Undo();
            }

            if (OnUndo != null)
            {
                // Raised only after every child has been undone.
                OnUndo(this, EventArgs.Empty);
            }

            return true;
        }

        public bool Redo()
        {
            if (OnRedoStarting != null)
            {
                System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs(false);
                OnRedoStarting(this, e);
                if (e.Cancel == true)
                    return false;
            }

            // Redo runs in the order of execution
            for (int i = 0; i < m_cActions.Count; ++i)
            {
                m_cActions[i].Redo();
            }

            if (OnRedo != null)
            {
                // Raised only after every child has been redone.
                OnRedo(this, EventArgs.Empty);
            }

            return true;
        }
    }
}
