using System;
using System.ComponentModel;

namespace IxvaBex
{
    /// <summary>
    /// Contains data for classes that want to handle exceptions that occur in Toolset.
    /// </summary>
    public class NWN2ExceptionHandlerContainer
    {
        /// <summary>
        /// Attempts to add an exception handler for the current AppDomain of the module.
        /// </summary>
        /// <param name="cHandler">Handler to add.</param>
        public static void AddExceptionHandler(CancelEventHandler cHandler)
        {
            // With nothing wired to AddEventHandler, the handler is dropped without notice.
            if (AddEventHandler != null)
            {
                // The handler travels as the sender argument, so whatever is wired here must cast
                // it back to CancelEventHandler.
                AddEventHandler(cHandler, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Attempts to remove the handler from the current AppDomain of the module.
        /// </summary>
        /// <param name="cHandler">If not previously registered, does nothing.</param>
        public static void RemoveExceptionHandler(CancelEventHandler cHandler)
        {
            // Same pattern as adding: the handler is the sender, and nothing happens if no remover
            // is wired.
            if (RemoveEventHandler != null)
            {
                RemoveEventHandler(cHandler, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Passes the exception handler throught to the Toolset's handler.
        /// </summary>
        public static EventHandler AddEventHandler;

        /// <summary>
        /// Passes the exception handler throught to the Toolset's handler.
        /// </summary>
        public static EventHandler RemoveEventHandler;
    }
}
