/*
 * Specializes the shared ResourceManager for NWN2 resources, and Instance casts the base singleton
 * to this type. LoadStandardResources registers the game's and the user's Data ZIPs, the two
 * Override folders with all their subfolders, and several UI image folders that exist under the
 * base directory. Only the ZIP repositories are recorded in m_cStandardResources, so they are what
 * UnloadStandardResources removes, and it also forgets both Override references. An exception
 * during loading is shown in a message box instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DaltaVex.IO;
using OEILocalization;

namespace IxvaBex.NWN2.IO
{
	/// <summary>
	/// A class for mounting and performing functions on NWN2 game resources.
	/// </summary>
	public class NWN2ResourceManager : ResourceManager
	{
		/// <summary>
		/// Holds only the Data ZIP repositories added by LoadStandardResources.
		/// </summary>
		private List<IResourceRepository> m_cStandardResources = new List<IResourceRepository>();

		private DirectoryResourceRepository m_cOverride;
		private DirectoryResourceRepository m_cUserOverride;

		public DirectoryResourceRepository OverrideDirectory
		{
			get
			{
				return m_cOverride;
			}
		}

		public DirectoryResourceRepository UserOverrideDirectory
		{
			get
			{
				return m_cUserOverride;
			}
		}

		/// <summary>
		/// Null when the shared instance is not an NWN2ResourceManager.
		/// </summary>
		public new static NWN2ResourceManager Instance
		{
			get
			{
				return ResourceManager.Instance as NWN2ResourceManager;
			}
		}

		/// <summary>
		/// Adds in a fixed order: game Data ZIPs, user Data ZIPs, game Override, user Override,
		/// then the image folders. The ZIP lists are sorted case-insensitively, so the mount order
		/// does not depend on the order the file system lists them in.
		/// </summary>
		public override void LoadStandardResources()
		{
			try{
				 m_cStandardResources.Clear();

			    // The user folder is "Neverwinter Nights 2" under the Personal (Documents) special
			    // folder.
			    string sDocuments = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
					"Neverwinter Nights 2");

				// add mounted ZIPs from the NWN2 application folder's Data subfolder
				if (Directory.Exists(Path.Combine(BaseDirectory, "Data")))
				{
					List<string> datafiles = new List<string>(Directory.GetFiles(Path.Combine(BaseDirectory, "Data"), "*.zip"));
					datafiles.Sort(StringComparer.InvariantCultureIgnoreCase);
					foreach (string fileName in datafiles)
					{
						ZIPResourceRepository cZip = new ZIPResourceRepository(fileName);
						AddRepository(cZip);
						m_cStandardResources.Add(cZip);
					}
				}

				// create the user documents folder, if missing
				if (!Directory.Exists(sDocuments))
				{
					Directory.CreateDirectory(sDocuments);
				}

				// add mounted ZIPs from the user documents folder's Data subfolder
				if (Directory.Exists(Path.Combine(sDocuments, "Data")))
				{
					List<string> userdatafiles = new List<string>(Directory.GetFiles(Path.Combine(sDocuments, "Data"), "*.zip"));
					userdatafiles.Sort(StringComparer.InvariantCultureIgnoreCase);
					foreach (string filename in userdatafiles)
					{
						ZIPResourceRepository resrepo = new ZIPResourceRepository(filename);
						AddRepository(resrepo);
						m_cStandardResources.Add(resrepo);
					}
				}
				else
				{
					// A missing user Data folder is created, so no user ZIPs are mounted on this
					// call.
					Directory.CreateDirectory(Path.Combine(sDocuments, "Data"));
				}

				//add Override folder from NWN2 application folder
				if (!Directory.Exists(Path.Combine(BaseDirectory, "Override")))
				{
					// If creation fails, the exception is swallowed and m_cOverride keeps its
					// previous value.
					try
					{
						Directory.CreateDirectory(Path.Combine(BaseDirectory, "Override"));
						// AddDirectoryRepositoryRecursive returns the top-level repository, so
						// m_cOverride refers to the Override folder itself and not to its
						// subfolders.
						m_cOverride = AddDirectoryRepositoryRecursive(Path.Combine(BaseDirectory, "Override")) as DirectoryResourceRepository;
					}
					catch (Exception)
					{}
				}
				else
				{
					m_cOverride = AddDirectoryRepositoryRecursive(Path.Combine(BaseDirectory, "Override")) as DirectoryResourceRepository;
				}

				//add override folder from user's Documents folder
				if (!Directory.Exists(Path.Combine(sDocuments, "Override")))
				{
					try
					{
						Directory.CreateDirectory(Path.Combine(sDocuments, "Override"));
						m_cUserOverride = AddDirectoryRepositoryRecursive(Path.Combine(sDocuments, "Override")) as DirectoryResourceRepository;
					}
					catch (Exception)
					{}
				}
				else
				{
					m_cUserOverride = AddDirectoryRepositoryRecursive(Path.Combine(sDocuments, "Override")) as DirectoryResourceRepository;
				}

				//add icon folders
				if (Directory.Exists(Path.Combine(BaseDirectory, "UI\\default\\images\\icons")))
				{
					AddDirectoryRepositoryRecursive(Path.Combine(BaseDirectory, "UI\\default\\images\\icons"));
				}
				if (Directory.Exists(Path.Combine(BaseDirectory, "UI\\default\\images\\icons_X1")))
				{
				    AddDirectoryRepositoryRecursive(Path.Combine(BaseDirectory, "UI\\default\\images\\icons_X1"));
				}
				if (Directory.Exists(Path.Combine(BaseDirectory, "UI\\default\\images\\icons_X2")))
				{
				    AddDirectoryRepositoryRecursive(Path.Combine(BaseDirectory, "UI\\default\\images\\icons_X2"));
				}
				if (Directory.Exists(Path.Combine(BaseDirectory, "UI\\default\\images\\donotatlas")))
				{
					AddDirectoryRepositoryRecursive(Path.Combine(BaseDirectory, "UI\\default\\images\\donotatlas"));
				}
				if (Directory.Exists(Path.Combine(BaseDirectory, "upscale")))
				{
					AddDirectoryRepositoryRecursive(Path.Combine(BaseDirectory, "upscale"));
				}
			}

			catch (Exception exception)
			{
				// The failing step and every step after it are skipped, and whatever was already
				// added stays registered.
				MessageBox.Show(string.Format(RMManager.GetString(GetType(), "ES_NWN2ResourceManager_FailedToLoadResources"), exception.ToString()));
			}
		}

		/// <summary>
		/// Registers the folder and every subfolder at any depth, each as its own repository and
		/// parents before children. Only the top one is returned.
		/// </summary>
		private IResourceRepository AddDirectoryRepositoryRecursive(string sDirName)
		{
			DirectoryResourceRepository cDir = new DirectoryResourceRepository(sDirName);
			AddRepository(cDir);

			foreach(string sDir in Directory.GetDirectories(sDirName))
			{
				AddDirectoryRepositoryRecursive(sDir);
			}

			return cDir;
		}

		public override void UnloadStandardResources()
		{
			foreach (IResourceRepository cRepo in m_cStandardResources)
			{
				this.RemoveRepository(cRepo);
			}
			m_cStandardResources.Clear();

			m_cOverride = null;
			m_cUserOverride = null;
		}
	}
}
