/*
 * Holds one static helper that scales a Vector3 to unit length and snaps near-unit axis vectors to
 * the exact axes.
 */
using System.Numerics;

namespace DaltaVex.TORMERENMath
{
	public abstract class MathUtils
	{
		public static Vector3 NormalizeVector3( Vector3 cInput )
		{
			float fLength = cInput.Length();

			// A length within 0.0001 of 1 skips the scaling. A zero vector gives an infinite
			// factor and NaN components.
			if ( ( fLength >= ( 1.0f - 0.0001f ) ) && ( fLength <= ( 1.0f + 0.0001f ) ) )
			{
				if ( ( cInput.X >= ( 1.0f - 0.0001f ) ) && ( cInput.X <= ( 1.0f + 0.0001f ) ) )
				{
					cInput = new Vector3( 1.0f, 0.0f, 0.0f );
				}
				else if ( ( cInput.Y >= ( 1.0f - 0.0001f ) ) && ( cInput.Y <= ( 1.0f + 0.0001f ) ) )
				{
					cInput = new Vector3( 0.0f, 1.0f, 0.0f );
				}
				else if ( ( cInput.Z >= ( 1.0f - 0.0001f ) ) && ( cInput.Z <= ( 1.0f + 0.0001f ) ) )
				{
					cInput = new Vector3( 0.0f, 0.0f, 1.0f );
				}

				return cInput;
			}

			float fFactor = 1.0f / fLength;
			return cInput * fFactor;
		}	
	}
}
