using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

using DaltaVex.Utils;

namespace DaltaVex.Downloader
{
    /// <summary>
    /// Represents a file that is downloadable from a server.
    /// </summary>
    public class DownloadableResource
    {
        #region IO Types

        /// <summary>
        /// Enumerates all resource file types.
        /// </summary>
        public enum FileType : int
        {
            /// <summary>
            /// Written by member name in the "type" attribute, so renaming a member stops existing
            /// lists from loading.
            /// </summary>
            DirectoryEntry,
            Hak,
            Tlk,
            Music
        }

        /// <summary>
        /// Enumerates resource file status.
        /// </summary>
        public enum Status : int
        {
            /// <summary>
            /// Not serialized. Within this class only UpToDate, Modified and TargetNotFound are
            /// ever assigned.
            /// </summary>
            New,
            Modified,
            Deleted,
            TargetNotFound,
            UpToDate,
            Invalid
        }

        #endregion

        #region Fields

        private FileType m_eType;

        private long m_lDownloadSize;
        private long m_lSize;

        private bool m_bExcluded;

        private List<string> m_serverRefs;

        private string m_sHash = "";
        private string m_sName = "";

        private bool m_bCritical = false;
        private string m_sFullName = "";

        private string m_sURLOverride = "";

        /// <summary>
        /// Stays empty until compressTo runs. SynchronizeToDisk treats an empty value as a changed
        /// archive.
        /// </summary>
        private string m_sDownloadHash = "";
        private Status m_status;

        #endregion

        #region Accessors

        /// <summary>
        /// The type of the resource.
        /// </summary>
        [XmlAttribute("type")]
        public FileType Type
        {
            get { return m_eType; }
            set { m_eType = value; }
        }

        /// <summary>
        /// The full name of the file in the document's file system.
        /// </summary>
        [XmlIgnore]
        public string FullName
        {
            get { return m_sFullName; }
            set { m_sFullName = value; }
        }

        /// <summary>
        /// The hash value of the local file.
        /// </summary>
        [XmlAttribute("hash")]
        public string HashString
        {
            get { return m_sHash; }
            set { m_sHash = value; }
        }

        /// <summary>
        /// The hash value of the downloadable compressed version.
        /// </summary>
        [XmlAttribute("downloadHash")]
        public string DownloadHashString
        {
            get { return m_sDownloadHash; }
            set { m_sDownloadHash = value; }
        }

        /// <summary>
        /// The name of the resource.
        /// </summary>
        [XmlAttribute("name")]
        public string Name
        {
            get
            {
                return m_sName;
            }
            set
            {
                m_sName = value;
            }
        }

        /// <summary>
        /// The size of the compressed download file.
        /// </summary>
        [XmlAttribute("dlsize")]
        public long DownloadSize
        {
            get { return m_lDownloadSize; }
            set { m_lDownloadSize = value; }
        }

        /// <summary>
        /// The size of the resource.
        /// </summary>
        [XmlAttribute("size")]
        public long Size
        {
            get { return m_lSize; }
            set { m_lSize = value; }
        }

        /// <summary>
        /// Whether or not this is a critical resource that cannot be deleted (e.g. required for previous clients to work)
        /// </summary>
        [XmlAttribute("critical")]
        public bool Critical
        {
            get { return m_bCritical; }
            set
            {
                m_bCritical = value;
            }
        }

        /// <summary>
        /// The getter returns a copy, so editing the array does not touch the resource. A null
        /// value is ignored and keeps the current list. Duplicates in the value are kept, unlike
        /// with addServerRef.
        /// </summary>
        [XmlArray("server-ref")]
        public string[] Servers
        {
            get
            {
                string[] servers = new string[m_serverRefs.Count];
                m_serverRefs.CopyTo(servers);
                return servers;
            }
            set
            {
                if (value != null)
                {
                    m_serverRefs.Clear();
                    foreach (string serverRef in value)
                    {
                        m_serverRefs.Add(serverRef);
                    }
                }
            }
        }

        /// <summary>
        /// The status of the resource.
        /// </summary>
        [XmlIgnore]
        public Status ResourceStatus
        {
            get { return m_status; }
            set { m_status = value; }
        }

        /// <summary>
        /// Whether or not this resource has at least one download server.
        /// </summary>
        [XmlIgnore]
        public bool IsDownloadable
        {
            get
            {
                return m_serverRefs.Count > 0;
            }
        }

        [XmlAttribute("exclude")]
        public bool Excluded
        {
            get { return m_bExcluded; }
            set { m_bExcluded = value; }
        }

        [XmlAttribute("urlOverride")]
        public string URLOverride
        {
            get { return m_sURLOverride; }
            set { m_sURLOverride = value; }
        }

        #endregion

        #region Construction & Destruction

        /// <summary>
        /// In-place initialization.
        /// </summary>
        private DownloadableResource()
        {
            // Starts with no servers and status UpToDate. Hash, name and full name stay empty
            // strings.
            m_status = Status.UpToDate;
            m_serverRefs = new List<string>();
        }

        /// <summary>
        /// Initializes a new resource file.
        /// </summary>
        public DownloadableResource(string sFullName, FileType type, string sDefaultDownloadServerId)
            : this(sFullName, type, sDefaultDownloadServerId, Sha1Of) { }

        /// <summary>
        /// The hash function is passed in; the public constructor passes a SHA-1 of the file
        /// content. The name is only the file-name part of sFullName.
        /// </summary>
        internal DownloadableResource(string sFullName, FileType type, string sDefaultDownloadServerId, Func<string, string> sha1)
        {
            m_serverRefs = new List<string>();
            m_sName = Path.GetFileName(sFullName);
            m_eType = type;
            m_sFullName = sFullName;

            // Hash and size are read from disk here, so sFullName must name an existing file;
            // FileInfo.Length throws FileNotFoundException otherwise.
            m_sHash = sha1(m_sFullName);
            m_lSize = new FileInfo(m_sFullName).Length;

            // A newly built resource always starts with exactly one server reference.
            addServerRef(sDefaultDownloadServerId);
        }

        public override string ToString()
        {
            return m_sName;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Writes "&lt;Name&gt;.lzma" into sOutputPath; for example "foo.hak" becomes
        /// "foo.hak.lzma". Both sizes are refreshed and the status becomes UpToDate.
        /// </summary>
        public void compressTo(string sOutputPath, SevenZip.ICodeProgress progressCallback)
        {
            string outputPath = Path.Combine(sOutputPath, m_sName + ".lzma");

            SevenZip.SevenZipHandler.CompressFile(m_sFullName, outputPath, progressCallback);

            FileInfo sourceFile = new FileInfo(m_sFullName);
            FileInfo compressedFile = new FileInfo(Path.Combine(sOutputPath, m_sName + ".lzma"));

            m_lDownloadSize = compressedFile.Length;
            m_lSize = sourceFile.Length;

            compressedFile = null;
            sourceFile = null;

            m_status = Status.UpToDate;

            // compute sha1 for compressed version for future refreshes
            m_sDownloadHash = DaltaVex.Utils.CommonUtils.GetHashFromFileContent(outputPath, DaltaVex.Utils.CommonUtils.HashType.SHA1);
        }

        #endregion

        /// <summary>
        /// Ignores ids already present. Matching uses ordinal, case-sensitive string equality.
        /// </summary>
        public void addServerRef(string sServerId)
        {
            if(!GetHasServer(sServerId))
            {
                m_serverRefs.Add(sServerId);
            }
        }

        public void removeServerRef(string sServerId)
        {
            if (GetHasServer(sServerId))
            {
                m_serverRefs.Remove(sServerId);
            }
        }

        public void SynchronizeToDisk(string sCompareTo, string sOutPath)
        {
            SynchronizeToDisk(sCompareTo, sOutPath, Sha1Of);
        }

        /// <summary>
        /// Checks run in a fixed order. A changed local hash wins and also refreshes the stored
        /// hash and size. Otherwise a missing archive gives TargetNotFound. Otherwise an empty or
        /// differing archive hash gives Modified. FullName is always replaced with sCompareTo.
        /// </summary>
        internal void SynchronizeToDisk(string sCompareTo, string sOutPath, Func<string, string> sha1)
        {
            string tHash = sha1(sCompareTo);
            // Same archive name that compressTo writes, so both must agree on Name.
            string dlHash = Path.Combine(sOutPath, Name) + ".lzma";

            // Reset first so each branch below only has to handle the non-current cases.
            m_status = Status.UpToDate;

            if (m_sHash.CompareTo(tHash) != 0)
            {
                m_sHash = tHash;
                m_lSize = new FileInfo(sCompareTo).Length;
                m_status = Status.Modified;
            }
            else if (!File.Exists(dlHash))
            {
                m_status = Status.TargetNotFound;
            }
            else if (m_sDownloadHash.Length == 0 || m_sDownloadHash.CompareTo(sha1(dlHash)) != 0)
            {
                m_status = Status.Modified;
            }

            FullName = sCompareTo;
        }

        private static string Sha1Of(string sPath)
        {
            return DaltaVex.Utils.CommonUtils.GetHashFromFileContent(sPath, DaltaVex.Utils.CommonUtils.HashType.SHA1);
        }

        /// <summary>
        /// Resets this file's servers (after re-listing downloads, this file ends up with 0 servers)
        /// </summary>
        public void ResetServers(string sDefaultId)
        {
            // With a null id the resource ends with zero servers and IsDownloadable becomes false.
            m_serverRefs.Clear();

            if (sDefaultId != null)
            {
                addServerRef(sDefaultId);
            }            
        }

        /// <summary>
        /// Returns this resource's server ids.
        /// </summary>
        public List<string> GetServerIds()
        {
            // Returns the live list, not a copy; changes made by the caller alter this resource
            // directly.
            List<string> result = m_serverRefs;

            return result;
        }

        /// <summary>
        /// Returns whether or not this resource has the given server id.
        /// </summary>
        public bool GetHasServer(string sServerId)
        {
            return m_serverRefs.Contains(sServerId);
        }
    }
}
