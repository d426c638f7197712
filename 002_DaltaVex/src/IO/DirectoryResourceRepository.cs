using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms; // for create with invokerequired

using DaltaVex.Utils;

namespace DaltaVex.IO
{
    /// <summary>
    /// A repository over the files of one folder, not including subfolders. A FileSystemWatcher
    /// keeps the list in step with files that are created, deleted or renamed there.
    /// </summary>
    public class DirectoryResourceRepository : ResourceRepository, IDisposable
    {
        // Properties ////////////////////////////////////////////////////////////
        public string DirectoryName
        {
            get { return m_sDirectoryName; }
            set
            {
                m_sDirectoryName = value;
                m_sName = value;
                // Setting Path on the watcher throws ArgumentException for a folder that does not
                // exist, so this setter fails before the name is used elsewhere. The full path has
                // the platform's separators: under Mono a watcher on a path with a backslash gets no
                // events, though file operations on that path work.
                m_cWatcher.Path = Path.GetFullPath(DirectoryName);
            }
        }

        // Members ///////////////////////////////////////////////////////////////
        private string m_sDirectoryName = String.Empty;

        private FileSystemWatcher m_cWatcher = new FileSystemWatcher();

        // Construction //////////////////////////////////////////////////////////
        public DirectoryResourceRepository(string sDirectoryName)
        {
            m_sName = sDirectoryName;
            DirectoryName = sDirectoryName;

            // The list is read before events are enabled below, so a change made between the two
            // steps is not seen.
            PopulateRepository();

            m_cWatcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite;
            m_cWatcher.Created += new FileSystemEventHandler(HandleFileWatcherCreatedEvent);
            m_cWatcher.Deleted += new FileSystemEventHandler(HandleFileWatcherDeletedEvent);
            m_cWatcher.Renamed += new RenamedEventHandler(HandleFileWatcherRenamedEvent);
            // The default buffer is 8192 bytes, so this gives 327,680 bytes. A larger buffer
            // lowers the chance that a burst of changes overflows it and events are lost.
            m_cWatcher.InternalBufferSize *= 40;
            // Subfolders get their own repositories through GetRecursiveRepositories.
            m_cWatcher.IncludeSubdirectories = false;
            m_cWatcher.EnableRaisingEvents = true;
        }

        // Need to implement IDisposable to prevent handle exhaustion :(, e.g. with ResourceExplorer where you
        // can close the explorer but the watcher is never killed otherwise.

        public override void Dispose()
        {
            Dispose(true);
        }

        public override void Dispose(bool bDisposing)
        {
            if (bDisposing)
            {
                // Events stop here so that handlers no longer change the list of a repository
                // being torn down.
                m_cWatcher.EnableRaisingEvents = false;
            }

            base.Dispose(bDisposing);
        }

        // Methods ///////////////////////////////////////////////////////////////
        public ResourceRepositoryCollection GetRecursiveRepositories()
        {
            ResourceRepositoryCollection cResults = new ResourceRepositoryCollection();

            AddRecursiveRepositories(DirectoryName, cResults);

            return cResults;
        }

        private void AddRecursiveRepositories(string sPath, ResourceRepositoryCollection cResults)
        {
            DirectoryResourceRepository cEntry = new DirectoryResourceRepository(sPath);
            cResults.Add(cEntry);
            // GetDirectories throws on an unreadable subfolder, which ends the whole walk.
            string[] aRepositories = Directory.GetDirectories(sPath);
            foreach (string cDirectory in aRepositories)
            {
                AddRecursiveRepositories(cDirectory, cResults);
            }
        }

        public override void PopulateRepository()
        {
            // The list is cleared first, so repeated calls rebuild it instead of adding
            // duplicates.
            Resources.Clear();

            string[] aFilenames = Directory.GetFiles(DirectoryName);
            foreach (string sFilename in aFilenames)
            {
                DirectoryResourceEntry cEntry = new DirectoryResourceEntry(Path.GetFileName(sFilename), this);

                Resources.Add(cEntry);
            }
        }

        public override IResourceEntry CreateResource(OEIResRef cName, ushort usResourceType)
        {
            // An existing entry with the same name and type is returned instead of a second one.
            // No file is created on disk here; the file appears when GetStream(true) is first
            // written.
            IResourceEntry cExisting = FindResource(cName, usResourceType);
            if (cExisting != null)
            {
                return cExisting;
            }

            DirectoryResourceEntry cNewEntry = new DirectoryResourceEntry(cName.Value + "." + ObleLorTypes.GetFileExtension(usResourceType), this);
            Resources.Add(cNewEntry);
            return cNewEntry;
        }

        public override void RenameResource(IResourceEntry cEntry, OEIResRef cOldName, ushort usOldResourceType, bool bMoveResource)
        {
            if (bMoveResource)
            {
                try
                {
                    // A failed move of an existing file is passed on to the caller, so the in-memory
                    // rename below does not take place; a resource not yet written has no file to move.
                    // Watcher renames pass false because the file has already moved.
                    File.Move(Path.Combine(DirectoryName, CommonUtils.ConvertResRefAndTypeToFilename(cOldName, usOldResourceType)), Path.Combine(DirectoryName, cEntry.FullName));
                }
                catch (System.Exception)
                {
                    if (File.Exists(Path.Combine(DirectoryName, CommonUtils.ConvertResRefAndTypeToFilename(cOldName, usOldResourceType))))
                        throw;
                }
            }

            base.RenameResource(cEntry, cOldName, usOldResourceType, bMoveResource);
        }

        public override IResourceEntry CopyResource(IResourceEntry cEntry)
        {
            return CopyResource(cEntry, cEntry.ResRef);
        }

        public override IResourceEntry CopyResource(IResourceEntry cEntry, OEIResRef cNewName)
        {
            // FileMode.Create truncates an existing target file. The copy keeps the source entry's
            // type and extension.
            string sNewFilename = Path.Combine(DirectoryName, CommonUtils.ConvertResRefAndTypeToFilename(cNewName, cEntry.ResourceType));
            using (FileStream cOutgoingStream = Utils.CommonUtils.CreateWriteStreamOverwriteReadOnly(sNewFilename, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                Stream cStream = cEntry.GetStream(false);
                BinaryWriter cWriter = new BinaryWriter(cOutgoingStream);
                BinaryReader cReader = new BinaryReader(cStream);
                cWriter.Write(cReader.ReadBytes((int)cStream.Length));

                // Returns the reference that GetStream took on the source entry.
                cEntry.Release();

                cOutgoingStream.Close();
            }
            DirectoryResourceEntry cNewEntry = new DirectoryResourceEntry(Path.GetFileName(sNewFilename), this);
            Resources.Add(cNewEntry);
            return cNewEntry;
        }

        /// <summary>
        /// Control.Invoke runs the handler on the UI thread of the control and blocks the watcher
        /// thread until it finishes.
        /// </summary>
        private static void InvokeOnWindow(Delegate cHandler, object sender, EventArgs e)
        {
            // Use static CommonUtils member, as should be running on main app thread
            // (hence,does not need its own)
            Control cWindow = Utils.CommonUtils.InvokeControl;

            try
            {
                // Only an InvalidOperationException raised while the control has no handle is
                // swallowed. Any other one propagates to the watcher thread.
                cWindow.Invoke(cHandler, new object[] { sender, e });
            }
            catch (System.ObjectDisposedException)
            {
                // The window handle has been deleted while the watcher still
                // exists: ignore.
            }
            catch (System.InvalidOperationException) when (!cWindow.IsHandleCreated)
            {
                // Invoke was called before the window's handle was created: ignore.
                // This can happen when the resource browser window is closed down
                //  whilst the enitre toolset is shutting down, as the resource
                // browser may have created the watcher (and started handling events
                // asynchronously) before getting fully initialized (hence invokenot
                // required needs to be called, and the control would have no handle yet).
            }
        }

        /// <summary>
        /// Watcher events arrive on a thread-pool thread. When an invoke control is set, the list
        /// is changed on that control's thread; otherwise it is changed on the watcher thread.
        /// </summary>
        void HandleFileWatcherCreatedEvent(object sender, FileSystemEventArgs e)
        {
            // Check to see if a FileSystemWatcher object was marshalled onto this thread,
            // if so, we don't need to "Invoke" things onto the main app thread
            if (Utils.CommonUtils.InvokeControl != null)
            {
                InvokeOnWindow(new FileSystemEventHandler(ReallyHandleFileWatcherCreatedEvent), sender, e);
            }
            else
            {
                ReallyHandleFileWatcherCreatedEvent(sender, e);
            }

        }

        void ReallyHandleFileWatcherCreatedEvent(object sender, FileSystemEventArgs e)
        {
            OEIResRef cName = new OEIResRef(System.IO.Path.GetFileNameWithoutExtension(e.Name));
            ushort us = ObleLorTypes.GetResourceType(CommonUtils.MakeResourceTypeExtension(System.IO.Path.GetExtension(e.Name)));
            IResourceEntry cEntry = FindResource(cName, us);
            // A file already registered by CreateResource, before it was written, is not added
            // twice.
            if (cEntry == null || cEntry is MissingResourceEntry)
                CreateResource(cName, us);
        }

        void HandleFileWatcherDeletedEvent(object sender, FileSystemEventArgs e)
        {
            // Check to see if a FileSystemWatcher object was marshalled onto this thread,
            // if so, we don't need to "Invoke" things onto the main app thread
            if (Utils.CommonUtils.InvokeControl != null)
            {
                InvokeOnWindow(new FileSystemEventHandler(ReallyHandleFileWatcherDeletedEvent), sender, e);
            }
            else
            {
                ReallyHandleFileWatcherDeletedEvent(sender, e);
            }
        }

        void ReallyHandleFileWatcherDeletedEvent(object sender, FileSystemEventArgs e)
        {
            OEIResRef cName = new OEIResRef(System.IO.Path.GetFileNameWithoutExtension(e.Name));
            ushort us = ObleLorTypes.GetResourceType(CommonUtils.MakeResourceTypeExtension(System.IO.Path.GetExtension(e.Name)));
            IResourceEntry cEntry = FindResource(cName, us);
            // A deleted file that has no real entry in the list is ignored.
            if (cEntry != null && !(cEntry is MissingResourceEntry))
            {
                // Take it out of the reps list
                Resources.Remove(cEntry);
            }
        }

        void HandleFileWatcherRenamedEvent(object sender, RenamedEventArgs e)
        {
            // Check to see if a FileSystemWatcher object was marshalled onto this thread,
            // if so, we don't need to "Invoke" things onto the main app thread
            if (Utils.CommonUtils.InvokeControl != null)
            {
                InvokeOnWindow(new RenamedEventHandler(ReallyHandleFileWatcherRenamedEvent), sender, e);
            }
            else
            {
                ReallyHandleFileWatcherRenamedEvent(sender, e);
            }
        }

        void ReallyHandleFileWatcherRenamedEvent(object sender, RenamedEventArgs e)
        {
            OEIResRef cOldName = new OEIResRef(System.IO.Path.GetFileNameWithoutExtension(e.OldName));
            ushort usOldResourceType = ObleLorTypes.GetResourceType(CommonUtils.MakeResourceTypeExtension(System.IO.Path.GetExtension(e.OldName)));
            IResourceEntry cEntry = FindResource(cOldName, usOldResourceType);
            if (cEntry != null && !(cEntry is MissingResourceEntry))
            {
                // Assigning ResRef raises ValueChanged before the type on the next line is
                // updated, so the entry's rename handler runs with the old type.
                cEntry.ResRef = new OEIResRef(System.IO.Path.GetFileNameWithoutExtension(e.Name));
                cEntry.ResourceType = ObleLorTypes.GetResourceType(CommonUtils.MakeResourceTypeExtension(System.IO.Path.GetExtension(e.Name)));
                // Update the ResourceManager with the new data about the resource
                RenameResource(cEntry, cOldName, usOldResourceType, false);
            }
        }
    }
}
