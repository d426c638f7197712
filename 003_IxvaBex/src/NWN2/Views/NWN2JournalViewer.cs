/*
 * A Windows Forms control that shows one journal as a two-level tree of categories and their
 * entries, with a property grid and a localized-text editor below that follow the tree selection.
 * Toolbar buttons, the context menu, the Delete key, the Endpoint check boxes, the clipboard and
 * drag-and-drop each change the journal's collections and the tree nodes together. Most of these
 * edits follow one pattern: create a record-state action, change the data, call
 * RecordModifiedState, then push the action with undo and redo handlers that rebuild the tree.
 * Each category and entry holds its tree node in TreeNode, and each node holds its model object in
 * Tag, so a single row can be refreshed without searching. Collection event handlers are attached
 * at construction and detached on close or dispose, and the entry-inserted handler assigns IDs to
 * new entries.
 */
namespace IxvaBex.NWN2.Views
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Text;

	using GlacialComponents.Controls.GlacialTreeList;
	using IxvaBex.NWN2.Data.Journal;
	using DaltaVex.UI;
	using DaltaVex.Utils;
	using DaltaVex.Actions;
	using IxvaBex.Actions;

	public class NWN2JournalViewer : UserControl, INWN2Viewer, IClipboardSupport
    {
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The journal shown by this viewer, fixed at construction; every edit, save and undo
		/// action works on it.
		/// </summary>
		private NWN2Journal m_cJournal;
		private Crownwood.DotNetMagic.Controls.TabControl tabControlBottom;
		private GlacialComponents.Controls.GlacialTreeList.GlacialTreeList treeListResults;
		private Crownwood.DotNetMagic.Controls.TabPage tabPageNode;
		private NWN2PropertyGrid propertyGridNodeProperties;
		private System.Windows.Forms.Splitter splitterResultsTabs;
		private System.Windows.Forms.Panel panelBottomPanel;
		private System.Windows.Forms.Panel panelTextArea;
		private System.Windows.Forms.Splitter splitterBottomTabsText;
		private DaltaVex.Utils.OEIExoLocStringEditControl textEdit;
		public Crownwood.DotNetMagic.Controls.TabPage TabPage;
		private TD.SandBar.ToolBar toolBar2;
		private TD.SandBar.ButtonItem buttonExpandAll;
		private TD.SandBar.ButtonItem buttonCollapseAll;
		private TD.SandBar.ButtonItem buttonExpandFromHere;
		private TD.SandBar.ButtonItem buttonCollapseFromHere;
		private TD.SandBar.ButtonItem buttonAddEntry;
		private TD.SandBar.ButtonItem buttonAddCategory;
		private System.Windows.Forms.ContextMenu contextMenuResults;
		private System.Windows.Forms.MenuItem menuCut;
		private System.Windows.Forms.MenuItem menuCopy;
		private System.Windows.Forms.MenuItem menuPaste;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuAddEntry;
		private System.Windows.Forms.MenuItem menuAddCategory;
		private System.Windows.Forms.MenuItem menuRemove;
		private TD.SandBar.ButtonItem buttonRemove;

		public NWN2Journal Journal { get { return m_cJournal; } }
		/// <summary>
		/// True only when the tree list is in the focus chain of this control and has at least one
		/// selected node; Copy and drag start use the same test.
		/// </summary>
		public bool CanCut { get{ Control cFocusControl = null; if( !CommonUtils.DoesFocusChainContainTypes( this, ref cFocusControl, typeof( GlacialTreeList ) ) ) { return false; } else if( ( cFocusControl as GlacialTreeList ).SelectedNodes.Count <= 0 ) { return false; } return true; } }
		public bool CanCopy { get { return CanCut; } }

		/// <summary>
		/// Categories can always be pasted. Entries need at least one category to land in, so an
		/// entry-only clipboard with an empty journal gives false.
		/// </summary>
		public bool CanPaste
		{get{
			IDataObject cDataObject = Clipboard.GetDataObject();
			if( cDataObject == null || ( !cDataObject.GetDataPresent( NWN2JournalCategoryCollection.ClipboardFormat.Name ) && !cDataObject.GetDataPresent( NWN2JournalEntryCollection.ClipboardFormat.Name ) ) )
			{
				return false;
			}
			else if( cDataObject.GetDataPresent( NWN2JournalCategoryCollection.ClipboardFormat.Name ) )
			{
				return true;
			}
			else if( Journal.Categories.Count > 0 )
			{
				return true;
			}
			return false;
		}}

		/// <summary>
		/// Undo actions and the viewed resource are both the journal itself, not the selected
		/// items.
		/// </summary>
		public Object UndoAssociatedObject{ get{ return Journal; } }
		public Object ViewedResource { get { return Journal; } }

		public NWN2JournalViewer( NWN2Journal cJournal )
		{
			m_cJournal = cJournal;

			// The controls must exist before anything else runs. Collection handlers are attached
			// here rather than in Load, so ID assignment works from construction on.
			InitializeComponent();
			AddJournalEventHandlers();
		}

		private void NWN2JournalViewer_Load( object sender, EventArgs e )
		{
			try
			{
				// The font comes from the journal preferences and is kept current by
				// HandlePreferencesChanged.
				treeListResults.Font = (IxvaBexPreferences.Instance.Journal.Font);

				RefreshResults();

				// The tree is built collapsed and then expanded once, so every entry is visible on
				// first show.
				treeListResults.ExpandAll();

	            // This is a static event, so it holds a reference to this control until Dispose
	            // unsubscribes it.
	            IxvaBexJournalPreferences.JournalViewerPreferencesChanged += new EventHandler(HandlePreferencesChanged);
			}
			catch( Exception e1 )
			{
				// Any failure while loading is reported with a localized prefix followed by the
				// full exception text.
				MessageBox.Show( OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2JournalViewer_NWN2JournalViewer_Load_MessageBox") + e1.ToString() );
			}
		}

		/// Clean up any resources being used
		protected override void Dispose( bool disposing )
		{
			// This runs whether or not disposing is true, because the static preferences event
			// would otherwise keep calling into a disposed control.
			IxvaBexJournalPreferences.JournalViewerPreferencesChanged -= new EventHandler(HandlePreferencesChanged);

			if( disposing )
			{
				RemoveJournalEventHandlers();

				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

        #region Component Designer generated code
        /// <summary>
        /// The six tree columns are named Text, Priority, Tag, XP, Endpoint and Entry ID. The
        /// refresh and check handlers look these up by name, so renaming a column here breaks those
        /// lookups. Only Endpoint shows check boxes, and visible texts come from resources.
        /// </summary>
        private void InitializeComponent()
        {
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2JournalViewer));
			treeListResults = new GlacialComponents.Controls.GlacialTreeList.GlacialTreeList();
			contextMenuResults = new System.Windows.Forms.ContextMenu();
			menuCut = new System.Windows.Forms.MenuItem();
			menuCopy = new System.Windows.Forms.MenuItem();
			menuPaste = new System.Windows.Forms.MenuItem();
			menuItem4 = new System.Windows.Forms.MenuItem();
			menuAddEntry = new System.Windows.Forms.MenuItem();
			menuAddCategory = new System.Windows.Forms.MenuItem();
			menuRemove = new System.Windows.Forms.MenuItem();
			tabControlBottom = new Crownwood.DotNetMagic.Controls.TabControl();
			tabPageNode = new Crownwood.DotNetMagic.Controls.TabPage();
			propertyGridNodeProperties = new IxvaBex.NWN2.Views.NWN2PropertyGrid();
			splitterResultsTabs = new System.Windows.Forms.Splitter();
			panelBottomPanel = new System.Windows.Forms.Panel();
			splitterBottomTabsText = new System.Windows.Forms.Splitter();
			panelTextArea = new System.Windows.Forms.Panel();
			textEdit = new DaltaVex.Utils.OEIExoLocStringEditControl();
			toolBar2 = new TD.SandBar.ToolBar();
			buttonExpandAll = new TD.SandBar.ButtonItem();
			buttonCollapseAll = new TD.SandBar.ButtonItem();
			buttonExpandFromHere = new TD.SandBar.ButtonItem();
			buttonCollapseFromHere = new TD.SandBar.ButtonItem();
			buttonAddEntry = new TD.SandBar.ButtonItem();
			buttonAddCategory = new TD.SandBar.ButtonItem();
			buttonRemove = new TD.SandBar.ButtonItem();
			tabControlBottom.SuspendLayout();
			tabPageNode.SuspendLayout();
			panelBottomPanel.SuspendLayout();
			panelTextArea.SuspendLayout();
			SuspendLayout();
			// 
			// treeListResults
			// 
			this.treeListResults.AllowColumnReorder = true;
			this.treeListResults.AllowDrop = true;
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn1 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn2 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn3 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn4 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn5 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn6 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			gtlColumn1.ImageIndex = -1;
			gtlColumn1.Name = "Text";
			resources.ApplyResources(gtlColumn1, "gtlColumn1");
			gtlColumn1.Width = 500;
			gtlColumn2.ImageIndex = -1;
			gtlColumn2.Name = "Priority";
			resources.ApplyResources(gtlColumn2, "gtlColumn2");
			gtlColumn3.ImageIndex = -1;
			gtlColumn3.Name = "Tag";
			resources.ApplyResources(gtlColumn3, "gtlColumn3");
			gtlColumn4.ImageIndex = -1;
			gtlColumn4.Name = "XP";
			resources.ApplyResources(gtlColumn4, "gtlColumn4");
			gtlColumn5.CheckBoxes = true;
			gtlColumn5.ImageIndex = -1;
			gtlColumn5.Name = "Endpoint";
			resources.ApplyResources(gtlColumn5, "gtlColumn5");
			gtlColumn6.ImageIndex = -1;
			gtlColumn6.Name = "Entry ID";
			resources.ApplyResources(gtlColumn6, "gtlColumn6");
			this.treeListResults.Columns.AddRange(new GlacialComponents.Controls.GlacialTreeList.GTLColumn[] {
            gtlColumn1,
            gtlColumn2,
            gtlColumn3,
            gtlColumn4,
            gtlColumn5,
            gtlColumn6});
			this.treeListResults.ContextMenu = this.contextMenuResults;
			resources.ApplyResources(this.treeListResults, "treeListResults");
			this.treeListResults.HotTrackingColor = System.Drawing.SystemColors.HotTrack;
			this.treeListResults.Indent = 8;
			this.treeListResults.MultiSelect = true;
			this.treeListResults.Name = "treeListResults";
			this.treeListResults.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.treeListResults.SelectionColor = System.Drawing.SystemColors.Highlight;
			this.treeListResults.UnfocusedSelectionColor = System.Drawing.SystemColors.Highlight;
			this.treeListResults.NodeDrag += new GlacialComponents.Controls.GlacialTreeList.GTLEventHandler(this.treeListResults_NodeDrag);
			this.treeListResults.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.treeListResults_GiveFeedback);
			this.treeListResults.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeListResults_DragDrop);
			this.treeListResults.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeListResults_DragEnter);
			this.treeListResults.AfterCheck += new GlacialComponents.Controls.GlacialTreeList.GTLEventHandler(this.treeListResults_CheckEvent);
			this.treeListResults.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.treeListResults_AfterSelect);
			this.treeListResults.DoubleClick += new System.EventHandler(this.treeListResults_DoubleClick);
			this.treeListResults.KeyUp += new System.Windows.Forms.KeyEventHandler(this.treeListResults_KeyUp);
			this.treeListResults.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.treeListResults_QueryContinueDrag);
			this.treeListResults.DragOver += new System.Windows.Forms.DragEventHandler(this.treeListResults_DragOver);
			// 
			// contextMenuResults
			// 
			contextMenuResults.MenuItems.AddRange(
						new System.Windows.Forms.MenuItem[] {
															this.menuCut,
															this.menuCopy,
															this.menuPaste,
															this.menuItem4,
															this.menuAddEntry,
															this.menuAddCategory,
                            this.menuRemove});
			contextMenuResults.Popup += new System.EventHandler(contextMenuResults_Popup);
			// 
			// menuCut
			// 
			menuCut.Index = 0;
			resources.ApplyResources(menuCut, "menuCut");
			menuCut.Click += new System.EventHandler(menuCut_Click);
			// 
			// menuCopy
			// 
			menuCopy.Index = 1;
			resources.ApplyResources(menuCopy, "menuCopy");
			menuCopy.Click += new System.EventHandler(menuCopy_Click);
			// 
			// menuPaste
			// 
			menuPaste.Index = 2;
			resources.ApplyResources(menuPaste, "menuPaste");
			menuPaste.Click += new System.EventHandler(menuPaste_Click);
			// 
			// menuItem4
			// 
			menuItem4.Index = 3;
			resources.ApplyResources(menuItem4, "menuItem4");
			// 
			// menuAddEntry
			// 
			menuAddEntry.Index = 4;
			resources.ApplyResources(menuAddEntry, "menuAddEntry");
			menuAddEntry.Click += new System.EventHandler(menuAddEntry_Click);
			// 
			// menuAddCategory
			// 
			menuAddCategory.Index = 5;
			resources.ApplyResources(menuAddCategory, "menuAddCategory");
			menuAddCategory.Click += new System.EventHandler(menuAddCategory_Click);
			// 
			// menuRemove
			// 
			menuRemove.Index = 6;
			resources.ApplyResources(menuRemove, "menuRemove");
			menuRemove.Click += new System.EventHandler(menuRemove_Click);
			// 
			// tabControlBottom
			// 
			resources.ApplyResources(tabControlBottom, "tabControlBottom");
			this.tabControlBottom.Name = "tabControlBottom";
			this.tabControlBottom.OfficeDockSides = false;
			this.tabControlBottom.SelectedIndex = 0;
			this.tabControlBottom.ShowDropSelect = false;
			this.tabControlBottom.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE;
			this.tabControlBottom.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabPageNode});
			this.tabControlBottom.TextTips = true;
			// 
			// tabPageNode
			// 
			this.tabPageNode.Controls.Add(this.propertyGridNodeProperties);
			this.tabPageNode.InactiveBackColor = System.Drawing.Color.Empty;
			this.tabPageNode.InactiveTextBackColor = System.Drawing.Color.Empty;
			this.tabPageNode.InactiveTextColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.tabPageNode, "tabPageNode");
			this.tabPageNode.Name = "tabPageNode";
			this.tabPageNode.PageDimmed = false;
			this.tabPageNode.SelectBackColor = System.Drawing.Color.Empty;
			this.tabPageNode.SelectTextBackColor = System.Drawing.Color.Empty;
			this.tabPageNode.SelectTextColor = System.Drawing.Color.Empty;
			// 
			// propertyGridNodeProperties
			// 
			resources.ApplyResources(propertyGridNodeProperties, "propertyGridNodeProperties");
			this.propertyGridNodeProperties.Minimal = true;
			this.propertyGridNodeProperties.Name = "propertyGridNodeProperties";
			this.propertyGridNodeProperties.ShowBlueprintChangeToolbarButtons = true;
			this.propertyGridNodeProperties.ShowPreview = true;
			this.propertyGridNodeProperties.UndoObject = null;
			this.propertyGridNodeProperties.ValueChanged += new IxvaBex.NWN2.Views.NWN2PropertyGrid.NWN2PropertyValueChangedHandler(this.propertyGridNodeProperties_PropertyValueChanged);
			// 
			// splitterResultsTabs
			// 
			resources.ApplyResources(splitterResultsTabs, "splitterResultsTabs");
			this.splitterResultsTabs.Name = "splitterResultsTabs";
			this.splitterResultsTabs.TabStop = false;
			// 
			// panelBottomPanel
			// 
			this.panelBottomPanel.Controls.Add(this.tabControlBottom);
			this.panelBottomPanel.Controls.Add(this.splitterBottomTabsText);
			this.panelBottomPanel.Controls.Add(this.panelTextArea);
			resources.ApplyResources(panelBottomPanel, "panelBottomPanel");
			this.panelBottomPanel.Name = "panelBottomPanel";
			// 
			// splitterBottomTabsText
			// 
			resources.ApplyResources(splitterBottomTabsText, "splitterBottomTabsText");
			this.splitterBottomTabsText.Name = "splitterBottomTabsText";
			this.splitterBottomTabsText.TabStop = false;
			// 
			// panelTextArea
			// 
			this.panelTextArea.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelTextArea.Controls.Add(this.textEdit);
			resources.ApplyResources(panelTextArea, "panelTextArea");
			this.panelTextArea.Name = "panelTextArea";
			// 
			// textEdit
			// 
			resources.ApplyResources(this.textEdit, "textEdit");
			this.textEdit.LocalizedText = null;
			this.textEdit.Multiline = true;
			this.textEdit.Name = "textEdit";
			this.textEdit.PassThroughEnterAndEscape = false;
            this.textEdit.LocalizedTextChanged += new System.EventHandler(this.textEdit_LocalizedTextChanged);
			// 
			// toolBar2
			// 
			toolBar2.Guid = new System.Guid("af935c6b-f907-4718-99c1-c7ba787f877d");
			toolBar2.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            buttonExpandAll,
            buttonCollapseAll,
            buttonExpandFromHere,
            buttonCollapseFromHere,
            buttonAddEntry,
            buttonAddCategory,
            buttonRemove});
			resources.ApplyResources(toolBar2, "toolBar2");
			this.toolBar2.Name = "toolBar2";
			// 
			// buttonExpandAll
			// 
			resources.ApplyResources(buttonExpandAll, "buttonExpandAll");
			this.buttonExpandAll.Activate += new System.EventHandler(this.buttonExpandAll_Activate);
			// 
			// buttonCollapseAll
			// 
			resources.ApplyResources(buttonCollapseAll, "buttonCollapseAll");
			this.buttonCollapseAll.Activate += new System.EventHandler(this.buttonCollapseAll_Activate);
			// 
			// buttonExpandFromHere
			// 
			resources.ApplyResources(buttonExpandFromHere, "buttonExpandFromHere");
			this.buttonExpandFromHere.Activate += new System.EventHandler(this.buttonExpandFromHere_Activate);
			// 
			// buttonCollapseFromHere
			// 
			resources.ApplyResources(buttonCollapseFromHere, "buttonCollapseFromHere");
			this.buttonCollapseFromHere.Activate += new System.EventHandler(this.buttonCollapseFromHere_Activate);
			// 
			// buttonAddEntry
			// 
			resources.ApplyResources(buttonAddEntry, "buttonAddEntry");
			this.buttonAddEntry.Activate += new System.EventHandler(this.buttonAddEntry_Activate);
			// 
			// buttonAddCategory
			// 
			resources.ApplyResources(buttonAddCategory, "buttonAddCategory");
			this.buttonAddCategory.Activate += new System.EventHandler(this.buttonAddCategory_Activate);
			// 
			// buttonRemove
			// 
			resources.ApplyResources(buttonRemove, "buttonRemove");
			this.buttonRemove.Activate += new System.EventHandler(this.buttonRemove_Activate);
			// 
			// NWN2JournalViewer
			// 
			this.Controls.Add(treeListResults);
			this.Controls.Add(splitterResultsTabs);
			this.Controls.Add(panelBottomPanel);
			this.Controls.Add(toolBar2);
			this.Name = "NWN2JournalViewer";
			resources.ApplyResources(this, "$this");
			Load += new System.EventHandler(NWN2JournalViewer_Load);
			tabControlBottom.ResumeLayout(false);
			tabPageNode.ResumeLayout(false);
			panelBottomPanel.ResumeLayout(false);
			panelTextArea.ResumeLayout(false);
			ResumeLayout(false);
        }
        #endregion


        #region INWN2Viewer Members
        public void OnViewerFocused()
        {
        }

        /// <summary>
        /// For a manual save, the version-control manager is asked first, and a refusal returns the
        /// incoming result without serializing anything. Autosave skips both version-control calls.
        /// Exceptions are shown and swallowed, so callers always receive a result back.
        /// </summary>
        public OEIMessageBoxResult SaveContents( bool bAutoSave, OEIMessageBoxResult globalResult )
        {
            try
            {
                if( !bAutoSave && !IxvaBexMainForm.VersionControlManager.OnResourceSaving( ViewedResource ) )
                {
                    return globalResult;
                }

				Journal.OEISerialize();

                if( !bAutoSave )
                {
                    globalResult = IxvaBexMainForm.VersionControlManager.OnResourceSaved( ViewedResource, globalResult );
                }

            }
            catch( Exception exception )
            {
                MessageBox.Show( exception.ToString() );
            }

            return globalResult;
        }

        /// <summary>
        /// Handlers are detached before saving, so later journal changes no longer reach this
        /// viewer. SaveContents catches its own errors, so this returns false only if an exception
        /// escapes the handler removal.
        /// </summary>
        public bool Close( bool bAttemptToSave )
        {
            try
            {
                RemoveJournalEventHandlers();

                if( bAttemptToSave )
                {
                    // OK is the starting result handed to the version-control manager for this
                    // single save.
                    SaveContents( false, OEIMessageBoxResult.OK );
                }
                return true;
            }
            catch( Exception e )
            {
                MessageBox.Show( e.ToString() );
            }

            return false;
        }

        #endregion

		#region Control Logic
		/// <summary>
		/// Decides what a copy or drag carries. With both kinds selected, the user chooses: No
		/// aborts with null, an empty format name and false, while Yes keeps only the categories.
		/// With nothing selected, both flags stay false and an empty entry collection is returned
		/// with true. The format name returned is the one Paste and DragDrop test for.
		/// </summary>
		private bool CreateSelectionCollection( out OEICollectionWithEvents cCollection, out string sFormatName )
		{
			bool bCategoriesSelected = false;
			bool bEntriesSelected = false;
			foreach( GTLTreeNode cNode in treeListResults.SelectedNodes )
			{
				if( cNode.Tag is NWN2JournalCategory )
				{
					bCategoriesSelected = true;
				}

				if( cNode.Tag is NWN2JournalEntry )
				{
					bEntriesSelected = true;
				}
			}

			// A category already carries its entries, so a mixed selection is reduced to
			// categories; selected entries are dropped from the copy.
			if( bCategoriesSelected && bEntriesSelected )
			{
				if( MessageBox.Show( OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2JournalViewer_CreateSelectionCollection_MessageBox"), OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1 ) == DialogResult.No )
				{
					cCollection = null;
					sFormatName = string.Empty;
					return false;
				}
			}

			if( bCategoriesSelected )
			{
				cCollection = new NWN2JournalCategoryCollection();
				foreach( GTLTreeNode cNode in treeListResults.SelectedNodes )
				{
					if( cNode.Tag is NWN2JournalCategory )
					{
						(cCollection as NWN2JournalCategoryCollection).Add( cNode.Tag as NWN2JournalCategory );
					}
				}
				sFormatName = NWN2JournalCategoryCollection.ClipboardFormat.Name;
				return true;
			}


			cCollection = new NWN2JournalEntryCollection();
			foreach( GTLTreeNode cNode in treeListResults.SelectedNodes )
			{
				if( cNode.Tag is NWN2JournalEntry )
				{
					(cCollection as NWN2JournalEntryCollection).Add( cNode.Tag as NWN2JournalEntry );
				}
			}
			sFormatName = NWN2JournalEntryCollection.ClipboardFormat.Name;
			return true;
		}

		/// <summary>
		/// Builds a plain-text copy of the selection: one line per selected node, with each
		/// column's text in double quotes in column order. With six columns, commas go after
		/// columns 0 to 4 only, so each line has five commas and no trailing one.
		/// </summary>
		private string CreateSelectionString()
		{
			StringBuilder cBuilder = new StringBuilder();
			foreach( GTLTreeNode cNode in treeListResults.SelectedNodes )
			{
				foreach( GTLColumn cColumn in treeListResults.Columns )
				{
					// Sub-items are looked up by column name, which matches the names given to the
					// columns at setup.
					cBuilder.Append( "\"" + cNode.SubItems[cColumn.Name].Text + "\"" );
					if( treeListResults.Columns.IndexOf( cColumn ) < treeListResults.Columns.Count-1 )
					{
						cBuilder.Append( "," );
					}
				}
				cBuilder.Append( Environment.NewLine );
			}
			return cBuilder.ToString();
		}

		/// <summary>
		/// Cut is a copy followed by removal. If the copy is declined at the mixed-selection
		/// prompt, nothing is removed. Removing a category also takes its entries, because the
		/// entries live in that category's collection.
		/// </summary>
		public void Cut()
		{
			OEICollectionWithEvents cCollection = null;
			if( !CopySelection( out cCollection ) )
			{
				return;
			}

			try
			{
				NWN2JournalRecordStateAction cJournalModification = new NWN2JournalRecordStateAction( Journal );
				treeListResults.BeginUpdate();

				foreach( GTLTreeNode cNode in treeListResults.SelectedNodes )
				{
					// When categories were copied, selected entries were left out of the
					// clipboard, so they are kept here rather than deleted without a copy.
					if( cCollection is NWN2JournalCategoryCollection && cNode.Tag is NWN2JournalEntry )
					{
						continue;
					}

					NWN2JournalCategory cCategory = cNode.Tag as NWN2JournalCategory;
					if( cCategory != null )
					{
						Journal.Categories.Remove( cCategory );
					}

					NWN2JournalEntry cEntry = cNode.Tag as NWN2JournalEntry;
					if( cEntry != null )
					{
						cEntry.Parent.Entries.Remove( cEntry );
					}

					cNode.Remove();
				}

				// The state is recorded after every removal, so one undo restores the whole cut.
				cJournalModification.RecordModifiedState();

				cJournalModification.OnRedo += new EventHandler( HandleActionRedo );
				cJournalModification.OnUndo += new EventHandler( HandleActionUndo );
				ActionManager.Manager.AddAction( cJournalModification );
			}
			finally
			{
				// EndUpdate sits in finally so the tree is never left with drawing suspended after
				// an exception.
				treeListResults.EndUpdate();
			}
		}

		public void Copy()
		{
			OEICollectionWithEvents cCollection = null;
			// The success flag is ignored here; a declined or empty copy simply leaves the
			// clipboard as CopySelection left it.
			CopySelection( out cCollection );
		}

		/// <summary>
		/// Puts the selection on the clipboard and hands back the collection put there; false,
		/// with the clipboard left alone, when nothing is selected.
		/// </summary>
		private bool CopySelection( out OEICollectionWithEvents cCollection )
		{
			DataObject cData = new DataObject();
            string sFormatName = null;
            if( CreateSelectionCollection( out cCollection, out sFormatName ) )
            {
                // The collection is stored under its own format name, so Paste, CanPaste and
                // DragOver can tell categories from entries.
                cData.SetData( sFormatName, true, cCollection );
                // The text version sits alongside the journal format so other programs can paste
                // the selection as quoted text.
                cData.SetData( CreateSelectionString() );
                // The second argument keeps the data on the clipboard after this program exits.
                Clipboard.SetDataObject( cData, true );
                return true;
            }
            return false;
		}

		/// <summary>
		/// The category format is tested first, so if both formats are present only the categories
		/// are pasted.
		/// </summary>
		public void Paste()
		{
			NWN2JournalRecordStateAction cJournalModification = new NWN2JournalRecordStateAction( Journal );

			IDataObject cData = Clipboard.GetDataObject();
			if( cData.GetDataPresent( NWN2JournalCategoryCollection.ClipboardFormat.Name ) )
			{
				// Clipboard data goes through SerializationClone before use, and the pasted
				// objects are what gets inserted into the journal.
				NWN2JournalCategoryCollection cCategories = CommonUtils.SerializationClone( cData.GetData(NWN2JournalCategoryCollection.ClipboardFormat.Name) ) as NWN2JournalCategoryCollection;
				PasteCategories( cCategories );
			}
			else if( cData.GetDataPresent( NWN2JournalEntryCollection.ClipboardFormat.Name ) )
			{
				NWN2JournalEntryCollection cEntries = CommonUtils.SerializationClone( cData.GetData(NWN2JournalEntryCollection.ClipboardFormat.Name) ) as NWN2JournalEntryCollection;
				PasteEntries( cEntries );
			}

			cJournalModification.RecordModifiedState();

			cJournalModification.OnRedo += new EventHandler( HandleActionRedo );
			cJournalModification.OnUndo += new EventHandler( HandleActionUndo );
			ActionManager.Manager.AddAction( cJournalModification );
		}

		/// <summary>
		/// The categories go right after the category of the first selected node; if that node is
		/// an entry, its parent category is used. For example, with an entry of the category at
		/// index 2 selected, iInsertHere is 3. With no selection, iInsertHere stays -1 and the
		/// categories are appended at the end.
		/// </summary>
		private void PasteCategories( NWN2JournalCategoryCollection cCollection )
		{
			int iInsertHere = -1;
			if( treeListResults.SelectedNodes.Count > 0 )
			{
				NWN2JournalCategory cInsertAfter = null;
				GTLTreeNode cNode = treeListResults.SelectedNodes[0] as GTLTreeNode;
				cInsertAfter = cNode.Tag as NWN2JournalCategory;
				if( cInsertAfter == null )
				{
					cInsertAfter = (cNode.Tag as NWN2JournalEntry).Parent;
				}

				if( cInsertAfter != null )
				{
					iInsertHere = Journal.Categories.IndexOf( cInsertAfter )+1;
				}
			}

			foreach( NWN2JournalCategory cCategory in cCollection )
			{
				if( iInsertHere == -1 )
				{
					Journal.Categories.Add( cCategory );
				}
				else
				{
					Journal.Categories.Insert( iInsertHere, cCategory );
				}

				foreach( NWN2JournalEntry cEntry in cCategory.Entries )
				{
					// The pasted entries are re-pointed at the category object they now belong to
					// before their nodes are built.
					cEntry.Parent = cCategory;
				}

				// The tree's root nodes mirror the order of Journal.Categories, so the node goes
				// at the same index as the category.
				if( iInsertHere == -1 )
				{
					InsertCategoryNode( cCategory );
				}
				else
				{
					InsertCategoryNode( cCategory, iInsertHere );
				}
			}
		}

		/// <summary>
		/// Every distinct category that is selected, or is the parent of a selected entry, receives
		/// its own clone of the entries. cPastedInto stops a second paste into the same category.
		/// For example, selecting category A and two of its entries pastes into A once.
		/// </summary>
		private void PasteEntries( NWN2JournalEntryCollection cCollection )
		{
			ArrayList cPastedInto = new ArrayList();
			foreach( GTLTreeNode cNode in treeListResults.SelectedNodes )
			{
				NWN2JournalCategory cCategory = cNode.Tag as NWN2JournalCategory;
				if( cCategory != null && !cPastedInto.Contains( cCategory ) )
				{
					cPastedInto.Add( cCategory );
					foreach( NWN2JournalEntry cEntry in CommonUtils.SerializationClone( cCollection ) as NWN2JournalEntryCollection )
					{
						// Adding to the collection raises Inserted, which assigns the entry's ID
						// before InsertEntryNode shows it in the row.
						cCategory.Entries.Add( cEntry );
						InsertEntryNode( cEntry, cCategory );
					}
				}

				NWN2JournalEntry cParent = cNode.Tag as NWN2JournalEntry;
				if( cParent != null && !cPastedInto.Contains( cParent.Parent ) )
				{
					cPastedInto.Add( cParent.Parent );
					foreach( NWN2JournalEntry cEntry in CommonUtils.SerializationClone( cCollection ) as NWN2JournalEntryCollection )
					{
						cParent.Parent.Entries.Add( cEntry );
						InsertEntryNode( cEntry, cParent.Parent );
					}
				}
			}
		}


		/// <summary>
		/// With no journal nothing is attached. Handlers go on the category list and on every
		/// category present now. Categories added later get theirs through
		/// HandleJournalCategoryAdded.
		/// </summary>
		private void AddJournalEventHandlers()
		{
			if( Journal == null ) { return; }

			Journal.Categories.Inserted += new OEICollectionWithEvents.ChangeHandler( HandleJournalCategoryAdded );
			Journal.Categories.Removed += new OEICollectionWithEvents.ChangeHandler( HandleJournalCategoryRemoved );
			Journal.Categories.Clearing += new OEICollectionWithEvents.ClearHandler( HandleJournalCategoriesCleared );
			foreach( NWN2JournalCategory cCategory in Journal.Categories )
			{
				AddCategoryEventHandlers( cCategory );
			}
		}

		/// <summary>
		/// Categories are detached before the list handlers, the reverse of the attach order.
		/// </summary>
		private void RemoveJournalEventHandlers()
		{
			if( Journal == null ) { return; }
			foreach( NWN2JournalCategory cCategory in Journal.Categories )
			{
				RemoveCategoryEventHandlers( cCategory );
			}
			Journal.Categories.Inserted -= new OEICollectionWithEvents.ChangeHandler( HandleJournalCategoryAdded );
			Journal.Categories.Removed -= new OEICollectionWithEvents.ChangeHandler( HandleJournalCategoryRemoved );
			Journal.Categories.Clearing -= new OEICollectionWithEvents.ClearHandler( HandleJournalCategoriesCleared );
		}

		private void AddCategoryEventHandlers( NWN2JournalCategory cCategory )
		{
			cCategory.Entries.Inserted += new OEICollectionWithEvents.ChangeHandler( HandleJournalEntryAdded );
			cCategory.Entries.Removed += new OEICollectionWithEvents.ChangeHandler( HandleJournalEntryRemoved );
			cCategory.Entries.Clearing += new OEICollectionWithEvents.ClearHandler( HandleJournalEntriesCleared );
		}

		private void RemoveCategoryEventHandlers( NWN2JournalCategory cCategory )
		{
			cCategory.Entries.Inserted -= new OEICollectionWithEvents.ChangeHandler( HandleJournalEntryAdded );
			cCategory.Entries.Removed -= new OEICollectionWithEvents.ChangeHandler( HandleJournalEntryRemoved );
			cCategory.Entries.Clearing -= new OEICollectionWithEvents.ClearHandler( HandleJournalEntriesCleared );
		}

		private void HandleJournalCategoryAdded( OEICollectionWithEvents cList, int iIndex, object oValue )
		{
			NWN2JournalCategory cCategory = oValue as NWN2JournalCategory;
			if( cCategory != null )
			{
				AddCategoryEventHandlers( cCategory );
			}
		}

		private void HandleJournalCategoryRemoved( OEICollectionWithEvents cList, int iIndex, object oValue )
		{
			NWN2JournalCategory cCategory = oValue as NWN2JournalCategory;
			if( cCategory != null )
			{
				RemoveCategoryEventHandlers( cCategory );
			}
		}

		private void HandleJournalCategoriesCleared( OEICollectionWithEvents cList )
		{
			// Detaches from every category still in the list passed in, so cleared categories no
			// longer call back into this viewer.
			foreach( NWN2JournalCategory cCategory in cList )
			{
				RemoveCategoryEventHandlers( cCategory );
			}
		}

        /// <summary>
        /// Assigns an ID to an entry added to a category's collection. During a drop this is
        /// skipped, so dropped entries keep the IDs they arrived with.
        /// </summary>
        private void HandleJournalEntryAdded( OEICollectionWithEvents cList, int iIndex, object oValue )
        {
            if( m_bInDragDropOperation )
            {
                return;
            }

			//Let us know which category this entry is being added to
            NWN2JournalCategory cCategory = null;
            // The owning category is found by comparing each category's entry collection with the
            // one that raised the event, by reference. If none matches, no ID is set.
            foreach (NWN2JournalCategory c in Journal.Categories)
            {
                if (c.Entries == cList)
                {
                    cCategory = c;
                    break;
                }
            }

            if( cCategory == null )
            {
                return;
            }

			//Get id for new entry
            NWN2JournalEntry cEntry = oValue as NWN2JournalEntry;
            // Start at 1, and whenever an existing entry's ID is at least the current value, move
            // to that ID plus 10. The new entry is excluded by the reference check. For example,
            // existing IDs 1 then 20 give 11 and then 30, so the new entry gets 30. A category
            // holding only the new entry gives it 1.
            uint uiHighestId = 1;

            foreach (NWN2JournalEntry cCheckEntry in cCategory.Entries)
            {
                if (cCheckEntry != oValue)
                {
                    if (cCheckEntry.ID >= uiHighestId)
                    {
                        uiHighestId = cCheckEntry.ID + 10;
                    }
                }
            }

			//Apply it
			cEntry.ID = uiHighestId;
        }

		private void HandleJournalEntryRemoved( OEICollectionWithEvents cList, int iIndex, object oValue )
		{
		}

		private void HandleJournalEntriesCleared( OEICollectionWithEvents cList )
		{
		}

		private void HandlePreferencesChanged( object oSender, EventArgs eArgs )
		{
			IxvaBexJournalPreferences cPreferences = oSender as IxvaBexJournalPreferences;
			// The sender is expected to be the preferences object that carries the new font.
			treeListResults.Font = cPreferences.Font;
		}

		/// <summary>
		/// Discards every node and rebuilds the tree from the journal. This resets every category's
		/// and entry's TreeNode, and runs on load and after each undo or redo.
		/// </summary>
		private void RefreshResults()
		{
			try
			{
				treeListResults.BeginUpdate();
				treeListResults.Nodes.Clear();
				foreach( NWN2JournalCategory cCategory in Journal.Categories )
				{
					CreateJournalCategory( cCategory, null );
				}
			}
			finally
			{
				treeListResults.EndUpdate();
			}
		}

		private void CreateJournalCategory( NWN2JournalCategory cCategory, GTLTreeNode cParentNode )
		{
			GTLTreeNode cTreeNode = new GTLTreeNode();
			CommonUtils.CreateSubItemsForTreeItem( cTreeNode, treeListResults );
			// The back reference must be set before RefreshTreeItemForCategory, which reads the
			// node from cCategory.TreeNode.
			cCategory.TreeNode = cTreeNode;
			cTreeNode.Tag = cCategory;
			treeListResults.Nodes.Add( cTreeNode );

			RefreshTreeItemForCategory( cCategory );

			foreach( NWN2JournalEntry cEntry in cCategory.Entries )
			{
				CreateJournalEntry( cEntry, cTreeNode );
			}
		}

		/// <summary>
		/// cParentNode must be the category's node; entries are always added as its children.
		/// </summary>
		private void CreateJournalEntry( NWN2JournalEntry cEntry, GTLTreeNode cParentNode )
		{
			GTLTreeNode cTreeNode = new GTLTreeNode();
			CommonUtils.CreateSubItemsForTreeItem( cTreeNode, treeListResults );
			cEntry.TreeNode = cTreeNode;
			cTreeNode.Tag = cEntry;
			cParentNode.Nodes.Add( cTreeNode );

			RefreshTreeItemForEntry( cEntry );
		}

		private void RefreshTreeItemForCategory( NWN2JournalCategory cCategory )
		{
			GTLTreeNode cTreeNode = cCategory.TreeNode;

			// Shows the name in the current language, with line breaks removed so the row stays on
			// one line.
			cTreeNode.Text = ProcessText( cCategory.Name.GetSafeString(BWLanguages.CurrentLanguage).Value );

			int iPriorityCol	= treeListResults.Columns.GetColumnIndex("Priority");
			int iEndpointCol	= treeListResults.Columns.GetColumnIndex("Endpoint");
			int iTagCol			= treeListResults.Columns.GetColumnIndex("Tag");
			int iXPCol			= treeListResults.Columns.GetColumnIndex("XP");

			cTreeNode.SubItems[iPriorityCol].Text	= cCategory.Priority.ToString();
			cTreeNode.SubItems[iTagCol].Text		= cCategory.Tag;
			cTreeNode.SubItems[iXPCol].Text			= cCategory.XP.ToString();

			// The category's Endpoint box summarizes its entries: it is checked when at least one
			// entry is an endpoint, and left unchecked for a category with no entries.
			cTreeNode.SubItems[iEndpointCol].CheckState = CheckState.Unchecked;
			foreach( NWN2JournalEntry cEntry in cCategory.Entries )
			{
				if( cEntry.Endpoint )
				{
					cTreeNode.SubItems[iEndpointCol].CheckState = CheckState.Checked;
					break;
				}
			}
		}

		/// <summary>
		/// Set while an entry row is being refreshed, so treeListResults_CheckEvent ignores check
		/// events raised by setting the Endpoint box.
		/// </summary>
		private bool m_bInsideRefreshTreeItemForEntry = false;
		private void RefreshTreeItemForEntry( NWN2JournalEntry cEntry )
		{
			try
			{
				m_bInsideRefreshTreeItemForEntry = true;

				GTLTreeNode cTreeNode = cEntry.TreeNode;

				cTreeNode.Text = ProcessText( cEntry.Text.GetSafeString(BWLanguages.CurrentLanguage).Value );

				int iEndpointCol	= treeListResults.Columns.GetColumnIndex("Endpoint");
				int iIDCol			= treeListResults.Columns.GetColumnIndex("Entry ID");

				// Setting this box can raise the tree's after-check event; the flag above keeps
				// that event from flipping Endpoint back.
				cTreeNode.SubItems[iEndpointCol].CheckState = (cEntry.Endpoint == true)?CheckState.Checked:CheckState.Unchecked;
				cTreeNode.SubItems[iIDCol].Text		= cEntry.ID.ToString();

			}
			finally
			{
				m_bInsideRefreshTreeItemForEntry = false;
			}
		}

		/// <summary>
		/// Refreshes a node and then, depth first, every node below it. Tags that are neither a
		/// category nor an entry are skipped, but their children are still visited.
		/// </summary>
		private void RefreshTreeItemsRecursive( GTLTreeNode cTreeNode )
		{
			if( cTreeNode.Tag is NWN2JournalCategory )
			{
				RefreshTreeItemForCategory( cTreeNode.Tag as NWN2JournalCategory );
			}
			else if( cTreeNode.Tag is NWN2JournalEntry )
			{
				RefreshTreeItemForEntry( cTreeNode.Tag as NWN2JournalEntry );
			}

			foreach( GTLTreeNode cChildNode in cTreeNode.Nodes )
			{
				RefreshTreeItemsRecursive( cChildNode );
			}
		}

		private string ProcessText( string sValue )
		{
			// Only the exact Environment.NewLine sequence is removed; any other line-break form
			// stays in the text.
			return sValue.Replace(Environment.NewLine, "");
		}

		private void InsertCategory()
		{
			// The journal creates the category and appends it, so the node is appended too,
			// keeping node order equal to category order.
			NWN2JournalCategory cCategory = Journal.AddCategory();
			InsertCategoryNode( cCategory );
		}

		private void InsertCategoryNode( NWN2JournalCategory cCategory )
		{
			InsertCategoryNode( cCategory, -1 );
		}

		/// <summary>
		/// An index of -1 appends. Any other index must equal the category's index in
		/// Journal.Categories so root nodes keep mirroring that list. Entry nodes are built under
		/// the new node, then the category row is refreshed and the category becomes the only
		/// selection.
		/// </summary>
		private void InsertCategoryNode( NWN2JournalCategory cCategory, int iIndex )
		{
			GTLTreeNode cTreeNode = new GTLTreeNode();
			CommonUtils.CreateSubItemsForTreeItem( cTreeNode, treeListResults );
			cTreeNode.Tag = cCategory;
			cCategory.TreeNode = cTreeNode;

			try
			{
				treeListResults.BeginUpdate();

				if( iIndex == -1 )
				{
					treeListResults.Nodes.Add( cTreeNode );
				}
				else
				{
					treeListResults.Nodes.Insert( iIndex, cTreeNode );
				}

				foreach( NWN2JournalEntry cEntry in cCategory.Entries )
				{
					InsertEntryNode( cEntry, cCategory );
				}
				RefreshTreeItemForCategory( cCategory );

				// Each InsertEntryNode call above selected its own entry, so the final selection
				// is reset to the category here.
				cTreeNode.EnsureVisible();
				treeListResults.FocusedNode = cTreeNode;
				treeListResults.ClearSelection();
				cTreeNode.Selected = true;

				UpdateSelection();
			}
			finally
			{
				treeListResults.EndUpdate();
			}
		}

		private void InsertEntry( NWN2JournalCategory cParent )
		{
			NWN2JournalEntry cEntry = cParent.AddEntry();
			InsertEntryNode( cEntry, cParent );
		}

		private void InsertEntryNode( NWN2JournalEntry cEntry, NWN2JournalCategory cParent )
		{
			InsertEntryNode( cEntry, cParent, -1 );
		}

		private void InsertEntryNode( NWN2JournalEntry cEntry, NWN2JournalCategory cParent, int iIndex )
		{
			GTLTreeNode cTreeNode = new GTLTreeNode();
			CommonUtils.CreateSubItemsForTreeItem( cTreeNode, treeListResults );
			cTreeNode.Tag = cEntry;
			cEntry.TreeNode = cTreeNode;
			// The entry's Parent is set here, so every path that builds an entry node also fixes
			// the entry's back reference.
			cEntry.Parent = cParent;

			if( iIndex == -1 )
			{
				// This needs the category's node to exist already; categories must be given a node
				// before their entries.
				cParent.TreeNode.Nodes.Add( cTreeNode );
			}
			else
			{
				cParent.TreeNode.Nodes.Insert( iIndex, cTreeNode );
			}

			RefreshTreeItemForEntry( cEntry );

			// Each new entry becomes the focused and only selected node, and the grid and text
			// editor switch to it.
			cTreeNode.EnsureVisible();
			treeListResults.FocusedNode = cTreeNode;
			treeListResults.ClearSelection();
			cTreeNode.Selected = true;

			UpdateSelection();
		}

		/// <summary>
		/// Takes a model object (a node's Tag), not a tree node. Anything that is not a category is
		/// treated as an entry, and an entry without a Parent only loses its tree node.
		/// </summary>
		private void RemoveNode( object oNode )
		{
			try
			{
				treeListResults.BeginUpdate();

				if( oNode is NWN2JournalCategory )
				{
					NWN2JournalCategory cCategory = oNode as NWN2JournalCategory;
					Journal.Categories.Remove( cCategory );
					cCategory.TreeNode.Remove();
				}
				else
				{
					NWN2JournalEntry cEntry = oNode as NWN2JournalEntry;
					if( cEntry.Parent != null )
					{
						cEntry.Parent.Entries.Remove( cEntry );
					}
					cEntry.TreeNode.Remove();
				}

				UpdateSelection();
			}
			finally
			{
				treeListResults.EndUpdate();
			}
		}

		/// <summary>
		/// Asks only when the journal preference for it is on; any answer other than OK cancels the
		/// deletion.
		/// </summary>
		private bool ConfirmDeletion()
		{
			if( IxvaBexPreferences.Instance.Journal.ConfirmDeletion )
			{
				if( MessageBox.Show( OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2JournalViewer_ConfirmDeletion_MessageBox"),
					OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation ) != DialogResult.OK )
				{
					return false;
				}
			}
			return true;
		}

		private void treeListResults_AfterSelect( object source, GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventArgs args )
		{
			UpdateSelection();
		}

		/// <summary>
		/// The grid receives every selected object, but the text editor shows only the first one's
		/// localized text: a category's name or an entry's text. For example, selecting an entry
		/// and then a category shows the entry's text.
		/// </summary>
		private void UpdateSelection()
		{
			if( treeListResults.SelectedNodes.Count == 0 )
			{
				textEdit.Enabled = false;
				textEdit.LocalizedText = null;
				propertyGridNodeProperties.SelectedObjects = null;
				return;
			}

			object[] cArray = new object[ treeListResults.SelectedNodes.Count ];
			for( int i = 0; i < treeListResults.SelectedNodes.Count; ++i )
			{
				cArray[i] = (treeListResults.SelectedNodes[i] as GTLTreeNode).Tag;
			}
			propertyGridNodeProperties.SelectedObjects = cArray;

			textEdit.Enabled = true;
			NWN2JournalCategory cCategory = cArray[0] as NWN2JournalCategory;
			NWN2JournalEntry cEntry = cArray[0] as NWN2JournalEntry;
			if( cCategory != null )
			{
				textEdit.LocalizedText = cCategory.Name;
			}
			else
			{
				textEdit.LocalizedText = cEntry.Text;
			}
		}

		private void buttonExpandAll_Activate( object sender, EventArgs e )
		{
			treeListResults.ExpandAll();
		}

		private void buttonCollapseAll_Activate( object sender, EventArgs e )
		{
			treeListResults.CollapseAll();
		}

		/// <summary>
		/// Expands the whole subtree under each selected node, not just one level.
		/// </summary>
		private void buttonExpandFromHere_Activate( object sender, EventArgs e )
		{
			foreach( GTLTreeNode cTreeNode in treeListResults.SelectedNodes )
			{
				cTreeNode.ExpandAll();
			}
		}

		private void buttonCollapseFromHere_Activate( object sender, EventArgs e )
		{
			foreach( GTLTreeNode cTreeNode in treeListResults.SelectedNodes )
			{
				cTreeNode.CollapseAll();
			}
		}

		private void buttonAddEntry_Activate( object sender, EventArgs e )
		{
			NWN2JournalRecordStateAction cAction = new NWN2JournalRecordStateAction( Journal );

			// This flag is set when at least one category is selected; in that case each selected
			// category gets one new entry.
			bool bActualEntrySelected = false;
			foreach( GTLTreeNode cTreeNode in treeListResults.SelectedNodes )
			{
				if( cTreeNode.Tag is NWN2JournalCategory )
				{
					InsertEntry( cTreeNode.Tag as NWN2JournalCategory );
					bActualEntrySelected = true;
				}
			}
			if( !bActualEntrySelected )
			{
				// Otherwise each selected node whose parent is a category adds an entry to that
				// parent, so two selected entries of one category add two new entries to it.
				foreach( GTLTreeNode cTreeNode in treeListResults.SelectedNodes )
				{
					if( cTreeNode.Parent != null && cTreeNode.Parent.Tag is NWN2JournalCategory )
					{
						InsertEntry( cTreeNode.Parent.Tag as NWN2JournalCategory );
					}
				}
			}

			cAction.RecordModifiedState();

			cAction.OnRedo += new EventHandler( HandleActionRedo );
			cAction.OnUndo += new EventHandler( HandleActionUndo );
			ActionManager.Manager.AddAction( cAction );
		}

		private void buttonAddCategory_Activate( object sender, EventArgs e )
		{
			NWN2JournalRecordStateAction cAction = new NWN2JournalRecordStateAction( Journal );
			InsertCategory();
			cAction.RecordModifiedState();

			cAction.OnRedo += new EventHandler( HandleActionRedo );
			cAction.OnUndo += new EventHandler( HandleActionUndo );
			ActionManager.Manager.AddAction( cAction );
		}

		/// <summary>
		/// Does nothing when the selection is empty or the user declines the confirmation.
		/// Otherwise every tagged node's object is removed under one undo action.
		/// </summary>
		private void buttonRemove_Activate( object sender, EventArgs e )
		{
			if( treeListResults.SelectedNodes.Count == 0 ||
				ConfirmDeletion() == false )
			{
				return;
			}

			NWN2JournalRecordStateAction cAction = new NWN2JournalRecordStateAction( Journal );
			foreach( GTLTreeNode cTreeNode in treeListResults.SelectedNodes )
			{
				if( cTreeNode.Tag == null ) { continue; }
				RemoveNode( cTreeNode.Tag );
			}

			cAction.RecordModifiedState();

			cAction.OnRedo += new EventHandler( HandleActionRedo );
			cAction.OnUndo += new EventHandler( HandleActionUndo );
			ActionManager.Manager.AddAction( cAction );
		}

		private void buttonMoveUp_Activate( object sender, EventArgs e )
		{

		}

		private void buttonMoveDown_Activate( object sender, EventArgs e )
		{

		}

		/// <summary>
		/// Rows of every object in the grid are refreshed. For an entry, its parent category is
		/// refreshed too, because that row's Endpoint box summarizes its entries. Objects that are
		/// not categories are treated as entries.
		/// </summary>
		private void propertyGridNodeProperties_PropertyValueChanged( object s, NWN2PropertyValueChangedEventArgs e )
		{
			NWN2PropertyGrid cPropertyGrid = s as NWN2PropertyGrid;
			foreach( object cSelectedObject in cPropertyGrid.SelectedObjects )
			{
				if( cSelectedObject is NWN2JournalCategory )
				{
					RefreshTreeItemForCategory( cSelectedObject as NWN2JournalCategory );
				}
				else
				{
					RefreshTreeItemForEntry( cSelectedObject as NWN2JournalEntry );
					RefreshTreeItemForCategory( (cSelectedObject as NWN2JournalEntry).Parent );
				}
			}			
		}

		/// <summary>
		/// Refreshes the rows of all objects in the grid selection so the tree text follows the
		/// editor. This records no undo action of its own.
		/// </summary>
		private void textEdit_LocalizedTextChanged(object sender, System.EventArgs e)
		{
			foreach( object cSelectedObject in propertyGridNodeProperties.SelectedObjects )
			{
				NWN2JournalCategory cCategory = cSelectedObject as NWN2JournalCategory;
				NWN2JournalEntry cEntry = cSelectedObject as NWN2JournalEntry;
				if( cCategory != null )
				{
					RefreshTreeItemForCategory( cCategory );
				}
				else
				{
					RefreshTreeItemForEntry( cEntry );
				}
			}
		}

		private void treeListResults_KeyUp( object sender, KeyEventArgs e )
		{
			if( e.KeyCode == Keys.Delete )
			{
				// The tagged objects are gathered into a separate list first, since RemoveNode
				// removes nodes and refreshes the selection.
				ArrayList cTreeNodeList = new ArrayList();
				foreach( GTLTreeNode cTreeNode in treeListResults.SelectedNodes )
				{
					if( cTreeNode.Tag == null ) { continue; }
					cTreeNodeList.Add( cTreeNode.Tag );
				}

				if( cTreeNodeList.Count > 0 )
				{
					if( ConfirmDeletion() == false )
					{
						return;
					}

					NWN2JournalRecordStateAction cAction = new NWN2JournalRecordStateAction( Journal );
					foreach( object oObject in cTreeNodeList )
					{
						RemoveNode( oObject );
					}

					cAction.RecordModifiedState();

					cAction.OnRedo += new EventHandler( HandleActionRedo );
					cAction.OnUndo += new EventHandler( HandleActionUndo );
					ActionManager.Manager.AddAction( cAction );
				}
			}
			else if( e.KeyCode == Keys.Return )
			{
				// Return moves focus to the text editor so the selected item's text can be typed
				// directly.
				textEdit.Focus();
			}
		}

		private void buttonApplyFilters_Click(object sender, System.EventArgs e)
		{
			// Refreshes every row from its model object, walking each top-level node's subtree.
			foreach( GTLTreeNode cNode in treeListResults.Nodes )
			{
				RefreshTreeItemsRecursive( cNode );
			}
		}

		/// <summary>
		/// Guards against re-entry: refreshing rows inside the check handler sets check states,
		/// which can raise the check event again.
		/// </summary>
		private bool m_bInsideCheckHandler = false;

		private void treeListResults_CheckEvent(object source, GlacialComponents.Controls.GlacialTreeList.GTLEventArgs args)
		{
			if( m_bInsideCheckHandler || 
				m_bInsideRefreshTreeItemForEntry )
			{
				return;
			}

			m_bInsideCheckHandler = true;

			try
			{

				if( args.Column == treeListResults.Columns.GetColumnIndex( "Endpoint" ) )
				{
					//Check was changed
					if( args.TreeNode.Tag is NWN2JournalCategory )
					{
						// A category's box only summarizes its entries, so clicking it is
						// cancelled rather than stored.
						args.Cancel = true;
					}

					if( args.TreeNode.Tag is NWN2JournalEntry )
					{
						NWN2JournalRecordStateAction cAction = new NWN2JournalRecordStateAction( Journal );

						NWN2JournalEntry cEntry = args.TreeNode.Tag as NWN2JournalEntry;
						// The model is toggled directly. The refresh below then sets the box from
						// the model, so the row and the data agree.
						cEntry.Endpoint = !cEntry.Endpoint;

						RefreshTreeItemForEntry( cEntry );
						RefreshTreeItemForCategory( cEntry.Parent );

						// Assigning the same selection again makes the grid re-read the values,
						// including the changed Endpoint.
						propertyGridNodeProperties.SelectedObjects = propertyGridNodeProperties.SelectedObjects;

						cAction.RecordModifiedState();

						cAction.OnRedo += new EventHandler( HandleActionRedo );
						cAction.OnUndo += new EventHandler( HandleActionUndo );
						ActionManager.Manager.AddAction( cAction );
					}
				}
			}
			finally
			{
				m_bInsideCheckHandler = false;
			}
		}

		private void treeListResults_DoubleClick(object sender, System.EventArgs e)
		{
			textEdit.Focus();
		}

		/// <summary>
		/// DoDragDrop returns only after the drop has been handled, so on a move the drop has
		/// already inserted its own copies. Removing the originals here completes the move. For a
		/// drop in this tree that is declined, the effect is None and nothing is removed. This
		/// removal is not recorded as an undo action of its own.
		/// </summary>
		private void treeListResults_NodeDrag(object source, GlacialComponents.Controls.GlacialTreeList.GTLEventArgs args)
		{
			if( !CanCut ) { return; }

			OEICollectionWithEvents cCollection = null;
			string sFormat = null;

			if( CreateSelectionCollection( out cCollection, out sFormat ) )
			{
                //	The multi-selection container will disallow certain types
                //	of operations between dragged nodes of different types.
                if( treeListResults.DoDragDrop( cCollection, DragDropEffects.Copy | DragDropEffects.Move ) == DragDropEffects.Move )
                {
                    foreach (object oValue in cCollection)
                    {
                        RemoveNode(oValue);
                    }
                }
            }
        }

		private void treeListResults_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
		}

		/// <summary>
		/// Set for the length of a drop, so HandleJournalEntryAdded leaves the IDs of dropped
		/// entries unchanged.
		/// </summary>
		private bool m_bInDragDropOperation = false;
		private void treeListResults_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			try
			{
				m_bInDragDropOperation = true;

                // Without Ctrl or Shift held, the user is asked to confirm, and No is the default
                // button. Answering No sets the effect to None, which also stops the source from
                // removing anything.
                if( (Control.ModifierKeys & Keys.Control) == 0 && (Control.ModifierKeys & Keys.Shift) == 0 )
				{
					if( MessageBox.Show( OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2JournalViewer_treeListResults_DragDrop_MessageBox"), OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_MessageBox_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 ) == DialogResult.No )
					{
						e.Effect = System.Windows.Forms.DragDropEffects.None;
						return;
					}
				}

				Point cDropPoint = new Point( e.X, e.Y );
				// Drag coordinates arrive in screen space and must be converted before hit-testing
				// the tree.
				cDropPoint = treeListResults.PointToClient( cDropPoint );
				GTLTreeNode cTreeNode = treeListResults.GetNodeAt( cDropPoint.X, cDropPoint.Y );

				if( e.Data.GetDataPresent( NWN2JournalCategoryCollection.ClipboardFormat.Name ) )
				{
					NWN2JournalRecordStateAction cJournalModifier = new NWN2JournalRecordStateAction( Journal );

					NWN2JournalCategoryCollection cCollection = CommonUtils.SerializationClone( e.Data.GetData( NWN2JournalCategoryCollection.ClipboardFormat.Name ) ) as NWN2JournalCategoryCollection;

					//If we found cTreeNode, it means that the drop landed on a node.
					if( cTreeNode != null )
					{
						// Dropped categories go after the target category, or after the parent
						// category of a target entry. The index is advanced per category to keep
						// their order: dropping A and B on the category at index 1 puts A at 2 and
						// B at 3.
						int iInsertHere = 0;
					
						if( cTreeNode.Tag is NWN2JournalEntry )
						{
							iInsertHere = (Journal.Categories.IndexOf(((cTreeNode.Tag as NWN2JournalEntry).Parent))+1);
						}
						else
						{
							iInsertHere = (Journal.Categories.IndexOf((cTreeNode.Tag as NWN2JournalCategory))+1);
						}

						//Insert Categories
						foreach( NWN2JournalCategory cCategory in cCollection )
						{
							Journal.Categories.Insert( iInsertHere, cCategory );
							InsertCategoryNode( cCategory, iInsertHere++ );
						}
					}
					//if cTreeNode == null, insert at beginning
					else
					{
						// A drop on empty space puts the categories at the top, in their dragged
						// order, starting at index 0.
						int iInsertHere = 0;
						foreach( NWN2JournalCategory cCategory in cCollection )
						{
							Journal.Categories.Insert( iInsertHere, cCategory );
							foreach( NWN2JournalEntry cEntry in cCategory.Entries )
							{
								cEntry.Parent = cCategory;
							}
							InsertCategoryNode( cCategory, iInsertHere );
							iInsertHere++;
						}
					}

					cJournalModifier.RecordModifiedState();

					cJournalModifier.OnRedo += new EventHandler( HandleActionRedo );
					cJournalModifier.OnUndo += new EventHandler( HandleActionUndo );
					ActionManager.Manager.AddAction( cJournalModifier );

				}
				//If it is a drop with entries, we need to put them in the correct category.
				//This is almost exactly like pasting.
				else if( e.Data.GetDataPresent( NWN2JournalEntryCollection.ClipboardFormat.Name ) )
				{
					NWN2JournalRecordStateAction cJournalModifier = new NWN2JournalRecordStateAction( Journal );

					NWN2JournalEntryCollection cCollection = CommonUtils.SerializationClone( e.Data.GetData( NWN2JournalEntryCollection.ClipboardFormat.Name ) ) as NWN2JournalEntryCollection;

					if( cTreeNode != null )
					{
						// Dropping on an entry inserts after it, and dropping on a category
						// inserts at the top of that category. For example, dropping two entries
						// on the entry at index 2 puts them at 3 and 4. A drop on empty space
						// inserts nothing, but an action is still recorded.
						int iInsertHere = 0;
						NWN2JournalCategory cInsertCategory = null;
						if( cTreeNode.Tag is NWN2JournalEntry )
						{
							NWN2JournalEntry cTempEntry = cTreeNode.Tag as NWN2JournalEntry;
							cInsertCategory = cTempEntry.Parent;
							iInsertHere = cInsertCategory.Entries.IndexOf( cTempEntry )+1;
						}
						else
						{
							cInsertCategory = cTreeNode.Tag as NWN2JournalCategory;
						}

						//Insert Entries
						foreach( NWN2JournalEntry cEntry in cCollection )
						{
							cInsertCategory.Entries.Insert( iInsertHere, cEntry );
							InsertEntryNode( cEntry, cInsertCategory, iInsertHere++ );
						}
					}
					//Else we don't have anywhere to insert this guy!

					cJournalModifier.RecordModifiedState();

					cJournalModifier.OnRedo += new EventHandler( HandleActionRedo );
					cJournalModifier.OnUndo += new EventHandler( HandleActionUndo );
					ActionManager.Manager.AddAction( cJournalModifier );
				}
			}
			finally
			{
				m_bInDragDropOperation = false;
			}
		}

		private void treeListResults_GiveFeedback(object sender, System.Windows.Forms.GiveFeedbackEventArgs e)
		{
			// The standard move, copy and no-drop cursors are used as the effect changes.
			e.UseDefaultCursors = true;
		}

		private void treeListResults_QueryContinueDrag(object sender, System.Windows.Forms.QueryContinueDragEventArgs e)
		{
			// Escape cancels the drag. Once the left mouse button (key-state bit 1) is released
			// the data is dropped; otherwise the drag continues.
			if( e.EscapePressed )
			{
				e.Action = DragAction.Cancel; 
			}
			else if( (e.KeyState & 1) == 0 )
			{ 
				e.Action = DragAction.Drop; 
			}
			else 
			{ 
				e.Action = DragAction.Continue; 
			}
		}

		private void treeListResults_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// No drop is allowed unless the pointer is over a node and the data carries one of the
			// journal formats.
			e.Effect = DragDropEffects.None;
			Point cClientPoint = treeListResults.PointToClient( new Point( e.X, e.Y ) );
			object oTemp = treeListResults.InterpretCoords( cClientPoint.X, cClientPoint.Y ).Node;
			if( oTemp != null )
			{
				if( e.Data.GetDataPresent( NWN2JournalCategoryCollection.ClipboardFormat.Name ) ||
					e.Data.GetDataPresent( NWN2JournalEntryCollection.ClipboardFormat.Name ) )
				{
					// Key-state bit 8 is the Ctrl key: holding it gives a copy when the source
					// allows one, otherwise the drop is a move.
					if( ( e.KeyState & 8 ) != 0 && ( e.AllowedEffect & DragDropEffects.Copy ) != 0 )
					{
						e.Effect = DragDropEffects.Copy;
					}
					else if( ( e.AllowedEffect & DragDropEffects.Move ) != 0 )
					{
						e.Effect = DragDropEffects.Move;
					}
				}
			}
		}

		#region Context Menus
		private void contextMenuResults_Popup(object sender, System.EventArgs e)
		{
			menuCut.Enabled = CanCut;
			menuCopy.Enabled = CanCopy;
			menuPaste.Enabled = CanPaste;

			// Add Entry is enabled only when a selected node is a category, even though the
			// handler can also add entries to the parents of selected entries. Add Category is
			// never changed here.
			menuAddEntry.Enabled = false;
			foreach( GTLTreeNode cNode in treeListResults.SelectedNodes )
			{
				if( cNode.Tag is NWN2JournalCategory )
				{
					menuAddEntry.Enabled = true;
					break;
				}
			}

			menuRemove.Enabled = (treeListResults.SelectedNodes.Count > 0);
		}

		private void menuCut_Click(object sender, System.EventArgs e)
		{
			Cut();
		}

		private void menuCopy_Click(object sender, System.EventArgs e)
		{
			Copy();
		}

		private void menuPaste_Click(object sender, System.EventArgs e)
		{
			Paste();
		}

		private void menuAddEntry_Click(object sender, System.EventArgs e)
		{
			// The menu items reuse the toolbar handlers, so both paths record the same undo
			// actions.
			buttonAddEntry_Activate( sender, e );
		}
		private void menuAddCategory_Click(object sender, System.EventArgs e)
		{
			buttonAddCategory_Activate( sender, e );
		}
		private void menuRemove_Click(object sender, System.EventArgs e)
		{
			buttonRemove_Activate( sender, e );
		}
		#endregion
		#endregion

		private void HandleActionUndo( object sender, EventArgs e )
		{
			// Undo and redo rebuild the whole tree from the journal's current categories, so nodes
			// and their back references match the restored state.
			RefreshResults();
		}

		private void HandleActionRedo( object sender, EventArgs e )
		{
			RefreshResults();
		}
	}
}
