/*
 * MALE to OTHER are 0 to 3, and NUMBER_OF_GENDERS and NONE are both 4.
 */
namespace IxvaBex.NWN2.Rules
{
	public enum GENDER_TYPE
	{
		MALE,
		FEMALE,
		BOTH,
		OTHER,
		NUMBER_OF_GENDERS,
		NONE = NUMBER_OF_GENDERS
	}
}
