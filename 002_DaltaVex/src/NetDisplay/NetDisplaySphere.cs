/*
 * A sphere display object with a radius and a colour. Each setter stores its value and, when the
 * sphere belongs to a scene, sends both parameters through SphereParameters. Before a scene is
 * assigned, values are only stored. The colour starts as white and the radius as 0.
 */
using ManagedElectron;
using System.Drawing;
using DaltaVex.IO;
using DaltaVex.Utils;

namespace DaltaVex.NetDisplay
{
    //
    // NetDisplaySphere
    //

    public class NetDisplaySphere : NetDisplayObject
    {

        // Members
        private float m_fRadius;
        private Color m_cColor;


        // Accessors
        public float Radius
        {
            get { return m_fRadius; }
            set
            {
                m_fRadius = value;
                // Without a scene the value is only stored, so the renderer sees it only when
                // SphereParameters is next sent.
                if ( this.Scene != null )
                    NetDisplayManager.Instance.SphereParameters( this.Scene, this );
            }
        }

        public Color color
        {
            get { return m_cColor; }
            set
            {
                m_cColor = value;
                if ( this.Scene != null )
                    NetDisplayManager.Instance.SphereParameters( this.Scene, this );
            }
        }


        // Methods
        public NetDisplaySphere()
        {
            m_cColor = Color.White;
        }

        public override NetDisplayType GetDisplayType()
        {
            return NetDisplayType.NETDISPLAY_TYPE_SPHERE;
        }

    }
}
