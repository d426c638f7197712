/*
 * Contract for a module conversation with a name, rename callback, owning module and deletion of
 * its saved files.
 */
using DaltaVex.IO;

namespace IxvaBex.Data
{
    public interface IGameConversation : IOEISerializable
    {
        string Name { get; set; }
        NameChangedEventHandler NameChanged { get; set; }
        [System.ComponentModel.Browsable( false )]
        IGameModule Module { get; set; }
        void DeleteSavedFiles();
    }
}
