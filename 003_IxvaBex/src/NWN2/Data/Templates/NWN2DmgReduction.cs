/*
 * Models an item's damage reduction as stored in GFF templates: an amount, a raw flags word and a
 * list of piercing entries. Each entry pairs a row of the "damagereductins" 2DA with a subtype
 * object, and the subtype's class is picked from that row. CreateFromStruct reads the amount, the
 * flags and a sublist of entry structs, and SaveToStruct writes the same field names back. Every
 * subtype class reduces itself to a single short, which is used both for storage and for equality.
 * The two typed collections wrap OEICollectionWithEvents and add typed indexing and removal.
 */
using System;
using System.ComponentModel;

using DaltaVex.Utils;
using DaltaVex.IO.GFF;
using DaltaVex.IO.TwoDA;

using IxvaBex.NWN2.Rules;



namespace IxvaBex.NWN2.Data.Templates
{
	/// <summary>
	///  A items damage reduction.
	/// </summary>
	[Serializable, TypeConverter(typeof(ExpandableObjectConverter))]
	public class NWN2DmgReduction
	{
		/// <summary>
		/// Round-trips through the DmgRedctAmt field.
		/// </summary>
		private short m_sDmgAmt;
		/// <summary>
		/// Holds the whole DmgRedctFlags word. Only the OR-logic bit has a property, but every
		/// other bit is kept as loaded and written back unchanged.
		/// </summary>
		private short m_sFlags;

		/// <summary>
		/// Constructs and fills in a DmgReduction Object
		/// </summary>
		public NWN2DmgReduction()
		{
		}

		public override string ToString()
		{
			// Produces the amount, a slash, then the collection's text, which joins every entry's
			// ToString with no separator.
			return DamageAmount.ToString()+"/"+Piercings.ToString();
		}
		public override bool Equals(object obj)
		{
			NWN2DmgReduction Y = obj as NWN2DmgReduction;
			if (Y == null) return false;

			if (m_sDmgAmt != Y.m_sDmgAmt) return false;
			if (m_sFlags != Y.m_sFlags) return false;
			// The count check lets lists of different lengths fail before the collection
			// comparison runs.
			if (Piercings.Count != Y.Piercings.Count) return false;
			if (Piercings.Equals(Y.Piercings) == false) return false;

			return true;
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}


		/// <summary>
		/// Starts empty, so a new object always has a list to add to; CreateFromStruct appends to
		/// this field directly.
		/// </summary>
		private NWN2DmgReductionTypeCollection m_cDmgReductionTypeList = new NWN2DmgReductionTypeCollection();

		/// <summary>
		/// The amount of the reduction.
		/// </summary>
		public short DamageAmount
		{
			get { return m_sDmgAmt; }
			set	{ m_sDmgAmt = value; }
		}

		/// <summary>
		/// if Set uses OR logic if not uses AND logic
		/// </summary>
		public bool Uses_OR_Logic
		{ 
			get { 
				// Tests only the OR-logic bit of the flags word.
				if((m_sFlags & NWN2RulesLib.DMGREDUCTION_FLAG_USES_OR_LOGIC) != 0) 
					return true;
				return false;  
			}
			set {
				if(value)
					m_sFlags |= NWN2RulesLib.DMGREDUCTION_FLAG_USES_OR_LOGIC;
				else 
					m_sFlags &= (short)~NWN2RulesLib.DMGREDUCTION_FLAG_USES_OR_LOGIC;
			}
		}

		public NWN2DmgReductionTypeCollection Piercings
		{
			get { return m_cDmgReductionTypeList; }
			set { m_cDmgReductionTypeList = value; }
		}

		
		/// <summary>
		/// Builds a struct of type 2 with the amount, the flags and one substruct per piercing
		/// entry, in list order.
		/// </summary>
		public GFFStruct SaveToStruct()
		{
			GFFStruct cTopStruct = new GFFStruct();
			
			cTopStruct.StructType = 2;
			cTopStruct.Fields.Add(GFFField.CreateGFFField("DmgRedctAmt", m_sDmgAmt));
			cTopStruct.Fields.Add(GFFField.CreateGFFField("DmgRedctFlags", m_sFlags));
			GFFList DRSUBLIST = new GFFList();
			foreach (NWN2DmgReductionType  cDmgReductionType in m_cDmgReductionTypeList)
			{
				DRSUBLIST.StructList.Add(cDmgReductionType.SaveToStruct());
			}
			cTopStruct.Fields.Add(GFFField.CreateGFFField("DmgRedctSubList", DRSUBLIST));
			return cTopStruct;
		}
		public static NWN2DmgReduction CreateFromStruct(GFFStruct cStruct)
		{
			NWN2DmgReduction cReturn = new NWN2DmgReduction();

			// GetShortSafe is given 0 as its fallback value for both fields.
			cReturn.DamageAmount = cStruct.GetShortSafe("DmgRedctAmt", 0);
			// Assigns the field rather than going through Uses_OR_Logic, so every flag bit is
			// restored, not just the OR-logic one.
			cReturn.m_sFlags     = cStruct.GetShortSafe("DmgRedctFlags", 0);

			// Each struct in the sublist becomes one piercing entry, appended in stored order.
			GFFList DMGRDUCT_STRUCT_LIST = cStruct.GetListSafe("DmgRedctSubList");
			foreach (GFFStruct cDmgReduction in DMGRDUCT_STRUCT_LIST.StructList)
			{
				cReturn.m_cDmgReductionTypeList.Add(NWN2DmgReductionType.CreateFromStruct(cDmgReduction));
			}

			return cReturn;
		}
	}

	[Serializable, OEICollectionType(typeof(NWN2DmgReduction))]
	public class NWN2DmgReductionCollection : OEICollectionWithEvents
	{
		#region Accessors
		public NWN2DmgReduction this[int iIndex]
		{
			get { return List[iIndex] as NWN2DmgReduction; }
		}
		#endregion
		
		public int Add( NWN2DmgReduction cDmgReduction ) 
		{
			// Returns the index that the underlying list reports for the added item.
			return List.Add(cDmgReduction);
		}
		public NWN2DmgReduction Remove( NWN2DmgReduction cDmgReduction ) 
		{
			// Removes the item only if present and returns the argument either way, so the caller
			// can't tell whether anything was removed.
			if (List.Contains(cDmgReduction)) 
				List.Remove( cDmgReduction );
			return cDmgReduction;
		}

		public NWN2DmgReduction Remove( int iIndex ) 
		{
			// Reads the element before removal so it can be returned; a bad index fails in the
			// indexer or RemoveAt.
			NWN2DmgReduction OldValue = this[iIndex];
			List.RemoveAt( iIndex );
			return OldValue;
		}
		public bool Contains( NWN2DmgReduction cDmgReduction ) 
		{
			return List.Contains(cDmgReduction);
		}

	}
	
	/// <summary>
	/// The specific type of a specific reduction
	/// </summary>
	[Serializable, TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class NWN2DmgReductionSubType
	{
		public NWN2DmgReductionSubType() {}
		public override bool Equals(object obj)
		{
			NWN2DmgReductionSubType Y = obj as NWN2DmgReductionSubType;
			if (Y == null) return false;
			// Compares only the short form, so two different subtype classes are equal whenever
			// their shorts match, e.g. alignment row 3 and material row 3.
			if (this.AsShort() != Y.AsShort()) return false;
		
			return true;
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		//This is for code that 'know' what it's doing
		internal abstract void SetFromShort(short NewVal);
		/// <summary>
		/// This short is what SaveToStruct writes as DmgRedctSubType and what SetFromShort takes
		/// back in on load.
		/// </summary>
		internal abstract short AsShort();
	}
	/// <summary>
	/// Represents a specific SubType of a Reduction
	/// </summary>
	[Serializable]
	public class NWN2DmgReductionSubType_Alignment : NWN2DmgReductionSubType
	{
		private TwoDAReference m_cDRSubType_Align = new TwoDAReference("iprp_aligngrp", "Name", true ); 
		
		/// <summary>
		/// The dmg will be reduced for things of this alignment.
		/// </summary>
		public TwoDAReference Align
		{ 
			get { return m_cDRSubType_Align; }
			set
			{
				// Values with a row of 0 or less are ignored and the current reference is kept.
				// SetFromShort writes Row directly and skips this check.
				if(value.Row > 0) m_cDRSubType_Align = value;
			}
		}

		public NWN2DmgReductionSubType_Alignment() 
		{
			// Starts at row 1, so a fresh alignment subtype never saves as 0.
			m_cDRSubType_Align.Row = 1;
		}
		public override string ToString()
		{
			return Align.ToString();
		}

		//This is for code that 'know' what it's doing
		internal override void SetFromShort(short NewVal)
		{
			Align.Row = NewVal;
		}
		internal override short AsShort()
		{
			return (short)(Align.Row);
		}
		
	}
	/// <summary>
	/// Represents a specific SubType of a Reduction
	/// </summary>
	[Serializable]
	public class NWN2DmgReductionSubType_DmgType : NWN2DmgReductionSubType
	{
		private TwoDAReference m_cDRSubType_DamageType = new TwoDAReference ("iprp_dmgtypes", "Name", true ); 

		/// <summary>
		/// The Damag Type to reduce
		/// </summary>
		public TwoDAReference DamageType
		{ 
			get { return m_cDRSubType_DamageType; }
			set	{ m_cDRSubType_DamageType = value; }
		}

		public override string ToString()
		{
			return DamageType.ToString();
		}

		//This is for code that 'know' what it's doing
		internal override void SetFromShort(short NewVal)
		{
			DamageType.Row = NewVal;
		}
		internal override short AsShort()
		{
			return (short)(DamageType.Row);
		}
	}
	/// <summary>
	/// Represents a specific SubType of a Reduction
	/// </summary>
	[Serializable]
	public class NWN2DmgReductionSubType_GMaterial : NWN2DmgReductionSubType
	{
		private TwoDAReference  m_cDRSubType_GMaterial = new TwoDAReference ("iprp_materials", "Name", true ); 
		
		/// <summary>
		/// The material that we will reduce for.
		/// </summary>
		public TwoDAReference Material
		{ 
			get { return m_cDRSubType_GMaterial; }
			set	{ m_cDRSubType_GMaterial = value; }
		}

		public override string ToString()
		{
			return Material.ToString();
		}

		//This is for code that 'know' what it's doing
		internal override void SetFromShort(short NewVal)
		{
			Material.Row = NewVal;
		}
		internal override short AsShort()
		{
			return (short)(Material.Row);
		}
	}
	/// <summary>
	/// Represents a specific SubType of a Reduction
	/// </summary>
	[Serializable]
	public class NWN2DmgReductionSubType_MagicBonus : NWN2DmgReductionSubType
	{
		private short m_cDRSubType_MagicBonus = 0; 

		/// <summary>
		/// damage is reduceed to things at least this magical
		/// </summary>
		public short MagicBonus
		{ 
			get { return m_cDRSubType_MagicBonus; }
			set {
				// Rejects zero and negative values. SetFromShort goes through this setter, so a
				// stored 0 leaves the default of 1, and 1 is then saved back.
				if(value > 0)
					m_cDRSubType_MagicBonus = value;
			}
		}

		public NWN2DmgReductionSubType_MagicBonus() 
		{
			m_cDRSubType_MagicBonus = 1;
		}
		public override string ToString()
		{
			return "+" + MagicBonus.ToString() ;
		}

		//This is for code that 'know' what it's doing
		internal override void SetFromShort(short NewVal)
		{
			MagicBonus = NewVal;
		}
		internal override short AsShort()
		{
			return MagicBonus;
		}
	}
	/// <summary>
	/// Represents a specific SubType of a Reduction
	/// </summary>
	[Serializable]
	public class NWN2DmgReductionSubType_None : NWN2DmgReductionSubType
	{
		public override string ToString()
		{	
			// Produces empty text; this subtype ignores SetFromShort and always saves as 0.
			return "";
		}

		//This is for code that 'know' what it's doing
		internal override void SetFromShort(short NewVal)
		{	
		}
		internal override short AsShort()
		{
			return 0;
		}
	}

	/// <summary>
	///  A Dmg Reduction thingy specific type.
	/// </summary>
	[Serializable, TypeConverter(typeof(ExpandableObjectConverter))]
	public class NWN2DmgReductionType
	{
		private NWN2DmgReductionSubType m_cDRSubType= null;
		private TwoDAReference m_cDRType = 	new TwoDAReference("damagereductins", "Name", true ); 

		/// <summary>
		/// Constructs and fills in a DmgReductionType Object
		/// </summary>
		public NWN2DmgReductionType()
		{
			// Starting with the None subtype keeps SubType non-null before any piercing row is
			// chosen.
			m_cDRSubType = new NWN2DmgReductionSubType_None();
		}

		/// <summary>
		/// The type of reduction
		/// </summary>
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		public TwoDAReference PiercingType
		{
			get { return m_cDRType;}
			// Replacing the reference swaps in a fresh default subtype for the new row, which
			// discards any subtype values set earlier.
			set { m_cDRType = value; UpdateSubType(); }
		}
		/// <summary>
		/// A xtra modifer on the type of reduction.
		/// </summary>
		public NWN2DmgReductionSubType SubType
		{
			get { return m_cDRSubType; }
			set { m_cDRSubType = value; }
		}

		public override string ToString()
		{
			DmgReduction_PiercingTYPES type = (DmgReduction_PiercingTYPES)PiercingType.Row;

			// Row 0 and the non-ranged type print only the type name; every other row adds the
			// subtype in brackets.
			if ((type == 0) || type == DmgReduction_PiercingTYPES.DR_TYPE_NON_RANGED)
				return "  ("+PiercingType.ToString()+")";
			else
				return "  ("+PiercingType.ToString()+" [" +SubType.ToString()+"])";
		}
		public override bool Equals(object obj)
		{
			NWN2DmgReductionType Y = obj as NWN2DmgReductionType;
			if (Y == null) return false;

			if (PiercingType.Equals(Y.PiercingType) == false) return false;
			// Entries are equal only when both the piercing type and the subtype compare equal.
			if (SubType.Equals(Y.SubType) == false) return false;

			return true;
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public GFFStruct SaveToStruct()
		{
			GFFStruct cTopStruct = new GFFStruct();

			cTopStruct.StructType = 2;
			// Row and subtype are each stored as a short.
			cTopStruct.Fields.Add(GFFField.CreateGFFField("DmgRedctType",(short)m_cDRType.Row));
			cTopStruct.Fields.Add(GFFField.CreateGFFField("DmgRedctSubType",(short)m_cDRSubType.AsShort()));
			return cTopStruct;
		}
		public static NWN2DmgReductionType CreateFromStruct(GFFStruct cStruct)
		{
			NWN2DmgReductionType cReturn = new NWN2DmgReductionType();
			
			// Sets Row on the existing reference, which does not run the PiercingType setter, so
			// the subtype has to be rebuilt explicitly on the next line.
			cReturn.PiercingType.Row = cStruct.GetShortSafe("DmgRedctType", 0);
			// Must run before SetFromShort. Otherwise the stored value would land in the default
			// None subtype, which discards it.
			cReturn.UpdateSubType();
			cReturn.SubType.SetFromShort(cStruct.GetShortSafe("DmgRedctSubType", 0));
			
			return cReturn;
		}

		private void UpdateSubType()
		{
			DmgReduction_PiercingTYPES type = (DmgReduction_PiercingTYPES)PiercingType.Row;
			// Maps the piercing row to a subtype class; any row not listed gets None.
			switch (type)
			{
				case DmgReduction_PiercingTYPES.DR_TYPE_DMGTYPE: 
					m_cDRSubType = new NWN2DmgReductionSubType_DmgType();
					break;
				case DmgReduction_PiercingTYPES.DR_TYPE_MAGICBONUS:
					m_cDRSubType = new NWN2DmgReductionSubType_MagicBonus();
					break;
				case DmgReduction_PiercingTYPES.DR_TYPE_GMATERIAL:
					m_cDRSubType = new NWN2DmgReductionSubType_GMaterial();
					break;
				case DmgReduction_PiercingTYPES.DR_TYPE_ALIGNMENT:
					m_cDRSubType = new NWN2DmgReductionSubType_Alignment();
					break;
				default:
					m_cDRSubType = new NWN2DmgReductionSubType_None();
					break;
			}
		}
	}

	[Serializable, OEICollectionType(typeof(NWN2DmgReductionType))]
	public class NWN2DmgReductionTypeCollection : OEICollectionWithEvents
	{
		#region Accessors
		public NWN2DmgReductionType this[int iIndex]
		{
			get { return List[iIndex] as NWN2DmgReductionType; }
		}
		#endregion
		
		public int Add( NWN2DmgReductionType cDmgReductionType ) 
		{
			return List.Add(cDmgReductionType);
		}
		public NWN2DmgReductionType Remove( NWN2DmgReductionType cDmgReductionType ) 
		{
			if (List.Contains(cDmgReductionType)) 
				List.Remove( cDmgReductionType );
			return cDmgReductionType;
		}

		public NWN2DmgReductionType Remove( int iIndex ) 
		{
			NWN2DmgReductionType OldValue = this[iIndex];
			List.RemoveAt( iIndex );
			return OldValue;
		}
		public bool Contains( NWN2DmgReductionType cDmgReductionType ) 
		{
			return List.Contains(cDmgReductionType);
		}

		public override string ToString()
		{
			// An empty collection yields an empty string.
			string s = "";
			for(int i=0; i < Count; i++)
				s += this.List[i].ToString();
			return s;
		}
	}
}
