/*
 * Holds an armor piece's appearance data together with 22 accessory slots, kept in a list whose
 * index order is fixed. The constructor fills the list and subscribes to each accessory's Changed
 * event, and HandleAccessoryChanged passes those events on through this piece's own Changed
 * delegate. The slot properties, CopyArmorFrom, LoadFromStruct and SaveIntoStruct all reach the
 * same list entries, so slot N must mean the same accessory everywhere. Loading and saving handle
 * the base armor data first, then one named GFF struct per accessory.
 */
using System;
using System.Collections.Generic;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;

namespace IxvaBex.NWN2.Data.Templates
{
	/// <summary>
	/// This is used to implement both NWN2ArmorSetInfo and NWN2ArmorAppearanceInfo
	/// </summary>
	[Serializable]
	public class NWN2ArmorPieceWithAccessoriesData : NWN2ArmorPieceData, INWN2ArmorPieceWithAccessories
	{
		#region Accessors

		/// <summary>
		/// Returns the live list itself, not a copy, so callers share it with this object.
		/// CopyArmorFrom reads another piece's list by index 0 to 21, so every implementation must
		/// keep the same slot order.
		/// </summary>
		List<NWN2ArmorAccessory> INWN2ArmorPieceWithAccessories.AllArmorAccessories
		{
			get{ return m_cAccessories; }
		}
		/// <summary>
		/// Every slot property follows this pattern with its own fixed index. The setter
		/// unsubscribes from the outgoing accessory before storing the new one, then subscribes to
		/// it. A replaced accessory therefore stops raising this piece's Changed event and the new
		/// one starts. A null value is stored with no subscription.
		/// </summary>
		public NWN2ArmorAccessory AccessoryLeftShoulder { get {return m_cAccessories[0];} set {RemoveAccessoryChangeHandler(m_cAccessories[0]);m_cAccessories[0] = value;AddAccessoryChangeHandler(m_cAccessories[0]);} }
		public NWN2ArmorAccessory AccessoryRightShoulder { get {return m_cAccessories[1];} set {RemoveAccessoryChangeHandler(m_cAccessories[1]);m_cAccessories[1] = value;AddAccessoryChangeHandler(m_cAccessories[1]);} }
		public NWN2ArmorAccessory AccessoryLeftBracer { get {return m_cAccessories[2];} set {RemoveAccessoryChangeHandler(m_cAccessories[2]);m_cAccessories[2] = value;AddAccessoryChangeHandler(m_cAccessories[2]);} }
		public NWN2ArmorAccessory AccessoryRightBracer { get {return m_cAccessories[3];} set {RemoveAccessoryChangeHandler(m_cAccessories[3]);m_cAccessories[3] = value;AddAccessoryChangeHandler(m_cAccessories[3]);} }
		public NWN2ArmorAccessory AccessoryLeftElbow { get {return m_cAccessories[4];} set {RemoveAccessoryChangeHandler(m_cAccessories[4]);m_cAccessories[4] = value;AddAccessoryChangeHandler(m_cAccessories[4]);} }
		public NWN2ArmorAccessory AccessoryRightElbow { get {return m_cAccessories[5];} set {RemoveAccessoryChangeHandler(m_cAccessories[5]);m_cAccessories[5] = value;AddAccessoryChangeHandler(m_cAccessories[5]);} }
		public NWN2ArmorAccessory AccessoryLeftArm { get {return m_cAccessories[6];} set {RemoveAccessoryChangeHandler(m_cAccessories[6]);m_cAccessories[6] = value;AddAccessoryChangeHandler(m_cAccessories[6]);} }
		public NWN2ArmorAccessory AccessoryRightArm { get {return m_cAccessories[7];} set {RemoveAccessoryChangeHandler(m_cAccessories[7]);m_cAccessories[7] = value;AddAccessoryChangeHandler(m_cAccessories[7]);} }
		public NWN2ArmorAccessory AccessoryLeftHip { get {return m_cAccessories[8];} set {RemoveAccessoryChangeHandler(m_cAccessories[8]);m_cAccessories[8] = value;AddAccessoryChangeHandler(m_cAccessories[8]);} }
		public NWN2ArmorAccessory AccessoryRightHip { get {return m_cAccessories[9];} set {RemoveAccessoryChangeHandler(m_cAccessories[9]);m_cAccessories[9] = value;AddAccessoryChangeHandler(m_cAccessories[9]);} }
		public NWN2ArmorAccessory AccessoryFrontHip { get {return m_cAccessories[10];} set {RemoveAccessoryChangeHandler(m_cAccessories[10]);m_cAccessories[10] = value;AddAccessoryChangeHandler(m_cAccessories[10]);} }
		public NWN2ArmorAccessory AccessoryBackHip { get {return m_cAccessories[11];} set {RemoveAccessoryChangeHandler(m_cAccessories[11]);m_cAccessories[11] = value;AddAccessoryChangeHandler(m_cAccessories[11]);} }
		public NWN2ArmorAccessory AccessoryLeftLeg { get {return m_cAccessories[12];} set {RemoveAccessoryChangeHandler(m_cAccessories[12]);m_cAccessories[12] = value;AddAccessoryChangeHandler(m_cAccessories[12]);} }
		public NWN2ArmorAccessory AccessoryRightLeg { get {return m_cAccessories[13];} set {RemoveAccessoryChangeHandler(m_cAccessories[13]);m_cAccessories[13] = value;AddAccessoryChangeHandler(m_cAccessories[13]);} }
		public NWN2ArmorAccessory AccessoryLeftShin { get {return m_cAccessories[14];} set {RemoveAccessoryChangeHandler(m_cAccessories[14]);m_cAccessories[14] = value;AddAccessoryChangeHandler(m_cAccessories[14]);} }
		public NWN2ArmorAccessory AccessoryRightShin { get {return m_cAccessories[15];} set {RemoveAccessoryChangeHandler(m_cAccessories[15]);m_cAccessories[15] = value;AddAccessoryChangeHandler(m_cAccessories[15]);} }
		public NWN2ArmorAccessory AccessoryLeftKnee { get {return m_cAccessories[16];} set {RemoveAccessoryChangeHandler(m_cAccessories[16]);m_cAccessories[16] = value;AddAccessoryChangeHandler(m_cAccessories[16]);} }
		public NWN2ArmorAccessory AccessoryRightKnee { get {return m_cAccessories[17];} set {RemoveAccessoryChangeHandler(m_cAccessories[17]);m_cAccessories[17] = value;AddAccessoryChangeHandler(m_cAccessories[17]);} }
		public NWN2ArmorAccessory AccessoryLeftFoot { get {return m_cAccessories[18];} set {RemoveAccessoryChangeHandler(m_cAccessories[18]);m_cAccessories[18] = value;AddAccessoryChangeHandler(m_cAccessories[18]);} }
		public NWN2ArmorAccessory AccessoryRightFoot { get {return m_cAccessories[19];} set {RemoveAccessoryChangeHandler(m_cAccessories[19]);m_cAccessories[19] = value;AddAccessoryChangeHandler(m_cAccessories[19]);} }
		public NWN2ArmorAccessory AccessoryLeftAnkle { get {return m_cAccessories[20];} set {RemoveAccessoryChangeHandler(m_cAccessories[20]);m_cAccessories[20] = value;AddAccessoryChangeHandler(m_cAccessories[20]);} }
		public NWN2ArmorAccessory AccessoryRightAnkle { get {return m_cAccessories[21];} set {RemoveAccessoryChangeHandler(m_cAccessories[21]);m_cAccessories[21] = value;AddAccessoryChangeHandler(m_cAccessories[21]);} }
		
		#endregion

		#region INWN2ArmorPiece Impl
		
		/// <summary>
		/// These explicit interface members forward to the class's own members of the same name, so
		/// both views read and write the same state.
		/// </summary>
		byte INWN2ArmorPiece.ArmorVariation
		{
			get
			{
				return this.ArmorVariation;
			}
			set
			{
				this.ArmorVariation = value;
			}
		}

		OEITintSet INWN2ArmorPiece.BaseTint
		{
			get
			{
				return this.BaseTint;
			}
			set
			{
				this.BaseTint = value;
			}
		}

		DaltaVex.IO.TwoDA.TwoDAReference INWN2ArmorPiece.ArmorVisualType
		{
			get
			{
				return this.ArmorVisualType;
			}
			set
			{
				this.ArmorVisualType = value;
			}
		}
		
		/// <summary>
		/// The setter assigns the whole delegate, which replaces every existing subscriber rather
		/// than adding one. The getter hands back the current delegate, and HandleAccessoryChanged
		/// invokes that same delegate.
		/// </summary>
		EventHandler<AppearanceChangeEventArgs> INWN2ArmorPiece.Changed
		{
			get { return Changed; }
			set { Changed = value; }
		}
		
		#endregion
		
		/// <summary>
		/// The base constructor runs first with bMandatory, then InitCtorData builds the accessory
		/// slots, so the list is full before any property is used.
		/// </summary>
		public NWN2ArmorPieceWithAccessoriesData(bool bMandatory)
			: base(bMandatory)
		{
			InitCtorData();
		}

		/// <summary>
		/// The capacity of 22 matches the slot count. The list starts empty, and the slot
		/// properties only work once InitCtorData has added the entries.
		/// </summary>
		List<NWN2ArmorAccessory> m_cAccessories = new List<NWN2ArmorAccessory>(22);
		/// <summary>
		/// Each pass appends a new accessory built from the creature-accessory enum value equal to
		/// its index; for example, i = 3 yields value 3 in slot 3, the slot AccessoryRightBracer
		/// reads. Because it appends, the properties and loops only ever address the first 22
		/// entries.
		/// </summary>
		public void InitCtorData()
		{
			for (int i = 0; i < 22; i++)
			{
				m_cAccessories.Add(new NWN2ArmorAccessory((NWN2Game.NWN2_CreatureAccessory)i));
				AddAccessoryChangeHandler(m_cAccessories[i]);
			}
		}
		
		/// <summary>
		/// A null accessory is skipped, so a slot that was set to null gets no subscription.
		/// </summary>
		void AddAccessoryChangeHandler(NWN2ArmorAccessory cAccessory)
		{
			if (cAccessory != null)
			{
				cAccessory.Changed += HandleAccessoryChanged;
			}
		}
		
		/// <summary>
		/// Removing a handler that was never added leaves the event unchanged, so this call is
		/// harmless even for an accessory that lacks the subscription.
		/// </summary>
		void RemoveAccessoryChangeHandler(NWN2ArmorAccessory cAccessory)
		{
			if (cAccessory != null)
			{
				cAccessory.Changed -= HandleAccessoryChanged;
			}
		}
		
		/// <summary>
		/// First copies the non-accessory armor data through the class's own CopyArmorFrom.
		/// Accessories are copied only when the source also carries them; otherwise the current
		/// accessories stay as they are.
		/// </summary>
		void INWN2ArmorPiece.CopyArmorFrom(INWN2ArmorPiece cSet)
		{
			this.CopyArmorFrom(cSet);
			if (cSet is INWN2ArmorPieceWithAccessories)
			{
				INWN2ArmorPieceWithAccessories cSetWithAccessories = cSet as INWN2ArmorPieceWithAccessories;
				
				// Values are copied onto the existing accessory objects rather than swapping in
				// the source's objects. That keeps this piece's event subscriptions in place and
				// avoids sharing accessory instances between two pieces. The source list must have
				// at least 22 entries.
				for (int i = 0; i < 22; i++)
				{
					m_cAccessories[i].Accessory =					cSetWithAccessories.AllArmorAccessories[i].Accessory;
					m_cAccessories[i].Tint.Color1 =					cSetWithAccessories.AllArmorAccessories[i].Tint.Color1;
					m_cAccessories[i].Tint.Color2 =					cSetWithAccessories.AllArmorAccessories[i].Tint.Color2;
					m_cAccessories[i].Tint.Color3 =					cSetWithAccessories.AllArmorAccessories[i].Tint.Color3;
				}
			}
		}
		
		/// <summary>
		/// Passes on the accessory's own sender and arguments, not this piece, so listeners can
		/// tell which accessory changed. The null check covers the case where nobody has
		/// subscribed.
		/// </summary>
		void HandleAccessoryChanged(object sender, AppearanceChangeEventArgs args)
		{
			if (Changed != null)
			{
				Changed(sender, args);
			}
		}
		
		/// <summary>
		/// Loads the base armor fields first, then each slot from a struct field named "AC" plus a
		/// position abbreviation. These names must match the ones written by SaveIntoStruct, or
		/// saved accessories will not load back.
		/// </summary>
		public override void LoadFromStruct(GFFStruct cStruct)
		{
			base.LoadFromStruct(cStruct);
			
			// Loading happens into the existing accessory objects through the slot properties, so
			// the objects and their event subscriptions stay in place.
			AccessoryLeftShoulder.LoadFromStruct(cStruct.GetStructSafe("ACLtShoulder"));
			AccessoryRightShoulder.LoadFromStruct(cStruct.GetStructSafe("ACRtShoulder"));
			AccessoryLeftBracer.LoadFromStruct(cStruct.GetStructSafe("ACLtBracer"));
			AccessoryRightBracer.LoadFromStruct(cStruct.GetStructSafe("ACRtBracer"));
			AccessoryLeftElbow.LoadFromStruct(cStruct.GetStructSafe("ACLtElbow"));
			AccessoryRightElbow.LoadFromStruct(cStruct.GetStructSafe("ACRtElbow"));
			AccessoryLeftArm.LoadFromStruct(cStruct.GetStructSafe("ACLtArm"));	
			AccessoryRightArm.LoadFromStruct(cStruct.GetStructSafe("ACRtArm"));
			AccessoryLeftHip.LoadFromStruct(cStruct.GetStructSafe("ACLtHip"));	
			AccessoryRightHip.LoadFromStruct(cStruct.GetStructSafe("ACRtHip"));
			AccessoryFrontHip.LoadFromStruct(cStruct.GetStructSafe("ACFtHip"));
			AccessoryBackHip.LoadFromStruct(cStruct.GetStructSafe("ACBkHip"));
			AccessoryLeftLeg.LoadFromStruct(cStruct.GetStructSafe("ACLtLeg"));
			AccessoryRightLeg.LoadFromStruct(cStruct.GetStructSafe("ACRtLeg"));
			AccessoryLeftShin.LoadFromStruct(cStruct.GetStructSafe("ACLtShin"));
			AccessoryRightShin.LoadFromStruct(cStruct.GetStructSafe("ACRtShin"));
			AccessoryLeftKnee.LoadFromStruct(cStruct.GetStructSafe("ACLtKnee"));
			AccessoryRightKnee.LoadFromStruct(cStruct.GetStructSafe("ACRtKnee"));
			AccessoryLeftFoot.LoadFromStruct(cStruct.GetStructSafe("ACLtFoot"));
			AccessoryRightFoot.LoadFromStruct(cStruct.GetStructSafe("ACRtFoot"));
			AccessoryLeftAnkle.LoadFromStruct(cStruct.GetStructSafe("ACLtAnkle"));
			AccessoryRightAnkle.LoadFromStruct(cStruct.GetStructSafe("ACRtAnkle"));
		}

		/// <summary>
		/// Writes the base fields first, then appends one struct field per slot under the same
		/// names LoadFromStruct reads. Fields are only appended and none are replaced, so cStruct
		/// should not already hold these names.
		/// </summary>
		public override void SaveIntoStruct(GFFStruct cStruct)
		{
			base.SaveIntoStruct(cStruct);
			
			// Each accessory serializes itself into a new struct, which is then wrapped as a named
			// field of the parent struct.
			cStruct.Fields.Add(GFFField.CreateGFFField("ACLtShoulder",	AccessoryLeftShoulder.SaveToStruct()));
			cStruct.Fields.Add(GFFField.CreateGFFField("ACRtShoulder",	AccessoryRightShoulder.SaveToStruct()));
			cStruct.Fields.Add(GFFField.CreateGFFField("ACLtBracer",	AccessoryLeftBracer.SaveToStruct()));
			cStruct.Fields.Add(GFFField.CreateGFFField("ACRtBracer",	AccessoryRightBracer.SaveToStruct()));
			cStruct.Fields.Add(GFFField.CreateGFFField("ACLtElbow",		AccessoryLeftElbow.SaveToStruct()));
			cStruct.Fields.Add(GFFField.CreateGFFField("ACRtElbow",		AccessoryRightElbow.SaveToStruct()));
			cStruct.Fields.Add(GFFField.CreateGFFField("ACLtArm",		AccessoryLeftArm.SaveToStruct()));
			cStruct.Fields.Add(GFFField.CreateGFFField("ACRtArm",		AccessoryRightArm.SaveToStruct()));
			cStruct.Fields.Add(GFFField.CreateGFFField("ACLtHip",		AccessoryLeftHip.SaveToStruct()));
			cStruct.Fields.Add(GFFField.CreateGFFField("ACRtHip",		AccessoryRightHip.SaveToStruct()));
			cStruct.Fields.Add(GFFField.CreateGFFField("ACFtHip",		AccessoryFrontHip.SaveToStruct()));
			cStruct.Fields.Add(GFFField.CreateGFFField("ACBkHip",		AccessoryBackHip.SaveToStruct()));
			cStruct.Fields.Add(GFFField.CreateGFFField("ACLtLeg",		AccessoryLeftLeg.SaveToStruct()));
			cStruct.Fields.Add(GFFField.CreateGFFField("ACRtLeg",		AccessoryRightLeg.SaveToStruct()));
			cStruct.Fields.Add(GFFField.CreateGFFField("ACLtShin",		AccessoryLeftShin.SaveToStruct()));
			cStruct.Fields.Add(GFFField.CreateGFFField("ACRtShin",		AccessoryRightShin.SaveToStruct()));
			cStruct.Fields.Add(GFFField.CreateGFFField("ACLtKnee",		AccessoryLeftKnee.SaveToStruct()));
			cStruct.Fields.Add(GFFField.CreateGFFField("ACRtKnee",		AccessoryRightKnee.SaveToStruct()));
			cStruct.Fields.Add(GFFField.CreateGFFField("ACLtFoot",		AccessoryLeftFoot.SaveToStruct()));
			cStruct.Fields.Add(GFFField.CreateGFFField("ACRtFoot",		AccessoryRightFoot.SaveToStruct()));
			cStruct.Fields.Add(GFFField.CreateGFFField("ACLtAnkle",		AccessoryLeftAnkle.SaveToStruct()));
			cStruct.Fields.Add(GFFField.CreateGFFField("ACRtAnkle",		AccessoryRightAnkle.SaveToStruct()));
		}
	}
}
