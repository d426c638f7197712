using System;
using System.ComponentModel;
using DaltaVex.IO.GFF;
using DaltaVex.IO.TwoDA;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.Templates
{
	/// <summary>
	/// Stores class and level information.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class NWN2ClassInfo
	{
		/// <summary>
		/// Class.
		/// </summary>
		private TwoDAReference	m_cClass = new TwoDAReference("classes", "Name", true);
		/// <summary>
		/// Refers to a row of the classes table. Only the Row is saved and loaded.
		/// </summary>
		public TwoDAReference Class
		{
			get {return m_cClass;}
			set {m_cClass = value;}
		}
		
		/// <summary>
		/// Level. Numerical value for class level.
		/// </summary>
		short	m_sLevel = 0;
		public short Level
		{
			get{return m_sLevel;}
			set{m_sLevel = value;}
		}

		/// <summary>
		/// Memorized spells. Array of collections of spells, by spell level.
		/// </summary>
		NWN2SpellCollection[]	m_cMemorizedSpells = new NWN2SpellCollection[10];
		/// <summary>
		/// There is one slot per spell level 0 to 9. SaveToStruct and CreateFromStruct index up to
		/// 9, so a replacement array needs at least 10 entries.
		/// </summary>
		[Browsable(false)]
		public NWN2SpellCollection[] MemorizedSpells
		{
			get{return m_cMemorizedSpells;}
			set{m_cMemorizedSpells = value;}
		}

		/// <summary>
		/// Known spells. Array of collections of spells, by spell level.
		/// </summary>
		NWN2SpellCollection[]	m_cKnownSpells = new NWN2SpellCollection[10];
		[Browsable(false)]
		public NWN2SpellCollection[] KnownSpells
		{
			get{return m_cKnownSpells;}
			set{m_cKnownSpells = value;}
		}
		

		/// <summary>
		/// Constructor. Initializes collections of spell lists. These may or may not be populated with spells depending on class.
		/// </summary>
		public NWN2ClassInfo()
		{
			// Every level gets an empty collection, so loading can Add without null checks.
			for(int i = 0;i<10;i++)
			{
				m_cMemorizedSpells[i] = new NWN2SpellCollection();
				m_cKnownSpells[i] = new NWN2SpellCollection();
			}
		}
		
		/// <summary>
		/// Formats object as string.
		/// </summary>
		/// <returns>Class name and level</returns>
		public override string ToString()
		{ 
			return Class.ToString() + " (" + m_sLevel.ToString() + ")";
		}
		
		/// <summary>
		/// Compares this to another class info object.
		/// </summary>
		/// <param name="obj">Object to be compared to</param>
		/// <returns>bool indicating if same or not</returns>
		public override bool Equals(object obj)
		{
			NWN2ClassInfo	other = obj as NWN2ClassInfo;
			
			if(other == null) return false;
			
			if(!Class.Equals(other.Class)) return false;
			if(Level != other.Level) return false;
			
			// Arrays of different lengths differ. In the loops below, a null slot only matches a
			// null slot.
			if(MemorizedSpells.Length != other.MemorizedSpells.Length) return false;
			if(KnownSpells.Length != other.KnownSpells.Length) return false;
			
			for(int i =0; i < MemorizedSpells.Length;i++)
			{
				if(MemorizedSpells[i] == null || other.MemorizedSpells[i] == null)
				{
					if(MemorizedSpells[i] == null ^ other.MemorizedSpells[i] == null)
						return false;
				}
				else if(!MemorizedSpells[i].Equals(other.MemorizedSpells[i]))
					return false;
			}
			for(int i = 0; i < KnownSpells.Length; i++)
			{
				if(KnownSpells[i] == null || other.KnownSpells[i] == null)
				{
					if(KnownSpells[i] == null ^ other.KnownSpells[i] == null)
						return false;
				}
				else if(!KnownSpells[i].Equals(other.KnownSpells[i]))
					return false;
			}
	
			return true;
		}
		
		/// <summary>
		/// Required by overriding equals.
		/// </summary>
		/// <returns>HashCode</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}
		
		/// <summary>
		/// Serializes to GFF Struct.
		/// </summary>
		/// <returns>GFF struct.</returns>
		public GFFStruct 	SaveToStruct()
		{
			GFFStruct	cStruct = new GFFStruct();
			
			// Need to explicitly say that this isn't a GIT thing
			cStruct.StructType = 2;
			
			// Only the row index of the class is stored.
			cStruct.Fields.Add(GFFField.CreateGFFField("Class",		m_cClass.Row));
			cStruct.Fields.Add(GFFField.CreateGFFField("ClassLevel",m_sLevel));
			
			// Writes one pair of lists per level, for example MemorizedList3 and KnownList3 for
			// level 3. Empty collections still write empty lists. Writing stops at the first null
			// memorized slot, and the known slot at each written level must be non-null.
			for(int i = 0;i<10 && m_cMemorizedSpells[i] != null;i++)
			{
				GFFList	cMemorized = new GFFList();
				GFFList cKnown = new GFFList();
	
				foreach(NWN2SpellInfo info in m_cMemorizedSpells[i])
					cMemorized.StructList.Add(info.SaveToStruct());
			
				foreach(NWN2SpellInfo info in m_cKnownSpells[i])
					cKnown.StructList.Add(info.SaveToStruct());
		
				string	sMemorizedListField = "MemorizedList" + i.ToString();
				string	sKnownListField = "KnownList" + i.ToString();
				
				cStruct.Fields.Add(GFFField.CreateGFFField(sMemorizedListField, cMemorized));
				cStruct.Fields.Add(GFFField.CreateGFFField(sKnownListField, cKnown));
			}

			return cStruct;
		}
		
		/// <summary>
		/// Deserializes from GFF Struct.
		/// </summary>
		/// <param name="cStruct">GFF struct</param>
		/// <returns>The deserialized NWN2ClassInfo object.</returns>
		static public NWN2ClassInfo CreateFromStruct(GFFStruct	cStruct)
		{
			NWN2ClassInfo cNWN2ClassInfo		= new NWN2ClassInfo();
			
			// Missing fields default to class row 0 and level 0.
			cNWN2ClassInfo.Class.Row						= cStruct.GetIntSafe("Class", 0);
			cNWN2ClassInfo.Level	= cStruct.GetShortSafe("ClassLevel", 0);
			
			// Spell lists are read only when the classes table's SpellCaster column for this row
			// is "1". For other classes, stored spell lists are ignored, although SaveToStruct
			// writes them regardless.
			if(TwoDAManager.Instance.Get(new OEIResRef("classes"))["SpellCaster"][cNWN2ClassInfo.m_cClass.Row]=="1")
			{
				for(int i = 0;i<10;i++)
				{
					string	sMemorizedListField = "MemorizedList" + i.ToString();
					
					// Read memorized spells
					foreach(GFFStruct info in cStruct.GetListSafe(sMemorizedListField).StructList)
						cNWN2ClassInfo.m_cMemorizedSpells[i].Add(NWN2SpellInfo.CreateFromStruct(info));

					string	sKnownListField = "KnownList" + i.ToString();
					
					// Read known spells
					foreach(GFFStruct info in cStruct.GetListSafe(sKnownListField).StructList)
						cNWN2ClassInfo.m_cKnownSpells[i].Add(NWN2SpellInfo.CreateFromStruct(info));
					
				}
			}
			return cNWN2ClassInfo;
		}
	}

	/// <summary>
	/// Collection of Class and Level information
	/// </summary>
	[Serializable]
	[OEICollectionType(typeof(NWN2ClassInfo))]
	public class NWN2ClassInfoCollection : OEICollectionWithEvents
	{

		/// <summary>
		/// Wrapper around the indexer for returning the item as the correct type
		/// </summary>
		public NWN2ClassInfo this[int iIndex]
		{
			get{return List[iIndex] as NWN2ClassInfo;}
		}

		/// <summary>
		/// Wrapper for adding the specified class info
		/// </summary>
		/// <param name="cClass">Class info to add</param>
		public int	Add(NWN2ClassInfo	cClass)
		{
			return List.Add(cClass);
		}

		/// <summary>
		/// Wrapper for removing the specified class info
		/// </summary>
		/// <param name="cClass">Class info to remove</param>
		/// <returns>The removed class info</returns>
		public NWN2ClassInfo	Remove(NWN2ClassInfo	cClass)
		{
			if(List.Contains(cClass))
				List.Remove(cClass);
			return cClass;
		}

		/// <summary>
		/// Removeds the class info at the specified index
		/// </summary>
		/// <param name="iIndex">Index of item to remove</param>
		/// <returns>Removed item</returns>
		public NWN2ClassInfo	Remove(int iIndex)
		{
			NWN2ClassInfo	cClass = this[iIndex];
			List.RemoveAt(iIndex);

			return cClass;
		}

		/// <summary>
		/// Wrapper around Contains method
		/// </summary>
		/// <param name="cClass">Class info to check if in collection</param>
		/// <returns>True if class info is in collection</returns>
		public bool	Contains(NWN2ClassInfo	cClass)
		{
			return List.Contains(cClass);
		}
	}
}
