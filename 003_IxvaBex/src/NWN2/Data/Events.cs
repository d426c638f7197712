

/*
 * Callback shape for changes to a game resource container, passing sender and change arguments.
 */
namespace IxvaBex.NWN2.Data
{
    public delegate void GameResourceContainerChangedEventHandler( object oSender, GameResourceContainerChangedEventArgs eArgs );
}
