/*
 * Holds water colour, ripple, smoothness, refraction and three normal-map layers as public fields.
 * GetSize reports a byte size made of a fixed 80 plus the Pascal multibyte string length of each
 * layer's normal-map name.
 */
using ManagedElectron;
using DaltaVex.Utils;
using System.Numerics;

namespace DaltaVex.NetDisplay
{
    /// <summary>
    /// Contains properties for water _texture data.
    /// </summary>
    public class NetDisplayWaterProperties
    {
		
		public struct WaterTextureProperties
		{
			public string	m_sNormalMapName;
			public float	m_fScrollRate;
			public float	m_fAngle;
			public Vector2	m_fScrollDirection;
		}
		
		
		public NetDisplayWaterProperties() {}
		
		public Vector3				m_Color;
		public Vector2				m_Ripple;
		public float				m_fSmoothness;
		public float				m_fRefractBias;
		public float				m_fRefractPower;
		public WaterTextureProperties[]	m_TextureProperties = new WaterTextureProperties[3];

		/// <summary>
		/// Indexes 0 to 2 directly, so m_TextureProperties must keep at least three entries. The
		/// names start null because the struct elements are default-initialised.
		/// </summary>
		public int			GetSize() 			{ return 80+CommonUtils.GetPascalMBCSStringLength(m_TextureProperties[0].m_sNormalMapName)+
														CommonUtils.GetPascalMBCSStringLength(m_TextureProperties[1].m_sNormalMapName)+
														CommonUtils.GetPascalMBCSStringLength(m_TextureProperties[2].m_sNormalMapName);
														}
    }
}
