/*
 * Declares a manager over a collection of IResourceRepository instances plus a second RejectFilter
 * collection of repositories. Single lookups take an OEIResRef or a plain string together with a
 * ushort type. Bulk searches by type or by Regex return event-raising collections of entries.
 */
using DaltaVex.Utils;
using System.Text.RegularExpressions;

namespace DaltaVex.IO
{
    public interface IResourceManager
    {
        #region Member Variables
        ResourceRepositoryCollection Repositories { get; }
        ResourceRepositoryCollection RejectFilter { get; }
        #endregion

        #region Member Functions

        void AddRepository(IResourceRepository cRepo);
        IResourceEntry GetEntry(OEIResRef cResRef, ushort usResourceType);
        bool Exists(OEIResRef cResRef, ushort usResourceType);
        bool Exists(string sResRef, ushort usResourceType);
        void RemoveRepository(IResourceRepository cRepo);
        IResourceRepository GetRepositoryByName(string sName);

        TORMERENGenericCollectionWithEvents<IResourceEntry> FindEntriesByType(ushort usResourceType);
        /// <summary>
        /// eRestriction combines ResourceSearchRestriction flags, for example Key | Erf = 1 + 2 = 3
        /// to restrict by those two kinds.
        /// </summary>
        TORMERENGenericCollectionWithEvents<IResourceEntry> FindEntriesByType(ushort usResourceType, ResourceSearchRestriction eRestriction);
        TORMERENGenericCollectionWithEvents<IResourceEntry> FindEntriesByRegex(Regex cRegex, ushort usResourceType);

        #endregion
    }
}
