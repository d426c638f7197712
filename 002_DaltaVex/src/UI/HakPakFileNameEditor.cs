using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;
using System;
using System.IO;
using System.Security.Permissions;
using DaltaVex.Utils;
using OEILocalization;
using DaltaVex.IO;


namespace DaltaVex.UI
{
    /// <summary>
    /// File name editor that picks a hak file from the allowed hak directories.
    /// </summary>
    public class HakPakFileNameEditor : System.Windows.Forms.Design.FileNameEditor
    {
        /// <summary>
        /// The dialog starts in the hak folder under the base directory and allows one file.
        /// </summary>
        protected override void InitializeDialog(OpenFileDialog openFileDialog)
        {
            openFileDialog.InitialDirectory = ResourceManager.Instance.BaseDirectory + @"\hak";
            openFileDialog.Filter = "HAK files (*.hak)|*.hak|All Files (*.*)|*.*";
            openFileDialog.Multiselect = false;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The dialog InitializeDialog prepares is shown here (Mono's FileNameEditor carries out
            // no EditValue); a cancelled dialog keeps the existing value.
            OpenFileDialog cDialog = new OpenFileDialog();
            InitializeDialog(cDialog);
            if (cDialog.ShowDialog() != DialogResult.OK)
                return value;
            // The whole path is lowered so the folder tests ignore case. The returned name keeps
            // the file's own case, under which the module finds the hak again.
            string sValueLower = cDialog.FileName.ToLower();
            string sValue = Path.GetFileNameWithoutExtension(cDialog.FileName);
            string sValueDir = Path.GetDirectoryName(sValueLower);
            string sMyDocsHakDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Neverwinter Nights 2", "hak");
            string sBaseHakDir = Path.Combine(ResourceManager.Instance.BaseDirectory, "hak");

            // The folder must equal one of these strings exactly. A file elsewhere only triggers a
            // warning, and its name is still returned.
            if (sValueDir != sBaseHakDir.ToLower()
             && sValueDir != sMyDocsHakDir.ToLower())
            {
                MessageBox.Show(String.Format(RMManager.GetString(this.GetType(), "ES_HakPakFileNameEditor_EditValue_MessageBox"), sBaseHakDir, sMyDocsHakDir),
                    RMManager.GetString(this.GetType(), "ES_Generic_Caption"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // Only the bare name is kept, without folder or extension; for example
            // c:\games\hak\mymod.hak gives mymod.
            return sValue;
        }
    }

}
