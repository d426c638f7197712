/*
 * Indexes the six ability scores 0 to 5 with count and range markers, and gives numeric limits for
 * score values.
 */
namespace IxvaBex.NWN2.Rules
{
	public enum ATTRIBUTE
	{
		STRENGTH					    = 0,
		DEXTERITY,
		CONSTITUTION,
		INTELLIGENCE,
		WISDOM,
		CHARISMA,
		NUMBER_OF_ATTRIBUTES,

		/// <summary>
		/// FIRST shares 0 with STRENGTH, so looping from FIRST to LAST inclusive visits all six
		/// scores. INVALID_ATTRIBUTE is -1.
		/// </summary>
		INVALID_ATTRIBUTE               = -1,
		FIRST                           = 0,
		LAST                            = 5  // NUMBER_OF_ATTRIBUTES-1
	}

	public enum ATTRIBUTE_RANGE
	{
		/// <summary>
		/// ABSOLUTE_MAX and BASE_MAX are both 50, while the base minimum is 1 and the absolute
		/// minimum is 0.
		/// </summary>
		ATTRIBUTE_ABSOLUTE_MIN		    = 0,   
		ATTRIBUTE_ABSOLUTE_MAX		    = 50,
		ATTRIBUTE_STARTING_MIN		    = 3,
		ATTRIBUTE_STARTING_NORMAL	    = 8,
		ATTRIBUTE_STARTING_PRIMARY      = 11,
		ATTRIBUTE_BASE_MIN              = 1,
		ATTRIBUTE_BASE_MAX              = 50
	}
}
