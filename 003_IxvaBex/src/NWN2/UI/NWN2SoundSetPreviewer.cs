using System;
using DaltaVex.IO.SSF;
using WMPLib;

namespace IxvaBex.NWN2.UI
{
    /// <summary>
    /// Plays the first available sound of a sound set resource.
    /// </summary>
    // Disable warning for FxCop Rule 100: NWN2SoundSetPreviewer has deterministic cleanup
    [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1001" )]
    public class NWN2SoundSetPreviewer : System.Windows.Forms.UserControl, DaltaVex.Utils.IResourcePreviewer
    {


        public System.Windows.Forms.UserControl PreviewControl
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
                // The temp file is deleted even for a null target; in that case the previously
                // loaded sound set is kept.
                StopAndCleanupSound();
                if (value != null)
                {
                    SetupSoundSetFile(value);
                }
            }
        }


        #region Member Variables

        private System.ComponentModel.Container components;
        private System.Windows.Forms.Button buttonPlay;

        /// <summary>
        /// Parsed sound set of the current target. It is null until a target is set, and Play does
        /// nothing while it is null.
        /// </summary>
        private SSFFile m_cSoundSet = null;


        /// <summary>
        /// Per instance, unlike the static name used by NWN2SoundPreviewer.
        /// </summary>
        private string m_sTempFilename = string.Empty;
        // The combining of the media player component of WMP is kind of ugly.  I didn't want to move
        // to WMP10 because it would require new dependencies be distributed.  Plus, you have to have
        // XP SP2 for it to be guaranteeded there.
        private WindowsMediaPlayer m_cAudioPlayer = new WindowsMediaPlayer();
        #endregion


        #region Constructor
        public NWN2SoundSetPreviewer()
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
            // Stops this instance's player and deletes its temp file.
            StopAndCleanupSound();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWN2SoundSetPreviewer));
            this.buttonPlay = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonPlay
            // 
            resources.ApplyResources(this.buttonPlay, "buttonPlay");
            this.buttonPlay.Name = "buttonPlay";
            this.buttonPlay.Click += new System.EventHandler(this.buttonPlay_Click);
            // 
            // NWN2SoundSetPreviewer
            // 
            this.Controls.Add(this.buttonPlay);
            this.Name = "NWN2SoundSetPreviewer";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

        #region Set up the class to know about a given sound

        private void SetupSoundSetFile(DaltaVex.IO.IResourceEntry cEntry)
        {
            try
            {
                // Release runs even when parsing throws, and the exception still reaches whoever
                // set PreviewTarget.
                m_cSoundSet = new SSFFile(cEntry.GetStream(false));
            }
            finally
            {
                cEntry.Release();
            }
        }

        #endregion

        #region Misc Helper Functions

        private void CopyResourceToTempFile(DaltaVex.IO.IResourceEntry cEntry)
        {
            m_sTempFilename = System.IO.Path.GetTempFileName();
            // We often won't have the extension.  However, audioplayer requires it
            if (System.IO.Path.GetExtension(cEntry.FullName).Length > 0)
            {
                // The player needs an extension, so the entry's own one is used when present.
                m_sTempFilename = System.IO.Path.ChangeExtension(m_sTempFilename, System.IO.Path.GetExtension(cEntry.FullName));
            }
            else
            {
                // Entries without an extension are assumed to be wav, e.g. "tmp1A2.tmp" becomes
                // "tmp1A2.wav".
                m_sTempFilename = System.IO.Path.ChangeExtension(m_sTempFilename, ".wav");
            }

            // A fresh copy is written on every Play click.
            System.IO.Stream cResourceStream = cEntry.GetStream(false);
            using (System.IO.FileStream cTempStream = DaltaVex.Utils.CommonUtils.CreateWriteStreamOverwriteReadOnly(m_sTempFilename, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None))
            {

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

                cResourceStream.Close();                
                cEntry.Release();               
                cTempStream.Close();
            }
        }


        #endregion


        #region Event Handlers

        private void buttonPlay_Click(object sender, System.EventArgs e)
        {
            if (m_cSoundSet == null )
            {
                return;
            }

            // Find the first entry that actually can be played...
            DaltaVex.IO.IResourceEntry cSoundEntry = null;
            // Entries are scanned in order and the first real resource wins, so later sounds are
            // never previewed.
            foreach (SSFEntry cEntry in m_cSoundSet.Entries)
            {

                if (cEntry.Resource != null && !(cEntry.Resource is DaltaVex.IO.MissingResourceEntry))
                {
                    cSoundEntry = cEntry.Resource;
                    break;
                }
            }

            // When no entry is playable, the click does nothing and shows no message.
            if( cSoundEntry == null )
            {
                return;
            }

            // The copy must exist before the URL below points the player at it.
            CopyResourceToTempFile(cSoundEntry);
            
            if (m_cAudioPlayer != null)
            {
                if (m_cAudioPlayer.playState == WMPPlayState.wmppsPlaying)
                {
                    m_cAudioPlayer.controls.stop();
                }
                // Setting the URL replaces whatever was loaded, and play starts the new file at
                // once.
                m_cAudioPlayer.URL = m_sTempFilename;
                m_cAudioPlayer.controls.play();
            }
        }

        #endregion

        #region Misc Functions


        private void StopAndCleanupSound()
        {
            if (m_cAudioPlayer != null && m_cAudioPlayer.playState == WMPPlayState.wmppsPlaying)
            {
                m_cAudioPlayer.controls.stop();
            }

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

        #endregion
    }
}
