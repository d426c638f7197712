/*
 * Holds a row number paired with its CNWSpell.
 */
using IxvaBex.NWN2.Rules;

namespace IxvaBex.NWN2.UI.PropertyTabs
{
	internal class SARules
	{
		public int Row;
		public CNWSpell Spell;

		public SARules(){}
	}
}
