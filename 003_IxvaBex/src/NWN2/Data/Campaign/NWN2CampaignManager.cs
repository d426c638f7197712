/*
 * Keeps the editor's single list of campaigns and tracks the active one. The constructor registers
 * itself as Instance and loads each subfolder of the game's and the user's Campaigns folders. It
 * then points the watcher at them and adds campaign folders found through preferences, the default
 * module path and modules; a preferences change repeats that last search. Handlers on the
 * collection's Inserted, Removed and Clearing events create or load campaign files, wire
 * name-change handlers and drop repositories, with the watcher paused while they touch disk.
 * Renaming a campaign moves its folder, and setting ActiveCampaign runs the version-control checks
 * around swapping the content manager's campaign.
 */
using System;
using System.Collections.Generic;
using DaltaVex.IO;
using DaltaVex.Utils;
using IxvaBex.Data;
using System.IO;
using Microsoft.VisualBasic.FileIO;
using FileSystem = Microsoft.VisualBasic.FileIO.FileSystem;

namespace IxvaBex.NWN2.Data.Campaign
{
	public class NWN2CampaignManager : IDisposable
	{
		#region Data

		/// <summary>
		/// Set by the constructor; building a second manager throws.
		/// </summary>
		public static NWN2CampaignManager Instance;

		NWN2CampaignCollection m_cCampaigns = new NWN2CampaignCollection();
		NWN2Campaign m_cActiveCampaign;

		/// <summary>
		/// One watcher serves both campaign roots and is paused whenever this class itself changes
		/// files on disk.
		/// </summary>
		FileSystemWatcher m_cWatcher = new FileSystemWatcher();

		const string CampaignsFolderName = "Campaigns";

		static string CampaignsPath
		{
			get { return Path.Combine(ResourceManager.Instance.BaseDirectory, CampaignsFolderName); }
		}

		static string CustomCampaignsPath
		{
			// The Campaigns folder under the user's Personal (documents) folder.
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"Neverwinter Nights 2\Campaigns"); }
		}

		static string[] GameCampaignsFolders
		{
			get { return new string[] { CampaignsPath, CustomCampaignsPath }; }
		}

		#endregion

		#region Events
		public event ActiveCampaignChangedHandler ActiveCampaignChanged;
		#endregion

		#region Accessors / Modifiers
		/// <summary>
		/// Linear search by CampaignID; returns null when no campaign has that Guid.
		/// </summary>
		public NWN2Campaign this[Guid cGuid]
		{
			get
			{
				foreach (NWN2Campaign cCampaign in Campaigns)
				{
					if (cCampaign.CampaignID.Equals(cGuid))
					{
						return cCampaign;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Campaigns the user can use.
		/// </summary>
		/// <remarks>
		/// The list holds the campaigns in the game's campaign folders; campaign folders listed
		/// in the general preferences, or found in the folders they list; campaigns in the parent
		/// folder of the default module path and in its Campaigns subfolder; and the campaigns of modules.
		/// 
		/// When the general preferences change, newly found campaigns are added to the list.
		/// </remarks>
		public NWN2CampaignCollection Campaigns
		{
			get { return m_cCampaigns; }
		}

		public NWN2Campaign ActiveCampaign
		{
			get { return m_cActiveCampaign; }
			set
			{
				// Assigning the current campaign again returns before any version-control call.
				if (m_cActiveCampaign == value)
				{
					return;
				}

				// A closing veto leaves the old campaign active and untouched.
				if (!IxvaBexMainForm.VersionControlManager.OnCampaignClosing())
				{
					return;
				}

				NWN2Campaign old = m_cActiveCampaign;

				if (m_cActiveCampaign != null)
				{
					m_cActiveCampaign.Deactivate();
				}

				// The content manager is cleared before the new value is stored, so no window
				// keeps showing the old campaign while the switch runs.
				IxvaBexMainForm.VersionControlManager.OnCampaignClosed();
				IxvaBexMainForm.App.ContentManager.InitializeCampaign(null);
				m_cActiveCampaign = value;

				// On a loading veto the old campaign is reactivated, its content back in the content
				// manager, and the setter returns without raising ActiveCampaignChanged.
				if (!IxvaBexMainForm.VersionControlManager.OnCampaignLoading())
				{
					m_cActiveCampaign = old;
					if (m_cActiveCampaign != null)
					{
						m_cActiveCampaign.Activate();
						IxvaBexMainForm.App.ContentManager.InitializeCampaign(m_cActiveCampaign.Repository);
					}
					return;
				}

				if (m_cActiveCampaign != null)
				{
					m_cActiveCampaign.Activate();
				}

				// Loaded is reported after activation, and the content manager is refilled only
				// after that.
				IxvaBexMainForm.VersionControlManager.OnCampaignLoaded();

				if (m_cActiveCampaign != null)
				{
					IxvaBexMainForm.App.ContentManager.InitializeCampaign(m_cActiveCampaign.Repository);
				}

				// The load stage is shown and the event raised only when there are subscribers;
				// old may be null on a first activation.
				if (ActiveCampaignChanged != null)
				{
					LoadStage.Show("ES_LoadStage_CampaignLists");
					ActiveCampaignChanged(old, m_cActiveCampaign);
				}
			}
		}
		#endregion

		#region Construction & Initialization
		public NWN2CampaignManager()
		{
			if (Instance != null)
			{
				throw new Exception("There must only ever be one campaign manager!");
			}

			Instance = this;

			string[] arFolders = { CampaignsPath, CustomCampaignsPath };

			// Game folder first, then the user's folder, so game campaigns come first in the list.
			for (int i = 0; i < 2; i++)
			{
				if (Directory.Exists(arFolders[i]))
				{
					foreach (string sFolder in Directory.GetDirectories(arFolders[i]))
					{
						NWN2Campaign cNew = new NWN2Campaign();
						cNew.Name = Path.GetFileNameWithoutExtension(sFolder);

						cNew.Repository = new CampaignRepository(sFolder);
						Campaigns.Add(cNew);

						// A folder without a campaign file gets one written from the new object;
						// otherwise the object is filled from the file.
						if (!File.Exists(Path.Combine(cNew.Repository.DirectoryName, NWN2Campaign.CampaignFileName)))
						{
							cNew.OEISerialize();
						}
						else
						{
							cNew.OEIUnserialize();
						}

						// The collection handlers are not hooked yet, so this loop does the
						// loading and wiring that HandleCampaignAdded does later.
						AddCampaignEventHandlers(cNew);
					}
				}

				if (Directory.Exists(arFolders[i]))
				{
					// Path is set on each pass, so after the loop the watcher watches the last
					// folder that exists.
					m_cWatcher.Path = Path.GetFullPath(arFolders[i]);
					m_cWatcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite;
					// The events come on pool threads; they change the campaign list on the window thread.
					m_cWatcher.SynchronizingObject = CommonUtils.InvokeControl;
					m_cWatcher.Created += HandleFileWatcherCreatedEvent;
					m_cWatcher.Deleted += HandleFileWatcherDeletedEvent;
					m_cWatcher.Renamed += HandleFileWatcherRenamedEvent;
					m_cWatcher.IncludeSubdirectories = true;
					m_cWatcher.EnableRaisingEvents = true;
				}
			}

			// Hooked after the initial scan, so campaigns added from here on go through
			// HandleCampaignAdded.
			AddCampaignCollectionEventHandlers();
			// Goes through AddCampaignFolder, so folders already loaded above are skipped.
			ListMoreCampaigns();

			IxvaBexGeneralPreferences.GeneralPreferencesChanged += HandleGeneralPreferencesChanged;
		}
		#endregion

		public NWN2Campaign FindByFolder(string sFolder)
		{
			foreach (NWN2Campaign cCampaign in Campaigns)
			{
				// Campaigns without a repository never match.
				if (cCampaign.Repository != null && CampaignChoice.SameFolder(cCampaign.Repository.DirectoryName, sFolder))
				{
					return cCampaign;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the campaign already listed for the folder, a new one if the folder holds a
		/// campaign file, or null otherwise.
		/// </summary>
		public NWN2Campaign AddCampaignFolder(string sFolder)
		{
			NWN2Campaign cCampaign = FindByFolder(sFolder);
			if (cCampaign == null && IsCampaignFolder(sFolder))
			{
				cCampaign = NewCampaign(sFolder);
				Campaigns.Add(cCampaign);
			}
			return cCampaign;
		}

		#region Campaign Folders

		/// <summary>
		/// Gathers candidate folders from every source; duplicates and non-campaign folders are
		/// dropped by AddCampaignFolder.
		/// </summary>
		void ListMoreCampaigns()
		{
			List<string> campaigns = new List<string>();

			foreach (string sEntry in IxvaBexPreferences.Instance.General.CampaignFolderList)
			{
				campaigns.AddRange(CampaignsIn(sEntry));
			}

			string home = HomeOfModules();
			if (home != null)
			{
				campaigns.AddRange(CampaignsIn(home));
				campaigns.AddRange(CampaignsIn(Path.Combine(home, CampaignsFolderName)));
			}

			campaigns.AddRange(ModuleCampaigns.Folders());

			foreach (string sNew in campaigns)
			{
				AddCampaignFolder(sNew);
			}
		}

		/// <summary>
		/// Returns the entry itself if it holds a campaign file; otherwise it returns all its
		/// immediate subfolders, unchecked, so an entry C:\X with subfolders A and B gives C:\X\A
		/// and C:\X\B. A missing or unreadable entry gives an empty list.
		/// </summary>
		static List<string> CampaignsIn(string sEntry)
		{
			List<string> sFound = new List<string>();

			try
			{
				if (IsCampaignFolder(sEntry))
				{
					sFound.Add(sEntry);
					return sFound;
				}

				sFound.AddRange(Directory.GetDirectories(sEntry));
			}
			catch (Exception)
			{
				// Nothing to do, no campaigns here.
			}

			return sFound;
		}

		static string HomeOfModules()
		{
			try
			{
				// The parent of the normalized default module path; a bad or overlong path gives
				// null, and the caller then skips this source.
				return Path.GetDirectoryName(CampaignChoice.NormalFolder(IxvaBexPreferences.Instance.General.DefaultModulePath));
			}
			catch (Exception exception) when (exception is ArgumentException || exception is PathTooLongException)
			{
				return null;
			}
		}

		static bool IsCampaignFolder(string sFolder)
		{
			return File.Exists(Path.Combine(sFolder, NWN2Campaign.CampaignFileName));
		}

		/// <summary>
		/// Builds the campaign object only; it neither adds it to the list nor reads or writes its
		/// file.
		/// </summary>
		static NWN2Campaign NewCampaign(string sFolder)
		{
			NWN2Campaign campaign = new NWN2Campaign();
			campaign.Name = Path.GetFileNameWithoutExtension(CampaignChoice.NormalFolder(sFolder));
			campaign.Repository = new CampaignRepository(sFolder);
			return campaign;
		}

		void HandleGeneralPreferencesChanged(object sender, EventArgs args)
		{
			ListMoreCampaigns();
		}
		#endregion

		#region Campaign Management
		/// <summary>
		/// Unhooks the preferences, collection and name-change handlers.
		/// </summary>
		public void Dispose()
		{
			IxvaBexGeneralPreferences.GeneralPreferencesChanged -= HandleGeneralPreferencesChanged;

			RemoveCampaignCollectionEventHandlers();

			foreach (NWN2Campaign cCampaign in Campaigns)
			{
				RemoveCampaignEventHandlers(cCampaign);
			}
		}

		private void AddCampaignCollectionEventHandlers()
		{
			m_cCampaigns.Inserted += HandleCampaignAdded;
			m_cCampaigns.Removed += HandleCampaignRemoved;
			m_cCampaigns.Clearing += HandleCampaignsClearing;
		}

		private void RemoveCampaignCollectionEventHandlers()
		{

			m_cCampaigns.Inserted -= HandleCampaignAdded;
			m_cCampaigns.Removed -= HandleCampaignRemoved;
			m_cCampaigns.Clearing -= HandleCampaignsClearing;
		}

		private void AddCampaignEventHandlers(NWN2Campaign cCampaign)
		{
			cCampaign.NameChanged += HandleCampaignNameChanged;
		}

		private void RemoveCampaignEventHandlers(NWN2Campaign cCampaign)
		{
			cCampaign.NameChanged -= HandleCampaignNameChanged;
		}

		private void HandleCampaignAdded(OEICollectionWithEvents cList, int iIndex, object oValue)
		{
			try
			{
				// Paused so that the folder and file created below do not come back as Created
				// events.
				m_cWatcher.EnableRaisingEvents = false;
				NWN2Campaign cCampaign = oValue as NWN2Campaign;

				if (cCampaign.Repository == null)
				{
					// A campaign without a repository gets a folder named after it under the
					// user's Campaigns folder, created if needed.
					string sPath = Path.Combine(CustomCampaignsPath, cCampaign.Name);
					if (!Directory.Exists(sPath))
					{
						Directory.CreateDirectory(sPath);
					}
					cCampaign.Repository = new CampaignRepository(sPath);
				}

				if (!File.Exists(Path.Combine(cCampaign.Repository.DirectoryName, NWN2Campaign.CampaignFileName)))
				{
					cCampaign.OEISerialize();
				}
				else
				{
					cCampaign.OEIUnserialize();
				}

				AddCampaignEventHandlers(cCampaign);
			}
			finally
			{
				m_cWatcher.EnableRaisingEvents = true;
			}
		}

		private void HandleCampaignRemoved(OEICollectionWithEvents cList, int iIndex, object oValue)
		{
			try
			{
				m_cWatcher.EnableRaisingEvents = false;

				NWN2Campaign cCampaign = oValue as NWN2Campaign;

				// The repository is removed from the resource manager only if it is registered
				// there.
				if (ResourceManager.Instance.Repositories.Contains(cCampaign.Repository))
				{
					ResourceManager.Instance.RemoveRepository(cCampaign.Repository);
				}

				RemoveCampaignEventHandlers(cCampaign);
			}
			finally
			{
				m_cWatcher.EnableRaisingEvents = true;
			}
		}

		private void HandleCampaignsClearing(OEICollectionWithEvents cList)
		{
			try
			{
				m_cWatcher.EnableRaisingEvents = false;
				// Only repositories are dropped here; name-change handlers stay attached.
				foreach (NWN2Campaign cCampaign in cList)
				{
					if (ResourceManager.Instance.Repositories.Contains(cCampaign.Repository))
					{
						ResourceManager.Instance.RemoveRepository(cCampaign.Repository);
					}
				}
			}
			finally
			{
				m_cWatcher.EnableRaisingEvents = true;
			}
		}

        public void DeleteCampaign(NWN2Campaign cCampaign)
        {
            // Read before removal, because the Removed handler runs during Remove.
            string sFolder = cCampaign.Repository.DirectoryName;

            Campaigns.Remove(cCampaign);  //nuke the reference from the campaign manager
            // Campaigns outside the game folders leave the list, but their folder stays on disk.
            if (!CampaignPlace.InGameFolders(sFolder, GameCampaignsFolders))
            {
                return;
            }

            try
            {
                m_cWatcher.EnableRaisingEvents = false;
                if (Directory.Exists(sFolder))
                {
                    // Sent to the recycle bin, with only error dialogs shown.
                    FileSystem.DeleteDirectory(sFolder, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                }
            }
            finally
            {
                m_cWatcher.EnableRaisingEvents = true;
            }
        }

		private void HandleCampaignNameChanged(object sender, NameChangedEventArgs args)
		{
			NWN2Campaign campaign = sender as NWN2Campaign;
			// Nothing is moved when the folder is gone or already has the new name; the name
			// comparison ignores case.
			if (campaign == null || !Directory.Exists(campaign.Repository.DirectoryName) || IsFolderName(campaign, args.NewName))
			{
				return;
			}

			if (!CampaignPlace.InGameFolders(campaign.Repository.DirectoryName, GameCampaignsFolders))
			{
				// The old name is restored before throwing, so name and folder still agree.
				campaign.PutNameBack(args.OldName);
				throw new InvalidOperationException("This campaign's folder, " + campaign.Repository.DirectoryName + ", is not in the game's Campaigns folder, so LAMB does not rename it. Rename the folder yourself (svn move for a checkout).");
			}

			MoveCampaignFolder(campaign, args.NewName);
		}

		private static bool IsFolderName(NWN2Campaign cCampaign, string sName)
		{
			return string.Equals(Path.GetFileName(CampaignChoice.NormalFolder(cCampaign.Repository.DirectoryName)), sName, StringComparison.OrdinalIgnoreCase);
		}

		void MoveCampaignFolder(NWN2Campaign nWN2Campaign, string sNewName)
		{
			try
			{
				m_cWatcher.EnableRaisingEvents = false;

				// The new folder is a sibling of the old one: ...\Campaigns\Old renamed to New
				// becomes ...\Campaigns\New.
				string sNewPath = Path.Combine(Directory.GetParent(nWN2Campaign.Repository.DirectoryName).FullName, sNewName);

				Directory.Move(nWN2Campaign.Repository.DirectoryName, sNewPath);

				// The repository must point at the new path before the content manager is
				// re-initialized.
				nWN2Campaign.Repository.DirectoryName = sNewPath;

				//A campaign folder moved, 
				//  re-initialize the active campaign to update all of the windows.

				if (m_cActiveCampaign != null)
				{
					IxvaBexMainForm.App.ContentManager.InitializeCampaign(m_cActiveCampaign.Repository);
				}
			}
			finally
			{
				m_cWatcher.EnableRaisingEvents = true;
			}
		}

		#region File System Event Handlers

		void HandleFileWatcherCreatedEvent(object sender, FileSystemEventArgs args)
		{
			string sFolder = CampaignWatch.FolderToList(args.Name, NWN2Campaign.CampaignFileName);
			if (sFolder == null)
			{
				return;
			}

			// Cutting args.Name off the end of FullPath leaves the watched root: FullPath
			// C:\W\Saga\f with Name Saga\f leaves C:\W\, which is joined to the folder from
			// FolderToList.
			string sPath = Path.Combine(args.FullPath.Substring(0, args.FullPath.Length - args.Name.Length), sFolder);
			// Only folders holding a campaign file and not yet listed are added.
			if (IsCampaignFolder(sPath) && FindByFolder(sPath) == null)
			{
				Campaigns.Add(NewCampaign(sPath));
			}
		}

		void HandleFileWatcherDeletedEvent(object sender, FileSystemEventArgs args)
		{
			NWN2Campaign campaign = null;
			foreach (NWN2Campaign cCampaign in Campaigns)
			{
				// args.Name is relative to the watched root, so a match is a deleted entry whose
				// relative path equals a campaign's name, ignoring case.
				if (string.Compare(cCampaign.Name, args.Name, true) == 0)
				{
					campaign = cCampaign;
					break;
				}
			}

			if (campaign != null)
			{
				Campaigns.Remove(campaign);
			}
		}

		void HandleFileWatcherRenamedEvent(object sender, RenamedEventArgs args)
		{
		}

		#endregion

		#endregion
	}

	/// <summary>
	/// ToString returns Value, which is null when it was never set.
	/// </summary>
	internal struct StringStruct
	{
		public string Value;
		public override string ToString()
		{
			return Value;
		}
	}
}
