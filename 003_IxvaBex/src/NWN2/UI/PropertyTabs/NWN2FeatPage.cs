/*
 * Lists the valid feats from the rules in a tree list and lets the user tick which ones the single
 * selected creature template has. Selection, filter and visibility changes go through
 * RepopulateList, which rebuilds the rows from the rules with every tick cleared. They then go
 * through UpdateForSelection, which picks UpdateForTemplate or UpdateForNone to set the ticks and
 * button states. A tick by the user reaches AddFeat or RemoveFeat on the template, and the bulk
 * buttons edit the template and then refresh the same way. No handler acts until Load has set
 * m_bLoaded, and m_bIsPopulated and m_bControlsInitialized let later calls skip a rebuild.
 */
using System;
using System.Windows.Forms;

using DaltaVex.IO.TalkTable;
using DaltaVex.IO.TwoDA;
using DaltaVex.Utils;

using OEILocalization;
using IxvaBex.NWN2.Rules;
using IxvaBex.NWN2.Views;
using IxvaBex.NWN2.Data.Templates;

using GlacialComponents.Controls.GlacialTreeList;

namespace IxvaBex.NWN2.UI.PropertyTabs
{
	public partial class NWN2FeatPage : UserControl, INWN2PropertyPage
	{
		/// <summary>
		/// Count is only the loop bound in InitializeControls, so it is never added to the combo
		/// box; the box offers None, Assigned and Unassigned.
		/// </summary>
		public enum AssignmentFilter : int
		{
			None = 0,
			Assigned,
			Unassigned,
			Count

		};

		/// <summary>
		/// GetColumnName turns each value into the column Name set in the designer, and that string
		/// is the key for Columns and SubItems.
		/// </summary>
		private enum FeatColumn
		{
			ID = 0,
			Name,
			Category,
			Assigned

		};

		private NWN2PropertyGrid pOwningGrid = null;
		public NWN2PropertyGrid OwningPropertyGrid
		{
			get { return pOwningGrid; }
			set { pOwningGrid = value; }
		}

		private object[] m_oSelectedObjects = null;
		public object[] SelectedObjects
		{
			get { return m_oSelectedObjects; }
			set
			{
				// A null previous selection counts as unchanged, so the first selection clears
				// nothing; arrays compare by reference, so a new array holding the same objects
				// still counts as a change.
				bool bChanged = ( m_oSelectedObjects != null && !m_oSelectedObjects.Equals( value ) );
				m_oSelectedObjects = value;

				// Before Load the value is only stored, and the VisibleChanged handler applies it
				// once the page is loaded and shown.
				if ( m_bLoaded )
				{
					if ( bChanged && Visible)
					{
						// Clears the ticks of the previous template so they do not linger while
						// the new one is applied.
						UpdateForNone();
					}

					UpdateForSelection();
				}
			}
		}

		/// <summary>
		/// Set by UpdateForSelection: true only when exactly one creature template is selected.
		/// </summary>
		private bool m_bIsTabVisible = false;
		public bool IsTabVisible
		{
			get { return m_bIsTabVisible; }
			set { m_bIsTabVisible = value; }
		}

		/// <summary>
		/// Always false and the setter is ignored, because each edit goes straight into the
		/// template.
		/// </summary>
		public bool NeedsSaving
		{
			get { return false; }
			set { }
		}

		/// <summary>
		/// Set once by InitializeControls, after which that method returns at once.
		/// </summary>
		private bool m_bControlsInitialized = false;
		/// <summary>
		/// False while the rows are missing or stale; UpdateForNone and UpdateForTemplate rebuild
		/// when it is false.
		/// </summary>
		private bool m_bIsPopulated = false;
		/// <summary>
		/// Set only by the Load handler outside design mode, and checked by every event handler.
		/// </summary>
		private bool m_bLoaded = false;
		private bool m_bReadOnly = false;
		[System.ComponentModel.Browsable( false )]
		public bool ReadOnly
		{
			get { return m_bReadOnly; }
			set
			{
				// After load, the new value takes effect on the next UpdateForSelection, which
				// enables controls only if IsTabVisible && !m_bReadOnly.
				m_bReadOnly = value;
				if ( !m_bLoaded )
				{
					//If our controls haven't been re-generated since we got dumped, propper set the states
					SetEnabledState( !m_bReadOnly );
				}
				// When we do come back for the full control update the flag should already be set
			}
		}

		public NWN2FeatPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region INWN2PropertyPage Members

		public void PageGotFocus()
		{
		}

		public void PageLostFocus()
		{
		}

		/// <summary>
		/// Calls InitializeControls, which does nothing once m_bControlsInitialized is set.
		/// </summary>
		public void StringRefsUpdated()
		{
			InitializeControls();
		}

		public void ShutdownGraphics()
		{

		}
		#endregion

		/// <summary>
		/// chkAddPrereqs and the assignment box are left alone here; UpdateForNone and
		/// UpdateForTemplate set them.
		/// </summary>
		private void SetEnabledState( bool bEnable )
		{
			btnAddGrantedClass.Enabled = bEnable;
			btnAddGrantedRace.Enabled = bEnable;
			btnRemoveAll.Enabled = bEnable;
			gbFilters.Enabled = bEnable;
			gtlFeatList.Enabled = bEnable;
		}

		/// <summary>
		/// Returns null when nothing is selected, when more than one object is selected, or when
		/// the one object is not a creature template.
		/// </summary>
		private IxvaBex.NWN2.Data.Templates.NWN2CreatureTemplate GetSelectedTemplate()
		{
			if ( m_oSelectedObjects != null && m_oSelectedObjects.Length == 1 )
			{
				return ( m_oSelectedObjects[0] as IxvaBex.NWN2.Data.Templates.NWN2CreatureTemplate );
			}

			return null;
		}

		private string GetColumnName( FeatColumn eColumn )
		{
			switch ( eColumn )
			{
				case FeatColumn.ID:			return "ID";
				case FeatColumn.Name:		return "Name";
				case FeatColumn.Category:	return "Category";
				case FeatColumn.Assigned:	return "Assigned";

				default:					return "ERROR";
			}
		}

		/// <summary>
		/// Both combo boxes are disabled while they are filled, so their SelectedIndexChanged
		/// handlers, which require Enabled, skip the rebuild.
		/// </summary>
		private bool InitializeControls()
		{
			// All we really need to do is clear and rebuild the lists, but that would cause some flashing 
			// as we would have to then toggle the enabled states.

			if ( m_bControlsInitialized )
			{
				return true;
			}

			cbFilterCategory.Items.Clear();
			cbFilterCategory.Enabled = false;
			// FEAT_CATEGORY_INVALID is the "no category" entry: DoesFeatPassFilter skips the
			// category test for it.
			cbFilterCategory.Items.Add( FEAT_CATEGORY.FEAT_CATEGORY_INVALID );
			for ( int nCategory = 1; nCategory < 15; ++nCategory )
			{
				FEAT_CATEGORY eCategory = (FEAT_CATEGORY)nCategory;
				cbFilterCategory.Items.Add( eCategory );
			}
			cbFilterCategory.SelectedItem = FEAT_CATEGORY.FEAT_CATEGORY_INVALID;	// Select default without generating events

			cbFilterAssigned.Items.Clear();
			cbFilterAssigned.Enabled = false;
			for ( int nFilter = (int)AssignmentFilter.None; nFilter < (int)AssignmentFilter.Count; ++nFilter )
			{
				AssignmentFilter eFilter = (AssignmentFilter)nFilter;
				cbFilterAssigned.Items.Add( eFilter );
			}
			cbFilterAssigned.SelectedItem = AssignmentFilter.None;					// Select default without generating events

			cbFilterCategory.Enabled = true;
			cbFilterAssigned.Enabled = true;

			ResizeListColumns();

			m_bControlsInitialized = true;
			return m_bControlsInitialized;
		}

		/// <summary>
		/// Falls back to FEAT_CATEGORY_INVALID, meaning no category filter, when nothing usable is
		/// selected.
		/// </summary>
		public FEAT_CATEGORY FilterCategory
		{
			get
			{
				if ( cbFilterCategory.SelectedItem != null && cbFilterCategory.SelectedItem is FEAT_CATEGORY )
				{
					return ( (FEAT_CATEGORY)cbFilterCategory.SelectedItem );
				}

				return FEAT_CATEGORY.FEAT_CATEGORY_INVALID;
			}

			set
			{
				// Setting it after load raises SelectedIndexChanged, which rebuilds the list if
				// the box is enabled.
				cbFilterCategory.SelectedItem = value;
			}
		}

		public string FilterString
		{
			get
			{
				return tbFilterText.Text;
			}
			set
			{
				tbFilterText.Text = value;
			}
		}

		/// <summary>
		/// Falls back to None, meaning no assignment filter, when nothing usable is selected.
		/// </summary>
		public AssignmentFilter FilterAssignment
		{
			get
			{
				if ( cbFilterAssigned.SelectedItem != null && cbFilterAssigned.SelectedItem is AssignmentFilter )
				{
					return ( (AssignmentFilter)cbFilterAssigned.SelectedItem );
				}

				return AssignmentFilter.None;
			}

			set
			{
				cbFilterAssigned.SelectedItem = value;
			}
		}

		/// <summary>
		/// Tests run in order: null or invalid feats fail, then category, then assignment, then
		/// name. The first failure returns false.
		/// </summary>
		private bool DoesFeatPassFilter( CNWFeat cFeat, FEAT_CATEGORY eCategory, string strName, AssignmentFilter eAssignment )
		{
			if ( cFeat == null )
			{
				return false;
			}

			if ( cFeat.GetIsValidFeat() == NWN2RulesLib.FALSE )
			{
				return false;
			}

			if ( eCategory != FEAT_CATEGORY.FEAT_CATEGORY_INVALID && eCategory != cFeat.GetFeatCategory() )
			{
				return false;
			}

			// With no single template selected, the assignment filter is ignored and every feat
			// passes it.
			if ( eAssignment != AssignmentFilter.None )
			{
				NWN2CreatureTemplate cTemplate = GetSelectedTemplate();
				if ( cTemplate != null )
				{
					switch ( eAssignment )
					{
						case AssignmentFilter.Assigned:
							{
								if ( cTemplate.HasFeat( cFeat.GetFeatID() ) == false )
								{
									return false;
								}
								break;
							}
						case AssignmentFilter.Unassigned:
							{
								if ( cTemplate.HasFeat( cFeat.GetFeatID() ) == true )
								{
									return false;
								}
								break;
							}
					}
				}
			}

			// Case-insensitive substring match: a filter of "att" keeps a feat named "Power
			// Attack". A feat whose talk-table name is null or empty passes the name test.
			if ( strName.Length > 0 )
			{
				string strCheck = TalkTable.Instance[(uint)cFeat.GetName()].String;
				if ( strCheck != null && strCheck.Length > 0 )
				{
					if ( strCheck.ToLower().IndexOf( strName.ToLower() ) == -1 )
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// The flag is cleared first, so if the rebuild throws it stays false and the next update
		/// retries.
		/// </summary>
		private bool RepopulateList()
		{
			m_bIsPopulated = false;
			if ( !InitializeControls() )
			{
				return false;
			}

			try
			{
				gtlFeatList.BeginUpdate();
				// Every row starts over here, so callers must reapply the ticks afterwards.
				gtlFeatList.Nodes.Clear();

				CNWRules pRules = NWN2RulesMgr.GetRules();
				NWN2CreatureTemplate cTemplate = GetSelectedTemplate();
				FEAT_CATEGORY eCategory = FilterCategory;
				string strNameFilter = FilterString;
				AssignmentFilter eAssignment = FilterAssignment;

				int nNumFeats = pRules.GetNumFeats();
				// The index is a ushort because the row Tags store it that way.
				for ( ushort nFeat = 0; nFeat < nNumFeats; ++nFeat )
				{
					CNWFeat cFeat = pRules.GetFeat( nFeat );
					if ( DoesFeatPassFilter( cFeat, eCategory, strNameFilter, eAssignment ) )
					{
						GTLTreeNode cNode = new GlacialComponents.Controls.GlacialTreeList.GTLTreeNode();
						gtlFeatList.Nodes.Add( cNode );
						//This call replaces our single Expando column with a new column for every GTL column we have in args.gtlGTL
						CommonUtils.CreateSubItemsForTreeItem( cNode, gtlFeatList );

						// This reference supplies both the node text and the Name column.
						TwoDAReference eFeatReference = new TwoDAReference( "feat", "FEAT", true, nFeat );

						cNode.Text = eFeatReference.ToString();
						// Tags must stay boxed ushorts: UpdateAssignedRowsForTemplate and
						// gtlFeatList_AfterCheck unbox them with a (ushort) cast.
						cNode.Tag = nFeat;
						cNode.SubItems[GetColumnName( FeatColumn.ID )].Text = nFeat.ToString();
						cNode.SubItems[GetColumnName( FeatColumn.Name )].Text = eFeatReference.ToString();
						// Every row starts unticked; UpdateAssignedRowsForTemplate sets the real
						// state afterwards.
						cNode.SubItems[GetColumnName( FeatColumn.Assigned )].Checked = false;
						cNode.SubItems[GetColumnName( FeatColumn.Assigned )].Tag = nFeat;

						uint nFeatCategory = cFeat.GetFeatCategoryStrRef();
						string strFeatCategoryName = TalkTable.Instance[nFeatCategory].String;
						cNode.SubItems[GetColumnName( FeatColumn.Category )].Text = strFeatCategoryName;
					}
				}

				m_bIsPopulated = true;
			}
			finally
			{
				// EndUpdate runs even when the rebuild throws, so the list never stays frozen.
				gtlFeatList.EndUpdate();
			}

			return m_bIsPopulated;
		}

		private void ClearAssignedRows()
		{
			// The list is disabled while unticking so that gtlFeatList_AfterCheck, which returns
			// on a disabled list, does not remove feats from the template.
			gtlFeatList.Enabled = false;
			int nCnt = gtlFeatList.Nodes.Count;
			for ( int i = 0; i < nCnt; ++i )
			{
				GTLSubItem cSubItem = gtlFeatList.Nodes[i].SubItems[GetColumnName( FeatColumn.Assigned )];
				if ( cSubItem != null )
				{
					cSubItem.Checked = false;
				}
			}
			gtlFeatList.Enabled = true;
		}

		private void UpdateAssignedRowsForTemplate( NWN2CreatureTemplate cTemplate )
		{
			if ( cTemplate == null )
			{
				return;
			}

			try
			{
				// Disabled for the same reason as in ClearAssignedRows; the finally block
				// re-enables it even if reading the stats throws.
				gtlFeatList.Enabled = false;
				using ( NWN2_CreatureStatsCore cStats = cTemplate.GetStatsCore() )
				{
					int nCnt = gtlFeatList.Nodes.Count;
					for ( int i = 0; i < nCnt; ++i )
					{
						GTLTreeNode cNode = gtlFeatList.Nodes[i];
						if ( cNode != null )
						{
							GTLSubItem cSubItem = cNode.SubItems[GetColumnName( FeatColumn.Assigned )];
							if ( cSubItem != null )
							{
								// Reads the ushort feat index stored by RepopulateList and asks
								// the stats core whether the creature has it.
								ushort nFeat = (ushort)cSubItem.Tag;
								bool bAssigned = cStats.HasFeat( nFeat, NWN2RulesLib.FALSE ) == NWN2RulesLib.TRUE;
								cSubItem.Checked = bAssigned;
							}
						}
					}
				}
			}
			finally
			{
				gtlFeatList.Enabled = true;
			}
		}

		private void UpdateForSelection()
		{
			// If the rules are not initialized, only SetEnabledState runs, using the earlier
			// IsTabVisible.
			if ( NWN2RulesMgr.Initialized )
			{
				NWN2CreatureTemplate cTemplate = GetSelectedTemplate();
				if ( cTemplate == null )
				{
					IsTabVisible = false;
					// If we are visible, and our selection is currently not valid, clear the display
					if ( Visible )
					{
						// No other tab has being able to handle this selection, so just clear the tab and return
						UpdateForNone();
					}
					// Else just bail as we don't care about anything when we're not visible
				}
				else
				{
					IsTabVisible = true;
					if ( Visible )
					{
						UpdateForTemplate( cTemplate );
					}
				}
			}
			SetEnabledState( IsTabVisible && !m_bReadOnly );
		}

		/// <summary>
		/// Shows the list with no ticks and disables the controls that need a template.
		/// </summary>
		private void UpdateForNone()
		{
			if ( !m_bIsPopulated )
			{
				RepopulateList();
			}

			ClearAssignedRows();

			btnRemoveAll.Enabled = false;
			chkAddPrereqs.Enabled = false;
			btnAddGrantedRace.Enabled = false;
			btnAddGrantedClass.Enabled = false;
			// Disabled before the reset so cbFilterAssigned_SelectedIndexChanged, which requires
			// Enabled, ignores it.
			cbFilterAssigned.Enabled = false;
			bool bFilterWasActive = FilterAssignment != AssignmentFilter.None;
			cbFilterAssigned.SelectedItem = AssignmentFilter.None;										// Default unassigned state, does not generate events
			// An Assigned or Unassigned filter means nothing without a template, so the rows it
			// hid are brought back.
			if ( bFilterWasActive )
			{
				RepopulateList();
			}
		}

		/// <summary>
		/// Ensures rows exist, sets the ticks from the template and enables its editing controls.
		/// </summary>
		private void UpdateForTemplate( NWN2CreatureTemplate cTemplate )
		{
			if ( cTemplate == null)
			{
				return;
			}

			if ( !m_bIsPopulated )
			{
				RepopulateList();
			}

			UpdateAssignedRowsForTemplate( cTemplate );

			btnRemoveAll.Enabled = true;
			chkAddPrereqs.Enabled = true;
			btnAddGrantedRace.Enabled = true;
			btnAddGrantedClass.Enabled = true;
			cbFilterAssigned.Enabled = true;
		}

		/// <summary>
		/// With AutoAddPrereqs set, AddFeat may add more feats, so all rows are re-ticked instead
		/// of just the clicked one.
		/// </summary>
		private void SetFeatAssignmentForSelected( ushort nFeatID, bool bAssigned )
		{
			IxvaBex.NWN2.Data.Templates.NWN2CreatureTemplate cTemplate = GetSelectedTemplate();
			if ( cTemplate == null)
			{
				return;
			}

			if ( bAssigned )
			{
				cTemplate.AddFeat( nFeatID, AutoAddPrereqs );
			}
			else
			{
				cTemplate.RemoveFeat( nFeatID );
			}

			// Under an assignment filter the changed feat may no longer pass it, so the rows are
			// rebuilt before the ticks.
			if ( FilterAssignment != AssignmentFilter.None )
			{
				RepopulateList();
			}

			UpdateForTemplate( cTemplate );
		}

		private void RemoveAllFeatsFromSelected()
		{
			IxvaBex.NWN2.Data.Templates.NWN2CreatureTemplate cTemplate = GetSelectedTemplate();
			if ( cTemplate == null )
			{
				return;
			}

			string strMsg = RMManager.GetString( this.GetType(), "ES_NWN2FeatPage_RemoveAllFeats_Message" );
			string strCaption = RMManager.GetString( this.GetType(), "ES_Generic_MessageBox_Caption" );
			// The default button is No, so pressing Enter keeps the feats.
			if ( MessageBox.Show( this, strMsg, strCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2 ) == DialogResult.Yes )
			{
				// Clears the template's Feats collection directly, and the refresh below matches
				// the list to it.
				cTemplate.Feats.Clear();
				if ( FilterAssignment != AssignmentFilter.None )
				{
					RepopulateList();
				}
				UpdateForTemplate( cTemplate );
			}
		}

		/// <summary>
		/// Passes the flags to the template's AddGrantedFeats; the race button sends (true, false)
		/// and the class button (false, true).
		/// </summary>
		private void AddClassRaceFeatsToSelected( bool bGrantRace, bool bGrantClass )
		{
			IxvaBex.NWN2.Data.Templates.NWN2CreatureTemplate cTemplate = GetSelectedTemplate();
			if ( cTemplate != null )
			{
				cTemplate.AddGrantedFeats( bGrantRace, bGrantClass );
				if ( FilterAssignment != AssignmentFilter.None )
				{
					RepopulateList();
				}
				UpdateForTemplate( cTemplate );
			}
		}

		/// <summary>
		/// ID and Assigned keep their width; Name and Category share the rest. Example: width 500,
		/// ID 60, Assigned 60+10=70 leave 370; less a 17-pixel scroll bar that is 353, so both
		/// columns get 176.
		/// </summary>
		private void ResizeListColumns()
		{
			int nTotalWidth = gtlFeatList.Width;
			GTLColumn cIDCol = gtlFeatList.Columns[GetColumnName( FeatColumn.ID )];
			GTLColumn cNameCol = gtlFeatList.Columns[GetColumnName( FeatColumn.Name )];
			GTLColumn cCategoryCol = gtlFeatList.Columns[GetColumnName( FeatColumn.Category )];
			GTLColumn cAssignedCol = gtlFeatList.Columns[GetColumnName( FeatColumn.Assigned )];

			if ( cIDCol != null && cNameCol != null && cCategoryCol != null && cAssignedCol != null )
			{
				int nResizableWidth = nTotalWidth;
				int nIDWidth = cIDCol.Width;
				int nAssignedWidth = cAssignedCol.Width + 10;
				nResizableWidth -= ( nIDWidth + nAssignedWidth );

				// Slightly hacky - we can't ask the control whether Vertical ScrollBars are visible because
				// they don't actually appear until right as we draw. So the gtlFeatList is going to be naught
				// but a flippin liar if it asks, and we will have to border cap relative to the assigned widths.

				nResizableWidth -= SystemInformation.VerticalScrollBarWidth;
				// At 50 pixels or less the columns keep their current widths.
				if ( nResizableWidth > 50 )
				{
					cNameCol.Width = nResizableWidth / 2;
					cCategoryCol.Width = nResizableWidth / 2;
				}
			}
		}

		/// <summary>
		/// Rebuilds with the new category, then UpdateForSelection reapplies the ticks that
		/// RepopulateList cleared.
		/// </summary>
		private void cbFilterCategory_SelectedIndexChanged( object sender, EventArgs e )
		{
			if ( !CommonUtils.DesignMode && m_bLoaded && Visible && sender == cbFilterCategory &&
				cbFilterCategory.Enabled && gtlFeatList.Enabled )
			{
				RepopulateList();
				UpdateForSelection();
			}
		}

		/// <summary>
		/// Each keystroke rebuilds the whole list with the new name filter and then reapplies the
		/// ticks.
		/// </summary>
		private void tbFilterText_TextChanged( object sender, EventArgs e )
		{
			if ( !CommonUtils.DesignMode && m_bLoaded && Visible && gtlFeatList.Enabled &&
				sender == tbFilterText && tbFilterText.Enabled )
			{
				RepopulateList();
				UpdateForSelection();
			}
		}

		private void btnRemoveAll_Click( object sender, EventArgs e )
		{
			if ( !CommonUtils.DesignMode && m_bLoaded && Visible && sender == btnRemoveAll && btnRemoveAll.Enabled )
			{
				RemoveAllFeatsFromSelected();
			}
		}

		/// <summary>
		/// The handler needs Enabled, so InitializeControls and UpdateForNone can change the box
		/// without a rebuild.
		/// </summary>
		private void cbFilterAssigned_SelectedIndexChanged( object sender, EventArgs e )
		{
			if ( !CommonUtils.DesignMode && m_bLoaded && Visible && sender == cbFilterAssigned && cbFilterAssigned.Enabled )
			{
				RepopulateList();
				UpdateForSelection();
			}
		}

		/// <summary>
		/// Rows are rebuilt each time the page is shown, because selections and filters that
		/// changed while hidden only updated the stored state.
		/// </summary>
		private void NWN2FeatPage_VisibleChanged( object sender, EventArgs e )
		{
			if ( !CommonUtils.DesignMode && m_bLoaded && Visible )
			{
				RepopulateList();
				UpdateForSelection();
			}
		}

		/// <summary>
		/// AfterCheck also fires for ticks set by code; those happen while the list is disabled, so
		/// the Enabled guard drops them.
		/// </summary>
		private void gtlFeatList_AfterCheck( object source, GTLEventArgs args )
		{
			if ( CommonUtils.DesignMode || !m_bLoaded || !Visible || !gtlFeatList.Enabled || args == null )
			{
				return;
			}

			GTLTreeNode node = args.TreeNode;
			if ( node != null )
			{
				GTLSubItem cSubItem = node.SubItems[GetColumnName( FeatColumn.Assigned )];
				if ( cSubItem != null )
				{
					ushort nFeat = (ushort)cSubItem.Tag;
					// The new tick state decides whether the feat is added or removed.
					bool bAssigned = cSubItem.Checked;
					SetFeatAssignmentForSelected( nFeat, bAssigned );
				}
			}
		}

		/// <summary>
		/// Skipped while the list is disabled, so a resize during a tick refresh waits until the
		/// next one.
		/// </summary>
		private void gtlFeatList_Resize( object sender, EventArgs e )
		{
			if ( !CommonUtils.DesignMode && m_bLoaded && Visible && gtlFeatList.Enabled )
			{
				ResizeListColumns();
			}
		}

		private void btnAddGrantedRace_Click( object sender, EventArgs e )
		{
			if ( !CommonUtils.DesignMode && m_bLoaded && Visible && sender == btnAddGrantedRace && btnAddGrantedRace.Enabled )
			{
				AddClassRaceFeatsToSelected( true, false );
			}
		}

		private void btnAddGrantedClass_Click( object sender, EventArgs e )
		{
			if ( !CommonUtils.DesignMode && m_bLoaded && Visible && sender == btnAddGrantedClass && btnAddGrantedClass.Enabled )
			{
				AddClassRaceFeatsToSelected( false, true );
			}
		}

		/// <summary>
		/// Until this runs, SelectedObjects only stores its value and every event handler returns
		/// without acting.
		/// </summary>
		private void NWN2FeatPage_Load( object sender, EventArgs e )
		{
			if ( !CommonUtils.DesignMode )
			{
				m_bLoaded = true;
			}
		}

		/// <summary>
		/// The check box starts checked in the designer, so by default AddFeat also adds
		/// prerequisites.
		/// </summary>
		public bool AutoAddPrereqs 
		{
			get { return chkAddPrereqs.Checked; }
			set { chkAddPrereqs.Checked = value; }
		}
	}
}
