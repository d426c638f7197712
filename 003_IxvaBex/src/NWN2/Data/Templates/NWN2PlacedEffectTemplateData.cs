/*
 * Holds a placed effect's resource and active flag, and stores them in a GFF struct. The effect
 * round-trips as a resref that is resolved back as an SEF resource. Active uses the key Active2
 * and loads as true when absent, though a new instance starts false.
 */
using System;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.Templates
{
    [Serializable]
    public class NWN2PlacedEffectTemplateData
    {
		public void SaveIntoGFFStruct( GFFStruct cStruct, bool bIsBlueprint )
        {
			cStruct.Fields.Add( GFFField.CreateGFFField("Effect", ResourceEntry.SafeResRef(Effect)) );
			cStruct.Fields.Add( GFFField.CreateGFFField("Active2", Active ? (byte)1 : (byte)0) );
        }

        public void LoadFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint)
        {
			this.Effect = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe("Effect"), ObleLorTypes.GetResourceType("SEF"));
			this.Active = cStruct.GetByteSafe("Active2", 1) != 0;
        }

        public IResourceEntry Effect;
        public bool Active;
    }
}
