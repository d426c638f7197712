/*
 * An exportable file resource with a name, rename callback, backing resource entry and an object
 * for a property grid.
 */
using DaltaVex.IO;
using IxvaBex.Data;

namespace IxvaBex.NWN2.Data
{
    public interface INWN2FileResource : INWN2Exportable
    {
        string Name { get; set; }
        NameChangedEventHandler NameChanged { get; set; }
        IResourceEntry Resource { get; }
        object PropertyGridObject { get; }
    }
}
