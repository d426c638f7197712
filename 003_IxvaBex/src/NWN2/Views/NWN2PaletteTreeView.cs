using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DaltaVex.UI;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using GlacialComponents.Controls.GlacialTreeList;
using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.TypedCollections;
using IxvaBex.NWN2.Groups;
using IxvaBex.NWN2.Dialogs;
using DaltaVex.Utils;
using DaltaVex.IO.TalkTable;
using OEILocalization;

namespace IxvaBex.NWN2.Views
{
	/// <summary>
	/// Palette support methods
	/// </summary>
	public class NWN2PaletteTreeView : UserControl, IClipboardSupport
	{
		/// <summary>
		/// One search dialog is shared by every palette instance.
		/// </summary>
		private static NWN2BlueprintSearchDialog BSD = new NWN2BlueprintSearchDialog();

		#region Member Variables

		/// <summary>
		/// When true, each add or remove opens and closes its own tree update. BeginUpdate sets it
		/// to false so that one outer update covers a whole batch. This is a single flag, not a
		/// count, so nested Begin/End pairs end bulk mode at the first EndUpdate.
		/// </summary>
		private bool m_bSingleUpdate = true;
		private Dictionary<INWN2Object, GTLTreeNode> m_cObjectToTreeNode = new Dictionary<INWN2Object, GTLTreeNode>();
		private Dictionary<NWN2InstanceInventoryItem, GTLTreeNode> m_cItemToTreeNode = new Dictionary<NWN2InstanceInventoryItem, GTLTreeNode>();

		/// <summary>
		/// Captures the decimal digits inside braces, such as the 12 in "{12}".
		/// </summary>
		private static Regex ms_cStringRefRegex = new Regex(@"\{([0-9]+)\}");

		#endregion

		#region IClipboardSupport Members

		public bool CanCopy
		{
			get
			{
				bool bInstances = false;
				bool bItems = false;
				foreach (GTLTreeNode cNode in Tree.SelectedNodes)
				{
					if (cNode.Tag as INWN2Template != null)
						bInstances = true;
					if (cNode.Tag is NWN2InstanceInventoryItem)
						bItems = true;
				}

				// Copy is allowed only when the selection holds templates or inventory items, but
				// not both. An empty selection gives false.
				return (bInstances ^ bItems);
			}
		}

		public bool CanPaste
		{
			get
			{
				return false;
			}
		}

		public bool CanCut
		{
			get
			{
				return false;
			}
		}

		#endregion

		/// <summary>
		/// The underlying tree list control.
		/// </summary>
		[Browsable(false)]
		public GlacialTreeList Tree
		{
			get { return treeListPalette; }
		}

		[Browsable(false)]
		public bool MultiSelect
		{
			// Reports false until the tree list exists.
			get { return (treeListPalette != null) ? treeListPalette.MultiSelect : false; }
			set
			{
				if (treeListPalette != null)
					treeListPalette.MultiSelect = value;
			}
		}

		public object[] Selection
		{
			set
			{
				treeListPalette.ClearSelection();
				// The current selection is cleared first. Entries that are not INWN2Object, and
				// objects not shown in the palette, are skipped.
				for (int i = 0; i < value.Length; i++)
				{
					INWN2Object cObject = value[i] as INWN2Object;

					if (cObject != null)
						AddObjectToSelection(cObject);
				}
			}
		}

		[OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Key")]
		/// <summary>
		/// Event for key handling
		/// </summary>
		public event KeyEventHandler TreeKeyUp;

		[OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Action")]
		/// <summary>
		/// Event for tree double clicks
		/// </summary>
		public event EventHandler TreeDoubleClick;

		[OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Behavior")]
		/// <summary>
		/// Event for node selection
		/// </summary>
		public event GTSelectionChangedEventHandler SelectedIndexChanged;

		[OEICategoryAttribute(typeof(IxvaBexResourceDummy), "Behavior")]
		/// <summary>
		/// Event for item selection, including double click and return key
		/// </summary>
		public event EventHandler ItemSelected;
		#region Construction

		public NWN2PaletteTreeView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The template ClassificationChanged events are static, so they hold this control alive
		/// until it unsubscribes.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!CommonUtils.DesignMode)
			{
				RemoveEventHandlers();
			}

			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private IContainer components;
		private System.Windows.Forms.Label labelFilter;
		private IxvaBex.NWN2.UI.FilterBox textFilter;
		private System.Windows.Forms.RadioButton radioName;
		private System.Windows.Forms.RadioButton radioTag;
		private System.Windows.Forms.RadioButton radioResref;
		private GlacialComponents.Controls.GlacialTreeList.GlacialTreeList treeListPalette;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

		/// <summary>
		/// Initialize the user control
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2PaletteTreeView));
			GlacialComponents.Controls.GlacialTreeList.GTLColumn NameColumn = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn TagColumn = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn ResRefColumn = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn LootableColumn = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			this.treeListPalette = new GlacialComponents.Controls.GlacialTreeList.GlacialTreeList();
			this.labelFilter = new System.Windows.Forms.Label();
			this.textFilter = new IxvaBex.NWN2.UI.FilterBox();
			this.radioName = new System.Windows.Forms.RadioButton();
			this.radioTag = new System.Windows.Forms.RadioButton();
			this.radioResref = new System.Windows.Forms.RadioButton();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// treeListPalette
			// 
			this.treeListPalette.AllowDrop = true;
			resources.ApplyResources(this.treeListPalette, "treeListPalette");
			NameColumn.ImageIndex = -1;
			NameColumn.Name = "Name";
			NameColumn.SortType = GlacialComponents.Controls.GTLCommon.SortTypes.MergeSort;
			resources.ApplyResources(NameColumn, "gtlColumn1");
			NameColumn.Width = 145;
			TagColumn.ImageIndex = -1;
			TagColumn.Name = "Tag";
			TagColumn.SortType = GlacialComponents.Controls.GTLCommon.SortTypes.MergeSort;
			resources.ApplyResources(TagColumn, "gtlColumn2");
			ResRefColumn.ImageIndex = -1;
			ResRefColumn.Name = "ResRef";
			ResRefColumn.SortType = GlacialComponents.Controls.GTLCommon.SortTypes.MergeSort;
			resources.ApplyResources(ResRefColumn, "gtlColumn3");
			LootableColumn.CheckBoxes = true;
			LootableColumn.ImageIndex = -1;
			LootableColumn.Name = "Lootable";
			LootableColumn.SortType = GlacialComponents.Controls.GTLCommon.SortTypes.MergeSort;
			LootableColumn.Visible = false;
			this.treeListPalette.Columns.AddRange(new GlacialComponents.Controls.GlacialTreeList.GTLColumn[] {
            NameColumn,
            TagColumn,
            ResRefColumn,
            LootableColumn});
			this.tableLayoutPanel1.SetColumnSpan(this.treeListPalette, 4);
			this.treeListPalette.FastFind = true;
			this.treeListPalette.HotTrackingColor = System.Drawing.SystemColors.HotTrack;
			this.treeListPalette.Indent = 0;
			this.treeListPalette.MultiSelect = true;
			this.treeListPalette.Name = "treeListPalette";
			this.treeListPalette.OptimizeForHighNodeCount = true;
			this.treeListPalette.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.treeListPalette.SelectionColor = System.Drawing.SystemColors.Highlight;
			this.treeListPalette.UnfocusedSelectionColor = System.Drawing.SystemColors.Highlight;
			this.treeListPalette.NodeDrag += new GlacialComponents.Controls.GlacialTreeList.GTLEventHandler(this.treeListPalette_NodeDrag);
			this.treeListPalette.Click += new System.EventHandler(this.treeListPalette_Click);
			this.treeListPalette.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeListPalette_KeyDown);
			this.treeListPalette.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeListPalette_MouseDown);
			this.treeListPalette.AfterCheck += new GlacialComponents.Controls.GlacialTreeList.GTLEventHandler(this.treelistPalette_NodeCheck);
			this.treeListPalette.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.treeListPalette_SelectedIndexChanged);
			this.treeListPalette.DoubleClick += new System.EventHandler(this.treeListPalette_DoubleClick);
			this.treeListPalette.KeyUp += new System.Windows.Forms.KeyEventHandler(this.treeListPalette_KeyUp);
			// 
			// labelFilter
			// 
			resources.ApplyResources(this.labelFilter, "labelFilter");
			this.labelFilter.Name = "labelFilter";
			// 
			// textFilter
			// 
			this.textFilter.AcceptsReturn = true;
			resources.ApplyResources(this.textFilter, "textFilter");
			this.tableLayoutPanel1.SetColumnSpan(this.textFilter, 3);
			this.textFilter.Name = "textFilter";
			this.textFilter.Leave += new System.EventHandler(this.OnLeaveFilter);
			this.textFilter.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnKeypressFilter);
			this.textFilter.FilterChanged += new System.EventHandler(this.OnLeaveFilter);
			// 
			// radioName
			// 
			resources.ApplyResources(this.radioName, "radioName");
			this.radioName.Checked = true;
			this.radioName.Name = "radioName";
			this.radioName.TabStop = true;
			this.radioName.UseVisualStyleBackColor = true;
			this.radioName.Click += new System.EventHandler(this.OnLeaveFilter);
			// 
			// radioTag
			// 
			resources.ApplyResources(this.radioTag, "radioTag");
			this.radioTag.Name = "radioTag";
			this.radioTag.UseVisualStyleBackColor = true;
			this.radioTag.Click += new System.EventHandler(this.OnLeaveFilter);
			// 
			// radioResref
			// 
			resources.ApplyResources(this.radioResref, "radioResref");
			this.radioResref.Name = "radioResref";
			this.radioResref.UseVisualStyleBackColor = true;
			this.radioResref.Click += new System.EventHandler(this.OnLeaveFilter);
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.treeListPalette, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.textFilter, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.radioResref, 3, 1);
			this.tableLayoutPanel1.Controls.Add(this.radioTag, 2, 1);
			this.tableLayoutPanel1.Controls.Add(this.radioName, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.labelFilter, 0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// NWN2PaletteTreeView
			// 
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "NWN2PaletteTreeView";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.NWN2PaletteTreeView_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NWN2PaletteTreeView_KeyDown);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		#endregion

		#region Object Clipboard
		private bool CreateSelectionCollection(out OEICollectionWithEvents cCollection, out string sFormatName)
		{
			bool bBuiltCollection = false;
			NWN2BlueprintCollection cBlueprintCollection = null;
			NWN2InstanceCollection cInstanceCollection = null;
			NWN2InstanceInventoryItemCollection cInventoryItemCollection = null;

			cCollection = null;
			sFormatName = String.Empty;

			foreach (GTLTreeNode cNode in Tree.SelectedNodes)
			{
				// The first selected template decides between blueprint and instance collections
				// and ends the scan. An inventory-item node does not stop the scan, so a template
				// found later still takes over.
				if (cNode.Tag as INWN2Template != null)
				{
					if (cNode.Tag is INWN2Blueprint)
					{
						cCollection = cBlueprintCollection = new NWN2BlueprintCollection();
						sFormatName = NWN2BlueprintCollection.ClipboardFormat.Name;
					}
					else
					{
						cCollection = cInstanceCollection = new NWN2InstanceCollection();
						sFormatName = NWN2InstanceCollection.ClipboardFormat.Name;
					}

					bBuiltCollection = true;
					break;
				}
				else if (cNode.Tag is NWN2InstanceInventoryItem)
				{
					cCollection = cInventoryItemCollection = new NWN2InstanceInventoryItemCollection();
					sFormatName = NWN2InstanceInventoryItemCollection.ClipboardFormat.Name;
					bBuiltCollection = true;
				}
			}

			// Nothing copyable was selected. The outputs stay null and empty.
			if (!bBuiltCollection)
			{
                return false;
			}

			foreach (GTLTreeNode cNode in Tree.SelectedNodes)
			{
				if (cNode.Tag != null)
				{
					if (cNode.Tag is INWN2Blueprint)
						cBlueprintCollection.Add(cNode.Tag as INWN2Blueprint);
					else if (cNode.Tag is INWN2Instance)
						cInstanceCollection.Add(cNode.Tag as INWN2Instance);
					else if (cNode.Tag is NWN2InstanceInventoryItem)
						cInventoryItemCollection.Add(cNode.Tag as NWN2InstanceInventoryItem);
				}
			}
			return true;
		}

		public void Copy()
		{
			DataObject cDoData = new DataObject();
			OEICollectionWithEvents cCollection = null;
			string sFormatName = string.Empty;

			if (CreateSelectionCollection(out cCollection, out sFormatName))
			{
				cDoData.SetData(sFormatName, true, cCollection);
				// Passing true keeps the data on the clipboard after the application exits.
				Clipboard.SetDataObject(cDoData, true);
			}
		}

		public void Cut()
		{
		}

		public void Paste()
		{
		}
		#endregion

		#region Event Handling

		/// <summary>
		/// These handlers are added on Load, not in the constructor, and are removed again in
		/// Dispose. The -= with a new delegate works because delegates compare equal by target and
		/// method.
		/// </summary>
		private void AddEventHandlers()
		{
			if (!CommonUtils.DesignMode)
			{
				NWN2CreatureTemplate.ClassificationChanged += new EventHandler(HandleClassificationChanged);
				NWN2DoorTemplate.ClassificationChanged += new EventHandler(HandleClassificationChanged);
				NWN2EncounterTemplate.ClassificationChanged += new EventHandler(HandleClassificationChanged);
				NWN2ItemTemplate.ClassificationChanged += new EventHandler(HandleClassificationChanged);
				NWN2PlaceableTemplate.ClassificationChanged += new EventHandler(HandleClassificationChanged);
				NWN2SoundTemplate.ClassificationChanged += new EventHandler(HandleClassificationChanged);
				NWN2StaticCameraTemplate.ClassificationChanged += new EventHandler(HandleClassificationChanged);
				NWN2StoreTemplate.ClassificationChanged += new EventHandler(HandleClassificationChanged);
				NWN2TriggerTemplate.ClassificationChanged += new EventHandler(HandleClassificationChanged);
				NWN2WaypointTemplate.ClassificationChanged += new EventHandler(HandleClassificationChanged);
				NWN2TreeTemplate.ClassificationChanged += new EventHandler(HandleClassificationChanged);
				NWN2EnvironmentTemplate.ClassificationChanged += new EventHandler(HandleClassificationChanged);
				NWN2LightTemplate.ClassificationChanged += new EventHandler(HandleClassificationChanged);
				NWN2PlacedEffectTemplate.ClassificationChanged += new EventHandler(HandleClassificationChanged);
				NWN2Group.ClassificationChanged += new EventHandler(HandleClassificationChanged);
			}
		}

		private void RemoveEventHandlers()
		{
			if (!CommonUtils.DesignMode)
			{
				NWN2CreatureTemplate.ClassificationChanged -= new EventHandler(HandleClassificationChanged);
				NWN2DoorTemplate.ClassificationChanged -= new EventHandler(HandleClassificationChanged);
				NWN2EncounterTemplate.ClassificationChanged -= new EventHandler(HandleClassificationChanged);
				NWN2ItemTemplate.ClassificationChanged -= new EventHandler(HandleClassificationChanged);
				NWN2PlaceableTemplate.ClassificationChanged -= new EventHandler(HandleClassificationChanged);
				NWN2SoundTemplate.ClassificationChanged -= new EventHandler(HandleClassificationChanged);
				NWN2StaticCameraTemplate.ClassificationChanged -= new EventHandler(HandleClassificationChanged);
				NWN2StoreTemplate.ClassificationChanged -= new EventHandler(HandleClassificationChanged);
				NWN2TriggerTemplate.ClassificationChanged -= new EventHandler(HandleClassificationChanged);
				NWN2WaypointTemplate.ClassificationChanged -= new EventHandler(HandleClassificationChanged);
				NWN2TreeTemplate.ClassificationChanged -= new EventHandler(HandleClassificationChanged);
				NWN2EnvironmentTemplate.ClassificationChanged -= new EventHandler(HandleClassificationChanged);
				NWN2LightTemplate.ClassificationChanged -= new EventHandler(HandleClassificationChanged);
				NWN2PlacedEffectTemplate.ClassificationChanged -= new EventHandler(HandleClassificationChanged);
				NWN2Group.ClassificationChanged -= new EventHandler(HandleClassificationChanged);
			}
		}
		#endregion

		#region Interface
		/// <summary>
		/// Puts the palette into bulk update mode.
		///		During this mode the palette won't automatically resort itself
		///		as values are added and removed.  It will only sort again once
		///		EndUpdate is called
		/// </summary>
		public void BeginUpdate()
		{
			m_bSingleUpdate = false;
			treeListPalette.BeginUpdate();
		}

		/// <summary>
		/// Takes the palette out of bulk update mode.  This allows the palette
		///		to respond to events and resort items again
		/// </summary>
		public void EndUpdate()
		{
			m_bSingleUpdate = true;
			treeListPalette.EndUpdate();
		}

		/// <summary>
		/// Clears the palette of all of its items
		/// </summary>
		public void ClearPalette()
		{
			try
			{
				// The finally block keeps EndUpdate paired with BeginUpdate even if clearing
				// throws.
				treeListPalette.BeginUpdate();

				treeListPalette.Nodes.Clear();
				m_cObjectToTreeNode.Clear();
				m_cItemToTreeNode.Clear();
			}
			finally
			{
				treeListPalette.EndUpdate();
			}
		}

		/// <summary>
		/// Adds an item to the palette.
		/// </summary>
		/// <param name="cObject">The object to add to the palette</param>
		public void AddToPalette(INWN2Object cObject)
		{
			UpdateObjectClassification(cObject);
		}

		/// <summary>
		/// Removes an item from the palette
		/// </summary>
		/// <param name="cObject">The object to remove from the palette</param>
		public bool RemoveFromPalette(INWN2Object cObject)
		{
			bool bResult = false;

			if (m_bSingleUpdate)
			{
				treeListPalette.BeginUpdate();
			}

			// Returns false when the object was never added to this palette.
			GTLTreeNode cName = FindObjectRecursive(null, cObject);

			if (cName != null)
			{
				RemoveNodeInternal(cName);
				bResult = true;
			}

			if (m_bSingleUpdate)
			{
				treeListPalette.EndUpdate();
			}

			return bResult;
		}

		public void AddObjectToSelection(INWN2Object cObject)
		{
			GTLTreeNode cName = FindObjectRecursive(null, cObject);

			if (cName != null)
			{
				cName.Selected = true;
			}
		}
		#endregion

		#region Internal Worker Methods
		/// <summary>
		/// Sets the classification of the object in the tree either by adding it
		///		new or moving it in the existing tree
		/// </summary>
		/// <param name="cObject"></param>
		private void UpdateObjectClassification(INWN2Object cObject)
		{
			if (m_bSingleUpdate)
			{
				treeListPalette.BeginUpdate();
			}

			GTLTreeNode cExistingObject = FindObjectRecursive(null, cObject);

			if (cExistingObject != null)
			{
				// If the category path is unchanged, the node is updated in place. Otherwise it is
				// removed, which also prunes emptied categories, and re-added under the new path.
				if (GetClassificationStringForTreeNode(cExistingObject) == ParseClassificationString(cObject.Classification))
				{
					UpdateTreeNodeForObject(cExistingObject, cObject);

					if (m_bSingleUpdate)
					{
						treeListPalette.EndUpdate();
					}
					// The early return must still close the update that was opened above.
					return;
				}

				RemoveNodeInternal(cExistingObject);
			}

			GTLTreeNode cNode = AddClassificationNode(cObject);
			UpdateTreeNodeForObject(cNode, cObject);

			// The Tag must be set on every object leaf. FindNamedChild treats any node with a null
			// Tag as a category, and RemoveNodeInternal uses the Tag to clear the map entry.
			cNode.Tag = cObject;

			if (m_bSingleUpdate)
			{
				treeListPalette.EndUpdate();
			}
		}

		/// <summary>
		/// Adds or updates the tree node that corresponds to the given object.  Handles
		///		specialized types appropriately.
		/// </summary>
		/// <param name="cNode"></param>
		/// <param name="cObject"></param>
		private void UpdateTreeNodeForObject(GTLTreeNode cNode, INWN2Object cObject)
		{
			// Columns are located by name, so reordering them in the designer does not shift which
			// subitem gets which value.
			int iName = treeListPalette.Columns.GetColumnIndex("Name");
			int iTag = treeListPalette.Columns.GetColumnIndex("Tag");
			int iResRef = treeListPalette.Columns.GetColumnIndex("ResRef");
			int iLootable = treeListPalette.Columns.GetColumnIndex("Lootable");
			
			// On first fill the subitem does not exist yet and is inserted. Later updates only
			// replace its text.
			if (cNode.SubItems[iName] != null)
				cNode.SubItems[iName].Text = cObject.LocalizedName[BWLanguages.CurrentLanguage];
			else
				cNode.SubItems.Insert(iName, cObject.LocalizedName[BWLanguages.CurrentLanguage]);

			if (cNode.SubItems[iTag] != null)
				cNode.SubItems[iTag].Text = cObject.Tag;
			else
				cNode.SubItems.Insert(iTag, cObject.Tag);

			INWN2Blueprint cBlueprint = cObject as INWN2Blueprint;
			if (cNode.SubItems[iResRef] != null)
				cNode.SubItems[iResRef].Text = (cBlueprint != null) ? cBlueprint.ResourceName.Value : "";
			else
				cNode.SubItems.Insert(iResRef, cBlueprint != null ? cBlueprint.ResourceName.Value : "");

			if (cBlueprint != null)
			{
				// Global blueprints keep the default font, module blueprints are bold and campaign
				// blueprints are underlined. Any other location throws.
				switch (cBlueprint.BlueprintLocation)
				{
					case NWN2BlueprintLocationType.Global:
						break;
					case NWN2BlueprintLocationType.Module:
						cNode.Font = new Font(DefaultFont, FontStyle.Bold);
						break;
					case NWN2BlueprintLocationType.Campaign:
						cNode.Font = new Font(DefaultFont, FontStyle.Underline);
						break;
					default:
						throw new Exception("Unknown blueprint location");
				}
			}

			AddCreatureSpecificNodes(cObject, cNode);
			AddPlaceableSpecificNodes(cObject, cNode);
		}

		/// <summary>
		/// Removes a node from the underlying tree node model
		/// </summary>
		/// <param name="cNode"></param>
		private void RemoveNodeInternal(GTLTreeNode cNode)
		{
			GTLTreeNode cParent = cNode.Parent;

			if (cParent != null)
			{
				cParent.Nodes.Remove(cNode);
				// Removal cascades upward. Removing the only object under "A|B" removes category
				// B, and then A as well if it is now empty.
				if (cParent.Nodes.Count == 0)
					RemoveNodeInternal(cParent);
			}
			else
			{
				treeListPalette.Nodes.Remove(cNode);
			}

			ClearInventoryNode(cNode);

			if (cNode.Tag != null)
			{
				if (cNode.Tag is INWN2Object)
					m_cObjectToTreeNode.Remove(cNode.Tag as INWN2Object);
				if (cNode.Tag is NWN2InstanceInventoryItem)
					m_cItemToTreeNode.Remove(cNode.Tag as NWN2InstanceInventoryItem);
			}
		}

		/// <summary>
		/// Adds a named node to the palette tree that corresponds to the passed in classification
		///		string
		/// </summary>
		/// <param name="sClassification">
		/// The classification string.  It's essentially a path string in the tree where each element 
		///		is split by |
		/// </param>
		/// <returns></returns>
		private GTLTreeNode AddClassificationNode(INWN2Object cObject)
		{
			string sClassification = ParseClassificationString(cObject.Classification);
			string sName = cObject.LocalizedName[BWLanguages.CurrentLanguage];

			GTLTreeNode cNode = null;

			if (sClassification != String.Empty)
			{
				// The path is split on '|'. For example, "Creatures|Animals" walks or creates a
				// top-level "Creatures" node with an "Animals" child, and the object leaf goes
				// under the last one.
				string[] asTokens = sClassification.Split('|');

				for (int i = 0; i < asTokens.Length; i++)
				{
					if (cNode == null)
					{
						GTLTreeNode cTempNode = FindNamedChild(treeListPalette.Nodes, asTokens[i]);

						if (cTempNode == null)
						{
							cTempNode = new GTLTreeNode(asTokens[i]);
							cTempNode.SubItems.Add(asTokens[i]);
							cTempNode.Collapse();

							treeListPalette.Nodes.Add(cTempNode);
						}

						cNode = cTempNode;
					}
					else
					{
						GTLTreeNode cTempNode = FindNamedChild(cNode.Nodes, asTokens[i]);

						if (cTempNode == null)
						{
							cTempNode = new GTLTreeNode(asTokens[i]);
							cTempNode.SubItems.Add(asTokens[i]);
							cTempNode.Collapse();

							cNode.Nodes.Add(cTempNode);
						}

						cNode = cTempNode;
					}
				}
			}

			if (cNode != null)
			{
				// The map is checked before Add because Dictionary.Add throws if the object is
				// already registered.
				GTLTreeNode cExistingObject = FindObjectRecursive(cNode, cObject);

				if (cExistingObject != null)
				{
					return cExistingObject;
				}

				cExistingObject = new GTLTreeNode();

				cNode.Nodes.Add(cExistingObject);

				m_cObjectToTreeNode.Add(cObject, cExistingObject);

				return cExistingObject;
			}

			// An empty classification puts the object leaf at the top level of the tree.
			GTLTreeNode cLeaf = FindObjectRecursive(null, cObject);

			if (cLeaf != null)
			{
				return cLeaf;
			}

			cLeaf = new GTLTreeNode();

			treeListPalette.Nodes.Add(cLeaf);

			m_cObjectToTreeNode.Add(cObject, cLeaf);

			return cLeaf;
		}

		/// <summary>
		/// Recursively clears the inventory tree node.  This will remove any attached
		///		item mappings from the item->tree dictionary.
		/// </summary>
		/// <param name="objectNode">The inventory tree node</param>
		private void ClearInventoryNode(GTLTreeNode objectNode)
		{
			foreach (GTLTreeNode node in objectNode.Nodes)
			{
				ClearInventoryNode(node);

				if (node.Tag is NWN2InstanceInventoryItem)
					m_cItemToTreeNode.Remove(node.Tag as NWN2InstanceInventoryItem);
			}
		}

		/// <summary>
		/// Adds nodes if the passed in node object is a creature.
		/// </summary>
		/// <param name="cObject">The INWN2Object to add nodes for</param>
		/// <param name="cLeaf">The tree node to add the nodes to</param>
		private void AddCreatureSpecificNodes(INWN2Object cObject, GTLTreeNode cLeaf)
		{
			int iLootableColumn = treeListPalette.Columns.GetColumnIndex("Lootable");

			if (cObject is NWN2CreatureInstance)
			{
				// Item entries in m_cItemToTreeNode must be dropped before cLeaf.Nodes.Clear()
				// below, while the old item nodes can still be reached. Otherwise the same items
				// are re-added at the Add call further down, and Dictionary.Add throws on a
				// duplicate key.
				ClearInventoryNode(cLeaf);

				cLeaf.Nodes.Clear();

				// Subitems are padded up to the Lootable index so UpdateCheckStates can set a
				// CheckState on this row.
				while (cLeaf.SubItems.Count <= iLootableColumn)
				{ cLeaf.SubItems.Add(""); }

				NWN2CreatureInstance cCreature = cObject as NWN2CreatureInstance;

				if (cCreature.Inventory.Count > 0)
				{
					GTLTreeNode cInventoryNode = new GTLTreeNode();
					cInventoryNode.Text = RMManager.GetString(GetType(), "IxvaBex_NWN2_Data_Templates_NWN2PlaceableBlueprint_Inventory");
					while (cInventoryNode.SubItems.Count <= iLootableColumn)
					{ cInventoryNode.SubItems.Add(""); }

					cLeaf.Nodes.Add(cInventoryNode);

					foreach (NWN2InstanceInventoryItem cItem in cCreature.Inventory)
					{
						GTLTreeNode cItemNode = new GTLTreeNode();
						cItemNode.Text = cItem.ToString();
						cItemNode.Tag = cItem;
						for (int i = 0; i <= iLootableColumn; i++)
						{ cItemNode.SubItems.Add(""); }
						
						if (cItemNode.SubItems[iLootableColumn] != null)
							cItemNode.SubItems[iLootableColumn].Checked = cItem.Droppable;

						cInventoryNode.Nodes.Add(cItemNode);
						m_cItemToTreeNode.Add(cItem, cItemNode);
					}

					cInventoryNode.Collapse();
				}

				if (cCreature.EquippedItems.Count > 0)
				{
					GTLTreeNode cEquippedItemNode = new GTLTreeNode(treeListPalette.Columns);
					while (cEquippedItemNode.SubItems.Count <= iLootableColumn)
					{ cEquippedItemNode.SubItems.Add(""); }

					cEquippedItemNode.Text = RMManager.GetString(GetType(), "IxvaBex_NWN2_Data_Templates_NWN2CreatureTemplate_EquippedItems");
					cLeaf.Nodes.Add(cEquippedItemNode);

					foreach (NWN2EquipmentSlot cSlot in cCreature.EquippedItems)
					{
						// Only slots holding a valid item get a node. The Tag is the slot, not the
						// item, which treelistPalette_RecursiveNodeCheckAll handles separately.
						if ((cSlot.Item != null) && (cSlot.Item.ValidItem))
						{

							GTLTreeNode cItemNode = new GTLTreeNode();
							cItemNode.Text = cSlot.ToString();
							cItemNode.Tag = cSlot;
							cEquippedItemNode.Nodes.Add(cItemNode);
							for (int i = 0; i <= iLootableColumn; i++)
							{ cItemNode.SubItems.Add(""); }
						}
					}
					cEquippedItemNode.Collapse();
				}
				cLeaf.Collapse();
				UpdateCheckStates();		
			}
		}

		/// <summary>
		/// Adds nodes if the passed in node object is a placeable.
		/// </summary>
		/// <param name="cObject">The INWN2Object to add nodes for</param>
		/// <param name="cLeaf">The tree node to add the nodes to</param>
		private void AddPlaceableSpecificNodes(INWN2Object cObject, GTLTreeNode cLeaf)
		{
			int iLootableColumn = treeListPalette.Columns.GetColumnIndex("Lootable");

			if (cObject is NWN2PlaceableInstance)
			{
				NWN2PlaceableInstance cPlaceable = cObject as NWN2PlaceableInstance;

				while (cLeaf.SubItems.Count <= iLootableColumn)
				{ cLeaf.SubItems.Add(""); }
				
				// Child nodes are rebuilt from the placeable's current inventory on every update.
				cLeaf.Nodes.Clear();

				if (cPlaceable.Inventory.Count > 0)
				{
					GTLTreeNode cInventoryNode = new GTLTreeNode();
					cInventoryNode.Text = RMManager.GetString(GetType(), "IxvaBex_NWN2_Data_Templates_NWN2PlaceableBlueprint_Inventory");
					while (cInventoryNode.SubItems.Count <= iLootableColumn)
					{ cInventoryNode.SubItems.Add(""); }

					cLeaf.Nodes.Add(cInventoryNode);

					foreach (NWN2InstanceInventoryItem cItem in cPlaceable.Inventory)
					{
						GTLTreeNode cItemNode = new GTLTreeNode();
						cItemNode.Text = cItem.ToString();
						cItemNode.Tag = cItem;
						for (int i = 0; i <= iLootableColumn; i++)
						{ cItemNode.SubItems.Add(""); }

						cItemNode.SubItems[iLootableColumn].Checked = cItem.Droppable;

						cInventoryNode.Nodes.Add(cItemNode);
					}

					cInventoryNode.Collapse();
				}
				cLeaf.Collapse();
				UpdateCheckStates();	
			}
		}

		/// <summary>
		/// Searches the direct children in cNodes for a classification node named sName
		/// </summary>
		/// <param name="cNodes">The nodes to search under</param>
		/// <param name="sName">The name of the node to find.</param>
		/// <returns>The found node, null otherwise</returns>
		private GTLTreeNode FindNamedChild(GTLTreeNodeCollection cNodes, string sName)
		{
			foreach (GTLTreeNode cNode in cNodes)
			{
				// A null Tag marks a category node, because object leaves always get their object
				// as Tag. So an object whose name equals a category name is never reused as that
				// category.
				if (cNode.Text == sName && cNode.Tag == null)
				{
					return cNode;
				}
			}

			return null;
		}

		/// <summary>
		/// Looks up the tree node that represents the given object.
		/// </summary>
		/// <param name="cNode">The node to start recursing from</param>
		/// <param name="cObject">The object to find in the tree</param>
		/// <returns>Returns the node representing the object in the tree</returns>
		private GTLTreeNode FindObjectRecursive(GTLTreeNode cNode, INWN2Object cObject)
		{
			// The lookup goes only through m_cObjectToTreeNode, so only objects registered by
			// AddClassificationNode are found.
			return m_cObjectToTreeNode.ContainsKey(cObject) ? m_cObjectToTreeNode[cObject] : null;
		}

		/// <summary>
		/// Recursively builds the classification string that points to the given tree node.
		/// </summary>
		/// <param name="cNode">The node to build the string for</param>
		/// <returns></returns>
		private string GetClassificationStringForTreeNode(GTLTreeNode cNode)
		{
			GTLTreeNode cIter = cNode;

			System.Text.StringBuilder cStr = new System.Text.StringBuilder();

			// Only ancestors that have children contribute a segment. For a leaf under A then B,
			// this builds "A|B|" and the trailing bar is trimmed to "A|B".
			while (cIter != null)
			{
				if (cIter != cNode && cIter.Nodes.Count != 0)
					cStr.Insert(0, cIter.Text + "|");

				cIter = cIter.Parent;
			}

			return cStr.ToString().TrimEnd('|');
		}

		/// <summary>
		/// Parses the passed in classification string for any string references and
		///		replaces them with the localized string
		/// </summary>
		/// <param name="sClassification">
		/// The classification reference string.  References in the form
		///		{##} will be replaced with the proper localized talk table string.
		/// </param>
		/// <returns></returns>
		private string ParseClassificationString(string sClassification)
		{
			// Each "{digits}" token, braces included, is replaced with its talk table string.
			// StringBuilder.Replace swaps every occurrence of the same token at once. A token
			// whose number fails to parse is left as written.
			MatchCollection cMatches = ms_cStringRefRegex.Matches(sClassification);

			System.Text.StringBuilder cStr = new System.Text.StringBuilder(sClassification);

			foreach (Match cMatch in cMatches)
			{
				uint uiRef = 0;

				if (CommonUtils.TryParseValueFromDecOrHex(cMatch.Groups[1].Value, out uiRef))
				{
					string str = TalkTable.Instance[uiRef].String;

					cStr.Replace(cMatch.Value, str);
				}
			}

			return cStr.ToString();
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Event handler for the load event.  This is used to setup the last sort column
		///		for the GlacialTreeList control.  If this is not done then everything sorts
		///		correctly EXCEPT for the ResRef column.  This is a work around for what I
		///		must assume is a bug with the control.
		/// </summary>
		/// <param name="sender">The event source</param>
		/// <param name="e">The event arguments</param>
		private void NWN2PaletteTreeView_Load(object sender, EventArgs e)
		{
			if (!CommonUtils.DesignMode)
			{
				Tree.LastSortColumnIndex = 0;

				AddEventHandlers();
			}
		}

		/// <summary>
		/// Event handler for the selectedindexchange event.  Passes the event on to the
		///		SelectedIndexChanged subscribers.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="e"></param>
		private void treeListPalette_SelectedIndexChanged(object source,
			GTSelectionChangedEventArgs e)
		{
			if (SelectedIndexChanged != null)
				SelectedIndexChanged(this, e);
		}

		/// <summary>
		/// Starts dragging the selected objects as a copy.
		/// </summary>
		/// <param name="o"></param>
		/// <param name="args"></param>
		private void treeListPalette_NodeDrag(object o, GTLEventArgs args)
		{
			// The CanCopy check keeps mixed template and item selections from being dragged.
			if (CanCopy)
			{
				OEICollectionWithEvents cCollection = null;
				string sFormatName = null;

				if (CreateSelectionCollection(out cCollection, out sFormatName))
				{
					treeListPalette.DoDragDrop(cCollection, DragDropEffects.Copy);
				}
			}
		}

		/// <summary>
		/// Event handler for the INWN2Object::ClassificationChangedEvent.  Simply updates the palette.
		/// </summary>
		/// <param name="sender">The event source</param>
		/// <param name="e">The event arguments</param>
		private void HandleClassificationChanged(object sender, EventArgs e)
		{
			// The static events fire for every template of each type. Only objects already shown
			// in this palette are reclassified.
			if (FindObjectRecursive(null, sender as INWN2Object) != null)
				UpdateObjectClassification(sender as INWN2Object);
		}

		/// <summary>
		/// Event handler for the KeyUp event
		/// </summary>
		/// <param name="sender">The event source</param>
		/// <param name="e">The event arguments</param>
		private void treeListPalette_KeyUp(object sender, KeyEventArgs e)
		{
			if (TreeKeyUp != null)
			{
				TreeKeyUp(this, e);
			}
		}

		/// <summary>
		/// Event handler for the DoubleClick event
		/// </summary>
		/// <param name="sender">The event source</param>
		/// <param name="e">The event arguments</param>
		private void treeListPalette_DoubleClick(object sender, EventArgs e)
		{
			if (TreeDoubleClick != null)
			{
				TreeDoubleClick(this, e);
			}
		}

		/// <summary>
		/// Resorts the ColumnTree without setting the sort order back to ascending
		/// when called multiple times
		/// </summary>
		public void Resort()
		{
			BeginUpdate();
			
			if (Tree.Columns.Count > 0)
			{
				// A negative index means no column has been sorted yet, so sorting falls back to
				// the first column.
				if (Tree.LastSortColumnIndex < 0)
					Tree.LastSortColumnIndex = 0;

				Tree.Columns[Tree.LastSortColumnIndex].Sort(Tree.Nodes);
				Tree.Columns[Tree.LastSortColumnIndex].ToggleSortDirection();
				
				EndUpdate();
			}
		}

		/// <summary>
		/// Event Handler to call Update() to change the inspector to the selected tree node.
		/// </summary>
		/// <param name="sender">Who called the event</param>
		/// <param name="e">The event arguments</param>
		private void treeListPalette_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
				UpdateSelection();
        }

		/// <summary>
		/// Signals that there  has been a change in the selection of the palette.
		/// </summary>
		public void UpdateSelection()
		{
			if ((Tree != null) && (ItemSelected != null) && (Tree.Nodes.Count >= 0))
				ItemSelected(this, new System.EventArgs());
		}

		/// <summary>
		/// A KeyDown event handler so that the appropriate find window is found 
		/// when CTRL+F is pressed.
		/// </summary>
		/// <param name="sender">Who called the event</param>
		/// <param name="e">The event arguments</param>
		private void NWN2PaletteTreeView_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Control && e.KeyCode == Keys.F)
			{
				BSD.BeginSearch(Tree);
			}
			
			// Escape is swallowed here.
			if (e.KeyCode == Keys.Escape)
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// An KeyDown fix to the Glacial Tree List Control to add in the ability to bring up
		/// the Find dialog box when CTRL+F is pressed.
		/// </summary>
		/// <param name="sender">Who called the event</param>
		/// <param name="e">The event arguments</param>
		private void treeListPalette_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Control && e.KeyCode == Keys.F)
			{
				BSD.BeginSearch(Tree);
				// Marked handled so the tree list does not also act on Ctrl+F.
				e.Handled = true;
			}
			
			if (e.KeyCode == Keys.Escape)
			{
				e.Handled = true;
			}

			if (e.KeyCode == Keys.Return)
			{
				UpdateSelection();
			}
		}

		/// <summary>
		/// A call to NWN2BlueprintSearch's BeginSearch function.  This function 
		/// takes a Tree Control.
		/// </summary>
		public void ShowSearch()
		{
			BSD.BeginSearch(Tree);
		}

		/// <summary>
		/// A call to NWN2BlueprintSearch's ChangeBlueprintType function.
		/// </summary>
		public void PaletteChange()
		{
			BSD.ChangeBlueprintType(Tree);
		}

		/// <summary>
		/// When you tab off to another form it keeps focus of where you were.  
		/// This Event Handler keeps focus on the current form.
		/// </summary>
		/// <param name="sender">The form that will focus</param>
		/// <param name="e">The event arguments</param>
		private void treeListPalette_Click(object sender, EventArgs e)
		{
			// Taking focus on click makes this control's KeyDown handler receive Ctrl+F and
			// Escape.
			this.Focus();
		}

		/// <summary>
		/// Returns the node located at the given x and y coordinates.
		/// </summary>
		/// <param name="nX">The X position</param>
		/// <param name="nY">The Y position</param>
		/// <returns>The tree node if it exists. Null if it doesn't.</returns>
		public GTLTreeNode GetNodeAt(int nX, int nY)
		{	
			return Tree.GetNodeAt(nX,nY);
		}
		#endregion

		#region CheckBox Functions
		private void treelistPalette_NodeCheck(object source, GTLEventArgs args)
		{
			int iLootableColumn = treeListPalette.Columns.GetColumnIndex("Lootable");
			// The handler is detached while child checkboxes are set from code, so those changes
			// cannot re-enter this method. It is attached again once UpdateCheckStates has
			// recomputed the parent boxes.
			treeListPalette.AfterCheck -= new GlacialComponents.Controls.GlacialTreeList.GTLEventHandler(this.treelistPalette_NodeCheck);
			// Both Checked and Indeterminate count as "make lootable", so clicking a mixed parent
			// marks every child droppable.
			bool bcheckstate = (CheckState)args.TreeNode.SubItems[iLootableColumn].CheckState != CheckState.Unchecked;
			treelistPalette_RecursiveNodeCheckAll(args.TreeNode, bcheckstate); //calls the function to check all that are nested within.
			UpdateCheckStates();
			treeListPalette.AfterCheck += new GlacialComponents.Controls.GlacialTreeList.GTLEventHandler(this.treelistPalette_NodeCheck);
		}

		/// <summary>
		/// Called when an item is compleated dropped or looted, updates the main items and
		/// recalculates the parent checkbox given to the values of the children.
		/// </summary>
		private void UpdateCheckStates()
		{
			int iLootableColumn = treeListPalette.Columns.GetColumnIndex("Lootable");

			// This walks every creature and placeable in the palette. Every creature or placeable
			// added or updated calls it, so each call costs time in proportion to the palette
			// size.
			foreach (KeyValuePair<INWN2Object, GTLTreeNode> dObjectNode in m_cObjectToTreeNode)
			{
				if (dObjectNode.Key is NWN2CreatureInstance)
				{
					NWN2CreatureInstance cCreature = dObjectNode.Key as NWN2CreatureInstance;
					int checkablecount = 0;
					int uncheckablecount = 0;

					foreach (NWN2InstanceInventoryItem cItem in cCreature.Inventory) //checks the Invetory children for their check state to give to the invetory parent.
					{
						if (cItem.Droppable == false)
							uncheckablecount++;
						else
							checkablecount++;
					}

					// All droppable gives Checked, none droppable (an empty inventory included)
					// gives Unchecked, and a mix gives Indeterminate. For example, 2 droppable and
					// 1 not gives Indeterminate, while 0 items gives Unchecked.
					CheckState inventorycheckstate = CheckState.Indeterminate;
					if (checkablecount > 0 && uncheckablecount == 0)
						inventorycheckstate = CheckState.Checked;
					else if (checkablecount == 0 && uncheckablecount >= 0)
						inventorycheckstate = CheckState.Unchecked;
					// Group nodes are read by position, child 0 then child 1, in the order
					// AddCreatureSpecificNodes adds them.
					if (dObjectNode.Value.Nodes.Count > 0)
						dObjectNode.Value.Nodes[0].SubItems[iLootableColumn].CheckState = inventorycheckstate; //sets the graphical items based on the above.

					checkablecount = 0;
					uncheckablecount = 0;
					foreach (NWN2EquipmentSlot cItem in cCreature.EquippedItems) // checks the Equipment children for their parent state
					{
						if (cItem.Item != null)
						{
							if (cItem.Item.Droppable == false)
								uncheckablecount++;
							else
								checkablecount++;
						}
					}

					CheckState equipmentcheckstate = CheckState.Indeterminate;
					if (checkablecount > 0 && uncheckablecount == 0)
						equipmentcheckstate = CheckState.Checked;
					else if (checkablecount == 0 && uncheckablecount >= 0)
						equipmentcheckstate = CheckState.Unchecked;
					if (dObjectNode.Value.Nodes.Count > 1)
						dObjectNode.Value.Nodes[1].SubItems[iLootableColumn].CheckState = equipmentcheckstate; //sets the graphical items based on the above.

					// The creature row is Checked only when both groups are Checked, and Unchecked
					// only when both are Unchecked. Anything else shows Indeterminate.
					CheckState RootState = CheckState.Indeterminate;
					if (inventorycheckstate == CheckState.Checked && equipmentcheckstate == CheckState.Checked)
						RootState = CheckState.Checked;
					else if (inventorycheckstate == CheckState.Unchecked && equipmentcheckstate == CheckState.Unchecked)
						RootState = CheckState.Unchecked;

					dObjectNode.Value.SubItems[iLootableColumn].CheckState = RootState;
				}
				if (dObjectNode.Key is NWN2PlaceableInstance)
				{
					NWN2PlaceableInstance cplaceable = dObjectNode.Key as NWN2PlaceableInstance;
					int checkablecount = 0;
					int uncheckablecount = 0;
					foreach (NWN2InstanceInventoryItem cItem in cplaceable.Inventory)
					{
						if (cItem.Droppable == false)
							uncheckablecount++;
						else
							checkablecount++;
					}
					CheckState continventorycheckstate = CheckState.Indeterminate;
					if (checkablecount > 0 && uncheckablecount == 0)
						continventorycheckstate = CheckState.Checked;
					else if (checkablecount == 0 && uncheckablecount >= 0)
						continventorycheckstate = CheckState.Unchecked;
					if (dObjectNode.Value.Nodes.Count > 0)
					{
						dObjectNode.Value.Nodes[0].SubItems[iLootableColumn].CheckState = continventorycheckstate;
						dObjectNode.Value.SubItems[iLootableColumn].CheckState = continventorycheckstate;
					}
				}
			}
		}

		private void treelistPalette_RecursiveNodeCheckAll(GTLTreeNode node, bool bCheckstate)
		{
			int iLootableColumn = treeListPalette.Columns.GetColumnIndex("Lootable");
			if (node.Tag is NWN2InstanceInventoryItem)
			{
				NWN2InstanceInventoryItem cItem = node.Tag as NWN2InstanceInventoryItem;
				// This writes to the item data itself, not just the checkbox. The node text is
				// rebuilt afterwards so it reflects the new Droppable value.
				cItem.Droppable = bCheckstate;
				node.Text = cItem.ToString();
				node.SubItems[iLootableColumn].Checked = cItem.Droppable;
			}
			else if (node.Tag is NWN2EquipmentSlot)
			{
				NWN2EquipmentSlot cItem = node.Tag as NWN2EquipmentSlot;
				cItem.Item.Droppable = bCheckstate;
				node.Text = cItem.ToString();
				node.SubItems[iLootableColumn].Checked = cItem.Item.Droppable;
			}
			else
			{
				// we are on a non item node (creature node or equipment node or inventory node.
				foreach (GTLTreeNode cNode in node.Nodes)
				{
					treelistPalette_RecursiveNodeCheckAll(cNode, bCheckstate);
				}
			}
		}
		#endregion

		#region Filter Methods

		/// <summary>
		/// This runs on leaving the box, on FilterChanged, on each radio click and on Enter.
		/// </summary>
		private void OnLeaveFilter(object sender, EventArgs e)
		{
			int selectedRadio;
			if (radioName.Checked)
			{
				// The values 0, 1 and 2 follow the order of the Name, Tag and ResRef columns in
				// the tree.
				selectedRadio = 0;	// 0 == Search by Name on the control
			}
			else if (radioTag.Checked)
			{
				selectedRadio = 1;	// 1 == Search by Tag on the control
			}
			else if (radioResref.Checked)
			{
				selectedRadio = 2;	// 2 == Search by ResRef on the control
			}
			else
			{
				// nothing checked
				return;
			}

			// filter the palette
			this.treeListPalette.ApplyFilter(this.textFilter.Text, selectedRadio);
			return;
		}

		private void OnKeypressFilter(object sender, KeyPressEventArgs e)
		{
			// on ENTER invoke leave text event
			if (e.KeyChar == '\r' || e.KeyChar == '\n' )
			{
				OnLeaveFilter(sender, e);
				// Marking the key handled stops the Enter character from going any further.
				e.Handled = true;
			}
		}
		#endregion //Filter Methods
	}
}
