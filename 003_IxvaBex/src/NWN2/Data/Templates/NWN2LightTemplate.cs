/*
 * Light template that splits its state between generic object data (tag, names, classification,
 * variables) and light data (color, range, flicker, lerp, shadow), exposing both through
 * property-grid properties. Setters write through to the data object and then raise one of two
 * static delegates shared by every light template: ClassificationChanged for naming fields and
 * AppearanceChanged for visual ones, each with the instance as sender. Edits made inside the Color
 * pair reach AppearanceChanged through a chain: the pair's ValueChanged, then the data's
 * ColorChanged, then HandleColorChanged here. Saving and loading hand the same GFF struct to both
 * data objects, object data first.
 */
using System;
using System.ComponentModel;
using ManagedElectron;
using IxvaBex.NWN2.Views;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;
using OEILocalization;

namespace IxvaBex.NWN2.Data.Templates
{
	/// <summary>
	/// Abstract, so only a subclass can be instantiated. The save and load methods are virtual so a
	/// subclass can add its own fields to the same struct.
	/// </summary>
	[Serializable]
	public abstract class NWN2LightTemplate : INWN2Template, INWN2Object, INWN2Exportable, IRunOnSerializationClone
	{
		/// <summary>
		/// These are static delegate fields rather than events. One subscriber list serves all
		/// instances, any code can replace it, and handlers tell templates apart by sender.
		/// </summary>
		public static EventHandler ClassificationChanged;
		public static AppearanceChangedHandler AppearanceChanged;

		internal NWN2ObjectTemplateData m_cObjectData = new NWN2ObjectTemplateData();
		internal NWN2LightTemplateData m_cLightData = new NWN2LightTemplateData();

		/// <summary>
		/// Per-instance name listener. It is NonSerialized, so a serialized copy of the template
		/// has no subscriber here.
		/// </summary>
		[NonSerialized]
		private IxvaBex.Data.NameChangedEventHandler m_cNameChanged;
		/// <summary>
		/// Set false by BeginAppearanceUpdate and true by EndAppearanceUpdate. The setters below do
		/// not consult it; it is only reported through CanUpdateAppearance.
		/// </summary>
		private bool m_bUpdateAppearance = true;

		[Browsable(false)]
		public NWN2ObjectType ObjectType
		{
			get { return NWN2ObjectType.Light; }
		}

		[Browsable(false)]
		[OEICategory(typeof(IxvaBexResourceDummy), "General")]
		public string Name
		{
			// Name is the tag, so renaming happens through Tag.
			get { return m_cObjectData.Tag; }
		}
		
		[Browsable(false)]
		public IxvaBex.Data.NameChangedEventHandler NameChanged
		{
			get { return m_cNameChanged; }
			set { m_cNameChanged = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LocalizedName")]
		public OEIExoLocString LocalizedName
		{
			get { return m_cObjectData.LocalizedName; }
			set
			{
				m_cObjectData.LocalizedName = value;

				// Fired after the new value is stored, so handlers read the updated name.
				if (ClassificationChanged != null)
				{
					ClassificationChanged(this, EventArgs.Empty);
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LocalizedDescription")]
		public OEIExoLocString LocalizedDescription
		{
			get { return m_cObjectData.LocalizedDescription; }
			set { m_cObjectData.LocalizedDescription = value; }
		}

		[Browsable(false)]
		public ushort ResourceType
		{
			// Looked up from the ULT type code on every read. LoadEverythingFromGFFStruct passes
			// it on to the object data.
			get { return ObleLorTypes.GetResourceType("ULT"); }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tag")]
		public string Tag
		{
			get { return m_cObjectData.Tag; }
			set 
			{
				// The old tag is captured before it is overwritten so NameChanged can report both
				// the old and the new value. NameChanged then fires before ClassificationChanged.
				string strOldName = m_cObjectData.Tag;
				m_cObjectData.Tag = value;

				if (NameChanged != null)
				{
					NameChanged(this, new IxvaBex.Data.NameChangedEventArgs(this, strOldName, value));
				}

				if (ClassificationChanged != null)
				{
					ClassificationChanged(this, EventArgs.Empty);
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Scripts")]
		[NWN2ExportableProperty(NWN2ExportablePropertyType.Variables)]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Variables")]
		public NWN2ScriptVarTable Variables
		{
			get { return m_cObjectData.Variables; }
			set { m_cObjectData.Variables = value; }
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Classification")]
		public string Classification
		{
			get { return m_cObjectData.Classification; }
			set 
			{ 
				m_cObjectData.Classification = value;

				if (ClassificationChanged != null)
				{
					ClassificationChanged(this, EventArgs.Empty);
				}
			}
		}

		[Browsable(false)]
		public string VersionControlName
		{
			// Follows Name, which is the Tag.
			get { return Name; } 
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_IsOn")]
		public bool IsOn
		{
			get { return m_cLightData.IsOn; }
			set
			{
				m_cLightData.IsOn = value;

				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_Range")]
		public float Range
		{
			get { return m_cLightData.Range; }
			set
			{
				m_cLightData.Range = value;

				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_Color")]
		[StartExpanded]
		public LightIntensityPair Color
		{
			get { return m_cLightData.Color; }
			set
			{
				m_cLightData.Color = value;

				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_LerpTargetColor")]
		[StartExpanded]
		public LightIntensityPair LerpTargetColor
		{
			get { return m_cLightData.LerpTargetColor; }
			set
			{
				m_cLightData.LerpTargetColor = value;

				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_CastsShadow")]
		public bool CastsShadow
		{
			get { return m_cLightData.m_bCastsShadow; }
			set
			{
				m_cLightData.m_bCastsShadow = value;

				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_ShadowIntensity")]
		public float ShadowIntensity
		{
			get { return m_cLightData.m_fShadowIntensity; }
			set
			{
				// Clamps the value to the range 0 to 1, so 1.5 is stored as 1.0 and -0.2 as 0.0. A
				// NaN passes both steps unchanged, since Math.Min returns NaN and NaN < 0 is
				// false.
				m_cLightData.m_fShadowIntensity = Math.Min(value, 1.0f);

				if(m_cLightData.m_fShadowIntensity < 0.0f)
				{
					m_cLightData.m_fShadowIntensity = 0.0f;
				}

				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_Flicker")]
		public bool Flicker
		{
			get { return m_cLightData.Flicker; }
			set
			{
				m_cLightData.Flicker = value;

				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_FlickerType")]
		public NWN2_LightFlickerType FlickerType
		{
			get { return m_cLightData.FlickerType; }
			set
			{
				m_cLightData.FlickerType = value;

				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_FlickerRate")]
		public float FlickerRate
		{
			get { return m_cLightData.FlickerRate; }
			set
			{
				m_cLightData.FlickerRate = value;

				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_FlickerVariance")]
		public float FlickerVariance
		{
			get { return m_cLightData.FlickerVariance; }
			set
			{
				m_cLightData.FlickerVariance = value;

				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_Lerp")]
		public bool Lerp
		{
			get { return m_cLightData.Lerp; }
			set
			{
				m_cLightData.Lerp = value;

				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		[OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2LightTemplate_LerpPeriod")]
		public float LerpPeriod
		{
			get { return m_cLightData.LerpPeriod; }
			set
			{
				m_cLightData.LerpPeriod = value;

				if (AppearanceChanged != null)
				{
					AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		public NWN2LightTemplate()
		{
			InitCtorData();
		}

		/// <summary>
		/// Must run again whenever m_cLightData is replaced, so that edits inside its Color keep
		/// raising AppearanceChanged.
		/// </summary>
		public void InitCtorData()
		{
			m_cLightData.AddColorEventHandlers();

			AddTemplateEventHandlers();
		}

		/// <summary>
		/// Object data is written first, using LocalizedName as the name label, and the light
		/// fields follow in the same struct. LoadEverythingFromGFFStruct reads them back in the
		/// same order.
		/// </summary>
		public virtual void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			m_cObjectData.SaveIntoGFFStruct(cStruct, bIsBlueprint, "LocalizedName");
			m_cLightData.SaveIntoGFFStruct(cStruct, bIsBlueprint);
		}

		public virtual void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			m_cObjectData.LoadFromGFFStruct(cStruct, bIsBlueprint, ResourceType, "LocalizedName");
			m_cLightData.LoadFromGFFStruct(cStruct, bIsBlueprint);
		}

		/// <summary>
		/// Replaces both data objects with objects produced by CommonUtils.SerializationClone from
		/// the source. A null or non-light template fails the as cast and throws.
		/// </summary>
		public void CopyFromTemplate(INWN2Template cTemplate)
		{
			NWN2LightTemplate cLightTemplate = cTemplate as NWN2LightTemplate;
			if (cLightTemplate == null)
			{
				throw new Exception("Tried to copy from an invalid template");
			}

			m_cObjectData = (NWN2ObjectTemplateData)CommonUtils.SerializationClone(cLightTemplate.m_cObjectData);
			m_cLightData = (NWN2LightTemplateData)CommonUtils.SerializationClone(cLightTemplate.m_cLightData);
			// ColorChanged is NonSerialized, so the cloned data arrives with no listeners, and
			// both links of the color chain are subscribed again here. No AppearanceChanged is
			// raised for the copy itself.
			m_cLightData.AddColorEventHandlers();

			AddTemplateEventHandlers();
		}

		/// <summary>
		/// Pairs with EndAppearanceUpdate. Only the flag changes; this class suppresses no
		/// notification while it is false.
		/// </summary>
		public void BeginAppearanceUpdate()
		{
			this.m_bUpdateAppearance = false;
		}

		/// <summary>
		/// Restores the flag and raises a single AppearanceChanged with AppearanceChangeType.All
		/// once the batch ends.
		/// </summary>
		public void EndAppearanceUpdate()
		{
			this.m_bUpdateAppearance = true;
			if (AppearanceChanged != null)
			{
				AppearanceChanged(this, AppearanceChangeType.All);
			}
		}

		public bool CanUpdateAppearance()
		{
			return this.m_bUpdateAppearance;
		}

		/// <summary>
		/// Returns a new empty collection on each call, and version control reuses the same empty
		/// set.
		/// </summary>
		public ResourceEntryCollection GetResourcesToExport()
		{
			return new ResourceEntryCollection();
		}

		public ResourceEntryCollection GetResourcesToVersionControl()
		{
			return GetResourcesToExport();
		}

		/// <summary>
		/// Only what NWN2TemplateUtils.GetBasicDependencies reports for this template is merged
		/// into a fresh collection.
		/// </summary>
		public ResourceEntryCollection GetResourceDependencies()
		{
			ResourceEntryCollection cResources = new ResourceEntryCollection();
			cResources.Merge(NWN2TemplateUtils.GetBasicDependencies(this));

			return cResources;
		}

		/// <summary>
		/// Subscribes this template to the current m_cLightData. After that object is replaced this
		/// must run again, because the earlier subscription stays on the old object.
		/// </summary>
		private void AddTemplateEventHandlers()
		{
			m_cLightData.ColorChanged += this.HandleColorChanged;
		}

		/// <summary>
		/// Last link of the color chain. A change inside Color arrives here and is re-raised as an
		/// Appearance change with this template as sender.
		/// </summary>
		private void HandleColorChanged(object sender, EventArgs e)
		{
			if (AppearanceChanged != null)
			{
				AppearanceChanged(this, AppearanceChangeType.Appearance);
			}
		}
	}
}
