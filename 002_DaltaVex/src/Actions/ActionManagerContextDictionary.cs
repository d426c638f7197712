/*
 * Typed view over the base class's Dictionary, keyed by any associated object and holding
 * ActionManagerContext values.
 */
using System;
using System.Collections.Generic;

using DaltaVex.Utils;


namespace DaltaVex.Actions
{
    public class ActionManagerContextDictionary : OEIDictionaryWithEvents
    {
        public ActionManagerContext this[object oAssociated]
        {
            // The as cast yields null for a stored value that is not an ActionManagerContext.
            get { return Dictionary[oAssociated] as ActionManagerContext; }
        }

        public ActionManagerContext Add(object oAssociated, ActionManagerContext cContext)
        {
            Dictionary.Add(oAssociated, cContext);
            return cContext;
        }

        /// <summary>
        /// Returns the removed context, or null when the key is absent; it is not disposed here, so
        /// ActionManager.RemoveContext disposes it itself.
        /// </summary>
        public ActionManagerContext Remove(object oAssociated)
        {
            if (Dictionary.Contains(oAssociated))
            {
                ActionManagerContext retVal = Dictionary[oAssociated] as ActionManagerContext;
                Dictionary.Remove(oAssociated);
                return retVal;
            }
            return null;
        }

        public ActionManagerContextDictionary() { }

    }
}
