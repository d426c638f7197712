/*
 * Describes one model packet: four texture map names, default diffuse and specular material terms,
 * flags, and vertex and face counts, with a bounding box computed on request.
 */
using System.Numerics;

namespace DaltaVex.IO.MDB
{
    public interface IMDBModelPacket
    {
        /***************************************************************
         * Texture Maps
         **************************************************************/
        string TextureName { get; set; }
        string NormalMapName { get; set; }
        string TintMapName { get; set; }
        string GlowMapName { get; set; }
        /***************************************************************
         * Default Material Params
         **************************************************************/
        Vector3 DiffuseColor { get; set; }
        Vector3 SpecularColor { get; set; }
        float SpecularValue { get; set; }
        float SpecularPower { get; set; }
        /***************************************************************
         * Other Stuff
         **************************************************************/
        uint Flags { get; set; }
        int VertexCount { get; set; }
        int FaceCount { get; set; }
        /// <summary>
        /// Returns both corners through out Vector3 parameters, which C# requires to be assigned
        /// before any normal return, so one call yields the minimum and the maximum.
        /// </summary>
        void CalculateBoundingBox(out Vector3 cMin, out Vector3 cMax);
    }
}
