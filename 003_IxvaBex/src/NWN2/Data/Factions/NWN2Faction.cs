/*
 * Keeps a module's faction list and the square matrix of standings between the factions. The
 * matrix is seeded from the repute 2DA table and read from or written to a GFF file of type "FAC
 * ". NWN2FactionData attaches handlers to the collection's insert, remove and clear events before
 * it adds anything, and each handler rebuilds the matrix so its size tracks the faction count. A
 * faction's ID is expected to equal its position in the list: loading assigns it, and removal
 * keeps it by decrementing later IDs. Standings are written to file with the two IDs swapped, and
 * loading swaps them back.
 */
using DaltaVex.Utils;
using DaltaVex.IO.GFF;
using System.ComponentModel;
using DaltaVex.IO;
using DaltaVex.IO.TwoDA;
using System.Globalization;
using System.IO;

namespace IxvaBex.NWN2.Data.Factions
{
	#region NWN2Faction
	[GroupEnabler("Default", true, false, "Name", "ID", "Global")]
	[TypeConverter(typeof(GroupEnablerTypeConverter))]
	public class NWN2Faction
	{
		/// <summary>
		/// Value a faction keeps until it is given an ID; the two-argument constructor and
		/// CreateFromStruct leave it in place.
		/// </summary>
		public static readonly uint INVALID_FACTION_ID = uint.MaxValue;

		public static readonly uint STANDARD_FACTION_PC = 0;

		public static readonly uint STANDARD_FACTION_HOSTILE = 1;

		public static readonly uint STANDARD_FACTION_COMMONER = 2;

		public static readonly uint STANDARD_FACTION_MERCHANT = 3;

		public static readonly uint STANDARD_FACTION_DEFENDER = 4;

		/// <summary>
		/// The five standard factions occupy IDs 0 through 4, and FactionIDIsDefault tests this
		/// inclusive range.
		/// </summary>
		public static readonly uint STANDARD_FACTION_FIRST = STANDARD_FACTION_PC;

		public static readonly uint STANDARD_FACTION_LAST = STANDARD_FACTION_DEFENDER;


		/// <summary>
		/// Standings run from 0 to 100, and every row and column added for a new faction starts at
		/// this value.
		/// </summary>
		public static readonly int FACTION_STANDING_NEUTRAL = 50;

		public static readonly int FACTION_STANDING_HOSTILE_ABSOLUTE = 0;

		public static readonly int FACTION_STANDING_HOSTILE_THRESHDHOLD = 10;

		public static readonly int FACTION_STANDING_FRIENDLY_THRESHOLD = 90;

		public static readonly int FACTION_STANDING_FRIENDLY_ABSOLUTE = 100;

		public static readonly int FACTION_STANDING_MIN = FACTION_STANDING_HOSTILE_ABSOLUTE;

		public static readonly int FACTION_STANDING_MAX = FACTION_STANDING_FRIENDLY_ABSOLUTE;


		#region Attributes
		[OEILocalization.OEICategory(typeof(IxvaBexResourceDummy), "Faction")]
		[OEILocalization.OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2Faction_Name")]
		public string Name
		{
			get { return m_sName; }
			set { m_sName = value; }
		}

		/// <summary>
		/// This must remain public or the grid becomes editable.
		/// </summary>
		[Browsable(false)]
		[ReadOnly(true)]
		public bool Default
		{
			// True for IDs 0 to 4, so INVALID_FACTION_ID and any added faction report false.
			get
			{
				return FactionIDIsDefault( m_uiID );
			}
		}

		[OEILocalization.OEICategory(typeof(IxvaBexResourceDummy), "Faction")]
		[OEILocalization.OEIDescription(typeof(IxvaBexResourceDummy), "Description_IxvaBex_NWN2_Data_NWN2Faction_Global")]
		public bool Global
		{
			get { return m_bGlobal; }
			set { m_bGlobal = value; }
		}


		[OEILocalization.OEICategory(typeof(IxvaBexResourceDummy), "Faction")]
		[ReadOnly(true)]
		public uint ID
		{
			get { return m_uiID; }
			set { m_uiID = value; }
		}
		#endregion

		#region Member Variables
		public string m_sName = "";
		public bool m_bGlobal = false;
		public uint m_uiID = INVALID_FACTION_ID;
		#endregion

		#region Initialization
		public NWN2Faction( string sName, bool bGlobal)
		{
			m_sName = sName;
			m_bGlobal = bGlobal;
		}
		public NWN2Faction( string sName, uint uID, bool bGlobal)
		{
			m_sName = sName;
			m_bGlobal = bGlobal;
			m_uiID = uID;
		}
		/// <summary>
		/// The ID is not read from the struct; OEIUnserialize assigns it from the list position
		/// afterwards. A missing FactionGlobal word reads as 0, which means not global.
		/// </summary>
		public static NWN2Faction CreateFromStruct( GFFStruct cStruct)
		{
			bool bGlobal = cStruct.GetWordSafe( "FactionGlobal", 0) != 0;
			return new NWN2Faction( cStruct.GetStringSafe( "FactionName"), bGlobal);
		}
		/// <summary>
		/// Only the global flag, as 0 or 1, and the name are written; OEISerialize carries the ID
		/// through the struct's position and StructType.
		/// </summary>
		public GFFStruct SaveToStruct()
		{
			GFFStruct cStruct = new GFFStruct();

			cStruct.Fields.Add( GFFField.CreateGFFField( "FactionGlobal", (ushort)(m_bGlobal ? 1 : 0)));
			cStruct.Fields.Add( GFFField.CreateGFFField( "FactionName", m_sName));

			return cStruct;
		}
		#endregion

		#region Helper Methods
		public static bool FactionIDIsDefault( uint uID)
		{
			return uID >= STANDARD_FACTION_FIRST && uID <= STANDARD_FACTION_LAST;
		}
		#endregion 
	}
	#endregion

	#region NWN2FactionCollection
	public class NWN2FactionCollection : OEICollectionWithEvents
	{
		public NWN2Faction this[ int iIndex]
		{
			get { return List[iIndex] as NWN2Faction; }
		}

		public int Add( NWN2Faction cFaction)
		{
			return List.Add( cFaction);
		}

		/// <summary>
		/// Removing a faction that is not in the list changes nothing and still returns the
		/// argument.
		/// </summary>
		public NWN2Faction Remove( NWN2Faction cFaction) {
			if (List.Contains(cFaction))
			{
				List.Remove(cFaction);
			}
			
			return cFaction;
		}

		/// <summary>
		/// The faction is read before removal so it can be returned; an index outside the list
		/// fails in the indexer or in RemoveAt.
		/// </summary>
		public NWN2Faction Remove( int iIndex) {
			NWN2Faction cFaction = this[iIndex];
			
			List.RemoveAt(iIndex);

			return cFaction;
		}

		public bool Contains( NWN2Faction cFaction)
		{
			return List.Contains( cFaction);
		}
	}
	#endregion

	#region NWN2FactionData
	public class NWN2FactionData : DaltaVex.IO.IOEISerializable, INWN2Exportable
	{
		#region Member Variables
		/// <summary>
		/// The handlers attached in the constructor react to this collection's events and keep
		/// m_cStandings sized to its count.
		/// </summary>
		NWN2FactionCollection m_cFactions = new NWN2FactionCollection();
		/// <summary>
		/// Holds standings indexed by faction position as [source, target]. It starts at 1x1 and is
		/// replaced, not resized, on each change, and it is null after a Clear until the next Add.
		/// </summary>
		int[,] m_cStandings = new int[1,1];

		private IResourceEntry m_cFactionResource;

		/// <summary>
		/// OEIUnserialize(string) sets this, and the parameterless OEISerialize uses it to write
		/// back to the same path.
		/// </summary>
		private string m_sFilename = string.Empty;
		#endregion

		#region Properties
		[Browsable(false)]
		public string VersionControlName
		{
			get { return Resource != null ? Resource.FullName : string.Empty; }
		}

		[Browsable(false)]
		public NWN2FactionCollection Factions
		{
			get { return m_cFactions; }
		}
		[Browsable(false)]
		public string Filename
		{
			get { return m_sFilename; }
			set { m_sFilename = value; }
		}
		#endregion

		#region ITemplate Stuff
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IResourceEntry Resource
		{
			get { return m_cFactionResource; }
			set { m_cFactionResource = value; }
		}
		#endregion

		#region Initialization
		public NWN2FactionData()
		{
			// The handlers are attached before AddDefaultFactions so that each of its five Adds
			// grows the matrix; the seeding loop there relies on the matrix being 5x5.
			m_cFactions.Inserted += new OEICollectionWithEvents.ChangeHandler(HandleFactionInserted);
			m_cFactions.Removed += new OEICollectionWithEvents.ChangeHandler(HandleFactionRemoved);
			m_cFactions.Cleared += new OEICollectionWithEvents.ClearHandler( HandleFactionsCleared );
			
			AddDefaultFactions();
		}

		void HandleFactionInserted(OEICollectionWithEvents cList, int index, object value)
		{
			// Copies the old square into the top-left of a new one that is one larger, then fills
			// the last row and column with neutral, so the new faction is taken to be the last
			// one. After a Clear the old matrix is null, but with one faction the copy loop runs
			// zero times, so the first Add yields a 1x1 neutral matrix.
			int[,] cPreviousStandings = m_cStandings;
			m_cStandings = new int[m_cFactions.Count, m_cFactions.Count];
			for (int i = 0; i < m_cFactions.Count - 1; i++)
			{
				for (int j = 0; j < m_cFactions.Count - 1; j++)
				{
					m_cStandings[i, j] = cPreviousStandings[i, j];
				}
			}
			for (int i = 0; i < m_cFactions.Count; i++)
			{
				m_cStandings[m_cFactions.Count - 1, i] = NWN2Faction.FACTION_STANDING_NEUTRAL;
				m_cStandings[i, m_cFactions.Count - 1] = NWN2Faction.FACTION_STANDING_NEUTRAL;
			}
		}

		void HandleFactionRemoved(OEICollectionWithEvents cList, int index, object value)
		{
			// The count already excludes the removed faction, so the old matrix is Count+1 wide.
			// Rows and columns at the removed index are skipped and later ones shift back by one:
			// with three factions and index 1 removed, old rows 0 and 2 become new rows 0 and 1,
			// and the columns move the same way.
			int[,] cPreviousStandings = m_cStandings;
			m_cStandings = new int[m_cFactions.Count, m_cFactions.Count];

			int iAdditionalIndex = 0;
			for (int i = 0; i < m_cFactions.Count + 1; i++)
			{
				if (i == index)
				{
					iAdditionalIndex = -1;
				} 
				else
				{
					int iAdditionalIndex2 = 0;
					for (int j = 0; j < m_cFactions.Count + 1; j++)
					{
						if (j == index)
						{
							iAdditionalIndex2 = -1;
						}
						else
						{
							m_cStandings[i + iAdditionalIndex, j + iAdditionalIndex2] = cPreviousStandings[i, j];
						}
					}
				}
			}
			// Keeps IDs equal to positions: IDs 0, 1, 2 with index 1 removed leave 0 and 2, which
			// become 0 and 1.
			for (int i = 0; i < m_cFactions.Count; i++)
			{
				if (m_cFactions[i].ID > index)
				{
					m_cFactions[i].ID--;
				}
			}
		}

		void HandleFactionsCleared( OEICollectionWithEvents cList )
		{
			// The next Add rebuilds the matrix from nothing, as traced in HandleFactionInserted.
			m_cStandings = null;
		}

		/** Return's the faction object with the given ID or null if it does not exist. */
		public NWN2Faction GetFactionByID( uint uiID )
		{
			// Linear scan that returns the first faction whose ID matches.
			foreach (NWN2Faction cTestFaction in m_cFactions)
			{
				if (cTestFaction.ID == uiID)
				{
					return cTestFaction;
				}
			}

			return null;
		}

		private void AddDefaultFactions()
		{
			// LOAD REPUTE.2DA
			DaltaVex.IO.TwoDA.TwoDAFile cReputations = DaltaVex.IO.TwoDA.TwoDAManager.Instance.Get(new OEIResRef("repute"));

			// LABEL supplies the names, and each of the other four columns gives that faction's
			// standing toward every row.
			TwoDAColumn cLabelColumn = cReputations["LABEL"];
			TwoDAColumn cHostileColumn = cReputations["HOSTILE"];
			TwoDAColumn cCommonerColumn = cReputations["COMMONER"];
			TwoDAColumn cMerchantColumn = cReputations["MERCHANT"];
			TwoDAColumn cDefenderColumn = cReputations["DEFENDER"];

			// Indexed by faction ID. Slot 0 holds the label column only to keep the positions
			// aligned; a source index of 0 always takes the PC branch below, so that column is
			// never parsed as a number.
			TwoDAColumn[] cStandingColumns =
				new TwoDAColumn[] {
					cLabelColumn,
					cHostileColumn,
					cCommonerColumn,
					cMerchantColumn,
					cDefenderColumn
				}; 

			// ADD THE DEFAULTS FIRST
			bool bGlobal = false;
			NWN2Faction cPC = new NWN2Faction(cLabelColumn[(int)NWN2Faction.STANDARD_FACTION_PC], NWN2Faction.STANDARD_FACTION_PC, bGlobal);
			m_cFactions.Add(cPC);
			NWN2Faction cHostile = new NWN2Faction(cLabelColumn[(int)NWN2Faction.STANDARD_FACTION_HOSTILE], NWN2Faction.STANDARD_FACTION_HOSTILE, bGlobal);
			m_cFactions.Add(cHostile);
			NWN2Faction cCommoner = new NWN2Faction(cLabelColumn[(int)NWN2Faction.STANDARD_FACTION_COMMONER], NWN2Faction.STANDARD_FACTION_COMMONER, bGlobal);
			m_cFactions.Add(cCommoner);
			NWN2Faction cMerchant = new NWN2Faction(cLabelColumn[(int)NWN2Faction.STANDARD_FACTION_MERCHANT], NWN2Faction.STANDARD_FACTION_MERCHANT, bGlobal);
			m_cFactions.Add(cMerchant);
			NWN2Faction cDefender = new NWN2Faction(cLabelColumn[(int)NWN2Faction.STANDARD_FACTION_DEFENDER], NWN2Faction.STANDARD_FACTION_DEFENDER, bGlobal);
			m_cFactions.Add(cDefender);

			for (int i = 0; i < m_cFactions.Count; i++)
			{
				for (int j = 0; j < m_cFactions.Count; j++)
				{


					// Any pair involving the PC faction bypasses the table, and only source
					// Hostile gets 0: m_cStandings[1,0] is 0 while m_cStandings[0,1] is 100.
					if (i == NWN2Faction.STANDARD_FACTION_PC || j == NWN2Faction.STANDARD_FACTION_PC)
					{
						// Relations involving the PC faction are friendly, except those of the hostile faction.
						if (i == NWN2Faction.STANDARD_FACTION_HOSTILE)
						{
							m_cStandings[i, j] = NWN2Faction.FACTION_STANDING_HOSTILE_ABSOLUTE;
						}
						else
						{
							m_cStandings[i, j] = NWN2Faction.FACTION_STANDING_FRIENDLY_ABSOLUTE;
						}
					}
					else
					{
						// The standing of faction i toward faction j comes from column i, row j,
						// parsed with the invariant culture; a cell that is not an integer throws.
						m_cStandings[i, j] = int.Parse(cStandingColumns[i][j], NumberFormatInfo.InvariantInfo);
					}
				}
			}
		}

		#endregion

		#region Unserialization

		public void OEIUnserialize(string sFilename)
		{
			// Stored first so that OEISerialize() later writes to the file just read.
			m_sFilename = sFilename;

			using (FileStream cInputStream = new FileStream(sFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				OEIUnserialize(cInputStream);
				cInputStream.Close();
			}
		}

		public void OEIUnserialize(Stream cStream)
		{
			GFFFile cGFF = new GFFFile(cStream);

			// Clearing nulls the matrix and each Add below rebuilds it, so after the list is read
			// every pair is neutral until RepList overwrites it.
			m_cFactions.Clear();

			GFFList cFactionList = cGFF.TopLevelStruct.GetListSafe("FactionList");

			for (int i=0; i<cFactionList.StructList.Count; i++)
			{
				NWN2Faction cFaction = NWN2Faction.CreateFromStruct(cFactionList[i]);
				// IDs are list positions, which match the matrix indices used by RepList.
				cFaction.m_uiID = (uint)i;

				m_cFactions.Add(cFaction);
			}

			GFFList cRepList = cGFF.TopLevelStruct.GetListSafe("RepList");

			for (int i=0; i<cRepList.StructList.Count; i++)
			{
				GFFStruct cSource = cRepList[i];
				uint uiFactionID1 = cSource.GetDwordSafe("FactionID1", 0);
				uint uiFactionID2 = cSource.GetDwordSafe("FactionID2", 0);
				// A missing rep defaults to 100 and a missing ID to 0. Both IDs must be below the
				// faction count to index the matrix.
				uint uiFactionRep = cSource.GetDwordSafe("FactionRep", 100);
				

				// recall CNWSFaction::LoadFactionData has how the 2da is used, it is transposed.
				m_cStandings[ uiFactionID2, uiFactionID1 ] = (int)uiFactionRep;
			}
		}

		#endregion

		#region Serialization

		public void OEISerialize( string sFilename)
		{
			using (FileStream cOutputStream = CommonUtils.CreateWriteStreamOverwriteReadOnly(sFilename, FileMode.Create, FileAccess.Write, FileShare.None))
			{
				OEISerialize(cOutputStream);

				cOutputStream.Close();
			}
		}

		public void OEISerialize( Stream cStream)
		{
			GFFFile cGFF = new GFFFile();
			// Four-character type tag stored in the GFF header.
			cGFF.FileHeader.FileType = "FAC ";

			GFFList cFactionList = new GFFList();

			for (int iIndex=0; iIndex<m_cFactions.Count; iIndex++)
			{
				GFFStruct cFactionStruct = m_cFactions[iIndex].SaveToStruct();
				// The struct type records the faction's position, which becomes its ID on load.
				cFactionStruct.StructType = (uint)iIndex;
				cFactionList.StructList.Add(cFactionStruct);
			}

			cGFF.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("FactionList", cFactionList));

			GFFList cRepList = new GFFList();

			// recall CNWSFaction::LoadFactionData has how the 2da is used, it is transposed.
			for (int i=0; i<m_cFactions.Count; i++)
			{
				for (int j=0; j<m_cFactions.Count; j++)
				{
					GFFStruct cStanding = new GFFStruct();

					// Row i is written as FactionID2 and column j as FactionID1, the same swap
					// that OEIUnserialize reverses, so a save and load round trip keeps each
					// standing in place. With n factions, n*n entries are written, including each
					// faction toward itself.
					cStanding.Fields.Add( GFFField.CreateGFFField("FactionID1", (uint) j));
					cStanding.Fields.Add( GFFField.CreateGFFField("FactionID2", (uint) i));
					cStanding.Fields.Add( GFFField.CreateGFFField("FactionRep", (uint) m_cStandings[i,j]));

					cRepList.StructList.Add(cStanding);
				}
			}

			cGFF.TopLevelStruct.Fields.Add(GFFField.CreateGFFField("RepList", cRepList));

			cGFF.Save(cStream);
		}

		public void OEISerialize()
		{
			// Writes to the path remembered by OEIUnserialize(string) or set through Filename.
			OEISerialize(m_sFilename);
		}
		#endregion

		#region INWN2Exportable implementation
		public ResourceEntryCollection GetResourcesToExport()
		{
			return new ResourceEntryCollection( new IResourceEntry[] { Resource} );
		}

		public ResourceEntryCollection GetResourcesToVersionControl()
		{
			return GetResourcesToExport();
		}

		public ResourceEntryCollection GetResourceDependencies()
		{
			return new ResourceEntryCollection();
		}
		#endregion

		#region utility functions
		/// <summary>
		/// Indices are list positions and are not looked up by ID; values out of range throw from
		/// the array access.
		/// </summary>
		public int GetStanding( int iSource, int iTarget )
		{
			return m_cStandings[ iSource, iTarget ];
		}
		public void SetStanding( int iSource, int iTarget, int iStanding )
		{
			m_cStandings[iSource, iTarget ] = iStanding;
		}
		#endregion
	}
	#endregion
}
