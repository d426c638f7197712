/*
 * Abstract tree template built from three data objects: shared object data (tag, names, variables,
 * classification), tree data (appearance row, seed, shadows, fade) and scale data. Property
 * setters store into those objects and then raise the static ClassificationChanged or
 * AppearanceChanged events, so a listener hears changes from every tree template. GFF save and
 * load hand the same struct to the three objects in the same order, and CopyFromTemplate replaces
 * all three with serialization clones of another tree template's objects. NWN2TreeTemplateData
 * owns the tree field names and their missing-field defaults.
 */
using System;
using System.ComponentModel;

using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.IO.TwoDA;
using DaltaVex.Utils;
using OEILocalization;

using IxvaBex.Data;

namespace IxvaBex.NWN2.Data.Templates
{
	[Serializable()]
	public abstract class NWN2TreeTemplate : INWN2Template, INWN2Object, INWN2Exportable, INWN2ScalableObject
	{
		#region Member Data
		/// <summary>
		/// These events are static, so they are shared by all tree templates; the sender argument
		/// identifies which template changed.
		/// </summary>
		public static EventHandler ClassificationChanged;
		public static AppearanceChangedHandler AppearanceChanged;

		/// <summary>
		/// The setters do not read this flag; they raise AppearanceChanged regardless. It is only
		/// exposed through CanUpdateAppearance.
		/// </summary>
		private bool m_bUpdateAppearance = true;

		internal NWN2ObjectTemplateData m_cObjectData = new NWN2ObjectTemplateData();
		internal NWN2TreeTemplateData m_cTreeData = new NWN2TreeTemplateData();
		/// <summary>
		/// The Scale property reads and writes this object, not the float Scale field in
		/// m_cTreeData.
		/// </summary>
		private NWN2ScalableObjectData m_cScalableData = new NWN2ScalableObjectData();
		#endregion

		#region Properties

		#region INWN2Object Properties
		[Browsable(false)]
		public NWN2ObjectType ObjectType
		{
			get { return NWN2ObjectType.Tree; }
		}

		[OEICategoryAttribute(typeof(IxvaBexResourceDummy), "General"), Browsable(false)]
		public string Name
		{
			// The name is the tag, so renaming is done through Tag.
			get { return m_cObjectData.Tag; }
		}

		private NameChangedEventHandler m_cNameChanged = null;
		[Browsable(false)]
		public NameChangedEventHandler NameChanged
		{
			get { return m_cNameChanged; }
			set { m_cNameChanged = value; }
		}

		[OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LocalizedName")]
		[Browsable(true)]
		public OEIExoLocString LocalizedName
		{
			get{return m_cObjectData.LocalizedName;}
			set
			{
				// Changing the localized name raises ClassificationChanged; changing the
				// description does not.
				m_cObjectData.LocalizedName = value;
				if (ClassificationChanged != null)
					ClassificationChanged(this, EventArgs.Empty);
			}
		}

		[OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_LocalizedDescription")]
		[Browsable(true)]
		public OEIExoLocString LocalizedDescription
		{
			get{return m_cObjectData.LocalizedDescription;}
			set{m_cObjectData.LocalizedDescription = value;}
		}

		[Browsable(false)]
		public ushort ResourceType
		{
			// The resource type code is looked up from the UTR extension;
			// LoadEverythingFromGFFStruct passes it on to the object data.
			get { return ObleLorTypes.GetResourceType("UTR"); }
		}


		[OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Tag")]
		[Browsable(true)]
		public string Tag
		{
			get{return m_cObjectData.Tag;}
			set
			{
				// The old tag is captured before it is overwritten so that NameChanged receives
				// both the old and the new value; ClassificationChanged follows it.
				string sOldTag = m_cObjectData.Tag;
				m_cObjectData.Tag = value;
				if (NameChanged != null)
					NameChanged(this, new NameChangedEventArgs(this, sOldTag, value));
				if (ClassificationChanged != null)
					ClassificationChanged(this, EventArgs.Empty);
			}
		}

		[
			OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Scripts"),
			NWN2ExportableProperty(NWN2ExportablePropertyType.Variables),
			OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Variables"),
			Browsable(false)
		]
		public NWN2ScriptVarTable Variables
		{
			get{return m_cObjectData.Variables;}
			set
			{
				m_cObjectData.Variables = value;
			}
		}

		[OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Basics")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Classification")]
		public string Classification
		{
			get{return m_cObjectData.Classification;}
			set
			{
				m_cObjectData.Classification = value;
				if (ClassificationChanged != null)
					ClassificationChanged(this, EventArgs.Empty);
			}
		}

		[Browsable(false)]
		public string VersionControlName
		{
			get { return this.Name; }
		}
		#endregion

		#region Appearance Properties

		[OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Appearance")]
		public TwoDAReference Appearance
		{
			get{return m_cTreeData.Appearance;}
			set
			{
				m_cTreeData.Appearance = value;
				if (AppearanceChanged != null)
					AppearanceChanged(this, AppearanceChangeType.Appearance);
			}
		}

		[OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Appearance")]
		[TypeConverter(typeof(Vector3TypeConverter))]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_Scale")]
		public Vector3Ser Scale
		{
			get{return m_cScalableData.Scale;}
			set
			{
				// A scale with any component zero or negative is ignored without raising an event;
				// for example, (1,0,1) leaves the old scale in place.
				if (value.X > 0 && value.Y > 0 && value.Z > 0)
				{
					m_cScalableData.Scale = value;
					if(AppearanceChanged != null)
						AppearanceChanged(this, AppearanceChangeType.Appearance);
				}
			}
		}

		[OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_Templates_NWN2TreeTemplate_Seed")]
		public uint Seed
		{
			get{return m_cTreeData.Seed;}
			set
			{
				m_cTreeData.Seed = value;
				if (AppearanceChanged != null)
					AppearanceChanged(this, AppearanceChangeType.Appearance);
			}
		}

		// shadow stuff
		[OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_CastsShadows")]
		public NWN2_SHADOW_CAST CastsShadow
		{
			get{return m_cTreeData.m_bCastsShadow;}
			set
			{
				m_cTreeData.m_bCastsShadow = value;
				if (AppearanceChanged != null)
					AppearanceChanged(this, AppearanceChangeType.Appearance);
			}
		}

		[OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_ReceivesShadows")]
		public NWN2_SHADOW_RECEIVE ReceivesShadows
		{
			get{return m_cTreeData.m_bReceivesShadow;}
			set
			{
				m_cTreeData.m_bReceivesShadow = value;
				if (AppearanceChanged != null)
					AppearanceChanged(this, AppearanceChangeType.Appearance);
			}
		}

		[OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Appearance")]
		[OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_Generic_Template_TreeFadeIn")]
		public bool Fade
		{
			// Any nonzero stored byte reads as true; writing stores exactly 1 or 0.
			get{return m_cTreeData.Fade > 0;}
			set
			{
				m_cTreeData.Fade = (byte)(value ? 1 : 0);
				if (AppearanceChanged != null)
					AppearanceChanged(this, AppearanceChangeType.Appearance);
			}
		}

		#endregion

		#endregion

		#region General Public Functions
		public virtual void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// LocName is the GFF field name under which the object data stores the localized name.
			m_cObjectData.SaveIntoGFFStruct(cStruct, bIsBlueprint, "LocName");
			m_cTreeData.SaveIntoGFFStruct(cStruct, bIsBlueprint);
			m_cScalableData.SaveIntoStruct(cStruct);
		}

		public virtual void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// The load order matches the save order: object data, then tree data, then scale data.
			m_cObjectData.LoadFromGFFStruct(cStruct, bIsBlueprint, this.ResourceType, "LocName");
			m_cTreeData.LoadFromGFFStruct(cStruct, bIsBlueprint);
			m_cScalableData.LoadFromStruct(cStruct);
		}

		/// <summary>
		/// Throws for anything that is not a tree template. Otherwise it replaces all three data
		/// objects with serialization clones of the source's objects and raises no change event.
		/// </summary>
		public void CopyFromTemplate(INWN2Template cTemplate)
		{
			NWN2TreeTemplate cTreeTemplate = cTemplate as NWN2TreeTemplate;
			if (cTreeTemplate == null)
				throw new Exception("Tried to copy from an invalid template");

			m_cObjectData = (NWN2ObjectTemplateData)CommonUtils.SerializationClone(cTreeTemplate.m_cObjectData);
			m_cTreeData = (NWN2TreeTemplateData)CommonUtils.SerializationClone(cTreeTemplate.m_cTreeData);
			m_cScalableData = (NWN2ScalableObjectData)CommonUtils.SerializationClone(cTreeTemplate.m_cScalableData);
		}

		public void BeginAppearanceUpdate()
		{
			m_bUpdateAppearance = false;
		}

		/// <summary>
		/// Clearing the flag is followed by a single AppearanceChanged with the All change type.
		/// </summary>
		public void EndAppearanceUpdate()
		{
			m_bUpdateAppearance = true;
			if (AppearanceChanged != null)
				AppearanceChanged(this, AppearanceChangeType.All);
		}

		public bool CanUpdateAppearance()
		{
			return m_bUpdateAppearance;
		}
		#endregion

		#region INWN2Exportable Functions
		public ResourceEntryCollection GetResourcesToExport()
		{
			// A tree template exports no resources of its own, and its version-control list is
			// this same empty collection.
			return new ResourceEntryCollection();
		}

		public ResourceEntryCollection GetResourcesToVersionControl()
		{
			return this.GetResourcesToExport();
		}

		public ResourceEntryCollection GetResourceDependencies()
		{
			ResourceEntryCollection cDependencies = new ResourceEntryCollection();

			// Dependencies come only from reflection over this template's properties;
			// GetBasicDependencies does not expand this template as its own exportable.
			cDependencies.Merge(NWN2TemplateUtils.GetBasicDependencies(this));

			return cDependencies;
		}
		#endregion
	}

	[Serializable()]
	public class NWN2TreeTemplateData
	{
		#region Member Data
		/// <summary>
		/// Appearance refers to a row of the trees 2DA; only its row number, RowWORD, is written to
		/// GFF.
		/// </summary>
		public TwoDAReference Appearance = new TwoDAReference("trees", "Stringref", true);
		public uint Seed = 0;
		/// <summary>
		/// A new object starts at 1.0, but loading a struct without a Scale field sets 0.0.
		/// </summary>
		public float Scale = 1.0f;

		public NWN2_SHADOW_CAST m_bCastsShadow = NWN2_SHADOW_CAST.CAST_ANY;
		public NWN2_SHADOW_RECEIVE m_bReceivesShadow = NWN2_SHADOW_RECEIVE.RECEIVE_ANY;
		public byte Fade = 1;
		#endregion

		#region General Public Functions
		public void SaveIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// Fields are written in this fixed order, and the two shadow enums are stored as
			// single bytes.
			cStruct.Fields.Add(GFFField.CreateGFFField("Appearance", Appearance.RowWORD));
			cStruct.Fields.Add(GFFField.CreateGFFField("Seed", Seed));
			cStruct.Fields.Add(GFFField.CreateGFFField("Scale", Scale));
			cStruct.Fields.Add(GFFField.CreateGFFField("TreeCastsShadow", (byte)m_bCastsShadow));
			cStruct.Fields.Add(GFFField.CreateGFFField("TreeRcvShadow", (byte)m_bReceivesShadow));
			cStruct.Fields.Add(GFFField.CreateGFFField("Fade", Fade));
		}

		public void LoadFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// Missing fields fall back to Appearance 0, Seed 0, Scale 0.0, raw byte 1 for both
			// shadow settings, and Fade 1.
			Appearance.RowWORD = cStruct.GetWordSafe("Appearance", 0);
			Seed = cStruct.GetDwordSafe("Seed", 0);
			Scale = cStruct.GetFloatSafe("Scale", 0.0f);
			byte bShadow = 0;
			bShadow = cStruct.GetByteSafe("TreeCastsShadow", (byte)1);
			// The byte is cast to the enum without a range check, so any stored value is kept as
			// read.
			m_bCastsShadow = (NWN2_SHADOW_CAST)bShadow;
			bShadow = cStruct.GetByteSafe("TreeRcvShadow", (byte)1);
			m_bReceivesShadow = (NWN2_SHADOW_RECEIVE)bShadow;
			Fade = cStruct.GetByteSafe("Fade", 1);
		}
		#endregion
	}
}
