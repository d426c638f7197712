/*
 * Groups a creature's armor pieces: a chest that carries accessories, plus a helm, boots, gloves,
 * belt and cloak. Each optional piece has a Has flag. The set relays every piece's Changed
 * notification through its own Changed delegate by subscribing HandleArmorChange to each piece.
 * The piece setters move that subscription from the old piece to the new one. Persistence is to a
 * GFF struct. The chest's fields sit directly in the given struct, while each optional piece is
 * nested under its own field name, and that field is present only when its Has flag is set.
 */
using System;
using DaltaVex.IO.GFF;

namespace IxvaBex.NWN2.Data.Templates
{
	[Serializable]
	public class NWN2ArmorAccessorySetData : INWN2ArmorAccessorySet, DaltaVex.Utils.IRunOnSerializationClone
	{
		/// <summary>
		/// The constructor argument sets Mandatory. Chest, boots and gloves are created as
		/// mandatory, while helm, belt and cloak are not. Mandatory decides the default Variation
		/// that the piece's LoadFromStruct uses.
		/// </summary>
		private INWN2ArmorPieceWithAccessories m_cChest = new NWN2ArmorPieceWithAccessoriesData(true);

		public INWN2ArmorPieceWithAccessories Chest
		{
			get
			{
				return m_cChest;
			}
			set
			{
				// Unhooking before replacement stops the outgoing piece from still forwarding its
				// changes into this set. The new piece must not be null, because both the add and
				// remove helpers dereference it.
				RemoveArmorPieceEventHandler(m_cChest);

				m_cChest = value;

				AddArmorPieceEventHandler(m_cChest);

				if (this.Changed != null)
				{
					Changed(this, new AppearanceChangeEventArgs(AppearanceChangeType.All));
				}
			}
		}

		private bool m_bHasHelm = false;

		/// <summary>
		/// These are plain flags that raise no Changed. They only decide whether SaveIntoStruct
		/// writes the helm, and LoadFromStruct sets them from whether the field is present. The
		/// same holds for the other Has properties.
		/// </summary>
		public bool HasHelm
		{
			get
			{
				return m_bHasHelm;
			}
			set
			{				
				m_bHasHelm = value;
			}
		}

		private INWN2ArmorPiece m_cHelm = new NWN2ArmorPieceData(false);

		public INWN2ArmorPiece Helm
		{
			get
			{
				return m_cHelm;
			}
			set
			{
				RemoveArmorPieceEventHandler(m_cHelm);
					
				m_cHelm = value;

				AddArmorPieceEventHandler(m_cHelm);

				if (this.Changed != null)
				{
					Changed(this, new AppearanceChangeEventArgs(AppearanceChangeType.All));
				}
			}
		}

		private bool m_bHasBoots = false;

		public bool HasBoots
		{
			get
			{
				return m_bHasBoots;
			}
			set
			{				
				m_bHasBoots = value;
			}
		}

		private INWN2ArmorPiece m_cBoots = new NWN2ArmorPieceData(true);

		public INWN2ArmorPiece Boots
		{
			get
			{
				return m_cBoots;
			}
			set
			{
				RemoveArmorPieceEventHandler(m_cBoots);

				m_cBoots = value;

				AddArmorPieceEventHandler(m_cBoots);

				if (this.Changed != null)
				{
					Changed(this, new AppearanceChangeEventArgs(AppearanceChangeType.All));
				}
			}
		}

		private bool m_bHasGloves = false;

		public bool HasGloves
		{
			get
			{
				return m_bHasGloves;
			}
			set
			{				
				m_bHasGloves = value;
			}
		}

		private INWN2ArmorPiece m_cGloves = new NWN2ArmorPieceData(true);

		public INWN2ArmorPiece Gloves
		{
			get
			{
				return m_cGloves;
			}
			set
			{
				RemoveArmorPieceEventHandler(m_cGloves);

				m_cGloves = value;

				AddArmorPieceEventHandler(m_cGloves);

				if (this.Changed != null)
				{
					Changed(this, new AppearanceChangeEventArgs(AppearanceChangeType.All));
				}
			}
		}

		private bool m_bHasBelt = false;

		public bool HasBelt
		{
			get
			{
				return m_bHasBelt;
			}
			set
			{
				m_bHasBelt = value;
			}
		}

		private INWN2ArmorPiece m_cBelt = new NWN2ArmorPieceData(false);

		public INWN2ArmorPiece Belt
		{
			get
			{
				return m_cBelt;
			}
			set
			{
				RemoveArmorPieceEventHandler(m_cBelt);

				m_cBelt = value;

				AddArmorPieceEventHandler(m_cBelt);

				if (this.Changed != null)
				{
					Changed(this, new AppearanceChangeEventArgs(AppearanceChangeType.All));
				}
			}
		}

		private bool m_bHasCloak = false;

		public bool HasCloak
		{
			get
			{
				return m_bHasCloak;
			}
			set
			{
				m_bHasCloak = value;
			}
		}

		private INWN2ArmorPiece m_cCloak = new NWN2ArmorPieceData(false);

		public INWN2ArmorPiece Cloak
		{
			get
			{
				return m_cCloak;
			}
			set
			{
				RemoveArmorPieceEventHandler(m_cCloak);

				m_cCloak = value;

				AddArmorPieceEventHandler(m_cCloak);

				if (this.Changed != null)
				{
					Changed(this, new AppearanceChangeEventArgs(AppearanceChangeType.All));
				}
			}
		}

		/// <summary>
		/// Handlers are excluded from serialization, so a deserialized set forwards nothing until
		/// handlers are attached again.
		/// </summary>
		[NonSerialized]
		EventHandler<AppearanceChangeEventArgs> m_cChanged;

		public EventHandler<AppearanceChangeEventArgs> Changed
		{
			get
			{
				return m_cChanged;
			}
			set { m_cChanged = value; }
		}

		/// <summary>
		/// This tint has no setter and is neither saved, loaded nor copied here.
		/// </summary>
		DaltaVex.Utils.OEITintSet m_cBaseTint = new DaltaVex.Utils.OEITintSet();

		public DaltaVex.Utils.OEITintSet BaseTint
		{
			get { return m_cBaseTint; }
		}

		public NWN2ArmorAccessorySetData()
		{
			InitCtorData();
		}

		/// <summary>
		/// Subscribes HandleArmorChange to the six current pieces. It is public, so it can be run
		/// again. Running it on the same pieces adds a second subscription, and each piece change
		/// is then forwarded twice.
		/// </summary>
		public void InitCtorData()
		{			
			m_cChest.Changed += new EventHandler<AppearanceChangeEventArgs>(HandleArmorChange);
			m_cHelm.Changed += new EventHandler<AppearanceChangeEventArgs>(HandleArmorChange);
			m_cBoots.Changed += new EventHandler<AppearanceChangeEventArgs>(HandleArmorChange);
			m_cGloves.Changed += new EventHandler<AppearanceChangeEventArgs>(HandleArmorChange);
			m_cBelt.Changed += new EventHandler<AppearanceChangeEventArgs>(HandleArmorChange);			
			m_cCloak.Changed += new EventHandler<AppearanceChangeEventArgs>(HandleArmorChange);
		}

		public void LoadFromStruct(GFFStruct cStruct)
		{
			// The chest reads from the whole struct, matching SaveIntoStruct, which writes the
			// chest's fields at the top level.
			m_cChest.LoadFromStruct(cStruct);

			// The flag reflects only whether the field exists. The piece is still loaded from
			// whatever GetStructSafe returns, so an absent helm keeps HasHelm false and is not
			// written back on save.
			m_bHasHelm = cStruct.Contains("Helm");
			m_cHelm.LoadFromStruct(cStruct.GetStructSafe("Helm"));

			m_bHasBoots = cStruct.Contains("Boots");
			m_cBoots.LoadFromStruct(cStruct.GetStructSafe("Boots"));

			m_bHasGloves = cStruct.Contains("Gloves");
			m_cGloves.LoadFromStruct(cStruct.GetStructSafe("Gloves"));

			m_bHasBelt = cStruct.Contains("Belt");
			m_cBelt.LoadFromStruct(cStruct.GetStructSafe("Belt"));

			m_bHasCloak = cStruct.Contains("Cloak");
			m_cCloak.LoadFromStruct(cStruct.GetStructSafe("Cloak"));
		}

		public void SaveIntoStruct(GFFStruct cStruct)
		{
			// For example, with only HasBelt true, the output holds the chest fields plus one
			// nested "Belt" struct. Reloading that output sets HasBelt true and leaves the other
			// Has flags false.
			m_cChest.SaveIntoStruct(cStruct);

			if (this.HasHelm)
			{
				GFFStruct cNextStruct = new GFFStruct();
				m_cHelm.SaveIntoStruct(cNextStruct);
				cStruct.Fields.Add(GFFField.CreateGFFField("Helm", cNextStruct));
			}

			if (this.HasBoots)
			{
				GFFStruct cNextStruct = new GFFStruct();
				m_cBoots.SaveIntoStruct(cNextStruct);
				cStruct.Fields.Add(GFFField.CreateGFFField("Boots", cNextStruct));
			}

			if (this.HasGloves)
			{
				GFFStruct cNextStruct = new GFFStruct();
				m_cGloves.SaveIntoStruct(cNextStruct);
				cStruct.Fields.Add(GFFField.CreateGFFField("Gloves", cNextStruct));
			}

			if (this.HasBelt)
			{
				GFFStruct cNextStruct = new GFFStruct();
				m_cBelt.SaveIntoStruct(cNextStruct);
				cStruct.Fields.Add(GFFField.CreateGFFField("Belt", cNextStruct));
			}

			if (this.HasCloak)
			{
				GFFStruct cNextStruct = new GFFStruct();
				m_cCloak.SaveIntoStruct(cNextStruct);
				cStruct.Fields.Add(GFFField.CreateGFFField("Cloak", cNextStruct));
			}
		}

		/// <summary>
		/// Copies the flags and piece contents into the existing piece objects rather than adopting
		/// the other set's pieces, so this set's subscriptions stay attached. The flags are written
		/// directly and raise no Changed.
		/// </summary>
		public void CopyArmorFrom(INWN2ArmorAccessorySet cSet)
		{
			m_bHasHelm = cSet.HasHelm;
			m_bHasBoots = cSet.HasBoots;
			m_bHasGloves = cSet.HasGloves;
			m_bHasBelt = cSet.HasBelt;
			m_bHasCloak = cSet.HasCloak;

			m_cChest.CopyArmorFrom(cSet.Chest);
			m_cHelm.CopyArmorFrom(cSet.Helm);
			m_cBoots.CopyArmorFrom(cSet.Boots);
			m_cGloves.CopyArmorFrom(cSet.Gloves);
			m_cBelt.CopyArmorFrom(cSet.Belt);
			m_cCloak.CopyArmorFrom(cSet.Cloak);
		}

		private void AddArmorPieceEventHandler(INWN2ArmorPiece cPiece)
		{
			cPiece.Changed += new EventHandler<AppearanceChangeEventArgs>(HandleArmorChange); 
		}

		private void RemoveArmorPieceEventHandler(INWN2ArmorPiece cPiece)
		{
			cPiece.Changed -= new EventHandler<AppearanceChangeEventArgs>(HandleArmorChange); 
		}

		/// <summary>
		/// Forwards the original sender, which is the piece that changed, not this set. Handlers
		/// can therefore tell which piece changed.
		/// </summary>
		private void HandleArmorChange(object sender, AppearanceChangeEventArgs args)
		{
			if (m_cChanged != null)
			{
				m_cChanged(sender, args);
			}
		}
	}
}
