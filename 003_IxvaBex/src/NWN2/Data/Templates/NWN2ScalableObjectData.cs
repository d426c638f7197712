/*
 * Keeps a model's per-axis scale and stores it as a ModelScale struct with x, y and z fields.
 * Loading changes Scale only when that field exists and is a struct; otherwise the current value,
 * which is 1,1,1 for a new instance, stays.
 */
using System;
using System.Numerics;
using DaltaVex.Utils;
using DaltaVex.IO.GFF;

namespace IxvaBex.NWN2.Data.Templates
{
    [Serializable]
    public class NWN2ScalableObjectData
    {
        public void LoadFromStruct(GFFStruct cStruct)
        {
            if (cStruct.Contains("ModelScale") && cStruct["ModelScale"].Type == GFFFieldType.GFFStruct)
            {
                Scale = (Vector3Ser)GFFStruct.GetVector3(cStruct.GetStructSafe("ModelScale"), "x", "y", "z");
            }
        }

        public void SaveIntoStruct(GFFStruct cStruct)
        {
            cStruct.Fields.Add(GFFField.CreateGFFField("ModelScale", GFFStruct.SaveVector3((Vector3)Scale, "x", "y", "z")));
        }

        public Vector3Ser Scale = new Vector3Ser(1.0f, 1.0f, 1.0f);
    }
}
