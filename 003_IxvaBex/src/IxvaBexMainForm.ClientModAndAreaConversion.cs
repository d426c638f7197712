/*
 * Builds client-side content and reshapes areas for the main form. Making a client module writes a
 * GUID GFF into the module's working folder, makes sure each area has a baked walkmesh, and packs
 * those walkmeshes plus qualifying top-level working files into an ERF archive saved as a .pwc
 * file under the user's documents folder. Area conversion turns a terrain area into a tiled
 * interior: the scene's terrain is converted, the tile grid is filled with one tile type, and
 * situated instances are rescaled to the new grid. Both area paths open an area viewer when none
 * is open and close it again afterwards.
 */
using IxvaBex.Plugins;
using System;
using System.Drawing;
using System.IO;

namespace IxvaBex
{
    public partial class IxvaBexMainForm : System.Windows.Forms.Form
    {
        public static IxvaBex.ModuleChangedEventHandler ModuleChanged = null;
        private static IxvaBex.IxvaBexMainForm m_cAppInstance = null;
        private static System.Windows.Forms.Timer ms_cTickTimer = new System.Windows.Forms.Timer();
        private static NWN2PluginHost ms_pPluginHost = new NWN2PluginHost();
        private static NWN2VersionControlManager ms_pVersionControlManager = new NWN2VersionControlManager();
        private delegate void AutosaveDelegate();
        private delegate void ChangeNameDelegate(String sTitle);
        private delegate void RunVerificationDelegate(NWN2ModuleVerificationType cType);

        /// <summary>
        /// Packs the module for clients. Any exception, from folder creation through saving, shows
        /// a localized error with the exception's message and is logged.
        /// </summary>
        private void menuButtonItemMakeClientMod_Activate(object sender, System.EventArgs e)
        {
            try
            {
                // get the destination to save them into
                string strPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Neverwinter Nights 2/PWC");
                // The archive is named after the module, so making it again overwrites the earlier
                // file in the same folder.
                string strModFile = System.IO.Path.Combine(strPath, Module.Name + ".pwc");

                // The folder is created on first use, so the ERF save below never fails for a
                // missing directory.
                if (!System.IO.Directory.Exists(strPath))
                {
                    System.IO.Directory.CreateDirectory(strPath);
                }

                // generate GUID save file
                MakeGUIDGff();

                using (DaltaVex.IO.ERF.ERFFile erfFile = new DaltaVex.IO.ERF.ERFFile())
                {
                    // The walkmeshes are gathered before the scan of the working folder, because
                    // baking an area can write a new .trx file there.
                    foreach (IxvaBex.NWN2.Data.NWN2GameArea area in this.Module.Areas.Values)
                    {
                        string strAreaGit = ForceRequiredBake(area);
                        // One area that cannot be baked ends the whole operation with no archive
                        // and no message. The using block still disposes the ERF, but guid.gff has
                        // already been written.
                        if (strAreaGit == null)
                        {
                            return;
                        }

                        DaltaVex.IO.ERF.ERFResource erfRes = new DaltaVex.IO.ERF.ERFResource();
                        erfRes.DiskFilename = strAreaGit;
                        erfFile.Resources.Add(erfRes);
                    }

                    System.IO.DirectoryInfo cWorkingDir = new DirectoryInfo(this.Module.Repository.DirectoryName);
                    // Only the top-level files of the module's working folder are looked at, not
                    // subfolders. guid.gff, made above, is one of them.
                    foreach (FileInfo file in cWorkingDir.GetFiles())
                    {
                        // Only files that this check accepts for clients are added. Each one goes
                        // in by its full disk path.
                        if (DaltaVex.Utils.CommonUtils.IsClientRequiredResource(file.Name, true))
                        {
                            DaltaVex.IO.ERF.ERFResource erfRes = new DaltaVex.IO.ERF.ERFResource();
                            erfRes.DiskFilename = file.FullName;
                            erfFile.Resources.Add(erfRes);
                        }
                    }

                    // The type tag is four characters with a trailing space, and it is set just
                    // before the save writes the header.
                    erfFile.FileHeader.FileType = "ERF ";
                    erfFile.Save(strModFile);

                    // The success text gets two format arguments: the archive's file name and its
                    // folder.
                    System.Windows.Forms.MessageBox.Show(string.Format(OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_MainForm_menuFileClickMakeClientModule_Success"), Module.Name + ".pwc", strPath), OEILocalization.RMManager.GetString(this.GetType(), "NWN2_Generic_MessageBox_Caption"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
            }
            catch (System.Exception exc)
            {
                System.Windows.Forms.MessageBox.Show(OEILocalization.RMManager.GetString(this.GetType(), "ES_IxvaBex_MainForm_menuFileClickMakeClientModule_Error") + " - " + exc.Message, OEILocalization.RMManager.GetString(this.GetType(), "NWN2_Generic_MessageBox_Caption"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                DaltaVex.IO.TORMERENExceptionLogger.LogException(exc);
            }
        }

        /// <summary>
        /// An area from the earlier game is converted without the border-tile offset.
        /// </summary>
        public void ConvertNWN1AreaToInterior(IxvaBex.NWN2.Data.NWN2GameArea cArea)
        {
            ConvertAreaToInterior(cArea, false);
        }

        /// <summary>
        /// Demand is paired with Release in the finally block. The area is released even when the
        /// method returns early or throws.
        /// </summary>
        public void ConvertAreaToInterior(IxvaBex.NWN2.Data.NWN2GameArea cArea, bool bAdjustForBorderTiles)
        {
            try
            {
                cArea.Demand();
                IxvaBex.NWN2.Views.NWN2AreaViewer cAreaViewer = GetViewerForResource(cArea) as IxvaBex.NWN2.Views.NWN2AreaViewer;
                // Despite the name, this turns true only when the viewer was opened here. Only
                // then is it closed at the end, so a viewer the user already had open stays open.
                bool bWasOpen = false;
                if (cAreaViewer == null)
                {
                    ShowResource(cArea);
                    cAreaViewer = GetViewerForResource(cArea) as IxvaBex.NWN2.Views.NWN2AreaViewer;
                    bWasOpen = true;
                }

                if (cAreaViewer == null)
                {
                    return;
                }

                // Areas without terrain skip the conversion but are still saved below.
                if (cAreaViewer.Area.HasTerrain)
                {
                    ((DaltaVex.NetDisplay.NetDisplayManager)IxvaBex.NWN2.NetDisplay.NWN2NetDisplayManager.Instance).TerrainConvert(cAreaViewer.AreaNetDisplayWindow.Scene, true, cAreaViewer.Area.Size.Width, cAreaViewer.Area.Size.Height, "TL_SI_XXXX_01");

                    DaltaVex.IO.TwoDA.TwoDAFile tIDfile = DaltaVex.IO.TwoDA.TwoDAManager.Instance.Get("tiles");
                    DaltaVex.IO.TwoDA.TwoDAColumn tIDcolumn = tIDfile.Columns["TILE_TYPE"];
                    DaltaVex.IO.TwoDA.TwoDAReference tIDref = null;
                    // Looks for the first 2DA row whose TILE_TYPE is "XXXX" and builds a
                    // STRING_REF reference to it. If no row matches, tIDref stays null.
                    for (int i = 0; i < tIDfile.RowCount; i++)
                    {
                        if (tIDcolumn[i].ToString() == "XXXX")
                        {
                            tIDref = new DaltaVex.IO.TwoDA.TwoDAReference("tiles", "STRING_REF", true);
                            tIDref.Row = i;
                            break;
                        }
                    }

                    cAreaViewer.Area.HasTerrain = false;
                    cAreaViewer.Area.Tiles.FillWithTile(tIDref, cAreaViewer.Area.Size.Width, cAreaViewer.Area.Size.Height);
                    // Scales positions from the old width to the new one. For a width of 8 with no
                    // adjustment, 72 / 80 = 0.9. With the adjustment, 72 / (80 + 80) = 0.45.
                    float fXRatio = (float)cAreaViewer.Area.Size.Width * 9.0f / ((bAdjustForBorderTiles ? 80.0f : 0.0f) + (float)cAreaViewer.Area.Size.Width * 10.0f);
                    float fYRatio = (float)cAreaViewer.Area.Size.Height * 9.0f / ((bAdjustForBorderTiles ? 80.0f : 0.0f) + (float)cAreaViewer.Area.Size.Height * 10.0f);

                    foreach (IxvaBex.NWN2.Data.TypedCollections.NWN2InstanceCollection instances in cAreaViewer.Area.AllInstances)
                    {
                        foreach (IxvaBex.NWN2.Data.Instances.INWN2Instance instance in instances)
                        {
                            IxvaBex.NWN2.Data.Instances.INWN2SituatedInstance situated = instance as IxvaBex.NWN2.Data.Instances.INWN2SituatedInstance;
                            if (situated == null)
                            {
                                break;
                            }

                            // Only X and Y are rescaled; Z is kept. For example, with width 8 and
                            // the border adjustment, X = 40 becomes 40 × 0.45 − 40 = −22. Without
                            // it, X = 40 becomes 36.
                            situated.Position = (DaltaVex.Utils.Vector3Ser)
                                new System.Numerics.Vector3
                                {
                                    X = situated.Position.X * fXRatio - (bAdjustForBorderTiles ? 40.0f : 0.0f),
                                    Y = situated.Position.Y * fYRatio - (bAdjustForBorderTiles ? 40.0f : 0.0f),
                                    Z = situated.Position.Z
                                };
                        }

                    }

                    cAreaViewer.Area.Size = new Size(cAreaViewer.Area.Size.Width, cAreaViewer.Area.Size.Height);
                    // Centres the camera at nine units per tile on each axis. For an 8 × 8 area
                    // that is (36, 36, 0).
                    float fX = ((float)cAreaViewer.Area.Size.Width * 9.0f) / 2.0f;
                    float fY = ((float)cAreaViewer.Area.Size.Height * 9.0f) / 2.0f;
                    cAreaViewer.MoveCameraTo(new System.Numerics.Vector3(fX, fY, 0.0f));
                }

                // Saves the area whether or not any conversion happened.
                cAreaViewer.SaveContents(false, DaltaVex.UI.OEIMessageBoxResult.None);
                if (bWasOpen)
                {
                    CloseViewer(cAreaViewer, true);
                }
            }
            finally
            {
                cArea.Release();
            }
        }

        /// <summary>
        /// Makes sure the area has the baked walkmesh (.trx) beside it that clients need: an area
        /// without one is opened, baked and closed again. Returns that file's path, or null when
        /// the area still has none.
        /// </summary>
        public string ForceRequiredBake(IxvaBex.NWN2.Data.NWN2GameArea cArea)
        {
            // The walkmesh is looked for next to the area's resource container, named after the
            // area.
            string sTrx = System.IO.Path.Combine(cArea.GameResourceContainer.Repository.DirectoryName, cArea.Name + ".trx");
            if (File.Exists(sTrx))
            {
                return sTrx;
            }

            IxvaBex.NWN2.Views.NWN2AreaViewer cAreaViewer = GetViewerForResource(cArea) as IxvaBex.NWN2.Views.NWN2AreaViewer;
            bool bOpenedHere = false;
            if (cAreaViewer == null)
            {
                ShowResource(cArea);
                cAreaViewer = GetViewerForResource(cArea) as IxvaBex.NWN2.Views.NWN2AreaViewer;
                bOpenedHere = true;
            }
            if (cAreaViewer == null)
            {
                return null;
            }

            // Baking may still leave no file, so the path is checked again after the bake instead
            // of being returned straight away.
            cAreaViewer.BakeContents();
            // Only a viewer opened by this method is closed. A viewer the user had open stays as
            // it was.
            if (bOpenedHere)
            {
                CloseViewer(cAreaViewer, true);
            }
            return File.Exists(sTrx) ? sTrx : null;
        }

        private void MakeGUIDGff()
        {
            // make a gff with the module GUID in it and save it in the extracted data
            DaltaVex.IO.GFF.GFFFile gff = new DaltaVex.IO.GFF.GFFFile();
            // As with the ERF, the four-character type tag ends in a space.
            gff.FileHeader.FileType = "GFF ";
            // The single top-level field holds the module ID as raw bytes.
            gff.TopLevelStruct.Fields.Add(DaltaVex.IO.GFF.GFFField.CreateGFFField("GUID", Module.ModuleInfo.ModuleID.ToByteArray()));
            // The file goes into the module's working folder, the folder whose top-level files are
            // scanned when the client module is made.
            gff.Save(System.IO.Path.Combine(Module.Repository.DirectoryName, "guid.gff"));
        }
    }
}
