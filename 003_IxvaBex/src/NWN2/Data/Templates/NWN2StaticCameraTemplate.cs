/*
 * Wraps a static camera template (resource type "USC") as two serializable parts: object data
 * shared with other template kinds (tag, localized name and description, classification,
 * variables) and camera data, which holds only FOV. Properties forward to those parts; setting
 * Tag, LocalizedName or Classification raises the static ClassificationChanged event, and Tag also
 * raises the per-instance NameChanged with old and new values. Loading and saving handle the
 * shared part first and the camera part second in the same GFF struct. CopyFromTemplate replaces
 * both parts with clones from another camera template, and Begin/EndAppearanceUpdate toggle a
 * flag, the end call firing AppearanceChanged with All.
 */
using System;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;
using System.ComponentModel;
using IxvaBex.Data;
using OEILocalization;

namespace IxvaBex.NWN2.Data.Templates
{
	[Serializable]
	public abstract class NWN2StaticCameraTemplate : INWN2Template, INWN2Object
	{
		#region Events

		/// <summary>
		/// These events are static, so a handler attached once hears changes from every static
		/// camera template and must use the sender to tell which one changed.
		/// </summary>
		public static EventHandler ClassificationChanged;
		public static AppearanceChangedHandler AppearanceChanged;

		#endregion Events

		#region Data

		// Shared static camera data
		internal NWN2ObjectTemplateData m_cObjectData = new NWN2ObjectTemplateData();

		// Unique static camera data
		internal NWN2StaticCameraTemplateData m_cStaticCameraData = new NWN2StaticCameraTemplateData();

		#endregion Data

		#region INWN2Object
		[Browsable(false)]
		public NWN2ObjectType ObjectType
		{
			get
			{
				return NWN2ObjectType.StaticCamera;
			}
		}

		[Browsable(false)]
		[OEICategory(typeof(IxvaBexResourceDummy), "General")]
		public string Name
		{
			get
			{
				// There is no separate name field; Name is the tag, so it changes whenever Tag is
				// set and is what VersionControlName returns.
				return m_cObjectData.Tag;
			}
		}

		NameChangedEventHandler m_cNameChanged;
		/// <summary>
		/// event handler for NameChanged event
		/// </summary>
		[Browsable(false)]
		public NameChangedEventHandler NameChanged
		{
			get
			{
				return m_cNameChanged;
			}
			set
			{
				m_cNameChanged = value;
			}
		}
		#endregion

		#region INWN2Template

		/// <summary>
		/// The localized name of this static camera.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LocalizedName")]
		public OEIExoLocString LocalizedName
		{
			get
			{
				return m_cObjectData.LocalizedName;
			}
			set
			{
				m_cObjectData.LocalizedName = value;

				if (ClassificationChanged != null)
					ClassificationChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The localized description of this static camera.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LocalizedDescription")]
		public OEIExoLocString LocalizedDescription
		{
			get
			{
				return m_cObjectData.LocalizedDescription;
			}
			set
			{
				m_cObjectData.LocalizedDescription = value;
			}
		}


		/// <summary>
		/// The filetype identifier of this template file.
		/// </summary>
		[Browsable(false)]
		public ushort ResourceType
		{
			get
			{
				// The type is looked up from "USC" on every read; LoadEverythingFromGFFStruct
				// passes it into the shared-data load.
				return ObleLorTypes.GetResourceType("USC");
			}
		}

		/// <summary>
		/// The tag of this static camera. Used because other objects reference this item by name.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tag")]
		public string Tag
		{
			get
			{
				return m_cObjectData.Tag;
			}
			set
			{
				// The old tag is saved before assignment so NameChanged handlers receive both the
				// previous and the new name.
				string strTag = m_cObjectData.Tag;
				m_cObjectData.Tag = value;

				if (NameChanged != null)
					NameChanged(this,
						 new IxvaBex.Data.NameChangedEventArgs(this, strTag, value));

				if (ClassificationChanged != null)
					ClassificationChanged(this, EventArgs.Empty);
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Variables)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Variables")]
		/// <summary>
		/// ScriptVarTable
		/// </summary>
		public NWN2ScriptVarTable Variables
		{
			get
			{
				return m_cObjectData.Variables;
			}
			set
			{
				m_cObjectData.Variables = value;
			}
		}

		/// <summary>
		/// Tag Classification.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Classification")]
		public string Classification
		{
			get
			{
				return m_cObjectData.Classification;
			}
			set
			{
				m_cObjectData.Classification = value;

				if (ClassificationChanged != null)
					ClassificationChanged(this, EventArgs.Empty);
			}
		}
		#endregion

		#region INWN2Exportable
		[Browsable(false)]
		public string VersionControlName
		{
			get
			{
				return this.Name;
			}
		}
		#endregion

		#region Properties

		[Browsable(false)]
		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		/// <summary>
		/// FOV
		/// </summary>
		public float FOV
		{
			get
			{
				return m_cStaticCameraData.FOV;
			}
			set
			{
				m_cStaticCameraData.FOV = value;
			}
		}

		#endregion Properties

		#region Constructors

		public NWN2StaticCameraTemplate()
		{
		}

		#endregion Constructors

		#region Functions

		public virtual void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// "LocName" is the GFF label used for the localized name, and the load below uses the
			// same label so the field round-trips.
			m_cObjectData.SaveIntoGFFStruct(cStruct, bIsBlueprint, "LocName");
			m_cStaticCameraData.SaveIntoGFFStruct(cStruct, bIsBlueprint);
		}
		public virtual void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			m_cObjectData.LoadFromGFFStruct(cStruct, bIsBlueprint, ResourceType, "LocName");
			m_cStaticCameraData.LoadFromGFFStruct(cStruct, bIsBlueprint);
		}

		public void CopyFromTemplate(INWN2Template cTemplate)
		{
			// Only a NWN2StaticCameraTemplate or subclass is accepted; anything else, including
			// null, throws before either part is replaced.
			NWN2StaticCameraTemplate xFrom = cTemplate as NWN2StaticCameraTemplate;
			if (null == xFrom)
				throw new Exception("Tried to copy from an invalid template");

			// Both parts are replaced by the results of CommonUtils.SerializationClone rather than
			// by the source template's own objects.
			m_cObjectData =
			(NWN2ObjectTemplateData)CommonUtils.SerializationClone(xFrom.m_cObjectData);
			m_cStaticCameraData =
			(NWN2StaticCameraTemplateData)CommonUtils.SerializationClone(xFrom.m_cStaticCameraData);
		}

		public void BeginAppearanceUpdate()
		{
			// Calls do not nest: one EndAppearanceUpdate after two BeginAppearanceUpdate calls
			// already turns updates back on.
			m_bUpdateAppearance = false;
		}
		public void EndAppearanceUpdate()
		{
			// The flag is restored before the event fires, so handlers that check
			// CanUpdateAppearance see true.
			m_bUpdateAppearance = true;
			if (AppearanceChanged != null)
				AppearanceChanged(this, AppearanceChangeType.All);
		}

		public bool CanUpdateAppearance()
		{
			return m_bUpdateAppearance;
		}

		private bool m_bUpdateAppearance = true;
		#endregion Functions

		#region INWN2Exportable Members

		public DaltaVex.IO.ResourceEntryCollection GetResourcesToExport()
		{
			// A new empty collection is returned on each call; GetResourcesToVersionControl reuses
			// this result.
			return new DaltaVex.IO.ResourceEntryCollection();
		}

		public DaltaVex.IO.ResourceEntryCollection GetResourcesToVersionControl()
		{
			return GetResourcesToExport();
		}

		public DaltaVex.IO.ResourceEntryCollection GetResourceDependencies()
		{
			DaltaVex.IO.ResourceEntryCollection cRet = new DaltaVex.IO.ResourceEntryCollection();

			// Dependencies come only from the basic template dependencies, merged into a fresh
			// collection so the caller owns the result.
			cRet.Merge(NWN2TemplateUtils.GetBasicDependencies(this));

			return cRet;
		}

		#endregion
	}
}
