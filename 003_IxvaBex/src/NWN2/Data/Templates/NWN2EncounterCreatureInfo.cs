/*
 * Holds one creature entry of an encounter: a creature resource plus its spawn settings, read from
 * and written to GFF. CreateFromStruct resolves the stored ResRef as a UTC entry and also keeps
 * the Appearance and CR values it read. SaveToStruct looks up the creature's blueprint through
 * NWN2GlobalBlueprintManager. If it finds one, it writes the blueprint's current appearance row
 * and challenge rating. If not, it writes back the values kept from loading. The public properties
 * carry category and editor attributes for property-grid editing. The kept Appearance and CR
 * values are not exposed.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using DaltaVex.IO;
using DaltaVex.IO.GFF;
using DaltaVex.Utils;
using IxvaBex.NWN2.UI;
using IxvaBex.NWN2.Data.Blueprints;

namespace IxvaBex.NWN2.Data.Templates
{
	/// <summary>
	/// Stores information about the creature entry.
	/// </summary>
	[Serializable]
	public class NWN2EncounterCreatureInfo
	{
		/// <summary>
		/// Overriden to display the value as a string.
		/// </summary>
		/// <returns>The string representation of the object.</returns>
		public override string ToString()
		{
			// Shows the creature's resref, or an empty string when no creature is set.
			if (null != m_cCreature)
				return m_cCreature.ResRef.Value;
			else
				return string.Empty;
		}

        #region Properties
        [OEILocalization.OEICategory(typeof(IxvaBexResourceDummy), "Creature")]
		[BlueprintResource(NWN2ObjectType.Creature)]
		[Editor(typeof(BlueprintResourceEntryUITypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(BlueprintResourceEntryTypeConverter))]
        public IResourceEntry Creature
        {
        	get { return m_cCreature; }
            set { m_cCreature = value; }
        }

        [OEILocalization.OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
        public bool SingleSpawn
        {
            get { return m_bSingleSpawn; }
            set { m_bSingleSpawn = value; }
        }

        [OEILocalization.OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
        public int MinimumNumberToSpawn
        {
            get { return m_iMinimumNumberToSpawn; }
            set { m_iMinimumNumberToSpawn = value; }
        }

        [OEILocalization.OEICategory(typeof(IxvaBexResourceDummy), "Behavior")]
        public int MaximumNumberToSpawn
        {
            get { return m_iMaximumNumberToSpawn; }
            set { m_iMaximumNumberToSpawn = value; }
        }
        #endregion

		#region Serialization Methods
		/// <summary>
		/// Creates the object from the specified GFF struct.
		/// </summary>
		/// <param name="cStruct">The struct to read from.</param>
		/// <returns>The <see cref="NWN2EncounterCreatureInfo"/>.</returns>
		public static NWN2EncounterCreatureInfo CreateFromStruct(GFFStruct cStruct)
		{
			NWN2EncounterCreatureInfo cCreatureInfo = new NWN2EncounterCreatureInfo();
			// The resref is resolved as a UTC resource. If no entry comes back, Creature keeps its
			// default of null.
			IResourceEntry cInitialEntry = ResourceManager.Instance.GetEntry(cStruct.GetResRefSafe(OEIGFFDefines.ResRef), ObleLorTypes.GetResourceType("UTC"));
			if (null != cInitialEntry)
			{
				cCreatureInfo.Creature = cInitialEntry;
			}

			// SingleSpawn is stored as a byte, and any nonzero value loads as true. SaveToStruct
			// writes it back as byte 1 or 0.
			cCreatureInfo.m_bSingleSpawn = cStruct.GetByteSafe(OEIGFFDefines.SingleSpawn, 0) != 0;
			cCreatureInfo.m_iMinimumNumberToSpawn = cStruct.GetIntSafe(OEIGFFDefines.MinimumOfType, 0);
			cCreatureInfo.m_iMaximumNumberToSpawn = cStruct.GetIntSafe(OEIGFFDefines.MaximumOfType, 0);
			// These two values are kept only for the fallback branch of SaveToStruct.
			cCreatureInfo.m_iReadAppearance = cStruct.GetIntSafe(OEIGFFDefines.Appearance, 0);
			cCreatureInfo.m_fReadCR = cStruct.GetFloatSafe(OEIGFFDefines.CR, 0);

			return cCreatureInfo;
		}

		/// <summary>
		/// Saves the object to a new GFF struct.
		/// </summary>
		/// <returns>The struct holding the saved data.</returns>
		public GFFStruct SaveToStruct()
		{
			GFFStruct cStruct = new GFFStruct();

			// The as-cast yields null both when no blueprint is found and when the blueprint found
			// is not a creature blueprint. Either case takes the else branch.
			NWN2CreatureBlueprint cCreatureBP = NWN2GlobalBlueprintManager.FindBlueprint(m_cCreature) as NWN2CreatureBlueprint;
			if (cCreatureBP != null)
			{
				// Appearance and CR come from the blueprint at save time, so changes made to the
				// blueprint after loading are written out. The values read at load are ignored in
				// this branch.
				cStruct.Fields.Add(GFFField.CreateGFFField(OEIGFFDefines.Appearance, cCreatureBP.AppearanceType.Row));
				cStruct.Fields.Add(GFFField.CreateGFFField(OEIGFFDefines.CR, cCreatureBP.ChallengeRating));
				// The remaining four fields are written identically in both branches. Only the
				// source of Appearance and CR differs.
				cStruct.Fields.Add(GFFField.CreateGFFField(OEIGFFDefines.ResRef, ResourceEntry.SafeResRef(m_cCreature)));
				cStruct.Fields.Add(GFFField.CreateGFFField(OEIGFFDefines.SingleSpawn, (byte)(m_bSingleSpawn ? 1 : 0)));
				cStruct.Fields.Add(GFFField.CreateGFFField(OEIGFFDefines.MinimumOfType, m_iMinimumNumberToSpawn));
				cStruct.Fields.Add(GFFField.CreateGFFField(OEIGFFDefines.MaximumOfType, m_iMaximumNumberToSpawn));
			}
			else
			{
				// if we can't find the blueprint for the Creature then save it as it was loaded
				cStruct.Fields.Add(GFFField.CreateGFFField(OEIGFFDefines.Appearance, m_iReadAppearance));
				// For an entry made with the constructor rather than CreateFromStruct, these kept
				// values are still 0 and 0.
				cStruct.Fields.Add(GFFField.CreateGFFField(OEIGFFDefines.CR, m_fReadCR));
				cStruct.Fields.Add(GFFField.CreateGFFField(OEIGFFDefines.ResRef, ResourceEntry.SafeResRef(m_cCreature)));
				cStruct.Fields.Add(GFFField.CreateGFFField(OEIGFFDefines.SingleSpawn, (byte)(m_bSingleSpawn ? 1 : 0)));
				cStruct.Fields.Add(GFFField.CreateGFFField(OEIGFFDefines.MinimumOfType, m_iMinimumNumberToSpawn));
				cStruct.Fields.Add(GFFField.CreateGFFField(OEIGFFDefines.MaximumOfType, m_iMaximumNumberToSpawn));
			}

			return cStruct;
		}
		#endregion

		#region Data
		private IResourceEntry m_cCreature;
		private bool m_bSingleSpawn;
		private int m_iMinimumNumberToSpawn;
		private int m_iMaximumNumberToSpawn;

		/// <summary>
		/// Assigned only in CreateFromStruct and read only in SaveToStruct's fallback branch.
		/// </summary>
		private int m_iReadAppearance;
		private float m_fReadCR;
		#endregion
	}
}
