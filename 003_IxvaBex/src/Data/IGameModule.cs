/*
 * Contract for a game module: a name, a modified flag and a rename callback.
 */
using DaltaVex.IO;

namespace IxvaBex.Data
{
    public interface IGameModule : IOEISerializable
    {
        string Name { get; set; }

        bool Modified { get; set; }

        NameChangedEventHandler NameChanged { get; set; }
    }
}
