/*
 * Models an axis-aligned 3D box as a Min and a Max corner, with X running from Left to Right, Y
 * from Bottom to Top and Z from Front to Back. The six face setters keep each Min component at or
 * below its Max. The constructor and the Min and Max setters store values as given.
 * ExpandToInclude builds on ContainsPoint and on those face setters, and Slide moves both corners
 * by the same offset so the size is kept.
 */
using System.Numerics;

namespace DaltaVex.TORMERENMath
{
	public struct BoundingBox3
	{
		private Vector3 m_cMin;
		private Vector3 m_cMax;

		public Vector3 Min
		{
			get { return m_cMin; }
			set { m_cMin = value; }
		}

		public Vector3 Max
		{
			get { return m_cMax; }
			set { m_cMax = value; }
		}

		public float Left
		{
			get { return m_cMin.X; }
			// When the new left lies past the right face, the old right becomes the left and the
			// value becomes the right. With X from 0 to 5, setting Left = 8 gives X from 5 to 8.
			set
			{
				if ( value <= m_cMax.X )
					m_cMin.X = value;
				else
				{
					m_cMin.X = m_cMax.X;
					m_cMax.X = value;
				}
			}
		}

		public float Right
		{
			get { return m_cMax.X; }
			// This mirrors Left: with X from 0 to 5, setting Right = -2 gives X from -2 to 0.
			// Front, Back, Top and Bottom follow the same pattern on Z and Y.
			set
			{
				if ( value >= m_cMin.X )
					m_cMax.X = value;
				else
				{
					m_cMax.X = m_cMin.X;
					m_cMin.X = value;
				}
			}
		}

		public float Front
		{
			get { return m_cMin.Z; }
			set
			{
				if ( value <= m_cMax.Z )
					m_cMin.Z = value;
				else
				{
					m_cMin.Z = m_cMax.Z;
					m_cMax.Z = value;
				}
			}
		}

		public float Back
		{
			get { return m_cMax.Z; }
			set
			{
				if ( value >= m_cMin.Z )
					m_cMax.Z = value;
				else
				{
					m_cMax.Z = m_cMin.Z;
					m_cMin.Z = value;
				}
			}
		}

		public float Top
		{
			get { return m_cMax.Y; }
			set
			{
				if ( value >= m_cMin.Y )
					m_cMax.Y = value;
				else
				{
					m_cMax.Y = m_cMin.Y;
					m_cMin.Y = value;
				}
			}
		}

		public float Bottom
		{
			get { return m_cMin.Y; }
			set
			{
				if ( value <= m_cMax.Y )
					m_cMin.Y = value;
				else
				{
					m_cMin.Y = m_cMax.Y;
					m_cMax.Y = value;
				}
			}
		}

		/// <summary>
		/// Length, Width and Height are plain Max minus Min along X, Z and Y, so a box built with a
		/// Min above its Max reports a negative size.
		/// </summary>
		public float Length
		{
			get { return m_cMax.X - m_cMin.X; }
		}

		public float Width
		{
			get { return m_cMax.Z - m_cMin.Z; }
		}

		public float Height
		{
			get { return m_cMax.Y - m_cMin.Y; }
		}

		public BoundingBox3( Vector3 cMin, Vector3 cMax )
		{
			m_cMin = cMin;
			m_cMax = cMax;
		}

		public void Slide( Vector3 cPoint )
		{
			m_cMin += cPoint;
			m_cMax += cPoint;
		}

		public bool ContainsPoint( Vector3 cPoint )
		{
			// All six tests are inclusive, so a point lying on a face counts as inside.
			if ( ( cPoint.X >= m_cMin.X ) && ( cPoint.X <= m_cMax.X ) &&
				( cPoint.Y >= m_cMin.Y ) && ( cPoint.Y <= m_cMax.Y ) &&
				( cPoint.Z >= m_cMin.Z ) && ( cPoint.Z <= m_cMax.Z ) )
				return true;
			else
				return false;
		}

		/// <summary>
		/// Nothing changes when the point is already inside. Otherwise, on every axis, the face
		/// nearer to the point moves out to the point's coordinate when the point lies beyond it,
		/// and a tie goes to the max face.
		/// </summary>
		public void ExpandToInclude( Vector3 cPoint )
		{
			if ( !( ContainsPoint( cPoint ) ) )
			{
				float xNegativeDistance = System.Math.Abs( cPoint.X - Min.X );
				float xPositiveDistance = System.Math.Abs( cPoint.X - Max.X );
				float yNegativeDistance = System.Math.Abs( cPoint.Y - Min.Y );
				float yPositiveDistance = System.Math.Abs( cPoint.Y - Max.Y );
				float zNegativeDistance = System.Math.Abs( cPoint.Z - Min.Z );
				float zPositiveDistance = System.Math.Abs( cPoint.Z - Max.Z );

				// Example: for the box (0,0,0)-(5,5,5) and the point (10,1,1), the X distances are
				// 10 and 5, so Right becomes 10. The Y distances are 1 and 4, so Bottom becomes
				// Min(0, 1) and stays 0.
				if ( xNegativeDistance < xPositiveDistance )
					Left = System.Math.Min( Left, cPoint.X );
				else
					Right = System.Math.Max( Right, cPoint.X );

				if ( yNegativeDistance < yPositiveDistance )
					Bottom = System.Math.Min( Bottom, cPoint.Y );
				else
					Top = System.Math.Max( Top, cPoint.Y );

				if ( zNegativeDistance < zPositiveDistance )
					Front = System.Math.Min( Front, cPoint.Z );
				else
					Back = System.Math.Max( Back, cPoint.Z );
			}
		}

		public bool Contains( BoundingBox3 cBox )
		{
			// The tests are inclusive here too, so a box equal to this one is contained.
			if ( ( cBox.Min.X >= Min.X ) && ( cBox.Min.Y >= Min.Y ) && ( cBox.Min.Z >= Min.Z ) &&
				( cBox.Max.X <= Max.X ) && ( cBox.Max.Y <= Max.Y ) && ( cBox.Max.Z <= Max.Z ) )
				return true;
			else
				return false;
		}
	}
}
