using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace DaltaVex.Downloader
{
    /// <summary>
    /// Holds the servers, the default server id and the counter used to hand out new ids.
    /// </summary>
    [XmlRoot("serverlist")]
    public class DownloadServerList
    {

        #region Fields
        private string m_sFile = null;
        private string m_sDefaultServerId;

        private List<DownloadServer> m_listServers = new System.Collections.Generic.List<DownloadServer>();

        private int m_nNextServerId;
        #endregion

        #region Accessors

        /// <summary>
        /// The file name associated with the server list.
        /// </summary>
        [XmlIgnore]
        public string FileName
        {
            get { return m_sFile; }
            set { m_sFile = value; }
        }

        /// <summary>
        /// The list of servers.
        /// </summary>
        [XmlArray("servers")]
        public DownloadServer[] Servers
        {
            // Returns a copy; adding to or removing from it does not affect the list.
            get
            {
                DownloadServer[] tmp = new DownloadServer[m_listServers.Count];
                m_listServers.CopyTo(tmp);
                return tmp;
            }
            set
            {
                // A null value is ignored and the current servers are kept.
                if (value != null)
                {
                    m_listServers.Clear();
                    foreach (DownloadServer server in value)
                    {
                        m_listServers.Add(server);
                    }
                }
            }
        }

        /// <summary>
        /// Number of Servers
        /// </summary>
        [XmlIgnore]
        public int NumServers
        {
            get
            {
                return m_listServers.Count;
            }
        }

        /// <summary>
        /// The id of the default server associated with the server list
        /// </summary>
        [XmlAttribute("defaultServer")]
        public string DefaultServerId
        {
            // Lowercased on read. This throws if the id was never set, as after the parameterless
            // constructor with no defaultServer attribute.
            get { return m_sDefaultServerId.ToLower(); }
            set { m_sDefaultServerId = value; }
        } 

        [XmlAttribute("nextServerId")]
        public int NextServerId
        {
            get { return m_nNextServerId; }
            set { m_nNextServerId = value; }
        }

        #endregion

        #region Construction & Destruction

        public DownloadServerList()
        {
            
        }

        #endregion

        /// <summary>
        /// Creates and initializes the server list.
        /// </summary>
        /// <param name="sFile"></param>
        public DownloadServerList(string sFile)
        {
            m_sFile = sFile;

            // Seeds server "0" as the default, so the next assigned id starts at 1.
            m_listServers.Add(new DownloadServer("0", "http://replace-with-your-server/", ""));
            m_sDefaultServerId = "0";
            m_nNextServerId    = 1;
        }

        /// <summary>
        /// Returns the server matching the given Id, null if not found
        /// </summary>
        public DownloadServer getServerById(string sId)
        {
            foreach (DownloadServer server in m_listServers)
            {
                // Culture-sensitive comparison; the first match is returned.
                if (server.Id.CompareTo(sId) == 0)
                {
                    return server;
                }
            }

            return null;
        }

        /// <summary>
        /// Adds a new download server.
        /// </summary>
        public void addServer(DownloadServer newServer)
        {
            // Any id the server already carries is overwritten. The counter only grows, so ids of
            // removed servers are not handed out again.
            newServer.Id = m_nNextServerId.ToString();
            ++m_nNextServerId;
            m_listServers.Add(newServer);
        }

        /// <summary>
        /// Removes the server with a given id
        /// </summary>
        public void removeServerById(string sId)
        {
            DownloadServer toRemove = getServerById(sId);

            if (toRemove != null)
            {
                // The default server cannot be removed. The given id is compared with the
                // lowercased default id, and an unknown id is ignored silently.
                if (sId.CompareTo(DefaultServerId) == 0)
                {
                    throw new System.InvalidOperationException();
                }

                m_listServers.Remove(toRemove);
            } 
        }

        /// <summary>
        /// Returns the list of servers.
        /// </summary>
        public List<DownloadServer> GetServerList()
        {
            // Live list; changes bypass addServer and its id assignment.
            return m_listServers;
        }
    }
}
