/*
 * Packs a four-character code into one int, with the first character in the lowest byte. For
 * "SKIN", 'S' (0x53), 'K' (0x4B), 'I' (0x49) and 'N' (0x4E) give 0x4E494B53, and CharValue unpacks
 * it back to the same order. Equality and hashing use only that int, which lets codes be compared
 * and used as keys.
 */
using System;

namespace DaltaVex.Utils
{
	public struct FourCC
	{
		#region Properties
		private int m_iValue;
		public int IntValue
		{
			get
			{
				return m_iValue;
			}
			set { m_iValue = value; }
		}


		public char[] CharValue
		{
			get
			{
				// Each byte becomes one char, so ToString returns the code as it was built, e.g.
				// "SKIN".
				return new char[]{ (char)( m_iValue & 0xFF ), 
								   (char)( ( m_iValue >> 8 ) & 0xFF ),
								   (char)( ( m_iValue >> 16 ) & 0xFF ),
								   (char)( ( m_iValue >> 24 ) & 0xFF ) };		
			}
			set
			{
				// An array of any length but 4 is ignored and the value stays unchanged.
				if( value.Length == 4 )
					m_iValue = value[0] + ( value[1] << 8 ) + ( value[2] << 16 ) + ( value[3] << 24 );
			}
		}
		#endregion
		#region Static Members
		public static FourCC RigidType = new FourCC("RIGD");
		public static FourCC SkinType = new FourCC("SKIN");
		public static FourCC HookPointType = new FourCC("HOOK");
		public static FourCC TerrainType = new FourCC("TRRN");
		public static FourCC Collision2Type = new FourCC("COL2");
		public static FourCC Collision3Type = new FourCC("COL3");
        public static FourCC CollisionSphereType = new FourCC("COLS");
		public static FourCC WalkmeshType = new FourCC("WALK");
		public static FourCC HelmType = new FourCC("HELM");
		public static FourCC HairType = new FourCC("HAIR");
		#endregion
		#region Constructor
		public FourCC(char[] cValues)
		{
			// Little endian, reverse the order so the values make sense
			m_iValue = cValues[0] + ( cValues[1] << 8 ) + ( cValues[2] << 16 ) + ( cValues[3] << 24 );
		}

		public FourCC(string sValue)
		{
			// The string needs at least four characters; characters after the fourth are ignored.
			char[] cValues = sValue.ToCharArray();

			// Little endian, reverse the order so the values make sense
			m_iValue = cValues[0] + ( cValues[1] << 8 ) + ( cValues[2] << 16 ) + ( cValues[3] << 24 );
		}
		#endregion
		#region Overrides
		public override string ToString()
		{
			return new string( CharValue );
		}

		public override bool Equals(object obj)
		{
			// Two FourCC values are equal when their packed ints match.
			if( obj is FourCC )
				return this == (FourCC)obj;
			else
				return base.Equals (obj);
		}

		public override int GetHashCode()
		{
			return m_iValue;
		}

		public static bool operator == (FourCC cThis, FourCC cOther)
		{
			if( cThis.IntValue == cOther.IntValue )
				return true;
			else
				return false;
		}

		public static bool operator != (FourCC cThis, FourCC cOther)
		{
			return !( cThis == cOther );
		}
		#endregion
	}
}
