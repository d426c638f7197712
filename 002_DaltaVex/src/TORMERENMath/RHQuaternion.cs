/*
 * A rotation quaternion whose constructor takes x, y, z, w in that order, although the fields are
 * declared with W first. Rotations are built as an RHMatrix and read back from its 3x3 part by
 * RotateMatrix, so both types share the row-vector convention. The rotation methods replace the
 * current value rather than compose with it; Multiply is the composing operation. GetYawPitchRoll
 * turns the quaternion back into angles by transforming the three axes.
 */
using System;
using System.ComponentModel;
using System.Numerics;
using DaltaVex.Utils;

namespace DaltaVex.TORMERENMath
{
	[Serializable]
	[TypeConverter( typeof( QuaternionTypeConverter ) )]
	public struct RHQuaternion
	{
		public float W, X, Y, Z;

		public RHQuaternion( float x, float y, float z, float w )
		{
			W = w;
			X = x;
			Y = y;
			Z = z;
		}

		public override string ToString()
		{
			return "X: " + X.ToString() + " Y: " + Y.ToString() + " Z: " + Z.ToString() + " W: " + W.ToString();
		}

		public static RHQuaternion Identity = new RHQuaternion( 0.0f, 0.0f, 0.0f, 1.0f );

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static RHQuaternion Add( RHQuaternion c1, RHQuaternion c2 )
		{
			return new RHQuaternion( c1.X + c2.X, c1.Y + c2.Y, c1.Z + c2.Z, c1.W + c2.W );
		}

		public static RHQuaternion operator +( RHQuaternion c1, RHQuaternion c2 )
		{
			return Add( c1, c2 );
		}

		public static RHQuaternion Subtract( RHQuaternion c1, RHQuaternion c2 )
		{
			return new RHQuaternion( c1.X - c2.X, c1.Y - c2.Y, c1.Z - c2.Z, c1.W - c2.W );
		}

		public static RHQuaternion operator -( RHQuaternion c1, RHQuaternion c2 )
		{
			return Subtract( c1, c2 );
		}

		/// <summary>
		/// c1 is a copy, so the product is returned and the caller's value stays as it was.
		/// </summary>
		public static RHQuaternion Multiply( RHQuaternion c1, RHQuaternion c2 )
		{
			RHQuaternion cMultiplied = c1;
			cMultiplied.Multiply( c2 );
			return cMultiplied;
		}

		// this = this * c2
		public void Multiply( RHQuaternion c2 )
		{
			// The vector part is v1 x v2 + v1*w2 + v2*w1, and the scalar is w1*w2 - v1.v2. Both
			// axes are copied first, so the W line still sees the old X, Y and Z. Example:
			// (1,0,0,0) times (0,1,0,0) gives (0,0,1,0).
			Vector3 cQuaternionAxis1 = new Vector3( X, Y, Z );
			Vector3 cQuaternionAxis2 = new Vector3( c2.X, c2.Y, c2.Z );
			Vector3 cMultipliedAxis = Vector3.Cross( cQuaternionAxis1, cQuaternionAxis2 ) + cQuaternionAxis1 * c2.W + cQuaternionAxis2 * W;
			X = cMultipliedAxis.X;
			Y = cMultipliedAxis.Y;
			Z = cMultipliedAxis.Z;
			W = W * c2.W - Vector3.Dot( cQuaternionAxis1, cQuaternionAxis2 );
		}
		
		public override bool Equals( object obj )
		{
			// Unboxing throws on a null or another type; the four floats are then compared
			// exactly.
			RHQuaternion cQuatToCompare = (RHQuaternion)obj;
			if ( ( cQuatToCompare.X == X ) && ( cQuatToCompare.Y == Y ) && ( cQuatToCompare.Z == Z ) && ( cQuatToCompare.W == W ) )
				return true;

			return false;
		}

		public static bool operator ==( RHQuaternion c1, RHQuaternion c2 )
		{
			return c1.Equals( c2 );
		}

		public static bool operator !=( RHQuaternion c1, RHQuaternion c2 )
		{
			return !( c1.Equals( c2 ) );
		}



		#region Rotation



		public void RotateMatrix( RHMatrix cMatrix )
		{
			// Algorithm in Ken Shoemake's article in 1987 SIGGRAPH course notes
			// article "Quaternion Calculus and Fast Animation".
			float fTrace = cMatrix._00 + cMatrix._11 + cMatrix._22;
			// A non-negative trace keeps S = sqrt(trace + 1) at 1 or more. Otherwise the largest
			// diagonal entry chooses which component comes from the square root, which keeps S
			// away from zero. Every branch writes all four fields.
			if ( fTrace < 0 )
			{
				if ( cMatrix._00 > cMatrix._11 && cMatrix._00 > cMatrix._22 )
				{
					float S = (float)System.Math.Sqrt( cMatrix._00 - cMatrix._11 - cMatrix._22 + 1.0f );
					float fInvS = 0.5f / S;
					X = 0.5f * S;
					Y = ( cMatrix._01 + cMatrix._10 ) * fInvS;
					Z = ( cMatrix._20 + cMatrix._02 ) * fInvS;
					W = ( cMatrix._21 - cMatrix._12 ) * fInvS;
				}
				else if ( cMatrix._11 > cMatrix._22 )
				{
					float S = (float)System.Math.Sqrt( cMatrix._11 - cMatrix._22 - cMatrix._00 + 1.0f );
					float fInvS = 0.5f / S;
					Y = 0.5f * S;
					Z = ( cMatrix._12 + cMatrix._21 ) * fInvS;
					X = ( cMatrix._01 + cMatrix._10 ) * fInvS;
					W = ( cMatrix._02 - cMatrix._20 ) * fInvS;
				}
				else
				{
					float S = (float)System.Math.Sqrt( cMatrix._22 - cMatrix._00 - cMatrix._11 + 1.0f );
					float fInvS = 0.5f / S;
					Z = 0.5f * S;
					X = ( cMatrix._20 + cMatrix._02 ) * fInvS;
					Y = ( cMatrix._12 + cMatrix._21 ) * fInvS;
					W = ( cMatrix._10 - cMatrix._01 ) * fInvS;
				}
			}
			else
			{
				// Example: RotationZ(pi/2) has _00 = _11 = 0, _22 = 1 and _10 - _01 = 2. That
				// gives a trace of 1, S = sqrt 2 and fInvS of about 0.354, so Z and W are both
				// about 0.707. Identity gives a trace of 3, S = 2 and W = 1.
				float S = (float)System.Math.Sqrt( fTrace + 1.0f );
				float fInvS = 0.5f / S;
				X = ( cMatrix._21 - cMatrix._12 ) * fInvS;
				Y = ( cMatrix._02 - cMatrix._20 ) * fInvS;
				Z = ( cMatrix._10 - cMatrix._01 ) * fInvS;
				W = 0.5f * S;
			}
		}



		/// <summary>
		/// Starting from all zeros makes no difference, because RotateMatrix sets every field.
		/// </summary>
		public static RHQuaternion RotationMatrix( RHMatrix cMatrix )
		{
			RHQuaternion cThis = new RHQuaternion();
			cThis.RotateMatrix( cMatrix );
			return cThis;
		}



		/// <summary>
		/// Replaces this quaternion with the rotation of fAngle radians about cAxis, taken from
		/// RHMatrix.RotationAxis, which expects a unit axis.
		/// </summary>
		public void RotateAxis( Vector3 cAxis, float fAngle )
		{
			RHMatrix cRotMat = RHMatrix.RotationAxis( cAxis, fAngle );
			RotateMatrix( cRotMat );
		}



		public static RHQuaternion RotationAxis( Vector3 cAxis, float fAngle )
		{
			RHQuaternion cThis = new RHQuaternion();
			cThis.RotateAxis( cAxis, fAngle );
			return cThis;
		}



		/// <summary>
		/// Replaces this quaternion with the rotation from RHMatrix.RotationYawPitchRoll: yaw about
		/// Z, then pitch about X, then roll about Y.
		/// </summary>
		public void RotateYawPitchRoll( float fYaw, float fPitch, float fRoll )
		{
			RHMatrix cRot = RHMatrix.RotationYawPitchRoll( fYaw, fPitch, fRoll );
			RotateMatrix( cRot );
		}



		public static RHQuaternion RotationYawPitchRoll( float fYaw, float fPitch, float fRoll )
		{
			RHQuaternion cThis = new RHQuaternion();
			cThis.RotateYawPitchRoll( fYaw, fPitch, fRoll );
			return cThis;
		}



		public void RotateX( float fAngle )
		{
			RotateAxis( new Vector3( 1.0f, 0.0f, 0.0f ), fAngle );
		}



		public void RotateY( float fAngle )
		{
			RotateAxis( new Vector3( 0.0f, 1.0f, 0.0f ), fAngle );
		}



		public void RotateZ( float fAngle )
		{
			RotateAxis( new Vector3( 0.0f, 0.0f, 1.0f ), fAngle );
		}



		public static RHQuaternion RotationX( float fAngle )
		{
			RHQuaternion cThis = new RHQuaternion();
			cThis.RotateX( fAngle );
			return cThis;
		}



		public static RHQuaternion RotationY( float fAngle )
		{
			RHQuaternion cThis = new RHQuaternion();
			cThis.RotateY( fAngle );
			return cThis;
		}



		public static RHQuaternion RotationZ( float fAngle )
		{
			RHQuaternion cThis = new RHQuaternion();
			cThis.RotateZ( fAngle );
			return cThis;
		}



		#endregion



		#region Manipulation



		public static RHQuaternion Conjugate( RHQuaternion q )
		{
			return new RHQuaternion( -q.X, -q.Y, -q.Z, q.W );
		}



		/// <summary>
		/// A zero quaternion makes mag infinite and every component NaN.
		/// </summary>
		public void Normalize()
		{
			// Compute the inverse magnitude of the quaternion
			float mag = 1.0f / (float)System.Math.Sqrt( ( W * W ) + ( X * X ) + ( Y * Y ) + ( Z * Z ) );
			
			X *= mag;
			Y *= mag;
			Z *= mag;
			W *= mag;
		}



		public static RHQuaternion Normalize( RHQuaternion cQuat )
		{
			RHQuaternion cNormalizedQuat = cQuat;
			cNormalizedQuat.Normalize();
			return cNormalizedQuat;
		}



		public void Invert()
		{
			// Dividing the conjugate by the squared length gives the inverse of any nonzero
			// quaternion. For unit length this equals the conjugate, so (0,0,0.707,0.707) becomes
			// (0,0,-0.707,0.707).
			float fLengthSq = ( X * X ) + ( Y * Y ) + ( Z * Z ) + ( W * W );
			float fInvertLengthSq = 1.0f / fLengthSq;
			RHQuaternion cConjugate = RHQuaternion.Conjugate( this );
			X = fInvertLengthSq * cConjugate.X;
			Y = fInvertLengthSq * cConjugate.Y;
			Z = fInvertLengthSq * cConjugate.Z;
			W = fInvertLengthSq * cConjugate.W;
		}



		public static RHQuaternion Invert( RHQuaternion cQuat )
		{
			RHQuaternion cThis = cQuat;
			cThis.Invert();
			return cThis;
		}



		#endregion



		public Vector3 TransformCoordinate( Vector3 v )
		{
			float tx, ty, tz;
			tx = v.X;
			ty = v.Y;
			tz = v.Z;

			Vector3 cResult = new Vector3();

			// fXX = X * X
			float fXX = X * X;

			// fYY = Y * Y
			float fYY = Y * Y;

			// fZZ = Z * Z
			float fZZ = Z * Z;

			// fXY = X * Y
			float fXY = X * Y;

			// fXZ = X * Z
			float fXZ = X * Z;

			// fXW = X * W
			float fXW = X * W;

			// fYZ = Y * Z
			float fYZ = Y * Z;

			// fYW = Y * W
			float fYW = Y * W;

			// fZW = Z * W
			float fZW = Z * W;

			// These are the rows of RHMatrix.RotateQuaternion applied to a row vector, with no
			// normalization, so only a unit quaternion gives a pure rotation. With Z = W = 0.707,
			// (1,0,0) maps to (0,-1,0), which matches the RHMatrix rotation about Z.
			cResult.X = ( 1.0f - 2.0f * ( fYY + fZZ ) ) * tx + 2.0f * ( fXY + fZW ) * ty + 2.0f * ( fXZ - fYW ) * tz;
			cResult.Y = 2.0f * ( fXY - fZW ) * tx + ( 1.0f - 2.0f * ( fXX + fZZ ) ) * ty + 2.0f * ( fYZ + fXW ) * tz;
			cResult.Z = 2.0f * ( fXZ + fYW ) * tx + 2.0f * ( fYZ - fXW ) * ty + ( 1.0f - 2.0f * ( fXX + fYY ) ) * tz;

			return cResult;
		}



		public static void ToAxisAngle( RHQuaternion cQuat, ref Vector3 cAxis, ref float fAngle )
		{
			// The angle is 2*acos(W), and the axis is the vector part divided by sin(angle/2), so
			// (0,0,0.707,0.707) gives pi/2 about (0,0,1). With W = 1 the sine is 0 and the axis
			// components become NaN. A W outside -1 to 1 makes Acos return NaN.
			fAngle = (float)System.Math.Acos( cQuat.W ) * 2.0f;
			cAxis = new Vector3( cQuat.X, cQuat.Y, cQuat.Z ) * (float)( 1.0 / System.Math.Sin( fAngle / 2.0f ) );
		}



		public void GetYawPitchRoll( out float fYaw, out float fPitch, out float fRoll )
		{
			Vector3 cVectorX = new Vector3( 1.0f, 0.0f, 0.0f );
			Vector3 cVectorY = new Vector3( 0.0f, 1.0f, 0.0f );
			Vector3 cVectorZ = new Vector3( 0.0f, 0.0f, 1.0f );

			// The images of the three axes are the rows of this rotation's matrix. Yaw and pitch
			// come from where the Y axis lands, and roll comes from the Z components of the X and
			// Z images.
			cVectorX = TransformCoordinate( cVectorX );
			cVectorY = TransformCoordinate( cVectorY );
			cVectorZ = TransformCoordinate( cVectorZ );

			// Check for singularity if cosine of y-axis to z-axis is 1.0 or -1.0
			if ( cVectorY.Z < 1.0f )
			{
				// Both bounds are exact, so a Y.Z of 1 or more takes the outer else with pitch
				// pi/2, and a Y.Z of -1 or less takes the inner else with pitch -pi/2. For
				// identity, all three angles come out as 0.
				if ( cVectorY.Z > -1.0f )
				{
					fYaw = (float)System.Math.Atan2( -cVectorY.X, cVectorY.Y );
					fPitch = (float)System.Math.Asin( cVectorY.Z );
					fRoll = (float)System.Math.Atan2( -cVectorX.Z, cVectorZ.Z );
				}
				else // cVectorY.z = -1.0, cosine(y-axis, z-axis) = -1.0
				{
					//Not a unique solution.
					fYaw = (float)-System.Math.Atan2( cVectorZ.X, cVectorX.X );    // Roll - Yaw = -Atan2( cVectorZ.x, cVectorX.x )
					fPitch = ( (float)System.Math.PI / -2.0f );
					fRoll = 0.0f;  // Any angle works
				}
			}
			else // cVectorY.z = 1.0, cosine(Y-axis, Z-axis) = 1.0
			{
				//Not a unique solution.
				fYaw = (float)System.Math.Atan2( cVectorZ.X, cVectorX.X ); // Roll + Yaw = Atan2( cVectorZ.x, cVectorX.x )
				fPitch = ( (float)System.Math.PI / 2.0f );
				fRoll = 0.0f; // Any angle works
			}
		}
	}
}
