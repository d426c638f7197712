/*
 * A Windows Forms control that lists a creature's equipment slots in a four-column tree list: slot
 * name, item name, droppable and pickpocketable. Setting Equipment supplies the slot objects that
 * become node tags; PopulateList builds the rows once the control has loaded, and
 * UpdateEquipmentList with UpdateNode refreshes the item cells from each slot's current item.
 * Clicking a checkbox toggles the matching flag on the slot's item, while copy, cut and drag
 * gather the selected slots' items into a typed collection for the clipboard or drag data. A drop
 * either moves inventory items into the slot under the cursor or builds items from dragged item
 * blueprints, and any displaced item is pushed into Inventory.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DaltaVex.Utils;
using DaltaVex.UI;
using DaltaVex.IO;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.TypedCollections;

namespace IxvaBex.NWN2.UI
{
	public class NWN2EquipmentCollectionPanel : System.Windows.Forms.UserControl, IClipboardSupport
	{
		private GlacialComponents.Controls.GlacialTreeList.GlacialTreeList listView;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// True as soon as any selected slot holds a blueprint item whose resource is present and
		/// not a MissingResourceEntry, or an instance item with a non-null Item. Empty slots and
		/// unresolved blueprints never enable copying.
		/// </summary>
		public bool CanCopy
		{
			get {
				foreach( GlacialComponents.Controls.GlacialTreeList.GTLTreeNode slot in listView.SelectedNodes )
				{
					NWN2EquipmentSlot inventorySlot = slot.Tag as NWN2EquipmentSlot;
					if( inventorySlot.Item != null )
					{
						NWN2BlueprintInventoryItem inventoryItem = inventorySlot.Item as NWN2BlueprintInventoryItem;
						NWN2InstanceInventoryItem anotherItem    = inventorySlot.Item as NWN2InstanceInventoryItem;

						if( ( inventoryItem != null ) || ( anotherItem != null ) )
						{
							if( inventoryItem != null && (inventoryItem.Item != null) && !(inventoryItem.Item is DaltaVex.IO.MissingResourceEntry) )
							{
								return true;
							}
							else if( (anotherItem!= null) && (anotherItem.Item != null ) )
							{
								return true;
							}
						}
					}
				}
				return false;
			}
		}
		/// <summary>
		/// Cutting is allowed under the same conditions as copying, because Cut itself begins with
		/// Copy.
		/// </summary>
		public bool CanCut
		{
			get { 
				return this.CanCopy;
			}
		}
		/// <summary>
		/// Always false; Paste below does nothing, so pasting into this panel is never offered.
		/// </summary>
		public bool CanPaste
		{
			get { 
				return false;
			}
		}

		/// <summary>
		/// Equipment slots, looked up by slot flag in PopulateList and by position in
		/// UpdateEquipmentList.
		/// </summary>
		NWN2EquipmentSlotCollection m_cEquipment;
		public NWN2EquipmentSlotCollection Equipment
		{
			get { return m_cEquipment; }
			// Before Load the rows are not built yet and Load will populate them, so the list is
			// rebuilt here only after the control has loaded.
			set
			{
				m_cEquipment = value;
				if ( m_bLoaded ) PopulateList();
			}
		}

		/// <summary>
		/// Collection that receives an item displaced from a slot by a drop, and from which a
		/// dropped inventory item is removed. Its runtime type also decides which dragged
		/// collection kind DragOver accepts.
		/// </summary>
		OEICollectionWithEvents m_cInventory;
		public OEICollectionWithEvents Inventory
		{
			get { return m_cInventory; }
			set
			{
				m_cInventory = value;
			}
		}

		/// <summary>
		/// Returns the tag of each selected node in selection order; these are the slot objects
		/// assigned in PopulateList, or null when Equipment was unset at that time.
		/// </summary>
		public ArrayList SelectedSlots
		{
			get
			{
				ArrayList aSlots = new ArrayList();
				foreach( GlacialComponents.Controls.GlacialTreeList.GTLTreeNode node in listView.SelectedNodes )
				{
					aSlots.Add( node.Tag );
				}
				return aSlots;
			}
		}

		/// <summary>
		/// Its runtime type decides what a dropped blueprint becomes: a blueprint item for a
		/// blueprint creature, a new item instance for an instance creature.
		/// </summary>
		NWN2CreatureTemplate m_pCreature;
		public NWN2CreatureTemplate Creature
		{
			get { return m_pCreature; }
			set
			{
				m_pCreature = value;
			}
		}

		/// <summary>
		/// Raised with the tree list's own KeyDown arguments, so a host can handle keys pressed in
		/// the list.
		/// </summary>
		public event KeyEventHandler TreeKeyDown;
		/// <summary>
		/// Set once in Load; PopulateList runs from the Equipment setter only after this is true.
		/// </summary>
		bool m_bLoaded = false;

		public NWN2EquipmentCollectionPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn1 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2EquipmentCollectionPanel));
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn2 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn3 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn4 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			this.listView = new GlacialComponents.Controls.GlacialTreeList.GlacialTreeList();
			this.SuspendLayout();
			// 
			// listView
			// 
			this.listView.AllowDrop = true;
			gtlColumn1.ImageIndex = -1;
			gtlColumn1.Name = "Slot";
			resources.ApplyResources(gtlColumn1, "gtlColumn1");
			gtlColumn1.Width = 200;
			gtlColumn2.ImageIndex = -1;
			gtlColumn2.Name = "Item";
			resources.ApplyResources(gtlColumn2, "gtlColumn2");
			gtlColumn3.CheckBoxes = true;
			gtlColumn3.ImageIndex = -1;
			gtlColumn3.Name = "Droppable";
			resources.ApplyResources(gtlColumn3, "gtlColumn3");
			gtlColumn3.Width = 70;
			gtlColumn4.CheckBoxes = true;
			gtlColumn4.ImageIndex = -1;
			gtlColumn4.Name = "Pickpocketable";
			resources.ApplyResources(gtlColumn4, "gtlColumn4");
			gtlColumn4.Width = 80;
			this.listView.Columns.AddRange(new GlacialComponents.Controls.GlacialTreeList.GTLColumn[] {
            gtlColumn1,
            gtlColumn2,
            gtlColumn3,
            gtlColumn4});
			resources.ApplyResources(this.listView, "listView");
			this.listView.HotTrackingColor = System.Drawing.SystemColors.HotTrack;
			this.listView.Name = "listView";
			this.listView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.listView.SelectionColor = System.Drawing.SystemColors.Highlight;
			this.listView.UnfocusedSelectionColor = System.Drawing.SystemColors.Highlight;
			this.listView.NodeDrag += new GlacialComponents.Controls.GlacialTreeList.GTLEventHandler(this.listView_NodeDrag);
			this.listView.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.listView_GiveFeedback);
			this.listView.DragDrop += new System.Windows.Forms.DragEventHandler(this.listView_DragDrop);
			this.listView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView_KeyDown);
			this.listView.DragEnter += new System.Windows.Forms.DragEventHandler(this.listView_DragEnter);
			this.listView.AfterCheck += new GlacialComponents.Controls.GlacialTreeList.GTLEventHandler(this.listView_NodeCheck);
			this.listView.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.listView_QueryContinueDrag);
			this.listView.DragLeave += new System.EventHandler(this.listView_DragLeave);
			this.listView.DragOver += new System.Windows.Forms.DragEventHandler(this.listView_DragOver);
			// 
			// NWN2EquipmentCollectionPanel
			// 
			this.Controls.Add(this.listView);
			this.Name = "NWN2EquipmentCollectionPanel";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.NWN2EquipmentCollectionPanel_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region Cut, Copy, Paste for items

		// Create an inventory collection for the selected item(s).
		private bool CreateSelectionCollection(out OEICollectionWithEvents cCollection, out string sFormatName )
		{
			// Only the typed variable matching the kind chosen in the first loop is non-null when
			// the second loop adds items.
			NWN2BlueprintInventoryItemCollection cBlueprintCollection = null;
			NWN2InstanceInventoryItemCollection cInstanceCollection = null;

			cCollection = null;
			sFormatName = string.Empty;

			// A new collection is created for each selected node, so the collection kept matches
			// the item kind of the last selected node. With no selection, cCollection stays null.
			foreach( GlacialComponents.Controls.GlacialTreeList.GTLTreeNode node in listView.SelectedNodes )
			{
				if( (node.Tag as NWN2EquipmentSlot).Item is NWN2BlueprintInventoryItem )
				{
					cCollection = cBlueprintCollection = new NWN2BlueprintInventoryItemCollection();
					sFormatName = NWN2BlueprintInventoryItemCollection.ClipboardFormat.Name;
				}
				else
				{
					cCollection = cInstanceCollection = new NWN2InstanceInventoryItemCollection();
					sFormatName = NWN2InstanceInventoryItemCollection.ClipboardFormat.Name;
				}
			}

			// Adds the slot's own item objects rather than copies, which lets listView_NodeDrag
			// find the source slots by reference with IndexOf.
			foreach( GlacialComponents.Controls.GlacialTreeList.GTLTreeNode node in listView.SelectedNodes )
			{
				NWN2EquipmentSlot slot = node.Tag as NWN2EquipmentSlot;
				if( slot.Item is NWN2BlueprintInventoryItem )
				{
					cBlueprintCollection.Add( (slot.Item as NWN2BlueprintInventoryItem) );
				}
				else
				{
					cInstanceCollection.Add( (slot.Item as NWN2InstanceInventoryItem) );
				}

			}
			return true;
		}
		/// <summary>
		/// The data is stored under the collection's clipboard format name, with format conversion
		/// allowed, and the clipboard is told to keep it after the application exits.
		/// </summary>
		public void Copy()
		{
			DataObject oDataObject = new DataObject();
			OEICollectionWithEvents cCollection = null;
			string sFormatName = string.Empty;
			if( this.CreateSelectionCollection( out cCollection, out sFormatName ) )
			{
				oDataObject.SetData( sFormatName, true, cCollection);
				Clipboard.SetDataObject(oDataObject,true);
			}
		}
		/// <summary>
		/// Slots are emptied only in the panel; the cut items are not added to Inventory.
		/// </summary>
		public void Cut()
		{
			Copy();

			foreach( GlacialComponents.Controls.GlacialTreeList.GTLTreeNode node in this.listView.SelectedNodes )
			{
				NWN2EquipmentSlot slot = node.Tag as NWN2EquipmentSlot;
				slot.Item = null;
			}

			UpdateEquipmentList();
		}
		public void Paste()
		{
		}
		#endregion

		#region Populate and Update List
		/// <summary>
		/// The flag is set even in design mode, but the list is filled only at run time.
		/// </summary>
		private void NWN2EquipmentCollectionPanel_Load(object sender, System.EventArgs e)
		{
			m_bLoaded = true;
			if ( !DaltaVex.Utils.CommonUtils.DesignMode )
			{
				PopulateList();
				UpdateEquipmentList();
			}
		}
		/// <summary>
		/// True while UpdateNode writes check states, so any AfterCheck raised during that refresh
		/// does not toggle item flags.
		/// </summary>
		bool m_bInUpdateNode = false;
		private void listView_NodeCheck(object sender, GlacialComponents.Controls.GlacialTreeList.GTLEventArgs args)
		{

			// The handler flips the item's flag instead of reading the cell, so it stays in step
			// only while the cell already mirrors the flag, which UpdateNode keeps.
			if ( m_bInUpdateNode ) return;

			if (  args.Column == this.listView.Columns.GetColumnIndex("Droppable") )
			{
				NWN2EquipmentSlot cSlot = args.TreeNode.Tag as NWN2EquipmentSlot;
				if ( cSlot != null )
				{
					NWN2InventoryItem cItem = cSlot.Item;
					if (cItem!=null)
					{
						cItem.Droppable = !cItem.Droppable;
					}
				}
			}
			else if (  args.Column == this.listView.Columns.GetColumnIndex("Pickpocketable") )
			{
				NWN2EquipmentSlot cSlot = args.TreeNode.Tag as NWN2EquipmentSlot;
				if ( cSlot != null )
				{
					NWN2InventoryItem cItem = cSlot.Item;
					if (cItem!=null)
					{
						cItem.Pickpocketable = !cItem.Pickpocketable;
					}
				}
			}
		}

		private void listView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if ( this.TreeKeyDown != null ) this.TreeKeyDown( sender, e );
		}

		/// <summary>
		/// Populates the equipment list with one node per equipment slot, tagged with the
		/// matching equipment slot, and then fills in item names and the droppable and
		/// pickpocketable flags.
		/// </summary>
		private void PopulateList()
		{
			try
			{
				// BeginUpdate and EndUpdate bracket the rebuild, and the finally block ends the
				// update even if building a row throws.
				this.listView.BeginUpdate();
				this.listView.Nodes.Clear();

				// One row is built for each of the slot flag values 1 << 0 through 1 << 17.
				for ( int i = 0; i < 18; ++i )
				{
					GlacialComponents.Controls.GlacialTreeList.GTLTreeNode node = new GlacialComponents.Controls.GlacialTreeList.GTLTreeNode();
					this.listView.Nodes.Add( node );

					// Each row's slot is a single-bit flag value: i = 0 gives 1, i = 3 gives 8, i
					// = 17 gives 131072.
					NWN2Game.InventorySlot enumValue = (NWN2Game.InventorySlot)(1 << i);

					if ( Equipment != null )
					{
						node.Tag = Equipment[enumValue];
					}
					// Creates the named sub-items that the "Slot", "Item", "Droppable" and
					// "Pickpocketable" lookups below and in UpdateNode rely on.
					CommonUtils.CreateSubItemsForTreeItem( node, listView );

					node.SubItems["Slot"].Text = OEILocalization.LocalizedEnumTypeConverter.GetLocalizedEnumString( enumValue );
				}
			}
			finally
			{
				this.listView.EndUpdate();
			}

			UpdateEquipmentList();
		}
		/// <summary>
		/// Row i is refreshed from Equipment[i], so this relies on the rows built by PopulateList
		/// lining up with the collection's positional order.
		/// </summary>
		public void UpdateEquipmentList()
		{
			if (Equipment == null) return;

			try
			{
				this.listView.BeginUpdate();
				for ( int i = 0; i < Equipment.Count; ++i )
				{
					GlacialComponents.Controls.GlacialTreeList.GTLTreeNode node = this.listView.Nodes[i];
					NWN2InventoryItem item = Equipment[i].Item;
					UpdateNode( node, item );
				}
			}
			finally
			{
				this.listView.EndUpdate();
			}
		}

		void UpdateNode(GlacialComponents.Controls.GlacialTreeList.GTLTreeNode cNode, NWN2InventoryItem cItem )
		{
			try
			{
				m_bInUpdateNode = true;

				// Cells are cleared first, so an empty slot or an item whose name cannot be
				// resolved shows a blank name and unchecked boxes.
				cNode.SubItems["Item"].Text               = String.Empty;
				cNode.SubItems["Droppable"].CheckState    = CheckState.Unchecked;
				cNode.SubItems["Pickpocketable"].CheckState = CheckState.Unchecked ;

				if ( cItem == null )
				{
					return;
				}

				NWN2BlueprintInventoryItem cBlueprintItem = cItem as NWN2BlueprintInventoryItem;
				NWN2InstanceInventoryItem cInstanceItem = cItem as NWN2InstanceInventoryItem;
				if ( cBlueprintItem != null )
				{
					if ( (cBlueprintItem.Item != null) && !(cBlueprintItem.Item is MissingResourceEntry) )
					{
						// The displayed name comes from the item blueprint found by the item's
						// ResRef; if no item blueprint is found, the name cell stays blank.
						NWN2ItemBlueprint cBlueprint =
							NWN2GlobalBlueprintManager.FindBlueprint( NWN2ObjectType.Item, cBlueprintItem.Item.ResRef, true, true, true ) as NWN2ItemBlueprint;
						if ( cBlueprint != null )
						{
							cNode.SubItems["Item"].Text = cBlueprint.LocalizedName[ BWLanguages.CurrentLanguage];
						}
					}
				}
				else if ( cInstanceItem != null )
				{
					if ( cInstanceItem.Item != null )
					{
						cNode.SubItems["Item"].Text = cInstanceItem.Item.LocalizedName[ BWLanguages.CurrentLanguage];
					}
				}

				// The flags are shown for every non-null item, even when its name could not be
				// resolved.
				cNode.SubItems["Droppable"].CheckState     = cItem.Droppable ? CheckState.Checked : CheckState.Unchecked;
				cNode.SubItems["Pickpocketable"].CheckState  = cItem.Pickpocketable ? CheckState.Checked : CheckState.Unchecked;
			}
			finally
			{
				m_bInUpdateNode = false;
			}
		}
		#endregion
		#region Drag and Drop

		/// <summary>
		/// Source slots are noted before DoDragDrop, which blocks until the drop or cancel. They
		/// are emptied afterward only when the drag ended in a move.
		/// </summary>
		private void listView_NodeDrag(object o, GlacialComponents.Controls.GlacialTreeList.GTLEventArgs args)
		{
			// The drag starts only when CanCopy finds at least one copyable item in the selection.
			if ( !this.CanCopy ) return;

			OEICollectionWithEvents cCollection = null;
			string sFormatName = null;
			this.CreateSelectionCollection( out cCollection, out sFormatName );

			ArrayList aMoveNodes = new ArrayList();
			// Indices are recorded before the drag, because a drop onto this same panel can change
			// the slots' items while DoDragDrop is blocking.
			for ( int i = 0; i < Equipment.Count; ++i )
			{

				if ( (Equipment[i].Item != null ) && ( cCollection.IndexOf( Equipment[i].Item ) >= 0 ) )
				{
					aMoveNodes.Add( i ); //save the index of the collection and remove later

				}
			}
			if ( this.listView.DoDragDrop( cCollection, DragDropEffects.Copy | DragDropEffects.Move ) == DragDropEffects.Move )
				foreach (int i in aMoveNodes)
				{
					Equipment[i].Item = null;
				}
			// Refreshes even after a copy or a cancelled drag, so the rows show changes made by a
			// drop onto this panel.
			UpdateEquipmentList();
		}
		private void listView_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Drop coordinates arrive in screen space and must be converted to list coordinates
			// before looking up the target row.
			Point cPoint = new Point( e.X, e.Y );
			cPoint = this.listView.PointToClient( cPoint );

			NWN2EquipmentSlot cSlot = listView.GetNodeAt( cPoint.X, cPoint.Y ).Tag as NWN2EquipmentSlot;
			// Each dragged item in turn replaces the slot's item. Dragging A and B onto a slot
			// holding C sends C to Inventory, puts A in the slot, then sends A to Inventory and
			// leaves B in the slot.
			if(e.Data.GetDataPresent(NWN2BlueprintInventoryItemCollection.ClipboardFormat.Name))
			{
				foreach ( NWN2BlueprintInventoryItem item in e.Data.GetData(NWN2BlueprintInventoryItemCollection.ClipboardFormat.Name) as NWN2BlueprintInventoryItemCollection )
				{
					NWN2BlueprintInventoryItem newItem = item;
					// A copy places a serialization clone in the slot; a move places the dragged
					// object itself.
					if( e.Effect == DragDropEffects.Copy )
					{
						newItem = CommonUtils.SerializationClone( item ) as NWN2BlueprintInventoryItem;
					}
					if( (cSlot.Item != null) && (this.Inventory != null) && (cSlot.Item.ValidItem) )
					{
						if( cSlot.Item is NWN2BlueprintInventoryItem )
						{
							(this.Inventory as NWN2BlueprintInventoryItemCollection).Add( cSlot.Item as NWN2BlueprintInventoryItem );
						}
						else if( cSlot.Item is NWN2InstanceInventoryItem )
						{
							(this.Inventory as NWN2InstanceInventoryItemCollection).Add( cSlot.Item as NWN2InstanceInventoryItem );
						}
					}
					// Removing the dragged item from Inventory makes a drag out of the inventory
					// list a transfer into the slot.
					if( this.Inventory != null )
						(this.Inventory as NWN2BlueprintInventoryItemCollection).Remove( item );
					cSlot.Item = newItem;
				}
			}
			else if(e.Data.GetDataPresent(NWN2InstanceInventoryItemCollection.ClipboardFormat.Name))
			{
				foreach ( NWN2InstanceInventoryItem item in e.Data.GetData(NWN2InstanceInventoryItemCollection.ClipboardFormat.Name) as NWN2InstanceInventoryItemCollection )
				{
					NWN2InstanceInventoryItem newItem = item;
					if( e.Effect == DragDropEffects.Copy )
					{
						newItem = CommonUtils.SerializationClone( item ) as NWN2InstanceInventoryItem;
					}
					if( (cSlot.Item != null) && (this.Inventory != null) && (cSlot.Item.ValidItem) )
					{
						if( cSlot.Item is NWN2BlueprintInventoryItem )
						{
							(this.Inventory as NWN2BlueprintInventoryItemCollection).Add( cSlot.Item as NWN2BlueprintInventoryItem );
						}
						else if( cSlot.Item is NWN2InstanceInventoryItem )
						{
							(this.Inventory as NWN2InstanceInventoryItemCollection).Add( cSlot.Item as NWN2InstanceInventoryItem );
						}
					}
					if( this.Inventory != null )
						(this.Inventory as NWN2InstanceInventoryItemCollection).Remove( item );
					cSlot.Item = newItem;
				}
			}
			else if( e.Data.GetDataPresent(NWN2BlueprintCollection.ClipboardFormat.Name) )
			{
				// Blueprints are turned into items of the kind Creature needs; when Creature is
				// neither a blueprint nor an instance creature, nothing is placed in the slot.
				NWN2BlueprintCollection bprintCollection = e.Data.GetData(NWN2BlueprintCollection.ClipboardFormat.Name) as NWN2BlueprintCollection;
				if( this.Creature is NWN2CreatureBlueprint )
				{
					foreach( NWN2ItemBlueprint bp in bprintCollection ) 
					{
						// Create an item for the blueprint
						NWN2BlueprintInventoryItem item = new NWN2BlueprintInventoryItem();
						item.Item = bp.Resource;
						if( e.Effect == DragDropEffects.Copy )
						{
							item = CommonUtils.SerializationClone( item ) as NWN2BlueprintInventoryItem;
						}
						
						// Take the current item and move it to the inventory
						if( (cSlot.Item != null) && (this.Inventory != null) && (cSlot.Item.ValidItem) )
						{
							if( cSlot.Item is NWN2BlueprintInventoryItem )
							{
								(this.Inventory as NWN2BlueprintInventoryItemCollection).Add( cSlot.Item as NWN2BlueprintInventoryItem );
							}
							else if( cSlot.Item is NWN2InstanceInventoryItem )
							{
								(this.Inventory as NWN2InstanceInventoryItemCollection).Add( cSlot.Item as NWN2InstanceInventoryItem );
							}
						}
						
						// Put the item in the slot
						cSlot.Item = item;
						if( this.Inventory != null )
							(this.Inventory as NWN2BlueprintInventoryItemCollection).Remove( item );
					}
				}
				else if( this.Creature is NWN2CreatureInstance )
				{
					foreach( NWN2ItemBlueprint bp in bprintCollection ) 
					{
						// Create an instance item using the blueprint
						NWN2InstanceInventoryItem item = new NWN2InstanceInventoryItem();
						// An instance creature gets a new item instance built from the blueprint's
						// resource rather than a reference to the blueprint.
						item.Item = new NWN2ItemInstance( bp.Resource );		
				
						if( e.Effect == DragDropEffects.Copy )
						{
							item = CommonUtils.SerializationClone( item ) as NWN2InstanceInventoryItem;
						}
				
						// Take the current item and move it to the inventory
						if( (cSlot.Item != null) && (this.Inventory != null) && (cSlot.Item.ValidItem) )
						{
							if( cSlot.Item is NWN2BlueprintInventoryItem )
							{
								(this.Inventory as NWN2BlueprintInventoryItemCollection).Add( cSlot.Item as NWN2BlueprintInventoryItem );
							}
							else if( cSlot.Item is NWN2InstanceInventoryItem )
							{
								(this.Inventory as NWN2InstanceInventoryItemCollection).Add( cSlot.Item as NWN2InstanceInventoryItem );
							}
						}
				
						// Put the item in the slot
						cSlot.Item = item;
					}
				}
			}
			UpdateEquipmentList();
		}
		private void listView_DragEnter(object sender, DragEventArgs e)
		{
		}
		private void listView_DragLeave(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// The effect stays None unless the cursor is over a row, the slot accepts every dragged
		/// item, none of them is already in that slot, and dragged inventory items are of the
		/// Inventory's kind when one is set.
		/// </summary>
		private void listView_DragOver(object sender, DragEventArgs e)
		{

			// Starting from None means every early return below refuses the drop.
			e.Effect = DragDropEffects.None;

			Point pt = this.listView.PointToClient( new Point(e.X, e.Y) );

			GlacialComponents.Controls.GlacialTreeList.GTLCoords gtlC = this.listView.InterpretCoords(pt.X, pt.Y );

			if ( gtlC.Node == null )
			{
				return;
			}
			NWN2EquipmentSlot cSlot = gtlC.Node.Tag as NWN2EquipmentSlot;
			if(e.Data.GetDataPresent(NWN2BlueprintInventoryItemCollection.ClipboardFormat.Name) || e.Data.GetDataPresent(NWN2InstanceInventoryItemCollection.ClipboardFormat.Name))
			{
				// The blueprint-item format is tried first, and the instance-item format is used
				// when that data is missing.
				OEICollectionWithEvents cCollection = e.Data.GetData(NWN2BlueprintInventoryItemCollection.ClipboardFormat.Name) as OEICollectionWithEvents;
				if ( cCollection == null )
					cCollection = e.Data.GetData(NWN2InstanceInventoryItemCollection.ClipboardFormat.Name) as OEICollectionWithEvents;
				// When Inventory is set, the dragged collection must have exactly the same runtime
				// type, so blueprint items and instance items are never mixed.
				if ( (this.Inventory != null) && !this.Inventory.GetType().Equals( cCollection.GetType() ) )
					return;

				if ( cCollection != null )
				{
					foreach( NWN2InventoryItem item in cCollection )
					{
						if ( !cSlot.AcceptsItem(item) ) 
						{
							return;
						}
					}
				}

				// Dropping an item onto the slot that already holds that same object is refused.
				foreach( NWN2InventoryItem item in cCollection )
				{
					if( cSlot.Item == item )
					{
						return;
					}
				}
			}
			else if( e.Data.GetDataPresent(NWN2BlueprintCollection.ClipboardFormat.Name) )
			{
				OEICollectionWithEvents cCollection = e.Data.GetData(NWN2BlueprintCollection.ClipboardFormat.Name) as OEICollectionWithEvents;
				if ( cCollection == null ) 
					return;
				// Each blueprint is wrapped in a temporary blueprint item only to ask the slot
				// whether it would accept it.
				foreach( NWN2ItemBlueprint bp in cCollection ) 
				{
					// Create an item for the blueprint
					NWN2BlueprintInventoryItem item = new NWN2BlueprintInventoryItem();
					item.Item = bp.Resource;

					if( !cSlot.AcceptsItem(item) || (cSlot.Item == item) )
					{
						return;
					}
				}
			}

			// A KeyState of exactly 1 means only the left mouse button is down, with no modifier
			// keys; Copy is picked only then.
			if ((e.KeyState == 1) && ((e.AllowedEffect & DragDropEffects.Copy) != 0))
			{
				e.Effect = DragDropEffects.Copy;
			}

			// This check runs after the Copy check, so whenever the source allows Move it replaces
			// Copy; Copy remains only when Move is not allowed.
			if ((e.AllowedEffect & DragDropEffects.Move) != 0)
			{ // 'Move' allowed
				e.Effect = DragDropEffects.Move;
			}
		}
		private void listView_GiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			e.UseDefaultCursors = true;
		}
		/// <summary>
		/// Escape cancels the drag and releasing the left button (bit 1 of KeyState) drops; any
		/// other state keeps dragging.
		/// </summary>
		private void listView_QueryContinueDrag(object sender, System.Windows.Forms.QueryContinueDragEventArgs e)
		{
			if (e.EscapePressed)
			{ // Abort
				e.Action = System.Windows.Forms.DragAction.Cancel;
			}
			else if ((e.KeyState & 1) == 0)
			{ // left mouse button not pressed ==> Drop Node
				e.Action = System.Windows.Forms.DragAction.Drop;
			}
			else
			{ // drag any longer
				e.Action = System.Windows.Forms.DragAction.Continue;
			}
		}
		#endregion

	}
	
}
