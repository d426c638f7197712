/*
 * Holds one armor accessory slot: a byte choice, a tint set and a UV scroll set. It builds a
 * model-part prefix from its fixed accessory type and saves itself to and loads itself from a GFF
 * struct. Any edit to these values, or to the insides of the tint or scroll objects, is reported
 * through the Changed delegate. Reports from inside the tint or scroll objects arrive only after
 * SetEventHandlers has been called. The Tint and Scroll setters use a count of those calls so that
 * a replacement object gets the same number of subscriptions as the one it replaces.
 */
using System;
using System.ComponentModel;
using DaltaVex.IO.GFF;

namespace IxvaBex.NWN2.Data.Templates
{
	[Serializable]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class NWN2ArmorAccessory : INWN2ModelPartPrefixer
	{
		/// <summary>
		/// The result is "A_", then the caller's string, then "_", then the name that the global
		/// accessory-name table holds at this accessory's type index. For a user string "X", the
		/// result is "A_X_" followed by that table entry.
		/// </summary>
		public string GetModelPartPrefix(string sUserString)
		{
			return "A_" + sUserString + "_" + NWN2Game.NWN2GameGlobals.g_pcAccessoryNames[(int)m_eType];
		}

		/// <summary>
		/// This is a public delegate field, not an event, so any holder can assign or clear it. It
		/// is excluded from serialization.
		/// </summary>
		[NonSerialized]
		public EventHandler<AppearanceChangeEventArgs> Changed;

		byte m_bAccessory;

		public byte Accessory
		{
			get { return m_bAccessory; }
			set
			{
				// Changed fires only when the value really differs. Assigning the same byte is
				// silent.
				if (m_bAccessory != value)
				{
					m_bAccessory = value;

					if (Changed != null)
					{
						Changed(this, new AppearanceChangeEventArgs(AppearanceChangeType.All));
					}
				}
			}
		}

		/// <summary>
		/// Counts the calls to SetEventHandlers. The Tint and Scroll setters move exactly this many
		/// subscriptions from the old object to the new one.
		/// </summary>
		[NonSerialized]
		int m_nHandlerSets;

		DaltaVex.Utils.OEITintSet m_cTint = new DaltaVex.Utils.OEITintSet();

		public DaltaVex.Utils.OEITintSet Tint
		{
			get { return m_cTint; }
			set
			{
				if (m_cTint != value)
				{
					// Moving one subscription per counted call keeps the new tint set raising
					// HandleTintChanged as many times per change as the old one did. Null on
					// either side is skipped.
					for (int i = 0; i < m_nHandlerSets; i++)
					{
						if (m_cTint != null) m_cTint.TintChanged -= new EventHandler(HandleTintChanged);
						if (value != null) value.TintChanged += new EventHandler(HandleTintChanged);
					}
					m_cTint = value;

					if (Changed != null)
					{
						Changed(this, new AppearanceChangeEventArgs(AppearanceChangeType.Tint));
					}
				}
			}
		}

		DaltaVex.Utils.OEIUVScrollSet m_cScroll = new DaltaVex.Utils.OEIUVScrollSet();

		public DaltaVex.Utils.OEIUVScrollSet Scroll
		{
			get { return m_cScroll; }
			set
			{
				if (m_cScroll != value)
				{
					// Follows the same subscription transfer as Tint, but for UV scroll change
					// notifications.
					for (int i = 0; i < m_nHandlerSets; i++)
					{
						if (m_cScroll != null) m_cScroll.UVScrollChanged -= new EventHandler(HandleUVScrollChanged);
						if (value != null) value.UVScrollChanged += new EventHandler(HandleUVScrollChanged);
					}
					m_cScroll = value;

					if (Changed != null)
					{
						Changed(this, new AppearanceChangeEventArgs(AppearanceChangeType.UVScroll));
					}
				}
			}
		}

		NWN2Game.NWN2_CreatureAccessory m_eType;

		[Browsable(false)]
		public NWN2Game.NWN2_CreatureAccessory AccessoryType
		{
			get { return m_eType; }
		}

		public NWN2ArmorAccessory(NWN2Game.NWN2_CreatureAccessory eType)
		{
			m_eType = eType;
		}

		/// <summary>
		/// Throws if Tint has been set to null.
		/// </summary>
		public override string ToString()
		{
			return Accessory.ToString() + ", " + Tint.ToString();
		}

		/// <summary>
		/// These field names match the ones LoadFromStruct reads.
		/// </summary>
		public GFFStruct SaveToStruct()
		{
			GFFStruct cStruct = new GFFStruct();
			cStruct.Fields.Add(GFFField.CreateGFFField("Accessory", Accessory));
			cStruct.Fields.Add(GFFField.CreateGFFField("Tintable", Tint.SaveToStruct()));
			cStruct.Fields.Add(GFFField.CreateGFFField("UVScroll", Scroll.SaveToStruct()));
			return cStruct;
		}

		public void LoadFromStruct(GFFStruct cStruct)
		{
			// A missing "Accessory" field yields 0. Because the value goes through the property
			// setter, Changed fires if it differs from the current value.
			Accessory = cStruct.GetByteSafe("Accessory", 0);
			// The tint and scroll objects are filled in place rather than replaced, so the
			// handlers attached to them stay in effect.
			Tint.LoadFromStruct(cStruct.GetStructSafe("Tintable"));
			Scroll.LoadFromStruct(cStruct.GetStructSafe("UVScroll"));
		}

		/// <summary>
		/// Each call adds one more subscription. After two calls, a single tint edit raises Changed
		/// twice.
		/// </summary>
		public void SetEventHandlers()
		{
			m_cTint.TintChanged +=new EventHandler(HandleTintChanged);
			m_cScroll.UVScrollChanged += new EventHandler(HandleUVScrollChanged);
			m_nHandlerSets++;
		}

		void HandleTintChanged(object sender, EventArgs e)
		{
			if (Changed != null)
			{
				Changed(this, new AppearanceChangeEventArgs(AppearanceChangeType.Tint));
			}
		}

		void HandleUVScrollChanged(object sender, EventArgs e)
		{
			if (Changed != null)
			{
				Changed(this, new AppearanceChangeEventArgs(AppearanceChangeType.UVScroll));
			}
		}
	}
}
