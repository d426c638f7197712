/*
 * Bundles everything that differs between conversation and script resources, so shared code can
 * take one NWN2ResourceKind and work with either. Each kind holds its module type, file extension,
 * a resource type derived from that extension, a selector for the container's file dictionary, a
 * factory for new resources, a resource manager built from a list control type, and three resource
 * key names. The constructor is private, so the two static instances below are the only kinds.
 */
using System;
using System.ComponentModel;
using IxvaBex.Data;
using IxvaBex.NWN2.Data;
using DaltaVex.IO;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Views
{
    /// <summary>
    /// Scripts and dialog files are just too similar and work in parallel in too many places to keep duplicating, so
    /// this class handles the differences between the two.
    /// </summary>
    public sealed class NWN2ResourceKind
    {
        /// <summary>
        /// The three trailing strings become RemoveQuestion, NameTaken and PropertiesTitle in that
        /// order, and MenuText reads from NWN2ModuleConversationList's resources.
        /// </summary>
        public static readonly NWN2ResourceKind Conversations =
            new NWN2ResourceKind(
                ModuleResourceType.Conversation,
                "dlg",
                container => container.Conversations,
                (name, folder) => new NWN2GameConversation(name, folder.DirectoryName, folder),
                typeof(NWN2ModuleConversationList), "ES_NWN2ModuleConversationList_RemoveSelectedConversations_MessageBox",
                "ES_NWN2ModuleConversationList_listViewConversations_AfterLabelEdit_MessageBox",
                "ES_NWN2ModuleConversationList_OpenPropertiesGrid_MessageBox"
                );
        /// <summary>
        /// Same layout as Conversations, but it uses the script container dictionary, builds
        /// NWN2GameScript objects and takes its MenuText from NWN2ModuleScriptList.
        /// </summary>
        public static readonly NWN2ResourceKind Scripts =
            new NWN2ResourceKind(
                ModuleResourceType.Script,
                "nss",
                container => container.Scripts,
                (name, folder) => new NWN2GameScript(name, folder.DirectoryName, folder),
                typeof(NWN2ModuleScriptList),
                "ES_NWN2ModuleScriptList_RemoveSelectedScripts_MessageBox",
                "ES_NWN2ModuleScriptList_ScriptRenameFailed_MessageBox",
                "ES_NWN2ModuleScriptList_OpenPropertiesGrid_MessageBox"
                );

        internal readonly ModuleResourceType ModuleType;

        internal readonly string Extension;
        internal readonly ushort ResourceType;

        /// <summary>
        /// Derived from ModuleType rather than stored, so it is true for Scripts and false for
        /// Conversations.
        /// </summary>
        internal bool SavesAsTemplate { get { return ModuleType == ModuleResourceType.Script; } }

        /// <summary>
        /// Picks the dictionary that holds this kind's files in a given container, such as
        /// container.Conversations for Conversations.
        /// </summary>
        internal readonly Func<INWN2GameResourceContainer, OEIDictionaryWithEvents> Files;

        /// <summary>
        /// Builds a new resource from a name and a repository, using the repository's DirectoryName
        /// as the resource's location.
        /// </summary>
        internal readonly Func<string, DirectoryResourceRepository, INWN2FileResource> Make;
        internal readonly System.ComponentModel.ComponentResourceManager MenuText;
        internal readonly string RemoveQuestion;
        internal readonly string NameTaken;
        internal readonly string PropertiesTitle;

        private NWN2ResourceKind(ModuleResourceType eType, string sExtension, Func<INWN2GameResourceContainer, OEIDictionaryWithEvents> cFiles, Func<string, DirectoryResourceRepository, INWN2FileResource> cMake, Type cOldList, string sRemoveQuestion, string sNameTaken, string sPropertiesTitle)
        {
            ModuleType = eType;
            Extension = sExtension;
            // Computed once at construction: the extension is upper-cased before lookup, so "nss"
            // is looked up as "NSS".
            ResourceType = ObleLorTypes.GetResourceType(sExtension.ToUpperInvariant());
            Files = cFiles;
            Make = cMake;
            // Built from the list control's type, so text is read from that type's resources
            // rather than from this class.
            MenuText = new ComponentResourceManager(cOldList);
            RemoveQuestion = sRemoveQuestion;
            NameTaken = sNameTaken;
            PropertiesTitle = sPropertiesTitle;
        }
    }
}
