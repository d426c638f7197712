/*
 * CV_CURRENT equals CV_0001 (1), and CV_INVALID is -1.
 */
#region Using Directives



#endregion //Using Directives

namespace IxvaBex.NWN2.Rules
{
	public enum NWN2_CreatureVersion
	{
		CV_0001							= 1,
		CV_INVALID						= -1,
		CV_CURRENT						= 1
	}
}
