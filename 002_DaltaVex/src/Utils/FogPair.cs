/*
 * Holds one set of fog settings, shown in a property grid under the Fog category. The defaults are
 * gray, far clip 200, fog start 100 and fog end 150. Each property setter raises ValueChanged
 * after storing its value. CopyFrom instead writes the fields directly and raises the event once.
 */
using System;
using System.Numerics;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing.Design;
using Sano.PersonalProjects.ColorPicker.Controls;
using System.Windows.Forms;
using OEILocalization;
using DaltaVex.Utils;

namespace DaltaVex.Utils
{
	#region FogPair
	[ Serializable() ]
	[ TypeConverter( typeof(ExpandableObjectConverter) ) ]
	public class FogPair
	{
		#region Data members
		private Color m_cColor = Color.Gray;
		private float m_fFarClip = 200.0f;
		private float m_fFogStart = 100.0f;
		private float m_fFogEnd = 150.0f;

		/// <summary>
		/// NonSerialized keeps the listeners out of the serialized data, so a deserialized instance
		/// starts with none until they subscribe again.
		/// </summary>
		[ NonSerialized ]
		public EventHandler ValueChanged;
		#endregion
		#region Properties
		[ OEILocalization.OEICategory( typeof(DaltaVexResourceDummy), "Fog" ), 
		  Editor( typeof( ColorPanelUITypeEditor ), typeof(UITypeEditor) ),
		  OEILocalization.OEIDescription( typeof(DaltaVexResourceDummy), "Description_Effects_Utils_FogPair_FogColor") ]
		public Color FogColor
		{
			get { return m_cColor; }
			set 
			{ 
				m_cColor = value;
				if( ValueChanged != null )
					ValueChanged( this, new EventArgs() );
			}
		}

		[ OEILocalization.OEICategory( typeof(DaltaVexResourceDummy), "Fog" ),
		  OEILocalization.OEIDescription( typeof(DaltaVexResourceDummy), "Description_Effects_Utils_FogPair_FogClip") ]
		public float FarClip
		{
			get { return m_fFarClip; }
			set 
			{ 
				m_fFarClip = value; 
				if( ValueChanged != null )
					ValueChanged( this, new EventArgs() );
			}
		}

		[ OEILocalization.OEICategory( typeof(DaltaVexResourceDummy), "Fog" ),
		  OEILocalization.OEIDescription( typeof(DaltaVexResourceDummy), "Description_Effects_Utils_FogPair_FogStart") ]
		public float FogStart
		{
			get { return m_fFogStart; }
			set 
			{ 
				m_fFogStart = value; 
				if( ValueChanged != null )
					ValueChanged( this, new EventArgs() );
			}
		}

		[ OEILocalization.OEICategory( typeof(DaltaVexResourceDummy), "Fog" ),
		  OEILocalization.OEIDescription( typeof(DaltaVexResourceDummy), "Description_Effects_Utils_FogPair_FogEnd") ]
		public float FogEnd
		{
			get { return m_fFogEnd; }
			set 
			{ 
				m_fFogEnd = value; 
				if( ValueChanged != null )
					ValueChanged( this, new EventArgs() );
			}
		}

		[ Browsable( false ) ]
		public Vector3 ColorVector3
		{
			// Scales each channel to 0–1 and drops alpha; the default gray (128, 128, 128) gives
			// about 0.502 for each component.
			get{ return new Vector3( m_cColor.R / 255.0f, m_cColor.G / 255.0f, m_cColor.B / 255.0f ); }
			// Goes through FogColor, so setting the vector also raises ValueChanged.
			set{ FogColor = CommonUtils.Vector3ToColor( value ); }
		}
		#endregion
		#region Constructors
		public FogPair()
		{
		}

		public FogPair( Color cColor, float fFarClip, float fFogStart, float fFogEnd )
		{
			// The setters run here, but ValueChanged is still null, so no event is raised during
			// construction.
			FogColor = cColor;
			FarClip = fFarClip;
			FogStart = fFogStart;
			FogEnd = fFogEnd;
		}
        #endregion
        #region Operations
        /// <summary>
        /// Fields are written without their setters, so listeners get a single ValueChanged after
        /// all four values, and get it even when nothing differed.
        /// </summary>
        public void CopyFrom( FogPair cRHS )
        {
            if( FogColor != cRHS.FogColor )
                this.m_cColor = cRHS.FogColor;

            if( FarClip != cRHS.FarClip )
                this.m_fFarClip = cRHS.FarClip;

            if( FogStart != cRHS.FogStart )
                this.m_fFogStart = cRHS.FogStart;

            if( FogEnd != cRHS.FogEnd )
                this.m_fFogEnd = cRHS.FogEnd;

            if( ValueChanged != null )
                ValueChanged( this, EventArgs.Empty );
        }
        #endregion
        #region Overrides
        public override string ToString()
		{
			// The resource format string receives color, far clip, fog start and fog end in that
			// order.
			return String.Format( RMManager.GetString( GetType(), "ES_FogPair_ToString_MessageBox" ), FogColor.ToString(), FarClip.ToString(), FogStart.ToString(), FogEnd.ToString() );
		}
		#endregion
	}
	#endregion
}
