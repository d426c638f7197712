/*
 * Feat categories numbered 0 to 14 in hex, with MAX at 0x0F (15), one past TEAMWORK.
 */
namespace IxvaBex.NWN2.Rules
{
	public enum FEAT_CATEGORY
	{
		// This enum must match the FeatCategory 2da
		FEAT_CATEGORY_MISC					= 0x00,
		FEAT_CATEGORY_GENERAL				= 0x01,
		FEAT_CATEGORY_PROFICIENCY			= 0x02,
		FEAT_CATEGORY_SPELLCASTING			= 0x03,
		FEAT_CATEGORY_METAMAGIC				= 0x04,
		FEAT_CATEGORY_ITEMCREATION			= 0x05,
		FEAT_CATEGORY_DIVINE				= 0x06,
		FEAT_CATEGORY_SKILLNSAVE			= 0x07,
		FEAT_CATEGORY_HISTORY               = 0x08,
		FEAT_CATEGORY_BACKGROUND            = 0x09,
		FEAT_CATEGORY_RACIALABILITY         = 0x0A,
		FEAT_CATEGORY_CLASSABILITY          = 0x0B,
		FEAT_CATEGORY_EPIC                  = 0x0C,
		FEAT_CATEGORY_HERITAGE              = 0x0D,
		FEAT_CATEGORY_TEAMWORK              = 0x0E,
		FEAT_CATEGORY_MAX                   = 0x0F,
		/// <summary>
		/// Both invalid names share -1, so Enum.ToString may return either one. FIRST_DISPLAYED is
		/// 1, the same value as GENERAL, which leaves MISC at 0 below it.
		/// </summary>
		FEAT_CATEGORY_INVALID				= -1,
		INVALID_FEAT_CATEGORY				= -1,
		FEAT_CATEGORY_FIRST_DISPLAYED		= 1
	}
}
