/*
 * Typed wrapper over OEICollectionWithEvents that keeps resource repositories in its List, in
 * insertion order, with repeats allowed.
 */
using DaltaVex.Utils;

namespace DaltaVex.IO
{
	public class ResourceRepositoryCollection : OEICollectionWithEvents
	{
        public IResourceRepository this[int iIndex]
        {
            get
            {
                // Elements that are not repositories read back as null through the as cast.
                return List[iIndex] as IResourceRepository;
            }
        }

        public ResourceRepositoryCollection(params IResourceRepository[] cRepos)
        {
            foreach (IResourceRepository repo in cRepos)
            {
                Add(repo);
            }
        }

        public int Add(IResourceRepository cRepository)
        {
            return List.Add(cRepository);
        }

        public IResourceRepository Remove(IResourceRepository cRepository)
        {
            // Removing a repository that is not present does nothing, and the argument is returned
            // either way.
            if (List.Contains(cRepository))
            {
                List.Remove(cRepository);
            }
            return cRepository;
        }

        public IResourceRepository Remove(int iIndex)
        {
            IResourceRepository cRet = this[iIndex];
            List.RemoveAt(iIndex);
            return cRet;
        }

        public bool Contains(IResourceRepository cRepository)
        {
            return List.Contains(cRepository);
        }
	}
}
