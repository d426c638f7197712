/*
 * Describes one armor piece as a variation byte (0 to 255), a tint set, a 2DA reference for its
 * visual type and a Mandatory flag. A piece can be copied from another piece and loaded from or
 * saved into a GFF struct.
 */
#region Using Directives

using System;
using System.ComponentModel;

using DaltaVex.IO.GFF;
using DaltaVex.IO.TwoDA;
using DaltaVex.Utils;


#endregion //Using Directives

namespace IxvaBex.NWN2.Data.Templates
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public interface INWN2ArmorPiece
	{
		Byte ArmorVariation
		{
			get;
			set;
		}

		OEITintSet BaseTint
		{
			get;
			set;
		}

		TwoDAReference ArmorVisualType
		{
			get;
			set;
		}

		Boolean Mandatory
		{
			get;
			set;
		}

		EventHandler<AppearanceChangeEventArgs> Changed
		{
			get;
			set;
		}

		void CopyArmorFrom(INWN2ArmorPiece cSet);
		void LoadFromStruct(GFFStruct cStruct);
		void SaveIntoStruct(GFFStruct cStruct);
	}
}
