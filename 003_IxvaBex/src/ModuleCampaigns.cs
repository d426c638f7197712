using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using IxvaBex.NWN2.Data.Campaign;

namespace IxvaBex
{
    /// <summary>
    /// Which campaign each module was last used with.
    /// </summary>
    internal static class ModuleCampaigns
    {
        /// <summary>The file, in the toolset's preferences folder.</summary>
        private const string FileName = "ModuleCampaigns.xml";

        /// <summary>The document's root element.</summary>
        private const string RootElement = "ModuleCampaigns";

        /// <summary>Each module's element.</summary>
        private const string ModuleElement = "Module";

        /// <summary>A module's folder.</summary>
        private const string PathAttribute = "Path";

        /// <summary>Its campaign's folder, '' for none.</summary>
        private const string CampaignAttribute = "Campaign";

        /// <summary>
        /// The choices, keyed by normalized module folder. '' means the user works without a campaign.
        /// </summary>
        private static Dictionary<String, String> ms_cChoices = null;

        /// <summary>The file's path.</summary>
        private static string FilePath
        {
            get { return Path.Combine(IxvaBexPreferences.AppFolder, FileName); }
        }

        /// <summary>The choices, read from the file.</summary>
        private static Dictionary<String, String> Choices
        {
            // Loaded once on first use and kept for the life of the process. Later edits to the
            // file are not read, and the next Save overwrites them.
            get { return ms_cChoices ?? (ms_cChoices = Load()); }
        }

        /// <summary>
        /// The campaign a module was last used with.
        /// </summary>
        /// <param name="sModule">The module's resource path.</param>
        /// <returns>Its campaign's folder; '' for none; null when no answer was recorded.</returns>
        public static string Get(string sModule)
        {
            String sChoice;
            // Null and '' differ: null means never recorded, and '' means recorded with no
            // campaign.
            return Choices.TryGetValue(CampaignChoice.NormalFolder(sModule), out sChoice) ? sChoice : null;
        }

        /// <summary>
        /// Remember the campaign a module is to be used with.
        /// </summary>
        /// <param name="sModule">The module's resource path.</param>
        /// <param name="sCampaignFolder">Its campaign's folder; '' for none.</param>
        public static void Set(string sModule, string sCampaignFolder)
        {
            String sPath = CampaignChoice.NormalFolder(sModule);
            // A module whose path normalizes to empty is not recorded, so Get keeps returning null
            // for it.
            if (sPath.Length == 0)
            {
                return;
            }

            Choices[sPath] = sCampaignFolder ?? "";
            // Each Set rewrites the whole file.
            Save();
        }

        /// <summary>
        /// Every non-empty campaign folder a module was last used with.
        /// </summary>
        /// <returns>The folders.</returns>
        public static List<String> Folders()
        {
            List<String> cFolders = new List<String>();
            foreach (String sCampaign in Choices.Values)
            {
                if (sCampaign.Length > 0)
                {
                    cFolders.Add(sCampaign);
                }
            }

            return cFolders;
        }

        /// <summary>
        /// Read the file. A damaged one reads as empty rather than blocking work: the cost of losing this is
        /// being asked again.
        /// </summary>
        private static Dictionary<String, String> Load()
        {
            // Module folders are compared without regard to case.
            Dictionary<String, String> cChoices = new Dictionary<String, String>(StringComparer.OrdinalIgnoreCase);
            if (!File.Exists(FilePath))
            {
                return cChoices;
            }

            try
            {
                XmlDocument cDocument = new XmlDocument();
                // With no resolver, no external DTD or entity is fetched while loading.
                cDocument.XmlResolver = null;
                cDocument.Load(FilePath);
                // Module elements are found at any depth, and the root's name is not checked. A
                // repeated path keeps the last entry, and a missing Campaign attribute reads as
                // '', meaning no campaign.
                foreach (XmlElement cEntry in cDocument.DocumentElement.GetElementsByTagName(ModuleElement))
                {
                    cChoices[CampaignChoice.NormalFolder(cEntry.GetAttribute(PathAttribute))] = cEntry.GetAttribute(CampaignAttribute);
                }
            }
            catch (Exception)
            {
                // Entries read before the failure are discarded too.
                cChoices.Clear();
            }

            return cChoices;
        }

        /// <summary>
        /// Write the file.
        /// </summary>
        private static void Save()
        {
            XmlDocument cDocument = new XmlDocument();
            XmlElement cRoot = cDocument.CreateElement(RootElement);
            cDocument.AppendChild(cDocument.CreateXmlDeclaration("1.0", "utf-8", null));
            cDocument.AppendChild(cRoot);

            foreach (KeyValuePair<String, String> cPair in Choices)
            {
                XmlElement cEntry = cDocument.CreateElement(ModuleElement);
                cEntry.SetAttribute(PathAttribute, cPair.Key);
                cEntry.SetAttribute(CampaignAttribute, cPair.Value);
                cRoot.AppendChild(cEntry);
            }

            // A failed write leaves the in-memory choices in place but unsaved.
            try
            {
                // Creates the folder on the first save and has no effect when it already exists.
                Directory.CreateDirectory(IxvaBexPreferences.AppFolder);
                cDocument.Save(FilePath);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
