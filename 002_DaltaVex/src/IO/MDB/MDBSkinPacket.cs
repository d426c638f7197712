/*
 * Reads and writes a skinned mesh packet. After the base packet data it holds fixed-width names
 * for the skeleton and texture maps, material colors, specular terms, flags and counts, and on
 * newer minor versions the vertex array. Load and Save walk the same field order and apply the
 * same version gates, so a new field must be added to both at the same position. Only Load fills
 * the vertex array, which then feeds CalculateBoundingBox; the count properties can change without
 * touching the array.
 */
using System;
using System.IO;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DaltaVex.Utils;
using DaltaVex.UI;
using DaltaVex.IO.TwoDA;
using System.Numerics;
namespace DaltaVex.IO.MDB
{
    public class MDBSkinPacket : MDBNamedPacket, IMDBModelPacket
    {
        #region Member Variables
        /// <summary>
        /// Names are kept as plain strings; Save cuts or pads each one to 32 characters.
        /// </summary>
        private string m_sSkeletonName = string.Empty;
        private string m_sTextureName = string.Empty;
        private string m_sNormalMapName = string.Empty;
        private string m_sTintMapName = string.Empty;
        private string m_sGlowMapName = string.Empty;
        private System.Numerics.Vector3 m_cDiffuseColor = System.Numerics.Vector3.Zero;
        private System.Numerics.Vector3 m_cSpecularColor = System.Numerics.Vector3.Zero;
        private float m_fSpecularValue = 0;
        private float m_fSpecularPower = 0;
        private uint m_uiFlags = 0;
        private int m_iVertexCount = 0;
        private int m_iFaceCount = 0;
        /// <summary>
        /// Stays null unless Load runs on minor version 12 or later without the Minimal flag; Save
        /// and CalculateBoundingBox both check for null.
        /// </summary>
        private MDBSkinVertexNTB[] m_cVertices = null;
        #endregion

        #region Properties
        public string SkeletonName { get { return m_sSkeletonName; } set { m_sSkeletonName = value; } }
        public string TextureName { get { return m_sTextureName; } set { m_sTextureName = value; } }
        public string NormalMapName { get { return m_sNormalMapName; } set { m_sNormalMapName = value; } }
        public string TintMapName { get { return m_sTintMapName; } set { m_sTintMapName = value; } }
        public string GlowMapName { get { return m_sGlowMapName; } set { m_sGlowMapName = value; } }
        public System.Numerics.Vector3 DiffuseColor { get { return m_cDiffuseColor; } set { m_cDiffuseColor = value; } }
        public System.Numerics.Vector3 SpecularColor { get { return m_cSpecularColor; } set { m_cSpecularColor = value; } }
        public float SpecularValue { get { return m_fSpecularValue; } set { m_fSpecularValue = value; } }
        public float SpecularPower { get { return m_fSpecularPower; } set { m_fSpecularPower = value; } }
        public uint Flags { get { return m_uiFlags; } set { m_uiFlags = value; } }
        public int VertexCount { get { return m_iVertexCount; } set { m_iVertexCount = value; } }
        public int FaceCount { get { return m_iFaceCount; } set { m_iFaceCount = value; } }
        #endregion

        public MDBSkinPacket(FourCC cType, int iOffset, UInt16 usMajorVersion, UInt16 usMinorVersion) :
            base(cType, iOffset, usMajorVersion, usMinorVersion)
        {
        }

        public override void Load(BinaryReader cReader, MDBFileLoadFlags eFlags)
        {
            // The base class reads its share of the stream first, so the fields below must follow
            // directly after it.
            base.Load(cReader, eFlags);

            m_sSkeletonName = CommonUtils.ConvertZeroTerminatedBytesToString(cReader.ReadBytes(32));
            m_sTextureName = CommonUtils.ConvertZeroTerminatedBytesToString(cReader.ReadBytes(32));
            m_sNormalMapName = CommonUtils.ConvertZeroTerminatedBytesToString(cReader.ReadBytes(32));
            m_sTintMapName = CommonUtils.ConvertZeroTerminatedBytesToString(cReader.ReadBytes(32));

            // Minor versions below 11 have no glow map slot, so no bytes are read and
            // m_sGlowMapName keeps its previous value.
            if (MinorVersion >= 11)
            {
                m_sGlowMapName = CommonUtils.ConvertZeroTerminatedBytesToString(cReader.ReadBytes(32));
            }

            m_cDiffuseColor = CommonUtils.ReadVector3(cReader);
            m_cSpecularColor = CommonUtils.ReadVector3(cReader);

            m_fSpecularValue = cReader.ReadSingle();
            m_fSpecularPower = cReader.ReadSingle();

            m_uiFlags = cReader.ReadUInt32();

            m_iVertexCount = cReader.ReadInt32();
            m_iFaceCount = cReader.ReadInt32();

            // Vertex records follow the counts only from minor version 12; a Minimal load also
            // skips them, leaving the reader right after FaceCount.
            if (MinorVersion >= 12 && (eFlags & MDBFileLoadFlags.Minimal) == 0)
            {
                m_cVertices = new MDBSkinVertexNTB[m_iVertexCount];

                for (int i = 0; i < m_iVertexCount; i++)
                {
                    // Calling ReadFrom on the array element works in place because indexing a
                    // struct array yields the stored element, not a copy.
                    m_cVertices[i].ReadFrom(cReader);
                }
            }
        }

        public override void Save(BinaryWriter cWriter)
        {
            base.Save(cWriter);

            // PadRight then Substring forces exactly 32 characters: "skel" gains 28 NULs, and a
            // 40-character name keeps its first 32.
            cWriter.Write(CommonUtils.ConvertStringToBytes(SkeletonName.PadRight(32, '\x00').Substring(0, 32)));
            cWriter.Write(CommonUtils.ConvertStringToBytes(TextureName.PadRight(32, '\x00').Substring(0, 32)));
            cWriter.Write(CommonUtils.ConvertStringToBytes(NormalMapName.PadRight(32, '\x00').Substring(0, 32)));
            cWriter.Write(CommonUtils.ConvertStringToBytes(TintMapName.PadRight(32, '\x00').Substring(0, 32)));

            if (MinorVersion >= 11)
            {
                cWriter.Write(CommonUtils.ConvertStringToBytes(GlowMapName.PadRight(32, '\x00').Substring(0, 32)));
            }

            CommonUtils.WriteVector3(cWriter, DiffuseColor);
            CommonUtils.WriteVector3(cWriter, SpecularColor);

            cWriter.Write(m_fSpecularValue);
            cWriter.Write(m_fSpecularPower);

            cWriter.Write(m_uiFlags);

            cWriter.Write(m_iVertexCount);
            cWriter.Write(m_iFaceCount);

            // Writes one record per array element, not per VertexCount, and writes none when the
            // array is null, as after a Minimal load.
            if (MinorVersion >= 12 && m_cVertices != null)
            {
                for (int i = 0; i < m_cVertices.Length; i++)
                {
                    m_cVertices[i].WriteTo(cWriter);
                }
            }
        }

        public void CalculateBoundingBox(out System.Numerics.Vector3 cMin, out System.Numerics.Vector3 cMax)
        {
            // With no loaded vertices both corners stay at the origin.
            cMin = System.Numerics.Vector3.Zero;
            cMax = System.Numerics.Vector3.Zero;

            if (m_cVertices != null)
            {
                // Seeding min with the largest float and max with the most negative one lets the
                // first vertex replace both; e.g. vertices (1,2,3) and (-1,5,0) give min (-1,2,0)
                // and max (1,5,3).
                cMin.X = cMin.Y = cMin.Z = Single.MaxValue;
                cMax.X = cMax.Y = cMax.Z = Single.MinValue;

                for (int i = 0; i < m_cVertices.Length; i++)
                {
                    cMin = System.Numerics.Vector3.Min(cMin, m_cVertices[i].Position);
                    cMax = System.Numerics.Vector3.Max(cMax, m_cVertices[i].Position);
                }
            }
        }

        public override int GetParsedDataSize()
        {
            return base.GetParsedDataSize() + 32;
        }
    }
}
