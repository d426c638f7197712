/*
 * Holds one resource that lives as its own file in a folder repository, and keeps the file's bytes
 * in memory after the first read. A read fills the byte array from disk and returns a new
 * MemoryStream over it. A write request drops that cache and returns a FileStream that creates or
 * truncates the file. The base class's reference count decides when Release may drop the cache,
 * and a change to the resource's name object is passed to the repository's rename.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.IO;

using DaltaVex.Utils;

namespace DaltaVex.IO
{
    [Serializable]
    public class DirectoryResourceEntry : ResourceEntry, ISerializable
    {
        protected override bool Loaded
        {
            // The cache is the only thing that counts as loaded, so the base class's ShouldPurge
            // depends on it being non-null.
            get { return Data != null; }
        }

        [Browsable(false)]
        public string Filename
        {
            get
            {
                // Unlike GetStream, this path does not include ResourceManager's BaseDirectory,
                // and with no repository only FullName is returned.
                if (Repository != null)
                    return Path.Combine((Repository as DirectoryResourceRepository).DirectoryName, FullName);
                else
                    return FullName;
            }
        }

        private byte[] Data; // raw bytes (NULL if unloaded)

        public DirectoryResourceEntry(string sFilename, IResourceRepository cRepository)
        {
            OEIResRef cName;
            // Splits the file name into a name and a type, and writes the type straight into the
            // inherited field.
            DaltaVex.Utils.CommonUtils.ConvertFilenameToResRefAndType(sFilename, out cName, out m_usResourceType);

            m_cRepository = cRepository;
            // The name is set before Initialize attaches the rename handlers, so the initial name
            // is not reported as a rename.
            m_cResRef.Value = cName.Value;

            Initialize();
        }

        protected DirectoryResourceEntry(SerializationInfo cInfo, StreamingContext cContext)
            : base(cInfo, cContext)
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Added ahead of the handler that base.Initialize adds to the same name object.
        /// </summary>
        protected override void Initialize()
        {
            m_cResRef.ValueChanged += new DaltaVex.Utils.ResRefChangedHandler(HandleResourceRenamed);
            base.Initialize();
        }

        public override Stream GetStream(bool bWrite)
        {
            // Every call is counted, writes included, so each GetStream must be paired with a
            // Release.
            GetRef();

            // A cached read never touches the disk; each caller gets its own stream over the
            // shared array.
            if (Loaded && !bWrite)
                return new MemoryStream(Data);

            DirectoryResourceRepository cSurrogate = (Repository as DirectoryResourceRepository);

            if (!bWrite)
            {
                string sFilename = Path.Combine(cSurrogate.DirectoryName, FullName);
                // Path.Combine keeps a rooted directory name unchanged, so BaseDirectory only
                // applies when DirectoryName is relative.
                sFilename = Path.Combine(ResourceManager.Instance.BaseDirectory, sFilename);
                using (FileStream cFS = new FileStream(sFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    BinaryReader cReader = new BinaryReader(cFS);

                    // The whole file is read into memory, and the int cast limits it to files
                    // under 2 GB.
                    Data = cReader.ReadBytes((int)cFS.Length);
                    cFS.Close();
                }
                return new MemoryStream(Data);
            }
            else
            {
                // Dropping the cache makes the next read load the newly written file.
                Data = null;
                FileStream cFS = null;
                try
                {
                    string sFilename = Path.Combine(ResourceManager.Instance.BaseDirectory, Path.Combine(cSurrogate.DirectoryName, FullName));
                    // FileMode.Create truncates an existing file, and the caller owns the returned
                    // stream and must dispose it.
                    cFS = DaltaVex.Utils.CommonUtils.CreateWriteStreamOverwriteReadOnly(sFilename, FileMode.Create, FileAccess.Write, FileShare.None);
                    return cFS;
                }
                catch (Exception)
                {
                    if (cFS != null)
                        cFS.Dispose();
                }

                // Callers must check for null; the open failure itself is not passed on.
                return null;
            }
        }

        public override void Release()
        {
            ReleaseRef();
            // The cache is kept while any other reference is still outstanding.
            if (ShouldPurge)
                Data = null;
        }

        protected void HandleResourceRenamed(OEIResRef cResRef, string sOldName)
        {
            if (Repository != null)
                Repository.RenameResource(this, new OEIResRef(sOldName), ResourceType);
        }
    }
}
