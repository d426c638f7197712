/*
 * Describes one resource named by an OEIResRef and a ushort type and held in an
 * IResourceRepository; GetStream takes a write flag, and attributes attach a custom converter and
 * editor.
 */
using DaltaVex.Utils;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;

namespace DaltaVex.IO
{
    [TypeConverter(typeof(ResourceEntryTypeConverter))]
    [Editor(typeof(ResourceEntryUITypeEditor), typeof(UITypeEditor))]
    public interface IResourceEntry
    {
        #region Member Variables
        OEIResRef ResRef { get; set; }
        ushort ResourceType { get; set; }
        IResourceRepository Repository { get; }
        string FullName { get; }
        #endregion

        #region Member Functions
        Stream GetStream(bool bWrite);
        void Release();
        #endregion
    }
}
