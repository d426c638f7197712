/*
 * Presents the resources listed in a KEY file as a repository. The constructor opens the file and
 * creates one KEYResourceEntry for each table record, and those entries reach their data through
 * the File property. Copying into this repository throws.
 */
using System;
using DaltaVex.Utils;
using DaltaVex.IO.BIF;

namespace DaltaVex.IO
{
    public class KEYResourceRepository : ResourceRepository, IDisposable
    {
        internal KEYFile File
        {
            get { return m_cFile; }
        }

        // Members ///////////////////////////////////////////////////////////////
        private KEYFile m_cFile = new KEYFile();

        // Construction //////////////////////////////////////////////////////////
        public KEYResourceRepository(string sFilename)
        {
            m_sName = sFilename;

            // Must come before PopulateRepository, which reads ResourceList.
            m_cFile.Open(sFilename);

            PopulateRepository();
        }
  
        public override void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only the base cleanup runs here, and the KEY file is not disposed.
        /// </summary>
        public override void Dispose(bool bDisposing)
        {
            base.Dispose(bDisposing);
        }

        // Methods ///////////////////////////////////////////////////////////////
        public override void PopulateRepository()
        {
            Resources.Clear();

            foreach (KEYFileTableEntry cKEYEntry in m_cFile.ResourceList)
            {
                KEYResourceEntry cEntry = new KEYResourceEntry(cKEYEntry.ResRef, cKEYEntry.ResourceType, this);

                Resources.Add(cEntry);
            }
        }

        public override IResourceEntry CreateResource(OEIResRef cName, ushort usResourceType)
        {
            // Only an entry is added; the KEY file gains no record, and no duplicate check is
            // made.
            KEYResourceEntry cEntry = new KEYResourceEntry(cName, usResourceType, this);

            Resources.Add(cEntry);
            return cEntry;
        }
        
        public override IResourceEntry CopyResource(IResourceEntry cEntry)
        {
            throw new System.Exception("Not implemented yet");
        }

        public override IResourceEntry CopyResource(IResourceEntry cEntry, OEIResRef cNewName)
        {
            throw new System.Exception("Not implemented yet");
        }
    }
}
