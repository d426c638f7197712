/*
 * Extends spell info with a spell ID, level and name, and is marked serializable so instances can
 * go through runtime serialization.
 */
using IxvaBex.NWN2.Data.Templates;
using System;
using System.ComponentModel;

namespace IxvaBex.NWN2.UI.PropertyTabs
{
	[Serializable()]
	class KnownSpell : NWN2SpellInfo
	{
		private int m_iSpellID;
		private int m_iSpellLevel;
		private string m_sSpellName;

		/// <summary>
		/// Browsable(false) hides this property and the next two from a property grid.
		/// </summary>
		[Browsable(false)]
		public int SpellID
		{
			get { return m_iSpellID; }
			set { m_iSpellID = value; }
		}

		[Browsable(false)]
		public int SpellLevel
		{
			get { return m_iSpellLevel; }
			set { m_iSpellLevel = value; }
		}

		[Browsable(false)]
		public string SpellName
		{
			get { return m_sSpellName; }
			set { m_sSpellName = value; }
		}

	}
}
