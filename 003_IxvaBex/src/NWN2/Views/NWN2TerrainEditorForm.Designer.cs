namespace IxvaBex.NWN2.Views {
    partial class NWN2TerrainEditorForm {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Generated code for the Windows Forms Designer

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2TerrainEditorForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.taskPane1 = new XPExplorerBar.TaskPane();
            this.expandoButtons = new XPExplorerBar.Expando();
            this.radioButtonElevation = new System.Windows.Forms.RadioButton();
            this.radioButtonTexture = new System.Windows.Forms.RadioButton();
            this.radioButtonPaintGrass = new System.Windows.Forms.RadioButton();
            this.radioButtonPaintWater = new System.Windows.Forms.RadioButton();
            this.expandoBrush = new XPExplorerBar.Expando();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.labelFourth = new System.Windows.Forms.Label();
            this.textBoxFourth = new System.Windows.Forms.TextBox();
            this.trackBarFourth = new System.Windows.Forms.TrackBar();
            this.labelDensity = new System.Windows.Forms.Label();
            this.labelHeight = new System.Windows.Forms.Label();
            this.buttonGiant = new System.Windows.Forms.Button();
            this.buttonLarge = new System.Windows.Forms.Button();
            this.buttonMedium = new System.Windows.Forms.Button();
            this.buttonSmall = new System.Windows.Forms.Button();
            this.textBoxValue = new System.Windows.Forms.TextBox();
            this.trackBarValue = new System.Windows.Forms.TrackBar();
            this.labelPressure = new System.Windows.Forms.Label();
            this.textBoxOuterRadius = new System.Windows.Forms.TextBox();
            this.textBoxInnerRadius = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.trackBarOuterRadius = new System.Windows.Forms.TrackBar();
            this.trackBarInnerRadius = new System.Windows.Forms.TrackBar();
            this.expandoTools = new XPExplorerBar.Expando();
            this.groupBoxGrassOptions = new System.Windows.Forms.GroupBox();
            this.textBoxGrassVariation = new System.Windows.Forms.TextBox();
            this.textBoxGrassSize = new System.Windows.Forms.TextBox();
            this.trackBarGrassVariation = new System.Windows.Forms.TrackBar();
            this.label5 = new System.Windows.Forms.Label();
            this.trackBarGrassSize = new System.Windows.Forms.TrackBar();
            this.label3 = new System.Windows.Forms.Label();
            this.expandoTerrain = new XPExplorerBar.Expando();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButtonRaise = new System.Windows.Forms.RadioButton();
            this.radioButtonColor = new System.Windows.Forms.RadioButton();
            this.radioButtonFlatten = new System.Windows.Forms.RadioButton();
            this.radioButtonSmooth = new System.Windows.Forms.RadioButton();
            this.radioButtonNoise = new System.Windows.Forms.RadioButton();
            this.radioButtonWalk = new System.Windows.Forms.RadioButton();
            this.radioButtonLower = new System.Windows.Forms.RadioButton();
            this.radioButtonNoWalk = new System.Windows.Forms.RadioButton();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.buttonPicker = new System.Windows.Forms.Button();
            this.buttonColor = new System.Windows.Forms.Button();
            this.buttonFlattenUnder = new System.Windows.Forms.Button();
            this.expandoTexture = new XPExplorerBar.Expando();
            this.radioButtonTextureBrush = new System.Windows.Forms.RadioButton();
            this.listBoxTextureNames = new System.Windows.Forms.ListBox();
            this.buttonTextureSwapper = new System.Windows.Forms.Button();
            this.buttonTextureFill = new System.Windows.Forms.Button();
            this.expandoSelection = new XPExplorerBar.Expando();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.labelRadioButtonTexture6 = new System.Windows.Forms.Label();
            this.labelRadioButtonTexture5 = new System.Windows.Forms.Label();
            this.labelRadioButtonTexture4 = new System.Windows.Forms.Label();
            this.labelRadioButtonTexture3 = new System.Windows.Forms.Label();
            this.labelRadioButtonTexture2 = new System.Windows.Forms.Label();
            this.labelRadioButtonTexture1 = new System.Windows.Forms.Label();
            this.labelSelectedTerrainPosition = new System.Windows.Forms.Label();
            this.radioButtonTexture1 = new System.Windows.Forms.RadioButton();
            this.radioButtonTexture2 = new System.Windows.Forms.RadioButton();
            this.radioButtonTexture3 = new System.Windows.Forms.RadioButton();
            this.radioButtonTexture4 = new System.Windows.Forms.RadioButton();
            this.radioButtonTexture5 = new System.Windows.Forms.RadioButton();
            this.radioButtonTexture6 = new System.Windows.Forms.RadioButton();
            this.expandoGrass = new XPExplorerBar.Expando();
            this.radioButtonGrass = new System.Windows.Forms.RadioButton();
            this.radioButtonNoGrass = new System.Windows.Forms.RadioButton();
            this.listBoxGrass = new System.Windows.Forms.ListBox();
            this.label6 = new System.Windows.Forms.Label();
            this.labelSelectedGrass = new System.Windows.Forms.Label();
            this.expandoWater = new XPExplorerBar.Expando();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioButtonWater = new System.Windows.Forms.RadioButton();
            this.radioButtonNoWater = new System.Windows.Forms.RadioButton();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.buttonSaveWater = new System.Windows.Forms.Button();
            this.buttonLoadWater = new System.Windows.Forms.Button();
            this.buttonEyedropWater = new System.Windows.Forms.Button();
            this.buttonWaterColor = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.trackBarRippleX = new System.Windows.Forms.TrackBar();
            this.textBoxRippleX = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.trackBarRippleY = new System.Windows.Forms.TrackBar();
            this.trackBarSmoothness = new System.Windows.Forms.TrackBar();
            this.trackBarRefractBias = new System.Windows.Forms.TrackBar();
            this.trackBarRefractPower = new System.Windows.Forms.TrackBar();
            this.textBoxRippleY = new System.Windows.Forms.TextBox();
            this.textBoxSmoothness = new System.Windows.Forms.TextBox();
            this.textBoxRefractBias = new System.Windows.Forms.TextBox();
            this.textBoxRefractPower = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.expandoWaterLayerOne = new XPExplorerBar.Expando();
            this.trackBarScrollDirX1 = new System.Windows.Forms.TrackBar();
            this.trackBarScrollDirY1 = new System.Windows.Forms.TrackBar();
            this.trackBarScrollRate1 = new System.Windows.Forms.TrackBar();
            this.trackBarScrollAngle1 = new System.Windows.Forms.TrackBar();
            this.textBoxScrollDirX1 = new System.Windows.Forms.TextBox();
            this.textBoxScrollDirY1 = new System.Windows.Forms.TextBox();
            this.textBoxScrollRate1 = new System.Windows.Forms.TextBox();
            this.textBoxScrollAngle1 = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.listBoxWater1 = new System.Windows.Forms.ListBox();
            this.expandoWaterLayerTwo = new XPExplorerBar.Expando();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.textBoxScrollDirX2 = new System.Windows.Forms.TextBox();
            this.textBoxScrollDirY2 = new System.Windows.Forms.TextBox();
            this.textBoxScrollRate2 = new System.Windows.Forms.TextBox();
            this.textBoxScrollAngle2 = new System.Windows.Forms.TextBox();
            this.listBoxWater2 = new System.Windows.Forms.ListBox();
            this.trackBarScrollDirX2 = new System.Windows.Forms.TrackBar();
            this.trackBarScrollDirY2 = new System.Windows.Forms.TrackBar();
            this.trackBarScrollRate2 = new System.Windows.Forms.TrackBar();
            this.trackBarScrollAngle2 = new System.Windows.Forms.TrackBar();
            this.expandoWaterLayerThree = new XPExplorerBar.Expando();
            this.trackBarScrollDirX3 = new System.Windows.Forms.TrackBar();
            this.trackBarScrollDirY3 = new System.Windows.Forms.TrackBar();
            this.trackBarScrollRate3 = new System.Windows.Forms.TrackBar();
            this.trackBarScrollAngle3 = new System.Windows.Forms.TrackBar();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.textBoxScrollDirX3 = new System.Windows.Forms.TextBox();
            this.textBoxScrollDirY3 = new System.Windows.Forms.TextBox();
            this.textBoxScrollRate3 = new System.Windows.Forms.TextBox();
            this.textBoxScrollAngle3 = new System.Windows.Forms.TextBox();
            this.listBoxWater3 = new System.Windows.Forms.ListBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);

            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.taskPane1)).BeginInit();
            this.taskPane1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.expandoButtons)).BeginInit();
            this.expandoButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.expandoBrush)).BeginInit();
            this.expandoBrush.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarFourth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarOuterRadius)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarInnerRadius)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.expandoTools)).BeginInit();
            this.expandoTools.SuspendLayout();
            this.groupBoxGrassOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarGrassVariation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarGrassSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.expandoTerrain)).BeginInit();
            this.expandoTerrain.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.expandoTexture)).BeginInit();
            this.expandoTexture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.expandoSelection)).BeginInit();
            this.expandoSelection.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.expandoGrass)).BeginInit();
            this.expandoGrass.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.expandoWater)).BeginInit();
            this.expandoWater.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarRippleX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarRippleY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarSmoothness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarRefractBias)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarRefractPower)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.expandoWaterLayerOne)).BeginInit();
            this.expandoWaterLayerOne.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScrollDirX1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScrollDirY1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScrollRate1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScrollAngle1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.expandoWaterLayerTwo)).BeginInit();
            this.expandoWaterLayerTwo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScrollDirX2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScrollDirY2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScrollRate2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScrollAngle2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.expandoWaterLayerThree)).BeginInit();
            this.expandoWaterLayerThree.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScrollDirX3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScrollDirY3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScrollRate3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScrollAngle3)).BeginInit();

            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.taskPane1);
            this.panel1.Name = "panel1";
            // 
            // taskPane1
            // 
            resources.ApplyResources(this.taskPane1, "taskPane1");
            this.taskPane1.CustomSettings.GradientEndColor = System.Drawing.SystemColors.Control;
            this.taskPane1.CustomSettings.GradientStartColor = System.Drawing.SystemColors.Control;
            this.taskPane1.Expandos.AddRange(new XPExplorerBar.Expando[] {
            this.expandoButtons,
            this.expandoBrush,
            this.expandoTools,
            this.expandoTerrain,
            this.expandoTexture,
            this.expandoSelection,
            this.expandoGrass,
            this.expandoWater,
            this.expandoWaterLayerOne,
            this.expandoWaterLayerTwo,
            this.expandoWaterLayerThree});
            this.taskPane1.Name = "taskPane1";
            // 
            // expandoButtons
            // 
            resources.ApplyResources(this.expandoButtons, "expandoButtons");
            this.expandoButtons.CanCollapse = false;
            this.expandoButtons.Items.AddRange(new System.Windows.Forms.Control[] {
            this.radioButtonElevation,
            this.radioButtonTexture,
            this.radioButtonPaintGrass,
            this.radioButtonPaintWater});
            this.expandoButtons.Name = "expandoButtons";
            this.expandoButtons.SpecialGroup = true;
            // 
            // radioButtonElevation
            // 
            resources.ApplyResources(this.radioButtonElevation, "radioButtonElevation");
            this.radioButtonElevation.BackColor = System.Drawing.Color.Tomato;
            this.radioButtonElevation.Name = "radioButtonElevation";
            this.radioButtonElevation.UseVisualStyleBackColor = false;
            this.radioButtonElevation.CheckedChanged += new System.EventHandler(this.radioButtonTerrain_CheckedChanged);
            // 
            // radioButtonTexture
            // 
            resources.ApplyResources(this.radioButtonTexture, "radioButtonTexture");
            this.radioButtonTexture.BackColor = System.Drawing.Color.Plum;
            this.radioButtonTexture.Name = "radioButtonTexture";
            this.radioButtonTexture.UseVisualStyleBackColor = false;
            this.radioButtonTexture.CheckedChanged += new System.EventHandler(this.radioButtonTexturing_CheckedChanged);
            // 
            // radioButtonPaintGrass
            // 
            resources.ApplyResources(this.radioButtonPaintGrass, "radioButtonPaintGrass");
            this.radioButtonPaintGrass.BackColor = System.Drawing.Color.FromArgb(0, 192, 0);
            this.radioButtonPaintGrass.Name = "radioButtonPaintGrass";
            this.radioButtonPaintGrass.UseVisualStyleBackColor = false;
            this.radioButtonPaintGrass.CheckedChanged += new System.EventHandler(this.radioButtonPaintGrass_CheckedChanged);
            // 
            // radioButtonPaintWater
            // 
            resources.ApplyResources(this.radioButtonPaintWater, "radioButtonPaintWater");
            this.radioButtonPaintWater.BackColor = System.Drawing.Color.RoyalBlue;
            this.radioButtonPaintWater.Name = "radioButtonPaintWater";
            this.radioButtonPaintWater.TabStop = true;
            this.radioButtonPaintWater.UseVisualStyleBackColor = false;
            this.radioButtonPaintWater.CheckedChanged += new System.EventHandler(this.radioButtonPaintWater_CheckedChanged);
            // 
            // expandoBrush
            // 
            resources.ApplyResources(this.expandoBrush, "expandoBrush");
            this.expandoBrush.ExpandedHeight = 250;
            this.expandoBrush.Items.AddRange(new System.Windows.Forms.Control[] {
            this.groupBox3});
            this.expandoBrush.Name = "expandoBrush";
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.labelFourth);
            this.groupBox3.Controls.Add(this.textBoxFourth);
            this.groupBox3.Controls.Add(this.trackBarFourth);
            this.groupBox3.Controls.Add(this.labelDensity);
            this.groupBox3.Controls.Add(this.labelHeight);
            this.groupBox3.Controls.Add(this.buttonGiant);
            this.groupBox3.Controls.Add(this.buttonLarge);
            this.groupBox3.Controls.Add(this.buttonMedium);
            this.groupBox3.Controls.Add(this.buttonSmall);
            this.groupBox3.Controls.Add(this.textBoxValue);
            this.groupBox3.Controls.Add(this.trackBarValue);
            this.groupBox3.Controls.Add(this.labelPressure);
            this.groupBox3.Controls.Add(this.textBoxOuterRadius);
            this.groupBox3.Controls.Add(this.textBoxInnerRadius);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.trackBarOuterRadius);
            this.groupBox3.Controls.Add(this.trackBarInnerRadius);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // labelFourth
            // 
            resources.ApplyResources(this.labelFourth, "labelFourth");
            this.labelFourth.Name = "labelFourth";
            // 
            // textBoxFourth
            // 
            resources.ApplyResources(this.textBoxFourth, "textBoxFourth");
            this.textBoxFourth.Name = "textBoxFourth";
            this.textBoxFourth.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxFourth_KeyDown);
            this.textBoxFourth.Leave += new System.EventHandler(this.textBoxFourth_Leave);
            this.textBoxFourth.Enter += new System.EventHandler(this.textBoxFourth_Enter);
            // 
            // trackBarFourth
            // 
            resources.ApplyResources(this.trackBarFourth, "trackBarFourth");
            this.trackBarFourth.LargeChange = 100;
            this.trackBarFourth.Maximum = 10000;
            this.trackBarFourth.Name = "trackBarFourth";
            this.trackBarFourth.SmallChange = 100;
            this.trackBarFourth.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarFourth.Value = 5000;
            this.trackBarFourth.ValueChanged += new System.EventHandler(this.trackBarFourth_ValueChanged);
            this.trackBarFourth.Scroll += new System.EventHandler(this.trackBarFourth_Scroll);
            // 
            // labelDensity
            // 
            resources.ApplyResources(this.labelDensity, "labelDensity");
            this.labelDensity.Name = "labelDensity";
            // 
            // labelHeight
            // 
            resources.ApplyResources(this.labelHeight, "labelHeight");
            this.labelHeight.Name = "labelHeight";
            // 
            // buttonGiant
            // 
            resources.ApplyResources(this.buttonGiant, "buttonGiant");
            this.buttonGiant.Name = "buttonGiant";
            this.toolTip1.SetToolTip(this.buttonGiant, resources.GetString("buttonGiant.ToolTip"));
            this.buttonGiant.Click += new System.EventHandler(this.buttonGiant_Click);
            // 
            // buttonLarge
            // 
            resources.ApplyResources(this.buttonLarge, "buttonLarge");
            this.buttonLarge.Name = "buttonLarge";
            this.toolTip1.SetToolTip(this.buttonLarge, resources.GetString("buttonLarge.ToolTip"));
            this.buttonLarge.Click += new System.EventHandler(this.buttonLarge_Click);
            // 
            // buttonMedium
            // 
            resources.ApplyResources(this.buttonMedium, "buttonMedium");
            this.buttonMedium.Name = "buttonMedium";
            this.toolTip1.SetToolTip(this.buttonMedium, resources.GetString("buttonMedium.ToolTip"));
            this.buttonMedium.Click += new System.EventHandler(this.buttonMedium_Click);
            // 
            // buttonSmall
            // 
            resources.ApplyResources(this.buttonSmall, "buttonSmall");
            this.buttonSmall.Name = "buttonSmall";
            this.toolTip1.SetToolTip(this.buttonSmall, resources.GetString("buttonSmall.ToolTip"));
            this.buttonSmall.Click += new System.EventHandler(this.buttonSmall_Click);
            // 
            // textBoxValue
            // 
            resources.ApplyResources(this.textBoxValue, "textBoxValue");
            this.textBoxValue.Name = "textBoxValue";
            this.textBoxValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxValue_KeyDown);
            this.textBoxValue.Leave += new System.EventHandler(this.textBoxValue_Leave);
            this.textBoxValue.Enter += new System.EventHandler(this.textBoxValue_Enter);
            // 
            // trackBarValue
            // 
            resources.ApplyResources(this.trackBarValue, "trackBarValue");
            this.trackBarValue.LargeChange = 100;
            this.trackBarValue.Maximum = 10000;
            this.trackBarValue.Name = "trackBarValue";
            this.trackBarValue.SmallChange = 100;
            this.trackBarValue.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarValue.Value = 5000;
            this.trackBarValue.ValueChanged += new System.EventHandler(this.trackBarValue_ValueChanged);
            this.trackBarValue.Scroll += new System.EventHandler(this.trackBarValue_Scroll);
            // 
            // labelPressure
            // 
            resources.ApplyResources(this.labelPressure, "labelPressure");
            this.labelPressure.Name = "labelPressure";
            // 
            // textBoxOuterRadius
            // 
            resources.ApplyResources(this.textBoxOuterRadius, "textBoxOuterRadius");
            this.textBoxOuterRadius.Name = "textBoxOuterRadius";
            this.textBoxOuterRadius.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxOuterRadius_KeyDown);
            this.textBoxOuterRadius.Leave += new System.EventHandler(this.textBoxOuterRadius_Leave);
            // 
            // textBoxInnerRadius
            // 
            resources.ApplyResources(this.textBoxInnerRadius, "textBoxInnerRadius");
            this.textBoxInnerRadius.Name = "textBoxInnerRadius";
            this.textBoxInnerRadius.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxInnerRadius_KeyDown);
            this.textBoxInnerRadius.Leave += new System.EventHandler(this.textBoxInnerRadius_Leave);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // trackBarOuterRadius
            // 
            resources.ApplyResources(this.trackBarOuterRadius, "trackBarOuterRadius");
            this.trackBarOuterRadius.LargeChange = 2;
            this.trackBarOuterRadius.Maximum = 40;
            this.trackBarOuterRadius.Name = "trackBarOuterRadius";
            this.trackBarOuterRadius.TickFrequency = 15;
            this.trackBarOuterRadius.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarOuterRadius.Value = 6;
            this.trackBarOuterRadius.ValueChanged += new System.EventHandler(this.trackBarOuterRadius_Scroll);
            // 
            // trackBarInnerRadius
            // 
            resources.ApplyResources(this.trackBarInnerRadius, "trackBarInnerRadius");
            this.trackBarInnerRadius.LargeChange = 2;
            this.trackBarInnerRadius.Maximum = 40;
            this.trackBarInnerRadius.Name = "trackBarInnerRadius";
            this.trackBarInnerRadius.TickFrequency = 15;
            this.trackBarInnerRadius.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarInnerRadius.Value = 6;
            this.trackBarInnerRadius.ValueChanged += new System.EventHandler(this.trackBarInnerRadius_Scroll);
            // 
            // expandoTools
            // 
            resources.ApplyResources(this.expandoTools, "expandoTools");
            this.expandoTools.ExpandedHeight = 160;
            this.expandoTools.Items.AddRange(new System.Windows.Forms.Control[] {
            this.groupBoxGrassOptions});
            this.expandoTools.Name = "expandoTools";
            // 
            // groupBoxGrassOptions
            // 
            resources.ApplyResources(this.groupBoxGrassOptions, "groupBoxGrassOptions");
            this.groupBoxGrassOptions.Controls.Add(this.textBoxGrassVariation);
            this.groupBoxGrassOptions.Controls.Add(this.textBoxGrassSize);
            this.groupBoxGrassOptions.Controls.Add(this.trackBarGrassVariation);
            this.groupBoxGrassOptions.Controls.Add(this.label5);
            this.groupBoxGrassOptions.Controls.Add(this.trackBarGrassSize);
            this.groupBoxGrassOptions.Controls.Add(this.label3);
            this.groupBoxGrassOptions.Name = "groupBoxGrassOptions";
            this.groupBoxGrassOptions.TabStop = false;
            // 
            // textBoxGrassVariation
            // 
            resources.ApplyResources(this.textBoxGrassVariation, "textBoxGrassVariation");
            this.textBoxGrassVariation.Name = "textBoxGrassVariation";
            this.textBoxGrassVariation.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxGrassVariation_KeyDown);
            this.textBoxGrassVariation.Leave += new System.EventHandler(this.textBoxGrassVariation_Leave);
            // 
            // textBoxGrassSize
            // 
            resources.ApplyResources(this.textBoxGrassSize, "textBoxGrassSize");
            this.textBoxGrassSize.Name = "textBoxGrassSize";
            this.textBoxGrassSize.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxGrassSize_KeyDown);
            this.textBoxGrassSize.Leave += new System.EventHandler(this.textBoxGrassSize_Leave);
            // 
            // trackBarGrassVariation
            // 
            resources.ApplyResources(this.trackBarGrassVariation, "trackBarGrassVariation");
            this.trackBarGrassVariation.Maximum = 100;
            this.trackBarGrassVariation.Name = "trackBarGrassVariation";
            this.trackBarGrassVariation.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarGrassVariation.ValueChanged += new System.EventHandler(this.trackBarGrassVariation_ValueChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // trackBarGrassSize
            // 
            resources.ApplyResources(this.trackBarGrassSize, "trackBarGrassSize");
            this.trackBarGrassSize.Maximum = 100;
            this.trackBarGrassSize.Name = "trackBarGrassSize";
            this.trackBarGrassSize.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarGrassSize.Value = 50;
            this.trackBarGrassSize.ValueChanged += new System.EventHandler(this.trackBarGrassSize_ValueChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // expandoTerrain
            // 
            resources.ApplyResources(this.expandoTerrain, "expandoTerrain");
            this.expandoTerrain.ExpandedHeight = 350;
            this.expandoTerrain.Items.AddRange(new System.Windows.Forms.Control[] {
            this.groupBox1,
            this.groupBox6});
            this.expandoTerrain.Name = "expandoTerrain";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.radioButtonRaise);
            this.groupBox1.Controls.Add(this.radioButtonColor);
            this.groupBox1.Controls.Add(this.radioButtonFlatten);
            this.groupBox1.Controls.Add(this.radioButtonSmooth);
            this.groupBox1.Controls.Add(this.radioButtonNoise);
            this.groupBox1.Controls.Add(this.radioButtonWalk);
            this.groupBox1.Controls.Add(this.radioButtonLower);
            this.groupBox1.Controls.Add(this.radioButtonNoWalk);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // radioButtonRaise
            // 
            resources.ApplyResources(this.radioButtonRaise, "radioButtonRaise");
            this.radioButtonRaise.Checked = true;
            this.radioButtonRaise.FlatAppearance.CheckedBackColor = System.Drawing.Color.Silver;
            this.radioButtonRaise.Name = "radioButtonRaise";
            this.radioButtonRaise.TabStop = true;
            this.toolTip1.SetToolTip(this.radioButtonRaise, resources.GetString("radioButtonRaise.ToolTip"));
            this.radioButtonRaise.CheckedChanged += new System.EventHandler(this.radioButtonElevation_CheckedChanged);
            // 
            // radioButtonColor
            // 
            resources.ApplyResources(this.radioButtonColor, "radioButtonColor");
            this.radioButtonColor.FlatAppearance.CheckedBackColor = System.Drawing.Color.Silver;
            this.radioButtonColor.Name = "radioButtonColor";
            this.toolTip1.SetToolTip(this.radioButtonColor, resources.GetString("radioButtonColor.ToolTip"));
            this.radioButtonColor.CheckedChanged += new System.EventHandler(this.radioButtonElevation_CheckedChanged);
            // 
            // radioButtonFlatten
            // 
            resources.ApplyResources(this.radioButtonFlatten, "radioButtonFlatten");
            this.radioButtonFlatten.FlatAppearance.CheckedBackColor = System.Drawing.Color.Silver;
            this.radioButtonFlatten.Name = "radioButtonFlatten";
            this.toolTip1.SetToolTip(this.radioButtonFlatten, resources.GetString("radioButtonFlatten.ToolTip"));
            this.radioButtonFlatten.CheckedChanged += new System.EventHandler(this.radioButtonElevationFlatten_CheckedChanged);
            // 
            // radioButtonSmooth
            // 
            resources.ApplyResources(this.radioButtonSmooth, "radioButtonSmooth");
            this.radioButtonSmooth.FlatAppearance.CheckedBackColor = System.Drawing.Color.Silver;
            this.radioButtonSmooth.Name = "radioButtonSmooth";
            this.toolTip1.SetToolTip(this.radioButtonSmooth, resources.GetString("radioButtonSmooth.ToolTip"));
            this.radioButtonSmooth.CheckedChanged += new System.EventHandler(this.radioButtonElevation_CheckedChanged);
            // 
            // radioButtonNoise
            // 
            resources.ApplyResources(this.radioButtonNoise, "radioButtonNoise");
            this.radioButtonNoise.FlatAppearance.CheckedBackColor = System.Drawing.Color.Silver;
            this.radioButtonNoise.Name = "radioButtonNoise";
            this.toolTip1.SetToolTip(this.radioButtonNoise, resources.GetString("radioButtonNoise.ToolTip"));
            this.radioButtonNoise.CheckedChanged += new System.EventHandler(this.radioButtonElevation_CheckedChanged);
            // 
            // radioButtonWalk
            // 
            resources.ApplyResources(this.radioButtonWalk, "radioButtonWalk");
            this.radioButtonWalk.FlatAppearance.CheckedBackColor = System.Drawing.Color.Silver;
            this.radioButtonWalk.Name = "radioButtonWalk";
            this.toolTip1.SetToolTip(this.radioButtonWalk, resources.GetString("radioButtonWalk.ToolTip"));
            this.radioButtonWalk.CheckedChanged += new System.EventHandler(this.radioButtonElevation_CheckedChanged);
            // 
            // radioButtonLower
            // 
            resources.ApplyResources(this.radioButtonLower, "radioButtonLower");
            this.radioButtonLower.FlatAppearance.CheckedBackColor = System.Drawing.Color.Silver;
            this.radioButtonLower.Name = "radioButtonLower";
            this.toolTip1.SetToolTip(this.radioButtonLower, resources.GetString("radioButtonLower.ToolTip"));
            this.radioButtonLower.CheckedChanged += new System.EventHandler(this.radioButtonElevation_CheckedChanged);
            // 
            // radioButtonNoWalk
            // 
            resources.ApplyResources(this.radioButtonNoWalk, "radioButtonNoWalk");
            this.radioButtonNoWalk.FlatAppearance.CheckedBackColor = System.Drawing.Color.Silver;
            this.radioButtonNoWalk.Name = "radioButtonNoWalk";
            this.toolTip1.SetToolTip(this.radioButtonNoWalk, resources.GetString("radioButtonNoWalk.ToolTip"));
            this.radioButtonNoWalk.CheckedChanged += new System.EventHandler(this.radioButtonElevation_CheckedChanged);
            // 
            // groupBox6
            // 
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.Controls.Add(this.label7);
            this.groupBox6.Controls.Add(this.buttonPicker);
            this.groupBox6.Controls.Add(this.buttonColor);
            this.groupBox6.Controls.Add(this.buttonFlattenUnder);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // buttonPicker
            // 
            resources.ApplyResources(this.buttonPicker, "buttonPicker");
            this.buttonPicker.Name = "buttonPicker";
            this.toolTip1.SetToolTip(this.buttonPicker, resources.GetString("buttonPicker.ToolTip"));
            this.buttonPicker.Click += new System.EventHandler(this.buttonPicker_Click);
            // 
            // buttonColor
            // 
            resources.ApplyResources(this.buttonColor, "buttonColor");
            this.buttonColor.BackColor = System.Drawing.Color.Black;
            this.buttonColor.Name = "buttonColor";
            this.buttonColor.UseVisualStyleBackColor = false;
            this.buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
            // 
            // buttonFlattenUnder
            // 
            resources.ApplyResources(this.buttonFlattenUnder, "buttonFlattenUnder");
            this.buttonFlattenUnder.Name = "buttonFlattenUnder";
            this.toolTip1.SetToolTip(this.buttonFlattenUnder, resources.GetString("buttonFlattenUnder.ToolTip"));
            this.buttonFlattenUnder.Click += new System.EventHandler(this.buttonFlattenUnder_Click);
            // 
            // expandoTexture
            // 
            resources.ApplyResources(this.expandoTexture, "expandoTexture");
            this.expandoTexture.ExpandedHeight = 330;
            this.expandoTexture.Items.AddRange(new System.Windows.Forms.Control[] {
            this.radioButtonTextureBrush,
            this.listBoxTextureNames,
            this.buttonTextureSwapper,
            this.buttonTextureFill});
            this.expandoTexture.Name = "expandoTexture";
            // 
            // radioButtonTextureBrush
            // 
            resources.ApplyResources(this.radioButtonTextureBrush, "radioButtonTextureBrush");
            this.radioButtonTextureBrush.Checked = true;
            this.radioButtonTextureBrush.Name = "radioButtonTextureBrush";
            this.radioButtonTextureBrush.TabStop = true;
            this.toolTip1.SetToolTip(this.radioButtonTextureBrush, resources.GetString("radioButtonTextureBrush.ToolTip"));
            this.radioButtonTextureBrush.CheckedChanged += new System.EventHandler(this.radioButtonTexture_CheckedChanged);
            // 
            // listBoxTextureNames
            // 
            resources.ApplyResources(this.listBoxTextureNames, "listBoxTextureNames");
            this.listBoxTextureNames.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBoxTextureNames.Name = "listBoxTextureNames";
            this.listBoxTextureNames.Sorted = true;
            this.listBoxTextureNames.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxTextureNames_DrawItem);
            this.listBoxTextureNames.SelectedIndexChanged += new System.EventHandler(this.listBoxTextureNames_SelectedIndexChanged);
            // 
            // buttonTextureSwapper
            // 
            resources.ApplyResources(this.buttonTextureSwapper, "buttonTextureSwapper");
            this.buttonTextureSwapper.Name = "buttonTextureSwapper";
            this.buttonTextureSwapper.Click += new System.EventHandler(this.buttonTextureSwapper_Click);
            // 
            // buttonTextureFill
            // 
            resources.ApplyResources(this.buttonTextureFill, "buttonTextureFill");
            this.buttonTextureFill.Name = "buttonTextureFill";
            this.buttonTextureFill.Click += new System.EventHandler(this.buttonTextureFill_Click);
            // 
            // expandoSelection
            // 
            resources.ApplyResources(this.expandoSelection, "expandoSelection");
            this.expandoSelection.ExpandedHeight = 320;
            this.expandoSelection.Items.AddRange(new System.Windows.Forms.Control[] {
            this.groupBox4});
            this.expandoSelection.Name = "expandoSelection";
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.labelRadioButtonTexture6);
            this.groupBox4.Controls.Add(this.labelRadioButtonTexture5);
            this.groupBox4.Controls.Add(this.labelRadioButtonTexture4);
            this.groupBox4.Controls.Add(this.labelRadioButtonTexture3);
            this.groupBox4.Controls.Add(this.labelRadioButtonTexture2);
            this.groupBox4.Controls.Add(this.labelRadioButtonTexture1);
            this.groupBox4.Controls.Add(this.labelSelectedTerrainPosition);
            this.groupBox4.Controls.Add(this.radioButtonTexture1);
            this.groupBox4.Controls.Add(this.radioButtonTexture2);
            this.groupBox4.Controls.Add(this.radioButtonTexture3);
            this.groupBox4.Controls.Add(this.radioButtonTexture4);
            this.groupBox4.Controls.Add(this.radioButtonTexture5);
            this.groupBox4.Controls.Add(this.radioButtonTexture6);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // labelRadioButtonTexture6
            // 
            resources.ApplyResources(this.labelRadioButtonTexture6, "labelRadioButtonTexture6");
            this.labelRadioButtonTexture6.Name = "labelRadioButtonTexture6";
            // 
            // labelRadioButtonTexture5
            // 
            resources.ApplyResources(this.labelRadioButtonTexture5, "labelRadioButtonTexture5");
            this.labelRadioButtonTexture5.Name = "labelRadioButtonTexture5";
            // 
            // labelRadioButtonTexture4
            // 
            resources.ApplyResources(this.labelRadioButtonTexture4, "labelRadioButtonTexture4");
            this.labelRadioButtonTexture4.Name = "labelRadioButtonTexture4";
            // 
            // labelRadioButtonTexture3
            // 
            resources.ApplyResources(this.labelRadioButtonTexture3, "labelRadioButtonTexture3");
            this.labelRadioButtonTexture3.Name = "labelRadioButtonTexture3";
            // 
            // labelRadioButtonTexture2
            // 
            resources.ApplyResources(this.labelRadioButtonTexture2, "labelRadioButtonTexture2");
            this.labelRadioButtonTexture2.Name = "labelRadioButtonTexture2";
            // 
            // labelRadioButtonTexture1
            // 
            resources.ApplyResources(this.labelRadioButtonTexture1, "labelRadioButtonTexture1");
            this.labelRadioButtonTexture1.Name = "labelRadioButtonTexture1";
            // 
            // labelSelectedTerrainPosition
            // 
            resources.ApplyResources(this.labelSelectedTerrainPosition, "labelSelectedTerrainPosition");
            this.labelSelectedTerrainPosition.Name = "labelSelectedTerrainPosition";
            // 
            // radioButtonTexture1
            // 
            resources.ApplyResources(this.radioButtonTexture1, "radioButtonTexture1");
            this.radioButtonTexture1.AutoCheck = false;
            this.radioButtonTexture1.Name = "radioButtonTexture1";
            this.radioButtonTexture1.UseVisualStyleBackColor = false;
            this.radioButtonTexture1.CheckedChanged += new System.EventHandler(this.radioButtonTexture_CheckedChanged);
            this.radioButtonTexture1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.radioButtonTexture_MouseUp);
            // 
            // radioButtonTexture2
            // 
            resources.ApplyResources(this.radioButtonTexture2, "radioButtonTexture2");
            this.radioButtonTexture2.AutoCheck = false;
            this.radioButtonTexture2.Name = "radioButtonTexture2";
            this.radioButtonTexture2.CheckedChanged += new System.EventHandler(this.radioButtonTexture_CheckedChanged);
            this.radioButtonTexture2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.radioButtonTexture_MouseUp);
            // 
            // radioButtonTexture3
            // 
            resources.ApplyResources(this.radioButtonTexture3, "radioButtonTexture3");
            this.radioButtonTexture3.AutoCheck = false;
            this.radioButtonTexture3.Name = "radioButtonTexture3";
            this.radioButtonTexture3.CheckedChanged += new System.EventHandler(this.radioButtonTexture_CheckedChanged);
            this.radioButtonTexture3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.radioButtonTexture_MouseUp);
            // 
            // radioButtonTexture4
            // 
            resources.ApplyResources(this.radioButtonTexture4, "radioButtonTexture4");
            this.radioButtonTexture4.AutoCheck = false;
            this.radioButtonTexture4.Name = "radioButtonTexture4";
            this.radioButtonTexture4.CheckedChanged += new System.EventHandler(this.radioButtonTexture_CheckedChanged);
            this.radioButtonTexture4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.radioButtonTexture_MouseUp);
            // 
            // radioButtonTexture5
            // 
            resources.ApplyResources(this.radioButtonTexture5, "radioButtonTexture5");
            this.radioButtonTexture5.AutoCheck = false;
            this.radioButtonTexture5.Name = "radioButtonTexture5";
            this.radioButtonTexture5.CheckedChanged += new System.EventHandler(this.radioButtonTexture_CheckedChanged);
            this.radioButtonTexture5.MouseUp += new System.Windows.Forms.MouseEventHandler(this.radioButtonTexture_MouseUp);
            // 
            // radioButtonTexture6
            // 
            resources.ApplyResources(this.radioButtonTexture6, "radioButtonTexture6");
            this.radioButtonTexture6.AutoCheck = false;
            this.radioButtonTexture6.Name = "radioButtonTexture6";
            this.radioButtonTexture6.CheckedChanged += new System.EventHandler(this.radioButtonTexture_CheckedChanged);
            this.radioButtonTexture6.MouseUp += new System.Windows.Forms.MouseEventHandler(this.radioButtonTexture_MouseUp);
            // 
            // expandoGrass
            // 
            resources.ApplyResources(this.expandoGrass, "expandoGrass");
            this.expandoGrass.ExpandedHeight = 350;
            this.expandoGrass.Items.AddRange(new System.Windows.Forms.Control[] {
            this.radioButtonGrass,
            this.radioButtonNoGrass,
            this.listBoxGrass,
            this.label6,
            this.labelSelectedGrass});
            this.expandoGrass.Name = "expandoGrass";
            // 
            // radioButtonGrass
            // 
            resources.ApplyResources(this.radioButtonGrass, "radioButtonGrass");
            this.radioButtonGrass.FlatAppearance.CheckedBackColor = System.Drawing.Color.Silver;
            this.radioButtonGrass.Name = "radioButtonGrass";
            this.radioButtonGrass.CheckedChanged += new System.EventHandler(this.radioButtonGrass_CheckedChanged);
            // 
            // radioButtonNoGrass
            // 
            resources.ApplyResources(this.radioButtonNoGrass, "radioButtonNoGrass");
            this.radioButtonNoGrass.FlatAppearance.CheckedBackColor = System.Drawing.Color.Silver;
            this.radioButtonNoGrass.Name = "radioButtonNoGrass";
            this.radioButtonNoGrass.CheckedChanged += new System.EventHandler(this.radioButtonGrass_CheckedChanged);
            // 
            // listBoxGrass
            // 
            resources.ApplyResources(this.listBoxGrass, "listBoxGrass");
            this.listBoxGrass.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBoxGrass.Name = "listBoxGrass";
            this.listBoxGrass.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.listBoxGrass.Sorted = true;
            this.listBoxGrass.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxGrass_DrawItem);
            this.listBoxGrass.SelectedIndexChanged += new System.EventHandler(this.listBoxGrass_SelectedIndexChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // labelSelectedGrass
            // 
            resources.ApplyResources(this.labelSelectedGrass, "labelSelectedGrass");
            this.labelSelectedGrass.Name = "labelSelectedGrass";
            // 
            // expandoWater
            // 
            resources.ApplyResources(this.expandoWater, "expandoWater");
            this.expandoWater.ExpandedHeight = 500;
            this.expandoWater.Items.AddRange(new System.Windows.Forms.Control[] {
            this.groupBox2,
            this.groupBox5,
            this.buttonWaterColor,
            this.label8,
            this.trackBarRippleX,
            this.textBoxRippleX,
            this.label9,
            this.trackBarRippleY,
            this.trackBarSmoothness,
            this.trackBarRefractBias,
            this.trackBarRefractPower,
            this.textBoxRippleY,
            this.textBoxSmoothness,
            this.textBoxRefractBias,
            this.textBoxRefractPower,
            this.label10,
            this.label11,
            this.label12,
            this.label13});
            this.expandoWater.Name = "expandoWater";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.radioButtonWater);
            this.groupBox2.Controls.Add(this.radioButtonNoWater);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // radioButtonWater
            // 
            resources.ApplyResources(this.radioButtonWater, "radioButtonWater");
            this.radioButtonWater.FlatAppearance.CheckedBackColor = System.Drawing.Color.Silver;
            this.radioButtonWater.Name = "radioButtonWater";
            this.radioButtonWater.TabStop = true;
            this.radioButtonWater.UseVisualStyleBackColor = false;
            // 
            // radioButtonNoWater
            // 
            resources.ApplyResources(this.radioButtonNoWater, "radioButtonNoWater");
            this.radioButtonNoWater.FlatAppearance.CheckedBackColor = System.Drawing.Color.Silver;
            this.radioButtonNoWater.Name = "radioButtonNoWater";
            this.radioButtonNoWater.TabStop = true;
            this.radioButtonNoWater.UseVisualStyleBackColor = false;
            // 
            // groupBox5
            // 
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Controls.Add(this.buttonSaveWater);
            this.groupBox5.Controls.Add(this.buttonLoadWater);
            this.groupBox5.Controls.Add(this.buttonEyedropWater);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // buttonSaveWater
            // 
            resources.ApplyResources(this.buttonSaveWater, "buttonSaveWater");
            this.buttonSaveWater.Name = "buttonSaveWater";
            this.buttonSaveWater.UseVisualStyleBackColor = false;
            this.buttonSaveWater.Click += new System.EventHandler(this.buttonSaveWater_Click);
            // 
            // buttonLoadWater
            // 
            resources.ApplyResources(this.buttonLoadWater, "buttonLoadWater");
            this.buttonLoadWater.Name = "buttonLoadWater";
            this.buttonLoadWater.UseVisualStyleBackColor = false;
            this.buttonLoadWater.Click += new System.EventHandler(this.buttonLoadWater_Click);
            // 
            // buttonEyedropWater
            // 
            resources.ApplyResources(this.buttonEyedropWater, "buttonEyedropWater");
            this.buttonEyedropWater.Name = "buttonEyedropWater";
            this.buttonEyedropWater.UseVisualStyleBackColor = false;
            this.buttonEyedropWater.Click += new System.EventHandler(this.buttonPicker_Click);
            // 
            // buttonWaterColor
            // 
            resources.ApplyResources(this.buttonWaterColor, "buttonWaterColor");
            this.buttonWaterColor.BackColor = System.Drawing.Color.FromArgb(193, 219, 247);
            this.buttonWaterColor.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonWaterColor.Name = "buttonWaterColor";
            this.buttonWaterColor.UseVisualStyleBackColor = false;
            this.buttonWaterColor.Click += new System.EventHandler(this.buttonWaterColor_Click);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // trackBarRippleX
            // 
            resources.ApplyResources(this.trackBarRippleX, "trackBarRippleX");
            this.trackBarRippleX.Maximum = 10000;
            this.trackBarRippleX.Name = "trackBarRippleX";
            this.trackBarRippleX.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarRippleX.Value = 5500;
            this.trackBarRippleX.ValueChanged += new System.EventHandler(this.trackBarRippleX_ValueChanged);
            // 
            // textBoxRippleX
            // 
            resources.ApplyResources(this.textBoxRippleX, "textBoxRippleX");
            this.textBoxRippleX.Name = "textBoxRippleX";
            this.textBoxRippleX.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxRippleX_KeyDown);
            this.textBoxRippleX.Leave += new System.EventHandler(this.textBoxRippleX_Leave);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // trackBarRippleY
            // 
            resources.ApplyResources(this.trackBarRippleY, "trackBarRippleY");
            this.trackBarRippleY.Maximum = 10000;
            this.trackBarRippleY.Name = "trackBarRippleY";
            this.trackBarRippleY.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarRippleY.Value = 5190;
            this.trackBarRippleY.ValueChanged += new System.EventHandler(this.trackBarRippleY_ValueChanged);
            // 
            // trackBarSmoothness
            // 
            resources.ApplyResources(this.trackBarSmoothness, "trackBarSmoothness");
            this.trackBarSmoothness.Maximum = 10000;
            this.trackBarSmoothness.Name = "trackBarSmoothness";
            this.trackBarSmoothness.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarSmoothness.Value = 4710;
            this.trackBarSmoothness.ValueChanged += new System.EventHandler(this.trackBarSmoothness_ValueChanged);
            // 
            // trackBarRefractBias
            // 
            resources.ApplyResources(this.trackBarRefractBias, "trackBarRefractBias");
            this.trackBarRefractBias.Maximum = 10000;
            this.trackBarRefractBias.Name = "trackBarRefractBias";
            this.trackBarRefractBias.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarRefractBias.Value = 3365;
            this.trackBarRefractBias.ValueChanged += new System.EventHandler(this.trackBarRefractBias_ValueChanged);
            // 
            // trackBarRefractPower
            // 
            resources.ApplyResources(this.trackBarRefractPower, "trackBarRefractPower");
            this.trackBarRefractPower.Maximum = 10000;
            this.trackBarRefractPower.Name = "trackBarRefractPower";
            this.trackBarRefractPower.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarRefractPower.ValueChanged += new System.EventHandler(this.trackBarRefractPower_ValueChanged);
            // 
            // textBoxRippleY
            // 
            resources.ApplyResources(this.textBoxRippleY, "textBoxRippleY");
            this.textBoxRippleY.Name = "textBoxRippleY";
            this.textBoxRippleY.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxRippleY_KeyDown);
            this.textBoxRippleY.Leave += new System.EventHandler(this.textBoxRippleY_Leave);
            // 
            // textBoxSmoothness
            // 
            resources.ApplyResources(this.textBoxSmoothness, "textBoxSmoothness");
            this.textBoxSmoothness.Name = "textBoxSmoothness";
            this.textBoxSmoothness.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxSmoothness_KeyDown);
            this.textBoxSmoothness.Leave += new System.EventHandler(this.textBoxSmoothness_Leave);
            // 
            // textBoxRefractBias
            // 
            resources.ApplyResources(this.textBoxRefractBias, "textBoxRefractBias");
            this.textBoxRefractBias.Name = "textBoxRefractBias";
            this.textBoxRefractBias.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxRefractBias_KeyDown);
            this.textBoxRefractBias.Leave += new System.EventHandler(this.textBoxRefractBias_Leave);
            // 
            // textBoxRefractPower
            // 
            resources.ApplyResources(this.textBoxRefractPower, "textBoxRefractPower");
            this.textBoxRefractPower.Name = "textBoxRefractPower";
            this.textBoxRefractPower.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxRefractPower_KeyDown);
            this.textBoxRefractPower.Leave += new System.EventHandler(this.textBoxRefractPower_Leave);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // expandoWaterLayerOne
            // 
            resources.ApplyResources(this.expandoWaterLayerOne, "expandoWaterLayerOne");
            this.expandoWaterLayerOne.ExpandedHeight = 480;
            this.expandoWaterLayerOne.Items.AddRange(new System.Windows.Forms.Control[] {
            this.trackBarScrollDirX1,
            this.trackBarScrollDirY1,
            this.trackBarScrollRate1,
            this.trackBarScrollAngle1,
            this.textBoxScrollDirX1,
            this.textBoxScrollDirY1,
            this.textBoxScrollRate1,
            this.textBoxScrollAngle1,
            this.label14,
            this.label15,
            this.label16,
            this.label17,
            this.listBoxWater1});
            this.expandoWaterLayerOne.Name = "expandoWaterLayerOne";
            // 
            // trackBarScrollDirX1
            // 
            resources.ApplyResources(this.trackBarScrollDirX1, "trackBarScrollDirX1");
            this.trackBarScrollDirX1.Maximum = 10000;
            this.trackBarScrollDirX1.Name = "trackBarScrollDirX1";
            this.trackBarScrollDirX1.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarScrollDirX1.Value = 8535;
            this.trackBarScrollDirX1.ValueChanged += new System.EventHandler(this.trackBarScrollDirX1_ValueChanged);
            // 
            // trackBarScrollDirY1
            // 
            resources.ApplyResources(this.trackBarScrollDirY1, "trackBarScrollDirY1");
            this.trackBarScrollDirY1.Maximum = 10000;
            this.trackBarScrollDirY1.Name = "trackBarScrollDirY1";
            this.trackBarScrollDirY1.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarScrollDirY1.Value = 8535;
            this.trackBarScrollDirY1.ValueChanged += new System.EventHandler(this.trackBarScrollDirY1_ValueChanged);
            // 
            // trackBarScrollRate1
            // 
            resources.ApplyResources(this.trackBarScrollRate1, "trackBarScrollRate1");
            this.trackBarScrollRate1.Maximum = 10000;
            this.trackBarScrollRate1.Name = "trackBarScrollRate1";
            this.trackBarScrollRate1.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarScrollRate1.Value = 192;
            this.trackBarScrollRate1.ValueChanged += new System.EventHandler(this.trackBarScrollRate1_ValueChanged);
            // 
            // trackBarScrollAngle1
            // 
            resources.ApplyResources(this.trackBarScrollAngle1, "trackBarScrollAngle1");
            this.trackBarScrollAngle1.Maximum = 10000;
            this.trackBarScrollAngle1.Name = "trackBarScrollAngle1";
            this.trackBarScrollAngle1.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarScrollAngle1.ValueChanged += new System.EventHandler(this.trackBarScrollAngle1_ValueChanged);
            // 
            // textBoxScrollDirX1
            // 
            resources.ApplyResources(this.textBoxScrollDirX1, "textBoxScrollDirX1");
            this.textBoxScrollDirX1.Name = "textBoxScrollDirX1";
            this.textBoxScrollDirX1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxScrollDirX1_KeyDown);
            this.textBoxScrollDirX1.Leave += new System.EventHandler(this.textBoxScrollDirX1_Leave);
            // 
            // textBoxScrollDirY1
            // 
            resources.ApplyResources(this.textBoxScrollDirY1, "textBoxScrollDirY1");
            this.textBoxScrollDirY1.Name = "textBoxScrollDirY1";
            this.textBoxScrollDirY1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxScrollDirY1_KeyDown);
            this.textBoxScrollDirY1.Leave += new System.EventHandler(this.textBoxScrollDirY1_Leave);
            // 
            // textBoxScrollRate1
            // 
            resources.ApplyResources(this.textBoxScrollRate1, "textBoxScrollRate1");
            this.textBoxScrollRate1.Name = "textBoxScrollRate1";
            this.textBoxScrollRate1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxScrollRate1_KeyDown);
            this.textBoxScrollRate1.Leave += new System.EventHandler(this.textBoxScrollRate1_Leave);
            // 
            // textBoxScrollAngle1
            // 
            resources.ApplyResources(this.textBoxScrollAngle1, "textBoxScrollAngle1");
            this.textBoxScrollAngle1.Name = "textBoxScrollAngle1";
            this.textBoxScrollAngle1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxScrollAngle1_KeyDown);
            this.textBoxScrollAngle1.Leave += new System.EventHandler(this.textBoxScrollAngle1_Leave);
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // listBoxWater1
            // 
            resources.ApplyResources(this.listBoxWater1, "listBoxWater1");
            this.listBoxWater1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBoxWater1.FormattingEnabled = true;
            this.listBoxWater1.Name = "listBoxWater1";
            this.listBoxWater1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxWater1_DrawItem);
            this.listBoxWater1.SelectedIndexChanged += new System.EventHandler(this.listBoxWater1_SelectedIndexChanged);
            // 
            // expandoWaterLayerTwo
            // 
            resources.ApplyResources(this.expandoWaterLayerTwo, "expandoWaterLayerTwo");
            this.expandoWaterLayerTwo.ExpandedHeight = 480;
            this.expandoWaterLayerTwo.Items.AddRange(new System.Windows.Forms.Control[] {
            this.label18,
            this.label19,
            this.label20,
            this.label21,
            this.textBoxScrollDirX2,
            this.textBoxScrollDirY2,
            this.textBoxScrollRate2,
            this.textBoxScrollAngle2,
            this.listBoxWater2,
            this.trackBarScrollDirX2,
            this.trackBarScrollDirY2,
            this.trackBarScrollRate2,
            this.trackBarScrollAngle2});
            this.expandoWaterLayerTwo.Name = "expandoWaterLayerTwo";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // textBoxScrollDirX2
            // 
            resources.ApplyResources(this.textBoxScrollDirX2, "textBoxScrollDirX2");
            this.textBoxScrollDirX2.Name = "textBoxScrollDirX2";
            this.textBoxScrollDirX2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxScrollDirX2_KeyDown);
            this.textBoxScrollDirX2.Leave += new System.EventHandler(this.textBoxScrollDirX2_Leave);
            // 
            // textBoxScrollDirY2
            // 
            resources.ApplyResources(this.textBoxScrollDirY2, "textBoxScrollDirY2");
            this.textBoxScrollDirY2.Name = "textBoxScrollDirY2";
            this.textBoxScrollDirY2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxScrollDirY2_KeyDown);
            this.textBoxScrollDirY2.Leave += new System.EventHandler(this.textBoxScrollDirY2_Leave);
            // 
            // textBoxScrollRate2
            // 
            resources.ApplyResources(this.textBoxScrollRate2, "textBoxScrollRate2");
            this.textBoxScrollRate2.Name = "textBoxScrollRate2";
            this.textBoxScrollRate2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxScrollRate2_KeyDown);
            this.textBoxScrollRate2.Leave += new System.EventHandler(this.textBoxScrollRate2_Leave);
            // 
            // textBoxScrollAngle2
            // 
            resources.ApplyResources(this.textBoxScrollAngle2, "textBoxScrollAngle2");
            this.textBoxScrollAngle2.Name = "textBoxScrollAngle2";
            this.textBoxScrollAngle2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxScrollAngle2_KeyDown);
            this.textBoxScrollAngle2.Leave += new System.EventHandler(this.textBoxScrollAngle2_Leave);
            // 
            // listBoxWater2
            // 
            resources.ApplyResources(this.listBoxWater2, "listBoxWater2");
            this.listBoxWater2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBoxWater2.FormattingEnabled = true;
            this.listBoxWater2.Name = "listBoxWater2";
            this.listBoxWater2.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxWater2_DrawItem);
            this.listBoxWater2.SelectedIndexChanged += new System.EventHandler(this.listBoxWater2_SelectedIndexChanged);
            // 
            // trackBarScrollDirX2
            // 
            resources.ApplyResources(this.trackBarScrollDirX2, "trackBarScrollDirX2");
            this.trackBarScrollDirX2.Maximum = 10000;
            this.trackBarScrollDirX2.Name = "trackBarScrollDirX2";
            this.trackBarScrollDirX2.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarScrollDirX2.ValueChanged += new System.EventHandler(this.trackBarScrollDirX2_ValueChanged);
            // 
            // trackBarScrollDirY2
            // 
            resources.ApplyResources(this.trackBarScrollDirY2, "trackBarScrollDirY2");
            this.trackBarScrollDirY2.Maximum = 10000;
            this.trackBarScrollDirY2.Name = "trackBarScrollDirY2";
            this.trackBarScrollDirY2.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarScrollDirY2.Value = 5000;
            this.trackBarScrollDirY2.ValueChanged += new System.EventHandler(this.trackBarScrollDirY2_ValueChanged);
            // 
            // trackBarScrollRate2
            // 
            resources.ApplyResources(this.trackBarScrollRate2, "trackBarScrollRate2");
            this.trackBarScrollRate2.Maximum = 10000;
            this.trackBarScrollRate2.Name = "trackBarScrollRate2";
            this.trackBarScrollRate2.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarScrollRate2.Value = 96;
            this.trackBarScrollRate2.ValueChanged += new System.EventHandler(this.trackBarScrollRate2_ValueChanged);
            // 
            // trackBarScrollAngle2
            // 
            resources.ApplyResources(this.trackBarScrollAngle2, "trackBarScrollAngle2");
            this.trackBarScrollAngle2.Maximum = 10000;
            this.trackBarScrollAngle2.Name = "trackBarScrollAngle2";
            this.trackBarScrollAngle2.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarScrollAngle2.ValueChanged += new System.EventHandler(this.trackBarScrollAngle2_ValueChanged);
            // 
            // expandoWaterLayerThree
            // 
            resources.ApplyResources(this.expandoWaterLayerThree, "expandoWaterLayerThree");
            this.expandoWaterLayerThree.ExpandedHeight = 480;
            this.expandoWaterLayerThree.Items.AddRange(new System.Windows.Forms.Control[] {
            this.trackBarScrollDirX3,
            this.trackBarScrollDirY3,
            this.trackBarScrollRate3,
            this.trackBarScrollAngle3,
            this.label22,
            this.label23,
            this.label24,
            this.label25,
            this.textBoxScrollDirX3,
            this.textBoxScrollDirY3,
            this.textBoxScrollRate3,
            this.textBoxScrollAngle3,
            this.listBoxWater3});
            this.expandoWaterLayerThree.Name = "expandoWaterLayerThree";
            // 
            // trackBarScrollDirX3
            // 
            resources.ApplyResources(this.trackBarScrollDirX3, "trackBarScrollDirX3");
            this.trackBarScrollDirX3.Maximum = 10000;
            this.trackBarScrollDirX3.Name = "trackBarScrollDirX3";
            this.trackBarScrollDirX3.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarScrollDirX3.Value = 6033;
            this.trackBarScrollDirX3.ValueChanged += new System.EventHandler(this.trackBarScrollDirX3_ValueChanged);
            // 
            // trackBarScrollDirY3
            // 
            resources.ApplyResources(this.trackBarScrollDirY3, "trackBarScrollDirY3");
            this.trackBarScrollDirY3.Maximum = 10000;
            this.trackBarScrollDirY3.Name = "trackBarScrollDirY3";
            this.trackBarScrollDirY3.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarScrollDirY3.Value = 107;
            this.trackBarScrollDirY3.ValueChanged += new System.EventHandler(this.trackBarScrollDirY3_ValueChanged);
            // 
            // trackBarScrollRate3
            // 
            resources.ApplyResources(this.trackBarScrollRate3, "trackBarScrollRate3");
            this.trackBarScrollRate3.Maximum = 10000;
            this.trackBarScrollRate3.Name = "trackBarScrollRate3";
            this.trackBarScrollRate3.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarScrollRate3.Value = 192;
            this.trackBarScrollRate3.ValueChanged += new System.EventHandler(this.trackBarScrollRate3_ValueChanged);
            // 
            // trackBarScrollAngle3
            // 
            resources.ApplyResources(this.trackBarScrollAngle3, "trackBarScrollAngle3");
            this.trackBarScrollAngle3.Maximum = 10000;
            this.trackBarScrollAngle3.Name = "trackBarScrollAngle3";
            this.trackBarScrollAngle3.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarScrollAngle3.ValueChanged += new System.EventHandler(this.trackBarScrollAngle3_ValueChanged);
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // textBoxScrollDirX3
            // 
            resources.ApplyResources(this.textBoxScrollDirX3, "textBoxScrollDirX3");
            this.textBoxScrollDirX3.Name = "textBoxScrollDirX3";
            this.textBoxScrollDirX3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxScrollDirX3_KeyDown);
            this.textBoxScrollDirX3.Leave += new System.EventHandler(this.textBoxScrollDirX3_Leave);
            // 
            // textBoxScrollDirY3
            // 
            resources.ApplyResources(this.textBoxScrollDirY3, "textBoxScrollDirY3");
            this.textBoxScrollDirY3.Name = "textBoxScrollDirY3";
            this.textBoxScrollDirY3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxScrollDirY3_KeyDown);
            this.textBoxScrollDirY3.Leave += new System.EventHandler(this.textBoxScrollDirY3_Leave);
            // 
            // textBoxScrollRate3
            // 
            resources.ApplyResources(this.textBoxScrollRate3, "textBoxScrollRate3");
            this.textBoxScrollRate3.Name = "textBoxScrollRate3";
            this.textBoxScrollRate3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxScrollRate3_KeyDown);
            this.textBoxScrollRate3.Leave += new System.EventHandler(this.textBoxScrollRate3_Leave);
            // 
            // textBoxScrollAngle3
            // 
            resources.ApplyResources(this.textBoxScrollAngle3, "textBoxScrollAngle3");
            this.textBoxScrollAngle3.Name = "textBoxScrollAngle3";
            this.textBoxScrollAngle3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxScrollAngle3_KeyDown);
            this.textBoxScrollAngle3.Leave += new System.EventHandler(this.textBoxScrollAngle3_Leave);
            // 
            // listBoxWater3
            // 
            resources.ApplyResources(this.listBoxWater3, "listBoxWater3");
            this.listBoxWater3.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBoxWater3.FormattingEnabled = true;
            this.listBoxWater3.Name = "listBoxWater3";
            this.listBoxWater3.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxWater3_DrawItem);
            this.listBoxWater3.SelectedIndexChanged += new System.EventHandler(this.listBoxWater3_SelectedIndexChanged);
            // 
            // NWN2TerrainEditorForm
            // 
            resources.ApplyResources(this.toolTip1, "toolTip1");
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel1);
            this.Name = "NWN2TerrainEditorForm";
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.taskPane1)).EndInit();
            this.taskPane1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.expandoButtons)).EndInit();
            this.expandoButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.expandoBrush)).EndInit();
            this.expandoBrush.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarFourth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarOuterRadius)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarInnerRadius)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.expandoTools)).EndInit();
            this.expandoTools.ResumeLayout(false);
            this.groupBoxGrassOptions.ResumeLayout(false);
            this.groupBoxGrassOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarGrassVariation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarGrassSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.expandoTerrain)).EndInit();
            this.expandoTerrain.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.expandoTexture)).EndInit();
            this.expandoTexture.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.expandoSelection)).EndInit();
            this.expandoSelection.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.expandoGrass)).EndInit();
            this.expandoGrass.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.expandoWater)).EndInit();
            this.expandoWater.ResumeLayout(false);
            this.expandoWater.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarRippleX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarRippleY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarSmoothness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarRefractBias)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarRefractPower)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.expandoWaterLayerOne)).EndInit();
            this.expandoWaterLayerOne.ResumeLayout(false);
            this.expandoWaterLayerOne.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScrollDirX1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScrollDirY1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScrollRate1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScrollAngle1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.expandoWaterLayerTwo)).EndInit();
            this.expandoWaterLayerTwo.ResumeLayout(false);
            this.expandoWaterLayerTwo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScrollDirX2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScrollDirY2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScrollRate2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScrollAngle2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.expandoWaterLayerThree)).EndInit();
            this.expandoWaterLayerThree.ResumeLayout(false);
            this.expandoWaterLayerThree.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScrollDirX3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScrollDirY3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScrollRate3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScrollAngle3)).EndInit();

            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radioButtonRaise;
        private System.Windows.Forms.RadioButton radioButtonLower;
        private System.Windows.Forms.RadioButton radioButtonSmooth;
        private System.Windows.Forms.RadioButton radioButtonNoise;

        private System.Windows.Forms.RadioButton radioButtonTexture1;
        private System.Windows.Forms.RadioButton radioButtonTexture2;
        private System.Windows.Forms.RadioButton radioButtonTexture3;
        private System.Windows.Forms.RadioButton radioButtonTexture4;
        private System.Windows.Forms.RadioButton radioButtonElevation;
        private System.Windows.Forms.RadioButton radioButtonTexture;
        private System.Windows.Forms.RadioButton radioButtonFlatten;

        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label labelSelectedTerrainPosition;
        private System.Windows.Forms.ListBox listBoxTextureNames;
        private System.Windows.Forms.Button buttonFlattenUnder;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.RadioButton radioButtonWalk;
        private System.Windows.Forms.RadioButton radioButtonNoWalk;
        private System.Windows.Forms.RadioButton radioButtonColor;
        private System.Windows.Forms.Button buttonColor;
        private System.Windows.Forms.Button buttonPicker;
        private System.Windows.Forms.RadioButton radioButtonTexture5;
        private System.Windows.Forms.RadioButton radioButtonTexture6;
        private System.Windows.Forms.RadioButton radioButtonTextureBrush;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.RadioButton radioButtonGrass;
        private System.Windows.Forms.RadioButton radioButtonNoGrass;
        private System.Windows.Forms.Button buttonTextureFill;
        private XPExplorerBar.TaskPane taskPane1;
        private XPExplorerBar.Expando expandoTexture;
        private XPExplorerBar.Expando expandoSelection;
        private XPExplorerBar.Expando expandoGrass;
        private XPExplorerBar.Expando expandoBrush;
        private XPExplorerBar.Expando expandoTools;
        private XPExplorerBar.Expando expandoButtons;
        private System.Windows.Forms.RadioButton radioButtonPaintGrass;
        private XPExplorerBar.Expando expandoTerrain;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button buttonGiant;
        private System.Windows.Forms.Button buttonLarge;
        private System.Windows.Forms.Button buttonMedium;
        private System.Windows.Forms.Button buttonSmall;
        private System.Windows.Forms.TextBox textBoxValue;
        private System.Windows.Forms.TrackBar trackBarValue;
        private System.Windows.Forms.TextBox textBoxOuterRadius;
        private System.Windows.Forms.TextBox textBoxInnerRadius;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TrackBar trackBarOuterRadius;
        private System.Windows.Forms.TrackBar trackBarInnerRadius;
        private System.Windows.Forms.Label labelPressure;
        private System.Windows.Forms.Label labelHeight;
        private System.Windows.Forms.GroupBox groupBoxGrassOptions;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TrackBar trackBarGrassSize;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TrackBar trackBarGrassVariation;
        private System.Windows.Forms.TextBox textBoxGrassSize;
        private System.Windows.Forms.TextBox textBoxGrassVariation;       
        private System.Windows.Forms.Label labelDensity;
        private System.Windows.Forms.ListBox listBoxGrass;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label labelSelectedGrass;
        private System.Windows.Forms.Button buttonTextureSwapper;
        private XPExplorerBar.Expando expandoWater;
        private System.Windows.Forms.RadioButton radioButtonWater;
        private System.Windows.Forms.RadioButton radioButtonNoWater;
        private System.Windows.Forms.RadioButton radioButtonPaintWater;
        private System.Windows.Forms.Button buttonEyedropWater;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox5;
        private XPExplorerBar.Expando expandoWaterLayerOne;
        private XPExplorerBar.Expando expandoWaterLayerTwo;
        private XPExplorerBar.Expando expandoWaterLayerThree;
        private System.Windows.Forms.Button buttonWaterColor;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TrackBar trackBarRippleX;
        private System.Windows.Forms.TextBox textBoxRippleX;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TrackBar trackBarRippleY;
        private System.Windows.Forms.TrackBar trackBarSmoothness;
        private System.Windows.Forms.TrackBar trackBarRefractBias;
        private System.Windows.Forms.TrackBar trackBarRefractPower;
        private System.Windows.Forms.TextBox textBoxRippleY;
        private System.Windows.Forms.TextBox textBoxSmoothness;
        private System.Windows.Forms.TextBox textBoxRefractBias;
        private System.Windows.Forms.TextBox textBoxRefractPower;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button buttonSaveWater;
        private System.Windows.Forms.Button buttonLoadWater;
        private System.Windows.Forms.TrackBar trackBarScrollDirX1;
        private System.Windows.Forms.TrackBar trackBarScrollDirY1;
        private System.Windows.Forms.TrackBar trackBarScrollRate1;
        private System.Windows.Forms.TrackBar trackBarScrollAngle1;
        private System.Windows.Forms.TextBox textBoxScrollDirX1;
        private System.Windows.Forms.TextBox textBoxScrollDirY1;
        private System.Windows.Forms.TextBox textBoxScrollRate1;
        private System.Windows.Forms.TextBox textBoxScrollAngle1;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.ListBox listBoxWater1;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox textBoxScrollDirX2;
        private System.Windows.Forms.TextBox textBoxScrollDirY2;
        private System.Windows.Forms.TextBox textBoxScrollRate2;
        private System.Windows.Forms.TextBox textBoxScrollAngle2;
        private System.Windows.Forms.ListBox listBoxWater2;
        private System.Windows.Forms.TrackBar trackBarScrollDirX2;
        private System.Windows.Forms.TrackBar trackBarScrollDirY2;
        private System.Windows.Forms.TrackBar trackBarScrollRate2;
        private System.Windows.Forms.TrackBar trackBarScrollAngle2;
        private System.Windows.Forms.TrackBar trackBarScrollDirX3;
        private System.Windows.Forms.TrackBar trackBarScrollDirY3;
        private System.Windows.Forms.TrackBar trackBarScrollRate3;
        private System.Windows.Forms.TrackBar trackBarScrollAngle3;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox textBoxScrollDirX3;
        private System.Windows.Forms.TextBox textBoxScrollDirY3;
        private System.Windows.Forms.TextBox textBoxScrollRate3;
        private System.Windows.Forms.TextBox textBoxScrollAngle3;
        private System.Windows.Forms.ListBox listBoxWater3;
        private System.Windows.Forms.Label labelRadioButtonTexture3;
        private System.Windows.Forms.Label labelRadioButtonTexture2;
        private System.Windows.Forms.Label labelRadioButtonTexture1;
        private System.Windows.Forms.Label labelRadioButtonTexture6;
        private System.Windows.Forms.Label labelRadioButtonTexture5;
        private System.Windows.Forms.Label labelRadioButtonTexture4;
        private System.Windows.Forms.Label labelFourth;
        private System.Windows.Forms.TextBox textBoxFourth;
        private System.Windows.Forms.TrackBar trackBarFourth;

    }
}
