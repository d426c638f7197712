using System;
using DaltaVex.IO.GFF;

namespace DaltaVex.Utils
{
	/// <summary>
	/// Texture scrolling of a model: whether it scrolls, and how fast along U and V. In a file
	/// these are the fields "Scroll", "U" and "V" of one struct.
	/// </summary>
	[Serializable]
	public class OEIUVScrollSet
	{
		private bool m_bScroll;
		private float m_fU;
		private float m_fV;

		[field: NonSerialized]
		public event EventHandler UVScrollChanged;

		public OEIUVScrollSet()
		{
		}

		public OEIUVScrollSet( float fU, float fV, bool bScroll )
		{
			m_fU = fU;
			m_fV = fV;
			m_bScroll = bScroll;
		}

		public bool Scroll
		{
			get { return m_bScroll; }
			set { m_bScroll = value; OnChanged(); }
		}

		public float U
		{
			get { return m_fU; }
			set { m_fU = value; OnChanged(); }
		}

		public float V
		{
			get { return m_fV; }
			set { m_fV = value; OnChanged(); }
		}

		public void LoadFromStruct( GFFStruct cStruct )
		{
			m_bScroll = cStruct.GetIntSafe( "Scroll", 0 ) != 0;
			m_fU = cStruct.GetFloatSafe( "U", 0.0f );
			m_fV = cStruct.GetFloatSafe( "V", 0.0f );
			OnChanged();
		}

		public GFFStruct SaveToStruct()
		{
			GFFStruct cStruct = new GFFStruct();
			cStruct.Fields.Add( GFFField.CreateGFFField( "Scroll", m_bScroll ? 1 : 0 ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "U", m_fU ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "V", m_fV ) );
			return cStruct;
		}

		private void OnChanged()
		{
			if( UVScrollChanged != null )
				UVScrollChanged( this, EventArgs.Empty );
		}

		public override string ToString()
		{
			return m_bScroll ? m_fU + ", " + m_fV : "-";
		}
	}
}
