/*
 * Represents one resource inside an ERF archive that an ERFResourceRepository has opened. The
 * entry stores no bytes itself: it reads them from the repository's archive object, looked up by
 * the file name built from its name and type. The entry is read-only, and asking for a write
 * stream throws. The base reference count decides when Release asks the archive to flush that
 * resource's data.
 */
using System;
using System.Windows;
using System.Runtime.Serialization;
using System.IO;

using DaltaVex.Utils;
using DaltaVex.IO.ERF;

namespace DaltaVex.IO
{
    [Serializable]
    public class ERFResourceEntry : ResourceEntry
    {
        protected override bool Loaded
        {
            get { return false; }
        }

        // Construction //////////////////////////////////////////////////////////
        public ERFResourceEntry(OEIResRef cResRef, ushort usResourceType, IResourceRepository cRepository)
        {
            m_cResRef = cResRef;
            m_usResourceType = usResourceType;
            m_cRepository = cRepository;

            Initialize();
        }

        public ERFResourceEntry(SerializationInfo cInfo, StreamingContext cContext)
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
            // Write access is rejected before any reference is taken, so no Release is owed.
            if (bWrite)
                throw new OEIIOException(OEIIOExceptionCause.BadParameter);

            ERFResourceRepository cSurrogate = Repository as ERFResourceRepository;
            // Throws when the entry is not held by an ERF repository, including when it has no
            // repository.
            if (cSurrogate == null)
                throw new OEIIOException(OEIIOExceptionCause.BadRepositoryState);

            GetRef();

            // The lookup key comes from the current name and type, so after a rename the archive
            // record must carry the new name.
            return new MemoryStream(cSurrogate.File[CommonUtils.ConvertResRefAndTypeToFilename(ResRef, ResourceType)].Data);
        }

        public override void Release()
        {
            ReleaseRef();

            if (ShouldPurge)
            {
                ERFResourceRepository cSurrogate = Repository as ERFResourceRepository;
                if (cSurrogate == null)
                    throw new OEIIOException(OEIIOExceptionCause.BadRepositoryState);

                // The flush is requested only when no other reference to the entry is still
                // outstanding.
                cSurrogate.File[CommonUtils.ConvertResRefAndTypeToFilename(ResRef, ResourceType)].FlushData();
            }
        }

        protected void HandleResourceRenamed(OEIResRef cResRef, string sOldName)
        {
            // The type is passed unchanged, because only a name change raises this handler.
            if (Repository != null)
                Repository.RenameResource(this, new OEIResRef(sOldName), ResourceType);
        }
    }
}
