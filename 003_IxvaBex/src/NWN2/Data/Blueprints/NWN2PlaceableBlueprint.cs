/*
 * Wraps a placeable template as a blueprint by adding a comment, a master-template ResRef, a
 * location, a repository resource entry and an inventory of blueprint items, all stored as one GFF
 * file. Saving writes the base template fields, then the blueprint data, then an ItemList of item
 * structs into the same top-level struct, and loading reads them back in that order. Every
 * serialize, unserialize and copy path ends in those two methods. The dependency list also pulls
 * in each inventory item's resource and whatever the module's exportable for that item reports.
 * Assigning Resource or ResourceName raises the template's static ClassificationChanged event.
 */
using System;
using System.IO;
using DaltaVex.Utils;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using IxvaBex.NWN2.Data.Templates;

namespace IxvaBex.NWN2.Data.Blueprints
{
	[Serializable]
	public class NWN2PlaceableBlueprint : NWN2PlaceableTemplate, INWN2Blueprint
	{
		/// <summary>
		/// Holds the blueprint-only fields. The initializer runs before the GFFStruct constructor
		/// body, so it exists when loading starts.
		/// </summary>
		private NWN2BlueprintData m_cBlueprintData = new NWN2BlueprintData();
		/// <summary>
		/// Ordered inventory. Its position in the collection becomes each saved struct's
		/// StructType.
		/// </summary>
		private NWN2BlueprintInventoryItemCollection m_cInventoryItems = new NWN2BlueprintInventoryItemCollection();
		/// <summary>
		/// Repository entry backing this blueprint. It is null until assigned, and ResourceName,
		/// the parameterless OEISerialize and the export lists read it.
		/// </summary>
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
		/// The resource corresponding to this template (NWN2PlaceableBlueprint)
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public IResourceEntry Resource
		{
			get { return m_cResource; }
			set
			{
				// Raised on every assignment, even of the same entry. With no subscribers, the
				// null check skips it.
				m_cResource = value;
				if (NWN2PlaceableTemplate.ClassificationChanged != null)
				{
					NWN2PlaceableTemplate.ClassificationChanged(this, System.EventArgs.Empty);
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
			// No null check, so Resource must be attached before this is used.
			get { return m_cResource.ResRef; }
			set
			{
				m_cResource.ResRef = value;
				if (NWN2PlaceableTemplate.ClassificationChanged != null)
				{
					NWN2PlaceableTemplate.ClassificationChanged(this, System.EventArgs.Empty);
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
				// Falls back to the template's Name when no resource is attached.
				if (Resource != null)
				{
					return Resource.FullName;
				}
				return Name;
			}
		}

		#endregion

		/// <summary>
		/// The placeable's inventory
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[OEILocalization.OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Behavior")]
		public NWN2BlueprintInventoryItemCollection Inventory
		{
			get { return m_cInventoryItems; }
			set
			{
				// InventorySize only grows here. For example, size 10 with a new 14-item
				// collection becomes 14, but with 3 items it stays 10. The count is cast to Int16.
				InventorySize = (Int16)Math.Max(InventorySize, value.Count);
				m_cInventoryItems = value;
			}
		}

		public NWN2PlaceableBlueprint() { }

		public NWN2PlaceableBlueprint(GFFStruct cStruct)
		{
			// Resource stays null after this constructor.
			LoadEverythingFromGFFStruct(cStruct, true);
		}


		#region IOEISerializable Members

		public new void OEISerialize()
		{
			try
			{
				// Release runs while the stream is open; the using block disposes it afterwards.
				using (System.IO.Stream cStream = Resource.GetStream(true))
				{
					OEISerialize(cStream);
					Resource.Release();
				}
			}
			catch (Exception e)
			{
				// Errors are shown as text in a message box and not rethrown, so the caller sees a
				// normal return.
				System.Windows.Forms.MessageBox.Show(e.ToString());
			}
		}

		public new void OEISerialize(System.IO.Stream cStream)
		{
			// The GFF header's file type is the extension for the template's ResourceType.
			string sType = ObleLorTypes.GetFileExtension(ResourceType);

			GFFFile cFile = new GFFFile();
			cFile.FileHeader.FileType = sType;
			this.SaveEverythingIntoGFFStruct(cFile.TopLevelStruct, true);
			cFile.Save(cStream);
		}

		public new void OEISerialize(string sFilename)
		{
			// The using block disposes the file stream after the GFF is written.
			using (System.IO.FileStream cFileStream = CommonUtils.CreateWriteStreamOverwriteReadOnly(sFilename,
				System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None))
			{
				OEISerialize(cFileStream);
			}
		}

		public new void OEIUnserialize(System.IO.Stream cStream)
		{
			GFFFile cFile = new GFFFile(cStream);
			// Reads into this instance, so Resource and BlueprintLocation are left as they were.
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
			// Own resource first, then the base template's export set is merged in.
			cRC.Add(Resource);

			// Merge in the dependencies for the template
			cRC.Merge((base.GetResourcesToExport()));

			return cRC;
		}

		public new ResourceEntryCollection GetResourcesToVersionControl()
		{
			// Version control gets the same set as export.
			return GetResourcesToExport();
		}

		public new ResourceEntryCollection GetResourceDependencies()
		{
			ResourceEntryCollection cRC = new ResourceEntryCollection();

			// Merge in the dependencies for the template
			cRC.Merge((base.GetResourceDependencies()));

			// Each inventory item's resource is added only if not already present, so an item that
			// appears twice is listed once.
			foreach (NWN2BlueprintInventoryItem cItem in Inventory)
			{
				if (!cRC.Contains(cItem.Item))
				{
					cRC.Add(cItem.Item);
				}

				// Uses the static IxvaBexMainForm.App.Module. An item with no exportable there
				// contributes only its own resource; otherwise its dependencies and export set are
				// merged as well.
				INWN2Exportable cExp = IxvaBexMainForm.App.Module.GetExportableForResource(cItem.Item);
				if (cExp != null)
				{
					cRC.Merge(cExp.GetResourceDependencies());
					cRC.Merge(cExp.GetResourcesToExport());
				}
			}

			return cRC;
		}

		#endregion

		#region NWN2PlaceableTemplate overrides
		/// <summary>
		/// Empty override, so a blueprint does none of the base template's scale handling.
		/// </summary>
		public override void HandleScaleChanged(System.Numerics.Vector3 cOldScale)
		{
		}

		/// <summary>
		/// Empty override, so no hook points are updated for a blueprint, whatever bCreateDoors is.
		/// </summary>
		public override void UpdateHookPoints(bool bCreateDoors)
		{
		}
		#endregion

		public override void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// Passes true whatever bIsBlueprint says, and writes base fields before the blueprint
			// data, matching the load order.
			base.SaveEverythingIntoGFFStruct(cStruct, true);
			m_cBlueprintData.SaveEverythingIntoGFFStruct(cStruct, true);

			// inventory list
			GFFList cInventory = new GFFList();
			// With three items, the structs get StructType 0, 1 and 2 in current collection order.
			for (int i = 0; i < m_cInventoryItems.Count; ++i)
			{
				NWN2BlueprintInventoryItem cItem = m_cInventoryItems[i];

				GFFStruct cItemStruct = new GFFStruct();
				cItem.SaveToStruct(cItemStruct);

				// update the index right before adding - if someone uses RemoveAt() then we're getting in a different order
				// or the placeables
				cItemStruct.StructType = (uint)i;

				cInventory.StructList.Add(cItemStruct);
			}
			// The field name must match the one LoadEverythingFromGFFStruct reads.
			cStruct.Fields.Add(GFFField.CreateGFFField("ItemList", cInventory));
		}

		public override void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			base.LoadEverythingFromGFFStruct(cStruct, true);
			m_cBlueprintData.LoadEverythingFromGFFStruct(cStruct, true);
			// Clearing first keeps a repeated load from appending to items already present.
			m_cInventoryItems.Clear();
			// Items are rebuilt in list order; the saved StructType is not read back.
			foreach (GFFStruct cItemStruct in cStruct.GetListSafe("ItemList").StructList)
			{
				NWN2BlueprintInventoryItem cItem = new NWN2BlueprintInventoryItem();
				cItem.LoadFromGFFStruct(cItemStruct);
				m_cInventoryItems.Add(cItem);
			}
		}

		public static NWN2PlaceableBlueprint CreateFromBlueprint(NWN2PlaceableBlueprint cBlueprint, IResourceRepository cRepository, bool bNewName)
		{
			NWN2PlaceableBlueprint cNewBP = new NWN2PlaceableBlueprint();
			cNewBP.CopyFromTemplate(cBlueprint);

			// as this isn't handled by the base class
			cNewBP.m_cBlueprintData = (NWN2BlueprintData)CommonUtils.SerializationClone(cBlueprint.m_cBlueprintData);
			// The inventory is taken from SerializationClone of the source collection, as with the
			// blueprint data above.
			cNewBP.m_cInventoryItems = (NWN2BlueprintInventoryItemCollection)CommonUtils.SerializationClone(cBlueprint.m_cInventoryItems);

			// With bNewName, the repository derives a temp ResRef from the source's name and type;
			// otherwise the source ResRef is reused. Either way the source must have a Resource.
			OEIResRef cRef = ((bNewName) ? cRepository.GetTempResRef(cBlueprint.Resource.ResRef, cNewBP.ResourceType) : cBlueprint.Resource.ResRef);
			// Assigning Resource raises ClassificationChanged for the new blueprint.
			cNewBP.Resource = cRepository.CreateResource(cRef, cNewBP.ResourceType);

			GFFFile cFile = new GFFFile();
			cFile.FileHeader.FileType = ObleLorTypes.GetFileExtension(cNewBP.ResourceType);

			// The copy, including its inventory list, is written to the new resource before being
			// returned.
			cNewBP.SaveEverythingIntoGFFStruct(cFile.TopLevelStruct, true);

			using (System.IO.Stream cStream = cNewBP.Resource.GetStream(true))
			{
				cFile.Save(cStream);
				cNewBP.Resource.Release();

				// Returning inside the using still disposes the stream after Release.
				return cNewBP;
			}
		}
	}
}
