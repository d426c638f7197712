/*
 * Abstract base for placed effect templates that exposes editable properties over two serializable
 * data objects: the shared object data (tag, names, classification, variables) and the effect data
 * (effect resource and active flag). Setters write through to those objects and raise events.
 * NameChanged is per instance, while ClassificationChanged and AppearanceChanged are static,
 * shared by every template of this type, and carry the template as sender. GFF save and load
 * delegate to both data objects in the same order. CopyFromTemplate replaces both objects with
 * serialization clones of another template's data.
 */
using System;
using System.ComponentModel;
using IxvaBex.Data;

using OEILocalization;

using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.Templates
{
	// <summary>A class to store placed effect template data in.</summary>
	[Serializable]
	public abstract class NWN2PlacedEffectTemplate : INWN2Template, INWN2Object, INWN2Exportable
	{
		#region IDataObject: Event handlers
		// Description: When the in game name of the template has changed, tell the toolset
		private NameChangedEventHandler m_cNameChanged = null;
		#endregion

		#region INWN2Object
		[ Browsable(false) ]
		public NWN2ObjectType ObjectType
		{
			get { return NWN2ObjectType.PlacedEffect; }
		}

        [Browsable(false)]
		[OEICategory(typeof(IxvaBexResourceDummy), "General")]
		public string Name
		{
			// Name is the tag, so renaming goes through the Tag setter, which raises NameChanged.
			get { return m_cObjectData.Tag; }
		}

        [Browsable(false)]
		public NameChangedEventHandler NameChanged
		{
			get { return m_cNameChanged; }
			set { m_cNameChanged = value; }
		}

		#endregion

		#region INWN2Template implementation
		// Description: The game object has changed its classification
		public static EventHandler ClassificationChanged;
		// Description: The appearance of the object has changed
		public static AppearanceChangedHandler AppearanceChanged;


		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LocalizedName")]
		public OEIExoLocString LocalizedName
		{
			get { return m_cObjectData.LocalizedName; }
			set
			{
				// Changing the localized name raises ClassificationChanged, not NameChanged. The
				// Tag setter is the only one here that raises NameChanged.
				m_cObjectData.LocalizedName = value;
				if (ClassificationChanged != null)
				{
					ClassificationChanged(this, System.EventArgs.Empty);
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LocalizedDescription")]
		public OEIExoLocString LocalizedDescription
		{
			get { return m_cObjectData.LocalizedDescription; }
			// The description setter raises no event.
			set { m_cObjectData.LocalizedDescription = value; }
		}

		[ Browsable( false ) ]
		public ushort ResourceType
		{
			get
			{
				// The UPE type is resolved on each read, and LoadEverythingFromGFFStruct passes it
				// on to the object data.
				return ObleLorTypes.GetResourceType("UPE");
			}
		}

		[ OEICategory(typeof(IxvaBexResourceDummy), "Basics") ]
		[ OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tag") ]
		public string Tag
		{
			get { return m_cObjectData.Tag; }
			set 
			{
				// The old tag is captured before assignment so NameChangedEventArgs can carry both
				// the old and new values. Listeners then also receive ClassificationChanged.
				string sOldTag = m_cObjectData.Tag;
				m_cObjectData.Tag = value;
				if (NameChanged != null)
				{
					NameChanged(this, new NameChangedEventArgs(this, sOldTag, value));
				}
				if (ClassificationChanged != null)
				{
					ClassificationChanged(this, System.EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// The Variables exportable type lets NWN2PropertyExporter find this property through
		/// reflection, even though it is hidden from the grid.
		/// </summary>
		[ Browsable( false ) ]
		[ OEICategory(typeof(IxvaBexResourceDummy), "Scripts") ]
		[ NWN2ExportableProperty(NWN2ExportablePropertyType.Variables) ]
		[ OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Variables") ]
		public NWN2ScriptVarTable Variables
		{
			get { return m_cObjectData.Variables; }
			set { m_cObjectData.Variables = value; }
		}
        
		[ OEICategory(typeof(IxvaBexResourceDummy), "Basics") ]
		[ OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Classification") ]
		public string Classification
		{
			get { return m_cObjectData.Classification; }
			set 
			{
				m_cObjectData.Classification = value; 
				if( ClassificationChanged != null )
				{
					ClassificationChanged(this, System.EventArgs.Empty);
				}
			}
		}

		[ Browsable( false ) ]
		public string VersionControlName
		{
			// This goes through Name, so the version-control name is also the tag.
			get { return Name; }
		}
		#endregion

		#region INWN2Exportable implementation
		public virtual void SaveEverythingIntoGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
		{
			// Object data is written first, with LocName as the key for the localized name. The
			// effect fields are then appended to the same flat struct, so their keys must not
			// clash with the object data's keys.
			m_cObjectData.SaveIntoGFFStruct(cStruct, bIsBlueprint, "LocName");
			m_cPlacedEffectData.SaveIntoGFFStruct(cStruct, bIsBlueprint);
		}

		public virtual void LoadEverythingFromGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
		{
			// Load mirrors the save order and the LocName key, and both parts read from the same
			// struct.
			m_cObjectData.LoadFromGFFStruct(cStruct, bIsBlueprint, this.ResourceType, "LocName");
			m_cPlacedEffectData.LoadFromGFFStruct(cStruct, bIsBlueprint);
		}
		#endregion

		#region INWN2Template implementation
		public void CopyFromTemplate( INWN2Template cTemplate )
		{
			// Any subclass of this template is accepted, and every other template type throws.
			NWN2PlacedEffectTemplate cOther = cTemplate as NWN2PlacedEffectTemplate;
			if ( cOther == null )
			{
				throw new Exception("Tried to copy from an invalid template");
			}
			// Serialization clones give this template its own copies, so later edits to either
			// template do not reach the other. No change events are raised, and the
			// appearance-update flag is left as it was.
			m_cObjectData = (NWN2ObjectTemplateData)CommonUtils.SerializationClone(cOther.m_cObjectData);
			m_cPlacedEffectData = (NWN2PlacedEffectTemplateData) CommonUtils.SerializationClone(cOther.m_cPlacedEffectData);
		}
		#endregion

		// Description: Turn off appearance updates for the placed effect
		public void BeginAppearanceUpdate()
		{
			// Begin and End only toggle the flag that CanUpdateAppearance reports. The property
			// setters here still raise AppearanceChanged while the flag is off.
			m_bUpdateAppearance = false;
		}

		// Description: Turn on appearance updates for the placed effect
		public void EndAppearanceUpdate()
		{
			m_bUpdateAppearance = true;
			if (AppearanceChanged != null)
			{
				// Ending an update always raises AppearanceChanged with All, even if nothing
				// changed since BeginAppearanceUpdate.
				AppearanceChanged(this, AppearanceChangeType.All);
			}
		}
		
		// Description: Check to see if you can update the appearance of a placed effect template
		// Return: bool true if the appearance can be updated, false otherwise
		public bool CanUpdateAppearance()
		{
			return m_bUpdateAppearance;
		}

		#region INWN2Exportable implementation
		public ResourceEntryCollection GetResourcesToExport()
		{
			// Each call returns a new, empty collection, and GetResourcesToVersionControl returns
			// the same result.
			ResourceEntryCollection cRetval = new ResourceEntryCollection();
			return cRetval;
		}

		public ResourceEntryCollection GetResourcesToVersionControl()
		{
			return GetResourcesToExport();
		}

		public ResourceEntryCollection GetResourceDependencies()
		{
			ResourceEntryCollection cRetval = new ResourceEntryCollection();
			// The dependency list holds only what GetBasicDependencies reports for this template.
			cRetval.Merge(NWN2TemplateUtils.GetBasicDependencies(this));

			return cRetval;
		}
		#endregion

        // Description: A flag that is used to determine whether the appearance should update, or not
        private bool m_bUpdateAppearance = true;
        /// <summary>
        /// Holds the tag, names, classification and variables. CopyFromTemplate replaces this
        /// object rather than updating it.
        /// </summary>
        internal NWN2ObjectTemplateData m_cObjectData = new NWN2ObjectTemplateData();

		// Description: The effect's data, for when it is unique to this template
		internal NWN2PlacedEffectTemplateData m_cPlacedEffectData = new NWN2PlacedEffectTemplateData();

		#region INWN2Template
        // Description: The resource itself referenced by the placed effect template
        [OEICategory(typeof(IxvaBexResourceDummy), "Behavior"), DaltaVex.Utils.ResourceEntry("SEF")]
        [OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2PlacedEffectTemplate_Effect")]
		public DaltaVex.IO.IResourceEntry Effect
        {
			get { return m_cPlacedEffectData.Effect; }
			set 
			{ 
				// Setting the effect raises AppearanceChanged with Appearance, not All.
				m_cPlacedEffectData.Effect = value;
				if( AppearanceChanged != null )
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
        }
        #endregion

		#region NWN2PlacedEffectTemplate: Special
		// Description: Whether or not the placed effect template is active
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2PlacedEffectTemplate_Active")]
		[Browsable( false )]
		public bool Active
		{
			get { return m_cPlacedEffectData.Active; }
			set 
			{
				// Active is hidden from the grid but still raises AppearanceChanged when set.
				m_cPlacedEffectData.Active = value;
				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}
		#endregion
	}
}
