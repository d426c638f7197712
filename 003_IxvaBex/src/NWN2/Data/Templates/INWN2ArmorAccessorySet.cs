/*
 * Describes a full armor outfit: a chest piece that carries accessories, plus helm, boots, gloves,
 * belt and cloak, each paired with a Boolean presence flag. It also has a read-only base tint, a
 * change handler and a call that copies a whole set.
 */
#region Using Directives

using System;

using DaltaVex.Utils;

#endregion

namespace IxvaBex.NWN2.Data.Templates
{
	public interface INWN2ArmorAccessorySet
	{
		INWN2ArmorPieceWithAccessories Chest
		{
			get;
			set;
		}

		Boolean HasHelm
		{
			get;
			set;
		}

		INWN2ArmorPiece Helm
		{
			get;
			set;
		}

		Boolean HasBoots
		{
			get;
			set;
		}

		INWN2ArmorPiece Boots
		{
			get;
			set;
		}

		Boolean HasGloves
		{
			get;
			set;
		}

		INWN2ArmorPiece Gloves
		{
			get;
			set;
		}

		Boolean HasBelt
		{
			get;
			set;
		}

		INWN2ArmorPiece Belt
		{
			get;
			set;
		}

		Boolean HasCloak
		{
			get;
			set;
		}

		INWN2ArmorPiece Cloak
		{
			get;
			set;
		}

		OEITintSet BaseTint
		{
			get;
		}

		/// <summary>
		/// A settable delegate property rather than an event, so callers read, combine and assign
		/// the handler through get and set themselves.
		/// </summary>
		EventHandler<AppearanceChangeEventArgs> Changed
		{
			get;
			set;
		}

		void CopyArmorFrom(INWN2ArmorAccessorySet cSet);
	}
}
