/*
 * Previewer for 2DA rows that name a sound set: setting PreviewTarget looks up the row's RESREF
 * value, loads the SSF resource it names and keeps the parsed set. Pressing Play copies the first
 * sound in the set that resolves to a real resource into a temporary file and plays it through
 * Windows Media Player by path. The temporary file name is shared state; changing the target and
 * disposing both stop playback and delete the last file.
 */
using System;
using System.Windows.Forms;
using System.IO;

using DaltaVex.IO;
using DaltaVex.IO.TwoDA;
using DaltaVex.IO.SSF;
using DaltaVex.Utils;

using WMPLib;

namespace IxvaBex.NWN2.UI
{
    public class SoundSetPreviewer : UserControl, I2DAPreviewer
    {
        private System.Windows.Forms.Button buttonPlay;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// One player per previewer, reused for every Play press.
        /// </summary>
        private WindowsMediaPlayer m_cAudioPlayer = new WindowsMediaPlayer();
        /// <summary>
        /// Path of the last temporary copy; empty means there is nothing to delete.
        /// </summary>
        private string m_sTempFilename = String.Empty;

        /// <summary>
        /// Parsed sound set of the current target; null when there is no target, table, RESREF
        /// column or usable SSF resource, and Play then does nothing.
        /// </summary>
        private SSFFile m_cSoundSet = null;

        public UserControl PreviewControl
        {
            get { return this; }
        }

        /// <summary>
        /// Write-only: the previous sound is stopped and its file removed before the new row is
        /// loaded.
        /// </summary>
        public TwoDAReference PreviewTarget
        {
            set 
            {
                StopAndCleanupSound();
                m_cSoundSet = null;

                if(value != null)
                {
                    SetupSoundSetFile(value);
                }
            }
        }

        public SoundSetPreviewer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A missing table or RESREF column leaves the sound set null, and a MissingResourceEntry
        /// is treated like no entry.
        /// </summary>
        private void SetupSoundSetFile(TwoDAReference cRef)
        {
            TwoDAFile cFile = TwoDAManager.Instance.Get(cRef.TwoDAName);
            if (cFile == null)
            {
                return;
            }

            TwoDAColumn cColumn = cFile["RESREF"];
            if (cColumn != null)
            {
                IResourceEntry cEntry = ResourceManager.Instance.GetEntry(new OEIResRef(cColumn[cRef.Row]), ObleLorTypes.GetResourceType("SSF"));
                if (cEntry != null && !(cEntry is MissingResourceEntry))
                {
                    m_cSoundSet = new SSFFile(cEntry.GetStream(false));
                }
            }
        }

        /// <summary>
        /// Copies the entry's bytes into a new temporary file, keeping the entry's extension or
        /// using .wav when it has none, and records the path in m_sTempFilename for playback and
        /// later deletion.
        /// </summary>
        private void CopyResourceToTempFile(IResourceEntry cEntry)
        {
            m_sTempFilename = Path.GetTempFileName();

            if (Path.GetExtension(cEntry.FullName).Length > 0)
            {
                m_sTempFilename = Path.ChangeExtension(m_sTempFilename, Path.GetExtension(cEntry.FullName));
            }
            else
            {
                m_sTempFilename = Path.ChangeExtension(m_sTempFilename, ".wav");
            }

            // Get a stream for the resource
            Stream cResourceStream = cEntry.GetStream(false);

            // Create a stream for writing to disk
            using (FileStream cTempFileStream = CommonUtils.CreateWriteStreamOverwriteReadOnly(m_sTempFilename, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                // Copy resource
                byte[] copyBuffer = new byte[16384];
                // Copies in 16 KB blocks until Read returns 0; that final pass writes zero bytes,
                // which changes nothing.
                bool bAtEOF = false;
                while (!bAtEOF)
                {
                    int nNumBytesRead = cResourceStream.Read(copyBuffer, 0, copyBuffer.Length);
                    if (nNumBytesRead == 0)
                    {
                        bAtEOF = true;
                    }

                    cTempFileStream.Write(copyBuffer, 0, nNumBytesRead);
                }

                // Close the streams
                cResourceStream.Close();
                // Release follows closing the stream obtained from GetStream.
                cEntry.Release();

                cTempFileStream.Close();
            }
        }

        private void buttonPlay_Click(object sender, EventArgs e)
        {
            if (m_cSoundSet == null)
                return;
            
            // Just grab any valid sound from the sound set and try to play it
            IResourceEntry cEntry = null;
            // Takes the first entry whose resource resolves, skipping null and missing ones; if
            // none does, nothing plays.
            foreach (SSFEntry cSoundSetEntry in m_cSoundSet.Entries)
            {
                if (cSoundSetEntry.Resource != null && !(cSoundSetEntry.Resource is MissingResourceEntry))
                {
                    cEntry = cSoundSetEntry.Resource;
                    break;
                }
            }

            if (cEntry == null)
                return;

            // Copy the resource to a temporary file
            this.CopyResourceToTempFile(cEntry);

            // Play the sound
            if (m_cAudioPlayer != null)
            {
                // A sound still playing is stopped before the player is pointed at the new file.
                if (m_cAudioPlayer.playState == WMPPlayState.wmppsPlaying)
                {
                    m_cAudioPlayer.controls.stop();
                }

                m_cAudioPlayer.URL = m_sTempFilename;
                m_cAudioPlayer.controls.play();
            }
        }

        /// <summary>
        /// Stops playback and deletes the temporary file; deletion errors are ignored, and the name
        /// is cleared either way so a repeat call does nothing.
        /// </summary>
        private void StopAndCleanupSound()
        {
            if (m_cAudioPlayer != null && m_cAudioPlayer.playState == WMPPlayState.wmppsPlaying)
            {
                m_cAudioPlayer.controls.stop();
            }

            if (m_sTempFilename != String.Empty)
            {
                // Remove the old attached file
                try
                {
                    File.Delete(m_sTempFilename);
                }
                catch (Exception) {}
                m_sTempFilename = String.Empty;
            }
        }
        
        protected override void Dispose(bool disposing)
        {
            // Playback is stopped and the file removed on both dispose paths, before components
            // are disposed.
            StopAndCleanupSound();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.buttonPlay = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonPlay
            // 
            this.buttonPlay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonPlay.Location = new System.Drawing.Point(0, 0);
            this.buttonPlay.Name = "buttonPlay";
            this.buttonPlay.Size = new System.Drawing.Size(118, 34);
            this.buttonPlay.TabIndex = 0;
            this.buttonPlay.Text = "Play";
            this.buttonPlay.Click += new System.EventHandler(this.buttonPlay_Click);
            // 
            // SoundSetPreviewer
            // 
            this.Controls.Add(this.buttonPlay);
            this.Name = "SoundSetPreviewer";
            this.Size = new System.Drawing.Size(118, 34);
            this.ResumeLayout(false);
        }
    }
}
