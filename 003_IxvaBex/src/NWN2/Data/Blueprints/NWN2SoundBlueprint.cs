/*
 * Turns a sound template into a blueprint kept in a resource repository. It adds a comment and a
 * template resref, held in an NWN2BlueprintData object, plus the repository entry the blueprint is
 * stored in. Loading and saving go through the two overridden GFF struct methods, which always
 * pass true as the blueprint flag. Those methods handle the template fields first and the
 * blueprint data second, in the same top-level struct. Every OEISerialize overload builds a fresh
 * GFF file, types its header from ResourceType, fills it and saves it. CreateFromBlueprint copies
 * another blueprint, attaches a newly created repository resource and writes the copy into it
 * straight away.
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
    public class NWN2SoundBlueprint : NWN2SoundTemplate, INWN2Blueprint, INWN2Template, IOEISerializable, INWN2Exportable
    {
        #region blueprint properties
        /// <summary>
        /// Holds the blueprint-only fields that Comment and TemplateResRef read and write.
        /// CreateFromBlueprint replaces it with a serialization clone, so a copy does not share it
        /// with its source.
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
        /// The repository entry backing this blueprint. The parameterless OEISerialize writes to
        /// it, and ResourceName dereferences it directly, so it must be set before either is used.
        /// </summary>
        private IResourceEntry m_cResource;
        [Browsable(false)]
        public IResourceEntry Resource
        {
            get { return m_cResource; }
            // ClassificationChanged is raised after the field is stored, so handlers already see
            // the new entry.
            set { m_cResource = value; if (ClassificationChanged != null) ClassificationChanged(this, EventArgs.Empty); }
        }

        [OEICategoryAttribute(typeof(IxvaBexResourceDummy), @"Basics")]
        [OEIDescriptionAttribute(typeof(IxvaBexResourceDummy), @"IxvaBexResourceDummy_Blueprint_ResourceName")]
        public OEIResRef ResourceName
        {
            get { return m_cResource.ResRef; }
            // Renames the entry in place rather than swapping it, then raises the same event as
            // the Resource setter.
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
            // With no resource attached, falls back to the template Name; otherwise uses the
            // entry's FullName.
            get { return Resource == null ? Name : Resource.FullName; }
        }
        #endregion

        public NWN2SoundBlueprint()
        {
        }

        /// <summary>
        /// Builds the object from a struct that has already been parsed, along the same load path
        /// that OEIUnserialize uses.
        /// </summary>
        public NWN2SoundBlueprint(GFFStruct cStruct)
        {
            bool bIsBlueprint = true;
            LoadEverythingFromGFFStruct(cStruct, bIsBlueprint);
        }

        #region IOEISerialize Members

        /// <summary>
        /// GetStream(true) opens the backing resource and the stream overload fills it. Release is
        /// then called while the stream is still open, before the using block disposes it. Any
        /// exception is shown in a message box and not passed on, including the one thrown when
        /// Resource is unset.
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
        /// The header file type is the extension for ResourceType, which tags the output with this
        /// blueprint's kind. The caller's stream is left open.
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
        /// FileMode.Create truncates an existing file, and FileShare.None keeps others out while
        /// the save runs.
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
        /// FileShare.Read lets other readers keep the file open while it loads.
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
        /// Starts with this blueprint's own entry and merges in what the template base reports, so
        /// the blueprint file is exported together with the template's resources.
        /// </summary>
        public ResourceEntryCollection GetResourcesToExport()
        {
            ResourceEntryCollection cDependencies =
               new ResourceEntryCollection{ Resource };
            cDependencies.Merge(base.GetResourcesToExport());

            return cDependencies;
        }

        /// <summary>
        /// Version control tracks exactly the export set.
        /// </summary>
        public ResourceEntryCollection GetResourcesToVersionControl()
        {
            return GetResourcesToExport();
        }

        /// <summary>
        /// Lists only the template's dependencies. Unlike GetResourcesToExport, the blueprint's own
        /// entry is not included.
        /// </summary>
        public ResourceEntryCollection GetResourceDependencies()
        {
            ResourceEntryCollection cDependencies = new ResourceEntryCollection();
            cDependencies.Merge(base.GetResourceDependencies());

            return cDependencies;
        }
        #endregion

        /// <summary>
        /// The incoming flag is ignored. Template fields are written first, then the blueprint
        /// data, into the same struct.
        /// </summary>
        public override void  SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
        {
 	        base.SaveEverythingIntoGFFStruct(cStruct, true);
            m_cBlueprintData.SaveEverythingIntoGFFStruct(cStruct, true);
        }

        /// <summary>
        /// Reads in the same order that SaveEverythingIntoGFFStruct writes.
        /// </summary>
        public override void  LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
        {
 	        base.LoadEverythingFromGFFStruct(cStruct, true);
            m_cBlueprintData.LoadEverythingFromGFFStruct(cStruct, true);
        }

        /// <summary>
        /// Builds an independent copy of cBlueprint under a new repository resource. With bNewName
        /// true, the resref comes from GetTempResRef, seeded with the source's resref. With
        /// bNewName false, the source's resref is reused. The copy is saved into its resource
        /// before it is returned, so the repository already holds its data.
        /// </summary>
        public static NWN2SoundBlueprint CreateFromBlueprint(NWN2SoundBlueprint cBlueprint, IResourceRepository cRepository, bool bNewName)
        {
            NWN2SoundBlueprint cNewBlueprint = new NWN2SoundBlueprint();
            // Template fields are copied first; the blueprint data is then replaced by a clone
            // rather than shared.
            cNewBlueprint.CopyFromTemplate(cBlueprint);
            cNewBlueprint.m_cBlueprintData = CommonUtils.SerializationClone(cBlueprint.m_cBlueprintData) as NWN2BlueprintData;

            OEIResRef cNewResRef = bNewName ? cRepository.GetTempResRef(cBlueprint.Resource.ResRef, cNewBlueprint.ResourceType) : cBlueprint.Resource.ResRef;
            // Assigning Resource raises ClassificationChanged on the new object.
            cNewBlueprint.Resource = cRepository.CreateResource(cNewResRef, cNewBlueprint.ResourceType);

            GFFFile cFile = new GFFFile();
            cFile.FileHeader.FileType = ObleLorTypes.GetFileExtension(cNewBlueprint.ResourceType);

            bool bIsBlueprint = true;
            cNewBlueprint.SaveEverythingIntoGFFStruct(cFile.TopLevelStruct, bIsBlueprint);

            // Same save, Release, dispose order as OEISerialize, but here exceptions reach the
            // caller.
            using (Stream cStream = cNewBlueprint.Resource.GetStream(true))
            {
                cFile.Save(cStream);
                cNewBlueprint.Resource.Release();
                return cNewBlueprint;

            }
        }
    }
}
