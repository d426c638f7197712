/*
 * Declares the callback shape for resource ID change notifications: a sender object plus event
 * arguments.
 */
namespace DaltaVex.IO.BIF
{
    public delegate void ResourceIDChangedEventHandler(object oSender, ResourceIDChangedEventArgs eArgs);
}
