/*
 * Contract for a module script: name, rename callback, owning module and deletion of saved files.
 */
using DaltaVex.IO;

namespace IxvaBex.Data
{
    public interface IGameScript : IOEISerializable
    {
        string Name { get; set; }
        NameChangedEventHandler NameChanged { get; set; }
        IGameModule Module { get; set; }
        void DeleteSavedFiles();
    }
}
