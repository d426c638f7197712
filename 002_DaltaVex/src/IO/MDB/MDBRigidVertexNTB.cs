/*
 * Holds one rigid mesh vertex as five Vector3 values and moves it to and from a binary stream
 * through CommonUtils helpers. ReadFrom and WriteTo visit the fields in the same order: position,
 * normal, tangent, binormal, texture. A vertex that is read and then written therefore keeps its
 * layout, and reordering one method requires the same change in the other.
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
    public struct MDBRigidVertexNTB
    {
        public System.Numerics.Vector3 Position;
        public System.Numerics.Vector3 Normal;
        public System.Numerics.Vector3 Tangent;
        public System.Numerics.Vector3 Binormal;
        public System.Numerics.Vector3 Texture;

        public void ReadFrom(BinaryReader cReader)
        {
            Position = CommonUtils.ReadVector3(cReader);
            Normal = CommonUtils.ReadVector3(cReader);
            Tangent = CommonUtils.ReadVector3(cReader);
            Binormal = CommonUtils.ReadVector3(cReader);
            Texture = CommonUtils.ReadVector3(cReader);
        }

        public void WriteTo(BinaryWriter cWriter)
        {
            CommonUtils.WriteVector3(cWriter, Position);
            CommonUtils.WriteVector3(cWriter, Normal);
            CommonUtils.WriteVector3(cWriter, Tangent);
            CommonUtils.WriteVector3(cWriter, Binormal);
            CommonUtils.WriteVector3(cWriter, Texture);
        }
    }
}
