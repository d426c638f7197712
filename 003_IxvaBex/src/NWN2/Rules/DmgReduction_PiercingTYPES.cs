/*
 * Damage reduction types numbered 0 to 6, with DR_TYPE_MAX at 7, one past the last.
 */
namespace IxvaBex.NWN2.Rules
{
	public enum DmgReduction_PiercingTYPES
	{
		DR_TYPE_NONE        = 0,
		DR_TYPE_DMGTYPE,
		DR_TYPE_MAGICBONUS,
		DR_TYPE_EPIC,
		DR_TYPE_GMATERIAL,
		DR_TYPE_ALIGNMENT,
		DR_TYPE_NON_RANGED,
		DR_TYPE_MAX
	}
}
