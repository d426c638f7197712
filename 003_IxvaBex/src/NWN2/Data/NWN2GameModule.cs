/*
 * Represents one game module open in the toolset and ties together its module information,
 * journal, faction data, blueprints, and areas, conversations and scripts, all held in a MODFile
 * working directory. A module is built either by the default constructor, which makes a temporary
 * module, or by the bDoNothing constructor followed by OpenModuleFile or OpenModuleDirectory. Both
 * paths wire resource and campaign events in Init. Both then make sure module.jrl and repute.fac
 * exist through InitJournalAndFactionData. OEISerialize writes each part into the working
 * directory and then has the MODFile save it. ImportResources copies another repository's
 * resources in, asking before it overwrites any, and loads them as game objects or blueprints.
 */
using IxvaBex.Data;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Factions;
using IxvaBex.NWN2.Data.Journal;
using IxvaBex.NWN2.Data.TypedCollections;
using IxvaBex.NWN2.IO;
using OEILocalization;
using DaltaVex.IO;
using DaltaVex.IO.TwoDA;
using DaltaVex.Utils;
using System;
using System.IO;

using System.Windows.Forms;


namespace IxvaBex.NWN2.Data
{
	/// <summary>
	/// NWN2GameModule - Class representation of module.ifo loaded into the toolset.
	/// </summary>
	public class NWN2GameModule : IGameModule, IOEISerializable, IDisposable, INWN2BlueprintSet, INWN2GameResourceContainer
	{
		#region Private Properties
		private string m_sName = "";										/// <summary>Name of this object</summary>
		private string m_sFileName = "";										/// <summary>Name of this object on disk</summary>
		private NWN2ModuleInformation m_cModuleInfo = new NWN2ModuleInformation(); /// <summary>Module information for this object from module.ifo</summary>
		private NWN2Journal m_cJournal = new NWN2Journal();						/// <summary>Journal data loaded from campaign or module</summary>
		private NWN2FactionData m_cFactionData = new NWN2FactionData();							/// <summary>Faction data loaded from campaign or module</summary>
		/// <summary>
		/// Holds the area, conversation and script dictionaries and the module's own directory
		/// repository, which the constructors and OEIUnserialize assign from the MODFile.
		/// </summary>
		private NWN2GameResourceContainerData m_cGRCData = new NWN2GameResourceContainerData();
		/// <summary>
		/// Blueprint collections tagged with the Module location; every INWN2BlueprintSet member of
		/// this class forwards to it.
		/// </summary>
		private NWN2BlueprintSet m_cBlueprints = new NWN2BlueprintSet(NWN2BlueprintLocationType.Module);
		/// <summary>
		/// Working file for the module. It stays null after the bDoNothing constructor until an
		/// Open method runs, and again after Dispose, so members that dereference it need one of
		/// those calls first.
		/// </summary>
		private MODFile m_cFile;
		#endregion


		#region IGameModule Public Properties

		/// <summary>
		/// Module display name; the setter below sanitises input and notifies listeners.
		/// </summary>
		public string Name
		{
			get
			{
				return m_sName;
			}
			set
			{
				// Characters that are illegal in paths are removed first. If nothing is left, the
				// assignment is ignored and no event fires.
				string sName = CommonUtils.StripIllegalPathChars(value);
				if (sName != string.Empty)
				{
					string sOldName = m_sName;
					m_sName = sName;
					if (NameChanged != null)
					{
						// The event carries both the old and the new name. It fires even when the
						// sanitised value equals the current one.
						NameChanged(this, new NameChangedEventArgs(this, sOldName, m_sName));
					}
				}
			}
		}
		#endregion

		#region INameableObject Public Properties
		/// <summary>
		/// Dirty is changed only through its property, while Modified is also set to true by
		/// resource additions, removals and renames handled in this class.
		/// </summary>
		private bool m_bDirty = false;
		private bool m_bModified = false;
		public bool Modified
		{
			get { return m_bModified; }
			set { m_bModified = value; }
		}

		private NameChangedEventHandler m_cNameChanged;
		public NameChangedEventHandler NameChanged
		{
			get { return m_cNameChanged; }
			set { m_cNameChanged = value; }
		}
		#endregion

		#region INWN2BlueprintSet Public Properties

		/// <summary>
		/// Each typed collection property, down to PlacedEffects, returns the matching collection
		/// from m_cBlueprints and keeps no state of its own.
		/// </summary>
		public NWN2BlueprintCollection Creatures { get { return m_cBlueprints.Creatures; } }

		public NWN2BlueprintCollection Doors { get { return m_cBlueprints.Doors; } }

		public NWN2BlueprintCollection Encounters { get { return m_cBlueprints.Encounters; } }

		public NWN2BlueprintCollection Items { get { return m_cBlueprints.Items; } }

		public NWN2BlueprintCollection Placeables { get { return m_cBlueprints.Placeables; } }

		public NWN2BlueprintCollection Sounds { get { return m_cBlueprints.Sounds; } }

		public NWN2BlueprintCollection StaticCameras { get { return m_cBlueprints.StaticCameras; } }

		public NWN2BlueprintCollection Stores { get { return m_cBlueprints.Stores; } }

		public NWN2BlueprintCollection Triggers { get { return m_cBlueprints.Triggers; } }

		public NWN2BlueprintCollection Waypoints { get { return m_cBlueprints.Waypoints; } }

		public NWN2BlueprintCollection Trees { get { return m_cBlueprints.Trees; } }

		public NWN2BlueprintCollection EnvironmentObjects { get { return m_cBlueprints.EnvironmentObjects; } }

		public NWN2BlueprintCollection Lights { get { return m_cBlueprints.Lights; } }

		public NWN2BlueprintCollection PlacedEffects { get { return m_cBlueprints.PlacedEffects; } }

		public object BlueprintOwner { get { return m_cBlueprints.BlueprintOwner; } set { m_cBlueprints.BlueprintOwner = value; } }

		public System.Collections.IList BlueprintCollections { get { return m_cBlueprints.BlueprintCollections; } }

		public NWN2BlueprintLocationType BlueprintLocation { get { return m_cBlueprints.BlueprintLocation; } }

		#endregion

		#region INWN2GameResourceContainer Public Properties
		public NWN2GameAreaDictionary Areas { get { return m_cGRCData.Areas; } }

		public NWN2GameConversationDictionary Conversations { get { return m_cGRCData.Conversations; } }

		public NWN2GameScriptDictionary Scripts { get { return m_cGRCData.Scripts; } }

		public DirectoryResourceRepository Repository { get { return m_cGRCData.Repository; } }

		/// <summary>
		/// With no MODFile, as after the bDoNothing constructor, this falls back to the container's
		/// repository list; otherwise the file's list is used, which OEIUnserialize passes to
		/// RescanContents and LoadBlueprints.
		/// </summary>
		public ResourceRepositoryCollection Repositories
		{
			get
			{
				if (m_cFile == null) return m_cGRCData.Repositories;
				return m_cFile.Repositories;
			}
		}

		/// <summary>
		/// Delegates to the MODFile, so it needs m_cFile to be set by the default constructor or an
		/// Open method.
		/// </summary>
		internal DirectoryResourceRepository MountFolder(string sPath)
		{
			return m_cFile.MountFolder(sPath);
		}

		/// <summary>
		/// The MODFile's directory, which is also where module.ifo, module.jrl and repute.fac are
		/// read and written.
		/// </summary>
		public string TempDirectory
		{
			get { return m_cFile.DirectoryName; }
		}

		public string FileName
		{
			get { return m_sFileName; }
			set { m_sFileName = value; }
		}
		#endregion

		#region Blueprint Properties

		public NWN2ModuleInformation ModuleInfo { get { return m_cModuleInfo; } }

		public NWN2Journal Journal { get { return m_cJournal; } }

		public NWN2FactionData FactionData { get { return m_cFactionData; } }
		#endregion

		#region File Properties

		/// <summary>
		/// Reads and writes the MODFile's location type, which OEISerialize checks to decide
		/// whether the target's parent folder must be created.
		/// </summary>
		public ModuleLocationType LocationType
		{
			get { return m_cFile.LocationType; }
			set { m_cFile.LocationType = value; }
		}

		public bool Dirty
		{
			get { return m_bDirty; }
			set { m_bDirty = value; }
		}
		#endregion

		/// <summary>
		/// Raised in OEIUnserialize once the file is opened and its contents rescanned, before
		/// module.ifo, blueprints, journal and factions are loaded.
		/// </summary>
		public event EventHandler ModuleExpanded;

		/// <summary>
		/// Creates a new temporary module in the modules directory. The steps run in order: the
		/// file and repository are set up, the name is set, events are wired, the journal and
		/// factions are created, module.ifo is written, and finally the content manager is told
		/// about the repository.
		/// </summary>
		public NWN2GameModule()
		{
			// clear twoda
			TwoDAManager.Instance.Clear();

			// init file - sets up file data
			m_cFile = new MODFile(IxvaBexMainForm.ModulesDirectory, ModuleLocationType.Temporary);
			// The `as` cast leaves Repository null if the MODFile's repository is not a
			// DirectoryResourceRepository, and InitJournalAndFactionData then skips all its work.
			m_cGRCData.Repository = m_cFile.Repository as DirectoryResourceRepository;
			FileName = m_cFile.FileName;

			// init before unserializing or else children will throw null exceptions
			Name = Path.GetFileNameWithoutExtension(FileName);

			// init events and such
			Init();

			// init journal and faction
			InitJournalAndFactionData();

			// save module information
			m_cModuleInfo.OEISerialize(Path.Combine(m_cFile.DirectoryName, "module.ifo"));

			// now inform the content manager about the new folder
			IxvaBexMainForm.App.ContentManager.InitializeModule(m_cGRCData.Repository);
		}

		/// <summary>
		/// Builds an empty shell with no MODFile, meant to be followed by OpenModuleFile or
		/// OpenModuleDirectory. InitJournalAndFactionData has an effect here only if a repository
		/// is already assigned.
		/// </summary>
		public NWN2GameModule(bool bDoNothing)
		{
			Init();

			InitJournalAndFactionData();
		}


		/// <summary>Initialize module data/events.</summary>
		private void Init()
		{
			// Subscribes once per construction; calling Init a second time would subscribe each
			// handler twice.
			m_cGRCData.ResourceAdded += HandleGameResourceAdded;
			m_cGRCData.ResourceRemoved += HandleGameResourceRemoved;
			m_cGRCData.ResourcesClearing += HandleGameResourcesCleared;
			m_cGRCData.ResourceNameChanged += HandleGameResourceNameChanged;
			m_cModuleInfo.CampaignIDChanged += HandleInfoCampaignIDChanged;

			// Gives the module information a back-reference so that it can reach its owning
			// module.
			m_cModuleInfo.Module = this;
		}


		/// <summary>
		/// Binds the journal and faction data to their "module" JRL and "repute" FAC entries in the
		/// module repository, writing fresh files first when they are absent. This runs again after
		/// each Open method's OEIUnserialize, so the entries found then belong to the newly opened
		/// module.
		/// </summary>
		private void InitJournalAndFactionData()
		{
			// init journal and faction resources.
			if (Repository != null)
			{
				// event journal.
				string sJournalFileName = System.IO.Path.Combine(Repository.DirectoryName, "module.jrl");

				IResourceEntry cJournalResource = Repository.FindResource(new OEIResRef("module"), ObleLorTypes.GetResourceType("JRL"));
				// A MissingResourceEntry counts as absent, the same as null.
				if (cJournalResource != null && !(cJournalResource is MissingResourceEntry))
				{
					m_cJournal.Resource = cJournalResource;
				}
				else
				{
					// It's time to create one
					m_cJournal.OEISerialize(sJournalFileName);
					// The new file on disk is not visible to FindResource until a
					// DirectoryResourceEntry for it is added to the repository's list.
					Repository.Resources.Add(new DirectoryResourceEntry(Path.GetFileName(sJournalFileName), Repository));

					// The entry is looked up again so that the journal holds the repository's own
					// entry object rather than the one just constructed.
					cJournalResource = Repository.FindResource(new OEIResRef("module"), ObleLorTypes.GetResourceType("JRL"));
					m_cJournal.Resource = cJournalResource;
				}

				// faction data
				string sFactionDataFileName = System.IO.Path.Combine(Repository.DirectoryName, "repute.fac");
				IResourceEntry cFactionDataResource = Repository.FindResource(new OEIResRef("repute"), ObleLorTypes.GetResourceType("FAC"));
				if (cFactionDataResource != null && !(cFactionDataResource is MissingResourceEntry))
				{
					m_cFactionData.Resource = cFactionDataResource;
				}
				else
				{
					m_cFactionData.OEISerialize(sFactionDataFileName);
					Repository.Resources.Add(new DirectoryResourceEntry(Path.GetFileName(sFactionDataFileName), Repository));

					cFactionDataResource = Repository.FindResource(new OEIResRef("repute"), ObleLorTypes.GetResourceType("FAC"));
					m_cFactionData.Resource = cFactionDataResource;
				}
				// Set on both branches, so the faction data always knows its path within the
				// current repository directory.
				m_cFactionData.Filename = sFactionDataFileName;
			}
		}


		/// <summary>
		/// Opens a packed module file. The file is created first because OEIUnserialize calls Open
		/// on it and reads from its directory.
		/// </summary>
		public void OpenModuleFile(string sFileName)
		{
			m_cFile = new MODFile(sFileName, ModuleLocationType.File);
			m_sFileName = sFileName;
			// This goes through the Name setter, so NameChanged fires here. OEIUnserialize then
			// overwrites the backing fields directly with the same values.
			Name = Path.GetFileNameWithoutExtension(sFileName);
			OEIUnserialize(sFileName);
			InitJournalAndFactionData();
		}


		/// <summary>
		/// Opens a module stored as a folder rather than a packed file.
		/// </summary>
		public void OpenModuleDirectory(string sDirectoryName)
		{
			m_cFile = new MODFile(sDirectoryName, ModuleLocationType.Directory);
			// These backing fields are written directly, so NameChanged does not fire.
			// OEIUnserialize then sets them from the directory path itself.
			m_sFileName = Path.GetDirectoryName(sDirectoryName);
			m_sName = m_sFileName;
			OEIUnserialize(sDirectoryName);
			InitJournalAndFactionData();
		}


		/// <summary>
		/// Clears the module information's hak pack list and closes the working file. Either object
		/// may be null, in which case its step is skipped.
		/// </summary>
		public void CloseModule()
		{
			if (m_cModuleInfo != null)
			{
				m_cModuleInfo.ClearHackPaks();
			}

			if (m_cFile != null)
			{
				m_cFile.Close();
			}
		}


		#region Serialization

		/// <summary>
		/// Saves the whole module under sFilename. It writes the module list, blueprints,
		/// module.ifo, journal and factions into the working directory, and only after all of these
		/// does it save the MODFile.
		/// </summary>
		public void OEISerialize(string sFilename)
		{
			// initialize object
			m_sName = Path.GetFileNameWithoutExtension(sFilename);
			// The name and path fields are updated directly, so saving under a new name does not
			// raise NameChanged.
			m_sFileName = sFilename;

			// non-existant directories kill everything, so put em back in case
			if (!Directory.Exists(m_cFile.DirectoryName))
			{
				Directory.CreateDirectory(m_cFile.DirectoryName);
			}

			// still non-existant directories kill everything, so put em back in case
			if (m_cFile.LocationType != ModuleLocationType.Directory)
			{
				// For file locations sFilename is the target file, so its parent folder must
				// exist. For directory locations the target is the folder itself.
				string sPath = Path.GetDirectoryName(sFilename);
				if (!Directory.Exists(sPath))
				{
					Directory.CreateDirectory(sPath);
				}
			}

			// Save the module list first.
			IxvaBexMainForm.App.ContentManager.SaveModuleList(Repository, true);

			// save blueprint list file.
			SaveBlueprints();

			// save the information file.
			m_cModuleInfo.OEISerialize(Path.Combine(m_cFile.DirectoryName, "module.ifo"));

			// save journal.
			m_cJournal.OEISerialize();

			// save faction data
			m_cFactionData.OEISerialize(Path.Combine(m_cFile.DirectoryName, "repute.fac"));

			// Create the ERF
			m_cFile.Save(sFilename);
		}

		/// <summary>
		/// Stream saving is not supported; only path-based saving works.
		/// </summary>
		public void OEISerialize(Stream cStream)
		{
			throw new OEIIOException(OEIIOExceptionCause.InvalidCall);
		}


		/// <summary>
		/// Loads a module from a path through the already-created MODFile, so m_cFile must be set
		/// before this is called.
		/// </summary>
		public void OEIUnserialize(string sFilename)
		{
			// initialize object
			m_sName = Path.GetFileNameWithoutExtension(sFilename);
			m_sFileName = sFilename;

			// Opening fills the working directory that every later step reads from.
			m_cFile.Open(sFilename);

			m_cGRCData.Repository = m_cFile.Repository as DirectoryResourceRepository;
			// Rescanning fills the area, conversation and script dictionaries from the
			// repositories before anything else loads.
			m_cGRCData.RescanContents(Repositories);

			// handle ModuleExpanded events
			if (ModuleExpanded != null)
			{
				// Listeners see the module after its resources are rescanned but before its
				// information, blueprints, journal and factions are loaded.
				ModuleExpanded(this, System.EventArgs.Empty);
			}

			// load the module information
			m_cModuleInfo.OEIUnserialize(Path.Combine(m_cFile.DirectoryName, "module.ifo"));

			// load blueprints from module
			LoadBlueprints(Repositories);

			// load module journal
			LoadJournal();

			// load module faction data
			m_cFactionData.OEIUnserialize(Path.Combine(m_cFile.DirectoryName, "repute.fac"));

			// now inform the content manager about the new folder.
			IxvaBexMainForm.App.ContentManager.InitializeModule(m_cGRCData.Repository);
		}

		/// <summary>
		/// Stream loading is not supported; only path-based loading works.
		/// </summary>
		public void OEIUnserialize(Stream cStream)
		{
			throw new OEIIOException(OEIIOExceptionCause.InvalidCall);
		}


		/// <summary>
		/// Reads module.jrl from the working directory, or writes an empty one and registers it
		/// when it is missing, then rebinds the journal to the repository entry.
		/// </summary>
		private void LoadJournal()
		{
			// load the journal, or create one if none exists
			string sJournalFileName = Path.Combine(m_cFile.DirectoryName, "module.jrl");
			// This checks the file on disk rather than the repository, unlike
			// InitJournalAndFactionData.
			if (File.Exists(sJournalFileName))
			{
				m_cJournal.OEIUnserialize(sJournalFileName);
			}
			else
			{
				m_cJournal.OEISerialize(sJournalFileName);
				Repository.Resources.Add(new DirectoryResourceEntry(Path.GetFileName(sJournalFileName), Repository));
			}

			// The lookup runs on both branches, so the journal's Resource always reflects the
			// repository as it stands after loading.
			IResourceEntry cJournalResource = Repository.FindResource(new OEIResRef("module"), ObleLorTypes.GetResourceType("JRL"));
			m_cJournal.Resource = cJournalResource;
		}


		#endregion

		#region File Handling

		/// <summary>Change location to be a file location, then overwrite existing module.</summary>
		public void ChangeToFileAndSave(string sFilename)
		{
			// The location type is changed before saving because OEISerialize reads it to decide
			// which folders to create.
			m_cFile.LocationType = ModuleLocationType.File;
			OEISerialize(sFilename);
		}

		/// <summary>Change location to be a directory location, then overwrite existing module.</summary>
		public void ChangeToDirectoryAndSave(string sDirectoryName)
		{
			m_cFile.LocationType = ModuleLocationType.Directory;
			OEISerialize(sDirectoryName);
		}


		/// <summary>Rename the module from current name.</summary>
		public void RenameModule(string sFilename)
		{
			// The underlying file is renamed first. The Name setter then raises NameChanged with
			// the stripped file name.
			m_cFile.Rename(sFilename);
			FileName = sFilename;
			Name = Path.GetFileNameWithoutExtension(sFilename);
		}

		public void SaveArchiveCopy(string sFilename)
		{
			// Ensures the target's parent folder exists; Directory.CreateDirectory does nothing
			// when the folder is already there.
			Directory.CreateDirectory(Path.GetDirectoryName(sFilename));
			m_cFile.SaveArchive(sFilename);
		}

		#endregion

		#region Finalizer

		/// <summary>IDispose called, call Dispose code.</summary>
		public void Dispose()
		{
			// call this overload so that children can call it too.
			Dispose(true);
		}

		/// <summary>Disposing of this object.</summary>
		public void Dispose(bool bDisposing)
		{
			// Only the managed path does any work, since there is no finalizer and no unmanaged
			// state is held here.
			if (bDisposing)
			{
				if (m_cFile != null)
				{
					// This only drops the reference. Closing the file is done by CloseModule, so
					// that should be called before Dispose when the file must be closed.
					m_cFile = null;
				}

				// no finalizer, so probably not needed.
				GC.SuppressFinalize(this);
			}
		}

		#endregion


		#region Event Handlers for Game Resources Data

		/// <summary>
		/// Renaming any area, conversation or script marks the module as modified.
		/// </summary>
		private void HandleGameResourceNameChanged(object oObject, NameChangedEventArgs eArgs)
		{
			Modified = true;
		}

		/// <summary>
		/// Runs for every resource added to the container. It sets the resource's Module
		/// back-reference and makes sure the repository lists a file for it.
		/// </summary>
		private void HandleGameResourceAdded(OEIDictionaryWithEvents cDictionary, object oKey, object oValue)
		{
			NWN2GameArea cArea = oValue as NWN2GameArea;
			NWN2GameConversation cConv = oValue as NWN2GameConversation;
			NWN2GameScript cScript = oValue as NWN2GameScript;

			if (cArea != null)
			{
				cArea.Module = this;
				// Only missing entries get a new one. For example, an area named town with no ARE
				// entry gets town.are added, while an existing entry is left alone.
				if (Repository.FindResource(new OEIResRef(cArea.Name), ObleLorTypes.GetResourceType("ARE")) is MissingResourceEntry)
				{
					Repository.Resources.Add(new DirectoryResourceEntry(string.Concat(cArea.Name, ".are"), Repository));
				}
			}
			else if (cConv != null)
			{
				cConv.Module = this;
				if (Repository.FindResource(new OEIResRef(cConv.Name), ObleLorTypes.GetResourceType("DLG")) is MissingResourceEntry)
				{
					Repository.Resources.Add(new DirectoryResourceEntry(string.Concat(cConv.Name, ".dlg"), Repository));
				}
			}
			else if (cScript != null)
			{
				cScript.Module = this;
				if (Repository.FindResource(new OEIResRef(cScript.Name), ObleLorTypes.GetResourceType("NSS")) is MissingResourceEntry)
				{
					Repository.Resources.Add(new DirectoryResourceEntry(string.Concat(cScript.Name, ".nss"), Repository));
				}
			}
			else
			{
				// Only areas, conversations and scripts are expected in the container; anything
				// else is rejected here.
				throw new Exception("unknown resource added");
			}
		}

		private void HandleGameResourceRemoved(OEIDictionaryWithEvents cDictionary, object oKey, object oValue)
		{

		}

		private void HandleGameResourcesCleared(OEIDictionaryWithEvents cDictionary)
		{

		}
		#endregion

		#region INWN2BlueprintSet Methods

		/// <summary>
		/// The blueprint methods in this region forward to m_cBlueprints without extra logic.
		/// </summary>
		public bool Contains(INWN2Blueprint cBlueprint)
		{
			return m_cBlueprints.Contains(cBlueprint);
		}

		public IxvaBex.NWN2.Data.TypedCollections.NWN2BlueprintCollection GetBlueprintCollectionForType(IxvaBex.NWN2.Data.Templates.NWN2ObjectType cType)
		{
			return m_cBlueprints.GetBlueprintCollectionForType(cType);
		}

		public IxvaBex.NWN2.Data.TypedCollections.NWN2BlueprintCollection GetBlueprintCollectionForResourceType(ushort usResourceType)
		{
			return m_cBlueprints.GetBlueprintCollectionForResourceType(usResourceType);
		}

		public IxvaBex.NWN2.Data.TypedCollections.NWN2BlueprintCollection GetBlueprintCollectionForResourceType(string sResourceType)
		{
			return m_cBlueprints.GetBlueprintCollectionForResourceType(sResourceType);
		}

		public void SaveBlueprints()
		{
			m_cBlueprints.SaveBlueprints();
		}

		public void LoadBlueprints(ResourceRepositoryCollection cRepositories)
		{
			m_cBlueprints.LoadBlueprints(cRepositories);
		}

		public void LoadBlueprint(IResourceEntry cEntry)
		{
			m_cBlueprints.LoadBlueprint(cEntry);
		}
		#endregion

		#region Resource Methods



		/// <summary>
		/// Adds an area, conversation or script to the module and returns what the container
		/// reports as added. Any other type throws before the container is touched.
		/// </summary>
		public object AddResource(object oObject)
		{
			NWN2GameArea cArea = oObject as NWN2GameArea;
			NWN2GameConversation cConv = oObject as NWN2GameConversation;
			NWN2GameScript cScript = oObject as NWN2GameScript;

			if (cArea != null)
			{
				cArea.Module = this;
			}
			else if (cConv != null)
			{
				cConv.Module = this;
			}
			else if (cScript != null)
			{
				cScript.Module = this;
			}
			else
			{
				throw new System.Exception("Invalid resource being added.");
			}

			// The back-reference is set before the container raises ResourceAdded, which
			// HandleGameResourceAdded then sets again.
			object oAdded = m_cGRCData.AddResource(oObject);
			Modified = true;
			return oAdded;
		}

		/// <summary>
		/// Removal is delegated and the module is marked modified whether or not the object was
		/// present.
		/// </summary>
		public void RemoveResource(object oObject)
		{
			m_cGRCData.RemoveResource(oObject);
			Modified = true;
		}

		public string GetTemporaryName(ModuleResourceType eType)
		{
			return m_cGRCData.GetTemporaryName(eType);
		}

		/// <summary>
		/// This is an explicit interface implementation, so it can be called only through an
		/// INWN2GameResourceContainer reference.
		/// </summary>
		string INWN2GameResourceContainer.GetTemporaryName(ModuleResourceType eType, string sBaseName)
		{
			return m_cGRCData.GetTemporaryName(eType, sBaseName);
		}

		public bool IsNameOccupied(ModuleResourceType eType, string sName)
		{
			return m_cGRCData.IsNameOccupied(eType, sName);
		}

		public void RescanContents(ResourceRepositoryCollection cRepositories)
		{
			m_cGRCData.RescanContents(cRepositories);
		}

		#endregion

		#region Blueprint Methods

		/// <summary>
		/// Removes a blueprint from the collection for its object type and removes its resource
		/// entry from that entry's repository. If no collection matches the type, nothing happens.
		/// </summary>
		public void DeleteBlueprint(INWN2Blueprint cBlueprint)
		{
			NWN2BlueprintCollection cCollection = GetBlueprintCollectionForType(cBlueprint.ObjectType);

			if (cCollection != null)
			{
				cCollection.Remove(cBlueprint);
				// Both the resource and its repository are checked, because blueprints may lack
				// either.
				if ((cBlueprint.Resource != null) && (cBlueprint.Resource.Repository != null))
					cBlueprint.Resource.Repository.Resources.Remove(cBlueprint.Resource);
			}
		}

		/// <summary>
		/// Looks up a blueprint by resref within the collection for a resource type and deletes it.
		/// An unknown type or resref does nothing.
		/// </summary>
		public void DeleteBlueprint(OEIResRef cResRef, ushort usResourceType)
		{
			NWN2BlueprintCollection cCollection = GetBlueprintCollectionForResourceType(usResourceType);

			if (cCollection != null)
			{
				INWN2Blueprint cBlueprint = cCollection[cResRef];

				if (cBlueprint != null)
				{
					DeleteBlueprint(cBlueprint);
				}
			}
		}

		#endregion

		/// <summary>
		/// Maps an ARE, DLG or NSS entry to the area, conversation or script of the same resref.
		/// Any other type returns null.
		/// </summary>
		public INWN2Exportable GetExportableForResource(DaltaVex.IO.IResourceEntry cEntry)
		{
			if (cEntry.ResourceType == ObleLorTypes.GetResourceType("ARE"))
			{
				return Areas[cEntry.ResRef.Value];
			}
			else if (cEntry.ResourceType == ObleLorTypes.GetResourceType("DLG"))
			{
				return Conversations[cEntry.ResRef.Value];
			}
			else if (cEntry.ResourceType == ObleLorTypes.GetResourceType("NSS"))
			{
				return Scripts[cEntry.ResRef.Value];
			}

			return null;
		}

		///<summary>Imports all resources of a repository into the module.</summary>
		public void ImportResources(IResourceRepository cRepo)
		{
			// Counters for the summary shown at the end; each counts the imported entries of one
			// resource type.
			int iConverstationsAdded = 0;
			int iScriptsAdded = 0;
			int iAreasAdded = 0;
			int iEnvObjAdded = 0;
			int iCreaturesAdded = 0;
			int iDoorsAdded = 0;
			int iEncountersAdded = 0;
			int iItemsAdded = 0;
			int iLightsAdded = 0;
			int iPlaceablesAdded = 0;
			int iSoundsAdded = 0;
			int iCamerasAdded = 0;
			int iStoresAdded = 0;
			int iTreesAdded = 0;
			int iTriggersAdded = 0;
			int iWaypointsAdded = 0;
			int iPlacedEffectsAdded = 0;

			// cEntriesToLoad holds the copies made in the module repository. cEntriesToVerify
			// holds the source entries the user agreed to overwrite, so that the second pass skips
			// creating duplicate objects for them.
			TORMERENGenericCollectionWithEvents<IResourceEntry> cEntriesToLoad = new TORMERENGenericCollectionWithEvents<IResourceEntry>();
			TORMERENGenericCollectionWithEvents<IResourceEntry> cEntriesToVerify = new TORMERENGenericCollectionWithEvents<IResourceEntry>();

			// The first pass finds clashes, asks the user about each, and copies every accepted
			// entry into the module repository.
			foreach (IResourceEntry cEntry in cRepo.Resources)
			{
				bool bDupeChecked = false;
				bool bDuplicate = false;
				// A clash means the same resource type and resref; this is a linear scan of the
				// module repository for each imported entry.
				foreach (IResourceEntry c in Repository.Resources)
				{
					if (c.ResourceType == cEntry.ResourceType && c.ResRef.Equals(cEntry.ResRef))
					{
						bDuplicate = true;
						break;
					}
				}

				// No is the default button, so pressing Enter keeps the existing resource and
				// skips the import.
				if (bDuplicate)
				{
					// Ask user if they want to overwrite the resource.
					if (MessageBox.Show(string.Format(RMManager.GetString(GetType(), "ES_NWN2GameModule_ImportResources_MessageBox"), cEntry.FullName),
						RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
					{
						continue;
					}
					else
					{
						// Mark this resource as ok to overwrite.
						cEntriesToVerify.Add(cEntry);
						bDupeChecked = true;
					}
				}

				// Copy the resources to the no-longer temporary folder
				DirectoryResourceEntry cNewEntry = Repository.CopyResource(cEntry) as DirectoryResourceEntry;
				// The copy, not the source entry, is queued for loading so that later steps read
				// from the module's own folder.
				cEntriesToLoad.Add(cNewEntry);

				// When an overwritten resource is one of the fourteen blueprint types, the
				// existing blueprint is deleted now so that loading the copy does not leave two.
				if (bDupeChecked)
				{
					// If it's a blueprint we may need to delete the old one
					if (cEntry.ResourceType == ObleLorTypes.GetResourceType("UTC") ||
						cEntry.ResourceType == ObleLorTypes.GetResourceType("UTD") ||
						cEntry.ResourceType == ObleLorTypes.GetResourceType("UTE") ||
						cEntry.ResourceType == ObleLorTypes.GetResourceType("UTI") ||
						cEntry.ResourceType == ObleLorTypes.GetResourceType("UTP") ||
						cEntry.ResourceType == ObleLorTypes.GetResourceType("UTS") ||
						cEntry.ResourceType == ObleLorTypes.GetResourceType("USC") ||
						cEntry.ResourceType == ObleLorTypes.GetResourceType("UTM") ||
						cEntry.ResourceType == ObleLorTypes.GetResourceType("UTT") ||
						cEntry.ResourceType == ObleLorTypes.GetResourceType("UTW") ||
						cEntry.ResourceType == ObleLorTypes.GetResourceType("UTR") ||
						cEntry.ResourceType == ObleLorTypes.GetResourceType("ULT") ||
						cEntry.ResourceType == ObleLorTypes.GetResourceType("UPE") ||
						cEntry.ResourceType == ObleLorTypes.GetResourceType("UEN"))
					{
						// Delete the blueprint from the list
						DeleteBlueprint(cEntry.ResRef, cEntry.ResourceType);
					}
				}
			}

			// now we know all the files are fine, load the blueprints and add the other resources
			foreach (DirectoryResourceEntry cEntry in cEntriesToLoad)
			{
				// The second pass builds game objects for conversations, scripts and areas and
				// loads every blueprint type except encounters.
				if (cEntry.ResourceType == ObleLorTypes.GetResourceType("DLG"))
				{
					// Duplicate check
					bool bDupeCheck = false;
					foreach (IResourceEntry c in cEntriesToVerify)
					{
						if (c.ResourceType == cEntry.ResourceType && c.ResRef.Equals(cEntry.ResRef))
						{
							bDupeCheck = true;
							break;
						}
					}
					// An object is created only for new resources; an overwritten one already has
					// its object in the module's dictionaries. AddResource also goes through
					// HandleGameResourceAdded.
					if (!bDupeCheck)
					{
						AddResource(new NWN2GameConversation(cEntry.ResRef.Value, Path.GetDirectoryName(((DirectoryResourceEntry)cEntry).Filename), Repository));
					}
					++iConverstationsAdded;
				}
				else if (cEntry.ResourceType == ObleLorTypes.GetResourceType("NSS"))
				{
					// Duplicate check
					bool bDupeCheck = false;
					foreach (IResourceEntry c in cEntriesToVerify)
					{
						if (c.ResourceType == cEntry.ResourceType && c.ResRef.Equals(cEntry.ResRef))
						{
							bDupeCheck = true;
							break;
						}
					}
					if (!bDupeCheck)
					{
						NWN2GameScript cScript = new NWN2GameScript(cEntry.ResRef.Value, Path.GetDirectoryName(((DirectoryResourceEntry)cEntry).Filename), Repository);
						AddResource(cScript);
					}
					// compile into the module so it can be found by the NWScript editor
					try { IxvaBexMainForm.Compiler.CompileFile(cEntry.ResRef.Value, Repository.DirectoryName); }
					catch (System.Exception) { }
					// The count rises whether or not a new script object was made and whether or
					// not compiling threw, since compile exceptions are caught and discarded.
					++iScriptsAdded;
				}
				else if (cEntry.ResourceType == ObleLorTypes.GetResourceType("ARE"))
				{
					// Duplicate check
					bool bDupeCheck = false;
					foreach (IResourceEntry c in cEntriesToVerify)
					{
						if (c.ResourceType == cEntry.ResourceType && c.ResRef.Equals(cEntry.ResRef))
						{
							bDupeCheck = true;
							break;
						}
					}
					if (!bDupeCheck)
					{
						NWN2GameArea cArea = new NWN2GameArea(cEntry.ResRef.Value, Path.GetDirectoryName(((DirectoryResourceEntry)cEntry).Filename), Repository);
						AddResource(cArea);
					}
					++iAreasAdded;
				}
				else if (cEntry.ResourceType == ObleLorTypes.GetResourceType("UEN"))
				{
					// Blueprints load straight from the copied entry, and each type increments its
					// own counter.
					LoadBlueprint(cEntry);
					++iEnvObjAdded;
				}
				else if (cEntry.ResourceType == ObleLorTypes.GetResourceType("UTC"))
				{
					LoadBlueprint(cEntry);
					++iCreaturesAdded;
				}
				else if (cEntry.ResourceType == ObleLorTypes.GetResourceType("UTD"))
				{
					LoadBlueprint(cEntry);
					++iDoorsAdded;
				}
				else if (cEntry.ResourceType == ObleLorTypes.GetResourceType("UTI"))
				{
					LoadBlueprint(cEntry);
					++iItemsAdded;
				}
				else if (cEntry.ResourceType == ObleLorTypes.GetResourceType("ULT"))
				{
					LoadBlueprint(cEntry);
					++iLightsAdded;
				}
				else if (cEntry.ResourceType == ObleLorTypes.GetResourceType("UTP"))
				{
					LoadBlueprint(cEntry);
					++iPlaceablesAdded;
				}
				else if (cEntry.ResourceType == ObleLorTypes.GetResourceType("UTS"))
				{
					LoadBlueprint(cEntry);
					++iSoundsAdded;
				}
				else if (cEntry.ResourceType == ObleLorTypes.GetResourceType("UTM"))
				{
					LoadBlueprint(cEntry);
					++iStoresAdded;
				}
				else if (cEntry.ResourceType == ObleLorTypes.GetResourceType("USC"))
				{
					LoadBlueprint(cEntry);
					++iCamerasAdded;
				}
				else if (cEntry.ResourceType == ObleLorTypes.GetResourceType("UTR"))
				{
					LoadBlueprint(cEntry);
					++iTreesAdded;
				}
				else if (cEntry.ResourceType == ObleLorTypes.GetResourceType("UTT"))
				{
					LoadBlueprint(cEntry);
					++iTriggersAdded;
				}
				else if (cEntry.ResourceType == ObleLorTypes.GetResourceType("UTW"))
				{
					LoadBlueprint(cEntry);
					++iWaypointsAdded;
				}
				else if (cEntry.ResourceType == ObleLorTypes.GetResourceType("UPE"))
				{
					LoadBlueprint(cEntry);
					++iPlacedEffectsAdded;
				}
			}

			// separate from above loop because we have to load blueprints before we can try to get refs for them
			foreach (IResourceEntry cEntry in cEntriesToLoad)
			{
				// Encounters load in a final pass, after every other blueprint type has loaded,
				// because loading them may need to resolve references to those blueprints.
				if (cEntry.ResourceType == ObleLorTypes.GetResourceType("UTE"))
				{
					LoadBlueprint(cEntry);
					++iEncountersAdded;
				}
			}

			// The summary has one line per type with a count above zero, each line being the count
			// followed by that type's localised label.
			string sAddResults = RMManager.GetString(GetType(), "") + "\n";

			if (iConverstationsAdded > 0)
			{
				sAddResults += iConverstationsAdded.ToString() + RMManager.GetString(GetType(), "ES_NWN2GameModule_ImportResources_Conversations") + "\n";
			}

			if (iScriptsAdded > 0)
			{
				sAddResults += iScriptsAdded.ToString() + " " + RMManager.GetString(GetType(), "ES_NWN2GameModule_ImportResources_Scripts") + "\n";
			}

			if (iAreasAdded > 0)
			{
				sAddResults += iAreasAdded.ToString() + " " + RMManager.GetString(GetType(), "ES_NWN2GameModule_ImportResources_Areas") + "\n";
			}

			if (iEnvObjAdded > 0)
			{
				sAddResults += iEnvObjAdded.ToString() + " " + RMManager.GetString(GetType(), "ES_NWN2GameModule_ImportResources_EnvObjs") + "\n";
			}

			if (iCreaturesAdded > 0)
			{
				sAddResults += iCreaturesAdded.ToString() + " " + RMManager.GetString(GetType(), "ES_NWN2GameModule_ImportResources_Creatures") + "\n";
			}
			if (iDoorsAdded > 0)
			{
				sAddResults += iDoorsAdded.ToString() + " " + RMManager.GetString(GetType(), "ES_NWN2GameModule_ImportResources_Doors") + "\n";
			}
			if (iEncountersAdded > 0)
			{
				sAddResults += iEncountersAdded.ToString() + " " + RMManager.GetString(GetType(), "ES_NWN2GameModule_ImportResources_Encounters") + "\n";
			}
			if (iItemsAdded > 0)
			{
				sAddResults += iItemsAdded.ToString() + " " + RMManager.GetString(GetType(), "ES_NWN2GameModule_ImportResources_Items") + "\n";
			}

			if (iLightsAdded > 0)
			{
				sAddResults += iLightsAdded.ToString() + " " + RMManager.GetString(GetType(), "ES_NWN2GameModule_ImportResources_Lights") + "\n";
			}
			if (iPlaceablesAdded > 0)
			{
				sAddResults += iPlaceablesAdded.ToString() + " " + RMManager.GetString(GetType(), "ES_NWN2GameModule_ImportResources_Placeables") + "\n";
			}
			if (iSoundsAdded > 0)
			{
				sAddResults += iSoundsAdded.ToString() + " " + RMManager.GetString(GetType(), "ES_NWN2GameModule_ImportResources_Sounds") + "\n";
			}
			if (iCamerasAdded > 0)
			{
				sAddResults += iCamerasAdded.ToString() + " " + RMManager.GetString(GetType(), "ES_NWN2GameModule_ImportResources_Cameras") + "\n";
			}
			if (iStoresAdded > 0)
			{
				sAddResults += iStoresAdded.ToString() + " " + RMManager.GetString(GetType(), "ES_NWN2GameModule_ImportResources_Stores") + "\n";
			}

			if (iTreesAdded > 0)
			{
				sAddResults += iTreesAdded.ToString() + " " + RMManager.GetString(GetType(), "ES_NWN2GameModule_ImportResources_Trees") + "\n";
			}
			if (iTriggersAdded > 0)
			{
				sAddResults += iTriggersAdded.ToString() + " " + RMManager.GetString(GetType(), "ES_NWN2GameModule_ImportResources_Triggers") + "\n";
			}
			if (iWaypointsAdded > 0)
			{
				sAddResults += iWaypointsAdded.ToString() + " " + RMManager.GetString(GetType(), "ES_NWN2GameModule_ImportResources_Waypoints") + "\n";
			}
			if (iPlacedEffectsAdded > 0)
			{
				sAddResults += iPlacedEffectsAdded.ToString() + " " + RMManager.GetString(GetType(), "ES_NWN2GameModule_ImportResources_PlacedEffects") + "\n";
			}

			// The summary already ends in a newline, so it is never empty here and the message box
			// is shown after every import.
			if (sAddResults != "")
				MessageBox.Show(sAddResults);
		}


		#region Event Rebroadcasting Handlers

		/// <summary>
		/// Re-raises the module information's campaign ID change with this module as the sender and
		/// empty event arguments.
		/// </summary>
		private void HandleInfoCampaignIDChanged(object sender, EventArgs args)
		{
			if (CampaignIDChanged != null)
			{
				CampaignIDChanged(this, EventArgs.Empty);
			}
		}	
		#endregion
		/// <summary>
		/// Public delegate field raised by HandleInfoCampaignIDChanged; it stays null, and nothing
		/// is raised, until a handler is assigned.
		/// </summary>
		public EventHandler CampaignIDChanged;
	}
}
