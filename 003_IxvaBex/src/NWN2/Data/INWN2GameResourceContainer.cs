/*
 * Contract for something that holds a module's areas, conversations and scripts together with
 * their repositories. Resources are added or removed as plain objects. Names for each resource
 * kind can be generated, or checked for collisions before use. RescanContents rescans against the
 * given repositories.
 */
using DaltaVex.IO;

using IxvaBex.Data;
using IxvaBex.NWN2.Data.TypedCollections;

namespace IxvaBex.NWN2.Data
{
    public interface INWN2GameResourceContainer
    {
        NWN2GameAreaDictionary Areas { get; }
        NWN2GameConversationDictionary Conversations { get; }
        NWN2GameScriptDictionary Scripts { get; }
        DirectoryResourceRepository Repository { get; }
        ResourceRepositoryCollection Repositories { get; }
        object AddResource( object oObject );
        void RemoveResource( object oObject );

        string GetTemporaryName( ModuleResourceType eType );
        string GetTemporaryName( ModuleResourceType eType, string sBaseName );
        bool IsNameOccupied( ModuleResourceType eType, string sName );
        void RescanContents( ResourceRepositoryCollection cRepositories );
    }
}
