/*
 * Adds blueprint behaviour to the tree, trigger and waypoint templates through three classes with
 * the same layout. Each class keeps shared blueprint data (a comment and a template resref) plus
 * the resource entry it is stored in. It saves or loads both the template fields and that
 * blueprint data in one top-level GFF struct. OEISerialize writes that struct to a stream, a file
 * or the resource's own stream, and OEIUnserialize reads it back. CreateFromBlueprint copies an
 * existing blueprint into a newly created repository resource and writes it there at once.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;

using DaltaVex.Utils;
using DaltaVex.IO;
using DaltaVex.IO.GFF;


using OEILocalization;
using IxvaBex.NWN2.Data.Templates;

namespace IxvaBex.NWN2.Data.Blueprints
{
	//The blueprints are virtually identical to their template counterparts.  However, not all 
	//templates have blueprints associated with them.
	[Serializable]
	public class NWN2TreeBlueprint : NWN2TreeTemplate, INWN2Blueprint
	{
		//A bit of internal data that all blueprints share.
		private NWN2BlueprintData m_cBlueprintData = new NWN2BlueprintData();

		/// <summary>
		/// Stays null until assigned. ResourceName reads and writes through it without a null
		/// check, so it must be set first.
		/// </summary>
		private IResourceEntry m_cResource = null;

		/// <summary>
		/// New blueprints default to the module location. CreateFromBlueprint does not copy this
		/// value, so clones also start here.
		/// </summary>
		private NWN2BlueprintLocationType m_eBlueprintLocation = NWN2BlueprintLocationType.Module;

		#region Properties
		/// <summary>
		/// Stored in m_cBlueprintData, so it is written and read along with the other blueprint
		/// fields.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		public string Comment{ get{ return m_cBlueprintData.Comment; } set{ m_cBlueprintData.Comment = value; } }
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "IxvaBexResourceDummy_Blueprint_TemplateResRef")]
		public OEIResRef TemplateResRef{ get{ return m_cBlueprintData.TemplateResRef; } set{ m_cBlueprintData.TemplateResRef = value; } }

		[Browsable(false)]
		public IResourceEntry Resource
		{
			get{ return m_cResource; }
			// Raised on every assignment, even when the same entry is set again.
			set{ m_cResource = value; 
					if( ClassificationChanged != null )
						ClassificationChanged( this, EventArgs.Empty ); }
		}
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "IxvaBexResourceDummy_Blueprint_ResourceName")]
		public OEIResRef ResourceName
		{
			get{ return m_cResource.ResRef; }
			// Renames the existing resource entry in place rather than replacing it, then raises
			// the same change event as Resource.
			set{ m_cResource.ResRef = value;
					if( ClassificationChanged != null )
						ClassificationChanged( this, EventArgs.Empty ); }
		}
		[Browsable(false)]
		public NWN2BlueprintLocationType BlueprintLocation
		{
			get{ return m_eBlueprintLocation; }
			set{ m_eBlueprintLocation = value; }
		}
		[Browsable(false)]
		public string VersionControlName
		{
			// Falls back to the template Name when no resource is attached, for example on a
			// blueprint built with the default constructor.
			get{ if( Resource != null ) return Resource.FullName; else return Name; }
		}
		#endregion

		#region Member Functions

		public NWN2TreeBlueprint() : base()
		{

		}

		/// <summary>
		/// Runs the parameterless base constructor first, then overwrites its fields with
		/// everything read from the struct as a blueprint.
		/// </summary>
		public NWN2TreeBlueprint(GFFStruct cStruct)
		{
			LoadEverythingFromGFFStruct(cStruct, true);
		}

		#region IOEISerializable Implementation
		/// <summary>
		/// Writes into the stream of the attached resource. Any exception is shown in a message box
		/// instead of reaching the caller.
		/// </summary>
		public void OEISerialize()
		{
			try
			{
				using(Stream cStream = Resource.GetStream(true))
				{
					OEISerialize(cStream);
					// Release is called inside the using block, after saving and before the stream
					// is disposed.
					Resource.Release();
				}
			}
			catch(System.Exception e_error)
			{
				MessageBox.Show(e_error.ToString());
			}
		}
		public void OEISerialize(Stream cStream)
		{  
			string szExtension = ObleLorTypes.GetFileExtension(ResourceType);
			GFFFile cFile = new GFFFile();
			// The GFF header's file type comes from the extension for this blueprint's resource
			// type.
			cFile.FileHeader.FileType = szExtension;

			SaveEverythingIntoGFFStruct(cFile.TopLevelStruct, true);
			cFile.Save(cStream);
		}
		public void OEISerialize(string sFilename)
		{  
			// FileMode.Create replaces any existing content of the file.
			using(FileStream cStream = CommonUtils.CreateWriteStreamOverwriteReadOnly(sFilename, FileMode.Create, FileAccess.Write, FileShare.None))
			{  
				OEISerialize(cStream);
			}
		}
		public void OEIUnserialize(Stream cStream)
		{
			GFFFile cFile = new GFFFile(cStream);
			// Loads as a blueprint, so the blueprint data is read from the same top-level struct
			// as the template fields.
			LoadEverythingFromGFFStruct(cFile.TopLevelStruct, true);
		}
		public void OEIUnserialize(string sFilename)
		{  
			using(FileStream cStream = new FileStream(sFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
			{  
				OEIUnserialize(cStream);
			}
		}
		#endregion

		#region INWN2Exportable Implementation
		public ResourceEntryCollection GetResourcesToExport()
		{
			ResourceEntryCollection cResources = new ResourceEntryCollection();

			// The blueprint's own resource comes first, followed by whatever the template reports,
			// both gathered into this new collection.
			cResources.Add(Resource);
			cResources.Merge(base.GetResourcesToExport());

			return cResources;
		}
		#endregion

		#region INWN2Blueprint Implementation
		public ResourceEntryCollection GetResourcesToVersionControl()
		{
			return GetResourcesToExport();
		}
		public ResourceEntryCollection GetResourceDependencies()
		{
			ResourceEntryCollection cResources = new ResourceEntryCollection();
			
			// Only the template's dependencies are reported. Unlike the export set, the
			// blueprint's own resource is not listed here.
			cResources.Merge(base.GetResourceDependencies());

			return cResources;
		}
		#endregion

		/// <summary>
		/// The bIsBlueprint argument is not used: true is always passed to both writers. Template
		/// fields go into the struct first and the blueprint data follows, and loading mirrors that
		/// order.
		/// </summary>
		public override void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			base.SaveEverythingIntoGFFStruct(cStruct, true);
			m_cBlueprintData.SaveEverythingIntoGFFStruct(cStruct, true);
		}
		public override void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			base.LoadEverythingFromGFFStruct(cStruct, true);
			m_cBlueprintData.LoadEverythingFromGFFStruct(cStruct, true);
		}

		/// <summary>
		/// Builds a copy of cBlueprint under a new repository resource. Template fields are copied,
		/// and the blueprint data is deep-cloned so that edits to the copy's comment do not reach
		/// the source. If bNewName is true, the repository supplies a temporary resref given the
		/// source's resref and type. If it is false, the source resref is reused. The copy is saved
		/// to its new resource before being returned.
		/// </summary>
		public static NWN2TreeBlueprint CreateFromBlueprint(NWN2TreeBlueprint cBlueprint, IResourceRepository cRepository, bool bNewName)
		{
			NWN2TreeBlueprint cCloned = new NWN2TreeBlueprint();
			cCloned.CopyFromTemplate(cBlueprint);
			cCloned.m_cBlueprintData = (NWN2BlueprintData)CommonUtils.SerializationClone(cBlueprint.m_cBlueprintData);

			OEIResRef cResRef = bNewName ? cRepository.GetTempResRef(cBlueprint.Resource.ResRef, cCloned.ResourceType) : cBlueprint.Resource.ResRef;
			// Assigning Resource here also raises ClassificationChanged on the new copy.
			cCloned.Resource = cRepository.CreateResource(cResRef, cCloned.ResourceType);

			GFFFile cSaveFile = new GFFFile();
			cSaveFile.FileHeader.FileType = ObleLorTypes.GetFileExtension(cCloned.ResourceType);
			cCloned.SaveEverythingIntoGFFStruct(cSaveFile.TopLevelStruct, true);

			using(Stream cStream = cCloned.Resource.GetStream(true))
			{
				cSaveFile.Save(cStream);
				cCloned.Resource.Release();
				// Returning inside the using block still disposes the stream after Release.
				return cCloned;
			}
		}
		#endregion
	}

	//The blueprints are virtually identical to their template counterparts.  However, not all 
	//templates have blueprints associated with them.
	[Serializable]
	public class NWN2TriggerBlueprint : NWN2TriggerTemplate, INWN2Blueprint
	{
		//A bit of internal data that all blueprints share.
		private NWN2BlueprintData m_cBlueprintData = new NWN2BlueprintData();

		/// <summary>
		/// Same role as in the tree blueprint: it must be assigned before ResourceName is used.
		/// </summary>
		private IResourceEntry m_cResource = null;

		private NWN2BlueprintLocationType m_eBlueprintLocation = NWN2BlueprintLocationType.Module;

		#region Properties
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		public string Comment{ get{ return m_cBlueprintData.Comment; } set{ m_cBlueprintData.Comment = value; } }
		[OEICategory(typeof(IxvaBexResourceDummy), "Basicssarm")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "IxvaBexResourceDummy_Blueprint_TemplateResRef")]
		public OEIResRef TemplateResRef{ get{ return m_cBlueprintData.TemplateResRef; } set{ m_cBlueprintData.TemplateResRef = value; } }

		[Browsable(false)]
		public IResourceEntry Resource
		{
			get{ return m_cResource; }
			set{ m_cResource = value; 
					if( ClassificationChanged != null )
						ClassificationChanged( this, EventArgs.Empty ); }
		}
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "IxvaBexResourceDummy_Blueprint_ResourceName")]
		public OEIResRef ResourceName
		{
			get{ return m_cResource.ResRef; }
			// As with trees, the entry is renamed in place and listeners are told through
			// ClassificationChanged.
			set{ m_cResource.ResRef = value;
					if( ClassificationChanged != null )
						ClassificationChanged( this, EventArgs.Empty ); }
		}
		[Browsable(false)]
		public NWN2BlueprintLocationType BlueprintLocation
		{
			get{ return m_eBlueprintLocation; }
			set{ m_eBlueprintLocation = value; }
		}
		[Browsable(false)]
		public string VersionControlName
		{
			// Uses the resource's full name when one is attached, otherwise the trigger template's
			// Name.
			get{ if( Resource != null ) return Resource.FullName; else return Name; }
		}
		#endregion

		#region Member Functions

		public NWN2TriggerBlueprint() : base()
		{

		}

		public NWN2TriggerBlueprint(GFFStruct cStruct)
		{
			LoadEverythingFromGFFStruct(cStruct, true);
		}

		#region IOEISerializable Implementation
		public void OEISerialize()
		{
			try
			{
				// A null Resource causes an exception here, which the catch below reports in a
				// message box.
				using(Stream cStream = Resource.GetStream(true))
				{
					OEISerialize(cStream);
					Resource.Release();
				}
			}
			catch(System.Exception e_error)
			{
				MessageBox.Show(e_error.ToString());
			}
		}
		public void OEISerialize(Stream cStream)
		{  
			string szExtension = ObleLorTypes.GetFileExtension(ResourceType);
			GFFFile cFile = new GFFFile();
			cFile.FileHeader.FileType = szExtension;

			SaveEverythingIntoGFFStruct(cFile.TopLevelStruct, true);
			cFile.Save(cStream);
		}
		public void OEISerialize(string sFilename)
		{  
			using(FileStream cStream = CommonUtils.CreateWriteStreamOverwriteReadOnly(sFilename, FileMode.Create, FileAccess.Write, FileShare.None))
			{  
				OEISerialize(cStream);
			}
		}
		public void OEIUnserialize(Stream cStream)
		{
			GFFFile cFile = new GFFFile(cStream);
			// Reading and writing share one struct layout, with the template fields and the
			// blueprint data side by side in the top-level struct.
			LoadEverythingFromGFFStruct(cFile.TopLevelStruct, true);
		}
		public void OEIUnserialize(string sFilename)
		{  
			using(FileStream cStream = new FileStream(sFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
			{  
				OEIUnserialize(cStream);
			}
		}
		#endregion

		#region INWN2Exportable Implementation
		public ResourceEntryCollection GetResourcesToExport()
		{
			ResourceEntryCollection cResources = new ResourceEntryCollection();

			// The blueprint's own resource is added first, then the trigger template's exported
			// resources.
			cResources.Add(Resource);
			cResources.Merge(base.GetResourcesToExport());

			return cResources;
		}
		#endregion

		#region INWN2Blueprint Implementation
		public ResourceEntryCollection GetResourcesToVersionControl()
		{
			// Blueprints hand version control exactly what they export.
			return GetResourcesToExport();
		}
		public ResourceEntryCollection GetResourceDependencies()
		{
			ResourceEntryCollection cResources = new ResourceEntryCollection();
			
			// Dependencies come solely from the trigger template.
			cResources.Merge(base.GetResourceDependencies());

			return cResources;
		}
		#endregion

		public override void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// Template fields are written before the blueprint data, and
			// LoadEverythingFromGFFStruct reads them in the same order.
			base.SaveEverythingIntoGFFStruct(cStruct, true);
			m_cBlueprintData.SaveEverythingIntoGFFStruct(cStruct, true);
		}
		public override void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			base.LoadEverythingFromGFFStruct(cStruct, true);
			m_cBlueprintData.LoadEverythingFromGFFStruct(cStruct, true);
		}

		public static NWN2TriggerBlueprint CreateFromBlueprint(NWN2TriggerBlueprint cBlueprint, IResourceRepository cRepository, bool bNewName)
		{
			NWN2TriggerBlueprint cCloned = new NWN2TriggerBlueprint();
			cCloned.CopyFromTemplate(cBlueprint);
			cCloned.m_cBlueprintData = (NWN2BlueprintData)CommonUtils.SerializationClone(cBlueprint.m_cBlueprintData);

			// If bNewName is false, the copy's resource is created under exactly the source resref
			// and resource type.
			OEIResRef cResRef = bNewName ? cRepository.GetTempResRef(cBlueprint.Resource.ResRef, cCloned.ResourceType) : cBlueprint.Resource.ResRef;
			cCloned.Resource = cRepository.CreateResource(cResRef, cCloned.ResourceType);

			GFFFile cSaveFile = new GFFFile();
			cSaveFile.FileHeader.FileType = ObleLorTypes.GetFileExtension(cCloned.ResourceType);
			cCloned.SaveEverythingIntoGFFStruct(cSaveFile.TopLevelStruct, true);

			using(Stream cStream = cCloned.Resource.GetStream(true))
			{
				// The saved data includes the cloned comment and template resref, since
				// SaveEverythingIntoGFFStruct writes m_cBlueprintData too.
				cSaveFile.Save(cStream);
				cCloned.Resource.Release();
				return cCloned;
			}
		}
		#endregion
	}

	//The blueprints are virtually identical to their template counterparts.  However, not all 
	//templates have blueprints associated with them.
	[Serializable]
	public class NWN2WaypointBlueprint : NWN2WaypointTemplate, INWN2Blueprint
	{
		//A bit of internal data that all blueprints share.
		private NWN2BlueprintData m_cBlueprintData = new NWN2BlueprintData();

		/// <summary>
		/// Null until assigned, for example by CreateFromBlueprint.
		/// </summary>
		private IResourceEntry m_cResource = null;

		private NWN2BlueprintLocationType m_eBlueprintLocation = NWN2BlueprintLocationType.Module;

		#region Properties
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		public string Comment{ get{ return m_cBlueprintData.Comment; } set{ m_cBlueprintData.Comment = value; } }
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "IxvaBexResourceDummy_Blueprint_TemplateResRef")]
		public OEIResRef TemplateResRef{ get{ return m_cBlueprintData.TemplateResRef; } set{ m_cBlueprintData.TemplateResRef = value; } }

		[Browsable(false)]
		public IResourceEntry Resource
		{
			get{ return m_cResource; }
			// The setter notifies ClassificationChanged listeners after storing the new entry.
			set{ m_cResource = value; 
					if( ClassificationChanged != null )
						ClassificationChanged( this, EventArgs.Empty ); }
		}
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "IxvaBexResourceDummy_Blueprint_ResourceName")]
		public OEIResRef ResourceName
		{
			get{ return m_cResource.ResRef; }
			set{ m_cResource.ResRef = value;
					if( ClassificationChanged != null )
						ClassificationChanged( this, EventArgs.Empty ); }
		}
		[Browsable(false)]
		public NWN2BlueprintLocationType BlueprintLocation
		{
			get{ return m_eBlueprintLocation; }
			set{ m_eBlueprintLocation = value; }
		}
		[Browsable(false)]
		public string VersionControlName
		{
			// Same fallback as the other blueprints: the resource's full name if one is present,
			// otherwise Name.
			get{ if( Resource != null ) return Resource.FullName; else return Name; }
		}
		#endregion

		#region Member Functions

		public NWN2WaypointBlueprint() : base()
		{

		}

		/// <summary>
		/// Loads as a blueprint after the base default constructor has run.
		/// </summary>
		public NWN2WaypointBlueprint(GFFStruct cStruct)
		{
			LoadEverythingFromGFFStruct(cStruct, true);
		}

		#region IOEISerializable Implementation
		public void OEISerialize()
		{
			try
			{
				using(Stream cStream = Resource.GetStream(true))
				{
					OEISerialize(cStream);
					// The resource is released only after its data has been saved into the stream.
					Resource.Release();
				}
			}
			catch(System.Exception e_error)
			{
				MessageBox.Show(e_error.ToString());
			}
		}
		public void OEISerialize(Stream cStream)
		{  
			string szExtension = ObleLorTypes.GetFileExtension(ResourceType);
			GFFFile cFile = new GFFFile();
			cFile.FileHeader.FileType = szExtension;

			SaveEverythingIntoGFFStruct(cFile.TopLevelStruct, true);
			cFile.Save(cStream);
		}
		public void OEISerialize(string sFilename)
		{  
			// The file is created or truncated, then opened without sharing while the blueprint is
			// written.
			using(FileStream cStream = CommonUtils.CreateWriteStreamOverwriteReadOnly(sFilename, FileMode.Create, FileAccess.Write, FileShare.None))
			{  
				OEISerialize(cStream);
			}
		}
		public void OEIUnserialize(Stream cStream)
		{
			GFFFile cFile = new GFFFile(cStream);
			LoadEverythingFromGFFStruct(cFile.TopLevelStruct, true);
		}
		public void OEIUnserialize(string sFilename)
		{  
			// Opened read-only with read sharing, so other readers may keep the file open
			// meanwhile.
			using(FileStream cStream = new FileStream(sFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
			{  
				OEIUnserialize(cStream);
			}
		}
		#endregion

		#region INWN2Exportable Implementation
		public ResourceEntryCollection GetResourcesToExport()
		{
			ResourceEntryCollection cResources = new ResourceEntryCollection();

			// The export list starts with this blueprint's resource, then adds the waypoint
			// template's resources.
			cResources.Add(Resource);
			cResources.Merge(base.GetResourcesToExport());

			return cResources;
		}
		#endregion

		#region INWN2Blueprint Implementation
		public ResourceEntryCollection GetResourcesToVersionControl()
		{
			return GetResourcesToExport();
		}
		public ResourceEntryCollection GetResourceDependencies()
		{
			ResourceEntryCollection cResources = new ResourceEntryCollection();
			
			// Waypoint dependencies are only those of the template.
			cResources.Merge(base.GetResourceDependencies());

			return cResources;
		}
		#endregion

		public override void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			base.SaveEverythingIntoGFFStruct(cStruct, true);
			m_cBlueprintData.SaveEverythingIntoGFFStruct(cStruct, true);
		}
		public override void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// The flag is ignored here, and true is passed to both loaders.
			base.LoadEverythingFromGFFStruct(cStruct, true);
			m_cBlueprintData.LoadEverythingFromGFFStruct(cStruct, true);
		}

		public static NWN2WaypointBlueprint CreateFromBlueprint(NWN2WaypointBlueprint cBlueprint, IResourceRepository cRepository, bool bNewName)
		{
			NWN2WaypointBlueprint cCloned = new NWN2WaypointBlueprint();
			cCloned.CopyFromTemplate(cBlueprint);
			// Deep-cloned through serialization, so the copy and the source do not share blueprint
			// data.
			cCloned.m_cBlueprintData = (NWN2BlueprintData)CommonUtils.SerializationClone(cBlueprint.m_cBlueprintData);

			OEIResRef cResRef = bNewName ? cRepository.GetTempResRef(cBlueprint.Resource.ResRef, cCloned.ResourceType) : cBlueprint.Resource.ResRef;
			cCloned.Resource = cRepository.CreateResource(cResRef, cCloned.ResourceType);

			GFFFile cSaveFile = new GFFFile();
			cSaveFile.FileHeader.FileType = ObleLorTypes.GetFileExtension(cCloned.ResourceType);
			cCloned.SaveEverythingIntoGFFStruct(cSaveFile.TopLevelStruct, true);

			using(Stream cStream = cCloned.Resource.GetStream(true))
			{
				cSaveFile.Save(cStream);
				cCloned.Resource.Release();
				// Returns the copy only after its data has been saved and the resource released.
				return cCloned;
			}
		}
		#endregion
	}
}
