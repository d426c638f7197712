/*
 * Loads day/night stage settings from a .DayNightSet XML file into the existing DayNightStage
 * array. The file dialog opens in IxvaBex/LightingPresets under the resource base directory, which
 * is created if missing. Each stage reads the child of the root element named after its Stage
 * value, and stages with no such element stay unchanged. A cancelled dialog or any exception
 * returns the original value, but stages updated before a failure keep their changes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using DaltaVex.NetDisplay;

namespace IxvaBex.NWN2.UI
{
	public class DayNightSetUITypeEditor : FileNameEditor
	{
        protected override void InitializeDialog(OpenFileDialog openFileDialog)
        {
            openFileDialog.Filter = "DayNight Set Files  (*.DayNightSet)|*.DayNightSet|All files (*.*)|*.*";  // File types selectable from the dropdown
            // The directory is resolved under the resource manager's base directory, so it follows
            // wherever game resources live.
            string sPathName = Path.Combine(DaltaVex.IO.ResourceManager.Instance.BaseDirectory, "IxvaBex/LightingPresets");
            if (!Directory.Exists(sPathName))
                Directory.CreateDirectory(sPathName);
            openFileDialog.InitialDirectory = sPathName; ;  // Default directory
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The dialog InitializeDialog prepares is shown here: Mono's FileNameEditor carries out
            // no EditValue. A cancelled dialog keeps the existing value.
            string sFilename = null;
            using (OpenFileDialog cDialog = new OpenFileDialog())
            {
                InitializeDialog(cDialog);
                if (cDialog.ShowDialog() == DialogResult.OK)
                    sFilename = cDialog.FileName;
            }
            if(null == sFilename)
                return value;

            DayNightStage[] pcStages = value as DayNightStage[];

            System.Xml.XmlDocument cDoc = new System.Xml.XmlDocument();
            // With no resolver, external references in the file are not fetched.
            cDoc.XmlResolver = null;

            try
            {
                cDoc.Load(sFilename);
                // Stages are changed in place, and the array returned is the same one passed in. A
                // value that is not a DayNightStage array makes pcStages null, which throws here
                // and lands in the catch.
                foreach(DayNightStage cStage in pcStages)
                {
                    string sStage = cStage.Stage.ToString();
                    // The indexer returns the first child element with that name, or null if there
                    // is none.
                    System.Xml.XmlElement cElement = cDoc.DocumentElement[sStage];
                    if(null != cElement)
                        cStage.LoadFromXML(cDoc, cElement);
                }
                return pcStages;
            }
            catch (System.Exception)
            {
                return value;
            }
        }
    }
}
