/*
 * Keeps an editable list of skills with ranks for a template. The collection wraps
 * OEICollectionWithEvents with typed access, and each NWN2SkillInfo pairs a row of the skills 2DA
 * table with a byte rank.
 */
using DaltaVex.Utils;
using DaltaVex.IO.TwoDA;
using IxvaBex.NWN2.UI;
using System.ComponentModel;
using System.Drawing.Design;
using System;

namespace IxvaBex.NWN2.Data.Templates
{
	[ EditorAttribute( typeof( NWN2SkillCollectionUITypeEditor ), typeof( UITypeEditor ) ) ]
	[ Serializable ]
	public class NWN2SkillCollection : OEICollectionWithEvents
	{
		public NWN2SkillInfo this[ int iIndex ] 
		{
			get
			{
				return List[ iIndex ] as NWN2SkillInfo;
			}
		}

		public int Add( NWN2SkillInfo cSkill )
		{
			return List.Add( cSkill );
		}
		
		/// <summary>
		/// Returns the argument whether or not it was found, so the result does not show whether
		/// anything was removed.
		/// </summary>
		public NWN2SkillInfo Remove( NWN2SkillInfo cSkill )
		{
			if( List.Contains( cSkill ) )
				List.Remove( cSkill );
			return cSkill;
		}
		
		/// <summary>
		/// Reads the entry before RemoveAt so that the removed item can still be returned.
		/// </summary>
		public NWN2SkillInfo Remove( int iIndex )
		{
			NWN2SkillInfo cSkillEntry = this[ iIndex ];
			List.RemoveAt( iIndex );
			return cSkillEntry;
		}
		
		public bool Contains( NWN2SkillInfo cSkill )
		{
			return List.Contains( cSkill );
		}
	}

	[ Serializable ]
	public class NWN2SkillInfo
	{
		private TwoDAReference m_cSkillRef = new TwoDAReference( "skills", "Name", true );
		public TwoDAReference Skill
		{
			get  { return m_cSkillRef;  }
		}

		private byte m_bRank;
		public byte Rank
		{
			get  { return m_bRank;  }
			set  { m_bRank = value;  }
		}

		/// <summary>
		/// iIndex is the skill's row in the skills table; the rank starts at 0.
		/// </summary>
		public NWN2SkillInfo( int iIndex )
		{
			this.Skill.Row = iIndex;
		}

		public override string ToString()
		{
			return Skill.ToString()+" ("+Rank.ToString()+")";
		}

		/// <summary>
		/// Equal means the same skill reference and the same rank, so two entries for one skill at
		/// different ranks are unequal.
		/// </summary>
		public override bool Equals(object obj)
		{
			NWN2SkillInfo cSkill = obj as NWN2SkillInfo;
			if ( cSkill == null )
				return false;

			if ( Skill.Equals( cSkill.Skill ) != true )
				return false;

			if ( Rank != cSkill.Rank )
				return false;
			
			return true;
		}
	
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
