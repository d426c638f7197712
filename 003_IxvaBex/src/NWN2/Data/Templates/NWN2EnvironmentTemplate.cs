/*
 * Defines the shared behaviour of environment templates. Each editor property reads and writes one
 * of five data objects held in the fields at the bottom: object data, environment data, tint,
 * scale and UV scroll. Setters then raise the static ClassificationChanged or AppearanceChanged
 * events, passing this as the sender, so one listener can follow every template. Tint and UV
 * scroll sets are watched for in-place edits: AddTemplateEventHandlers attaches to them from the
 * constructor and from CopyFromTemplate, and their property setters move those handlers when a set
 * is replaced. Saving and loading pass one GFF struct through the five data objects in the same
 * order. Subclasses supply hook point rebuilding and the reaction to a scale change.
 */
using System;
using System.ComponentModel;
using System.Numerics;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;
using IxvaBex.Data;
using OEILocalization;
using DaltaVex.IO.TwoDA;

namespace IxvaBex.NWN2.Data.Templates
{
	[global::System.Serializable]
	public abstract class NWN2EnvironmentTemplate : INWN2Template, INWN2Object, INWN2Exportable, INWN2Tintable, INWN2ScalableObject, INWN2UVScrollable, IRunOnSerializationClone
	{
		
		[Browsable(false)]
		public ushort ResourceType
		{
			get
			{
				return ObleLorTypes.GetResourceType("UEN");
			}
		}
		
		[Browsable(false)]
		public NWN2ObjectType ObjectType
		{
			get
			{
				return NWN2ObjectType.Environment;
			}
		}
		
		[Browsable(false)]
		public string VersionControlName
		{
			get
			{
				// The version control name is the tag, read through Name.
				return this.Name;
			}
		}
		
		[OEICategory(typeof(IxvaBexResourceDummy), "General")]
		[Browsable(false)]
		public string Name
		{
			get
			{
				// Name has no setter. Renaming goes through Tag, which is the setter that raises
				// NameChanged.
				return this.m_cObjectData.Tag;
			}
		}
		
		[Browsable(false)]
		public NameChangedEventHandler NameChanged
		{
			get
			{
				return this.m_cNameChanged;
			}
			set
			{
				this.m_cNameChanged = value;
			}
		}
		
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LocalizedName")]
		public OEIExoLocString LocalizedName
		{
			get
			{
				return this.m_cObjectData.LocalizedName;
			}
			set
			{
				this.m_cObjectData.LocalizedName = value;
				// ClassificationChanged is static and shared by all environment templates, so
				// listeners tell templates apart only by the sender.
				if (NWN2EnvironmentTemplate.ClassificationChanged != null)
				{
					NWN2EnvironmentTemplate.ClassificationChanged(this, EventArgs.Empty);
				}
			}
		}
		
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LocalizedDescription")]
		public OEIExoLocString LocalizedDescription
		{
			get
			{
				return this.m_cObjectData.LocalizedDescription;
			}
			set
			{
				this.m_cObjectData.LocalizedDescription = value;
			}
		}
		
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Variables)]
		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Variables")]
		[Browsable(false)]
		public NWN2ScriptVarTable Variables
		{
			get
			{
				return this.m_cObjectData.Variables;
			}
			set
			{
				this.m_cObjectData.Variables = value;
			}
		}
		
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tag")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		public string Tag
		{
			get
			{
				return this.m_cObjectData.Tag;
			}
			set
			{
				// The old tag is captured before it is overwritten, so NameChanged listeners
				// receive both the old and the new value.
				string tag = this.m_cObjectData.Tag;
				this.m_cObjectData.Tag = value;
				if (this.NameChanged != null)
				{
					this.NameChanged(this, new NameChangedEventArgs(this, tag, value));
				}
				if (NWN2EnvironmentTemplate.ClassificationChanged != null)
				{
					NWN2EnvironmentTemplate.ClassificationChanged(this, EventArgs.Empty);
				}
			}
		}
		
		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Classification")]
		public string Classification
		{
			get
			{
				return this.m_cObjectData.Classification;
			}
			set
			{
				this.m_cObjectData.Classification = value;
				if (NWN2EnvironmentTemplate.ClassificationChanged != null)
				{
					NWN2EnvironmentTemplate.ClassificationChanged(this, EventArgs.Empty);
				}
			}
		}
		
		public OEIUVScrollSet UVScroll
		{
			get
			{
				return this.m_cScrollData.UVScroll;
			}
			set
			{
				// The handler is detached from the outgoing set first. Otherwise that set would
				// keep raising AppearanceChanged for this template after it has been replaced.
				if (this.m_cScrollData.UVScroll != null)
				{
					this.m_cScrollData.UVScroll.UVScrollChanged -= this.HandleUVScrollChanged;
				}
				this.m_cScrollData.UVScroll = value;
				// Null is accepted here: nothing is attached, but AppearanceChanged still fires.
				if (this.m_cScrollData.UVScroll != null)
				{
					this.m_cScrollData.UVScroll.UVScrollChanged += this.HandleUVScrollChanged;
				}
				if (NWN2EnvironmentTemplate.AppearanceChanged != null)
				{
					NWN2EnvironmentTemplate.AppearanceChanged(this, AppearanceChangeType.UVScroll);
				}
			}
		}
		
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Appearance")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		public TwoDAReference Appearance
		{
			get
			{
				return this.m_cEnvironmentData.Appearance;
			}
			set
			{
				this.m_cEnvironmentData.Appearance = value;
				if (NWN2EnvironmentTemplate.AppearanceChanged != null)
				{
					NWN2EnvironmentTemplate.AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
				// Changing the appearance row also makes the subclass rebuild its hook points,
				// with bCreateDoors false.
				this.UpdateHookPoints(false);
			}
		}
		
		[IxvaBex.NWN2.Views.StartExpanded]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tint")]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Tint)]
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		public OEITintSet Tint
		{
			get
			{
				return this.m_cTintData.Tint;
			}
			set
			{
				if (this.m_cTintData.Tint != null)
				{
					this.m_cTintData.Tint.TintChanged -= this.HandleTintChanged;
				}
				this.m_cTintData.Tint = value;
				if (this.m_cTintData.Tint != null)
				{
					this.m_cTintData.Tint.TintChanged += this.HandleTintChanged;
				}
				if (NWN2EnvironmentTemplate.AppearanceChanged != null)
				{
					NWN2EnvironmentTemplate.AppearanceChanged(this, AppearanceChangeType.Tint);
				}
			}
		}
		
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Scale")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[TypeConverter(typeof(Vector3TypeConverter))]
		public Vector3Ser Scale
		{
			get
			{
				return this.m_cScalableData.Scale;
			}
			set
			{
				// The previous scale is taken before assignment so HandleScaleChanged can compare
				// old and new.
				Vector3 oldScale = (Vector3)((Vector3Ser)this.Scale);
				// Every component must be strictly positive. For example, (1, 0, 2) is dropped
				// silently: the scale stays as it was and no event is raised.
				if (value.X > 0f && value.Y > 0f && value.Z > 0f)
				{
					this.m_cScalableData.Scale = value;
					if (NWN2EnvironmentTemplate.AppearanceChanged != null)
					{
						NWN2EnvironmentTemplate.AppearanceChanged(this, AppearanceChangeType.Appearance);
					}
					// Listeners to AppearanceChanged are notified before the subclass reacts
					// through HandleScaleChanged.
					this.HandleScaleChanged(oldScale);
				}
			}
		}
		
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_CastsShadow")]
		public NWN2_SHADOW_CAST CastsShadow
		{
			get
			{
				return this.m_cEnvironmentData.m_bCastsShadow;
			}
			set
			{
				this.m_cEnvironmentData.m_bCastsShadow = value;
				if (NWN2EnvironmentTemplate.AppearanceChanged != null)
				{
					NWN2EnvironmentTemplate.AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}
		
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_ReceivesShadow")]
		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		public NWN2_SHADOW_RECEIVE ReceivesShadows
		{
			get
			{
				return this.m_cEnvironmentData.m_bReceivesShadow;
			}
			set
			{
				this.m_cEnvironmentData.m_bReceivesShadow = value;
				if (NWN2EnvironmentTemplate.AppearanceChanged != null)
				{
					NWN2EnvironmentTemplate.AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}
		
		public NWN2EnvironmentTemplate()
		{
			// Field initializers run before this body, so the tint and scroll data objects already
			// exist when handlers are attached.
			this.InitCtorData();
		}
		
		public void InitCtorData()
		{
			// Each call adds the handlers again. Running it twice on the same sets makes each
			// change notify twice.
			this.AddTemplateEventHandlers();
		}
		
		public virtual void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// LoadEverythingFromGFFStruct reads in the same order. "LocName" is the GFF label
			// passed for the localized name.
			this.m_cObjectData.SaveIntoGFFStruct(cStruct, bIsBlueprint, "LocName");
			this.m_cEnvironmentData.SaveIntoGFFStruct(cStruct, bIsBlueprint);
			this.m_cTintData.SaveIntoGFFStruct(cStruct);
			this.m_cScalableData.SaveIntoStruct(cStruct);
			this.m_cScrollData.SaveIntoGFFStruct(cStruct);
		}

		public virtual void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// Unlike saving, loading also passes this template's resource type to the object data.
			this.m_cObjectData.LoadFromGFFStruct(cStruct, bIsBlueprint, this.ResourceType, "LocName");
			this.m_cEnvironmentData.LoadFromGFFStruct(cStruct, bIsBlueprint);
			this.m_cTintData.LoadFromGFFStruct(cStruct);
			this.m_cScalableData.LoadFromStruct(cStruct);
			this.m_cScrollData.LoadFromGFFStruct(cStruct);
		}
		
		public void CopyFromTemplate(INWN2Template cTemplate)
		{

			// Only another NWN2EnvironmentTemplate, including its subclasses, is accepted.
			// Anything else, including null, throws.
			NWN2EnvironmentTemplate cFromTemplate = cTemplate as NWN2EnvironmentTemplate;
			if (cFromTemplate == null)
			{
				throw new Exception("Tried to copy from an invalid template");
			}
			// Each of the five data objects is replaced by CommonUtils.SerializationClone of the
			// source's corresponding object.
			this.m_cObjectData = (NWN2ObjectTemplateData)CommonUtils.SerializationClone(cFromTemplate.m_cObjectData);
			this.m_cEnvironmentData = (NWN2EnvironmentTemplateData)CommonUtils.SerializationClone(cFromTemplate.m_cEnvironmentData);
			this.m_cTintData = (NWN2TintableObjectData)CommonUtils.SerializationClone(cFromTemplate.m_cTintData);
			this.m_cScalableData = (NWN2ScalableObjectData)CommonUtils.SerializationClone(cFromTemplate.m_cScalableData);
			this.m_cScrollData = (NWN2UVScrollableObjectData)CommonUtils.SerializationClone(cFromTemplate.m_cScrollData);
			// Attaches this template's tint and UV scroll handlers to the newly assigned sets.
			this.AddTemplateEventHandlers();
		}
		
		public abstract void UpdateHookPoints(bool bCreateDoors);
		
		public abstract void HandleScaleChanged(Vector3 cOldScale);
		
		/// <summary>
		/// This only clears the flag read by CanUpdateAppearance. The setters above still raise
		/// AppearanceChanged while it is cleared, so listeners must consult CanUpdateAppearance
		/// themselves.
		/// </summary>
		public void BeginAppearanceUpdate()
		{
			this.m_bUpdateAppearance = false;
		}
		
		public void EndAppearanceUpdate()
		{
			// Ends the batch with a single AppearanceChanged of type All.
			this.m_bUpdateAppearance = true;
			if (NWN2EnvironmentTemplate.AppearanceChanged != null)
			{
				NWN2EnvironmentTemplate.AppearanceChanged(this, AppearanceChangeType.All);
			}
		}
		
		public bool CanUpdateAppearance()
		{
			return this.m_bUpdateAppearance;
		}
		
		public ResourceEntryCollection GetResourcesToExport()
		{
			// A new empty collection is returned on each call, and version control reuses it, so
			// neither lists any resources of this template.
			return new ResourceEntryCollection();
		}
		
		public ResourceEntryCollection GetResourcesToVersionControl()
		{
			return this.GetResourcesToExport();
		}
		
		public ResourceEntryCollection GetResourceDependencies()
		{
			ResourceEntryCollection coll = new ResourceEntryCollection();
			// Dependencies are just the basic set from NWN2TemplateUtils, merged into a fresh
			// collection.
			coll.Merge(NWN2TemplateUtils.GetBasicDependencies(this));
			return coll;
		}
		
		private void HandleTintChanged(object sender, EventArgs e)
		{
			// Forwards in-place tint edits as AppearanceChanged with this template as sender, not
			// the tint set.
			if (NWN2EnvironmentTemplate.AppearanceChanged != null)
			{
				NWN2EnvironmentTemplate.AppearanceChanged(this, AppearanceChangeType.Tint);
			}
		}

		private void HandleUVScrollChanged(object sender, EventArgs e)
		{
			if (NWN2EnvironmentTemplate.AppearanceChanged != null)
			{
				NWN2EnvironmentTemplate.AppearanceChanged(this, AppearanceChangeType.UVScroll);
			}
		}
		
		private void AddTemplateEventHandlers()
		{
			this.m_cTintData.Tint.TintChanged += this.HandleTintChanged;
			this.m_cScrollData.UVScroll.UVScrollChanged += this.HandleUVScrollChanged;
		}
		
		/// <summary>
		/// Both events are static and fire for every environment template. Handlers stay attached
		/// until removed.
		/// </summary>
		public static EventHandler ClassificationChanged;

		public static AppearanceChangedHandler AppearanceChanged;
		
		private NameChangedEventHandler m_cNameChanged;

		/// <summary>
		/// Starts true, so CanUpdateAppearance returns true until BeginAppearanceUpdate is called.
		/// </summary>
		private bool m_bUpdateAppearance = true;
		
		/// <summary>
		/// The object, environment and tint data are internal and reachable elsewhere in the
		/// assembly; scale and scroll data stay private.
		/// </summary>
		internal NWN2ObjectTemplateData m_cObjectData = new NWN2ObjectTemplateData();
		
		internal NWN2EnvironmentTemplateData m_cEnvironmentData = new NWN2EnvironmentTemplateData();

		internal NWN2TintableObjectData m_cTintData = new NWN2TintableObjectData();

		private NWN2ScalableObjectData m_cScalableData = new NWN2ScalableObjectData();

		private NWN2UVScrollableObjectData m_cScrollData = new NWN2UVScrollableObjectData();
	}
}
