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
    }
}
