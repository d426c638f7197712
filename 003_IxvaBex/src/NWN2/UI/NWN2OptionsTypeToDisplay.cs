/*
 * Options pages numbered 0 to 8 in declared order, with None first at 0.
 */
#region Using Directives


#endregion //Using Directives

namespace IxvaBex.NWN2.UI
{
	public enum NWN2OptionsTypeToDisplay
	{
		None,
		General,
		Graphics,
		Windows,
		Conversation,
		Journal,
		Script,
		Plugins,
		VersionControl,
	}
}
