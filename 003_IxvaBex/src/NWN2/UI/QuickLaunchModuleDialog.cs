/*
 * Lets the user choose how a module is launched through three flags: disable on client enter,
 * start paused, and start in free camera. Each flag lives in a backing field, and the three
 * checkboxes mirror them in both directions: the setters push a value to its checkbox once the
 * form has loaded, and the CheckedChanged handlers write the checkbox state back. The two preset
 * buttons overwrite all three flags and then close the form with OK. The custom button also closes
 * with OK but changes no flag, so whatever the checkboxes show is kept.
 */
namespace IxvaBex.NWN2.UI
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using DaltaVex.Utils;

    public class QuickLaunchModuleDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonStartGameNormally;
        private System.Windows.Forms.Button buttonVisualPreviewMode;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonCustom;
        private System.Windows.Forms.CheckBox checkBoxDisableOnClientEnter;
        private System.Windows.Forms.CheckBox checkBoxStartPaused;
        private CheckBox checkBoxStartInFreeCam;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Defaults to true, as do the other two flags, so a dialog shown without setting them
        /// starts in the same state the visual preview button produces.
        /// </summary>
        private bool m_bDisableOnClientEnter = true;
        public bool DisableOnClientEnter
        {
            get
            {
                return m_bDisableOnClientEnter;
            }
            set
            {
                m_bDisableOnClientEnter = value;
                // Before Load the checkbox is left alone, and SynchronizeCheckboxes copies the
                // stored value once the form loads. Setting Checked to the value it already holds
                // raises no CheckedChanged, so the round trip through the handler below stops
                // after one pass.
                if (m_bLoaded)
                    checkBoxDisableOnClientEnter.Checked = DisableOnClientEnter;
            }
        }

        private bool m_bAlwaysPaused = true;
        public bool AlwaysPaused
        {
            get
            {
                return m_bAlwaysPaused;
            }
            set
            {
                m_bAlwaysPaused = value;
                if (m_bLoaded)
                    checkBoxStartPaused.Checked = AlwaysPaused;
            }
        }

        private bool m_bStartInFreeCamera = true;
        public bool StartInFreeCamera
        {
            get
            {
                return m_bStartInFreeCamera;
            }
            set
            {
                m_bStartInFreeCamera = value;
                if (m_bLoaded)
                    checkBoxStartInFreeCam.Checked = StartInFreeCamera;
            }
        }

        public QuickLaunchModuleDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(QuickLaunchModuleDialog));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonStartGameNormally = new System.Windows.Forms.Button();
            this.buttonVisualPreviewMode = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonCustom = new System.Windows.Forms.Button();
            this.checkBoxDisableOnClientEnter = new System.Windows.Forms.CheckBox();
            this.checkBoxStartPaused = new System.Windows.Forms.CheckBox();
            this.checkBoxStartInFreeCam = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonStartGameNormally
            // 
            this.buttonStartGameNormally.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonStartGameNormally, "buttonStartGameNormally");
            this.buttonStartGameNormally.Name = "buttonStartGameNormally";
            this.buttonStartGameNormally.UseVisualStyleBackColor = true;
            this.buttonStartGameNormally.Click += new System.EventHandler(this.buttonStartGameNormally_Click);
            // 
            // buttonVisualPreviewMode
            // 
            this.buttonVisualPreviewMode.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonVisualPreviewMode, "buttonVisualPreviewMode");
            this.buttonVisualPreviewMode.Name = "buttonVisualPreviewMode";
            this.buttonVisualPreviewMode.UseVisualStyleBackColor = true;
            this.buttonVisualPreviewMode.Click += new System.EventHandler(this.buttonVisualPreviewMode_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // buttonCustom
            // 
            this.buttonCustom.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonCustom, "buttonCustom");
            this.buttonCustom.Name = "buttonCustom";
            this.buttonCustom.UseVisualStyleBackColor = true;
            // 
            // checkBoxDisableOnClientEnter
            // 
            resources.ApplyResources(this.checkBoxDisableOnClientEnter, "checkBoxDisableOnClientEnter");
            this.checkBoxDisableOnClientEnter.Name = "checkBoxDisableOnClientEnter";
            this.checkBoxDisableOnClientEnter.UseVisualStyleBackColor = true;
            this.checkBoxDisableOnClientEnter.CheckedChanged += new System.EventHandler(this.checkBoxDisableOnClientEnter_CheckedChanged);
            // 
            // checkBoxStartPaused
            // 
            resources.ApplyResources(this.checkBoxStartPaused, "checkBoxStartPaused");
            this.checkBoxStartPaused.Name = "checkBoxStartPaused";
            this.checkBoxStartPaused.UseVisualStyleBackColor = true;
            this.checkBoxStartPaused.CheckedChanged += new System.EventHandler(this.checkBoxStartPaused_CheckedChanged);
            // 
            // checkBoxStartInFreeCam
            // 
            resources.ApplyResources(this.checkBoxStartInFreeCam, "checkBoxStartInFreeCam");
            this.checkBoxStartInFreeCam.Name = "checkBoxStartInFreeCam";
            this.checkBoxStartInFreeCam.UseVisualStyleBackColor = true;
            this.checkBoxStartInFreeCam.CheckedChanged += new System.EventHandler(this.checkBoxStartInFreeCam_CheckedChanged);
            // 
            // QuickLaunchModuleDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.checkBoxStartInFreeCam);
            this.Controls.Add(this.checkBoxStartPaused);
            this.Controls.Add(this.checkBoxDisableOnClientEnter);
            this.Controls.Add(this.buttonCustom);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonVisualPreviewMode);
            this.Controls.Add(this.buttonStartGameNormally);
            this.Controls.Add(this.buttonCancel);
            this.Name = "QuickLaunchModuleDialog";
            this.Load += new System.EventHandler(this.QuickLaunchModuleDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// False until the Load event runs; the three setters test it to decide whether the
        /// checkboxes can be updated yet.
        /// </summary>
        bool m_bLoaded;

        private void QuickLaunchModuleDialog_Load(object sender, System.EventArgs e)
        {
            m_bLoaded = true;
            // In the designer the checkboxes keep their designed state instead of taking the
            // property values.
            if (!CommonUtils.DesignMode)
                SynchronizeCheckboxes();
        }

        private void SynchronizeCheckboxes()
        {
            checkBoxDisableOnClientEnter.Checked = DisableOnClientEnter;
            checkBoxStartPaused.Checked = AlwaysPaused;
            checkBoxStartInFreeCam.Checked = StartInFreeCamera;
        }

        /// <summary>
        /// The button's DialogResult is OK, so the form closes after this handler with all three
        /// flags cleared.
        /// </summary>
        private void buttonStartGameNormally_Click(object sender, System.EventArgs e)
        {
            DisableOnClientEnter = false;
            AlwaysPaused = false;
            StartInFreeCamera = false;
        }

        /// <summary>
        /// The opposite preset: all three flags are set to true before the OK result closes the
        /// dialog.
        /// </summary>
        private void buttonVisualPreviewMode_Click(object sender, System.EventArgs e)
        {
            DisableOnClientEnter = true;
            AlwaysPaused = true;
            StartInFreeCamera = true;
        }

        /// <summary>
        /// Each checkbox writes its state straight back, so a choice made by the user survives when
        /// the dialog is closed with the custom button.
        /// </summary>
        private void checkBoxDisableOnClientEnter_CheckedChanged(object sender, System.EventArgs e)
        {
            DisableOnClientEnter = checkBoxDisableOnClientEnter.Checked;
        }

        private void checkBoxStartPaused_CheckedChanged(object sender, System.EventArgs e)
        {
            AlwaysPaused = checkBoxStartPaused.Checked;
        }

        private void checkBoxStartInFreeCam_CheckedChanged(object sender, System.EventArgs e)
        {
            StartInFreeCamera = checkBoxStartInFreeCam.Checked;
        }
    }
}
