/*
 * Shows a read-only summary of the inventory and equipped items of the selected placeables and
 * creatures, and lets the user edit them through NWN2CreatureInventoryEditor. UpdateFromSelection
 * fills the two text boxes and decides whether the tab shows and Edit is enabled; it runs from the
 * Load handler and, once m_bLoaded is set, on every SelectedObjects change. The Edit handler gives
 * the editor clones of the first selected object's collections, and on OK copies the result into
 * every selected object, refreshes, and raises change events. Editing is offered only when all
 * selected objects share one runtime type and hold equal collections.
 */
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Views;
using DaltaVex.Utils;
using System.ComponentModel;
using System;
using OEILocalization;

namespace IxvaBex.NWN2.UI.PropertyTabs
{
	/// <summary>
	/// Summary description for NWN2InventoryPropertyPage.
	/// </summary>
	public class NWN2InventoryPropertyPage : System.Windows.Forms.UserControl, INWN2PropertyPage
	{
		#region Variables
		#region GUI
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxInventory;
		private System.Windows.Forms.TextBox textBoxEquipment;
		private System.Windows.Forms.Button buttonEdit;
		#endregion
		private NWN2PropertyGrid pOwningGrid = null;
		private bool m_bIsTabVisible = false;

		private object[] m_oSelectedObjects = null;
		/// <summary>
		/// Set by the Load handler; until then SelectedObjects only stores the array and the Load
		/// handler does the first refresh.
		/// </summary>
		private bool m_bLoaded = false;
		private bool m_bReadOnly = false;

		/// <summary>
		/// Holds the editor most recently created by the Edit button; Dispose releases it together
		/// with the page.
		/// </summary>
		private NWN2CreatureInventoryEditor cEditor = null;
		#endregion

		#region Properties
		public NWN2PropertyGrid OwningPropertyGrid
		{
			get { return pOwningGrid; }
			set { pOwningGrid = value; }
		}

		public object[] SelectedObjects
		{
			get { return m_oSelectedObjects; }
			set 
			{
				m_oSelectedObjects = value;
                if(m_bLoaded)
				    UpdateFromSelection();			
			}
		}

		public bool IsTabVisible
		{
			get { return m_bIsTabVisible; }
			set { m_bIsTabVisible = value; }
		}

		/// <summary>
		/// Changes are written straight into the selected objects when the editor closes with OK,
		/// so the page never reports unsaved state and ignores writes.
		/// </summary>
		public bool NeedsSaving
		{
			set{}
			get{return false;}
		}

        [Browsable(false)]
        public bool ReadOnly
        {
            get
            {
                return m_bReadOnly;
            }
            set
            {
                m_bReadOnly = value;
                // UpdateFromSelection also checks m_bReadOnly, so Edit stays disabled after later
                // selection changes.
                SetEnabledState(!m_bReadOnly);
            }
        }

        #endregion

        #region Overrides
		public NWN2InventoryPropertyPage()
		{
			// This call is required by the Windows.Forms Designer.
            InitializeComponent();
		}

		protected override void Dispose(bool disposing )
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if(cEditor != null)
                {
                    cEditor.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion Overrides

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2InventoryPropertyPage));
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxInventory = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxEquipment = new System.Windows.Forms.TextBox();
			this.buttonEdit = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// textBoxInventory
			// 
			resources.ApplyResources(this.textBoxInventory, "textBoxInventory");
			this.textBoxInventory.Name = "textBoxInventory";
			this.textBoxInventory.ReadOnly = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// textBoxEquipment
			// 
			resources.ApplyResources(this.textBoxEquipment, "textBoxEquipment");
			this.textBoxEquipment.Name = "textBoxEquipment";
			this.textBoxEquipment.ReadOnly = true;
			// 
			// buttonEdit
			// 
			resources.ApplyResources(this.buttonEdit, "buttonEdit");
			this.buttonEdit.Name = "buttonEdit";
			this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
			// 
			// NWN2InventoryPropertyPage
			// 
			this.Controls.Add(this.buttonEdit);
			this.Controls.Add(this.textBoxEquipment);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.textBoxInventory);
			this.Controls.Add(this.label1);
			this.Name = "NWN2InventoryPropertyPage";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.NWN2InventoryPropertyPage_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		
		public void PageGotFocus()
		{

		}

		public void PageLostFocus()
		{

		}

		public void ShutdownGraphics()
		{
			
		}

        private void SetEnabledState( bool bEnable )
        {
            // Only Edit is toggled because both text boxes are always read-only.
            this.buttonEdit.Enabled = bEnable;
        }

        private void NWN2InventoryPropertyPage_Load(object sender, EventArgs e)
		{
			m_bLoaded = true;

			// Outside design mode only, the selection is read to fill the controls.
			if(!CommonUtils.DesignMode)
			{
                UpdateFromSelection();
			}
		}

		public void StringRefsUpdated()
		{

		}

		private void buttonEdit_Click(object sender, System.EventArgs e)
		{
			// Stays null and is passed to Run as is.
			byte[] OriginalHash = null;

			this.cEditor = new NWN2CreatureInventoryEditor();
            // The first object serves as the source for all, which is sound because Edit is
            // enabled only when every selected object has equal inventory and equipment.
            this.cEditor.EditedObject = this.m_oSelectedObjects[0] as INWN2Template;
			// Cloning the inventory means a cancelled edit leaves the original collection
			// untouched.
			this.cEditor.Inventory = CommonUtils.SerializationClone(GetInventoryCollection(this.m_oSelectedObjects[0])) as OEICollectionWithEvents;
			
			// Clone the equipped items so that if the user opts to cancel the edit, the
			// original items are not changed.
			OEICollectionWithEvents equipment = GetEquipmentCollection(this.m_oSelectedObjects[0]);
			// Placeables have no equipment collection, so the editor receives null for them.
			if(equipment==null)
			{
				this.cEditor.Equipment = null;
			}
			else
			{
				this.cEditor.Equipment = CommonUtils.SerializationClone(equipment) as NWN2EquipmentSlotCollection;
			}

			this.cEditor.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			// The editor reopens at the bounds saved from the previous session, and its final
			// bounds are saved back afterwards whether the user pressed OK or not.
			this.cEditor.Bounds = IxvaBexPreferences.Instance.Windows.InventoryEditBounds;
			
			if(this.cEditor.Run(OriginalHash) == System.Windows.Forms.DialogResult.OK)
			{
				OEICollectionWithEvents destInventory = null;
				for (int i = 0; i < this.m_oSelectedObjects.Length; ++i)
				{
				destInventory = GetInventoryCollection(this.m_oSelectedObjects[i]);
				// Object 0 receives the editor's collection itself and every later object gets its
				// own clone, so no two objects share item objects; with three selected, objects 1
				// and 2 each get a separate copy.
				OEICollectionWithEvents srcInventory = i == 0 ? this.cEditor.Inventory : (OEICollectionWithEvents)CommonUtils.SerializationClone(this.cEditor.Inventory);
				destInventory.Clear();

				// The destination's concrete collection type chooses the item type; the source
				// cast to that type holds because the edit started from an object of the same
				// runtime type.
				if(destInventory is NWN2BlueprintInventoryItemCollection)
				{
					foreach(NWN2BlueprintInventoryItem bii in ((NWN2BlueprintInventoryItemCollection) srcInventory))
					{
						((NWN2BlueprintInventoryItemCollection) destInventory).Add(bii);
					}
				}
				else if (destInventory is NWN2InstanceInventoryItemCollection)
				{
					foreach (NWN2InstanceInventoryItem ii in ((NWN2InstanceInventoryItemCollection)srcInventory))
					{
						((NWN2InstanceInventoryItemCollection)destInventory).Add(ii);
					}
				}

				//Handle slots:
				OEICollectionWithEvents destSlots = GetEquipmentCollection(this.m_oSelectedObjects[i]);
				// Only creatures return a slot collection; placeables skip this step.
				if(destSlots!=null)
				{
					NWN2EquipmentSlotCollection srcEquipment = i == 0 ? this.cEditor.Equipment : (NWN2EquipmentSlotCollection)CommonUtils.SerializationClone(this.cEditor.Equipment);
					// Slots are overwritten by index inside the existing collection rather than
					// replacing it, so srcEquipment needs at least destSlots.Count entries.
					for (int j = 0; j < destSlots.Count; ++j)
					{
						((NWN2EquipmentSlotCollection)destSlots)[j] = srcEquipment[j];
					}
				}
				}

                // Refreshes both summaries from the new contents.
                UpdateFromSelection();

				//Let listening components know that this item has changed.  Note that...
				//	...we do NOT invoke ClassificationChanged events here, because that would force
				//	   a re-creation of all creatures and placeables in the actively editing area
				//	...we DO invoke appearance changed events when we update a creature's inventory,
				//	   because we need to know when, for instance, items have been equipped
				foreach(INWN2Template template in m_oSelectedObjects)
				{
					if(template is NWN2CreatureTemplate)
					{
						NWN2CreatureTemplate creatureTemplate = (NWN2CreatureTemplate) template;
						if(NWN2CreatureTemplate.AppearanceChanged != null)
						{
							NWN2CreatureTemplate.AppearanceChanged(creatureTemplate, AppearanceChangeType.All);
						}

						// NOW, however, we DO want to notify listeners when a creature blueprint
						// changes, so that the proper prefab grouping appears in the palette.
						// (e.g. if an item gets path_no set on it in the inventory of a creature and 
						// this creature is in a prefab, we want to split the prefab up)
						if(NWN2CreatureTemplate.ClassificationChanged != null)
						{
							// We are using the classification changed event because it has the correct 
							// surgical type of invokation for what we are doing.
							NWN2CreatureTemplate.ClassificationChanged(creatureTemplate, EventArgs.Empty);
						}
						
					}

					if(template is NWN2PlaceableTemplate)
					{
						NWN2PlaceableTemplate placeableTemplate = (NWN2PlaceableTemplate) template;
						// destInventory is the last selected object's inventory, left from the
						// loop; every object received the same items, so its Count matches each.
						// InventorySize only grows: size 10 with 14 items becomes 14, size 20 with
						// 14 stays 20.
						placeableTemplate.InventorySize = (short) Math.Max((int) placeableTemplate.InventorySize, destInventory.Count);

						// A non-empty inventory turns the placeable into a container that is not
						// static.
						if(this.cEditor.Inventory.Count > 0)
						{
							placeableTemplate.HasInventory = true;
							placeableTemplate.Static= false;
						
							if(NWN2PlaceableTemplate.ClassificationChanged != null)
							{
								NWN2PlaceableTemplate.ClassificationChanged(placeableTemplate, EventArgs.Empty);
							}
						}

					}
				}
			}
			IxvaBexPreferences.Instance.Windows.InventoryEditBounds = this.cEditor.Bounds;
		}

		private void UpdateFromSelection()
		{
			this.textBoxInventory.Text = this.CreateInventoryText();
			this.textBoxEquipment.Text = this.CreateEquipmentText();

			// Every test must pass: supported types, matching inventories and equipment, and a
			// non-empty selection.
			bool bShouldShow = this.IsValidInventoryBearingType() && this.IsSelectionInventoryHomogeneous() && this.IsSelectionEquipmentHomogeneous() && this.m_oSelectedObjects!=null && this.m_oSelectedObjects.Length!=0;
            this.buttonEdit.Enabled = !this.m_bReadOnly && bShouldShow;
			// Tab visibility ignores read-only, so a read-only page still shows its summary.
			this.IsTabVisible = bShouldShow;
		}

		private string CreateInventoryText()
		{
			if(!this.IsValidInventoryBearingType())
			{
				return System.String.Empty;
			}

			if(!this.IsSelectionInventoryHomogeneous())
			{
				// Selected objects holding differing inventories show a localized mixed-value text
				// instead of a list.
				return RMManager.GetString(this.GetType(),"ES_NWN2InventoryPropertyPage_CreateEquipmentText_Mixed");
			}

			return GetInventoryCollection(this.m_oSelectedObjects[0]).ToString();
        }

		private string CreateEquipmentText()
		{
			if(!this.IsValidInventoryBearingType())
			{
				return System.String.Empty;
			}

			if(!this.IsSelectionEquipmentHomogeneous())
			{
				return RMManager.GetString(this.GetType(),"ES_NWN2InventoryPropertyPage_CreateEquipmentText_Mixed");
			}

			OEICollectionWithEvents equipment = GetEquipmentCollection(this.m_oSelectedObjects[0]);
			if(equipment != null)
			{
				return equipment.ToString();
			}

			return System.String.Empty;
		}

		/// <summary>
		/// False for an empty selection; true only when every object is a placeable or creature
		/// blueprint or instance.
		/// </summary>
		private bool IsValidInventoryBearingType()
		{
			if(this.m_oSelectedObjects==null || this.m_oSelectedObjects.Length==0)
			{
				return false;
			}
			foreach(object o in this.m_oSelectedObjects)
			{
				if(o is NWN2PlaceableBlueprint || o is NWN2PlaceableInstance || o is NWN2CreatureBlueprint || o is NWN2CreatureInstance)
				{
					continue;
				}
				else
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// An empty selection counts as homogeneous; UpdateFromSelection still rejects it through
		/// IsValidInventoryBearingType. Comparison uses the collections' own Equals.
		/// </summary>
		private bool IsSelectionInventoryHomogeneous()
		{
			if(this.m_oSelectedObjects==null || this.m_oSelectedObjects.Length==0)
			{
				return true;
			}

			if(!this.AreTypesHomogeneous())
			{
				return false;
			}

			OEICollectionWithEvents inventory = this.GetInventoryCollection(this.m_oSelectedObjects[0]);
			
			for(int i=1; i<this.m_oSelectedObjects.Length; ++i)
			{
				if(!inventory.Equals(this.GetInventoryCollection(this.m_oSelectedObjects[i])))
				{
					return false;
				}
			}

			return true;
		}

		private bool IsSelectionEquipmentHomogeneous()
		{
			if(this.m_oSelectedObjects==null || this.m_oSelectedObjects.Length==0)
			{
				return true;
			}

			OEICollectionWithEvents equipment1 = this.GetEquipmentCollection(this.m_oSelectedObjects[0]);
			// A first object without equipment, such as a placeable, ends this check as true; a
			// mix of types is still rejected by IsSelectionInventoryHomogeneous.
			if(equipment1 == null)
			{
				return true;
			}
			
			if(!this.AreTypesHomogeneous())
			{
				return false;
			}

			for(int i=1; i<this.m_oSelectedObjects.Length; ++i)
			{
				OEICollectionWithEvents equipment2 = this.GetEquipmentCollection(this.m_oSelectedObjects[i]);
				if(equipment2 == null)
				{
					// One creature among objects where the first has equipment and this one has
					// none makes the selection mixed.
					return false;
				}
				
				if(!equipment1.Equals(equipment2))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Compares exact runtime types, so a blueprint and an instance of the same kind count as
		/// different.
		/// </summary>
		private bool AreTypesHomogeneous()
		{
			if(this.m_oSelectedObjects==null || this.m_oSelectedObjects.Length==0)
			{
				return true;
			}

			Type type1 = this.m_oSelectedObjects[0].GetType();

			foreach(Object o in this.m_oSelectedObjects)
			{
				if(!o.GetType().Equals(type1))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Returns null for any type other than the four placeable and creature kinds.
		/// </summary>
		private OEICollectionWithEvents GetInventoryCollection(object oObject)
		{
			if(oObject is NWN2PlaceableBlueprint)
			{
				return ((NWN2PlaceableBlueprint) oObject).Inventory;
			}
			else if(oObject is NWN2PlaceableInstance)
			{
				return ((NWN2PlaceableInstance) oObject).Inventory;
			}
			else if(oObject is NWN2CreatureBlueprint)
			{
				return ((NWN2CreatureBlueprint) oObject).Inventory;
			}
			else if(oObject is NWN2CreatureInstance)
			{
				return ((NWN2CreatureInstance) oObject).Inventory;
			}

			return null;
		}

		/// <summary>
		/// Only creature blueprints and instances carry equipped items; everything else yields
		/// null.
		/// </summary>
		private OEICollectionWithEvents GetEquipmentCollection(object oObject)
		{
			if(oObject is NWN2CreatureBlueprint)
			{
				return ((NWN2CreatureBlueprint) oObject).EquippedItems;
			}
			else if(oObject is NWN2CreatureInstance)
			{
				return ((NWN2CreatureInstance) oObject).EquippedItems;
			}

			return null;
		}

	}


}
