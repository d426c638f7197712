/*
 * Declares binary save and load of an object, each offered both for an open Stream and for a file
 * name.
 */
using System.IO;

namespace DaltaVex.IO
{
    public interface IOEISerializable
    {
        #region Member Functions
        void OEISerialize(Stream cStream);
        void OEISerialize(string sFilename);
        void OEIUnserialize(Stream cStream);
        void OEIUnserialize(string sFilename);
        #endregion
    }
}
