/*
 * Declares XML save and load to or from a file name, a whole XmlDocument, or a parent XmlElement
 * inside one; only loading also accepts a Stream.
 */
using System.IO;
using System.Xml;

namespace DaltaVex.IO
{
    public interface IOEIXmlSerializable
    {
        #region Member Functions
        void XmlSerialize(string sFilename);
        void XmlSerialize(XmlDocument cDocument);
        void XmlSerialize(XmlDocument cDocument, XmlElement cParent);

        void XmlUnserialize(string sFilename);
        void XmlUnserialize(Stream cStream);
        void XmlUnserialize(XmlDocument cDocument);
        void XmlUnserialize(XmlDocument cDocument, XmlElement cParent);
        #endregion
    }
}
