/*
 * Pairs a name with an integer value; converting it to a string yields only the name, never the
 * value.
 */
namespace IxvaBex.NWN2.UI.PropertyTabs;

internal struct NWN2ArmorSetAppearanceTabArmorTypeTuple
{
	internal string Name;

	internal int Value;

	internal NWN2ArmorSetAppearanceTabArmorTypeTuple(string sName, int iValue)
	{
		Name = sName;
		Value = iValue;
	}

	public override string ToString()
	{
		return Name;
	}
}
