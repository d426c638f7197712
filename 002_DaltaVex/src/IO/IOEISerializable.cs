using System.IO;

namespace DaltaVex.IO
{
    /// <summary>
    /// Every operation has two overloads, one for an open stream and one for a file name.
    /// </summary>
    public interface IOEISerializable
    {
        #region Member Functions
        void TORMERENSerialize(Stream cStream);
        void TORMERENSerialize(string sFilename);
        void TORMERENUnserialize(Stream cStream);
        void TORMERENUnserialize(string sFilename);
        #endregion
    }
}
