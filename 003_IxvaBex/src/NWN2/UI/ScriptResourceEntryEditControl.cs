/*
 * Drop-down picker that lists resource entries, filters them by the text typed above the list, and
 * shows an optional previewer and an Open button below it. Callers fill it through Items, which
 * rebuilds the list at once, and read or preset the choice through SelectedResource. Typing
 * restarts a 500 ms timer whose tick rebuilds the list, so filtering waits for a pause in typing.
 * Double-click or Return raises ResourceSelected. Selection changes feed the previewer and enable
 * Open, and size or location changes resize the previewer area and shift the control back onto its
 * screen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using OEILocalization;
using DaltaVex.IO;
using DaltaVex.UI;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.UI
{
    public partial class ScriptResourceEntryEditControl : UserControl
    {
        /// <summary>
        /// Optional previewer whose control is hosted in panelPreview; null means no preview and no
        /// previewer resizing.
        /// </summary>
        private DaltaVex.Utils.IResourcePreviewer m_cPreviewer = null;
        /// <summary>
        /// Full unfiltered source list; RefreshListViewFromFilter reads it on each rebuild and
        /// never changes it.
        /// </summary>
        private TORMERENGenericCollectionWithEvents<IResourceEntry> m_cItems = null;
        /// <summary>
        /// Share of the control's height given to the previewer panel, e.g. 0.4 of 388 pixels gives
        /// 155.
        /// </summary>
        private float m_fPreviewerSizePercentage = 0.4f;
        /// <summary>
        /// Set while FixBounds moves the control, so the LocationChanged and SizeChanged raised by
        /// that move do not re-enter it.
        /// </summary>
        private bool m_bFixingBounds = false;
        /// <summary>
        /// Guards timerFilter_Tick against starting a second refresh while one is still running.
        /// </summary>
        private bool m_bRunningSearch = false;

        /// <summary>
        /// Write-only; assigning a collection rebuilds the visible rows at once using the current
        /// filter text.
        /// </summary>
        public TORMERENGenericCollectionWithEvents<IResourceEntry> Items
        {
            set
            {
                m_cItems = value;

                // Reading Handle forces the list box's window handle to be created before rows are
                // added and selected.
                IntPtr handle = listBoxItems.Handle;
                RefreshListViewFromFilter();
            }
        }

        /// <summary>
        /// Reads the first selected row's entry; with several rows selected only the first counts,
        /// and the "(None)" row or an empty selection both give null.
        /// </summary>
        public IResourceEntry SelectedResource
        {
            get
            {
                if (listBoxItems.SelectedItems.Count > 0)
                {
                    return (listBoxItems.SelectedItems[0] as ListBoxItem).Tag;
                }

                return null;
            }
            set
            {
                ListBoxItem itemToSelect = null;

                // Rows are matched by Equals on their entry; the "(None)" row is skipped because
                // its Tag is null, so a null or unlisted value clears the selection.
                foreach(ListBoxItem item in listBoxItems.Items)
                {
                    if (item.Tag != null && item.Tag.Equals(value))
                    {
                        itemToSelect = item;
                        break;
                    }
                }

                listBoxItems.SelectedItem = itemToSelect;
                // Open is enabled only while a real entry, not "(None)", is selected.
                buttonOpen.Enabled = (SelectedResource != null);
            }
        }

        /// <summary>
        /// Swaps the hosted preview control: the old one leaves panelPreview, the new one is docked
        /// to fill, pointed at the current selection, and the panel is resized.
        /// </summary>
        public IResourcePreviewer Previewer
        {
            set
            {
                if (m_cPreviewer != null)
                {
                    panelPreview.Controls.Remove(m_cPreviewer.PreviewControl);
                }

                m_cPreviewer = value;

                if (m_cPreviewer != null)
                {
                    panelPreview.Controls.Add(m_cPreviewer.PreviewControl);
                    m_cPreviewer.PreviewControl.Dock = DockStyle.Fill;
                    m_cPreviewer.PreviewTarget = SelectedResource;
                    // Docked controls are laid out from the back of the z-order forward, so
                    // bringing the fill control to the front lets it take only the space left
                    // below the top-docked Open button.
                    m_cPreviewer.PreviewControl.BringToFront();
                }

                ResetPreviewerSize();
            }
            get
            {
                return m_cPreviewer;
            }
        }

        /// <summary>
        /// Setting it resizes the previewer panel immediately; no range is enforced on the value.
        /// </summary>
        public float PreviewerSizePercentage
        {
            set
            {
                m_fPreviewerSizePercentage = value;
                ResetPreviewerSize();
            }
            get
            {
                return m_fPreviewerSizePercentage;
            }
        }

        /// <summary>
        /// Raised on list double-click or Return in the filter box; the drop-down editor closes
        /// itself on it.
        /// </summary>
        public event EventHandler ResourceSelected;

        public ScriptResourceEntryEditControl()
        {
            InitializeComponent();
        }

        private void listView_DoubleClick(object sender, EventArgs e)
        {
            if (ResourceSelected != null)
            { 
                ResourceSelected(this, e);
            }
        }

        private void ResourceEntryEditControl_Enter(object sender, EventArgs e)
        {
            if(listBoxItems.SelectedItems.Count > 0)
            {
                listBoxItems.TopIndex = listBoxItems.Items.IndexOf(listBoxItems.SelectedItems[0]);
            }
        }

        private void textBoxResource_TextChanged(object sender, EventArgs e)
        {
            // Enabling and then restarting the timer resets its 500 ms countdown on each
            // keystroke, so the list is rebuilt only once typing pauses.
            timerFilter.Enabled = true;
            timerFilter.Stop();
            timerFilter.Start();
        }

        /// <summary>
        /// List row: Text is the displayed ResRef, returned by ToString for both the list box and
        /// DrawItem, and Tag is the entry, null for the "(None)" row.
        /// </summary>
        internal class ListBoxItem
        {
            public IResourceEntry Tag;
            public string Text = "";

            public ListBoxItem()
            {

            }

            public ListBoxItem(string sTextValue)
            {
                Text = sTextValue;
            }

            public override string ToString()
            {
                return Text;
            }
        }

        /// <summary>
        /// Orders rows: the null-tag "(None)" row first, then workspace entries, then the rest,
        /// each group by Text with culture-aware string comparison.
        /// </summary>
        internal class ItemComparer : IComparer<ListBoxItem>
        {
            public int Compare(ListBoxItem x, ListBoxItem y)
            {
                if (x.Tag == null && y.Tag == null)
                {
                    return 0;
                }

                if (y.Tag == null)
                {
                    return 1;
                }

                if (x.Tag == null)
                {
                    return -1;
                }
                            
                // An entry counts as workspace when its Repository is a DirectoryResourceEntry and
                // the entry, read as a DirectoryResourceEntry, has the module's repository.
                bool isXWorkspace = x.Tag.Repository is DirectoryResourceEntry && IxvaBexMainForm.App.Module.Repository == (x.Tag as DirectoryResourceEntry).Repository;
                bool isYWorkspace = y.Tag.Repository is DirectoryResourceEntry && IxvaBexMainForm.App.Module.Repository == (y.Tag as DirectoryResourceEntry).Repository;

                if (isXWorkspace && isYWorkspace )
                {
                    return x.Text.CompareTo(y.Text);
                }

                if (isXWorkspace)
                {
                    return -1;
                }

                if (isYWorkspace)
                {
                    return 1;
                }
            
                return x.Text.CompareTo(y.Text);
            }
        }

        private void textBoxResource_KeyUp(object sender, KeyEventArgs e)
        {
            // Return in the filter box confirms the current selection the same way a double-click
            // does, and the key is marked handled.
            if (e.KeyCode == Keys.Return)
            {
                if (ResourceSelected != null)
                {
                    ResourceSelected(this, EventArgs.Empty);
                }

                e.Handled = true;
            }
        }

        private void listView_ItemActivate(object sender, EventArgs e)
        {
            if (ResourceSelected != null)
            {
                ResourceSelected(this, EventArgs.Empty);
            }
        }

        private void ResourceEntryEditControl_LocationChanged(object sender, EventArgs e)
        {
            // Any move re-checks the control against its screen, unless FixBounds itself caused
            // the move.
            if (!m_bFixingBounds)
            {
                FixBounds();
            }
        }

        private void ResourceEntryEditControl_SizeChanged(object sender, EventArgs e)
        {
            if (!m_bFixingBounds)
            {
                // The previewer share is rescaled to the new height before the bounds are
                // corrected.
                ResetPreviewerSize();

                FixBounds();
            }
        }

        /// <summary>
        /// Shifts the control, without resizing it, so its bounds fall inside the screen that holds
        /// its Location. Example: screen right edge 1920 and control right edge 2000 give x reduced
        /// by 80; a top edge at -30 on a screen starting at 0 gives y increased by 30.
        /// </summary>
        private void FixBounds()
        {
            try
            {
                m_bFixingBounds = true;

                Screen currentScreen = Screen.FromPoint(Location);
                if (!currentScreen.Bounds.Contains(Bounds))
                {
                    int x = this.Bounds.X;
                    int y = this.Bounds.Y;

                    if (this.Bounds.Right > currentScreen.Bounds.Right)
                    {
                        x -= (this.Bounds.Right - currentScreen.Bounds.Right);
                    }

                    if (this.Bounds.Left < currentScreen.Bounds.Left)
                    {
                        x += (currentScreen.Bounds.Left - this.Bounds.Left);
                    }

                    if (this.Bounds.Top < currentScreen.Bounds.Top)
                    {
                        y += (currentScreen.Bounds.Top - this.Bounds.Top);
                    }

                    if (this.Bounds.Bottom > currentScreen.Bounds.Bottom)
                    {
                        y -= (this.Bounds.Bottom - currentScreen.Bounds.Bottom);
                    }

                    this.Bounds = new Rectangle(new Point(x, y), this.Bounds.Size);
                }
            }
            finally
            {
                // Cleared in finally so an exception from Screen or Bounds cannot leave later
                // moves and resizes ignored.
                m_bFixingBounds = false;
            }
        }

        /// <summary>
        /// Rebuilds the visible rows from m_cItems and the filter text, then restores selection:
        /// rows whose name equals the filter are selected, or failing that the row whose entry
        /// equals the one selected before.
        /// </summary>
        private void RefreshListViewFromFilter()
        {
            using (new OEIWaitCursor())
            {
                ListBoxItem selectedItem = null;
                List<ListBoxItem> itemsToShow = new List<ListBoxItem>();
                List<ListBoxItem> itemsToSelect = new List<ListBoxItem>();

                if (listBoxItems.SelectedItems.Count > 0)
                {
                    // Remembered before the rows are replaced, because the rebuilt rows are new
                    // objects and are matched back by Tag.
                    selectedItem = (ListBoxItem)listBoxItems.SelectedItems[0];
                }

                // Add This Item First
                 ListBoxItem defaultItem = new ListBoxItem(RMManager.GetString(typeof(ResourceEntryEditControl),"ES_Generic_NoneWithParens"));
                // The "(None)" row is added on every rebuild and lets the user pick no resource.
                defaultItem.Tag = null;
                itemsToShow.Add(defaultItem);

                // Loop Through All The Entries And Mark Them To Be Included In The View
                foreach (IResourceEntry entry in m_cItems)
                {
                    // IndexOf here is case-sensitive, so only ResRefs containing the typed text
                    // with the same case pass; e.g. filter "abc" keeps "xabcx" and "abc" but drops
                    // "ABC".
                    if (textBoxResource.Text != String.Empty && entry.ResRef.Value.IndexOf(textBoxResource.Text) < 0)
                    {
                     }
                     else
                     {
                        ListBoxItem item = new ListBoxItem(entry.ResRef.Value);
                        item.Tag = entry;

                        if(textBoxResource.Text == String.Empty)
                        {
                            //CASE: no text in text box; add every item to show
                            itemsToShow.Add(item);
                        }
                        else if(item.Text.ToLower().Contains(textBoxResource.Text.ToLower()))
                        {
                            //CASE: show items that contain the text in the text box
                            itemsToShow.Add(item);

                            // and of those that contain the text, mark the exact matches to be selected
                            if (item.Text.ToLower() == textBoxResource.Text.ToLower())
                            {
                                // Rows equal to the filter text ignoring case are collected for
                                // selection; MultiExtended mode lets several stay selected.
                                itemsToSelect.Add(item);
                            }
                        }
                    }
                }

                // Sort The Items
                itemsToShow.Sort(new ItemComparer());

                // Add The Marked Entries To The View
                listBoxItems.BeginUpdate();
                // Rows are replaced between BeginUpdate and EndUpdate so the list repaints once.
                listBoxItems.Items.Clear();
                listBoxItems.Items.AddRange(itemsToShow.ToArray());
                listBoxItems.EndUpdate();

                // Select Marked Items
                for (int i = 0; i < itemsToSelect.Count; ++i)
                {
                    ListBoxItem item = itemsToSelect[i];
                    listBoxItems.SetSelected(listBoxItems.Items.IndexOf(item), true);
                }

                // Select The Current Item Again If It Was Already Selected
                if (selectedItem != null && itemsToSelect.Count == 0)
                {
                    // Runs only when nothing matched exactly; comparing Tag by reference first
                    // lets the "(None)" row, whose Tag is null, be re-selected too.
                    foreach (ListBoxItem item in listBoxItems.Items)
                    {
                        if (item.Tag == selectedItem.Tag || (item.Tag != null && item.Tag.Equals(selectedItem.Tag)))
                        {
                            listBoxItems.SelectedItem = item;
                            break;
                        }
                    }
                }

                ResetPreviewerSize();
            }
        }

        /// <summary>
        /// Sets panelPreview to the control's width and the configured share of its height,
        /// truncated to whole pixels; without a previewer nothing changes.
        /// </summary>
        private void ResetPreviewerSize()
        {
            if (m_cPreviewer != null)
            {
                panelPreview.Size = new Size(Size.Width, (int)(Size.Height * PreviewerSizePercentage));
            }
        }

        private void listBoxItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Keeps the previewer pointed at the first selected entry, or at null for "(None)".
            if (m_cPreviewer != null)
            {
                m_cPreviewer.PreviewTarget = SelectedResource;
            }

            buttonOpen.Enabled = (SelectedResource != null);
        }


        /// <summary>
        /// Owner-draws each row: highlight or window background, then the text, in bold when the
        /// entry's repository name equals the module repository's name.
        /// </summary>
        private void listBoxItems_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Index is -1 when there is no row to draw, e.g. in an empty list.
            if (e.Index != -1 && e.Index < listBoxItems.Items.Count)
            {
                IResourceEntry entry = (listBoxItems.Items[e.Index] as ListBoxItem).Tag;
                bool bIsInWorkspace     = entry != null && entry.Repository != null && IxvaBexMainForm.App.Module.Repository.Name.Equals(entry.Repository.Name);

                Rectangle rc = e.Bounds;

                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, rc);
                }
                else
                {
                    e.Graphics.FillRectangle(SystemBrushes.Window, rc);
                }

                // Unselected rows get a new brush in the row's fore color; selected rows use the
                // shared system HighlightText brush, which is why only the unselected brush is
                // disposed below.
                SolidBrush brush = (e.State & DrawItemState.Selected) != DrawItemState.Selected ? new SolidBrush(e.ForeColor) : SystemBrushes.HighlightText as SolidBrush;
                Font printFont = e.Font;

                if (bIsInWorkspace)
                {
                    // The bold font is created per row and disposed after drawing; the event's own
                    // font is left alone.
                    printFont = new Font(e.Font, FontStyle.Bold);
                }

                e.Graphics.DrawString(listBoxItems.Items[e.Index].ToString(), printFont, brush, rc.X + 1, rc.Y);
            
                if ((e.State & DrawItemState.Selected) != DrawItemState.Selected)
                {
                     brush.Dispose();
                }  
                
                if (bIsInWorkspace)
                {
                     printFont.Dispose();
                }
            }
        }

        private void timerFilter_Tick(object sender, EventArgs e)
        {
            if (!m_bRunningSearch)
            {
                m_bRunningSearch = true;

                // Stopping the timer makes one pause in typing give one refresh; the flag skips
                // ticks that arrive during a refresh.
                timerFilter.Stop();

                // Invoke runs the refresh synchronously, so the flag is cleared only after it
                // finishes.
                this.Invoke(new MethodInvoker(() =>
                                              {
                                                  RefreshListViewFromFilter();
                                              }
                                              ));
                m_bRunningSearch = false; 
            }
        }

        public void SetFilter(string filterStr)
        {
            // Setting the text raises TextChanged, so the list updates after the timer delay
            // rather than at once.
            textBoxResource.Text = filterStr;
        }
    }
}
