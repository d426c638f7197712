/*
 * Lists icons in a two-column tree list, an image cell and a name cell, and loads each image only
 * when the list shows that row's embedded picture box. The image is looked up by the row's name,
 * first as a TGA resource and then as DDS. It is decoded, copied and cached by name, so rows
 * sharing a name share one Image, and the cache is disposed with the control. Double-click or
 * Enter on the list raises ResourceSelected, and the filter text is applied to the name column
 * when the filter box loses focus. Preview sizing and keeping the control on screen go through
 * ResetPreviewerSize and FixBounds, with m_bFixingBounds guarding against re-entry.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Design;
using GlacialComponents.Controls.GlacialTreeList;
using GlacialComponents.Controls.GTLCommon;
using DaltaVex.IO.TwoDA;
using DaltaVex.IO;
using DaltaVex.UI;

namespace DaltaVex.Utils
{
    public class TwoDAIconEditControl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Splitter splitter1;
        /// <summary>
        /// Decoded images keyed by icon name. The embedded-control handler fills it, and
        /// DisposeAllIcons disposes and empties it.
        /// </summary>
        private System.Collections.Hashtable cImages = new System.Collections.Hashtable();
        private GlacialComponents.Controls.GlacialTreeList.GlacialTreeList glacialTreeListIconList;
        private System.Windows.Forms.Panel panelPreview;
        private System.Windows.Forms.Panel panelTop;
        public System.Windows.Forms.Button buttonOpen;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.TextBox textFilter;
        public Hashtable TwoDAListBoxIndexStringToRowIndex = new Hashtable();
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private string m_TwoDAName = string.Empty;
        private string m_ColumnName = string.Empty;
        private I2DAPreviewer m_cPreviewer = null;
        private float m_fPreviewerSizePercentage = 0.4f;
        private bool m_IsStringRef = false;
        /// <summary>
        /// Set during FixBounds so the move it makes does not re-enter it through LocationChanged
        /// or SizeChanged.
        /// </summary>
        private bool m_bFixingBounds = false;

        public GlacialTreeList TreeList
        {
            get { return glacialTreeListIconList; }
        }

        public I2DAPreviewer Previewer
        {
            get { return m_cPreviewer; }
            // Swaps the hosted preview control: the old one leaves the panel before the new one is
            // docked to fill it, and null just clears the panel.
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
            get { return m_fPreviewerSizePercentage; }
            set
            {
                m_fPreviewerSizePercentage = value;
                ResetPreviewerSize();
            }
        }

        public event EventHandler ResourceSelected;

        public string TwoDAName
        {
            set
            {
                m_TwoDAName = value;
            }
        }

        public string ColumnName
        {
            set
            {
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

        public TwoDAIconEditControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The row height of 40 matches the 40 by 40 picture box set in the show handler. Cells
            // of the first column host PictureBox controls, and their images arrive through
            // EmbeddedControlShow.
            TreeList.MinimumItemHeight = 40;
            TreeList.Columns[0].EmbeddedControlTemplateType = typeof(System.Windows.Forms.PictureBox);
            TreeList.EmbeddedControlShow += new GlacialComponents.Controls.GlacialTreeList.GTLEmbeddedControlEventHandler(TreeList_EmbeddedControlShow);
            TreeList.EmbeddedControlHide += new GlacialComponents.Controls.GlacialTreeList.GTLEmbeddedControlEventHandler(TreeList_EmbeddedControlHide);
        }

        private void TreeList_EmbeddedControlHide(object source, GTLEmbeddedControlEventArgs args)
        {
        }

        private void TreeList_EmbeddedControlShow(object source, GTLEmbeddedControlEventArgs args)
        {
            try
            {
                // The name is read from the second subitem because AddItem puts the empty image
                // subitem first and the name second.
                string sImageName = args.TreeNode.SubItems[1].Text;
                System.Windows.Forms.PictureBox cPicBox = args.Control as System.Windows.Forms.PictureBox;
                if (cPicBox == null)
                    return;
                cPicBox.Width = 40;
                cPicBox.Height = 40;
                cPicBox.BackgroundImageLayout = ImageLayout.Stretch;
                // A box that already holds an image is not loaded again.
                if (cPicBox.Image != null)
                    return;
                // TGA is tried first, and only a MissingResourceEntry result leads to the DDS
                // lookup. If that is missing too, the box stays empty.
                IResourceEntry cEntry = ResourceManager.Instance.GetEntry(new OEIResRef(sImageName), ObleLorTypes.GetResourceType("TGA"));
                if (cEntry is MissingResourceEntry)
                    cEntry = ResourceManager.Instance.GetEntry(new OEIResRef(sImageName), ObleLorTypes.GetResourceType("DDS"));
                if (!(cEntry is MissingResourceEntry))
                {
                    if (!cImages.ContainsKey(sImageName))
                    {
                        System.Drawing.Image cIm;
                        using (System.IO.Stream cStream = cEntry.GetStream(false))
                        using (Bitmap cLoaded = DaltaVex.UI.ImageLoader.SpecialBitmapLoader.LoadImageFromStream(cStream))
                        {
                            // Copying into a new Bitmap gives an image that outlives the stream
                            // and the loaded bitmap, both of which are disposed on leaving the
                            // using blocks.
                            cIm = new Bitmap(cLoaded);
                        }
                        cImages.Add(sImageName, cIm);
                    }
                    // The same cached Image is assigned to every box showing this name.
                    cPicBox.Image = cImages[sImageName] as Image;
                }
            }
            catch(System.Exception excp)
            {
                // Any failure during lookup or decoding is logged, and the row is shown without an
                // image.
                TORMERENExceptionLogger.LogException(excp);
            }
        }

        public void AddItem(string sIconName, object tag)
        {
            // Subitem order matters: index 0 is the picture cell, and index 1 is the name read by
            // the show handler and the filter. The tag is stored on the node for the caller.
            GTLTreeNode cItem = new GTLTreeNode();
            GTLSubItem cImageItem = new GTLSubItem();
            GTLSubItem cNameItem = new GTLSubItem(sIconName);

            cItem.Tag = tag;             
            cItem.SubItems.Add(cImageItem);
            cItem.SubItems.Add(cNameItem);
            TreeList.Nodes.Add(cItem);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Cached images are released with the control, before the designer components.
                DisposeAllIcons();
                if (components != null)
                    components.Dispose();
            }
        
            base.Dispose(disposing);
        }

        private void DisposeAllIcons()
        {
            foreach (Image cIm in cImages.Values)
                cIm.Dispose();
            // Clearing after disposing leaves no disposed Image in the cache.
            cImages.Clear();
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn1 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
            GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn2 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelPreview = new System.Windows.Forms.Panel();
            this.textFilter = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panelTop = new System.Windows.Forms.Panel();
            this.glacialTreeListIconList = new GlacialComponents.Controls.GlacialTreeList.GlacialTreeList();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.panelTop.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(0, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 318);
            this.splitter1.TabIndex = 0;
            this.splitter1.TabStop = false;
            // 
            // panelPreview
            // 
            this.panelPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPreview.Location = new System.Drawing.Point(0, 0);
            this.panelPreview.Name = "panelPreview";
            this.panelPreview.Size = new System.Drawing.Size(200, 100);
            this.panelPreview.TabIndex = 0;
            // 
            // textFilter
            // 
            this.textFilter.Location = new System.Drawing.Point(53, 3);
            this.textFilter.Name = "textFilter";
            this.textFilter.Size = new System.Drawing.Size(308, 20);
            this.textFilter.TabIndex = 3;
            this.textFilter.Leave += new System.EventHandler(this.OnFilterLeave);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Filter:";
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.glacialTreeListIconList);
            this.panelTop.Controls.Add(this.textFilter);
            this.panelTop.Controls.Add(this.label1);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(364, 318);
            this.panelTop.TabIndex = 1;
            // 
            // glacialTreeListIconList
            // 
            this.glacialTreeListIconList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            gtlColumn1.EmbeddedControlType = GlacialComponents.Controls.GTLCommon.GEmbeddedControlTypes.pECPictureBox;
            gtlColumn1.EmbeddedDisplayConditions = GlacialComponents.Controls.GTLCommon.GEmbeddedDisplayConditions.Always;
            gtlColumn1.ImageIndex = -1;
            gtlColumn1.Name = "pColumnIcon";
            gtlColumn1.SortDirection = GlacialComponents.Controls.GTLCommon.GSortDirectionTypes.pSortNone;
            gtlColumn1.SortType = GlacialComponents.Controls.GTLCommon.SortTypes.Text;
            gtlColumn1.Text = "Icon";
            gtlColumn1.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gtlColumn1.Width = 41;
            gtlColumn2.ImageIndex = -1;
            gtlColumn2.Name = "pColumnName";
            gtlColumn2.SortDirection = GlacialComponents.Controls.GTLCommon.GSortDirectionTypes.pSortNone;
            gtlColumn2.SortType = GlacialComponents.Controls.GTLCommon.SortTypes.Icon;
            gtlColumn2.Text = "Icon Name";
            gtlColumn2.Width = 300;
            this.glacialTreeListIconList.Columns.AddRange(new GlacialComponents.Controls.GlacialTreeList.GTLColumn[] {
            gtlColumn1,
            gtlColumn2});
            this.glacialTreeListIconList.FastFind = true;
            this.glacialTreeListIconList.HotTrackingColor = System.Drawing.SystemColors.HotTrack;
            this.glacialTreeListIconList.Location = new System.Drawing.Point(0, 29);
            this.glacialTreeListIconList.Name = "glacialTreeListIconList";
            this.glacialTreeListIconList.OptimizeForHighNodeCount = true;
            this.glacialTreeListIconList.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.glacialTreeListIconList.SelectionColor = System.Drawing.SystemColors.Highlight;
            this.glacialTreeListIconList.ShowPlusMinus = false;
            this.glacialTreeListIconList.ShowRootLines = false;
            this.glacialTreeListIconList.Size = new System.Drawing.Size(361, 289);
            this.glacialTreeListIconList.TabIndex = 1;
            this.glacialTreeListIconList.Text = "glacialTreeList1";
            this.glacialTreeListIconList.UnfocusedSelectionColor = System.Drawing.SystemColors.Highlight;
            this.glacialTreeListIconList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.glacialTreeListIconList_MouseDoubleClick);
            this.glacialTreeListIconList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.glacialTreeListIconList_KeyUp);
            // 
            // buttonOpen
            // 
            this.buttonOpen.Location = new System.Drawing.Point(0, 0);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(75, 23);
            this.buttonOpen.TabIndex = 1;
            this.buttonOpen.Visible = false;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.panelPreview);
            this.panelBottom.Controls.Add(this.buttonOpen);
            this.panelBottom.Location = new System.Drawing.Point(0, 0);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(200, 100);
            this.panelBottom.TabIndex = 2;
            // 
            // TwoDAIconEditControl
            // 
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelBottom);
            this.Name = "TwoDAIconEditControl";
            this.Size = new System.Drawing.Size(364, 318);
            this.Load += new System.EventHandler(this.TwoDAEntryEditControl_Load);
            this.LocationChanged += new System.EventHandler(this.TwoDAEntryEditControl_LocationChanged);
            this.VisibleChanged += new System.EventHandler(this.TwoDAIconEditControl_VisibleChanged);
            this.Enter += new System.EventHandler(this.TwoDAEntryEditControl_Enter);
            this.SizeChanged += new System.EventHandler(this.TwoDAEntryEditControl_SizeChanged);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private void listView_DoubleClick(object sender, System.EventArgs e)
        {
            if (ResourceSelected != null)
                ResourceSelected(this, EventArgs.Empty);
        }

        private void TwoDAEntryEditControl_Enter(object sender, System.EventArgs e)
        {
            // When focus enters the control, scrolls the first selected node into view.
            if (glacialTreeListIconList.SelectedNodes.Count > 0)
                (glacialTreeListIconList.SelectedNodes[0] as GTLTreeNode).EnsureVisible();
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

        private void TwoDAEntryEditControl_Load(object sender, System.EventArgs e)
        {
            // The filter box starts empty on each load. This does not reapply the tree list's
            // filter, which changes only in OnFilterLeave.
            textFilter.Text = "";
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

        /// <summary>
        /// The control is shifted by each edge's overhang past the screen that contains its
        /// location, with its size unchanged. The finally block clears the guard even if the move
        /// throws.
        /// </summary>
        private void FixBounds()
        {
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
                m_bFixingBounds= false;
            }
        }

        private void ResetPreviewerSize()
        {
            // Gives the preview panel the control's width and PreviewerSizePercentage of its
            // height: 318 * 0.4 = 127.2, truncated to 127. Nothing changes without a previewer.
            if (m_cPreviewer != null)
                panelPreview.Size = new Size(Size.Width, (int)(Size.Height * PreviewerSizePercentage));
        }

        private void ListBox_OnSelectedIndexChanged(object sender, EventArgs e)
        {
        }

        public void ShowListFullScreen()
        {
            splitter1.SplitPosition = 0;
        }

        /// <summary>
        /// Showing sorts the nodes by the name column and stretches that column to fill the rest
        /// of the width, for example 364 - 41 = 323. The decoded images stay until Dispose.
        /// </summary>
        private void TwoDAIconEditControl_VisibleChanged(object sender, EventArgs e)
        {
            // Hiding needs no work. Sorting and widening run again on each show, so rows added
            // while hidden are sorted at that point.
            if (!Visible)
            {
                return;
            }

            TreeList.Columns[1].Sort(TreeList.Nodes);
            TreeList.Columns[1].ToggleSortDirection();
            TreeList.Columns[1].Width = this.Bounds.Width - TreeList.Columns[0].Width;
        }

        /// <summary>
        /// Double-clicking anywhere on the list raises ResourceSelected; the handler does not check
        /// for a node under the pointer.
        /// </summary>
        private void glacialTreeListIconList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (ResourceSelected != null)
                ResourceSelected(this, EventArgs.Empty);
        }

        private void glacialTreeListIconList_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Return raises ResourceSelected; other keys pass through.
            if (e.KeyCode == Keys.Return)
                if (ResourceSelected != null)
                    ResourceSelected(this, EventArgs.Empty);
        }

        private void OnFilterLeave(object sender, EventArgs e)
        {
            // Filters on column index 1, the name column, and only when focus leaves the box, not
            // on each keystroke.
            glacialTreeListIconList.ApplyFilter( textFilter.Text, 1 );
        }

    }
}
