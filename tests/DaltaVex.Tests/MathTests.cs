using System.Numerics;
using DaltaVex.TORMERENMath;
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
			Assert.Equal( new Vector3( -5, 0, 0 ), cBox.Min );
			Assert.Equal( new Vector3( 10, 10, 20 ), cBox.Max );
		}

	}
}
