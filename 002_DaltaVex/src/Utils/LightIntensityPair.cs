using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Numerics;
using Sano.PersonalProjects.ColorPicker.Controls;
using OEILocalization;

namespace DaltaVex.Utils
{
	/// <summary>
	/// The colours of a light (diffuse, specular, ambient) and the intensity they are scaled by,
	/// edited in the property grid. Every property setter raises ValueChanged.
	/// </summary>
	[Serializable]
	[TypeConverter( typeof(ExpandableObjectConverter) )]
	public class LightIntensityPair
	{
		private Color m_cDiffuse = Color.White;
		private Color m_cSpecular = Color.White;
		private Color m_cAmbient = Color.Black;
		private float m_fIntensity = 1.0f;

		/// <summary>
		/// Kept out of serialization so that subscribers are not saved with the light.
		/// </summary>
		[NonSerialized]
		public EventHandler ValueChanged;

		public LightIntensityPair()
		{
		}

		public LightIntensityPair( Color cDiffuse, Color cSpecular, Color cAmbient, float fIntensity )
		{
			m_cDiffuse = cDiffuse;
			m_cSpecular = cSpecular;
			m_cAmbient = cAmbient;
			m_fIntensity = fIntensity;
		}

		[Editor( typeof(ColorPanelUITypeEditor), typeof(UITypeEditor) )]
		public Color DiffuseColor
		{
			get { return m_cDiffuse; }
			set { m_cDiffuse = value; OnValueChanged(); }
		}

		[Editor( typeof(ColorPanelUITypeEditor), typeof(UITypeEditor) )]
		public Color SpecularColor
		{
			get { return m_cSpecular; }
			set { m_cSpecular = value; OnValueChanged(); }
		}

		[Editor( typeof(ColorPanelUITypeEditor), typeof(UITypeEditor) )]
		public Color AmbientColor
		{
			get { return m_cAmbient; }
			set { m_cAmbient = value; OnValueChanged(); }
		}

		public float Intensity
		{
			get { return m_fIntensity; }
			set { m_fIntensity = value; OnValueChanged(); }
		}

		/// <summary>
		/// The diffuse colour with each channel from 0 to 1, alpha dropped.
		/// </summary>
		[Browsable( false )]
		public Vector3 DiffuseColorVector3
		{
			get { return ToVector3( m_cDiffuse ); }
			set { DiffuseColor = CommonUtils.Vector3ToColor( value ); }
		}

		/// <summary>
		/// The specular colour with each channel from 0 to 1, alpha dropped.
		/// </summary>
		[Browsable( false )]
		public Vector3 SpecularColorVector3
		{
			get { return ToVector3( m_cSpecular ); }
			set { SpecularColor = CommonUtils.Vector3ToColor( value ); }
		}

		/// <summary>
		/// Copies every value, then raises one ValueChanged.
		/// </summary>
		public void CopyFrom( LightIntensityPair cRHS )
		{
			m_cDiffuse = cRHS.m_cDiffuse;
			m_cSpecular = cRHS.m_cSpecular;
			m_cAmbient = cRHS.m_cAmbient;
			m_fIntensity = cRHS.m_fIntensity;
			OnValueChanged();
		}

		private static Vector3 ToVector3( Color cColor )
		{
			return new Vector3( cColor.R / 255.0f, cColor.G / 255.0f, cColor.B / 255.0f );
		}

		private void OnValueChanged()
		{
			if( ValueChanged != null )
				ValueChanged( this, EventArgs.Empty );
		}

		public override string ToString()
		{
			return String.Format( RMManager.GetString( GetType(), "ES_LightIntensityPair_ToString_MessageBox" ), DiffuseColor, SpecularColor, AmbientColor, Intensity );
		}
	}
}
