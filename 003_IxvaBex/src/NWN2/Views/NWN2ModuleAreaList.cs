/*
 * Shows a module's areas in a sorted, filtered one-column list and keeps it in step with the game
 * resource container's area dictionary. Setting GameResourceContainer raises
 * GameResourceContainerChanged, and the control's own handler subscribes to the new dictionary's
 * Cleared, Inserted and Removed events, which are marshalled onto the UI thread with Invoke.
 * UpdateContents reconciles list items against the areas through a name-to-item hashtable, adding,
 * re-keying and dropping items. BeginUpdate and EndUpdate batch changes: while a batch is open,
 * filter changes and insert/remove events are ignored and EndUpdate does one reconcile. Context
 * menu commands and the Delete key add, duplicate, rename and remove areas and open property grids
 * through the main form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.TypedCollections;
using IxvaBex.NWN2.Wizards;
using IxvaBex.NWN2.UI;

using DaltaVex.UI;
using DaltaVex.Utils;
using ModuleResourceType = IxvaBex.Data.ModuleResourceType;
using DaltaVex.IO;
using OEILocalization;


namespace IxvaBex.NWN2.Views
{
	/// <summary>
	/// A list of areas in a module.
	/// </summary>
	public class NWN2ModuleAreaList : System.Windows.Forms.UserControl
	{
		#region Member Variables
		private System.Windows.Forms.ContextMenu contextMenuAreas;
		private System.Windows.Forms.MenuItem menuItemAdd;
		private System.Windows.Forms.MenuItem menuItemRemove;
		/// <summary>
		/// Each item's Tag holds the NWN2GameArea it shows, and every handler below casts it back.
		/// </summary>
		private System.Windows.Forms.ListView listViewAreas;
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
		/// Container that's being displayed.
		/// </summary>
		private INWN2GameResourceContainer	m_cGRC	= null;
		/// <summary>
		/// The setter raises GameResourceContainerChanged before resetting, so the constructor's
		/// handler hooks the new dictionary first. The event args carry both the previous and the
		/// new container.
		/// </summary>
		public INWN2GameResourceContainer GameResourceContainer
		{
			get
			{
				return m_cGRC;
			}
			set
			{
				INWN2GameResourceContainer cPrevGRC = m_cGRC;
				m_cGRC = value;

				if (GameResourceContainerChanged != null)
				{
					GameResourceContainerChanged(this, new GameResourceContainerChangedEventArgs(cPrevGRC, m_cGRC));
				}

				// Before the control has a handle, only the mapping is cleared here, and the Load
				// handler populates the list later.
				ResetContents();
			}
		}
		public event GameResourceContainerChangedEventHandler	GameResourceContainerChanged	= null;
		/// <summary>
		/// Is the list currently in an update method?
		/// </summary>
		private bool	m_bInUpdate	= false;
		/// <summary>
		/// Maps an area name to its ListViewItem. A key must equal its item's Text, so every rename
		/// removes the old key before adding the new one. Hashtable.Add throws if the key is
		/// already present.
		/// </summary>
		private Hashtable m_cMapping = new Hashtable();

		/// <summary>
		/// The filter box is docked above the list, and its query decides which area names are
		/// shown.
		/// </summary>
		private readonly FilterBox m_cFilter = new FilterBox();
		#endregion
		#region Constructor / Destructor
		/// <summary>
		/// Constructor.
		/// </summary>
		public NWN2ModuleAreaList()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// The control subscribes to its own event, so every assignment of
			// GameResourceContainer wires up the new container's area dictionary.
			GameResourceContainerChanged += new GameResourceContainerChangedEventHandler(HandleGameResourceContainerChanged);

			m_cFilter.Dock = DockStyle.Top;
			m_cFilter.FilterChanged += HandleFilterChanged;
			Controls.Add(m_cFilter);

			// Mono's list begins a label edit as soon as a selected item is pressed, and the edit
			// box then takes the second click of a double click: no edit begins from a left press,
			// so the double click opens the area (Rename still edits).
			listViewAreas.MouseDown += delegate(object oSender, MouseEventArgs eArgs) { listViewAreas.LabelEdit = eArgs.Button != MouseButtons.Left; };
			// LabelEdit is restored on release so that Rename and keyboard edits can still open
			// the edit box.
			listViewAreas.MouseUp += delegate { listViewAreas.LabelEdit = true; };
		}

		private void HandleFilterChanged(object oSender, EventArgs eArgs)
		{
			// During a batch the filter change is deferred, and EndUpdate's UpdateContents applies
			// it.
			if (!m_bInUpdate)
			{
				UpdateContents();
			}
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2ModuleAreaList));
			this.contextMenuAreas = new System.Windows.Forms.ContextMenu();
			this.menuItemOpen = new System.Windows.Forms.MenuItem();
			this.menuItemAdd = new System.Windows.Forms.MenuItem();
			this.menuItemAddFromTemplate = new System.Windows.Forms.MenuItem();
			this.menuItemRename = new System.Windows.Forms.MenuItem();
			this.menuItemRemove = new System.Windows.Forms.MenuItem();
			this.menuItemDuplicate = new System.Windows.Forms.MenuItem();
			this.menuItemProperties = new System.Windows.Forms.MenuItem();
			this.menuItemPropertiesFloating = new System.Windows.Forms.MenuItem();
			this.listViewAreas = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			//
			// contextMenuAreas
			//
			this.contextMenuAreas.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemOpen,
            this.menuItemAdd,
            this.menuItemAddFromTemplate,
            this.menuItemRename,
            this.menuItemRemove,
            this.menuItemDuplicate,
            this.menuItemProperties,
            this.menuItemPropertiesFloating});
			this.contextMenuAreas.Popup += new System.EventHandler(this.contextMenuAreas_Popup);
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
			resources.ApplyResources(this.menuItemRemove, "menuItemRemove");
			this.menuItemRemove.Index = 4;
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
			// listViewAreas
			//
			this.listViewAreas.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
			this.listViewAreas.ContextMenu = this.contextMenuAreas;
			resources.ApplyResources(this.listViewAreas, "listViewAreas");
			this.listViewAreas.FullRowSelect = true;
			this.listViewAreas.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listViewAreas.HideSelection = false;
			this.listViewAreas.LabelEdit = true;
			this.listViewAreas.Name = "listViewAreas";
			this.listViewAreas.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listViewAreas.UseCompatibleStateImageBehavior = false;
			this.listViewAreas.View = System.Windows.Forms.View.Details;
			this.listViewAreas.ItemActivate += new System.EventHandler(this.listViewAreas_ItemActivate);
			this.listViewAreas.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listViewAreas_MouseClick);
			this.listViewAreas.Resize += new System.EventHandler(this.OnResize);
			this.listViewAreas.SelectedIndexChanged += new System.EventHandler(this.menuItemProperties_Click);
			this.listViewAreas.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listViewAreas_KeyDown);
			this.listViewAreas.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listViewAreas_AfterLabelEdit);
			//
			// NWN2ModuleAreaList
			//
			this.Controls.Add(this.listViewAreas);
			this.Name = "NWN2ModuleAreaList";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.NWN2ModuleAreaList_Load);
			this.ResumeLayout(false);

		}
		#endregion
		#region Updating
		/// <summary>
		/// Called before a bunch of updates of the display list.
		/// </summary>
		public void BeginUpdate()
		{
			// Batches are not counted: a nested BeginUpdate does nothing, and a single EndUpdate
			// closes the batch.
			if (!m_bInUpdate)
			{
				m_bInUpdate = true;

				listViewAreas.BeginUpdate();
			}
		}
		/// <summary>
		/// Called after a bunch of updates of the display list
		/// </summary>
		public void EndUpdate()
		{
			if (m_bInUpdate)
			{
				m_bInUpdate = false;

				// This is the single reconcile for the whole batch, done before the list resumes
				// painting so it redraws once.
				UpdateContents();

				listViewAreas.EndUpdate();
			}
		}

		/// <summary>
		/// List painting is suspended only when no public batch is open, because BeginUpdate has
		/// already suspended it.
		/// </summary>
		private void BeginUpdateInternal()
		{
			if(!m_bInUpdate)
			{
				listViewAreas.BeginUpdate();
			}
		}

		private void EndUpdateInternal()
		{
			if(!m_bInUpdate)
			{
				listViewAreas.EndUpdate();
			}
		}

		#region UI

		/// <summary>
		/// When the user control is loaded, populate it.
		/// </summary>
		private void NWN2ModuleAreaList_Load(object sender, System.EventArgs e)
		{
			ResetContents();
		}

		/// <summary>
		/// Update the contents of the areas list.
		/// </summary>
		private void UpdateContents()
		{
			// Without a container the list keeps whatever items it already has.
			if(GameResourceContainer == null)
				return;

			try
			{
                BeginUpdateInternal();
                // Every existing item starts out marked for deletion, and each matching area that
                // still exists strikes its item from this set. For example, with items A, B, C and
                // areas A, C, D all matching, D is added, A and C are kept and B is deleted.
                ArrayList cItemsToDelete = new ArrayList(listViewAreas.Items);

                List<ListViewItem> itemsToAdd = new List<ListViewItem>();

                foreach (NWN2GameArea cArea in GameResourceContainer.Areas.Values)
                {
                    // The filter query is tested against the area's name only.
                    if ( m_cFilter.Query.Matches(new string[] { cArea.Name }) )
                    {
                        ListViewItem cPosition = FindListItemForArea(cArea.Name);
                        if (cPosition == null)
                        {
                            ListViewItem cNewItem = new ListViewItem(cArea.Name);
                            itemsToAdd.Add(cNewItem);
                            cNewItem.Tag = cArea;
                            // Each new item subscribes to its area's rename events, and the
                            // subscription is removed when the item is dropped below.
                            cArea.NameChanged += new IxvaBex.Data.NameChangedEventHandler(this.HandleAreaNameChanged);
                            // Two areas with the same name would make this Add throw.
                            m_cMapping.Add(cArea.Name, cNewItem);
                        }
                        else
                        {
                            // If the item's text differs from the area's name, the text is updated
                            // and the mapping is re-keyed so the key still equals the text.
                            if (String.Compare(cPosition.Text, cArea.Name) != 0)
                            {
                                m_cMapping.Remove(cPosition.Text);
                                cPosition.Text = cArea.Name;
                                m_cMapping.Add(cPosition.Text, cPosition);
                            }

                            cItemsToDelete.Remove(cPosition);
                        }
                    }
                }

                if (itemsToAdd.Count > 0)
                {
                    // New items are added in one call, and the list's ascending sort places them.
                    listViewAreas.Items.AddRange(itemsToAdd.ToArray());
                }

                foreach (ListViewItem cItem in cItemsToDelete)
                {
                    NWN2GameArea cArea = cItem.Tag as NWN2GameArea;
                    cArea.NameChanged -= new IxvaBex.Data.NameChangedEventHandler(this.HandleAreaNameChanged);
                    listViewAreas.Items.Remove(cItem);
                    // The mapping is keyed by the area's current name, which HandleAreaNameChanged
                    // keeps in step.
                    m_cMapping.Remove(cArea.Name);
                }
			}
			finally
			{
				// The finally block makes painting resume even when the reconcile throws.
				EndUpdateInternal();
			}
		}

		/// <summary>
		/// Returns null when no item is stored under the name.
		/// </summary>
		private ListViewItem FindListItemForArea(string sName)
		{
			if (m_cMapping.Contains(sName))
			{
				return m_cMapping[sName] as ListViewItem;
			}
			else
			{
				return null;
			}
		}
        private delegate void ListChangedDelegate();

        private delegate void ListClearedDelegate();

		/// <summary>
		/// Clears the mapping and then, on the UI thread, clears the items and rebuilds them. The
		/// rebuild runs through UpdateContents, so it applies the current filter.
		/// </summary>
		private void ResetContents()
		{
			m_cMapping.Clear();

			if (this.IsHandleCreated)
			{
				MethodInvoker cInvoker = delegate()
				{
					listViewAreas.Items.Clear();
					HandleUIUpdateForListChanged();
				};
				// Invoke runs the delegate on the control's thread and waits for it to finish.
				this.Invoke(cInvoker);
			}
		}
		#endregion
		#region event handlers
		#region model

		private void HandleGameResourceContainerChanged(object oSender, GameResourceContainerChangedEventArgs eArgs)
		{
			ResetContents();

			// A null container leaves no new subscriptions, and only the new container's
			// dictionary is hooked.
			if (eArgs.NewContainer != null)
			{
				NWN2GameAreaDictionary cDictionary = eArgs.NewContainer.Areas;
				cDictionary.Cleared += this.HandleAreasCleared;
				cDictionary.Inserted += this.HandleAreaChanged;
				cDictionary.Removed += this.HandleAreaChanged;
			}
		}

		/// <summary>
		/// A cleared dictionary triggers a full reset even during a batch.
		/// </summary>
		private void HandleAreasCleared(OEIDictionaryWithEvents cDictionary)
		{
			if (this.IsHandleCreated)
			{
				this.Invoke(new ListClearedDelegate(HandleUIUpdateForListCleared));
			}
		}

		private void HandleAreaChanged( OEIDictionaryWithEvents cDictionary, object oKey, object oValue )
		{
			// Inserts and removals arriving during a batch are skipped, and EndUpdate catches up
			// on them.
			if( this.IsHandleCreated && !m_bInUpdate )
			{
				this.Invoke( new ListChangedDelegate( this.HandleUIUpdateForListChanged ) );
			}
		}
		#endregion
		#region UI
		private void HandleUIUpdateForListChanged()
		{
			UpdateContents();
		}

		private void HandleUIUpdateForListCleared() 
		{
			ResetContents();
		}
        #endregion

        /// <summary>
        /// Keeps the mapping key equal to the item text when an area is renamed elsewhere. Nothing
        /// happens if no item is stored under the old name.
        /// </summary>
        private void HandleAreaNameChanged( object oSender, IxvaBex.Data.NameChangedEventArgs eArgs )
		{
			ListViewItem cItem = FindListItemForArea(eArgs.OldName);
			if (cItem != null)
			{
				m_cMapping.Remove(cItem.Text);
				cItem.Text = eArgs.NewName;
				m_cMapping.Add(eArgs.NewName, cItem);
			}
		}

		private void listViewAreas_ItemActivate( object sender, System.EventArgs e)
		{
			ShowSelection();
		}

		private void listViewAreas_AfterLabelEdit( object sender, System.Windows.Forms.LabelEditEventArgs e )
		{
            // A null label (edit closed without a change) or an empty label cancels the edit.
            if(e.Label==null || e.Label == string.Empty)
            {
                e.CancelEdit = true; 
                return;
            }

			// Names longer than 32 characters are rejected, and the limit is formatted into the
			// message.
			if ( e.Label.Length > 32 )
			{
				System.Windows.Forms.MessageBox.Show(string.Format(RMManager.GetString(GetType(), "ES_NWN2ResourceList_NameTooLong"), 32), 
				                                     RMManager.GetString(GetType(),"ES_Generic_MessageBox_Caption"), 
				                                     System.Windows.Forms.MessageBoxButtons.OK, 
				                                     System.Windows.Forms.MessageBoxIcon.Error);

				e.CancelEdit = true; 
			}

            NWN2GameArea cArea = listViewAreas.Items[e.Item].Tag as NWN2GameArea;
            // Testing CancelEdit stops a name that was just rejected as too long from being
            // applied.
            if (cArea != null && e.Label != null && !e.CancelEdit)
            {
                // A name already used by another area is refused with an error, and the edit is
                // cancelled.
                if (!this.GameResourceContainer.IsNameOccupied(ModuleResourceType.Area, e.Label))
                {
                    cArea.Name = e.Label;
					// We need to refresh all the property grids, as the area name may be showing up in the
					// load area/unload area scripts.  Have to do it at this level because we don't propagate
					// the name down to the actions.
					IxvaBexMainForm.App.RefreshAllPropertyGrids();

                }
                else
                {
                    MessageBox.Show(RMManager.GetString(this.GetType(), "ES_NWN2ModuleAreaList_listViewAreas_AfterLabelEdit_MessageBox"),
														RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.CancelEdit = true;
                }
            }
		}

		/// <summary>
		/// Collects the areas behind the selected items and hands them to the main form to show.
		/// </summary>
		private void ShowSelection()
		{
			ListView.SelectedListViewItemCollection cItems = listViewAreas.SelectedItems;
			ArrayList cSelection = new ArrayList(cItems.Count);
            foreach (ListViewItem cItem in cItems)
			{
				cSelection.Add(cItem.Tag);
			}

			IxvaBexMainForm.App.ShowResources(cSelection);
		}

		private void contextMenuAreas_Popup(object sender, EventArgs e)
		{
			// All items are first enabled or disabled by whether a container exists; with a
			// container, the lines below refine them.
			bool bResourceContainerIsValid = this.GameResourceContainer != null;

			menuItemOpen.Enabled = bResourceContainerIsValid;
			menuItemAdd.Enabled = bResourceContainerIsValid;
			menuItemAddFromTemplate.Enabled = bResourceContainerIsValid;
			menuItemRemove.Enabled = bResourceContainerIsValid;
			menuItemDuplicate.Enabled = bResourceContainerIsValid;
			menuItemProperties.Enabled = bResourceContainerIsValid;
			menuItemPropertiesFloating.Enabled = bResourceContainerIsValid;
			menuItemRename.Enabled = bResourceContainerIsValid;

			if (GameResourceContainer == null)
			{
				return;
			}

			bool bAreasSelected = listViewAreas.SelectedItems.Count > 0;
			bool bEnablePropertiesAndDuplicateMenus = true;
            // Both property commands are enabled only when every selected area is loaded.
            foreach (ListViewItem cItem in listViewAreas.SelectedItems)
			{
				if (!(cItem.Tag as NWN2GameArea).Loaded)
				{
					bEnablePropertiesAndDuplicateMenus = false;
					break;
				}
			}

			menuItemOpen.Enabled = bAreasSelected;
			menuItemRemove.Enabled = bAreasSelected;
			menuItemProperties.Enabled = bAreasSelected && bEnablePropertiesAndDuplicateMenus;
			menuItemPropertiesFloating.Enabled = bAreasSelected && bEnablePropertiesAndDuplicateMenus;
			menuItemDuplicate.Enabled = bAreasSelected;
			// Rename works on exactly one selected item.
			menuItemRename.Enabled = listViewAreas.SelectedItems.Count == 1;

			// The template submenu is rebuilt on every popup from the *.are files in the templates
			// directory. menuItemTemplate_Click turns each item's Text back into a file name.
			menuItemAddFromTemplate.MenuItems.Clear();

			MenuItem[] cAreaTemplateItems = CommonUtils.CreateMenuItemsForFiles("*.are", IxvaBexMainForm.TemplatesDirectory);
			if (cAreaTemplateItems == null || cAreaTemplateItems.Length == 0)
			{
				menuItemAddFromTemplate.Enabled = false;
			}
			else
			{
				menuItemAddFromTemplate.Enabled = true;
				for (int i = 0; i < cAreaTemplateItems.Length; ++i)
				{
                    cAreaTemplateItems[i].Click += new System.EventHandler(menuItemTemplate_Click);
				}
				menuItemAddFromTemplate.MenuItems.AddRange(cAreaTemplateItems);
			}
		}

		private void menuItemOpen_Click(object sender, System.EventArgs e)
		{
			ShowSelection();
		}

		private void menuItemAdd_Click(object sender, System.EventArgs e)
		{
			// The wizard opens with a temporary area name and calls newAreaEventCallback when it
			// completes.
			NWN2NewAreaWizard dlg = new NWN2NewAreaWizard(GameResourceContainer.GetTemporaryName(ModuleResourceType.Area));
			dlg.cWizardCompleteHandler += this.newAreaEventCallback;
			dlg.ShowDialog(IxvaBexMainForm.App);
		}

		/// <summary>
		/// Builds an area from the wizard's size and interior flag. The area is initialised, added
		/// to the container, listed and shown, and its terrain and type defaults are then applied
		/// again. Finally it is given tag and display name values and is serialized.
		/// </summary>
		private void newAreaEventCallback(string sName, System.Drawing.Size cSize, bool bInterior)
		{
			NWN2GameArea cNewArea = new NWN2GameArea();
			cNewArea.Size = cSize;
			cNewArea.HasTerrain = !bInterior;
			cNewArea.Interior = bInterior;
            cNewArea.InitializeArea(
				sName,
                GameResourceContainer.Repository.DirectoryName,
                GameResourceContainer.Repository);
            cNewArea.SetAreaTypePropertiesToDefault();
			
            // Add the resource to the model.
			GameResourceContainer.AddResource(cNewArea);

			// Update the view.
            UpdateContents();

			IxvaBexMainForm.App.ShowResource(cNewArea);
			
			// now that the resource has been added and shown, set terrain and interior.
			cNewArea.HasTerrain = !bInterior;
            cNewArea.SetAreaTypePropertiesToDefault();

			if ( bInterior )
			{
                // Only interior areas get interior day/night values for each stage.
                foreach (DaltaVex.NetDisplay.DayNightStage cStage in cNewArea.DayNightStages)
	            {
                    cStage.SetToDefaultInteriorValues();
	            }
			}
            // This sets the area's own Tag, not a list item's.
            cNewArea.Tag = sName;
			cNewArea.DisplayName[BWLanguages.CurrentLanguage] = sName;

			cNewArea.OEISerialize();
		}

		private void menuItemTemplate_Click(object sender, System.EventArgs e)
		{
			MenuItem cItem = sender as MenuItem;

			// The template path is the templates directory plus the menu text with ".are"
			// appended.
			NWN2GameArea		cTemplate = IxvaBexMainForm.App.CreateResourceFromTemplate( System.IO.Path.Combine( IxvaBexMainForm.TemplatesDirectory, cItem.Text + ".are" ), GameResourceContainer ) as NWN2GameArea;

			UpdateContents();

			IxvaBexMainForm.App.ShowResource(cTemplate);
		}

		private void menuItemRemove_Click(object sender, System.EventArgs e)
		{
			RemoveSelectedAreas();
		}

		private void menuItemDuplicate_Click(object sender, System.EventArgs e)
		{
			if (listViewAreas.SelectedItems.Count == 0)
			{
				return;
			}

			// YesToAll is passed to the save call of every open area viewer.
			OEIMessageBoxResult eBoxResult = OEIMessageBoxResult.YesToAll;



			foreach (ListViewItem cItem in listViewAreas.SelectedItems)
			{
                NWN2GameArea cArea = cItem.Tag as NWN2GameArea;

				var cAreaViewer = IxvaBexMainForm.App.GetViewerForResource( cArea );

				// Any open viewer of the area is saved before its resources are copied.
				if (cAreaViewer != null)
				{
					cAreaViewer.SaveContents(false, eBoxResult);
				}

				// The new temporary name is derived from the source area's name.
				string sNewName = GameResourceContainer.GetTemporaryName(ModuleResourceType.Area, cArea.Name);

				// Copy all the exportable resources with the new name.
				foreach (IResourceEntry cEntry in cArea.GetResourcesToExport())
				{
					((ResourceRepository)GameResourceContainer.Repository).CopyResource(cEntry, new OEIResRef(sNewName));
				}

                // A new area is created under the new name in the same repository directory and
                // added to the container.
                GameResourceContainer.AddResource(new NWN2GameArea(sNewName, this.GameResourceContainer.Repository.DirectoryName, this.GameResourceContainer.Repository));
			}

			// A single reconcile lists all the duplicates together.
			UpdateContents();
		}

		private void menuItemProperties_Click(object sender, System.EventArgs e)
		{
			OpenPropertiesGrid(false);
		}

		/// <summary>
		/// Any click in the list opens a docked property grid, and so does each selection change
		/// through SelectedIndexChanged.
		/// </summary>
		private void listViewAreas_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			OpenPropertiesGrid(false);
		}

		private void menuItemPropertiesFloating_Click(object sender, System.EventArgs e)
		{
			OpenPropertiesGrid(true);
		}

		private void menuItemRename_Click(object sender, System.EventArgs e)
		{
			if (listViewAreas.SelectedItems.Count == 0)
			{
				return;
			}

			// Only the first selected item is put into label edit.
			listViewAreas.SelectedItems[0].BeginEdit();
		}
		#endregion
		
		#endregion
		#region Utils
		
		/// <summary>
		/// Create a property grid for the selected objects.
		/// </summary>
		/// <param name="bFloating">Should the grid be created in floating mode</param>
		private void OpenPropertiesGrid(bool bFloating)
		{
			// Builds one property object per selected area. The caption lists each name followed
			// by a space, then a localized suffix. With nothing selected the array is empty and
			// the caption is only the suffix.
			object[] cProperties = new object[listViewAreas.SelectedItems.Count];

			StringBuilder cCaptionNamesString = new StringBuilder();
			
			for (int i = 0; i < listViewAreas.SelectedItems.Count; ++i)
			{
                NWN2GameArea cArea = listViewAreas.SelectedItems[i].Tag as NWN2GameArea;
				cProperties[i] = cArea.PropertyGridObject;

				cCaptionNamesString.Append(cArea.Name + " ");
			}
			cCaptionNamesString.Append(RMManager.GetString( GetType(), "ES_NWN2ModuleAreaList_OpenPropertiesGrid_MessageBox"));

			IxvaBexMainForm.App.CreateNewPropertyPanel(cProperties, GameResourceContainer, bFloating, cCaptionNamesString.ToString());
		}

		/// <summary>
		/// Delete the selected areas - will ask for confirmation.
		/// </summary>
		private void RemoveSelectedAreas()
		{
			if (listViewAreas.SelectedItems.Count == 0)
			{
				return;
			}

			// Cancel leaves everything unchanged, and OK goes on to remove the areas.
			if (MessageBox.Show(RMManager.GetString( GetType(), "ES_NWN2ModuleAreaList_RemoveSelectedAreas_MessageBox"),
				                RMManager.GetString( GetType(), "ES_Generic_MessageBox_Caption"), 
				                MessageBoxButtons.OKCancel, 
				                MessageBoxIcon.Warning) == DialogResult.Cancel)
			{
				return;
			}

			foreach (ListViewItem cItem in listViewAreas.SelectedItems)
			{
                // The list itself is not edited here; it changes when the container's dictionary
                // reports the removal.
                GameResourceContainer.RemoveResource(cItem.Tag);
			}
		}

		private void listViewAreas_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only a bare Delete key removes areas; any modifier key stops it.
			if ((e.KeyCode == Keys.Delete) && (e.Modifiers == 0))
			{
				RemoveSelectedAreas();
				e.Handled = true;
			}
		}

        #endregion

        private void OnResize(object sender, EventArgs e)
        {
            Control c = (Control)sender;

            // The single column is sized to the list's width, so with the header hidden each row
            // spans the whole control.
            listViewAreas.Columns[0].Width = c.ClientRectangle.Width;
        }
    }
}
