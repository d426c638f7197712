using System;

namespace DaltaVex.Utils
{
    /// <summary>
    /// Without AttributeUsage, this may target any element, once each.
    /// </summary>
    public class ResourceEntryAttribute : Attribute
    {
        public string Extension = "";
 
        public ResourceEntryAttribute(string sExtension)
        {
            Extension = sExtension;
        }

        /// <summary>
        /// The first extension of the list is the one used.
        /// </summary>
        public ResourceEntryAttribute(string[] sExtensions)
        {
            Extension = sExtensions.Length > 0 ? sExtensions[0] : "";
        }
    }
}
