/*
 * A sound event that names a WAV resource as its definition file and keeps a SoundLoops flag,
 * stored in XML as 0 or 1. A private helper can copy a resource stream into a temporary file whose
 * path is kept in m_sTempFilename. StopAndCleanupSound deletes that file, and Deactivate calls it
 * only when SoundLoops is set.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.IO;
using System.Timers;
using System.ComponentModel;
using DaltaVex.Utils;
using DaltaVex.IO;
using DaltaVex.NetDisplay;
using DaltaVex.TORMERENMath;
using NWN2_GameModelEnums;
using OEILocalization;

namespace DaltaVex.Effects
{
    [Serializable]
    public class SEFSound : SEFEvent
    {
        [NonSerialized]
        private string m_sTempFilename = string.Empty;

        /// <summary>
        /// The timer is created by a field initializer, so it exists for both constructors. Each
        /// constructor disables it and attaches tSoundIsDone_Elapsed.
        /// </summary>
        private System.Timers.Timer tSoundIsDone = new System.Timers.Timer();

        private bool m_bSoundLoops = false;

        public SEFSound()
            : base()
        {
            tSoundIsDone.Enabled = false;
            tSoundIsDone.Elapsed += new ElapsedEventHandler(tSoundIsDone_Elapsed);
        }

        /// <summary>
        /// The deserialization path does not run the default constructor, so the timer setup is
        /// repeated here.
        /// </summary>
        public SEFSound(SerializationInfo cInfo, StreamingContext cContext)
            : base(cInfo, cContext)
        {
            tSoundIsDone.Enabled = false;
            tSoundIsDone.Elapsed += new ElapsedEventHandler(tSoundIsDone_Elapsed);
        }

        private void tSoundIsDone_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (SoundLoops)
            {
            }
        }

        /// <summary>
        /// Unlike projected textures, the WAV definition file is kept in the base class field and
        /// stays visible to the editor.
        /// </summary>
        [ResourceEntry("WAV")]
        public override IO.IResourceEntry DefinitionFile
        {
            get { return m_cDefinitionFile; }
            set { m_cDefinitionFile = value; }
        }

        public override NWN2_GameModelEnums.NWN2_SpecialEffectType EffectType
        {
            get { return NWN2_SpecialEffectType.NWN2_SpecialEffectType_SOUND; }
        }

        public bool SoundLoops
        {
            get { return m_bSoundLoops; }
            set { m_bSoundLoops = value; }
        }

        [Browsable(false)]
        public override ushort ResourceType
        {
            get { return Utils.ObleLorTypes.GetResourceType("WAV"); }
        }

        public override void Activate(NetDisplayScene cScene, NetDisplayObject cFirstObject, NetDisplayObject cSecondObject,
                                      ManagedElectron.NWN2_Attach cFirstAttach, ManagedElectron.NWN2_Attach cSecondAttach)
        {
            if (DefinitionFile != null)
            {

            }
        }

        /// <summary>
        /// Temporary file cleanup happens here only when SoundLoops is true.
        /// </summary>
        public override void Deactivate()
        {
            if (SoundLoops)
            {
                StopAndCleanupSound();
            }
        }

        public override void XmlSerialize(XmlDocument cDocument, XmlNode cParent)
        {
            base.XmlSerialize(cDocument, cParent);

            // The writer is positioned on cParent, but the value itself is written with XmlUtils,
            // like the other events.
            TORMERENXmlWriter cWriter = new TORMERENXmlWriter(cDocument);
            cWriter.CurrentNode = cParent;

            XmlUtils.WriteValue(cDocument, cParent, "SoundLoops", m_bSoundLoops ? 1 : 0);
        }

        public override void XmlUnserialize(XmlDocument cDocument, XmlNode cParent)
        {
            base.XmlUnserialize(cDocument, cParent);

            TORMERENXmlReader cReader = new TORMERENXmlReader(cDocument, cParent);
            // Only exactly 1 yields true. A stored 2 reads as false, unlike SEFProjectedTexture,
            // which treats any non-zero value as true.
            SoundLoops = cReader.ReadInt("SoundLoops") == 1 ? true : false;
        }

        /// <summary>
        /// Streams the resource into a new file from Path.GetTempFileName in 32 KB chunks, then
        /// closes the source and releases the entry. Its path is kept for StopAndCleanupSound to
        /// delete.
        /// </summary>
        private void CopyResourceToTempFile(IResourceEntry cEntry)
        {
            m_sTempFilename = Path.GetTempFileName();

            // Copy
            System.IO.Stream cSound = cEntry.GetStream(false);

            // The helper creates the file even if it is marked read-only, and FileShare.None keeps
            // other openers out until the copy finishes.
            using (FileStream cTemporaryStream = CommonUtils.CreateWriteStreamOverwriteReadOnly(m_sTempFilename, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                // Copy cEntry to the Temporary File
                byte[] cData = new byte[32768];
                bool bDone = false;
                while (bDone == false)
                {
                    // The loop ends after a read returns 0. The write that follows it then copies
                    // zero bytes and changes nothing.
                    int iRead = cSound.Read(cData, 0, cData.Length);
                    if (iRead == 0)
                    {
                        bDone = true;
                    }

                    cTemporaryStream.Write(cData, 0, iRead);
                }
                cTemporaryStream.Close();
            }
            cSound.Close();
            // The entry is released only after its stream is closed, so GetStream and Release stay
            // paired.
            cEntry.Release();
        }

        private void StopAndCleanupSound()
        {
            // An empty path means there is no temporary file to remove, so repeated calls do
            // nothing.
            if (m_sTempFilename != string.Empty)
            {
                // A failed delete is ignored, and the path is cleared anyway, so the file is not
                // tried again.
                try
                {
                    System.IO.File.Delete(m_sTempFilename);
                }
                catch (System.Exception)
                {
                }
                m_sTempFilename = string.Empty;
            }
        }
    }
}
