
namespace IxvaBex.NWN2.Data.Instances
{
	/// <summary>
	/// The struct types (GFF struct IDs) that tag the instances' sub-structs in an area's files.
	/// </summary>
	public enum StructTypes : uint
	{
		/// <summary>
		/// A point of a trigger's outline in its Geometry list.
		/// </summary>
		TriggerPoint = 3
	}
}
