using System;
using System.IO;
using System.Runtime.Serialization;
using DaltaVex.Utils;

namespace DaltaVex.IO
{
    //
    // Resource Entry
    //

    /// <summary>
    /// Resource Entry implementation for ZIP resource repositories.
    /// </summary>
    [Serializable]
    public class ZIPResourceEntry : ResourceEntry
    {
        #region Properties
        /// <summary>
        /// Always false, so every GetStream call reads from the archive again.
        /// </summary>
        protected override bool Loaded
        {
            get
            {
                return false;
            }
        }
        #endregion

        public ZIPResourceEntry(OEIResRef cResRef, ushort usResourceType, IResourceRepository cRepository)
        {
            m_cResRef = cResRef;
            m_usResourceType = usResourceType;
            m_cRepository = cRepository;

            Initialize();
        }

        public ZIPResourceEntry(SerializationInfo cInfo, StreamingContext cContext)
            : base(cInfo, cContext)
        {
            // Deserialized entries also need the rename handler, so both constructors call
            // Initialize.
            Initialize();
        }

        protected override void Initialize()
        {
            // Attach our resource renamed event handler to the event in the OEIResRef instance.
            m_cResRef.ValueChanged += HandleResourceRenamed;

            // Call down to the base class.
            base.Initialize();
        }

        /// <summary>
        /// Gets the consumer a Stream to the resource.
        /// 
        /// <para>The Stream should only be used for reading.</para>
        /// </summary>
        /// <returns>A System.IO.Stream capable of reading the resource. If the resource cannot be retrieved, it returns null.</returns>
        public override Stream GetStream(bool bWrite)
        {
            // Security: Disallow write requests.
            if (bWrite)
                throw new OEIIOException(OEIIOExceptionCause.BadParameter);

            // Get a hold of a resource repository pointer.
            ZIPResourceRepository cRepo = Repository as ZIPResourceRepository;
            if (cRepo == null)
            {
                throw new OEIIOException(OEIIOExceptionCause.BadRepositoryState);
            }

            // The reference taken here is dropped by Release, so callers pair each GetStream with
            // Release.
            GetRef();

            Stream cStream;
            long lLength;
            cRepo.GetStreamAndLength(FullName, out cStream, out lLength);
            if (cStream == null) return null;

            // The whole entry is copied into memory so the archive stream can be closed at once.
            // The returned stream does not depend on the zip file staying open.
            MemoryStream cMemStream = new MemoryStream(new BinaryReader(cStream).ReadBytes((int)lLength));
            cStream.Close();
            cStream = cMemStream;

            return cStream;
        }

        public override void Release()
        {
            ReleaseRef();
            bool bPurge = ShouldPurge;
        }

        #region Event Handlers
        /// <summary>
        /// Re-keys the repository caches under the new name, passing the old name so its cache
        /// slots can be dropped.
        /// </summary>
        protected void HandleResourceRenamed(OEIResRef cResRef, string sOldName)
        {
            if (Repository != null)
            {
                Repository.RenameResource(this, new OEIResRef(sOldName), ResourceType);
            }
        }
        #endregion
    }
}
