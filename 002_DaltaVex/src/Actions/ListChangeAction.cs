/*
 * Records one insertion or removal at a fixed index of an IList and reverses or reapplies it.
 * Undoing an insert removes whatever sits at that index, undoing a removal puts the saved value
 * back there, and Redo repeats the original change. Cancellable starting events and completion
 * events wrap each direction.
 */
using System;
using System.Collections;

namespace DaltaVex.Actions
{
    public enum ListChangeType
    {
        Insert,
        Remove
    }

    public class ListChangeAction : IEditAction
    {
        public event EventHandler OnUndo;
        public event EventHandler OnRedo;
        public event System.ComponentModel.CancelEventHandler OnUndoStarting;
        public event System.ComponentModel.CancelEventHandler OnRedoStarting; 

        IList m_cList;
        object m_oValue;
        /// <summary>
        /// Positions are not tracked afterwards, so the action matches only while the list around
        /// the index is as it was when recorded. For example, after X is inserted at 2, undo
        /// removes the item at index 2, which is X only if nothing earlier in the list was inserted
        /// or removed since.
        /// </summary>
        int m_iIndex;
        ListChangeType m_eChangeType;

        public bool CanUndo
        {
            get { return true; }
        }

        public bool CanRedo
        {
            get { return true; }
        }

        public ListChangeAction(IList cList, object oValue, int iIndex, ListChangeType eType)
        {
            m_cList = cList;
            m_oValue = oValue;
            m_iIndex = iIndex;
            m_eChangeType = eType;
        }

        /// <summary>
        /// Drops the list and value references. ActionManagerContext disposes entries only as it
        /// removes them from its history, so a disposed action is not undone again from there.
        /// </summary>
        public void Dispose()
        {
            m_cList = null;
            m_oValue = null;
        }

        public bool Undo()
        {
            if (OnUndoStarting != null)
            {
                System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs(false);
                OnUndoStarting(this, e);
                if (e.Cancel == true)
                    return false;
            }

            switch (m_eChangeType)
            {
                case ListChangeType.Insert:
                    m_cList.RemoveAt(m_iIndex);
                    break;
                case ListChangeType.Remove:
                    m_cList.Insert(m_iIndex, m_oValue);
                    break;
            }

            if (OnUndo != null)
            {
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

            switch (m_eChangeType)
            {
                case ListChangeType.Insert:
                    m_cList.Insert(m_iIndex, m_oValue);
                    break;
                case ListChangeType.Remove:
                    m_cList.RemoveAt(m_iIndex);
                    break;
            }

            if (OnRedo != null)
            {
                OnRedo(this, EventArgs.Empty);
            }

            return true;
        }
    }
}
