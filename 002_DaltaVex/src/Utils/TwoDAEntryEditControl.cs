/*
 * Shows the rows of a 2DA column as a multi-select list, with an optional previewer docked in a
 * lower panel. The host fills the list and the index-to-row table, and sets the 2DA name, column
 * name and string-reference flag. Selecting an item then builds a TwoDAReference from those values
 * and hands it to the previewer, and double-clicking raises ResourceSelected. Resizing rescales
 * the preview panel. Loading, moving or resizing shifts the control back inside the screen that
 * holds its location, and a flag stops that shift from retriggering itself.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DaltaVex.IO.TwoDA;
using DaltaVex.IO;
using DaltaVex.UI;

using GlacialComponents.Controls.GlacialTreeList;

namespace DaltaVex.Utils
{
	public class TwoDAEntryEditControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.ListBox listBoxItems;
		private System.Windows.Forms.Panel panelPreview;
		private System.Windows.Forms.Panel panelTop;
		public System.Windows.Forms.Button buttonOpen;
		private System.Windows.Forms.Panel panelBottom;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private string m_TwoDAName = string.Empty;
		private string m_ColumnName = string.Empty;
        private I2DAPreviewer m_cPreviewer = null;
        /// <summary>
        /// Maps a list index, used as a boxed int key, to the 2DA row it shows. Every selectable
        /// index needs an entry, because the selection handler unboxes the looked-up value to int
        /// and a missing key makes that cast throw.
        /// </summary>
        public Hashtable TwoDAListBoxIndexStringToRowIndex = new Hashtable();
		/// <summary>
		/// Share of the control's height given to the preview panel; 0.4 of 318 pixels gives 127.
		/// </summary>
		private float m_fPreviewerSizePercentage = 0.4f;
        private bool m_IsStringRef = false;
        /// <summary>
        /// Set while FixBounds runs, so the LocationChanged and SizeChanged events raised by its
        /// own Bounds change do not call it again.
        /// </summary>
        private bool m_bFixingBounds = false;
		
		public ListBox listBox
		{
			get{ return listBoxItems; }
		}

        public I2DAPreviewer Previewer
        {
            get { return m_cPreviewer; }
            // The old previewer's control leaves the panel before the new one is docked to fill
            // it, so the panel hosts at most one. Assigning null just clears the panel.
            set
            {
                if (m_cPreviewer != null)
                    panelPreview.Controls.Remove(m_cPreviewer.PreviewControl);
                
				m_cPreviewer = value;
                
				if (m_cPreviewer != null)
                {
                    panelPreview.Controls.Add(m_cPreviewer.PreviewControl);
                    m_cPreviewer.PreviewControl.Dock = DockStyle.Fill;
                    m_cPreviewer.PreviewControl.BringToFront();
                }

				ResetPreviewerSize();
            }
        }

        public float PreviewerSizePercentage
        {
            get{ return m_fPreviewerSizePercentage; }
            set
            {
                m_fPreviewerSizePercentage = value;
                ResetPreviewerSize();
            }
        }

        public event EventHandler ResourceSelected;

        /// <summary>
        /// These write-only values are copied into each TwoDAReference built on selection, so set
        /// them before the list can be selected.
        /// </summary>
        public string TwoDAName
        {
            set {
                 m_TwoDAName = value;
            }
        }

        public string ColumnName
        {
            set {
                 m_ColumnName = value;
            }
        }

        public bool isStringRef
        {
            set
            {
                m_IsStringRef = value;
            }
        }

		public TwoDAEntryEditControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResourceEntryEditControl));
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelPreview = new System.Windows.Forms.Panel();
            this.panelTop = new System.Windows.Forms.Panel();
            this.listBoxItems = new System.Windows.Forms.ListBox();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.panelBottom = new System.Windows.Forms.Panel();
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
            // panelTop
            // 
            this.panelTop.Controls.Add(this.listBoxItems);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            // 
            // listBoxItems
            // 
            resources.ApplyResources(this.listBoxItems, "listBoxItems");
            this.listBoxItems.FormattingEnabled = true;
            this.listBoxItems.Name = "listBoxItems";
            this.listBoxItems.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxItems.DoubleClick += new System.EventHandler(this.listView_DoubleClick);
            this.listBoxItems.SelectedIndexChanged += new System.EventHandler(this.ListBox_OnSelectedIndexChanged);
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
            // TwoDAEntryEditControl
            // 
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelBottom);
            this.Name = "TwoDAEntryEditControl";
            this.Size = new System.Drawing.Size(406, 318);
            this.Enter += new System.EventHandler(this.TwoDAEntryEditControl_Enter);
            this.LocationChanged += new System.EventHandler(this.TwoDAEntryEditControl_LocationChanged);
            this.Load += new System.EventHandler(this.TwoDAEntryEditControl_Load);
            this.SizeChanged += new System.EventHandler(this.TwoDAEntryEditControl_SizeChanged);
            this.panelTop.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);

            buttonOpen.Visible = false;
		}
        
#endregion

        private void listView_DoubleClick(object sender, System.EventArgs e)
        {
            if (ResourceSelected != null)
                ResourceSelected(this, EventArgs.Empty);
        }

        private void TwoDAEntryEditControl_Enter(object sender, System.EventArgs e)
        {
            // When focus enters, scrolls so the first selected item becomes the top visible row.
            if (listBoxItems.SelectedItems.Count > 0)
                listBoxItems.TopIndex = listBoxItems.Items.IndexOf(listBoxItems.SelectedItems[0]);
        }

        private void textBoxResource_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (ResourceSelected != null)
                    ResourceSelected(this, EventArgs.Empty);
                e.Handled = true;
            }
        }

        private void listView_ItemActivate(object sender, System.EventArgs e)
        {
            if ( ResourceSelected != null )
                ResourceSelected(this, EventArgs.Empty);
        }

        private void TwoDAEntryEditControl_Load(object sender, System.EventArgs e)
        {
            FixBounds();
        }

        private void TwoDAEntryEditControl_LocationChanged(object sender, System.EventArgs e)
        {
            if (!m_bFixingBounds)
                FixBounds();
        }

        private void TwoDAEntryEditControl_SizeChanged(object sender, System.EventArgs e)
        {
            if (!m_bFixingBounds)
            {
                ResetPreviewerSize();
                FixBounds();
            }
        }

        private void FixBounds()
        {
            // Shifts the control by the overhang on each side and keeps its size. On a screen
            // spanning 0 to 1920, bounds at X 1800 with width 200 end at 2000, so X moves left by
            // 80 to 1720. Each edge test reads the unchanged Bounds, not the adjusted coordinates.
            try
            {
                m_bFixingBounds = true;
                Screen s = Screen.FromPoint(Location);
                if (!s.Bounds.Contains(Bounds))
                {
                    int iX = Bounds.X;
                    int iY = Bounds.Y;
                    if (Bounds.Right > s.Bounds.Right)
                        iX -= Bounds.Right - s.Bounds.Right;
                    if (Bounds.Left < s.Bounds.Left)
                        iX += s.Bounds.Left - Bounds.Left;
                    if (Bounds.Top < s.Bounds.Top)
                        iY += s.Bounds.Top - Bounds.Top;
                    if (Bounds.Bottom > s.Bounds.Bottom)
                        iY -= Bounds.Bottom - s.Bounds.Bottom;
                    Bounds = new Rectangle(new Point(iX, iY), Bounds.Size);
                }
            }
            finally
            {
                m_bFixingBounds = false;
            }
        }

        private void ResetPreviewerSize()
        {
            // The panel is resized only while a previewer is hosted; without one it keeps its
            // size.
            if (m_cPreviewer != null)
                panelPreview.Size = new Size(Size.Width, (int)(Size.Height * PreviewerSizePercentage));
        }

        private void ListBox_OnSelectedIndexChanged(object sender, EventArgs e)
        {
           // SelectedIndex is -1 when nothing is selected, and that case leaves the previewer's
           // target unchanged.
           if (Previewer != null && listBox.SelectedIndex >= 0)
           {
                Previewer.PreviewTarget = new TwoDAReference(m_TwoDAName, m_ColumnName, m_IsStringRef, 
                (int)TwoDAListBoxIndexStringToRowIndex[listBox.SelectedIndex]);
           }
        }

        public void ShowListFullScreen()
        {
            splitter1.SplitPosition = 0;
        }
	}
}
