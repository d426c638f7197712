/*
 * Orders spell rules alphabetically by their displayed spell names.
 */
using System.Collections.Generic;
using DaltaVex.IO.TalkTable;

namespace IxvaBex.NWN2.UI.PropertyTabs
{
	class CompareSR : IComparer<SpellRules>
	{
		public int Compare(SpellRules x, SpellRules y)
		{
			// Both names come from the talk table by string reference and are tag-stripped before
			// the culture-sensitive string comparison.
			return NWN2CreatureSpecialAbilitiesPage.StripTags(TalkTable.Instance[(uint)x.Spell.GetSpellName()].String).CompareTo(NWN2CreatureSpellsPage.StripTags(TalkTable.Instance[(uint)y.Spell.GetSpellName()].String));
		}
	}
}
