/*
 * Wraps a creature template as an editable blueprint kept in a resource repository. It adds a
 * comment and template reference (both held in a blueprint data object), a resource entry, and two
 * item sets: the equipment slots and a free inventory list. SaveEverythingIntoGFFStruct and
 * LoadEverythingFromGFFStruct run the template's routine first and then the blueprint data's, so
 * both write into one top-level GFF struct; the OEISerialize and OEIUnserialize overloads only
 * wrap that in a GFF file on a resource, stream or path. Init puts an empty blueprint item in each
 * slot and runs before every load, so slots missing from the file stay empty. CreateFromBlueprint
 * copies another blueprint onto a new resource and writes it at once.
 */
using System;
using System.IO;

using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;

using OEILocalization;
using NWN2Game;
using IxvaBex.NWN2.Data.Templates;

using System.ComponentModel;

using System.Windows.Forms;


namespace IxvaBex.NWN2.Data.Blueprints
{
	[Serializable()]
	public class NWN2CreatureBlueprint : NWN2CreatureTemplate, INWN2Blueprint, INWN2Exportable
	{
		/// <summary>
		/// Both Comment and TemplateResRef live in the blueprint data object, so they are written
		/// by its GFF routine rather than the template's.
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
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2CreatureBlueprint_TemplateResRef")]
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
		/// Repository entry that backs this blueprint; assigning it raises ClassificationChanged,
		/// as renaming through ResourceName does.
		/// </summary>
		private IResourceEntry m_cResource;
		[Browsable(false)]
		public IResourceEntry Resource
		{
			get { return m_cResource; }
			set
			{
				m_cResource = value;
				if (ClassificationChanged != null)
					ClassificationChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Reads and renames the ResRef of the backing resource, so Resource must be set before
		/// this property is used.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2CreatureBlueprint_ResourceName")]
		public OEIResRef ResourceName
		{
			get { return m_cResource.ResRef; }
			set
			{
				m_cResource.ResRef = value;
				if (ClassificationChanged != null)
					ClassificationChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Held only in memory; neither GFF routine here reads or writes it.
		/// </summary>
		private NWN2BlueprintLocationType m_eBlueprintLocation;
		[Browsable(false)]
		public NWN2BlueprintLocationType BlueprintLocation
		{
			get { return m_eBlueprintLocation; }
			set { m_eBlueprintLocation = value; }
		}

		/// <summary>
		/// CreateFromBlueprint replaces this with a serialization clone, so a copy and its source
		/// never share the object.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		private NWN2BlueprintData m_cBlueprintData = new NWN2BlueprintData();

		/// <summary>
		/// Falls back to the template's Name while no resource is attached.
		/// </summary>
		[Browsable(false)]
		public string VersionControlName { get { return (null != Resource) ? Resource.FullName : Name; } }

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[Browsable(false)]
		public NWN2BlueprintInventoryItemCollection Inventory
		{
			get { return m_cInventoryItems; }
			set { m_cInventoryItems = value; }
		}

		/// <summary>
		/// Free inventory, separate from the equipment slots; saving stores each entry's list
		/// position in its StructType.
		/// </summary>
		private NWN2BlueprintInventoryItemCollection m_cInventoryItems = new NWN2BlueprintInventoryItemCollection();


		public NWN2CreatureBlueprint()
		{
			Init();
		}

		/// <summary>
		/// Builds from an already parsed struct; the load calls Init again, so slots start empty
		/// either way.
		/// </summary>
		public NWN2CreatureBlueprint(GFFStruct cStruct)
		{
			Init();
			LoadEverythingFromGFFStruct(cStruct, true);
		}

		/// <summary>
		/// Marks the equipment collection as blueprint-owned and gives each slot a fresh blueprint
		/// item, which later code casts to NWN2BlueprintInventoryItem. Every load calls this first,
		/// so any items equipped before the load are dropped.
		/// </summary>
		private void Init()
		{
			EquippedItems.IsBlueprints = true;

			for (int i = 0; i < EquippedItems.Count; i++)
			{
				EquippedItems[i].Item = new NWN2BlueprintInventoryItem();
			}
		}

		#region IOEISerializable Members

		/// <summary>
		/// Writes to the backing resource; any exception, including one from a missing Resource, is
		/// shown in a message box instead of reaching the caller. Release runs inside the using
		/// block, after the write and before the stream is disposed.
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
		/// The GFF header's file type is set to the extension of ResourceType before the fields are
		/// written.
		/// </summary>
		public void OEISerialize(Stream cStream)
		{
			string sFileExtension = ObleLorTypes.GetFileExtension(ResourceType);
			GFFFile cFile = new GFFFile();
			cFile.FileHeader.FileType = sFileExtension;
			SaveEverythingIntoGFFStruct(cFile.TopLevelStruct, true);
			cFile.Save(cStream);
		}

		/// <summary>
		/// Creates or truncates the file through CreateWriteStreamOverwriteReadOnly and writes the
		/// same GFF content as the stream overload.
		/// </summary>
		public void OEISerialize(String sFilename)
		{
			using (FileStream cStream = DaltaVex.Utils.CommonUtils.CreateWriteStreamOverwriteReadOnly(sFilename, FileMode.Create, FileAccess.Write, FileShare.None))
			{
				OEISerialize(cStream);
			}
		}

		/// <summary>
		/// Parses the whole stream as a GFF file and loads from its top-level struct.
		/// </summary>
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
		/// The blueprint's own resource comes first, followed by whatever the template reports.
		/// </summary>
		public ResourceEntryCollection GetResourcesToExport()
		{
			ResourceEntryCollection resourcesToExport = new ResourceEntryCollection();

			resourcesToExport.Add(this.Resource);
			resourcesToExport.Merge(base.GetResourcesToExport());

			return resourcesToExport;
		}

		/// <summary>
		/// Version control tracks exactly the set that export uses.
		/// </summary>
		public ResourceEntryCollection GetResourcesToVersionControl()
		{
			return GetResourcesToExport();
		}

		/// <summary>
		/// Starts from the template's dependencies, then adds each inventory and equipped item's
		/// resource and, when the module has an exportable for it, that exportable's dependencies
		/// and export set. Only the direct item resources are tested with Contains before adding;
		/// the merged sets are passed straight to Merge.
		/// </summary>
		public ResourceEntryCollection GetResourceDependencies()
		{
			ResourceEntryCollection dependencies = new ResourceEntryCollection();

			dependencies.Merge(base.GetResourceDependencies());

			foreach (NWN2BlueprintInventoryItem invItem in this.Inventory)
			{
				if (!dependencies.Contains(invItem.Item))
				{
					dependencies.Add(invItem.Item);
				}

				// Looked up in the open module; a null result means nothing beyond the item's own
				// resource is added.
				INWN2Exportable depExportable = IxvaBexMainForm.App.Module.GetExportableForResource(invItem.Item);

				if (depExportable != null)
				{
					dependencies.Merge(depExportable.GetResourceDependencies());
					dependencies.Merge(depExportable.GetResourcesToExport());
				}
			}
			
			// Equipped items are gathered the same way as the inventory.
			foreach (NWN2EquipmentSlot cItem in EquippedItems)
			{
				if (cItem.Item != null)
				{
					// Need to check for null here since the slots always fill themselves out to their max size.
					NWN2BlueprintInventoryItem item = cItem.Item as NWN2BlueprintInventoryItem;
					// Slot items are set to blueprint items by Init and by loading; the inner Item
					// is null for a slot that holds nothing.
					if (null != item.Item)
					{
						if (!dependencies.Contains(item.Item))
						{
							dependencies.Add(item.Item);
						}

						INWN2Exportable depExportable = IxvaBexMainForm.App.Module.GetExportableForResource(item.Item);

						if (depExportable != null)
						{
							dependencies.Merge(depExportable.GetResourceDependencies());
							dependencies.Merge(depExportable.GetResourcesToExport());
						}
					}
				}

			}

			return dependencies;
		}
		#endregion

		#region Serialization Methods

		/// <summary>
		/// bIsBlueprint is ignored and true is always passed on. Template fields, then blueprint
		/// data, then the equipment list and the inventory list all go into the same struct.
		/// </summary>
		public override void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			base.SaveEverythingIntoGFFStruct(cStruct, true);
			m_cBlueprintData.SaveEverythingIntoGFFStruct(cStruct, true);

			#region Save Equipped Items
			GFFList cItems = new GFFList();

			for (int i = 0; i < this.EquippedItems.Count; i++)
			{
				// Only slots whose blueprint item has a resource are written, so empty slots leave
				// no entry; loading relies on this by calling Init before reading the list.
				if (EquippedItems[i].Item != null &&
					EquippedItems[i].Item is NWN2BlueprintInventoryItem &&
					((NWN2BlueprintInventoryItem)(EquippedItems[i].Item)).Item != null)
				{
					GFFStruct cInventoryItem = new GFFStruct();
					// Loading reads each entry's StructType as its InventorySlot, so that is where
					// the slot identity has to travel.
					EquippedItems[i].SaveToStruct(cInventoryItem);
					cItems.StructList.Add(cInventoryItem);
				}
			}

			cStruct.Fields.Add(GFFField.CreateGFFField("Equip_ItemList", cItems));
			#endregion

			#region Save Items
			cItems = new GFFList();

			for (int i = 0; i < m_cInventoryItems.Count; i++)
			{
				GFFStruct cInventoryItem = new GFFStruct();
				m_cInventoryItems[i].SaveToStruct(cInventoryItem);
				// For example, the third inventory item is saved with StructType 2; loading does
				// not read this and keeps list order.
				cInventoryItem.StructType = (uint)i;
				cItems.StructList.Add(cInventoryItem);
			}

			cStruct.Fields.Add(GFFField.CreateGFFField("ItemList", cItems));
			#endregion
		}

		/// <summary>
		/// The input <paramref name="cStruct"/> has the fields of this class in it, in their native (W:NN:EE) GFF
		/// struct format rather than in separate streams.
		/// </summary>
		public override void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// As in saving, the flag is ignored and true is passed, and the order matches the save
			// order.
			base.LoadEverythingFromGFFStruct(cStruct, true);
			m_cBlueprintData.LoadEverythingFromGFFStruct(cStruct, true);

			#region Equipped Items
			GFFList cEquipmentList = cStruct.GetListSafe("Equip_ItemList");

			// Every slot is emptied first, since empty slots are not written to the file.
			Init();

			foreach (GFFStruct cItem in cEquipmentList.StructList)
			{
				// Each listed entry replaces its slot object outright. Slots absent from the file
				// stay empty.
				int nSlot = ConvertEquipmentSlotToIndex((InventorySlot)cItem.StructType);

				// The slot object is rebuilt from the entry's StructType, given a fresh blueprint
				// item and flagged as a blueprint before its own load runs.
				EquippedItems[nSlot] = new NWN2EquipmentSlot((InventorySlot)cItem.StructType);
				EquippedItems[nSlot].Item = new NWN2BlueprintInventoryItem();
				EquippedItems[nSlot].IsBlueprint = true;
				EquippedItems[nSlot].LoadFromGFFStruct(cItem);
			}
			#endregion

			#region Inventory
			// Cleared so a load into an existing object replaces its inventory instead of
			// appending to it.
			m_cInventoryItems.Clear();

			GFFList cItemList = cStruct.GetListSafe("ItemList");

			foreach (GFFStruct cItem in cItemList.StructList)
			{
				// Each entry becomes a new blueprint item, added in file order.
				NWN2BlueprintInventoryItem item = new NWN2BlueprintInventoryItem();

				item.LoadFromGFFStruct(cItem);

				m_cInventoryItems.Add(item);
			}
			#endregion
		}
		#endregion

		#region Blueprint Creation
		/// <summary>
		/// Copies cBlueprint: template fields through CopyFromTemplate, while blueprint data,
		/// equipment and inventory are deep-copied by serialization cloning so no objects are
		/// shared with the source. With bNewName true the repository supplies a temporary ResRef
		/// based on the source's; otherwise the source's ResRef is reused. The copy is backed by a
		/// newly created resource and written before it is returned.
		/// </summary>
		public static NWN2CreatureBlueprint CreateFromBlueprint(NWN2CreatureBlueprint cBlueprint, IResourceRepository cRepository, bool bNewName)
		{
			NWN2CreatureBlueprint cNewBlueprint = new NWN2CreatureBlueprint();

			cNewBlueprint.CopyFromTemplate(cBlueprint);

			cNewBlueprint.m_cBlueprintData = (NWN2BlueprintData)DaltaVex.Utils.CommonUtils.SerializationClone(cBlueprint.m_cBlueprintData);
			cNewBlueprint.EquippedItems = (NWN2EquipmentSlotCollection)DaltaVex.Utils.CommonUtils.SerializationClone(cBlueprint.EquippedItems);
			cNewBlueprint.Inventory = (NWN2BlueprintInventoryItemCollection)DaltaVex.Utils.CommonUtils.SerializationClone(cBlueprint.Inventory);

			OEIResRef cResRef = (bNewName) ? cRepository.GetTempResRef(cBlueprint.Resource.ResRef, cNewBlueprint.ResourceType) : cBlueprint.Resource.ResRef;

			cNewBlueprint.Resource = cRepository.CreateResource(cResRef, cNewBlueprint.ResourceType);

			GFFFile cFile = new GFFFile();
			cFile.FileHeader.FileType = ObleLorTypes.GetFileExtension(cNewBlueprint.ResourceType);
			cNewBlueprint.SaveEverythingIntoGFFStruct(cFile.TopLevelStruct, true);

			// Same steps as OEISerialize() without its exception handling, so a failed write
			// reaches the caller.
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
