/*
 * Orders special-ability rules alphabetically by their displayed spell names.
 */
using System.Collections.Generic;
using DaltaVex.IO.TalkTable;

namespace IxvaBex.NWN2.UI.PropertyTabs
{
	class CompareSA : IComparer<SARules>
	{
		public int Compare(SARules x, SARules y)
		{
			// Each name is looked up in the talk table by its string reference and tag-stripped,
			// so markup does not affect the culture-sensitive order.
			return NWN2CreatureSpecialAbilitiesPage.StripTags(TalkTable.Instance[(uint)x.Spell.GetSpellName()].String).CompareTo(NWN2CreatureSpecialAbilitiesPage.StripTags(TalkTable.Instance[(uint)y.Spell.GetSpellName()].String));
		}
	}
}
