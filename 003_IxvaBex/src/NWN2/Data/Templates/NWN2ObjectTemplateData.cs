/*
 * Holds the name, description, tag, script variables and classification shared by object
 * templates, and copies them to and from a GFF struct; the caller supplies the name field's label,
 * while the other four labels are fixed.
 */
using System;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;
namespace IxvaBex.NWN2.Data.Templates
{
    [Serializable]
    public class NWN2ObjectTemplateData
    {
        /// <summary>
        /// Appends one field per member in a fixed order without replacing anything, so the struct
        /// should not already hold these labels.
        /// </summary>
        public void SaveIntoGFFStruct(GFFStruct cStruct, bool bIsBlueprint, string sNameLabel)
        {
            cStruct.Fields.Add(GFFField.CreateGFFField(sNameLabel, this.LocalizedName));

            cStruct.Fields.Add(GFFField.CreateGFFField("Description", this.LocalizedDescription));

            cStruct.Fields.Add(GFFField.CreateGFFField("Tag", this.Tag));

            cStruct.Fields.Add(GFFField.CreateGFFField("VarTable", this.Variables.SaveToGFFList()));

            cStruct.Fields.Add(GFFField.CreateGFFField("Classification", this.Classification));
        }

        public void LoadFromGFFStruct(GFFStruct cStruct, bool bIsBlueprint, ushort usResourceType, string sNameLabel)
        {
            // Each read uses the label the save method writes, so sNameLabel must match the one
            // used when saving.
            this.LocalizedName = cStruct.GetExoLocStringSafe(sNameLabel);

            this.LocalizedDescription = cStruct.GetExoLocStringSafe("Description");

            this.Tag = cStruct.GetStringSafe("Tag");

            GFFList Variables = cStruct.GetListSafe("VarTable");
            // The list is loaded into the table this instance already holds rather than replacing
            // it.
            this.Variables.LoadFromGFFList(Variables);

            this.Classification = cStruct.GetStringSafe("Classification");
        }


        public OEIExoLocString LocalizedName = new OEIExoLocString();

        public OEIExoLocString LocalizedDescription = new OEIExoLocString();

        public string Tag = String.Empty;

        public NWN2ScriptVarTable Variables = new NWN2ScriptVarTable();

        public string Classification = String.Empty;
    }
}
