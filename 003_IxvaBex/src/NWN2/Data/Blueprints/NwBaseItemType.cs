
namespace IxvaBex.NWN2.Data.Blueprints
{
	/// <summary>
	/// The store panels that goods are sorted into, numbered as baseitems.2da's StorePanel column.
	/// </summary>
	public enum NwBaseItemType
	{
		Armor = 0,
		Weapon = 1,
		Magic = 2,
		Ring = 3,
		MiscItem = 4,
		NumItemTypes = 5
	}
}
