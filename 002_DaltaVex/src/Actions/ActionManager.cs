using System;
using System.Collections.Generic;

using DaltaVex.Utils;

namespace DaltaVex.Actions
{
    /// <summary>
    /// Keeps one undo/redo context per associated object plus one current context. Add, undo and
    /// redo act only on the current context and do nothing when there is none.
    /// </summary>
    public class ActionManager : IDisposable
    {
        /// <summary>
        /// Shared instance; PropertyChangeAction records into this one.
        /// </summary>
        public static ActionManager Manager = new ActionManager();
        
        private ActionManagerContext m_cCurrentContext = null;
        private ActionManagerContextDictionary m_cContexts = new ActionManagerContextDictionary();
        private Dictionary<Type, int> m_cUndoCountRegistry = new Dictionary<Type, int>();

        public readonly int DefaultUndoCount = 50;

        /// <summary>
        /// Get the action manager context associated with a particular object.
        /// For core toolsets, this would probably be a DisplayAgent.
        /// </summary>
        /// <param name="oAssociatedObject"></param>
        /// <returns></returns>
        public ActionManagerContext this[object oAssociatedObject]
        {
            get { return m_cContexts[oAssociatedObject]; }
        }

        public bool HasUndoAction
        {
            get { return (m_cCurrentContext != null && m_cCurrentContext.HasUndoAction); }
        }

        public bool HasRedoAction
        {
            get { return (m_cCurrentContext != null && m_cCurrentContext.HasRedoAction); }
        }

        public ActionManagerContext CurrentContext
        {
            get { return m_cCurrentContext; }
        }

        internal ActionManager()
        {
            // These handlers drop the current context whenever its entry leaves the dictionary, so
            // it never points at a removed context.
            m_cContexts.Cleared += HandleContextsCleared;
            m_cContexts.Removed += HandleContextRemoved;
        }

        public void Dispose()
        {
            m_cContexts.Cleared -= HandleContextsCleared;
            m_cContexts.Removed -= HandleContextRemoved;

            Clear();
        }

        /// <summary>
        /// Adds an undo/redo context mapped to the given associated object.
        /// </summary>
        /// <param name="oAssociatedObject"></param>
        public void AddContext(object oAssociatedObject)
        {
            // An existing context is kept as is, including its history size.
            if (m_cContexts[oAssociatedObject] == null)
            {
                int iUndoCount = DefaultUndoCount;
                // Looked up by the exact runtime type; base types and interfaces are not searched.
                if (m_cUndoCountRegistry.ContainsKey(oAssociatedObject.GetType()) == true)
                {
                    iUndoCount = m_cUndoCountRegistry[oAssociatedObject.GetType()];
                }

                m_cContexts.Add(oAssociatedObject, new ActionManagerContext(iUndoCount));
            }
        }

        /// <summary>
        /// Removes the undo/redo context associated with the given object.
        /// </summary>
        /// <param name="oAssociatedObject"></param>
        public void RemoveContext(object oAssociatedObject)
        {
            ActionManagerContext cContext = GetContext(oAssociatedObject);
            if (cContext != null)
            {
                // Removed before disposal, so the Removed handler clears the current context first
                // if it is this one.
                m_cContexts.Remove(oAssociatedObject);
                cContext.Dispose();
            }
        }

        /// <summary>
        /// Switches contexts to the specified associated object.  If there is no
        /// context associated with that object and the associated object is not
        /// null, a context will be created.
        /// </summary>
        /// <param name="oAssociatedObject"></param>
        public void SwitchContext(object oAssociatedObject)
        {
            m_cCurrentContext = GetContext(oAssociatedObject);
            if (m_cCurrentContext == null && oAssociatedObject != null)
            {
                // Uses the history size registered for the object's type, or DefaultUndoCount
                // (50).
                AddContext(oAssociatedObject);
                m_cCurrentContext = GetContext(oAssociatedObject);
            }
        }

        /// <summary>
        /// Returns the ActionManagerContext object mapped to the given associated object,
        /// or null if nothing is mapped to that object.
        /// </summary>
        /// <param name="oAssociatedObject"></param>
        /// <returns></returns>
        public ActionManagerContext GetContext(object oAssociatedObject)
        {
            if (m_cContexts.Contains(oAssociatedObject))
            {
                return m_cContexts[oAssociatedObject];
            }
            else
            {
                return null;
            }
        }

        private void HandleContextsCleared(OEIDictionaryWithEvents cDict)
        {
            m_cCurrentContext = null;
        }

        private void HandleContextRemoved(OEIDictionaryWithEvents cDict, object oKey, object value)
        {
            if (value == m_cCurrentContext)
            {
                m_cCurrentContext = null;
            }
        }

        /// <summary>
        /// Adds an action to the current context.
        /// </summary>
        /// <param name="cAction"></param>
        public void AddAction(IEditAction cAction)
        {
            if (m_cCurrentContext != null)
            {
                m_cCurrentContext.AddAction(cAction);
            }
        }

        /// <summary>
        /// Undo the current action in the current context.
        /// </summary>
        public void UndoAction()
        {
            if (m_cCurrentContext != null)
            {
                m_cCurrentContext.UndoAction();
            }
        }

        /// <summary>
        /// Redoes the current action in the current context.
        /// </summary>
        public void RedoAction()
        {
            if (m_cCurrentContext != null)
            {
                m_cCurrentContext.RedoAction();
            }
        }

        /// <summary>
        /// Deletes all action history in all actions.
        /// </summary>
        public void Clear()
        {
            // Every context is disposed before the dictionary is emptied.
            foreach (ActionManagerContext m in m_cContexts.Values)
            {
                m.Dispose();
            }

            m_cContexts.Clear();
            m_cCurrentContext = null;
        }

        /// <summary>
        /// Affects only contexts created afterwards; existing contexts keep their size.
        /// </summary>
        public void RegisterUndoCountForType(Type cType, int iUndoCount)
        {
            if (m_cUndoCountRegistry.ContainsKey(cType) == false)
            {
                m_cUndoCountRegistry.Add(cType, iUndoCount);
            }
            else
            {
                m_cUndoCountRegistry[cType] = iUndoCount;
            }
        }
    }
}
