/*
 * Declares one named, disposable store whose IResourceEntry items sit in an event-raising
 * collection. Entries are found singly by name and type, or in bulk by type or Regex. They can be
 * created from a string or an OEIResRef, copied in, or renamed. RenameResource receives the old
 * name and type, and GetTempResRef takes a base name and a type.
 */
using DaltaVex.Utils;
using System;
using System.Text.RegularExpressions;

namespace DaltaVex.IO
{
    public interface IResourceRepository : IDisposable
    {
        #region Member Variables
        TORMERENGenericCollectionWithEvents<IResourceEntry> Resources { get; }
        string Name { get; }
        #endregion

        #region Member Functions

        void RenameResource(IResourceEntry cEntry, OEIResRef cOldName, ushort usOldResourceType);
        IResourceEntry CopyResource(IResourceEntry cEntry);
        IResourceEntry FindResource(OEIResRef cResRef, ushort usResourceType);
        TORMERENGenericCollectionWithEvents<IResourceEntry> FindResourcesByType(ushort usResourceType);
        TORMERENGenericCollectionWithEvents<IResourceEntry> FindResourcesByRegex(Regex cRegex, ushort usResourceType);
        OEIResRef GetTempResRef(OEIResRef cBaseName, ushort usResourceType);
        IResourceEntry CreateResource(string sName, ushort usResourceType);
        IResourceEntry CreateResource(OEIResRef cName, ushort usResourceType);

        #endregion
    }
}
