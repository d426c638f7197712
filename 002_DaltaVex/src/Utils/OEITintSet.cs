using System;
using System.Drawing;
using DaltaVex.IO.GFF;

namespace DaltaVex.Utils
{
	/// <summary>
	/// The three tint colours of a model. In a file the colours are a struct with the fields
	/// "1", "2" and "3" (each r, g, b, a), kept under "Tint".
	/// </summary>
	[Serializable]
	public class OEITintSet
	{
		private Color m_cColor1 = Color.White;
		private Color m_cColor2 = Color.White;
		private Color m_cColor3 = Color.White;

		[field: NonSerialized]
		public event EventHandler TintChanged;

		public OEITintSet()
		{
		}

		public OEITintSet( Color cColor1, Color cColor2, Color cColor3 )
		{
			m_cColor1 = cColor1;
			m_cColor2 = cColor2;
			m_cColor3 = cColor3;
		}

		public Color Color1
		{
			get { return m_cColor1; }
			set { m_cColor1 = value; OnTintChanged(); }
		}

		public Color Color2
		{
			get { return m_cColor2; }
			set { m_cColor2 = value; OnTintChanged(); }
		}

		public Color Color3
		{
			get { return m_cColor3; }
			set { m_cColor3 = value; OnTintChanged(); }
		}

		/// <summary>
		/// The colours by number from 0: Color1, Color2, Color3.
		/// </summary>
		public Color this[int iIndex]
		{
			get
			{
				switch( iIndex )
				{
					case 0: return m_cColor1;
					case 1: return m_cColor2;
					case 2: return m_cColor3;
					default: throw new ArgumentOutOfRangeException( "iIndex" );
				}
			}
		}

		public void CopyFrom( OEITintSet cOther )
		{
			m_cColor1 = cOther.m_cColor1;
			m_cColor2 = cOther.m_cColor2;
			m_cColor3 = cOther.m_cColor3;
			OnTintChanged();
		}

		/// <summary>
		/// Reads the colours from a struct holding "Tint".
		/// </summary>
		public void LoadFromStruct( GFFStruct cStruct )
		{
			LoadFromStructBare( cStruct.GetStructSafe( "Tint" ) );
		}

		/// <summary>
		/// Reads the colours from the struct of fields "1", "2" and "3".
		/// </summary>
		public void LoadFromStructBare( GFFStruct cStruct )
		{
			m_cColor1 = GFFStruct.GetColor( cStruct.GetStructSafe( "1" ) );
			m_cColor2 = GFFStruct.GetColor( cStruct.GetStructSafe( "2" ) );
			m_cColor3 = GFFStruct.GetColor( cStruct.GetStructSafe( "3" ) );
			OnTintChanged();
		}

		public GFFStruct SaveToStruct()
		{
			GFFStruct cStruct = new GFFStruct();
			cStruct.Fields.Add( GFFField.CreateGFFField( "Tint", SaveToStructBare() ) );
			return cStruct;
		}

		public GFFStruct SaveToStructBare()
		{
			GFFStruct cStruct = new GFFStruct();
			cStruct.Fields.Add( GFFField.CreateGFFField( "1", GFFStruct.SaveColor( m_cColor1 ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "2", GFFStruct.SaveColor( m_cColor2 ) ) );
			cStruct.Fields.Add( GFFField.CreateGFFField( "3", GFFStruct.SaveColor( m_cColor3 ) ) );
			return cStruct;
		}

		private void OnTintChanged()
		{
			if( TintChanged != null )
				TintChanged( this, EventArgs.Empty );
		}

		public override string ToString()
		{
			return m_cColor1.Name + ", " + m_cColor2.Name + ", " + m_cColor3.Name;
		}
	}
}
