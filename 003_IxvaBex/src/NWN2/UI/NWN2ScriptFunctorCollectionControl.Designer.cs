namespace IxvaBex.NWN2.UI
{
    partial class NWN2ScriptFunctorCollectionControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2ScriptFunctorCollectionControl));
            GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn1 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
            GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn2 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
            GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn3 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
            GlacialComponents.Controls.GlacialTreeList.GTLColumn gtlColumn4 = new GlacialComponents.Controls.GlacialTreeList.GTLColumn();
            this.toolBar1 = new TD.SandBar.ToolBar();
            this.buttonAdd = new TD.SandBar.ButtonItem();
            this.buttonRemove = new TD.SandBar.ButtonItem();
            this.buttonMoveUp = new TD.SandBar.ButtonItem();
            this.buttonMoveDown = new TD.SandBar.ButtonItem();
            this.buttonPreview = new TD.SandBar.ButtonItem();
            this.listFunctors = new GlacialComponents.Controls.GlacialTreeList.GlacialTreeList();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.previewScript = new IxvaBex.NWN2.UI.NWN2ScriptPreviewer();
            this.SuspendLayout();
            // 
            // toolBar1
            // 
            this.toolBar1.Guid = new System.Guid("a5728b80-c715-4348-a854-105e771f802d");
            this.toolBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonAdd,
            this.buttonRemove,
            this.buttonMoveUp,
            this.buttonMoveDown,
            this.buttonPreview});
            resources.ApplyResources(this.toolBar1, "toolBar1");
            this.toolBar1.Name = "toolBar1";
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Activate += new System.EventHandler(this.buttonAdd_Activate);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Enabled = false;
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Activate += new System.EventHandler(this.buttonRemove_Activate);
            // 
            // buttonMoveUp
            // 
            this.buttonMoveUp.BeginGroup = true;
            resources.ApplyResources(this.buttonMoveUp, "buttonMoveUp");
            this.buttonMoveUp.Activate += new System.EventHandler(this.buttonMoveUp_Activate);
            // 
            // buttonMoveDown
            // 
            resources.ApplyResources(this.buttonMoveDown, "buttonMoveDown");
            this.buttonMoveDown.Activate += new System.EventHandler(this.buttonMoveDown_Activate);
            // 
            // buttonPreview
            // 
            this.buttonPreview.BeginGroup = true;
            this.buttonPreview.Checked = true;
            resources.ApplyResources(this.buttonPreview, "buttonPreview");
            this.buttonPreview.Activate += new System.EventHandler(this.buttonPreview_Activate);
            // 
            // listFunctors
            // 
            this.listFunctors.AllowDrop = true;
            gtlColumn1.BackColor = System.Drawing.Color.Gray;
            gtlColumn1.ForeColor = System.Drawing.Color.Gray;
            gtlColumn1.ImageIndex = -1;
            gtlColumn1.Name = "Column1";
            resources.ApplyResources(gtlColumn1, "gtlColumn1");
            gtlColumn1.Width = 40;
            gtlColumn2.EmbeddedControlType = GlacialComponents.Controls.GTLCommon.GEmbeddedControlTypes.Button;
            gtlColumn2.EmbeddedDisplayConditions = GlacialComponents.Controls.GTLCommon.GEmbeddedDisplayConditions.SingleClick;
            gtlColumn2.ImageIndex = -1;
            gtlColumn2.Name = "AndOr";
            resources.ApplyResources(gtlColumn2, "gtlColumn2");
            gtlColumn3.CheckBoxes = true;
            gtlColumn3.ImageIndex = -1;
            gtlColumn3.Name = "Not";
            resources.ApplyResources(gtlColumn3, "gtlColumn3");
            gtlColumn3.Width = 50;
            gtlColumn4.EmbeddedControlType = GlacialComponents.Controls.GTLCommon.GEmbeddedControlTypes.Button;
            gtlColumn4.EmbeddedDisplayConditions = GlacialComponents.Controls.GTLCommon.GEmbeddedDisplayConditions.SingleClick;
            gtlColumn4.ImageIndex = -1;
            gtlColumn4.Name = "Script";
            resources.ApplyResources(gtlColumn4, "gtlColumn4");
            gtlColumn4.Width = 750;
            this.listFunctors.Columns.AddRange(new GlacialComponents.Controls.GlacialTreeList.GTLColumn[] {
            gtlColumn1,
            gtlColumn2,
            gtlColumn3,
            gtlColumn4});
            resources.ApplyResources(this.listFunctors, "listFunctors");
            this.listFunctors.HotTrackingColor = System.Drawing.SystemColors.HotTrack;
            this.listFunctors.MinimumItemHeight = 24;
            this.listFunctors.ItemHeight = 24;
            this.listFunctors.MultiSelect = true;
            this.listFunctors.Name = "listFunctors";
            this.listFunctors.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.listFunctors.SelectionColor = System.Drawing.SystemColors.Highlight;
            this.listFunctors.UnfocusedSelectionColor = System.Drawing.SystemColors.Highlight;
            this.listFunctors.NodeDrag += new GlacialComponents.Controls.GlacialTreeList.GTLEventHandler(this.listFunctors_NodeDrag);
            this.listFunctors.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.listFunctors_GiveFeedback);
            this.listFunctors.DragDrop += new System.Windows.Forms.DragEventHandler(this.listFunctors_DragDrop);
            this.listFunctors.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listFunctors_KeyDown);
            this.listFunctors.AfterCheck += new GlacialComponents.Controls.GlacialTreeList.GTLEventHandler(this.listFunctors_AfterCheck);
            this.listFunctors.SelectedIndexChanged += new GlacialComponents.Controls.GlacialTreeList.GTSelectionChangedEventHandler(this.listFunctors_SelectedIndexChanged);
            this.listFunctors.EmbeddedControlHide += new GlacialComponents.Controls.GlacialTreeList.GTLEmbeddedControlEventHandler(this.listFunctors_EmbeddedControlHide);
            this.listFunctors.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.listFunctors_QueryContinueDrag);
            this.listFunctors.DragOver += new System.Windows.Forms.DragEventHandler(this.listFunctors_DragOver);
            this.listFunctors.EmbeddedControlShow += new GlacialComponents.Controls.GlacialTreeList.GTLEmbeddedControlEventHandler(this.listFunctors_EmbeddedControlShow);
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // previewScript
            // 
            resources.ApplyResources(this.previewScript, "previewScript");
            this.previewScript.Name = "previewScript";
            // 
            // NWN2ScriptFunctorCollectionControl
            // 
            this.Controls.Add(this.listFunctors);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.previewScript);
            this.Controls.Add(this.toolBar1);
            this.Name = "NWN2ScriptFunctorCollectionControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.NWN2ScriptFunctorCollectionControl_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private TD.SandBar.ToolBar toolBar1;
        private TD.SandBar.ButtonItem buttonAdd;
        private TD.SandBar.ButtonItem buttonRemove;
        private GlacialComponents.Controls.GlacialTreeList.GlacialTreeList listFunctors;
        private TD.SandBar.ButtonItem buttonMoveUp;
        private TD.SandBar.ButtonItem buttonMoveDown;
        private TD.SandBar.ButtonItem buttonPreview;
        private System.Windows.Forms.Splitter splitter1;
        private NWN2ScriptPreviewer previewScript;
    }
}
