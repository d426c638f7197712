/*
 * Modal dialog for editing the items of an IList that the caller assigns to List before showing
 * it. On load each element becomes a list-view row holding its index and ToString text, with the
 * element itself in Tag, and selected rows are handed to the property grid for editing. Add,
 * remove and move act on the list view and List together, so row order and list order stay the
 * same and the number column can be rebuilt from row positions.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace DaltaVex.UI
{
	public class TORMERENCollectionEditorForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.ListView listViewValues;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.Button buttonDown;
		private System.Windows.Forms.PropertyGrid propertyGrid;
		private System.Windows.Forms.Button buttonUp;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Changed in place by every add, remove and move; the form keeps no separate copy.
		/// </summary>
		private IList m_cList;

		public IList List
		{ 
			get {return m_cList;}
			set {m_cList = value;}
		}

		public TORMERENCollectionEditorForm()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing ) {
				if( components != null ) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TORMERENCollectionEditorForm));
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.listViewValues = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.buttonUp = new System.Windows.Forms.Button();
			this.buttonDown = new System.Windows.Forms.Button();
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Name = "buttonOK";
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			// 
			// listViewValues
			// 
			resources.ApplyResources(this.listViewValues, "listViewValues");
			this.listViewValues.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							  this.columnHeader1,
																							  this.columnHeader2});
			this.listViewValues.FullRowSelect = true;
			this.listViewValues.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewValues.HideSelection = false;
			this.listViewValues.Name = "listViewValues";
			this.listViewValues.UseCompatibleStateImageBehavior = false;
			this.listViewValues.View = System.Windows.Forms.View.Details;
			this.listViewValues.SelectedIndexChanged += new System.EventHandler(this.listViewValues_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// columnHeader2
			// 
			resources.ApplyResources(this.columnHeader2, "columnHeader2");
			// 
			// buttonAdd
			// 
			resources.ApplyResources(this.buttonAdd, "buttonAdd");
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonRemove
			// 
			resources.ApplyResources(this.buttonRemove, "buttonRemove");
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// buttonUp
			// 
			resources.ApplyResources(this.buttonUp, "buttonUp");
			this.buttonUp.Name = "buttonUp";
			this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
			// 
			// buttonDown
			// 
			resources.ApplyResources(this.buttonDown, "buttonDown");
			this.buttonDown.Name = "buttonDown";
			this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
			// 
			// propertyGrid
			// 
			resources.ApplyResources(this.propertyGrid, "propertyGrid");
			this.propertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
			// 
			// TORMERENCollectionEditorForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.propertyGrid);
			this.Controls.Add(this.buttonDown);
			this.Controls.Add(this.buttonUp);
			this.Controls.Add(this.buttonRemove);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.listViewValues);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Name = "TORMERENCollectionEditorForm";
			this.Load += new System.EventHandler(this.TORMERENCollectionEditorForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handlers
		private void TORMERENCollectionEditorForm_Load(object sender, System.EventArgs e)
		{
			listViewValues.Items.Clear();
			int i = 0;

			// List has to be set before the form loads.
			foreach( object value in List ) {
				ListViewItem item = listViewValues.Items.Add( i.ToString() );
				i++;
				item.SubItems.Add( value.ToString() );
				item.Tag = value;
			}
		}

		private void listViewValues_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// With nothing selected the grid is cleared and Remove disabled; the grid takes
			// several objects at once when several rows are selected.
			if( listViewValues.SelectedItems.Count == 0 ) {
				propertyGrid.SelectedObjects = null;
				buttonRemove.Enabled = false;
				return;
			}

			object[] values = new object[listViewValues.SelectedItems.Count];

			for( int i = 0; i < listViewValues.SelectedItems.Count; i++ ) {
				ListViewItem item = listViewValues.SelectedItems[i];
				values[i] = item.Tag;
			}

			propertyGrid.SelectedObjects = values;
			buttonRemove.Enabled = true;
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{

			// The element type comes from OEICollectionTypeAttribute on the list type,
			// inherited ones included. The first attribute whose constructor exists and returns
			// non-null wins; if none does, Add does nothing.
			object[] typeAttribs = List.GetType().GetCustomAttributes( typeof(DaltaVex.Utils.OEICollectionTypeAttribute), true );
			object cNew = null;

			if( typeAttribs != null ) {
				foreach( DaltaVex.Utils.OEICollectionTypeAttribute cTypeAttrib in typeAttribs ) {
					System.Reflection.ConstructorInfo cConst = null;

					if( cTypeAttrib.ConstructorParamTypes == null ) {
						cConst = cTypeAttrib.CollectionType.GetConstructor( Type.EmptyTypes );
					}
					else {
						cConst = cTypeAttrib.CollectionType.GetConstructor( cTypeAttrib.ConstructorParamTypes );
					}

					if( cConst != null ) {
						cNew = cConst.Invoke( cTypeAttrib.ConstructorParams );
						if( cNew != null ) {
							break;
						}
					}
				}
			}

			if( cNew == null ) {
				return;
			}
			
			// The new element goes to the end of List, so its row label is the row count before
			// adding: with three rows it is labelled 3.
			this.List.Add( cNew );

			ListViewItem cItem = listViewValues.Items.Add( listViewValues.Items.Count.ToString() );
			cItem.Tag = cNew;
			cItem.SubItems.Add( cNew.ToString() );

			// make only this guy selected
			foreach( ListViewItem cCheckItem in listViewValues.Items ) {
				cCheckItem.Selected = ( (object)cCheckItem == (object)cItem );
			}
		}

		private void buttonRemove_Click(object sender, System.EventArgs e)
		{
			// Selected rows are copied out first because removing rows changes SelectedItems while
			// it would be walked.
			ListViewItem[] selectedItems = new ListViewItem[listViewValues.SelectedItems.Count];

			for( int i = 0; i < listViewValues.SelectedItems.Count; i++ ) {
				ListViewItem item = listViewValues.SelectedItems[i];
				selectedItems[i] = item;
			}

			foreach( ListViewItem item in selectedItems ) {
				listViewValues.Items.Remove( item );
				// IList.Remove drops the first element equal to the tag.
				List.Remove( item.Tag );
			}
		}

		private void propertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			// A property edit can change an element's ToString text, so every row is refreshed,
			// then the grid is rebound to the current selection.
			foreach( ListViewItem item in listViewValues.Items ) {
				item.SubItems[1].Text = item.Tag.ToString();
			}
			listViewValues_SelectedIndexChanged( s, e );
		}

		private void buttonUp_Click(object sender, System.EventArgs e)
		{
			SlideSelectedItems( -1 );		
		}

		private void buttonDown_Click(object sender, System.EventArgs e)
		{
			SlideSelectedItems(1);
		}
		#endregion

		/// <summary>
		/// Moves every selected row one place up (-1) or down (1) in both the list view and List;
		/// if any selected row would pass either end, nothing moves. Rows nearest the moving edge
		/// go first: moving rows 1 and 2 up puts 1 at 0, then 2 at 1; moving them down among four
		/// rows puts 2 at 3, then 1 at 2, so no row lands where another selected row has yet to
		/// leave.
		/// </summary>
		private void SlideSelectedItems( int iDirection ) {
			if( listViewValues.SelectedItems.Count == 0 ) {
				return;
			}

			listViewValues.BeginUpdate();

			try {

				int[] indices = new int[listViewValues.SelectedItems.Count];
				ListViewItem[] items = new ListViewItem[listViewValues.SelectedItems.Count];
	
				// make sure we aren't affected by seleciton order
				if( iDirection <= 0 ) {
					for( int i = 0; i < listViewValues.SelectedItems.Count; i++ ) {
						indices[i] = (items[i] = listViewValues.SelectedItems[i]).Index + iDirection;
						// make sure we are still OK
						if( indices[i] < 0 || indices[i] >= listViewValues.Items.Count ) {
							// Returning here skips every move, and the finally block still ends
							// the update.
							return;
						}
					}
				}
				else {
					for( int i = 0; i < listViewValues.SelectedItems.Count; i++ ) {
						indices[i] = (items[i] = listViewValues.SelectedItems[listViewValues.SelectedItems.Count-1-i]).Index + iDirection;
						// make sure we are still OK
						if( indices[i] < 0 || indices[i] >= listViewValues.Items.Count ) {
							return;
						}
					}
				}


				// do the stuff
				for( int i = 0; i < items.Length; i++ ) {
					// Removing and then inserting at the target index works in both directions:
					// moving row 2 down in four rows removes it, and inserting at 3 in the shorter
					// list still leaves it at 3.
					listViewValues.Items.Remove( items[i] );
					List.Remove( items[i].Tag );

					listViewValues.Items.Insert( indices[i], items[i] );
					List.Insert( indices[i], items[i].Tag );
				}
				// update item numbers
				for( int i = 0; i < listViewValues.Items.Count; i++ ) {
					// Moved rows keep their old labels, so every row is renumbered from its
					// position.
					listViewValues.Items[i].SubItems[0].Text = i.ToString();
				}
			}
			finally {
				listViewValues.EndUpdate();
			}


		}
	}
}
