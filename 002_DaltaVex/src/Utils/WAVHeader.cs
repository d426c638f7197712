/*
 * Reads the format chunk of a RIFF wave resource and derives a play time shown as hh:mm:ss.
 * RetrieveWavHeaderInfo first rejects streams whose first four bytes look like an MPEG audio frame
 * header or carry one of two other signatures. It then walks the chunks after the RIFF header
 * until it meets "fmt ", reads the format fields into this object and computes FmtTime. It returns
 * true only when all of that succeeds; any exception, including a read past the end, yields false.
 */
using System;

using System.IO;

using DaltaVex.IO;

namespace DaltaVex.Utils
{
    public class WAVHeader
    {
        private uint        dwChunkSize;
        private ushort      wFormatTag;
        private ushort      wChannels;
        private uint        dwSamplesPerSec;
        private uint        dwAvgBytesPerSec;
        private ushort      wBlockAlign;
        public uint         dwBitsPerSample;

        /// <summary>
        /// Stays "00:00:00" until a read succeeds.
        /// </summary>
        private string fmtTime = "00:00:00";

        public string FmtTime
        {
            get { return fmtTime; }
        }

        public uint ChunkSize
        {
            get { return dwChunkSize; }
        }

        public ushort FormatTag
        {
            get { return wFormatTag; }
        }

        public ushort NumChannels
        {
            get { return wChannels; }
        }

        public uint SamplesPerSec
        {
            get { return dwSamplesPerSec; }
        }

        public uint AvgBytesPerSec
        {
            get { return dwAvgBytesPerSec; }
        }

        public ushort BlockAlign
        {
            get { return wBlockAlign; }
        }

        public bool isMono
        {
            get { return (NumChannels == 1); }
        }

        public bool RetrieveWavHeaderInfo(IResourceEntry cEntry)
        {
            try
            {
                BinaryReader cBR = new BinaryReader(cEntry.GetStream(false));
                byte[] frameTest = cBR.ReadBytes(4);
                bool isMP3 = true;
                // Tests the first two bytes against an MPEG audio frame header: the first byte all
                // ones and the masked fields of the second byte equal to the checked values; such
                // a stream is reported as not a wave file.
                isMP3 = isMP3 && (frameTest[0] == 255);
                isMP3 = isMP3 && ((frameTest[1] & 0xE0) != 0);
                isMP3 = isMP3 && (((frameTest[1] & 0x18) >> 3) == 3);
                isMP3 = isMP3 && (((frameTest[1] & 0x06) >> 1) == 1);
                if (isMP3)
                {
                    //this is not a WAV file.  this is an MP3
                    return false;
                }
                
                string sSig=CommonUtils.ConvertMBCSToString(frameTest);
                if (sSig == "BMU " || sSig.StartsWith("ID3"))
                {
                    return false;
                }

                uint Size = cBR.ReadUInt32();
                // The RIFF size field counts the bytes after itself, so adding the 8 bytes of id
                // and size gives the end offset of the RIFF data, which bounds the chunk walk
                // below.
                Size += 8;
                char[] header = cBR.ReadChars(4); // form type, usually "WAVE" 4 bytes
                char[] fmt = cBR.ReadChars(4);    // chunk id, usually "fmt " 4 bytes

                string fmtHeader = new String(fmt);
                // Each skipped chunk is a four-byte id already read, a 32-bit size and that many
                // bytes; a size at least as large as the whole stream is rejected instead of
                // seeked past.
                while (fmtHeader != "fmt " && (cBR.BaseStream.Position < Size))
                {
                   long thisChunkSize = (long)cBR.ReadUInt32();
                   if (cBR.BaseStream.Length <= thisChunkSize)
                   {
                       return false;
                   }
                   cBR.BaseStream.Seek(thisChunkSize, System.IO.SeekOrigin.Current);
                   fmt = cBR.ReadChars(4);    // next chunk id
                   fmtHeader = new String(fmt);
                }

                if (fmtHeader != "fmt ")
                {
                    //if we still haven't found a "fmt " chunk, then this is not a valid wav file, so return
                    return false;
                }

                dwChunkSize = cBR.ReadUInt32();    // chunk size
                wFormatTag = cBR.ReadUInt16();    // wFormatTag, one of WAVE_FORMAT_XXXX
                wChannels = cBR.ReadUInt16();    // channels, 1 for mono, 2 for stereo
                dwSamplesPerSec = cBR.ReadUInt32();    // sample rate
                dwAvgBytesPerSec = cBR.ReadUInt32();    // average byte rate
                wBlockAlign = cBR.ReadUInt16();    // nBlockAlign, 
                dwBitsPerSample = cBR.ReadUInt16();    // dwBitsPerSample, and format specific datafrom here on
                long length = cBR.BaseStream.Length;

                // Divides all bits in the stream by bits per second, dropping fractions. For
                // example, 16-bit 44100 Hz stereo is 1,411,200 bits per second, so a
                // 10,584,000-byte stream gives 84,672,000 / 1,411,200 = 60 seconds, then 0 s, 1
                // min, 0 h and "00:01:00". A zero in any of the three fields throws in the
                // division, and the method returns false.
                int duration = (int)(length * 8 / ((long)dwBitsPerSample * dwSamplesPerSec * wChannels));
                int duration_seconds = duration % 60;
                duration = (duration - duration_seconds) / 60;
                int duration_minutes = duration % 60;
                int duration_hours = (duration - duration_minutes) / 60;
                fmtTime = duration_hours.ToString("D2") + ":" + duration_minutes.ToString("D2") + ":" + duration_seconds.ToString("D2");
                
                cEntry.Release();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


    }
}
