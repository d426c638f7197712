using System.Numerics;

using DaltaVex.Utils;

namespace DaltaVex.NetDisplay
{
    /// <summary>
    /// A polygon display object: an ordered vertex list plus a flag saying whether the outline
    /// affects the walkmesh.
    /// </summary>
    public class NetDisplayPolygon : NetDisplayObject
    {
        private DaltaVex.Utils.Vector3Collection m_cVertexList = new DaltaVex.Utils.Vector3Collection();
        private bool          m_bIsAffectingWalkmesh = false;

        /// <summary>
        /// Get/Set m_cVertexList
        /// </summary>
        public DaltaVex.Utils.Vector3Collection VertexList
        {
            get { return m_cVertexList; }
            set { m_cVertexList = value; }
        }

        /// <summary>
        /// Get/Set m_bIsAffectingWalkmesh
        /// </summary>
        public bool IsAffectingWalkmesh
        {
            get { return m_bIsAffectingWalkmesh; }
            set { m_bIsAffectingWalkmesh = value; }
        }

        /// <summary>
        /// Get the number of vertices in this polygon
        /// </summary>
        public int VertexCount
        {
            get { return m_cVertexList.Count; }
        }

        /// <summary>
        /// A new vertex will be added to the polygon.
        /// </summary>
        /// <param name="NewVertex"></param>
        public void AddVertex(Vector3 NewVertex)
        {
            // Appends a separate copy of the vertex. Duplicates are not filtered, so VertexCount
            // grows by one on every call.
            m_cVertexList.Add(new Vector3(NewVertex.X, NewVertex.Y, NewVertex.Z));
        }

        /// <summary>
        /// Get the type of NetDisplayObject this class represents.
        /// </summary>
        /// <returns>The enumerated type</returns>
        public override NetDisplayType GetDisplayType()
        {
            return NetDisplayType.NETDISPLAY_TYPE_POLYGON;
        }
    }
}
