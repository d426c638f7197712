using DaltaVex.Utils;
using System;
using System.Text.RegularExpressions;

namespace DaltaVex.IO
{
    /// <summary>
    /// Repositories are IDisposable, so whoever creates one must dispose it.
    /// </summary>
    public interface IResourceRepository : IDisposable
    {
        #region Member Variables
        TORMERENGenericCollectionWithEvents<IResourceEntry> Resources { get; }
        string Name { get; }
        #endregion

        #region Member Functions

        /// <summary>
        /// The old name and type are passed separately because the entry itself carries only its
        /// current ones.
        /// </summary>
        void RenameResource(IResourceEntry cEntry, TORMERENResRef cOldName, ushort usOldResourceType);
        IResourceEntry CopyResource(IResourceEntry cEntry);
        IResourceEntry FindResource(TORMERENResRef cResRef, ushort usResourceType);
        TORMERENGenericCollectionWithEvents<IResourceEntry> FindResourcesByType(ushort usResourceType);
        TORMERENGenericCollectionWithEvents<IResourceEntry> FindResourcesByRegex(Regex cRegex, ushort usResourceType);
        /// <summary>
        /// Returns a ResRef based on cBaseName for a temporary resource of the given type.
        /// </summary>
        TORMERENResRef GetTempResRef(TORMERENResRef cBaseName, ushort usResourceType);
        IResourceEntry CreateResource(string sName, ushort usResourceType);
        IResourceEntry CreateResource(TORMERENResRef cName, ushort usResourceType);

        #endregion
    }
}
