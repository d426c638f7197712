using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using IxvaBex.NWN2.Data.Templates;
using DaltaVex.Utils;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using OEILocalization;
using System.Numerics;


namespace IxvaBex.NWN2.Data.Blueprints
{
    /// <summary>
    /// Blueprint of an environment object which stores its blueprint data as well as the
    /// resource where the blueprint is stored.
    /// </summary>
    [Serializable]
    public class NWN2EnvironmentBlueprint : NWN2EnvironmentTemplate, INWN2Blueprint
    {
        /// <summary>
        /// Comment displayed in the Creator window.
        /// </summary>
        [OEICategoryAttribute( typeof( IxvaBexResourceDummy ), "Basics" )]
        public string Comment
        {
            get { return m_cBlueprintData.Comment; }
            set { m_cBlueprintData.Comment = value; }
        }

        /// <summary>
        /// The template resref of this environment object.
        /// </summary>
        [OEICategoryAttribute( typeof( IxvaBexResourceDummy ), "Basics" )]
        [OEIDescriptionAttribute( typeof( IxvaBexResourceDummy ), "IxvaBexResourceDummy_Blueprint_TemplateResRef" )]
        public OEIResRef TemplateResRef
        {
            get { return m_cBlueprintData.TemplateResRef; }
            set { m_cBlueprintData.TemplateResRef = value; }
        }

        /// <summary>
        /// The resource where this template should be stored when saving.
        ///
        /// Equal to null if the template is new and hasn't been assigned a resource.
        /// </summary>
        [Browsable( false )]
        public IResourceEntry Resource
        {
            get { return m_cResource; } 
            set 
            { 
                m_cResource = value;
                // The event fires on every assignment, even when the same entry is set again.
                if ( ClassificationChanged != null )
                {
                    ClassificationChanged( this, EventArgs.Empty );
                }
            }
        }

        /// <summary>
        /// The resref of the resource where this template should be stored when saving.
        ///
        /// Setting this will issue a ClassificationChanged event.
        /// </summary>
        [OEICategoryAttribute( typeof( IxvaBexResourceDummy ), "Basics" )]
        [OEIDescriptionAttribute( typeof( IxvaBexResourceDummy ), "IxvaBexResourceDummy_Blueprint_ResourceName" )]
        public OEIResRef ResourceName
        {
            // Requires Resource to be set; unlike the Resource setter, this changes the existing
            // entry's resref in place.
            get { return m_cResource.ResRef; }
            set
            {
                m_cResource.ResRef = value;
                if ( ClassificationChanged != null )
                {
                    ClassificationChanged( this, EventArgs.Empty );
                }
            }
        }

        private IResourceEntry m_cResource;

        /// <summary>
        /// The location of this blueprint, used for the blueprint wiper to determine if we are going to wipe home or custom.
        /// Please don't modify this variable.
        /// This member is not being serialized -- It is queried upon creation and stored in the template for quick access.
        /// </summary>
        [Browsable( false )]
        public NWN2BlueprintLocationType BlueprintLocation
        {
            get { return m_eBlueprintLocation; }
            set { m_eBlueprintLocation = value; }
        }

        private NWN2BlueprintLocationType m_eBlueprintLocation;

        /// <summary>
        /// The name that is used by the version control system for this item.
        /// </summary>
        [Browsable( false )]
        public string VersionControlName
        {
            get
            {
                // A blueprint with no resource yet is tracked under its Name.
                if ( Resource != null ) 
                {
                    return Resource.FullName;
                }
                else
                {
                    return Name;
                }
            }
        }

        private NWN2BlueprintData m_cBlueprintData = new NWN2BlueprintData();

        public NWN2EnvironmentBlueprint()
        {

        }

        public NWN2EnvironmentBlueprint( GFFStruct cStruct )
        {
            LoadEverythingFromGFFStruct( cStruct, true );
        }

        #region IOEISerialize Members

        public void OEISerialize()
        {
            try
            {
                using ( Stream cWriteStream = Resource.GetStream( true ) )
                {
                    OEISerialize( cWriteStream );
                    Resource.Release();
                }
            }
            catch ( Exception cException )
            {
                // Any failure, including a null Resource, is shown to the user and not rethrown,
                // so callers cannot tell whether the save succeeded.
                MessageBox.Show( cException.ToString() );
            }
        }

        public void OEISerialize( Stream cStream )
        {
            // The GFF header file type is the extension of this object's resource type.
            string sFileExtension = DaltaVex.Utils.ObleLorTypes.GetFileExtension( ResourceType );
            GFFFile cFile = new GFFFile();
            cFile.FileHeader.FileType = sFileExtension;

            // Only the parameterless save and the copy routine write through Resource; this
            // overload writes to whatever stream it is given.
            SaveEverythingIntoGFFStruct( cFile.TopLevelStruct, true );

            cFile.Save( cStream );
        }

        public void OEISerialize( string sFilename )
        {
            // FileMode.Create truncates an existing file of the same name.
            using ( FileStream cFileStream = CommonUtils.CreateWriteStreamOverwriteReadOnly( sFilename, FileMode.Create, FileAccess.Write, FileShare.None ) )
            {
                OEISerialize( cFileStream );
            }
        }

        public void OEIUnserialize( Stream cStream )
        {
            GFFFile cFile = new GFFFile( cStream );
            LoadEverythingFromGFFStruct( cFile.TopLevelStruct, true );
        }

        public void OEIUnserialize( string sFilename )
        {
            using ( FileStream cFileStream = new FileStream( sFilename, FileMode.Open, FileAccess.Read, FileShare.Read ) )
            {
                OEIUnserialize( cFileStream );
            }
        }

        /// <summary>
        /// Builds a collection of all of the resources that need to be exported in to order to export this template.
        /// </summary>
        public ResourceEntryCollection GetResourcesToExport()
        {
            ResourceEntryCollection cResources = new ResourceEntryCollection();
            // The blueprint's own resource comes first, followed by whatever the template part
            // needs.
            cResources.Add( Resource );
            cResources.Merge( base.GetResourcesToExport() );

            return cResources;
        }

        public ResourceEntryCollection GetResourcesToVersionControl()
        {
            // Version control covers exactly the export set.
            return GetResourcesToExport();
        }

        public ResourceEntryCollection GetResourceDependencies()
        {
            ResourceEntryCollection cResult = new ResourceEntryCollection();
            // Only the template's dependencies are listed; the blueprint's own resource is not one
            // of them.
            cResult.Merge( base.GetResourceDependencies() );
            return cResult;
        }

        #endregion

        #region Template Members

        /// <summary>
        /// Overridden to do nothing, so the base handling of scale changes does not run for
        /// blueprints.
        /// </summary>
        public override void HandleScaleChanged( Vector3 cOldScale )
        {
        }

        /// <summary>
        /// Likewise no hook points are created or updated for a blueprint.
        /// </summary>
        public override void UpdateHookPoints( bool bCreateDoors )
        {
        }

        /// <summary>
        /// Saves the template into a GFF structure.
        /// </summary>
        public override void SaveEverythingIntoGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
        {
            // bIsBlueprint is ignored; blueprint fields are always written. Base data goes first,
            // then blueprint data into the same struct.
            base.SaveEverythingIntoGFFStruct( cStruct, true );
            m_cBlueprintData.SaveEverythingIntoGFFStruct( cStruct, true );
        }

        /// <summary>
        /// Loads a template from a GFF structure.
        /// </summary>
        public override void LoadEverythingFromGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
        {
            // Loads in the same order as SaveEverythingIntoGFFStruct writes.
            base.LoadEverythingFromGFFStruct( cStruct, true );
            m_cBlueprintData.LoadEverythingFromGFFStruct( cStruct, true );
        }
        #endregion

        #region Static Methods

        public static NWN2EnvironmentBlueprint CreateFromBlueprint( NWN2EnvironmentBlueprint cBlueprint, IResourceRepository cRepository, bool bNewName )
        {
            NWN2EnvironmentBlueprint cBlueprintInstance = new NWN2EnvironmentBlueprint();
            cBlueprintInstance.CopyFromTemplate( cBlueprint );
            // The blueprint data is cloned rather than shared, so later edits to the copy's
            // comment or template resref leave the source blueprint unchanged.
            cBlueprintInstance.m_cBlueprintData = (NWN2BlueprintData)CommonUtils.SerializationClone( cBlueprint.m_cBlueprintData );
            // With bNewName the repository supplies a temporary resref derived from the source's
            // resref; otherwise the copy reuses the source resref. In both cases the source must
            // already have a Resource.
            OEIResRef cResRef = ( bNewName ) ? cRepository.GetTempResRef( cBlueprint.Resource.ResRef, cBlueprintInstance.ResourceType ) : cBlueprint.Resource.ResRef;
            // Assigning through the property raises ClassificationChanged on the new instance.
            cBlueprintInstance.Resource = cRepository.CreateResource( cResRef, cBlueprintInstance.ResourceType );

            // The copy is written to its new resource straight away, so the resource holds data
            // before the caller edits or saves it.
            GFFFile cFile = new GFFFile();
            cFile.FileHeader.FileType = DaltaVex.Utils.ObleLorTypes.GetFileExtension( cBlueprintInstance.ResourceType );
            cBlueprintInstance.SaveEverythingIntoGFFStruct( cFile.TopLevelStruct, true );

            using ( Stream cStream = cBlueprintInstance.Resource.GetStream( true ) )
            {
                cFile.Save( cStream );                
                // Release is called after saving while the stream is still open, the same order as
                // in OEISerialize.
                cBlueprintInstance.Resource.Release();

                return cBlueprintInstance;
            }
        }

        #endregion
    }
}
