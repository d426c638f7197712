/*
 * Contract for data that can list its resources for export, for version control and as
 * dependencies, plus a version-control name.
 */
using DaltaVex.IO;

namespace IxvaBex.NWN2.Data
{
    public interface INWN2Exportable
    {
        string VersionControlName
        {
            get;
        }

        ResourceEntryCollection GetResourcesToExport();
        ResourceEntryCollection GetResourcesToVersionControl();
        ResourceEntryCollection GetResourceDependencies();
    }
}
