/*
 * Saving throws numbered 1 to 3. NONE and ALL share 0, FIRST is 1, and MAX at 4 is one past WILL.
 */
namespace IxvaBex.NWN2.Rules
{
	public enum SAVING_THROW
	{
		SAVING_THROW_NONE						= 0,
		SAVING_THROW_FORTITUDE					= 1,
		SAVING_THROW_REFLEX						= 2,
		SAVING_THROW_WILL						= 3,
		SAVING_THROW_MAX						= 4,
		SAVING_THROW_ALL						= 0,
		SAVING_THROW_FIRST						= 1
	}
}
