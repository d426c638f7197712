using System;
using System.IO;

using DaltaVex.IO;

namespace DaltaVex.Utils
{
    /// <summary>
    /// Reads the first MPEG audio frame header of an MP3 (after any ID3v2 tag): bit rate, channel
    /// mode and a display duration "hh:mm:ss", counted from the Xing/Info frame count when there
    /// is one and from the bit rate otherwise.
    /// </summary>
    public class MP3Header
    {
        // Bit rates in kbit/s by [MPEG-1 ? 0 : 1][layer I, II, III][index].
        private static readonly int[,,] ms_aBitRates = new int[,,]
        {
            {
                { 0, 32, 64, 96, 128, 160, 192, 224, 256, 288, 320, 352, 384, 416, 448 },
                { 0, 32, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 384 },
                { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 },
            },
            {
                { 0, 32, 48, 56, 64, 80, 96, 112, 128, 144, 160, 176, 192, 224, 256 },
                { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 },
                { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 },
            },
        };

        // Sample rates by [version field: 2.5, reserved, 2, 1][index].
        private static readonly int[,] ms_aSampleRates = new int[,]
        {
            { 11025, 12000, 8000 },
            { 0, 0, 0 },
            { 22050, 24000, 16000 },
            { 44100, 48000, 32000 },
        };

        private int m_iBitRate;
        private int m_iSampleRate;
        private int m_iModeIndex;
        private string m_sFormattedLength = "00:00:00";

        /// <summary>
        /// The bit rate of the first frame, in kbit/s.
        /// </summary>
        public int BitRate
        {
            get { return m_iBitRate; }
        }

        public int SampleRate
        {
            get { return m_iSampleRate; }
        }

        /// <summary>
        /// The channel mode: 0 stereo, 1 joint stereo, 2 dual channel, 3 mono.
        /// </summary>
        public int ModeIndex
        {
            get { return m_iModeIndex; }
        }

        public bool isMono
        {
            get { return m_iModeIndex == 3; }
        }

        /// <summary>
        /// Stays "00:00:00" until a read succeeds.
        /// </summary>
        public string FormattedLength
        {
            get { return m_sFormattedLength; }
        }

        public bool ReadMP3Information(string sFilename)
        {
            try
            {
                return Read(File.ReadAllBytes(sFilename));
            }
            catch (IOException)
            {
                return false;
            }
        }

        public bool ReadMP3Information(IResourceEntry cEntry)
        {
            try
            {
                using (MemoryStream cBytes = new MemoryStream())
                {
                    cEntry.GetStream(false).CopyTo(cBytes);
                    cEntry.Release();
                    return Read(cBytes.ToArray());
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool Read(byte[] aData)
        {
            int iAt = 0;
            // An ID3v2 tag: "ID3", version, flags, then its size in four 7-bit bytes.
            if (aData.Length >= 10 && aData[0] == 'I' && aData[1] == 'D' && aData[2] == '3')
            {
                iAt = 10 + ((aData[6] & 0x7F) << 21 | (aData[7] & 0x7F) << 14 | (aData[8] & 0x7F) << 7 | (aData[9] & 0x7F));
            }

            for (; iAt + 4 <= aData.Length; iAt++)
            {
                if (aData[iAt] != 0xFF || (aData[iAt + 1] & 0xE0) != 0xE0)
                    continue;
                int iVersion = (aData[iAt + 1] >> 3) & 3;
                int iLayer = (aData[iAt + 1] >> 1) & 3;
                int iRateIndex = aData[iAt + 2] >> 4;
                int iSampleIndex = (aData[iAt + 2] >> 2) & 3;
                if (iVersion == 1 || iLayer == 0 || iRateIndex == 0 || iRateIndex == 15 || iSampleIndex == 3)
                    continue;

                int iLayerRow = 3 - iLayer;
                m_iBitRate = ms_aBitRates[iVersion == 3 ? 0 : 1, iLayerRow, iRateIndex];
                m_iSampleRate = ms_aSampleRates[iVersion, iSampleIndex];
                m_iModeIndex = aData[iAt + 3] >> 6;

                int iSamplesPerFrame = iLayer == 3 ? 384 : (iLayer == 1 && iVersion != 3 ? 576 : 1152);
                double dSeconds;
                int iFrames = XingFrames(aData, iAt, iVersion);
                if (iFrames > 0)
                    dSeconds = (double)iFrames * iSamplesPerFrame / m_iSampleRate;
                else
                    dSeconds = (aData.Length - iAt) * 8.0 / (m_iBitRate * 1000.0);

                int iSeconds = (int)dSeconds;
                m_sFormattedLength = (iSeconds / 3600).ToString("D2") + ":" + (iSeconds / 60 % 60).ToString("D2") + ":" + (iSeconds % 60).ToString("D2");
                return true;
            }
            return false;
        }

        /// <summary>
        /// The frame count of a Xing or Info frame that starts at iAt, or 0 without one.
        /// </summary>
        private int XingFrames(byte[] aData, int iAt, int iVersion)
        {
            bool bMono = (aData[iAt + 3] >> 6) == 3;
            int iSideInfo = iVersion == 3 ? (bMono ? 17 : 32) : (bMono ? 9 : 17);
            int iTag = iAt + 4 + iSideInfo;
            if (iTag + 12 > aData.Length)
                return 0;
            string sTag = System.Text.Encoding.ASCII.GetString(aData, iTag, 4);
            if (sTag != "Xing" && sTag != "Info")
                return 0;
            int iFlags = aData[iTag + 4] << 24 | aData[iTag + 5] << 16 | aData[iTag + 6] << 8 | aData[iTag + 7];
            if ((iFlags & 1) == 0)
                return 0;
            return aData[iTag + 8] << 24 | aData[iTag + 9] << 16 | aData[iTag + 10] << 8 | aData[iTag + 11];
        }
    }
}
