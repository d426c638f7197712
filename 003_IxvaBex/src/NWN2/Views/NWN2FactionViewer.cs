/*
 * Shows and edits a set of factions and the standing each faction holds toward the others. On load
 * it builds a SuperSourceGrid of standings, subscribes to the faction collection's insert, remove
 * and clear events, and fills both the grid and the faction list; those events, and any
 * property-grid edit, rebuild both views from the data. Selecting a grid cell selects the matching
 * faction in the list, which shows it in the property grid and enables removal. Edited cells are
 * written back through SetStanding, and saving writes the data to repute.fac wrapped in the
 * version control manager's saving and saved calls.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using IxvaBex.NWN2.Data.Factions;
using DaltaVex.UI;
using DaltaVex.Utils;
using SourceGrid2;
using SourceGrid2.Cells.Real;
using Cell = SourceGrid2.Cells.Real.Cell;

#endregion

namespace IxvaBex.NWN2.Views
{
    /// <summary>
    /// Summary description for NWN2FactionViewer.
    /// </summary>
    public class NWN2FactionViewer : System.Windows.Forms.UserControl, INWN2Viewer, DaltaVex.UI.IClipboardSupport
    {
        #region Member Variables

        /// <summary>
        /// The faction data edited by this viewer, set once in the constructor; the grid, the list
        /// view and the property grid are all rebuilt from it rather than keeping their own copy.
        /// </summary>
        private NWN2FactionData m_cFaction;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Splitter splitterTopBottom;
        private System.Windows.Forms.Splitter splitterLeftRight;
        private System.Windows.Forms.ListView listViewFactions;
        private System.Windows.Forms.PropertyGrid propertyGridFaction;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private TD.SandBar.ToolBar toolBar2;

        #endregion
        #region Constructors

        public NWN2FactionViewer(NWN2FactionData cFaction)
        {
            // Stored before the designer setup runs because the Load handler, which builds the
            // grid and lists, reads it.
            m_cFaction = cFaction;
            InitializeComponent();
        }

        /// <summary>
        /// The grid is created here rather than in the designer code, so grid is null until the
        /// control first loads and the update methods must not run before then.
        /// </summary>
        private void NWN2FactionViewer_Load(object sender, EventArgs e)
        {
            try
            {
                // create our grid
                grid = new SuperSourceGrid();
                panel1.Controls.Add(grid);
                grid.Dock = DockStyle.Fill;
                grid.Selection.SelectionChange += this.gridControlStandings_CellSelected;
                // panel1 also holds the status bar; bringing the fill-docked grid to the front
                // makes it dock last, so it takes only the space the status bar leaves.
                grid.BringToFront();

                if (m_cFaction != null)
                {
                    // Insert and remove share one handler because both simply rebuild the whole
                    // grid and list.
                    m_cFaction.Factions.Inserted += HandleFactionsChanged;
                    m_cFaction.Factions.Removed += HandleFactionsChanged;
                    m_cFaction.Factions.Cleared += HandleFactionsCleared;
                }

                UpdateSpreadsheet();
                UpdateListView();

            }
            catch (Exception ex)
            {
                // Any failure while building the views is reported with a localized prefix
                // followed by the full exception text, and the control stays open.
                System.Windows.Forms.MessageBox.Show(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2FactionViewer_NWN2FactionViewer_Load_MessageBox") + ex.ToString());
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Cut, copy and paste are all reported as unavailable, matching the empty Cut, Copy and
        /// Paste methods below.
        /// </summary>
        public bool CanCut
        {
            get
            {
                return false;
            }
        }

        public bool CanCopy
        {
            get
            {
                return false;
            }
        }

        public bool CanPaste
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Undo tracking and version control both key on the same faction data object.
        /// </summary>
        public object UndoAssociatedObject
        {
            get
            {
                return Faction;
            }
        }

        public object ViewedResource
        {
            get
            {
                return Faction;
            }
        }

        public NWN2FactionData Faction
        {
            get
            {
                return m_cFaction;
            }
        }

        #endregion

        #region IDisposable

        protected override void Dispose(bool disposing)
        {
            m_cFaction.Factions.Inserted -= HandleFactionsChanged;
            m_cFaction.Factions.Removed -= HandleFactionsChanged;
            m_cFaction.Factions.Cleared -= HandleFactionsCleared;
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region INWN2Viewer implementation

        public void OnViewerFocused()
        {

        }

        /// <summary>
        /// Returns globalResult unchanged when the version control manager refuses the save,
        /// without writing anything; otherwise the result may be replaced by OnResourceSaved, which
        /// is only consulted for non-automatic saves.
        /// </summary>
        public OEIMessageBoxResult SaveContents(bool bAutoSave, OEIMessageBoxResult globalResult)
        {
            try
            {
                // Automatic saves skip the version control check and go straight to writing the
                // file.
                if (!bAutoSave && !IxvaBexMainForm.VersionControlManager.OnResourceSaving(ViewedResource))
                {
                    return globalResult;
                }

                // not messing with this one, since it's not actually a project file
                m_cFaction.OEISerialize(System.IO.Path.Combine(IxvaBexMainForm.App.Module.Repository.DirectoryName, "repute.fac"));

                if (!bAutoSave)
                {
                    globalResult = IxvaBexMainForm.VersionControlManager.OnResourceSaved(ViewedResource, globalResult);
                }
            }
            catch (Exception ex)
            {
                // A failed write or version control call is shown to the user and the incoming
                // globalResult is returned as is.
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }

            return globalResult;
        }

        public bool Close(bool bAttemptToSave)
        {
            try
            {
                if (bAttemptToSave)
                {
                    // The save result is discarded, and SaveContents handles its own exceptions,
                    // so a failed save does not stop the close.
                    SaveContents(false, OEIMessageBoxResult.None);
                }

                return true;             
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }

            return false;
        }

        #endregion
        #region IWNClipboardSupport Implementation

        public void Cut()
        {

        }

        public void Copy()
        {

        }

        public void Paste()
        {

        }
        #endregion
        #region Event Handlers
        /// <summary>
        /// Updates when rows are added or removed
        /// </summary>
        /// <param name="cList"></param>
        /// <param name="index"></param>
        /// <param name="value"></param>
        private void HandleFactionsChanged(OEICollectionWithEvents cList, int index, object value)
        {
            // Full rebuild rather than a per-row update, so the grid and list indexes stay aligned
            // with the collection after any insert or removal.
            UpdateSpreadsheet();
            UpdateListView();
        }

        /// <summary>
        /// Updates if the list is ever cleared.
        /// </summary>
        /// <param name="cList"></param>
        private void HandleFactionsCleared(OEICollectionWithEvents cList)
        {
            UpdateSpreadsheet();
            UpdateListView();
        }
        /// <summary>
        /// Update the grid with the proper contents
        /// </summary>
        private void UpdateSpreadsheet()
        {
            // setup our grid
            grid.Redim( m_cFaction.Factions.Count, m_cFaction.Factions.Count+1 );  // rows, cols here are 1 higher
            // Row 0 is the header row: this corner cell is blank, and cells from column 1 on name
            // each faction.
            grid[0,0] = new SourceGrid2.Cells.Real.ColumnHeader("", SourceGrid2.VisualModels.Header.ColumnHeader, SourceGrid2.BehaviorModels.ColumnHeader.ResizeHeader);
            grid.Columns[0].Width = 100;

            // One behavior instance is shared by every standing cell, so every cell edit reaches
            // HandleCellEdited.
            SourceGrid2.BehaviorModels.CustomEvents valueHandler = new SourceGrid2.BehaviorModels.CustomEvents();
            valueHandler.EditEnded += this.HandleCellEdited;
            for( int row=0; row < m_cFaction.Factions.Count; row++ )
            {
                // Grid row r and grid column r+1 both stand for faction r; faction 0 gets a column
                // header but no row, because row 0 holds the column headers.
                RowHeader rowHeader = new RowHeader( m_cFaction.Factions[row].Name );
                SourceGrid2.Cells.Real.ColumnHeader colHeader = new SourceGrid2.Cells.Real.ColumnHeader(m_cFaction.Factions[row].Name, SourceGrid2.VisualModels.Header.ColumnHeader, SourceGrid2.BehaviorModels.ColumnHeader.ResizeHeader);

                // row headers in 0th col
                if(row > 0)
                {
                    grid[row,0] =  rowHeader;
                }

                // col headers in top row
                grid[0,row+1] = colHeader;

                // fill in cells
                if( row > 0 )
                {
                    // Example with three factions: the grid is 3 rows by 4 columns, and rows 1 and
                    // 2 each get cells in columns 1 to 3 holding their standing toward factions 0,
                    // 1 and 2.
                    for (int col = 0; col < m_cFaction.Factions.Count; ++col) 
                    {
                        // Fill the cell with the standing value
                        Cell amount = new SourceGrid2.Cells.Real.Cell( m_cFaction.GetStanding( row, col ), typeof(int));
                        amount.Behaviors.Add( valueHandler );
                        grid[row,col+1] = amount;
                    }
                }
            }
        }

        /// <summary>
        /// Update the list view with the latest info from our faction data struct
        /// </summary>
        private void UpdateListView()
        {
            // Items are added in collection order, so list index, faction index and grid row
            // number all match.
            listViewFactions.Items.Clear();
            for( int row=0; row < m_cFaction.Factions.Count; row++ )
            {
                listViewFactions.Items.Add(m_cFaction.Factions[row].Name).Tag = m_cFaction.Factions[row];
            }
        }
        /// <summary>
        /// Select this faction
        /// </summary>
        /// <param name="iIndex">Index of faction to select (0 - n)</param>
        private void SelectFaction( int iIndex )
        {
            // Setting the selection raises SelectedIndexChanged, which loads this faction into the
            // property grid.
            listViewFactions.Items[iIndex].Selected = true;
        }

        /// <summary>
        /// Handle the user selecting a cell, and update the status bar and property view.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridControlStandings_CellSelected(object sender, SelectionChangeEventArgs e)
        {
            // Even for a multi-cell range, the faction of the range's first row is selected in the
            // list; the header row 0 is skipped.
            if( e.Range.RowsCount > 0 )
            {
                // if its not the default empty cell
                if( !e.Range.Start.Equals(Position.Empty))
                {
                    // if its not the row or column header contents
                    if (e.Range.Start.Row > 0 )
                    {
                        // Set proper faction as selected
                        SelectFaction(e.Range.Start.Row);
                    }
                }
            }

            // if only one cell is selected
            if(e.Range.RowsCount == 1 && e.Range.ColumnsCount == 1)
            {
                // if its not the row or the column header contents
                if (e.Range.Start.Row > 0 && e.Range.Start.Column > 0)
                {
                    // Column c maps to faction c-1 because column 0 holds the row headers.
                    int iStanding = m_cFaction.GetStanding( e.Range.Start.Row, e.Range.Start.Column-1 );

                    NWN2Faction LeftFaction = m_cFaction.Factions[e.Range.Start.Row];
                    NWN2Faction RightFaction = m_cFaction.Factions[e.Range.Start.Column-1];
                    // Picks one of three localized messages by range: a standing of 5 uses the
                    // first, 95 the second and 50 the third; each is formatted with the row and
                    // column faction names.
                    if(iStanding <= 10)
                    {
                        statusPanel1.Text = System.String.Format( OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2FactionViewer_gridControlStandings_CellSelected_statusPanel1"), LeftFaction.Name, RightFaction.Name );
                    }
                    else if( iStanding >= 90)
                    {
                        statusPanel1.Text = System.String.Format(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2FactionViewer_gridControlStandings_CellSelected_statusPanel12"), LeftFaction.Name, RightFaction.Name );
                    }
                    else
                    {
                        statusPanel1.Text = System.String.Format(OEILocalization.RMManager.GetString(this.GetType(), "ES_NWN2FactionViewer_gridControlStandings_CellSelected_statusPanel1_Text"), LeftFaction.Name, RightFaction.Name);
                    }
                    return;
                }
            }
            // Cleared whenever the selection is more than one cell or lands on a header.
            statusPanel1.Text = "";
        }

        private void listViewFactions_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The list allows only one selection, so at most one faction is shown; with none, the
            // property grid is emptied and removal is disabled.
            if(listViewFactions.SelectedItems.Count == 0)
            {
                propertyGridFaction.SelectedObjects = null;
                buttonRemoveFaction.Enabled = false;
                return;
            }
            
            object[] o = { listViewFactions.SelectedItems[0].Tag };
            propertyGridFaction.SelectedObjects = o;

            buttonRemoveFaction.Enabled = true;
        }

        private void propertyGridFaction_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            // A property change such as a renamed faction alters the grid headers and list text,
            // so both are rebuilt.
            UpdateSpreadsheet();
            UpdateListView();
        }

        void HandleCellEdited(object sender, PositionCancelEventArgs e )
        {
            e.Cell.GetValue( e.Position );

            // retrieve the new value
            try
            {
                // Reads the cell's display text as an integer; text that fails to parse throws,
                // the exception is swallowed, and the stored standing is left unchanged.
                int iVal = Int32.Parse(e.Cell.GetDisplayText( e.Position ));
                // Same mapping as the grid build: the row is the faction index and column minus
                // one is the other faction's index.
                m_cFaction.SetStanding( e.Position.Row, e.Position.Column-1, iVal );
            }
            catch(Exception )
            {

            }
        }        
        #endregion
        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2FactionViewer));
            this.panelBottom = new System.Windows.Forms.Panel();
            this.listViewFactions = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.splitterLeftRight = new System.Windows.Forms.Splitter();
            this.propertyGridFaction = new System.Windows.Forms.PropertyGrid();
            this.splitterTopBottom = new System.Windows.Forms.Splitter();
            this.toolBar2 = new TD.SandBar.ToolBar();
            this.buttonAddFaction = new TD.SandBar.ButtonItem();
            this.buttonRemoveFaction = new TD.SandBar.ButtonItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.statusBarControl1 = new Crownwood.DotNetMagic.Controls.StatusBarControl();
            this.statusPanel1 = new Crownwood.DotNetMagic.Controls.StatusPanel();
            this.panelBottom.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.listViewFactions);
            this.panelBottom.Controls.Add(this.splitterLeftRight);
            this.panelBottom.Controls.Add(this.propertyGridFaction);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // listViewFactions
            // 
            this.listViewFactions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            resources.ApplyResources(this.listViewFactions, "listViewFactions");
            this.listViewFactions.FullRowSelect = true;
            this.listViewFactions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewFactions.HideSelection = false;
            this.listViewFactions.MultiSelect = false;
            this.listViewFactions.Name = "listViewFactions";
            this.listViewFactions.UseCompatibleStateImageBehavior = false;
            this.listViewFactions.View = System.Windows.Forms.View.Details;
            this.listViewFactions.SelectedIndexChanged += new System.EventHandler(this.listViewFactions_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // splitterLeftRight
            // 
            resources.ApplyResources(this.splitterLeftRight, "splitterLeftRight");
            this.splitterLeftRight.Name = "splitterLeftRight";
            this.splitterLeftRight.TabStop = false;
            // 
            // propertyGridFaction
            // 
            resources.ApplyResources(this.propertyGridFaction, "propertyGridFaction");
            this.propertyGridFaction.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.propertyGridFaction.Name = "propertyGridFaction";
            this.propertyGridFaction.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGridFaction_PropertyValueChanged);
            // 
            // splitterTopBottom
            // 
            resources.ApplyResources(this.splitterTopBottom, "splitterTopBottom");
            this.splitterTopBottom.Name = "splitterTopBottom";
            this.splitterTopBottom.TabStop = false;
            // 
            // toolBar2
            // 
            this.toolBar2.Guid = new System.Guid("6561515a-3602-48f6-8aac-9871431d7855");
            this.toolBar2.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonAddFaction,
            this.buttonRemoveFaction});
            resources.ApplyResources(this.toolBar2, "toolBar2");
            this.toolBar2.Name = "toolBar2";
            // 
            // buttonAddFaction
            // 
            resources.ApplyResources(this.buttonAddFaction, "buttonAddFaction");
            this.buttonAddFaction.Activate += new System.EventHandler(this.buttonAddFaction_Activate);
            // 
            // buttonRemoveFaction
            // 
            this.buttonRemoveFaction.Enabled = false;
            resources.ApplyResources(this.buttonRemoveFaction, "buttonRemoveFaction");
            this.buttonRemoveFaction.Activate += new System.EventHandler(this.buttonRemoveFaction_Activate);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.statusBarControl1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // statusBarControl1
            // 
            resources.ApplyResources(this.statusBarControl1, "statusBarControl1");
            this.statusBarControl1.Name = "statusBarControl1";
            this.statusBarControl1.SizingGrip = false;
            this.statusBarControl1.StatusPanels.AddRange(new Crownwood.DotNetMagic.Controls.StatusPanel[] {
            this.statusPanel1});
            this.statusBarControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
            // 
            // statusPanel1
            // 
            resources.ApplyResources(this.statusPanel1, "statusPanel1");
            this.statusPanel1.AutoSizing = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.statusPanel1.Name = "statusPanel1";
            // 
            // NWN2FactionViewer
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.splitterTopBottom);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.toolBar2);
            this.Name = "NWN2FactionViewer";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.NWN2FactionViewer_Load);
            this.panelBottom.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        public Crownwood.DotNetMagic.Controls.TabPage TabPage;
        private System.Windows.Forms.Panel panel1;

        private DaltaVex.UI.SuperSourceGrid grid;
        /// <summary>
        /// The "add new faction" button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonAddFaction_Activate(object sender, System.EventArgs e)
        {            
            // New factions are never marked default, so the remove button can always delete them
            // later.
            bool bDefault = false;
            NWN2Faction cFaction = new NWN2Faction("Faction", bDefault);
            // The ID is the count before adding, so with four factions present the new one gets ID
            // 4.
            cFaction.ID = (uint)m_cFaction.Factions.Count;
            // Adding raises the collection's Inserted event, which rebuilds the grid and list; no
            // explicit refresh is needed here.
            m_cFaction.Factions.Add(cFaction);
        }
        /// <summary>
        /// The "remove faction" button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonRemoveFaction_Activate(object sender, System.EventArgs e)
        {            
            if( listViewFactions.SelectedItems.Count > 0)
            {
                NWN2Faction cFaction = listViewFactions.SelectedItems[0].Tag as NWN2Faction;
                // Default factions are kept; removing any other one raises Removed, which rebuilds
                // the views.
                if( !cFaction.Default )
                    m_cFaction.Factions.Remove(cFaction);
            }
        }


        private TD.SandBar.ButtonItem buttonAddFaction;
        private TD.SandBar.ButtonItem buttonRemoveFaction;
        private Crownwood.DotNetMagic.Controls.StatusBarControl statusBarControl1;
        private Crownwood.DotNetMagic.Controls.StatusPanel statusPanel1;
    }
}
