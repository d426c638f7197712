using System;
using System.ComponentModel;
using System.Drawing.Design;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.UI;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.Templates
{
	/// <summary>
	/// Summary description for NWN2BlueprintInventoryItem.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class NWN2BlueprintInventoryItem : NWN2InventoryItem
	{
		/// <summary>
		/// Blueprint resource for this entry. It is null until it is assigned or loaded.
		/// </summary>
		DaltaVex.IO.IResourceEntry	m_cItem;

		/// <summary>
		/// Overrides base implementation, returns stored Item
		/// </summary>
		/// <value>Reference to blueprint UTI file</value>
		[BlueprintResource(IxvaBex.NWN2.Data.Templates.NWN2ObjectType.Item)]
		[Editor(typeof(IxvaBex.NWN2.UI.BlueprintResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(IxvaBex.NWN2.UI.BlueprintResourceEntryTypeConverter))]
		public DaltaVex.IO.IResourceEntry	Item
		{
			get{return m_cItem;}
			set
			{
				m_cItem = value;
			}
		}
		
		[Browsable(false)]
		public override Boolean	ValidItem
		{
			get
			{
				// An entry is valid only when a reference exists and it is not a
				// MissingResourceEntry.
				return m_cItem != null && !(Item is MissingResourceEntry);
			}
		}


		/// <summary>
		/// Default constructor
		/// </summary>
		public NWN2BlueprintInventoryItem(){}

		/// <summary>
		/// Constructor given an existing instance inventory item.  For easy insertion into the inventory templates.
		/// </summary>
		/// <param name="instItemToCopy"></param>
		public NWN2BlueprintInventoryItem(NWN2InstanceInventoryItem instItemToCopy)
		{
			// Keeps the instance item's template resource, not the instance itself. The argument
			// and its Item must be non-null.
			Item = instItemToCopy.Item.Template;
			Droppable = instItemToCopy.Droppable;
			Pickpocketable = instItemToCopy.Pickpocketable;
			InventoryPosition = instItemToCopy.InventoryPosition;
			InInventory = instItemToCopy.InInventory;
		}

		

		/// <summary>
		/// Outputs NWN2BlueprintInventoryItem in readable format
		/// </summary>
		/// <returns>string containing representing instance inventory item</returns>
		public override string ToString()
		{
			if(m_cItem != null)
			{
				// The blueprint's localized name in the current language is prefixed to the base
				// text. With no reference, or no blueprint found, only the base text is returned.
				INWN2Blueprint blueprint = NWN2GlobalBlueprintManager.FindBlueprint(m_cItem);
				
				if(blueprint != null)
				{
					return ((blueprint as INWN2Object).LocalizedName[BWLanguages.CurrentLanguage] + base.ToString());
				}
			}
			return base.ToString ();
		}
	
		/// <summary>
		/// Overrides base implementation to compare instance item selected
		/// </summary>
		/// <param name="obj">NWN2BlueprintInventoryItem to compare against.</param>
		/// <returns>bool indicating if equal or not</returns>
		public override bool Equals(object obj)
		{
			if(!base.Equals(obj))
				return false;

			NWN2BlueprintInventoryItem	currentItem = obj as NWN2BlueprintInventoryItem;
			if(currentItem == null)
				return false;

			// The base comparison must pass first. Two null Items count as equal. Otherwise the
			// resource entries' own Equals decides.
			if(Item == null && currentItem.Item != null ||
				Item != null && currentItem.Item == null ||
				Item != null && !Item.Equals(currentItem.Item))
				return false;

			return true;
		}

		/// <summary>
		/// Gets a persistent GFFStruct representing this object
		/// </summary>
		/// <param name="cStruct">The struct in which to save myself</param>
		public override void SaveToStruct(GFFStruct cStruct)
		{
			base.SaveToStruct (cStruct);
			
			// The field name depends on InInventory: InventoryRes for carried items, EquippedRes
			// for equipped ones. LoadFromGFFStruct picks the name with the same flag.
			if(InInventory)
			{
				cStruct.Fields.Add(GFFField.CreateGFFField("InventoryRes", 
					DaltaVex.IO.ResourceEntry.SafeResRef(m_cItem)));
			}
			else
			{
				cStruct.Fields.Add(GFFField.CreateGFFField("EquippedRes", 
					DaltaVex.IO.ResourceEntry.SafeResRef(m_cItem)));
			}
		}

		/// <summary>
		/// Reads this object in from a binary GFFStruct
		/// </summary>
		/// <param name="cStruct">The structure in which to find my data</param>
		public override void LoadFromGFFStruct(GFFStruct cStruct)
		{
			// Base loading must run first because it sets InInventory, which chooses the field
			// read below. The reference is looked up as a UTI resource.
			base.LoadFromGFFStruct (cStruct);
			
			if(InInventory)
			{
				m_cItem = DaltaVex.IO.ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("InventoryRes"), ObleLorTypes.GetResourceType("UTI"));
			}
			else
			{
				m_cItem = DaltaVex.IO.ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("EquippedRes"), ObleLorTypes.GetResourceType("UTI"));
			}
		}
	}
}
