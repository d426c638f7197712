using System;
using DaltaVex.IO.GFF;

namespace IxvaBex.NWN2.Data.Templates
{
	/// <summary>
	/// This class stores all the data in an usc file.
	/// </summary>
	[Serializable]
	public class NWN2StaticCameraTemplateData
	{
		public float FOV;

		public void SaveIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			cStruct.Fields.Add(GFFField.CreateGFFField("FOV", FOV));
		}

		public void LoadFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			// A missing FOV field loads as 0.
			FOV = cStruct.GetFloatSafe("FOV", 0.0f);
		}

		public NWN2StaticCameraTemplateData()
		{
		}
	}
}
