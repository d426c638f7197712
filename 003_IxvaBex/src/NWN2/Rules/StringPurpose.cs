/*
 * Six string purposes, numbered 0 to 5 in declared order.
 */
#region Using Directives


#endregion //Using Directives

namespace IxvaBex.NWN2.Rules
{
	public enum StringPurpose
	{
		General,
		FileName,
		DirName,
		Email,
		MasterServer,
		Undefined
	}
}
