/*
 * Shows one row for each row of the "skills" 2DA table whose Name cell is filled in, skipping rows
 * whose REMOVED value parses to a nonzero number. It lets the user change ranks in the assigned
 * NWN2SkillCollection, either by typing in the rank cell or with + and - buttons. Each row's Tag
 * holds its 2DA row index, and that same index is used into the Skills collection. Rows whose
 * index is past the collection's count show no rank and ignore edits. UpdateControlText builds the
 * rows, and it runs from the constructor outside design mode. UpdateSkillText then fills in rank
 * text, both when Skills is set and on Load. SetTreeEnableState flips a read-only flag: it
 * disables buttons when they are next shown, and it reverts typed edits.
 */
using System;
using System.Windows.Forms;
using GlacialComponents.Controls.GlacialTreeList;
using DaltaVex.IO.TwoDA;
using DaltaVex.Utils;
using System.Globalization;
using IxvaBex.NWN2.Data.Templates;

namespace IxvaBex.NWN2.UI
{
    /// <summary>
    /// Lists the skills from the skills table and lets the user edit their ranks.
    /// </summary>
    public class NWN2SkillCollectionEditControl : System.Windows.Forms.UserControl
    {
        #region private members

        /// <summary>
        /// The collection being edited, which is null until Skills is set; the button handlers and
        /// the cell-edit handler do nothing to ranks while it is null.
        /// </summary>
        private IxvaBex.NWN2.Data.Templates.NWN2SkillCollection m_cSkills;

        protected GlacialComponents.Controls.GlacialTreeList.GlacialTreeList listSkills;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Set only by SetTreeEnableState. It is read each time the buttons are shown and after
        /// every cell edit.
        /// </summary>
        private bool m_ReadOnly = false;

        #endregion

        #region public properties

        /// <summary>
        /// The skills currently in this collection.
        /// </summary>
        public NWN2SkillCollection Skills
        {
            get
            {
                return m_cSkills;
            }
            set
            {
                m_cSkills = value;
                // Refreshes rank text in the rows that already exist. Setting null leaves the old
                // text in place, because UpdateSkillText skips a null collection.
                UpdateSkillText();
            }
        }

        #endregion

        #region constructor

        #region public NWN2SkillCollectionEditControl()

        /// <summary>
        /// Constructor
        /// </summary>
        public NWN2SkillCollectionEditControl()
        {
            //
            // Required designer support method
            //
            InitializeComponent();

            
            // The 2DA lookup and row building run only at run time, not inside the forms designer.
            if (!CommonUtils.DesignMode)
            {
                listSkills.MinimumItemHeight = 22;
                UpdateControlText();
            }
        }

        #endregion

        #endregion

        #region public void UpdateControlText()
        /// <summary>
        /// Sync the skills we have in the collection with the UI
        /// </summary>
        public void UpdateControlText()
        {
            try
            {
                listSkills.BeginUpdate();
                // Clearing first means a repeated call rebuilds the rows instead of appending to
                // them. Rank text is lost here and only comes back through UpdateSkillText.
                listSkills.Nodes.Clear();

                TwoDAFile cSkillTable = TwoDAManager.Instance.Get("skills");
                if (cSkillTable == null)
                {
                    // Returning inside the try still runs EndUpdate in the finally block, and the
                    // list is left empty.
                    return;
                }

                TwoDAColumn cSkillColumn = cSkillTable["Name"];
                // REMOVED may be absent from the table; that case is checked against null below,
                // and then no row is skipped for being removed.
                TwoDAColumn cRemovedColumn = cSkillTable["REMOVED"];

                listSkills.Columns["ColumnPlus"].EmbeddedControlTemplateType = typeof(Button);
                listSkills.Columns["ColumnMinus"].EmbeddedControlTemplateType = typeof(Button);
                // Unsubscribing before subscribing keeps repeated calls of this method from
                // attaching the show and hide handlers more than once.
                listSkills.EmbeddedControlShow -= new GTLEmbeddedControlEventHandler(listSkills_EmbeddedControlShow);
                listSkills.EmbeddedControlHide -= new GTLEmbeddedControlEventHandler(listSkills_EmbeddedControlHide);
                listSkills.EmbeddedControlShow += new GTLEmbeddedControlEventHandler(listSkills_EmbeddedControlShow);
                listSkills.EmbeddedControlHide += new GTLEmbeddedControlEventHandler(listSkills_EmbeddedControlHide);

                for (int i = 0; i < cSkillColumn.Count; i++)
                {
                    if (cSkillColumn.IsPopulatedValue(i))
                    {
                        if (cRemovedColumn != null)
                        {
                            int nIsRemoved = 0;
                            // A failed parse leaves nIsRemoved at 0, so a row whose REMOVED cell
                            // is empty or non-numeric stays listed, while a row with "1" is
                            // skipped.
                            int.TryParse(cRemovedColumn[i], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out nIsRemoved);
                            if (nIsRemoved != 0)
                            {
                                continue;
                            }
                        }
                        GlacialComponents.Controls.GlacialTreeList.GTLTreeNode newNode = listSkills.Nodes.Add(cSkillColumn[i]);
                        // Three extra subitems, one for each column after the name, give the later
                        // lookups by column name ("ColumnSkill", "ColumnPlus", "ColumnMinus") a
                        // subitem to return.
                        newNode.SubItems.Add(new GlacialComponents.Controls.GlacialTreeList.GTLSubItem());
                        newNode.SubItems.Add(new GlacialComponents.Controls.GlacialTreeList.GTLSubItem());
                        newNode.SubItems.Add(new GlacialComponents.Controls.GlacialTreeList.GTLSubItem());
                        // The Tag is the 2DA row index, not the list position. For example, if
                        // rows 0, 1 and 3 are shown and row 2 is removed, the third node has Tag 3
                        // and edits skill 3.
                        newNode.Tag = i;
                    }
                }
            }
            finally
            {
                listSkills.EndUpdate();
            }
        }

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn1 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2SkillCollectionEditControl));
            GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn2 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
            GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn3 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
            GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn4 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
            this.listSkills = new GlacialComponents.Controls.GlacialTreeList.GlacialTreeList();
            this.SuspendLayout();
            // 
            // gtlColumn1
            // 
            gtlColumn1.ImageIndex = -1;
            gtlColumn1.Name = "ColumnName";
            gtlColumn1.SortType = GlacialComponents.Controls.GTLCommon.SortTypes.None;
            resources.ApplyResources(gtlColumn1, "gtlColumn1");
            gtlColumn1.Width = 120;
            // 
            // gtlColumn2
            // 
            gtlColumn2.EmbeddedControlType = GlacialComponents.Controls.GTLCommon.GEmbeddedControlTypes.TextBox;
            gtlColumn2.EmbeddedDisplayConditions = GlacialComponents.Controls.GTLCommon.GEmbeddedDisplayConditions.CurrentItemClick;
            gtlColumn2.ImageIndex = -1;
            gtlColumn2.Name = "ColumnSkill";
            gtlColumn2.SortType = GlacialComponents.Controls.GTLCommon.SortTypes.None;
            resources.ApplyResources(gtlColumn2, "gtlColumn2");
            gtlColumn2.Width = 50;
            // 
            // gtlColumn3
            // 
            gtlColumn3.EmbeddedControlType = GlacialComponents.Controls.GTLCommon.GEmbeddedControlTypes.EmbeddedControl;
            gtlColumn3.EmbeddedDisplayConditions = GlacialComponents.Controls.GTLCommon.GEmbeddedDisplayConditions.CurrentItemSelected;
            gtlColumn3.ImageIndex = -1;
            gtlColumn3.Name = "ColumnPlus";
            gtlColumn3.SortType = GlacialComponents.Controls.GTLCommon.SortTypes.None;
            gtlColumn3.Width = 25;
            // 
            // gtlColumn4
            // 
            gtlColumn4.EmbeddedControlType = GlacialComponents.Controls.GTLCommon.GEmbeddedControlTypes.EmbeddedControl;
            gtlColumn4.EmbeddedDisplayConditions = GlacialComponents.Controls.GTLCommon.GEmbeddedDisplayConditions.CurrentItemSelected;
            gtlColumn4.ImageIndex = -1;
            gtlColumn4.Name = "ColumnMinus";
            gtlColumn4.SortType = GlacialComponents.Controls.GTLCommon.SortTypes.None;
            gtlColumn4.Width = 25;
            // 
            // listSkills
            // 
            this.listSkills.Columns.AddRange(new GlacialComponents.Controls.GlacialTreeList.GTLColumn[] {
            gtlColumn1,
            gtlColumn2,
            gtlColumn3,
            gtlColumn4});
            resources.ApplyResources(this.listSkills, "listSkills");
            this.listSkills.HotTrackingColor = System.Drawing.SystemColors.HotTrack;
            this.listSkills.Name = "listSkills";
            this.listSkills.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.listSkills.SelectionColor = System.Drawing.SystemColors.Highlight;
            this.listSkills.ShowPlusMinus = false;
            this.listSkills.ShowRootLines = false;
            this.listSkills.UnfocusedSelectionColor = System.Drawing.SystemColors.Highlight;
            this.listSkills.AfterCellEdit += new GlacialComponents.Controls.GlacialTreeList.GTLEmbeddedControlEventHandler(this.listSkills_AfterCellEdit);
            // 
            // NWN2SkillCollectionEditControl
            // 
            this.Controls.Add(this.listSkills);
            this.Name = "NWN2SkillCollectionEditControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.NWN2SkillCollectionEditControl_Load);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
        #endregion

        /// <summary>
        /// Fills rank text again once the control loads, for a Skills value that was assigned
        /// before the control was shown.
        /// </summary>
        private void NWN2SkillCollectionEditControl_Load(object sender, System.EventArgs e)
        {
            UpdateSkillText();
        }
        #region 

        /// <summary>
        /// Walks every top-level node; does nothing when Skills is null.
        /// </summary>
        private void UpdateSkillText()
        {
            if (Skills != null)
            {
                for (int i = 0; i < listSkills.Nodes.Count; ++i)
                {
                    UpdateSkillTextForNode(listSkills.Nodes[i]);
                }
            }
        }

        protected void UpdateSkillTextForNode(GlacialComponents.Controls.GlacialTreeList.GTLTreeNode cNode)
        {
            GlacialComponents.Controls.GlacialTreeList.GTLSubItem cSubItem = cNode.SubItems["ColumnSkill"];
            // The bound check keeps the node's Tag inside the collection. A node past the end
            // keeps its current text.
            if (Skills.Count > (int)cNode.Tag)
            {
                cSubItem.Text = Skills[(int)cNode.Tag].Rank.ToString();
            }
        }

        /// <summary>
        /// Runs when the tree list shows an embedded control. The plus and minus columns use Button
        /// templates that appear on the selected row, so this labels each button and ties it to
        /// that row.
        /// </summary>
        private void listSkills_EmbeddedControlShow(object source, GlacialComponents.Controls.GlacialTreeList.GTLEmbeddedControlEventArgs args)
        {
            if (args.Column == listSkills.Columns.GetColumnIndex("ColumnPlus"))
            {
                GlacialComponents.Controls.GlacialTreeList.GTLSubItem cPlusItem = args.TreeNode.SubItems["ColumnPlus"];
                Button btn = args.Control as Button;
                args.Text = "+";
                btn.Text = "+";
                // The button carries its row, so the click handler can reach the skill index
                // through the node's Tag.
                btn.Tag = args.TreeNode;
                btn.Click += new System.EventHandler(HandlePlusButton);
                // The read-only flag is read only at show time. A later SetTreeEnableState call
                // takes effect the next time the buttons are shown.
                btn.Enabled = !m_ReadOnly;
            }
            else if (args.Column == listSkills.Columns.GetColumnIndex("ColumnMinus"))
            {
                GlacialComponents.Controls.GlacialTreeList.GTLSubItem cMinusItem = args.TreeNode.SubItems["ColumnMinus"];
                Button btn = args.Control as Button;
                args.Text = "-";
                btn.Text = "-";
                btn.Tag = args.TreeNode;
                btn.Click += new System.EventHandler(HandleMinusButton);
                btn.Enabled = !m_ReadOnly;
            }
        }

        /// <summary>
        /// Removes the Click handler added on show. A new delegate for the same method and target
        /// compares equal, so -= detaches the earlier one.
        /// </summary>
        private void listSkills_EmbeddedControlHide(object source, GlacialComponents.Controls.GlacialTreeList.GTLEmbeddedControlEventArgs args)
        {
            if (args.Column == listSkills.Columns.GetColumnIndex("ColumnPlus"))
            {
                GlacialComponents.Controls.GlacialTreeList.GTLSubItem cPlusItem = args.TreeNode.SubItems["ColumnPlus"];
                args.Control.Click -= new System.EventHandler(HandlePlusButton);
            }
            else if (args.Column == listSkills.Columns.GetColumnIndex("ColumnMinus"))
            {
                GlacialComponents.Controls.GlacialTreeList.GTLSubItem cMinusItem = args.TreeNode.SubItems["ColumnMinus"];
                args.Control.Click -= new System.EventHandler(HandleMinusButton);
            }
        }

        /// <summary>
        /// Raises the rank of the row's skill and redraws that row, for example from 4 to 5 with
        /// the cell showing "5".
        /// </summary>
        private void HandlePlusButton(object oSender, System.EventArgs e)

        {
            if (m_cSkills != null)
            {
                GlacialComponents.Controls.GlacialTreeList.GTLTreeNode cNode = (oSender as Button).Tag as GlacialComponents.Controls.GlacialTreeList.GTLTreeNode;
                if (m_cSkills.Count > (int)cNode.Tag)
                {
                    m_cSkills[(int)cNode.Tag].Rank++;
                }
                UpdateSkillTextForNode(cNode);
            }
        }


        private void HandleMinusButton(object oSender, System.EventArgs e)
        {
            if (m_cSkills != null)
            {
                GlacialComponents.Controls.GlacialTreeList.GTLTreeNode cNode = (oSender as Button).Tag as GlacialComponents.Controls.GlacialTreeList.GTLTreeNode;
                // A rank of 0 stays 0 (the byte would wrap to 255).
                if (m_cSkills.Count > (int)cNode.Tag && m_cSkills[(int)cNode.Tag].Rank > 0)
                {
                    m_cSkills[(int)cNode.Tag].Rank--;
                }
                UpdateSkillTextForNode(cNode);
            }
        }

        /// <summary>
        /// Runs after the rank text box in ColumnSkill is edited. In read-only mode the typed text
        /// is replaced by the stored rank; otherwise the text is parsed into the rank.
        /// </summary>
        private void listSkills_AfterCellEdit(object source, GlacialComponents.Controls.GlacialTreeList.GTLEmbeddedControlEventArgs args)
        {
            // The Tag is always an int, because UpdateControlText sets it for every node.
            int nTag = (int)args.TreeNode.Tag;

            if (m_cSkills == null)
            {
                return;
            }

            if (m_ReadOnly)
            {
                if (Skills.Count > nTag)
                {
                    args.Control.Text = m_cSkills[nTag].Rank.ToString();
                }
            }
            else
            {
                try
                {
                    if (Skills.Count > nTag)
                    {
                        // Byte.Parse accepts 0 to 255 with surrounding spaces, so " 7" becomes 7,
                        // while "300", "-1", "abc" or empty text throw.
                        m_cSkills[nTag].Rank = Byte.Parse(args.Control.Text);
                    }
                }
                catch (Exception)
                {
                    // On any parse failure both the cell and the stored rank become 0.
                    args.TreeNode.SubItems["ColumnSkill"].Text = "0";
                    if (Skills.Count > nTag)
                    {
                        m_cSkills[nTag].Rank = 0;
                    }
                }

                // Redraws from the stored rank, so the cell shows the parsed number (" 7" shows as
                // "7").
                UpdateSkillTextForNode(args.TreeNode);
            }
        }

        
        #endregion


    /// <summary>
    /// Only flips the flag; buttons already on screen keep their Enabled state until they are shown
    /// again.
    /// </summary>
    public void SetTreeEnableState( bool bEnabled )
    {
        m_ReadOnly = !bEnabled;
    }

    }
}
