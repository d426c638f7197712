/*
 * Keeps a module's files in a working folder on disk and registers that folder with the shared
 * NWN2ResourceManager. A MOD or ZIP archive is unpacked into a fresh folder. A directory module is
 * used in place, and each of its subfolders is mounted as a repository of its own. A temporary
 * module gets a new numbered folder under the modules directory. SaveArchive packs the folder's
 * top-level files into a MOD or ZIP, and Save and Rename move the folder to follow a new name.
 * Close unregisters and disposes the repositories, deletes the folder for File and Temporary
 * modules, and clears the names so a later Open starts from empty state.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DaltaVex.IO;
using DaltaVex.IO.ERF;
using DaltaVex.Utils;
using OEILocalization;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using IxvaBex.NWN2.Data;

namespace IxvaBex.NWN2.IO
{
	/// <summary>
	/// Represents a Neverwinter Nights 2 (TM) MOD file.
	/// </summary>
	public class MODFile
	{
		string m_sDirectoryName = String.Empty;		// Name of the directory with the module
		string m_sFileName = String.Empty;        // Name of the file on disk

		/// <summary>
		/// Repositories for subfolders mounted through MountFolder. Each is registered with the
		/// resource manager and is removed and disposed together with the others in UnmountFolders.
		/// </summary>
		readonly ResourceRepositoryCollection m_cFolders = new ResourceRepositoryCollection(new IResourceRepository[] { });
		/// <summary>
		/// Repository for the working folder itself. Open replaces it and Close sets it to null.
		/// </summary>
		DirectoryResourceRepository m_cRepository;		

		ModuleLocationType m_eLocationType;

		bool m_bOpened;
		/// <summary>
		/// Shared by every instance, so temporary names keep advancing within one process: temp0,
		/// then temp1, and so on.
		/// </summary>
		private static int ms_iTempDirectoryCounter = 0;

		public string DirectoryName
		{
			get { return m_sDirectoryName; }
		}

		public string FileName
		{
			get { return m_sFileName; }
		}

		public IResourceRepository Repository
		{
			get { return m_cRepository; }
		}

		public ResourceRepositoryCollection Repositories
		{
			get
			{
				// Builds a new collection on each call, with the main repository first and the
				// mounted folders after it. Adding to the result leaves m_cFolders untouched.
				ResourceRepositoryCollection cRepositories = new ResourceRepositoryCollection(new IResourceRepository[] { m_cRepository });

				foreach (IResourceRepository cRepository_ in m_cFolders)
				{
					cRepositories.Add(cRepository_);
				}

				return cRepositories;
			}
		}

		public ModuleLocationType LocationType
		{
			get
			{
				return m_eLocationType;
			}
			set
			{
				m_eLocationType = value;
			}
		}

		/// <summary>
		/// File and Directory modules go through Open. Temporary modules are built here, because
		/// Open throws for that type.
		/// </summary>
		public MODFile(string sName, ModuleLocationType eType)
		{
			this.LocationType = eType;

			switch (eType)
			{
				case ModuleLocationType.File: 
				{
					Open(sName); 
					break; 
				}
				case ModuleLocationType.Temporary:
				{
					// The returned name is bare, e.g. temp3. The file name becomes temp3.MOD
					// before the directory is made absolute under the modules directory.
					m_sDirectoryName = FindTemporaryDirectoryName(sName); 
					m_sFileName = m_sDirectoryName + ".MOD"; 

					m_sDirectoryName = Path.GetFullPath(Path.Combine(IxvaBexMainForm.ModulesDirectory, m_sDirectoryName));
					
					// Besides creating the folder, this deletes any files already in it.
					CreateTemporaryDirectory(); 

					m_cRepository = new DirectoryResourceRepository(m_sDirectoryName);
					NWN2ResourceManager.Instance.AddRepository(m_cRepository);

					m_bOpened = true;
					break;
				}
				case ModuleLocationType.Directory:
				{
					Open(sName); 
					break;
				}
				default:
				{
					throw new Exception("Unknown module location type");
				}
			}
		}

		/// <summary>
		/// Tears down the repository and mounted folders of any earlier open before setting up the
		/// new location, so repositories from two modules are never registered at once.
		/// </summary>
		public void Open(string sFilename)
		{
			if (m_bOpened)
			{
				Close();
			}

			if (m_cRepository != null)
			{
				NWN2ResourceManager.Instance.RemoveRepository(m_cRepository);
				m_cRepository.Dispose();
				m_cRepository = null;
			}

			UnmountFolders();

			if (LocationType == ModuleLocationType.File)
			{
				m_sFileName = sFilename;
				// The folder name is relative, so GetFullPath places it under the current working
				// directory. A GUID in base64 makes it unique, and '/' is replaced because base64
				// can contain it and it would split the path.
				m_sDirectoryName = Path.GetFullPath("temp_" + Convert.ToBase64String(Guid.NewGuid().ToByteArray()).Replace('/', '(') + "_" + Path.GetFileNameWithoutExtension(sFilename));

				// The extension test ignores case, so both .mod and .MOD match.
				if (String.Compare(Path.GetExtension(m_sFileName), ".MOD", true) == 0)
				{
					using (ERFFile cMOD = new ERFFile(sFilename, true))
					{
						CreateTemporaryDirectory();

						foreach (ERFResource cResource in cMOD.Resources)
						{
							String sFile = cResource.FullName;
							// Resource names that resolve outside the working folder give null and
							// are skipped rather than written.
							string sTarget = PathInsideDirectory(sFile);
							if (sTarget == null)
							{
								continue;
							}
							cResource.SaveData(sTarget);
						}

						m_cRepository = new DirectoryResourceRepository(m_sDirectoryName);
						NWN2ResourceManager.Instance.AddRepository(m_cRepository);
					}
				}
				else if (String.Compare(Path.GetExtension(m_sFileName), ".ZIP", true) == 0)
				{
					ZipFile cZipFile = new ZipFile(m_sFileName);
					CreateTemporaryDirectory();
					int iSize = 32 * 1024;
					byte[] cBuffer = new byte[32 * 1024];
					foreach (ZipEntry cEntry in cZipFile)
					{
						string sTarget = PathInsideDirectory(cEntry.Name);
						if (sTarget == null)
						{
							continue;
						}
						// Directory entries only create their folder. For a file entry the parent
						// folder is created first, because an archive need not list directory
						// entries before the files in them.
						if (cEntry.IsDirectory)
						{
							Directory.CreateDirectory(sTarget);
							continue;
						}
						Directory.CreateDirectory(Path.GetDirectoryName(sTarget));
						Stream	oInputStream = cZipFile.GetInputStream(cEntry);
						using (FileStream oOutputStream = CommonUtils.CreateWriteStreamOverwriteReadOnly(sTarget, FileMode.Create, FileAccess.Write, FileShare.None))
						{
							// Copies in 32 KB blocks until Read returns 0 or less.
							do
							{
								iSize = oInputStream.Read(cBuffer, 0, cBuffer.Length);
								if (iSize <= 0)
								{
									break;
								}

								oOutputStream.Write(cBuffer, 0, iSize);
							}
							while (true);

							oOutputStream.Close();
						}
					}

					m_cRepository = new DirectoryResourceRepository(m_sDirectoryName);
					NWN2ResourceManager.Instance.AddRepository(m_cRepository);

					cZipFile.Close();
				}
				else
				{
					throw new Exception("Unknown file extension for module");
				}
			}
			else if (LocationType == ModuleLocationType.Directory)
			{
				// Here sFilename is the module folder name. "MyMod" gives the file name MyMod.MOD
				// and the folder <modules directory>\MyMod.
				m_sDirectoryName = sFilename;
				m_sFileName = (m_sDirectoryName + ".MOD");

				m_sDirectoryName = Path.GetFullPath(Path.Combine(IxvaBexMainForm.ModulesDirectory, m_sDirectoryName));

				// Use the module's custom blueprints folder, if it has one.
				m_cRepository = new BlueprintFolderRepository(
					m_sDirectoryName,
					() => IxvaBexPreferences.Instance.General.ModuleBlueprintFolder);
				NWN2ResourceManager.Instance.AddRepository(m_cRepository);

				// Every subfolder, at any depth, becomes an additional repository.
				MountFolders(m_sDirectoryName);
			}
			else
			{
				// Temporary modules are only set up by the constructor.
				throw new Exception("Can't open a temporary module");
			}

			m_bOpened = true;
		}

		// full path of an extracted resource, or null when the name leads outside the working folder
		private string PathInsideDirectory(string sName)
		{
			// The base ends with a separator so that a sibling folder cannot pass the prefix test.
			// With the folder C:\m\temp_a, the name ..\temp_ab\f resolves to C:\m\temp_ab\f. That
			// path does not start with C:\m\temp_a\, so null is returned.
			string sBase = Path.GetFullPath(m_sDirectoryName).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string sPath = Path.GetFullPath(Path.Combine(sBase, sName));
			return sPath.StartsWith(sBase, StringComparison.OrdinalIgnoreCase) ? sPath : null;
		}

		// each foo\bar\baz folder gets mounted as a resource repository
		private void MountFolders(string sParent)
		{
			// Depth first: each folder is mounted before its children.
			foreach (string sPath in Directory.GetDirectories(sParent))
			{
				MountFolder(sPath);
				MountFolders(sPath);
			}
		}

		internal DirectoryResourceRepository MountFolder(string sPath)
		{
			// Creating an existing folder does nothing, so a caller can mount a folder that does
			// not yet exist.
			Directory.CreateDirectory(sPath);
			DirectoryResourceRepository repo = new DirectoryResourceRepository(sPath);
			NWN2ResourceManager.Instance.AddRepository(repo);
			m_cFolders.Add(repo);
			return repo;
		}

		private void UnmountFolders()
		{
			foreach (DirectoryResourceRepository repo in m_cFolders)
			{
				NWN2ResourceManager.Instance.RemoveRepository(repo);
				repo.Dispose();
			}

			m_cFolders.Clear();
		}

		/// <summary>
		/// Swaps the leading sOld part of each mounted path by length. For example, sOld C:\M\a and
		/// sNew C:\M\b turn C:\M\a\x into C:\M\b\x.
		/// </summary>
		private void MoveFolders(string sOld, string sNew)
		{
			foreach (DirectoryResourceRepository repo in m_cFolders)
			{
				repo.DirectoryName = sNew + repo.DirectoryName.Substring(sOld.Length);
			}
		}

		private void CreateTemporaryDirectory()
		{
			// With no folder name there is nothing to create.
			if (String.Compare(m_sDirectoryName, String.Empty) == 0)
			{
				return;
			}

			try
			{
				DirectoryInfo info = Directory.CreateDirectory(m_sDirectoryName);

				// If the folder is still missing after creation, a warning is shown and nothing is
				// deleted.
				if (!Directory.Exists(m_sDirectoryName))
				{
					MessageBox.Show(
						RMManager.GetString(GetType(), "ES_MODfile_CreateTemporaryDirectory_MessageBox"),
						RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"),
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
					return;
				}

				// Only top-level files are deleted; subfolders stay. The read-only flag is cleared
				// first because File.Delete fails on read-only files.
				string[] asFiles = Directory.GetFiles(m_sDirectoryName);

				foreach (string sFile in asFiles)
				{
					FileInfo fileInfo = new FileInfo(sFile);

					// Check to see if the attribute for readonly exists
					if ((fileInfo.Attributes & FileAttributes.ReadOnly) != 0)
					{
						// Remove the attribute.
						fileInfo.Attributes = fileInfo.Attributes & ~FileAttributes.ReadOnly;
					}

					File.Delete(Path.Combine(m_sDirectoryName, sFile));
				}
			}
			catch (Exception exception)
			{
				MessageBox.Show(
					RMManager.GetString(GetType(), "ES_MODfile_CreateTemporaryDirectory_MessageBox") + "\n\n" + exception.ToString(),
					RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// The counter also advances past names that are taken. With the counter at 2 and temp2
		/// existing, this returns temp3 and leaves the counter at 4.
		/// </summary>
		private string FindTemporaryDirectoryName(string sBasePath)
		{
			string sBaseDirName = "temp";
			string sDirName = String.Empty;
			do
			{
			    sDirName = sBaseDirName + ms_iTempDirectoryCounter.ToString();
				ms_iTempDirectoryCounter++;
			}
			while (Directory.Exists(Path.Combine(sBasePath, sDirName)));

			return sDirName;
		}

		/// <summary>
		/// A File module writes the archive and then renames its working folder to match. A
		/// Temporary module only writes the archive. A Directory module moves its folder to the
		/// target unless the paths already match, ignoring case.
		/// </summary>
		public void Save(string sFilename)
		{
			if (!Directory.Exists(m_sDirectoryName))
				throw new OEIIOException(OEIIOExceptionCause.DirectoryDoesNotExist);

			switch (LocationType)
			{
				case ModuleLocationType.File:
				{
					this.SaveArchive(sFilename);
					this.LocationType = ModuleLocationType.File;
					Rename(sFilename);
					break;
				}
				case ModuleLocationType.Temporary:
				{
					this.SaveArchive(sFilename);
					break;
				}
				case ModuleLocationType.Directory:
				{
					string sCurrentName = m_sDirectoryName;
					string sDirectorySaveTarget = DirectorySaveTarget(sFilename);
					if (String.Compare(sCurrentName, sDirectorySaveTarget, true) != 0)
					{
						Rename(sDirectorySaveTarget);
						// Rename swallows IOException for directory modules, so an unchanged
						// folder name is the only sign that the move did not happen.
						if (String.Compare(m_sDirectoryName, sCurrentName, true) == 0)
						{
							throw new OEIIOException(OEIIOExceptionCause.BadRepositoryState);
						}
					}
					m_sDirectoryName = sDirectorySaveTarget;
					m_sFileName = Path.GetFileNameWithoutExtension(sFilename);
					break;
				}
				default:
				{
					break;
				}
			}
		}

		/// <summary>
		/// Only the folder's top-level files are packed. For a MOD, each file becomes a resource
		/// named after the file without its extension, with its type taken from the upper-cased
		/// extension. Any other extension writes nothing.
		/// </summary>
		public void SaveArchive(string sFilename)
		{
			if (String.Compare(Path.GetExtension(sFilename), ".MOD", true) == 0)
			{
				ERFFile mod = new ERFFile();
				mod.FileHeader.FileType = "MOD ";
				mod.SetDescriptions(IxvaBexMainForm.App.Module.ModuleInfo.Description);

				foreach (string sFile in Directory.GetFiles(m_sDirectoryName))
				{
					ERFResource resource = new ERFResource();
					FileInfo info = new FileInfo(sFile);
					resource.File = mod;
					resource.ResRef.Value = Path.GetFileNameWithoutExtension(sFile);
					resource.DiskFilename = sFile;
					resource.ResourceType = ObleLorTypes.GetResourceType(Path.GetExtension(sFile).TrimStart('.').ToUpper());
					resource.ResourceSize = (uint)info.Length;
					mod.Resources.Add(resource);
				}

				mod.Save(sFilename);
			}
			else if (String.Compare(Path.GetExtension(sFilename), ".ZIP", true) == 0)
			{
				ZipOutputStream zos = new ZipOutputStream(new FileStream
				    (sFilename, FileMode.Create, FileAccess.Write, FileShare.None, 256 * 1024, FileOptions.Asynchronous));

				string[] sFiles = Directory.GetFiles(m_sDirectoryName);
				// The CRC is reset for each file, so every entry gets its own checksum over its
				// full bytes.
				Crc32 crc = new Crc32();
				foreach (string sFile in sFiles)
				{
					ZipEntry entry = new ZipEntry(Path.GetFileName(sFile));
					byte[] buffer = null;
					using (FileStream filestream = new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.Read, 256 * 1024))
					{
						buffer = new byte[filestream.Length];
						filestream.Read(buffer, 0, buffer.Length);
						entry.DateTime = DateTime.Now;
						entry.Size = filestream.Length;
						filestream.Close();
					}

					crc.Reset();
					crc.Update(buffer);
					entry.Crc  = crc.Value;
					zos.PutNextEntry(entry);
					zos.Write(buffer, 0, buffer.Length);
				}

				zos.Finish();
				zos.Close();
			}
		}

		/// <summary>
		/// A rooted path becomes a full path without a trailing separator. For a relative path,
		/// only its last part is kept, under the modules directory: "sub\MyMod" becomes
		/// "&lt;modules directory&gt;\MyMod".
		/// </summary>
		private static string DirectorySaveTarget(string sFilename)
		{
			string sFullPath = sFilename.Trim();
			return Path.IsPathRooted(sFullPath) 
				? Path.GetFullPath(sFullPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) 
				: Path.Combine(IxvaBexMainForm.ModulesDirectory.Trim(), Path.GetFileName(sFullPath));
		}

		/// <summary>
		/// For a File module, the last path segment is replaced by the new name without its
		/// extension. C:\w\temp_X_old with D:\out\New.mod gives C:\w\New, and an existing folder
		/// there is deleted first. m_sFileName is updated even when no move is needed.
		/// </summary>
		public void Rename(string sFilename)
		{
			if (LocationType == ModuleLocationType.File)
			{
				string sCurrentPath = m_sDirectoryName;
				string[] asPath = sCurrentPath.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
				string sDirectory = String.Empty;

				// Stops before the last element, so the current folder name is dropped and each
				// kept segment gets a trailing separator.
				for (int i = 0; i < asPath.Length - 1; i++)
				{
					sDirectory += asPath[i] + Path.DirectorySeparatorChar;
				}

				string sNewPath = Path.Combine(sDirectory, Path.GetFileNameWithoutExtension(sFilename));
			
				if (String.Compare(sCurrentPath, sNewPath, true) != 0)
				{
					try
					{
						if (Directory.Exists(sNewPath))
						{
							CommonUtils.DeleteDirectory(sNewPath, true);
						}
					}
					catch (IOException IOException_)
					{
						MessageBox.Show(
							RMManager.GetString(GetType(), "ES_MODfile_Rename_MessageBox") + "\n\n" + IOException_.ToString(),
							RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"),
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
					}
					try
					{
						m_sDirectoryName = sNewPath;
						Directory.Move(sCurrentPath, sNewPath);
						(Repository as DirectoryResourceRepository).DirectoryName = sNewPath;
					}
					catch (IOException IOException_)
					{
						MessageBox.Show(
							RMManager.GetString(GetType(), "ES_IxvaBex_AutoSaveThreadFunc_MessageBox") + IOException_.ToString(),
							RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"),
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
					}
				}

				m_sFileName = Path.GetFileNameWithoutExtension(sFilename);
			}
			else if (LocationType == ModuleLocationType.Directory && sFilename.CompareTo(m_sDirectoryName) != 0)
			{
				if (Directory.Exists(sFilename))
				{
					CommonUtils.DeleteDirectory(sFilename, true);
				}

				try
				{
					string sNewPath = Path.Combine(Directory.GetParent(m_sDirectoryName).FullName, sFilename);
					Directory.Move(m_sDirectoryName, sNewPath);
					(Repository as DirectoryResourceRepository).DirectoryName = sNewPath;
					// MoveFolders cuts by the old path's length, so it must run before
					// m_sDirectoryName takes the new path.
					MoveFolders(m_sDirectoryName, sNewPath);
					m_sDirectoryName = sNewPath;
				}
				catch (IOException)
				{
					// Swallow this
				}
			}
		}

		/// <summary>
		/// Failures while deleting are shown as warnings and not thrown. The names and the open
		/// flag are cleared in any case.
		/// </summary>
		public void Close()
		{
			if (m_cRepository != null)
			{
				NWN2ResourceManager.Instance.RemoveRepository(m_cRepository);
				m_cRepository.Dispose();
				m_cRepository = null;
			}

			UnmountFolders();

			// Only remove directory if it's a temporary/module file
			if (LocationType == ModuleLocationType.File || LocationType == ModuleLocationType.Temporary)
			{
				if (m_sDirectoryName.Length > 0 && Directory.Exists(m_sDirectoryName))
				{
					try
					{
						CommonUtils.DeleteDirectory(m_sDirectoryName, true);
					}
					catch (IOException IOException_)
					{
						MessageBox.Show(
							RMManager.GetString(GetType(), "ES_MODfile_Close_Messagebox") + "\n\n" + IOException_.ToString(),
							RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"),
							MessageBoxButtons.OK,
							MessageBoxIcon.Warning);
					}
					catch (UnauthorizedAccessException UnauthorizedAccessException_)
					{
						MessageBox.Show(
							RMManager.GetString(GetType(), "ES_MODfile_Close_Messagebox") + "\n\n" + UnauthorizedAccessException_.ToString(),
							RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"),
							MessageBoxButtons.OK,
							MessageBoxIcon.Warning);
					}
				}
			}

			m_sDirectoryName = String.Empty;
			m_sFileName = String.Empty;
			m_bOpened = false;
		}
	}
}
