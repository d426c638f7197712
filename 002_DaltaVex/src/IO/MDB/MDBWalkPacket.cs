/*
 * Declares a walk packet type with no fields or overrides of its own; its constructor passes type,
 * offset and versions straight to MDBNamedPacket.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DaltaVex.Utils;
using DaltaVex.UI;
using DaltaVex.IO.TwoDA;
using System.Numerics;
namespace DaltaVex.IO.MDB
{
    public class MDBWalkPacket : MDBNamedPacket
    {
        public MDBWalkPacket(FourCC cType, int iOffset, UInt16 usMajorVersion, UInt16 usMinorVersion)
            : base(cType, iOffset, usMajorVersion, usMinorVersion)
        {
        }
   }
}
