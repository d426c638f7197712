/*
 * Records a single key insertion or removal on an IDictionary and reverses or reapplies it. The
 * stored change type picks the operation. Undoing an insert removes the key, undoing a remove adds
 * the saved key and value back, and Redo performs the original change again. Each direction raises
 * a cancellable starting event first and a completion event afterwards.
 */
using System;
using System.Collections;

namespace DaltaVex.Actions
{
    public enum DictionaryChangeType
    {
        Insert,
        Remove
    }

    public class DictionaryChangeAction : IEditAction
    {
        public event EventHandler OnUndo;
        public event EventHandler OnRedo;
        public event System.ComponentModel.CancelEventHandler OnUndoStarting;
        public event System.ComponentModel.CancelEventHandler OnRedoStarting; 

        private IDictionary m_cDictionary;
        private object m_oKey;
        private object m_oValue;
        private DictionaryChangeType m_eChangeType;

        /// <summary>
        /// Always true, so the only way to stop an undo or redo is a handler that sets Cancel on
        /// the starting event.
        /// </summary>
        public bool CanUndo
        {
            get { return true; }
        }

        public bool CanRedo
        {
            get { return true; }
        }

        /// <summary>
        /// The value is used only to add the pair back, so for an insert it must be the inserted
        /// value and for a remove the value that was removed.
        /// </summary>
        public DictionaryChangeAction(IDictionary cDictionary, object oKey, object oValue, DictionaryChangeType eType)
        {
            m_cDictionary = cDictionary;
            m_oKey = oKey;
            m_oValue = oValue;
            m_eChangeType = eType;
        }

        public void Dispose()
        {
            // Dictionaries are stateful but yet, they do not store the histories,
            // and thus, do not manage the deletion of their objects.
            // Thus we don't have to dereference anything here.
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
                case DictionaryChangeType.Insert:
                    m_cDictionary.Remove(m_oKey);
                    break;
                case DictionaryChangeType.Remove:
                    // IDictionary.Add throws if the key is present again, for example when another
                    // edit re-added it after this removal was recorded; nothing here catches that
                    // exception.
                    m_cDictionary.Add(m_oKey, m_oValue);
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
                case DictionaryChangeType.Insert:
                    // Re-adding the inserted pair has the same duplicate-key condition as undoing
                    // a removal.
                    m_cDictionary.Add(m_oKey, m_oValue);
                    break;
                case DictionaryChangeType.Remove:
                    m_cDictionary.Remove(m_oKey);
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
