/*
 * A WinForms control that shows the scripts of a game resource container in a sorted one-column
 * list and keeps that list in step with the container. Setting GameResourceContainer raises
 * GameResourceContainerChanged. The constructor's handler for that event resets the list and
 * subscribes to the new container's script dictionary. Cleared, Inserted and Removed on that
 * dictionary are run on the control's thread through Invoke, and either rebuild the list or
 * reconcile it against the container. m_cMapping ties each script name to its list item and has to
 * be re-keyed on every rename. Context menu commands add, duplicate, rename, remove and template
 * scripts, passing resource work to the container and the main form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DaltaVex.IO;
using DaltaVex.UI;
using DaltaVex.Utils;
using IxvaBex.Data;
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.TypedCollections;
using OEILocalization;

namespace IxvaBex.NWN2.Views
{
	public class NWN2ModuleScriptList : UserControl
	{
		private System.Windows.Forms.ListView listViewScripts;
		private System.Windows.Forms.ContextMenu contextMenuScripts;
		private System.Windows.Forms.MenuItem menuItemAdd;
		private System.Windows.Forms.MenuItem menuItemRemove;
		private System.Windows.Forms.MenuItem menuItemProperties;
		private System.Windows.Forms.MenuItem menuItemPropertiesFloating;
		private MenuItem menuItemOpen;
		private MenuItem menuItemAddFromTemplate;
		private MenuItem menuItemDuplicate;
		private MenuItem menuItemRename;
		private System.ComponentModel.Container components = null;
		private ColumnHeader columnHeader1;
		private MenuItem menuItemSaveAsTemplate;

        /// <summary>
        /// Stays null until a container is assigned. Most menu handlers dereference it without
        /// checking, so the popup disables every command while it is null.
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
                // The old value is kept only so the change event can report both containers before
                // the list is rebuilt.
                INWN2GameResourceContainer cOld = m_cGRC;
                m_cGRC = value;

                if (GameResourceContainerChanged != null)
                    GameResourceContainerChanged(this, new GameResourceContainerChangedEventArgs(cOld, m_cGRC));

                // Runs after the event, so the list is cleared and refilled from the container
                // just assigned.
                ResetContents();
            }
        }

        public event GameResourceContainerChangedEventHandler GameResourceContainerChanged;

        /// <summary>
        /// True between the public BeginUpdate and EndUpdate, so repeated calls do not stack on the
        /// ListView.
        /// </summary>
        private bool m_bInUpdate = false;
        /// <summary>
        /// Maps script name to ListViewItem for lookup by name. Hashtable.Add throws on a key that
        /// is already present, so every rename removes the old key before adding the new one.
        /// </summary>
        private Hashtable m_cMapping = new Hashtable();


        public NWN2ModuleScriptList()
		{
			InitializeComponent();
            // Every change of container goes through HandleGameResourceContainerChanged, which
            // wires up the new container's dictionary events.
            GameResourceContainerChanged += new GameResourceContainerChangedEventHandler(HandleGameResourceContainerChanged);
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (NWN2ModuleScriptList));
			this.listViewScripts = new System.Windows.Forms.ListView();
			this.contextMenuScripts = new System.Windows.Forms.ContextMenu();
			this.menuItemOpen = new System.Windows.Forms.MenuItem();
			this.menuItemAdd = new System.Windows.Forms.MenuItem();
			this.menuItemAddFromTemplate = new System.Windows.Forms.MenuItem();
			this.menuItemDuplicate = new System.Windows.Forms.MenuItem();
			this.menuItemSaveAsTemplate = new System.Windows.Forms.MenuItem();
			this.menuItemRename = new System.Windows.Forms.MenuItem();
			this.menuItemRemove = new System.Windows.Forms.MenuItem();
			this.menuItemProperties = new System.Windows.Forms.MenuItem();
			this.menuItemPropertiesFloating = new System.Windows.Forms.MenuItem();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// listViewScripts
			// 
			this.listViewScripts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader1});
			this.listViewScripts.ContextMenu = this.contextMenuScripts;
			resources.ApplyResources(this.listViewScripts, "listViewScripts");
			this.listViewScripts.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listViewScripts.HideSelection = false;
			this.listViewScripts.LabelEdit = true;
			this.listViewScripts.Name = "listViewScripts";
			this.listViewScripts.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listViewScripts.UseCompatibleStateImageBehavior = false;
			this.listViewScripts.View = System.Windows.Forms.View.Details;
			this.listViewScripts.ItemActivate += new System.EventHandler(this.listViewScripts_ItemActivate);
			this.listViewScripts.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listViewScripts_MouseClick);
			this.listViewScripts.Resize += new System.EventHandler(this.OnResize);
			this.listViewScripts.SelectedIndexChanged += new System.EventHandler(this.menuItemProperties_Click);
			this.listViewScripts.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listViewScripts_KeyDown);
			this.listViewScripts.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listViewScripts_AfterLabelEdit);
			// 
			// contextMenuScripts
			// 
			this.contextMenuScripts.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuItemOpen,
			this.menuItemAdd,
			this.menuItemAddFromTemplate,
			this.menuItemDuplicate,
			this.menuItemSaveAsTemplate,
			this.menuItemRename,
			this.menuItemRemove,
			this.menuItemProperties,
			this.menuItemPropertiesFloating});
			this.contextMenuScripts.Popup += new System.EventHandler(this.contextMenuScripts_Popup);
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
			// menuItemDuplicate
			// 
			this.menuItemDuplicate.Index = 3;
			resources.ApplyResources(this.menuItemDuplicate, "menuItemDuplicate");
			this.menuItemDuplicate.Click += new System.EventHandler(this.menuItemDuplicate_Click);
			// 
			// menuItemSaveAsTemplate
			// 
			this.menuItemSaveAsTemplate.Index = 4;
			resources.ApplyResources(this.menuItemSaveAsTemplate, "menuItemSaveAsTemplate");
			this.menuItemSaveAsTemplate.Click += new System.EventHandler(this.menuItemSaveAsTemplate_Click);
			// 
			// menuItemRename
			// 
			this.menuItemRename.Index = 5;
			resources.ApplyResources(this.menuItemRename, "menuItemRename");
			this.menuItemRename.Click += new System.EventHandler(this.menuItemRename_Click);
			// 
			// menuItemRemove
			// 
			this.menuItemRemove.Index = 6;
			resources.ApplyResources(this.menuItemRemove, "menuItemRemove");
			this.menuItemRemove.Click += new System.EventHandler(this.menuItemRemove_Click);
			// 
			// menuItemProperties
			// 
			this.menuItemProperties.Index = 7;
			resources.ApplyResources(this.menuItemProperties, "menuItemProperties");
			this.menuItemProperties.Click += new System.EventHandler(this.menuItemProperties_Click);
			// 
			// menuItemPropertiesFloating
			// 
			this.menuItemPropertiesFloating.Index = 8;
			resources.ApplyResources(this.menuItemPropertiesFloating, "menuItemPropertiesFloating");
			this.menuItemPropertiesFloating.Click += new System.EventHandler(this.menuItemPropertiesFloating_Click);

			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			this.Controls.Add(this.listViewScripts);
			this.Name = "NWN2ModuleScriptList";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.NWN2ModuleScriptList_Load);
			this.ResumeLayout(false);
		}
		#endregion

		#region Overrides

		public void BeginUpdate()
		{
			// A second BeginUpdate with no EndUpdate between them does nothing, so a single
			// EndUpdate always resumes painting.
			if (!m_bInUpdate)
			{
				m_bInUpdate = true;
				listViewScripts.BeginUpdate();
			}
		}


		public void EndUpdate()
		{
			if (m_bInUpdate)
			{
				listViewScripts.EndUpdate();
				m_bInUpdate = false;
			}
		}

		private void BeginUpdateInternal()
		{
			// Forwards only when no public batch is open, so internal work cannot end an outer
			// batch early.
			if (!m_bInUpdate)
				listViewScripts.BeginUpdate();
		}

		private void EndUpdateInternal()
		{
			if (!m_bInUpdate)
				listViewScripts.EndUpdate();
		}

		private void NWN2ModuleScriptList_Load(object sender, EventArgs e)
		{
			// ResetContents leaves the items alone until the control has a handle, so the first
			// fill happens here.
			ResetContents();
		}

		/// <summary>
		/// Reconciles the list with the container. Every current item starts as a removal
		/// candidate, and each script that is found takes its item off that list. For example, if
		/// the list holds A and B and the container holds B and C, then C is added, B is kept and A
		/// is removed.
		/// </summary>
		private void UpdateContents()
		{
			if (GameResourceContainer == null)
				return;

			try
			{
				listViewScripts.BeginUpdate();

				ArrayList aScriptNew = new ArrayList(listViewScripts.Items);
				List<ListViewItem> aNewItems = new List<ListViewItem>();

				foreach (DictionaryEntry entry in GameResourceContainer.Scripts)
				{
					NWN2GameScript script = entry.Value as NWN2GameScript;
					// The lookup is by the script's current name. The map therefore has to follow
					// renames, or a renamed script would look new and a second item would be made
					// for it.
					System.Windows.Forms.ListViewItem listViewItem = FindListItemForScript(script.Name);
					if (listViewItem == null)
					{				
						// first time around, just add the items.
						ListViewItem newItem = new ListViewItem(script.Name);
						aNewItems.Add(newItem);

						newItem.Tag = script;
						// The subscription lets renames made elsewhere re-key the map. It is
						// undone below when the item goes away.
						script.NameChanged += HandleScriptNameChanged;

						m_cMapping.Add(script.Name, newItem);
					}
					else
					{
						// and see they're all there.
						if (String.Compare(listViewItem.Text, script.Name) != 0)
						{
							// update the item if necessary.
							m_cMapping.Remove(listViewItem.Text);
							listViewItem.Text = script.Name;
							m_cMapping.Add(listViewItem.Text, listViewItem);
						}

						// Remove from list of items already present
						aScriptNew.Remove(listViewItem);
					}
					
				}

				// New items go in with a single AddRange, and Ascending sorting places them.
				if (aNewItems.Count > 0)
					listViewScripts.Items.AddRange(aNewItems.ToArray());

				// and now see if things need to go away
				foreach (ListViewItem listItem in aScriptNew)
				{
					// Tag was set to the script when the item was created, so the cast holds for
					// items made here.
					NWN2GameScript script = listItem.Tag as NWN2GameScript;
					script.NameChanged -= HandleScriptNameChanged;
					listViewScripts.Items.Remove(listItem);
					m_cMapping.Remove(script.Name);
				}

			}
			finally
			{
				// Sits in finally so the ListView resumes painting even if an exception escapes
				// the loop.
				listViewScripts.EndUpdate();
			}
		}


		private System.Windows.Forms.ListViewItem FindListItemForScript(string sName)
		{
			// Returns null when no item has that name.
			if (m_cMapping.Contains(sName))
				return m_cMapping[sName] as System.Windows.Forms.ListViewItem;

			return null;
		}

		private void ResetContents()
		{
            // The map is cleared even when there is no handle, so the next UpdateContents treats
            // every script as new.
            m_cMapping.Clear();

            // Invoke runs the clear and refill on the control's thread and waits for them. Before
            // the handle exists nothing is cleared, and Load fills the list later.
            if (IsHandleCreated)
                Invoke(new MethodInvoker(() => 
                {
                   listViewScripts.Items.Clear();
                   HandleUIUpdateForListChanged();
                }));

		}


		/// <summary>
		/// Subscribes only to the new container. Inserts and removals share one handler, because
		/// both are answered by a full reconcile.
		/// </summary>
		private void HandleGameResourceContainerChanged(object oSender, GameResourceContainerChangedEventArgs eArgs)
		{
			ResetContents();

			if (eArgs.NewContainer != null)
			{
				NWN2GameScriptDictionary dictScripts = eArgs.NewContainer.Scripts;

				dictScripts.Cleared += HandleScriptsCleared;
				dictScripts.Inserted += HandleScriptChanged;
				dictScripts.Removed += HandleScriptChanged;
			}
		}


		private void HandleScriptsCleared(OEIDictionaryWithEvents cDictionary)
		{
            // A dictionary Cleared event rebuilds the list from scratch. If it is raised before
            // the handle exists, it is ignored.
            if (IsHandleCreated)
                Invoke(new ListClearedDelegate(HandleUIUpdateForListCleared));
		}

		private void HandleScriptChanged(OEIDictionaryWithEvents cDictionary, object oKey, object oValue)
		{
            // The key and value are not used, because UpdateContents works out the whole
            // difference.
            if (IsHandleCreated)
                Invoke(new ListChangedDelegate(HandleUIUpdateForListChanged));
		}

        delegate void ListChangedDelegate();
        delegate void ListClearedDelegate();

        private void HandleUIUpdateForListChanged()
		{
			UpdateContents();
		}

		private void HandleUIUpdateForListCleared()
		{
			ResetContents();
		}




		private void HandleScriptNameChanged(object oSender, IxvaBex.Data.NameChangedEventArgs eArgs)
		{
			// Looks up by the old name, because that is still the map key. If no item matches,
			// nothing changes.
			System.Windows.Forms.ListViewItem listViewItem = FindListItemForScript(eArgs.OldName);
            if (listViewItem != null)
            {
                m_cMapping.Remove(listViewItem.Text);
                listViewItem.Text = eArgs.NewName;
                m_cMapping.Add(listViewItem.Text, listViewItem);

            }

		}


		private void listViewScripts_ItemActivate(object sender, System.EventArgs e)
		{
			ShowSelection();
		}

		private void listViewScripts_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			// According to the docs, if the label is null, no change has been made
			if (e.Label == null)
			{
				e.CancelEdit = true;
				return;
			}

			// Names longer than 32 characters are refused. For a 33-character name the message is
			// shown and CancelEdit is set, so the rename below is skipped.
			if (e.Label.Length > 32)
			{
				MessageBox.Show(string.Format(RMManager.GetString(GetType(), "ES_NWN2ResourceList_NameTooLong"), 32), RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				e.CancelEdit = true;
			}

			// e.Item is an index into the list's items.
			NWN2GameScript script = listViewScripts.Items[e.Item].Tag as NWN2GameScript;
			if (null != script && null != e.Label  && !e.CancelEdit)
			{
				// A name already used by another script would also collide as a key in m_cMapping,
				// so it is refused and the edit is cancelled.
				if (!GameResourceContainer.IsNameOccupied(ModuleResourceType.Script, e.Label))
				{
					script.Name = e.Label;
					// Refreshes the property grids, which can show the script's name.
					IxvaBexMainForm.App.RefreshAllPropertyGrids();
				}
				else
				{
					MessageBox.Show(RMManager.GetString(GetType(), "ES_NWN2ModuleScriptList_ScriptRenameFailed_MessageBox"), RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					e.CancelEdit = true;
				}
			}
		}
		
		private void ShowSelection()
		{
			// The Tag of each selected item is sent to the main form to be opened.
			ListView.SelectedListViewItemCollection collSel = listViewScripts.SelectedItems;
			ArrayList aResources = new ArrayList(collSel.Count);
			foreach (ListViewItem item in collSel)
				aResources.Add(item.Tag);
			
			IxvaBexMainForm.App.ShowResources(aResources);
		}

		private void menuItemOpen_Click(object sender, System.EventArgs e)
		{
			ShowSelection();
		}

		private void menuItemAdd_Click(object sender, System.EventArgs e)
		{
			// Make up some new script
			NWN2GameScript script = new NWN2GameScript(GameResourceContainer.GetTemporaryName(ModuleResourceType.Script), GameResourceContainer.Repository.DirectoryName, GameResourceContainer.Repository);
			// UpdateContents is called directly so the new item shows at once. A second reconcile
			// finds nothing more to change.
			GameResourceContainer.AddResource(script);
			UpdateContents();

			IxvaBexMainForm.App.ShowResource(script);
		}

        private void menuItemTemplate_Click(object sender, System.EventArgs e)
        {
            MenuItem item = sender as MenuItem;

            // The menu item's text is the template's file name without its extension. These items
            // are built each time the context menu opens.
            NWN2GameScript script = IxvaBexMainForm.App.CreateResourceFromTemplate(Path.Combine(IxvaBexMainForm.TemplatesDirectory, item.Text + ".nss"), GameResourceContainer) as NWN2GameScript;
            UpdateContents();

            IxvaBexMainForm.App.ShowResource(script);

        }

		private void menuItemRemove_Click(object sender, System.EventArgs e)
		{
			RemoveSelectedScripts();
		}

		private void menuItemDuplicate_Click(object sender, System.EventArgs e)
		{
			if (listViewScripts.SelectedItems.Count == 0)
				return;

			foreach (ListViewItem item in listViewScripts.SelectedItems)
			{
				NWN2GameScript script = item.Tag as NWN2GameScript;

				// An open viewer saves first, so the copies include unsaved edits. ?. skips
				// scripts that have no viewer.
				IxvaBexMainForm.App.GetViewerForResource(script)?.SaveContents(false, OEIMessageBoxResult.None);

				// The new name is derived from the source script. Each exported resource is copied
				// under that name before a script object is registered for it.
				string sNewName = GameResourceContainer.GetTemporaryName(ModuleResourceType.Script, script.Name);
				foreach (IResourceEntry exported in script.GetResourcesToExport())
					GameResourceContainer.Repository.CopyResource(exported, new OEIResRef(sNewName));
				GameResourceContainer.AddResource(new NWN2GameScript(sNewName, GameResourceContainer.Repository.DirectoryName, GameResourceContainer.Repository));
			}

			UpdateContents();
		}

		private void contextMenuScripts_Popup(object sender, System.EventArgs e)
		{
			// First every command is enabled or disabled by whether a container exists. With a
			// container, the selection then decides.
			bool bHasData = (GameResourceContainer != null);
			menuItemOpen.Enabled = bHasData;
			menuItemAdd.Enabled = bHasData;
			menuItemAddFromTemplate.Enabled = bHasData;
			menuItemRemove.Enabled = bHasData;
			menuItemDuplicate.Enabled = bHasData;
			menuItemProperties.Enabled = bHasData;
			menuItemPropertiesFloating.Enabled = bHasData;
            menuItemRename.Enabled = bHasData;
            menuItemSaveAsTemplate.Enabled = bHasData;
			
			if (GameResourceContainer == null)
				return;

			bool bHasSelection = (listViewScripts.SelectedItems.Count > 0);
			menuItemOpen.Enabled = bHasSelection;
			menuItemRemove.Enabled = bHasSelection;
			menuItemProperties.Enabled = bHasSelection;
			menuItemPropertiesFloating.Enabled = bHasSelection;
			menuItemDuplicate.Enabled = bHasSelection;
            menuItemSaveAsTemplate.Enabled = bHasSelection;
            
            // We can only rename one script at a time.
			menuItemRename.Enabled = (listViewScripts.SelectedItems.Count == 1);

            // Cleared before rebuilding, or template entries would pile up each time the menu
            // opens.
            menuItemAddFromTemplate.MenuItems.Clear();
            MenuItem[] aTemplateMenus = CommonUtils.CreateMenuItemsForFiles("*.nss", IxvaBexMainForm.TemplatesDirectory);
            // The submenu stays disabled when the templates directory has no .nss files.
            if (aTemplateMenus == null || aTemplateMenus.Length == 0)
            {
                menuItemAddFromTemplate.Enabled = false;
                return;
            }

            menuItemAddFromTemplate.Enabled = true;
            for (int i = 0; i < aTemplateMenus.Length; i++)
            {
                aTemplateMenus[i].Click += new EventHandler(menuItemTemplate_Click);
            }
            menuItemAddFromTemplate.MenuItems.AddRange(aTemplateMenus);

		}

		private void menuItemProperties_Click(object sender, System.EventArgs e)
		{
			// Also wired to SelectedIndexChanged, so the docked properties grid follows the
			// selection.
			OpenPropertiesGrid(false);
		}


		private void menuItemPropertiesFloating_Click(object sender, System.EventArgs e)
		{
			OpenPropertiesGrid(true);
		}

		private void menuItemRename_Click(object sender, System.EventArgs e)
		{
			if (listViewScripts.SelectedItems.Count == 0)
				return;

			// LabelEdit is on, so the typed name goes through listViewScripts_AfterLabelEdit for
			// checks.
			listViewScripts.SelectedItems[0].BeginEdit();
		}


		/// <summary>
		/// Builds one property object per selected script, plus a title of their names, each
		/// followed by a space, then a localized suffix. For scripts a and b the title is "a b "
		/// and the suffix. With nothing selected, an empty array and the bare suffix are passed.
		/// </summary>
		private void OpenPropertiesGrid(bool bFloating)
		{
			object[] aObjects = new object[listViewScripts.SelectedItems.Count];
			StringBuilder sbName = new StringBuilder(); 

			for (int i = 0; i < listViewScripts.SelectedItems.Count; ++i)
			{
				NWN2GameScript script = listViewScripts.SelectedItems[i].Tag as NWN2GameScript;
				aObjects[i] = script.PropertyGridObject;
				sbName.Append(script.Name + " ");
			}

            sbName.Append(RMManager.GetString(GetType(), "ES_NWN2ModuleScriptList_OpenPropertiesGrid_MessageBox"));

			IxvaBexMainForm.App.CreateNewPropertyPanel(aObjects, GameResourceContainer, bFloating, sbName.ToString());
		}

		/// <summary>
		/// Asks once for the whole selection. The list itself is updated only when the script
		/// dictionary raises Removed.
		/// </summary>
		private void RemoveSelectedScripts()
		{
			if (listViewScripts.SelectedItems.Count == 0)
				return;

			if (MessageBox.Show(RMManager.GetString(GetType(), "ES_NWN2ModuleScriptList_RemoveSelectedScripts_MessageBox"), RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
				return;

			foreach (ListViewItem item in listViewScripts.SelectedItems)
			{
				GameResourceContainer.RemoveResource(item.Tag);
			}
		}


		private void listViewScripts_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only a plain Delete, with no modifier keys, removes scripts. Handled stops further
			// handling of the key.
			if (e.KeyCode == Keys.Delete && e.Modifiers == Keys.None)
			{
				RemoveSelectedScripts();
				e.Handled = true;
			}
		}


		private void listViewScripts_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Any click in the list, whichever button, opens the docked properties grid for the
			// current selection.
			OpenPropertiesGrid(false);
		}
		#endregion

		/// <summary>
		/// Asks for a file name for each selected script in turn. For example, an entry of foo.txt
		/// becomes foo.nss. An empty result skips that script.
		/// </summary>
		private void menuItemSaveAsTemplate_Click(object sender, System.EventArgs e)
		{
            try
            {
                for (int i = 0; i < listViewScripts.SelectedItems.Count; i++)
                {
                    OEIStringInputDialog cDialog = new OEIStringInputDialog();
                    if (cDialog.ShowMessageBox(RMManager.GetString(GetType(), "ES_NWN2ModuleScriptList_SaveAsTemplate_OverwriteFile"), RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption")) == DialogResult.OK)
                    {
                        string sFilename = CommonUtils.StripIllegalPathChars(cDialog.TextResult);
                        sFilename = Path.GetFileNameWithoutExtension(sFilename);

                        if (sFilename == string.Empty)
                        {
                            continue;
                        }
                        sFilename += ".nss";

                        string sFilePath = Path.Combine(ResourceManager.Instance.BaseDirectory, "IxvaBex/Templates");
                        sFilePath = Path.Combine(sFilePath, sFilename);

                        NWN2GameScript script = listViewScripts.SelectedItems[i].Tag as NWN2GameScript;

                        if (File.Exists(sFilePath))
                        {
                            DialogResult cResult = MessageBox.Show(string.Format(RMManager.GetString(GetType(), "ES_NWN2ModuleScriptList_SaveAsTemplate_OverwritePrompt"), sFilename), RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                            // At the overwrite prompt, No skips this script and Cancel stops the
                            // remaining selection.
                            if (cResult == DialogResult.No)
                            {
                                continue;
                            }
                            else if (cResult == DialogResult.Cancel)
                            {
                                return;
                            }
                        }

                        // Writes the script's Data as text. Any exception is logged, shown once,
                        // and ends the loop.
                        File.WriteAllText(sFilePath, script.Data);
                    }
                }
            }
            catch (Exception exc)
            {
                TORMERENExceptionLogger.LogException(exc);

                MessageBox.Show(RMManager.GetString(GetType(), "ES_NWN2ModuleScriptList_SaveAsTemplate_Error"), RMManager.GetString(GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}

		private void OnResize(object sender, EventArgs e)
		{
			Control cControl = (Control)sender;
			// The header is hidden, and the single column is sized to the client width so it fills
			// the list.
			listViewScripts.Columns[0].Width = cControl.ClientRectangle.Width;
		}
	}
}
