/*
 * Event data holding a position before and after a change, plus a walkmesh-snap flag; Vector3
 * values convert implicitly into the Vector3Ser fields.
 */
using System;
using System.Numerics;
using DaltaVex.Utils;

namespace DaltaVex.TORMERENMath
{
	public class PositionChangedEventArgs : EventArgs
	{
		public Vector3Ser OldPosition = Vector3.Zero;
		public Vector3Ser NewPosition = Vector3.Zero;
		public bool SnapToWalkmesh = true;

		public PositionChangedEventArgs( Vector3 cOld, Vector3 cNew, bool bSnapToWalkmesh )
		{
			OldPosition = cOld;
			NewPosition = cNew;
			SnapToWalkmesh = bSnapToWalkmesh;
		}
	}
}
