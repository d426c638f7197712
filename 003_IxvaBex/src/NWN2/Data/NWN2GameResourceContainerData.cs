/*
 * Tracks the areas, conversations and scripts found in one directory repository, each kind in its
 * own dictionary keyed by resource name. Setting Repository moves the repository event hooks to
 * the new repository, empties the dictionaries and scans the directory again. The scan adds a
 * resource for each .ARE, .DLG or .NSS file whose name is not already present, ignoring case.
 * AddResource and RemoveResource keep each dictionary, the resource's back-reference to this
 * container and its rename subscription in step. Dictionary inserts, removals and clears, and
 * resource renames, are raised again as this object's own events.
 */
using System;
using IxvaBex.Data;
using DaltaVex.Utils;
using System.IO;
using DaltaVex.IO;
using IxvaBex.NWN2.Data.TypedCollections;
using OEILocalization;

namespace IxvaBex.NWN2.Data
{
	public class NWN2GameResourceContainerData : INWN2GameResourceContainer
	{
		/// <summary>
		/// Null until Repository is set, and Repositories wraps this single value even while it is
		/// null.
		/// </summary>
		private DirectoryResourceRepository	m_cRepository		= null;

		/// <summary>
		/// Created up front so the constructor can subscribe to their events before any repository
		/// exists.
		/// </summary>
		NWN2GameAreaDictionary				m_cAreas			= new NWN2GameAreaDictionary();
		NWN2GameConversationDictionary		m_cConversations	= new NWN2GameConversationDictionary();
		NWN2GameScriptDictionary			m_cScripts			= new NWN2GameScriptDictionary();

		#region INWN2GameResourceContainer Members

		public NWN2GameAreaDictionary Areas
		{
			get { return m_cAreas; }
		}
		public NWN2GameConversationDictionary Conversations
		{
			get { return m_cConversations; }
		}
		public NWN2GameScriptDictionary Scripts
		{
			get { return m_cScripts; }
		}
		public DirectoryResourceRepository Repository
		{
			get
			{
				return m_cRepository;
			}
			// Order matters: handlers leave the old repository before the field changes, or a
			// later clear of the old repository would still empty these dictionaries.
			set
			{
				RemoveRepositoryEventHandlers();
				m_cRepository = value;
				AddRepositoryEventHandlers();

				// Rebuilds the dictionaries from the new repository; a null repository leaves them
				// empty, because the rescan skips anything that is not a directory repository.
				PopulateContents(Repositories);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public ResourceRepositoryCollection Repositories
		{
			// Builds a new one-element collection on each read, so adding to it has no effect on
			// this container.
			get { return new ResourceRepositoryCollection(new IResourceRepository[] { m_cRepository }); }
		}

		public event NameChangedEventHandler ResourceNameChanged;
		public event OEIDictionaryWithEvents.ChangeHandler ResourceAdded;
		public event OEIDictionaryWithEvents.ChangeHandler ResourceRemoved;
		public event OEIDictionaryWithEvents.ClearHandler ResourcesClearing;

		#endregion

		public NWN2GameResourceContainerData()
		{
			// Forwards every dictionary change as this container's ResourceAdded, ResourceRemoved
			// and ResourcesClearing events.
			foreach (OEIDictionaryWithEvents cDictionary in new OEIDictionaryWithEvents[] { Areas, Conversations, Scripts })
			{
				cDictionary.Inserted += new OEIDictionaryWithEvents.ChangeHandler(HandleResourceAdded);
				cDictionary.Removed += new OEIDictionaryWithEvents.ChangeHandler(HandleResourceRemoved);
				cDictionary.Clearing += new OEIDictionaryWithEvents.ClearHandler(HandleResourcesClearing);
			}
		}

		/// <summary>
		/// The clears raise Clearing, which reaches ResourcesClearing, before the rescan adds
		/// anything back.
		/// </summary>
		private void PopulateContents(ResourceRepositoryCollection cRepositories)
		{
			Areas.Clear();
			Conversations.Clear();
			Scripts.Clear();

			RescanContents(cRepositories);
		}

		/// <summary>
		/// Only adds resources and never removes any, so stale entries stay unless PopulateContents
		/// clears first. Directory.GetFiles lists the top folder only, so subfolders are not
		/// scanned.
		/// </summary>
		public void RescanContents(ResourceRepositoryCollection cRepositories)
		{
			foreach (IResourceRepository cRepo in cRepositories)
			{
				if( cRepo is DirectoryResourceRepository )
				{
					DirectoryResourceRepository cDirRepo = cRepo as DirectoryResourceRepository;

					string[] sFilenames = Directory.GetFiles(cDirRepo.DirectoryName);
					foreach (string sFilename in sFilenames)
					{
						string sResourceName = Path.GetFileNameWithoutExtension(sFilename);
						// The extension is upper-cased, so "a.nss" and "a.NSS" both match, and
						// every other extension is ignored.
						switch (Path.GetExtension(sFilename).ToUpper())
						{
							case ".ARE":
							{
								// The continue skips to the next file when an area with this name
								// in any letter case is already held.
								if (Areas.ContainsCaseInsensitive(sResourceName))
									continue;

								NWN2GameArea cNewArea = new NWN2GameArea(sResourceName, cDirRepo.DirectoryName, cDirRepo);
								// Goes through AddResource so the new area also gets its container
								// reference and rename subscription.
								AddResource(cNewArea);
								break;
							}
							case ".DLG":
							{
								if (Conversations.ContainsCaseInsensitive(sResourceName))
									continue;

								NWN2GameConversation cNewConversation = new NWN2GameConversation(sResourceName, cDirRepo.DirectoryName, cDirRepo);
								AddResource(cNewConversation);
								break;
							}
							case ".NSS":
							{
								if (Scripts.ContainsCaseInsensitive(sResourceName))
									continue;

								NWN2GameScript cNewScript = new NWN2GameScript(sResourceName, cDirRepo.DirectoryName, cDirRepo);
								AddResource(cNewScript);
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Works out the resource kind by type tests. When the name is already taken, ignoring
		/// case, it returns the stored object instead of the argument. Null or any other type
		/// throws.
		/// </summary>
		public object AddResource(object oObject)
		{
			NWN2GameArea cArea						= oObject as NWN2GameArea;
			NWN2GameConversation cConversation		= oObject as NWN2GameConversation;
			NWN2GameScript cScript					= oObject as NWN2GameScript;

			if (cArea != null)
			{
				if (!Areas.ContainsCaseInsensitive(cArea.Name))
				{
					Areas.Add(cArea);
					// The back-reference lets the resource's Name setter check for occupied names
					// through IsNameOccupied.
					cArea.GameResourceContainer = this;
					// Renames later re-key the dictionary through HandleResourceNameChanged.
					cArea.NameChanged += new NameChangedEventHandler(HandleResourceNameChanged);
					return (cArea);
				}
				return Areas[cArea.Name];
			}
			else if (cConversation != null)
			{
				if (!Conversations.ContainsCaseInsensitive(cConversation.Name))
				{
					Conversations.Add(cConversation);
					cConversation.GameResourceContainer = this;
					cConversation.NameChanged += new NameChangedEventHandler(HandleResourceNameChanged);
					return (cConversation);
				}
				return Conversations[cConversation.Name];
			}
			else if (cScript != null)
			{
				if (!Scripts.ContainsCaseInsensitive(cScript.Name))
				{
					Scripts.Add(cScript);
					cScript.GameResourceContainer = this;
					cScript.NameChanged += new NameChangedEventHandler(HandleResourceNameChanged);
					return (cScript);
				}
				return Scripts[cScript.Name];
			}

			throw new Exception("Invalid resource being added.");
		}

		/// <summary>
		/// Does nothing if the dictionary does not hold the object. Otherwise it also deletes the
		/// resource's saved files and stops following its renames. Null or any other type throws.
		/// </summary>
		public void RemoveResource(object oObject)
		{
			NWN2GameArea cArea					= oObject as NWN2GameArea;
			NWN2GameConversation cConversation	= oObject as NWN2GameConversation;
			NWN2GameScript cScript				= oObject as NWN2GameScript;

			if (cArea != null)
			{
				if (Areas.Contains(cArea))
				{
					Areas.Remove(cArea);
					cArea.DeleteSavedFiles();
					// Removing a newly built delegate works because delegates compare equal by
					// target and method.
					cArea.NameChanged -= new NameChangedEventHandler(HandleResourceNameChanged);
				}
			}
			else if (cConversation != null)
			{
				if (Conversations.Contains(cConversation))
				{
					Conversations.Remove(cConversation);
					cConversation.DeleteSavedFiles();
					cConversation.NameChanged -= new NameChangedEventHandler(HandleResourceNameChanged);
				}
			}
			else if (cScript != null)
			{
				if (Scripts.Contains(cScript))
				{
					Scripts.Remove(cScript);
					cScript.DeleteSavedFiles();
					cScript.NameChanged -= new NameChangedEventHandler(HandleResourceNameChanged);
				}
			}
			else
				throw new Exception("Invalid resource being removed.");
		}

		/// <summary>
		/// Picks a localized base name for the kind and passes it to the numbering overload.
		/// Cutscene falls to the default branch and throws.
		/// </summary>
		public string GetTemporaryName(ModuleResourceType eType)
		{
			switch (eType)
			{
				case ModuleResourceType.Area:			{ return GetTemporaryName(eType, RMManager.GetString(GetType(), "ES_NWN2GameResourceContainerData_GetTemporaryName_MessageBox")); }
				case ModuleResourceType.Conversation:	{ return GetTemporaryName(eType, RMManager.GetString(GetType(), "ES_NWN2GameResourceContainerData_GetTemporaryName_MessageBox2")); }
				case ModuleResourceType.Script:			{ return GetTemporaryName(eType, RMManager.GetString(GetType(), "ES_NWN2GameResourceContainerData_GetTemporaryName_MessageBox3")); }
				default:								{ throw new Exception("Invalid resource type passed to GetTemporaryName()"); }
			}
		}

		/// <summary>
		/// Builds a name that is unused in the kind's dictionary, ignoring case, with a trailing
		/// number and at most 32 characters. For example, "Area9" splits into "Area" and 9 and
		/// first tries "Area10", while "Area" first tries "Area1".
		/// </summary>
		public string GetTemporaryName(ModuleResourceType eType, string sBaseName)
		{
			OEIDictionaryWithEvents cDictionary = null;
			switch (eType)
			{
				case ModuleResourceType.Area:			{ cDictionary = m_cAreas; break; }
				case ModuleResourceType.Conversation:	{ cDictionary = m_cConversations; break; }
				case ModuleResourceType.Cutscene:		{ throw new Exception("Cutscene resources are not implemented yet"); }
				case ModuleResourceType.Script:			{ cDictionary = m_cScripts; break; }
				default:								{ throw new Exception("Invalid resource type passed to GetTemporaryName()"); }
			}

			// The lazy first group lets the second group take every trailing digit, so "ab123"
			// yields "ab" and "123".
			System.Text.RegularExpressions.Match cMatches = ms_cNumbersAtEndRegex.Match(sBaseName);

			int iNumber = 1;

			if (cMatches.Success)
			{
				sBaseName = cMatches.Groups[1].Value;
				// If the digits overflow an int, TryParse sets 0, so numbering restarts at 1.
				int.TryParse(cMatches.Groups[2].Value, System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo, out iNumber);
				++iNumber;
			}

			while (iNumber < int.MaxValue)
			{
				string sNum = iNumber.ToString();
				// A 31-character base with the number "10" gives a stub of 31+2-32=1, so one base
				// character is dropped and the result is exactly 32 characters.
				int iStub = sBaseName.Length + sNum.Length - 32;
				string sPossibleName = (iStub <= 0) ? sBaseName + sNum : sBaseName.Substring(0, sBaseName.Length - iStub) + sNum;

				if (!cDictionary.ContainsCaseInsensitive(sPossibleName))
				{
					return sPossibleName;
				}

				++iNumber;
			}

			// Reached only if every number up to int.MaxValue is taken.
			return null;
		}

		/// <summary>
		/// The check ignores case, matching the check AddResource uses, so names that differ only
		/// in case count as occupied.
		/// </summary>
		public bool IsNameOccupied(ModuleResourceType eType, string sName)
		{
			OEIDictionaryWithEvents cDictionary = null;
			switch (eType)
			{
				case ModuleResourceType.Area:			{ cDictionary = m_cAreas; break; }
				case ModuleResourceType.Conversation:	{ cDictionary = m_cConversations; break; }
				case ModuleResourceType.Cutscene:		{ throw new Exception("Cutscene resources are not implemented yet"); }
				case ModuleResourceType.Script:			{ cDictionary = m_cScripts; break; }
				default:								{ throw new Exception("Invalid resource type passed to IsNameOccupied()"); }
			}

			return cDictionary.ContainsCaseInsensitive(sName);
		}

		/// <summary>
		/// Re-keys the entry in the dictionary for the item's kind, then tells outside listeners.
		/// Items of other types are only forwarded.
		/// </summary>
		private void HandleResourceNameChanged(object oObject, NameChangedEventArgs eArgs)
		{
			NWN2GameArea cArea				= eArgs.Item as NWN2GameArea;
			NWN2GameConversation cConvo		= eArgs.Item as NWN2GameConversation;
			NWN2GameScript cScript			= eArgs.Item as NWN2GameScript;

			if (cArea != null)
				Areas.Rename(eArgs.OldName, eArgs.NewName);
			else if (cConvo != null)
				Conversations.Rename(eArgs.OldName, eArgs.NewName);
			else if (cScript != null)
				Scripts.Rename(eArgs.OldName, eArgs.NewName);

			// The null checks here and in the forwarders below let events fire safely when nothing
			// is subscribed.
			if (ResourceNameChanged != null)
				ResourceNameChanged(oObject, eArgs);
		}

		private void HandleResourceAdded(OEIDictionaryWithEvents cDictionary, object key, object value)
		{
			if (ResourceAdded != null)
				ResourceAdded(cDictionary, key, value);
		}
		private void HandleResourceRemoved(OEIDictionaryWithEvents cDictionary, object key, object value)
		{
			if (ResourceRemoved != null)
				ResourceRemoved(cDictionary, key, value);
		}
		private void HandleResourcesClearing(OEIDictionaryWithEvents cDictionary)
		{
			if (ResourcesClearing != null)
				ResourcesClearing(cDictionary);
		}

		/// <summary>
		/// Reads the Repository property, so in the setter it must run after the field is assigned.
		/// Casting to ResourceRepository throws if the repository is not that type.
		/// </summary>
		private void AddRepositoryEventHandlers()
		{
			if (Repository != null)
			{
				((ResourceRepository)Repository).Resources.Inserted += new TORMERENGenericCollectionWithEvents<IResourceEntry>.ChangeHandler(HandleRepositoryResourceAdded);
				((ResourceRepository)Repository).Resources.Removed += new TORMERENGenericCollectionWithEvents<IResourceEntry>.ChangeHandler(HandleRepositoryResourceRemoved);
				((ResourceRepository)Repository).Resources.Cleared += new TORMERENGenericCollectionWithEvents<IResourceEntry>.ClearHandler(HandleRepositoryResourcesCleared);
			}
		}
		private void RemoveRepositoryEventHandlers()
		{
			if (Repository != null)
			{
				((ResourceRepository)Repository).Resources.Inserted -= new TORMERENGenericCollectionWithEvents<IResourceEntry>.ChangeHandler(HandleRepositoryResourceAdded);
				((ResourceRepository)Repository).Resources.Removed -= new TORMERENGenericCollectionWithEvents<IResourceEntry>.ChangeHandler(HandleRepositoryResourceRemoved);
				((ResourceRepository)Repository).Resources.Cleared -= new TORMERENGenericCollectionWithEvents<IResourceEntry>.ClearHandler(HandleRepositoryResourcesCleared);
			}
		}

		private void HandleRepositoryResourceAdded(TORMERENGenericCollectionWithEvents<IResourceEntry> cList, int iIndex, IResourceEntry oValue)
		{

		}
		private void HandleRepositoryResourceRemoved(TORMERENGenericCollectionWithEvents<IResourceEntry> cList, int iIndex, IResourceEntry oValue)
		{

		}
		/// <summary>
		/// A cleared repository empties all three dictionaries. Single inserts and removals in the
		/// repository leave them as they are.
		/// </summary>
		private void HandleRepositoryResourcesCleared(TORMERENGenericCollectionWithEvents<IResourceEntry> cList)
		{
			Areas.Clear();
			Conversations.Clear();
			Scripts.Clear();
		}

		/// <summary>
		/// Group 1 is the lazy prefix and group 2 the trailing digits. It is shared by all
		/// instances.
		/// </summary>
		private static System.Text.RegularExpressions.Regex ms_cNumbersAtEndRegex = new System.Text.RegularExpressions.Regex(@"(.*?)([0-9]+)$");
	}
}
