/*
 * Declares a public class whose only member is an empty parameterless constructor, so it holds no
 * state.
 */
namespace IxvaBex.NWN2.UI.PropertyTabs;

public class NWN2BehaviorPropertyTab
{
	public NWN2BehaviorPropertyTab()
	{
	}
}
