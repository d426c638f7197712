
using IxvaBex.NWN2.Data;
using IxvaBex.NWN2.Data.Instances;
using IxvaBex.NWN2.Data.TypedCollections;

namespace IxvaBex.NWN2.Groups
{
	/// <summary>
	/// A named set of situated instances of one area that are moved together.
	/// </summary>
	public interface INWN2Group
	{
		string Name { get; set; }
		NWN2GameArea Area { get; set; }
		NWN2InstanceCollection GroupCollection { get; }
		void AddObjectToGroup(INWN2Instance cInstance);
		void RemoveObjectFromGroup(INWN2Instance cInstance);
	}
}
