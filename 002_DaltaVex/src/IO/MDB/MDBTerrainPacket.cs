/*
 * Reads and writes a terrain packet: a 128-byte terrain name followed by 32-byte texture name
 * slots, six slots for major version 2 and four otherwise. Load, Save and GetParsedDataSize share
 * that version test, so a change to the slot count must be made in all three.
 */
using System;
using System.IO;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DaltaVex.Utils;
using DaltaVex.UI;
using DaltaVex.IO.TwoDA;
using System.Collections.Specialized;
using System.Numerics;
namespace DaltaVex.IO.MDB
{
    public class MDBTerrainPacket : MDBPacket
    {
        #region Member Variables
        private string m_sTerrainName = string.Empty;
        private StringCollection m_cTerrainTextureNames = new StringCollection();
        #endregion

        #region Properties
        public string TerrainName { get { return m_sTerrainName; } set { m_sTerrainName = value; } }
        public StringCollection TerrainTextureNames { get { return m_cTerrainTextureNames; } set { m_cTerrainTextureNames = value; } }
        #endregion

        public MDBTerrainPacket(FourCC cType, int iOffset, UInt16 usMajorVersion, UInt16 usMinorVersion) :
            base(cType, iOffset, usMajorVersion, usMinorVersion)
        {
        }

        public override void Load(BinaryReader cReader, MDBFileLoadFlags eFlags)
        {
            base.Load(cReader, eFlags);

            // Trailing NULs are trimmed from the converted text, so the stored name carries no
            // padding.
            TerrainName = CommonUtils.ConvertZeroTerminatedBytesToString(cReader.ReadBytes(128)).TrimEnd(new char[] { '\0' });

            // Clearing first keeps a second Load from appending to the names of an earlier one.
            m_cTerrainTextureNames.Clear();

            if (MajorVersion == 2 && MinorVersion >= 0)
            {
                for (int i = 0; i < 6; i++)
                {
                    m_cTerrainTextureNames.Add(CommonUtils.ConvertZeroTerminatedBytesToString(cReader.ReadBytes(32)).TrimEnd(new char[] { '\0' }));
                }
            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    m_cTerrainTextureNames.Add(CommonUtils.ConvertZeroTerminatedBytesToString(cReader.ReadBytes(32)).TrimEnd(new char[] { '\0' }));
                }
            }
        }

        public override void Save(BinaryWriter cWriter)
        {
            base.Save(cWriter);

            cWriter.Write(CommonUtils.ConvertStringToBytes(TerrainName.PadRight(128, '\x00').Substring(0, 128)));

            if (MajorVersion == 2 && MinorVersion >= 0)
            {
                for (int i = 0; i < 6; i++)
                {
                    // Missing slots are written as 32 zero bytes and names past the slot count are
                    // not written, so a list of 3 names under major version 2 writes 3 names and 3
                    // empty slots.
                    if (i < m_cTerrainTextureNames.Count)
                    {
                        cWriter.Write(CommonUtils.ConvertStringToBytes(m_cTerrainTextureNames[i].PadRight(32, '\x00').Substring(0, 32)));
                    }
                    else
                    {
                        cWriter.Write(new byte[32]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    if (i < m_cTerrainTextureNames.Count)
                    {
                        cWriter.Write(CommonUtils.ConvertStringToBytes(m_cTerrainTextureNames[i].PadRight(32, '\x00').Substring(0, 32)));
                    }
                    else
                    {
                        cWriter.Write(new byte[32]);
                    }
                }
            }
        }

        public override int GetParsedDataSize()
        {
            // Sizes follow the slots: major version 2 gives 128 + 6 × 32 = 320 bytes, and any
            // other version gives 128 + 4 × 32 = 256; unlike the skin packet, nothing comes from
            // the base class.
            int iReturnDataSize = 128;

            if (MajorVersion == 2 && MinorVersion >= 0)
            {
                iReturnDataSize += 192;
            }
            else
            {
                iReturnDataSize += 128;
            }

            return iReturnDataSize;
        }
   }
}
