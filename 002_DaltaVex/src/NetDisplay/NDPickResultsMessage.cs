/*
 * Decodes a binary pick-results message. BinaryReader reads little-endian values: two ints (entry
 * count, then scene ID), then one record per entry holding an int object ID, a vector read by
 * CommonUtils.ReadVector3 and a float squared distance. Entry i fills index i of ObjectIDs,
 * HitLocations and DistancesSquared.
 */
using System.IO;

using DaltaVex.Utils;

namespace DaltaVex.NetDisplay
{
    public class NDPickResultsMessage
    {
        public int[] ObjectIDs;
        public float[] DistancesSquared;

        /// <summary>
        /// int.MinValue marks these as unset, but the constructor always overwrites both.
        /// </summary>
        public int Count = int.MinValue;
        public int SceneID = int.MinValue;

        public Vector3Collection HitLocations = new Vector3Collection();

        public NDPickResultsMessage(byte[] cMessage)
        {
            BinaryReader cReader = new BinaryReader(new MemoryStream(cMessage));

            Count = cReader.ReadInt32();
            SceneID = cReader.ReadInt32();

            ObjectIDs = new int[Count];
            DistancesSquared = new float[Count];

            for (int i = 0; i < Count; i++)
            {
                ObjectIDs[i] = cReader.ReadInt32();
                HitLocations.Add(CommonUtils.ReadVector3(cReader));
                DistancesSquared[i] = cReader.ReadSingle();
            }
        }
    }
}
