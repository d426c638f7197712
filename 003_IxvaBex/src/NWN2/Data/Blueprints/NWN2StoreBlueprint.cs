/*
 * Turns a store template into a repository blueprint that carries blueprint data plus one store
 * item collection per base item type. The collections sit in an array indexed by NwBaseItemType.
 * Both constructors fill it with empty collections before anything loads, and five slots are
 * exposed through named properties. Saving writes the template fields, then the blueprint data,
 * then a StoreList holding one struct per type, then a ResRef field from TemplateResRef. Loading
 * reads these in the same order and picks each collection by the struct's StructType. Dependency
 * gathering walks every stored item and asks the open module for each item's exportable, pulling
 * in that object's resources too.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;
using OEILocalization;
using IxvaBex.NWN2.Data.Templates;
using System.ComponentModel;

namespace IxvaBex.NWN2.Data.Blueprints
{
    [Serializable]
    public class NWN2StoreBlueprint : NWN2StoreTemplate, INWN2Blueprint, INWN2Template, IOEISerializable, INWN2Exportable
    {
        #region blueprint properties
        /// <summary>
        /// Backs Comment and TemplateResRef. TemplateResRef is also written and read separately as
        /// the ResRef field by the GFF methods below.
        /// </summary>
        private NWN2BlueprintData m_cBlueprintData = new NWN2BlueprintData();
        /// <summary>
        /// One slot per NwBaseItemType value below NumItemTypes. The save and load methods index
        /// this array by the numeric type.
        /// </summary>
        private NWN2BlueprintStoreItemCollection[] m_cItems = new NWN2BlueprintStoreItemCollection[(int)NwBaseItemType.NumItemTypes];

        [OEICategoryAttribute(typeof(IxvaBexResourceDummy), @"Basics")]
        public string Comment
        {
            get { return m_cBlueprintData.Comment; }
            set { m_cBlueprintData.Comment = value; }
        }

        [OEICategoryAttribute(typeof(IxvaBexResourceDummy), @"Basics")]
        [OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), @"IxvaBexResourceDummy_Blueprint_TemplateResRef")]
        public OEIResRef TemplateResRef
        {
            get { return m_cBlueprintData.TemplateResRef; }
            set { m_cBlueprintData.TemplateResRef = value; }
        }

        private IResourceEntry m_cResource;
        [Browsable(false)]
        public IResourceEntry Resource
        {
            // The repository entry holding this blueprint. ResourceName and the parameterless
            // OEISerialize dereference it, so it must be set first.
            get { return m_cResource; }
            // The event fires after the field is stored.
            set { m_cResource = value; if (ClassificationChanged != null) ClassificationChanged(this, EventArgs.Empty); }
        }

        [OEICategoryAttribute(typeof(IxvaBexResourceDummy), @"Basics")]
        [OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), @"IxvaBexResourceDummy_Blueprint_ResourceName")]
        public OEIResRef ResourceName
        {
            get { return m_cResource.ResRef; }
            // Renames the existing entry in place and raises the same event.
            set { m_cResource.ResRef = value; if (ClassificationChanged != null) ClassificationChanged(this, EventArgs.Empty); }
        }

        private NWN2BlueprintLocationType m_eBlueprintLocation;
        [Browsable(false)]
        public NWN2BlueprintLocationType BlueprintLocation
        {
            get { return m_eBlueprintLocation; }
            set { m_eBlueprintLocation = value; }
        }

        [Browsable(false)]
        public  string VersionControlName
        {
            // Falls back to the template Name while no resource is attached.
            get { return Resource == null ? Name : Resource.FullName; }
        }

        /// <summary>
        /// Each named collection property reads or replaces one slot of m_cItems. Setting swaps the
        /// whole collection object, which is how CreateFromBlueprint installs clones. Slots without
        /// a property are reachable only through load and save.
        /// </summary>
        [Browsable(false)]
        public NWN2BlueprintStoreItemCollection ArmorItems
        {
            get { return m_cItems[(int)NwBaseItemType.Armor]; }
            set { m_cItems[(int)NwBaseItemType.Armor] = value; }
        }

        [Browsable(false)]
        public NWN2BlueprintStoreItemCollection MiscellaneousItems
        {
            get { return m_cItems[(int)NwBaseItemType.MiscItem]; }
            set { m_cItems[(int)NwBaseItemType.MiscItem] = value; }
        }

        [Browsable(false)]
        public NWN2BlueprintStoreItemCollection PotionItems
        {
            get { return m_cItems[(int)NwBaseItemType.Magic]; }
            set { m_cItems[(int)NwBaseItemType.Magic] = value; }
        }

        [Browsable(false)]
        public NWN2BlueprintStoreItemCollection RingItems
        {
            get { return m_cItems[(int)NwBaseItemType.Ring]; }
            set { m_cItems[(int)NwBaseItemType.Ring] = value; }
        }

        [Browsable(false)]
        public NWN2BlueprintStoreItemCollection WeaponItems
        {
            get { return m_cItems[(int)NwBaseItemType.Weapon]; }
            set { m_cItems[(int)NwBaseItemType.Weapon] = value; }
        }
        #endregion

        public NWN2StoreBlueprint()
        {
            // Gives every slot an empty collection, so the save loop and the load code find a
            // collection in each slot.
            for (int i = 0; i < (int)NwBaseItemType.NumItemTypes; i++)
            {
                m_cItems[i] = new NWN2BlueprintStoreItemCollection();
            }
        }

        public NWN2StoreBlueprint(GFFStruct cStruct)
        {
            // The slots must exist before loading, which clears and refills them by StructType.
            for (int i = 0; i < (int)NwBaseItemType.NumItemTypes; i++)
            {
                m_cItems[i] = new NWN2BlueprintStoreItemCollection();
            }
            bool bIsBlueprint = true;
            LoadEverythingFromGFFStruct(cStruct, bIsBlueprint);
        }

        #region IOEISerialize Members

        /// <summary>
        /// GetStream(true) opens the backing resource and the stream overload fills it. Release
        /// runs before the stream is disposed. Any exception, including one from an unset Resource,
        /// is shown in a message box and not rethrown.
        /// </summary>
        public void OEISerialize()
        {
            try
            {
                using (Stream cStream = Resource.GetStream(true))
                {
                    OEISerialize(cStream);
                    Resource.Release();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// The GFF header type is the extension for ResourceType. The caller's stream is not
        /// closed.
        /// </summary>
        public void OEISerialize(Stream cStream)
        {
            string sFileExtension = ObleLorTypes.GetFileExtension(ResourceType);
            GFFFile cFile = new GFFFile();
            cFile.FileHeader.FileType = sFileExtension;

            bool bIsBlueprint = true;
            SaveEverythingIntoGFFStruct(cFile.TopLevelStruct, bIsBlueprint);

            cFile.Save(cStream);
        }

        /// <summary>
        /// FileMode.Create truncates an existing file; FileShare.None keeps others out during the
        /// write.
        /// </summary>
        public void OEISerialize(string sFilename)
        {
            using (FileStream output = CommonUtils.CreateWriteStreamOverwriteReadOnly(sFilename, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                this.OEISerialize(output);
            }
        }

        /// <summary>
        /// Loads over current values. Item slots missing from the file's StoreList keep whatever
        /// they held before.
        /// </summary>
        public void OEIUnserialize(Stream cStream)
        {
            GFFFile cFile = new GFFFile(cStream);

            bool bIsBlueprint = true;
            LoadEverythingFromGFFStruct(cFile.TopLevelStruct, bIsBlueprint);
        }

        /// <summary>
        /// FileShare.Read allows concurrent readers while loading.
        /// </summary>
        public void OEIUnserialize(string sFilename)
        {
            using (FileStream cStream = new FileStream(sFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                OEIUnserialize(cStream);
            }
        }

        #endregion

        #region INWN2Exportable Members

        /// <summary>
        /// The blueprint's own entry plus the template's export set. Store items are not included
        /// here; they appear in GetResourceDependencies.
        /// </summary>
        public ResourceEntryCollection GetResourcesToExport()
        {
            ResourceEntryCollection cDependencies =
               new ResourceEntryCollection{ Resource };
            cDependencies.Merge(base.GetResourcesToExport());

            return cDependencies;
        }

        /// <summary>
        /// Version control uses the export set unchanged.
        /// </summary>
        public ResourceEntryCollection GetResourcesToVersionControl()
        {
            return GetResourcesToExport();
        }

        /// <summary>
        /// Starts from the template's dependencies, then walks every slot of m_cItems, not just the
        /// five named ones. Contains is checked only before adding the item entry itself; nested
        /// sets are merged without that check.
        /// </summary>
        public ResourceEntryCollection GetResourceDependencies()
        {
            ResourceEntryCollection cDependencies = new ResourceEntryCollection();
            cDependencies.Merge(base.GetResourceDependencies());

            for (int i = 0; i < m_cItems.Length; i++)
            {
                foreach (NWN2BlueprintStoreItemInfo cStoreItemInfo in m_cItems[i])
                {
                    if (!cDependencies.Contains(cStoreItemInfo.Item))
                    {
                        cDependencies.Add(cStoreItemInfo.Item);
                    }

                    // Needs IxvaBexMainForm.App.Module to be available. A null result means the
                    // module has no exportable for that item, so only the item entry is kept.
                    INWN2Exportable exportableItem = IxvaBexMainForm.App.Module.GetExportableForResource(cStoreItemInfo.Item);
                    if (exportableItem != null)
                    {
                        // The item's dependencies and its export set are both merged in, so an
                        // item's own file and what it depends on become dependencies of the store.
                        cDependencies.Merge(exportableItem.GetResourceDependencies());
                        cDependencies.Merge(exportableItem.GetResourcesToExport());
                    }
                }
            }

            return cDependencies;
        }
        #endregion

        /// <summary>
        /// The passed flag is ignored. Template fields and blueprint data are written first, then
        /// StoreList, then ResRef.
        /// </summary>
        public override void  SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
        {
 	        base.SaveEverythingIntoGFFStruct(cStruct, true);
            m_cBlueprintData.SaveEverythingIntoGFFStruct(cStruct, true);

            GFFList cStoreList = new GFFList();
            for (int i = 0; i < m_cItems.Length; i++)
            {
                // Ugly hack to use the original item indices used by NWN2
                int iType = i;
                // Walking i in order, the MiscItem and Weapon positions swap. For example, when i
                // equals MiscItem's value, iType becomes Weapon's value, so the Weapon collection
                // is written at that list position. Every other i maps to itself.
                if (i == (int)NwBaseItemType.MiscItem)
                    iType = (int)NwBaseItemType.Weapon;
                else if (i == (int)NwBaseItemType.Weapon)
                    iType = (int)NwBaseItemType.MiscItem;

                NWN2BlueprintStoreItemCollection cItems = m_cItems[iType];
                GFFStruct cItemStruct = new GFFStruct();

                GFFList cItemList = new GFFList();
                // Each item struct's StructType is its position inside its collection: 0, 1, 2 and
                // so on.
                for (int j = 0; j < cItems.Count; j++)
                {
                    GFFStruct cSubStruct = cItems[j].SaveToStruct();
                    cSubStruct.StructType = (uint)j;
                    cItemList.StructList.Add(cSubStruct);
                }
                cItemStruct.Fields.Add(GFFField.CreateGFFField("ItemList", cItemList));
                // StructType records the real item type, and loading selects the slot by this
                // number rather than by list position, so the swapped order still reads back into
                // the right collections.
                cItemStruct.StructType = (uint)iType;
                cStoreList.StructList.Add(cItemStruct);
            }
            cStruct.Fields.Add(GFFField.CreateGFFField("StoreList", cStoreList));
            // Written after the blueprint data, and read back last, so on load this field decides
            // TemplateResRef.
            cStruct.Fields.Add(GFFField.CreateGFFField("ResRef", m_cBlueprintData.TemplateResRef));
        }

        public override void  LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
        {
 	        base.LoadEverythingFromGFFStruct(cStruct, true);
            m_cBlueprintData.LoadEverythingFromGFFStruct(cStruct, true);

            // Only types present in this list are cleared and refilled; other slots keep their
            // current contents.
            GFFList cStoreList = cStruct.GetListSafe("StoreList");

            for (int i = 0; i < cStoreList.StructList.Count; i++)
            {
                GFFStruct cItemStruct = cStoreList.StructList[i];
                // StructType is used directly as the array index, so a value at or above
                // NumItemTypes throws IndexOutOfRangeException.
                NWN2BlueprintStoreItemCollection cItems = m_cItems[(int)cItemStruct.StructType];
                cItems.Clear();
                foreach (GFFStruct cSubStruct in cItemStruct.GetListSafe("ItemList").StructList)
                {
                    cItems.Add(NWN2BlueprintStoreItemInfo.CreateFromStruct(cSubStruct));
                }
            }

            // Runs after the blueprint data has loaded, so it overrides any TemplateResRef that
            // data set.
            m_cBlueprintData.TemplateResRef = cStruct.GetResRefSafe("ResRef");
        }

        /// <summary>
        /// Copies the template fields and blueprint data as the other blueprints do, and also
        /// clones the five named collections. Slots for other item types stay as the empty
        /// collections the constructor created. The copy gets a new repository resource, from
        /// GetTempResRef when bNewName is true and under the source's resref otherwise. It is saved
        /// there before being returned.
        /// </summary>
        public static NWN2StoreBlueprint CreateFromBlueprint(NWN2StoreBlueprint cBlueprint, IResourceRepository cRepository, bool bNewName)
        {
            NWN2StoreBlueprint cNewBlueprint = new NWN2StoreBlueprint();
            cNewBlueprint.CopyFromTemplate(cBlueprint);
            cNewBlueprint.m_cBlueprintData = CommonUtils.SerializationClone(cBlueprint.m_cBlueprintData) as NWN2BlueprintData;
            // Each clone replaces the matching slot, so later edits to the copy's items do not
            // reach the source's collections.
            cNewBlueprint.ArmorItems = CommonUtils.SerializationClone(cBlueprint.ArmorItems) as NWN2BlueprintStoreItemCollection;
            cNewBlueprint.MiscellaneousItems = CommonUtils.SerializationClone(cBlueprint.MiscellaneousItems) as NWN2BlueprintStoreItemCollection;
            cNewBlueprint.PotionItems = CommonUtils.SerializationClone(cBlueprint.PotionItems) as NWN2BlueprintStoreItemCollection;
            cNewBlueprint.RingItems = CommonUtils.SerializationClone(cBlueprint.RingItems) as NWN2BlueprintStoreItemCollection;
            cNewBlueprint.WeaponItems = CommonUtils.SerializationClone(cBlueprint.WeaponItems) as NWN2BlueprintStoreItemCollection;

            OEIResRef cNewResRef = bNewName ? cRepository.GetTempResRef(cBlueprint.Resource.ResRef, cNewBlueprint.ResourceType) : cBlueprint.Resource.ResRef;
            // Assigning Resource raises ClassificationChanged on the new store.
            cNewBlueprint.Resource = cRepository.CreateResource(cNewResRef, cNewBlueprint.ResourceType);

            GFFFile cFile = new GFFFile();
            cFile.FileHeader.FileType = ObleLorTypes.GetFileExtension(cNewBlueprint.ResourceType);

            bool bIsBlueprint = true;
            cNewBlueprint.SaveEverythingIntoGFFStruct(cFile.TopLevelStruct, bIsBlueprint);

            // Save, then Release, then dispose, as in OEISerialize, but exceptions propagate to
            // the caller.
            using (Stream cStream = cNewBlueprint.Resource.GetStream(true))
            {
                cFile.Save(cStream);
                cNewBlueprint.Resource.Release();
                return cNewBlueprint;

            }
        }
    }
}
