using DaltaVex.UI;
using DaltaVex.Utils;
using System;
using System.Windows.Forms;

namespace DaltaVex.UI
{
    /// <summary>
    /// A list control for property changes.
    /// </summary>
    public class PropertyChangesListControl : UserControl
    {
        /// <summary>
        /// The backing assignment for the ChangeList property.
        /// </summary>
        private TORMERENGenericCollectionWithEvents<PropertyChangeTuple> m_cChanges = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private ListView listView;
        private ColumnHeader columnProperty;
        private ColumnHeader columnOldValue;
        private ColumnHeader columnNewValue;

        /// <summary>
        /// Gets or sets the list of changes for this control. Setting this property will refresh the list control
        /// contents.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public TORMERENGenericCollectionWithEvents<PropertyChangeTuple> ChangeList
        {
            get
            {
                return m_cChanges;
            }
            set
            {
                // Detach from the old collection first so its later edits no longer reach this
                // list. A null value leaves the control with nothing subscribed.
                RemoveEventHandlers();
                m_cChanges = value;
                listView.Items.Clear();
                if (m_cChanges != null)
                {
                    int iIndex = 0;
                    foreach (PropertyChangeTuple cChange in m_cChanges)
                    {
                        HandleChangeInserted(m_cChanges, iIndex++, cChange);
                    }
                }
                AddEventHandlers();
            }
        }

        /// <summary>
        /// Gets or sets a list of the selected items. If setting, the rest of the items will be unselected.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public TORMERENGenericCollectionWithEvents<PropertyChangeTuple> SelectedChanges
        {
            get
            {
                // Built fresh on each read, so adding to or removing from the returned collection
                // does not change the selection in the list.
                TORMERENGenericCollectionWithEvents<PropertyChangeTuple> cImageList =
                    new TORMERENGenericCollectionWithEvents<PropertyChangeTuple>();

                foreach (ListViewItem cItem in listView.Items)
                {
                    if (cItem.Selected)
                    {
                        // Tag holds the PropertyChangeTuple the row was built from; it is set when
                        // the row is inserted.
                        cImageList.Add(cItem.Tag as PropertyChangeTuple);
                    }
                }

                return cImageList;
            }
            set
            {
                // Every row is visited: rows whose tuple is in the given collection become
                // selected and all others are deselected. The value must not be null.
                foreach (ListViewItem cItem in listView.Items)
                {
                    cItem.Selected = value.Contains(cItem.Tag as PropertyChangeTuple);
                }
            }
        }

        /// <summary>
        /// Event handler signifying the list's KeyDown event has occurred.
        /// </summary>
        public event KeyEventHandler KeyDown;

        /// <summary>
        /// Event handler signifying the list's KeyUp event has occurred.
        /// </summary>
        public event KeyEventHandler KeyUp;

        /// <summary>
        /// Event handler signifying the list's KeyPress event has occurred.
        /// </summary>
        public event KeyPressEventHandler KeyPress; 

        /// <summary>
        /// Creates a new PropertyChangesListControl.
        /// </summary>
        public PropertyChangesListControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds event handlers for list modification.
        /// </summary>
        private void AddEventHandlers()
        {
            // With no collection assigned there is nothing to watch, so this is a no-op on null.
            if (m_cChanges != null)
            {
                m_cChanges.Inserted += HandleChangeInserted;
                m_cChanges.Removed += HandleChangeRemoved;
                m_cChanges.Cleared += HandleChangesCleared;
            }
        }

        /// <summary>
        /// Removes event handlers for list modification.
        /// </summary>
        private void RemoveEventHandlers()
        {
            if (m_cChanges != null)
            {
                m_cChanges.Inserted -= HandleChangeInserted;
                m_cChanges.Removed -= HandleChangeRemoved;
                m_cChanges.Cleared -= HandleChangesCleared;
            }
        }

        /// <summary>
        /// Handles a change added to the list.
        /// </summary>
        /// <param name="cCollection">The changes collection.</param>
        /// <param name="iIndex">The index of the changes.</param>
        /// <param name="cValue">The new changes.</param>
        private void HandleChangeInserted(TORMERENGenericCollectionWithEvents<PropertyChangeTuple> cCollection, int iIndex, PropertyChangeTuple cValue)
        {
            try
            {
                // EndUpdate sits in the finally block so a failure while building the row does not
                // leave list redraw suspended.
                listView.BeginUpdate();
                // Null old or new values show as empty cells instead of failing in ToString.
                ListViewItem cNewItem = new ListViewItem(new string[] {cValue.PropertyName,
                    cValue.OldValue != null ? cValue.OldValue.ToString() : string.Empty,
                    cValue.NewValue != null ?cValue.NewValue.ToString() : string.Empty});

                cNewItem.Tag = cValue;
                listView.Items.Insert(iIndex, cNewItem);
            }
            finally
            {
                listView.EndUpdate();
            }
        }

        /// <summary>
        /// Handles a change removed from the list.
        /// </summary>
        /// <param name="cCollection">The changes collection.</param>
        /// <param name="iIndex">The index of the changes.</param>
        /// <param name="cValue">The old changes.</param>
        private void HandleChangeRemoved(TORMERENGenericCollectionWithEvents<PropertyChangeTuple> cCollection, int iIndex, PropertyChangeTuple cValue)
        {
            try
            {
                listView.BeginUpdate();
                // Rows are removed by the collection's index, so row order has to match collection
                // order for the right row to go.
                listView.Items.RemoveAt(iIndex);
            }
            finally
            {
                listView.EndUpdate();
            }
        }

        /// <summary>
        /// Handles the list cleared by clearing the list items.
        /// </summary>
        /// <param name="cCollection">The list collection which has been cleared.</param>
        private void HandleChangesCleared(TORMERENGenericCollectionWithEvents<PropertyChangeTuple> cCollection)
        {
            listView.Items.Clear();
        }

        /// <summary>
        /// Handles the listview's KeyDown event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event args.</param>
        private void listView_KeyDown(object sender, KeyEventArgs e)
        {
            // Re-raised with this control as sender, so subscribers see the widget rather than the
            // inner ListView.
            if (KeyDown != null)
            {
                KeyDown(this, e);
            }
        }

        /// <summary>
        /// Handles the listview's KeyUp event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event args.</param>
        private void listView_KeyUp(object sender, KeyEventArgs e)
        {
            if (KeyUp != null)
            {
                KeyUp(this, e);
            }
        }

        /// <summary>
        /// Handles the listview's KeyPress event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event args.</param>
        private void listView_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (KeyPress != null)
            {
                KeyPress(this, e);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyChangesListControl));
            listView = new ListView();
            columnProperty = new ColumnHeader();
            columnOldValue = new ColumnHeader();
            columnNewValue = new ColumnHeader();
            SuspendLayout();
            // 
            // listView
            // 
            listView.Columns.AddRange(new ColumnHeader[] { columnProperty, columnOldValue, columnNewValue });
            resources.ApplyResources(listView, "listView");
            listView.Name = "listView";
            listView.UseCompatibleStateImageBehavior = false;
            listView.View = View.Details;
            listView.KeyDown += listView_KeyDown;
            listView.KeyPress += listView_KeyPress;
            listView.KeyUp += listView_KeyUp;
            // 
            // columnProperty
            // 
            resources.ApplyResources(columnProperty, "columnProperty");
            // 
            // columnOldValue
            // 
            resources.ApplyResources(columnOldValue, "columnOldValue");
            // 
            // columnNewValue
            // 
            resources.ApplyResources(columnNewValue, "columnNewValue");
            // 
            // PropertyChangesListControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(listView);
            Name = "PropertyChangesListControl";
            ResumeLayout(false);
        }
    }
}
