using DaltaVex.IO;
using DaltaVex.Utils;
using SevenZip;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;

namespace DaltaVex.Downloader
{
	/// <summary>
	/// ContentManager is responsible for generating a versioned database of downloadable resources. It keeps track of
	/// each resource's filesize and hash, so that only resources that change between versions are updated. It outputs
	/// xml lists with versioning/filesize/hash information about each resource, as well as the list of download servers.
	/// </summary>
	public class ContentManager
	{
		// Thrown inside the progress callback to abort a compression cleanly.
		private class StagingCanceledException : Exception { }

		// Adapter from LZMA's progress interface to CancelAction + the stage progress event.
		private class CallbackHandler : SevenZip.ICodeProgress
		{
			public ContentManager Manager;
			public long LastProgress;
			public DownloadableResource Resource;
			public CallbackHandler(ContentManager m) { Manager = m; }

			public void SetProgress(long inSize, long outSize)
			{
				// Progress is reported and cancel is checked only while a compress listener is
				// attached and a resource is set; with no listener a running compression cannot be
				// cancelled through this callback.
				if (Manager.ContentItemCompresssing != null && Resource != null)
				{
					// LastProgress is reset before throwing so the handler starts from zero on the
					// next file, even if StageOne's own reset were skipped.
					if (Manager.CancelAction) { LastProgress = 0; throw new StagingCanceledException(); }
					// The reported value is the change since the last call, not a running total:
					// calls with inSize 100 and then 250 report 100 and then 150.
					Manager.ContentItemCompresssing(Resource.Name, NotificationType.ProgressCompress,
						inSize - LastProgress, 0);
					LastProgress = inSize;
				}
			}
		}

#region Nested type: Activity
		public enum Activity { Initialization, ClientFileScan, ClientFileStage, ServerFileScan, ServerFileCopy, SaveServerList, LoadServerList, LoadContentList, SaveContentList, SaveIndices }
#endregion

#region Nested type: ContentItemCompressingHandler
		public delegate void ContentItemCompressingHandler(string sName, NotificationType eType, long lProgressSinceLastNotification, long lCurrentFileSize);
#endregion

#region Nested type: ContentItemScanHandler
		public delegate void ContentItemScanHandler(string sName, DownloadableResource.Status status, bool bBegin);
#endregion

#region Nested type: ErrorHandler
		public delegate void ErrorHandler(Activity activity, string sResourceName, string sErrorMessage);
#endregion

#region Nested type: NotificationType
		public enum NotificationType { BeginCompress, ProgressCompress, EndCompress }
#endregion

#region Private Members
		private DownloadableContentList  m_moduleList;
		private DownloadableContentList  m_camList;
		private string                   m_sClientOut;
		private string                   m_sServerOut;
		private bool                     m_bCancelCurrentAction = false;
		private long                     m_nNumFilesToStage = 0;
		private long                     m_nBytesToStage = 0;
		private DownloadServerList       m_serverList;
		private const int MaxStageWorkers = 24; // upper bound on parallel compressors during staging
		private const int MaxHashWorkers  = 12; // upper bound on parallel hash workers during a scan
		/// <summary>
		/// Worker counts follow the core count up to each cap: 32 cores give 24 stage and 12 hash
		/// workers, 8 cores give 8 of each.
		/// </summary>
		private static readonly int StageWorkers = Math.Min(Environment.ProcessorCount, MaxStageWorkers);
		private static readonly int HashWorkers  = Math.Min(Environment.ProcessorCount, MaxHashWorkers);
		// Scan phase: deferred work and the files it touches, collected between BeginScan and EndScan.
		private List<Action> m_scanPlan;
		private List<string> m_scanFiles;
		// SHA-1 results from the scan-end batch, keyed by path; consulted by the
		// sync callbacks (GetHashFromFileContent stays the single-file fallback).
		private Dictionary<string, string> m_knownHashes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
#endregion

#region Public Properties
		public bool CancelAction { get { return m_bCancelCurrentAction; } set { m_bCancelCurrentAction = value; } }
		public long NumberOfFilesToStage{ get { return m_nNumFilesToStage; } }
		public long NumberOfBytesToStage{ get { return m_nBytesToStage; } }
		public DownloadServerList DownloadServers { get { return m_serverList; } }
		/// <summary>
		/// Counts every entry in both lists, up-to-date ones included, since NumDownloadable is the
		/// plain list count.
		/// </summary>
		public long ResourceCount { get { return (m_camList == null ? 0 : m_camList.NumDownloadable) + (m_moduleList == null ? 0 : m_moduleList.NumDownloadable); } }

	   /// <summary>
		/// Server staging path
		/// </summary>
		public string ServerStagingPath { get { return m_sServerOut; } set { m_sServerOut = value; } }

   	   /// <summary>
		/// Client staging path
		/// </summary>
		public string ClientStagingPath { get { return m_sClientOut; } }

		/// <summary>
		/// Module resource list
		/// </summary>
		public DownloadableContentList ModuleContentList { get { return m_moduleList; } }

		/// <summary>
		/// Campaign resource list
		/// </summary>
		public DownloadableContentList CampaignContentList { get { return m_camList; }  }
#endregion

#region Public EventHandlers
		/// <summary>
		/// Fires when a ContentUpdator moves to a new file.
		/// </summary>
		public event ContentItemScanHandler ContentItemScanning;

		/// <summary>
		/// Fires when a ContentUpdator moves to a new file and when it accumulates new progress.
		/// </summary>
		public event ContentItemCompressingHandler ContentItemCompresssing;

		/// <summary>
		/// Fires when a ContentUpdator moves to a new file.
		/// </summary>
		public event ContentItemScanHandler ServerContentItemScanning;

		/// <summary>
		/// Fires when a non-fatal error occurred.
		/// </summary>
		public event ErrorHandler ErrorOccurred;

		private object myLock = new object();

#endregion

#region Public Methods

		/// <summary>
		/// Creates the client and server output directories if they do not exist yet.
		/// </summary>
		/// <param name="sClientOutputPath">The directory that the client downloadable content will be put under</param>
		/// <param name="sServerOutputPath">The directory that the server downloadable content will be put under</param>
		public ContentManager(string sClientOutputPath, string sServerOutputPath)
		{
			if(!Directory.Exists(sClientOutputPath))
			{
				Directory.CreateDirectory(sClientOutputPath);
			}
			if(!Directory.Exists(sServerOutputPath))
			{
				Directory.CreateDirectory(sServerOutputPath);
			}
			m_sServerOut = sServerOutputPath;
			m_sClientOut = sClientOutputPath;
		}

		public void InitializeCampaign(DirectoryResourceRepository campaignRepository)
		{
			if(campaignRepository == null)
			{
				m_camList = null;
				return;
			}
			// The fixed file name becomes the list's ShortName, which saveList writes back to and
			// AddDirectoryRepositoryContents skips as content.
			string sCamPath = Path.Combine(campaignRepository.DirectoryName, "campaigndownloaderresources.xml");
			m_camList = loadResourceData(sCamPath, campaignRepository);
		}

		public void InitializeModule(DirectoryResourceRepository moduleRepository)
		{
			if(moduleRepository == null)
			{
				m_moduleList = null;
				return;
			}
			string sModPath = Path.Combine(moduleRepository.DirectoryName, "moduledownloaderresources.xml");
			m_moduleList = loadResourceData(sModPath, moduleRepository);

			// A missing or unreadable servers.xml is not fatal: a list loaded earlier is kept and
			// pointed at this path, otherwise a new one is made. Either way it is written back at
			// once and the error is reported.
			TextReader srv = null;
			string sSrvPath = Path.Combine(moduleRepository.DirectoryName, "servers.xml");
			try
			{
				srv = new StreamReader(sSrvPath);
				XmlSerializer ser = new XmlSerializer(typeof(DownloadServerList));
				m_serverList = (DownloadServerList)ser.Deserialize(srv);
				m_serverList.FileName = sSrvPath;
			}
			catch(Exception e)
			{
				if(m_serverList != null)
				{
					m_serverList.FileName = sSrvPath;
				}
				else
				{
					m_serverList = new DownloadServerList(sSrvPath);
				}
				SaveServers(moduleRepository);
				if(ErrorOccurred != null)
					ErrorOccurred(Activity.LoadServerList, sSrvPath, e.Message);
			}
			finally
			{
				if(srv != null)
				{
					try{srv.Close();}catch(Exception){};
				}
			}
		}

		/// <summary>
		/// A missing index file gives an empty list with no error. A file that fails to parse gives
		/// an empty list plus an error. In every case the list is saved back in the finally block,
		/// so an unparsable index is replaced on disk by the empty list.
		/// </summary>
		private DownloadableContentList loadResourceData(string sFile, DirectoryResourceRepository repository)
		{
			TextReader fr = null;
			DownloadableContentList list = null;
			if(repository == null)
				return null;

			try
			{
				if(File.Exists(sFile))
				{
					fr = new StreamReader(sFile);
					XmlSerializer serializer = new XmlSerializer(typeof(DownloadableContentList));
					list = (DownloadableContentList)serializer.Deserialize(fr);
					// ShortName is XmlIgnore, so it is restored from the file name after
					// deserializing.
					list.ShortName = Path.GetFileName(sFile);
				}
				else
				{
					list = new DownloadableContentList(Path.GetFileName(sFile));
				}
			}
			catch(Exception e)
			{
				list = new DownloadableContentList(Path.GetFileName(sFile));
				if(ErrorOccurred != null)
					ErrorOccurred(Activity.LoadContentList, sFile, e.Message);
			}
			finally
			{
				if(fr != null)
				{
					try
					{
						fr.Close();
					}
					catch{};
				}

				saveList(list, repository);
			}

			return list;
		}

		/// <summary>
		/// Scans add onto the stage counters, so these must be reset before a new scan or the
		/// totals carry over.
		/// </summary>
		public void ResetScanResults()
		{
			m_nBytesToStage = 0;
			m_nNumFilesToStage = 0;
			m_bCancelCurrentAction = false;
		}

		public void Clear()
		{
			m_nBytesToStage = 0;
			m_nNumFilesToStage = 0;
			m_bCancelCurrentAction = false;

			m_moduleList = null;
			m_camList = null;
		}

		private void stageResourcesInList(DownloadableContentList list)
		{
			if(list == null)
				return;

			// Opened in append mode, and each list adds a blank line first, so campaign and module
			// entries build up in one files.txt across calls.
			TextWriter fw = new StreamWriter(Path.Combine(this.m_sClientOut, "files.txt"), true);
			fw.WriteLine();

			// Worker-pool staging, largest files first: a shared queue drives a fixed pool
			// of StageWorkers threads. Lines written to the listing file are serialized
			// under a lock. A failed file is reported and skipped without stopping the
			// rest; cancel stops every worker after its current file.
			var queue = new ConcurrentQueue<DownloadableResource>(
				list.Resources.Where(r => r.ResourceStatus != DownloadableResource.Status.UpToDate)
				              .OrderByDescending(r => r.Size));
			// The queue is built once, largest first, so long compressions start early. An empty
			// queue gives zero threads and the join loop does nothing.
			var workers = new Thread[Math.Min(StageWorkers, queue.Count)];
			for (int i = 0; i < workers.Length; i++)
			{
				workers[i] = new Thread(() => StageFrom(queue, fw));
				// Background threads do not keep the process alive.
				workers[i].IsBackground = true; // workers must not block process exit
				workers[i].Priority = ThreadPriority.BelowNormal;
				workers[i].Start();
			}
			foreach (var worker in workers)
				worker.Join();
			GC.Collect();

			try{fw.Close();}catch(Exception){}
		}

		// One pool worker: drains the shared queue, staging files until cancel or empty.
		private void StageFrom(ConcurrentQueue<DownloadableResource> queue, TextWriter textWriter)
		{
			// Each worker has its own handler because Resource and LastProgress are per-file
			// state; a shared handler would mix progress from concurrent files.
			var callback = new CallbackHandler(this);
			// Cancel is checked before each dequeue; files still queued at that point are left
			// unstaged.
			while (!m_bCancelCurrentAction && queue.TryDequeue(out DownloadableResource resource))
				StageOne(resource, callback, textWriter);
		}

		private void StageOne(DownloadableResource resource, CallbackHandler callback, TextWriter textWriter)
		{
			try
			{
				callback.Resource = resource;
				callback.LastProgress = 0;
				if (ContentItemCompresssing != null)
					ContentItemCompresssing(resource.Name, NotificationType.BeginCompress, 0, resource.Size);

				// This uses the same lock as ReportError, so listing lines and error callbacks
				// from different workers never interleave. The lines are written before
				// compressing, so a file that then fails or is cancelled still has its listing
				// entry.
				lock (myLock)
				{
					// Writes to the shared listing file are serialized; the lines are written
					// before the file is compressed.
					WriteFileLines(resource, textWriter);
				}

				resource.compressTo(m_sClientOut, callback);
				// Counters drop only after a successful compress. Cancelled or failed files stay
				// counted, and Interlocked is needed because workers run concurrently.
				Interlocked.Decrement(ref m_nNumFilesToStage);
				Interlocked.Add(ref m_nBytesToStage, -resource.Size);
			}
			catch (StagingCanceledException)
			{
				// Cancelled mid-compress: skip this file and let the pool drain out.
			}
			catch (Exception e)
			{
				ReportError(Activity.ClientFileStage, resource.Name, e.Message);
			}
			finally
			{
				// The end event is always sent, also when cancelled or failed.
				if (ContentItemCompresssing != null)
					ContentItemCompresssing(resource.Name, NotificationType.EndCompress, 0, 0);
			}
		}

		/// <summary>
		/// Write this file path and all its servers to the contents listing file.
		/// </summary>
		/// <param name="resource">The resource to write out</param>
		private void WriteFileLines(DownloadableResource resource, TextWriter textWriter)
		{
			// One line per server id, as name.lzma, a tab, then the server. An unknown id gives
			// the bare name. With no ids, URLOverride is used when non-empty.
			var ids = resource.GetServerIds();
			if(ids.Count > 0)
			{
				foreach(string id in ids)
				{
					var server = m_serverList.getServerById(id);
					if(server == null)
						textWriter.WriteLine(resource.Name + ".lzma");
					else
						textWriter.WriteLine(resource.Name + ".lzma\t" + server.ToString());
				}
			}
			else
			{
				if(resource.URLOverride == null || resource.URLOverride.Length == 0)
					textWriter.WriteLine(resource.Name + ".lzma");
				else
					textWriter.WriteLine(resource.Name + ".lzma\t" + resource.URLOverride);
			}
		}
		/// <summary>
		/// Reports an error, serialized with the other staging output.
		/// </summary>
		private void ReportError(Activity activity, string sResourceName, string sErrorMessage)
		{
			lock (myLock)
			{
				if (ErrorOccurred != null)
					ErrorOccurred(activity, sResourceName, sErrorMessage);
			}
		}

		/// <summary>
		/// Compresses all of the client-required resources to client output path.
		/// </summary>
		public void StageClientRequiredResources()
		{
			// Campaign entries are staged first; both lists append to the same listing file.
			stageResourcesInList(m_camList);
			stageResourcesInList(m_moduleList);
		}

		public void ClearDeletedContent()
		{
			if(m_camList != null)
				m_camList.ClearDeletedResources();
			if(m_moduleList != null)
				m_moduleList.ClearDeletedResources();
		}

		private void doServerFileCheckAndStage(TextWriter output, string sDisplayName, string sRelPath, string sFilePath, bool bForce)
		{
			// bForce skips the server-required filter; only the meta xml files below pass true.
			if(!bForce && !CommonUtils.IsServerRequiredResource(sFilePath))
				return;

			string sNewFile = Path.Combine(m_sServerOut, sRelPath);
			if(ServerContentItemScanning != null)
				ServerContentItemScanning(sDisplayName, DownloadableResource.Status.Invalid, true);
			try
			{
				/** only copy files if they differ **/
				if((!File.Exists(sFilePath) || !CommonUtils.GetHashFromFileContent(sFilePath, CommonUtils.HashType.MD5).Equals(CommonUtils.GetHashFromFileContent(sNewFile, CommonUtils.HashType.MD5)))){
					// The relative path is listed before the copy, so it appears even if the copy
					// then fails.
					output.WriteLine(sRelPath);
					if(ServerContentItemScanning != null)
						ServerContentItemScanning(sDisplayName, DownloadableResource.Status.Modified, false);
					File.Copy(sFilePath, sNewFile, true);
				}
			}
			catch(Exception e)
			{
				if(ErrorOccurred != null)
					ErrorOccurred(Activity.ServerFileCopy, sDisplayName, e.Message);
			}
		}

		public void StageServerRequiredResources(IResourceManager manager, string sCampaignName, string sModuleName, string sModulePath, string sTLKPath, bool bSkipHak)
		{
			string sRelCampPath = "";
			// Without a campaign name sRelCampPath stays empty, and repositories under \campaigns\
			// are skipped below.
			bool bHasCampPath = (sCampaignName != null && sCampaignName.Length > 0);
			bool bIsCampPath=false;
			bool bIsHak=false;
						
			if(bHasCampPath)
			{
				sRelCampPath = Path.Combine("Campaigns", sCampaignName);
				Directory.CreateDirectory(Path.Combine(m_sServerOut, sRelCampPath));
			}

			/** iterate over all file rep dirs getting crcs **/
			TextWriter fw = new StreamWriter(Path.Combine(m_sServerOut, "files.txt"), true);
			fw.WriteLine();
			string sModRelPath = Path.Combine("Modules", sModuleName);
			Directory.CreateDirectory(Path.Combine(m_sServerOut, "tlk"));
			Directory.CreateDirectory(Path.Combine(m_sServerOut, "hak"));
			Directory.CreateDirectory(Path.Combine(m_sServerOut, sModRelPath));
			
			foreach(ResourceRepository rr in manager.Repositories)
			{
				// ditch the ZIPs and KEYs.
				if(rr is ZIPResourceRepository || rr is KEYResourceRepository)
					continue;

				// The name is lowercased so the substring tests below ignore case, and its
				// separators are made backslashes, which they look for (a path made under Mono has
				// slashes).
				string sRepName = rr.Name.ToLower().Replace('/', '\\');
				if(	sRepName.Contains(".svn") ||
					sRepName.Contains(".cvs") ||
					sRepName.Contains("override"))
					continue;

				// convenient info:
				bIsCampPath = sRepName.Contains("\\campaigns\\");
				bool bIsModulePath = sRepName.Contains(sModulePath);
				bIsHak = sRepName.Contains("\\hak\\");
				if(bIsCampPath && !bHasCampPath)
					continue;
				if(bIsHak && bSkipHak)
					continue;

				// use rr name!
				if(rr is ERFResourceRepository)
					doServerFileCheckAndStage(fw, Path.GetFileName(rr.Name), Path.Combine("hak", Path.GetFileName(rr.Name)), rr.Name, false);
				else if(rr is DirectoryResourceRepository)
				{
					DirectoryResourceRepository drr = (DirectoryResourceRepository)rr;
					foreach(ResourceEntry re in drr.Resources)
					{
						doServerFileCheckAndStage(
							fw,
							re.FullName, 
							Path.Combine((bIsCampPath)?(sRelCampPath):(sModRelPath), re.FullName),
							Path.Combine(drr.DirectoryName, re.FullName),
							false);
					}
				}
			}

			// do tlk (as 'singular')
			if( sTLKPath != null && sTLKPath.Length > 0 && !Directory.Exists(sTLKPath))
				doServerFileCheckAndStage(fw, Path.GetFileName(sTLKPath), Path.Combine("tlk", Path.GetFileName(sTLKPath)), sTLKPath, false);

			// do meta xmls
			ushort xmlResType = ObleLorTypes.GetResourceType("XML");
			// Meta xml files are forced past the server-required filter. Without a campaign, the
			// campaign index goes under an empty relative path, that is, the server output root.
			IResourceEntry entry = manager.GetEntry(new OEIResRef("moduledownloaderresources"), xmlResType);
			if(entry != null)
				doServerFileCheckAndStage(fw, entry.FullName, Path.Combine(sModRelPath, entry.FullName), Path.Combine(entry.Repository.Name, entry.FullName), true);
			entry =  manager.GetEntry(new OEIResRef("servers"), xmlResType);
			if(entry != null && !(entry is MissingResourceEntry))
				doServerFileCheckAndStage(fw, entry.FullName, Path.Combine(sModRelPath, entry.FullName), Path.Combine(entry.Repository.Name, entry.FullName), true);
			entry = manager.GetEntry(new OEIResRef("campaigndownloaderresources"), xmlResType);
			if(entry != null && !(entry is MissingResourceEntry))
				doServerFileCheckAndStage(fw, entry.FullName, Path.Combine(sRelCampPath, entry.FullName), Path.Combine(entry.Repository.Name, entry.FullName), true);

			fw.Close();
		}

		/// <summary>
		/// Writes to servers.xml in the given repository, not to m_serverList.FileName; that name
		/// appears only in the error report.
		/// </summary>
		public void SaveServers(DirectoryResourceRepository moduleRepository)
		{
			TextWriter fw = null;
			try
			{

				XmlSerializer serializer = new XmlSerializer(typeof(DownloadServerList));
				fw = new StreamWriter(Path.Combine(moduleRepository.DirectoryName, "servers.xml"));
				serializer.Serialize(fw, m_serverList);
				fw.Close();
			}
			catch(Exception ex)
			{
				if(ErrorOccurred != null)
					ErrorOccurred(Activity.SaveServerList, m_serverList.FileName, ex.Message);
			}
		}

		private void saveList(DownloadableContentList list, DirectoryResourceRepository repos)
		{
			if(list == null)
				return;

			TextWriter fw = null;
			try
			{

				XmlSerializer serializer = new XmlSerializer(typeof(DownloadableContentList));
				fw = new StreamWriter(Path.Combine(repos.DirectoryName, list.ShortName));
				serializer.Serialize(fw, list);
				fw.Close();
			}
			catch(Exception ex)
			{
				if(ErrorOccurred != null)
					ErrorOccurred(Activity.SaveIndices, list.ShortName, ex.Message);
			}
			finally
			{
				try
				{
					fw.Close();
				}
				catch{};
			}
		}

		public void SaveModuleList(DirectoryResourceRepository moduleRepository, bool bSuppressException)
		{
			try
			{
				// Loading a missing list saves it once inside InitializeModule, and saveList then
				// writes it again. saveList reports its own errors, so only errors from loading
				// reach the catch.
				if(m_moduleList == null && moduleRepository != null)
				{
					InitializeModule(moduleRepository);
				}
				saveList(m_moduleList, moduleRepository);
			}
			catch(Exception e)
			{
				if(!bSuppressException)
					throw e;
			}
		}

		public void SaveCampaignList(DirectoryResourceRepository campaignRepository, bool bSuppressException)
		{
			try
			{
				if(m_camList == null && campaignRepository != null)
				{
					InitializeCampaign(campaignRepository);
				}
				saveList(m_camList, campaignRepository);
			}
			catch(Exception e)
			{
				if(!bSuppressException)
					throw e;
			}
		}

		public DownloadableResource[] GetDownloadableResources()
		{
			// Module entries come first, then campaign entries. m_moduleList must be loaded; the
			// campaign list may be null.
			DownloadableResource[] resources = new DownloadableResource[this.ResourceCount];
			int nCount = 0;
			DownloadableResource[] temp = m_moduleList.Resources;
			temp.CopyTo(resources, nCount);
			nCount += temp.Length;

			if(m_camList != null)
			{
				temp = m_camList.Resources;
				temp.CopyTo(resources, nCount);
			}
			return resources;
		}

		public void ResetAllResourcesToDefaultServer()
		{
			DownloadableResource[] arRes = GetDownloadableResources();

			foreach(DownloadableResource res in arRes)
			{
				res.ResetServers(m_serverList.DefaultServerId);
			}
		}

		public bool IsServerInUse(string serverId)
		{
			if(m_camList != null)
			{
				var resources = m_camList.GetResourceList();
				foreach(DownloadableResource res in resources)
				{
					var servers = res.GetServerIds();
					if(servers.Contains(serverId))
						return true;
				}
			}
			// As in GetDownloadableResources, the module list must be loaded here.
			var moduleResources = m_moduleList.GetResourceList();
			foreach(DownloadableResource res in moduleResources)
			{
				var servers = res.GetServerIds();
				if(servers.Contains(serverId))
					return true;
			}
			return false;
		}

		/// <summary>
		/// after an import, we may have resources that refer to invalid servers.
		/// </summary>
		/// <returns></returns>
		public List<DownloadableResource> GetResourcesWithInvalidServer()
		{
			DownloadableResource[] list = this.GetDownloadableResources();
			List<DownloadableResource> outlist = new List<DownloadableResource>();
			foreach(DownloadableResource res in list)
			{
				string[] temp = res.Servers;
				if(temp == null || temp.Length == 0)
				{
					// A resource with no servers counts only if it is downloadable and has no URL
					// override.
					if(res.IsDownloadable && (res.URLOverride == null || res.URLOverride.Length == 0))
						outlist.Add(res);
					continue;
				}
				// The resource is added once per unknown id, so it can appear more than once in
				// the result.
				foreach(string s in temp)
				{
					if(m_serverList.getServerById(s) == null)
						outlist.Add(res);
				}
			}
			return outlist;
		}

		/// <summary>
		/// Direct the ContentManager to go through a repository on the file system and build up a list of the resources within it,
		/// along with their hashes.
		/// </summary>
		/// <param name="bModule">Indicates whether the repository should be added to the campaign or module list of resources</param>
		/// <param name="repos">The repository containing the resources to be sent to the client</param>
		/// <param name="type">The resource category, such as Animation, Texture, Sound, etc.</param>
		public void AddDirectoryRepositoryContents(bool bModule, DirectoryResourceRepository repos, DownloadableResource.FileType type)
		{
			string rpath = repos.DirectoryName;

			// A .svn or .cvs anywhere in the repository path skips the whole repository.
			if( rpath.Contains(".svn") ||
				rpath.Contains(".cvs"))
				return;

			foreach(IResourceEntry re in repos.Resources)
			{
				if(m_bCancelCurrentAction)
					return;

				string tPath = Path.Combine(rpath, re.FullName);
				// Subdirectories are skipped, not entered; only files directly in the repository
				// are scanned.
				if(Directory.Exists(tPath))
					continue;

				// The index files and servers.xml live beside the content and are kept out of the
				// downloadable lists.
				if(m_camList != null && tPath.Equals(Path.Combine(rpath, m_camList.ShortName), StringComparison.InvariantCultureIgnoreCase))
					continue;

				if(m_moduleList != null && tPath.Equals(Path.Combine(rpath, m_moduleList.ShortName), StringComparison.InvariantCultureIgnoreCase))
					continue;

				if(m_serverList != null && tPath.Equals(m_serverList.FileName, StringComparison.InvariantCultureIgnoreCase))
					continue;

				Find(bModule ? m_moduleList : m_camList, tPath, type);
			}
		}

		/// <summary>
		/// Starts a two-phase scan: files added until EndScan are queued as deferred work,
		/// then hashed in parallel and processed sequentially by EndScan. Outside a
		/// BeginScan/EndScan scope, files are processed immediately.
		/// </summary>
		public void BeginScan()
		{
			// A non-null m_scanPlan marks the deferred scope; AddFile and Find check it.
			m_scanPlan = new List<Action>();
			m_scanFiles = new List<string>();
		}

		/// <summary>
		/// Hashes the queued files in parallel, largest first, then runs the queued work
		/// sequentially in the order it was added.
		/// </summary>
		public void EndScan()
		{
			// The scope ends before hashing, even if hashing throws. Any AddFile or Find call made
			// while the steps run is processed at once, not appended to the list being enumerated.
			var plan = m_scanPlan;
			m_scanPlan = null;
			try
			{
				HashAhead(m_scanFiles);
				foreach (var step in plan)
					step();
			}
			finally
			{
				m_scanFiles = null;
				// Batch hashes are dropped after the scope, so a later scan never reuses them;
				// files are then hashed one at a time through Sha1's fallback.
				m_knownHashes.Clear();
			}
		}

		// Parallel SHA-1 of every distinct existing path the batch will touch - the source
		// files plus their compressed client counterparts (*.lzma) - largest files first.
		private void HashAhead(List<string> files)
		{
			// Each source also brings its client copy: C:\mod\a.tga adds <client out>\a.tga.lzma.
			// Duplicates and missing files are removed, and the largest files go first.
			List<string> paths = files
				.Concat(files.Select(f => Path.Combine(m_sClientOut, Path.GetFileName(f)) + ".lzma"))
				.Distinct(StringComparer.OrdinalIgnoreCase)
				.Where(File.Exists)
				.OrderByDescending(f => new FileInfo(f).Length)
				.ToList();
			var hashes = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			var options = new ParallelOptions { MaxDegreeOfParallelism = HashWorkers };
			// NoBuffering hands out one path at a time, so workers keep the largest-first order
			// instead of taking chunks.
			Parallel.ForEach(Partitioner.Create(paths, EnumerablePartitionerOptions.NoBuffering), options,
				(path, loop) =>
				{
					// Stop prevents new iterations; files already being hashed finish, and their
					// results are still merged below.
					if (m_bCancelCurrentAction) { loop.Stop(); return; }
					ContentItemScanning?.Invoke(Path.GetFileName(path), DownloadableResource.Status.Invalid, true);
					hashes[path] = CommonUtils.GetHashFromFileContent(path, CommonUtils.HashType.SHA1);
				});
			// Merged on one thread after the loop, because m_knownHashes is a plain Dictionary.
			foreach (var kv in hashes)
				m_knownHashes[kv.Key] = kv.Value;
		}

		// Sync-callback hash: the scan-end batch results first, single-file SHA-1 as a
		// fallback for a file the batch did not hash.
		private string Sha1(string path)
		{
			// Passed to DownloadableResource as its hash callback; a file the batch did not hash
			// is hashed now.
			return m_knownHashes.TryGetValue(path, out string hash)
				? hash
				: CommonUtils.GetHashFromFileContent(path, CommonUtils.HashType.SHA1);
		}

		public void AddFile(bool bModule, string sOriginalPath, DownloadableResource.FileType type)
		{
			if (m_scanPlan == null)
			{
				AddFileNow(bModule, sOriginalPath, type);
				return;
			}
			// The path is recorded for batch hashing, and the call is deferred with its arguments
			// captured.
			m_scanFiles.Add(sOriginalPath);
			m_scanPlan.Add(() => AddFileNow(bModule, sOriginalPath, type));
		}

		private void Find(DownloadableContentList list, string path, DownloadableResource.FileType type)
		{
			if (m_scanPlan == null)
			{
				FindDownloadableResource(list, path, type);
				return;
			}
			// Filtering before queuing keeps files that are not client-required out of the hash
			// batch; FindDownloadableResource checks again when run directly.
			if (!CommonUtils.IsClientRequiredResource(path, true))
				return;
			m_scanFiles.Add(path);
			m_scanPlan.Add(() =>
			{
				// Cancel is checked again when each deferred step runs.
				if (!m_bCancelCurrentAction)
					FindDownloadableResource(list, path, type);
			});
		}

		private void AddFileNow(bool bModule, string sOriginalPath, DownloadableResource.FileType type)
		{
			DownloadableContentList list = (bModule ? m_moduleList : m_camList);
			string curProcessedFile = Path.GetFileName(sOriginalPath);
			// Lookup uses the file name only, so same-named files in different folders map to one
			// resource.
			var res = list.getResourceByName(curProcessedFile);

			if(ContentItemScanning != null)
				ContentItemScanning(curProcessedFile, DownloadableResource.Status.Invalid, true);
			if(res == null)
			{
				try
				{
					// A FileNotFoundException here is reported as an invalid location, and the
					// file is not counted for staging.
					res = new DownloadableResource(sOriginalPath, type, m_serverList.DefaultServerId, Sha1);
					list.AddResource(res);
				}
				catch(FileNotFoundException)
				{
					if(ErrorOccurred != null)
						ErrorOccurred(Activity.ClientFileScan, Path.GetFileName(sOriginalPath), "Resource in an invalid location");
					return;
				}
			}
			else 
			{
				res.SynchronizeToDisk(sOriginalPath, m_sClientOut, Sha1);
			}

			// Only resources that are not up to date add to the stage totals.
			if(res.ResourceStatus != DownloadableResource.Status.UpToDate)
			{
#pragma warning disable 420
				m_nNumFilesToStage = m_nNumFilesToStage + 1;
				m_nBytesToStage = m_nBytesToStage + res.Size;
#pragma warning restore 420
			}

			if(ContentItemScanning != null)
				ContentItemScanning(curProcessedFile, res.ResourceStatus, false);
		}

		/// <summary>
		/// Traverse a downloadable resource list to discover if a resource exists, and prepare it if not.
		/// </summary>
		/// <param name="list">The resource list to traverse</param>
		/// <param name="sResourcePath">The path to the resource</param>
		/// <param name="type">The resource category</param>
		private DownloadableResource FindDownloadableResource(DownloadableContentList list, string sResourcePath, DownloadableResource.FileType type)
		{
			DownloadableResource resource = null;
			string curProcessedFile = Path.GetFileName(sResourcePath);
			if (!CommonUtils.IsClientRequiredResource(sResourcePath, true))
				return null;

			if(ContentItemScanning != null)
				ContentItemScanning(curProcessedFile, DownloadableResource.Status.Invalid, true);
			resource = list.getResourceByName(curProcessedFile);
			if(resource == null)
			{
				resource = new DownloadableResource(sResourcePath, type, m_serverList.DefaultServerId, Sha1);
				list.AddResource(resource);
			}
			else 
			{
				resource.SynchronizeToDisk(sResourcePath, m_sClientOut, Sha1);
			}


			if(resource.ResourceStatus != DownloadableResource.Status.UpToDate)
			{
#pragma warning disable 420
				m_nNumFilesToStage = m_nNumFilesToStage + 1;
				m_nBytesToStage = m_nBytesToStage + resource.Size;
#pragma warning restore 420
			}

			if(ContentItemScanning != null && resource != null)
				ContentItemScanning(resource.Name, resource.ResourceStatus, false);

			return resource;
		}
#endregion
	}

	/// <summary>
	/// A DownloadableContentList is a wrapper around a list of DownloadableResource objects.  It is a top-level wrapper, 
	/// in that it defines the containing xml tag for the list within its xml serialization.
	/// </summary>
	[XmlRoot("content")] 
	public class DownloadableContentList
	{

#region Private Members
		private List<DownloadableResource> m_listEntries = new List<DownloadableResource>();
		private Dictionary<string, DownloadableResource> m_mapEntries = new Dictionary<string, DownloadableResource>();
		private string m_sShortName = "";
#endregion

#region Constructors
		public DownloadableContentList(string sName)
		{
			m_sShortName = sName;
		}

		public DownloadableContentList()
		{
		}
#endregion

#region Serializable Public Properties
		/// <summary>
		/// Resource Count.
		/// </summary>
		[XmlIgnore()] 
		public int NumDownloadable { get { return m_listEntries.Count; } }
#endregion

#region Public Members
		/// <summary>
		/// Get a resource by name.
		/// </summary>
		/// <param name="sName">The name of the resource to query.</param>
		/// <returns>Null if the resource does not exist; the resource otherwise.</returns>
		public DownloadableResource getResourceByName(string sName)
		{
			// Name lookup uses the default comparer and is case-sensitive, unlike the scan's hash
			// lookup.
			if(m_mapEntries.ContainsKey(sName))
				return m_mapEntries[sName];
			return null;
		}

		/// <summary>
		/// Add a resource to the list of resources
		/// </summary>
		/// <param name="res">The resource to add, possibly replacing an existing resource of the same path.</param>
		public void AddResource(DownloadableResource res)
		{
			if(m_mapEntries.ContainsKey(res.Name))
				m_listEntries.Remove(res);
			m_listEntries.Add(res);
			m_mapEntries[res.Name] = res;
		}

		/// <summary>
		/// Returns the resource at an index.
		/// </summary>
		/// <param name="index">The index to pull the resource from - valid if &gt; -1 and &lt; resource count.</param>
		/// <returns>The resource at an index if it exists; null otherwise</returns>
		public DownloadableResource GetAt(int index)
		{
			if(index>-1&&index<m_listEntries.Count)
				return m_listEntries[index];
			return null;
		}

		/// <summary>
		/// Get the complete list of resources.
		/// </summary>
		/// <returns>The list of resources</returns>
		public List<DownloadableResource> GetResourceList()
		{
			return m_listEntries;
		}

		/// <summary>
		/// Get the complete name to resource binding.
		/// </summary>
		/// <returns>A map from a resource's name directly to a resource object</returns>
		public Dictionary<string, DownloadableResource> GetResourceMap()
		{
			return m_mapEntries;
		}

		/// <summary>
		/// Remove the resources whose source files no longer exist from the list.
		/// </summary>
		public void ClearDeletedResources()
		{
			// Runs backwards so RemoveAt never shifts entries not yet visited. Null entries are
			// removed from the list only, since they have no map key.
			for(int i=m_listEntries.Count-1; i>=0; i--)
			{
				DownloadableResource res = m_listEntries[i];
				if(res == null)
				{
					m_listEntries.RemoveAt(i);
				}
				else if(res.FullName.Length == 0 || !File.Exists(res.FullName))
				{
					this.m_mapEntries.Remove(res.Name);
					m_listEntries.RemoveAt(i);
				}
			}
		}
#endregion

#region Accessors
		/// <summary>
		/// Return the list of resources as an Array.  Used for xml serialization.
		/// </summary>
		[XmlElement ("resource")]
		public DownloadableResource[] Resources 
		{ 
			get
			{
				// Returns a copy; changing the array does not change the list.
				DownloadableResource[] arr = new DownloadableResource[m_listEntries.Count];
				m_listEntries.CopyTo(arr);
				return arr;
			}

			set
			{
				// XmlSerializer sets this on load. A null value is ignored. With duplicate names
				// the map keeps the last entry while the list keeps them all.
				if(value != null)
				{
					m_listEntries.Clear();
					m_mapEntries.Clear();
					foreach(DownloadableResource r in value)
					{
						m_mapEntries[r.Name] = r;
						m_listEntries.Add(r);
					}
				}
			}
		}

		[XmlIgnore]
		public string ShortName { get { return m_sShortName; } set { m_sShortName = value; } }
#endregion
	}
}
