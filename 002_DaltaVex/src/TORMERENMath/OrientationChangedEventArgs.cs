/*
 * Event data holding an orientation before and after a change; both fields start as the identity
 * quaternion.
 */
using System;

namespace DaltaVex.TORMERENMath
{
	public class OrientationChangedEventArgs : EventArgs
	{
		public RHQuaternion OldOrientation = RHQuaternion.Identity;
		public RHQuaternion NewOrientation = RHQuaternion.Identity;

		public OrientationChangedEventArgs( RHQuaternion cOld, RHQuaternion cNew )
		{
			OldOrientation = cOld;
			NewOrientation = cNew;
		}
	}
}
