/*
 * Represents a resource listed in a KEY index. Its data is loaded and flushed by the repository's
 * KEYFile, keyed by name and type. The entry is read-only, and a write request throws. Loaded asks
 * the KEYFile whether the data is in memory, so Release can ask for a flush once the last
 * reference is given up.
 */
using System;
using System.Runtime.Serialization;
using System.IO;

using DaltaVex.Utils;

namespace DaltaVex.IO
{
    [Serializable]
    public class KEYResourceEntry : ResourceEntry
    {
        protected override bool Loaded
        {
            get
            {
                KEYResourceRepository cSurrogate = Repository as KEYResourceRepository;
                if (cSurrogate == null)
                {
                    // Because Loaded throws here, ShouldPurge and Release also throw for an entry
                    // outside a KEY repository.
                    throw new OEIIOException(OEIIOExceptionCause.BadRepositoryState);
                }
                return cSurrogate.File.IsResourceLoaded(ResRef, ResourceType);
            }
        }

        public KEYResourceEntry(OEIResRef cResRef, ushort usResourceType, IResourceRepository cRepository)
        {
            m_cResRef = cResRef;
            m_usResourceType = usResourceType;
            m_cRepository = cRepository;
            
            Initialize();
        }

        public KEYResourceEntry(SerializationInfo cInfo, StreamingContext cContext)
            : base(cInfo, cContext)
        {
            Initialize();
        }

        protected override void Initialize()
        {
            m_cResRef.ValueChanged += new DaltaVex.Utils.ResRefChangedHandler(HandleResourceRenamed);
            base.Initialize();
        }

        public override Stream GetStream(bool bWrite)
        {
            // Write access is refused before a reference is taken, so nothing needs to be
            // released.
            if (bWrite)
                throw new OEIIOException(OEIIOExceptionCause.BadParameter);

            KEYResourceRepository cSurrogate = Repository as KEYResourceRepository;
            if (cSurrogate == null)
                throw new OEIIOException(OEIIOExceptionCause.BadRepositoryState);

            // The reference is counted before the data is fetched, and each stream must later be
            // matched by a Release.
            GetRef();

            return new MemoryStream(cSurrogate.File.GetResource(ResRef, ResourceType));
        }

        public override void Release()
        {
            ReleaseRef();

            if (ShouldPurge)
            {
                KEYResourceRepository cSurrogate = Repository as KEYResourceRepository;
                if (cSurrogate == null)
                {
                    throw new OEIIOException(OEIIOExceptionCause.BadRepositoryState);
                }

                // The data is flushed only when it is loaded and no reference is left, and a later
                // GetStream fetches it again.
                cSurrogate.File.FlushResource(ResRef, ResourceType);
            }
        }

        protected void HandleResourceRenamed(OEIResRef cResRef, string sOldName)
        {
            // Only the name has changed, so the current type is passed as the old type.
            if (Repository != null)
                Repository.RenameResource(this, new OEIResRef(sOldName), ResourceType);
        }
    }
}
