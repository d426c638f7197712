/*
 * Holds a location-typed script variable: an area ID, a position kept as three floats, and an
 * orientation kept as a quaternion. CreateFromStruct turns the stored direction vector into a
 * quaternion. SaveToStruct turns the quaternion back into a direction by rotating the +Y axis, so
 * the GFF form holds a direction rather than a rotation.
 */
using System;
using System.ComponentModel;
using DaltaVex.IO.GFF;
using DaltaVex.TORMERENMath;
using System.Numerics;

namespace IxvaBex.NWN2.Data
{
	[Serializable]
	public class NWN2ScriptVarLocation
	{
		#region Public Properties

		public uint AreaID
		{
			get { return m_uiAreaID; }
			set { m_uiAreaID = value; }
		}


		[ReadOnly(true)]
		public RHQuaternion Orientation
		{
			get { return m_cOrientation; }
			set { m_cOrientation = value; }
		}

		public Vector3 Position
		{
			// A new Vector3 is built on every read, so changing a component of the returned value
			// leaves the stored position unchanged; assign a whole vector instead.
			get { return new Vector3( m_fPositionX, m_fPositionY, m_fPositionZ ); }
			set { m_fPositionX = value.X; m_fPositionY = value.Y; m_fPositionZ = value.Z; }
		}

		#endregion

		#region Public Methods

		public static NWN2ScriptVarLocation CreateFromStruct(GFFStruct cStruct)
		{
			NWN2ScriptVarLocation cLocation = new NWN2ScriptVarLocation();	
			// Each read passes 0 as the fallback, so a missing field loads as 0.
			cLocation.m_uiAreaID = cStruct.GetDwordSafe("Area", 0);

			float fOrientationX = cStruct.GetFloatSafe("OrientationX", 0);
			float fOrientationY = cStruct.GetFloatSafe("OrientationY", 0);
			float fOrientationZ = cStruct.GetFloatSafe("OrientationZ", 0);

			Vector3 cInitialDirection = new Vector3(fOrientationX, fOrientationY, fOrientationZ);
			
			cLocation.m_fPositionX = cStruct.GetFloatSafe("PositionX", 0);
			cLocation.m_fPositionY = cStruct.GetFloatSafe("PositionY", 0);
			cLocation.m_fPositionZ = cStruct.GetFloatSafe("PositionZ", 0);

			// A zero direction gives LookAtRH no heading, so the orientation is left at its
			// Identity default.
			if (cInitialDirection != Vector3.Zero)
			{	
				// Looks from the origin toward the stored direction with +Z as up, then converts
				// that view matrix into a quaternion.
				cLocation.m_cOrientation = RHQuaternion.RotationMatrix(RHMatrix.LookAtRH(Vector3.Zero, cInitialDirection, new Vector3(0.0f, 0.0f, 1.0f)));
			}

			return cLocation;
		}
		
		public GFFStruct SaveToStruct()
		{
			GFFStruct cStruct = new GFFStruct();
			// +Y is the reference axis; with the Identity orientation this writes OrientationX/Y/Z
			// as 0, 1, 0.
			Vector3 cInitialDirection = new Vector3( 0.0f, 1.0f, 0.0f );
			cInitialDirection = RHMatrix.RotationQuaternion( Orientation ).TransformCoordinate( cInitialDirection );

			cStruct.Fields.Add( GFFField.CreateGFFField( "Area", this.AreaID ) );	

			cStruct.Fields.Add( GFFField.CreateGFFField( "OrientationX", cInitialDirection.X ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "OrientationY", cInitialDirection.Y ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "OrientationZ", cInitialDirection.Z ) );

			cStruct.Fields.Add( GFFField.CreateGFFField( "PositionX", Position.X ) );	
			cStruct.Fields.Add( GFFField.CreateGFFField( "PositionY", Position.Y ) );	
			cStruct.Fields.Add( GFFField.CreateGFFField( "PositionZ", Position.Z ) );	

			return cStruct;
		}

		#endregion

		private uint m_uiAreaID;
		private float m_fPositionX;
		private float m_fPositionY;
		private float m_fPositionZ;
		private RHQuaternion m_cOrientation = RHQuaternion.Identity;
	}
}
