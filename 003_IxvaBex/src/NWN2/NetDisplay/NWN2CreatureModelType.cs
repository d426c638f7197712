/*
 * Three creature mesh layouts, numbered 0, 1 and 2 in declared order.
 */
namespace IxvaBex.NWN2.NetDisplay
{
	public enum NWN2CreatureModelType
	{
		SingleMesh,
		MultiMeshChunked,
		MultiMesh
	}
}
