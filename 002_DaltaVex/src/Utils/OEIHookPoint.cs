using System;
using DaltaVex.IO.MDB;
using DaltaVex.TORMERENMath;

namespace DaltaVex.Utils
{
	/// <summary>
	/// A named point of a model where a door or an accessory is hooked on.
	/// </summary>
	[Serializable]
	public class OEIHookPoint
	{
		private string m_sName = string.Empty;
		private Vector3Ser m_cPosition;
		private RHQuaternion m_cOrientation = RHQuaternion.Identity;
		private HookPointType m_eHookType = HookPointType.None;
		private HookPointSize m_eHookSize;

		public OEIHookPoint()
		{
		}

		/// <summary>
		/// A copy of a hook point read from a model file.
		/// </summary>
		public OEIHookPoint( MDBHookPoint cPoint )
		{
			m_sName = cPoint.Name;
			m_cPosition = cPoint.Position;
			m_cOrientation = cPoint.Orientation;
			m_eHookType = cPoint.HookType;
			m_eHookSize = cPoint.HookSize;
		}

		public string Name
		{
			get { return m_sName; }
			set { m_sName = value ?? string.Empty; }
		}

		public Vector3Ser Position
		{
			get { return m_cPosition; }
			set { m_cPosition = value; }
		}

		public RHQuaternion Orientation
		{
			get { return m_cOrientation; }
			set { m_cOrientation = value; }
		}

		public HookPointType HookType
		{
			get { return m_eHookType; }
			set { m_eHookType = value; }
		}

		public HookPointSize HookSize
		{
			get { return m_eHookSize; }
			set { m_eHookSize = value; }
		}

		/// <summary>
		/// The template hooked on this point by default, from a 2DA cell naming it; "" when the
		/// cell is empty ("" or "****").
		/// </summary>
		public string GetDefaultHookableThingNameForHookPoint( string sColumnValue )
		{
			if( sColumnValue == null )
				return string.Empty;
			string sName = sColumnValue.Trim();
			return sName == "****" ? string.Empty : sName;
		}

		public override string ToString()
		{
			return m_sName;
		}
	}
}
