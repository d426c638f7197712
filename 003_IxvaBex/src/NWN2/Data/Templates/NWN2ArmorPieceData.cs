/*
 * Holds one armor piece's look: a variation byte, a row reference into the armorvisualdata 2DA
 * table, and a base tint. Changes reported through the Changed delegate come from the property
 * setters and from the row reference's RowChanged event, which the constructor and the
 * ArmorVisualType setter subscribe to. Persistence is to a GFF struct, and both load and save are
 * virtual.
 */
using System;
using DaltaVex.IO.GFF;
using DaltaVex.IO.TwoDA;
using DaltaVex.Utils;
using System.ComponentModel;

namespace IxvaBex.NWN2.Data.Templates
{
	[Serializable]
	public class NWN2ArmorPieceData : INWN2ArmorPiece
	{
		private byte m_ucArmorVariation = 0;

		private TwoDAReference m_cArmorVisualType = new TwoDAReference("armorvisualdata", "ToolsetName", true);

		public TwoDAReference ArmorVisualType
		{
			get { return m_cArmorVisualType; }
			set
			{
				// The RowChanged subscription moves to the new reference, so a row picked on a
				// replaced reference no longer raises Changed for this piece. Null is allowed on
				// either side.
				if (m_cArmorVisualType != value)
				{
					if (m_cArmorVisualType != null)
					{
						m_cArmorVisualType.RowChanged -= new EventHandler(HandleArmorVisualTypeChange);
					}

					m_cArmorVisualType = value;

					if (m_cArmorVisualType != null)
					{
						m_cArmorVisualType.RowChanged += new EventHandler(HandleArmorVisualTypeChange);
					}

					if (this.Changed != null)
					{
						Changed(this, new AppearanceChangeEventArgs(AppearanceChangeType.All));
					}
				}
			}
		}

		private OEITintSet m_cTint = new OEITintSet();

		public OEITintSet BaseTint
		{
			get { return m_cTint; }
			set
			{
				// Unlike ArmorVisualType, nothing subscribes to the tint's own change event. Edits
				// to colors inside the tint set raise no Changed.
				if (m_cTint != value)
				{
					m_cTint = value;

					if (Changed != null)
					{
						Changed(this, new AppearanceChangeEventArgs(AppearanceChangeType.Tint));
					}
				}
			}
		}

		public byte ArmorVariation
		{
			get { return m_ucArmorVariation; }
			set
			{
				if (m_ucArmorVariation != value)
				{
					m_ucArmorVariation = value;

					if (Changed != null)
					{
						Changed(this, new AppearanceChangeEventArgs(AppearanceChangeType.All));
					}
				}
			}
		}

		private bool m_bMandatory;

		[Browsable(false)]
		public bool Mandatory
		{
			get { return m_bMandatory; }
			set { m_bMandatory = value; }
		}

		EventHandler<AppearanceChangeEventArgs> m_cChanged;

		public EventHandler<AppearanceChangeEventArgs> Changed
		{
			get
			{
				return m_cChanged;
			}
			set { m_cChanged = value; }
		}

		public NWN2ArmorPieceData(bool bMandatory)
		{
			m_bMandatory = bMandatory;

			// This hooks the default reference that the field initializer created. The setter
			// handles any reference that replaces it later.
			if (m_cArmorVisualType != null)
			{
				m_cArmorVisualType.RowChanged += new EventHandler(HandleArmorVisualTypeChange);
			}
		}

		/// <summary>
		/// Copies values into the existing reference and tint instead of sharing the source's
		/// objects. The variation is written to the field directly, so it raises no Changed of its
		/// own.
		/// </summary>
		public void CopyArmorFrom(INWN2ArmorPiece cSet)
		{
			m_cArmorVisualType.Row = cSet.ArmorVisualType.Row;
			m_cTint.Color1 = cSet.BaseTint.Color1;
			m_cTint.Color2 = cSet.BaseTint.Color2;
			m_cTint.Color3 = cSet.BaseTint.Color3;
			m_ucArmorVariation = cSet.ArmorVariation;
		}

		public virtual void LoadFromStruct(GFFStruct cStruct)
		{
			// A missing "Variation" field defaults to 1 for mandatory pieces and 0 otherwise.
			m_ucArmorVariation = cStruct.GetByteSafe("Variation", (byte)(this.Mandatory ? 1 : 0));

			byte bArmorType = cStruct.GetByteSafe("ArmorType", 0);

			// "ArmorType" serves only as the fallback when "ArmorVisualType" is absent. A struct
			// holding ArmorType 3 and no ArmorVisualType selects row 3, and with neither field the
			// row is 0. SaveIntoStruct writes only "ArmorVisualType".
			m_cArmorVisualType.RowDWORD = cStruct.GetByteSafe("ArmorVisualType", bArmorType);
			m_cTint.LoadFromStructBare(cStruct.GetStructSafe("ArmorTint"));
		}

		public virtual void SaveIntoStruct(GFFStruct cStruct)
		{
			cStruct.Fields.Add(GFFField.CreateGFFField("Variation", this.ArmorVariation));
			cStruct.Fields.Add(GFFField.CreateGFFField("ArmorVisualType", this.ArmorVisualType.RowByte));
			cStruct.Fields.Add(GFFField.CreateGFFField("ArmorTint", m_cTint.SaveToStructBare()));
		}

		private void HandleArmorVisualTypeChange(object sender, EventArgs e)
		{
			if (Changed != null)
			{
				Changed(this, new AppearanceChangeEventArgs(AppearanceChangeType.All));
			}
		}
	}
}
