
/*
 * Holds one UV-scroll setting, initialised to 0, 0 and false. It is saved as a nested struct
 * labeled UVScroll, and on load that struct is fetched with GetStructSafe and read into the
 * existing OEIUVScrollSet.
 */
namespace IxvaBex.NWN2.Data.Templates
{
	[global::System.SerializableAttribute]
	internal class NWN2UVScrollableObjectData
	{
		public global::DaltaVex.Utils.OEIUVScrollSet UVScroll = new global::DaltaVex.Utils.OEIUVScrollSet(0f, 0f, false);

		public void SaveIntoGFFStruct(global::DaltaVex.IO.GFF.GFFStruct cStruct)
		{
			cStruct.Fields.Add(global::DaltaVex.IO.GFF.GFFField.CreateGFFField("UVScroll", (object)UVScroll.SaveToStruct()));
		}

		public void LoadFromGFFStruct(global::DaltaVex.IO.GFF.GFFStruct cStruct)
		{
			global::DaltaVex.IO.GFF.GFFStruct structSafe = cStruct.GetStructSafe("UVScroll");
			UVScroll.LoadFromStruct(structSafe);
		}
	}
}
