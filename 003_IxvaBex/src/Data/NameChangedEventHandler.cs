/*
 * Callback shape for a rename, passing the renamed object and its event arguments.
 */
namespace IxvaBex.Data
{
    public delegate void NameChangedEventHandler(object oObject, NameChangedEventArgs eArgs);
}
