/*
 * Represents one script resource backed by an NSS entry in a resource repository, with its source
 * text kept in Data. The text is read on the first Demand and dropped when Release brings the
 * reference count back to zero; Loaded and PropertyGridObject follow that count. Renaming strips
 * illegal path characters, warns when the container already holds the name, and renames the NSS
 * entry along with any real NCS and NDB entries that share the old resref. DeleteSavedFiles
 * removes those files and entries, and the export and version-control lists are built from the
 * same entries.
 */
using System;
using System.ComponentModel;
using System.IO;
using IxvaBex.Data;

using DaltaVex.IO;
using DaltaVex.Utils;
using IxvaBex.NWN2.Data.EditStubs;
using OEILocalization;

namespace IxvaBex.NWN2.Data
{
	public class NWN2GameScript : IGameScript, IStubEditable, INWN2Exportable, INWN2FileResource
	{
		private string m_sName = string.Empty;

		private NWN2GameModule m_cModule;

		private NameChangedEventHandler m_cNameChanged;
		private IResourceEntry m_cResourceEntry;

		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.RefreshProperties(RefreshProperties.All)]
		public string Name
		{
			get
			{
				return m_sName;
			}
			set
			{
				// A value that strips to empty keeps the old name, yet NameChanged still fires
				// with identical old and new names.
				String sOldName = m_sName;
				String sNewName = CommonUtils.StripIllegalPathChars(value);
				if (sNewName != String.Empty)
				{
					if (GameResourceContainer != null)
					{
						// An occupied name only triggers a warning, and the assignment still goes
						// ahead. The constructors set no container, so they never warn.
						if (GameResourceContainer.IsNameOccupied(ModuleResourceType.Script, sNewName))
						{
							System.Windows.Forms.MessageBox.Show(RMManager.GetString(GetType(), "ES_NWN2GameScript_NameProperty_Messagebox"), RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
						}
					}

					m_sName = sNewName;
					// Cloned before any change so the NCS and NDB lookups below still use the old
					// resref.
					OEIResRef cOldResRef = (m_cResourceEntry.ResRef.Clone() as OEIResRef);
					// Compares the raw value without case, so changing only the letter case leaves
					// the entry's resref unchanged. For example, "foo" to "FOO" sets Name to "FOO"
					// while the resref stays "foo".
					if (String.Compare(value, cOldResRef.Value, true) != 0)
					{
						m_cResourceEntry.ResRef.Value = m_sName;
					}
					
					IResourceEntry cOldNCSEntry = m_cResourceEntry.Repository.FindResource(cOldResRef, ObleLorTypes.GetResourceType("NCS"));
					// FindResource can return a MissingResourceEntry placeholder, and only real
					// entries are renamed.
					if (cOldNCSEntry != null && cOldNCSEntry is MissingResourceEntry == false)
					{
						cOldNCSEntry.ResRef.Value = m_sName;
					}

					IResourceEntry cOldNDBEntry = m_cResourceEntry.Repository.FindResource(cOldResRef, ObleLorTypes.GetResourceType("NDB"));
					if (cOldNDBEntry != null && cOldNDBEntry is MissingResourceEntry == false)
					{
						cOldNDBEntry.ResRef.Value = m_sName;
					}
				}

				if (NameChanged != null)
				{
					NameChanged(this, new NameChangedEventArgs(this, sOldName, m_sName));
				}
			}
		}

		[System.ComponentModel.Browsable(false)]
		public IGameModule Module
		{
			get
			{
				return m_cModule;
			}
			set
			{
				// A value that is not an NWN2GameModule clears both the module and the container.
				m_cModule = value as NWN2GameModule;
				GameResourceContainer = m_cModule;
			}
		}

		/// <summary>
		/// Null while unloaded; Demand fills it and the final Release clears it.
		/// </summary>
		public string Data = null;

		[System.ComponentModel.Browsable(false)]
		public NameChangedEventHandler NameChanged
		{
			get
			{
				return m_cNameChanged;
			}
			set
			{
				m_cNameChanged = value;
			}
		}

		[System.NonSerialized]
		private INWN2GameResourceContainer m_cGRC = null;

		[System.ComponentModel.Browsable(false)]
		public INWN2GameResourceContainer GameResourceContainer
		{
			get
			{
				return m_cGRC;
			}
			set
			{
				m_cGRC = value;

				// A module set as the container also becomes the Module, which keeps the two
				// properties in step.
				if (m_cGRC is NWN2GameModule)
					m_cModule = m_cGRC as NWN2GameModule;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool Loaded
		{
			get
			{
				return m_iReferenceCount > 0;
			}
		}

		int m_iReferenceCount = 0;

		[System.ComponentModel.Browsable(false)]
		public object PropertyGridObject
		{
			get
			{
				// Returns a stub for editing while the text is not loaded.
				if (Loaded)
					return this;
				else
					return new NWN2GameScriptEditStub(this);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string VersionControlName
		{
			get
			{
				if( Resource != null )
					return Resource.FullName;

				return string.Empty;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public IResourceEntry Resource
		{
			get { return m_cResourceEntry; }
		}

		/// <summary>
		/// Creates the NSS entry when the file is missing and writes Data to disk, which is still
		/// null here, so an empty file is created. Otherwise it finds or creates the entry. Name is
		/// set last because its setter needs m_cResourceEntry.
		/// </summary>
		public NWN2GameScript(string sName, string sPath, IResourceRepository cRepo)
		{
			string sFilename = Path.Combine(sPath, sName + ".nss");
			if (!File.Exists(sFilename))
			{
				m_cResourceEntry = cRepo.CreateResource(new OEIResRef(sName), ObleLorTypes.GetResourceType("NSS"));
				string filename = null;
				// A directory entry knows its own file path; for other entries the path built from
				// sPath is used.
				if( m_cResourceEntry is DirectoryResourceEntry )
					filename = (m_cResourceEntry as DirectoryResourceEntry).Filename;
				else
					filename = sFilename;

				if (File.Exists(filename) == false)
					OEISerialize(filename);
			}
			else
			{
				if (null != cRepo)
				{
					m_cResourceEntry = cRepo.FindResource(new OEIResRef(sName), ObleLorTypes.GetResourceType("NSS"));
				}
				if (m_cResourceEntry == null)
				{
					m_cResourceEntry = cRepo.CreateResource(new OEIResRef(sName), ObleLorTypes.GetResourceType("NSS"));
				}
			}
			Name = sName;
		}

		public NWN2GameScript(IResourceEntry cEntry)
		{
			m_cResourceEntry = cEntry;
			// Goes through the Name setter, which also renames matching NCS and NDB entries when
			// it has to.
			Name = cEntry.ResRef.Value;
		}

		/// <summary>
		/// Deletes the NSS, NCS and NDB files and removes their repository entries, with the
		/// script's own entry removed last. Any exception is swallowed, including one from a
		/// repository that is not directory based, so the work can stop partway without notice.
		/// </summary>
		public void DeleteSavedFiles()
		{
			try
			{
				if (Resource != null)
				{
					DirectoryResourceRepository cDRR = Resource.Repository as DirectoryResourceRepository;

					string sNSSFilename = Path.Combine(cDRR.DirectoryName, Resource.FullName);
					if (File.Exists(sNSSFilename))
						File.Delete(sNSSFilename);

					// Compiled files are named from the resref, not from the entry's full name.
					string sNCSFilename = Path.Combine(cDRR.DirectoryName, Resource.ResRef.Value + ".ncs");
					if (File.Exists(sNCSFilename))
						File.Delete(sNCSFilename);

					IResourceEntry cNCSEntry = Resource.Repository.FindResource(Resource.ResRef, ObleLorTypes.GetResourceType("NCS"));
					if (cNCSEntry != null && cNCSEntry is MissingResourceEntry == false)
						Resource.Repository.Resources.Remove(cNCSEntry);

					string sNDBFilename = Path.Combine(cDRR.DirectoryName, Resource.ResRef.Value + ".ndb");
					if (File.Exists(sNDBFilename))
						File.Delete(sNDBFilename);

					IResourceEntry cNDBEntry = Resource.Repository.FindResource(m_cResourceEntry.ResRef, ObleLorTypes.GetResourceType("NDB"));
					if (cNDBEntry != null && cNDBEntry is MissingResourceEntry == false)
						Resource.Repository.Resources.Remove(cNDBEntry);
					
					Resource.Repository.Resources.Remove(Resource);
				}
			}
			catch (Exception)
			{
			}
		}

		#region IOEISerializable Members

		public void OEISerialize(string sFilename)
		{
			// FileMode.Create truncates any existing file.
			using (FileStream cStream = CommonUtils.CreateWriteStreamOverwriteReadOnly(sFilename, FileMode.Create, FileAccess.Write, FileShare.None))
			{
				OEISerialize(cStream);
				cStream.Close();
			}
		}

		public void OEISerialize(Stream cStream)
		{
			// Closing the writer also closes the caller's stream.
			StreamWriter cWriter = new StreamWriter(cStream);
			cWriter.Write(this.Data);
			cWriter.Close();
		}

		public void OEIUnserialize(string sFilename)
		{
			using (FileStream cStream = new FileStream(sFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				OEIUnserialize(cStream);
				cStream.Close();
			}
		}

		public void OEIUnserialize(Stream cStream)
		{

			// Reads the whole stream as text and closes it.
			StreamReader cReader = new StreamReader(cStream);
			Data = cReader.ReadToEnd();
			cReader.Close();
		}

		#endregion

		#region IOEISerializable Members

		/// <summary>
		/// Writes Data through the entry's write stream and releases the entry. With no entry, it
		/// shows an error box and writes nothing.
		/// </summary>
		public void OEISerialize()
		{
			if (m_cResourceEntry != null)
			{
				Stream cStream = m_cResourceEntry.GetStream(true );
				OEISerialize(cStream);
				cStream.Close();
				m_cResourceEntry.Release();
			}
			else
			{
				System.Windows.Forms.MessageBox.Show(String.Format(RMManager.GetString(GetType(),"ES_NWN2GameScript_OEISerialize_MessageBox"), Name), RMManager.GetString(GetType(),"ES_Generic_MessageBox_Caption"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		// In game, scripts are used by a lot of areas, so we need to demand-load and reference count for unloading.
		public void Demand()
		{
			// Only the demand that takes the count to 1 reads the text; later demands only count.
			// The count still rises when there is no entry.
			m_iReferenceCount++;
			if (m_cResourceEntry != null && m_iReferenceCount <= 1)
			{
				Stream cStream = m_cResourceEntry.GetStream(false);
				OEIUnserialize(cStream);
				m_cResourceEntry.Release();
			}
		}

		public void Release()
		{
			// Data is dropped only when the count reaches exactly zero.
			m_iReferenceCount--;
			if (m_iReferenceCount == 0)
				Data = null;
		}

		#endregion

		public DaltaVex.IO.ResourceEntryCollection GetResourcesToExport()
		{
			// Only the source entry is exported.
			return new ResourceEntryCollection() { m_cResourceEntry };
		}

		public DaltaVex.IO.ResourceEntryCollection GetResourcesToVersionControl()
		{
			// Version control also carries the compiled NCS and NDB entries when real ones exist.
			ResourceEntryCollection cList = GetResourcesToExport();

			IResourceRepository cRepo = m_cResourceEntry.Repository;
			if (cRepo != null )
			{
				IResourceEntry cNCSEntry = cRepo.FindResource(m_cResourceEntry.ResRef, ObleLorTypes.GetResourceType("NCS"));
				IResourceEntry cNDBEntry = cRepo.FindResource(m_cResourceEntry.ResRef, ObleLorTypes.GetResourceType("NDB"));

				if (cNCSEntry != null && cNCSEntry is MissingResourceEntry == false)
					cList.Add(cNCSEntry);
				if (cNDBEntry != null && cNDBEntry is MissingResourceEntry == false)
					cList.Add(cNDBEntry);
			}

			return cList;
		}

		public ResourceEntryCollection GetResourceDependencies()
		{
			// Scripts can't be dependent on anything
			return new ResourceEntryCollection();
		}
	}
}
