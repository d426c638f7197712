/*
 * Save type codes numbered in sequence from 0x00 to 0x14. MAX at 0x15 is one past the last, and
 * ALL shares 0 with NONE.
 */
namespace IxvaBex.NWN2.Rules
{
	public enum SAVING_THROW_TYPE
	{
		/// <summary>
		/// The values are written in hex but are sequential, not single bits, so ORing them mixes
		/// types: MIND_SPELLS | POISON gives 0x03, which is DISEASE.
		/// </summary>
		SAVING_THROW_TYPE_NONE				    = 0x00,
		SAVING_THROW_TYPE_MIND_SPELLS		    = 0x01,
		SAVING_THROW_TYPE_POISON			    = 0x02,
		SAVING_THROW_TYPE_DISEASE			    = 0x03,
		SAVING_THROW_TYPE_FEAR				    = 0x04,
		SAVING_THROW_TYPE_SONIC				    = 0x05,
		SAVING_THROW_TYPE_ACID				    = 0x06,
		SAVING_THROW_TYPE_FIRE				    = 0x07,
		SAVING_THROW_TYPE_ELECTRICITY		    = 0x08,
		SAVING_THROW_TYPE_POSITIVE			    = 0x09,
		SAVING_THROW_TYPE_NEGATIVE			    = 0x0A,
		SAVING_THROW_TYPE_DEATH				    = 0x0B,
		SAVING_THROW_TYPE_COLD				    = 0x0C,
		SAVING_THROW_TYPE_DIVINE			    = 0x0D,
		SAVING_THROW_TYPE_TRAP				    = 0x0E,
		SAVING_THROW_TYPE_SPELL				    = 0x0F,
		SAVING_THROW_TYPE_GOOD				    = 0x10,
		SAVING_THROW_TYPE_EVIL				    = 0x11,
		SAVING_THROW_TYPE_LAW				    = 0x12,
		SAVING_THROW_TYPE_CHAOS				    = 0x13,
		SAVING_THROW_TYPE_PARALYSIS				= 0x14,
		SAVING_THROW_TYPE_MAX					= 0x15,
		SAVING_THROW_TYPE_ALL                   = 0
	}
}
