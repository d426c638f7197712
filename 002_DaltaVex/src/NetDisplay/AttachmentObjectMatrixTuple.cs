/*
 * Bundles a NetDisplayObject with an RHMatrix into one value type, and the constructor only stores
 * the two arguments.
 */
using DaltaVex.TORMERENMath;

namespace DaltaVex.NetDisplay
{
	public struct AttachmentObjectMatrixTuple
	{
		public NetDisplayObject AttachmentObject;
		public RHMatrix AttachmentMatrix;

		public AttachmentObjectMatrixTuple( NetDisplayObject cObject, RHMatrix cMatrix )
		{
			AttachmentObject = cObject;
			AttachmentMatrix = cMatrix;
		}
	}
}
