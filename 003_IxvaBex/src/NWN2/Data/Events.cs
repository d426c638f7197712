using DaltaVex.Utils;

using IxvaBex.NWN2.Data.TypedCollections;
using IxvaBex.NWN2.Data.Templates;

namespace IxvaBex.NWN2.Data
{
    /// <summary>
    /// Signature for change notifications from a game resource container.
    /// </summary>
    public delegate void GameResourceContainerChangedEventHandler( object oSender, GameResourceContainerChangedEventArgs eArgs );
}
