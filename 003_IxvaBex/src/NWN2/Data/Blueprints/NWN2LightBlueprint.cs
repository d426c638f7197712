using System;
using System.IO;
using DaltaVex.Utils;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using IxvaBex.NWN2.Data.Templates;


namespace IxvaBex.NWN2.Data.Blueprints
{
	/// <summary>
	/// A light preset: the light template's fields plus blueprint data (comment and source template
	/// reference), tied to the resource it is saved in.
	/// </summary>
	[Serializable]
	public class NWN2LightBlueprint : NWN2LightTemplate, INWN2Blueprint
	{
		private NWN2BlueprintData m_cBlueprintData = new NWN2BlueprintData();
		private IResourceEntry m_cResource;
		private NWN2BlueprintLocationType m_eBlueprintLocation;


		#region INWN2Blueprint Members

		/// <summary>
		/// The comment for this object
		/// </summary>
		[OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Basics")]
		public string Comment
		{
			get { return m_cBlueprintData.Comment; }
			set { m_cBlueprintData.Comment = value; }
		}

		/// <summary>
		/// The ResRef for the master template, that this blueprint is derived from
		/// </summary>
		[OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Basics")]
		[OEILocalization.OEIDescriptionAttribute(typeof(IxvaBexResourceDummy),
			"IxvaBexResourceDummy_Blueprint_TemplateResRef")]
		public OEIResRef TemplateResRef
		{
			get { return m_cBlueprintData.TemplateResRef; }
			set { m_cBlueprintData.TemplateResRef = value; }
		}

		/// <summary>
		/// The resource corresponding to this template (NWN2LightBlueprint)
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public IResourceEntry Resource
		{
			get { return m_cResource; }
			// Raises the template class's static ClassificationChanged event on every assignment,
			// including null or the same entry, with this preset as sender.
			set
			{
				m_cResource = value;
				if (NWN2LightTemplate.ClassificationChanged != null)
				{
					NWN2LightTemplate.ClassificationChanged(this, System.EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// The name of this blueprint, i.e. the ResRef of the file the blueprint came from
		/// 
		/// note: This property can not be changed to a different value if the template was loaded from erf or the default directory
		/// </summary>
		[OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Basics")]
		[OEILocalization.OEIDescriptionAttribute(typeof(IxvaBexResourceDummy),
			"IxvaBexResourceDummy_Blueprint_ResourceName")]
		public OEIResRef ResourceName
		{
			// Resource must be set first. The rename goes straight to the resource entry and
			// raises ClassificationChanged the same way the Resource setter does.
			get { return m_cResource.ResRef; }
			set
			{
				m_cResource.ResRef = value;
				if (NWN2LightTemplate.ClassificationChanged != null)
				{
					NWN2LightTemplate.ClassificationChanged(this, System.EventArgs.Empty);
				}
			}
		}

		[System.ComponentModel.Browsable(false)]
		public NWN2BlueprintLocationType BlueprintLocation
		{
			get { return m_eBlueprintLocation; }
			set { m_eBlueprintLocation = value; }
		}

		[System.ComponentModel.Browsable(false)]
		public string VersionControlName
		{
			get
			{
				// Falls back to the template Name while no resource is attached.
				if (Resource != null)
				{
					return Resource.FullName;
				}
				return Name;
			}
		}

		#endregion

		public NWN2LightBlueprint() { }

		/// <summary>
		/// Reads the struct as a blueprint, so the comment and template reference are loaded too.
		/// </summary>
		public NWN2LightBlueprint(GFFStruct cStruct)
		{
			LoadEverythingFromGFFStruct(cStruct, true);
		}

		#region IOEISerializable Members

		/// <summary>
		/// Writes to the attached resource and releases it while the stream is still open. Any
		/// exception is passed on to the caller, so a failed save is reported.
		/// </summary>
		public new void OEISerialize()
		{
			try
			{
				using (System.IO.Stream cStream = Resource.GetStream(true))
				{
					OEISerialize(cStream);
					Resource.Release();
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		public new void OEISerialize(System.IO.Stream cStream)
		{
			// The GFF header type is the file extension of this preset's resource type.
			string sType = ObleLorTypes.GetFileExtension(ResourceType);

			GFFFile cFile = new GFFFile();
			cFile.FileHeader.FileType = sType;
			this.SaveEverythingIntoGFFStruct(cFile.TopLevelStruct, true);
			cFile.Save(cStream);
		}

		public new void OEISerialize(string sFilename)
		{
			// FileMode.Create replaces the contents of an existing file.
			using (System.IO.FileStream cFileStream = CommonUtils.CreateWriteStreamOverwriteReadOnly(sFilename,
				System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None))
			{
				OEISerialize(cFileStream);
			}
		}

		public new void OEIUnserialize(System.IO.Stream cStream)
		{
			GFFFile cFile = new GFFFile(cStream);
			LoadEverythingFromGFFStruct(cFile.TopLevelStruct, true);
		}

		public new void OEIUnserialize(string sFilename)
		{
			using (FileStream theFile = new FileStream(sFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				OEIUnserialize(theFile);
			}
		}

		#endregion

		#region INWN2Exportable Members

		/// <summary>
		/// Determine the resource to export
		/// </summary>
		public new ResourceEntryCollection GetResourcesToExport()
		{
			ResourceEntryCollection cRC = new ResourceEntryCollection();
			// The preset's own resource comes first, followed by whatever the light template
			// needs.
			cRC.Add(Resource);

			// Merge in the dependencies for the template
			cRC.Merge((base.GetResourcesToExport()));

			return cRC;
		}

		/// <summary>
		/// Version control covers exactly the export set.
		/// </summary>
		public new ResourceEntryCollection GetResourcesToVersionControl()
		{
			return GetResourcesToExport();
		}

		public new ResourceEntryCollection GetResourceDependencies()
		{
			ResourceEntryCollection cRC = new ResourceEntryCollection();

			// Merge in the dependencies for the template
			cRC.Merge((base.GetResourceDependencies()));

			return cRC;
		}

		#endregion

		public override void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// Template fields and blueprint data go into the same struct, template first. The flag
			// is always passed on as true.
			base.SaveEverythingIntoGFFStruct(cStruct, true);
			m_cBlueprintData.SaveEverythingIntoGFFStruct(cStruct, true);
		}

		public override void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// Same order as saving, with the flag forced to true.
			base.LoadEverythingFromGFFStruct(cStruct, true);
			m_cBlueprintData.LoadEverythingFromGFFStruct(cStruct, true);
		}

		/// <summary>
		/// Copies a preset into a new resource in cRepository and writes it at once. With bNewName
		/// the copy gets a temporary ResRef derived from the source's ResRef; otherwise it keeps
		/// the source's ResRef.
		/// </summary>
		public static NWN2LightBlueprint CreateFromBlueprint(NWN2LightBlueprint cBlueprint, IResourceRepository cRepository,
			bool bNewName)
		{
			NWN2LightBlueprint cNewBP = new NWN2LightBlueprint();
			cNewBP.CopyFromTemplate(cBlueprint);

			// as this isn't handled by the base class
			cNewBP.m_cBlueprintData = (NWN2BlueprintData)CommonUtils.SerializationClone(cBlueprint.m_cBlueprintData);

			OEIResRef cRef = ((bNewName) ? cRepository.GetTempResRef(cBlueprint.Resource.ResRef, cNewBP.ResourceType) : cBlueprint.Resource.ResRef);
			// Going through the setter raises ClassificationChanged for the copy.
			cNewBP.Resource = cRepository.CreateResource(cRef, cNewBP.ResourceType);

			GFFFile cFile = new GFFFile();
			cFile.FileHeader.FileType = ObleLorTypes.GetFileExtension(cNewBP.ResourceType);

			cNewBP.SaveEverythingIntoGFFStruct(cFile.TopLevelStruct, true);

			using (System.IO.Stream cStream = cNewBP.Resource.GetStream(true))
			{
				cFile.Save(cStream);
				// The copy is returned only after the save, and a failed write propagates to the
				// caller.
				cNewBP.Resource.Release();

				return cNewBP;
			}
		}
	}
}
