/*
 * Tests for a 3D bounding box and a camera input receiver. The first checks that a box grows only
 * on the sides where a point lies outside it. The second checks that a receiver with no panel
 * keeps its focus point when its camera state is replaced.
 */
using System.Numerics;
using DaltaVex.TORMERENMath;
using DaltaVex.UI.Input;
using Xunit;

namespace DaltaVex.Tests
{
	public class MathTests
	{
		[Fact]
		public void BoxExpandedToPointsGrowsOnlyTowardsThem()
		{
			BoundingBox3 cBox = new BoundingBox3( Vector3.Zero, new Vector3( 10, 10, 10 ) );
			cBox.ExpandToInclude( new Vector3( 6, 7, 20 ) );
			cBox.ExpandToInclude( new Vector3( -5, 4, 12 ) );
			// Only x falls to -5 and only z rises to 20; y stays at 0 to 10 because 7 and 4 are
			// already inside it.
			Assert.Equal( new Vector3( -5, 0, 0 ), cBox.Min );
			Assert.Equal( new Vector3( 10, 10, 20 ), cBox.Max );
		}

		[Fact]
		public void CameraKeepsItsFocusWithoutAPanelAndWithAnotherReceiversState()
		{
			NWN1InputCameraReceiver cReceiver = new NWN1InputCameraReceiver();
			Assert.True( cReceiver.FocusOn( new Vector3( 1, 2, 3 ) ) );
			cReceiver.CameraState = new ModelViewerInputCameraReceiverState();
			Assert.Equal( new Vector3( 1, 2, 3 ), cReceiver.FocusPoint );
		}
	}
}
