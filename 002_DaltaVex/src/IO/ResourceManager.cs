/*
 * Keeps the application's single registry of resource repositories, sorted into four lists by
 * concrete repository type, and resolves lookups across them. The constructor claims the static
 * instance, so only one object of any subclass may be built, and later constructions throw.
 * AddRepository puts each repository at the front of its type's list, so within a type the most
 * recently added one is searched first. GetEntry and Exists walk the lists in a fixed type order
 * and stop at the first hit. The FindEntries methods gather results from every selected list, can
 * skip repositories in the reject filter, and can drop later duplicates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using DaltaVex.Utils;

namespace DaltaVex.IO
{
    public abstract class ResourceManager : IResourceManager
    {
        /// <summary>
        /// Each of the four lists holds repositories of one concrete type only, newest first, so
        /// index 0 has the highest priority within that type.
        /// </summary>
        private ArrayList m_cZIPList = new ArrayList();
        private ArrayList m_cKEYList = new ArrayList();
        private ArrayList m_cERFList = new ArrayList();
        private ArrayList m_cDirectoryList = new ArrayList();
        private string m_sBaseDirectory = string.Empty;
        /// <summary>
        /// Repositories listed here are skipped by FindEntriesByTypeInternal only when the
        /// RejectFilter restriction flag is set; GetEntry does not consult this filter.
        /// </summary>
        private ResourceRepositoryCollection m_cRejectFilter = new ResourceRepositoryCollection();

        #region Singleton Implementation
        /// <summary>
        /// Set by the first constructor call and never reset in this class, so a second
        /// ResourceManager cannot be built even after the first is no longer used.
        /// </summary>
        private static ResourceManager ms_cInstance;
        #endregion

        public ResourceManager()
        {
            if (ms_cInstance != null)
            {
                throw new Exception("You can only have one resource manager per application!");
            }
            ms_cInstance = this;

            string sExeLocation = Process.GetCurrentProcess().MainModule.FileName;
            // The base directory is the process working directory at the moment of construction,
            // so changing the working directory later does not change it.
            m_sBaseDirectory = Directory.GetCurrentDirectory();
        }

        public abstract void LoadStandardResources();
        public abstract void UnloadStandardResources();

        #region Properties
        /// <summary>
        /// Gets the list of resource repositories.
        /// </summary>
        public ResourceRepositoryCollection Repositories
        {
            get 
            {
                // A fresh collection is built on every read, in ZIP, ERF, directory, KEY order,
                // which differs from the order GetEntry searches; adding to or removing from it
                // leaves the manager's own lists unchanged.
                ResourceRepositoryCollection cReturn = new ResourceRepositoryCollection();
                foreach (IResourceRepository cRepository in m_cZIPList)
                {
                    cReturn.Add(cRepository);
                }
                foreach (IResourceRepository cRepository in m_cERFList)
                {
                    cReturn.Add(cRepository);
                }
                foreach (IResourceRepository cRepository in m_cDirectoryList)
                {
                    cReturn.Add(cRepository);
                }
                foreach (IResourceRepository cRepository in m_cKEYList)
                {
                    cReturn.Add(cRepository);
                }
                return cReturn;
            }
        }

        public ResourceRepositoryCollection RejectFilter
        {
            get { return m_cRejectFilter; }
        }

        public string BaseDirectory
        {
            get { return m_sBaseDirectory; }
        }
        #endregion

        /// <summary>
        /// Gets a reference to the singleton instance of this class.
        /// </summary>
        public static ResourceManager Instance
        {
            get { return ms_cInstance; }
        }

        public void AddRepository(IResourceRepository cRepo)
        {
            // A subclass of one of these four types is filed in that type's list, tested in
            // directory, KEY, ERF, ZIP order; any other repository type is rejected with an
            // exception.
            if (cRepo is DirectoryResourceRepository)
            {
                // Inserting at index 0 makes the newest repository of this type win lookups over
                // older ones of the same type.
                m_cDirectoryList.Insert(0, cRepo);
            }
            else if (cRepo is KEYResourceRepository)
            {
                m_cKEYList.Insert(0, cRepo);
            }
            else if (cRepo is ERFResourceRepository)
            {
                m_cERFList.Insert(0, cRepo);
            }
            else if (cRepo is ZIPResourceRepository)
            {
                m_cZIPList.Insert(0, cRepo);
            }
            else
            {
                throw new Exception("Unknown resource repository type");
            }
        }

        public IResourceEntry GetEntry(OEIResRef cResRef, ushort usResourceType)
        {
            // An empty resref returns a placeholder without asking any repository; this method
            // always returns an object, reporting absence as a MissingResourceEntry rather than
            // null.
            if (cResRef.IsEmpty())
            {
                return new MissingResourceEntry(cResRef);
            }
            // Priority is ERF, then directory, then ZIP, then KEY, and the first non-null
            // FindResource result wins. Example: if an ERF and a KEY repository both hold the same
            // name and type, the ERF's entry is returned.
            foreach (ArrayList cList in new ArrayList[] { m_cERFList, m_cDirectoryList, m_cZIPList, m_cKEYList })
            {
                foreach (IResourceRepository cRepo in cList)
                {
                    IResourceEntry cEntry = cRepo.FindResource(cResRef, usResourceType);
                    if (cEntry != null)
                    {
                        return cEntry;
                    }
                }
            }
            return new MissingResourceEntry(cResRef);
        }

        public bool Exists(OEIResRef cResRef, ushort usResourceType)
        {
            IResourceEntry cEntry = GetEntry(cResRef, usResourceType);
            // Absence shows up as a MissingResourceEntry from GetEntry, so that type test is what
            // decides the answer.
            if (cEntry != null && !(cEntry is MissingResourceEntry)) return true;
            return false;
        }

        public bool Exists(string sResRef, ushort usResourceType)
        {
            return Exists(new OEIResRef(sResRef), usResourceType);
        }

        /// <summary>
        /// Removes a repository from the resource system. 
        /// Invalidates the resources from this system.
        /// </summary>
        public void RemoveRepository(IResourceRepository cRepo)
        {
            // Every list is checked, so the repository leaves whichever list holds it;
            // ArrayList.Remove drops only the first occurrence in each list.
            if (m_cZIPList.Contains(cRepo))
                m_cZIPList.Remove(cRepo);
            if (m_cDirectoryList.Contains(cRepo))
                m_cDirectoryList.Remove(cRepo);
            if (m_cKEYList.Contains(cRepo))
                m_cKEYList.Remove(cRepo);
            if (m_cERFList.Contains(cRepo))
                m_cERFList.Remove(cRepo);
        }

        public IResourceRepository GetRepositoryByName(string sName)
        {
            // Names are compared with string.Compare, which is case-sensitive and
            // culture-sensitive; lists are scanned ZIP, directory, KEY, ERF, and the first match
            // is returned, or null when nothing matches.
            foreach (ArrayList cList in new ArrayList[] { m_cZIPList, m_cDirectoryList, m_cKEYList, m_cERFList })
            {
                foreach (IResourceRepository cRepo in cList)
                {
                    if (string.Compare(cRepo.Name, sName) == 0)
                    {
                        return cRepo;
                    }
                }
            }
            return null;
        }

        public TORMERENGenericCollectionWithEvents<IResourceEntry> FindEntriesByType(ushort usResourceType)
        {
            return FindEntriesByTypeInternal(usResourceType, ResourceSearchRestriction.All, null);
        }

        public TORMERENGenericCollectionWithEvents<IResourceEntry> FindEntriesByType(ushort usResourceType, ResourceSearchRestriction eRestriction)
        {
            return FindEntriesByTypeInternal(usResourceType, eRestriction, null);
        }

        public TORMERENGenericCollectionWithEvents<IResourceEntry> FindEntriesByRegex(Regex cRegex, ushort usResourceType)
        {
            return FindEntriesByTypeInternal(usResourceType, ResourceSearchRestriction.All, cRegex);
        }

        private TORMERENGenericCollectionWithEvents<IResourceEntry> FindEntriesByTypeInternal(ushort usResourceType, ResourceSearchRestriction eRestriction, Regex cRegex)
        {
            // Collect all the repositories, in priority order
            ArrayList cRepoLists = new ArrayList(4);
            // Each flag selects one list, appended in ERF, directory, KEY, ZIP order; that order
            // fixes the order of results and, with NoDuplicates, which copy survives. With no list
            // flag set the result is empty.
            if ((eRestriction & ResourceSearchRestriction.Erf) != 0) cRepoLists.Add(m_cERFList);
            if ((eRestriction & ResourceSearchRestriction.Directory) != 0) cRepoLists.Add(m_cDirectoryList);
            if ((eRestriction & ResourceSearchRestriction.Key) != 0) cRepoLists.Add(m_cKEYList);
            if ((eRestriction & ResourceSearchRestriction.Zip) != 0) cRepoLists.Add(m_cZIPList);
            
            TORMERENGenericCollectionWithEvents<IResourceEntry> cFinalEntryList = new TORMERENGenericCollectionWithEvents<IResourceEntry>();
            // For each repository list in order we wish to search in...
            foreach (ArrayList cRepoList in cRepoLists)
            {
                // For each repository in that list...
                foreach (IResourceRepository cRepo in cRepoList)
                {
                    // The reject filter applies only when its flag is part of the restriction;
                    // otherwise every repository in the selected lists is searched.
                    if ((eRestriction & ResourceSearchRestriction.RejectFilter) == 0 || !m_cRejectFilter.Contains(cRepo))
                    {
                        // Get the results for this repository
                        TORMERENGenericCollectionWithEvents<IResourceEntry> cEntryList = (cRegex == null ?
                            cRepo.FindResourcesByType(usResourceType) :
                            cRepo.FindResourcesByRegex(cRegex, usResourceType));
                        foreach (IResourceEntry cEntry in cEntryList)
                        {
                            // If we're worrying about duplicates - i.e. we're only interested in the entires from the highest-priority repository that has a representative -
                            // search the current final entry list to see if we've found a duplicate
                            if ((eRestriction & ResourceSearchRestriction.NoDuplicates) != 0)
                            {
                                // An entry is kept only if no entry already gathered has the same
                                // type and resref, so the first repository reached wins. Example:
                                // an ERF and a directory that both provide the same resref and
                                // type yield just the ERF's entry. Each check scans the whole
                                // result so far.
                                bool bAdd = true;
                                foreach (IResourceEntry cCurrEntry in cFinalEntryList)
                                {
                                    if (cCurrEntry.ResourceType == cEntry.ResourceType && cCurrEntry.ResRef.Equals(cEntry.ResRef))
                                    {
                                        bAdd = false;
                                        break;
                                    }
                                }
                                if (bAdd)
                                {
                                    cFinalEntryList.Add(cEntry);
                                }
                            }
                            else
                            {
                                cFinalEntryList.Add(cEntry);
                            }
                        }
                    }
                }
            }

            return cFinalEntryList;
        }

        /// <summary>
        /// Returns the index of the first list element that is a repository whose Name equals
        /// repo.Name, case-sensitively, or -1 when there is none; elements that are not
        /// repositories are passed over.
        /// </summary>
        private int CheckForDuplicates( ArrayList list, IResourceRepository repo ) {
            for ( int i=0; i<list.Count; i++ )
                if ( ( list[i] is IResourceRepository ) && ( ( list[i] as IResourceRepository ).Name.Equals( repo.Name ) ) )
                    return i;

            return -1;
        }
    }
}
