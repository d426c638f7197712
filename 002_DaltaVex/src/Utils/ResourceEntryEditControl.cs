/*
 * A pick list of resource entries with a filter box, an optional preview panel and an open button.
 * Typing restarts a 500 ms timer, and each tick rebuilds the rows from the Items collection.
 * Without a grouping the rows are a sorted flat list. With a grouping they come from
 * ResourcePickRows as bold headings with indented names, and the pick is kept off the headings.
 * Rows whose text equals the filter are selected. Otherwise the earlier pick is restored. Enter in
 * the filter box or a double-click on a name raises ResourceSelected.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using DaltaVex.UI;

namespace DaltaVex.Utils
{
	/// <summary>
	/// Summary description for ResourceEntryEditControl.
	/// </summary>
	public class ResourceEntryEditControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Splitter splitter1;

		// one row in the pick list: a header or a name
		internal class ListBoxItem
		{
			/// <summary>
			/// The entry this row stands for; it stays null for the "(None)" row and for headings,
			/// so SelectedResource returns null for them.
			/// </summary>
			public DaltaVex.IO.IResourceEntry Tag = null;
			public bool Heading = false;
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

		internal class ItemComparer : IComparer<ListBoxItem>
		{
			public int Compare(ListBoxItem x, ListBoxItem y)
			{
				return x.Text.CompareTo(y.Text);
			}
		}

		private System.Windows.Forms.Panel panelPreview;
		private System.Windows.Forms.TextBox textBoxResource;
		private System.Windows.Forms.Panel panelTop;
		public System.Windows.Forms.Button buttonOpen;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.ListBox listBoxItems;

		private IResourcePreviewer m_cPreviewer;
		private float m_fPreviewerSizePercentage = 0.4f;
		private System.Windows.Forms.Timer timerFilter;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Must be set through Items before the list is filled, since both row builders walk it.
		/// </summary>
		private TORMERENGenericCollectionWithEvents<DaltaVex.IO.IResourceEntry> m_cItems = null;
		/// <summary>
		/// Set while FixBounds moves the control, so the LocationChanged and SizeChanged events
		/// that the move raises do not call it again.
		/// </summary>
		private bool m_bFixingBounds = false;
		/// <summary>
		/// Stops a timer tick from starting a refresh while another is still running.
		/// </summary>
		private bool m_bRunningSearch = false;
        private const int GroupedEntryIndent = 12;
		private readonly WheelRows m_cWheel = new WheelRows();
        private ResourcePickGrouping m_cGrouping = null;
        /// <summary>
        /// The last row picked that is not a heading. KeepPickOffHeadings compares it with a new
        /// heading pick to tell which way the selection was moving.
        /// </summary>
        private ListBoxItem m_cLastPick = null;
        /// <summary>
        /// True while KeepPickOffHeadings changes the selection itself, because that change raises
        /// SelectedIndexChanged and calls it again.
        /// </summary>
        private bool m_bMovingOffHeading = false;

        // the group every row's group falls into is chosen by whatever was set here
        public ResourcePickGrouping Grouping
        {
            get { return m_cGrouping; }
            set
            {
                // Owner draw is needed for DrawItem to be raised, so only a grouped list gets
                // headings drawn in bold and names drawn indented.
                m_cGrouping = value;
                listBoxItems.DrawMode = (value == null) ? DrawMode.Normal : DrawMode.OwnerDrawFixed;
            }
        }

		public ResourceEntryEditControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Hooked here, after the designer setup, so grouped drawing and wheel stepping apply
			// from the first fill.
			listBoxItems.DrawItem += new DrawItemEventHandler(DrawGroupedItem);
            listBoxItems.MouseWheel += new System.Windows.Forms.MouseEventHandler(listBoxItems_MouseWheel);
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
					try
					{
						components.Dispose();
						components = null;
					}
					catch(Exception ex)
					{
						// A failure while disposing the child components is shown in a message box
						// and not thrown, so base.Dispose still runs.
						MessageBox.Show(ex.ToString());
					}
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResourceEntryEditControl));
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panelPreview = new System.Windows.Forms.Panel();
			this.textBoxResource = new System.Windows.Forms.TextBox();
			this.panelTop = new System.Windows.Forms.Panel();
			this.listBoxItems = new System.Windows.Forms.ListBox();
			this.buttonOpen = new System.Windows.Forms.Button();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.timerFilter = new System.Windows.Forms.Timer(this.components);
			this.panelTop.SuspendLayout();
			this.panelBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitter1
			// 
			resources.ApplyResources(this.splitter1, "splitter1");
			this.splitter1.Name = "splitter1";
			this.splitter1.TabStop = false;
			// 
			// panelPreview
			// 
			resources.ApplyResources(this.panelPreview, "panelPreview");
			this.panelPreview.Name = "panelPreview";
			// 
			// textBoxResource
			// 
			resources.ApplyResources(this.textBoxResource, "textBoxResource");
			this.textBoxResource.Name = "textBoxResource";
			this.textBoxResource.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxResource_KeyUp);
			this.textBoxResource.TextChanged += new System.EventHandler(this.textBoxResource_TextChanged);
			// 
			// panelTop
			// 
			this.panelTop.Controls.Add(this.listBoxItems);
			this.panelTop.Controls.Add(this.textBoxResource);
			resources.ApplyResources(this.panelTop, "panelTop");
			this.panelTop.Name = "panelTop";
			// 
			// listBoxItems
			// 
			resources.ApplyResources(this.listBoxItems, "listBoxItems");
			this.listBoxItems.FormattingEnabled = true;
			this.listBoxItems.Name = "listBoxItems";
			this.listBoxItems.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.listBoxItems.MouseClick += new MouseEventHandler(this.click);
			this.listBoxItems.DoubleClick += new System.EventHandler(this.listBoxItems_DoubleClick);
			this.listBoxItems.SelectedIndexChanged += new System.EventHandler(this.listBoxItems_SelectedIndexChanged);
			// 
			// buttonOpen
			// 
			resources.ApplyResources(this.buttonOpen, "buttonOpen");
			this.buttonOpen.Name = "buttonOpen";
			// 
			// panelBottom
			// 
			this.panelBottom.Controls.Add(this.panelPreview);
			this.panelBottom.Controls.Add(this.buttonOpen);
			resources.ApplyResources(this.panelBottom, "panelBottom");
			this.panelBottom.Name = "panelBottom";
			// 
			// timerFilter
			// 
			this.timerFilter.Interval = 500;
			this.timerFilter.Tick += new System.EventHandler(this.timerFilter_Tick);
			// 
			// ResourceEntryEditControl
			// 
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panelTop);
			this.Controls.Add(this.panelBottom);
			this.Name = "ResourceEntryEditControl";
			resources.ApplyResources(this, "$this");
			this.Enter += new System.EventHandler(this.ResourceEntryEditControl_Enter);
			this.LocationChanged += new System.EventHandler(this.ResourceEntryEditControl_LocationChanged);
			this.Load += new System.EventHandler(this.ResourceEntryEditControl_Load);
			this.Click += new System.EventHandler(this.ResourceEntryEditControl_Click);
			this.SizeChanged += new System.EventHandler(this.ResourceEntryEditControl_SizeChanged);
			this.panelTop.ResumeLayout(false);
			this.panelTop.PerformLayout();
			this.panelBottom.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void listView_DoubleClick(object sender, System.EventArgs e)
		{

		}

		private void ResourceEntryEditControl_Enter(object sender, System.EventArgs e)
		{
			// Scroll the list view so the item is seen at the top of the list (if possible)
			if (listBoxItems.SelectedItems.Count > 0)
			{
				// Scrolls the first selected row to the top when the control gains focus.
				listBoxItems.TopIndex = listBoxItems.Items.IndexOf(listBoxItems.SelectedItems[0]);
			}
		}

		private void textBoxResource_TextChanged(object sender, System.EventArgs e)
		{
			// Stop then Start restarts the 500 ms interval. Each keystroke pushes the refresh
			// back, so a burst of typing gives one rebuild.
			timerFilter.Enabled = true;

			timerFilter.Stop();
			timerFilter.Start();
		}

		public IResourcePreviewer Previewer
		{
			get
			{
				return m_cPreviewer;
			}
			set
			{
				if (m_cPreviewer != null)
				{
					// The old preview control is taken out first, so the panel holds at most one
					// previewer.
					panelPreview.Controls.Remove(m_cPreviewer.PreviewControl);
				}

				m_cPreviewer = value;

				if (m_cPreviewer != null)
				{
					panelPreview.Controls.Add(m_cPreviewer.PreviewControl);
					m_cPreviewer.PreviewControl.Dock = DockStyle.Fill;
					// The new previewer starts on whatever row is picked now.
					m_cPreviewer.PreviewTarget = SelectedResource;
					m_cPreviewer.PreviewControl.BringToFront();
				}

				ResetPreviewerSize();
			}
		}

		public float PreviewerSizePercentage
		{
			get
			{
				return m_fPreviewerSizePercentage;
			}
			set
			{
				// A fraction of the control height; the default 0.4 on a 500 px control gives a
				// 200 px preview panel.
				m_fPreviewerSizePercentage = value;
				ResetPreviewerSize();
			}
		}

		public TORMERENGenericCollectionWithEvents<DaltaVex.IO.IResourceEntry> Items
		{
			set
			{
				m_cItems = value;
				// Reading Handle makes the list box create its window before the rows are added.
				IntPtr hHandle = this.listBoxItems.Handle;
				RefreshListViewFromFilter();
			}
		}

		public DaltaVex.IO.IResourceEntry SelectedResource
		{
			get
			{
				if (listBoxItems.SelectedItems.Count > 0)
				{
					return ((ListBoxItem)listBoxItems.SelectedItems[0]).Tag;
				}

				return null;
			}
			set
			{
				ListBoxItem cItem = null;

				// A linear search comparing each row's Tag with Equals; rows with a null Tag are
				// skipped. When no row matches, cItem stays null.
				foreach (ListBoxItem cListBoxItem in listBoxItems.Items)
				{
					if ((cListBoxItem.Tag != null) && (cListBoxItem.Tag.Equals(value)))
					{
						cItem = cListBoxItem;
						break;
					}
				}

				
				listBoxItems.SelectedItem = cItem;

				buttonOpen.Enabled = SelectedResource != null;
			}
		}

        public ListBox EntryListBox => listBoxItems;

		public event EventHandler ResourceSelected;

		/// <summary>
		/// Only Return raises the event, and it is marked handled so the key goes no further.
		/// </summary>
		private void textBoxResource_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				if (ResourceSelected != null)
				{
					ResourceSelected(this, EventArgs.Empty);
				}

				e.Handled = true;
			}
		}

		/// <summary>
		/// Goes through TextChanged, so the list rebuilds after the timer delay and not at once.
		/// </summary>
		public void SetFilter(string filterStr)
		{
			textBoxResource.Text = filterStr;
		}

		private void listView_ItemActivate(object sender, System.EventArgs e)
		{
			if (ResourceSelected != null)
			{
				ResourceSelected(this, EventArgs.Empty);
			}
		}

		private void ResourceEntryEditControl_Load(object sender, System.EventArgs e)
		{
			FixBounds();
		}

		private void ResourceEntryEditControl_LocationChanged(object sender, System.EventArgs e)
		{
			if (!m_bFixingBounds)
			{
				FixBounds();
			}
		}

		private void ResourceEntryEditControl_SizeChanged(object sender, System.EventArgs e)
		{
			if (!m_bFixingBounds)
			{
				ResetPreviewerSize();
				FixBounds();
			}
		}

		/// <summary>
		/// Pushes the control back inside the screen that holds its Location. With a screen right
		/// edge of 1920 and a control right edge of 2000, left moves 80 px to the left. The
		/// left-edge test runs after the right-edge test, so a control wider than the screen ends
		/// up with its left edge on the screen.
		/// </summary>
		private void FixBounds()
		{
			try
			{
				m_bFixingBounds = true;

				Screen screen = Screen.FromPoint(this.Location);
				if (!screen.Bounds.Contains(this.Bounds))
				{
					int left = this.Bounds.X;
					int top = this.Bounds.Y;
					if (this.Bounds.Right > screen.Bounds.Right)
						left -= this.Bounds.Right - screen.Bounds.Right;
					if (this.Bounds.Left < screen.Bounds.Left)
						left += screen.Bounds.Left - this.Bounds.Left;
					if (this.Bounds.Top < screen.Bounds.Top)
						top += screen.Bounds.Top - this.Bounds.Top;
					if (this.Bounds.Bottom > screen.Bounds.Bottom)
						top -= this.Bounds.Bottom - screen.Bounds.Bottom;
					this.Bounds = new Rectangle(new Point(left, top), this.Bounds.Size);
				}
			}
			finally
			{
				m_bFixingBounds = false;
			}
		}

		private void RefreshListViewFromFilter()
		{
			using (new OEIWaitCursor())
			{
                // remember what was picked, so a refresh of the filter keeps the pick
                ListBoxItem cLastSelectedEntry = null;
				List<ListBoxItem> cEntries = new List<ListBoxItem>();
                List<ListBoxItem> cExactEntries = new List<ListBoxItem>();

				if (listBoxItems.SelectedItems.Count > 0)
				{
					// Held as the row object, so its Tag can be found again among the rebuilt
					// rows.
					cLastSelectedEntry = (ListBoxItem)listBoxItems.SelectedItems[0];
				}

				// The "(None)" row always comes first in a grouped list. Its null Tag makes
				// SelectedResource return null.
				ListBoxItem cNoneListItem = new ListBoxItem(OEILocalization.RMManager.GetString(this.GetType(), "ES_Generic_NoneWithParens"));

				cEntries.Add(cNoneListItem);

                if (m_cGrouping != null)
                {
                    // a pick list lays itself out by where each name comes from
                    AddGroupedRows(cEntries, cExactEntries);
                }
                else
                {
                    // Only the flat list is sorted. Grouped rows keep the order that
                    // ResourcePickRows.Build returns.
                    AddFilteredRows(cEntries, cExactEntries);
                    // sort entries
                    cEntries.Sort(new ItemComparer());
				}

				listBoxItems.BeginUpdate();
				listBoxItems.Items.Clear();
				// BeginUpdate and EndUpdate keep the list from redrawing while the rows are
				// swapped.
				listBoxItems.Items.AddRange(cEntries.ToArray());
				listBoxItems.EndUpdate();

                foreach (ListBoxItem cItem in cExactEntries)
                {
                    // Every exact match is selected; the list allows more than one pick.
                    listBoxItems.SetSelected(listBoxItems.Items.IndexOf(cItem), true);
                }

				// The earlier pick comes back only when the filter made no exact match.
				if (cLastSelectedEntry != null && cExactEntries.Count == 0)
				{
					SelectedResource = cLastSelectedEntry.Tag;
				}
			}
		}

        private void AddFilteredRows(List<ListBoxItem> list, List<ListBoxItem> list2)
        {
            foreach (DaltaVex.IO.IResourceEntry cEntry in m_cItems)
            {
                // filter against the filter string
                if (!(textBoxResource.Text != string.Empty && cEntry.ResRef.Value.IndexOf(textBoxResource.Text) < 0))
                {
                    ListBoxItem newEntry = new ListBoxItem(cEntry.ResRef.Value);
                    newEntry.Tag = cEntry;

                    // Check if the filter string is empty
                    if (textBoxResource.Text == string.Empty)
                    {
                        list.Add(newEntry);
                    }
                    else if (newEntry.Text.ToLower().Contains(textBoxResource.Text.ToLower()))
                    {
                        list.Add(newEntry);
                        // Now, check for exact matches
                        if (newEntry.Text.ToLower() == textBoxResource.Text.ToLower())
                        {
                            list2.Add(newEntry);
                        }
                    }
                }
            }
        }

        private void AddGroupedRows(List<ListBoxItem> cRows, List<ListBoxItem> cExact)
        {
            // every name whose group this is, names with the same label sharing a
            // group even when one of them comes from a fallback folder
            List<DaltaVex.IO.IResourceEntry> cEntries = new List<DaltaVex.IO.IResourceEntry>(m_cItems);
            // cEntries, cNames and cGroups share their indexes. Build hands back those indexes in
            // ResourcePickRow.Entry, and that index finds the entry again here.
            List<string> cNames = cEntries.ConvertAll(cEntry => cEntry.ResRef.Value);
            List<ResourcePickGroup> cGroups = cEntries.ConvertAll(cEntry => m_cGrouping(cEntry));

            string sFilter = textBoxResource.Text;
            // Build filters without case, drops fallback names that a group that is not a fallback
            // also holds, and returns a heading row before each group's sorted names.
            foreach (ResourcePickRow cRow in ResourcePickRows.Build(cNames, cGroups, sFilter))
            {
                ListBoxItem cItem = new ListBoxItem(cRow.Text);
                cItem.Heading = cRow.Heading;
                cItem.Tag = cRow.Heading ? null : cEntries[cRow.Entry];
                cRows.Add(cItem);
                // Only name rows can be exact matches. Headings and an empty filter never select
                // anything.
                if (!cRow.Heading && sFilter != string.Empty && string.Equals(cRow.Text, sFilter, StringComparison.OrdinalIgnoreCase))
                {
                    cExact.Add(cItem);
                }
            }
        }

        private void KeepPickOffHeadings()
        {
            ListBoxItem cPick = listBoxItems.SelectedItem as ListBoxItem;
            // A normal pick, or a change this method made itself, is just recorded. A null pick
            // keeps the earlier one.
            if (m_cGrouping == null || m_bMovingOffHeading || cPick == null || !cPick.Heading)
            {
                m_cLastPick = cPick ?? m_cLastPick;
                return;
            }

            // a heading cannot be picked, so e.g. the down key moves it on
            int iMoving = listBoxItems.SelectedIndex;
            int iFrom = (m_cLastPick == null) ? -1 : listBoxItems.Items.IndexOf(m_cLastPick);
            // Steps one row past the heading in the direction of travel. Coming from row 3 onto a
            // heading at row 4 picks row 5; coming from row 6 picks row 3. With no earlier pick,
            // iFrom is -1 and the selection moves down.
            int iTarget = (iMoving > iFrom) ? iMoving + 1 : iMoving - 1;
            m_bMovingOffHeading = true;
            try
            {
                listBoxItems.ClearSelected();
                // When the heading is the first or last row, the target is out of range and the
                // selection stays cleared.
                if (iTarget >= 0 && iTarget < listBoxItems.Items.Count)
                    listBoxItems.SetSelected(iTarget, true);
            }
            finally
            {
                m_bMovingOffHeading = false;
            }
            m_cLastPick = listBoxItems.SelectedItem as ListBoxItem;
        }

        private bool HeadingUnderMouse()
        {
            // a single click already moved the pick, so when a heading is under the
            // mouse there is nothing to choose
            Point cPointer = listBoxItems.PointToClient(MousePosition);
            int iRow = listBoxItems.IndexFromPoint(cPointer);
            // IndexFromPoint returns ListBox.NoMatches when no row is under the pointer, so the
            // range check is needed before the cast.
            return iRow >= 0 && iRow < listBoxItems.Items.Count && ((ListBoxItem)listBoxItems.Items[iRow]).Heading;
        }

        private void DrawGroupedItem(object sender, DrawItemEventArgs e)
        {
            // The index is -1 when the list is empty.
            if (e.Index < 0 || e.Index >= listBoxItems.Items.Count)
                return;
            ListBoxItem cRow = (ListBoxItem)listBoxItems.Items[e.Index];
            TextFormatFlags cFormat = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter;
            if (cRow.Heading)
            {
                // a heading carries no selection highlight and cannot be picked
                e.Graphics.FillRectangle(SystemBrushes.Control, e.Bounds);
                // The bold font is made for each heading and disposed at once.
                using (Font cFont = new Font(e.Font, FontStyle.Bold))
                    TextRenderer.DrawText(e.Graphics, cRow.Text, cFont, e.Bounds, SystemColors.ControlText, cFormat);
                return;
            }
            e.DrawBackground();
            // an entry sits indented under its heading
            Rectangle cBounds = e.Bounds;
            // Only rows holding an entry are indented by 12 px; the "(None)" row stays flush with
            // the headings.
            if (cRow.Tag != null)
            {
                cBounds.X += GroupedEntryIndent;
                cBounds.Width -= GroupedEntryIndent;
            }
            TextRenderer.DrawText(e.Graphics, cRow.Text, e.Font, cBounds, e.ForeColor, cFormat);
            e.DrawFocusRectangle();
        }

        private void listBoxItems_MouseWheel(object sender, MouseEventArgs e)
        {
            ((HandledMouseEventArgs)e).Handled = true;                // keep the dialog from scrolling behind this
            // Gets a row count from the wheel delta, the system lines per notch and the number of
            // visible rows (client height divided by row height).
            int iStep = m_cWheel.Turn(e.Delta, SystemInformation.MouseWheelScrollLines,
                listBoxItems.ClientSize.Height / listBoxItems.ItemHeight);
            if (iStep == 0)
                return;                      // not a whole step yet; keep what is left

            listBoxItems.BeginUpdate();
            // A positive step moves the view up; a TopIndex of 10 with a step of 3 becomes 7. The
            // result is clamped to the range from 0 to Count - 1.
            listBoxItems.TopIndex = Math.Min(Math.Max(listBoxItems.TopIndex - iStep, 0),
                listBoxItems.Items.Count - 1);
            listBoxItems.EndUpdate();
        }

		private void ResetPreviewerSize()
		{
			if (m_cPreviewer != null)
			{
				// Full width, and the height is the control height times the fraction, cut down to
				// a whole pixel.
				this.panelPreview.Size = new Size(this.Size.Width, (int)(this.Size.Height * PreviewerSizePercentage));
			}
		}

		private void timerFilter_Tick(object sender, System.EventArgs e)
		{
			if (!m_bRunningSearch)
			{
				m_bRunningSearch = true;

				// Stopping here makes one burst of typing give one rebuild, until the next
				// TextChanged starts the timer again.
				timerFilter.Stop();

				// The tick already runs on the UI thread, so Invoke runs the refresh before
				// returning and the flag is cleared only after it ends.
				this.Invoke(new MethodInvoker(() => { RefreshListViewFromFilter(); }));

				m_bRunningSearch = false;
			}
		}

		private void listBoxItems_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            // Must run first, so the previewer and the button see the pick after it has left a
            // heading.
            KeepPickOffHeadings();
			if (m_cPreviewer != null)
			{
				m_cPreviewer.PreviewTarget = SelectedResource;
			}

			buttonOpen.Enabled = SelectedResource != null;
		}

		private void listBoxItems_DoubleClick(object sender, EventArgs e)
		{
            // A double-click on a heading does not raise ResourceSelected.
            if (m_cGrouping != null && HeadingUnderMouse())
                return;
			if (ResourceSelected != null)
			{
				ResourceSelected(this, e);
			}
		}

		private void click(object sender, MouseEventArgs e)
		{
			
		}

        private void ResourceEntryEditControl_Click(object sender, EventArgs e)
		{

		}

	}
}
