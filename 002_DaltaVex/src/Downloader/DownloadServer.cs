using System;
using System.Xml.Serialization;

namespace DaltaVex.Downloader
{
    /// <summary>
    /// Represents an access point to the download server.
    /// </summary>
    [XmlType("server")]
    public class DownloadServer : IDisposable
    {
        #region Fields

        private string m_sId   = "0";
        private string m_baseURL  = "";
        private string m_userName = "";
        private string m_password = "";
        private string m_root     = "";
        private string m_type     = "HTTP";

        #endregion

        #region Accessors

        /// <summary>
        /// The id of this download server
        /// </summary>
        [XmlAttribute("id")]
        public string Id
        {
            get { return m_sId; }
            set { m_sId = value; }
        }

        /// <summary>
        /// The base root of the url relevant for the download server.
        /// </summary>
        [XmlAttribute("url")]
        public string BaseURL
        {
            get { return m_baseURL; }
            set 
            {
                m_baseURL = value;

                if (!m_baseURL.EndsWith("/"))
                {
                    m_baseURL += "/";
                }
            }
        }

        /// <summary>
        /// The password used to authenticate on the server.
        /// </summary>
        [XmlAttribute("password")]
        public string Password
        {
            get { return m_password; }
            set { m_password = value; }
        }

        /// <summary>
        /// The username used to authenticate on the server.
        /// </summary>
        [XmlAttribute("username")]
        public string UserName
        {
            get { return m_userName; }
            set { m_userName = value; }
        }

        #endregion

        #region Construction & Destruction

        public DownloadServer()
        {
            
        }

        /// <summary>
        /// Assigns the field directly, so no trailing slash is added here.
        /// </summary>
        public DownloadServer(string sId, string sURL, string sRoot)
        {
            m_sId = sId;
            m_baseURL = sURL;
            m_root = sRoot;
        }

        public override string ToString()
        {
            return m_baseURL;
        }

        #endregion

        public static bool IsURLValid(string sURL)
        {
            if (sURL != null && sURL.Length > 14)
            {
                if (sURL.StartsWith("http://", StringComparison.CurrentCultureIgnoreCase) ||
                    sURL.StartsWith("ftp://",  StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        public void Dispose()
        {
        }
    }
}
