/*
 * Callback shape for a resource rename, passing the entry and its previous name as a string.
 */
namespace DaltaVex.IO
{
    public delegate void ResourceNameChangedHandler(IResourceEntry cEntry, string sOldName);
}
