/*
 * Wraps an encounter template as a repository blueprint, adding a comment and template reference
 * stored in a blueprint data object, a resource entry and an in-memory location. The save and load
 * routines call the template's GFF routine and then the blueprint data's, both on one top-level
 * struct, and the OEISerialize and OEIUnserialize overloads wrap them in a GFF file.
 * CreateFromBlueprint copies an encounter blueprint onto a new resource and writes it at once.
 * Dependencies come only from the template.
 */
using System;
using System.IO;

using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;
using OEILocalization;

using System.ComponentModel;

using IxvaBex.NWN2.Data.Templates;
using System.Windows.Forms;


namespace IxvaBex.NWN2.Data.Blueprints
{
	[Serializable()]
	public class NWN2EncounterBlueprint : NWN2EncounterTemplate, INWN2Blueprint, INWN2Exportable
	{
		/// <summary>
		/// Stored in the blueprint data object, which saves and loads it alongside TemplateResRef.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		public string Comment
		{
			get
			{
				return m_cBlueprintData.Comment;
			}
			set
			{
				m_cBlueprintData.Comment = value;
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_Blueprint_TemplatesResRef")]
		public OEIResRef TemplateResRef
		{
			get
			{
				return m_cBlueprintData.TemplateResRef;
			}
			set
			{
				m_cBlueprintData.TemplateResRef = value;
			}
		}

		/// <summary>
		/// Assigning the entry raises ClassificationChanged.
		/// </summary>
		private IResourceEntry m_cResource;
		[Browsable(false)]
		public IResourceEntry Resource { get { return m_cResource; } set { m_cResource = value; if (ClassificationChanged != null) ClassificationChanged(this, EventArgs.Empty); } }

		/// <summary>
		/// Renames the backing resource and raises ClassificationChanged; Resource must be set
		/// first.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "IxvaBexResourceDummy_Blueprint_ResourceName")]
		public OEIResRef ResourceName { get { return m_cResource.ResRef; } set { m_cResource.ResRef = value; if (ClassificationChanged != null) ClassificationChanged(this, EventArgs.Empty); } }

		/// <summary>
		/// Not part of the GFF data written here.
		/// </summary>
		private NWN2BlueprintLocationType m_eBlueprintLocation;
		[Browsable(false)]
		public NWN2BlueprintLocationType BlueprintLocation { get { return m_eBlueprintLocation; } set { m_eBlueprintLocation = value; } }

		private NWN2BlueprintData m_cBlueprintData = new NWN2BlueprintData();

		/// <summary>
		/// Template Name is used while no resource is attached.
		/// </summary>
		[Browsable(false)]
		public string VersionControlName { get { return (null != Resource) ? Resource.FullName : Name; } }

		/// <summary>
		/// State comes from field initializers and the template's parameterless constructor.
		/// </summary>
		public NWN2EncounterBlueprint()
		{
		}

		/// <summary>
		/// Loads from an already parsed GFF struct.
		/// </summary>
		public NWN2EncounterBlueprint(GFFStruct cStruct)
		{
			LoadEverythingFromGFFStruct(cStruct, true);
		}

		#region IOEISerializable Members

		/// <summary>
		/// Failures while writing to the backing resource are shown in a message box, not thrown to
		/// the caller.
		/// </summary>
		public void OEISerialize()
		{
			try
			{
				using (Stream cWriteStream = Resource.GetStream(true))
				{
					OEISerialize(cWriteStream);
					Resource.Release();
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.ToString());
			}
		}

		/// <summary>
		/// Sets the header's file type from ResourceType, fills the top-level struct, then saves.
		/// </summary>
		public void OEISerialize(Stream cStream)
		{
			string sFileExtension = ObleLorTypes.GetFileExtension(ResourceType);
			GFFFile cFile = new GFFFile();
			cFile.FileHeader.FileType = sFileExtension;
			SaveEverythingIntoGFFStruct(cFile.TopLevelStruct, true);
			cFile.Save(cStream);
		}

		public void OEISerialize(String sFilename)
		{
			// Creates or truncates the target file before writing.
			using (FileStream cStream = DaltaVex.Utils.CommonUtils.CreateWriteStreamOverwriteReadOnly(sFilename, FileMode.Create, FileAccess.Write, FileShare.None))
			{
				OEISerialize(cStream);
			}
		}

		public void OEIUnserialize(Stream cStream)
		{
			GFFFile cFile = new GFFFile(cStream);
			LoadEverythingFromGFFStruct(cFile.TopLevelStruct, true);
		}

		public void OEIUnserialize(String sFilename)
		{
			using (FileStream cStream = new FileStream(sFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				OEIUnserialize(cStream);
			}
		}

		#endregion
		#region INWN2Exportable Members
		/// <summary>
		/// The blueprint's own resource is listed before the template's.
		/// </summary>
		public ResourceEntryCollection GetResourcesToExport()
		{
			ResourceEntryCollection resourcesToExport = new ResourceEntryCollection();

			resourcesToExport.Add(this.Resource);
			resourcesToExport.Merge(base.GetResourcesToExport());

			return resourcesToExport;
		}

		/// <summary>
		/// Same set as export.
		/// </summary>
		public ResourceEntryCollection GetResourcesToVersionControl()
		{
			return GetResourcesToExport();
		}

		/// <summary>
		/// Returns only what the template reports as dependencies.
		/// </summary>
		public ResourceEntryCollection GetResourceDependencies()
		{
			ResourceEntryCollection dependencies = new ResourceEntryCollection();

			dependencies.Merge(base.GetResourceDependencies());

			return dependencies;
		}
		#endregion

		#region Serialization Methods

		/// <summary>
		/// The flag is ignored; true is passed on, and template fields precede blueprint data.
		/// </summary>
		public override void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			base.SaveEverythingIntoGFFStruct(cStruct, true);
			m_cBlueprintData.SaveEverythingIntoGFFStruct(cStruct, true);

		}

		/// <summary>
		/// The input <paramref name="cStruct"/> has the fields of this class in it, in their native (W:NN:EE) GFF
		/// struct format rather than in separate streams.
		/// </summary>
		public override void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// Reads in the same order the save writes.
			base.LoadEverythingFromGFFStruct(cStruct, true);
			m_cBlueprintData.LoadEverythingFromGFFStruct(cStruct, true);
		}
		#endregion

		#region Blueprint Creation
		/// <summary>
		/// Template fields copy through CopyFromTemplate and blueprint data through a serialization
		/// clone. bNewName chooses between a temporary ResRef from the repository and the source's
		/// own ResRef; the new resource is written before the copy is returned.
		/// </summary>
		public static NWN2EncounterBlueprint CreateFromBlueprint(NWN2EncounterBlueprint cBlueprint, IResourceRepository cRepository, bool bNewName)
		{
			NWN2EncounterBlueprint cNewBlueprint = new NWN2EncounterBlueprint();

			cNewBlueprint.CopyFromTemplate(cBlueprint);

			cNewBlueprint.m_cBlueprintData = (NWN2BlueprintData)DaltaVex.Utils.CommonUtils.SerializationClone(cBlueprint.m_cBlueprintData);

			OEIResRef cResRef = (bNewName) ? cRepository.GetTempResRef(cBlueprint.Resource.ResRef, cNewBlueprint.ResourceType) : cBlueprint.Resource.ResRef;

			cNewBlueprint.Resource = cRepository.CreateResource(cResRef, cNewBlueprint.ResourceType);

			GFFFile cFile = new GFFFile();
			cFile.FileHeader.FileType = ObleLorTypes.GetFileExtension(cNewBlueprint.ResourceType);
			cNewBlueprint.SaveEverythingIntoGFFStruct(cFile.TopLevelStruct, true);

			// No exception handling here, so a failed write reaches the caller.
			using (Stream cWriteStream = cNewBlueprint.Resource.GetStream(true))
			{
				cFile.Save(cWriteStream);
				cNewBlueprint.Resource.Release();

				return cNewBlueprint;
			}
		}
		#endregion
	}
}
