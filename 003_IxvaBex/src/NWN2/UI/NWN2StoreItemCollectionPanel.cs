/*
 * A Windows Forms control that lists a store's items, either blueprint store items or instance
 * store items, in a tree list with an Item text column and Infinite, Droppable and Pickpocketable
 * checkbox columns. The Items property binds a collection that raises events, and its Inserted,
 * Removed and Cleared events keep the list nodes in the same order as the collection. The list is
 * fully rebuilt on Load, or at once when Items is replaced after Load. Copy, cut, paste and
 * drag-and-drop move items between panels as whole collections keyed by a clipboard format name,
 * and incoming data is cloned by serialization when it is pasted or dropped as a copy. Clicking a
 * checkbox toggles the matching property on the item object held in the node's Tag.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using IxvaBex.NWN2.Data.Blueprints;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.Templates;
using IxvaBex.NWN2.Data.TypedCollections;
using DaltaVex.Utils;

using DaltaVex.UI;
using GlacialComponents.Controls.GlacialTreeList;

namespace IxvaBex.NWN2.UI
{
	/// <summary>
	/// Each list node's Tag holds the item object itself, so the selection, clipboard, drag and
	/// checkbox code read items straight from the nodes.
	/// </summary>
	public class NWN2StoreItemCollectionPanel : System.Windows.Forms.UserControl, IClipboardSupport
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Bound collection; it may be null, since AddEventHandlers and RemoveEventHandlers both
		/// test for that.
		/// </summary>
		private DaltaVex.Utils.OEICollectionWithEvents m_cItems;
		private GlacialComponents.Controls.GlacialTreeList.GlacialTreeList listView;
		/// <summary>
		/// Set by the Load handler; until then, assigning Items only rewires events and the rebuild
		/// is left to Load.
		/// </summary>
		private bool m_bLoaded = false;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// True as soon as at least one node is selected; CanCut uses the same rule.
		/// </summary>
		public bool CanCopy
		{
			get { return listView.SelectedNodes.Count > 0; }
		}

		public bool CanCut
		{
			get { return CanCopy; }
		}

		/// <summary>
		/// Paste is offered only when the clipboard's store collection has exactly the same runtime
		/// type as the bound collection; a blueprint store collection on the clipboard gives false
		/// while an instance store collection is bound.
		/// </summary>
		public bool CanPaste
		{
			get
			{
				IDataObject iData = Clipboard.GetDataObject();

				// && binds tighter than ||, so this reads: no data object, or neither store format
				// present.
				if (iData == null || !iData.GetDataPresent(NWN2BlueprintStoreItemCollection.ClipboardFormat.Name) && !iData.GetDataPresent(NWN2InstanceStoreItemCollection.ClipboardFormat.Name))
					return false;

				NWN2BlueprintStoreItemCollection cCollectionFromClipboard =
					iData.GetData(NWN2BlueprintStoreItemCollection.ClipboardFormat.Name) as NWN2BlueprintStoreItemCollection;
				NWN2InstanceStoreItemCollection cInstanceCollectionFromClipboard =
					iData.GetData(NWN2InstanceStoreItemCollection.ClipboardFormat.Name) as NWN2InstanceStoreItemCollection;

				if (cCollectionFromClipboard != null && Items.GetType().Equals(cCollectionFromClipboard.GetType()))
					return true;

				if (cInstanceCollectionFromClipboard != null && Items.GetType().Equals(cInstanceCollectionFromClipboard.GetType()))
					return true;

				return false;
			}
		}

		[Browsable(false)]
		public DaltaVex.Utils.OEICollectionWithEvents Items
		{
			get { return m_cItems; }
			// Handlers are detached from the old collection before the swap, so its later changes
			// no longer reach this list.
			set
			{
				RemoveEventHandlers();
				m_cItems = value;
				AddEventHandlers();

				if (m_bLoaded)
					RefreshFromItems();
			}
		}

		[Browsable(false)]
		public ArrayList SelectedObjects
		{
			get
			{
				ArrayList aList = new ArrayList();

				foreach (GTLTreeNode cNode in listView.SelectedNodes)
				{
					aList.Add(cNode.Tag);
				}

				return aList;
			}
		}

		public event EventHandler SelectionChanged;
		public event EventHandler NodeActivated;
		public event KeyEventHandler TreeKeyDown;

		public NWN2StoreItemCollectionPanel()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Detaching the handlers stops the bound collection from keeping this control
				// alive through its events.
				RemoveEventHandlers();
				m_cItems = null;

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
				this.components = new System.ComponentModel.Container();
				System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2StoreItemCollectionPanel));
				GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn5 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
				GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn6 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
				GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn7 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
				GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn8 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
				this.listView = new GlacialComponents.Controls.GlacialTreeList.GlacialTreeList();
				this.textBox1 = new System.Windows.Forms.TextBox();
				this.label1 = new System.Windows.Forms.Label();
				this.SuspendLayout();
				// 
				// listView
				// 
				this.listView.AllowDrop = true;
				resources.ApplyResources(this.listView, "listView");
				gtlColumn5.ImageIndex = -1;
				gtlColumn5.Name = "Item";
				resources.ApplyResources(gtlColumn5, "gtlColumn5");
				gtlColumn5.Width = 250;
				gtlColumn6.CheckBoxes = true;
				gtlColumn6.ImageIndex = -1;
				gtlColumn6.Name = "Infinite";
				resources.ApplyResources(gtlColumn6, "gtlColumn6");
				gtlColumn7.CheckBoxes = true;
				gtlColumn7.ImageIndex = -1;
				gtlColumn7.Name = "Droppable";
				resources.ApplyResources(gtlColumn7, "gtlColumn7");
				gtlColumn7.Width = 70;
				gtlColumn8.CheckBoxes = true;
				gtlColumn8.ImageIndex = -1;
				gtlColumn8.Name = "Pickpocketable";
				resources.ApplyResources(gtlColumn8, "gtlColumn8");
				gtlColumn8.Width = 85;
				this.listView.Columns.AddRange(new GlacialComponents.Controls.GlacialTreeList.GTLColumn[] {
            gtlColumn5,
            gtlColumn6,
            gtlColumn7,
            gtlColumn8});
				this.listView.HotTrackingColor = System.Drawing.SystemColors.HotTrack;
				this.listView.MultiSelect = true;
				this.listView.Name = "listView";
				this.listView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
				this.listView.SelectionColor = System.Drawing.SystemColors.Highlight;
				this.listView.UnfocusedSelectionColor = System.Drawing.SystemColors.Highlight;
				this.listView.NodeDrag += new GlacialComponents.Controls.GlacialTreeList.GTLEventHandler(this.listView_NodeDrag);
				this.listView.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.listView_GiveFeedback);
				this.listView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView_KeyDown);
				this.listView.DragEnter += new System.Windows.Forms.DragEventHandler(this.listView_DragEnter);
				this.listView.AfterCheck += new GlacialComponents.Controls.GlacialTreeList.GTLEventHandler(this.listView_NodeCheck);
				this.listView.DragDrop += new System.Windows.Forms.DragEventHandler(this.listView_DragDrop);
				this.listView.DragLeave += new System.EventHandler(this.listView_DragLeave);
				this.listView.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.listView_AfterSelect);
				this.listView.DoubleClick += new System.EventHandler(this.listView_DoubleClick);
				this.listView.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.listView_QueryContinueDrag);
				this.listView.DragOver += new System.Windows.Forms.DragEventHandler(this.listView_DragOver);
				// 
				// textBox1
				// 
				resources.ApplyResources(this.textBox1, "textBox1");
				this.textBox1.Name = "textBox1";
				this.textBox1.Leave += new System.EventHandler(this.OnLeaveFilter);
				// 
				// label1
				// 
				resources.ApplyResources(this.label1, "label1");
				this.label1.Name = "label1";
				this.label1.Leave += new System.EventHandler(this.OnLeaveFilter);
				// 
				// NWN2StoreItemCollectionPanel
				// 
				this.Controls.Add(this.label1);
				this.Controls.Add(this.textBox1);
				this.Controls.Add(this.listView);
				this.Name = "NWN2StoreItemCollectionPanel";
				resources.ApplyResources(this, "$this");
				this.Load += new System.EventHandler(this.NWN2StoreItemCollectionPanel_Load);
				this.ResumeLayout(false);
				this.PerformLayout();

			}
			#endregion

			/// <summary>
			/// The first loop creates a fresh collection for every selected node, so the one kept
			/// matches the type of the last selected node's tag. The second loop then adds every
			/// selected tag to that collection.
			/// </summary>
			private bool CreateSelectionCollection(out DaltaVex.Utils.OEICollectionWithEvents cCollection, out string sFormatName)
		{
			NWN2BlueprintStoreItemCollection bCollection = null;
			NWN2InstanceStoreItemCollection iCollection = null;
			cCollection = null;
			sFormatName = string.Empty;

			foreach (GTLTreeNode cNode in listView.SelectedNodes)
			{
				if (cNode.Tag is NWN2BlueprintStoreItemInfo)
				{
					NWN2BlueprintStoreItemCollection cTempCollection = new NWN2BlueprintStoreItemCollection();
					bCollection = cTempCollection;
					cCollection = cTempCollection;
					sFormatName = NWN2BlueprintStoreItemCollection.ClipboardFormat.Name;
				}
				else
				{
					NWN2InstanceStoreItemCollection cTempCollection = new NWN2InstanceStoreItemCollection();
					iCollection = cTempCollection;
					cCollection = cTempCollection;
					sFormatName = NWN2InstanceStoreItemCollection.ClipboardFormat.Name;
				}
			}
			foreach (GTLTreeNode cNode in listView.SelectedNodes)
			{
				if (cNode.Tag is NWN2BlueprintStoreItemInfo)
				{
					bCollection.Add(cNode.Tag as NWN2BlueprintStoreItemInfo);
				}
				else
				{
					iCollection.Add(cNode.Tag as NWN2InstanceStoreItemInfo);
				}
			}
			return true;
		}

		public void Copy()
		{
			DataObject cData = new DataObject();

			DaltaVex.Utils.OEICollectionWithEvents cCollection = null;
			string sFormatName = string.Empty;

			if (CreateSelectionCollection(out cCollection, out sFormatName))
			{
				// The collection is stored under its own format name, the name that CanPaste and
				// Paste look for.
				cData.SetData(sFormatName, true, cCollection);

				// Passing true keeps the data on the clipboard after the application exits.
				Clipboard.SetDataObject(cData, true);
			}
		}

		public void Cut()
		{
			Copy();

			// Tags are gathered first because each RemoveAt raises Removed, which takes the
			// matching node out of the list view while the selection would still be walked.
			ArrayList aDeleteCollection = new ArrayList();

			foreach (GTLTreeNode cNode in listView.SelectedNodes)
				aDeleteCollection.Add(cNode.Tag);

			foreach (object oValue in aDeleteCollection)
				Items.RemoveAt(Items.IndexOf(oValue));
		}

		/// <summary>
		/// Only a clipboard collection whose type matches Items is used; it is cloned first so the
		/// pasted items are separate objects from the clipboard data, and the same paste can be
		/// repeated. Each Add raises Inserted, which creates the node.
		/// </summary>
		public void Paste()
		{
			IDataObject iData = Clipboard.GetDataObject();

			NWN2BlueprintStoreItemCollection cCollectionFromClipboard =
				iData.GetData(NWN2BlueprintStoreItemCollection.ClipboardFormat.Name) as NWN2BlueprintStoreItemCollection;
			NWN2InstanceStoreItemCollection cInstanceCollectionFromClipboard =
				iData.GetData(NWN2InstanceStoreItemCollection.ClipboardFormat.Name) as NWN2InstanceStoreItemCollection;

			if (cCollectionFromClipboard != null && Items.GetType().Equals(cCollectionFromClipboard.GetType()))
			{
				cCollectionFromClipboard = CommonUtils.SerializationClone(cCollectionFromClipboard) as NWN2BlueprintStoreItemCollection;

				foreach (IxvaBex.NWN2.Data.Templates.NWN2BlueprintStoreItemInfo cItem in cCollectionFromClipboard)				
				{
					(Items as NWN2BlueprintStoreItemCollection).Add(cItem);
				}
			}

			if (cInstanceCollectionFromClipboard == null || !Items.GetType().Equals(cInstanceCollectionFromClipboard.GetType()))
				return;
		
			cInstanceCollectionFromClipboard = CommonUtils.SerializationClone(cInstanceCollectionFromClipboard) as NWN2InstanceStoreItemCollection;

			foreach (IxvaBex.NWN2.Data.Templates.NWN2InstanceStoreItemInfo cItem in cInstanceCollectionFromClipboard)
			{
				(Items as NWN2InstanceStoreItemCollection).Add(cItem);
			}
		}

		private void NWN2StoreItemCollectionPanel_Load(object sender, System.EventArgs e)
		{
			// Set before the rebuild so that later Items assignments rebuild at once.
			m_bLoaded = true;

			if (!CommonUtils.DesignMode)
				RefreshFromItems();
		}

		private void listView_AfterSelect(object source, GTSelectionChangedEventArgs args)
		{
			if (SelectionChanged != null)
				SelectionChanged(this, System.EventArgs.Empty);
		}

		/// <summary>
		/// True while RefreshTreeNodeForItem sets checkboxes, so listView_NodeCheck ignores those
		/// changes and does not flip the item's property back.
		/// </summary>
		private bool m_bInRefreshTreeNodeForItem = false;

		/// <summary>
		/// Each click toggles the property rather than reading the checkbox state, so the item and
		/// the box stay in step only while every check change passes through here. The column is
		/// found by looking up the names given in InitializeComponent.
		/// </summary>
		private void listView_NodeCheck(object sender, GTLEventArgs args)
		{
			if (m_bInRefreshTreeNodeForItem)
				return;

			if (args.Column == listView.Columns.GetColumnIndex("Droppable"))
			{
				NWN2InventoryItem cItem = args.TreeNode.Tag as NWN2InventoryItem;

				cItem.Droppable = !cItem.Droppable;
			}
			else if (args.Column == listView.Columns.GetColumnIndex("Pickpocketable"))
			{
				NWN2InventoryItem cItem = args.TreeNode.Tag as NWN2InventoryItem;

				cItem.Pickpocketable = !cItem.Pickpocketable;
			}
			else if (args.Column == listView.Columns.GetColumnIndex("Infinite"))
			{
				// Infinite exists on both store item types, so the tag is tried as an instance
				// item first and as a blueprint item otherwise.
				NWN2InstanceStoreItemInfo cInstanceItem = args.TreeNode.Tag as NWN2InstanceStoreItemInfo;
				NWN2BlueprintStoreItemInfo cBlueprintItem = args.TreeNode.Tag as NWN2BlueprintStoreItemInfo;

				if (cInstanceItem != null)
					cInstanceItem.Infinite = !cInstanceItem.Infinite;
				else
					cBlueprintItem.Infinite = !cBlueprintItem.Infinite;
			}

		}

		private void listView_DoubleClick(object sender, System.EventArgs e)
		{
			if (NodeActivated != null)
				NodeActivated(this, e);
		}

		private void listView_KeyDown(object sender, KeyEventArgs e)
		{
			if (TreeKeyDown != null)
				TreeKeyDown(this, e);
		}

		private void AddEventHandlers()
		{
			if (null != m_cItems)
			{
				m_cItems.Inserted += new DaltaVex.Utils.OEICollectionWithEvents.ChangeHandler(HandleItemInserted);
				m_cItems.Removed += new DaltaVex.Utils.OEICollectionWithEvents.ChangeHandler(HandleItemRemoved);
				m_cItems.Cleared += new DaltaVex.Utils.OEICollectionWithEvents.ClearHandler(HandleItemsCleared);
			}
		}

		private void RemoveEventHandlers()
		{
			if (null != m_cItems)
			{
				m_cItems.Inserted -= HandleItemInserted;
				m_cItems.Removed -= HandleItemRemoved;
				m_cItems.Cleared -= HandleItemsCleared;
			}
		}

		/// <summary>
		/// Sub-items are looked up by column name. The finally block clears the guard flag even if
		/// reading the item throws.
		/// </summary>
		private void RefreshTreeNodeForItem(GTLTreeNode cNode, NWN2InventoryItem cItem)
		{
			try
			{
				m_bInRefreshTreeNodeForItem = true;
				cNode.SubItems["Item"].Text = cItem.ToString();
				cNode.SubItems["Droppable"].Checked = cItem.Droppable;
				cNode.SubItems["Pickpocketable"].Checked = cItem.Pickpocketable;

				NWN2InstanceStoreItemInfo cInstanceItem = cItem as NWN2InstanceStoreItemInfo;
				NWN2BlueprintStoreItemInfo cBlueprintItem = cItem as NWN2BlueprintStoreItemInfo;

				if (cInstanceItem != null)
					cNode.SubItems["Infinite"].Checked = cInstanceItem.Infinite;
				else
					cNode.SubItems["Infinite"].Checked = cBlueprintItem.Infinite;
			}
			finally
			{
				m_bInRefreshTreeNodeForItem = false;
			}
		}

		/// <summary>
		/// Rebuilds every node from Items; BeginUpdate and EndUpdate, with EndUpdate in the finally
		/// block, hold back redraws until the loop ends.
		/// </summary>
		private void RefreshFromItems()
		{
			try
			{
				listView.BeginUpdate();
				listView.Nodes.Clear();

				foreach (IxvaBex.NWN2.Data.Templates.NWN2InventoryItem cItem in Items)
				{
					GTLTreeNode cNode = new GTLTreeNode();
					cNode.Tag = cItem;
					listView.Nodes.Add(cNode);
					CommonUtils.CreateSubItemsForTreeItem(cNode, listView);

					RefreshTreeNodeForItem(cNode, cItem);
				}
			}
			finally
			{
				listView.EndUpdate();
			}
		}

		/// <summary>
		/// The node is inserted at the collection's index so node positions keep mirroring
		/// collection positions, which HandleItemRemoved relies on.
		/// </summary>
		private void HandleItemInserted(DaltaVex.Utils.OEICollectionWithEvents cList, int index, object oValue)
		{
			try
			{
				listView.BeginUpdate();

				GTLTreeNode cNode = new GTLTreeNode();
				cNode.Tag = oValue;
				listView.Nodes.Insert(index, cNode);
				CommonUtils.CreateSubItemsForTreeItem(cNode, listView);

				RefreshTreeNodeForItem(cNode, oValue as NWN2InventoryItem);
			}
			finally
			{
				listView.EndUpdate();
			}
		}

		/// <summary>
		/// Removes the node by position, trusting that node order mirrors the collection.
		/// </summary>
		private void HandleItemRemoved(DaltaVex.Utils.OEICollectionWithEvents cList, int index, object oValue)
		{
			if (null == listView.Nodes[index])
				return;

			try
			{
				listView.BeginUpdate();
				listView.Nodes.Remove(listView.Nodes[index]);
			}
			finally
			{
				listView.EndUpdate();
				listView.Refresh();
			}
		}

		/// <summary>
		/// Same removal as Cut without the copy; BeginUpdate batches the removal events, each of
		/// which takes out one node.
		/// </summary>
		public void RemoveSelectedItems()
		{
			try
			{
				listView.BeginUpdate();

				ArrayList aDeleteCollection = new ArrayList();

				foreach (GTLTreeNode cNode in listView.SelectedNodes)
					aDeleteCollection.Add(cNode.Tag);

				foreach (object oValue in aDeleteCollection)
				{
					m_cItems.RemoveAt(m_cItems.IndexOf(oValue as NWN2InventoryItem));
				}
			}
			finally
			{
				listView.EndUpdate();
				listView.Refresh();
			}
		}

		/// <summary>
		/// Drops all nodes at once when the collection is cleared.
		/// </summary>
		private void HandleItemsCleared(DaltaVex.Utils.OEICollectionWithEvents cList)
		{
			try
			{
				listView.BeginUpdate();
				listView.Nodes.Clear();
			}
			finally
			{
				listView.EndUpdate();
				listView.Refresh();
			}
		}

		/// <summary>
		/// Builds a collection from the selection and starts the drag with it. DoDragDrop returns
		/// only when the drag ends; if the result is Move, the dragged items are removed from this
		/// panel's collection by lookup, and then the list is rebuilt.
		/// </summary>
		private void listView_NodeDrag(object o, GTLEventArgs args)
		{
			if (!CanCopy)
				return;

			DaltaVex.Utils.OEICollectionWithEvents cCollection = null;
			string sFormatName = null;

			CreateSelectionCollection(out cCollection, out sFormatName);

			if (listView.DoDragDrop(cCollection, DragDropEffects.Copy | DragDropEffects.Move) == DragDropEffects.Move)
			{
				foreach (object oValue in cCollection)
					Items.RemoveAt(Items.IndexOf(oValue));
			}

			RefreshFromItems();
		}

		private void listView_DragDrop(object o, DragEventArgs e)
		{
			Point p = new Point(e.X, e.Y);
			p = listView.PointToClient(p);
			GTLTreeNode cNode = listView.GetNodeAt(p.X, p.Y);
			NWN2InstanceStoreItemCollection iCollection = null;
			// Plain blueprint collections are accepted by either kind of store: a blueprint store
			// wraps the blueprint's Resource, and an instance store creates a new item instance
			// from the blueprint.
			if (e.Data.GetDataPresent(NWN2BlueprintCollection.ClipboardFormat.Name))
			{
				NWN2BlueprintCollection cCollection = (e.Data.GetData(NWN2BlueprintCollection.ClipboardFormat.Name) as NWN2BlueprintCollection);

				foreach (INWN2Blueprint cBlueprint in cCollection)
				{
					if (Items is NWN2BlueprintStoreItemCollection)
					{
						NWN2BlueprintStoreItemInfo cStoreItem =
							new NWN2BlueprintStoreItemInfo();

						cStoreItem.Item = cBlueprint.Resource;

						(Items as NWN2BlueprintStoreItemCollection).Add(cStoreItem);
					}
					else
					{
						NWN2InstanceStoreItemInfo cStoreItem =
							new NWN2InstanceStoreItemInfo();

						cStoreItem.Item = NWN2ItemInstance.CreateFromBlueprint(cBlueprint as NWN2ItemBlueprint);

						(Items as NWN2InstanceStoreItemCollection).Add(cStoreItem);
					}
				}
			}
			else if (e.Data.GetDataPresent(NWN2InstanceCollection.ClipboardFormat.Name))
			{
				NWN2InstanceCollection cCollection = (e.Data.GetData(NWN2InstanceCollection.ClipboardFormat.Name) as NWN2InstanceCollection);

				// A Copy drop clones the data so both sides own separate objects; a Move drop adds
				// the dragged objects themselves.
				if (e.Effect == DragDropEffects.Copy)
					cCollection = CommonUtils.SerializationClone(cCollection) as NWN2InstanceCollection;
			
				foreach (INWN2Instance cInstance in cCollection)
				{
					// DragOver sets no effect for this format unless Items is an instance store
					// collection.
					if (Items is NWN2BlueprintStoreItemCollection)
						throw new Exception("Trying to add instances back to a blueprint collection");

					NWN2InstanceStoreItemInfo cStoreItem =
						new NWN2InstanceStoreItemInfo();

					cStoreItem.Item = cInstance as NWN2ItemInstance;

					(Items as NWN2InstanceStoreItemCollection).Add(cStoreItem);
				}
			}
			else if (e.Data.GetDataPresent(NWN2BlueprintStoreItemCollection.ClipboardFormat.Name))
			{
				NWN2BlueprintStoreItemCollection cCollection = (e.Data.GetData(NWN2BlueprintStoreItemCollection.ClipboardFormat.Name) as NWN2BlueprintStoreItemCollection);

				if (e.Effect == DragDropEffects.Copy)
					cCollection = CommonUtils.SerializationClone(cCollection) as NWN2BlueprintStoreItemCollection;

				foreach (NWN2BlueprintStoreItemInfo cItem in cCollection)
				{
					(Items as NWN2BlueprintStoreItemCollection).Add(cItem);
				}
			}
			else if (e.Data.GetDataPresent(NWN2InstanceStoreItemCollection.ClipboardFormat.Name))
			{
				iCollection = (e.Data.GetData(NWN2InstanceStoreItemCollection.ClipboardFormat.Name) as NWN2InstanceStoreItemCollection);

				if (e.Effect == DragDropEffects.Copy)
					iCollection = CommonUtils.SerializationClone(iCollection) as NWN2InstanceStoreItemCollection;
			
				foreach (NWN2InstanceStoreItemInfo cItem in iCollection)
				{
					(Items as NWN2InstanceStoreItemCollection).Add(cItem);
				}
			}
		}

		private void listView_DragEnter(object sender, DragEventArgs e)
		{

		}

		private void listView_DragLeave(object sender, EventArgs e)
		{

		}

		private void listView_DragOver(object sender, DragEventArgs e)
		{
			// Starts at None so that unknown formats, or a store collection dropped on a panel of
			// the other store type, are refused.
			e.Effect = DragDropEffects.None;

			if (e.Data.GetDataPresent(NWN2BlueprintCollection.ClipboardFormat.Name))
			{
				if ((e.AllowedEffect & DragDropEffects.Copy) > 0)
				{
					e.Effect = DragDropEffects.Copy;
					return;
				}
			}
			else if (e.Data.GetDataPresent(NWN2InstanceCollection.ClipboardFormat.Name))
			{
				if (!(Items is NWN2InstanceStoreItemCollection))
					return;

				if ((e.AllowedEffect & DragDropEffects.Copy) > 0)
				{
					e.Effect = DragDropEffects.Copy;
					return;
				}
			}
			else if (e.Data.GetDataPresent(NWN2BlueprintStoreItemCollection.ClipboardFormat.Name))
			{
				if (!(Items is NWN2BlueprintStoreItemCollection))
					return;

				// KeyState bit 8 is the Ctrl key: with Ctrl held and Copy allowed the drop copies;
				// otherwise it moves if Move is allowed, else stays None.
				if ((e.KeyState & 8) > 0 && (e.AllowedEffect & DragDropEffects.Copy) > 0)
				{
					e.Effect = DragDropEffects.Copy;
					return;
				}
				if ((e.AllowedEffect & DragDropEffects.Move) > 0)
				{
					e.Effect = DragDropEffects.Move;
					return;
				}
			}
			else if (e.Data.GetDataPresent(NWN2InstanceStoreItemCollection.ClipboardFormat.Name))
			{
				if (!(Items is NWN2InstanceStoreItemCollection))
					return;

				if ((e.KeyState & 8) > 0 && (e.AllowedEffect & DragDropEffects.Copy) > 0)
				{
					e.Effect = DragDropEffects.Copy;
					return;
				}
				if ((e.AllowedEffect & DragDropEffects.Move) > 0)
				{
					e.Effect = DragDropEffects.Move;
					return;
				}
			}
		}

		private void listView_GiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			e.UseDefaultCursors = true;
		}


		/// <summary>
		/// Escape cancels the drag. KeyState bit 1 is the left mouse button, so once it is released
		/// the drop happens; otherwise the drag goes on.
		/// </summary>
		private void listView_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
		{
			if (e.EscapePressed)
			{
				e.Action = DragAction.Cancel;

				return;
			}
			if ((e.KeyState & 1) == 0)
			{
				e.Action = DragAction.Drop;

				return;
			}

			e.Action = DragAction.Continue;
		}

		/// <summary>
		/// Runs when focus leaves the text box or the label, filtering the list on the text against
		/// column 0, the Item column.
		/// </summary>
		private void OnLeaveFilter(object sender, System.EventArgs e)
		{
			listView.ApplyFilter(
				this.textBox1.Text,
				0);
		}
	}
}
