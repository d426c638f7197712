/*
 * Holds a blueprint's comment and template resource reference, and copies both to and from a GFF
 * struct under the field names Comment and TemplateResRef.
 */
using System;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.Blueprints
{
	[Serializable]
	public class NWN2BlueprintData
	{
		public void SaveEverythingIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			cStruct.Fields.Add(GFFField.CreateGFFField("Comment", Comment));
			cStruct.Fields.Add(GFFField.CreateGFFField("TemplateResRef", TemplateResRef));
		}

		public void LoadEverythingFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			Comment = cStruct.GetStringSafe("Comment");
			TemplateResRef = cStruct.GetResRefSafe("TemplateResRef");
		}

		/// <summary>
		/// Both fields start non-null, so a new object saves an empty comment and an empty resref.
		/// </summary>
		public string Comment = String.Empty;
		public OEIResRef TemplateResRef = new OEIResRef();
	}
}
