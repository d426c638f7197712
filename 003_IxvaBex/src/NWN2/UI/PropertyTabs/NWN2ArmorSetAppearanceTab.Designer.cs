
namespace IxvaBex.NWN2.UI.PropertyTabs
{
    public partial class NWN2ArmorSetAppearanceTab
    {
        private System.ComponentModel.IContainer components = null;
        private DaltaVex.UI.ElectronPanel electronPanel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panelRight;
        private ArmorAccessoryEditControl armorAccessoryEditControl22;
        private ArmorAccessoryEditControl armorAccessoryEditControl21;
        private ArmorAccessoryEditControl armorAccessoryEditControl20;
        private ArmorAccessoryEditControl armorAccessoryEditControl19;
        private ArmorAccessoryEditControl armorAccessoryEditControl18;
        private ArmorAccessoryEditControl armorAccessoryEditControl17;
        private ArmorAccessoryEditControl armorAccessoryEditControl16;
        private ArmorAccessoryEditControl armorAccessoryEditControl15;
        private ArmorAccessoryEditControl armorAccessoryEditControl14;
        private ArmorAccessoryEditControl armorAccessoryEditControl13;
        private ArmorAccessoryEditControl armorAccessoryEditControl12;
        private ArmorAccessoryEditControl armorAccessoryEditControl11;
        private ArmorAccessoryEditControl armorAccessoryEditControl10;
        private ArmorAccessoryEditControl armorAccessoryEditControl9;
        private ArmorAccessoryEditControl armorAccessoryEditControl8;
        private ArmorAccessoryEditControl armorAccessoryEditControl7;
        private ArmorAccessoryEditControl armorAccessoryEditControl6;
        private ArmorAccessoryEditControl armorAccessoryEditControl5;
        private ArmorAccessoryEditControl armorAccessoryEditControl4;
        private ArmorAccessoryEditControl armorAccessoryEditControl3;
        private ArmorAccessoryEditControl armorAccessoryEditControl2;
        private ArmorAccessoryEditControl armorAccessoryEditControl1;
        private System.Windows.Forms.Panel panelArmorTypes;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Label labelTypeChest;
        private System.Windows.Forms.Label labelVariationChest;
        private System.Windows.Forms.ComboBox comboBoxArmorTypeChest;
        private System.Windows.Forms.ComboBox comboBoxArmorVariationChest;
        private System.Windows.Forms.Label labelTypeHelm;
        private System.Windows.Forms.Label labelVariationHelm;
        private System.Windows.Forms.ComboBox comboBoxArmorTypeHelm;
        private System.Windows.Forms.ComboBox comboBoxArmorVariationHelm;
        private System.Windows.Forms.Label labelTypeBoots;
        private System.Windows.Forms.Label labelVariationBoots;
        private System.Windows.Forms.ComboBox comboBoxArmorTypeBoots;
        private System.Windows.Forms.ComboBox comboBoxArmorVariationBoots;
        private System.Windows.Forms.Label labelTypeGloves;
        private System.Windows.Forms.Label labelVariationGloves;
        private System.Windows.Forms.ComboBox comboBoxArmorTypeGloves;
        private System.Windows.Forms.ComboBox comboBoxArmorVariationGloves;
        private System.Windows.Forms.Label labelTypeBelt;
        private System.Windows.Forms.Label labelVariationBelt;
        private System.Windows.Forms.ComboBox comboBoxArmorTypeBelt;
        private System.Windows.Forms.ComboBox comboBoxArmorVariationBelt;
        private System.Windows.Forms.Label labelTypeCloak;
        private System.Windows.Forms.Label labelVariationCloak;
        private System.Windows.Forms.ComboBox comboBoxArmorTypeCloak;
        private System.Windows.Forms.ComboBox comboBoxArmorVariationCloak;
        private System.Windows.Forms.CheckBox checkBoxFemale;
        private System.Windows.Forms.CheckBox checkBoxHasHelm;
        private System.Windows.Forms.CheckBox checkBoxHasBoots;
        private System.Windows.Forms.CheckBox checkBoxHasGloves;
        private System.Windows.Forms.CheckBox checkBoxHasBelt;
        private System.Windows.Forms.CheckBox checkBoxHasCloak;
        private DaltaVex.UI.TintButtonSet buttonBaseTint;
        private DaltaVex.UI.TintButtonSet buttonHelmTint;
        private DaltaVex.UI.TintButtonSet buttonBootsTint;
        private DaltaVex.UI.TintButtonSet buttonGlovesTint;
        private DaltaVex.UI.TintButtonSet buttonBeltTint;
        private DaltaVex.UI.TintButtonSet buttonCloakTint;
        private System.Windows.Forms.Button buttonApplyToAll;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                RemoveExternalAppearanceChangeHandler();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2ArmorSetAppearanceTab));
            this.panel1 = new System.Windows.Forms.Panel();
            this.electronPanel = new DaltaVex.UI.ElectronPanel();
            this.panelArmorTypes = new System.Windows.Forms.Panel();
            this.labelTypeChest = new System.Windows.Forms.Label();
            this.labelVariationChest = new System.Windows.Forms.Label();
            this.labelTypeHelm = new System.Windows.Forms.Label();
            this.labelVariationHelm = new System.Windows.Forms.Label();
            this.labelTypeBoots = new System.Windows.Forms.Label();
            this.labelVariationBoots = new System.Windows.Forms.Label();
            this.labelTypeGloves = new System.Windows.Forms.Label();
            this.labelVariationGloves = new System.Windows.Forms.Label();
            this.labelTypeBelt = new System.Windows.Forms.Label();
            this.labelVariationBelt = new System.Windows.Forms.Label();
            this.labelTypeCloak = new System.Windows.Forms.Label();
            this.labelVariationCloak = new System.Windows.Forms.Label();
            this.buttonBaseTint = new DaltaVex.UI.TintButtonSet();
            this.buttonHelmTint = new DaltaVex.UI.TintButtonSet();
            this.buttonBootsTint = new DaltaVex.UI.TintButtonSet();
            this.buttonGlovesTint = new DaltaVex.UI.TintButtonSet();
            this.buttonBeltTint = new DaltaVex.UI.TintButtonSet();
            this.buttonCloakTint = new DaltaVex.UI.TintButtonSet();
            this.buttonApplyToAll = new System.Windows.Forms.Button();
            this.comboBoxArmorTypeChest = new System.Windows.Forms.ComboBox();
            this.comboBoxArmorVariationChest = new System.Windows.Forms.ComboBox();
            this.comboBoxArmorTypeHelm = new System.Windows.Forms.ComboBox();
            this.comboBoxArmorVariationHelm = new System.Windows.Forms.ComboBox();
            this.comboBoxArmorTypeBoots = new System.Windows.Forms.ComboBox();
            this.comboBoxArmorVariationBoots = new System.Windows.Forms.ComboBox();
            this.comboBoxArmorTypeGloves = new System.Windows.Forms.ComboBox();
            this.comboBoxArmorVariationGloves = new System.Windows.Forms.ComboBox();
            this.comboBoxArmorTypeBelt = new System.Windows.Forms.ComboBox();
            this.comboBoxArmorVariationBelt = new System.Windows.Forms.ComboBox();
            this.comboBoxArmorTypeCloak = new System.Windows.Forms.ComboBox();
            this.comboBoxArmorVariationCloak = new System.Windows.Forms.ComboBox();
            this.checkBoxHasHelm = new System.Windows.Forms.CheckBox();
            this.checkBoxFemale = new System.Windows.Forms.CheckBox();
            this.checkBoxHasBoots = new System.Windows.Forms.CheckBox();
            this.checkBoxHasGloves = new System.Windows.Forms.CheckBox();
            this.checkBoxHasBelt = new System.Windows.Forms.CheckBox();
            this.checkBoxHasCloak = new System.Windows.Forms.CheckBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.panelRight = new System.Windows.Forms.Panel();
            this.armorAccessoryEditControl22 = new IxvaBex.NWN2.UI.PropertyTabs.ArmorAccessoryEditControl();
            this.armorAccessoryEditControl21 = new IxvaBex.NWN2.UI.PropertyTabs.ArmorAccessoryEditControl();
            this.armorAccessoryEditControl20 = new IxvaBex.NWN2.UI.PropertyTabs.ArmorAccessoryEditControl();
            this.armorAccessoryEditControl19 = new IxvaBex.NWN2.UI.PropertyTabs.ArmorAccessoryEditControl();
            this.armorAccessoryEditControl18 = new IxvaBex.NWN2.UI.PropertyTabs.ArmorAccessoryEditControl();
            this.armorAccessoryEditControl17 = new IxvaBex.NWN2.UI.PropertyTabs.ArmorAccessoryEditControl();
            this.armorAccessoryEditControl16 = new IxvaBex.NWN2.UI.PropertyTabs.ArmorAccessoryEditControl();
            this.armorAccessoryEditControl15 = new IxvaBex.NWN2.UI.PropertyTabs.ArmorAccessoryEditControl();
            this.armorAccessoryEditControl14 = new IxvaBex.NWN2.UI.PropertyTabs.ArmorAccessoryEditControl();
            this.armorAccessoryEditControl13 = new IxvaBex.NWN2.UI.PropertyTabs.ArmorAccessoryEditControl();
            this.armorAccessoryEditControl12 = new IxvaBex.NWN2.UI.PropertyTabs.ArmorAccessoryEditControl();
            this.armorAccessoryEditControl11 = new IxvaBex.NWN2.UI.PropertyTabs.ArmorAccessoryEditControl();
            this.armorAccessoryEditControl10 = new IxvaBex.NWN2.UI.PropertyTabs.ArmorAccessoryEditControl();
            this.armorAccessoryEditControl9 = new IxvaBex.NWN2.UI.PropertyTabs.ArmorAccessoryEditControl();
            this.armorAccessoryEditControl8 = new IxvaBex.NWN2.UI.PropertyTabs.ArmorAccessoryEditControl();
            this.armorAccessoryEditControl7 = new IxvaBex.NWN2.UI.PropertyTabs.ArmorAccessoryEditControl();
            this.armorAccessoryEditControl6 = new IxvaBex.NWN2.UI.PropertyTabs.ArmorAccessoryEditControl();
            this.armorAccessoryEditControl5 = new IxvaBex.NWN2.UI.PropertyTabs.ArmorAccessoryEditControl();
            this.armorAccessoryEditControl4 = new IxvaBex.NWN2.UI.PropertyTabs.ArmorAccessoryEditControl();
            this.armorAccessoryEditControl3 = new IxvaBex.NWN2.UI.PropertyTabs.ArmorAccessoryEditControl();
            this.armorAccessoryEditControl2 = new IxvaBex.NWN2.UI.PropertyTabs.ArmorAccessoryEditControl();
            this.armorAccessoryEditControl1 = new IxvaBex.NWN2.UI.PropertyTabs.ArmorAccessoryEditControl();
            this.panel1.SuspendLayout();
            this.panelArmorTypes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.electronPanel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(180, 490);
            this.panel1.TabIndex = 1;
            // 
            // electronPanel
            // 
            this.electronPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.electronPanel.Location = new System.Drawing.Point(0, 0);
            this.electronPanel.Name = "electronPanel";
            this.electronPanel.Size = new System.Drawing.Size(176, 486);
            this.electronPanel.TabIndex = 0;
            this.electronPanel.Visible = false;
            this.electronPanel.WindowIndex = 4;
            // 
            // panelArmorTypes
            // 
            this.panelArmorTypes.AutoScroll = true;
            this.panelArmorTypes.Controls.Add(this.labelTypeChest);
            this.panelArmorTypes.Controls.Add(this.labelVariationChest);
            this.panelArmorTypes.Controls.Add(this.labelTypeHelm);
            this.panelArmorTypes.Controls.Add(this.labelVariationHelm);
            this.panelArmorTypes.Controls.Add(this.labelTypeBoots);
            this.panelArmorTypes.Controls.Add(this.labelVariationBoots);
            this.panelArmorTypes.Controls.Add(this.labelTypeGloves);
            this.panelArmorTypes.Controls.Add(this.labelVariationGloves);
            this.panelArmorTypes.Controls.Add(this.labelTypeBelt);
            this.panelArmorTypes.Controls.Add(this.labelVariationBelt);
            this.panelArmorTypes.Controls.Add(this.labelTypeCloak);
            this.panelArmorTypes.Controls.Add(this.labelVariationCloak);
            this.panelArmorTypes.Controls.Add(this.buttonBaseTint);
            this.panelArmorTypes.Controls.Add(this.buttonHelmTint);
            this.panelArmorTypes.Controls.Add(this.buttonBootsTint);
            this.panelArmorTypes.Controls.Add(this.buttonGlovesTint);
            this.panelArmorTypes.Controls.Add(this.buttonBeltTint);
            this.panelArmorTypes.Controls.Add(this.buttonCloakTint);
            this.panelArmorTypes.Controls.Add(this.buttonApplyToAll);
            this.panelArmorTypes.Controls.Add(this.comboBoxArmorTypeChest);
            this.panelArmorTypes.Controls.Add(this.comboBoxArmorVariationChest);
            this.panelArmorTypes.Controls.Add(this.comboBoxArmorTypeHelm);
            this.panelArmorTypes.Controls.Add(this.comboBoxArmorVariationHelm);
            this.panelArmorTypes.Controls.Add(this.comboBoxArmorTypeBoots);
            this.panelArmorTypes.Controls.Add(this.comboBoxArmorVariationBoots);
            this.panelArmorTypes.Controls.Add(this.comboBoxArmorTypeGloves);
            this.panelArmorTypes.Controls.Add(this.comboBoxArmorVariationGloves);
            this.panelArmorTypes.Controls.Add(this.comboBoxArmorTypeBelt);
            this.panelArmorTypes.Controls.Add(this.comboBoxArmorVariationBelt);
            this.panelArmorTypes.Controls.Add(this.comboBoxArmorTypeCloak);
            this.panelArmorTypes.Controls.Add(this.comboBoxArmorVariationCloak);
            this.panelArmorTypes.Controls.Add(this.checkBoxHasHelm);
            this.panelArmorTypes.Controls.Add(this.checkBoxFemale);
            this.panelArmorTypes.Controls.Add(this.checkBoxHasBoots);
            this.panelArmorTypes.Controls.Add(this.checkBoxHasGloves);
            this.panelArmorTypes.Controls.Add(this.checkBoxHasBelt);
            this.panelArmorTypes.Controls.Add(this.checkBoxHasCloak);
            this.panelArmorTypes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelArmorTypes.Location = new System.Drawing.Point(0, 0);
            this.panelArmorTypes.Name = "panelArmorTypes";
            this.panelArmorTypes.Size = new System.Drawing.Size(246, 128);
            this.panelArmorTypes.TabIndex = 1;
            // 
            // labelTypeChest
            // 
            this.labelTypeChest.AutoSize = true;
            this.labelTypeChest.Location = new System.Drawing.Point(6, 7);
            this.labelTypeChest.Name = "labelTypeChest";
            this.labelTypeChest.Size = new System.Drawing.Size(56, 13);
            this.labelTypeChest.TabIndex = 3;
            this.labelTypeChest.Text = "Main type:";
            // 
            // labelVariationChest
            // 
            this.labelVariationChest.AutoSize = true;
            this.labelVariationChest.Location = new System.Drawing.Point(6, 34);
            this.labelVariationChest.Name = "labelVariationChest";
            this.labelVariationChest.Size = new System.Drawing.Size(76, 13);
            this.labelVariationChest.TabIndex = 2;
            this.labelVariationChest.Text = "Main variation:";
            // 
            // labelTypeHelm
            // 
            this.labelTypeHelm.AutoSize = true;
            this.labelTypeHelm.Location = new System.Drawing.Point(6, 112);
            this.labelTypeHelm.Name = "labelTypeHelm";
            this.labelTypeHelm.Size = new System.Drawing.Size(57, 13);
            this.labelTypeHelm.TabIndex = 3;
            this.labelTypeHelm.Text = "Helm type:";
            // 
            // labelVariationHelm
            // 
            this.labelVariationHelm.AutoSize = true;
            this.labelVariationHelm.Location = new System.Drawing.Point(6, 139);
            this.labelVariationHelm.Name = "labelVariationHelm";
            this.labelVariationHelm.Size = new System.Drawing.Size(77, 13);
            this.labelVariationHelm.TabIndex = 2;
            this.labelVariationHelm.Text = "Helm variation:";
            // 
            // labelTypeBoots
            // 
            this.labelTypeBoots.AutoSize = true;
            this.labelTypeBoots.Location = new System.Drawing.Point(6, 193);
            this.labelTypeBoots.Name = "labelTypeBoots";
            this.labelTypeBoots.Size = new System.Drawing.Size(60, 13);
            this.labelTypeBoots.TabIndex = 3;
            this.labelTypeBoots.Text = "Boots type:";
            // 
            // labelVariationBoots
            // 
            this.labelVariationBoots.AutoSize = true;
            this.labelVariationBoots.Location = new System.Drawing.Point(6, 220);
            this.labelVariationBoots.Name = "labelVariationBoots";
            this.labelVariationBoots.Size = new System.Drawing.Size(80, 13);
            this.labelVariationBoots.TabIndex = 2;
            this.labelVariationBoots.Text = "Boots variation:";
            // 
            // labelTypeGloves
            // 
            this.labelTypeGloves.AutoSize = true;
            this.labelTypeGloves.Location = new System.Drawing.Point(6, 274);
            this.labelTypeGloves.Name = "labelTypeGloves";
            this.labelTypeGloves.Size = new System.Drawing.Size(66, 13);
            this.labelTypeGloves.TabIndex = 3;
            this.labelTypeGloves.Text = "Gloves type:";
            // 
            // labelVariationGloves
            // 
            this.labelVariationGloves.AutoSize = true;
            this.labelVariationGloves.Location = new System.Drawing.Point(6, 301);
            this.labelVariationGloves.Name = "labelVariationGloves";
            this.labelVariationGloves.Size = new System.Drawing.Size(86, 13);
            this.labelVariationGloves.TabIndex = 2;
            this.labelVariationGloves.Text = "Gloves variation:";
            // 
            // labelTypeBelt
            // 
            this.labelTypeBelt.AutoSize = true;
            this.labelTypeBelt.Location = new System.Drawing.Point(6, 355);
            this.labelTypeBelt.Name = "labelTypeBelt";
            this.labelTypeBelt.Size = new System.Drawing.Size(51, 13);
            this.labelTypeBelt.TabIndex = 3;
            this.labelTypeBelt.Text = "Belt type:";
            // 
            // labelVariationBelt
            // 
            this.labelVariationBelt.AutoSize = true;
            this.labelVariationBelt.Location = new System.Drawing.Point(6, 382);
            this.labelVariationBelt.Name = "labelVariationBelt";
            this.labelVariationBelt.Size = new System.Drawing.Size(71, 13);
            this.labelVariationBelt.TabIndex = 2;
            this.labelVariationBelt.Text = "Belt variation:";
            // 
            // labelTypeCloak
            // 
            this.labelTypeCloak.AutoSize = true;
            this.labelTypeCloak.Location = new System.Drawing.Point(6, 436);
            this.labelTypeCloak.Name = "labelTypeCloak";
            this.labelTypeCloak.Size = new System.Drawing.Size(60, 13);
            this.labelTypeCloak.TabIndex = 3;
            this.labelTypeCloak.Text = "Cloak type:";
            // 
            // labelVariationCloak
            // 
            this.labelVariationCloak.AutoSize = true;
            this.labelVariationCloak.Location = new System.Drawing.Point(6, 463);
            this.labelVariationCloak.Name = "labelVariationCloak";
            this.labelVariationCloak.Size = new System.Drawing.Size(80, 13);
            this.labelVariationCloak.TabIndex = 2;
            this.labelVariationCloak.Text = "Cloak variation:";
            // 
            // buttonBaseTint
            // 
            this.buttonBaseTint.Location = new System.Drawing.Point(24, 57);
            this.buttonBaseTint.Name = "buttonBaseTint";
            this.buttonBaseTint.Size = new System.Drawing.Size(200, 20);
            this.buttonBaseTint.TabIndex = 4;
            this.buttonBaseTint.Tint = ((DaltaVex.Utils.OEITintSet)(resources.GetObject("buttonBaseTint.Tint")));
            // 
            // buttonHelmTint
            // 
            this.buttonHelmTint.Location = new System.Drawing.Point(24, 162);
            this.buttonHelmTint.Name = "buttonHelmTint";
            this.buttonHelmTint.Size = new System.Drawing.Size(200, 20);
            this.buttonHelmTint.TabIndex = 5;
            this.buttonHelmTint.Tint = ((DaltaVex.Utils.OEITintSet)(resources.GetObject("buttonHelmTint.Tint")));
            // 
            // buttonBootsTint
            // 
            this.buttonBootsTint.Location = new System.Drawing.Point(24, 243);
            this.buttonBootsTint.Name = "buttonBootsTint";
            this.buttonBootsTint.Size = new System.Drawing.Size(200, 20);
            this.buttonBootsTint.TabIndex = 6;
            this.buttonBootsTint.Tint = ((DaltaVex.Utils.OEITintSet)(resources.GetObject("buttonBootsTint.Tint")));
            // 
            // buttonGlovesTint
            // 
            this.buttonGlovesTint.Location = new System.Drawing.Point(24, 324);
            this.buttonGlovesTint.Name = "buttonGlovesTint";
            this.buttonGlovesTint.Size = new System.Drawing.Size(200, 20);
            this.buttonGlovesTint.TabIndex = 7;
            this.buttonGlovesTint.Tint = ((DaltaVex.Utils.OEITintSet)(resources.GetObject("buttonGlovesTint.Tint")));
            // 
            // buttonBeltTint
            // 
            this.buttonBeltTint.Location = new System.Drawing.Point(24, 405);
            this.buttonBeltTint.Name = "buttonBeltTint";
            this.buttonBeltTint.Size = new System.Drawing.Size(200, 20);
            this.buttonBeltTint.TabIndex = 8;
            this.buttonBeltTint.Tint = ((DaltaVex.Utils.OEITintSet)(resources.GetObject("buttonBeltTint.Tint")));
            // 
            // buttonCloakTint
            // 
            this.buttonCloakTint.Location = new System.Drawing.Point(24, 486);
            this.buttonCloakTint.Name = "buttonCloakTint";
            this.buttonCloakTint.Size = new System.Drawing.Size(200, 20);
            this.buttonCloakTint.TabIndex = 9;
            this.buttonCloakTint.Tint = ((DaltaVex.Utils.OEITintSet)(resources.GetObject("buttonCloakTint.Tint")));
            // 
            // buttonApplyToAll
            // 
            this.buttonApplyToAll.Location = new System.Drawing.Point(24, 81);
            this.buttonApplyToAll.Name = "buttonApplyToAll";
            this.buttonApplyToAll.Size = new System.Drawing.Size(150, 24);
            this.buttonApplyToAll.TabIndex = 10;
            this.buttonApplyToAll.Text = "Apply To All";
            // 
            // comboBoxArmorTypeChest
            // 
            this.comboBoxArmorTypeChest.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxArmorTypeChest.FormattingEnabled = true;
            this.comboBoxArmorTypeChest.Location = new System.Drawing.Point(100, 3);
            this.comboBoxArmorTypeChest.Name = "comboBoxArmorTypeChest";
            this.comboBoxArmorTypeChest.Size = new System.Drawing.Size(121, 21);
            this.comboBoxArmorTypeChest.TabIndex = 1;
            this.comboBoxArmorTypeChest.SelectedIndexChanged += new System.EventHandler(this.comboBoxArmorTypeChest_SelectedIndexChanged);
            // 
            // comboBoxArmorVariationChest
            // 
            this.comboBoxArmorVariationChest.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxArmorVariationChest.FormattingEnabled = true;
            this.comboBoxArmorVariationChest.Location = new System.Drawing.Point(100, 30);
            this.comboBoxArmorVariationChest.Name = "comboBoxArmorVariationChest";
            this.comboBoxArmorVariationChest.Size = new System.Drawing.Size(121, 21);
            this.comboBoxArmorVariationChest.TabIndex = 0;
            this.comboBoxArmorVariationChest.SelectedIndexChanged += new System.EventHandler(this.comboBoxArmorVariationChest_SelectedIndexChanged);
            // 
            // comboBoxArmorTypeHelm
            // 
            this.comboBoxArmorTypeHelm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxArmorTypeHelm.FormattingEnabled = true;
            this.comboBoxArmorTypeHelm.Location = new System.Drawing.Point(100, 108);
            this.comboBoxArmorTypeHelm.Name = "comboBoxArmorTypeHelm";
            this.comboBoxArmorTypeHelm.Size = new System.Drawing.Size(121, 21);
            this.comboBoxArmorTypeHelm.TabIndex = 1;
            this.comboBoxArmorTypeHelm.SelectedIndexChanged += new System.EventHandler(this.comboBoxArmorTypeHelm_SelectedIndexChanged);
            // 
            // comboBoxArmorVariationHelm
            // 
            this.comboBoxArmorVariationHelm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxArmorVariationHelm.FormattingEnabled = true;
            this.comboBoxArmorVariationHelm.Location = new System.Drawing.Point(100, 135);
            this.comboBoxArmorVariationHelm.Name = "comboBoxArmorVariationHelm";
            this.comboBoxArmorVariationHelm.Size = new System.Drawing.Size(121, 21);
            this.comboBoxArmorVariationHelm.TabIndex = 0;
            this.comboBoxArmorVariationHelm.SelectedIndexChanged += new System.EventHandler(this.comboBoxArmorVariationHelm_SelectedIndexChanged);
            // 
            // comboBoxArmorTypeBoots
            // 
            this.comboBoxArmorTypeBoots.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxArmorTypeBoots.FormattingEnabled = true;
            this.comboBoxArmorTypeBoots.Location = new System.Drawing.Point(100, 189);
            this.comboBoxArmorTypeBoots.Name = "comboBoxArmorTypeBoots";
            this.comboBoxArmorTypeBoots.Size = new System.Drawing.Size(121, 21);
            this.comboBoxArmorTypeBoots.TabIndex = 1;
            this.comboBoxArmorTypeBoots.SelectedIndexChanged += new System.EventHandler(this.comboBoxArmorTypeBoots_SelectedIndexChanged);
            // 
            // comboBoxArmorVariationBoots
            // 
            this.comboBoxArmorVariationBoots.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxArmorVariationBoots.FormattingEnabled = true;
            this.comboBoxArmorVariationBoots.Location = new System.Drawing.Point(100, 216);
            this.comboBoxArmorVariationBoots.Name = "comboBoxArmorVariationBoots";
            this.comboBoxArmorVariationBoots.Size = new System.Drawing.Size(121, 21);
            this.comboBoxArmorVariationBoots.TabIndex = 0;
            this.comboBoxArmorVariationBoots.SelectedIndexChanged += new System.EventHandler(this.comboBoxArmorVariationBoots_SelectedIndexChanged);
            // 
            // comboBoxArmorTypeGloves
            // 
            this.comboBoxArmorTypeGloves.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxArmorTypeGloves.FormattingEnabled = true;
            this.comboBoxArmorTypeGloves.Location = new System.Drawing.Point(100, 270);
            this.comboBoxArmorTypeGloves.Name = "comboBoxArmorTypeGloves";
            this.comboBoxArmorTypeGloves.Size = new System.Drawing.Size(121, 21);
            this.comboBoxArmorTypeGloves.TabIndex = 1;
            this.comboBoxArmorTypeGloves.SelectedIndexChanged += new System.EventHandler(this.comboBoxArmorTypeGloves_SelectedIndexChanged);
            // 
            // comboBoxArmorVariationGloves
            // 
            this.comboBoxArmorVariationGloves.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxArmorVariationGloves.FormattingEnabled = true;
            this.comboBoxArmorVariationGloves.Location = new System.Drawing.Point(100, 297);
            this.comboBoxArmorVariationGloves.Name = "comboBoxArmorVariationGloves";
            this.comboBoxArmorVariationGloves.Size = new System.Drawing.Size(121, 21);
            this.comboBoxArmorVariationGloves.TabIndex = 0;
            this.comboBoxArmorVariationGloves.SelectedIndexChanged += new System.EventHandler(this.comboBoxArmorVariationGloves_SelectedIndexChanged);
            // 
            // comboBoxArmorTypeBelt
            // 
            this.comboBoxArmorTypeBelt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxArmorTypeBelt.FormattingEnabled = true;
            this.comboBoxArmorTypeBelt.Location = new System.Drawing.Point(100, 351);
            this.comboBoxArmorTypeBelt.Name = "comboBoxArmorTypeBelt";
            this.comboBoxArmorTypeBelt.Size = new System.Drawing.Size(121, 21);
            this.comboBoxArmorTypeBelt.TabIndex = 1;
            this.comboBoxArmorTypeBelt.SelectedIndexChanged += new System.EventHandler(this.comboBoxArmorTypeBelt_SelectedIndexChanged);
            // 
            // comboBoxArmorVariationBelt
            // 
            this.comboBoxArmorVariationBelt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxArmorVariationBelt.FormattingEnabled = true;
            this.comboBoxArmorVariationBelt.Location = new System.Drawing.Point(100, 378);
            this.comboBoxArmorVariationBelt.Name = "comboBoxArmorVariationBelt";
            this.comboBoxArmorVariationBelt.Size = new System.Drawing.Size(121, 21);
            this.comboBoxArmorVariationBelt.TabIndex = 0;
            this.comboBoxArmorVariationBelt.SelectedIndexChanged += new System.EventHandler(this.comboBoxArmorVariationBelt_SelectedIndexChanged);
            // 
            // comboBoxArmorTypeCloak
            // 
            this.comboBoxArmorTypeCloak.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxArmorTypeCloak.FormattingEnabled = true;
            this.comboBoxArmorTypeCloak.Location = new System.Drawing.Point(100, 432);
            this.comboBoxArmorTypeCloak.Name = "comboBoxArmorTypeCloak";
            this.comboBoxArmorTypeCloak.Size = new System.Drawing.Size(121, 21);
            this.comboBoxArmorTypeCloak.TabIndex = 1;
            this.comboBoxArmorTypeCloak.SelectedIndexChanged += new System.EventHandler(this.comboBoxArmorTypeCloak_SelectedIndexChanged);
            // 
            // comboBoxArmorVariationCloak
            // 
            this.comboBoxArmorVariationCloak.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxArmorVariationCloak.FormattingEnabled = true;
            this.comboBoxArmorVariationCloak.Location = new System.Drawing.Point(100, 459);
            this.comboBoxArmorVariationCloak.Name = "comboBoxArmorVariationCloak";
            this.comboBoxArmorVariationCloak.Size = new System.Drawing.Size(121, 21);
            this.comboBoxArmorVariationCloak.TabIndex = 0;
            this.comboBoxArmorVariationCloak.SelectedIndexChanged += new System.EventHandler(this.comboBoxArmorVariationCloak_SelectedIndexChanged);
            // 
            // checkBoxHasHelm
            // 
            this.checkBoxHasHelm.Location = new System.Drawing.Point(6, 162);
            this.checkBoxHasHelm.Name = "checkBoxHasHelm";
            this.checkBoxHasHelm.Size = new System.Drawing.Size(16, 20);
            this.checkBoxHasHelm.TabIndex = 11;
            this.checkBoxHasHelm.CheckedChanged += new System.EventHandler(this.checkBoxHasHelm_CheckedChanged);
            // 
            // checkBoxFemale
            // 
            this.checkBoxFemale.Location = new System.Drawing.Point(4, 513);
            this.checkBoxFemale.Name = "checkBoxFemale";
            this.checkBoxFemale.Size = new System.Drawing.Size(221, 21);
            this.checkBoxFemale.TabIndex = 12;
            this.checkBoxFemale.Text = "Show as Female";
            this.checkBoxFemale.CheckedChanged += new System.EventHandler(this.checkBoxFemale_CheckedChanged);
            // 
            // checkBoxHasBoots
            // 
            this.checkBoxHasBoots.Location = new System.Drawing.Point(6, 243);
            this.checkBoxHasBoots.Name = "checkBoxHasBoots";
            this.checkBoxHasBoots.Size = new System.Drawing.Size(16, 20);
            this.checkBoxHasBoots.TabIndex = 13;
            this.checkBoxHasBoots.CheckedChanged += new System.EventHandler(this.checkBoxHasBoots_CheckedChanged);
            // 
            // checkBoxHasGloves
            // 
            this.checkBoxHasGloves.Location = new System.Drawing.Point(6, 324);
            this.checkBoxHasGloves.Name = "checkBoxHasGloves";
            this.checkBoxHasGloves.Size = new System.Drawing.Size(16, 20);
            this.checkBoxHasGloves.TabIndex = 14;
            this.checkBoxHasGloves.CheckedChanged += new System.EventHandler(this.checkBoxHasGloves_CheckedChanged);
            // 
            // checkBoxHasBelt
            // 
            this.checkBoxHasBelt.Location = new System.Drawing.Point(6, 405);
            this.checkBoxHasBelt.Name = "checkBoxHasBelt";
            this.checkBoxHasBelt.Size = new System.Drawing.Size(16, 20);
            this.checkBoxHasBelt.TabIndex = 15;
            this.checkBoxHasBelt.CheckedChanged += new System.EventHandler(this.checkBoxHasBelt_CheckedChanged);
            // 
            // checkBoxHasCloak
            // 
            this.checkBoxHasCloak.Location = new System.Drawing.Point(6, 486);
            this.checkBoxHasCloak.Name = "checkBoxHasCloak";
            this.checkBoxHasCloak.Size = new System.Drawing.Size(16, 20);
            this.checkBoxHasCloak.TabIndex = 16;
            this.checkBoxHasCloak.CheckedChanged += new System.EventHandler(this.checkBoxHasCloak_CheckedChanged);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(430, 490);
            this.splitContainer1.SplitterDistance = 120;
            this.splitContainer1.TabIndex = 3;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.panelArmorTypes);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.panelRight);
            this.splitContainer2.Size = new System.Drawing.Size(246, 490);
            this.splitContainer2.SplitterDistance = 200;
            this.splitContainer2.TabIndex = 1;
            // 
            // panelRight
            // 
            this.panelRight.AutoScroll = true;
            this.panelRight.Controls.Add(this.armorAccessoryEditControl22);
            this.panelRight.Controls.Add(this.armorAccessoryEditControl21);
            this.panelRight.Controls.Add(this.armorAccessoryEditControl20);
            this.panelRight.Controls.Add(this.armorAccessoryEditControl19);
            this.panelRight.Controls.Add(this.armorAccessoryEditControl18);
            this.panelRight.Controls.Add(this.armorAccessoryEditControl17);
            this.panelRight.Controls.Add(this.armorAccessoryEditControl16);
            this.panelRight.Controls.Add(this.armorAccessoryEditControl15);
            this.panelRight.Controls.Add(this.armorAccessoryEditControl14);
            this.panelRight.Controls.Add(this.armorAccessoryEditControl13);
            this.panelRight.Controls.Add(this.armorAccessoryEditControl12);
            this.panelRight.Controls.Add(this.armorAccessoryEditControl11);
            this.panelRight.Controls.Add(this.armorAccessoryEditControl10);
            this.panelRight.Controls.Add(this.armorAccessoryEditControl9);
            this.panelRight.Controls.Add(this.armorAccessoryEditControl8);
            this.panelRight.Controls.Add(this.armorAccessoryEditControl7);
            this.panelRight.Controls.Add(this.armorAccessoryEditControl6);
            this.panelRight.Controls.Add(this.armorAccessoryEditControl5);
            this.panelRight.Controls.Add(this.armorAccessoryEditControl4);
            this.panelRight.Controls.Add(this.armorAccessoryEditControl3);
            this.panelRight.Controls.Add(this.armorAccessoryEditControl2);
            this.panelRight.Controls.Add(this.armorAccessoryEditControl1);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRight.Location = new System.Drawing.Point(0, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(246, 358);
            this.panelRight.TabIndex = 0;
            // 
            // armorAccessoryEditControl22
            // 
            this.armorAccessoryEditControl22.Accessory = null;
            this.armorAccessoryEditControl22.Creature = null;
            this.armorAccessoryEditControl22.Dock = System.Windows.Forms.DockStyle.Top;
            this.armorAccessoryEditControl22.Location = new System.Drawing.Point(0, 756);
            this.armorAccessoryEditControl22.Name = "armorAccessoryEditControl22";
            this.armorAccessoryEditControl22.Size = new System.Drawing.Size(229, 36);
            this.armorAccessoryEditControl22.TabIndex = 21;
            // 
            // armorAccessoryEditControl21
            // 
            this.armorAccessoryEditControl21.Accessory = null;
            this.armorAccessoryEditControl21.Creature = null;
            this.armorAccessoryEditControl21.Dock = System.Windows.Forms.DockStyle.Top;
            this.armorAccessoryEditControl21.Location = new System.Drawing.Point(0, 720);
            this.armorAccessoryEditControl21.Name = "armorAccessoryEditControl21";
            this.armorAccessoryEditControl21.Size = new System.Drawing.Size(229, 36);
            this.armorAccessoryEditControl21.TabIndex = 20;
            // 
            // armorAccessoryEditControl20
            // 
            this.armorAccessoryEditControl20.Accessory = null;
            this.armorAccessoryEditControl20.Creature = null;
            this.armorAccessoryEditControl20.Dock = System.Windows.Forms.DockStyle.Top;
            this.armorAccessoryEditControl20.Location = new System.Drawing.Point(0, 684);
            this.armorAccessoryEditControl20.Name = "armorAccessoryEditControl20";
            this.armorAccessoryEditControl20.Size = new System.Drawing.Size(229, 36);
            this.armorAccessoryEditControl20.TabIndex = 19;
            // 
            // armorAccessoryEditControl19
            // 
            this.armorAccessoryEditControl19.Accessory = null;
            this.armorAccessoryEditControl19.Creature = null;
            this.armorAccessoryEditControl19.Dock = System.Windows.Forms.DockStyle.Top;
            this.armorAccessoryEditControl19.Location = new System.Drawing.Point(0, 648);
            this.armorAccessoryEditControl19.Name = "armorAccessoryEditControl19";
            this.armorAccessoryEditControl19.Size = new System.Drawing.Size(229, 36);
            this.armorAccessoryEditControl19.TabIndex = 18;
            // 
            // armorAccessoryEditControl18
            // 
            this.armorAccessoryEditControl18.Accessory = null;
            this.armorAccessoryEditControl18.Creature = null;
            this.armorAccessoryEditControl18.Dock = System.Windows.Forms.DockStyle.Top;
            this.armorAccessoryEditControl18.Location = new System.Drawing.Point(0, 612);
            this.armorAccessoryEditControl18.Name = "armorAccessoryEditControl18";
            this.armorAccessoryEditControl18.Size = new System.Drawing.Size(229, 36);
            this.armorAccessoryEditControl18.TabIndex = 17;
            // 
            // armorAccessoryEditControl17
            // 
            this.armorAccessoryEditControl17.Accessory = null;
            this.armorAccessoryEditControl17.Creature = null;
            this.armorAccessoryEditControl17.Dock = System.Windows.Forms.DockStyle.Top;
            this.armorAccessoryEditControl17.Location = new System.Drawing.Point(0, 576);
            this.armorAccessoryEditControl17.Name = "armorAccessoryEditControl17";
            this.armorAccessoryEditControl17.Size = new System.Drawing.Size(229, 36);
            this.armorAccessoryEditControl17.TabIndex = 16;
            // 
            // armorAccessoryEditControl16
            // 
            this.armorAccessoryEditControl16.Accessory = null;
            this.armorAccessoryEditControl16.Creature = null;
            this.armorAccessoryEditControl16.Dock = System.Windows.Forms.DockStyle.Top;
            this.armorAccessoryEditControl16.Location = new System.Drawing.Point(0, 540);
            this.armorAccessoryEditControl16.Name = "armorAccessoryEditControl16";
            this.armorAccessoryEditControl16.Size = new System.Drawing.Size(229, 36);
            this.armorAccessoryEditControl16.TabIndex = 15;
            // 
            // armorAccessoryEditControl15
            // 
            this.armorAccessoryEditControl15.Accessory = null;
            this.armorAccessoryEditControl15.Creature = null;
            this.armorAccessoryEditControl15.Dock = System.Windows.Forms.DockStyle.Top;
            this.armorAccessoryEditControl15.Location = new System.Drawing.Point(0, 504);
            this.armorAccessoryEditControl15.Name = "armorAccessoryEditControl15";
            this.armorAccessoryEditControl15.Size = new System.Drawing.Size(229, 36);
            this.armorAccessoryEditControl15.TabIndex = 14;
            // 
            // armorAccessoryEditControl14
            // 
            this.armorAccessoryEditControl14.Accessory = null;
            this.armorAccessoryEditControl14.Creature = null;
            this.armorAccessoryEditControl14.Dock = System.Windows.Forms.DockStyle.Top;
            this.armorAccessoryEditControl14.Location = new System.Drawing.Point(0, 468);
            this.armorAccessoryEditControl14.Name = "armorAccessoryEditControl14";
            this.armorAccessoryEditControl14.Size = new System.Drawing.Size(229, 36);
            this.armorAccessoryEditControl14.TabIndex = 13;
            // 
            // armorAccessoryEditControl13
            // 
            this.armorAccessoryEditControl13.Accessory = null;
            this.armorAccessoryEditControl13.Creature = null;
            this.armorAccessoryEditControl13.Dock = System.Windows.Forms.DockStyle.Top;
            this.armorAccessoryEditControl13.Location = new System.Drawing.Point(0, 432);
            this.armorAccessoryEditControl13.Name = "armorAccessoryEditControl13";
            this.armorAccessoryEditControl13.Size = new System.Drawing.Size(229, 36);
            this.armorAccessoryEditControl13.TabIndex = 12;
            // 
            // armorAccessoryEditControl12
            // 
            this.armorAccessoryEditControl12.Accessory = null;
            this.armorAccessoryEditControl12.Creature = null;
            this.armorAccessoryEditControl12.Dock = System.Windows.Forms.DockStyle.Top;
            this.armorAccessoryEditControl12.Location = new System.Drawing.Point(0, 396);
            this.armorAccessoryEditControl12.Name = "armorAccessoryEditControl12";
            this.armorAccessoryEditControl12.Size = new System.Drawing.Size(229, 36);
            this.armorAccessoryEditControl12.TabIndex = 11;
            // 
            // armorAccessoryEditControl11
            // 
            this.armorAccessoryEditControl11.Accessory = null;
            this.armorAccessoryEditControl11.Creature = null;
            this.armorAccessoryEditControl11.Dock = System.Windows.Forms.DockStyle.Top;
            this.armorAccessoryEditControl11.Location = new System.Drawing.Point(0, 360);
            this.armorAccessoryEditControl11.Name = "armorAccessoryEditControl11";
            this.armorAccessoryEditControl11.Size = new System.Drawing.Size(229, 36);
            this.armorAccessoryEditControl11.TabIndex = 10;
            // 
            // armorAccessoryEditControl10
            // 
            this.armorAccessoryEditControl10.Accessory = null;
            this.armorAccessoryEditControl10.Creature = null;
            this.armorAccessoryEditControl10.Dock = System.Windows.Forms.DockStyle.Top;
            this.armorAccessoryEditControl10.Location = new System.Drawing.Point(0, 324);
            this.armorAccessoryEditControl10.Name = "armorAccessoryEditControl10";
            this.armorAccessoryEditControl10.Size = new System.Drawing.Size(229, 36);
            this.armorAccessoryEditControl10.TabIndex = 9;
            // 
            // armorAccessoryEditControl9
            // 
            this.armorAccessoryEditControl9.Accessory = null;
            this.armorAccessoryEditControl9.Creature = null;
            this.armorAccessoryEditControl9.Dock = System.Windows.Forms.DockStyle.Top;
            this.armorAccessoryEditControl9.Location = new System.Drawing.Point(0, 288);
            this.armorAccessoryEditControl9.Name = "armorAccessoryEditControl9";
            this.armorAccessoryEditControl9.Size = new System.Drawing.Size(229, 36);
            this.armorAccessoryEditControl9.TabIndex = 8;
            // 
            // armorAccessoryEditControl8
            // 
            this.armorAccessoryEditControl8.Accessory = null;
            this.armorAccessoryEditControl8.Creature = null;
            this.armorAccessoryEditControl8.Dock = System.Windows.Forms.DockStyle.Top;
            this.armorAccessoryEditControl8.Location = new System.Drawing.Point(0, 252);
            this.armorAccessoryEditControl8.Name = "armorAccessoryEditControl8";
            this.armorAccessoryEditControl8.Size = new System.Drawing.Size(229, 36);
            this.armorAccessoryEditControl8.TabIndex = 7;
            // 
            // armorAccessoryEditControl7
            // 
            this.armorAccessoryEditControl7.Accessory = null;
            this.armorAccessoryEditControl7.Creature = null;
            this.armorAccessoryEditControl7.Dock = System.Windows.Forms.DockStyle.Top;
            this.armorAccessoryEditControl7.Location = new System.Drawing.Point(0, 216);
            this.armorAccessoryEditControl7.Name = "armorAccessoryEditControl7";
            this.armorAccessoryEditControl7.Size = new System.Drawing.Size(229, 36);
            this.armorAccessoryEditControl7.TabIndex = 6;
            // 
            // armorAccessoryEditControl6
            // 
            this.armorAccessoryEditControl6.Accessory = null;
            this.armorAccessoryEditControl6.Creature = null;
            this.armorAccessoryEditControl6.Dock = System.Windows.Forms.DockStyle.Top;
            this.armorAccessoryEditControl6.Location = new System.Drawing.Point(0, 180);
            this.armorAccessoryEditControl6.Name = "armorAccessoryEditControl6";
            this.armorAccessoryEditControl6.Size = new System.Drawing.Size(229, 36);
            this.armorAccessoryEditControl6.TabIndex = 5;
            // 
            // armorAccessoryEditControl5
            // 
            this.armorAccessoryEditControl5.Accessory = null;
            this.armorAccessoryEditControl5.Creature = null;
            this.armorAccessoryEditControl5.Dock = System.Windows.Forms.DockStyle.Top;
            this.armorAccessoryEditControl5.Location = new System.Drawing.Point(0, 144);
            this.armorAccessoryEditControl5.Name = "armorAccessoryEditControl5";
            this.armorAccessoryEditControl5.Size = new System.Drawing.Size(229, 36);
            this.armorAccessoryEditControl5.TabIndex = 4;
            // 
            // armorAccessoryEditControl4
            // 
            this.armorAccessoryEditControl4.Accessory = null;
            this.armorAccessoryEditControl4.Creature = null;
            this.armorAccessoryEditControl4.Dock = System.Windows.Forms.DockStyle.Top;
            this.armorAccessoryEditControl4.Location = new System.Drawing.Point(0, 108);
            this.armorAccessoryEditControl4.Name = "armorAccessoryEditControl4";
            this.armorAccessoryEditControl4.Size = new System.Drawing.Size(229, 36);
            this.armorAccessoryEditControl4.TabIndex = 3;
            // 
            // armorAccessoryEditControl3
            // 
            this.armorAccessoryEditControl3.Accessory = null;
            this.armorAccessoryEditControl3.Creature = null;
            this.armorAccessoryEditControl3.Dock = System.Windows.Forms.DockStyle.Top;
            this.armorAccessoryEditControl3.Location = new System.Drawing.Point(0, 72);
            this.armorAccessoryEditControl3.Name = "armorAccessoryEditControl3";
            this.armorAccessoryEditControl3.Size = new System.Drawing.Size(229, 36);
            this.armorAccessoryEditControl3.TabIndex = 2;
            // 
            // armorAccessoryEditControl2
            // 
            this.armorAccessoryEditControl2.Accessory = null;
            this.armorAccessoryEditControl2.Creature = null;
            this.armorAccessoryEditControl2.Dock = System.Windows.Forms.DockStyle.Top;
            this.armorAccessoryEditControl2.Location = new System.Drawing.Point(0, 36);
            this.armorAccessoryEditControl2.Name = "armorAccessoryEditControl2";
            this.armorAccessoryEditControl2.Size = new System.Drawing.Size(229, 36);
            this.armorAccessoryEditControl2.TabIndex = 1;
            // 
            // armorAccessoryEditControl1
            // 
            this.armorAccessoryEditControl1.Accessory = null;
            this.armorAccessoryEditControl1.Creature = null;
            this.armorAccessoryEditControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.armorAccessoryEditControl1.Location = new System.Drawing.Point(0, 0);
            this.armorAccessoryEditControl1.Name = "armorAccessoryEditControl1";
            this.armorAccessoryEditControl1.Size = new System.Drawing.Size(229, 36);
            this.armorAccessoryEditControl1.TabIndex = 0;
            // 
            // NWN2ArmorSetAppearanceTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "NWN2ArmorSetAppearanceTab";
            this.Size = new System.Drawing.Size(430, 490);
            this.Load += new System.EventHandler(this.NWN2ArmorSetAppearanceTab_Load);
            this.VisibleChanged += new System.EventHandler(this.NWN2ArmorSetAppearanceTab_VisibleChanged);
            this.panel1.ResumeLayout(false);
            this.panelArmorTypes.ResumeLayout(false);
            this.panelArmorTypes.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }

}
