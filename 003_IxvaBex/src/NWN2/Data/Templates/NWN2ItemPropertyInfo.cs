/*
 * Describes one item property as row references into 2DA tables, most of them derived from the
 * itempropdef row that PropertyName points at. Getters such as CostTable, Subtype and Param1Table
 * rewrite their reference's row or table name on every read, so PropertyName must be set before
 * they give meaningful results. CreateFromStruct and SaveToStruct map GFF fields onto these
 * references, and ToString joins the looked-up names into one display line.
 */
using System;
using System.Globalization;
using System.Text;
using System.ComponentModel;
using DaltaVex.Utils;
using DaltaVex.IO.GFF;
using DaltaVex.IO.TwoDA;



namespace IxvaBex.NWN2.Data.Templates
{
	[Serializable]
	[TypeConverter(typeof(GroupEnablerTypeConverter))]
	[GroupEnabler("HasParam1", true, true, new string[] {"Param1Value"})]
	public class NWN2ItemPropertyInfo
	{
		#region Construction/Destruction

		public NWN2ItemPropertyInfo()
		{
		}

		#endregion

		#region Properties

		private TwoDAReference			m_cCostTable			= new TwoDAReference("iprp_costtable", "Name", false);
		[Browsable(false)]
		[RefreshProperties(RefreshProperties.All)]
		public TwoDAReference			CostTable
		{
			get 
			{
				// The row is re-derived on every read from itempropdef's CostTableResRef cell for
				// the current property, so a row given through the setter lasts only until the
				// next get. A cell of "2" gives row 2, and an empty or non-numeric cell gives row
				// 0.
				TwoDAColumn	cCostTableResRefColumn	= TwoDAManager.Instance.Get( "itempropdef" )[ "CostTableResRef" ];
				int		iRow	= 0;
				if ( int.TryParse( cCostTableResRefColumn[ PropertyName.Row ], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out iRow ) == false )
				{
					iRow	= 0;
				}

				m_cCostTable.Row	= iRow;
				return m_cCostTable;
			}
			set { m_cCostTable = value; }
		}

		private TwoDAReference			m_cCostValue			= new TwoDAReference("", "Name", true);
		public TwoDAReference			CostValue
		{
			get 
			{
				// On the first read, if nothing was assigned and the row is still 0, the reference
				// is rebuilt on the table named by CostTable.ToString(). The flag then stops this
				// from happening again.
				if(( m_bPropertiesSet == false ) && ( m_cCostValue.Row == 0 ))
				{
					m_sCostValueTableName	= CostTable.ToString();

					m_cCostValue			= new TwoDAReference( m_sCostValueTableName, "Name", true, 1 );

					m_bPropertiesSet		= true;
				}

				return m_cCostValue;
			}
			set 
			{ 
				m_cCostValue = value; 
				// Assigning also sets the flag, so an assigned value is never replaced by the lazy
				// setup.
				m_bPropertiesSet	= true; 
			}
		}

		[Browsable(false)]
		public bool HasSubType
		{
			get
			{
				TwoDAFile cItemPropDef = TwoDAManager.Instance.Get("itempropdef");
				TwoDAColumn cSubtypeType = cItemPropDef["SubTypeResRef"];
				TwoDAColumn cParam1Type = cItemPropDef["Param1ResRef"];

				// An empty SubTypeResRef cell means the property has no subtype table.
				if (cSubtypeType[PropertyName.Row] == string.Empty)
					return false;
				return true;
			}
		}

		[Browsable(false)]
		public bool HasParam1
		{
			get
			{
				TwoDAFile cItemPropDef = TwoDAManager.Instance.Get("itempropdef");
				TwoDAColumn cSubtypeType = cItemPropDef["SubTypeResRef"];
				TwoDAColumn cParam1Type = cItemPropDef["Param1ResRef"];

				// Without a subtype, the answer comes from the property's own Param1ResRef cell.
				// With a subtype, it depends only on whether the subtype table has a Param1ResRef
				// column.
				if (cSubtypeType[PropertyName.Row] == string.Empty)
				{
					return (cParam1Type[PropertyName.Row] != string.Empty);
				}
				else
				{
					TwoDAFile cSubtypeFile = TwoDAManager.Instance.Get(cSubtypeType[PropertyName.Row]);
					return (cSubtypeFile["Param1ResRef"] != null);
				}
			}
		}

		private TwoDAReference				m_cParam1Table			= new TwoDAReference("iprp_paramtable", "Name", true);
		[Browsable(false)]
		[RefreshProperties( RefreshProperties.All )]
		public TwoDAReference				Param1Table
		{
			get 
			{
				TwoDAFile cItemPropDef = TwoDAManager.Instance.Get("itempropdef");
				string sParam1TableIndex = cItemPropDef["Param1ResRef"][PropertyName.Row];

				if (sParam1TableIndex != string.Empty)
				{
					// A cell that fails to parse is ignored, and the previous row stays in place.
					try { m_cParam1Table.Row = int.Parse(sParam1TableIndex, System.Globalization.NumberFormatInfo.InvariantInfo); }
					catch (Exception) { }
				}
				else
				{
					TwoDAColumn cSubtypeType = cItemPropDef["SubTypeResRef"];
					if (cSubtypeType[PropertyName.Row] != string.Empty)
					{
						TwoDAFile cSubtypeFile = TwoDAManager.Instance.Get(cSubtypeType[PropertyName.Row]);
						TwoDAColumn cParam1Values = cSubtypeFile["Param1ResRef"];
						if (cParam1Values != null)
						{
							// Here the cell is read at the subtype's row in the subtype table.
							try { m_cParam1Table.Row = int.Parse(cParam1Values[Subtype.Row], System.Globalization.NumberFormatInfo.InvariantInfo); }
							catch (Exception) { }
						}
					}
				}

				return m_cParam1Table;
			}
			set { m_cParam1Table = value; }
		}

		private TwoDAReference				m_cParam1Value			= new TwoDAReference("", "Name", true);
		public TwoDAReference				Param1Value
		{
			get 
			{ 
				TwoDAFile cParamTables = TwoDAManager.Instance.Get("iprp_paramtable");
				// This reads the field, not Param1Table, so the table name comes from whatever row
				// was last loaded into or derived for it.
				m_cParam1Value.TwoDAName = cParamTables["TableResRef"][m_cParam1Table.Row];
				return m_cParam1Value;
			}
			set { m_cParam1Value = value; }
		}
		
		private TwoDAReference				m_cParam2Table			= new TwoDAReference("iprp_paramtable", "Name", true);
		[Browsable(false)]
		[RefreshProperties( RefreshProperties.All )]
		public TwoDAReference				Param2Table
		{
			get { return m_cParam2Table; }
			set { m_cParam2Table = value; }
		}

		private TwoDAReference				m_cParam2Value			= new TwoDAReference("", "Name", true);
		[Browsable(false)]
		public TwoDAReference				Param2Value
		{
			get 
			{
				TwoDAFile cParamTables = TwoDAManager.Instance.Get("iprp_paramtable");
				// Param2Table is never derived, so this row is the one loaded from the struct or
				// set directly.
				m_cParam2Value.TwoDAName = cParamTables["TableResRef"][m_cParam2Table.Row];
				return m_cParam2Value;
			}
			set { m_cParam2Value = value; }
		}

		private TwoDAReference				m_cPropertyName			= new TwoDAReference("itempropdef", "Name", true);
		[Browsable(false)]
		[RefreshProperties(RefreshProperties.All)]
		public TwoDAReference			PropertyName
		{
			get { return m_cPropertyName; }
			set { m_cPropertyName = value; }
		}

		private TwoDAReference			m_cSubtype				= new TwoDAReference("", "Label", false);
		[Browsable(false)]
		public TwoDAReference			Subtype
		{
			get
			{
				TwoDAFile cItemPropDef = TwoDAManager.Instance.Get("itempropdef");
				// The row loaded from GFF is kept; only the table name follows the current
				// property.
				m_cSubtype.TwoDAName = cItemPropDef["SubTypeResRef"][m_cPropertyName.Row];
				return m_cSubtype;
			}
			set { m_cSubtype = value; }
		}

		#endregion

		#region Internal Functions

		public override string ToString()
		{
			StringBuilder	cBuilder	= new StringBuilder();
			// A full result looks like "Name: SubtypeName [Cost] [ParamTable: ParamValue]", and
			// each part is left out when its text is empty.
			cBuilder.Append(PropertyName.ToString());

			if (HasSubType == true)
			{
				cBuilder.Append(": ");
				// The subtype text comes from the Name column of its own table, not from the Label
				// column that the Subtype reference uses.
				TwoDAColumn cNameColumn = TwoDAManager.Instance.Get(Subtype.TwoDAName).Columns["Name"];
				cBuilder.Append(cNameColumn[Subtype.Row]);
			}

			if ((CostValue.TwoDAName != null) && (CostValue.TwoDAName.Length > 0) && (CostValue.ToString() != string.Empty))
			{
				cBuilder.Append(" [");
				cBuilder.Append(CostValue.ToString());
				cBuilder.Append("]");
			}

			if ((HasParam1 == true) && (Param1Value.TwoDAName != null) && (Param1Value.TwoDAName.Length > 0))
			{
				string	sName	= Param1Table.ToString();
				string	sValue	= Param1Value.ToString();

				if(( sName != string.Empty ) || ( sValue != String.Empty ))
				{
					cBuilder.Append(" [");

					if( sName != string.Empty )
					{
						cBuilder.Append( Param1Table.ToString());
						cBuilder.Append( ": " );
					}

					if ( sValue != string.Empty )
					{
						cBuilder.Append(Param1Value.ToString());
					}

					cBuilder.Append("]");
				}
			}

			return cBuilder.ToString();
		}

		public static NWN2ItemPropertyInfo CreateFromStruct(GFFStruct cStruct)
		{
			TwoDAReference cCostValueReference = new TwoDAReference("iprp_chargecost", "Name", true, 1);
			// CostValue = { ... } reads the CostValue getter, so the lazy setup runs here. It
			// comes after m_cPropertyName so that CostTable already sees the loaded property row.
			return new NWN2ItemPropertyInfo()
			{
				m_cParam1Table   = { RowByte = cStruct.GetByteSafe("Param1", 0) },
				m_cParam1Value	 = { RowByte = cStruct.GetByteSafe("Param1Value", 0) },
				m_cParam2Table   = { RowByte = cStruct.GetByteSafe("Param2", 0) },
				m_cParam2Value	 = { RowByte = cStruct.GetByteSafe("Param2Value", 0) },
				m_cPropertyName  = { RowWORD = cStruct.GetWordSafe("PropertyName", 0) },
				m_cSubtype		 = { RowWORD = cStruct.GetWordSafe("Subtype", 0) },
				CostValue		 = { RowWORD = cStruct.GetWordSafe("CostValue", cCostValueReference.RowWORD) }
			};
		}

		public GFFStruct SaveToStruct()
		{
			// ChanceAppear is always 100. CostTable and CostValue go through their getters, so the
			// saved cost table row is the one derived from the property.
			return new GFFStruct()
			{
				Fields = 
				{
					GFFField.CreateGFFField("ChanceAppear",	(byte)100),
					GFFField.CreateGFFField("CostTable", CostTable.RowByte),
					GFFField.CreateGFFField("CostValue", CostValue.RowWORD),
					GFFField.CreateGFFField("Param1", m_cParam1Table.RowByte),
					GFFField.CreateGFFField("Param1Value", m_cParam1Value.RowByte),
					GFFField.CreateGFFField("Param2", m_cParam2Table.RowByte),
					GFFField.CreateGFFField("Param2Value", m_cParam2Value.RowByte),
					GFFField.CreateGFFField("PropertyName", m_cPropertyName.RowWORD),
					GFFField.CreateGFFField("Subtype", m_cSubtype.RowWORD)
				}
			};
		}

		#endregion

		// Written by the CostValue lazy setup and not read anywhere in this class.
		private string				  m_sCostValueTableName = "";
		private bool				  m_bPropertiesSet = false;
	}
}
