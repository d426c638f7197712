/*
 * Holds a three-color tint set, white by default, and saves it to or loads it from a nested GFF
 * struct field named Tintable.
 */
using System;
using System.Drawing;

using DaltaVex.IO.GFF;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.Templates
{
	[Serializable()]
	public class NWN2TintableObjectData
	{
		public OEITintSet Tint = new OEITintSet(Color.White, Color.White, Color.White);

		public void SaveIntoGFFStruct(GFFStruct cStruct)
		{
			cStruct.Fields.Add(GFFField.CreateGFFField("Tintable", Tint.SaveToStruct()));
		}

		public void LoadFromGFFStruct(GFFStruct cStruct)
		{
			GFFStruct cTintStruct = cStruct.GetStructSafe("Tintable");
			Tint.LoadFromStruct(cTintStruct);
		}
	}
}
