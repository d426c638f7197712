
/*
 * Defines an empty Windows Forms dialog whose constructor only applies the form's localized
 * resources and name, while Dispose releases the designer component container if one exists.
 */
namespace IxvaBex.NWN2.Dialogs
{
    public class NWN2ConversationSearchInFilesDialog : System.Windows.Forms.Form
    {
        private System.ComponentModel.Container components = null;

        public NWN2ConversationSearchInFilesDialog()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2ConversationSearchInFilesDialog));

            this.SuspendLayout();

            resources.ApplyResources(this, "$this");
            this.Name = "NWN2ConversationSearchInFilesDialog";

            this.ResumeLayout(false);
        }

    }
}
