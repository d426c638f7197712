/*
 * A typed spell collection built on OEICollectionWithEvents, and a spell entry that adds a
 * metamagic setting to the spell-like base. Entries are read from and written to GFF structs: the
 * base class handles the shared fields, and this class adds "SpellMetaMagic" as a byte.
 */
using System;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;
using OEILocalization;

namespace IxvaBex.NWN2.Data.Templates
{
	[OEICollectionType( typeof( NWN2SpellInfo ), null )]
	[Serializable]
	public class NWN2SpellCollection : OEICollectionWithEvents
	{
		new public NWN2SpellInfo this[ int iIndex ]
		{
			get { return List[iIndex] as NWN2SpellInfo; }
		}

		public int Add( NWN2SpellInfo cSpell )
		{
			return List.Add( cSpell );
		}

		public NWN2SpellInfo Remove( NWN2SpellInfo cSpell )
		{
			// The argument is returned even when it was not in the list.
			if( List.Contains( cSpell ) )
			{
				List.Remove( cSpell );
			}
			return cSpell;
		}

		public NWN2SpellInfo Remove( int iIndex )
		{
			NWN2SpellInfo cRemoved = this[iIndex];
			List.RemoveAt( iIndex );
			return cRemoved;
		}

		public bool Contains( NWN2SpellInfo cSpell )
		{
			return List.Contains( cSpell );
		}
	}

	[Serializable]
	public class NWN2SpellInfo: NWN2SpellLikeAbilityInfo
	{
		private NWN2MetamagicType  m_eMetamagic;

		[OEICategory( typeof( IxvaBexResourceDummy ), "SpellExtras" )]
		public NWN2MetamagicType Metamagic
		{
			get { return m_eMetamagic; }
			set { m_eMetamagic = value; }
		}

		public override string ToString()
		{
			return Spell.ToString();
		}

		/// <summary>
		/// Spells are equal only when the base comparison passes, the other object is a
		/// NWN2SpellInfo, and the metamagic matches. GetHashCode stays on the base, so equal spells
		/// hash alike.
		/// </summary>
		public override bool Equals( object obj )
		{
			if (!base.Equals(obj))
			{
				return false;
			}
			NWN2SpellInfo cOther = obj as NWN2SpellInfo;

			if( cOther == null )
			{
				return false;
			}

			if( !Metamagic.Equals( cOther.Metamagic ) )
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static NWN2SpellInfo CreateFromStruct( GFFStruct cStruct )
		{
			NWN2SpellInfo cRetVal = new NWN2SpellInfo();
			cRetVal.LoadFromStruct( cStruct );
			// A missing metamagic byte gives 0, which is cast to the enum.
			cRetVal.Metamagic = (NWN2MetamagicType)cStruct.GetByteSafe( "SpellMetaMagic", 0 );
			return cRetVal;
		}

		public GFFStruct SaveToStruct()
		{
			GFFStruct cRetVal = new GFFStruct();
			// Struct type 3 marks a spell, against 4 for special abilities; the base fields are
			// written before the metamagic byte.
			cRetVal.StructType = 3;

			SaveToStruct( cRetVal );
			cRetVal.Fields.Add( GFFField.CreateGFFField( "SpellMetaMagic", (byte)Metamagic ) );

			return cRetVal;
		}
	}
}
