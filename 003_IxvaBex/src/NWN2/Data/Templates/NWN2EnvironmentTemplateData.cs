/*
 * Holds the environment-specific appearance row and the cast and receive shadow settings. It
 * writes them to a GFF struct as three fields and reads them back. Loading passes default values
 * to the Safe getters: 0 for the row and 1 for each shadow byte.
 */
using DaltaVex.IO.GFF;
using DaltaVex.IO.TwoDA;

namespace IxvaBex.NWN2.Data.Templates
{
	[global::System.Serializable]
	public class NWN2EnvironmentTemplateData
	{
		public void SaveIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			cStruct.Fields.Add(GFFField.CreateGFFField("Appearance", this.Appearance.Row));
			// Both shadow enums are stored as single bytes and cast back on load.
			cStruct.Fields.Add(GFFField.CreateGFFField("EnvCastsShadow", (byte)this.m_bCastsShadow));
			cStruct.Fields.Add(GFFField.CreateGFFField("EnvRcvShadow", (byte)this.m_bReceivesShadow));
		}
		
		public void LoadFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
		{
			this.Appearance.Row = cStruct.GetIntSafe("Appearance", 0);
			byte value = cStruct.GetByteSafe("EnvCastsShadow", 1);
			this.m_bCastsShadow = (NWN2_SHADOW_CAST)value;
			value = cStruct.GetByteSafe("EnvRcvShadow", 1);
			this.m_bReceivesShadow = (NWN2_SHADOW_RECEIVE)value;
		}
		
		
		/// <summary>
		/// Only the Row of this "placeables" 2DA reference is saved and loaded.
		/// </summary>
		public TwoDAReference Appearance = new TwoDAReference("placeables", "StrRef", true);
		
		public NWN2_SHADOW_CAST m_bCastsShadow = NWN2_SHADOW_CAST.CAST_ANY;

		public NWN2_SHADOW_RECEIVE m_bReceivesShadow = NWN2_SHADOW_RECEIVE.RECEIVE_ANY;
	}
}
