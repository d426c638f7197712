/*
 * Collects static helpers for model packets: reading a level-of-detail digit from a packet name,
 * mapping a FourCC code to a packet type, and counting model part variations. Variations are
 * counted either across separate MDB resources or inside one MDB file. The search goes through
 * ResourceManager.Instance, and in single-file mode it opens the MDB with the Minimal flag, which
 * makes packets such as MDBSkinPacket skip their vertex data.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using NWN2Game;
using DaltaVex.Utils;
namespace DaltaVex.IO.MDB
{
    public class MDBUtils
    {
        /// <summary>
        /// The private constructor keeps the class from being instantiated; all members are static.
        /// </summary>
        private MDBUtils()
        {
        }

        public static int GetLODForPacketName(string sPacketName)
        {
            int iReturnLOD = 0;

            Int32 iPacketNameLength = sPacketName.Length;

            if (iPacketNameLength >= 4)
            {
                // Matches names ending in "_L0" or "_l0" plus one more character, so "Head_L02"
                // yields 2, while "Head_L12" or a name shorter than four characters yields 0.
                if ((sPacketName[iPacketNameLength - 4] == '_') 
                    && (sPacketName[iPacketNameLength - 3] == 'L' || sPacketName[iPacketNameLength - 3] == 'l') 
                    && (sPacketName[iPacketNameLength - 2] == '0'))
                {
                    Int32 iLODLevel = 0;

                    try
                    {
                        // A non-digit last character makes Parse throw; the catch leaves iLODLevel
                        // at 0.
                        iLODLevel = Int32.Parse(String.Format("{0}", sPacketName[iPacketNameLength - 1]), System.Globalization.NumberFormatInfo.InvariantInfo);
                    }
                    catch (Exception)
                    {
                    }

                    iLODLevel = Math.Max(iLODLevel, 0);

                    // Caps the result at NWN2GameGlobals.MAX_LEVELS_OF_MODEL_DETAIL.
                    iReturnLOD = Math.Min(iLODLevel, NWN2GameGlobals.MAX_LEVELS_OF_MODEL_DETAIL);                       
                }
            }

            return iReturnLOD;
        }

        public static NWN2_GameModelEnums.ModelPacketType GetPacketTypeForFourCC(FourCC cCode)
        {
            if (cCode == FourCC.RigidType)
            {
                return NWN2_GameModelEnums.ModelPacketType.Rigid;
            }

            if (cCode == FourCC.SkinType)
            {
                return NWN2_GameModelEnums.ModelPacketType.Skin;
            }

            // Every code other than the rigid and skin types maps to Animation.
            return NWN2_GameModelEnums.ModelPacketType.Animation;
        }

        public static List<int> GetNumPartVariations(string sModelPartPrefix, string sModelPart, string sFileFormatString, string sPacketFormatString, bool bUseSeparateFiles)
        {
            List<int> cVariations = new List<int>();

            int iCurVariant = 0;

            if (bUseSeparateFiles)
            {
                TORMERENGenericCollectionWithEvents<IResourceEntry> cEntries = ResourceManager.Instance.FindEntriesByType(ObleLorTypes.GetResourceType("MDB"));

                // In this mode variant 0 is always present, even when no resource matches.
                cVariations.Add(0);

                // The format string becomes a regex with {0} as the prefix and {1} as the part,
                // and it must define a group named VariantNumber. Matches whose group is not an
                // integer are skipped, and each number is added only once.
                Regex cMtrFilenameRegex = new Regex(String.Format(sFileFormatString, sModelPartPrefix, sModelPart), RegexOptions.IgnoreCase);

                foreach (IResourceEntry cEntry in cEntries)
                {
                    Match cMtrMatch = cMtrFilenameRegex.Match(cEntry.ResRef.Value);

                    if (cMtrMatch.Success)
                    {
                        string sVariantNumber = cMtrMatch.Groups["VariantNumber"].Value;
                        int iVariantNumber = 0;

                        if (Int32.TryParse(sVariantNumber, System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo, out iVariantNumber))
                        {
                            if (!cVariations.Contains(iVariantNumber))
                            {
                                cVariations.Add(iVariantNumber);
                            }
                        }
                    }
                }
            }
            else
            {
                string sModelFilename = String.Format(sFileFormatString, sModelPartPrefix, sModelPart);
                bool bFoundVariation = false;

                IResourceEntry cMDBEntry = ResourceManager.Instance.GetEntry(new OEIResRef(sModelFilename), ObleLorTypes.GetResourceType("MDB"));

                if (cMDBEntry != null && cMDBEntry is MissingResourceEntry == false)
                {
                    using (MDBFile cInstance = new MDBFile(cMDBEntry.ResRef, MDBFileLoadFlags.Minimal))
                    {
                        // Records the current variant, then probes the next packet name. With
                        // packets for variants 1 and 2 but none for 3, the result is [0, 1, 2];
                        // the scan stops at the first gap. If the file is missing, the list stays
                        // empty.
                        do
                        {
                            bFoundVariation = false;

                            cVariations.Add(iCurVariant);

                            iCurVariant++;

                            string sPacketName = String.Format(sPacketFormatString, sModelPartPrefix, sModelPart, iCurVariant);

                            if (cInstance.Packets.Contains(sPacketName) == true)
                            {
                                bFoundVariation = true;
                            }
                        }
                        while (bFoundVariation == true);
                    }
                }
            }

            // Sorting orders the separate-file results, which arrive in resource order.
            cVariations.Sort();

            return cVariations;
       }
    }
}
