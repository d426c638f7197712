/*
 * A 4x4 float matrix used with row vectors: a point is multiplied on the left, so the rows of the
 * upper-left 3x3 are the images of the X, Y and Z axes, and the translation sits in _30, _31 and
 * _32. Static factories copy Identity or a zeroed matrix and then call the matching instance
 * method. Translate, Scale, Multiply and Concatenate edit the current values, while RotateAxis and
 * RotateQuaternion overwrite all sixteen fields. RHQuaternion builds its rotations through this
 * type, and ToDXMatrix hands the same layout to System.Numerics.
 */
using System;
using System.Numerics;

namespace DaltaVex.TORMERENMath
{
	/// <summary>
	/// Because this is a struct, every assignment and every by-value argument copies all sixteen
	/// fields. The methods below rely on those copies to read old values while they write new ones.
	/// </summary>
	[Serializable]
	public struct RHMatrix
	{
		// The translation component is the last row: _30, _31, _32



		#region Members



		public float _00;
		public float _01;
		public float _02;
		public float _03;
		public float _10;
		public float _11;
		public float _12;
		public float _13;
		public float _20;
		public float _21;
		public float _22;
		public float _23;
		public float _30;
		public float _31;
		public float _32;
		public float _33;

		
		#endregion



		#region Constructors



		public RHMatrix(
			float f00, float f01, float f02, float f03,
			float f10, float f11, float f12, float f13,
			float f20, float f21, float f22, float f23,
			float f30, float f31, float f32, float f33 )
		{
			_00 = f00;
			_01 = f01;
			_02 = f02;
			_03 = f03;
			_10 = f10;
			_11 = f11;
			_12 = f12;
			_13 = f13;
			_20 = f20;
			_21 = f21;
			_22 = f22;
			_23 = f23;
			_30 = f30;
			_31 = f31;
			_32 = f32;
			_33 = f33;
		}



		#endregion



		#region Overrides



		public override string ToString()
		{
			return "(" + _00.ToString() + ", " + _01.ToString() + ", " + _02.ToString() + ", " + _03.ToString() + ", " +
				_10.ToString() + ", " + _11.ToString() + ", " + _12.ToString() + ", " + _13.ToString() + ", " +
				_20.ToString() + ", " + _21.ToString() + ", " + _22.ToString() + ", " + _23.ToString() + ", " +
				_30.ToString() + ", " + _31.ToString() + ", " + _32.ToString() + ", " + _33.ToString() + ")";
		}



		public override int GetHashCode()
		{
			return base.GetHashCode();
		}



		#endregion



		#region Statics



		/// <summary>
		/// Adds element by element over all sixteen fields, including the translation and the
		/// fourth column; Subtract works the same way with subtraction.
		/// </summary>
		public static RHMatrix Add( RHMatrix c1, RHMatrix c2 )
		{
			return new RHMatrix(
				c1._00 + c2._00, c1._01 + c2._01, c1._02 + c2._02, c1._03 + c2._03,
				c1._10 + c2._10, c1._11 + c2._11, c1._12 + c2._12, c1._13 + c2._13,
				c1._20 + c2._20, c1._21 + c2._21, c1._22 + c2._22, c1._23 + c2._23,
				c1._30 + c2._30, c1._31 + c2._31, c1._32 + c2._32, c1._33 + c2._33 );
		}



		public static RHMatrix Subtract( RHMatrix c1, RHMatrix c2 )
		{
			return new RHMatrix(
				c1._00 - c2._00, c1._01 - c2._01, c1._02 - c2._02, c1._03 - c2._03,
				c1._10 - c2._10, c1._11 - c2._11, c1._12 - c2._12, c1._13 - c2._13,
				c1._20 - c2._20, c1._21 - c2._21, c1._22 - c2._22, c1._23 - c2._23,
				c1._30 - c2._30, c1._31 - c2._31, c1._32 - c2._32, c1._33 - c2._33 );
		}



		#endregion



		#region Operators



		public static RHMatrix operator +( RHMatrix c1, RHMatrix c2 )
		{
			return Add( c1, c2 );
		}



		public static RHMatrix operator -( RHMatrix c1, RHMatrix c2 )
		{
			return Subtract( c1, c2 );
		}



		#endregion



		#region Methods



		/// <summary>
		/// Only the upper-left 3x3 becomes this times cTransform. The translation row and the
		/// fourth column keep this matrix's values, and those of cTransform are ignored. The
		/// products go into a copy first because each line still has to read the old fields of
		/// this.
		/// </summary>
		public void Multiply( RHMatrix cTransform )
		{
			RHMatrix cThis = this;
			cThis._00 = _00 * cTransform._00 + _01 * cTransform._10 + _02 * cTransform._20;
			cThis._01 = _00 * cTransform._01 + _01 * cTransform._11 + _02 * cTransform._21;
			cThis._02 = _00 * cTransform._02 + _01 * cTransform._12 + _02 * cTransform._22;
			cThis._10 = _10 * cTransform._00 + _11 * cTransform._10 + _12 * cTransform._20;
			cThis._11 = _10 * cTransform._01 + _11 * cTransform._11 + _12 * cTransform._21;
			cThis._12 = _10 * cTransform._02 + _11 * cTransform._12 + _12 * cTransform._22;
			cThis._20 = _20 * cTransform._00 + _21 * cTransform._10 + _22 * cTransform._20;
			cThis._21 = _20 * cTransform._01 + _21 * cTransform._11 + _22 * cTransform._21;
			cThis._22 = _20 * cTransform._02 + _21 * cTransform._12 + _22 * cTransform._22;

			this = cThis;
		}



		/// <summary>
		/// Composes the 3x3 part as Multiply does, and the new translation is this translation plus
		/// cTransform's translation row multiplied by this 3x3. Example: with this = Scaling(2,2,2)
		/// and cTransform = Translation(1,0,0), the result has a 3x3 scale of 2 and translation
		/// (2,0,0).
		/// </summary>
		public void Concatenate( RHMatrix cTransform )
		{
			RHMatrix cResult = this;
			cResult._00 = _00 * cTransform._00 + _01 * cTransform._10 + _02 * cTransform._20;
			cResult._01 = _00 * cTransform._01 + _01 * cTransform._11 + _02 * cTransform._21;
			cResult._02 = _00 * cTransform._02 + _01 * cTransform._12 + _02 * cTransform._22;
			cResult._10 = _10 * cTransform._00 + _11 * cTransform._10 + _12 * cTransform._20;
			cResult._11 = _10 * cTransform._01 + _11 * cTransform._11 + _12 * cTransform._21;
			cResult._12 = _10 * cTransform._02 + _11 * cTransform._12 + _12 * cTransform._22;
			cResult._20 = _20 * cTransform._00 + _21 * cTransform._10 + _22 * cTransform._20;
			cResult._21 = _20 * cTransform._01 + _21 * cTransform._11 + _22 * cTransform._21;
			cResult._22 = _20 * cTransform._02 + _21 * cTransform._12 + _22 * cTransform._22;
			cResult._30 = _30;
			cResult._31 = _31;
			cResult._32 = _32;

			cResult._30 += cTransform._30 * _00 + cTransform._31 * _10 + cTransform._32 * _20;
			cResult._31 += cTransform._30 * _01 + cTransform._31 * _11 + cTransform._32 * _21;
			cResult._32 += cTransform._30 * _02 + cTransform._31 * _12 + cTransform._32 * _22;

			this = cResult;
		}



		#endregion



		#region Methods - Statics



		/// <summary>
		/// cTarget is a by-value copy, so the caller's matrix is left unchanged and the product
		/// comes back as the return value.
		/// </summary>
		public static RHMatrix Multiply( RHMatrix cTarget, RHMatrix cTransform )
		{
			cTarget.Multiply( cTransform );
			return cTarget;
		}



		/// <summary>
		/// Multiplies v as a row vector by the upper-left 3x3 only, so the translation and the
		/// fourth column have no effect. Translation(5,0,0) maps (1,2,3) to (1,2,3).
		/// </summary>
		public Vector3 TransformCoordinate( Vector3 v )
		{
			return new Vector3()
			{
				X = v.X * _00 + v.Y * _10 + v.Z * _20,
				Y = v.X * _01 + v.Y * _11 + v.Z * _21,
				Z = v.X * _02 + v.Y * _12 + v.Z * _22
			};
		}



		#endregion



		#region Comparisons



		public override bool Equals( object obj )
		{
			// Unboxes obj straight to RHMatrix, so a null or any other type throws. The sixteen
			// floats are then compared exactly, so a NaN field makes a matrix unequal to itself.
			RHMatrix cMatrixToCompare = (RHMatrix)obj;

			if ( _00 != cMatrixToCompare._00 ||
				_01 != cMatrixToCompare._01 ||
				_02 != cMatrixToCompare._02 ||
				_03 != cMatrixToCompare._03 ||
				_10 != cMatrixToCompare._10 ||
				_11 != cMatrixToCompare._11 ||
				_12 != cMatrixToCompare._12 ||
				_13 != cMatrixToCompare._13 ||
				_20 != cMatrixToCompare._20 ||
				_21 != cMatrixToCompare._21 ||
				_22 != cMatrixToCompare._22 ||
				_23 != cMatrixToCompare._23 ||
				_30 != cMatrixToCompare._30 ||
				_31 != cMatrixToCompare._31 ||
				_32 != cMatrixToCompare._32 ||
				_33 != cMatrixToCompare._33 )
				return false;

			return true;
		}



		public static bool operator ==( RHMatrix c1, RHMatrix c2 )
		{
			return c1.Equals( c2 );
		}



		public static bool operator !=( RHMatrix c1, RHMatrix c2 )
		{
			return !( c1.Equals( c2 ) );
		}



		#endregion



		#region Methods - Translation



		/// <summary>
		/// Adds to the existing translation rather than replacing it. Calling Translate(1,0,0)
		/// twice on Identity leaves _30 at 2.
		/// </summary>
		public void Translate( float fX, float fY, float fZ )
		{
			_30 += fX;
			_31 += fY;
			_32 += fZ;
		}



		public void Translate( Vector3 cTranslation )
		{
			_30 += cTranslation.X;
			_31 += cTranslation.Y;
			_32 += cTranslation.Z;
		}



		public static RHMatrix Translation( float fX, float fY, float fZ )
		{
			RHMatrix cThis = Identity;
			cThis.Translate( fX, fY, fZ );
			return cThis;
		}



		public static RHMatrix Translation( Vector3 cTranslation )
		{
			RHMatrix cThis = Identity;
			cThis.Translate( cTranslation );
			return cThis;
		}



		#endregion

		
		
		#region Methods - Scaling



		/// <summary>
		/// Multiplies only the three diagonal entries, so on a rotated matrix the off-diagonal
		/// terms are not scaled. Scaling(2,3,4) maps (1,1,1) to (2,3,4).
		/// </summary>
		public void Scale( float fX, float fY, float fZ )
		{
			_00 *= fX;
			_11 *= fY;
			_22 *= fZ;
		}



		public void Scale( Vector3 cScale )
		{
			_00 *= cScale.X;
			_11 *= cScale.Y;
			_22 *= cScale.Z;
		}



		public static RHMatrix Scaling( float fX, float fY, float fZ )
		{
			RHMatrix cThis = Identity;
			cThis.Scale( fX, fY, fZ );
			return cThis;
		}



		public static RHMatrix Scaling( Vector3 cScale )
		{
			RHMatrix cThis = Identity;
			cThis.Scale( cScale );
			return cThis;
		}



		#endregion



		#region Methods - Rotation



		/// <summary>
		/// Fills every field with the axis-angle rotation of fRotation radians for a unit cAxis,
		/// discarding what the matrix held, and leaves zero translation with _33 = 1. Example: axis
		/// (0,0,1) with angle pi/2 gives _00 = 0, _01 = -1 and _10 = 1, so TransformCoordinate maps
		/// (1,0,0) to (0,-1,0).
		/// </summary>
		public void RotateAxis( Vector3 cAxis, float fRotation )
		{			
			float fSin = (float)System.Math.Sin( fRotation );
			float fCos = (float)System.Math.Cos( fRotation );
			float fMinusCos = 1.0f - fCos;

			_00 = fCos + fMinusCos * cAxis.X * cAxis.X;
			_01 = fMinusCos * cAxis.X * cAxis.Y - fSin * cAxis.Z;
			_02 = fMinusCos * cAxis.X * cAxis.Z + fSin * cAxis.Y;
			_03 = 0.0f;
			_10 = fMinusCos * cAxis.X * cAxis.Y + fSin * cAxis.Z;
			_11 = fCos + fMinusCos * cAxis.Y * cAxis.Y;
			_12 = fMinusCos * cAxis.Y * cAxis.Z - fSin * cAxis.X;
			_13 = 0.0f;
			_20 = fMinusCos * cAxis.X * cAxis.Z - fSin * cAxis.Y;
			_21 = fMinusCos * cAxis.Y * cAxis.Z + fSin * cAxis.X;
			_22 = fCos + fMinusCos * cAxis.Z * cAxis.Z;
			_23 = 0.0f;
			_30 = 0.0f;
			_31 = 0.0f;
			_32 = 0.0f;
			_33 = 1.0f;
		}



		public static RHMatrix RotationAxis( Vector3 cAxis, float fRotation )
		{
			RHMatrix cThis = Identity;
			cThis.RotateAxis( cAxis, fRotation );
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



		/// <summary>
		/// Starting from a zeroed matrix makes no difference, because RotateAxis overwrites all
		/// sixteen fields.
		/// </summary>
		public static RHMatrix RotationX( float fAngle )
		{
			RHMatrix cThis = new RHMatrix();
			cThis.RotateX( fAngle );
			return cThis;
		}



		public static RHMatrix RotationY( float fAngle )
		{
			RHMatrix cThis = new RHMatrix();
			cThis.RotateY( fAngle );
			return cThis;
		}



		public static RHMatrix RotationZ( float fAngle )
		{
			RHMatrix cThis = new RHMatrix();
			cThis.RotateZ( fAngle );
			return cThis;
		}



		/// <summary>
		/// Writes the rotation matrix of cQuat, taken as unit length, into every field and clears
		/// the translation. For the same quaternion, its TransformCoordinate gives the same result
		/// as RHQuaternion.TransformCoordinate.
		/// </summary>
		public void RotateQuaternion( RHQuaternion cQuat )
		{
			float fW = cQuat.W;
			float fX = cQuat.X;
			float fY = cQuat.Y;
			float fZ = cQuat.Z;

			float fXX = 2 * fX * fX;
			float fXY = 2 * fX * fY;
			float fXZ = 2 * fX * fZ;
			float fYY = 2 * fY * fY;
			float fYZ = 2 * fY * fZ;
			float fZZ = 2 * fZ * fZ;
			float fWX = 2 * fW * fX;

			float fWY = 2 * fW * fY;
			float fWZ = 2 * fW * fZ;

			_00 = 1 - ( fYY + fZZ );
			_01 = fXY - fWZ;
			_02 = fXZ + fWY;
			_03 = 0.0f;

			_10 = fXY + fWZ;
			_11 = 1 - ( fXX + fZZ );
			_12 = fYZ - fWX;
			_13 = 0.0f;

			_20 = fXZ - fWY;
			_21 = fYZ + fWX;
			_22 = 1 - ( fXX + fYY );
			_23 = 0.0f;
			
			_30 = 0.0f;
			_31 = 0.0f;
			_32 = 0.0f;
			_33 = 1.0f;
		}



		public static RHMatrix RotationQuaternion( RHQuaternion cQuat )
		{
			RHMatrix cThis = new RHMatrix();
			cThis.RotateQuaternion( cQuat );
			return cThis;
		}



		/// <summary>
		/// RotateZ first resets this to the yaw rotation, and then the pitch about X and the roll
		/// about Y are multiplied on the right. A row vector is therefore turned by yaw, then
		/// pitch, then roll, and any earlier contents are lost.
		/// </summary>
		public void RotateYawPitchRoll( float fYaw, float fPitch, float fRoll )
		{
			RHMatrix cPitch = RotationX( fPitch );
			RHMatrix cRoll = RotationY( fRoll );

			RotateZ( fYaw );
			Multiply( cPitch );
			Multiply( cRoll );
		}



		public static RHMatrix RotationYawPitchRoll( float fYaw, float fPitch, float fRoll )
		{
			RHMatrix cThis = new RHMatrix();
			cThis.RotateYawPitchRoll( fYaw, fPitch, fRoll );
			return cThis;
		}



		#endregion



		#region Methods - Inversion



		/// <summary>
		/// Replaces this with its transpose. The transpose is the inverse only when the 3x3 part is
		/// a pure rotation, the translation and the fourth column are zero, and _33 is 1.
		/// </summary>
		public void Invert()
		{
			RHMatrix cThis = this;
			Transpose( cThis );
		}



		/// <summary>
		/// Both static overloads return the transpose of cSource, and the same condition decides
		/// whether it is the inverse.
		/// </summary>
		public static RHMatrix Invert( RHMatrix cSource )
		{
			RHMatrix cInvsrtedMatrix = new RHMatrix();
			cInvsrtedMatrix.Transpose( cSource );
			return cInvsrtedMatrix;
		}



		public static RHMatrix Invert( ref float fDeterminant, RHMatrix cSource )
		{
			RHMatrix cInvertedMatrix = new RHMatrix();
			cInvertedMatrix.Transpose( cSource );
			return cInvertedMatrix;
		}



		/// <summary>
		/// cSource arrives as a copy, so writing this field by field cannot change values that are
		/// still to be read, even when cSource came from this.
		/// </summary>
		public void Transpose( RHMatrix cSource )
		{
			_00 = cSource._00;
			_01 = cSource._10;
			_02 = cSource._20;
			_03 = cSource._30;
			_10 = cSource._01;
			_11 = cSource._11;
			_12 = cSource._21;
			_13 = cSource._31;
			_20 = cSource._02;
			_21 = cSource._12;
			_22 = cSource._22;
			_23 = cSource._32;
			_30 = cSource._03;
			_31 = cSource._13;
			_32 = cSource._23;
			_33 = cSource._33;
		}



		public static RHMatrix TransposeMatrix( RHMatrix cSource )
		{
			RHMatrix cTransposedMatrix = new RHMatrix();
			cTransposedMatrix.Transpose( cSource );
			return cTransposedMatrix;
		}



		#endregion



		#region Methods - Converting



		/// <summary>
		/// Copies field _rc to M(r+1)(c+1) with no transpose. System.Numerics Matrix4x4 also treats
		/// vectors as rows and keeps translation in M41 to M43, so the layouts agree.
		/// </summary>
		public Matrix4x4 ToDXMatrix()
		{
			return new Matrix4x4()
			{
				M11 = _00,
				M12 = _01,
				M13 = _02,
				M14 = _03,
				M21 = _10,
				M22 = _11,
				M23 = _12,
				M24 = _13,
				M31 = _20,
				M32 = _21,
				M33 = _22,
				M34 = _23,
				M41 = _30,
				M42 = _31,
				M43 = _32,
				M44 = _33
			};
		}



		public static Matrix4x4 ToDXMatrix( RHMatrix cMatrix )
		{
			return cMatrix.ToDXMatrix();
		}



		#endregion



		#region LookAt



		/// <summary>
		/// Builds a view matrix from the forward direction cD, the right vector cR = cD x up and cU
		/// = cR x cD. Since cR and cD are unit and perpendicular, cU x cR works out to cD, so the
		/// second row holds the forward direction and the third row holds cU. The offsets
		/// -dot(axis, position) go in the fourth column (_03, _13, _23), with a last row of
		/// 0,0,0,1.
		/// </summary>
		public static RHMatrix LookAtRH( Vector3 cCameraPosition, Vector3 cCameraTarget, Vector3 cCameraUp )
		{
			// The target point itself is compared with the up vector, each component within 0.1.
			// When they match, the X axis becomes the up vector.
			if ( AreVectorsClose( cCameraTarget, cCameraUp, 0.1f ) )
				cCameraUp = new Vector3( 1.0f, 0.0f, 0.0f );

			Vector3 cD = MathUtils.NormalizeVector3( cCameraTarget - cCameraPosition );
			Vector3 cR = MathUtils.NormalizeVector3( Vector3.Cross( cD, cCameraUp ) );
			Vector3 cU = MathUtils.NormalizeVector3( Vector3.Cross( cR, cD ) );
			Vector3 cNewU = MathUtils.NormalizeVector3( Vector3.Cross( cU, cR ) );
			
			return new RHMatrix(
				cR.X, cR.Y, cR.Z, -Vector3.Dot( cR, cCameraPosition ),
				cNewU.X, cNewU.Y, cNewU.Z, -Vector3.Dot( cNewU, cCameraPosition ),
				cU.X, cU.Y, cU.Z, -Vector3.Dot( cU, cCameraPosition ),
				0.0f, 0.0f, 0.0f, 1.0f );
		}



		/// <summary>
		/// Uses strict bounds on each component, so with epsilon 0.1 a difference of exactly 0.1
		/// does not count as close.
		/// </summary>
		private static bool AreVectorsClose( Vector3 v1, Vector3 v2, float epsilon )
		{
			if ( ( ( v1.X < v2.X + epsilon ) && ( v1.X > v2.X - epsilon ) ) &&
				( ( v1.Y < v2.Y + epsilon ) && ( v1.Y > v2.Y - epsilon ) ) &&
				( ( v1.Z < v2.Z + epsilon ) && ( v1.Z > v2.Z - epsilon ) ) )
					return true;
			else
				return false;
		}



		#endregion



		#region Common Matricies



		/// <summary>
		/// Identity and Zero are mutable public static fields shared by every caller. Translation,
		/// Scaling and RotationAxis copy Identity, so any write to it changes what they produce.
		/// </summary>
		public static RHMatrix Identity = new RHMatrix(
			1.0f, 0.0f, 0.0f, 0.0f,
			0.0f, 1.0f, 0.0f, 0.0f,
			0.0f, 0.0f, 1.0f, 0.0f,
			0.0f, 0.0f, 0.0f, 1.0f );


		public static RHMatrix Zero = new RHMatrix(
			0.0f, 0.0f, 0.0f, 0.0f, 
			0.0f, 0.0f, 0.0f, 0.0f, 
			0.0f, 0.0f, 0.0f, 0.0f,
			0.0f, 0.0f, 0.0f, 0.0f );


		#endregion
	}
}
