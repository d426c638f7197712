/*
 * Previews sound resources for an IResourcePreviewer host. Setting PreviewTarget stops the current
 * sound, deletes the last temp copy and copies the new resource to a fresh temp file. It then
 * reads WAV header details from the entry, or MP3 details from the temp file if that fails, fills
 * the labels, and points a media player at the file. The player, the no-player flag and the temp
 * file name are static, so every instance shares one player and one temp file, and a new target or
 * Dispose on one instance affects the others. The Play button starts playback from the file the
 * player currently has.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using DaltaVex.Utils;
using WMPLib;
using OEILocalization;

namespace IxvaBex.NWN2.UI
{
    /// <summary>
    /// Shows the format details of a sound resource and plays it.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    public class NWN2SoundPreviewer : System.Windows.Forms.UserControl, DaltaVex.Utils.IResourcePreviewer
    {
        #region Member Variables

        private System.ComponentModel.Container components;
        private System.Windows.Forms.Button buttonPlay;
        private System.Windows.Forms.Panel panelSoundPreview;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelLength;
        private System.Windows.Forms.Label labelBitRate;
        private System.Windows.Forms.Label labelChannels;
        private System.Windows.Forms.Label labelFormat;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// The header readers are reused for each target, so their fields hold the values from the
        /// last read.
        /// </summary>
        private MP3Header mp3 = new MP3Header();
        private WAVHeader wav = new WAVHeader();

        // The combining of the media player component of WMP is kind of ugly.  I didn't want to move
        // to WMP10 because it would require new dependencies be distributed.  Plus, you have to have
        // XP SP2 for it to be guaranteeded there.
        private static WindowsMediaPlayer m_cAudioPlayer;
        /// <summary>
        /// Becomes true once player creation fails. After that, later targets skip creation and the
        /// Play button does nothing.
        /// </summary>
        private static bool ms_bNoPlayer = false;

        // The is kind of a fake resource system that I use :(
        private static string m_sTempFilename = string.Empty;

        #endregion


        public UserControl PreviewControl
        {
            get
            {
                return this;
            }
        }
        public DaltaVex.IO.IResourceEntry PreviewTarget
        {
            set
            {
                // This must run before CopyResourceToTempFile replaces m_sTempFilename, or the
                // previous temp file would never be deleted.
                StopAndCleanupSound();
                // Blanking the labels first means a null, missing or unreadable target shows empty
                // details.
                labelFormat.Text = "";
                labelChannels.Text = "";
                labelBitRate.Text = "";
                labelLength.Text = "";
                if (value != null &&
                    !(value is DaltaVex.IO.MissingResourceEntry) &&
                    DaltaVex.IO.ResourceManager.Instance.Exists(DaltaVex.IO.ResourceEntry.SafeResRef(value), DaltaVex.Utils.ObleLorTypes.GetResourceType("wav")))
                {
                    // Changes the caller's entry so it is read as a wav resource.
                    value.ResourceType = DaltaVex.Utils.ObleLorTypes.GetResourceType("wav");

                    // The copy comes first because the MP3 reader and the player both take a file
                    // name, not a stream.
                    CopyResourceToTempFile(value);

                    // If neither the WAV nor the MP3 read succeeds, the labels stay blank but the
                    // player is still given the file.
                    if( wav.RetrieveWavHeaderInfo( value ))
                    {
                        labelFormat.Text = "WAV";
                        // A channel count of 1 shows mono; any other count shows stereo.
                        labelChannels.Text = ((wav.NumChannels == 1) ?
                            RMManager.GetString(typeof(IxvaBexResourceDummy), "ES_NWN2SoundPreviewer_Mode_Mono") :
                            RMManager.GetString(typeof(IxvaBexResourceDummy), "ES_NWN2SoundPreviewer_Mode_Stereo"));
                        labelBitRate.Text = wav.dwBitsPerSample.ToString();
                        labelLength.Text = wav.FmtTime;
                    }
                    else if( mp3.ReadMP3Information( m_sTempFilename ))
                    {
                        labelFormat.Text = "MP3";
                        labelChannels.Text = GetMP3Mode();
                        labelBitRate.Text = mp3.BitRate.ToString();
                        labelLength.Text = mp3.FormattedLength;
                    }
                    
                    try
                    {
                        // The shared player is created lazily on the first target and never again
                        // after a failed creation.
                        if (m_cAudioPlayer == null && !ms_bNoPlayer)
                        {
                            // Creates the COM object by its CLSID and casts it to
                            // WindowsMediaPlayer. Turning autoStart off means assigning the URL
                            // only loads the file, and playback waits for the button.
                            Type mediaPlayerType = Type.GetTypeFromCLSID(new Guid("6BF52A52-394A-11D3-B153-00C04F79FAA6"));
                            m_cAudioPlayer = (WMPLib.WindowsMediaPlayer)System.Activator.CreateInstance(mediaPlayerType);
                            m_cAudioPlayer.settings.autoStart = false;                            
                        }

                        if (m_cAudioPlayer != null)
                        {
                            m_cAudioPlayer.URL = m_sTempFilename;                            
                        }
                    }
                    catch (Exception exception)
                    {

                        // The flag is set only if the failure left the player null. A failure
                        // while assigning the URL to an existing player keeps the flag false.
                        ms_bNoPlayer = (m_cAudioPlayer == null);
                        DaltaVex.IO.TORMERENExceptionLogger.LogException( exception );

                        MessageBox.Show(RMManager.GetString(this.GetType(),"ES_NWN2SoundPreviewer_PreviewTarget_Messagebox"),
                            RMManager.GetString(this.GetType(),"ES_Generic_MessageBox_Caption"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        #region Constructor
        public NWN2SoundPreviewer()
        {
            InitializeComponent();
        }
        #endregion

        #region Cleanup
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Closes the shared player even when disposing is false, and clears it so the next
            // target on any instance creates a new one.
            if (m_cAudioPlayer != null)
            {
                if (m_cAudioPlayer.playState == WMPPlayState.wmppsPlaying)
                {
                    m_cAudioPlayer.controls.stop();
                }
                m_cAudioPlayer.close();
                m_cAudioPlayer = null;
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer generated code

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2SoundPreviewer));
            this.buttonPlay = new System.Windows.Forms.Button();
            this.panelSoundPreview = new System.Windows.Forms.Panel();
            this.labelLength = new System.Windows.Forms.Label();
            this.labelBitRate = new System.Windows.Forms.Label();
            this.labelChannels = new System.Windows.Forms.Label();
            this.labelFormat = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panelSoundPreview.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPlay
            // 
            resources.ApplyResources(this.buttonPlay, "buttonPlay");
            this.buttonPlay.Name = "buttonPlay";
            this.buttonPlay.Click += new System.EventHandler(this.buttonPlay_Click);
            // 
            // panelSoundPreview
            // 
            this.panelSoundPreview.Controls.Add(this.labelLength);
            this.panelSoundPreview.Controls.Add(this.labelBitRate);
            this.panelSoundPreview.Controls.Add(this.labelChannels);
            this.panelSoundPreview.Controls.Add(this.labelFormat);
            this.panelSoundPreview.Controls.Add(this.label4);
            this.panelSoundPreview.Controls.Add(this.label3);
            this.panelSoundPreview.Controls.Add(this.label2);
            this.panelSoundPreview.Controls.Add(this.label1);
            this.panelSoundPreview.Controls.Add(this.buttonPlay);
            resources.ApplyResources(this.panelSoundPreview, "panelSoundPreview");
            this.panelSoundPreview.Name = "panelSoundPreview";
            // 
            // labelLength
            // 
            resources.ApplyResources(this.labelLength, "labelLength");
            this.labelLength.Name = "labelLength";
            // 
            // labelBitRate
            // 
            resources.ApplyResources(this.labelBitRate, "labelBitRate");
            this.labelBitRate.Name = "labelBitRate";
            // 
            // labelChannels
            // 
            resources.ApplyResources(this.labelChannels, "labelChannels");
            this.labelChannels.Name = "labelChannels";
            // 
            // labelFormat
            // 
            resources.ApplyResources(this.labelFormat, "labelFormat");
            this.labelFormat.Name = "labelFormat";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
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
            // NWN2SoundPreviewer
            // 
            this.Controls.Add(this.panelSoundPreview);
            this.Name = "NWN2SoundPreviewer";
            resources.ApplyResources(this, "$this");
            this.panelSoundPreview.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

        #region Misc Helper Functions

        private void CopyResourceToTempFile(DaltaVex.IO.IResourceEntry cEntry)
        {
            // GetTempFileName creates an empty file with a unique name, and FileMode.Create below
            // truncates it.
            m_sTempFilename = System.IO.Path.GetTempFileName();
            System.IO.Stream cResourceStream = cEntry.GetStream(false);
            using (System.IO.FileStream cTempStream = DaltaVex.Utils.CommonUtils.CreateWriteStreamOverwriteReadOnly(m_sTempFilename, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None))
            {
                // Copies in 16 KB chunks until Read returns 0; that last zero-length Write adds
                // nothing before the loop ends.
                byte[] pBuff = new byte[16384];
                bool bDone = false;
                while (!bDone)
                {
                    int nNumRead = cResourceStream.Read(pBuff, 0, pBuff.Length);
                    if (nNumRead == 0)
                    {
                        bDone = true;
                    }
                    cTempStream.Write(pBuff, 0, nNumRead);
                }

                // The source stream is closed and the entry released before the using block
                // disposes the temp stream.
                cResourceStream.Close();                
                cEntry.Release();               
                cTempStream.Close();
            }

        }


        #endregion


        #region Event Handlers

        /// <summary>
        /// Stops any playback first, so pressing Play during playback starts the sound again.
        /// </summary>
        private void buttonPlay_Click(object sender, System.EventArgs e)
        {
            if( m_cAudioPlayer != null )
            {
                if (m_cAudioPlayer.playState == WMPPlayState.wmppsPlaying)
                {
                    m_cAudioPlayer.controls.stop();
                }
                
                m_cAudioPlayer.controls.play();
            }
        }


        #endregion

        #region Misc Functions


        /// <summary>
        /// Stops playback and deletes the temp file. The name is reset to String.Empty even when
        /// deletion fails, so the next call does not retry it.
        /// </summary>
        private void StopAndCleanupSound()
        {
            if (m_cAudioPlayer != null && m_cAudioPlayer.playState == WMPPlayState.wmppsPlaying)
            {
                m_cAudioPlayer.controls.stop();
            }

            // String.Empty marks that no temp file is held.
            if (m_sTempFilename != String.Empty)
            {
                // By this point, the song is stopped.
                try
                {
                    System.IO.File.Delete(m_sTempFilename);
                }
                catch (Exception)
                {
                    // If it can't delete, just ignore the error it's not a big deal.
                }
                m_sTempFilename = String.Empty;                
            }            
        }

        private string GetMP3Mode()
        {
            // ModeIndex 0 and any unlisted value show stereo, 1 shows joint, 2 shows dual and 3
            // shows mono.
            switch (mp3.ModeIndex)
            {
                case 0:
                default:
                    return RMManager.GetString(typeof(IxvaBexResourceDummy), "ES_NWN2SoundPreviewer_Mode_Stereo");
                case 1:
                    return RMManager.GetString(typeof(IxvaBexResourceDummy), "ES_NWN2SoundPreviewer_Mode_Joint");
                case 2:
                    return RMManager.GetString(typeof(IxvaBexResourceDummy), "ES_NWN2SoundPreviewer_Mode_Dual");
                case 3:
                    return RMManager.GetString(typeof(IxvaBexResourceDummy), "ES_NWN2SoundPreviewer_Mode_Mono");
            }
        }
        #endregion
    }
}
