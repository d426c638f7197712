/*
 * Contract for an area in a game module: a name, a dictionary of the things placed in it, its
 * owning module, and calls to add, remove and rename things and to delete its saved files.
 */
using DaltaVex.IO;
using OEILocalization;

namespace IxvaBex.Data
{
    public interface IGameArea : IOEISerializable
    {
        [OEICategory( typeof( IxvaBexResourceDummy ), "General" )]
        string Name { get; set; }
        [System.ComponentModel.Browsable( false )]
        System.Collections.IDictionary Things { get; }
        [System.ComponentModel.Browsable( false )]
        IGameModule Module { get; set; }
        NameChangedEventHandler NameChanged { get; set; }
        void DeleteSavedFiles();
        void AddThing( IGameThing oThing );
        void RemoveThing( IGameThing oThing );
        void RenameThing( string sOldName, string sNewName );
    }
}
