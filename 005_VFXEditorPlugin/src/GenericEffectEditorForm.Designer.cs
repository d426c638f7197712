namespace VFXEditorPlugin
{
    partial class GenericEffectEditorForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Splitter splitter1;
        private IxvaBex.NWN2.Views.NWN2PropertyGrid propertyGridGenericEffect;
        private System.Windows.Forms.Panel panelRight;
        private TD.SandBar.ToolBar toolBar1;
        private TD.SandBar.ButtonItem buttonReset;
        private DaltaVex.UI.ElectronPanel electronPanel1;
        private TD.SandBar.ButtonItem buttonReloadTextures;
        private TD.SandBar.SandBarManager sandBarManager1;
        private TD.SandBar.ToolBarContainer leftSandBarDock;
        private TD.SandBar.ToolBarContainer rightSandBarDock;
        private TD.SandBar.ToolBarContainer bottomSandBarDock;
        private TD.SandBar.ToolBarContainer topSandBarDock;
        private TD.SandBar.StatusBar statusBar1;
        private TD.SandBar.StatusBarItem statusBarItem1;
        private IxvaBex.NWN2.UI.ScenePreferencesToolBar toolBar2;
        private DaltaVex.UI.AnimationToolbar toolBarAnimation;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenericEffectEditorForm));
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelRight = new System.Windows.Forms.Panel();
            this.toolBar1 = new TD.SandBar.ToolBar();
            this.buttonReset = new TD.SandBar.ButtonItem();
            this.buttonReloadTextures = new TD.SandBar.ButtonItem();
            this.sandBarManager1 = new TD.SandBar.SandBarManager(this.components);
            this.leftSandBarDock = new TD.SandBar.ToolBarContainer();
            this.rightSandBarDock = new TD.SandBar.ToolBarContainer();
            this.bottomSandBarDock = new TD.SandBar.ToolBarContainer();
            this.topSandBarDock = new TD.SandBar.ToolBarContainer();
            this.toolBar2 = new IxvaBex.NWN2.UI.ScenePreferencesToolBar();
            this.statusBar1 = new TD.SandBar.StatusBar();
            this.statusBarItem1 = new TD.SandBar.StatusBarItem();
            this.electronPanel1 = new DaltaVex.UI.ElectronPanel();
            this.propertyGridGenericEffect = new IxvaBex.NWN2.Views.NWN2PropertyGrid();
            this.toolBarAnimation = new DaltaVex.UI.AnimationToolbar();
            this.panelRight.SuspendLayout();
            this.topSandBarDock.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.propertyGridGenericEffect);
            resources.ApplyResources(this.panelRight, "panelRight");
            this.panelRight.Name = "panelRight";
            // 
            // toolBar1
            // 
            this.toolBar1.DockLine = 1;
            this.toolBar1.Guid = new System.Guid("3bd893df-c454-44d8-8a2a-da7b8b9e3c53");
            this.toolBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonReset,
            this.buttonReloadTextures});
            resources.ApplyResources(this.toolBar1, "toolBar1");
            this.toolBar1.Name = "toolBar1";
            // 
            // buttonReset
            // 
            resources.ApplyResources(this.buttonReset, "buttonReset");
            this.buttonReset.Activate += new System.EventHandler(this.buttonReset_Activate);
            // 
            // buttonReloadTextures
            // 
            resources.ApplyResources(this.buttonReloadTextures, "buttonReloadTextures");
            this.buttonReloadTextures.Activate += new System.EventHandler(this.buttonReloadTextures_Activate);
            // 
            // sandBarManager1
            // 
            this.sandBarManager1.OwnerForm = this;
            // 
            // leftSandBarDock
            // 
            resources.ApplyResources(this.leftSandBarDock, "leftSandBarDock");
            this.leftSandBarDock.Guid = new System.Guid("2184f8c0-1b00-44e0-bd79-e30a86e6bc81");
            this.leftSandBarDock.Manager = this.sandBarManager1;
            this.leftSandBarDock.Name = "leftSandBarDock";
            // 
            // rightSandBarDock
            // 
            resources.ApplyResources(this.rightSandBarDock, "rightSandBarDock");
            this.rightSandBarDock.Guid = new System.Guid("bfb157b0-6757-4a13-930e-1cde8792d28a");
            this.rightSandBarDock.Manager = this.sandBarManager1;
            this.rightSandBarDock.Name = "rightSandBarDock";
            // 
            // bottomSandBarDock
            // 
            resources.ApplyResources(this.bottomSandBarDock, "bottomSandBarDock");
            this.bottomSandBarDock.Guid = new System.Guid("8cef2dc9-f3c5-4b1e-86e9-9fb725976b44");
            this.bottomSandBarDock.Manager = this.sandBarManager1;
            this.bottomSandBarDock.Name = "bottomSandBarDock";
            // 
            // topSandBarDock
            // 
            this.topSandBarDock.Controls.Add(this.toolBar1);
            this.topSandBarDock.Controls.Add(this.toolBar2);
            this.topSandBarDock.Controls.Add(this.toolBarAnimation);
            resources.ApplyResources(this.topSandBarDock, "topSandBarDock");
            this.topSandBarDock.Guid = new System.Guid("5b95732f-f622-45d6-99f7-ddf74ac1338f");
            this.topSandBarDock.Manager = this.sandBarManager1;
            this.topSandBarDock.Name = "topSandBarDock";
            // 
            // toolBar2
            // 
            this.toolBar2.DockLine = 1;
            this.toolBar2.Guid = new System.Guid("914656ac-4c7f-4367-bae3-f40760ab8694");
            resources.ApplyResources(this.toolBar2, "toolBar2");
            this.toolBar2.Name = "toolBar2";
            // 
            // statusBar1
            // 
            resources.ApplyResources(this.statusBar1, "statusBar1");
            this.statusBar1.Guid = new System.Guid("388e0bbb-c3f3-4fcc-8f3c-4ac3b0779ffa");
            this.statusBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.statusBarItem1});
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.OwnerForm = this;
            // 
            // statusBarItem1
            // 
            this.statusBarItem1.Stretch = true;
            // 
            // electronPanel1
            // 
            resources.ApplyResources(this.electronPanel1, "electronPanel1");
            this.electronPanel1.Name = "electronPanel1";
            this.electronPanel1.WindowIndex = 1;
            this.electronPanel1.Load += new System.EventHandler(this.electronPanel1_Load);
            // 
            // propertyGridGenericEffect
            // 
            resources.ApplyResources(this.propertyGridGenericEffect, "propertyGridGenericEffect");
            this.propertyGridGenericEffect.Minimal = true;
            this.propertyGridGenericEffect.Name = "propertyGridGenericEffect";
            this.propertyGridGenericEffect.ShowBlueprintChangeToolbarButtons = true;
            this.propertyGridGenericEffect.ShowPreview = true;
            this.propertyGridGenericEffect.UndoObject = null;
            // 
            // toolBarAnimation
            // 
            this.toolBarAnimation.Guid = new System.Guid("88d6db36-90d3-4829-b682-164fb9e3f65d");
            resources.ApplyResources(this.toolBarAnimation, "toolBarAnimation");
            this.toolBarAnimation.Name = "toolBarAnimation";
            // 
            // GenericEffectEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.electronPanel1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.leftSandBarDock);
            this.Controls.Add(this.rightSandBarDock);
            this.Controls.Add(this.bottomSandBarDock);
            this.Controls.Add(this.topSandBarDock);
            this.Controls.Add(this.statusBar1);
            this.Name = "GenericEffectEditorForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.GenericEffectEditorForm_Closing);
            this.Load += new System.EventHandler(this.GenericEffectEditorForm_Load);
            this.panelRight.ResumeLayout(false);
            this.topSandBarDock.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
