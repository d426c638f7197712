
/*
 * Declares an attribute that carries six part selection settings, all passed to its single
 * constructor and kept as public fields for code that reads the attribute by reflection.
 */
namespace IxvaBex.NWN2.UI
{
    #region PartSelectorAttribute
    public class PartSelectorAttribute : System.Attribute
    {
        public string PartType = string.Empty;
        public string PrefixSecondPart = string.Empty;
        public string StringToPassToPartPrefixer = string.Empty;
        public bool SeparateFiles = true;
        public string FileFormatString = string.Empty;
        public string PacketFormatString = string.Empty;
        /// <summary>
        /// The only constructor sets every field, so the initializers above are always overwritten;
        /// a null argument stays null rather than falling back to the empty string.
        /// </summary>
        public PartSelectorAttribute( string sPartType, string sPrefixSecondPart, string sStringToPassToPartPrefixer, bool bSeparateFiles, string sFileFormatString, string sPacketFormatString )
        {
            this.PartType = sPartType;
            this.PrefixSecondPart = sPrefixSecondPart;
            this.StringToPassToPartPrefixer = sStringToPassToPartPrefixer;
            this.SeparateFiles = bSeparateFiles;
            this.FileFormatString = sFileFormatString;
            this.PacketFormatString = sPacketFormatString;
        }
    }
    #endregion
}
