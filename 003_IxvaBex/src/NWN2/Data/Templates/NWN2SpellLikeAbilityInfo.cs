/*
 * Holds one spell-like ability as a row reference into the "spells" table plus a byte of casting
 * flags, kept both as the packed SpellFlags value and as three booleans shown in the property
 * grid. Setting any of the three booleans rebuilds the packed value through UpdateFlags.
 * LoadFromStruct reads the row and byte from a GFF struct and then unpacks the booleans, while
 * SaveToStruct writes only the row and the packed byte. Equality compares the spell reference and
 * the packed flags.
 */
using System;
using DaltaVex.IO.TwoDA;
using System.ComponentModel;
using DaltaVex.IO.GFF;
using OEILocalization;

namespace IxvaBex.NWN2.Data.Templates
{
	/// <summary>
	/// A spell-like ability entry with its casting flags.
	/// </summary>
	[Serializable]
	public abstract class NWN2SpellLikeAbilityInfo
	{
		private TwoDAReference m_cSpell = new TwoDAReference(
			 "spells",
			 "Name",
			 true);
		/// <summary>
		/// Starts as Readied only, which matches the boolean defaults below (Readied true, the
		/// other two false), so a new entry begins with both forms agreeing.
		/// </summary>
		private NWN2SpellFlags m_cSpellFlags = NWN2SpellFlags.Readied;
		bool m_bFlagReadied = true;
		bool m_bFlagSpontaneous = false;
		bool m_bFlagUnlimited = false;

		[Browsable(false)]
		public TwoDAReference Spell
		{
			get
			{
				return m_cSpell;
			}
			set
			{
				m_cSpell = value;
			}
		}
		[Browsable(false)]
		public NWN2SpellFlags SpellFlags
		{
			get
			{
				return m_cSpellFlags;
			}
			set
			{
				m_cSpellFlags = value;
			}
		}

		/// <summary>
		/// Whether the spell is ready to cast.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "SpellFlags")]
		public bool Readied
		{
			get
			{
				return m_bFlagReadied;
			}
			set
			{
				m_bFlagReadied = value;
				// Each boolean setter rebuilds the whole byte from all three fields, so the order
				// in which flags are changed does not matter.
				UpdateFlags();
			}
		}
		/// <summary>
		/// Whether this magic can be cast spontaneously.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "SpellFlags")]
		public bool Spontaneous
		{
			get
			{
				return m_bFlagSpontaneous;
			}
			set
			{
				m_bFlagSpontaneous = value;
				UpdateFlags();
			}
		}
		/// <summary>
		/// Whether this magic can be cast without limit.
		/// </summary>
		[OEICategory(typeof(IxvaBexResourceDummy), "SpellFlags")]
		public bool Unlimited
		{
			get
			{
				return m_bFlagUnlimited;
			}
			set
			{
				m_bFlagUnlimited = value;
				UpdateFlags();
			}
		}

		public override bool Equals(object obj)
		{
			NWN2SpellLikeAbilityInfo cOtherSpellLikeAbilityInfo = obj as NWN2SpellLikeAbilityInfo;

			if (cOtherSpellLikeAbilityInfo == null)
				return false;
			if (!Spell.Equals(cOtherSpellLikeAbilityInfo.Spell))
				return false;
			if (!SpellFlags.Equals(cOtherSpellLikeAbilityInfo.SpellFlags))
				return false;

			return true;
		}
		public override int GetHashCode()
		{
			// Only the flags feed the hash; two entries that are equal under Equals share flags
			// and so share a hash, while different spells with the same flags simply collide.
			return SpellFlags.GetHashCode();
		}

		internal void LoadFromStruct(GFFStruct cStruct)
		{
			// A missing "Spell" field gives row 0, and a missing "SpellFlags" field falls back to
			// Readied alone.
			Spell.RowWORD = cStruct.GetWordSafe("Spell", 0);
			SpellFlags = (NWN2SpellFlags)cStruct.GetByteSafe("SpellFlags", (byte)NWN2SpellFlags.Readied);

			// The bits are unpacked straight into the fields rather than through the property
			// setters, so UpdateFlags does not run and any other bits in the loaded byte stay in
			// SpellFlags; for example Readied|Spontaneous gives true, true, false.
			if ((SpellFlags & NWN2SpellFlags.Readied) == NWN2SpellFlags.Readied)
				this.m_bFlagReadied = true;
			else
				this.m_bFlagReadied = false;

			if ((SpellFlags & NWN2SpellFlags.Spontaneous) == NWN2SpellFlags.Spontaneous)
				this.m_bFlagSpontaneous = true;
			else
				this.m_bFlagSpontaneous = false;

			if ((SpellFlags & NWN2SpellFlags.Unlimited) == NWN2SpellFlags.Unlimited)
				this.m_bFlagUnlimited = true;
			else
				this.m_bFlagUnlimited = false;
		}

		internal void SaveToStruct(GFFStruct cStruct)
		{
			cStruct.Fields.Add(GFFField.CreateGFFField("Spell", (Spell.RowWORD)));
			cStruct.Fields.Add(GFFField.CreateGFFField("SpellFlags", (byte)SpellFlags));
		}

		private void UpdateFlags()
		{
			// Starting from None lets a cleared boolean drop its bit; with Readied and Unlimited
			// true and Spontaneous false the result is Readied|Unlimited.
			this.SpellFlags = NWN2SpellFlags.None;
			
			if (m_bFlagReadied)
				this.SpellFlags |= NWN2SpellFlags.Readied;
			if (m_bFlagSpontaneous)
				this.SpellFlags |= NWN2SpellFlags.Spontaneous;
			if (m_bFlagUnlimited)
				this.SpellFlags |= NWN2SpellFlags.Unlimited;
		}
	}
}
