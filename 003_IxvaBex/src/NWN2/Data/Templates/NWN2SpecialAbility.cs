/*
 * A typed collection of special abilities built on OEICollectionWithEvents, and the ability type
 * itself. The ability adds a caster level to the spell-like base and an untyped Tag object. It
 * reads from and writes to GFF structs by delegating the shared fields to the base class and
 * handling "SpellCasterLevel" itself.
 */
using System;
using System.ComponentModel;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.Templates
{
	[OEICollectionType( typeof( NWN2SpecialAbilityInfo ), null )]
	[Serializable]
	public class NWN2SpecialAbilityCollection : OEICollectionWithEvents
	{
		new public NWN2SpecialAbilityInfo this[ int iIndex ]
		{
			get { return List[iIndex] as NWN2SpecialAbilityInfo; }
		}

		public int Add( NWN2SpecialAbilityInfo cAbility )
		{
			return List.Add( cAbility );
		}

		/// <summary>
		/// The argument is returned whether or not it was in the list, so the result does not show
		/// whether anything was removed.
		/// </summary>
		public NWN2SpecialAbilityInfo Remove( NWN2SpecialAbilityInfo cAbility )
		{
			if( List.Contains( cAbility ) )
			{
				List.Remove( cAbility );
			}
			return cAbility;
		}

		public NWN2SpecialAbilityInfo Remove( int iIndex )
		{
			NWN2SpecialAbilityInfo cRemoved = this[iIndex];
			List.RemoveAt( iIndex );
			return cRemoved;
		}

		public bool Contains( NWN2SpecialAbilityInfo cAbility )
		{
			return List.Contains( cAbility );
		}
	}

	[Serializable]
	public class NWN2SpecialAbilityInfo: NWN2SpellLikeAbilityInfo
	{
		public byte CasterLevel
		{
			get { return m_cCasterLevel; }
			set { m_cCasterLevel = value; }
		}

		[Browsable( false )]
		public object Tag
		{
			// Tag is hidden from the grid and is neither saved nor compared in Equals.
			get { return m_pTag; }
			set { m_pTag = value; }
		}

		public override string ToString()
		{
			return Spell.ToString() + " (" + CasterLevel + ")";
		}

		/// <summary>
		/// Two abilities are equal only when the base comparison passes and their caster levels
		/// match. GetHashCode stays on the base, so equal abilities still hash alike.
		/// </summary>
		public override bool Equals( object obj )
		{
			if( !base.Equals( obj ) )
			{
				return false;
			}
			NWN2SpecialAbilityInfo cOther = obj as NWN2SpecialAbilityInfo;
			if( CasterLevel != cOther.CasterLevel )
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static NWN2SpecialAbilityInfo CreateFromStruct( GFFStruct cStruct )
		{
			NWN2SpecialAbilityInfo cRetVal = new NWN2SpecialAbilityInfo();
			cRetVal.LoadFromStruct( cStruct );
			// Base fields load first; a missing caster level gives 0.
			cRetVal.CasterLevel = cStruct.GetByteSafe( "SpellCasterLevel", 0 );
			return cRetVal;
		}

		public GFFStruct SaveToStruct()
		{
			GFFStruct cRetVal = new GFFStruct();
			// Struct type 4 marks a special ability, against 3 for spells.
			cRetVal.StructType = 4;

			SaveToStruct( cRetVal );
			cRetVal.Fields.Add( GFFField.CreateGFFField( "SpellCasterLevel", CasterLevel ) );

			return cRetVal;
		}

		private byte m_cCasterLevel = 0;
		private object m_pTag;
	}
}
