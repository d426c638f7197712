using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using GlacialComponents.Controls.GlacialTreeList;
using DaltaVex.Effects;
using DaltaVex.IO;
using DaltaVex.Utils;

namespace DaltaVex.UI
{
	/// <summary>
	/// Mirrors Groups in a two-level tree: top-level nodes are groups, their children are events,
	/// and each node's Tag holds the object it shows.
	/// </summary>
	public class SEFGroupTreeControl : UserControl, IClipboardSupport
	{
		private GlacialTreeList		treeList;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private bool m_bLoaded;

		/// <summary>
		/// Handlers are attached to this collection only after Load; until then the tree stays
		/// empty.
		/// </summary>
		private SEFGroupCollection m_cGroups = new SEFGroupCollection();

		public event EventHandler SelectionChanged;

		public bool CanCut
		{
			get
			{
				// Can cut if there's something in the selection
				return ( Selection.Length > 0 );
			}
		}

		public bool CanCopy
		{
			get
			{
				// Can copy if there's something in the selection
				return ( Selection.Length > 0 );
			}
		}

		public bool CanPaste
		{
			get
			{
				// See if there's any data on the clipboard
				IDataObject	cDataObject = Clipboard.GetDataObject();
				// Only data stored under this control's own format name counts as pasteable.
				if ( !cDataObject.GetDataPresent( ClipboardFormat.Name, false ) )
				{
					return false;
				}

				// If there's data, get it as a list and make sure it's there
				string[]		asFormats = cDataObject.GetFormats();
				ArrayList		arData = cDataObject.GetData( ClipboardFormat.Name ) as ArrayList;
				if ( arData == null )
				{
					return false;
				}

				// First try to find a group in the selection
				SEFGroup	cTargetGroup = null;
				object[]	aoSelection = Selection;

				// The target is the first selected group, otherwise the parent of the first
				// selected event, matching the choice Paste makes.
				foreach ( Object oSelected in aoSelection )
				{
					if ( oSelected is SEFGroup )
					{
						cTargetGroup = oSelected as SEFGroup;
						break;
					}
				}

				// If there was no group in the selection, fall back to an event's parent group
				if ( cTargetGroup == null )
				{
					foreach ( Object oSelected in aoSelection )
					{
						if ( oSelected is SEFEvent )
						{
							cTargetGroup = ( oSelected as SEFEvent ).Parent;
							break;
						}
					}
				}

				// Now check the clipboard objects
				foreach ( Object oObject in arData )
				{
					// An event can only be pasted if there's a target group
					if ( ( oObject is SEFEvent ) && ( cTargetGroup == null ) )
					{
						return false;
					}
				}

				// Nothing failed, so return true
				return true;
			}
		}

		public SEFGroupTreeControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Remove event handlers
			RemoveEventHandlers();

			// Clean up components
			if( disposing && ( components != null ) )
			{
				components.Dispose();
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
			GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn1 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
			this.treeList = new GlacialComponents.Controls.GlacialTreeList.GlacialTreeList();
			this.SuspendLayout();
			// 
			// gtlColumn1
			// 
			gtlColumn1.ImageIndex = -1;
			gtlColumn1.Name = "Name";
			gtlColumn1.Text = "Name";
			gtlColumn1.Width = 300;
			this.treeList.Columns.AddRange(new GlacialComponents.Controls.GlacialTreeList.GTLColumn[] {
            gtlColumn1});
			// 
			// treeList
			// 
			this.treeList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeList.HotTrackingColor = System.Drawing.SystemColors.HotTrack;
			this.treeList.Location = new System.Drawing.Point(0, 0);
			this.treeList.MultiSelect = true;
			this.treeList.Name = "treeList";
			this.treeList.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.treeList.SelectionColor = System.Drawing.SystemColors.Highlight;
			this.treeList.Size = new System.Drawing.Size(568, 432);
			this.treeList.UnfocusedSelectionColor = System.Drawing.SystemColors.Highlight;
			this.treeList.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.treeList_AfterSelect);
			// 
			// SEFGroupTreeControl
			// 
			this.Controls.Add(this.treeList);
			this.Name = "SEFGroupTreeControl";
			this.Size = new System.Drawing.Size(568, 432);
			this.Load += new System.EventHandler(this.SEFGroupTreeControl_Load);
			this.ResumeLayout(false);

		}
		#endregion

		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public SEFGroupCollection Groups
		{
			get
			{
				return m_cGroups;
			}
			set
			{
				// Remove existing event handlers
				RemoveEventHandlers();

				// Set the new group
				m_cGroups = value;

				// Add new event handlers
				if ( m_bLoaded )
				{
					AddEventHandlers();
					RebuildTreeList();
				}
			}
		}

		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public object[] Selection
		{
			get
			{
				// Get array of selection from tree
				object[]	aoSelected = new object[ treeList.SelectedNodes.Count ];

				for ( int iIndex = 0; iIndex < aoSelected.Length; iIndex++ )
				{
					aoSelected[ iIndex ] = ( treeList.SelectedNodes[ iIndex ] as GTLTreeNode ).Tag;
				}

				return aoSelected;
			}
			set
			{
				try
				{
					treeList.BeginUpdate();

					// Reset selection in the tree
					treeList.ClearSelection();
					// Objects with no node in the tree are skipped without error.
					foreach ( Object oObject in value )
					{
						GTLTreeNode cNode = GetNodeForObject( oObject );
						if ( cNode != null )
						{
							cNode.Selected = true;
						}
					}
				}
				finally
				{
					treeList.EndUpdate();
				}
			}
		}

		[Browsable( false )]
		private static DataFormats.Format ClipboardFormat
		{
			get
			{
				// Uses the full type name as the format, so data from other sources never matches.
				return DataFormats.GetFormat( typeof( SEFGroupTreeControl ).FullName );
			}
		}

		public void  Cut()
		{
			// Copy everything first
			Copy();

			// Then delete everything from the collections
			object[] aoSelected = Selection;
			foreach ( object oObject in aoSelected )
			{
				// Handle group or event
				SEFGroup	cGroup = oObject as SEFGroup;
				SEFEvent	cEvent = oObject as SEFEvent;

				if ( cGroup != null )
				{
					lock ( Groups.SyncRoot )
					{
						Groups.Remove( cGroup );
					}
				}

				if ( cEvent != null )
				{
					// Removes from the event's own parent, whether or not that group is also being
					// cut.
					lock ( cEvent.Parent.Events.SyncRoot )
					{
						cEvent.Parent.Events.Remove( cEvent );
					}
				}
			}
		}

		public void Copy()
		{
			// Get selected groups and events
			object[] aoSelected = Selection;

			// Build collection of selected groups
			SEFGroupCollection cGroups = new SEFGroupCollection();
			foreach ( object oObject in aoSelected )
			{
				SEFGroup cGroup = oObject as SEFGroup;
				if ( cGroup != null )
				{
					cGroups.Add( cGroup );
				}
			}

			// Build collection of selected events
			SEFEventCollection cEvents = new SEFEventCollection();
			// Events whose parent group is also selected are skipped, since the group already
			// carries them.
			foreach ( object oObject in aoSelected )
			{
				SEFEvent cEvent = oObject as SEFEvent;
				if ( ( cEvent != null ) && !cGroups.Contains( cEvent.Parent ) )
				{
					cEvents.Add( cEvent );
				}
			}

			// Put them all in a group together
			ArrayList	arTogether = new ArrayList();
			// Groups are placed before events in the clipboard list.
			foreach ( SEFGroup cGroup in cGroups )
			{
				arTogether.Add( cGroup );
			}
			foreach ( SEFEvent cEvent in cEvents )
			{
				arTogether.Add( cEvent );
			}

			// Create a data object containing the data
			DataObject	cDataObject = new DataObject();

			// Clone the collection - cloning should clone all event children too
			CommonUtils.SerializationClone( arTogether );

			// Use class name as clipboard format
			cDataObject.SetData( ClipboardFormat.Name, arTogether );

			// Put it on the clipboard...
			Clipboard.SetDataObject( cDataObject, true );
		}

		public void Paste()
		{
			// Try to get data in proper data format
			IDataObject	cDataObject = Clipboard.GetDataObject();
			if ( !cDataObject.GetDataPresent( ClipboardFormat.Name ) )
			{
				return;
			}

			// Pasting a clone gives new instances on every paste, separate from both the clipboard
			// data and the source objects.
			ArrayList	arTemp = CommonUtils.SerializationClone( cDataObject.GetData( ClipboardFormat.Name ) ) as ArrayList;

			// Paste to a group or its event
			SEFGroup	cTargetGroup = null;

			// See if there are any groups in the selection
			object[] aoSelection = Selection;
			foreach ( Object oSelected in aoSelection )
			{
				if ( oSelected is SEFGroup )
				{
					cTargetGroup = oSelected as SEFGroup;
					break;
				}
			}

			// If not then try to find an event in the selection
			if ( cTargetGroup == null )
			{
				foreach ( Object oSelected in aoSelection )
				{
					if ( oSelected is SEFEvent )
					{
						cTargetGroup = ( oSelected as SEFEvent ).Parent;
						break;
					}
				}
			}

			// Go through all objects
			foreach ( Object oObject in arTemp )
			{
				// Handle group
				SEFGroup	cGroup = oObject as SEFGroup;
				// Groups are appended to the end of Groups, whatever the selection.
				if ( cGroup != null )
				{
					// Always add to the tree
					lock ( Groups.SyncRoot )
					{
						Groups.Add( cGroup );
					}
					continue;
				}

				// Handle event
				SEFEvent	cEvent = oObject as SEFEvent;
				// Events with no target group are dropped.
				if ( ( cEvent != null ) && ( cTargetGroup != null ) )
				{
					lock ( cTargetGroup.Events.SyncRoot )
					{
						cTargetGroup.Events.Add( cEvent );
					}
					continue;
				}
			}
		}

		private void SEFGroupTreeControl_Load(object sender, EventArgs e)
		{
			m_bLoaded = true;

			// Add event handlers
			if ( !CommonUtils.DesignMode )
			{
				// Handlers and tree are skipped in design mode, but m_bLoaded is still set, so a
				// later Groups assignment hooks up.
				AddEventHandlers();
				RebuildTreeList();
			}
		}

		private void AddEventHandlers()
		{
			if ( Groups == null )
			{
				return;
			}

			// Groups collection
			Groups.Inserted		+= new OEICollectionWithEvents.ChangeHandler( HandleGroupInserted );
			Groups.Removed		+= new OEICollectionWithEvents.ChangeHandler( HandleGroupRemoved );
			Groups.Clearing		+= new OEICollectionWithEvents.ClearHandler( HandleGroupsClearing );

			// Groups themselves
			foreach ( SEFGroup cGroup in Groups )
			{
				AddEventHandlersForGroup( cGroup );
			}
		}

		private void RemoveEventHandlers()
		{
			if ( Groups == null )
			{
				return;
			}

			// Groups collection
			Groups.Inserted		-= new OEICollectionWithEvents.ChangeHandler( HandleGroupInserted );
			Groups.Removed		-= new OEICollectionWithEvents.ChangeHandler( HandleGroupRemoved );
			Groups.Clearing		-= new OEICollectionWithEvents.ClearHandler( HandleGroupsClearing );

			// Groups themselves
			foreach ( SEFGroup cGroup in Groups )
			{
				RemoveEventHandlersForGroup( cGroup );
			}
		}

		private void AddEventHandlersForGroup( SEFGroup cGroup )
		{
			cGroup.Events.Inserted	+= new OEICollectionWithEvents.ChangeHandler( HandleEventInserted );
			cGroup.Events.Removed	+= new OEICollectionWithEvents.ChangeHandler( HandleEventRemoved );
			cGroup.Events.Clearing	+= new OEICollectionWithEvents.ClearHandler( HandleEventsClearing );
		}

		private void RemoveEventHandlersForGroup( SEFGroup cGroup )
		{
			cGroup.Events.Inserted	-= new OEICollectionWithEvents.ChangeHandler( HandleEventInserted );
			cGroup.Events.Removed	-= new OEICollectionWithEvents.ChangeHandler( HandleEventRemoved );
			cGroup.Events.Clearing	-= new OEICollectionWithEvents.ClearHandler( HandleEventsClearing );
		}

		/// <summary>
		/// Relies on top-level node order matching Groups order, since index is used directly as
		/// the tree position.
		/// </summary>
		private void HandleGroupInserted( OEICollectionWithEvents cList, int index, object oValue )
		{
			try
			{
				treeList.BeginUpdate();

				SEFGroup	cGroup = ( oValue as SEFGroup );

				// Insert a new node into the tree at the designated location
				GTLTreeNode	cNode = new GTLTreeNode();
				treeList.Nodes.Insert( index, cNode );

				// Populate node
				PopulateNodeForGroup( cNode, cGroup );

				// Add event handlers
				AddEventHandlersForGroup( cGroup );
			}
			finally
			{
				treeList.EndUpdate();
			}
		}

		private void HandleGroupRemoved( OEICollectionWithEvents cList, int index, object oValue )
		{
			try
			{
				treeList.BeginUpdate();

				SEFGroup	cGroup = ( oValue as SEFGroup );

				// Remove the node from the tree
				treeList.Nodes.RemoveAt( index );

				// Remove event handlers
				RemoveEventHandlersForGroup( cGroup );
			}
			finally
			{
				treeList.EndUpdate();
			}
		}

		private void HandleGroupsClearing( OEICollectionWithEvents cList )
		{
			try
			{
				treeList.BeginUpdate();

				// Remove all the event handlers on all the groups, they're going to get thrown away forever
				foreach ( SEFGroup cGroup in Groups )
				{
					RemoveEventHandlersForGroup( cGroup );
				}

				// Clear the tree list out
				treeList.Nodes.Clear();
			}
			finally
			{
				treeList.EndUpdate();
			}
		}

		/// <summary>
		/// cList.Tag must be the owning SEFGroup, and that group must already have a node; the
		/// event index is used as the child position.
		/// </summary>
		private void HandleEventInserted( OEICollectionWithEvents cList, int index, object oValue )
		{
			try
			{
				treeList.BeginUpdate();

				// Get the group from the event collection, use that to find the node
				SEFGroup		cGroup = ( cList.Tag as SEFGroup );
				GTLTreeNode		cGroupNode = GetNodeForGroup( cGroup );

				// Create a new node
				GTLTreeNode		cNode = new GTLTreeNode();
				cGroupNode.Nodes.Insert( index, cNode );

				// Populate node
				RefreshNodeForEvent( cNode, ( oValue as SEFEvent ) );
			}
			finally
			{
				treeList.EndUpdate();
			}
		}

		private void HandleEventRemoved( OEICollectionWithEvents cList, int index, object oValue )
		{
			try
			{
				treeList.BeginUpdate();

				// Get the group from the event collection, use that to find the node
				SEFGroup		cGroup = ( cList.Tag as SEFGroup );
				GTLTreeNode		cGroupNode = GetNodeForGroup( cGroup );

				// Find the node with that value
				GTLTreeNode		cNode = null;
				// Matches by reference, not by index; if no node is found, nothing is removed.
				foreach ( GTLTreeNode cTemp in cGroupNode.Nodes )
				{
					if ( cTemp.Tag == oValue )
					{
						cNode = cTemp;
						break;
					}
				}

				// Delete it from the collection
				if ( cNode != null )
				{
					cGroupNode.Nodes.Remove( cNode );
				}
			}
			finally
			{
				treeList.EndUpdate();
			}
		}

		private void HandleEventsClearing( OEICollectionWithEvents cList )
		{
			try
			{
				treeList.BeginUpdate();

				// Get the group from the event collection, use that to find the node
				SEFGroup		cGroup = ( cList.Tag as SEFGroup );
				GTLTreeNode		cGroupNode = GetNodeForGroup( cGroup );

				// Clear the entire thing out
				cGroupNode.Nodes.Clear();
			}
			finally
			{
				treeList.EndUpdate();
			}
		}

		/// <summary>
		/// Only top-level nodes are searched, so an event never matches here.
		/// </summary>
		private GTLTreeNode GetNodeForGroup( SEFGroup cGroup )
		{
			// Go through parent nodes only
			foreach ( GTLTreeNode cTemp in treeList.Nodes )
			{
				if ( cTemp.Tag == cGroup )
				{
					return cTemp;
				}
			}

			return null;
		}

		private GTLTreeNode GetNodeForObject( object oValue )
		{
			return GetNodeForObject( oValue, treeList.Nodes );
		}

		/// <summary>
		/// Depth-first search by reference; returns the first match or null.
		/// </summary>
		private GTLTreeNode GetNodeForObject( object oValue, GTLTreeNodeCollection cSearch )
		{
			// Search the nodes and their children
			foreach ( GTLTreeNode cTemp in cSearch )
			{
				if ( cTemp.Tag == oValue )
				{
					return cTemp;
				}

				if ( cTemp.Nodes.Count > 0 )
				{
					GTLTreeNode cRecurse = GetNodeForObject( oValue, cTemp.Nodes );
					if ( cRecurse != null )
					{
						return cRecurse;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Updates text and tags of existing nodes only; it neither adds nor removes nodes, and
		/// groups without a node are skipped.
		/// </summary>
		public void RefreshTreeList()
		{
			try
			{
				treeList.BeginUpdate();

				// Go through all the groups
				foreach ( SEFGroup cGroup in Groups )
				{
					// This will produce an error if we try to refresh an orphaned group
					GTLTreeNode cGroupNode = GetNodeForGroup( cGroup );
					if( cGroupNode != null )
					{
						// Refresh group and its nodes
						RefreshNodeForGroup( cGroupNode, cGroup );
							
						// Go through all events
						foreach ( SEFEvent cEvent in cGroup.Events )
						{
							GTLTreeNode cNode = GetNodeForObject( cEvent );
							if ( cNode != null )
							{
								RefreshNodeForEvent( cNode, cEvent );
							}
						}
					}
				}
			}
			finally
			{
				treeList.EndUpdate();
			}
		}

		private void RebuildTreeList()
		{
			// Populate tree list from group list
			try
			{
				treeList.BeginUpdate();

				// Clear tree list
				treeList.Nodes.Clear();

				// Handle null
				if ( Groups == null )
					return;

				// Go through all groups
				foreach ( SEFGroup cGroup in Groups )
				{
					// Create a node for each group
					GTLTreeNode cNode = new GTLTreeNode();
					treeList.Nodes.Add( cNode );
					PopulateNodeForGroup( cNode, cGroup );
				}
			}
			finally
			{
				treeList.EndUpdate();
			}
		}

		private void RefreshNodeForGroup( GTLTreeNode cNode, SEFGroup cGroup )
		{
			cNode.Tag = cGroup;
			cNode.Text = cGroup.Name;
		}

		private void PopulateNodeForGroup( GTLTreeNode cNode, SEFGroup cGroup )
		{
			// Set up group node
			RefreshNodeForGroup( cNode, cGroup );

			// Process all events 
			foreach( SEFEvent cEvent in cGroup.Events )
			{
				// Create a node for it
				GTLTreeNode	cEventNode = new GTLTreeNode();
				RefreshNodeForEvent( cEventNode, cEvent );
				cNode.Nodes.Add( cEventNode );
			}
		}

		private void RefreshNodeForEvent( GTLTreeNode cNode, SEFEvent cEvent )
		{
			// Set text
			cNode.Text = cEvent.Name;

			// Store the event in the tag
			cNode.Tag = cEvent;
		}

		private void treeList_AfterSelect( object sender, GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventArgs eArgs )
		{
			if ( SelectionChanged != null )
				SelectionChanged( this, EventArgs.Empty );
		}
	}
}
