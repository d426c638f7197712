namespace IxvaBex.NWN2.UI.PropertyTabs
{
    partial class NWN2CreatureBasics
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2CreatureBasics));
            this.panelCreatureBasics = new System.Windows.Forms.Panel();
            this.gbConversation = new System.Windows.Forms.GroupBox();
            this.btnConvoEdit = new System.Windows.Forms.Button();
            this.chkConvoInterruptable = new System.Windows.Forms.CheckBox();
            this.cbConversation = new System.Windows.Forms.ComboBox();
            this.gbClasses = new System.Windows.Forms.GroupBox();
            this.btnResetFromRaceFavored = new System.Windows.Forms.Button();
            this.cbClassesPackage = new System.Windows.Forms.ComboBox();
            this.labelClassesStartingPackage = new System.Windows.Forms.Label();
            this.btnResetFromPackage = new System.Windows.Forms.Button();
            this.btnClassRemove = new System.Windows.Forms.Button();
            this.btnClassAdd = new System.Windows.Forms.Button();
            this.cbClassesClass0 = new System.Windows.Forms.ComboBox();
            this.nudClassesLevel1 = new System.Windows.Forms.NumericUpDown();
            this.nudClassesLevel2 = new System.Windows.Forms.NumericUpDown();
            this.nudClassesLevel3 = new System.Windows.Forms.NumericUpDown();
            this.nudClassesLevel0 = new System.Windows.Forms.NumericUpDown();
            this.cbClassesClass1 = new System.Windows.Forms.ComboBox();
            this.cbClassesClass2 = new System.Windows.Forms.ComboBox();
            this.cbClassesClass3 = new System.Windows.Forms.ComboBox();
            this.gbAlignment = new System.Windows.Forms.GroupBox();
            this.labelChaoticLawfulValue = new System.Windows.Forms.Label();
            this.labelEvilGoodValue = new System.Windows.Forms.Label();
            this.labelAlignmentLaw = new System.Windows.Forms.Label();
            this.labelAlignmentEvil = new System.Windows.Forms.Label();
            this.labelAlignmentGood = new System.Windows.Forms.Label();
            this.labelAlignmentChaos = new System.Windows.Forms.Label();
            this.sliderAlignmentEvilGood = new System.Windows.Forms.TrackBar();
            this.sliderAlignmentChaoticLawful = new System.Windows.Forms.TrackBar();
            this.gbProfile = new System.Windows.Forms.GroupBox();
            this.numericUpDownCR = new System.Windows.Forms.NumericUpDown();
            this.tbFirstName = new System.Windows.Forms.TextBox();
            this.cbGender = new System.Windows.Forms.ComboBox();
            this.cbAppearance = new System.Windows.Forms.ComboBox();
            this.cbSubRace = new System.Windows.Forms.ComboBox();
            this.tbRace = new System.Windows.Forms.TextBox();
            this.btnTagUnique = new System.Windows.Forms.Button();
            this.tbTag = new System.Windows.Forms.TextBox();
            this.labelProfileChallengeRating = new System.Windows.Forms.Label();
            this.labelProfileGender = new System.Windows.Forms.Label();
            this.labelProfileAppearance = new System.Windows.Forms.Label();
            this.labelProfileSubRace = new System.Windows.Forms.Label();
            this.labelProfileRace = new System.Windows.Forms.Label();
            this.labelProfileTag = new System.Windows.Forms.Label();
            this.labelProfileLastName = new System.Windows.Forms.Label();
            this.labelProfileFirstName = new System.Windows.Forms.Label();
            this.tbLastName = new System.Windows.Forms.TextBox();
            this.btnAppearanceWizard = new System.Windows.Forms.Button();
            this.panelCreatureBasics.SuspendLayout();
            this.gbConversation.SuspendLayout();
            this.gbClasses.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.nudClassesLevel1 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.nudClassesLevel2 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.nudClassesLevel3 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.nudClassesLevel0 ) ).BeginInit();
            this.gbAlignment.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.sliderAlignmentEvilGood ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.sliderAlignmentChaoticLawful ) ).BeginInit();
            this.gbProfile.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.numericUpDownCR ) ).BeginInit();
            this.SuspendLayout();
            // 
            // panelCreatureBasics
            // 
            resources.ApplyResources(this.panelCreatureBasics, "panelCreatureBasics");
            this.panelCreatureBasics.Controls.Add(this.btnAppearanceWizard);
            this.panelCreatureBasics.Controls.Add(this.gbConversation);
            this.panelCreatureBasics.Controls.Add(this.gbClasses);
            this.panelCreatureBasics.Controls.Add(this.gbAlignment);
            this.panelCreatureBasics.Controls.Add(this.gbProfile);
            this.panelCreatureBasics.Name = "panelCreatureBasics";
            // 
            // gbConversation
            // 
            this.gbConversation.Controls.Add(this.btnConvoEdit);
            this.gbConversation.Controls.Add(this.chkConvoInterruptable);
            this.gbConversation.Controls.Add(this.cbConversation);
            resources.ApplyResources(this.gbConversation, "gbConversation");
            this.gbConversation.Name = "gbConversation";
            this.gbConversation.TabStop = false;
            // 
            // btnConvoEdit
            // 
            resources.ApplyResources(this.btnConvoEdit, "btnConvoEdit");
            this.btnConvoEdit.Name = "btnConvoEdit";
            // 
            // chkConvoInterruptable
            // 
            resources.ApplyResources(this.chkConvoInterruptable, "chkConvoInterruptable");
            this.chkConvoInterruptable.Name = "chkConvoInterruptable";
            this.chkConvoInterruptable.Click += new System.EventHandler(this.chkConvoInterruptable_Click);
            // 
            // cbConversation
            // 
            this.cbConversation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbConversation, "cbConversation");
            this.cbConversation.Name = "cbConversation";
            // 
            // gbClasses
            // 
            this.gbClasses.Controls.Add(this.btnResetFromRaceFavored);
            this.gbClasses.Controls.Add(this.cbClassesPackage);
            this.gbClasses.Controls.Add(this.labelClassesStartingPackage);
            this.gbClasses.Controls.Add(this.btnResetFromPackage);
            this.gbClasses.Controls.Add(this.btnClassRemove);
            this.gbClasses.Controls.Add(this.btnClassAdd);
            this.gbClasses.Controls.Add(this.cbClassesClass0);
            this.gbClasses.Controls.Add(this.nudClassesLevel1);
            this.gbClasses.Controls.Add(this.nudClassesLevel2);
            this.gbClasses.Controls.Add(this.nudClassesLevel3);
            this.gbClasses.Controls.Add(this.nudClassesLevel0);
            this.gbClasses.Controls.Add(this.cbClassesClass1);
            this.gbClasses.Controls.Add(this.cbClassesClass2);
            this.gbClasses.Controls.Add(this.cbClassesClass3);
            resources.ApplyResources(this.gbClasses, "gbClasses");
            this.gbClasses.Name = "gbClasses";
            this.gbClasses.TabStop = false;
            // 
            // btnResetFromRaceFavored
            // 
            resources.ApplyResources(this.btnResetFromRaceFavored, "btnResetFromRaceFavored");
            this.btnResetFromRaceFavored.Name = "btnResetFromRaceFavored";
            this.btnResetFromRaceFavored.Click += new System.EventHandler(this.btnResetFromRaceFavored_Click);
            // 
            // cbClassesPackage
            // 
            this.cbClassesPackage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbClassesPackage.DropDownWidth = 250;
            resources.ApplyResources(this.cbClassesPackage, "cbClassesPackage");
            this.cbClassesPackage.Name = "cbClassesPackage";
            // 
            // labelClassesStartingPackage
            // 
            resources.ApplyResources(this.labelClassesStartingPackage, "labelClassesStartingPackage");
            this.labelClassesStartingPackage.Name = "labelClassesStartingPackage";
            // 
            // btnResetFromPackage
            // 
            resources.ApplyResources(this.btnResetFromPackage, "btnResetFromPackage");
            this.btnResetFromPackage.Name = "btnResetFromPackage";
            this.btnResetFromPackage.Click += new System.EventHandler(this.btnResetFromPackage_Click);
            // 
            // btnClassRemove
            // 
            resources.ApplyResources(this.btnClassRemove, "btnClassRemove");
            this.btnClassRemove.Name = "btnClassRemove";
            this.btnClassRemove.Click += new System.EventHandler(this.btnClassRemove_Click);
            // 
            // btnClassAdd
            // 
            resources.ApplyResources(this.btnClassAdd, "btnClassAdd");
            this.btnClassAdd.Name = "btnClassAdd";
            this.btnClassAdd.Click += new System.EventHandler(this.btnClassAdd_Click);
            // 
            // cbClassesClass0
            // 
            this.cbClassesClass0.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbClassesClass0.DropDownWidth = 250;
            resources.ApplyResources(this.cbClassesClass0, "cbClassesClass0");
            this.cbClassesClass0.Name = "cbClassesClass0";
            this.cbClassesClass0.Sorted = true;
            // 
            // nudClassesLevel1
            // 
            resources.ApplyResources(this.nudClassesLevel1, "nudClassesLevel1");
            this.nudClassesLevel1.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.nudClassesLevel1.Name = "nudClassesLevel1";
            this.nudClassesLevel1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nudClassesLevel2
            // 
            resources.ApplyResources(this.nudClassesLevel2, "nudClassesLevel2");
            this.nudClassesLevel2.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.nudClassesLevel2.Name = "nudClassesLevel2";
            this.nudClassesLevel2.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nudClassesLevel3
            // 
            resources.ApplyResources(this.nudClassesLevel3, "nudClassesLevel3");
            this.nudClassesLevel3.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.nudClassesLevel3.Name = "nudClassesLevel3";
            this.nudClassesLevel3.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nudClassesLevel0
            // 
            resources.ApplyResources(this.nudClassesLevel0, "nudClassesLevel0");
            this.nudClassesLevel0.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.nudClassesLevel0.Name = "nudClassesLevel0";
            this.nudClassesLevel0.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cbClassesClass1
            // 
            this.cbClassesClass1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbClassesClass1.DropDownWidth = 250;
            resources.ApplyResources(this.cbClassesClass1, "cbClassesClass1");
            this.cbClassesClass1.Name = "cbClassesClass1";
            this.cbClassesClass1.Sorted = true;
            // 
            // cbClassesClass2
            // 
            this.cbClassesClass2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbClassesClass2.DropDownWidth = 250;
            resources.ApplyResources(this.cbClassesClass2, "cbClassesClass2");
            this.cbClassesClass2.Name = "cbClassesClass2";
            this.cbClassesClass2.Sorted = true;
            // 
            // cbClassesClass3
            // 
            this.cbClassesClass3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbClassesClass3.DropDownWidth = 250;
            resources.ApplyResources(this.cbClassesClass3, "cbClassesClass3");
            this.cbClassesClass3.Name = "cbClassesClass3";
            this.cbClassesClass3.Sorted = true;
            // 
            // gbAlignment
            // 
            this.gbAlignment.Controls.Add(this.labelChaoticLawfulValue);
            this.gbAlignment.Controls.Add(this.labelEvilGoodValue);
            this.gbAlignment.Controls.Add(this.labelAlignmentLaw);
            this.gbAlignment.Controls.Add(this.labelAlignmentEvil);
            this.gbAlignment.Controls.Add(this.labelAlignmentGood);
            this.gbAlignment.Controls.Add(this.labelAlignmentChaos);
            this.gbAlignment.Controls.Add(this.sliderAlignmentEvilGood);
            this.gbAlignment.Controls.Add(this.sliderAlignmentChaoticLawful);
            resources.ApplyResources(this.gbAlignment, "gbAlignment");
            this.gbAlignment.Name = "gbAlignment";
            this.gbAlignment.TabStop = false;
            // 
            // labelChaoticLawfulValue
            // 
            resources.ApplyResources(this.labelChaoticLawfulValue, "labelChaoticLawfulValue");
            this.labelChaoticLawfulValue.Name = "labelChaoticLawfulValue";
            // 
            // labelEvilGoodValue
            // 
            resources.ApplyResources(this.labelEvilGoodValue, "labelEvilGoodValue");
            this.labelEvilGoodValue.Name = "labelEvilGoodValue";
            // 
            // labelAlignmentLaw
            // 
            resources.ApplyResources(this.labelAlignmentLaw, "labelAlignmentLaw");
            this.labelAlignmentLaw.Name = "labelAlignmentLaw";
            // 
            // labelAlignmentEvil
            // 
            resources.ApplyResources(this.labelAlignmentEvil, "labelAlignmentEvil");
            this.labelAlignmentEvil.Name = "labelAlignmentEvil";
            // 
            // labelAlignmentGood
            // 
            resources.ApplyResources(this.labelAlignmentGood, "labelAlignmentGood");
            this.labelAlignmentGood.Name = "labelAlignmentGood";
            // 
            // labelAlignmentChaos
            // 
            resources.ApplyResources(this.labelAlignmentChaos, "labelAlignmentChaos");
            this.labelAlignmentChaos.Name = "labelAlignmentChaos";
            // 
            // sliderAlignmentEvilGood
            // 
            resources.ApplyResources(this.sliderAlignmentEvilGood, "sliderAlignmentEvilGood");
            this.sliderAlignmentEvilGood.Maximum = 100;
            this.sliderAlignmentEvilGood.Name = "sliderAlignmentEvilGood";
            this.sliderAlignmentEvilGood.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // sliderAlignmentChaoticLawful
            // 
            resources.ApplyResources(this.sliderAlignmentChaoticLawful, "sliderAlignmentChaoticLawful");
            this.sliderAlignmentChaoticLawful.Maximum = 100;
            this.sliderAlignmentChaoticLawful.Name = "sliderAlignmentChaoticLawful";
            this.sliderAlignmentChaoticLawful.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // gbProfile
            // 
            this.gbProfile.Controls.Add(this.numericUpDownCR);
            this.gbProfile.Controls.Add(this.tbFirstName);
            this.gbProfile.Controls.Add(this.cbGender);
            this.gbProfile.Controls.Add(this.cbAppearance);
            this.gbProfile.Controls.Add(this.cbSubRace);
            this.gbProfile.Controls.Add(this.tbRace);
            this.gbProfile.Controls.Add(this.btnTagUnique);
            this.gbProfile.Controls.Add(this.tbTag);
            this.gbProfile.Controls.Add(this.labelProfileChallengeRating);
            this.gbProfile.Controls.Add(this.labelProfileGender);
            this.gbProfile.Controls.Add(this.labelProfileAppearance);
            this.gbProfile.Controls.Add(this.labelProfileSubRace);
            this.gbProfile.Controls.Add(this.labelProfileRace);
            this.gbProfile.Controls.Add(this.labelProfileTag);
            this.gbProfile.Controls.Add(this.labelProfileLastName);
            this.gbProfile.Controls.Add(this.labelProfileFirstName);
            this.gbProfile.Controls.Add(this.tbLastName);
            resources.ApplyResources(this.gbProfile, "gbProfile");
            this.gbProfile.Name = "gbProfile";
            this.gbProfile.TabStop = false;
            // 
            // numericUpDownCR
            // 
            this.numericUpDownCR.DecimalPlaces = 2;
            resources.ApplyResources(this.numericUpDownCR, "numericUpDownCR");
            this.numericUpDownCR.Maximum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.numericUpDownCR.Name = "numericUpDownCR";
            // 
            // tbFirstName
            // 
            resources.ApplyResources(this.tbFirstName, "tbFirstName");
            this.tbFirstName.Name = "tbFirstName";
            // 
            // cbGender
            // 
            this.cbGender.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbGender, "cbGender");
            this.cbGender.Name = "cbGender";
            // 
            // cbAppearance
            // 
            this.cbAppearance.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAppearance.DropDownWidth = 200;
            resources.ApplyResources(this.cbAppearance, "cbAppearance");
            this.cbAppearance.Name = "cbAppearance";
            this.cbAppearance.Sorted = true;
            // 
            // cbSubRace
            // 
            this.cbSubRace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSubRace.DropDownWidth = 200;
            resources.ApplyResources(this.cbSubRace, "cbSubRace");
            this.cbSubRace.Name = "cbSubRace";
            this.cbSubRace.Sorted = true;
            // 
            // tbRace
            // 
            resources.ApplyResources(this.tbRace, "tbRace");
            this.tbRace.Name = "tbRace";
            // 
            // btnTagUnique
            // 
            resources.ApplyResources(this.btnTagUnique, "btnTagUnique");
            this.btnTagUnique.Name = "btnTagUnique";
            // 
            // tbTag
            // 
            resources.ApplyResources(this.tbTag, "tbTag");
            this.tbTag.Name = "tbTag";
            // 
            // labelProfileChallengeRating
            // 
            resources.ApplyResources(this.labelProfileChallengeRating, "labelProfileChallengeRating");
            this.labelProfileChallengeRating.Name = "labelProfileChallengeRating";
            // 
            // labelProfileGender
            // 
            resources.ApplyResources(this.labelProfileGender, "labelProfileGender");
            this.labelProfileGender.Name = "labelProfileGender";
            // 
            // labelProfileAppearance
            // 
            resources.ApplyResources(this.labelProfileAppearance, "labelProfileAppearance");
            this.labelProfileAppearance.Name = "labelProfileAppearance";
            // 
            // labelProfileSubRace
            // 
            resources.ApplyResources(this.labelProfileSubRace, "labelProfileSubRace");
            this.labelProfileSubRace.Name = "labelProfileSubRace";
            // 
            // labelProfileRace
            // 
            resources.ApplyResources(this.labelProfileRace, "labelProfileRace");
            this.labelProfileRace.Name = "labelProfileRace";
            // 
            // labelProfileTag
            // 
            resources.ApplyResources(this.labelProfileTag, "labelProfileTag");
            this.labelProfileTag.Name = "labelProfileTag";
            // 
            // labelProfileLastName
            // 
            resources.ApplyResources(this.labelProfileLastName, "labelProfileLastName");
            this.labelProfileLastName.Name = "labelProfileLastName";
            // 
            // labelProfileFirstName
            // 
            resources.ApplyResources(this.labelProfileFirstName, "labelProfileFirstName");
            this.labelProfileFirstName.Name = "labelProfileFirstName";
            // 
            // tbLastName
            // 
            resources.ApplyResources(this.tbLastName, "tbLastName");
            this.tbLastName.Name = "tbLastName";
            // 
            // btnAppearanceWizard
            // 
            resources.ApplyResources(this.btnAppearanceWizard, "btnAppearanceWizard");
            this.btnAppearanceWizard.Name = "btnAppearanceWizard";
            this.btnAppearanceWizard.UseVisualStyleBackColor = true;
            this.btnAppearanceWizard.Click += new System.EventHandler(this.btnAppearanceWizard_Click);
            // 
            // NWN2CreatureBasics
            // 
            this.Controls.Add(this.panelCreatureBasics);
            this.Name = "NWN2CreatureBasics";
            resources.ApplyResources(this, "$this");
            this.VisibleChanged += new System.EventHandler(this.NWN2CreatureBasics_VisibleChanged);
            this.Load += new System.EventHandler(this.NWN2CreatureBasics_Load);
            this.panelCreatureBasics.ResumeLayout(false);
            this.gbConversation.ResumeLayout(false);
            this.gbClasses.ResumeLayout(false);
            ( (System.ComponentModel.ISupportInitialize)( this.nudClassesLevel1 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.nudClassesLevel2 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.nudClassesLevel3 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.nudClassesLevel0 ) ).EndInit();
            this.gbAlignment.ResumeLayout(false);
            ( (System.ComponentModel.ISupportInitialize)( this.sliderAlignmentEvilGood ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.sliderAlignmentChaoticLawful ) ).EndInit();
            this.gbProfile.ResumeLayout(false);
            this.gbProfile.PerformLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.numericUpDownCR ) ).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelCreatureBasics;
        private System.Windows.Forms.GroupBox gbProfile;
        private System.Windows.Forms.Label labelProfileFirstName;
        private System.Windows.Forms.Label labelProfileLastName;
        private System.Windows.Forms.Label labelProfileTag;
        private System.Windows.Forms.Label labelProfileRace;
        private System.Windows.Forms.Label labelProfileSubRace;
        private System.Windows.Forms.Label labelProfileAppearance;
        private System.Windows.Forms.Label labelProfileGender;
        private System.Windows.Forms.Label labelProfileChallengeRating;
        private System.Windows.Forms.GroupBox gbAlignment;
        private System.Windows.Forms.Label labelAlignmentChaos;
        private System.Windows.Forms.Label labelAlignmentGood;
        private System.Windows.Forms.Label labelAlignmentEvil;
        private System.Windows.Forms.Label labelAlignmentLaw;
        private System.Windows.Forms.GroupBox gbClasses;
        private System.Windows.Forms.NumericUpDown nudClassesLevel1;
        private System.Windows.Forms.NumericUpDown nudClassesLevel2;
        private System.Windows.Forms.NumericUpDown nudClassesLevel3;
        private System.Windows.Forms.NumericUpDown nudClassesLevel0;
        private System.Windows.Forms.GroupBox gbConversation;
        private System.Windows.Forms.ComboBox cbConversation;
        private System.Windows.Forms.TextBox tbTag;
        private System.Windows.Forms.TextBox tbRace;
        private System.Windows.Forms.ComboBox cbGender;
        private System.Windows.Forms.ComboBox cbSubRace;
        private System.Windows.Forms.ComboBox cbAppearance;
        private System.Windows.Forms.TrackBar sliderAlignmentEvilGood;
        private System.Windows.Forms.TrackBar sliderAlignmentChaoticLawful;
        private System.Windows.Forms.ComboBox cbClassesClass0;
        private System.Windows.Forms.ComboBox cbClassesClass1;
        private System.Windows.Forms.ComboBox cbClassesClass2;
        private System.Windows.Forms.ComboBox cbClassesClass3;
        private System.Windows.Forms.Button btnClassAdd;
        private System.Windows.Forms.Button btnClassRemove;
        private System.Windows.Forms.CheckBox chkConvoInterruptable;
        private System.Windows.Forms.Button btnConvoEdit;
        private System.Windows.Forms.TextBox tbFirstName;
        private System.Windows.Forms.TextBox tbLastName;
        private System.Windows.Forms.Button btnTagUnique;
        private System.Windows.Forms.Button btnResetFromPackage;
        private System.Windows.Forms.Label labelClassesStartingPackage;
        private System.Windows.Forms.ComboBox cbClassesPackage;
        private System.Windows.Forms.Button btnResetFromRaceFavored;
        private System.Windows.Forms.NumericUpDown numericUpDownCR;
        private System.Windows.Forms.Label labelChaoticLawfulValue;
        private System.Windows.Forms.Label labelEvilGoodValue;
        private System.Windows.Forms.Button btnAppearanceWizard;
    }
}
