/*
 * Shows the conversations of a game resource container as a sorted, single-column, editable list
 * and keeps the list in step with that container. Setting GameResourceContainer raises
 * GameResourceContainerChanged. The constructor hooks that event to
 * HandleGameResourceContainerChanged, which hooks the new container's Cleared, Inserted and
 * Removed callbacks. Those callbacks use Invoke to run ResetContents or UpdateContents on the UI
 * thread. m_cMapping ties each conversation name to its list item and is updated on every add,
 * rename and removal. Menu, keyboard and mouse handlers pass the selected conversations to the
 * main application to open, edit properties, duplicate or remove them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using DaltaVex.IO;
using DaltaVex.Utils;
using IxvaBex.NWN2.Data;

using System.Text;
using OEILocalization;
using IxvaBex.NWN2.Data.TypedCollections;
using DaltaVex.UI;
using IxvaBex.Data;

namespace IxvaBex.NWN2.Views
{
	public class NWN2ModuleConversationList : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ListView listViewConversations;
		private System.Windows.Forms.ContextMenu contextMenuConversations;
		private System.Windows.Forms.MenuItem menuItemAdd;
		private System.Windows.Forms.MenuItem menuItemRemove;
		private System.Windows.Forms.MenuItem menuItemProperties;
		private System.Windows.Forms.MenuItem menuItemPropertiesFloating;
		private System.Windows.Forms.MenuItem menuItemOpen;
		private System.Windows.Forms.MenuItem menuItemAddFromTemplate;
		private System.Windows.Forms.MenuItem menuItemDuplicate;
		private System.Windows.Forms.MenuItem menuItemRename;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Backing store for GameResourceContainer. Null means no container: UpdateContents does
		/// nothing and the context menu disables its items.
		/// </summary>
		INWN2GameResourceContainer m_cGRC = null;
		public INWN2GameResourceContainer GameResourceContainer
		{
			get
			{
				return m_cGRC;
			}
			set
			{
				// The event fires before ResetContents, so the handler subscribes to the new
				// container's callbacks before the list is rebuilt; the old value is passed so
				// listeners see both containers.
				INWN2GameResourceContainer cOldContainer = m_cGRC;
				m_cGRC = value;
				if( GameResourceContainerChanged != null )
				{
					GameResourceContainerChanged(this, new GameResourceContainerChangedEventArgs(cOldContainer, m_cGRC));
				}
				ResetContents();
			}
		}

		public event GameResourceContainerChangedEventHandler GameResourceContainerChanged;

		/// <summary>
		/// Maps a conversation name, which is also the item text, to its ListViewItem.
		/// Hashtable.Add throws if the key is already present, so every rename removes the old key
		/// before adding the new one.
		/// </summary>
		Hashtable m_cMapping = new Hashtable();
		/// <summary>
		/// True between a caller's BeginUpdate and EndUpdate. The internal update pair checks it so
		/// it never ends a batch the caller opened.
		/// </summary>
		bool m_bInUpdate = false;

		public NWN2ModuleConversationList()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Hooking its own event means every assignment to GameResourceContainer also
			// subscribes this list to the new container's change callbacks.
			this.GameResourceContainerChanged += new GameResourceContainerChangedEventHandler(HandleGameResourceContainerChanged);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2ModuleConversationList));
			this.listViewConversations = new System.Windows.Forms.ListView();
			this.contextMenuConversations = new System.Windows.Forms.ContextMenu();
			this.menuItemOpen = new System.Windows.Forms.MenuItem();
			this.menuItemAdd = new System.Windows.Forms.MenuItem();
			this.menuItemAddFromTemplate = new System.Windows.Forms.MenuItem();
			this.menuItemRename = new System.Windows.Forms.MenuItem();
			this.menuItemRemove = new System.Windows.Forms.MenuItem();
			this.menuItemDuplicate = new System.Windows.Forms.MenuItem();
			this.menuItemProperties = new System.Windows.Forms.MenuItem();
			this.menuItemPropertiesFloating = new System.Windows.Forms.MenuItem();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// listViewConversations
			// 
			this.listViewConversations.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																									this.columnHeader1});
			this.listViewConversations.ContextMenu = this.contextMenuConversations;
			resources.ApplyResources(this.listViewConversations, "listViewConversations");
			this.listViewConversations.FullRowSelect = true;
			this.listViewConversations.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listViewConversations.HideSelection = false;
			this.listViewConversations.LabelEdit = true;
			this.listViewConversations.Name = "listViewConversations";
			this.listViewConversations.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listViewConversations.UseCompatibleStateImageBehavior = false;
			this.listViewConversations.View = System.Windows.Forms.View.Details;
			this.listViewConversations.ItemActivate += new System.EventHandler(this.listViewConversations_ItemActivate);
			this.listViewConversations.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listViewConversations_MouseClick);
			this.listViewConversations.Resize += new System.EventHandler(this.OnResize);
			this.listViewConversations.SelectedIndexChanged += new System.EventHandler(this.menuItemProperties_Click);
			this.listViewConversations.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listViewConversations_KeyDown);
			this.listViewConversations.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listViewConversations_AfterLabelEdit);
			// 
			// contextMenuConversations
			// 
			this.contextMenuConversations.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									 this.menuItemOpen,
																									 this.menuItemAdd,
																									 this.menuItemAddFromTemplate,
																									 this.menuItemRename,
																									 this.menuItemRemove,
																									 this.menuItemDuplicate,
																									 this.menuItemProperties,
																									 this.menuItemPropertiesFloating});
			this.contextMenuConversations.Popup += new System.EventHandler(this.contextMenuConversations_Popup);
			// 
			// menuItemOpen
			// 
			this.menuItemOpen.DefaultItem = true;
			this.menuItemOpen.Index = 0;
			resources.ApplyResources(this.menuItemOpen, "menuItemOpen");
			this.menuItemOpen.Click += new System.EventHandler(this.menuItemOpen_Click);
			// 
			// menuItemAdd
			// 
			this.menuItemAdd.Index = 1;
			resources.ApplyResources(this.menuItemAdd, "menuItemAdd");
			this.menuItemAdd.Click += new System.EventHandler(this.menuItemAdd_Click);
			// 
			// menuItemAddFromTemplate
			// 
			this.menuItemAddFromTemplate.Index = 2;
			resources.ApplyResources(this.menuItemAddFromTemplate, "menuItemAddFromTemplate");
			// 
			// menuItemRename
			// 
			this.menuItemRename.Index = 3;
			resources.ApplyResources(this.menuItemRename, "menuItemRename");
			this.menuItemRename.Click += new System.EventHandler(this.menuItemRename_Click);
			// 
			// menuItemRemove
			// 
			this.menuItemRemove.Index = 4;
			resources.ApplyResources(this.menuItemRemove, "menuItemRemove");
			this.menuItemRemove.Click += new System.EventHandler(this.menuItemRemove_Click);
			// 
			// menuItemDuplicate
			// 
			this.menuItemDuplicate.Index = 5;
			resources.ApplyResources(this.menuItemDuplicate, "menuItemDuplicate");
			this.menuItemDuplicate.Click += new System.EventHandler(this.menuItemDuplicate_Click);
			// 
			// menuItemProperties
			// 
			this.menuItemProperties.Index = 6;
			resources.ApplyResources(this.menuItemProperties, "menuItemProperties");
			this.menuItemProperties.Click += new System.EventHandler(this.menuItemProperties_Click);
			// 
			// menuItemPropertiesFloating
			// 
			this.menuItemPropertiesFloating.Index = 7;
			resources.ApplyResources(this.menuItemPropertiesFloating, "menuItemPropertiesFloating");
			this.menuItemPropertiesFloating.Click += new System.EventHandler(this.menuItemPropertiesFloating_Click);
			// 
			// NWN2ModuleConversationList
			// 
			this.Controls.Add(this.listViewConversations);
			this.Name = "NWN2ModuleConversationList";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.NWN2ModuleConversationList_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Idempotent: a second call while a batch is open does nothing, so one EndUpdate closes
		/// the batch.
		/// </summary>
		public void BeginUpdate()
		{
			if(m_bInUpdate == false)
			{
				m_bInUpdate = true;
				listViewConversations.BeginUpdate();
			}
		}

		public void EndUpdate()
		{
			if( m_bInUpdate == true )
			{
				listViewConversations.EndUpdate();
				m_bInUpdate = false;
			}
		}

		/// <summary>
		/// Only touches the list view when no caller batch is open; inside a caller's batch, redraw
		/// stays suspended until the caller's EndUpdate.
		/// </summary>
		private void BeginUpdateInternal()
		{
			if( m_bInUpdate == false )
			{
				listViewConversations.BeginUpdate();
			}
		}
		private void EndUpdateInternal()
		{
			if( m_bInUpdate == false )
			{
				listViewConversations.EndUpdate();
			}
		}

		/// <summary>
		/// By now the window handle exists, so ResetContents can Invoke and fill the list. The
		/// column is then sized using this control as the sender.
		/// </summary>
		private void NWN2ModuleConversationList_Load(object sender, System.EventArgs e)
		{
			this.ResetContents();
			this.OnResize(sender, e);
		}

		/// <summary>
		/// Diffs the list against the container. It starts from a copy of all items, and each
		/// conversation that still has an item removes it from the copy. Conversations without an
		/// item get a new one. Items left in the copy belong to conversations that are gone, so
		/// they are removed and unhooked. Example: list A,B and container B,C gives C added, A
		/// removed, B kept.
		/// </summary>
		private void UpdateContents()
		{
			if(this.GameResourceContainer == null)
			{
				return;
			}

			try
			{
				this.BeginUpdateInternal();

				ArrayList cExisting = new ArrayList(this.listViewConversations.Items);
				List<ListViewItem> cNewList = new List<ListViewItem>();

				foreach(DictionaryEntry de in this.GameResourceContainer.Conversations)
				{
					NWN2GameConversation cConversation = de.Value as NWN2GameConversation;
					ListViewItem cItem = FindListItemForConversation(cConversation.Name);
					if(cItem == null)
					{
						ListViewItem cNewItem = new ListViewItem(cConversation.Name);
						cNewList.Add(cNewItem);
						cNewItem.Tag = cConversation;
						// Tracks renames made outside this control; the handler is detached again
						// when the item is dropped below.
						cConversation.NameChanged += new NameChangedEventHandler(this.HandleConversationNameChanged);
						m_cMapping.Add(cConversation.Name, cNewItem);
					}
					else
					{
						// Re-keys the mapping if the item text has drifted from the conversation
						// name.
						if(string.Compare(cItem.Text, cConversation.Name) != 0)
						{
							m_cMapping.Remove(cItem.Text);
							cItem.Text = cConversation.Name;
							m_cMapping.Add(cItem.Text, cItem);
						}
						cExisting.Remove(cItem);
					}
				}

				if(cNewList.Count > 0)
				{
					this.listViewConversations.Items.AddRange(cNewList.ToArray());
				}
				foreach(ListViewItem lvi in cExisting)
				{
					NWN2GameConversation cConversation = lvi.Tag as NWN2GameConversation;
					// A new delegate instance can remove the earlier one because delegates compare
					// equal by target and method.
					cConversation.NameChanged = (NameChangedEventHandler)System.Delegate.Remove(cConversation.NameChanged, new NameChangedEventHandler(this.HandleConversationNameChanged));
					this.listViewConversations.Items.Remove(lvi);
					m_cMapping.Remove(cConversation.Name);
				}
			}
			finally
			{
				// Ends the list view update even if building the list throws.
				this.EndUpdateInternal();
			}
		}

		/// <summary>
		/// Returns null for a name with no mapped item.
		/// </summary>
		private ListViewItem FindListItemForConversation(string sName)
		{
			if(m_cMapping.Contains(sName))
			{
				return m_cMapping[sName] as ListViewItem;
			}
			return null;
		}

		/// <summary>
		/// Resets the entire contents of the list.  Should only be used on the UI thread.
		/// </summary>
		private void ResetContents()
		{
			// Invoke blocks until the list is cleared and rebuilt on the UI thread. Without a
			// handle only the mapping is cleared, and Load rebuilds the list later.
			m_cMapping.Clear();

			// Don't freak out if the UI thread doesn't exist.
			if(IsHandleCreated)
			{
				this.Invoke(new MethodInvoker(delegate {
										listViewConversations.Items.Clear();
										HandleUIUpdateForListChanged();
									}));
			}
		}

		/// <summary>
		/// The new container's callbacks are delegate fields rather than events, so handlers are
		/// appended with Delegate.Combine. Both Inserted and Removed lead to a full diff in
		/// UpdateContents.
		/// </summary>
		private void HandleGameResourceContainerChanged(object oSender, GameResourceContainerChangedEventArgs eArgs)
		{
			ResetContents();
			if(eArgs.NewContainer != null)
			{
				NWN2GameConversationDictionary cConversations = eArgs.NewContainer.Conversations;
				cConversations.Cleared = (OEIDictionaryWithEvents.ClearHandler)System.Delegate.Combine(cConversations.Cleared, new OEIDictionaryWithEvents.ClearHandler(HandleConversationsCleared));
				cConversations.Inserted = (OEIDictionaryWithEvents.ChangeHandler)System.Delegate.Combine(cConversations.Inserted, new OEIDictionaryWithEvents.ChangeHandler(HandleConversationChanged));
				cConversations.Removed = (OEIDictionaryWithEvents.ChangeHandler)System.Delegate.Combine(cConversations.Removed, new OEIDictionaryWithEvents.ChangeHandler(HandleConversationChanged));
			}
		}

		/// <summary>
		/// A cleared dictionary leads to a full reset on the UI thread rather than a diff.
		/// </summary>
		private void HandleConversationsCleared(OEIDictionaryWithEvents cDictionary)
		{
			if(IsHandleCreated)
			{
				this.Invoke(new ListClearedDelegate(HandleUIUpdateForListCleared));
			}
		}

		/// <summary>
		/// Container callbacks may arrive off the UI thread, so the list is only touched through
		/// Invoke. If no handle exists yet, the change is dropped and Load rebuilds from the
		/// container.
		/// </summary>
		private void HandleConversationChanged(OEIDictionaryWithEvents cDictionary, object oKey, object oValue)
		{
			// Don't freak out if the UI thread doesn't exist.
			if( IsHandleCreated )
			{
				this.Invoke(new ListChangedDelegate(HandleUIUpdateForListChanged));
			}
		}

		private delegate void ListChangedDelegate();
		private delegate void ListClearedDelegate();

		private void HandleUIUpdateForListChanged()
		{
			this.UpdateContents();
		}

		private void HandleUIUpdateForListCleared()
		{
			this.ResetContents();
		}

		/// <summary>
		/// Looks up the item under the old name and re-keys it under the new one; an unknown old
		/// name is ignored.
		/// </summary>
		private void HandleConversationNameChanged(object oSender, NameChangedEventArgs eArgs)
		{
			ListViewItem cItem = FindListItemForConversation(eArgs.OldName);
			if(cItem != null)
			{
				m_cMapping.Remove(cItem.Text);
				cItem.Text = eArgs.NewName;
				m_cMapping.Add(cItem.Text, cItem);
			}
		}

		#region Event Handlers

		private void listViewConversations_ItemActivate(object sender, System.EventArgs e)
		{
			ShowSelection();
		}

		/// <summary>
		/// A null label means the edit ended without a change. A label over 32 characters shows an
		/// error and sets CancelEdit, which skips the rename below; 33 characters is refused and 32
		/// is accepted. A name already used by another conversation is also refused. A successful
		/// rename raises NameChanged, which re-keys the mapping.
		/// </summary>
		private void listViewConversations_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			if(e.Label == null)
			{
				e.CancelEdit = true;
				return;
			}

			if(e.Label.Length > 32)
			{
				MessageBox.Show(string.Format(RMManager.GetString(this.GetType(), "ES_NWN2ResourceList_NameTooLong"), 32), 
					RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				e.CancelEdit = true;
			}

			NWN2GameConversation cConversation = this.listViewConversations.Items[e.Item].Tag as NWN2GameConversation;
			if(cConversation != null && e.Label != null)
			{
				if(e.CancelEdit == false)
				{
					if(this.GameResourceContainer.IsNameOccupied(ModuleResourceType.Conversation, e.Label) == false)
					{
						cConversation.Name = e.Label;
						IxvaBex.IxvaBexMainForm.App.RefreshAllPropertyGrids();
					}
					else
					{
						MessageBox.Show(RMManager.GetString(this.GetType(), "ES_NWN2ModuleConversationList_listViewConversations_AfterLabelEdit_MessageBox"), RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), 
							MessageBoxButtons.OK, MessageBoxIcon.Error);
						e.CancelEdit = true;
					}
				}
			}
		}

		private void ShowSelection()
		{
			// Passes the conversation objects stored in each item's Tag, not the items themselves.
			System.Windows.Forms.ListView.SelectedListViewItemCollection cLVIC = this.listViewConversations.SelectedItems;
			ArrayList cSelectedItems = new ArrayList(cLVIC.Count);
			foreach(ListViewItem lvi in cLVIC)
			{
				cSelectedItems.Add(lvi.Tag);
			}

			IxvaBexMainForm.App.ShowResources(cSelectedItems);
		}

		private void menuItemOpen_Click(object sender, System.EventArgs e)
		{
			ShowSelection();
		}

		private void menuItemAdd_Click(object sender, System.EventArgs e)
		{
			// Creates the conversation under a temporary name in the repository's directory. The
			// direct UpdateContents adds its item now; a later Inserted callback only repeats a
			// diff that finds nothing new.
			NWN2GameConversation cConversation = new NWN2GameConversation(GameResourceContainer.GetTemporaryName(ModuleResourceType.Conversation), GameResourceContainer.Repository.DirectoryName, GameResourceContainer.Repository);
			GameResourceContainer.AddResource(cConversation);
			this.UpdateContents();

			IxvaBexMainForm.App.ShowResource(cConversation);
		}

		private void menuItemTemplate_Click(object sender, System.EventArgs e)
		{
			MenuItem cMenuItem = sender as MenuItem;
			// The template file path is the clicked submenu text plus ".dlg" in the templates
			// directory.
			NWN2GameConversation cConversation = IxvaBexMainForm.App.CreateResourceFromTemplate(Path.Combine(IxvaBexMainForm.TemplatesDirectory, cMenuItem.Text + ".dlg"), GameResourceContainer) as NWN2GameConversation;
			this.UpdateContents();

			IxvaBexMainForm.App.ShowResource(cConversation);
		}

		private void menuItemRemove_Click(object sender, System.EventArgs e)
		{
			RemoveSelectedConversations();
		}

		private void menuItemDuplicate_Click(object sender, System.EventArgs e)
		{
			if(this.listViewConversations.SelectedItems.Count == 0)
			{
				return;
			}

			// The result of each viewer's SaveContents is passed into the next call, so one value
			// runs through the whole loop.
			OEIMessageBoxResult eResult = OEIMessageBoxResult.OK;
			foreach(ListViewItem lvi in this.listViewConversations.SelectedItems)
			{
				NWN2GameConversation cToDuplicate = lvi.Tag as NWN2GameConversation;

				INWN2Viewer cViewer = IxvaBexMainForm.App.GetViewerForResource(cToDuplicate);
				if(cViewer != null)
				{
					// Exports in Toolset's resource repository.
					eResult = cViewer.SaveContents(false, eResult);
				}

				// Each copy gets a temporary name derived from the source name. Every exported
				// resource is copied to that resref before a conversation is created over it.
				string sNewName = GameResourceContainer.GetTemporaryName(ModuleResourceType.Conversation, cToDuplicate.Name);
				
				// Copy all the exports from the old name to the new name in the resource repository.
				foreach(IResourceEntry eExport in cToDuplicate.GetResourcesToExport())
				{
					((ResourceRepository)this.GameResourceContainer.Repository).CopyResource(eExport, new OEIResRef(sNewName));
				}
				// Create a new conversation from the new resref.
				GameResourceContainer.AddResource( new NWN2GameConversation(sNewName, GameResourceContainer.Repository.DirectoryName, GameResourceContainer.Repository) );
			}

			UpdateContents();
		}

		/// <summary>
		/// First enables or disables every item depending on whether a container is set, then
		/// refines by selection. Rename needs exactly one selected item.
		/// </summary>
		private void contextMenuConversations_Popup(object sender, System.EventArgs e)
		{
			// Default to no-resource states.
			bool bHasGRC = this.GameResourceContainer != null;
			this.menuItemOpen.Enabled = bHasGRC;
			this.menuItemAdd.Enabled = bHasGRC;
			this.menuItemAddFromTemplate.Enabled = bHasGRC;
			this.menuItemRemove.Enabled = bHasGRC;
			this.menuItemDuplicate.Enabled = bHasGRC;
			this.menuItemProperties.Enabled = bHasGRC;
			this.menuItemPropertiesFloating.Enabled = bHasGRC;
			this.menuItemRename.Enabled = bHasGRC;

			if(this.GameResourceContainer == null)
			{
				return;
			}

			bool bHasSelection = this.listViewConversations.SelectedItems.Count > 0;
			this.menuItemOpen.Enabled = bHasSelection;
			this.menuItemRemove.Enabled = bHasSelection;
			this.menuItemProperties.Enabled = bHasSelection;
			this.menuItemPropertiesFloating.Enabled = bHasSelection;
			this.menuItemDuplicate.Enabled = bHasSelection;
			this.menuItemRename.Enabled = this.listViewConversations.SelectedItems.Count == 1;
			
			// Templates.
			this.menuItemAddFromTemplate.MenuItems.Clear();
			MenuItem[] rgTemplates = CommonUtils.CreateMenuItemsForFiles("*.dlg", IxvaBexMainForm.TemplatesDirectory);
			if(rgTemplates == null || rgTemplates.Length == 0)
			{
				this.menuItemAddFromTemplate.Enabled = false;
			}
			else
			{
				this.menuItemAddFromTemplate.Enabled = true;
				for(int i = 0; i < rgTemplates.Length; i++)
				{
					rgTemplates[i].Click += new EventHandler(this.menuItemTemplate_Click);
				}
				this.menuItemAddFromTemplate.MenuItems.AddRange(rgTemplates);
			}
		}

		private void menuItemProperties_Click(object sender, System.EventArgs e)
		{
			OpenPropertiesGrid(false);
		}

		private void menuItemPropertiesFloating_Click(object sender, System.EventArgs e)
		{
			OpenPropertiesGrid(true);
		}

		private void menuItemRename_Click(object sender, System.EventArgs e)
		{
			if( listViewConversations.SelectedItems.Count > 0 )
			{
				this.listViewConversations.SelectedItems[0].BeginEdit();
			}
		}
		#endregion

		#region Helper Functions

		/// <summary>
		/// Runs on every selection change and mouse click, so it can run with nothing selected.
		/// Property objects follow the selection order, and the title lists the names followed by a
		/// localized suffix. Example: with A and B selected the title is "A B " plus the suffix.
		/// </summary>
		private void OpenPropertiesGrid(bool bFloating)
		{
			object[] rgobjResources = new object[listViewConversations.SelectedItems.Count];

			StringBuilder sbTitle = new StringBuilder();
			for(int i = 0; i < listViewConversations.SelectedItems.Count; i++)
			{
				NWN2GameConversation cConversation = this.listViewConversations.SelectedItems[i].Tag as NWN2GameConversation;
				rgobjResources[i] = cConversation.PropertyGridObject;

				sbTitle.Append(cConversation.Name + " ");
			}
			sbTitle.Append(RMManager.GetString(this.GetType(), "ES_NWN2ModuleConversationList_OpenPropertiesGrid_MessageBox"));
			
			IxvaBexMainForm.App.CreateNewPropertyPanel(rgobjResources, this.GameResourceContainer, bFloating, sbTitle.ToString());
		}

		private void RemoveSelectedConversations()
		{
			// Nothing happens with an empty selection or if the user picks Cancel. Removing
			// through the container fires its Removed callback, which updates the list.
			if(this.listViewConversations.SelectedItems.Count == 0 ||
				System.Windows.Forms.MessageBox.Show(RMManager.GetString(this.GetType(), "ES_NWN2ModuleConversationList_RemoveSelectedConversations_MessageBox"), 
				RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), 
				System.Windows.Forms.MessageBoxButtons.OKCancel, 
				System.Windows.Forms.MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.Cancel)
			{
				return;
			}

			foreach(ListViewItem lvi in this.listViewConversations.SelectedItems)
			{
				this.GameResourceContainer.RemoveResource(lvi.Tag);
			}
		}

		#endregion

		#region Handlers

		private void listViewConversations_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only a plain Delete, with no modifier keys, removes items.
			if(e.KeyCode == Keys.Delete && e.Modifiers == Keys.None)
			{
				RemoveSelectedConversations();
				e.Handled = true;
			}
		}

		private void listViewConversations_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			OpenPropertiesGrid(false);
		}

		private void OnResize(object sender, System.EventArgs e)
		{
			// The sender is the list view on Resize or this control on Load. The single column
			// takes the sender's client width.
			Control cControl = (Control)sender;
			this.listViewConversations.Columns[0].Width = cControl.ClientRectangle.Width;
		}
		#endregion
	}
}
