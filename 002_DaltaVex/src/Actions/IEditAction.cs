using System;
using System.ComponentModel;

namespace DaltaVex.Actions
{
    /// <summary>
    /// An action that can be undone and redone.
    /// </summary>
    public interface IEditAction : IDisposable
    {
        bool CanUndo { get; }

        bool CanRedo { get; }

        event CancelEventHandler OnUndoStarting;
        event CancelEventHandler OnRedoStarting;
        event EventHandler OnUndo;
        event EventHandler OnRedo;

        /// <summary>
        /// Returns false when nothing was done, for example when a starting handler cancels.
        /// ActionManagerContext moves its pointer only on true.
        /// </summary>
        bool Undo();

        bool Redo();
    }
}
