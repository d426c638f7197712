/*
 * Exposes the resources of one ERF archive as a repository. The constructor opens the archive and
 * creates one ERFResourceEntry for each record, and those entries get their bytes back through the
 * File property. CreateResource and CopyResource add a record to the archive's own list and then
 * an entry to the repository's list, so the two lists stay in step. Dispose releases the archive
 * once and leaves File returning null.
 */
using System;
using DaltaVex.Utils;
using DaltaVex.IO.ERF;

namespace DaltaVex.IO
{
    public class ERFResourceRepository : ResourceRepository, IDisposable
    {
        internal ERFFile File
        {
            get { return m_cFile; }
        }

        // Members ///////////////////////////////////////////////////////////////
        private ERFFile m_cFile = new ERFFile();

        // Construction //////////////////////////////////////////////////////////
        public ERFResourceRepository(string sFilename)
        {
            m_sName = sFilename;

            // The archive has to be open before PopulateRepository reads its resource list.
            m_cFile.Open(sFilename, true);
            
            PopulateRepository();
        }
  
        public override void Dispose()
        {
            Dispose(true);
        }

        public override void Dispose(bool bDisposing)
        {
            if(bDisposing == true)
            {
                // Setting the field to null makes a second Dispose do nothing, but File returns
                // null from then on.
                if(m_cFile != null)
                {
                    m_cFile.Dispose();
                    m_cFile = null;
                }
            }
            base.Dispose(bDisposing);
        }

        // Methods ///////////////////////////////////////////////////////////////
        public override void PopulateRepository()
        {
            // Clearing first makes a repeated call rebuild the list instead of adding to it.
            Resources.Clear();

            foreach (ERFResource cResource in m_cFile.Resources)
            {
                // Each entry has the same name and type as its archive record, which is how
                // GetStream finds the record again.
                ERFResourceEntry cEntry = new ERFResourceEntry(cResource.ResRef, cResource.ResourceType, this);

                Resources.Add(cEntry);
            }
        }

        /// <summary>
        /// Unlike the folder repository, this adds no duplicate check, so calling it twice adds two
        /// entries. An empty resource of the same name is added to the archive's own list, where
        /// the entry finds its bytes.
        /// </summary>
        public override IResourceEntry CreateResource(OEIResRef cName, ushort usResourceType)
        {
            ERFResource cResource = new ERFResource();
            cResource.ResRef = cName;
            cResource.ResourceType = usResourceType;
            cResource.Data = new byte[0];
            m_cFile.Resources.Add(cResource);

            ERFResourceEntry cEntry = new ERFResourceEntry(cName, usResourceType, this);

            Resources.Add(cEntry);
            return cEntry;
        }

        public override IResourceEntry CopyResource(IResourceEntry cEntry)
        {
            return CopyResource(cEntry, cEntry.ResRef);
        }

        public override IResourceEntry CopyResource(IResourceEntry cEntry, OEIResRef cNewName)
        {
            ERFResource cNewResource = new ERFResource();
            // The name is cloned, so later changes to the caller's name object do not rename the
            // archive record.
            cNewResource.ResRef = cNewName.Clone() as OEIResRef;
            cNewResource.ResourceType = cEntry.ResourceType;
            if (cEntry is DirectoryResourceEntry)
            {
                DirectoryResourceRepository cSurrogate = cEntry.Repository as DirectoryResourceRepository;
                // For a folder entry, only a disk path is recorded, built from the new name inside
                // the source folder, and no bytes are read at this point.
                cNewResource.DiskFilename = System.IO.Path.Combine(cSurrogate.DirectoryName, CommonUtils.ConvertResRefAndTypeToFilename(cNewName, cEntry.ResourceType));
            }
            else
            {
                System.IO.Stream cStream = cEntry.GetStream(false);
                System.IO.BinaryReader cReader = new System.IO.BinaryReader(cStream);
                cNewResource.Data = cReader.ReadBytes((int)cStream.Length);

                cStream.Close();
                // Closing the stream and calling Release balance the reference that GetStream
                // took.
                cEntry.Release();
            }
            // The record is added before the entry, and no duplicate check is made.
            m_cFile.Resources.Add(cNewResource);

            ERFResourceEntry cNewEntry = new ERFResourceEntry(cNewName, cEntry.ResourceType, this);
            this.Resources.Add(cNewEntry);
            return cNewEntry;
        }
    }
}
