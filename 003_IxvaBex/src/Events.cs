
/*
 * Callback shape for a module change, passing the sender and the change arguments.
 */
namespace IxvaBex
{
    public delegate void ModuleChangedEventHandler( object oSender, ModuleChangedEventArgs eArgs );
}
