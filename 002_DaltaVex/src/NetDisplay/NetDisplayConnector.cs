/*
 * A display object that only holds references to two other display objects and an arrowhead flag.
 * It sends nothing to the renderer itself and reports the connector display type. Browsable(false)
 * keeps all three properties out of property grids, so they can be set only from code.
 */
using System.Windows.Forms;
using System.ComponentModel;

using DaltaVex.Utils;
using DaltaVex.IO;
using DaltaVex.UI;

namespace DaltaVex.NetDisplay
{
    /// <summary>
    /// An object that connects two existing netdisplay objects
    /// </summary>
    public class NetDisplayConnector : NetDisplayObject
    {
        [Browsable(false)]
        public NetDisplayObject FirstObject { get { return m_cFirstObject; } set { m_cFirstObject = value; } }
        [Browsable(false)]
        public NetDisplayObject SecondObject { get { return m_cSecondObject; } set { m_cSecondObject = value; } }

        [Browsable(false)]
        public bool DrawArrowhead { get { return m_bDrawArrowhead; } set { m_bDrawArrowhead = value; } }

        public override NetDisplayType GetDisplayType()
        {
            return NetDisplayType.NETDISPLAY_TYPE_CONNECTOR;
        }

        /// <summary>
        /// Both ends start null until a caller assigns them.
        /// </summary>
        NetDisplayObject m_cFirstObject = null;
        NetDisplayObject m_cSecondObject = null;

        bool m_bDrawArrowhead = false;
    }
}
