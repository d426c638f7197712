/*
 * Lets a property grid edit a quest-and-entry pair through a drop-down that shows two stacked
 * lists: journal categories on top, and below them the entries of the selected category. The UI
 * type editor gives the user control a cloned tuple, opens the control as a drop-down, and reads
 * the tuple back once the drop-down closes. On load, the control fills the category list from the
 * module journal and, if there is one, the active campaign journal. It then preselects the
 * category and entry that match the held tuple. Choosing a category refills the entry list, and
 * activating an item in either list closes the drop-down.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

#region Extended Property Grid Event Driven Editing
namespace IxvaBex.NWN2.UI
{
    public class NWN2QuestTupleEditor : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Load reads this tuple to preselect items, and the Quest getter overwrites it from the
        /// current selection, so the setter must run before Load for preselection to work.
        /// </summary>
        IxvaBex.NWN2.Data.ConversationData.NWN2QuestTuple m_cTuple = new IxvaBex.NWN2.Data.ConversationData.NWN2QuestTuple();
    	public System.Windows.Forms.ListView listViewEntry;
    	public System.Windows.Forms.ListView listViewQuest;
    	private System.Windows.Forms.ColumnHeader columnQuest;
    	private System.Windows.Forms.ColumnHeader columnEntry;
    	private System.Windows.Forms.ColumnHeader columnPreview;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

		#region Public Quest Editor Properties

        
        /// <summary>
        /// The category bound to the selected row. It is null when nothing is selected or when the
        /// row has no category Tag, such as the leading text row added in Load.
        /// </summary>
        private IxvaBex.NWN2.Data.Journal.NWN2JournalCategory QuestCategory
        {
            get
            {
                if (listViewQuest.SelectedItems.Count == 0)
                {
                    return null;
                }
                return listViewQuest.SelectedItems[0].Tag as IxvaBex.NWN2.Data.Journal.NWN2JournalCategory;
            }
        }

        private IxvaBex.NWN2.Data.Journal.NWN2JournalEntry QuestEntry
        {
            get
            {
                if (listViewEntry.SelectedItems.Count == 0)
                {
                    return null;
                }
                return listViewEntry.SelectedItems[0].Tag as IxvaBex.NWN2.Data.Journal.NWN2JournalEntry;
            }
        }

        /// <summary>
        /// Rebuilds the held tuple from the selection on every read, so a read with no choice made
        /// yields an empty Quest and an Entry of 0. The getter writes into the same object the
        /// setter stored rather than creating a new one.
        /// </summary>
        public IxvaBex.NWN2.Data.ConversationData.NWN2QuestTuple Quest
        {
            get
            {
                if (QuestCategory != null)
                {
                    m_cTuple.Quest = QuestCategory.Tag;
                }
                else
                {
                    m_cTuple.Quest = string.Empty;
                }

                if (QuestEntry != null)
                {
                    m_cTuple.Entry = QuestEntry.ID;
                }
                else
                {
                    m_cTuple.Entry = 0;
                }


                return m_cTuple;
            }
            set
            {
                m_cTuple = value;
            }
        }
        #endregion
        #region Constructor

        public NWN2QuestTupleEditor()
        {
            InitializeComponent();
        }

        #endregion
        #region Clean Up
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
        #endregion
        #region Component Designer generated code
        /// <summary>
        /// Defines the layout of the UI.
        /// </summary>
        private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2QuestTupleEditor));
			this.listViewEntry = new System.Windows.Forms.ListView();
			this.columnEntry = new System.Windows.Forms.ColumnHeader();
			this.columnPreview = new System.Windows.Forms.ColumnHeader();
			this.listViewQuest = new System.Windows.Forms.ListView();
			this.columnQuest = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// listViewEntry
			// 
			resources.ApplyResources(this.listViewEntry, "listViewEntry");
			this.listViewEntry.AutoArrange = false;
			this.listViewEntry.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                            this.columnEntry,
                                                                                            this.columnPreview});
			this.listViewEntry.FullRowSelect = true;
			this.listViewEntry.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewEntry.HideSelection = false;
			this.listViewEntry.MultiSelect = false;
			this.listViewEntry.Name = "listViewEntry";
			this.listViewEntry.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listViewEntry.UseCompatibleStateImageBehavior = false;
			this.listViewEntry.View = System.Windows.Forms.View.Details;
			// 
			// columnEntry
			// 
			resources.ApplyResources(this.columnEntry, "columnEntry");
			// 
			// columnPreview
			// 
			resources.ApplyResources(this.columnPreview, "columnPreview");
			// 
			// listViewQuest
			// 
			resources.ApplyResources(this.listViewQuest, "listViewQuest");
			this.listViewQuest.AutoArrange = false;
			this.listViewQuest.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                            this.columnQuest});
			this.listViewQuest.FullRowSelect = true;
			this.listViewQuest.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listViewQuest.HideSelection = false;
			this.listViewQuest.MultiSelect = false;
			this.listViewQuest.Name = "listViewQuest";
			this.listViewQuest.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listViewQuest.UseCompatibleStateImageBehavior = false;
			this.listViewQuest.View = System.Windows.Forms.View.Details;
			this.listViewQuest.SelectedIndexChanged += new System.EventHandler(this.listViewQuest_SelectedIndexChanged);
			// 
			// columnQuest
			// 
			resources.ApplyResources(this.columnQuest, "columnQuest");
			// 
			// NWN2QuestTupleEditor
			// 
			this.Controls.Add(this.listViewEntry);
			this.Controls.Add(this.listViewQuest);
			this.Name = "NWN2QuestTupleEditor";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.NWN2QuestTupleEditor_Load);
			this.SizeChanged += new System.EventHandler(this.NWN2QuestTupleEditor_SizeChanged);
			this.ResumeLayout(false);

		}
        #endregion

   		/// <summary>
   		/// Refills the entry list whenever the category selection changes. An empty selection
   		/// passes null, which leaves the entry list empty.
   		/// </summary>
   		private void listViewQuest_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			IxvaBex.NWN2.Data.Journal.NWN2JournalCategory cCategory = null;
			if(listViewQuest.SelectedItems.Count>0)
			{
				cCategory = listViewQuest.SelectedItems[0].Tag as IxvaBex.NWN2.Data.Journal.NWN2JournalCategory;
			}

			UpdateQuestEntriesForCategory(cCategory);
		}

		/// <summary>
		/// Splits the control into two halves of equal height. At 300 by 300, each list gets 300 by
		/// 150, and the entry list sits at y 150, the bottom edge of the category list.
		/// </summary>
		private void NWN2QuestTupleEditor_SizeChanged(object sender, System.EventArgs e)
		{
			this.listViewQuest.Size = new Size(this.Size.Width, this.Size.Height / 2);
			this.listViewEntry.Size = new Size(this.Size.Width, this.Size.Height / 2);

			this.listViewQuest.Location = new Point(0, 0);
			this.listViewEntry.Location = new Point(0, this.listViewQuest.Bounds.Bottom);
		}

		/// <summary>
		/// Clears the entry list first so entries from the previous category never remain. Each row
		/// shows the entry ID, then the entry text in the current language inside parentheses, and
		/// is tagged with the entry so QuestEntry can recover it.
		/// </summary>
		private void UpdateQuestEntriesForCategory(IxvaBex.NWN2.Data.Journal.NWN2JournalCategory cCategory)
		{
			this.listViewEntry.Items.Clear();
			if(cCategory == null)
			{
				return;
			}

			// The preview column starts at its current width and only ever widens to fit the
			// widest measured preview. A column 100 wide with previews measuring 80 and 140 ends
			// up 140 wide.
			ColumnHeader cColumn = listViewEntry.Columns[1];
			float fMaxWidth = (float)cColumn.Width;

			using(Graphics g = this.listViewEntry.CreateGraphics())
			{
				foreach (IxvaBex.NWN2.Data.Journal.NWN2JournalEntry cEntry in cCategory.Entries)
				{
					ListViewItem cItem = listViewEntry.Items.Add(cEntry.ID.ToString());

					cItem.Tag = cEntry;
					cItem.SubItems[0].Text = cEntry.ID.ToString();
				
					cItem.SubItems.Add("(" + cEntry.Text[DaltaVex.Utils.BWLanguages.CurrentLanguage] + ")");
				
					SizeF cStringSize = g.MeasureString(cItem.SubItems[1].Text, this.listViewEntry.Font);
					if(cStringSize.Width > fMaxWidth)
					{
						fMaxWidth = cStringSize.Width;
					}
				}
			}

			cColumn.Width = (int)fMaxWidth;
		}

		/// <summary>
		/// Returns early at design time so the designer never reaches module or campaign data.
		/// </summary>
		private void NWN2QuestTupleEditor_Load(object sender, System.EventArgs e)
		{
			if (DaltaVex.Utils.CommonUtils.DesignMode)
			{
				return;
			}
			// A leading localized row with no Tag. Selecting it gives a null category, so the
			// quest comes back empty.
			this.listViewQuest.Items.Add(OEILocalization.RMManager.GetString(this.GetType(), "ES_BlueprintResourceEditControl_PopulateControl_Text"));

			foreach (IxvaBex.NWN2.Data.Journal.NWN2JournalCategory cCategory in IxvaBexMainForm.App.Module.Journal.Categories) 
			{
				ListViewItem cItem = this.listViewQuest.Items.Add(cCategory.Tag);

				cItem.SubItems[0].Text = cCategory.Tag;
				cItem.Tag = cCategory;
			}

			// Campaign categories go after the module's and are listed only while a campaign is
			// active.
			if (IxvaBex.NWN2.Data.Campaign.NWN2CampaignManager.Instance.ActiveCampaign != null)
			{
				foreach (IxvaBex.NWN2.Data.Journal.NWN2JournalCategory cCategory in IxvaBex.NWN2.Data.Campaign.NWN2CampaignManager.Instance.ActiveCampaign.Journal.Categories) 
				{
					ListViewItem cItem = this.listViewQuest.Items.Add( cCategory.Tag);

					cItem.SubItems[0].Text = cCategory.Tag;
					cItem.Tag = cCategory;
				}
			}

			// Preselects the first category whose tag equals the held quest. If none matches,
			// cCategorySelected stays null and the entry list stays empty.
			IxvaBex.NWN2.Data.Journal.NWN2JournalCategory cCategorySelected = null;
			foreach( ListViewItem cItem in this.listViewQuest.Items)
			{
				IxvaBex.NWN2.Data.Journal.NWN2JournalCategory cCategory = cItem.Tag as IxvaBex.NWN2.Data.Journal.NWN2JournalCategory;
				if(cCategory != null && cCategory.Tag == m_cTuple.Quest)
				{
					cItem.Selected = true;
					cCategorySelected = cCategory;
					break;
				}
			}

			UpdateQuestEntriesForCategory(cCategorySelected);

			// Entries are matched by ID only after the list has been refilled for the chosen
			// category, so this step has to follow UpdateQuestEntriesForCategory.
			foreach( ListViewItem cItem in this.listViewEntry.Items)
			{
				IxvaBex.NWN2.Data.Journal.NWN2JournalEntry cEntry = cItem.Tag as IxvaBex.NWN2.Data.Journal.NWN2JournalEntry;
				if(cEntry != null && cEntry.ID == m_cTuple.Entry )
				{
					cItem.Selected = true;
					break;
				}
			}
			// Moves focus to the entry list.
			this.listViewEntry.Select();
		}
    }
         #endregion

    /// <summary>
    /// A property grid editor for NWN2QuestTuple values that shows NWN2QuestTupleEditor as a
    /// drop-down.
    /// </summary>
    public class NWN2QuestTupleUITypeEditor : UITypeEditor
    {
        // Fields
        private IWindowsFormsEditorService m_cService;

        // Methods
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Only this exact type is edited. Any other value, including an instance of a
            // subclass, is returned unchanged.
            if (value.GetType() != typeof(Data.ConversationData.NWN2QuestTuple))
            {
                return value;
            }
            // The service is kept in a field so HandleEntrySelected can close the drop-down later.
            this.m_cService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (this.m_cService != null)
            {
                NWN2QuestTupleEditor tupleThing = new NWN2QuestTupleEditor();
            	// The editor gets the result of SerializationClone, not value itself. Quest has to
            	// be set here, before the drop-down shows the control, because Load reads it to
            	// preselect.
            	tupleThing.Quest = DaltaVex.Utils.CommonUtils.SerializationClone( value ) as Data.ConversationData.NWN2QuestTuple;
                tupleThing.Size = new Size(300, 300);
				tupleThing.listViewQuest.ItemActivate +=new EventHandler(this.HandleEntrySelected);
				tupleThing.listViewEntry.ItemActivate += new EventHandler(this.HandleEntrySelected);
                // DropDownControl blocks until the drop-down closes. Quest is then read from
                // whatever the lists have selected.
                this.m_cService.DropDownControl(tupleThing);
                return tupleThing.Quest;
            }
            // Without the editor service no drop-down can be shown, so the base editor decides the
            // result.
            return base.EditValue(context, provider, value);
        }

        private void HandleEntrySelected(object oSender, EventArgs eArgs)
        {
            this.m_cService.CloseDropDown();
        }

        /// <summary>
        /// DropDown makes the property grid show an arrow button that calls EditValue.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
    }
}
