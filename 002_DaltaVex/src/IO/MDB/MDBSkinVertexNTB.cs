/*
 * Holds one skinned vertex and copies it to and from a binary stream. The vertex has a position, a
 * normal, four bone weights, four byte bone indices, a tangent, a binormal, texture coordinates
 * and a float bone count. WriteTo mirrors ReadFrom field for field, so the two must change
 * together to keep the layout.
 */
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
    public struct MDBSkinVertexNTB
    {
        public System.Numerics.Vector3 Position;
        public System.Numerics.Vector3 Normal;
        public System.Numerics.Vector4 BoneWeights;
        public byte BoneIndex0;
        public byte BoneIndex1;
        public byte BoneIndex2;
        public byte BoneIndex3;
        public System.Numerics.Vector3 Tangent;
        public System.Numerics.Vector3 Binormal;
        public System.Numerics.Vector3 Texture;
        public float BoneCount;

        public void ReadFrom(BinaryReader cReader)
        {
            Position = CommonUtils.ReadVector3(cReader);
            Normal = CommonUtils.ReadVector3(cReader);
            // The first weight in the stream goes into W and the next three into X, Y and Z.
            // WriteTo uses the same order, so the mapping survives a round trip, but code reading
            // BoneWeights.X gets the second stored weight.
            BoneWeights.W = cReader.ReadSingle();
            BoneWeights.X = cReader.ReadSingle();
            BoneWeights.Y = cReader.ReadSingle();
            BoneWeights.Z = cReader.ReadSingle();
            // Each index is a single byte, so it ranges from 0 to 255.
            BoneIndex0 = cReader.ReadByte();
            BoneIndex1 = cReader.ReadByte();
            BoneIndex2 = cReader.ReadByte();
            BoneIndex3 = cReader.ReadByte();
            Tangent = CommonUtils.ReadVector3(cReader);
            Binormal = CommonUtils.ReadVector3(cReader);
            Texture = CommonUtils.ReadVector3(cReader);
            BoneCount = cReader.ReadSingle();
        }

        public void WriteTo(BinaryWriter cWriter)
        {
            CommonUtils.WriteVector3(cWriter, Position);
            CommonUtils.WriteVector3(cWriter, Normal);

            cWriter.Write(BoneWeights.W);
            cWriter.Write(BoneWeights.X);
            cWriter.Write(BoneWeights.Y);
            cWriter.Write(BoneWeights.Z);

            cWriter.Write(BoneIndex0);
            cWriter.Write(BoneIndex1);
            cWriter.Write(BoneIndex2);
            cWriter.Write(BoneIndex3);

            CommonUtils.WriteVector3(cWriter, Tangent);
            CommonUtils.WriteVector3(cWriter, Binormal);
            CommonUtils.WriteVector3(cWriter, Texture);

            cWriter.Write(BoneCount);
        }
    }
}
