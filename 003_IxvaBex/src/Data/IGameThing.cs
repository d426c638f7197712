/*
 * Contract for a named object in an area; its Area is marked read-only for property editors.
 */
using System.ComponentModel;
using DaltaVex.IO;

namespace IxvaBex.Data
{
    public interface IGameThing : IOEISerializable
    {
        string Name { get; set; }
        NameChangedEventHandler NameChanged { get; set; }
        [ReadOnly( true )]
        IGameArea Area { get; set; }
    }
}
