/*
 * Exposes the files inside a ZIP archive as resource entries. The constructor opens the archive
 * and populates at once; population rebuilds a map from full path to zip entry and a map from file
 * name to full path, and adds one resource entry per file, named by its file name without
 * extension and typed by its extension. GetStreamAndLength turns a file name back into an input
 * stream and its size, and after Dispose it finds no archive and yields no stream.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using DaltaVex.Utils;
using ICSharpCode.SharpZipLib.Zip;

namespace DaltaVex.IO
{
    public class ZIPResourceRepository : ResourceRepository, IDisposable
    {
        private ZipFile m_cFile = null;
        // Get a file name from its short name.
        private StringDictionary m_cShortNameToZipName = new StringDictionary();
        // Get a zip entry from its full name.
        private Dictionary<string, ZipEntry> m_cEntries = new Dictionary<string, ZipEntry>(StringComparer.CurrentCultureIgnoreCase);

        public ZIPResourceRepository(string sFilename)
        {
            m_sName = sFilename;
            m_cFile = new ZipFile(sFilename);
            PopulateRepository();
        }

        public override void Dispose()
        {
            Dispose(true);
        }

        public override void Dispose(bool bDisposing)
        {
            if (bDisposing)
            {
                if (m_cFile != null)
                {
                    m_cFile.Close();
                    m_cFile = null;
                }
            }

            base.Dispose(bDisposing);
        }

        public override void PopulateRepository()
        {
            // Cleanup.
            Resources.Clear();
            // Resources.Clear has already reset the base indexes through its Cleared event; these
            // two maps belong to this class and are cleared here.
            m_cShortNameToZipName.Clear();
            m_cEntries.Clear();

            foreach (ZipEntry cEntry in m_cFile)
            {
                // Full-path keys compare case-insensitively in the current culture, and the first
                // entry with a given path is kept.
                if (!m_cEntries.ContainsKey(cEntry.Name))
                    m_cEntries.Add(cEntry.Name, cEntry);
                if (!cEntry.IsDirectory)
                {
                    // Files in different folders with the same name share this key, and the later
                    // one in archive order replaces the earlier.
                    string fileName = Path.GetFileName(cEntry.Name).ToLower();
                    if (!m_cShortNameToZipName.ContainsKey(fileName))
                    {
                        m_cShortNameToZipName.Add(fileName, cEntry.Name);
                    }
                    else
                    {
                        // A zip can have multiple instances of an entry name.
                        m_cShortNameToZipName[fileName] = cEntry.Name;
                    }

                    // Create an entry to represent this resource.
                    string sExtension = Path.GetExtension(cEntry.Name);
                    // Strips the leading dot. Example: "data/Foo.TGA" gives extension "TGA",
                    // resref "Foo" and short name "foo.tga"; a file with no extension gives an
                    // empty string.
                    if (sExtension.Length > 1)
                    {
                        sExtension = sExtension.Remove(0, 1);
                    }
                    ushort usResourceType = ObleLorTypes.GetResourceType(sExtension);
                    ZIPResourceEntry cNewEntry = new ZIPResourceEntry(new OEIResRef(Path.GetFileNameWithoutExtension(cEntry.Name)), usResourceType, this);

                    // Add the resource to the collection.
                    Resources.Add(cNewEntry);
                }
            }
        }

        /// <summary>
        /// The entry exists only in memory, since nothing is written to the archive; reading it
        /// finds a stream only if the archive already holds a file of that name.
        /// </summary>
        public override IResourceEntry CreateResource(OEIResRef cName, ushort usResourceType)
        {
            ZIPResourceEntry cNewEntry = new ZIPResourceEntry(cName, usResourceType, this);
            Resources.Add(cNewEntry);
            return cNewEntry;
        }

        public override IResourceEntry CopyResource(IResourceEntry cEntry)
        {
            return CopyResource(cEntry, cEntry.ResRef);
        }

        public override IResourceEntry CopyResource(IResourceEntry cEntry, OEIResRef cNewName)
        {
            throw new Exception("Not supported");
        }

        public void GetStreamAndLength(string sFullName, out Stream cStream, out long lLength)
        {
            cStream = null;
            lLength = 0;

            if (m_cFile != null)
            {
                // StringDictionary keys are case-insensitive, so sFullName matches the lowercased
                // short name whatever its case.
                if (m_cShortNameToZipName.ContainsKey(sFullName))
                {
                    string sFileName = m_cShortNameToZipName[sFullName];
                    ZipEntry cFileEntry;
                    if (m_cEntries.TryGetValue(sFileName, out cFileEntry))
                    {
                        cStream = m_cFile.GetInputStream(cFileEntry);
                        // Size is the uncompressed length, which the caller reads in full from the
                        // stream.
                        lLength = cFileEntry.Size;
                    }
                }
            }
        }
    }
}
