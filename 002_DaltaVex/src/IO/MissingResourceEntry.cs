/*
 * A placeholder entry for a name that no repository supplies. It has no repository and no type
 * set. Reading it throws with its FullName in the message, and Release does nothing because
 * GetStream never takes a reference.
 */
using System;
using System.Runtime.Serialization;
using System.IO;

using DaltaVex.Utils;

namespace DaltaVex.IO
{
    [Serializable]
    public class MissingResourceEntry : ResourceEntry
    {
        protected override bool Loaded
        {
            get { return false; }
        }

        public MissingResourceEntry()
        {
            Initialize();
        }
        public MissingResourceEntry(OEIResRef cResRef)
        {
            // The name is cloned, so renaming the caller's name object does not change this entry.
            m_cResRef = (OEIResRef)cResRef.Clone();
            Initialize();
        }

        public MissingResourceEntry(SerializationInfo cInfo, StreamingContext cContext)
            : base(cInfo, cContext)
        {
            Initialize();
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        public override Stream GetStream(bool bWrite)
        {
            throw new System.Exception("Trying to access a missing resource (" + FullName + ")");
        }

        public override void Release()
        {
        }
    }
}
