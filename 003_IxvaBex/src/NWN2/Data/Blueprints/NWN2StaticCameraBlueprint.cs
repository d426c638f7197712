/*
 * Makes a static camera template usable as a repository blueprint. It adds a comment and a
 * template resref, kept in an NWN2BlueprintData object, and a reference to the repository entry
 * that stores it. The constructor taking a struct, OEIUnserialize and every OEISerialize overload
 * all go through the two overridden GFF struct methods. Those methods force the blueprint flag to
 * true and handle the template fields before the blueprint data, in one shared top-level struct.
 * CreateFromBlueprint produces a copy that owns its own blueprint data and a fresh repository
 * resource, and saves the copy there at once.
 */
using System;
using System.Windows.Forms;
using DaltaVex.Utils;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using System.IO;
using OEILocalization;
using IxvaBex.NWN2.Data.Templates;
using System.ComponentModel;

namespace IxvaBex.NWN2.Data.Blueprints
{
    [Serializable]
    public class NWN2StaticCameraBlueprint : NWN2StaticCameraTemplate, INWN2Blueprint, INWN2Template, IOEISerializable, INWN2Exportable
    {
        #region blueprint properties
        /// <summary>
        /// Backing store for Comment and TemplateResRef. CreateFromBlueprint swaps in a
        /// serialization clone, so the copy and its source never share this object.
        /// </summary>
        private NWN2BlueprintData m_cBlueprintData = new NWN2BlueprintData();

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

        /// <summary>
        /// The repository entry this blueprint lives in. ResourceName and the parameterless
        /// OEISerialize use it without checking, so it must be assigned before either is called.
        /// </summary>
        private IResourceEntry m_cResource;
        [Browsable(false)]
        public IResourceEntry Resource
        {
            get { return m_cResource; }
            // The event fires after the new entry is stored, so handlers see the updated value.
            set { m_cResource = value; if (ClassificationChanged != null) ClassificationChanged(this, EventArgs.Empty); }
        }

        [OEICategoryAttribute(typeof(IxvaBexResourceDummy), @"Basics")]
        [OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), @"IxvaBexResourceDummy_Blueprint_ResourceName")]
        public OEIResRef ResourceName
        {
            get { return m_cResource.ResRef; }
            // Changes the ResRef on the existing entry instead of replacing the entry, and raises
            // the same event as the Resource setter.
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
            // Uses the template Name when no resource is attached, otherwise the entry's FullName.
            get { return Resource == null ? Name : Resource.FullName; }
        }
        #endregion

        public NWN2StaticCameraBlueprint()
        {
        }

        /// <summary>
        /// Loads from an already parsed struct through the same path as OEIUnserialize.
        /// </summary>
        public NWN2StaticCameraBlueprint(GFFStruct cStruct)
        {
            bool bIsBlueprint = true;
            LoadEverythingFromGFFStruct(cStruct, bIsBlueprint);
        }

        #region IOEISerialize Members

        /// <summary>
        /// Opens the backing resource with GetStream(true) and fills it through the stream
        /// overload. Release is called while the stream is still open, before the using block
        /// disposes it. Failures, including an unset Resource, appear only in a message box; the
        /// caller sees no exception.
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
        /// The header type is the file extension for ResourceType. The stream stays open for the
        /// caller.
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
        /// FileMode.Create truncates an existing file; FileShare.None blocks other access until the
        /// save ends.
        /// </summary>
        public void OEISerialize(string sFilename)
        {
            using (FileStream output = CommonUtils.CreateWriteStreamOverwriteReadOnly(sFilename, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                this.OEISerialize(output);
            }
        }

        /// <summary>
        /// Loads the top-level struct over this object's current field values.
        /// </summary>
        public void OEIUnserialize(Stream cStream)
        {
            GFFFile cFile = new GFFFile(cStream);

            bool bIsBlueprint = true;
            LoadEverythingFromGFFStruct(cFile.TopLevelStruct, bIsBlueprint);
        }

        /// <summary>
        /// Other readers may keep the file open while it loads, through FileShare.Read.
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
        /// The blueprint's own entry comes first, then the template base's export set is merged in,
        /// so exporting includes the blueprint file itself.
        /// </summary>
        public ResourceEntryCollection GetResourcesToExport()
        {
            ResourceEntryCollection cDependencies =
               new ResourceEntryCollection{ Resource };
            cDependencies.Merge(base.GetResourcesToExport());

            return cDependencies;
        }

        /// <summary>
        /// The version control set is the same as the export set.
        /// </summary>
        public ResourceEntryCollection GetResourcesToVersionControl()
        {
            return GetResourcesToExport();
        }

        /// <summary>
        /// Only the template's dependencies are listed; the blueprint's own entry is not added
        /// here.
        /// </summary>
        public ResourceEntryCollection GetResourceDependencies()
        {
            ResourceEntryCollection cDependencies = new ResourceEntryCollection();
            cDependencies.Merge(base.GetResourceDependencies());

            return cDependencies;
        }
        #endregion

        /// <summary>
        /// The passed flag is ignored. Template fields are written, then the blueprint data, into
        /// the same struct.
        /// </summary>
        public override void  SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
        {
 	        base.SaveEverythingIntoGFFStruct(cStruct, true);
            m_cBlueprintData.SaveEverythingIntoGFFStruct(cStruct, true);
        }

        /// <summary>
        /// Mirrors the save order so each part reads the fields it wrote.
        /// </summary>
        public override void  LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
        {
 	        base.LoadEverythingFromGFFStruct(cStruct, true);
            m_cBlueprintData.LoadEverythingFromGFFStruct(cStruct, true);
        }

        /// <summary>
        /// Returns an independent copy of cBlueprint stored under a new repository resource. If
        /// bNewName is true, GetTempResRef derives the resref from the source's resref. If it is
        /// false, the source's resref is used again for the new resource. The copy is written to
        /// that resource before it is returned.
        /// </summary>
        public static NWN2StaticCameraBlueprint CreateFromBlueprint(NWN2StaticCameraBlueprint cBlueprint, IResourceRepository cRepository, bool bNewName)
        {
            NWN2StaticCameraBlueprint cNewBlueprint = new NWN2StaticCameraBlueprint();
            // Copies the template fields, then gives the copy a cloned blueprint data object
            // rather than the source's.
            cNewBlueprint.CopyFromTemplate(cBlueprint);
            cNewBlueprint.m_cBlueprintData = CommonUtils.SerializationClone(cBlueprint.m_cBlueprintData) as NWN2BlueprintData;

            OEIResRef cNewResRef = bNewName ? cRepository.GetTempResRef(cBlueprint.Resource.ResRef, cNewBlueprint.ResourceType) : cBlueprint.Resource.ResRef;
            // This assignment raises ClassificationChanged on the new object.
            cNewBlueprint.Resource = cRepository.CreateResource(cNewResRef, cNewBlueprint.ResourceType);

            GFFFile cFile = new GFFFile();
            cFile.FileHeader.FileType = ObleLorTypes.GetFileExtension(cNewBlueprint.ResourceType);

            bool bIsBlueprint = true;
            cNewBlueprint.SaveEverythingIntoGFFStruct(cFile.TopLevelStruct, bIsBlueprint);

            // Saves, calls Release, then disposes the stream, as OEISerialize does, except that
            // errors here are not caught.
            using (Stream cStream = cNewBlueprint.Resource.GetStream(true))
            {
                cFile.Save(cStream);
                cNewBlueprint.Resource.Release();
                return cNewBlueprint;

            }
        }
    }
}
