/*
 * Converts a placed object's position, facing and lock flags to and from a GFF struct. Facing is
 * kept as a quaternion but stored either as a horizontal direction (XOrientation, YOrientation) or
 * as a single Bearing angle. The choice between them is made by bAsBearing, which must match
 * between save and load. The caller supplies the position keys, so the same code serves structs
 * that name coordinates differently.
 */
using System;
using System.Numerics;
using DaltaVex.IO.GFF;
using DaltaVex.TORMERENMath;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.Templates
{
    [Serializable]
    public class NWN2SituatedInstanceData
    {
        public void SaveIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint, string sXName, string sYName, string sZName, bool bAsBearing)
        {
            if (!bAsBearing)
            {
                // The forward axis +Y is rotated by the quaternion and normalized. Only its X and
                // Y are saved, so any tilt out of the horizontal plane is lost.
                Vector3 cOrientation = new Vector3(0.0f, 1.0f, 0.0f);
                cOrientation = RHMatrix.RotationQuaternion(Orientation).TransformCoordinate(cOrientation);
                cOrientation = MathUtils.NormalizeVector3(cOrientation);
                cStruct.Fields.Add(GFFField.CreateGFFField("XOrientation", (float)cOrientation.X));
                cStruct.Fields.Add(GFFField.CreateGFFField("YOrientation", (float)cOrientation.Y));
            }
            else
            {
                Vector3 cOrientation = new Vector3(0.0f, 1.0f, 0.0f);
                cOrientation = RHMatrix.RotationQuaternion(Orientation).TransformCoordinate(cOrientation);
                cOrientation = MathUtils.NormalizeVector3(cOrientation);
                // The bearing is the angle of that direction from +Y: atan2 gives the angle from
                // +X, and π/2 is subtracted. For the identity quaternion the direction is (0,1,0),
                // atan2 gives π/2, and the bearing is 0.
                float fBearing = (float)Math.Atan2(cOrientation.Y, cOrientation.X) - 1.5707964f;
                // These loops wrap the bearing into the range -π to π. For example, a direction of
                // (-1,-0.1) gives about -3.04 - 1.57 = -4.61, which becomes about 1.67.
                while (fBearing > 3.1415927f)
                {
                    fBearing -= 6.2831855f;
                }
                while (fBearing < -3.1415927f)
                {
                    fBearing += 6.2831855f;
                }
                cStruct.Fields.Add(GFFField.CreateGFFField("Bearing", fBearing));
            }
            cStruct.Fields.Add(GFFField.CreateGFFField(sXName, Position.X));
            cStruct.Fields.Add(GFFField.CreateGFFField(sYName, Position.Y));
            cStruct.Fields.Add(GFFField.CreateGFFField(sZName, Position.Z));
            // Flags are written as byte 1 or 0, and load treats only exactly 1 as true.
            cStruct.Fields.Add(GFFField.CreateGFFField("HeightLock", (byte)(HeightLock ? 1 : 0)));
            cStruct.Fields.Add(GFFField.CreateGFFField("PositionLock", (byte)(PositionLock ? 1 : 0)));
            cStruct.Fields.Add(GFFField.CreateGFFField("Stackable", (byte)(Stackable ? 1 : 0)));
        }

        public void LoadFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint, string sXName, string sYName, string sZName, bool bAsBearing)
        {
            Position.X = cStruct.GetFloatSafe(sXName, 0.0f);
            Position.Y = cStruct.GetFloatSafe(sYName, 0.0f);
            Position.Z = cStruct.GetFloatSafe(sZName, 0.0f);
            HeightLock = cStruct.GetByteSafe("HeightLock", 0) == 1;
            PositionLock = cStruct.GetByteSafe("PositionLock", 0) == 1;
            Stackable = cStruct.GetByteSafe("Stackable", 0) == 1;

            if (!bAsBearing)
            {
                Vector3 cOrientation = new Vector3(0.0f, 0.0f, 0.0f);
			    cOrientation.X = cStruct.GetFloatSafe("XOrientation", 0.0f);
			    // A missing YOrientation defaults to 1, so a struct without orientation loads as
			    // the (0,1) direction that save writes for the identity quaternion.
			    cOrientation.Y = cStruct.GetFloatSafe("YOrientation", 1.0f);
                cOrientation = MathUtils.NormalizeVector3(cOrientation);
			    cOrientation = RHMatrix.RotationZ(1.5707964f).TransformCoordinate(cOrientation);
                // The normalized direction is turned by π/2 about Z, and its angle becomes a
                // rotation about +Z with the opposite sign.
                Orientation = RHQuaternion.RotationAxis(new Vector3(0.0f, 0.0f, 1.0f), -(float)Math.Atan2(cOrientation.Y, cOrientation.X));
                Orientation.Normalize();
            }
            else
            {
                float fBearing = cStruct.GetFloatSafe("Bearing", 0.0f);
                // The stored bearing is negated to form the rotation about +Z, so a bearing of 0
                // gives the identity.
                Orientation = RHQuaternion.RotationAxis(new Vector3(0.0f, 0.0f, 1.0f), -fBearing);
            }
        }

        public Vector3Ser Position = (Vector3Ser)Vector3.Zero;
        public RHQuaternion Orientation = RHQuaternion.Identity;
        public bool HeightLock;
        public bool PositionLock;
        public bool Stackable;
    }
}
