using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Views;
using DaltaVex.IO;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Search
{
    /// <summary>
    /// What is to be searched and where it is found. Built on the tree's terms: a resource is
    /// one row of its dictionary, the top level is the campaign then the module, and an area
    /// opens as a set of files rather than one.
    /// </summary>
    internal static class FindSources
    {
        /// <summary>
        /// The blueprints of every kind, read from memory.
        /// </summary>
        public static void Blueprints(FindQuery cQuery, List<FoundItem> cFound)
        {
            // Every value of the enum is asked, including kinds that have no blueprints.
            foreach (NWN2ObjectType _Kind in Enum.GetValues(typeof(NWN2ObjectType)))
                foreach (object _Each in NWN2GlobalBlueprintManager.GetBlueprintsOfType(_Kind))
                    Blueprint(cQuery, _Kind, _Each as INWN2Blueprint, cFound);
        }

        private static void Blueprint(FindQuery cQuery, NWN2ObjectType eType, INWN2Blueprint cBlueprint, List<FoundItem> cFound)
        {
            INWN2Object _Object = cBlueprint as INWN2Object;
            if (_Object == null) return;
            // A missing name becomes empty, so it is shown and matched as empty.
            string _Name = _Object.LocalizedName?[BWLanguages.CurrentLanguage] ?? "";
            string _Resource = cBlueprint.ResourceName?.Value ?? "";
            // The words may be spread over the name, the tag and the resource name.
            if (!cQuery.Matches(_Name, _Object.Tag, _Resource)) return;
            cFound.Add(new FoundItem
            {
                Kind = FoundKind.Blueprint,
                What = eType.ToString(),
                Name = _Name,
                Where = cBlueprint.BlueprintLocation.ToString(),
                Match = _Object.Tag + ", " + _Resource,
                Target = cBlueprint,
                Tag = _Object.Tag
            });
        }

        /// <summary>
        /// Every file in the campaign and in the module, and every area, where they are on disk.
        /// </summary>
        public static List<FindFile> Files(NWN2GameModule cModule, INWN2GameResourceContainer cCampaign)
        {
            List<FindFile> _Files = new List<FindFile>();
            // Campaign, then module, then areas: FindRun keeps this order on screen.
            FilesOf(cCampaign, _Files);
            FilesOf(cModule, _Files);
            Areas(cModule, _Files);
            return _Files;
        }

        private static void FilesOf(INWN2GameResourceContainer cContainer, List<FindFile> cFiles)
        {
            // A missing campaign or module, or one without a repository, adds nothing.
            if (cContainer?.Repository == null) return;
            string _Where = NWN2ResourceTree.TopLabel(cContainer);
            // Scripts come before conversations within each container.
            Add(FoundKind.Script, NWN2ResourceKind.Scripts.Files(cContainer), _Where, cFiles);
            Add(FoundKind.Conversation, NWN2ResourceKind.Conversations.Files(cContainer), _Where, cFiles);
        }

        private static void Add(FoundKind eKind, OEIDictionaryWithEvents cDictionary, string sWhere, List<FindFile> cFiles)
        {
            foreach (DictionaryEntry _Each in cDictionary)
            {
                INWN2FileResource _Resource = _Each.Value as INWN2FileResource;
                // Resources that are not file resources, or are not in a directory repository, are
                // left out.
                string _Path = PathOf(_Resource?.Resource);
                if (_Path != null) cFiles.Add(NewFile(eKind, _Resource.Name, sWhere, _Path, _Resource));
            }
        }

        private static void Areas(NWN2GameModule cModule, List<FindFile> cFiles)
        {
            if (cModule?.Repository == null) return;
            string _Where = NWN2ResourceTree.TopLabel(cModule);
            foreach (NWN2GameArea _Area in cModule.Areas.Values)
            {
                string _Path = PathOf(_Area.AreaResource);
                string _Instances = PathOf(_Area.InstanceDataResource);
                // An area is searched only if both its area file and its instance file are on
                // disk. If either is missing, the area is skipped.
                if (_Path == null || _Instances == null) continue;
                FindFile _File = NewFile(FoundKind.Area, _Area.Name, _Where, _Path, _Area);
                _File.InstancesPath = _Instances;
                cFiles.Add(_File);
            }
        }

        private static FindFile NewFile(FoundKind eKind, string sName, string sWhere, string sPath, object oTarget)
        {
            return new FindFile { Kind = eKind, Name = sName, Where = sWhere, Path = sPath, Target = oTarget };
        }

        /// <summary>
        /// Where a resource's file is, if it is a directory repository: the repository's
        /// directory under the resource manager's base. Anything else is not on disk to read.
        /// </summary>
        private static string PathOf(IResourceEntry cEntry)
        {
            // Example: base C:\Mod, directory Campaign and entry a.nss give C:\Mod\Campaign\a.nss.
            // A rooted directory name makes Path.Combine drop the base.
            DirectoryResourceRepository _Repository = cEntry?.Repository as DirectoryResourceRepository;
            return _Repository == null ? null
                : Path.Combine(ResourceManager.Instance.BaseDirectory, Path.Combine(_Repository.DirectoryName, cEntry.FullName));
        }
    }
}
