/*
 * Three die roll modes: 0 normal, 1 minimum and 2 maximum.
 */
namespace IxvaBex.NWN2.Rules
{
	public enum DIE_ROLL_MODE
	{
		DIE_ROLL_MODE_NORMAL					= 0,
		DIE_ROLL_MODE_MIN						= 1,
		DIE_ROLL_MODE_MAX						= 2
	}
}
